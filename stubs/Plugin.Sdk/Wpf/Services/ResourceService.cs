// Заглушка SDK плагинов (Plugin.Sdk): только то, что вызывает плагин.
namespace Plugin.Sdk.Wpf.Services
{
    /// <summary>
    /// Ресурсы оформления окон; WPF здесь не запускается, поэтому запоминается только выбранная тема
    /// </summary>
    public abstract class ResourceService
    {
        protected abstract bool IsDarkTheme { get; }

        public string Theme { get; private set; }

        protected void Load()
        {
            Theme = IsDarkTheme ? "Dark" : "Light";
        }
    }
}
