/*
 * Holds a fixed, in-code reference table of three countries, each with its ISO codes, dialling
 * prefix, currency, language tag, payment providers and tax wording, plus a small lookup from
 * I18nKey values to display text. The constructor fills Countries, and Get reads a static
 * dictionary that every instance shares, so the lookup needs no construction step beyond creating
 * the object. Callers see both through the read-only interface.
 */
using System.Collections.Generic;

namespace PelveBex.Internationalisation
{
    /// <summary>
    /// Country data is built per instance, while the display texts are static and shared across all
    /// instances of this class.
    /// </summary>
    public class InternationalisationReference : IInternationalisationReference
    {
        /// <summary>
        /// Enumerating Countries yields the entries in the order written here: New Zealand,
        /// Australia, then United Kingdom. New Zealand is the only entry that offers POLi_NZ and
        /// the only one that sets StripeAllowSurchargeAbsorbtionByVendor to true; the other two
        /// offer Stripe alone with that option false.
        /// </summary>
        public InternationalisationReference()
        {
            // Built once per instance; each country gets its own provider array and options
            // object, so changing one entry never affects another.
            Countries = new List<Country>()
            {
                new Country
                {
                    // All three entries are enabled; a disabled entry still appears in Countries,
                    // so callers must check IsEnabled themselves.
                    IsEnabled = true,
                    IsoNumericCode = "554",
                    Alpha2 = "NZ",
                    Alpha3 = "NZL",
                    DiallingPrefix = "+64",
                    Name = "New Zealand",
                    CurrencyCode = "NZD",
                    CurrencyName = "New Zealand Dollar",
                    CurrencySymbol = "$",
                    LanguageTag = "en-NZ",
                    SupportedPaymentProviders = new[]
                    {
                        PaymentProvider.POLi_NZ,
                        PaymentProvider.Stripe
                    },
                    PaymentProviderOptions = new PaymentProviderOptions()
                    {
                        StripeAllowSurchargeAbsorbtionByVendor = true
                    },
                    TaxName = "GST",
                    TaxNumberLabel = "GST Number",
                    TaxNumberPrompt = "If you're GST registered, please provide your GST number. Otherwise just leave blank."
                },
                new Country
                {
                    IsEnabled = true,
                    IsoNumericCode = "036",
                    Alpha2 = "AU",
                    Alpha3 = "AUS",
                    DiallingPrefix = "+61",
                    Name = "Australia",
                    CurrencyCode = "AUD",
                    CurrencyName = "Australian Dollar",
                    CurrencySymbol = "$",
                    LanguageTag = "en-AU",
                    SupportedPaymentProviders = new[]
                    {
                        PaymentProvider.Stripe
                    },
                    PaymentProviderOptions = new PaymentProviderOptions()
                    {
                        StripeAllowSurchargeAbsorbtionByVendor = false
                    },
                    TaxName = "GST",
                    TaxNumberLabel = "ABN Number",
                    TaxNumberPrompt = "If you have an ABN number, please provide it. Otherwise just leave blank."
                },
                new Country
                {
                    IsEnabled = true,
                    IsoNumericCode = "826",
                    Alpha2 = "GB",
                    Alpha3 = "GBR",
                    DiallingPrefix = "+44",
                    Name = "United Kingdom",
                    CurrencyCode = "GBP",
                    CurrencyName = "Pound Sterling",
                    CurrencySymbol = "£",
                    LanguageTag = "en-GB",
                    SupportedPaymentProviders = new[]
                    {
                        PaymentProvider.Stripe
                    },
                    PaymentProviderOptions = new PaymentProviderOptions()
                    {
                        StripeAllowSurchargeAbsorbtionByVendor = false                    
                    },
                    TaxName = "VAT",
                    TaxNumberLabel = "VAT Number",
                    TaxNumberPrompt = "If you have VAT number, please provide it. Otherwise just leave blank."
                }
            };
        }
        /// <summary>
        /// The private setter means only this constructor assigns the list, but the exposed object
        /// is still a List that a caller could cast and modify.
        /// </summary>
        public IEnumerable<Country> Countries { get; private set; }

        /// <summary>
        /// Holds a single entry today, so any other I18nKey value has no text until a matching pair
        /// is added here. Being static readonly, the reference cannot be replaced, but the
        /// dictionary's contents are not frozen.
        /// </summary>
        private static readonly Dictionary<I18nKey, string> _texts = new Dictionary<I18nKey, string>()
        {
            { I18nKey.Loading, "Loading..." }
        };

        /// <summary>
        /// Uses the dictionary indexer, so a key missing from _texts throws KeyNotFoundException
        /// instead of returning null. For example, Get(I18nKey.Loading) returns "Loading...".
        /// </summary>
        public string Get(I18nKey key) => _texts[key];
    }
}
