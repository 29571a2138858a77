/*
 * Shared fixture for all test classes. It builds an in-memory front with a user and six fully paid
 * orders covering the courier and pickup statuses the rules look at. It reads back which orders
 * carry the auto-closing mark. It also builds a PluginConfig with one set of flags for all six
 * rules, where an omitted time stays 00:00 for both time rules.
 */
using System;
using System.IO;
using System.Linq;
using Plugin.App.Extensions.Order;
using Plugin.App.Models.Config;
using Plugin.App.Services;
using Resto.Front.Api.Data.Brd;
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.Data.Security;
using Resto.Front.Api.InMemory;

namespace Plugin.App.Tests
{
    /// <summary>
    /// iikoFront в памяти с набором заказов для тестов
    /// </summary>
    public static class TestHost
    {
        /// <summary>
        /// Оплаченные заказы: 1 курьер в пути, 2 курьер доставлен, 3 курьер новый,
        /// 4 самовывоз готовится, 5 самовывоз приготовлен, 6 самовывоз частично готов
        /// </summary>
        public static InMemoryFront NewFront(out ICredentials credentials)
        {
            // A new temp directory per front keeps the config files of separate tests apart; the
            // version, terminal and group names are the ones the front_info.xml test expects.
            var front = new InMemoryFront(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()), "8.0", "Касса 1", "Зал");
            // The user is created with the pin from GeneralConstantsService, and credentials are
            // taken for that same pin.
            var pin = new GeneralConstantsService().IikoUserPin;
            front.AddUser(pin);
            credentials = front.GetCredentials(pin);
            // Arguments: number, service type, sum, paid amount, delivery status, then item
            // statuses; sum equals paid amount in all six, so all count as paid.
            front.AddOrder(1, OrderServiceTypes.DeliveryByCourier, 500, 500, DeliveryStatus.OnWay, OrderItemStatus.CookingCompleted);
            front.AddOrder(2, OrderServiceTypes.DeliveryByCourier, 500, 500, DeliveryStatus.Delivered, OrderItemStatus.CookingCompleted);
            front.AddOrder(3, OrderServiceTypes.DeliveryByCourier, 500, 500, DeliveryStatus.New, OrderItemStatus.CookingCompleted);
            front.AddOrder(4, OrderServiceTypes.DeliveryByClient, 300, 300, DeliveryStatus.New, OrderItemStatus.CookingStarted, OrderItemStatus.CookingStarted);
            front.AddOrder(5, OrderServiceTypes.DeliveryByClient, 300, 300, DeliveryStatus.New, OrderItemStatus.CookingCompleted, OrderItemStatus.CookingCompleted);
            // With one item still cooking and one done, order 6 matches neither the "cooking" nor
            // the "cooked" flag in these tests.
            front.AddOrder(6, OrderServiceTypes.DeliveryByClient, 300, 300, DeliveryStatus.New, OrderItemStatus.CookingStarted, OrderItemStatus.CookingCompleted);
            return front;
        }

        /// <summary>
        /// Numbers come in front.Orders order, which is the order they were added in.
        /// </summary>
        public static int[] Marked(InMemoryFront front) =>
            front.Orders.Where(order => order.CheckAutoClosing(front)).Select(order => order.Number).ToArray();

        /// <summary>
        /// Все правила с одними флагами: first — "в пути"/"готовится", second — "доставлен"/"приготовлен"
        /// </summary>
        public static PluginConfig Config(bool isActive, bool first, bool second, TimeSpan time = default) => new PluginConfig
        {
            DeliverySessionCloseRule = new DeliverySessionCloseRuleConfig { IsActive = isActive, IsClosingOnWayStatus = first, IsClosingDeliveredStatus = second },
            DeliveryTimeCloseRule = new DeliveryTimeCloseRuleConfig { IsActive = isActive, IsClosingOnWayStatus = first, IsClosingDeliveredStatus = second, Time = time },
            DeliveryStatusCloseRule = new DeliveryStatusCloseRuleConfig { IsActive = isActive, IsClosingOnWayStatus = first, IsClosingDeliveredStatus = second },
            SelfDeliverySessionCloseRule = new SelfDeliverySessionCloseRuleConfig { IsActive = isActive, IsClosingCookingStatus = first, IsClosingCookedStatus = second },
            SelfDeliveryTimeCloseRule = new SelfDeliveryTimeCloseRuleConfig { IsActive = isActive, IsClosingCookingStatus = first, IsClosingCookedStatus = second, Time = time },
            SelfDeliveryStatusCloseRule = new SelfDeliveryStatusCloseRuleConfig { IsActive = isActive, IsClosingCookingStatus = first, IsClosingCookedStatus = second }
        };
    }
}
