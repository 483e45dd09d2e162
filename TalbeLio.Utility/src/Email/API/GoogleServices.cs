/*
 * Sends mail through the Gmail API with an OAuth access token kept as JSON in EmailCredentials.
 * SendMessage first deserializes the stored token; when it is missing or stale, GenerateNewToken
 * posts the refresh token, client id and secret to Google's token endpoint, hands the new token
 * JSON to the ITokenListener for storage, and returns it. The message is then built as a
 * System.Net.Mail message, converted to MimeKit form, encoded into the Gmail Raw field and sent as
 * the authenticated user. Any failure reaching SendMessage's catch is rethrown as a
 * DomainException, whose constructor writes a log entry.
 */
using Newtonsoft.Json;
using Google.Apis.Auth.OAuth2;
using Google.Apis.Auth.OAuth2.Responses;
using Google.Apis.Gmail.v1;
using Google.Apis.Gmail.v1.Data;
using Google.Apis.Http;
using Google.Apis.Logging;
using Google.Apis.Services;
using Google.Apis.Util;
using TalbeLio.Utility.CustomException;
using TalbeLio.Utility.Email.Utils;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Mail;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using static Google.Apis.Gmail.v1.UsersResource;


using SystemMessage = System.Net.Mail.MailMessage;
using MimeKitMessage = MimeKit.MimeMessage;
using System.Security.Policy;

namespace TalbeLio.Utility.Email.API
{
    public class GoogleServices : EmailAPIServices
    {
        readonly EmailCredentials config;
        private static readonly string ApplicationName = "SOLRODOR Mobile";
        /// <summary>
        /// Receives refreshed token JSON so that the caller can persist it and supply it again
        /// through config.GoogleTokenGenerated.
        /// </summary>
        readonly ITokenListener tokenCallback;

        public GoogleServices(EmailCredentials config, ITokenListener tokenCallback)
        {
            this.config = config;
            this.tokenCallback = tokenCallback;
        }

        public async Task<bool> SendMessage(EmailComposition emailComposition)
        {
            try
            {
                TokenResponse googleTokenResponse = GetTokenFromFile();

                // IsStale is the Google library's expiry check based on the token's issue time and
                // lifetime, so a saved token is reused until it nears expiry.
                if (googleTokenResponse == null || googleTokenResponse.IsStale)
                {
                    googleTokenResponse = await GenerateNewToken();
                }

                // Reached when GenerateNewToken finds the refresh token, client id or secret
                // missing; the catch below wraps this DomainException in another one, and
                // MessageException.Obtener gives the outer one the same message.
                if (googleTokenResponse == null)
                {
                    throw new DomainException("Credenciales de Google incorrectas");
                }

                // The access token is used as it is; nothing refreshes it again during this send.
                var service = new GmailService(new BaseClientService.Initializer
                {
                    HttpClientInitializer = GoogleCredential.FromAccessToken(googleTokenResponse.AccessToken),
                    ApplicationName = ApplicationName,
                });


                // Clase para enviar o construir mensaje a enviar
                // Definición del mensaje
                SystemMessage message = new SystemMessage()
                {
                    From = new MailAddress(emailComposition.EmailFrom),
                    Subject = emailComposition.Subject,
                    IsBodyHtml = emailComposition.IsBodyHtml,
                    Body = emailComposition.Body.ToString(),
                    BodyEncoding = System.Text.Encoding.UTF8,
                };

                message.Headers.Add("Content-Type", "text/plain; charset=utf-8");

                // Enviar con tipo de usuario (Destino)
                foreach (var emailAddres in emailComposition.EmailsTo)
                {
                    // EmailsTo must not be null; MailAddress throws FormatException for a
                    // malformed address, and the catch turns that into a DomainException.
                    message.To.Add(new MailAddress(emailAddres));
                }

                // CC is optional: a null or empty list adds no CC recipients.
                if (emailComposition.EmailsCC != null && emailComposition.EmailsCC.Count > 0)
                {
                    // Enviar con tipo de usuario (Copia)
                    foreach (var emailAddres in emailComposition.EmailsCC)
                    {
                        message.CC.Add(new MailAddress(emailAddres));
                    }
                }

                // Gmail's send call takes the whole message as one encoded Raw string, so the
                // built message is converted to MimeKit form for Utils.Encoder.Encode.
                MimeKitMessage msg = MimeKitMessage.CreateFromMailMessage(message);

                Google.Apis.Gmail.v1.Data.Message gmsg = new Google.Apis.Gmail.v1.Data.Message
                {
                    Raw = Utils.Encoder.Encode(msg),
                };

               // The user id "me" sends as the account that owns the access token, which is not
               // necessarily emailComposition.EmailFrom.
               await service.Users.Messages.Send(gmsg, "me").ExecuteAsync();
                return true;
            }
            catch (Exception ex)
            {
                throw new DomainException(ex);
            }
        }

