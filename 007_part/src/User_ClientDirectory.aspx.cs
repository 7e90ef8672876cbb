/*
 * Page methods called from client script, each returning a string that the ScriptMethod attribute
 * sends as JSON. Two forward a list type straight to DataQuery for client directory data. Two
 * export a salesman's directory to an Excel file under ~/Files through MainExcelExport and return
 * only the file name. SAVETRY saves a customer list against a salesman.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Data;
using System.Data.Sql;
using System.IO;
using MainWebsite;
using MainWebsite.DataClass;
using System.Web.Services;
using System.Web.Configuration;
using System.Web.Script.Serialization;
using System.Web.Script.Services;



public partial class User_ClientDirectory : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            
        }
    }

    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    public static string GetClientDirectory(string ListType)
    {
        return MainWebsite.DataClass.DataQuery.GetClientDirectory(ListType);
    }

    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    public static string GetClientDirectoryAllList(string ListType,int Status)
    {
        // Status is passed through as given, and this page does not check its value.
        return MainWebsite.DataClass.DataQuery.GetClientDirectoryAllList(ListType, Status);
    }

    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    public static string ExcelExportUserList(string ListType,string SalesManId)
    {
        try
        {
            // Slashes and colons become spaces, then every space becomes an underscore, so the
            // timestamp holds no path separators; the layout still follows the server culture's
            // date format.
            string flieName = "UserList_" + DateTime.Now.ToString().Replace("/", " ").Replace(":", " ").Replace(" ", "_");
            DirectoryInfo saveFile = new DirectoryInfo(HttpContext.Current.Server.MapPath("~/Files"));
            DataTable totalExcellatedContract = DataQuery.GetClientDirectoryTableExcel(ListType, "'" + SalesManId + "'",0);
            // On a null or empty table no file is written, yet the generated name is still
            // returned.
            if (totalExcellatedContract != null && totalExcellatedContract.Rows.Count > 0)
            {
                MainWebsite.MainExcelExport excelExport = new MainWebsite.MainExcelExport();
                // Every column of the result becomes a header, in table order.
                string[] columnNames = totalExcellatedContract.Columns.Cast<DataColumn>().Select(x => x.ColumnName).ToArray<String>();
                excelExport.CommonExcelExport(saveFile, totalExcellatedContract, columnNames, flieName);               
            }
            return flieName;
        }
        catch (Exception ex)
        {
            // Errors are logged and reported to the client as the string Fail rather than thrown.
            MainWebsite.WebLib.ExceptionHelper.AddException(ex);
            return "Fail";
        }
    }

    /// <summary>
    /// Same export as ExcelExportUserList, but with the fixed name UserList instead of a timestamp,
    /// and errors are rethrown rather than returned as Fail.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    public static string ExcelExportUserList1(string ListType, string SalesManId)
    {
        try
        {
            DirectoryInfo saveFile = new DirectoryInfo(HttpContext.Current.Server.MapPath("~/Files"));
            DataTable totalExcellatedContract = DataQuery.GetClientDirectoryTableExcel(ListType, "'" + SalesManId + "'",0);
            if (totalExcellatedContract != null && totalExcellatedContract.Rows.Count > 0)
            {
                MainWebsite.MainExcelExport excelExport = new MainWebsite.MainExcelExport();
                string[] columnNames = totalExcellatedContract.Columns.Cast<DataColumn>().Select(x => x.ColumnName).ToArray<String>();
                excelExport.CommonExcelExport(saveFile, totalExcellatedContract, columnNames, "UserList");
            }
            return "UserList";
        }
        catch (Exception ex)
        {
            throw ex;
        }
    }

    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    public static string SAVETRY(int SalesManId, string CustomerList,int status)
    {
        // -1 means no salesman was chosen, so a message is returned and nothing is saved.
        if (SalesManId == -1)
        {
            return "Not Select Salesman";
        }
        try
        {
            // The string from DataQuery.SaveTry is returned unchanged.
            return MainWebsite.DataClass.DataQuery.SaveTry(SalesManId, CustomerList, status);
        }
        catch (Exception ex)
        {
            MainWebsite.WebLib.ExceptionHelper.AddException(ex);
            return "Fail";
        }
    }
}
