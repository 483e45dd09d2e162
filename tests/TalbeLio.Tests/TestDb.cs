using Npgsql;
using System.Configuration;
using System.Reflection;

namespace TalbeLio.Tests
{
    /// <summary>
    /// Puts rows straight into the test database (scripts/db.sh, 127.0.0.1:55432).
    /// </summary>
    public static class TestDb
    {
        /// <summary>
        /// Under Mono, System.Web's HttpRuntime puts its own configuration in place of the test
        /// assembly's at first touch (Entity Framework touches it once Web API has loaded
        /// System.Web); the test's own configuration is put back.
        /// </summary>
        static TestDb()
        {
            var field = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.NonPublic | BindingFlags.Static);
            string unused = ConfigurationManager.AppSettings["TokenSigningKey"];
            var own = field.GetValue(null);
            unused = System.Web.HttpRuntime.AppDomainAppVirtualPath;
            field.SetValue(null, own);
        }

        public const string Connection = "Host=127.0.0.1;Port=55432;Database=talbelio;Username=postgres;SearchPath=dbo,public";

        /// <summary>
        /// Runs the SQL with its values as @p0, @p1...
        /// </summary>
        public static void Exec(string sql, params object[] values)
        {
            using (var connection = new NpgsqlConnection(Connection))
            using (var command = new NpgsqlCommand(sql, connection))
            {
                connection.Open();
                for (int i = 0; i < values.Length; i++)
                {
                    command.Parameters.AddWithValue("p" + i, values[i] ?? System.DBNull.Value);
                }
                command.ExecuteNonQuery();
            }
        }

        public static object Scalar(string sql)
        {
            using (var connection = new NpgsqlConnection(Connection))
            using (var command = new NpgsqlCommand(sql, connection))
            {
                connection.Open();
                return command.ExecuteScalar();
            }
        }

        /// <summary>
        /// Empties every table of the schema, so each test starts from its own rows.
        /// </summary>
        public static void Clear()
        {
            Exec(@"DO $$ DECLARE t text; BEGIN
                FOR t IN SELECT tablename FROM pg_tables WHERE schemaname = 'dbo' LOOP
                    EXECUTE 'TRUNCATE dbo.' || quote_ident(t) || ' RESTART IDENTITY CASCADE';
                END LOOP; END $$;");
        }
    }
}
