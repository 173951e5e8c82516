namespace PelveBex.Models
{
    /// <summary>
    /// One invoice line; the unit price includes its tax.
    /// </summary>
    public class LineItem : ILineItem
    {
        public string Product { get; set; }
        public decimal UnitPrice { get; set; }
        public int Qty { get; set; }
        public string TaxCode { get; set; }
        public decimal TaxRate { get; set; }
        public decimal TaxAmount { get; set; }
        public decimal LineTotal { get; set; }
    }
}
