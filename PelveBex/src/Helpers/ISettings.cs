/*
 * Persisted user and session values (credentials, tokens, customer and card details, expiry,
 * provider choice), plus a fixed timeout and a first-run check that can clear itself.
 */
using System;

namespace PelveBex.Helpers
{
    public interface ISettings
    {
        string Username { get; set; }
        string Password { get; set; }
        string Bearer { get; set; }
        string Refresh { get; set; }
        string CustomerId { get; set; }
        string CardNumberSuffix { get; set; }
        DateTime Expiry { get; set; }
        int Timeout { get; }
        bool IsFirstRun(bool update = true);
        int MostRecentProvider { get; set; }
    }
}
