using Resto.Front.Api.Data.Orders;

namespace Plugin.App.Interface
{
    /// <summary>
    /// Сервис закрытия заказов
    /// </summary>
    public interface IDeliveryCloseService
    {
        /// <summary>
        /// Закрывает заказ курьерской доставки или самовывоза
        /// </summary>
        void CloseOrder(IDeliveryOrder deliveryOrder);
    }
}
