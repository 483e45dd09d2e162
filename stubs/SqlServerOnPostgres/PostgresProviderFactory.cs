// Stand-in for SQL Server: the provider factory that hands out the PostgreSQL-backed connection and command.
using System.Data.Common;
using Npgsql;

namespace SqlServerOnPostgres
{
    /// <summary>
    /// Factory registered as "System.Data.SqlClient".
    /// </summary>
    public class PostgresProviderFactory : DbProviderFactory
    {
        public static readonly PostgresProviderFactory Instance = new PostgresProviderFactory();

        public override DbConnection CreateConnection() => new PostgresConnection();

        public override DbCommand CreateCommand() => new PostgresCommand();

        public override DbParameter CreateParameter() => new NpgsqlParameter();
    }
}
