// Stand-in for the maker's CliBase library, which no registry serves. It holds only the members
// that the ElroNor classes call, written from those callers: the current user, the connection
// strings, the SQL literal helpers and the notification event.
using System;
using System.Globalization;
using MySql.Data.MySqlClient;

namespace CliBase
{
    /// <summary>
    /// The signed-in user. operadorID is written into the operador columns.
    /// </summary>
    public class System_Users
    {
        public string operadorID { get; set; }

        public System_Users(string operadorID)
        {
            this.operadorID = operadorID;
        }
    }

    /// <summary>
    /// Hands a reported message to the caller's handler.
    /// </summary>
    public delegate void NotifyEventHandler(object sender, EventArgs e, string message);

    /// <summary>
    /// Connection strings. The server, port and credentials come from the environment variable
    /// CLIBASE_SERVER (a connection string without a database); the argument names the database.
    /// </summary>
    public class DbManager
    {
        public string ConString(string database)
        {
            MySqlConnectionStringBuilder builder = new MySqlConnectionStringBuilder(
                Environment.GetEnvironmentVariable("CLIBASE_SERVER") ?? "");
            builder.Database = database;
            return builder.ConnectionString;
        }

        public string ConnectionString(string database)
        {
            return ConString(database);
        }
    }

    /// <summary>
    /// Texts for the user and literals for SQL text.
    /// </summary>
    public class CommonData
    {
        /// <summary>
        /// Texts are "Portuguese@@English": Portuguese for a pt UI culture, English otherwise.
        /// </summary>
        public string Translate(string text)
        {
            string[] parts = text.Split(new[] { "@@" }, StringSplitOptions.None);
            if (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "pt" || parts.Length < 2)
                return parts[0];
            return parts[1];
        }

        public string MAKESQL(string value)
        {
            return value == null ? "NULL" : "'" + MySqlHelper.EscapeString(value) + "'";
        }

        public string MAKEDATE(DateTime value)
        {
            return "'" + value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) + "'";
        }

        public string MAKETIME(DateTime value)
        {
            return "'" + value.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
        }

        public string MAJNUM(double value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        public bool IsNull(object value)
        {
            return value == null || value is DBNull;
        }
    }

    /// <summary>
    /// Base of every data-access class: the current user, dbm, cd and error reporting.
    /// </summary>
    public class CliBaseNET : IDisposable
    {
        protected System_Users _cUser;
        protected readonly DbManager dbm = new DbManager();
        protected readonly CommonData cd = new CommonData();

        protected System_Users cUser
        {
            get { return _cUser; }
            set { _cUser = value; }
        }

        /// <summary>
        /// Raised with the message of every error that a call reports.
        /// </summary>
        public event NotifyEventHandler Notify;

        protected void OnNotify(EventArgs e, string message)
        {
            NotifyEventHandler handler = Notify;
            if (handler != null) handler(this, e, message);
        }

        protected void Notification(string message)
        {
            OnNotify(EventArgs.Empty, message);
        }

        /// <summary>
        /// Holds no resources, so the object's values stay as they are.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
