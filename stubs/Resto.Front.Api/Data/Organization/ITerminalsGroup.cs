// Заглушка API плагинов iikoFront (Resto.Front.Api): только то, что вызывает плагин.
using Resto.Front.Api.Data.Common;

namespace Resto.Front.Api.Data.Organization
{
    public interface ITerminalsGroup : IEntity
    {
        string Name { get; }
    }
}
