using System;
using System.IO;
using MimeKit;

namespace TalbeLio.Utility.Email.Utils
{
    /// <summary>
    /// Turns a MIME message into the base64url RFC 822 text that Gmail's Raw field takes.
    /// </summary>
    public class Encoder
    {
        public static string Encode(MimeMessage mimeMessage)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                mimeMessage.WriteTo(stream);
                return Convert.ToBase64String(stream.ToArray()).TrimEnd('=').Replace('+', '-').Replace('/', '_');
            }
        }
    }
}
