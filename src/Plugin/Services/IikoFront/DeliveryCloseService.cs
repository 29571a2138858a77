/*
 * Closes a delivery order outright by dispatching on its service type. Pickup orders go to
 * CloseAsSelfDelivery and courier orders to CloseAsCourierDelivery, each given the stored
 * operation service and credentials. It reads no configuration, and orders of other service types
 * are ignored.
 */
using Plugin.App.Extensions;
using Plugin.App.Interface;
using Resto.Front.Api;
using Resto.Front.Api.Data.Brd;
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.Data.Organization;

namespace Plugin.App.Services.IikoFront
{
    /// <summary>
    /// Сервис закрытия заказов
    /// </summary>
    public class DeliveryCloseService : IDeliveryCloseService
    {
        private readonly IOperationService _operationService;
        private readonly Resto.Front.Api.Data.Security.ICredentials _credentials;

        /// <inheritdoc />
        public DeliveryCloseService(
            IOperationService operationService,
            Resto.Front.Api.Data.Security.ICredentials credentials)
        {
            _operationService = operationService;
            _credentials = credentials;
        }

        /// <inheritdoc />
        public void CloseOrder(IDeliveryOrder deliveryOrder)
        {
            // The order is not null-checked, so a null order fails on the OrderType access. Any
            // service type other than these two falls through silently.
            if (deliveryOrder.OrderType.OrderServiceType == OrderServiceTypes.DeliveryByClient)// самовывоз
            {
                CloseSelfDeliveryOrder(deliveryOrder);
            }
            else if (deliveryOrder.OrderType.OrderServiceType == OrderServiceTypes.DeliveryByCourier) // курьерская доставка
            {
                CloseCourierDeliveryOrder(deliveryOrder);
            }
        }
        
        private void CloseCourierDeliveryOrder(IDeliveryOrder deliveryOrder)
        {
            deliveryOrder.CloseAsCourierDelivery(_operationService, _credentials);
        }
        
        private void CloseSelfDeliveryOrder(IDeliveryOrder deliveryOrder)
        {
            deliveryOrder.CloseAsSelfDelivery(_operationService, _credentials);
        }
    }
}
