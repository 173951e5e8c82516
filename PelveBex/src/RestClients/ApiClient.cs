/*
 * Puts three endpoints of the app's API behind IApiClient, sharing one HttpClient whose base
 * address is fixed when the client is made. Each call builds a Refit proxy for its interface on
 * that HttpClient and passes the Authorization header text and a fresh cancellation token. Both
 * values are read from settings at call time. A store that is not found comes back as null; the
 * other two calls let every failure reach the caller.
 */
using PelveBex.Helpers;
using PelveBex.Models;
using PelveBex.RefitModels;
using Refit;
using System;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace PelveBex.RestClients
{
    /// <summary>
    /// The app's API, at PELVEBEX_API_URL when that is set; each call carries the signed-in user's
    /// bearer token and gives up after Settings.Timeout.
    /// </summary>
    public class ApiClient : IApiClient
    {
        private readonly ISettings _settings;

        public ApiClient(ISettings settings)
        {
            _settings = settings;
            HttpClient = new HttpClient
            {
                BaseAddress = new Uri(Environment.GetEnvironmentVariable("PELVEBEX_API_URL") ?? "https://api.mypelvebex.example")
            };
        }

        public HttpClient HttpClient { get; }

        public async Task<StoreProductModel> GetStoreDetailsAsync(Guid storeId)
        {
            try
            {
                return await RestService.For<IStore>(HttpClient).Store(storeId, Bearer, TimeoutToken);
            }
            catch (ApiException e) when (e.StatusCode == HttpStatusCode.NotFound)
            {
                // Only a 404 becomes null; other status codes and a timeout still throw.
                return null;
            }
        }

        public Task<PagedResult<SearchResultModel>> Search(string searchTerm) =>
            RestService.For<ISearch>(HttpClient).Search(searchTerm, Bearer, TimeoutToken);

        public Task<SearchProductModel> GetStoreProduct(string locationShortcode, string productSlug) =>
            RestService.For<IStore>(HttpClient).StoreProduct(locationShortcode, productSlug, Bearer, TimeoutToken);

        /// <summary>
        /// Read on every call, so a token saved to settings applies from the next request on.
        /// </summary>
        private string Bearer => $"Bearer {_settings.Bearer}";

        /// <summary>
        /// A new source on each read, so every call gets its own Settings.Timeout countdown,
        /// starting when the call is made.
        /// </summary>
        private CancellationToken TimeoutToken => new CancellationTokenSource(_settings.Timeout).Token;
    }
}
