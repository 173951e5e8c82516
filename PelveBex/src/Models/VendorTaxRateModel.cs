using System;

namespace PelveBex.Models
{
    /// <summary>
    /// A tax rate of the vendor that products name by Id; Rate is a fraction, e.g. 0.15.
    /// </summary>
    public class VendorTaxRateModel
    {
        public Guid Id { get; set; }
        public string Code { get; set; }
        public string Description { get; set; }
        public decimal Rate { get; set; }
    }
}
