// Stand-in for the Jet and SQLOLEDB OLE DB providers, which Mono lacks ("OleDb is not
// implemented"): only the System.Data.OleDb members the forms call, compiled into the program so
// they take the place of Mono's. By provider:
// - Jet with a database file: the file is a SQLite database standing in for the Access file, opened
//   through the SQLite3 ODBC driver; a database password is ignored; BLOB columns come back as byte[].
// - Jet with Excel 8.0: the real .xls, read with ExcelDataReader. Sheets are named <sheet>$; HDR=Yes
//   takes the column names from the first row, HDR=No names them F1, F2, ...; values are text
//   (IMEX=1).
// - SQLOLEDB: ODBC data source <Initial Catalog>, as the SQL Server stand-in.
// Schema rows carry TABLE_NAME at index 2 and COLUMN_NAME at index 3, as OLE DB's do.
using System.Collections.Generic;
using System.Data.Common;
using System.Data.Odbc;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using ExcelDataReader;

namespace System.Data.OleDb
{
    public static class OleDbSchemaGuid
    {
        public static readonly Guid Tables = new Guid("c8b52229-5cf3-11ce-ade5-00aa0044773d");
        public static readonly Guid Columns = new Guid("c8b52214-5cf3-11ce-ade5-00aa0044773d");
    }

    public class OleDbConnection : IDisposable
    {
        internal OdbcConnection Odbc;
        internal DataSet Excel;

        public OleDbConnection()
        {
        }

        public OleDbConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public string ConnectionString { get; set; }

        public ConnectionState State
        {
            get { return Odbc != null ? Odbc.State : Excel != null ? ConnectionState.Open : ConnectionState.Closed; }
        }

        public void Open()
        {
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
            builder.ConnectionString = ConnectionString;
            string provider = Value(builder, "Provider");
            string source = Value(builder, "Data Source");
            string properties = Value(builder, "Extended Properties");
            if (provider.Equals("SQLOLEDB", StringComparison.OrdinalIgnoreCase))
            {
                Odbc = new OdbcConnection("DSN=" + Value(builder, "Initial Catalog"));
                Odbc.Open();
                return;
            }
            // The managed check follows MONO_IOMAP; the native driver gets the mapped full path.
            if (!File.Exists(source))
            {
                throw new FileNotFoundException(string.Format("Could not find file '{0}'.", source));
            }
            source = Path.GetFullPath(source);
            if (properties.StartsWith("Excel", StringComparison.OrdinalIgnoreCase))
            {
                Excel = ReadExcel(source, properties.IndexOf("HDR=No", StringComparison.OrdinalIgnoreCase) < 0);
            }
            else
            {
                Odbc = new OdbcConnection("Driver=SQLite3;Database=" + source);
                Odbc.Open();
            }
        }

        private static string Value(DbConnectionStringBuilder builder, string key)
        {
            object value;
            return builder.TryGetValue(key, out value) ? value.ToString() : "";
        }

        private static DataSet ReadExcel(string file, bool header)
        {
            DataSet sheets = new DataSet();
            using (FileStream stream = File.OpenRead(file))
            using (IExcelDataReader reader = ExcelReaderFactory.CreateBinaryReader(stream))
            {
                do
                {
                    DataTable sheet = sheets.Tables.Add(reader.Name + "$");
                    bool first = true;
                    while (reader.Read())
                    {
                        while (sheet.Columns.Count < reader.FieldCount)
                        {
                            string name = string.Format("F{0}", sheet.Columns.Count + 1);
                            if (first && header && reader.GetValue(sheet.Columns.Count) != null)
                            {
                                name = reader.GetValue(sheet.Columns.Count).ToString();
                            }
                            sheet.Columns.Add(name, typeof(string));
                        }
                        if (!(first && header))
                        {
                            DataRow row = sheet.NewRow();
                            for (int i = 0; i < reader.FieldCount; i++)
                            {
                                object value = reader.GetValue(i);
                                row[i] = value == null ? (object)DBNull.Value : Convert.ToString(value, Globalization.CultureInfo.InvariantCulture);
                            }
                            sheet.Rows.Add(row);
                        }
                        first = false;
                    }
                }
                while (reader.NextResult());
            }
            return sheets;
        }

        public DataTable GetOleDbSchemaTable(Guid schema, object[] restrictions)
        {
            // Only the first four schema columns are built, where OLE DB's schema rowsets carry
            // further ones such as DESCRIPTION.
            DataTable table = new DataTable();
            table.Columns.Add("TABLE_CATALOG");
            table.Columns.Add("TABLE_SCHEMA");
            table.Columns.Add("TABLE_NAME");
            table.Columns.Add(schema == OleDbSchemaGuid.Tables ? "TABLE_TYPE" : "COLUMN_NAME");
            if (schema == OleDbSchemaGuid.Tables)
            {
                // Restrictions are ignored for the table list and every row is typed TABLE, unlike
                // OLE DB, which filters by the restrictions and reports views and system tables
                // with their own types.
                foreach (string name in TableNames())
                {
                    table.Rows.Add(null, null, name, "TABLE");
                }
            }
            else
            {
                // Only the table-name restriction is read, and it must be present: a null
                // restrictions array or a null third entry throws here, whereas OLE DB treats a
                // null restriction as no filter and lists the columns of every table.
                string tableName = restrictions[2].ToString();
                foreach (string name in ColumnNames(tableName))
                {
                    table.Rows.Add(null, null, tableName, name);
                }
            }
            return table;
        }

