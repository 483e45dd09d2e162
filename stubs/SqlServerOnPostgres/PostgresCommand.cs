// Stand-in for SQL Server: a command that translates its T-SQL and runs it on PostgreSQL.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Globalization;
using Npgsql;
using NpgsqlTypes;

namespace SqlServerOnPostgres
{
    /// <summary>
    /// Wraps an NpgsqlCommand; the T-SQL text is translated just before it runs.
    /// </summary>
    public class PostgresCommand : DbCommand
    {
        private readonly NpgsqlCommand inner = new NpgsqlCommand();
        private readonly PostgresParameterCollection parameters = new PostgresParameterCollection();
        private PostgresConnection connection;
        private PostgresTransaction transaction;

        public PostgresCommand()
        {
        }

        /// <summary>
        /// The command Entity Framework's SQL Server provider generated; its parameters keep their values.
        /// </summary>
        internal PostgresCommand(DbCommand sql)
        {
            CommandText = sql.CommandText;
            foreach (DbParameter p in sql.Parameters)
            {
                parameters.Items.Add(new NpgsqlParameter(p.ParameterName.TrimStart('@'), p.Value));
            }
        }

        public override string CommandText { get; set; }

        public override int CommandTimeout { get => inner.CommandTimeout; set => inner.CommandTimeout = value; }

        public override CommandType CommandType { get; set; } = CommandType.Text;

        public override bool DesignTimeVisible { get; set; }

        public override UpdateRowSource UpdatedRowSource { get; set; }

        protected override DbConnection DbConnection
        {
            get => connection;
            set
            {
                connection = (PostgresConnection)value;
                inner.Connection = connection?.Inner;
            }
        }

        protected override DbParameterCollection DbParameterCollection => parameters;

        protected override DbTransaction DbTransaction
        {
            get => transaction;
            set
            {
                transaction = (PostgresTransaction)value;
                inner.Transaction = transaction?.Inner;
            }
        }

        public override void Cancel() => inner.Cancel();

        /// <summary>
        /// Does nothing, unlike SqlCommand.Prepare, which prepares the statement on the server.
        /// </summary>
        public override void Prepare()
        {
        }

        protected override DbParameter CreateDbParameter() => new NpgsqlParameter();

        public override int ExecuteNonQuery()
        {
            Ready();
            return inner.ExecuteNonQuery();
        }

        public override object ExecuteScalar()
        {
            Ready();
            return inner.ExecuteScalar();
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            var names = Ready();
            return new PostgresDataReader(inner.ExecuteReader(behavior), names);
        }

        /// <summary>
        /// Translates the text and sends strings and nulls untyped, so PostgreSQL converts them as SQL Server would.
        /// Returns the T-SQL spelling of the names in the text, by lower-case name.
        /// </summary>
        private Dictionary<string, string> Ready()
        {
            var names = new Dictionary<string, string>();
            inner.CommandText = TSql.Translate(CommandText, names);
            inner.Parameters.Clear();
            foreach (var p in parameters.Items)
            {
                // Clones go to Npgsql, so output and return-value parameters never get their
                // values back, unlike SqlCommand.
                var q = p.Clone();
                if (q.Value is string || q.Value is DBNull)
                {
                    q.NpgsqlDbType = NpgsqlDbType.Unknown;
                }
                inner.Parameters.Add(q);
            }
            return names;
        }
    }

    /// <summary>
    /// Holds NpgsqlParameters; SqlParameter objects of the raw SQL are taken in with their values as text.
    /// </summary>
    internal class PostgresParameterCollection : DbParameterCollection
    {
        internal readonly List<NpgsqlParameter> Items = new List<NpgsqlParameter>();

        public override int Count => Items.Count;

        public override object SyncRoot => Items;

        private static NpgsqlParameter From(object value) => value is SqlParameter p
            ? new NpgsqlParameter(p.ParameterName.TrimStart('@'), AsText(p.Value))
            : (NpgsqlParameter)value;

        private static object AsText(object v) =>
            v is DateTime d ? d.ToString("yyyy-MM-dd HH:mm:ss.FFFFFFF", CultureInfo.InvariantCulture)
            : v is bool b ? (b ? "1" : "0")
            : v is Enum ? Convert.ToInt64(v).ToString(CultureInfo.InvariantCulture)
            : v is IFormattable f ? f.ToString(null, CultureInfo.InvariantCulture)
            : v;

        public override int Add(object value)
        {
            Items.Add(From(value));
            return Items.Count - 1;
        }

        public override void AddRange(Array values)
        {
            foreach (var value in values)
            {
                Add(value);
            }
        }

        public override void Clear() => Items.Clear();

        /// <summary>
        /// A SqlParameter given to Add is stored as a new NpgsqlParameter, so Contains, IndexOf and
        /// Remove with it find nothing, unlike SqlParameterCollection.
        /// </summary>
        public override bool Contains(object value) => Items.Contains(value as NpgsqlParameter);

        public override bool Contains(string value) => IndexOf(value) >= 0;

        public override void CopyTo(Array array, int index) => ((ICollection)Items).CopyTo(array, index);

        public override IEnumerator GetEnumerator() => Items.GetEnumerator();

        protected override DbParameter GetParameter(int index) => Items[index];

        protected override DbParameter GetParameter(string parameterName) => Items[IndexOf(parameterName)];

        public override int IndexOf(object value) => Items.IndexOf(value as NpgsqlParameter);

        public override int IndexOf(string parameterName) => Items.FindIndex(p =>
            string.Equals(p.ParameterName.TrimStart('@'), parameterName.TrimStart('@'), StringComparison.OrdinalIgnoreCase));

        public override void Insert(int index, object value) => Items.Insert(index, From(value));

        public override void Remove(object value) => Items.Remove(value as NpgsqlParameter);

        public override void RemoveAt(int index) => Items.RemoveAt(index);

        public override void RemoveAt(string parameterName) => Items.RemoveAt(IndexOf(parameterName));

        protected override void SetParameter(int index, DbParameter value) => Items[index] = From(value);

        protected override void SetParameter(string parameterName, DbParameter value) => Items[IndexOf(parameterName)] = From(value);
    }
}
