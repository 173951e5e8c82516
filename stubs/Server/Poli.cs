// Part of the stand-in server: stands in for POLi's bank-transfer API (POST /api/v2/Transaction/Initiate).
using System.Buffers.Text;
using System.Collections.Concurrent;
using System.Security.Cryptography;
using System.Text.Json;

namespace PelveBex.StubServer
{
    /// <summary>
    /// POLi: starts transactions for the vendors of the data file, answering with POLi's PascalCase names.
    /// </summary>
    public static class Poli
    {
        /// <summary>
        /// Answers POLi's Initiate call from the catalogue. The Basic credentials must match one
        /// vendor's POLi merchant and authentication codes, and the amount must be above zero. The
        /// transaction is then stored under a random 12-digit reference with a random URL-safe
        /// token, and the NavigateURL is built from that token.
        /// </summary>
        private static readonly JsonSerializerOptions PascalCase = new JsonSerializerOptions();

        /// <summary>Maps POST /api/v2/Transaction/Initiate.</summary>
        public static void Map(WebApplication app, Catalogue catalogue)
        {
            var transactions = new ConcurrentDictionary<string, Transaction>();
            app.MapPost("/api/v2/Transaction/Initiate", async (HttpContext context) =>
            {
                (string User, string Password)? basic = StubServer.ReadBasic(context);
                StallVendor? vendor = catalogue.Stalls.Select(stall => stall.Vendor).FirstOrDefault(v =>
                    v.PoliMerchantCode is not null && v.PoliMerchantCode == basic?.User && v.PoliAuthenticationCode == basic?.Password);
                if (vendor is null)
                {
                    var refused = new { Success = false, ErrorCode = 14050, ErrorMessage = "Invalid merchant credentials" };
                    return StubServer.Answer(context, 401, refused, $"invalid merchant credentials {basic?.User}", PascalCase);
                }

                Initiate? body = await StubServer.ReadJson<Initiate>(context);
                if (body is null || body.Amount <= 0)
                {
                    var invalid = new { Success = false, ErrorCode = 14001, ErrorMessage = "Invalid amount" };
                    return StubServer.Answer(context, 400, invalid, $"invalid amount {body?.Amount}", PascalCase);
                }

                string reference = StubServer.Random(12, "0123456789");
                string token = Base64Url.EncodeToString(RandomNumberGenerator.GetBytes(24));
                transactions[reference] = new Transaction(token, body.Amount, body.MerchantReference, vendor.PoliMerchantCode!);
                var answer = new
                {
                    Success = true,
                    TransactionRefNo = reference,
                    NavigateURL = $"https://txn.apac.paywithpoli.com/?token={token}",
                    ErrorCode = 0,
                    ErrorMessage = (string?)null,
                };
                string outcome = $"{reference} {body.Amount:0.00} {body.CurrencyCode} {vendor.PoliMerchantCode} ref={body.MerchantReference}";
                return StubServer.Answer(context, 200, answer, outcome, PascalCase);
            });
        }

        private sealed record Initiate(
            decimal Amount,
            string? CurrencyCode,
            string? MerchantReference,
            string? MerchantReferenceFormat,
            string? MerchantData,
            string? MerchantHomepageURL,
            string? SuccessURL,
            string? FailureURL,
            string? CancellationURL,
            string? NotificationURL,
            int Timeout);

        private sealed record Transaction(string Token, decimal Amount, string? MerchantReference, string MerchantCode);
    }
}
