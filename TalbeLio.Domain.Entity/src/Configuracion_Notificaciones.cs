/*
 * Notification settings per company, keyed by Compania_Id, holding the email addresses and the
 * settings for SMTP, Microsoft and Google sending.
 */
using TalbeLio.Utility.UnitWork.Entity;
using System.ComponentModel.DataAnnotations;

namespace TalbeLio.Domain.Entity
{
    public class Configuracion_Notificaciones : EntityBase
    {
        [Key]
        public int Compania_Id { get; set; }
        public int Notificacion_Tipo { get; set; }
        public string Email_Origen { get; set; }
        public string Email_RRHH { get; set; }
        public string Email_Provider { get; set; }
        public string SMTP_Host { get; set; }
        public int? SMTP_Port { get; set; }
        /// <summary>
        /// SMTP_Password is a string and SMTP_Password_Encrypt is a nullable long; the two sit side
        /// by side on the same row.
        /// </summary>
        public string SMTP_Password { get; set; }
        public long? SMTP_Password_Encrypt { get; set; }
        /// <summary>
        /// The property name is spelled Microsoft_Tenanat_Id; renaming it changes the name that any
        /// convention-based mapping sees.
        /// </summary>
        public string Microsoft_Tenanat_Id { get; set; }
        public string Microsoft_Client_Id { get; set; }
        public string Microsoft_Client_Secret { get; set; }
        public string Google_Client_Id { get; set; }
        public string Google_Client_Secret { get; set; }
        public string Google_Token_Refresh { get; set; }
        public string Google_Token_Generated { get; set; }
    }
}
