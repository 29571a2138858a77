// Заглушка API плагинов iikoFront (Resto.Front.Api): только то, что вызывает плагин.
namespace Resto.Front.Api.Data.Events.EventArgs
{
    public class EntityChangedEventArgs<TEntity> : System.EventArgs
    {
        public EntityChangedEventArgs(TEntity entity)
        {
            Entity = entity;
        }

        public TEntity Entity { get; }
    }
}
