// Stand-in for System.Data.SqlServerCe (SQL Server Compact), which is Windows-only native code
// and cannot load here. It holds only the members that src/util/SqlCommand.cs calls and hands
// each one to PostgreSQL through Npgsql. The .sdf file named by "Data Source" picks the database
// (crcsDB.sdf -> crcsDB); PGHOST, PGPORT and PGUSER give the server, which stubs/run points at
// this machine.
using System.IO;
using Npgsql;

namespace System.Data.SqlServerCe
{
    public class SqlCeConnection
    {
        internal readonly NpgsqlConnection connection;

        public SqlCeConnection(string connectionString)
        {
            // Unlike SqlCeConnection, which parses keyword=value pairs, this keeps everything
            // after the first '=', so only a lone Data Source keyword works. For example, "Data
            // Source=C:\db\crcsDB.sdf" becomes the database crcsDB, because backslashes are turned
            // into '/' first.
            string source = connectionString.Substring(connectionString.IndexOf('=') + 1);
            NpgsqlConnectionStringBuilder builder = new NpgsqlConnectionStringBuilder();
            builder.Host = Environment.GetEnvironmentVariable("PGHOST") ?? "127.0.0.1";
            builder.Port = int.Parse(Environment.GetEnvironmentVariable("PGPORT") ?? "5432");
            builder.Username = Environment.GetEnvironmentVariable("PGUSER") ?? "postgres";
            builder.Database = Path.GetFileNameWithoutExtension(source.Replace('\\', '/'));
            connection = new NpgsqlConnection(builder.ConnectionString);
        }

        public void Open()
        {
            connection.Open();
        }

        public void Close()
        {
            connection.Close();
        }
    }

    public class SqlCeCommand : IDisposable
    {
        internal readonly NpgsqlCommand command;

        public SqlCeCommand(string commandText, SqlCeConnection connection)
        {
            command = new NpgsqlCommand(commandText, connection.connection);
        }

        /// <summary>
        /// Gives Npgsql's parameter collection, not a SqlCeParameterCollection.
        /// </summary>
        public NpgsqlParameterCollection Parameters
        {
            get { return command.Parameters; }
        }

        public int ExecuteNonQuery()
        {
            return command.ExecuteNonQuery();
        }

        public object ExecuteScalar()
        {
            return command.ExecuteScalar();
        }

        public SqlCeDataReader ExecuteReader()
        {
            return new SqlCeDataReader(command.ExecuteReader());
        }

        public void Dispose()
        {
            command.Dispose();
        }
    }

    public class SqlCeDataReader
    {
        private readonly NpgsqlDataReader reader;

        internal SqlCeDataReader(NpgsqlDataReader reader)
        {
            this.reader = reader;
        }

        public object this[string name]
        {
            get { return reader[name]; }
        }

        public bool Read()
        {
            return reader.Read();
        }

        public void Close()
        {
            reader.Close();
        }
    }

    public class SqlCeDataAdapter : IDisposable
    {
        public SqlCeDataAdapter(SqlCeCommand selectCommand)
        {
            SelectCommand = selectCommand;
        }

        public SqlCeCommand SelectCommand { get; set; }

        public int Fill(DataTable dataTable)
        {
            using (NpgsqlDataAdapter adapter = new NpgsqlDataAdapter(SelectCommand.command))
            {
                return adapter.Fill(dataTable);
            }
        }

        public void Dispose()
        {
        }
    }
}
