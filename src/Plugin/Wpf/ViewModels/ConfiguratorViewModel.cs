/*
 * Backs the settings window for six order-closing rules: delivery and self-delivery, each by
 * session close, by time and by status. The constructor wires the load and save commands and
 * starts a load at once. LoadConfig copies the stored PluginConfig into the reactive properties
 * the view binds to. SaveConfig builds a new PluginConfig from those properties, saves it and then
 * closes the window. Saving is enabled only while both time strings pass TimeStringValidator.
 */
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading;
using FluentValidation.Results;
using Plugin.App.Interface;
using Plugin.App.Models.Config;
using Plugin.App.Validator;
using Plugin.Sdk.Services;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Resto.Front.Api.UI;
using Serilog;
using Plugin.Sdk.Wpf.Interfaces;
using Splat;
using ILogger = Serilog.ILogger;

namespace Plugin.App.Wpf.ViewModels
{
    public class ConfiguratorViewModel : ReactiveObject, IRoutableViewModel, IEnableLogger
    {
        #region ServiceStuff

        private readonly ILogger _logger;
        private readonly IDialogService _dialogService;
        private readonly CompositeDisposable _disposables;
        /// <summary>
        /// Reaches the WPF dispatcher by casting HostScreen to AppRouterScreen and its View to
        /// DispatcherObject. Any other host type makes these casts throw.
        /// </summary>
        public System.Windows.Threading.Dispatcher Dispatcher => ((System.Windows.Threading.DispatcherObject) ((Plugin.Sdk.Wpf.ViewModels.AppRouterScreen) this.HostScreen)
            .View).Dispatcher;
        private readonly BaseConfigurationService<PluginConfig> _pluginConfigurationService;
        /// <summary>
        /// Set by LoadConfig. SaveConfig does not read it and builds a fresh PluginConfig from the
        /// properties instead.
        /// </summary>
        private PluginConfig _config;

        public string UrlPathSegment => "ConfiguratorView";

        public IScreen HostScreen { get; }

        public IViewManager ViewManager { get; }

        #endregion

        #region  Config

        /// <summary>
        /// Работа по закрытию смены
        /// </summary>
        [Reactive] public bool DeliverySessionCloseIsActive { get; set; }
        /// <summary>
        /// Статус "В пути"
        /// </summary>
        [Reactive] public bool DeliverySessionIsClosingOnWayStatus { get; set; }
        /// <summary>
        /// Статус "Доставлена"
        /// </summary>
        [Reactive] public bool DeliverySessionIsClosingDeliveredStatus { get; set; }

        /// <summary>
        /// Работа по времени
        /// </summary>
        [Reactive] public bool DeliveryTimeCloseIsActive { get; set; }

        /// <summary>
        /// Text form of the delivery time rule's Time. It is written as hh:mm on load, so a
        /// TimeSpan of 1:05 becomes "01:05", and on save it is passed back as TimeString. It is one
        /// of the two inputs to CanSaveConfig.
        /// </summary>
        [Reactive] public string DeliveryTimeCloseTimeString { get; set; }
        /// <summary>
        /// Статус "В пути"
        /// </summary>
        [Reactive] public bool DeliveryTimeIsClosingOnWayStatus { get; set; }
        /// <summary>
        /// Статус "Доставлена"
        /// </summary>
        [Reactive] public bool DeliveryTimeIsClosingDeliveredStatus { get; set; }

        /// <summary>
        /// Работа по статусу
        /// </summary>
        [Reactive] public bool DeliveryStatusCloseIsActive { get; set; }
        /// <summary>
        /// Статус "В пути"
        /// </summary>
        [Reactive] public bool DeliveryStatusIsClosingOnWayStatus { get; set; }
        /// <summary>
        /// Статус "Доставлена"
        /// </summary>
        [Reactive] public bool DeliveryStatusIsClosingDeliveredStatus { get; set; }

        /// <summary>
        /// Работа по закрытию смены
        /// </summary>
        [Reactive] public bool SelfDeliverySessionCloseIsActive { get; set; }

        /// <summary>
        /// Статус "Готовится"
        /// </summary>
        [Reactive] public bool SelfDeliverySessionIsClosingCookingStatus { get; set; }

