/*
 * Builds the Entity Framework connection string from configuration. It takes the connection string
 * at index 1 and, when enabled, replaces its password with the result of Encryption.Desencriptar.
 * It then wraps the string with the SQL Server provider and the TalbeLioModel metadata resources.
 */
using System.Configuration;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Linq;
using System.Data.Entity.SqlServer;
using System.Data.EntityClient;
using TalbeLio.Utility;

namespace TalbeLio.Repository
{
    public class ContextConnect
    {
        public static string getStringConnection()
        {
            string stringConection = ConfigurationManager.ConnectionStrings[1].ConnectionString;

            bool sqlPassEnc = false;
            if (ConfigurationManager.AppSettings.AllKeys.Contains("SQL_PASS_ENCRYPTION"))
            {
                // The match is exact and case-sensitive, so only "true" turns this on; a missing
                // key leaves the password as stored.
                sqlPassEnc = ConfigurationManager.AppSettings["SQL_PASS_ENCRYPTION"].Equals("true");
            }

            SqlConnectionStringBuilder sb = new SqlConnectionStringBuilder(stringConection);

            if (sqlPassEnc)
            {
                sb.Password = Encryption.Desencriptar(sb.Password);
            }

            EntityConnectionStringBuilder entityBuilder = new EntityConnectionStringBuilder()
            {
                Provider = "System.Data.SqlClient",
                Metadata = "res://*/TalbeLioModel.csdl|res://*/TalbeLioModel.ssdl|res://*/TalbeLioModel.msl",
                ProviderConnectionString = sb.ToString()
            };
            return entityBuilder.ConnectionString;
        }
    }
}
