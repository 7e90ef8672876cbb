// Writes DataTables to .xlsx files (EPPlus) for download links and mail attachments. Each export
// saves into the folder it is given and returns the bare file name; callers add the folder.
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using OfficeOpenXml;
using OfficeOpenXml.Style;

namespace MainWebsite
{
    public class MainExcelExport
    {
        // Headers are the captions of Dt's columns, in order. The file is FileName.xlsx and an
        // older file of that name is replaced (callers link to the fixed name).
        public string CommonExcelExport(DirectoryInfo Dir, DataTable Dt, string[] Headers, string FileName)
        {
            using (ExcelPackage Pkg = new ExcelPackage())
            {
                WriteSheet(Pkg, FileName, Dt, CaptionList(Dt, Headers), null, null, false);
                return Save(Pkg, Dir, FileName);
            }
        }

        // Same layout for the BN/JA portal distribution sheet, named after TableName.
        public string BnJaExcelExport(DirectoryInfo Dir, DataTable Dt, string[] Headers, string TableName)
        {
            using (ExcelPackage Pkg = new ExcelPackage())
            {
                WriteSheet(Pkg, TableName, Dt, CaptionList(Dt, Headers), null, null, false);
                return Save(Pkg, Dir, TableName);
            }
        }

        // Copy of an uploaded stock sheet: values are written as the text that was imported so
        // the copy reads back the same way, and the company it belongs to is kept in the
        // workbook's custom properties (COMP_SEQ).
        public string CommonExcelExportForImportStockCopy(DirectoryInfo Dir, DataTable Dt, string[] Headers, string FileName, string CompanyId)
        {
            using (ExcelPackage Pkg = new ExcelPackage())
            {
                WriteSheet(Pkg, FileName, Dt, CaptionList(Dt, Headers), null, null, true);
                Pkg.Workbook.Properties.SetCustomPropertyValue("COMP_SEQ", CompanyId ?? "");
                return Save(Pkg, Dir, FileName);
            }
        }

        // ColumnDt rows (COLUMN_NAME, CAPTION) choose and order the columns. Rows are grouped
        // under a title row per value of GroupColumn (the report's group-by column). ReportName
        // names the sheet and starts the file name; Title, when given, heads the sheet.
        public string GeneratePerfomaWebExcel(DirectoryInfo Dir, DataTable Dt, DataTable ColumnDt, string GroupColumn, string Title, string ReportName)
        {
            if (Dt == null || Dt.Rows.Count == 0) { return string.Empty; }
            string Name = string.IsNullOrEmpty(ReportName) ? "Report" : ReportName;
            using (ExcelPackage Pkg = new ExcelPackage())
            {
                WriteSheet(Pkg, Name, Dt, CaptionList(Dt, ColumnDt), Title, GroupColumn, false);
                return Save(Pkg, Dir, UniqueName(Name));
            }
        }

        // Stock export: ColumnDt rows (COLUMN_NAME, CAPTION) choose and order the columns;
        // GroupColumn (PAIR_SEQ, QUOTE_DATE, TREND, ...) groups the rows under a title row per
        // value; FilePrefix starts the file name and SheetName (a page name such as CART_LIST)
        // names the sheet, each falling back to the other and then to "Stock". Selection (the
        // packet list or filter the rows were fetched with) is not written into the sheet.
        // Returns "" when there are no rows.
        public string GenerateWebExcel(DirectoryInfo Dir, DataTable Dt, DataTable ColumnDt, string Selection = null, string GroupColumn = null, string FilePrefix = null, string SheetName = null)
        {
            if (Dt == null || Dt.Rows.Count == 0) { return string.Empty; }
            string Sheet = !string.IsNullOrEmpty(SheetName) ? SheetName : (!string.IsNullOrEmpty(FilePrefix) ? FilePrefix : "Stock");
            using (ExcelPackage Pkg = new ExcelPackage())
            {
                WriteSheet(Pkg, Sheet, Dt, CaptionList(Dt, ColumnDt), null, GroupColumn, false);
                return Save(Pkg, Dir, UniqueName(!string.IsNullOrEmpty(FilePrefix) ? FilePrefix : Sheet));
            }
        }

        // CSV text with a header row of column names; fields holding a comma, quote or line break
        // are quoted.
        public static string GetCSVData(DataTable Dt)
        {
            StringBuilder Sb = new StringBuilder();
            if (Dt == null) { return string.Empty; }
            Sb.Append(string.Join(",", Dt.Columns.Cast<DataColumn>().Select(c => CsvField(c.ColumnName)))).Append("\r\n");
            foreach (DataRow Dr in Dt.Rows)
            {
                Sb.Append(string.Join(",", Dt.Columns.Cast<DataColumn>().Select(c => CsvField(Dr[c])))).Append("\r\n");
            }
            return Sb.ToString();
        }

