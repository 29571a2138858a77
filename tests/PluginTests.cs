/*
 * Runs the whole plugin against an in-memory front. Each test saves a PluginConfig, loads
 * AutoDeliveryClosingPlugin, raises front events or changes orders, then checks which of
 * TestHost's six orders end up marked for auto-closing or closed. Marking happens inside the
 * front's event handlers. Closing happens later on a worker, so closing tests poll with WaitFor
 * and assert again after the plugin is disposed.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using LazyCache;
using Plugin.App.Extensions.Order;
using Plugin.App.Models.Config;
using Plugin.App.Services;
using Plugin.App.Services.IikoFront;
using Plugin.App.Workers;
using Resto.Front.Api.Data.Brd;
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.InMemory;
using Serilog.Core;
using Xunit;

namespace Plugin.App.Tests
{
    public class PluginTests
    {
        /// <summary>
        /// The config is written through the configuration service before the plugin is loaded, so
        /// the loaded plugin starts with the test's rules; the caller disposes the returned plugin.
        /// </summary>
        private static AutoDeliveryClosingPlugin Start(InMemoryFront front, PluginConfig config)
        {
            new PluginConfigurationService(front, new CachingService(), Logger.None).Save(config);
            return front.LoadPlugin<AutoDeliveryClosingPlugin>();
        }

        /// <summary>
        /// Polls every 200 ms until the condition holds or the deadline passes; it never fails by
        /// itself, so the assertion after it is what reports a timeout.
        /// </summary>
        private static void WaitFor(Func<bool> condition, int seconds)
        {
            var deadline = DateTime.Now.AddSeconds(seconds);
            while (!condition() && DateTime.Now < deadline) Thread.Sleep(200);
        }

        /// <summary>
        /// Keeps front.Orders order, so results compare directly with ascending arrays.
        /// </summary>
        private static int[] Closed(InMemoryFront front) =>
            front.Orders.Where(order => order.Status == OrderStatus.Closed).Select(order => order.Number).ToArray();

        [Fact]
        public void ShiftOpening_MarksOrders_ThenClosingWorkerClosesThem()
        {
            var front = TestHost.NewFront(out _);
            using (Start(front, TestHost.Config(true, true, true)))
            {
                Assert.Empty(TestHost.Marked(front));
                front.OpenCafeSession();
                // Opening the session marks orders before the call returns: 1 and 2 by the courier
                // flags, 4 and 5 by the pickup flags; 3 (courier, new) and 6 (one item still
                // cooking) match no flag.
                Assert.Equal(new[] { 1, 2, 4, 5 }, TestHost.Marked(front));
                // Closing is left to the worker's own timer, hence a wait of up to 75 seconds.
                WaitFor(() => Closed(front).Length == 4, 75);
            }

            Assert.Equal(new[] { 1, 2, 4, 5 }, Closed(front));
        }

        [Fact]
        public void StatusChange_MarksChangedOrder()
        {
            var front = TestHost.NewFront(out _);
            using (Start(front, TestHost.Config(true, true, true)))
            {
                front.ChangeOrder(3, order => order.DeliveryStatus = DeliveryStatus.OnWay);
                front.ChangeOrder(6, order => order.Items.ForEach(item => item.Status = OrderItemStatus.CookingCompleted));
            }

            // Only the two orders whose status changed are marked; 1, 2, 4 and 5 already match the
            // flags but are not changed here, so the status rule leaves them unmarked.
            Assert.Equal(new[] { 3, 6 }, TestHost.Marked(front));
        }

        [Fact]
        public void TimeRule_MarksOrdersAtConfiguredMinute()
        {
            var front = TestHost.NewFront(out _);
            // Past second 45 it sleeps into the next minute, e.g. at second 50 it sleeps 11 s and
            // resumes at second 1, so the 12-second wait stays inside the minute that becomes the
            // rule time.
            if (DateTime.Now.Second > 45) Thread.Sleep(TimeSpan.FromSeconds(61 - DateTime.Now.Second));
            using (Start(front, TestHost.Config(true, true, true, DateTime.Now.TimeOfDay)))
            {
                WaitFor(() => TestHost.Marked(front).Length == 4, 12);
            }

            Assert.Equal(new[] { 1, 2, 4, 5 }, TestHost.Marked(front));
        }

        [Fact]
        public void TerminalInfo_ReachesFrontInfoXml()
        {
            var front = TestHost.NewFront(out _);
            // All rules are off and the block is empty: loading and disposing the plugin alone
            // writes front_info.xml.
            using (Start(front, TestHost.Config(false, false, false)))
            {
            }

            var frontInfo = File.ReadAllText(Path.Combine(front.GetConfigsDirectoryPath(), "front_info.xml"));
            Assert.Contains("<Version>8.0</Version>", frontInfo);
            Assert.Contains("<TerminalName>Касса 1</TerminalName>", frontInfo);
            Assert.Contains("<TerminalsGroupName>Зал</TerminalsGroupName>", frontInfo);
        }

        [Fact]
        public void ClosingWorker_RetriesOrderBeingEdited_AndClosesTheOthers()
        {
            var front = TestHost.NewFront(out var credentials);
            // Order 7 is a pickup order for 300 with only 100 paid.
            front.AddOrder(7, OrderServiceTypes.DeliveryByClient, 300, 100, DeliveryStatus.New);
            foreach (var order in front.Orders.Where(o => new[] { 1, 4, 7 }.Contains(o.Number)))
            {
                order.MarkAsAutoClosing(front, credentials);
            }

            front.ChangeOrder(1, order => order.IsEditing = true);
            using (var worker = new DeliveryCloseWorker(Logger.None, front, credentials, new DeliveryCloseService(front, credentials)))
            {
                // Order 1 is being edited and 7 is only partly paid, so the first pass closes just
                // 4.
                worker.Elapsed();
                Assert.Equal(new[] { 4 }, Closed(front));
                front.ChangeOrder(1, order => order.IsEditing = false);
                // Once editing ends, the next pass closes 1, so a marked order skipped while
                // edited is retried; 7 stays open.
                worker.Elapsed();
            }

            Assert.Equal(new[] { 1, 4 }, Closed(front));
        }
    }
}
