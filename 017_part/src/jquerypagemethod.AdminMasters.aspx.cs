/*
 * Static page methods back the admin screens as JSON web methods callable from client script. They
 * hold session flags for a modify/search flow, list registrations and login logs, export users and
 * logs to Excel, and list or delete rows in several master tables. Almost every method creates its
 * own database helper, builds one SQL string, and returns either the rows through DatatableToJson
 * or a short status string. The modify methods share session keys and work in order:
 * ModifySessionValue moves ACTIVE_FIELD into MODIFY_ACTIVE_FIELD, GetModifySession reads that
 * value once, and ResetModifySearch clears the search keys.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Net.Security;
using System.Web;
using System.Web.Security;
using System.Web.Services;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.WebControls;
using System.Xml.Linq;
using MainWebsite;
using MainWebsite.WebLib;
using System.Xml.XPath;
using System.Text.RegularExpressions;
using System.IO;
using System.Xml.Serialization;
using System.Web.Script.Serialization;
using System.Web.Configuration;
using System.Net.Mail;
using HiQPdf = System.Drawing;
using System.Linq;
using System.Web.Script;
using System.Web.Script.Services;
using System.Reflection.Emit;

public partial class jquerypagemethod : System.Web.UI.Page
{
    #region  Modify Code

    /// <summary>
    /// Returns the stored modify field as a string. It returns an empty string when the key is
    /// absent or reading it throws. Because the finally block removes the key on every path, the
    /// value can be read only once, and an immediate second call returns an empty string.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    public static string GetModifySession()
    {
        try
        {
            if (HttpContext.Current.Session["MODIFY_ACTIVE_FIELD"] != null)
            {
               
                string qwry = Convert.ToString(HttpContext.Current.Session["MODIFY_ACTIVE_FIELD"]);
                return  qwry;
                                
            }
            else
            {
                return "";
            }
        }
        catch
        {
            return "";
        }
        finally
        {
            // This runs after either return, so the value is consumed even when the conversion
            // fails.
            HttpContext.Current.Session.Remove("MODIFY_ACTIVE_FIELD");
        }
    }

    /// <summary>
    /// Clears the four search keys and the modify field, swallows any error, and always returns an
    /// empty string.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    public static string ResetModifySearch()
    {
        try
        {
            // Setting these keys to null makes the null checks in GetModifySession and
            // ModifySessionValue treat them as absent.
            HttpContext.Current.Session["SEARCH_PARAM"] = null; 
            HttpContext.Current.Session["SEARCH_WHERE"] = null;
            HttpContext.Current.Session["SEARCH_FILTER"] = null;
            HttpContext.Current.Session["ACTIVE_FIELD"] = null;

            if (HttpContext.Current.Session["MODIFY_ACTIVE_FIELD"] != null)
            {
                 HttpContext.Current.Session["MODIFY_ACTIVE_FIELD"] = null;
            }
        }
        catch
        {
        }
        return "";
    }
    /// <summary>
    /// Copies ACTIVE_FIELD as a string into MODIFY_ACTIVE_FIELD, then removes ACTIVE_FIELD, so the
    /// value ends up under exactly one key. It does nothing when ACTIVE_FIELD is missing.
    /// GetModifySession returns a value only after this method has run.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    public static void ModifySessionValue()
    {
        if (HttpContext.Current.Session["ACTIVE_FIELD"] != null)
        {
            HttpContext.Current.Session["MODIFY_ACTIVE_FIELD"] = "";
            HttpContext.Current.Session["MODIFY_ACTIVE_FIELD"] = Convert.ToString(HttpContext.Current.Session["ACTIVE_FIELD"]);
            HttpContext.Current.Session.Remove("ACTIVE_FIELD");
        }
    }

    #endregion

    /// <summary>
    /// Runs IS_NEW_ARRIVAL_STONE with the packet number as a quoted literal and returns its scalar
    /// as a string. A null packet number is sent as an empty literal, and single quotes are
    /// doubled, so A'1 goes out as 'A''1'.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    public static string CheckIsNewArrival(string PacketNo)
    {

        PribevioSqlDB MyData = new PribevioSqlDB();
        string IsNEW_ARRIVAL_STOCK = Convert.ToString(MyData.ExecuteMyScalar("IS_NEW_ARRIVAL_STONE '" + (PacketNo ?? "").Replace("'", "''") + "'"));

        return IsNEW_ARRIVAL_STOCK;
    }
    /// <summary>
    /// The user id comes from the session, not from the caller. The result of
    /// UserData.ChangePassword is passed back unchanged.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    public static string ChangePassword(string OLD_PASSWORD, string NEW_PASSWORD)
    {
        HttpContext context = HttpContext.Current;
        return UserData.ChangePassword(Utilities.StrToInt(context.Session["USER_ID"]), OLD_PASSWORD, NEW_PASSWORD);
    }

    #region registration

    /// <summary>
    /// Lists users with STATUS 2, newest registration first, with the name built as first name, a
    /// space, and last name.
    /// </summary>
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    [WebMethod(EnableSession = true)]
    public static string NewCustomer()
    {
        string str = string.Empty;
        PribevioSqlDB MyCls = new PribevioSqlDB();
        DataTable dt = new DataTable();
        str = "SELECT USER_ID, FIRST_NAME +' '+ LAST_NAME AS NAME,REG_DATE,COMPANY_NAME,COUNTRY,EMAIL_ID FROM USER_MAS WHERE STATUS=2 ORDER BY REG_DATE DESC";
        dt = MyCls.GetData(str);
        return DatatableToJson(dt, 0);
    }


    /// <summary>
    /// Lists users with STATUS 1 whose expiry day is already past.
    /// </summary>
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    [WebMethod(EnableSession = true)]
    public static string ExpireCustomer()
    {
        string str = string.Empty;
        PribevioSqlDB MyCls = new PribevioSqlDB();
        DataTable dt = new DataTable();
        // Style 23 turns both values into yyyy-mm-dd text, so the comparison is by calendar day
        // only and ignores time. A user who expires today is not listed yet, but one who expired
        // the day before is.
        str = "SELECT USER_ID, FIRST_NAME +' '+ LAST_NAME AS NAME,EXPIRE_DATE,COMPANY_NAME,COUNTRY,EMAIL_ID FROM USER_MAS WHERE STATUS=1 AND CONVERT(VARCHAR(10),GETDATE(),23) > CONVERT(VARCHAR(10),EXPIRE_DATE,23)";

        dt = MyCls.GetData(str);
        return DatatableToJson(dt, 0);
    }

    /// <summary>
    /// Both arguments must parse as integers, or the method returns without touching the table.
    /// Only the parsed numbers reach the statement, so userId 12 and status 1 produce: Update
    /// user_mas set status=1 where user_id=12.
    /// </summary>
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    [WebMethod(EnableSession = true)]
    public static void changeNewUserStatus(string userId, string status)
    {
        string str = string.Empty;
        PribevioSqlDB MyCls = new PribevioSqlDB();
        int statusValue;
        int userIdValue;
        if (!int.TryParse(status, out statusValue) || !int.TryParse(userId, out userIdValue)) { return; }
          MyCls.ExecuteQuary("Update user_mas set status="+statusValue+" where user_id=" + userIdValue);
        
    }
    #endregion



    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json, UseHttpGet = true)]
    public static string saveCompanyData()
    {
        return "";
    }

    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    public static string getCompanyData()
    {
        return "";
    }

    /// <summary>
    /// Loads the result of UserDataExcelExport, drops the internal and flag columns, and turns the
    /// remaining column names into headers. It then writes the file under ~/Stock through
    /// CommonExcelExport and returns the base name User.
    /// </summary>
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    [WebMethod(EnableSession = true)]
    public static string UserExcelExport()
    {
        PribevioSqlDB dbStockData = new PribevioSqlDB();
        MainExcelExport excelExport = new MainExcelExport();
        DirectoryInfo directory = new DirectoryInfo(HttpContext.Current.Server.MapPath("~/Stock"));
        DataTable dtUser = new DataTable();
        dtUser = dbStockData.GetData("UserDataExcelExport");
        string[] strColumnsRemove;
        string Filename = string.Empty;
        strColumnsRemove = new string[] { "USER_ID", "PASSWORD", "MEMBER_TYPE", "GROUP_ID", "SHOW_REAL_IMG", "SHOW_DIAGRAM_IMG", "SHOW_ASST_SCOPE_IMAGE", "SHOW_HEART_IMG", "SHOW_ARROW_IMG", "SHOW_CERTIFICATE_IMG", "SHOW_VIDEO", "KEEP_ME_UPDATED", "STATUS", "SALESMAN_CODE" };
        // Columns.Remove throws ArgumentException for a name the table lacks, so the result set
        // must contain every name in the list.
        foreach (string column in strColumnsRemove) { dtUser.Columns.Remove(column); }
        
        Filename = "User";
        string toExcel = "";
        string[] columnNames = dtUser.Columns.Cast<DataColumn>().Select(x => x.ColumnName).ToArray();
        // Each header is the column name in lower case with underscores turned into spaces, so
        // COMPANY_NAME becomes company name. The names are joined with commas and then split
        // again, so the header count matches the column count only while no column name contains a
        // comma.
        foreach (string column in columnNames) { toExcel += column.ToLower().Replace("_", " ") + ","; }

        // Cuts off the trailing comma. At least one column must remain, because an empty string
        // would make this Substring(0, -1) and throw.
        toExcel = toExcel.Substring(0, toExcel.Length - 1);
        string[] Headers = toExcel.Split(',');
        excelExport.CommonExcelExport(directory, dtUser, Headers, Filename);
        return Filename;
    }





    /// <summary>
    /// Exports the login log joined to user names. whereCond is appended right after the join
    /// condition, so it must be empty or start with AND. The headers are the SQL aliases as
    /// written, such as Sr. and Login Time, and the file base name is UserLog.
    /// </summary>
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    [WebMethod(EnableSession = true)]
    public static string LogExcelExport(string whereCond)
    {
        PribevioSqlDB dbStockData = new PribevioSqlDB();
        MainExcelExport excelExport = new MainExcelExport();
        DirectoryInfo directory = new DirectoryInfo(HttpContext.Current.Server.MapPath("~/Stock"));
        DataTable dtUser = new DataTable();

        // Styles 105 and 108 render each time as dd-mm-yyyy hh:mi:ss. Duration subtracts two
        // datetimes and shows the result with style 108, so only the time of day of the difference
        // appears: a 25-hour session shows 01:00:00, and a null logout time gives a null duration.
        string strSQL = " Select ROW_NUMBER() OVER (order by a.SRNO) AS 'Sr.',B.FIRST_NAME +' '+ B.LAST_NAME AS 'Name', b.COMPANY_NAME as 'Company Name',B.EMAIL_ID as 'Email Id'," + Environment.NewLine +
                     "CONVERT(VARCHAR,LOGIN_TIME,105)+' '+CONVERT(VARCHAR,LOGIN_TIME,108) as 'Login Time',CONVERT(VARCHAR,LOGOUT_TIME,105)+' '+CONVERT(VARCHAR,LOGOUT_TIME,108) as 'Logout Time',IP_ADDRESS as 'IP Address',A.CITY as City,A.STATE as State,A.COUNTRY as Country,CONVERT (VARCHAR,LOGOUT_TIME-LOGIN_TIME,108)AS Duration" + Environment.NewLine +
                     "FROM  User_Log a,USER_MAS b  WHERE b.USER_ID=a.USER_ID " + whereCond;

        dtUser = dbStockData.GetData(strSQL);
        
        string Filename = string.Empty;
        Filename = "UserLog";

        string[] Headers = dtUser.Columns.Cast<DataColumn>().Select(x => x.ColumnName).ToArray();
        excelExport.CommonExcelExport(directory, dtUser, Headers, Filename);
        return Filename;
    }

    #region USER_LOG
    /// <summary>
    /// Serves one page of the login log to a grid that sends iDisplayStart, iDisplayLength and
    /// sEcho on the query string. The values are read from the request rather than from method
    /// parameters. The method returns serialized JSON, or the plain text NO_RECORD when the page
    /// has no rows.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json, UseHttpGet = true)]
    public static string GetUserLogGrid()
    {
        HttpContext context = HttpContext.Current;
        string strFetchData = string.Empty;
        context.Response.ContentType = "application/json";
        // int.Parse throws on non-numeric input. A length of 0 makes the page calculation below
        // divide by zero.
        int iDisplayLength = context.Request["iDisplayLength"] != null ? int.Parse(context.Request["iDisplayLength"]) : 10;
        int iDisplayStart = context.Request["iDisplayStart"] != null ? int.Parse(context.Request["iDisplayStart"]) : 0;
        
        string whereCondition = context.Request["WhereCondi"];
        // With start 20 and length 10 the page is 3, and the filter keeps row numbers 21 to 30.
        // Integer division snaps a start of 25 back to page 3 as well.
        int currentPage = (iDisplayStart / iDisplayLength) + 1;


        PribevioSqlDB MyData = new PribevioSqlDB();
        int sEcho = context.Request["sEcho"] != null ? int.Parse(context.Request["sEcho"]) : 0;
        
        // The count uses the same join and the same caller filter as the page query, so it is the
        // total of all matching rows, not just this page.
        object totalCount = MyData.ExecuteMyScalar(" SELECT  count(*) FROM  User_Log a,USER_MAS b  WHERE b.USER_ID=a.USER_ID " + whereCondition);

         // The inner query numbers the rows by SRNO descending so the newest entries come first.
         // The outer BETWEEN then keeps a single page.
         string str = "SELECT  S1.* FROM ( " + Environment.NewLine +
                       " SELECT A.SRNO, ROW_NUMBER() OVER (order by a.SRNO desc) AS ROWNUMBER ,B.FIRST_NAME +' '+ B.LAST_NAME AS CUST_NAME, b.COMPANY_NAME,B.EMAIL_ID,"+ 
                     Environment.NewLine + "CONVERT(VARCHAR,LOGIN_TIME,105)+' '+CONVERT(VARCHAR,LOGIN_TIME,108) as LOGIN_TIME,CONVERT(VARCHAR,LOGOUT_TIME,105)+' '+CONVERT(VARCHAR,LOGOUT_TIME,108) as LOGOUT_TIME,IP_ADDRESS as IP_ADDRESS,A.CITY,A.STATE,A.COUNTRY,CONVERT (VARCHAR,LOGOUT_TIME-LOGIN_TIME,108)AS DURATION,A.LOG_TYPE,"+
                     Environment.NewLine + "b.USER_ID FROM  User_Log a,USER_MAS b  WHERE b.USER_ID=a.USER_ID " + whereCondition + " ) S1" + Environment.NewLine + 
                    " WHERE ROWNUMBER BETWEEN ((" + currentPage + "-1)*" + iDisplayLength + ") + 1 AND " + currentPage + "*" + iDisplayLength;
        DataTable dt = MyData.GetData(str);
        if (dt != null && dt.Rows.Count > 0)
        {
            string[] Heders = dt.Columns.Cast<DataColumn>().Select(x => x.ColumnName).ToArray();
            List<DataRow> rows = dt.Rows.Cast<DataRow>().ToList();
            List<List<string>> lstRow = new List<List<string>>();
            List<string> Row;
            foreach (DataRow dr in rows)
            {
                Row = new List<string>();
                for (int i = 0; i < Heders.Length; i++)
                {
                    // Every cell is turned into text by ToString, so a DBNull value becomes an
                    // empty string.
                    Row.Add(dr[Heders[i].ToString()].ToString());
                }
                lstRow.Add(Row);
            }
            // sEcho is sent back as received. iTotalRecords holds the number of rows on this page,
            // and iTotalDisplayRecords holds the full filtered count.
            var output = new { sEcho = sEcho, aaData = lstRow, iTotalRecords = rows.Count(), iTotalDisplayRecords = totalCount };
            var ser = new JavaScriptSerializer();
            strFetchData = ser.Serialize(output);
        }
        else
        {
            // A page past the end also lands here, so the client gets NO_RECORD rather than an
            // empty JSON array.
            strFetchData = "NO_RECORD";
        }
        return strFetchData;
    }



    /// <summary>
    /// Lists the actions logged for one session, with the time in dd-mm-yyyy hh:mi:ss form.
    /// sessionid goes into the query unquoted, so it must be a numeric value.
    /// </summary>
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    [WebMethod(EnableSession = true)]
    public static string UserActivity(string sessionid)
    {
        string str = string.Empty;
        PribevioSqlDB MyCls = new PribevioSqlDB();
        DataTable dt = new DataTable();
        str = "SELECT ACTION_TYPE,CONVERT(VARCHAR,TRANS_DATE,105)+' '+CONVERT(VARCHAR,TRANS_DATE,108)AS TRANS_DATE, SEARCH,NARRATION FROM USER_LOG_DETAIL WHERE SESSION_ID=" + sessionid + "";
        dt = MyCls.GetData(str);
        return DatatableToJson(dt, 0);
    }

    
   /// <summary>
   /// Builds a user dropdown: a placeholder row with id -1, then each distinct user that has log
   /// entries, optionally narrowed by whereCondition. The placeholder is selected from User_Log
   /// itself, so when the log table is empty the result has no placeholder either.
   /// </summary>
   [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    [WebMethod(EnableSession = true)]
    public static string FillUserLogddl(string whereCondition) 
        {
        HttpContext context = HttpContext.Current;
        PribevioSqlDB MyCls = new PribevioSqlDB();
        DataTable dt = new DataTable();
        dt = MyCls.GetData("SELECT DISTINCT -1 AS USER_ID,'<--SELECT-->' AS USER_NAME FROM User_Log UNION ALL SELECT DISTINCT A.USER_ID,B.USER_NAME FROM USER_MAS B,User_Log A WHERE A.USER_ID=B.USER_ID  " + whereCondition);
        return DatatableToJson(dt, 0);
        }
        #endregion


    #region

   
    /// <summary>
    /// Joins categories to their parameter type, shows STATUS as True or False, and orders by the
    /// parameter SRNO and then ORDER_NO. whereCondition goes before ORDER BY, so it must be empty
    /// or a run of AND clauses.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    public static string GetCategoryMasterGrid(string whereCondition)
    {
        HttpContext context = HttpContext.Current;
        PribevioSqlDB MyData = new PribevioSqlDB();
        
        
        string strSelect = "SELECT A.SRNO,B.DESCRIPTION AS TYPE,A.CATEGORY,A.GROUP_NAME,A.DESCRIPTION ,A.TOOLTIP AS TOOLTIP ,A.ORDER_NO,CASE WHEN A.STATUS=1 THEN 'True' ELSE 'False' END AS STATUS,B.PARAMETER,A.CERTI_IMAGE AS IMAGE FROM CATEGORY_MAS A, " + Environment.NewLine +
                            "PARAMETER_MAS B WHERE A.TYPE=B.PARAMETER " + whereCondition + "    ORDER BY B.SRNO,A.ORDER_NO";
        DataTable dt = MyData.GetData(strSelect);
        return DatatableToJson(dt, 0);
    }

    /// <summary>
    /// Passes the filter straight to ParameterMas.GetParameterName and serializes what it returns.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    public static string FillCategoryMasterddl(string whereCondition)
    {
        HttpContext context = HttpContext.Current;
        DataTable dt = ParameterMas.GetParameterName(whereCondition);
        return DatatableToJson(dt, 0);

    }



    /// <summary>
    /// Loads the CONTROL_TYPE categories and inserts a Select row with CATEGORY -1 at index 0 in
    /// memory. This keeps the placeholder first whatever order the query returns.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    public static string FillControlType()
    {
        PribevioSqlDB MyData = new PribevioSqlDB();
        string strSelect = "SELECT CATEGORY,DESCRIPTION FROM CATEGORY_MAS WHERE TYPE='CONTROL_TYPE'";
        DataTable dt = MyData.GetData(strSelect);
        DataRow row = dt.NewRow();
        row["CATEGORY"] = "-1";
        row["DESCRIPTION"] = "Select";
        dt.Rows.InsertAt(row, 0);
        return DatatableToJson(dt, 0);

    }

    /// <summary>
    /// Returns the next order number for the ddlType category type, followed by a comma and a flag.
    /// If SHAPE has a maximum ORDER_NO of 7, the result is 8,1. SEARCH_CRITERIA and DAIMOND_REQUEST
    /// get flag 2. A type with no rows yet gets 1,0, because ISNULL turns the missing maximum into
    /// 0.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json, UseHttpGet = true)]
    public static string GetSortOrderCategoryMaster()
    {
        HttpContext context = HttpContext.Current;
        PribevioSqlDB MyData = new PribevioSqlDB();
        string strGetOrderNo = string.Empty;
        strGetOrderNo = Convert.ToString(MyData.ExecuteMyScalar("SELECT ISNULL(MAX(ORDER_NO),0) + 1 AS ORDER_NO FROM CATEGORY_MAS WHERE TYPE='" + (context.Request["ddlType"] ?? "").Replace("'", "''") + "'"));
        if (context.Request["ddlType"] == "SHAPE")
        { strGetOrderNo += ",1"; }
        else if (context.Request["ddlType"] == "SEARCH_CRITERIA" || context.Request["ddlType"] == "DAIMOND_REQUEST")
        { strGetOrderNo += ",2"; }
        else
        { strGetOrderNo += ",0"; }
        return strGetOrderNo;
    }


    /// <summary>
    /// Checks only the group name ROUND. It returns ExistRound when any category already uses that
    /// group, and an empty string otherwise.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json, UseHttpGet = true)]
    public static string GetGroupNameCategoryMaster()
    {
        HttpContext context = HttpContext.Current;
        PribevioSqlDB MyData = new PribevioSqlDB();
        if (context.Request["GroupName"] == "ROUND")
        {
            string str = "SELECT COUNT(SRNO) FROM CATEGORY_MAS WHERE GROUP_NAME = 'ROUND'";
            // Convert.ToInt16 accepts counts up to 32767 and throws OverflowException above that.
            int count = Convert.ToInt16(MyData.ExecuteMyScalar(str));
            if (count > 0)
            {
                return "ExistRound";
            }
        }
        return "";
    }

    /// <summary>
    /// Deletes categories by a comma-separated list of serial numbers. Everything except digits and
    /// commas is stripped, so 3,5 stays 3,5 but 3, 5;7 becomes 3,57. An empty list leaves IN( ),
    /// which fails, and the error is rethrown to the caller.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    public static string DeleteCategoryMasterGrid(string Srno)
    {
        try
        {
            string strInsert = string.Empty;
            PribevioSqlDB MyData = new PribevioSqlDB();
            strInsert = "DELETE FROM CATEGORY_MAS WHERE SRNO in( " + Regex.Replace(Srno ?? "", "[^0-9,]", "") + ")";
            MyData.ExecuteQuary(strInsert);
            // After the delete, Stock/CATEMAS.TXT is removed, and any error while deleting it is
            // ignored. The path is relative to the request's folder, not the application root.
            if (File.Exists(HttpContext.Current.Server.MapPath("Stock/CATEMAS.TXT"))) { try { File.Delete(HttpContext.Current.Server.MapPath("Stock/CATEMAS.TXT")); } catch { } }

            return "Success";
        }
        catch (Exception ex)
        {
            throw ex;
        }

    }

    /// <summary>
    /// Reads Image and Srno from the request instead of using the Srno parameter. Path.GetFileName
    /// drops any folder part, so an image of a/b/c.png deletes only c.png inside Thumbnail\Certi
    /// Images.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json, UseHttpGet = true)]
    public static string DeleteImageCategoryMaster(string Srno)
    {
        HttpContext context = HttpContext.Current;
        try
        {
            string strInsert = string.Empty;
            PribevioSqlDB MyData = new PribevioSqlDB();
            
            if (context.Request["Image"] != "")
            {
                string imageName = Path.GetFileName(context.Request["Image"] ?? "");
                if (File.Exists(HttpContext.Current.Server.MapPath(@"~/Thumbnail\Certi Images\" + imageName + "")))
                {
                    File.Delete(HttpContext.Current.Server.MapPath(@"~/Thumbnail\Certi Images\" + imageName + ""));
                }
            }

            // A Srno of 0 removes only the file. Any other value, stripped to digits, blanks
            // CERTI_IMAGE on that category row.
            if (context.Request["Srno"] != "0")
            {
                strInsert = "update  CATEGORY_MAS set CERTI_IMAGE = ''  WHERE SRNO = " + Regex.Replace(context.Request["Srno"] ?? "", "[^0-9]", "") + " ";
                MyData.ExecuteQuary(strInsert);


            }
            return "Success";
        }
        catch (Exception ex)
        {
            throw ex;
        }
    }


    /// <summary>
    /// Tries TYPE_MAS first, then PARAMETER_MAS, each with a -1 placeholder row. The placeholder is
    /// selected from TYPE_MAS itself, so an empty TYPE_MAS returns no rows at all, which triggers
    /// the fallback. UNION removes duplicate rows, and any error returns an empty string.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    public static string FillCateSynonymddl(string whereCondition)
    {
        HttpContext context = HttpContext.Current;
        PribevioSqlDB MyData = new PribevioSqlDB();
        DataTable dt = new DataTable();
        try
        {
            string strSelect = string.Empty;
            strSelect = "SELECT -1 AS SRNO,'<-----SELECT----->' AS PARAMETER ,'<-----SELECT----->' AS DESCRIPTION FROM TYPE_MAS UNION  SELECT SRNO,PARAMETER,DESCRIPTION  FROM  TYPE_MAS  WHERE 1=1 " + whereCondition + "";
            dt = MyData.GetData(strSelect);
            if (dt == null || dt.Rows.Count == 0)
            {
                strSelect = "SELECT -1 AS SRNO,'<-----SELECT----->' AS PARAMETER ,'<-----SELECT----->' AS DESCRIPTION  FROM PARAMETER_MAS UNION  SELECT SRNO,PARAMETER,DESCRIPTION  FROM  PARAMETER_MAS  WHERE 1=1  " + whereCondition + "";
                dt = new DataTable();
                dt = MyData.GetData(strSelect);
            }
            return DatatableToJson(dt, 0);
        }
        catch (Exception)
        {
            return "";
        }

    }


    /// <summary>
    /// WHERE 1=1 lets whereCondition be empty or start with AND.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    public static string GetCateSynonymGrid(string whereCondition)
    {
        HttpContext context = HttpContext.Current;
        PribevioSqlDB MyData = new PribevioSqlDB();
        string strSelect = "SELECT SRNO,TYPE,CATEGORY,SYNONYM FROM CATE_SYNONYM WHERE 1=1 " + whereCondition + "";
        DataTable dt = MyData.GetData(strSelect);
        return DatatableToJson(dt, 0);
    }


    /// <summary>
    /// Deletes synonyms by a list filtered to digits and commas. Unlike the other deletes, it logs
    /// the inner exception through ExceptionHelper and returns FAIL instead of throwing.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    public static string DeleteCateSynonymGrid(string Srno)
    {
        PribevioSqlDB MyData = new PribevioSqlDB();
        try
        {
            string strInsert = string.Empty;
            strInsert = "DELETE FROM CATE_SYNONYM WHERE SRNO in( " + Regex.Replace(Srno ?? "", "[^0-9,]", "") + ")";
            MyData.ExecuteQuary(strInsert);
            return "Success";
        }
        catch (Exception ex)
        {
            ExceptionHelper.AddException(ex.InnerException);
            return "FAIL";
        }
        finally
        {
            MyData = null;
        }
    }

    #region POINTER MASTER


    /// <summary>
    /// Returns every pointer row with its weight range, ordered by SRNO. whereCondition is not
    /// used.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    public static string GetPointerMasterGrid(string whereCondition)
    {
        HttpContext context = HttpContext.Current;
        PribevioSqlDB MyData = new PribevioSqlDB();
        string strSelect = "SELECT SRNO,POINTER,FROM_WEIGHT,TO_WEIGHT,ORDER_NO FROM POINTER_MAS ORDER BY SRNO ";
        DataTable dt = MyData.GetData(strSelect);
        return DatatableToJson(dt, 0);
    }


    /// <summary>
    /// Deletes pointer rows by a list filtered to digits and commas, and rethrows on failure.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    public static string DeletePointerMasterGrid(string Srno)
    {
        HttpContext context = HttpContext.Current;
        string strResult = string.Empty;
        try
        {
            string strInsert = string.Empty;
            PribevioSqlDB MyData = new PribevioSqlDB();
            strInsert = "DELETE FROM POINTER_MAS WHERE SRNO in( " + Regex.Replace(Srno ?? "", "[^0-9,]", "") + ")";
            MyData.ExecuteQuary(strInsert);
            return "Success";
        }
        catch (Exception ex)
        {
            throw ex;
        }

    }
    #endregion

    #region USER_GROUP_MASTER


    /// <summary>
    /// Ignores its argument and always asks UserData.GetUserGroup for groups with SRNO above 0.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    public static string GetUserGroupMasterGrid(string whereCondition)
    {
        DataTable dt = UserData.GetUserGroup(" AND SRNO > 0 ");
        return DatatableToJson(dt, 0);
    }

    /// <summary>
    /// Lists all user groups with a Select placeholder with SRNO 0 inserted at the top in memory.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    public static string FillUserGroupMasterddl(string whereCondition)
    {
        PribevioSqlDB MyData = new PribevioSqlDB();
        string strSelect = "SELECT SRNO,CAPTION FROM USER_GROUP";
        DataTable dt = new DataTable();
        dt = MyData.GetData(strSelect);
        DataRow row = dt.NewRow();
        row["SRNO"] = "0";
        row["CAPTION"] = "<--Select-->";
        dt.Rows.InsertAt(row, 0);
        return DatatableToJson(dt, 0);
    }


    /// <summary>
    /// Deletes user groups by a list filtered to digits and commas, and rethrows on failure.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    public static string DeleteUserGroupMasterGrid(string Srno)
    {
        HttpContext context = HttpContext.Current;
        string strResult = string.Empty;
        try
        {
            string strInsert = string.Empty;
            PribevioSqlDB MyData = new PribevioSqlDB();
            strInsert = "DELETE FROM USER_GROUP WHERE SRNO in( " + Regex.Replace(Srno ?? "", "[^0-9,]", "") + ")";
            MyData.ExecuteQuary(strInsert);
            return "Success";
        }
        catch (Exception ex)
        {
            throw ex;
        }

    }

    #endregion

    #region GENERAL_MASTER


    /// <summary>
    /// Returns every column of every GENERAL_MAS row. whereCondition is not used.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    public static string GetGeneralMasterGrid(string whereCondition)
    {
        HttpContext context = HttpContext.Current;
        PribevioSqlDB MyData = new PribevioSqlDB();

        string strSelect = "SELECT * FROM GENERAL_MAS";
        DataTable dt = MyData.GetData(strSelect);
        return DatatableToJson(dt, 0);

    }


    /// <summary>
    /// Lists the parameters whose PARA_TYPE is GENERAL.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    public static string FillGeneralMasterddl(string whereCondition)
    {
        HttpContext context = HttpContext.Current;
        PribevioSqlDB MyData = new PribevioSqlDB();

        DataTable dt = MyData.GetData("SELECT PARAMETER,DESCRIPTION FROM PARAMETER_MAS WHERE  PARA_TYPE ='GENERAL'  ");

        return DatatableToJson(dt, 0);

    }



    /// <summary>
    /// Returns the next ORDER_NO within the ddlType general type as plain text: a maximum of 4
    /// gives 5, and no rows gives 1. MAX always yields one row and ISNULL removes the null, so
    /// ToString always has a value.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json, UseHttpGet = true)]
    public static string GetSortOrderGeneralMaster()
    {
        PribevioSqlDB MyData = new PribevioSqlDB();
        HttpContext context = HttpContext.Current;
        string strGetOrderNo = string.Empty;
        strGetOrderNo = MyData.ExecuteMyScalar("SELECT ISNULL(MAX(ORDER_NO),0) + 1 FROM GENERAL_MAS  WHERE 1=1 AND GEN_TYPE ='" + (context.Request["ddlType"] ?? "").Replace("'", "''") + "'").ToString();
        return strGetOrderNo;
    }

    /// <summary>
    /// Deletes general rows by a list filtered to digits and commas, and rethrows on failure.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    public static string DeleteGeneralMasterGrid(string Srno)
    {
        HttpContext context = HttpContext.Current;
        string strResult = string.Empty;
        try
        {
            string strInsert = string.Empty;
            PribevioSqlDB MyData = new PribevioSqlDB();
            strInsert = "DELETE FROM GENERAL_MAS WHERE SRNO in( " + Regex.Replace(Srno ?? "", "[^0-9,]", "") + ")";
            MyData.ExecuteQuary(strInsert);
            return "Success";
        }
        catch (Exception ex)
        {
            throw ex;
        }

    }
    #endregion

    #region MEMBER_MASTER


    /// <summary>
    /// Lists members and shows IS_DEFAULT as IS_DEFAULT1. The value 1 becomes Default, and anything
    /// else becomes an empty string.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    public static string GetMemberMasterGrid(string whereCondition)
    {
        PribevioSqlDB MyData = new PribevioSqlDB();

        string strSelect = " select MEMBER_NO,MEMBER_TYPE,DESCRIPTION,DIFF,CASE WHEN IS_DEFAULT='1' THEN 'Default' WHEN  IS_DEFAULT='0' THEN '' ELSE '' END AS IS_DEFAULT1 from member_mas";
        DataTable dt = new DataTable();

        dt = MyData.GetData(strSelect);
        return DatatableToJson(dt, 0);

    }



    /// <summary>
    /// The list is matched against MEMBER_NO, not SRNO, after the same filter to digits and commas.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    public static string DeleteMemberMasterGrid(string Srno)
    {
        HttpContext context = HttpContext.Current;
        string strResult = string.Empty;
        try
        {
            string strInsert = string.Empty;
            PribevioSqlDB MyData = new PribevioSqlDB();
            strInsert = "DELETE FROM member_mas WHERE MEMBER_NO in( " + Regex.Replace(Srno ?? "", "[^0-9,]", "") + ")";
            MyData.ExecuteQuary(strInsert);
            return "Success";
        }
        catch (Exception ex)
        {
            throw ex;
        }

    }
        #endregion
        #endregion
    }