        /// <summary>
        /// Статус "Приготовлена"
        /// </summary>
        [Reactive] public bool SelfDeliverySessionIsClosingCookedStatus { get; set; }

        /// <summary>
        /// Работа по времени
        /// </summary>

        [Reactive] public bool SelfDeliveryTimeCloseIsActive { get; set; }
        /// <summary>
        /// Self-delivery counterpart of DeliveryTimeCloseTimeString. It uses the same hh:mm format
        /// on load and also feeds CanSaveConfig.
        /// </summary>
        [Reactive] public string SelfDeliveryTimeCloseTimeString { get; set; }
        /// <summary>
        /// Статус "Готовится"
        /// </summary>
        [Reactive] public bool SelfDeliveryTimeIsClosingCookingStatus { get; set; }
        /// <summary>
        /// Статус "Приготовлена"
        /// </summary>
        [Reactive] public bool SelfDeliveryTimeIsClosingCookedStatus { get; set; }



        /// <summary>
        /// Работа по статусу
        /// </summary>
        [Reactive] public bool SelfDeliveryStatusCloseIsActive { get; set; }
        /// <summary>
        /// Статус "Готовится"
        /// </summary>
        [Reactive] public bool SelfDeliveryStatusIsClosingCookingStatus { get; set; }
        /// <summary>
        /// Статус "Приготовлена"
        /// </summary>
        [Reactive] public bool SelfDeliveryStatusIsClosingCookedStatus { get; set; }


        #endregion

        #region Commands

        public ReactiveCommand<Unit, Unit> LoadConfigCommand { get; }
        public ReactiveCommand<Unit, Unit> SaveConfigCommand { get; }
        /// <summary>
        /// Emits the result of CanSaveConfig for the current pair of time strings, and again each
        /// time either of them changes.
        /// </summary>
        public IObservable<bool> CanSaveConfigObservable { get; }

        /// <summary>
        /// Expression-bodied, so every read of this property builds a new command. The command
        /// closes the window directly through the same casts as Dispatcher.
        /// </summary>
        public ReactiveCommand<Unit, Unit> CloseCommand => ReactiveCommand.Create(
            () => ((System.Windows.Window) ((Plugin.Sdk.Wpf.ViewModels.AppRouterScreen) this.HostScreen).View)
                .Close());

        #endregion

        /// <summary>
        /// Its token is passed to the RunAsync call that starts the first load in the constructor.
        /// </summary>
        private readonly CancellationTokenSource _tokenSource = new CancellationTokenSource();

