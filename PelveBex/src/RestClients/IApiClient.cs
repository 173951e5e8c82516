using PelveBex.Models;
using PelveBex.RefitModels;
using Plugin.Connectivity;
using Refit;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace PelveBex.RestClients
{
    /// <summary>
    /// Exposes the HttpClient used for app API calls.
    /// </summary>
    public interface IApiClient
    {
        HttpClient HttpClient { get; }

        /// <summary>
        /// Null when the API knows no store with that id.
        /// </summary>
        Task<StoreProductModel> GetStoreDetailsAsync(Guid storeId);

        Task<PagedResult<SearchResultModel>> Search(string searchTerm);

        Task<SearchProductModel> GetStoreProduct(string locationShortcode, string productSlug);
    }
}
