namespace Plugin.App.Models.Config
{
    /// <summary>
    /// конфигурация системных настроек плагина
    /// </summary>
    public class SystemPluginConfig
    {
        /// <summary>
        /// Ключ организации
        /// </summary>
        public string OrganizationKey { get; set; }
    }
}
