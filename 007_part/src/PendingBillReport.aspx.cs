/*
 * Serves a pending-bill report to a browser grid and to an Excel export, both built from the same
 * stored-procedure result. GetTable runs WEB_PERFOMA_OUTSTANDING_REPORT. GetReport_SoftData and
 * ShareStock each keep only rows whose INSTRUCTION_1 is BILL-PENDING and cache that table in the
 * session under dtSessionPendBill, so either call can reuse what the other loaded. The grid path
 * maps rows to Perfomadata by reflection and returns JSON, while the export path sorts the table
 * itself and hands it to MainExcelExport.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Configuration;
using System.Reflection;
using System.IO;
using System.Web.Services;
using System.Web.Script.Serialization;
using System.Net.Mail;
using MainWebsite.DataClass;
using MainWebsite;
using MainWebsite.WebLib;
using System.Data.OleDb;

public partial class User_PendingBillReport : System.Web.UI.Page
{
    /// <summary>
    /// Read once when the class is first used, and GetTable opens every connection with it.
    /// </summary>
    public static string SoftwareConnectionString = ConfigurationManager.AppSettings["SoftwareConnectionString"];

    protected void Page_Load(object sender, EventArgs e)
    {

    }

    /// <summary>
    /// Answers a GET from the grid with every pending-bill row in one response, reading its inputs
    /// from Request.Params rather than from method arguments.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod(UseHttpGet = true, ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    public static string GetReport_SoftData()
    {
        try
        {
            HttpContext context = HttpContext.Current;
            DataTable dtable = new DataTable();

            string Secho = context.Request.Params["sEcho"];
            int RecordstartPage = Convert.ToInt32(HttpContext.Current.Request.Params["iDisplayStart"]);
            int pageSize = Convert.ToInt32(HttpContext.Current.Request.Params["iDisplayLength"]);
            string fromDate = Convert.ToString(HttpContext.Current.Request.Params["FromDate"]);
            string toDate = Convert.ToString(HttpContext.Current.Request.Params["ToDate"]);
            string dataType = Convert.ToString(HttpContext.Current.Request.Params["DataType"]);
            string groupBy = Convert.ToString(HttpContext.Current.Request.Params["Groupby"]);
            string dataTypeCall = Convert.ToString(HttpContext.Current.Request.Params["dataTypeCall"]);

            string salesID = "";
            
            List<Perfomadata> ListData = new List<Perfomadata>();

            // Three fixed USER_ID values send salesID "0" to the procedure, and every other user
            // passes the PARTY_CODE from their session.
            if (Convert.ToString(HttpContext.Current.Session["USER_ID"]) == "10559" || Convert.ToString(HttpContext.Current.Session["USER_ID"]) == "150" || Convert.ToString(HttpContext.Current.Session["USER_ID"]) == "102097")
            {
                salesID = "0";
            }
            else
            {
                salesID = Convert.ToString(HttpContext.Current.Session["PARTY_CODE"]);
            }

            // When DataType is anything other than SOFTWARE, dtable stays an empty table with no
            // columns, so the reply has zero rows.
            if (dataType == "SOFTWARE")
            {
                // The cached table is reused whatever FromDate and ToDate say, and only a
                // dataTypeCall of GotoSoftware, or an empty session, makes the procedure run again
                // with the new range.
                if (dataTypeCall != "GotoSoftware" && HttpContext.Current.Session["dtSessionPendBill"] != null)
                {
                    dtable = HttpContext.Current.Session["dtSessionPendBill"] as DataTable;
                }
                else
                {
                    dtable = GetTable(fromDate, toDate, salesID, "");
                    var Elements = dtable.AsEnumerable().Where(n => n.Field<string>("INSTRUCTION_1") == "BILL-PENDING");
                    // CopyToDataTable throws on an empty sequence, so when no row is BILL-PENDING
                    // the empty clone is used instead and keeps the column layout.
                    dtable = Elements.Any() ? Elements.CopyToDataTable() : dtable.Clone();
                    HttpContext.Current.Session["dtSessionPendBill"] = dtable;
                }
            }
            // Seller and customer sort descending by name as strings, and any unknown Groupby
            // falls through to the same seller ordering.
            if (groupBy == "SELLER")
            {
                ListData = DataTableToList(dtable).OrderByDescending(t => t.Seller_Name).ToList();
            }
            else if (groupBy == "CUSTOMER")
            {
                ListData = DataTableToList(dtable).OrderByDescending(t => t.Customer_Name).ToList();
            }
            else if (groupBy == "COUNTRY")
            {
                // COUNTRY sorts ascending on Location, and DATE parses each Trans_Date with
                // Convert.ToDateTime under the server culture, so a value that does not parse
                // throws and sends the call to the catch below.
                ListData = DataTableToList(dtable).OrderBy(t => Convert.ToString(t.Location)).ToList();
            }
            else if (groupBy == "DATE")
            {
                ListData = DataTableToList(dtable).OrderBy(t => Convert.ToDateTime(t.Trans_Date)).ToList();
            }
            else
            {
                ListData = DataTableToList(dtable).OrderByDescending(t => t.Seller_Name).ToList();
            }

            // Both record counts equal the full list length, and sEcho is echoed back so the grid
            // can match this reply to its request.
            var jsonDataThird = new
            {
                sEcho = Secho,
                iTotalDisplayRecords = ListData.Count(),
                iTotalRecords = ListData.Count(),
                aaData = ListData

            };
            JavaScriptSerializer serializerthird = new JavaScriptSerializer();
            string jsonstringthird = serializerthird.Serialize(jsonDataThird);
            return jsonstringthird;
        }
        catch (Exception ex)
        {
            // Any exception yields the same JSON shape with an empty sEcho and no rows, so the
            // grid sees an empty result rather than an error.
            List<Perfomadata> ListData = new List<Perfomadata>();

            var jsonDataThird = new
            {
                sEcho = "",
                iTotalDisplayRecords = ListData.Count(),
                iTotalRecords = ListData.Count(),
                aaData = ListData

            };
            JavaScriptSerializer serializerthird = new JavaScriptSerializer();
            string jsonstringthird = serializerthird.Serialize(jsonDataThird);
            return jsonstringthird;
        }
    }

    /// <summary>
    /// Builds the Excel file for the same report and returns its path, NODATA when no rows remain,
    /// or REDIRECT when the session has no USER_ID or has a VISITOR_ID. It reads and refreshes the
    /// same dtSessionPendBill cache as GetReport_SoftData.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    public static string ShareStock(string FromDate, string ToDate, string DataType, string Groupby, string dataTypeCall)
    {
        MainExcelExport objExcelExport = new MainExcelExport();
        string fileName = "";
        string hearderName = "";
        char Splitter = ',';
        HttpContext context = HttpContext.Current;

        string salesID = "";
        string pno = "";
        

        if (HttpContext.Current.Session["USER_ID"] != null && HttpContext.Current.Session["VISITOR_ID"] == null)
        {
            HttpContext Context = HttpContext.Current;
            DataTable dtOutput = new DataTable();
            DataTable dt2 = new DataTable();
            if (Convert.ToString(HttpContext.Current.Session["USER_ID"]) == "10559" || Convert.ToString(HttpContext.Current.Session["USER_ID"]) == "150" || Convert.ToString(HttpContext.Current.Session["USER_ID"]) == "102097")
            {
                salesID = "0";
            }
            else
            {
                salesID = Convert.ToString(HttpContext.Current.Session["PARTY_CODE"]);
            }
            if (DataType == "SOFTWARE")
            {
                if (dataTypeCall != "GotoSoftware" && HttpContext.Current.Session["dtSessionPendBill"] != null)
                {
                    dtOutput = HttpContext.Current.Session["dtSessionPendBill"] as DataTable;
                }
                else
                {
                    dtOutput = GetTable(FromDate, ToDate, salesID, pno);
                    var Elements = dtOutput.AsEnumerable().Where(n => n.Field<string>("INSTRUCTION_1") == "BILL-PENDING");
                    dtOutput = Elements.Any() ? Elements.CopyToDataTable() : dtOutput.Clone();
                    HttpContext.Current.Session["dtSessionPendBill"] = dtOutput;
                }
            }

            // Unlike the grid, every grouping here sorts descending through DefaultView, DATE
            // included, and the chosen column name is also passed to the export as hearderName.
            if (Groupby == "SELLER")
            {
                hearderName = "Seller_Name";
                dtOutput.DefaultView.Sort = "Seller_Name DESC";
            }
            else if (Groupby == "CUSTOMER")
            {
                hearderName = "Customer_Name";
                dtOutput.DefaultView.Sort = "Customer_Name DESC";
            }
            else if (Groupby == "COUNTRY")
            {
                hearderName = "Location";
                dtOutput.DefaultView.Sort = "Location DESC";
            }
            else if (Groupby == "DATE")
            {
                hearderName = "Trans_Date";
                dtOutput.DefaultView.Sort = "Trans_Date DESC";
            }
            else
            {
                hearderName = "Seller_Name";
                dtOutput.DefaultView.Sort = "Seller_Name DESC";
            }
            if (dtOutput.Rows.Count > 0)
            {
                // Setting DefaultView.Sort does not reorder the table's own rows, so ToTable
                // copies them out in sorted order before export.
                dtOutput = dtOutput.DefaultView.ToTable();
                string[] selectedColumns = dtOutput.Columns.Cast<DataColumn>().Select(x => x.ColumnName)
              .ToArray();
                DataTable dtHeaderName = new DataTable();
                dtHeaderName.Columns.Add("COLUMN_NAME", typeof(string));
                dtHeaderName.Columns.Add("CAPTION", typeof(string));
                // Builds one caption row per column. SRNO becomes SrNo, and any other name keeps
                // its column name while showing underscores as spaces, so Customer_Name is
                // captioned Customer Name.
                foreach (string colName in selectedColumns)
                {
                    DataRow dttt = dtHeaderName.NewRow();
                    if (colName.ToString() == "SRNO")
                    {
                        dttt["COLUMN_NAME"] = "SrNo";
                        dttt["CAPTION"] = "SrNo";
                    }
                    else
                    {
                        dttt["COLUMN_NAME"] = colName.ToString();
                        dttt["CAPTION"] = colName.Replace("_", " ").ToString();
                    }
                    dtHeaderName.Rows.Add(dttt);
                }


                DirectoryInfo destinationDirectory = new DirectoryInfo(HttpContext.Current.Server.MapPath("~/Files/Stock"));
                // The file goes under ~/Files/Stock, and whatever GeneratePerfomaWebExcel returns
                // is passed straight back to the caller.
                string resultPath = objExcelExport.GeneratePerfomaWebExcel(destinationDirectory, dtOutput, dtHeaderName, hearderName, "", "PendingBillReport");

                fileName = resultPath;
            }
            else
            {
                fileName = "NODATA";
            }
        }
        else
        {
            fileName = "REDIRECT";
        }
        return fileName;
    }

    /// <summary>
    /// Sends all four arguments to the procedure as string parameters, with null turned into an
    /// empty string, and returns the filled table. The connection is disposed in finally whether or
    /// not the query succeeds.
    /// </summary>
    public static DataTable GetTable(string FromDate, string ToDate, string salesID, string pno)
    {
        DataTable IdataTable = new DataTable();
        string connString = SoftwareConnectionString;
        SqlConnection conn = new SqlConnection(connString);
        string squery = "EXEC WEB_PERFOMA_OUTSTANDING_REPORT @FromDate, @ToDate, @SalesID, @Pno";

        try
        {
            conn.Open();

            SqlCommand selectCommand = new SqlCommand(squery, conn);
            // A CommandTimeout of zero lets the command run with no time limit.
            selectCommand.CommandTimeout = 0;
            selectCommand.CommandType = CommandType.Text;
            selectCommand.Parameters.AddWithValue("@FromDate", FromDate ?? "");
            selectCommand.Parameters.AddWithValue("@ToDate", ToDate ?? "");
            selectCommand.Parameters.AddWithValue("@SalesID", salesID ?? "");
            selectCommand.Parameters.AddWithValue("@Pno", pno ?? "");

            selectCommand.ExecuteNonQuery();

            SqlDataAdapter da = new SqlDataAdapter(selectCommand);
            da.Fill(IdataTable);

            conn.Close();
        }
        catch (Exception ex)
        {
            throw ex;
        }
        finally
        {
            if (conn != null)
                conn.Dispose();
        }
        return IdataTable;

    }

    /// <summary>
    /// Copies each row into a new Perfomadata by matching every public property name to a column of
    /// the same name and converting the value with Convert.ChangeType. A missing column or a value
    /// that cannot convert leaves that property at its default, so a row without Seller_Seq gets 0.
    /// An exception outside the per-property loop stops the loop and returns the rows converted so
    /// far.
    /// </summary>
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    public static List<Perfomadata> DataTableToList(DataTable table) {
        var list = new List<Perfomadata>();

        try
        {
            foreach (var row in table.AsEnumerable())
            {
                var obj = new Perfomadata();

                foreach (var prop in obj.GetType().GetProperties())
                {
                    try
                    {
                        PropertyInfo propertyInfo = obj.GetType().GetProperty(prop.Name);
                        propertyInfo.SetValue(obj, Convert.ChangeType(row[prop.Name], propertyInfo.PropertyType), null);
                    }
                    catch
                    {
                        continue;
                    }
                }

                list.Add(obj);
            }
        }
        catch
        {
           
        }

        return list;
    }

    public enum JoinType
    {
        Inner,
        Left
    }

    public class Perfomacls
    {
        public string Groupby_Name { get; set; }
        public List<Perfomadata> Perfomadata { get; set; }
    }
    /// <summary>
    /// Property names double as the column names DataTableToList looks up and as the JSON keys sent
    /// in aaData, so renaming one changes both the mapping and what the grid receives.
    /// </summary>
    public class Perfomadata
    {
        public int SRNO { get; set; }
        public string Trans_Date { get; set; }
        public string Trans_Time { get; set; }
        public string Days { get; set; }
        public string Customer_Name { get; set; }
        public int Seller_Seq { get; set; }
        public string Seller_Name { get; set; }
        public string Ship_Direct { get; set; }
        public string Inq_Source { get; set; }
        public string Location { get; set; }
        public string  PacketNo { get; set; }
        public string Stage { get; set; }
        public string DNA { get; set; }
        public string  PONo { get; set; }
        public string Parameters { get; set; }
        public float Rate { get; set; }
        public float VALUE { get; set; }
        public float  Final { get; set; }
        public float NetRate { get; set; }
        public float NetValue { get; set; }
        public string Instruction { get; set; }
    }
}
