using System.Text.Json.Serialization;
using PelveBex.Helpers;

namespace PelveBex.Models
{
    /// <summary>
    /// One payment outcome recorded against an invoice.
    /// </summary>
    public class PaymentStatusModel
    {
        [JsonConverter(typeof(JsonStringEnumConverter))]
        public PaymentStatusEnum Status { get; set; }
        public string Reference { get; set; }
        public string Detail { get; set; }
    }
}
