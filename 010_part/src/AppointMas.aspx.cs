/*
 * Exposes appointment records to page script through three static JSON page methods: one reads the
 * master list, one updates a single appointment from posted JSON, and one deletes by sequence
 * number. Each hands storage work to DataContent or APPOINT_MAS.AdminSubmit. Each logs any
 * exception through ExceptionHelper and then answers with the literal string "ERROR" instead of
 * throwing. Page_Load stores the configured connection string in DataContent. The static methods
 * run without the page lifecycle, so they use whatever value that shared static member holds.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using MainWebsite;
using System.Configuration;
using MainWebsite.WebLib;
using MainWebsite.DataClass;
using System.Web.Services;
using System.Web.Services.Configuration;
using System.Security.Cryptography;
using System.Net.Mail;
using System.Data.SqlClient;
using System.Data.OleDb;
using OfficeOpenXml;
using System.Web.Script.Serialization;
using System.Web.Script.Services;

public partial class Admin_AppointMas : System.Web.UI.Page
{
    /// <summary>
    /// Returns the string built by DataContent.GetAppointMaster, or "ERROR" if that call throws.
    /// </summary>
    [WebMethod(EnableSession = true), ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static string GetAppointMaster(int UserSeq)
    {
        try
        {
            return DataContent.GetAppointMaster();
        }
        catch (Exception ex)
        {
            ExceptionHelper.AddException(ex);
            return "ERROR";
        }
    }

    [WebMethod(EnableSession = true), ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static string ManageAppointMaster(string APPOINT_SET_MAS)
    {
        try
        {
            HttpContext myContext = HttpContext.Current;
            JavaScriptSerializer js = new JavaScriptSerializer();
            // Expects a JSON array of appointment objects and uses only element 0. An empty array
            // throws an index error, which the catch turns into "ERROR".
            APPOINT_MAS[] WeddingSetMaster = js.Deserialize<APPOINT_MAS[]>(APPOINT_SET_MAS.ToString());


            APPOINT_MAS mstParty = new APPOINT_MAS();


            mstParty.SEQ_NO = Utilities.StrToInt(WeddingSetMaster[0].SEQ_NO);
            mstParty.APPROVED_TYPE = Convert.ToString(WeddingSetMaster[0].APPROVED_TYPE);
            mstParty.APPROVED_BY = Convert.ToString(WeddingSetMaster[0].APPROVED_BY);
            mstParty.COMMENTS = Convert.ToString(WeddingSetMaster[0].COMMENTS);
            mstParty.CONF_DATE = Convert.ToDateTime(WeddingSetMaster[0].CONF_DATE);
            mstParty.CONF_TIME = Convert.ToDateTime(WeddingSetMaster[0].CONF_TIME);
            // The record is always submitted as an update keyed by SEQ_NO, so the message chosen
            // below reflects TransType as it stands after AdminSubmit returns.
            mstParty.TransType = APPOINT_MAS.TranType.UPDATE;
            mstParty.AdminSubmit();
            if (mstParty.TransType == APPOINT_MAS.TranType.INSERT)
                return DataContent.SaveMsg;
            else
                return DataContent.UpdateMsg;
        }
        catch (Exception ex)
        {
            ExceptionHelper.AddException(ex);
            return "ERROR";
        }
    }

    [WebMethod(EnableSession = true), ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static string DeleteAppointMaster(string SeqNo)
    {
        try
        {
            APPOINT_MAS WMaster = new APPOINT_MAS();
            WMaster.SEQ_NO = Utilities.StrToInt(SeqNo);
            WMaster.CONF_DATE = DateTime.Now;
            WMaster.CONF_TIME = DateTime.Now;
            WMaster.TransType = APPOINT_MAS.TranType.DELETE;
            // AdminSubmit's result is compared as a string: "USE" maps to the conflict message,
            // and any other value, null included, is reported as a successful delete.
            string Result = Convert.ToString(WMaster.AdminSubmit());
            if (Result == "USE")
            {
                return DataContent.ConflictMsg;
            }
            else
            {
                return DataContent.DeleteMsg;
            }

        }
        catch (Exception ex)
        {
            ExceptionHelper.AddException(ex);
            return "ERROR";
        }
    }
   

    protected void Page_Load(object sender, EventArgs e)
    {
        // A missing WebConnectionString entry makes ToString throw here.
        DataContent.WebConnString = ConfigurationManager.ConnectionStrings["WebConnectionString"].ToString();
    }
}
