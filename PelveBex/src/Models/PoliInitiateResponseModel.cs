/*
 * Data-only answer to a POLi Initiate request: its reference and URL.
 */
namespace PelveBex.Models
{
    public class PoliInitiateResponseModel
    {
        public bool Success { get; set; }
        public string TransactionRefNo { get; set; }
        public string NavigateURL { get; set; }
    }
}
