using Plugin.Sdk.Wpf.Services;

namespace Plugin.App.Services
{
    /// <summary>
    ///     Сервис ресурсов для светлого интерфейса.
    /// </summary>
    public class LightModeResourceService : ResourceService
    {
        /// <inheritdoc />
        protected override bool IsDarkTheme => false;

        /// <inheritdoc />
        public LightModeResourceService()
            : base()
        {
            // Resources load during construction, so an instance is ready once created.
            Load();
        }
    }
}
