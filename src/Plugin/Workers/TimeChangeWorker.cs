/*
 * Drives the time-based close rules. On each Elapsed call it fetches the plugin config and,
 * separately for courier and pickup, checks whether that rule is active and whether the local
 * clock's hour and minute equal the rule's Time. On a match it collects the delivery orders of
 * that service type that are not closed, are paid and are not reported by CheckAutoClosing. It
 * passes each one to TimeChangeService, which applies the per-status flags and marks the order for
 * auto-closing.
 */
using System;
using System.Linq;
using Awesome.Worker.Base;
using Plugin.App.Extensions;
using Plugin.App.Extensions.Order;
using Plugin.App.Interface;
using Plugin.App.Models.Config;
using Plugin.Sdk.Attributes;
using Plugin.Sdk.Interfaces;
using Plugin.Sdk.Services;
using Resto.Front.Api;
using Resto.Front.Api.Data.Brd;
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.Data.Organization;
using Serilog;

namespace Plugin.App.Workers
{
    /// <summary>
    /// Воркер закрытия заказов по заданному времени
    /// </summary>
    [Precreation]
    public class TimeChangeWorker : BaseWorker
    {
        private readonly IOperationService _operationService;
        private readonly ILogger _logger;
        private readonly ITimeChangeService _timeChangeService;
        private readonly BaseConfigurationService<PluginConfig> _pluginConfigurationService;

        /// <summary>
        /// .ctor
        /// </summary>
        public TimeChangeWorker(
            IOperationService operationService,
            ITimeChangeService timeChangeService,
            ILogger logger,
            BaseConfigurationService<PluginConfig> pluginConfigurationService)
            : base(nameof(TimeChangeWorker), TimeSpan.FromSeconds(10), true, logger)
        {
            _logger = logger;
            _operationService = operationService;
            _pluginConfigurationService = pluginConfigurationService;
            _timeChangeService = timeChangeService;
        }

        /// <inheritdoc />
        public override void Elapsed()
        {
            // The config is fetched on every tick rather than held in a field.
            var pluginConfig = _pluginConfigurationService.Get();
            var now = DateTime.Now;
            
            if (pluginConfig.DeliveryTimeCloseRule.IsActive) // курьерская доставка
            {
                // Only the Hours and Minutes components are used; Days and Seconds are ignored.
                // Example: a Time of 21:30 matches while DateTime.Now reads 21:30:00 to 21:30:59,
                // and a Time of 1.00:00:00 (the 24-hour default) matches at 00:00.
                var closeHour = pluginConfig.DeliveryTimeCloseRule.Time.Hours;
                var closeMinute = pluginConfig.DeliveryTimeCloseRule.Time.Minutes;
                
                // The match window is a whole minute, so any tick period under a minute can hit it
                // more than once. The CheckAutoClosing filter below is what excludes orders it
                // already reports on.
                if(now.Hour == closeHour && now.Minute == closeMinute)
                {
                    // ToList materialises the filtered set before handling, so marking orders
                    // inside ForEach does not change a sequence that is still being enumerated.
                    _operationService.GetDeliveryOrders(false)
                        .Where(item => item.OrderType.OrderServiceType == OrderServiceTypes.DeliveryByCourier)
                        .Where(item => item.Status != OrderStatus.Closed)
                        .Where(item => item.IsPaid())
                        .Where(item => !item.CheckAutoClosing(_operationService))
                        .ToList()
                        .ForEach(item =>
                        {
                            _logger.Information(
                                "Найден подходящий заказ {Number} для закрытия по времени {Time}.",
                                item.Number, pluginConfig.DeliveryTimeCloseRule.Time);
                            _timeChangeService.CourierDeliveryOrderHandle(pluginConfig, item);
                        });
                }
            }

            // This block is independent of the courier block, so both rules can fire in the same
            // tick when their times coincide.
            if (pluginConfig.SelfDeliveryTimeCloseRule.IsActive) // самовывоз
            {
                var closeHour = pluginConfig.SelfDeliveryTimeCloseRule.Time.Hours;
                var closeMinute = pluginConfig.SelfDeliveryTimeCloseRule.Time.Minutes;
                
                if(now.Hour == closeHour && now.Minute == closeMinute)
                {
                    _operationService.GetDeliveryOrders(false)
                        .Where(item => item.OrderType.OrderServiceType == OrderServiceTypes.DeliveryByClient)
                        .Where(item => item.Status != OrderStatus.Closed)
                        .Where(item => item.IsPaid())
                        .Where(item => !item.CheckAutoClosing(_operationService))
                        .ToList()
                        .ForEach(item =>
                        {
                            _logger.Information(
                                "Найден подходящий заказ {Number} для закрытия по времени {Time}.",
                                item.Number, pluginConfig.SelfDeliveryTimeCloseRule.Time);
                            _timeChangeService.SelfDeliveryOrderHandle(pluginConfig, item);
                        });
                }
            }
        }

        /// <summary>
        /// Освобождение ресурсов
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        
        /// <inheritdoc cref="Dispose()" />
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        /// <summary>
        /// Finalizer path of the dispose pattern: passing false tells Dispose(bool) it runs from
        /// the finalizer, and the public Dispose suppresses this call once disposal has happened.
        /// </summary>
        ~TimeChangeWorker()
        {
            Dispose(false);
        }
    }
}
