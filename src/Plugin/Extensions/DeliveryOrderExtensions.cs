using System.Linq;
using Resto.Front.Api;
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.Data.Security;

namespace Plugin.App.Extensions
{
    /// <summary>
    /// Расширения заказа доставки: готовность блюд и закрытие
    /// </summary>
    public static class DeliveryOrderExtensions
    {
        /// <summary>
        /// Все блюда заказа готовятся
        /// </summary>
        public static bool IsFullCookingStarted(this IDeliveryOrder deliveryOrder) =>
            !deliveryOrder.Items.Any(productItem => productItem.Status != OrderItemStatus.CookingStarted);

        /// <summary>
        /// Все блюда заказа приготовлены
        /// </summary>
        public static bool IsFullCookingCompleted(this IDeliveryOrder deliveryOrder) =>
            !deliveryOrder.Items.Any(productItem => productItem.Status != OrderItemStatus.CookingCompleted);

        /// <summary>
        /// Переводит заказ курьерской доставки в статус "Доставлена", если он ещё не в нём, и закрывает
        /// </summary>
        public static void CloseAsCourierDelivery(this IDeliveryOrder deliveryOrder, IOperationService operationService,
            ICredentials credentials)
        {
            if (deliveryOrder.DeliveryStatus != DeliveryStatus.Delivered)
            {
                operationService.ChangeDeliveryOrderStatus(deliveryOrder, DeliveryStatus.Delivered, credentials);
            }

            operationService.CloseDeliveryOrder(deliveryOrder, credentials);
        }

        /// <summary>
        /// Закрывает заказ самовывоза
        /// </summary>
        public static void CloseAsSelfDelivery(this IDeliveryOrder deliveryOrder, IOperationService operationService,
            ICredentials credentials) =>
            operationService.CloseDeliveryOrder(deliveryOrder, credentials);
    }
}
