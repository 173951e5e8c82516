using System;
using System.Net.Http;

namespace PelveBex.RestClients
{
    /// <summary>
    /// POLi's API, at PELVEBEX_POLI_URL when that is set.
    /// </summary>
    public class PoliClient : IPoliClient
    {
        public HttpClient HttpClient { get; } = new HttpClient
        {
            BaseAddress = new Uri(Environment.GetEnvironmentVariable("PELVEBEX_POLI_URL") ?? "https://poliapi.apac.paywithpoli.com")
        };
    }
}
