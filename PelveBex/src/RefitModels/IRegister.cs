/*
 * Refit contract that posts a registration model and returns the created model.
 */
using PelveBex.Models;
using Refit;
using System.Threading;
using System.Threading.Tasks;

namespace PelveBex.RefitModels
{
    public interface IRegister
    {
        [Post("/api/v1.0/users/register")]
        Task<RegisterModel> Register(RegisterModel model, [Header("Authorization")]string authorization, CancellationToken cancelToken);
    }
}
