/*
 * Serves a client-detail page whose work is done by static page methods called from script, each
 * returning a JSON-wrapped result or changing session state. GetClientDetail passes an ID straight
 * to DataQuery and returns its string. UpdateUserInfo reads every field from the current request,
 * builds a UserData and a UserAddress from them, and hands each to its save call. It returns one
 * of three strings: "Exist", "success" or "fail". SetTrendSearch stores a saved trend search and
 * loads its entries into the session keys that later searches read.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Script.Services;
using System.Web.UI;
using System.Web.Services;
using MainWebsite;
using MainWebsite.DataClass;

public partial class User_viewdetail : System.Web.UI.Page
{
    /// <summary>
    /// Nothing runs on load, because all reading and writing goes through the static methods below.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
    }

    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static string GetClientDetail(int ID)
    {
        // Returns whatever string DataQuery builds for this ID, with no checks of its own.
        return DataQuery.GetClientDetail(ID);
    }

    /// <summary>
    /// UseHttpGet lets a GET call reach this method; it takes no parameters and reads each value
    /// through the Request indexer, which looks in the query string, form, cookies and server
    /// variables.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json, UseHttpGet = true)]
    public static string UpdateUserInfo()
    {
        CompMas objCompMaster = new CompMas();
        HttpContext context = HttpContext.Current;
        UserData objuserdata = new UserData();
        UserAddress objaddress = new UserAddress();
        try
        {
            int isuserexist = 0;
            // A missing Insert value converts to 0, so the email check runs unless the caller
            // sends a non-zero Insert.
            if (Convert.ToInt32(context.Request["Insert"]) == 0)
            {
                isuserexist = Convert.ToInt32(objuserdata.User_Mas(context.Request["txtEmailID"]));
            }
            // With Insert 0 and an existing account for the email, no record is written and the
            // caller gets "Exist".
            if (isuserexist > 0 && Convert.ToInt32(context.Request["Insert"]) == 0)
            {
                return "Exist";
            }
            else
            {
                DateTime? BIRTH_DATE = null;
                if (context.Request["datepicker"] != "" && context.Request["datepicker"] != null)
                {
                    // The date is expected as dd-MM-yyyy and reformatted before conversion, so
                    // "05-03-1990" becomes "1990-03-05", which is 5 March 1990; any other format
                    // throws and ends in "fail".
                    string birthday = DateTime.ParseExact(context.Request["datepicker"], "dd-MM-yyyy", null).ToString("yyyy-MM-dd");
                    BIRTH_DATE = Convert.ToDateTime(birthday);
                }
                // Optional contact numbers default to an empty string rather than null when the
                // field is absent or blank.
                string PHONE_NO_1 = string.Empty;
                string PHONE_NO_2 = string.Empty;
                string FAX_NO = string.Empty;
                string MOBILE_NO = string.Empty;
                string COMPANY_DESC = string.Empty;

                if (context.Request["txtPhoneNo1"] != null && context.Request["txtPhoneNo1"] != "")
                {
                    PHONE_NO_1 = context.Request["txtPhoneNo1"];
                }
                if (context.Request["txtPhoneNo2"] != null && context.Request["txtPhoneNo2"] != "")
                {
                    PHONE_NO_2 = context.Request["txtPhoneNo2"];
                }
                if (context.Request["txtFaxNo"] != null && context.Request["txtFaxNo"] != "")
                {
                    FAX_NO = context.Request["txtFaxNo"];
                }
                if (context.Request["txtMobileNo"] != null && context.Request["txtMobileNo"] != "")
                {
                    MOBILE_NO = context.Request["txtMobileNo"];
                }

                // Quotes are stripped from the description, so He said "it's" is stored as He said
                // its.
                if (context.Request["CompanyDesc"] != "undefined")
                {
                    COMPANY_DESC = context.Request["CompanyDesc"].ToString().Replace("\"", "").Replace("'", "");
                }

                // UserId must be present, since ToString on a missing value throws and the method
                // returns "fail".
                objuserdata.USER_ID = Convert.ToInt32(context.Request["UserId"].ToString());
                objuserdata.TRANSTYPE = 3;
                objuserdata.MEMBER_TYPE = objuserdata.getMemberTypeNo(Convert.ToChar("C"));
                objuserdata.USER_NAME = context.Request["txtEmailID"];
                objuserdata.PASSWORD = context.Request["txtPassword"];
                objuserdata.FIRST_NAME = context.Request["txtFirstName"];
                objuserdata.MIDDLE_NAME = context.Request["txtMiddleName"];
                objuserdata.LAST_NAME = context.Request["txtLastName"];
                objuserdata.DISPLAY_NAME = context.Request["txtDisplayName"];
                objuserdata.ADDRESS_1 = context.Request["txtAddress1"];
                objuserdata.ADDRESS_2 = context.Request["txtAddress2"];
                objuserdata.ADDRESS_3 = context.Request["txtAddress3"];
                objuserdata.CITY = context.Request["txtCity"];
                objuserdata.STATE = context.Request["txtState"];
                objuserdata.COUNTRY = context.Request["Country"];
                objuserdata.PIN_CODE = context.Request["txtPincode"];
                // When no birth date was given, the null converts to DateTime.MinValue rather than
                // leaving the field unset.
                objuserdata.BIRTH_DATE = Convert.ToDateTime(BIRTH_DATE);
                objuserdata.PHONE_NO_1 = PHONE_NO_1;
                objuserdata.PHONE_NO_2 = PHONE_NO_2;
                objuserdata.MOBILE_NO = MOBILE_NO;
                objuserdata.FAX_NO = FAX_NO;
                objuserdata.EMAIL_ID = context.Request["txtEmailID"];
                objuserdata.COMPANY_NAME = context.Request["txtCompanyName"];
                objuserdata.COMPANY_TYPE = context.Request["CompanyType"];
                objuserdata.WEBSITE = context.Request["txtWebsite"];
                objuserdata.COMPANY_DESC = COMPANY_DESC;
                objuserdata.PREF_SHIP_AGENT = context.Request["PrefferedShipingAgent"];
                objuserdata.PAN_NO = context.Request["txtPanNo"];
                objuserdata.BUSINESS_REG_NO = context.Request["txtBusiRegNo"];
                objuserdata.BANK_MARKET_REF_1 = context.Request["txtBankMarketRef1"];
                objuserdata.BANK_MARKET_REF_2 = context.Request["txtBankMarketRef2"];
                objuserdata.BANK_MARKET_REF_3 = context.Request["txtBankMarketRef3"];
                objuserdata.PERSON_NAME_1 = context.Request["txtPerson_1"];
                objuserdata.PERSON_NAME_2 = context.Request["txtPerson_2"];
                objuserdata.PERSON_NAME_3 = context.Request["txtPerson_3"];

                objuserdata.QQ_ID = context.Request["txtQQId"];
                objuserdata.SKYPE_ID = context.Request["txtSkypeId"];
                objuserdata.FACEBOOK_ID = context.Request["txtFacebookId"];
                objuserdata.TWITTER_ID = context.Request["txtTwitterId"];
                objuserdata.LINKEDIN_ID = context.Request["txtLinkedInId"];
                objuserdata.RAPNET_ID = context.Request["txtRapnetId"];
                objuserdata.SOCIAL_SECURITY_NO = context.Request["txtSocialSecurityNo"];
                objuserdata.PASSPORT_NO = context.Request["txtPassportNo"];
                objuserdata.IDEX_ONLINE_ID = context.Request["txtIdexId"];
                objuserdata.DIAMOND_WORLD_ID = context.Request["txtDiamondWorldId"];

                // The business-type flags must arrive as numeric strings such as "0" or "1"; an
                // absent flag converts to 0, while text such as "true" throws.
                objuserdata.WHOLE_SELLER = Convert.ToByte(context.Request["chkWholeseller"]);
                objuserdata.POLISHED_DIST = Convert.ToByte(context.Request["ChkPoliDist"]);
                objuserdata.JEWELLERY_MFG = Convert.ToByte(context.Request["chkJewelleryMfg"]);
                objuserdata.END_USER = Convert.ToByte(context.Request["chkEndUser"]);
                objuserdata.RETAILER = Convert.ToByte(context.Request["chkRetailer"]);
                objuserdata.OTHER = Convert.ToByte(context.Request["chkOther"]);
				// The registration date is always reset to now, and activation and expiry dates
				// are cleared on every call.
				objuserdata.REG_DATE = DateTime.Now;
                objuserdata.ACTIVATE_DATE = null;
                objuserdata.EXPIRE_DATE = null;

                objuserdata.USER_TYPE = "CUSTOMER";
                objuserdata.KEEP_ME_UPDATED = 0;
                objuserdata.SEND_ME_STOCK = 0;
                objuserdata.INT_PER = 0.0;

                objuserdata.GROUP_ID = 0;
                // The editor is the logged-in user from the session; with no session value this
                // converts to 0.
                objuserdata.EDIT_BY = Convert.ToInt32(HttpContext.Current.Session["USER_ID"]);
                // The user record is handed over only after every property is set, and before the
                // address is touched.
                objuserdata.PopulateRecord();

                //User Address
                objaddress.ADDRESS_1 = context.Request["txtSAddress"];
                objaddress.CITY = context.Request["txtSCity"];
                objaddress.STATE = context.Request["txtSState"];
                objaddress.COUNTRY = context.Request["SCountry"];
                objaddress.PIN_CODE = context.Request["txtSPincode"];
                objaddress.PHONE_NO_1 = context.Request["txtSPhoneNo1"];
                objaddress.PHONE_NO_2 = context.Request["txtSPhoneNo2"];
                objaddress.MOBILE_NO = context.Request["txtSMobileNo"];
                objaddress.FAX_NO = context.Request["txtSFaxNo"];
                // The address is tied to the same UserId as the user record, so both saves refer
                // to one account.
                objaddress.USER_ID = Convert.ToInt32(context.Request["UserId"].ToString());

                objaddress.UpdateUserAddress();

                return "success";
            }
        }
        catch (Exception)
        {
            // Any exception in parsing or saving is collapsed into "fail", so callers see only
            // these three result strings.
            return "fail";
        }
    }

    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static void SetTrendSearch(int User_ID, string TrendSeq)
    {
        // The trend search is stored first, so the read that follows returns the entries just
        // saved for this user and sequence.
        DataQuery.SetTrendSearch(User_ID, TrendSeq);

        HttpContext.Current.Session["TrendUser"] = User_ID;
        List<TrendObject> objList = DataQuery.GetTrendSearch(User_ID, TrendSeq);
        if (objList != null)
        {
            foreach (TrendObject objTrend in objList)
            {
                // Each entry's display text is appended to whatever SEARCH_FILTER already holds,
                // since the key is not cleared first; a null session value starts the
                // concatenation from an empty string.
                HttpContext.Current.Session["SEARCH_FILTER"] += objTrend.SEARCH_DISPLAY;
            }
        }
        // SEARCH_PARAM is blanked on every call, even when no entries came back.
        HttpContext.Current.Session["SEARCH_PARAM"] = "";
        // ACTIVE_FIELD is taken only from the first entry and is left unchanged when the list is
        // null or empty.
        if (objList != null && objList.Count > 0)
            HttpContext.Current.Session["ACTIVE_FIELD"] = objList[0].SEARCH_CRITERIA;
    }
}
