/*
 * Confirms a customer's chosen packets as buys or quote entries through MainOrderStoneEntity, logs
 * the action, and mails an Excel sheet and HTML grid of the accepted stones to customer, admin and
 * salesperson. The save methods return a pipe-joined string whose first field lists confirmed
 * packets and second refused ones, or "TRYLATER" when no result row comes back and "FAIL" on an
 * exception. Mail runs after the save returns, through async void helpers that pick a builder by
 * mailType and run it on a pool thread carrying the request's HttpContext. Quote jobs read
 * ORDER_STONE rows, reuse saveBuy or saveBuy_New1, then set ORDER_STATUS from that returned
 * string.
 */
using System;
using System.Linq;
using System.Web;
using System.Data;
using System.Data.SqlClient;
using Newtonsoft.Json;
using System.Net.Http;
using System.ServiceModel;
using System.Xml.Serialization;
using System.Web.Script.Serialization;
using System.Threading.Tasks;
using System.Web.Security;
using System.IO;
using MainWebsite.DataClass;
using MainWebsite.Entity;
using System.Web.Hosting;
using MainWebsite.WebLib;
using MainWebsite.Page_Class;

namespace MainWebsite
{
    /// <summary>
    /// Stateless static helpers: every method creates its own gateway objects, so calls share no
    /// fields and are tied together only by the database, the session and the ~/Stock folder.
    /// </summary>
    public class BuyBidAndQuote
    {
        #region Buy Memo

        /// <summary>
        /// Confirms the packets in PacketNoList for UserId through ConfirmStone and reports back
        /// from the first result row as
        /// CONFIRM_STONE|NOT_CONFIRM_STONE|MSG|OUTPUT_PACKET_LOCATION|MSG_LAB. Mail is started
        /// before the log entry is written and is not awaited, so the string returns while the mail
        /// may still be in progress. CheckQuoteSTATUS calls this with mailType "QUOTE", which
        /// routes the mail to SendQuoteApprovalMsg.
        /// </summary>
        public static string saveBuy(int UserId, string PacketNoList, string InstructionBy = "", string Comments = "", bool SendMail = false, string mailType = "")
        {
            // Gateway that runs the confirm call; the finally block only clears this local
            // reference.
            MainOrderStoneEntity objGateway = new MainOrderStoneEntity();
            try
            {
                // mailType is passed to ConfirmStone as well as used for routing the mail; a null
                // or empty table means nothing was processed and gives TRYLATER below.
                DataTable dtResult = objGateway.ConfirmStone(UserId, PacketNoList, InstructionBy, Comments, mailType);
                if (dtResult != null && dtResult.Rows.Count > 0)
                {
                    // MSG becomes the third field of the returned string.
                    string result1 = string.Empty;

                    result1 = Convert.ToString(dtResult.Rows[0]["MSG"]);
                    // Fire-and-forget: an async void method never throws back to its caller, so a
                    // failure while mailing cannot reach this catch or turn the result into FAIL.
                    SendMailInBG(UserId, PacketNoList, InstructionBy, Comments, dtResult, mailType);
                    // Log entry for the confirm action, written after the mail has been started.
                    UserLogInfo objInfofirst = new UserLogInfo();
                    objInfofirst.USER_ID = UserId;
                    objInfofirst.IS_MAIL = false;
                    // LOG_DETAIL and REPORT_NO both carry the confirmed list, e.g. "Confirm Stones
                    // A1,B2" and "A1,B2"; an empty confirmed list is still logged.
                    string Result = "Confirm Stones " + dtResult.Rows[0]["CONFIRM_STONE"].ToString();
                    objInfofirst.LOG_DETAIL = Result;
                    // All three save variants log under the same "ConfirmStone" action type, so
                    // their entries look alike.
                    objInfofirst.ACTION_TYPE = "ConfirmStone";
                    objInfofirst.REPORT_NO = dtResult.Rows[0]["CONFIRM_STONE"].ToString();
                    try
                    {
                        // The as-string cast yields null for a missing or non-string session
                        // value, which counts as empty. The try exists because with no current
                        // request or no session the access throws, and the token then falls back
                        // to an empty string instead of failing the save.
                        if (!String.IsNullOrEmpty(System.Web.HttpContext.Current.Session["LOG_ID"] as string))
                        {
                            objInfofirst.TOKEN_NO = System.Convert.ToString(System.Web.HttpContext.Current.Session["LOG_ID"]);
                        }
                        else
                        {
                            objInfofirst.TOKEN_NO = "";
                        }
                    }
                    catch (Exception ex)
                    {
                        objInfofirst.TOKEN_NO = "";
                    }
                    // The object is handed to its own USER_LOG_INFO method, which stores the entry
                    // filled in above.
                    objInfofirst.USER_LOG_INFO(objInfofirst);
                    // Five fields, e.g. "A1,B2|C3|msg|loc|lab"; CheckQuoteSTATUS reads field 0 to
                    // see whether anything was confirmed, so the field order must stay as it is.
                    return Convert.ToString(dtResult.Rows[0]["CONFIRM_STONE"]) + "|" + Convert.ToString(dtResult.Rows[0]["NOT_CONFIRM_STONE"]) + "|" + result1 + "|" + Convert.ToString(dtResult.Rows[0]["OUTPUT_PACKET_LOCATION"]) + "|" + Convert.ToString(dtResult.Rows[0]["MSG_LAB"]);
                }
                // Reached when ConfirmStone returns null or no rows; no mail and no log entry are
                // produced.
                return "TRYLATER";
            }

            catch (Exception ex)
            {
                // Any exception, including one from logging after the mail was started, returns
                // FAIL even though ConfirmStone may already have run.
                ExceptionHelper.AddException(ex);
                return "FAIL";
            }
            finally { objGateway = null; }
        }

        /// <summary>
        /// Confirm variant that passes shipping, broker, pricing and terms details to
        /// ConfirmStone_New and mails through SendMailInBG_New. The result has four fields,
        /// CONFIRM_STONE|NOT_CONFIRM_STONE|MSG|MSG_STAGE, or TRYLATER or FAIL as in saveBuy.
        /// </summary>
        public static string saveBuy_New(int UserId, string PacketNoList, string CompanyName, string CompanyID, string Booked_From, string CourierName, string Broker_Seq, string SourceOfSale, string ShipDate, string Country, string City, string Comments, bool ShipToDirect, bool Less, string Less_Per1, string Less_Per2, string BankRate, string Terms, bool SendMail = false, string mailType = "")
        {
            MainOrderStoneEntity objGateway = new MainOrderStoneEntity();
            try
            {
                // Unlike saveBuy, mailType is not sent to the database here; it only selects the
                // mail builder.
                DataTable dtResult = objGateway.ConfirmStone_New(UserId, PacketNoList, CompanyName, CompanyID, Booked_From, CourierName, Broker_Seq, SourceOfSale, ShipDate, Country, City, Comments, ShipToDirect, Less, Less_Per1, Less_Per2, BankRate, Terms);
                if (dtResult != null && dtResult.Rows.Count > 0)
                {
                    string result1 = string.Empty;
                    result1 = Convert.ToString(dtResult.Rows[0]["MSG"]);
                    // MSG_STAGE takes the fourth position that saveBuy fills with location and lab
                    // values.
                    string result2 = Convert.ToString(dtResult.Rows[0]["MSG_STAGE"]);
                    // CompanyName is passed in the InstructionBy slot of the mail helper, so the
                    // mails show the company where saveBuy's mails show the instructing person.
                    SendMailInBG_New(UserId, PacketNoList, CompanyName, Comments, dtResult, Broker_Seq, Booked_From, ShipDate, Country, City, CourierName, SourceOfSale, Terms, BankRate, mailType);
                    UserLogInfo objInfofirst = new UserLogInfo();
                    objInfofirst.USER_ID = UserId;
                    objInfofirst.IS_MAIL = false;
                    string Result = "Confirm Stones " + dtResult.Rows[0]["CONFIRM_STONE"].ToString();
                    objInfofirst.LOG_DETAIL = Result;
                    objInfofirst.ACTION_TYPE = "ConfirmStone";
                    objInfofirst.REPORT_NO = dtResult.Rows[0]["CONFIRM_STONE"].ToString();
                    try
                    {
                        // Same session guard as in saveBuy: no request or session leaves the token
                        // empty.
                        if (!String.IsNullOrEmpty(System.Web.HttpContext.Current.Session["LOG_ID"] as string))
                        {
                            objInfofirst.TOKEN_NO = System.Convert.ToString(System.Web.HttpContext.Current.Session["LOG_ID"]);
                        }
                        else
                        {
                            objInfofirst.TOKEN_NO = "";
                        }
                    }
                    catch (Exception ex)
                    {
                        objInfofirst.TOKEN_NO = "";
                    }
                    objInfofirst.USER_LOG_INFO(objInfofirst);
                    // Four fields, e.g. "A1,B2|C3|msg|stage"; callers split on '|' and read field
                    // 0 for the confirmed list.
                    return Convert.ToString(dtResult.Rows[0]["CONFIRM_STONE"]) + "|" + Convert.ToString(dtResult.Rows[0]["NOT_CONFIRM_STONE"]) + "|" + result1 + "|" + result2;
                }
                // No result row: nothing is mailed or logged.
                return "TRYLATER";
            }

            catch (Exception ex)
            {
                // Errors are logged and reported as FAIL whatever step they came from.
                ExceptionHelper.AddException(ex);
                return "FAIL";
            }
            finally { objGateway = null; }
        }

