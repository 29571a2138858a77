// Заглушка API плагинов iikoFront (Resto.Front.Api): только то, что вызывает плагин.
namespace Resto.Front.Api.Data.Orders
{
    public interface IPaymentItem
    {
        decimal Sum { get; }
    }
}
