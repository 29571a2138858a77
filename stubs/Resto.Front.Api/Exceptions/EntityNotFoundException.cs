// Заглушка API плагинов iikoFront (Resto.Front.Api): только то, что вызывает плагин.
using System;

namespace Resto.Front.Api.Exceptions
{
    public class EntityNotFoundException : Exception
    {
        public EntityNotFoundException(string message) : base(message)
        {
        }
    }
}