        /// <summary>
        /// Fullest confirm path, used by ConfirmQuoteNEWAuto. After ConfirmStone_New1 it looks up
        /// the stock location of the confirmed packets, may notify BotswanaServices, removes the
        /// packets through Rapnet.DeleteStock, then mails and logs. Returns
        /// CONFIRM_STONE|NOT_CONFIRM_STONE|MSG|MSG_STAGE, TRYLATER or FAIL; CustomerId and
        /// Salesman_id default to "0" rather than an empty string.
        /// </summary>
        public static string saveBuy_New1(int UserId, string PacketNoList, string CompanyName, string CompanyID, string Booked_From, string CourierName, string Broker_Seq, string SourceOfSale, string ShipDate, string Country, string City, string Comments, bool ShipToDirect, bool Less, string Less_Per1, string Less_Per2, string BankRate, string Terms, string Broker_name, string BillType = "", bool SendMail = false, string mailType = "", string CMNumber = "", string AssistedSalesman = "", string CustomerName = "", string CustomerId = "0", string Salesman_name = "", string Salesman_id = "0")
        {
            MainOrderStoneEntity objGateway = new MainOrderStoneEntity();
            try
            {
                // The customer, salesman and assisted-salesman values go only to the database
                // call; BillType, Broker_name and CMNumber are also forwarded to the mail.
                DataTable dtResult = objGateway.ConfirmStone_New1(UserId, PacketNoList, CompanyName, CompanyID, Booked_From, CourierName, Broker_Seq, SourceOfSale, ShipDate, Country, City, Comments, ShipToDirect, Less, Less_Per1, Less_Per2, BankRate, Terms, Broker_name, BillType, CMNumber, AssistedSalesman, CustomerName, CustomerId, Salesman_name, Salesman_id);
                if (dtResult != null && dtResult.Rows.Count > 0)
                {
                    string result1 = string.Empty;
                    result1 = Convert.ToString(dtResult.Rows[0]["MSG"]);
                    string result2 = Convert.ToString(dtResult.Rows[0]["MSG_STAGE"]);
                    // Comma-separated packet list such as "A1,B2"; an empty value skips the
                    // location, Botswana and Rapnet steps entirely.
                    string confirmstonePacket = dtResult.Rows[0]["CONFIRM_STONE"].ToString();
                    if(confirmstonePacket.ToString() != "")
                    {
                        PribevioSqlDB objGateway1 = new PribevioSqlDB();
                        // The list becomes a quoted IN list: "A1,B2" turns into IN('A1','B2'),
                        // returning one row per packet found in STOCK.
                        DataTable dtLoc = objGateway1.GetData("SELECT INT_STAGE,LOCATION,PACKET_NO FROM STOCK WHERE PACKET_NO IN('" + confirmstonePacket.Replace(",", "','") + "')");
                        // Number of confirmed packets whose stock location is one of the four
                        // listed spellings.
                        int cnt = 0;
                        // Both follow-up calls sit inside this check, so when STOCK has no rows
                        // for the packets neither BotswanaServices nor Rapnet is called.
                        if(dtLoc.Rows.Count > 0)
                        {
                            for(int i =0; i<dtLoc.Rows.Count;i++)
                            {
                                // Exact, case-sensitive comparison on four spellings; a row
                                // holding "Hong Kong" would not be counted.
                                if (dtLoc.Rows[i]["LOCATION"].ToString() == "HONGKONG" || dtLoc.Rows[i]["LOCATION"].ToString() == "HONG KONG" || dtLoc.Rows[i]["LOCATION"].ToString() == "U.S.A." || dtLoc.Rows[i]["LOCATION"].ToString() == "USA")
                                {
                                    cnt++;
                                }
                            }
                            // One matching packet is enough, and the service then receives the
                            // whole confirmed list, not only the matching packets.
                            if(cnt > 0)
                            {
                                // Errors from this lookup or the service call are not caught
                                // locally; they reach the outer catch, so the method returns FAIL
                                // and skips mail and logging although ConfirmStone_New1 already
                                // ran.
                                string BUY_ORIGINALHOLD_BY_NAME = Convert.ToString(objGateway1.ExecuteMyScalar("SELECT DISPLAY_NAME FROM USER_MAS WITH (NOLOCK) WHERE USER_ID = " + UserId + "") ?? "");
                                Page_Class.BotswanaServices.BotswanaServicesCall(confirmstonePacket, "SOLD", "Botswana Hold", BUY_ORIGINALHOLD_BY_NAME);
                            }
                            try
                            {
                                // Failures here are swallowed so that mail and logging still
                                // follow; it runs whenever STOCK returned rows, whatever their
                                // locations.
                                Rapnet.DeleteStock(confirmstonePacket);
                            }
                            catch (Exception ex)
                            {
                            }
                        }
                    }

                    // Unlike saveBuy_New, BillType, Broker_name and CMNumber reach the mail
                    // builder; with mailType "QUOTE" the builder chosen is SendQuoteApprovalMsg,
                    // which does not use them.
                    SendMailInBG_New(UserId, PacketNoList, CompanyName, Comments, dtResult, Broker_Seq, Booked_From, ShipDate, Country, City, CourierName, SourceOfSale, Terms, BankRate, mailType, BillType, Broker_name, CMNumber);
                    UserLogInfo objInfofirst = new UserLogInfo();
                    objInfofirst.USER_ID = UserId;
                    objInfofirst.IS_MAIL = false;
                    string Result = "Confirm Stones " + dtResult.Rows[0]["CONFIRM_STONE"].ToString();
                    objInfofirst.LOG_DETAIL = Result;
                    objInfofirst.ACTION_TYPE = "ConfirmStone";
                    objInfofirst.REPORT_NO = dtResult.Rows[0]["CONFIRM_STONE"].ToString();
                    try
                    {
                        // Same session guard as in saveBuy.
                        if (!String.IsNullOrEmpty(System.Web.HttpContext.Current.Session["LOG_ID"] as string))
                        {
                            objInfofirst.TOKEN_NO = System.Convert.ToString(System.Web.HttpContext.Current.Session["LOG_ID"]);
                        }
                        else
                        {
                            objInfofirst.TOKEN_NO = "";
                        }
                    }
                    catch (Exception ex)
                    {
                        objInfofirst.TOKEN_NO = "";
                    }
                    objInfofirst.USER_LOG_INFO(objInfofirst);
                    // Four fields, e.g. "A1,B2||msg|stage"; ConfirmQuoteNEWAuto checks for '|' and
                    // a non-empty field 0 to decide between SUCCESS and MEMO.
                    return Convert.ToString(dtResult.Rows[0]["CONFIRM_STONE"]) + "|" + Convert.ToString(dtResult.Rows[0]["NOT_CONFIRM_STONE"]) + "|" + result1 + "|" + result2;
                }
                // No result row from ConfirmStone_New1; ConfirmQuoteNEWAuto treats this like FAIL
                // and resets the quote to Pending.
                return "TRYLATER";
            }

            catch (Exception ex)
            {
                ExceptionHelper.AddException(ex);
                // Returned for any exception, including one from the location, Botswana or logging
                // steps after the confirm call.
                return "FAIL";
            }
            finally { objGateway = null; }
        }


        /// <summary>
        /// Chooses the mail builder by mailType: "QUOTE" goes to SendQuoteApprovalMsg, "QUOTESAVE"
        /// to SendQuoteMsg, anything else, including "", to SendBuyConfirmationMsg. Being async
        /// void, it returns to the caller at the first await, and every builder catches and logs
        /// its own exceptions.
        /// </summary>
        private static async void SendMailInBG(int UserId, string PacketNoList, string InstructionBy, string Comments, DataTable DtResult, string mailType)
        {

            if (mailType == "QUOTE")
            {
                // mailType is forwarded so that SendQuoteApprovalMsg's own check for "QUOTE"
                // passes and the mail is actually sent.
                await InContext(() => SendQuoteApprovalMsg(UserId, PacketNoList, InstructionBy, Comments, DtResult, mailType));
            }
            else if (mailType == "QUOTESAVE")
            {
                // QuoteSave is the caller that passes "QUOTESAVE".
                await InContext(() => SendQuoteMsg(UserId, PacketNoList, InstructionBy, Comments, DtResult, mailType));
            }
            else
            {
                // Default route, used by plain buys with an empty mailType.
                await InContext(() => SendBuyConfirmationMsg(UserId, PacketNoList, InstructionBy, Comments, DtResult));
            }
        }

        /// <summary>
        /// Two-way switch: "QUOTE" goes to SendQuoteApprovalMsg, which ignores all shipping, broker
        /// and billing values; every other mailType, including "QUOTESAVE", gets the detailed buy
        /// confirmation mail.
        /// </summary>
        private static async void SendMailInBG_New(int UserId, string PacketNoList, string InstructionBy, string Comments, DataTable DtResult, string Broker_Seq, string Booked_from, string ShipDate, string Country, string City, string Courier_name, string Source_of_sale, string Terms, string BankRate, string mailType, string BillType = "", string Broker_name = "", string CMNumber = "")
        {
            if (mailType == "QUOTE")
            {
                await InContext(() => SendQuoteApprovalMsg(UserId, PacketNoList, InstructionBy, Comments, DtResult, mailType));
            }
            else
            {
                // Terms decides inside the builder which stock query is used; mailType is passed
                // but the builder does not branch on it.
                await InContext(() => SendBuyConfirmationMsg_NEW(UserId, PacketNoList, InstructionBy, Comments, DtResult, Broker_Seq, Booked_from, ShipDate, Country, City, Courier_name, Source_of_sale, Terms, BankRate, mailType, BillType, Broker_name, CMNumber));
            }
        }

        // Runs the mail in the background with the request's context, whose MapPath ("~/Stock", "~/MailStatus") Mono needs.
        private static Task InContext(Action a) { var c = HttpContext.Current; return Task.Run(() => { HttpContext.Current = c; a(); }); }

