using PelveBex.Models;
using Refit;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PelveBex.RefitModels
{
    public interface IStore
    {
        /// <summary>
        /// storeId fills the URL path; the caller supplies the full Authorization header value.
        /// </summary>
        [Get("/api/v1.0/store/{storeId}")]
        Task<StoreProductModel> Store(Guid storeId, [Header("Authorization")]string authorization, CancellationToken cancelToken);

        /// <summary>
        /// One product of the store with that short code, as a search result names them.
        /// </summary>
        [Get("/api/v1.0/store/{locationShortcode}/product/{productSlug}")]
        Task<SearchProductModel> StoreProduct(string locationShortcode, string productSlug, [Header("Authorization")]string authorization, CancellationToken cancelToken);
    }
}
