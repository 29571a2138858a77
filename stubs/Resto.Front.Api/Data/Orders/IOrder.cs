// Заглушка API плагинов iikoFront (Resto.Front.Api): только то, что вызывает плагин.
using System.Collections.Generic;
using Resto.Front.Api.Data.Brd;
using Resto.Front.Api.Data.Common;

namespace Resto.Front.Api.Data.Orders
{
    public interface IOrder : IEntity
    {
        int Number { get; }

        OrderStatus Status { get; }

        IOrderType OrderType { get; }

        decimal ResultSum { get; }

        IReadOnlyList<IPaymentItem> Payments { get; }

        IReadOnlyList<IOrderItem> Items { get; }
    }
}
