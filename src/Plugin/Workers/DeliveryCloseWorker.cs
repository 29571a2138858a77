/*
 * Closes open delivery orders in the background. On each Elapsed call it fetches the delivery
 * orders that are not yet closed through DeliveryOrderHelper and passes each one to
 * IDeliveryCloseService.CloseOrder, logging the result. Failures are caught for each order
 * separately and sorted by exception type, so one order that cannot be closed does not stop the
 * rest of the pass.
 */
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

        /// <summary>
        /// Gives the base worker its name, a one-minute interval, a true flag and the logger. The
        /// injected services are only stored here and are used from Elapsed.
        /// </summary>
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
            DeliveryOrderHelper.GetNotClosedDeliveryOrder(_operationService, Logger).ForEach(
                deliveryOrder =>
                {
                    // The try sits inside the per-order lambda, so an exception for one order is
                    // logged here and ForEach moves on to the next order.
                    try
                    {
                        _deliveryCloseService.CloseOrder(deliveryOrder);
                        Logger.Information("Order {OrderNumber}:{OrderId} closed successfully.",
                            deliveryOrder.Number, deliveryOrder.Id);
                    }
                    catch (EntityNotFoundException ex)
                    {
                        Logger.Error(ex, ex.Message);
                    }
                    catch (EntityAlreadyInUseException)
                    {
                        // An order that was being edited is logged at Information level, without
                        // the exception, and is left as it is.
                        Logger.Information(
                            "Failed to close order {OrderNumber}:{OrderId} because it was being edited at the time of closing.",
                            deliveryOrder.Number, deliveryOrder.Id);
                    }
                    catch (PaymentActionFailedException ex)
                    {
                        // The message is lowercased and searched for "уже" or "already". A message
                        // such as "Order ALREADY paid" becomes "order already paid" and matches,
                        // so it is logged as a warning that the order is already closed. Any other
                        // payment failure is logged as an error with its message.
                        if (ex.Message.ToLower().Contains("уже") || ex.Message.ToLower().Contains("already"))
                        {
                            Logger.Warning(
                                "Order {OrderNumber}:{OrderId} already closed.", deliveryOrder.Number, deliveryOrder.Id);
                        }
                        else
                        {
                            Logger.Error(ex,
                                "Failed to close order {OrderNumber}:{OrderId}. Error: {ErrorMessage}.",
                                deliveryOrder.Number, deliveryOrder.Id, ex.Message);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Every other exception type lands here and is logged with the order's
                        // number and id.
                        Logger.Error(ex,
                            "Failed to close order {OrderNumber}:{OrderId}. Error: {ErrorMessage}.",
                            deliveryOrder.Number, deliveryOrder.Id, ex.Message);
                    }
                });
        }
    }
}
