namespace TalbeLio.Utility.Email
{
    /// <summary>
    /// A company's mail settings: the sending address, the provider, and the credentials each
    /// provider needs.
    /// </summary>
    public class EmailCredentials
    {
        public string EmailAddress { get; set; }
        /// <summary>
        /// "Google" or "Microsoft" (any case) selects that API; anything else sends by SMTP.
        /// </summary>
        public string EmailProvider { get; set; }
        public string MicrosoftClientId { get; set; }
        public string MicrosoftClientSecret { get; set; }
        public string MicrosoftTenanatId { get; set; }
        public string GoogleClientId { get; set; }
        public string GoogleClientSecret { get; set; }
        public string GoogleTokenRefresh { get; set; }
        public string GoogleTokenGenerated { get; set; }
        public string SMTPHost { get; set; }
        public int SMTPPort { get; set; }
        public string SMTPPassword { get; set; }
        public bool SMTPPasswordEncrypt { get; set; }
    }
}
