/*
 * Builds, authorizes and posts FCM v1 messages for a NotificationRequest. For each id it gets
 * device tokens from NotificationHelper and builds the JSON body with FcmPayload.Builder. It adds
 * a bearer token from FcmAuth and posts the body to the configured endpoint. One static HttpClient
 * carries every post.
 */
using TalbeLio.Repository.Repo;
using TalbeLio.Repository.use_case.Notification;
using TalbeLio.Utility.CustomException;
using TalbeLio.Utility.Log;
using TorvoNor.Models;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace TalbeLio.Repository.use_case.Notification.FCM
{
    /// <summary>
    /// Sends one message per employee id (a Tipo 1 topic message once) through the FCM v1 endpoint. Failures are logged and
    /// reported as false, not thrown.
    /// </summary>
    public class FcmHelper
    {
        /// <summary>
        /// Shared by all calls so that each send does not open a new client.
        /// </summary>
        private static readonly HttpClient httpClient = new HttpClient();
        // URL de tu proyecto Firebase
        private static readonly string FcmEndpoint = System.Configuration.ConfigurationManager.AppSettings["FcmEndpoint"] ?? "https://fcm.googleapis.com/v1/projects/your-firebase-project-id/messages:send";

        /// <summary>
        /// Returns true only when every post succeeded. An id without tokens throws inside the try
        /// and ends as false. Messages for ids earlier in the list have already been sent by then.
        /// </summary>
        public static async Task<bool> Send(NotificationRequest notification)
        {
            if (notification == null || notification.ids.Count <= 0)
            {
                return false;
            }
            try
            {
                foreach (var idEmpleado in notification.ids)
                {
                    var tokens = new System.Collections.Generic.List<string>();

                    // Tipo 1 skips the token lookup: the topic message goes once, whatever the ids.
                    if (notification.Tipo != 1)
                    {
                        // A new NotificationHelper is created for each id.
                        tokens = new NotificationHelper().GetDeviceTokens(notification.IdCompania, idEmpleado);
                        if (tokens == null || tokens.Count == 0)
                        {
                            throw new Exception($"No existen tokens para el IdEmpleado: {idEmpleado}");
                        }
                    }
                    

                    // Builder addresses the message to the first token only, even when the
                    // employee has several.
                    var fcmPayload = FcmPayload.Builder(notification, tokens);

                    using var request = new HttpRequestMessage(HttpMethod.Post, FcmEndpoint)
                    {
                        Content = new StringContent(fcmPayload, Encoding.UTF8, "application/json")
                    };

                    // Called once per post. FcmAuth returns its cached token while that token is
                    // still fresh.
                    var accessToken = await FcmAuth.GetAccessTokenAsync();
                    request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);

                    using var response = await httpClient.SendAsync(request);

                    // Ends the loop on the first failed post, so later ids are not sent.
                    if (!response.IsSuccessStatusCode)
                    {
                        string error = await response.Content.ReadAsStringAsync();
                        Log.Create($"[FCM ERROR] Código: {response.StatusCode}, Detalle: {error}");
                        return false;
                    }

                    if (notification.Tipo == 1)
                    {
                        break;
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                Log.Create(ex, "[FCM ERROR]: " + ex.Message);
                return false;
            }
        }
    }
}
