namespace MainProject.Libs
{
    using System;
    using System.Data.SQLite;
    using System.IO;
    using System.Text.RegularExpressions;

    /// <summary>
    /// One connection to a SQLite database file. The processing tasks share one instance, so each
    /// call holds its lock.
    /// </summary>
    public class cSQLite
    {
        private readonly object locker = new object();

        private SQLiteConnection connection = null;

        /// <summary>
        /// Opens the database file, closing the connection held before, and adds the functions
        /// that the search uses: REGEXP and GetFileNameWithoutExt.
        /// </summary>
        public void Connect(string file, bool readOnly)
        {
            lock (locker)
            {
                Close();
                connection = new SQLiteConnection(new SQLiteConnectionStringBuilder { DataSource = file, ReadOnly = readOnly }.ToString());
                connection.Open();
                connection.BindFunction(new SQLiteFunctionAttribute("REGEXP", 2, FunctionType.Scalar), new RegExp());
                connection.BindFunction(new SQLiteFunctionAttribute("GetFileNameWithoutExt", 1, FunctionType.Scalar), new FileNameWithoutExt());
            }
        }

        public void Close()
        {
            lock (locker)
            {
                if (connection != null) connection.Dispose();
                connection = null;
            }
        }

        public void Execute(string sql, SQLiteParameter[] parameters)
        {
            lock (locker)
            {
                using (SQLiteCommand command = NewCommand(sql, parameters))
                {
                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// The first value as a number; an INSERT, which gives no row, gives the id of the row it
        /// inserted.
        /// </summary>
        public long GetScalarLong(string sql, SQLiteParameter[] parameters)
        {
            lock (locker)
            {
                using (SQLiteCommand command = NewCommand(sql, parameters))
                {
                    object value = command.ExecuteScalar();
                    if (value == null && sql.TrimStart().StartsWith("INSERT", StringComparison.OrdinalIgnoreCase)) return connection.LastInsertRowId;
                    return value == null || value is DBNull ? 0 : Convert.ToInt64(value);
                }
            }
        }

        /// <summary>
        /// The first value as text, empty when there is none.
        /// </summary>
        public string GetScalarStr(string sql, SQLiteParameter[] parameters)
        {
            lock (locker)
            {
                using (SQLiteCommand command = NewCommand(sql, parameters))
                {
                    object value = command.ExecuteScalar();
                    return value == null || value is DBNull ? string.Empty : value.ToString();
                }
            }
        }

        /// <summary>
        /// Sets reader to the rows of the query and returns it for the caller's using.
        /// </summary>
        public IDisposable GetReader(string sql, ref SQLiteDataReader reader, SQLiteParameter[] parameters)
        {
            lock (locker)
            {
                reader = NewCommand(sql, parameters).ExecuteReader();
                return reader;
            }
        }

        private SQLiteCommand NewCommand(string sql, SQLiteParameter[] parameters)
        {
            SQLiteCommand command = new SQLiteCommand(sql, connection);
            command.Parameters.AddRange(parameters);
            return command;
        }

        /// <summary>
        /// "value REGEXP pattern", which SQLite calls as regexp(pattern, value); a NULL value does
        /// not match.
        /// </summary>
        private class RegExp : SQLiteFunction
        {
            public override object Invoke(object[] args)
            {
                return args[1] != null && !(args[1] is DBNull) && Regex.IsMatch(Convert.ToString(args[1]), Convert.ToString(args[0]));
            }
        }

        private class FileNameWithoutExt : SQLiteFunction
        {
            public override object Invoke(object[] args)
            {
                return args[0] is DBNull ? null : Path.GetFileNameWithoutExtension(Convert.ToString(args[0]));
            }
        }
    }
}
