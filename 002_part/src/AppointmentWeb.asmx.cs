/*
 * Serves a client app's requests for appointments, customer, broker, city, country and courier
 * lookups, trade-show stone lists, quotes and watch lists. Most calls run a SQL text or stored
 * procedure through a fresh database helper and return the result as a JSON string. Each method
 * that takes a token first turns it into a user id through CheckToken and stops with "Login Again"
 * when the id is zero or less. Most lookups copy every row into a column-name-to-value dictionary
 * before serializing. The watch-list methods instead emit each row as a list of one-entry string
 * dictionaries, with a carat total read from a second result table. Failures come back as fixed
 * strings such as "", "Error" or "FAIL", except in methods without a try block, where exceptions
 * reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Services;
using MainWebsite.Entity;
using System.Data;
using System.Web.Security;
using System.Security.Cryptography;
using System.Text;
using System.Globalization;
using System.Web.Script.Serialization;
using System.Web.Script.Services;
using System.Net.Mail;
using MainWebsite;
using System.Web.SessionState;
using MainWebsite.DataClass;

public partial class FineRestService : IFineRestService
{
    public string BookAppointment(AppointmentInfo ObjApp)
    {

        // There is no try block, so a bad date or a failed insert reaches the caller as an
        // exception. The text is parsed with the server's current culture, so the same text can
        // give different days under different culture settings; a null AppointDate gives
        // DateTime.MinValue.
        ObjApp.APPOINT_DATE = Convert.ToDateTime(ObjApp.AppointDate);
        // APPOINT_DATE must be filled before the insert call, and the insert's string answer is
        // handed back unchanged.
        string result = AppointmentInfo.InsertAppointment(ObjApp);
        return result;


    }

    public string GetSalesPersonNameList()
    {
        PribevioSqlDB mainSQL = new PribevioSqlDB();
        // The procedure builds the JSON itself, so its scalar is passed on as text with no
        // serialization here; without a try block, database errors propagate.
        return Convert.ToString(mainSQL.ExecuteMyScalar("SP_GETJSON_USERMAS 'SALESMAN'"));

    }

    public string GetAppointmentList()
    {
        try
        {
            PribevioSqlDB mainSQL = new PribevioSqlDB();
            // As with the salesman list, the procedure returns ready JSON; any failure, including
            // a connection error, becomes the fixed retry message below.
            return Convert.ToString(mainSQL.ExecuteMyScalar("SP_GETJSON_PARA_VALUE_MAS 1"));
        }
        catch
        {
            return "Pls Try Latter.";
        }
    }

    /// <summary>
    /// Returns customers whose company name starts with Parameter, as a JSON array of objects keyed
    /// Party_Id, Party_Name, PREF_SHIP_AGENT, country, city and state; any failure gives an empty
    /// string.
    /// </summary>
    public string GetClientList(string Parameter, string Token)
    {
        String JsonResult;
        try
        {
            PribevioSqlDB Obj = new PribevioSqlDB();
            int UserId = MainWebsite.CloudService.CloudService.CheckToken(Token);
            if (UserId <= 0) return JsonResult = "Login Again";
            // Doubling single quotes keeps a quote in the search text inside the SQL string
            // literal, e.g. AB'C becomes AB''C. A null Parameter concatenates as nothing, so the
            // pattern becomes '%' and every name that passes the other filters is returned.
            string safeParameter = Parameter == null ? null : Parameter.Replace("'", "''");
            // Only active customers with a non-blank name free of '*', '-' and '?' are listed. The
            // GROUP BY collapses repeated rows, and country, city and state come back upper-cased,
            // with a null state turned into an empty string.
            DataSet ds = Obj.GetDataset("SELECT SQL_PARTY_SEQ AS Party_Id, COMPANY_NAME AS Party_Name,PREF_SHIP_AGENT,UPPER(country) as country,UPPER(city) as city,isnull(UPPER(STATE),'') AS state FROM USER_MAS WHERE USER_TYPE = 'CUSTOMER' AND STATUS = 1 AND COMPANY_NAME IS NOT NULL AND COMPANY_NAME not like '' AND COMPANY_NAME not like '%*%' AND COMPANY_NAME not like '%-%' AND COMPANY_NAME not like '%?%' AND COMPANY_NAME LIKE ('" + safeParameter + "%')  GROUP BY COMPANY_NAME,PARTY_CODE,SQL_PARTY_SEQ,PREF_SHIP_AGENT,country,city,state ORDER BY COMPANY_NAME");
            List<Dictionary<string, object>> rows = new List<Dictionary<string, object>>();
            Dictionary<string, object> row = null;
            // Each row becomes a dictionary from column name to raw value, so the JSON keys follow
            // the query's column aliases; no rows yields "[]".
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                row = new Dictionary<string, object>();
                foreach (DataColumn col in ds.Tables[0].Columns)
                {
                    row.Add(col.ColumnName, dr[col]);
                }
                rows.Add(row);
            }
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            JsonResult = serializer.Serialize(rows); // Return this string as your response

        }
        catch (Exception ex)
        {
            JsonResult = "";
        }
        return JsonResult;
    }


    /// <summary>
    /// Uses the same row-to-dictionary JSON as the customer search, but the filtering is left to
    /// GET_BROKER_LIST, which gets the quote-doubled Parameter, or '' when it is null.
    /// </summary>
    public string GetBrokerList(string Parameter)
    {
        String JsonResult;
        try
        {
            PribevioSqlDB Obj = new PribevioSqlDB();
            string safeParameter = Parameter == null ? null : Parameter.Replace("'", "''");
            DataSet ds = Obj.GetDataset("GET_BROKER_LIST '" + safeParameter + "'");
            List<Dictionary<string, object>> rows = new List<Dictionary<string, object>>();
            Dictionary<string, object> row = null;
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                row = new Dictionary<string, object>();
                foreach (DataColumn col in ds.Tables[0].Columns)
                {
                    row.Add(col.ColumnName, dr[col]);
                }
                rows.Add(row);
            }
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            JsonResult = serializer.Serialize(rows); // Return this string as your response
        }
        catch (Exception ex)
        {
            JsonResult = "";
        }
        return JsonResult;


    }


    /// <summary>
    /// Lists the cities of one country with how many user records sit in each, most frequent first;
    /// any failure, including a null Parameter, returns an empty string.
    /// </summary>
    public string GetCityList(string Parameter)
    {
        String JsonResult;
        try
        {
            PribevioSqlDB Obj = new PribevioSqlDB();
            // Commas are stripped before quotes are doubled, so "India," matches as "India". No
            // wildcard is appended, so LIKE must match the whole country text, though a % or _
            // inside Parameter still acts as a wildcard. Trimming in both the select and the GROUP
            // BY merges " Paris" and "Paris" into one count.
            DataSet ds = Obj.GetDataset("SELECT distinct rtrim(ltrim(City)) City, count(0) as Cnt from user_mas where City not like '%??%' and City not like '%*%' and Country like '"+Parameter.Replace(",","").Replace("'", "''")+"' GROUP BY RTRIM(LTRIM(City)) ORDER BY Cnt desc ");
            List<Dictionary<string, object>> rows = new List<Dictionary<string, object>>();
            Dictionary<string, object> row = null;
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                row = new Dictionary<string, object>();
                foreach (DataColumn col in ds.Tables[0].Columns)
                {
                    row.Add(col.ColumnName, dr[col]);
                }
                rows.Add(row);
            }
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            JsonResult = serializer.Serialize(rows); // Return this string as your response
        }
        catch (Exception ex)
        {
            JsonResult = "";
        }
        return JsonResult;
    }
    public string GetCountryList()
    {
        String JsonResult;
        try
        {
            PribevioSqlDB Obj = new PribevioSqlDB();
            // Counts user records per trimmed country, largest first, so padded and unpadded
            // spellings of a country share one count.
            DataSet ds = Obj.GetDataset("SELECT RTRIM(LTRIM(COUNTRY)) Country, Count(0) as Cnt  FROM USER_MAS WHERE COUNTRY not like '??' GROUP BY RTRIM(LTRIM(COUNTRY)) ORDER BY Cnt desc");
            List<Dictionary<string, object>> rows = new List<Dictionary<string, object>>();
            Dictionary<string, object> row = null;
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                row = new Dictionary<string, object>();
                foreach (DataColumn col in ds.Tables[0].Columns)
                {
                    row.Add(col.ColumnName, dr[col]);
                }
                rows.Add(row);
            }
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            JsonResult = serializer.Serialize(rows); // Return this string as your response
        }
        catch (Exception ex)
        {
            JsonResult = "";
        }
        return JsonResult;
    }
    public string GetCourierList()
    {
        String JsonResult;
        try
        {

            PribevioSqlDB Obj = new PribevioSqlDB();
            // Courier agents come from the general master table under the SHIP_AGENT type, renamed
            // to Agent_Id and AgentName for the client.
            DataSet ds = Obj.GetDataset("select Srno as Agent_Id, Description as AgentName from GENERAL_MAS where gen_type = 'SHIP_AGENT'");
            List<Dictionary<string, object>> rows = new List<Dictionary<string, object>>();
            Dictionary<string, object> row = null;
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                row = new Dictionary<string, object>();
                foreach (DataColumn col in ds.Tables[0].Columns)
                {
                    row.Add(col.ColumnName, dr[col]);
                }
                rows.Add(row);
            }
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            JsonResult = serializer.Serialize(rows); // Return this string as your response
        }
        catch (Exception ex)
        {
            JsonResult = "";
        }
        return JsonResult;
    }
    /// <summary>
    /// Adds the given packets to a show list for the token's user; the caller only ever gets
    /// "Success", "Error" or "Login Again".
    /// </summary>
    public string SaveAddToShow(string Token, string PacketNo, string ShowName, string Comments, string ShowAction)
    {
        try
        {
            int UserId = MainWebsite.CloudService.CloudService.CheckToken(Token);
            if (UserId <= 0) return "Login Again";
            // Any non-empty answer, even one packet left out, is reported as "Error" with no
            // packet numbers, and an exception is reported the same way.
            PribevioSqlDB Obj = new PribevioSqlDB();
            // The procedure answers the packets it could not put on the list (not in stock).
            return DataQuery.Save_AddToShow(PacketNo, Convert.ToString(UserId), ShowName, Comments, ShowAction, "") == "" ? "Success" : "Error";
        }
        catch (Exception ex)
        {
            return "Error";
        } 
    
    }


    public string GetActiveShowName()
    {
        PribevioSqlDB Obj = new PribevioSqlDB();
        // There is no try block: with no active row, Rows[0] throws to the caller. With several
        // active rows, the first one the database returns wins, since the query has no ORDER BY.
        DataTable dtShow = Obj.GetData("SELECT PARA_VALUE FROM PARA_VALUE_MAS WHERE IS_ACTIVE = 1");
        return Convert.ToString(dtShow.Rows[0]["PARA_VALUE"]);
    }

    public string GetShowList()
    {
        String JsonResult;
        try
        {
            PribevioSqlDB Obj = new PribevioSqlDB();
            // Lists every value of parameter type 1 as {PARA_VALUE: ...} objects, active or not,
            // unlike GetActiveShowName, which filters on IS_ACTIVE.
            DataSet ds = Obj.GetDataset("SELECT PARA_VALUE FROM PARA_VALUE_MAS WHERE PARA_TYPE_SEQ = 1");
            List<Dictionary<string, object>> rows = new List<Dictionary<string, object>>();
            Dictionary<string, object> row = null;
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                row = new Dictionary<string, object>();
                foreach (DataColumn col in ds.Tables[0].Columns)
                {
                    row.Add(col.ColumnName, dr[col]);
                }
                rows.Add(row);
            }
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            JsonResult = serializer.Serialize(rows); // Return this string as your response
        }
        catch (Exception ex)
        {
            JsonResult = "";
        }
        return JsonResult;
    }

    /// <summary>
    /// Returns one page of the show stone report with paging figures. It answers "NO_RECORD" when
    /// the page is empty, or "FAIL" after logging any exception.
    /// </summary>
    public string GetShowListData(string Token, string ShowName, string Start, string Stop)
    {
        PribevioSqlDB Obj = new PribevioSqlDB();
        String JsonResult = "";

        try
        {
            int userId = MainWebsite.CloudService.CloudService.CheckToken(Token);
            if (userId <= 0) return "Login Again";

            string safeShowName = ShowName == null ? null : ShowName.Replace("'", "''");
            // Start and Stop go through Convert.ToInt32, so only numbers reach the procedure text;
            // a null converts to 0, and non-numeric text throws into the FAIL path.
            DataSet ds = Obj.GetDataset("SHOW_STONE_REPORT '" + safeShowName + "'," + Convert.ToInt32(Start) + "," + Convert.ToInt32(Stop));

            List<List<string>> listOfRow = Utilities.DatatableToGenericList(ds.Tables[0]);
            int totalCount = listOfRow.Count;
            // The procedure must return a second table whose first row carries TOTAL_RECORD,
            // HEADERS and TOTAL_ABOVE_60. It is read before the empty check, so a missing second
            // table gives FAIL rather than NO_RECORD.
            totalCount = Utilities.StrToInt(ds.Tables[1].Rows[0]["TOTAL_RECORD"]);
            // Cnt is Start plus Stop, e.g. Start 50 and Stop 25 give 75. TotalRecords is the
            // overall count from the second table, not the page size.
            var finalResult = new { Records = listOfRow, Cnt = (Convert.ToInt32(Start) + Convert.ToInt32(Stop)), TotalRecords = totalCount, Headers = Convert.ToString(ds.Tables[1].Rows[0]["HEADERS"]), TotalStonesAbove60 = Convert.ToString(ds.Tables[1].Rows[0]["TOTAL_ABOVE_60"]) };

            JavaScriptSerializer serializer = new JavaScriptSerializer();
            // An empty first table yields only the NO_RECORD marker, so the client gets no headers
            // or totals in that case.
            if (listOfRow.Count == 0) { JsonResult = "NO_RECORD"; }
            else { JsonResult = serializer.Serialize(finalResult); }
        }
        catch (Exception ex)
        {
            MainWebsite.WebLib.ExceptionHelper.AddException(ex.InnerException); JsonResult = "FAIL";
        }
        finally { Obj = null; }
        return JsonResult;
    }


    /// <summary>
    /// Mails a show's chosen packets to EmailID by turning the comma-separated list into an IN
    /// filter for the export helper; no token is checked here.
    /// </summary>
    public string SendSelectedStonesInMail(string EmailID, string ShowName, string SelectPacketList)
    {
        string Result = "";

        try
        {
            // QuotePacketList yields 'A1','B2', and every quote in it is then doubled again, so
            // the filter reads AND PACKET_NO IN (''A1'',''B2''). The export helper receives that
            // text as it stands.
            string Filter = " AND PACKET_NO IN (" + QuotePacketList(SelectPacketList).Replace("'", "''") + ")";
            Result = MainWebsite.Page_Class.EmailUtility.ExportShowStonesInMail(EmailID, ShowName, Filter);
        }
        catch (Exception ex)
        {
            Result = "Error";

        }
        return Result;
    }




    /// <summary>
    /// Turns a comma-separated packet list into SQL string literals. Each item is trimmed, loses
    /// one pair of surrounding quotes, has its inner quotes doubled, and is wrapped again, so "
    /// A1,'B2',C'3" gives 'A1','B2','C''3'. Null gives an empty string, and empty items survive, so
    /// "A1,,B2" gives 'A1','','B2'.
    /// </summary>
    private static string QuotePacketList(string packetList)
    {
        if (packetList == null) return "";
        return string.Join(",", packetList.Split(',').Select(p =>
        {
            string v = p.Trim();
            // The length check stops a lone "'" from counting as both the opening and closing
            // quote; it falls through and becomes ''''.
            if (v.Length >= 2 && v.StartsWith("'") && v.EndsWith("'")) v = v.Substring(1, v.Length - 2);
            return "'" + v.Replace("'", "''") + "'";
        }));
    }

    /// <summary>
    /// Mails the token user's own stones in a show. A data query builds the filter text, which is
    /// passed through unchanged.
    /// </summary>
    public string SendMySelectedStonesInMail(string EmailID, string ShowName, string Token)
    {
        string Result = "";
        PribevioSqlDB Obj = new PribevioSqlDB();
        try
        {
            int UserId = MainWebsite.CloudService.CloudService.CheckToken(Token);
            if (UserId <= 0) return "Login Again";
            DataTable Query = DataQuery.Get_My_Show_Packets_For_Export(ShowName, Convert.ToString(UserId));
            // An empty QUERY value means the user has nothing to export; an empty result table
            // makes Rows[0] throw, which ends as "Error".
            if (Convert.ToString(Query.Rows[0]["QUERY"]) == "") return "No records found";

            Result = MainWebsite.Page_Class.EmailUtility.ExportShowStonesInMail(EmailID, ShowName, Convert.ToString(Query.Rows[0]["QUERY"]));
        }
        catch (Exception ex)
        {
            Result = "Error";
        }
        return Result;
    }


    /// <summary>
    /// Returns the token user's stones in a show as { Records: [...] }. It answers "NO_RECORD" when
    /// there are none, or "FAIL" after logging the exception.
    /// </summary>
    public string GetMyShowListData(string Token, string ShowName)
    {
        PribevioSqlDB Obj = new PribevioSqlDB();
        String JsonResult = "";

        try
        {
             int userId = MainWebsite.CloudService.CloudService.CheckToken(Token);
             if (userId <= 0) return "Login Again";

            string safeShowName = ShowName == null ? null : ShowName.Replace("'", "''");
            // The user id is an integer from CheckToken, so it needs no quote doubling; only the
            // show name does.
            DataSet ds = Obj.GetDataset("MY_STONES_IN_SHOW_REPORT '" + safeShowName + "','" + userId + "'");

            List<List<string>> listOfRow = Utilities.DatatableToGenericList(ds.Tables[0]);

            var finalResult = new { Records = listOfRow };

            JavaScriptSerializer serializer = new JavaScriptSerializer();
            if (listOfRow.Count == 0) { JsonResult = "NO_RECORD"; }
            else { JsonResult = serializer.Serialize(finalResult); }
        }
        catch (Exception ex)
        {
            MainWebsite.WebLib.ExceptionHelper.AddException(ex.InnerException); JsonResult = "FAIL";
        }
        finally { Obj = null; }
        return JsonResult;
    }


    public string GetMyQuoteListData(string Token)
    { 
        PribevioSqlDB Obj = new PribevioSqlDB();
        string JsonResult = "";
        try
        {
            int userId = MainWebsite.CloudService.CloudService.CheckToken(Token);
            if (userId <= 0) return "Login Again"; 

            // The user id is stored in session before GetQuoteListTest runs, since that call is
            // given no user argument.
            System.Web.HttpContext.Current.Session["USER_ID"] = Convert.ToString(userId);
            JsonResult = DataQuery.GetQuoteListTest();

        }
        catch (Exception ex)
        {
            JsonResult = "Error";
        }
        return JsonResult;
    }

    /// <summary>
    /// Returns the user's quotes from GET_QUOTE_INFO as a JSON array of column-to-value objects. On
    /// any exception, the untouched StringBuilder makes it return an empty string.
    /// </summary>
    public string GetMyQuoteListDataNew(string Token)
    {
        PribevioSqlDB Obj = new PribevioSqlDB();
        StringBuilder sb = new StringBuilder(); 

        try
        {
            int userId = MainWebsite.CloudService.CloudService.CheckToken(Token);
            if (userId <= 0) return "Login Again"; 
            // The session gets the user id as in GetMyQuoteListData, even though the id is also
            // passed to the procedure directly.
            System.Web.HttpContext.Current.Session["USER_ID"] = Convert.ToString(userId);


            DataSet ds = Obj.GetDataset("GET_QUOTE_INFO "+Convert.ToString(userId));

            DataTable dt = ds.Tables[0]; 

            JavaScriptSerializer serializer = new JavaScriptSerializer();
           
            List<Dictionary<string, object>> rowsjson = new List<Dictionary<string, object>>();
            foreach (DataRow dr in dt.Rows)
            {
                Dictionary<string, object> rowjson = new Dictionary<string, object>();
                foreach (DataColumn col in dt.Columns)
                {
                    rowjson.Add(col.ColumnName, dr[col]);
                }
                rowsjson.Add(rowjson);
            }

            return  serializer.Serialize(rowsjson);

        }
        catch (Exception ex)
        {
        }

        return sb.ToString(); 
    }

    /// <summary>
    /// Changes the quoted value of one or more packets for the user through SP_QUOTE_CHANGE and
    /// answers "Success" or "Error".
    /// </summary>
    public string UpdateQuoteDiscount(string Token, string QuoteValue, string Qid, string PacketNo)
    {
        string JsonResult = "";
        try
        {
            PribevioSqlDB Obj = new PribevioSqlDB();
            int userId = MainWebsite.CloudService.CloudService.CheckToken(Token);
            if (userId <= 0) return "Login Again"; 

            // The value is parsed and printed again with the invariant culture, so only a plain
            // decimal with a dot reaches the SQL text, e.g. "-2.50" stays -2.50. Non-numeric text
            // throws and gives "Error", as does a non-integer Qid.
            string safeQuoteValue = Convert.ToDecimal(QuoteValue, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
            string safePacketNo = PacketNo == null ? null : PacketNo.Replace("'", "''");
            string QuoteQuery = "SP_QUOTE_CHANGE " + safeQuoteValue + "," + Convert.ToString(userId) + "," + Convert.ToInt64(Qid) + ",'" + safePacketNo + "'";

            Obj.ExecuteQuary(QuoteQuery);
            JsonResult = "Success";
        }
        catch (Exception ex)
        {
            JsonResult = "Error";
        }
        return JsonResult;
    }


    /// <summary>
    /// Removes quoted packets for the user, then mails notice of the rejected stones. It returns
    /// "Success", "Login Again", or "Fail" on any exception.
    /// </summary>
    public string RemoveQuote(string Token, string Qid, string PacketNo)
    {
        DataTable StoneInfo = null;
        DataTable StoneDiff = null;
        try
        {
            PribevioSqlDB Obj = new PribevioSqlDB();
            int userId = MainWebsite.CloudService.CloudService.CheckToken(Token);
            if (userId <= 0) return "Login Again"; string UserId1 = Convert.ToString(userId);

            // PacketNo is required: a null throws and returns "Fail". After quote doubling, each
            // comma becomes ',' inside the query, so "A1,B2" becomes the IN list ('A1','B2').
            string safePacketNo = PacketNo.Replace("'", "''");

            //get stone detail 
            string StoneInfoQuery = " SELECT DBO.GET_STONE_DETAIL(S.PACKET_NO) STONE_INFO FROM STOCK S  INNER JOIN ORDER_STONE OS ON OS.PACKET_NO=S.PACKET_NO AND OS.ORDER_TYPE='Q' AND OS.USER_ID=" + UserId1 + " WHERE S.PACKET_NO in ('" + safePacketNo.Replace(",", "','") + "')";
            // Both detail queries run before SP_REMOVE_QUOTE, so the mail text reflects the quote
            // rows as they stood before the removal.
            StoneInfo = Obj.GetData(StoneInfoQuery);

            //get stone detail 
            string StoneDiffQuery = "SELECT DBO.GET_STONE_DETAIL(S.PACKET_NO) STONE_INFO,((os.DISC_PER * -1) - (os.QUOTE)) AS DIFF  FROM STOCK S  INNER JOIN ORDER_STONE OS ON OS.PACKET_NO=S.PACKET_NO AND OS.ORDER_TYPE='Q' AND OS.USER_ID=" + UserId1 + " WHERE S.PACKET_NO in ('" + safePacketNo.Replace(",", "','") + "') and OS.ORDER_STATUS='PENDING'";
            // DIFF is the negated discount minus the quote, e.g. DISC_PER -3 and QUOTE 2.5 give 3
            // - 2.5 = 0.5. Only PENDING quote rows are read.
            StoneDiff = Obj.GetData(StoneDiffQuery);

            // Qid goes through Convert.ToInt64, so non-numeric text throws and gives "Fail" before
            // the removal call runs.
            string QuoteQuery = "SP_REMOVE_QUOTE " + Convert.ToInt64(Qid) + ",'" + safePacketNo + "'," + UserId1 + ",'Q'";
            Obj.ExecuteQuary(QuoteQuery);

            MainWebsite.Page_Class.MailContext Mail = new MainWebsite.Page_Class.MailContext();

            MainWebsite.User_MasEntity mail_use = new MainWebsite.User_MasEntity();
            // Mails go out only when the user's display name, company and email are found;
            // otherwise the removal still reports "Success".
            DataTable dt_username = mail_use.GetUserDetails("DISPLAY_NAME,COMPANY_NAME,EMAIL_ID", " AND USER_ID=" + UserId1);
            if (dt_username != null && dt_username.Rows.Count > 0)
            {
                String stoneinfo = "";
                if (StoneInfo != null && StoneInfo.Rows.Count > 0)
                {
                    foreach (DataRow dr in StoneInfo.Rows)
                    {
                        // Stone details are joined with commas, e.g. three rows give "a,b,c", for
                        // the reject mail to the user.
                        stoneinfo += stoneinfo.Length > 0 ? "," + dr["STONE_INFO"].ToString() : dr["STONE_INFO"].ToString();
                    }
                    Mail.QuoteMainContent("QuoteRejectMail", dt_username.Rows[0]["DISPLAY_NAME"].ToString(), Convert.ToInt64(UserId1), dt_username.Rows[0]["DISPLAY_NAME"].ToString(), dt_username.Rows[0]["COMPANY_NAME"].ToString(), dt_username.Rows[0]["EMAIL_ID"].ToString(), "", "", "", stoneinfo, "", "", "",false);
                    // The second mail needs at least one row from the first detail query, and the
                    // first pending row's DIFF must print exactly as "0.5". It names only that
                    // row's stone and passes the full PacketNo along.
                    if (StoneDiff != null && StoneDiff.Rows.Count > 0 && StoneDiff.Rows[0]["DIFF"].ToString() == "0.5")
                    {
                        stoneinfo = StoneDiff.Rows[0]["STONE_INFO"].ToString();
                        Mail.QuoteMainContent("QuoteRejectMailClient", dt_username.Rows[0]["DISPLAY_NAME"].ToString(), Convert.ToInt64(UserId1), dt_username.Rows[0]["DISPLAY_NAME"].ToString(), dt_username.Rows[0]["COMPANY_NAME"].ToString(), dt_username.Rows[0]["EMAIL_ID"].ToString(), "", "", "", stoneinfo, "", "QuoteDelete", PacketNo,true);
                    }
                }
            }
            return "Success";
        }
        catch (Exception ex)
        {
            return "Fail";
        }
    }
    


    /// <summary>
    /// Returns the client quote list that DataQuery builds for the token's user, or "Error" on
    /// failure.
    /// </summary>
    public string GetMyClientQuoteListData(string Token)
    {
        PribevioSqlDB Obj = new PribevioSqlDB();
        string JsonResult = "";
        try
        {
            int userId = MainWebsite.CloudService.CloudService.CheckToken(Token);
            if (userId <= 0) return "Login Again";
            JsonResult = DataQuery.GetClientQuoteList(Convert.ToString(userId));

            
        }
        catch (Exception ex)
        {
            JsonResult = "Error";
        }
        return JsonResult;
    }

    public string GetMyClientQuoteListDataNew(string Token)
    {
        PribevioSqlDB Obj = new PribevioSqlDB();
        string result = string.Empty;
        try
        {
            int userId = MainWebsite.CloudService.CloudService.CheckToken(Token);
            if (userId <= 0) return "Login Again"; 
            // The user id is wrapped in quotes as a text argument.
            // DataTableToJSONWithStringBuilder turns the table into JSON, and "Error" is returned
            // instead on failure.
            DataTable dtMy_Quote_List = Obj.GetData("GET_CLIENT_QUOTE_INFO '" + Convert.ToString(userId) + "'");
            return DataTableToJSONWithStringBuilder(dtMy_Quote_List);  

        }
        catch (Exception ex)
        {
            result = "Error";
        }
        return result;
    }
   



    /// <summary>
    /// Previews packets before they join the watch list. There is no try block, so a database error
    /// or a missing second table throws to the caller.
    /// </summary>
    public string Get_Stones_Before_Add_WatchList(string PacketNos, string Token)
    {
        PribevioSqlDB mainSQL = new PribevioSqlDB();

        int userId = MainWebsite.CloudService.CloudService.CheckToken(Token);
        if (userId <= 0) return "Login Again";

        DataSet Add = DataQuery.GetStoneListForAddToWatchList(PacketNos, Convert.ToString(userId));
        List<List<Dictionary<string, string>>> listOfRow = new List<List<Dictionary<string, string>>>();
        // Each row becomes a list of one-entry dictionaries, e.g. [{"ColA":"x"},{"ColB":"y"}],
        // which keeps column order in the JSON; Convert.ToString turns a database null into "".
        for (int i = 0; i < Add.Tables[0].Rows.Count; i++)
        {
            List<Dictionary<string, string>> row = new List<Dictionary<string, string>>();
            for (int j = 0; j < Add.Tables[0].Columns.Count; j++)
            {
                Dictionary<string, string> colValue = new Dictionary<string, string>();
                colValue.Add(Convert.ToString(Add.Tables[0].Columns[j].ColumnName), Convert.ToString(Add.Tables[0].Rows[i][j]));
                row.Add(colValue);
            }
            listOfRow.Add(row);
        }
        // The first cell of the second table is the carat total, passed on as text.
        string totalcaretcount = Convert.ToString(Add.Tables[1].Rows[0][0]);
        var finalResult = new { Records = listOfRow, TotalCaratCount = totalcaretcount };

        JavaScriptSerializer serializer = new JavaScriptSerializer();
        string JsonResult = serializer.Serialize(finalResult);


        return JsonResult;
    }
    /// <summary>
    /// Adds the stones described in XmlString to the user's watch list. When the data call returns
    /// text, it logs the action and returns the mail helper's answer; otherwise it returns
    /// "Success".
    /// </summary>
    public string Add_Stones_Watch_List(string XmlString, string Token, string PacketNos)
    {
        try
        {
            PribevioSqlDB Obj = new PribevioSqlDB();
            int userId = MainWebsite.CloudService.CloudService.CheckToken(Token);
            if (userId <= 0) return "Login Again"; string UserId1 = Convert.ToString(userId);
            // The display name is read before the insert because the selection mail below needs
            // it.
            string DisplayName = Convert.ToString((Obj.ExecuteMyScalar("SELECT DISPLAY_NAME FROM USER_MAS WHERE USER_ID ="+UserId1))); 

            string Result = Convert.ToString(DataQuery.AddToWatchList(XmlString, Convert.ToString(userId)));
            if (Result != "" && Result != null)
            {
                UserLogInfo objUL = new UserLogInfo();
                objUL.USER_ID = Convert.ToInt32(userId);
                objUL.IS_MAIL = false;
                // The packet list is recorded twice, in the detail text and as REPORT_NO, with the
                // token stored alongside.
                objUL.LOG_DETAIL = "Packet No :" + PacketNos + " added to WatchList from mobile site";
                objUL.REPORT_NO = PacketNos;
                objUL.ACTION_TYPE = "AddToWatch";
                objUL.TOKEN_NO = Token;
                objUL.USER_LOG_INFO(objUL);

                return MainWebsite.Page_Class.MailContext.SendSelectionMail("WatchList", PacketNos, DisplayName, UserId1);
            }
            else
            {
                return "Success";
            }
        }
        catch (Exception ex)
        {
            return "Error";
        }
    }
    public string GetMyWatchList(string Token)
    {
        try
        {
             PribevioSqlDB Obj = new PribevioSqlDB();
             int userId = MainWebsite.CloudService.CloudService.CheckToken(Token);
             if (userId <= 0) return "Login Again";
            // Builds the same list-of-one-entry-dictionaries JSON and carat total as the preview,
            // but here any failure returns "Error".
            DataSet Distinct_Query = DataQuery.GetMyWatchList(Convert.ToString(userId), 0, -1);
            List<List<Dictionary<string, string>>> listOfRow = new List<List<Dictionary<string, string>>>();
            for (int i = 0; i < Distinct_Query.Tables[0].Rows.Count; i++)
            {
                List<Dictionary<string, string>> row = new List<Dictionary<string, string>>();
                for (int j = 0; j < Distinct_Query.Tables[0].Columns.Count; j++)
                {
                    Dictionary<string, string> colValue = new Dictionary<string, string>();
                    colValue.Add(Convert.ToString(Distinct_Query.Tables[0].Columns[j].ColumnName), Convert.ToString(Distinct_Query.Tables[0].Rows[i][j]));
                    row.Add(colValue);
                }
                listOfRow.Add(row);
            }
            string totalcaretcount = Convert.ToString(Distinct_Query.Tables[1].Rows[0][0]);
            var finalResult = new { Records = listOfRow, TotalCaratCount = totalcaretcount };

            JavaScriptSerializer serializer = new JavaScriptSerializer();
            string JsonResult = serializer.Serialize(finalResult);


            return JsonResult;

        }
        catch (Exception ex)
        {
            return "Error";
        }
    }


    public string RemoveStonesFromWatchList(string Token, string PacketNos)
    {
        try
        {
            PribevioSqlDB Obj = new PribevioSqlDB();
            int userId = MainWebsite.CloudService.CloudService.CheckToken(Token);
            if (userId <= 0) return "Login Again";
            DataQuery.RemoveFromWatchList(PacketNos, Convert.ToString(userId));
            return "Success";
        }
        catch (Exception ex)
        {
            // A failure here returns the exception message itself, so callers see varying text
            // rather than a fixed "Error".
            return ex.Message;
        }
    }

    public string GetMyClientsWatchList(string Token)
    {
        try
        {
            PribevioSqlDB Obj = new PribevioSqlDB();
            int userId = MainWebsite.CloudService.CloudService.CheckToken(Token);
            if (userId <= 0) return "Login Again";
            // Mirrors GetMyWatchList for the user's clients' watch lists, with the same JSON shape
            // and carat total, and "Error" on failure.
            DataSet Distinct_Query = DataQuery.GetMyClientsWatchList(Convert.ToString(userId), 0, -1);
            List<List<Dictionary<string, string>>> listOfRow = new List<List<Dictionary<string, string>>>();
            for (int i = 0; i < Distinct_Query.Tables[0].Rows.Count; i++)
            {
                List<Dictionary<string, string>> row = new List<Dictionary<string, string>>();
                for (int j = 0; j < Distinct_Query.Tables[0].Columns.Count; j++)
                {
                    Dictionary<string, string> colValue = new Dictionary<string, string>();
                    colValue.Add(Convert.ToString(Distinct_Query.Tables[0].Columns[j].ColumnName), Convert.ToString(Distinct_Query.Tables[0].Rows[i][j]));
                    row.Add(colValue);
                }
                listOfRow.Add(row);
            }
            string totalcaretcount = Convert.ToString(Distinct_Query.Tables[1].Rows[0][0]);
            var finalResult = new { Records = listOfRow, TotalCaratCount = totalcaretcount };

            JavaScriptSerializer serializer = new JavaScriptSerializer();
            string JsonResult = serializer.Serialize(finalResult);


            return JsonResult;
        }
        catch (Exception ex)
        {
            return "Error";
        }
    }
}
