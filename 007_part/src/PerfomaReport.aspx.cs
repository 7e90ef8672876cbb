/*
 * Serves a pro-forma outstanding report page through static AJAX page methods that return JSON
 * strings or a file name. Rows from a stored procedure are cached per session under "dtSession".
 * The grid, detail and export calls read that cache, left-join it with the seller instruction list
 * on PacketNo, narrow it by DataType with DataView row filters, and order it by Groupby.
 * GetReport_SoftData returns a DataTables-style grid payload, and ShareStock writes the same
 * selection to an Excel file. Save_Instruction and Get_Instruction write and read per-packet
 * instructions through DataClass.DataQuery.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Script.Serialization;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Script.Services;
using MainWebsite;
using DataClass = MainWebsite.DataClass;
using System.Linq.Expressions;
using System.Reflection;

public partial class User_PerfomaReport : System.Web.UI.Page
{
    /// <summary>
    /// Read from appSettings once, when the class is first used; every GetTable call opens its
    /// connection with this value.
    /// </summary>
    public static string SoftwareConnectionString = ConfigurationManager.AppSettings["SoftwareConnectionString"];
    /// <summary>
    /// Holds a group label together with the rows that belong to it.
    /// </summary>
    public class Perfomacls
    {
        public string Groupby_Name { get; set; }
        public List<Perfomadata> Perfomadata { get; set; }
    }
    /// <summary>
    /// One report row. DataTableToList fills each property from the DataTable column with the same
    /// name. JavaScriptSerializer then emits the property names as the JSON keys in aaData, so
    /// renaming a property changes both the column it reads and the key the client sees.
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
        public string PacketNo { get; set; }
        public string Stage { get; set; }
        public string DNA { get; set; }
        public string PONo { get; set; }
        public string Parameters { get; set; }
        /// <summary>
        /// Numeric properties are filled through Convert.ChangeType, so a cell that can't convert
        /// to float, such as DBNull, leaves the property at 0.
        /// </summary>
        public float Rate { get; set; }
        public float VALUE { get; set; }
        public float Final { get; set; }
        public float NetRate { get; set; }
        public float NetValue { get; set; }
        public string Instruction { get; set; }

        public string COMMENTS { get; set; }
        /// <summary>
        /// The shipment, consignment and detail filters compare this with 1. A missing or
        /// unconvertible column leaves it at 0, and those filters then drop the row.
        /// </summary>
        public int IS_SALESMAN_APPROVED { get; set; }
        public int IS_MODERATOR_APPROVED { get; set; }
        public string Instruction_1 { get; set; }
        public string PRF_TYPE { get; set; }

        public float WGT { get; set; }
        public string SHAPE { get; set; }
        public string COLOR { get; set; }
        public string SHADE { get; set; }
        public string PURITY { get; set; }
        public string CUT { get; set; }
        public string POLISH { get; set; }
        public string SYMM { get; set; }
        public string FLS { get; set; }
        public string LAB { get; set; }
        public string REPORT_NO { get; set; }
        public float LENGTH { get; set; }
        public float WIDTH { get; set; }
        public float DEPTH { get; set; }
        public float DEPTH_PER { get; set; }
        public float TABLE_PER { get; set; }
        public float RATIO { get; set; }

        public float DISC_PER { get; set; }
        public float AD_RATE { get; set; }
        public float AD_VALUE { get; set; }
        public float LESS_1_PER { get; set; }
        public float LESS_2_PER { get; set; }
        public float EXPORT_RATE { get; set; }
        public float EXPORT_VALUE { get; set; }

        public float EXCH_RATE { get; set; }
        public float AMOUNT { get; set; }


        public string PURCHASER { get; set; }
        public string INVOICE_NO { get; set; }
        public string BILL_TYPE_NAME { get; set; }

        public string TERMS { get; set; }


        public string TRACKING_CODE { get; set; }

        public string TRACKING_DESC { get; set; }

        public string LAST_UPDATE_TIME { get; set; }

        public string ENTRY_TIME { get; set; }

        public string SHIP_TO_NAME { get; set; }

        public string SALESMAN_CONF_TIME { get; set; }

        public string SALESMAN_CONF_SEQ { get; set; }

        public string SALESMAN_CONF_NAME { get; set; }
        public string DIAMOND_STOCK_TO_PRF_SCAN_TIME { get; set; }

        public string DIAMOND_STOCK_TO_PRF_SCAN_USER_SEQ { get; set; }

        public string DIAMOND_STOCK_TO_PRF_SCAN_USER_NAME { get; set; }

        public string CERT_STOCK_TO_PRF_SCAN_TIME { get; set; }

        public string CERT_STOCK_TO_PRF_SCAN_USER_SEQ { get; set; }

        public string CERT_STOCK_TO_PRF_SCAN_USER_NAME { get; set; }
        public string MODERATOR_CONF_TIME { get; set; }

        public string MODERATOR_SEQ { get; set; }

        public string MODERATOR_CONF_NAME { get; set; }

        public string ACCOUNT_APPROVAL_TIME { get; set; }

        public string ACCOUNT_APPROVAL_USER_SEQ { get; set; }

        public string ACCOUNT_APPROVAL_USER_NAME { get; set; }

        public string INVOICE_TIME { get; set; }

        public string INVOICE_NO1 { get; set; }

        public string INVOICE_MAS_SEQ { get; set; }

        public string DIAMOND_PRF_TO_BILL_SCAN_TIME { get; set; }

        public string DIAMOND_PRF_TO_BILL_SCAN_USER_SEQ { get; set; }

        public string DIAMOND_PRF_TO_BILL_SCAN_USER_NAME { get; set; }

        public string GEMPRINT_ISSUE_TIME { get; set; }

        public string GEMPRINT_RECIVE_TIME { get; set; }

        public string CERT_PRF_TO_BILL_SCAN_TIME { get; set; }

        public string CERT_PRF_TO_BILL_SCAN_USER_SEQ { get; set; }

        public string CERT_PRF_TO_BILL_SCAN_USER_NAME { get; set; }

        public string DIAMOND_ISSUE_TO_SHIPMENT_TIME { get; set; }

        public string DIAMOND_ISSUE_TO_SHIPMENT_USER_SEQ { get; set; }

        public string DIAMOND_ISSUE_TO_SHIPMENT_USER_NAME { get; set; }

        public string DIAMOND_RECEIVED_AT_SHIPMENT_TIME { get; set; }

        public string DIAMOND_RECEIVED_AT_SHIPMENT_USER_SEQ { get; set; }

        public string DIAMOND_RECEIVED_AT_SHIPMENT_USER_NAME { get; set; }

        public string CERT_ISSUE_TO_SHIPMENT_TIME { get; set; }

        public string CERT_ISSUE_TO_SHIPMENT_USER_SEQ { get; set; }

        public string CERT_ISSUE_TO_SHIPMENT_USER_NAME { get; set; }

        public string CERT_RECEIVED_AT_SHIPMENT_TIME { get; set; }

        public string CERT_RECEIVED_AT_SHIPMENT_USER_SEQ { get; set; }

        public string CERT_RECEIVED_AT_SHIPMENT_USER_NAME { get; set; }

        public string PARCEL_WEIGHT { get; set; }

        public string WEIGHT_DONE_TIME { get; set; }

        public string WEIGHT_DONE_USER_SEQ { get; set; }

        public string WEIGHT_DONE_USER_NAME { get; set; }

        public string FINAL_INVOICE_PRINT_TIME { get; set; }

        public string FINAL_INVOICE_PRINT_USER_SEQ { get; set; }

        public string FINAL_INVOICE_PRINT_USER_NAME { get; set; }

        public string OUT_FOR_EXPORT_TIME { get; set; }

        public string OUT_FOR_EXPORT_USER_SEQ { get; set; }

        public string OUT_FOR_EXPORT_USER_NAME { get; set; }

        public string WEB_USER_ID { get; set; }

    }
    /// <summary>
    /// Pairs a packet number with its instruction text.
    /// </summary>
    public class InstructionCls
    {
        public string PacketNO { get; set; }
        public string Instruction { get; set; }
    }
    /// <summary>
    /// Chooses the strategy in JoinTwoDataTablesOnOneColumn: Inner keeps only matched left rows,
    /// while Left keeps every left row and pads the unmatched ones.
    /// </summary>
    public enum JoinType
    {
        Inner,
        Left,
    }
    protected System.Web.Profile.DefaultProfile Profile
    {
        get { return (System.Web.Profile.DefaultProfile)Context.Profile; }
    }
    protected ASP.global_asax ApplicationInstance
    {
        get
        {
            return (ASP.global_asax)(this.Context.ApplicationInstance);
        }
    }
    /// <summary>
    /// Empty; the page's data is served through the static web methods.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {

    }

      
    /// <summary>
    /// Answers a GET from a DataTables-style grid. It reads the filters from the request
    /// parameters, refreshes or reuses the session table, narrows it by DataType, and sorts it by
    /// Groupby. It returns sEcho, the counts and the rows as JSON, and both counts equal the number
    /// of rows returned.
    /// </summary>
    [ScriptMethod(UseHttpGet = true, ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    [System.Web.Services.WebMethod(EnableSession = true)]
    public static string GetReport_SoftData()
    {
        try
        {
            HttpContext context = HttpContext.Current;
            DataTable dtResult = new DataTable();
            // sEcho is returned unchanged so the grid can match the response to its request.
            string strEcho = context.Request.Params["sEcho"];
            int iDisplayStart = Convert.ToInt32(HttpContext.Current.Request.Params["iDisplayStart"]);
            int iDisplayLength = Convert.ToInt32(HttpContext.Current.Request.Params["iDisplayLength"]);
            string FromDate = Convert.ToString(HttpContext.Current.Request.Params["FromDate"]);
            string ToDate = Convert.ToString(HttpContext.Current.Request.Params["ToDate"]);
            string DataType = Convert.ToString(HttpContext.Current.Request.Params["DataType"]);
            string Groupby = Convert.ToString(HttpContext.Current.Request.Params["Groupby"]);
            string Update_Type = Convert.ToString(HttpContext.Current.Request.Params["dataTypeCall"]);
            string sales = "";

            List<Perfomadata> FilteredData = new List<Perfomadata>();
            // For the four listed session USER_ID values, sales becomes "0". Every other user
            // sends their session PARTY_CODE, which reaches the procedure as @SalesID.
            if (Convert.ToString(HttpContext.Current.Session["USER_ID"]) == "10559" || Convert.ToString(HttpContext.Current.Session["USER_ID"]) == "150" || Convert.ToString(HttpContext.Current.Session["USER_ID"]) == "102097" || Convert.ToString(HttpContext.Current.Session["USER_ID"]) == "126139")
            {
                sales = "0";

            }
            else
            {
                sales = Convert.ToString(HttpContext.Current.Session["PARTY_CODE"]);
            }


            // The session table is reused across calls. It is reloaded only when the client sends
            // "GotoSoftware" or when nothing is cached yet. Without that flag, a changed FromDate
            // or ToDate does not alter the rows the cached DataType branches read.
            DataTable dt = HttpContext.Current.Session["dtSession"] as DataTable;

            if (Update_Type == "GotoSoftware" || dt == null || dt.Rows.Count <= 0)
            {
                var data1 = GetTable(FromDate, ToDate, sales, "");
                HttpContext.Current.Session["dtSession"] = data1;
            }

            // Each of these branches left-joins the cached rows with the seller instruction list
            // on PacketNo, so every cached row survives even without an instruction. It then
            // applies a RowFilter, and dv.ToTable() copies only the rows that pass.
            if (DataType == "SOFTWARE")
            {
                DataTable dt1 = HttpContext.Current.Session["dtSession"] as DataTable;
                DataTable dt2 = DataClass.DataQuery.Seller_Instruction_List();
                dtResult = JoinTwoDataTablesOnOneColumn(dt1, dt2, "PacketNo", JoinType.Left);
                DataView dv = dtResult.DefaultView;
                // SOFTWARE keeps PRF rows only, with no approval check.
                dv.RowFilter = "(PRF_TYPE ='PRF' )";
                dtResult = dv.ToTable();
            }
            else if (DataType == "HKSHIPMENT")
            {
                DataTable dt1 = HttpContext.Current.Session["dtSession"] as DataTable;
                DataTable dt2 = DataClass.DataQuery.Seller_Instruction_List();
                dtResult = JoinTwoDataTablesOnOneColumn(dt1, dt2, "PacketNo", JoinType.Left);
                DataView dv = dtResult.DefaultView;
                dv.RowFilter = "(Instruction_1 like '%SHIP TO HK%' OR Instruction LIKE '%SHIP TO HK%') AND IS_SALESMAN_APPROVED = 1 AND ( PRF_TYPE ='PRF' )";
                dtResult = dv.ToTable();
                FilteredData = DataTableToList(dtResult).Where(row => (row.Instruction_1.Contains("SHIP TO HK") || row.Instruction.Contains("SHIP TO HK")) && (row.IS_SALESMAN_APPROVED == 1)).ToList();

            }
            else if (DataType == "NYSHIPMENT")
            {
                DataTable dt1 = HttpContext.Current.Session["dtSession"] as DataTable;
                DataTable dt2 = DataClass.DataQuery.Seller_Instruction_List();
                dtResult = JoinTwoDataTablesOnOneColumn(dt1, dt2, "PacketNo", JoinType.Left);
                DataView dv = dtResult.DefaultView;
                dv.RowFilter = "(Instruction_1 like '%SHIP TO NY%' OR Instruction LIKE '%SHIP TO NY%') AND IS_SALESMAN_APPROVED = 1 AND ( PRF_TYPE ='PRF' )";
                dtResult = dv.ToTable();
                FilteredData = DataTableToList(dtResult).Where(row => (row.Instruction_1.Contains("SHIP TO NY") || row.Instruction.Contains("SHIP TO NY")) && (row.IS_SALESMAN_APPROVED == 1)).ToList();
            }
            else if (DataType == "CONSIGNMENT")
            {
                DataTable dt1 = HttpContext.Current.Session["dtSession"] as DataTable;
                DataTable dt2 = DataClass.DataQuery.Seller_Instruction_List();
                dtResult = JoinTwoDataTablesOnOneColumn(dt1, dt2, "PacketNo", JoinType.Left);
                DataView dv = dtResult.DefaultView;
                // Consignment rows are recognised only by PRF_TYPE 'CONS_PRF', with no
                // instruction-text check.
                dv.RowFilter = "(PRF_TYPE ='CONS_PRF' ) AND IS_SALESMAN_APPROVED = 1";
                dtResult = dv.ToTable();
                FilteredData = DataTableToList(dtResult).Where(row => (row.IS_SALESMAN_APPROVED == 1)).ToList();
            }
            else
            {
                // Any other DataType skips the cache and the instruction join. It queries
                // Get_Perfoma_List directly with the date range and sales code.
                dtResult = DataClass.DataQuery.Get_Perfoma_List(FromDate, ToDate, sales, "", "");
            }

            // The list is rebuilt here from dtResult, which already carries the DataType filter.
            // SELLER, CUSTOMER and unknown values sort descending by name, while COUNTRY and DATE
            // sort ascending.
            if (Groupby == "SELLER")
            {
                FilteredData = DataTableToList(dtResult).OrderByDescending(t => t.Seller_Name).ToList();
            }
            else if (Groupby == "CUSTOMER")
            {
                FilteredData = DataTableToList(dtResult).OrderByDescending(t => t.Customer_Name).ToList();
            }
            else if (Groupby == "COUNTRY")
            {
                FilteredData = DataTableToList(dtResult).OrderBy(t => Convert.ToString(t.Location)).ToList();
            }
            else if (Groupby == "DATE")
            {
                // Convert.ToDateTime parses with the server culture. A Trans_Date it cannot parse
                // throws, and the catch then returns an empty grid. A null Trans_Date becomes
                // DateTime.MinValue and sorts first.
                FilteredData = DataTableToList(dtResult).OrderBy(t => Convert.ToDateTime(t.Trans_Date)).ToList();
            }
            else
            {
                FilteredData = DataTableToList(dtResult).OrderByDescending(t => t.Seller_Name).ToList();
            }

            var returnedData = new
            {
                sEcho = strEcho,
                iTotalRecords = FilteredData.Count(),
                iTotalDisplayRecords = FilteredData.Count(),
                aaData = FilteredData
            };
            JavaScriptSerializer jss = new JavaScriptSerializer();
            string json = jss.Serialize(returnedData);
            return json;
        }
        catch (Exception ex)
        {
            // Any failure, including a failed database call, is reported as an empty payload with
            // a blank sEcho rather than as an error status.
            List<Perfomadata> FilteredData = new List<Perfomadata>();
            var returnedData = new
            {
                sEcho = "",
                iTotalRecords = FilteredData.Count(),
                iTotalDisplayRecords = FilteredData.Count(),
                aaData = FilteredData
            };

            JavaScriptSerializer jss = new JavaScriptSerializer();
            string json = jss.Serialize(returnedData);
            return json;
        }
    }

    /// <summary>
    /// Saves one instruction for one or several packets. For several packets, PacketNo and
    /// SellerCode are comma-separated lists that pair by position. For example, PacketNo "A1,B2"
    /// with SellerCode "5,7" stores (5, A1) and (7, B2). Instruction, Comment, Approve and
    /// Moderator are shared by every packet.
    /// </summary>
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    [System.Web.Services.WebMethod(EnableSession = true)]
    public static string Save_Instruction(string SellerCode, string PacketNo, string Instruction, string Comment, int Approve = 0,int Moderator = 0)
    {
        try {

            // IndexOf > 0 means a comma after the first character. A value that starts with a
            // comma takes the single-packet path and is passed whole.
            if (PacketNo.IndexOf(",") > 0)
            {
                for (int i = 0; i < PacketNo.Split(',').Count(); i++)
                {
                    // If there are fewer seller codes than packets, or a code is not numeric, the
                    // loop throws partway through. Packets saved before that point stay saved, and
                    // the method returns "Error".
                    int Seller_Code = Convert.ToInt32(SellerCode.Split(',')[i]);
                    DataClass.DataQuery.AddInstruction(Seller_Code, PacketNo.Split(',')[i], Instruction, Comment, Approve,Moderator);
                }
            }
            else
            {
                DataClass.DataQuery.AddInstruction(Convert.ToInt32(SellerCode), PacketNo, Instruction, Comment, Approve, Moderator);
            }
            return "Save";
        }
        catch (Exception ex)
        {
            // Callers only ever see "Save" or "Error"; the exception detail is discarded.
            return "Error";
        }
    }

    /// <summary>
    /// Returns the stored instruction rows for one packet and seller as a JSON array string. It
    /// returns "" when the lookup fails, and also when no row exists, because the JSON builder
    /// emits nothing for an empty table.
    /// </summary>
    [System.Web.Services.WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static string Get_Instruction(string packet_No, string SellerCode)
    {
        try {
            DataTable dt = DataClass.DataQuery.Seller_Instruction_Data(packet_No, Convert.ToInt32(SellerCode));
            string jsonString = string.Empty;
            jsonString = DataTableToJSONWithStringBuilder(dt);

            return jsonString;
        }
        catch (Exception ex)
        {
            return "";
        }
    }

    /// <summary>
    /// Returns the salesman-approved rows for one packet from the session cache, in the same
    /// payload shape as GetReport_SoftData. If nothing is cached, it loads the report with every
    /// filter blank and caches that. A later GetReport_SoftData call then reuses these rows unless
    /// it sends "GotoSoftware".
    /// </summary>
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    [System.Web.Services.WebMethod(EnableSession = true)]
    public static string Get_PacketInstructionDetail(string packet_No)
    {
        try
        {
            List<Perfomadata> FilteredData = new List<Perfomadata>();
            DataTable dt1 = HttpContext.Current.Session["dtSession"] as DataTable;

            DataTable dt = new DataTable();
            if (dt1 == null || dt1.Rows.Count <= 0)
            {
                var data1 = GetTable("", "", "", "");
                HttpContext.Current.Session["dtSession"] = data1;
                DataView dv = data1.DefaultView;
                // The packet number goes through EscapeFilterLiteral, so a quote inside it cannot
                // end the filter's string literal.
                dv.RowFilter = "PACKETNO = '" + EscapeFilterLiteral(packet_No) + "'";
                dt = dv.ToTable();

                FilteredData = DataTableToList(dt).Where(row => row.IS_SALESMAN_APPROVED == 1).ToList();
            }
            else
            {
                DataTable dt2 = HttpContext.Current.Session["dtSession"] as DataTable;
                // RowFilter here is set on the cached table's own DefaultView and stays there. The
                // joins read Rows directly, so they still see every row.
                DataView dv = dt2.DefaultView;
                dv.RowFilter = "PACKETNO = '" + EscapeFilterLiteral(packet_No) + "'";
                dt = dv.ToTable();
                FilteredData = DataTableToList(dt).Where(row => row.IS_SALESMAN_APPROVED == 1).ToList();
            }

            var returnedData = new
            {
                sEcho = "",
                iTotalRecords = FilteredData.Count(),
                iTotalDisplayRecords = FilteredData.Count(),
                aaData = FilteredData
            };

            JavaScriptSerializer jss = new JavaScriptSerializer();
            string json = jss.Serialize(returnedData);
            return json;
        }
        catch (Exception ex)
        {
            return "";
        }
    }

    /// <summary>
    /// Doubles each single quote so the value can sit inside a RowFilter string literal; for
    /// example, O'B becomes O''B. Null becomes an empty literal.
    /// </summary>
    private static string EscapeFilterLiteral(string value)
    {
        return (value ?? string.Empty).Replace("'", "''");
    }

    /// <summary>
    /// Maps each row to a new Perfomadata by reflection, copying the column whose name matches each
    /// property through Convert.ChangeType. A missing column or a value that won't convert is
    /// skipped silently and leaves that property at its default. Each row therefore yields one
    /// object, and the list comes back empty if enumerating the table itself fails.
    /// </summary>
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static List<Perfomadata> DataTableToList(DataTable table)
    {
        List<Perfomadata> list = new List<Perfomadata>();
        try
        {
            foreach (var row in table.AsEnumerable())
            {
                Perfomadata obj1 = new Perfomadata();
                foreach (System.Reflection.PropertyInfo prop in obj1.GetType().GetProperties())
                {
                    try
                    {
                        PropertyInfo propertyInfo = obj1.GetType().GetProperty(prop.Name);
                        propertyInfo.SetValue(obj1, Convert.ChangeType(row[prop.Name], propertyInfo.PropertyType), null);
                    }
                    catch
                    {

                    }
                }
                list.Add(obj1);
            }
            return list;
        }
        catch
        {
            return list;
        }
    }

    /// <summary>
    /// Runs WEB_PERFOMA_OUTSTANDING_REPORT with the four values as SQL parameters and returns its
    /// result set. Null arguments are sent as empty strings, so blank filters reach the procedure
    /// as ''. Errors propagate to the caller after the connection has been disposed.
    /// </summary>
    public static DataTable GetTable(string FromDate, string ToDate, string salesID, string pno)
    {
        DataTable dtPerform = new DataTable();
        string myConnection = SoftwareConnectionString;
        SqlConnection strConnection = new SqlConnection(myConnection);
        string SqlSelect = "EXEC WEB_PERFOMA_OUTSTANDING_REPORT @FromDate, @ToDate, @SalesID, @PacketNo";
        try
        {
            strConnection.Open();
            SqlCommand cmd = new SqlCommand(SqlSelect, strConnection);
            // A CommandTimeout of 0 lets the procedure run with no time limit.
            cmd.CommandTimeout = 0;
            cmd.CommandType = CommandType.Text;
            cmd.Parameters.AddWithValue("@FromDate", FromDate ?? string.Empty);
            cmd.Parameters.AddWithValue("@ToDate", ToDate ?? string.Empty);
            cmd.Parameters.AddWithValue("@SalesID", salesID ?? string.Empty);
            cmd.Parameters.AddWithValue("@PacketNo", pno ?? string.Empty);
            cmd.ExecuteNonQuery();
            // The adapter is built on the same command and open connection, so Fill reads the
            // procedure's rows from that connection.
            SqlDataAdapter sda = new SqlDataAdapter(cmd);
            sda.Fill(dtPerform);
            strConnection.Close();
        }
        catch (Exception ex) { throw ex; }
        finally { if (strConnection != null) strConnection.Dispose(); }
        return dtPerform;
    }

    /// <summary>
    /// Serializes every cell as a JSON string through ToString, so numbers and dates arrive quoted
    /// and DBNull arrives as "". An empty table returns "" rather than "[]".
    /// </summary>
    public static string DataTableToJSONWithStringBuilder(DataTable table)
    {
        var JSONString = new StringBuilder();
        if (table.Rows.Count > 0)
        {
            JSONString.Append("[");
            for (int i = 0; i < table.Rows.Count; i++)
            {
                JSONString.Append("{");
                for (int j = 0; j < table.Columns.Count; j++)
                {
                    if (j < table.Columns.Count - 1)
                    {
                        // Each value passes through JavaScriptSerializer, so quotes and
                        // backslashes inside it are escaped. A comma follows every column except
                        // the last, which the branch below writes without one.
                        JSONString.Append("\"" + table.Columns[j].ColumnName.ToString() + "\":" + new JavaScriptSerializer().Serialize(table.Rows[i][j].ToString()) + ",");
                    }
                    else if (j == table.Columns.Count - 1)
                    {
                        JSONString.Append("\"" + table.Columns[j].ColumnName.ToString() + "\":" + new JavaScriptSerializer().Serialize(table.Rows[i][j].ToString()));
                    }
                }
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

    // Data Join 

    public static DataTable JoinDataTables(DataTable t1, DataTable t2, params Func<DataRow, DataRow, bool>[] joinOn)
    {
        // Inner-joins t1 and t2, keeping a pair of rows when every joinOn predicate returns true.
        // With no predicates, every pair matches and the result is a cross product. Each t1 row
        // scans all of t2. Result columns are t1's followed by t2's, deduplicated by name. For a
        // shared name, t2's value is written last and wins: t1 {Id, Name} with t2 {Id, Rate} gives
        // {Id, Name, Rate}, with Id taken from t2.
        DataTable result = new DataTable();
        foreach (DataColumn col in t1.Columns)
        {
            // Only the name and type are copied; expressions, keys and constraints of the source
            // columns are not carried over.
            if (result.Columns[col.ColumnName] == null)
                result.Columns.Add(col.ColumnName, col.DataType);
        }
        foreach (DataColumn col in t2.Columns)
        {
            if (result.Columns[col.ColumnName] == null)
                result.Columns.Add(col.ColumnName, col.DataType);
        }
        foreach (DataRow row1 in t1.Rows)
        {
            var joinRows = t2.AsEnumerable().Where(row2 =>
            {
                foreach (var parameter in joinOn)
                {
                    if (!parameter(row1, row2)) return false;
                }
                return true;
            });
            foreach (DataRow row2 in joinRows)
            {
                DataRow row = result.NewRow();
                foreach (DataColumn col1 in t1.Columns)
                {
                    row[col1.ColumnName] = row1[col1.ColumnName];
                }
                foreach (DataColumn col2 in t2.Columns)
                {
                    row[col2.ColumnName] = row2[col2.ColumnName];
                }
                result.Rows.Add(row);
            }
        }
        return result;
    }

    /// <summary>
    /// Joins two tables on one column into a new table: the left columns first, then the right
    /// columns the left lacks. The right key is renamed to colToJoinOn + "_2" so it forms its own
    /// column during the join, and it is dropped at the end. For example, left {PacketNo, Stage}
    /// and right {PacketNo, Instruction} work through {PacketNo, Stage, PacketNo_2, Instruction}
    /// and return {PacketNo, Stage, Instruction}.
    /// </summary>
    public static DataTable JoinTwoDataTablesOnOneColumn(DataTable dtblLeft, DataTable dtblRight, string colToJoinOn, JoinType joinType)
    {
        string strTempColName = colToJoinOn + "_2";
        // The rename changes dtblRight itself, which the caller still holds. The normal return
        // path renames it back.
        if (dtblRight.Columns.Contains(colToJoinOn))
            dtblRight.Columns[colToJoinOn].ColumnName = strTempColName;

        DataTable dtblResult = dtblLeft.Clone();

        // Precondition: each result row is the left ItemArray followed by the whole right
        // ItemArray. The values line up with these columns only when no right column other than
        // the key shares a name with a left column.
        var colNotPartOfResult = dtblRight.Columns.OfType<DataColumn>()
                                                .Select(dc => new DataColumn(dc.ColumnName, dc.DataType,
                                                                                dc.Expression, dc.ColumnMapping))
                                                .AsEnumerable()
                                                .Where(dc => !dtblResult.Columns.Contains(dc.ColumnName));

        dtblResult.Columns.AddRange(colNotPartOfResult.ToArray());

        // If either table lacks the key, the merged schema is returned with no rows, and the key
        // column is added if it is absent.
        if (!(dtblLeft.Columns.Contains(colToJoinOn)) || !(dtblRight.Columns.Contains(colToJoinOn) || dtblRight.Columns.Contains(strTempColName)))
        {
            if (!dtblResult.Columns.Contains(colToJoinOn))
                dtblResult.Columns.Add(colToJoinOn);

            return dtblResult;
        }

        // Keys are matched with object.Equals on the cell values, so both key columns must hold
        // the same .NET type; an int 5 never equals the string "5".
        switch (joinType)
        {
            case JoinType.Inner:
                // Compares every left row with every right row, and emits one row per matching
                // pair.
                var rowsUnion = from rowLeft in dtblLeft.AsEnumerable()
                                from rowRight in dtblRight.AsEnumerable()
                                where rowLeft[colToJoinOn].Equals(rowRight[strTempColName])
                                select rowLeft.ItemArray.Concat(rowRight.ItemArray).ToArray();

                foreach (var values in rowsUnion)
                {
                    dtblResult.Rows.Add(values);
                }
                break;
            case JoinType.Left:
                // The group join keeps each left row once per matching right row. A left row with
                // no match is kept once and padded with a fresh right row's ItemArray, which holds
                // each column's default value, normally DBNull.
                var rowsLeft = from rowLeft in dtblLeft.AsEnumerable()
                               join rowRight in dtblRight.AsEnumerable()
                                 on rowLeft[colToJoinOn] equals rowRight[strTempColName]
                                 into gj
                               from subRight in gj.DefaultIfEmpty()
                               select rowLeft.ItemArray.Concat((subRight == null) ?
                                                               dtblRight.NewRow().ItemArray :
                                                               subRight.ItemArray).ToArray();

                foreach (var values in rowsLeft)
                {
                    dtblResult.Rows.Add(values);
                }
                break;
        }

        // Restores the caller's right-table column name, then removes the temporary key copy from
        // the result.
        dtblRight.Columns[strTempColName].ColumnName = colToJoinOn;
        dtblResult.Columns.Remove(strTempColName);
        return dtblResult;
    }

    /// <summary>
    /// Builds the same DataType selection as GetReport_SoftData and writes it to an Excel file
    /// under ~/Files/Stock. It returns the name from GeneratePerfomaWebExcel, or "NODATA" for zero
    /// rows. It returns "REDIRECT" when the session has no USER_ID or has a VISITOR_ID.
    /// </summary>
    [System.Web.Services.WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static string ShareStock(string FromDate, string ToDate, string DataType, string Groupby, string dataTypeCall)
    {
        MainExcelExport ObjExl = new MainExcelExport();
        string strResult = "";
        string col_name = "";
        string sp_name = "";
        if (HttpContext.Current.Session["USER_ID"] != null && HttpContext.Current.Session["VISITOR_ID"] == null)
        {
            HttpContext context = HttpContext.Current;
            DataTable dtResult = new DataTable();
            DataTable dtTest = new DataTable();
            string sales = "";
            if (Convert.ToString(HttpContext.Current.Session["USER_ID"]) == "10559" || Convert.ToString(HttpContext.Current.Session["USER_ID"]) == "150" || Convert.ToString(HttpContext.Current.Session["USER_ID"]) == "102097" || Convert.ToString(HttpContext.Current.Session["USER_ID"]) == "126139")
            {
                sales = "0";

            }
            else
            {
                sales = Convert.ToString(HttpContext.Current.Session["PARTY_CODE"]);
            }

            // Unlike GetReport_SoftData, this reloads the cache only for "GotoSoftware" and not
            // when it is empty. The four joined DataType branches therefore depend on an earlier
            // call having filled dtSession.
            if (dataTypeCall == "GotoSoftware")
            {
                var data1 = GetTable(FromDate, ToDate, sales, "");
                HttpContext.Current.Session["dtSession"] = data1;

            }

            if (DataType == "SOFTWARE")
            {
                DataTable dt1 = HttpContext.Current.Session["dtSession"] as DataTable;
                DataTable dt2 = DataClass.DataQuery.Seller_Instruction_List();
                dtResult = JoinTwoDataTablesOnOneColumn(dt1, dt2, "PacketNo", JoinType.Left);
                DataView dv = dtResult.DefaultView;
                dv.RowFilter = "(PRF_TYPE ='PRF' )";
                dtResult = dv.ToTable();
            }
            else if (DataType == "HKSHIPMENT")
            {
                DataTable dt1 = HttpContext.Current.Session["dtSession"] as DataTable;
                DataTable dt2 = DataClass.DataQuery.Seller_Instruction_List();
                dtResult = JoinTwoDataTablesOnOneColumn(dt1, dt2, "PacketNo", JoinType.Left);
                DataView dv = dtResult.DefaultView;
                dv.RowFilter = "(Instruction_1 like '%SHIP TO HK%' OR Instruction LIKE '%SHIP TO HK%') AND IS_SALESMAN_APPROVED = 1 AND (PRF_TYPE ='PRF' )";
                dtResult = dv.ToTable();
            }
            else if (DataType == "NYSHIPMENT")
            {
                DataTable dt1 = HttpContext.Current.Session["dtSession"] as DataTable;
                DataTable dt2 = DataClass.DataQuery.Seller_Instruction_List();
                dtResult = JoinTwoDataTablesOnOneColumn(dt1, dt2, "PacketNo", JoinType.Left);
                DataView dv = dtResult.DefaultView;
                dv.RowFilter = "(Instruction_1 like '%SHIP TO NY%' OR Instruction LIKE '%SHIP TO NY%') AND IS_SALESMAN_APPROVED = 1 AND ( PRF_TYPE ='PRF' )";
                dtResult = dv.ToTable();
            }
            else if (DataType == "CONSIGNMENT")
            {
                DataTable dt1 = HttpContext.Current.Session["dtSession"] as DataTable;
                DataTable dt2 = DataClass.DataQuery.Seller_Instruction_List();
                dtResult = JoinTwoDataTablesOnOneColumn(dt1, dt2, "PacketNo", JoinType.Left);
                DataView dv = dtResult.DefaultView;
                dv.RowFilter = "(PRF_TYPE ='CONS_PRF' ) AND IS_SALESMAN_APPROVED = 1";
                dtResult = dv.ToTable();
            }
            else
            {
                dtResult = DataClass.DataQuery.Get_Perfoma_List(FromDate, ToDate, sales, "", "");
            }


            // Every grouping here sorts descending, including COUNTRY and DATE, which the grid
            // sorts ascending. col_name is passed to the export together with the table.
            if (Groupby == "SELLER")
            {
                col_name = "Seller_Name";
                dtResult.DefaultView.Sort = "Seller_Name DESC";
            }
            else if (Groupby == "CUSTOMER")
            {
                col_name = "Customer_Name";
                dtResult.DefaultView.Sort = "Customer_Name DESC";
            }
            else if (Groupby == "COUNTRY")
            {
                col_name = "Location";
                dtResult.DefaultView.Sort = "Location DESC";
            }
            else if (Groupby == "DATE")
            {
                col_name = "Trans_Date";
                dtResult.DefaultView.Sort = "Trans_Date DESC";
            }
            else
            {
                col_name = "Seller_Name";
                dtResult.DefaultView.Sort = "Seller_Name DESC";
            }
            if (dtResult.Rows.Count > 0)
            {

                // ToTable on the sorted view copies the rows in sort order, and the export
                // receives that copy.
                dtResult = dtResult.DefaultView.ToTable();
                string[] columnNames = (from dc in dtResult.Columns.Cast<DataColumn>()
                                        select dc.ColumnName).ToArray();
                DataTable dtClmns = new DataTable();
                dtClmns.Columns.Add("COLUMN_NAME", typeof(string));
                dtClmns.Columns.Add("CAPTION", typeof(string));
                DataRow dr;
                // Builds the caption list in column order. SRNO is listed as SrNo, and other names
                // swap underscores for spaces, so Seller_Name gets the caption "Seller Name".
                foreach (string columnName in columnNames)
                {
                    dr = dtClmns.NewRow();
                    if (columnName.ToString() == "SRNO")
                    {
                        dr["COLUMN_NAME"] = "SrNo";
                        dr["CAPTION"] = "SrNo";
                    }
                    else
                    {
                        dr["COLUMN_NAME"] = columnName.ToString();
                        dr["CAPTION"] = columnName.Replace("_", " ").ToString(); ;
                    }
                    dtClmns.Rows.Add(dr);
                }

                DirectoryInfo DirRoot = new DirectoryInfo(HttpContext.Current.Server.MapPath("~/Files/Stock"));
                string filenm = ObjExl.GeneratePerfomaWebExcel(DirRoot, dtResult, dtClmns, col_name, "", "PerfomaReport");
                strResult = filenm;
            }
            else
            {
                strResult = "NODATA";
            }
        }
        else
        {
            strResult = "REDIRECT";
        }

        return strResult;
    }
}
