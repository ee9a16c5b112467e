/*
 * Builds authenticated query-string URLs and sends GET or POST requests to a REST service,
 * returning each response body as a raw string. The public methods take an endpoint and optional
 * parameters, and GetUrl turns them into a relative URL with the auth token first. The private
 * overloads then send that URL through a new HttpClient from BaseClient, whose base address comes
 * from REST_BASE_URL or a built-in fallback. POST bodies are serialized to JSON by
 * JsonStringContent, and a non-success status ends the call with an exception instead of a body.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Belbeza.Repository.Rest
{
    class HttpHelper
    {
        /// <summary>
        /// Set once in the constructor and sent as the first query parameter of every request.
        /// </summary>
        private String _authToken;
        private bool isTestMode = false;
        public HttpHelper(string authToken)
        {
            _authToken = authToken;
        }
      
        public async Task<string> InvokeApiGetCall(string endPoint, Dictionary<string, string> urlParameters)
        {
            String url = GetUrl(endPoint, urlParameters);
            string resultString = await InvokeApiGetCall(url);
            return resultString;
        }

        public async Task<string> InvokeApiPostCall(string endPoint, Dictionary<string, string> urlParameters, Object bodyObject)
        {
            String url = GetUrl(endPoint, urlParameters);
            string resultString = await InvokeApiPostCall(url, bodyObject);
            return resultString;
        }

        /// <summary>
        /// The relative URL is resolved against BaseAddress. EnsureSuccessStatusCode throws
        /// HttpRequestException on any non-2xx status.
        /// </summary>
        private async Task<string> InvokeApiGetCall(String url)
        {
            using (var client = BaseClient())
            {
                HttpResponseMessage response = await client.GetAsync(url);
                response.EnsureSuccessStatusCode();
            return await response.Content.ReadAsStringAsync();
            }
        }

        private async Task<string> InvokeApiPostCall(String url, Object bodyObject)
        {
            using (var client = BaseClient())
            {
                var response = await client.PostAsync(url, new JsonStringContent(bodyObject));
                response.EnsureSuccessStatusCode();
                return await response.Content.ReadAsStringAsync();
            }
        }

        /// <summary>
        /// Example: endPoint "api/x", token "a b" and {k: "v"} give
        /// "api/x?AuthToken=a%20b&amp;k=v". Parameters follow the dictionary's enumeration order.
        /// </summary>
        private string GetUrl(string endPoint, Dictionary<string, string> urlParameters){
            StringBuilder buf = new StringBuilder(endPoint);
            buf.AppendFormat("?AuthToken={0}", Uri.EscapeDataString(_authToken));
            if (urlParameters == null)
            {
                return buf.ToString();
            }
            foreach(KeyValuePair<string, string> para in urlParameters){
                // A null parameter Value makes EscapeDataString throw ArgumentNullException.
                buf.AppendFormat("&{0}={1}", Uri.EscapeDataString(para.Key), Uri.EscapeDataString(para.Value));
            }
            return buf.ToString();
        }

        private HttpClient BaseClient()
        {
            // REST_BASE_URL overrides both fallbacks and must be an absolute URI, or the Uri
            // constructor throws UriFormatException.
            var baseUrl = Environment.GetEnvironmentVariable("REST_BASE_URL") ?? (isTestMode ? "http://203.0.113.10:45469/" : "https://go.example/");
            HttpClient client = new HttpClient { BaseAddress = new Uri(baseUrl) };
            return client;
        }

        class JsonStringContent : StringContent
        {
            public JsonStringContent(object obj) :
                base(JsonConvert.SerializeObject(obj), System.Text.Encoding.UTF8, "application/json")
            { }
        }
    }
}
