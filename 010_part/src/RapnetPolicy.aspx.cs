/*
 * Maintains the RAP_POLICY table. An admin uploads a spreadsheet, previews it in a client grid and
 * then commits it as upserts or deletes, and each change also clears RAP_STOCK_DATE on the
 * matching STOCK row. The static DtStock table carries data between postbacks: the upload handler
 * fills it from the file and renders it with grid flag 0, and the commit handler writes it to the
 * database. GetRapPolicyData then reloads DtStock with the saved rows and renders them with flag
 * 1. The ViewState overrides compare a toggling flag with a Session copy, so a browser-refresh
 * resubmit is not parsed again. A page method deletes one packet's policy for admin users and
 * returns the refreshed list.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using MainWebsite;
using MainWebsite.DataClass;
using System.Data.OleDb;
using System.IO;
using System.Text;
using MainWebsite.WebLib;
using System.Web.Script.Serialization;
using System.Web.Script.Services;
using System.Web.Services;

public partial class Admin_RapnetPolicy : System.Web.UI.Page
{
    private PribevioSqlDB Obj = new PribevioSqlDB();
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // DtStock is cleared just before the check, so on the first load the check always
            // fails and GetRapPolicyData always runs.
            DtStock = null;
            if (DtStock != null && DtStock.Rows.Count > 0)
            {
                string Json = JqueryPageMethod.DatatableToJson(DtStock);
                ScriptManager.RegisterStartupScript(this.Page, GetType(), "script", "TableGrid(" + Json + ",1);", true);
            }
            else
            {
                GetRapPolicyData();
            }
        }

    }
    /// <summary>
    /// Because the field is static, the table parsed on the upload postback is still there on the
    /// later commit postback.
    /// </summary>
    private static DataTable DtStock = new DataTable();
    protected void BtnUploadStock_Click(object sender, EventArgs e)
    {
        string MSg = "Fail";
        // One of the two options must be checked; InsertStock later selects upsert over delete in
        // UpdateDataTableToStock.
        if (InsertStock.Checked || DeleteStock.Checked)
        {
            if (RapExcelFileUpload.HasFile)
            {
                try
                {
                    LoaderId.Style.Add("display", "block");
                    string path = UploadPath(Server.MapPath("/Files/UploadStock/"), RapExcelFileUpload.FileName);
                    if (path == null)
                        throw new InvalidOperationException("Invalid file name.");
                    RapExcelFileUpload.SaveAs(path);
                    // _isRefresh is true when this postback replays an already handled form; the
                    // file is then saved but not parsed again.
                    if (!_isRefresh)
                    {
                        DtStock = null;
                        // The extension passed is the text after the first dot, so "rap.xlsx"
                        // gives "xlsx"; a name with no dot throws and ends in the catch below.
                        DtStock = UploadStock.ReadExcelStock(path, RapExcelFileUpload.PostedFile.FileName.Split('.')[1]);
                        if (DtStock != null && DtStock.Rows.Count > 0)
                        {
                            // All four columns must be present; missing ones are reported in this
                            // order, e.g. "RAP_DISC_PER,RAP_STAGE Columns Not found in Excel."
                            string ColumnsList = "RAP_PACKET_NO,RAP_REPORT_NO,RAP_DISC_PER,RAP_STAGE";
                            string[] MastColArr = ColumnsList.Split(',');
                            string ColumnNotFound = string.Empty;
                            foreach (string str in MastColArr)
                            {
                                if (!DtStock.Columns.Contains(str))
                                {
                                    ColumnNotFound += ((ColumnNotFound.Length > 0) ? "," : "") + str;
                                }
                            }
                            if (ColumnNotFound.Length == 0)
                            {
                                string Json = JqueryPageMethod.DatatableToJson(DtStock);
                                // Flag 0 shows the parsed file as a preview awaiting commit, while
                                // flag 1 elsewhere shows saved RAP_POLICY data.
                                ScriptManager.RegisterStartupScript(this.Page, GetType(), "script", "TableGrid(" + Json + ",0);", true);
                            }
                            else
                            {
                                MSg = ColumnNotFound + " Columns Not found in Excel.";
                                lblMsg.InnerText = MSg;
                                Page.ClientScript.RegisterStartupScript(typeof(string), "fadeMsg", "fade('" + lblMsg.ClientID + "');", true);
                                LoaderId.Style.Add("display", "none");
                            }
                        }
                        else
                        {
                            MSg = "Record not found.";
                            lblMsg.InnerText = MSg;
                            Page.ClientScript.RegisterStartupScript(typeof(string), "fadeMsg", "fade('" + lblMsg.ClientID + "');", true);
                            LoaderId.Style.Add("display", "none");
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The exception is logged and the loader is hidden, but no message is set in
                    // lblMsg.
                    ExceptionHelper.AddException(ex);
                    LoaderId.Style.Add("display", "none");
                }
            }
            else
            {
                lblMsg.InnerText = "Please select file.";
                Page.ClientScript.RegisterStartupScript(typeof(string), "fadeMsg", "fade('" + lblMsg.ClientID + "');", true);
                LoaderId.Style.Add("display", "none");
            }
        }
        else
        {
            lblMsg.InnerText = "Please select action.";
            Page.ClientScript.RegisterStartupScript(typeof(string), "fadeMsg", "fade('" + lblMsg.ClientID + "');", true);
            LoaderId.Style.Add("display", "none");
        }

    }
    protected void BtnReset_Click(object sender, EventArgs e)
    {
        DtStock = null;
        GetRapPolicyData();
    }
    /// <summary>
    /// The commit handler writes the previewed DtStock to the database, then reloads the saved data
    /// into the grid, which replaces the preview.
    /// </summary>
    protected void BtnUploadsStock_Click(object sender, EventArgs e)
    {
        if (DtStock != null && DtStock.Rows.Count > 0)
        {
            LoaderId.Style.Add("display", "block");
            string ResultCount = UpdateDataTableToStock(DtStock);
            DtStock = null;
            GetRapPolicyData();
        }
        else
        {
            lblMsg.InnerText = "session is null";
            Page.ClientScript.RegisterStartupScript(typeof(string), "fadeMsg", "fade('" + lblMsg.ClientID + "');", true);
        }
    }
    #region RESUBMISSION CONTROL

    private bool _refreshState;
    private bool _isRefresh;

    /// <summary>
    /// savedState is the two-slot array built by SaveViewState. Trace: a render stores false in
    /// Session and sends true; the postback posts true, which does not match, so it is not a
    /// refresh. That postback's render stores true and sends false. A browser refresh then posts
    /// the old true, which now matches Session, so _isRefresh becomes true.
    /// </summary>
    protected override void LoadViewState(object savedState)
    {
        object[] allStates = (object[])savedState;
        base.LoadViewState(allStates[0]);
        _refreshState = bool.Parse(allStates[1].ToString());
        _isRefresh = _refreshState == bool.Parse(Session["__ISREFRESH"].ToString());
    }

    /// <summary>
    /// Each render saves the current flag in Session and sends its negation in ViewState, so every
    /// new form carries a value that differs from Session.
    /// </summary>
    protected override object SaveViewState()
    {
        Session["__ISREFRESH"] = _refreshState;
        object[] allStates = new object[2];
        allStates[0] = base.SaveViewState();
        allStates[1] = !(_refreshState);
        return allStates;
    }
    #endregion
    private static string UploadPath(string baseFolder, string fileName)
    {
        string root = Path.GetFullPath(baseFolder);
        if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
            root += Path.DirectorySeparatorChar;
        string full = Path.GetFullPath(Path.Combine(root, Path.GetFileName(fileName)));
        return (full.StartsWith(root, StringComparison.OrdinalIgnoreCase) && full.Length > root.Length) ? full : null;
    }
    /// <summary>
    /// Convert.ToString turns null and DBNull into "", and each single quote is doubled, so a'b
    /// becomes a''b.
    /// </summary>
    private static string SqlValue(object Value)
    {
        return Convert.ToString(Value).Replace("'", "''");
    }
    /// <summary>
    /// Each row gets its own batch: an upsert or a delete on RAP_POLICY, followed by clearing
    /// RAP_STOCK_DATE on STOCK for that packet. Rows are sent one at a time, so an exception stops
    /// at the failing row and leaves earlier rows written. Both success and failure return an empty
    /// string.
    /// </summary>
    public string UpdateDataTableToStock(DataTable Dt)
    {
        try
        {
            StringBuilder strMsg = new StringBuilder();
            int Col = Dt.Rows.Count;
            // Every sheet column is copied into the statements, and the names are upper-cased to
            // form the RAP_POLICY column list.
            string[] allColumns = (from dc in Dt.Columns.Cast<DataColumn>() select dc.ColumnName).ToArray<string>();

            StringBuilder strp = new StringBuilder();
            StringBuilder stri = new StringBuilder();
            StringBuilder strd = new StringBuilder();
            string ColNames = string.Empty;
           
            for (int i = 0; i < Col; i++)
            {
                ColNames = string.Empty;
                strp = new StringBuilder();
                stri = new StringBuilder();
                strd = new StringBuilder();
                if (InsertStock.Checked)
                {
                    for (int j = 0; j < allColumns.Length; j++)
                    {
                        ColNames += ((ColNames.Length > 0) ? "," : "") + allColumns[j].ToUpper();
                        strd.Append(((strd.Length > 0) ? "," : "") + allColumns[j].ToUpper() + "='" + SqlValue(Dt.Rows[i][allColumns[j].ToUpper()]) + "'");
                        stri.Append(((stri.Length > 0) ? "," : "") + "'" + SqlValue(Dt.Rows[i][allColumns[j].ToUpper()]) + "'");
                    }
                    // RAP_POLICY_DATE is added to the column list, the UPDATE list and the VALUES
                    // list, with its value from dbo.GET_CURRENT_DATE() on the server.
                    ColNames += ",RAP_POLICY_DATE";
                    strd.Append(",RAP_POLICY_DATE=DBO.GET_CURRENT_DATE()");
                    stri.Append(",DBO.GET_CURRENT_DATE()");
                    // The existence test matches both packet and report number, but the UPDATE
                    // filters on packet number alone. For P1/R1 this gives IF EXISTS(... 'P1' AND
                    // ... 'R1') BEGIN UPDATE ... WHERE RAP_PACKET_NO='P1' END ELSE BEGIN INSERT
                    // ... END.
                    strp.Append("IF EXISTS(SELECT RAP_PACKET_NO FROM RAP_POLICY WHERE RAP_PACKET_NO ='" + SqlValue(Dt.Rows[i]["RAP_PACKET_NO"]) + "' AND RAP_REPORT_NO ='" + SqlValue(Dt.Rows[i]["RAP_REPORT_NO"]) + "') BEGIN UPDATE RAP_POLICY SET " + strd.ToString() + " WHERE RAP_PACKET_NO ='" + SqlValue(Dt.Rows[i]["RAP_PACKET_NO"]) + "' END ELSE BEGIN INSERT INTO RAP_POLICY ( " + ColNames + ") VALUES ( " + stri.ToString() + ") END ");
                    // The STOCK update is appended with no separator; a SQL Server batch accepts
                    // consecutive statements without one.
                    strp.Append("UPDATE STOCK SET RAP_STOCK_DATE=NULL WHERE PACKET_NO='" + SqlValue(Dt.Rows[i]["RAP_PACKET_NO"]) + "'");


                }
                else
                {
                    strp.Append("DELETE FROM RAP_POLICY WHERE RAP_PACKET_NO ='" + SqlValue(Dt.Rows[i]["RAP_PACKET_NO"]) + "'");
                    strp.Append("UPDATE STOCK SET RAP_STOCK_DATE=NULL WHERE PACKET_NO='" + SqlValue(Dt.Rows[i]["RAP_PACKET_NO"]) + "'");
                }

                // Rows with an empty or null packet number are skipped, though their statements
                // were still built.
                if (Dt.Rows[i]["RAP_PACKET_NO"].ToString() != "")
                {
                    Obj.ExecuteQuary(strp.ToString());

                }
            }

            return strMsg.ToString();
        }
        catch (Exception)
        {
            return "";
        }
    }
    /// <summary>
    /// The columns are aliased for display, and the result replaces DtStock. The grid gets flag 1
    /// with the rows, or the literal 'NO_RECORD' when the query yields null or no rows.
    /// </summary>
    public void GetRapPolicyData()
    {
        string Strm = "";
        Strm = "SELECT RAP_PACKET_NO AS [Packet No],RAP_REPORT_NO AS [Report No],RAP_DISC_PER AS [Disc%] ,RAP_STAGE AS[Stage] FROM RAP_POLICY";

        DtStock = Obj.GetData(Strm);
        if (DtStock != null && DtStock.Rows.Count > 0)
        {
            string Json = JqueryPageMethod.DatatableToJson(DtStock);
            ScriptManager.RegisterStartupScript(this.Page, GetType(), "script", "TableGrid(" + Json + ",1);", true);
        }
        else
        {
            ScriptManager.RegisterStartupScript(this.Page, GetType(), "script", "TableGrid('NO_RECORD',1);", true);
        }
    }
    /// <summary>
    /// Only sessions whose USER_TYPE is ADMIN or SUPER_ADMIN can delete; others get "Fail". The
    /// argument must match one RAP_PACKET_NO exactly. After deleting, the method clears that
    /// packet's stock date and reloads DtStock. It returns the rows as JSON, "NO_RECORD" when the
    /// table is empty, or "Fail" on any exception.
    /// </summary>
    [WebMethod(EnableSession = true), ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static string DeleteStonePolicy(string PACKET_NOS)
    {
        try
        {
            if (Convert.ToString(HttpContext.Current.Session["USER_TYPE"]) != "ADMIN" && Convert.ToString(HttpContext.Current.Session["USER_TYPE"]) != "SUPER_ADMIN")
                return "Fail";
            PribevioSqlDB objData = new PribevioSqlDB();
            objData.ExecuteQuary("DELETE FROM RAP_POLICY WHERE RAP_PACKET_NO='" + PACKET_NOS.Replace("'", "''") + "'");
            DtStock = null;
            objData.ExecuteQuary("UPDATE STOCK SET RAP_STOCK_DATE=NULL WHERE PACKET_NO='" + PACKET_NOS.Replace("'", "''") + "'");

            string strSql;
            strSql = "SELECT RAP_PACKET_NO AS [Packet No],RAP_REPORT_NO AS [Report No],RAP_DISC_PER AS [Disc%] ,RAP_STAGE AS[Stage] FROM RAP_POLICY";
            DtStock = objData.GetData(strSql);
            if (DtStock != null && DtStock.Rows.Count > 0)
            {
                string JsonString = JqueryPageMethod.DatatableToJson(DtStock);
                return JsonString;
            }
            else
            {
                return "NO_RECORD";
            }

        }
        catch (Exception)
        {
            return "Fail";
        }
    }
}
