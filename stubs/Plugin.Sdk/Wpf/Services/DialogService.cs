// Заглушка SDK плагинов (Plugin.Sdk): только то, что вызывает плагин.
using System.Linq;
using Autofac;
using Autofac.Core;
using Plugin.Sdk.Wpf.Enums;
using Plugin.Sdk.Wpf.Interfaces;
using Plugin.Sdk.Wpf.ViewModels;
using ReactiveUI;
using Serilog;

namespace Plugin.Sdk.Wpf.Services
{
    /// <summary>
    /// Диалоги плагина: модель представления создаётся из контейнера, окно WPF не показывается
    /// </summary>
    public class DialogService : IDialogService
    {
        private readonly ILifetimeScope _scope;
        private readonly ILogger _logger;

        public DialogService(ILifetimeScope scope, ILogger logger)
        {
            _scope = scope;
            _logger = logger;
        }

        public void ShowDialog<TViewModel>(ProcessAttachingType attachingType, int screen, params Parameter[] parameters)
        {
            var resourceService = _scope.Resolve<ResourceService>();
            _scope.Resolve<TViewModel>(
                parameters.Append(new TypedParameter(typeof(IScreen), new AppRouterScreen())));
            _logger.Information("Диалог {ViewModel} ({AttachingType}, экран {Screen}, тема {Theme}) создан; окно WPF не показывается.",
                typeof(TViewModel).Name, attachingType, screen, resourceService.Theme);
        }
    }
}