        public ConfiguratorViewModel(ILogger logger, IScreen screen, IDialogService dialogService,
            IViewManager viewManager, BaseConfigurationService<PluginConfig> pluginConfigurationService)
        {
            this.HostScreen = screen;
            this._dialogService = dialogService;
            this.ViewManager = viewManager;
            this._logger = logger;
            this._pluginConfigurationService = pluginConfigurationService;
            // WhenAnyValue feeds both time strings into CanSaveConfig. If either string fails
            // validation, the observable yields false.
            this.CanSaveConfigObservable = this.WhenAnyValue(
                x => x.DeliveryTimeCloseTimeString,
                x => x.SelfDeliveryTimeCloseTimeString, CanSaveConfig);
            this.LoadConfigCommand =
                ReactiveCommand.CreateFromObservable(this.LoadConfig);
            // The save command is enabled only while CanSaveConfigObservable's latest value is
            // true, so an invalid time string disables saving.
            this.SaveConfigCommand =
                ReactiveCommand.CreateFromObservable(this.SaveConfigObservable, CanSaveConfigObservable);
            this._disposables = new CompositeDisposable();
            // Exceptions thrown by the commands are logged here. Without these subscriptions
            // ReactiveUI would pass them to its default exception handler. Both subscriptions are
            // kept in _disposables.
            this._disposables.Add(
                this.LoadConfigCommand.ThrownExceptions.Subscribe(ex =>
                {
                    logger.Error(ex, ex.Message);
                }));
            this._disposables.Add(
                this.SaveConfigCommand.ThrownExceptions.Subscribe(ex =>
                {
                    logger.Error(ex, ex.Message);
                }));
            // ReactiveCommand.Execute returns an observable that does nothing until it is
            // subscribed to. RunAsync subscribes to it, so the stored settings start loading as
            // soon as the view model is built.
            this.LoadConfigCommand.Execute().RunAsync(_tokenSource.Token);
        }
        public IObservable<Unit> LoadConfig()
        {
            // The whole load, including the Load call, runs on RxApp.MainThreadScheduler, so the
            // setters raise their change notifications on that scheduler. If Load throws, the
            // exception reaches LoadConfigCommand.ThrownExceptions and is logged there.
            return Observable.Start(
                () =>
                {
                    _config = _pluginConfigurationService.Load();

                    DeliverySessionCloseIsActive = _config.DeliverySessionCloseRule.IsActive;
                    DeliverySessionIsClosingOnWayStatus = _config.DeliverySessionCloseRule.IsClosingOnWayStatus;
                    DeliverySessionIsClosingDeliveredStatus = _config.DeliverySessionCloseRule.IsClosingDeliveredStatus;

                    DeliveryTimeCloseIsActive = _config.DeliveryTimeCloseRule.IsActive;
                    // The format string escapes the colon and takes only the hours and minutes of
                    // the TimeSpan. For example, 23:30 becomes "23:30", while a value of 1.02:00
                    // shows as "02:00" and its day is dropped.
                    DeliveryTimeCloseTimeString = _config.DeliveryTimeCloseRule.Time.ToString(@"hh\:mm");
                    DeliveryTimeIsClosingOnWayStatus = _config.DeliveryTimeCloseRule.IsClosingOnWayStatus;
                    DeliveryTimeIsClosingDeliveredStatus = _config.DeliveryTimeCloseRule.IsClosingDeliveredStatus;

                    DeliveryStatusCloseIsActive = _config.DeliveryStatusCloseRule.IsActive;
                    DeliveryStatusIsClosingOnWayStatus = _config.DeliveryStatusCloseRule.IsClosingOnWayStatus;
                    DeliveryStatusIsClosingDeliveredStatus = _config.DeliveryStatusCloseRule.IsClosingDeliveredStatus;

                    SelfDeliverySessionCloseIsActive = _config.SelfDeliverySessionCloseRule.IsActive;
                    SelfDeliverySessionIsClosingCookingStatus =
                        _config.SelfDeliverySessionCloseRule.IsClosingCookingStatus;
                    SelfDeliverySessionIsClosingCookedStatus =
                        _config.SelfDeliverySessionCloseRule.IsClosingCookedStatus;

                    SelfDeliveryTimeCloseIsActive = _config.SelfDeliveryTimeCloseRule.IsActive;
                    SelfDeliveryTimeIsClosingCookingStatus = _config.SelfDeliveryTimeCloseRule.IsClosingCookingStatus;
                    SelfDeliveryTimeIsClosingCookedStatus = _config.SelfDeliveryTimeCloseRule.IsClosingCookedStatus;
                    SelfDeliveryTimeCloseTimeString = _config.SelfDeliveryTimeCloseRule.Time.ToString(@"hh\:mm");

                    SelfDeliveryStatusCloseIsActive = _config.SelfDeliveryStatusCloseRule.IsActive;
                    SelfDeliveryStatusIsClosingCookingStatus =
                        _config.SelfDeliveryStatusCloseRule.IsClosingCookingStatus;
                    SelfDeliveryStatusIsClosingCookedStatus =
                        _config.SelfDeliveryStatusCloseRule.IsClosingCookedStatus;


                }, RxApp.MainThreadScheduler
            );
        }

