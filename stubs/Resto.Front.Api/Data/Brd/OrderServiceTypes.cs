// Заглушка API плагинов iikoFront (Resto.Front.Api): только то, что вызывает плагин.
namespace Resto.Front.Api.Data.Brd
{
    public enum OrderServiceTypes
    {
        Common,
        DeliveryByCourier,
        DeliveryByClient
    }
}
