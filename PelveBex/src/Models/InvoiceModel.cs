using System;
using System.Collections.Generic;

namespace PelveBex.Models
{
    /// <summary>
    /// An invoice for one payment; the server gives it its Id and Reference.
    /// </summary>
    public class InvoiceModel
    {
        public Guid Id { get; set; }
        public string Reference { get; set; }
        public Guid VendorId { get; set; }
        public string Vendor { get; set; }
        public Guid StoreId { get; set; }
        public string Store { get; set; }
        public string CountryCode { get; set; }
        public string GstNumber { get; set; }
        public decimal Surcharge { get; set; }
        public string PaymentProvider { get; set; }
        public string PaymentProviderReference { get; set; }
        public List<InvoiceLineModel> InvoiceLines { get; set; }
    }
}
