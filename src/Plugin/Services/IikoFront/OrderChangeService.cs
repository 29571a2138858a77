/*
 * Applies the status-change close rules to one order at a time, marking it for auto-closing when
 * its state matches an enabled flag. Courier orders are judged by delivery status (OnWay or
 * Delivered) against DeliveryStatusCloseRule, and pickup orders by cooking progress against
 * SelfDeliveryStatusCloseRule. Neither method checks the order type, so the caller must choose the
 * right one. Both follow the same gate sequence: null check on the order, the rule's IsActive, a
 * matching state, that state's flag, then a log line and MarkAsAutoClosing.
 */
using System;
using Plugin.App.Extensions;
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
    /// Сервис пометки заказов на автозакрытие при изменении статуса
    /// </summary>
    public class OrderChangeService : IOrderChangeService
    {
        private readonly IOperationService _operationService;
        private readonly Resto.Front.Api.Data.Security.ICredentials _credentials;
        private readonly ILogger _logger;

        /// <inheritdoc />
        public OrderChangeService(
            IOperationService operationService,
            Resto.Front.Api.Data.Security.ICredentials credentials,
            ILogger logger)
        {
            _operationService = operationService;
            _credentials = credentials;
            _logger = logger;
        }

        /// <summary>
        /// Обработка заказа курьерской доставки
        /// </summary>
        /// <param name="pluginConfig">Конфиг плагина</param>
        /// <param name="deliveryOrder">Заказ для проверки</param>
        public void CourierDeliveryOrderHandle(IPluginConfig pluginConfig, IDeliveryOrder deliveryOrder)
        {
            // Only the order is null-checked; pluginConfig and its rule sections are dereferenced
            // directly.
            if (deliveryOrder == null)
            {
                throw new ArgumentNullException(nameof(deliveryOrder));
            }
            
            // This reads the status-change rule, not the session rule that CafeSessionService
            // uses, so the two behaviours are switched on independently.
            if(!pluginConfig.DeliveryStatusCloseRule.IsActive) return;

            // Statuses other than OnWay and Delivered are ignored.
            if (deliveryOrder.DeliveryStatus == DeliveryStatus.OnWay)
            {
                if(!pluginConfig.DeliveryStatusCloseRule.IsClosingOnWayStatus) return;
                
                _logger.Information("Заказ {Number} помечен как закрытый так как заказ в пути.", deliveryOrder.Number);
                deliveryOrder.MarkAsAutoClosing(_operationService, _credentials);
            }
            else if (deliveryOrder.DeliveryStatus == DeliveryStatus.Delivered)
            {
                if(!pluginConfig.DeliveryStatusCloseRule.IsClosingDeliveredStatus) return;
                
                _logger.Information("Заказ {Number} помечен как закрытый так как заказ доставлен.", deliveryOrder.Number);
                deliveryOrder.MarkAsAutoClosing(_operationService, _credentials);
            }
        }

        /// <summary>
        /// Заказ самовывоза
        /// </summary>
        /// <param name="pluginConfig">Конфиг плагина</param>
        /// <param name="deliveryOrder">Заказ для проверки</param>
        public void SelfDeliveryOrderHandle(IPluginConfig pluginConfig, IDeliveryOrder deliveryOrder)
        {
            if (deliveryOrder == null)
            {
                throw new ArgumentNullException(nameof(deliveryOrder));
            }
            
            if(!pluginConfig.SelfDeliveryStatusCloseRule.IsActive) return;
            
            // The started check runs first. If it matches and IsClosingCookingStatus is off, the
            // method returns without evaluating IsFullCookingCompleted.
            if (deliveryOrder.IsFullCookingStarted())
            {
                if(!pluginConfig.SelfDeliveryStatusCloseRule.IsClosingCookingStatus) return;
                
                _logger.Information(
                    "Заказ {Number} помечен как закрытый так как заказ в готовке.",
                    deliveryOrder.Number);
                deliveryOrder.MarkAsAutoClosing(_operationService, _credentials);
            }
            else if(deliveryOrder.IsFullCookingCompleted())
            {
                if(!pluginConfig.SelfDeliveryStatusCloseRule.IsClosingCookedStatus) return;
                
                _logger.Information(
                    "Заказ {Number} помечен как закрытый так как заказ приготовлен.",
                    deliveryOrder.Number);
                deliveryOrder.MarkAsAutoClosing(_operationService, _credentials);
            }
        }
    }
}
