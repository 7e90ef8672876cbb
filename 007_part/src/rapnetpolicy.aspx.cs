/*
 * Page methods called from client script manage the RAP_POLICY table and report plain status
 * strings instead of throwing. DeleteStonePolicy removes a packet's policy row and clears
 * RAP_STOCK_DATE on the matching STOCK row. SavePolicyPacket hands a packet number to the
 * SaveRapnetPolicy procedure, and StonePolicy returns every policy row as JSON. Packet numbers go
 * into SQL text through SqlText, and each method turns any exception into "Fail".
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using MainWebsite;
using MainWebsite.DataClass;
using System.Web.Services;
using System.Web.Script.Serialization;
public partial class User_rapnetpolicy : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {

    }

    /// <summary>
    /// Null becomes an empty string and each single quote is doubled, so A'B becomes A''B and the
    /// value stays inside the quoted SQL literal.
    /// </summary>
    private static string SqlText(string value)
    {
        return value == null ? "" : value.Replace("'", "''");
    }

    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    public static string DeleteStonePolicy(string PACKET_NOS)
    {
        try
        {
            // Callers with no USER_ID in session get "Fail" before any SQL runs.
            if (HttpContext.Current.Session["USER_ID"] == null)
                return "Fail";
            PribevioSqlDB objPribevioSqlDB = new PribevioSqlDB();

            // The two statements run one after the other, so if the stock update throws, the
            // policy row is already gone and the method still returns "Fail".
            objPribevioSqlDB.ExecuteQuary("DELETE FROM RAP_POLICY WHERE RAP_PACKET_NO='" + SqlText(PACKET_NOS) + "'");
            objPribevioSqlDB.ExecuteQuary("UPDATE STOCK SET RAP_STOCK_DATE=NULL WHERE PACKET_NO='" + SqlText(PACKET_NOS) + "'");

            return "Success";
        }
        catch (Exception ee)
        {
            return "Fail";
        }
    }

    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    public static string SavePolicyPacket(string PACKET_NO)
    {
        try
        {
            PribevioSqlDB objPribevioSqlDB = new PribevioSqlDB();

            // The procedure's result is not read, so "Success" only means no exception was thrown.
            objPribevioSqlDB.GetData("SaveRapnetPolicy '" + SqlText(PACKET_NO) + "'");

            return "Success";
        }
        catch (Exception ee)
        {
             return "Fail";
        }
    }

    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    public static string StonePolicy()
    {
        try
        {
            PribevioSqlDB objPribevioSqlDB = new PribevioSqlDB();

            DataTable dt = null;
            string strQuery = "SELECT RAP_PACKET_NO AS [Packet No],RAP_REPORT_NO AS [Report No],RAP_DISC_PER AS [Disc%] ,RAP_STAGE AS[Stage] FROM RAP_POLICY";
            dt = objPribevioSqlDB.GetData(strQuery);
            // A null or empty table gives "NO_RECORD" rather than JSON, which lets the caller tell
            // "no rows" apart from "Fail".
            if (dt != null && dt.Rows.Count > 0)
            {
                string strJSON = JqueryPageMethod.DatatableToJson(dt, 0, null);
                return strJSON;
            }
            else
            {
                return "NO_RECORD";
            }
        }
        catch (Exception ee)
        {
            return "Fail";
        }
    }
}
