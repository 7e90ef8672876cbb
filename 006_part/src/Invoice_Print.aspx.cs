/*
 * Serves three script-callable page methods over invoice country detail rows. One returns all rows
 * as JSON with a read/unread flag, one marks a row read, and one runs a print procedure for a
 * sequence number. Each call builds its own data object.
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

public partial class User_InvoicePrint : System.Web.UI.Page
{
    private string country = string.Empty;

    protected void Page_Load(object sender, EventArgs e)
    {

    }

    /// <summary>
    /// Doubles single quotes so the value can sit inside a quoted SQL literal, and turns null into
    /// an empty string; for example, O'Brien becomes O''Brien.
    /// </summary>
    private static string SqlText(string value)
    {
        return (value ?? string.Empty).Replace("'", "''");
    }

    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static string PrintRecord(string SeqNo)
    {
        PribevioSqlDB dataClass = new PribevioSqlDB();

        // A null scalar becomes an empty string through Convert.ToString.
        string result = Convert.ToString(dataClass.ExecuteMyScalar("SP_INVOICE_PRINT '" + SqlText(SeqNo) + "'"));

        return result;
    }

    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static string GridData()
    {
        PribevioSqlDB dataClass = new PribevioSqlDB();
        DataTable DtRows = new DataTable();
        // Style 105 formats dates as dd-mm-yyyy, and a null or zero STATUS reads as NOTREAD.
        DtRows = dataClass.GetData("SELECT SEQ_NO, PACKET_NO AS [PACKET NO],PARTY_COMPANY AS [COMPANY NAME],CONVERT(VARCHAR(15),TRANS_DATE,105) AS [TRANS DATE],CASE WHEN STATUS IS NULL OR STATUS = 0 THEN 'NOTREAD' ELSE 'READ' END AS STATUS FROM INVOICE_COUNTRY_DETAIL");
        string result = JqueryPageMethod.DatatableToJson(DtRows);

        return result;
    }


    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static string UpdateRecord(string id)
    {
        try
        {
            PribevioSqlDB dataClass = new PribevioSqlDB();
            // Returns Success even when no row matches.
            dataClass.ExecuteQuary("UPDATE INVOICE_COUNTRY_DETAIL SET STATUS=1 WHERE SEQ_NO='" + SqlText(id) + "'");
            return "Success";
        }
        catch (Exception ex)
        {
            // Any exception is reported only as Fail.
            return "Fail";
        }
    }


}
