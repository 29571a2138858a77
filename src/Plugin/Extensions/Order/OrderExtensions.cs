using System.Linq;
using Plugin.App.Consts;
using Resto.Front.Api;
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.Data.Security;

namespace Plugin.App.Extensions.Order
{
    /// <summary>
    /// Расширения заказа: оплата и отметка автозакрытия
    /// </summary>
    public static class OrderExtensions
    {
        /// <summary>
        /// Оплаты заказа покрывают его сумму
        /// </summary>
        public static bool IsPaid(this IOrder order) => order.Payments.Sum(payment => payment.Sum) >= order.ResultSum;

        /// <summary>
        /// Помечает заказ на автозакрытие во внешних данных заказа
        /// </summary>
        public static void MarkAsAutoClosing(this IOrder order, IOperationService operationService, ICredentials credentials) =>
            operationService.AddOrderExternalData(order, OrderExternalDataKeys.AutoClosing, bool.TrueString, credentials);

        /// <summary>
        /// Заказ помечен на автозакрытие
        /// </summary>
        public static bool CheckAutoClosing(this IOrder order, IOperationService operationService) =>
            operationService.GetOrderExternalData(order, OrderExternalDataKeys.AutoClosing) == bool.TrueString;
    }
}
