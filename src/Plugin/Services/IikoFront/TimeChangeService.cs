/*
 * Performs the per-order step of the time-based close rules. At the configured minute,
 * TimeChangeWorker selects paid, unclosed orders that CheckAutoClosing does not report and hands
 * each one here. Courier orders are matched on OnWay or Delivered against DeliveryTimeCloseRule,
 * and pickup orders on cooking progress against SelfDeliveryTimeCloseRule. A match whose flag is
 * enabled is logged and marked with MarkAsAutoClosing.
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
    /// Сервис пометки заказов на автозакрытие по заданному времени
    /// </summary>
    public class TimeChangeService : ITimeChangeService
    {
        private readonly IOperationService _operationService;
        private readonly Resto.Front.Api.Data.Security.ICredentials _credentials;
        private readonly ILogger _logger;

        /// <inheritdoc />
        public TimeChangeService(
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
            // The order type is not checked here; the worker filters to DeliveryByCourier orders
            // before calling this method.
            if (deliveryOrder == null)
            {
                throw new ArgumentNullException(nameof(deliveryOrder));
            }
            
            // Unlike the other rule services, this has no IsActive check. TimeChangeWorker calls
            // this only after confirming DeliveryTimeCloseRule.IsActive, so any other caller must
            // make that check itself.
            if (deliveryOrder.DeliveryStatus == DeliveryStatus.OnWay)
            {
                // An OnWay order with this flag off returns at once; the Delivered branch is never
                // tried, since the status cannot be both.
                if(!pluginConfig.DeliveryTimeCloseRule.IsClosingOnWayStatus) return;
                
                _logger.Information("Заказ {Number} помечен как закрытый так как заказ в пути.", deliveryOrder.Number);
                deliveryOrder.MarkAsAutoClosing(_operationService, _credentials);
            }
            else if (deliveryOrder.DeliveryStatus == DeliveryStatus.Delivered)
            {
                if(!pluginConfig.DeliveryTimeCloseRule.IsClosingDeliveredStatus) return;
                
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
            // The worker filters to DeliveryByClient orders before calling this method.
            if (deliveryOrder == null)
            {
                throw new ArgumentNullException(nameof(deliveryOrder));
            }
            
            // The IsActive precondition is the same as above and rests on the worker's
            // SelfDeliveryTimeCloseRule check. Started is tested before completed, and a started
            // match with IsClosingCookingStatus off returns without testing completion.
            if (deliveryOrder.IsFullCookingStarted())
            {
                if(!pluginConfig.SelfDeliveryTimeCloseRule.IsClosingCookingStatus) return;
                
                _logger.Information(
                    "Заказ {Number} помечен как закрытый так как заказ готовится.",
                    deliveryOrder.Number);
                deliveryOrder.MarkAsAutoClosing(_operationService, _credentials);
            }
            else if(deliveryOrder.IsFullCookingCompleted())
            {
                if(!pluginConfig.SelfDeliveryTimeCloseRule.IsClosingCookedStatus) return;
                
                _logger.Information(
                    "Заказ {Number} помечен как закрытый так как заказ приготовлен.",
                    deliveryOrder.Number);
                deliveryOrder.MarkAsAutoClosing(_operationService, _credentials);
            }
        }
    }
}
