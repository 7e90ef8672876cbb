/*
 * Exports a user's stone stock as an Excel workbook, certificate PDFs, videos or text-stamped
 * images, then either returns local file paths for download or mails the results. Each export
 * method runs a stock query whose first table holds the rows and whose second table holds a
 * comma-separated column list and a matching caption list. It removes internal columns from both
 * lists in step and passes the remaining pairs to an Excel builder or an HTML grid. Per-row media
 * come from AttachFile, which probes remote sources with CheckImageStatus, downloads into a
 * per-packet folder and stamps text in a colour chosen by GetInvertColor. Outcomes travel as one
 * comma-joined path string plus an HTML fragment, or as the status words NODATA, NOTFOUND, SUCCESS
 * and FAIL.
 */
using System;
using System.IO;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Data;
using System.Diagnostics;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Security.Cryptography;
using System.Linq.Expressions;
using System.Web;
using System.Data.SqlClient;
using System.Net.Mail;
using System.Threading;
using System.Net.Security;
using System.Web.Script.Serialization;
using System.Data.OleDb;

namespace MainWebsite.Page_Class
{
    /// <summary>
    /// Its only instance state is the database helper, so calls do not depend on each other except
    /// through the files they leave under ~/Files and the session values that ExportWebStock and
    /// ExportWebStockDownlaodService read.
    /// </summary>
    public class ShareStock
    {
        /// <summary>
        /// Database helper used for scalar flag lookups on the user row, for the direct
        /// stored-procedure call in MailContentCommonPacket, and for the DnaDomain and DnaLink
        /// bases that certificate and media URLs are built from. One helper is created per
        /// ShareStock instance and shared by every method on it.
        /// </summary>
        PribevioSqlDB objDB = new PribevioSqlDB();

