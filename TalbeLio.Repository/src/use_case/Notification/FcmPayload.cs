/*
 * Builds the JSON body for an FCM v1 send. The message carries the title and description as
 * notification, and Tipo as data.notifyType. It is addressed either to a company topic or to a
 * single device token.
 */
using Newtonsoft.Json;
using TorvoNor.Models;
using System.Collections.Generic;

namespace TalbeLio.Repository.use_case.Notification
{
    public class FcmPayload
    {
        public static string Builder(NotificationRequest notification, List<string> tokens)
        {
            // The topic is used when Tipo is 1 or when no tokens are given. Otherwise only the
            // first token is used.
            bool isTopic = notification.Tipo == 1 || tokens == null || tokens.Count == 0;
            string token = isTopic ? null : tokens[0];

            var message = new Dictionary<string, object>
            {
                ["notification"] = new { title = notification.Titulo, body = notification.Descripcion },
                ["data"] = new Dictionary<string, string>
                {
                    ["notifyType"] = notification.Tipo.ToString()
                }
            };

            if (isTopic)
            {
                // Example: IdCompania 5 and IdCompaniaInterna 2 give "fcm_topic_5-2".
                message["topic"] = $"fcm_topic_{notification.IdCompania}-{notification.IdCompaniaInterna}";
            }
            else
            {
                message["token"] = token;
            }

            // Wrapping in an anonymous object yields {"message": {...}}, the shape the v1 endpoint
            // expects.
            return JsonConvert.SerializeObject(new { message });
        }
    }
}
