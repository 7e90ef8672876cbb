/*
 * Provides page methods for a special-day quote list: listing the quotes as JSON, a popup lookup,
 * and confirming a quote. Confirmation first checks permission through a stored procedure and runs
 * a database pre-check. It then approves the quote and marks the ORDER_STONE row confirmed, and
 * only after that books the stone through BuyBidAndQuote.saveBuy_New1. If booking does not
 * succeed, FN_CHECK_PACKET_CONFIRM_QUOTE decides whether to roll the order back to Pending and
 * prefix the approval status. Account and PaymentIntimation are plain holders of string fields.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Web.Services;
using System.Web.Script.Serialization;
using System.Net.Mail;
using MainWebsite.DataClass;
using MainWebsite;
using MainWebsite.WebLib;
using System.Security.Cryptography;

public partial class User_SpecialQuoteList : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {

    }

    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    [WebMethod(EnableSession = true)]
    public static string GetQuoteList()
    {
        string returnjson = "";
        // The procedure's table is converted by DataQuery.DatatableToJson and returned as a JSON
        // string rather than a serialized object.
        returnjson = DataQuery.DatatableToJson(DataQuery.GetDataTable("GET_QUOTE_INFO_SPECIAL_DAY"), 0, null);
        return returnjson;
    }

    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    [WebMethod(EnableSession = true)]
    public static string GetPoupAttempData(string PacketNo, string USER_ID)
    {
        // USER_ID comes from the caller's argument, not from the session.
        return DataQuery.GetPoupAttempData(PacketNo, USER_ID);
    }

    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    public static string ConfirmQuoteNEW(string Qid, string Stone, int User, string salesmanname = "", string comment = "")
    {
        try
        {
            long quoteId;
            // Qid must parse as a long. The raw Qid string, not quoteId, is then concatenated into
            // every query, and the parse limits it to an optionally signed integer with optional
            // surrounding whitespace.
            if (!long.TryParse(Qid, out quoteId))
            {
                return "FAIL";
            }

            PribevioSqlDB DB = new PribevioSqlDB();

            // This fixed value is always passed as the first argument to SP_QUOTE_APPROVE.
            String Approve_Qty = Convert.ToString("124139");

            // The session USER_ID is stored in QUOTE_CONFIRM. The User argument instead selects
            // the ORDER_STONE rows and is passed to saveBuy_New1.
            string UserID = Convert.ToString(HttpContext.Current.Session["USER_ID"]);
            if (string.IsNullOrEmpty(UserID))
            {
                return "FAILTOPERMISSION";
            }
            string Msg = string.Empty;
            string DupliErrMsg = string.Empty;
            string LastQuoteConfErrMsg = string.Empty;
            // Stone is escaped once and reused in both checks, with a null Stone treated as empty.
            string stoneSql = (Stone ?? "").Replace("'", "''");
            // A first column of "1" allows confirmation. Otherwise the second column carries the
            // refusal message.
            DataTable dt = DB.GetData("CHECK_QUOTE_APPROVE_SOFTWARE '" + stoneSql + "','" + Qid + "'");

            // No rows, or a null table, gives "FAILTOPERMISSION".
            if (dt != null && dt.Rows.Count > 0)
            {
                if (Convert.ToString(dt.Rows[0][0]) == "1")
                {
                    // A pre-check result of "1" returns "EXIST" with nothing changed.
                    Msg = Convert.ToString(DB.ExecuteMyScalar("select dbo.BEFORE_CHECK_QUOTE_CONFIRM('" + stoneSql + "','" + Qid + "')"));

                    if (Msg != "1")
                    {
                        // Approval and the Confirm status are written before booking. Every
                        // failure branch below therefore has to undo the order status itself.
                        string squery = "SP_QUOTE_APPROVE " + Approve_Qty + "," + Qid + ",'Yes'";
                        DB.ExecuteQuary(squery);
                        DB.ExecuteQuary("UPDATE ORDER_STONE SET ORDER_STATUS='Confirm',QUOTE_CONFIRM=" + UserID + " WHERE SRNO=" + Qid + " And USER_ID=" + User + "");

                        // The result is read as "FAIL", "TRYLATTER", or a '|'-separated string
                        // whose first part decides success.
                        string result = BuyBidAndQuote.saveBuy_New1(User, Stone, "", "0", "QUOTE", "", "0", "", "", "", "", "Confirm Stone By Quote", false, false, "0.00", "0.00", "0.00", "", "", "", true, "QUOTE", "", "", "", "0", "", "0");
                        if (result == "FAIL")
                        {
                            // Rollback happens only when the function returns "0". Any other value
                            // leaves the confirmed state in place but still returns "FAIL".
                            DupliErrMsg = Convert.ToString(DB.ExecuteMyScalar("select dbo.FN_CHECK_PACKET_CONFIRM_QUOTE('" + Qid + "')"));
                            if (DupliErrMsg == "0")
                            {
                                DB.ExecuteQuary("UPDATE ORDER_STONE SET ORDER_STATUS='Pending' WHERE SRNO=" + Qid + " And USER_ID=" + User + "");

                                try
                                {
                                    // The approval status gets a "C_" prefix, so "A" becomes
                                    // "C_A". Any exception here is ignored, so "FAIL" is still
                                    // returned.
                                    DB.ExecuteQuary("UPDATE QUOTE_APPROVE SET APPROVE_STATUS='C_'+APPROVE_STATUS WHERE QUOTE_ID=" + Qid + "");
                                }
                                catch (Exception ex)
                                { }
                            }
                            return "FAIL";
                        }
                        else if (result == "TRYLATTER")
                        {
                            // "TRYLATTER" gets exactly the same rollback and "FAIL" result as
                            // "FAIL".
                            DupliErrMsg = Convert.ToString(DB.ExecuteMyScalar("select dbo.FN_CHECK_PACKET_CONFIRM_QUOTE('" + Qid + "')"));
                            if (DupliErrMsg == "0")
                            {
                                DB.ExecuteQuary("UPDATE ORDER_STONE SET ORDER_STATUS='Pending' WHERE SRNO=" + Qid + " And USER_ID=" + User + "");
                                try
                                {
                                    DB.ExecuteQuary("UPDATE QUOTE_APPROVE SET APPROVE_STATUS='C_'+APPROVE_STATUS WHERE QUOTE_ID=" + Qid + "");
                                }
                                catch (Exception ex)
                                { }
                            }
                            return "FAIL";
                        }
                        else
                        {
                            // For example, "123|X" splits into "123" and "X", and the non-empty
                            // first part means success. "|X" has an empty first part.
                            if (result.IndexOf('|') != -1)
                            {
                                string[] arrresult = result.Split('|');

                                if (arrresult[0] != "")
                                {
                                    // A null salesmanname is not equal to "", so it takes the else
                                    // branch, where the null-coalescing stores empty text for it.
                                    if (salesmanname == "")
                                    {
                                        DB.ExecuteQuary("UPDATE ORDER_STONE SET ORDER_STATUS='Confirm' WHERE SRNO=" + Qid + " And USER_ID=" + User + "");
                                    }
                                    else
                                    {
                                        // The comment and salesman name are quote-escaped and
                                        // saved with the Confirm status.
                                        DB.ExecuteQuary("UPDATE ORDER_STONE SET ORDER_STATUS='Confirm',COMMENTS_QUOTE='" + (comment ?? "").Replace("'", "''") + "',SALESMAN_LIST_QUOTE='" + (salesmanname ?? "").Replace("'", "''") + "' WHERE SRNO=" + Qid + " And USER_ID=" + User + "");
                                    }
                                    return "SUCCESS";
                                }
                                else
                                {
                                    // When the first part is empty, the function decides the
                                    // outcome. A "0" rolls back and returns "MEMO", and any other
                                    // value returns "SUCCESS" with the order still confirmed.
                                    DupliErrMsg = Convert.ToString(DB.ExecuteMyScalar("select dbo.FN_CHECK_PACKET_CONFIRM_QUOTE('" + Qid + "')"));
                                    if (DupliErrMsg == "0")
                                    {
                                        DB.ExecuteQuary("UPDATE ORDER_STONE SET ORDER_STATUS='Pending' WHERE SRNO=" + Qid + " And USER_ID=" + User + "");
                                        try
                                        {
                                            DB.ExecuteQuary("UPDATE QUOTE_APPROVE SET APPROVE_STATUS='C_'+APPROVE_STATUS WHERE QUOTE_ID=" + Qid + "");
                                        }
                                        catch (Exception ex)
                                        { }
                                        return "MEMO";
                                    }
                                    return "SUCCESS";
                                }
                            }
                            else
                            {
                                // A result with no '|' counts as a failure, with the same
                                // conditional rollback as before.
                                DupliErrMsg = Convert.ToString(DB.ExecuteMyScalar("select dbo.FN_CHECK_PACKET_CONFIRM_QUOTE('" + Qid + "')"));
                                if (DupliErrMsg == "0")
                                {
                                    DB.ExecuteQuary("UPDATE ORDER_STONE SET ORDER_STATUS='Pending' WHERE SRNO=" + Qid + " And USER_ID=" + User + "");
                                    try
                                    {
                                        DB.ExecuteQuary("UPDATE QUOTE_APPROVE SET APPROVE_STATUS='C_'+APPROVE_STATUS WHERE QUOTE_ID=" + Qid + "");
                                    }
                                    catch (Exception ex)
                                    { }
                                }
                                return "FAIL";
                            }
                        }
                    }
                    else
                    {
                        return "EXIST";
                    }
                }
                else
                {
                    // If permission is denied and the message column is empty or the literal text
                    // "null", a fixed message is returned instead.
                    if (Convert.ToString(dt.Rows[0][1]) == "null" || Convert.ToString(dt.Rows[0][1]) == "")
                    {
                        return "Not allow confirm stone from auto revision system";
                    }
                    else
                    {
                        return Convert.ToString(dt.Rows[0][1]);
                    }
                }
            }
            else
            {
                // Also returned for a missing session user, so the client cannot tell the two
                // cases apart.
                return "FAILTOPERMISSION";
            }
        }
        catch (Exception ex)
        {
            // Any exception returns "FAIL", even if earlier updates in the sequence were already
            // applied.
            return "FAIL";
        }
    }


    protected void ddlgroupbyAsp_SelectedIndexChanged(object sender, EventArgs e)
    {

    }
}
/// <summary>
/// Every field is a public string, including amounts, dates and day counts, so this type does no
/// parsing or formatting.
/// </summary>
public class Account
{
    public string MAS_SEQ;
    public string TRANS_DATE;
    public string INVOICE_NO;
    public string NAME;
    public string CURRENCY;
    public string DUE_DATE;
    public string NET_AMOUNT;
    public string TOT_REC_AMOUNT;
    public string DUE_AMOUNT;
    public string DAYS;
    public string RECD_DATE;
    public string INT_AMOUNT;
    public string PAYMENT_DETAILS;
    public string IS_PENDING;
    public string ENTRY_DATE;
    public string PURCHASER;
    public string SALESMAN;
    public string COUNTRY;
    public string MOBILE_NO;
    public string EMAIL_ID;
    public string BROKER_NAME;
    public string COMM_PER;
    public string BROKER_AMOUNT;
    public string BANK_NAME;
    public string PCS;
    public string WGT;
    public string VALUE;
    public string GROSS_AMOUNT;
    public string IGST_VALUE;
    public string CGST_VALUE;
    public string SGST_VALUE;
    public string TCS_VALUE;
    public string OTHER_VALUE;
    public string TERMS;
    public string EXCH_RATE;
    public string PARTY_SEQ;
    public string PURCHASER_SEQ;
    public string SELLER_SEQ;
    public string TOT_DAYS;
    public string PAY_INT_SEQ;
    public string PAY_INT_AMOUNT;
    public string PAY_INT_DATE;
}
/// <summary>
/// Like Account, this holds only public string fields and has no behaviour of its own.
/// </summary>
public class PaymentIntimation
{
    public string SEQ_NO;
    public string ENTRY_TIME;
    public string TRANS_DATE;
    public string PAGE_NAME;
    public string MAS_SEQ;
    public string PARTY_SEQ;
	public string AMOUNT;
    public string COMMENTS;
}
