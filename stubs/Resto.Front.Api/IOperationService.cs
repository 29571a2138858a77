// Заглушка API плагинов iikoFront (Resto.Front.Api): только то, что вызывает плагин.
using System.Collections.Generic;
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.Data.Organization;
using Resto.Front.Api.Data.Security;

namespace Resto.Front.Api
{
    /// <summary>
    /// Операции с заказами и терминалом
    /// </summary>
    public interface IOperationService
    {
        ITerminal GetHostTerminal();

        ITerminalsGroup GetHostTerminalsGroup();

        IReadOnlyList<IDeliveryOrder> GetDeliveryOrders(bool includeDeleted);

        /// <summary>
        /// Вход по PIN пользователя
        /// </summary>
        ICredentials GetCredentials(string pin);

        /// <summary>
        /// Внешние данные заказа по ключу или null
        /// </summary>
        string GetOrderExternalData(IOrder order, string key);

        void AddOrderExternalData(IOrder order, string key, string value, ICredentials credentials);

        void ChangeDeliveryOrderStatus(IDeliveryOrder order, DeliveryStatus status, ICredentials credentials);

        void CloseDeliveryOrder(IDeliveryOrder order, ICredentials credentials);
    }
}
