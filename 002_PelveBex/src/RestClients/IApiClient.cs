using PelveBex.RefitModels;
using Plugin.Connectivity;
using Refit;
using System.Net.Http;

namespace PelveBex.RestClients
{
    /// <summary>
    /// Exposes the HttpClient used for app API calls.
    /// </summary>
    public interface IApiClient
    {
        HttpClient HttpClient { get; }
    }
}
