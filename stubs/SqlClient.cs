// Stand-in for SQL Server (System.Data.SqlClient), which can't be had on these machines: only the
// members the Import form calls, compiled into the program. Database X (Database= or Initial
// Catalog=) is ODBC data source X; @name parameters are passed as ? in order of appearance, and
// SELECT TOP n ... runs as ... LIMIT n. Server name and credentials are not checked: sign-in is not
// rebuilt.
using System.Collections.Generic;
using System.Data.Common;
using System.Data.Odbc;
using System.Text.RegularExpressions;

namespace System.Data.SqlClient
{
    public class SqlConnection : IDisposable
    {
        internal readonly OdbcConnection Odbc;

        public SqlConnection(string connectionString)
        {
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
            builder.ConnectionString = connectionString;
            object database;
            if (!builder.TryGetValue("Database", out database))
            {
                builder.TryGetValue("Initial Catalog", out database);
            }
            Odbc = new OdbcConnection("DSN=" + database);
        }

        public ConnectionState State
        {
            get { return Odbc.State; }
        }

        public void Open()
        {
            Odbc.Open();
        }

        public void Close()
        {
            Odbc.Close();
        }

        public void Dispose()
        {
            Odbc.Dispose();
        }
    }

    public class SqlParameterCollection
    {
        internal readonly Dictionary<string, object> Values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Returns nothing, where SqlParameterCollection.AddWithValue returns the new SqlParameter,
        /// and a repeated name replaces the earlier value instead of adding a second parameter.
        /// </summary>
        public void AddWithValue(string parameterName, object value)
        {
            Values[parameterName] = value;
        }
    }

    public class SqlCommand
    {
        public SqlCommand()
        {
            Parameters = new SqlParameterCollection();
        }

        public SqlConnection Connection { get; set; }
        public CommandType CommandType { get; set; }
        public string CommandText { get; set; }
        public SqlParameterCollection Parameters { get; private set; }

        public int ExecuteNonQuery()
        {
            using (OdbcCommand command = ToOdbc())
            {
                return command.ExecuteNonQuery();
            }
        }

        internal OdbcCommand ToOdbc()
        {
            // CommandType is ignored and the text always runs as SQL, where SqlCommand would call
            // a stored procedure for CommandType.StoredProcedure.
            OdbcCommand command = new OdbcCommand();
            command.Connection = Connection.Odbc;
            string sql = Regex.Replace(CommandText, @"^\s*SELECT\s+TOP\s+(\d+)\s+(.*?)\s*$", "SELECT $2 LIMIT $1", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            // Quoted literals are matched too, so an @ inside a value is left alone.
            command.CommandText = Regex.Replace(sql, @"'(?:[^']|'')*'|@\w+", delegate (Match m)
            {
                if (m.Value[0] == '\'')
                {
                    return m.Value;
                }
                command.Parameters.AddWithValue(m.Value, Parameters.Values[m.Value]);
                return "?";
            });
            return command;
        }
    }

    public class SqlDataAdapter : IDisposable
    {
        public SqlDataAdapter()
        {
        }

        public SqlDataAdapter(string selectCommandText, SqlConnection selectConnection)
        {
            SelectCommand = new SqlCommand();
            SelectCommand.CommandText = selectCommandText;
            SelectCommand.Connection = selectConnection;
        }

        public SqlCommand SelectCommand { get; set; }
        public SqlCommand InsertCommand { get; set; }
        public SqlCommand UpdateCommand { get; set; }

        public int Fill(DataSet dataSet)
        {
            using (OdbcCommand command = SelectCommand.ToOdbc())
            using (OdbcDataAdapter adapter = new OdbcDataAdapter(command))
            {
                return adapter.Fill(dataSet);
            }
        }

        public DataTable FillSchema(DataTable dataTable, SchemaType schemaType)
        {
            using (OdbcCommand command = SelectCommand.ToOdbc())
            using (OdbcDataAdapter adapter = new OdbcDataAdapter(command))
            {
                return adapter.FillSchema(dataTable, schemaType);
            }
        }

        public void Dispose()
        {
        }
    }
}