        private static string CsvField(object Value)
        {
            string Text = (Value is DateTime) ? ((DateTime)Value).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) : Convert.ToString(Value, CultureInfo.InvariantCulture);
            if (Text.IndexOfAny(new char[] { ',', '"', '\r', '\n' }) >= 0)
            {
                Text = "\"" + Text.Replace("\"", "\"\"") + "\"";
            }
            return Text;
        }

        // Captions by position; columns past the end of Headers keep their own names.
        private static List<KeyValuePair<DataColumn, string>> CaptionList(DataTable Dt, string[] Headers)
        {
            List<KeyValuePair<DataColumn, string>> Cols = new List<KeyValuePair<DataColumn, string>>();
            if (Dt == null) { return Cols; }
            for (int i = 0; i < Dt.Columns.Count; i++)
            {
                string Caption = (Headers != null && i < Headers.Length) ? Headers[i] : Dt.Columns[i].ColumnName;
                Cols.Add(new KeyValuePair<DataColumn, string>(Dt.Columns[i], Caption));
            }
            return Cols;
        }

        // Captions by name from COLUMN_NAME/CAPTION rows. Names the data lacks are skipped (the
        // lookup ignores case, so "SrNo" finds SRNO); with none left every column is written.
        private static List<KeyValuePair<DataColumn, string>> CaptionList(DataTable Dt, DataTable ColumnDt)
        {
            List<KeyValuePair<DataColumn, string>> Cols = new List<KeyValuePair<DataColumn, string>>();
            if (Dt != null && ColumnDt != null && ColumnDt.Columns.Contains("COLUMN_NAME"))
            {
                foreach (DataRow Dr in ColumnDt.Rows)
                {
                    string Name = Convert.ToString(Dr["COLUMN_NAME"]).Trim();
                    if (Name == "" || !Dt.Columns.Contains(Name) || Cols.Any(c => c.Key == Dt.Columns[Name])) { continue; }
                    string Caption = ColumnDt.Columns.Contains("CAPTION") ? Convert.ToString(Dr["CAPTION"]) : "";
                    Cols.Add(new KeyValuePair<DataColumn, string>(Dt.Columns[Name], (Caption.Trim() == "") ? Name : Caption));
                }
            }
            return (Cols.Count > 0) ? Cols : CaptionList(Dt, (string[])null);
        }

        private static void WriteSheet(ExcelPackage Pkg, string SheetName, DataTable Dt, List<KeyValuePair<DataColumn, string>> Cols, string Title, string GroupColumn, bool AsText)
        {
            ExcelWorksheet Ws = Pkg.Workbook.Worksheets.Add(SafeSheetName(SheetName));
            int LastCol = Math.Max(Cols.Count, 1);
            int Row = 1;
            if (!string.IsNullOrEmpty(Title))
            {
                Ws.Cells[Row, 1].Value = Title;
                Ws.Cells[Row, 1].Style.Font.Bold = true;
                Ws.Cells[Row, 1].Style.Font.Size = 13;
                Row += 2;
            }

            int HeaderRow = Row;
            for (int c = 0; c < Cols.Count; c++)
            {
                Ws.Cells[HeaderRow, c + 1].Value = Cols[c].Value;
            }
            ExcelRange Header = Ws.Cells[HeaderRow, 1, HeaderRow, LastCol];
            Header.Style.Font.Bold = true;
            Header.Style.Fill.PatternType = ExcelFillStyle.Solid;
            Header.Style.Fill.BackgroundColor.SetColor(Color.LightGray);
            Header.Style.HorizontalAlignment = ExcelHorizontalAlignment.Center;

            IEnumerable<DataRow> Rows = (Dt == null) ? Enumerable.Empty<DataRow>() : Dt.Rows.Cast<DataRow>();
            DataColumn GroupCol = (!string.IsNullOrEmpty(GroupColumn) && Dt != null && Dt.Columns.Contains(GroupColumn)) ? Dt.Columns[GroupColumn] : null;
            if (GroupCol == null)
            {
                foreach (DataRow Dr in Rows)
                {
                    WriteRow(Ws, ++Row, Dr, Cols, AsText);
                }
            }
            else
            {
                // Groups keep the order in which their values first appear, and rows keep their
                // order inside a group, so a caller's sort is respected.
                string GroupCaption = Cols.Where(c => c.Key == GroupCol).Select(c => c.Value).FirstOrDefault() ?? GroupCol.ColumnName.Replace("_", " ");
                foreach (IGrouping<string, DataRow> Group in Rows.GroupBy(r => CellText(r[GroupCol])))
                {
                    Row++;
                    Ws.Cells[Row, 1].Value = GroupCaption + " : " + Group.Key;
                    ExcelRange GroupCell = Ws.Cells[Row, 1, Row, LastCol];
                    GroupCell.Merge = LastCol > 1;
                    GroupCell.Style.Font.Bold = true;
                    GroupCell.Style.Fill.PatternType = ExcelFillStyle.Solid;
                    GroupCell.Style.Fill.BackgroundColor.SetColor(Color.WhiteSmoke);
                    foreach (DataRow Dr in Group)
                    {
                        WriteRow(Ws, ++Row, Dr, Cols, AsText);
                    }
                }
            }

            ExcelRange Table = Ws.Cells[HeaderRow, 1, Row, LastCol];
            Table.Style.Border.Top.Style = ExcelBorderStyle.Thin;
            Table.Style.Border.Bottom.Style = ExcelBorderStyle.Thin;
            Table.Style.Border.Left.Style = ExcelBorderStyle.Thin;
            Table.Style.Border.Right.Style = ExcelBorderStyle.Thin;
            if (GroupCol == null && Row > HeaderRow)
            {
                Table.AutoFilter = true;
            }
            Ws.View.FreezePanes(HeaderRow + 1, 1);
            try
            {
                // Widths come from the first 200 rows to keep large exports fast. Measuring text
                // needs GDI+; without it the default widths stay.
                Ws.Cells[HeaderRow, 1, Math.Min(Row, HeaderRow + 200), LastCol].AutoFitColumns(8, 60);
            }
            catch (Exception)
            {
            }
        }

