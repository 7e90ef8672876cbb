/*
 * Builds the shared master layout for signed-in user pages: the greeting, login dates, bank rate
 * figures, the assigned salesman's contact links, and which menu items each user may see.
 * Page_Load sends anyone without USER_ID in session back to the index page, and on a first request
 * it fills the layout through BindUserInfo, then forwards ADMIN and SUPER_ADMIN users to the admin
 * home. BindUserInfo reads everything from session values set at login, plus two database reads.
 * The sign-out button expires most cookies, stamps the logout time in USER_LOG and ends the
 * session, while the language list stores the chosen culture in a cookie and re-runs the current
 * page under it.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Globalization;
using System.Threading;
using System.Resources;

public class User_user : System.Web.UI.MasterPage
{
    /// <summary>
    /// Server controls bound from the master markup; menu entries start in whatever state the
    /// markup gives them and are only ever switched on or off here through Visible, and a control
    /// with Visible false is not rendered at all.
    /// </summary>
    protected ContentPlaceHolder head;
    protected HtmlGenericControl lblSalesman;
    protected HtmlGenericControl liSalesman;
    protected HtmlGenericControl lblSalemanMob;
    protected HtmlGenericControl lblSalemanskype;
    protected HtmlGenericControl lblSalemanEmail;
    protected DropDownList ddlLanguage;
    protected DropDownList DropDownList1;
    protected HtmlGenericControl sevendays;
    protected HtmlGenericControl li3;
    protected HtmlGenericControl AdvancePayment;
    protected HtmlGenericControl li2;
    protected HtmlGenericControl cod;
    protected HtmlGenericControl li1;
    protected HtmlAnchor lblWelcome;
    protected HtmlGenericControl lblActdate;
    protected HtmlGenericControl liActivateDate;
    protected HtmlGenericControl lblLastLogin;
    protected LinkButton lnkSignIn;
    protected HtmlAnchor liprrev;
    protected HtmlGenericControl lipricerevice;
    protected HtmlAnchor liConsignment;
    protected HtmlGenericControl liconsign;
    protected HtmlAnchor AMyConsignmentList;
    protected HtmlGenericControl liMyConsignmentList;
    protected HtmlGenericControl liconsignul;
    protected HtmlGenericControl liQuoteRep;
    protected HtmlGenericControl liProformaReport;
    protected HtmlGenericControl liquamevikreport;
    protected HtmlGenericControl listoneNotification;
    protected HtmlGenericControl lireports;
    protected HtmlGenericControl liQuoteApp;
    protected HtmlGenericControl liStockSummary;
    protected HtmlGenericControl liVenusStockUpload;
    protected HtmlGenericControl NotificationShow;
    protected HtmlGenericControl RapnetPolicyShow;
    protected HtmlGenericControl ClientQuoteList;
    protected HtmlGenericControl liMyWatchList;
    protected HtmlGenericControl liMyClientWatchList;
    protected HtmlGenericControl liAllWatchList;
    protected HtmlGenericControl liHoldlist;
    protected HtmlGenericControl LiMyQuoteList;
    protected HtmlGenericControl li7;
    protected HtmlGenericControl liCliDir;
    protected HtmlGenericControl liColList;
    protected HtmlGenericControl LiStockInventory;
    protected HtmlGenericControl LiShowStoneReport;
    protected HtmlGenericControl LiMyStonesInShow;
    protected HtmlGenericControl LiSalesReport;
    protected HtmlGenericControl LiImageStatus;
    protected HtmlGenericControl LiTYPEIIACert;
    protected HtmlGenericControl MenuMySearch;
    protected ContentPlaceHolder ContentPlaceHolder1;
    protected HtmlForm form1;

    private DataTable contactdata = new DataTable();
    MainWebsite.PribevioSqlDB objDB = new MainWebsite.PribevioSqlDB();


    protected void Page_Load(object sender, EventArgs e)
    {
        // Every request, postbacks included, needs USER_ID in session; without it the session is
        // dropped and Response.Redirect ends the request, so nothing below runs.
        if (this.Session["USER_ID"] == null)
        {
            lnkSignIn.Text = "Sign Out";


            this.Session.Abandon();
            this.Session.Clear();
            this.Response.Redirect("~/index.aspx");
            return;
        }
        if (!IsPostBack)
        {

            BindUserInfo();
            if (this.Session["USER_ID"] != null && this.Session["USER_TYPE"] != null)
            {
                // ADMIN is matched case-insensitively, while SUPER_ADMIN must match exactly after
                // trimming. The redirect sits inside the first-request branch, so it is not
                // repeated on postbacks.
                if (this.Session["USER_TYPE"].ToString().ToUpper() == "ADMIN" || this.Session["USER_TYPE"].ToString().Trim() == "SUPER_ADMIN")
                {
                    this.Response.Redirect("~/Admin/AdminHome.aspx");
                }
            }
        }
    }

    #region BindUserInfo
    private void BindUserInfo()
    {
        if (this.Session["USER_ID"] != null)
        {
            // A display name of exactly "Visitor" is shown as "Guest"; any other name is
            // HTML-encoded before it goes into InnerHtml.
            lblWelcome.InnerHtml = this.GetGlobalResourceObject("multilanguage", "Welcome") + "," + (Convert.ToString(this.Session["DISPLAY_NAME"]) == "Visitor" ? "Guest" : HttpUtility.HtmlEncode(Convert.ToString(this.Session["DISPLAY_NAME"])));
            lnkSignIn.Text = string.Concat(this.GetGlobalResourceObject("multilanguage", "SignOut"));
            lblLastLogin.InnerText = this.GetGlobalResourceObject("multilanguage", "LastLogin") + "  : " + Convert.ToString(this.Session["LAST_LOGIN_DATE"]);
            lblActdate.InnerText = this.GetGlobalResourceObject("multilanguage", "ActivationDate") + ": " + Convert.ToString(this.Session["ACTIVATE_DATE"]);
            string AdminFlag = ""; MainWebsite.PribevioSqlDB objDB = new MainWebsite.PribevioSqlDB();
            DataTable dtAdvancePaym_bank;
            // The procedure must return at least three rows with at least two columns. Rows 0, 1
            // and 2 feed the advance payment, COD and seven-day figures in that order, and fewer
            // rows would make the indexer throw.
            dtAdvancePaym_bank = MainWebsite.DataClass.DataQuery.GetDataTable("SP_GET_BANK_RATE_FOR_SHOW");
            AdvancePayment.InnerHtml = Convert.ToString(dtAdvancePaym_bank.Rows[0][1]);
            cod.InnerHtml = Convert.ToString(dtAdvancePaym_bank.Rows[1][1]);
            sevendays.InnerHtml = Convert.ToString(dtAdvancePaym_bank.Rows[2][1]);
            // These listed user IDs get the extra report menus whatever their user type. AdminFlag
            // records this so the salesman branch below can skip its sales report query for them.
            if (Convert.ToString(this.Session["USER_ID"]) == "10559" || Convert.ToString(this.Session["USER_ID"]) == "150")
            {
                LiShowStoneReport.Visible = true;
                LiSalesReport.Visible = true;
                liAllWatchList.Visible = true;
                liQuoteRep.Visible = true;
                LiMyStonesInShow.Visible = true;
                liProformaReport.Visible = true;
                AdminFlag = "admin";
            }
            if (Convert.ToString(this.Session["USER_ID"]) == "102097" || Convert.ToString(this.Session["USER_ID"]) == "125812")
            {
                LiShowStoneReport.Visible = true;
                LiSalesReport.Visible = true;
                liAllWatchList.Visible = true;
                liQuoteRep.Visible = true;
                LiMyStonesInShow.Visible = true;
                liMyWatchList.Visible = true;
                liProformaReport.Visible = true;
                liMyClientWatchList.Visible = true;
                AdminFlag = "admin";
            }

            // USER_TYPE must be in session here, or ToString throws. Salesmen see client,
            // consignment and stock menus, and their own salesman contact panel is hidden because
            // it describes the salesman assigned to a client.
            if (this.Session["USER_TYPE"].ToString() == "SALESMAN")
            {
                liprrev.Visible = true;
                lipricerevice.Visible = true;
                liHoldlist.Visible = true;
                liCliDir.Visible = true;
                liColList.Visible = true;

                liSalesman.Visible = false;
                lblSalemanMob.Visible = false;
                lblSalemanEmail.Visible = false;
                liConsignment.Visible = true;
                liconsign.Visible = true;
                LiStockInventory.Visible = true;
                ClientQuoteList.Visible = true;
                liMyConsignmentList.Visible = true;
                LiMyStonesInShow.Visible = true;
                liMyClientWatchList.Visible = true;
                liconsignul.Visible = true;
                // The stock summary needs both SALESMAN type and the FTP_STOCK_ALLOW flag equal to
                // "1"; a missing flag counts as not allowed.
                if (this.Session["FTP_STOCK_ALLOW"] != null && Convert.ToString(this.Session["FTP_STOCK_ALLOW"].ToString()) == "1")
                {
                    liStockSummary.Visible = true;
                }
                bool imagestatus = false;
                // Only salesmen outside the listed IDs are checked. Any row returned for their ID
                // turns on the sales and proforma reports and sets imagestatus, which opens the
                // report and image status menus below.
                if (AdminFlag == "")
                {
                    DataTable dt = MainWebsite.DataClass.DataQuery.Get_sales_report_data(Convert.ToInt32(this.Session["USER_ID"]));
                    if (dt.Rows.Count != 0)
                    {
                        imagestatus = true;
                        LiSalesReport.Visible = true;
                        liProformaReport.Visible = true;
                    }

                }
                // The listed IDs open these menus directly because AdminFlag made them skip the
                // query that sets imagestatus.
                if (Convert.ToString(this.Session["USER_ID"]) == "10559" || Convert.ToString(this.Session["USER_ID"]) == "150" || Convert.ToString(this.Session["USER_ID"]) == "102097" || Convert.ToString(this.Session["USER_ID"]) == "125812" || imagestatus)
                {
                    lireports.Visible = true;
                    LiImageStatus.Visible = true;

                }
                li1.Visible = true;
                li2.Visible = true;
                li3.Visible = true;
            }
            else
            {
                // Non-salesmen see their assigned salesman's Skype chat and call links, email link
                // and name. Each is built from session values, so an empty value gives a link with
                // no target.
                lblSalemanskype.InnerHtml = "<a href='skype:" + Convert.ToString(this.Session["SKYPE_ID"]) + "?chat'><img src='../Images/Menu Icon/skypeeh.png' /> " + Convert.ToString(this.Session["SKYPE_ID"]) + "</a>";
                lblSalemanMob.InnerHtml = "<a href='skype:" + Convert.ToString(this.Session["SKYPE_ID"]) + "?call'><img src='http://static.storefront.example/Images/Icons/skype_callbutton.png' style='width:20px;height:20px;' /> " + Convert.ToString(this.Session["SALESMAN_MOBILE"]) + "</a>";
                lblSalemanEmail.InnerHtml = "<a href='mailto:" + Convert.ToString(this.Session["SALESMAN_EMAIL"]) + "'><img src='../Images/Menu Icon/emailh.png' /> " + Convert.ToString(this.Session["SALESMAN_EMAIL"]) + "</a>";
                lblSalesman.InnerHtml = "<img src='../Images/Menu Icon/1475938015_user.png' />" + Convert.ToString(this.Session["SALESMAN_NAME"]);
                liMyWatchList.Visible = true;
                LiMyQuoteList.Visible = true;
            }

            // These two flags apply to every user type and turn on only when the session value is
            // the string "1".
            if (this.Session["VSTOCK_ALLOW"] != null && Convert.ToString(this.Session["VSTOCK_ALLOW"].ToString()) == "1")
            {
                liVenusStockUpload.Visible = true;
            }
            if (this.Session["QAPPROVE_ALLOW"] != null && Convert.ToString(this.Session["QAPPROVE_ALLOW"].ToString()) == "1")
            {
                liQuoteApp.Visible = true;
            }
        }


        else if (this.Session["VISITOR_ID"] != null)
        {
            // Visitor branch: the display name is looked up in USER_MAS by the numeric VISITOR_ID.
            // If no row comes back, the greeting and sign-in text keep their markup values.
            DataTable userdata = objDB.GetData("SELECT USER_ID,DISPLAY_NAME,USER_TYPE,GROUP_ID,CONVERT(VARCHAR(20),ACTIVATE_DATE,106) AS ACTIVATE_DATE FROM USER_MAS Where User_Id=" + Convert.ToInt64(this.Session["VISITOR_ID"].ToString()));
            if (userdata.Rows.Count > 0)
            {
                lnkSignIn.Text = "Sign Out";
                lblWelcome.InnerHtml = "Welcome, " + userdata.Rows[0]["DISPLAY_NAME"].ToString();
                lblActdate.Visible = false;
                lblLastLogin.Visible = false;
            }
            // USER_TYPE is read again here, so it must be set for visitors too, and the VISITOR
            // type loses the My Search menu.
            if (this.Session["USER_TYPE"].ToString() == "VISITOR")
            {
                MenuMySearch.Visible = false;
            }

        }
        else
        {
            // With neither a user nor a visitor in session, the session is cleared and ended and
            // the browser goes to the index page.
            this.Session.Clear();
            this.Session.Abandon();
            this.Response.Redirect("~/index.aspx");
        }
    }
    #endregion

    #region lnkSignIn_Click
    protected void lnkSignIn_Click(object sender, EventArgs e)
    {

        try
        {
            // The caption is compared in upper case, so "Sign In" in any casing goes to the login
            // page; any other caption, including the localized sign-out text, runs the sign-out
            // steps.
            if (lnkSignIn.Text.ToUpper() == "SIGN IN")
            {
                this.Response.Redirect("~/Login.aspx");
            }
            else
            {
                string[] cookies = this.Request.Cookies.AllKeys;
                foreach (string cookie in cookies)
                {
                    // AddonsMessage and any cookie whose name contains username, password or
                    // remember are kept, so remembered login values outlast sign-out. All others
                    // are expired by giving the response copy a date of yesterday.
                    if (cookie.ToString() != "AddonsMessage" && cookie.ToString().Contains("username") == false && cookie.ToString().Contains("password") == false && cookie.ToString().Contains("remember") == false)
                    {
                        this.Response.Cookies[cookie].Expires = DateTime.Now.AddDays(-1);
                    }
                }
                MainWebsite.PribevioSqlDB objDB = new MainWebsite.PribevioSqlDB();
                // Only the newest WEBSITE row for this user, the one with the highest SRNO, gets
                // its logout time. This runs before the session is cleared because it still needs
                // USER_ID.
                objDB.ExecuteQuary("UPDATE USER_LOG SET LOGOUT_TIME=DBO.GET_CURRENT_DATE() WHERE SRNO=(SELECT MAX(SRNO) FROM USER_LOG WHERE USER_ID=" + Convert.ToInt64(this.Session["USER_ID"].ToString()) + " AND LOG_TYPE='WEBSITE')");


                this.Session.Clear();
                this.Session.RemoveAll();
                this.Session.Abandon();
                // Sending an empty ASP.NET_SessionId cookie means the browser does not bring the
                // abandoned session ID back on its next request.
                System.Web.HttpContext.Current.Response.Cookies.Add(new HttpCookie("ASP.NET_SessionId", ""));
                this.Response.Redirect("~/index.aspx");

            }
        }
        catch (Exception ex)
        {
        }
    }
    #endregion

    protected void ddlLanguage_SelectedIndexChanged(object sender, EventArgs e)
    {
        // The chosen culture name goes into the CultureInfo cookie so that later requests can read
        // it. The thread cultures are also set so that this request uses it right away.
        HttpCookie mycookie = new HttpCookie("CultureInfo");
        mycookie.Value = ddlLanguage.SelectedValue;
        Response.Cookies.Add(mycookie);
        Thread.CurrentThread.CurrentCulture = new CultureInfo(ddlLanguage.SelectedValue);
        Thread.CurrentThread.CurrentUICulture = new CultureInfo(ddlLanguage.SelectedValue);

        // Server.Transfer runs the current path again inside the same request, so the page renders
        // with resources in the newly set culture.
        Server.Transfer(Request.Path);
    }
}