        /// <summary>
        /// Forwards the token JSON to the listener; its bool result is not checked, and any
        /// exception it throws propagates to SendMessage.
        /// </summary>
        private void SaveToken(string jsonData)
        {
            try
            {
                tokenCallback.TokenGenerated(jsonData);
            }
            catch(Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Reads the token from config.GoogleTokenGenerated, not from a file; a null value means no
        /// token yet, while malformed JSON makes JsonConvert throw.
        /// </summary>
        private TokenResponse GetTokenFromFile()
        {
            try
            {
                if(config.GoogleTokenGenerated == null)
                {
                    return null;
                }

                return JsonConvert.DeserializeObject<TokenResponse>(config.GoogleTokenGenerated);
            }
            catch(Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Returns null instead of throwing when any of the three refresh inputs is missing, which
        /// leaves SendMessage to report bad credentials.
        /// </summary>
        private async Task<TokenResponse> GenerateNewToken()
        {
            try
            {
                if (config.GoogleTokenRefresh == null || config.GoogleClientSecret == null || config.GoogleClientId == null)
                {
                    return null;
                }
                var clientSecret = new ClientSecrets
                {
                    ClientId = config.GoogleClientId,
                    ClientSecret = config.GoogleClientSecret,
                };

                // URL para obtener el token (Ambiente de prueba)
                StringBuilder googleTokenUri = new StringBuilder();
                // ------------------------------------------------------
                // Ambiente de pruebas
                // ------------------------------------------------------
                // URL para cambiar el token de Google tiempo limite 1 hora 2 minutos
                googleTokenUri.Append("https://oauth2.googleapis.com/token");

                using HttpClient client = new HttpClient();
                client.BaseAddress = new Uri(googleTokenUri.ToString());
                // Construir los campos para el que el token sea regenerado
                // Methodo Post
                using FormUrlEncodedContent refreshTokenContent = new FormUrlEncodedContent(new Dictionary<string, string>
                {
                    { "client_id", clientSecret.ClientId },
                    { "client_secret", clientSecret.ClientSecret },
                    // Token Generado donde se obtiene cada vez que los toquen uniendose con el ClientId y ClientSecret
                    { "refresh_token", config.GoogleTokenRefresh },
                    { "grant_type", "refresh_token" }
                });

                using HttpResponseMessage response = await client.PostAsync(googleTokenUri.ToString(), refreshTokenContent);

                // A rejected refresh goes to the else branch and ends as a DomainException in
                // SendMessage.
                if (response.IsSuccessStatusCode)
                {
                    // Aqui mandarlo a guardar en la configuraciones
                    string jsonData = JsonConvert.SerializeObject(await TokenResponse.FromHttpResponseAsync(response, SystemClock.Default, new ConsoleLogger(LogLevel.Debug)), Formatting.Indented);

                    SaveToken(jsonData);
                    
                    // Round-tripping through the saved JSON makes the returned token match exactly
                    // what the listener stored.
                    return JsonConvert.DeserializeObject<TokenResponse>(jsonData);
                }
                else
                {
                    throw new Exception("Credenciales de Google incorrectas");
                }

            }
            catch(Exception ex)
            {
                throw ex;
            }
        }

    }
}
