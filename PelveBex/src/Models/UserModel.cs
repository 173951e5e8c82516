using Refit;

namespace PelveBex.Models
{
    /// <summary>
    /// A password-grant token request, sent form-encoded.
    /// </summary>
    public class UserModel
    {
        [AliasAs("grant_type")]
        public string GrantType { get; set; } = "password";

        [AliasAs("username")]
        public string Username { get; set; }

        [AliasAs("password")]
        public string Password { get; set; }
    }
}