        private string[] TableNames()
        {
            if (Excel != null)
            {
                return Excel.Tables.Cast<DataTable>().Select(t => t.TableName).ToArray();
            }
            return Column(Query("SELECT name FROM sqlite_master WHERE type = 'table' AND name NOT LIKE 'sqlite%' ORDER BY name"), "name");
        }

        private string[] ColumnNames(string tableName)
        {
            if (Excel != null)
            {
                return Excel.Tables[tableName].Columns.Cast<DataColumn>().Select(c => c.ColumnName).ToArray();
            }
            return Column(Query(string.Format("PRAGMA table_info([{0}])", tableName.Replace("]", "]]"))), "name");
        }

        private DataTable Query(string sql)
        {
            DataTable result = new DataTable();
            using (OdbcDataAdapter adapter = new OdbcDataAdapter(sql, Odbc))
            {
                adapter.Fill(result);
            }
            return result;
        }

        private static string[] Column(DataTable table, string column)
        {
            return table.Rows.Cast<DataRow>().Select(r => r[column].ToString()).ToArray();
        }

        public void Close()
        {
            if (Odbc != null)
            {
                Odbc.Close();
            }
            Excel = null;
        }

        public void Dispose()
        {
            Close();
        }
    }

    public class OleDbCommand
    {
        public OleDbConnection Connection { get; set; }
        public CommandType CommandType { get; set; }
        public string CommandText { get; set; }

        public int ExecuteNonQuery()
        {
            // CommandType is ignored and the text always runs as plain SQL, unlike OleDbCommand,
            // which treats StoredProcedure and TableDirect commands differently.
            using (OdbcCommand command = new OdbcCommand(CommandText, Connection.Odbc))
            {
                return command.ExecuteNonQuery();
            }
        }
    }

    public class OleDbDataAdapter : IDisposable
    {
        public OleDbCommand SelectCommand { get; set; }
        public OleDbCommand InsertCommand { get; set; }
        public OleDbCommand UpdateCommand { get; set; }
        public OleDbCommand DeleteCommand { get; set; }

        public int Fill(DataSet dataSet)
        {
            OleDbConnection connection = SelectCommand.Connection;
            if (connection.Excel != null)
            {
                // SELECT * FROM [<sheet>$]
                string text = SelectCommand.CommandText;
                // Only the text between the first [ and the first ] is used, so a column list,
                // WHERE or ORDER BY in the query is dropped, where Jet would apply them to the
                // sheet.
                int start = text.IndexOf('[') + 1;
                DataTable sheet = connection.Excel.Tables[text.Substring(start, text.IndexOf(']') - start)].Copy();
                sheet.TableName = "Table";
                dataSet.Tables.Add(sheet);
                return sheet.Rows.Count;
            }
            int rows;
            using (OdbcDataAdapter adapter = new OdbcDataAdapter(SelectCommand.CommandText, connection.Odbc))
            {
                rows = adapter.Fill(dataSet);
            }
            foreach (DataTable table in dataSet.Tables)
            {
                Blobs(table);
            }
            return rows;
        }

        /// <summary>
        /// The SQLite ODBC driver hands BLOB values over as text X'&lt;hex&gt;', where Jet gives an
        /// OLE Object column as byte[]: a text column whose values all have that form becomes one.
        /// </summary>
        private static void Blobs(DataTable table)
        {
            foreach (DataColumn column in new List<DataColumn>(table.Columns.Cast<DataColumn>()))
            {
                List<string> values = table.Rows.Cast<DataRow>().Where(r => !r.IsNull(column)).Select(r => r[column].ToString()).ToList();
                if (column.DataType != typeof(string) || values.Count == 0 || !values.All(v => Regex.IsMatch(v, "^X'([0-9A-Fa-f]{2})*'$")))
                {
                    continue;
                }
                DataColumn bytes = table.Columns.Add(column.ColumnName + "$blob", typeof(byte[]));
                foreach (DataRow row in table.Rows)
                {
                    if (!row.IsNull(column))
                    {
                        string hex = row[column].ToString();
                        byte[] data = new byte[(hex.Length - 3) / 2];
                        for (int i = 0; i < data.Length; i++)
                        {
                            data[i] = Convert.ToByte(hex.Substring(2 + 2 * i, 2), 16);
                        }
                        row[bytes] = data;
                    }
                }
                int ordinal = column.Ordinal;
                string name = column.ColumnName;
                table.Columns.Remove(column);
                bytes.ColumnName = name;
                bytes.SetOrdinal(ordinal);
            }
            table.AcceptChanges();
        }

        public void Dispose()
        {
        }
    }
}
