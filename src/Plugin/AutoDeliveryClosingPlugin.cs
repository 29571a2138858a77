/*
 * Connects the plugin to the host. The constructor builds a console logger tagged with the
 * terminal name and registers host services and the plugin's own services in an Autofac container.
 * It then subscribes to the CafeSessionOpening and DeliveryOrderChanged notifications and adds a
 * menu button that opens the configurator. Both handlers first filter orders through IsToHandle,
 * then pass the current configuration and the order to a service resolved from the container.
 * Dispose undoes the subscriptions and the button before disposing the container.
 */
using System;
using System.Linq;
using Autofac;
using LazyCache;
using Plugin.App.Extensions.Order;
using Plugin.App.Interface;
using Plugin.App.Models.Config;
using Plugin.App.Services;
using Plugin.App.Services.IikoFront;
using Plugin.App.Wpf.ViewModels;
using Plugin.Sdk.Attributes;
using Plugin.Sdk.Interfaces;
using Plugin.Sdk.Services;
using Plugin.Sdk.Wpf.Interfaces;
using Plugin.Sdk.Wpf.Services;
using Resto.Front.Api;
using Resto.Front.Api.Data.Brd;
using Resto.Front.Api.Data.Events.EventArgs;
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.Services;
using Serilog;

namespace Plugin.App
{
    /// <summary>
    /// Плагин автозакрытия заказов доставки, который создаёт iikoFront
    /// </summary>
    public sealed class AutoDeliveryClosingPlugin : IFrontPlugin
    {
        /// <summary>
        /// Кнопка плагина в меню плагинов iikoFront
        /// </summary>
        public const string ButtonCaption = "Автозакрытие доставок";

        private readonly IOperationService _operationService;
        private readonly INotificationService _notificationService;
        /// <summary>
        /// Owns every registered service; disposing it releases the singletons, including the ones
        /// created at build time.
        /// </summary>
        private readonly IContainer _container;
        /// <summary>
        /// Kept only so Dispose can release the button added in the constructor.
        /// </summary>
        private readonly IDisposable _button;

        /// <summary>
        /// .ctor
        /// </summary>
        public AutoDeliveryClosingPlugin()
        {
            _operationService = PluginContext.Operations;
            _notificationService = PluginContext.Notifications;
            var integrationService = PluginContext.Integration;
            // One cache instance is shared: FrontInfoConfigurationService uses it here, and it is
            // registered below, so everything resolved later works with the same cache.
            IAppCache appCache = new CachingService();
            var frontInfo = new FrontInfoConfigurationService(integrationService, _operationService, appCache).Get();
            // The logger is built before the container so the startup message can be logged; the
            // Terminal property puts the terminal name into every line through the output
            // template.
            ILogger logger = new LoggerConfiguration()
                .Enrich.WithProperty("Terminal", frontInfo.TerminalName)
                .WriteTo.Console(outputTemplate: "[{Timestamp:HH:mm:ss} {Level:u3}] {Terminal}: {Message:lj}{NewLine}{Exception}")
                .CreateLogger();
            logger.Information(
                "Плагин запущен: iikoFront {Version}, терминал {TerminalName} ({TerminalId}), группа {TerminalsGroupName} ({TerminalsGroupId}).",
                frontInfo.Version, frontInfo.TerminalName, frontInfo.TerminalId, frontInfo.TerminalsGroupName, frontInfo.TerminalsGroupId);
            IGeneralConstantsService generalConstantsService = new GeneralConstantsService();

            var builder = new ContainerBuilder();
            builder.RegisterInstance(logger);
            builder.RegisterInstance(_operationService);
            builder.RegisterInstance(integrationService);
            // Credentials are obtained once, from the PIN in the constants service. Every service
            // resolved from the container then acts under this same login.
            builder.RegisterInstance(_operationService.GetCredentials(generalConstantsService.IikoUserPin));
            builder.RegisterInstance(appCache);
            builder.RegisterInstance(generalConstantsService);
            // Only this service is a singleton. The other plain registrations use Autofac's
            // default of a new instance per Resolve, which is why the handlers resolve their
            // services on each event.
            builder.RegisterType<PluginConfigurationService>().As<BaseConfigurationService<PluginConfig>>().SingleInstance();
            builder.RegisterType<CafeSessionService>().As<ICafeSessionService>();
            builder.RegisterType<OrderChangeService>().As<IOrderChangeService>();
            builder.RegisterType<TimeChangeService>().As<ITimeChangeService>();
            builder.RegisterType<DeliveryCloseService>().As<IDeliveryCloseService>();
            builder.RegisterType<ViewService>().As<IViewService>();
            builder.RegisterType<DialogService>().As<IDialogService>();
            builder.RegisterType<LightModeResourceService>().As<ResourceService>();
            builder.RegisterType<ConfiguratorViewModel>();
            // Each class in this assembly marked directly with PrecreationAttribute becomes a
            // singleton, and AutoActivate creates it during Build, so it starts without being
            // resolved anywhere. The false argument means the attribute is not looked for on base
            // classes.
            builder.RegisterAssemblyTypes(typeof(AutoDeliveryClosingPlugin).Assembly)
                .Where(type => type.IsDefined(typeof(PrecreationAttribute), false))
                .SingleInstance()
                .AutoActivate();
            _container = builder.Build();

            // The subscriptions and the button come after Build because their callbacks resolve
            // from _container.
            _notificationService.CafeSessionOpening += OnCafeSessionOpening;
            _notificationService.DeliveryOrderChanged += OnDeliveryOrderChanged;
            _button = integrationService.AddButton(ButtonCaption,
                viewManager => _container.Resolve<IViewService>().ShowConfigurator(viewManager));
        }