        /// <summary>
        /// Produces one export for a user. When any Download flag is set it returns a comma-joined
        /// list of local file paths. It returns SUCCESS for a mail-only request, NOTFOUND when rows
        /// existed but nothing was produced, NODATA when there were no rows, and FAIL on any
        /// exception. DownloadPic and SendPic are bit masks; every other flag counts only when it
        /// equals 1. StockType picks the FormName for the query, the session search filter is
        /// appended to WhereCondition, and an external program builds the workbook before media are
        /// gathered and optionally mailed.
        /// </summary>
        public string ExportWebStock(ref MainWebsite.DataClass.iDataContent iData, int UserSeq, string FormName = "", string StockType = "FULL", string WhereCondition = "", string SortBy = "", int ShowFinalCalc = 1, decimal Currency = 0, int DownloadExcel = 1, int DownloadPic = 0, int DownloadCerti = 0, int DownloadVideo = 0, int ExcelInMail = 0, int SendPic = 0, int SendCerti = 0, int SendVideo = 0, string ToEmailId = "", string Subject = "", string Message = "")
        {
            // Almost the whole body is inside this try, so a failed query, a missing result
            // column, a failed external process or a rethrown video download all end in FAIL
            // instead of reaching the caller.
            try
            {
                var objContext = HttpContext.Current;
                // Session value that names one media column. When it is non-empty it replaces the
                // picture bit mask below and also becomes the folder name for sent videos.
                // Convert.ToString turns a missing session entry into an empty string, which means
                // "use the mask".
                string ImageVideoType = Convert.ToString(HttpContext.Current.Session["Image_Video_Type"]);

                // Maps the stock type to the form name that the query uses to choose its column
                // layout. Each recognised type keeps the caller's StockType. CONSG sets a form
                // name only when the user's flag allows it; otherwise FormName keeps whatever the
                // caller passed in.
                if (StockType == "QUOT")
                {
                    FormName = "QUOT_LIST";
                }
                else if (StockType == "FMSTOCK")
                {

                    FormName = "FMSTOCK";
                }
                else if (StockType == "UPCOM")
                {

                    FormName = "UPCOMMING";
                }
                else if (StockType == "OFFIC")
                {
                    FormName = "APPOIN_LIST";
                }
                else if (StockType == "PAIR")
                {
                    // PAIR uses the default form, and its pair order comes from the PAIR_SEQ sort
                    // applied to the row table after the query.
                    FormName = "";
                }
                else if (StockType == "EXCL")
                {
                    FormName = "EXCLUSIVE_LIST";
                }
                else if (StockType == "CONSG")
                {
                    // Reads the user's consignment flag. ISNULL makes a missing value count as 0,
                    // so the consignment form is chosen only when the column holds exactly 1.
                    if (Convert.ToInt32(objDB.ExecuteMyScalar("select ISNULL(CONSG_LIST,0) from  USER_MAS WHERE USER_ID=" + UserSeq)) == 1)
                    {
                        FormName = "CONSG_LIST";
                    }
                }
                else if (StockType != "PRREV" && StockType != "BUY" && StockType != "UPCOM" && StockType != "HOLD" && StockType != "NEWA" && StockType != "OFFIC" && StockType != "Hold" && StockType != "FMSTOCK" && StockType != "DOR" && StockType != "FMSTOCK_S" && StockType != "FMLIST" && StockType != "COO")
                {
                    // Any stock type not named in the chain is rewritten to FULL, so an unknown
                    // value still gives the full stock listing instead of an unknown form. The
                    // rewritten value is also what the external program and the caption rules
                    // below see.
                    StockType = "FULL";
                }

                // Appends the user's saved search filter from session to the caller's condition,
                // separated by a space. Any exception while reading the session is ignored, so the
                // export runs without the saved filter rather than failing.
                try {
                    if (HttpContext.Current.Session["SEARCH_WHERE"] != null)
                    {
                        WhereCondition = WhereCondition + " " + Convert.ToString(HttpContext.Current.Session["SEARCH_WHERE"]);
                    }
                }
                catch (Exception ex)
                {

                }
                // Runs the stock query with the form name, the user sequence and currency as text,
                // the stock type, the combined condition, the sort and the final-calculation
                // switch. Table 0 holds stock rows; table 1 holds the COLUMN_LIST and CAPTION
                // strings that define the export layout.
                DataSet ds = ManageStock.GetWebStockDataSet(FormName, UserSeq.ToString(), Currency.ToString(), StockType, WhereCondition, "0", "0", SortBy, ShowFinalCalc);

                // A null dataset or an empty row table ends in NODATA. The short-circuit on ds !=
                // null keeps Tables[0] from being read on null, but a dataset with no tables would
                // throw here and give FAIL.
                if (ds != null && ds.Tables[0].Rows.Count > 0)
                {
                    DataTable dtHeadColums = new DataTable();
                    string Result = string.Empty, SpecifyResult = string.Empty;
                    string Headline = "";
                    // Collects every produced file as a comma-separated list. Its first entry is
                    // the workbook path when a workbook is built. The mail sender later receives
                    // this same string as its attachment list, and download callers receive it as
                    // the return value.
                    string DownloadedFIlePath = string.Empty;
                    string columns_list = "", caption_list = "";
                    // Column and caption handling and the workbook run only when Excel is
                    // downloaded or mailed. Media-only exports go straight to the attachment loop
                    // and never read table 1.
                    if (DownloadExcel == 1 || ExcelInMail == 1)
                    {
                        // Only the first row of table 1 is read. It holds the whole column list
                        // and the caption list as two comma-separated strings in the same order.
                        dtHeadColums = ds.Tables[1];

                        // Two-column table that pairs a column name with its caption. It tells the
                        // HTML grid builder which row-table columns to show and what to title
                        // them.
                        DataTable dtPropertyName = new DataTable();
                        dtPropertyName.Columns.Add("COLUMN_NAME", typeof(string));
                        dtPropertyName.Columns.Add("CAPTION", typeof(string));

                        // The two arrays start index-aligned. Every removal below must drop the
                        // matching entry from both, because the pairing loop reads arrCaptions at
                        // the same index as arrColNames. If the column array ends up longer, that
                        // loop throws IndexOutOfRangeException and the method returns FAIL. If the
                        // caption array ends up longer or shifted, columns silently get the wrong
                        // titles.
                        string[] arrColNames = dtHeadColums.Rows[0]["COLUMN_LIST"].ToString().Split(',');
                        string[] arrCaptions = dtHeadColums.Rows[0]["CAPTION"].ToString().Split(',');

                        // MEMO_SALESMAN stays only for the consignment form. Its caption "Memo
                        // Salesman" is removed under the same condition further down, which keeps
                        // the arrays aligned for both outcomes.
                        if (FormName != "CONSG_LIST")
                        {
                            arrColNames = arrColNames.Where(s => s != "MEMO_SALESMAN").ToArray();
                        }

                        // Each Where and ToArray pass removes every exact, case-sensitive match of
                        // one internal column name. A name that is not in the list leaves the
                        // array unchanged, so a removal is harmless when the query does not return
                        // that column.
                        arrColNames = arrColNames.Where(s => s != "LAB_LINK").ToArray();

                        arrColNames = arrColNames.Where(s => s != "MAX_QUOTE_LIMIT").ToArray();

                        arrColNames = arrColNames.Where(s => s != "CANADA_LOGO").ToArray();

                        arrColNames = arrColNames.Where(s => s != "TRANS_ID").ToArray();

                        arrColNames = arrColNames.Where(s => s != "NEW_STOCK").ToArray();

                        arrColNames = arrColNames.Where(s => s != "MAX_QUOTE_LIMIT" ).ToArray();

                        arrColNames = arrColNames.Where(s => s != "PROPORTION" ).ToArray();

                        arrColNames = arrColNames.Where(s => s != "HOLD_SALESMAN").ToArray();

                        arrColNames = arrColNames.Where(s => s != "STONE_VIEW_CNT").ToArray();

                        arrColNames = arrColNames.Where(s => s != "MEMO_VIEW_CNT").ToArray();

                        arrColNames = arrColNames.Where(s => s != "BOOTH_NO").ToArray();

                        // The OTHER_ columns are removed one by one, not by prefix. A new OTHER_
                        // column added to the query would appear in the export unless it is listed
                        // here and its caption is listed below.
                        arrColNames = arrColNames.Where(s => s != "OTHER_REPORT_NO").ToArray();
                        arrColNames = arrColNames.Where(s => s != "OTHER_CTS").ToArray();
                        arrColNames = arrColNames.Where(s => s != "OTHER_COLOR").ToArray();
                        arrColNames = arrColNames.Where(s => s != "OTHER_PURITY").ToArray();
                        arrColNames = arrColNames.Where(s => s != "OTHER_CUT").ToArray();
                        arrColNames = arrColNames.Where(s => s != "OTHER_POLISH").ToArray();
                        arrColNames = arrColNames.Where(s => s != "OTHER_SYMM").ToArray();
                        arrColNames = arrColNames.Where(s => s != "OTHER_FLS").ToArray();
                        arrColNames = arrColNames.Where(s => s != "OTHER_RATE").ToArray();
                        arrColNames = arrColNames.Where(s => s != "OTHER_DISC_PER").ToArray();
                        arrColNames = arrColNames.Where(s => s != "OTHER_LAB").ToArray();
                        arrColNames = arrColNames.Where(s => s != "OTHER_DEPTH_PER").ToArray();
                        arrColNames = arrColNames.Where(s => s != "OTHER_TABLE_PER").ToArray();
                        arrColNames = arrColNames.Where(s => s != "OTHER_LENGTH").ToArray();
                        arrColNames = arrColNames.Where(s => s != "OTHER_WIDTH").ToArray();
                        arrColNames = arrColNames.Where(s => s != "OTHER_DEPTH").ToArray();
                        arrColNames = arrColNames.Where(s => s != "OTHER_CROWN_ANGLE").ToArray();
                        arrColNames = arrColNames.Where(s => s != "OTHER_CROWN_HEIGHT").ToArray();
                        arrColNames = arrColNames.Where(s => s != "OTHER_PAV_ANGLE").ToArray();
                        arrColNames = arrColNames.Where(s => s != "OTHER_PAV_HEIGHT").ToArray();
                        arrColNames = arrColNames.Where(s => s != "OTHER_GIRDLE").ToArray();
                        arrColNames = arrColNames.Where(s => s != "OTHER_GIRDLE_PER").ToArray();
                        arrColNames = arrColNames.Where(s => s != "OTHER_CULET").ToArray();
                        arrColNames = arrColNames.Where(s => s != "OTHER_REPORT_COMMENTS").ToArray();
                        arrColNames = arrColNames.Where(s => s != "OTHER_KEY_TO_SYMBOLS").ToArray();
                        arrColNames = arrColNames.Where(s => s != "PAIR_PACKET_COUNT").ToArray();
                        arrColNames = arrColNames.Where(s => s != "RELEASE_TIME").ToArray();
                        arrColNames = arrColNames.Where(s => s != "IS_REUPLOAD").ToArray();
                        arrColNames = arrColNames.Where(s => s != "ADDITIONAL_DISC").ToArray();
                        
                        arrColNames = arrColNames.Where(s => s != "HAND_IMAGE").ToArray();
                        arrColNames = arrColNames.Where(s => s != "BID_END_TIME").ToArray();

                        arrColNames = arrColNames.Where(s => s != "MFG_ART").ToArray();
                      
                        // Caption removals mirror the column removals above, matched by display
                        // text. A caption renamed in the layout data must be renamed here too, or
                        // the two arrays fall out of step.
                        if (FormName != "CONSG_LIST")
                        {
                            arrCaptions = arrCaptions.Where(s => s != "Memo Salesman").ToArray();
                        }
                        arrCaptions = arrCaptions.Where(s => s != "LAB_LINK").ToArray();
                        arrCaptions = arrCaptions.Where(s => s != "Max Quote Limit").ToArray();
                        arrCaptions = arrCaptions.Where(s => s != "Canada Logo").ToArray();
                        arrCaptions = arrCaptions.Where(s => s != "TRANS_ID").ToArray();
                        arrCaptions = arrCaptions.Where(s => s != "New Stock").ToArray();
                        arrCaptions = arrCaptions.Where(s => s != "Max Quote Limit").ToArray();
                        arrCaptions = arrCaptions.Where(s => s != "Proportion").ToArray();
                        arrCaptions = arrCaptions.Where(s => s != "Hold Salesman").ToArray();
                        arrCaptions = arrCaptions.Where(s => s != "Stone View").ToArray();
                        arrCaptions = arrCaptions.Where(s => s != "Memo View").ToArray();
                        
                        arrCaptions = arrCaptions.Where(s => s != "Booth No").ToArray();

                        arrCaptions = arrCaptions.Where(s => s != "Other Report No").ToArray();
                        arrCaptions = arrCaptions.Where(s => s != "Other Cts").ToArray();
                        arrCaptions = arrCaptions.Where(s => s != "Other Color").ToArray();
                        arrCaptions = arrCaptions.Where(s => s != "Other Purity").ToArray();
                        arrCaptions = arrCaptions.Where(s => s != "Other Cut").ToArray();
                        arrCaptions = arrCaptions.Where(s => s != "Other Polish").ToArray();
                      
                        arrCaptions = arrCaptions.Where(s => s != "Other Symm").ToArray();
                        arrCaptions = arrCaptions.Where(s => s != "Other Fls").ToArray();
                        arrCaptions = arrCaptions.Where(s => s != "Other Rate").ToArray();
                        arrCaptions = arrCaptions.Where(s => s != "Other Disc Per").ToArray();
                        arrCaptions = arrCaptions.Where(s => s != "Other Lab").ToArray();
                        arrCaptions = arrCaptions.Where(s => s != "Other Depth Per").ToArray();
                        arrCaptions = arrCaptions.Where(s => s != "Other Table Per").ToArray();

                        arrCaptions = arrCaptions.Where(s => s != "Other Length").ToArray();
                        arrCaptions = arrCaptions.Where(s => s != "Other Width").ToArray();
                        arrCaptions = arrCaptions.Where(s => s != "Other Depth").ToArray();
                        arrCaptions = arrCaptions.Where(s => s != "Other Crown Angle").ToArray();
                        arrCaptions = arrCaptions.Where(s => s != "Other Crown Height").ToArray();
                        arrCaptions = arrCaptions.Where(s => s != "Other Pav Angle").ToArray();
                        arrCaptions = arrCaptions.Where(s => s != "Other Pav Height").ToArray();
                        arrCaptions = arrCaptions.Where(s => s != "Other Girdle").ToArray();
                        arrCaptions = arrCaptions.Where(s => s != "Other Girdle Per").ToArray();
                        arrCaptions = arrCaptions.Where(s => s != "Other Culet").ToArray();
                        arrCaptions = arrCaptions.Where(s => s != "Other Report Comments").ToArray();
                        arrCaptions = arrCaptions.Where(s => s != "Other Key To Symbol").ToArray();
                        arrCaptions = arrCaptions.Where(s => s != "Pair Packet Count").ToArray();
                        arrCaptions = arrCaptions.Where(s => s != "Release Time").ToArray();
                        arrCaptions = arrCaptions.Where(s => s != "Is Reupload").ToArray();
                        arrCaptions = arrCaptions.Where(s => s != "Additional Disc").ToArray();
                        arrCaptions = arrCaptions.Where(s => s != "Bid End Time").ToArray();
                       
                        arrCaptions = arrCaptions.Where(s => s != "HAND IMAGE").ToArray();
                        arrCaptions = arrCaptions.Where(s => s != "MFG ART").ToArray();
                       
                        // For upcoming stock, the user's DISC_PER_UPCOMING flag decides whether
                        // the discount and price-per-carat columns are shown.
                        if (StockType == "UPCOM")
                        {
                            var ProportionRate = String.Empty;

                            // Convert.ToString of a SQL bit value gives "True" or "False", and
                            // ISNULL turns a missing flag into false. So the two price columns are
                            // hidden unless the flag is set. A non-bit column type would produce
                            // some other string and the columns would stay.
                            if (Convert.ToString(objDB.ExecuteMyScalar("select ISNULL(DISC_PER_UPCOMING,0) DISC_PER_UPCOMING from user_mas where user_id ='" + UserSeq + "'"))=="False")
                            {
                                // Column and caption removals come in matched pairs: DISC_PER with
                                // "Disc %" and NET_RATE with "Price/ct". The positions of both
                                // pairs must line up in the original lists for the alignment to
                                // hold.
                                arrColNames = arrColNames.Where(s => s != "DISC_PER").ToArray();
                                arrColNames = arrColNames.Where(s => s != "NET_RATE").ToArray();
                                arrCaptions = arrCaptions.Where(s => s != "Disc %").ToArray();
                                arrCaptions = arrCaptions.Where(s => s != "Price/ct").ToArray();

                            }

                        }

                        arrCaptions = arrCaptions.Where(s => s != "Max_Quote_Limit" && s != "Max_Quote_Limit").ToArray();

                        // ShowFinalCalc 0 removes the three final-calculation columns and their
                        // captions. A value of 1 keeps them and rewrites the discount caption. Any
                        // other value leaves both lists as they are.
                        if (ShowFinalCalc == 0)
                        {
                            arrColNames = arrColNames.Where(s => s != "FINAL_DISC_PER" && s != "FINAL_NET_VALUE" && s != "FINAL_NET_RATE").ToArray();

                            foreach (string caption in arrCaptions)
                            {

                                // The final discount caption carries a percentage that varies, so
                                // it is found by substring and rebuilt rather than matched as a
                                // fixed string. For "Final Disc(2% less)", splitting at '(' gives
                                // "2% less)". finaldata is therefore "Final Disc(2% less)" again,
                                // and it is removed along with the value and rate captions.
                                if (caption.IndexOf("Final Disc") != -1)
                                {
                                    string finaldata = "Final Disc(" + caption.Split('(')[1].ToString();

                                    arrCaptions = arrCaptions.Where(s => s != finaldata && s != "Final Value" && s != "Final Rate").ToArray();
                                    // Stops after the first matching caption. The foreach keeps
                                    // walking the original array even though arrCaptions was
                                    // reassigned inside the loop.
                                    break;
                                }
                            }
                        }
                        else if (ShowFinalCalc == 1)
                        {

                            foreach (string caption in arrCaptions)
                            {
                                // Rewrites the discount caption. For "Final Disc(2% less)", the
                                // text after '(' split at '%' gives "2". merges becomes "Final
                                // Disc(2% less)" for most types, "Final Disc(2+0.5% less)" for
                                // NEWA, and "Final Disc()" for FMSTOCK.
                                if (caption.IndexOf("Final Disc") != -1)
                                {
                                    string addonValue = "";
                                    if (StockType == "NEWA" || StockType == "NEW")
                                    {
                                        addonValue = "+0.5";
                                    }

                                    string disc = "Final Disc(";
                                    var data = caption.Split('(')[1].Split('%');
                                    string merges = string.Empty;

                                    if (StockType == "FMSTOCK") {
                                        merges = disc + ")";
                                    } else {
                                         merges = disc + data[0] + addonValue + "% less)";
                                    }
                                    // string.Replace runs over every caption, so any other caption
                                    // that contains the exact old text is rewritten too. The
                                    // number of captions does not change, so alignment with the
                                    // column array is kept.
                                    arrCaptions = arrCaptions.Select(s => s.Replace(caption, merges)).ToArray();
                                    break;
                                }
                            }

                        }
                        string columnList = "";

                        // Pairs each remaining column with the caption at the same index to build
                        // the grid definition. columnList collects the names, each followed by a
                        // comma.
                        for (var caPVar = 0; caPVar <= arrColNames.Length - 1; caPVar++)
                        {
                            DataRow drCol = dtPropertyName.NewRow();
                            drCol["COLUMN_NAME"] = arrColNames[caPVar].ToString();
                            drCol["CAPTION"] = arrCaptions[caPVar].ToString();
                            dtPropertyName.Rows.Add(drCol);
                            columnList = columnList + arrColNames[caPVar].ToString() + ",";
                        }

                        DataTable dtColumns = new DataTable();
                        // The export table is the query's row table itself, not a copy, unless the
                        // PAIR branch below replaces it with a sorted table.
                        dtColumns = ds.Tables[0];

                        // DataView.ToTable returns a new table in PAIR_SEQ order. Only dtColumns,
                        // and so the mailed grid, gets that order. The attachment loop further
                        // down still walks ds.Tables[0] in query order.
                        if (StockType == "PAIR")
                        {
                            DataView view = dtColumns.DefaultView;
                            view.Sort = "PAIR_SEQ asc";
                            dtColumns = view.ToTable();
                        }

                        

                        // Timestamped workbook name. Slashes and colons first become spaces, then
                        // every space becomes an underscore. So the culture-formatted text from
                        // DateTime.Now.ToString() yields a name with no path separators or colons.
                        string ExcelFileToDownload = "Quatalor_" + System.DateTime.Now.ToString().Replace("/", " ").Replace(":", " ").Replace(" ", "_") + ".xlsx";

                        // The workbook comes from a separate executable, not from in-process code.
                        // The request thread waits until that process exits, and its exit code is
                        // not read.
                        Process process = new Process();
                        process.StartInfo.CreateNoWindow = true;
                        process.StartInfo.UseShellExecute = true;
                        // The working directory comes from an app setting, resolved against the
                        // application root. Path.Combine returns the setting unchanged when it is
                        // already an absolute path. A fixed folder is used when the setting is
                        // missing.
                        process.StartInfo.WorkingDirectory = Path.Combine(HttpRuntime.AppDomainAppPath, System.Configuration.ConfigurationManager.AppSettings["RallerexExcelFolder"] ?? "D:\\RallerexExcel\\bin\\Debug");
                        process.StartInfo.FileName = Path.Combine(process.StartInfo.WorkingDirectory, "RallerexExcel.exe");
                        // All export settings go to the external program as one quoted argument,
                        // with fields separated by backticks. Spaces in the where clause become
                        // '*' so the clause stays one token; " AND X=1" becomes "*AND*X=1". The
                        // fields are positional, so their order and the two fixed values must stay
                        // as they are.
                        process.StartInfo.Arguments = "\"" + WhereCondition.Replace(" ", "*") + "`" + ExcelFileToDownload + "`" + StockType + "`" + UserSeq.ToString() + "`" + Currency + "`" + ShowFinalCalc + "`" + "0" + "`" + "-1" + "`" + SortBy + "`" + FormName + "`" + DownloadExcel + "`" + ExcelInMail + "\"";

                        process.Start();
                        process.WaitForExit(); // Waits here for the process to exit
                        process.Close();

                        // The returned path assumes the external program wrote the workbook into
                        // ~/Files/Stock under the name it was given. Whether the file exists is
                        // not checked before the path joins the attachment list.
                        DownloadedFIlePath = HttpContext.Current.Request.MapPath("~/Files/Stock/" + ExcelFileToDownload);
                        if (ExcelInMail == 1)
                        {
                            // When mailing Excel, the rows and the column table are also rendered
                            // as an HTML grid into the mail body. Convert.ToBoolean makes any
                            // non-zero ShowFinalCalc true.
                            Result += EmailUtility.CreateStockGrid(dtColumns, dtPropertyName, null, Convert.ToBoolean(ShowFinalCalc));
                        }
                    }

                    // The media step runs when any picture, certificate or video flag is set,
                    // whether or not a workbook was made.
                    if (SendPic >= 1 || SendCerti == 1 || SendVideo == 1 || DownloadVideo == 1 || DownloadPic >= 1 || DownloadCerti == 1)
                    {
                        // Walks the rows in query order. The link tables are opened at index 0 and
                        // closed at the last index, so every row from 0 to Count-1 must be visited
                        // for that HTML to be well formed.
                        for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                        {
                            // Readable stone description used in saved file names and stamped onto
                            // images. The eight values are joined with underscores, giving a
                            // string such as "RD_0.50_E_VS1_EX_EX_EX_NONE". All eight columns must
                            // exist in the row table, or the indexer throws and the method returns
                            // FAIL.
                            string attachedFileName = Convert.ToString(ds.Tables[0].Rows[i]["SHAPE"]) + "_" + Convert.ToString(ds.Tables[0].Rows[i]["CTS"]) + "_" + Convert.ToString(ds.Tables[0].Rows[i]["COLOR"]) + "_" + Convert.ToString(ds.Tables[0].Rows[i]["PURITY"]) + "_" + Convert.ToString(ds.Tables[0].Rows[i]["CUT"]) + "_" + Convert.ToString(ds.Tables[0].Rows[i]["POLISH"]) + "_" + ds.Tables[0].Rows[i]["SYMM"] + "_" + Convert.ToString(ds.Tables[0].Rows[i]["FLS"]);

                            // When both picture flags are set, SendPic is the one read as the bit
                            // mask.
                            if (SendPic >= 1 || DownloadPic >= 1)
                            {
                                string ToBinValue = "";
                                if (SendPic >= 1)
                                {
                                    // ToBin gives a four-character binary string, most significant
                                    // bit first. Reversing it makes chArray[0] the lowest bit.
                                    // SendPic 5 gives "0101", which reverses to 1,0,1,0 and
                                    // selects real images (bit 0) plus heart and arrow images (bit
                                    // 2).
                                    ToBinValue = ToBin(SendPic, 4);
                                }
                                else if (DownloadPic >= 1)
                                {
                                    ToBinValue = ToBin(DownloadPic, 4);
                                }
                                char[] chArray = ToBinValue.ToCharArray();
                                Array.Reverse(chArray);

                                // A media column chosen in session replaces the bit mask
                                // completely. Only that column is checked, and when it is
                                // non-empty one file is attached from the folder it maps to. The
                                // session value must name a column of the row table, or the
                                // indexer throws and the export returns FAIL.
                                if (ImageVideoType != "")
                                {
                                    // DataRow returns DBNull.Value for SQL nulls, and
                                    // Convert.ToString maps that to an empty string. The length
                                    // test is therefore what skips rows that have no media of this
                                    // kind.
                                    if (ds.Tables[0].Rows[i][ImageVideoType] != null && Convert.ToString(ds.Tables[0].Rows[i][ImageVideoType]).Length > 0)
                                    {
                                        string fileName = "";
                                        // Maps the column name to the folder name AttachFile
                                        // recognises. Any column not listed leaves fileName empty,
                                        // and AttachFile then takes its generic image path with an
                                        // empty folder name.
                                        if (ImageVideoType == "REAL_IMAGE")
                                        {
                                            fileName = "RealImages";
                                        }

                                        if (ImageVideoType == "PLOTTING_IMAGE")
                                        {
                                            fileName = "PlottingImages";
                                        }

                                        if (ImageVideoType == "HEART_IMAGE")
                                        {
                                            fileName = "HeartImages";
                                        }
                                        if (ImageVideoType == "ARROW_IMAGE")
                                        {
                                            fileName = "ArrowImages";
                                        }
                                        if (ImageVideoType == "ASST_SCOPE_IMAGE")
                                        {
                                            fileName = "AssetScopeImages";
                                        }
                                        if (ImageVideoType == "REAL_LIST")
                                        {
                                            fileName = "REAL_LIST";
                                        }

                                        // Each attachment appends its local path, preceded by a
                                        // comma when the list already has entries. AttachFile
                                        // returns an empty string when it finds nothing, and that
                                        // still adds a separator, so the list can contain empty
                                        // entries.
                                        DownloadedFIlePath = DownloadedFIlePath + ((DownloadedFIlePath.Length > 0) ? "," : "") + AttachFile(fileName, Convert.ToString(ds.Tables[0].Rows[i]["PACKET_NO"]), Convert.ToString(ds.Tables[0].Rows[i]["REPORT_NO"]), attachedFileName, "");
                                    }
                                }
                                else
                                {
                                    // Bit 0 selects both the real image and the REAL_LIST still,
                                    // bit 1 the plotting image, bit 2 both the heart and arrow
                                    // images, and bit 3 the asset scope image. A mask of 15
                                    // requests all six. A mask of 16 selects nothing, because
                                    // ToBin keeps only the low four bits.
                                    if (chArray[0] == '1' && ds.Tables[0].Rows[i]["REAL_IMAGE"] != null && Convert.ToString(ds.Tables[0].Rows[i]["REAL_IMAGE"]).Length > 0)
                                    {
                                        DownloadedFIlePath = DownloadedFIlePath + ((DownloadedFIlePath.Length > 0) ? "," : "") + AttachFile("RealImages", Convert.ToString(ds.Tables[0].Rows[i]["PACKET_NO"]), Convert.ToString(ds.Tables[0].Rows[i]["REPORT_NO"]), attachedFileName, "");
                                    }
                                    if (chArray[0] == '1' && ds.Tables[0].Rows[i]["REAL_LIST"] != null && Convert.ToString(ds.Tables[0].Rows[i]["REAL_LIST"]).Length > 0)
                                    {
                                        DownloadedFIlePath = DownloadedFIlePath + ((DownloadedFIlePath.Length > 0) ? "," : "") + AttachFile("REAL_LIST", Convert.ToString(ds.Tables[0].Rows[i]["PACKET_NO"]), Convert.ToString(ds.Tables[0].Rows[i]["REPORT_NO"]), attachedFileName, "");
                                    }
                                    if (chArray[1] == '1' && ds.Tables[0].Rows[i]["PLOTTING_IMAGE"] != null && Convert.ToString(ds.Tables[0].Rows[i]["PLOTTING_IMAGE"]).Length > 0)
                                    {
                                        DownloadedFIlePath = DownloadedFIlePath + ((DownloadedFIlePath.Length > 0) ? "," : "") + AttachFile("PlottingImages", Convert.ToString(ds.Tables[0].Rows[i]["PACKET_NO"]), Convert.ToString(ds.Tables[0].Rows[i]["REPORT_NO"]), attachedFileName, "");
                                    }
                                    if (chArray[2] == '1' && ds.Tables[0].Rows[i]["HEART_IMAGE"] != null && Convert.ToString(ds.Tables[0].Rows[i]["HEART_IMAGE"]).Length > 0)
                                    {
                                        DownloadedFIlePath = DownloadedFIlePath + ((DownloadedFIlePath.Length > 0) ? "," : "") + AttachFile("HeartImages", Convert.ToString(ds.Tables[0].Rows[i]["PACKET_NO"]), Convert.ToString(ds.Tables[0].Rows[i]["REPORT_NO"]), attachedFileName, "");
                                    }
                                    if (chArray[2] == '1' && ds.Tables[0].Rows[i]["ARROW_IMAGE"] != null && Convert.ToString(ds.Tables[0].Rows[i]["ARROW_IMAGE"]).Length > 0)
                                    {
                                        DownloadedFIlePath = DownloadedFIlePath + ((DownloadedFIlePath.Length > 0) ? "," : "") + AttachFile("ArrowImages", Convert.ToString(ds.Tables[0].Rows[i]["PACKET_NO"]), Convert.ToString(ds.Tables[0].Rows[i]["REPORT_NO"]), attachedFileName, "");
                                    }
                                    if (chArray[3] == '1' && ds.Tables[0].Rows[i]["ASST_SCOPE_IMAGE"] != null && Convert.ToString(ds.Tables[0].Rows[i]["ASST_SCOPE_IMAGE"]).Length > 0)
                                    {
                                        DownloadedFIlePath = DownloadedFIlePath + ((DownloadedFIlePath.Length > 0) ? "," : "") + AttachFile("AssetScopeImages", Convert.ToString(ds.Tables[0].Rows[i]["PACKET_NO"]), Convert.ToString(ds.Tables[0].Rows[i]["REPORT_NO"]), attachedFileName, "");
                                    }
                                }
                                
                            }

                            // Certificates. A download attaches every row's PDF. Sending attaches
                            // PDFs only when there are at most 15 rows and no pictures or videos
                            // are requested; otherwise it lists certificate links in an HTML table
                            // in the mail body. The row-count test does not depend on i, so every
                            // row takes the same branch.
                            if (SendCerti == 1 || DownloadCerti == 1)
                            {
                                if (DownloadCerti == 1)
                                {
                                    // When the row table has an FM_NO column, its value is passed
                                    // so that AttachFile looks in the FM-number certificate
                                    // locations before anything else.
                                    if (ds.Tables[0].Columns.Contains("FM_NO"))
                                    {
                                        DownloadedFIlePath = DownloadedFIlePath + ((DownloadedFIlePath.Length > 0) ? "," : "") + AttachFile("CertiImages", Convert.ToString(ds.Tables[0].Rows[i]["PACKET_NO"]), Convert.ToString(ds.Tables[0].Rows[i]["REPORT_NO"]), attachedFileName, Convert.ToString(ds.Tables[0].Rows[i]["FM_NO"]));
                                    }
                                    else
                                    {
                                        DownloadedFIlePath = DownloadedFIlePath + ((DownloadedFIlePath.Length > 0) ? "," : "") + AttachFile("CertiImages", Convert.ToString(ds.Tables[0].Rows[i]["PACKET_NO"]), Convert.ToString(ds.Tables[0].Rows[i]["REPORT_NO"]), attachedFileName, "");
                                    }
                                }
                                else if (ds.Tables[0].Rows.Count <= 15 && SendPic + SendVideo == 0)
                                {
                                    if (ds.Tables[0].Columns.Contains("FM_NO"))
                                    {
                                        DownloadedFIlePath = DownloadedFIlePath + ((DownloadedFIlePath.Length > 0) ? "," : "") + AttachFile("CertiImages", Convert.ToString(ds.Tables[0].Rows[i]["PACKET_NO"]), Convert.ToString(ds.Tables[0].Rows[i]["REPORT_NO"]), attachedFileName, Convert.ToString(ds.Tables[0].Rows[i]["FM_NO"]));
                                    }
                                    else
                                    {
                                        DownloadedFIlePath = DownloadedFIlePath + ((DownloadedFIlePath.Length > 0) ? "," : "") + AttachFile("CertiImages", Convert.ToString(ds.Tables[0].Rows[i]["PACKET_NO"]), Convert.ToString(ds.Tables[0].Rows[i]["REPORT_NO"]), attachedFileName, "");
                                    }
                                }
                                else
                                {
                                    // Opens the link table once. When videos are also being sent,
                                    // it adds a video column, and the video links are written here
                                    // instead of in the separate video table below.
                                    if (i == 0)
                                    {
                                        Result += "<br/><br/><table style='border:solid 1px #000;width:100%;text-align:center;border-collapse: collapse;'><tr><th style='border: 1px solid #000'>Packet No</th><th style='border: 1px solid #000'>Certi Link</th>" + ((SendVideo == 1) ? "<th style='border: 1px solid #000'>Video Link</th>" : "") + "</tr>";
                                    }
                                    Result += "<tr><td style='border: 1px solid #000'>" + Convert.ToString(ds.Tables[0].Rows[i]["PACKET_NO"]) + "</td><td style='border: 1px solid #000'>";
                                    // Prefers a certificate under the configured DnaDomain, named
                                    // by CERTI_IMAGE. Otherwise it uses the stored CERTI_LINK, or
                                    // writes a not-available note when both are empty.
                                    if (Convert.ToString(ds.Tables[0].Rows[i]["CERTI_IMAGE"]) != "")
                                    {
                                        Result += Convert.ToString(ds.Tables[0].Rows[i]["CERTI_IMAGE"]) != "" ? "<a href=" + objDB.DnaDomain() + "/DnaImage.aspx?PacketNo=CertiImages/" + ds.Tables[0].Rows[i]["CERTI_IMAGE"] + ".pdf>" + objDB.DnaDomain() + "DnaImage.aspx?PacketNo=CertiImages/" + ds.Tables[0].Rows[i]["CERTI_IMAGE"] + ".pdf </a>" : "Certificate not available";
                                    }
                                    else
                                    {
                                        Result += Convert.ToString(ds.Tables[0].Rows[i]["CERTI_LINK"]) != "" ? "<a href=" + Convert.ToString(ds.Tables[0].Rows[i]["CERTI_LINK"]) + ">" + Convert.ToString(ds.Tables[0].Rows[i]["CERTI_LINK"]) + "</a>" : "Certificate not available";
                                    }
                                    // The video cell links VIDEO_PATH with an .mp4 suffix under
                                    // the domain's image page, or shows a note when the row has no
                                    // video.
                                    Result = Result + "</td>" + ((SendVideo == 1) ? "<td>" + ((Convert.ToString(ds.Tables[0].Rows[i]["VIDEO_PATH"]) != "") ? "<a href=" + objDB.DnaDomain() + "DnaImage.aspx?PacketNo=Mov/" + Convert.ToString(ds.Tables[0].Rows[i]["VIDEO_PATH"]) + ".mp4>" + Convert.ToString(ds.Tables[0].Rows[i]["VIDEO_PATH"]) + "</a>" : " Video not available") + "</td>" : "") + "</tr>";

                                    // Closes the table after the last row. Because the open and
                                    // close depend only on the index, a loop that stopped early
                                    // would leave the table open.
                                    if (i == ds.Tables[0].Rows.Count - 1)
                                    {
                                        Result += "</tr></table>";
                                    }
                                    if ((DownloadedFIlePath == "") || (DownloadedFIlePath == string.Empty))
                                    {
                                        (DownloadedFIlePath) = (DownloadedFIlePath) ?? ("");
                                    }
                                }
                            }


                            // Videos. A download always attaches the file. Sending attaches files
                            // only when there are at most two rows. Otherwise it lists links,
                            // unless certificates are also being sent, in which case the
                            // certificate table already has the video column.
                            if (SendVideo == 1 || DownloadVideo == 1)
                            {
                                if (DownloadVideo == 1)
                                {
                                    DownloadedFIlePath = DownloadedFIlePath + ((DownloadedFIlePath.Length > 0) ? "," : "") + AttachFile("Mov", Convert.ToString(ds.Tables[0].Rows[i]["PACKET_NO"]), Convert.ToString(ds.Tables[0].Rows[i]["REPORT_NO"]), attachedFileName, "");
                                }
                                else
                                {
                                    // Inside this else branch SendVideo is always 1, so the whole
                                    // test reduces to "at most two rows". AttachFile rethrows
                                    // video download errors, and this catch is what lets the mail
                                    // go out without the file.
                                    if ((ds.Tables[0].Rows.Count <= 2 && SendPic + SendCerti == 0) || (ds.Tables[0].Rows.Count <= 2 && SendVideo == 1))
                                    {
                                        try
                                        {
                                            // When a session media type is set, its name is passed
                                            // as the folder instead of Mov.
                                            DownloadedFIlePath = DownloadedFIlePath + ((DownloadedFIlePath.Length > 0) ? "," : "") + AttachFile(((ImageVideoType == "") ? "Mov" : ImageVideoType), Convert.ToString(ds.Tables[0].Rows[i]["PACKET_NO"]), Convert.ToString(ds.Tables[0].Rows[i]["REPORT_NO"]), attachedFileName, "");
                                        }
                                        catch (Exception ex)
                                        {
                                        }
                                    }
                                    else if (SendCerti != 1 && SendVideo == 1)
                                    {
                                        if (i == 0)
                                        {
                                            // Video-only link table, opened at the first row and
                                            // closed at the last like the certificate table. Links
                                            // are built from VIDEO_PATH under a fixed storage URL.
                                            Result += "<br/><table style='border:solid 1px #000;width:100%;text-align:center;border-collapse: collapse;'><tr><th style='border: 1px solid #000'>Packet No</th><th style='border: 1px solid #000'>Video Link</th></tr>";
                                        }
                                        Result = Result + "<tr><td style='border: 1px solid #000'>" + Convert.ToString(ds.Tables[0].Rows[i]["PACKET_NO"]) + "</td><td style='border: 1px solid #000'>" + ((Convert.ToString(ds.Tables[0].Rows[i]["VIDEO_PATH"]) != "") ? "<a href='https://s3.ap-south-1.amazonaws.com/rallerexgroup/Mov/" + Convert.ToString(ds.Tables[0].Rows[i]["VIDEO_PATH"]) + ".mp4'>" + Convert.ToString(ds.Tables[0].Rows[i]["VIDEO_PATH"]) + "</a>" : " Video not available") + "</td></tr>";

                                        if (i == ds.Tables[0].Rows.Count - 1)
                                        {
                                            Result += "</tr></table>";
                                        }
                                        if ((DownloadedFIlePath == "") || (DownloadedFIlePath == string.Empty))
                                        {
                                            (DownloadedFIlePath) = (DownloadedFIlePath) ?? ("");
                                        }
                                    }

                                }
                                    
                            }


                        }
                    }

                    // Mailing happens only when something was produced and at least one Send flag
                    // or ExcelInMail is set. A pure download never sends mail.
                    if (Result != "" || DownloadedFIlePath != "")
                    {
                        if ((SendCerti == 1 || SendPic >= 1 || ExcelInMail == 1 || SendVideo == 1))
                        {
                            EmailManager objMail = new EmailManager();

                            // The sender type is SALESMAN only for a salesman user whose
                            // SHOW_TO_USER value is "1". Every other user mails as ADMIN.
                            string UType = "ADMIN";

                            if (DataClass.DataContent.GetUserData("USER_TYPE") == "SALESMAN" && DataClass.DataContent.GetUserData("SHOW_TO_USER") == "1")
                            {
                                UType = "SALESMAN";
                            }

                            // Passes the comma-joined path list as attachments and the collected
                            // HTML (grid plus link tables) as body content, together with the
                            // caller's recipient, subject and message.
                            objMail.SendEmail(ref iData, EmailFor.SendExcelOrPicOrCertiOrVideo, "", DownloadedFIlePath, ToEmailId, Subject, Message, Result, UType);

                            // After the mail is sent, the files directly inside ~/Files/Download
                            // are deleted. GetFiles without a search option does not list the
                            // per-packet subfolders AttachFile writes into, and the workbook in
                            // ~/Files/Stock is left in place.
                            DirectoryInfo downloadedDirectory = new DirectoryInfo(HttpContext.Current.Server.MapPath("~/Files/Download/"));

                            foreach (FileInfo file in downloadedDirectory.GetFiles())
                            {
                                file.Delete();
                            }
                        }
                    }

                    // NOTFOUND means no file and no HTML were produced. Otherwise the path list is
                    // returned when any download flag is set, even if the same files were also
                    // mailed, and SUCCESS is returned for mail-only requests.
                    if (DownloadedFIlePath == "" && Result == "")
                    {
                        return "NOTFOUND";
                    }
                    else
                    {
                        if (DownloadExcel == 1 || DownloadCerti == 1 || DownloadPic >= 1 || DownloadVideo == 1)
                        {
                            return DownloadedFIlePath;
                        }
                        else
                        {
                            return "SUCCESS";
                        }
                    }
                }
                else
                {
                    return "NODATA";
                }
            }
            catch (Exception ex)
            {
                // Any exception in the whole flow is reported only as FAIL. The exception itself
                // is discarded, so callers cannot tell a query error from a media failure.
                return "FAIL";
            }
        }

