/*
 * Refit contract for a paged store search; the search term fills the query string.
 */
using Refit;
using System.Threading;
using System.Threading.Tasks;
using PelveBex.Models;

namespace PelveBex.RefitModels
{
    public interface ISearch
    {
        [Get("/api/v1.0/store/searchPaged?searchTerm={searchTerm}")]
        Task<PagedResult<SearchResultModel>> Search(string searchTerm, [Header("Authorization")]string authorization, CancellationToken cancelToken);
    }
}
