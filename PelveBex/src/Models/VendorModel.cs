/*
 * Data-only vendor as the API returns it, reached through StoreProductModel.Vendor.
 */
using System.Collections.Generic;

namespace PelveBex.Models
{
    /// <summary>
    /// The vendor behind a stall: contact details, country (three-letter code), payment accounts and
    /// tax rates.
    /// </summary>
    public class VendorModel
    {
        /// <summary>
        /// Copied to a favourite's VendorName by the mapping set up in App, with the contact fields
        /// and Website.
        /// </summary>
        public string Vendor { get; set; }
        public string Description { get; set; }
        public string CountryCode { get; set; }
        public string GstNumber { get; set; }
        public string Website { get; set; }
        public string ContactName { get; set; }
        public string ContactPhone { get; set; }
        public string ContactMobile { get; set; }
        public string ContactEmail { get; set; }
        public bool StripeVendorAbsorbsSurcharge { get; set; }
        public string StripeApiKey { get; set; }
        public string PoliMerchantCode { get; set; }
        public string PoliAuthenticationCode { get; set; }
        /// <summary>
        /// May be null: Payment then treats the vendor as having no rates, so no line carries tax.
        /// </summary>
        public List<VendorTaxRateModel> TaxRates { get; set; }
    }
}
