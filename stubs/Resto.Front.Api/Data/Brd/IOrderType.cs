// Заглушка API плагинов iikoFront (Resto.Front.Api): только то, что вызывает плагин.
namespace Resto.Front.Api.Data.Brd
{
    public interface IOrderType
    {
        OrderServiceTypes OrderServiceType { get; }
    }
}
