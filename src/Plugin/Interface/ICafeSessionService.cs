using Resto.Front.Api.Data.Orders;

namespace Plugin.App.Interface
{
    /// <summary>
    /// Сервис для обработки заказов при открытии кассовой смены
    /// </summary>
    public interface ICafeSessionService
    {
        /// <summary>
        /// Помечает заказ на автозакрытие, если его разрешает правило открытия смены
        /// </summary>
        void HandleOrderOnShiftOpening(IPluginConfig pluginConfig, IDeliveryOrder deliveryOrder);
    }
}
