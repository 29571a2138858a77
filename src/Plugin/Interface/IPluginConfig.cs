/*
 * Exposes six read-only closing-rule configs: a session, a time and a status rule, each once for
 * courier delivery and once for self-delivery.
 */
using Plugin.App.Models.Config;

namespace Plugin.App.Interface
{
    /// <summary>
    /// Правила закрытия заказов
    /// </summary>
    public interface IPluginConfig
    {
        DeliverySessionCloseRuleConfig DeliverySessionCloseRule { get; }

        DeliveryTimeCloseRuleConfig DeliveryTimeCloseRule { get; }

        DeliveryStatusCloseRuleConfig DeliveryStatusCloseRule { get; }

        SelfDeliverySessionCloseRuleConfig SelfDeliverySessionCloseRule { get; }

        SelfDeliveryTimeCloseRuleConfig SelfDeliveryTimeCloseRule { get; }

        SelfDeliveryStatusCloseRuleConfig SelfDeliveryStatusCloseRule { get; }
    }
}
