/*
 * Page methods behind a quote-approval list: listing quotes, fetching popup data, and confirming
 * or rejecting one quote. ConfirmQuoteNEW checks permission, checks for an existing confirmation,
 * approves the quote and marks the order confirmed, then places a buy through BuyBidAndQuote.
 * Depending on the buy result, it either keeps the confirmation or may put the order back to
 * Pending. RejectQuote records the rejection and then sends the reject notice. Every SQL statement
 * is built as text, so ids pass through SqlText.Number and strings through SqlText.Quote before
 * they are concatenated.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.OleDb;
using System.Data;
using System.Net.Mail;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Web.Configuration;
using System.Web.Services;
using System.Web.Script.Serialization;
using MainWebsite;
using System.Web.Script.Services;
using MainWebsite.DataClass;

public partial class User_Quote_list_2nd : System.Web.UI.Page
{
    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static string GetQuoteList()
    {
        // Loads the whole result of GET_QUOTE_INFO_2nd and returns it as JSON.
        DataTable dt = DataQuery.GetDataTable("GET_QUOTE_INFO_2nd");
        return DataQuery.DatatableToJson(dt, 0, null);
    }

    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    [WebMethod(EnableSession = true)]
    public static string GetPoupAttempData(string PacketNo, string USER_ID)
    {
        return DataQuery.GetPoupAttempData(PacketNo, USER_ID);
    }

    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    [WebMethod(EnableSession = true)]
    public static string ConfirmQuoteNEW(string Qid, string Stone, int User, string salesmanname="", string comment="")
    {
        try
        {


            PribevioSqlDB pribevioObj = new PribevioSqlDB();
            // A numeric Qid such as "105" stays "105". Anything that does not parse as a long,
            // such as "abc", becomes the SQL keyword NULL.
            Qid = SqlText.Number(Qid);
            string USER_ID = Convert.ToString(HttpContext.Current.Session["USER_ID"]);
            // IPAddress is also read from USER_ID, and this session value is later written into
            // QUOTE_CONFIRM.
            string IPAddress = Convert.ToString(HttpContext.Current.Session["USER_ID"]);
            string STRING_TIME_BID = string.Empty;
            string check = string.Empty;
            string sDataSave = string.Empty;
            // No row back from the check means no permission. If the first cell is "1" the confirm
            // may go ahead; otherwise the second cell carries the reason.
            DataTable dtT11A = pribevioObj.GetData("CHECK_QUOTE_APPROVE_SOFTWARE '" + SqlText.Quote(Stone) + "','" + Qid + "'");
            if (dtT11A != null && dtT11A.Rows.Count > 0)
            {
                if (Convert.ToString(dtT11A.Rows[0][0]) == "1")
                {
                    STRING_TIME_BID = Convert.ToString(pribevioObj.ExecuteMyScalar("select dbo.BEFORE_CHECK_QUOTE_CONFIRM('" + SqlText.Quote(Stone) + "','" + Qid + "')"));

                    // A scalar of "1" means the quote is already handled, so the method returns
                    // EXIST and writes nothing.
                    if (STRING_TIME_BID != "1")
                    {
                        // The approval and the Confirm status are written before the buy is
                        // attempted. Later branches may undo the status, but this approval
                        // statement is not reversed here.
                        string str = "SP_QUOTE_APPROVE " + USER_ID + "," + Qid + ",'Yes'";
                        pribevioObj.ExecuteQuary(str);

                        pribevioObj.ExecuteQuary("UPDATE ORDER_STONE SET ORDER_STATUS='Confirm',QUOTE_CONFIRM=" + IPAddress + " WHERE SRNO=" + Qid + " And USER_ID=" + User + "");
                        // The buy result decides the outcome: "FAIL" or "TRYLATTER" means failure,
                        // and text containing '|' carries ids in its first segment.
                        string Result = BuyBidAndQuote.saveBuy_New1(User, Stone, "", "0", "QUOTE", "", "0", "", "", "", "", "Confirm Stone By Quote", false, false, "0.00", "0.00","0.00", "", "", "", true, "QUOTE","", "","","0","","0");

                        if (Result != "FAIL" && Result != "TRYLATTER")
                        {
                            // For example, "12|34" has a non-empty first part and ends in SUCCESS.
                            // "|34" has an empty first part and goes to the packet check. A result
                            // with no '|' always ends in FAIL.
                            if (Result.IndexOf('|') != -1)
                            {
                                string[] hdnIDS = Result.Split('|');
                                if (hdnIDS[0] != "")
                                {
                                    // With no salesman name, only the status is rewritten.
                                    // Otherwise the comment and salesman name are stored with it.
                                    if (salesmanname == "")
                                    {
                                        pribevioObj.ExecuteQuary("UPDATE ORDER_STONE SET ORDER_STATUS='Confirm' WHERE SRNO=" + Qid + " And USER_ID=" + User + "");
                                    }
                                    else
                                    {
                                        pribevioObj.ExecuteQuary("UPDATE ORDER_STONE SET ORDER_STATUS='Confirm',COMMENTS_QUOTE='" + SqlText.Quote(comment) + "',SALESMAN_LIST_QUOTE='" + SqlText.Quote(salesmanname) + "' WHERE SRNO=" + Qid + " And USER_ID=" + User + "");
                                    }
                                    return "SUCCESS";
                                }
                                else
                                {

                                    // A scalar of "0" from this check reverts the order to Pending
                                    // and returns MEMO. Any other value still returns SUCCESS.
                                    sDataSave = Convert.ToString(pribevioObj.ExecuteMyScalar("select dbo.FN_CHECK_PACKET_CONFIRM_QUOTE('" + Qid + "')"));
                                    if (sDataSave == "0")
                                    {
                                        pribevioObj.ExecuteQuary("UPDATE ORDER_STONE SET ORDER_STATUS='Pending' WHERE SRNO=" + Qid + " And USER_ID=" + User + "");
                                        try
                                        {
                                            // Prefixes the current approval status with C_, so a
                                            // status X becomes C_X. A failure here is ignored so
                                            // the Pending revert still stands and the method
                                            // returns.
                                            pribevioObj.ExecuteQuary("UPDATE QUOTE_APPROVE SET APPROVE_STATUS='C_'+APPROVE_STATUS WHERE QUOTE_ID=" + Qid + "");
                                        }
                                        catch (Exception ex)
                                        {

                                        }
                                        return "MEMO";
                                    }
                                    return "SUCCESS";
                                }

                            }
                            else
                            {
                                // Same revert check as the empty-id branch, but this path returns
                                // FAIL whether or not the revert happened.
                                sDataSave = Convert.ToString(pribevioObj.ExecuteMyScalar("select dbo.FN_CHECK_PACKET_CONFIRM_QUOTE('" + Qid + "')"));
                                if (sDataSave == "0")
                                {
                                    pribevioObj.ExecuteQuary("UPDATE ORDER_STONE SET ORDER_STATUS='Pending' WHERE SRNO=" + Qid + " And USER_ID=" + User + "");
                                    try
                                    {
                                        pribevioObj.ExecuteQuary("UPDATE QUOTE_APPROVE SET APPROVE_STATUS='C_'+APPROVE_STATUS WHERE QUOTE_ID=" + Qid + "");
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
                            // The buy reported FAIL or TRYLATTER. The order is reverted only when
                            // the packet check returns "0", and the method returns FAIL either
                            // way.
                            sDataSave = Convert.ToString(pribevioObj.ExecuteMyScalar("select dbo.FN_CHECK_PACKET_CONFIRM_QUOTE('" + Qid + "')"));
                            if (sDataSave == "0")
                            {
                                pribevioObj.ExecuteQuary("UPDATE ORDER_STONE SET ORDER_STATUS='Pending' WHERE SRNO=" + Qid + " And USER_ID=" + User + "");
                                try
                                {
                                    pribevioObj.ExecuteQuary("UPDATE QUOTE_APPROVE SET APPROVE_STATUS='C_'+APPROVE_STATUS WHERE QUOTE_ID=" + Qid + "");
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
                    // The permission row refused the confirm. Its second cell is returned as the
                    // message unless it is empty or the text "null", in which case a fixed message
                    // is used.
                    if (Convert.ToString(dtT11A.Rows[0][1]) == "null" || Convert.ToString(dtT11A.Rows[0][1]) == "")
                    {
                        return "Not allow confirm stone from auto revision system";
                    }
                    else
                    {
                        return Convert.ToString(dtT11A.Rows[0][1]);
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
            // Any exception returns FAIL without undoing updates this method already ran.
            return "FAIL";
        }
    }

    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    [WebMethod(EnableSession = true)]
    public static string RejectQuote(string Qid, string Stone, int User)
    {
        try
        {


            PribevioSqlDB pribevioObj = new PribevioSqlDB();
            Qid = SqlText.Number(Qid);
            string USER_ID = Convert.ToString(HttpContext.Current.Session["USER_ID"]);

            string str = "SP_QUOTE_APPROVE " + USER_ID + "," + Qid + ",'Reject'";
            pribevioObj.ExecuteQuary(str);
            BuyBidAndQuote.SendQuoteReject(Qid);


            return "SUCCESS";

        }
        catch (Exception ex)
        {
            return "FAIL";
        }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
    }
}
