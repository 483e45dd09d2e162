// Stand-in for the Gmail API client (Google.Apis.Gmail.v1), which NuGet does not serve here.
using System;
using System.Configuration;
using System.IO;
using System.Threading.Tasks;
using Google.Apis.Gmail.v1.Data;

namespace Google.Apis.Gmail.v1
{
    /// <summary>
    /// The "users" resource; only users.messages.send is offered.
    /// </summary>
    public class UsersResource
    {
        public MessagesResource Messages { get; } = new MessagesResource();

        public class MessagesResource
        {
            public SendRequest Send(Message body, string userId)
            {
                return new SendRequest(body);
            }

            /// <summary>
            /// Instead of posting to Gmail, writes the decoded RFC 822 message as an .eml file into
            /// the folder named by the "GmailPickupDirectory" app setting (default: gmail-pickup in
            /// the temp folder).
            /// </summary>
            public class SendRequest
            {
                readonly Message body;

                public SendRequest(Message body)
                {
                    this.body = body;
                }

                public async Task<Message> ExecuteAsync()
                {
                    string raw = body.Raw.Replace('-', '+').Replace('_', '/');
                    byte[] bytes = Convert.FromBase64String(raw.PadRight(raw.Length + (4 - raw.Length % 4) % 4, '='));

                    string folder = ConfigurationManager.AppSettings["GmailPickupDirectory"] ?? Path.Combine(Path.GetTempPath(), "gmail-pickup");
                    Directory.CreateDirectory(folder);
                    string id = Guid.NewGuid().ToString("N").Substring(0, 16);
                    using (FileStream stream = File.Create(Path.Combine(folder, id + ".eml")))
                    {
                        await stream.WriteAsync(bytes, 0, bytes.Length);
                    }

                    return new Message { Id = id };
                }
            }
        }
    }
}
