/*
 * Submits an invoice and returns the resulting model, then reports payment outcomes (success,
 * failure, cancellation, initiation, error, exception) through separate asynchronous calls.
 */
using PelveBex.Models;
using System.Threading.Tasks;

namespace PelveBex.Helpers
{
    public interface IInvoiceService
    {
        Task<InvoiceModel> InvoiceAsync(InvoiceModel invoice);
        Task SuccessAsync(string reference = "", string detail = "");
        Task FailedAsync(string failure = "");
        Task CancelledAsync();
        Task InitiatedAsync(string paymentProviderReference);
        Task ErrorAsync(string error);
        Task ExceptionAsync(string exception);
    }
}
