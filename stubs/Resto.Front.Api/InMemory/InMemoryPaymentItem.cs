// Заглушка iikoFront: простой хост в памяти для примера и тестов, не часть API.
using Resto.Front.Api.Data.Orders;

namespace Resto.Front.Api.InMemory
{
    public class InMemoryPaymentItem : IPaymentItem
    {
        public decimal Sum { get; set; }
    }
}
