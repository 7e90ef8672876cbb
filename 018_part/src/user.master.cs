/*
 * Master page for signed-in user pages: on first load it sends requests without a USER_ID in
 * session back to the index page, and sends admin user types to the admin home. For everyone else
 * it fills the header and shows menu items based on the user ID, the user type and session flags.
 * BindUserInfo reads values stored in session at login and a bank-rate stored procedure. The
 * sign-in link either goes to the login page or logs the user out. Logging out expires most
 * cookies, stamps a logout time on the user's latest website log row and ends the session. The
 * language dropdown stores the chosen culture in a cookie and re-runs the current path through
 * Server.Transfer.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using MainWebsite;
using System.Data.Sql;
using System.Web.Security;
using System.Threading;
using System.Globalization;
using MainWebsite.DataClass;

public partial class User_user : System.Web.UI.MasterPage
{
    DataTable contactdata = new DataTable();
    /// <summary>
    /// Database helper shared by the visitor lookup in BindUserInfo.
    /// </summary>
    PribevioSqlDB objDB = new PribevioSqlDB();
    protected void Page_Load(object sender, System.EventArgs e)
    {
        // BindUserInfo is only reached when USER_ID is set, so its visitor branch runs only for
        // USER_ID "15".
        if (Session["USER_ID"] == null)
        {
            lnkSignIn.Text = "Sign Out";
            // Redirect ends the response, so none of the code below runs for a lost session.
            Session.Abandon();
            Session.Clear();
            Response.Redirect("~/index.aspx");
        }
        else
        {
            if (!IsPostBack)
            {
                // The header is bound before the admin check, so admins also pay for BindUserInfo
                // before being redirected.
                BindUserInfo();
                if (Session["USER_ID"] != null && Session["USER_TYPE"] != null)
                {
                    // "ADMIN" is matched in any letter case, but "SUPER_ADMIN" only in upper case
                    // after trimming spaces.
                    if (Session["USER_TYPE"].ToString().ToUpper() == "ADMIN" || Session["USER_TYPE"].ToString().Trim() == "SUPER_ADMIN")
                    {
                        Response.Redirect("~/Admin/AdminHome.aspx");
                    }
                }
            }
        }

    }
    private void BindUserInfo()
    {
        // USER_ID "15" is excluded here and falls through to the visitor branch below.
        if (Session["USER_ID"] != null && Convert.ToString(Session["USER_ID"])!="15")
        {
            // DISPLAY_NAME "Visitor" is shown as "Guest" and is HTML-encoded because InnerHtml
            // writes raw markup.
            lblWelcome.InnerHtml = GetGlobalResourceObject("multilanguage", "Welcome") + "," + HttpUtility.HtmlEncode(Convert.ToString(Session["DISPLAY_NAME"]) == "Visitor" ? "Guest" : Convert.ToString(Session["DISPLAY_NAME"]));
            lnkSignIn.Text = Convert.ToString(GetGlobalResourceObject("multilanguage", "SignOut"));
            lblLastLogin.InnerText = GetGlobalResourceObject("multilanguage", "LastLogin") + "  : " + Convert.ToString(Session["LAST_LOGIN_DATE"]);
            lblActdate.InnerText = GetGlobalResourceObject("multilanguage", "ActivationDate") + ": " + Convert.ToString(Session["ACTIVATE_DATE"]);

            string s = "";
            PribevioSqlDB db = new PribevioSqlDB();
            // The result is read by position: rows 0, 1 and 2 must exist, and column 1 of each
            // fills the three payment panels in that order; fewer rows throw.
            DataTable dt1 = DataQuery.GetDataTable("SP_GET_BANK_RATE_FOR_SHOW");
            AdvancePayment.InnerHtml = Convert.ToString(dt1.Rows[0][1]);
            cod.InnerHtml = Convert.ToString(dt1.Rows[1][1]);
            sevendays.InnerHtml = Convert.ToString(dt1.Rows[2][1]);
            // These hard-coded IDs get the wider report menus, and s = "admin" makes them skip the
            // sales-report lookup further down.
            if (Convert.ToString(Session["USER_ID"]) == "10559" || Convert.ToString(Session["USER_ID"]) == "150")
            {
                LiShowStoneReport.Visible = true;
                LiSalesReport.Visible = true;
                liAllWatchList.Visible = true;
                liQuoteRep.Visible = true;
                LiMyStonesInShow.Visible = true;
                liProformaReport.Visible = true;
                s = "admin";
            }
            else if (Convert.ToString(Session["USER_ID"]) == "102097" || Convert.ToString(Session["USER_ID"]) == "125812")
            {
                LiShowStoneReport.Visible = true;
                LiSalesReport.Visible = true;
                liAllWatchList.Visible = true;
                liQuoteRep.Visible = true;
                LiMyStonesInShow.Visible = true;
                liMyWatchList.Visible = true;
                liProformaReport.Visible = true;
                liMyClientWatchList.Visible = true;
                s = "admin";
            }
            if (Convert.ToString(Session["USER_ID"]) == "10586")
            {
                liColList.Visible = true;
            }
            // This assumes login has stored USER_TYPE; the salesman branch and the customer branch
            // below show different menu sets.
            if (Session["USER_TYPE"].ToString() == "SALESMAN")
            {

                if (Convert.ToString(Session["USER_ID"]) == "10559" || Convert.ToString(Session["USER_ID"]) == "150" || Convert.ToString(Session["USER_ID"]) == "102097" || Convert.ToString(Session["USER_ID"]) == "124842" || Convert.ToString(Session["USER_ID"]) == "10596" || Convert.ToString(Session["USER_ID"]) == "172" || Convert.ToString(Session["USER_ID"]) == "173" || Convert.ToString(Session["USER_ID"]) == "10624" || Convert.ToString(Session["USER_ID"]) == "126139")
                    LiPcktDetHkUsa.Visible = true;
                // Set only by the sales-report lookup. It grants the reports and image-status
                // menus in the same way as the listed IDs do.
                bool IsSalesAgent=false;

                liprrev.Visible = true;
                lipricerevice.Visible = true;
                liHoldlist.Visible = true;
                liMemolist.Visible = true;
                liCliDir.Visible = true;
                liColList.Visible = true;
                // Salesmen do not see their own salesman contact block, which the customer branch
                // fills in.
                liSalesman.Visible = false;
                lblSalemanMob.Visible = false;
                lblSalemanEmail.Visible = false;
                // This is skipped for the IDs flagged above, because they already see the sales
                // and proforma reports.
                if (s == "")
                {
                    DataTable dt = DataQuery.Get_sales_report_data(Convert.ToInt32(Session["USER_ID"]));
                    // Any row returned for this user counts as being a sales agent.
                    if (dt.Rows.Count > 0)
                    {
                        IsSalesAgent = true;
                        LiSalesReport.Visible = true;
                        liProformaReport.Visible = true;
                    }



                }
                

                if (Convert.ToString(Session["USER_ID"]) == "10559" || Convert.ToString(Session["USER_ID"]) == "150" || Convert.ToString(Session["USER_ID"]) == "102097" || Convert.ToString(Session["USER_ID"]) == "125812" || Convert.ToString(Session["USER_ID"]) == "128038" || IsSalesAgent)
                {
                    lireports.Visible = true;
                    LiImageStatus.Visible = true;
                }


                if (Convert.ToString(Session["USER_ID"]) == "10559" || Convert.ToString(Session["USER_ID"]) == "150" || Convert.ToString(Session["USER_ID"]) == "102097" || Convert.ToString(Session["USER_ID"]) == "10596" || Convert.ToString(Session["USER_ID"]) == "126139")
                {
                    LiSetBnJmlPriority.Visible = true;
                }

                liConsignment.Visible = true;
                liconsign.Visible = true;
                LiStockInventory.Visible = true;
                ClientQuoteList.Visible = true;
                liMyConsignmentList.Visible = true;
                LiMyStonesInShow.Visible = true;
                liMyClientWatchList.Visible = true;

                liconsignul.Visible = true;


                // The flag must be exactly "1"; any other value or a missing key leaves the stock
                // summary hidden.
                if (Session["FTP_STOCK_ALLOW"] != null && Convert.ToString(Session["FTP_STOCK_ALLOW"].ToString()) == "1")
                {
                    liStockSummary.Visible = true;
                }

                if (Convert.ToString(Session["USER_ID"]) == "126139" || Convert.ToString(Session["USER_ID"]) == "124842" || Convert.ToString(Session["USER_ID"]) == "102097" || Convert.ToString(Session["USER_ID"]) == "10596")
                {
                    liBNR2NETList.Visible = true;
                }
                li1.Visible = true;
                li2.Visible = true;
                li3.Visible = true;

            }
            else
            {
                // Session values are HTML-encoded before being concatenated into the link markup,
                // because InnerHtml does not escape them.
                string skypeId = HttpUtility.HtmlEncode(Convert.ToString(Session["SKYPE_ID"]));
                string salesmanEmail = HttpUtility.HtmlEncode(Convert.ToString(Session["SALESMAN_EMAIL"]));
                lblSalemanskype.InnerHtml = "<a href='skype:" + skypeId + "?chat'><img src='../Images/Menu Icon/skypeeh.png' /> " + skypeId + "</a>";
                lblSalemanMob.InnerHtml = "<a href='skype:" + skypeId + "?call'><img src='http://static.rallerexdiamonds.com/Images/Icons/skype_callbutton.png' style='width:20px;height:20px;' /> " + HttpUtility.HtmlEncode(Convert.ToString(Session["SALESMAN_MOBILE"])) + "</a>";
                lblSalemanEmail.InnerHtml = "<a href='mailto:" + salesmanEmail + "'><img src='../Images/Menu Icon/emailh.png' /> " + salesmanEmail + "</a>";
                lblSalesman.InnerHtml = "<img src='../Images/Menu Icon/1475938015_user.png' />" + HttpUtility.HtmlEncode(Convert.ToString(Session["SALESMAN_NAME"]));
                liMyWatchList.Visible = true;
                LiMyQuoteList.Visible = true;
            }

            // Both upload and quote-approval menus need the flag exactly "1"; a null check comes
            // first because ToString on a missing key would throw.
            if (Session["VSTOCK_ALLOW"] != null) { if (Convert.ToString(Session["VSTOCK_ALLOW"].ToString()) == "1") { liVenusStockUpload.Visible = true; } }
            if (Session["QAPPROVE_ALLOW"] != null) { if (Convert.ToString(Session["QAPPROVE_ALLOW"].ToString()) == "1") { liQuoteApp.Visible = true; } }

        }
        else if (Session["VISITOR_ID"] != null)
        {
            // Converting to long and formatting with the invariant culture means only a plain
            // digit string is placed in the SQL text.
            long visitorId = Convert.ToInt64(Session["VISITOR_ID"]);
            DataTable dt = objDB.GetData("SELECT USER_ID,DISPLAY_NAME,USER_TYPE,GROUP_ID,CONVERT(VARCHAR(20),ACTIVATE_DATE,106) AS ACTIVATE_DATE FROM USER_MAS Where User_Id=" + visitorId.ToString(CultureInfo.InvariantCulture));
            // If no USER_MAS row matches, the header labels keep their markup defaults.
            if (dt.Rows.Count > 0)
            {
                lnkSignIn.Text = "Sign Out";
                lblWelcome.InnerHtml = "Welcome, " + HttpUtility.HtmlEncode(dt.Rows[0]["DISPLAY_NAME"].ToString());
                lblActdate.Visible = false;
                lblLastLogin.Visible = false;
            }
            // Visitor accounts do not get the search menu.
            if (Session["USER_TYPE"].ToString() == "VISITOR")
            {
                MenuMySearch.Visible = false;
            }
        }
        else
        {
            // Neither a regular user ID nor a visitor ID is usable, so the session is ended.
            Session.Clear();
            Session.Abandon();
            Response.Redirect("~/index.aspx");
        }
    }
    protected void lnkSignIn_Click(object sender, EventArgs e)
    {
        try
        {
            // Only link text that reads "Sign In" in any case goes to login. Any other text,
            // including the localized sign-out text set in BindUserInfo, logs out.
            if (lnkSignIn.Text.ToUpper() == "SIGN IN")
            {
                Response.Redirect("~/Login.aspx");
            }
            else
            {
                string[] cookies = Request.Cookies.AllKeys;
                foreach (string cookie in cookies)
                {
                    // Cookies named exactly "AddonsMessage", and any whose name contains
                    // "username", "password" or "remember" (case-sensitive), are kept. All others,
                    // for example "CultureInfo", are given a past expiry so the browser drops
                    // them.
                    if (cookie != "AddonsMessage" && !cookie.Contains("username") && !cookie.Contains("password") && !cookie.Contains("remember"))
                    {
                        Response.Cookies[cookie].Expires = DateTime.Now.AddDays(-1);
                    }
                }
                PribevioSqlDB pribevioSqlObj = new PribevioSqlDB();
                long userId = Convert.ToInt64(Session["USER_ID"]);
                // A failure to record the logout time is ignored so that the session is still
                // ended.
                try
                {
                    // Only the newest WEBSITE log row for the user, the highest SRNO, is stamped.
                    pribevioSqlObj.ExecuteQuary("UPDATE USER_LOG SET LOGOUT_TIME=DBO.GET_CURRENT_DATE() WHERE SRNO=(SELECT MAX(SRNO) FROM USER_LOG WHERE USER_ID=" + userId.ToString(CultureInfo.InvariantCulture) + " AND LOG_TYPE='WEBSITE')");
                }
                catch (Exception)
                {
                }
                Session.Clear();
                Session.RemoveAll();
                Session.Abandon();
                // A blank session-id cookie stops the browser from sending the abandoned id back.
                System.Web.HttpContext.Current.Response.Cookies.Add(new HttpCookie("ASP.NET_SessionId", ""));
                Response.Redirect("~/index.aspx");
            }
        }
        catch (Exception)
        {

        }
    }

    protected void ddlLanguage_SelectedIndexChanged(object sender, EventArgs e)
    {
        // The selected value must be a valid culture name, or the CultureInfo constructors below
        // throw.
        HttpCookie faCookie = new HttpCookie("CultureInfo");
        faCookie.Value = ddlLanguage.SelectedValue;
        Response.Cookies.Add(faCookie);
        Thread.CurrentThread.CurrentCulture = new CultureInfo(ddlLanguage.SelectedValue);
        Thread.CurrentThread.CurrentUICulture = new CultureInfo(ddlLanguage.SelectedValue);

        // Server.Transfer re-executes the current path within this request, so the page renders
        // with the new thread culture right away.
        Server.Transfer(Request.Path);
    }
}
