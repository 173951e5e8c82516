// Part of the stand-in server: stands in for Stripe's API (card tokens, customers and charges) as Stripe.net calls it.
namespace PelveBex.StubServer
{
    /// <summary>
    /// Stripe: checks cards, keeps tokens, customers and charges in memory, and declines the bank's decline test number.
    /// </summary>
    public static class Stripe
    {
        /// <summary>
        /// Imitates the three Stripe endpoints Stripe.net posts card payments to, with tokens,
        /// customers and charges held in memory under one lock. A token comes either from raw card
        /// fields, which CheckCard validates, or from a saved customer's card. A customer is made
        /// from a token's card. A charge checks amount and currency before it marks the token used.
        /// Because of that order, only a decline or a success uses up the token.
        /// </summary>
        private const string DeclinedNumber = "4000000000000002";

        /// <summary>Maps POST /v1/tokens, /v1/customers and /v1/charges.</summary>
        public static void Map(WebApplication app)
        {
            var gate = new object();
            var tokens = new Dictionary<string, Token>();
            var customers = new Dictionary<string, Card>();
            var charges = new List<Charge>();

            app.MapPost("/v1/tokens", async (HttpContext context) =>
            {
                if (RefuseKey(context) is IResult refused)
                {
                    return refused;
                }

                IFormCollection form = await StubServer.ReadForm(context);
                string customer = form["customer"].ToString();
                Card? card;
                if (customer.Length > 0)
                {
                    lock (gate)
                    {
                        customers.TryGetValue(customer, out card);
                    }

                    if (card is null)
                    {
                        return Error(context, 400, "invalid_request_error", null, $"No such customer: {customer}");
                    }

                    card = card with { Id = "card_" + StubServer.Random(24) };
                }
                else if (CheckCard(context, form, out card) is IResult declined)
                {
                    return declined;
                }

                var token = new Token("tok_" + StubServer.Random(24), card!);
                lock (gate)
                {
                    tokens[token.Id] = token;
                }

                var body = new
                {
                    id = token.Id, @object = "token", type = "card", used = false, livemode = false, created = Now(),
                    card = new { id = card!.Id, @object = "card", last4 = card.Number[^4..], exp_month = card.ExpMonth, exp_year = card.ExpYear, brand = card.Brand },
                };
                return StubServer.Answer(context, 200, body, $"{token.Id} {card.Brand} {card.Number[^4..]}" + (customer.Length > 0 ? $" for {customer}" : string.Empty));
            });

            app.MapPost("/v1/customers", async (HttpContext context) =>
            {
                if (RefuseKey(context) is IResult refused)
                {
                    return refused;
                }

                IFormCollection form = await StubServer.ReadForm(context);
                string source = form["source"].ToString();
                string id = "cus_" + StubServer.Random(14);
                lock (gate)
                {
                    if (!tokens.TryGetValue(source, out Token? token))
                    {
                        return Error(context, 400, "invalid_request_error", null, $"No such token: '{source}'");
                    }

                    customers[id] = token.Card;
                }

                var body = new { id, @object = "customer", email = form["email"].ToString(), created = Now(), livemode = false };
                return StubServer.Answer(context, 200, body, $"{id} {form["email"]}");
            });

            app.MapPost("/v1/charges", async (HttpContext context) =>
            {
                if (RefuseKey(context) is IResult refused)
                {
                    return refused;
                }

                IFormCollection form = await StubServer.ReadForm(context);
                string source = form["source"].ToString();
                string account = context.Request.Headers["Stripe-Account"].ToString();
                Token? token;
                lock (gate)
                {
                    tokens.TryGetValue(source, out token);
                    if (token is null)
                    {
                        return Error(context, 400, "invalid_request_error", null, $"No such token: '{source}'");
                    }

                    if (token.Used)
                    {
                        return Error(context, 400, "invalid_request_error", null, $"You cannot use a Stripe token more than once: {source}.");
                    }

                    if (!long.TryParse(form["amount"], out long cents) || cents <= 0)
                    {
                        return Error(context, 400, "invalid_request_error", null, "This value must be greater than or equal to 1.");
                    }

                    if (string.IsNullOrEmpty(form["currency"]))
                    {
                        return Error(context, 400, "invalid_request_error", null, "Missing required param: currency.");
                    }

                    token.Used = true;
                    // Only this number is declined. Every other card that passes CheckCard is
                    // charged, whereas Stripe's test mode also has numbers for other outcomes,
                    // such as insufficient funds.
                    if (token.Card.Number == DeclinedNumber)
                    {
                        return Error(context, 402, "card_error", "card_declined", "Your card was declined.", "generic_decline");
                    }

                    var charge = new Charge("ch_" + StubServer.Random(24), cents, form["currency"].ToString(), form["description"].ToString(), account);
                    charges.Add(charge);
                    var body = new
                    {
                        id = charge.Id, @object = "charge", amount = cents, currency = charge.Currency, description = charge.Description,
                        paid = true, status = "succeeded", created = Now(), livemode = false,
                    };
                    string outcome = $"{charge.Id} {cents} {charge.Currency} {(account.Length > 0 ? account : "-")}";
                    return StubServer.Answer(context, 200, body, outcome);
                }
            });
        }

