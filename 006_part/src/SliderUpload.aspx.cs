/*
 * Page methods for managing slider entries: reading them as JSON, deleting an image file, hiding
 * an entry, and inserting or updating one. Each method builds SQL text for PribevioSqlDB, with
 * strings passed through SqlText.Quote and ids through SqlText.Number. Except for the image
 * delete, every method catches failures and returns "Fail" in place of throwing.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.IO;
using MainWebsite;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography;
using System.Web.Services;
using MainWebsite.DataClass;
using System.Web.Script.Serialization;
using System.Web.Script.Services;

public partial class User_SliderUpload : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {

    }

    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static string GetNotification(string id, string TYPES)
    {
        PribevioSqlDB pribevioObj = new PribevioSqlDB();
        try
        {
            DataTable dtNotification = new DataTable();
            // The stored procedure receives both values as quoted strings, and its table is
            // converted straight to JSON.
            dtNotification = pribevioObj.GetData("rallerexdb.dbo.SP_GET_SLIDER_IMAGE '" + SqlText.Quote(id) + "','" + SqlText.Quote(TYPES) + "'");
            return ShowStoneReport.DataTableToJSONWithStringBuilder(dtNotification);
        }
        catch (Exception)
        {
            return "Fail";
        }
    }

    [ScriptMethod(UseHttpGet = true, ResponseFormat = ResponseFormat.Json)]
    [WebMethod(EnableSession = true)]
    public static string DeleteImageMediaMaster(string Srno)
    {
        System.Web.HttpContext context = System.Web.HttpContext.Current;
        string tblName = string.Empty;

        try
        {
            string sqlstr = string.Empty;
            PribevioSqlDB pribevioObj = new PribevioSqlDB();
            // A missing Image value is null, not "", so it still enters this block. Its ?? "" then
            // resolves to the slider folder itself, which File.Exists reports false for, so
            // nothing is deleted.
            if (context.Request["Image"] != "")
            {
                string sliderFolder = Path.GetFullPath(HttpContext.Current.Server.MapPath("~/Media/Slider/"));
                // The trailing separator makes the prefix test below reject sibling folders such
                // as a "SliderOld" folder, whose path would otherwise begin with the same text.
                if (!sliderFolder.EndsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    sliderFolder += Path.DirectorySeparatorChar;
                }
                // Relative segments are resolved first, so a name like "../x.jpg" that lands
                // outside the slider folder fails the prefix test and is skipped without error. A
                // plain "a.jpg" is deleted from the folder.
                string imagePath = Path.GetFullPath(Path.Combine(sliderFolder, context.Request["Image"] ?? ""));
                if (imagePath.StartsWith(sliderFolder, StringComparison.OrdinalIgnoreCase) && File.Exists(imagePath))
                {
                    File.Delete(imagePath);
                }
            }

            // "0" skips the database update. A missing Srno is null, so it passes this test and
            // Number turns it into NULL.
            if(context.Request["Srno"] != "0")
            {
                sqlstr = "update  rallerexdb.dbo.SLIDER_PAGE set IMAGE_NAME =''  WHERE SEQ_NO = " + SqlText.Number(context.Request["Srno"]) + " ";
                pribevioObj.ExecuteQuary(sqlstr);
            }            
            return "Success";
        }
        catch (Exception ex)
        {
            throw ex;
        }
    }

    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    [WebMethod(EnableSession = true)]
    public static string DeleteNotification(string id)
    {
        PribevioSqlDB pribevioObj = new PribevioSqlDB();
        try
        {
            // Hides the entry by clearing IS_SLIDER instead of deleting the row. The statement is
            // run through the scalar call and its return value is ignored.
            pribevioObj.ExecuteMyScalar("update  rallerexdb.dbo.SLIDER_PAGE set IS_SLIDER = 0  WHERE SEQ_NO = " + SqlText.Number(id) + "");

            return "Success";
        }
        catch (Exception)
        {
            return "Fail";
        }
    }

    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json, UseHttpGet = true)]
    public static string SaveNotification()
    {
        PribevioSqlDB pribevioObj = new PribevioSqlDB();
        System.Web.HttpContext context = System.Web.HttpContext.Current;
        DateTime? FromDate = null, ToDate = null;
        try
        {

            // Both dates must be exactly dd-MM-yyyy; any other form throws, and the catch returns
            // Fail before any database write. The round trip through yyyy-MM-dd keeps only the
            // date part, at midnight.
            FromDate = Convert.ToDateTime((DateTime.ParseExact(context.Request["txtFromDate"], "dd-MM-yyyy", null)).ToString("yyyy-MM-dd"));
            ToDate = Convert.ToDateTime((DateTime.ParseExact(context.Request["txtToDate"], "dd-MM-yyyy", null)).ToString("yyyy-MM-dd"));
            string DESCRIPTION = context.Request["DESCRIPTION"];
            string SEQ_NO = context.Request["SEQ_NO"];
            string IMAGE_PATH = context.Request["IMAGE_PATH"];
            string SEARCH_CRITERIA = context.Request["SEARCH_CRITERIA"];
            string DASHBOARD = context.Request["DASHBOARD"];
            string PRIORITY = context.Request["PRIORITY"];
            string EXCLUSIVE = context.Request["EXCLUSIVE"];
            string INSERT = context.Request["INSERT"];


            // Both branches call the same procedure. INSERT equal to "1" sends @ID = 0 unquoted,
            // while any other value, including a missing one, sends SEQ_NO as a quoted string.
            if (INSERT == "1")
            {
                pribevioObj.ExecuteQuary("rallerexdb.dbo.SP_INSERT_SLIDER_NAME " + " @ID = 0 ," +
                    "@DESCRIPTION ='" + SqlText.Quote(DESCRIPTION) + "'," +
                    "@FROM_DATE='" + FromDate + "'," +
                    "@TO_DATE='" + ToDate + "'," +
                    "@IMAGE_NAME='" + SqlText.Quote(IMAGE_PATH) + "'," +
                    "@SEARCH_CRITERIA='" + SqlText.Quote(SEARCH_CRITERIA) + "'," +
                    "@DASHBOARD='" + SqlText.Quote(DASHBOARD) + "'," +
                    "@PRIORITY='" + SqlText.Quote(PRIORITY) + "'," +
                    "@EXCLUSIVE='" + SqlText.Quote(EXCLUSIVE) + "'");
            }
            else
            {
                pribevioObj.ExecuteQuary("rallerexdb.dbo.SP_INSERT_SLIDER_NAME " + " @ID = '" + SqlText.Quote(SEQ_NO) + "' ," +
                    "@DESCRIPTION ='" + SqlText.Quote(DESCRIPTION) + "'," +
                    "@FROM_DATE='" + FromDate + "'," +
                    "@TO_DATE='" + ToDate + "'," +
                    "@IMAGE_NAME='" + SqlText.Quote(IMAGE_PATH) + "'," +
                    "@SEARCH_CRITERIA='" + SqlText.Quote(SEARCH_CRITERIA) + "'," +
                    "@DASHBOARD='" + SqlText.Quote(DASHBOARD) + "'," +
                    "@PRIORITY='" + SqlText.Quote(PRIORITY) + "'," +
                    "@EXCLUSIVE='" + SqlText.Quote(EXCLUSIVE) + "'");
            }

            return "Success";
        }
        catch (Exception ex)
        {
            return "Fail";
        }
    }
}