        /// <summary>
        /// Resolved on every access rather than stored, so each event uses whatever the
        /// configuration service currently returns.
        /// </summary>
        private PluginConfig PluginConfig => _container.Resolve<BaseConfigurationService<PluginConfig>>().Get();

        /// <summary>
        /// Заказ не закрыт, оплачен и ещё не помечен на автозакрытие
        /// </summary>
        private bool IsToHandle(IDeliveryOrder deliveryOrder) => deliveryOrder.Status != OrderStatus.Closed &&
            deliveryOrder.IsPaid() && !deliveryOrder.CheckAutoClosing(_operationService);

        private void OnCafeSessionOpening(object sender, EventArgs e)
        {
            // The configuration and the service are fetched once for the whole loop. Passing false
            // leaves deleted orders out. Example: a closed order, an unmarked order paid 500 of
            // 500, and one paid 300 of 500 give one call, for the second order only.
            var pluginConfig = PluginConfig;
            var cafeSessionService = _container.Resolve<ICafeSessionService>();
            foreach (var deliveryOrder in _operationService.GetDeliveryOrders(false).Where(IsToHandle))
            {
                cafeSessionService.HandleOrderOnShiftOpening(pluginConfig, deliveryOrder);
            }
        }

        private void OnDeliveryOrderChanged(object sender, EntityChangedEventArgs<IDeliveryOrder> e)
        {
            var deliveryOrder = e.Entity;
            // Closed, underpaid or already marked orders stop here, so repeated change
            // notifications for a marked order do nothing. For example, payments of 300 and 200
            // against a ResultSum of 500 count as paid.
            if (!IsToHandle(deliveryOrder)) return;

            var orderChangeService = _container.Resolve<IOrderChangeService>();
            // Only courier and DeliveryByClient orders are handled; any other service type, such
            // as Common, matches neither branch and is ignored.
            if (deliveryOrder.OrderType.OrderServiceType == OrderServiceTypes.DeliveryByCourier)
            {
                orderChangeService.CourierDeliveryOrderHandle(PluginConfig, deliveryOrder);
            }
            else if (deliveryOrder.OrderType.OrderServiceType == OrderServiceTypes.DeliveryByClient)
            {
                orderChangeService.SelfDeliveryOrderHandle(PluginConfig, deliveryOrder);
            }
        }

        /// <summary>
        /// Отписка от уведомлений, удаление кнопки и остановка воркеров
        /// </summary>
        public void Dispose()
        {
            // Unsubscribing comes before the container is disposed so no handler resolves from a
            // disposed container; the button goes too, since its callback also resolves from it.
            _notificationService.CafeSessionOpening -= OnCafeSessionOpening;
            _notificationService.DeliveryOrderChanged -= OnDeliveryOrderChanged;
            _button.Dispose();
            _container.Dispose();
        }
    }
}
