// Заглушка SDK плагинов (Plugin.Sdk): только то, что вызывает плагин.
using Autofac.Core;
using Plugin.Sdk.Wpf.Enums;

namespace Plugin.Sdk.Wpf.Interfaces
{
    public interface IDialogService
    {
        /// <summary>
        /// Создаёт модель представления с параметрами и показывает её окно
        /// </summary>
        void ShowDialog<TViewModel>(ProcessAttachingType attachingType, int screen, params Parameter[] parameters);
    }
}
