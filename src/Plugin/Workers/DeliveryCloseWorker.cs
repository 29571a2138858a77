using System;
using Awesome.Worker.Base;
using FluentValidation.Results;
using Plugin.App.Consts;
using Plugin.App.Helper;
using Plugin.App.Interface;
using Plugin.App.Models.Config;
using Plugin.Sdk.Attributes;
using Plugin.Sdk.Interfaces;
using Resto.Front.Api;
using Resto.Front.Api.Data.Common;
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.Services;
using Resto.Front.Api.UI;
using Serilog;
using Resto.Front.Api.Data.Events.EventArgs;
using Resto.Front.Api.Data.Security;
using Resto.Front.Api.Exceptions;

namespace Plugin.App.Workers
{
    [Precreation]
    public class DeliveryCloseWorker : BaseWorker, IWorker
    {
        private readonly IDeliveryCloseService _deliveryCloseService;
        private readonly IOperationService _operationService;
        private readonly ICredentials _credentials;

        public DeliveryCloseWorker(
            ILogger logger,
            IOperationService operationService,
            ICredentials credentials,
            IDeliveryCloseService deliveryCloseService
        ) : base("DeliveryCloseWorker", TimeSpan.FromMinutes(1), true, logger)
        {
            _deliveryCloseService = deliveryCloseService;
            _operationService = operationService;
            _credentials = credentials;
        }

        public override void Elapsed()
        {
            var DeliveryOrderNotClosedList =
                DeliveryOrderHelper.GetNotClosedDeliveryOrder(_operationService, Logger);
            DeliveryOrderNotClosedList.ForEach(
                (Action<IDeliveryOrder>)((IDeliveryOrder deliveryOrder) =>
                {
                    try
                    {
                        _deliveryCloseService.CloseOrder(deliveryOrder);
                        this.Logger.Information<int, Guid>("Order {OrderNumber}:{OrderId} closed successfully.",
                            ((IOrder)deliveryOrder).Number, ((IEntity)deliveryOrder).Id);
                    }
                    catch (EntityNotFoundException ex)
                    {
                        this.Logger.Error((Exception)ex, ex.Message);
                    }
                    catch (EntityAlreadyInUseException)
                    {
                        this.Logger.Information<int, Guid>(
                            "Failed to close order {OrderNumber}:{OrderId} because it was being edited at the time of closing.",
                            ((IOrder)deliveryOrder).Number, ((IEntity)deliveryOrder).Id);
                    }
                    catch (PaymentActionFailedException ex)
                    {
                        if (ex.Message.ToLower().Contains("уже") || ex.Message.ToLower().Contains("already"))
                        {
                            Logger.Warning<int, Guid>(
                                "Order {OrderNumber}:{OrderId} already closed.", deliveryOrder.Number, deliveryOrder.Id);
                        }
                        else
                        {
                            Logger.Error<int, Guid, string>(ex,
                                "Failed to close order {OrderNumber}:{OrderId}. Error: {ErrorMessage}.",
                                deliveryOrder.Number, deliveryOrder.Id, ex.Message);
                        }
                    }
                    catch (Exception ex)
                    {
                        this.Logger.Error<int, Guid, string>(ex,
                            "Failed to close order {OrderNumber}:{OrderId}. Error: {ErrorMessage}.",
                            ((IOrder)deliveryOrder).Number, ((IEntity)deliveryOrder).Id, ex.Message);
                    }
                }));
        }
    }
}