        /// <summary>
        /// Sends the buy confirmation: reloads the confirmed stones through SP_GET_WEB_STOCK
        /// 'BUY_LIST', builds a column-caption table, writes an Excel file under ~/Stock, renders
        /// an HTML grid, then mails customer, admin and salesperson. When nothing was confirmed it
        /// sends the not-available mail instead. All errors are logged and swallowed, since it runs
        /// in the background.
        /// </summary>
        public static void SendBuyConfirmationMsg(int UserId, string PacketNoList, string InstructionBy, string Comments, DataTable DtResult)
        {
            try
            {
                // Gateway for the stock query below.
                PribevioSqlDB objGateway = new PribevioSqlDB();
                // Only the comma list in CONFIRM_STONE drives the mail; DtResult must have at
                // least one row, or the indexer throws into the catch.
                if (!string.IsNullOrEmpty(Convert.ToString(DtResult.Rows[0]["CONFIRM_STONE"])))
                {
                    User_MasEntity objUserEntity = new User_MasEntity();
                    // Fetches the three columns used for the mails; without a matching user row no
                    // mail of any kind is sent.
                    DataTable dtUserDetail = objUserEntity.GetUserDetails("DISPLAY_NAME,COMPANY_NAME,EMAIL_ID", " AND USER_ID=" + UserId + "");

                    if (dtUserDetail != null && dtUserDetail.Rows.Count > 0)
                    {
                        // Customer mail block flag for this user; "1" suppresses only the customer
                        // copy further down.
                        string CUSTOMER_MAIL_SENT_BLOCK = JqueryPageMethod.CHECK_SEND_MAIL(UserId.ToString(), "");

                        MailContext objMail = new MailContext();
                        string mailattachment = string.Empty;
                        // Writes the Excel attachment from the stone rows and the column-caption
                        // table.
                        MainExcelExport MEE = new MainExcelExport();
                        // Quotes are doubled because the condition travels inside a quoted
                        // argument of the procedure call: "A1,B2" gives AND S.PACKET_NO IN
                        // (''A1'',''B2''), which the server reads as IN ('A1','B2').
                        string StoneCond = " AND S.PACKET_NO IN (''" + DtResult.Rows[0]["CONFIRM_STONE"].ToString().Replace(",", "'',''") + "'')";
                        // Arguments are positional; Tables[0] holds the stone rows and Tables[1] a
                        // row with comma-separated COLUMN_LIST and CAPTION.
                        DataSet dsResult = objGateway.GetDataset("SP_GET_WEB_STOCK 'BUY_LIST'," + UserId + ",0,'','" + StoneCond + "','0','-1'");
                        // Only a null DataSet is checked; a missing second table or an empty one
                        // throws into the catch and no mail goes out.
                        if (dsResult != null)
                        {
                            DataTable dtExcel = dsResult.Tables[0];
                            DataTable dt = dsResult.Tables[1];
                            // Two-column table pairing each visible column name with its caption,
                            // used by both the Excel writer and the HTML grid.
                            DataTable dtColumndes = new DataTable();
                            dtColumndes.Columns.Add("COLUMN_NAME", typeof(string));
                            dtColumndes.Columns.Add("CAPTION", typeof(string));
                            // COLUMN_LIST and CAPTION are parallel lists: the nth caption labels
                            // the nth column.
                            string[] colnm = dt.Rows[0]["COLUMN_LIST"].ToString().Split(',');
                            string[] coldisptxt = dt.Rows[0]["CAPTION"].ToString().Split(',');
                            // Every column removed here needs its caption removed below as well;
                            // otherwise each later caption shifts by one, or the pairing loop runs
                            // past the end of the caption array.
                            colnm = colnm.Where(s => s != "MEMO_SALESMAN").ToArray();
                            colnm = colnm.Where(s => s != "LAB_LINK").ToArray();
                            colnm = colnm.Where(s => s != "MAX_QUOTE_LIMIT").ToArray();
                            colnm = colnm.Where(s => s != "CANADA_LOGO").ToArray();
                            colnm = colnm.Where(s => s != "LOCATION").ToArray();
                            // The three FINAL_* columns go here; their captions are removed by the
                            // Final Disc step after the caption filters.
                            colnm = colnm.Where(s => s != "FINAL_DISC_PER" && s != "FINAL_NET_VALUE" && s != "FINAL_NET_RATE").ToArray();
                            colnm = colnm.Where(s => s != "MAX_QUOTE_LIMIT").ToArray();
                            colnm = colnm.Where(s => s != "REAL_IMAGE").ToArray();
                            colnm = colnm.Where(s => s != "TRANS_DATE").ToArray();
                            colnm = colnm.Where(s => s != "ORDER_NO").ToArray();
                            colnm = colnm.Where(s => s != "STONE_VIEW_CNT").ToArray();
                            colnm = colnm.Where(s => s != "MEMO_VIEW_CNT").ToArray();
                            colnm = colnm.Where(s => s != "OTHER_REPORT_NO").ToArray();
                            colnm = colnm.Where(s => s != "OTHER_CTS").ToArray();
                            colnm = colnm.Where(s => s != "OTHER_COLOR").ToArray();
                            colnm = colnm.Where(s => s != "OTHER_PURITY").ToArray();
                            colnm = colnm.Where(s => s != "OTHER_CUT").ToArray();
                            colnm = colnm.Where(s => s != "OTHER_POLISH").ToArray();
                            colnm = colnm.Where(s => s != "OTHER_SYMM").ToArray();
                            colnm = colnm.Where(s => s != "OTHER_FLS").ToArray();
                            colnm = colnm.Where(s => s != "OTHER_RATE").ToArray();
                            colnm = colnm.Where(s => s != "OTHER_DISC_PER").ToArray();
                            colnm = colnm.Where(s => s != "OTHER_LAB").ToArray();
                            colnm = colnm.Where(s => s != "OTHER_DEPTH_PER").ToArray();
                            colnm = colnm.Where(s => s != "OTHER_TABLE_PER").ToArray();
                            colnm = colnm.Where(s => s != "OTHER_LENGTH").ToArray();
                            colnm = colnm.Where(s => s != "OTHER_WIDTH").ToArray();
                            colnm = colnm.Where(s => s != "OTHER_DEPTH").ToArray();
                            colnm = colnm.Where(s => s != "OTHER_CROWN_ANGLE").ToArray();
                            colnm = colnm.Where(s => s != "OTHER_CROWN_HEIGHT").ToArray();
                            colnm = colnm.Where(s => s != "OTHER_PAV_ANGLE").ToArray();
                            colnm = colnm.Where(s => s != "OTHER_PAV_HEIGHT").ToArray();
                            colnm = colnm.Where(s => s != "OTHER_GIRDLE").ToArray();
                            colnm = colnm.Where(s => s != "OTHER_GIRDLE_PER").ToArray();
                            colnm = colnm.Where(s => s != "OTHER_CULET").ToArray();
                            colnm = colnm.Where(s => s != "OTHER_REPORT_COMMENTS").ToArray();
                            colnm = colnm.Where(s => s != "OTHER_KEY_TO_SYMBOLS").ToArray();
                            colnm = colnm.Where(s => s != "PAIR_PACKET_COUNT").ToArray();
                            // Captions are matched by exact text, which is why some are removed in
                            // two spellings, such as "LOCATION" and "Location".
                            coldisptxt = coldisptxt.Where(s => s != "Memo Salesman").ToArray();
                            coldisptxt = coldisptxt.Where(s => s != "LAB_LINK").ToArray();
                            coldisptxt = coldisptxt.Where(s => s != "Max Quote Limit").ToArray();
                            coldisptxt = coldisptxt.Where(s => s != "Max_Quote_Limit").ToArray();
                            coldisptxt = coldisptxt.Where(s => s != "Canada Logo").ToArray();
                            coldisptxt = coldisptxt.Where(s => s != "LOCATION").ToArray();
                            coldisptxt = coldisptxt.Where(s => s != "Location").ToArray();
                            coldisptxt = coldisptxt.Where(s => s != "DNA").ToArray();
                            coldisptxt = coldisptxt.Where(s => s != "Memo Date").ToArray();
                            coldisptxt = coldisptxt.Where(s => s != "ORDER NO").ToArray();
                            coldisptxt = coldisptxt.Where(s => s != "Stone View").ToArray();
                            coldisptxt = coldisptxt.Where(s => s != "Memo View").ToArray();
                            coldisptxt = coldisptxt.Where(s => s != "Other Report No").ToArray();
                            coldisptxt = coldisptxt.Where(s => s != "Other Cts").ToArray();
                            coldisptxt = coldisptxt.Where(s => s != "Other Color").ToArray();
                            coldisptxt = coldisptxt.Where(s => s != "Other Purity").ToArray();
                            coldisptxt = coldisptxt.Where(s => s != "Other Cut").ToArray();
                            coldisptxt = coldisptxt.Where(s => s != "Other Polish").ToArray();
                            coldisptxt = coldisptxt.Where(s => s != "Other Symm").ToArray();
                            coldisptxt = coldisptxt.Where(s => s != "Other Fls").ToArray();
                            coldisptxt = coldisptxt.Where(s => s != "Other Rate").ToArray();
                            coldisptxt = coldisptxt.Where(s => s != "Other Disc Per").ToArray();
                            coldisptxt = coldisptxt.Where(s => s != "Other Lab").ToArray();
                            coldisptxt = coldisptxt.Where(s => s != "Other Depth Per").ToArray();
                            coldisptxt = coldisptxt.Where(s => s != "Other Table Per").ToArray();
                            coldisptxt = coldisptxt.Where(s => s != "Other Length").ToArray();
                            coldisptxt = coldisptxt.Where(s => s != "Other Width").ToArray();
                            coldisptxt = coldisptxt.Where(s => s != "Other Depth").ToArray();
                            coldisptxt = coldisptxt.Where(s => s != "Other Crown Angle").ToArray();
                            coldisptxt = coldisptxt.Where(s => s != "Other Crown Height").ToArray();
                            coldisptxt = coldisptxt.Where(s => s != "Other Pav Angle").ToArray();
                            coldisptxt = coldisptxt.Where(s => s != "Other Pav Height").ToArray();
                            coldisptxt = coldisptxt.Where(s => s != "Other Girdle").ToArray();
                            coldisptxt = coldisptxt.Where(s => s != "Other Girdle Per").ToArray();
                            coldisptxt = coldisptxt.Where(s => s != "Other Culet").ToArray();
                            coldisptxt = coldisptxt.Where(s => s != "Other Report Comments").ToArray();
                            coldisptxt = coldisptxt.Where(s => s != "Other Key To Symbol").ToArray();
                            coldisptxt = coldisptxt.Where(s => s != "Pair Packet Count").ToArray();

                            // The Final Disc caption carries a suffix in parentheses, so it is
                            // rebuilt from the caption found rather than written out: "Final
                            // Disc(%)" splits into "Final Disc" and "%)" and gives back "Final
                            // Disc(%)". Reassigning coldisptxt inside the loop does not disturb
                            // the enumeration of the old array, and break stops at the first
                            // match.
                            foreach (string caption in coldisptxt)
                            {
                                if (caption.IndexOf("Final Disc") != -1)
                                {
                                    // A caption containing "Final Disc" but no '(' makes
                                    // Split('(')[1] throw, which ends in the catch with no mail.
                                    string finaldata = "Final Disc(" + caption.Split('(')[1];
                                    coldisptxt = coldisptxt.Where(s => s != finaldata && s != "Final Value" && s != "Final Rate").ToArray();
                                    break;
                                }
                            }

                            // Pairs names and captions by position; colnm sets the row count, so
                            // coldisptxt must be at least as long after filtering.
                            for (int j = 0; j <= (colnm.Length - 1); j++)
                            {
                                DataRow dr = dtColumndes.NewRow();
                                dr["COLUMN_NAME"] = colnm[j].ToString();
                                dr["CAPTION"] = coldisptxt[j].ToString();
                                dtColumndes.Rows.Add(dr);
                            }

                            // The Excel writer and the HTML grid both receive this copy rather
                            // than dtExcel itself.
                            DataTable dtMailBodyNew = dtExcel.Copy();
                            // The Excel file is written into this folder and the mails point at
                            // it.
                            string Path1 = HostingEnvironment.MapPath("~/Stock");
                            var dir = new DirectoryInfo(Path1);
                            // Returns the generated file's name; an empty name means no mail is
                            // sent at all.
                            mailattachment = MEE.GenerateWebExcel(dir, dtMailBodyNew, dtColumndes, PacketNoList, "", "", "");

                            if (!string.IsNullOrEmpty(mailattachment))
                            {
                                // HTML body built from the same copy and caption table as the
                                // attachment.
                                string htmlmailbody = Page_Class.EmailUtility.CreateStockGridBUY(dtMailBodyNew, dtColumndes, "BUY_LIST", false);
                                string attachFilename = string.Empty;
                                // If the file is not found attachFilename stays empty, and the
                                // path passed below becomes just the folder followed by a
                                // backslash.
                                if (System.IO.File.Exists(Path1 + "\\" + mailattachment))
                                {
                                    attachFilename = mailattachment;
                                }

                                // The customer copy is skipped for user id 124011 and for any user
                                // whose block flag is "1"; admin and salesperson copies go out in
                                // every case.
                                if (UserId != 124011 && CUSTOMER_MAIL_SENT_BLOCK != "1")
                                {
                                    // Passes the customer's name, company and address, the
                                    // instruction and comment, the attachment path, the HTML body,
                                    // an empty tag and the confirmed list.
                                    objMail.ConfirmStoneMailContent(UserId, "Customer", dtUserDetail.Rows[0]["DISPLAY_NAME"].ToString(), dtUserDetail.Rows[0]["COMPANY_NAME"].ToString(), InstructionBy, Comments, dtUserDetail.Rows[0]["EMAIL_ID"].ToString(), Path1 + "\\" + attachFilename, htmlmailbody.ToString(), "", DtResult.Rows[0]["CONFIRM_STONE"].ToString());
                                }
                                // Same arguments as the customer call; the role string is the only
                                // one that differs between the three calls.
                                objMail.ConfirmStoneMailContent(UserId, "Admin", dtUserDetail.Rows[0]["DISPLAY_NAME"].ToString(), dtUserDetail.Rows[0]["COMPANY_NAME"].ToString(), InstructionBy, Comments, dtUserDetail.Rows[0]["EMAIL_ID"].ToString(), Path1 + "\\" + attachFilename, htmlmailbody.ToString(), "", DtResult.Rows[0]["CONFIRM_STONE"].ToString());
                                // No separate try here, so an error in the admin call above
                                // prevents this salesperson mail.
                                objMail.ConfirmStoneMailContent(UserId, "SalesPerson", dtUserDetail.Rows[0]["DISPLAY_NAME"].ToString(), dtUserDetail.Rows[0]["COMPANY_NAME"].ToString(), InstructionBy, Comments, dtUserDetail.Rows[0]["EMAIL_ID"].ToString(), Path1 + "\\" + attachFilename, htmlmailbody.ToString(), "", DtResult.Rows[0]["CONFIRM_STONE"].ToString());
                            }
                        }
                    }
                }
                else
                {
                    // Nothing confirmed: when some packets were refused, one not-available mail
                    // lists them; when both lists are empty nothing is sent.
                    if (Convert.ToString(DtResult.Rows[0]["NOT_CONFIRM_STONE"]).Length > 0)
                    {
                        MailContext.NotAvaliableStoneContent(Convert.ToString(UserId), Convert.ToString(DtResult.Rows[0]["NOT_CONFIRM_STONE"]), "");
                    }
                }
            }
            catch (Exception ex)
            {
                // Logged only; the background caller never sees the error.
                ExceptionHelper.AddException(ex);
            }
        }

