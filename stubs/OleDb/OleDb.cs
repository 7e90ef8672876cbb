// Stands in for System.Data.OleDb with the Jet Excel provider (Microsoft.Jet.OLEDB.4.0), a Windows component that
// Mono 6.8 does not implement, for the .xls reads of ImportExclusiveStone and ExcelApp.ExcelToDataTableWithOleDb
// (compiled into MainWebsite.dll, where it wins over System.Data's types of the same names). The workbook named by
// the connection string's Data Source is read by ExcelDataReader; each sheet is a table named as Jet names it
// ("Sheet1$"), the first row gives the column names (HDR=YES) and every later row is one row of cell texts.
using System.Data.Common;
using System.Globalization;
using System.IO;
using ExcelDataReader;

namespace System.Data.OleDb
{
    public static class OleDbSchemaGuid
    {
        public static readonly Guid Tables = new Guid("c8b52229-5cf3-11ce-ade5-00aa0044773d");
    }

    public class OleDbConnection : IDisposable
    {
        private readonly string path;
        internal DataSet Sheets;

        public OleDbConnection(string connectionString)
        {
            var builder = new DbConnectionStringBuilder { ConnectionString = connectionString };
            path = (string)builder["Data Source"];
        }

        public void Open()
        {
            Sheets = new DataSet();
            using (var stream = File.OpenRead(path))
            using (var reader = ExcelReaderFactory.CreateReader(stream))
            {
                do
                {
                    DataTable sheet = Sheets.Tables.Add(reader.Name + "$");
                    for (bool header = true; reader.Read(); header = false)
                    {
                        DataRow row = header ? null : sheet.NewRow();
                        for (int i = 0; i < reader.FieldCount; i++)
                        {
                            object value = reader.GetValue(i);
                            string text = Convert.ToString(value, CultureInfo.InvariantCulture);
                            if (header)
                                sheet.Columns.Add(string.IsNullOrEmpty(text) ? "F" + (i + 1) : text);
                            else if (value != null)
                                row[i] = text;
                        }
                        if (!header)
                            sheet.Rows.Add(row);
                    }
                } while (reader.NextResult());
            }
        }

        public DataTable GetOleDbSchemaTable(Guid schema, object[] restrictions)
        {
            var tables = new DataTable();
            tables.Columns.Add("TABLE_NAME");
            foreach (DataTable sheet in Sheets.Tables)
                tables.Rows.Add(sheet.TableName);
            return tables;
        }

        public void Close() { Sheets = null; }

        public void Dispose() { Close(); }
    }

    public class OleDbCommand
    {
        public OleDbConnection Connection { get; set; }
        public CommandType CommandType { get; set; }
        public string CommandText { get; set; }
    }

    public class OleDbDataAdapter
    {
        private readonly OleDbCommand command;

        public OleDbDataAdapter() { }

        public OleDbDataAdapter(string selectCommandText, OleDbConnection connection)
            : this(new OleDbCommand { CommandText = selectCommandText, Connection = connection }) { }

        public OleDbDataAdapter(OleDbCommand selectCommand) { command = selectCommand; }

        // Reads the sheet named in "SELECT * FROM [Sheet1$]" into the table.
        public int Fill(DataTable dataTable)
        {
            string text = command.CommandText;
            int start = text.IndexOf('[') + 1;
            DataTable sheet = command.Connection.Sheets.Tables[text.Substring(start, text.IndexOf(']', start) - start)];
            if (sheet == null)
                throw new InvalidOperationException("The sheet of \"" + text + "\" is not in the workbook.");
            foreach (DataColumn column in sheet.Columns)
                if (!dataTable.Columns.Contains(column.ColumnName))
                    dataTable.Columns.Add(column.ColumnName);
            foreach (DataRow row in sheet.Rows)
                dataTable.Rows.Add(row.ItemArray);
            return sheet.Rows.Count;
        }

        public int Fill(DataSet dataSet, string srcTable)
        {
            DataTable table = dataSet.Tables[srcTable] ?? dataSet.Tables.Add(srcTable);
            return Fill(table);
        }
    }
}
