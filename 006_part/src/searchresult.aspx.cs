/*
 * Serves the stock search result page. On the first load it copies the signed-in user's rights
 * into cookies and session keys and logs the search. Its static page methods answer the page's
 * script calls for stock grids, totals, carts, watch lists, holds, quotes, buys, memos, bids and
 * exports. Almost every method keys off the session's USER_ID, and many answer REDIRECT when it is
 * missing so the script can send the user back. Search state is shared through the session keys
 * SEARCH_PARAM, SEARCH_FILTER and SEARCH_WHERE: ResetSession clears them for fixed list views, and
 * GetWebStockData appends the saved text for ordinary searches. Per-packet quote figures live in
 * the session table SetQuoteDiscValue, which a page load, QuoteSave or UnSetQuoteDiscValue
 * empties.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml.Serialization;
using System.IO;
using System.Xml;
using System.Data;
using System.Globalization;
using MainWebsite;
using MainWebsite.Page_Class;
using MainWebsite.Entity;
using MainWebsite.DataClass;
using System.Web;
using System.Net.Mail;
using System.Net.Configuration;
using System.Web.Services;
using System.Web.Script.Services;
using System.Web.Script.Serialization;
using System.Data.SqlClient;
using System.Data.OleDb;
public partial class searchresult : System.Web.UI.Page
{
    /// <summary>
    /// Runs the search log only on the first GET with a signed-in user. The quote discount table is
    /// cleared on every request, postbacks included, so quote edits never outlive a reload of this
    /// page.
    /// </summary>
    protected void Page_Load(object sender, System.EventArgs e)
    {
        if (!IsPostBack && HttpContext.Current.Session["USER_ID"] != null)
        {
            SaveLogOfSearch();
        }
        HttpContext.Current.Session["SetQuoteDiscValue"] = null;
    }

    /// <summary>
    /// Reads the user's rights row and spreads it two ways: to cookies for the browser script and
    /// to session keys for later server calls. It then writes a usage log entry. Any failure
    /// anywhere, such as a missing column or a null numeric value, is swallowed by the empty catch
    /// so the page still renders.
    /// </summary>
    private void SaveLogOfSearch()
    {
        try
        {
            // User id 15 skips the rights load entirely but can still reach the log step further
            // down.
            if (Session["USER_ID"] != null && Convert.ToString(Session["USER_ID"]) != "15")
            {
                // The procedure name and the numeric user id are joined into one command string.
                // Only the first returned row is read, and an empty result sets no cookies or
                // session keys.
                DataTable dtAddtoCart_Hold_Show_Count = DataQuery.GetDataTable("GET_USERS_RIGHTS " + Session["USER_ID"].ToString());

                if (dtAddtoCart_Hold_Show_Count.Rows.Count > 0)
                {
                    string holdStoneMinutes = string.Empty;
                    // Convert.ToString turns a database null into an empty string, so a null or
                    // empty HOLD_DURATION falls back to 00 and the HOLD cookie is never blank.
                    if (Convert.ToString(dtAddtoCart_Hold_Show_Count.Rows[0]["HOLD_DURATION"]) != "")
                    {
                        holdStoneMinutes = Convert.ToString(dtAddtoCart_Hold_Show_Count.Rows[0]["HOLD_DURATION"]);
                    }
                    else
                    {
                        holdStoneMinutes = "00";
                    }
                    HttpCookie oCookie = new HttpCookie("HOLD", holdStoneMinutes);
                    HttpContext.Current.Response.Cookies.Add(oCookie);

                    // Cookies carry the raw column text, so the script sees exactly what the
                    // database returned, including empty strings where a column was null.
                    HttpCookie oCookieBuy = new HttpCookie("BUY_ALLOW", Convert.ToString(dtAddtoCart_Hold_Show_Count.Rows[0]["BUY_ALLOW"]));
                    HttpContext.Current.Response.Cookies.Add(oCookieBuy);

                    HttpCookie oCookieQuot = new HttpCookie("QUOT_ALLOW", Convert.ToString(dtAddtoCart_Hold_Show_Count.Rows[0]["QUOT_ALLOW"]));
                    HttpContext.Current.Response.Cookies.Add(oCookieQuot);

                    //******SET SESSIONS*****//
                    Session.Add("CONSG_LIST", Convert.ToString(dtAddtoCart_Hold_Show_Count.Rows[0]["CONSG_LIST"]));
                    // These session copies serve server-side checks. FM_STOCK is kept as a number
                    // in the session but as text in the FMSTOCK cookie below, so readers must
                    // expect the two types.
                    Session.Add("VSTOCK_ALLOW", Convert.ToString(dtAddtoCart_Hold_Show_Count.Rows[0]["VSTOCK_ALLOW"]));
                    Session.Add("FTP_STOCK_ALLOW", Convert.ToString(dtAddtoCart_Hold_Show_Count.Rows[0]["FTP_STOCK_ALLOW"]));
                    Session.Add("QAPPROVE_ALLOW", Convert.ToString(dtAddtoCart_Hold_Show_Count.Rows[0]["QAPPROVE_ALLOW"]));
                    // Convert.ToInt64 throws on a null or non-numeric FM_STOCK. That ends the
                    // method in the catch before the CONSG_LIST, ADD_TO_SHOW and FMSTOCK cookies
                    // are added and before the log entry is written.
                    Session.Add("FM_STOCK", Convert.ToInt64(dtAddtoCart_Hold_Show_Count.Rows[0]["FM_STOCK"]));

                    //******SAVE COOKIES ON CLIENT END*****//
                    HttpCookie CONSG_LIST = new HttpCookie("CONSG_LIST", Convert.ToString(dtAddtoCart_Hold_Show_Count.Rows[0]["CONSG_LIST"]));
                    HttpContext.Current.Response.Cookies.Add(CONSG_LIST);

                    HttpCookie ADD_TO_SHOW = new HttpCookie("ADD_TO_SHOW", Convert.ToString(dtAddtoCart_Hold_Show_Count.Rows[0]["ADD_TO_SHOW"]));
                    HttpContext.Current.Response.Cookies.Add(ADD_TO_SHOW);

                    HttpCookie FMSTOCK = new HttpCookie("FMSTOCK", Convert.ToString(dtAddtoCart_Hold_Show_Count.Rows[0]["FM_STOCK"]));
                    HttpContext.Current.Response.Cookies.Add(FMSTOCK);
                }
            }
            //*** SAVE LOG REPORT ***
            if (Request.QueryString["type"] != null && HttpContext.Current.Session["LOG_ID"] != null && HttpContext.Current.Session["USER_ID"] != null)
            {
                // A log entry needs a type query value plus LOG_ID and USER_ID in the session.
                // LOG_ID is stored as the entry's token, which ties the entry to the current
                // session's log id.
                UserLogInfo ulog = new UserLogInfo();
                ulog.USER_ID = Convert.ToInt64(HttpContext.Current.Session["USER_ID"].ToString());
                ulog.IS_MAIL = false;
                // type was checked as non-null just above, so the description here is always
                // Search Stock For followed by whatever name Utilities.GetNameOfList gives for
                // that type.
                string desc = Request.QueryString["type"] != null ? "Search Stock For " + Utilities.GetNameOfList(Request.QueryString["type"].ToString()) : "Search Stock";
                ulog.LOG_DETAIL = desc;
                ulog.ACTION_TYPE = "SearchResult";
                ulog.TOKEN_NO = HttpContext.Current.Session["LOG_ID"].ToString();
                ulog.USER_LOG_INFO(ulog);
            }
        }
        catch
        {

        }

    }

    /// <summary>
    /// GET form of the stock fetch, reading every input from the query string. It redirects when
    /// the session has no user, or when no saved search exists and the request carries an empty
    /// WhereCondi. A request with no WhereCondi at all reads as null, not empty, and is not
    /// redirected. Fixed list views clear the saved search first so stale filters never mix into
    /// them.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json, UseHttpGet = true)]
    public static string GetWebStockGet()
    {
        HttpContext context = HttpContext.Current;
        if ((context.Session["USER_ID"] == null) || ((context.Session["SEARCH_PARAM"] == null) && (context.Request["WhereCondi"] == "")))
        {
            return "REDIRECT";
        }

        string SType = Convert.ToString(context.Request["SType"]);
        //*******RESET IF FORM NAME IS NEWA / PRREV / UPCOMEXPECTED******//
        if (SType == "NEWA" || SType == "PRREV" || SType == "UPCOM" || SType == "CANADAMARK" || SType == "OFFIC" || SType == "CART" || SType == "HOLD" || SType == "QUOT" || SType == "CONSG")
        {
            ResetSession();
        }

        if (SType == "CANADAMARK" || SType == "CANADAMARKS")
        {
            SType = SType.Replace("CANADAMARK", "FULL");
        }

        // Currency is dereferenced directly, so a request without it throws. The trailing 1 is the
        // same value GetWebStockData passes when ShowFinalCalc is true.
        return ManageStock.GetWebStock(Convert.ToString(context.Request["FormName"]), context.Session["USER_ID"].ToString(), context.Request["Currency"].ToString(), Convert.ToString(context.Request["SType"]), Convert.ToString(context.Request["WhereCondition"]), Convert.ToString(context.Request["Start"]), Convert.ToString(context.Request["End"]), Convert.ToString(context.Request["SortBy"]), 1);
    }

    /// <summary>
    /// Main POST fetch for the result grid. It chooses the where text by view type, calls
    /// ManageStock.GetWebStock, and returns the stock payload joined to the saved filter
    /// description with the separator $&amp;$, which the script must split on. A payload X with
    /// filter Y comes back as X$&amp;$Y; with no saved search it comes back as X$&amp;$.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static string GetWebStockData(string FormName, string Currency, string SType, string WhereCondition, string StartIndex, string End, string SortBy, string ShowFinalCalc, string QueryStage)
    {
        string searchFilter = string.Empty;
        HttpContext context = HttpContext.Current;
        // ShowFinalCalc must be true or false text. Null reads as false, and any other text throws
        // here, before the session check runs.
        int flag = Convert.ToBoolean(ShowFinalCalc) == true ? 1 : 0;
        if ((context.Session["USER_ID"] == null) || ((context.Session["SEARCH_PARAM"] == null) && (context.Request["WhereCondi"] == "")))
        {
            return "REDIRECT";
        }
        // These fixed list views start from an empty saved search, so only the caller's where
        // text, plus the TREND narrowing, applies to them.
        if (SType == "TREND" || SType == "NEWA" || SType == "PRREV" || SType == "UPCOM" || SType == "CANADAMARK" || SType == "OFFIC" || SType == "CART" || SType == "HOLD" || SType == "QUOT" || SType == "CONSG" || SType == "BNR2NET" || SType == "MEMO")
        {
            //*******RESET IF FORM NAME IS NEWA / PRREV / UPCOMEXPECTED******//
            ResetSession();
            if (SType == "CANADAMARK")
            {
                SType = SType.Replace("CANADAMARK", "FULL");
            }
            else if (SType == "TREND")
            {
                // For TREND, the where text is narrowed to packets listed in TRAND_STOCK for the
                // session's TrendUser. With WhereCondition X and TrendUser 7 it becomes X AND
                // PACKET_NO IN (SELECT PACKET_NO FROM TRAND_STOCK WHERE USER_SEQ=7).
                WhereCondition = WhereCondition + " AND PACKET_NO IN (SELECT PACKET_NO FROM TRAND_STOCK WHERE USER_SEQ=" + context.Session["TrendUser"] + ")";
            }
        }
        else
        {
            // Every other view appends the saved SEARCH_PARAM text to the caller's where text, so
            // a saved search only adds conditions. Its SEARCH_FILTER description is returned after
            // the separator.
            if (HttpContext.Current.Session["SEARCH_PARAM"] != null)
            {
                WhereCondition = WhereCondition + Convert.ToString(HttpContext.Current.Session["SEARCH_PARAM"]);
                searchFilter = Convert.ToString(HttpContext.Current.Session["SEARCH_FILTER"]);
            }
        }



        string StoneData = ManageStock.GetWebStock(FormName, context.Session["USER_ID"].ToString(), Currency, SType, WhereCondition, StartIndex, End, SortBy, flag);
        // NEWA_S is not in the reset list above, so it keeps the saved search yet still receives
        // the timer cookies that NEWA gets.
        if (SType == "NEWA" || SType == "NEWA_S")
        {
            // All timer cookies come from the first row of the timer table. An empty table makes
            // this throw after the stock was already fetched, and the caller gets no payload.
            DataTable Stime_Etime_dtTable = DataQuery.Get_Timmer_Time_NEW();
            HttpCookie Start_Time = new HttpCookie("Stime", Convert.ToString(Stime_Etime_dtTable.Rows[0]["StartDate"]));
            HttpContext.Current.Response.Cookies.Add(Start_Time);
            HttpCookie End_Time = new HttpCookie("Etime", Convert.ToString(Stime_Etime_dtTable.Rows[0]["timmer"]));
            HttpContext.Current.Response.Cookies.Add(End_Time);
            HttpCookie Office_Start_Time = new HttpCookie("Office_S", Convert.ToString(Stime_Etime_dtTable.Rows[0]["Office_STime"]));
            HttpContext.Current.Response.Cookies.Add(Office_Start_Time);
            HttpCookie Office_End_Time = new HttpCookie("Office_E", Convert.ToString(Stime_Etime_dtTable.Rows[0]["Office_ETime"]));
            HttpContext.Current.Response.Cookies.Add(Office_End_Time);
            ////***SEND THE START TIME OF CUSTOMER ACCESS*///
            HttpCookie Customer_StartTime = new HttpCookie("Off_STime", Convert.ToString(Stime_Etime_dtTable.Rows[0]["Off_STime"]));
            HttpContext.Current.Response.Cookies.Add(Customer_StartTime);
            ////***SEND THE END TIME OF CUSTOMER ACCESS*///
            HttpCookie Customer_EndTime = new HttpCookie("Off_ETime", Convert.ToString(Stime_Etime_dtTable.Rows[0]["Off_ETime"]));
            HttpContext.Current.Response.Cookies.Add(Customer_EndTime);
            //**TO SEND THE REFRESH TIME BEFORE THE END TIME TO LOAD NEW DATA**//
            HttpCookie dynamicDataLoad = new HttpCookie("RefreshTime", Convert.ToString(Stime_Etime_dtTable.Rows[0]["RefreshTime"]));
            HttpContext.Current.Response.Cookies.Add(dynamicDataLoad);

            HttpCookie customertime = new HttpCookie("timmerSecond", Convert.ToString(Stime_Etime_dtTable.Rows[0]["timmerSecond"]));
            HttpContext.Current.Response.Cookies.Add(customertime);
            HttpCookie officetime = new HttpCookie("office_EtimmerSecond", Convert.ToString(Stime_Etime_dtTable.Rows[0]["office_EtimmerSecond"]));
            HttpContext.Current.Response.Cookies.Add(officetime);
        }

        
        return StoneData + "$&$" + searchFilter;
    }

    /// <summary>
    /// Fetches the same stock data for printing, taking its inputs from the query string. It uses
    /// start and end 0, no sort and flag 0, so no final-calculation figures are requested. There is
    /// no session check; a missing user is passed as an empty id, because Convert.ToString gives an
    /// empty string for null.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json, UseHttpGet = true)]
    public static string PrintRecord()
    {
        HttpContext context = HttpContext.Current;
        return ManageStock.GetWebStock(Convert.ToString(context.Request["FormName"]), Convert.ToString(HttpContext.Current.Session["USER_ID"]), Convert.ToString(context.Request["Currency"]), Convert.ToString(context.Request["SType"]), Convert.ToString(context.Request["WhereCondition"]), "0", "0", "", 0);
    }

    /// <summary>
    /// Returns the expanded detail for one serial number for the current user. All the work is in
    /// JqueryPageMethod.GetExpandDetail.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static List<string> GetExpandDetail(string SRNO)
    {
        return JqueryPageMethod.GetExpandDetail(Convert.ToString(HttpContext.Current.Session["USER_ID"]), SRNO);
    }

    /// <summary>
    /// Passes the selection type and text straight to DataQuery.DeleteSelected and does not read
    /// the session user.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public static string DeleteSelected(string SelectionType, string Selection)
    {
        return DataQuery.DeleteSelected(SelectionType, Selection);
    }

    /// <summary>
    /// Logs that packets were added to a list and then mails the selection. Both steps need a
    /// signed-in user and a Selection longer than five characters; otherwise it returns an empty
    /// string and neither runs. For selection P1,P2 and type Watch, the log detail reads Packet No
    /// :P1,P2 added to Watch and the action type becomes AddToWatch. LOG_ID and USER_NAME must also
    /// be in the session, or the call throws.
    /// </summary>
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    [WebMethod(EnableSession = true)]
    public static string SendSelectionMail(string SelectionType, string Selection)
    {

        if (HttpContext.Current.Session["USER_ID"] != null && Selection.Length > 5 && HttpContext.Current.Session["USER_ID"] != null)
        {
            UserLogInfo ulog = new UserLogInfo();
            ulog.USER_ID = Convert.ToInt64(HttpContext.Current.Session["USER_ID"]);
            ulog.IS_MAIL = false;
            ulog.LOG_DETAIL = "Packet No :" + Selection + " added to " + SelectionType;
            ulog.REPORT_NO = Selection;
            ulog.ACTION_TYPE = "AddTo" + SelectionType;
            ulog.TOKEN_NO = HttpContext.Current.Session["LOG_ID"].ToString();
            ulog.USER_LOG_INFO(ulog);
            return MailContext.SendSelectionMail(SelectionType, Selection, HttpContext.Current.Session["USER_NAME"].ToString(), HttpContext.Current.Session["USER_ID"].ToString());
        }
        else
            return "";
    }

    /// <summary>
    /// Books an office viewing for the chosen packets and turns the store's reply into an HTML
    /// message. The reply has the form added|not added: P1,P2|P3 gives one line saying P1,P2 were
    /// added and a second saying P3 was not. An empty reply yields an empty string. Any exception,
    /// including a reply with no bar, yields FAIL.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static string OfficeAppointment(string SelectPackets, string SalesPerson, string SalesPersonID, string Purpose, string SuitableDate, string SuitableTime,
        string ClientName, string RoomNumbers, string Broker_name, int Broker_Seq, string AssistedSalesman, string CustomerName = "", string CustomerId = "0", string Salesman_name = "", string Salesman_id = "0")
    {
        string strMsg = string.Empty;
        try
        {
            AppointmentInfo info = new AppointmentInfo();
            info.SUBJECT = "Office View";
            info.COMMENTS = Purpose;
            info.USER_SEQ = Utilities.StrToInt(HttpContext.Current.Session["USER_ID"]);
            info.TYPE_SEQ = 0;
            info.APPROVED_TYPE = "P";
            DateTime d;
            // A date that is not in dd-MM-yyyy form leaves d at DateTime.MinValue. That value is
            // still passed on, formatted by the server culture's default ToString.
            DateTime.TryParseExact(SuitableDate, "dd-MM-yyyy", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out d);
            info.APPOINT_DATE = d;
            info.APPOINT_TIME = SuitableTime;
            info.CONTACT_PERSON = SalesPerson;
            info.SALESPERSONID = SalesPersonID;
            
            info.BROKER_NAME = Broker_name;
            info.BROKER_NO = Broker_Seq;
            // The sales person's name and id are joined into one argument, so a sales person S
            // with id 12 is passed as S,12.
            string successvalues = AppointmentInfo.ADD_TO_OFFICE(HttpContext.Current.Session["USER_ID"].ToString(), SelectPackets, d.ToString(), SuitableTime, SalesPerson + "," + SalesPersonID, Purpose, ClientName, RoomNumbers, Broker_name, Broker_Seq, AssistedSalesman, CustomerName, CustomerId, Salesman_name, Salesman_id);
            if (successvalues != "")
            {
                string[] strChkVals = successvalues.Split(new char[] { '|' });
                if (strChkVals[0] != "")
                {
                    strMsg = strMsg + "<span> Packet No :</span><span style='width:250px;'> " + strChkVals[0] + "</span><span>, have been added to your office view.</span>";
                }
                if (strChkVals[1] != "")
                {
                    strMsg = strMsg + "<br/><span> Packet No :</span><span style='width:250px;'>" + strChkVals[1] + "</span><span>, have not been added to your office view.</span>";
                }
            }
            return strMsg;
        }
        catch
        {
            strMsg = "FAIL";
            return strMsg;
        }
    }

    /// <summary>
    /// Places a buy for the packet list as the session user, or returns REDIRECT when there is no
    /// user. The session id must fit an Int32.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public static string saveBuy(string PacketNoList, string InstructionBy = "", string Comments = "", string mailType = "")
    {
        if (HttpContext.Current.Session["USER_ID"] == null)
        {
            return "REDIRECT";
        }
        return BuyBidAndQuote.saveBuy(Convert.ToInt32(HttpContext.Current.Session["USER_ID"]), PacketNoList, InstructionBy, Comments, false, mailType);
    }

    /// <summary>
    /// Extended buy with company, courier, shipping, pricing and billing fields. The argument order
    /// differs from the parameter order here: the company fields move ahead of the courier, and a
    /// fixed false and an empty string sit between BillType and CMNumber. Any change must keep both
    /// lists aligned.
    /// </summary>
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    [WebMethod(EnableSession = true)]
    public static string saveBuy_New(string PacketNoList, string CourierName, string Broker_Seq, string SourceOfSale, string ShipDate, string Country, string City, string Comments, bool ShipToDirect, bool Less, string Less_Per1, string Less_Per2, string BankRate, string Terms,string CompanyName, string Company_Id, string Booked_From,string Broker_name, string BillType = "",string CMNumber="",string AssistedSalesman="",string CustomerName="",string CustomerId="0",string Salesman_name="",string Salesman_id="0")
    {
        if (HttpContext.Current.Session["USER_ID"] == null)
        {
            return "REDIRECT";
        }
        return BuyBidAndQuote.saveBuy_New1(Convert.ToInt32(HttpContext.Current.Session["USER_ID"]), PacketNoList, CompanyName, Company_Id, Booked_From, CourierName, Broker_Seq, SourceOfSale, ShipDate, Country, City, Comments, Convert.ToBoolean(ShipToDirect), Convert.ToBoolean(Less), Less_Per1, Less_Per2, BankRate, Terms, Broker_name, BillType,false, "", CMNumber, AssistedSalesman, CustomerName, CustomerId, Salesman_name, Salesman_id);
    }

    /// <summary>
    /// Saves a quote for the packet list. The session quote-discount table is cleared before the
    /// save, so it is empty afterwards whether or not the save succeeds. Errors are recorded
    /// through ExceptionHelper and reported as FAIL. A missing user reads as 0 through
    /// Convert.ToInt32 rather than redirecting.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public static string QuoteSave(string PacketNoList, string QuoteColumn, string InstructionBy = "", string Comments = "", string Device = "")
    {
        try
        {
            HttpContext.Current.Session["SetQuoteDiscValue"] = null;
            return BuyBidAndQuote.QuoteSave(Convert.ToInt32(HttpContext.Current.Session["USER_ID"]), PacketNoList, QuoteColumn, InstructionBy, Comments,false, Device);
        }
        catch (Exception ex)
        {
            MainWebsite.WebLib.ExceptionHelper.AddException(ex);
            return "FAIL";
        }
    }

    /// <summary>
    /// Asks HoldStone for the session user's hold minutes. The user id is passed as text, which is
    /// empty when no one is signed in.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json, UseHttpGet=true)]
    public static string getHoldMinutes()
    {
        return HoldStone.getHoldMinutes(Convert.ToString(HttpContext.Current.Session["USER_ID"]));
    }

    /// <summary>
    /// Asks HoldStone for the hold type of the session user at the given stage, again with an empty
    /// id when no one is signed in.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public static string getHoldType(string Int_StageForHold)
    {
        return HoldStone.getHoldType(Convert.ToString(HttpContext.Current.Session["USER_ID"]),Int_StageForHold);
    }

    /// <summary>
    /// Saves a hold on the selection for the session user and party. A non-numeric PartySeq makes
    /// Convert.ToInt32 throw, and with no catch here the error goes back to the script call.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public static string SaveHoldStone(string SelectType, string Selection, string Hold, string Narration, string HoldType, string PartyName,string PartySeq)
    {
          string strMsg = HoldStone.SaveHoldStone(SelectType, Selection, Hold, Narration, HoldType, Convert.ToInt32(HttpContext.Current.Session["USER_ID"]), PartyName, Convert.ToInt32(PartySeq));
          return strMsg;
    }
  
    /// <summary>
    /// Stores the packet list and stock type in the session for a later compare view. Session.Add
    /// replaces any earlier values, so only the latest selection is kept.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json, UseHttpGet = false)]
    public static void GetCompareStoneList(string PacketList,string Type)
    {
        HttpContext.Current.Session.Add("CompareStones", PacketList);
        HttpContext.Current.Session.Add("CompareStoneStockType", Type);
    }

    /// <summary>
    /// Has two modes chosen by Type. EXPORT_EXCEL works for a signed-in user or a visitor, and uses
    /// the visitor id whenever VISITOR_ID is set. EMAIL_STOCK needs a user without a visitor id,
    /// and any reply without Failed becomes EMAIL_STOCK so the script sees one success marker.
    /// Missing identity gives REDIRECT, and any other Type returns an empty string.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static string ExportToExcel(string hfExcelSelection, string Type, string QueryString,string EmailID,string Subject,string Message,string FilterType,bool IsMail=false,bool showFinalAmt=false)
    {
        string msg = string.Empty;
        if (Type == "EXPORT_EXCEL")
        {
            if (HttpContext.Current.Session["USER_ID"] != null && HttpContext.Current.Session["VISITOR_ID"] == null)
            {
                msg = EmailUtility.ExportStockExcelAndEmail("", HttpContext.Current.Session["USER_ID"].ToString(), Type, hfExcelSelection, QueryString, EmailID, Subject, Message, FilterType,"0","0",IsMail,showFinalAmt);
            }
            else if (HttpContext.Current.Session["VISITOR_ID"] != null)
            {
                msg = EmailUtility.ExportStockExcelAndEmail("", HttpContext.Current.Session["VISITOR_ID"].ToString(), Type, hfExcelSelection, QueryString, EmailID, Subject, Message, FilterType, "0", "0", IsMail, showFinalAmt);
            }
            else
            {
                msg = "REDIRECT";
            }
        }
        else if (Type == "EMAIL_STOCK")
        {
            if (HttpContext.Current.Session["USER_ID"] != null && HttpContext.Current.Session["VISITOR_ID"] == null)
            {
                msg = EmailUtility.ExportStockExcelAndEmail("", HttpContext.Current.Session["USER_ID"].ToString(), Type, hfExcelSelection, QueryString, EmailID, Subject, Message, FilterType, "0", "0", IsMail, showFinalAmt);
                if (!msg.Contains("Failed")) { msg = "EMAIL_STOCK"; }
            }
            else
            {
                msg = "REDIRECT";
            }
        }
        return msg;
    }

    /// <summary>
    /// Builds a stock package that is downloaded or sent, chosen by the 1 or 0 flag arguments. Only
    /// a signed-in non-visitor may use it. The user id comes from DataContent.GetUserData rather
    /// than the session, and ASP.global_asax.iData is passed by reference, so ExportWebStock can
    /// replace that shared object. Any reply containing Failed collapses to FAIL.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static string ShareStock(string WhereCondi, int DownloadExcel = 1, int DownloadPic = 0, int DownloadCerti = 0, int DownloadVideo = 0, int SendExcel = 0, int SendPic = 0, int SendCerti = 0, int SendVideo = 0, string ToEmailId = "", string Subject = "", string Message = "", string StockType = "", int ShowFinalCalc = 1)
    {
        string msg = "";
        if (HttpContext.Current.Session["USER_ID"] != null && HttpContext.Current.Session["VISITOR_ID"] == null)
        {
            MainWebsite.Page_Class.ShareStock sharestock = new MainWebsite.Page_Class.ShareStock();
            msg = sharestock.ExportWebStock(ref ASP.global_asax.iData, Utilities.StrToInt(MainWebsite.DataClass.DataContent.GetUserData("USER_ID")), "", StockType, WhereCondi, "", ShowFinalCalc, 0, DownloadExcel, DownloadPic, DownloadCerti, DownloadVideo, SendExcel, SendPic, SendCerti, SendVideo, ToEmailId, Subject, Message);
            if (msg.Contains("Failed")) { msg = "FAIL"; }
        }
        else
        {
            msg = "REDIRECT";
        }
        return msg;
    }

    

    /// <summary>
    /// Mails the stock matching WhereCondi to the listed addresses for a signed-in non-visitor.
    /// Replies containing Failed become FAIL; anything else is returned as it is.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static string EmailAll(string WhereCondi, string EmailList, string Subject, string Msg, string MailType, string StockType)
    {
        string msg = "";
        if (HttpContext.Current.Session["USER_ID"] != null && HttpContext.Current.Session["VISITOR_ID"] == null)
        {
            msg = EmailUtility.EmailAll(HttpContext.Current.Session["USER_ID"].ToString(), WhereCondi, EmailList, Subject, Msg, MailType, StockType);
            if (msg.Contains("Failed")) { msg = "FAIL"; }
        }
        else
        {
            msg = "REDIRECT";
        }
        return msg;
    }

    /// <summary>
    /// Returns the saved search text and its filter description as a two-item list, or null when
    /// none is saved. A non-empty QueryStage first clears the saved search and sets SEARCH_WHERE to
    /// a stage condition, so in that case the call always returns null.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static List<string> GetSearchSessionValue(string QueryStage)
    {
        // A null QueryStage throws here.
        if (QueryStage.Length > 0)
        {
            HttpContext.Current.Session["SEARCH_PARAM"] = null;
            HttpContext.Current.Session["SEARCH_FILTER"] = null;
            // The stage column depends on the user type: SALESMAN users filter on INT_STAGE and
            // everyone else on STAGE. With QueryStage A, a non-salesman gets the text  AND
            // STAGE=''A'', with its quote marks doubled.
            HttpContext.Current.Session["SEARCH_WHERE"] = " AND " + (Convert.ToString(HttpContext.Current.Session["USER_TYPE"]) == "SALESMAN" ? "INT_STAGE=''" : "STAGE=''") + QueryStage + "''";
        }
        if (HttpContext.Current.Session["SEARCH_PARAM"] != null)
        {
            List<string> retValues = new List<string>();
            retValues.Add(Convert.ToString(HttpContext.Current.Session["SEARCH_PARAM"]));
            retValues.Add(Convert.ToString(HttpContext.Current.Session["SEARCH_FILTER"]));
            HttpResponse res = HttpContext.Current.Response;
            // Only a non-null reply is compressed. The response filter is wrapped in a GZip stream
            // and the matching Content-Encoding header is added, so these two steps must stay
            // together.
            res.Filter = new System.IO.Compression.GZipStream(res.Filter, System.IO.Compression.CompressionMode.Compress);
            res.AppendHeader("Content-Encoding", "gzip");
            return retValues;
        }
        return null;
    }

    /// <summary>
    /// Clears the saved search text, the where text, the filter description and the active-field
    /// markers, so the next fetch starts without a saved search. Errors such as a missing session
    /// are swallowed, which lets the fetch methods call it without a guard of their own.
    /// </summary>
    public static void ResetSession()
    {
        try
        {
            System.Web.HttpContext.Current.Session["SEARCH_PARAM"] = null;
            System.Web.HttpContext.Current.Session["SEARCH_WHERE"] = null;
            System.Web.HttpContext.Current.Session["SEARCH_FILTER"] = null;
            System.Web.HttpContext.Current.Session["ACTIVE_FIELD"] = null;
            if (System.Web.HttpContext.Current.Session["MODIFY_ACTIVE_FIELD"] != null) System.Web.HttpContext.Current.Session["MODIFY_ACTIVE_FIELD"] = null;
        }
        catch
        {

        }
    }

    /// <summary>
    /// Returns the totals text for WhereCondi from ManageStock.FINALCALCULATION, or REDIRECT
    /// without a user. Unlike the grid fetch, it does not append the saved search.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static string FinalCalculations(string WhereCondi)
    {
        if ((HttpContext.Current.Session["USER_ID"] == null))
        {
            return "REDIRECT";
        }
        string total = ManageStock.FINALCALCULATION(WhereCondi);
        return total;
    }

    /// <summary>
    /// Passes the packet, the session user and the Opration value to DataQuery.Addtocart and
    /// returns the reply as text. Any exception gives Fail.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static string Addtocart(string Packet_No, string Opration)
    {
        try
        {
            PribevioSqlDB fDB = new PribevioSqlDB();
            string SayMessage = Convert.ToString(DataQuery.Addtocart(Packet_No, Convert.ToString(HttpContext.Current.Session["USER_ID"]), Opration));
            return SayMessage;
        }
        catch (Exception ex)
        {
            return "Fail";
        }

    }
    /// <summary>
    /// Loads the packets about to be watched and returns JSON shaped as {dt:[[...],...], MSG:...}.
    /// The data set must hold two tables: each row of the first becomes a list of its column values
    /// as strings, and the first cell of the second becomes MSG. A missing second table or row
    /// throws, and the caller gets an empty string.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static string Get_Stones_Before_Add_WatchList(string PacketNos)
    {
        try
        {

            DataSet dtTotal = DataQuery.GetStoneListForAddToWatchList(PacketNos, Convert.ToString(HttpContext.Current.Session["USER_ID"]));
            List<List<string>> lststone = new List<List<string>>();
            for (int r = 0; r < dtTotal.Tables[0].Rows.Count; r++)
            {
                List<string> objstone = new List<string>();
                for (int c = 0; c < dtTotal.Tables[0].Columns.Count; c++)
                {
                    // Convert.ToString turns database nulls into empty strings, so the inner lists
                    // never hold nulls.
                    objstone.Add(Convert.ToString(dtTotal.Tables[0].Rows[r][c]));
                }
                lststone.Add(objstone);
            }
            string checkLock = Convert.ToString(dtTotal.Tables[1].Rows[0][0]);
            var result = new { dt = lststone, MSG = checkLock };
            JavaScriptSerializer js = new JavaScriptSerializer();
            string json = js.Serialize(result);
            return json;
        }
        catch (Exception ex)
        {
            return "";
        }
    }
    /// <summary>
    /// Same shape as the watch-list check, with Type passed to the show-list query. For two rows of
    /// three columns, dt holds two lists of three strings each.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static string Get_Stones_Before_Add_To_Show_List(string PacketNos, string Type)
    {
        try
        {

            DataSet dtTotal = DataQuery.GetStoneListForAddToShowList(PacketNos, Convert.ToString(HttpContext.Current.Session["USER_ID"]), Type);
            List<List<string>> lststone = new List<List<string>>();
            
            for (int r = 0; r < dtTotal.Tables[0].Rows.Count; r++)
            {
                List<string> objstone = new List<string>();
                for (int c = 0; c < dtTotal.Tables[0].Columns.Count; c++)
                {
                    objstone.Add(Convert.ToString(dtTotal.Tables[0].Rows[r][c]));
                }
                lststone.Add(objstone);
            }
            string checkLock = Convert.ToString(dtTotal.Tables[1].Rows[0][0]);
            var result = new { dt = lststone, MSG = checkLock };
            JavaScriptSerializer js = new JavaScriptSerializer();
            string json = js.Serialize(result);
            return json;
        }
        catch (Exception ex)
        {
            return "";
        }
    }
    /// <summary>
    /// Saves watch-list entries from the posted objects, then mails the packet list when the store
    /// returns a non-empty message. The reply is Success whenever nothing throws, whatever the
    /// store returned. Any exception, including one from a null list, gives Error.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static string AddToWatch(List<ADD_TO_WATCH> Add_To_Watch)
    {
        try
        {
            string packetnos = "";
            for (int i = 0; i < Add_To_Watch.Count; i++)
            {
                // A comma follows every entry but the last, so three entries give P1,P2,P3.
                packetnos = packetnos + Add_To_Watch[i].PACKET_NO + ((i == Add_To_Watch.Count - 1) ? "" : ",");
            }
            
            XmlDocument xmlDoc = Utilities.ConvertToXml(Add_To_Watch);
            // The serializer's own root element and the XML declaration are dropped, and the
            // children are rewrapped so the saved XML always has DocumentElement as its root.
            string xmlStr = "<DocumentElement>" + xmlDoc.DocumentElement.InnerXml + "</DocumentElement>";
            string msg = Convert.ToString(DataQuery.AddToWatchList(xmlStr, Convert.ToString(HttpContext.Current.Session["USER_ID"])));
            if (msg != "" && msg != null)
            {
                // Mail goes through SendSelectionMail, so a packet list of five characters or
                // fewer is neither logged nor mailed.
                SendSelectionMail("Watch", packetnos);
            }
            
            return "Success";
        }
        catch (Exception ex)
        {
            return "Error";
        }


    }

    /// <summary>
    /// Returns the cart count reply for the session user as text, or Fail on any exception.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static string CartCount()
    {
        try
        {
            PribevioSqlDB fDB = new PribevioSqlDB();
            string SayMessage = Convert.ToString(DataQuery.CartCount(Convert.ToString(HttpContext.Current.Session["USER_ID"])));
            return SayMessage;
        }
        catch (Exception ex)
        {
            return "Fail";
        }

    }

    /// <summary>
    /// Looks up client names matching Parameter for the session user. Any exception gives an empty
    /// string.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static string GetCompanyNameList(string Parameter)
    {
        try
        {
            string userID = Convert.ToString(HttpContext.Current.Session["USER_ID"]);
            string companyList = Convert.ToString(DataQuery.GetDataForClientNameList(Parameter, userID));
            return companyList;
        }
        catch (Exception ex)
        {
            return "";
        }
    }

    /// <summary>
    /// Memo form of the client lookup. It does not pass the session user, and errors give an empty
    /// string.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static string GETCOMPANYNAMELIST_FOR_MEMO(string Parameter)
    {
        try
        {
            string companyList = Convert.ToString(DataQuery.GetDataForClientNameList_MEMO(Parameter));
            return companyList;
        }
        catch (Exception ex)
        {
            return "";
        }
    }

    /// <summary>
    /// Looks up broker names matching Parameter. Errors give an empty string.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static string GetBrokerNameList(string Parameter)
    {
        try
        {
            string companyList = Convert.ToString(DataQuery.GetDataforBrokerNameList(Parameter));
            return companyList;
        }
        catch (Exception ex)
        {
            return "";
        }
    }

    /// <summary>
    /// Returns the courier list as text, or an empty string on error.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static string GetCourierNameList()
    {
        try
        {
            string courierList = Convert.ToString(DataQuery.GetDataforCourierNameList());
            return courierList;
        }
        catch (Exception ex)
        {
            return "";
        }
    }

    /// <summary>
    /// Returns the city and country details for one client id, or an empty string on error.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static string GetClientCityCountry(string ClientID)
    {
        try
        {
            string clientdetails = Convert.ToString(DataQuery.GetClientCityCountryDetail(ClientID));
            return clientdetails;
        }
        catch (Exception ex)
        {
            return "";
        }
    }

    /// <summary>
    /// Returns the country list as text, or an empty string on error.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static string GetCountryList()
    {
        try
        {
            string countrylist = Convert.ToString(DataQuery.GetCountryList());
            return countrylist;
        }
        catch (Exception ex)
        {
            return "";
        }
    }

    /// <summary>
    /// Returns the cities for one country, or an empty string on error.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static string GetCityList(string Country)
    {
        try
        {
            string citylist = Convert.ToString(DataQuery.GetCityList(Country));
            return citylist;
        }
        catch (Exception ex)
        {
            return "";
        }
    }

    /// <summary>
    /// An empty reply from Save_AddToShow means success and maps to true. Any returned text, or an
    /// exception, maps to false, so the message itself never reaches the script.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static string SaveAddToShow(string Selection, string ShowType, string Comments, string ShowAction,string ClientName)
    {
        try
        {
            PribevioSqlDB fDB = new PribevioSqlDB();
            string SayMessage = Convert.ToString(DataQuery.Save_AddToShow(Selection, Convert.ToString(HttpContext.Current.Session["USER_ID"]), ShowType, Comments, ShowAction, ClientName));
            if (SayMessage == "")
            {
                return "true";
            }
            else
            {
              
                return "false";
            }

        }
        catch (Exception ex)
        {
            return "false";
        }

    }
    

    /// <summary>
    /// Takes one of two paths by Stage. SM turns the packets into a hold record through
    /// MainOrderStoneEntity, using the fixed values -1 and Memo Request with the party. Any other
    /// stage saves a memo through Save_AddToMemo, tagged WEBSITE and carrying the session display
    /// name. The reply text is returned unchanged, and an exception gives false.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static string saveMemo(string PACKETNOS, string PARTY_NAME, int PARTY_SEQ, string BROKER_NAME, int BROKER_SEQ, string TERMS, string DUEDATE, int LESS1, int LESS2, int HOLD_PER, string Stage, string AssistedSalesman, string CustomerName = "", string CustomerId = "0", string Salesman_name = "", string Salesman_id = "0", string ShipCountry="", string ShipCity="", string ShipMode="")
    {
       try
        {
            PribevioSqlDB fDB = new PribevioSqlDB();
            string SayMessage = string.Empty;
            if (Stage == "SM")
            {
                MainOrderStoneEntity HoldStoneEntity = new MainOrderStoneEntity();
                 SayMessage = HoldStoneEntity.PopulateHoldStoneRecord(PACKETNOS, "-1", "Memo Request", Convert.ToString(HttpContext.Current.Session["USER_ID"]), "SM", PARTY_NAME, Convert.ToInt32(PARTY_SEQ));
            }
            else
            {
                SayMessage = Convert.ToString(DataQuery.Save_AddToMemo(PACKETNOS, PARTY_NAME, PARTY_SEQ, BROKER_NAME, BROKER_SEQ, Convert.ToInt32(HttpContext.Current.Session["USER_ID"]), TERMS, DUEDATE, LESS1, LESS2, HOLD_PER, Convert.ToString(HttpContext.Current.Session["DISP_NAME"]), Stage, "WEBSITE", AssistedSalesman, CustomerName, CustomerId, Salesman_name, Salesman_id, ShipCountry, ShipCity, ShipMode));
            }
            return SayMessage;

        }
        catch (Exception ex)
        {
            return "false";
        }

    }

    /// <summary>
    /// Returns the bank rate rows for the given terms as JSON. Single quotes in Terms are doubled
    /// so the value stays inside its quoted argument; a'b is sent as 'a''b'. There is no catch, so
    /// database errors reach the script call.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static string BankRate(string Terms)
    {
        PribevioSqlDB fDB = new PribevioSqlDB();
        string JsonData = DataQuery.DatatableToJson(fDB.GetData("SP_GET_BANK_RATE '" + Convert.ToString(Terms).Replace("'", "''") + "'"));
        return JsonData;
    }

    /// <summary>
    /// Serializes the list with XmlSerializer and returns the whole document text. InnerXml on the
    /// document covers every top-level node, so the XML declaration is included.
    /// </summary>
    public string CreateXML(List<Object> YourClassObject)
    {

        XmlDocument xmlDoc = new XmlDocument();
        XmlSerializer xmlSerializer = new XmlSerializer(YourClassObject.GetType());

        using (MemoryStream xmlStream = new MemoryStream())
        {
            xmlSerializer.Serialize(xmlStream, YourClassObject);
            // The stream is rewound before loading; without this, Load would start at the end and
            // find no content.
            xmlStream.Position = 0;
            xmlDoc.Load(xmlStream);
            return xmlDoc.InnerXml;
        }
    }

    /// <summary>
    /// Returns the bid candidates for the packets as a JSON array and refreshes the popup timer
    /// cookies from the first timer row. The list is built before the timer is read, but an empty
    /// timer table still throws, and the caller then gets an empty string instead of the list.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static string Get_Stones_Before_BID_List(string PacketNos)
    {
        try
        {
            DataTable DT = DataQuery.Get_Bid_List(Convert.ToString(HttpContext.Current.Session["USER_ID"]), PacketNos);
            string List = DataTableToJSONWithStringBuilder(DT);
            DataTable dtTable = DataQuery.Get_Timmer_Time_NEW();
            HttpCookie Start_Time_pop = new HttpCookie("Stime_pop", Convert.ToString(dtTable.Rows[0]["StartDate"]));
            HttpContext.Current.Response.Cookies.Add(Start_Time_pop);
            HttpCookie End_Time_pop = new HttpCookie("Etime_pop", Convert.ToString(dtTable.Rows[0]["timmer"]));
            HttpContext.Current.Response.Cookies.Add(End_Time_pop);
            HttpCookie dynamicDataLoad = new HttpCookie("RefreshTime", Convert.ToString(dtTable.Rows[0]["RefreshTime"]));
            HttpContext.Current.Response.Cookies.Add(dynamicDataLoad);
            HttpCookie customertime = new HttpCookie("timmerSecond", Convert.ToString(dtTable.Rows[0]["timmerSecond"]));
            HttpContext.Current.Response.Cookies.Add(customertime);
            HttpCookie officetime = new HttpCookie("timmerSecond", Convert.ToString(dtTable.Rows[0]["office_EtimmerSecond"]));
            return List;
        }
        catch (Exception ex)
        {
            return "";
        }
    }
    /// <summary>
    /// Returns the bid-screen totals for WhereCondi, or REDIRECT without a user.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static string FinalCalculations_BIDDDING(string WhereCondi)
    {
        if (HttpContext.Current.Session["USER_ID"] == null)
        {
            return "REDIRECT";
        }
        string total = ManageStock.FINALCALCULATION_BID(WhereCondi);
        return total;
    }

    /// <summary>
    /// Saves the posted bids and logs them. When the store allows some of them, it mails an HTML
    /// table of the allowed bids together with an export. Company, display name, email, salesman
    /// fields and LOG_ID must all be in the session, because ToString on a missing one throws and
    /// the method returns Error. The reply lists success, expiry and error packets separated by
    /// bars.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static string SAVE_BID(List<BID_MAS> BIDMASTER, string Bidtype)
    {
        try
        {
            string Packet_No = string.Empty, SendSuccessRcords = "";
            string compname = HttpContext.Current.Session["COMPANY_NAME"].ToString();
            string buyername = HttpContext.Current.Session["DISP_NAME"].ToString();
            string buyeremail = HttpContext.Current.Session["EMAIL_ID"].ToString();
            string salseemail = HttpContext.Current.Session["SALESMAN_EMAIL"].ToString();
            string salesename = HttpContext.Current.Session["SALESMAN_NAME"].ToString();
            string Packets = "";
            string AllowBids = "";
            DataTable dt_SELLER_NAME = new DataTable();
            dt_SELLER_NAME.Columns.Add("PACKET_NO", typeof(string));
            dt_SELLER_NAME.Columns.Add("BID_DISC", typeof(decimal));
            dt_SELLER_NAME.Columns.Add("BID_PRICE_CTS", typeof(decimal));
            dt_SELLER_NAME.Columns.Add("BID_VALUE", typeof(decimal));
            // Each bid is stamped with the client and salesman details from the session before it
            // is serialized, so any values posted for those fields are overwritten.
            for (int i = 0; BIDMASTER.Count > i; i++)
            {

                BIDMASTER[i].SALESMAN_NAME = salesename;
                BIDMASTER[i].SELLER_EMAIL = salseemail;
                BIDMASTER[i].CLIENT = buyername;
                BIDMASTER[i].CLIENT_EMAIL = buyeremail;
                BIDMASTER[i].CLIENT_ID = Convert.ToInt32(HttpContext.Current.Session["USER_ID"].ToString());
                Packets = Packets + (Packets == "" ? BIDMASTER[i].PACKET_NO : "," + BIDMASTER[i].PACKET_NO);
                // The bid discount is how far the bid price per carat sits below or above RAP, as
                // a percentage rounded to two places. RAP 5000 and a bid of 3000 give (1 - 0.6) *
                // -100 = -40.00. A zero RAP makes this throw, and the call ends with Error.
                BIDMASTER[i].BID_DISC = Math.Round(Convert.ToDecimal((1 - (BIDMASTER[i].BID_PRICE_CTS / BIDMASTER[i].RAP)) * -100), 2);
                // dt_SELLER_NAME keeps packet, bid discount, bid price per carat and bid value for
                // every posted bid, allowed or not, and is handed to ExportBidData below.
                dt_SELLER_NAME.Rows.Add(BIDMASTER[i].PACKET_NO, BIDMASTER[i].BID_DISC, BIDMASTER[i].BID_PRICE_CTS, BIDMASTER[i].BID_VALUE);

                // Packet_No collects the comma list that becomes the log detail.
                Packet_No = Packet_No + ((Packet_No.Length > 0) ? "," : "") + Convert.ToString(BIDMASTER[i].PACKET_NO);
            }

            UserLogInfo ulog = new UserLogInfo();
            ulog.USER_ID = Convert.ToInt64(HttpContext.Current.Session["USER_ID"].ToString());
            ulog.IS_MAIL = false;
            ulog.LOG_DETAIL = Packet_No;
            ulog.ACTION_TYPE = "BIDSTONE";
            ulog.TOKEN_NO = HttpContext.Current.Session["LOG_ID"].ToString();
            ulog.USER_LOG_INFO(ulog);

            XmlDocument xmlDoc = ConvertToXml(BIDMASTER);
            // The serializer root is replaced by DocumentElement, the same rewrap AddToWatch uses.
            string xmlStr = "<DocumentElement>" + xmlDoc.DocumentElement.InnerXml + "</DocumentElement>";
            DataTable dt = DataQuery.Save_BID(xmlStr);
            // A null or empty result means nothing came back from the save, and the reply is
            // Error.
            if (dt != null && dt.Rows.Count > 0)
            {


                DataTable AllowBid = null;
                System.Text.StringBuilder sb_MailBody = new System.Text.StringBuilder();


                DataRow[] foundrows;
                // Use the Select method to find all rows matching the filter.
                foundrows = dt.Select("BID_ALLOWED = 'Y'");
                // Only rows marked BID_ALLOWED = 'Y' go into the mail and export. When there are
                // none, no mail is sent, but the status lists are still returned.
                if (foundrows.Length > 0)
                {
                    AllowBid = foundrows.CopyToDataTable();
                    // The scroll box is fixed at 450px high when more than 25 bids were posted,
                    // counting all posted bids, not only allowed ones. Otherwise its height
                    // follows the table.
                    if (BIDMASTER.Count > 25)
                    { sb_MailBody.Append("<div style ='overflow:auto;width:800px;height:450px;float:left'><br/>"); }
                    else
                    { sb_MailBody.Append("<div style ='overflow:auto;width:800px;height:auto;float:left'><br/>"); }

                    sb_MailBody.Append("<table frame='border' rules='all' style='border:solid 1px;width:100%;font-family: Verdana;font-size: 13px;'>");
                    // The 18 captions form the header row of the mailed table.
                    string[] caption = "Packet No,DNA,Shape,Col,Carat,Clarity,Cut,Pol,Sym,Fls,Rap.($),Disc %,Price/ct,Bid Disc %,Bid Price/ct,Bid Value,Date,Bid expiry".Split(',');
                    sb_MailBody.Append("<tr>");
                    for (int i = 0; i < caption.Length; i++)
                    {
                        sb_MailBody.Append("<td align='center' valign='middle' style='border:solid 1px'>" + caption[i].ToString() + "</td>");
                    }
                    sb_MailBody.Append("</tr>");
                    for (int i = 0; AllowBid.Rows.Count > i; i++)
                    {
                        // Allowed packets are listed as ''P1'',''P2'', each number wrapped in
                        // doubled single quotes, and this list is passed to ExportBidData.
                        AllowBids = AllowBids + (AllowBids == "" ? "''" + AllowBid.Rows[i]["PACKET_NO"].ToString() + "''" : ",''" + AllowBid.Rows[i]["PACKET_NO"].ToString() + "''");

                        // The posted bid for each allowed row is found by packet number. The cells
                        // come from that posted object, and only the two dates come from the saved
                        // row.
                        BID_MAS BIDMAS = BIDMASTER.Find(b => b.PACKET_NO == AllowBid.Rows[i]["PACKET_NO"].ToString());
                        // Dates use a 12-hour clock with an AM/PM marker, formatted in the
                        // server's current culture.
                        string bidfrom = Convert.ToDateTime(AllowBid.Rows[i]["BID_DATE"]).ToString("dd/MM/yyyy hh:mm tt");
                        string bidtill = Convert.ToDateTime(AllowBid.Rows[i]["BID_END_TIME"]).ToString("dd/MM/yyyy hh:mm tt");
                        sb_MailBody.Append("<tr>");
                        sb_MailBody.Append("<td align='center' valign ='middle' style='border:solid 1px'>" + BIDMAS.PACKET_NO + "</td>");
                        string Packet_No_1 = BIDMAS.PACKET_NO.ToString().Trim();
                        string strBody = "http://www.stoneview.example/DiamondView.aspx?pid=" + Packet_No_1;
                        // The DNA cell links to a view page for the trimmed packet number.
                        sb_MailBody.Append("<td align='center' valign ='middle' style='border:solid 1px'><a href='" + strBody + "' target='_blank'>DNA</a></td>");
                        sb_MailBody.Append("<td align='center' valign ='middle' style='border:solid 1px'>" + BIDMAS.SHAPE + "</td>");
                        sb_MailBody.Append("<td align='center' valign ='middle' style='border:solid 1px'>" + BIDMAS.CTS + "</td>");
                        sb_MailBody.Append("<td align='center' valign ='middle' style='border:solid 1px'>" + BIDMAS.COLOR + "</td>");
                        sb_MailBody.Append("<td align='center' valign ='middle' style='border:solid 1px'>" + BIDMAS.CLARITY + "</td>");
                        sb_MailBody.Append("<td align='center' valign ='middle' style='border:solid 1px'>" + BIDMAS.CUT + "</td>");
                        sb_MailBody.Append("<td align='center' valign ='middle' style='border:solid 1px'>" + BIDMAS.POLISH + "</td>");
                        sb_MailBody.Append("<td align='center' valign ='middle' style='border:solid 1px'>" + BIDMAS.SYM + "</td>");
                        sb_MailBody.Append("<td align='center' valign ='middle' style='border:solid 1px'>" + BIDMAS.FLS + "</td>");
                        sb_MailBody.Append("<td align='center' valign ='middle' style='border:solid 1px'>" + BIDMAS.RAP + "</td>");
                        sb_MailBody.Append("<td align='center' valign ='middle' style='border:solid 1px'>" + BIDMAS.DISC + "</td>");
                        sb_MailBody.Append("<td align='center' valign ='middle' style='border:solid 1px'>" + BIDMAS.PRICE_CTS + "</td>");
                        sb_MailBody.Append("<td align='center' valign ='middle' style='border:solid 1px'>" + BIDMAS.BID_DISC + "</td>");
                        sb_MailBody.Append("<td align='center' valign ='middle' style='border:solid 1px'>" + BIDMAS.BID_PRICE_CTS + "</td>");
                        sb_MailBody.Append("<td align='center' valign ='middle' style='border:solid 1px'>" + BIDMAS.BID_VALUE + "</td>");
                        sb_MailBody.Append("<td align='center' valign ='middle' style='border:solid 1px'>" + bidfrom + "</td>");
                        sb_MailBody.Append("<td align='center' valign ='middle' style='border:solid 1px'>" + bidtill + "</td>");
                        sb_MailBody.Append("</tr>");
                    }

                    sb_MailBody.Append("</table>");
                    sb_MailBody.Append("</div>");

                    // The ExportBidData reply is treated as a file path: it is passed to the mail
                    // call and deleted afterwards if a file exists there.
                    string strExportMsg = DataQuery.ExportBidData(AllowBids, dt_SELLER_NAME);
                    // Mail is sent only when CHECK_SEND_MAIL returns 0 for this session's LOG_ID.
                    string SEND_MAIL = JqueryPageMethod.CHECK_SEND_MAIL(HttpContext.Current.Session["LOG_ID"].ToString(), "");
                    if (SEND_MAIL == "0")
                    {
                        MailContext.BIDMainContent("", "Customer", Bidtype, "", buyername, "", compname, buyeremail, strExportMsg, sb_MailBody.ToString());

                    }
                    // A failure to delete the export file is ignored, so it cannot turn saved bids
                    // into an Error reply.
                    try
                    {
                        if (System.IO.File.Exists(strExportMsg))
                        {
                            System.IO.File.Delete(strExportMsg);
                        }
                    }
                    catch (Exception ex) { }

                }
                // SUCCESS_LIST P1,P2, EXPIRY_LIST P3 and an empty ERROR_LIST give P1,P2|P3|, read
                // from the first result row only.
                SendSuccessRcords = dt.Rows[0]["SUCCESS_LIST"].ToString() + "|" + dt.Rows[0]["EXPIRY_LIST"].ToString() + "|" + dt.Rows[0]["ERROR_LIST"].ToString();

                return SendSuccessRcords;
            }
            else
            {
              return "Error";
            }
        }
        catch (Exception ex)
        {
        return "Error";
        }
   }
    

    /// <summary>
    /// Writes a table as a JSON array of objects keyed by column name. Every value is a string
    /// escaped with JavaScriptStringEncode, and column names are written as they are. Two rows with
    /// columns A and B give [{"A":"1","B":"x"},{"A":"2","B":"y"}]. A table with no rows gives an
    /// empty string, not [].
    /// </summary>
    public static string DataTableToJSONWithStringBuilder(DataTable table)
    {
        var JSONString = new StringBuilder();
        if (table.Rows.Count > 0)
        {
            JSONString.Append("[");
            for (int i = 0; i < table.Rows.Count; i++)
            {
                JSONString.Append("{");
                for (int j = 0; j < table.Columns.Count; j++)
                {
                    // Only the last column of a row and the last row of the table go without a
                    // trailing comma, which keeps the output valid JSON.
                    if (j < table.Columns.Count - 1)
                    {
                        JSONString.Append("\"" + table.Columns[j].ColumnName.ToString() + "\":" + "\"" + HttpUtility.JavaScriptStringEncode(table.Rows[i][j].ToString()) + "\",");
                    }
                    else if (j == table.Columns.Count - 1)
                    {
                        JSONString.Append("\"" + table.Columns[j].ColumnName.ToString() + "\":" + "\"" + HttpUtility.JavaScriptStringEncode(table.Rows[i][j].ToString()) + "\"");
                    }
                }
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

    /// <summary>
    /// Serializes any object into an XmlDocument, using an XmlSerializer built for its runtime
    /// type. A null argument throws at GetType. Callers take DocumentElement.InnerXml to drop the
    /// serializer's root.
    /// </summary>
    public static XmlDocument ConvertToXml(Object list)
    {
        XmlDocument doc = new XmlDocument();
        XmlSerializer serializer = new XmlSerializer(list.GetType());

        using (MemoryStream memStm = new MemoryStream())
        {
            serializer.Serialize(memStm, list);

            memStm.Position = 0;
            doc.Load(memStm);

            return doc;
        }
    }
    /// <summary>
    /// Returns the whole timer table as JSON, or an empty string when it has no rows. No session
    /// user is needed.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static string Get_Timmer_Time()
    {

        string List = "";

        DataTable dtTable = DataQuery.Get_Timmer_Time_NEW();
        List = DataTableToJSONWithStringBuilder(dtTable);
        return List;
    }

    /// <summary>
    /// Keeps one row of quote figures per packet in the session table SetQuoteDiscValue, creating
    /// the table with seven columns on first use. Rows already held for the same packet are
    /// deleted, and the deletion is committed, before the new row is appended. Each figure must
    /// parse as a decimal in the server culture. The method returns an empty string both on success
    /// and when it fails.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static string SetQuoteDiscValue(string PACKET_NO, string Disc_Per, string Net_Quote, string cts, string FinalDiscPer, string FinalNetRate, string FinalNetValue)
    {

        try
        {

            string totalpacket = "";
            if (System.Web.HttpContext.Current.Session["SetQuoteDiscValue"] != null)
            {
                // If the session holds something other than a DataTable, dt is null and the call
                // ends in the catch.
                DataTable dt = System.Web.HttpContext.Current.Session["SetQuoteDiscValue"] as DataTable;
                if (dt.Rows.Count > 0)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        DataRow dr = dt.Rows[i];
                        if (dr["PACKET_NO"].ToString() == PACKET_NO.ToString())
                        {
                            dr.Delete();
                        }
                    }
                    // AcceptChanges commits the deletions, so removed rows are gone from the table
                    // before the new row is added.
                    dt.AcceptChanges();
                }
                DataRow drNew = dt.NewRow();
                drNew["PACKET_NO"] = PACKET_NO.ToString();
                drNew["Disc_Per"] = Convert.ToDecimal(Disc_Per.ToString());
                drNew["Net_Quote"] = Convert.ToDecimal(Net_Quote.ToString());
                drNew["cts"] = Convert.ToDecimal(cts.ToString());
                drNew["FinalDiscPer"] = Convert.ToDecimal(FinalDiscPer.ToString());
                drNew["FinalNetRate"] = Convert.ToDecimal(FinalNetRate.ToString());
                drNew["FinalNetValue"] = Convert.ToDecimal(FinalNetValue.ToString());
                dt.Rows.Add(drNew);
                System.Web.HttpContext.Current.Session["SetQuoteDiscValue"] = dt;
            }
            else
            {
                // The first call defines the schema and later calls reuse it, so the column names
                // here must match the ones written above.
                DataTable dt = new DataTable();
                dt.Columns.Add("PACKET_NO", typeof(string));
                dt.Columns.Add("Disc_Per", typeof(decimal));
                dt.Columns.Add("Net_Quote", typeof(decimal));
                dt.Columns.Add("cts", typeof(decimal));
                dt.Columns.Add("FinalDiscPer", typeof(decimal));
                dt.Columns.Add("FinalNetRate", typeof(decimal));
                dt.Columns.Add("FinalNetValue", typeof(decimal));

                DataRow drNew = dt.NewRow();
                drNew["PACKET_NO"] = PACKET_NO.ToString();
                drNew["Disc_Per"] = Convert.ToDecimal(Disc_Per.ToString());
                drNew["Net_Quote"] = Convert.ToDecimal(Net_Quote.ToString());
                drNew["cts"] = Convert.ToDecimal(cts.ToString());
                drNew["FinalDiscPer"] = Convert.ToDecimal(FinalDiscPer.ToString());
                drNew["FinalNetRate"] = Convert.ToDecimal(FinalNetRate.ToString());
                drNew["FinalNetValue"] = Convert.ToDecimal(FinalNetValue.ToString());
                dt.Rows.Add(drNew);
                System.Web.HttpContext.Current.Session["SetQuoteDiscValue"] = dt; 
            }
            return totalpacket;
        }
        catch (Exception ex)
        {
            return "";
        }

    }
    /// <summary>
    /// Drops the whole quote-discount table, the same reset that Page_Load and QuoteSave perform,
    /// and always returns an empty string.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static string UnSetQuoteDiscValue()
    {

        try
        {

            string totalpacket = "";
            System.Web.HttpContext.Current.Session["SetQuoteDiscValue"] = null;
            return totalpacket;
        }
        catch (Exception ex)
        {
            return "";
        }

    }
}
