/*
 * Exposes the HttpClient used to reach the identity server.
 */
using System.Net.Http;

namespace PelveBex.RestClients
{
    public interface IIdentityServerClient
    {
        HttpClient HttpClient { get; }
    }
}
