/*
 * Offers two ways to send a notification. Send hands off to FcmHelper, which uses the v1 API and
 * returns false on any failure. SendLegacy builds an FCM object for the older fcm/send endpoint
 * and posts it with a server key from app settings. It blocks until the reply arrives, and any
 * failure is rethrown as DomainException.
 */
using Newtonsoft.Json;
using TalbeLio.Repository.Repo;
using TalbeLio.Utility.CustomException;
using TorvoNor.Models;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using TalbeLio.Repository.use_case.Notification.FCM;

namespace TalbeLio.Repository.use_case.notification
{
    public class NotificationComposer
    {
        public static async Task<bool> Send(NotificationRequest notification)
        {
            return await FcmHelper.Send(notification);
        }

        /// <summary>
        /// Returns the HTTP success flag. Unlike Send, exceptions from token lookup or posting are
        /// thrown, not reported as false.
        /// </summary>
        public static bool SendLegacy(NotificationRequest notification)
        {
            try
            {
                string to = "";
                List<string> tokens = new List<string>();
                // Both branches start with the same company topic. For non-1 types, tokens
                // gathered from the ids later replace that topic.
                if (1 == notification.Tipo)
                {
                    to = $"/topics/fcm_topic_{notification.IdCompania.ToString()}";
                }
                else
                {
                    to = $"/topics/fcm_topic_{notification.IdCompania.ToString()}";
                    // With no ids, a non-1 type still goes to the company topic.
                    if (notification.ids.Count > 0)
                    {
                        foreach(var id in notification.ids)
                        {
                            // Tokens from every id go into one list, so one request reaches all of
                            // their devices. A null list from the lookup makes AddRange throw,
                            // which ends in the catch.
                            tokens.AddRange(new NotificationHelper().GetDeviceTokens(notification.IdCompania, id));
                        }
                        if(tokens.Count <= 0)
                        {
                            // Thrown only when ids were given but none had a token. The message
                            // names no id because the tokens are pooled.
                            throw new DomainException($"No existen tokens para el IdEmpleado");
                        }
                    }
                }
                FCM fcmServ = new FCM()
                {
                    to = to,
                    priority = "high",
                    notification = new TorvoNor.Models.Notification()
                    {
                        title = notification.Titulo,
                        body = notification.Descripcion,
                        sound = "default",
                        badge = 1,
                    },
                    data = new Data()
                    {
                        notifyType = notification.Tipo.ToString()
                    },
                    android = new Android()
                    {
                        android_channel_id = "com.example.solrodor.mobile",
                        channelId = "com.example.solrodor.mobile",
                    }
                    
                };
                // Sending by registration_ids clears to. NullValueHandling.Ignore then drops the
                // null to field from the JSON.
                if (tokens.Count > 0)
                {
                    fcmServ.to = null;
                    fcmServ.registration_ids = tokens.ToArray();
                }
                using var requestContent = new StringContent(JsonConvert.SerializeObject(fcmServ, new JsonSerializerSettings
                {
                    NullValueHandling = NullValueHandling.Ignore
                }), Encoding.UTF8, "application/json");

                using HttpClient httpClient = new HttpClient();

                // The FCM_ID setting is sent as the bearer value in the Authorization header.
                string fcmId = ConfigurationManager.AppSettings["FCM_ID"];
                httpClient.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));
                httpClient.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", fcmId);
                var httpClientTask = httpClient.PostAsync(new Uri("https://fcm.googleapis.com/fcm/send"), requestContent);
                // Wait blocks the calling thread. A failed post surfaces as an AggregateException,
                // which the catch wraps.
                httpClientTask.Wait();

                using var result = httpClientTask.Result;

                return result.IsSuccessStatusCode;
            }
            catch (Exception ex)
            {
                // Every failure, including the DomainException for missing tokens, is wrapped
                // again in a new DomainException.
                throw new DomainException(ex);
            }
        }
    }
}
