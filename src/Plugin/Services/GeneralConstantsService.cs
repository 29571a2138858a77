using System.Configuration;
using Plugin.Sdk.Interfaces;

namespace Plugin.App.Services
{
    /// <summary>
    /// Сервис для интерфейса <see cref="IGeneralConstantsService"/>
    /// </summary>
    public sealed class GeneralConstantsService : IGeneralConstantsService
    {
        /// <summary>
        /// Идентификатор плагина
        /// </summary>
        public const int PluginLicense = 21016318;

        /// <summary>
        /// Версия приложения
        /// </summary>
        public const string Version = "0.6.1.24";

        /// <summary>
        /// Идентификатор лицензии плагина
        /// </summary>
        public int PluginLicenseModuleId => PluginLicense;

        /// <summary>
        /// Пин пользователя айки для запроса авторизаций: настройка IikoUserPin в Plugin.App.dll.config
        /// </summary>
        public string IikoUserPin => ConfigurationManager.OpenExeConfiguration(GetType().Assembly.Location).AppSettings.Settings["IikoUserPin"].Value;
        
        /// <summary>
        /// Версия
        /// </summary>
        public string ReleaseVersion => Version;

        /// <summary>
        /// DSN для отправки ошибок в систему мониторинга Sentry.
        /// </summary>
        public string SentryDsn => "https://<sentry-key>@monitoring.example/36";

        /// <summary>
        /// URL для отправки логов в систему ELK.
        /// </summary>
        public string ElkUrl => "https://logs.example";

        /// <summary>
        /// Имя проекта или его краткое наименование.
        /// Обычно имя равен имени репозитория в котором выполняется разработка.
        /// Пример: 'iiko-cashless-app'.
        /// </summary>
        public string ProjectName => "iiko-auto-delivery-closing";

        /// <summary>
        /// Тип релиза.
        /// Возможные значения на данный момент: "demo", "dev", "stage" и "release".
        /// </summary>
        public string ReleaseType => "dev";
        /// <summary>
        /// Токен для AppMetrica
        /// </summary>
        public string AppMetricaToken => "<appmetrica-token>";
    }
}
