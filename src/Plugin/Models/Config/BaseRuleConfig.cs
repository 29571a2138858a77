using System.Xml.Serialization;

namespace Plugin.App.Models.Config
{
    /// <summary>
    /// Базовая конфигурация правила закрытия заказа
    /// </summary>
    public class BaseRuleConfig
    {
        /// <summary>
        /// Активность правила
        /// </summary>
        public bool IsActive { get; set; }
    }
}
