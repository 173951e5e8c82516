/*
 * Exposes the HttpClient used for payment provider calls.
 */
using System.Net.Http;

namespace PelveBex.RestClients
{
    public interface IPoliClient
    {
        HttpClient HttpClient { get; }
    }
}
