// Stand-in for the maker's alphaFrameWork framework, which can't be had: the data layer, over
// SQLite through Mono.Data.Sqlite. The database file comes from setting "database" (default
// automation.db); a new file gets its tables from schema.sql in the program's folder.
using System;
using System.Data;
using System.IO;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace alphaFrameWork
{
    public class datalayer
    {
        /// <summary>
        /// Dates are kept and compared as 'yyyy-MM-dd HH:mm:ss' text.
        /// </summary>
        public string dateMark()
        {
            return "'";
        }

        /// <summary>
        /// True when a row changed, false on an error; img is bound to @img. The last two
        /// arguments, which callers pass as "", are not used by the stand-in.
        /// </summary>
        public bool ExecuteNonQuery(string sql, byte[] img = null, string reserved1 = "", string reserved2 = "")
        {
            return ExecuteNonQuery(sql, new object[0], img);
        }

        /// <summary>
        /// Runs sql with values bound to @p0, @p1, ...
        /// </summary>
        public bool ExecuteNonQuery(string sql, object[] values)
        {
            return ExecuteNonQuery(sql, values, null);
        }

        public DataTable ReadDataTable(string sql, string reserved1 = "", string reserved2 = "")
        {
            return ReadDataTable(sql, new object[0]);
        }

        /// <summary>
        /// Reads sql with values bound to @p0, @p1, ...
        /// </summary>
        public DataTable ReadDataTable(string sql, object[] values)
        {
            DataTable table = new DataTable();
            using (SqliteConnection connection = Open())
            using (SqliteCommand command = Command(connection, sql, values, null))
            using (SqliteDataAdapter adapter = new SqliteDataAdapter(command))
                adapter.Fill(table);
            return table;
        }

        /// <summary>
        /// First column of the first row, "" when there is none.
        /// </summary>
        public string ReadDataCol(string sql, string reserved1, string reserved2)
        {
            DataTable table = ReadDataTable(sql);
            return table.Rows.Count > 0 ? table.Rows[0][0].ToString() : "";
        }

        private bool ExecuteNonQuery(string sql, object[] values, byte[] img)
        {
            try
            {
                using (SqliteConnection connection = Open())
                using (SqliteCommand command = Command(connection, sql, values, img))
                    return command.ExecuteNonQuery() > 0;
            }
            catch
            {
                return false;
            }
        }

        private static SqliteCommand Command(SqliteConnection connection, string sql, object[] values, byte[] img)
        {
            SqliteCommand command = new SqliteCommand(Limit(sql), connection);
            for (int i = 0; i < values.Length; i++)
                command.Parameters.AddWithValue("@p" + i, values[i]);
            if (img != null)
                command.Parameters.Add("@img", DbType.Binary).Value = img;
            return command;
        }

        private static SqliteConnection Open()
        {
            string file = AlphaFramework.Setting("database", "automation.db");
            bool isNew = !File.Exists(file);
            SqliteConnection connection = new SqliteConnection("Data Source=" + file);
            connection.Open();
            if (isNew)
                using (SqliteCommand command = new SqliteCommand(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "schema.sql")), connection))
                    command.ExecuteNonQuery();
            return connection;
        }

        /// <summary>
        /// T-SQL's "SELECT Top N ..." runs as SQLite's "SELECT ... LIMIT N": the limit goes to the
        /// end of the same query, which for a sub-query is its closing parenthesis.
        /// </summary>
        private static string Limit(string sql)
        {
            Regex top = new Regex(@"\bSELECT\s+Top\s+(\d+)\s", RegexOptions.IgnoreCase);
            for (Match m = top.Match(sql); m.Success; m = top.Match(sql))
            {
                Group count = m.Groups[1];
                sql = sql.Remove(m.Index + 6, count.Index + count.Length - m.Index - 6);
                int end = m.Index + 6, depth = 0;
                bool quoted = false;
                for (; end < sql.Length; end++)
                {
                    char c = sql[end];
                    if (c == '\'') quoted = !quoted;
                    else if (!quoted && c == '(') depth++;
                    else if (!quoted && c == ')' && depth-- == 0) break;
                }
                sql = sql.Insert(end, " LIMIT " + count.Value + " ");
            }
            return sql;
        }
    }
}
