/*
 * Serves the site's page-level AJAX calls through static helpers. Each method reads the ASP.NET
 * session or request, runs SQL text or a stored procedure through PribevioSqlDB (or SoftSqlDb),
 * and returns a string the browser parses. That string is usually JSON, a comma list, a '$' or '|'
 * joined record, or a status word such as REDIRECT, NO_RECORD, SUCCESS or FAIL. Two serializers
 * carry most results: GetJSONString fills a per-row template keyed by captions, and
 * DatatableToJson emits row arrays plus column names. Column layouts are cached in session keys
 * GridColumnDT and NcColumnDT, and getcolumn mirrors them into the ColumnCaption and
 * RealColumnName cookies. Session USER_ID is the shared precondition; most methods return REDIRECT
 * or fall into their catch when it is absent.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Net;
using System.Web.Script.Serialization;
using System.Web;
using System.IO;
using MainWebsite.WebLib;
using MainWebsite.Entity;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System.Net.Http;
using System.Net.Http.Headers;
using MainWebsite.AlveLia;

namespace MainWebsite
{
    /// <summary>
    /// Holds only static members and no fields, so every call stands alone. State between calls
    /// lives in HttpContext.Current.Session, in response cookies and in files written on disk.
    /// </summary>
    public class JqueryPageMethod
    {
        /// <summary>
        /// Serializes Dt as {"dt" : [ {...}, ... ]}, with one object per row keyed by column
        /// caption. Captions come from Dt itself when ColumnCaption is null, or else from the
        /// CAPTION column of ColumnCaption. It builds one template of key : placeholder pairs,
        /// copies it for each row, and swaps each placeholder for the JavaScript-encoded cell text.
        /// Every value becomes a JSON string, so numbers and dates arrive quoted. Any exception is
        /// caught and its message returned in place of JSON, so callers must be ready for plain
        /// text.
        /// </summary>
        public static string GetJSONString(DataTable Dt,DataTable ColumnCaption)
        {
            // Sized to Dt's column count. In the ColumnCaption branch, a caption table with more
            // rows than Dt has columns overruns this array, and the method then returns the
            // exception message.
            string[] StrDc = new string[Dt.Columns.Count];
            // Holds the comma-separated key : placeholder template that all rows share; it is
            // built once and copied per row.
            string HeaderKa = string.Empty;
            StringBuilder Sb = new StringBuilder();
            try
            {
                // Renaming sets the top-level JSON key to dt. The caller's table is renamed too,
                // because Dt refers to the same DataTable object.
                Dt.TableName = "dt";
                if (ColumnCaption == null)
                {
                    for (int i = 0; i < Dt.Columns.Count; i++)
                    {
                        StrDc[i] = Dt.Columns[i].Caption;
                        // Each placeholder is caption, then column index, then the ¾ marker. For
                        // columns CTS and COLOR the template reads "CTS" : "CTS0¾","COLOR" :
                        // "COLOR1¾",. The index suffix keeps two columns with the same caption
                        // apart, and the marker keeps the placeholder from matching ordinary text.
                        HeaderKa = HeaderKa + "\"" + StrDc[i] + "\" : \"" + StrDc[i] + i.ToString() + "¾\",";
                    }
                }
                else
                {
                    for (int i = 0; i < ColumnCaption.Rows.Count; i++)
                    {
                        // Caption row i names Dt column i. ColumnCaption must therefore list
                        // captions in the same order as Dt's columns, with at least as many rows,
                        // because the replacement loop below indexes it by column position.
                        StrDc[i] = ColumnCaption.Rows[i]["CAPTION"].ToString();
                        HeaderKa = HeaderKa + "\"" + StrDc[i] + "\" : \"" + StrDc[i] + i.ToString() + "¾\",";
                    }
                }
               
                // Drops the trailing comma. With zero columns or zero caption rows the template is
                // empty, Substring gets length -1 and throws, and the caller receives the
                // exception message.
                HeaderKa = HeaderKa.Substring(0, HeaderKa.Length - 1);
                // Opens the outer object using the table name set above; the array is closed after
                // the row loop.
                Sb.Append("{\"" + Dt.TableName + "\" : [");
                for (int i = 0; i < Dt.Rows.Count; i++)
                {
                    // Each row starts from a fresh copy of the template, so replacements made for
                    // one row never carry into the next.
                    string TempRow = HeaderKa;
                    Sb.Append("{");                    
                    for (int j = 0; j < Dt.Columns.Count; j++)
                    {
                        string ColName = Dt.Columns[j].ColumnName.ToString();
                        if (ColumnCaption != null)
                        {
                            // Swaps the placeholder caption+j+¾ for the encoded cell. For the
                            // template above and a row holding 1.01 and D, this gives "CTS" :
                            // "1.01","COLOR" : "D". JavaScriptStringEncode escapes quotes and
                            // backslashes so the value stays inside its JSON string.
                            TempRow = TempRow.Replace(ColumnCaption.Rows[j]["CAPTION"].ToString() + j.ToString() + "¾", HttpUtility.JavaScriptStringEncode(Dt.Rows[i][j].ToString()));
                        }
                        else
                        {
                            // The template was built from Caption, but this match uses the
                            // column's string form, which is its ColumnName unless an expression
                            // is set. The two agree only while Caption keeps its default, the
                            // column name; a changed Caption no longer matches here.
                            TempRow = TempRow.Replace(Dt.Columns[j] + j.ToString() + "¾", HttpUtility.JavaScriptStringEncode(Dt.Rows[i][j].ToString()));
                        }
                    }
                    // A comma follows every row object; the comma after the last row is removed
                    // below.
                    Sb.Append(TempRow + "},");
                }

                // Strips the trailing comma only when at least one row was written, so an empty
                // table gives {"dt" : []}.
                if (Dt.Rows.Count > 0)
                    Sb = new StringBuilder(Sb.ToString().Substring(0, Sb.ToString().Length - 1));
                Sb.Append("]}");
                return Sb.ToString();
            }
            catch (Exception Ex)
            {
                // Returns the message text instead of throwing, so a failed conversion reaches the
                // browser as a non-JSON string.
                return Ex.Message;
            }
            finally
            {
                // Clearing these locals and parameters only drops this method's own references.
                // The caller's tables are untouched, and the return value was already computed.
                StrDc = null;
                HeaderKa = null;
                Dt = null;
                ColumnCaption = null;
                Sb = null;
            }
        }
        /// <summary>
        /// Serializes objDT as an object with rowList (each row as a list of cell strings in column
        /// order) and colNameList (the column names). It also sets totalCount and recordCount, both
        /// to count, and passes captionArray through unchanged. A null or empty table gives the
        /// literal NO_RECORD instead of JSON, and an exception gives its message, so callers must
        /// test for those strings before parsing.
        /// </summary>
        public static string DatatableToJson(DataTable objDT, int count = 0, string[] captionArray = null)
        {
            string returnResult = string.Empty;
            try
            {
                if (objDT != null && objDT.Rows.Count > 0)
                {
                    // Column order here fixes the order of cells in every row list, so
                    // colNameList[i] names cell i of each row.
                    var columnNames = objDT.Columns.Cast<DataColumn>().Select(x => x.ColumnName).ToArray();
                    var rows = objDT.Rows.Cast<DataRow>().ToList();
                    var rowList = new List<List<string>>();
                    foreach (DataRow row in rows)
                    {
                        var columnList = new List<string>();
                        for (int i = 0; i < columnNames.Length; i++)
                        {
                            // Cells go through ToString, so DBNull becomes an empty string and
                            // numbers are formatted in the server's current culture.
                            columnList.Add(row[columnNames[i].ToString()].ToString());
                        }
                        rowList.Add(columnList);
                    }
                    // totalCount and recordCount both carry the supplied count. Callers that pass
                    // 0 get 0 in both even when rowList has rows.
                    var obj = new { rowList = rowList, colNameList = columnNames, totalCount = count, recordCount = count, captionArray = captionArray };
                    JavaScriptSerializer js = new JavaScriptSerializer();
                    // Raises the serializer's length cap above its default, so large tables do not
                    // fail with a length error during Serialize.
                    js.MaxJsonLength = int.MaxValue;               
                    returnResult = js.Serialize(obj);
                    obj = null;
                    columnNames = null;
                    rowList = null;
                }
                else
                {
                    // Sentinel string the client checks for instead of parsing an empty result.
                    returnResult = "NO_RECORD";
                }
                return returnResult;
            }
            catch (Exception Ex)
            {
                return Ex.Message;
            }
            finally
            {
                returnResult = null;
                objDT = null;
                captionArray = null;
            }
        }
        /// <summary>
        /// Returns, as DatatableToJson output, the HOLD_MINUTE categories whose numeric CATEGORY
        /// does not exceed the session user's HOLD_DURATION, ordered by ORDER_NO. For HOLD_DURATION
        /// 30 and categories 15, 30 and 60, the first two come back. ISNULL turns a missing
        /// category or duration into 0, so a user with no duration sees only categories of 0 or
        /// less. A missing session user, a non-numeric category or a failed query ends in the
        /// catch, which returns the exception message.
        /// </summary>
        public static string getHoldMinutes(string WebsiteName)
        {
            try
            {
                PribevioSqlDB oDB = new PribevioSqlDB();
                DataTable dtSearch = new DataTable();
                DataTable dt = oDB.GetData("SELECT CATEGORY,DESCRIPTION FROM CATEGORY_MAS WHERE TYPE = 'HOLD_MINUTE' AND CAST(ISNULL(CATEGORY,'0') AS INT) <= (SELECT CAST(ISNULL(HOLD_DURATION,'0') AS INT) FROM USER_MAS WHERE USER_ID =" + HttpContext.Current.Session["USER_ID"].ToString() + ") ORDER BY ORDER_NO");
                // Passing the row count as count makes totalCount and recordCount equal the number
                // of rows; an empty result gives NO_RECORD.
                return DatatableToJson(dt, dt.Rows.Count, null);
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        /// <summary>
        /// Returns, as DatatableToJson output, the HOLD categories named in the session user's
        /// comma-separated HOLD_TYPE value, with VALUE_1 cast to an integer and aliased as
        /// ORDER_NO. If HOLD_TYPE is H1,H2, SPLIT yields the two items and only categories H1 and
        /// H2 match. The query has no ORDER BY, so rows arrive in whatever order the database
        /// returns. Errors, including a missing session user, come back as the exception message.
        /// </summary>
        public static string getHoldType(string WebsiteName)
        {
            try
            {
                PribevioSqlDB oDB = new PribevioSqlDB();
                DataTable dtSearch = new DataTable();
                DataTable dt = oDB.GetData("SELECT CATEGORY,DESCRIPTION,CAST(VALUE_1 AS INT) AS ORDER_NO FROM CATEGORY_MAS WHERE TYPE = 'HOLD' AND CATEGORY IN (SELECT ITEM FROM SPLIT((SELECT HOLD_TYPE FROM USER_MAS WHERE USER_ID = " + HttpContext.Current.Session["USER_ID"].ToString() + "),','))");
                return DatatableToJson(dt, dt.Rows.Count, null);
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }     

        /// <summary>
        /// Builds the grid's column list for the current page and user, and returns the
        /// comma-joined captions through getcolumn. It takes the page code from the request or
        /// session, maps it to a settings page name, and loads the user's or visitor's column
        /// settings. It then removes or appends columns by role and feature, caches the final table
        /// in session GridColumnDT, and writes the caption cookies. It returns REDIRECT when no
        /// user is in session and the exception message on any failure.
        /// </summary>
        public static string GetColumnSetting()
        {
            MainCommonCls Corecls = new MainCommonCls();
            HttpContext ctx = HttpContext.Current;
            Column_SettingEntity oColSetting = new Column_SettingEntity();
            string FormName = string.Empty;
            string PageName = string.Empty;
            DataTable dt = new DataTable();
            try
            {
                // A FORM_NAME in the request wins and is stored in session, so later calls without
                // it reuse the same page. With neither source, FormName stays empty and maps to
                // the empty page name.
                if (ctx.Request["FORM_NAME"] != null)
                {
                    FormName = ctx.Request["FORM_NAME"].ToString().ToUpper();
                    // Stored upper-cased, so later reads compare against the same form as the
                    // mapping below.
                    HttpContext.Current.Session["PAGENAME"] = FormName;
                }
                else
                {
                    if (HttpContext.Current.Session["PAGENAME"] != null)
                    {
                        FormName = HttpContext.Current.Session["PAGENAME"].ToString().ToUpper();
                    }
                }
                // Short form codes map to the page names used in the column settings. Q and QC
                // share QUOT_LIST, and any unknown code gives an empty page name, which is passed
                // on as is.
                if (FormName == "U")
                {
                    PageName = "UPCOMMING";
                }
                else if (FormName == "Q" || FormName == "QC")
                {
                    PageName = "QUOT_LIST";
                }
                else if (FormName == "B")
                {
                    PageName = "BID_LIST";
                }
                else if (FormName == "P")
                {
                    PageName = "BUY_LIST";
                }
                else if (FormName == "C")
                {
                    PageName = "CONFIRM_LIST";
                }
                else if (FormName == "I")
                {
                    PageName = "INTIMATION";
                }
                else if (FormName == "W")
                {
                    PageName = "WATCH_LIST";
                }
                else if (FormName == "CART")
                {
                    PageName = "CART_LIST";
                }
                else if (FormName == "OS")
                {
                    PageName = "ORDER_LIST";
                }
                else if (FormName == "ON")
                {
                    PageName = "OFFICE_VIEW";
                }
                else if (FormName == "H")
                {
                    PageName = "HOLD_LIST";
                }
                else
                {
                    PageName = "";
                }

                // The per-page cookie is set only when the browser did not send one, so an
                // existing choice is kept. It starts at 10 and is then replaced by the user's
                // stored per-page count for non-mobile requests.
                if (HttpContext.Current.Request.Cookies["PER_PAGE_RECORD"] == null)
                {
                    HttpContext.Current.Response.Cookies["PER_PAGE_RECORD"].Value = "10";

                    // The comparison is case-sensitive; only the exact text True skips the stored
                    // lookup and leaves the value at 10.
                    if (ctx.Request["IsMobile"] != "True")
                    {
                        HttpContext.Current.Response.Cookies["PER_PAGE_RECORD"].Value = Convert.ToString(oColSetting.GetPerPageRecord("  AND B.USER_ID='" + HttpContext.Current.Session["USER_ID"].ToString() + "'"));
                    }
                }

                if (HttpContext.Current.Session["USER_ID"] != null)
                {
                    string UserId = HttpContext.Current.Session["USER_ID"].ToString();
                    // A visitor id, when present, replaces the user id, so the column settings
                    // come from the visitor account.
                    if (HttpContext.Current.Session["VISITOR_ID"] != null)
                    {
                        UserId = HttpContext.Current.Session["VISITOR_ID"].ToString();
                    }
                    // Settings are looked up by the chosen user or visitor id and the mapped page
                    // name; an empty page name is passed as is.
                    dt = Corecls.GetColumnSettings(UserId, PageName);

                    // Reduces the table to distinct COLUMN_NAME, CAPTION pairs, dropping duplicate
                    // settings rows and every other column. Keeping exactly these two columns is
                    // what lets the Rows.Add calls below pass two values.
                    dt = dt.DefaultView.ToTable(true, "COLUMN_NAME,CAPTION".Split(','));

                    // list mirrors dt in row order. The two must change together, because the Note
                    // removal below uses an index taken from list to delete the matching dt row.
                    var list = dt.Rows.Cast<DataRow>().Select(row => row["COLUMN_NAME"].ToString()).ToArray();

                    if (HttpContext.Current.Session["USER_TYPE"] != null)
                    {
                        // Only ADMIN and SUPER_ADMIN lose the Note column; every other user type
                        // keeps it.
                        if (HttpContext.Current.Session["USER_TYPE"].ToString() == "ADMIN" || HttpContext.Current.Session["USER_TYPE"].ToString() == "SUPER_ADMIN")
                        {
                            if (Array.IndexOf(list, "Note") != -1)
                            {
                                int RowNo = Array.IndexOf(list, "Note");
                                // Removes the entry at RowNo from list, so later checks on list
                                // see the same columns as dt.
                                list = list.Where((val, idx) => idx != RowNo).ToArray();
                                // Delete acts on the dt row at the same index. The match holds
                                // only because list was built from dt in row order.
                                dt.Rows[RowNo].Delete();
                            }
                        }
                    }

                    // Image and video columns appended when the user has REAL_IMAGE, each added
                    // with its own name as caption. This list has two more entries than the one
                    // used for non-certified stock.
                    string defaultimages = "PLOTTING_IMAGE,HEART_IMAGE,ARROW_IMAGE,ASST_SCOPE_IMAGE,CERTI_IMAGE,VIDEO_PATH,B2C_IMAGE,B2C_VIDEO";

                    // The test runs on the joined string, so any column name that contains
                    // REAL_IMAGE as a substring also brings in the extra image columns.
                    if (string.Join(",", list).Contains("REAL_IMAGE"))
                    {
                        var str = defaultimages.Split(',');

                        for (int i = 0; i < str.Length; i++)
                        {
                            dt.Rows.Add(str[i].ToString(), str[i].ToString());
                        }
                    }

                    // LOCATION is added only when the settings lack it, so it appears in the grid
                    // exactly once.
                    if (!list.Contains("LOCATION"))
                    {
                        dt.Rows.Add("LOCATION", "LOCATION");
                    }

                    // These columns are always appended after the user's own columns, so the
                    // caption and column cookies end with them in this order. A user whose
                    // settings already include one of them will have it twice.
                    dt.Rows.Add("STONE_STATUS", "STONE_STATUS");
                    dt.Rows.Add("IS_NEW", "IS_NEW");
                    dt.Rows.Add("CERTI_LINK", "CERTI_LINK");
                    dt.Rows.Add("HIDE_CTS", "HIDE_CTS");
                    dt.Rows.Add("HIDE_VALUE", "HIDE_VALUE");
                    dt.Rows.Add("HIDE_NET_VALUE", "HIDE_NET_VALUE");
                    dt.Rows.Add("HIDE_DISC", "HIDE_DISC");

                    // PAIR_PACKET_NO is added only when the stored search parameters mention it,
                    // so that column exists only for such searches.
                    if (HttpContext.Current.Session["SEARCH_PARAM"] != null && Convert.ToString(HttpContext.Current.Session["SEARCH_PARAM"]).Contains("PAIR_PACKET_NO"))
                    {
                        dt.Rows.Add("PAIR_PACKET_NO", "PAIR_PACKET_NO");
                    }

                    // Cached so later requests in this session can reuse the final column layout
                    // without rebuilding it.
                    HttpContext.Current.Session["GridColumnDT"] = dt;

                    return getcolumn(dt);
                }
                else
                {
                    // Signals to the client that the session has no user.
                    return "REDIRECT";
                }
            }
            catch (Exception Ex)
            {
                return Ex.Message;
            }
            finally
            {
                Corecls = null;
                ctx = null;
                oColSetting = null;
                PageName = null;
                FormName = null;
                dt = null;
            }
        }
        /// <summary>
        /// Writes the table's captions and column names to the ColumnCaption and RealColumnName
        /// cookies, both comma-joined in row order, and returns the caption list. For rows (CTS,
        /// Carat) and (COLOR, Colour), the cookies hold Carat,Colour and CTS,COLOR, and the return
        /// value is Carat,Colour. Position i in one cookie matches position i in the other, so
        /// captions and names must not contain commas. For non-visitors it also requires session
        /// GROUP_ID, returning REDIRECT without it, and it may set a FilterType cookie.
        /// </summary>
        public static string getcolumn(DataTable dt)
        {
            if (HttpContext.Current.Session["VISITOR_ID"] == null)
            {
                // Checked before any query, because a session without GROUP_ID has no group to
                // fall back to.
                if (HttpContext.Current.Session["GROUP_ID"] == null) return "REDIRECT";
                var list = dt.Rows.Cast<DataRow>().Select(row => row["COLUMN_NAME"].ToString()).ToArray();
                PribevioSqlDB odb = new PribevioSqlDB();
                // Filter types come from the user's own COLUMN_SETTING rows shown in the master
                // grid, excluding POINTER, ordered by SORT_ORDER_MAS.
                string sqlstr = "SELECT FILTER_TYPE,COLUMN_NAME FROM TYPE_MAS AS T INNER JOIN COLUMN_SETTING AS C ON T.PARAMETER = C.COLUMN_NAME WHERE  " + Environment.NewLine +
                              " C.USER_ID = " + HttpContext.Current.Session["USER_ID"].ToString() + " AND C.SHOW_IN_MAST = 1 AND T.PARAMETER <> 'POINTER' ORDER BY C.SORT_ORDER_MAS";

                DataTable dtFilterType = odb.GetData(sqlstr);
                // When the user has no such rows, the same query is repeated against the group's
                // settings.
                if (dtFilterType == null || dtFilterType.Rows.Count == 0)
                {
                    sqlstr = "SELECT FILTER_TYPE,COLUMN_NAME FROM TYPE_MAS AS T INNER JOIN COLUMN_SETTING AS C ON T.PARAMETER = C.COLUMN_NAME WHERE  " + Environment.NewLine +
                             " C.GROUP_ID =  " + HttpContext.Current.Session["GROUP_ID"].ToString() + " AND C.SHOW_IN_MAST = 1 AND T.PARAMETER <> 'POINTER' ORDER BY C.SORT_ORDER_MAS";
                    dtFilterType = odb.GetData(sqlstr);

                    // The FilterType cookie is written only in this group fallback, comma-joined
                    // in the query's sort order. When the user has personal rows, no FilterType
                    // cookie is written here.
                    if (dtFilterType != null && dtFilterType.Rows.Count > 0)
                    {
                        string[] StrArray = dtFilterType.Rows.Cast<DataRow>().Select(row => row["FILTER_TYPE"].ToString()).ToArray();
                        HttpCookie FilterType = new HttpCookie("FilterType", string.Join(",", StrArray));
                        HttpContext.Current.Response.Cookies.Add(FilterType);
                    }

                }
            }


            // Captions are taken in dt row order. For GetColumnSetting this means the user's
            // columns come first and the appended system columns last.
            var StrDc = dt.Rows.Cast<DataRow>().Select(row => row["CAPTION"].ToString()).ToArray();
            HttpCookie ColumnCaption = new HttpCookie("ColumnCaption", string.Join(",", StrDc));
            HttpContext.Current.Response.Cookies.Add(ColumnCaption);

           

            // Real column names in the same row order as the captions, so a caption position maps
            // to its column name at the same position.
            var StrDcReal = dt.Rows.Cast<DataRow>().Select(row => row["COLUMN_NAME"].ToString()).ToArray();
            HttpCookie RealcolumnName = new HttpCookie("RealColumnName", string.Join(",", StrDcReal));
            HttpContext.Current.Response.Cookies.Add(RealcolumnName);
            // Clearing dt only drops this method's reference; the table cached in session is
            // unaffected.
            dt = null;


            StrDcReal = null;
            // Returns the same caption string that was written to the cookie.
            return string.Join(",", StrDc);
        }
        /// <summary>
        /// Runs SP_GETJSON_IMAGEVALUE for the user and packet and returns four strings in the order
        /// A, C, D, B. A, B and C are the first three cells of the first row of the first table,
        /// and D is the first cell of the second table's first row. If table 0 row 0 holds x, y, z
        /// and table 1 row 0 holds w, the list is x, z, w, y. Unless exactly two tables come back,
        /// all four are empty strings. Either table being empty throws, since nothing here catches.
        /// </summary>
        public static List<string> GetExpandDetail(string UserId, string SrNo)
        {

            PribevioSqlDB odb = new PribevioSqlDB();
            // UserId is placed without quotes, so it must be numeric text; SrNo is quoted with its
            // single quotes doubled.
            DataSet dsResult = odb.GetDataset("SP_GETJSON_IMAGEVALUE " + UserId + ",'" + EscapeSql(SrNo) + "'");
            List<string> ExpandDetail = new List<string>();
            string A = "";
            string B = "";
            string C = "";
            string D = "";
            if (dsResult != null && dsResult.Tables.Count == 2)
            {
                // Reads cells 0, 1 and 2 of row 0 of table 0, so table 0 needs at least one row
                // and three columns.
                A = Convert.ToString(dsResult.Tables[0].Rows[0][0]);
                B = Convert.ToString(dsResult.Tables[0].Rows[0][1]);
                C = Convert.ToString(dsResult.Tables[0].Rows[0][2]);
                D = Convert.ToString(dsResult.Tables[1].Rows[0][0]);
            }
            // The list order differs from the variable order: callers read index 1 as the third
            // cell and index 3 as the second.
            ExpandDetail = new List<string>() { A, C, D, B };

            return ExpandDetail;
        }
        /// <summary>
        /// Builds print data for a comma list of packet numbers. It reads the user's PRINT_LIST
        /// column settings, drops columns that are not printed, and selects the remaining formatted
        /// columns from STOCK for those packets, using the session's sort clause. It returns JSON
        /// with rowList and colNameList (the captions), with LASER_INSCRIPTION reduced to Y or N.
        /// It returns REDIRECT without a session user and the exception message on any failure.
        /// </summary>
        public static string PrintRecord(string id, string websitename)
        {
            if (HttpContext.Current.Session["USER_ID"] == null)
            {
                return "REDIRECT";
            }
            MainCommonCls cls = new MainCommonCls();
            PribevioSqlDB odb = new PribevioSqlDB();
            DataTable cadt = new DataTable();
            DataTable dt = new DataTable();
            string selectstr = string.Empty;
            string stockdate=string.Empty;
            Column_SettingEntity oColsetting = new Column_SettingEntity();
  
            try
            {
                string UserId = HttpContext.Current.Session["USER_ID"].ToString();
                cadt = cls.GetColumnSettings(UserId, "PRINT_LIST");
                // strarray holds column names in the same order as the cadt rows. Each removal
                // below must delete the row at the same index and the list entry together, so that
                // the two stay aligned.
                List<string> strarray = cadt.Rows.Cast<DataRow>().Select(row => row["COLUMN_NAME"].ToString()).ToList();

                if (strarray.Contains("COL_CURRE_NET_RATE"))
                {
                    // If the row was loaded unchanged, Delete only marks it. The AcceptChanges
                    // that follows removes marked rows, so the next IndexOf again points at the
                    // matching cadt row and the captions read later exclude the removed column.
                    cadt.Rows[strarray.IndexOf("COL_CURRE_NET_RATE")].Delete();
                    strarray.Remove("COL_CURRE_NET_RATE");
                    cadt.Dispose();
                    cadt.AcceptChanges();
                }

                if (strarray.Contains("COL_CURRE_NET_VALUE"))
                {
                    cadt.Rows[strarray.IndexOf("COL_CURRE_NET_VALUE")].Delete();
                    strarray.Remove("COL_CURRE_NET_VALUE");
                    cadt.Dispose();
                    cadt.AcceptChanges();
                }


                if (strarray.Contains("REAL_IMAGE"))
                {
                    cadt.Rows[strarray.IndexOf("REAL_IMAGE")].Delete();
                    strarray.Remove("REAL_IMAGE");
                    cadt.Dispose();
                    cadt.AcceptChanges();
                }

                if (strarray.Contains("Note"))
                {
                    cadt.Rows[strarray.IndexOf("Note")].Delete();
                    strarray.Remove("Note");
                    cadt.Dispose();
                    cadt.AcceptChanges();
                }

                if (strarray.Contains("TIME"))
                {
                    cadt.Rows[strarray.IndexOf("TIME")].Delete();
                    strarray.Remove("TIME");
                    cadt.Dispose();
                    cadt.AcceptChanges();
                }

                if (strarray.Contains("TRANS_DATE"))
                {
                    cadt.Rows[strarray.IndexOf("TRANS_DATE")].Delete();
                    strarray.Remove("TRANS_DATE");
                    cadt.Dispose();
                    cadt.AcceptChanges();
                }
                if (strarray.Contains("IMAGE_3D"))
                {
                    cadt.Rows[strarray.IndexOf("IMAGE_3D")].Delete();
                    strarray.Remove("IMAGE_3D");
                    cadt.Dispose();
                    cadt.AcceptChanges();
                }

                // Captions are read after all removals, so cptionarray has the same length and
                // order as strarray.
                var cptionarray = cadt.Rows.Cast<DataRow>().Select(row => row["CAPTION"].ToString()).ToList();

                string strPacketSelection = string.Join(",", strarray);
                string strCaptionSelection = string.Join(",", cptionarray);
                string[] strArray = strPacketSelection.Split(',');
                for (int i = 0; i < strarray.Count; i++)
                {
                    // GetFormatString supplies the select expression for each column. Rows are
                    // later read by the plain column name, so each expression must produce a
                    // column with that name.
                    selectstr = selectstr + odb.GetFormatString(strarray[i],UserId) + ",";
                }
                // Removes the trailing comma. If every column was removed, selectstr is empty,
                // Substring throws, and the catch returns the message.
                selectstr = selectstr.Substring(0, selectstr.Length - 1);
                string packetsno = "";
                string[] specialarray = id.Split(',');
                for (int i = 0; i < specialarray.Length; i++)
                {
                    // Each packet number is quoted with its single quotes doubled, so id P1,P2
                    // becomes 'P1','P2' for the IN list. An empty id gives a single '' entry.
                    packetsno = packetsno + "'" + EscapeSql(specialarray[i]) + "',";
                }
                packetsno = packetsno.Substring(0, packetsno.Length - 1);
                // The sort clause is cached in session on first use, so later prints keep the same
                // order until that session value changes.
                if (HttpContext.Current.Session["SORT_PARAM"] == null)
                {
                    HttpContext.Current.Session["SORT_PARAM"] = oColsetting.GetSortingCriteria(websitename, UserId);
                }
                // SORT_PARAM is appended as raw SQL after the IN list, so it must be empty or a
                // complete trailing clause such as an ORDER BY.
                string criteria = "SELECT " + selectstr + " FROM STOCK WHERE PACKET_NO IN(" + packetsno + ") " + HttpContext.Current.Session["SORT_PARAM"];
               
                
                    selectstr = null;
                    // The result is read by the names in strarray, so its columns must carry
                    // exactly those names.
                    dt = odb.GetData(criteria);

                    var dtoutput = new List<List<string>>();
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        // Cells follow strarray order, which matches cptionarray, so colNameList
                        // labels each cell by position.
                        dtoutput = dt.Rows.Cast<DataRow>().ToList().Select(row =>
                        {
                            var columnList = new List<string>();
                            for (int i = 0; i < strarray.Count; i++)
                            {
                                // LASER_INSCRIPTION prints as a flag: any non-empty text becomes
                                // Y, and empty text or DBNull becomes N.
                                if (Convert.ToString(strarray[i]) == "LASER_INSCRIPTION")
                                {
                                    if (Convert.ToString(row[strarray[i].ToString()]) != "")
                                    {
                                        columnList.Add("Y");
                                    }
                                    else
                                    {
                                        columnList.Add("N");
                                    }
                                }
                                else
                                {
                                    columnList.Add(row[strarray[i].ToString()].ToString());
                                }
                            }
                            return columnList;
                        }).ToList();
                    }


                    // colNameList carries captions, not column names, in the same order as each
                    // row's cells. When no packet matches, rowList is an empty list rather than
                    // NO_RECORD.
                    var obj = new { rowList = dtoutput, colNameList = cptionarray };
                    JavaScriptSerializer js = new JavaScriptSerializer();
                    // This serializer keeps its default length limit, unlike DatatableToJson. A
                    // print set whose JSON exceeds that limit throws, and the catch returns the
                    // message.
                    string jsonstrr = js.Serialize(obj);
                    cptionarray = null;
                    obj = null;
                    dtoutput = null;
                    return jsonstrr;
            }
            catch (Exception Ex)
            {
                return Ex.Message;
            }
            finally
            {
                cls = null;
                odb = null;
                cadt = null;
                dt = null;
                selectstr = null;
                id = null;
                websitename = null;
            }
        }
        /// <summary>
        /// Loads the whole WEBSITE_SETTING table into session WEBSITE_SETTING and returns an empty
        /// string; its effect is the session entry.
        /// </summary>
        public static string getWebsiteSettings(string Websitename)
        {
            PribevioSqlDB fsc = new PribevioSqlDB();
            DataTable Dt = fsc.GetData("SELECT * FROM WEBSITE_SETTING");
            // Replaces any earlier cached copy, so readers of this session key see the table as of
            // this call.
            HttpContext.Current.Session["WEBSITE_SETTING"] = Dt;
            Dt = null;
            return "";
        }
        /// <summary>
        /// Fetches the full web stock dataset for the user, currency and condition through
        /// ManageStock.GetWebStockDataSet. It then computes an .xlsx path under ~/Stock named from
        /// the current time and returns an empty string. Exceptions are rethrown to the caller.
        /// </summary>
        public static string ExcelExportStock(string UserId,string Currency, string WhereCond)
        {

            try
            {

                DataSet dsResult = ManageStock.GetWebStockDataSet("", UserId, Currency, "FULL", WhereCond, "0", "0", string.Empty, 0);
                // Slashes, colons and spaces in the timestamp each become underscores, so the time
                // forms a single file-name token.
                string directory = new DirectoryInfo(HttpContext.Current.Server.MapPath("~/Stock")).FullName + "\\" + DateTime.Now.ToString().Replace("/", " ").Replace(":", " ").Replace(" ", "_") + ".xlsx";
                return string.Empty;
            }
            catch (Exception Ex)
            {
                throw Ex;
            }

        }

        /// <summary>
        /// Returns every LOCATION_MAS row with isdefault=1. The finally block closes the connection
        /// whether the query succeeds or throws, and exceptions pass on to the caller.
        /// </summary>
        public static DataTable GetAllLocation(string whereCond)
        {
            PribevioSqlDB odb = new PribevioSqlDB();
            DataTable dt = new DataTable();
            try
            {
                dt = odb.GetData("SELECT * FROM LOCATION_MAS WHERE isdefault=1");
                return dt;
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                odb.CloseCon();
                whereCond = null;
            }
        }
        /// <summary>
        /// Requests a CSV quote for the upper-cased from and to currency pair from a public quotes
        /// URL and returns the second comma-separated field of the reply. Any failure, such as a
        /// network error or a reply without a comma, returns the exception message instead.
        /// </summary>
        public static string CurrencyConverter(string amount, string fromCurrency, string toCurrency, string Websitename)
        {
            WebClient web = new WebClient();

            try
            {
                string url = string.Format("http://finance.yahoo.com/d/quotes.csv?e=.csv&f=sl1d1t1&s={0}{1}=X", fromCurrency.ToUpper(), toCurrency.ToUpper(), amount);
                // Index 1 of the split reply is returned. A reply with fewer than two fields
                // throws IndexOutOfRangeException, which the catch turns into a message.
                return Convert.ToString(web.DownloadString(url).Split(new char[] { ',' })[1]);
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
            finally
            {
                amount = null;
                fromCurrency = null;
                toCurrency = null;
                Websitename = null;
                web = null;
            }
        }
        /// <summary>
        /// Returns the IMAGES-form columns of one STOCK packet as GetJSONString output keyed by
        /// caption. Column names come from COLUMN_SETTING ordered by SORT_ORDER, and captions from
        /// the same form ordered by SORT_ORDER_MAS. GetJSONString pairs them by position, so both
        /// orderings must list the columns in the same sequence for each caption to land on its own
        /// value. A packet with no row yields {"dt" : []}.
        /// </summary>
        public static string GetDNAImages(string SRNO)
        {
            PribevioSqlDB fsc = new PribevioSqlDB();
            // Column names are joined with commas into the select list in SORT_ORDER order.
            string[] columnlist = fsc.GetData("SELECT COLUMN_NAME FROM COLUMN_SETTING WHERE FORM_NAME='IMAGES' ORDER BY SORT_ORDER").Rows.Cast<DataRow>().Select(row => row["COLUMN_NAME"].ToString()).ToArray();
            string orgcol = string.Join(",", columnlist);
            // The packet number is quoted with its single quotes doubled. The column list is
            // inserted as is, so COLUMN_SETTING must hold real STOCK column names.
            string strAllPktSql = "SELECT " + orgcol + " FROM  STOCK WHERE PACKET_NO ='" + EscapeSql(SRNO.ToString()) + "'";

            DataTable dtResult = new DataTable();
            dtResult = fsc.GetData(strAllPktSql);

            string SqlCaption = "SELECT COLUMN_NAME,CAPTION FROM COLUMN_SETTING  WHERE FORM_NAME IN ('IMAGES') ORDER BY SORT_ORDER_MAS  ";
            DataTable StrHeader = fsc.GetData(SqlCaption);

            // Returns GetJSONString's text directly, including its exception message on failure.
            string result = GetJSONString(dtResult, StrHeader);
            SRNO = null;
            fsc = null;
            columnlist = null;
            orgcol = null;
            strAllPktSql = null;
            dtResult = null;
            SqlCaption = null;
            StrHeader = null;
            return result;
        }
        /// <summary>
        /// Emails the admin recipients that the session user added a note to a packet. It reads
        /// PACKET_NO, LOCATION and NOTE from the request and loads the user's USER_MAS row for the
        /// body. The body is wrapped in the shared header and footer and sent through SendEmail
        /// with the Add Note email settings. It returns SUCCESS after sending, an empty string when
        /// PACKET_NO is empty, and REDIRECT without a session user; exceptions are rethrown.
        /// </summary>
        public static string NotifyEmail()
        {
            string ResultMSG = string.Empty;
            string UserId = string.Empty;
            try
            {
                if (HttpContext.Current.Session["USER_ID"] != null)
                {
                    UserId = HttpContext.Current.Session["USER_ID"].ToString();

                    PribevioSqlDB objPRIBEVIO = new PribevioSqlDB();

                    HttpContext ctx = HttpContext.Current;

                    // The request indexer searches the query string, form, cookies and server
                    // variables in turn, so these fields can arrive by any of them.
                    string sPacketNo = ctx.Request["PACKET_NO"];
                    string LocationId = ctx.Request["LOCATION"];

                    // Only an empty string skips the email. A missing PACKET_NO reads as null,
                    // which does not equal the empty string, so the email is still built.
                    if (sPacketNo != string.Empty)
                    {
                        Company_MasterEntity objCompanyMaster = new Company_MasterEntity();
                        objCompanyMaster.GetCompanyInfo();
                        User_EmailEntity objManageEmail = new User_EmailEntity();
                        DataTable dtEmail = new DataTable();

                        dtEmail = objManageEmail.GetEmailData("Add Note");
                        // Narrows the email settings' default view to the request's LOCATION.
                        // Doubling quotes keeps the filter expression's string literal intact.
                        dtEmail.DefaultView.RowFilter = "LOCATION='" + EscapeSql(LocationId) + "'";
                        dtEmail.DefaultView.ToTable();

                        string strImagePath = string.Empty;
                        StringBuilder strEmailBody = new StringBuilder();
                        Common_Cls oCls = new Common_Cls();

                        DataTable dtUserDetail = new DataTable();
                        // ?? binds more loosely than +, so it applies to the whole concatenated
                        // query, which is never null.
                        dtUserDetail = objPRIBEVIO.GetData("SELECT * FROM USER_MAS WHERE USER_ID = " + UserId ?? "");


                        string notes = ctx.Request["NOTE"];

                        // The shared header from Common_Cls opens the message, and the matching
                        // footer closes it after the note table.
                        strEmailBody.Append(oCls.EmaiHeader());

                        strEmailBody.Append("<div style='width: 850px'> ");
                        strEmailBody.Append("<table align = 'left' style='width: 850px; font-family: Georgia; font-weight: bold; font-size: 15px; font-style: italic;float: left;'>");
                        strEmailBody.Append("<tr><td>Dear Admin,<br/><br/></td></tr>");
                        // Every detail line reads row 0, so the query must return the user's row;
                        // an empty result throws, and the exception propagates.
                        strEmailBody.Append("<tr><td><u>" + dtUserDetail.Rows[0]["DISPLAY_NAME"].ToString() + "</u> has placed a note.<br/><br/></td></tr>");
                        strEmailBody.Append("<tr><td>Company Name : " + dtUserDetail.Rows[0]["COMPANY_NAME"].ToString() + " <br/></td></tr>");
                        strEmailBody.Append("<tr><td>Address : " + dtUserDetail.Rows[0]["ADDRESS_1"].ToString() + "," + dtUserDetail.Rows[0]["ADDRESS_2"].ToString() + "," + dtUserDetail.Rows[0]["ADDRESS_3"].ToString() + " <br/></td></tr>");
                        strEmailBody.Append("<tr><td>City : " + dtUserDetail.Rows[0]["CITY"].ToString() + " - " + dtUserDetail.Rows[0]["PIN_CODE"].ToString() + " <br/></td></tr>");
                        strEmailBody.Append("<tr><td>State : " + dtUserDetail.Rows[0]["STATE"].ToString() + "<br/></td></tr>");
                        strEmailBody.Append("<tr><td>Country: " + dtUserDetail.Rows[0]["COUNTRY"].ToString() + " <br/></td></tr>");
                        strEmailBody.Append("<tr><td>Phone No. : " + dtUserDetail.Rows[0]["PHONE_NO_1"].ToString() + " <br/></td></tr>");
                        strEmailBody.Append("<tr><td>Mobile No. : " + dtUserDetail.Rows[0]["MOBILE_NO"].ToString() + " <br/></td></tr>");
                        strEmailBody.Append("<tr><td>Email ID. : " + dtUserDetail.Rows[0]["EMAIL_ID"].ToString() + " <br/><br/><br/></td></tr>");

                        strEmailBody.Append("<tr><td>Packet No : " + sPacketNo + "</td></tr>");
                        strEmailBody.Append("<tr><td>Note : " + notes + " <br/><br/></td></tr>");
                        strEmailBody.Append("</table></div>");

                        strEmailBody.Append(oCls.EmailFooter());
                        // As in the query above, ?? applies to the whole subject string, which is
                        // never null, so the subject is always the concatenated text.
                        objPRIBEVIO.SendEmail(dtEmail, string.Empty, string.Empty, string.Empty, "New stock note recieved by " + dtUserDetail.Rows[0]["DISPLAY_NAME"].ToString() ?? "", strEmailBody.ToString(), "ADMIN",string.Empty);

                        ResultMSG = "SUCCESS";
                        dtEmail = null;
                        strEmailBody = null;
                        oCls = null;
                        dtUserDetail = null;
                        notes = null;
                    }
                    objPRIBEVIO = null;
                    ctx = null;
                    sPacketNo = null;
                    LocationId = null;
                }
                else
                {
                    return "REDIRECT";
                }
                // ResultMSG is SUCCESS only when the email branch ran; with an empty packet it is
                // still the empty string.
                return ResultMSG;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Nulling ResultMSG here does not change the value already being returned.
                UserId = null;
                ResultMSG = null;
            }
        }
        /// <summary>
        /// Returns the current time in the site's zone. It uses TIMEZONEID from the web settings
        /// when present, otherwise the Windows zone id Eastern Standard Time, and otherwise the
        /// server's local clock if that id cannot be found. For a zone at UTC+5:30 and UTC 12:00,
        /// the result is 17:30. A configured id that the system does not know is not caught here
        /// and throws from FindSystemTimeZoneById.
        /// </summary>
        public static DateTime WebsiteDate()
        {
            HttpContext ctx = HttpContext.Current;
            DateTime GetCurrentDate;
            string timeZoneId = WebSetting.GetWebSettingValue("TIMEZONEID");
            // Only null counts as absent; an empty setting is not null and goes to the lookup as
            // well.
            if (timeZoneId != null)
            {
                TimeZoneInfo cstZone = TimeZoneInfo.FindSystemTimeZoneById(timeZoneId);
                GetCurrentDate = TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow, cstZone);
            }
            else
            {
                try
                {
                    // Fallback zone used when none is configured. If the server lacks this id, the
                    // catch uses local server time.
                    TimeZoneInfo cstZone = TimeZoneInfo.FindSystemTimeZoneById("Eastern Standard Time");
                    GetCurrentDate = TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow, cstZone);
                }
                catch
                {
                    GetCurrentDate = DateTime.Now;
                }
            }
            return GetCurrentDate;
        }
        /// <summary>
        /// Returns the caption list for the non-certified grid through getcolumn, which also writes
        /// its cookies. The column table comes from session NcColumnDT when cached. Otherwise it is
        /// loaded from COLUMN_SETTING for NON_CERTIFIED ordered by SORT_ORDER_MAS, extended with
        /// image columns when REAL_IMAGE is present, and then cached. It returns an empty string
        /// without a session user, or when no settings rows exist, in which case nothing is cached.
        /// </summary>
        public static string GetNonCertColumnSetting()
        {
            string Result = string.Empty;
            if (HttpContext.Current.Session["USER_ID"] != null)
            {
                if (HttpContext.Current.Session["NcColumnDT"] != null)
                {
                    Result = getcolumn((DataTable)HttpContext.Current.Session["NcColumnDT"]);
                }
                else
                {
                    string UserId = HttpContext.Current.Session["USER_ID"].ToString();
                    if (HttpContext.Current.Session["VISITOR_ID"] != null)
                    {
                        UserId = HttpContext.Current.Session["VISITOR_ID"].ToString();
                    }
                    PribevioSqlDB fsq = new PribevioSqlDB();
                    // The query is the same for every user, so the cached table describes the
                    // form, not one user's choice.
                    DataTable tbl = fsq.GetData("SELECT COLUMN_NAME,CAPTION FROM dbo.COLUMN_SETTING WHERE FORM_NAME='NON_CERTIFIED' AND SHOW_IN_MAST=1 ORDER BY SORT_ORDER_MAS");
                    if (tbl != null && tbl.Rows.Count > 0)
                    {

                        var strArray = tbl.Rows.Cast<DataRow>().Select(row => row["COLUMN_NAME"].ToString()).ToArray();
                        // Six image columns, without the two B2C entries that the main grid adds
                        // in GetColumnSetting.
                        string defaultimages = "PLOTTING_IMAGE,HEART_IMAGE,ARROW_IMAGE,ASST_SCOPE_IMAGE,CERTI_IMAGE,VIDEO_PATH";

                        if (string.Join(",", strArray).Contains("REAL_IMAGE"))
                        {
                            var str = defaultimages.Split(',');

                            for (int i = 0; i < str.Length; i++)
                            {
                                tbl.Rows.Add(str[i].ToString(), str[i].ToString());
                            }
                        }

                        // NcColumnDT is shared with GetNonCertifiedStock and
                        // ExportOrEmailNonCertStock, which load the same form ordered by
                        // SORT_ORDER_DET. Whichever method fills the cache first fixes the column
                        // order for the rest of the session.
                        HttpContext.Current.Session["NcColumnDT"] = tbl;
                        Result = getcolumn(tbl);
                    }
                }
            }
            return Result;
        }
        /// <summary>
        /// Pages non-certified stock through SP_GET_WEB_STOCK_NON_CERTIFIED and returns JSON. Table
        /// 0 holds the stock rows, and row 0 of table 1 holds the layout. COLUMN_LIST names the row
        /// columns to read, HEAD_COLUMN the headers, and CAPTION and COLUMN_CAPTION_FILTER the
        /// filter lists; TOTAL_STOCK and REC_PER_PAGE come from the same row. Each layout field is
        /// split on commas. It returns NO_RECORD when table 0 is empty and REDIRECT without a
        /// session user.
        /// </summary>
        public static string GetNonCertifiedStock1(string FormName, string Currency, string SType, string WhereCondition,
                         string StartIndex, string End, string SortBy, string ShowFinalCalc, string QueryStage, string UserId)
        {
            string WhereCond = string.Empty;
            Column_SettingEntity ocol = new Column_SettingEntity();
            string strSrcFlg = "";
            if (HttpContext.Current.Session["USER_ID"] != null)
            {
                DataTable dt = new DataTable();
                PribevioSqlDB odb = new PribevioSqlDB();

                string[] NEW_DATE = null;
                string[] CAPTION_NAME = null;
                string[] filternewsarrary = null;
                string[] filterarray = null;
                // Every argument but WhereCondition has its single quotes doubled. WhereCondition
                // sits inside a quoted argument as given, so the caller must already have doubled
                // its quotes, as CountStock does with ''NEW''.
                DataSet dsResult = odb.GetDataset("SP_GET_WEB_STOCK_NON_CERTIFIED 'NON_CERTIFIED','" + EscapeSql(UserId) + "','" + EscapeSql(Currency) + "','" + EscapeSql(SType) + "','" + WhereCondition + "','" + EscapeSql(StartIndex) + "','" + EscapeSql(End) + "','" + strSrcFlg + "','" + EscapeSql(SortBy) + "','" + EscapeSql(ShowFinalCalc.ToString()) + "'");

                // When table 0 has rows, table 1 must hold a layout row, because its first row is
                // read without a check.
                if(dsResult != null && dsResult.Tables[0].Rows.Count > 0)
                {


                    // COLUMN_LIST decides which cells each row list gets, and in what order. Every
                    // name in it must be a column of table 0, or the row read throws.
                    NEW_DATE = dsResult.Tables[1].Rows[0]["COLUMN_LIST"].ToString().Split(new char[] { ',' });
                    CAPTION_NAME = dsResult.Tables[1].Rows[0]["HEAD_COLUMN"].ToString().Split(new char[] { ',' });
                    filternewsarrary = dsResult.Tables[1].Rows[0]["CAPTION"].ToString().Split(new char[] { ',' });
                    filterarray = dsResult.Tables[1].Rows[0]["COLUMN_CAPTION_FILTER"].ToString().Split(new char[] { ',' });


                    var rows = dsResult.Tables[0].Rows.Cast<DataRow>().ToList();
                    var rowList = new List<List<string>>();
                    // Each output row follows COLUMN_LIST order, not the column order of table 0.
                    foreach (DataRow row in rows)
                    {
                        var columnList = new List<string>();
                        for (int i = 0; i < NEW_DATE.Length; i++)
                        {
                            columnList.Add(row[NEW_DATE[i].ToString()].ToString());
                        }
                        rowList.Add(columnList);
                    }

                    // Defaults to the number of rows on this page. It is then replaced by
                    // TOTAL_STOCK from table 1, the full count across pages.
                    int totalstock = rows.Count;

                    if (dsResult.Tables[1].Rows.Count > 0)
                    {
                        totalstock = Utilities.StrToInt(dsResult.Tables[1].Rows[0]["TOTAL_STOCK"]);
                        dsResult.Tables[1].Rows[0]["STOCK_DATE"].ToString();
                    }

                    if (End == "-1")
                    {
                        End = Convert.ToString(dsResult.Tables[1].Rows[0]["REC_PER_PAGE"]);
                    }

                    // The per-page count reported by the procedure, passed on as PerPageRecord.
                    string perpagerecord = Convert.ToString(dsResult.Tables[1].Rows[0]["REC_PER_PAGE"]);

                    // The key names, including FiterArray and FiterArrayUsed as spelled, define
                    // the JSON shape. SQLSETTING echoes COLUMN_LIST, naming the value at each row
                    // position.
                    var obj = new { rowList = rowList, FiterArray = filternewsarrary, colNameList = CAPTION_NAME, FiterArrayUsed = filterarray, PerPageRecord = perpagerecord, COUNTROWS = totalstock, SQLSETTING = NEW_DATE.ToList()};

                    JavaScriptSerializer js = new JavaScriptSerializer();
                    string jsonstrr = js.Serialize(obj);
                    return jsonstrr;
                }
                else
                {
                    return "NO_RECORD";
                }
            }
            else
            {
                return "REDIRECT";
            }
        }
        /// <summary>
        /// Returns all non-certified stock (STATUS=9) matching condition as JSON. The JSON has
        /// rowList, totalCount and recordCount (both the row count), and colNameList (the column
        /// names). The column table comes from session NcColumnDT, or is loaded ordered by
        /// SORT_ORDER_DET, extended with image columns when REAL_IMAGE is present, and cached. It
        /// returns NO_RECORD when nothing matches and REDIRECT without a session user.
        /// </summary>
        public static string GetNonCertifiedStock(string condition)
        {
            string WhereCond = string.Empty;
            Column_SettingEntity ocol = new Column_SettingEntity();
            string UserId = "0";
            if (HttpContext.Current.Session["USER_ID"] != null)
            {
                DataTable dt = new DataTable();
                UserId = HttpContext.Current.Session["USER_ID"].ToString();
                PribevioSqlDB odb = new PribevioSqlDB();

                // Reuses the cached table when present, in whatever column order the method that
                // cached it used.
                if (HttpContext.Current.Session["NcColumnDT"] != null)
                {
                    dt = (DataTable)HttpContext.Current.Session["NcColumnDT"];
                }
                else
                {
                    string UserCond = HttpContext.Current.Session["USER_ID"].ToString();
                    if (HttpContext.Current.Session["VISITOR_ID"] != null)
                    {
                        UserCond = HttpContext.Current.Session["VISITOR_ID"].ToString();
                    }
                    // Loaded in SORT_ORDER_DET order, whereas GetNonCertColumnSetting loads the
                    // same form in SORT_ORDER_MAS order.
                    dt = odb.GetData("SELECT COLUMN_NAME,CAPTION FROM dbo.COLUMN_SETTING WHERE FORM_NAME='NON_CERTIFIED' AND SHOW_IN_MAST=1 ORDER BY SORT_ORDER_DET");

                    var strArray = dt.Rows.Cast<DataRow>().Select(row => row["COLUMN_NAME"].ToString()).ToArray();
                    string defaultimages = "PLOTTING_IMAGE,HEART_IMAGE,ARROW_IMAGE,ASST_SCOPE_IMAGE,CERTI_IMAGE,VIDEO_PATH";

                    if (string.Join(",", strArray).Contains("REAL_IMAGE"))
                    {
                        var str = defaultimages.Split(',');

                        for (int i = 0; i < str.Length; i++)
                        {
                            dt.Rows.Add(str[i].ToString(), str[i].ToString());
                        }
                    }

                    HttpContext.Current.Session["NcColumnDT"] = dt;
                }
                // The column names drive both the select list and the order of cells in each row
                // list.
                var strArray1 = dt.Rows.Cast<DataRow>().Select(row => row["COLUMN_NAME"].ToString()).ToArray();

                StringBuilder Columns = new StringBuilder();
                for (int i = 0; i < strArray1.Length; i++)
                {
                    // Each column's select expression comes from GetFormatString for the session
                    // user. Rows are read back by the bare name, so the expression must keep that
                    // name.
                    Columns.Append(odb.GetFormatString(strArray1[i].ToString(), Convert.ToString(HttpContext.Current.Session["USER_ID"])) + ",");
                }

                // Drops the trailing comma. With no columns the length would become -1, and the
                // assignment throws.
                Columns.Length--;

                // condition is appended directly after STATUS=9, so it must be empty or start with
                // AND. Results are ordered by SHAPE_NO, then largest CTS first.
                string strsql = "SELECT " + Columns.ToString() + " FROM STOCK WHERE STATUS=9 " + condition + " ORDER BY SHAPE_NO ASC,CTS DESC";
                DataTable Dt = odb.GetData(strsql);

                if (Dt != null && Dt.Rows.Count > 0)
                {
                    var rows = Dt.Rows.Cast<DataRow>().ToList();
                    var rowList = new List<List<string>>();
                    foreach (DataRow row in rows)
                    {
                        var columnList = new List<string>();
                        for (int i = 0; i < strArray1.Length; i++)
                        {
                            columnList.Add(row[strArray1[i].ToString()].ToString());
                        }
                        rowList.Add(columnList);
                    }
                    // colNameList holds column names, not captions. Both counts equal the rows
                    // returned, since this query is not paged.
                    var obj = new { rowList = rowList, totalCount = rows.Count(), recordCount = rows.Count(), colNameList = strArray1.ToList() };
                    JavaScriptSerializer js = new JavaScriptSerializer();
                    string jsonstrr = js.Serialize(obj);

                    return jsonstrr;
                }
                else
                {
                    return "NO_RECORD";
                }
            }
            else
            {
                return "REDIRECT";
            }
        }
        /// <summary>
        /// Exports or emails the non-certified stock matching condition, after building an Excel
        /// file of the selected columns under ~/Stock. For any Type other than EXPORT_EXCEL, it
        /// mails the file to EmailID (or the user's own address) with Subject and Message or their
        /// defaults. It then logs the action and mails an admin notice with the same attachment.
        /// Export returns the file name after copying it into ~/Stock/Download, email returns
        /// SUCCESS, and an empty result or a failed user email returns FAIL. Visitors and sessions
        /// without a user get REDIRECT.
        /// </summary>
        public static string ExportOrEmailNonCertStock(string condition, string Selection, string Type, string EmailID, string Subject, string Message)
        {
            // A VISITOR session key blocks this call even when USER_ID is set.
            if (HttpContext.Current.Session["USER_ID"] == null || HttpContext.Current.Session["VISITOR"] != null)
            {
                return "REDIRECT";
            }

            DataTable tempdt;
            DataTable dt;
            PribevioSqlDB objWeb = new PribevioSqlDB();
            // The cached column table, when present, fixes which columns the sheet has and their
            // order.
            if (HttpContext.Current.Session["NcColumnDT"] != null)
            {
                dt = (DataTable)HttpContext.Current.Session["NcColumnDT"];
            }
            else
            {
                string UserCond = HttpContext.Current.Session["USER_ID"].ToString();
                if (HttpContext.Current.Session["VISITOR_ID"] != null)
                {
                    UserCond = HttpContext.Current.Session["VISITOR_ID"].ToString();
                }
                // A table freshly loaded here is cached without the extra image columns that the
                // other loaders add.
                dt = objWeb.GetData("SELECT COLUMN_NAME,CAPTION FROM dbo.COLUMN_SETTING WHERE FORM_NAME='NON_CERTIFIED' AND SHOW_IN_MAST=1  ORDER BY SORT_ORDER_DET");
                HttpContext.Current.Session["NcColumnDT"] = dt;
            }
            StringBuilder strmor = new StringBuilder();
            var strArray1 = dt.Rows.Cast<DataRow>().Select(row => row["COLUMN_NAME"].ToString()).ToArray();

            StringBuilder strBuilder = new StringBuilder();
            for (int i = 0; i < strArray1.Length; i++)
            {
                // Plain column names, not GetFormatString expressions, so the sheet gets raw
                // values except for SHAPE.
                strBuilder.Append(strArray1[i].ToString() + ",");
            }
            // Swaps SHAPE for a category lookup aliased back to SHAPE. StringBuilder.Replace
            // rewrites every occurrence, including inside longer column names that contain SHAPE.
            strBuilder.Replace("SHAPE", "DBO.GET_CATEGORY('SHAPE',SHAPE) AS SHAPE");
            // Removes the trailing comma left by the loop.
            strBuilder.Length--;
            string strsql = "SELECT " + strBuilder.ToString() + " FROM STOCK WHERE STATUS=9 " + condition + " ORDER BY SHAPE_NO ASC,CTS DESC";
            tempdt = objWeb.GetData(strsql);
            if (tempdt != null && tempdt.Rows.Count > 0)
            {
                UserLog_Detail objLog = new UserLog_Detail();

                User_EmailEntity objManageEmail = new User_EmailEntity();
                // The Excel Download email settings are used for both the user mail and the admin
                // notice.
                DataTable dtEmail = objManageEmail.GetEmailData("Excel Download");
                DirectoryInfo dirInfo = new DirectoryInfo(HttpContext.Current.Server.MapPath("~/Stock"));
                MainExcelExport objExcel = new MainExcelExport();
                Common_Cls oCls = new Common_Cls();
                // The sheet takes its data from tempdt and its column list and captions from dt.
                string fileName = objExcel.GenerateWebExcel(dirInfo, tempdt, dt, null);
                string strImagePath = string.Empty;
                UserData objUserData = new UserData();
                // As in the other string-built filters here, ?? applies to the whole concatenation
                // because + binds first.
                DataTable dtUserDetail = objUserData.GetUserDetails("FIRST_NAME +' '+ LAST_NAME AS CONTACT_NAME,COUNTRY,PHONE_NO_1,EMAIL_ID,MOBILE_NO,ADDRESS_1,ADDRESS_2,ADDRESS_3,CITY,STATE,PIN_CODE,PHONE_NO_1,MOBILE_NO,EMAIL_ID,COMPANY_NAME", "AND USER_ID=" + HttpContext.Current.Session["USER_ID"] ?? "");

                // A given Message replaces the default greeting body. When no user row exists, the
                // body is only the footer.
                if (dtUserDetail.Rows.Count > 0)
                {
                    if (Message != null && Message != "")
                    {
                        strImagePath = strImagePath + Message;
                    }
                    else
                    {
                        strImagePath = strImagePath + "<div style='width: 800px; float: left;font-family:verdana;'> <table width='800px' style='height: 100px'>" + Environment.NewLine +
                        "<tr><td><b>Dear " + dtUserDetail.Rows[0]["CONTACT_NAME"].ToString() + ",</b></td></tr>" + Environment.NewLine +
                        "<tr><td></br>" + Environment.NewLine + "Please find attached the excel sheet of your selection of Non Certified Stock from Rallerex Inventory. </br>Please find attachment for complete stock details." +
                        Environment.NewLine + "</td></tr></table></div></br>";
                    }
                }
                strImagePath = strImagePath + oCls.EmailFooter();

                string MailName = string.Empty;
                // An empty or missing EmailID falls back to the user's own address, read from row
                // 0.
                if (EmailID == null || EmailID == "")
                {
                    // This reads row 0, so a user with no detail row makes it throw, and this
                    // method has no catch.
                    EmailID = dtUserDetail.Rows[0]["EMAIL_ID"].ToString();
                }
                string MailSubject = "Rallerex Diamond Inventory";
                if (Subject != null && Subject != "")
                {
                    MailSubject = Subject;
                }
                // Only non-export requests send the user email. A send result without Success
                // aborts with FAIL before logging or the admin notice.
                if (Type != "EXPORT_EXCEL" && !objWeb.SendEmail(dtEmail, EmailID, string.Empty, string.Empty, MailSubject, strImagePath, "USER", HttpContext.Current.Server.MapPath("~/Stock") + "\\" + fileName).Contains("Success"))
                {
                    return "FAIL";
                }

                string strLogTyp = string.Empty;
                // The log text and the verb in the admin notice both follow Type; any value other
                // than EXPORT_EXCEL counts as an email.
                if (Type == "EXPORT_EXCEL")
                {
                    objLog.User_LogDetail("Export NonCerified Stock Excel");
                    strLogTyp = "Exported";
                }
                else
                {
                    objLog.User_LogDetail("Email NonCerified Stock");
                    strLogTyp = "Emailed";
                }

                strImagePath = string.Empty;
                // Second body, for the admin notice, repeating the user's contact details; the
                // transaction time is server time.
                strImagePath = strImagePath + "<div style='width: 800px'> " + Environment.NewLine +
                    "<table align = 'left' style='width: 800px; font-family: Verdana; font-size: 13px;float: left;'>" + Environment.NewLine +
                    "<tr><td>Dear Administrator,<br/><br/></td></tr>" + Environment.NewLine +
                    "<tr><td>" + dtUserDetail.Rows[0]["CONTACT_NAME"].ToString() + " has " + strLogTyp + " our Non Certified stock<br/><br/></td></tr>" + Environment.NewLine +
                     "<tr><td><b>His/Her details are as below.</b> <br/><br/></td></tr>" + Environment.NewLine +

                      "<tr><td><b>Address : " + dtUserDetail.Rows[0]["ADDRESS_1"].ToString() + "," + dtUserDetail.Rows[0]["ADDRESS_2"].ToString() + "," + dtUserDetail.Rows[0]["ADDRESS_3"].ToString() + "</b> <br/></td></tr>" + Environment.NewLine +
                      "<tr><td><b>City : " + dtUserDetail.Rows[0]["CITY"].ToString() + "</b> <br/></td></tr>" + Environment.NewLine +
                      "<tr><td><b>State : " + dtUserDetail.Rows[0]["STATE"].ToString() + "</b> <br/></td></tr>" + Environment.NewLine +
                      "<tr><td><b>Country : " + dtUserDetail.Rows[0]["COUNTRY"].ToString() + "</b> <br/></td></tr>" + Environment.NewLine +
                      "<tr><td><b>Pincode : " + dtUserDetail.Rows[0]["PIN_CODE"].ToString() + "</b> <br/></td></tr>" + Environment.NewLine +
                      "<tr><td><b>Phone No : " + dtUserDetail.Rows[0]["PHONE_NO_1"].ToString() + "</b> <br/></td></tr>" + Environment.NewLine +
                      "<tr><td><b>Mobile No : " + dtUserDetail.Rows[0]["MOBILE_NO"].ToString() + "</b> <br/></td></tr>" + Environment.NewLine +
                      "<tr><td><b>Email ID : " + dtUserDetail.Rows[0]["EMAIL_ID"].ToString() + "</b> <br/></td></tr>" + Environment.NewLine +
                      "<tr><td><b>Company Name : " + dtUserDetail.Rows[0]["COMPANY_NAME"].ToString() + "</b> <br/></td></tr>" + Environment.NewLine +
                     "<tr><td>Transaction Date : " + DateTime.Now.ToString("dd-MM-yyyy HH:mm tt") + " <br/></td></tr>" + Environment.NewLine +


                    "</br></br></br></table>" +
                    Environment.NewLine + "</div>";
                strImagePath = strImagePath + oCls.EmailFooter();
                // Both branches notify admin with the file attached; they differ only in the
                // subject line.
                if (Type == "EXPORT_EXCEL")
                {

                    objWeb.SendEmail(dtEmail, string.Empty, string.Empty, "Rallerex Diamond Inventory", "Customer has Export our Stock", strImagePath, "ADMIN", HttpContext.Current.Server.MapPath("~/Stock") + "\\" + fileName);

                }
                else
                {
                    objWeb.SendEmail(dtEmail, string.Empty, string.Empty, "Rallerex Diamond Inventory", "Customer has Emailed our stock", strImagePath, "ADMIN", HttpContext.Current.Server.MapPath("~/Stock") + "\\" + fileName);

                }
                // For an export with an empty file name, the copy is skipped and the method
                // returns SUCCESS.
                if (Type == "EXPORT_EXCEL" && fileName != string.Empty)
                {
                    if (File.Exists(HttpContext.Current.Server.MapPath("~/Stock/" + fileName)))
                    {
                        // Copies rather than moves, so the file also stays in ~/Stock. File.Copy
                        // without overwrite throws if Download already holds a file of that name.
                        File.Copy(HttpContext.Current.Server.MapPath("~/Stock/" + fileName), HttpContext.Current.Server.MapPath("~/Stock/Download/" + fileName));
                    }
                    return fileName.ToString();
                }
                return "SUCCESS";
            }
            // No matching stock: nothing is generated or sent.
            return "FAIL";
        }
        /// <summary>
        /// Follows the same export and email flow as ExportOrEmailNonCertStock, but the rows and
        /// column layout come from SP_GET_WEB_STOCK_NON_CERTIFIED instead of a direct STOCK query.
        /// It requests page 1 with end -1 for the session user. Table 1's HEAD_COLUMN list becomes
        /// a COLUMN_NAME/CAPTION table for the sheet. The email, log and copy steps, and the return
        /// values, are the same.
        /// </summary>
        public static string ExportOrEmailNonCertStock1(string condition, string Selection, string Type, string EmailID, string Subject, string Message)
        {
            if (HttpContext.Current.Session["USER_ID"] == null || HttpContext.Current.Session["VISITOR"] != null)
            {
                return "REDIRECT";
            }
            DataTable dt = new DataTable();
            PribevioSqlDB objWeb = new PribevioSqlDB();
            string[] NEW_DATE = null;
            DataTable tempdt;

            // USER_ID is placed unquoted as the second argument. condition sits inside quotes as
            // given, so its single quotes must already be doubled.
            DataSet dsResult2 = objWeb.GetDataset("SP_GET_WEB_STOCK_NON_CERTIFIED 'NON_CERTIFIED'," + HttpContext.Current.Session["USER_ID"] + ",0,'','" + condition + "','1','-1','','',1");

            // Tables[0] is read right after the null check, so the procedure must return at least
            // one table; when that table has rows, table 1 must carry HEAD_COLUMN.
            if (dsResult2 != null && dsResult2.Tables[0].Rows.Count > 0)
            {
                tempdt = dsResult2.Tables[0];
                UserLog_Detail objLog = new UserLog_Detail();

                User_EmailEntity objManageEmail = new User_EmailEntity();
                DataTable dtEmail = objManageEmail.GetEmailData("Excel Download");
                DirectoryInfo dirInfo = new DirectoryInfo(HttpContext.Current.Server.MapPath("~/Stock"));
                MainExcelExport objExcel = new MainExcelExport();
                Common_Cls oCls = new Common_Cls();


                // Builds the two-column layout table that GenerateWebExcel receives, the same
                // shape as the cached column tables.
                dt.Columns.Add(new DataColumn("COLUMN_NAME", typeof(string)));
                dt.Columns.Add(new DataColumn("CAPTION", typeof(string)));

                NEW_DATE = dsResult2.Tables[1].Rows[0]["HEAD_COLUMN"].ToString().Split(new char[] { ',' });
                for (int i = 0; i < NEW_DATE.Length; i++)
                {
                    DataRow COL_ROW;
                    COL_ROW = dt.NewRow();
                    // Each HEAD_COLUMN entry has the form name=caption, so CTS=Carat,COLOR=Colour
                    // gives rows (CTS, Carat) and (COLOR, Colour). An entry without = has no index
                    // 1 and throws.
                    COL_ROW[0] = NEW_DATE[i].Split(new char[] { '=' })[0];
                    COL_ROW[1] = NEW_DATE[i].Split(new char[] { '=' })[1];
                    dt.Rows.Add(COL_ROW);
                }

                // The sheet uses the procedure's table 0 for data and the name/caption pairs built
                // above for columns.
                string fileName = objExcel.GenerateWebExcel(dirInfo, dsResult2.Tables[0], dt, null);

                string strImagePath = string.Empty;
                UserData objUserData = new UserData();
                DataTable dtUserDetail = objUserData.GetUserDetails("FIRST_NAME +' '+ LAST_NAME AS CONTACT_NAME,COUNTRY,PHONE_NO_1,EMAIL_ID,MOBILE_NO,ADDRESS_1,ADDRESS_2,ADDRESS_3,CITY,STATE,PIN_CODE,PHONE_NO_1,MOBILE_NO,EMAIL_ID,COMPANY_NAME", "AND USER_ID=" + HttpContext.Current.Session["USER_ID"] ?? "");

                if (dtUserDetail.Rows.Count > 0)
                {

                    if (Message != null && Message != "")
                    {
                        strImagePath = strImagePath + Message;
                    }
                    else
                    {
                        strImagePath = strImagePath + "<div style='width: 800px; float: left;font-family:verdana;'> <table width='800px' style='height: 100px'>" + Environment.NewLine +
                        "<tr><td><b>Dear " + dtUserDetail.Rows[0]["CONTACT_NAME"].ToString() + ",</b></td></tr>" + Environment.NewLine +
                        "<tr><td></br>" + Environment.NewLine + "Please find attached the excel sheet of your selection of Non Certified Stock from Rallerex Inventory. </br>Please find attachment for complete stock details." +
                        Environment.NewLine + "</td></tr></table></div></br>";
                    }
                }

                strImagePath = strImagePath + oCls.EmailFooter();
                string MailName = string.Empty;
                if (EmailID == null || EmailID == "")
                {
                    EmailID = dtUserDetail.Rows[0]["EMAIL_ID"].ToString();
                }
                string MailSubject = "Rallerex Diamond Inventory";
                if (Subject != null && Subject != "")
                {
                    MailSubject = Subject;
                }
                // As in the query-based version, any Type other than EXPORT_EXCEL must get Success
                // back from the user mail, or the call ends with FAIL.
                if (Type != "EXPORT_EXCEL" && !objWeb.SendEmail(dtEmail, EmailID, string.Empty, string.Empty, MailSubject, strImagePath, "USER", HttpContext.Current.Server.MapPath("~/Stock") + "\\" + fileName).Contains("Success"))
                {
                    return "FAIL";
                }

                string strLogTyp = string.Empty;
                if (Type == "EXPORT_EXCEL")
                {
                    objLog.User_LogDetail("Export NonCerified Stock Excel");
                    strLogTyp = "Exported";
                }
                else
                {
                    objLog.User_LogDetail("Email NonCerified Stock");
                    strLogTyp = "Emailed";
                }

                strImagePath = string.Empty;
                strImagePath = strImagePath + "<div style='width: 800px'> " + Environment.NewLine +
                    "<table align = 'left' style='width: 800px; font-family: Verdana; font-size: 13px;float: left;'>" + Environment.NewLine +
                    "<tr><td>Dear Administrator,<br/><br/></td></tr>" + Environment.NewLine +
                    "<tr><td>" + dtUserDetail.Rows[0]["CONTACT_NAME"].ToString() + " has " + strLogTyp + " our Non Certified stock<br/><br/></td></tr>" + Environment.NewLine +
                     "<tr><td><b>His/Her details are as below.</b> <br/><br/></td></tr>" + Environment.NewLine +

                      "<tr><td><b>Address : " + dtUserDetail.Rows[0]["ADDRESS_1"].ToString() + "," + dtUserDetail.Rows[0]["ADDRESS_2"].ToString() + "," + dtUserDetail.Rows[0]["ADDRESS_3"].ToString() + "</b> <br/></td></tr>" + Environment.NewLine +
                      "<tr><td><b>City : " + dtUserDetail.Rows[0]["CITY"].ToString() + "</b> <br/></td></tr>" + Environment.NewLine +
                      "<tr><td><b>State : " + dtUserDetail.Rows[0]["STATE"].ToString() + "</b> <br/></td></tr>" + Environment.NewLine +
                      "<tr><td><b>Country : " + dtUserDetail.Rows[0]["COUNTRY"].ToString() + "</b> <br/></td></tr>" + Environment.NewLine +
                      "<tr><td><b>Pincode : " + dtUserDetail.Rows[0]["PIN_CODE"].ToString() + "</b> <br/></td></tr>" + Environment.NewLine +
                      "<tr><td><b>Phone No : " + dtUserDetail.Rows[0]["PHONE_NO_1"].ToString() + "</b> <br/></td></tr>" + Environment.NewLine +
                      "<tr><td><b>Mobile No : " + dtUserDetail.Rows[0]["MOBILE_NO"].ToString() + "</b> <br/></td></tr>" + Environment.NewLine +
                      "<tr><td><b>Email ID : " + dtUserDetail.Rows[0]["EMAIL_ID"].ToString() + "</b> <br/></td></tr>" + Environment.NewLine +
                      "<tr><td><b>Company Name : " + dtUserDetail.Rows[0]["COMPANY_NAME"].ToString() + "</b> <br/></td></tr>" + Environment.NewLine +
                     "<tr><td>Transaction Date : " + DateTime.Now.ToString("dd-MM-yyyy HH:mm tt") + " <br/></td></tr>" + Environment.NewLine +
                    "</br></br></br></table>" +
                    Environment.NewLine + "</div>";
                strImagePath = strImagePath + oCls.EmailFooter();
                if (Type == "EXPORT_EXCEL")
                {
                    objWeb.SendEmail(dtEmail, string.Empty, string.Empty, "Rallerex Diamond Inventory", "Customer has Export our Stock", strImagePath, "ADMIN", HttpContext.Current.Server.MapPath("~/Stock") + "\\" + fileName);
                }
                else
                {
                    objWeb.SendEmail(dtEmail, string.Empty, string.Empty, "Rallerex Diamond Inventory", "Customer has Emailed our stock", strImagePath, "ADMIN", HttpContext.Current.Server.MapPath("~/Stock") + "\\" + fileName);
                }
                // Export copies the file into ~/Stock/Download and returns its name; every other
                // type returns SUCCESS.
                if (Type == "EXPORT_EXCEL" && fileName != string.Empty)
                {
                    if (File.Exists(HttpContext.Current.Server.MapPath("~/Stock/" + fileName)))
                    {
                        File.Copy(HttpContext.Current.Server.MapPath("~/Stock/" + fileName), HttpContext.Current.Server.MapPath("~/Stock/Download/" + fileName));
                    }
                    return fileName.ToString();
                }
                return "SUCCESS";
            }
            return "FAIL";
        }
        /// <summary>
        /// Looks up tracking data for a number with SP_GET_TRACK_DATE and returns a $-joined string
        /// whose middle part depends on the carrier host in WEBSITE_NAME. Most branches return
        /// name$track$payload$packet. The branch that calls AlveLiaServices returns two JSON
        /// payloads, giving five parts. Because $ separates the parts, a payload containing $
        /// shifts the split. Unknown hosts return No Track History Found., no rows return
        /// NO_RECORD, and exceptions are logged and return error.
        /// </summary>
        public static string StoneTracking(string TrackDiamondNo, string UserId)
        {
            try
            {
                SoftSqlDb oDB = new SoftSqlDb();
                // Only the first returned row is used in every branch.
                DataTable dt = oDB.GetData("SP_GET_TRACK_DATE '" + EscapeSql(TrackDiamondNo) + "'");
                if (dt != null && dt.Rows.Count > 0)
                {
                    string url = string.Empty;
                    {
                        // Host names are compared after trimming and upper-casing, so the stored
                        // WEBSITE_NAME may differ in case or surrounding spaces.
                        if (Convert.ToString(dt.Rows[0]["WEBSITE_NAME"]).Trim().ToUpper() == "WWW.FEDEX.COM")
                        {
                            // The base URL comes from AppSettings FedExTrackUrl, with a built-in
                            // default, followed by a JSON request in the query string carrying
                            // TRACK_NO. The raw reply from GetString becomes the payload.
                            url = (System.Configuration.ConfigurationManager.AppSettings["FedExTrackUrl"] ?? "https://www.fedex.com/trackingCal/track") + "?data={\"TrackPackagesRequest\":{\"appType\":\"wtrk\",\"uniqueKey\":\"\",\"processingParameters\":{\"anonymousTransaction\":true,\"clientId\":\"WTRK\",\"returnDetailedErrors\":true,\"returnLocalizedDateTime\":false},\"trackingInfoList\":[{\"trackNumberInfo\":{\"trackingNumber\":\"" + Convert.ToString(dt.Rows[0]["TRACK_NO"]) + "\",\"trackingQualifier\":\"\",\"trackingCarrier\":\"\"}}]}}&action=trackpackages&locale=en_US&format=json&version=99";
                            return dt.Rows[0]["WEBSITE_NAME"] + "$" + dt.Rows[0]["TRACK_NO"] + "$" + GetString(url) + "$" + dt.Rows[0]["PACKET_NO"];
                        }
                        else if (Convert.ToString(dt.Rows[0]["WEBSITE_NAME"]).Trim().ToUpper() == "WWW.ALVELIA.COM")
                        {
                            AlveLiaServices objOnlineAPIs = new AlveLiaServices();
                            DataSet dsresult = objOnlineAPIs.iZalvelor_GetShipmentTrackingDetails(TrackDiamondNo);
                            String strJson = "";
                            String strJson1 = "";
                            // A null dataset leaves both JSON parts empty. Each part is NO_RECORD
                            // when its table has no rows.
                            if (dsresult != null)
                            {
                                strJson = DatatableToJson(dsresult.Tables[0], 0, null);
                                strJson1 = DatatableToJson(dsresult.Tables[1], 0, null);

                            }
                            return dt.Rows[0]["WEBSITE_NAME"] + "$" + dt.Rows[0]["TRACK_NO"] + "$" + strJson + "$" + strJson1 + "$" + dt.Rows[0]["PACKET_NO"];
                        }
                        else if (Convert.ToString(dt.Rows[0]["WEBSITE_NAME"]).Trim().ToUpper() == "WWW.BRINKSGLOBAL.COM")
                        {
                            // Fetched through the proxy named by AppSettings JsonpProxyUrl, with
                            // the carrier's tracking page passed as the url parameter.
                            url = (System.Configuration.ConfigurationManager.AppSettings["JsonpProxyUrl"] ?? "https://jsonp-proxy.example/") + "?url=https://www.brinksglobal.com/TrackView.aspx?a=" + dt.Rows[0]["TRACK_NO"];
                            string result = GetString(url);
                            // Relative stylesheet and logo paths are rewritten to absolute ones on
                            // the carrier's host, so they still load when the page is shown from
                            // this site.
                            result = result.Replace("css/default.css", "https://www.brinksglobal.com/css/default.css");
                            result = result.Replace("images/BrinksLOGO_RII.png", "https://www.brinksglobal.com/images/BrinksLOGO_RII.png");
                            // Replaces every occurrence of submit. This turns submit inputs into
                            // hidden ones, and also changes that word anywhere else in the page.
                            result = result.Replace("submit", "hidden");
                            return dt.Rows[0]["WEBSITE_NAME"] + "$" + dt.Rows[0]["TRACK_NO"] + "$" + result + "$" + dt.Rows[0]["PACKET_NO"];
                        }
                        else if (Convert.ToString(dt.Rows[0]["WEBSITE_NAME"]).Trim().ToUpper() == "WWW.SEQUEL.CO.IN")
                        {
                            // GetString with an empty URL returns its Please Enter Correct
                            // Details. text, and that text becomes the payload.
                            return dt.Rows[0]["WEBSITE_NAME"] + "$" + dt.Rows[0]["TRACK_NO"] + "$" + GetString("") + "$" + dt.Rows[0]["PACKET_NO"];
                        }
                        else
                        {
                            return "No Track History Found.";
                        }
                    }
                }
                else
                {
                    return "NO_RECORD";
                }
            }
            catch (Exception exc)
            {
                // The exception is recorded through ExceptionHelper, and the client receives the
                // fixed word error.
                ExceptionHelper.AddException(exc);
                return "error";
            }
        }
        /// <summary>
        /// Requests Url with HttpWebRequest and reads the whole response body into text; nothing is
        /// returned, and only the reader is closed explicitly.
        /// </summary>
        private static void checkingtext(String Url)
        {
            System.Net.HttpWebRequest myHttpWebRequest = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(Url);
            System.Net.HttpWebResponse myHttpWebResponse = (System.Net.HttpWebResponse)myHttpWebRequest.GetResponse();
            System.IO.Stream receiveStream = myHttpWebResponse.GetResponseStream();
            System.IO.StreamReader readStream = new System.IO.StreamReader(receiveStream);
            String text = readStream.ReadToEnd();
            readStream.Close();
        }
        /// <summary>
        /// Downloads url as text and returns it, decoding with Encoding.Default, the system ANSI
        /// code page on .NET Framework. A null or empty url returns the message Please Enter
        /// Correct Details. instead, so callers receive that text in place of content.
        /// </summary>
        private static string GetString(string url)
        {
            if (!string.IsNullOrEmpty(url))
            {
                // ServicePointManager.SecurityProtocol is process-wide, so this sets TLS 1.2 for
                // every later outbound connection in the application, not just this one.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                WebClient wc = new WebClient();
                StreamReader reader = new StreamReader(wc.OpenRead(url), Encoding.Default);
                string result = reader.ReadToEnd();
                return result;
            }
            else
            {
                return "Please Enter Correct Details.";
            }
        }

        /// <summary>
        /// Runs SP_CHECK_SEND_MAIL with quotes doubled in both arguments and returns its scalar as
        /// text; Convert.ToString turns a null result into an empty string.
        /// </summary>
        public static string CHECK_SEND_MAIL(string UserID, string Type = "")
        {
            PribevioSqlDB objPRIBEVIO = new PribevioSqlDB();
            return Convert.ToString(objPRIBEVIO.ExecuteMyScalar("SP_CHECK_SEND_MAIL '" + EscapeSql(UserID) + "','" + EscapeSql(Type) + "'"));
        }

        /// <summary>
        /// Returns the session user's tracked stones, joining TRACK_DIAMOND to STOCK by packet and
        /// ordering by invoice, then track number. Rows are serialized in the fixed strArray order.
        /// The JSON has rowList, totalCount and recordCount but no column names, so the reader must
        /// rely on that order. Any error and an empty result both return NO_RECORD.
        /// </summary>
        public static string GetTrackStoneDetail()
        {
            try
            {
                string WebsiteName = string.Empty;
                PribevioSqlDB objDB = new PribevioSqlDB();
                DataTable dt = new DataTable();
                // Detail is INVOICE_NO under an alias, so the invoice number appears twice in
                // every row.
                string strRetcalc = "SELECT TD.INVOICE_NO  AS Detail, TD.PACKET_NO,S.SHAPE,S.CTS,S.COLOR,S.PURITY,S.CUT, S.POLISH,S.SYMM,S.FLS,S.RATE,S.DISC_PER,S.NET_RATE,S.NET_VALUE," +
               "TD.TRACK_NO,TD.INVOICE_NO,TD.WEBSITE_NAME FROM TRACK_DIAMOND TD INNER JOIN STOCK S ON S.PACKET_NO = TD.PACKET_NO WHERE TD.USER_ID = " + HttpContext.Current.Session["USER_ID"] + " ORDER BY TD.INVOICE_NO,TD.TRACK_NO";

                dt = objDB.GetData(strRetcalc);

                // This list must match the select aliases above, because each name is read from
                // the row by column name.
                var strArray = "Detail,PACKET_NO,SHAPE,CTS,COLOR,PURITY,CUT,POLISH,SYMM,FLS,RATE,DISC_PER,NET_RATE,NET_VALUE,TRACK_NO,INVOICE_NO,WEBSITE_NAME".Split(',');

                if (dt != null && dt.Rows.Count > 0)
                {
                    var rows = dt.Rows.Cast<DataRow>().ToList();
                    var rowList = new List<List<string>>();
                    foreach (DataRow row in rows)
                    {
                        var columnList = new List<string>();
                        for (int i = 0; i < strArray.Length; i++)
                        {
                            columnList.Add(row[strArray[i].ToString()].ToString());
                        }
                        rowList.Add(columnList);
                    }

                    // totalCount and recordCount are the same number here, since every row is
                    // returned.
                    var obj = new { rowList = rowList, totalCount = dt.Rows.Count, recordCount = rowList.Count() };
                    JavaScriptSerializer js = new JavaScriptSerializer();
                    string jsonstrr = js.Serialize(obj);

                    return jsonstrr;
                }
                else
                {
                    return "NO_RECORD";
                }
            }
            catch (Exception)
            {
                return "NO_RECORD";
            }
        }

        /// <summary>
        /// Returns DatatableToJson output of SP_GET_USER_DATA_FOR_ADMIN for the date range and
        /// search text.
        /// </summary>
        public static string getAllUserGrid(string SearchText, string FromDate, string ToDate)
        {

            PribevioSqlDB oDB = new PribevioSqlDB();
            // The parsed dates are discarded. These calls reject text that does not parse as a
            // date by throwing FormatException before the procedure runs; the original strings are
            // what get sent.
            Convert.ToDateTime(FromDate);
            Convert.ToDateTime(ToDate);

            string strSql = "SP_GET_USER_DATA_FOR_ADMIN '" + EscapeSql(FromDate) + "','" + EscapeSql(ToDate) + "','" + EscapeSql(SearchText) + "'";

            DataTable dt = new DataTable();
            dt = oDB.GetData(strSql);
            // A count of 0 leaves totalCount and recordCount at 0; an empty result gives
            // NO_RECORD.
            return DatatableToJson(dt, 0, null);

        }
        /// <summary>
        /// Returns the user row from GET_USER_DETAILS_EDIT as GetJSONString output, with the
        /// result's own column names used as captions. Any error returns an empty string.
        /// </summary>
        public static string getUserData(string userId)
        {
            PribevioSqlDB oDB = new PribevioSqlDB();
            try
            {
                string strSql = "GET_USER_DETAILS_EDIT '" + EscapeSql(userId) + "'";
                DataTable dt = new DataTable();

                dt = oDB.GetData(strSql);

                var columnNames = dt.Columns.Cast<DataColumn>().Select(x => x.ColumnName).ToArray();
                DataTable tbl = new DataTable();
                tbl.Columns.Add("CAPTION");
                // One caption row per column, in column order, which is the positional pairing
                // GetJSONString requires.
                for (int i = 0; i < columnNames.Length; i++)
                {
                    DataRow COL_ROW;
                    COL_ROW = tbl.NewRow();
                    COL_ROW[0] = columnNames[i];
                    tbl.Rows.Add(COL_ROW);
                }
                // The keys repeat the column names, because the caption table lists them in order.
                return GetJSONString(dt, tbl);
            }
            catch (Exception ex)
            {
                return "";
            }
        }
        /// <summary>
        /// Returns seven STOCK fields for the packet, joined by |: FM_NO, REPORT_NO, DIA_MAX,
        /// DIA_MIN, GIRDLE_MAX, GIRDLE_MIN and IDENTIFICATION_NO. A null field shows as nothing
        /// between two bars.
        /// </summary>
        public static string GetFM_NoOrReportNo(string PacketNo)
        {
            PribevioSqlDB oDB = new PribevioSqlDB();
            try
            {
                string strSql = string.Empty;

                strSql = "SELECT *,DBO.GET_CATEGORY('SHAPE',SHAPE) AS SHAPE1,DBO.GET_SHAPE_TOOLTIP('SHAPE',SHAPE) AS TOOLTIP,CONVERT(DECIMAL(8,2),CTS) AS CTS1,IMAGE_3D FROM STOCK WHERE PACKET_NO='" + EscapeSql(PacketNo) + "' ";

                DataTable dt = new DataTable();

                dt = oDB.GetData(strSql);
                // Every field reads row 0, so an unknown packet throws and the catch returns FAIL.
                return dt.Rows[0]["FM_NO"] + "|" + dt.Rows[0]["REPORT_NO"] + "|" + dt.Rows[0]["DIA_MAX"] + "|" + dt.Rows[0]["DIA_MIN"] + "|" + dt.Rows[0]["GIRDLE_MAX"] + "|" + dt.Rows[0]["GIRDLE_MIN"] + "|" + dt.Rows[0]["IDENTIFICATION_NO"];

            }
            catch (Exception ex)
            {
                return "FAIL";
            }
        }
        public static string updateUserData()
        {
            PribevioSqlDB oDB = new PribevioSqlDB();
            UserData objUser = new UserData();
            HttpContext ctx = HttpContext.Current;

            objUser.USER_ID = Convert.ToInt32(ctx.Request["USER_ID"]);
            objUser.USER_TYPE = ctx.Request["USER_TYPE"];
            objUser.SALESMAN_CODE = Convert.ToInt64(ctx.Request["SALESMAN_CODE"]);
            objUser.DISPLAY_NAME = ctx.Request["DISPLAY_NAME"];
            objUser.MEMBER_TYPE = int.Parse(ctx.Request["MEMBER_TYPE"]);

            objUser.STATUS = int.Parse(ctx.Request["STATUS"]);

            objUser.CR_LIMIT = Convert.ToDouble(ctx.Request["CR_LIMIT"]);
            objUser.INT_PER = Convert.ToDouble(ctx.Request["INT_PER"]);

            // Only an empty value clears the date. The field must be posted, because a missing
            // value is not an empty string and goes to changedateformate.
            if (ctx.Request["REF_REMIND_DATE"] == string.Empty)
            {
                objUser.REF_REMIND_DATE = null;
            }
            else
            {
                // changedateformate expects day-first text with / or - separators.
                objUser.REF_REMIND_DATE = changedateformate(ctx.Request["REF_REMIND_DATE"]);
            }

            // Activating a user (STATUS 1) without an activation date stamps the current site
            // time. A given date is parsed, and otherwise the date is cleared.
            if (ctx.Request["ACTIVATE_DATE"] == string.Empty && ctx.Request["STATUS"] == "1")
            {
                objUser.ACTIVATE_DATE = WebsiteDate();
            }
            else if (ctx.Request["ACTIVATE_DATE"] != "")
            {
                objUser.ACTIVATE_DATE = changedateformate(ctx.Request["ACTIVATE_DATE"]);
            }
            else
            {
                objUser.ACTIVATE_DATE = null;
            }


            if (ctx.Request["EXPIRE_DATE"] == string.Empty)
            {
                objUser.EXPIRE_DATE = null;
            }
            else
            {
                objUser.EXPIRE_DATE = changedateformate(ctx.Request["EXPIRE_DATE"]);
            }

            objUser.TERMS = ctx.Request["TERMS"];
            objUser.GROUP_ID = int.Parse(ctx.Request["GROUP_ID"]);
            objUser.PARTY_CODE = ctx.Request["PARTY_CODE"];

            objUser.HOLD_TYPE = ctx.Request["HOLD_TYPE"];
            objUser.HOLD_DURATION = ctx.Request["HOLD_DURATION"];

            objUser.DISPLAY_NAME = ctx.Request["DISPLAY_NAME"];

            objUser.SPECIAL_PASSWORD = ctx.Request["SPECIAL_PASSWORD"];
            
            // Permission flags are normalized: exactly 1 gives 1, and anything else, including a
            // missing field, gives 0.
            objUser.BID_ALLOW = ctx.Request["BID_ALLOW"] == "1" ? "1" : "0";
            objUser.BUY_ALLOW = ctx.Request["BUY_ALLOW"] == "1" ? "1" : "0";
            objUser.QUOT_ALLOW = ctx.Request["QUOT_ALLOW"] == "1" ? "1" : "0";
            objUser.SHOW_TO_USER = ctx.Request["SHOW_TO_USER"] == "1" ? "1" : "0";

            // EDIT_BY records the admin from session; Convert.ToInt32 gives 0 when no session user
            // is set.
            objUser.EDIT_BY = Convert.ToInt32(System.Web.HttpContext.Current.Session["USER_ID"]);

            // The update is saved before any mail step runs, so an exception from the steps after
            // it leaves the saved record in place.
            objUser.UpdateRecord();

            MainCompanyMasterEntity companyMasterEntity = new MainCompanyMasterEntity();
            User_EmailEntity emailEntity = new User_EmailEntity();
            DataTable dtCompanyData = new DataTable();

            companyMasterEntity.GetCompanyInfo();
            DataTable dt = emailEntity.GetEmailData("Registration Approval");

            // Approval mails go to the customer, then to the assigned salesman when SALESMAN_CODE
            // matches a SALESMAN user, then to admin.
            if (ctx.Request["STATUS"] == "1" && ctx.Request["SEND_EMAIL"] == "1")
            {
                // SALESMAN_CODE is an Int64 at this point, so only a number reaches this query
                // text.
                DataTable dtResData = oDB.GetData("SELECT DISPLAY_NAME,EMAIL_ID FROM USER_MAS WHERE USER_TYPE='SALESMAN' and user_id =" + objUser.SALESMAN_CODE + "");
                MainWebsite.Page_Class.MailContext.RegistrationMailContent("Approval", "Customer", ctx.Request["FIRST_NAME"] + " " + ctx.Request["LAST_NAME"], ctx.Request["COMPANY_NAME"], string.Empty, ctx.Request["EMAIL_ID"], string.Empty,string.Empty);

                if (dtResData != null && dtResData.Rows.Count > 0)
                {
                    MainWebsite.Page_Class.MailContext.RegistrationMailContent("Approval", "SALESMAN", ctx.Request["FIRST_NAME"] + " " + ctx.Request["LAST_NAME"], ctx.Request["COMPANY_NAME"], dtResData.Rows[0]["DISPLAY_NAME"].ToString(), dtResData.Rows[0]["EMAIL_ID"].ToString(),string.Empty,string.Empty);
                }
                MainWebsite.Page_Class.MailContext.RegistrationMailContent("Approval", "Admin", ctx.Request["FIRST_NAME"] + " " + ctx.Request["LAST_NAME"], ctx.Request["COMPANY_NAME"], string.Empty, ctx.Request["EMAIL_ID"], string.Empty,string.Empty);
            }
            // A posted old salesman code triggers SalesManCodeUpdate with REMARKS. A missing field
            // is not an empty string, so it reaches Convert.ToInt64 as null, which gives 0.
            if (ctx.Request["SALESMAN_CODE_OLD"] != "")
            {
                objUser.OLD_SALESMAN_CODE = Convert.ToInt64(ctx.Request["SALESMAN_CODE_OLD"]);
                objUser.REMARKS = ctx.Request["REMARKS"];
                objUser.SalesManCodeUpdate();
            }
            return "Success";
        }

        /// <summary>
        /// Collects the lookup lists for the user edit form: member types, terms, user groups,
        /// salesman types and hold types. Each table becomes GetJSONString output, using its own
        /// column names as captions. The five strings, plus the session USER_TYPE, are then
        /// serialized as one object. Because the inner values are already JSON text, they arrive as
        /// escaped strings, and each must be parsed a second time.
        /// </summary>
        public static string FillddlUserMaster()
        {
            PribevioSqlDB fsc = new PribevioSqlDB();
            List<List<String>> Dtlist = new List<List<string>>();
            List<List<String>> Dtlist1 = new List<List<string>>();
            List<List<String>> Dtlist2 = new List<List<string>>();

            DataTable Dt = new DataTable();
            DataTable Dt1 = new DataTable();
            DataTable Dt2 = new DataTable();
            DataTable Dt3 = new DataTable();
            DataTable Dt4 = new DataTable();

            string UserType = "";
            UserData userData = new UserData();

            Dt = userData.GetMemberType(string.Empty);

            Dt3 = userData.GetSalesmanType(string.Empty);

            Dt4 = userData.GetHoldType();
            MainTermsMasEntity oTerms = new MainTermsMasEntity();
            Dt1 = oTerms.GetTermsMas("SRNO,TERMS,NARRATION", string.Empty);
            MainWebsite.Entity.MainUserGroupEntity oGroup = new Entity.MainUserGroupEntity();
            // Only groups with SRNO above 0 that are neither ORDER_EMAIL nor VISITOR are offered.
            Dt2 = oGroup.GetUser_Group(" AND GROUP_NAME NOT IN ('ORDER_EMAIL','VISITOR') AND SRNO > 0");
            if (HttpContext.Current.Session["USER_TYPE"] != null)
            {
                UserType = HttpContext.Current.Session["USER_TYPE"].ToString();
            }

            // The caption table lists the columns in order, so each key equals its column name.
            // The same pattern repeats for each lookup table below.
            string[] columnNames = Dt.Columns.Cast<DataColumn>().Select(x => x.ColumnName).ToArray();
            DataTable tbl = new DataTable();
            tbl.Columns.Add("CAPTION");
            for (int i = 0; i < columnNames.Length; i++)
            {
                DataRow COL_ROW;
                COL_ROW = tbl.NewRow();
                COL_ROW[0] = columnNames[i];
                tbl.Rows.Add(COL_ROW);
            }

            columnNames = Dt1.Columns.Cast<DataColumn>().Select(x => x.ColumnName).ToArray();
            DataTable tbl1 = new DataTable();
            tbl1.Columns.Add("CAPTION");
            for (int i = 0; i < columnNames.Length; i++)
            {
                DataRow COL_ROW;
                COL_ROW = tbl1.NewRow();
                COL_ROW[0] = columnNames[i];
                tbl1.Rows.Add(COL_ROW);
            }


            columnNames = Dt2.Columns.Cast<DataColumn>().Select(x => x.ColumnName).ToArray();
            DataTable tbl2 = new DataTable();
            tbl2.Columns.Add("CAPTION");
            for (int i = 0; i < columnNames.Length; i++)
            {
                DataRow COL_ROW;
                COL_ROW = tbl2.NewRow();
                COL_ROW[0] = columnNames[i];
                tbl2.Rows.Add(COL_ROW);
            }

            columnNames = Dt3.Columns.Cast<DataColumn>().Select(x => x.ColumnName).ToArray();
            DataTable tbl3 = new DataTable();
            tbl3.Columns.Add("CAPTION");
            for (int i = 0; i < columnNames.Length; i++)
            {
                DataRow COL_ROW;
                COL_ROW = tbl3.NewRow();
                COL_ROW[0] = columnNames[i];
                tbl3.Rows.Add(COL_ROW);
            }

            columnNames = Dt4.Columns.Cast<DataColumn>().Select(x => x.ColumnName).ToArray();
            DataTable tbl4 = new DataTable();
            tbl4.Columns.Add("CAPTION");
            for (int i = 0; i < columnNames.Length; i++)
            {
                DataRow COL_ROW;
                COL_ROW = tbl4.NewRow();
                COL_ROW[0] = columnNames[i];
                tbl4.Rows.Add(COL_ROW);
            }


            var resulst = new { MemberType = GetJSONString(Dt, tbl), TERMS = GetJSONString(Dt1, tbl1), UserGroup = GetJSONString(Dt2, tbl2), SalesManType = GetJSONString(Dt3, tbl3), UserType = UserType, HoldType = GetJSONString(Dt4, tbl4) };

            JavaScriptSerializer js = new JavaScriptSerializer();
            string jsonstrr = js.Serialize(resulst);
            return jsonstrr;
        }

        /// <summary>
        /// Regenerates two static HTML contact pages under ~/HtmlFile from USER_MAS rows of type
        /// SALESMAN with STATUS=1. SkypeCallPage.htm lists those with a SKYPE_ID, each with chat
        /// and call links. qqCall.htm lists those with a QQ_ID, each with a chat link. Each file is
        /// deleted and rewritten whole on every call. When no such user exists, nothing is written
        /// and the existing files stay as they are.
        /// </summary>
        public static void skypeqqcall(string Websitename)
        {
            PribevioSqlDB objDB = new PribevioSqlDB();
            System.Data.DataTable objTable = new System.Data.DataTable();
            // LIKE with no wildcard characters compares USER_TYPE against SALESMAN as a whole
            // value.
            objTable = objDB.GetData("SELECT FIRST_NAME+' '+LAST_NAME AS NAME,CITY,SKYPE_ID,QQ_ID FROM USER_MAS WHERE USER_TYPE LIKE 'SALESMAN' AND STATUS=1");
            if (objTable != null && objTable.Rows.Count > 0)
            {

                string str1 = "<html xmlns='http://www.w3.org/1999/xhtml'><head><script type='text/javascript' src='../js/jquery.js'></script><script type='text/javascript' src='../js/CommonFunction.js'></script></head>" + Environment.NewLine +
                    " <span style='font-family: Verdana; font-size: 12pt; font-weight: bold; font-style: italic'>Skype Contacts </span><table style='font-family: Verdana;border-collapse:collapse;margin-top:5px;text-align: left' border='1px' cellspacing='0' cellpadding='5px'>"
                    + "<thead style='font-family: Verdana; font-size: 10pt;'>" + Environment.NewLine + " <tr><th>Name</th><th>Location</th><th> Chat</th><th>Call</th></tr></thead> ";
                string strqq = "<html xmlns='http://www.w3.org/1999/xhtml'><head><script type='text/javascript' src='../js/jquery.js'></script><script type='text/javascript' src='../js/CommonFunction.js'></script></head>" + Environment.NewLine +
                   " <span style='font-family: Verdana; font-size: 12pt; font-weight: bold; font-style: italic'>qq Contacts </span><table style='font-family: Verdana;border-collapse:collapse;margin-top:5px;text-align: left' border='1px' cellspacing='0' cellpadding='5px'>"
                   + "<thead style='font-family: Verdana; font-size: 10pt;'>" + Environment.NewLine + " <tr><th>Name</th><th>Location</th><th> Chat</th></tr></thead> ";
                for (int i = 0; i < objTable.Rows.Count; i++)
                {
                    // A row appears in a page only when its id is not empty, so a user with both
                    // ids is listed in both pages.
                    if (objTable.Rows[i]["SKYPE_ID"] != null && objTable.Rows[i]["SKYPE_ID"].ToString() != "")
                    {

                        // The id goes into the anchor's name attribute with a ?chat or ?call
                        // suffix.
                        str1 += "<tr> <td style='font-style: italic'>" + objTable.Rows[i]["NAME"] + " </td><td>  " + objTable.Rows[i]["CITY"] + "</td><td> <a name='" + objTable.Rows[i]["SKYPE_ID"] + "?chat' class='skype' title='SKYPE'>";
                        str1 += " <img src='../Images/skypeimg.png'  /></a></td><td><a name='" + objTable.Rows[i]["SKYPE_ID"] + "?call' class='skype' title='SKYPE'> <img src='../Images/skype_call.png' /></a> </td></tr>";
                    }
                    if (objTable.Rows[i]["QQ_ID"] != null && objTable.Rows[i]["QQ_ID"].ToString() != "")
                    {

                        strqq += "<tr> <td style='font-style: italic'>" + objTable.Rows[i]["NAME"] + " </td><td>  " + objTable.Rows[i]["CITY"] + "</td><td> <a name='" + objTable.Rows[i]["QQ_ID"] + "' class='qq' title='qq'>";
                        strqq += " <img src='../Images/Icons/qqicon.jpg' height='20px' width='20px'  /></a></td></tr>";
                    }
                }
                str1 += "</table></body></html>";
                strqq += "</table></body></html>";

                // Deleting first guarantees the page starts empty before the new content is
                // written.
                if (File.Exists(HttpContext.Current.Server.MapPath("~\\HtmlFile\\SkypeCallPage.htm")))
                {
                    File.Delete(HttpContext.Current.Server.MapPath("~\\HtmlFile\\SkypeCallPage.htm"));
                }

                System.IO.StreamWriter sw = new System.IO.StreamWriter(HttpContext.Current.Server.MapPath("~\\HtmlFile\\SkypeCallPage.htm"));

                // These cache headers apply to this request's HTTP response, not to the files
                // written on disk.
                HttpContext.Current.Response.Cache.SetExpires(DateTime.UtcNow.AddDays(-1));
                HttpContext.Current.Response.Cache.SetValidUntilExpires(false);
                HttpContext.Current.Response.Cache.SetRevalidation(HttpCacheRevalidation.AllCaches);
                HttpContext.Current.Response.Cache.SetCacheability(HttpCacheability.NoCache);
                HttpContext.Current.Response.Cache.SetNoStore();
                sw.WriteLine(str1);
                // Closing flushes the buffered text to disk; until then the file may be empty.
                sw.Close();

                if (File.Exists(HttpContext.Current.Server.MapPath("~\\HtmlFile\\qqCall.htm")))
                {
                    File.Delete(HttpContext.Current.Server.MapPath("~\\HtmlFile\\qqCall.htm"));
                }

                System.IO.StreamWriter sw1 = new System.IO.StreamWriter(HttpContext.Current.Server.MapPath("~\\HtmlFile\\qqCall.htm"));

                HttpContext.Current.Response.Cache.SetExpires(DateTime.UtcNow.AddDays(-1));
                HttpContext.Current.Response.Cache.SetValidUntilExpires(false);
                HttpContext.Current.Response.Cache.SetRevalidation(HttpCacheRevalidation.AllCaches);
                HttpContext.Current.Response.Cache.SetCacheability(HttpCacheability.NoCache);
                HttpContext.Current.Response.Cache.SetNoStore();
                sw1.WriteLine(strqq);
                sw1.Close();
            }


        }
        /// <summary>
        /// Deletes the USER_MAS row with the given id and returns Success. Convert.ToInt64 throws
        /// on non-numeric text before any SQL runs, so only a number reaches the statement; a null
        /// SRNO converts to 0.
        /// </summary>
        public static string DeleteUser(string SRNO)
        {
            PribevioSqlDB objDB = new PribevioSqlDB();
            objDB.ExecuteQuary("Delete from user_mas where user_id=" + Convert.ToInt64(SRNO));
            return "Success";

        }
        /// <summary>
        /// Turns a day-first date into a DateTime at midnight. dd/mm/yyyy is rearranged to
        /// yyyy/mm/dd and dd-mm-yyyy to yyyy-mm-dd before Convert.ToDateTime, so the year-first
        /// form reads the same under any day/month culture order. An empty string returns the
        /// current site time from WebsiteDate, time included. Fewer than three parts throws
        /// IndexOutOfRangeException, and a null argument throws on Contains.
        /// </summary>
        protected static DateTime changedateformate(string Date)
        {
            string[] DateArry;
            DateTime DateAfter = WebsiteDate();
            if (Date != "")
            {
                if (Date.Contains('/'))
                {

                    DateArry = Date.Split(new char[] { '/' });
                    // String plus char concatenation: parts [2], [1] and [0] give yyyy/mm/dd.
                    Date = DateArry[2] + '/' + DateArry[1] + '/' + DateArry[0];
                    DateAfter = Convert.ToDateTime(Date).Date;
                }
                else
                {
                    DateArry = Date.Split(new char[] { '-' });
                    Date = DateArry[2] + '-' + DateArry[1] + '-' + DateArry[0];
                    // .Date drops any time part, so the result is midnight of that day.
                    DateAfter = Convert.ToDateTime(Date).Date;
                }
            }
            return DateAfter;
        }

        /// <summary>
        /// Writes a row through SP_Response_History, with the user id unquoted, the three texts
        /// quoted with their quotes doubled, and a trailing 0.
        /// </summary>
        public static void ResponseHistory(int UserId, string Trans, string Method, string Description)
        {
            PribevioSqlDB odb = new PribevioSqlDB();
            odb.ExecuteQuary("SP_Response_History " + UserId + ",'" + EscapeSql(Trans) + "','" + EscapeSql(Method) + "','" + EscapeSql(Description) + "',0");
        }


        /// <summary>
        /// Sends the Upload Stone Reminder email when SP_CHECK_UPLOAD_HISTORY reports recipients.
        /// The procedure must return two tables. The first lists EMAIL_ID values, which are joined
        /// into one comma-separated recipient list, and supplies UPLOAD_DATE from its first row.
        /// The second is passed to SendEmail as the email settings. Any other table count, or no
        /// recipients, means nothing is sent.
        /// </summary>
        public static void checkUploadstonehistory()
        {
            PribevioSqlDB objDB = new PribevioSqlDB();

            // Prepare sets the procedure name and command type, and ExecuteCommandDataSetReturn
            // then runs it, so the two calls must stay in this order.
            objDB.Prepare("SP_CHECK_UPLOAD_HISTORY", CType.StoredProcedure);
            DataSet dtResult = objDB.ExecuteCommandDataSetReturn();

            if (dtResult != null && dtResult.Tables.Count == 2 && dtResult.Tables[0].Rows.Count > 0)
            {
                // Every recipient goes into one comma-joined address list for a single send.
                var strArray = dtResult.Tables[0].Rows.Cast<DataRow>().Select(row => row["EMAIL_ID"].ToString()).ToArray();

                string MailIds = string.Join(",", strArray);

                Common_Cls oCls = new Common_Cls();
                string strImagePath = string.Empty;

                strImagePath = strImagePath + "<div style='width: 800px'> " + Environment.NewLine +
                    "</td><td  width='5px'></td>" + Environment.NewLine +
                           "</tr>" + Environment.NewLine +
                    "</table>" + Environment.NewLine +
                   " <table width ='850px' visible='True' style='color:Black;'> " + Environment.NewLine +
                    "<tr>" + Environment.NewLine +
                    "<td style='border-left:solid 1px white;border-right:solid 1px white;'>" + Environment.NewLine +
                     "<table width = '850'> " + Environment.NewLine + "<tr><td style='font-family:Times New Roman;color:Black;font-weight:bold;font-size:11pt;text-align:left'>Dear Sir,</td></tr>" + Environment.NewLine +
                    "<tr><td style='font-family:Verdana;font-size:8pt;'><br/><br/>This is to inform you that you have not uploaded any stone from sometime." +
                    "<br/><br/><b>Last Upload Date & Time : " + dtResult.Tables[0].Rows[0]["UPLOAD_DATE"].ToString() + "</b>" +
                    "</td></tr> " + Environment.NewLine +
                    "</table>" + Environment.NewLine +
                    "</div>";

                strImagePath = strImagePath + oCls.EmailFooter();

                // All recipients share one message, whose date comes from the first row only.
                objDB.SendEmail(dtResult.Tables[1], MailIds, string.Empty, string.Empty, "Upload Stone Reminder", strImagePath, "USER", string.Empty);
            }
        }

        /// <summary>
        /// Returns the StockCount scalar for a filter text, after turning markers into stage
        /// conditions. &lt;IS_NEW&gt; adds PRICE_STAGE NEW with STATUS 2, &lt;UPCOM&gt; adds
        /// PRICE_STAGE UP with STATUS 2, and a plain filter gets STATUS = 1. The condition travels
        /// inside a single-quoted argument, which is why the literals inside it use doubled quotes.
        /// Errors return 0.
        /// </summary>
        public static string CountStock(string WhereCon)
        {
            try
            {
                PribevioSqlDB odb = new PribevioSqlDB();
                // <IS_NEW> is checked first, so a filter holding both markers is treated as new
                // stock and keeps the <UPCOM> text.
                if (WhereCon.Contains("<IS_NEW>"))
                {
                    if (WhereCon.IndexOf("<IS_NEW>") != -1)
                    {
                        // For AND CTS>1 <IS_NEW>, the marker is removed and the text becomes AND
                        // CTS>1 and PRICE_STAGE=''NEW'' AND STATUS=2 AND 1=1, which the procedure
                        // receives as PRICE_STAGE='NEW'.
                        WhereCon = WhereCon.Replace("<IS_NEW>", "").Trim();
                        WhereCon = WhereCon + " and PRICE_STAGE=''NEW'' AND STATUS=2";
                    }
                    WhereCon = WhereCon + " AND 1=1 ";
                }
                else if (WhereCon.Contains("<UPCOM>"))
                {
                    if (WhereCon.IndexOf("<UPCOM>") != -1)
                    {
                        WhereCon = WhereCon.Replace("<UPCOM>", "").Trim();
                        WhereCon = WhereCon + " and PRICE_STAGE=''UP'' AND STATUS=2";
                    }
                    WhereCon = WhereCon + " AND 1=1 ";
                }
                else if (WhereCon.IndexOf("<IS_NEW>") != -1 || WhereCon.IndexOf("<UPCOM>") != -1)
                {
                    if (WhereCon.IndexOf("<IS_NEW>") != -1)
                    {
                        WhereCon = WhereCon.Replace("<IS_NEW>", "").Trim();
                        WhereCon = WhereCon + " AND STATUS =2 AND PRICE_STAGE=''NEW''";
                    }
                    else if (WhereCon.IndexOf("<UPCOM>") != -1)
                    {
                        WhereCon = WhereCon.Replace("<UPCOM>", "").Trim();
                        WhereCon = WhereCon + " AND STATUS =2 AND INT_STAGE=''UC''";
                    }
                }
                else
                {
                    // Filters without a marker count only stock with STATUS = 1.
                    WhereCon = WhereCon + " AND STATUS = 1";
                }
                // WhereCon's own quotes are not doubled here, so callers must supply them already
                // doubled.
                return Convert.ToString(odb.ExecuteMyScalar("StockCount '" + WhereCon + "'"));
            }
            catch (Exception)
            {
                // Any failure, including a null WhereCon throwing on Contains, reports a count of
                // 0.
                return "0";
            }
        }

        /// <summary>
        /// Builds a tracking page for a track number, saves it as
        /// ~/Files/TrackDiamondFiles/TrackDiamond_{UserId}.htm, and returns that site-relative
        /// path. The carrier host in WEBSITE_NAME decides how the page is made. One host's JSON
        /// reply is rendered into travel history and shipment fact tables, and a dataset from
        /// AlveLiaServices is rendered as tables. A third host's proxied page gets its buttons
        /// hidden, and a fourth gets a fixed notice. Unknown hosts return No Track History Found.,
        /// no match returns NO_RECORD, and exceptions are logged and return error.
        /// </summary>
        public static string StoneTrackingService(string TrackDiamondNo, string UserId)
        {
            try
            {
                PribevioSqlDB objDB = new PribevioSqlDB();
                // The join condition uses no USER_MAS column, so every matching TRACK_DIAMOND row
                // pairs with every user. DISTINCT folds those copies back to one per track row,
                // and rows with an empty WEBSITE_NAME are excluded.
                DataTable dt = objDB.GetData("SELECT DISTINCT TD.* FROM TRACK_DIAMOND TD INNER JOIN USER_MAS U ON (TD.TRACK_NO='" + EscapeSql(TrackDiamondNo) + "') where TD.WEBSITE_NAME<>''");
                if (dt != null && dt.Rows.Count > 0)
                {
                    string Res = string.Empty;
                    if (Convert.ToString(dt.Rows[0]["WEBSITE_NAME"]).Trim().ToUpper() == "WWW.FEDEX.COM")
                    {
                        var url = (System.Configuration.ConfigurationManager.AppSettings["FedExTrackUrl"] ?? "https://www.fedex.com/trackingCal/track") + "?data={\"TrackPackagesRequest\":{\"appType\":\"wtrk\",\"uniqueKey\":\"\",\"processingParameters\":{\"anonymousTransaction\":true,\"clientId\":\"WTRK\",\"returnDetailedErrors\":true,\"returnLocalizedDateTime\":false},\"trackingInfoList\":[{\"trackNumberInfo\":{\"trackingNumber\":\"" + Convert.ToString(dt.Rows[0]["TRACK_NO"]) + "\",\"trackingQualifier\":\"\",\"trackingCarrier\":\"\"}}]}}&action=trackpackages&locale=en_US&format=json&version=99";

                        // The reply must be JSON; a non-JSON reply, such as GetString's message
                        // text, makes Parse throw, and the method returns error.
                        JObject craziescrolls = JObject.Parse(GetString(url));
                        string successful = (string)craziescrolls["TrackPackagesResponse"]["successful"];
                        string result = "";

                        // When successful is not TRUE, result stays empty, and the empty page is
                        // still written and its path returned.
                        if (successful.ToUpper() == "TRUE")
                        {
                            string errmsg = (string)craziescrolls["TrackPackagesResponse"]["packageList"][0]["errorList"][0]["message"];
                            // Both the top-level message and the first package error must signal
                            // success before any table is drawn; otherwise a No Data Found. block
                            // is written.
                            if (((string)craziescrolls["TrackPackagesResponse"]["errorList"][0]["message"] == "Request was successfully processed.") && (errmsg == ""))
                            {
                                result += "<div id='result' class='inner' style='min-height: 469px; padding: 0px; font-family: Verdana, Geneva, Tahoma, sans-serif;box-shadow: 0 6px 15px rgba(0, 0, 0, 0.48);margin: auto;width: 1034px;'>";

                                result += "<div class='row' id='SHipmentNameDiv'>";
                                result += "<div class='col-sm-12' style='text-align:center; font-weight: bold;height: 50px;padding: 12px;color:#d41212;font-size: large;'>";
                                result += "<span id='SHipmentName'>WWW.FEDEX.COM</span></div> </div>";

                                result += "<table style='margin-left: 80px;padding: 12px;'><tr id='trHistory' align= 'center'>";
                                result += "<th><table id='tblTravelHistory' style='background-color: #dcc0787d !important;width: 850px; margin-left: 0%;'>";
                                result += "<tr><th colspan='8' align=center><h2 style='font-size: 16px;color: #383838 !important;margin: 0px 0px 5px 0px;padding-top: 20px;font-weight: bold;border-bottom-width: 1px;border-bottom-style: solid;border-bottom-color: #0000A0;padding-bottom: 2px;padding-left: 0px;'>Travel History</h2> </th></tr>";
                                result += "<tr><th style='font-size: 14px;font-weight: bold;background-color: #9e7d59;color: white;padding:2px;' class='thTitle' width=200>Date/Time</th><th style='font-size: 14px;font-weight: bold;background-color: #9e7d59;color: white;padding:5px;' class='thTitle' width=330>Activity</th><th style='font-size: 14px;font-weight: bold;background-color: #9e7d59;color: white;padding:5px;' class='thTitle' width=350>Location</th></tr>";

                                // Scan events are rendered in reply order, each adding a time,
                                // status and location row.
                                JArray arr = (JArray)craziescrolls["TrackPackagesResponse"]["packageList"][0]["scanEventList"];
                                for (int i = 0; i < arr.Count; i++)
                                {
                                    string res = "";
                                    res += "<tr>";
                                    
                                    string date = (string)craziescrolls["TrackPackagesResponse"]["packageList"][0]["scanEventList"][i]["date"];
                                    // A date header row is written for the first event, and again
                                    // whenever an event's date differs from the previous one. For
                                    // events dated D1, D1, D2, headers appear before the first and
                                    // third events.
                                    if (i == 0)
                                    {
                                        res += "<td class='tddate' style='font-size: 13px;text-align: left !important;font-weight: bold !important;padding-left: 3px;'>" + date + "</td></tr><tr>";
                                    }
                                    else if (i > 0)
                                    {
                                        string dateagain = (string)craziescrolls["TrackPackagesResponse"]["packageList"][0]["scanEventList"][i - 1]["date"];
                                        if (dateagain != date)
                                        {
                                            res += "<td class='tddate' style='font-size: 13px;text-align: left !important;font-weight: bold !important;padding-left: 3px;'>" + date + "</td></tr><tr>";
                                        }
                                    }
                                    res += "<td class='Text' style='padding-left: 3px;font-size: 13px;text-align: center;'> " + (string)craziescrolls["TrackPackagesResponse"]["packageList"][0]["scanEventList"][i]["time"] + "</td><td class='Text' style='padding-left: 3px;font-size: 13px;text-align: center;'> " + (string)craziescrolls["TrackPackagesResponse"]["packageList"][0]["scanEventList"][i]["status"] + " </td><td class='Text' style='padding-left: 3px;font-size: 13px;text-align: center;'> " + (string)craziescrolls["TrackPackagesResponse"]["packageList"][0]["scanEventList"][i]["scanLocation"] + " </td></tr>";
                                    // Scan details, when present, get an extra row under their
                                    // event, below the status and location columns.
                                    if ((string)craziescrolls["TrackPackagesResponse"]["packageList"][0]["scanEventList"][i]["scanDetails"] != "")
                                    {
                                        res = res + "<tr><td></td><td colspan='2' class='Text' style='padding-left: 3px;font-size: 13px;text-align: center;'> " + (string)craziescrolls["TrackPackagesResponse"]["packageList"][0]["scanEventList"][i]["scanDetails"] + " </td></tr>";
                                    }
                                    result += res;
                                }

                                result += "</table></th>";
                                result += "</tr><tr align='center'><th>";
                                result += "<table id='tblShipment' style='background-color: #dcc0787d !important;width: 850px; margin-left: 0%;'>";
                                result += "<tbody><tr><th colspan='3' align=center><h2 style='font-size: 16px;color: #383838 !important;margin: 0px 0px 5px 0px;padding-top: 20px;font-weight: bold;border-bottom-width: 1px;border-bottom-style: solid;border-bottom-color: #0000A0;padding-bottom: 2px;padding-left: 0px;' class='shipmentfactsh2'> Shipment Facts </h2> </th></tr>";
                                result += "<tr><td style='vertical-align: top;'>";
                                result += "<table id='tblShipment1' style='background-color: #dcc0787d !important;width: 100%'>";
                                string result1 = "<tr>";
                                result1 = result1 + "<td class='thTitle' style='font-size: 13px;font-weight: bold;background-color: #9e7d59;color: white;padding: 4px;padding-left: 3px;padding-right: 5px;text-align: center;'> Tracking number </td><td class='Text' style='padding-left: 3px;font-size: 13px;text-align: center;'> " + (string)craziescrolls["TrackPackagesResponse"]["packageList"][0]["trackingNbr"] + " </td></tr>";
                                result1 = result1 + "<tr>";
                                result1 = result1 + "<td class='thTitle' style='font-size: 13px;font-weight: bold;background-color: #9e7d59;color: white;padding: 4px;padding-left: 3px;padding-right: 5px;text-align: center;'>  Weight </td><td class='Text' style='padding-left: 3px;font-size: 13px;text-align: center;'> " + (string)craziescrolls["TrackPackagesResponse"]["packageList"][0]["displayTotalLbsWgt"] + " </td></tr>";
                                result1 = result1 + "<tr>";
                                result1 = result1 + "<td class='thTitle' style='font-size: 13px;font-weight: bold;background-color: #9e7d59;color: white;padding: 4px;padding-left: 3px;padding-right: 5px;text-align: center;'> Total pieces </td><td class='Text' style='padding-left: 3px;font-size: 13px;text-align: center;'>" + (string)craziescrolls["TrackPackagesResponse"]["packageList"][0]["totalPieces"] + " </td></tr>";
                                result1 = result1 + "<tr>";
                                // The first entries of shipperRefList and
                                // specialHandlingServicesList are read without a check, so both
                                // lists must be non-empty or the method returns error. A second
                                // handling entry adds a Section row.
                                result1 = result1 + "<td class='thTitle' style='font-size: 13px;font-weight: bold;background-color: #9e7d59;color: white;padding: 4px;padding-left: 3px;padding-right: 5px;text-align: center;'> Shipper Reference </td><td class='Text' style='padding-left: 3px;font-size: 13px;text-align: center;'> " + (string)craziescrolls["TrackPackagesResponse"]["packageList"][0]["shipperRefList"][0] + " </td></tr>";
                                result1 = result1 + "<tr>";
                                result1 = result1 + "<td class='thTitle' style='font-size: 13px;font-weight: bold;background-color: #9e7d59;color: white;padding: 4px;padding-left: 3px;padding-right: 5px;text-align: center;'> Special Handling </td><td class='Text' style='padding-left: 3px;font-size: 13px;text-align: center;'> " + (string)craziescrolls["TrackPackagesResponse"]["packageList"][0]["specialHandlingServicesList"][0] + " </td></tr>";
                                if (((JArray)craziescrolls["TrackPackagesResponse"]["packageList"][0]["specialHandlingServicesList"]).Count > 1)
                                {
                                    result1 = result1 + "<tr>";
                                    result1 = result1 + "<td class='thTitle' style='font-size: 13px;font-weight: bold;background-color: #9e7d59;color: white;padding: 4px;padding-left: 3px;padding-right: 5px;text-align: center;'>  Section </td><td class='Text' style='padding-left: 3px;font-size: 13px;text-align: center;'> " + (string)craziescrolls["TrackPackagesResponse"]["packageList"][0]["specialHandlingServicesList"][1] + " </td></tr>";
                                }
                                result = result + result1;
                                result1 = "";
                                result += "</table></td>";
                                result += "<td style='vertical-align: top;'>";
                                result += "<table id='tblShipment2' style='background-color: #dcc0787d !important;width: 100%'>";
                                result1 += "<tr>";
                                result1 = result1 + "<td class='thTitle' style='font-size: 13px;font-weight: bold;background-color: #9e7d59;color: white;padding: 4px;padding-left: 3px;padding-right: 5px;text-align: center;'> Service </td><td class='Text' style='padding-left: 3px;font-size: 13px;text-align: center;'> " + (string)craziescrolls["TrackPackagesResponse"]["packageList"][0]["serviceDesc"] + " </td></tr>";
                                result1 = result1 + "<tr>";
                                result1 = result1 + "<td class='thTitle' style='font-size: 13px;font-weight: bold;background-color: #9e7d59;color: white;padding: 4px;padding-left: 3px;padding-right: 5px;text-align: center;'> Delivered To </td><td class='Text' style='padding-left: 3px;font-size: 13px;text-align: center;'> " + (string)craziescrolls["TrackPackagesResponse"]["packageList"][0]["delToDesc"] + " </td></tr>";
                                result1 = result1 + "<tr>";
                                result1 = result1 + "<td class='thTitle' style='font-size: 13px;font-weight: bold;background-color: #9e7d59;color: white;padding: 4px;padding-left: 3px;padding-right: 5px;text-align: center;'> Total Shipment Weight </td><td class='Text' style='padding-left: 3px;font-size: 13px;text-align: center;'> " + (string)craziescrolls["TrackPackagesResponse"]["packageList"][0]["displayTotalWgt"] + " </td></tr>";
                                result1 = result1 + "<tr>";
                                result1 = result1 + "<td class='thTitle' style='font-size: 13px;font-weight: bold;background-color: #9e7d59;color: white;padding: 4px;padding-left: 3px;padding-right: 5px;text-align: center;'>  Packaging </td><td class='Text' style='padding-left: 3px;font-size: 13px;text-align: center;'> " + (string)craziescrolls["TrackPackagesResponse"]["packageList"][0]["packaging"] + " </td></tr>";
                                result += result1;
                                result1 = "";
                                result += "</table>";
                                result += "</td>";
                                result += "</tr>";
                                result += "</tbody>";
                                result += "</table>";
                                result += "</th>";
                                result += "</tr>";
                                result += " </table>";
                                result += "</div>";
                            }
                            else
                            {
                                result += "<div id='mResult' style='background-color: #dcc0787d !important;text-align: center;padding: 40px;'>";
                                result += "<h2 style='font-size: 17px !important;'>No Data Found.</h2></div>";
                            }
                        }
                        // Named by user id, so each call replaces that user's previous page.
                        string str = ("TrackDiamond_" + UserId) + ".htm";
                        string trackdiamondInfo = HttpContext.Current.Server.MapPath("~/Files/TrackDiamondFiles");
                        // The folder is created on first use, so WriteAllText does not fail on a
                        // missing directory.
                        if (!Directory.Exists(trackdiamondInfo))
                        {
                            Directory.CreateDirectory(trackdiamondInfo);
                        }

                        File.WriteAllText(trackdiamondInfo + "\\" + str, result);

                        // Site-relative path of the written page, returned in place of the HTML
                        // itself.
                        Res = "/Files/TrackDiamondFiles/" + str;
                        return Res;
                    }
                    else if (Convert.ToString(dt.Rows[0]["WEBSITE_NAME"]).Trim().ToUpper() == "WWW.ALVELIA.COM")
                    {
                        AlveLiaServices objOnlineApis = new AlveLiaServices();
                        // The service is queried with the track number passed in, not with
                        // TRACK_NO from the row.
                        DataSet result = objOnlineApis.iZalvelor_GetShipmentTrackingDetails(TrackDiamondNo);

                        DatatableToJson(result.Tables[0], 0, null);
                        DatatableToJson(result.Tables[1], 0, null);

                        DataTable dt1 = result.Tables[0];
                        DataTable dt2 = result.Tables[1];

                        string[] columnNames = dt2.Columns.Cast<DataColumn>().Select(x => x.ColumnName).ToArray();

                        string res1 = "<div id='result' class='inner' style='min-height: 469px; padding: 0px; font-family: Verdana, Geneva, Tahoma, sans-serif;box-shadow: 0 6px 15px rgba(0, 0, 0, 0.48);margin: auto;width: 1034px;'>";
                        res1 += "<div class='row' id='SHipmentNameDiv'>";
                        res1 += "<div class='col-sm-12' style='text-align:center; font-weight: bold;height: 50px;padding: 12px;color:#d41212;font-size: large;'>";
                        res1 += "<span id='SHipmentName'>WWW.ALVELIA.COM</span></div> </div>";
                        res1 += "<table style='margin-left: 44px;'><tr id='trHistory' align= 'center'>";
                        res1 += "<th><table id='tblTravelHistory' style='width: 850px; margin-left: 0%;'>";
                        res1 += "<tr><th colspan='8' align=center><h2 style='font-size: 16px;color: #0000A0;margin: 0px 0px 5px 0px;padding-top: 20px;font-weight: bold;border-bottom-width: 1px;border-bottom-style: solid;border-bottom-color: #0000A0;padding-bottom: 2px;padding-left: 0px;'>Travel History</h2> </th></tr>";
                        res1 += "<tr><th style='font-size: 12px;font-weight: bold;background-color: #9e7d59;color: white;padding:2px;' class='thTitle'>ShipperCountry</th><th style='font-size: 12px;font-weight: bold;background-color: #9e7d59;color: white;padding:5px;' class='thTitle'>CosigneeCountry</th><th style='font-size: 12px;font-weight: bold;background-color: #9e7d59;color: white;padding:5px;' class='thTitle'>ShipmentDate</th><th style='font-size: 12px;font-weight: bold;background-color: #9e7d59;color: white;padding:5px;' class='thTitle'>ArrivalDate</th><th style='font-size: 12px;font-weight: bold;background-color: #9e7d59;color: white;padding:5px;' class='thTitle'>MajorShipmentStatusId</th><th style='font-size: 12px;font-weight: bold;background-color: #9e7d59;color: white;padding:5px;' class='thTitle'>MajorShipmentStatus</th><th style='font-size: 12px;font-weight: bold;background-color: #9e7d59;color: white;padding:5px;' class='thTitle'>MinorShipmentStatus</th></tr>";
                        // Reads the first seven cells of the first row of table 0; fewer rows or
                        // columns throw, and the method returns error.
                        res1 = res1 + "<tr><td style='font-size: 13px;'>" + dt1.Rows[0][0] + "<td style='font-size: 13px;'>" + dt1.Rows[0][1] + "<td style='font-size: 13px;'>" + dt1.Rows[0][2] + "<td style='font-size: 13px;'>" + dt1.Rows[0][3] + "<td style='font-size: 13px;'>" + dt1.Rows[0][4] + "<td style='font-size: 13px;'>" + dt1.Rows[0][5] + "<td style='font-size: 13px;'>" + dt1.Rows[0][6] + "";
                        res1 += "</tr>";
                        res1 += "</table></th>";

                        res1 += "</tr><tr align='center'><th>";
                        res1 += "<table id='tblShipment' style='width: 850px; margin-left: 0%;'>";
                        res1 += "<tbody><tr><th colspan='8' align=center><h2 style='font-size: 16px;color: #0000A0;margin: 0px 0px 5px 0px;padding-top: 20px;font-weight: bold;border-bottom-width: 1px;border-bottom-style: solid;border-bottom-color: #0000A0;padding-bottom: 2px;padding-left: 0px;' class='shipmentfactsh2'> Shipment Facts </h2> </th></tr>";
                        string res2 = "";
                        // The shipment facts table is generic: one header per column of table 1
                        // and one row per data row, in column order.
                        for (int i = 0; i < columnNames.Length; i++)
                        {
                            res2 = res2 + "<th style='font-size: 12px;font-weight: bold;background-color: #9e7d59;color: white;padding:5px;' class='thTitle'>" + columnNames[i] + "</th>";
                        }
                        res1 = res1 + "<tr>" + res2 + "</tr>";
                        res2 = "";
                        for (int i = 0; i < dt2.Rows.Count; i++)
                        {
                            res2 = res2 + "<tr>";
                            for (int j = 0; j < columnNames.Length; j++)
                            {
                                res2 = res2 + "<td style='font-size: 13px;' class='text'>" + dt2.Rows[i][j] + "</td>";
                            }
                            res2 = res2 + "</tr>";
                        }
                        res1 += res2;
                        res2 = "";
                        res1 += "</tr>";
                        res1 += "</tbody>";
                        res1 += "</table>";
                        res1 += "</th>";
                        res1 += "</tr>";
                        res1 += " </table>";
                        res1 += "</div>";

                        string str1 = ("TrackDiamond_" + UserId) + ".htm";
                        string trackdiamondInfo1 = HttpContext.Current.Server.MapPath("~/Files/TrackDiamondFiles");
                        if (!Directory.Exists(trackdiamondInfo1))
                        {
                            Directory.CreateDirectory(trackdiamondInfo1);
                        }

                        File.WriteAllText(trackdiamondInfo1 + "\\" + str1, res1);

                        return "/Files/TrackDiamondFiles/" + str1;
                    }
                    else if (Convert.ToString(dt.Rows[0]["WEBSITE_NAME"]).Trim().ToUpper() == "WWW.BRINKSGLOBAL.COM")
                    {
                        string url = (System.Configuration.ConfigurationManager.AppSettings["JsonpProxyUrl"] ?? "https://jsonp-proxy.example/") + "?url=https://www.brinksglobal.com/TrackView.aspx?a=" + dt.Rows[0]["TRACK_NO"];
                        string result = GetString(url);
                        result = result.Replace("css/default.css", "https://www.brinksglobal.com/css/default.css");
                        result = result.Replace("images/BrinksLOGO_RII.png", "https://www.brinksglobal.com/images/BrinksLOGO_RII.png");
                        // The appended script hides the page's Button1 and Button2 elements when
                        // it runs in the browser.
                        result += "<script language='javascript' type='text/javascript'>";
                        result += "document.getElementById('Button1').style.display = 'none';";
                        result += "document.getElementById('Button2').style.display = 'none';</script>";

                        string str = ("TrackDiamond_" + UserId) + ".htm";
                        string trackdiamondInfo = HttpContext.Current.Server.MapPath("~/Files/TrackDiamondFiles");
                        if (!Directory.Exists(trackdiamondInfo))
                        {
                            Directory.CreateDirectory(trackdiamondInfo);
                        }

                        File.WriteAllText(trackdiamondInfo + "\\" + str, result);
                        return "/Files/TrackDiamondFiles/" + str;
                    }
                    else if (Convert.ToString(dt.Rows[0]["WEBSITE_NAME"]).Trim().ToUpper() == "WWW.SEQUEL.CO.IN")
                    {
                        // Fixed notice that shows the requested track number, with no external
                        // fetch.
                        string result = "<div class='' style='text-align: center;'><span id='forsequel' style='font-size:42px;color:#754e1a;'>SEQUEL</span><br/><span style='position:relative;top:21px'><span style='font-weight:bold;color:#754e1a;'>Track No:- </span><span style='font-weight:bold;'>" + TrackDiamondNo + "</span></span> <br/> <span style='position:relative;top:32px'> For more detail for domestic parcel tracking visit <a style='text-decoration: underline !important;font-weight:bold;' target='_blank' href='https://sequel247.com/login'>Sequel(www.sequel247.com)</a>  for international its under process when avilable then we will update accordingly.</span></div>";
                        string str = ("TrackDiamond_" + UserId) + ".htm";
                        string trackdiamondInfo = HttpContext.Current.Server.MapPath("~/Files/TrackDiamondFiles");
                        if (!Directory.Exists(trackdiamondInfo))
                        {
                            Directory.CreateDirectory(trackdiamondInfo);
                        }
                        File.WriteAllText(trackdiamondInfo + "\\" + str, result);
                        return "/Files/TrackDiamondFiles/" + str;
                    }
                    else
                    {
                        return "No Track History Found.";
                    }
                }
                else
                {
                    return "NO_RECORD";
                }
            }
            catch (Exception exc)
            {
                ExceptionHelper.AddException(exc);
                return "error";
            }
        }
        /// <summary>
        /// Builds an SQL condition matching stones with the same CUT, POLISH, SYMM, FLS, PURITY,
        /// POINTER_NO, COLOR and SHAPE as the given packet. Literals use doubled quotes, so the
        /// text reads correctly once placed inside a single-quoted argument, as CountStock's
        /// conditions do. If the packet is not found, it falls back to a condition on s.packet_no
        /// for that packet. Exceptions propagate to the caller.
        /// </summary>
        public static string GetPacketCondition(string PacketNo)
        {
            try
            {
                string SqlCondition = string.Empty;
                PribevioSqlDB oDB = new PribevioSqlDB();
                // The packet is placed inside IN ('...') as one quoted value, so a single packet
                // number is expected.
                string strSql = "SELECT CUT,POLISH,SYMM,FLS,PURITY,POINTER_NO,COLOR,SHAPE FROM STOCK WHERE PACKET_NO IN ('" + EscapeSql(PacketNo) + "')";

                DataTable dt = new DataTable();

                dt = oDB.GetData(strSql);

                if (dt != null && dt.Rows.Count > 0)
                {
                    if (dt.Rows[0]["CUT"] != null)
                    {
                        // For a packet with CUT EX, this adds And cut=''EX'', which reads as
                        // cut='EX' once the surrounding argument's quoting is removed.
                        SqlCondition = SqlCondition + " And cut=''" + dt.Rows[0]["CUT"].ToString() + "''";
                    }
                    else
                    {
                        SqlCondition = SqlCondition + " And cut=NULL";
                    }
                    if (dt.Rows[0]["POLISH"] != null)
                    {
                        SqlCondition = SqlCondition + " And POLISH=''" + dt.Rows[0]["POLISH"].ToString() + "''";
                    }
                    else
                    {
                        SqlCondition = SqlCondition + " And POLISH=NULL";
                    }
                    if (dt.Rows[0]["SYMM"] != null)
                    {
                        SqlCondition = SqlCondition + " And SYMM=''" + dt.Rows[0]["SYMM"].ToString() + "''";
                    }
                    else
                    {
                        SqlCondition = SqlCondition + " And SYMM=NULL";
                    }
                    if (dt.Rows[0]["FLS"] != null)
                    {
                        SqlCondition = SqlCondition + " And FLS=''" + dt.Rows[0]["FLS"].ToString() + "''";
                    }
                    else
                    {
                        SqlCondition = SqlCondition + " And FLS=NULL";
                    }
                    if (dt.Rows[0]["PURITY"] != null)
                    {
                        SqlCondition = SqlCondition + " And PURITY=''" + dt.Rows[0]["PURITY"].ToString() + "''";
                    }
                    else
                    {
                        SqlCondition = SqlCondition + " And PURITY=NULL";
                    }

                    // POINTER_NO is added in every case, with no null branch like the other
                    // fields.
                    SqlCondition = SqlCondition + " And POINTER_NO=''" + dt.Rows[0]["POINTER_NO"].ToString() + "''";

                    if (dt.Rows[0]["COLOR"] != null)
                    {
                        SqlCondition = SqlCondition + " And COLOR=''" + dt.Rows[0]["COLOR"].ToString() + "''";
                    }
                    else
                    {
                        SqlCondition = SqlCondition + " And COLOR=NULL";
                    }
                    if (dt.Rows[0]["SHAPE"] != null)
                    {
                        SqlCondition = SqlCondition + " And SHAPE=''" + dt.Rows[0]["SHAPE"].ToString() + "''";
                    }
                    else
                    {
                        SqlCondition = SqlCondition + " And SHAPE=NULL";
                    }
                }
                else
                {
                    // Quotes are doubled twice because the value passes through two levels of
                    // quoting: a'b becomes a''''b here, a''b inside the outer argument, and a'b in
                    // the final comparison. The condition requires the receiving query to alias
                    // the stock table as s.
                    SqlCondition = " and s.packet_no in (''" + EscapeSql(EscapeSql(PacketNo)) + "'')";
                }
                return SqlCondition;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Passes both values, with quotes doubled, to SP_GET_COM_USER_SALES_DATA and returns its
        /// table unchanged.
        /// </summary>
        public static DataTable GetUserSalesData(string USERSALESCOMP, string Type)
        {
            PribevioSqlDB oDB = new PribevioSqlDB();
            DataTable Dt = new DataTable();
            Dt =oDB.GetData("SP_GET_COM_USER_SALES_DATA '" + EscapeSql(USERSALESCOMP) + "','"+ EscapeSql(Type) +"'");
            return Dt;
        }

        /// <summary>
        /// Returns SP_GET_INT_STAGE_CHECK's result for the packet as is, with the packet's quotes
        /// doubled.
        /// </summary>
        public static DataTable CheckStageStatus(string PacketNO)
        {
            PribevioSqlDB oDB = new PribevioSqlDB();
            DataTable Dt = new DataTable();
            Dt = oDB.GetData("SP_GET_INT_STAGE_CHECK '" + EscapeSql(PacketNO) +"'");
            return Dt;
        }
        /// <summary>
        /// Returns SP_GET_QUOTE_AUTO_RAP_SHOW's rows through GetJSONString, with captions taken
        /// from the table itself. Database errors return NO-DATA. A failure inside GetJSONString
        /// comes back as its exception message instead, because that method catches its own errors.
        /// </summary>
        public static string GetQuoteAutoRapShow()
        {
            var Result = string.Empty;
            try
            {
                PribevioSqlDB oDB = new PribevioSqlDB();
                DataTable dt = new DataTable();
                dt = oDB.GetData("SP_GET_QUOTE_AUTO_RAP_SHOW");
                Result = GetJSONString(dt, null);
            }
            catch (Exception)
            {
                return "NO-DATA";
            }
            return Result;
        }
        /// <summary>
        /// Returns SP_GET_ADDITIONAL_DISC's rows for the packet as GetJSONString output. Database
        /// errors give NO-DATA, while serialization errors come back as GetJSONString's message
        /// text.
        /// </summary>
        public static string getadditiondiscount(string Packet_No)
        {
            var Result = string.Empty;
            try
            {
                PribevioSqlDB oDB = new PribevioSqlDB();
                DataTable dt = new DataTable();
                dt = oDB.GetData("dbo.SP_GET_ADDITIONAL_DISC '"+EscapeSql(Packet_No)+"'");
                Result = GetJSONString(dt, null);
            }
            catch (Exception)
            {
                return "NO-DATA";
            }
            return Result;
        }

        /// <summary>
        /// Doubles every single quote so the value can sit inside a T-SQL string literal, turning
        /// a'b into a''b. Null passes through as null, which concatenates as empty text.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
