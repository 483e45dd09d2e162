// Stand-in for SQL Server: Entity Framework's own SQL Server provider writes the T-SQL, which then runs on PostgreSQL.
using System.Data.Common;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.SqlServer;

namespace SqlServerOnPostgres
{
    /// <summary>
    /// Provider services that delegate manifest and SQL generation to SqlProviderServices.
    /// </summary>
    public class PostgresProviderServices : DbProviderServices
    {
        public static readonly PostgresProviderServices Instance = new PostgresProviderServices();

        protected override string GetDbProviderManifestToken(DbConnection connection) => "2012";

        protected override DbProviderManifest GetDbProviderManifest(string manifestToken) =>
            SqlProviderServices.Instance.GetProviderManifest(manifestToken);

        protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest providerManifest, DbCommandTree commandTree) =>
            new Definition(SqlProviderServices.Instance.CreateCommandDefinition(providerManifest, commandTree));

        /// <summary>
        /// Turns each SqlCommand of the SQL Server definition into a PostgresCommand.
        /// </summary>
        private class Definition : DbCommandDefinition
        {
            private readonly DbCommandDefinition sql;

            public Definition(DbCommandDefinition sql)
            {
                this.sql = sql;
            }

            public override DbCommand CreateCommand() => new PostgresCommand(sql.CreateCommand());
        }
    }
}
