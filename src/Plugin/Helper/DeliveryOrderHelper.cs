/*
 * Returns the delivery orders that are not yet closed and that CheckAutoClosing, given the same
 * operation service, reports as marked for auto-closing. It writes one information line with their
 * count, and only when the list is not empty.
 */
using System.Collections.Generic;
using System.Linq;
using Plugin.App.Extensions.Order;
using Resto.Front.Api;
using Resto.Front.Api.Data.Orders;
using Serilog;

namespace Plugin.App.Helper
{
    /// <summary>
    /// Поиск заказов доставки
    /// </summary>
    public static class DeliveryOrderHelper
    {
        /// <summary>
        /// Незакрытые заказы доставки, помеченные на автозакрытие
        /// </summary>
        public static List<IDeliveryOrder> GetNotClosedDeliveryOrder(IOperationService operationService, ILogger logger)
        {
            var deliveryOrders = operationService.GetDeliveryOrders(false)
                .Where(order => order.Status != OrderStatus.Closed)
                .Where(order => order.CheckAutoClosing(operationService))
                .ToList();
            if (deliveryOrders.Count > 0) logger.Information("Найдено заказов для автозакрытия: {Count}.", deliveryOrders.Count);
            // The list may be empty but is never null.
            return deliveryOrders;
        }
    }
}
