// Заглушка iikoFront: простой хост в памяти для примера и тестов, не часть API.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using Resto.Front.Api.Data.Brd;
using Resto.Front.Api.Data.Events.EventArgs;
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.Data.Organization;
using Resto.Front.Api.Data.Security;
using Resto.Front.Api.Exceptions;
using Resto.Front.Api.Services;
using Resto.Front.Api.UI;

namespace Resto.Front.Api.InMemory
{
    /// <summary>
    /// iikoFront в памяти: заказы доставки, кассовая смена, меню плагинов, вход по PIN, папка конфигураций
    /// </summary>
    public class InMemoryFront : IOperationService, IPluginIntegrationService, INotificationService, IViewManager
    {
        private readonly List<InMemoryDeliveryOrder> _orders = new List<InMemoryDeliveryOrder>();
        private readonly Dictionary<string, Action<IViewManager>> _buttons = new Dictionary<string, Action<IViewManager>>();
        private readonly HashSet<string> _userPins = new HashSet<string>();
        private readonly HashSet<ICredentials> _credentials = new HashSet<ICredentials>();
        private readonly string _configsDirectory;
        private readonly string _applicationVersion;
        private readonly InMemoryTerminal _terminal;
        private readonly InMemoryTerminal _terminalsGroup;

        public InMemoryFront(string configsDirectory, string applicationVersion, string terminalName, string terminalsGroupName)
        {
            _configsDirectory = configsDirectory;
            _applicationVersion = applicationVersion;
            _terminal = new InMemoryTerminal { Name = terminalName };
            _terminalsGroup = new InMemoryTerminal { Name = terminalsGroupName };
        }

        public event EventHandler CafeSessionOpening;

        public event EventHandler<EntityChangedEventArgs<IDeliveryOrder>> DeliveryOrderChanged;

        public IReadOnlyList<InMemoryDeliveryOrder> Orders => GetDeliveryOrders(true).Cast<InMemoryDeliveryOrder>().ToList();

        /// <summary>
        /// Создаёт плагин так, как это делает iikoFront
        /// </summary>
        public T LoadPlugin<T>() where T : IFrontPlugin, new()
        {
            PluginContext.Operations = this;
            PluginContext.Integration = this;
            PluginContext.Notifications = this;
            return new T();
        }

        public void AddUser(string pin) => _userPins.Add(pin);

        public InMemoryDeliveryOrder AddOrder(int number, OrderServiceTypes type, decimal sum, decimal paidSum,
            DeliveryStatus deliveryStatus, params OrderItemStatus[] items)
        {
            var order = new InMemoryDeliveryOrder
                { Number = number, OrderServiceType = type, ResultSum = sum, DeliveryStatus = deliveryStatus };
            order.Payments.Add(new InMemoryPaymentItem { Sum = paidSum });
            order.Items.AddRange(items.Select(status => new InMemoryOrderItem { Status = status }));
            lock (_orders) _orders.Add(order);
            Notify(order);
            return order;
        }

        public void OpenCafeSession() => CafeSessionOpening?.Invoke(this, EventArgs.Empty);

        /// <summary>
        /// Изменение заказа на терминале
        /// </summary>
        public void ChangeOrder(int number, Action<InMemoryDeliveryOrder> change)
        {
            var order = Orders.Single(o => o.Number == number);
            change(order);
            Notify(order);
        }

        public void PressButton(string caption) => _buttons[caption](this);

        public string GetApplicationVersion() => _applicationVersion;

        public string GetConfigsDirectoryPath() => _configsDirectory;

        public IDisposable AddButton(string caption, Action<IViewManager> callback)
        {
            _buttons.Add(caption, callback);
            return Disposable.Create(() => _buttons.Remove(caption));
        }

        public ITerminal GetHostTerminal() => _terminal;

        public ITerminalsGroup GetHostTerminalsGroup() => _terminalsGroup;

        public IReadOnlyList<IDeliveryOrder> GetDeliveryOrders(bool includeDeleted)
        {
            lock (_orders) return _orders.Where(o => includeDeleted || o.Status != OrderStatus.Deleted).ToList();
        }

        public ICredentials GetCredentials(string pin)
        {
            if (!_userPins.Contains(pin)) throw new UnauthorizedAccessException("Пользователь с таким PIN не найден");
            var credentials = new InMemoryCredentials();
            _credentials.Add(credentials);
            return credentials;
        }

        public string GetOrderExternalData(IOrder order, string key) =>
            Find(order).ExternalData.TryGetValue(key, out var value) ? value : null;

        public void AddOrderExternalData(IOrder order, string key, string value, ICredentials credentials)
        {
            Authorize(credentials);
            Find(order).ExternalData[key] = value;
        }

        public void ChangeDeliveryOrderStatus(IDeliveryOrder order, DeliveryStatus status, ICredentials credentials) =>
            Edit(order, credentials, o => o.DeliveryStatus = status);

        public void CloseDeliveryOrder(IDeliveryOrder order, ICredentials credentials) => Edit(order, credentials, o =>
        {
            if (o.Status == OrderStatus.Closed) throw new PaymentActionFailedException($"Заказ {o.Number} уже закрыт");
            if (o.Payments.Sum(p => p.Sum) < o.ResultSum) throw new PaymentActionFailedException($"Заказ {o.Number} не оплачен");
            if (o.OrderServiceType == OrderServiceTypes.DeliveryByCourier && o.DeliveryStatus != DeliveryStatus.Delivered)
                throw new InvalidOperationException($"Заказ {o.Number} ещё не доставлен");
            o.Status = OrderStatus.Closed;
        });

        private void Edit(IOrder order, ICredentials credentials, Action<InMemoryDeliveryOrder> change)
        {
            Authorize(credentials);
            var found = Find(order);
            if (found.IsEditing) throw new EntityAlreadyInUseException($"Заказ {found.Number} редактируется");
            change(found);
            Notify(found);
        }

        private void Authorize(ICredentials credentials)
        {
            if (!_credentials.Contains(credentials)) throw new UnauthorizedAccessException("Вход не выполнен");
        }

        private InMemoryDeliveryOrder Find(IOrder order) => Orders.FirstOrDefault(o => o.Id == order.Id)
            ?? throw new EntityNotFoundException($"Заказ {order.Number} не найден");

        private void Notify(InMemoryDeliveryOrder order) =>
            DeliveryOrderChanged?.Invoke(this, new EntityChangedEventArgs<IDeliveryOrder>(order));
    }
}
