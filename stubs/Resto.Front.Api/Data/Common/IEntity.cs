// Заглушка API плагинов iikoFront (Resto.Front.Api): только то, что вызывает плагин.
using System;

namespace Resto.Front.Api.Data.Common
{
    public interface IEntity
    {
        Guid Id { get; }
    }
}
