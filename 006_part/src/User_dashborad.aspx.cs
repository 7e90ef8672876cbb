/*
 * Builds the user dashboard. On the first non-postback load it sends users without a session type
 * or with the VISITOR type elsewhere, copies the user's rights row into cookies and session, and
 * fills the page's count labels from one multi-table stored procedure result. A static page method
 * repeats the same procedure call and table naming, but returns the counts as a JSON string so
 * client script can fetch them without a postback. Both paths read USER_ID from session. Both also
 * need the procedure to return at least 21 result sets in a fixed order, because tables are
 * renamed by index before being read by name.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;
using System.Data.OleDb;
using MainWebsite;
using MainWebsite.DataClass;
using System.Security.Cryptography;
using System.Net.Mail;


public partial class User_dashborad : System.Web.UI.Page
{
   
    protected void Page_Load(object sender, EventArgs e)
    {
        // Only the first GET runs the checks and queries; postbacks keep the label values already
        // rendered.
        if (!IsPostBack)
        {
            if (Session["USER_TYPE"] == null)
            {

               // Response.Redirect with one argument ends the response, so nothing below runs for
               // a request with no user type in session.
               Response.Redirect("../index.aspx");

            }
            if (System.Convert.ToString(Session["USER_TYPE"]) == "VISITOR")
            {
                Response.Redirect("searchdiamond.aspx");
            }
            // Getcount runs before the search keys are cleared, and it needs USER_ID in session.
            Getcount();
            // Clears the stored search parameters, filter and active field each time the dashboard
            // is first loaded.
            Session["SEARCH_PARAM"] = null;
            Session["SEARCH_WHERE"] = null;
            Session["SEARCH_FILTER"] = null;
            Session["ACTIVE_FIELD"] =null;
        }
    }

    private void Getcount()
    {
        // The rights lookup is skipped when USER_ID is missing, equals "15", or is not a whole
        // number; the dashboard counts below still run in those cases.
        long userId;
        if (Session["USER_ID"] != null && Convert.ToString(Session["USER_ID"]) != "15" && long.TryParse(Convert.ToString(Session["USER_ID"]), out userId))
        {
            // The parsed long is appended to the procedure name, so the command text has the form
            // "GET_USERS_RIGHTS 42" for user 42. Only the first returned row is used.
            DataTable Dt = DataQuery.GetDataTable("GET_USERS_RIGHTS " + userId.ToString());
            if (Dt.Rows.Count > 0)
            {
                string hour = string.Empty;
                // Convert.ToString turns a DBNull hold duration into an empty string, so both null
                // and empty values end up as "00".
                if (Convert.ToString(Dt.Rows[0]["HOLD_DURATION"]) != "")
                {
                    hour = Convert.ToString(Dt.Rows[0]["HOLD_DURATION"]);
                }
                else
                {
                    hour = "00";
                }
                // None of these cookies sets Expires, so each is a browser-session cookie that is
                // overwritten on every dashboard load.
                HttpCookie hold = new HttpCookie("HOLD", hour);
                HttpContext.Current.Response.Cookies.Add(hold);

                HttpCookie buyAllow = new HttpCookie("BUY_ALLOW", Convert.ToString(Dt.Rows[0]["BUY_ALLOW"]));
                HttpContext.Current.Response.Cookies.Add(buyAllow);

                HttpCookie quotAllow = new HttpCookie("QUOT_ALLOW", Convert.ToString(Dt.Rows[0]["QUOT_ALLOW"]));
                HttpContext.Current.Response.Cookies.Add(quotAllow);


                // CONSG_LIST is kept both in session here and in a cookie below, so server code
                // and the browser each see the same value.
                Session.Add("CONSG_LIST", Convert.ToString(Dt.Rows[0]["CONSG_LIST"]));
                Session.Add("VSTOCK_ALLOW", Convert.ToString(Dt.Rows[0]["VSTOCK_ALLOW"]));
                Session.Add("FTP_STOCK_ALLOW", Convert.ToString(Dt.Rows[0]["FTP_STOCK_ALLOW"]));
                Session.Add("QAPPROVE_ALLOW", Convert.ToString(Dt.Rows[0]["QAPPROVE_ALLOW"]));
                // FM_STOCK is stored as a long, so the later check against "1" compares its string
                // form, e.g. 1 gives "1".
                Session.Add("FM_STOCK", Convert.ToInt64(Dt.Rows[0]["FM_STOCK"]));
                
                HttpCookie ConsgList = new HttpCookie("CONSG_LIST", Convert.ToString(Dt.Rows[0]["CONSG_LIST"]));
                HttpContext.Current.Response.Cookies.Add(ConsgList);

                HttpCookie ADD_TO_SHOW = new HttpCookie("ADD_TO_SHOW", Convert.ToString(Dt.Rows[0]["ADD_TO_SHOW"]));
                HttpContext.Current.Response.Cookies.Add(ADD_TO_SHOW);

                HttpCookie fmStockCookie = new HttpCookie("FMSTOCK", Convert.ToString(Dt.Rows[0]["FM_STOCK"]));
                HttpContext.Current.Response.Cookies.Add(fmStockCookie);
            }
        }
        // The three count parameters are all passed as input zeros; the counts come back as result
        // sets, not as output parameters.
        PribevioSqlDB db = new PribevioSqlDB();
        db.Prepare("SP_DASHBOARD_NEW");
        db.AddCmdParameter("@TOTAL_SEARCH_INVENTORY", DType.Int, 0, ParaDirection.Input);
        db.AddCmdParameter("@TOTAL_NEW_ARRIVAL", DType.Int, 0, ParaDirection.Input);
        db.AddCmdParameter("@TOTAL_WATCH_LIST", DType.Int, 0, ParaDirection.Input);
        db.AddCmdParameter("@USER_ID", DType.Int, Convert.ToInt32(Session["USER_ID"].ToString()), ParaDirection.Input);

        DataSet ds = db.ExecuteCommandDataSetReturn();

        // Only the first table is checked for rows. Indexes 10, 11 and 13 are never named or read,
        // yet indexes up to 20 must exist.
        if (ds != null && ds.Tables[0].Rows.Count > 0)
        {
            ds.Tables[0].TableName = "TOTAL_SEARCH_INVENTORY";
            ds.Tables[1].TableName = "TOTAL_NEW_ARRIVAL";
            ds.Tables[2].TableName = "TOTAL_MATCHING_PAIR";
            ds.Tables[3].TableName = "TOTAL_UPCOMMING";
            ds.Tables[4].TableName = "TOTAL_QUOTE_LIST";
            ds.Tables[5].TableName = "TOTAL_NON_CERTIFIED";
            ds.Tables[6].TableName = "TOTAL_OFFICE";
            ds.Tables[7].TableName = "TOTAL_CANADAMARK";
            ds.Tables[8].TableName = "LAST_LOGIN_DATE";
            ds.Tables[9].TableName = "TOTAL_EXCLUSIVE";
            ds.Tables[12].TableName = "TOTAL_WATCH_LIST";
            ds.Tables[14].TableName = "TOTAL_CART_LIST";
            ds.Tables[15].TableName = "TOTAL_FM_LIST";
            ds.Tables[16].TableName = "TOTAL_IS_FM";
            ds.Tables[17].TableName = "TOTAL_DOR_NO";
            ds.Tables[18].TableName = "TOTAL_IS_DOR";
            ds.Tables[19].TableName = "TOTAL_COO";
            ds.Tables[20].TableName = "TOTAL_AUCTION";
            
            // Each value is read from row 0 of a table, in a column with the same name as the
            // table.
            lblTotalSearchInventory.InnerText = ds.Tables["TOTAL_SEARCH_INVENTORY"].Rows[0]["TOTAL_SEARCH_INVENTORY"].ToString();
            lblNewArrivalCount.InnerText = ds.Tables["TOTAL_NEW_ARRIVAL"].Rows[0]["TOTAL_NEW_ARRIVAL"].ToString();
            lblOfficeList.InnerText = ds.Tables["TOTAL_OFFICE"].Rows[0]["TOTAL_OFFICE"].ToString();
            lblNonCertCount.InnerText = ds.Tables["TOTAL_NON_CERTIFIED"].Rows[0]["TOTAL_NON_CERTIFIED"].ToString();
            lblUpcomming.InnerText = ds.Tables["TOTAL_UPCOMMING"].Rows[0]["TOTAL_UPCOMMING"].ToString();
            lblMatchingPairCount.InnerText = ds.Tables["TOTAL_MATCHING_PAIR"].Rows[0]["TOTAL_MATCHING_PAIR"].ToString();
            lblQuoteList.InnerText = ds.Tables["TOTAL_QUOTE_LIST"].Rows[0]["TOTAL_QUOTE_LIST"].ToString();
            lblExclCount.InnerText = ds.Tables["TOTAL_EXCLUSIVE"].Rows[0]["TOTAL_EXCLUSIVE"].ToString();
            lblCartCount.InnerText = ds.Tables["TOTAL_CART_LIST"].Rows[0]["TOTAL_CART_LIST"].ToString();
            lblWatchList.InnerText = ds.Tables["TOTAL_WATCH_LIST"].Rows[0]["TOTAL_WATCH_LIST"].ToString();
            lblFmstock.InnerText = ds.Tables["TOTAL_FM_LIST"].Rows[0]["TOTAL_FM_LIST"].ToString();
            LiFMSTOCKCnt.InnerText = ds.Tables["TOTAL_IS_FM"].Rows[0]["TOTAL_IS_FM"].ToString();
            EligibleDor.InnerText = ds.Tables["TOTAL_IS_DOR"].Rows[0]["TOTAL_IS_DOR"].ToString();
            DorInverntory.InnerText = ds.Tables["TOTAL_DOR_NO"].Rows[0]["TOTAL_DOR_NO"].ToString();
            COOCOUNT.InnerText = ds.Tables["TOTAL_COO"].Rows[0]["TOTAL_COO"].ToString();
            AUCTION.InnerText = ds.Tables["TOTAL_AUCTION"].Rows[0]["TOTAL_AUCTION"].ToString();
            // On the page a missing Canadamark table shows a blank, while the JSON method returns
            // "0" instead.
            if (ds.Tables["TOTAL_CANADAMARK"] == null)
            {
                lblCanadamarkCount.InnerText = " ";
            }
            else
            {
                lblCanadamarkCount.InnerText = ds.Tables["TOTAL_CANADAMARK"].Rows[0]["TOTAL_CANADAMARK"].ToString();
            }

            // Shows or hides the FM stock blocks and switches the left panels between the
            // leftcontent1 and leftcontent0 CSS classes.
            if (Session["FM_STOCK"].ToString() == "1")
            {
                fmstockId.Style.Add("display", "block");
                LiFMSTOCK.Style.Add("display", "block");
                leftcontent.Attributes.Add("class", "left-content leftcontent1");
                leftcontent1.Attributes.Add("class", "left-content leftcontent1");
            }
            else
            {
                fmstockId.Style.Add("display", "none");
                LiFMSTOCK.Style.Add("display", "none");
                leftcontent.Attributes.Add("class", "left-content leftcontent0");
                leftcontent1.Attributes.Add("class", "left-content leftcontent0");
            }
        }
    }

    /// <summary>
    /// Exposed as an ASP.NET page method for client script, with JSON responses and session access
    /// enabled. The returned string is "LoginAgain" when there is no user type in session, the
    /// serialized counts when table 0 has rows, "SUCCESS" when the dataset is null or table 0 is
    /// empty, and "Fail" on any exception.
    /// </summary>
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    [System.Web.Services.WebMethod(EnableSession = true)]

    public static string DashbordContinue()
    {
        try
        {
            PribevioSqlDB db = new PribevioSqlDB();
            HttpContext currentContext = HttpContext.Current;
            System.Web.Script.Serialization.JavaScriptSerializer jsSerializer = new System.Web.Script.Serialization.JavaScriptSerializer();
            // Raises the serializer's length limit to the maximum so that a large payload does not
            // make Serialize throw.
            jsSerializer.MaxJsonLength = Int32.MaxValue;
            jsSerializer.RecursionLimit = 100;

            if (currentContext.Session["USER_TYPE"] == null)
            {

                return "LoginAgain";

            }
            db.Prepare("SP_DASHBOARD_NEW");
            db.AddCmdParameter("@TOTAL_SEARCH_INVENTORY", DType.Int, 0, ParaDirection.Input);
            db.AddCmdParameter("@TOTAL_NEW_ARRIVAL", DType.Int, 0, ParaDirection.Input);
            db.AddCmdParameter("@TOTAL_WATCH_LIST", DType.Int, 0, ParaDirection.Input);
            // A missing USER_ID throws here, and the catch below turns that into "Fail".
            db.AddCmdParameter("@USER_ID", DType.Int, Convert.ToInt32(currentContext.Session["USER_ID"].ToString()), ParaDirection.Input);

            DataSet ds = db.ExecuteCommandDataSetReturn();
            // The counts object is created before the row check, but it is only serialized when
            // table 0 has rows.
            DashbordCount lstDashbordCount = new DashbordCount();
            if (ds != null && ds.Tables[0].Rows.Count > 0)
            {
                ds.Tables[0].TableName = "TOTAL_SEARCH_INVENTORY";
                ds.Tables[1].TableName = "TOTAL_NEW_ARRIVAL";
                ds.Tables[2].TableName = "TOTAL_MATCHING_PAIR";
                ds.Tables[3].TableName = "TOTAL_UPCOMMING";
                ds.Tables[4].TableName = "TOTAL_QUOTE_LIST";
                ds.Tables[5].TableName = "TOTAL_NON_CERTIFIED";
                ds.Tables[6].TableName = "TOTAL_OFFICE";
                ds.Tables[7].TableName = "TOTAL_CANADAMARK";
                ds.Tables[8].TableName = "LAST_LOGIN_DATE";
                ds.Tables[9].TableName = "TOTAL_EXCLUSIVE";
                ds.Tables[12].TableName = "TOTAL_WATCH_LIST";
                ds.Tables[14].TableName = "TOTAL_CART_LIST";
                ds.Tables[15].TableName = "TOTAL_FM_LIST";
                ds.Tables[16].TableName = "TOTAL_IS_FM";
                ds.Tables[17].TableName = "TOTAL_DOR_NO";
                ds.Tables[18].TableName = "TOTAL_IS_DOR";
                ds.Tables[19].TableName = "TOTAL_COO";
                ds.Tables[20].TableName = "TOTAL_AUCTION";
                // Most property names match the page's label ids, e.g. lblWatchList, while the COO
                // and auction counts use lblCOOCount and lblAuctionCount.
                lstDashbordCount.lblTotalSearchInventory = ds.Tables["TOTAL_SEARCH_INVENTORY"].Rows[0]["TOTAL_SEARCH_INVENTORY"].ToString();
                lstDashbordCount.lblNewArrivalCount = ds.Tables["TOTAL_NEW_ARRIVAL"].Rows[0]["TOTAL_NEW_ARRIVAL"].ToString();
                lstDashbordCount.lblOfficeList = ds.Tables["TOTAL_OFFICE"].Rows[0]["TOTAL_OFFICE"].ToString();
                lstDashbordCount.lblNonCertCount = ds.Tables["TOTAL_NON_CERTIFIED"].Rows[0]["TOTAL_NON_CERTIFIED"].ToString();
                lstDashbordCount.lblUpcomming = ds.Tables["TOTAL_UPCOMMING"].Rows[0]["TOTAL_UPCOMMING"].ToString();
                lstDashbordCount.lblMatchingPairCount = ds.Tables["TOTAL_MATCHING_PAIR"].Rows[0]["TOTAL_MATCHING_PAIR"].ToString();
                lstDashbordCount.lblQuoteList = ds.Tables["TOTAL_QUOTE_LIST"].Rows[0]["TOTAL_QUOTE_LIST"].ToString();
                lstDashbordCount.lblExclCount = ds.Tables["TOTAL_EXCLUSIVE"].Rows[0]["TOTAL_EXCLUSIVE"].ToString();
                lstDashbordCount.lblCartCount = ds.Tables["TOTAL_CART_LIST"].Rows[0]["TOTAL_CART_LIST"].ToString();
                lstDashbordCount.lblWatchList = ds.Tables["TOTAL_WATCH_LIST"].Rows[0]["TOTAL_WATCH_LIST"].ToString();
                lstDashbordCount.lblFmstock = ds.Tables["TOTAL_FM_LIST"].Rows[0]["TOTAL_FM_LIST"].ToString();
                lstDashbordCount.LiFMSTOCKCnt = ds.Tables["TOTAL_IS_FM"].Rows[0]["TOTAL_IS_FM"].ToString();
                lstDashbordCount.EligibleDor = ds.Tables["TOTAL_IS_DOR"].Rows[0]["TOTAL_IS_DOR"].ToString();
                lstDashbordCount.DorInverntory = ds.Tables["TOTAL_DOR_NO"].Rows[0]["TOTAL_DOR_NO"].ToString();
                lstDashbordCount.lblCOOCount = ds.Tables["TOTAL_COO"].Rows[0]["TOTAL_COO"].ToString();
                lstDashbordCount.lblAuctionCount = ds.Tables["TOTAL_AUCTION"].Rows[0]["TOTAL_AUCTION"].ToString();
                if (ds.Tables["TOTAL_CANADAMARK"] == null)
                {
                    lstDashbordCount.lblCanadamarkCount = "0";
                }
                else
                {
                    lstDashbordCount.lblCanadamarkCount = ds.Tables["TOTAL_CANADAMARK"].Rows[0]["TOTAL_CANADAMARK"].ToString();
                }
                return jsSerializer.Serialize(lstDashbordCount);


            }
            else
            {
                return "SUCCESS";
            }

             
        }
        catch (Exception)
        {

            // Every exception, including a missing table index or column, collapses to this one
            // string, so callers cannot tell failures apart.
            return "Fail";
        }
    }
}
