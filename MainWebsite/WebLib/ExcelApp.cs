/*
 * Wraps EPPlus and the Jet OLE DB provider to read and write Excel workbooks from web code.
 * Reading goes one of two ways. OLE DB can fill a DataTable directly. Or ReadWorkBook loads a
 * package into the thread-static xlsPackage, and GetReadExcelData or GetReadExcelDataNew then turn
 * it into a DataTable with row 1 as the column names. Writing needs NewWorkBook, then
 * AddWorkSheet, then any cell, row, style and print helpers, all acting on the thread-static
 * WorkSheet, and finally SaveWorkBook. Range helpers build A1-style addresses from 1-based column
 * numbers through GetExcelColumnName.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Web;
using System.Text;
using OfficeOpenXml;
using OfficeOpenXml.Style;
using System.Drawing;
using System.IO;
using System.Collections.Generic;
using System.Linq;

namespace MainWebsite.WebLib
{
    public class ExcelApp
    {
        /// <summary>
        /// Alignment choices for callers that do not use EPPlus types directly. Each named value
        /// has the same number as the matching ExcelHorizontalAlignment member, so a cast maps one
        /// to the other. General is fixed at 0.
        /// </summary>
        public enum ExcelAlignment
        {
            General = 0,
            Left = (int)ExcelHorizontalAlignment.Left,
            Center = (int)ExcelHorizontalAlignment.Center,
            Right = (int)ExcelHorizontalAlignment.Right,
            Fill = (int)ExcelHorizontalAlignment.Fill,
            Justify = (int)ExcelHorizontalAlignment.Justify,
            CenterContinuous = (int)ExcelHorizontalAlignment.CenterContinuous,
            Distributed = (int)ExcelHorizontalAlignment.Distributed
        }

        /// <summary>
        /// The package and sheet belong to the calling thread (one request); each Cell/Row helper
        /// writes to whatever sheet AddWorkSheet last set on it, so a workbook must be built start
        /// to finish before another begins on the same thread.
        /// </summary>
        [ThreadStatic] public static ExcelPackage xlsPackage = null;
        [ThreadStatic] public static ExcelWorksheet WorkSheet = null;

        /// <summary>
        /// Reads one worksheet of a legacy .xls file through the Jet 4.0 provider and returns it as
        /// a DataTable. HDR=YES makes the first sheet row the column names, and IMEX=2 is passed to
        /// the provider as given. The path goes into the connection string unchanged.
        /// </summary>
        public static DataTable ExcelToDataTableWithOleDb(String Path)
        {
            using (OleDbConnection con = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0; Data Source=" + @Path + "; Extended Properties='Excel 8.0;IMEX=2;HDR=YES';"))
            {
                con.Open();
                OleDbCommand objOLECmd = new OleDbCommand();
                OleDbDataAdapter objOLEda = new OleDbDataAdapter();
                DataSet excelDataSet = new DataSet();
                // The schema table has one row for each sheet or named range that the provider
                // exposes as a table.
                DataTable worksheets = con.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, null);
                string FirtsSheetName = string.Empty;
                if (worksheets != null)
                {
                    // Entries whose name contains FilterDatabase are dropped so they are never
                    // picked as the sheet to read. CopyToDataTable throws
                    // InvalidOperationException when no rows remain.
                    worksheets = worksheets.AsEnumerable().Where(dataRow => !dataRow["TABLE_NAME"].ToString().Contains("FilterDatabase")).CopyToDataTable();
                    FirtsSheetName = worksheets.Rows[0]["TABLE_NAME"].ToString();
                }

                objOLECmd.Connection = con;
                objOLECmd.CommandType = CommandType.Text;
                // Square brackets let a table name with spaces or a trailing $ be used in the
                // query.
                objOLECmd.CommandText = "SELECT * FROM [" + FirtsSheetName + "]";
                OleDbDataAdapter oleAdapter = new OleDbDataAdapter(objOLECmd);
                // Fill creates the table named excelData in the DataSet and adds one DataRow per
                // sheet row below the header.
                oleAdapter.Fill(excelDataSet, "excelData");
                DataTable tbl = excelDataSet.Tables["excelData"];
                con.Close();
                return tbl;
            }
        }

        /// <summary>
        /// Reads the whole file into memory and keeps the package in the thread-static xlsPackage
        /// for the GetReadExcelData methods. Returns an empty string on success and an error text
        /// otherwise, so callers must check it before reading. If loading throws, the package this
        /// thread held before stays in place.
        /// </summary>
        public static string ReadWorkBook(string FilePath)
        {
            try
            {
                xlsPackage = new ExcelPackage(new MemoryStream(File.ReadAllBytes(@FilePath)));
                // A workbook that opens but has no sheets is reported as an error, since both
                // readers take the first sheet.
                if (xlsPackage.Workbook.Worksheets.Count == 0)
                {
                    
                    return "Your Excel file does not contain any work sheets";
                }            
                return "";
            }
            catch (Exception ex)
            {
                
                return ex.Message;
            }

        }

        /// <summary>
        /// Converts the first sheet of the package loaded by ReadWorkBook into a table of strings.
        /// Row 1 gives the column names, and each later row up to Dimension.End.Row becomes one
        /// DataRow. Every value is the cell's displayed Text, not its raw value.
        /// </summary>
        public static DataTable GetReadExcelData()
        {
            ExcelWorksheet worksheet = xlsPackage.Workbook.Worksheets.First();
            DataTable tbl = new DataTable();

            // Dimension is null when the sheet has no cells, so an empty sheet throws here. An
            // empty header text gets a default name such as Column1, while two headers with the
            // same text make Columns.Add throw DuplicateNameException.
            foreach (var firstRowCell in worksheet.Cells[1, 1, 1, worksheet.Dimension.End.Column])
            {
                tbl.Columns.Add(firstRowCell.Text);
            }

            // Data starts at row 2 because row 1 supplied the column names, so a sheet with only a
            // header gives an empty table.
            for (int rowNumber = 2; rowNumber <= worksheet.Dimension.End.Row; rowNumber++)
            {
                var wsRow = worksheet.Cells[rowNumber, 1, rowNumber, worksheet.Dimension.End.Column];
                DataRow row = tbl.Rows.Add();
                foreach (var cell in wsRow)
                {

                    // Values are placed by sheet column, so the cell in column C (3) goes to table
                    // column index 2.
                    row[cell.Start.Column - 1] = cell.Text;
                }
            }
            return tbl;
        }

        /// <summary>
        /// Same conversion as GetReadExcelData, except that a cell carrying a link is stored as its
        /// text, a pipe, then the link target. Callers can split on the pipe to get both parts.
        /// </summary>
        public static DataTable GetReadExcelDataNew()
        {
            ExcelWorksheet worksheet = xlsPackage.Workbook.Worksheets.First();
            DataTable tbl = new DataTable();

            foreach (var firstRowCell in worksheet.Cells[1, 1, 1, worksheet.Dimension.End.Column])
            {
                tbl.Columns.Add(firstRowCell.Text);
            }

            for (int rowNumber = 2; rowNumber <= worksheet.Dimension.End.Row; rowNumber++)
            {
                var wsRow = worksheet.Cells[rowNumber, 1, rowNumber, worksheet.Dimension.End.Column];
                DataRow row = tbl.Rows.Add();
                foreach (var cell in wsRow)
                {
                    // A link set on the cell itself takes priority. Absolute URIs use AbsoluteUri,
                    // and relative ones keep the string they were created from.
                    if (cell.Hyperlink != null)
                    {
                        row[cell.Start.Column - 1] = cell.Text + "|" + (cell.Hyperlink.IsAbsoluteUri ? cell.Hyperlink.AbsoluteUri.ToString() : cell.Hyperlink.OriginalString);
                    }
                    else if (cell.Formula.Length > 0)
                    {
                        // Only these two spellings count as a hyperlink formula; other formulas
                        // fall through to plain Text.
                        if (cell.Formula.Contains("Hyperlink") || cell.Formula.Contains("HYPERLINK"))
                        {
                            // Splitting on double quotes makes element 1 the first quoted literal.
                            // For =HYPERLINK("#Sheet2!A1","Go") the stored value is the cell Text,
                            // a pipe, then #Sheet2!A1. A formula with no quotes keeps only the
                            // Text.
                            string[] XYPos = cell.Formula.Split('"');
                            row[cell.Start.Column - 1] = XYPos.Length > 1 ? cell.Text + "|" + XYPos[1] : cell.Text;
                        }
                        else
                        {
                            row[cell.Start.Column - 1] = cell.Text;
                        }
                    }
                    else
                    {
                        row[cell.Start.Column - 1] = cell.Text;
                    }
                }
            }
            return tbl;
        }
        

        /// <summary>
        /// Starts a package bound to the file at WBPath and replaces this thread's xlsPackage with
        /// it. EPPlus opens the file if it exists, otherwise SaveWorkBook creates it. WorkSheet
        /// still points at the previous sheet until AddWorkSheet runs.
        /// </summary>
        public static void NewWorkBook(string WBPath)
        {
            FileInfo newFile = new FileInfo(WBPath);
            xlsPackage = new ExcelPackage(newFile);
        }

        /// <summary>
        /// Same as the string overload, but takes the target FileInfo directly.
        /// </summary>
        public static void NewWorkBook(FileInfo NewFile)
        {
            FileInfo newFile = NewFile;
            xlsPackage = new ExcelPackage(newFile);
        }

        public static void AddWorkSheet(string SheetName)
        {
            // Without a package there is nothing to add to, so WorkSheet keeps its old value and
            // later helpers write to that sheet or fail on null.
            if (xlsPackage == null) { return; }
            // EPPlus throws if the workbook already holds a sheet with this name.
            WorkSheet = xlsPackage.Workbook.Worksheets.Add(SheetName);
        }

        /// <summary>
        /// Writes the package to its file, so it must come after all sheet edits.
        /// </summary>
        public static void SaveWorkBook()
        {
            xlsPackage.Save();
        }

        /// <summary>
        /// Turns a 1-based column number into its letter name using base 26 without a zero digit,
        /// where A to Z stand for 1 to 26. For 28, modulo is 1, giving B, and dividend becomes 1;
        /// then modulo 0 gives A, so the result is AB. For 26 the first step gives Z and dividend
        /// drops to 0. Zero or a negative number returns an empty string.
        /// </summary>
        public static string GetExcelColumnName(int columnNumber)
        {
            int dividend = columnNumber;
            string columnName = String.Empty;
            int modulo = 0;

            while (dividend > 0)
            {
                // Subtracting 1 before the modulo shifts 1..26 onto 0..25, so 26 maps to Z instead
                // of a zero digit.
                modulo = (dividend - 1) % 26;
                columnName = Convert.ToChar(65 + modulo).ToString() + columnName;
                dividend = Convert.ToInt32((dividend - modulo) / 26);
            }
            return columnName;
        }

        /// <summary>
        /// Sets an Excel number format code such as 0.00 or dd-mm-yyyy on one cell; a null Format
        /// leaves the format unchanged.
        /// </summary>
        public static void CellValueFormat(int RowIndex, int ColumnIndex, string Format)
        {
            if (Format != null)
            {
                WorkSheet.Cells[RowIndex, ColumnIndex].Style.Numberformat.Format = Format;
            }
        }

        /// <summary>
        /// Writes a value at a 1-based row and column on the current WorkSheet. When AutoFit is
        /// true, the whole column is resized to its content on every call.
        /// </summary>
        public static void CellValue(int RowIndex, int ColumnIndex, object Value, bool AutoFit = true)
        {
            WorkSheet.Cells[RowIndex, ColumnIndex].Value = Value;
            if (AutoFit)
            {
                WorkSheet.Column(ColumnIndex).AutoFit();
            }
        }
        /// <summary>
        /// Makes the cells from StartColumnIndex to LastColumnIndex of one row bold in the given
        /// font and size, centres them and fits those columns' widths. For row 1, columns 1 to 5,
        /// the range is A1:E1.
        /// </summary>
        public static void RowStyle(int RowIndex, int StartColumnIndex, int LastColumnIndex,
                                      string FontFamily, int FontSize)
        {
            string ColumnName = string.Empty;
            ColumnName = GetExcelColumnName(StartColumnIndex) + RowIndex + ":" +
                                            GetExcelColumnName(LastColumnIndex) + RowIndex;
            ExcelRange r = WorkSheet.Cells[ColumnName];
            r.Style.Font.SetFromFont(new System.Drawing.Font(FontFamily, FontSize,
                                                      System.Drawing.FontStyle.Bold));
            r.Style.HorizontalAlignment = ExcelHorizontalAlignment.Center;
            r.AutoFitColumns();
        }

        /// <summary>
        /// Text containing both = and : is set as the cell formula, for example =SUM(B2:B9).
        /// Anything else, including =A1 with no colon, is stored as a value. Format and AutoFit
        /// work as in the other CellValue methods.
        /// </summary>
        public static void CellValue(int RowIndex, int ColumnIndex, object Value, string Format,bool AutoFit = true)
        {       
            WorkSheet.Column(ColumnIndex).BestFit = true;
            // Convert.ToString turns null into an empty string, so a null Value is stored as a
            // value.
            if (Convert.ToString(Value).Contains("=") && Convert.ToString(Value).Contains(":"))
            {
                WorkSheet.Cells[RowIndex, ColumnIndex].Formula = Convert.ToString(Value);
            }
            else
            {
                WorkSheet.Cells[RowIndex, ColumnIndex].Value = Value;
            }
            if (Format != null)
            {
                WorkSheet.Cells[RowIndex, ColumnIndex].Style.Numberformat.Format = Format;
            }
            if (AutoFit)
            {
                WorkSheet.Column(ColumnIndex).AutoFit();
            }
        }

        /// <summary>
        /// Turns one cell into a link with blue underlined text and leaves the cell value as it is.
        /// A blank or whitespace-only string is ignored, a null string throws on Trim, and text
        /// that is not an absolute URI makes the Uri constructor throw UriFormatException.
        /// </summary>
        public static void SetHyperLink(string HyperLink, int RowIndex, int ColumnIndex)
        {
            if (HyperLink.Trim().Length == 0) { return; }

            Uri anExternalHyperlink = new Uri(@HyperLink, UriKind.Absolute);
            WorkSheet.Cells[RowIndex, ColumnIndex].Hyperlink = anExternalHyperlink;
            WorkSheet.Cells[RowIndex, ColumnIndex].Style.Font.UnderLine = true;
            WorkSheet.Cells[RowIndex, ColumnIndex].Style.Font.Color.SetColor(Color.Blue);
        }

        public static void CellStyle(int RowIndex, int ColumnIndex, ExcelHorizontalAlignment Alignment)
        {
            WorkSheet.Cells[RowIndex, ColumnIndex].Style.HorizontalAlignment = Alignment;
        }

        /// <summary>
        /// Format and alignment are set together only when Format is not null; with a null Format
        /// the alignment stays unchanged too.
        /// </summary>
        public static void CellStyle(int RowIndex, int ColumnIndex, string Format, ExcelHorizontalAlignment Alignment)
        {
            if (Format != null)
            {
                WorkSheet.Cells[RowIndex, ColumnIndex].Style.Numberformat.Format = Format;
                WorkSheet.Cells[RowIndex, ColumnIndex].Style.HorizontalAlignment = Alignment;
            }
        }
        public static void CellStyle(int RowIndex, int ColumnIndex, bool IsBold)
        {
            WorkSheet.Cells[RowIndex, ColumnIndex].Style.Font.Bold = IsBold;
        }

        /// <summary>
        /// EPPlus needs a fill pattern before a background colour can be set, which is why
        /// PatternType is assigned first.
        /// </summary>
        public static void CellStyle(int RowIndex, int ColumnIndex, Color BackColor, Color ForeColor, ExcelFillStyle FillStyle)
        {
            WorkSheet.Cells[RowIndex, ColumnIndex].Style.Fill.PatternType = FillStyle;
            WorkSheet.Cells[RowIndex, ColumnIndex].Style.Font.Color.SetColor(ForeColor);
            WorkSheet.Cells[RowIndex, ColumnIndex].Style.Fill.BackgroundColor.SetColor(BackColor);
        }

        public static void CellStyle(int RowIndex, int ColumnIndex, string FontName, int FontSize)
        {
            WorkSheet.Cells[RowIndex, ColumnIndex].Style.Font.Name = FontName;
            WorkSheet.Cells[RowIndex, ColumnIndex].Style.Font.Size = FontSize;
        }

        /// <summary>
        /// Styles row RowIndex from column A through ColumnIndex, so the range always starts at A:
        /// row 3, column 4 gives A3:D3.
        /// </summary>
        public static void RowStyle(int RowIndex, int ColumnIndex, int FontSize, System.Drawing.FontStyle FStyle,
                                     string FontName, ExcelHorizontalAlignment Alignment)
        {
            string ColName = GetExcelColumnName(ColumnIndex);
            string ColumnName = "A" + RowIndex + ":" +
                                            ColName + RowIndex;
            ExcelRange r = WorkSheet.Cells[ColumnName];
            r.Style.Font.SetFromFont(new System.Drawing.Font(FontName, FontSize,
                                                      FStyle));
            r.Style.HorizontalAlignment = Alignment;
        }

        /// <summary>
        /// Merges A through ColumnIndex on the row into one cell and gives it a fixed look. That
        /// look is Verdana at FontSize in FStyle, a solid white fill, black centred text and thin
        /// top and right borders. It then fits the column widths.
        /// </summary>
        public static void RowStyle(int RowIndex, int ColumnIndex, int FontSize, System.Drawing.FontStyle FStyle,
                                     ExcelHorizontalAlignment Alignment, ExcelFillStyle FillStyle)
        {
            string ColName = GetExcelColumnName(ColumnIndex);
            string ColumnName = "A" + RowIndex + ":" +
                                            ColName + RowIndex;
            ExcelRange r = WorkSheet.Cells[ColumnName];
            r.Merge = true;
            r.Style.Font.SetFromFont(new System.Drawing.Font("Verdana", FontSize,
                                                      FStyle));
            r.Style.Fill.PatternType = ExcelFillStyle.Solid;
            r.Style.HorizontalAlignment = ExcelHorizontalAlignment.Center;
            r.Style.Fill.BackgroundColor.SetColor(Color.White);
            r.Style.Font.Color.SetColor(Color.Black);
            r.Style.Border.Top.Style = ExcelBorderStyle.Thin;
            r.Style.Border.Right.Style = ExcelBorderStyle.Thin;
            r.AutoFitColumns();
        }

        /// <summary>
        /// Applies to the entire sheet row, not a column range.
        /// </summary>
        public static void RowStyle(int RowIndex, ExcelFillStyle FillStyle, Color BackColor, Color FontColor)
        {
            WorkSheet.Row(RowIndex).Style.Fill.PatternType = FillStyle;
            WorkSheet.Row(RowIndex).Style.Fill.BackgroundColor.SetColor(BackColor);
            WorkSheet.Row(RowIndex).Style.Font.Color.SetColor(FontColor);
        }

        /// <summary>
        /// The background colour needs a fill pattern already set on the row, for example by the
        /// FillStyle overload.
        /// </summary>
        public static void RowStyle(int RowIndex, Color BackColor, Color FontColor)
        {
            WorkSheet.Row(RowIndex).Style.Fill.BackgroundColor.SetColor(BackColor);
            WorkSheet.Row(RowIndex).Style.Font.Color.SetColor(FontColor);
        }

        /// <summary>
        /// Colours only the cells from StartColumnIndex to LastColumnIndex of the row, setting the
        /// pattern before the background colour.
        /// </summary>
        public static void RowStyle(int RowIndex, int StartColumnIndex, int LastColumnIndex, ExcelFillStyle FillStyle,
                                     Color BackColor, Color FontColor)
        {
            string ColumnName = string.Empty;
            ColumnName = GetExcelColumnName(StartColumnIndex) + RowIndex + ":" +
                                            GetExcelColumnName(LastColumnIndex) + RowIndex;
            ExcelRange r = WorkSheet.Cells[ColumnName];
            r.Style.Fill.PatternType = FillStyle;
            r.Style.Fill.BackgroundColor.SetColor(BackColor);
            r.Style.Font.Color.SetColor(FontColor);
        }

        /// <summary>
        /// Draws Thin borders on all four sides of every cell in the row range, whatever
        /// BorderStyle holds. By default it also fits the column widths.
        /// </summary>
        public static void RowStyle(int RowIndex, int StartColumnIndex, int LastColumnIndex,
                                      ExcelBorderStyle BorderStyle, bool AutoFit = true)
        {
            string ColumnName = string.Empty;
            ColumnName = GetExcelColumnName(StartColumnIndex) + RowIndex + ":" +
                                            GetExcelColumnName(LastColumnIndex) + RowIndex;
            ExcelRange r = WorkSheet.Cells[ColumnName];
            r.Style.Border.Top.Style = ExcelBorderStyle.Thin;
            r.Style.Border.Bottom.Style = ExcelBorderStyle.Thin;
            r.Style.Border.Left.Style = ExcelBorderStyle.Thin;
            r.Style.Border.Right.Style = ExcelBorderStyle.Thin;
            if (AutoFit)
            {
                r.AutoFitColumns();
            }
        }

        /// <summary>
        /// Draws thin borders on all four sides of each cell from StartColumnIndex to
        /// LastColumnIndex in one row; column widths are not changed.
        /// </summary>
        public static void AutoFitColumns(int RowIndex, int StartColumnIndex, int LastColumnIndex)
        {
            string ColumnName = string.Empty;
            ColumnName = GetExcelColumnName(StartColumnIndex) + RowIndex + ":" +
                                            GetExcelColumnName(LastColumnIndex) + RowIndex;
            ExcelRange r = WorkSheet.Cells[ColumnName];
            r.Style.Border.Top.Style = ExcelBorderStyle.Thin;
            r.Style.Border.Bottom.Style = ExcelBorderStyle.Thin;
            r.Style.Border.Left.Style = ExcelBorderStyle.Thin;
            r.Style.Border.Right.Style = ExcelBorderStyle.Thin;            
        }

        /// <summary>
        /// Same border drawing over a block of rows and columns: columns 2 to 4 with rows 5 to 9
        /// give B5:D9.
        /// </summary>
        public static void AutoFitColumns(int StartRowIndex, int LastRowIndex, int StartColumnIndex, int LastColumnIndex)
        {
            string ColumnName = string.Empty;
            ColumnName = GetExcelColumnName(StartColumnIndex) + StartRowIndex + ":" +
                                            GetExcelColumnName(LastColumnIndex) + LastRowIndex;
            ExcelRange r = WorkSheet.Cells[ColumnName];
            r.Style.Border.Top.Style = ExcelBorderStyle.Thin;
            r.Style.Border.Bottom.Style = ExcelBorderStyle.Thin;
            r.Style.Border.Left.Style = ExcelBorderStyle.Thin;
            r.Style.Border.Right.Style = ExcelBorderStyle.Thin;            
        }

        /// <summary>
        /// FreezePanes keeps the rows above RowIndex and the columns left of ColumnIndex fixed
        /// while scrolling, so (2, 1) freezes only row 1.
        /// </summary>
        public static void FreezeRow(int RowIndex, int ColumnIndex)
        {
            WorkSheet.View.FreezePanes(RowIndex, ColumnIndex);
        }

        /// <summary>
        /// Merges the row range into one cell, and Excel shows only the top-left value of a merged
        /// area.
        /// </summary>
        public static void RowMerge(int RowIndex, int StartColumnIndex, int LastColumnIndex)
        {
            string ColumnName = string.Empty;
            ColumnName = GetExcelColumnName(StartColumnIndex) + RowIndex + ":" +
                                            GetExcelColumnName(LastColumnIndex) + RowIndex;
            WorkSheet.Cells[ColumnName].Merge = true;
        }

        /// <summary>
        /// Adds filter drop-downs to the cells of the given row range.
        /// </summary>
        public static void RowFilter(int RowIndex, int StartColumnIndex, int LastColumnIndex)
        {
            string ColumnName = string.Empty;
            ColumnName = GetExcelColumnName(StartColumnIndex) + RowIndex + ":" +
                                                    GetExcelColumnName(LastColumnIndex) + RowIndex;
            WorkSheet.Cells[ColumnName].AutoFilter = true;            
        }

        /// <summary>
        /// The address names whole rows, which are then repeated at the top of every printed page.
        /// </summary>
        public static void RepearHeaderRow(string Address)
        {
            var rows = new ExcelAddress(Address); // "1:4"
            WorkSheet.PrinterSettings.RepeatRows = rows;
            
        }

        /// <summary>
        /// Prepares the sheet to print on A4 in the given orientation with no margins. FitToWidth 1
        /// with FitToHeight 0 scales it to one page wide and as many pages tall as the content
        /// needs.
        /// </summary>
        public static void PageSetupFormat(eOrientation objOrientation)
        {
            WorkSheet.PrinterSettings.Orientation = objOrientation;
            WorkSheet.PrinterSettings.FitToPage = true;
            WorkSheet.PrinterSettings.FitToHeight = 0;
            WorkSheet.PrinterSettings.FitToWidth = 1;
            WorkSheet.PrinterSettings.TopMargin = 0;
            WorkSheet.PrinterSettings.BottomMargin = 0;
            WorkSheet.PrinterSettings.LeftMargin = 0;
            WorkSheet.PrinterSettings.RightMargin = 0;
            WorkSheet.PrinterSettings.PaperSize = ePaperSize.A4;
        }

        /// <summary>
        /// Copies the first table read from a legacy file into a single new sheet named
        /// ExcelTabName, with the column names as row 1. It saves the result at cDestinationPath
        /// with .xlsx appended, so the destination is given without an extension.
        /// </summary>
        public static void ConverttoXLStoXLSX(string cSourceFile, string cDestinationPath)
        {
            using (ExcelPackage excelPackage = new ExcelPackage())
            {
                ExcelWorksheet newWorksheet = excelPackage.Workbook.Worksheets.Add("ExcelTabName");
                DataTable dataTable = ReadExcelFile(cSourceFile).Tables[0];
                newWorksheet.Cells["A1"].LoadFromDataTable(dataTable, true);
                FileInfo excelFile = new FileInfo(cDestinationPath + ".xlsx");
                excelPackage.SaveAs(excelFile);
            }
        }

        /// <summary>
        /// Builds key=value pairs, each ending in a semicolon, for example
        /// Provider=Microsoft.Jet.OLEDB.4.0;Extended Properties=Excel 8.0;Data Source= followed by
        /// the path as given.
        /// </summary>
        private static String GetConnectionString(string cSourceFile)
        {
            Dictionary<String, String> props = new Dictionary<String, String>();

            props["Provider"] = "Microsoft.Jet.OLEDB.4.0";
            props["Extended Properties"] = "Excel 8.0";
            props["Data Source"] = cSourceFile;

            StringBuilder sb = new StringBuilder();

            foreach (KeyValuePair<String, String> prop in props)
            {
                sb.Append(prop.Key);
                sb.Append('=');
                sb.Append(prop.Value);
                sb.Append(';');
            }

            return sb.ToString();
        }

        /// <summary>
        /// Reads every table the provider lists, FilterDatabase names included, into one DataTable
        /// each, named after its schema entry. One command is reused with a new CommandText for
        /// each entry.
        /// </summary>
        private static DataSet ReadExcelFile(string cSourceFile)
        {
            DataSet ds = new DataSet();

            using (OleDbConnection conn = new OleDbConnection(GetConnectionString(cSourceFile)))
            {
                conn.Open();

                OleDbCommand objCommand = new OleDbCommand();
                objCommand.Connection = conn;

                foreach (DataRow drSheet in conn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, null).Rows)
                {
                    String sheet = drSheet["TABLE_NAME"].ToString();

                    objCommand.CommandText = "SELECT * FROM [" + sheet + "]";

                    DataTable dt = new DataTable();
                    dt.TableName = sheet;

                    OleDbDataAdapter objAdapter = new OleDbDataAdapter(objCommand);
                    objAdapter.Fill(dt);
                    ds.Tables.Add(dt);
                }

                objCommand = null;
                conn.Close();
            }

            return ds;
        }
    }
}
