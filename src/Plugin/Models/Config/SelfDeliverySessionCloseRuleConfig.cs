namespace Plugin.App.Models.Config
{
    /// <summary>
    /// Конфигурация правила закрытия заказа самовывоза
    /// </summary>
    public class SelfDeliverySessionCloseRuleConfig : BaseRuleConfig
    {
        /// <summary>
        /// Активность закрытия заказа при статусе готовится
        /// </summary>
        public bool IsClosingCookingStatus { get; set; }
        
        /// <summary>
        /// Активность закрытия заказа при статусе приготовлен
        /// </summary>
        public bool IsClosingCookedStatus { get; set; }
    }
}
