namespace PelveBex.Models
{
    /// <summary>
    /// POLi's Initiate request: the amount, the merchant's reference and the addresses POLi returns to.
    /// </summary>
    public class PoliInitiateTransactionModel
    {
        public decimal Amount { get; set; }
        public string CurrencyCode { get; set; }
        public string MerchantReference { get; set; }
        public string MerchantReferenceFormat { get; set; }
        public string MerchantData { get; set; }
        public string MerchantHomepageURL { get; set; }
        public string SuccessURL { get; set; }
        public string FailureURL { get; set; }
        public string CancellationURL { get; set; }
        public string NotificationURL { get; set; }

        /// <summary>
        /// Seconds.
        /// </summary>
        public int Timeout { get; set; }
    }
}
