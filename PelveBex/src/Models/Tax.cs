namespace PelveBex.Models
{
    /// <summary>
    /// The tax of one code over all the invoice's lines.
    /// </summary>
    public class Tax : ITax
    {
        public string Code { get; set; }
        public string Description { get; set; }
        public decimal Rate { get; set; }
        public decimal Total { get; set; }
    }
}
