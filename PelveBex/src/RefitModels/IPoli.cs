/*
 * Refit contract that starts a payment transaction, returning the initiate response; the
 * Authorization header is supplied per call.
 */
using PelveBex.Models;
using Refit;
using System.Threading;
using System.Threading.Tasks;

namespace PelveBex.RefitModels
{
    public interface IPoli
    {
        [Post("/api/v2/Transaction/Initiate")]
        Task<PoliInitiateResponseModel> Initiate(PoliInitiateTransactionModel poliInitiate, [Header("Authorization")]string authorization, CancellationToken cancelToken);
    }
}
