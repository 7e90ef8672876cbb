/*
 * Serves authenticated clients with stock search, stock export and email, sharing, stone tracking,
 * password and logout handling, the whole quote lifecycle and cart changes. Nearly every method
 * first turns the token into a user id with CloudService.CheckToken and treats any id of zero or
 * below as not logged in, answering "Login Again" or an empty result. Database work goes through a
 * new PribevioSqlDB per call using assembled SQL text. Numeric ids are checked with IsSqlNumber
 * before being inserted unquoted, and text goes through EscapeSqlText. Failures are caught and
 * turned into status strings such as "FAIL", usually after ExceptionHelper.AddException records
 * them. The confirm methods share a fixed order: permission check, duplicate check, approval,
 * marking the order Confirm, saving the buy, then keeping or reverting the status based on the
 * memo result.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net.Mail;
using System.Web;
using System.Web.Script.Services;
using System.Web.Services;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using MainWebsite;
using System.Web.Services.Protocols;
using System.Xml.Serialization;
using System.Web.Configuration;
using System.Data.OleDb;
using System.Data.SqlClient;
using MainWebsite.WebLib;
using System.Reflection;
using System.ServiceModel;
using MainWebsite.CloudService;
using MainWebsite.DataClass;
using UserData = MainWebsite.UserData;

public partial class FineRestService : IFineRestService
{

    /// <summary>
    /// Builds one page of stock for the grid. The rows come from ManageStock.GetWebStockDataSet and
    /// are mapped through DataTableToListStock. The paging totals are read from the dataset's
    /// second table. Every failure still returns the partly filled StockBody rather than throwing.
    /// </summary>
    public StockBody GetFullStockList(StockFilterPara sfp)
    {
        StockBody sb = new StockBody();

        List<stocks> StockList = new List<stocks>();
        try
        {
            PribevioSqlDB dbClass = new PribevioSqlDB();

            // An invalid token returns an empty list with a fixed message, before any logging or
            // query runs.
            int UserId = CloudService.CheckToken(sfp.Token);
            if (UserId <= 0)
            {
                sb.data = StockList;
                sb.msg = "sdf"; 
                return sb;
            }
            string searchtext = "";
            // Takes the detail text of the most recent LOGIN log row for this token. The search
            // text for the activity log is only derived when that text contains ANDROID or IPHONE,
            // compared after upper-casing. For other clients searchtext stays empty.
            string agent = System.Convert.ToString(dbClass.ExecuteMyScalar("SELECT TOP 1 LOG_DETAIL FROM USER_LOG_INFO WHERE ACTION_TYPE='LOGIN' AND TOKEN_NO='" + EscapeSqlText(sfp.Token) + "' ORDER BY 1 DESC"));
            if (agent.ToUpper().Contains("ANDROID") || agent.ToUpper().Contains("IPHONE"))
            {
                searchtext = GetSerachtext(sfp.WhereCond);
            }
            Track_User_Activity(sfp.Token, "Search Stock", " Search Stock " + sfp.Type + ", " + searchtext);
            // ShowFinalCalc is converted to an int here, so a value that does not parse throws and
            // lands in the catch below.
            DataSet dsFinaldata = ManageStock.GetWebStockDataSet(sfp.FormName, System.Convert.ToString(UserId), sfp.Currency, sfp.Type, sfp.WhereCond, sfp.Start, sfp.Stop, sfp.SortBy, Convert.ToInt32(sfp.ShowFinalCalc));
            if (dsFinaldata != null)
            {
                // Table 0 holds the stock rows. Table 1 holds a summary row with TOTAL_STOCK,
                // STOCK_DATE and REC_PER_PAGE.
                DataTable dt = dsFinaldata.Tables[0];
                StockList = DataTableToListStock(dt);
                sb.data = StockList;
                sb.msg = "";

                // The total defaults to the rows on this page and is replaced by TOTAL_STOCK when
                // the summary row exists. For example, a 50-row page with TOTAL_STOCK 1200 reports
                // iTotalDisplayRecords "1200".
                int TotalCount = dsFinaldata.Tables[0].Rows.Count;
                if (dsFinaldata.Tables[1].Rows.Count > 0)
                {
                    TotalCount = Utilities.StrToInt(dsFinaldata.Tables[1].Rows[0]["TOTAL_STOCK"]);
                    string LastUpdatetime = dsFinaldata.Tables[1].Rows[0]["STOCK_DATE"].ToString();
                }
                // A Stop of "-1" is replaced on the incoming parameter object with the page size
                // from the summary row. This happens after the dataset was already fetched.
                if (sfp.Stop == "-1")
                {
                    sfp.Stop = System.Convert.ToString(dsFinaldata.Tables[1].Rows[0]["REC_PER_PAGE"]);
                }
                sb.iTotalDisplayRecords = System.Convert.ToString(TotalCount);
                // This reads summary row 0 even when table 1 is empty. In that case it throws
                // after sb.data was already set, and the catch returns sb with the data but
                // without the totals.
                sb.iTotalRecords = System.Convert.ToString(dsFinaldata.Tables[1].Rows[0]["REC_PER_PAGE"]);
            }
            else
            {
                // A null dataset only sets the message, so sb.data is not assigned on this path.
                sb.msg = "NO-STOCK";
            }
            return sb;
        }
        catch (Exception EX)
        {
            // Whatever was placed in sb before the exception is returned to the caller.
            ExceptionHelper.AddException(EX);
            return sb;
        }
    }

    /// <summary>
    /// Maps each DataRow to a stocks object by matching every public property name to a column of
    /// the same name. Properties with no matching column, or with values that will not convert,
    /// keep their default values.
    /// </summary>
    public static List<stocks> DataTableToListStock(DataTable table)
    {
        List<stocks> list = new List<stocks>();
        try
        {
            foreach (var row in table.AsEnumerable())
            {
                stocks obj = new stocks();
                // Overwrites column 2 of the source row with its own string form, so the caller's
                // table is changed by this mapping.
                row[2] = row[2].ToString();
                foreach (var prop in obj.GetType().GetProperties())
                {
                    try
                    {
                        PropertyInfo propertyInfo = obj.GetType().GetProperty(prop.Name);

                        // Each value is turned into a string and then converted to the property's
                        // type. A DBNull becomes an empty string, which fails for numeric types.
                        // That failure, like a missing column, is swallowed by the empty catch so
                        // only that one property is skipped.
                        propertyInfo.SetValue(obj, Convert.ChangeType(Convert.ToString(row[prop.Name]), propertyInfo.PropertyType), null);
                    }
                    catch { }
                }

                list.Add(obj);
            }
            // An error outside the per-property try still returns the rows mapped so far.
            return list;
        }
        catch { return list; }

    }

    
    /// <summary>
    /// Passes straight through to CloudService.ExcelExport. Any exception is reduced to "FAIL", and
    /// only its inner exception is recorded.
    /// </summary>
    public string ExcelExport(string Token, string WhereCondition, string StockType, Boolean IsMail, bool showFinalAmt)
    {
        try {
            return CloudService.ExcelExport(Token, WhereCondition, StockType, IsMail, showFinalAmt);
        } catch (Exception Ex) {
            ExceptionHelper.AddException(Ex.InnerException);
            return "FAIL";
        }
    }
    /// <summary>
    /// Same pass-through pattern as ExcelExport, delegating to CloudService.EmailStock.
    /// </summary>
    public string EmailStock(string Token, string WhereCondition, string StockType, Boolean IsMail, bool showFinalAmt)
    {
        try
        {
            return CloudService.EmailStock(Token, WhereCondition, StockType, IsMail, showFinalAmt);
        }
        catch (Exception Ex)
        {
            ExceptionHelper.AddException(Ex.InnerException);
            return "FAIL";
        }
    }
    /// <summary>
    /// Delegates to CloudService.EmailAll. It has no token check of its own here.
    /// </summary>
    public string Email(string Token, string WhereCondition, string StockType)
    {
        try
        {
            return CloudService.EmailAll(Token, WhereCondition, StockType);
        } catch (Exception Ex) {
            ExceptionHelper.AddException(Ex.InnerException);
            return "FAIL";
        }
    }

    /// <summary>
    /// Unlike the other wrappers, an exception returns its own message text and is not recorded
    /// through ExceptionHelper.
    /// </summary>
    public string EmailAll(string Token, string WhereCondi, string EmailList, string Subject, string Msg, string MailType, string StockType) 
    {
        try {
            int UserID = CloudService.CheckToken(Token);
            if (UserID <= 0)
                return "Login Again";
            return MainWebsite.Page_Class.EmailUtility.EmailAll(UserID.ToString(), WhereCondi, EmailList, Subject, Msg, MailType, StockType);
        } catch (Exception EX) {
             return EX.Message;
        }
    }

    /// <summary>
    /// Prepares the HTTP session for the user and then runs the page-level stock export, which can
    /// download or mail Excel, pictures, certificates and videos depending on the flags.
    /// </summary>
    public string ShareStock(string Token, string WhereCondi, int DownloadExcel = 1, int DownloadPic = 0, int DownloadCerti = 0, int DownloadVideo = 0, int SendExcel = 0, int SendPic = 0, int SendCerti = 0, int SendVideo = 0, string ToEmailId = "", string Subject = "", string Message = "", string StockType = "", int ShowFinalCalc = 1, string Image_Video_Type = "")
    {
        string sOutPut = "";
        try
        {
            DataTable dt = new DataTable();
            int UserID = CloudService.CheckToken(Token);
            // User details are fetched before the token check. The rows are only read after that
            // check passes, so an invalid token never reaches dt.Rows[0].
            dt = CloudService.GetUserDetail(UserID);
            if (UserID <= 0)
                return "Login Again";
            
            // These session keys are written before the export runs and stay in the caller's
            // session afterward. A user with no detail row throws here and returns the exception
            // message.
            System.Web.HttpContext.Current.Session["LOG_ID"] = Token;
            System.Web.HttpContext.Current.Session["USER_ID"] = UserID;
            System.Web.HttpContext.Current.Session["USER_TYPE"] = dt.Rows[0]["USER_TYPE"];
            System.Web.HttpContext.Current.Session["SHOW_TO_USER"] = dt.Rows[0]["SHOW_TO_USER"];
            System.Web.HttpContext.Current.Session["Image_Video_Type"] = Image_Video_Type;
            MainWebsite.Page_Class.ShareStock s = new MainWebsite.Page_Class.ShareStock();
            // Assigns the connection string through the DataContent type itself, so the value is
            // shared by every user of that member, not just this request.
            MainWebsite.DataClass.DataContent.WebConnString = Convert.ToString(System.Configuration.ConfigurationManager.ConnectionStrings["WebConnectionString"]);
            MainWebsite.DataClass.iDataContent obj_table = new MainWebsite.DataClass.DataContent();
            sOutPut = s.ExportWebStock(ref obj_table, UserID, "", StockType, WhereCondi, "", ShowFinalCalc, 0, DownloadExcel, DownloadPic, DownloadCerti, DownloadVideo, SendExcel, SendPic, SendCerti, SendVideo, ToEmailId, Subject, Message);
            // Any output containing "Failed" is collapsed to "FAIL". Every other output is
            // returned unchanged.
            if (sOutPut.Contains("Failed"))
                sOutPut = "FAIL";
        }
        catch (Exception EX)
        {
            ExceptionHelper.AddException(EX.InnerException);
            return EX.Message;
        }
        return sOutPut;
    }

    /// <summary>
    /// Token-gated pass-through to JqueryPageMethod.StoneTracking, with the user id passed as a
    /// string. It has no try/catch, so exceptions reach the caller.
    /// </summary>
    public string TrackDiamond(string Token, string TrackNo)
    {
        int UserId = CloudService.CheckToken(Token);
        if (UserId <= 0)
            return "Login Again";
        return MainWebsite.JqueryPageMethod.StoneTracking(TrackNo, System.Convert.ToString(UserId));
    }

    /// <summary>
    /// Same as TrackDiamond but calls StoneTrackingService.
    /// </summary>
    public string TrackDiamondService(string Token, string TrackNo)
    {
        int UserId = CloudService.CheckToken(Token);
        if (UserId <= 0)
            return "Login Again";
        return MainWebsite.JqueryPageMethod.StoneTrackingService(TrackNo, System.Convert.ToString(UserId));
    }
    /// <summary>
    /// Returns a list holding at most one string, the scalar result of
    /// SP_GETJSON_USERMAS_For_Office_view for this user. An invalid token gives an empty list,
    /// while an exception gives null.
    /// </summary>
    public List<string> GetSalesmanList(string Token)
    {
        try
        {
            List<string> list = new List<string>();
            int UserId = CloudService.CheckToken(Token);
            if (UserId <= 0)
                return list;
            PribevioSqlDB dbClass = new PribevioSqlDB();
            UserData usrdata = new UserData();
            list.Add(Convert.ToString(dbClass.ExecuteMyScalar("SP_GETJSON_USERMAS_For_Office_view '',"+UserId)));
            return list;
        }
        catch (Exception Ex) {
            ExceptionHelper.AddException(Ex.InnerException);
            return null;
        }
    }

    /// <summary>
    /// Token-gated delegation to UserData.ChangePassword, which produces the returned message.
    /// </summary>
    public string ChangePassword(string Token, string OldPassword, string NewPassword)
    {
        int UserId = CloudService.CheckToken(Token);
        if (UserId <= 0)
            return "Login Again";
        return UserData.ChangePassword(UserId, OldPassword, NewPassword);
    }

    /// <summary>
    /// Needs no token and forwards the email id straight to ForgetPasswordMail.
    /// </summary>
    public string ForgetPassword(string EmailId)
    {
        return MainWebsite.Page_Class.MailContext.ForgetPasswordMail(EmailId);
    }

    /// <summary>
    /// The integer argument is used as the SRNO of the USER_LOG row that receives the current
    /// logout time. The method returns "logout" even when no row matches, and there is no token
    /// validation or try/catch.
    /// </summary>
    public string Logout(int Token)
    {
        PribevioSqlDB dbClass = new PribevioSqlDB();
        dbClass.ExecuteQuary("UPDATE USER_LOG SET LOGOUT_TIME=DBO.GET_CURRENT_DATE() WHERE SRNO=" + Token);
        return "logout";
    }

    /// <summary>
    /// The token is checked, but the user id is not passed on, so every valid user gets the same
    /// quote list.
    /// </summary>
    public string GetQuoteList(string Token)
    {
        int UserId = CloudService.CheckToken(Token);
        if (UserId <= 0)
            return "Login Again";
        return MainWebsite.DataClass.DataQuery.GetQuoteList();
    }

    /// <summary>
    /// Runs GET_QUOTE_INFO through GetData and serializes the resulting table with
    /// DataTableToJSONWithStringBuilder.
    /// </summary>
    public string GetQuoteListNew(string Token)
    {
        PribevioSqlDB dbClass = new PribevioSqlDB();
        int UserId = CloudService.CheckToken(Token);
        if (UserId <= 0)
            return "Login Again";
        DataTable dt = dbClass.GetData("GET_QUOTE_INFO");
        return DataTableToJSONWithStringBuilder(dt);
    }
    /// <summary>
    /// Qid must parse as a long because it is inserted unquoted into the SP_QUOTE_APPROVE_RESPONSE
    /// call. The free-text response is escaped and quoted.
    /// </summary>
    public string UpdateQuoteList(string Token, string Qid, string QResponse)
    {
        try
        {
            int UserId = CloudService.CheckToken(Token);
            if (UserId <= 0)
                return "Login Again";
            if (!IsSqlNumber(Qid))
                return "FAIL";
            PribevioSqlDB dbClass = new PribevioSqlDB();
            string UserID = Convert.ToString(UserId);
            string Query = "SP_QUOTE_APPROVE_RESPONSE " + UserID + "," + Qid + ",'" + EscapeSqlText(QResponse) + "'";
            dbClass.ExecuteQuary(Query);
            return "SUCCESS";
        }
        catch (Exception EX)
        {
            ExceptionHelper.AddException(EX.InnerException);
            return "FAIL";
        }
    }

    /// <summary>
    /// Same as UpdateQuoteList but calls SP_QUOTE_APPROVE_RESPONSE_NEW with the device string as a
    /// fourth, quoted argument.
    /// </summary>
    public string UpdateQuoteListNEW(string Token, string Qid, string QResponse, string device = "")
    {
        try
        {
            int UserId = CloudService.CheckToken(Token);
            if (UserId <= 0)
                return "Login Again";
            if (!IsSqlNumber(Qid))
                return "FAIL";
            PribevioSqlDB dbClass = new PribevioSqlDB();
            string UserID = Convert.ToString(UserId);
            string Query = "SP_QUOTE_APPROVE_RESPONSE_NEW " + UserID + "," + Qid + ",'" + EscapeSqlText(QResponse) + "','" + EscapeSqlText(device) + "'";
            dbClass.ExecuteQuary(Query);
            return "SUCCESS";
        }
        catch (Exception EX)
        {
            ExceptionHelper.AddException(EX.InnerException);
            return "FAIL";
        }
    }

    /// <summary>
    /// Confirms a quoted stone and turns it into a buy. Status strings report each outcome: "EXIST"
    /// for an already confirmed quote, "MEMO" or "FAIL" when the buy does not produce a usable
    /// memo, "FAILTOPERMISSION" when the check returns no row, and a message text when the check
    /// refuses.
    /// </summary>
    public string ConfirmQuote(string Token, string Qid, string Stone)
    {

        try
        {
            int UserId = CloudService.CheckToken(Token);
            if (UserId <= 0)
                return "Login Again";
            if (!IsSqlNumber(Qid))
                return "FAIL";
            PribevioSqlDB dbClass = new PribevioSqlDB();
            // Finds the owner of the quote order. The owner's id, not the caller's, is used to
            // filter the status updates and to save the buy. A quote id with no order row returns
            // "FAIL".
            DataTable dtUseID = dbClass.GetData("SELECT USER_ID FROM ORDER_STONE WHERE SRNO=" + Qid);
            if (dtUseID != null && dtUseID.Rows.Count > 0)
            {
                // The first column of the check row is "1" when confirmation is allowed. Otherwise
                // the second column carries the reason that is returned further down.
                DataTable dt = dbClass.GetData("CHECK_QUOTE_APPROVE_SOFTWARE '" + EscapeSqlText(Stone) + "','" + Qid + "'");
                if (dt != null && dt.Rows.Count > 0)
                {
                    if (Convert.ToString(dt.Rows[0][0]) == "1")
                    {
                        string Check = string.Empty;
                        // A result of "1" means the confirm check already matches, and "EXIST" is
                        // returned before anything is written.
                        Check = Convert.ToString(dbClass.ExecuteMyScalar("select dbo.BEFORE_CHECK_QUOTE_CONFIRM('" + EscapeSqlText(Stone) + "','" + Qid + "')"));
                        if (Check == "1")
                        {
                            return "EXIST";
                        }
                        string UserID = Convert.ToString(UserId);
                        // The approval is recorded with the response 'Yes' under the caller's id,
                        // before the buy is attempted.
                        string Query = "SP_QUOTE_APPROVE " + UserID + "," + Qid + ",'Yes'";

                        dbClass.ExecuteQuary(Query);

                        // The order is marked Confirm before saveBuy runs, so each failing branch
                        // below has to put it back to Pending.
                        dbClass.ExecuteQuary("UPDATE ORDER_STONE SET ORDER_STATUS='Confirm' WHERE SRNO=" + Qid + " And USER_ID=" + dtUseID.Rows[0][0]);

                        // saveBuy returns "FAIL" or "TRYLATTER" on failure. Otherwise it returns
                        // text that is split on '|'. For example, "A|B" splits into "A" and "B"
                        // and counts as success because the first part is not empty, while "|B"
                        // leads to the MEMO branch.
                        string MemoNo = MainWebsite.BuyBidAndQuote.saveBuy(Convert.ToInt32(dtUseID.Rows[0]["USER_ID"].ToString()), Stone, "", "Confirm Stone By Quote", true, "QUOTE");


                        if (MemoNo != "FAIL" && MemoNo != "TRYLATTER")
                        {
                            if (MemoNo.IndexOf('|') != -1)
                            {
                                string[] MemoNoType = MemoNo.Split('|');

                                if (MemoNoType[0] != "")
                                {
                                   
                                        dbClass.ExecuteQuary("UPDATE ORDER_STONE SET ORDER_STATUS='Confirm' WHERE SRNO=" + Qid + " And USER_ID=" + dtUseID.Rows[0]["USER_ID"].ToString());
                                        return "SUCCESS";
                                    
                                }
                                else
                                {
                                    // Reverts the order to Pending and prefixes the approval
                                    // status with "C_", so a status X becomes C_X.
                                    dbClass.ExecuteQuary("UPDATE ORDER_STONE SET ORDER_STATUS='Pending' WHERE SRNO=" + Qid + " And USER_ID=" + dtUseID.Rows[0][0]);
                                    dbClass.ExecuteQuary("UPDATE QUOTE_APPROVE SET APPROVE_STATUS='C_'+APPROVE_STATUS WHERE QUOTE_ID=" + Qid);
                                    return "MEMO";
                                }
                            }
                            else
                            {
                                // A memo result with no '|' is treated as failure and reverted the
                                // same way as the MEMO branch.
                                dbClass.ExecuteQuary("UPDATE ORDER_STONE SET ORDER_STATUS='Pending' WHERE SRNO=" + Qid + " And USER_ID=" + dtUseID.Rows[0][0]);
                                dbClass.ExecuteQuary("UPDATE QUOTE_APPROVE SET APPROVE_STATUS='C_'+APPROVE_STATUS WHERE QUOTE_ID=" + Qid);
                                return "FAIL";

                            }
                        }
                        else
                        {
                            // On FAIL or TRYLATTER only the order status is reverted. The
                            // QUOTE_APPROVE row keeps the approval written above.
                            dbClass.ExecuteQuary("UPDATE ORDER_STONE SET ORDER_STATUS='Pending' WHERE SRNO=" + Qid + " And USER_ID=" + dtUseID.Rows[0][0]);
                            return "FAIL";
                        }
                    }
                    else
                    {
                        // The literal text "null" or an empty reason is replaced by a fixed
                        // refusal message.
                        if (Convert.ToString(dt.Rows[0][1]) == "null" || Convert.ToString(dt.Rows[0][1]) == "")
                        { return "Not allow confirm stone from auto revision system"; }
                        else
                        { return Convert.ToString(dt.Rows[0][1]); }
                    }
                }
                else
                {
                    return "FAILTOPERMISSION";
                }
            }
            else
            {
                return "FAIL";
            }
        }
        catch (Exception EX)
        {
            ExceptionHelper.AddException(EX.InnerException);
            return "FAIL";
        }
    }

    /// <summary>
    /// Follows the same order as ConfirmQuote but saves through saveBuy_New1. On success it can
    /// also store the salesman and comment. Every revert only happens when
    /// FN_CHECK_PACKET_CONFIRM_QUOTE returns "0"; for any other result the order stays Confirm even
    /// though "MEMO" or "FAIL" is returned.
    /// </summary>
    public string ConfirmQuoteNEW(string Token, string Qid, string Stone, string salesmanname = "", string comment = "")
    {
        try
        {
            string sResult = string.Empty;
            int UserId = CloudService.CheckToken(Token);
            if (UserId <= 0)
                return "Login Again";
            if (!IsSqlNumber(Qid))
                return "FAIL";
            PribevioSqlDB dbClass = new PribevioSqlDB();
            DataTable dtUseID = dbClass.GetData("SELECT USER_ID FROM ORDER_STONE WHERE SRNO=" + Qid);
            if (dtUseID != null && dtUseID.Rows.Count > 0)
            {
                DataTable dt = dbClass.GetData("CHECK_QUOTE_APPROVE_SOFTWARE '" + EscapeSqlText(Stone) + "','" + Qid + "'");
                if (dt != null && dt.Rows.Count > 0)
                {
                    if (Convert.ToString(dt.Rows[0][0]) == "1")
                    {
                        string Check = string.Empty;
                        Check = Convert.ToString(dbClass.ExecuteMyScalar("select dbo.BEFORE_CHECK_QUOTE_CONFIRM('" + EscapeSqlText(Stone) + "','" + Qid + "')"));
                        if (Check == "1")
                        {
                            return "EXIST";
                        }
                        string UserID = Convert.ToString(UserId);
                        string Query = "SP_QUOTE_APPROVE " + UserID + "," + Qid + ",'Yes'";

                        dbClass.ExecuteQuary(Query);

                        dbClass.ExecuteQuary("UPDATE ORDER_STONE SET ORDER_STATUS='Confirm' WHERE SRNO=" + Qid + " And USER_ID=" + dtUseID.Rows[0][0]);

                        string MemoNo = MainWebsite.BuyBidAndQuote.saveBuy_New1(Convert.ToInt32(dtUseID.Rows[0]["USER_ID"].ToString()), Stone, "", "0", "QUOTE", "", "0", "", "", "", "", "Confirm Stone By Quote", false, false, "0.00", "0.00", "0.00", "", "", "", true, "QUOTE", "", "", "", "0", "", "0");
                        if (MemoNo != "FAIL" && MemoNo != "TRYLATTER")
                        {
                            if (MemoNo.IndexOf('|') != -1)
                            {
                                string[] MemoNoType = MemoNo.Split('|');

                                if (MemoNoType[0] != "")
                                {
                                    // An empty salesman name means the comment is not stored
                                    // either, even when one was given.
                                    if (salesmanname == "")
                                    {
                                        dbClass.ExecuteQuary("UPDATE ORDER_STONE SET ORDER_STATUS='Confirm' WHERE SRNO=" + Qid + " And USER_ID=" + dtUseID.Rows[0]["USER_ID"].ToString());
                                    }
                                    else
                                    {
                                        dbClass.ExecuteQuary("UPDATE ORDER_STONE SET ORDER_STATUS='Confirm',COMMENTS_QUOTE='" + EscapeSqlText(comment) + "',SALESMAN_LIST_QUOTE='" + EscapeSqlText(salesmanname) + "' WHERE SRNO=" + Qid + " And USER_ID=" + dtUseID.Rows[0]["USER_ID"].ToString());
                                    }
                                    return "SUCCESS";

                                }
                                else
                                {
                                    // When the check returns a value other than "0", the order
                                    // keeps its Confirm status and QUOTE_APPROVE is left
                                    // untouched.
                                    sResult = System.Convert.ToString(dbClass.ExecuteMyScalar("select dbo.FN_CHECK_PACKET_CONFIRM_QUOTE('" + Qid + "')"));
                                    if (sResult == "0")
                                    {
                                        dbClass.ExecuteQuary("UPDATE ORDER_STONE SET ORDER_STATUS='Pending' WHERE SRNO=" + Qid + " And USER_ID=" + dtUseID.Rows[0]["USER_ID"].ToString());
                                        // In this branch a failure while prefixing the approval
                                        // status is swallowed, and "MEMO" is still returned.
                                        try
                                        {
                                            dbClass.ExecuteQuary("UPDATE QUOTE_APPROVE SET APPROVE_STATUS='C_'+APPROVE_STATUS WHERE QUOTE_ID=" + Qid);
                                        }
                                        catch (Exception e)
                                        {

                                        }
                                    }
                                    return "MEMO";
                                }
                            }
                            else
                            {
                                sResult = System.Convert.ToString(dbClass.ExecuteMyScalar("select dbo.FN_CHECK_PACKET_CONFIRM_QUOTE('" + Qid + "')"));
                                if (sResult == "0")
                                {
                                    dbClass.ExecuteQuary("UPDATE ORDER_STONE SET ORDER_STATUS='Pending' WHERE SRNO=" + Qid + " And USER_ID=" + dtUseID.Rows[0]["USER_ID"].ToString());
                                    try
                                    {
                                        dbClass.ExecuteQuary("UPDATE QUOTE_APPROVE SET APPROVE_STATUS='C_'+APPROVE_STATUS WHERE QUOTE_ID=" + Qid);
                                    }
                                    catch (Exception e)
                                    {

                                    }
                                }
                                return "FAIL";

                            }
                        }
                        else {
                            sResult = System.Convert.ToString(dbClass.ExecuteMyScalar("select dbo.FN_CHECK_PACKET_CONFIRM_QUOTE('" + Qid + "')"));
                            if (sResult == "0")
                            {
                                dbClass.ExecuteQuary("UPDATE ORDER_STONE SET ORDER_STATUS='Pending' WHERE SRNO=" + Qid + " And USER_ID=" + dtUseID.Rows[0][0]);
                                // Unlike the two branches above, an error here is rethrown, and
                                // the outer catch turns it into "FAIL".
                                try
                                {
                                    dbClass.ExecuteQuary("UPDATE QUOTE_APPROVE SET APPROVE_STATUS='C_'+APPROVE_STATUS WHERE QUOTE_ID=" + Qid);
                                }
                                catch (Exception e)
                                {
                                    throw;
                                }
                            }
                            return "FAIL";
                        }


                    }
                    else
                    {
                        if (Convert.ToString(dt.Rows[0][1]) == "null" || Convert.ToString(dt.Rows[0][1]) == "")
                        { return "Not allow confirm stone from auto revision system"; }
                        else
                        { return Convert.ToString(dt.Rows[0][1]); }
                    }
                }
                else
                {
                    return "FAILTOPERMISSION";
                }
            }
            else
            {
                return "FAIL";
            }
        }
        catch (Exception EX)
        {
            ExceptionHelper.AddException(EX.InnerException);
            return "FAIL";
        }
    }

    /// <summary>
    /// Same flow as ConfirmQuote, using saveBuy_New1, but it also records the device in
    /// CONFIRM_FROM when confirming. It clears that field to an empty string on every revert, and
    /// the revert does not depend on a packet check.
    /// </summary>
    public string ConfirmQuoteDevice(string Token, string Qid, string Stone, string salesmanname = "", string comment = "", string device = "")
    {
        try
        {
            int UserId = CloudService.CheckToken(Token);
            if (UserId <= 0)
                return "Login Again";
            if (!IsSqlNumber(Qid))
                return "FAIL";
            PribevioSqlDB dbClass = new PribevioSqlDB();
            DataTable dtUseID = dbClass.GetData("SELECT USER_ID FROM ORDER_STONE WHERE SRNO=" + Qid);
            if (dtUseID != null && dtUseID.Rows.Count > 0)
            {
                DataTable dt = dbClass.GetData("CHECK_QUOTE_APPROVE_SOFTWARE '" + EscapeSqlText(Stone) + "','" + Qid + "'");
                if (dt != null && dt.Rows.Count > 0)
                {
                    if (Convert.ToString(dt.Rows[0][0]) == "1")
                    {
                        string Check = string.Empty;
                        Check = Convert.ToString(dbClass.ExecuteMyScalar("select dbo.BEFORE_CHECK_QUOTE_CONFIRM('" + EscapeSqlText(Stone) + "','" + Qid + "')"));
                        if (Check == "1")
                        {
                            return "EXIST";
                        }
                        string UserID = Convert.ToString(UserId);
                        string Query = "SP_QUOTE_APPROVE " + UserID + "," + Qid + ",'Yes'";

                        dbClass.ExecuteQuary(Query);

                        // CONFIRM_FROM is set together with Confirm before the buy is attempted,
                        // so a failed buy has to clear it again below.
                        dbClass.ExecuteQuary("UPDATE ORDER_STONE SET ORDER_STATUS='Confirm',CONFIRM_FROM='" + EscapeSqlText(device) + "' WHERE SRNO=" + Qid + " And USER_ID=" + dtUseID.Rows[0][0]);

                        string MemoNo = MainWebsite.BuyBidAndQuote.saveBuy_New1(Convert.ToInt32(dtUseID.Rows[0]["USER_ID"].ToString()), Stone, "", "0", "QUOTE", "", "0", "", "", "", "", "Confirm Stone By Quote", false, false, "0.00", "0.00", "0.00", "", "", "", true, "QUOTE", "", "", "", "0", "", "0");

                        if (MemoNo != "FAIL" && MemoNo != "TRYLATTER")
                        {
                            if (MemoNo.IndexOf('|') != -1)
                            {
                                string[] MemoNoType = MemoNo.Split('|');

                                if (MemoNoType[0] != "")
                                {
                                    // The salesman and comment columns are only written when a
                                    // salesman name is supplied.
                                    if (salesmanname == "")
                                    {
                                        dbClass.ExecuteQuary("UPDATE ORDER_STONE SET ORDER_STATUS='Confirm',CONFIRM_FROM='" + EscapeSqlText(device) + "' WHERE SRNO=" + Qid + " And USER_ID=" + dtUseID.Rows[0]["USER_ID"].ToString());
                                    }
                                    else
                                    {
                                        dbClass.ExecuteQuary("UPDATE ORDER_STONE SET ORDER_STATUS='Confirm',CONFIRM_FROM='" + EscapeSqlText(device) + "',COMMENTS_QUOTE='" + EscapeSqlText(comment) + "',SALESMAN_LIST_QUOTE='" + EscapeSqlText(salesmanname) + "' WHERE SRNO=" + Qid + " And USER_ID=" + dtUseID.Rows[0]["USER_ID"].ToString());
                                    }
                                    return "SUCCESS";

                                }
                                else
                                {
                                    dbClass.ExecuteQuary("UPDATE ORDER_STONE SET ORDER_STATUS='Pending',CONFIRM_FROM='' WHERE SRNO=" + Qid + " And USER_ID=" + dtUseID.Rows[0][0]);
                                    dbClass.ExecuteQuary("UPDATE QUOTE_APPROVE SET APPROVE_STATUS='C_'+APPROVE_STATUS WHERE QUOTE_ID=" + Qid);
                                    return "MEMO";
                                }
                            }
                            else
                            {
                                dbClass.ExecuteQuary("UPDATE ORDER_STONE SET ORDER_STATUS='Pending',CONFIRM_FROM='' WHERE SRNO=" + Qid + " And USER_ID=" + dtUseID.Rows[0][0]);
                                dbClass.ExecuteQuary("UPDATE QUOTE_APPROVE SET APPROVE_STATUS='C_'+APPROVE_STATUS WHERE QUOTE_ID=" + Qid);
                                return "FAIL";

                            }
                        }
                        else
                        {
                            dbClass.ExecuteQuary("UPDATE ORDER_STONE SET ORDER_STATUS='Pending',CONFIRM_FROM='' WHERE SRNO=" + Qid + " And USER_ID=" + dtUseID.Rows[0][0]);
                            // A failure while prefixing the approval status is rethrown, so the
                            // outer catch returns "FAIL" with the order already set back to
                            // Pending.
                            try
                            {
                                dbClass.ExecuteQuary("UPDATE QUOTE_APPROVE SET APPROVE_STATUS='C_'+APPROVE_STATUS WHERE QUOTE_ID=" + Qid);
                            }
                            catch (Exception e)
                            {
                                throw;
                            }
                            return "FAIL";
                        }
                    }
                    else
                    {
                        if (Convert.ToString(dt.Rows[0][1]) == "null" || Convert.ToString(dt.Rows[0][1]) == "")
                        { return "Not allow confirm stone from auto revision system"; }
                        else
                        { return Convert.ToString(dt.Rows[0][1]); }
                    }
                }
                else
                {
                    return "FAILTOPERMISSION";
                }
            }
            else
            {
                return "FAIL";
            }
        }
        catch (Exception EX)
        {
            ExceptionHelper.AddException(EX.InnerException);
            return "FAIL";
        }
    }
    
    /// <summary>
    /// Changes the quote discount through SP_QUOTE_CHANGE. The decimal is inserted using its
    /// default string form, and the user id is passed as a quoted string.
    /// </summary>
    public string UpdateQuote(string Token, decimal QuoteDisc, string Qid, string Stone)
    {
        try
        {
            int UserId = CloudService.CheckToken(Token);
            if (UserId <= 0)
                return "Login Again";
            if (!IsSqlNumber(Qid))
                return "FAIL";
            PribevioSqlDB dbClass = new PribevioSqlDB();
            string Query = "SP_QUOTE_CHANGE " + QuoteDisc + ",'" + UserId + "'," + Qid + ",'" + EscapeSqlText(Stone) + "'";
            dbClass.ExecuteQuary(Query);
            return "SUCCESS";
        }
        catch (Exception EX)
        {
            ExceptionHelper.AddException(EX.InnerException);
            return "FAIL";
        }
    }
    /// <summary>
    /// Records the rejection by calling SP_QUOTE_APPROVE with the client's response text instead of
    /// 'Yes', and then sends the reject notice. If sending throws, "FAIL" is returned even though
    /// the database call already ran.
    /// </summary>
    public string RejectQuote(string Token, string Qid, string QResponse)
    {
        try
        {
            int UserId = CloudService.CheckToken(Token);
            if (UserId <= 0)
                return "Login Again";
            if (!IsSqlNumber(Qid))
                return "FAIL";
            PribevioSqlDB dbClass = new PribevioSqlDB();
            string UserID = Convert.ToString(UserId);
            string Query = "SP_QUOTE_APPROVE " + UserID + "," + Qid + ",'" + EscapeSqlText(QResponse) + "'";
            dbClass.ExecuteQuary(Query);

            MainWebsite.BuyBidAndQuote.SendQuoteReject(Qid);

            return "SUCCESS";
        }
        catch (Exception EX)
        {
            ExceptionHelper.AddException(EX.InnerException);
            return "FAIL";
        }
    }

    /// <summary>
    /// Same as RejectQuote but passes the device string as a fourth argument to SP_QUOTE_APPROVE.
    /// </summary>
    public string RejectQuoteNEW(string Token, string Qid, string QResponse, string device = "")
    {
        try
        {
            int UserId = CloudService.CheckToken(Token);
            if (UserId <= 0)
                return "Login Again";
            if (!IsSqlNumber(Qid))
                return "FAIL";
            PribevioSqlDB dbClass = new PribevioSqlDB();
            string UserID = Convert.ToString(UserId);
            string Query = "SP_QUOTE_APPROVE " + UserID + "," + Qid + ",'" + EscapeSqlText(QResponse) + "','" + EscapeSqlText(device) + "'";
            dbClass.ExecuteQuary(Query);

            MainWebsite.BuyBidAndQuote.SendQuoteReject(Qid);

            return "SUCCESS";
        }
        catch (Exception EX)
        {
            ExceptionHelper.AddException(EX.InnerException);
            return "FAIL";
        }
    }

    /// <summary>
    /// Removes the caller's quotes for one or more packets and then mails a reject notice. It also
    /// mails a second client notice when the first pending quote's difference is exactly 0.5.
    /// </summary>
    public string DeleteSelectedQuote(string Token, int SRNO, string PacketNo)
    {
        DataTable dtStones = null;
        DataTable dtStonesClient = null;
        try
        {
            int UserId = CloudService.CheckToken(Token);
            if (UserId <= 0)
                return "Login Again";
            string UserID = Convert.ToString(UserId);
            PribevioSqlDB fsc = new PribevioSqlDB();
            // PacketNo is a comma-separated list, and the Replace turns "A,B" into 'A','B' inside
            // the IN clause. Only the caller's rows with ORDER_TYPE 'Q' are matched.
            string sqlStonesData = "SELECT DBO.GET_STONE_DETAIL(S.PACKET_NO) STONE_INFO FROM STOCK S "+
                                    " INNER JOIN ORDER_STONE OS ON OS.PACKET_NO=S.PACKET_NO AND OS.ORDER_TYPE='Q' AND OS.USER_ID=" + Convert.ToInt64(UserID) +
                                    " WHERE S.PACKET_NO in ('" + EscapeSqlText(PacketNo).Replace(",", "','") + "')";
            dtStones = fsc.GetData(sqlStonesData);
            // The stone details and the difference are read before SP_REMOVE_QUOTE runs. DIFF is
            // the negated DISC_PER minus QUOTE; for example, DISC_PER -30 and QUOTE 29.5 give 30 -
            // 29.5 = 0.5.
            sqlStonesData = "SELECT DBO.GET_STONE_DETAIL(S.PACKET_NO) STONE_INFO,((os.DISC_PER * -1) - (os.QUOTE)) AS DIFF " +
                                   "  FROM STOCK S " +
                                   " INNER JOIN ORDER_STONE OS ON OS.PACKET_NO=S.PACKET_NO AND OS.ORDER_TYPE='Q' AND OS.USER_ID=" + Convert.ToInt64(UserID) +
                                   " WHERE S.PACKET_NO in ('" + EscapeSqlText(PacketNo).Replace(",", "','") + "') and OS.ORDER_STATUS='PENDING'";
            dtStonesClient = fsc.GetData(sqlStonesData);
            string Query = "SP_REMOVE_QUOTE " + SRNO + ",'" + EscapeSqlText(PacketNo) + "'," + UserID + ",'Q'";
            fsc.ExecuteQuary(Query);

            MainWebsite.Page_Class.MailContext QMail = new MainWebsite.Page_Class.MailContext();
            MainWebsite.User_MasEntity UMas = new MainWebsite.User_MasEntity();
            DataTable dtUser = UMas.GetUserDetails("DISPLAY_NAME,COMPANY_NAME,EMAIL_ID", " AND USER_ID=" + UserID);
            if (dtUser != null)
            {
                if (dtUser.Rows.Count > 0)
                {
                    string Stones = "";
                    if (dtStones != null)
                    {
                        if (dtStones.Rows.Count > 0)
                        {
                            foreach (DataRow dtR in dtStones.Rows)
                            {
                                // Joins the detail text of every matched stone with commas, with
                                // no leading comma.
                                Stones += Stones.Length > 0 ? "," + dtR["STONE_INFO"].ToString() : dtR["STONE_INFO"].ToString();
                            }
                            // The reject mail is only sent when at least one stone row was found
                            // and the user detail row exists.
                            QMail.QuoteMainContent("QuoteRejectMail", dtUser.Rows[0]["DISPLAY_NAME"].ToString(), Convert.ToInt64(UserID), dtUser.Rows[0]["DISPLAY_NAME"].ToString(), dtUser.Rows[0]["COMPANY_NAME"].ToString(), dtUser.Rows[0]["EMAIL_ID"].ToString(), "", "", "", Stones, "", "", "", false);
                            // Only the first pending row is checked, and its DIFF must format
                            // exactly as "0.5". A value that renders as "0.50" does not trigger
                            // the client mail.
                            if (dtStonesClient != null && dtStonesClient.Rows.Count > 0 && dtStonesClient.Rows[0]["DIFF"].ToString() == "0.5")
                            {
                                Stones = dtStonesClient.Rows[0]["STONE_INFO"].ToString();
                                QMail.QuoteMainContent("QuoteRejectMailClient", dtUser.Rows[0]["DISPLAY_NAME"].ToString(), Convert.ToInt64(UserID), dtUser.Rows[0]["DISPLAY_NAME"].ToString(), dtUser.Rows[0]["COMPANY_NAME"].ToString(), dtUser.Rows[0]["EMAIL_ID"].ToString(), "", "", "", Stones, "", "QuoteDelete", PacketNo, true);
                            }
                                
                        }
                    }
                }
            }
            return "SUCCESS";
        }
        catch (Exception EX)
        {
            // Any failure, including one in the mails after the removal has run, returns "FAIL"
            // without being recorded.
            return "FAIL";
        }
    }

    /// <summary>
    /// Returns the quote list for the caller's user id, in the string form produced by
    /// GetQuoteListForService.
    /// </summary>
    public string GetQuoteListCust(string Token)
    {
        try
        {
            int UserId = CloudService.CheckToken(Token);
            if (UserId <= 0)
                return "Login Again";
            return MainWebsite.DataClass.DataQuery.GetQuoteListForService(Convert.ToString(UserId));
        }
        catch (Exception EX)
        {
            ExceptionHelper.AddException(EX.InnerException);
            return "FAIL";
        }
    }

    /// <summary>
    /// Applies the cart operation first. Only for "Add" does it then look up the user name and send
    /// a CART selection mail. A missing user row throws after the cart change and returns "FAIL".
    /// </summary>
    public string Addtocart(string Packetno, string Opration, string Token)
    {
        try
        {
            int UserId = CloudService.CheckToken(Token);
            if (UserId <= 0)
                return "Login Again";
            PribevioSqlDB dbClass = new PribevioSqlDB();
            string res = MainWebsite.DataClass.DataQuery.Addtocart(Packetno, Convert.ToString(UserId), Opration);
            if (Opration == "Add")
            {
                DataTable dtUser = new DataTable();
                dtUser = dbClass.GetData("SELECT USER_NAME FROM USER_MAS WHERE USER_ID = '" + UserId + "'");
                MainWebsite.Page_Class.MailContext.SendSelectionMail("CART", Packetno, Convert.ToString(dtUser.Rows[0]["USER_NAME"]), Convert.ToString(UserId));
            }
            return res;
        }
        catch (Exception EX)
        {
            ExceptionHelper.AddException(EX.InnerException);
            return "FAIL";
        }
    }

    /// <summary>
    /// Behaves exactly like Addtocart, with the same query, the same mail and the same return
    /// values.
    /// </summary>
    public string AddtocartNew(string Packetno, string Opration, string Token)
    {
        try
        {
            int UserId = CloudService.CheckToken(Token);
            if (UserId <= 0)
                return "Login Again";
            PribevioSqlDB dbClass = new PribevioSqlDB();
            string res = MainWebsite.DataClass.DataQuery.Addtocart(Packetno, Convert.ToString(UserId), Opration);
            if (Opration == "Add")
            {
                DataTable dtUser = new DataTable();
                dtUser = dbClass.GetData("SELECT USER_NAME FROM USER_MAS WHERE USER_ID = '" + UserId + "'");
                MainWebsite.Page_Class.MailContext.SendSelectionMail("CART", Packetno, Convert.ToString(dtUser.Rows[0]["USER_NAME"]), Convert.ToString(UserId));
            }
            return res;
        }
        catch (Exception EX)
        {
            ExceptionHelper.AddException(EX.InnerException);
            return "FAIL";
        }
    }

    /// <summary>
    /// Accepts anything long.TryParse accepts with its default integer style, so surrounding spaces
    /// and a leading sign pass. For example, "-5" and " 12 " are accepted, while "12a", "1.5" and
    /// null are rejected.
    /// </summary>
    private static bool IsSqlNumber(string value)
    {
        long number;
        return long.TryParse(value, out number);
    }
}
