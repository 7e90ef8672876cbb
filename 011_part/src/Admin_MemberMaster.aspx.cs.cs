/*
 * Exposes a script-callable JSON web method that copies email-account settings from request values
 * into an EMAIL_MAS object and submits it as an insert or an update. The caller learns the result
 * only from the returned message string.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;
using System.Web.Services;
using System.Web.Script.Serialization;


public partial class Admin_MemberMaster : System.Web.UI.Page
{
    #region Declaration

    #endregion
    protected void Page_Load(object sender, EventArgs e)
    {

    }

    /// <summary>
    /// UseHttpGet lets script callers reach this over GET, so the values below can arrive in the
    /// query string.
    /// </summary>
    [System.Web.Services.WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json, UseHttpGet = true)]
    public static string SaveUserEmail()
    {
        HttpContext curContext = HttpContext.Current;

        try
        {
            EMAIL_MAS objSave = new EMAIL_MAS();

            objSave.USER_NAME = curContext.Request["ddlUserName"];
            // Convert.ToInt16 turns a missing value into 0, but throws on non-numeric or
            // out-of-range text, which the catch below turns into the generic message.
            objSave.USER_CODE = Convert.ToInt16(curContext.Request["ddlusercode"]);
            objSave.LOCATION = curContext.Request["ddlLocation"];
            objSave.DISPLAY_NAME = curContext.Request["txtdisplayname"];
            objSave.SENDER_ID = curContext.Request["txtSender"];
            objSave.EMAIL_ID = curContext.Request["txtemailid"];
            objSave.PASSWORD = curContext.Request["txtpassword"];
            objSave.CC_EMAIL_ID = curContext.Request["txtccemail"];
            objSave.SMTP_HOST_NAME = curContext.Request["txtsmtphost"];
            objSave.SMTP_PORT = curContext.Request["txtsmtpport"];
            objSave.POP_HOST_NAME = curContext.Request["txtpophost"];
            objSave.POP_PORT = curContext.Request["txtpopport"];
            objSave.USE_SSL = Convert.ToInt16(curContext.Request["chkssl"]);
            objSave.STATUS = Convert.ToInt16(curContext.Request["chkactive"]);
          

            // TransType 0 inserts with SRNO 0 and 1 updates the row named by SRNO; any other value
            // sets neither here, yet Submit1 still runs.
            if (Convert.ToInt16(curContext.Request["TransType"]) == 0)
            {
                objSave.TransType = EMAIL_MAS.TranType.Insert;
                objSave.SRNO = 0;
            }
            else if (Convert.ToInt16(curContext.Request["TransType"]) == 1)
            {
                objSave.TransType = EMAIL_MAS.TranType.Update;
                objSave.SRNO = Convert.ToInt16(curContext.Request["SRNO"]);
            }


            objSave.Submit1();
        }
        catch (Exception)
        {
            // Every exception from parsing or Submit1 produces this same text, not only
            // duplicates.
            return "Duplicate Email Id";
        }
        // Reached only when Submit1 returns without throwing.
        return "Record Saved Successfully..";
    }

}
