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
    }
}
