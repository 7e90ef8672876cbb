/*
 * Imports packet numbers from the first column of Sheet1 in an uploaded Excel 97-2003 workbook
 * into dbo.EXCLUSIVE_STONES, and returns that table as JSON to client script. The upload handler
 * resolves a save path under the stock folder and saves the file. It reads the sheet through the
 * Jet OLE DB provider and inserts each packet number that no row holds yet. A file whose extension
 * is not ".xls" is deleted again after saving. The page method returns all rows as JSON, or "NO"
 * when the query yields null or no rows.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.IO;
using System.Data;
using System.Data.OleDb;
using System.Text.RegularExpressions;

using o = OfficeOpenXml;
using MainWebsite;
using System.Web.Services;
using System.Web.Script.Services;
public partial class ImportExclusiveStone : System.Web.UI.Page
{    
    protected void Page_Load(object sender, EventArgs e)
    {

    }
    /// <summary>
    /// Path.GetFileName drops any folder part of the client name, so "..\a.xls" resolves to root +
    /// "a.xls". Null is returned when the result lies outside root or equals root itself, as with
    /// an empty name.
    /// </summary>
    private static string UploadPath(string baseFolder, string fileName)
    {
        string root = Path.GetFullPath(baseFolder);
        // The trailing separator stops a sibling such as "...\stock2\x" from passing the prefix
        // test against "...\stock".
        if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
            root += Path.DirectorySeparatorChar;
        string full = Path.GetFullPath(Path.Combine(root, Path.GetFileName(fileName)));
        return (full.StartsWith(root, StringComparison.OrdinalIgnoreCase) && full.Length > root.Length) ? full : null;
    }
    protected void btnImport_Click(object sender, EventArgs e)
    {
        if (fuStockFile.HasFile)
        {
            Regex myReg = new Regex(@"^((https?|ftp)://|(www|ftp)\.)[a-z0-9-]+(\.[a-z0-9-]+)+([/?].*)?$", RegexOptions.Multiline);
            string fileLocation = UploadPath(Server.MapPath("~/stock/"), fuStockFile.FileName);
            if (fileLocation == null)
            {
                lblMsg.Text = "Select Excel[2003] .xls File only.";
                return;
            }

            // Any earlier upload with the same name is removed before the new file is saved in its
            // place.
            if (System.IO.File.Exists(fileLocation))
            {
                System.IO.File.Delete(fileLocation);
            }

            fuStockFile.SaveAs(fileLocation);
            string fileExtn = System.IO.Path.GetExtension(fileLocation);
            // The comparison is exact and case-sensitive, so "A.XLS" takes the else branch and is
            // deleted.
            if (fileExtn == ".xls")
            {
                string StrQuery = "";

                PribevioSqlDB objdb = new PribevioSqlDB();
                // HDR=YES makes row 1 the header row, so data starts at row 2, and IMEX=1 reads
                // mixed-type columns as text.
                string excelConnectionString = @"Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + fileLocation + ";Extended Properties='Excel 8.0;HDR=YES;IMEX=1;';";
                OleDbConnection connection = new OleDbConnection(excelConnectionString);
                connection.Open();
                OleDbDataAdapter adapter = new OleDbDataAdapter("select * from [Sheet1$]", connection);
                DataTable dt = new DataTable();
                adapter.Fill(dt);
              
              
                // Only column 0 of each row is used, with quotes doubled before it is placed in
                // the SQL text.
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    StrQuery = "SELECT PACKET_NO FROM dbo.EXCLUSIVE_STONES WHERE PACKET_NO='" + dt.Rows[i][0].ToString().Replace("'", "''") + "'";
                    object obj = objdb.ExecuteMyScalar(StrQuery);
                    // A null scalar is taken to mean that no row has this packet number, and the
                    // query text is swapped for the INSERT.
                    if (obj == null)
                    {
                        StrQuery = " INSERT INTO dbo.EXCLUSIVE_STONES VALUES('" + dt.Rows[i][0].ToString().Replace("'", "''") + "')";

                    }
                    // When the packet already exists, StrQuery still holds the SELECT, so this
                    // call runs the lookup again instead of inserting.
                    objdb.ExecuteQuary(StrQuery);
                }
                connection.Close();
                lblMsg.Text = "Records uploaded sucessfully.";
            }
            else
            {
                System.IO.File.Delete(fileLocation);
                lblMsg.Text = "Select Excel[2003] .xls File only.";
            }
        }
    }
    /// <summary>
    /// This is a session-enabled page method that client script calls by HTTP GET and that answers
    /// in JSON; it only delegates to GetExclusiveStonesList.
    /// </summary>
    [WebMethod(EnableSession = true), ScriptMethod(ResponseFormat = ResponseFormat.Json, UseHttpGet = true)]
    public static string GetExclusiveStones()
    {
        return GetExclusiveStonesList();
        
    }
    public static string  GetExclusiveStonesList()
    {
        string Msg = "";
        PribevioSqlDB objdb = new PribevioSqlDB();
        string strSql;
        strSql = "SELECT * FROM dbo.EXCLUSIVE_STONES";
        DataTable dsExclusive = objdb.GetData(strSql);
        if (dsExclusive != null && dsExclusive.Rows.Count > 0)
        {
            Msg = JqueryPageMethod.DatatableToJson(dsExclusive, 0);
            return Msg;
        }
        else
        {
            Msg = "NO";
            return Msg;
        }
    }
}
