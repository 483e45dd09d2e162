using System.Collections.Generic;
using System.Text;

namespace TalbeLio.Utility.Email
{
    /// <summary>
    /// One message to send: sender, recipients, optional copies, subject and body.
    /// </summary>
    public class EmailComposition
    {
        public string EmailFrom { get; set; }
        public List<string> EmailsTo { get; set; }
        public List<string> EmailsCC { get; set; }
        public string Subject { get; set; }
        public StringBuilder Body { get; set; }
        public bool IsBodyHtml { get; set; }
    }
}
