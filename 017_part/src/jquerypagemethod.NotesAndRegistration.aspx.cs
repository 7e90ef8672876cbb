/*
 * Serves the JSON page methods behind the terms-notes admin grid, the stock-notes report and the
 * customer registration form, each called from client script and building its SQL text from
 * request values. The terms-notes methods list rows, give the next free sort position for a
 * position/page pair, and delete rows by serial number. FillStockNotes returns paged grid data
 * grouped either by packet or by customer, or the detail notes of one packet or user, with total
 * counts for the pager. RegisterUser either creates a customer or edits the logged-in user through
 * UserData.PopulateRecord. It then sends the registration or change e-mails. The methods share no
 * state beyond the current HttpContext request and session.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Script.Serialization;
using System.Collections.Generic;
using MainWebsite;
using System.Net.Mail;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Web.Configuration;
using System.Text.RegularExpressions;
using MainWebsite.Page_Class;
using MainWebsite.Entity;
using System.Data.SqlClient;
using System.Web.Services;
using System.Linq;
using System.Web.Script.Services;
using System.Net.Mime;
using Newtonsoft.Json.Linq;
using Image = System.Drawing.Image;
using System.Data.OleDb;
using System.Xml.Serialization;
using System.Web.Security;
using System.Web.Http;
using System.Net.Http;
using System.Drawing.Drawing2D;
using System.Web.UI.WebControls.Expressions;
using System.Drawing;


public partial class jquerypagemethod : System.Web.UI.Page
{
    /// <summary>
    /// Lists every TERMS_NOTES row for the admin grid, turning the stored codes into display text
    /// (T becomes Top, FORM_NAME codes become page captions, STATUS 1 becomes True).
    /// </summary>
    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static string GetTermNotesGrid(string whereCondition)
    {
        PribevioSqlDB dmsDB = new PribevioSqlDB();
        // whereCondition is appended after the fixed ORDER BY only when it is a run of ", column
        // [asc|desc]" items, so it can only add sort keys. For example ", SRNO desc" gives "ORDER
        // BY FORM_NAME,POSITION desc, SRNO desc". Any other text appends nothing. A null value
        // appends nothing because null concatenates as empty.
        string strSql = "SELECT SRNO,CASE WHEN POSITION='T' THEN 'Top' ELSE 'Bottom' END POSITION, NOTE, CASE WHEN FORM_NAME='SEARCH_RESULT' THEN 'Search Result' WHEN FORM_NAME='WATCH_LIST' THEN 'Watch List' WHEN FORM_NAME='ORDER_LIST' THEN 'Order List'  WHEN FORM_NAME='ORDER_EMAIL' THEN 'Order Email' END FORM_NAME, SORT_ORDER,CASE WHEN STATUS=1 THEN 'True' ELSE 'False' END STATUS FROM TERMS_NOTES ORDER BY FORM_NAME,POSITION desc" + (Regex.IsMatch(whereCondition ?? "", @"^(\s*,\s*\w+(\s+(asc|desc))?)*\s*$", RegexOptions.IgnoreCase) ? whereCondition : "") + "";
        DataTable dt = new DataTable();
        // The DataTable created above is replaced by the one GetData returns.
        dt = dmsDB.GetData(strSql);
        return DatatableToJson(dt);

    }
    /// <summary>
    /// Returns the next SORT_ORDER for a new note as a string, read from the ddlPosition and
    /// ddlPageName request values rather than from parameters.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json, UseHttpGet = true)]
    public static string GetSortOrderTermNotes()
    {
        HttpContext context = HttpContext.Current;
        PribevioSqlDB dmsDB = new PribevioSqlDB();
        string MaxSortOrder = string.Empty;
        // Quotes in both request values are doubled so each value stays inside its SQL string
        // literal. If the highest existing order is 3, the query yields 4. If no row matches that
        // position and page, isnull turns the missing maximum into 0, so the first note gets 1. A
        // missing request value is treated as an empty string.
        MaxSortOrder = "select isnull(max(SORT_ORDER),0)+1 FROM TERMS_NOTES WHERE POSITION= '" + (context.Request["ddlPosition"] ?? "").Replace("'", "''") + "'AND FORM_NAME ='" + (context.Request["ddlPageName"] ?? "").Replace("'", "''") + "'";
        MaxSortOrder = Convert.ToString(dmsDB.ExecuteMyScalar(MaxSortOrder));
        return MaxSortOrder;
    }

    /// <summary>
    /// Deletes one or several terms-notes rows and returns "Success" once the statement has run.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static string DeleteTermNotesGrid(string Srno)
    {
        HttpContext context = HttpContext.Current;
        string flag = string.Empty;
        try
        {
            string SqlCommand = string.Empty;
            PribevioSqlDB dmsDB = new PribevioSqlDB();
            // Every character except digits and commas is stripped before the list is placed in
            // the IN clause. For example "12, 15a" becomes "12,15".
            SqlCommand = "DELETE FROM TERMS_NOTES WHERE SRNO IN ( " + Regex.Replace(Srno ?? "", "[^0-9,]", "") + ")";
            dmsDB.ExecuteQuary(SqlCommand);
            return "Success";
        }
        catch (Exception ex)
        {
            // Any database error is rethrown, so the client sees a failed call instead of a result
            // string.
            throw ex;
        }

    }

    /// <summary>
    /// Accepts only a "'&lt;from&gt;' AND '&lt;to&gt;'" shape, two single-quoted values without
    /// inner quotes joined by AND, in any letter case. Null counts as an empty string and fails the
    /// test. FillStockNotes relies on this check before appending the value after BETWEEN.
    /// </summary>
    private static bool IsQuotedDateRange(string value)
    {
        return Regex.IsMatch(value ?? "", @"^\s*'[^']*'\s+AND\s+'[^']*'\s*$", RegexOptions.IgnoreCase);
    }

    //Stone Notes Srart
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = ResponseFormat.Json, UseHttpGet = true)]
    [WebMethod(EnableSession = true)]
    public static string FillStockNotes()
    {
        #region string FillStockNotes parameter.
        // Reads DataTables-style paging values (iDisplayLength, iDisplayStart, sEcho) plus the
        // view, filter and date values from the request, not from method parameters. It answers
        // with either the paged JSON object or the text "NO_RECORD".
        HttpContext currContext = HttpContext.Current;
        currContext.Response.ContentType = "application/json";
        // A missing length or start becomes 0. A present but non-numeric value makes int.Parse
        // throw.
        int iDisplayLength = currContext.Request["iDisplayLength"] != null ? int.Parse(currContext.Request["iDisplayLength"]) : 0;
        int iDisplayStart = currContext.Request["iDisplayStart"] != null ? int.Parse(currContext.Request["iDisplayStart"]) : 0;
        if (currContext.Request["iSc_0"] != null)
        {
            int iSortCol_0 = int.Parse(currContext.Request["iSc_0"]);
        }
        // The sort direction, the sort column and CURRENT_PAGE are read, but the SQL below always
        // orders by fixed columns.
        string sSortDir_0 = currContext.Request["sSd_0"];
        // When WhereCondi is present, the method returns the detail rows of one packet or one user
        // instead of the grouped page.
        string WhereCondi = currContext.Request["WhereCondi"];
        string DateFilter = currContext.Request["DateFilter"];
        string GET_VIEW = currContext.Request["ViewType"];
        if (currContext.Request["CURRENT_PAGE"] != null)
        {
            int CURRENT_PAGE = int.Parse(currContext.Request["CURRENT_PAGE"]);
        }
        int sEcho = currContext.Request["sEcho"] != null ? int.Parse(currContext.Request["sEcho"]) : 0;
        // Converts the row offset into a 1-based page number. For example, a start of 20 with a
        // length of 10 gives page 3.
        int iPage = (iDisplayStart / iDisplayLength) + 1;
        #endregion


        MainCommonCls dd = new MainCommonCls();
        PribevioSqlDB dmsDB = new PribevioSqlDB();
        int totalrows = 0;
        DataTable dt = new DataTable();
        string strSQL = string.Empty;
        string CONDITION = string.Empty;
        string countSQL = string.Empty;
        // A ViewType containing "tbStonewise" selects the packet-wise view. Every other value
        // selects the customer-wise view.
        if (GET_VIEW.Contains("tbStonewise"))
        {
            // In the packet-wise view the date range becomes the WHERE clause of the inner
            // STOCK_NOTES grouping. TRANS_DATE is converted with style 105 (dd-mm-yyyy), so the
            // quoted bounds are compared as datetimes in that format.
            if (DateFilter != "" && IsQuotedDateRange(DateFilter)) { CONDITION = "WHERE  CONVERT(datetime,TRANS_DATE,105) BETWEEN " + DateFilter; }

            // Detail mode lists every note of one packet together with the customer who wrote it.
            // It sets no countSQL, so the total falls back to the number of rows returned.
            if (WhereCondi != null)//When Click On Down Inside Stone_Notes Page
            {
                // The trailing date text joins the style 105 date with the time part cut from
                // style 131 (characters 11 to 25).
                strSQL = ""
                          + "select row_number() over(ORDER BY SRNO) as SRNO,A.PACKET_NO,B.FIRST_NAME +' '+ B.LAST_NAME AS CUST_NAME,B.PHONE_NO_1,B.EMAIL_ID,B.COUNTRY,A.NOTE,CONVERT(VARCHAR,A.TRANS_DATE,105) + SUBSTRING(CONVERT(VARCHAR,A.TRANS_DATE,131),11,15)"
                          + System.Environment.NewLine + "AS TRANS_DATE from STOCK_NOTES A, USER_MAS B  where A.PACKET_NO= '" + WhereCondi.Replace("'", "''") + "' AND A.USER_ID=B.USER_ID";
            }
            else
            {
                // Notes are first counted per packet, then joined to STOCK for the stone
                // attributes, and numbered with ROW_NUMBER by PACKET_NO. The outer filter keeps
                // rows ((iPage-1)*length)+1 to iPage*length. For page 3 with length 10, that is
                // rows 21 to 30.
                strSQL = "SELECT A1.* from("
                       + "SELECT ROW_NUMBER() OVER (ORDER BY A.PACKET_NO) AS SRNO,A.PACKET_NO,A.NOOFNOTES,B.SHAPE,B.CTS,B.COLOR,B.PURITY,B.LAB,B.CUT,B.POLISH,B.SYMM,B.FLS,B.DISC_PER FROM"
                       + System.Environment.NewLine + "(SELECT ROW_NUMBER() OVER (ORDER BY PACKET_NO) AS SRNO, PACKET_NO, COUNT(PACKET_NO) AS NOOFNOTES FROM STOCK_NOTES "
                       + CONDITION + "  GROUP BY PACKET_NO) A,STOCK B "
                       + System.Environment.NewLine + " WHERE  A.PACKET_NO=B.PACKET_NO) A1 WHERE  A1.SRNO BETWEEN ((" + iPage + "-1)*" + iDisplayLength + ") + 1 AND " + iPage + "*" + iDisplayLength + "";
                // Counts all grouped packets without the paging filter, so the pager knows the
                // full total.
                countSQL = "SELECT COUNT(*) FROM (SELECT A.PACKET_NO FROM (SELECT PACKET_NO FROM STOCK_NOTES " + CONDITION + "  GROUP BY PACKET_NO) A,STOCK B WHERE  A.PACKET_NO=B.PACKET_NO) A1";
            }
        }
        else
        {
            // The customer-wise query already has a WHERE clause, so the date range is joined with
            // AND here.
            if (DateFilter != "" && IsQuotedDateRange(DateFilter)) { CONDITION = " AND CONVERT(datetime,A.TRANS_DATE,105) BETWEEN " + DateFilter; }
            if (WhereCondi != null)
            {
                // Detail mode for one user lists each of that user's notes with the attributes of
                // the stone it refers to.
                strSQL = "   select row_number() over(ORDER BY a.SRNO) as SRNO,A.PACKET_NO,B.SHAPE,B.CTS,B.COLOR,B.PURITY,B.LAB,B.CUT,B.POLISH,B.SYMM,B.FLS,B.DISC_PER ,A.NOTE,CONVERT(VARCHAR,A.TRANS_DATE,105) + SUBSTRING(CONVERT(VARCHAR,A.TRANS_DATE,131),11,15)"
                       + System.Environment.NewLine + "AS TRANS_DATE from STOCK_NOTES A, STOCK B where A.USER_ID='" + WhereCondi.Replace("'", "''") + "' AND A.PACKET_NO=B.PACKET_NO";
            }
            else
            {
                // Groups notes per USER_ID together with the customer's name and contact columns.
                // The join with STOCK keeps only notes whose packet still exists in STOCK. The
                // page is cut out with the same ROW_NUMBER range as the packet-wise view.
                strSQL = "SELECT A1.* from("
                      + "SELECT ROW_NUMBER() OVER (ORDER BY a.USER_ID) AS SRNO, a.USER_ID,B.FIRST_NAME +' '+ B.LAST_NAME AS CUST_NAME, COUNT(a.USER_ID)  AS NOOFNOTES,B.PHONE_NO_1,B.EMAIL_ID,B.COUNTRY"
                      + System.Environment.NewLine + "FROM STOCK_NOTES A,USER_MAS B,STOCK S  WHERE A.USER_ID=B.USER_ID AND S.PACKET_NO=A.PACKET_NO " + CONDITION + " GROUP BY a.USER_ID,B.FIRST_NAME +' '+ B.LAST_NAME ,B.PHONE_NO_1,B.EMAIL_ID,B.COUNTRY ) A1 WHERE  A1.SRNO BETWEEN ((" + iPage + "-1)*" + iDisplayLength + ") + 1 AND " + iPage + "*" + iDisplayLength + "";
                // Uses the same grouping and joins as the page query without the row range, so the
                // count matches the rows the pages can show.
                countSQL = "SELECT COUNT(*) FROM (SELECT a.USER_ID FROM STOCK_NOTES A,USER_MAS B,STOCK S  WHERE A.USER_ID=B.USER_ID AND S.PACKET_NO=A.PACKET_NO " + CONDITION + " GROUP BY a.USER_ID,B.FIRST_NAME +' '+ B.LAST_NAME ,B.PHONE_NO_1,B.EMAIL_ID,B.COUNTRY ) A1";
            }
        }
        #region Step 1. Get DataTable.
        dt = dmsDB.GetData(strSQL);
        #endregion
        if (dt != null)
        {
            // Grouped views take the total from the count query. Detail views, which have no
            // countSQL, use the number of rows returned.
            totalrows = countSQL != "" ? Convert.ToInt32(dmsDB.ExecuteMyScalar(countSQL)) : dt.Rows.Count;
        }
        String Json = String.Empty;
        if (dt != null && dt.Rows.Count > 0)
        {

            // Each row becomes a list of strings in column order, which is the array-of-arrays
            // aaData shape the grid expects.
            List<DataRow> list = dt.Rows.Cast<DataRow>().ToList();
            List<List<string>> ModelList = new List<List<string>>();
            foreach (DataRow dr in list)
            {
                List<string> innerList = new List<string>();
                for (int i = 0; i < dr.ItemArray.Length; i++)
                {
                    innerList.Add(dr.ItemArray[i].ToString());
                }
                ModelList.Add(innerList);
            }

            // Both totals get the same value because no separate filtered count is computed. sEcho
            // is echoed back so the client can match this reply to its request.
            var JsonData = new
            {
                sEcho = sEcho,
                aaData = ModelList,
                iTotalRecords = totalrows,
                iTotalDisplayRecords = totalrows
            };

            System.Web.Script.Serialization.JavaScriptSerializer jSearializer = new System.Web.Script.Serialization.JavaScriptSerializer();
            Json = jSearializer.Serialize(JsonData);
        }
        else
        {
            // Setting Expires to now on the "[GET_TOTAL]" response cookie tells the browser to
            // drop it when no rows are found.
            HttpContext.Current.Response.Cookies["[GET_TOTAL]"].Expires = System.DateTime.Now;
            // Callers must check for this plain marker before parsing the reply as JSON.
            Json = "NO_RECORD";
        }

        return Json;
    }

    #region Website settings and registration.
    /// <summary>
    /// Gets the website settings in JSON format.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static string getWebsiteSettings()
    {
        // The list is serialized to a JSON string, and the script method serializes that string
        // again. The client therefore receives JSON text inside a string value and must parse it a
        // second time.
        List<WebSetting> Ws = WebSetting.GetWebsiteSetting();
        JavaScriptSerializer serializeIT = new JavaScriptSerializer();
        return serializeIT.Serialize(Ws);
    }
    /// <summary>
    /// Handles both a new customer registration (Insert 0 or missing) and an edit of the logged-in
    /// user's profile (Insert 1). It returns "Exist", "fail" or "success".
    /// </summary>
    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json, UseHttpGet = true)]
    public static string RegisterUser()
    {
        CompMas mPCntr = new CompMas();
        HttpContext context = HttpContext.Current;
        UserData objUser = new UserData();
        try
        {

            #region Check Exist EmailID
            int EmailIDFlag = 0;
            // Convert.ToInt32 turns a missing Insert value into 0, so a request without it is
            // treated as a new registration. The duplicate e-mail check runs only for new
            // registrations.
            if (Convert.ToInt32(context.Request["Insert"]) == 0)
            {
                EmailIDFlag = Convert.ToInt32(objUser.User_Mas(context.Request["txtEmailID"]));
            }
            if ((EmailIDFlag > 0) && Convert.ToInt32(context.Request["Insert"]) == 0)
            {
                return "Exist";

            }

            #endregion

            DateTime? date = null;
            if (context.Request["datepicker"] != "" && context.Request["datepicker"] != null)
            {
                // The picker value must be exactly dd-MM-yyyy, otherwise ParseExact throws and the
                // outer catch returns "fail". It is reformatted as yyyy-MM-dd and converted back
                // to a DateTime.
                DateTime date1 = DateTime.ParseExact(context.Request["datepicker"], "dd-MM-yyyy", null); var date2 = date1.ToString("yyyy-MM-dd");
                date = Convert.ToDateTime(date2);
            }
            #region Merage Phone,Mobile,Fax
            string PhoNo1 = string.Empty;
            if (context.Request["txtPhoneNo1"] != null && context.Request["txtPhoneNo1"] != "")
            {
                // Phone numbers are stored as ISD-STD-number. For example, ISD 1, STD 2 and number
                // 345 give "1-2-345". The number is only built when the main part is present.
                PhoNo1 = context.Request["txtISDPhoneNo1"] + "-" + context.Request["txtSTDPhoneNo1"] + "-" + context.Request["txtPhoneNo1"];
            }
            string PhoneNo2 = string.Empty;
            string FaxNo = string.Empty;
            string MobileNo = string.Empty;
            string CompanyDesc = string.Empty;
            if (context.Request["txtPhoneNo2"] != null && context.Request["txtPhoneNo2"] != "")
            { PhoneNo2 = context.Request["txtISDPhoneNo2"] + "-" + context.Request["txtSTDPhoneNo2"] + "-" + context.Request["txtPhoneNo2"]; }
            if (context.Request["txtFaxNo"] != null && context.Request["txtFaxNo"] != "")
            { FaxNo = context.Request["txtISDFaxNo"] + "-" + context.Request["txtSTDFaxNo"] + "-" + context.Request["txtFaxNo"]; }
            if (context.Request["txtMobileNo"] != null && context.Request["txtMobileNo"] != "")
            { MobileNo = context.Request["txtISDMobileNo"] + "-" + context.Request["txtMobileNo"]; }
            // The description is kept only when the client did not send the text "undefined", and
            // all double and single quotes are removed.
            if (context.Request["CompanyDesc"] != "undefined")
            { CompanyDesc = context.Request["CompanyDesc"].ToString().Replace("\"", "").Replace("'", ""); }
            #endregion
            #region Populate Object Value
            // A new registration uses USER_ID 0 with TRANSTYPE 0. An edit takes USER_ID from the
            // session with TRANSTYPE 1, and PopulateRecord receives that mode.
            if (Convert.ToInt32(context.Request["Insert"]) == 0)
            {
                objUser.USER_ID = 0;
                objUser.TRANSTYPE = 0;
            }
            else { objUser.USER_ID = Convert.ToInt32(context.Session["USER_ID"]); objUser.TRANSTYPE = 1; }
            objUser.PHOTO = context.Request["PHOTO"];
            objUser.MEMBER_TYPE = objUser.getMemberTypeNo(Convert.ToChar("C"));
            objUser.USER_NAME = context.Request["txtEmailID"];
            objUser.PASSWORD = context.Request["txtPassword"];
            objUser.FIRST_NAME = context.Request["txtFirstName"];
            objUser.MIDDLE_NAME = context.Request["txtMiddleName"];
            objUser.LAST_NAME = context.Request["txtLastName"];
            objUser.DISPLAY_NAME = context.Request["txtDisplayName"];
            objUser.ADDRESS_1 = context.Request["txtAddress1"];
            objUser.ADDRESS_2 = context.Request["txtAddress2"];
            objUser.ADDRESS_3 = context.Request["txtAddress3"];
            objUser.CITY = context.Request["txtCity"];
            objUser.STATE = context.Request["txtState"];
            objUser.COUNTRY = context.Request["Country"];
            objUser.PIN_CODE = context.Request["txtPincode"];
            // With no birth date the null DateTime? goes to Convert.ToDateTime as a null object,
            // which yields DateTime.MinValue.
            objUser.BIRTH_DATE = Convert.ToDateTime(date);
            objUser.PHONE_NO_1 = PhoNo1;
            objUser.PHONE_NO_2 = PhoneNo2;
            objUser.MOBILE_NO = MobileNo;
            objUser.FAX_NO = FaxNo;
            objUser.EMAIL_ID = context.Request["txtEmailID"];
            objUser.COMPANY_NAME = context.Request["txtCompanyName"];
            objUser.COMPANY_TYPE = context.Request["CompanyType"];
            objUser.WEBSITE = context.Request["txtWebsite"];
            objUser.COMPANY_DESC = CompanyDesc;
            objUser.PREF_SHIP_AGENT = context.Request["PrefferedShipingAgent"];
            objUser.PAN_NO = context.Request["txtPanNo"];
            objUser.BUSINESS_REG_NO = context.Request["txtBusiRegNo"];
            objUser.BANK_MARKET_REF_1 = context.Request["txtBankMarketRef1"];
            objUser.BANK_MARKET_REF_2 = context.Request["txtBankMarketRef2"];
            objUser.BANK_MARKET_REF_3 = context.Request["txtBankMarketRef3"];
            objUser.PERSON_NAME_1 = context.Request["txtPerson_1"];
            objUser.PERSON_NAME_2 = context.Request["txtPerson_2"];
            objUser.PERSON_NAME_3 = context.Request["txtPerson_3"];
            objUser.QQ_ID = context.Request["txtQQId"];
            objUser.SKYPE_ID = context.Request["txtSkypeId"];
            objUser.FACEBOOK_ID = context.Request["txtFacebookId"];
            objUser.TWITTER_ID = context.Request["txtTwitterId"];
            objUser.LINKEDIN_ID = context.Request["txtLinkedInId"];
            objUser.RAPNET_ID = context.Request["txtRapnetId"];
            objUser.SOCIAL_SECURITY_NO = context.Request["txtSocialSecurityNo"];
            objUser.PASSPORT_NO = context.Request["txtPassportNo"];
            objUser.IDEX_ONLINE_ID = context.Request["txtIdexId"];
            objUser.DIAMOND_WORLD_ID = context.Request["txtDiamondWorldId"];
            // Check boxes arrive as numeric text such as "0" or "1". A missing value converts to
            // 0, and a value above 255 makes Convert.ToByte throw.
            objUser.WHOLE_SELLER = Convert.ToInt32(Convert.ToByte(context.Request["chkWholeseller"]));
            objUser.POLISHED_DIST = Convert.ToInt32(Convert.ToByte(context.Request["ChkPoliDist"]));
            objUser.JEWELLERY_MFG = Convert.ToInt32(Convert.ToByte(context.Request["chkJewelleryMfg"]));
            objUser.END_USER = Convert.ToInt32(Convert.ToByte(context.Request["chkEndUser"]));
            objUser.RETAILER = Convert.ToInt32(Convert.ToByte(context.Request["chkRetailer"]));
            objUser.OTHER = Convert.ToInt32(Convert.ToByte(context.Request["chkOther"]));
            objUser.FM_RETAILER = Convert.ToInt32(Convert.ToByte(context.Request["chkFmRetailer"]));
            objUser.FM_JEWELLERY_MFG = Convert.ToInt32(Convert.ToByte(context.Request["ChkFMJewellery"]));
            objUser.FM_DIAMANTAIRE = Convert.ToInt32(Convert.ToByte(context.Request["chkFmDiamantaire"]));
            objUser.REG_DATE = DateTime.Now;
            objUser.ACTIVATE_DATE = null;
            objUser.EXPIRE_DATE = null;

            // New registrations get STATUS 5 and edited profiles get STATUS 2.
            if (Convert.ToInt32(context.Request["Insert"]) == 0) { objUser.STATUS = int.Parse("5"); } else { objUser.STATUS = Convert.ToInt32(Convert.ToByte(2)); }

            objUser.USER_TYPE = "CUSTOMER";
            objUser.KEEP_ME_UPDATED = 0;
            objUser.SEND_ME_STOCK = 0;
            objUser.INT_PER = 0.0;
            objUser.GROUP_ID = 0;
            // A missing SalesPerson value converts to 0, which later finds no salesman row.
            objUser.SALESMAN_CODE = Convert.ToInt64(context.Request["SalesPerson"]);
            objUser.EMAILPWD = Convert.ToString(context.Request["txtEmailPassword"]);
            objUser.GST_NO = Convert.ToString(context.Request["txtGSTNO"]);

            // EDIT_BY is the session user, or 0 when nobody is logged in.
            objUser.EDIT_BY = Convert.ToInt32(HttpContext.Current.Session["USER_ID"]);
            objUser.REGI_FOR = context.Request["REGI_FOR"];
            objUser.SOURCE_OF_REG = "WEBSITE";
            if (Convert.ToString(context.Request["CRM_ID"]) != "")
            {
                objUser.CRM_ID = Convert.ToInt32(context.Request["CRM_ID"]);
            }
            // Only when a salesman is logged in is the hold duration set to "45".
            if (HttpContext.Current.Session["USER_TYPE"] != null && HttpContext.Current.Session["USER_TYPE"].ToString() == "SALESMAN")
            {
                objUser.HOLD_DURATION = "45";
            }
            // Broker contact fields are filled only when IsBroker is "YES" in any case. Otherwise
            // they are reset to empty strings, so an edit clears any earlier broker data.
            if (Convert.ToString(context.Request["IsBroker"]).ToUpper() == "YES")
            {
                objUser.IS_BROKER = 1;
                objUser.BROKER_ADDRESS = Convert.ToString(context.Request["txtBrokerAddress"]);
                objUser.BROKER_EMAIL = Convert.ToString(context.Request["txtBrokerEmailID"]);
                objUser.BROKER_NAME = Convert.ToString(context.Request["txtBrokerName"]);

                string BROKER_PHONE_NO_1 = string.Empty;
                string BROKER_MOBILE_NO = string.Empty;
                if (context.Request["txtPhoneNo1Broker"] != null && context.Request["txtPhoneNo1Broker"] != "")
                {
                    BROKER_PHONE_NO_1 = context.Request["txtISDPhoneNo1Broker"] + "-" + context.Request["txtSTDPhoneNo1Broker"] + "-" + context.Request["txtPhoneNo1Broker"];
                }
                if (context.Request["txtMobileNoBroker"] != null && context.Request["txtMobileNoBroker"] != "")
                { BROKER_MOBILE_NO = context.Request["txtISDMobileNoBroker"] + "-" + context.Request["txtMobileNoBroker"]; }

                objUser.BROKER_MOBILE_NO = BROKER_MOBILE_NO;
                objUser.BROKER_PHONE_NO = BROKER_PHONE_NO_1;
            }
            else
            {
                objUser.IS_BROKER = 0;
                objUser.BROKER_ADDRESS = "";
                objUser.BROKER_EMAIL = "";
                objUser.BROKER_NAME = "";
                objUser.BROKER_MOBILE_NO = "";
                objUser.BROKER_PHONE_NO = "";
            }
            #endregion
            #region method
            // PopulateRecord's string result decides the reply below: "1" means the save
            // succeeded, and anything else leads to "fail".
            string malRes1 = objUser.PopulateRecord();
            string SMSBODY = "";
            // For an edit, each field is compared with its hidden "Hdn" copy of the value shown
            // before editing. Every difference adds a row with the caption, the old value and the
            // new value to an HTML table for the back-office mail.
            if (Convert.ToInt32(context.Request["Insert"]) == 1)
            {
                string PhoNo11 = string.Empty;
                string PhoneNo22 = string.Empty;
                string MobileNo1 = string.Empty;
                // The old phone numbers are rebuilt from the hidden fields in the same
                // ISD-STD-number form, so they compare equal to unchanged new values.
                if (context.Request["txtPhoneNo1Hdn"] != null && context.Request["txtPhoneNo1Hdn"] != "")
                {
                    PhoNo11 = context.Request["txtISDPhoneNo1Hdn"] + "-" + context.Request["txtSTDPhoneNo1Hdn"] + "-" + context.Request["txtPhoneNo1Hdn"];
                }

                if (context.Request["txtPhoneNo2Hdn"] != null && context.Request["txtPhoneNo2Hdn"] != "")
                { PhoneNo22 = context.Request["txtISDPhoneNo2Hdn"] + "-" + context.Request["txtSTDPhoneNo2Hdn"] + "-" + context.Request["txtPhoneNo2Hdn"]; }

                if (context.Request["txtMobileNoHdn"] != null && context.Request["txtMobileNoHdn"] != "")
                { MobileNo1 = context.Request["txtISDMobileNoHdn"] + "-" + context.Request["txtMobileNoHdn"]; }

                string table = "<table><tr><th style='text-align:center'>Caption</th><th style='text-align:center'>Old Value</th><th style='text-align:center'>New Value</th></tr>";
                // These comparisons call ToString on each request value, so every listed field and
                // its hidden copy must be posted.
                if (context.Request["txtDisplayName"].ToString() != context.Request["txtDisplayNameHdn"].ToString())
                {
                    table = table + "<tr><td style='font-weight: 600;'> Display Name</td> <td style=''>" + context.Request["txtDisplayNameHdn"].ToString() + " </td><td style=''> " + context.Request["txtDisplayName"].ToString() + "</td></tr>";
                }
                if (context.Request["txtFirstName"].ToString() != context.Request["txtFirstNameHdn"].ToString())
                {
                    table = table + "<tr><td style='font-weight: 600;'>First Name</td> <td style=''>" + context.Request["txtFirstNameHdn"].ToString() + " </td><td style=''> " + context.Request["txtFirstName"].ToString() + "</td></tr>";
                }
                if (context.Request["txtMiddleName"].ToString() != context.Request["txtMiddleNameHdn"].ToString())
                {
                    table = table + "<tr><td style='font-weight: 600;'> Middle Name</td> <td style=''>" + context.Request["txtMiddleNameHdn"].ToString() + " </td><td style=''> " + context.Request["txtMiddleName"].ToString() + "</td></tr>";
                }
                if (context.Request["txtLastName"].ToString() != context.Request["txtLastNameHdn"].ToString())
                {
                    table = table + "<tr><td style='font-weight: 600;'> Last Name</td> <td style=''> " + context.Request["txtLastNameHdn"].ToString() + " </td><td style=''> " + context.Request["txtLastName"].ToString() + "</td></tr>";
                }
                if (context.Request["txtAddress1"].ToString() != context.Request["txtAddress1Hdn"].ToString())
                {
                    table = table + "<tr><td style='font-weight: 600;'> Address1</td> <td style=''>" + context.Request["txtAddress1Hdn"].ToString() + " </td><td style=''> " + context.Request["txtAddress1"].ToString() + "</td></tr>";
                }
                if (context.Request["txtAddress2"].ToString() != context.Request["txtAddress2Hdn"].ToString())
                {
                    table = table + "<tr><td style='font-weight: 600;'> Address2</td> <td style=''>" + context.Request["txtAddress2Hdn"].ToString() + " </td><td style=''> " + context.Request["txtAddress2"].ToString() + "</td></tr>";
                }
                if (context.Request["txtAddress3"].ToString() != context.Request["txtAddress3Hdn"].ToString())
                {
                    table = table + "<tr><td style='font-weight: 600;'> Address3</td> <td style=''> " + context.Request["txtAddress3Hdn"].ToString() + " </td><td style=''> " + context.Request["txtAddress3"].ToString() + "</td></tr>";
                }
                if (context.Request["txtCompanyName"].ToString() != context.Request["txtCompanyNameHdn"].ToString())
                {
                    table = table + "<tr><td style='font-weight: 600;'> Company Name</td> <td style=''>" + context.Request["txtCompanyNameHdn"].ToString() + " </td><td style=''> " + context.Request["txtCompanyName"].ToString() + "</td></tr>";
                }
                if (context.Request["txtCity"].ToString() != context.Request["txtCityHdn"].ToString())
                {
                    table = table + "<tr><td style='font-weight: 600;'> City</td> <td style=''>" + context.Request["txtCityHdn"].ToString() + " </td><td style=''> " + context.Request["txtCity"].ToString() + "</td></tr>";
                }
                if (context.Request["txtState"].ToString() != context.Request["txtStateHdn"].ToString())
                {
                    table = table + "<tr><td style='font-weight: 600;'> State</td> <td style=''>" + context.Request["txtStateHdn"].ToString() + " </td><td style=''> " + context.Request["txtState"].ToString() + "</td></tr>";
                }
                if (context.Request["Country"].ToString() != context.Request["ddlCountryHdn"].ToString())
                {
                    table = table + "<tr><td style='font-weight: 600;'> Country </td> <td style=''>" + context.Request["ddlCountryHdn"].ToString() + " </td><td style=''> " + context.Request["Country"].ToString() + "</td></tr>";
                }
                if (context.Request["txtEmailID"].ToString() != context.Request["txtEmailIDHdn"].ToString())
                {
                    table = table + "<tr><td style='font-weight: 600;'> EmailID</td> <td style=''>" + context.Request["txtEmailIDHdn"].ToString() + " </td><td style=''> " + context.Request["txtEmailID"].ToString() + "</td></tr>";
                }
                if (context.Request["txtPinCode"].ToString() != context.Request["txtPinCodeHdn"].ToString())
                {
                    table = table + "<tr><td style='font-weight: 600;'> PinCode</td> <td style=''>" + context.Request["txtPinCodeHdn"].ToString() + " </td><td style=''> " + context.Request["txtPinCode"].ToString() + "</td></tr>";
                }
                if (PhoNo1.ToString() != PhoNo11.ToString())
                {
                    table = table + "<tr><td style='font-weight: 600;'> PhoneNo1</td> <td style=''> " + PhoNo11.ToString() + " </td><td style=''> " + PhoNo1.ToString() + "</td></tr>";
                }
                if (PhoneNo2.ToString() != PhoneNo22.ToString())
                {
                    table = table + "<tr><td style='font-weight: 600;'> PhoneNo2</td> <td style=''>" + PhoneNo22.ToString() + " </td><td style=''> " + PhoneNo2.ToString() + "</td></tr>";
                }
                if (MobileNo.ToString() != MobileNo1.ToString())
                {
                    table = table + "<tr><td style='font-weight: 600;'> Mobile No</td> <td style=''>" + MobileNo1.ToString() + " </td><td style=''> " + MobileNo.ToString() + "</td></tr>";
                }

                // The table is always closed. If nothing changed it holds only the header row.
                table = table + "</table>";
                SMSBODY = table;
            }
            #endregion
            #region response
            // After a successful new registration, three mails go out: the customer gets an e-mail
            // verification link, the assigned salesman is told when one is found, and an Admin
            // mail is sent.
            if (Convert.ToInt32(context.Request["Insert"]) == 0)
            {
                if (malRes1 == "1")
                {
                    #region Send Mail to SALESMAN ADMIN
                    string EMAIL_ID = "";
                    if (context.Request["txtEmailID"] != "") { EMAIL_ID = context.Request["txtEmailID"].ToString(); }
                    // The verification link carries the entered e-mail address as its ID query
                    // value.
                    string HTMLContent2 = "We request you to please click on the below link to validate your email id.<br/><br/><br/>" + "https://www.shop.example/User/VerifiedEmailID.aspx?ID=" + EMAIL_ID + "" + "<br/><br/>Once the email id is verified we will activate your account on our website.";

                    PribevioSqlDB dmsDBSan = new PribevioSqlDB();
                    // The salesman is looked up by the SALESMAN_CODE just stored. When no row
                    // matches, the salesman name stays empty and the salesman mail is skipped.
                    DataTable salesman = dmsDBSan.GetData("SELECT DISPLAY_NAME,EMAIL_ID FROM USER_MAS WHERE USER_TYPE='SALESMAN' and user_id =" + objUser.SALESMAN_CODE + "");
                    bool hasSalesman = salesman != null && salesman.Rows.Count > 0;
                    string SALESMAN_NAME = hasSalesman ? salesman.Rows[0]["DISPLAY_NAME"].ToString() : "";
                    MailContext.RegistrationMailContent("Registration", "CUSTOMER", context.Request["txtFirstName"] + " " + context.Request["txtLastName"], context.Request["txtCompanyName"], SALESMAN_NAME, context.Request["txtEmailID"], HTMLContent2, "");
                    if (hasSalesman)
                    {
                        MailContext.RegistrationMailContent("Registration", "SALESMAN", context.Request["txtFirstName"] + " " + context.Request["txtLastName"], context.Request["txtCompanyName"], SALESMAN_NAME, salesman.Rows[0]["EMAIL_ID"].ToString(), "", "");
                    }
                    // The Admin mail gets the customer's e-mail address as its address argument.
                    MailContext.RegistrationMailContent("Registration", "Admin", context.Request["txtFirstName"] + " " + context.Request["txtLastName"], context.Request["txtCompanyName"], SALESMAN_NAME, context.Request["txtEmailID"], "", "");
                    #endregion
                }
                else
                {
                    return "fail";
                }
            }
            if (Convert.ToInt32(context.Request["Insert"]) == 1)
            {
                if (malRes1 == "1")
                {
                    #region Send Mail to SALESMAN
                    PribevioSqlDB dmsDBSan = new PribevioSqlDB();
                    // For an edit, the salesman is found through the SALESMAN_CODE saved on the
                    // logged-in user's row. That row must exist, because its first cell is read
                    // without a row check.
                    DataTable purchasesalesman = dmsDBSan.GetData("SELECT SALESMAN_CODE FROM USER_MAS WHERE  user_id =" + HttpContext.Current.Session["USER_ID"].ToString() + "");
                    DataTable salesman = dmsDBSan.GetData("SELECT DISPLAY_NAME,EMAIL_ID FROM USER_MAS WHERE USER_TYPE='SALESMAN' and user_id =" + purchasesalesman.Rows[0][0] + "");
                    bool hasSalesman = salesman.Rows.Count > 0;
                    string SALESMAN_NAME = hasSalesman ? salesman.Rows[0]["DISPLAY_NAME"].ToString() : "";
                    MailContext.RegistrationMailContent("EditRegistration", "CUSTOMER", context.Request["txtFirstName"] + " " + context.Request["txtMiddleName"] + " " + context.Request["txtLastName"], context.Request["txtCompanyName"], SALESMAN_NAME, context.Request["txtEmailID"], "", "");
                    if (hasSalesman)
                    {
                        MailContext.RegistrationMailContent("EditRegistration", "SALESMAN", context.Request["txtFirstName"] + " " + context.Request["txtMiddleName"] + " " + context.Request["txtLastName"], context.Request["txtCompanyName"], SALESMAN_NAME, salesman.Rows[0]["EMAIL_ID"].ToString(), "", "");
                    }
                    // Only the back-office mail carries the change table built above as its extra
                    // content.
                    MailContext.RegistrationMailContent("EditRegistration", "BACKOFFICE", context.Request["txtFirstName"] + " " + context.Request["txtMiddleName"] + " " + context.Request["txtLastName"], context.Request["txtCompanyName"], SALESMAN_NAME, "backoffice@shop.example", "", SMSBODY);
                    // Called only after the edit mails have been sent.
                    skypeqqcall();
                    #endregion                
                }
                else
                {
                    return "fail";
                }
            }
            #endregion
            // Returned for both a new registration and an edit once the save succeeded and the
            // mails were handed off.
            return "success";
        }
        catch (Exception EX)
        {
            // Every exception, including a bad date or a failed mail, is reported only as "fail",
            // so the client cannot tell the causes apart.
            return "fail";
        }
        finally
        {

        }
    }
    #endregion
}
