namespace Plugin.App.Models.Config
{
    /// <summary>
    /// Конфигурация правила закрытия заказа курьерской доставки
    /// </summary>
    public class DeliverySessionCloseRuleConfig : BaseRuleConfig
    {
        /// <summary>
        /// Активность закрытия заказа при статусе в пути
        /// </summary>
        public bool IsClosingOnWayStatus { get; set; }
        
        /// <summary>
        /// Активность закрытия заказа при статусе доставленно
        /// </summary>
        public bool IsClosingDeliveredStatus { get; set; }
    }
}
