// Заглушка iikoFront: простой хост в памяти для примера и тестов, не часть API.
using System;
using System.Collections.Generic;
using Resto.Front.Api.Data.Brd;
using Resto.Front.Api.Data.Orders;

namespace Resto.Front.Api.InMemory
{
    public class InMemoryDeliveryOrder : IDeliveryOrder, IOrderType
    {
        public Guid Id { get; } = Guid.NewGuid();

        public int Number { get; set; }

        public OrderStatus Status { get; set; }

        public DeliveryStatus DeliveryStatus { get; set; }

        public OrderServiceTypes OrderServiceType { get; set; }

        public IOrderType OrderType => this;

        public decimal ResultSum { get; set; }

        public List<InMemoryPaymentItem> Payments { get; } = new List<InMemoryPaymentItem>();

        public List<InMemoryOrderItem> Items { get; } = new List<InMemoryOrderItem>();

        /// <summary>
        /// Заказ открыт на редактирование на терминале
        /// </summary>
        public bool IsEditing { get; set; }

        public Dictionary<string, string> ExternalData { get; } = new Dictionary<string, string>();

        IReadOnlyList<IPaymentItem> IOrder.Payments => Payments;

        IReadOnlyList<IOrderItem> IOrder.Items => Items;
    }
}
