// Заглушка SDK плагинов (Plugin.Sdk): только то, что вызывает плагин.
namespace Plugin.Sdk.Wpf.Helpers
{
    public static class ScreenHelper
    {
        /// <summary>
        /// Номер основного экрана
        /// </summary>
        public static int GetPrimaryScreen() => 0;
    }
}
