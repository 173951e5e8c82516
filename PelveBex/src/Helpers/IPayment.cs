/*
 * Read-only view of a payment: its total, line items and tax summaries.
 */
using PelveBex.Models;
using System.Collections.Generic;

namespace PelveBex.Helpers
{
    public interface IPayment
    {
        decimal Total { get; }
        IList<ILineItem> LineItems { get; }
        IList<ITax> Taxes { get; }
    }
}
