// Stand-in for SQL Server: registers the PostgreSQL replacement under the SqlClient invariant name.
using System.Data.Entity;

namespace SqlServerOnPostgres
{
    /// <summary>
    /// Code configuration named by Web.config; Entity Framework's "System.Data.SqlClient" reaches PostgreSQL.
    /// </summary>
    public class PostgresConfiguration : DbConfiguration
    {
        public PostgresConfiguration()
        {
            SetProviderFactory("System.Data.SqlClient", PostgresProviderFactory.Instance);
            SetProviderServices("System.Data.SqlClient", PostgresProviderServices.Instance);
        }
    }
}
