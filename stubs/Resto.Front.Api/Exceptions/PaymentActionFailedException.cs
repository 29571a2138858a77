// Заглушка API плагинов iikoFront (Resto.Front.Api): только то, что вызывает плагин.
using System;

namespace Resto.Front.Api.Exceptions
{
    public class PaymentActionFailedException : Exception
    {
        public PaymentActionFailedException(string message) : base(message)
        {
        }
    }
}
