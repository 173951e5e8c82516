/*
 * Holds one country's reference data as settable properties: codes, dialling prefix, currency,
 * language tag, payment providers with their options, and tax labels. Nothing here validates or
 * links the values.
 */
using System.Collections.Generic;

namespace PelveBex.Internationalisation
{
    public class Country
    {
        public string IsoNumericCode { get; set; }
        public string Alpha2 { get; set; }
        public string Alpha3 { get; set; }
        public string DiallingPrefix { get; set; }
        public string Name { get; set; }
        public string CurrencyCode { get; set; }
        public string CurrencyName { get; set; }
        public string CurrencySymbol { get; set; }
        public string LanguageTag { get; set; }
        public IEnumerable<PaymentProvider> SupportedPaymentProviders { get; set; }
        public PaymentProviderOptions PaymentProviderOptions { get; set; }
        public string TaxName { get; set; }
        public string TaxNumberLabel { get; set; }
        public string TaxNumberPrompt { get; set; }
        /// <summary>
        /// The flag is only stored; nothing in this class reads it to filter countries.
        /// </summary>
        public bool IsEnabled { get; set; }
    }
}
