using Resto.Front.Api.Data.Orders;

namespace Plugin.App.Interface
{
    /// <summary>
    /// Сервис пометки заказов на автозакрытие по заданному времени
    /// </summary>
    public interface ITimeChangeService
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