        private static IResult? CheckCard(HttpContext context, IFormCollection form, out Card? card)
        {
            card = null;
            string number = form["card[number]"].ToString().Replace(" ", string.Empty);
            if (!Luhn(number))
            {
                return Error(context, 402, "card_error", "incorrect_number", "Your card number is incorrect.");
            }

            if (!int.TryParse(form["card[exp_month]"], out int month) || month < 1 || month > 12)
            {
                return Error(context, 402, "card_error", "invalid_expiry_month", "Your card's expiration month is invalid.");
            }

            if (!int.TryParse(form["card[exp_year]"], out int year))
            {
                return Error(context, 402, "card_error", "invalid_expiry_year", "Your card's expiration year is invalid.");
            }

            year = year < 100 ? year + 2000 : year;
            DateTime today = DateTime.UtcNow;
            if (year < today.Year || (year == today.Year && month < today.Month))
            {
                return Error(context, 402, "card_error", "expired_card", "Your card has expired.");
            }

            string cvc = form["card[cvc]"].ToString();
            if (cvc.Length < 3 || cvc.Length > 4 || !cvc.All(char.IsAsciiDigit))
            {
                return Error(context, 402, "card_error", "invalid_cvc", "Your card's security code is invalid.");
            }

            // Only Visa, MasterCard and American Express are told apart here, and any other number
            // is labelled Unknown, whereas Stripe also names other brands such as Discover and
            // JCB.
            string brand = number[0] == '4' ? "Visa" : number[0] == '5' || number[0] == '2' ? "MasterCard" : number.StartsWith("34") || number.StartsWith("37") ? "American Express" : "Unknown";
            card = new Card("card_" + StubServer.Random(24), number, month, year, brand, form["card[name]"].ToString());
            return null;
        }

        private static bool Luhn(string number)
        {
            if (number.Length < 12 || number.Length > 19 || !number.All(char.IsAsciiDigit))
            {
                return false;
            }

            int sum = 0;
            for (int i = 0; i < number.Length; i++)
            {
                int digit = number[number.Length - 1 - i] - '0';
                sum += i % 2 == 1 ? (digit * 2 > 9 ? digit * 2 - 9 : digit * 2) : digit;
            }

            return sum % 10 == 0;
        }

        private static IResult? RefuseKey(HttpContext context)
        {
            string? key = StubServer.ReadBearer(context);
            // Any key that starts with sk_ is accepted, whereas Stripe checks that the key belongs
            // to an account.
            return key is not null && key.StartsWith("sk_", StringComparison.Ordinal)
                ? null
                : Error(context, 401, "invalid_request_error", null, "Invalid API Key provided");
        }

        private static IResult Error(HttpContext context, int status, string type, string? code, string message, string? declineCode = null)
        {
            var error = new Dictionary<string, string> { ["type"] = type, ["message"] = message };
            if (code is not null)
            {
                error["code"] = code;
            }

            if (declineCode is not null)
            {
                error["decline_code"] = declineCode;
            }

            return StubServer.Answer(context, status, new { error }, code ?? message);
        }

        private static long Now()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }

        private sealed record Card(string Id, string Number, int ExpMonth, int ExpYear, string Brand, string Name);

        private sealed record Charge(string Id, long Amount, string Currency, string Description, string Account);

        private sealed class Token(string id, Card card)
        {
            public string Id { get; } = id;

            public Card Card { get; } = card;

            public bool Used { get; set; }
        }
    }
}
