// Stand-in for SQL Server: a connection that takes a SQL Server connection string and opens PostgreSQL.
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using Npgsql;

namespace SqlServerOnPostgres
{
    /// <summary>
    /// Wraps an NpgsqlConnection; the connection string stays in SQL Server form to the caller.
    /// </summary>
    public class PostgresConnection : DbConnection
    {
        internal readonly NpgsqlConnection Inner = new NpgsqlConnection();
        private string connectionString;

        public PostgresConnection()
        {
            Inner.StateChange += (sender, e) => OnStateChange(e);
        }

        /// <summary>
        /// "Data Source=HOST,PORT;Initial Catalog=DB;User ID=U;Password=P" becomes Npgsql's form.
        /// </summary>
        public override string ConnectionString
        {
            // Returns the string as set, password included, where SqlConnection drops the password
            // once open unless Persist Security Info is set.
            get => connectionString;
            set
            {
                connectionString = value;
                var sql = new SqlConnectionStringBuilder(value);
                var source = sql.DataSource.Split(',');
                // Keywords other than these five are dropped.
                Inner.ConnectionString = new NpgsqlConnectionStringBuilder
                {
                    Host = source[0],
                    Port = source.Length > 1 ? int.Parse(source[1]) : 5432,
                    Database = sql.InitialCatalog,
                    Username = sql.UserID,
                    Password = sql.Password
                }.ConnectionString;
            }
        }

        public override string Database => Inner.Database;

        public override string DataSource => Inner.DataSource;

        public override string ServerVersion => Inner.ServerVersion;

        public override ConnectionState State => Inner.State;

        protected override DbProviderFactory DbProviderFactory => PostgresProviderFactory.Instance;

        public override void ChangeDatabase(string databaseName) => Inner.ChangeDatabase(databaseName);

        public override void Open() => Inner.Open();

        public override void Close() => Inner.Close();

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) =>
            new PostgresTransaction(this, Inner.BeginTransaction(isolationLevel));

        protected override DbCommand CreateDbCommand() => new PostgresCommand { Connection = this };

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Inner.Dispose();
            }
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// Wraps an NpgsqlTransaction so that its Connection is the wrapping connection.
    /// </summary>
    public class PostgresTransaction : DbTransaction
    {
        internal readonly NpgsqlTransaction Inner;
        private readonly PostgresConnection connection;

        public PostgresTransaction(PostgresConnection connection, NpgsqlTransaction inner)
        {
            this.connection = connection;
            Inner = inner;
        }

        protected override DbConnection DbConnection => connection;

        public override IsolationLevel IsolationLevel => Inner.IsolationLevel;

        public override void Commit() => Inner.Commit();

        public override void Rollback() => Inner.Rollback();

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Inner.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
