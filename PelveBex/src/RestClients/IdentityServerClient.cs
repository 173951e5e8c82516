using System;
using System.Net.Http;

namespace PelveBex.RestClients
{
    /// <summary>
    /// The identity server, at PELVEBEX_IDENTITY_URL when that is set.
    /// </summary>
    public class IdentityServerClient : IIdentityServerClient
    {
        public HttpClient HttpClient { get; } = new HttpClient
        {
            BaseAddress = new Uri(Environment.GetEnvironmentVariable("PELVEBEX_IDENTITY_URL") ?? "https://identity.mypelvebex.example")
        };
    }
}
