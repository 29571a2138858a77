// Заглушка SDK плагинов (Plugin.Sdk): только то, что вызывает плагин.
using ReactiveUI;

namespace Plugin.Sdk.Wpf.ViewModels
{
    /// <summary>
    /// Экран окна диалога; View — его окно WPF
    /// </summary>
    public class AppRouterScreen : ReactiveObject, IScreen
    {
        public RoutingState Router { get; } = new RoutingState();

        public object View { get; set; }
    }
}
