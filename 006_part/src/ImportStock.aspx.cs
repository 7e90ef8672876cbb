/*
 * Imports stock rows from an uploaded Excel sheet into the IMPORT_STOCK table, one company at a
 * time. The load button saves the file, reads it into a DataTable kept in session as DtStock, and
 * renders it in the browser through a startup script. The confirm button then records an
 * EXCEL_UPLOAD_HISTORY row, maps each sheet column to a stock column via Cname, and normalises
 * each cell via CStr. It builds and runs one INSERT per row, then marks the history row with
 * STATUS 1. Static page methods let client script list past uploads, re-read a past upload's rows
 * as JSON, export them to an .xlsx file, or mail that file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;
using System.Web.Profile;
using System.Data.SqlClient;
using System.Configuration;
using System.IO;
using System.Web.Services;
using Newtonsoft.Json;
using System.Web.Script.Services;
using MainWebsite;
using MainWebsite.WebLib;
using WebLib = MainWebsite.WebLib;
using MainWebsite.DataClass;
using System.Text;

public partial class Admin_ImportStock : System.Web.UI.Page
{
    /// <summary>
    /// Toggled on every render and round-tripped through view state; LoadViewState compares it with
    /// the session copy to spot a re-posted older form.
    /// </summary>
    private bool _refreshState;
    /// <summary>
    /// True when the current postback came from a form that has already been answered;
    /// ReadExcelStock then skips reading the file again.
    /// </summary>
    private bool _isRefresh;
    /// <summary>
    /// Maps each raw sheet header to its stock column name; it is filled while the first row is
    /// processed and read for every later row, so it must be cleared before each import.
    /// </summary>
    Dictionary<string, string> dic = new Dictionary<string, string>();
    /// <summary>
    /// Text of the selected company, set in btnConfirmStock before the import; Cname checks it for
    /// the CN5, CN7, CN8 and CN10 column special cases.
    /// </summary>
    string companynames = string.Empty;
    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs only on the first GET, so the dropdown keeps its posted selection across postbacks.
        if (!IsPostBack)
        {
            DataContent.WebConnString = System.Configuration.ConfigurationManager.ConnectionStrings["WebConnectionString"].ToString();
            loadDropdownComp();
        }
    }

    protected override void LoadViewState(object savedState)
    {
        // View state was saved as a two-item array: the base state, then the refresh flag.
        object[] state = (object[])savedState;
        base.LoadViewState(state[0]);
        _refreshState = Boolean.Parse(state[1].ToString());
        // Worked example: the first render stores false in session and true in view state. A
        // normal postback loads true while the session holds false, so _isRefresh is false. After
        // that postback saves, the session holds true. Re-posting the first form again loads true,
        // which matches the session, so _isRefresh is true.
        _isRefresh = Session["__ISREFRESH"] != null && (_refreshState == Boolean.Parse(Session["__ISREFRESH"].ToString()));
    }

    protected override object SaveViewState()
    {
        Session["__ISREFRESH"] = _refreshState;
        // The session keeps the current value while the page carries its negation, so only a
        // resubmitted older form has a view-state value equal to the session value.
        return new object[] { base.SaveViewState(), !_refreshState };
    }

    public void loadDropdownComp()
    {
        PribevioSqlDB db = new PribevioSqlDB();
        DataTable list = new DataTable();
        DataTable listTable = new DataTable();
        string id = string.Empty;
        list = db.GetData("SELECT SEQ_NO,COMP_NAME FROM COMP_UPLOAD_STOCK");
        // Adds a placeholder row with value "0"; btnConfirmStock treats "0" as no company chosen.
        list.Rows.Add("0", "Select Company");
        DataView view = list.DefaultView;
        // Sorting by SEQ_NO ascending puts the "0" placeholder ahead of rows with higher sequence
        // numbers.
        view.Sort = "SEQ_NO asc";
        listTable = view.ToTable();
        CompList.DataSource = listTable;
        CompList.DataValueField = "SEQ_NO";
        CompList.DataTextField = "COMP_NAME";
        CompList.DataBind();
    }
    public string ReadExcelStock(string Path, string Extension)
    {
        try
        {
            // On a re-posted form nothing is read or rendered, and an empty string is returned.
            if (!_isRefresh)
            {
                string Msg = "";
                decimal Esti = 0;
                // Stores the sheet in session so that btnConfirmStock, which runs on a later
                // postback, can insert the same rows.
                DtStock = ReadExcelStockWithMasValidate(Path, Extension, ref Msg);
                if (DtStock != null && DtStock.Rows.Count > 0)
                {
                    string JsonString = JqueryPageMethod.DatatableToJson(DtStock, 0);
                    // Hands the rows to the client-side TableGrid function as JSON when the page
                    // loads in the browser.
                    ScriptManager.RegisterStartupScript(Page, GetType(), "script", "TableGrid(" + JsonString + ",1);", true);
                }
                return "Total [Pcs : " + DtStock.Rows.Count + "] [Cts : " + Convert.ToString(Esti) + "]";
            }
            else
            {
                return "";
            }
        }
        catch (Exception ex)
        {
            ExceptionHelper.AddException(ex);
            return "Fail";
        }
    }

    public DataTable ReadExcelStockWithMasValidate(string MapPath, string Extension, ref string Msg)
    {
        try
        {
            DataTable dt = new DataTable();
            // Accepts the extension with or without its leading dot; .xls files go through the
            // OleDb reader and every other extension goes through the workbook reader.
            if (Extension.ToUpper() == "XLS" || Extension.ToUpper() == ".XLS")
            {
                dt = ExcelApp.ExcelToDataTableWithOleDb(MapPath);
                Msg = "Done";
            }
            else
            {
                Msg = ExcelApp.ReadWorkBook(MapPath);
                // ReadWorkBook reports problems through its returned text; only an empty result
                // counts as success before the data is fetched.
                if (Msg.Length == 0)
                {
                    dt = ExcelApp.GetReadExcelDataNew();
                    Msg = "Done";
                }
            }

            // A sheet with no columns or no rows yields null, not an empty table.
            if (dt.Columns.Count > 0 && dt.Rows.Count > 0)
            {
                return dt;
            }
            else { return null; }
        }
        catch (Exception ex)
        {
            throw ex;
        }
    }
    private int GetColumnIndexByName(GridViewRow row, string columnName)
    {
        // Returns the position of the first BoundField cell whose DataField equals columnName; if
        // none matches, the loop runs to the end and the result equals the cell count.
        int columnIndex = 0;
        foreach (DataControlFieldCell cell in row.Cells)
        {
            if (cell.ContainingField is BoundField)
                if (((BoundField)cell.ContainingField).DataField.Equals(columnName))
                    break;
            columnIndex++; // keep adding 1 while we don't have the correct name
        }
        return columnIndex;
    }

    # region UploadGrid
    protected void UploadGrid_RowDataBound(object sender, GridViewRowEventArgs e)
    {
    }

    public bool ValidateExcelData(string Column, string value)
    {
        // Only these six headers are checked; any other column is accepted without a lookup.
        string ColumnValidation = "COLOR,SHAPE,CUT,POLISH,SYMM,FLS";
        if (ColumnValidation.Split(',').Contains(Column.Trim().ToUpper()))
        {
            // The value passes only when DataQuery.GetDiaParaValue returns a positive number for
            // this column and value.
            if (DataQuery.GetDiaParaValue(Column, value) > 0)
                return true;
            else
                return false;
        }
        else
        {
            return true;
        }
    }
    #endregion UploadGrid

    protected void btnLoadStock_ServerClick(object sender, EventArgs e)
    {
        // Requires an Excel type first; its text is later stored as UPLOAD_TYPE and EXCEL_TYPE.
        if (ddlType.SelectedItem.Value == "0")
        {
            lblMsg.Text = "Please select excel type";
            return;
        }
        PribevioSqlDB db = new PribevioSqlDB();
        // A file name that already has a history row is rejected, so the same file name cannot be
        // loaded twice.
        int cnt = Convert.ToInt32(db.ExecuteMyScalar("SELECT COUNT(1) FROM EXCEL_UPLOAD_HISTORY WHERE FILE_NAME ='" + SqlText(ExcelFileUpload.FileName) + "'"));
        if (cnt > 0)
        {
            lblMsg.Text = "Excel already uploaded.";
            return;
        }
        lblMsg.Text = "";
        if (ExcelFileUpload.HasFile)
        {
            try
            {
                string Extension = System.IO.Path.GetExtension(ExcelFileUpload.PostedFile.FileName);
                // Only .xls and .xlsx are accepted, compared case-insensitively.
                if (Extension.ToUpper() != ".XLS" && Extension.ToUpper() != ".XLSX")
                {
                    lblMsg.Text = "Please select an excel file.";
                    return;
                }
                // GetFileName keeps only the file-name part of the posted name before it is joined
                // to the upload folder.
                string ExcelPath = Server.MapPath("/Files/UploadStock/") + System.IO.Path.GetFileName(ExcelFileUpload.FileName);

                ExcelFileUpload.SaveAs(ExcelPath);
                // The confirm step reads this cookie back to record which file the rows came from.
                Response.Cookies["FileName"].Value = ExcelFileUpload.FileName;

                string Msg = ReadExcelStock(ExcelPath, Extension);
            }
            catch (Exception ex)
            {
                ExceptionHelper.AddException(ex);
            }
        }
        else
        {
            lblMsg.Text = "You have not specified a file.";
            return;
        }
    }
    /// <summary>
    /// An empty override stops the base Page from throwing when a control is rendered outside a
    /// server-side form.
    /// </summary>
    public override void VerifyRenderingInServerForm(Control control)
    {
    }

    # region Excel Upload History
    public DataTable GetExcelUploadHistory()
    {
        try
        {

            // Numbers the uploads newest first by SEQ_NO and joins USER_MAS to show who uploaded
            // each file.
            string Query = @"SELECT ROW_NUMBER() OVER(ORDER BY EUH.SEQ_NO DESC) AS [Sr No]," + Environment.NewLine +
                 "um.user_name as [User Name],euh.Upload_type as [Upload Type]," + Environment.NewLine +
                 "euh.Upload_Date as [Upload Date],euh.Stock_count as [Stock Count]," + Environment.NewLine +
                 "euh.File_name as [File Name]" + Environment.NewLine +
                "FROM EXCEL_UPLOAD_HISTORY EUH" + Environment.NewLine +
                "INNER JOIN USER_MAS UM ON UM.SEQ_NO=EUH.USER_SEQ";
            return DataQuery.GetDataTable(Query);
        }
        catch (Exception ex)
        {
            throw;
        }
    }
    #endregion Excel Upload History

    protected void btnConfirmStock_Click(object sender, EventArgs e)
    {
        try
        {

            string CompId = Convert.ToString(CompList.SelectedItem.Value);
            if (CompId == "0")
            {
                lblMsg.Text = "Please Select Company.";
                return;
            }
            companynames = Convert.ToString(CompList.SelectedItem.Text);
            // Relies on the cookie set during btnLoadStock; if the cookie is missing, the
            // exception is logged by the catch below.
            string FileName = Convert.ToString(Request.Cookies["FileName"].Value);
            if (DtStock != null)
            {
                if (DtStock.Rows.Count == 0)
                {

                    lblMsg.Text = "Record not found.";
                    return;
                }

                // Each listed column name is checked against the DtStock headers, and the missing
                // ones are gathered into a comma-separated list in err.
                string CheckCols = "REPORT_NO,CTS,SHAPE,PURITY,COLOR,DISC_PER,RATE,STAGE,STONE_TYPE";
                string[] cols = CheckCols.Split(',');
                string err = string.Empty;
                foreach (string col in cols)
                {
                    if (!DtStock.Columns.Contains(col))
                    {
                        err += (err.Length > 0 ? "," : "") + col;
                    }
                }

                if (err.Length != 0)
                {
                    // Status 0 inserts the history row and returns its SEQ_NO;
                    // UpdateDataTableToStock tags every inserted stock row with this id.
                    string id = InsertExcelUploadHistory(Convert.ToString(ddlType.SelectedItem.Text), DtStock.Rows.Count, FileName, Utilities.StrToInt(DataContent.GetUserData("USER_ID")), 0, CompId);

                    // A non-empty result lists the rows whose INSERT failed; in that case the
                    // history row is left at status 0.
                    string upErr = UpdateDataTableToStock(DtStock, id, false, CompId);
                    if (upErr.Length > 0)
                    {
                        lblMsg.Text = "Some records could not be imported.";
                        return;
                    }
                    // Status 1 only sets STATUS = 1 on the row given by id, so the upload counts
                    // as complete only after every row was inserted.
                    id = InsertExcelUploadHistory(Convert.ToString(ddlType.SelectedItem.Text), DtStock.Rows.Count, FileName, Utilities.StrToInt(DataContent.GetUserData("USER_ID")), 1, CompId, id);
                }
            }
        }
        catch (Exception ex)
        {
            ExceptionHelper.AddException(ex);
        }
    }

    private static string SqlText(string value)
    {
        // Doubles each single quote so a value can sit inside a quoted SQL string, for example
        // it's becomes it''s; null becomes an empty string.
        return (value ?? "").Replace("'", "''");
    }

    private string Cname(string col, int row)
    {
        PribevioSqlDB db = new PribevioSqlDB();
        // Header text is normalised before lookup, for example "TABLE %" becomes "TABLE PER".
        col = col.Replace("#", " ").Replace("%", "PER");

        string ret = "";
        if (row == 0)
        {
            // Matches the header against column_setting by exact column_name, by caption, or as
            // one entry of the comma-separated FULL_CAPTION list, for the IMPORT_STOCK form only.
            ret = Convert.ToString(db.ExecuteMyScalar("select top 1 column_name from column_setting where (column_name ='" + SqlText(col) + "' or caption='" + SqlText(col) + "' OR (',' + RTRIM(UPPER(FULL_CAPTION)) +',') LIKE '%," + "'+LTRIM(RTRIM('" + SqlText(col) + "'))+',%') and FORM_NAME='IMPORT_STOCK'"));

            if (companynames == "CN5" && col.ToUpper() == "DEPTH")
            {
                dic.Add(col, "DEPTH_PER");
                ret = "DEPTH_PER";
            }
            else if (companynames == "CN7" && col.ToUpper() == "RATE")
            {
                // For CN7 the RATE column is always dropped, because an empty name makes
                // UpdateDataTableToStock skip the column.
                ret = "";
            }
            else if ((companynames == "CN8" || companynames == "CN10") && col.ToUpper() == "IMAGE")
            {
                dic.Add(col, "DNA");
                ret = "DNA";
            }
            else
            {
                // Headers that map to nothing are cached as empty too, so later rows skip them
                // without another query.
                if (!dic.ContainsKey(col))
                {
                    dic.Add(col, ret);
                }
            }
        }
        else
        {
            if (companynames == "CN7" && col.ToUpper() == "RATE")
            {
                ret = "";
            }
            else
            {
                // Rows after the first use only the cache built from row 0, so the cache must be
                // filled by processing row 0 first.
                ret = dic[col];
            }
        }

        return ret;
    }

    private string CStr(object Val, string Col)
    {
        Col = Col.Trim();
        // Removes degree signs and apostrophes from every value before any column-specific rule is
        // applied.
        Val = Convert.ToString(Val).Replace("\u00b0", "").Replace("'", "");

        string colsToCheck = "CTS,LENGTH_1,WIDTH,DEPTH,TABLE_PER,DEPTH_PER,CROWN_ANGLE,CROWN_HEIGHT,PAVILLION_ANGLE,PAVILLION_HEIGHT,GIRDLE_PER,STAR,LOWER,VALUE,NET_RATE,NET_VALUE";
        if (colsToCheck.Split(',').Contains(Col))
        {
            Val = Convert.ToString(Val).Replace("%", "");
            // In measurement columns a lone "-" or the text "null" counts as no value.
            if (Convert.ToString(Val) == "-" || Convert.ToString(Val) == "null")
                Val = "";
        }

        if (Col == "SHAPE" && Convert.ToString(Val) != "")
        {
            if (Convert.ToString(Val) == "RO" || Convert.ToString(Val) == "ROUND")
            {
                Val = "ROUND";
            }
        }
        if (Col == "DISC_PER" && Convert.ToString(Val) != "")
        {

            // Flips the sign of the discount: "-12.5" becomes "12.5", "+3" becomes "-3", and an
            // unsigned "7" becomes "-7".
            if (Convert.ToString(Val).Contains("-"))
            {
                Val = Convert.ToString(Val).Trim().Replace("-", "");
            }
            else if (Convert.ToString(Val).Contains("+"))
            {
                Val = "-" + Convert.ToString(Val).Trim().Replace("+", "");
            }
            else
            {
                Val = "-" + Convert.ToString(Val).Trim();
            }
        }

        if (Col == "RATE")
        {
            Val = Convert.ToString(Val).Replace("#", "").Replace("*", "");
            // RATE returns early without quotes, because the caller converts it to a number.
            return Convert.ToString(Val).Trim();
        }

        if (Col == "STONE_TYPE" && Convert.ToString(Val) != "")
        {
            try
            {
                // For example "2" converts directly; "2.0" fails as an integer string and is
                // converted through decimal to 2; anything else falls back to Utilities.StrToInt.
                Val = Convert.ToInt32(Val);
            }
            catch
            {
                try
                {
                    Val = Convert.ToInt32(Convert.ToDecimal(Val));
                }
                catch (Exception ex)
                {
                    Val = Utilities.StrToInt(Val);
                }
            }
        }

        // Non-empty values come back wrapped in single quotes, ready for an SQL value list; empty
        // values become the bare word null.
        if (Convert.ToString(Val) != "")
        {
            return (Convert.ToString(Val).Length > 0) ? "'" + Convert.ToString(Val).Trim() + "'" : "null";
        }
        else
        {
            return (Convert.ToString(Val).Length > 0) ? "'" + Convert.ToString(Val) + "'" : "null";
        }
    }

    #region Update Stock in Db
    public string UpdateDataTableToStock(DataTable Dt, string id, bool UploadFullStock = true, string companyname = "")
    {
        string SHAPE = string.Empty;
        string COLOR = string.Empty;
        string PURITY = string.Empty;
        string lab = string.Empty;
        string Disc = string.Empty;
        string pktno = string.Empty;
        decimal ctss = 0, rates = 0;
        StringBuilder Sterr = new StringBuilder();
        StringBuilder Stvalue = new StringBuilder();
        StringBuilder Stvalue1 = new StringBuilder();
        try
        {
            PribevioSqlDB db = new PribevioSqlDB();
            // Cols is fetched here but never read below.
            string[] Cols = DataQuery.GetStockTableColumn().Split(',');

            int RowsCount = Dt.Rows.Count;
            string[] ExColumn = Dt.Columns.Cast<DataColumn>().Select(x => x.ColumnName).ToArray();
            StringBuilder sbCol = new StringBuilder();
            string type = ddlType.SelectedItem.Text;

            string ColName = string.Empty;
            for (int r = 0; r < RowsCount; r++)
            {
                if (r == 0)
                {
                    // Clears the header cache at the start of each import so the mapping from an
                    // earlier sheet or company is not reused.
                    dic.Clear();
                }
                SHAPE = string.Empty;
                COLOR = string.Empty;
                PURITY = string.Empty;
                ctss = 0;
                rates = 0;
                lab = string.Empty;

                ColName = string.Empty;
                pktno = string.Empty;
                sbCol.Clear();
                string ColVal = "";
                StringBuilder sbInsert = new StringBuilder();
                StringBuilder sbVal = new StringBuilder();
                Stvalue = new StringBuilder();
                // Every sheet column goes through Cname and then CStr; columns that map to an
                // empty name are still read but left out of the INSERT.
                for (int c = 0; c < ExColumn.Length; c++)
                {
                    ColVal = string.Empty;
                    ColName = Cname(ExColumn[c].ToUpper(), r);
                    ColVal = CStr(Dt.Rows[r][ExColumn[c].ToUpper()], ColName);
                    if (ColName.ToUpper().Trim() == "PACKET_NO")
                    {
                        pktno = ColVal.ToString().Trim();
                    }
                    if (ColName.ToUpper().Trim() == "SHAPE")
                    {
                        SHAPE = ColVal.ToString().Trim().ToUpper();
                    }
                    if (ColName.ToUpper().Trim() == "COLOR")
                    {
                        COLOR = ColVal.ToString().Trim().ToUpper();
                    }
                    if (ColName.ToUpper().Trim() == "PURITY")
                    {
                        // FL purity is sent to the price lookup as 'IF'; only the lookup argument
                        // changes, while the inserted value stays as read.
                        if (Convert.ToString(ColVal.ToUpper()) == "'FL'" || Convert.ToString(ColVal.ToUpper()) == "FL") { PURITY = "'IF'"; }
                        else { PURITY = ColVal.ToString().Trim().ToUpper(); }
                    }
                    if (ColName.ToUpper().Trim() == "CTS")
                    {
                        // CTS arrives quoted from CStr, for example '1.05', so the quotes are
                        // stripped before the decimal conversion.
                        ctss = (ColVal == "null" || ColVal == "") ? 0 : Convert.ToDecimal(ColVal.Replace("'", ""));
                    }
                    if (ColName.ToUpper().Trim() == "RATE")
                    {
                        if (ColVal == "" || ColVal == "-") { rates = 0; }
                        else
                        {
                            rates = Convert.ToDecimal(ColVal.Replace("'", ""));
                        }
                    }
                    if (ColName.ToUpper().Trim() == "LAB")
                    {
                        lab = Convert.ToString(ColVal).Trim();
                        if (lab == "null") { lab = ""; }
                    }
                    if (ColName.ToUpper().Trim() == "DISC_PER")
                    {
                        Disc = Convert.ToString(ColVal).Trim();
                    }
                    if (ColName != "")
                    {
                        sbCol = sbCol.Append(((sbCol.Length > 0) ? "," : "") + ColName);
                        if (ColName.ToUpper().Trim() == "DISC_PER")
                        {
                            if (ColVal.IndexOf('(') != -1)
                            {
                                // Drops everything from the first parenthesis on, for example '-12
                                // (x)' becomes -12, and the result goes through
                                // Utilities.StrToFloat unquoted.
                                ColVal = ColVal.Remove(ColVal.IndexOf('(')).Replace("'", "");
                                sbVal.Append(((sbVal.Length > 0) ? "," : "") + Utilities.StrToFloat(ColVal));
                            }
                            else
                            {
                                sbVal.Append(((sbVal.Length > 0) ? "," : "") + ColVal.ToString().Trim());
                            }
                        }
                        else if (ColName.ToUpper().Trim() == "COLOR")
                        {
                            // The length limit counts the opening quote, so 'FANCY YELLOW' is cut
                            // to 'FANCY Y' (seven characters of text) and a closing quote is
                            // added.
                            sbVal.Append(((sbVal.Length > 0) ? "," : "") + (ColVal.ToString().Trim().Length > 8 ? (ColVal.ToString().Trim().Substring(0, 8).ToString()) + "'" : ColVal.ToString().Trim()));
                        }
                        else if (ColName.ToUpper().Trim() == "RATE")
                        {
                            sbVal.Append(((sbVal.Length > 0) ? "," : "") + Utilities.StrToFloat(ColVal));
                        }
                        else if (ColName.ToUpper().Trim() == "LAB" || ColName.ToUpper().Trim() == "Type2Certi" || ColName.ToUpper().Trim() == "DNA" || ColName.ToUpper().Trim() == "PACKET_NO" || ColName.ToUpper().Trim() == "REPORT_NO")
                        {
                            sbVal.Append(((sbVal.Length > 0) ? "," : "") + ColVal.ToString().Trim());
                        }
                        else if (ColVal.ToString().Contains("|"))
                        {
                            string[] ColVal1 = ColVal.ToString().Split('|');
                            // Keeps only the text before the first pipe and restores the closing
                            // quote, so 'A|B' becomes 'A'.
                            sbVal.Append(((sbVal.Length > 0) ? "," : "") + ColVal1[0].ToString().Trim() + "'");
                        }
                        else
                        {
                            sbVal.Append(((sbVal.Length > 0) ? "," : "") + ColVal.ToString().Trim());
                        }
                    }
                }
                if (r == 0)
                {
                    // The first row's column list is stored on the history row, recording which
                    // stock columns this upload filled.
                    db.ExecuteQuary("UPDATE EXCEL_UPLOAD_HISTORY SET COLUMN_NAME ='" + sbCol + "' where SEQ_NO =" + Convert.ToInt32(id) + "");
                }
                // Passes the collected shape, colour, purity (with + and - removed), carats, rate,
                // lab and company to the price procedure; SHAPE, COLOR, PURITY and LAB already
                // carry quotes from CStr.
                DataTable Dt1 = db.GetData("DBO.GET_PRICE_FOR_VENUS " + (SHAPE.Length > 0 ? SHAPE : "") + "," + (COLOR.Length > 0 ? COLOR : "") + "," + (PURITY.Length > 0 ? PURITY.Replace("+", "").Replace("-", "") : "") + "," + ctss + "," + rates + "," + (lab.Length > 0 ? Convert.ToString(lab) : "''") + ",'" + SqlText(companyname) + "'");
                if (Dt1 != null && Dt1.Rows.Count > 0)
                {
                    // LIST_RATE and FINAL_DISC_PER are added only when the procedure returns a
                    // row; a blank value from it is stored as 0.
                    sbCol.Append(((sbCol.Length > 0) ? "," : "") + "LIST_RATE,FINAL_DISC_PER");
                    sbVal.Append(((sbVal.Length > 0) ? "," : "") + "'" + (Dt1.Rows[0]["LIST_RATE"].ToString().Trim().Length > 0 ? Dt1.Rows[0]["LIST_RATE"] : 0) + "','" + (Dt1.Rows[0]["FINAL_DISC_PER"].ToString().Trim().Length > 0 ? Dt1.Rows[0]["FINAL_DISC_PER"] : 0) + "'");
                }
                // Each row's INSERT also records the Excel type, the history id, the current
                // server time, and the DISC_PER value again as disc_per_show.
                Stvalue.Append("INSERT INTO IMPORT_STOCK ( " + sbCol.ToString() + ",EXCEL_TYPE,EUH_SEQ_NO,UPLOAD_DATE,disc_per_show"+") VALUES ( " + sbVal.ToString() + ",'" + SqlText(type) + "','" + SqlText(id) + "',GETDATE()," + (Disc) + ")");

                try
                {
                    if (Stvalue.ToString() != "")
                    {
                        DataQuery.ExecuteQuery("" + Stvalue.ToString() + "");
                    }
                }

                catch (Exception ex)
                {
                    // A failed row is logged with its REPORT_NO and query, and the loop goes on,
                    // so one bad row does not stop the others.
                    Sterr.Append("" + Environment.NewLine + "" + Convert.ToString(Dt.Rows[r]["REPORT_NO"]) + " - Error : " + ex.Message + " -Query :" + Stvalue.ToString());
                }
            }
            return Sterr.ToString();
        }
        catch (Exception ex)
        {
            // Errors outside the per-row INSERT end the whole import; they are logged and rethrown
            // to btnConfirmStock.
            Sterr.Append("" + Environment.NewLine + "" + Convert.ToString(pktno) + " - Error : " + ex.Message + " -Query :" + Stvalue.ToString());
            Stvalue.ToString();
            ExceptionHelper.AddException(ex);
            throw ex;
        }
    }
    #endregion Update Stock in Db

    private string ImportStockInsert(string colname, string colvalue)
    {

        PribevioSqlDB db = new PribevioSqlDB();
        try
        {
            colvalue = colvalue.Replace("'", "''");
            db.Prepare("SP_IMPORT_STOCK");
            db.AddCmdParameter("@COL_NAME", DType.VarChar, "'" + colname + "'", ParaDirection.Input);
            db.AddCmdParameter("@COL_VALUE", DType.VarChar, "'" + colvalue + "'", ParaDirection.Input);
            db.AddCmdParameter("@SEQ_NO", DType.BigInt, 0, ParaDirection.Output);
            db.ExecuteCommand();
            return "";
        }
        catch (Exception ex)
        {
            return "";
        }
        finally
        {
            db.CloseCon();
        }
    }
    protected void btnReset_Click(object sender, EventArgs e)
    {
        // Dropping the session table means a later confirm finds no data and inserts nothing.
        DtStock = null;
    }

    #region Web Methods
    [WebMethod]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static string ddlExcelType(string id)
    {
        PribevioSqlDB db = new PribevioSqlDB();
        DataTable list = new DataTable();
        string str = string.Empty;
        // The id is parsed with Utilities.StrToInt and lists that company's uploads newest first
        // with their counts and file names.
        list = db.GetData("SELECT STOCK_COUNT,UPLOAD_TYPE,SEQ_NO,FILE_NAME FROM EXCEL_UPLOAD_HISTORY WHERE COMP_SEQ=" + Utilities.StrToInt(id) + " ORDER BY SEQ_NO DESC");
        return JqueryPageMethod.DatatableToJson(list);
    }
    [WebMethod]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static string ddlCompType()
    {
        PribevioSqlDB db = new PribevioSqlDB();
        DataTable list = new DataTable();
        string str = string.Empty;
        list = db.GetData("SELECT * FROM COMP_UPLOAD_STOCK");
        return JqueryPageMethod.DatatableToJson(list);
    }
    [WebMethod]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static string ExcelData(string excelId, string ForExcel, string ExcelName, int ForEmail, string packetNos, string companyID)
    {
        PribevioSqlDB db = new PribevioSqlDB();
        DataTable list = new DataTable();
        string str = string.Empty;
        // Calls SP_GET_EXCEL_DATA with the upload id, the ForEmail flag and the quoted packet list
        // through the static GetData below.
        list = GetData("SP_GET_EXCEL_DATA " + Convert.ToInt32(excelId) + "," + ForEmail + ",'" + SqlText(packetNos) + "'");
        packetNos = "";
        // "LoadExcel" returns rows as JSON, "ExcelExport" writes a file to the Download folder and
        // returns its name with .xlsx appended, and any other value only returns "success".
        if (ForExcel == "LoadExcel")
        {
            return JqueryPageMethod.DatatableToJson(list);
        }
        else if (ForExcel == "ExcelExport")
        {
            var IsExport = excelExport(list, ExcelName, 0, companyID);
            if (IsExport == "fail")
            {
                return "fail";
            }
            else
            {
                return ExcelName + ".xlsx";
            }
        }
        else
        {
            return "success";
        }
        
    }

    public static DataTable GetData(string strSql)
    {
        PribevioSqlDB oDBC = new PribevioSqlDB();
        try
        {
            oDBC.OpenCon();
            SqlDataAdapter cmd;
            SqlCommand myCommand = new SqlCommand(strSql, oDBC.con);
            // Allows queries up to 600 seconds, for large uploads.
            myCommand.CommandTimeout = 600;
            DataTable dt = new DataTable();
            cmd = new SqlDataAdapter(myCommand);
            cmd.Fill(dt);
            cmd.Dispose();
            return dt;
        }
        catch (Exception ex)
        {
            // Any failure yields null instead of an exception; the finally block closes the
            // connection either way.
            return null;
        }
        finally
        {
            oDBC.CloseCon();
        }
    }
    public static string excelExport(DataTable dt, string ExcelName, int forMail = 0, string companyID ="0")
    {
        try
        {
            MainWebsite.MainExcelExport maxl = new MainWebsite.MainExcelExport();
            DirectoryInfo IDir;
            // forMail 0 writes under Download; any other value writes under StockMail, the folder
            // sendMail attaches from.
            if (forMail == 0)
            {
                IDir = new DirectoryInfo(HttpContext.Current.Server.MapPath("~/Files/UploadStock/Download/"));
            }
            else
            {
                IDir = new DirectoryInfo(HttpContext.Current.Server.MapPath("~/Files/UploadStock/StockMail/"));
            }


            string[] ExColumn = dt.Columns.Cast<DataColumn>().Select(x => x.ColumnName).ToArray();

            maxl.CommonExcelExportForImportStockCopy(IDir, dt, ExColumn, ExcelName, companyID);
            // Returns "success" or "fail" as text instead of throwing.
            return "success";
        }
        catch (Exception ex)
        {
            return "fail";
        }
    }

    [WebMethod]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static string sendMail(string excelId, string ForExcel, string ExcelName, int ForEmail, string Subject, string MsgBody, string EmailId, string packetNos)
    {
        PribevioSqlDB db = new PribevioSqlDB();
        DataTable list = new DataTable();
        string str = string.Empty;
        list = db.GetData("SP_GET_EXCEL_DATA " + Convert.ToInt32(excelId) + "," + ForEmail + ",'" + SqlText(packetNos) + "'");
        if (list != null && list.Rows.Count > 0)
        {
            // Called with forMail 1 so the file lands where StrPath below expects it, named
            // ExcelName plus .xlsx.
            excelExport(list, ExcelName, 1);

            WebLib.MailSender SendMail = new WebLib.MailSender();
            List<WebLib.ToEmailData> oEmailWithName = new List<WebLib.ToEmailData>();
            // Every comma-separated address becomes its own recipient, all with the same display
            // name.
            string[] Email1 = EmailId.Split(',');
            for (int i = 0; i < Email1.Length; i++)
            {
                oEmailWithName.Add(new WebLib.ToEmailData()
                {
                    EmailId = Email1[i],
                    DisplayName = "Rallerex diamonds",
                });
            }
            string StrPath = HttpContext.Current.Server.MapPath("~/Files/UploadStock/StockMail/" + ExcelName + ".xlsx");
            str = SendMail.SendMail(Subject, MsgBody, oEmailWithName, StrPath, false, "VNS STOCK");
            list = null;
        }
        // Only the reply "SEND" from MailSender counts as success; an upload with no rows never
        // sends and returns "fail".
        if (str == "SEND")
        {
            return "success";
        }
        else
        {
            return "fail";
        }
    }

    public static string InsertExcelUploadHistory(string UploadType, int StockCount, string FileName, int UserSeq, int status, string CompSeq, string ids = "")
    {
        PribevioSqlDB db = new PribevioSqlDB();
        try
        {
            string ex_no = "";
            // Status 0 inserts a history row with STATUS 0 and returns the highest SEQ_NO for that
            // file name; any other status updates row ids to STATUS 1 and returns an empty string.
            if (status == 0)
            {
                DataQuery.ExecuteQuery("INSERT INTO EXCEL_UPLOAD_HISTORY (UPLOAD_TYPE,UPLOAD_DATE,STOCK_COUNT,FILE_NAME,USER_SEQ,STATUS,COMP_SEQ)VALUES('" + SqlText(UploadType) + "',getdate()," + StockCount + ",'" + SqlText(FileName) + "'," + UserSeq + ",0,'" + SqlText(Convert.ToString(CompSeq)) + "')");
                ex_no = Convert.ToString(DataQuery.ExecuteScalar("select MAX(SEQ_NO) from EXCEL_UPLOAD_HISTORY where FILE_NAME='" + SqlText(FileName) + "'"));
                return ex_no;
            }
            else
            {
                DataQuery.ExecuteQuery("update  EXCEL_UPLOAD_HISTORY SET STATUS=1 where seq_no=" + ids + "");
            }
            return ex_no;
        }
        catch (Exception ex)
        {
            throw ex;
        }
    }
    #endregion Web Methods

    #region Property
    DataTable DtStock
    {
        // The sheet lives in session between the load and confirm postbacks; null means nothing
        // has been loaded or it was reset.
        get { return Session["__DTSTOCK"] as DataTable; }
        set { Session["__DTSTOCK"] = value; }
    }
    #endregion Property
}
