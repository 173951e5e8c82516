/*
 * Posts the invoice of a payment to the API and then records payment outcomes against it.
 * InvoiceAsync keeps the Id the server returns, and every status method posts a PaymentStatusModel
 * to that id. InvoiceAsync must therefore finish before any status call; until then the calls use
 * Guid.Empty. Each call sends the current bearer from ISettings and its own timeout.
 */
using PelveBex.Models;
using PelveBex.RefitModels;
using PelveBex.RestClients;
using Refit;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PelveBex.Helpers
{
    /// <summary>
    /// Creates the invoice of the payment under way and records each outcome against it.
    /// </summary>
    public class InvoiceService : IInvoiceService
    {
        private readonly IApiClient _apiClient;
        private readonly ISettings _settings;
        /// <summary>
        /// Overwritten by each InvoiceAsync, so later statuses go to the newest invoice.
        /// </summary>
        private Guid _invoiceId;

        public InvoiceService(IApiClient apiClient, ISettings settings)
        {
            _apiClient = apiClient;
            _settings = settings;
        }

        /// <summary>
        /// A Refit client built over the API's HttpClient on each read.
        /// </summary>
        private IInvoice Invoice => RestService.For<IInvoice>(_apiClient.HttpClient);

        public async Task<InvoiceModel> InvoiceAsync(InvoiceModel invoice)
        {
            var saved = await Invoice.Invoice(invoice, Bearer, TimeoutToken);
            _invoiceId = saved.Id;
            return saved;
        }

        public Task SuccessAsync(string reference = "", string detail = "") => StatusAsync(PaymentStatusEnum.Success, reference, detail);

        public Task FailedAsync(string failure = "") => StatusAsync(PaymentStatusEnum.Failed, "", failure);

        public Task CancelledAsync() => StatusAsync(PaymentStatusEnum.Cancelled, "", "");

        public Task InitiatedAsync(string paymentProviderReference) => StatusAsync(PaymentStatusEnum.Initiated, paymentProviderReference, "");

        public Task ErrorAsync(string error) => StatusAsync(PaymentStatusEnum.Error, "", error);

        public Task ExceptionAsync(string exception) => StatusAsync(PaymentStatusEnum.Exception, "", exception);

        /// <summary>
        /// Empty strings, not null, fill Reference or Detail when an outcome has none.
        /// </summary>
        private Task StatusAsync(PaymentStatusEnum status, string reference, string detail) =>
            Invoice.PaymentStatus(_invoiceId, new PaymentStatusModel { Status = status, Reference = reference, Detail = detail }, Bearer, TimeoutToken);

        private string Bearer => $"Bearer {_settings.Bearer}";

        private CancellationToken TimeoutToken => new CancellationTokenSource(_settings.Timeout).Token;
    }
}
