/*
 * Payment states; without explicit values they number 0 to 7 in declared order.
 */
namespace PelveBex.Helpers
{
    public enum PaymentStatusEnum
    {
        Initiating,
        Success,
        Failed,
        Cancelled,
        Initiated,
        Exception,
        Error,
        Completed
    }
}
