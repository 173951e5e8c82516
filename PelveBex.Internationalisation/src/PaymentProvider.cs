/*
 * Names the payment providers that a Country can list as supported.
 */
namespace PelveBex.Internationalisation
{
    public enum PaymentProvider
    {
        POLi_NZ,
        Stripe
    }
}
