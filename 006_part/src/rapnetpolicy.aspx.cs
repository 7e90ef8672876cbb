/*
 * Backs page methods for a stone-removal policy list and a packet lookup. Each one builds a stored
 * procedure call as text and runs it through PribevioSqlDB. String arguments pass through SqlText,
 * and each call reads the caller's user id from session through CurrentUserId. Every method
 * catches all exceptions and returns "Fail"; otherwise it returns a status word or JSON text.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using MainWebsite;
using System.Web.Script.Services;
using System.Web.Script.Serialization;
using System.Web.Services;

public partial class User_rapnetpolicy : System.Web.UI.Page
{
    /// <summary>
    /// Set on each page load, but the page methods below don't read it; they take the id from
    /// session through CurrentUserId.
    /// </summary>
    static string userid = string.Empty;

    protected void Page_Load(object sender, EventArgs e)
    {
        userid = Convert.ToString(Session["USER_ID"]);
    }

    /// <summary>
    /// Null becomes an empty string and each single quote is doubled, so a'b becomes a''b, keeping
    /// the value inside its quoted argument.
    /// </summary>
    private static string SqlText(string value)
    {
        return (value ?? string.Empty).Replace("'", "''");
    }

    private static string CurrentUserId()
    {
        // A missing session value converts to an empty string, which then appears as nothing after
        // the comma in the command text.
        return Convert.ToString(HttpContext.Current.Session["USER_ID"]);
    }


    #region "WaitingList"
    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static string DeleteStonePolicy(string SEQ_NO)
    {
        try
        {
            PribevioSqlDB ds = new PribevioSqlDB();
            // Only SEQ_NO and the user id vary: the first four arguments are empty and the action
            // is 'DELETE'. "Success" is returned without reading any result.
            ds.GetData("SP_REMOVE_DATA_FROM_UPLOAD '','','','','DELETE','" + SqlText(SEQ_NO) + "'," + CurrentUserId());
            return "Success";
        }
        catch (Exception ex)
        {
            return "Fail";
        }
    }

    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    [WebMethod(EnableSession = true)]
    public static string SavePolicyPacket(string PACKET_NO, int HOURS, string FROMREMOVE, int REMOVEFROMWEBSITE, string APPROVEDBY, int COMPANY,string COMMENT)
    {
        try
        {
            string UploadStatus = "Success";

            PribevioSqlDB ds = new PribevioSqlDB();
            // The action is 'INSERT' with 0 in the sequence slot. HOURS and REMOVEFROMWEBSITE are
            // quoted, while the user id and COMPANY are not.
            DataTable checkstock = ds.GetData("SP_REMOVE_DATA_FROM_UPLOAD_New '" + SqlText(PACKET_NO) + "','" + HOURS + "','" + SqlText(FROMREMOVE) + "','" + REMOVEFROMWEBSITE + "','INSERT',0," + CurrentUserId() + ",'" + SqlText(COMMENT) + "','" + SqlText(APPROVEDBY) + "'," + COMPANY + "");
            // A first cell of "SUCCESS" keeps the status at "Success", and any other value gives
            // "MoreThanTwoAttempt". An empty result also leaves "Success".
            if (checkstock.Rows.Count > 0)
            {
                if (checkstock.Rows[0][0].ToString() == "SUCCESS")
                {
                    UploadStatus = "Success";
                }
                else
                {
                    UploadStatus = "MoreThanTwoAttempt";
                }
            }
            // The check is case-sensitive, and a null FROMREMOVE throws here and returns "Fail".
            // The packet number is passed to Rapnet.DeleteStock without SqlText.
            if (UploadStatus == "Success" && FROMREMOVE.Contains("RAPNET"))
            {
                Rapnet.DeleteStock(PACKET_NO);
            }
            return UploadStatus;
        }
        catch (Exception ex)
        {
            return "Fail";
        }
    }


    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static string StonePolicy(string TYPEDATA)
    {
        try
        {
            PribevioSqlDB ds = new PribevioSqlDB();
            DataTable Dt = null;
            string Cmd = "SP_GET_REMOVED_DATA_BJR '" + SqlText(TYPEDATA) + "'";
            Dt = ds.GetData(Cmd);
            // A null or empty table returns "NO_RECORD" rather than an empty JSON array.
            if (Dt != null && Dt.Rows.Count > 0)
            {
                string result = JqueryPageMethod.DatatableToJson(Dt);
                return result.ToString();
            }
            return "NO_RECORD";
        }
        catch (Exception ex)
        {
            return "Fail";
        }
    }

    #endregion

    #region "RAPNet"
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    [WebMethod(EnableSession = true)]
    public static string GetPacketDetail(string PACKET_NO)
    {
        try
        {
            PribevioSqlDB ds = new PribevioSqlDB();
            DataSet Ds = null;
            string jsonrelation = string.Empty;
            string json = string.Empty;
            string Cmd = "SP_GET_DATA_FOR_RAPNET '" + SqlText(PACKET_NO) + "'";
            Ds = ds.GetDataset(Cmd);
            if (Ds != null)
            {
                // Each table is converted only if it has rows; otherwise its field stays an empty
                // string. A missing second table throws and returns "Fail".
                if (Ds.Tables[0].Rows.Count > 0)
                {
                    jsonrelation = JqueryPageMethod.DatatableToJson(Ds.Tables[0]);
                }

                if (Ds.Tables[1].Rows.Count > 0)
                {
                    json = JqueryPageMethod.DatatableToJson(Ds.Tables[1]);
                }
                // ENTITY and SEYE hold JSON text that is serialized again as strings, so the
                // client must parse each one a second time.
                var r = new { ENTITY = jsonrelation, SEYE = json };

                JavaScriptSerializer serializer = new JavaScriptSerializer();

                string serializedResult = serializer.Serialize(r);

                return serializedResult;
            }
            return "NO_RECORD";
        }
        catch (Exception ex)
        {
            return "Fail";
        }
    }

    #endregion
}
