using System.Xml.Serialization;
using Plugin.App.Interface;

namespace Plugin.App.Models.Config
{
    /// <summary>
    /// Конфигурация для закрытия заказов
    /// </summary>
    public class PluginConfig : IPluginConfig
    {
        /// <summary>
        /// Конфигурация правила закрытия заказа курьерской доставки при открытии кассовой смены
        /// </summary>
        public DeliverySessionCloseRuleConfig DeliverySessionCloseRule { get; set; }
        
        /// <summary>
        /// Конфигурация правила закрытия заказа курьерской доставки при заданном времени
        /// </summary>
        public DeliveryTimeCloseRuleConfig DeliveryTimeCloseRule { get; set; }
        
        /// <summary>
        /// Конфигурация правила закрытия заказа курьерской доставки при изменении статуса
        /// </summary>
        public DeliveryStatusCloseRuleConfig DeliveryStatusCloseRule { get; set; }
        
        /// <summary>
        /// Конфигурация правила закрытия заказа самовывоза при открытии кассовой смены
        /// </summary>
        public SelfDeliverySessionCloseRuleConfig SelfDeliverySessionCloseRule { get; set; }
        
        /// <summary>
        /// Конфигурация правила закрытия заказа самовывоза при заданном времени
        /// </summary>
        public SelfDeliveryTimeCloseRuleConfig SelfDeliveryTimeCloseRule { get; set; }
        
        /// <summary>
        /// Конфигурация правила закрытия заказа самовывоза при изменении статуса
        /// </summary>
        public SelfDeliveryStatusCloseRuleConfig SelfDeliveryStatusCloseRule { get; set; }
    }
}
