/*
 * Serves a restricted page whose static web methods fetch stone packet records for the HK branch,
 * the USA branch or both from OtherServices, flatten them into DataTables, and return them as JSON
 * or as an exported Excel file link. GetUserSalesData and ShareStock pick one of nine list
 * builders from the Location and Type strings. Each builder fills a per-branch staging table, then
 * copies its rows into the shared result table dtStock or dtSale, which it returns. All of these
 * tables are static and shared by every request, so table creation and each web method run under
 * one lock. CreateDataTable must have run, from Page_Load or from a builder, before any builder
 * fills a table.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Script.Serialization;
using System.Web.Services;
using MainWebsite;
using MainWebsite.DataClass;
using MainWebsite.Page_Class;


public partial class User_USAOrHKPacketInfo : System.Web.UI.Page
{
    /// <summary>
    /// Result tables that the list builders return. Every builder clears one of them and merges its
    /// staging rows into it, so each call hands back the same shared instance. A caller must finish
    /// reading it before another builder runs, which is why the web methods keep it under SyncRoot.
    /// </summary>
    public static DataTable dtStock = new DataTable();
    public static DataTable dtSale = new DataTable();

    /// <summary>
    /// HK staging tables. The combined builders StockList, SaleList and HoldList also put USA rows
    /// into these two tables, so they hold more than HK data.
    /// </summary>
    public static DataTable dtHKStock = new DataTable();
    public static DataTable dtHKSale = new DataTable();

    /// <summary>
    /// USA staging tables, filled only by the USA-only builders. Their schemas are not identical to
    /// the HK ones; see CreateDataTable.
    /// </summary>
    public static DataTable dtUSAStock = new DataTable();
    public static DataTable dtUSASale = new DataTable();
    /// <summary>
    /// Single lock guarding every static table above. Page_Load, GetUserSalesData and ShareStock
    /// all take it, so schema setup and any list build never overlap across requests.
    /// </summary>
    private static readonly object SyncRoot = new object();
    /// <summary>
    /// Gates the page on the session's USER_ID. An allowed user gets the table schemas ensured
    /// under the lock. Anyone else, including a session with no USER_ID, is redirected away.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // Same fixed ID list as IsAllowedUser, written out inline. If either list changes, the
        // other must change with it, or the page and its web methods will admit different users.
        if (Convert.ToString(Session["USER_ID"]) == "10559" || Convert.ToString(Session["USER_ID"]) == "150" || Convert.ToString(Session["USER_ID"]) == "102097" ||
            Convert.ToString(Session["USER_ID"]) == "124842" || Convert.ToString(Session["USER_ID"]) == "10596" || Convert.ToString(Session["USER_ID"]) == "172" ||
            Convert.ToString(Session["USER_ID"]) == "173" || Convert.ToString(Session["USER_ID"]) == "10624" || Convert.ToString(Session["USER_ID"]) == "126139")
        {
            // CreateDataTable reassigns dtStock and dtSale, so it must not run while a web method
            // is building or reading them.
            lock (SyncRoot)
            {
                CreateDataTable();
            }
        }
        else
        {
            // A missing session value also lands here, because Convert.ToString of null gives an
            // empty string that matches no ID.
            Response.Redirect("../index.aspx");
        }
    }
    /// <summary>
    /// Exact, case-sensitive string match against a fixed set of user IDs. A null or empty userId
    /// returns false. The web methods use it instead of the page check.
    /// </summary>
    private static bool IsAllowedUser(string userId)
    {
        return new[] { "10559", "150", "102097", "124842", "10596", "172", "173", "10624", "126139" }.Contains(userId);
    }
    /// <summary>
    /// Adds the columns to the four staging tables once per app domain. Each table is guarded by
    /// whether it already has a PacketNo column, so repeated calls do not throw on duplicate
    /// columns. It always replaces dtStock and dtSale with fresh, row-free clones of the HK
    /// schemas.
    /// </summary>
    private static void CreateDataTable()
    {
        // The PacketNo check is the only guard. A table holding some other column but not PacketNo
        // would get the full column set added.
        if (!dtUSASale.Columns.Contains("PacketNo"))
        {
            // USA sale schema. Unlike the HK sale schema, it also has Stage and ReleaseTime.
            dtUSASale.Columns.Add("Customer", typeof(string));
            dtUSASale.Columns.Add("Salesman", typeof(string));
            dtUSASale.Columns.Add("Stage", typeof(string));
            dtUSASale.Columns.Add("PacketNo", typeof(string));
            dtUSASale.Columns.Add("ReportNo", typeof(string));
            dtUSASale.Columns.Add("TransDate", typeof(string));
            dtUSASale.Columns.Add("Weight", typeof(double));
            dtUSASale.Columns.Add("Description", typeof(string));
            dtUSASale.Columns.Add("Lab", typeof(string));
            dtUSASale.Columns.Add("Rate", typeof(double));
            dtUSASale.Columns.Add("Disc", typeof(double));
            dtUSASale.Columns.Add("LessPer", typeof(string));
            dtUSASale.Columns.Add("NetRate", typeof(double));
            dtUSASale.Columns.Add("NetValue", typeof(double));
            dtUSASale.Columns.Add("IsBranchTransfer", typeof(string));
            dtUSASale.Columns.Add("ReleaseTime", typeof(string));
            dtUSASale.Columns.Add("DueDate", typeof(string));
            dtUSASale.Columns.Add("Comments", typeof(string));
            dtUSASale.Columns.Add("Location", typeof(string));
            dtUSASale.Columns.Add("ApiLocation", typeof(string));
            dtUSASale.Columns.Add("Days", typeof(string));
        }
        // Stock schemas use an int Rate column, while the sale schemas use double. A fractional
        // rate assigned here is converted to an integer by the DataRow.
        if (!dtUSAStock.Columns.Contains("PacketNo"))
        {
            dtUSAStock.Columns.Add("Salesman", typeof(string));
            dtUSAStock.Columns.Add("Stage", typeof(string));
            dtUSAStock.Columns.Add("PacketNo", typeof(string));
            dtUSAStock.Columns.Add("ReportNo", typeof(string));
            dtUSAStock.Columns.Add("TransTime", typeof(string));
            dtUSAStock.Columns.Add("Weight", typeof(double));
            dtUSAStock.Columns.Add("Description", typeof(string));
            dtUSAStock.Columns.Add("Lab", typeof(string));
            dtUSAStock.Columns.Add("Rate", typeof(int));
            dtUSAStock.Columns.Add("Disc", typeof(double));
            dtUSAStock.Columns.Add("NetRate", typeof(double));
            dtUSAStock.Columns.Add("ReleaseTime", typeof(string));
            dtUSAStock.Columns.Add("Comments", typeof(string));
            dtUSAStock.Columns.Add("Location", typeof(string));
            dtUSAStock.Columns.Add("Customer", typeof(string));
            dtUSAStock.Columns.Add("ApiLocation", typeof(string));
            dtUSAStock.Columns.Add("Days", typeof(string));
        }
        // Same columns and order as the USA stock schema. This lets dtStock, cloned from this
        // table, take merged USA stock rows without gaining columns.
        if (!dtHKStock.Columns.Contains("PacketNo"))
        {
            dtHKStock.Columns.Add("Salesman", typeof(string));
            dtHKStock.Columns.Add("Stage", typeof(string));
            dtHKStock.Columns.Add("PacketNo", typeof(string));
            dtHKStock.Columns.Add("ReportNo", typeof(string));
            dtHKStock.Columns.Add("TransTime", typeof(string));
            dtHKStock.Columns.Add("Weight", typeof(double));
            dtHKStock.Columns.Add("Description", typeof(string));
            dtHKStock.Columns.Add("Lab", typeof(string));
            dtHKStock.Columns.Add("Rate", typeof(int));
            dtHKStock.Columns.Add("Disc", typeof(double));
            dtHKStock.Columns.Add("NetRate", typeof(double));
            dtHKStock.Columns.Add("ReleaseTime", typeof(string));
            dtHKStock.Columns.Add("Comments", typeof(string));
            dtHKStock.Columns.Add("Location", typeof(string));
            dtHKStock.Columns.Add("Customer", typeof(string));
            dtHKStock.Columns.Add("ApiLocation", typeof(string));
            dtHKStock.Columns.Add("Days", typeof(string));

        }
        // Lacks Stage and ReleaseTime. When dtUSASale is merged into dtSale, a clone of this
        // schema, DataTable.Merge's default MissingSchemaAction.Add adds those two columns to
        // dtSale.
        if (!dtHKSale.Columns.Contains("PacketNo"))
        {
            dtHKSale.Columns.Add("Customer", typeof(string));
            dtHKSale.Columns.Add("Salesman", typeof(string));
            dtHKSale.Columns.Add("PacketNo", typeof(string));
            dtHKSale.Columns.Add("ReportNo", typeof(string));
            dtHKSale.Columns.Add("TransDate", typeof(string));
            dtHKSale.Columns.Add("Weight", typeof(double));
            dtHKSale.Columns.Add("Description", typeof(string));
            dtHKSale.Columns.Add("Lab", typeof(string));
            dtHKSale.Columns.Add("Rate", typeof(double));
            dtHKSale.Columns.Add("Disc", typeof(double));
            dtHKSale.Columns.Add("LessPer", typeof(string));
            dtHKSale.Columns.Add("NetRate", typeof(double));
            dtHKSale.Columns.Add("NetValue", typeof(double));
            dtHKSale.Columns.Add("IsBranchTransfer", typeof(string));
            dtHKSale.Columns.Add("DueDate", typeof(string));
            dtHKSale.Columns.Add("Comments", typeof(string));
            dtHKSale.Columns.Add("Location", typeof(string));
            dtHKSale.Columns.Add("ApiLocation", typeof(string));
            dtHKSale.Columns.Add("Days", typeof(string));
        }
        // Clone copies only the schema. After this, dtStock and dtSale are new objects, so any
        // earlier reference to the old instances no longer sees later builds.
        dtStock = dtHKStock.Clone();
        dtSale = dtHKSale.Clone();
    }
    /// <summary>
    /// Returns the chosen list as a JSON string. It returns "Failed" when the user is not allowed
    /// or any builder throws. An unmatched Location or Type yields the JSON of an empty table.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    public static string GetUserSalesData(string PacketNos, string Location, string Type, string chkOnTranRecord, string FromDate, string ToDate, string Days, string Xlab)
    {
        string result = string.Empty;
        // Reads USER_ID from the session. EnableSession on the attribute is what makes
        // HttpContext.Current.Session available in this static method.
        if (!IsAllowedUser(Convert.ToString(HttpContext.Current.Session["USER_ID"])))
        {
            return "Failed";
        }
        // The lock covers the whole try/catch as its single statement, so the build and the JSON
        // conversion both finish before another request can touch the shared tables.
        lock (SyncRoot)
        try
        {
            // Clears both result tables up front, so rows from an earlier request never leak into
            // this response even if the chosen builder returns early.
            dtSale.Rows.Clear();
            dtStock.Rows.Clear();
            // Starts as an empty table, so an unmatched Location or Type still reaches the JSON
            // step with zero rows.
            DataTable dt = new DataTable();
            // Location and Type are compared case-sensitively. Only "HK", "USA" and "ALL" with
            // "STOCK", "SALE" or "HOLD" reach a builder. FromDate and ToDate matter only for SALE,
            // Days only for HOLD, and Xlab only for USA and ALL.
            if (Location == "HK")
            {
                if (Type == "STOCK")
                {
                    dt = HKStockList(PacketNos, chkOnTranRecord);
                }
                if (Type == "SALE")
                {
                    dt = HKSaleList(PacketNos, chkOnTranRecord, FromDate, ToDate);
                }
                if (Type == "HOLD")
                {
                    dt = HKHoldList(PacketNos, chkOnTranRecord, Days);
                }
            }
            else if (Location == "USA")
            {
                if (Type == "STOCK")
                {
                    dt = USAStockList(PacketNos, chkOnTranRecord, Xlab);
                }
                if (Type == "SALE")
                {
                    dt = USASaleList(PacketNos, chkOnTranRecord, FromDate, ToDate, Xlab);
                }
                if (Type == "HOLD")
                {
                    dt = USAHoldList(PacketNos, chkOnTranRecord, Days, Xlab);
                }
            }
            else if (Location == "ALL")
            {
                if (Type == "STOCK")
                {
                    dt = StockList(PacketNos, chkOnTranRecord, Xlab);
                }
                if (Type == "SALE")
                {
                    dt = SaleList(PacketNos, chkOnTranRecord, FromDate, ToDate, Xlab);
                }
                if (Type == "HOLD")
                {
                    dt = HoldList(PacketNos, chkOnTranRecord, Days, Xlab);
                }
            }
            // dt is null only if a builder returned null. In that case result stays an empty
            // string rather than "Failed".
            if (dt != null)
            {
                // Converts the shared result table while still under the lock, so the serialized
                // rows are the ones this request built.
                result = MainWebsite.DataClass.DataQuery.DatatableToJson(dt);
            }
        }
        catch (Exception)
        {
            // Builders that rethrow, such as HKStockList, USASaleList and HoldList, end up here.
            // Builders that catch internally return whatever rows they had already merged.
            result = "Failed";
        }
        return result;
    }

    /// <summary>
    /// Builds the same list as GetUserSalesData and exports it to an Excel file. It returns the
    /// export's URL, "NODATA" for an empty list, or "REDIRECT" when the session has no USER_ID, has
    /// a VISITOR_ID, or the user is not allowed.
    /// </summary>
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    [WebMethod(EnableSession = true)]
    public static string ShareStock(string PacketNos, string Location, string Type, string chkOnTranRecord, string FromDate, string ToDate, string Days, string Xlab)
    {
        MainExcelExport excelexport = new MainExcelExport();
        string url = "";
        // The file name is the Location string plus a fixed suffix, so HK, USA and ALL exports get
        // distinct base names.
        string strfname = Location + "StoneInfo";
        // The lock wraps the whole if/else, including the export, so the file is written from this
        // request's rows.
        lock (SyncRoot)
        if (HttpContext.Current.Session["USER_ID"] != null && HttpContext.Current.Session["VISITOR_ID"] == null && IsAllowedUser(Convert.ToString(HttpContext.Current.Session["USER_ID"])))
        {
            dtSale.Rows.Clear();
            dtStock.Rows.Clear();
            // Unlike GetUserSalesData, an unmatched Location or Type here reaches the row count
            // check with an empty table and returns "NODATA".
            DataTable dt = new DataTable();
            if (Location == "HK")
            {
                if (Type == "STOCK")
                {
                    dt = HKStockList(PacketNos, chkOnTranRecord);
                }
                if (Type == "SALE")
                {
                    dt = HKSaleList(PacketNos, chkOnTranRecord, FromDate, ToDate);
                }
                if (Type == "HOLD")
                {
                    dt = HKHoldList(PacketNos, chkOnTranRecord, Days);
                }
            }
            else if (Location == "USA")
            {
                if (Type == "STOCK")
                {
                    dt = USAStockList(PacketNos, chkOnTranRecord, Xlab);
                }
                if (Type == "SALE")
                {
                    dt = USASaleList(PacketNos, chkOnTranRecord, FromDate, ToDate, Xlab);
                }
                if (Type == "HOLD")
                {
                    dt = USAHoldList(PacketNos, chkOnTranRecord, Days, Xlab);
                }
            }
            else if (Location == "ALL")
            {
                if (Type == "STOCK")
                {
                    dt = StockList(PacketNos, chkOnTranRecord, Xlab);
                }
                if (Type == "SALE")
                {
                    dt = SaleList(PacketNos, chkOnTranRecord, FromDate, ToDate, Xlab);
                }
                if (Type == "HOLD")
                {
                    dt = HoldList(PacketNos, chkOnTranRecord, Days, Xlab);
                }
            }
            // Checks dt.Rows directly, so a builder that returned null would throw here. Nothing
            // in this method catches it.
            if (dt.Rows.Count > 0)
            {
                // Every column of the built table is exported, in table order. For ALL and USA
                // lists this includes ApiLocation, Days and Lab.
                var columns = dt.Columns.Cast<DataColumn>()
                    .Select(x => x.ColumnName)
                    .ToArray();
                DataTable dtDiscription = new DataTable();
                dtDiscription.Columns.Add("COLUMN_NAME", typeof(string));
                dtDiscription.Columns.Add("CAPTION", typeof(string));
                // Export target folder, resolved from the app-relative path ~/Files/Stock on the
                // server.
                DirectoryInfo Folder = new DirectoryInfo(HttpContext.Current.Server.MapPath("~/Files/Stock"));
                // CommonExcelExport receives the folder, the data, the column names and the base
                // file name, and its returned string is passed back to the client unchanged.
                string resultUrl = excelexport.CommonExcelExport(Folder, dt, columns, strfname);
                url = resultUrl;
            }
            else
            {
                // Sentinel string that the client has to tell apart from a real URL.
                url = "NODATA";
            }
        }
        else
        {
            // Returned for an unauthenticated, visitor or disallowed session. No exception is
            // raised.
            url = "REDIRECT";
        }
        return url;
    }
    /// <summary>
    /// HK stock list. It fetches all HK stock for PacketNos, drops the transfer rows described
    /// below when chkOnTranRecord is "0", maps each item to a dtHKStock row, and returns dtStock
    /// holding a copy of those rows.
    /// </summary>
    public static DataTable HKStockList(string PacketNos, string chkOnTranRecord)
    {
        try
        {
            // Clears both tables first, so the early return on missing data hands back an empty
            // dtStock.
            dtStock.Rows.Clear();
            dtHKStock.Rows.Clear();
            string Pno = PacketNos;
            string Ppk = "";
            string Xlab = string.Empty;
            OtherServices oS = new OtherServices();
            // Ppk and Xlab are passed as empty strings, so this request carries no extra stock
            // filter beyond PacketNos.
            GetExcellentStockData record = oS.GetHKStockList(Pno, Ppk, Xlab);
            // The service result's data list is null when there is nothing to show. The table
            // returned is then empty, not null.
            if (record.data == null)
            {
                return dtStock;
            }
            // Lets the method work even if Page_Load never ran in this app domain. Note that
            // CreateDataTable also replaces dtStock, which was cleared above.
            if (!dtHKStock.Columns.Contains("PacketNo"))
            {
                CreateDataTable();
            }
            foreach (ExcellentData item in record.data)
            {
                // With chkOnTranRecord "0", it skips rows whose location trims and uppercases to
                // USA and whose customer matches one fixed name, also trimmed and uppercased. Any
                // other chkOnTranRecord value keeps every row. A null location or customer name
                // throws on Trim.
                if (!(chkOnTranRecord == "0" && (item.location.Trim().ToUpper() == "USA" && item.CustomerName.Trim().ToUpper() == "PRECIOUS DIAMONDS INC.")))
                {
                    DataRow dr;

                    string TransTime = "";
                    int Days = 0;
                    // A null or empty transTime leaves TransTime as an empty string and Days as 0.
                    // A non-empty value that does not parse as a date throws, and the rethrow
                    // below ends the build.
                    if (item.transTime != null && item.transTime != "")
                    {
                        TransTime = Convert.ToDateTime(item.transTime).ToString("dd/MM/yyyy");
                        // SqlMethods.DateDiffDay counts the day boundaries from the transaction
                        // date to today, ignoring time of day. For example, a transTime of
                        // yesterday at 23:59 gives 1, and three days ago gives 3.
                        Days = System.Data.Linq.SqlClient.SqlMethods.DateDiffDay(Convert.ToDateTime(item.transTime), DateTime.Today);
                    }
                    dr = dtHKStock.NewRow();
                    dr["PacketNo"] = item.packetNo;
                    dr["ReportNo"] = item.certiNo;
                    dr["Stage"] = item.stage;
                    dr["TransTime"] = TransTime;
                    dr["Weight"] = item.weight;
                    dr["Description"] = item.description;
                    dr["Rate"] = item.rate;
                    dr["Disc"] = item.disc_Perc;
                    dr["NetRate"] = item.netRate;
                    dr["ReleaseTime"] = item.releaseTime;
                    dr["Salesman"] = item.salesman;
                    dr["Comments"] = item.comments;
                    dr["Location"] = item.location;
                    dr["Customer"] = item.CustomerName;
                    // Tags each row with its source so that mixed lists can be told apart. Callers
                    // see "HK" here and "USA" in the USA builders.
                    dr["ApiLocation"] = "HK";
                    dr["Days"] = Days;
                    dtHKStock.Rows.Add(dr);
                }

            }
            // dtStock has the HK stock schema, so Merge simply appends the rows. Without a primary
            // key, no rows are matched or deduplicated.
            dtStock.Rows.Clear();
            dtStock.Merge(dtHKStock);
        }
        catch (Exception ex)
        {
            // Rethrows, so GetUserSalesData answers "Failed" and ShareStock propagates the
            // exception.
            throw;
        }
        return dtStock;
    }
    /// <summary>
    /// HK sale list between FromDate and ToDate. Every sold item becomes a dtHKSale row with
    /// formatted dates and Days counted from TransDate, and the result is returned in dtSale.
    /// chkOnTranRecord is accepted but not consulted.
    /// </summary>
    public static DataTable HKSaleList(string PacketNos, string chkOnTranRecord, string FromDate, string ToDate)
    {
        try
        {
            string Pno = PacketNos;
            string Ppk = string.Empty;
            OtherServices oS = new OtherServices();
            // FromDate and ToDate are passed straight through as strings. Any date parsing or
            // range checking happens in the service.
            GetExcellentSoldData record1 = oS.GetHKSaleList(Pno, Ppk, FromDate, ToDate);
            // Cleared only after the service call. If no data comes back, this method returns
            // dtHKSale itself rather than dtSale.
            dtHKSale.Rows.Clear();
            // On this path, dtSale is left as the caller cleared it, and the caller receives the
            // staging table instead.
            if (record1.data == null)
            {
                return dtHKSale;
            }
            if (!dtHKSale.Columns.Contains("PacketNo"))
            {
                CreateDataTable();
            }
            foreach (ExcellentSoldData item in record1.data)
            {
                string TransDate = "";
                string DueDate = "";
                int Days = 0;
                // Only a null check here. An empty-string TransDate or DueDate reaches
                // Convert.ToDateTime and throws, and the catch below swallows the error.
                if (item.TransDate != null)
                {
                    TransDate = Convert.ToDateTime(item.TransDate).ToString("dd/MM/yyyy");
                    Days = System.Data.Linq.SqlClient.SqlMethods.DateDiffDay(Convert.ToDateTime(item.TransDate), DateTime.Today);
                }
                // DueDate is formatted the same way, day/month/four-digit year, and stays an empty
                // string when absent.
                if (item.DueDate != null)
                {
                    DueDate = Convert.ToDateTime(item.DueDate).ToString("dd/MM/yyyy");
                }
                DataRow dr;
                dr = dtHKSale.NewRow();
                dr["Customer"] = item.CustomerName;
                dr["Salesman"] = item.Salesman;
                dr["PacketNo"] = item.PacketNo;
                dr["ReportNo"] = item.CertiNo;
                dr["TransDate"] = TransDate.ToString();
                dr["Weight"] = item.Weight;
                dr["Description"] = item.Description;
                dr["Rate"] = item.Rate;
                dr["Disc"] = item.disc_Perc;
                dr["LessPer"] = item.LessPer;
                dr["NetRate"] = item.NetRate;
                dr["NetValue"] = item.NetValue;
                dr["IsBranchTransfer"] = item.IsBranchTransfer;
                dr["DueDate"] = DueDate;
                dr["Comments"] = item.Comments;
                dr["Location"] = item.Location;
                dr["ApiLocation"] = "HK";
                // Days is stored as text, in line with the string Days column of the sale schema.
                dr["Days"] = Days.ToString();
                dtHKSale.Rows.Add(dr);
            }
            // Merging dtHKSale into dtSale, a clone of the same schema, appends rows without
            // adding columns.
            dtSale.Rows.Clear();
            dtSale.Merge(dtHKSale);
        }
        catch (Exception ex)
        {
        }
        return dtSale;
    }
    /// <summary>
    /// USA stock list. It makes two service calls, first with "MEMO" and then with "CONS", and
    /// appends both result sets to dtUSAStock. Each set can be cut to Lab "XALL" and filtered by
    /// chkOnTranRecord. Rows are returned in dtStock, MEMO rows first.
    /// </summary>
    public static DataTable USAStockList(string PacketNos, string chkOnTranRecord, string Xlab)
    {
        try
        {
            string Pno = PacketNos;
            string Ppk = "";
            OtherServices oS = new OtherServices();
            // Ppk is an empty string, so the only selectors are PacketNos and the "MEMO"/"CONS"
            // argument.
            RootObjectOS record2 = oS.GetUSAStockList(Pno, Ppk, "MEMO");
            // Cleared once before both calls. The CONS rows are appended after the MEMO rows,
            // never replacing them.
            dtUSAStock.Rows.Clear();
            DataRow dr;
            if (!dtUSAStock.Columns.Contains("PacketNo"))
            {
                CreateDataTable();
            }
            if (record2.record != null)
            {
                var USAStockList = new List<RecordOS>();
                // Xlab "1" keeps only records whose Lab text is exactly "XALL". Any other value,
                // including null, keeps all of them. A record with a null Lab throws on ToString
                // when the filter runs.
                if (Xlab == "1")
                {
                    USAStockList = record2.record.Where(item => item.Lab.ToString() == "XALL").ToList();
                }
                else
                {
                    USAStockList = record2.record;
                }

                foreach (RecordOS item in USAStockList)
                {
                    // With chkOnTranRecord "0", skips rows whose Location is exactly "HONG KONG"
                    // and whose Customer exactly matches one fixed name. Unlike the HK builder,
                    // this comparison is case-sensitive and untrimmed.
                    if (!(chkOnTranRecord == "0" && (item.Location.ToString() == "HONG KONG" && item.Customer.ToString() == "EXCELLENT DIAMONDS LIMITED")))
                    {
                        string TransTime = "";
                        int Days = 0;
                        if (item.TransTime != null && item.TransTime != "")
                        {
                            TransTime = Convert.ToDateTime(item.TransTime).ToString("dd/MM/yyyy");
                            Days = System.Data.Linq.SqlClient.SqlMethods.DateDiffDay(Convert.ToDateTime(item.TransTime), DateTime.Today);
                        }
                        dr = dtUSAStock.NewRow();
                        dr["Salesman"] = item.Salesman;
                        dr["PacketNo"] = item.PacketNo;
                        dr["ReportNo"] = item.ReportNo;
                        dr["Stage"] = item.Stage;
                        dr["TransTime"] = TransTime;
                        dr["Weight"] = item.Weight;
                        dr["Description"] = item.Description;
                        dr["Rate"] = item.Rate;
                        dr["Disc"] = item.Disc;
                        dr["NetRate"] = item.NetRate;
                        dr["ReleaseTime"] = item.ReleaseTime;
                        dr["Customer"] = item.Customer;
                        dr["Comments"] = item.Comments;
                        dr["Location"] = item.Location;
                        dr["ApiLocation"] = "USA";
                        dr["Days"] = Days.ToString();
                        dr["Lab"] = item.Lab;
                        dtUSAStock.Rows.Add(dr);
                    }

                }
            }
            // Second pass over the other record set, with the same Lab and chkOnTranRecord filters
            // and the same row mapping as the MEMO pass.
            RootObjectOS record3 = oS.GetUSAStockList(Pno, Ppk, "CONS");
            if (record3.record != null)
            {
                var USAStockList = new List<RecordOS>();
                if (Xlab == "1")
                {
                    USAStockList = record3.record.Where(item => item.Lab.ToString() == "XALL").ToList();
                }
                else
                {
                    USAStockList = record3.record;
                }

                foreach (RecordOS item in USAStockList)
                {
                    if (!(chkOnTranRecord == "0" && (item.Location.ToString() == "HONG KONG" && item.Customer.ToString() == "EXCELLENT DIAMONDS LIMITED")))
                    {
                        string TransTime = "";
                        int Days = 0;
                        if (item.TransTime != null && item.TransTime != "")
                        {
                            TransTime = Convert.ToDateTime(item.TransTime).ToString("dd/MM/yyyy");
                            Days = System.Data.Linq.SqlClient.SqlMethods.DateDiffDay(Convert.ToDateTime(item.TransTime), DateTime.Today);
                        }
                        dr = dtUSAStock.NewRow();
                        dr["Salesman"] = item.Salesman;
                        dr["PacketNo"] = item.PacketNo;
                        dr["ReportNo"] = item.ReportNo;
                        dr["Stage"] = item.Stage;
                        dr["Weight"] = item.Weight;
                        dr["Description"] = item.Description;
                        dr["Rate"] = item.Rate;
                        dr["Disc"] = item.Disc;
                        dr["NetRate"] = item.NetRate;
                        dr["TransTime"] = TransTime;
                        dr["ReleaseTime"] = item.ReleaseTime;
                        dr["Customer"] = item.Customer;
                        dr["Comments"] = item.Comments;
                        dr["Location"] = item.Location;
                        dr["ApiLocation"] = "USA";
                        dr["Days"] = Days.ToString();
                        dr["Lab"] = item.Lab;
                        dtUSAStock.Rows.Add(dr);
                    }
                }
            }
            // dtUSAStock and dtStock share column names and order, so the merged rows line up
            // without schema changes.
            dtStock.Rows.Clear();
            dtStock.Merge(dtUSAStock);
        }
        catch (Exception ex)
        {
        }
        return dtStock;
    }
    /// <summary>
    /// USA sale list. It fetches the MEMO and CONS record sets for the date range, cuts them to Lab
    /// "XALL" when Xlab is "1", and appends both to dtUSASale. It returns dtSale, which gains the
    /// USA-only columns on merge. chkOnTranRecord is not consulted.
    /// </summary>
    public static DataTable USASaleList(string PacketNos, string chkOnTranRecord, string FromDate, string ToDate, string Xlab)
    {
        try
        {
            string Pno = PacketNos;
            OtherServices oS = new OtherServices();
            // There is no separate Ppk argument here. The second argument selects the record set,
            // and the dates bound the sales.
            RootObjectOS record2 = oS.GetUSASaleList(Pno, "MEMO", FromDate, ToDate);
            dtUSASale.Rows.Clear();
            // dtSale is cleared here rather than just before the merge, so nothing else may add to
            // it in between.
            dtSale.Rows.Clear();
            if (!dtUSASale.Columns.Contains("PacketNo"))
            {
                CreateDataTable();
            }
            DataRow dr;
            if (record2.record != null)
            {
                var USASaleList = new List<RecordOS>();
                if (Xlab == "1")
                {
                    USASaleList = record2.record.Where(item => item.Lab.ToString() == "XALL").ToList();
                }
                else
                {
                    USASaleList = record2.record;
                }

                foreach (RecordOS item in USASaleList)
                {
                    string TransTime = "";
                    string DueDate = "";
                    int Days = 0;
                    if (item.TransTime != null && item.TransTime != "")
                    {
                        TransTime = Convert.ToDateTime(item.TransTime).ToString("dd/MM/yyyy");
                        Days = System.Data.Linq.SqlClient.SqlMethods.DateDiffDay(Convert.ToDateTime(item.TransTime), DateTime.Today);
                    }
                    if (item.DueDate != null)
                    {
                        DueDate = Convert.ToDateTime(item.DueDate).ToString("dd/MM/yyyy");
                    }
                    dr = dtUSASale.NewRow();
                    dr["Customer"] = item.Customer;
                    dr["Salesman"] = item.Salesman;
                    dr["PacketNo"] = item.PacketNo;
                    dr["ReportNo"] = item.ReportNo;
                    dr["TransDate"] = TransTime;
                    dr["Weight"] = item.Weight;
                    dr["Description"] = item.Description;
                    dr["Rate"] = item.Rate;
                    dr["Disc"] = item.Disc;
                    dr["LessPer"] = item.LessPer;
                    dr["NetRate"] = item.NetRate;
                    dr["NetValue"] = item.NetValue;
                    dr["IsBranchTransfer"] = item.IsBranchTransfer;
                    dr["DueDate"] = DueDate;
                    dr["Comments"] = item.Comments;
                    dr["Location"] = item.Location;
                    dr["ApiLocation"] = "USA";
                    dr["Days"] = Days.ToString();
                    dr["Lab"] = item.Lab;
                    dtUSASale.Rows.Add(dr);
                }
            }
            // Same mapping as above. TransTime feeds the TransDate column, and Days counts from
            // it.
            RootObjectOS record3 = oS.GetUSASaleList(Pno, "CONS", FromDate, ToDate);
            if (record3.record != null)
            {
                var USASaleList = new List<RecordOS>();
                if (Xlab == "1")
                {
                    USASaleList = record3.record.Where(item => item.Lab.ToString() == "XALL").ToList();
                }
                else
                {
                    USASaleList = record3.record;
                }

                foreach (RecordOS item in USASaleList)
                {
                    string TransTime = "";
                    string DueDate = "";
                    int Days = 0;
                    if (item.TransTime != null && item.TransTime != "")
                    {
                        TransTime = Convert.ToDateTime(item.TransTime).ToString("dd/MM/yyyy");
                        Days = System.Data.Linq.SqlClient.SqlMethods.DateDiffDay(Convert.ToDateTime(item.TransTime), DateTime.Today);
                    }
                    if (item.DueDate != null)
                    {
                        DueDate = Convert.ToDateTime(item.DueDate).ToString("dd/MM/yyyy");
                    }
                    dr = dtUSASale.NewRow();
                    dr["Customer"] = item.Customer;
                    dr["Salesman"] = item.Salesman;
                    dr["PacketNo"] = item.PacketNo;
                    dr["ReportNo"] = item.ReportNo;
                    dr["TransDate"] = TransTime;
                    dr["Weight"] = item.Weight;
                    dr["Description"] = item.Description;
                    dr["Rate"] = item.Rate;
                    dr["Disc"] = item.Disc;
                    dr["LessPer"] = item.LessPer;
                    dr["NetRate"] = item.NetRate;
                    dr["NetValue"] = item.NetValue;
                    dr["IsBranchTransfer"] = item.IsBranchTransfer;
                    dr["DueDate"] = DueDate;
                    dr["Comments"] = item.Comments;
                    dr["Location"] = item.Location;
                    dr["ApiLocation"] = "USA";
                    dr["Days"] = Days.ToString();
                    dr["Lab"] = item.Lab;
                    dtUSASale.Rows.Add(dr);
                }
            }
            // The first merge into dtSale, a clone of the HK sale schema, adds Stage and
            // ReleaseTime as new, empty columns, because dtUSASale has them. They stay on dtSale
            // until CreateDataTable clones it again.
            dtSale.Merge(dtUSASale);
        }
        catch (Exception ex)
        {
            throw;
        }
        return dtSale;
    }
    /// <summary>
    /// Combined stock list for ALL. HK stock, USA MEMO stock and USA CONS stock are all written
    /// into dtHKStock, in that order, and returned in dtStock. XLab "1" drops the HK part entirely
    /// and keeps only USA records whose Lab is "XALL". No chkOnTranRecord filter is applied here.
    /// </summary>
    public static DataTable StockList(string PacketNos, string chkOnTranRecord, string XLab)
    {
        try
        {
            string Pno = PacketNos;
            string Ppk = "";
            // This local Xlab takes PacketNos, not the XLab parameter, and it is what the HK
            // service call receives. The XLab parameter only drives the skip and "XALL" filtering
            // below.
            string Xlab = PacketNos;
            OtherServices oS = new OtherServices();
            // The HK service is called even when XLab is "1" and its rows will be skipped.
            GetExcellentStockData HKAStockList = oS.GetHKStockList(Pno, Ppk, Xlab);
            dtHKStock.Rows.Clear();
            if (!dtHKStock.Columns.Contains("PacketNo"))
            {
                CreateDataTable();
            }
            DataRow dr;
            // HK rows are kept only when data is present and XLab is not "1". With XLab "1", the
            // HK section contributes nothing.
            if (HKAStockList.data != null && XLab != "1")
            {
                foreach (ExcellentData item in HKAStockList.data)
                {
                    string TransTime = "";
                    int Days = 0;
                    if (item.transTime != null && Convert.ToString(item.transTime) != "")
                    {
                        TransTime = Convert.ToDateTime(item.transTime).ToString("dd/MM/yyyy");
                        Days = System.Data.Linq.SqlClient.SqlMethods.DateDiffDay(Convert.ToDateTime(item.transTime), DateTime.Today);
                    }
                    dr = dtHKStock.NewRow();
                    dr["PacketNo"] = item.packetNo;
                    dr["ReportNo"] = item.certiNo;
                    dr["Stage"] = item.stage;
                    dr["TransTime"] = TransTime;
                    dr["Weight"] = item.weight;
                    dr["Description"] = item.description;
                    dr["Rate"] = item.rate;
                    dr["Disc"] = item.disc_Perc;
                    dr["NetRate"] = item.netRate;
                    dr["ReleaseTime"] = item.releaseTime;
                    dr["Salesman"] = item.salesman;
                    dr["Customer"] = item.CustomerName;
                    dr["Comments"] = item.comments;
                    dr["Location"] = item.location;
                    dr["ApiLocation"] = "HK";
                    dr["Days"] = Days.ToString();
                    dtHKStock.Rows.Add(dr);
                }
            }
            // USA rows go into dtHKStock, whose columns match the USA stock schema. ApiLocation
            // "USA" is what tells them apart from the HK rows.
            RootObjectOS record2 = oS.GetUSAStockList(Pno, Ppk, "MEMO");
            if (record2.record != null)
            {
                var StockList = new List<RecordOS>();
                if (XLab == "1")
                {
                    StockList = record2.record.Where(item => item.Lab.ToString() == "XALL").ToList();
                }
                else
                {
                    StockList = record2.record;
                }

                foreach (RecordOS item in StockList)
                {
                    string TransTime = "";
                    int Days = 0;
                    if (item.TransTime != null && item.TransTime != "")
                    {
                        TransTime = Convert.ToDateTime(item.TransTime).ToString("dd/MM/yyyy");
                        Days = System.Data.Linq.SqlClient.SqlMethods.DateDiffDay(Convert.ToDateTime(item.TransTime), DateTime.Today);
                    }
                    // USA rows set Lab, while the HK rows above leave Lab as DBNull.
                    dr = dtHKStock.NewRow();
                    dr["Salesman"] = item.Salesman;
                    dr["Customer"] = item.Customer;
                    dr["PacketNo"] = item.PacketNo;
                    dr["ReportNo"] = item.ReportNo;
                    dr["TransTime"] = TransTime;
                    dr["Stage"] = item.Stage;
                    dr["Weight"] = item.Weight;
                    dr["Description"] = item.Description;
                    dr["Rate"] = item.Rate;
                    dr["Disc"] = item.Disc;
                    dr["NetRate"] = item.NetRate;
                    dr["ReleaseTime"] = item.ReleaseTime;
                    dr["Comments"] = item.Comments;
                    dr["Location"] = item.Location;
                    dr["ApiLocation"] = "USA";
                    dr["Days"] = Days.ToString();
                    dr["Lab"] = item.Lab;
                    dtHKStock.Rows.Add(dr);
                }
            }
            // CONS pass, mapped into dtHKStock just like the MEMO pass.
            RootObjectOS USAAStockList = oS.GetUSAStockList(Pno, Ppk, "CONS");
            if (USAAStockList.record != null)
            {
                var StockList = new List<RecordOS>();
                if (XLab == "1")
                {
                    StockList = USAAStockList.record.Where(item => item.Lab.ToString() == "XALL").ToList();
                }
                else
                {
                    StockList = USAAStockList.record;
                }

                foreach (RecordOS item in StockList)
                {
                    string TransTime = "";
                    int Days = 0;
                    if (item.TransTime != null && item.TransTime != "")
                    {
                        TransTime = Convert.ToDateTime(item.TransTime).ToString("dd/MM/yyyy");
                        Days = System.Data.Linq.SqlClient.SqlMethods.DateDiffDay(Convert.ToDateTime(item.TransTime), DateTime.Today);
                    }
                    dr = dtHKStock.NewRow();
                    dr["Salesman"] = item.Salesman;
                    dr["Customer"] = item.Customer;
                    dr["PacketNo"] = item.PacketNo;
                    dr["ReportNo"] = item.ReportNo;
                    dr["TransTime"] = TransTime;
                    dr["Stage"] = item.Stage;
                    dr["Weight"] = item.Weight;
                    dr["Description"] = item.Description;
                    dr["Rate"] = item.Rate;
                    dr["Disc"] = item.Disc;
                    dr["NetRate"] = item.NetRate;
                    dr["ReleaseTime"] = item.ReleaseTime;
                    dr["Comments"] = item.Comments;
                    dr["Location"] = item.Location;
                    dr["ApiLocation"] = "USA";
                    dr["Days"] = Days.ToString();
                    dr["Lab"] = item.Lab;
                    dtHKStock.Rows.Add(dr);
                }
            }
            // dtStock ends up holding all three sources in fetch order. Rows are never sorted or
            // deduplicated by PacketNo.
            dtStock.Rows.Clear();
            dtStock.Merge(dtHKStock);
        }
        catch (Exception ex)
        {
        }
        return dtStock;
    }
    /// <summary>
    /// Combined sale list for ALL. It writes HK sales, then USA MEMO sales, then USA CONS sales
    /// into dtHKSale and returns them in dtSale. XLab "1" drops the HK sales and keeps only USA
    /// records with Lab "XALL". chkOnTranRecord is not consulted.
    /// </summary>
    public static DataTable SaleList(string PacketNos, string chkOnTranRecord, string FromDate, string ToDate, string XLab)
    {
        try
        {
            string Pno = PacketNos;
            // Ppk here carries PacketNos and is passed as the second argument of GetHKSaleList,
            // where HKSaleList passes an empty string.
            string Ppk = PacketNos;
            dtHKSale.Rows.Clear();
            if (!dtHKSale.Columns.Contains("PacketNo"))
            {
                CreateDataTable();
            }
            OtherServices oS = new OtherServices();
            // The HK fetch happens after the staging table is cleared and its schema ensured. That
            // is the reverse of the order in HKSaleList, which calls the service first.
            GetExcellentSoldData HKSaleList = oS.GetHKSaleList(Pno, Ppk, FromDate, ToDate);
            DataRow dr;
            // Same rule as in StockList: HK rows are included only when XLab is not "1".
            if (HKSaleList.data != null && XLab != "1")
            {
                foreach (ExcellentSoldData item in HKSaleList.data)
                {
                    string TransDate = "";
                    string DueDate = "";
                    int Days = 0;
                    if (item.TransDate != null)
                    {
                        TransDate = Convert.ToDateTime(item.TransDate).ToString("dd/MM/yyyy");
                        Days = System.Data.Linq.SqlClient.SqlMethods.DateDiffDay(Convert.ToDateTime(item.TransDate), DateTime.Today);
                    }
                    if (item.DueDate != null)
                    {
                        DueDate = Convert.ToDateTime(item.DueDate).ToString("dd/MM/yyyy");
                    }
                    dr = dtHKSale.NewRow();
                    dr["Customer"] = item.CustomerName;
                    dr["Salesman"] = item.Salesman;
                    dr["PacketNo"] = item.PacketNo;
                    dr["ReportNo"] = item.CertiNo;
                    dr["TransDate"] = TransDate;
                    dr["Weight"] = item.Weight;
                    dr["Description"] = item.Description;
                    dr["Rate"] = item.Rate;
                    dr["Disc"] = item.disc_Perc;
                    dr["LessPer"] = item.LessPer;
                    dr["NetRate"] = item.NetRate;
                    dr["NetValue"] = item.NetValue;
                    dr["IsBranchTransfer"] = item.IsBranchTransfer;
                    dr["DueDate"] = DueDate;
                    dr["Comments"] = item.Comments;
                    dr["Location"] = item.Location;
                    dr["ApiLocation"] = "HK";
                    dr["Days"] = Days.ToString();
                    dtHKSale.Rows.Add(dr);
                }
            }
            // USA MEMO sales go into the HK sale staging table. dtHKSale has no Stage or
            // ReleaseTime columns, so those USA fields are not carried over here.
            RootObjectOS record2 = oS.GetUSASaleList(Pno, "MEMO", FromDate, ToDate);
            if (record2.record != null)
            {
                var SaleList = new List<RecordOS>();
                if (XLab == "1")
                {
                    SaleList = record2.record.Where(item => item.Lab.ToString() == "XALL").ToList();
                }
                else
                {
                    SaleList = record2.record;
                }

                foreach (RecordOS item in SaleList)
                {
                    string TransTime = "";
                    string DueDate = "";
                    int Days = 0;
                    if (item.TransTime != null && item.TransTime != "")
                    {
                        TransTime = Convert.ToDateTime(item.TransTime).ToString("dd/MM/yyyy");
                        Days = System.Data.Linq.SqlClient.SqlMethods.DateDiffDay(Convert.ToDateTime(item.TransTime), DateTime.Today);
                    }
                    if (item.DueDate != null)
                    {
                        DueDate = Convert.ToDateTime(item.DueDate).ToString("dd/MM/yyyy");
                    }
                    // The sale schema has a Lab column, so USA rows keep their Lab and HK rows
                    // leave it as DBNull.
                    dr = dtHKSale.NewRow();
                    dr["Customer"] = item.Customer;
                    dr["Salesman"] = item.Salesman;
                    dr["PacketNo"] = item.PacketNo;
                    dr["ReportNo"] = item.ReportNo;
                    dr["TransDate"] = TransTime;
                    dr["Weight"] = item.Weight;
                    dr["Description"] = item.Description;
                    dr["Lab"] = item.Lab;
                    dr["Rate"] = item.Rate;
                    dr["Disc"] = item.Disc;
                    dr["LessPer"] = item.LessPer;
                    dr["NetRate"] = item.NetRate;
                    dr["NetValue"] = item.NetValue;
                    dr["IsBranchTransfer"] = item.IsBranchTransfer;
                    dr["DueDate"] = DueDate;
                    dr["Comments"] = item.Comments;
                    dr["Location"] = item.Location;
                    dr["ApiLocation"] = "USA";
                    dr["Days"] = Days.ToString();
                    dtHKSale.Rows.Add(dr);
                }
            }
            // CONS pass, with the same filter and mapping as the MEMO pass.
            RootObjectOS record3 = oS.GetUSASaleList(Pno, "CONS", FromDate, ToDate);
            if (record3.record != null)
            {
                var SaleList = new List<RecordOS>();
                if (XLab == "1")
                {
                    SaleList = record3.record.Where(item => item.Lab.ToString() == "XALL").ToList();
                }
                else
                {
                    SaleList = record3.record;
                }

                foreach (RecordOS item in SaleList)
                {
                    string TransTime = "";
                    string DueDate = "";
                    int Days = 0;
                    if (item.TransTime != null && item.TransTime != "")
                    {
                        TransTime = Convert.ToDateTime(item.TransTime).ToString("dd/MM/yyyy");
                        Days = System.Data.Linq.SqlClient.SqlMethods.DateDiffDay(Convert.ToDateTime(item.TransTime), DateTime.Today);
                    }
                    if (item.DueDate != null)
                    {
                        DueDate = Convert.ToDateTime(item.DueDate).ToString("dd/MM/yyyy");
                    }
                    dr = dtHKSale.NewRow();
                    dr["Customer"] = item.Customer;
                    dr["Salesman"] = item.Salesman;
                    dr["PacketNo"] = item.PacketNo;
                    dr["ReportNo"] = item.ReportNo;
                    dr["TransDate"] = TransTime;
                    dr["Lab"] = item.Lab;
                    dr["Weight"] = item.Weight;
                    dr["Description"] = item.Description;
                    dr["Rate"] = item.Rate;
                    dr["Disc"] = item.Disc;
                    dr["LessPer"] = item.LessPer;
                    dr["NetRate"] = item.NetRate;
                    dr["NetValue"] = item.NetValue;
                    dr["IsBranchTransfer"] = item.IsBranchTransfer;
                    dr["DueDate"] = DueDate;
                    dr["Comments"] = item.Comments;
                    dr["Location"] = item.Location;
                    dr["ApiLocation"] = "USA";
                    dr["Days"] = Days.ToString();
                    dtHKSale.Rows.Add(dr);
                }
            }
            // Source and target share the HK sale schema, so unlike USASaleList this merge adds no
            // columns to dtSale.
            dtSale.Rows.Clear();
            dtSale.Merge(dtHKSale);
        }
        catch (Exception ex)
        {
        }
        return dtSale;
    }

    /// <summary>
    /// HK hold list. It fetches HK stock with a fixed Ppk list and keeps only items whose transTime
    /// falls in the window set by Days. It applies the same chkOnTranRecord transfer filter as
    /// HKStockList and returns the rows in dtStock.
    /// </summary>
    public static DataTable HKHoldList(string PacketNos, string chkOnTranRecord, string Days)
    {
        try
        {
            dtStock.Rows.Clear();
            dtHKStock.Rows.Clear();
            string Pno = PacketNos;
            // Fixed comma-separated Ppk value passed unchanged to the service. Only the service
            // decides what it selects.
            string Ppk = "M,H,M1,S";
            string Xlab = string.Empty;
            DateTime StoneDate = DateTime.Today;
            if (Days != "ALL" && Days != ">30")
            {
                StoneDate = DateTime.Today.AddDays(-Convert.ToDouble(Days));
            }
            else
            {
                // "ALL" and ">30" both use a lower bound five years back, so stones older than
                // that are never listed.
                StoneDate = DateTime.Today.AddYears(-5);
            }
            OtherServices oS = new OtherServices();
            // Xlab is an empty string. The hold selection comes only from Ppk and the date filter
            // below.
            GetExcellentStockData record = oS.GetHKStockList(Pno, Ppk, Xlab);
            if (record.data == null)
            {
                return dtStock;
            }
            if (!dtHKStock.Columns.Contains("PacketNo"))
            {
                CreateDataTable();
            }
            foreach (ExcellentData item in record.data)
            {
                // Same case-insensitive, trimmed exclusion as in HKStockList, active only when
                // chkOnTranRecord is "0".
                if (!(chkOnTranRecord == "0" && (item.location.Trim().ToUpper() == "USA" && item.CustomerName.Trim().ToUpper() == "PRECIOUS DIAMONDS INC.")))
                {
                    // Keeps stones that have a transTime on or after StoneDate. For ">30" it
                    // additionally requires a date before today minus 30 days. For example, with
                    // Days "7", a stone from 3 days ago is kept and one from 10 days ago is
                    // dropped. With ">30", a 45-day-old stone is kept and a 20-day-old one is not.
                    if (!string.IsNullOrEmpty(Convert.ToString(item.transTime)) && Convert.ToDateTime(item.transTime) >= StoneDate && (Days != ">30" || Convert.ToDateTime(item.transTime).Date < DateTime.Today.AddDays(-30)))
                    {
                        DataRow dr;
                        string TransTime = "";
                        int Days1 = 0;
                        if (item.transTime != null && item.transTime != "")
                        {
                            TransTime = Convert.ToDateTime(item.transTime).ToString("dd/MM/yyyy");
                            Days1 = System.Data.Linq.SqlClient.SqlMethods.DateDiffDay(Convert.ToDateTime(item.transTime), DateTime.Today);
                        }
                        dr = dtHKStock.NewRow();
                        dr["PacketNo"] = item.packetNo;
                        dr["ReportNo"] = item.certiNo;
                        dr["Stage"] = item.stage;
                        dr["TransTime"] = TransTime;
                        dr["Weight"] = item.weight;
                        dr["Description"] = item.description;
                        dr["Rate"] = item.rate;
                        dr["Disc"] = item.disc_Perc;
                        dr["NetRate"] = item.netRate;
                        dr["ReleaseTime"] = item.releaseTime;
                        dr["Salesman"] = item.salesman;
                        dr["Comments"] = item.comments;
                        dr["Location"] = item.location;
                        dr["Customer"] = item.CustomerName;
                        dr["ApiLocation"] = "HK";
                        // Days1 is an int assigned to the string Days column. The DataRow stores
                        // its text form.
                        dr["Days"] = Days1;
                        dtHKStock.Rows.Add(dr);
                    }
                }
            }
            // dtStock is cleared again before the merge, even though it was cleared at the start.
            dtStock.Rows.Clear();
            dtStock.Merge(dtHKStock);
        }
        catch (Exception ex)
        {
        }
        return dtStock;
    }
    /// <summary>
    /// USA hold list. It fetches the MEMO and CONS stock sets with the fixed Ppk list and applies
    /// the optional "XALL" Lab cut, the chkOnTranRecord transfer filter and the same Days window as
    /// HKHoldList. The rows are appended to dtUSAStock and returned in dtStock.
    /// </summary>
    public static DataTable USAHoldList(string PacketNos, string chkOnTranRecord, string Days, string Xlab)
    {
        try
        {
            string Pno = PacketNos;
            // The same fixed Ppk string as the HK hold list, passed to the USA stock service
            // together with the record set name.
            string Ppk = "M,H,M1,S";
            DateTime StoneDate = DateTime.Today;
            // The same window rules as HKHoldList. A numeric Days sets the lower bound to that
            // many days ago, and "ALL" or ">30" set it five years back.
            if (Days != "ALL" && Days != ">30")
            {
                StoneDate = DateTime.Today.AddDays(-Convert.ToDouble(Days));
            }
            else
            {
                StoneDate = DateTime.Today.AddYears(-5);
            }
            OtherServices oS = new OtherServices();
            // dtUSAStock is cleared after the first fetch and before any rows are added. Both
            // passes then append to it.
            RootObjectOS record2 = oS.GetUSAStockList(Pno, Ppk, "MEMO");
            dtUSAStock.Rows.Clear();
            DataRow dr;
            if (!dtUSAStock.Columns.Contains("PacketNo"))
            {
                CreateDataTable();
            }
            if (record2.record != null)
            {

                var USAStockList = new List<RecordOS>();
                if (Xlab == "1")
                {
                    USAStockList = record2.record.Where(item => item.Lab.ToString() == "XALL").ToList();
                }
                else
                {
                    USAStockList = record2.record;
                }

                foreach (RecordOS item in USAStockList)
                {
                    if (!(chkOnTranRecord == "0" && (item.Location.ToString() == "HONG KONG" && item.Customer.ToString() == "EXCELLENT DIAMONDS LIMITED")))
                    {
                        // A stone with an empty TransTime is always excluded from hold lists,
                        // whereas the plain stock lists keep it with Days 0. With Days "30", a
                        // stone from 30 days ago is kept because the date is exactly on the bound.
                        if (!string.IsNullOrEmpty(item.TransTime) && Convert.ToDateTime(item.TransTime) >= StoneDate && (Days != ">30" || Convert.ToDateTime(item.TransTime).Date < DateTime.Today.AddDays(-30)))
                        {
                            string TransTime = "";
                            int Days1 = 0;
                            if (item.TransTime != null && item.TransTime != "")
                            {
                                TransTime = Convert.ToDateTime(item.TransTime).ToString("dd/MM/yyyy");
                                Days1 = System.Data.Linq.SqlClient.SqlMethods.DateDiffDay(Convert.ToDateTime(item.TransTime), DateTime.Today);
                            }
                            dr = dtUSAStock.NewRow();
                            dr["Salesman"] = item.Salesman;
                            dr["PacketNo"] = item.PacketNo;
                            dr["ReportNo"] = item.ReportNo;
                            dr["Stage"] = item.Stage;
                            dr["TransTime"] = TransTime;
                            dr["Weight"] = item.Weight;
                            dr["Description"] = item.Description;
                            dr["Lab"] = item.Lab;
                            dr["Rate"] = item.Rate;
                            dr["Disc"] = item.Disc;
                            dr["NetRate"] = item.NetRate;
                            dr["ReleaseTime"] = item.ReleaseTime;
                            dr["Customer"] = item.Customer;
                            dr["Comments"] = item.Comments;
                            dr["Location"] = item.Location;
                            dr["ApiLocation"] = "USA";
                            dr["Days"] = Days1.ToString();
                            dtUSAStock.Rows.Add(dr);
                        }
                    }
                }
            }
            // CONS pass, with identical filters, so MEMO and CONS holds are treated alike.
            RootObjectOS USAAStockList = oS.GetUSAStockList(Pno, Ppk, "CONS");
            if (USAAStockList.record != null)
            {

                var USAStockList = new List<RecordOS>();
                if (Xlab == "1")
                {
                    USAStockList = USAAStockList.record.Where(item => item.Lab.ToString() == "XALL").ToList();
                }
                else
                {
                    USAStockList = USAAStockList.record;
                }

                foreach (RecordOS item in USAStockList)
                {
                    if (!(chkOnTranRecord == "0" && (item.Location.ToString() == "HONG KONG" && item.Customer.ToString() == "EXCELLENT DIAMONDS LIMITED")))
                    {
                        if (!string.IsNullOrEmpty(item.TransTime) && Convert.ToDateTime(item.TransTime) >= StoneDate && (Days != ">30" || Convert.ToDateTime(item.TransTime).Date < DateTime.Today.AddDays(-30)))
                        {
                            string TransTime = "";
                            int Days1 = 0;
                            if (item.TransTime != null && item.TransTime != "")
                            {
                                TransTime = Convert.ToDateTime(item.TransTime).ToString("dd/MM/yyyy");
                                Days1 = System.Data.Linq.SqlClient.SqlMethods.DateDiffDay(Convert.ToDateTime(item.TransTime), DateTime.Today);
                            }
                            dr = dtUSAStock.NewRow();
                            dr["Salesman"] = item.Salesman;
                            dr["PacketNo"] = item.PacketNo;
                            dr["ReportNo"] = item.ReportNo;
                            dr["Stage"] = item.Stage;
                            dr["Weight"] = item.Weight;
                            dr["Description"] = item.Description;
                            dr["Lab"] = item.Lab;
                            dr["Rate"] = item.Rate;
                            dr["Disc"] = item.Disc;
                            dr["NetRate"] = item.NetRate;
                            dr["TransTime"] = TransTime;
                            dr["ReleaseTime"] = item.ReleaseTime;
                            dr["Customer"] = item.Customer;
                            dr["Comments"] = item.Comments;
                            dr["Location"] = item.Location;
                            dr["ApiLocation"] = "USA";
                            dr["Days"] = Days1.ToString();
                            dtUSAStock.Rows.Add(dr);
                        }
                    }
                }
            }
            // The stock schemas match, so the USA hold rows append to dtStock without schema
            // changes.
            dtStock.Rows.Clear();
            dtStock.Merge(dtUSAStock);
        }
        catch (Exception ex)
        {
        }
        return dtStock;
    }
    /// <summary>
    /// Combined hold list for ALL. It fetches HK, USA MEMO and USA CONS stock with the fixed Ppk
    /// list and keeps rows whose day count from transTime reaches the threshold d taken from Days.
    /// Everything goes into dtHKStock and is returned in dtStock. XLab "1" drops HK rows and cuts
    /// USA rows to Lab "XALL". chkOnTranRecord is not consulted.
    /// </summary>
    public static DataTable HoldList(string PacketNos, string chkOnTranRecord, string Days, string Xlab)
    {
        try
        {
            string Pno = PacketNos;
            string Ppk = "M,H,M1,S";
            // Like StockList, the HK call receives PacketNos in its third argument, not the Xlab
            // parameter.
            string Xlabo = PacketNos;
            DateTime StoneDate = DateTime.Today;
            int d = 0;
            // Turns Days into a minimum age d. ">30" gives 31, a number gives that number, and
            // "ALL" gives -1. For example, Days "15" gives d = 15, so a stone whose transTime is
            // 20 days back (Days1 = 20) is kept and one 10 days back is not.
            if (Days == ">30")
            {
                // With d = 31, a stone must be at least 31 day boundaries old, matching the strict
                // "older than 30 days" rule of the single-branch hold lists.
                d = 31;
            }
            else if (Days != "ALL")
            {
                StoneDate = DateTime.Today.AddDays(-Convert.ToDouble(Days));
                // Convert.ToInt32 on the text means a fractional value such as "7.5" throws here.
                // The rethrow below then reaches the caller.
                d = Convert.ToInt32(Days);
            }
            else
            {
                // -1 admits every row, because Days1 is never negative for past dates and is 0
                // when transTime is missing.
                d = -1;
                StoneDate = DateTime.Today.AddYears(-5);
            }
            OtherServices oS = new OtherServices();
            // The HK call is made regardless of XLab. Its rows are used only when XLab is not "1".
            GetExcellentStockData HKAStockList = oS.GetHKStockList(Pno, Ppk, Xlabo);
            dtHKStock.Rows.Clear();
            if (!dtHKStock.Columns.Contains("PacketNo"))
            {
                CreateDataTable();
            }
            DataRow dr;
            // Unlike the single-branch hold lists, stones without a transTime get Days1 = 0 and
            // are still kept when d is 0 or -1.
            if (HKAStockList.data != null && Xlab != "1")
            {
                foreach (ExcellentData item in HKAStockList.data)
                {
                    string TransTime = "";
                    int Days1 = 0;
                    if (item.transTime != null && Convert.ToString(item.transTime) != "")
                    {
                        TransTime = Convert.ToDateTime(item.transTime).ToString("dd/MM/yyyy");
                        Days1 = System.Data.Linq.SqlClient.SqlMethods.DateDiffDay(Convert.ToDateTime(item.transTime), DateTime.Today);
                    }
                    // The window here is a minimum age, so larger Days values return fewer, older
                    // stones. HKHoldList and USAHoldList instead treat a numeric Days as a maximum
                    // age.
                    if (Days1 >= d)
                    {
                        dr = dtHKStock.NewRow();
                        dr["PacketNo"] = item.packetNo;
                        dr["ReportNo"] = item.certiNo;
                        dr["Stage"] = item.stage;
                        dr["TransTime"] = TransTime;
                        dr["Weight"] = item.weight;
                        dr["Description"] = item.description;
                        dr["Rate"] = item.rate;
                        dr["Disc"] = item.disc_Perc;
                        dr["NetRate"] = item.netRate;
                        dr["ReleaseTime"] = item.releaseTime;
                        dr["Salesman"] = item.salesman;
                        dr["Customer"] = item.CustomerName;
                        dr["Comments"] = item.comments;
                        dr["Location"] = item.location;
                        dr["ApiLocation"] = "HK";
                        dr["Days"] = Days1.ToString();
                        dtHKStock.Rows.Add(dr);
                    }
                }
            }
            // USA MEMO stock goes into the shared HK staging table with ApiLocation "USA" and is
            // filtered by the same threshold.
            RootObjectOS record2 = oS.GetUSAStockList(Pno, Ppk, "MEMO");
            if (record2.record != null)
            {

                var USAStockList = new List<RecordOS>();
                if (Xlab == "1")
                {
                    USAStockList = record2.record.Where(item => item.Lab.ToString() == "XALL").ToList();
                }
                else
                {
                    USAStockList = record2.record;
                }

                foreach (RecordOS item in USAStockList)
                {
                    string TransTime = "";
                    int Days1 = 0;
                    if (item.TransTime != null && item.TransTime != "")
                    {
                        TransTime = Convert.ToDateTime(item.TransTime).ToString("dd/MM/yyyy");
                        Days1 = System.Data.Linq.SqlClient.SqlMethods.DateDiffDay(Convert.ToDateTime(item.TransTime), DateTime.Today);
                    }
                    // The same threshold test as for HK rows. Day counts are computed per item
                    // from TransTime.
                    if (Days1 >= d)
                    {
                        dr = dtHKStock.NewRow();
                        dr["Salesman"] = item.Salesman;
                        dr["PacketNo"] = item.PacketNo;
                        dr["ReportNo"] = item.ReportNo;
                        dr["Stage"] = item.Stage;
                        dr["Weight"] = item.Weight;
                        dr["Description"] = item.Description;
                        dr["Lab"] = item.Lab;
                        dr["Rate"] = item.Rate;
                        dr["Disc"] = item.Disc;
                        dr["NetRate"] = item.NetRate;
                        dr["TransTime"] = TransTime;
                        dr["ReleaseTime"] = item.ReleaseTime;
                        dr["Customer"] = item.Customer;
                        dr["Comments"] = item.Comments;
                        dr["Location"] = item.Location;
                        dr["ApiLocation"] = "USA";
                        dr["Days"] = Days1.ToString();
                        dtHKStock.Rows.Add(dr);
                    }
                }
            }
            // CONS pass, with the same Lab cut and threshold as the MEMO pass.
            RootObjectOS USAAStockList = oS.GetUSAStockList(Pno, Ppk, "CONS");
            if (USAAStockList.record != null)
            {

                var USAStockList = new List<RecordOS>();
                if (Xlab == "1")
                {
                    USAStockList = USAAStockList.record.Where(item => item.Lab.ToString() == "XALL").ToList();
                }
                else
                {
                    USAStockList = USAAStockList.record;
                }

                foreach (RecordOS item in USAStockList)
                {
                    string TransTime = "";
                    int Days1 = 0;
                    if (item.TransTime != null && item.TransTime != "")
                    {
                        TransTime = Convert.ToDateTime(item.TransTime).ToString("dd/MM/yyyy");
                        Days1 = System.Data.Linq.SqlClient.SqlMethods.DateDiffDay(Convert.ToDateTime(item.TransTime), DateTime.Today);
                    }
                    if (Days1 >= d)
                    {
                        dr = dtHKStock.NewRow();
                        dr["Salesman"] = item.Salesman;
                        dr["PacketNo"] = item.PacketNo;
                        dr["ReportNo"] = item.ReportNo;
                        dr["Stage"] = item.Stage;
                        dr["Weight"] = item.Weight;
                        dr["Description"] = item.Description;
                        dr["Lab"] = item.Lab;
                        dr["Rate"] = item.Rate;
                        dr["Disc"] = item.Disc;
                        dr["NetRate"] = item.NetRate;
                        dr["TransTime"] = TransTime;
                        dr["ReleaseTime"] = item.ReleaseTime;
                        dr["Customer"] = item.Customer;
                        dr["Comments"] = item.Comments;
                        dr["Location"] = item.Location;
                        dr["ApiLocation"] = "USA";
                        dr["Days"] = Days1.ToString();
                        dtHKStock.Rows.Add(dr);
                    }
                }
            }
            // All three sources land in dtStock in fetch order: HK first, then MEMO, then CONS.
            dtStock.Rows.Clear();
            dtStock.Merge(dtHKStock);
        }
        catch (Exception ex)
        {
            // Rethrows, so GetUserSalesData returns "Failed" and ShareStock lets the exception
            // escape.
            throw;
        }
        return dtStock;
    }
}
