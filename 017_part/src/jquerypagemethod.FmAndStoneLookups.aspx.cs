/*
 * Serves browser-side page methods that answer stone and FM lookups as JSON strings and record a
 * few user actions. Every method is static, and the only state they share is the ASP.NET session,
 * read mainly for USER_ID and LOG_ID. Most methods pass their arguments to DataQuery or
 * JqueryPageMethod and either return the string they get back or turn the returned DataTable into
 * JSON with DataTableToJSONWithStringBuilder. CountStock builds a filter string for the StockCount
 * procedure, and UpdateNewWebsitelogin writes an access log row and can hand back the user's
 * stored credentials inside a websiteaccess object.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Security;
using System.Net.Mail;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Data.OleDb;
using MainWebsite;
using MainWebsite.DataClass;
using System.Web.UI.HtmlControls;
using System.Web.Services;
using MainWebsite.Entity;
using System.IO.Compression;
using System.Web.Script.Services;

public partial class jquerypagemethod : System.Web.UI.Page
{
    #region FM


    /// <summary>
    /// Turns the lookup table for the packet into a JSON array string; a table with no rows gives
    /// an empty string rather than "[]".
    /// </summary>
    [WebMethod(EnableSession = true), ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static string CheckStoneLocation(string Packet_no, string fortransaction)
    {
        string json = "";
        DataTable dtnew = MainWebsite.DataClass.DataQuery.CheckStoneLocation(Packet_no, fortransaction);
        json = DataTableToJSONWithStringBuilder(dtnew);
        return json;
    }



    /// <summary>
    /// Anonymous callers are looked up as user "0", so the terms query always receives a user id
    /// and this method never throws for a missing session.
    /// </summary>
    [WebMethod(EnableSession = true), ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static string FmTerms()
    {
        string returnValue = "";
        string UserId = "";
        if (HttpContext.Current.Session["USER_ID"] != null)
        {
            UserId = Convert.ToString(HttpContext.Current.Session["USER_ID"]);
        }
        else
        {
            UserId = "0";
        }
        DataTable dtterms = MainWebsite.DataClass.DataQuery.FMTerms(UserId);
        returnValue = DataTableToJSONWithStringBuilder(dtterms);
        return returnValue;
    }
    /// <summary>
    /// Returns the JSON text that DataQuery.GetFmCost builds, unchanged; no conversion from a
    /// DataTable happens here.
    /// </summary>
    [WebMethod(EnableSession = true), ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static string GetFmCost(string PacketNO)
    {

        string json = MainWebsite.DataClass.DataQuery.GetFmCost(PacketNO);
        return json;
    }

    /// <summary>
    /// Same as GetFmCost, but the Brand value is also passed to the cost lookup.
    /// </summary>
    [WebMethod(EnableSession = true), ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static string GetFmCostNew(string PacketNO, string Brand)
    {

        string json = MainWebsite.DataClass.DataQuery.GetFmCostNew(PacketNO, Brand);
        return json;
    }

    #endregion

    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static string GetReportBrandNo(string PACKETNO,string TYPE)
    {
        // Passes both arguments straight through and returns the lookup's string result as is.
        return MainWebsite.DataClass.DataQuery.GetReportBrandNo(PACKETNO, TYPE);
    }

    /* Get User Contact Number From Database */
    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static string GetContactNumber()
    {
        // When there is no session user, Convert.ToString on a null object yields an empty string,
        // so the lookup receives "" instead of a null reference.
        return MainWebsite.DataClass.DataQuery.GetContactNumber(Convert.ToString(HttpContext.Current.Session["USER_ID"]));
    }
    /// <summary>
    /// Writes each row as a JSON object and the whole table as a JSON array, and every value
    /// becomes a JSON string, so numbers arrive quoted and DBNull arrives as "". For example, one
    /// row with columns ID=7 and NAME=ab gives [{"ID":"7","NAME":"ab"}]. Column names and values go
    /// through HttpUtility.JavaScriptStringEncode, so quotes and backslashes inside them are
    /// escaped.
    /// </summary>
    public static string DataTableToJSONWithStringBuilder(DataTable table)
    {
        var JSONString = new StringBuilder();
        // A table with no rows produces an empty string, not an empty array, and callers return
        // that empty string to the client as it is.
        if (table.Rows.Count > 0)
        {
            JSONString.Append("[");
            for (int i = 0; i < table.Rows.Count; i++)
            {
                JSONString.Append("{");
                for (int j = 0; j < table.Columns.Count; j++)
                {
                    // Every column except the last ends with a comma, which keeps the object free
                    // of a trailing comma.
                    if (j < table.Columns.Count - 1)
                    {
                        JSONString.Append("\"" + HttpUtility.JavaScriptStringEncode(table.Columns[j].ColumnName.ToString()) + "\":" + "\"" + HttpUtility.JavaScriptStringEncode(table.Rows[i][j].ToString()) + "\",");
                    }
                    else if (j == table.Columns.Count - 1)
                    {
                        JSONString.Append("\"" + HttpUtility.JavaScriptStringEncode(table.Columns[j].ColumnName.ToString()) + "\":" + "\"" + HttpUtility.JavaScriptStringEncode(table.Rows[i][j].ToString()) + "\"");
                    }
                }
                // Objects are separated by commas, and the last row closes with a bare brace
                // before the array is closed.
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

    /* Get Stock in Home Page */
    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static long CountStock(string WhereCon)
    {
        // Adds a stage filter to the client's WHERE text and returns the row count from the
        // StockCount procedure. A "<IS_NEW>" or "<UPCOM>" marker in the input picks the stage
        // filter; with no marker only STATUS = 1 is appended.
        try
        {
            PribevioSqlDB dbFo = new PribevioSqlDB();

            // The marker is removed and the remaining text trimmed before the stage clause is
            // appended. For example, "AND X=1 <IS_NEW>" becomes "AND X=1 and PRICE_STAGE=''NEW''
            // AND STATUS=2 AND 1=1 ".
            if (WhereCon.Contains("<IS_NEW>"))
            {
                if (WhereCon.IndexOf("<IS_NEW>") != -1)
                {
                    WhereCon = WhereCon.Replace("<IS_NEW>", "").Trim();
                    // The quotes are doubled because the whole filter is later placed inside one
                    // quoted procedure argument, where '' stands for a single quote.
                    WhereCon += " and PRICE_STAGE=''NEW'' AND STATUS=2";
                }
                WhereCon += " AND 1=1 ";
            }
            else if (WhereCon.Contains("<UPCOM>"))
            {
                if (WhereCon.IndexOf("<UPCOM>") != -1)
                {
                    WhereCon = WhereCon.Replace("<UPCOM>", "").Trim();
                    WhereCon += " and PRICE_STAGE=''UP'' AND STATUS=2";
                }
                WhereCon += " AND 1=1 ";
            }
            else if (WhereCon.IndexOf("<IS_NEW>") != -1 || WhereCon.IndexOf("<UPCOM>") != -1)
            {
                if (WhereCon.IndexOf("<IS_NEW>") != -1)
                {
                    WhereCon = WhereCon.Replace("<IS_NEW>", "").Trim();
                    WhereCon += " AND STATUS =2 AND PRICE_STAGE=''NEW''";
                }
                else if (WhereCon.IndexOf("<UPCOM>") != -1)
                {
                    WhereCon = WhereCon.Replace("<UPCOM>", "").Trim();
                    WhereCon += " AND STATUS =2 AND INT_STAGE=''UC''";
                }
            }
            else
            {
                // Input without any marker is limited to STATUS = 1 stock.
                WhereCon += " AND STATUS = 1";
            }
            // The filter becomes a single string argument, as in StockCount '...', and the scalar
            // result is converted to a long.
            long TotalCount = Convert.ToInt64(dbFo.ExecuteMyScalar("StockCount '" + WhereCon + "'"));
            return TotalCount;
        }
        catch (Exception ex)
        {
            // Any failure, including a null WhereCon or a query error, is reported as a count of
            // 0, so the caller cannot tell an error apart from an empty result.
            return 0;
        }
    }
    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static string SetValueTosessionFromQuote(string PacketNo)
    {
        try
        {
            // The same condition string is stored under both SEARCH_PARAM and SEARCH_WHERE, so
            // search code that reads either key sees the packet's condition.
            string result = JqueryPageMethod.GetPacketCondition(PacketNo);
            HttpContext.Current.Session["SEARCH_PARAM"] = result;
            HttpContext.Current.Session["SEARCH_WHERE"] = result;
            return result;
        }
        catch (Exception ex)
        {
            return "Fail";
        }
    }
    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static string GetUserSalesData(string UserIN, string Type)
    {
        string json = string.Empty;
        DataTable dt = JqueryPageMethod.GetUserSalesData(UserIN, Type);
        // A null table gives an empty string; a table with no rows also gives an empty string,
        // through the JSON builder.
        if (dt != null)
        {
            json = DataTableToJSONWithStringBuilder(dt);
        }
        return json;
    }
    [WebMethod(EnableSession = true), ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static string CheckStageStatus(string PacketNo)
    {
        string json = string.Empty;
        // An empty packet number gives "Fail" without any lookup; a lookup that returns null gives
        // an empty string.
        if (PacketNo != "" && PacketNo.Length > 0)
        {
            DataTable stonedt = JqueryPageMethod.CheckStageStatus(PacketNo);
            if (stonedt != null)
            {
                json = DataTableToJSONWithStringBuilder(stonedt);
            }
            return json;
        }
        return "Fail";
    }

    [WebMethod(EnableSession = true), ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static string DnaLog(string PacketNo)
    {
        try
        {
            if (PacketNo != "" && PacketNo.Length > 0)
            {
                UserLogInfo UsrLog = new UserLogInfo();
                // When there is no session user the log entry is written under the fixed user id
                // 15; the session's LOG_ID, or "0" when it is missing, becomes the token number.
                UsrLog.USER_ID = HttpContext.Current.Session["USER_ID"] != null ? Convert.ToInt64(HttpContext.Current.Session["USER_ID"]) : 15;
                UsrLog.IS_MAIL = false;
                string LogDetail = PacketNo != "" ? " View DNA For Stone : " + PacketNo : "View DNA For Stone";
                UsrLog.LOG_DETAIL = LogDetail;
                UsrLog.REPORT_NO = PacketNo != "" ? PacketNo : "";
                UsrLog.ACTION_TYPE = "DiamondView";
                UsrLog.TOKEN_NO = HttpContext.Current.Session["LOG_ID"] != null ? HttpContext.Current.Session["LOG_ID"].ToString() : "0";
                // Writes the DiamondView entry and returns "Success"; an empty packet number or
                // any exception while logging returns "Fail".
                UsrLog.USER_LOG_INFO(UsrLog);
                return "Success";
            }
        }
        catch (Exception ex)
        {
            return "Fail";
        }
        return "Fail";
    }

    /* Auto RapNet Rate Show if Available Rap Price is No */
    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static string GetQuoteAutoRapShow()
    {
        return JqueryPageMethod.GetQuoteAutoRapShow();
    }

    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    [WebMethod(EnableSession = true)]
    public static string getadditiondiscount(string Packet_No)
    {
        return JqueryPageMethod.getadditiondiscount(Packet_No);
    }


    #region website access log entry page
    /* Update New Website N Log Entry page 1 is new site 2 For Old Site*/
    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static websiteaccess UpdateNewWebsitelogin(int Accesswebsite)
    {
        // Records which site the user opened in ACCESS_WEBSITE_LOG, and for Accesswebsite 1 also
        // returns that user's USER_NAME and PASSWORD from USER_MAS. Msg is "true" when the session
        // has a user and "false" when it does not or when anything throws.
        PribevioSqlDB dbFo = new PribevioSqlDB();
        DataTable dt = new DataTable();
        string UserName = string.Empty;
        string UserId = string.Empty;
        websiteaccess ws = new websiteaccess();
        try
        {
            if (HttpContext.Current.Session["USER_ID"] != null)
            {
                UserId = Convert.ToInt64(HttpContext.Current.Session["USER_ID"]).ToString();
                // The log row is inserted before the credential lookup. If that lookup later
                // fails, for example because no USER_MAS row exists and Rows[0] throws, the row
                // stays but Msg becomes "false".
                dbFo.ExecuteQuary("INSERT INTO ACCESS_WEBSITE_LOG(USER_ID,ACCESS_WEBSITE) VALUES('" + UserId + "','" + Accesswebsite + "')");
                // Only value 1 fills UserName and Password; any other value returns Msg "true"
                // with both left null.
                if (Accesswebsite == 1)
                {
                    dt = dbFo.GetData("SELECT USER_NAME,PASSWORD FROM USER_MAS WHERE USER_ID =" + UserId);
                    ws.UserName = Convert.ToString(dt.Rows[0]["USER_NAME"]);
                    ws.Password = Convert.ToString(dt.Rows[0]["PASSWORD"]);
                    ws.Msg = "true";
                    return ws;
                }
                ws.Msg = "true";
            }
            else
                ws.Msg = "false";
        }
        catch (Exception ex)
        {
            ws.Msg = "false";
        }
        return ws;
    }
    #endregion
}

/// <summary>
/// Result object for UpdateNewWebsitelogin that the page method framework serializes to JSON; Msg
/// carries "true" or "false" as text, not as a boolean.
/// </summary>
public class websiteaccess
{
    public string UserName { get; set; }
    public string Password { get; set; }
    public string Msg { get; set; }
}
