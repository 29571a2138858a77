// Заглушка API плагинов iikoFront (Resto.Front.Api): только то, что вызывает плагин.
using System;
using Resto.Front.Api.UI;

namespace Resto.Front.Api
{
    /// <summary>
    /// Встраивание плагина в iikoFront
    /// </summary>
    public interface IPluginIntegrationService
    {
        string GetApplicationVersion();

        /// <summary>
        /// Папка конфигураций плагина
        /// </summary>
        string GetConfigsDirectoryPath();

        /// <summary>
        /// Добавляет кнопку в меню плагинов; освобождение убирает её
        /// </summary>
        IDisposable AddButton(string caption, Action<IViewManager> callback);
    }
}
