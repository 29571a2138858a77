using Resto.Front.Api.UI;

namespace Plugin.App.Interface
{
    /// <summary>
    /// Сервис отображения окна конфигуратора
    /// </summary>
    public interface IViewService
    {
        /// <summary>
        /// Показывает окно настроек плагина
        /// </summary>
        void ShowConfigurator(IViewManager viewManager);
    }
}
