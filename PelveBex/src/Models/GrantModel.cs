using Refit;

namespace PelveBex.Models
{
    /// <summary>
    /// A client-credentials token request, the app's own, sent form-encoded.
    /// </summary>
    public class GrantModel
    {
        [AliasAs("grant_type")]
        public string GrantType { get; set; } = "client_credentials";
    }
}
