/*
 * Opens the configurator window as a modal dialog on the primary screen, through the dialog
 * service.
 */
using Autofac;
using Plugin.App.Interface;
using Plugin.App.Wpf.ViewModels;
using Plugin.Sdk.Wpf.Enums;
using Plugin.Sdk.Wpf.Helpers;
using Plugin.Sdk.Wpf.Interfaces;
using Resto.Front.Api.UI;

namespace Plugin.App.Services
{
    /// <summary>
    /// Сервис отображения окна конфигуратора
    /// </summary>
    public class ViewService : IViewService
    {
        private readonly IDialogService _dialogService;

        /// <inheritdoc />
        public ViewService(
            IDialogService dialogService)
        {
            _dialogService = dialogService;
        }

        public void ShowConfigurator(IViewManager viewManager)
        {
            // If the view model is resolved through Autofac, this NamedParameter binds only to a
            // constructor parameter named exactly viewManager on ConfiguratorViewModel.
            _dialogService.ShowDialog<ConfiguratorViewModel>(
                ProcessAttachingType.Modal,
                ScreenHelper.GetPrimaryScreen(),
                new NamedParameter("viewManager", viewManager));
        }
    }
}
