using Resto.Front.Api.Data.Orders;

namespace Plugin.App.Interface
{
    /// <summary>
    /// Сервис пометки заказов на автозакрытие при изменении статуса
    /// </summary>
    public interface IOrderChangeService
    {
        /// <summary>
        /// Обработка заказа курьерской доставки
        /// </summary>
        void CourierDeliveryOrderHandle(IPluginConfig pluginConfig, IDeliveryOrder deliveryOrder);

        /// <summary>
        /// Обработка заказа самовывоза
        /// </summary>
        void SelfDeliveryOrderHandle(IPluginConfig pluginConfig, IDeliveryOrder deliveryOrder);
    }
}