        /// <summary>
        /// Buy confirmation with shipping and billing details. Differs from SendBuyConfirmationMsg
        /// in three ways: FM30DAYS, FM60DAYS and FMCOD terms use the FM_BUY_LIST query, the
        /// LOCATION column stays and REAL_LIST and VIDEO_LIST go, and each of the three mails has
        /// its own try so one failed mail does not stop the others.
        /// </summary>
        public static void SendBuyConfirmationMsg_NEW(int UserId, string PacketNoList, string InstructionBy, string Comments, DataTable DtResult, string Broker_Seq, string Booked_from, string ShipDate, string Country, string City, string Courier_name, string Source_of_sale, string Terms, string BankRate, string mailType, string BillType = "", string Broker_name = "", string CMnumber = "")
        {
            try
            {
                PribevioSqlDB objGateway = new PribevioSqlDB();
                if (!string.IsNullOrEmpty(Convert.ToString(DtResult.Rows[0]["CONFIRM_STONE"])))
                {
                    // Flag read before the user lookup; "1" suppresses only the customer copy.
                    string CUSTOMER_MAIL_SENT_BLOCK = JqueryPageMethod.CHECK_SEND_MAIL(UserId.ToString(), "");
                    User_MasEntity objUserEntity = new User_MasEntity();
                    DataTable dtUserDetail = objUserEntity.GetUserDetails("DISPLAY_NAME,COMPANY_NAME,EMAIL_ID", " AND USER_ID=" + UserId + "");
                    if (dtUserDetail != null && dtUserDetail.Rows.Count > 0)
                    {
                        MailContext objMail = new MailContext();
                        string mailattachment = string.Empty;
                        MainExcelExport MEE = new MainExcelExport();
                        // Same doubled-quote IN condition as in SendBuyConfirmationMsg, e.g. IN
                        // (''A1'',''B2'').
                        string StoneCond = " AND S.PACKET_NO IN (''" + DtResult.Rows[0]["CONFIRM_STONE"].ToString().Replace(",", "'',''") + "'')";
                        DataSet dsResult = null;
                        // Exact match on the three FM term codes; any other value, including "",
                        // falls to the plain BUY_LIST query.
                        if (Terms == "FM30DAYS" || Terms == "FM60DAYS" || Terms == "FMCOD")
                        {
                            // The terms code goes in as the fourth argument, e.g. 'FM30DAYS',
                            // where BUY_LIST gets an empty string.
                            dsResult = objGateway.GetDataset("SP_GET_WEB_STOCK 'FM_BUY_LIST'," + UserId + ",0,'" + Terms + "','" + StoneCond + "','0','-1'");
                        }
                        else
                        {
                            dsResult = objGateway.GetDataset("SP_GET_WEB_STOCK 'BUY_LIST'," + UserId + ",0,'','" + StoneCond + "','0','-1'");
                        }
                        // Only a null DataSet is checked; an empty stone table still produces a
                        // file and mails.
                        if (dsResult != null)
                        {
                            DataTable dtExcel = dsResult.Tables[0];
                            DataTable dt = dsResult.Tables[1];
                            DataTable dtColumndes = new DataTable();
                            dtColumndes.Columns.Add("COLUMN_NAME", typeof(string));
                            dtColumndes.Columns.Add("CAPTION", typeof(string));
                            // Same parallel COLUMN_LIST and CAPTION lists as in the other
                            // builders; each removal must be matched on both sides.
                            string[] colnm = dt.Rows[0]["COLUMN_LIST"].ToString().Split(',');
                            string[] coldisptxt = dt.Rows[0]["CAPTION"].ToString().Split(',');
                            // LOCATION is not removed in this builder, and neither is its caption,
                            // so the two lists stay aligned and the location column appears in the
                            // mail.
                            colnm = colnm.Where(s => s != "MEMO_SALESMAN").ToArray();
                            colnm = colnm.Where(s => s != "LAB_LINK").ToArray();
                            colnm = colnm.Where(s => s != "MAX_QUOTE_LIMIT").ToArray();
                            colnm = colnm.Where(s => s != "CANADA_LOGO").ToArray();
                            colnm = colnm.Where(s => s != "FINAL_DISC_PER" && s != "FINAL_NET_VALUE" && s != "FINAL_NET_RATE").ToArray();
                            colnm = colnm.Where(s => s != "MAX_QUOTE_LIMIT").ToArray();
                            colnm = colnm.Where(s => s != "REAL_IMAGE").ToArray();
                            colnm = colnm.Where(s => s != "TRANS_DATE").ToArray();
                            colnm = colnm.Where(s => s != "ORDER_NO").ToArray();
                            colnm = colnm.Where(s => s != "STONE_VIEW_CNT").ToArray();
                            colnm = colnm.Where(s => s != "MEMO_VIEW_CNT").ToArray();
                            // REAL_LIST and VIDEO_LIST are removed here and by identical captions
                            // below, keeping both lists the same length.
                            colnm = colnm.Where(s => s != "REAL_LIST").ToArray();
                            colnm = colnm.Where(s => s != "VIDEO_LIST").ToArray();
                            colnm = colnm.Where(s => s != "OTHER_REPORT_NO").ToArray();
                            colnm = colnm.Where(s => s != "OTHER_CTS").ToArray();
                            colnm = colnm.Where(s => s != "OTHER_COLOR").ToArray();
                            colnm = colnm.Where(s => s != "OTHER_PURITY").ToArray();
                            colnm = colnm.Where(s => s != "OTHER_CUT").ToArray();
                            colnm = colnm.Where(s => s != "OTHER_POLISH").ToArray();
                            colnm = colnm.Where(s => s != "OTHER_SYMM").ToArray();
                            colnm = colnm.Where(s => s != "OTHER_FLS").ToArray();
                            colnm = colnm.Where(s => s != "OTHER_RATE").ToArray();
                            colnm = colnm.Where(s => s != "OTHER_DISC_PER").ToArray();
                            colnm = colnm.Where(s => s != "OTHER_LAB").ToArray();
                            colnm = colnm.Where(s => s != "OTHER_DEPTH_PER").ToArray();
                            colnm = colnm.Where(s => s != "OTHER_TABLE_PER").ToArray();
                            colnm = colnm.Where(s => s != "OTHER_LENGTH").ToArray();
                            colnm = colnm.Where(s => s != "OTHER_WIDTH").ToArray();
                            colnm = colnm.Where(s => s != "OTHER_DEPTH").ToArray();
                            colnm = colnm.Where(s => s != "OTHER_CROWN_ANGLE").ToArray();
                            colnm = colnm.Where(s => s != "OTHER_CROWN_HEIGHT").ToArray();
                            colnm = colnm.Where(s => s != "OTHER_PAV_ANGLE").ToArray();
                            colnm = colnm.Where(s => s != "OTHER_PAV_HEIGHT").ToArray();
                            colnm = colnm.Where(s => s != "OTHER_GIRDLE").ToArray();
                            colnm = colnm.Where(s => s != "OTHER_GIRDLE_PER").ToArray();
                            colnm = colnm.Where(s => s != "OTHER_CULET").ToArray();
                            colnm = colnm.Where(s => s != "OTHER_REPORT_COMMENTS").ToArray();
                            colnm = colnm.Where(s => s != "OTHER_KEY_TO_SYMBOLS").ToArray();
                            colnm = colnm.Where(s => s != "PAIR_PACKET_COUNT").ToArray();
                            // Caption removals mirror the column removals above in the same order,
                            // plus caption-only names such as "DNA" and "Memo Date".
                            coldisptxt = coldisptxt.Where(s => s != "Memo Salesman").ToArray();
                            coldisptxt = coldisptxt.Where(s => s != "LAB_LINK").ToArray();
                            coldisptxt = coldisptxt.Where(s => s != "Max Quote Limit").ToArray();
                            coldisptxt = coldisptxt.Where(s => s != "Max_Quote_Limit").ToArray();
                            coldisptxt = coldisptxt.Where(s => s != "Canada Logo").ToArray();
                            coldisptxt = coldisptxt.Where(s => s != "DNA").ToArray();
                            coldisptxt = coldisptxt.Where(s => s != "Memo Date").ToArray();
                            coldisptxt = coldisptxt.Where(s => s != "ORDER NO").ToArray();
                            coldisptxt = coldisptxt.Where(s => s != "Stone View").ToArray();
                            coldisptxt = coldisptxt.Where(s => s != "Memo View").ToArray();
                            coldisptxt = coldisptxt.Where(s => s != "REAL_LIST").ToArray();
                            coldisptxt = coldisptxt.Where(s => s != "VIDEO_LIST").ToArray();
                            coldisptxt = coldisptxt.Where(s => s != "Other Report No").ToArray();
                            coldisptxt = coldisptxt.Where(s => s != "Other Cts").ToArray();
                            coldisptxt = coldisptxt.Where(s => s != "Other Color").ToArray();
                            coldisptxt = coldisptxt.Where(s => s != "Other Purity").ToArray();
                            coldisptxt = coldisptxt.Where(s => s != "Other Cut").ToArray();
                            coldisptxt = coldisptxt.Where(s => s != "Other Polish").ToArray();
                            coldisptxt = coldisptxt.Where(s => s != "Other Symm").ToArray();
                            coldisptxt = coldisptxt.Where(s => s != "Other Fls").ToArray();
                            coldisptxt = coldisptxt.Where(s => s != "Other Rate").ToArray();
                            coldisptxt = coldisptxt.Where(s => s != "Other Disc Per").ToArray();
                            coldisptxt = coldisptxt.Where(s => s != "Other Lab").ToArray();
                            coldisptxt = coldisptxt.Where(s => s != "Other Depth Per").ToArray();
                            coldisptxt = coldisptxt.Where(s => s != "Other Table Per").ToArray();
                            coldisptxt = coldisptxt.Where(s => s != "Other Length").ToArray();
                            coldisptxt = coldisptxt.Where(s => s != "Other Width").ToArray();
                            coldisptxt = coldisptxt.Where(s => s != "Other Depth").ToArray();
                            coldisptxt = coldisptxt.Where(s => s != "Other Crown Angle").ToArray();
                            coldisptxt = coldisptxt.Where(s => s != "Other Crown Height").ToArray();
                            coldisptxt = coldisptxt.Where(s => s != "Other Pav Angle").ToArray();
                            coldisptxt = coldisptxt.Where(s => s != "Other Pav Height").ToArray();
                            coldisptxt = coldisptxt.Where(s => s != "Other Girdle").ToArray();
                            coldisptxt = coldisptxt.Where(s => s != "Other Girdle Per").ToArray();
                            coldisptxt = coldisptxt.Where(s => s != "Other Culet").ToArray();
                            coldisptxt = coldisptxt.Where(s => s != "Other Report Comments").ToArray();
                            coldisptxt = coldisptxt.Where(s => s != "Other Key To Symbol").ToArray();
                            coldisptxt = coldisptxt.Where(s => s != "Pair Packet Count").ToArray();

                            // Same Final Disc rebuild as in SendBuyConfirmationMsg: "Final
                            // Disc(%)" gives back itself, and a caption without '(' throws into
                            // the outer catch.
                            foreach (string caption in coldisptxt)
                            {
                                if (caption.IndexOf("Final Disc") != -1)
                                {
                                    string finaldata = "Final Disc(" + caption.Split('(')[1];
                                    coldisptxt = coldisptxt.Where(s => s != finaldata && s != "Final Value" && s != "Final Rate").ToArray();
                                    break;
                                }
                            }

                            // Positional pairing again; a shorter caption array throws here and no
                            // mail is sent.
                            for (int j = 0; j <= (colnm.Length - 1); j++)
                            {
                                DataRow dr = dtColumndes.NewRow();
                                dr["COLUMN_NAME"] = colnm[j].ToString();
                                dr["CAPTION"] = coldisptxt[j].ToString();
                                dtColumndes.Rows.Add(dr);
                            }

                            DataTable dtMailBodyNew = dtExcel.Copy();
                            string Path1 = HostingEnvironment.MapPath("~/Stock");
                            var dir = new DirectoryInfo(Path1);
                            // An empty file name skips all three mails below.
                            mailattachment = MEE.GenerateWebExcel(dir, dtMailBodyNew, dtColumndes, PacketNoList, "", "", "");
                            if (!string.IsNullOrEmpty(mailattachment))
                            {
                                string htmlmailbody = Page_Class.EmailUtility.CreateStockGridBUY(dtMailBodyNew, dtColumndes, "BUY_LIST", false);
                                string attachFilename = string.Empty;
                                // A missing file leaves attachFilename empty, so only the folder
                                // path with a trailing backslash is passed.
                                if (System.IO.File.Exists(Path1 + "\\" + mailattachment))
                                {
                                    attachFilename = mailattachment;
                                }
                                Broker_Seq = "";
                                

                                try
                                {
                                    // Same customer skip rule as the older builder: user id 124011
                                    // or a block flag of "1".
                                    if (UserId != 124011 && CUSTOMER_MAIL_SENT_BLOCK != "1")
                                    {
                                        // Arguments after the HTML body are broker name, ship
                                        // date, country, city, courier, source of sale, terms,
                                        // bank rate, bill type, an empty value, CM number and the
                                        // confirmed list.
                                        objMail.ConfirmStoneMailContent_New(UserId, "Customer", dtUserDetail.Rows[0]["DISPLAY_NAME"].ToString(), dtUserDetail.Rows[0]["COMPANY_NAME"].ToString(), InstructionBy, Comments, dtUserDetail.Rows[0]["EMAIL_ID"].ToString(), Path1 + "\\" + attachFilename, htmlmailbody.ToString(), Broker_name, ShipDate, Country, City, Courier_name, Source_of_sale, Terms, BankRate, BillType, "", CMnumber, DtResult.Rows[0]["CONFIRM_STONE"].ToString());
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // Logged and swallowed so the admin and salesperson mails
                                    // still go out.
                                    ExceptionHelper.AddException(ex);
                                }

                                try
                                {
                                    // Same arguments as the customer mail; only the role string
                                    // differs.
                                    objMail.ConfirmStoneMailContent_New(UserId, "Admin", dtUserDetail.Rows[0]["DISPLAY_NAME"].ToString(), dtUserDetail.Rows[0]["COMPANY_NAME"].ToString(), InstructionBy, Comments, dtUserDetail.Rows[0]["EMAIL_ID"].ToString(), Path1 + "\\" + attachFilename, htmlmailbody.ToString(), Broker_name, ShipDate, Country, City, Courier_name, Source_of_sale, Terms, BankRate, BillType, "", CMnumber, DtResult.Rows[0]["CONFIRM_STONE"].ToString());
                                }
                                catch (Exception ex)
                                {
                                    ExceptionHelper.AddException(ex);
                                }

                                try
                                {
                                    // The salesperson copy also runs on its own, whatever happened
                                    // to the two mails above.
                                    objMail.ConfirmStoneMailContent_New(UserId, "SalesPerson", dtUserDetail.Rows[0]["DISPLAY_NAME"].ToString(), dtUserDetail.Rows[0]["COMPANY_NAME"].ToString(), InstructionBy, Comments, dtUserDetail.Rows[0]["EMAIL_ID"].ToString(), Path1 + "\\" + attachFilename, htmlmailbody.ToString(), Broker_name, ShipDate, Country, City, Courier_name, Source_of_sale, Terms, BankRate, BillType, "", CMnumber, DtResult.Rows[0]["CONFIRM_STONE"].ToString());
                                }
                                catch (Exception ex)
                                {
                                    ExceptionHelper.AddException(ex);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Nothing confirmed: refused packets get one not-available mail; nothing is
                    // sent when both lists are empty.
                    if (Convert.ToString(DtResult.Rows[0]["NOT_CONFIRM_STONE"]).Length > 0)
                    {
                        MailContext.NotAvaliableStoneContent(Convert.ToString(UserId), Convert.ToString(DtResult.Rows[0]["NOT_CONFIRM_STONE"]), "");
                    }
                }
            }
            catch (Exception ex)
            {
                // Covers everything before the per-mail tries, such as the user lookup, the stock
                // query and the file step.
                ExceptionHelper.AddException(ex);
            }
        }

        #endregion

        #region Quote
        /// <summary>
        /// Adds packets to the user's quote list through ConfirmQuote, passing QuoteColumn and
        /// Device through. Returns CONFIRM_STONE|NOT_CONFIRM_STONE|MSG|ON_MEMO_BY_OTHER_PACKETS,
        /// TRYLATER when no row comes back, or FAIL. Accepted packets are logged and mailed under
        /// "QUOTESAVE"; refused ones may trigger not-available mails to salesman and customer.
        /// </summary>
        public static string QuoteSave(int UserId, string PacketNoList, string QuoteColumn, string InstructionBy = "", string Comments = "", bool SendMail = false, string Device = "")
        {
            MainOrderStoneEntity objGateway = new MainOrderStoneEntity();
            UserLog_Detail objInfo = new UserLog_Detail();
            // Used only to read the global quote mail switch below.
            PribevioSqlDB db = new PribevioSqlDB();
            try
            {
                DataTable dtResult = new DataTable();
                objInfo.Narration = "No. Of stones added into quote list :" + PacketNoList.Length;
                // The first row's CONFIRM_STONE and NOT_CONFIRM_STONE split the request into
                // accepted and refused packets, either of which may be empty.
                dtResult = objGateway.ConfirmQuote(UserId, PacketNoList, InstructionBy, Comments, QuoteColumn, Device);
                if (dtResult != null && dtResult.Rows.Count > 0)
                {
                    // Log entry and quote mail happen only when at least one packet was accepted.
                    if (!string.IsNullOrEmpty(dtResult.Rows[0]["CONFIRM_STONE"].ToString()))
                    {
                        UserLogInfo log = new UserLogInfo { USER_ID = UserId, IS_MAIL = false };
                        // e.g. "Packet NoA1,B2 added to quote.", with no space after "No".
                        string LOG_DETAIL = "Packet No" + dtResult.Rows[0]["CONFIRM_STONE"].ToString() + " added to quote.";
                        log.LOG_DETAIL = LOG_DETAIL;
                        log.ACTION_TYPE = "Add To Quote";
                        // Unlike saveBuy, the session is read without a guard, so a call with no
                        // current request or session throws here and ends in FAIL.
                        log.TOKEN_NO = System.Web.HttpContext.Current.Session["LOG_ID"] != null ? System.Web.HttpContext.Current.Session["LOG_ID"].ToString() : "";
                        log.USER_LOG_INFO(log);
                        // "QUOTESAVE" sends the mail to SendQuoteMsg; it is not awaited, so the
                        // result below does not wait for it.
                        SendMailInBG(UserId, PacketNoList, InstructionBy, Comments, dtResult, "QUOTESAVE");
                        //Quote Stone Not Available Mail
                    }
                    // Runs whether or not anything was accepted, so a request with only refused
                    // packets still gets these mails.
                    if (!string.IsNullOrEmpty(dtResult.Rows[0]["NOT_CONFIRM_STONE"].ToString()))
                    {
                        // Global switch read from the database; only "1" turns the not-available
                        // mails on.
                        string MESSAGE_SEND_FLAG = Convert.ToString(db.ExecuteMyScalar("QUOTE_NO_SEND_MAIL_STATUS_CUSTOMER"));
                        string CUSTOMER_MAIL_SENT_BLOCK = JqueryPageMethod.CHECK_SEND_MAIL(UserId.ToString(), "");
                        if (MESSAGE_SEND_FLAG == "1")
                        {
                            // The salesman is told whenever the switch is on.
                            MailContext.NotAvaliableStoneContentForSalesman(Convert.ToString(UserId), dtResult.Rows[0]["NOT_CONFIRM_STONE"].ToString(), "");
                            // The customer copy needs a flag of exactly "0" here, while the buy
                            // mails only skip on "1".
                            if (CUSTOMER_MAIL_SENT_BLOCK == "0")
                            {
                                MailContext.NotAvaliableStoneContentToCustomer(Convert.ToString(UserId), dtResult.Rows[0]["NOT_CONFIRM_STONE"].ToString(), "");
                            }
                        }
                    }
                    // e.g. "A1|B2|msg|C3"; the fourth field lists packets reported as
                    // ON_MEMO_BY_OTHER_PACKETS.
                    return Convert.ToString(dtResult.Rows[0]["CONFIRM_STONE"]) + "|" + Convert.ToString(dtResult.Rows[0]["NOT_CONFIRM_STONE"]) + "|" + Convert.ToString(dtResult.Rows[0]["MSG"]) + "|" + Convert.ToString(dtResult.Rows[0]["ON_MEMO_BY_OTHER_PACKETS"]);
                }
                return "TRYLATER";
            }
            catch (Exception ex)
            {
                ExceptionHelper.AddException(ex);
                // Any exception, including the unguarded session read, comes back as FAIL.
                return "FAIL";
            }
            finally { objInfo = null; }
        }

        /// <summary>
        /// Mails the quote list just saved: loads the stones through SP_GET_WEB_STOCK 'QUOT_LIST'
        /// with 'QUOT', builds the same column-caption pairing and Excel sheet, takes a MESSAGE
        /// from DataQuery.CheckStoneLocation, then mails customer, admin, salesperson and, when a
        /// stone is at 'U.S.A.', the UsaApprovalUser role. It does not check CONFIRM_STONE itself;
        /// QuoteSave calls it only when that list is non-empty.
        /// </summary>
        public static void SendQuoteMsg(int UserId, string PacketNoList, string InstructionBy, string Comments, DataTable DtResult, string MailType = "")
        {
            try
            {
                PribevioSqlDB objGateway = new PribevioSqlDB();
                User_MasEntity objUserEntity = new User_MasEntity();
                DataTable dtUserDetail = objUserEntity.GetUserDetails("DISPLAY_NAME,COMPANY_NAME,EMAIL_ID", " AND USER_ID=" + UserId + "");
                if (dtUserDetail != null && dtUserDetail.Rows.Count > 0)
                {
                    // Flag for the customer copy; only "0" lets it through in this builder.
                    string CUSTOMER_MAIL_SENT_BLOCK = JqueryPageMethod.CHECK_SEND_MAIL(UserId.ToString(), "");
                    MailContext objMail = new MailContext();
                    string mailattachment = string.Empty;
                    MainExcelExport MEE = new MainExcelExport();
                    string StoneCond = "";
                    // Doubled quotes because the condition sits inside a quoted procedure
                    // argument: "A1,B2" gives IN (''A1'',''B2'').
                    StoneCond += " AND S.PACKET_NO IN (''" + DtResult.Rows[0]["CONFIRM_STONE"].ToString().Replace(",", "'',''") + "'')";
                    // The QUOT list and filter value select the quote view of the stones;
                    // Tables[1] again carries COLUMN_LIST and CAPTION.
                    DataSet dsResult = objGateway.GetDataset("SP_GET_WEB_STOCK 'QUOT_LIST'," + UserId + ",0,'QUOT','" + StoneCond + "','0','-1'");
                    if (dsResult != null)
                    {
                        DataTable dtExcel = dsResult.Tables[0];
                        DataTable dt = dsResult.Tables[1];
                        DataTable dtColumndes = new DataTable();
                        dtColumndes.Columns.Add("COLUMN_NAME", typeof(string));
                        dtColumndes.Columns.Add("CAPTION", typeof(string));
                        // Parallel lists, as in the buy builders: removals on one side need the
                        // matching removal on the other.
                        string[] colnm = dt.Rows[0]["COLUMN_LIST"].ToString().Split(',');
                        string[] coldisptxt = dt.Rows[0]["CAPTION"].ToString().Split(',');
                        colnm = colnm.Where(s => s != "MEMO_SALESMAN").ToArray();
                        colnm = colnm.Where(s => s != "LAB_LINK").ToArray();
                        colnm = colnm.Where(s => s != "MAX_QUOTE_LIMIT").ToArray();
                        colnm = colnm.Where(s => s != "CANADA_LOGO").ToArray();
                        // LOCATION is removed here along with both its caption spellings.
                        colnm = colnm.Where(s => s != "LOCATION").ToArray();
                        colnm = colnm.Where(s => s != "FINAL_DISC_PER" && s != "FINAL_NET_VALUE" && s != "FINAL_NET_RATE").ToArray();
                        colnm = colnm.Where(s => s != "MAX_QUOTE_LIMIT").ToArray();
                        colnm = colnm.Where(s => s != "REAL_IMAGE").ToArray();
                        colnm = colnm.Where(s => s != "TRANS_DATE").ToArray();
                        colnm = colnm.Where(s => s != "ORDER_NO").ToArray();
                        colnm = colnm.Where(s => s != "STONE_VIEW_CNT").ToArray();
                        colnm = colnm.Where(s => s != "MEMO_VIEW_CNT").ToArray();
                        colnm = colnm.Where(s => s != "OTHER_REPORT_NO").ToArray();
                        colnm = colnm.Where(s => s != "OTHER_CTS").ToArray();
                        colnm = colnm.Where(s => s != "OTHER_COLOR").ToArray();
                        colnm = colnm.Where(s => s != "OTHER_PURITY").ToArray();
                        colnm = colnm.Where(s => s != "OTHER_CUT").ToArray();
                        colnm = colnm.Where(s => s != "OTHER_POLISH").ToArray();
                        colnm = colnm.Where(s => s != "OTHER_SYMM").ToArray();
                        colnm = colnm.Where(s => s != "OTHER_FLS").ToArray();
                        colnm = colnm.Where(s => s != "OTHER_RATE").ToArray();
                        colnm = colnm.Where(s => s != "OTHER_DISC_PER").ToArray();
                        colnm = colnm.Where(s => s != "OTHER_LAB").ToArray();
                        colnm = colnm.Where(s => s != "OTHER_DEPTH_PER").ToArray();
                        colnm = colnm.Where(s => s != "OTHER_TABLE_PER").ToArray();
                        colnm = colnm.Where(s => s != "OTHER_LENGTH").ToArray();
                        colnm = colnm.Where(s => s != "OTHER_WIDTH").ToArray();
                        colnm = colnm.Where(s => s != "OTHER_DEPTH").ToArray();
                        colnm = colnm.Where(s => s != "OTHER_CROWN_ANGLE").ToArray();
                        colnm = colnm.Where(s => s != "OTHER_CROWN_HEIGHT").ToArray();
                        colnm = colnm.Where(s => s != "OTHER_PAV_ANGLE").ToArray();
                        colnm = colnm.Where(s => s != "OTHER_PAV_HEIGHT").ToArray();
                        colnm = colnm.Where(s => s != "OTHER_GIRDLE").ToArray();
                        colnm = colnm.Where(s => s != "OTHER_GIRDLE_PER").ToArray();
                        colnm = colnm.Where(s => s != "OTHER_CULET").ToArray();
                        colnm = colnm.Where(s => s != "OTHER_REPORT_COMMENTS").ToArray();
                        colnm = colnm.Where(s => s != "OTHER_KEY_TO_SYMBOLS").ToArray();
                        colnm = colnm.Where(s => s != "PAIR_PACKET_COUNT").ToArray();
                        coldisptxt = coldisptxt.Where(s => s != "Memo Salesman").ToArray();
                        coldisptxt = coldisptxt.Where(s => s != "LAB_LINK").ToArray();
                        coldisptxt = coldisptxt.Where(s => s != "Max Quote Limit").ToArray();
                        coldisptxt = coldisptxt.Where(s => s != "Max_Quote_Limit").ToArray();
                        coldisptxt = coldisptxt.Where(s => s != "Canada Logo").ToArray();
                        coldisptxt = coldisptxt.Where(s => s != "LOCATION").ToArray();
                        coldisptxt = coldisptxt.Where(s => s != "Location").ToArray();
                        coldisptxt = coldisptxt.Where(s => s != "DNA").ToArray();
                        coldisptxt = coldisptxt.Where(s => s != "Memo Date").ToArray();
                        coldisptxt = coldisptxt.Where(s => s != "ORDER NO").ToArray();
                        coldisptxt = coldisptxt.Where(s => s != "Stone View").ToArray();
                        coldisptxt = coldisptxt.Where(s => s != "Memo View").ToArray();
                        coldisptxt = coldisptxt.Where(s => s != "Other Report No").ToArray();
                        coldisptxt = coldisptxt.Where(s => s != "Other Cts").ToArray();
                        coldisptxt = coldisptxt.Where(s => s != "Other Color").ToArray();
                        coldisptxt = coldisptxt.Where(s => s != "Other Purity").ToArray();
                        coldisptxt = coldisptxt.Where(s => s != "Other Cut").ToArray();
                        coldisptxt = coldisptxt.Where(s => s != "Other Polish").ToArray();
                        coldisptxt = coldisptxt.Where(s => s != "Other Symm").ToArray();
                        coldisptxt = coldisptxt.Where(s => s != "Other Fls").ToArray();
                        coldisptxt = coldisptxt.Where(s => s != "Other Rate").ToArray();
                        coldisptxt = coldisptxt.Where(s => s != "Other Disc Per").ToArray();
                        coldisptxt = coldisptxt.Where(s => s != "Other Lab").ToArray();
                        coldisptxt = coldisptxt.Where(s => s != "Other Depth Per").ToArray();
                        coldisptxt = coldisptxt.Where(s => s != "Other Table Per").ToArray();
                        coldisptxt = coldisptxt.Where(s => s != "Other Length").ToArray();
                        coldisptxt = coldisptxt.Where(s => s != "Other Width").ToArray();
                        coldisptxt = coldisptxt.Where(s => s != "Other Depth").ToArray();
                        coldisptxt = coldisptxt.Where(s => s != "Other Crown Angle").ToArray();
                        coldisptxt = coldisptxt.Where(s => s != "Other Crown Height").ToArray();
                        coldisptxt = coldisptxt.Where(s => s != "Other Pav Angle").ToArray();
                        coldisptxt = coldisptxt.Where(s => s != "Other Pav Height").ToArray();
                        coldisptxt = coldisptxt.Where(s => s != "Other Girdle").ToArray();
                        coldisptxt = coldisptxt.Where(s => s != "Other Girdle Per").ToArray();
                        coldisptxt = coldisptxt.Where(s => s != "Other Culet").ToArray();
                        coldisptxt = coldisptxt.Where(s => s != "Other Report Comments").ToArray();
                        coldisptxt = coldisptxt.Where(s => s != "Other Key To Symbol").ToArray();
                        coldisptxt = coldisptxt.Where(s => s != "Pair Packet Count").ToArray();
                        // Rebuilds the Final Disc caption from the one found, e.g. "Final
                        // Disc(%)", then drops it with "Final Value" and "Final Rate".
                        foreach (string caption in coldisptxt)
                        {
                            if (caption.IndexOf("Final Disc") != -1)
                            {
                                string finaldata = "Final Disc(" + caption.Split('(')[1];
                                coldisptxt = coldisptxt.Where(s => s != finaldata && s != "Final Value" && s != "Final Rate").ToArray();
                                break;
                            }
                        }
                        // Positional pairing; coldisptxt must be at least as long as colnm after
                        // filtering.
                        for (int j = 0; j <= (colnm.Length - 1); j++)
                        {
                            DataRow dr = dtColumndes.NewRow();
                            dr["COLUMN_NAME"] = colnm[j].ToString();
                            dr["CAPTION"] = coldisptxt[j].ToString();
                            dtColumndes.Rows.Add(dr);
                        }
                        DataTable dtMailBodyNew = dtExcel.Copy();
                        string Path1 = HostingEnvironment.MapPath("~/Stock");
                        var dir = new DirectoryInfo(Path1);
                        // Returns the generated file name; an empty name skips every quote mail.
                        mailattachment = MEE.GenerateWebExcel(dir, dtMailBodyNew, dtColumndes, PacketNoList, "", "", "");
                        if (mailattachment != string.Empty)
                        {
                            string attachFilename = string.Empty;
                            if (System.IO.File.Exists(Path1 + "\\" + mailattachment))
                            {
                                // Here attachFilename holds the full path rather than the file
                                // name, and stays empty when the file is missing, so no folder
                                // path is passed in that case.
                                attachFilename = Path1 + "\\" + mailattachment;
                            }
                            // Quote mails use the quote detail grid, not the buy grid, for their
                            // HTML body.
                            string htmlmailbody = Page_Class.EmailUtility.CreateStockGridQuoteDetail(dtMailBodyNew, dtColumndes, "", false);
                            // Row 0's MESSAGE goes into the customer, admin and salesperson mails,
                            // so this call must return at least one row.
                            DataTable dtstname = DataQuery.CheckStoneLocation(DtResult.Rows[0]["CONFIRM_STONE"].ToString(), "QUOTE");
                            if (CUSTOMER_MAIL_SENT_BLOCK == "0")
                            {
                                // The customer's display name is passed twice, once as addressee
                                // and once as customer name.
                                objMail.QuoteMainContent("Customer", dtUserDetail.Rows[0]["DISPLAY_NAME"].ToString(), UserId, dtUserDetail.Rows[0]["DISPLAY_NAME"].ToString(), dtUserDetail.Rows[0]["COMPANY_NAME"].ToString(), dtUserDetail.Rows[0]["EMAIL_ID"].ToString(), attachFilename, InstructionBy, Comments, htmlmailbody, Convert.ToString(dtstname.Rows[0]["MESSAGE"]), MailType, DtResult.Rows[0]["CONFIRM_STONE"].ToString());
                            }
                            if (dtUserDetail != null && dtUserDetail.Rows.Count > 0)
                            {
                                // Supplies ADMIN_EMAIL, SALESMAN_NAME and SAELSMAN_EMAIL for the
                                // following mails.
                                DataTable dt1 = objUserEntity.GetUserAndSalesmanEmail(Convert.ToString(UserId));
                                // The admin copy is addressed to ADMIN_EMAIL from the first row of
                                // dt1.
                                objMail.QuoteMainContent("Admin", "Admin", UserId, dtUserDetail.Rows[0]["DISPLAY_NAME"].ToString(), dtUserDetail.Rows[0]["COMPANY_NAME"].ToString(), dt1.Rows[0]["ADMIN_EMAIL"].ToString(), attachFilename, InstructionBy, Comments, htmlmailbody, Convert.ToString(dtstname.Rows[0]["MESSAGE"]), MailType, DtResult.Rows[0]["CONFIRM_STONE"].ToString());
                                // A salesperson mail is sent in both branches; only the name and
                                // address differ.
                                if (dt1 != null && dt1.Rows.Count > 0 && dt1.Rows[0]["SALESMAN_NAME"].ToString() != "")
                                {
                                    objMail.QuoteMainContent("SalesPerson", dt1.Rows[0]["SALESMAN_NAME"].ToString(), UserId, dtUserDetail.Rows[0]["DISPLAY_NAME"].ToString(), dtUserDetail.Rows[0]["COMPANY_NAME"].ToString(), dt1.Rows[0]["SAELSMAN_EMAIL"].ToString(), attachFilename, InstructionBy, Comments, htmlmailbody, Convert.ToString(dtstname.Rows[0]["MESSAGE"]), MailType, DtResult.Rows[0]["CONFIRM_STONE"].ToString());
                                }
                                else
                                {
                                    // With no salesman name the salesperson mail goes out with one
                                    // fixed name for every person field and an empty address.
                                    objMail.QuoteMainContent("SalesPerson", "Rallerex", UserId, "Rallerex", "Rallerex", "", attachFilename, InstructionBy, Comments, htmlmailbody, Convert.ToString(dtstname.Rows[0]["MESSAGE"]), MailType, DtResult.Rows[0]["CONFIRM_STONE"].ToString());
                                }
                                try
                                {
                                    // Separate location lookup for the accepted packets.
                                    DataTable dtST = MainWebsite.DataClass.DataQuery.GetStoneLocation(DtResult.Rows[0]["CONFIRM_STONE"].ToString());
                                    if (dtST != null && dtST.Rows.Count > 0)
                                    {
                                        // Exact match on 'U.S.A.'; one such stone adds a single
                                        // UsaApprovalUser mail covering the whole list.
                                        if (dtST.Select("LOCATION='U.S.A.'").Length > 0)
                                        {
                                            objMail.QuoteMainContent("UsaApprovalUser", "", UserId, dtUserDetail.Rows[0]["DISPLAY_NAME"].ToString(), dtUserDetail.Rows[0]["COMPANY_NAME"].ToString(), "", attachFilename, InstructionBy, Comments, htmlmailbody, "", MailType, DtResult.Rows[0]["CONFIRM_STONE"].ToString());
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The error goes to a text file as well as ExceptionHelper, stamped with the
                // current time.
                WriteLog("error in qoute save : " + System.DateTime.Now.ToString() + " :- " + ex.ToString());
                ExceptionHelper.AddException(ex);
            }
        }
        /// <summary>
        /// Appends one line to QouteSave_LogFile.txt in the application's base folder, creating the
        /// file if it does not exist; the writer is opened and closed on every call.
        /// </summary>
        public static void WriteLog(string message)
        {
            StreamWriter myFile;
            // The true argument opens the file in append mode, so earlier lines are kept.
            myFile = new StreamWriter(AppDomain.CurrentDomain.BaseDirectory + "\\QouteSave_LogFile.txt", true);
            myFile.WriteLine(message);
            myFile.Flush();
            myFile.Close();
        }
        /// <summary>
        /// Mails the approval of a quote that has been turned into a buy: loads stones through
        /// 'QUOTCONF_LIST' with 'QUOTSALE', builds the sheet and grid, and sends only when mailType
        /// is "QUOTE". The customer gets CustomerApproveQ content when the flag is "0", the
        /// salesperson gets the confirm-stone mail tagged "QuoteApproval", and no admin mail is
        /// sent. When nothing was confirmed, refused packets get a not-available mail.
        /// </summary>
        public static void SendQuoteApprovalMsg(int UserId, string PacketNoList, string InstructionBy, string Comments, DataTable DtResult, string mailType = "")
        {
            try
            {
                // Read first, before the confirmed list is checked, and used only for the customer
                // copy.
                string CUSTOMER_MAIL_SENT_BLOCK = JqueryPageMethod.CHECK_SEND_MAIL(UserId.ToString(), "");
                PribevioSqlDB objGateway = new PribevioSqlDB();

                // DtResult must hold a row; an empty CONFIRM_STONE goes to the not-available
                // branch.
                if (!string.IsNullOrEmpty(Convert.ToString(DtResult.Rows[0]["CONFIRM_STONE"])))
                {
                    User_MasEntity objUserEntity = new User_MasEntity();
                    DataTable dtUserDetail = objUserEntity.GetUserDetails("DISPLAY_NAME,COMPANY_NAME,EMAIL_ID", " AND USER_ID=" + UserId + "");

                    if (dtUserDetail != null && dtUserDetail.Rows.Count > 0)
                    {
                        MailContext objMail = new MailContext();
                        string mailattachment = string.Empty;
                        MainExcelExport MEE = new MainExcelExport();

                        // Same doubled-quote IN condition, e.g. IN (''A1'',''B2'').
                        string StoneCond = " AND S.PACKET_NO IN (''" + DtResult.Rows[0]["CONFIRM_STONE"].ToString().Replace(",", "'',''") + "'')";
                        DataSet dsResult = objGateway.GetDataset("SP_GET_WEB_STOCK 'QUOTCONF_LIST'," + UserId + ",0,'QUOTSALE','" + StoneCond + "','0','-1'");
                        // This builder also requires at least one stone row before building
                        // anything.
                        if (dsResult != null && dsResult.Tables[0].Rows.Count > 0)
                        {
                            DataTable dtExcel = dsResult.Tables[0];
                            DataTable dt = dsResult.Tables[1];
                            DataTable dtColumndes = new DataTable();
                            dtColumndes.Columns.Add("COLUMN_NAME", typeof(string));
                            dtColumndes.Columns.Add("CAPTION", typeof(string));
                            // Parallel name and caption lists; LOCATION and its captions are kept
                            // here on both sides.
                            string[] colnm = dt.Rows[0]["COLUMN_LIST"].ToString().Split(',');
                            string[] coldisptxt = dt.Rows[0]["CAPTION"].ToString().Split(',');
                            colnm = colnm.Where(s => s != "MEMO_SALESMAN").ToArray();
                            colnm = colnm.Where(s => s != "LAB_LINK").ToArray();
                            colnm = colnm.Where(s => s != "MAX_QUOTE_LIMIT").ToArray();
                            colnm = colnm.Where(s => s != "CANADA_LOGO").ToArray();
                            colnm = colnm.Where(s => s != "FINAL_DISC_PER" && s != "FINAL_NET_VALUE" && s != "FINAL_NET_RATE").ToArray();
                            colnm = colnm.Where(s => s != "MAX_QUOTE_LIMIT").ToArray();
                            colnm = colnm.Where(s => s != "REAL_IMAGE").ToArray();
                            colnm = colnm.Where(s => s != "TRANS_DATE").ToArray();
                            colnm = colnm.Where(s => s != "ORDER_NO").ToArray();
                            colnm = colnm.Where(s => s != "STONE_VIEW_CNT").ToArray();
                            colnm = colnm.Where(s => s != "MEMO_VIEW_CNT").ToArray();
                            colnm = colnm.Where(s => s != "OTHER_REPORT_NO").ToArray();
                            colnm = colnm.Where(s => s != "OTHER_CTS").ToArray();
                            colnm = colnm.Where(s => s != "OTHER_COLOR").ToArray();
                            colnm = colnm.Where(s => s != "OTHER_PURITY").ToArray();
                            colnm = colnm.Where(s => s != "OTHER_CUT").ToArray();
                            colnm = colnm.Where(s => s != "OTHER_POLISH").ToArray();
                            colnm = colnm.Where(s => s != "OTHER_SYMM").ToArray();
                            colnm = colnm.Where(s => s != "OTHER_FLS").ToArray();
                            colnm = colnm.Where(s => s != "OTHER_RATE").ToArray();
                            colnm = colnm.Where(s => s != "OTHER_DISC_PER").ToArray();
                            colnm = colnm.Where(s => s != "OTHER_LAB").ToArray();
                            colnm = colnm.Where(s => s != "OTHER_DEPTH_PER").ToArray();
                            colnm = colnm.Where(s => s != "OTHER_TABLE_PER").ToArray();
                            colnm = colnm.Where(s => s != "OTHER_LENGTH").ToArray();
                            colnm = colnm.Where(s => s != "OTHER_WIDTH").ToArray();
                            colnm = colnm.Where(s => s != "OTHER_DEPTH").ToArray();
                            colnm = colnm.Where(s => s != "OTHER_CROWN_ANGLE").ToArray();
                            colnm = colnm.Where(s => s != "OTHER_CROWN_HEIGHT").ToArray();
                            colnm = colnm.Where(s => s != "OTHER_PAV_ANGLE").ToArray();
                            colnm = colnm.Where(s => s != "OTHER_PAV_HEIGHT").ToArray();
                            colnm = colnm.Where(s => s != "OTHER_GIRDLE").ToArray();
                            colnm = colnm.Where(s => s != "OTHER_GIRDLE_PER").ToArray();
                            colnm = colnm.Where(s => s != "OTHER_CULET").ToArray();
                            colnm = colnm.Where(s => s != "OTHER_REPORT_COMMENTS").ToArray();
                            colnm = colnm.Where(s => s != "OTHER_KEY_TO_SYMBOLS").ToArray();
                            colnm = colnm.Where(s => s != "PAIR_PACKET_COUNT").ToArray();
                            coldisptxt = coldisptxt.Where(s => s != "Memo Salesman").ToArray();
                            coldisptxt = coldisptxt.Where(s => s != "LAB_LINK").ToArray();
                            coldisptxt = coldisptxt.Where(s => s != "Max Quote Limit").ToArray();
                            coldisptxt = coldisptxt.Where(s => s != "Max_Quote_Limit").ToArray();
                            coldisptxt = coldisptxt.Where(s => s != "Canada Logo").ToArray();
                            coldisptxt = coldisptxt.Where(s => s != "DNA").ToArray();
                            coldisptxt = coldisptxt.Where(s => s != "Memo Date").ToArray();
                            coldisptxt = coldisptxt.Where(s => s != "ORDER NO").ToArray();
                            coldisptxt = coldisptxt.Where(s => s != "Stone View").ToArray();
                            coldisptxt = coldisptxt.Where(s => s != "Memo View").ToArray();
                            coldisptxt = coldisptxt.Where(s => s != "Other Report No").ToArray();
                            coldisptxt = coldisptxt.Where(s => s != "Other Cts").ToArray();
                            coldisptxt = coldisptxt.Where(s => s != "Other Color").ToArray();
                            coldisptxt = coldisptxt.Where(s => s != "Other Purity").ToArray();
                            coldisptxt = coldisptxt.Where(s => s != "Other Cut").ToArray();
                            coldisptxt = coldisptxt.Where(s => s != "Other Polish").ToArray();
                            coldisptxt = coldisptxt.Where(s => s != "Other Symm").ToArray();
                            coldisptxt = coldisptxt.Where(s => s != "Other Fls").ToArray();
                            coldisptxt = coldisptxt.Where(s => s != "Other Rate").ToArray();
                            coldisptxt = coldisptxt.Where(s => s != "Other Disc Per").ToArray();
                            coldisptxt = coldisptxt.Where(s => s != "Other Lab").ToArray();
                            coldisptxt = coldisptxt.Where(s => s != "Other Depth Per").ToArray();
                            coldisptxt = coldisptxt.Where(s => s != "Other Table Per").ToArray();
                            coldisptxt = coldisptxt.Where(s => s != "Other Length").ToArray();
                            coldisptxt = coldisptxt.Where(s => s != "Other Width").ToArray();
                            coldisptxt = coldisptxt.Where(s => s != "Other Depth").ToArray();
                            coldisptxt = coldisptxt.Where(s => s != "Other Crown Angle").ToArray();
                            coldisptxt = coldisptxt.Where(s => s != "Other Crown Height").ToArray();
                            coldisptxt = coldisptxt.Where(s => s != "Other Pav Angle").ToArray();
                            coldisptxt = coldisptxt.Where(s => s != "Other Pav Height").ToArray();
                            coldisptxt = coldisptxt.Where(s => s != "Other Girdle").ToArray();
                            coldisptxt = coldisptxt.Where(s => s != "Other Girdle Per").ToArray();
                            coldisptxt = coldisptxt.Where(s => s != "Other Culet").ToArray();
                            coldisptxt = coldisptxt.Where(s => s != "Other Report Comments").ToArray();
                            coldisptxt = coldisptxt.Where(s => s != "Other Key To Symbol").ToArray();
                            coldisptxt = coldisptxt.Where(s => s != "Pair Packet Count").ToArray();
                            // Same Final Disc rebuild: the caption found, e.g. "Final Disc(%)", is
                            // removed with "Final Value" and "Final Rate".
                            foreach (string caption in coldisptxt)
                            {
                                if (caption.IndexOf("Final Disc") != -1)
                                {
                                    string finaldata = "Final Disc(" + caption.Split('(')[1];
                                    coldisptxt = coldisptxt.Where(s => s != finaldata && s != "Final Value" && s != "Final Rate").ToArray();
                                    break;
                                }
                            }

                            // Positional pairing of the filtered lists.
                            for (int j = 0; j <= (colnm.Length - 1); j++)
                            {
                                DataRow dr = dtColumndes.NewRow();
                                dr["COLUMN_NAME"] = colnm[j].ToString();
                                dr["CAPTION"] = coldisptxt[j].ToString();
                                dtColumndes.Rows.Add(dr);
                            }


                            DataTable dtMailBodyNew = dtExcel.Copy();
                            string Path1 = HostingEnvironment.MapPath("~/Stock");
                            var dir = new DirectoryInfo(Path1);
                            // An empty file name below skips all approval mails.
                            mailattachment = MEE.GenerateWebExcel(dir, dtMailBodyNew, dtColumndes, PacketNoList, "", "", "");

                            if (!string.IsNullOrEmpty(mailattachment))
                            {
                                // Uses the buy grid with QUOTCONF_LIST as its list name.
                                string htmlmailbody = Page_Class.EmailUtility.CreateStockGridBUY(dtMailBodyNew, dtColumndes, "QUOTCONF_LIST", false);
                                string attachFilename = string.Empty;
                                // A missing file leaves attachFilename empty, so the path passed
                                // is only the folder with a trailing backslash.
                                if (System.IO.File.Exists(Path1 + "\\" + mailattachment))
                                {
                                    attachFilename = mailattachment;
                                }

                                // Any other mailType builds the file and grid but sends nothing.
                                if (mailType == "QUOTE")
                                {
                                    if (CUSTOMER_MAIL_SENT_BLOCK == "0")
                                    {
                                        // The customer mail passes empty instruction and comment
                                        // values and the "QuoteApproval" tag.
                                        objMail.QuoteMainContent("CustomerApproveQ", dtUserDetail.Rows[0]["DISPLAY_NAME"].ToString(), UserId, dtUserDetail.Rows[0]["DISPLAY_NAME"].ToString(), dtUserDetail.Rows[0]["COMPANY_NAME"].ToString(), dtUserDetail.Rows[0]["EMAIL_ID"].ToString(), Path1 + "\\" + attachFilename, "", "", htmlmailbody.ToString(), "", "QuoteApproval", DtResult.Rows[0]["CONFIRM_STONE"].ToString());
                                    }
                                    DataTable dt1 = objUserEntity.GetUserAndSalesmanEmail(Convert.ToString(UserId));
                                    // The salesperson mail is sent whatever the customer flag
                                    // says, carrying InstructionBy and Comments.
                                    objMail.ConfirmStoneMailContent(UserId, "SalesPerson", dtUserDetail.Rows[0]["DISPLAY_NAME"].ToString(), dtUserDetail.Rows[0]["COMPANY_NAME"].ToString(), InstructionBy, Comments, dtUserDetail.Rows[0]["EMAIL_ID"].ToString(), Path1 + "\\" + attachFilename, htmlmailbody.ToString(), "QuoteApproval", DtResult.Rows[0]["CONFIRM_STONE"].ToString());
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Nothing confirmed: refused packets get one not-available mail; nothing is
                    // sent if both lists are empty.
                    if (Convert.ToString(DtResult.Rows[0]["NOT_CONFIRM_STONE"]).Length > 0)
                    {
                        MailContext.NotAvaliableStoneContent(Convert.ToString(UserId), Convert.ToString(DtResult.Rows[0]["NOT_CONFIRM_STONE"]), "");
                    }
                }
            }
            catch (Exception ex)
            {
                // Logged only; the background caller never sees the error.
                ExceptionHelper.AddException(ex);
            }
        }
        #endregion

        #region Quote Rejected
        /// <summary>
        /// Cancels the stones of a rejected quote and mails customer and salesman. Qid must parse
        /// as a long; otherwise the FormatException is logged and nothing changes.
        /// SP_REJECT_STONE_DETAIL returns one row per stone with SRNO, USER_ID, DIFF, customer
        /// details and STONE_INFO.
        /// </summary>
        public static void SendQuoteReject(string Qid)
        {
            try
            {
                PribevioSqlDB objGateway = new PribevioSqlDB();
                long qidNo = Convert.ToInt64(Qid);
                // The parsed number goes straight into the procedure call text.
                DataTable dtReject = objGateway.GetData("DBO.SP_REJECT_STONE_DETAIL " + qidNo + "");
                if (dtReject != null && dtReject.Rows.Count > 0)
                {
                    for (int i = 0; i < dtReject.Rows.Count; i++)
                    {
                        // The status is set before mailing, so a row stays cancelled even if its
                        // mails fail; an exception on any row ends the loop and leaves later rows
                        // untouched.
                        objGateway.ExecuteQuary("UPDATE ORDER_STONE SET ORDER_STATUS='Cancel' WHERE SRNO=" + dtReject.Rows[i]["SRNO"].ToString() + "");
                        bool QuoteSave05days = false;
                        // Text comparison: only a DIFF rendered exactly as "0.5" sets the flag, so
                        // "0.50" would leave it false.
                        if (dtReject.Rows[i]["DIFF"].ToString() == "0.5")
                        {
                            QuoteSave05days = true;
                        }
                        MailContext objMail = new MailContext();
                        // Customer mail only when the block flag is "0"; the salesman mail below
                        // has no such check.
                        if (JqueryPageMethod.CHECK_SEND_MAIL(dtReject.Rows[i]["USER_ID"].ToString(), "") == "0")
                        {
                            // The 0.5 flag reaches only the customer mail; the salesman mail
                            // always gets false.
                            objMail.QuoteMainContent("CustomerRejectQ", "Rallerex", Convert.ToInt64(dtReject.Rows[i]["USER_ID"].ToString()), dtReject.Rows[i]["DISPLAY_NAME"].ToString(), dtReject.Rows[i]["COMPANY_NAME"].ToString(), dtReject.Rows[i]["EMAIL"].ToString(), "", "", "", dtReject.Rows[i]["STONE_INFO"].ToString(), "", "QuoteReject", "", QuoteSave05days);
                        }
                        User_MasEntity objUserEntity = new User_MasEntity();
                        // Looked up per row, since each rejected stone can belong to a different
                        // user.
                        DataTable dt = objUserEntity.GetUserAndSalesmanEmail(dtReject.Rows[i]["USER_ID"].ToString());
                        // A salesman mail goes out only when the user has a non-empty
                        // SALESMAN_NAME.
                        if (dt != null && dt.Rows.Count > 0 && dt.Rows[0]["SALESMAN_NAME"].ToString() != "")
                        {
                            objMail.QuoteMainContent("CustomerRejectQSalesman", dt.Rows[0]["SALESMAN_NAME"].ToString(), Convert.ToInt64(dtReject.Rows[i]["USER_ID"].ToString()), dtReject.Rows[i]["DISPLAY_NAME"].ToString(), dtReject.Rows[i]["COMPANY_NAME"].ToString(), dt.Rows[0]["SAELSMAN_EMAIL"].ToString(), "", "", "", dtReject.Rows[i]["STONE_INFO"].ToString(), "", "QuoteReject", "", false);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // One logged exception ends processing for every remaining row.
                ExceptionHelper.AddException(ex);
            }
        }
        #endregion

        #region Qme Confirm Stone Auto after 4 Hour
        /// <summary>
        /// Handles quotes awaiting a decision in two passes: rows from GET_QUOTE_APPROVAL 'APPROVE'
        /// are bought through saveBuy and marked Confirm when something was confirmed, then rows
        /// from 'REJECT' are marked Cancel and mailed. One exception anywhere stops both passes;
        /// rows already updated keep their new status.
        /// </summary>
        public static void CheckQuoteSTATUS()
        {
            try
            {
                PribevioSqlDB objGateway = new PribevioSqlDB();
                // Each approval row supplies USER_ID, PACKET_NO and SRNO.
                DataTable Dt = objGateway.GetData("DBO.GET_QUOTE_APPROVAL 'APPROVE'");
                if (Dt != null && Dt.Rows.Count > 0)
                {
                    for (int i = 0; i < Dt.Rows.Count; i++)
                    {
                        int UserId = Convert.ToInt32(Dt.Rows[i]["USER_ID"].ToString());
                        // Uses a fixed instructing name and comment with mailType "QUOTE", so the
                        // follow-up mail comes from SendQuoteApprovalMsg.
                        string ConfMsg = saveBuy(UserId, Dt.Rows[i]["PACKET_NO"].ToString(), "Rallerex", "Confirm Stone By Quote", true, "QUOTE");
                        if ((ConfMsg != "FAIL") && (ConfMsg != "TRYLATTER"))
                        {
                            // FAIL is ruled out above and TRYLATER contains no '|', so only a
                            // piped result gets past this check.
                            if (ConfMsg.IndexOf('|') != -1)
                            {
                                // Field 0 is the confirmed list; an empty one, as in
                                // "|A1|msg|loc|lab", leaves ORDER_STATUS unchanged.
                                if (ConfMsg.Split('|')[0] != "")
                                {
                                    // SRNO comes from the approval row; USER_ID limits the update
                                    // to that customer's row.
                                    objGateway.ExecuteQuary("UPDATE ORDER_STONE SET ORDER_STATUS='Confirm' WHERE SRNO=" + Dt.Rows[i]["SRNO"].ToString() + " And USER_ID=" + UserId + "");
                                }
                            }
                        }
                    }
                }
                // The reject pass runs after all approvals, using a separate result set.
                DataTable dt = objGateway.GetData("DBO.GET_QUOTE_APPROVAL 'REJECT'");
                if (dt != null && dt.Rows.Count > 0)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        // Cancelled before mailing; unlike SendQuoteReject, the customer mail here
                        // is sent without checking the block flag and carries the QuoteRejectAuto
                        // tag.
                        objGateway.ExecuteQuary("UPDATE ORDER_STONE SET ORDER_STATUS='Cancel' WHERE SRNO=" + dt.Rows[i]["SRNO"].ToString() + "");
                        MailContext objMail = new MailContext();
                        objMail.QuoteMainContent("CustomerRejectQ", "Rallerex", Convert.ToInt64(dt.Rows[i]["USER_ID"].ToString()), dt.Rows[i]["DISPLAY_NAME"].ToString(), dt.Rows[i]["COMPANY_NAME"].ToString(), dt.Rows[i]["EMAIL"].ToString(), "", "", "", dt.Rows[i]["STONE_INFO"].ToString(), "", "QuoteRejectAuto", "", false);
                        User_MasEntity objUserEntity = new User_MasEntity();
                        DataTable dtdt = objUserEntity.GetUserAndSalesmanEmail(dt.Rows[i]["USER_ID"].ToString());
                        // The salesman copy is sent only when the user has a non-empty
                        // SALESMAN_NAME.
                        if (dtdt != null && dtdt.Rows.Count > 0 && dtdt.Rows[0]["SALESMAN_NAME"].ToString() != "")
                        {
                            objMail.QuoteMainContent("CustomerRejectQSalesman", dtdt.Rows[0]["SALESMAN_NAME"].ToString(), Convert.ToInt64(dt.Rows[i]["USER_ID"].ToString()), dt.Rows[i]["DISPLAY_NAME"].ToString(), dt.Rows[i]["COMPANY_NAME"].ToString(), dtdt.Rows[0]["SAELSMAN_EMAIL"].ToString(), "", "", "", dt.Rows[i]["STONE_INFO"].ToString(), "", "QuoteRejectAuto", "", false);
                        }
                    }
                }
            }
            catch (Exception ex)
            {

                // Logged only; nothing reports the failure to whatever runs this job.
                ExceptionHelper.AddException(ex);
            }

        }
        #endregion

        #region Qme Confirm Stone Auto Quote for ADMIN User
        /// <summary>
        /// Confirms a quote from an admin session: approves it with SP_QUOTE_APPROVE, marks the
        /// ORDER_STONE row Confirm, buys the stones through saveBuy_New1 and sets the final status
        /// from its result. Returns SUCCESS when something was confirmed, MEMO when the call
        /// answered but confirmed nothing, and FAIL otherwise; FAIL, TRYLATER and MEMO put the row
        /// back to Pending.
        /// </summary>
        public static string ConfirmQuoteNEWAuto(string Qid, string Stone, int User, string salesmanname = "", string comment = "")
        {
            // Records whether the early Confirm update ran, so the catch knows whether it must put
            // the row back to Pending.
            bool statusConfirmed = false;
            try
            {
                PribevioSqlDB objGateway = new PribevioSqlDB();
                // A non-numeric Qid throws before any update, and the catch returns FAIL with
                // nothing to undo.
                long qidNo = Convert.ToInt64(Qid);
                // The approver is the signed-in user from the session; User is only the id used
                // for the buy and the ORDER_STONE match. No session makes this throw before any
                // update.
                string AdminUserId = Convert.ToString(HttpContext.Current.Session["USER_ID"]);
                // e.g. "SP_QUOTE_APPROVE 5,42,'Yes'" for session user 5 and quote 42.
                string Quesp = "SP_QUOTE_APPROVE " + AdminUserId + "," + qidNo + ",'Yes'";
                objGateway.ExecuteQuary(Quesp);
                // Marked Confirm before the buy is attempted; every failure path below either
                // keeps it or resets it to Pending.
                objGateway.ExecuteQuary("UPDATE ORDER_STONE SET ORDER_STATUS='Confirm' WHERE SRNO=" + qidNo + " And USER_ID=" + User + "");
                statusConfirmed = true;

                // Positional call: company "", company id "0", booked from "QUOTE", broker seq
                // "0", comment "Confirm Stone By Quote", both flags false, the three rates "0.00",
                // send mail true, mailType "QUOTE", customer and salesman ids "0". saveBuy_New1
                // catches its own errors and returns FAIL instead of throwing.
                string ConfMsg = BuyBidAndQuote.saveBuy_New1(User, Stone, "", "0", "QUOTE", "", "0", "", "", "", "", "Confirm Stone By Quote", false, false, "0.00", "0.00", "0.00", "", "", "", true, "QUOTE", "", "", "", "0", "", "0");
                // FAIL and TRYLATER go straight to the Pending reset below.
                if ((ConfMsg != "FAIL") && (ConfMsg != "TRYLATER"))
                {
                    if (ConfMsg.IndexOf('|') != -1)
                    {
                        // A non-empty field 0 means at least one packet was confirmed, as in
                        // "A1,B2||msg|stage".
                        if (ConfMsg.Split('|')[0] != "")
                        {
                            if (salesmanname == "")
                            {
                                // Confirm is written again, this time without touching the quote
                                // comment or salesman columns.
                                objGateway.ExecuteQuary("UPDATE ORDER_STONE SET ORDER_STATUS='Confirm' WHERE SRNO=" + qidNo + " And USER_ID=" + User + "");
                            }
                            else
                            {
                                // Single quotes in comment and salesman name are doubled to fit
                                // inside the SQL string literals, and ?? keeps a null from failing
                                // Replace.
                                objGateway.ExecuteQuary("UPDATE ORDER_STONE SET ORDER_STATUS='Confirm',COMMENTS_QUOTE='" + (comment ?? "").Replace("'", "''") + "',SALESMAN_LIST_QUOTE='" + (salesmanname ?? "").Replace("'", "''") + "' WHERE SRNO=" + qidNo + " And USER_ID=" + User + "");
                            }
                            //Quote Confirm From Salesman
                            return "SUCCESS";
                        }
                        // Piped result with an empty confirmed list, e.g. "|A1,B2|msg|stage": the
                        // quote goes back to Pending and MEMO is returned.
                        objGateway.ExecuteQuary("UPDATE ORDER_STONE SET ORDER_STATUS='Pending' WHERE SRNO=" + qidNo + " And USER_ID=" + User + "");
                        return "MEMO";
                    }
                    return "FAIL";
                }
                // FAIL or TRYLATER from saveBuy_New1: the early Confirm is undone before reporting
                // FAIL.
                objGateway.ExecuteQuary("UPDATE ORDER_STONE SET ORDER_STATUS='Pending' WHERE SRNO=" + qidNo + " And USER_ID=" + User + "");
                return "FAIL";
            }
            catch (Exception ex)
            {
                // Best-effort undo of the early Confirm; any error from it is discarded, and FAIL
                // is returned either way.
                if (statusConfirmed)
                {
                    try
                    {
                        new PribevioSqlDB().ExecuteQuary("UPDATE ORDER_STONE SET ORDER_STATUS='Pending' WHERE SRNO=" + Convert.ToInt64(Qid) + " And USER_ID=" + User + "");
                    }
                    catch (Exception)
                    {
                    }
                }
                return "FAIL";
            }
        }
        #endregion

    }
}
