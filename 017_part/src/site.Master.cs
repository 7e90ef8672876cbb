/*
 * Master page logic that shows the signed-in user's account details, switches the UI language and
 * handles the sign-in/sign-out link. Page_Load fills the account block from session values on the
 * first request. The language list stores the chosen culture in a cookie and re-runs the request,
 * and the link either redirects to login or expires cookies.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

public class site : MasterPage
{
    protected ContentPlaceHolder head;
    protected DropDownList ddlLanguage;
    protected HtmlAnchor lblWelcome;
    protected HtmlGenericControl lblActdate;
    protected HtmlGenericControl lblLastLogin;
    protected LinkButton lnkSignIn;
    protected HtmlGenericControl acDetail;
    protected ContentPlaceHolder ContentPlaceHolder1;
    protected HtmlForm form1;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // The block is filled only on a non-postback request, and only when USER_ID and
            // USER_TYPE are both set and the type is not VISITOR.
            if (Session["USER_ID"] != null && Session["USER_TYPE"] != null && Convert.ToString(Session["USER_TYPE"]) != "VISITOR")
            {
                BindUserInfo();
                acDetail.Visible = true;
            }
        }
    }
    private void BindUserInfo()
    {
        if (Session["USER_ID"] != null)
        {
            // Only the display name is HTML-encoded here, because InnerHtml renders it as markup;
            // a name of exactly "Visitor" is shown as "Guest". The other labels use InnerText,
            // which encodes on output.
            lblWelcome.InnerHtml = GetGlobalResourceObject("multilanguage", "Welcome") + "," + (Convert.ToString(Session["DISPLAY_NAME"]) == "Visitor" ? "Guest" : HttpUtility.HtmlEncode(Convert.ToString(Session["DISPLAY_NAME"])));
            lblActdate.InnerText = GetGlobalResourceObject("multilanguage", "ActivationDate") + ": " + Convert.ToString(Session["ACTIVATE_DATE"]);
            lnkSignIn.Text = string.Concat(GetGlobalResourceObject("multilanguage", "SignOut"));
            lblLastLogin.InnerText = (GetGlobalResourceObject("multilanguage", "LastLogin")) + "  : " + Convert.ToString(Session["LAST_LOGIN_DATE"]);

        }
    }

    protected void ddlLanguage_SelectedIndexChanged(object sender, EventArgs e)
    {
        HttpCookie cook = new HttpCookie("CultureInfo");
        cook.Value = ddlLanguage.SelectedValue;
        Response.Cookies.Add(cook);

        // Both cultures are set before the transfer so resource lookups on the re-run page use the
        // new language. A value that is not a valid culture name throws here.
        System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(ddlLanguage.SelectedValue);
        System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(ddlLanguage.SelectedValue);

        Server.Transfer(Request.Path); 
    }
    protected void lnkSignIn_Click(object sender, EventArgs e)
    { 
        try
        {
            // The text is upper-cased before comparing with "SIGN IN", so any casing of it
            // redirects. Any other text, including the SignOut resource text, takes the sign-out
            // path.
            if (lnkSignIn.Text.ToUpper() == "SIGN IN")
            {
                Response.Redirect("~/Login.aspx");
            }
            else
            {
                string[] cookieNames = Request.Cookies.AllKeys;
                foreach (string cookieName in cookieNames)
                {
                    // Setting expiry a day in the past makes the browser drop the cookie.
                    // AddonsMessage and names containing username, password or remember are kept,
                    // and any exception in the handler is discarded by the empty catch.
                    if (cookieName != "AddonsMessage" && !cookieName.Contains("username") && !cookieName.Contains("password") && !cookieName.Contains("remember"))
                    {
                        Response.Cookies[cookieName].Expires = DateTime.Now.AddDays(-1);
                    }
                }
            }
        }
        catch
        {

        }
    }
}
