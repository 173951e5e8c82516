/*
 * Refit contract for the token endpoint; both calls post a form-encoded body and take the
 * Authorization header and a cancellation token per call.
 */
using System.Threading;
using System.Threading.Tasks;
using PelveBex.Models;
using Refit;

namespace PelveBex.RefitModels
{
    public interface IConnect
    {
        [Post("/connect/token")]
        Task<TokenModel> AuthenticateUser([Body(BodySerializationMethod.UrlEncoded)] UserModel user, [Header("Authorization")]string authorization, CancellationToken cancelToken);

        /// <summary>
        /// Same endpoint as AuthenticateUser, with a grant model in place of user credentials.
        /// </summary>
        [Post("/connect/token")]
        Task<TokenModel> AuthenticateGrant([Body(BodySerializationMethod.UrlEncoded)] GrantModel grant, [Header("Authorization")] string authorization, CancellationToken cancelToken);
    }
}
