/*
 * Checks each rule handler in isolation by calling it directly on every TestHost order, without
 * loading the plugin, then reads back which orders carry the auto-closing mark. A handler factory
 * receives a fresh front and credentials, so each config runs on clean orders. Also covers closing
 * single orders and the paid and mark extensions.
 */
using System;
using System.Linq;
using Plugin.App.Extensions.Order;
using Plugin.App.Interface;
using Plugin.App.Services.IikoFront;
using Resto.Front.Api.Data.Brd;
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.Data.Security;
using Resto.Front.Api.InMemory;
using Serilog.Core;
using Xunit;

namespace Plugin.App.Tests
{
    public class RuleTests
    {
        /// <summary>
        /// Builds a new front on every call, so marks from one config never leak into the next;
        /// returns marked numbers in the front's order.
        /// </summary>
        private static int[] MarkedBy(IPluginConfig config, Func<InMemoryFront, ICredentials, Action<IPluginConfig, IDeliveryOrder>> handler)
        {
            var front = TestHost.NewFront(out var credentials);
            var handle = handler(front, credentials);
            foreach (var order in front.Orders) handle(config, order);
            return TestHost.Marked(front);
        }

        /// <summary>
        /// Anything that is not DeliveryByCourier, here the DeliveryByClient orders 4 to 6, goes to
        /// the pickup handler.
        /// </summary>
        private static Action<IPluginConfig, IDeliveryOrder> ByType(Action<IPluginConfig, IDeliveryOrder> courier,
            Action<IPluginConfig, IDeliveryOrder> self) => (config, order) =>
            (order.OrderType.OrderServiceType == OrderServiceTypes.DeliveryByCourier ? courier : self)(config, order);

        /// <summary>
        /// Правило помечает заказы только по своим флагам и только когда оно активно
        /// </summary>
        private static void AssertMarksByRuleFlags(Func<InMemoryFront, ICredentials, Action<IPluginConfig, IDeliveryOrder>> handler)
        {
            Assert.Equal(new[] { 1, 2, 4, 5 }, MarkedBy(TestHost.Config(true, true, true), handler));
            // The first flag alone picks the "on way"/"cooking" orders 1 and 4, and the second
            // alone picks "delivered"/"cooked" orders 2 and 5; 3 and 6 are never marked.
            Assert.Equal(new[] { 1, 4 }, MarkedBy(TestHost.Config(true, true, false), handler));
            Assert.Equal(new[] { 2, 5 }, MarkedBy(TestHost.Config(true, false, true), handler));
            Assert.Empty(MarkedBy(TestHost.Config(false, true, true), handler));
        }

        [Fact]
        public void CafeSessionService_MarksByShiftOpeningRule()
        {
            AssertMarksByRuleFlags((front, credentials) =>
                new CafeSessionService(front, credentials, Logger.None).HandleOrderOnShiftOpening);
        }

        [Fact]
        public void OrderChangeService_MarksByStatusRule()
        {
            AssertMarksByRuleFlags((front, credentials) =>
            {
                var service = new OrderChangeService(front, credentials, Logger.None);
                return ByType(service.CourierDeliveryOrderHandle, service.SelfDeliveryOrderHandle);
            });
        }

        [Fact]
        public void TimeChangeService_MarksByStatusFlags_LeavingIsActiveToWorker()
        {
            Func<InMemoryFront, ICredentials, Action<IPluginConfig, IDeliveryOrder>> handler = (front, credentials) =>
            {
                var service = new TimeChangeService(front, credentials, Logger.None);
                return ByType(service.CourierDeliveryOrderHandle, service.SelfDeliveryOrderHandle);
            };

            // With IsActive false the time handlers still mark 1, 2, 4 and 5: they check only the
            // status flags, and per the test name the worker decides whether the rule is active.
            Assert.Equal(new[] { 1, 2, 4, 5 }, MarkedBy(TestHost.Config(false, true, true), handler));
            Assert.Equal(new[] { 1, 4 }, MarkedBy(TestHost.Config(true, true, false), handler));
            Assert.Equal(new[] { 2, 5 }, MarkedBy(TestHost.Config(true, false, true), handler));
        }

        [Fact]
        public void DeliveryCloseService_ClosesCourierThroughDeliveredAndPickUp()
        {
            var front = TestHost.NewFront(out var credentials);
            var service = new DeliveryCloseService(front, credentials);

            // Order 1 is a courier order on its way and order 4 a pickup still cooking; both are
            // closed directly, without being marked first.
            service.CloseOrder(front.Orders.Single(o => o.Number == 1));
            service.CloseOrder(front.Orders.Single(o => o.Number == 4));

            var closed = front.Orders.Where(o => o.Status == OrderStatus.Closed).ToList();
            Assert.Equal(new[] { 1, 4 }, closed.Select(o => o.Number));
            // closed[0] is order 1, since Where keeps the front's order; closing a courier order
            // leaves its delivery status at Delivered.
            Assert.Equal(DeliveryStatus.Delivered, closed[0].DeliveryStatus);
        }

        [Fact]
        public void OrderExtensions_PaidAndAutoClosingMark()
        {
            var front = TestHost.NewFront(out var credentials);
            // Paid 299.99 of 300, one cent short, so IsPaid is false.
            var partlyPaid = front.AddOrder(7, OrderServiceTypes.DeliveryByClient, 300, 299.99m, DeliveryStatus.New);
            var order = front.Orders.First();

            Assert.True(order.IsPaid());
            Assert.False(partlyPaid.IsPaid());
            Assert.False(order.CheckAutoClosing(front));
            // The mark is read back through the front, and only order 1 carries it.
            order.MarkAsAutoClosing(front, credentials);
            Assert.True(order.CheckAutoClosing(front));
            Assert.Equal(new[] { 1 }, TestHost.Marked(front));
        }
    }
}
