// Stand-in for the Jet OLE DB provider (Microsoft.Jet.OLEDB.4.0), which exists only on Windows;
// Mono's own System.Data.OleDb is an empty shell. It holds only the members the program calls and
// hands the work on to SQLite through Mono.Data.Sqlite: the file named by "Data Source=" is opened
// as an SQLite database, "?" markers are bound in the order the parameters were added, and every
// SQLite error is thrown as an OleDbException.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.OleDb {
    /// <summary>
    /// An error reported by the database.
    /// </summary>
    public class OleDbException : Exception {
        public OleDbException(string message, Exception inner) : base(message, inner) {
        }
    }

    /// <summary>
    /// A connection to the database file named by "Data Source=" in the connection string.
    /// </summary>
    public class OleDbConnection {
        private string m_strFile = "";
        private SqliteConnection m_connection = null;

        public OleDbConnection(string connectionString) {
            foreach (string part in connectionString.Split(';')) {
                string[] pair = part.Split(new char[] { '=' }, 2);
                if (pair.Length == 2 && pair[0].Trim().Equals("Data Source", StringComparison.OrdinalIgnoreCase)) {
                    m_strFile = pair[1].Trim();
                }
            }
        }

        /// <summary>
        /// A missing file fails here, as Jet does, instead of being created empty.
        /// </summary>
        public void Open() {
            if (!File.Exists(m_strFile)) {
                throw new OleDbException("Could not find file '" + Path.GetFullPath(m_strFile) + "'.", null);
            }
            try {
                m_connection = new SqliteConnection("Data Source=" + m_strFile + ";FailIfMissing=True");
                m_connection.Open();
            } catch (SqliteException exp) {
                throw new OleDbException(exp.Message, exp);
            }
        }

        public void Close() {
            if (m_connection != null) {
                m_connection.Close();
                m_connection = null;
            }
        }

        internal SqliteConnection Connection {
            get {
                return m_connection;
            }
        }
    }

    public class OleDbParameter {
        internal string name;
        internal object value;

        public OleDbParameter(string name, object value) {
            this.name = name;
            this.value = value;
        }
    }

    /// <summary>
    /// Parameters in the order they were added; that order binds them to the "?" markers.
    /// </summary>
    public class OleDbParameterCollection {
        internal List<OleDbParameter> items = new List<OleDbParameter>();

        public OleDbParameter Add(OleDbParameter parameter) {
            items.Add(parameter);
            return parameter;
        }

        public OleDbParameter AddWithValue(string parameterName, object value) {
            return Add(new OleDbParameter(parameterName, value));
        }
    }

    public class OleDbCommand {
        private string m_strText;
        private OleDbConnection m_connection;
        private OleDbParameterCollection m_parameters = new OleDbParameterCollection();

        public OleDbCommand(string cmdText) : this(cmdText, null) {
        }

        public OleDbCommand(string cmdText, OleDbConnection connection) {
            m_strText = cmdText;
            m_connection = connection;
        }

        public OleDbConnection Connection {
            get {
                return m_connection;
            }
            set {
                m_connection = value;
            }
        }

        public OleDbParameterCollection Parameters {
            get {
                return m_parameters;
            }
        }

        public int ExecuteNonQuery() {
            try {
                using (SqliteCommand command = CreateSqliteCommand()) {
                    return command.ExecuteNonQuery();
                }
            } catch (SqliteException exp) {
                throw new OleDbException(exp.Message, exp);
            }
        }

        /// <summary>
        /// The parameters go in without names, so SQLite binds them to the "?" markers by position.
        /// </summary>
        internal SqliteCommand CreateSqliteCommand() {
            if (m_connection == null || m_connection.Connection == null) {
                throw new InvalidOperationException("The command has no open connection.");
            }
            SqliteCommand command = new SqliteCommand(m_strText, m_connection.Connection);
            foreach (OleDbParameter parameter in m_parameters.items) {
                SqliteParameter sqliteParameter = new SqliteParameter();
                sqliteParameter.Value = parameter.value;
                command.Parameters.Add(sqliteParameter);
            }
            return command;
        }
    }

    public class OleDbDataAdapter {
        private OleDbCommand m_selectCommand;

        public OleDbDataAdapter(string selectCommandText, OleDbConnection selectConnection)
            : this(new OleDbCommand(selectCommandText, selectConnection)) {
        }

        public OleDbDataAdapter(OleDbCommand selectCommand) {
            m_selectCommand = selectCommand;
        }

        public OleDbCommand SelectCommand {
            get {
                return m_selectCommand;
            }
        }

        public int Fill(DataSet dataSet, string srcTable) {
            try {
                using (SqliteCommand command = m_selectCommand.CreateSqliteCommand())
                using (SqliteDataAdapter adapter = new SqliteDataAdapter(command)) {
                    return adapter.Fill(dataSet, srcTable);
                }
            } catch (SqliteException exp) {
                throw new OleDbException(exp.Message, exp);
            }
        }
    }
}
