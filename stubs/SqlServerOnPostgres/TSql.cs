// Stand-in for SQL Server: rewrites the T-SQL that the project and Entity Framework send into PostgreSQL's SQL.
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace SqlServerOnPostgres
{
    /// <summary>
    /// Regex translation of exactly the T-SQL constructs in use; the functions it keeps come from compat.sql.
    /// </summary>
    internal static class TSql
    {
        private const RegexOptions Options = RegexOptions.IgnoreCase | RegexOptions.CultureInvariant;
        private static readonly Regex Literal = new Regex(@"N?'(?:[^']|'')*'");
        private static readonly Regex Placeholder = new Regex("\u0001(\\d+)\u0002");
        private static readonly Regex Name = new Regex(@"\[([^\]]+)\]|\b[A-Za-z_]\w*");
        private static readonly Regex Top = new Regex(@"\bTOP\s*(?:\(\s*([^()]+?)\s*\)|(\d+))\s*", Options);

        private static readonly KeyValuePair<Regex, string>[] Rules =
        {
            Rule(@"\s*WITH\s*\(\s*NOLOCK\s*\)", ""),
            Rule(@"\bDELETE\s+(?!FROM\b)", "DELETE FROM "),
            Rule(@"\bINSERT\s+(?!INTO\b)", "INSERT INTO "),
            Rule(@"\bAS\s+bit\b", "AS boolean"),
            Rule(@"\bDATEDIFF\s*\(\s*(\w+)\s*,", "datediff('$1',"),
            // Entity Framework's read-back after INSERT/UPDATE: a second statement, then the new identity.
            Rule(@"\r?\n(?=SELECT [^;]*@@ROWCOUNT)", ";\n"),
            Rule(@"@@ROWCOUNT\s*>\s*0\s*AND\s*", ""),
            Rule(@"\bscope_identity\(\)", "lastval()")
        };

        private static KeyValuePair<Regex, string> Rule(string pattern, string replacement) =>
            new KeyValuePair<Regex, string>(new Regex(pattern, Options), replacement);

        /// <summary>
        /// Translates one command text; names gets the spelling of every name in it, by lower-case name.
        /// </summary>
        public static string Translate(string sql, Dictionary<string, string> names)
        {
            var literals = new List<string>();
            sql = Literal.Replace(sql, m =>
            {
                literals.Add(m.Value.TrimStart('N'));
                return "\u0001" + (literals.Count - 1) + "\u0002";
            });
            sql = Name.Replace(sql, m =>
            {
                var name = m.Groups[1].Success ? m.Groups[1].Value : m.Value;
                var key = name.ToLowerInvariant();
                if (!names.ContainsKey(key))
                {
                    names[key] = name;
                }
                return m.Groups[1].Success ? "\"" + key + "\"" : m.Value;
            });
            foreach (var rule in Rules)
            {
                sql = rule.Key.Replace(sql, rule.Value);
            }
            // TOP n becomes LIMIT n at the end of its (sub)query: the first unmatched ")" or ";", or the end.
            for (var m = Top.Match(sql); m.Success; m = Top.Match(sql))
            {
                var start = m.Index + m.Length;
                var end = start;
                for (var depth = 0; end < sql.Length; end++)
                {
                    var c = sql[end];
                    if (c == '(')
                    {
                        depth++;
                    }
                    else if ((c == ')' && depth-- == 0) || (c == ';' && depth == 0))
                    {
                        break;
                    }
                }
                var count = m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value;
                sql = sql.Substring(0, m.Index) + sql.Substring(start, end - start).TrimEnd() + " LIMIT " + count + sql.Substring(end);
            }
            return Placeholder.Replace(sql, m => literals[int.Parse(m.Groups[1].Value)]);
        }
    }
}
