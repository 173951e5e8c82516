// Part of the stand-in server: stands in for the identity server (POST /connect/token) and keeps its users and tokens.
using System.Collections.Concurrent;

namespace PelveBex.StubServer
{
    /// <summary>
    /// The identity server: registered users and the bearer tokens it has handed out.
    /// </summary>
    public sealed class Identity
    {
        private const int Lifetime = 3600;
        private readonly ClientCredentials _client;
        private readonly ConcurrentDictionary<string, User> _users = new ConcurrentDictionary<string, User>(StringComparer.OrdinalIgnoreCase);
        private readonly ConcurrentDictionary<string, Grant> _tokens = new ConcurrentDictionary<string, Grant>();

        /// <summary>Makes an identity server that accepts only <paramref name="client"/>.</summary>
        public Identity(ClientCredentials client)
        {
            _client = client;
        }

        /// <summary>Registers a user; false when the email is already taken (compared case-insensitively).</summary>
        public bool TryRegister(string firstName, string lastName, string email, string password)
        {
            return _users.TryAdd(email, new User(firstName, lastName, email, password));
        }

        /// <summary>
        /// Checks the request's bearer token: null when it is a live token of the right kind (a user's when
        /// <paramref name="user"/>, else the client's), otherwise the 401 or 403 to answer.
        /// </summary>
        public IResult? Deny(HttpContext context, bool user)
        {
            string? token = StubServer.ReadBearer(context);
            if (token is null || !_tokens.TryGetValue(token, out Grant? grant) || grant.Expires <= DateTimeOffset.UtcNow)
            {
                string why = token is null ? "no bearer token" : "unknown or expired token";
                return StubServer.Answer(context, StatusCodes.Status401Unauthorized, new { message = "Authorization has been denied for this request." }, why);
            }

            if ((grant.Email is not null) != user)
            {
                string why = user ? "needs a user token" : "needs a client token";
                return StubServer.Answer(context, StatusCodes.Status403Forbidden, new { message = $"This request {why}." }, why);
            }

            return null;
        }

        /// <summary>Maps POST /connect/token.</summary>
        public void Map(WebApplication app)
        {
            app.MapPost("/connect/token", async (HttpContext context) =>
            {
                (string User, string Password)? basic = StubServer.ReadBasic(context);
                if (basic is null || basic.Value.User != _client.Id || basic.Value.Password != _client.Secret)
                {
                    return StubServer.Answer(context, StatusCodes.Status401Unauthorized, new { error = "invalid_client" }, "invalid_client");
                }

                IFormCollection form = await StubServer.ReadForm(context);
                string grantType = form["grant_type"].ToString();
                if (grantType == "client_credentials")
                {
                    string token = Issue(null);
                    return StubServer.Answer(context, StatusCodes.Status200OK, new { access_token = token, token_type = "Bearer", expires_in = Lifetime }, "client token");
                }

                if (grantType != "password")
                {
                    return StubServer.Answer(context, StatusCodes.Status400BadRequest, new { error = "unsupported_grant_type" }, $"unsupported_grant_type {grantType}");
                }

                string email = form["username"].ToString();
                if (!_users.TryGetValue(email, out User? user) || user.Password != form["password"].ToString())
                {
                    return StubServer.Answer(context, StatusCodes.Status400BadRequest, new { error = "invalid_grant" }, $"invalid_grant for {email}");
                }

                string accessToken = Issue(user.Email);
                var body = new { access_token = accessToken, token_type = "Bearer", expires_in = Lifetime, refresh_token = StubServer.Random(32) };
                return StubServer.Answer(context, StatusCodes.Status200OK, body, $"user token for {user.Email}");
            });
        }

        private string Issue(string? email)
        {
            string token = StubServer.Random(40);
            _tokens[token] = new Grant(email, DateTimeOffset.UtcNow.AddSeconds(Lifetime));
            return token;
        }

        private sealed record User(string FirstName, string LastName, string Email, string Password);

        private sealed record Grant(string? Email, DateTimeOffset Expires);
    }
}