        private static void WriteRow(ExcelWorksheet Ws, int Row, DataRow Dr, List<KeyValuePair<DataColumn, string>> Cols, bool AsText)
        {
            for (int c = 0; c < Cols.Count; c++)
            {
                object Value = Dr[Cols[c].Key];
                if (Value == null || Value == DBNull.Value) { continue; }
                ExcelRange Cell = Ws.Cells[Row, c + 1];
                if (AsText)
                {
                    Cell.Value = Convert.ToString(Value);
                }
                else if (Value is DateTime)
                {
                    Cell.Value = Value;
                    Cell.Style.Numberformat.Format = (((DateTime)Value).TimeOfDay == TimeSpan.Zero) ? "dd-MM-yyyy" : "dd-MM-yyyy HH:mm:ss";
                }
                else if (Value is string || Value is bool || Value is byte || Value is short || Value is int || Value is long
                    || Value is decimal || Value is double || Value is float)
                {
                    Cell.Value = Value;
                }
                else
                {
                    Cell.Value = Convert.ToString(Value);
                }
            }
        }

        private static string CellText(object Value)
        {
            if (Value is DateTime)
            {
                DateTime Date = (DateTime)Value;
                return Date.ToString((Date.TimeOfDay == TimeSpan.Zero) ? "dd-MM-yyyy" : "dd-MM-yyyy HH:mm:ss", CultureInfo.InvariantCulture);
            }
            return Convert.ToString(Value);
        }

        private static string Save(ExcelPackage Pkg, DirectoryInfo Dir, string FileName)
        {
            if (!Dir.Exists) { Dir.Create(); }
            string Name = SafeFileName(FileName);
            if (!Name.EndsWith(".xlsx", StringComparison.OrdinalIgnoreCase)) { Name += ".xlsx"; }
            Pkg.SaveAs(new FileInfo(Path.Combine(Dir.FullName, Name)));
            return Name;
        }

        // Prefix_yyyyMMddHHmmssfff_xxxxxx: the random tail keeps two exports in the same
        // millisecond apart (some callers copy the file on without overwriting).
        private static string UniqueName(string Prefix)
        {
            return Prefix + "_" + DateTime.Now.ToString("yyyyMMddHHmmssfff", CultureInfo.InvariantCulture) + "_" + Guid.NewGuid().ToString("N").Substring(0, 6);
        }

        private static string SafeFileName(string Name)
        {
            string Text = string.IsNullOrEmpty(Name) ? "Export" : Name.Trim();
            foreach (char Bad in Path.GetInvalidFileNameChars().Concat(new char[] { '\\', '/', ':', '*', '?', '"', '<', '>', '|' }))
            {
                Text = Text.Replace(Bad, '_');
            }
            return Text;
        }

        // Excel sheet names: at most 31 characters, none of : \ / ? * [ ].
        private static string SafeSheetName(string Name)
        {
            string Text = string.IsNullOrEmpty(Name) ? "Sheet1" : Name.Trim();
            foreach (char Bad in new char[] { ':', '\\', '/', '?', '*', '[', ']' })
            {
                Text = Text.Replace(Bad, '_');
            }
            Text = Text.Trim('\'');
            if (Text.Length > 31) { Text = Text.Substring(0, 31); }
            return (Text == "") ? "Sheet1" : Text;
        }
    }
}
