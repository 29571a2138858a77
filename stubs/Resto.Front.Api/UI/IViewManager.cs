// Заглушка API плагинов iikoFront (Resto.Front.Api): только то, что вызывает плагин.
namespace Resto.Front.Api.UI
{
    /// <summary>
    /// Окна iikoFront, в которых плагин показывает свои диалоги
    /// </summary>
    public interface IViewManager
    {
    }
}
