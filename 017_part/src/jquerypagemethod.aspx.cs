/*
 * Exposes static page methods that client script calls for JSON, mostly thin wrappers over
 * JqueryPageMethod, DataQuery, ManageStock and direct SQL. The only shared state is the ASP.NET
 * session: USER_ID picks whose data is read or changed, VISITOR_ID blocks edits, and LOG_ID and
 * the name and email keys feed logging and mail. Query results go back through DatatableToJson, or
 * as hand-joined strings split by '#' or '|'. Saved searches are DEMANDMST rows scoped by
 * USER_SEQ. SAVE_AUCTION stamps session details onto submitted bids, sends them as XML via
 * ConvertToXml, and builds an HTML table for the mail.
 */
using System;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using MainWebsite;
using System.Data.SqlClient;
using MainWebsite.DataClass;
using System.IO;
using MainWebsite.Entity;
using MainWebsite.Page_Class;
using System.Threading;
using System.Web.Script.Serialization;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

public partial class jquerypagemethod : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    /// <summary>
    /// Nothing is rendered here. ASP.NET calls the static web methods below without building a page
    /// instance, so none of them can rely on page state.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// Produces {root, columns, rows, pageCount, captionArray}. root holds one list of cell strings
    /// per row, in the same order as columns. rows and pageCount both take the count argument, not
    /// the table's row count, and callers here pass 0. A null or empty table returns the literal
    /// NO_RECORD instead of JSON, so clients must test for that string before parsing.
    /// </summary>
    public static string DatatableToJson(DataTable objDT, int count = 0, string[] captionArray = null)
    {
        string str = string.Empty;
        if (objDT != null && objDT.Rows.Count > 0)
        {
            // Column names are read once, so every row's cells line up by index with the columns
            // array.
            string[] array = objDT.Columns.Cast<DataColumn>().Select((DataColumn x) => x.ColumnName).ToArray();
            List<DataRow> list = objDT.Rows.Cast<DataRow>().ToList();
            List<List<string>> list2 = new List<List<string>>();
            foreach (DataRow current in list)
            {
                List<string> list3 = new List<string>();
                for (int i = 0; i < array.Length; i++)
                {
                    // Each cell goes through ToString, so DBNull becomes an empty string and
                    // numbers and dates reach the client as current-culture text.
                    list3.Add(current[array[i].ToString()].ToString());
                }
                list2.Add(list3);
            }
            // The anonymous type's property names become the JSON keys, so renaming a property
            // changes what the client receives.
            var value = new
            {
                root = list2,
                columns = array,
                rows = count,
                pageCount = count,
                captionArray = captionArray
            };
            System.Web.Script.Serialization.JavaScriptSerializer serializer = new System.Web.Script.Serialization.JavaScriptSerializer();
            // A new JavaScriptSerializer keeps its default MaxJsonLength, so a very large table
            // makes Serialize throw rather than return truncated text.
            str = serializer.Serialize(value);
        }
        else
        {
            str = "NO_RECORD";
        }
        return str;
    }

    /// <summary>
    /// Same output as DatatableToJson, plus root2 and columns2 built from a second table. ccount,
    /// cpageCount and ccaptionArray repeat count and captionArray. Only objDT decides the NO_RECORD
    /// case. Once objDT has rows, ObjDT2 must be non-null because its columns are read
    /// unconditionally. An empty ObjDT2 just yields an empty root2.
    /// </summary>
    public static string DatatableToJsonForKyc(DataTable objDT, DataTable ObjDT2, int count = 0, string[] captionArray = null)
    {
        string str = string.Empty;
        if (objDT != null && objDT.Rows.Count > 0)
        {
            string[] array = objDT.Columns.Cast<DataColumn>().Select((DataColumn x) => x.ColumnName).ToArray();
            List<DataRow> list = objDT.Rows.Cast<DataRow>().ToList();
            List<List<string>> list2 = new List<List<string>>();
            foreach (DataRow current in list)
            {
                List<string> list3 = new List<string>();
                for (int i = 0; i < array.Length; i++)
                {
                    list3.Add(current[array[i].ToString()].ToString());
                }
                list2.Add(list3);
            }
            // The second table uses the same per-cell ToString rule, with its own column order.
            string[] array2 = ObjDT2.Columns.Cast<DataColumn>().Select((DataColumn x) => x.ColumnName).ToArray();
            List<DataRow> list4 = ObjDT2.Rows.Cast<DataRow>().ToList();
            List<List<string>> list5 = new List<List<string>>();
            foreach (DataRow current2 in list4)
            {
                List<string> list6 = new List<string>();
                for (int j = 0; j < array2.Length; j++)
                {
                    list6.Add(current2[array2[j].ToString()].ToString());
                }
                list5.Add(list6);
            }
            var value = new
            {
                root = list2,
                columns = array,
                rows = count,
                pageCount = count,
                captionArray = captionArray,
                root2 = list5,
                columns2 = array2,
                ccount = count,
                cpageCount = count,
                ccaptionArray = captionArray
            };
            System.Web.Script.Serialization.JavaScriptSerializer serializer = new System.Web.Script.Serialization.JavaScriptSerializer();
            str = serializer.Serialize(value);
        }
        else
        {
            str = "NO_RECORD";
        }
        return str;
    }

    /// <summary>
    /// Builds JSON by hand as {"dt" : [ {...}, ... ]}. A template is made once with one "key" :
    /// "key+index+¾" pair per column. For each row, every placeholder is replaced with that row's
    /// JavaScript-encoded cell. Keys come from column captions, or from the CAPTION column of
    /// ColumnCaption, where row i names column i.
    /// </summary>
    public static string GetJSONString(DataTable Dt, DataTable ColumnCaption = null)
    {
        string[] array = new string[Dt.Columns.Count];
        string text = string.Empty;
        // The table name becomes the single top-level key, so it is forced to dt. The caller's
        // DataTable keeps this new name after the call.
        Dt.TableName = "dt";
        if (ColumnCaption == null)
        {
            for (int i = 0; i < Dt.Columns.Count; i++)
            {
                array[i] = Dt.Columns[i].Caption;
                // Example: caption Carat at index 2 adds "Carat" : "Carat2¾",. The index in the
                // marker keeps two columns with the same caption from sharing one placeholder.
                // Keys are inserted without encoding.
                text = text + "\"" + array[i] + "\" : \"" + array[i] + i + "¾\",";
            }
        }
        else
        {
            // ColumnCaption needs exactly one row per Dt column. Extra rows overrun array, and
            // missing rows make the ColumnCaption.Rows[j] lookup in the replace loop throw.
            for (int i = 0; i < ColumnCaption.Rows.Count; i++)
            {
                array[i] = ColumnCaption.Rows[i]["CAPTION"].ToString();
                text = text + "\"" + array[i] + "\" : \"" + array[i] + i + "¾\",";
            }
        }
        // Removes the trailing comma. With zero columns, text is empty and Substring(0, -1)
        // throws, so Dt needs at least one column.
        text = text.Substring(0, text.Length - 1);
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.Append("{\"" + Dt.TableName + "\" : [");
        for (int i = 0; i < Dt.Rows.Count; i++)
        {
            // Each row starts from an untouched copy of the template, so placeholders filled for
            // the previous row are not carried over.
            string text2 = text;
            stringBuilder.Append("{");
            for (int j = 0; j < Dt.Columns.Count; j++)
            {
                Dt.Columns[j].ColumnName.ToString();
                if (ColumnCaption != null)
                {
                    // The cell is JavaScript-string-encoded so quotes and backslashes fit inside
                    // the double-quoted value. The placeholder is rebuilt exactly as in the
                    // template: caption, then index, then ¾.
                    text2 = text2.Replace(ColumnCaption.Rows[j]["CAPTION"].ToString() + j + "¾", HttpUtility.JavaScriptStringEncode(Dt.Rows[i][j].ToString()));
                }
                else
                {
                    // Concatenating the DataColumn uses its ToString, which gives the ColumnName
                    // for a column without an expression. The template used Caption, so this
                    // branch matches only when each Caption equals its ColumnName, which is the
                    // default when no caption is set.
                    text2 = text2.Replace(string.Concat(new object[]
                    {
                        Dt.Columns[j],
                        j,
                        "¾"
                    }), HttpUtility.JavaScriptStringEncode(Dt.Rows[i][j].ToString()));
                }
            }
            stringBuilder.Append(text2 + "},");
        }
        if (Dt.Rows.Count > 0)
        {
            // Strips the last row's trailing comma. This is skipped when there are no rows, since
            // nothing follows the opening bracket, and the output is {"dt" : []}.
            stringBuilder = new StringBuilder(stringBuilder.ToString().Substring(0, stringBuilder.ToString().Length - 1));
        }
        stringBuilder.Append("]}");
        return stringBuilder.ToString();
    }

    /// <summary>
    /// Callable by HTTP GET with session enabled. The string from JqueryPageMethod is returned
    /// unchanged and goes out inside the usual script-method JSON wrapper.
    /// </summary>
    [System.Web.Services.WebMethod(EnableSession = true), System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json, UseHttpGet = true)]
    public static string GetColumnSetting()
    {
        return JqueryPageMethod.GetColumnSetting();
    }

    /// <summary>
    /// The only method here declared without EnableSession. SRNO is passed through as received.
    /// </summary>
    [System.Web.Services.WebMethod, System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    public static string GetDNAImages(string SRNO)
    {
        return JqueryPageMethod.GetDNAImages(SRNO);
    }

    /// <summary>
    /// Callable by GET with session enabled, and returns JqueryPageMethod's string unchanged.
    /// </summary>
    [System.Web.Services.WebMethod(EnableSession = true), System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json, UseHttpGet = true)]
    public static string NotifyEmail()
    {
        return JqueryPageMethod.NotifyEmail();
    }

    /// <summary>
    /// Returns five counts joined by '#' in a fixed order: office, quote, hold, cart, watch, for
    /// example 3#0#1#2#5. Returns an empty string when no user is in session or the procedure
    /// returns no DataSet.
    /// </summary>
    [System.Web.Services.WebMethod(EnableSession = true), System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json, UseHttpGet = true)]
    public static string GetStatusIndicationCount()
    {
        string result = "";
        if (HttpContext.Current.Session["USER_ID"] != null)
        {
            long num = Convert.ToInt64(HttpContext.Current.Session["USER_ID"]);
            PribevioSqlDB pribevioSqlDB = new PribevioSqlDB();
            pribevioSqlDB.Prepare("SP_DASHBOARD_NEW");
            // The three total parameters are sent as input zeros. Only @USER_ID carries a real
            // value.
            pribevioSqlDB.AddCmdParameter("@TOTAL_SEARCH_INVENTORY", MainWebsite.DType.BIGINT, 0, MainWebsite.ParaDirection.Input, false);
            pribevioSqlDB.AddCmdParameter("@TOTAL_NEW_ARRIVAL", MainWebsite.DType.BIGINT, 0, MainWebsite.ParaDirection.Input, false);
            pribevioSqlDB.AddCmdParameter("@TOTAL_WATCH_LIST", MainWebsite.DType.BIGINT, 0, MainWebsite.ParaDirection.Input, false);
            pribevioSqlDB.AddCmdParameter("@USER_ID", MainWebsite.DType.BIGINT, num, MainWebsite.ParaDirection.Input, false);
            DataSet dataSet = new DataSet();
            dataSet = pribevioSqlDB.ExecuteCommandDataSetReturn();
            if (dataSet != null)
            {
                // Result sets are known only by position. Tables 4, 6, 12, 13 and 14 are renamed
                // so they can be read by name below. The procedure must therefore return at least
                // 15 tables, each of these with a first row, or the indexing throws.
                dataSet.Tables[4].TableName = "TOTAL_QUOTE";
                dataSet.Tables[6].TableName = "TOTAL_OFFICE";
                dataSet.Tables[12].TableName = "TOTAL_WATCH";
                dataSet.Tables[13].TableName = "TOTAL_HOLD";
                dataSet.Tables[14].TableName = "TOTAL_CART";
                result = dataSet.Tables["TOTAL_OFFICE"].Rows[0]["TOTAL_OFFICE"].ToString() + "#";
                result = result + dataSet.Tables["TOTAL_QUOTE"].Rows[0]["TOTAL_QUOTE_LIST"].ToString() + "#";
                result = result + dataSet.Tables["TOTAL_HOLD"].Rows[0]["TOTAL_HOLD_LIST"].ToString() + "#";
                result = result + dataSet.Tables["TOTAL_CART"].Rows[0]["TOTAL_CART_LIST"].ToString() + "#";
                result += dataSet.Tables["TOTAL_WATCH"].Rows[0]["TOTAL_WATCH_LIST"].ToString();
            }
        }
        return result;
    }

    [System.Web.Services.WebMethod(EnableSession = true), System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    public static void GetJSONData()
    {
        HttpContext current = HttpContext.Current;
        Convert.ToString(current.Request["FormName"]);
    }

    /// <summary>
    /// Convert.ToString turns a missing USER_ID into an empty string rather than null. Currency and
    /// WhereCond are forwarded unchanged.
    /// </summary>
    [System.Web.Services.WebMethod(EnableSession = true), System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    public static string ExportStockWithEmail(string Currency, string WhereCond)
    {
        try
        {
            return JqueryPageMethod.ExcelExportStock(Convert.ToString(HttpContext.Current.Session["USER_ID"]), Currency, WhereCond);
        }
        catch (Exception ex)
        {
            throw ex;
        }
    }

    /// <summary>
    /// Returns the session user's saved searches as DatatableToJson output, which is NO_RECORD when
    /// the user has none. Returns an empty string when no user is in session.
    /// </summary>
    [System.Web.Services.WebMethod(EnableSession = true), System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    public static string getSavedSearchGrid()
    {
        if (HttpContext.Current.Session["USER_ID"] != null)
        {
            PribevioSqlDB pribevioSqlDB = new PribevioSqlDB();
            // The user filter is taken from the session, never from the client.
            DataTable dt = pribevioSqlDB.GetData("SELECT SEQ_NO,DEMAND_NAME,DISPLAY_CRITERIA,TRANS_DATE,SEARCH_VALUE,FILTER_CRITERIA FROM DEMANDMST WHERE USER_SEQ=" + HttpContext.Current.Session["USER_ID"].ToString());
            return DatatableToJson(dt, 0, null);
        }
        return "";
    }

    [System.Web.Services.WebMethod(EnableSession = true), System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    public static string deleteSavedSearch(int savedSearchId)
    {
        try
        {
            if (HttpContext.Current.Session["USER_ID"] != null && HttpContext.Current.Session["VISITOR_ID"] == null)
            {
                PribevioSqlDB pribevioSqlDB = new PribevioSqlDB();
                pribevioSqlDB.ExecuteQuary("Delete From DEMANDMST WHERE SEQ_NO=" + savedSearchId + " AND USER_SEQ=" + HttpContext.Current.Session["USER_ID"].ToString());
                jquerypagemethod.getSavedSearchGrid();
                return "SUCCESS";
            }
            return "REDIRECT";
        }
        catch
        {
        }
        return "FAIL";
    }

    /// <summary>
    /// Uses the same guard as deleteSavedSearch but returns an empty string, not REDIRECT, when it
    /// fails. As with delete, only rows owned by the session user are changed.
    /// </summary>
    [System.Web.Services.WebMethod(EnableSession = true), System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    public static string renameSavedSearch(int savedSearchId, string saveSearchName)
    {
        try
        {
            if (HttpContext.Current.Session["USER_ID"] != null && HttpContext.Current.Session["VISITOR_ID"] == null)
            {
                PribevioSqlDB pribevioSqlDB = new PribevioSqlDB();
                // Single quotes in the name are doubled so the name stays inside its SQL string
                // literal, and a null name becomes empty.
                pribevioSqlDB.ExecuteQuary(string.Concat(new object[]
                {
                    "UPDATE DEMANDMST SET DEMAND_NAME='",
                    (saveSearchName ?? string.Empty).Replace("'", "''"),
                    "' WHERE SEQ_NO=",
                    savedSearchId,
                    " AND USER_SEQ=",
                    HttpContext.Current.Session["USER_ID"].ToString()
                }));
                jquerypagemethod.getSavedSearchGrid();
                return "SUCCESS";
            }
            return "";
        }
        catch
        {
        }
        return "FAIL";
    }

    /// <summary>
    /// A SeqNo of -1 adds a new saved search with SEQ_NO 0. Any other value is parsed and modifies
    /// that record, and a non-numeric value throws from Convert.ToInt32. A null DEMAND_NAME throws
    /// at Trim. Returns Saved when Submit's result parses to a positive integer, otherwise an empty
    /// string.
    /// </summary>
    [System.Web.Services.WebMethod(EnableSession = true), System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    public static string DemandSave(string SeqNo, string DEMAND_NAME, string FILTER_CRITERIA, string DISPLAY_CRITERIA, string SEARCH_VALUE)
    {
        // Sets the static DataContent.WebConnString from configuration before the DEMAND object is
        // built. Being static, it is shared by every request in the application.
        MainWebsite.DataClass.DataContent.WebConnString = ConfigurationManager.ConnectionStrings["WebConnectionString"].ConnectionString.ToString();
        DEMAND demands = new DEMAND();
        DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        demands.SEQ_NO = ((SeqNo != "-1") ? Convert.ToInt32(SeqNo) : 0);
        demands.TransType = ((SeqNo != "-1") ? DEMAND.TranType.Modify : DEMAND.TranType.Add);
        demands.DEMAND_TYPE = "SAVED";
        demands.COMMENTS = "";
        demands.DEMAND_NAME = DEMAND_NAME.Trim();
        demands.SEARCH_VALUE = SEARCH_VALUE;
        demands.DISPLAY_CRITERIA = DISPLAY_CRITERIA;
        demands.FILTER_CRITERIA = FILTER_CRITERIA;
        demands.USER_SEQ = Utilities.StrToInt(HttpContext.Current.Session["USER_ID"]);
        object obj = demands.Submit();
        // Submit's result must be an integer in text form, or int.Parse throws to the caller.
        if (int.Parse(obj.ToString()) > 0)
        {
            return "Saved";
        }
        return "";
    }

    /// <summary>
    /// A SEQ_NO of 0 returns all of the user's saved searches, and any other value narrows the list
    /// to one record. The result is DatatableToJson output, or an empty string when no user is in
    /// session.
    /// </summary>
    [System.Web.Services.WebMethod(EnableSession = true), System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    public static string GetDemand(string SEQ_NO, string DEMAND_TYPE)
    {
        string result = "";
        if (HttpContext.Current.Session["USER_ID"] != null)
        {
            PribevioSqlDB pribevioSqlDB = new PribevioSqlDB();
            string commandText = "SELECT SEQ_NO,DEMAND_NAME,SEARCH_VALUE,TRANS_DATE,DISPLAY_CRITERIA,FILTER_CRITERIA FROM DEMANDMST WHERE USER_SEQ=" + HttpContext.Current.Session["USER_ID"].ToString();
            if (SEQ_NO != "0")
            {
                long seqNo;
                // A non-numeric SEQ_NO fails TryParse and leaves seqNo at 0, so the query asks for
                // SEQ_NO=0 instead of throwing.
                long.TryParse(SEQ_NO, out seqNo);
                commandText = commandText + " AND SEQ_NO=" + seqNo;
            }
            DataTable dt = pribevioSqlDB.GetData(commandText);
            return DatatableToJson(dt, 0, null);
        }
        return result;
    }

    /// <summary>
    /// Stores the search in session: WhereCon goes into both SEARCH_PARAM and SEARCH_WHERE, and
    /// value into SEARCH_FILTER. For value ViewDetail it calls ModifySessionValue and returns
    /// Success, in mixed case, without logging. Otherwise a signed-in user's search is logged, and
    /// customers also start background work. Any exception returns FAIL, but the session keys
    /// written before it stay set.
    /// </summary>
    [System.Web.Services.WebMethod(EnableSession = true), System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    public static string SetSessionSearch(string WhereCon, string value, string ActiveField)
    {
        try
        {
            HttpContext.Current.Session["SEARCH_PARAM"] = WhereCon;
            HttpContext.Current.Session["SEARCH_WHERE"] = WhereCon;
            HttpContext.Current.Session["SEARCH_FILTER"] = value;
            HttpContext.Current.Session["ACTIVE_FIELD"] = ActiveField;
            if (value == "ViewDetail")
            {
                jquerypagemethod.ModifySessionValue();
                return "Success";
            }
            else if (HttpContext.Current.Session["USER_ID"] != null)
            {
                UserLogInfo ObjLog = new UserLogInfo();
                ObjLog.USER_ID = Convert.ToInt64(HttpContext.Current.Session["USER_ID"].ToString());
                ObjLog.IS_MAIL = false;
                // Removes tag-like text with a lazy <.*?> pattern. For example, Shape:<b>RD</b>
                // becomes Search Stock Shape:RD. A null value makes Regex.Replace throw, which
                // ends in FAIL.
                string searchlog = (WhereCon.Length >= 0) ? ("Search Stock " + System.Text.RegularExpressions.Regex.Replace(value, "<.*?>", string.Empty)) : "Search Stock";
                ObjLog.LOG_DETAIL = searchlog;
                ObjLog.ACTION_TYPE = "SearchRequest";
                // LOG_ID must be in session. If it is missing, ToString throws and the request
                // returns FAIL.
                ObjLog.TOKEN_NO = HttpContext.Current.Session["LOG_ID"].ToString();
                ObjLog.WHERE_CONDI = WhereCon;
                if (HttpContext.Current.Session["CRM_TOKEN"] != null)
                {
                    ObjLog.CRM_TOKEN = HttpContext.Current.Session["CRM_TOKEN"].ToString();
                }
                ObjLog.USER_LOG_INFO(ObjLog);
                // The mail and extra search log run only for CUSTOMER users, and only when the
                // stripped value added text after Search Stock.
                if (Convert.ToString(HttpContext.Current.Session["USER_TYPE"]) == "CUSTOMER" && WhereCon.Length >= 0 && searchlog.Trim() != "Search Stock")
                {
                    // The user id is copied to a local before the thread starts, because
                    // HttpContext.Current is null on the new thread. ObjLog and WhereCon reach the
                    // thread through the closure.
                    string USER_ID = HttpContext.Current.Session["USER_ID"].ToString();
                    new Thread(delegate()
                    {
                        MailContext.SendMailOfSearchToSalesperson(USER_ID, searchlog);
                        ObjLog.SearchLog(USER_ID, WhereCon);
                    })
                    {
                        // A background thread does not keep the process alive. Exceptions inside
                        // it are outside this method's try, so FAIL is never returned for them.
                        IsBackground = true
                    }.Start();
                }
            }
            return "SUCCESS";
        }
        catch (Exception)
        {
            return "FAIL";
        }
    }

    /// <summary>
    /// Reads SEARCH_VALUE, a key SetSessionSearch does not write. Returns an empty string when it
    /// is unset.
    /// </summary>
    [System.Web.Services.WebMethod(EnableSession = true), System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    public static string GetSessionSearch()
    {
        if (HttpContext.Current.Session["SEARCH_VALUE"] != null)
        {
            return HttpContext.Current.Session["SEARCH_VALUE"].ToString();
        }
        return "";
    }

    /// <summary>
    /// Any exception from the query or the JSON conversion is swallowed, and an empty string is
    /// returned.
    /// </summary>
    [System.Web.Services.WebMethod(EnableSession = true), System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    public static string Get_Stones_Before_Action_List(string PacketNos)
    {
        try
        {
            DataTable dt = DataQuery.Get_Auction_List(Convert.ToString(HttpContext.Current.Session["USER_ID"]), PacketNos);
            return jquerypagemethod.DataTableToJSONWithStringBuilder(dt);
        }
        catch (Exception)
        {
        }
        return "";
    }

    /// <summary>
    /// WhereCondi is forwarded unchanged, and ManageStock's result is returned as is.
    /// </summary>
    [System.Web.Services.WebMethod(EnableSession = true), System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    public static string FINALCALCULATION_AUCTION(string WhereCondi)
    {
        string result = ManageStock.FINALCALCULATION_AUCTION(WhereCondi);
        return result;
    }

    /// <summary>
    /// Saves a batch of auction bids. Each bid is stamped with session client and salesman details
    /// and gets a recomputed discount. The packet numbers are logged, and the list goes as XML to
    /// Save_AUCTION. Bids the result marks AUCTION_ALLOWED = 'Y' become an HTML table and an export
    /// file, which are mailed when CHECK_SEND_MAIL returns 0. Returns the four result lists joined
    /// by '|', or Error.
    /// </summary>
    [System.Web.Services.WebMethod(EnableSession = true), System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    public static string SAVE_AUCTION(List<MainWebsite.DataClass.Auction> AUCTIONMASTER, string type)
    {
        try
        {
            string text = string.Empty;
            // These session values are required. A missing one throws before anything is saved,
            // and the outer catch returns Error.
            string value = HttpContext.Current.Session["COMPANY_NAME"].ToString();
            string value2 = HttpContext.Current.Session["DISP_NAME"].ToString();
            string value3 = HttpContext.Current.Session["EMAIL_ID"].ToString();
            string value4 = HttpContext.Current.Session["SALESMAN_EMAIL"].ToString();
            string value5 = HttpContext.Current.Session["SALESMAN_NAME"].ToString();
            string text2 = "";
            string text3 = "";
            DataTable dataTable = new DataTable();
            dataTable.Columns.Add("PACKET_NO", typeof(string));
            dataTable.Columns.Add("AUCTION_DISC", typeof(decimal));
            dataTable.Columns.Add("AUCTION_PRICE_CTS", typeof(decimal));
            dataTable.Columns.Add("AUCTION_VALUE", typeof(decimal));
            foreach (MainWebsite.DataClass.Auction current in AUCTIONMASTER)
            {
                current.SALESMAN_NAME = value5;
                current.SELLER_EMAIL = value4;
                current.CLIENT = value2;
                current.CLIENT_EMAIL = value3;
                current.CLIENT_ID = Convert.ToInt32(HttpContext.Current.Session["USER_ID"].ToString());
                text2 += ((text2 == "") ? current.PACKET_NO : ("," + current.PACKET_NO));
                // The discount is the bid's percentage against RAP, rounded to 2 places. For RAP
                // 5000 and AUCTION_PRICE_CTS 3500: (1 - 0.7) * -100 = -30.00. A zero RAP throws,
                // and the whole call returns Error.
                current.AUCTION_DISC = Math.Round(Convert.ToDecimal((1 - current.AUCTION_PRICE_CTS / current.RAP) * -100m), 2);
                // dataTable collects each bid's pricing columns for ExportAuctionData below.
                dataTable.Rows.Add(new object[]
                {
                    current.PACKET_NO,
                    current.AUCTION_DISC,
                    current.AUCTION_PRICE_CTS,
                    current.AUCTION_VALUE
                });
                // text becomes the comma-separated packet list written as the log detail.
                text += ((text.Length > 0) ? "," : "") + Convert.ToString(current.PACKET_NO);
            }
            UserLogInfo userLogInfo = new UserLogInfo();
            userLogInfo.USER_ID = Convert.ToInt64(HttpContext.Current.Session["USER_ID"].ToString());
            userLogInfo.IS_MAIL = false;
            userLogInfo.LOG_DETAIL = text;
            userLogInfo.ACTION_TYPE = "AUCTION_STONE";
            userLogInfo.TOKEN_NO = HttpContext.Current.Session["LOG_ID"].ToString();
            userLogInfo.USER_LOG_INFO(userLogInfo);
            // The serialized list's root element is replaced by DocumentElement, keeping one inner
            // element per bid, before the XML is passed to Save_AUCTION.
            XmlDocument xmlDocument = jquerypagemethod.ConvertToXml(AUCTIONMASTER);
            string xml = "<DocumentElement>" + xmlDocument.DocumentElement.InnerXml + "</DocumentElement>";
            DataTable dataTable2 = DataQuery.Save_AUCTION(xml);
            string result;
            if (dataTable2 != null && dataTable2.Rows.Count > 0)
            {
                DataTable allowBid;
                StringBuilder stringBuilder = new StringBuilder();
                allowBid = null;
                // Only allowed rows reach the mail. When there are none, no table, export file or
                // mail is produced, but the result lists are still returned.
                DataRow[] array = dataTable2.Select("AUCTION_ALLOWED = 'Y'");
                if (array.Length > 0)
                {
                    allowBid = array.CopyToDataTable<DataRow>();
                    // The threshold counts submitted bids, not allowed rows. More than 25 get a
                    // fixed 450px scrolling box, and smaller batches size to their content.
                    if (AUCTIONMASTER.Count > 25)
                    {
                        stringBuilder.Append("<div style ='overflow:auto;width:800px;height:450px;float:left'><br/>");
                    }
                    else
                    {
                        stringBuilder.Append("<div style ='overflow:auto;width:800px;height:auto;float:left'><br/>");
                    }
                    stringBuilder.Append("<table frame='border' rules='all' style='border:solid 1px;width:100%;font-family: Verdana;font-size: 13px;'>");
                    string[] array2 = "Packet No,DNA,Shape,Col,Carat,Clarity,Cut,Pol,Sym,Fls,Rap.($),Disc %,Price/ct,Auction Disc %,Auction Price/ct,Auction Value,Date,Auction expiry".Split(new char[]
                    {
                        ','
                    });
                    stringBuilder.Append("<tr>");
                    for (int i = 0; i < array2.Length; i++)
                    {
                        stringBuilder.Append("<td align='center' valign='middle' style='border:solid 1px'>" + array2[i].ToString() + "</td>");
                    }
                    stringBuilder.Append("</tr>");
                    for (int j = 0; j < allowBid.Rows.Count; j++)
                    {
                        // text3 collects allowed packet numbers, each wrapped in doubled single
                        // quotes, for example ''A1'',''B2''. This is the form ExportAuctionData
                        // receives.
                        text3 += ((text3 == "") ? ("''" + allowBid.Rows[j]["PACKET_NO"].ToString() + "''") : (",''" + allowBid.Rows[j]["PACKET_NO"].ToString() + "''"));
                        // The matching submitted bid supplies the display values. A packet the
                        // procedure returns but the client did not submit leaves auction null,
                        // throws, and the call returns Error.
                        MainWebsite.DataClass.Auction auction = AUCTIONMASTER.Find((MainWebsite.DataClass.Auction u) => u.PACKET_NO == allowBid.Rows[j]["PACKET_NO"].ToString());
                        // Both times are formatted day-first on a 12-hour clock with AM/PM.
                        string text4 = Convert.ToDateTime(allowBid.Rows[j]["AUCTION_DATE"]).ToString("dd/MM/yyyy hh:mm tt");
                        string text5 = Convert.ToDateTime(allowBid.Rows[j]["AUCTION_END_TIME"]).ToString("dd/MM/yyyy hh:mm tt");
                        stringBuilder.Append("<tr>");
                        stringBuilder.Append("<td align='center' valign ='middle' style='border:solid 1px'>" + auction.PACKET_NO + "</td>");
                        // The packet number is trimmed before it goes into the link's query
                        // string, while the first cell shows it untrimmed.
                        string arg = auction.PACKET_NO.ToString().Trim();
                        string text6 = "http://www.stone-viewer.example/DiamondView.aspx?pid=" + arg;
                        stringBuilder.Append("<td align='center' valign ='middle' style='border:solid 1px'><a href='" + text6 + "' target='_blank'>DNA</a></td>");
                        stringBuilder.Append("<td align='center' valign ='middle' style='border:solid 1px'>" + auction.SHAPE + "</td>");
                        stringBuilder.Append("<td align='center' valign ='middle' style='border:solid 1px'>" + auction.CTS + "</td>");
                        stringBuilder.Append("<td align='center' valign ='middle' style='border:solid 1px'>" + auction.COLOR + "</td>");
                        stringBuilder.Append("<td align='center' valign ='middle' style='border:solid 1px'>" + auction.CLARITY + "</td>");
                        stringBuilder.Append("<td align='center' valign ='middle' style='border:solid 1px'>" + auction.CUT + "</td>");
                        stringBuilder.Append("<td align='center' valign ='middle' style='border:solid 1px'>" + auction.POLISH + "</td>");
                        stringBuilder.Append("<td align='center' valign ='middle' style='border:solid 1px'>" + auction.SYM + "</td>");
                        stringBuilder.Append("<td align='center' valign ='middle' style='border:solid 1px'>" + auction.FLS + "</td>");
                        stringBuilder.Append("<td align='center' valign ='middle' style='border:solid 1px'>" + auction.RAP.ToString() + "</td>");
                        stringBuilder.Append("<td align='center' valign ='middle' style='border:solid 1px'>" + auction.DISC.ToString() + "</td>");
                        stringBuilder.Append("<td align='center' valign ='middle' style='border:solid 1px'>" + auction.PRICE_CTS.ToString() + "</td>");
                        stringBuilder.Append("<td align='center' valign ='middle' style='border:solid 1px'>" + auction.AUCTION_DISC.ToString() + "</td>");
                        stringBuilder.Append("<td align='center' valign ='middle' style='border:solid 1px'>" + auction.AUCTION_PRICE_CTS.ToString() + "</td>");
                        stringBuilder.Append("<td align='center' valign ='middle' style='border:solid 1px'>" + auction.AUCTION_VALUE.ToString() + "</td>");
                        stringBuilder.Append("<td align='center' valign ='middle' style='border:solid 1px'>" + text4 + "</td>");
                        stringBuilder.Append("<td align='center' valign ='middle' style='border:solid 1px'>" + text5 + "</td>");
                        stringBuilder.Append("</tr>");
                    }
                    stringBuilder.Append("</table>");
                    stringBuilder.Append("</div>");
                    // The returned value is treated as a file path: it is handed to the mail call
                    // and deleted afterwards.
                    string text7 = DataQuery.ExportAuctionData(text3, dataTable, HttpContext.Current.Session["USER_ID"].ToString());
                    string value6 = JqueryPageMethod.CHECK_SEND_MAIL(HttpContext.Current.Session["LOG_ID"].ToString(), "");
                    // Mail is sent only when CHECK_SEND_MAIL returns the string 0 for this
                    // session's LOG_ID. The export file is deleted either way.
                    if (value6 == "0")
                    {
                        MailContext.AuctionMainContent("", "Customer", type, "", value2, "", value, value3, text7, stringBuilder.ToString());
                    }
                    // Delete failures are ignored, so a locked or missing file cannot turn a
                    // completed save into Error.
                    try
                    {
                        if (File.Exists(text7))
                        {
                            File.Delete(text7);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                // The first row of the save result carries the four lists, joined by '|' in fixed
                // order: success, expiry, error, below price.
                result = dataTable2.Rows[0]["SUCCESS_LIST"].ToString() + "|" + dataTable2.Rows[0]["EXPIRY_LIST"].ToString() + "|" + dataTable2.Rows[0]["ERROR_LIST"].ToString() + "|" + dataTable2.Rows[0]["BELOW_PRICE_LIST"].ToString();
            }
            else
            {
                result = "Error";
            }
            return result;
        }
        catch (Exception)
        {
        }
        return "Error";
    }

    /// <summary>
    /// Serializes any object with an XmlSerializer built for its runtime type, so a null argument
    /// throws at GetType. Serialize leaves the stream at its end, and Load reads from the current
    /// position, so the stream must be rewound to 0 or Load fails on empty input.
    /// </summary>
    public static XmlDocument ConvertToXml(object list)
    {
        XmlDocument xmlDocument = new XmlDocument();
        XmlSerializer xmlSerializer = new XmlSerializer(list.GetType());
        XmlDocument result;
        using (MemoryStream memoryStream = new MemoryStream())
        {
            xmlSerializer.Serialize(memoryStream, list);
            memoryStream.Position = 0L;
            xmlDocument.Load(memoryStream);
            result = xmlDocument;
        }
        return result;
    }
}
