using System;
using System.Configuration;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace TalbeLio.Utility
{
    /// <summary>
    /// Password hashing and decryption of stored secrets.
    /// </summary>
    public class Encryption
    {
        /// <summary>
        /// Decrypts base64 text holding a 16-byte IV followed by AES-256-CBC (PKCS7) cipher text; the
        /// key is the SHA-256 of the "ENCRYPTION_KEY" app setting.
        /// </summary>
        public static string Desencriptar(string texto)
        {
            byte[] datos = Convert.FromBase64String(texto);
            using (Aes aes = Aes.Create())
            using (SHA256 sha = SHA256.Create())
            {
                aes.Key = sha.ComputeHash(Encoding.UTF8.GetBytes(ConfigurationManager.AppSettings["ENCRYPTION_KEY"]));
                aes.IV = datos.Take(16).ToArray();
                using (ICryptoTransform decryptor = aes.CreateDecryptor())
                {
                    return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(datos, 16, datos.Length - 16));
                }
            }
        }

        /// <summary>
        /// SHA-256 of salt + password as upper-case hex (64 characters), the form stored in
        /// Empleados.Password.
        /// </summary>
        public static string fHashPassword(string salt, string pwd)
        {
            using (SHA256 sha = SHA256.Create())
            {
                return BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(salt + pwd))).Replace("-", "");
            }
        }
    }
}
