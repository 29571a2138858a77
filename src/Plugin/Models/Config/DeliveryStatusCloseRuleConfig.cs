using System.Xml.Serialization;

namespace Plugin.App.Models.Config
{
    /// <summary>
    /// Конфигурация правила закрытия заказа курьерской доставки при изменении статуса
    /// </summary>
    public class DeliveryStatusCloseRuleConfig : DeliverySessionCloseRuleConfig
    {
    }
}
