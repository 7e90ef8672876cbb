/*
 * Static data-access layer for the website: each public method builds a SQL statement or
 * stored-procedure call as text and runs it on DataContent.WebConnString through a new SqlHelper
 * or PribevioSqlDB. Results come back as a reader, DataTable, DataSet, scalar string or JSON text.
 * Many methods read the signed-in user from DataContent.GetUserData or
 * HttpContext.Current.Session, so they need a live HTTP request with a populated session. Larger
 * flows such as DeleteSelected and the show, bid and auction exports chain these wrappers: they
 * query stock, trim column and caption lists in parallel, build an Excel file through
 * MainExcelExport, and then either mail it or return its path. Error handling differs by group:
 * the core wrappers rethrow to the caller, while most later methods catch everything and return an
 * empty table, an empty set or a marker string such as "Error", "Fail", "0" or "".
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.OleDb;
using MainWebsite.WebLib;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Web;
using System.Linq;
using System.Web.Configuration;
using MainWebsite.Page_Class;
using System.Text;
using Newtonsoft.Json;
using System.IO;
using System.Net;
using System.Net.Mail;
using System.Web.Script.Serialization;

namespace MainWebsite.DataClass
{
    /// <summary>
    /// Holds no fields, so no state is shared between calls except the session and the configured
    /// connection string; every call to a wrapper opens its own helper object.
    /// </summary>
    public class DataQuery
    {
        /// <summary>
        /// Runs a statement that returns nothing, such as an INSERT or UPDATE. The caller gets no
        /// row count, so the only sign of failure is an exception.
        /// </summary>
        public static void ExecuteQuery(string Query)
        {
            {
                try
                {
                    // A helper is created per call and nothing is kept between calls, so two calls
                    // to this method are two independent database round trips.
                    SqlHelper objSql = new SqlHelper(DataContent.WebConnString);
                    objSql.ExecuteQuary(Query);
                }
                catch (Exception ex)
                {
                    // Passes the failure on to the caller; nothing is logged here.
                    throw ex;
                }
            }
        }

        //'METHOD NAME: ExecuteScalar()
        //'PURPOSE: EXECUTE SCALAR QUERY
        public static object ExecuteScalar(string Query)
        {
            // Returns the first column of the first row as an object. Callers in this class
            // usually wrap it in Convert.ToString, which turns a null result or DBNull into "", or
            // Convert.ToInt32, which turns null into 0 but throws on DBNull.
            try
            {
                // Same per-call helper pattern as ExecuteQuery; the query text is passed through
                // without changes.
                SqlHelper objSql = new SqlHelper(DataContent.WebConnString);
                return objSql.ExecuteMyScalar(Query);
            }
            catch (Exception ex)
            {
                // Rethrows so that callers such as ChangePassword and GetClientDetail see database
                // errors.
                throw ex;
            }
        }

        //'METHOD NAME: GetSQlReader()
        //'PURPOSE: get SqlDataReader
        public static SqlDataReader GetSqlReader(string Query)
        {
            // Hands back a live SqlDataReader from the helper. The reader is returned to the
            // caller, who reads and closes it; this method keeps no reference to it.
            try
            {

                SqlHelper objSql = new SqlHelper(DataContent.WebConnString);
                // The query text is used as given, so any quoting of values must already be done
                // by the caller, as GetUserLogin does with SqlText.
                return objSql.ExecuteMyReader(Query);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        //'METHOD NAME: GetDataSet()
        //'PURPOSE: Get DataSEt
        public static DataSet GetDataSet(string Query)
        {
            // Returns every result set of the query as tables of one DataSet, in the order the
            // server sends them. Callers index the tables by position, so the order of SELECTs in
            // the procedure matters.
            try
            {
                SqlHelper objSql = new SqlHelper(DataContent.WebConnString);
                // GetDataset is the helper's multi-table loader used by the paged listing methods
                // further down.
                return objSql.GetDataset(Query);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        //'METHOD NAME: GetDataSet1()
        //'PURPOSE: Get DataSEt1
        public static DataSet GetDataSet1(string Query)
        {
            // Same shape as GetDataSet but goes through the helper's GetDataset1;
            // GetClientDirectoryAllList is the caller in this class.
            try
            {
                SqlHelper objSql = new SqlHelper(DataContent.WebConnString);
                return objSql.GetDataset1(Query);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        //'METHOD NAME: GetDataTable()
        //'PURPOSE: Get DataTable
        public static DataTable GetDataTable(string Query)
        {
            // Returns only a single table. Most of the later wrappers build their text and call
            // this method, so it is the common path for procedure calls returning one grid.
            try
            {
                SqlHelper objSql = new SqlHelper(DataContent.WebConnString);
                // GetData is the helper call behind every GetDataTable result.
                return objSql.GetData(Query);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        //'METHOD NAME: GetExcelSetting()
        //'PURPOSE: get excel file configuration setting
        public static SqlDataReader GetExcelSetting()
        {
            // Reads the key/value pairs that configure Excel handling; the caller walks the reader
            // by KEY_NAME and VALUE.
            try
            {
                SqlHelper objSql = new SqlHelper(DataContent.WebConnString);
                // Fixed text with no parameters, so the result depends only on the table contents.
                return objSql.ExecuteMyReader("SELECT KEY_NAME,VALUE FROM EXCEL_SETTING");
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        //'METHOD NAME: GetCompMAS()
        //'PURPOSE: get company master
        public static SqlDataReader GetCompMas()
        {
            try
            {
                SqlHelper objSql = new SqlHelper(DataContent.WebConnString);
                // Returns every column of COMP_MAS; callers must read columns by name, since the
                // column order follows the table.
                return objSql.ExecuteMyReader("SELECT * FROM COMP_MAS");
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        //'METHOD NAME: GetCategoryMAS()
        //'PURPOSE: get category master
        public static SqlDataReader GetCategoryMas()
        {
            try
            {
                SqlHelper objSql = new SqlHelper(DataContent.WebConnString);
                // Same pattern for CATEGORY_MAS, returning every column.
                return objSql.ExecuteMyReader("SELECT * FROM CATEGORY_MAS");
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// UserType is placed inside quotes and UserId is not, so UserId must be numeric text. With
        /// the defaults the text sent is "SP_GET_EMAIL_SENDER 'ADMIN',0".
        /// </summary>
        public static DataTable GetEmailSender(string UserType = "ADMIN", string UserId = "0")
        {
            try
            {
                // The procedure result comes back through GetDataTable, so only its first result
                // set is kept.
                return GetDataTable("SP_GET_EMAIL_SENDER '" + UserType + "'," + UserId + "");
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Produces up to two rows: a SEND row for the given user and a RECEIVE row taken from the
        /// shared mail settings.
        /// </summary>
        public static DataTable GetEmailSenderSalesman(string UserId = "0")
        {
            try
            {
                // The first SELECT supplies the host, port and SSL flag as literals and aliases
                // the user's columns, so both halves of the UNION ALL have the same seven columns
                // in the same order. The SEND row appears only if the user has SHOW_TO_USER=1 and
                // STATUS=1. The RECEIVE row is one EMAIL_MAS row joined to a detail row whose
                // SEND_WHEN is 'All'.
                return GetDataTable("SELECT 'SEND' AS ETYPE,'SMTP.GMAIL.COM' SMTP_HOST_NAME,587 AS SMTP_PORT,EMAIL_ID, 1 USE_SSL,DISPLAY_NAME,EMAIL_PWD AS PASSWORD  FROM USER_MAS  WHERE SHOW_TO_USER=1 AND STATUS=1 AND USER_ID=" + UserId + " UNION ALL   SELECT TOP 1 'RECEIVE' AS ETYPE,E.SMTP_HOST_NAME,SMTP_PORT,E.EMAIL_ID,USE_SSL,DISPLAY_NAME,PASSWORD FROM EMAIL_MAS E,EMAIL_DETAIL D WHERE E.EMAIL_ID=D.EMAIL_ID AND D.SEND_WHEN ='All'");
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Variant of GetEmailSenderSalesman for a salesman's own account: it returns only the SEND
        /// row.
        /// </summary>
        public static DataTable GetEmailSenderSalesmanFromSalesmanAccount(string UserId = "0")
        {
            try
            {
                // Drops the SHOW_TO_USER filter and the RECEIVE half, so an active user yields at
                // most one row, with the same fixed host and port literals.
                return GetDataTable("SELECT 'SEND' AS ETYPE,'SMTP.GMAIL.COM' SMTP_HOST_NAME,587 AS SMTP_PORT,EMAIL_ID, 1 USE_SSL,DISPLAY_NAME,EMAIL_PWD AS PASSWORD  FROM USER_MAS  WHERE  STATUS=1 AND USER_ID=" + UserId + "");
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Returns the directory list as JSON in the DatatableToJson shape, or the text "NO_RECORD"
        /// when the procedure returns no rows.
        /// </summary>
        public static string GetClientDirectory(string ListType)
        {
            try
            {
                // The first argument is the signed-in user's USER_ID from the session, placed
                // without quotes; ListType is quoted.
                return DatatableToJson(GetDataTable("SP_GET_CLIENT_DIRECTORY " + DataContent.GetUserData("USER_ID") + ",'" + ListType + "'"));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        //METHOD NAME: GetClientDirectoryAllList()
        //'PURPOSE: For Client Directory
        public static string GetClientDirectoryAllList(string ListType, int Status)
        {
            // Calls the directory procedure once and spreads its result sets over six named lists
            // plus their column-name arrays, then serializes all twelve members into one JSON
            // object. Lists that are not filled stay null and appear as null in the JSON.
            try
            {
                // Stays "" and is returned as "" when the data set is null.
                var jsonString = string.Empty;
                string[] pagingList_ColumnName = null;
                string[] registered_ColumnName = null;
                string[] notActive_ColumnName = null;
                string[] tryClients_ColumnName = null;
                string[] openMemoClients_ColumnName = null;
                string[] faceToFaceClients_ColumnName = null;

                // Text sent, for user 15: "SP_GET_CLIENT_DIRECTORY 15,'ALL','',1". The third
                // argument is always an empty string and the fourth is the Status flag, which
                // decides how many tables come back.
                DataSet dsClientDirectoryList = GetDataSet1("SP_GET_CLIENT_DIRECTORY " + DataContent.GetUserData("USER_ID") + ",'" + ListType + "',''," + Status);
                // Tables[0] is read here, so a result with no tables at all throws
                // IndexOutOfRangeException from the indexer and lands in the catch below.
                if (dsClientDirectoryList != null && dsClientDirectoryList.Tables[0] != null)
                {
                    // Paging list: with Status 1 it is always table 0; with Status 0 it is filled
                    // only when ListType is "ALL".
                    List<List<string>> pagingList = null;
                    // With Status 1 the procedure must return at least five tables (0 to 4), one
                    // per category in a fixed order; each is read by position in the blocks below.
                    if (Status == 1)
                    {
                        // Converts the table to a list of rows of strings; the arguments 0 and
                        // null are passed the same way for every list in this method.
                        pagingList = Utilities.DatatableToGenericList(dsClientDirectoryList.Tables[0], 0, null);
                        //Getting column names in array for index 0
                        pagingList_ColumnName = dsClientDirectoryList.Tables[0].Columns.Cast<DataColumn>().Select(x => x.ColumnName).ToArray();
                    }
                    else if (ListType == "ALL" && Status == 0)
                    {
                        // With Status 0 only one table comes back, so each category takes table 0
                        // when ListType names it.
                        pagingList = Utilities.DatatableToGenericList(dsClientDirectoryList.Tables[0], 0, null);
                        pagingList_ColumnName = dsClientDirectoryList.Tables[0].Columns.Cast<DataColumn>().Select(x => x.ColumnName).ToArray();
                    }

                    // Registered clients: table 1 when Status is 1, otherwise table 0 when
                    // ListType is "REGISTERED".
                    List<List<string>> registeredClients = null;
                    if (Status == 1)
                    {
                        // The null test never catches a missing table, because
                        // DataTableCollection's int indexer throws for an index past the end
                        // instead of returning null.
                        registeredClients = dsClientDirectoryList.Tables[1] != null ? Utilities.DatatableToGenericList(dsClientDirectoryList.Tables[1], 0, null) : null;
                        registered_ColumnName = dsClientDirectoryList.Tables[1].Columns.Cast<DataColumn>().Select(x => x.ColumnName).ToArray();
                    }
                    else if (ListType == "REGISTERED" && Status == 0)
                    {
                        registeredClients = dsClientDirectoryList.Tables[0] != null ? Utilities.DatatableToGenericList(dsClientDirectoryList.Tables[0], 0, null) : null;
                        //Getting column names in array for index 0
                        registered_ColumnName = dsClientDirectoryList.Tables[0].Columns.Cast<DataColumn>().Select(x => x.ColumnName).ToArray();
                    }

                    // Not-active clients: table 2 with Status 1, or table 0 when ListType is "NA".
                    List<List<string>> notActiveClients = null;
                    if (Status == 1)
                    {
                        notActiveClients = dsClientDirectoryList.Tables[2] != null ? Utilities.DatatableToGenericList(dsClientDirectoryList.Tables[2], 0, null) : null;
                        notActive_ColumnName = dsClientDirectoryList.Tables[2].Columns.Cast<DataColumn>().Select(x => x.ColumnName).ToArray();
                    }
                    else if (ListType == "NA" && Status == 0)
                    {
                        notActiveClients = dsClientDirectoryList.Tables[0] != null ? Utilities.DatatableToGenericList(dsClientDirectoryList.Tables[0], 0, null) : null;
                        notActive_ColumnName = dsClientDirectoryList.Tables[0].Columns.Cast<DataColumn>().Select(x => x.ColumnName).ToArray();
                    }

                    // Try clients: table 3 with Status 1, or table 0 when ListType is "TRY". For
                    // example, ListType "TRY" with Status 0 fills only tryClients and
                    // tryClients_ColumnName; the other ten members stay null.
                    List<List<string>> tryClients = null;
                    if (Status == 1)
                    {
                        tryClients = dsClientDirectoryList.Tables[3] != null ? Utilities.DatatableToGenericList(dsClientDirectoryList.Tables[3], 0, null) : null;
                        tryClients_ColumnName = dsClientDirectoryList.Tables[3].Columns.Cast<DataColumn>().Select(x => x.ColumnName).ToArray();
                    }
                    else if (ListType == "TRY" && Status == 0)
                    {
                        tryClients = dsClientDirectoryList.Tables[0] != null ? Utilities.DatatableToGenericList(dsClientDirectoryList.Tables[0], 0, null) : null;
                        //Getting column names in array for index 0
                        tryClients_ColumnName = dsClientDirectoryList.Tables[0].Columns.Cast<DataColumn>().Select(x => x.ColumnName).ToArray();
                    }

                    // Face-to-face clients: table 4 with Status 1, or table 0 when ListType is
                    // "FM".
                    List<List<string>> faceToFaceClients = null;
                    if (Status == 1)
                    {
                        faceToFaceClients = dsClientDirectoryList.Tables[4] != null ? Utilities.DatatableToGenericList(dsClientDirectoryList.Tables[4], 0, null) : null;
                        faceToFaceClients_ColumnName = dsClientDirectoryList.Tables[4].Columns.Cast<DataColumn>().Select(x => x.ColumnName).ToArray();
                    }
                    else if (ListType == "FM" && Status == 0)
                    {
                        faceToFaceClients = dsClientDirectoryList.Tables[0] != null ? Utilities.DatatableToGenericList(dsClientDirectoryList.Tables[0], 0, null) : null;
                        //Getting column names in array for index 0
                        faceToFaceClients_ColumnName = dsClientDirectoryList.Tables[0].Columns.Cast<DataColumn>().Select(x => x.ColumnName).ToArray();
                    }

                    // Open-memo clients are chosen by how many tables exist rather than by Status:
                    // a sixth table is used whenever one is present. Otherwise table 0 is used
                    // when ListType is "OPEN" and Status is 0.
                    List<List<string>> openMemoClients = null;
                    if (dsClientDirectoryList.Tables.Count > 5)
                    {
                        openMemoClients = dsClientDirectoryList.Tables[5] != null ? Utilities.DatatableToGenericList(dsClientDirectoryList.Tables[5], 0, null) : null;
                        openMemoClients_ColumnName = dsClientDirectoryList.Tables[5].Columns.Cast<DataColumn>().Select(x => x.ColumnName).ToArray();
                    }
                    else if (ListType == "OPEN" && Status == 0)
                    {
                        openMemoClients = dsClientDirectoryList.Tables[0] != null ? Utilities.DatatableToGenericList(dsClientDirectoryList.Tables[0], 0, null) : null;
                        //Getting column names in array for index 0
                        openMemoClients_ColumnName = dsClientDirectoryList.Tables[0].Columns.Cast<DataColumn>().Select(x => x.ColumnName).ToArray();
                    }

                    // The anonymous type's member names become the JSON property names the page
                    // reads, so renaming a variable here changes the JSON contract.
                    var finalData = new { pagingList_ColumnName, registered_ColumnName, notActive_ColumnName, tryClients_ColumnName, openMemoClients_ColumnName, faceToFaceClients_ColumnName, pagingList, registeredClients, openMemoClients, notActiveClients, tryClients, faceToFaceClients };
                    // MaxJsonLength is raised to Int32.MaxValue because JavaScriptSerializer
                    // throws InvalidOperationException once output passes its default limit, and a
                    // full directory can be large.
                    jsonString = new JavaScriptSerializer() { MaxJsonLength = Int32.MaxValue }.Serialize(finalData);
                }

                // Returns "" when the data set was null; there is no "NO_RECORD" marker in this
                // method.
                return jsonString;
            }
            catch (Exception ex)
            {
                // A bare throw rethrows the original exception with its stack trace.
                throw;
            }
        }

        /// <summary>
        /// Picks the first procedure argument from USER_IDS when it is given, otherwise from the
        /// session user.
        /// </summary>
        public static DataTable GetClientDirectoryTable(string ListType, string SalesManId = "", int Status = 0, string USER_IDS = "")
        {
            try
            {
                // USER_IDS "" means the current session user is used.
                if (USER_IDS == "")
                {
                    // The session USER_ID goes in without quotes; SalesManId and Status also go in
                    // without quotes, so SalesManId must be numeric text. For example, user 15,
                    // ListType "ALL", SalesManId "7" and Status 0 give "SP_GET_CLIENT_DIRECTORY
                    // 15,'ALL',7,0".
                    return GetDataTable("SP_GET_CLIENT_DIRECTORY " + DataContent.GetUserData("USER_ID") + ",'" + ListType + "'," + SalesManId + "," + Status + "");
                }
                else
                {
                    // Here the explicit USER_IDS value is quoted, so it can carry a
                    // comma-separated list such as "3,8" that the procedure receives as one
                    // string.
                    return GetDataTable("SP_GET_CLIENT_DIRECTORY '" + USER_IDS + "','" + ListType + "'," + SalesManId + "," + Status + "");
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Same arguments as GetClientDirectoryTable but a separate procedure whose result is
        /// shaped for Excel export; it always uses the session user.
        /// </summary>
        public static DataTable GetClientDirectoryTableExcel(string ListType, string SalesManId = "", int Status = 0)
        {
            try
            {
                // Only the first result set comes back, through GetDataTable.
                return GetDataTable("SP_GET_CLIENT_DIRECTORY_EXCEL " + DataContent.GetUserData("USER_ID") + ",'" + ListType + "'," + SalesManId + "," + Status + "");
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        //METHOD NAME: GetClientDetail()
        //'PURPOSE: For User Detail
        public static string GetClientDetail(int ID)
        {
            // Collects one client's profile plus six summary strings computed in the database, and
            // returns them together as one JSON object with the keys data, strConvert, OfficeList,
            // HoldList, QuoteList, SalesList and TrendList.
            try
            {
                UserData objuserdata = new UserData();
                // Profile rows come from UserData.GetUserProfileData; the list is serialized as
                // the data member.
                List<UserData> Lst = objuserdata.GetUserProfileData(Convert.ToInt32(ID));
                // Each of the scalar-function calls below is a separate round trip keyed by the
                // same ID. A NULL result becomes "" through Convert.ToString.
                string strConvert = Convert.ToString(ExecuteScalar("SELECT DBO.GET_USER_ADDRESS(" + ID + ")"));
                string OfficeList = Convert.ToString(ExecuteScalar("SELECT DBO.OFFICEVIEWLIST (" + ID + ")"));
                string HoldList = Convert.ToString(ExecuteScalar("SELECT DBO.HOLDVIEWLIST (" + ID + ")"));
                string QuoteList = Convert.ToString(ExecuteScalar("SELECT DBO.QUOTEVIEWLIST(" + ID + ")"));
                string SalesList = Convert.ToString(ExecuteScalar("SELECT DBO.SALESVIEWLIST(" + ID + ")"));
                // The trend list comes from a procedure, not a function, and is called here with
                // only the user ID; GetTrendSearch calls the same procedure with a sequence
                // argument as well.
                string TrendList = Convert.ToString(ExecuteScalar("EXEC TRENDVIEWLIST_NEW " + ID));
                var finalData = new { data = Lst, strConvert = strConvert, OfficeList = OfficeList, HoldList = HoldList, QuoteList = QuoteList, SalesList = SalesList, TrendList = TrendList };
                // A default JavaScriptSerializer is used here, so the default output length limit
                // applies, unlike GetClientDirectoryAllList.
                JavaScriptSerializer js = new JavaScriptSerializer();
                return js.Serialize(finalData);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        //METHOD NAME: SetTrendSearch()
        //'PURPOSE: For Trend
        public static void SetTrendSearch(int User_ID, string TrendSeq)
        {
            // Runs the procedure only for its side effect; the scalar result is discarded.
            try
            {
                // User_ID is numeric and unquoted; TrendSeq is quoted.
                ExecuteScalar("EXEC SP_UPDATE_TRANS_STOCK " + User_ID + ",'" + TrendSeq + "'");
            }
            catch (Exception ex)
            {
                // Bare rethrow keeps the original stack trace for the caller.
                throw;
            }
        }

        //METHOD NAME: GetTrendSearch()
        //'PURPOSE: For Trend
        public static List<TrendObject> GetTrendSearch(long User_ID, string TrendSeq)
        {
            try
            {
                // The procedure's first cell must be JSON text for an array of TrendObject.
                // Newtonsoft maps the properties by name onto the TrendObject list returned here.
                return Newtonsoft.Json.JsonConvert.DeserializeObject<List<TrendObject>>(Convert.ToString(ExecuteScalar("EXEC TRENDVIEWLIST_NEW " + User_ID + ",'" + TrendSeq + "'")));
            }
            catch (Exception ex)
            {
                // Deserialization failures and database errors both reach the caller through this
                // rethrow.
                throw;
            }
        }
        //METHOD NAME: SaveTry()
        public static string SaveTry(int SalesManId, string CustomerList, int status)
        {
            // Returns whatever text the try procedure reports in its first cell.
            try
            {
                // Argument order: salesman ID, customer list inside quotes, session USER_ID of the
                // person acting, then the status flag. The customer list arrives as one quoted
                // string.
                return Convert.ToString(ExecuteScalar("SP_CUSTOMER_TRY " + SalesManId + ",'" + CustomerList + "'," + DataContent.GetUserData("USER_ID") + "," + status + ""));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        //METHOD NAME: GetStockSummaryDetail()
        //'PURPOSE: For SearchStock/FeaturedStock
        public static DataTable GetStockSummaryDetail(string StockType, string status, string where = "")
        {
            // All three values are placed inside single quotes, so a quote inside where would end
            // the string literal early; callers pass a where fragment ready for embedding.
            try
            {
                // With the default where, the text ends in ",''", which passes an empty filter.
                return GetDataTable("SP_STOCK_SUMMARY '" + StockType + "','" + status + "','" + where + "'");
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        //METHOD NAME: GetQuoteList()
        //'PURPOSE: For SearchStock/FeaturedStock
        public static string GetQuoteList()
        {
            try
            {
                // No arguments, so the procedure decides whose quotes to return. GetQuoteListTest
                // and GetQuoteListForService pass a user ID to the same procedure.
                return DatatableToJson(GetDataTable("GET_QUOTE_INFO"));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public static string GetPoupAttempData(string Packet_No, string User_ID)
        {
            try
            {
                // Packet number quoted, user ID unquoted; the result is turned into JSON or
                // "NO_RECORD".
                return DatatableToJson(GetDataTable("GET_QUOTLIST_ATTEMPT '" + Packet_No + "'," + User_ID + ""));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public static string GetClientQuoteList(string SalesmanID)
        {
            try
            {
                // SalesmanID is passed quoted as text.
                return DatatableToJson(GetDataTable("GET_CLIENT_QUOTE_INFO '" + SalesmanID + "'"));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public static DataSet GetMyWatchList(string UserID, int StartIndex, int EndIndex)
        {
            try
            {
                // StartIndex and EndIndex are passed straight to the procedure, which pages the
                // rows; the returned set may hold more than one table.
                return GetDataSet("GET_MY_WATCH_LIST_DATA '" + UserID + "'," + StartIndex + "," + EndIndex + "");
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public static string UpdateExpectedDiscount(string PacketNo, string ExpecDisc)
        {
            // No try block, so database errors reach the caller directly. The user is taken from
            // the session and, like the other two values, is passed quoted.
            return Convert.ToString(ExecuteScalar("SP_WATCH_LIST_UPDATE_EXPEC_DISC '" + PacketNo + "','" + ExpecDisc + "','" + DataContent.GetUserData("USER_ID") + "'"));
        }
        public static void RemoveFromWatchList(string PacketNo, string UserID)
        {
            // Runs the DELETE through ExecuteMyReader; the returned reader is not used.
            SqlHelper objSql = new SqlHelper(DataContent.WebConnString);
            // PacketNo is placed inside IN ( ) without added quotes, so the caller must pass an
            // already quoted list such as "'P1','P2'". USER_ID is compared as quoted text.
            objSql.ExecuteMyReader("DELETE FROM CART_STONE WHERE TYPE = 'WATCH' AND USER_ID = '" + UserID + "' AND PACKET_NO IN (" + PacketNo + ")");
        }
        public static DataSet GetStoneListForAddToWatchList(string PacketNos, string UserID)
        {
            try
            {
                // The packet list is passed as one quoted string.
                return GetDataSet("SP_BEFORE_ADD_WATCH_LIST '" + PacketNos + "'");
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public static DataSet GetStoneListForAddToShowList(string PacketNos, string UserID, string Type = "")
        {
            try
            {
                // Type defaults to "" and is passed as the second quoted argument.
                return GetDataSet("SP_BEFORE_ADD_TO_SHOW_LIST '" + PacketNos + "','" + Type + "'");
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public static DataSet GetMyClientsWatchList(string SalesmanID, int StartIndex, int EndIndex)
        {
            try
            {
                // Same paging arguments as GetMyWatchList, but keyed by salesman.
                return GetDataSet("GET_WATCHLIST_DATA '" + SalesmanID + "'," + StartIndex + "," + EndIndex + "");
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        //METHOD NAME: GetQuoteListTest()
        //'PURPOSE: For SearchStock/FeaturedStock
        public static string GetQuoteListTest()
        {
            try
            {
                // Reads USER_ID straight from the session. If it is missing,
                // Convert.ToString(null) gives "" and the procedure runs with no argument.
                return DatatableToJson(GetDataTable("GET_QUOTE_INFO " + Convert.ToString(HttpContext.Current.Session["USER_ID"]) + ""));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public static string GetStoneListForPramotion()
        {
            try
            {
                // The procedure takes no arguments; the rows are returned as JSON or "NO_RECORD".
                return DatatableToJson(GetDataTable("USP_GET_STONES_FOR_PRAMOTION"));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public static string GetStoneListForPramotionForSendMail(string UserID)
        {
            try
            {
                // Same data as the DataTable variant below, returned as JSON instead.
                return DatatableToJson(GetDataTable("USP_GET_STONES_FOR_PRAMOTION_FOR_SENDMAIL '" + UserID + "'"));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public static SqlDataReader GetMyClientList(string UserID)
        {
            try
            {
                SqlHelper objSql = new SqlHelper(DataContent.WebConnString);
                // UserID is compared to SALESMAN_CODE without quotes, so it must be numeric text.
                // EMAIL_ID is selected first and then again inside *, so it is also the reader's
                // first column.
                return objSql.ExecuteMyReader("SELECT EMAIL_ID,* FROM dbo.USER_MAS WHERE SALESMAN_CODE =" + UserID + "");
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public static DataTable GetStoneListForPramotionForSendMail_DataTable(string UserID)
        {
            try
            {
                SqlHelper objSql = new SqlHelper(DataContent.WebConnString);
                // Calls the same procedure as GetStoneListForPramotionForSendMail but returns the
                // raw table for mail building.
                return objSql.GetData("USP_GET_STONES_FOR_PRAMOTION_FOR_SENDMAIL '" + UserID + "'");
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public static DataTable GetSalesmanListForSendMail()
        {
            try
            {
                SqlHelper objSql = new SqlHelper(DataContent.WebConnString);
                // Lists the salesmen that promotion mails are sent for.
                return objSql.GetData("USP_SALESMAN_LIST_FOR_PROMOTION");
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }



        //METHOD NAME: GetQuoteListForService()
        //'PURPOSE: For SearchStock/FeaturedStock
        public static string GetQuoteListForService(string userid)
        {
            try
            {
                // Same as GetQuoteListTest but takes the user ID as a parameter, so it works
                // without a web session.
                return DatatableToJson(GetDataTable("GET_QUOTE_INFO " + Convert.ToString(userid) + ""));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Returns one page of quotes as JSON with gridData, totalPackets and totalRecords, or ""
        /// when nothing is found.
        /// </summary>
        public static string GetQuoteListView(string whereCondi, int start, int end)
        {
            try
            {
                string jsonString = string.Empty;

                // The last argument 0 asks for the paged grid; ExcelQuoteListView passes 1 with
                // zero bounds. For example, whereCondi "" with start 1 and end 50 sends
                // "GET_QUOTE_INFO_LIST '' , 1 , 50,0".
                DataSet DsStockInfo = GetDataSet("GET_QUOTE_INFO_LIST '" + whereCondi + "' , " + start + " , " + end + ",0");
                // Needs at least one row in table 0; otherwise the method returns "".
                if (DsStockInfo != null && DsStockInfo.Tables[0].Rows.Count > 0)
                {
                    List<List<string>> stockInfoList = Utilities.DatatableToGenericList(DsStockInfo.Tables[0], 0, null);
                    // The row count is the fallback total when the second table is empty.
                    int totalQuote = stockInfoList.Count();
                    // Tables[1] is read by position, so the procedure must return a second result
                    // set whenever the first has rows.
                    if (DsStockInfo.Tables[1].Rows.Count > 0)
                    {
                        // The total count of matches comes from TOTAL_RECORD. For example, 50 rows
                        // on the page with TOTAL_RECORD 312 give totalPackets 50 and totalRecords
                        // 312, which the page uses to size its pager.
                        totalQuote = Utilities.StrToInt(DsStockInfo.Tables[1].Rows[0]["TOTAL_RECORD"]);
                    }
                    var finalData = new { gridData = stockInfoList, totalPackets = stockInfoList.Count(), totalRecords = totalQuote };
                    System.Web.Script.Serialization.JavaScriptSerializer js = new System.Web.Script.Serialization.JavaScriptSerializer();
                    if (stockInfoList.Count == 0)
                    {
                        jsonString = "NO_RECORD";
                    }
                    else
                    {
                        jsonString = js.Serialize(finalData);
                    }

                    return jsonString;
                }
                else
                {
                    return jsonString;
                }
            }
            catch (Exception Ex)
            {

                throw Ex;
            }
        }



        /// <summary>
        /// Builds an export of all matching quotes: it creates a COLUMN_NAME/CAPTION map for the
        /// columns and hands both tables to EmailUtility.ExportQuoteDetail, returning what that
        /// call returns.
        /// </summary>
        public static string ExcelQuoteListView(string whereCondi)
        {
            try
            {
                // Zero bounds and flag 1 request the full list rather than a page.
                DataTable DsStockInfo = GetDataTable("GET_QUOTE_INFO_LIST '" + whereCondi + "' , 0 , 0,1");
                DataTable dtColumn = new DataTable();
                // An empty or null result gives "NO_RECORD" without calling the exporter.
                if (DsStockInfo != null && DsStockInfo.Rows.Count > 0)
                {
                    dtColumn.Columns.Add("COLUMN_NAME", typeof(string));
                    dtColumn.Columns.Add("CAPTION", typeof(string));
                    // The column map follows the procedure's column order, so the export shows the
                    // columns in the order the procedure returns them.
                    var column = DsStockInfo.Columns.Cast<DataColumn>().Select(x => x.ColumnName).ToArray();

                    for (int i = 0; i <= column.Length - 1; i++)
                    {
                        DataRow dtrowColumn = dtColumn.NewRow();

                        dtrowColumn["COLUMN_NAME"] = column[i].ToString();
                        // Only two columns get friendlier captions; the rest use the raw column
                        // name. For example, PACKET_NO, QUOTE_DATE and RAP become "Packet No",
                        // "Quote Date" and "RAP".
                        if (column[i].ToString() == "PACKET_NO")
                        {
                            dtrowColumn["CAPTION"] = "Packet No";
                        }
                        else if(column[i].ToString() == "QUOTE_DATE")
                        {
                            dtrowColumn["CAPTION"] = "Quote Date";
                        }
                        else
                        {
                            dtrowColumn["CAPTION"] = column[i].ToString();
                        }
                        

                        dtColumn.Rows.Add(dtrowColumn);
                    }
                    return EmailUtility.ExportQuoteDetail(DsStockInfo, dtColumn);
                }
                else
                {
                    return "NO_RECORD";
                }
            }
            catch (Exception Ex)
            {
                // Any failure, including one inside the exporter, is reported only as the text
                // "Fail".
                return "Fail";
            }
        }


        /// <summary>
        /// Serializes a table for the grid pages as {gridData, storeFieldName, paginIndex,
        /// totalRecords, captionArray}. It returns the plain text "NO_RECORD" instead of JSON when
        /// the table is null or has no rows, so callers must check for that marker before parsing.
        /// </summary>
        public static string DatatableToJson(DataTable objDT, int count = 0, string[] captionArray = null)
        {
            string jsonString = string.Empty;

            if (objDT != null && objDT.Rows.Count > 0)
            {
                // Column names are read once and used as the row accessor keys and as
                // storeFieldName, so gridData cells line up with storeFieldName by index.
                string[] column = objDT.Columns.Cast<DataColumn>().Select(x => x.ColumnName).ToArray();
                var listOfRows = objDT.Rows.Cast<DataRow>().ToList();
                List<List<string>> stockInfoList = new List<List<string>>();
                foreach (var r in listOfRows)
                {
                    var tempList = new List<string>();
                    for (int i = 0; i < column.Length; i++)
                    {
                        // Each cell becomes its ToString text, and DBNull becomes "". For example,
                        // columns A,B with rows (1,"x") and (2,NULL) give gridData
                        // [["1","x"],["2",""]].
                        tempList.Add(r[column[i].ToString()].ToString());
                    }
                    stockInfoList.Add(tempList);
                }
                // count fills both paginIndex and totalRecords; with the default 0 both are 0.
                // captionArray is passed through, or serialized as null.
                var finalData = new { gridData = stockInfoList, storeFieldName = column, paginIndex = count, totalRecords = count, captionArray = captionArray };
                System.Web.Script.Serialization.JavaScriptSerializer js = new System.Web.Script.Serialization.JavaScriptSerializer();
                jsonString = js.Serialize(finalData);
            }
            else
            {
                jsonString = "NO_RECORD";
            }
            return jsonString;
        }

        //'METHOD NAME: DeleteSelected()
        //'PURPOSE: FOR DELETE STONE FROM DB
        public static string DeleteSelected(string SelectionType, string Selection)
        {
            // Removes the selected packets from the list named by SelectionType, choosing the
            // removal path by the database feature code. It returns "TRUE" or "FALSE", the text
            // result of UnHoldStone, "" when no branch runs, or an exception message.
            string Value = string.Empty;
            // Filled only for quote removals so the reject mail can list the stones.
            DataTable dtStoneDetail = null;
            try
            {
                // An empty selection returns "FALSE" without touching the database.
                if (Selection != string.Empty)
                {
                    // Requires a signed-in user and no visitor ID. The single & evaluates both
                    // session reads; if this test fails the method returns "".
                    if ((HttpContext.Current.Session["USER_ID"] != null) & (HttpContext.Current.Session["VISITOR_ID"] == null))
                    {
                        // The caller's code is first mapped through Utilities.GetDbFeatureStatus,
                        // so the branch tests below compare database codes, not the value the page
                        // sent.
                        SelectionType = Utilities.GetDbFeatureStatus(SelectionType);
                        // W, WH and Q all go through RemoveFromOfficeView; only Q also sends a
                        // reject mail.
                        if (SelectionType == "W" | SelectionType == "WH" | SelectionType == "Q")
                        {
                            // The stone details are read before RemoveFromOfficeView because the
                            // query joins the ORDER_STONE rows of type Q that the removal step
                            // works on.
                            if (SelectionType == "Q")
                            {
                                PribevioSqlDB objSqldb = new PribevioSqlDB();
                                // Replace turns "P1,P2" into "P1','P2", and the surrounding quotes
                                // make the list ('P1','P2'). The user filter is the session
                                // USER_ID.
                                string strQuery = @"SELECT DBO.GET_STONE_DETAIL(S.PACKET_NO) STONE_INFO FROM STOCK S  INNER JOIN ORDER_STONE OS ON OS.PACKET_NO=S.PACKET_NO AND OS.ORDER_TYPE='Q' AND OS.USER_ID=" + HttpContext.Current.Session["USER_ID"].ToString() + @" WHERE S.PACKET_NO in ('" + Selection.Replace(",", "','") + "')";
                                dtStoneDetail = objSqldb.GetData(strQuery);
                            }
                            // The bool becomes "True" or "False" and ToUpper turns it into the
                            // "TRUE" or "FALSE" the pages compare against.
                            Value = Convert.ToString(RemoveFromOfficeView(SelectionType, Selection)).ToUpper();

                            if (SelectionType == "Q")
                            {
                                //Customer Te Reject Stone mate mail Send Karase 
                                MailContext MailContext = new MailContext();
                                User_MasEntity user = new User_MasEntity();
                                // Display name, company and e-mail of the signed-in customer feed
                                // the mail template.
                                DataTable dtCustome = user.GetUserDetails("DISPLAY_NAME,COMPANY_NAME,EMAIL_ID", " AND USER_ID=" + HttpContext.Current.Session["USER_ID"].ToString() + "");
                                if (dtCustome != null && dtCustome.Rows.Count > 0)
                                {
                                    string rejectedStone = "";
                                    // The reject mail is sent only when at least one stone detail
                                    // row was found before the removal.
                                    if (dtStoneDetail != null && dtStoneDetail.Rows.Count > 0)
                                    {
                                        foreach (DataRow dr in dtStoneDetail.Rows)
                                        {
                                            // Joins the STONE_INFO values with commas and no
                                            // leading comma; for example, rows "A" and "B" give
                                            // "A,B".
                                            rejectedStone = rejectedStone + (rejectedStone.Length > 0 ? "," : "") + dr["STONE_INFO"];
                                        }
                                        // Sends the QuoteRejectMail template with the customer's
                                        // details, the joined stone list and the original
                                        // selection string.
                                        MailContext.QuoteMainContent("QuoteRejectMail", (dtCustome.Rows[0]["DISPLAY_NAME"].ToString()), Convert.ToInt64(HttpContext.Current.Session["USER_ID"]), dtCustome.Rows[0]["DISPLAY_NAME"].ToString(), dtCustome.Rows[0]["COMPANY_NAME"].ToString(), dtCustome.Rows[0]["EMAIL_ID"].ToString(), "", "", "", rejectedStone, "", "QuoteRejectMail", Selection, false);
                                    }
                                }
                            }
                        }
                        else if (SelectionType == "H")
                        {
                            
                            // Plain hold: UnHoldStone gets an empty type string, and its text
                            // becomes the result.
                            Value = HoldStone.UnHoldStone(Selection, Convert.ToInt32(HttpContext.Current.Session["USER_ID"].ToString()), "");
                        }
                        else if
                        (
                        SelectionType == "B" ||
                        SelectionType == "J" ||
                        SelectionType == "I" ||
                        SelectionType == "SM" ||
                        SelectionType == "EM" ||
                        SelectionType == "EC" ||
                        SelectionType == "EH" ||
                        SelectionType == "SH" ||
                        SelectionType == "SJ" ||
                        SelectionType == "SB" ||
                        SelectionType == "SX" ||
                        SelectionType == "EJ" ||
                        SelectionType == "EB" ||
                        SelectionType == "EX" ||
                        SelectionType == "CJ" ||
                        SelectionType == "CB" ||
                        SelectionType == "CX" ||
                        SelectionType == "CH" ||
                        SelectionType == "CM"
                        )
                        {

                            // For the three hold codes, the external service is asked to unhold
                            // first. Its reply is split on '|' and the first part replaces
                            // Selection, so only the packets the service returns go on to the memo
                            // mails and UnHoldStone below.
                            if (SelectionType == "EH" || SelectionType == "SH" || SelectionType == "CH")
                            {
                                #region "Unhold to Bst mail Code"

                                string ret = BotswanaServices.BotswanaServicesCall(Selection, "UNHOLD", "Botswana Hold", "");
                                string[] mailret = Convert.ToString(ret).Split('|');
                                // An empty reply is replaced by an array whose first element is
                                // "", so Selection becomes "" and the later steps run with no
                                // packets.
                                if (string.IsNullOrEmpty(ret))
                                {
                                    mailret = new string[] { "", Selection + "- Botswana Service is return null.", "" };
                                }

                                // For example, a reply "P1,P2|done|x" leaves Selection as "P1,P2".
                                Selection = mailret[0];

                                #endregion
                            }

                            #region " Select Stone For MEMO LOCATION Wise"

                            if (SelectionType == "SM" || SelectionType == "EM" || SelectionType == "EH" || SelectionType == "SH" || SelectionType == "SJ" || SelectionType == "SB" || SelectionType == "SX" || SelectionType == "EJ" || SelectionType == "EB" || SelectionType == "EX" || SelectionType == "CJ" || SelectionType == "CB" || SelectionType == "CX" || SelectionType == "CH" || SelectionType == "CM")
                            {
                                var objSqldb = new PribevioSqlDB();
                                string strqueryhk = "";
                                string strqueryha = "";
                                string strqueryusa = "";
                                string strqueryusapacket = "";

                                string strqueryall = "";
                                string psname = "";
                                string psid = "";

                                string tp = "";
                                // The mail is labelled "Hold" for the three hold codes and "Memo"
                                // for every other code in this block.
                                if (SelectionType == "EH" || SelectionType == "SH" || SelectionType == "CH")
                                {
                                    tp = "Hold";
                                }
                                else
                                {
                                    tp = "Memo";
                                }
                                // Location and report number are read for each selected packet,
                                // using the same quote expansion as the quote query above.
                                DataTable dt = objSqldb.GetData("SELECT PACKET_NO,REPORT_NO,INT_STAGE,LOCATION,MEMO_PARTY FROM STOCK WHERE PACKET_NO IN('" + Selection.Replace(",", "','") + "')");
                                var name = "";
                                if (dt.Rows.Count > 0)
                                {
                                    for (var i = 0; i <= dt.Rows.Count - 1; i++)
                                    {
                                        // name is overwritten on each row, so the mails carry the
                                        // MEMO_PARTY of the last row read.
                                        name = dt.Rows[i]["MEMO_PARTY"].ToString();
                                        // Hong Kong rows, matched under either spelling, collect
                                        // report numbers in strqueryhk and packet numbers in
                                        // strqueryall. USA rows fill the two USA strings. Rows at
                                        // any other location are left out of the mails. For
                                        // example, P1 in HONGKONG and P2 in USA give strqueryall
                                        // "P1" and strqueryusapacket "P2".
                                        if (dt.Rows[i]["LOCATION"].ToString() == "HONGKONG" || dt.Rows[i]["LOCATION"].ToString() == "HONG KONG")
                                        {
                                            strqueryhk = strqueryhk + (!string.IsNullOrEmpty(strqueryhk) ? "," : "") + dt.Rows[i]["REPORT_NO"];
                                            strqueryall = strqueryall + (!string.IsNullOrEmpty(strqueryall) ? "," : "") + dt.Rows[i]["PACKET_NO"];


                                        }
                                        else if (dt.Rows[i]["LOCATION"].ToString() == "U.S.A." || dt.Rows[i]["LOCATION"].ToString() == "USA")
                                        {

                                            strqueryusa = strqueryusa + (!string.IsNullOrEmpty(strqueryusa) ? "," : "") + dt.Rows[i]["REPORT_NO"];
                                            strqueryusapacket = strqueryusapacket + (!string.IsNullOrEmpty(strqueryusapacket) ? "," : "") + dt.Rows[i]["PACKET_NO"];
                                        }
                                    }
                                }

                                // Builds "first last" for the signed-in salesman, with NULL parts
                                // treated as empty.
                                DataTable dout = objSqldb.GetData(@"SELECT EMAIL_ID,ISNULL(( SELECT ISNULL(FIRST_NAME,'') + ' '+ ISNULL(LAST_NAME,'') ), '') as SalesmanName  FROM USER_MAS WHERE USER_ID =" + Convert.ToInt32(HttpContext.Current.Session["USER_ID"].ToString()) + "");
                                if (dout.Rows.Count > 0)
                                {
                                    psname = dout.Rows[0]["SalesmanName"].ToString();
                                }

                                // Each location gets a mail only if it has at least one packet;
                                // the location code "USA" or "HK" is passed with the action
                                // "UNHOLD".
                                if (strqueryusapacket != "")
                                { MailContext.SendMailToBotswanaServices(HttpContext.Current.Session["USER_ID"].ToString(), strqueryusa, strqueryusapacket, psname, name, "", "USA", "UNHOLD", tp); }
                                // strqueryall holds only the Hong Kong packet numbers gathered
                                // above.
                                if (strqueryall != "")
                                {
                                    MailContext.SendMailToBotswanaServices(HttpContext.Current.Session["USER_ID"].ToString(), strqueryhk, strqueryall, psname, name, "", "HK", "UNHOLD", tp);
                                }

                            }

                            #endregion

                            // The final unhold uses Selection as it stands, which for hold codes
                            // may have been narrowed by the external service, together with the
                            // feature code.
                            Value = HoldStone.UnHoldStone(Selection, Convert.ToInt32(HttpContext.Current.Session["USER_ID"].ToString()), SelectionType);
                        }
                        else if (SelectionType == "CART")
                        {

                            // The cart result is stored and then overwritten, so this branch
                            // reports "TRUE" whenever Addtocart does not throw.
                            Value = Convert.ToString(Addtocart(Selection, Convert.ToString(HttpContext.Current.Session["USER_ID"]), "Remove"));
                            Value = "TRUE";

                        }
                        else if (SelectionType == "WATCH")
                        {

                            // Same pattern for the watch list: "TRUE" unless AddToWatch throws.
                            Value = Convert.ToString(AddToWatch(Selection, Convert.ToString(HttpContext.Current.Session["USER_ID"]), "Remove"));
                            Value = "TRUE";
                        }

                    }
                }
                else
                {
                    Value = "FALSE";
                }

                return Value;
            }
            catch (Exception ex)
            {
                // A failure anywhere returns the exception message as the value, so a caller
                // checking for "TRUE" treats it as a failure.
                return ex.Message;
            }
            finally
            {
                SelectionType = null;
                Selection = null;
                Value = null;
            }
        }

        /// <summary>
        /// Removes every selected packet from a comma-separated cart string and returns the rest,
        /// joined again with commas.
        /// </summary>
        public static string Remove_From_CartList(string StrCART_PARAM, string Selection)
        {
            // Selection is split without a null check and outside any try block, so a null
            // Selection throws to the caller.
            var list = Selection.Split(',');
            string Value = string.Empty;
            // An empty cart string returns "" at once.
            if (StrCART_PARAM != string.Empty)
            {
                // Trim affects only the ends of the whole string; an entry such as " B" with an
                // inner space does not match "B".
                string[] arrStrCartlist = StrCART_PARAM.Trim().Split(',');
                if (arrStrCartlist.Length > 0)
                {
                    if (list.Length > 0)
                    {
                        for (int i = 0; i < list.Length; i++)
                        {
                            string packetval = list[i].ToString() ?? "";
                            // FindAll keeps every entry that differs, so all copies of a packet
                            // go. For example, cart "A,B,C,B" with selection "B" gives "A,C".
                            arrStrCartlist = Array.FindAll(arrStrCartlist, delegate (string val) { return val != packetval; });
                        }
                    }
                    Value = String.Join(",", arrStrCartlist);
                }
            }

            return Value;
        }

        //METHOD NAME: GetCountryMasterDDL()
        //'PURPOSE: To Get Country Detail
        public static string GetCountryMasterDDL()
        {
            // Returns the procedure's first cell, which is JSON text for the country dropdown.
            try
            {
                SqlHelper objSql = new SqlHelper(DataContent.WebConnString);
                return Convert.ToString(objSql.ExecuteMyScalar("SP_GETJSON_COUNTRYMAS"));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public static string getCompanyType()
        {
            // Returns the first cell of SP_GETJSON_COUNTRYMAS, the procedure GetCountryMasterDDL
            // also calls.
            try
            {
                SqlHelper objSql = new SqlHelper(DataContent.WebConnString);
                return Convert.ToString(objSql.ExecuteMyScalar("SP_GETJSON_COUNTRYMAS"));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }




        //'METHOD NAME: GetStock()
        //'PURPOSE: to get stock detail
        public static DataTable GetStock(string PacketNo)
        {
            try
            {
                SqlHelper objSql = new SqlHelper(DataContent.WebConnString);
                // Returns the stone detail table for one quoted packet number.
                return objSql.GetData("SP_GET_STONE_DET '" + PacketNo + "'");
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        //'METHOD NAME: GetPointerMasterGrid()
        //'PURPOSE: to get pointer master list
        public static SqlDataReader GetPointerMasterGrid(string whereCondition)
        {
            try
            {
                SqlHelper objSql = new SqlHelper(DataContent.WebConnString);
                // The argument is matched against the TYPE column as a quoted value, not used as a
                // where clause; rows come back in SORT_NO order.
                return objSql.ExecuteMyReader("SELECT * FROM POINTER_MAS WHERE TYPE='" + whereCondition + "' ORDER BY SORT_NO");
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        //'METHOD NAME: GetTermsMas()
        //'PURPOSE: to get terms master list
        public static SqlDataReader GetTermsMas()
        {
            try
            {
                SqlHelper objSql = new SqlHelper(DataContent.WebConnString);
                // Terms are listed with the highest SORT_NO first.
                return objSql.ExecuteMyReader("SELECT * FROM TERMS_MAS ORDER BY SORT_NO DESC");
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        //'METHOD NAME: GetDiaPara()
        //'PURPOSE: to get diamond parameter list
        public static SqlDataReader GetDiaPara(string ClsName)
        {
            try
            {
                SqlHelper objSql = new SqlHelper(DataContent.WebConnString);
                // ClsName is used as the table name itself, so it must name a table that has a
                // SORT_NO column.
                return objSql.ExecuteMyReader("SELECT * FROM " + ClsName + " ORDER BY SORT_NO");
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        //'METHOD NAME: GetAppointMas()
        //'PURPOSE: to get appoint master list
        public static SqlDataReader GetAppointMas()
        {
            try
            {
                SqlHelper objSql = new SqlHelper(DataContent.WebConnString);
                // Uses the signed-in user's USER_SEQ, unquoted, as the procedure argument.
                return objSql.ExecuteMyReader("SP_GET_APPOINT_MAS " + Convert.ToString(DataContent.GetUserData("USER_SEQ")) + "");
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        //'METHOD NAME: GetInquiry()
        //'PURPOSE: to get inquiry list
        public static SqlDataReader GetInquiry()
        {
            try
            {
                SqlHelper objSql = new SqlHelper(DataContent.WebConnString);
                // Returns every column of INQUIRY with no filter.
                return objSql.ExecuteMyReader("SELECT * FROM INQUIRY");
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        //'METHOD NAME: GetStockNotes()
        //'PURPOSE: to get stock notes list
        public static SqlDataReader GetStockNotes(int UserSeq)
        {
            try
            {
                SqlHelper objSql = new SqlHelper(DataContent.WebConnString);
                // UserSeq is an int, so it goes into the text only as digits.
                return objSql.ExecuteMyReader("SP_GET_STOCK_NOTES " + UserSeq.ToString());
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        //'METHOD NAME: GetDemand()
        //'PURPOSE: to get demand by demand type
        public static SqlDataReader GetDemand(int UserSeq)
        {
            try
            {
                SqlHelper objSql = new SqlHelper(DataContent.WebConnString);
                // This overload returns a reader; the three-argument overload returns JSON text.
                return objSql.ExecuteMyReader("SP_GET_DEMAND " + UserSeq.ToString() + "");
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        //'METHOD NAME: GetDemand()
        //'PURPOSE: to get demand list
        public static string GetDemand(string SEQ_NO, int UserSeq, string DEMAND_TYPE)
        {
            try
            {
                SqlHelper objSql = new SqlHelper(DataContent.WebConnString);
                // SEQ_NO and DEMAND_TYPE are both unquoted, so they must be numeric text or carry
                // their own quotes.
                return Convert.ToString(objSql.ExecuteMyScalar("SP_GETJSON_DEMAND " + SEQ_NO + "," + UserSeq.ToString() + "," + DEMAND_TYPE + ""));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        //'METHOD NAME: ChangePassword()
        //'PURPOSE: to change password
        public static string ChangePassword(string OldPassword, string NewPassword)
        {
            // Returns "SUCCESS" after updating the password, or "FAIL" when the old password does
            // not match the signed-in user's row.
            try
            {
                // The old password is checked by counting matching rows; SqlText doubles any quote
                // in it first. For example, O'Neil is sent as O''Neil and still matches the stored
                // O'Neil.
                if (Convert.ToInt32(ExecuteScalar("SELECT COUNT(1) FROM USER_MAS WHERE SEQ_NO='" + DataContent.GetUserData("USER_SEQ").ToString() + "' AND PASSWORD='" + SqlText(OldPassword) + "'")) > 0)
                {
                    try
                    {
                        // The update is keyed by the same session USER_SEQ used in the check
                        // above.
                        ExecuteQuery("UPDATE USER_MAS SET PASSWORD='" + SqlText(NewPassword) + "' WHERE SEQ_NO='" + DataContent.GetUserData("USER_SEQ").ToString() + "'");
                        return "SUCCESS";
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                }

                else
                {
                    return "FAIL";
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Doubles single quotes so a value can sit inside a quoted SQL literal; "a'b" becomes
        /// "a''b". A null input stays null, and concatenating null into a string adds nothing,
        /// which gives ''.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        //'METHOD NAME: GetWebStock()
        //'PURPOSE: to get web stock list
        public static SqlDataReader GetWebStock(int UserSeq, string FormName = "CERT SEARCH PAGE", string StockType = "FULL", string WhereCondition = "", int ShowFinalCalc = 1, decimal Currency = 0, string SortBy = "", string Start = "", string End = "")
        {
            try
            {
                // Argument order is user sequence, form name, stock type, where clause,
                // final-calculation flag, currency, sort, start and end. FormName, StockType,
                // WhereCondition and SortBy are quoted; the numbers and Start/End are not.
                return GetSqlReader("SP_GET_WEB_STOCK " + UserSeq.ToString() + ",'" + FormName + "','" + StockType + "','" + WhereCondition + "'," + ShowFinalCalc.ToString() + "," + Currency.ToString() + ",'" + SortBy + "'," + Start.ToString() + "," + End.ToString() + "");
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        //'METHOD NAME: GetUserLogin()
        //'PURPOSE: for user login
        public static SqlDataReader GetUserLogin(string UserName, string Password, string AccessType)
        {
            try
            {
                // All three login values pass through SqlText, so quotes in user names or
                // passwords are doubled before the call.
                return GetSqlReader("SP_LOGIN_USER '" + SqlText(UserName) + "','" + SqlText(Password) + "','" + SqlText(AccessType) + "'");
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        //'METHOD NAME: GetSalesmanList()
        //'PURPOSE: the get salesman list for drop down
        public static string GetSalesmanList()
        {
            try
            {
                SqlHelper objSql = new SqlHelper(DataContent.WebConnString);
                // The procedure returns the salesman dropdown already in JSON form in its first
                // cell.
                return Convert.ToString(objSql.ExecuteMyScalar("SP_GETJSON_USERMAS 'SALESMAN'"));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        //'METHOD NAME: GetAppointmentFor()
        //'PURPOSE: for appointment list
        public static string GetAppointmentFor(int TypeSeq)
        {
            try
            {
                SqlHelper objSql = new SqlHelper(DataContent.WebConnString);
                // TypeSeq selects which parameter-value list the procedure returns as JSON.
                return Convert.ToString(objSql.ExecuteMyScalar("SP_GETJSON_PARA_VALUE_MAS " + TypeSeq + ""));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        //'METHOD NAME: UserApprove
        //'PURPOSE: To Approve User
        public static string UserApprove(int UserID, int approve)
        {
            // Sets STATUS to the approve value and stamps the matching date with the server's
            // current time: ACTIVATE_DATE when approve is 1, EXPIRY_DATE otherwise.
            try
            {
                var str = string.Empty;
                if ((approve == 1))
                {
                    // DateTime.Now is turned into text with the thread's current culture before
                    // being quoted into the statement.
                    str = "ACTIVATE_DATE ='" + DateTime.Now + "'";
                }
                else
                {
                    str = "EXPIRY_DATE ='" + DateTime.Now + "'";
                }

                ExecuteQuery("UPDATE USER_MAS SET STATUS='" + approve + "'," + str + " WHERE SEQ_NO='" + UserID + "'");
                // Returns the opposite word of what was done: approving (1) returns "UNAPPROVE"
                // and any other value returns "APPROVE".
                if ((approve == 1))
                {
                    return "UNAPPROVE";
                }
                else
                {
                    return "APPROVE";
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        //'METHOD NAME: AddToOffice()
        //'PURPOSE: add the selected packes to the office
        public static string AddToOffice(string UserSeq, string UserLogSeq, string AppointDate, string AppointTime, string Salesmas, string Comment, string SelPackets)
        {
            try
            {
                // Seven arguments in this order; every one after the user sequence is quoted,
                // including the packet list as a single string.
                return Convert.ToString(ExecuteScalar("SP_ADD_TO_OFFICE " + UserSeq + ",'" + UserLogSeq + "','" + AppointDate + "','" + AppointTime + "','" + Salesmas + "','" + Comment + "','" + SelPackets + "'"));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        //'METHOD NAME: DeleteUser()
        //'PURPOSE: for delete user by user id
        public static string DeleteUser(int UserID)
        {
            try
            {
                // Sets STATUS to 0 instead of removing the row; "SUCCESS" is returned whenever the
                // update does not throw.
                ExecuteQuery("UPDATE USER_MAS SET STATUS=0 WHERE SEQ_NO =" + UserID);
                return "SUCCESS";
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        //'METHOD NAME: GetUserProfileData()
        //'PURPOSE: get user profile data
        public static SqlDataReader GetUserProfileData()
        {
            // No try block; USER_SEQ from the session goes through Utilities.StrToInt before being
            // placed in the call.
            return new SqlHelper(DataContent.WebConnString).ExecuteMyReader("SP_GETUSER_PROFILE_DATA " + Utilities.StrToInt(DataContent.GetUserData("USER_SEQ")) + "");
        }

        //'METHOD NAME: RemoveFromOfficeView()
        //'PURPOSE: removes the entry from Order Table in case of Hold, To For query, To Remove Stockinfo
        public static bool RemoveFromOfficeView(string SelectionType, string Selection)
        {

            // One entity object is reused for every packet; only PacketNo changes inside the loop.
            MainOrderStoneEntity _objOrderStoneEntity = new MainOrderStoneEntity();

            try
            {
                // Stays false when there is no session user, so the method then returns false
                // without touching the database.
                bool Value = false;
                // Split always yields at least one element: "" gives [""], so the loop runs once
                // with an empty packet number and the method returns true.
                string[] arExcl = Selection.Split(',');

                if (Convert.ToString(System.Web.HttpContext.Current.Session["USER_ID"]) != string.Empty)
                {
                    // int.Parse throws FormatException for a non-numeric USER_ID; the catch below
                    // logs it and returns false.
                    _objOrderStoneEntity.UserId = int.Parse(DataContent.GetUserData("USER_ID"));
                    _objOrderStoneEntity.OrderType = SelectionType;
                    // TransType 2 is set together with the user and order type before any packet
                    // is processed; the comment after it marks this as the delete path.
                    _objOrderStoneEntity.TransType = 2;
                    //Delete
                    int itm = 0;
                    itm = arExcl.Length;
                    int row = 0;
                    for (int i = 0; i < itm; i++)
                    {
                        _objOrderStoneEntity.PacketNo = arExcl[i].ToString();
                        // PopulateRecord runs once per packet. If one packet fails, the packets
                        // before it have already been processed, and the method returns false.
                        _objOrderStoneEntity.PopulateRecord();

                        row += 1;
                        Value = true;
                    }
                    if (Value)
                    {
                        Value = true;
                    }
                }
                return Value;
            }
            catch (Exception ex)
            {
                // Errors are logged through ExceptionHelper and not rethrown, so DeleteSelected
                // sees only "FALSE".
                ExceptionHelper.AddException(ex);
                return false;
            }

        }

        //'METHOD NAME: InsertExcelUploadHistory()
        //'PURPOSE: insertes upload history
        public static string InsertExcelUploadHistory(string UploadType, int StockCount, string FileName, int UserSeq ,int status,string ids="")
        {
            // With status 0 it records a new upload and returns its sequence number; with any
            // other status it marks the rows in ids as STATUS=1 and returns "".
            try
            {
                string seqno = "";
                if (status == 0)
                {
                    // The history row is written with the current server date from getdate().
                    ExecuteQuery("INSERT INTO EXCEL_UPLOAD_HISTORY (UPLOAD_TYPE,UPLOAD_DATE,STOCK_COUNT,FILE_NAME,USER_SEQ,STATUS,COMP_SEQ)VALUES('" + UploadType + "',getdate()," + StockCount + ",'" + FileName + "'," + UserSeq + ",0)");
                    // The new row is found again as the highest SEQ_NO for the same file name, so
                    // repeated uploads of one file name return the latest.
                    seqno = Convert.ToString(ExecuteScalar("select MAX(SEQ_NO) from EXCEL_UPLOAD_HISTORY where FILE_NAME='"+ FileName + "'"));
                    return seqno;
                }
                else
                {
                    // ids is placed unquoted after seq_no=, so it must be one numeric sequence
                    // number.
                    ExecuteQuery ("update  EXCEL_UPLOAD_HISTORY SET STATUS=1 where seq_no="+ids);
                    return seqno;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        //'METHOD NAME: GetStockTableColumn()
        //'PURPOSE: get table column list in string format
        public static string GetStockTableColumn()
        {
            // Returns the procedure's first cell as text; nothing here splits it.
            return Convert.ToString(ExecuteScalar("SP_GET_STOCK_COLUMN"));
        }

        //'METHOD NAME: GetDiaParaValue()
        //'PURPOSE: get para value
        public static int GetDiaParaValue(string Column, string Value)
        {
            // The column name is upper-cased and "_SEQ" is removed before lookup. For example,
            // "color_seq" becomes "COLOR". The function's result goes through Utilities.StrToInt.
            return Utilities.StrToInt(ExecuteScalar("select dbo.GET_DIA_PARA('" + Column.ToUpper().Replace("_SEQ", "") + "','" + Value + "',0)"));

        }

        //'METHOD NAME: Addtocart()
        //'PURPOSE: To add/remove stone in cart
        public static string Addtocart(string Packetno, string UserId, string Opration)
        {
            try
            {
                SqlHelper objSql = new SqlHelper(DataContent.WebConnString);
                // Opration is passed through as text; DeleteSelected uses "Remove".
                return Convert.ToString(objSql.ExecuteMyScalar("Save_cart_data '" + Packetno + "','" + UserId + "','" + Opration + "'"));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public static string AddToWatch(string Packetno, string UserId, string Opration)
        {
            try
            {
                SqlHelper objSql = new SqlHelper(DataContent.WebConnString);
                // Same argument layout as Addtocart but for the watch list; DeleteSelected passes
                // "Remove".
                return Convert.ToString(objSql.ExecuteMyScalar("Add_Remove_Watch_List '" + Packetno + "','" + UserId + "','" + Opration + "'"));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public static string AddToWatchList(string XMLString, string UserId)
        {
            try
            {
                SqlHelper objSql = new SqlHelper(DataContent.WebConnString);
                // The XML travels inside single quotes, so it must not hold an unescaped single
                // quote.
                return Convert.ToString(objSql.ExecuteMyScalar("USP_ADD_TO_WATCH_LIST '" + XMLString + "','" + UserId + "'"));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        public static string SaveEvveMexBluNileStonesForNotification(string xmlString,int MailSent,string IntStag)
        {
            try
            {
                SqlHelper objSql = new SqlHelper(DataContent.WebConnString);
                // Saves the XML batch with the mail-sent flag (unquoted) and the stage (quoted).
                return Convert.ToString(objSql.ExecuteMyScalar("USP_SAVE_QUAMEVIK_EVVEMEX_STONE_NOTIFICATION '" + xmlString + "'," + MailSent + ",'" + IntStag + "'"));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public static string SaveClientStonePramotionNotification(string xmlString, string UserID)
        {
            try
            {
                SqlHelper objSql = new SqlHelper(DataContent.WebConnString);
                // XML and user ID are both passed quoted.
                return Convert.ToString(objSql.ExecuteMyScalar("USP_SAVE_STONE_PRAMOTION_DATA '" + xmlString + "','" + UserID + "'"));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public static string CartCount(string UserId)
        {
            try
            {
                SqlHelper objSql = new SqlHelper(DataContent.WebConnString);
                // Returns the count as text, "" when the procedure yields NULL.
                return Convert.ToString(objSql.ExecuteMyScalar("SP_CART_COUNT '" + UserId + "'"));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// From here on most wrappers return an empty DataTable on failure, so an error and an
        /// empty result look the same to the caller.
        /// </summary>
        public static DataTable GetStockUpload(string xmlstring)
        {
            try
            {
                return GetDataTable("WEBPAILOT_UPDATE_STOCKTBL_BRAREVO '" + xmlstring + "'");
            }
            catch (Exception ex)
            {
                return new DataTable();
            }
        }
        public static DataTable BlockStone_Ins(string xmlstr)
        {
            try
            {
                // Blocks stones from an XML payload; the procedure's result table is returned.
                return GetDataTable("SP_BLOCK_STONE_FROM_WEBPILOT '" + xmlstr + "'");
            }
            catch (Exception ex)
            {
                return new DataTable();
            }
        }
        public static DataTable Release_Stones(string xmlstr)
        {
            try
            {
                // Releases stones listed in the XML payload.
                return GetDataTable("SP_RELEASE_STONE '" + xmlstr + "'");
            }
            catch (Exception ex)
            {
                return new DataTable();
            }
        }
        public static DataTable Update_Stock_For_Block_Stone(string xmlstr)
        {
            try
            {
                // Updates stock status for blocked stones from the same kind of XML payload.
                return GetDataTable("UPDATE_STATUS_IN_STOCK_FOR_BLOCK_STONE '" + xmlstr + "'");
            }
            catch (Exception ex)
            {
                return new DataTable();
            }
        }
        public static DataTable Insert_Update_Media_Status(string PacketNo, string MediaType)
        {
            try
            {
                // Records the media status for one packet and media type.
                return GetDataTable("MEDIA_STATUS_INT '" + PacketNo + "','" + MediaType + "'");
            }
            catch (Exception ex)
            {
                return new DataTable();
            }
        }

        public static DataTable Response_Data_Service()
        {
            try
            {
                // No arguments; an empty table comes back both on error and when there is nothing
                // to return.
                return GetDataTable("SP_GET_RESPONSE_DATA_SERVICE");
            }
            catch (Exception ex)
            {
                return new DataTable();
            }
        }
        public static DataSet Get_Full_Stock_Data()
        {
            try
            {
                // Full inventory as a DataSet; an empty set is returned on error.
                return GetDataSet("GET_FULL_STOCK_INVENTORY_DNK");
            }
            catch (Exception ex)
            {
                return new DataSet();
            }
        }
        public static DataSet Get_Full_Stock_Data_SERVICE(string UserID)
        {
            try
            {
                // UserID is appended unquoted after one space, so it must be numeric text.
                return GetDataSet("GET_FULL_STOCK_INVENTORY_SERVICE " + UserID);
            }
            catch (Exception ex)
            {
                return new DataSet();
            }
        }

        public static DataSet GetStockInventory() 
        {
            try
            {
                // Unlike its neighbours this one rethrows, so the caller sees failures.
                return new SqlHelper(DataContent.WebConnString).GetDataset("GET_TOTAL_PACKETS_IN_HAND");
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        //'METHOD NAME: GetDataforCourierNameList()
        //'PURPOSE: for Courier Name List
        public static string GetDataforCourierNameList()
        {
            try
            {
                // Turns each row into a column-name to value dictionary and serializes the list,
                // giving [{"Agent_Id":...,"AgentName":...}]. The same conversion repeats in the
                // lookup methods below, and "" is returned on any error.
                DataSet _ds = new SqlHelper(DataContent.WebConnString).FillData("select Srno as Agent_Id, Description as AgentName from GENERAL_MAS where gen_type = 'SHIP_AGENT'");
                List<Dictionary<string, object>> _rows = new List<Dictionary<string, object>>();
                Dictionary<string, object> _row;
                // Only table 0 is read; _ds must have at least one table or the catch returns "".
                foreach (DataRow _dr in _ds.Tables[0].Rows)
                {
                    _row = new Dictionary<string, object>();
                    foreach (DataColumn _col in _ds.Tables[0].Columns)
                    {
                        _row.Add(_col.ColumnName, _dr[_col]);
                    }
                    _rows.Add(_row);
                }
                System.Web.Script.Serialization.JavaScriptSerializer serializer = new System.Web.Script.Serialization.JavaScriptSerializer();
                return serializer.Serialize(_rows);
            }
            catch (Exception ex)
            {
                return "";
            }
        }

        //'METHOD NAME: GetDataforBrokerNameList()
        //'PURPOSE: for Broker Name List
        public static string GetDataforBrokerNameList(string Parameter)
        {
            try
            {
                // Broker lookup by a quoted parameter, converted to the same dictionary-list JSON.
                DataSet _ds = new SqlHelper(DataContent.WebConnString).FillData("GET_BROKER_LIST '" + Parameter + "'");
                List<Dictionary<string, object>> _rows = new List<Dictionary<string, object>>();
                Dictionary<string, object> _row;
                foreach (DataRow _dr in _ds.Tables[0].Rows)
                {
                    _row = new Dictionary<string, object>();
                    foreach (DataColumn _col in _ds.Tables[0].Columns)
                    {
                        _row.Add(_col.ColumnName, _dr[_col]);
                    }
                    _rows.Add(_row);
                }
                System.Web.Script.Serialization.JavaScriptSerializer serializer = new System.Web.Script.Serialization.JavaScriptSerializer();
                return serializer.Serialize(_rows);
            }
            catch (Exception ex)
            {
                return "";
            }
        }

        //'METHOD NAME: GetDataForClientNameList()
        //'PURPOSE: for Client Name List
        public static string GetDataForClientNameList(string Parameter, string UserID)
        {
            try
            {
                // Prefix match: COMPANY_NAME LIKE 'Parameter%', limited to the given salesman's
                // active customers. Names that are empty or contain *, - or ? are left out, and
                // GROUP BY merges duplicate rows.
                DataSet _ds = new SqlHelper(DataContent.WebConnString).FillData("SELECT SQL_PARTY_SEQ AS Party_Id, COMPANY_NAME AS Party_Name,PREF_SHIP_AGENT,UPPER(country) as country,UPPER(city) as city FROM USER_MAS WHERE USER_TYPE = 'CUSTOMER' AND STATUS = 1 AND COMPANY_NAME IS NOT NULL AND COMPANY_NAME not like '' AND COMPANY_NAME not like '%*%' AND COMPANY_NAME not like '%-%' AND COMPANY_NAME not like '%?%' AND COMPANY_NAME LIKE ('" + Parameter + "%') AND SALESMAN_CODE = " + UserID + " GROUP BY COMPANY_NAME,PARTY_CODE,SQL_PARTY_SEQ,PREF_SHIP_AGENT,country,city ORDER BY COMPANY_NAME");
                List<Dictionary<string, object>> _rows = new List<Dictionary<string, object>>();
                Dictionary<string, object> _row;
                foreach (DataRow _dr in _ds.Tables[0].Rows)
                {
                    _row = new Dictionary<string, object>();
                    foreach (DataColumn _col in _ds.Tables[0].Columns)
                    {
                        _row.Add(_col.ColumnName, _dr[_col]);
                    }
                    _rows.Add(_row);
                }
                System.Web.Script.Serialization.JavaScriptSerializer serializer = new System.Web.Script.Serialization.JavaScriptSerializer();
                return serializer.Serialize(_rows);
            }
            catch (Exception ex)
            {
                return "";
            }
        }

        //'METHOD NAME: GetDataForClientNameList_MEMO()
        //'PURPOSE: for Client Name List Telemarketer
        public static string GetDataForClientNameList_MEMO(string Parameter)
        {
            try
            {
                // Differs from GetDataForClientNameList in two ways: the match is anywhere in the
                // name ('%Parameter%') and there is no salesman filter.
                DataSet _ds = new SqlHelper(DataContent.WebConnString).FillData("SELECT SQL_PARTY_SEQ AS Party_Id, COMPANY_NAME AS Party_Name,PREF_SHIP_AGENT,UPPER(country) as country,UPPER(city) as city FROM USER_MAS WHERE USER_TYPE = 'CUSTOMER' AND STATUS = 1 AND COMPANY_NAME IS NOT NULL AND COMPANY_NAME not like '' AND COMPANY_NAME not like '%*%' AND COMPANY_NAME not like '%-%' AND COMPANY_NAME not like '%?%' AND COMPANY_NAME LIKE ('%" + Parameter + "%') GROUP BY COMPANY_NAME,PARTY_CODE,SQL_PARTY_SEQ,PREF_SHIP_AGENT,country,city ORDER BY COMPANY_NAME");
                List<Dictionary<string, object>> _rows = new List<Dictionary<string, object>>();
                Dictionary<string, object> _row;
                foreach (DataRow _dr in _ds.Tables[0].Rows)
                {
                    _row = new Dictionary<string, object>();
                    foreach (DataColumn _col in _ds.Tables[0].Columns)
                    {
                        _row.Add(_col.ColumnName, _dr[_col]);
                    }
                    _rows.Add(_row);
                }
                System.Web.Script.Serialization.JavaScriptSerializer serializer = new System.Web.Script.Serialization.JavaScriptSerializer();
                return serializer.Serialize(_rows);
            }
            catch (Exception ex)
            {
                return "";
            }
        }

        //'METHOD NAME: GetAllCompany()
        //'PURPOSE: for Client Name List
        public static string GetAllCompany()
        {
            try
            {
                // Same filters without a search term, and only ID and name columns.
                DataSet _ds = new SqlHelper(DataContent.WebConnString).FillData("SELECT SQL_PARTY_SEQ AS Party_Id, COMPANY_NAME AS Party_Name FROM USER_MAS WHERE USER_TYPE = 'CUSTOMER' AND STATUS = 1 AND COMPANY_NAME IS NOT NULL AND COMPANY_NAME not like '' AND COMPANY_NAME not like '%*%' AND COMPANY_NAME not like '%-%' AND COMPANY_NAME not like '%?%' GROUP BY COMPANY_NAME,PARTY_CODE,SQL_PARTY_SEQ ORDER BY COMPANY_NAME");
                List<Dictionary<string, object>> _rows = new List<Dictionary<string, object>>();
                Dictionary<string, object> _row;
                foreach (DataRow _dr in _ds.Tables[0].Rows)
                {
                    _row = new Dictionary<string, object>();
                    foreach (DataColumn _col in _ds.Tables[0].Columns)
                    {
                        _row.Add(_col.ColumnName, _dr[_col]);
                    }
                    _rows.Add(_row);
                }
                System.Web.Script.Serialization.JavaScriptSerializer serializer = new System.Web.Script.Serialization.JavaScriptSerializer();
                return serializer.Serialize(_rows);
            }
            catch (Exception ex)
            {
                return "";
            }
        }

        //'METHOD NAME: GetAllBroker()
        //'PURPOSE: for Broker List
        public static string GetAllBroker()
        {
            try
            {
                // Brokers whose names contain a hyphen are left out; the list is sorted by name.
                DataSet _ds = new SqlHelper(DataContent.WebConnString).FillData("SELECT SEQ_NO AS Broker_Id, BROKER_NAME AS BrokerName FROM BROKER_MAS WHERE BROKER_NAME NOT LIKE '%-%' ORDER BY BROKER_NAME");
                List<Dictionary<string, object>> _rows = new List<Dictionary<string, object>>();
                Dictionary<string, object> _row;
                foreach (DataRow _dr in _ds.Tables[0].Rows)
                {
                    _row = new Dictionary<string, object>();
                    foreach (DataColumn _col in _ds.Tables[0].Columns)
                    {
                        _row.Add(_col.ColumnName, _dr[_col]);
                    }
                    _rows.Add(_row);
                }
                System.Web.Script.Serialization.JavaScriptSerializer serializer = new System.Web.Script.Serialization.JavaScriptSerializer();
                return serializer.Serialize(_rows);
            }
            catch (Exception ex)
            {
                return "";
            }
        }

        //'METHOD NAME: GetClientCityCountryDetail()
        //'PURPOSE: City Country Detail against selected Company
        public static string GetClientCityCountryDetail(string ClientID)
        {
            try
            {
                // Returns "COUNTRY~CITY" from the first matching row, for example "FRANCE~PARIS";
                // the page splits on '~'.
                DataSet _ds = new SqlHelper(DataContent.WebConnString).FillData(String.Format("SELECT UPPER(COUNTRY) COUNTRY, UPPER(CITY) CITY FROM USER_MAS WHERE SQL_PARTY_SEQ = '{0}'", ClientID));
                // With no matching row, Rows[0] throws and the catch returns "".
                var _country = Convert.ToString(_ds.Tables[0].Rows[0]["COUNTRY"]);
                var _City = Convert.ToString(_ds.Tables[0].Rows[0]["CITY"]);
                return _country + "~" + _City;
            }
            catch (Exception ex)
            {
                return "";
            }
        }

        //'METHOD NAME: GetCountryList()
        //'PURPOSE: for Country List
        public static string GetCountryList()
        {
            try
            {
                // Countries are trimmed and upper-cased before grouping, so " india" and "INDIA"
                // count together; the most used come first. In SQL Server LIKE, ? is not a
                // wildcard, so the filter drops only the literal value "??".
                DataSet _ds = new SqlHelper(DataContent.WebConnString).FillData("SELECT UPPER(RTRIM(LTRIM(COUNTRY))) Country, Count(0) as Cnt FROM USER_MAS WHERE COUNTRY not like '??' GROUP BY UPPER(RTRIM(LTRIM(COUNTRY))) ORDER BY Cnt desc");
                List<Dictionary<string, object>> _rows = new List<Dictionary<string, object>>();
                Dictionary<string, object> _row;
                foreach (DataRow _dr in _ds.Tables[0].Rows)
                {
                    _row = new Dictionary<string, object>();
                    foreach (DataColumn _col in _ds.Tables[0].Columns)
                    {
                        _row.Add(_col.ColumnName, _dr[_col]);
                    }
                    _rows.Add(_row);
                }
                System.Web.Script.Serialization.JavaScriptSerializer serializer = new System.Web.Script.Serialization.JavaScriptSerializer();
                return serializer.Serialize(_rows);
            }
            catch (Exception ex)
            {
                return "";
            }
        }

        //'METHOD NAME: GetCityList()
        //'PURPOSE: for City List
        public static string GetCityList(string Country)
        {
            try
            {
                DataSet _ds = new DataSet();
                // An empty Country lists every city; otherwise the city list is filtered by
                // Country LIKE.
                if (Country == "")
                {
                    _ds = new SqlHelper(DataContent.WebConnString).FillData(String.Format("SELECT distinct UPPER(rtrim(ltrim(City))) City, count(0) as Cnt from user_mas where City not like '%??%' and City not like '%*%'  GROUP BY RTRIM(LTRIM(City)) ORDER BY Cnt desc ", Country.Replace(",", "")));
                }
                else
                {
                    // Commas are removed from Country first, so "FRANCE," matches as "FRANCE". The
                    // LIKE also honours any % the caller includes.
                    _ds = new SqlHelper(DataContent.WebConnString).FillData(String.Format("SELECT distinct UPPER(rtrim(ltrim(City))) City, count(0) as Cnt from user_mas where City not like '%??%' and City not like '%*%' and Country like '{0}' GROUP BY RTRIM(LTRIM(City)) ORDER BY Cnt desc ", Country.Replace(",", "")));
                }

                List<Dictionary<string, object>> _rows = new List<Dictionary<string, object>>();
                Dictionary<string, object> _row;
                foreach (DataRow _dr in _ds.Tables[0].Rows)
                {
                    _row = new Dictionary<string, object>();
                    foreach (DataColumn _col in _ds.Tables[0].Columns)
                    {
                        _row.Add(_col.ColumnName, _dr[_col]);
                    }
                    _rows.Add(_row);
                }
                System.Web.Script.Serialization.JavaScriptSerializer serializer = new System.Web.Script.Serialization.JavaScriptSerializer();
                return serializer.Serialize(_rows);
            }
            catch (Exception ex)
            {
                return "";
            }
        }



        //'METHOD NAME: GetReportNo()
        //'PURPOSE: For Packet No

        public static string GetReportNo(string PacketNo)
        {
            // No try block; returns "" when the packet is not found, because
            // Convert.ToString(null) is "".
            return Convert.ToString(ExecuteScalar("SELECT REPORT_NO FROM STOCK WHERE PACKET_NO = '" + PacketNo + "'"));
        }

        //'METHOD NAME: Get_TradeShow Details

        public static DataTable GetTradeShowDetails()
        {
            try
            {
                // Only shows flagged ACTIVE = 1; errors are rethrown.
                return new SqlHelper(DataContent.WebConnString).GetData("SELECT * FROM SHOW_MASTER WHERE ACTIVE = 1");
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        //METHOD NAME: Save_AddToShow()
        public static string Save_AddToShow(string PacketNos, string UserID, string ShowType, string Comments, string ShowAction, string ClientName ="")
        {
            try
            {
                SqlHelper objSql = new SqlHelper(DataContent.WebConnString);
                // All six values are quoted; ClientName defaults to "".
                return Convert.ToString(objSql.ExecuteMyScalar("Save_Add_To_Show_BKP '" + PacketNos + "','" + UserID + "','" + ShowType + "','" + Comments + "','" + ShowAction + "','" + ClientName + "'"));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        //METHOD NAME: GetShowStoneList()
        public static DataSet GetShowStoneList(string ShowType, string Criteria, int StartIndex, int EndIndex)
        {
            try
            {
                // Criteria is quoted as one string and the page bounds are unquoted numbers; the
                // trailing + "" + "" adds nothing.
                return GetDataSet("SHOW_STONE_REPORT_BKP '" + ShowType + "','" + Criteria + "'," + StartIndex + "," + EndIndex + "" + "");
            }
            catch (Exception ex)
            {
                return new DataSet();
            }
        }

        //METHOD NAME: GetShowStoneList_Mobile()
        public static DataSet GetShowStoneList_Mobile(string ShowType, string Criteria, int StartIndex, int EndIndex)
        {
            try
            {
                // Same arguments as GetShowStoneList but sent to the mobile procedure.
                return GetDataSet("SHOW_STONE_REPORT_MOBILE_NEW '" + ShowType + "','" + Criteria + "'," + StartIndex + "," + EndIndex + "" + "");
            }
            catch (Exception ex)
            {
                return new DataSet();
            }
        }

        public static DataSet GetMyStonesInShow(string ShowType, string UserID, int StartIndex, int EndIndex)
        {
            try
            {
                // Only ShowType and UserID reach the procedure.
                return GetDataSet("MY_STONES_IN_SHOW_REPORT '" + ShowType + "','" + UserID + "'");
            }
            catch (Exception ex)
            {
                return new DataSet();
            }
        }

        public static DataSet Get_Sales_Report_Data(string FromDate, string ToDate, string salesman)
        {
            try
            {
                // The procedure is called by a three-part name in a separate database, so the
                // connection's login needs rights there.
                return GetDataSet("RallerexDB.dbo.NEW_USP_GET_SALES_REPORT_DATA '" + FromDate + "','" + ToDate + "','" + salesman + "'");
            }
            catch (Exception ex)
            {
                return new DataSet();
            }
        }

        public static DataSet Get_Sales_quality_Report_Data(string FromDate, string ToDate)
        {
            try
            {
                // Date range only, in the same separate database.
                return GetDataSet("RallerexDB.dbo.SALES_REPORT '" + FromDate + "','" + ToDate + "'");
            }
            catch (Exception ex)
            {
                return new DataSet();
            }
        }

        public static DataTable Get_sales_report_data(int salesmanId)
        {
            try
            {
                // The int salesman ID is passed quoted.
                return GetDataTable("RallerexDB.dbo.CHECK_SALES_REPORT '" + salesmanId + "'");
            }
            catch (Exception ex)
            {
                return new DataTable();
            }
        }

        public static DataTable Get_Packets_For_Export(string ShowName, string Criteria)
        {
            try
            {
                return GetDataTable("USP_GET_DATA_FOR_EXPORT_SHOW_STONE '" + ShowName + "','" + Criteria + "'");
            }
            catch (Exception ex)
            {
                // Bare rethrow, unlike the neighbouring wrappers that return empty tables.
                throw;
            }
        }

        public static DataTable Get_My_Show_Packets_For_Export(string ShowName, string UserID)
        {
            try
            {
                return GetDataTable("USP_GET_DATA_FOR_EXPORT_MY_STONE_SHOW '" + ShowName + "','" + UserID + "'");
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        public static string SaveStoneIntoBasket(string MasterXML, string Action)
        {
            try
            {
                // Returns the first cell of the first row; no rows or a database error both give
                // "Error".
                return Convert.ToString(GetDataTable("USP_ADD_TO_SHOW_BASKET '" + MasterXML + "','" + Action + "'").Rows[0][0]);
            }
            catch (Exception ex)
            {
                return "Error";
            }
        }

        public static DataSet GetBasketShowStoneList(int StartIndex, int EndIndex, string ShowType)
        {
            try
            {
                // Page bounds come first here, then the quoted show type.
                return GetDataSet("USP_GET_SHOW_BASKET_DATA_BKP " + StartIndex + "," + EndIndex + ",'" + ShowType + "'");
            }
            catch (Exception ex)
            {
                return new DataSet();
            }
        }

        public static DataSet GetBasketShowStoneList_Mobile(int StartIndex, int EndIndex, string ShowType)
        {
            try
            {
                // Mobile variant with the same argument order.
                return GetDataSet("USP_GET_SHOW_BASKET_DATA_MOBILE " + StartIndex + "," + EndIndex + ",'" + ShowType + "'");
            }
            catch (Exception ex)
            {
                return new DataSet();
            }
        }

        public static string RemoveFromBasket(string PacketNos)
        {
            try
            {
                // Only rows with MAIL_STATUS = 0 are deleted, so stones already flagged by
                // UpdateMailStatusOfBasketStones stay. PacketNos goes into IN ( ) as given, so it
                // must already be quoted.
                ExecuteScalar("DELETE FROM SHOW_BASKET_STONES_MASTER WHERE MAIL_STATUS = 0 AND PACKET_NO IN (" + PacketNos + ")");
                return "Success";
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        public static string UpdateMailStatusOfBasketStones(string PacketNos)
        {
            try
            {
                // Flags the listed packets as mailed; ExportShowReportData calls this after
                // building its mail.
                ExecuteScalar("UPDATE SHOW_BASKET_STONES_MASTER SET MAIL_STATUS = 1 WHERE PACKET_NO IN (" + PacketNos + ")");
                return "Success";
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        public static DataTable SalesStockUpload(string xmlstring)
        {
            try
            {
                // Saves sales data from an XML string and returns the procedure's table, or an
                // empty table on error.
                return GetDataTable("SAVE_SALES_REPORT_DATA '" + xmlstring + "'");
            }
            catch (Exception ex)
            {
                return new DataTable();
            }
        }

        public static DataSet GetShowSummaryData(string ShowName, string Where = "")
        {
            try
            {
                // Where defaults to "" and is passed quoted, so it must be embeddable inside a
                // literal.
                return GetDataSet("USP_SHOW_SUMMARY_REPORT_BKP '" + ShowName + "','" + Where + "'");
            }
            catch (Exception ex)
            {
                return new DataSet();
            }
        }

        /// <summary>
        /// Mails the selected show stones as an Excel file to the user owning an open login, then
        /// marks the basket rows as mailed. It returns "Success", "No records found" or "Error",
        /// and removes the temporary file in all cases.
        /// </summary>
        public static string ExportShowReportData(string Token, string SelectedPacketNo, string PacketNos)
        {
            string attachmentPath = string.Empty;
            try
            {
                PribevioSqlDB objSqlDB = new PribevioSqlDB();
                // Token is a USER_LOG SRNO whose LOGOUT_TIME is still NULL; a closed or unknown
                // token gives "" and the next query then fails, which returns "Error".
                string USER_ID = Convert.ToString(objSqlDB.ExecuteMyScalar("SELECT USER_ID FROM USER_LOG WHERE SRNO = " + Token + " AND LOGOUT_TIME IS NULL"));
                string EmailID = Convert.ToString(objSqlDB.ExecuteMyScalar("SELECT EMAIL_ID FROM USER_MAS WHERE USER_ID = " + USER_ID));

                // SelectedPacketNo goes into IN ( ) as given and must already be quoted; only
                // STATUS = 1 stock is included.
                string whereCondition = " AND PACKET_NO IN (" + Convert.ToString(SelectedPacketNo) + ") AND STATUS = 1";
                PribevioSqlDB objSqldb = new PribevioSqlDB();
                // Stock comes from SP_GET_WEB_STOCK with fixed arguments and stock type 'FULL'.
                // Table 0 is the grid and table 1 holds the COLUMN_LIST and CAPTION strings.
                DataSet dsStockInfo = objSqldb.GetDataset("SP_GET_WEB_STOCK '','10586','0','FULL','" + whereCondition + "','0','0','','','0'");

                if (dsStockInfo != null && dsStockInfo.Tables[0].Rows.Count > 0)
                {
                    DataTable dtFields = new DataTable();
                    string storeStrTemp = string.Empty;
                    string storeFieldArray_1 = "";
                    dtFields = dsStockInfo.Tables[1];
                    DataTable dtColumn = new DataTable();
                    dtColumn.Columns.Add("COLUMN_NAME", typeof(string));
                    dtColumn.Columns.Add("CAPTION", typeof(string));

                    // Columns and captions are parallel comma lists; after filtering they are
                    // paired by index, so each removed column must also lose its caption.
                    string[] columnArray = dtFields.Rows[0]["COLUMN_LIST"].ToString().Split(',');
                    string[] captionArray = dtFields.Rows[0]["CAPTION"].ToString().Split(',');

                    #region "List of Remove fields"

                    // Each Where pass drops one internal field name; the caption passes below drop
                    // the matching display text.
                    columnArray = columnArray.Where(s => s != "MEMO_SALESMAN").ToArray();
                    columnArray = columnArray.Where(s => s != "LAB_LINK").ToArray();
                    columnArray = columnArray.Where(s => s != "MAX_QUOTE_LIMIT").ToArray();
                    columnArray = columnArray.Where(s => s != "CANADA_LOGO").ToArray();
                    columnArray = columnArray.Where(s => s != "LOCATION").ToArray();
                    columnArray = columnArray.Where(s => s != "TRANS_ID").ToArray();
                    columnArray = columnArray.Where(s => s != "NEW_STOCK").ToArray();
                    columnArray = columnArray.Where(s => s != "MAX_QUOTE_LIMIT").ToArray();
                    columnArray = columnArray.Where(s => s != "PROPORTION").ToArray();
                    columnArray = columnArray.Where(s => s != "HOLD_SALESMAN").ToArray();
                    columnArray = columnArray.Where(s => s != "STONE_VIEW_CNT").ToArray();
                    columnArray = columnArray.Where(s => s != "MEMO_VIEW_CNT").ToArray();

                    // The three final-price columns are removed together, and their captions are
                    // removed by the loop after the caption filters.
                    columnArray = columnArray.Where(s => s != "FINAL_DISC_PER" && s != "FINAL_NET_VALUE" && s != "FINAL_NET_RATE").ToArray();

                    captionArray = captionArray.Where(s => s != "Memo Salesman").ToArray();
                    captionArray = captionArray.Where(s => s != "LAB_LINK").ToArray();
                    captionArray = captionArray.Where(s => s != "Max Quote Limit").ToArray();
                    captionArray = captionArray.Where(s => s != "Canada Logo").ToArray();
                    captionArray = captionArray.Where(s => s != "LOCATION").ToArray();
                    captionArray = captionArray.Where(s => s != "Location").ToArray();
                    captionArray = captionArray.Where(s => s != "TRANS_ID").ToArray();
                    captionArray = captionArray.Where(s => s != "New Stock").ToArray();
                    captionArray = captionArray.Where(s => s != "Max Quote Limit").ToArray();
                    captionArray = captionArray.Where(s => s != "Proportion").ToArray();
                    captionArray = captionArray.Where(s => s != "Hold Salesman").ToArray();
                    captionArray = captionArray.Where(s => s != "Stone View").ToArray();
                    captionArray = captionArray.Where(s => s != "Memo View").ToArray();
                    captionArray = captionArray.Where(s => s != "Max_Quote_Limit" && s != "Max_Quote_Limit").ToArray();


                    // Finds the first caption containing "Final Disc" and rebuilds its full text.
                    // For example, "Final Disc(%)" splits on '(' into "Final Disc" and "%)", which
                    // gives back "Final Disc(%)"; that caption is then removed along with "Final
                    // Value" and "Final Rate".
                    foreach (var s in captionArray)
                    {
                        if (((s).IndexOf("Final Disc") != -1))
                        {
                            string finaldata = "Final Disc(" + s.Split('(')[1].ToString();
                            captionArray = captionArray.Where(x => x != finaldata && x != "Final Value" && x != "Final Rate").ToArray();
                            // foreach keeps walking the array it started with even after
                            // captionArray is reassigned; break stops after the first match.
                            break;
                        }
                    }

                    #endregion

                    string cloumList = "";
                    for (int i = 0; i <= columnArray.Length - 1; i++)
                    {
                        DataRow dtrowColumn = dtColumn.NewRow();
                        dtrowColumn["COLUMN_NAME"] = columnArray[i].ToString();
                        // If a caption was not removed for a dropped column, the captions shift
                        // against the columns, or captionArray[i] runs past the end and the catch
                        // returns "Error".
                        dtrowColumn["CAPTION"] = captionArray[i].ToString();
                        dtColumn.Rows.Add(dtrowColumn);
                        cloumList += columnArray[i].ToString() + ",";
                    }

                    DataTable dt = new DataTable();
                    dt = dsStockInfo.Tables[0];
                    // The workbook is written under Files\Stock in the application root.
                    string path = Path.Combine(System.Web.HttpRuntime.AppDomainAppPath, "Files\\Stock");
                    DirectoryInfo di = new DirectoryInfo(path);
                    // GenerateWebExcel returns the file name, which is joined to the folder to
                    // give the attachment path.
                    storeStrTemp = new MainExcelExport().GenerateWebExcel(di, dt, dtColumn, null, "", "", "");

                    attachmentPath = Path.Combine(path + "\\" + storeStrTemp);

                    // The same rows and column map are also turned into an HTML grid placed in the
                    // mail body.
                    storeFieldArray_1 += EmailUtility.CreateStockGrid(dt, dtColumn, null, false);

                    MailMessage ObjMailMessage = new MailMessage();
                    // SMTP host, port and password come from AppSettings; the password key is
                    // built from the sender address.
                    SmtpClient ObjSmtpMail = new SmtpClient(ConfigurationManager.AppSettings["SmtpHost"]);
                    ObjMailMessage.From = new MailAddress("sales@gemtrade.example");
                    ObjMailMessage.Bcc.Add("copy@gemtrade.example");
                    ObjMailMessage.To.Add(EmailID);
                    ObjMailMessage.Priority = MailPriority.High;
                    ObjMailMessage.IsBodyHtml = true;
                    ObjMailMessage.Subject = "Rallerex TradeShow Stone(s) List";
                    string strStr = "<br/><br/><br/><br/><br/><br/><table align='left' style='width: 800px; font-family:Verdana,Geneva,Tahoma,sans - serif; font - size:14px; float:left; color:#000000;margin-top:10px;padding-top:20px'><tbody><tr><td><strong>Rallerex Jewellery &amp; Diamonds Pvt. Ltd.</strong><br></td></tr> <tr><td align='left'><a href='http://sales@gemtrade.example' target='_blank'>sales@gemtrade.example</a></td></tr> <tr><td align='left'>Phone No 1:+00-00-00000000</td></tr><tr><td align='left'>Phone No 2:+00-00-00000001</td></tr><tr><td align='left'>Unit 1, Sample Tower, Sample Street,</td></tr><tr><td>Please log on to <a href='http://www.gemtrade.example' target='_blank'>www.gemtrade.example</a> to check our inventory</td><td></td></tr><tr><td align='left'><img src='http://www.gemtrade.example/Images/logo.png' height='80px'></td></tr></tbody></table>";
                    ObjMailMessage.Body = "Dear, <br/> Please Find Attached Excelsheet Of Stone(s) From Rallerex Inventory.<br/><br/>" + storeFieldArray_1 + strStr;

                    Attachment emailAttachment = new Attachment(attachmentPath);

                    ObjMailMessage.Attachments.Add(emailAttachment);
                    ObjSmtpMail.Port = int.Parse(ConfigurationManager.AppSettings["SmtpPort"]);
                    ObjSmtpMail.Credentials = new NetworkCredential("sales@gemtrade.example", System.Configuration.ConfigurationManager.AppSettings["SmtpPassword.sales@gemtrade.example"]);
                    ObjSmtpMail.EnableSsl = true;
                    // The mail is sent only when IsMailSend is "Y". The basket update and the
                    // "Success" result below happen in either case.
                    if(ConfigurationManager.AppSettings["IsMailSend"] == "Y")
                        ObjSmtpMail.Send(ObjMailMessage);
                    // PacketNos, not SelectedPacketNo, decides which basket rows are flagged as
                    // mailed.
                    UpdateMailStatusOfBasketStones(Convert.ToString(PacketNos));
                    return "Success";
                }
                return "No records found";
            }
            catch (Exception ex)
            {
                return "Error";
            }
            finally
            {
                // The generated file is deleted whether the mail went out, was skipped or failed.
                if (System.IO.File.Exists(attachmentPath))
                    System.IO.File.Delete(attachmentPath);
            }
        }

        public static DataSet Get_Show_Master_List(int StartIndex, int EndIndex)
        {
            try
            {
                // Lists show masters for one page of rows.
                return GetDataSet("GET_SHOW_MASTER_LIST " + StartIndex + "," + EndIndex + "" + "");
            }
            catch (Exception ex)
            {
                return new DataSet();
            }
        }
        public static string RemoveStonesFromMyShowStoneList(string UserId, string PacketNos)
        {
            try
            {
                // UserId is unquoted and PacketNos goes into IN ( ) as given, so both must already
                // be in SQL form.
                ExecuteScalar("DELETE FROM SHOW_STONE WHERE USER_ID = " + UserId + " AND PACKET_NO IN (" + PacketNos + ")");
                return "Success";
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        public static DataTable Get_Perfoma_List(string sdate, string edate, string SalesmanName, string packet_no, string salesList)
        {
            try
            {
                // All five filters are quoted strings, including the dates.
                return GetDataTable("WEBPERFOMA_OUTSTANDING_REPORT '" + sdate + "','" + edate + "','" + SalesmanName + "','" + packet_no + "','" + salesList + "'");
            }
            catch (Exception ex)
            {
                return new DataTable();
            }
        }

        public static DataTable Seller_Instruction_List()
        {
            try
            {
                // Returns the latest instruction per packet: row_number numbers each packet's rows
                // from newest transaction_date down, and only row 1 is kept.
                return GetDataTable("select Packet_no as PacketNo,Instruction,COMMENT from (select PAcket_no,Instruction,COMMENT,row_number() over(partition by packet_no order by transaction_date desc) as rn from seller_instruction WHERE PACKET_NO IS NOT NULL) as T where rn = 1");
            }
            catch (Exception ex)
            {
                return new DataTable();
            }
        }

        public static void AddInstruction(int SellerCode, string PacketNo, string Instruction, string Comment, int Approve = 0, int Moderator = 0)
        {
            try
            {
                SqlHelper objSql = new SqlHelper(DataContent.WebConnString);
                // Runs through ExecuteMyReader and ignores the reader. The empty catch means the
                // caller gets no sign of failure.
                objSql.ExecuteMyReader("SAVE_SELLER_INSTRUCTION '" + SellerCode + "','" + PacketNo + "','" + Instruction + "','" + Comment + "','" + Approve + "','" + Moderator + "'");
            }
            catch (Exception ex)
            {
            }
        }

        public static DataTable Seller_Instruction_Data(string packetno, int SellerCode)
        {
            try
            {
                // Packet number and seller code are both passed quoted.
                return GetDataTable("Get_Instruction_Data '" + packetno + "','" + SellerCode + "'");
            }
            catch (Exception ex)
            {
                return new DataTable();
            }
        }

        /// <summary>
        /// Creates a memo and, when the procedure returns a memo number, sends the memo mail. It
        /// returns "number|second value", "" when no row comes back, or "Fail" on error.
        /// </summary>
        public static string Save_AddToMemo(string PACKETNOS, string PARTY_NAME, int PARTY_SEQ, string BROKER_NAME, int BROKER_SEQ, int USERID, string TERMS, string DUEDATE, int LESS1, int LESS2, int HOLD_PER, string salesman, string Stage, string MEMO_FROM = "WEBSITE", string AssistedSalesman = "", string CustomerName = "", string CustomerId = "0", string Salesman_name = "", string Salesman_id = "0", string ShipCountry ="", string ShipCity= "",string ShipMode= "")
        {
            try
            {
                // An empty due date becomes "01-01-1900" so that Convert.ToDateTime below has a
                // value to parse.
                if (DUEDATE == "")
                {
                    DUEDATE = "01-01-1900";
                }
                // The due date is parsed and written back as DateTime text in the current culture.
                // The int discounts and hold percent pass through Convert.ToDecimal, and every
                // value after BROKER_SEQ and USERID is quoted.
                DataTable dt = GetDataTable("Save_Add_To_Memo1 '" + PACKETNOS + "','" + PARTY_NAME + "'," + PARTY_SEQ + ",'" + BROKER_NAME + "'," + BROKER_SEQ + "," + USERID + ",'" + TERMS + "','" + Convert.ToDateTime(DUEDATE) + "'," + Convert.ToDecimal(LESS1) + "," + Convert.ToDecimal(LESS2) + ",'" + Convert.ToDecimal(HOLD_PER) + "','" + Stage + "','" + MEMO_FROM + "','" + AssistedSalesman + "','" + CustomerName + "','" + CustomerId + "','" + Salesman_name + "','" + Salesman_id + "','" + ShipCountry + "','" + ShipCity + "','" + ShipMode + "'");
                if (dt != null && dt.Rows.Count > 0)
                {
                    string assistedSalesmanName = string.Empty;
                    // A blank first cell means no memo was created, so no mail is sent.
                    if (Convert.ToString(dt.Rows[0][0]) != "")
                    {
                        // The assisted salesman's display name is looked up only for a real ID;
                        // null, "" and "-1" leave it "".
                        if (AssistedSalesman != null && AssistedSalesman != "" && AssistedSalesman != "-1")
                        {
                            assistedSalesmanName = Convert.ToString(ExecuteScalar("SELECT DISPLAY_NAME  FROM user_mas where user_id='" + AssistedSalesman + "'"));
                        }
                        // The mail gets the due date as text (possibly the substituted 1900 value)
                        // and the first cell as the memo identifier.
                        MailContext.SendSelectionMail_MEMO("Memo", Convert.ToString(dt.Rows[0][0]), "", Convert.ToString(USERID), PARTY_NAME, BROKER_NAME, TERMS, DUEDATE, LESS1, LESS2, HOLD_PER, salesman, Stage, assistedSalesmanName);
                    }
                    // The page splits on '|' to get the two values from the first row.
                    return Convert.ToString(dt.Rows[0][0]) + "|" + Convert.ToString(dt.Rows[0][1]);
                }
                return "";
            }
            catch (Exception ex)
            {
                return "Fail";
            }
        }

        public static DataSet Get_Filter_Sales_Report_Data(string FromDate, string ToDate, string salesman, string Country, string color, string size, string shape, string purity, string inq, string seller)
        {
            try
            {
                // The procedure receives shape, size, color and purity in that order, which
                // differs from this method's parameter order.
                return GetDataSet("NEW_FILTER__USP_GET_SALES_REPORT_DATA '" + FromDate + "','" + ToDate + "','" + salesman + "','" + Country + "','" + shape + "','" + size + "','" + color + "','" + purity + "','" + inq + "','" + seller + "'");
            }
            catch (Exception ex)
            {
                return new DataSet();
            }
        }

        public static DataSet Get_Group_Sales_Report_Data(string FromDate, string ToDate, string salesman, string Country, string color, string size, string shape, string purity, string inq, string seller, string group1, string group2, string group3)
        {
            try
            {
                // Same reordering as the filter report, followed by three quoted grouping keys.
                return GetDataSet("NEW_GROUP_USP_GET_SALES_REPORT_DATA '" + FromDate + "','" + ToDate + "','" + salesman + "','" + Country + "','" + shape + "','" + size + "','" + color + "','" + purity + "','" + inq + "','" + seller + "','" + group1 + "','" + group2 + "','" + group3 + "'");
            }
            catch (Exception ex)
            {
                return new DataSet();
            }
        }

        public static DataSet Get_Country_State_Data(int country, int state)
        {
            try
            {
                // Both int values are quoted; the text starts with " exec".
                return GetDataSet(" exec GET_COUNTRY_STATE '" + country + "','" + state + "'");
            }
            catch (Exception ex)
            {
                return new DataSet();
            }
        }

        public static DataTable Get_Bid_List(string uid, string packet_no)
        {
            try
            {
                // Bids for a user and packet, both passed quoted.
                return GetDataTable("GET_BID_DATABY_PACKET_NO '" + uid + "','" + packet_no + "'");
            }
            catch (Exception ex)
            {
                return new DataTable();
            }
        }
        public static DataTable Get_Auction_List(string uid, string packet_no)
        {
            try
            {
                // Auction entries for a user and packet, both passed quoted.
                return GetDataTable("GET_AUCTION_DATABY_PACKET_NO '" + uid + "','" + packet_no + "'");
            }
            catch (Exception ex)
            {
                return new DataTable();
            }
        }

        public static DataTable Save_BID(string XMLSTR)
        {
            try
            {
                // Saves bids from an XML string and returns the procedure's table.
                return GetDataTable("Save_Bid '" + XMLSTR + "'");
            }
            catch (Exception ex)
            {
                return new DataTable();
            }
        }
        public static DataTable Save_AUCTION(string XMLSTR)
        {
            try
            {
                // Saves auction entries from an XML string.
                return GetDataTable("Save_Auction '" + XMLSTR + "'");
            }
            catch (Exception ex)
            {
                return new DataTable();
            }
        }

        public static DataSet GET_BID_LIST(string StartDate, string Enddate, string Seller, string Client, string sIndex, string eIndex, string UserId = "")
        {
            try
            {
                // Seven quoted arguments, including the paging indexes, which arrive as strings.
                return GetDataSet("GET_BID_LIST '" + StartDate + "','" + Enddate + "','" + Seller + "','" + Client + "','" + sIndex + "','" + eIndex + "','" + UserId + "'");
            }
            catch (Exception ex)
            {
                return new DataSet();
            }
        }

        public static DataSet GET_AUCTION_LIST(string StartDate, string Enddate, string Seller, string Client, string sIndex, string eIndex, string UserId = "")
        {
            try
            {
                // Same argument layout as GET_BID_LIST for the auction procedure.
                return GetDataSet("GET_AUCTION_LIST '" + StartDate + "','" + Enddate + "','" + Seller + "','" + Client + "','" + sIndex + "','" + eIndex + "','" + UserId + "'");
            }
            catch (Exception ex)
            {
                return new DataSet();
            }
        }


        public static string GetUserID(string UserID)
        {
            try
            {
                // Returns the user's DISPLAY_NAME, "" when the user is not found, and "0" on a
                // database error.
                return Convert.ToString(ExecuteScalar("SELECT DISPLAY_NAME  FROM user_mas where user_id='" + UserID + "'"));
            }
            catch (Exception ex)
            {
                return "0";
            }
        }


        /// <summary>
        /// Builds the Excel file for the selected stones with bid discount and bid price per carat
        /// columns added, and returns its full path. The file is not deleted here, so the caller
        /// owns it.
        /// </summary>
        public static string ExportBidData(string SelectedPacketNo, DataTable dtBid)
        {
            string attachmentPath = string.Empty;
            try
            {
                // The filter uses the s. alias because the 'NEWA' stock query names the stock
                // table that way.
                string whereCondition = " AND s.PACKET_NO IN (" + Convert.ToString(SelectedPacketNo) + ")";
                PribevioSqlDB objSqldb = new PribevioSqlDB();
                // Same fixed arguments as the show export but with stock type 'NEWA'.
                DataSet dsStockInfo = objSqldb.GetDataset("SP_GET_WEB_STOCK '','10586','0','NEWA','" + whereCondition + "','0','0','','','0'");

                if (dsStockInfo != null && dsStockInfo.Tables[0].Rows.Count > 0)
                {
                    DataTable dtFields = new DataTable();
                    string storeStrTemp = string.Empty;
                    dtFields = dsStockInfo.Tables[1];
                    DataTable dtColumn = new DataTable();
                    dtColumn.Columns.Add("COLUMN_NAME", typeof(string));
                    dtColumn.Columns.Add("CAPTION", typeof(string));

                    string[] columnArray = dtFields.Rows[0]["COLUMN_LIST"].ToString().Split(',');
                    string[] captionArray = dtFields.Rows[0]["CAPTION"].ToString().Split(',');

                    #region "List of Remove fields"

                    // Removes the same fields as the show export plus the manufacturing, image,
                    // timing, pair and re-upload columns; each caption filter below mirrors a
                    // column filter so the two arrays stay aligned.
                    columnArray = columnArray.Where(s => s != "MEMO_SALESMAN").ToArray();
                    columnArray = columnArray.Where(s => s != "LAB_LINK").ToArray();
                    columnArray = columnArray.Where(s => s != "MAX_QUOTE_LIMIT").ToArray();
                    columnArray = columnArray.Where(s => s != "CANADA_LOGO").ToArray();
                    columnArray = columnArray.Where(s => s != "LOCATION").ToArray();
                    columnArray = columnArray.Where(s => s != "TRANS_ID").ToArray();
                    columnArray = columnArray.Where(s => s != "NEW_STOCK").ToArray();
                    columnArray = columnArray.Where(s => s != "MAX_QUOTE_LIMIT").ToArray();
                    columnArray = columnArray.Where(s => s != "PROPORTION").ToArray();
                    columnArray = columnArray.Where(s => s != "HOLD_SALESMAN").ToArray();
                    columnArray = columnArray.Where(s => s != "STONE_VIEW_CNT").ToArray();
                    columnArray = columnArray.Where(s => s != "MEMO_VIEW_CNT").ToArray();
                    columnArray = columnArray.Where(s => s != "MFG_ART").ToArray();
                    columnArray = columnArray.Where(s => s != "HAND_IMAGE").ToArray();
                    columnArray = columnArray.Where(s => s != "BID_END_TIME").ToArray();
                    columnArray = columnArray.Where(s => s != "RELEASE_TIME").ToArray();

                    columnArray = columnArray.Where(s => s != "FINAL_DISC_PER" && s != "FINAL_NET_VALUE" && s != "FINAL_NET_RATE").ToArray();

                    columnArray = columnArray.Where(s => s != "PAIR_PACKET_NO").ToArray();
                    columnArray = columnArray.Where(s => s != "PAIR_PACKET_COUNT").ToArray();
                    columnArray = columnArray.Where(s => s != "IS_REUPLOAD").ToArray();
                    columnArray = columnArray.Where(s => s != "ADDITIONAL_DISC").ToArray();

                    captionArray = captionArray.Where(s => s != "Memo Salesman").ToArray();
                    captionArray = captionArray.Where(s => s != "LAB_LINK").ToArray();
                    captionArray = captionArray.Where(s => s != "Max Quote Limit").ToArray();
                    captionArray = captionArray.Where(s => s != "Canada Logo").ToArray();
                    captionArray = captionArray.Where(s => s != "LOCATION").ToArray();
                    captionArray = captionArray.Where(s => s != "Location").ToArray();
                    captionArray = captionArray.Where(s => s != "TRANS_ID").ToArray();
                    captionArray = captionArray.Where(s => s != "New Stock").ToArray();
                    captionArray = captionArray.Where(s => s != "Max Quote Limit").ToArray();
                    captionArray = captionArray.Where(s => s != "Proportion").ToArray();
                    captionArray = captionArray.Where(s => s != "Hold Salesman").ToArray();
                    captionArray = captionArray.Where(s => s != "Stone View").ToArray();
                    captionArray = captionArray.Where(s => s != "Memo View").ToArray();
                    captionArray = captionArray.Where(s => s != "MFG ART").ToArray();
                    captionArray = captionArray.Where(s => s != "HAND IMAGE").ToArray();
                    captionArray = captionArray.Where(s => s != "Bid End Time").ToArray();
                    captionArray = captionArray.Where(s => s != "Max_Quote_Limit" && s != "Max_Quote_Limit").ToArray();
                    captionArray = captionArray.Where(s => s != "Pair Packet No").ToArray();
                    captionArray = captionArray.Where(s => s != "Pair Packet Count").ToArray();
                    captionArray = captionArray.Where(s => s != "Is Reupload").ToArray();
                    captionArray = captionArray.Where(s => s != "Additional Disc").ToArray();

                    foreach (var s in captionArray)
                    {
                        // Same first-match "Final Disc" caption removal as in
                        // ExportShowReportData.
                        if (((s).IndexOf("Final Disc") != -1))
                        {
                            string finaldata = "Final Disc(" + s.Split('(')[1].ToString();
                            captionArray = captionArray.Where(x => x != finaldata && x != "Final Value" && x != "Final Rate").ToArray();
                            break;
                        }
                    }

                    #endregion

                    string cloumList = string.Empty;
                    for (int i = 0; i <= columnArray.Length - 1; i++)
                    {
                        DataRow dtrowColumn = dtColumn.NewRow();
                        dtrowColumn["COLUMN_NAME"] = columnArray[i].ToString();
                        dtrowColumn["CAPTION"] = captionArray[i].ToString();
                        dtColumn.Rows.Add(dtrowColumn);
                        // Two bid columns are added to the map right after NET_RATE. For example,
                        // NET_RATE, AMOUNT becomes NET_RATE, BID_DISC, BID_PRICE_CTS, AMOUNT, and
                        // the export shows the columns in this order.
                        if (columnArray[i].ToString() == "NET_RATE")
                        {
                            DataRow dtrowColumnBid = dtColumn.NewRow();
                            dtrowColumnBid["COLUMN_NAME"] = "BID_DISC";
                            dtrowColumnBid["CAPTION"] = "Bid Disc(%)";
                            dtColumn.Rows.Add(dtrowColumnBid);
                            DataRow dtrowColumnBidPrice = dtColumn.NewRow();
                            dtrowColumnBidPrice["COLUMN_NAME"] = "BID_PRICE_CTS";
                            dtrowColumnBidPrice["CAPTION"] = "Bid Price/ct";
                            dtColumn.Rows.Add(dtrowColumnBidPrice);
                        }
                        cloumList += columnArray[i].ToString() + ",";
                    }

                    DataTable dt = new DataTable();
                    dt = dsStockInfo.Tables[0];
                    // New string columns are added to the stock table so the matched bid values
                    // have a place to go.
                    dt.Columns.Add("BID_DISC");
                    dt.Columns.Add("BID_PRICE_CTS");
                    dt.Columns.Add("BID_VALUE");
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        for (int j = 0; j < dtBid.Rows.Count; j++)
                        {
                            // Rows are matched by PACKET_NO text. Delete() is called on the
                            // matched row of the caller's dtBid, so that table is changed by this
                            // method.
                            if (dt.Rows[i]["PACKET_NO"].ToString() == dtBid.Rows[j]["PACKET_NO"].ToString())
                            {
                                dt.Rows[i]["BID_DISC"] = dtBid.Rows[j]["BID_DISC"];
                                dt.Rows[i]["BID_PRICE_CTS"] = dtBid.Rows[j]["BID_PRICE_CTS"];
                                dtBid.Rows[j].Delete();
                            }
                        }
                    }

                    string path = Path.Combine(System.Web.HttpRuntime.AppDomainAppPath, "Files\\Stock");
                    DirectoryInfo di = new DirectoryInfo(path);
                    storeStrTemp = new MainExcelExport().GenerateWebExcel(di, dt, dtColumn, null, "", "", "");

                    // The returned path is the folder joined with the generated file name.
                    attachmentPath = Path.Combine(path + "\\" + storeStrTemp);
                    return attachmentPath;
                }
                return "No records found";
            }
            catch (Exception ex)
            {
                return "Error";
            }
        }


        /// <summary>
        /// Same flow as ExportBidData for auctions: it runs the stock query for the given user with
        /// stock type 'AUCTION', adds auction discount and price columns after NET_RATE, and
        /// returns the file path.
        /// </summary>
        public static string ExportAuctionData(string SelectedPacketNo, DataTable dtAuction, string userid)
        {
            string attachmentPath = string.Empty;
            try
            {
                string whereCondition = " AND s.PACKET_NO IN (" + Convert.ToString(SelectedPacketNo) + ")";
                PribevioSqlDB objSqldb = new PribevioSqlDB();
                // Unlike the bid export, the user ID goes into the stock query.
                DataSet dsStockInfo = objSqldb.GetDataset("SP_GET_WEB_STOCK '','" + userid + "','0','AUCTION','" + whereCondition + "','0','0','','','0'");

                if (dsStockInfo != null && dsStockInfo.Tables[0].Rows.Count > 0)
                {
                    DataTable dtFields = new DataTable();
                    string storeStrTemp = string.Empty;
                    dtFields = dsStockInfo.Tables[1];
                    DataTable dtColumn = new DataTable();
                    dtColumn.Columns.Add("COLUMN_NAME", typeof(string));
                    dtColumn.Columns.Add("CAPTION", typeof(string));

                    string[] columnArray = dtFields.Rows[0]["COLUMN_LIST"].ToString().Split(',');
                    string[] captionArray = dtFields.Rows[0]["CAPTION"].ToString().Split(',');

                    #region "List of Remove fields"

                    columnArray = columnArray.Where(s => s != "MEMO_SALESMAN").ToArray();
                    columnArray = columnArray.Where(s => s != "LAB_LINK").ToArray();
                    columnArray = columnArray.Where(s => s != "MAX_QUOTE_LIMIT").ToArray();
                    columnArray = columnArray.Where(s => s != "CANADA_LOGO").ToArray();
                    columnArray = columnArray.Where(s => s != "LOCATION").ToArray();
                    columnArray = columnArray.Where(s => s != "TRANS_ID").ToArray();
                    columnArray = columnArray.Where(s => s != "NEW_STOCK").ToArray();
                    columnArray = columnArray.Where(s => s != "MAX_QUOTE_LIMIT").ToArray();
                    columnArray = columnArray.Where(s => s != "PROPORTION").ToArray();
                    columnArray = columnArray.Where(s => s != "HOLD_SALESMAN").ToArray();
                    columnArray = columnArray.Where(s => s != "STONE_VIEW_CNT").ToArray();
                    columnArray = columnArray.Where(s => s != "MEMO_VIEW_CNT").ToArray();
                    columnArray = columnArray.Where(s => s != "MFG_ART").ToArray();
                    columnArray = columnArray.Where(s => s != "HAND_IMAGE").ToArray();
                    columnArray = columnArray.Where(s => s != "BID_END_TIME").ToArray();
                    columnArray = columnArray.Where(s => s != "RELEASE_TIME").ToArray();

                    columnArray = columnArray.Where(s => s != "FINAL_DISC_PER" && s != "FINAL_NET_VALUE" && s != "FINAL_NET_RATE").ToArray();

                    columnArray = columnArray.Where(s => s != "PAIR_PACKET_NO").ToArray();
                    columnArray = columnArray.Where(s => s != "PAIR_PACKET_COUNT").ToArray();
                    columnArray = columnArray.Where(s => s != "IS_REUPLOAD").ToArray();
                    columnArray = columnArray.Where(s => s != "ADDITIONAL_DISC").ToArray();
                    // START_TIME is also removed here, and both auction time captions are removed
                    // below.
                    columnArray = columnArray.Where(s => s != "START_TIME").ToArray();

                    captionArray = captionArray.Where(s => s != "Memo Salesman").ToArray();
                    captionArray = captionArray.Where(s => s != "LAB_LINK").ToArray();
                    captionArray = captionArray.Where(s => s != "Max Quote Limit").ToArray();
                    captionArray = captionArray.Where(s => s != "Canada Logo").ToArray();
                    captionArray = captionArray.Where(s => s != "LOCATION").ToArray();
                    captionArray = captionArray.Where(s => s != "Location").ToArray();
                    captionArray = captionArray.Where(s => s != "TRANS_ID").ToArray();
                    captionArray = captionArray.Where(s => s != "New Stock").ToArray();
                    captionArray = captionArray.Where(s => s != "Max Quote Limit").ToArray();
                    captionArray = captionArray.Where(s => s != "Proportion").ToArray();
                    captionArray = captionArray.Where(s => s != "Hold Salesman").ToArray();
                    captionArray = captionArray.Where(s => s != "Stone View").ToArray();
                    captionArray = captionArray.Where(s => s != "Memo View").ToArray();
                    captionArray = captionArray.Where(s => s != "MFG ART").ToArray();
                    captionArray = captionArray.Where(s => s != "HAND IMAGE").ToArray();
                    captionArray = captionArray.Where(s => s != "Bid End Time").ToArray();
                    captionArray = captionArray.Where(s => s != "Max_Quote_Limit" && s != "Max_Quote_Limit").ToArray();
                    captionArray = captionArray.Where(s => s != "Pair Packet No").ToArray();
                    captionArray = captionArray.Where(s => s != "Pair Packet Count").ToArray();
                    captionArray = captionArray.Where(s => s != "Is Reupload").ToArray();
                    captionArray = captionArray.Where(s => s != "Additional Disc").ToArray();
                    captionArray = captionArray.Where(s => s != "Auction Start Time").ToArray();
                    captionArray = captionArray.Where(s => s != "Auction End Time").ToArray();

                    foreach (var s in captionArray)
                    {
                        // Same first-match "Final Disc" caption removal as the other exports.
                        if (((s).IndexOf("Final Disc") != -1))
                        {
                            string finaldata = "Final Disc(" + s.Split('(')[1].ToString();
                            captionArray = captionArray.Where(x => x != finaldata && x != "Final Value" && x != "Final Rate").ToArray();
                            break;
                        }
                    }

                    #endregion

                    string cloumList = string.Empty;
                    for (int i = 0; i <= columnArray.Length - 1; i++)
                    {
                        DataRow dtrowColumn = dtColumn.NewRow();
                        dtrowColumn["COLUMN_NAME"] = columnArray[i].ToString();
                        dtrowColumn["CAPTION"] = captionArray[i].ToString();
                        dtColumn.Rows.Add(dtrowColumn);
                        // AUCTION_DISC and AUCTION_PRICE_CTS are added to the map right after
                        // NET_RATE.
                        if (columnArray[i].ToString() == "NET_RATE")
                        {
                            DataRow dtrowColumnAuction = dtColumn.NewRow();
                            dtrowColumnAuction["COLUMN_NAME"] = "AUCTION_DISC";
                            dtrowColumnAuction["CAPTION"] = "Auction Disc(%)";
                            dtColumn.Rows.Add(dtrowColumnAuction);
                            DataRow dtrowColumnAuctionPrice = dtColumn.NewRow();
                            dtrowColumnAuctionPrice["COLUMN_NAME"] = "AUCTION_PRICE_CTS";
                            dtrowColumnAuctionPrice["CAPTION"] = "Auction Price/ct";
                            dtColumn.Rows.Add(dtrowColumnAuctionPrice);
                        }
                        cloumList += columnArray[i].ToString() + ",";
                    }

                    DataTable dt = new DataTable();
                    dt = dsStockInfo.Tables[0];
                    dt.Columns.Add("AUCTION_DISC");
                    dt.Columns.Add("AUCTION_PRICE_CTS");
                    dt.Columns.Add("AUCTION_VALUE");
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        for (int j = 0; j < dtAuction.Rows.Count; j++)
                        {
                            // Values are copied by PACKET_NO, and Delete() is called on the
                            // matched rows of the caller's dtAuction.
                            if (dt.Rows[i]["PACKET_NO"].ToString() == dtAuction.Rows[j]["PACKET_NO"].ToString())
                            {
                                dt.Rows[i]["AUCTION_DISC"] = dtAuction.Rows[j]["AUCTION_DISC"];
                                dt.Rows[i]["AUCTION_PRICE_CTS"] = dtAuction.Rows[j]["AUCTION_PRICE_CTS"];
                                dtAuction.Rows[j].Delete();
                            }
                        }
                    }

                    string path = Path.Combine(System.Web.HttpRuntime.AppDomainAppPath, "Files\\Stock");
                    DirectoryInfo di = new DirectoryInfo(path);
                    storeStrTemp = new MainExcelExport().GenerateWebExcel(di, dt, dtColumn, null, "", "", "");

                    attachmentPath = Path.Combine(path + "\\" + storeStrTemp);
                    // The file stays on disk; the caller deletes or sends it.
                    return attachmentPath;
                }
                return "No records found";
            }
            catch (Exception ex)
            {
                return "Error";
            }
        }

        public static DataTable CombineTwoDataTables(DataTable dt1, DataTable dt2)
        {
            // The result starts as a copy of dt2, so dt2 is not changed.
            DataTable dt3 = dt2.Copy();
            bool NotMatch = false;
            bool ColumMatch = false;

            // dt1 is read from its last row to its first, so any rows added to dt3 come in reverse
            // order.
            for (int i = dt1.Rows.Count - 1; i >= 0; i--)
            {
                NotMatch = true;
                for (int j = dt2.Rows.Count - 1; j >= 0; j--)
                {
                    ColumMatch = true;
                    for (int k = dt1.Columns.Count - 1; k >= 0; k--)
                    {
                        // The check compares column names position by position, so dt2 needs at
                        // least as many columns as dt1 or the index throws.
                        if (dt1.Columns[k].ToString() != dt2.Columns[k].ToString())
                        {
                            ColumMatch = false;
                            break;
                        }
                    }
                    if (ColumMatch)
                    {
                        NotMatch = false;
                        break;
                    }
                }
                if (NotMatch)
                {
                    // ItemArray copies the row's values by position into dt3's columns.
                    dt3.Rows.Add(dt1.Rows[i].ItemArray);
                }

            }
            return dt3;
        }

        public static DataTable Get_Bid_History(string type = "", string name = "", string packet_no = "")
        {
            try
            {
                // All three filters default to "" and are passed quoted.
                return GetDataTable("Bid_History '" + type + "','" + name + "','" + packet_no + "'");
            }
            catch (Exception ex)
            {
                return new DataTable();
            }
        }
        public static DataTable Get_AUCTION_History(string type = "", string name = "", string packet_no = "")
        {
            try
            {
                // Same layout as Get_Bid_History for auctions.
                return GetDataTable("AUCTION_History '" + type + "','" + name + "','" + packet_no + "'");
            }
            catch (Exception ex)
            {
                return new DataTable();
            }
        }
        public static DataSet Bid_Delete(string packetno, int customerId)
        {
            try
            {
                // Packet number and customer ID are passed quoted; the result set comes back as a
                // DataSet.
                return GetDataSet("DELETE_BID '" + packetno + "','" + customerId + "'");
            }
            catch (Exception ex)
            {
                return new DataSet();
            }
        }

        public static DataSet Auction_Delete(string packetno, int customerId)
        {
            try
            {
                // Auction counterpart of Bid_Delete with the same argument layout.
                return GetDataSet("AUCTION_DELETE '" + packetno + "','" + customerId + "'");
            }
            catch (Exception ex)
            {
                return new DataSet();
            }
        }

        public static DataTable Get_Timmer_Time()
        {
            try
            {
                // Returns the timer data from the Get_Time_BID_test_1 procedure.
                return GetDataTable("Get_Time_BID_test_1");
            }
            catch (Exception ex)
            {
                return new DataTable();
            }
        }


        public static DataTable Get_Timmer_Time_NEW()
        {
            try
            {
                // Calls the same procedure as Get_Timmer_Time.
                return GetDataTable("Get_Time_BID_test_1");
            }
            catch (Exception ex)
            {
                return new DataTable();
            }
        }


        public static DataTable CheckStoneLocation(string PacketNo, string ForTransaction)
        {
            try
            {
                // Passes the packet and transaction type, both quoted, to the location check
                // procedure.
                return GetDataTable("GetLocationForBefore_Transaction '" + PacketNo + "','" + ForTransaction + "'");
            }
            catch (Exception ex)
            {
                return new DataTable();
            }
        }


        public static DataTable GetStoneLocation(string PacketNo) 
        {
            try
            {
                // Returns one packet's location rows, or an empty table on error.
                return GetDataTable("SP_GET_STONE_LOCATION '" + PacketNo + "'");
            }
            catch (Exception ex)
            {
                return new DataTable();
            }
        }

        public static string SAVE_SEARCH_CRETERIA_TRACK(List<KeyValuePair<string, string>> obj)
        {
            try
            {
                // The session TRAND_ID is the tracking key; a missing value becomes 0 through
                // Convert.ToInt32.
                int tid = Convert.ToInt32(HttpContext.Current.Session["TRAND_ID"]);
                // obj must hold at least 29 entries; values are taken by position, keys are
                // ignored, and fewer entries throw and return "Error". Semicolons are stripped
                // from entry 5 and entries 23 to 28 before they are quoted.
                ExecuteScalar(" SAVE_SEARCH_CRETERIA_TRACK '" + tid + "','"
                    + obj[0].Value + "','"
                     + obj[1].Value + "','"
                      + obj[2].Value + "','"
                       + obj[3].Value + "','"
                        + obj[4].Value + "','"
                         + obj[5].Value.Replace(";", "") + "','"
                          + obj[6].Value + "','"
                           + obj[7].Value + "','"
                            + obj[8].Value + "','"
                             + obj[9].Value + "','"
                             + obj[10].Value + "','"
                              + obj[11].Value + "','"
                               + obj[12].Value + "','"
                                + obj[13].Value + "','"
                                 + obj[14].Value + "','"
                                  + obj[15].Value + "','"
                                  + obj[16].Value + "','"
                                  + obj[17].Value + "','"
                                  + obj[18].Value + "','"
                                  + obj[19].Value + "','"
                                  + obj[20].Value + "','"
                                  + obj[21].Value + "','"
                                  + obj[22].Value + "','"
                                  + obj[23].Value.Replace(";", "") + "','"
                                  + obj[24].Value.Replace(";", "") + "','"
                                  + obj[25].Value.Replace(";", "") + "','"
                                  + obj[26].Value.Replace(";", "") + "','"
                                  + obj[27].Value.Replace(";", "") + "','"
                                  + obj[28].Value.Replace(";", "") + "'");
                return "Save";
            }
            catch (Exception ex)
            {
                return "Error";
            }
        }

        public static string SAVE_ACTION_MASTER(string ACTIONNAME, string PACKET_NO)
        {
            try
            {
                // Uses the same session TRAND_ID as SAVE_SEARCH_CRETERIA_TRACK to tie the action
                // to the tracking record.
                int tid = Convert.ToInt32(HttpContext.Current.Session["TRAND_ID"]);
                ExecuteScalar(" SAVE_ACTION_MASTER '" + tid + "','"
                    + ACTIONNAME + "','"
                     + PACKET_NO + "'");
                return "Save";
            }
            catch (Exception ex)
            {
                return "Error";
            }
        }

        public static string GetReportBrandNo(string PACKETNO, string TYPE)
        {
            try
            {
                // Returns the procedure's first cell, or "Error" on failure.
                return Convert.ToString(ExecuteScalar("EXEC SP_GET_BRAND_REPORT_NO '" + PACKETNO + "','" + TYPE + "'"));
            }
            catch (Exception ex)
            {
                return "Error";
            }
        }

        public static int SAVE_TRAND_MASTER(int TID, int UID)
        {
            try
            {
                // Returns the first cell of the first row as an int, and 0 on error or when no row
                // comes back.
                return Convert.ToInt32(GetDataTable(" SAVE_TRAND_MASTER '" + TID + "','" + UID + "'").Rows[0][0]);
            }
            catch (Exception ex)
            {
                return 0;
            }
        }

        public static DataTable Lock_BID(string PACKET_NO = "")
        {
            try
            {
                // PACKET_NO is appended unquoted; with the default "" the procedure is called with
                // no argument.
                return GetDataTable("GET_LOCK_BID " + PACKET_NO + "");
            }
            catch (Exception ex)
            {
                return new DataTable();
            }
        }
        public static DataTable PendingUserData()
        {
            try
            {
                // Lists pending customer registrations, or returns an empty table on error.
                return GetDataTable("SP_USER_MAS_PENDING_CUSTOMER");
            }
            catch (Exception ex)
            {
                return new DataTable();
            }
        }

        public static DataTable FMTerms(string UserId)
        {
            try
            {
                // UserId is appended unquoted, so it must be numeric text.
                return GetDataTable("FMTERMS " + UserId + "");
            }
            catch (Exception ex)
            {
                return new DataTable();
            }
        }

        /// <summary>
        /// SP_GET_CHARGES_FM_STONE
        /// </summary>
        public static string GetFmCost(string PacketNo)
        {
            try
            {
                // Returns the charge as text, "" when the procedure yields NULL, and "0" on error.
                return Convert.ToString(ExecuteScalar("EXEC SP_GET_CHARGES_FM_STONE '" + PacketNo + "'"));
            }
            catch (Exception ex)
            {
                return "0";
            }
        }

        public static string GetFmCostNew(string PacketNo,string Brand)
        {
            try
            {
                // Same procedure with a second quoted Brand argument.
                return Convert.ToString(ExecuteScalar("EXEC SP_GET_CHARGES_FM_STONE '" + PacketNo + "','" + Brand + "'"));
            }
            catch (Exception ex)
            {
                return "0";
            }
        }

        public static string GetContactNumber(string UserId)
        {
            try
            {
                // Returns the function's text, or "0" on error.
                return Convert.ToString(ExecuteScalar("SELECT dbo.FN_GET_CONTACT_NO('" + UserId + "')"));
            }
            catch (Exception ex)
            {
                return "0";
            }
        }


        /// <summary>
        /// Builds a JSON array of objects by hand, one object per row and every value as a JSON
        /// string. For example, columns A,B and one row (1, x"y) give [{"A":"1","B":"x\"y"}]. An
        /// empty table gives "" rather than "[]", and a null table throws.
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
                        // A comma follows every field except the last, so no trailing comma
                        // appears inside an object.
                        if (j < table.Columns.Count - 1)
                        {
                            // Cell text is escaped with HttpUtility.JavaScriptStringEncode, but
                            // column names are written as they are.
                            JSONString.Append("\"" + table.Columns[j].ColumnName.ToString() + "\":" + "\"" + HttpUtility.JavaScriptStringEncode(table.Rows[i][j].ToString()) + "\",");
                        }
                        else if (j == table.Columns.Count - 1)
                        {
                            JSONString.Append("\"" + table.Columns[j].ColumnName.ToString() + "\":" + "\"" + HttpUtility.JavaScriptStringEncode(table.Rows[i][j].ToString()) + "\"");
                        }
                    }
                    // Objects are separated the same way: "}," between rows and "}" after the
                    // last.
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

        public static DataTable GetCRMDemanad(long CrmToken)
        {
            try
            {
                // The long token is appended unquoted.
                return GetDataTable("GET_CRM_DEMAND " + CrmToken + "");
            }
            catch (Exception ex)
            {
                return new DataTable();
            }
        }

        public static DataTable GetCRMStoneDetails(string WhereCondi)
        {
            // Starts as an empty table so the method returns a table in every case.
            DataTable dtColumn = new DataTable();
            try
            {
                // Fixed user and form arguments with the caller's where fragment quoted; the
                // trailing 1 is the last procedure flag.
                DataSet DsStockInfo = GetDataSet("SP_GET_WEB_STOCK '',10596,0,'FULL','" + WhereCondi + "','0','-1','','',1");
                // Table 0 is returned only when the procedure returns more than one table;
                // otherwise the empty table is returned.
                if (DsStockInfo.Tables.Count > 1)
                {
                    dtColumn = DsStockInfo.Tables[0];
                }
                return dtColumn;
            }
            catch (Exception ex)
            {
                return dtColumn;
            }
        }
    }
}
