/*
 * Sends mail through Microsoft Graph as the mailbox in config.EmailAddress, using application
 * (client credentials) authentication. SendMessage only delegates to SendWithGraphServiceClient,
 * which builds a Graph client from the tenant id, client id and secret, maps the composition's To
 * list and optional CC list into recipients, and posts a sendMail request that keeps a copy in
 * Sent Items. SendWithHttpClient performs the same two steps by hand: a form post to the tenant's
 * token endpoint, then a JSON post with a bearer token. Failures in either path are rethrown as
 * DomainException, which logs on construction.
 */
using Azure.Identity;
using Microsoft.Graph;
using Microsoft.Graph.Models;
using Microsoft.Graph.Users.Item;
using Microsoft.Graph.Users.Item.SendMail;
using TalbeLio.Utility.CustomException;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Mail;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace TalbeLio.Utility.Email.API
{
    public class MicrosoftServices : EmailAPIServices
    {
        readonly EmailCredentials config;
        readonly ITokenListener tokenListener;
        public MicrosoftServices(EmailCredentials config, ITokenListener tokenListener)
        {
            this.config = config;
            this.tokenListener = tokenListener;
        }

        public async Task<bool> SendMessage(EmailComposition emailComposition)
        {
            return await SendWithGraphServiceClient(emailComposition);
        }

        private async Task<bool> SendWithGraphServiceClient(EmailComposition emailComposition)
        {
            string tenantId = config.MicrosoftTenanatId;
            // The .default scope requests whatever application permissions the app registration
            // has been granted, as the client-credentials flow requires.
            string[] scopes = new string[] { "https://graph.microsoft.com/.default" };

            try
            {
                // Generar cliente del servicio de microsoft
                GraphServiceClient graphServiceClient = new GraphServiceClient(new Azure.Identity.ClientSecretCredential(
                        tenantId, config.MicrosoftClientId, config.MicrosoftClientSecret, new TokenCredentialOptions
                        {
                            AuthorityHost = AzureAuthorityHosts.AzurePublicCloud
                        }), scopes);

                var toRecipients = new List<Recipient>();
                // EmailsTo must not be null; addresses are passed on without validation here, so
                // any bad ones only fail at send time.
                foreach (var _emailTo in emailComposition.EmailsTo)
                {
                    toRecipients.Add(new Recipient
                    {
                        EmailAddress = new EmailAddress
                        {
                            Address = _emailTo,
                        },
                    });
                }

                // The body is always marked as HTML, whatever emailComposition.IsBodyHtml says;
                // this path does not read that flag.
                var email = new Message
                {
                    Subject = emailComposition.Subject,
                    Body = new ItemBody
                    {
                        ContentType = BodyType.Html,
                        Content = emailComposition.Body.ToString(),
                    },
                    ToRecipients = toRecipients
                };

                // Same rule as the Gmail path: a null or empty CC list leaves CcRecipients unset.
                if (emailComposition.EmailsCC != null && emailComposition.EmailsCC.Count > 0)
                {
                    var ccRecipients = new List<Recipient>();
                    foreach (var _emailCC in emailComposition.EmailsCC)
                    {
                        ccRecipients.Add(new Recipient
                        {
                            EmailAddress = new EmailAddress
                            {
                                Address = _emailCC,
                            },
                        });
                    }

                    email.CcRecipients = ccRecipients;
                }

                var message = new SendMailPostRequestBody
                {
                    Message = email,
                    SaveToSentItems = true
                };

                // Users[config.EmailAddress] sends as that mailbox, so the app needs permission to
                // send mail for it; an error response surfaces as an exception from PostAsync.
                await graphServiceClient.Users[config.EmailAddress].SendMail.PostAsync(message, requestConfig => requestConfig.Headers.Add("Prefer", "outlook.body-content-type='text'"));

                return true;
            }
            catch (Exception ex)
            {
                // Graph errors are not SQL exceptions, so MessageException.Obtener falls to its
                // default branch and the DomainException keeps ex.Message.
                throw new DomainException(ex);
            }
        }

        /// <summary>
        /// Gets an app-only token by posting the client-credentials grant to the tenant's v2.0
        /// token endpoint, then posts the message dictionary built below to the user's sendMail
        /// endpoint with that token as Bearer.
        /// </summary>
        private async Task<bool> SendWithHttpClient()
        {
            try
            {
                string userEmail = config.EmailAddress;
                string tenantId = config.MicrosoftTenanatId;

                // Configurar URL para obtener el token de Microsoft Graph 
                string microsoftTokenEndpoint = "https://login.microsoftonline.com/" + tenantId + "/oauth2/v2.0/token"; // Ambiente de prueba
                // Configurar URL de envio de correo
                string sendMailEndpoint = "https://graph.microsoft.com/v1.0/users/" + userEmail + "/sendMail";

                using HttpClient client = new HttpClient();

                // Construir los campos para que el token sea regenerado
                // Methodo Post
                var keyValue = new[]
                {
                    new KeyValuePair<string, string>("grant_type", "client_credentials"),
                    new KeyValuePair<string, string>("client_id", config.MicrosoftClientId),
                    new KeyValuePair<string, string>("client_secret", config.MicrosoftClientSecret),
                    new KeyValuePair<string, string>("scope", "https://graph.microsoft.com/.default"),
                };

                // Encodes the pairs as application/x-www-form-urlencoded, the form the token
                // endpoint reads.
                var content = new FormUrlEncodedContent(keyValue);

                var response = await client.PostAsync(microsoftTokenEndpoint, content);
                // An error reply has no access_token property, so GetProperty below throws
                // KeyNotFoundException, and the catch wraps it in a DomainException.
                var responseContent = await response.Content.ReadAsStringAsync();

                // ------------------------------------------------------
                // Ambiente de pruebas
                // ------------------------------------------------------
                var accessToken = JsonSerializer.Deserialize<JsonElement>(responseContent).GetProperty("access_token").GetString();

                // Crear nuestra instancia de mensaje
                var emailMessage = new Dictionary<string, object>
                {
                    {"message", new Dictionary<string, object>{
                            {"subject", "Test email using graph api, subject 2"},
                            {"body", new Dictionary<string,object>{ { "contentType", "Text" }, { "content", "Hello this is a successful message send by microsoft graph api with dot framework, message two" } } },
                            {"toRecipients", new[] {
                                   new Dictionary<string, object>{ { "emailAddress", new Dictionary<string, object>{ {"address", "test.recipient@mail.example"} } } }
                               }
                            }
                        }
                    },
                    { "saveToSentItems", "false" } //// Si queremos que se guarde en la carpeta de mensajes enviados
                };

                // Serializes the nested dictionaries into the sendMail request shape: a message
                // object plus saveToSentItems.
                StringContent requestContent = new StringContent(System.Text.Json.JsonSerializer.Serialize(emailMessage), Encoding.UTF8, "application/json");

                // Enviar la solicitud para enviar el correo
                HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, sendMailEndpoint);
                // The token is set on this request only, not on the HttpClient's default headers.
                request.Headers.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", accessToken);
                request.Content = requestContent;

                var requestResponse = await client.SendAsync(request);

                if (requestResponse.IsSuccessStatusCode)
                {
                    return true;
                }
                else
                {
                    string responseBody = await requestResponse.Content.ReadAsStringAsync();
                    // Graph's error JSON becomes the message; this DomainException logs here, and
                    // the catch below wraps it and logs again, with MessageException.Obtener
                    // copying the same text.
                    throw new DomainException(responseBody);
                }

            }
            catch (Exception ex)
            {
                throw new DomainException(ex);
            }
        }
    }
}
