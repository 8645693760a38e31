// Stand-in for SQL Server, which cannot be had here: an executor for Common.EjecutaString that
// runs the T-SQL Consultas sends on an in-memory SQLite database. A second in-memory database is
// attached as dbo, so dbo.SOL_SEGURO_ENTIDAD and SOL_SEGURO_ENTIDAD name one table. Only the
// T-SQL forms those queries use are rewritten into SQLite's; text inside string literals stays.
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace Stubs
{
    public class SqlServerStandIn : IDisposable
    {
        private static readonly Regex Literal = new Regex("'(?:[^']|'')*'");
        private static readonly Regex Placeholder = new Regex("\u0001(\\d+)\u0002");
        private static readonly Regex Bracketed = new Regex(@"\[([^\]]*)\]");
        private static readonly Regex IsNull = new Regex(@"\bisnull\s*\(", RegexOptions.IgnoreCase);
        private static readonly Regex OffsetFetch = new Regex(@"\boffset\s+(-?\d+)\s+rows\s+fetch\s+next\s+(\d+)\s+rows\s+only\b", RegexOptions.IgnoreCase);
        private static readonly Regex Select = new Regex(@"\bselect\b", RegexOptions.IgnoreCase);
        private static readonly Regex From = new Regex(@"\Gfrom\b", RegexOptions.IgnoreCase);
        private static readonly Regex NamedItem = new Regex(@"^(\s*)(""[^""]*""|\w+)\s*=(?!=)\s*(.*?)(\s*)$", RegexOptions.Singleline);

        private readonly SqliteConnection m_connection;

        public SqlServerStandIn()
        {
            m_connection = new SqliteConnection("Data Source=:memory:");
            m_connection.Open();
            using (SqliteCommand command = new SqliteCommand("attach database ':memory:' as dbo", m_connection))
                command.ExecuteNonQuery();
        }

        /// <summary>
        /// The open connection, for a caller's parameterised statements in SQLite's own dialect.
        /// </summary>
        public SqliteConnection Connection
        {
            get { return m_connection; }
        }

        public DataSet EjecutaString(string sql)
        {
            DataSet dataSet = new DataSet();
            using (SqliteCommand command = new SqliteCommand(ToSqlite(sql), m_connection))
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                do
                {
                    // Every result gets a table with untyped object columns, including a statement
                    // that has no result set. SqlDataAdapter.Fill against SQL Server would instead
                    // give typed columns and no table for such a statement.
                    DataTable table = dataSet.Tables.Add();
                    for (int i = 0; i < reader.FieldCount; i++)
                        table.Columns.Add(reader.GetName(i), typeof(object));
                    while (reader.Read())
                    {
                        object[] values = new object[reader.FieldCount];
                        reader.GetValues(values);
                        table.Rows.Add(values);
                    }
                } while (reader.NextResult());
            }
            return dataSet;
        }

        private static string ToSqlite(string sql)
        {
            // String literals are set aside first, so nothing below can touch their text.
            List<string> literals = new List<string>();
            string code = Literal.Replace(sql, m =>
            {
                literals.Add(m.Value);
                return "\u0001" + (literals.Count - 1) + "\u0002";
            });

            code = Bracketed.Replace(code, "\"$1\"");
            code = IsNull.Replace(code, "ifnull(");
            // Every + outside string literals becomes ||, so a + between numbers concatenates
            // here, whereas SQL Server adds them.
            code = code.Replace("+", "||");
            // A negative offset matches this pattern and SQLite treats it as zero, whereas SQL
            // Server rejects a negative offset.
            code = OffsetFetch.Replace(code, "limit $2 offset $1");
            code = RenameSelectItems(code);

            return Placeholder.Replace(code, m => literals[int.Parse(m.Groups[1].Value)]);
        }

        // Turns each select item "Name = expr" into "expr AS "Name"".
        private static string RenameSelectItems(string code)
        {
            StringBuilder result = new StringBuilder();
            int done = 0;
            Match select = Select.Match(code);
            while (select.Success)
            {
                int start = select.Index + select.Length;
                result.Append(code, done, start - done);

                List<string> items = new List<string>();
                int depth = 0;
                int itemStart = start;
                int end = start;
                for (; end < code.Length; end++)
                {
                    char c = code[end];
                    if (c == '(')
                        depth++;
                    else if (c == ')')
                        depth--;
                    else if (depth == 0 && c == ',')
                    {
                        items.Add(code.Substring(itemStart, end - itemStart));
                        itemStart = end + 1;
                    }
                    else if (depth == 0 && !IsWordChar(code[end - 1]) && From.IsMatch(code, end))
                        break;
                }
                items.Add(code.Substring(itemStart, end - itemStart));

                for (int i = 0; i < items.Count; i++)
                    items[i] = NamedItem.Replace(items[i], m => m.Groups[1].Value + m.Groups[3].Value + " AS \"" + m.Groups[2].Value.Trim('"') + "\"" + m.Groups[4].Value);
                result.Append(string.Join(",", items));

                done = end;
                select = Select.Match(code, end);
            }
            result.Append(code, done, code.Length - done);
            return result.ToString();
        }

        private static bool IsWordChar(char c)
        {
            return char.IsLetterOrDigit(c) || c == '_';
        }

        public void Dispose()
        {
            m_connection.Dispose();
        }
    }
}
