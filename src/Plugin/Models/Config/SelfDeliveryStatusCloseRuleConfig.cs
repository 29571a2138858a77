using System.Xml.Serialization;

namespace Plugin.App.Models.Config
{
    /// <summary>
    /// Конфигурация правила закрытия заказа самовывоза при изменении статуса
    /// </summary>
    public class SelfDeliveryStatusCloseRuleConfig : SelfDeliverySessionCloseRuleConfig
    {
    }
}