        /// <summary>
        /// Copies every reactive property into a new config, one block per rule. TimeString carries
        /// the edited text back. Any exception from Save or CloseWindow is caught and logged here
        /// and is not rethrown, so SaveConfigCommand.ThrownExceptions never sees it.
        /// </summary>
        public void SaveConfig()
        {
            try
            {
                _pluginConfigurationService.Save(new PluginConfig()
                {
                    DeliverySessionCloseRule = new DeliverySessionCloseRuleConfig()
                    {
                        IsActive = DeliverySessionCloseIsActive,
                        IsClosingOnWayStatus = DeliverySessionIsClosingOnWayStatus,
                        IsClosingDeliveredStatus = DeliverySessionIsClosingDeliveredStatus
                    },
                    DeliveryTimeCloseRule = new DeliveryTimeCloseRuleConfig()
                    {
                        IsActive = DeliveryTimeCloseIsActive,
                        TimeString = DeliveryTimeCloseTimeString,
                        IsClosingOnWayStatus = DeliveryTimeIsClosingOnWayStatus,
                        IsClosingDeliveredStatus = DeliveryTimeIsClosingDeliveredStatus
                    },
                    DeliveryStatusCloseRule = new DeliveryStatusCloseRuleConfig()
                    {
                        IsActive = DeliveryStatusCloseIsActive,
                        IsClosingOnWayStatus = DeliveryStatusIsClosingOnWayStatus,
                        IsClosingDeliveredStatus = DeliveryStatusIsClosingDeliveredStatus
                    },
                    SelfDeliverySessionCloseRule = new SelfDeliverySessionCloseRuleConfig()
                    {
                        IsActive = SelfDeliverySessionCloseIsActive,
                        IsClosingCookingStatus = SelfDeliverySessionIsClosingCookingStatus,
                        IsClosingCookedStatus = SelfDeliverySessionIsClosingCookedStatus
                    },
                    SelfDeliveryTimeCloseRule = new SelfDeliveryTimeCloseRuleConfig()
                    {
                        IsActive = SelfDeliveryTimeCloseIsActive,
                        TimeString = SelfDeliveryTimeCloseTimeString,
                        IsClosingCookingStatus = SelfDeliveryTimeIsClosingCookingStatus,
                        IsClosingCookedStatus = SelfDeliveryTimeIsClosingCookedStatus
                    },
                    SelfDeliveryStatusCloseRule = new SelfDeliveryStatusCloseRuleConfig()
                    {
                        IsActive = SelfDeliveryStatusCloseIsActive,
                        IsClosingCookingStatus = SelfDeliveryStatusIsClosingCookingStatus,
                        IsClosingCookedStatus = SelfDeliveryStatusIsClosingCookedStatus
                    }


                });
                // Reached only after Save returns without throwing, so the window stays open when
                // saving fails.
                CloseWindow();
            }
            catch (Exception ex)
            {
                _logger.Error(ex, ex.Message);
            }
        }

        /// <summary>
        /// Закрывает окно через диспетчер WPF. Отдельный метод: без WPF (под Mono) его ошибка попадает в catch SaveConfig
        /// </summary>
        private void CloseWindow()
        {
            // Dispatcher.Invoke runs the close on the window's dispatcher thread, whatever thread
            // SaveConfig happens to run on.
            Dispatcher.Invoke(() => ((System.Windows.Window) ((Plugin.Sdk.Wpf.ViewModels.AppRouterScreen) this.HostScreen).View).Close());
        }

        /// <summary>
        /// Runs SaveConfig as a task created by Task.Factory.StartNew. The returned observable
        /// completes when that task finishes. Because SaveConfig catches its own exceptions, the
        /// task finishes normally even when saving fails.
        /// </summary>
        public IObservable<Unit> SaveConfigObservable()
        {
            return Observable.StartAsync(() =>
            {
                return System.Threading.Tasks.Task.Factory.StartNew(SaveConfig);
            }, RxApp.MainThreadScheduler);
        }

        /// <summary>
        /// Validates each string with its own TimeStringValidator instance, and both results must
        /// be valid. For example, a valid delivery time paired with an invalid self-delivery time
        /// returns false, and the save command is disabled.
        /// </summary>
        internal bool CanSaveConfig(string deliveryTimeCloseTimeString, string selfDeliveryTimeCloseTimeString)
        {
            var validatorDeliveryTimeString = new TimeStringValidator().Validate(deliveryTimeCloseTimeString);
            var validatorSelfDeliveryTimeString =
                new TimeStringValidator().Validate(selfDeliveryTimeCloseTimeString);
            return validatorDeliveryTimeString.IsValid && validatorSelfDeliveryTimeString.IsValid;
        }
    }
}
