/*
 * Gets tokens from the identity server and registers users through the API, returning a success
 * flag with a message to show either way. Login sends a password grant and, on success, stores the
 * username, password, tokens and expiry in ISettings. Register first gets a client-credentials
 * token and uses it as the bearer of the registration call, storing nothing. Both check
 * connectivity before any request, authenticate as the app's client with a Basic header and give
 * each request its own timeout.
 */
using PelveBex.Models;
using PelveBex.RefitModels;
using PelveBex.RestClients;
using Plugin.Connectivity;
using Refit;
using System;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace PelveBex.Helpers
{
    /// <summary>
    /// Signs the user in and registers them with the identity server and the API, as the app's own
    /// client.
    /// </summary>
    public class Authentication : IAuthentication
    {
        /// <summary>
        /// Joined as "ClientId:ClientSecret" into the Basic header that ClientAuthorization builds.
        /// </summary>
        private const string ClientId = "pelvebex.mobile";
        private const string ClientSecret = "pelvebex-mobile-client";
        private const string NoNetwork = "Sorry, we don't appear to have a network connection. Please check the signal is getting through.";
        /// <summary>
        /// Returned for any failure other than a 400, timeouts included.
        /// </summary>
        private const string Unreachable = "Sorry, we couldn't reach My PelveBex. Please check you have a signal and retry.";

        private readonly ISettings _settings;
        private readonly IIdentityServerClient _identityServerClient;
        private readonly IApiClient _apiClient;

        public Authentication(ISettings settings, IIdentityServerClient identityServerClient, IApiClient apiClient)
        {
            _settings = settings;
            _identityServerClient = identityServerClient;
            _apiClient = apiClient;
        }

        /// <summary>
        /// With only one of username and password passed, no stored value is used and the missing
        /// one is sent as null.
        /// </summary>
        public async Task<(bool success, string error)> Login(string username = null, string password = null)
        {
            // With neither given, the stored account signs in again.
            if (username == null && password == null)
            {
                username = _settings.Username;
                password = _settings.Password;
            }

            if (!CrossConnectivity.Current.IsConnected)
                return (false, NoNetwork);

            try
            {
                var connect = RestService.For<IConnect>(_identityServerClient.HttpClient);
                // Settings change only after this await succeeds, so a failed sign-in leaves the
                // stored account as it was.
                var token = await connect.AuthenticateUser(new UserModel { Username = username, Password = password }, ClientAuthorization, TimeoutToken);

                // Username first: the other values are kept in the account of the current Username.
                _settings.Username = username;
                _settings.Password = password;
                _settings.Bearer = token.AccessToken;
                _settings.Refresh = token.RefreshToken;
                // ExpiresIn is in seconds, so 3600 sets Expiry to one hour after now, in UTC.
                _settings.Expiry = DateTime.UtcNow.AddSeconds(token.ExpiresIn);

                return (true, "You're signed in.");
            }
            catch (ApiException e) when (e.StatusCode == HttpStatusCode.BadRequest)
            {
                return (false, "Sorry, that email address and password weren't recognised.");
            }
            catch (Exception)
            {
                return (false, Unreachable);
            }
        }

        public async Task<(bool success, string error)> Register(string firstName, string lastName, string username = null, string password = null)
        {
            if (!CrossConnectivity.Current.IsConnected)
                return (false, NoNetwork);

            try
            {
                // A client-credentials token, not the user's, authorises the registration call
                // below.
                var grant = await RestService.For<IConnect>(_identityServerClient.HttpClient)
                    .AuthenticateGrant(new GrantModel(), ClientAuthorization, TimeoutToken);

                var model = new RegisterModel { FirstName = firstName, LastName = lastName, Email = username, Password = password };
                // Nothing is stored here, so the user is still signed out after registering.
                await RestService.For<IRegister>(_apiClient.HttpClient).Register(model, $"Bearer {grant.AccessToken}", TimeoutToken);

                return (true, "You're registered.");
            }
            catch (ApiException e) when (e.StatusCode == HttpStatusCode.BadRequest)
            {
                // A 400 from either call lands here, including one from the token request.
                return (false, "Sorry, that email address is already registered. Please sign in instead.");
            }
            catch (Exception)
            {
                return (false, Unreachable);
            }
        }

        /// <summary>
        /// HTTP Basic form: base64 of the UTF-8 bytes of id:secret.
        /// </summary>
        private static string ClientAuthorization =>
            $"Basic {Convert.ToBase64String(Encoding.UTF8.GetBytes($"{ClientId}:{ClientSecret}"))}";

        /// <summary>
        /// A new source on each read, so each request's timeout starts when that request's token is
        /// taken.
        /// </summary>
        private CancellationToken TimeoutToken => new CancellationTokenSource(_settings.Timeout).Token;
    }
}
