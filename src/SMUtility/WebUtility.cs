using System;
using System.Net.Http;
using System.Text;

namespace SMUtility
{
    public static class WebUtility
    {
        private static readonly HttpClient Client = new HttpClient();

        /// <summary>
        ///     Posts the text and returns the reply's body; an address that is not absolute or can't be
        ///     reached gives a null Answer. When UMKB_URL is set, the post goes to that base address
        ///     with the path of the address given.
        /// </summary>
        public static WebAnswer Post(string server, string jsonToSend, string contentType)
        {
            if (!Uri.TryCreate(server, UriKind.Absolute, out var uri))
                return new WebAnswer();

            var baseUrl = Environment.GetEnvironmentVariable("UMKB_URL");
            if (!string.IsNullOrEmpty(baseUrl))
                uri = new Uri(new Uri(baseUrl), uri.PathAndQuery);

            try
            {
                var response = Client.PostAsync(uri, new StringContent(jsonToSend, Encoding.UTF8, contentType)).GetAwaiter().GetResult();
                return new WebAnswer { Answer = response.Content.ReadAsStringAsync().GetAwaiter().GetResult() };
            }
            catch (HttpRequestException)
            {
                return new WebAnswer();
            }
        }
    }
}
