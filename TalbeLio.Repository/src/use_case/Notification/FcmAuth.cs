/*
 * Gets OAuth bearer tokens for the FCM v1 API. On the first call it decodes the base64
 * service-account JSON from app settings into a GoogleCredential scoped to Firebase messaging.
 * Later calls return the cached token until two minutes before its recorded expiry. After that
 * they fetch a new token and store it with a 59-minute lifetime.
 */
using Google.Apis.Auth.OAuth2;
using System;
using System.Configuration;
using System.Text;
using System.Threading.Tasks;

namespace TalbeLio.Repository.use_case.Notification
{
    public static class FcmAuth
    {
        private static GoogleCredential credential;
        private static string cachedToken;
        private static DateTime tokenExpiry;
        private static readonly object lockObj = new object();

        public static async Task<string> GetAccessTokenAsync()
        {
            if (credential == null)
            {
                var base64Key = ConfigurationManager.AppSettings["FirebaseServiceAccount"];
                if (string.IsNullOrWhiteSpace(base64Key))
                {
                    throw new InvalidOperationException("No se encontró la configuración 'FirebaseServiceAccount' en el archivo web.config o está vacía.");
                }

                // Convert.FromBase64String throws FormatException if the setting is not valid
                // base64.
                var jsonBytes = Convert.FromBase64String(base64Key);
                var jsonString = Encoding.UTF8.GetString(jsonBytes);

                credential = GoogleCredential.FromJson(jsonString)
                    .CreateScoped("https://www.googleapis.com/auth/firebase.messaging");
            }

            // Thread-safe cache
            lock (lockObj)
            {
                // Example: a token fetched at minute 0 has its expiry set at minute 59. It is
                // reused while the current time is before minute 57.
                if (!string.IsNullOrEmpty(cachedToken) && DateTime.UtcNow < tokenExpiry.AddMinutes(-2))
                {
                    return cachedToken;
                }
            }

            // The fetch runs outside the lock, because C# allows no await inside a lock block.
            // Callers that miss the cache at the same time each fetch a token, and the last one
            // stored wins.
            var token = await ((ITokenAccess)credential.UnderlyingCredential)
                .GetAccessTokenForRequestAsync();

            lock (lockObj)
            {
                cachedToken = token;
                tokenExpiry = DateTime.UtcNow.AddMinutes(59);
            }

            return cachedToken;
        }
    }
}
