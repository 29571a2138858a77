// Заглушка API плагинов iikoFront (Resto.Front.Api): только то, что вызывает плагин.
using System;

namespace Resto.Front.Api
{
    /// <summary>
    /// Плагин, который создаёт iikoFront; освобождается при выгрузке
    /// </summary>
    public interface IFrontPlugin : IDisposable
    {
    }
}
