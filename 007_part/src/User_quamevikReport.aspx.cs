/*
 * Page method that requests SP_GET_QUAMEVIK_REPORT through PribevioSqlDB.GetData and returns the
 * table as JSON text built by ShowStoneReport.DataTableToJSONWithStringBuilder. Any exception
 * inside the try makes it return the string Fail instead.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using MainWebsite;
using MainWebsite.DataClass;
using System.Web.Script.Serialization;
using System.Web.Script.Services;
using System.Web.Services;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Web.Configuration;

public partial class User_quamevikReport : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {

    }

    [System.Web.Script.Services.ScriptMethod( ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    [WebMethod(EnableSession = true)]
    public static string GetNotification()
    {
        // The PribevioSqlDB instance is created outside the try, so a failure here is not turned
        // into Fail.
        PribevioSqlDB pribevioSqlDB = new PribevioSqlDB();
        try
        {
            System.Data.DataTable Notification = new System.Data.DataTable();
            Notification = pribevioSqlDB.GetData("SP_GET_QUAMEVIK_REPORT");
            return ShowStoneReport.DataTableToJSONWithStringBuilder(Notification);
        }
        catch (Exception ex)
        {
            return "Fail";
        }
       
    }
}
