/*
 * Restricts every page using this admin master to signed-in admin or super-admin users; any other
 * session is abandoned and sent to the login page. For allowed users it shows the latest stone
 * upload time and a welcome name. The sign link signs in or out depending on its current text.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;

using MainWebsite;

public partial class Admin_adminmaster : System.Web.UI.MasterPage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Redirect ends the request here, so the user-type reads below never run on a null session
        // value.
        if (Session["USER_ID"] == null || Session["USER_TYPE"] == null)
        {           
            lnkSignIn.Text = "Sign In";
            lblWelcome.Text = string.Empty;
            Session.Abandon();
            Session.Clear();
            Response.Redirect("~/Login.aspx");
        }

        if (!IsPostBack)
        {
            if (Session["USER_TYPE"].ToString().ToUpper() == "ADMIN" || Session["USER_TYPE"].ToString().Trim() == "SUPER_ADMIN")
            {
                PribevioSqlDB objDB = new PribevioSqlDB();
              

                // Styles 105 and 108 give dd-mm-yyyy and hh:mi:ss, and the newest upload is listed
                // first.
                string logCnt = Convert.ToString(objDB.ExecuteMyScalar("SELECT CONVERT(VARCHAR(10), UPLOAD_DATE,105)+' '+CONVERT(VARCHAR(10), UPLOAD_DATE,108) FROM UPLOAD_HISTORY WHERE TYPE='WEBPILOT' ORDER BY UPLOAD_DATE DESC"));
                if (logCnt != null && logCnt != "")
                {
                    lblStoneUpload.Text = " Last Stone Uploaded On : " + logCnt;
                }
                lnkSignIn.Text = "Sign Out";
                lblWelcome.Text = "Welcome : " + Session["DISP_NAME"].ToString()+" | ";
            }
            // "ADMIN" is matched in any case, but "SUPER_ADMIN" only after trimming and in exact
            // case.
            if (Session["USER_TYPE"].ToString().ToUpper() != "ADMIN" && Session["USER_TYPE"].ToString().Trim() != "SUPER_ADMIN")
            {
                Session.Abandon();
                Session.Clear();
                Response.Redirect("~/Login.aspx");
            }
        }
    }

    protected void lnkSignIn_Click(object sender, EventArgs e)
    {
        // Page_Load sets this text, so it tells whether the user is signed in.
        if (lnkSignIn.Text.ToUpper() == "SIGN IN")
        {
            Response.Redirect("~/Login.aspx");
            return;
        }
        else
        {
            string[] myCookies = Request.Cookies.AllKeys;
            foreach (string cookie in myCookies)
            {
                // The remembered login cookies for this host and "AddonsMessage" are kept. Every
                // other cookie is given a past expiry so the browser drops it.
                if (cookie != "AddonsMessage" && cookie != System.Web.HttpContext.Current.Request.Url.Host + "username" &&
                    cookie != System.Web.HttpContext.Current.Request.Url.Host + "password" && cookie != System.Web.HttpContext.Current.Request.Url.Host + "remember")
                {
                    Response.Cookies[cookie].Expires = DateTime.Now.AddDays(-1);
                }
            }
            Session.Abandon();
            Response.Redirect("~/Index.aspx");          
        }
    }
}
