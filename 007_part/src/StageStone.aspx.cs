/*
 * Exposes two page methods that run SP_SEStageNotOnSMandEC for one stage value. GetData returns
 * the rows as JSON through ShowStoneReport, and ExcelExport writes them to a spreadsheet and
 * returns its file name. Both return "Fail" on error.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.IO;
using System.Web.Services;
using System.Web.Script.Serialization;
using System.Net.Mail;
using MainWebsite.DataClass;
using MainWebsite;
using MainWebsite.WebLib;
 
public partial class User_StageStone : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {

    }

    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    public static string GetData(string Stage)
    {
        PribevioSqlDB objDataClass = new PribevioSqlDB();

        try
        {
            DataTable dt = new DataTable();
            // The stage is spliced into the command text with null treated as empty and each
            // single quote doubled, so O'Neil arrives as the literal 'O''Neil'.
            dt = objDataClass.GetData("SP_SEStageNotOnSMandEC'" + (Stage ?? "").Replace("'", "''") + "'");
            return ShowStoneReport.DataTableToJSONWithStringBuilder(dt);
        }
        catch (Exception ex)
        {
            // Unlike ExcelExport, this path returns Fail without logging the exception.
            return "Fail";
        }
    }

    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    public static string ExcelExport(string Stage)
    {
        DataTable dt = new DataTable();
        PribevioSqlDB objDataClass = new PribevioSqlDB();
        try
        {
            dt = objDataClass.GetData("SP_SEStageNotOnSMandEC'" + (Stage ?? "").Replace("'", "''") + "'");
            MainExcelExport objExce = new MainExcelExport();

            DirectoryInfo destinationDirectory = new DirectoryInfo(HttpContext.Current.Server.MapPath("~/Files/UploadStock/SummaryStock"));

            string[] selectedColumns = dt.Columns.Cast<DataColumn>().Select(x => x.ColumnName).ToArray();

            // Each space, colon and slash in the current time becomes an underscore so the
            // timestamp can form part of a file name, and its layout follows the server culture.
            string resultPath = "SAndEStageStoneList_" + (DateTime.Now.ToString()).Replace(" ", "_").Replace(":", "_").Replace("/", "_");
            objExce.CommonExcelExport(destinationDirectory, dt, selectedColumns, resultPath);

            // The caller gets the base name with .xlsx added, not a full path.
            string fileName = resultPath + ".xlsx";

            return fileName;
        }
        catch (Exception ex)
        {
            ExceptionHelper.AddException(ex);
            return "Fail";
        }
    }
}
