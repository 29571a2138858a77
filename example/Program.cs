/*
 * Runs the auto-closing plugin against an in-memory front: the front gets the config folder from
 * the first argument and a cashier user with the plugin's PIN, then the plugin is loaded. Each
 * non-blank line of the action file that does not start with "#" is echoed and replayed as one
 * host command. After the using block disposes the plugin, every order is printed with its type,
 * statuses and CheckAutoClosing result.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Plugin.App.Extensions.Order;
using Plugin.App.Services;
using Resto.Front.Api.Data.Brd;
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.InMemory;

namespace Plugin.App.Example
{
    /// <summary>
    /// Пример: играет роль iikoFront для плагина — папка конфигураций и файл действий хоста
    /// </summary>
    public static class Program
    {
        /// <param name="args">Папка конфигураций и файл действий</param>
        public static void Main(string[] args)
        {
            var front = new InMemoryFront(args[0], "example", Environment.MachineName, "Пример");
            front.AddUser(new GeneralConstantsService().IikoUserPin); // пользователь кассы с PIN плагина
            using (front.LoadPlugin<AutoDeliveryClosingPlugin>())
            {
                foreach (var line in File.ReadLines(args[1]).Where(l => l.Trim().Length > 0 && !l.StartsWith("#")))
                {
                    Console.WriteLine($"> {line}");
                    var words = line.Split(' ');
                    // The second word is the order number or wait time, and 0 when missing or not
                    // an integer; "wait 5" sleeps five seconds, while "open" gets 0 and ignores
                    // it.
                    var number = words.Length > 1 && int.TryParse(words[1], out var n) ? n : 0;
                    // A command word not listed below is echoed and otherwise skipped.
                    switch (words[0])
                    {
                        case "order":
                            // Format: "order 7 courier 100 50 Delivered CookingStarted
                            // CookingCompleted". Any third word other than "courier" gives
                            // self-delivery, words 4 and 5 must parse as decimals, and each word
                            // from the seventh on becomes one item status.
                            front.AddOrder(number, words[2] == "courier" ? OrderServiceTypes.DeliveryByCourier : OrderServiceTypes.DeliveryByClient,
                                decimal.Parse(words[3]), decimal.Parse(words[4]), Parse<DeliveryStatus>(words[5]),
                                words.Skip(6).Select(Parse<OrderItemStatus>).ToArray());
                            break;
                        case "open":
                            front.OpenCafeSession();
                            break;
                        case "delivery":
                            front.ChangeOrder(number, order => order.DeliveryStatus = Parse<DeliveryStatus>(words[2]));
                            break;
                        case "cooking":
                            front.ChangeOrder(number, order => order.Items.ForEach(item => item.Status = Parse<OrderItemStatus>(words[2])));
                            break;
                        case "edit":
                        case "release":
                            // One case serves both commands: "edit" sets IsEditing to true and
                            // "release" sets it back to false.
                            front.ChangeOrder(number, order => order.IsEditing = words[0] == "edit");
                            break;
                        case "button":
                            front.PressButton(AutoDeliveryClosingPlugin.ButtonCaption);
                            break;
                        case "wait":
                            Thread.Sleep(TimeSpan.FromSeconds(number));
                            break;
                    }
                }
            }

            // Runs after the plugin is disposed, so it shows the orders' final state.
            foreach (var order in front.Orders)
            {
                Console.WriteLine($"Заказ {order.Number}: {order.OrderServiceType}, {order.Status}, {order.DeliveryStatus}, помечен: {order.CheckAutoClosing(front)}");
            }
        }

        /// <summary>
        /// Enum.Parse is case-sensitive here and throws on a name the enum lacks, so a bad status
        /// word stops the script.
        /// </summary>
        private static T Parse<T>(string value) => (T)Enum.Parse(typeof(T), value);
    }
}
