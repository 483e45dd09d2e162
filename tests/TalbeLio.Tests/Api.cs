using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Web.Http;
using TorvoNor;

namespace TalbeLio.Tests
{
    /// <summary>
    /// The program's own configuration (WebApiConfig.Register, with the sign-in handler) in an
    /// in-memory HttpServer, called as the mobile app calls it. Like a host, the process keeps one
    /// server: its first request scans the loaded assemblies for controllers.
    /// </summary>
    public class Api : IDisposable
    {
        private static readonly HttpClient client = Start();
        public string Token { get; set; }

        private static HttpClient Start()
        {
            var config = new HttpConfiguration { IncludeErrorDetailPolicy = IncludeErrorDetailPolicy.Always };
            WebApiConfig.Register(config);
            return new HttpClient(new HttpServer(config)) { BaseAddress = new Uri("http://localhost/") };
        }

        public HttpResponseMessage Send(HttpMethod method, string url, object body = null)
        {
            var request = new HttpRequestMessage(method, url);
            if (body != null)
            {
                request.Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
            }
            if (Token != null)
            {
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", Token);
            }
            return client.SendAsync(request).Result;
        }

        /// <summary>
        /// Sends the request and reads the JSON answer, failing on any status but 200.
        /// </summary>
        public JToken Json(HttpMethod method, string url, object body = null)
        {
            var response = Send(method, url, body);
            string text = response.Content.ReadAsStringAsync().Result;
            if (!response.IsSuccessStatusCode)
            {
                throw new Exception(response.StatusCode + ": " + text);
            }
            return JToken.Parse(text);
        }

        /// <summary>
        /// Signs in through POST /token and keeps the bearer token for the next calls.
        /// </summary>
        public JToken SignIn(int empresaId, string cedula, string password, string deviceId = "device-1")
        {
            var answer = Json(HttpMethod.Post, "token", new { EmpresaId = empresaId, EmpleadoCedula = cedula, Password = password, DeviceId = deviceId, DeviceName = "test" });
            Token = (string)answer["access_token"];
            return answer;
        }

        public void Dispose()
        {
            Token = null;
        }
    }
}
