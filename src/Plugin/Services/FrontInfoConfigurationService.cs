/*
 * Provides the terminal identity record (application version, host terminal and its group) through
 * the shared configuration base class, under the front_info file names. The default record is not
 * a constant: it is built when requested from the running front, using the operation service and
 * the integration service, so it describes whichever terminal hosts the plugin.
 */
using System;
using LazyCache;
using Plugin.App.Models.Config;
using Plugin.Sdk.Services;
using Resto.Front.Api;

namespace Plugin.App.Services
{
    /// <summary>
    ///     Сервис для работы с информацией о фронте
    /// </summary>
    public class FrontInfoConfigurationService : BaseConfigurationService<FrontInfo>
    {
        private readonly IPluginIntegrationService _integrationService;
        private readonly IOperationService _operationService;

        /// <summary>
        ///     .ctor
        /// </summary>
        /// <param name="integrationService"></param>
        /// <param name="operationService"></param>
        /// <param name="appCache"></param>
        public FrontInfoConfigurationService(
            IPluginIntegrationService integrationService,
            IOperationService operationService,
            IAppCache appCache)
            : base(integrationService, appCache, null)
        {
            _integrationService = integrationService;
            _operationService = operationService;
        }

        /// <inheritdoc />
        protected override string BaseConfigFileName => "base.front_info.xml";

        /// <inheritdoc />
        protected override string ConfigFileName => "front_info.xml";

        /// <inheritdoc />
        protected override FrontInfo GetDefaultConfig()
        {
            // Both lookups return the host terminal the front runs on and its group; their Id and
            // Name are copied into the record below.
            var hostTerminal = _operationService.GetHostTerminal();
            var terminalGroup = _operationService.GetHostTerminalsGroup();

            return new FrontInfo
            {
                Version = _integrationService.GetApplicationVersion(),
                TerminalId = hostTerminal.Id,
                TerminalName = hostTerminal.Name,
                TerminalsGroupId = terminalGroup.Id,
                TerminalsGroupName = terminalGroup.Name
            };
        }
    }
}
