/*
 * Exposes a JSON page method that finds a user by email address, stamps that user's email
 * verification date and returns the user ID as text: an empty string when no row matches, or
 * "Fail" when any step throws.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.Services;
using MainWebsite;
using System.Net.Mail;
using System.Web.Script.Serialization;
using System.Web.Script.Services;

public partial class User_VerifiedEmailID : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {

    }
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    [WebMethod(EnableSession = true)]
    public static string GetUserID(string EmailId)
    {
        try
        {

            PribevioSqlDB objDB = new PribevioSqlDB();
            DataTable DT = new DataTable();

            // Single quotes in the email are doubled so the value stays inside the SQL literal; a
            // null email becomes an empty string, so the query runs and finds no match.
            string UserNo = "SELECT USER_ID FROM USER_MAS WHERE EMAIL_ID ='" + (EmailId ?? "").Replace("'", "''") + "'";
            DT = objDB.GetData(UserNo);
            string USER = "";
            if (DT.Rows.Count > 0)
            {
                USER = DT.Rows[0]["user_ID"].ToString(); ;
                // Runs only when a match exists, so an unknown email changes nothing; if several
                // rows share the email, only the first row's ID is stamped and returned.
                string EMAIL_VERIFY_DATE = "UPDATE USER_MAS SET EMAIL_VERIFY_DATE=DBO.GET_CURRENT_DATE() WHERE USER_ID=" + USER + "";
                objDB.ExecuteQuary(EMAIL_VERIFY_DATE);
            }


            return USER;
        }
        catch (Exception ex)
        {
            return "Fail";
        }
    }


}
