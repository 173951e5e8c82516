/*
 * Per-country payment provider settings, holding a single Stripe surcharge flag.
 */
namespace PelveBex.Internationalisation
{
    public class PaymentProviderOptions
    {
        public bool StripeAllowSurchargeAbsorbtionByVendor { get; set; }
    }
}
