/*
 * Runs the server side of a quote list page, where client script calls static page methods that
 * return plain strings. Quote ids are checked to be whole numbers, and free text has its single
 * quotes doubled; both are then built into SQL text run through PribevioSqlDB. Confirming a quote
 * takes several steps: database functions first decide whether it may go ahead, then the approval
 * is recorded, the ORDER_STONE row is marked Confirm and BuyBidAndQuote saves the buy. When that
 * save gives no usable result, the order can go back to Pending and the approval status gets a C_
 * prefix. Rejecting records a Reject approval and then calls BuyBidAndQuote.SendQuoteReject.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using MainWebsite;
using MainWebsite.DataClass;
using System.Data;
using OfficeOpenXml;

public partial class QuoteList : System.Web.UI.Page
{
    /// <summary>
    /// Empty on purpose for data: the page's rows and actions come through the static web methods
    /// below, not through postback code here.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
    }
    /// <summary>
    /// Gate used by every method that writes a quote id into SQL, because the id goes in unquoted.
    /// long.TryParse with default styles accepts "123" and " -5 " but rejects "12a", "" and null.
    /// </summary>
    private static bool IsQuoteId(string value)
    {
        long id;
        return long.TryParse(value, out id);
    }
    /// <summary>
    /// Doubles each single quote so a value can sit inside a '...' SQL literal, so O'Neil becomes
    /// O''Neil; null passes through as null, which concatenation then turns into an empty string.
    /// </summary>
    private static string SqlText(string value)
    {
        return value == null ? null : value.Replace("'", "''");
    }
    /// <summary>
    /// EnableSession lets page methods read HttpContext.Current.Session; without it Session is null
    /// and the USER_ID lookups in the methods below would throw.
    /// </summary>
    [System.Web.Services.WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    public static string GetQuoteList()
    {
        // Hands the whole result string from DataQuery straight to the caller with no processing
        // here.
        return  DataQuery.GetQuoteList();
    }
    [System.Web.Services.WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    public static string GetPoupAttempData(string PacketNo, string USER_ID)
    {
        // Passes both arguments through unchanged, with no id check of its own.
        return DataQuery.GetPoupAttempData(PacketNo, USER_ID);
    }
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    [System.Web.Services.WebMethod(EnableSession = true)]
    public static string UpdateQuoteList(string Qid, string QResponse)
    {
        // Any exception, from the database call or from reading the session, ends up as "FAIL", so
        // the caller only ever sees "SUCCESS" or "FAIL".
        try
        {
            if (!IsQuoteId(Qid))
            {
                return "FAIL";
            }
            PribevioSqlDB DB = new PribevioSqlDB();
            // The acting user comes from the session, not from a parameter, and goes into the call
            // without quotes.
            string UserName = Convert.ToString(HttpContext.Current.Session["USER_ID"]);
            // QResponse is the only quoted argument, for example Qid 42 with response "ok" gives
            // SP_QUOTE_APPROVE_RESPONSE <user>,42,'ok'.
            string SP = "SP_QUOTE_APPROVE_RESPONSE " + UserName + "," + Qid +",'"+SqlText(QResponse) +"'";
            DB.ExecuteQuary(SP);
            return "SUCCESS";
        }
        catch (Exception ex) {
            return "FAIL";
        }
    }
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    [System.Web.Services.WebMethod(EnableSession = true)]
    public static string ConfirmQuote(string Qid, string Stone, int User)
    {
        // Created outside the try so the catch block can use the same connection object to put the
        // order back to Pending.
        PribevioSqlDB DB = new PribevioSqlDB();
        try
        {
            if (!IsQuoteId(Qid))
            {
                return "FAIL";
            }
            string UserName = Convert.ToString(HttpContext.Current.Session["USER_ID"]);
            string cknew = string.Empty;
            // The check function gets both the stone and the quote id. Only a result that is
            // neither "" nor "1" lets the confirm go on, and anything else returns "EXIST".
            cknew = Convert.ToString(DB.ExecuteMyScalar("select dbo.BEFORE_CHECK_QUOTE_CONFIRM('" + SqlText(Stone) + "','" + Qid + "')"));
            if (cknew != "" && cknew != "1")
            {
                string SP = "SP_QUOTE_APPROVE " + UserName + "," + Qid + ",'Yes'";
                DB.ExecuteQuary(SP);
                
                // The order is marked Confirm before the buy is saved. Every failure path after
                // this point has to set it back to Pending.
                DB.ExecuteQuary("UPDATE ORDER_STONE SET ORDER_STATUS='Confirm' WHERE SRNO=" + Qid + " And USER_ID=" + User);
                // saveBuy is read by its return string: "FAIL" or "TRYLATTER" count as failure.
                // Otherwise the text must hold a '|' with a non-empty first field, so "A|B"
                // succeeds and "|B" falls through to the memo path.
                string Conf = BuyBidAndQuote.saveBuy(User, Stone, "", "Confirm Stone By Quote",true,"QUOTE");
                if (Conf != "FAIL" && Conf != "TRYLATTER")
                {
                    if (Conf.IndexOf('|') != -1)
                    {
                        string[] str = Conf.Split('|');
                        if (str[0] != "")
                        {
                            // Writes Confirm again once the buy succeeded; the row already got
                            // this value before saveBuy.
                            DB.ExecuteQuary("UPDATE ORDER_STONE SET ORDER_STATUS='Confirm' WHERE SRNO=" + Qid + " And USER_ID=" + User);
                            
                            return "SUCCESS";
                        }
                        else
                        {
                            // The buy came back with an empty first field, so the order goes back
                            // to Pending and the caller gets "MEMO" rather than "FAIL".
                            DB.ExecuteQuary("UPDATE ORDER_STONE SET ORDER_STATUS='Pending' WHERE SRNO=" + Qid + " And USER_ID=" + User);
                                try
                                {
                                    // Prefixes the current status with C_, so a status X becomes
                                    // C_X and a second pass makes C_C_X. Errors here are ignored
                                    // so that the return value still reaches the caller.
                                    DB.ExecuteQuary("UPDATE QUOTE_APPROVE SET APPROVE_STATUS='C_'+APPROVE_STATUS WHERE QUOTE_ID=" + Qid);
                                }
                                catch (Exception ex)
                                {

                                }
                                return "MEMO";
                        }

                    }
                    else
                    {
                        // A buy result with no '|' is handled like a failure: the order goes back
                        // to Pending and the status gets the C_ prefix.
                        DB.ExecuteQuary("UPDATE ORDER_STONE SET ORDER_STATUS='Pending' WHERE SRNO=" + Qid + " And USER_ID=" + User);
                            try
                            {
                                DB.ExecuteQuary("UPDATE QUOTE_APPROVE SET APPROVE_STATUS='C_'+APPROVE_STATUS WHERE QUOTE_ID=" + Qid);
                            }
                            catch (Exception ex)
                            {

                            }
                            return "FAIL";
                    }
                }
                else
                {
                    // Same rollback for "FAIL" or "TRYLATTER" from saveBuy.
                    DB.ExecuteQuary("UPDATE ORDER_STONE SET ORDER_STATUS='Pending' WHERE SRNO=" + Qid + " And USER_ID=" + User);
                        try
                        {
                            DB.ExecuteQuary("UPDATE QUOTE_APPROVE SET APPROVE_STATUS='C_'+APPROVE_STATUS WHERE QUOTE_ID=" + Qid);
                        }
                        catch (Exception ex)
                        {

                        }
                        return "FAIL";

                }
            }
             else
            {
                return "EXIST";
            }

           
        }
        catch (Exception ex)
        {
            // If this update throws as well, the exception leaves the method instead of returning
            // "FAIL".
            DB.ExecuteQuary("UPDATE ORDER_STONE SET ORDER_STATUS='Pending' WHERE SRNO=" + Qid + " And USER_ID=" + User);
                return "FAIL";
        }
    }
    [System.Web.Services.WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    public static string RejectQuote(string Qid, string Stone, int User)
    {
        
        try
        {
                if (!IsQuoteId(Qid))
                {
                    return "FAIL";
                }
                // Unlike ConfirmQuote, this method runs no pre-check and touches no ORDER_STONE
                // rows; Stone and User are not used.
                PribevioSqlDB DB = new PribevioSqlDB();
                string UserName = Convert.ToString(HttpContext.Current.Session["USER_ID"]);
                string SP = "SP_QUOTE_APPROVE " + UserName + "," + Qid + ",'Reject'";
                DB.ExecuteQuary(SP);
                // Runs only after the Reject approval call succeeded. If it throws, the caller
                // gets "FAIL" even though the Reject was already recorded.
                BuyBidAndQuote.SendQuoteReject(Qid);
                
                    return "SUCCESS";
            
        }
        catch (Exception ex)
        {
            return "FAIL";
        }
    }
    /// <summary>
    /// salesmanname and comment are optional. When salesmanname is empty, comment is ignored.
    /// </summary>
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    [System.Web.Services.WebMethod(EnableSession = true)]
    public static string ConfirmQuoteNEW(string Qid, string Stone, int User,string salesmanname ="",string comment="")
    {
        try
        {
            if (!IsQuoteId(Qid))
            {
                return "FAIL";
            }
            PribevioSqlDB DB = new PribevioSqlDB();
            string UserName = Convert.ToString(HttpContext.Current.Session["USER_ID"]);
            string cknew = string.Empty;
            string checkpacket = string.Empty;
            // The first row decides everything. Column 0 equal to "1" allows the confirm; any
            // other value makes column 1 the message returned; no rows or a null table gives
            // "FAILTOPERMISSION".
            DataTable Dt_check = DB.GetData("CHECK_QUOTE_APPROVE_SOFTWARE '" + SqlText(Stone) + "','" + Qid + "'");
            if(Dt_check !=null && Dt_check.Rows.Count > 0)
            {
                if (Convert.ToString(Dt_check.Rows[0][0]) == "1")
                {
                    cknew = Convert.ToString(DB.ExecuteMyScalar("select dbo.BEFORE_CHECK_QUOTE_CONFIRM('" + SqlText(Stone) + "','" + Qid + "')"));
                    // Here an empty result also counts as allowed; ConfirmQuote would return
                    // "EXIST" for it.
                    if (cknew != "1")
                    {
                        string SP = "SP_QUOTE_APPROVE " + UserName + "," + Qid + ",'Yes'";
                        DB.ExecuteQuary(SP);
                        DB.ExecuteQuary("UPDATE ORDER_STONE SET ORDER_STATUS='Confirm' WHERE SRNO=" + Qid + " And USER_ID=" + User);
                        // Uses the same success rule as ConfirmQuote: not "FAIL" or "TRYLATTER",
                        // and a non-empty first field before '|'.
                        string Conf = BuyBidAndQuote.saveBuy_New1(User, Stone, "", "0", "QUOTE", "", "0", "", "", "", "", "Confirm Stone By Quote", false, false, "0.00", "0.00", "0.00", "", "", "", true, "QUOTE", "", "", "", "0", "", "0");
                        if (Conf != "FAIL" && Conf != "TRYLATTER")
                        {
                            if (Conf.IndexOf('|') != -1)
                            {
                                string[] str = Conf.Split('|');
                                if (str[0] != "")
                                {
                                    // An empty salesman name leaves COMMENTS_QUOTE and
                                    // SALESMAN_LIST_QUOTE as they are.
                                    if (salesmanname == "")
                                    {
                                        DB.ExecuteQuary("UPDATE ORDER_STONE SET ORDER_STATUS='Confirm' WHERE SRNO=" + Qid + " And USER_ID=" + User);
                                    }
                                    else
                                    {
                                        DB.ExecuteQuary("UPDATE ORDER_STONE SET ORDER_STATUS='Confirm',COMMENTS_QUOTE='" + SqlText(comment) + "',SALESMAN_LIST_QUOTE='" + SqlText(salesmanname) + "' WHERE SRNO=" + Qid + " And USER_ID=" + User);
                                    }
                                    return "SUCCESS";
                                }
                                else
                                {
                                    // Before rolling back, the packet check function is asked.
                                    // Only "0" sets the order back to Pending and returns "MEMO";
                                    // any other value, including "", reports "SUCCESS".
                                    checkpacket = Convert.ToString(DB.ExecuteMyScalar("select dbo.FN_CHECK_PACKET_CONFIRM_QUOTE('" + Qid + "')"));
                                    if (checkpacket == "0")
                                    {
                                        DB.ExecuteQuary("UPDATE ORDER_STONE SET ORDER_STATUS='Pending' WHERE SRNO=" + Qid + " And USER_ID=" + User);
                                        try
                                        {
                                            DB.ExecuteQuary("UPDATE QUOTE_APPROVE SET APPROVE_STATUS='C_'+APPROVE_STATUS WHERE QUOTE_ID=" + Qid);
                                        }
                                        catch (Exception ex)
                                        {

                                        }
                                        return "MEMO";
                                    }
                                    else
                                    {
                                        return "SUCCESS";
                                    }
                                }                                
                            }
                            else
                            {
                                // Without a '|' the result is always "FAIL", but the rollback runs
                                // only when the packet check returns "0".
                                checkpacket = Convert.ToString(DB.ExecuteMyScalar("select dbo.FN_CHECK_PACKET_CONFIRM_QUOTE('" + Qid + "')"));
                                if (checkpacket == "0")
                                {
                                    DB.ExecuteQuary("UPDATE ORDER_STONE SET ORDER_STATUS='Pending' WHERE SRNO=" + Qid + " And USER_ID=" + User);
                                    try
                                    {
                                        DB.ExecuteQuary("UPDATE QUOTE_APPROVE SET APPROVE_STATUS='C_'+APPROVE_STATUS WHERE QUOTE_ID=" + Qid);
                                    }
                                    catch (Exception ex)
                                    {

                                    }
                                }                                
                                return "FAIL";
                            }
                        }
                        else
                        {
                            // A "FAIL" or "TRYLATTER" from the save follows the same packet-gated
                            // rollback.
                            checkpacket = Convert.ToString(DB.ExecuteMyScalar("select dbo.FN_CHECK_PACKET_CONFIRM_QUOTE('" + Qid + "')"));
                            if (checkpacket == "0")
                            {
                                DB.ExecuteQuary("UPDATE ORDER_STONE SET ORDER_STATUS='Pending' WHERE SRNO=" + Qid + " And USER_ID=" + User);
                                try
                                {
                                    DB.ExecuteQuary("UPDATE QUOTE_APPROVE SET APPROVE_STATUS='C_'+APPROVE_STATUS WHERE QUOTE_ID=" + Qid);
                                }
                                catch (Exception ex)
                                {

                                }
                            }                            
                            return "FAIL";

                        }
                    }
                    else
                    {
                        return "EXIST";
                    }
                }
                else
                {
                    // The string "null" is treated like an empty message, so both give the fixed
                    // text. A result table with only one column throws here and ends up as "FAIL".
                    if (Convert.ToString(Dt_check.Rows[0][1]) == "null" || Convert.ToString(Dt_check.Rows[0][1]) == "")
                    {
                        return "Not allow confirm stone from auto revision system";
                    }
                    else
                    {
                        return Convert.ToString(Dt_check.Rows[0][1]);
                    }
                }                
            }
            else
            {
                return "FAILTOPERMISSION";
            }                       
        }
        catch (Exception ex)
        {
            return "FAIL";
        }
    }
    /// <summary>
    /// Empty body, so a change in the group-by list runs no server logic beyond the postback
    /// itself.
    /// </summary>
    protected void ddlgroupbyAsp_SelectedIndexChanged(object sender, EventArgs e)
    {

    }
}
