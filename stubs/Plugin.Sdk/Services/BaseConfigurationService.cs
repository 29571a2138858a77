// Заглушка SDK плагинов (Plugin.Sdk): только то, что вызывает плагин.
using System.IO;
using System.Xml.Serialization;
using LazyCache;
using Resto.Front.Api;
using Serilog;

namespace Plugin.Sdk.Services
{
    /// <summary>
    /// Конфигурация в XML-файле папки конфигураций iikoFront: файл, иначе базовый файл, иначе значения по умолчанию
    /// </summary>
    public abstract class BaseConfigurationService<T> where T : class
    {
        private readonly IPluginIntegrationService _integrationService;
        private readonly IAppCache _appCache;
        private readonly ILogger _logger;

        protected BaseConfigurationService(IPluginIntegrationService integrationService, IAppCache appCache, ILogger logger)
        {
            _integrationService = integrationService;
            _appCache = appCache;
            _logger = logger;
        }

        protected abstract string BaseConfigFileName { get; }

        protected abstract string ConfigFileName { get; }

        protected abstract T GetDefaultConfig();

        private string ConfigPath => Path.Combine(_integrationService.GetConfigsDirectoryPath(), ConfigFileName);

        /// <summary>
        /// Конфигурация из кэша, при первом обращении загружается
        /// </summary>
        public T Get() => _appCache.GetOrAdd(ConfigPath, Load);

        /// <summary>
        /// Читает конфигурацию; если файлов нет, сохраняет значения по умолчанию
        /// </summary>
        public T Load()
        {
            var basePath = Path.Combine(_integrationService.GetConfigsDirectoryPath(), BaseConfigFileName);
            var path = File.Exists(ConfigPath) ? ConfigPath : basePath;
            if (!File.Exists(path))
            {
                _logger?.Information("Файл {File} не найден, сохраняются значения по умолчанию.", ConfigPath);
                var config = GetDefaultConfig();
                Save(config);
                return config;
            }

            using (var stream = File.OpenRead(path))
            {
                var config = (T)new XmlSerializer(typeof(T)).Deserialize(stream);
                _appCache.Add(ConfigPath, config);
                return config;
            }
        }

        public void Save(T config)
        {
            Directory.CreateDirectory(_integrationService.GetConfigsDirectoryPath());
            using (var stream = File.Create(ConfigPath))
            {
                new XmlSerializer(typeof(T)).Serialize(stream, config);
            }

            _appCache.Add(ConfigPath, config);
            _logger?.Information("Конфигурация сохранена в {File}.", ConfigPath);
        }
    }
}
