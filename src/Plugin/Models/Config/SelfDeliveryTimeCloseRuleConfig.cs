using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Plugin.App.Models.Config
{
    /// <summary>
    /// Конфигурация правила закрытия заказа самовывоза по времени
    /// </summary>
    public class SelfDeliveryTimeCloseRuleConfig : SelfDeliverySessionCloseRuleConfig
    {
        /// <summary>
        /// Настройка Часа без смещения для закрытия заказа
        /// </summary>
        [XmlIgnore]
        public TimeSpan Time { get; set; }
        
        /// <summary>
        /// Настройка Часа без смещения для закрытия заказа
        /// </summary>
        [Browsable(false)]
        [XmlElement(DataType = "duration", ElementName = "Time")]
        public string TimeString
        {
            // Writes the TimeSpan's own text, e.g. 24 hours as "1.00:00:00", which the setter's
            // TimeSpan.Parse reads back.
            get => Time.ToString();
            // A missing or empty element gives zero; any other text must parse, or loading throws.
            set => Time = string.IsNullOrEmpty(value) ? TimeSpan.Zero : TimeSpan.Parse(value);
        }
    }
}
