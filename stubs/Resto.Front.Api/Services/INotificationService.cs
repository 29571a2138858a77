// Заглушка API плагинов iikoFront (Resto.Front.Api): только то, что вызывает плагин.
using System;
using Resto.Front.Api.Data.Events.EventArgs;
using Resto.Front.Api.Data.Orders;

namespace Resto.Front.Api.Services
{
    /// <summary>
    /// Уведомления iikoFront
    /// </summary>
    public interface INotificationService
    {
        event EventHandler CafeSessionOpening;

        event EventHandler<EntityChangedEventArgs<IDeliveryOrder>> DeliveryOrderChanged;
    }
}
