/*
 * Serves a sales report page through static script methods that call DataQuery, reshape the
 * results and return either JSON text or the name of a generated Excel file. FilterGetReportData
 * runs the filtered query, ranks salesmen and stores the flat detail rows in session under
 * SalesData. GetData replays those rows and clears DSGroupBy, while GetData_GroupBy runs the
 * grouped query and stores its DataSet under DSGroupBy. ExportToExcel reads whichever of these
 * session entries applies and writes a workbook to ~/Files/Download, so one of the query methods
 * must have run earlier in the same session. Size codes 0 to 3 in CTS columns are turned into
 * range labels in three places: when rows are converted, when JSON is built and when cells are
 * written.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using MainWebsite.DataClass;
using System.Web.Script.Services;
using System.Web.Services;
using System.Text;
using System.Data;
using System.Dynamic;
using System.Data.Linq;
using OfficeOpenXml;
using OfficeOpenXml.Style;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Web.Script.Serialization;
using Amazon.S3.Model;

public partial class User_MySalesReport : System.Web.UI.Page
{
    /// <summary>
    /// Row of the third result table. DataTableToList fills it by matching property names to column
    /// names, and FilterGetReportData groups it by SALES_MAN_NAME, where the NEW_PER values feed
    /// the salesman's rank.
    /// </summary>
    public class Quality
    {
        public string COUNTRY { get; set; }
        public string SHAPE { get; set; }
        public string CTS { get; set; }
        public string COLOR { get; set; }
        public string PURITY { get; set; }
        public string INQ_SOURCE { get; set; }
        public string SALES_MAN_NAME { get; set; }
        public int STONECNT { get; set; }
        public float TOTAL { get; set; }
        public int PERCENTAGE { get; set; }
        public string SHORT_NAME { get; set; }
        public float SOURCE_PER { get; set; }
      public float WEIGHTAGE { get; set; }
      public float NEW_PER { get; set; }
    }
    /// <summary>
    /// Flat detail row kept in session under SalesData. MainDataTableToList fills it, with CTS
    /// holding a range label rather than the raw code, and Export_Excel writes its nine properties
    /// as the nine columns of the flat sheet.
    /// </summary>
    public class MainQuality
    {
        public string COUNTRY { get; set; }
        public string SHAPE { get; set; }
        public string CTS { get; set; }
        public string COLOR { get; set; }
        public string PURITY { get; set; }
        public string INQ_SOURCE { get; set; }
        public string SALES_MAN_NAME { get; set; }
        public int STONECNT { get; set; }
        public float TOTAL { get; set; }
    }
    public class GroupByQuality
    {
        public string Group1 { get; set; }
        public string Group2 { get; set; }
        public string Group3 { get; set; }

        public int STONECNT { get; set; }
        public float TOTAL { get; set; }
    }
    protected void Page_Load(object sender, EventArgs e)
    {

    }

    /// <summary>
    /// Runs the filtered report query and returns the salesmen, ranked by quality, as JSON. The
    /// DataSet must carry at least three tables, plus a fourth for the privileged display names.
    /// Every failure, including a missing table or column, is caught and reported as the text
    /// "Error".
    /// </summary>
    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static string FilterGetReportData(string FromDate, string ToDate, string Country, string color, string size, string shape, string purity, string seller, string inq)
    {
        string result_data = "";
        List<string> Data_salesman = new List<string>();
        List<string> Data_VendorWise = new List<string>();
        var serializer = new JavaScriptSerializer();
        // The session's display name is passed to the query and also decides below whether the
        // vendor-wise list is appended.
        string USER_TYPE = Convert.ToString(System.Web.HttpContext.Current.Session["DISPLAY_NAME"]);

        try
        {
            DataSet ds = DataQuery.Get_Filter_Sales_Report_Data(FromDate, ToDate, USER_TYPE, Country, color, size, shape, purity, inq, seller);

                DataTable dt1_Summery = ds.Tables[0];

                // Builds "name,value" strings from the summary table. Convert.ToInt32 rounds, so a
                // net value such as 0.4 becomes 0 and that salesman gets no entry; the ranking
                // step later gives such a salesman the value "0".
                for (var i = 0; i < dt1_Summery.Rows.Count; i++)
                {

                    if (Convert.ToInt32(dt1_Summery.Rows[i]["NET_VALUE"]) != 0)
                    {
                        Data_salesman.Add(dt1_Summery.Rows[i]["SALESMAN_NAME"] + "," + dt1_Summery.Rows[i]["NET_VALUE"]);
                    }

                }

            DataTable dtMain = ds.Tables[1];
            // Both the raw table and the converted list are kept in session; GetData and
            // Export_Excel read SalesData later in the same session.
            HttpContext.Current.Session["SalesDataDT"] = dtMain;

            List<MainQuality> MainData = MainDataTableToList(dtMain).ToList();

            HttpContext.Current.Session["SalesData"] = MainData;

            DataTable dt1 = ds.Tables[2];

            List<Quality> objs = DataTableToList(dt1).ToList();

            // The anonymous key has a single member, so each group holds every row of exactly one
            // salesman name.
            var objs2 = from item in objs
                        group item by new { VENDOR_NAME = item.SALES_MAN_NAME } into item
                        select item;

            // Net_Value takes the part after the comma of the matching "name,value" string,
            // comparing names after trimming; when no entry exists, the fallback "name,0" yields
            // "0". Quality_Rank sums NEW_PER over the salesman's rows and divides by 10000, e.g.
            // 2500 + 7500 gives 1.0. Salesmen are sorted by that rank, highest first. The query is
            // lazy and is only evaluated when the serializer walks it.
            var sexms = objs2.Select(gcs => new KeyValue
            {
                Net_Value = (Data_salesman.Where(t => t.Split(',')[0].Trim() == gcs.First().SALES_MAN_NAME).FirstOrDefault() ?? (gcs.First().SALES_MAN_NAME + ",0")).Split(',')[1].ToString(),
                SALES_MAN_NAME = gcs.First().SALES_MAN_NAME.ToString(),
                Quality_Rank = gcs.Sum(p => p.NEW_PER) / 10000,
                Quality = gcs.ToList()
            })
              .OrderByDescending(item => item.Quality_Rank);

            string ResultData2 = "";


            // Only three hard-coded display names receive the vendor-wise table; for any other
            // user ResultData2 stays empty and the response is just the salesman JSON.
            if (USER_TYPE == "Arjun Mehta" || USER_TYPE == "RAKESH SHAH" || USER_TYPE == "example admin")
            {
                DataTable Dt1 = ds.Tables[3];

                for (int i = 0; i < Dt1.Rows.Count; i++)
                {
                    // Each entry is "label,SHORT_NAME,PERCENTAGE". A NAME of "ON CONSIGNMENT"
                    // becomes "CONSIGNMENT", and any other name loses every " OK" substring, e.g.
                    // "X OK" gives "X".
                    if (Dt1.Rows[i]["NAME"].ToString() == "ON CONSIGNMENT")
                    {
                        Data_VendorWise.Add("CONSIGNMENT" + "," + Dt1.Rows[i]["SHORT_NAME"] + "," + Dt1.Rows[i]["PERCENTAGE"]);
                    }
                    else
                    {
                        Data_VendorWise.Add(Dt1.Rows[i]["NAME"].ToString().Replace(" OK", "").ToString() + "," + Dt1.Rows[i]["SHORT_NAME"] + "," + Dt1.Rows[i]["PERCENTAGE"]);
                    }

                }


                ResultData2 = serializer.Serialize(Data_VendorWise);
            }
            var jsonResult = serializer.Serialize(sexms);
            // When the vendor-wise list exists, the response is the salesman array, a "#", then
            // the vendor-wise array, so the two parts must be split on "#".
            if (ResultData2 != "")
            {
                result_data = jsonResult + "#" + ResultData2;
            }
            else
            {
                result_data = jsonResult;
            }
        }
        catch (Exception ex)
        {
            result_data = "Error";
        }
        return result_data;
    }

    /// <summary>
    /// Returns the flat rows saved by the last FilterGetReportData call; the three group arguments
    /// are not read. Setting DSGroupBy to null makes the next ExportToExcel produce the flat sheet
    /// instead of the grouped one. Any exception gives "".
    /// </summary>
    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static string GetData(string GroupBy1, string GroupBy2, string GroupBy3)
    {
        try
        {
            var ctx = HttpContext.Current;
            List<MainQuality> DtGetData = ctx.Session["SalesData"] as List<MainQuality>;
            HttpContext.Current.Session["DSGroupBy"] = null;
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            string Result = serializer.Serialize(DtGetData);
            return Result;
        }
        catch (Exception ex)
        {
            return "";
        }
    }

    /// <summary>
    /// Runs the grouped query, returns the JSON of each result table joined by "#", and keeps the
    /// DataSet in session so Group_Export_Excel can lay it out later. Any exception gives "".
    /// </summary>
    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static string GetData_GroupBy(string FromDate, string ToDate, string Country, string color, string size, string shape, string purity, string seller, string inq, string GroupBy1, string GroupBy2, string GroupBy3)
    {
        try
        {

            // Non-empty group choices keep their order and move to the front, then the list is
            // padded to exactly three with "", e.g. ("", "SHAPE", "COLOR") gives ["SHAPE",
            // "COLOR", ""].
            List<string> lst = new List<string>();
            if (GroupBy1 != "")
                lst.Add(GroupBy1);
            if (GroupBy2 != "")
                lst.Add(GroupBy2);
            if (GroupBy3 != "")
                lst.Add(GroupBy3);

            int count = lst.Count;
            for (int i = 0; i < (3 - count); i++)
            {
                lst.Add("");
            }
            string USER_TYPE = Convert.ToString(System.Web.HttpContext.Current.Session["DISPLAY_NAME"]);
            DataSet ds = DataQuery.Get_Group_Sales_Report_Data(FromDate, ToDate, USER_TYPE, Country, color, size, shape, purity, inq, seller,lst[0],lst[1],lst[2]);
            // Storing the DataSet here switches ExportToExcel to the grouped layout until GetData
            // clears it again.
            HttpContext.Current.Session["DSGroupBy"] = ds;
            string Result = "";
            // Each table becomes one JSON array followed by "#"; a table with no rows contributes
            // only "#" because the converter returns "" for it. Two tables give "[...]#[...]#"
            // before the trim below.
            for (int i = 0; i < ds.Tables.Count; i++)
            {
                Result += DataTableToJSONWithStringBuilder(ds.Tables[i]) + "#";
            }

            // Drops the final "#". With no tables the string is empty, Remove throws, and the
            // catch returns "".
            Result = Result.Remove(Result.Length - 1);
            return Result;
        }
        catch (Exception ex)
        {
            return "";
        }
    }

    /// <summary>
    /// Picks the export from session: when DSGroupBy is null, either never set or cleared by
    /// GetData, the flat SalesData rows are exported; otherwise the grouped DataSet is. Returns the
    /// file name, or "Error" from either exporter or from this catch.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [ScriptMethod(UseHttpGet = true, ResponseFormat = ResponseFormat.Json)]
    public static string ExportToExcel()
    {
        string Url_Path = "";
        try
        {
            if (HttpContext.Current.Session["DSGroupBy"] == null)
            {
                Url_Path = Export_Excel();
            }
            else
            {
                Url_Path = Group_Export_Excel();
            }
            return Url_Path;
        }
        catch (Exception ex)
        {
            return "Error";
        }
    }
    /// <summary>
    /// Copies each row into a Quality by matching property names to column names. A missing column
    /// or a failed conversion is swallowed per property, leaving that property at its default, so a
    /// bad cell never drops the row.
    /// </summary>
    public static List<Quality> DataTableToList(DataTable table)
    {
        List<Quality> list = new List<Quality>();
        try
        {

            foreach (DataRow dr in table.AsEnumerable())
            {
                Quality item1 = new Quality();
                foreach (PropertyInfo prop in item1.GetType().GetProperties())
                {
                    try
                    {
                        PropertyInfo pi = item1.GetType().GetProperty(prop.Name);
                        pi.SetValue(item1, Convert.ChangeType(dr[prop.Name], pi.PropertyType), null);
                    }
                    catch
                    {
                    }
                }
                list.Add(item1);
            }
            return list;
        }
        catch
        {
            return list;
        }
    }
    /// <summary>
    /// Same row-to-object copy as DataTableToList but for MainQuality, with the CTS code replaced
    /// by a range label.
    /// </summary>
    public static List<MainQuality> MainDataTableToList(DataTable table)
    {
        List<MainQuality> list = new List<MainQuality>();
        try
        {

            foreach (DataRow dr in table.AsEnumerable())
            {
                MainQuality item1 = new MainQuality();
                foreach (PropertyInfo prop in item1.GetType().GetProperties())
                {
                    try
                    {
                        PropertyInfo pi = item1.GetType().GetProperty(prop.Name);
                        // Only the codes "0" to "3" are replaced by labels; any other CTS value
                        // assigns nothing, so CTS stays null. GetCtsVal differs here by mapping
                        // every other value to "3-UP".
                        if (prop.Name == "CTS")
                        {
                            if (dr[prop.Name].ToString() == "0")
                                pi.SetValue(item1, Convert.ChangeType("0-0.99", pi.PropertyType), null);

                            if (dr[prop.Name].ToString() == "1")
                                pi.SetValue(item1, Convert.ChangeType("1-1.99", pi.PropertyType), null);

                            if (dr[prop.Name].ToString() == "2")
                                pi.SetValue(item1, Convert.ChangeType("2-2.99", pi.PropertyType), null);

                            if (dr[prop.Name].ToString() == "3")
                                pi.SetValue(item1, Convert.ChangeType("3-UP", pi.PropertyType), null);
                        }
                        else
                        {
                            pi.SetValue(item1, Convert.ChangeType(dr[prop.Name], pi.PropertyType), null);
                        }
                    }
                    catch
                    {
                    }
                }
                list.Add(item1);
            }
            return list;
        }
        catch
        {
            return list;
        }
    }
    /// <summary>
    /// Writes the SalesData rows into a one-sheet workbook with a fixed nine-column header and
    /// returns the file name. If SalesData is missing, the loop throws and "Error" is returned.
    /// </summary>
    public static string Export_Excel()
    {
        string file_url = "";
        try
        {
            List<MainQuality> DT = HttpContext.Current.Session["SalesData"] as List<MainQuality>;
            // Slashes and colons in the current time text first become spaces, then every space
            // becomes an underscore, so the date text contributes no path or separator characters
            // to the file name.
            file_url = "Quatalor_" + DateTime.Now.ToString().Replace("/", " ").Replace(":", " ").Replace(" ", "_") + ".xlsx";
            string path = HttpContext.Current.Server.MapPath("~/Files/Download/" + file_url);
            FileInfo Newfile = new FileInfo(path);
            using (ExcelPackage excel = new ExcelPackage(Newfile))
            {
                var sheet1 = excel.Workbook.Worksheets.Add("Sales Stock");
                excel.Workbook.Styles.CreateNamedStyle("HyperLink");
                string[] PropertyArray = { "Country", "Shape", "Size", "Color", "Purity", "INQ.Source", "Seller", "Total Stone", "Total Amount" };
                for (int col = 0; col < PropertyArray.Length; col++)
                {
                    sheet1.Cells[1, col + 1].Value = PropertyArray[col];
                }
                int IssuanceCount = 0;
                // Data starts on row 2 because row 1 holds the header and OfficeOpenXml cell
                // indexes are 1-based.
                foreach (MainQuality item in DT)
                {
                    int PropertyCount = 0;
                    sheet1.Cells[IssuanceCount + 2, PropertyCount + 1].Value = item.COUNTRY;
                    sheet1.Cells[IssuanceCount + 2, PropertyCount + 2].Value = item.SHAPE;
                    sheet1.Cells[IssuanceCount + 2, PropertyCount + 3].Value = item.CTS;
                    sheet1.Cells[IssuanceCount + 2, PropertyCount + 4].Value = item.COLOR;
                    sheet1.Cells[IssuanceCount + 2, PropertyCount + 5].Value = item.PURITY;
                    sheet1.Cells[IssuanceCount + 2, PropertyCount + 6].Value = item.INQ_SOURCE;
                    sheet1.Cells[IssuanceCount + 2, PropertyCount + 7].Value = item.SALES_MAN_NAME;
                    sheet1.Cells[IssuanceCount + 2, PropertyCount + 8].Value = item.STONECNT;
                    sheet1.Cells[IssuanceCount + 2, PropertyCount + 9].Value = item.TOTAL;
                    IssuanceCount++;
                }
                // The range covers the header plus one row per item, e.g. 10 items give rows 1 to
                // 11 across columns 1 to 9. The "0.00" format applies to every cell, but only
                // numeric values are affected by it.
                ExcelRange rng = sheet1.Cells[1, 1, DT.Count() + 1, PropertyArray.Count()];
                rng.Style.HorizontalAlignment = ExcelHorizontalAlignment.Center;
                rng.Style.Numberformat.Format = "0.00";
                rng.Style.Border.Top.Style = ExcelBorderStyle.Thin;
                rng.Style.Border.Left.Style = ExcelBorderStyle.Thin;
                rng.Style.Border.Right.Style = ExcelBorderStyle.Thin;
                rng.Style.Border.Bottom.Style = ExcelBorderStyle.Thin;

                // The header row alone gets bold white text on a solid dark fill, applied after
                // the borders so both stylings stay.
                ExcelRange rng1 = sheet1.Cells[1, 1, 1, PropertyArray.Count()];
                rng1.Style.Font.SetFromFont(new System.Drawing.Font("Calibri", 10, FontStyle.Bold));
                rng1.Style.Fill.PatternType = ExcelFillStyle.Solid;
                rng1.Style.HorizontalAlignment = ExcelHorizontalAlignment.Center;
                rng1.Style.Fill.BackgroundColor.SetColor(Color.FromArgb(23, 55, 93));
                rng1.Style.Font.Color.SetColor(Color.White);
                for (int i = 1; i <= PropertyArray.Length; i++)
                {
                    sheet1.Column(i).AutoFit();
                }
                // GetAsByteArray serialises the whole package, and WriteAllBytes stores it at the
                // mapped path, replacing any file with the same name.
                Byte[] bin = excel.GetAsByteArray();
                File.WriteAllBytes(path, bin);
            }
            return file_url;
        }
        catch (Exception ex)
        {
            return "Error";
        }
    }
    /// <summary>
    /// Lays out the grouped DataSet as an indented outline. The table count (1, 2 or 3) gives the
    /// number of grouping levels: table 0 holds the top level and the last table the finest level.
    /// Column names are taken from the last table, and the other tables are read by those same
    /// names at given positions, so they must contain them.
    /// </summary>
    public static string Group_Export_Excel()
    {
        string file_url = "";
        try
        {
            DataSet ds = HttpContext.Current.Session["DSGroupBy"] as DataSet;
            file_url = "Quatalor_" + DateTime.Now.ToString().Replace("/", " ").Replace(":", " ").Replace(" ", "_") + ".xlsx";
            string path = HttpContext.Current.Server.MapPath("~/Files/Download/" + file_url);
            FileInfo Newfile = new FileInfo(path);
            using (ExcelPackage excel = new ExcelPackage(Newfile))
            {
                var sheet1 = excel.Workbook.Worksheets.Add("Sales Stock");
                excel.Workbook.Styles.CreateNamedStyle("HyperLink");
                // With two levels, the last table's columns are group 1, group 2 and then the
                // totals; the higher tables are read through these names.
                DataTable DT = ds.Tables[ds.Tables.Count - 1];
                string[] ColumnName_DT = DT.Columns.Cast<DataColumn>().Select(x => x.ColumnName).ToArray();
                for (int i = 0; i < ColumnName_DT.Length; i++)
                {
                    // CTS1 and CTS2 are renamed to CTS in every table that has them, which changes
                    // the DataSet held in session, so the checks below only need to test the
                    // single name CTS.
                    if (ColumnName_DT[i] == "CTS1" || ColumnName_DT[i] == "CTS2")
                    {
                        foreach (DataTable table in ds.Tables) if (table.Columns.Contains(ColumnName_DT[i])) table.Columns[ColumnName_DT[i]].ColumnName = "CTS";
                        ColumnName_DT[i] = "CTS";
                    }
                }
                // Header labels are friendlier text for four known column names; every other
                // column keeps its own name.
                for (int i = 0; i < ColumnName_DT.Length; i++)
                {
                    if (ColumnName_DT[i] == "CTS")
                    {
                        sheet1.Cells[1, (i + 1)].Value = "SIZE";
                    }
                    else if (ColumnName_DT[i] == "SALES_MAN_NAME")
                    {
                        sheet1.Cells[1, (i + 1)].Value = "SELLER";
                    }
                    else if (ColumnName_DT[i] == "STONECNT")
                    {
                        sheet1.Cells[1, (i + 1)].Value = "TOTAL STONE";
                    }
                    else if (ColumnName_DT[i] == "INQ_SOURCE")
                    {
                        sheet1.Cells[1, (i + 1)].Value = "INQ Source";
                    }
                    else
                    {
                        sheet1.Cells[1, (i + 1)].Value = ColumnName_DT[i];
                    }

                }

                int Rowcount = 0;
                // One level: each row of the only table gives one line of three columns, with the
                // size label used when the group column is CTS.
                if (ds.Tables.Count == 1)
                {
                    foreach (DataRow row in DT.Rows)
                    {
                        if (ColumnName_DT[0] == "CTS")
                        {
                            string size = GetCtsVal(row[ColumnName_DT[0]].ToString());
                            sheet1.Cells[Rowcount + 2, 1].Value = size;
                        }
                        else
                        {
                            sheet1.Cells[Rowcount + 2, 1].Value = row[ColumnName_DT[0]];
                        }
                        sheet1.Cells[Rowcount + 2, 2].Value = row[ColumnName_DT[1]];
                        sheet1.Cells[Rowcount + 2, 3].Value = row[ColumnName_DT[2]];
                        Rowcount++;
                    }
                }
                // Two levels: each top row from table 0 is written with an empty second column,
                // followed by every last-table row whose first-column text matches, with the first
                // column left blank. A top row "A" with two matching detail rows therefore takes
                // three sheet rows.
                if (ds.Tables.Count == 2)
                {
                    var firstCol = "";
                    foreach (DataRow row_S in ds.Tables[0].Rows)
                    {
                        firstCol = row_S[ColumnName_DT[0]].ToString();
                        if (ColumnName_DT[0] == "CTS")
                        {
                            string size = GetCtsVal(row_S[ColumnName_DT[0]].ToString());
                            sheet1.Cells[Rowcount + 2, 1].Value = size;
                        }
                        else
                        {
                            sheet1.Cells[Rowcount + 2, 1].Value = row_S[ColumnName_DT[0]];
                        }
                        sheet1.Cells[Rowcount + 2, 2].Value = "";
                        sheet1.Cells[Rowcount + 2, 3].Value = row_S[ColumnName_DT[2]];
                        sheet1.Cells[Rowcount + 2, 4].Value = row_S[ColumnName_DT[3]];
                        Rowcount++;
                        foreach (DataRow row in DT.Rows)
                        {
                            if (row[ColumnName_DT[0]].ToString() == firstCol)
                            {
                                sheet1.Cells[Rowcount + 2, 1].Value = "";
                                if (ColumnName_DT[1] == "CTS")
                                {
                                    string size_other = GetCtsVal(row[ColumnName_DT[1]].ToString());
                                    sheet1.Cells[Rowcount + 2, 2].Value = size_other;
                                }
                                else
                                {
                                    sheet1.Cells[Rowcount + 2, 2].Value = row[ColumnName_DT[1]];
                                }
                                sheet1.Cells[Rowcount + 2, 3].Value = row[ColumnName_DT[2]];
                                sheet1.Cells[Rowcount + 2, 4].Value = row[ColumnName_DT[3]];
                                Rowcount++;

                            }
                        }
                    }
                }
                // Three levels: each top row from table 0 comes first, then each table-1 row with
                // the same first value, then every last-table row that matches both the first and
                // second values. At each deeper level the earlier columns are blanked.
                if (ds.Tables.Count == 3)
                {
                    foreach (DataRow row_S in ds.Tables[0].Rows)
                    {
                        if (ColumnName_DT[0] == "CTS")
                        {
                            string size = GetCtsVal(row_S[ColumnName_DT[0]].ToString());
                            sheet1.Cells[Rowcount + 2, 1].Value = size;
                        }
                        else
                        {
                            sheet1.Cells[Rowcount + 2, 1].Value = row_S[ColumnName_DT[0]];
                        }
                        sheet1.Cells[Rowcount + 2, 2].Value = "";
                        sheet1.Cells[Rowcount + 2, 3].Value = "";
                        // The top row fills columns 4 and 5 using the last table's names at
                        // positions 3 and 4, so table 0 must carry those total columns.
                        sheet1.Cells[Rowcount + 2, 4].Value = row_S[ColumnName_DT[3]];
                        sheet1.Cells[Rowcount + 2, 5].Value = row_S[ColumnName_DT[4]];
                        Rowcount++;
                        foreach (DataRow row_s1 in ds.Tables[1].Rows)
                        {
                            if (row_S[ColumnName_DT[0]].ToString() == row_s1[ColumnName_DT[0]].ToString())
                            {
                                sheet1.Cells[Rowcount + 2, 1].Value = "";
                                if (ColumnName_DT[1] == "CTS")
                                {
                                    string size = GetCtsVal(row_s1[ColumnName_DT[1]].ToString());
                                    sheet1.Cells[Rowcount + 2, 2].Value = size;
                                }
                                else
                                {
                                    sheet1.Cells[Rowcount + 2, 2].Value = row_s1[ColumnName_DT[1]];
                                }
                                sheet1.Cells[Rowcount + 2, 3].Value = "";
                                sheet1.Cells[Rowcount + 2, 4].Value = row_s1[ColumnName_DT[3]];
                                sheet1.Cells[Rowcount + 2, 5].Value = row_s1[ColumnName_DT[4]];
                                Rowcount++;
                                foreach (DataRow row_S2 in DT.Rows)
                                {
                                    if ((row_S[ColumnName_DT[0]].ToString() == row_S2[ColumnName_DT[0]].ToString()) && (row_s1[ColumnName_DT[1]].ToString() == row_S2[ColumnName_DT[1]].ToString()))
                                    {
                                        sheet1.Cells[Rowcount + 2, 1].Value = "";
                                        sheet1.Cells[Rowcount + 2, 2].Value = "";
                                        if (ColumnName_DT[2] == "CTS")
                                        {
                                            string size = GetCtsVal(row_S2[ColumnName_DT[2]].ToString());
                                            sheet1.Cells[Rowcount + 2, 3].Value = size;
                                        }
                                        else
                                        {
                                            sheet1.Cells[Rowcount + 2, 3].Value = row_S2[ColumnName_DT[2]];
                                        }
                                        sheet1.Cells[Rowcount + 2, 4].Value = row_S2[ColumnName_DT[3]];
                                        sheet1.Cells[Rowcount + 2, 5].Value = row_S2[ColumnName_DT[4]];
                                        Rowcount++;
                                    }
                                }
                            }
                        }
                    }
                }

                // Rowcount holds the number of data rows written, so the border range ends at the
                // last outline line. The format "0" shows numbers without decimals.
                ExcelRange rng = sheet1.Cells[1, 1, Rowcount + 1, ColumnName_DT.Count()];
                rng.Style.HorizontalAlignment = ExcelHorizontalAlignment.Center;
                rng.Style.Numberformat.Format = "0";
                rng.Style.Border.Top.Style = ExcelBorderStyle.Thin;
                rng.Style.Border.Left.Style = ExcelBorderStyle.Thin;
                rng.Style.Border.Right.Style = ExcelBorderStyle.Thin;
                rng.Style.Border.Bottom.Style = ExcelBorderStyle.Thin;

                ExcelRange rng1 = sheet1.Cells[1, 1, 1, ColumnName_DT.Count()];
                rng1.Style.Font.SetFromFont(new System.Drawing.Font("Calibri", 10, FontStyle.Bold));
                rng1.Style.Fill.PatternType = ExcelFillStyle.Solid;
                rng1.Style.HorizontalAlignment = ExcelHorizontalAlignment.Center;
                rng1.Style.Fill.BackgroundColor.SetColor(Color.FromArgb(23, 55, 93));
                rng1.Style.Font.Color.SetColor(Color.White);
                for (int i = 1; i <= ColumnName_DT.Length; i++)
                {
                    sheet1.Column(i).AutoFit();
                }
                Byte[] bin = excel.GetAsByteArray();
                File.WriteAllBytes(path, bin);
            }
            return file_url;
        }
        catch (Exception ex)
        {
            return "Error";
        }
    }
    /// <summary>
    /// Maps a size code to its range label; anything other than "0", "1" or "2", including "" and
    /// "3", becomes "3-UP".
    /// </summary>
    public static string GetCtsVal(string val)
    {
        string A = "";

        if (val == "0")
            A = "0-0.99";
        else if (val == "1")
            A = "1-1.99";
        else if (val == "2")
            A = "2-2.99";
        else
            A = "3-UP";
        return A;
    }

    /// <summary>
    /// Hand-builds a JSON array with one object per row, writing every value as a string escaped by
    /// JavaScriptStringEncode. In a column named exactly CTS, the codes "0" to "3" become range
    /// labels. A table with no rows returns "" rather than "[]".
    /// </summary>
    public static string DataTableToJSONWithStringBuilder(DataTable table)
    {
        StringBuilder JSONString = new StringBuilder();

        if (table.Rows.Count > 0)
        {
            JSONString.Append("[");
            for (int i = 0; i < table.Rows.Count; i++)
            {

                JSONString.Append("{");
                for (int j = 0; j < table.Columns.Count; j++)
                {

                    // The two branches differ only in the trailing comma: every column except the
                    // last ends with ",", which keeps the object valid, e.g. {"A":"x","B":"y"}.
                    if (j < table.Columns.Count - 1)
                    {
                        if ((table.Columns[j].ColumnName.ToString() == "CTS") && table.Rows[i][j].ToString() == "0")
                        {
                            string A = "0-0.99";
                            JSONString.Append("\"" + table.Columns[j].ColumnName.ToString() + "\":\"" + A + "\",");
                        }
                        else if ((table.Columns[j].ColumnName.ToString() == "CTS") && table.Rows[i][j].ToString() == "1")
                        {
                            string B = "1-1.99";
                            JSONString.Append("\"" + table.Columns[j].ColumnName.ToString() + "\":\"" + B + "\",");

                        }
                        else if ((table.Columns[j].ColumnName.ToString() == "CTS") && table.Rows[i][j].ToString() == "2")
                        {
                            string C = "2-2.99";
                            JSONString.Append("\"" + table.Columns[j].ColumnName.ToString() + "\":\"" + C + "\",");

                        }
                        else if ((table.Columns[j].ColumnName.ToString() == "CTS") && table.Rows[i][j].ToString() == "3")
                        {
                            string D = "3-UP";
                            JSONString.Append("\"" + table.Columns[j].ColumnName.ToString() + "\":\"" + D + "\",");
                        }
                        else
                        {
                            JSONString.Append("\"" + table.Columns[j].ColumnName.ToString() + "\":\"" + HttpUtility.JavaScriptStringEncode(table.Rows[i][j].ToString()) + "\",");
                        }

                    }
                    else if (j == table.Columns.Count - 1)
                    {
                        if ((table.Columns[j].ColumnName.ToString() == "CTS") && table.Rows[i][j].ToString() == "0")
                        {
                            string A = "0-0.99";
                            JSONString.Append("\"" + table.Columns[j].ColumnName.ToString() + "\":\"" + A + "\"");
                        }
                        else if ((table.Columns[j].ColumnName.ToString() == "CTS") && table.Rows[i][j].ToString() == "1")
                        {
                            string B = "1-1.99";
                            JSONString.Append("\"" + table.Columns[j].ColumnName.ToString() + "\":\"" + B + "\"");
                        }
                        else if ((table.Columns[j].ColumnName.ToString() == "CTS") && table.Rows[i][j].ToString() == "2")
                        {
                            string C = "2-2.99";
                            JSONString.Append("\"" + table.Columns[j].ColumnName.ToString() + "\":\"" + C + "\"");
                        }
                        else if ((table.Columns[j].ColumnName.ToString() == "CTS") && table.Rows[i][j].ToString() == "3")
                        {
                            string D = "3-UP";
                            JSONString.Append("\"" + table.Columns[j].ColumnName.ToString() + "\":\"" + D + "\"");
                        }
                        else
                        {
                            JSONString.Append("\"" + table.Columns[j].ColumnName.ToString() + "\":\"" + HttpUtility.JavaScriptStringEncode(table.Rows[i][j].ToString()) + "\"");
                        }

                    }
                }
                // Objects are separated by commas, with none after the last row, before the
                // closing bracket.
                if (i == table.Rows.Count - 1)
                {
                    JSONString.Append("}");
                }
                else
                {
                    JSONString.Append("},");
                }
            }
            JSONString.Append("]");
        }
        return JSONString.ToString();
    }
    /// <summary>
    /// One salesman entry in the FilterGetReportData response: the name, the net value text from
    /// the summary table (or "0"), the summed rank, and all of that salesman's quality rows.
    /// </summary>
    public class KeyValue
    {
        public string SALES_MAN_NAME { get; set; }
        public string Net_Value { get; set; }
        public float Quality_Rank { get; set; }
        public List<Quality> Quality { get; set; }
    }
}