        /// <summary>
        /// Builds a workbook of the full stock for one fixed user sequence and currency 0, with no
        /// filter and no sort, and with the final-calculation columns removed. It uses the
        /// in-process Excel builder. It returns the mapped local path of the workbook, NODATA when
        /// the query has no rows, or FAIL on any exception. It takes no arguments and reads nothing
        /// from the session.
        /// </summary>
        public string ExportWebStockForDownloadFromClientMail()
        {
            // In-process workbook builder, used here instead of the external program.
            MainExcelExport objExcel = new MainExcelExport();

            try
            {
                var objContext = HttpContext.Current;
                string FormName = "";
                string StockType = "";
                string UserSeq = "";
                string Currency = "";
                string PacketNo = "";
                FormName = "";
                StockType = "FULL";
                // The query always runs for this one user sequence, whoever triggers the export.
                UserSeq = "10586";
                Currency = "0";

                string where = "";
                where = "";

                // Passes an empty where clause, an empty sort and ShowFinalCalc 0.
                DataSet ds = ManageStock.GetWebStockDataSet(FormName, UserSeq.ToString(), Currency.ToString(), StockType, where, "0", "0", "", 0);

                if (ds != null && ds.Tables[0].Rows.Count > 0)
                {
                    DataTable dtHeadColums = new DataTable();
                    string Result = string.Empty, SpecifyResult = string.Empty;

                    string DownloadedFIlePath = string.Empty;
                    
                    // Same layout source as ExportWebStock: the first row of table 1.
                    dtHeadColums = ds.Tables[1];

                    DataTable dtPropertyName = new DataTable();
                    dtPropertyName.Columns.Add("COLUMN_NAME", typeof(string));
                    dtPropertyName.Columns.Add("CAPTION", typeof(string));
                    string[] arrColNames = dtHeadColums.Rows[0]["COLUMN_LIST"].ToString().Split(',');
                    string[] arrCaptions = dtHeadColums.Rows[0]["CAPTION"].ToString().Split(',');

                    // These removals are unconditional, MEMO_SALESMAN included, and cover a
                    // shorter set than ExportWebStock. The caption list below must remove exactly
                    // the matching entries for the pairing loop to stay in bounds.
                    arrColNames = arrColNames.Where(s => s != "MEMO_SALESMAN").ToArray();
                    arrColNames = arrColNames.Where(s => s != "LAB_LINK").ToArray();
                    arrColNames = arrColNames.Where(s => s != "MAX_QUOTE_LIMIT").ToArray();
                    arrColNames = arrColNames.Where(s => s != "CANADA_LOGO").ToArray();
                    arrColNames = arrColNames.Where(s => s != "TRANS_ID").ToArray();
                    arrColNames = arrColNames.Where(s => s != "NEW_STOCK").ToArray();
                    arrColNames = arrColNames.Where(s => s != "MAX_QUOTE_LIMIT").ToArray();
                    arrColNames = arrColNames.Where(s => s != "PROPORTION").ToArray();
                    arrColNames = arrColNames.Where(s => s != "HOLD_SALESMAN").ToArray();
                    arrColNames = arrColNames.Where(s => s != "STONE_VIEW_CNT").ToArray();
                    arrColNames = arrColNames.Where(s => s != "MEMO_VIEW_CNT").ToArray();
                    arrColNames = arrColNames.Where(s => s != "BOOTH_NO").ToArray();
                    arrColNames = arrColNames.Where(s => s != "OTHER_REPORT_NO").ToArray();
                    arrColNames = arrColNames.Where(s => s != "OTHER_CTS").ToArray();
                    arrColNames = arrColNames.Where(s => s != "OTHER_COLOR").ToArray();
                    arrColNames = arrColNames.Where(s => s != "OTHER_PURITY").ToArray();
                    arrColNames = arrColNames.Where(s => s != "OTHER_CUT").ToArray();
                    arrColNames = arrColNames.Where(s => s != "OTHER_POLISH").ToArray();
                    arrColNames = arrColNames.Where(s => s != "OTHER_SYMM").ToArray();
                    arrColNames = arrColNames.Where(s => s != "OTHER_FLS").ToArray();
                    arrColNames = arrColNames.Where(s => s != "OTHER_RATE").ToArray();
                    arrColNames = arrColNames.Where(s => s != "OTHER_DISC_PER").ToArray();
                    arrColNames = arrColNames.Where(s => s != "OTHER_LAB").ToArray();
                    arrColNames = arrColNames.Where(s => s != "OTHER_DEPTH_PER").ToArray();
                    arrColNames = arrColNames.Where(s => s != "OTHER_TABLE_PER").ToArray();
                    arrColNames = arrColNames.Where(s => s != "OTHER_LENGTH").ToArray();
                    arrColNames = arrColNames.Where(s => s != "OTHER_WIDTH").ToArray();
                    arrColNames = arrColNames.Where(s => s != "OTHER_DEPTH").ToArray();
                    arrColNames = arrColNames.Where(s => s != "OTHER_CROWN_ANGLE").ToArray();
                    arrColNames = arrColNames.Where(s => s != "OTHER_CROWN_HEIGHT").ToArray();
                    arrColNames = arrColNames.Where(s => s != "OTHER_PAV_ANGLE").ToArray();
                    arrColNames = arrColNames.Where(s => s != "OTHER_PAV_HEIGHT").ToArray();
                    arrColNames = arrColNames.Where(s => s != "OTHER_GIRDLE").ToArray();
                    arrColNames = arrColNames.Where(s => s != "OTHER_GIRDLE_PER").ToArray();
                    arrColNames = arrColNames.Where(s => s != "OTHER_CULET").ToArray();
                    arrColNames = arrColNames.Where(s => s != "OTHER_REPORT_COMMENTS").ToArray();
                    arrColNames = arrColNames.Where(s => s != "OTHER_KEY_TO_SYMBOLS").ToArray();
                    arrColNames = arrColNames.Where(s => s != "PAIR_PACKET_COUNT").ToArray();
                    arrColNames = arrColNames.Where(s => s != "HAND_IMAGE").ToArray();
                    arrColNames = arrColNames.Where(s => s != "MFG_ART").ToArray();

                    arrCaptions = arrCaptions.Where(s => s != "Memo Salesman").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "LAB_LINK").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Max Quote Limit").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Canada Logo").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "TRANS_ID").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "New Stock").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Max Quote Limit").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Proportion").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Hold Salesman").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Stone View").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Memo View").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Booth No").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Other Report No").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Other Cts").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Other Color").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Other Purity").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Other Cut").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Other Polish").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Other Symm").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Other Fls").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Other Rate").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Other Disc Per").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Other Lab").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Other Depth Per").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Other Table Per").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Other Length").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Other Width").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Other Depth").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Other Crown Angle").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Other Crown Height").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Other Pav Angle").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Other Pav Height").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Other Girdle").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Other Girdle Per").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Other Culet").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Other Report Comments").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Other Key To Symbol").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Pair Packet Count").ToArray();
                    
                    arrCaptions = arrCaptions.Where(s => s != "HAND IMAGE").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "MFG ART").ToArray();
                    // Final-calculation captions are first removed by their literal text. The loop
                    // below catches a discount caption whose percentage differs from this literal.
                    arrCaptions = arrCaptions.Where(s => s != "Final Disc(2% less)" && s != "Final Value" && s != "Final Rate").ToArray();
                    arrColNames = arrColNames.Where(s => s != "FINAL_DISC_PER" && s != "FINAL_NET_VALUE" && s != "FINAL_NET_RATE").ToArray();


                    // Same rebuild as in ExportWebStock: the first caption containing "Final Disc"
                    // is rebuilt from the text after '(' and removed together with the value and
                    // rate captions. If the literal above already removed it, nothing matches and
                    // the array stays as it is.
                    foreach (string caption in arrCaptions)
                    {

                        if (caption.IndexOf("Final Disc") != -1)
                        {
                            string finaldata = "Final Disc(" + caption.Split('(')[1].ToString();

                            arrCaptions = arrCaptions.Where(s => s != finaldata && s != "Final Value" && s != "Final Rate").ToArray();
                            break;
                        }
                    }

                    

                    
                    string columnList = "";

                    // Pairs each remaining column with the caption at the same index.
                    for (var caPVar = 0; caPVar <= arrColNames.Length - 1; caPVar++)
                    {
                        DataRow drCol = dtPropertyName.NewRow();
                        drCol["COLUMN_NAME"] = arrColNames[caPVar].ToString();
                        drCol["CAPTION"] = arrCaptions[caPVar].ToString();
                        dtPropertyName.Rows.Add(drCol);
                        columnList = columnList + arrColNames[caPVar].ToString() + ",";
                    }

                    // Target folder for the workbook. GenerateWebExcel receives it as a
                    // DirectoryInfo and returns the name of the file it created.
                    DirectoryInfo excelPath = new DirectoryInfo(HttpContext.Current.Server.MapPath("~/Files/Stock"));

                    string Headline = null;

                    string ExcelFileToDownload;

                    // Headline null and PacketNo empty are passed straight through. The returned
                    // file name is combined with ~/Files/Stock to form the path that is returned.
                    ExcelFileToDownload = objExcel.GenerateWebExcel(excelPath, ds.Tables[0], dtPropertyName, Headline, PacketNo, "", "");

                    return HttpContext.Current.Request.MapPath("~/Files/Stock/" + ExcelFileToDownload);
                }
                else
                {
                    return "NODATA";
                }
            }
            catch (Exception ex)
            {
                return "FAIL";
            }
        }

        /// <summary>
        /// Builds a promotional workbook of full stock for the same fixed user and currency. It
        /// excludes rows whose INT_STAGE is C4 or C5 and drops LOCATION, the pair columns and the
        /// final-calculation columns. Unlike the client-mail variant, it returns only the file name
        /// from the builder, not a mapped path; otherwise it returns NODATA or FAIL.
        /// </summary>
        public string ExportWebStockForPromoMail()
        {
            MainExcelExport objExcel = new MainExcelExport();

            try
            {
                var objContext = HttpContext.Current;
                string FormName = "";
                string StockType = "";
                string UserSeq = "";
                string Currency = "";
                string PacketNo = "";
                FormName = "";
                StockType = "FULL";
                UserSeq = "10586";
                Currency = "0";
                 
                string extra = "";
                // The quotes around C4 and C5 are doubled, the same convention
                // MailContentCommonPacket uses where the clause ends up inside a quoted
                // stored-procedure argument. Each pair becomes a single quote once the clause is
                // read as that string.
                extra = " AND INT_STAGE NOT IN (''C4'',''C5'')";

                // The extra condition goes in the where-clause position. ShowFinalCalc is 0 and
                // the sort is empty.
                DataSet ds = ManageStock.GetWebStockDataSet(FormName, UserSeq.ToString(), Currency.ToString(), StockType, extra, "0", "0", "", 0);

                if (ds != null && ds.Tables[0].Rows.Count > 0)
                {
                    DataTable dtHeadColums = new DataTable();
                    string Result = string.Empty, SpecifyResult = string.Empty;

                    string DownloadedFIlePath = string.Empty;

                    dtHeadColums = ds.Tables[1];

                    DataTable dtPropertyName = new DataTable();
                    dtPropertyName.Columns.Add("COLUMN_NAME", typeof(string));
                    dtPropertyName.Columns.Add("CAPTION", typeof(string));
                    string[] arrColNames = dtHeadColums.Rows[0]["COLUMN_LIST"].ToString().Split(',');
                    string[] arrCaptions = dtHeadColums.Rows[0]["CAPTION"].ToString().Split(',');

                    arrColNames = arrColNames.Where(s => s != "MEMO_SALESMAN").ToArray();
                    arrColNames = arrColNames.Where(s => s != "LAB_LINK").ToArray();
                    arrColNames = arrColNames.Where(s => s != "MAX_QUOTE_LIMIT").ToArray();
                    arrColNames = arrColNames.Where(s => s != "CANADA_LOGO").ToArray();
                    // LOCATION is removed only in this promotional export. Its caption "Location"
                    // is removed below to keep the two arrays aligned.
                    arrColNames = arrColNames.Where(s => s != "LOCATION").ToArray();
                    arrColNames = arrColNames.Where(s => s != "TRANS_ID").ToArray();
                    arrColNames = arrColNames.Where(s => s != "NEW_STOCK").ToArray();
                    arrColNames = arrColNames.Where(s => s != "MAX_QUOTE_LIMIT").ToArray();
                    arrColNames = arrColNames.Where(s => s != "PROPORTION").ToArray();
                    arrColNames = arrColNames.Where(s => s != "HOLD_SALESMAN").ToArray();
                    arrColNames = arrColNames.Where(s => s != "STONE_VIEW_CNT").ToArray();
                    arrColNames = arrColNames.Where(s => s != "MEMO_VIEW_CNT").ToArray();
                    arrColNames = arrColNames.Where(s => s != "BOOTH_NO").ToArray();
                    arrColNames = arrColNames.Where(s => s != "OTHER_REPORT_NO").ToArray();
                    arrColNames = arrColNames.Where(s => s != "OTHER_CTS").ToArray();
                    arrColNames = arrColNames.Where(s => s != "OTHER_COLOR").ToArray();
                    arrColNames = arrColNames.Where(s => s != "OTHER_PURITY").ToArray();
                    arrColNames = arrColNames.Where(s => s != "OTHER_CUT").ToArray();
                    arrColNames = arrColNames.Where(s => s != "OTHER_POLISH").ToArray();
                    arrColNames = arrColNames.Where(s => s != "OTHER_SYMM").ToArray();
                    arrColNames = arrColNames.Where(s => s != "OTHER_FLS").ToArray();
                    arrColNames = arrColNames.Where(s => s != "OTHER_RATE").ToArray();
                    arrColNames = arrColNames.Where(s => s != "OTHER_DISC_PER").ToArray();
                    arrColNames = arrColNames.Where(s => s != "OTHER_LAB").ToArray();
                    arrColNames = arrColNames.Where(s => s != "OTHER_DEPTH_PER").ToArray();
                    arrColNames = arrColNames.Where(s => s != "OTHER_TABLE_PER").ToArray();
                    arrColNames = arrColNames.Where(s => s != "OTHER_LENGTH").ToArray();
                    arrColNames = arrColNames.Where(s => s != "OTHER_WIDTH").ToArray();
                    arrColNames = arrColNames.Where(s => s != "OTHER_DEPTH").ToArray();
                    arrColNames = arrColNames.Where(s => s != "OTHER_CROWN_ANGLE").ToArray();
                    arrColNames = arrColNames.Where(s => s != "OTHER_CROWN_HEIGHT").ToArray();
                    arrColNames = arrColNames.Where(s => s != "OTHER_PAV_ANGLE").ToArray();
                    arrColNames = arrColNames.Where(s => s != "OTHER_PAV_HEIGHT").ToArray();
                    arrColNames = arrColNames.Where(s => s != "OTHER_GIRDLE").ToArray();
                    arrColNames = arrColNames.Where(s => s != "OTHER_GIRDLE_PER").ToArray();
                    arrColNames = arrColNames.Where(s => s != "OTHER_CULET").ToArray();
                    arrColNames = arrColNames.Where(s => s != "OTHER_REPORT_COMMENTS").ToArray();
                    arrColNames = arrColNames.Where(s => s != "OTHER_KEY_TO_SYMBOLS").ToArray();
                    // PAIR_PACKET_NO and PAIR_PACKET_COUNT are both dropped here, each with a
                    // matching caption removal below.
                    arrColNames = arrColNames.Where(s => s != "PAIR_PACKET_NO").ToArray();
                    arrColNames = arrColNames.Where(s => s != "PAIR_PACKET_COUNT").ToArray();
                    // The final-calculation columns are removed outright. The loop after the
                    // caption removals drops their captions whatever percentage the discount
                    // caption shows.
                    arrColNames = arrColNames.Where(s => s != "FINAL_DISC_PER" && s != "FINAL_NET_VALUE" && s != "FINAL_NET_RATE").ToArray();

                    arrCaptions = arrCaptions.Where(s => s != "Memo Salesman").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "LAB_LINK").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Max Quote Limit").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Canada Logo").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Location").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "TRANS_ID").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "New Stock").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Max Quote Limit").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Proportion").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Hold Salesman").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Stone View").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Memo View").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Booth No").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Other Report No").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Other Cts").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Other Color").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Other Purity").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Other Cut").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Other Polish").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Other Symm").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Other Fls").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Other Rate").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Other Disc Per").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Other Lab").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Other Depth Per").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Other Table Per").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Other Length").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Other Width").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Other Depth").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Other Crown Angle").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Other Crown Height").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Other Pav Angle").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Other Pav Height").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Other Girdle").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Other Girdle Per").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Other Culet").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Other Report Comments").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Other Key To Symbol").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Pair Packet No").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Pair Packet Count").ToArray();

                    // Finds the first discount caption and removes it along with "Final Value" and
                    // "Final Rate", which matches the three column removals above.
                    foreach (string caption in arrCaptions)
                    {

                        if (caption.IndexOf("Final Disc") != -1)
                        {
                            string finaldata = "Final Disc(" + caption.Split('(')[1].ToString();

                            arrCaptions = arrCaptions.Where(s => s != finaldata && s != "Final Value" && s != "Final Rate").ToArray();
                            break;
                        }
                    }



                    string columnList = "";

                    // Pairs the remaining columns with their captions by index. The arrays must be
                    // the same length here, or the caption index runs past the end and the method
                    // returns FAIL.
                    for (var caPVar = 0; caPVar <= arrColNames.Length - 1; caPVar++)
                    {
                        DataRow drCol = dtPropertyName.NewRow();
                        drCol["COLUMN_NAME"] = arrColNames[caPVar].ToString();
                        drCol["CAPTION"] = arrCaptions[caPVar].ToString();
                        dtPropertyName.Rows.Add(drCol);
                        columnList = columnList + arrColNames[caPVar].ToString() + ",";
                    }

                    DirectoryInfo excelPath = new DirectoryInfo(HttpContext.Current.Server.MapPath("~/Files/Stock"));

                    string Headline = null;

                    string ExcelFileToDownload;

                    // The sixth argument "Promo" is the only difference from the client-mail call.
                    // The bare file name is returned, so callers must combine it with
                    // ~/Files/Stock themselves.
                    ExcelFileToDownload = objExcel.GenerateWebExcel(excelPath, ds.Tables[0], dtPropertyName, Headline, PacketNo, "Promo", "");

                    return ExcelFileToDownload;
                }
                else
                {
                    return "NODATA";
                }
            }
            catch (Exception ex)
            {
                return "FAIL";
            }
        }

        /// <summary>
        /// Same parameters and return codes as ExportWebStock, but the workbook is built in process
        /// by GenerateWebExcel, with a sort field per stock type. Picture downloads use a five-bit
        /// mask. Its fallback list of recognised types is shorter, so FMSTOCK_S, FMLIST, DOR and
        /// COO become FULL here. Certificates are always looked up without FM_NO.
        /// </summary>
        public string ExportWebStockDownlaodService(ref MainWebsite.DataClass.iDataContent iData,int UserSeq, string FormName = "", string StockType = "FULL", string WhereCondition = "", string SortBy = "", int ShowFinalCalc = 1, decimal Currency = 0, int DownloadExcel = 1, int DownloadPic = 0, int DownloadCerti = 0, int DownloadVideo = 0, int ExcelInMail = 0, int SendPic = 0, int SendCerti = 0, int SendVideo = 0, string ToEmailId = "", string Subject = "", string Message = "")
        {
            try
            {
                var objContext = HttpContext.Current;
                // Column name passed to the Excel builder for the mapped stock types. It stays
                // empty for FMSTOCK, CONSG and every type that is not listed below.
                string sortbyField = "";
                string ImageVideoType = Convert.ToString(HttpContext.Current.Session["Image_Video_Type"]);

                if (StockType == "QUOT")
                {
                    FormName = "QUOT_LIST";
                    sortbyField = "QUOTE_DATE";
                }
                else if (StockType == "UPCOM")
                {

                    FormName = "UPCOMMING";
                    sortbyField = "TRANS_DATE";
                }
                else if (StockType == "OFFIC")
                {
                    FormName = "APPOIN_LIST";
                    sortbyField = "APPOINT_DATE";
                }
                else if (StockType == "PAIR")
                {
                    FormName = "";
                    sortbyField = "PAIR_SEQ";
                }
                else if (StockType == "FMSTOCK")
                {

                    FormName = "FMSTOCK";
                }
                else if (StockType == "EXCL")
                {
                    FormName = "EXCLUSIVE_LIST";
                    sortbyField = "EXCL_SEQ";
                }
                else if (StockType == "CONSG")
                {
                    // Same consignment check as in ExportWebStock: the consignment form is used
                    // only when the user's flag is 1.
                    if (Convert.ToInt32(objDB.ExecuteMyScalar("select ISNULL(CONSG_LIST,0) from  USER_MAS WHERE USER_ID=" + UserSeq)) == 1)
                    {
                        FormName = "CONSG_LIST";
                    }
                }
                else if (StockType != "PRREV" && StockType != "BUY" && StockType != "UPCOM" && StockType != "HOLD" && StockType != "NEWA" && StockType != "OFFIC" && StockType != "Hold")
                {
                    // Types outside this shorter list, including FMSTOCK_S, FMLIST, DOR and COO,
                    // are rewritten to FULL before the query.
                    StockType = "FULL";
                }

                // Appends the saved session search filter. Any failure reading it is ignored, so
                // the export runs with the caller's condition only.
                try
                {
                    if (HttpContext.Current.Session["SEARCH_WHERE"] != null) { 
                        WhereCondition = WhereCondition + " " + Convert.ToString(HttpContext.Current.Session["SEARCH_WHERE"]);
                    }
                }
                catch (Exception ex)
                {

                }

                // Same query call as ExportWebStock. Table 0 is the rows and table 1 the layout
                // strings.
                DataSet ds = ManageStock.GetWebStockDataSet(FormName, UserSeq.ToString(), Currency.ToString(), StockType, WhereCondition, "0", "0", SortBy, ShowFinalCalc);

                if (ds != null && ds.Tables[0].Rows.Count > 0)
                {
                    DataTable dtHeadColums = new DataTable();
                    string Result = string.Empty, SpecifyResult = string.Empty;
                    string Headline = "";
                    string DownloadedFIlePath = string.Empty; string ExcelFileToDownload = "";
                    string columns_list = "", caption_list = "";
                    // Column and caption processing and the workbook run only for an Excel
                    // download or Excel in mail.
                    if (DownloadExcel == 1 || ExcelInMail == 1)
                    {
                        dtHeadColums = ds.Tables[1];

                        DataTable dtPropertyName = new DataTable();
                        dtPropertyName.Columns.Add("COLUMN_NAME", typeof(string));
                        dtPropertyName.Columns.Add("CAPTION", typeof(string));

                        // The two lists start index-aligned, and every removal below keeps them
                        // that way. The pairing loop reads both arrays at the same index.
                        string[] arrColNames = dtHeadColums.Rows[0]["COLUMN_LIST"].ToString().Split(',');
                        string[] arrCaptions = dtHeadColums.Rows[0]["CAPTION"].ToString().Split(',');

                        // MEMO_SALESMAN is kept only for the consignment form, with the matching
                        // caption condition below.
                        if (FormName != "CONSG_LIST")
                        {
                            arrColNames = arrColNames.Where(s => s != "MEMO_SALESMAN").ToArray();
                        }

                        arrColNames = arrColNames.Where(s => s != "LAB_LINK").ToArray();

                        arrColNames = arrColNames.Where(s => s != "MAX_QUOTE_LIMIT").ToArray();

                        arrColNames = arrColNames.Where(s => s != "CANADA_LOGO").ToArray();

                        arrColNames = arrColNames.Where(s => s != "TRANS_ID").ToArray();

                        arrColNames = arrColNames.Where(s => s != "NEW_STOCK").ToArray();

                        arrColNames = arrColNames.Where(s => s != "MAX_QUOTE_LIMIT").ToArray();

                        arrColNames = arrColNames.Where(s => s != "PROPORTION").ToArray();

                        arrColNames = arrColNames.Where(s => s != "HOLD_SALESMAN").ToArray();

                        arrColNames = arrColNames.Where(s => s != "STONE_VIEW_CNT").ToArray();

                        arrColNames = arrColNames.Where(s => s != "MEMO_VIEW_CNT").ToArray();

                        // BOOTH_NO is not removed in this variant and neither is its caption, so
                        // the pair stays aligned and appears in the workbook.
                        arrColNames = arrColNames.Where(s => s != "OTHER_REPORT_NO").ToArray();
                        arrColNames = arrColNames.Where(s => s != "OTHER_CTS").ToArray();
                        arrColNames = arrColNames.Where(s => s != "OTHER_COLOR").ToArray();
                        arrColNames = arrColNames.Where(s => s != "OTHER_PURITY").ToArray();
                        arrColNames = arrColNames.Where(s => s != "OTHER_CUT").ToArray();
                        arrColNames = arrColNames.Where(s => s != "OTHER_POLISH").ToArray();
                        arrColNames = arrColNames.Where(s => s != "OTHER_SYMM").ToArray();
                        arrColNames = arrColNames.Where(s => s != "OTHER_FLS").ToArray();
                        arrColNames = arrColNames.Where(s => s != "OTHER_RATE").ToArray();
                        arrColNames = arrColNames.Where(s => s != "OTHER_DISC_PER").ToArray();
                        arrColNames = arrColNames.Where(s => s != "OTHER_LAB").ToArray();
                        arrColNames = arrColNames.Where(s => s != "OTHER_DEPTH_PER").ToArray();
                        arrColNames = arrColNames.Where(s => s != "OTHER_TABLE_PER").ToArray();
                        arrColNames = arrColNames.Where(s => s != "OTHER_LENGTH").ToArray();
                        arrColNames = arrColNames.Where(s => s != "OTHER_WIDTH").ToArray();
                        arrColNames = arrColNames.Where(s => s != "OTHER_DEPTH").ToArray();
                        arrColNames = arrColNames.Where(s => s != "OTHER_CROWN_ANGLE").ToArray();
                        arrColNames = arrColNames.Where(s => s != "OTHER_CROWN_HEIGHT").ToArray();
                        arrColNames = arrColNames.Where(s => s != "OTHER_PAV_ANGLE").ToArray();
                        arrColNames = arrColNames.Where(s => s != "OTHER_PAV_HEIGHT").ToArray();
                        arrColNames = arrColNames.Where(s => s != "OTHER_GIRDLE").ToArray();
                        arrColNames = arrColNames.Where(s => s != "OTHER_GIRDLE_PER").ToArray();
                        arrColNames = arrColNames.Where(s => s != "OTHER_CULET").ToArray();
                        arrColNames = arrColNames.Where(s => s != "OTHER_REPORT_COMMENTS").ToArray();
                        arrColNames = arrColNames.Where(s => s != "OTHER_KEY_TO_SYMBOLS").ToArray();
                        // PAIR_PACKET_NO is removed here, unlike in ExportWebStock, and the
                        // matching "Pair Packet No" caption is removed below.
                        arrColNames = arrColNames.Where(s => s != "PAIR_PACKET_NO").ToArray();
                        arrColNames = arrColNames.Where(s => s != "PAIR_PACKET_COUNT").ToArray();
                        arrColNames = arrColNames.Where(s => s != "RELEASE_TIME").ToArray();
                        arrColNames = arrColNames.Where(s => s != "IS_REUPLOAD").ToArray();
                        arrColNames = arrColNames.Where(s => s != "ADDITIONAL_DISC").ToArray();

                        arrColNames = arrColNames.Where(s => s != "HAND_IMAGE").ToArray();
                        arrColNames = arrColNames.Where(s => s != "BID_END_TIME").ToArray();

                        arrColNames = arrColNames.Where(s => s != "MFG_ART").ToArray();

                        // Caption removals mirror the column removals by display text. Bid End
                        // Time is listed in a different order from its column, which is fine
                        // because filtering does not depend on order.
                        if (FormName != "CONSG_LIST")
                        {
                            arrCaptions = arrCaptions.Where(s => s != "Memo Salesman").ToArray();
                        }
                        arrCaptions = arrCaptions.Where(s => s != "LAB_LINK").ToArray();
                        arrCaptions = arrCaptions.Where(s => s != "Max Quote Limit").ToArray();
                        arrCaptions = arrCaptions.Where(s => s != "Canada Logo").ToArray();
                        arrCaptions = arrCaptions.Where(s => s != "TRANS_ID").ToArray();
                        arrCaptions = arrCaptions.Where(s => s != "New Stock").ToArray();
                        arrCaptions = arrCaptions.Where(s => s != "Max Quote Limit").ToArray();
                        arrCaptions = arrCaptions.Where(s => s != "Proportion").ToArray();
                        arrCaptions = arrCaptions.Where(s => s != "Hold Salesman").ToArray();
                        arrCaptions = arrCaptions.Where(s => s != "Stone View").ToArray();
                        arrCaptions = arrCaptions.Where(s => s != "Memo View").ToArray();

                        arrCaptions = arrCaptions.Where(s => s != "Other Report No").ToArray();
                        arrCaptions = arrCaptions.Where(s => s != "Other Cts").ToArray();
                        arrCaptions = arrCaptions.Where(s => s != "Other Color").ToArray();
                        arrCaptions = arrCaptions.Where(s => s != "Other Purity").ToArray();
                        arrCaptions = arrCaptions.Where(s => s != "Other Cut").ToArray();
                        arrCaptions = arrCaptions.Where(s => s != "Other Polish").ToArray();

                        arrCaptions = arrCaptions.Where(s => s != "Other Symm").ToArray();
                        arrCaptions = arrCaptions.Where(s => s != "Other Fls").ToArray();
                        arrCaptions = arrCaptions.Where(s => s != "Other Rate").ToArray();
                        arrCaptions = arrCaptions.Where(s => s != "Other Disc Per").ToArray();
                        arrCaptions = arrCaptions.Where(s => s != "Other Lab").ToArray();
                        arrCaptions = arrCaptions.Where(s => s != "Other Depth Per").ToArray();
                        arrCaptions = arrCaptions.Where(s => s != "Other Table Per").ToArray();

                        arrCaptions = arrCaptions.Where(s => s != "Other Length").ToArray();
                        arrCaptions = arrCaptions.Where(s => s != "Other Width").ToArray();
                        arrCaptions = arrCaptions.Where(s => s != "Other Depth").ToArray();
                        arrCaptions = arrCaptions.Where(s => s != "Other Crown Angle").ToArray();
                        arrCaptions = arrCaptions.Where(s => s != "Other Crown Height").ToArray();
                        arrCaptions = arrCaptions.Where(s => s != "Other Pav Angle").ToArray();
                        arrCaptions = arrCaptions.Where(s => s != "Other Pav Height").ToArray();
                        arrCaptions = arrCaptions.Where(s => s != "Other Girdle").ToArray();
                        arrCaptions = arrCaptions.Where(s => s != "Other Girdle Per").ToArray();
                        arrCaptions = arrCaptions.Where(s => s != "Other Culet").ToArray();
                        arrCaptions = arrCaptions.Where(s => s != "Other Report Comments").ToArray();
                        arrCaptions = arrCaptions.Where(s => s != "Other Key To Symbol").ToArray();
                        arrCaptions = arrCaptions.Where(s => s != "Pair Packet No").ToArray();
                        arrCaptions = arrCaptions.Where(s => s != "Pair Packet Count").ToArray();
                        arrCaptions = arrCaptions.Where(s => s != "Release Time").ToArray();
                        arrCaptions = arrCaptions.Where(s => s != "Bid End Time").ToArray();
                        arrCaptions = arrCaptions.Where(s => s != "Is Reupload").ToArray();
                        arrCaptions = arrCaptions.Where(s => s != "Additional Disc").ToArray();
                       
                        arrCaptions = arrCaptions.Where(s => s != "HAND IMAGE").ToArray();
                        arrCaptions = arrCaptions.Where(s => s != "MFG ART").ToArray();

                        // For upcoming stock, the user's DISC_PER_UPCOMING flag controls whether
                        // discount and price per carat appear.
                        if (StockType == "UPCOM")
                        {
                            var ProportionRate = String.Empty;

                            // A SQL bit converts to "True" or "False", and ISNULL turns a missing
                            // flag into false, so the price pair is hidden unless the flag is set.
                            if (Convert.ToString(objDB.ExecuteMyScalar("select ISNULL(DISC_PER_UPCOMING,0) DISC_PER_UPCOMING from user_mas where user_id ='" + UserSeq + "'")) == "False")
                            {
                                arrColNames = arrColNames.Where(s => s != "DISC_PER").ToArray();
                                arrColNames = arrColNames.Where(s => s != "NET_RATE").ToArray();
                                arrCaptions = arrCaptions.Where(s => s != "Disc %").ToArray();
                                arrCaptions = arrCaptions.Where(s => s != "Price/ct").ToArray();

                            }
                        }

                        arrCaptions = arrCaptions.Where(s => s != "Max_Quote_Limit" && s != "Max_Quote_Limit").ToArray();

                        // ShowFinalCalc 0 removes the final-calculation columns and captions, 1
                        // rewrites the discount caption, and any other value changes neither list.
                        if (ShowFinalCalc == 0)
                        {
                            arrColNames = arrColNames.Where(s => s != "FINAL_DISC_PER" && s != "FINAL_NET_VALUE" && s != "FINAL_NET_RATE").ToArray();

                            foreach (string caption in arrCaptions)
                            {

                                // Rebuilds the caption from the text after '(' so that it matches
                                // whatever percentage the layout carries, then removes it with
                                // "Final Value" and "Final Rate".
                                if (caption.IndexOf("Final Disc") != -1)
                                {
                                    string finaldata = "Final Disc(" + caption.Split('(')[1].ToString();

                                    arrCaptions = arrCaptions.Where(s => s != finaldata && s != "Final Value" && s != "Final Rate").ToArray();
                                    break;
                                }
                            }
                        }
                        else if (ShowFinalCalc == 1)
                        {

                            // For "Final Disc(3% less)" the rewrite gives "Final Disc(3% less)",
                            // "Final Disc(3+0.5% less)" for NEWA, and "Final Disc()" for FMSTOCK.
                            foreach (string caption in arrCaptions)
                            {
                                if (caption.IndexOf("Final Disc") != -1)
                                {
                                    string addonValue = "";
                                    if (StockType == "NEWA" || StockType == "NEW")
                                    {
                                        addonValue = "+0.5";
                                    }

                                    string disc = "Final Disc(";
                                    var data = caption.Split('(')[1].Split('%');
                                    string merges = string.Empty;
                                    if (StockType == "FMSTOCK")
                                    {
                                        merges = disc + ")";
                                    }
                                    else
                                    {
                                        merges = disc + data[0] + addonValue + "% less)";
                                    }
                                    arrCaptions = arrCaptions.Select(s => s.Replace(caption, merges)).ToArray();
                                    break;
                                }
                            }

                        }
                        string columnList = "";

                        // Pairs each remaining column with its caption. Uneven arrays make this
                        // loop throw, and the method returns FAIL.
                        for (var caPVar = 0; caPVar <= arrColNames.Length - 1; caPVar++)
                        {
                            DataRow drCol = dtPropertyName.NewRow();
                            drCol["COLUMN_NAME"] = arrColNames[caPVar].ToString();
                            drCol["CAPTION"] = arrCaptions[caPVar].ToString();
                            dtPropertyName.Rows.Add(drCol);
                            columnList = columnList + arrColNames[caPVar].ToString() + ",";
                        }

                        DataTable dtColumns = new DataTable();
                        dtColumns = ds.Tables[0];

                        // For PAIR, the table given to the builder and the mail grid is a new copy
                        // in PAIR_SEQ order. The attachment loop still uses query order.
                        if (StockType == "PAIR")
                        {
                            DataView view = dtColumns.DefaultView;
                            view.Sort = "PAIR_SEQ asc";
                            dtColumns = view.ToTable();
                        }

                        DirectoryInfo excelPath = new DirectoryInfo(HttpContext.Current.Server.MapPath("~/Files/Stock"));

                        // Builds the workbook in process into ~/Files/Stock from the possibly
                        // re-sorted table. sortbyField goes in the argument position that the
                        // other callers fill with a packet number. The returned file name is
                        // mapped to a full path, which becomes the first entry of the attachment
                        // list.
                        ExcelFileToDownload = new MainExcelExport().GenerateWebExcel(excelPath, dtColumns, dtPropertyName, null, sortbyField, "", "");

                        DownloadedFIlePath = HttpContext.Current.Request.MapPath("~/Files/Stock/" + ExcelFileToDownload);
                        if (ExcelInMail == 1)
                        {
                            // Also renders an HTML grid for the mail body when Excel is mailed.
                            // Any non-zero ShowFinalCalc counts as true.
                            Result += EmailUtility.CreateStockGrid(dtColumns, dtPropertyName, null, Convert.ToBoolean(ShowFinalCalc));
                        }

                    }

                    // Media step, run whenever any picture, certificate or video flag is set.
                    if (SendPic >= 1 || SendCerti == 1 || SendVideo == 1 || DownloadVideo == 1 || DownloadPic >= 1 || DownloadCerti == 1)
                    {
                        for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                        {
                            // Stone description used in file names and image stamps, built from
                            // eight row columns joined with underscores. All eight columns must
                            // exist in the row table.
                            string attachedFileName = Convert.ToString(ds.Tables[0].Rows[i]["SHAPE"]) + "_" + Convert.ToString(ds.Tables[0].Rows[i]["CTS"]) + "_" + Convert.ToString(ds.Tables[0].Rows[i]["COLOR"]) + "_" + Convert.ToString(ds.Tables[0].Rows[i]["PURITY"]) + "_" + Convert.ToString(ds.Tables[0].Rows[i]["CUT"]) + "_" + Convert.ToString(ds.Tables[0].Rows[i]["POLISH"]) + "_" + ds.Tables[0].Rows[i]["SYMM"] + "_" + Convert.ToString(ds.Tables[0].Rows[i]["FLS"]);

                            if (SendPic >= 1 || DownloadPic >= 1)
                            {
                                string ToBinValue = "";
                                // The mask here is five bits wide. It comes from SendPic when that
                                // is set, but the branch below is chosen by DownloadPic, so with
                                // both flags set the SendPic bits are read with the download
                                // layout. DownloadPic 18 is "10010", which reverses to 0,1,0,0,1
                                // and selects the plotting and asset scope images.
                                if (SendPic >= 1)
                                {
                                    ToBinValue = ToBin(SendPic, 5);
                                }
                                else if (DownloadPic >= 1)
                                {
                                    ToBinValue = ToBin(DownloadPic, 5);
                                }
                                char[] chArray = ToBinValue.ToCharArray();
                                Array.Reverse(chArray);

                                // The session media column overrides the mask. This mapping has no
                                // REAL_LIST entry, so that session value leaves fileName empty and
                                // AttachFile takes its generic image path.
                                if (ImageVideoType != "") {
                                    // DBNull becomes an empty string through Convert.ToString, so
                                    // the length test is what skips rows without this media.
                                    if (ds.Tables[0].Rows[i][ImageVideoType] != null &&  Convert.ToString(ds.Tables[0].Rows[i][ImageVideoType]).Length > 0)
                                    {
                                        string fileName = "";
                                        if(ImageVideoType == "REAL_IMAGE") {
                                            fileName = "RealImages";
                                        }

                                        if(ImageVideoType == "PLOTTING_IMAGE") {
                                            fileName = "PlottingImages";
                                        }

                                        if(ImageVideoType == "HEART_IMAGE") {
                                            fileName = "HeartImages";
                                        }
                                        if(ImageVideoType == "ARROW_IMAGE") {
                                            fileName = "ArrowImages";
                                        }
                                        if(ImageVideoType == "ASST_SCOPE_IMAGE") {
                                            fileName = "AssetScopeImages";
                                        }

                                        DownloadedFIlePath = DownloadedFIlePath + ((DownloadedFIlePath.Length > 0) ? "," : "") + AttachFile(fileName, Convert.ToString(ds.Tables[0].Rows[i]["PACKET_NO"]), Convert.ToString(ds.Tables[0].Rows[i]["REPORT_NO"]), attachedFileName, "");
                                    }
                                } else if (DownloadPic >= 1)
                                {   
                                    // Download layout: one bit for each image kind, with bit 0
                                    // real, bit 1 plotting, bit 2 heart, bit 3 arrow and bit 4
                                    // asset scope. REAL_LIST is not attached in this variant.
                                    if (chArray[0] == '1' && ds.Tables[0].Rows[i]["REAL_IMAGE"] != null && Convert.ToString(ds.Tables[0].Rows[i]["REAL_IMAGE"]).Length > 0) {
                                        DownloadedFIlePath = DownloadedFIlePath + ((DownloadedFIlePath.Length > 0) ? "," : "") + AttachFile("RealImages", Convert.ToString(ds.Tables[0].Rows[i]["PACKET_NO"]), Convert.ToString(ds.Tables[0].Rows[i]["REPORT_NO"]), attachedFileName, "");
                                    }
                                    if (chArray[1] == '1' && ds.Tables[0].Rows[i]["PLOTTING_IMAGE"] != null && Convert.ToString(ds.Tables[0].Rows[i]["PLOTTING_IMAGE"]).Length > 0)
                                    {
                                        DownloadedFIlePath = DownloadedFIlePath + ((DownloadedFIlePath.Length > 0) ? "," : "") + AttachFile("PlottingImages", Convert.ToString(ds.Tables[0].Rows[i]["PACKET_NO"]), Convert.ToString(ds.Tables[0].Rows[i]["REPORT_NO"]), attachedFileName, "");
                                    }
                                    if (chArray[2] == '1' && ds.Tables[0].Rows[i]["HEART_IMAGE"] != null && Convert.ToString(ds.Tables[0].Rows[i]["HEART_IMAGE"]).Length > 0)
                                    {
                                        DownloadedFIlePath = DownloadedFIlePath + ((DownloadedFIlePath.Length > 0) ? "," : "") + AttachFile("HeartImages", Convert.ToString(ds.Tables[0].Rows[i]["PACKET_NO"]), Convert.ToString(ds.Tables[0].Rows[i]["REPORT_NO"]), attachedFileName, "");
                                    }
                                    if (chArray[3] == '1' && ds.Tables[0].Rows[i]["ARROW_IMAGE"] != null && Convert.ToString(ds.Tables[0].Rows[i]["ARROW_IMAGE"]).Length > 0)
                                    {
                                        DownloadedFIlePath = DownloadedFIlePath + ((DownloadedFIlePath.Length > 0) ? "," : "") + AttachFile("ArrowImages", Convert.ToString(ds.Tables[0].Rows[i]["PACKET_NO"]), Convert.ToString(ds.Tables[0].Rows[i]["REPORT_NO"]), attachedFileName, "");
                                    }
                                    if (chArray[4] == '1' && ds.Tables[0].Rows[i]["ASST_SCOPE_IMAGE"] != null && Convert.ToString(ds.Tables[0].Rows[i]["ASST_SCOPE_IMAGE"]).Length > 0)
                                    {
                                        DownloadedFIlePath = DownloadedFIlePath + ((DownloadedFIlePath.Length > 0) ? "," : "") + AttachFile("AssetScopeImages", Convert.ToString(ds.Tables[0].Rows[i]["PACKET_NO"]), Convert.ToString(ds.Tables[0].Rows[i]["REPORT_NO"]), attachedFileName, "");
                                    }
                                } else
                                {
                                    // Send-only layout, matching ExportWebStock: bit 2 covers both
                                    // heart and arrow and bit 3 selects asset scope, so bit 4 has
                                    // no effect and REAL_LIST is not attached.
                                    if (chArray[0] == '1' && ds.Tables[0].Rows[i]["REAL_IMAGE"] != null && Convert.ToString(ds.Tables[0].Rows[i]["REAL_IMAGE"]).Length > 0)
                                    {
                                        DownloadedFIlePath = DownloadedFIlePath + ((DownloadedFIlePath.Length > 0) ? "," : "") + AttachFile("RealImages", Convert.ToString(ds.Tables[0].Rows[i]["PACKET_NO"]), Convert.ToString(ds.Tables[0].Rows[i]["REPORT_NO"]), attachedFileName, "");
                                    }
                                    if (chArray[1] == '1' && ds.Tables[0].Rows[i]["PLOTTING_IMAGE"] != null && Convert.ToString(ds.Tables[0].Rows[i]["PLOTTING_IMAGE"]).Length > 0)
                                    {
                                        DownloadedFIlePath = DownloadedFIlePath + ((DownloadedFIlePath.Length > 0) ? "," : "") + AttachFile("PlottingImages", Convert.ToString(ds.Tables[0].Rows[i]["PACKET_NO"]), Convert.ToString(ds.Tables[0].Rows[i]["REPORT_NO"]), attachedFileName, "");
                                    }
                                    if (chArray[2] == '1' && ds.Tables[0].Rows[i]["HEART_IMAGE"] != null && Convert.ToString(ds.Tables[0].Rows[i]["HEART_IMAGE"]).Length > 0)
                                    {
                                        DownloadedFIlePath = DownloadedFIlePath + ((DownloadedFIlePath.Length > 0) ? "," : "") + AttachFile("HeartImages", Convert.ToString(ds.Tables[0].Rows[i]["PACKET_NO"]), Convert.ToString(ds.Tables[0].Rows[i]["REPORT_NO"]), attachedFileName, "");
                                    }
                                    if (chArray[2] == '1' && ds.Tables[0].Rows[i]["ARROW_IMAGE"] != null && Convert.ToString(ds.Tables[0].Rows[i]["ARROW_IMAGE"]).Length > 0)
                                    {
                                        DownloadedFIlePath = DownloadedFIlePath + ((DownloadedFIlePath.Length > 0) ? "," : "") + AttachFile("ArrowImages", Convert.ToString(ds.Tables[0].Rows[i]["PACKET_NO"]), Convert.ToString(ds.Tables[0].Rows[i]["REPORT_NO"]), attachedFileName, "");
                                    }
                                    if (chArray[3] == '1' && ds.Tables[0].Rows[i]["ASST_SCOPE_IMAGE"] != null && Convert.ToString(ds.Tables[0].Rows[i]["ASST_SCOPE_IMAGE"]).Length > 0)
                                    {
                                        DownloadedFIlePath = DownloadedFIlePath + ((DownloadedFIlePath.Length > 0) ? "," : "") + AttachFile("AssetScopeImages", Convert.ToString(ds.Tables[0].Rows[i]["PACKET_NO"]), Convert.ToString(ds.Tables[0].Rows[i]["REPORT_NO"]), attachedFileName, "");
                                    }
                                }
                            }

                            // Certificates are attached for downloads, and for sends of at most 15
                            // rows with no pictures or videos. Otherwise they are listed as links.
                            // FM_NO is never passed here.
                            if (SendCerti == 1 || DownloadCerti == 1)
                            {
                                if (DownloadCerti == 1)
                                {
                                    DownloadedFIlePath = DownloadedFIlePath + ((DownloadedFIlePath.Length > 0) ? "," : "") + AttachFile("CertiImages", Convert.ToString(ds.Tables[0].Rows[i]["PACKET_NO"]), Convert.ToString(ds.Tables[0].Rows[i]["REPORT_NO"]), attachedFileName, "");
                                }
                                else if (ds.Tables[0].Rows.Count <= 15 && SendPic + SendVideo == 0)
                                {
                                    DownloadedFIlePath = DownloadedFIlePath + ((DownloadedFIlePath.Length > 0) ? "," : "") + AttachFile("CertiImages", Convert.ToString(ds.Tables[0].Rows[i]["PACKET_NO"]), Convert.ToString(ds.Tables[0].Rows[i]["REPORT_NO"]), attachedFileName, "");
                                }
                                else
                                {
                                    // Opens the certificate link table at the first row, with a
                                    // video column when videos are also sent.
                                    if (i == 0)
                                    {
                                        Result += "<br/><br/><table style='border:solid 1px #000;width:100%;text-align:center;border-collapse: collapse;'><tr><th style='border: 1px solid #000'>Packet No</th><th style='border: 1px solid #000'>Certi Link</th>" + ((SendVideo == 1) ? "<th style='border: 1px solid #000'>Video Link</th>" : "") + "</tr>";
                                    }
                                    Result += "<tr><td style='border: 1px solid #000'>" + Convert.ToString(ds.Tables[0].Rows[i]["PACKET_NO"]) + "</td><td style='border: 1px solid #000'>";
                                    // Uses the DnaDomain certificate named by CERTI_IMAGE when
                                    // there is one, otherwise the stored CERTI_LINK, otherwise a
                                    // not-available note.
                                    if (Convert.ToString(ds.Tables[0].Rows[i]["CERTI_IMAGE"]) != "")
                                    {
                                        Result += Convert.ToString(ds.Tables[0].Rows[i]["CERTI_IMAGE"]) != "" ? "<a href=" + objDB.DnaDomain() + "/DnaImage.aspx?PacketNo=CertiImages/" + ds.Tables[0].Rows[i]["CERTI_IMAGE"] + ".pdf>" + objDB.DnaDomain() + "DnaImage.aspx?PacketNo=CertiImages/" + ds.Tables[0].Rows[i]["CERTI_IMAGE"] + ".pdf </a>" : "Certificate not available";
                                    }
                                    else
                                    {
                                        Result += Convert.ToString(ds.Tables[0].Rows[i]["CERTI_LINK"]) != "" ? "<a href=" + Convert.ToString(ds.Tables[0].Rows[i]["CERTI_LINK"]) + ">" + Convert.ToString(ds.Tables[0].Rows[i]["CERTI_LINK"]) + "</a>" : "Certificate not available";
                                    }
                                    Result = Result + "</td>" + ((SendVideo == 1) ? "<td>" + ((Convert.ToString(ds.Tables[0].Rows[i]["VIDEO_PATH"]) != "") ? "<a href=" + objDB.DnaDomain() + "DnaImage.aspx?PacketNo=Mov/" + Convert.ToString(ds.Tables[0].Rows[i]["VIDEO_PATH"]) + ".mp4>" + Convert.ToString(ds.Tables[0].Rows[i]["VIDEO_PATH"]) + "</a>" : " Video not available") + "</td>" : "") + "</tr>";

                                    // Closes the table after the last row. Every row takes this
                                    // branch or none does, because the test above does not depend
                                    // on i.
                                    if (i == ds.Tables[0].Rows.Count - 1)
                                    {
                                        Result += "</tr></table>";
                                    }
                                    if ((DownloadedFIlePath == "") || (DownloadedFIlePath == string.Empty))
                                    {
                                        (DownloadedFIlePath) = (DownloadedFIlePath) ?? ("");
                                    }
                                }
                            }

                            // Videos are attached for downloads, and for sends of at most two
                            // rows. Otherwise they are listed in their own table unless the
                            // certificate table already carries them.
                            if (SendVideo == 1 || DownloadVideo == 1)
                            {
                                if (DownloadVideo == 1)
                                {
                                    DownloadedFIlePath = DownloadedFIlePath + ((DownloadedFIlePath.Length > 0) ? "," : "") + AttachFile("Mov", Convert.ToString(ds.Tables[0].Rows[i]["PACKET_NO"]), Convert.ToString(ds.Tables[0].Rows[i]["REPORT_NO"]), attachedFileName, "");
                                }
                                else
                                {
                                    // In this branch SendVideo is 1, so the condition reduces to
                                    // at most two rows. The empty catch absorbs the errors
                                    // AttachFile rethrows for videos.
                                    if ((ds.Tables[0].Rows.Count <= 2 && SendPic + SendCerti == 0) || (ds.Tables[0].Rows.Count <= 2 && SendVideo == 1))
                                    {
                                        try
                                        {
                                            DownloadedFIlePath = DownloadedFIlePath + ((DownloadedFIlePath.Length > 0) ? "," : "") + AttachFile(((ImageVideoType == "") ? "Mov" : ImageVideoType), Convert.ToString(ds.Tables[0].Rows[i]["PACKET_NO"]), Convert.ToString(ds.Tables[0].Rows[i]["REPORT_NO"]), attachedFileName, "");
                                        }
                                        catch (Exception ex)
                                        {
                                        }
                                    }
                                    else if (SendCerti != 1 && SendVideo == 1)
                                    {
                                        // Video-only link table, opened at the first row and
                                        // closed at the last.
                                        if (i == 0)
                                        {
                                            Result += "<br/><table style='border:solid 1px #000;width:100%;text-align:center;border-collapse: collapse;'><tr><th style='border: 1px solid #000'>Packet No</th><th style='border: 1px solid #000'>Video Link</th></tr>";
                                        }
                                        Result = Result + "<tr><td style='border: 1px solid #000'>" + Convert.ToString(ds.Tables[0].Rows[i]["PACKET_NO"]) + "</td><td style='border: 1px solid #000'>" + ((Convert.ToString(ds.Tables[0].Rows[i]["VIDEO_PATH"]) != "") ? "<a href='https://s3.ap-south-1.amazonaws.com/rallerexgroup/Mov/" + Convert.ToString(ds.Tables[0].Rows[i]["VIDEO_PATH"]) + ".mp4'>" + Convert.ToString(ds.Tables[0].Rows[i]["VIDEO_PATH"]) + "</a>" : " Video not available") + "</td></tr>";

                                        if (i == ds.Tables[0].Rows.Count - 1)
                                        {
                                            Result += "</tr></table>";
                                        }
                                        if ((DownloadedFIlePath == "") || (DownloadedFIlePath == string.Empty))
                                        {
                                            (DownloadedFIlePath) = (DownloadedFIlePath) ?? ("");
                                        }
                                    }

                                }

                            }


                        }
                    }

                    // Mail is sent only when something was produced and a Send flag or ExcelInMail
                    // is set.
                    if (Result != "" || DownloadedFIlePath != "")
                    {
                        if ((SendCerti == 1 || SendPic >= 1 || ExcelInMail == 1 || SendVideo == 1))
                        {
                            EmailManager objMail = new EmailManager();

                            string UType = "ADMIN"; 

                            // Salesman users with SHOW_TO_USER "1" send as SALESMAN; every other
                            // user sends as ADMIN.
                            if (DataClass.DataContent.GetUserData("USER_TYPE") == "SALESMAN" && DataClass.DataContent.GetUserData("SHOW_TO_USER") == "1")
                            {
                                UType = "SALESMAN";
                            }

                            // Attachments are the comma-joined path list and the body content is
                            // the collected HTML.
                            objMail.SendEmail(ref iData,EmailFor.SendExcelOrPicOrCertiOrVideo, "", DownloadedFIlePath, ToEmailId, Subject, Message, Result, UType);

                            // Removes only the files directly inside ~/Files/Download after
                            // sending. Per-packet subfolders and the workbook are not enumerated.
                            DirectoryInfo downloadedDirectory = new DirectoryInfo(HttpContext.Current.Server.MapPath("~/Files/Download/"));

                            foreach (FileInfo file in downloadedDirectory.GetFiles())
                            {
                                file.Delete();
                            }
                        }
                    }
                    // Same result contract as ExportWebStock: NOTFOUND, the path list for
                    // downloads, or SUCCESS for mail-only requests.
                    if (DownloadedFIlePath == "" && Result == "")
                    {
                        return "NOTFOUND";
                    }
                    else
                    {
                        if (DownloadExcel == 1 || DownloadCerti == 1 || DownloadPic >= 1 || DownloadVideo == 1)
                        {
                            return DownloadedFIlePath;
                        }
                        else
                        {
                            return "SUCCESS";
                        }
                    }
                }
                else
                {
                    return "NODATA";
                }
            }
            catch
            {
                // A bare catch reports every failure as FAIL and keeps no details.
                return "FAIL";
            }
        }

        /// <summary>
        /// Renders the low len bits of value as binary text, most significant bit first. It
        /// recurses on value &gt;&gt; 1 and appends '0' or '1' picked by value &amp; 1; the
        /// innermost call concatenates onto a null string, which C# treats as empty. ToBin(5, 4)
        /// builds "0"+"1"+"0"+"1" = "0101". Bits above len are dropped, so ToBin(20, 4) is "0100",
        /// and len below 1 still gives one digit.
        /// </summary>
        public static string ToBin(int value, int len)
        {
            return (len > 1 ? ToBin(value >> 1, len - 1) : null) + "01"[value & 1];
        }

        /// <summary>
        /// Fetches one media item for a packet into ~/Files/Download/{PacketNo}/ and returns its
        /// local path, or an empty string when no source had it. ImageName picks the kind:
        /// CertiImages downloads a PDF, Mov, viewer3 and viewer4 download an MP4, and any other
        /// name is handled as an image that is downloaded, stamped with ReportNo and Description,
        /// and saved. Sources are probed in a fixed order with CheckImageStatus. Certificate and
        /// image failures return an empty path; video failures are rethrown.
        /// </summary>
        public string AttachFile(string ImageName, string PacketNo, string ReportNo, string Description, string Fmstock="")
        {
            // ImageLink and imgnewLink are two folders under the configured S3 service URL.
            // BaseUrl is the database helper's DnaLink base, used for certificate PDFs.
            string ImagePath = string.Empty, ImageLink = System.Configuration.ConfigurationManager.AppSettings["S3ServiceURL"] + "/rallerexgroup/",BaseUrl = objDB.DnaLink();
            string imgnewLink = System.Configuration.ConfigurationManager.AppSettings["S3ServiceURL"] + "/diamondmedia/";

            // One WebClient serves every download in this call.
            System.Net.WebClient client = new System.Net.WebClient();
            // Per-packet download folder, created when missing. WebClient.DownloadFile overwrites
            // an existing file of the same name, so repeated calls for a packet replace earlier
            // files.
            string FilePath = HttpContext.Current.Server.MapPath("~/Files/Download/" + PacketNo + "/");

            if (!Directory.Exists(FilePath))
            {
                Directory.CreateDirectory(FilePath);
            }
            string FileName = "";
            string FileName2 = "";

            // FileName is the object looked up inside a packet's imaged folder for each image
            // kind. Asset scope has a white-background name plus a black-background fallback in
            // FileName2. PlottingImages gets no name because plotting images are found by report
            // number instead.
            if (ImageName == "RealImages")
            {
                FileName = "still.jpg";
            }
            if (ImageName == "PlottingImages")
            {
                FileName = "";
            }
            if (ImageName == "HeartImages")
            {
                FileName = "Heart_Black_BG.jpg";
            }
            if (ImageName == "ArrowImages")
            {
                FileName = "Arrow_Black_BG.jpg";
            }
            if (ImageName == "AssetScopeImages")
            {
                FileName = "ASET_White_BG.jpg";
                FileName2 = "ASET_Black_BG.jpg";
            }
            // Certificate lookup order. With an FM number, the link base's FM-number certificate
            // folder is tried first, then the CERTPDF folder under imgnewLink, both named by the
            // FM number. Without one, the CERTPDF path is tried, then the link base's CertiImages
            // folder, then a fixed external certificate host, named by ReportNo or by PacketNo
            // when ReportNo is empty. Exceptions are swallowed and leave ImagePath as it was.
            if (ImageName == "CertiImages")
            {
                try
                {

                    // An FM number restricts the search to its two locations. When neither answers
                    // OK, ImagePath stays empty and the ReportNo-based sources are not tried.
                    if (Fmstock != "") {
                        if (CheckImageStatus(BaseUrl + "IIDGR_CERTI/" + Fmstock + ".pdf"))
                        {
                            client.DownloadFile(BaseUrl + "IIDGR_CERTI/" + Fmstock + ".pdf", FilePath + Fmstock + ".pdf");
                            ImagePath = FilePath + Fmstock + ".pdf";
                        }
                        else if (CheckImageStatus(imgnewLink + "CERTPDF/" + Fmstock + ".pdf")) {
                            client.DownloadFile(imgnewLink + "CERTPDF/" + Fmstock + ".pdf", FilePath + Fmstock + ".pdf");
                            ImagePath = FilePath + Fmstock + ".pdf";
                        }
                         
                    } else if (CheckImageStatus(imgnewLink + "CERTPDF/" + Fmstock + ".pdf")) {
                        client.DownloadFile(imgnewLink + "CERTPDF/" + Fmstock + ".pdf", FilePath + Fmstock + ".pdf");
                            ImagePath = FilePath + ReportNo + ".pdf";
                    } else if (CheckImageStatus(BaseUrl + "CertiImages/" + ReportNo + ".pdf")) {
                        // The probe uses ReportNo as given, while the download and the saved name
                        // fall back to PacketNo when ReportNo is empty.
                        client.DownloadFile(BaseUrl + "CertiImages/" + (ReportNo != "" ? ReportNo : PacketNo) + ".pdf", FilePath + (ReportNo != "" ? ReportNo : PacketNo) + ".pdf");
                        ImagePath = FilePath + (ReportNo != "" ? ReportNo : PacketNo) + ".pdf";
                    }
                    else if (CheckImageStatus("http://certs.rapnet.com/userfolders/73440/Certs/" + ReportNo + ".pdf"))
                    {
                        client.DownloadFile("http://certs.rapnet.com/userfolders/73440/Certs/" + (ReportNo != "" ? ReportNo : PacketNo) + ".pdf", FilePath + (ReportNo != "" ? ReportNo : PacketNo) + ".pdf");
                        ImagePath = FilePath + (ReportNo != "" ? ReportNo : PacketNo) + ".pdf";
                    } else
                    {
                        ImagePath = "";
                    }
                }
                catch (Exception)
                {
                }

            }
            else if (ImageName == "Mov" || ImageName == "viewer3")
            {
                // Video lookup order: video.mp4 in the B2B imaged folder, then the B2C imaged
                // folder, then the viewer4 MP4 folder under ImageLink, then a folder named after
                // ImageName (viewer3 maps to viewer3/MP4_Videos and Mov to Mov). Every hit is
                // saved as {PacketNo}.mp4.
                try
                {

                    if (CheckImageStatus(imgnewLink + "B2B/imaged/" + PacketNo + "/video.mp4"))
                    {
                        client.DownloadFile(imgnewLink + "B2B/imaged/" + PacketNo + "/video.mp4",FilePath + PacketNo + ".mp4");
                        ImagePath = FilePath + PacketNo + ".mp4";
                    }
                    else if (CheckImageStatus(imgnewLink + "B2C/imaged/" + PacketNo + "/video.mp4"))
                    {
                        client.DownloadFile(imgnewLink + "B2C/imaged/" + PacketNo + "/video.mp4", FilePath + PacketNo + ".mp4");
                        ImagePath = FilePath + PacketNo + ".mp4";
                    } else if (CheckImageStatus(ImageLink + "viewer4/MP4_Videos/" + PacketNo + ".mp4"))
                    {
                        client.DownloadFile(ImageLink + "viewer4/MP4_Videos/" + PacketNo + ".mp4", FilePath + PacketNo + ".mp4");
                        ImagePath = FilePath + PacketNo + ".mp4";
                    }
                    else if (CheckImageStatus(ImageLink + (ImageName == "viewer3" ? ImageName + "/MP4_Videos" : ImageName) + "/" + PacketNo + ".mp4"))
                    {
                        client.DownloadFile(ImageLink + (ImageName == "viewer3" ? ImageName + "/MP4_Videos" : ImageName) + "/" + PacketNo + ".mp4", FilePath + PacketNo + ".mp4");
                        ImagePath = FilePath + PacketNo + ".mp4";
                    }                    
                    else
                    {
                        ImagePath = "";
                    }
                }
                catch (Exception ex)
                {
                    // Rethrows to the caller. The send paths of both export methods swallow it,
                    // while their download paths let it reach the outer catch and return FAIL.
                    throw;
                }

            }
            else if (ImageName == "viewer4")
            {
                // viewer4 checks only the B2B video and its own MP4 folder, in that order.
                try
                {

                    if (CheckImageStatus(imgnewLink + "B2B/imaged/" + PacketNo + "/video.mp4"))
                    {
                        client.DownloadFile(imgnewLink + "B2B/imaged/" + PacketNo + "/video.mp4", FilePath + PacketNo + ".mp4");
                        ImagePath = FilePath + PacketNo + ".mp4";
                    }
                    else if (CheckImageStatus(ImageLink + (ImageName == "viewer4" ? ImageName + "/MP4_Videos" : ImageName) + "/" + PacketNo + ".mp4"))
                    {
                        client.DownloadFile(ImageLink + (ImageName == "viewer4" ? ImageName + "/MP4_Videos" : ImageName) + "/" + PacketNo + ".mp4", FilePath + PacketNo + ".mp4");
                        ImagePath = FilePath + PacketNo + ".mp4";
                    }
                    else
                    {
                        ImagePath = "";
                    }
                    
                }
                catch (Exception ex)
                {
                    throw;
                }

            }
            else
            {
                // Image branch. It resolves imgLink from the first source that answers OK, falling
                // back to a fixed ImageLink path that is not probed, then downloads, stamps and
                // saves the image. Any failure, including a missing file at that fallback or bytes
                // that are not an image, gives an empty path.
                try
                {
                    string imgLink = "";
                    // Plotting images are keyed by report number and stored as GIF. In this branch
                    // the fallback's conditional extension always gives .gif.
                    if (ImageName == "PlottingImages")
                    {
                        if (CheckImageStatus(imgnewLink + "PLOTTING/" + ReportNo + ".gif"))
                        {
                            imgLink = imgnewLink + "PLOTTING/" + ReportNo + ".gif";
                        }
                        else
                        {
                            imgLink = ImageLink + ImageName + "/" + ReportNo + ((ImageName != "PlottingImages") ? ".jpg" : ".gif");
                        }
                    }
                    else if (ImageName == "REAL_LIST")
                    {
                        // The REAL_LIST still is taken from the B2B imaged folder when present,
                        // otherwise from viewer4/RealImages/{PacketNo}.jpg.
                        if (CheckImageStatus(imgnewLink + "B2B/imaged/" + PacketNo + "/still.jpg"))
                        {
                            imgLink = imgnewLink + "B2B/imaged/" + PacketNo + "/still.jpg";
                        }
                        else
                        {
                            imgLink = ImageLink + "viewer4/RealImages/" + PacketNo + ".jpg";
                        }
                    }
                    else if (ImageName == "AssetScopeImages")
                    {
                        // Asset scope tries the white-background image, then the black-background
                        // image, first in B2B and then in B2C, before the ImageLink fallback.
                        if (CheckImageStatus(imgnewLink + "B2B/imaged/" + PacketNo + "/" + FileName))
                        {
                            imgLink = imgnewLink + "B2B/imaged/" + PacketNo + "/" + FileName;
                        }
                        else if (CheckImageStatus(imgnewLink + "B2B/imaged/" + PacketNo + "/" + FileName2))
                        {
                            imgLink = imgnewLink + "B2B/imaged/" + PacketNo + "/" + FileName2;
                        }
                        else if (CheckImageStatus(imgnewLink + "B2C/imaged/" + PacketNo + "/" + FileName))
                        {
                            imgLink = imgnewLink + "B2C/imaged/" + PacketNo + "/" + FileName;
                        }
                        else if (CheckImageStatus(imgnewLink + "B2C/imaged/" + PacketNo + "/" + FileName2))
                        {
                            imgLink = imgnewLink + "B2C/imaged/" + PacketNo + "/" + FileName2;
                        }
                        else
                        {
                            imgLink = ImageLink + ImageName + "/" + PacketNo + ((ImageName != "PlottingImages") ? ".jpg" : ".gif");
                        }
                    }
                    else if (CheckImageStatus(imgnewLink + "B2B/imaged/" + PacketNo + "/" + FileName))
                    {
                        // The remaining kinds (real, heart, arrow and any unmapped name) try
                        // FileName in the B2B imaged folder, then in B2C, then
                        // ImageLink/{ImageName}/{PacketNo}.jpg.
                        imgLink = imgnewLink + "B2B/imaged/" + PacketNo + "/" + FileName;
                    }
                    else if (CheckImageStatus(imgnewLink + "B2C/imaged/" + PacketNo + "/" + FileName))
                    {
                        imgLink = imgnewLink + "B2C/imaged/" + PacketNo + "/" + FileName;
                    }
                    else
                    {
                        imgLink = ImageLink + ImageName + "/" + PacketNo + ((ImageName != "PlottingImages") ? ".jpg" : ".gif");
                    }

                    #region Download Watermark image
                    // The whole image is loaded into memory. The same byte array feeds the Image
                    // that is drawn on and a separate Bitmap used only to sample a pixel.
                    byte[] bytes = client.DownloadData(imgLink);

                    MemoryStream memStream = new MemoryStream(bytes, 0, bytes.Length);
                    memStream.Write(bytes, 0, bytes.Length);
                    // Passing true asks GDI+ to apply any colour profile embedded in the file.
                    System.Drawing.Image image = System.Drawing.Image.FromStream(memStream, true);

                    System.Drawing.Brush drawBrush = System.Drawing.Brushes.Blue;
                    System.Drawing.Brush invDrawBrush = System.Drawing.Brushes.Black;

                    #region Image Effcet Parameter Define

                    // Font size scales with image width: a 1000-pixel-wide image gives 1000 / 31.5
                    // = 31.7, which rounds to 32 world units.
                    int fontSize = Convert.ToInt32(Math.Round((float)image.Width / 31.5));

                    System.Drawing.Bitmap MyBitmap = new System.Drawing.Bitmap(new MemoryStream(bytes));
                    // The pixel at (1,1) is taken as the background colour near the text area.
                    // GetInvertColor then picks white text on a dark corner and black text on a
                    // light one.
                    System.Drawing.Color MyPixel = MyBitmap.GetPixel(1, 1);

                    System.Drawing.Brush invertBrush;

                    invertBrush = new System.Drawing.SolidBrush(GetInvertColor(MyPixel));
                    // Text box of 1600 by 50 starting at (2,2). It holds the stamp and, for
                    // plotting images, the white backing strip.
                    System.Drawing.RectangleF textArea = new System.Drawing.RectangleF(2, 2, 1600, 50);
                    #endregion

                    // Other image kinds are drawn on directly, using anti-aliasing and bold
                    // Verdana in the contrast colour. They are saved as
                    // {ImageName}_{ReportNo}_{Description}.jpg, for example
                    // RealImages_R1_RD_0.50_E_VS1_EX_EX_EX_NONE.jpg.
                    if (ImageName != "PlottingImages")
                    {
                        System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(image);

                        g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                        g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                        g.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;

                        // Stamps a leading space, the report number and the description with
                        // underscores turned into spaces.
                        g.DrawString(" " + ReportNo + " " + Description.Replace('_', ' '), new System.Drawing.Font("Verdana", fontSize, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.World), invertBrush, textArea);

                        g.Flush();

                        // Image.Save with only a path writes in the image's own format, so the
                        // .jpg name alone does not re-encode the data.
                        image.Save(FilePath + ImageName + "_" + ReportNo + "_" + Description + ".jpg");
                        ImagePath = FilePath + ImageName + "_" + ReportNo + "_" + Description + ".jpg";
                    }
                    else
                    {
                        // Plotting images are redrawn onto a new canvas of the same size. A white
                        // strip is painted under the text box, black 40-point Verdana is written
                        // on it, and the canvas is saved as GIF.
                        System.Drawing.Image MyImage = System.Drawing.Image.FromStream(new MemoryStream(bytes));
                        System.Drawing.Bitmap BMP = new System.Drawing.Bitmap(new System.Drawing.Bitmap(MyImage));
                        System.Drawing.Bitmap canvas = new System.Drawing.Bitmap(BMP.Width, BMP.Height);
                        using (System.Drawing.Graphics gg = System.Drawing.Graphics.FromImage(canvas))
                        {
                            gg.DrawImage(BMP, 0, 0);
                            gg.FillRectangle(System.Drawing.Brushes.White, textArea);

                            gg.DrawString(" " + ReportNo + " " + Description.Replace('_', ' '), new System.Drawing.Font("Verdana", 40), System.Drawing.Brushes.Black, textArea);
                            gg.Flush();
                            canvas.Save(FilePath + ImageName + "_" + ReportNo + "_" + Description + ".gif", System.Drawing.Imaging.ImageFormat.Gif);
                        }
                        ImagePath = FilePath + ImageName + "_" + ReportNo + "_" + Description + ".gif";
                    }
                    #endregion
                }
                catch (Exception ex)
                {
                    // The exception message goes only into a local variable. The caller sees an
                    // empty path, which is the same result as "not found".
                    string dfgf = ex.Message;
                    ImagePath = "";
                }
            }
            return ImagePath;
        }

        /// <summary>
        /// Returns true only when a HEAD request to the URL answers 200 OK within 20 seconds.
        /// WebRequest raises WebException for 4xx and 5xx replies, timeouts and unreachable hosts,
        /// and every exception becomes false, so a missing file and a network failure look the
        /// same. WebRequest.Create runs before the try, so a malformed URL throws to the caller.
        /// </summary>
        public static bool CheckImageStatus(string url)
        {
            HttpWebResponse response = null;
            var request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = "HEAD";
            try
            {
                request.Timeout = 20000;
                response = (HttpWebResponse)request.GetResponse();
                // Compares the status name, so any other success code such as 204 counts as false.
                if (response.StatusCode.ToString() == "OK")
                    return true;
                else
                    return false;
            }
            catch
            {
                return false;
            }
            finally
            {
                // Don't forget to close your response.
                if (response != null)
                {
                    response.Close();
                }
            }
        }

        /// <summary>
        /// Chooses a contrasting text colour. It returns white when any of the red, green or blue
        /// channels is 127 or less, and black only when all three are above 127; (200, 100, 200)
        /// gives white and (200, 200, 200) gives black. Alpha is ignored. The catch branch returns
        /// the bitwise complement of each channel, so red 10 would become 245.
        /// </summary>
        private System.Drawing.Color GetInvertColor(System.Drawing.Color ColourToInvert)
        {
            try
            {

                if (ColourToInvert.R <= 127 || ColourToInvert.G <= 127 || ColourToInvert.B <= 127)
                {
                    return System.Drawing.Color.FromArgb(255, 255, 255);
                }
                else
                { return System.Drawing.Color.FromArgb(0, 0, 0); }
            }
            catch
            {
                return System.Drawing.Color.FromArgb((byte)~ColourToInvert.R, (byte)~ColourToInvert.G, (byte)~ColourToInvert.B);
            }
        }

        /// <summary>
        /// Downloads one image with the given client, stamps Desciption in the top-left corner, and
        /// saves it under ~/Download as DiaDna_{ImageType}_{DownlodFileName}. The file is .gif when
        /// ImageType is Plotting and .jpg otherwise. It uses the same contrast and font rules as
        /// the image branch of AttachFile but a 1500 by 60 text box. It returns nothing, and
        /// download or drawing errors propagate to the caller.
        /// </summary>
        public void DownloadImage(System.Net.WebClient client, string DownLink, string DownlodFileName, string Desciption, string ImageType)
        {
            byte[] bytes = client.DownloadData(DownLink);

            if (bytes != null)
            {
                MemoryStream memStream = new MemoryStream(bytes, 0, bytes.Length);
                memStream.Write(bytes, 0, bytes.Length);
                System.Drawing.Image image = System.Drawing.Image.FromStream(memStream, true);
                // Same width-based font size as AttachFile: an 800-pixel-wide image gives 800 /
                // 31.5 = 25.4, which rounds to 25.
                int fontSize = Convert.ToInt32(Math.Round((float)image.Width / 31.5));

                System.Drawing.Brush drawBrush = System.Drawing.Brushes.Blue;
                System.Drawing.Brush invDrawBrush = System.Drawing.Brushes.Black;

                System.Drawing.Bitmap MyBitmap = new System.Drawing.Bitmap(new MemoryStream(bytes));
                // Samples the pixel at (1,1) to choose white or black text through GetInvertColor.
                System.Drawing.Color MyPixel = MyBitmap.GetPixel(1, 1);

                System.Drawing.Brush invertBrush;

                invertBrush = new System.Drawing.SolidBrush(GetInvertColor(MyPixel));
                System.Drawing.RectangleF textArea = new System.Drawing.RectangleF(2, 2, 1500, 60);
                // ImageType is compared with "Plotting" here, not with the PlottingImages folder
                // name that AttachFile uses.
                if (ImageType != "Plotting")
                {
                    System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(image);

                    g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                    g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                    g.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
                    g.DrawString(" " + Desciption, new System.Drawing.Font("Verdana", fontSize, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.World), invertBrush, textArea);
                    g.Flush();

                    // Non-plotting images are saved directly under ~/Download with a .jpg name.
                    // That folder must already exist, because this method does not create it.
                    image.Save(HttpContext.Current.Server.MapPath("~/Download/DiaDna_" + ImageType + "_" + DownlodFileName + ".jpg"));
                }
                else
                {
                    System.Drawing.Image MyImage = System.Drawing.Image.FromStream(new MemoryStream(bytes));
                    System.Drawing.Bitmap BMP = new System.Drawing.Bitmap(new System.Drawing.Bitmap(MyImage));
                    System.Drawing.Bitmap canvas = new System.Drawing.Bitmap(BMP.Width, BMP.Height);
                    using (System.Drawing.Graphics gg = System.Drawing.Graphics.FromImage(canvas))
                    {
                        gg.DrawImage(BMP, 0, 0);
                        gg.FillRectangle(System.Drawing.Brushes.White, textArea);

                        gg.DrawString(" " + Desciption, new System.Drawing.Font("Verdana", 40), System.Drawing.Brushes.Black, textArea);
                        gg.Flush();
                        // Plotting images are copied onto a new canvas, given a white strip and
                        // black 40-point text, and saved as GIF.
                        canvas.Save(HttpContext.Current.Server.MapPath("~/Download/DiaDna_" + ImageType + "_" + DownlodFileName + ".gif"), System.Drawing.Imaging.ImageFormat.Gif);
                    }

                }
            }
        }

        /// <summary>
        /// Returns an HTML stock grid for the stones whose report or packet number appears in the
        /// comma-separated Selection. It returns an empty string when nothing matches or anything
        /// fails. It calls the stock stored procedure directly with the user number, the selection
        /// type and a generated filter. It strips a wider set of internal columns than the export
        /// methods and drops the final-calculation columns unless showfinalcalulation is true.
        /// </summary>
        public string MailContentCommonPacket(string SelectionType, string Selection, string Userid, bool showfinalcalulation=false)
        {
            try
            {
                string where = "";

                long userNo;
                // The user id is parsed again as a number, and any non-numeric value becomes an
                // empty string. Only digits or nothing reach the SQL text.
                string safeUserid = long.TryParse(Userid, out userNo) ? userNo.ToString() : "";
                // Quotes in Selection become four quotes because each value sits inside a
                // doubled-quote list that is itself inside a quoted procedure argument. A null
                // Selection throws here, and the method returns an empty string.
                string safeSelection = Selection.Replace("'", "''''");
                // The selection type is used once as a quoted argument, so its quotes are doubled
                // once. Null is treated as empty.
                string safeSelectionType = (SelectionType ?? "").Replace("'", "''");

                where = where + " AND ( S.REPORT_NO IN (''" + safeSelection.Replace(",", "'',''") + "'') OR S.PACKET_NO IN (''" + safeSelection.Replace(",", "'',''") + "'') )";

                // The filter matches either column against the list: Selection "A1,B2" becomes AND
                // ( S.REPORT_NO IN (''A1'',''B2'') OR S.PACKET_NO IN (''A1'',''B2'') ), and each
                // pair becomes a single quote once the clause is read as a string argument. The
                // call passes an empty first argument, the user number, 0, the selection type, the
                // clause, '0' and '-1'.
                DataSet ds = objDB.GetDataset("SP_GET_WEB_STOCK '" +  "'," + safeUserid + ",0,'" + safeSelectionType + "','" + where + "','0','-1'");

                if (ds != null && ds.Tables[0].Rows.Count > 0)
                {
                    // The grid is built from table 0; table 1 supplies the layout strings.
                    DataTable dtColumns = ds.Tables[0];

                    DataTable dtHeadColums = ds.Tables[1];

                    DataTable dtPropertyName = new DataTable();
                    dtPropertyName.Columns.Add("COLUMN_NAME", typeof(string));
                    dtPropertyName.Columns.Add("CAPTION", typeof(string));
                    // The two arrays must stay index-aligned through every removal below, because
                    // the pairing loop reads both at the same index.
                    string[] arrColNames = dtHeadColums.Rows[0]["COLUMN_LIST"].ToString().Split(',');
                    string[] arrCaptions = dtHeadColums.Rows[0]["CAPTION"].ToString().Split(',');

                    // Removes a larger set than the export methods, including the origin, seal,
                    // girdle percentage and both salesman columns. The captions below are removed
                    // by text.
                    arrColNames = arrColNames.Where(s => s != "LAB_LINK").ToArray();
                    arrColNames = arrColNames.Where(s => s != "MAX_QUOTE_LIMIT").ToArray();
                    arrColNames = arrColNames.Where(s => s != "CANADA_LOGO").ToArray();
                    arrColNames = arrColNames.Where(s => s != "TRANS_ID").ToArray();
                    arrColNames = arrColNames.Where(s => s != "NEW_STOCK").ToArray();
                    arrColNames = arrColNames.Where(s => s != "MAX_QUOTE_LIMIT").ToArray();
                    arrColNames = arrColNames.Where(s => s != "PROPORTION").ToArray();
                    arrColNames = arrColNames.Where(s => s != "HOLD_SALESMAN").ToArray();
                    arrColNames = arrColNames.Where(s => s != "STONE_VIEW_CNT").ToArray();
                    arrColNames = arrColNames.Where(s => s != "MEMO_VIEW_CNT").ToArray();
                    arrColNames = arrColNames.Where(s => s != "BOOTH_NO").ToArray();
                    arrColNames = arrColNames.Where(s => s != "TYPE2_CERT").ToArray();
                    arrColNames = arrColNames.Where(s => s != "STAR").ToArray();

                    arrColNames = arrColNames.Where(s => s != "OTHER_REPORT_NO").ToArray();
                    arrColNames = arrColNames.Where(s => s != "OTHER_CTS").ToArray();
                    arrColNames = arrColNames.Where(s => s != "OTHER_COLOR").ToArray();
                    arrColNames = arrColNames.Where(s => s != "OTHER_PURITY").ToArray();
                    arrColNames = arrColNames.Where(s => s != "OTHER_CUT").ToArray();
                    arrColNames = arrColNames.Where(s => s != "OTHER_POLISH").ToArray();
                    arrColNames = arrColNames.Where(s => s != "OTHER_SYMM").ToArray();
                    arrColNames = arrColNames.Where(s => s != "OTHER_FLS").ToArray();
                    arrColNames = arrColNames.Where(s => s != "OTHER_RATE").ToArray();
                    arrColNames = arrColNames.Where(s => s != "OTHER_DISC_PER").ToArray();
                    arrColNames = arrColNames.Where(s => s != "OTHER_LAB").ToArray();
                    arrColNames = arrColNames.Where(s => s != "OTHER_DEPTH_PER").ToArray();
                    arrColNames = arrColNames.Where(s => s != "OTHER_TABLE_PER").ToArray();
                    arrColNames = arrColNames.Where(s => s != "OTHER_LENGTH").ToArray();
                    arrColNames = arrColNames.Where(s => s != "OTHER_WIDTH").ToArray();
                    arrColNames = arrColNames.Where(s => s != "OTHER_DEPTH").ToArray();
                    arrColNames = arrColNames.Where(s => s != "OTHER_CROWN_ANGLE").ToArray();
                    arrColNames = arrColNames.Where(s => s != "OTHER_CROWN_HEIGHT").ToArray();
                    arrColNames = arrColNames.Where(s => s != "OTHER_PAV_ANGLE").ToArray();
                    arrColNames = arrColNames.Where(s => s != "OTHER_PAV_HEIGHT").ToArray();
                    arrColNames = arrColNames.Where(s => s != "OTHER_GIRDLE").ToArray();
                    arrColNames = arrColNames.Where(s => s != "OTHER_GIRDLE_PER").ToArray();
                    arrColNames = arrColNames.Where(s => s != "OTHER_CULET").ToArray();
                    arrColNames = arrColNames.Where(s => s != "OTHER_REPORT_COMMENTS").ToArray();
                    arrColNames = arrColNames.Where(s => s != "OTHER_KEY_TO_SYMBOLS").ToArray();
                    arrColNames = arrColNames.Where(s => s != "PAIR_PACKET_COUNT").ToArray();
                    arrColNames = arrColNames.Where(s => s != "RELEASE_TIME").ToArray();
                    arrColNames = arrColNames.Where(s => s != "IS_REUPLOAD").ToArray();
                    arrColNames = arrColNames.Where(s => s != "ADDITIONAL_DISC").ToArray();
                    arrColNames = arrColNames.Where(s => s != "CANADA_MARK_CERT_NO").ToArray();
                    arrColNames = arrColNames.Where(s => s != "IS_M2M").ToArray();
                    arrColNames = arrColNames.Where(s => s != "MEMO_SALESMAN").ToArray();
                    arrColNames = arrColNames.Where(s => s != "HOLD_SALESMAN").ToArray();

                    arrColNames = arrColNames.Where(s => s != "LOWER").ToArray();
                    arrColNames = arrColNames.Where(s => s != "GIRDLE_PER").ToArray();
                    arrColNames = arrColNames.Where(s => s != "ORIGIN").ToArray();
                    arrColNames = arrColNames.Where(s => s != "MINES").ToArray();
                    arrColNames = arrColNames.Where(s => s != "SEAL").ToArray();
                    arrColNames = arrColNames.Where(s => s != "HAND_IMAGE").ToArray();
                    arrColNames = arrColNames.Where(s => s != "BID_END_TIME").ToArray();
                    arrColNames = arrColNames.Where(s => s != "MFG_ART").ToArray();
                    
                    
                    // Captions are removed by display text. This list includes labels such as Type
                    // IICert, CM No and DOR as well as the origin captions. The total removed must
                    // equal the number of columns removed for the pairing loop to stay in bounds.
                    arrCaptions = arrCaptions.Where(s => s != "LAB_LINK").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Max Quote Limit").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Canada Logo").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "TRANS_ID").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "New Stock").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Max Quote Limit").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Proportion").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Hold Salesman").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Stone View").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Memo View").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Booth No").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Star").ToArray();

                    arrCaptions = arrCaptions.Where(s => s != "Other Report No").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Other Cts").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Other Color").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Other Purity").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Other Cut").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Other Polish").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Other Symm").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Other Fls").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Other Rate").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Other Disc Per").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Other Lab").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Other Depth Per").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Other Table Per").ToArray();

                    arrCaptions = arrCaptions.Where(s => s != "Other Length").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Other Width").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Other Depth").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Other Crown Angle").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Other Crown Height").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Other Pav Angle").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Other Pav Height").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Other Girdle").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Other Girdle Per").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Other Culet").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Other Report Comments").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Other Key To Symbol").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Pair Packet Count").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Release Time").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Is Reupload").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Additional Disc").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Bid End Time").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Type IICert").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "CM No").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "DOR").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Memo Salesman").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Hold Salesman").ToArray();

                    arrCaptions = arrCaptions.Where(s => s != "Lower").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Girdle %").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Country of Origin").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Source of Origin").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Rough Mine").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "Seal").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "HAND IMAGE").ToArray();
                    arrCaptions = arrCaptions.Where(s => s != "MFG ART").ToArray();
                    
                    // Unless final calculation is requested, the three final columns are removed,
                    // and the first discount caption is rebuilt from its text after '(' and
                    // removed with the value and rate captions.
                    if (!showfinalcalulation) {
                        arrColNames = arrColNames.Where(s => s != "FINAL_DISC_PER" && s != "FINAL_NET_VALUE" && s != "FINAL_NET_RATE").ToArray();
                        foreach (string caption in arrCaptions)
                        {

                            if (caption.IndexOf("Final Disc") != -1)
                            {
                                string finaldata = "Final Disc(" + caption.Split('(')[1].ToString();

                                arrCaptions = arrCaptions.Where(s => s != finaldata && s != "Final Value" && s != "Final Rate").ToArray();
                                break;
                            }
                        }
                    }

                    // Pairs each remaining column with its caption. Uneven arrays throw here, and
                    // the catch turns that into an empty string.
                    for (int i = 0; i <= arrColNames.Length - 1; i++)
                    {
                        DataRow dr = dtPropertyName.NewRow();
                        dr["COLUMN_NAME"] = arrColNames[i].ToString();
                        dr["CAPTION"] = arrCaptions[i].ToString();
                        dtPropertyName.Rows.Add(dr);
                    }

                    // The grid is rendered from a copy of the row table, leaving the dataset
                    // unchanged.
                    DataTable MyDt = dtColumns.Copy();
                    string workingDirectory = System.Web.Hosting.HostingEnvironment.MapPath("~/Stock");
                    DirectoryInfo desDirectory = new DirectoryInfo(workingDirectory);

                    // Passes an empty string in the position where the export methods pass null,
                    // and passes showfinalcalulation through to the grid builder.
                    string HtmlTable = EmailUtility.CreateStockGrid(MyDt, dtPropertyName, "", showfinalcalulation);

                    return HtmlTable;
                }
                else
                {
                    // No matching rows gives an empty string, the same as a failure.
                    return "";
                }
            }
            catch (Exception ex)
            {
                // Any failure, including a null Selection or misaligned arrays, returns an empty
                // string. Callers cannot tell this apart from "no matching stones".
                return "";
            }
        }
    }
}
