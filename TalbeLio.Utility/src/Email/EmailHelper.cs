/*
 * Picks a transport on each call from the credentials' EmailProvider and returns that sender's
 * result. The Gmail and Graph paths each get new service objects built from the same credentials
 * and token listener. The SMTP path builds a MailMessage from the composition, sends it with
 * SmtpClient, and disposes both afterwards.
 */
using System;
using System.Net;
using System.Net.Mail;
using System.Threading.Tasks;
using TalbeLio.Utility.CustomException;
using TalbeLio.Utility.Email.API;

namespace TalbeLio.Utility.Email
{
    /// <summary>
    /// Sends a message through the provider named in the credentials: the Gmail API, Microsoft
    /// Graph, or SMTP otherwise.
    /// </summary>
    public class EmailHelper
    {
        readonly EmailCredentials credentials;
        readonly ITokenListener tokenListener;

        public EmailHelper(EmailCredentials credentials, ITokenListener tokenListener)
        {
            this.credentials = credentials;
            this.tokenListener = tokenListener;
        }

        public async Task<bool> SendEmail(EmailComposition emailComposition)
        {
            // Upper-casing with the invariant culture makes "google" and "Google" match. A null
            // provider gives a null switch value and falls through to SMTP.
            switch (credentials.EmailProvider?.ToUpperInvariant())
            {
                case "GOOGLE":
                    return await new GoogleServices(credentials, tokenListener).SendMessage(emailComposition);
                case "MICROSOFT":
                    return await new MicrosoftServices(credentials, tokenListener).SendMessage(emailComposition);
                default:
                    return await SendSmtp(emailComposition);
            }
        }

        /// <summary>
        /// Signs in as EmailAddress; port 587 uses STARTTLS, other ports send in the clear.
        /// </summary>
        private async Task<bool> SendSmtp(EmailComposition emailComposition)
        {
            try
            {
                // Credentials flagged as encrypted are decrypted before use; otherwise
                // SMTPPassword is passed on as stored.
                string password = credentials.SMTPPasswordEncrypt ? Encryption.Desencriptar(credentials.SMTPPassword) : credentials.SMTPPassword;

                using (SmtpClient client = new SmtpClient(credentials.SMTPHost, credentials.SMTPPort))
                using (MailMessage message = new MailMessage())
                {
                    client.EnableSsl = credentials.SMTPPort == 587;
                    client.Credentials = new NetworkCredential(credentials.EmailAddress, password);

                    message.From = new MailAddress(emailComposition.EmailFrom);
                    message.Subject = emailComposition.Subject;
                    message.Body = emailComposition.Body.ToString();
                    message.IsBodyHtml = emailComposition.IsBodyHtml;
                    message.BodyEncoding = System.Text.Encoding.UTF8;
                    // EmailsTo is used without a null check and must be set. EmailsCC may be null
                    // and is then skipped.
                    emailComposition.EmailsTo.ForEach(x => message.To.Add(x));
                    emailComposition.EmailsCC?.ForEach(x => message.CC.Add(x));

                    await client.SendMailAsync(message);
                    return true;
                }
            }
            catch (Exception ex)
            {
                // Any failure, including a malformed address in MailAddress, a null Body or a send
                // error, reaches the caller as a DomainException. This path therefore either
                // returns true or throws, and never returns false.
                throw new DomainException(ex);
            }
        }
    }
}
