/*
 * Supplies the plugin's close-rule configuration through the shared configuration base class,
 * using the default_config.xml and config.xml file names and the given logger. The default object
 * fills in all six rule sections with every flag off. Nothing is therefore marked or closed
 * automatically until configuration enables a rule, and code reading the default can dereference
 * any section without a null check.
 */
using System;
using LazyCache;
using Plugin.App.Models.Config;
using Plugin.Sdk.Services;
using Resto.Front.Api;
using Serilog;

namespace Plugin.App.Services
{
    /// <summary>
    /// Сервис конфигурации плагина
    /// </summary>
    public class PluginConfigurationService : BaseConfigurationService<PluginConfig>
    {
        /// <summary>
        /// .ctor
        /// </summary>
        public PluginConfigurationService(IPluginIntegrationService integrationService, IAppCache appCache, ILogger logger)
            : base(integrationService, appCache, logger)
        {
        }
        
        /// <inheritdoc />
        protected override string BaseConfigFileName => "default_config.xml";
        
        /// <inheritdoc />
        protected override string ConfigFileName => "config.xml";

        /// <inheritdoc />
        protected override PluginConfig GetDefaultConfig()
        {
            // TimeSpan.FromHours(24) is one whole day: Days is 1 while Hours and Minutes are 0.
            // TimeChangeWorker compares only Hours and Minutes, so this default would match at
            // 00:00 if the rule were switched on. Serialised through TimeString it becomes
            // "1.00:00:00".
            return new PluginConfig
            {
                DeliverySessionCloseRule = new DeliverySessionCloseRuleConfig()
                {
                    IsActive = false,
                    IsClosingOnWayStatus = false,
                    IsClosingDeliveredStatus = false
                },
                DeliveryTimeCloseRule = new DeliveryTimeCloseRuleConfig()
                {
                    IsActive = false,
                    IsClosingOnWayStatus = false,
                    IsClosingDeliveredStatus = false,
                    Time = TimeSpan.FromHours(24)
                },
                DeliveryStatusCloseRule = new DeliveryStatusCloseRuleConfig()
                {
                    IsActive = false,
                    IsClosingOnWayStatus = false,
                    IsClosingDeliveredStatus = false
                },
                SelfDeliverySessionCloseRule = new SelfDeliverySessionCloseRuleConfig()
                {
                    IsActive = false,
                    IsClosingCookingStatus = false,
                    IsClosingCookedStatus = false
                },
                SelfDeliveryTimeCloseRule = new SelfDeliveryTimeCloseRuleConfig()
                {
                    IsActive = false,
                    IsClosingCookingStatus = false,
                    IsClosingCookedStatus = false,
                    Time = TimeSpan.FromHours(24)
                },
                SelfDeliveryStatusCloseRule = new SelfDeliveryStatusCloseRuleConfig()
                {
                    IsActive = false,
                    IsClosingCookingStatus = false,
                    IsClosingCookedStatus = false
                }
            };
        }
    }
}
