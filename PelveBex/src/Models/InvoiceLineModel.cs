/*
 * Data-only line of an InvoiceModel; nothing here derives Total or TaxAmount from the other
 * fields.
 */
namespace PelveBex.Models
{
    public class InvoiceLineModel
    {
        public string Item { get; set; }
        public int Qty { get; set; }
        public decimal UnitPrice { get; set; }
        public decimal Total { get; set; }
        public string TaxCode { get; set; }
        public decimal TaxRate { get; set; }
        public decimal TaxAmount { get; set; }
    }
}
