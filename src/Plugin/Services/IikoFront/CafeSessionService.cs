/*
 * Decides, when a cash shift opens, whether a single delivery order should be marked for
 * auto-closing. The public entry point splits on service type: pickup orders go through the
 * self-delivery session rule, courier orders through the courier session rule, and any other type
 * is left alone. Each branch needs the rule's IsActive flag, then a matching order state, then
 * that state's own flag. Only then does it call MarkAsAutoClosing with the shared operation
 * service and credentials. pluginConfig and its rule objects are read without null checks.
 */
using System;
using System.Linq;
using Plugin.App.Extensions.Order;
using Plugin.App.Interface;
using Plugin.App.Models.Config;
using Resto.Front.Api;
using Resto.Front.Api.Data.Brd;
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.Data.Organization;
using Serilog;

namespace Plugin.App.Services.IikoFront
{
    /// <summary>
    /// Сервис для обработки сессий
    /// </summary>
    public class CafeSessionService : ICafeSessionService
    {
        private IOperationService _operationService;
        private readonly Resto.Front.Api.Data.Security.ICredentials _credentials;
        private readonly ILogger _logger;

        /// <inheritdoc />
        public CafeSessionService(
            IOperationService operationService,
            Resto.Front.Api.Data.Security.ICredentials credentials,
            ILogger logger)
        {
            _operationService = operationService;
            _credentials = credentials;
            _logger = logger;
        }

        /// <inheritdoc />
        public void HandleOrderOnShiftOpening(IPluginConfig pluginConfig, IDeliveryOrder deliveryOrder)
        {
            if (deliveryOrder == null)
            {
                throw new ArgumentNullException(nameof(deliveryOrder));
            }
            
            // The log line is written before the type dispatch, so an order of any other service
            // type is still logged as found even though nothing else happens to it.
            _logger.Information("Найден подходящий заказ {Number} при открытии смены.", deliveryOrder.Number);
            
            if (deliveryOrder.OrderType.OrderServiceType == OrderServiceTypes.DeliveryByClient)// самовывоз
            {
                SelfDeliveryOrderHandle(pluginConfig, deliveryOrder);
            }
            else if (deliveryOrder.OrderType.OrderServiceType == OrderServiceTypes.DeliveryByCourier) // курьерская доставка
            {
                CourierDeliveryOrderHandle(pluginConfig, deliveryOrder);
            }
        }
        
        /// <summary>
        /// Обработка заказа курьерской доставки
        /// </summary>
        /// <param name="pluginConfig">Конфиг плагина</param>
        /// <param name="deliveryOrder">Заказ для проверки</param>
        private void CourierDeliveryOrderHandle(IPluginConfig pluginConfig, IDeliveryOrder deliveryOrder)
        {
            if (deliveryOrder == null)
            {
                throw new ArgumentNullException(nameof(deliveryOrder));
            }
            
            // Master switch for the session rule; when it is off, the per-status flags below are
            // never consulted.
            if(!pluginConfig.DeliverySessionCloseRule.IsActive) return;

            // Only OnWay and Delivered can lead to marking; any other delivery status ends the
            // method with nothing done.
            if (deliveryOrder.DeliveryStatus == DeliveryStatus.OnWay)
            {
                if(!pluginConfig.DeliverySessionCloseRule.IsClosingOnWayStatus) return;
                
                _logger.Information("Заказ {Number} помечен как закрытый так как заказ в пути.", deliveryOrder.Number);
                deliveryOrder.MarkAsAutoClosing(_operationService, _credentials);
            }
            else if (deliveryOrder.DeliveryStatus == DeliveryStatus.Delivered)
            {
                if(!pluginConfig.DeliverySessionCloseRule.IsClosingDeliveredStatus) return;
                
                _logger.Information("Заказ {Number} помечен как закрытый так как заказ доставлен.", deliveryOrder.Number);
                deliveryOrder.MarkAsAutoClosing(_operationService, _credentials);
            }
        }
        
        /// <summary>
        /// Заказ самовывоза
        /// </summary>
        /// <param name="pluginConfig">Конфиг плагина</param>
        /// <param name="deliveryOrder">Заказ для проверки</param>
        private void SelfDeliveryOrderHandle(IPluginConfig pluginConfig, IDeliveryOrder deliveryOrder)
        {
            if (deliveryOrder == null)
            {
                throw new ArgumentNullException(nameof(deliveryOrder));
            }
            
            if(!pluginConfig.SelfDeliverySessionCloseRule.IsActive) return;

            // "Every item is CookingStarted" is written as "no item differs from CookingStarted".
            // With an empty Items list, both this flag and the next one are true.
            var isOrderNotReadyAtAll = !deliveryOrder.Items.Any(productItem => productItem.Status != OrderItemStatus.CookingStarted);
            var isOrderCompletelyReady = !deliveryOrder.Items.Any(productItem => productItem.Status != OrderItemStatus.CookingCompleted) ;

            // This is checked before the completed case, so an order matching both (an empty item
            // list) takes this branch. If IsClosingCookingStatus is off it returns without trying
            // the cooked flag. Example: items [Started, Started, Started] land here, while
            // [Completed, Completed, Started] match neither branch and the order stays open.
            if (isOrderNotReadyAtAll)
            {
                if(!pluginConfig.SelfDeliverySessionCloseRule.IsClosingCookingStatus) return;
                
                _logger.Information(
                    "Заказ {Number} помечен как закрытый так как заказ готовится.",
                    deliveryOrder.Number);
                
                deliveryOrder.MarkAsAutoClosing(_operationService, _credentials);
            }
            else if (isOrderCompletelyReady)
            {
                if(!pluginConfig.SelfDeliverySessionCloseRule.IsClosingCookedStatus) return;
                
                _logger.Information(
                    "Заказ {Number} помечен как закрытый так как заказ приготовлен.",
                    deliveryOrder.Number);
                
                deliveryOrder.MarkAsAutoClosing(_operationService, _credentials);
            }
        }
    }
}
