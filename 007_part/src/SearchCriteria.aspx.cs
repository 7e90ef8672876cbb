/*
 * Serves the search criteria page and signs a salesman in automatically when the page is opened
 * from a CRM link that carries a token and a party sequence number. Page_Load looks up the active
 * salesman row for that number and passes its stored user name and password to UserLogIn.
 * UserLogIn runs the login procedure, fills session keys and response cookies from the returned
 * row, writes log entries and returns a status string. On every request with a signed-in user,
 * Page_Load then reloads rights from GET_USERS_RIGHTS and rewrites the rights cookies and session
 * keys, so values set at login are refreshed from the database each time.
 */
using MainWebsite;
using MainWebsite.DataClass;
using MainWebsite.Entity;
using MainWebsite.WebLib;
using System;
using System.Configuration;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Web;
using System.Web.Profile;
using System.Web.Security;
using System.Web.Script.Services;
using System.Web.Services;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class searchcriteria : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Auto-login runs only on the first load; postbacks go straight to the rights refresh
        // below.
        if (!IsPostBack)
        {
            if (Request.QueryString["token"] != null && Request.QueryString["dxlcode"] != null)
            {
                // Logs in again when the session has no user, or when it holds a user whose stored
                // CRM_TOKEN differs from the token in the link. The same token with a user already
                // in session skips the login.
                if (Session["USER_ID"] == null || ((Session["USER_ID"] != null) && (Convert.ToString(Request.QueryString["token"]) != Convert.ToString(Session["CRM_TOKEN"]))))
                {
                    long partySeq;
                    // A non-numeric dxlcode skips the login silently. The parsed number is written
                    // back with the invariant culture, so only its digits and sign reach the query
                    // text.
                    if (long.TryParse(Request.QueryString["dxlcode"], out partySeq))
                    {
                        DataTable dt1 = DataQuery.GetDataTable("SELECT USER_NAME,PASSWORD,USER_TYPE,PARTY_CODE,SQL_PARTY_SEQ FROM USER_MAS WHERE STATUS = 1 AND USER_TYPE='SALESMAN' AND SQL_PARTY_SEQ = " + partySeq.ToString(CultureInfo.InvariantCulture));
                        // With no active salesman row for the number, nothing is signed in. If the
                        // session already held a user under another token, that user stays.
                        if (dt1 != null && dt1.Rows.Count > 0)
                        {
                            // The status string from UserLogIn is ignored. A failed login leaves
                            // the session as it was, and the rights block below then runs only if
                            // a user was already present.
                            UserLogIn(Convert.ToString(dt1.Rows[0]["USER_NAME"]), Convert.ToString(dt1.Rows[0]["PASSWORD"]), "USER", Convert.ToString(Request.QueryString["token"]));
                        }
                    }
                }
            }
        }

        // Runs on every request, postbacks included. A USER_ID of "15" is skipped, and so is an
        // empty session.
        if (Session["USER_ID"] != null && Convert.ToString(Session["USER_ID"])!="15")
        {
            DataTable dt = DataQuery.GetDataTable("GET_USERS_RIGHTS " + Session["USER_ID"].ToString());
            // With no rights row, the cookies and session keys keep whatever UserLogIn or an
            // earlier request set.
            if (dt.Rows.Count > 0)
            {

                string holdDur = string.Empty;
                // An empty or DBNull HOLD_DURATION becomes "00"; Convert.ToString turns DBNull
                // into "", which then takes the else branch.
                if (Convert.ToString(dt.Rows[0]["HOLD_DURATION"]) != "")
                {
                    holdDur = Convert.ToString(dt.Rows[0]["HOLD_DURATION"]);
                }
                else
                {
                    holdDur = "00";
                }
                HttpCookie holdTime = new HttpCookie("HOLD", holdDur);
                HttpContext.Current.Response.Cookies.Add(holdTime);

                HttpCookie buyAllow = new HttpCookie("BUY_ALLOW", Convert.ToString(dt.Rows[0]["BUY_ALLOW"]));
                HttpContext.Current.Response.Cookies.Add(buyAllow);
                HttpCookie quoteAllow = new HttpCookie("QUOT_ALLOW", Convert.ToString(dt.Rows[0]["QUOT_ALLOW"]));
                HttpContext.Current.Response.Cookies.Add(quoteAllow);
                // HttpSessionState.Add replaces an existing key, so these calls overwrite the
                // values written at login.
                HttpContext.Current.Session.Add("CONSG_LIST", Convert.ToString(dt.Rows[0]["CONSG_LIST"]));

                HttpContext.Current.Session.Add("VSTOCK_ALLOW", Convert.ToString(dt.Rows[0]["VSTOCK_ALLOW"]));
                
                HttpContext.Current.Session.Add("FTP_STOCK_ALLOW", Convert.ToString(dt.Rows[0]["FTP_STOCK_ALLOW"]));
                
                HttpContext.Current.Session.Add("QAPPROVE_ALLOW", Convert.ToString(dt.Rows[0]["QAPPROVE_ALLOW"]));

                // Kept as Int64 in session, while the FMSTOCK cookie below carries the same column
                // as text.
                HttpContext.Current.Session.Add("FM_STOCK", Convert.ToInt64(dt.Rows[0]["FM_STOCK"]));

                HttpCookie conList = new HttpCookie("CONSG_LIST", Convert.ToString(dt.Rows[0]["CONSG_LIST"]));
                HttpContext.Current.Response.Cookies.Add(conList);

                HttpCookie addToShow = new HttpCookie("ADD_TO_SHOW", Convert.ToString(dt.Rows[0]["ADD_TO_SHOW"]));
                HttpContext.Current.Response.Cookies.Add(addToShow);


                HttpCookie fmStock = new HttpCookie("FMSTOCK", Convert.ToString(dt.Rows[0]["FM_STOCK"]));
                HttpContext.Current.Response.Cookies.Add(fmStock);

            }

        }
    }

    #region Login
    /// <summary>
    /// A page method callable from script with session access. The returned string is serialized as
    /// a JSON string value, so the caller gets the DataQuery text unchanged inside the response
    /// wrapper.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static string GetStonesForPramotions()
    {
        return DataQuery.GetStoneListForPramotion();
    }
    /// <summary>
    /// Returns "ADMIN", "USER" or "BLOCKCLIENTS" on the three outcomes of a found, approved,
    /// unexpired account. Every other path returns a readable message instead, including the
    /// exception path.
    /// </summary>
    public string UserLogIn(string UserName, string Password, string UserType, string CRM_Token)
    {
        PribevioSqlDB sql1 = new PribevioSqlDB();
        try
        {

            // Calls the login stored procedure with three input parameters, each passed through
            // ValidString first.
            sql1.Prepare("SP_LOGIN_USER", CType.SP);

            sql1.AddCmdParameter("@EMAIL_ID", DType.VC, sql1.ValidString(UserName), ParaDirection.Input, isNull: false);
            sql1.AddCmdParameter("@PASSWORD", DType.VC, sql1.ValidString(Password), ParaDirection.Input, isNull: false);
            sql1.AddCmdParameter("@USER_TYPE", DType.VC, sql1.ValidString(UserType), ParaDirection.Input, isNull: false);

            DataSet ds1 = new DataSet();

            ds1 = sql1.ExecuteCommandDataSetReturn();
            // A null dataset or an empty first table is treated as a wrong user name or password.
            if (ds1 != null && ds1.Tables[0].Rows.Count > 0)
            {
                // Only a STATUS of "1" proceeds. Any other value is logged and reported as not
                // approved.
                if (Convert.ToString(ds1.Tables[0].Rows[0]["STATUS"]) == "1")
                {
                    // Expiry is checked before any session key or cookie is written. An expired
                    // account therefore leaves the session untouched and writes no log entry.
                    if (Utilities.StrToInt(ds1.Tables[0].Rows[0]["IS_EXPIRED"]) != 0)
                    {
                        return "Your Account has been Expired, Please Contact to Administrator.";
                    }
                    HttpContext.Current.Session.Add("USER_NAME", sql1.ValidString(Convert.ToString(ds1.Tables[0].Rows[0]["USER_NAME"])));
                    // USER_ID and USER_SEQ both come from the USER_ID column. Page_Load relies on
                    // USER_ID being present to decide whether to refresh rights.
                    HttpContext.Current.Session.Add("USER_ID", Utilities.StrToInt(ds1.Tables[0].Rows[0]["USER_ID"]));
                    HttpContext.Current.Session.Add("USER_SEQ", Utilities.StrToInt(ds1.Tables[0].Rows[0]["USER_ID"]));
                    HttpContext.Current.Session.Add("EMAIL_ID", ds1.Tables[0].Rows[0]["EMAIL_ID"]);
                    HttpContext.Current.Session.Add("MEMBER_TYPE", ds1.Tables[0].Rows[0]["MEMBER_TYPE"]);
                    HttpContext.Current.Session.Add("GROUP_ID", Utilities.StrToInt(ds1.Tables[0].Rows[0]["GROUP_ID"]));
                    HttpContext.Current.Session.Add("USER_TYPE", sql1.ValidString(Convert.ToString(ds1.Tables[0].Rows[0]["USER_TYPE"]).ToUpper()));
                    // The display name is lower-cased, then title-cased in the current UI culture,
                    // e.g. "MAIN OFFICE" becomes "Main Office". DISPLAY_NAME below keeps the raw
                    // text.
                    HttpContext.Current.Session.Add("DISP_NAME", CultureInfo.CurrentUICulture.TextInfo.ToTitleCase((sql1.ValidString(ds1.Tables[0].Rows[0]["DISPLAY_NAME"].ToString().ToLower()))));
                    HttpContext.Current.Session.Add("ACTIVATE_DATE", Convert.ToString(ds1.Tables[0].Rows[0]["ACTIVATE_DATE"]));
                    HttpContext.Current.Session.Add("DISPLAY_NAME", Convert.ToString(ds1.Tables[0].Rows[0]["DISPLAY_NAME"]));
                    HttpContext.Current.Session.Add("LAST_LOGIN_DATE", Convert.ToString(ds1.Tables[0].Rows[0]["LAST_LOGIN"]));
                    HttpContext.Current.Session.Add("COMPANY_NAME", Convert.ToString(ds1.Tables[0].Rows[0]["COMPANY_NAME"]));
                    HttpContext.Current.Session.Add("CONSG_LIST", Convert.ToString(ds1.Tables[0].Rows[0]["CONSG_LIST"]));
                    HttpContext.Current.Session.Add("PARTY_CODE", Convert.ToString(ds1.Tables[0].Rows[0]["PARTY_CODE"]));
                    // Salesman contact keys are written only when SALESMAN_NAME is non-empty.
                    // Otherwise values from an earlier login in the same session remain.
                    if (Convert.ToString(ds1.Tables[0].Rows[0]["SALESMAN_NAME"]) != "")
                    {
                        HttpContext.Current.Session.Add("SALESMAN_NAME", Convert.ToString(ds1.Tables[0].Rows[0]["SALESMAN_NAME"]));
                        HttpContext.Current.Session.Add("SALESMAN_MOBILE", Convert.ToString(ds1.Tables[0].Rows[0]["SALESMAN_MOBILE"]));
                        HttpContext.Current.Session.Add("SALESMAN_EMAIL", Convert.ToString(ds1.Tables[0].Rows[0]["SALESMAN_EMAIL"]));
                        HttpContext.Current.Session.Add("SKYPE_ID", Convert.ToString(ds1.Tables[0].Rows[0]["SKYPE_ID"]));
                    }
                    HttpContext.Current.Session.Add("VSTOCK_ALLOW", Convert.ToString(ds1.Tables[0].Rows[0]["VSTOCK_ALLOW"]));

                    HttpContext.Current.Session.Add("FTP_STOCK_ALLOW", Convert.ToString(ds1.Tables[0].Rows[0]["FTP_STOCK_ALLOW"]));

                    HttpContext.Current.Session.Add("QAPPROVE_ALLOW", Convert.ToString(ds1.Tables[0].Rows[0]["QAPPROVE_ALLOW"]));

                    HttpContext.Current.Session.Add("FINAL_DISC", Convert.ToString(ds1.Tables[0].Rows[0]["FINAL_DISC"]));

                    HttpContext.Current.Session.Add("FM_STOCK", Convert.ToInt64(ds1.Tables[0].Rows[0]["FM_STOCK"]));

                    HttpCookie cname = new HttpCookie("COMPANY_NAME", Convert.ToString(ds1.Tables[0].Rows[0]["COMPANY_NAME"]));
                    HttpContext.Current.Response.Cookies.Add(cname);

                    HttpCookie email = new HttpCookie("EMAIL_ID", Convert.ToString(ds1.Tables[0].Rows[0]["EMAIL_ID"]));
                    HttpContext.Current.Response.Cookies.Add(email);

                    HttpCookie mobil = new HttpCookie("MOBILE_NO", Convert.ToString(ds1.Tables[0].Rows[0]["MOBILE_NO"]));
                    HttpContext.Current.Response.Cookies.Add(mobil);

                    HttpCookie quoteAllow = new HttpCookie("QUOT_ALLOW", Convert.ToString(ds1.Tables[0].Rows[0]["QUOT_ALLOW"]));
                    HttpContext.Current.Response.Cookies.Add(quoteAllow);

                    HttpCookie buyAllow = new HttpCookie("BUY_ALLOW", Convert.ToString(ds1.Tables[0].Rows[0]["BUY_ALLOW"]));
                    HttpContext.Current.Response.Cookies.Add(buyAllow);

                    HttpCookie userTyp = new HttpCookie("USER_TYPE", Convert.ToString(ds1.Tables[0].Rows[0]["USER_TYPE"]));
                    HttpContext.Current.Response.Cookies.Add(userTyp);

                  
                    HttpCookie showToUser = new HttpCookie("SHOW_TO_USER", Convert.ToString(ds1.Tables[0].Rows[0]["SHOW_TO_USER"]));
                    HttpContext.Current.Response.Cookies.Add(showToUser);
                  
                    HttpContext.Current.Session.Add("SHOW_TO_USER", Convert.ToString(ds1.Tables[0].Rows[0]["SHOW_TO_USER"]));
                    HttpCookie partyCode = new HttpCookie("PARTY_CODE", Convert.ToString(ds1.Tables[0].Rows[0]["PARTY_CODE"]));
                    HttpContext.Current.Response.Cookies.Add(partyCode);

                    HttpCookie conList = new HttpCookie("CONSG_LIST", Convert.ToString(ds1.Tables[0].Rows[0]["CONSG_LIST"]));
                    HttpContext.Current.Response.Cookies.Add(conList);

                    HttpCookie addToShow = new HttpCookie("ADD_TO_SHOW", Convert.ToString(ds1.Tables[0].Rows[0]["ADD_TO_SHOW"]));
                    HttpContext.Current.Response.Cookies.Add(addToShow);

                    // The SessionIds cookie carries the raw USER_ID value.
                    HttpCookie sessionId = new HttpCookie("SessionIds", Convert.ToString(ds1.Tables[0].Rows[0]["USER_ID"]));
                    HttpContext.Current.Response.Cookies.Add(sessionId);


                    HttpCookie sessionFD = new HttpCookie("SessionFD", Convert.ToString(ds1.Tables[0].Rows[0]["FINAL_DISC"]));
                    HttpContext.Current.Response.Cookies.Add(sessionFD);


                    HttpCookie fmStock = new HttpCookie("FMSTOCK", Convert.ToString(ds1.Tables[0].Rows[0]["FM_STOCK"]));
                    HttpContext.Current.Response.Cookies.Add(fmStock);

                    // A non-persistent forms authentication cookie is issued under the USER_NAME
                    // column.
                    FormsAuthentication.SetAuthCookie(ds1.Tables[0].Rows[0]["USER_NAME"].ToString(), false);

                    UserLogInfo User_Info = new UserLogInfo();

                    User_Info.USER_ID = Convert.ToInt64(ds1.Tables[0].Rows[0]["USER_ID"]);
                    User_Info.IS_MAIL = false;
                    User_Info.LOG_DETAIL = "Login to CRM Rallerex Diamonds Website.";
                    User_Info.ACTION_TYPE = "Login";
                    // Order matters here. User_Log_CRM returns the log id, which is stored as
                    // LOG_ID and then read back as TOKEN_NO. So it must run before USER_LOG_INFO
                    // and before the LOG_ID read below.
                    HttpContext.Current.Session.Add("LOG_ID", User_Info.User_Log_CRM(0, "WEBSITE", CRM_Token));
                    HttpContext.Current.Session.Add("CRM_TOKEN", CRM_Token);
                    User_Info.TOKEN_NO = HttpContext.Current.Session["LOG_ID"].ToString();
                    User_Info.CRM_TOKEN = CRM_Token;
                    User_Info.USER_LOG_INFO(User_Info);

                    string holdDur = string.Empty;
                    // Same "00" default for an empty hold duration as in Page_Load.
                    if (Convert.ToString(ds1.Tables[0].Rows[0]["HOLD_DURATION"]) != "")
                    {
                        holdDur = Convert.ToString(ds1.Tables[0].Rows[0]["HOLD_DURATION"]);
                    }
                    else
                    {
                        holdDur = "00";
                    }
                    HttpCookie holdTime = new HttpCookie("HOLD", holdDur);
                    HttpContext.Current.Response.Cookies.Add(holdTime);

                    // The EmailStockPopup cookie is written only when the flag equals 1. Otherwise
                    // no cookie is sent, and a value the browser already holds is left alone.
                    if (Utilities.StrToInt(ds1.Tables[0].Rows[0]["ALLOW_EMAIL_POPUP"]) == 1)
                    {
                        HttpCookie emailPopUp = new HttpCookie("EmailStockPopup", "Y");
                        HttpContext.Current.Response.Cookies.Add(emailPopUp);
                    }

                    // Session USER_TYPE was upper-cased when stored, so the comparisons here use
                    // upper-case values after trimming.
                    if (Convert.ToString(HttpContext.Current.Session["USER_TYPE"]).Trim() == "VISITOR")
                    {
                        HttpContext.Current.Session["VISITOR_ID"] = Utilities.StrToInt(ds1.Tables[0].Rows[0]["USER_ID"]);
                        //add login cookie   
                        HttpCookie aCookie = HttpContext.Current.Request.Cookies.Get("Visitor");
                        if (aCookie == null)
                        {
                            aCookie = new HttpCookie("Visitor");
                        }
                        aCookie.Value = Convert.ToString(HttpContext.Current.Session["DISP_NAME"]);
                        // Reuses the incoming Visitor cookie if there is one and gives it the
                        // display name, expiring four hours from now.
                        aCookie.Expires = DateTime.Now.AddHours(4);
                        HttpContext.Current.Response.Cookies.Add(aCookie);
                    }
                    else
                    {
                        // Non-visitors have any VISITOR_ID from an earlier login in this session
                        // cleared.
                        HttpContext.Current.Session["VISITOR_ID"] = null;
                    }
                    // Admin types are checked first, so the client-blocking setting never affects
                    // them.
                    if (Convert.ToString(HttpContext.Current.Session["USER_TYPE"]).Trim() == "ADMIN" || Convert.ToString(HttpContext.Current.Session["USER_TYPE"]).Trim() == "SUPER_ADMIN")
                    {
                        return "ADMIN";
                    }
                    else if (ConfigurationManager.AppSettings["IS_BLOCK_CLIENTS"] == "Y" && Convert.ToString(ds1.Tables[0].Rows[0]["USER_TYPE"]).ToUpper() == "CUSTOMER")
                    {
                        // When IS_BLOCK_CLIENTS is "Y", customers are signed out right after a
                        // full login. Clear empties the session at once, Abandon ends it when the
                        // request finishes, and SignOut removes the authentication cookie. The log
                        // entries and the other cookies added above are still sent.
                        HttpContext.Current.Session.Abandon();
                        HttpContext.Current.Session.Clear();
                        FormsAuthentication.SignOut();
                        return "BLOCKCLIENTS";
                    }
                    else
                    {
                        return "USER";
                    }
                }
                else
                {
                    // The not-approved attempt is logged with USER_ID 0 and TOKEN_NO "0", since no
                    // account is accepted.
                    UserLogInfo User_Info = new UserLogInfo();
                    User_Info.USER_ID = 0;
                    User_Info.IS_MAIL = false;
                    User_Info.LOG_DETAIL = "Not Approved User.";
                    User_Info.ACTION_TYPE = "Login";
                    User_Info.TOKEN_NO = "0";
                    User_Info.USER_LOG_INFO(User_Info);

                    return "To Login, You Required Permission from Admin.";
                }
            }
            else
            {
                UserLogInfo User_Info = new UserLogInfo();
                User_Info.USER_ID = 0;
                User_Info.IS_MAIL = false;
                // The failure log records the submitted user name so the attempt can be traced.
                User_Info.LOG_DETAIL = "Invalid Email ID or Password For User Name :" + UserName;
                User_Info.ACTION_TYPE = "Login";
                User_Info.TOKEN_NO = "0";
                User_Info.USER_LOG_INFO(User_Info);
                return "Invalid Email ID or Password...!";
            }
        }
        catch (Exception ex)
        {
            // The exception is recorded and its message is returned as the result, so callers see
            // it in place of one of the status codes.
            ExceptionHelper.AddException(ex);
            return ex.Message.ToString();
        }
    }
    #endregion
}
