/*
 * Refit contract that creates invoices and posts payment status updates, with the Authorization
 * header supplied per call.
 */
using PelveBex.Models;
using Refit;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PelveBex.RefitModels
{
    public interface IInvoice
    {
        [Post("/api/v1.0/invoice")]
        Task<InvoiceModel> Invoice(InvoiceModel invoice, [Header("Authorization")]string authorization, CancellationToken cancelToken);

        /// <summary>
        /// The invoice id fills the URL path, and the status model is sent as the body.
        /// </summary>
        [Post("/api/v1.0/invoice/{invoiceId}/status")]
        Task<PaymentStatusModel> PaymentStatus(Guid invoiceId, PaymentStatusModel status, [Header("Authorization")]string authorization, CancellationToken cancelToken);
    }
}
