using System;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using Newtonsoft.Json;

namespace Selmelio.Core
{
    /// <summary>
    /// An HTTP request built step by step; each builder method returns the same Curl.
    /// </summary>
    public class Curl
    {
        private static readonly HttpClient Client = new HttpClient();

        private readonly string url;
        private HttpMethod method = HttpMethod.Get;
        private AuthenticationHeaderValue authorization;
        private HttpContent content;

        public Curl(string url)
        {
            this.url = url;
        }

        public Curl AddBasicAuthorization(string username, string password)
        {
            authorization = new AuthenticationHeaderValue("Basic",
                Convert.ToBase64String(Encoding.UTF8.GetBytes(username + ":" + password)));
            return this;
        }

        /// <summary>
        /// Makes this a POST of the body as JSON.
        /// </summary>
        public Curl AddJsonPost<T>(T body)
        {
            method = HttpMethod.Post;
            content = new StringContent(JsonConvert.SerializeObject(body, JsonExtensions.SerializerSettings),
                Encoding.UTF8, "application/json");
            return this;
        }

        /// <summary>
        /// True when the server answers with a success status. On false, errorMessage holds the
        /// exception's message or the status code and phrase.
        /// </summary>
        public bool Execute(out CurlResponse response, out string errorMessage)
        {
            try
            {
                var request = new HttpRequestMessage(method, url) { Content = content };
                request.Headers.Authorization = authorization;
                using (var reply = Client.Send(request))
                using (var reader = new StreamReader(reply.Content.ReadAsStream()))
                {
                    response = new CurlResponse { Text = reader.ReadToEnd() };
                    errorMessage = reply.IsSuccessStatusCode ? null : (int) reply.StatusCode + " " + reply.ReasonPhrase;
                    return reply.IsSuccessStatusCode;
                }
            }
            catch (Exception e)
            {
                response = null;
                errorMessage = e.Message;
                return false;
            }
        }
    }
}
