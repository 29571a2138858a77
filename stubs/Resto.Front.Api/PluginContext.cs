// Заглушка API плагинов iikoFront (Resto.Front.Api): только то, что вызывает плагин.
using Resto.Front.Api.Services;

namespace Resto.Front.Api
{
    /// <summary>
    /// Сервисы iikoFront, доступные плагину
    /// </summary>
    public static class PluginContext
    {
        public static IOperationService Operations { get; internal set; }

        public static IPluginIntegrationService Integration { get; internal set; }

        public static INotificationService Notifications { get; internal set; }
    }
}
