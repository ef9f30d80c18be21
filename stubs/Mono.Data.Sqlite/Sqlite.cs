// Stand-in for Mono's ADO.NET SQLite provider (Mono.Data.Sqlite), which NuGet does not serve:
// the members the app calls, handing on to Microsoft.Data.Sqlite.
using System.Data.Common;
using System.IO;
using System.Linq;

namespace Mono.Data.Sqlite
{
    public class SqliteConnection : Microsoft.Data.Sqlite.SqliteConnection
    {
        public SqliteConnection() { }

        public SqliteConnection(string connectionString) : base(connectionString) { }

        /// <summary>
        /// Keeps Data Source only: Mono's keys New, Compress, Synchronous and Version are refused by
        /// Microsoft.Data.Sqlite. Pooling is off, so each connection opens fresh as Mono's does.
        /// </summary>
        public override string ConnectionString
        {
            get => base.ConnectionString;
            set
            {
                var given = new DbConnectionStringBuilder { ConnectionString = value ?? "" };
                var source = given.Keys.Cast<string>().FirstOrDefault(k => k.Trim().ToLowerInvariant() == "data source");
                base.ConnectionString = (source == null ? "" : "Data Source=" + ((string)given[source]).Trim() + ";") + "Pooling=False";
            }
        }

        public static void CreateFile(string databaseFileName)
        {
            File.Create(databaseFileName).Dispose();
        }

        public new SqliteCommand CreateCommand()
        {
            return new SqliteCommand(this);
        }
    }

    public class SqliteCommand : Microsoft.Data.Sqlite.SqliteCommand
    {
        public SqliteCommand(SqliteConnection connection)
        {
            Connection = connection;
        }

        public SqliteCommand(string commandText, SqliteConnection connection) : base(commandText, connection) { }
    }

    public class SqliteDataAdapter : DbDataAdapter
    {
        public SqliteDataAdapter(SqliteCommand selectCommand)
        {
            SelectCommand = selectCommand;
        }

        public SqliteDataAdapter(string commandText, SqliteConnection connection) : this(new SqliteCommand(commandText, connection)) { }

        public new SqliteCommand SelectCommand
        {
            get => (SqliteCommand)base.SelectCommand;
            set => base.SelectCommand = value;
        }
    }

    public class SqliteCommandBuilder
    {
        public SqliteCommandBuilder(SqliteDataAdapter adapter) { }
    }
}
