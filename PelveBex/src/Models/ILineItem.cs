/*
 * Read-only line of a payment: product, price, quantity, tax and total.
 */
namespace PelveBex.Models
{
    public interface ILineItem
    {
        string Product { get; }
        decimal UnitPrice { get; }
        int Qty { get; }
        string TaxCode { get; }
        decimal TaxRate { get; }
        decimal TaxAmount { get; }
        decimal LineTotal { get; }
    }
}
