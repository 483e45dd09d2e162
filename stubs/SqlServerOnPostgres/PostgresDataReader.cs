// Stand-in for SQL Server: a reader over PostgreSQL's results that answers as SQL Server's would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Npgsql;

namespace SqlServerOnPostgres
{
    /// <summary>
    /// Wraps an NpgsqlDataReader. Column names come back spelled as in the T-SQL text (PostgreSQL folds them
    /// to lower case), and typed getters convert, as PostgreSQL's integer and boolean types differ from SQL Server's.
    /// </summary>
    public class PostgresDataReader : DbDataReader
    {
        private readonly NpgsqlDataReader inner;
        private readonly Dictionary<string, string> names;

        public PostgresDataReader(NpgsqlDataReader inner, Dictionary<string, string> names)
        {
            this.inner = inner;
            this.names = names;
        }

        public override int Depth => inner.Depth;

        public override int FieldCount => inner.FieldCount;

        public override bool HasRows => inner.HasRows;

        public override bool IsClosed => inner.IsClosed;

        public override int RecordsAffected => inner.RecordsAffected;

        public override object this[int ordinal] => GetValue(ordinal);

        public override object this[string name] => GetValue(GetOrdinal(name));

        public override string GetName(int ordinal) =>
            names.TryGetValue(inner.GetName(ordinal), out var name) ? name : inner.GetName(ordinal);

        public override int GetOrdinal(string name) => inner.GetOrdinal(name);

        /// <summary>
        /// Gives PostgreSQL type names such as integer or text, where SqlDataReader gives SQL
        /// Server's, such as int or nvarchar.
        /// </summary>
        public override string GetDataTypeName(int ordinal) => inner.GetDataTypeName(ordinal);

        public override Type GetFieldType(int ordinal) => inner.GetFieldType(ordinal);

        public override object GetValue(int ordinal) => inner.GetValue(ordinal);

        public override int GetValues(object[] values) => inner.GetValues(values);

        public override bool IsDBNull(int ordinal) => inner.IsDBNull(ordinal);

        /// <summary>
        /// Converts any convertible value, where SqlDataReader throws InvalidCastException unless
        /// the column has the matching type.
        /// </summary>
        public override bool GetBoolean(int ordinal) => Convert.ToBoolean(GetValue(ordinal));

        public override byte GetByte(int ordinal) => Convert.ToByte(GetValue(ordinal));

        public override short GetInt16(int ordinal) => Convert.ToInt16(GetValue(ordinal));

        public override int GetInt32(int ordinal) => Convert.ToInt32(GetValue(ordinal));

        public override long GetInt64(int ordinal) => Convert.ToInt64(GetValue(ordinal));

        public override decimal GetDecimal(int ordinal) => Convert.ToDecimal(GetValue(ordinal));

        public override double GetDouble(int ordinal) => Convert.ToDouble(GetValue(ordinal));

        public override float GetFloat(int ordinal) => Convert.ToSingle(GetValue(ordinal));

        public override string GetString(int ordinal) => inner.GetString(ordinal);

        public override char GetChar(int ordinal) => inner.GetChar(ordinal);

        public override DateTime GetDateTime(int ordinal) => inner.GetDateTime(ordinal);

        public override Guid GetGuid(int ordinal) => inner.GetGuid(ordinal);

        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) =>
            inner.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length);

        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) =>
            inner.GetChars(ordinal, dataOffset, buffer, bufferOffset, length);

        public override DataTable GetSchemaTable() => inner.GetSchemaTable();

        public override IEnumerator GetEnumerator() => inner.GetEnumerator();

        public override bool NextResult() => inner.NextResult();

        public override bool Read() => inner.Read();

        public override void Close() => inner.Close();

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                inner.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
