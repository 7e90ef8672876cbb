/*
 * Saves one location record from a script-called page method, reading every field from the current
 * HTTP request and returning a status string to the caller. Depending on the MULTI_BRANCH web
 * setting, it either first deletes all other locations or refuses a second default location. It
 * then inserts or updates the LOCATION_MAS row by building SQL text whose string values pass
 * through SqlText.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using MainWebsite;
using MainWebsite.Page_Class;
using System.Web.UI.HtmlControls;
using MainWebsite.WebLib;
using System.Web.Services;
using System.Web.Script.Services;
using MainWebsite.Entity;

public partial class LocationMaster : System.Web.UI.Page
{
    
    /// <summary>
    /// Empty on purpose here; the page's saving is done by the static web method below, which
    /// script calls directly.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
       
    }
    /// <summary>
    /// Doubles each single quote so a value can sit inside a quoted SQL literal, e.g. O'Neil
    /// becomes O''Neil; null stays null and later concatenates as empty text.
    /// </summary>
    private static string SqlText(string Value)
    {
        return Value == null ? null : Value.Replace("'", "''");
    }
    /// <summary>
    /// Takes no parameters and reads fields through Request[...], which looks in the query string,
    /// form, cookies and server variables. The caller gets one of "ExistDefault", "Save", "Update"
    /// or "fail".
    /// </summary>
    [WebMethod(EnableSession = true), ScriptMethod(ResponseFormat = ResponseFormat.Json, UseHttpGet = true)]
    public static string SaveLocationMaster()
    {
        // Created outside the try, so a failure in this constructor is not turned into "fail".
        PribevioSqlDB dtb = new PribevioSqlDB();
        string DefautLocationSql = "";
        string DefaultLocationMsg = "";
        string strVerf = string.Empty;
        string Strsql = string.Empty;
        try
        {
            HttpContext  myContext = HttpContext.Current;
            string MULTI_BRANCH = WebSetting.GetWebSettingValue("MULTI_BRANCH");
            // Single-branch mode keeps only the row being saved. With SRNO "0" (a new row), every
            // existing row whose SRNO is not '0' is deleted before the insert. The
            // default-location check is skipped in this mode.
            if (MULTI_BRANCH == "0")
                dtb.ExecuteQuary("Delete from Location_mas WHERE SRNO <> '" + SqlText(myContext.Request["SRNO"]) + "'");
            else if (myContext.Request["chkIsDefault"] == "1")
            {
                // Excludes the row being saved, so re-saving the current default location still
                // passes, while marking a second row as default returns "ExistDefault" with
                // nothing written.
                DefautLocationSql = "SELECT COUNT(ISDEFAULT)  FROM  LOCATION_MAS WHERE ISDEFAULT = 1 AND SRNO <> '" + SqlText(myContext.Request["SRNO"]) + "'";
                int ValDefaultLocat = Convert.ToInt16(dtb.ExecuteMyScalar(DefautLocationSql));
                if (ValDefaultLocat > 0)
                {
                    return "ExistDefault";
                }
            }

            // SRNO "0" marks a new record; any other value, including a missing one, takes the
            // update branch.
            if (myContext.Request["SRNO"] == "0")
            {
                // Phone parts are joined with hyphens, e.g. ISD 91, STD 22 and number 1234567 give
                // "91-22-1234567"; missing parts leave bare hyphens such as "--". Convert.ToByte
                // turns "1" into 1 and a missing checkbox into 0, while a value such as "on"
                // throws and ends in "fail".
                Strsql = "insert into LOCATION_MAS(LOCATION,CONTACT_NAME,COMP_NAME,ADDRESS,PHONE_NO_1,PHONE_NO_2,MOBILE_NO,EMAIL_ID,CITY,STATE,COUNTRY,WEBSITE,SKYPE_ID,SALES_PERSON_1,SALES_PERSON_2,SALES_PERSON_3,SALES_PERSON_4,SALES_PERSON_5,ONLINE_MARKETING,CHAINA_MARKETING,STATUS,ISDEFAULT)values('" + SqlText(myContext.Request["txtLocation"]) + "','" + SqlText(myContext.Request["txtContactName"]) + "','" + SqlText(myContext.Request["txtCompName"]) + "','" + SqlText(myContext.Request["txtAddress"]) + "','" + SqlText(myContext.Request["txtISDPhoneNo"]) + "-" + SqlText(myContext.Request["txtSTDPhoneNo"]) + "-" + SqlText(myContext.Request["txtPhoneNo"]) + "','" + SqlText(myContext.Request["txtISDPhoneNo3"]) + "-" + SqlText(myContext.Request["txtSTDPhoneNo3"]) + "-" + SqlText(myContext.Request["txtPhoneNo3"]) + "','" + SqlText(myContext.Request["txtISDMobileNo1"]) + "-" + SqlText(myContext.Request["txtMobileNo1"]) + "','" + SqlText(myContext.Request["txtEmail1"]) + "','" + SqlText(myContext.Request["txtLocCity"]) + "','" + SqlText(myContext.Request["txtLocState"]) + "','" + SqlText(myContext.Request["ddlLocCountry"]) + "','" + SqlText(myContext.Request["txtWebsite"]) + "','" + SqlText(myContext.Request["txtSkypeID"]) + "','" + SqlText(myContext.Request["txtSalesPerson1"]) + "','" + SqlText(myContext.Request["txtSalesPerson2"]) + "','" + SqlText(myContext.Request["txtSalesPerson3"]) + "','" + SqlText(myContext.Request["txtSalesPerson4"]) + "','" + SqlText(myContext.Request["txtSalesPerson5"]) + "','" + SqlText(myContext.Request["txtOnlineMarketing"]) + "','" + SqlText(myContext.Request["txtChainaMarketing"]) + "','" + Convert.ToByte(myContext.Request["chkStatus"]) + "','" + Convert.ToByte(myContext.Request["chkIsDefault"]) + "')";

                dtb.ExecuteQuary(Strsql);

                return "Save";
            }
            else if (myContext.Request["SRNO"] != "0")
            {
                // Writes the same columns as the insert, with the same hyphen joining and byte
                // conversion, to the row whose SRNO matches the request.
                Strsql = "UPDATE LOCATION_MAS SET LOCATION ='" + SqlText(myContext.Request["txtLocation"]) + "',CONTACT_NAME  ='" + SqlText(myContext.Request["txtContactName"]) + "',COMP_NAME ='" + SqlText(myContext.Request["txtCompName"]) + "',ADDRESS ='" + SqlText(myContext.Request["txtAddress"]) + "',PHONE_NO_1 = '" + SqlText(myContext.Request["txtISDPhoneNo"]) + "-" + SqlText(myContext.Request["txtSTDPhoneNo"]) + "-" + SqlText(myContext.Request["txtPhoneNo"]) + "',PHONE_NO_2 ='" + SqlText(myContext.Request["txtISDPhoneNo3"]) + "-" + SqlText(myContext.Request["txtSTDPhoneNo3"]) + "-" + SqlText(myContext.Request["txtPhoneNo3"]) + "',MOBILE_NO ='" + SqlText(myContext.Request["txtISDMobileNo1"]) + "-" + SqlText(myContext.Request["txtMobileNo1"]) + "',EMAIL_ID ='" + SqlText(myContext.Request["txtEmail1"]) + "',CITY ='" + SqlText(myContext.Request["txtLocCity"]) + "',STATE ='" + SqlText(myContext.Request["txtLocState"]) + "',COUNTRY ='" + SqlText(myContext.Request["ddlLocCountry"]) + "',WEBSITE = '" + SqlText(myContext.Request["txtWebsite"]) + "',SKYPE_ID ='" + SqlText(myContext.Request["txtSkypeID"]) + "',SALES_PERSON_1 = '" + SqlText(myContext.Request["txtSalesPerson1"]) + "',SALES_PERSON_2 = '" + SqlText(myContext.Request["txtSalesPerson2"]) + "',SALES_PERSON_3 ='" + SqlText(myContext.Request["txtSalesPerson3"]) + "',SALES_PERSON_4 = '" + SqlText(myContext.Request["txtSalesPerson4"]) + "',SALES_PERSON_5 = '" + SqlText(myContext.Request["txtSalesPerson5"]) + "',ONLINE_MARKETING ='" + SqlText(myContext.Request["txtOnlineMarketing"]) + "',CHAINA_MARKETING ='" + SqlText(myContext.Request["txtChainaMarketing"]) + "',STATUS = '" + Convert.ToByte(myContext.Request["chkStatus"]) + "',ISDEFAULT = '" + Convert.ToByte(myContext.Request["chkIsDefault"]) + "' WHERE SRNO ='" + SqlText(myContext.Request["SRNO"]) + "'";
                dtb.ExecuteQuary(Strsql);

                return "Update";
            }
        }
        catch (Exception ex)
        {
            // Every error, whether from parsing or from the database, is reported only as "fail";
            // the exception itself is not returned.
            return "fail";
        }
        return DefaultLocationMsg;
    }
}
