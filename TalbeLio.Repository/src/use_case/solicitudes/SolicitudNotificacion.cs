/*
 * Sends request notifications by email, by push, or by both, using one company's notification
 * configuration captured when the object is built. Send picks the channel from the notification
 * type. The email path copies the configuration into EmailCredentials and hands them to
 * EmailHelper, passing this object as the ITokenListener so that a newly generated Google token
 * can be saved back through TokenGenerated. The push path delegates to NotificationComposer.
 */
using TalbeLio.Domain.Entity;
using TalbeLio.Repository.Repo;
using TalbeLio.Repository.use_case.notification;
using TalbeLio.Utility.Email;
using TalbeLio.Utility.Email.API;
using TorvoNor.Models;
using System;
using System.Threading.Tasks;


namespace TalbeLio.Repository.use_case.Solicitudes
{
    public class SolicitudNotificacion : ITokenListener
    {
        /// <summary>
        /// Supplies the credentials for every email and the Compania_Id used to find the row that
        /// TokenGenerated updates; TokenGenerated never assigns to this object's fields.
        /// </summary>
        Configuracion_Notificaciones config;
        public SolicitudNotificacion(Configuracion_Notificaciones config)
        {
            this.config = config;
        }
        /// <summary>
        /// None and any unlisted value return false without sending anything.
        /// </summary>
        public async Task<bool> Send(NotificacionTipo notificacionTipo, EmailComposition emailComposition, NotificationRequest pushNotification)
        {
            switch (notificacionTipo)
            {
                case NotificacionTipo.None:
                    return false;
                case NotificacionTipo.Email:
                    return await SendEmail(emailComposition);
                case NotificacionTipo.Push:
                    return await SendPush(pushNotification);
                case NotificacionTipo.EmailAndPush:
                    // The two channels run one after the other, and push is still attempted when
                    // email fails. The result is true only if both succeed, so with a null push
                    // request it equals the email result.
                    var emailResult = await SendEmail(emailComposition);
                    var pushResult = await SendPush(pushNotification);
                    return emailResult && pushResult;
                default:
                    return false;
            }
        }
        /// <summary>
        /// Returns false when the company has no configuration row; otherwise it returns the
        /// repository's Update result.
        /// </summary>
        public bool TokenGenerated(string token)
        {
            try
            {
                using (var configuracionNotificacionesRepo = new ConfiguracionNotificacionesRepo())
                {
                    var configuracion = configuracionNotificacionesRepo.GetFisrtDefault(x => x.Compania_Id == config.Compania_Id);
                    if (configuracion == null)
                    {
                        return false;
                    }
                    configuracion.Google_Token_Generated = token;
                    return configuracionNotificacionesRepo.Update(configuracion);
                }
            }
            catch (Exception ex)
            {

                throw ex;
            }
        }
        async Task<bool> SendEmail(EmailComposition emailComposition)
        {
            // A null composition or an empty recipient list returns false before any provider is
            // contacted.
            if (emailComposition == null)
            {
                return false;
            }
            if (emailComposition.EmailsTo.Count == 0)
            {
                return false;
            }
            var credentials = new EmailCredentials()
            {
                MicrosoftClientId = config.Microsoft_Client_Id,
                MicrosoftClientSecret = config.Microsoft_Client_Secret,
                MicrosoftTenanatId = config.Microsoft_Tenanat_Id,
                GoogleClientId = config.Google_Client_Id,
                GoogleClientSecret = config.Google_Client_Secret,
                GoogleTokenRefresh = config.Google_Token_Refresh,
                GoogleTokenGenerated = config.Google_Token_Generated,
                EmailAddress = config.Email_Origen,
                EmailProvider = config.Email_Provider,
                SMTPHost = config.SMTP_Host,
                SMTPPassword = config.SMTP_Password,
                SMTPPort = config.SMTP_Port.GetValueOrDefault(587),
                SMTPPasswordEncrypt = config.SMTP_Password_Encrypt == 1
            };
            return await new EmailHelper(credentials, this).SendEmail(emailComposition);
        }
        async Task<bool> SendPush(NotificationRequest pushNotification)
        {
            // A missing push request counts as success, unlike a missing email, which counts as
            // failure.
            if (pushNotification == null)
            {
                return true;
            }
            return await NotificationComposer.Send(pushNotification);
        }
    }
}
