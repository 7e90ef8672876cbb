/*
 * Serves an admin page's company master data to browser script through two static page methods,
 * backed by the COMP_MAS table. One method reads every row and returns it as JSON for a grid. The
 * other, called over HTTP GET, reads form values from the request and builds one SQL statement. It
 * updates the row when a row with the posted COMP_CODE already exists, and inserts a new row
 * otherwise. Every text value passes through SqlText before it is placed inside a quoted literal.
 */
using System;
using System.Data;
using System.Globalization;
using System.Web;
using System.Web.Services;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.Script.Serialization;
using MainWebsite.WebLib;
using MainWebsite;

public partial class Admin_Default : System.Web.UI.Page
{
    /// <summary>
    /// Nothing runs at page load, because the static page methods below are called from script
    /// outside the page lifecycle.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
    }
    #region Related to Company Master
    /// <summary>
    /// Get Company Details from datatable to grid.
    /// </summary>
    /// <returns>Return in json format</returns>
    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    public static string getCompanyData()
    {
        string query = string.Empty;
        string strSrno = string.Empty;
        PribevioSqlDB db = new PribevioSqlDB();
        DataTable dt = new DataTable();
        // All columns of all rows are read with no filter, so the grid receives the whole table in
        // one response.
        query = "SELECT * FROM COMP_MAS";
        dt = db.GetData(query);
        // The DataTable is serialized by JqueryPageMethod.GetJSONString, and that string is what
        // the script caller receives.
        return JqueryPageMethod.GetJSONString(dt, null);
    }

    /// <summary>
    /// Save/ Update Company Details.
    /// </summary>
    /// <returns>Return Empty</returns>
    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json, UseHttpGet = true)]
    public static string saveCompanyData()
    {

        string query = string.Empty;
        PribevioSqlDB db = new PribevioSqlDB();
        // The method is static, so request values come from HttpContext.Current; with UseHttpGet
        // they normally arrive in the query string, which Request's indexer searches along with
        // form, cookie and server variables.
        HttpContext currentContext = HttpContext.Current;
        // A null here means no establishment date was sent, and the column is then written as SQL
        // NULL rather than as a quoted value.
        DateTime? str = null;
        if (!string.IsNullOrEmpty(currentContext.Request["dateOfEstablish"]))
        {

            // The input must be in day-month-year form with dashes; a value such as "2010-12-25"
            // throws FormatException and nothing is saved.
            var establishDate = DateTime.ParseExact(currentContext.Request["dateOfEstablish"], "dd-MM-yyyy", null);
            string strDate = establishDate.ToString("yyyy-MM-dd");
            // Formatting the date to yyyy-MM-dd and converting it back yields the same calendar
            // date at midnight.
            str = Convert.ToDateTime(strDate);
        }
        // For example, "25-12-2010" becomes '20101225' with its quotes, and a missing date becomes
        // the bare keyword NULL, so the statements below never add their own quotes around this
        // value.
        string establishSql = str.HasValue ? "'" + str.Value.ToString("yyyyMMdd", CultureInfo.InvariantCulture) + "'" : "NULL";
        // The row count for the posted COMP_CODE chooses the branch: one or more matching rows
        // means update, zero means insert. A missing COMP_CODE is compared as an empty string.
        query = "SELECT COUNT(1) FROM COMP_MAS WHERE COMP_CODE ='" + SqlText(currentContext.Request["COMP_CODE"]) + "'";
        int count = Convert.ToInt32(db.ExecuteMyScalar(query));
        if (count > 0)
        {
            // LOGO_PATH is wrapped in COALESCE(NULLIF(value, ''), LOGO_PATH), so an empty value
            // keeps the stored path. Phone, fax and mobile values are joined with dashes: "91",
            // "22" and "1234567" give "91-22-1234567", and empty parts still leave the dashes.
            // TRANS_DATE records the server's local time in an invariant ISO form.
            query = "UPDATE COMP_MAS SET COMP_NAME ='" + SqlText(currentContext.Request["txtCompName1"]) + "',"
                    + "SHORT_NAME ='" + SqlText(currentContext.Request["txtCompShortName"]) + "',"
                    + "TAG_LINE = '" + SqlText(currentContext.Request["txtTagLine"]) + "',"
                    + "DATE_OF_ESTABLISH =" + establishSql + ","
                    + "OWNER_NAME ='" + SqlText(currentContext.Request["txtOwner1"]) + "',"
                    + " LOGO_PATH = COALESCE(NULLIF('" + SqlText(currentContext.Request[""]) + "', ''), LOGO_PATH),"
                    + "CONTACT_PERSON_NAME ='" + SqlText(currentContext.Request["txtContactPerson1"]) + "',"
                    + "ADDRESS_1 ='" + SqlText(currentContext.Request["txtAddress1"]) + "',"
                    + "ADDRESS_2 ='" + SqlText(currentContext.Request["txtAddress2"]) + "',"
                    + "ADDRESS_3 ='" + SqlText(currentContext.Request["txtAddress3"]) + "',"
                    + "CITY = '" + SqlText(currentContext.Request["txtCity"]) + "',"
                    + "STATE ='" + SqlText(currentContext.Request["txtState"]) + "',"
                    + "COUNTRY ='" + SqlText(currentContext.Request["Country"]) + "',"
                    + "PIN_CODE ='" + SqlText(currentContext.Request["txtPinCode"]) + "',"
                    + "PHONE_NO_1 ='" + SqlText(currentContext.Request["txtISDPhoneNo1"]) + "-" + SqlText(currentContext.Request["txtSTDPhoneNo1"]) + "-" + SqlText(currentContext.Request["txtPhoneNo1"]) + "',"
                    + "PHONE_NO_2 ='" + SqlText(currentContext.Request["txtISDPhoneNo2"]) + "-" + SqlText(currentContext.Request["txtSTDPhoneNo2"]) + "-" + SqlText(currentContext.Request["txtPhoneNo2"]) + "',"
                    + "FAX_NO = '" + SqlText(currentContext.Request["txtISDFaxNo"]) + "-" + SqlText(currentContext.Request["txtSTDFaxNo"]) + "-" + SqlText(currentContext.Request["txtFaxNo"]) + "',"
                    + "MOBILE_NO ='" + SqlText(currentContext.Request["txtISDMobileNo"]) + "-" + SqlText(currentContext.Request["txtMobileNo"]) + "',"
                    + "EMAIL_ID ='" + SqlText(currentContext.Request["txtEmailId"]) + "',"
                    + "WEBSITE = '" + SqlText(currentContext.Request["txtWebsite1"]) + "',"
                    + "RAPNET_ID ='" + SqlText(currentContext.Request["txtRapnetid"]) + "',"
                    + "IDEX_ID ='" + SqlText(currentContext.Request["txtIdexId"]) + "',"
                    + "DIAMOND_WORLD_ID = '" + SqlText(currentContext.Request["txtDiamondWorldId"]) + "',"
                    + "TRANS_DATE ='" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture) + "'" +
                    " WHERE COMP_CODE ='" + SqlText(currentContext.Request["COMP_CODE"]) + "'";
            // In both branches an empty string is returned to the script caller once the statement
            // has been passed to ExecuteQuary.
            db.ExecuteQuary(query);
            return "";
        }
        else
        {
            // The column list and the VALUES list must stay in the same order, with 24 entries
            // each. COMP_CODE is not one of the columns written.
            query = "INSERT INTO COMP_MAS (COMP_NAME,SHORT_NAME,TAG_LINE,DATE_OF_ESTABLISH,OWNER_NAME,LOGO_PATH,CONTACT_PERSON_NAME,ADDRESS_1,ADDRESS_2,ADDRESS_3,CITY,STATE,COUNTRY,PIN_CODE,PHONE_NO_1,PHONE_NO_2,FAX_NO,MOBILE_NO,EMAIL_ID,WEBSITE,RAPNET_ID,IDEX_ID,DIAMOND_WORLD_ID,TRANS_DATE)" +
                                  "VALUES('" + SqlText(currentContext.Request["txtCompName1"]) + "',"
                                            + "'" + SqlText(currentContext.Request["txtCompShortName"]) + "',"
                                            + "'" + SqlText(currentContext.Request["txtTagLine"]) + "',"
                                            + establishSql + ","
                                            + "'" + SqlText(currentContext.Request["txtOwner1"]) + "',"
                                            + "'" + SqlText(currentContext.Request[""]) + "',"
                                            + "'" + SqlText(currentContext.Request["txtContactPerson1"]) + "',"
                                            + "'" + SqlText(currentContext.Request["txtAddress1"]) + "',"
                                            + "'" + SqlText(currentContext.Request["txtAddress2"]) + "',"
                                            + "'" + SqlText(currentContext.Request["txtAddress3"]) + "',"
                                            + "'" + SqlText(currentContext.Request["txtCity"]) + "',"
                                            + "'" + SqlText(currentContext.Request["txtState"]) + "',"
                                            + "'" + SqlText(currentContext.Request["Country"]) + "',"
                                            + "'" + SqlText(currentContext.Request["txtPinCode"]) + "',"
                                            + "'" + SqlText(currentContext.Request["txtISDPhoneNo1"]) + "-" + SqlText(currentContext.Request["txtSTDPhoneNo1"]) + "-" + SqlText(currentContext.Request["txtPhoneNo1"]) + "',"
                                            + "'" + SqlText(currentContext.Request["txtISDPhoneNo2"]) + "-" + SqlText(currentContext.Request["txtSTDPhoneNo2"]) + "-" + SqlText(currentContext.Request["txtPhoneNo2"]) + "',"
                                            + "'" + SqlText(currentContext.Request["txtISDFaxNo"]) + "-" + SqlText(currentContext.Request["txtSTDFaxNo"]) + "-" + SqlText(currentContext.Request["txtFaxNo"]) + "',"
                                            + "'" + SqlText(currentContext.Request["txtISDMobileNo"]) + "-" + SqlText(currentContext.Request["txtMobileNo"]) + "',"
                                            + "'" + SqlText(currentContext.Request["txtEmailId"]) + "',"
                                            + "'" + SqlText(currentContext.Request["txtWebsite1"]) + "',"
                                            + "'" + SqlText(currentContext.Request["txtRapnetid"]) + "',"
                                            + "'" + SqlText(currentContext.Request["txtIdexId"]) + "',"
                                            + "'" + SqlText(currentContext.Request["txtDiamondWorldId"]) + "',"
                                            + "'" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture) + "')";
            // Like the update branch, this returns an empty string after the statement is handed
            // to the database helper.
            db.ExecuteQuary(query);
            return "";
        }

    }

    /// <summary>
    /// Escapes a value for use inside a quoted SQL string literal.
    /// </summary>
    private static string SqlText(string value)
    {
        // Doubling each single quote keeps the value inside its surrounding quotes, so "it's"
        // becomes "it''s". A null request value becomes an empty string, which the statements
        // write as ''.
        return value == null ? "" : value.Replace("'", "''");
    }

    #endregion
}
