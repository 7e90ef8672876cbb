/*
 * Serves the public landing page: on first load it selects the language entry, sends mobile
 * browsers to a separate site unless the query string carries m, and forwards visitors who already
 * have a role in session to the admin or user area. Sign-in happens through the static page method
 * UserLogIn, called from script with a JSON response. It runs the login procedure, copies the
 * returned user row into session state and cookies, writes a login log entry, and answers with a
 * short code or a message for the client to show. The session USER_TYPE that UserLogIn stores is
 * what Page_Load reads on later visits to decide the redirect. Changing the language drop-down
 * stores the choice in a cookie and runs the page again under that culture.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Configuration;
using System.Data;
using System.Web.Security;
using System.Data.SqlClient;
using System.Net.Mail;
using System.Web.Services;
using System.Web.Script.Services;
using System.Web.UI.HtmlControls;
using System.IO;
using System.Globalization;
using MainWebsite;
using MainWebsite.Entity;
using System.Threading;
using System.IO.Compression;

public partial class index : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs only on the first request, so postbacks such as the language change skip the mobile
        // and role redirects.
        if (!IsPostBack)
        {
            // Selects the drop-down entry whose value equals the current culture name, e.g. en-US.
            ddlLanguage.SelectedValue = System.Threading.Thread.CurrentThread.CurrentCulture.Name;

            // Adding m to the query string, with any value, keeps mobile browsers on this page.
            if (Request.QueryString["m"] == null)
            {
                if (Request.Browser["IsMobileDevice"] == "true")
                {
                    // Response.Redirect with one argument ends the response, so the role checks
                    // below never run for a redirected mobile browser.
                    Response.Redirect("http://m.rallerexdiamonds.example");
                }
            }

            // Convert.ToString turns a missing session value into an empty string, so anonymous
            // visitors fall through both branches and see the page. Roles are compared in upper
            // case because UserLogIn stores them upper-cased.
            if (Convert.ToString(HttpContext.Current.Session["USER_TYPE"]).Trim() == "ADMIN" || Convert.ToString(HttpContext.Current.Session["USER_TYPE"]).Trim() == "SUPER_ADMIN")
            {
                Response.Redirect("~/Admin/AdminHome.aspx");
            }
            else if (Convert.ToString(HttpContext.Current.Session["USER_TYPE"]).Trim() == "CUSTOMER" || Convert.ToString(HttpContext.Current.Session["USER_TYPE"]).Trim() == "SALESMAN")
            {
                Response.Redirect("~/User/dashboard.aspx");
            }
        }
    }

    public void GetSlider()
    {
    }

    /// <summary>
    /// Marks every attempt as authenticated without looking at the supplied credentials.
    /// </summary>
    protected static void Login1_Authenticate(object sender, AuthenticateEventArgs e)
    {
        e.Authenticated = true;
    }

    /// <summary>
    /// EnableSession lets this static method reach HttpContext.Current.Session. On success it
    /// returns ADMIN, USER or BLOCKCLIENTS; every other outcome returns a message meant for
    /// display.
    /// </summary>
    [WebMethod(EnableSession = true), ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static string UserLogIn(string UserName, string Password, string UserType)
    {
        PribevioSqlDB dbFo = new PribevioSqlDB();

        try
        {
            // Each argument goes through ValidString before being passed to the stored procedure.
            dbFo.Prepare("SP_LOGIN_USER");
            dbFo.AddCmdParameter("@EMAIL_ID", DType.VarChar, dbFo.ValidString(UserName), ParaDirection.Input);
            dbFo.AddCmdParameter("@PASSWORD", DType.VarChar, dbFo.ValidString(Password), ParaDirection.Input);
            dbFo.AddCmdParameter("@USER_TYPE", DType.VarChar, dbFo.ValidString(UserType), ParaDirection.Input);

            DataSet dsUser = new DataSet();
            dsUser = dbFo.ExecuteCommandDataSetReturn();

            // Only the first row of the first table is used; a result with no tables throws, and
            // the catch block reports it.
            if (dsUser != null && dsUser.Tables[0].Rows.Count > 0)
            {
                // STATUS must be the text 1; any other value, including null, counts as not
                // approved.
                if (Convert.ToString(dsUser.Tables[0].Rows[0]["STATUS"]) == "1")
                {
                    // Any non-zero IS_EXPIRED stops the login before session or cookies are
                    // touched.
                    if (Utilities.StrToInt(dsUser.Tables[0].Rows[0]["IS_EXPIRED"]) != 0)
                    {
                        return "Your Account has been Expired, Please Contact to Administrator.";
                    }
                    
                    // Session.Add replaces an existing key, so signing in again within the same
                    // session overwrites the earlier values.
                    HttpContext.Current.Session.Add("USER_NAME", dbFo.ValidString(Convert.ToString(dsUser.Tables[0].Rows[0]["USER_NAME"])));
                    HttpContext.Current.Session.Add("USER_ID", Utilities.StrToInt(dsUser.Tables[0].Rows[0]["USER_ID"]));
                    // USER_SEQ holds the same id as USER_ID.
                    HttpContext.Current.Session.Add("USER_SEQ", Utilities.StrToInt(dsUser.Tables[0].Rows[0]["USER_ID"]));
                    HttpContext.Current.Session.Add("EMAIL_ID", dsUser.Tables[0].Rows[0]["EMAIL_ID"]);
                    HttpContext.Current.Session.Add("MEMBER_TYPE", dsUser.Tables[0].Rows[0]["MEMBER_TYPE"]);
                    HttpContext.Current.Session.Add("GROUP_ID", Utilities.StrToInt(dsUser.Tables[0].Rows[0]["GROUP_ID"]));
                    // Stored upper-cased, because Page_Load and the checks at the end of this
                    // method compare against upper-case role names.
                    HttpContext.Current.Session.Add("USER_TYPE", dbFo.ValidString(Convert.ToString(dsUser.Tables[0].Rows[0]["USER_TYPE"]).ToUpper()));
                    // The display name is lowered and then title-cased with the UI culture, e.g.
                    // GOLD TRADERS becomes Gold Traders.
                    HttpContext.Current.Session.Add("DISP_NAME", CultureInfo.CurrentUICulture.TextInfo.ToTitleCase(dbFo.ValidString(dsUser.Tables[0].Rows[0]["DISPLAY_NAME"].ToString().ToLower())));
                    HttpContext.Current.Session.Add("ACTIVATE_DATE", Convert.ToString(dsUser.Tables[0].Rows[0]["ACTIVATE_DATE"]));
                    HttpContext.Current.Session.Add("DISPLAY_NAME", Convert.ToString(dsUser.Tables[0].Rows[0]["DISPLAY_NAME"]));
                    HttpContext.Current.Session.Add("LAST_LOGIN_DATE", Convert.ToString(dsUser.Tables[0].Rows[0]["LAST_LOGIN"]));
                    HttpContext.Current.Session.Add("COMPANY_NAME", Convert.ToString(dsUser.Tables[0].Rows[0]["COMPANY_NAME"]));
                    HttpContext.Current.Session.Add("CONSG_LIST", Convert.ToString(dsUser.Tables[0].Rows[0]["CONSG_LIST"]));
                    HttpContext.Current.Session.Add("PARTY_CODE", Convert.ToString(dsUser.Tables[0].Rows[0]["PARTY_CODE"]));
                    
                    /*START: For Salesman details show hide */
                    if (Convert.ToString(dsUser.Tables[0].Rows[0]["SALESMAN_NAME"]) != "")
                    {
                        // The salesman keys are written only when SALESMAN_NAME is non-empty, so
                        // pages that read them must allow them to be absent.
                        HttpContext.Current.Session.Add("SALESMAN_NAME", Convert.ToString(dsUser.Tables[0].Rows[0]["SALESMAN_NAME"]));
                        HttpContext.Current.Session.Add("SALESMAN_MOBILE", Convert.ToString(dsUser.Tables[0].Rows[0]["SALESMAN_MOBILE"]));
                        HttpContext.Current.Session.Add("SALESMAN_EMAIL", Convert.ToString(dsUser.Tables[0].Rows[0]["SALESMAN_EMAIL"]));
                        HttpContext.Current.Session.Add("SKYPE_ID", Convert.ToString(dsUser.Tables[0].Rows[0]["SKYPE_ID"]));
                    }
                    /*END*/
                    HttpContext.Current.Session.Add("VSTOCK_ALLOW",Convert.ToString(dsUser.Tables[0].Rows[0]["VSTOCK_ALLOW"]));
                    HttpContext.Current.Session.Add("FTP_STOCK_ALLOW", Convert.ToString(dsUser.Tables[0].Rows[0]["FTP_STOCK_ALLOW"]));
                    HttpContext.Current.Session.Add("QAPPROVE_ALLOW",Convert.ToString(dsUser.Tables[0].Rows[0]["QAPPROVE_ALLOW"]));

                        HttpContext.Current.Session.Add("FINAL_DISC", Convert.ToString(dsUser.Tables[0].Rows[0]["FINAL_DISC"]));

                    // Convert.ToInt64 throws on a null or non-numeric FM_STOCK, which ends the
                    // login through the catch block after the session values above have already
                    // been written.
                    HttpContext.Current.Session.Add("FM_STOCK", Convert.ToInt64(dsUser.Tables[0].Rows[0]["FM_STOCK"]));

                    // None of these cookies set Expires, so browsers drop them when they close.
                    // Several of them repeat values that are also held in session.
                    HttpCookie cookid4 = new HttpCookie("COMPANY_NAME", Convert.ToString(dsUser.Tables[0].Rows[0]["COMPANY_NAME"]));
                    HttpContext.Current.Response.Cookies.Add(cookid4);

                    HttpCookie cookid1 = new HttpCookie("EMAIL_ID", Convert.ToString(dsUser.Tables[0].Rows[0]["EMAIL_ID"]));
                    HttpContext.Current.Response.Cookies.Add(cookid1);

                    HttpCookie cookid41 = new HttpCookie("MOBILE_NO", Convert.ToString(dsUser.Tables[0].Rows[0]["MOBILE_NO"]));
                    HttpContext.Current.Response.Cookies.Add(cookid41);

                    HttpCookie cookid2 = new HttpCookie("QUOT_ALLOW", Convert.ToString(dsUser.Tables[0].Rows[0]["QUOT_ALLOW"]));
                    HttpContext.Current.Response.Cookies.Add(cookid2);

                    HttpCookie cookid3 = new HttpCookie("BUY_ALLOW", Convert.ToString(dsUser.Tables[0].Rows[0]["BUY_ALLOW"]));
                    HttpContext.Current.Response.Cookies.Add(cookid3);

                    HttpCookie cookid5 = new HttpCookie("USER_TYPE", Convert.ToString(dsUser.Tables[0].Rows[0]["USER_TYPE"]));
                    HttpContext.Current.Response.Cookies.Add(cookid5);

                    HttpCookie cookid6 = new HttpCookie("SHOW_TO_USER", Convert.ToString(dsUser.Tables[0].Rows[0]["SHOW_TO_USER"]));
                    HttpContext.Current.Response.Cookies.Add(cookid6);
                    HttpContext.Current.Session.Add("SHOW_TO_USER", Convert.ToString(dsUser.Tables[0].Rows[0]["SHOW_TO_USER"]));

                    HttpCookie cookie7 = new HttpCookie("PARTY_CODE", Convert.ToString(dsUser.Tables[0].Rows[0]["PARTY_CODE"]));
                    HttpContext.Current.Response.Cookies.Add(cookie7);

                    HttpCookie cookie8 = new HttpCookie("CONSG_LIST", Convert.ToString(dsUser.Tables[0].Rows[0]["CONSG_LIST"]));
                    HttpContext.Current.Response.Cookies.Add(cookie8);

                    HttpCookie cookie9 = new HttpCookie("ADD_TO_SHOW", Convert.ToString(dsUser.Tables[0].Rows[0]["ADD_TO_SHOW"]));
                    HttpContext.Current.Response.Cookies.Add(cookie9);

                    // SessionIds carries the user id.
                    HttpCookie cookie10 = new HttpCookie("SessionIds", Convert.ToString(dsUser.Tables[0].Rows[0]["USER_ID"]));
                    HttpContext.Current.Response.Cookies.Add(cookie10);

                    // SessionFD carries the FINAL_DISC value.
                    HttpCookie cookie11 = new HttpCookie("SessionFD", Convert.ToString(dsUser.Tables[0].Rows[0]["FINAL_DISC"]));
                    HttpContext.Current.Response.Cookies.Add(cookie11);

                    HttpCookie cookie12 = new HttpCookie("FMSTOCK", Convert.ToString(dsUser.Tables[0].Rows[0]["FM_STOCK"]));
                    HttpContext.Current.Response.Cookies.Add(cookie12);

                    // Issues a non-persistent forms authentication ticket named after USER_NAME.
                    FormsAuthentication.SetAuthCookie(dsUser.Tables[0].Rows[0]["USER_NAME"].ToString(), false);

                    UserLogInfo UsrLog = new UserLogInfo();
                    UsrLog.USER_ID = Convert.ToInt64(dsUser.Tables[0].Rows[0]["USER_ID"]);
                    UsrLog.IS_MAIL = false;
                    UsrLog.LOG_DETAIL = "Login to Rallerex Diamonds Website.";
                    UsrLog.ACTION_TYPE = "Login";

                    // User_Log returns the log id, which is kept in session as LOG_ID and reused
                    // as TOKEN_NO for the detailed entry that USER_LOG_INFO writes.
                    HttpContext.Current.Session.Add("LOG_ID", UsrLog.User_Log(0, "WEBSITE"));
                    UsrLog.TOKEN_NO = HttpContext.Current.Session["LOG_ID"].ToString();
                    UsrLog.USER_LOG_INFO(UsrLog);

                    string Hold = string.Empty;
                    // An empty or null HOLD_DURATION falls back to 00.
                    if (Convert.ToString(dsUser.Tables[0].Rows[0]["HOLD_DURATION"]) != "")
                    {
                        Hold = Convert.ToString(dsUser.Tables[0].Rows[0]["HOLD_DURATION"]);
                    }
                    else
                    {
                        Hold = "00";
                    }
                    HttpCookie cookieHold = new HttpCookie("HOLD", Hold);
                    HttpContext.Current.Response.Cookies.Add(cookieHold);

                    //To Set Cookies for Allow To Email POPUP  (For Password Confirmation)
                    if (Utilities.StrToInt(dsUser.Tables[0].Rows[0]["ALLOW_EMAIL_POPUP"]) == 1)
                    {
                        // Written only when ALLOW_EMAIL_POPUP is 1; in every other case this
                        // method sends no EmailStockPopup cookie.
                        HttpCookie cInfo2 = new HttpCookie("EmailStockPopup", "Y");
                        HttpContext.Current.Response.Cookies.Add(cInfo2);
                    }

                    // Reads the upper-cased role that was just stored in session.
                    if (Convert.ToString(HttpContext.Current.Session["USER_TYPE"]).Trim() == "VISITOR")
                    {
                        HttpContext.Current.Session["VISITOR_ID"] = Utilities.StrToInt(dsUser.Tables[0].Rows[0]["USER_ID"]);

                        // Reuses the incoming Visitor cookie if there is one, then replaces its
                        // value and expiry. Adding it to the response sends it back with a
                        // lifetime of four hours from now.
                        HttpCookie vcookie = HttpContext.Current.Request.Cookies.Get("Visitor");

                        if (vcookie == null)
                            vcookie = new HttpCookie("Visitor");

                        vcookie.Value = Convert.ToString(HttpContext.Current.Session["DISP_NAME"]);
                        vcookie.Expires = DateTime.Now.AddHours(4);
                        HttpContext.Current.Response.Cookies.Add(vcookie);
                    }
                    else
                    {
                        // Non-visitor logins clear any VISITOR_ID left by an earlier visitor login
                        // in the same session.
                        HttpContext.Current.Session["VISITOR_ID"] = null;
                    }

                    // Admins return before the block check, so IS_BLOCK_CLIENTS only ever affects
                    // customer logins.
                    if (Convert.ToString(HttpContext.Current.Session["USER_TYPE"]).Trim() == "ADMIN" || Convert.ToString(HttpContext.Current.Session["USER_TYPE"]).Trim() == "SUPER_ADMIN")
                    {
                        return "ADMIN";
                    }
                    else if (Convert.ToString(ConfigurationManager.AppSettings["IS_BLOCK_CLIENTS"]) == "Y" && Convert.ToString(dsUser.Tables[0].Rows[0]["USER_TYPE"]).ToUpper() == "CUSTOMER")
                    {
                        // When the setting is Y, the customer is signed out again: the session is
                        // abandoned and cleared and the forms ticket is removed. The cookies added
                        // above are still sent with this response.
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
                    // Not-approved attempts are logged with user id 0 and token 0, because no log
                    // id exists yet.
                    UserLogInfo UsrLog = new UserLogInfo();
                    UsrLog.USER_ID = 0;
                    UsrLog.IS_MAIL = false;
                    UsrLog.LOG_DETAIL = "Not Approved User.";
                    UsrLog.ACTION_TYPE = "Login";
                    UsrLog.TOKEN_NO = "0";
                    UsrLog.USER_LOG_INFO(UsrLog);

                    return "To Login, You Required Permission from Admin.";
                }
            }
            else
            {
                UserLogInfo UsrLog = new UserLogInfo();
                UsrLog.USER_ID = 0;
                UsrLog.IS_MAIL = false;
                // The supplied user name is included in the log detail so that failed attempts can
                // be traced.
                UsrLog.LOG_DETAIL = "Invalid Email ID or Password For User Name :" + UserName;
                UsrLog.ACTION_TYPE = "Login";
                UsrLog.TOKEN_NO = "0";
                UsrLog.USER_LOG_INFO(UsrLog);
                return "Invalid Email ID or Password...!";
            }
        }
        catch (Exception ex)
        {
            // The exception is recorded, and its message is returned to the caller as the response
            // string.
            MainWebsite.WebLib.ExceptionHelper.AddException(ex);
            return ex.Message;
        }
    }
    [WebMethod(EnableSession = true), ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static string ForgetPassword(string EMAIL_ID)
    {
        // Returns the result string from ForgetPasswordMail unchanged.
        return MainWebsite.Page_Class.MailContext.ForgetPasswordMail(EMAIL_ID);
    }

    [WebMethod(EnableSession = true), ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static string MediaPopup()
    {
        PribevioSqlDB dbFo = new PribevioSqlDB();
        // Returns the HTML that FillMediaPopup builds, passed straight to the caller.
        string mediaHtml = dbFo.FillMediaPopup("p");
        return mediaHtml;
    }

    protected void ddlLanguage_SelectedIndexChanged(object sender, EventArgs e)
    {
        // The CultureInfo cookie has no Expires, so it lasts only for the browser session.
        HttpCookie cookie = new HttpCookie("CultureInfo");
        cookie.Value = ddlLanguage.SelectedValue;
        Response.Cookies.Add(cookie);

        // new CultureInfo throws for an unknown name, so every drop-down value must be a valid
        // culture name.
        Thread.CurrentThread.CurrentCulture = new CultureInfo(ddlLanguage.SelectedValue);
        Thread.CurrentThread.CurrentUICulture = new CultureInfo(ddlLanguage.SelectedValue);

        // Server.Transfer runs the page again within this request, on the thread whose culture was
        // just changed, so it renders in the new language. It also ends execution of this handler.
        Server.Transfer(Page.Request.Path);
    }
}
