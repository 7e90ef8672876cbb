/*
 * Serves two AJAX page methods for a distribution screen, and both require a signed-in session.
 * The first stores two percentage values and a priority target through a stored procedure, then
 * runs a stock distribution job. The second builds an export file of the distributed stock and
 * returns its path. Both allow a call only when the session has a USER_ID and no VISITOR_ID. Each
 * returns a plain status string for the client to act on.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.IO;
using System.Web.Services;
using System.Web.Script.Serialization;
using System.Net.Mail;
using System.Globalization;
using MainWebsite.DataClass;
using MainWebsite;
using MainWebsite.WebLib;

public partial class User_SetBnJmlPriority : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {

    }

    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    public static string UPDATE_JA_BN_DISTRIBUTION(string BN_PER, string JA_PER, string PRIORITY_TO)
    {
        // A visitor session gets "FAIL" even if it also has a USER_ID, and no database object is
        // created.
        if (HttpContext.Current.Session["USER_ID"] == null || HttpContext.Current.Session["VISITOR_ID"] != null)
        {
            return "FAIL";
        }

        PribevioSqlDB objDataClass = new PribevioSqlDB();

        try
        {
            decimal bnPer;
            decimal jaPer;
            // Both values are parsed with NumberStyles.Float and the invariant culture, so "12.5"
            // is accepted and "12,5" is rejected. They are then written back as invariant text, so
            // only numeric text reaches the command.
            if (!decimal.TryParse(BN_PER, NumberStyles.Float, CultureInfo.InvariantCulture, out bnPer) || !decimal.TryParse(JA_PER, NumberStyles.Float, CultureInfo.InvariantCulture, out jaPer))
            {
                return "FAIL";
            }

            // A null PRIORITY_TO becomes empty, and single quotes are doubled so the value stays
            // inside one quoted literal.
            string squery = " EXEC INSERT_UPDATE_JA_BN_DISTRIBUTION " + bnPer.ToString(CultureInfo.InvariantCulture) + "," + jaPer.ToString(CultureInfo.InvariantCulture) + ", '" + (PRIORITY_TO ?? "").Replace("'", "''") + "'";
            objDataClass.ExecuteQuary(squery);
            // The job runs only after the update returned without throwing, so it works from the
            // newly stored split.
            objDataClass.ExecuteMyScalar("SP_FTP_STOCK_DISTRIBUTION_JOB");
            return "Success";
        }
        catch (Exception ex)
        {
            // Bad input and any exception give the same "FAIL". If only the job threw, the update
            // is already stored.
            return "FAIL";
        }
    }

    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    public static string ShareStock()
    {
        try
        {
            MainExcelExport objExcelExport = new MainExcelExport();
            string fileName = "";
            string tablename = "BnJaDistributedStock";
            char Splitter = ',';

            if (HttpContext.Current.Session["USER_ID"] != null && HttpContext.Current.Session["VISITOR_ID"] == null)
            {
                DataTable dt2 = new DataTable();
                
                dt2 = DataQuery.GetDataTable("GET_BN_JA_DISTRIBUTION_EXCEL_DATA");
                // An empty result gives "NODATA", which is also what the catch returns, so the
                // client treats both cases alike.
                if (dt2.Rows.Count > 0)
                {

                    // The comma-separated list splits into 24 header names, which go to the
                    // exporter in this order along with the table.
                    string columnData = "Portal Name,Packet No,Stage,Loc,Cts,Shp,Col,Shade,Purity,Cut,Pol,Sym,Fls,Lab,Report No,Len,Wid,Dep,Dep%,Tbl%,Brilliancy,Rate,Disc%,Portal Disc%";
                    string[] headerSplit = columnData.Split(Splitter);

                    DirectoryInfo destinationDirectory = new DirectoryInfo(HttpContext.Current.Server.MapPath("~/Files/Stock"));
                    string resultPath = objExcelExport.BnJaExcelExport(destinationDirectory, dt2, headerSplit, tablename);
                    fileName = resultPath;
                }
                else
                {
                    fileName = "NODATA";
                }
            }
            else
            {
                // "REDIRECT" tells the client the session check failed.
                fileName = "REDIRECT";
            }
            return fileName;
        }
        catch (Exception ex)
        {
            return "NODATA";
        }
    }
}
