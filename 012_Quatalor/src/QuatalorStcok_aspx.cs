/*
 * Serves a stock list as a CSV file download to a caller identified by two encrypted query-string
 * values. On the first load, Page_Load decrypts those values as a user name and password, logs the
 * request through SP_CSV_LOG, and hands the pair to CheckUser. CheckUser verifies them with
 * SP_LOGIN_USER. For an account whose STATUS is "1", it writes a user-log entry and calls GetCSV
 * with the account's USER_ID. GetCSV fetches that user's stock data set, drops columns not meant
 * for the file, turns image and video names into full URLs, and writes the table as an attachment
 * before ending the response.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using MainWebsite;
using MainWebsite.Entity;



    public partial class QuatalorStcok : System.Web.UI.Page
    {
        /// <summary>
        /// Shared database helper for this page instance, used by Page_Load for the request log and
        /// by GetCSV for DnaLink; CheckUser creates its own instance for the login call.
        /// </summary>
        private PribevioSqlDB objDB = new PribevioSqlDB();
        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs only on the first request, not on postbacks.
            if (!IsPostBack)
            {
                // The values are read by position, not by key, so the order in the URL matters:
                // for "?a=X&b=Y", X is taken as the user name and Y as the password, whatever the
                // keys are called.
                if (Request.QueryString.Count >= 2 && Request.QueryString[0]!=null && Request.QueryString[1]!=null)
                {
                    string usrname = Utilities.Decrypt(Request.QueryString[0].ToString());
                    string pwd = Utilities.Decrypt(Request.QueryString[1].ToString());
                    // Both decrypted values must be non-empty; otherwise nothing is logged or
                    // checked and the page renders with no output of its own.
                    if(usrname!="" && pwd!="")
                    {
                        // Logs the decrypted user name together with the second query value as it
                        // arrived, still encrypted; single quotes in both are doubled so they stay
                        // inside the quoted literals of the command text.
                        objDB.ExecuteQuary(string.Concat("SP_CSV_LOG '", usrname.Replace("'", "''"), "','", Request.QueryString[1].ToString().Replace("'", "''"), "'"));
                        CheckUser(usrname, pwd);
                    }

                }
            }

        }
        /// <summary>
        /// Builds the CSV for one user and sends it as the whole response; if the first table has
        /// no rows, nothing is written.
        /// </summary>
        private void GetCSV(string UserId)
        {
            try
            {
                DataSet dsGrid;
                    // The extra filter limits rows to thirteen INT_STAGE letter codes; the doubled
                    // single quotes are passed exactly as written.
                    dsGrid = ManageStock.GetWebStockDataSet("", UserId, "0", "FULL", " AND 1=1 AND S.INT_STAGE IN (''A'',''C'',''E'',''G'',''H'',''I'',''O'',''R'',''S'',''T'',''V'',''Y'',''Z'')", "0", " ", " ", 1);

                // The null check guards the call result only; Tables[0] must still exist, and the
                // next lines also read Tables[1].
                if (dsGrid != null && dsGrid.Tables[0].Rows.Count > 0)
                {
                    DataTable dt = dsGrid.Tables[0];
                    DataTable dtGrp = dsGrid.Tables[1];
                    // These thirteen columns must be present, since
                    // DataColumnCollection.Remove(string) throws ArgumentException for a missing
                    // name; the removals below are guarded because those columns may be absent.
                    dt.Columns.Remove("SrNo");
                    dt.Columns.Remove("Select");
                    dt.Columns.Remove("Expand");
                    dt.Columns.Remove("ROWNUMBER");
                    dt.Columns.Remove("LAB_LINK");
                    dt.Columns.Remove("HIDE_DISC");
                    dt.Columns.Remove("HIDE_NET_VALUE");
                    dt.Columns.Remove("HIDE_VALUE");
                    dt.Columns.Remove("HIDE_CTS");
                    dt.Columns.Remove("CERTI_IMAGE");
                    dt.Columns.Remove("STONE_STATUS");
                    dt.Columns.Remove("LOCATION");
                    dt.Columns.Remove("PLOTTING_IMAGE");

                    // IndexOf returns -1 for a missing column, so each optional column is removed
                    // only when the result includes it.
                    if (dt.Columns.IndexOf("OTHER_REPORT_NO") != -1)
                    {
                        dt.Columns.Remove("OTHER_REPORT_NO");
                    }
                    if (dt.Columns.IndexOf("OTHER_CTS") != -1)
                    {
                        dt.Columns.Remove("OTHER_CTS");
                    }
                    if (dt.Columns.IndexOf("OTHER_COLOR") != -1)
                    {
                        dt.Columns.Remove("OTHER_COLOR");
                    }
                    if (dt.Columns.IndexOf("OTHER_PURITY") != -1)
                    {
                        dt.Columns.Remove("OTHER_PURITY");
                    }
                    if (dt.Columns.IndexOf("OTHER_CUT") != -1)
                    {
                        dt.Columns.Remove("OTHER_CUT");
                    }
                    if (dt.Columns.IndexOf("OTHER_POLISH") != -1)
                    {
                        dt.Columns.Remove("OTHER_POLISH");
                    }
                    if (dt.Columns.IndexOf("OTHER_SYMM") != -1)
                    {
                        dt.Columns.Remove("OTHER_SYMM");
                    }
                    if (dt.Columns.IndexOf("OTHER_FLS") != -1)
                    {
                        dt.Columns.Remove("OTHER_FLS");
                    }
                    if (dt.Columns.IndexOf("OTHER_RATE") != -1)
                    {
                        dt.Columns.Remove("OTHER_RATE");
                    }
                    if (dt.Columns.IndexOf("OTHER_DISC_PER") != -1)
                    {
                        dt.Columns.Remove("OTHER_DISC_PER");
                    }
                    if (dt.Columns.IndexOf("OTHER_LAB") != -1)
                    {
                        dt.Columns.Remove("OTHER_LAB");
                    }
                    if (dt.Columns.IndexOf("OTHER_DEPTH_PER") != -1)
                    {
                        dt.Columns.Remove("OTHER_DEPTH_PER");
                    }
                    if (dt.Columns.IndexOf("OTHER_TABLE_PER") != -1)
                    {
                        dt.Columns.Remove("OTHER_TABLE_PER");
                    }
                    if (dt.Columns.IndexOf("OTHER_LENGTH") != -1)
                    {
                        dt.Columns.Remove("OTHER_LENGTH");
                    }
                    if (dt.Columns.IndexOf("OTHER_WIDTH") != -1)
                    {
                        dt.Columns.Remove("OTHER_WIDTH");
                    }
                    if (dt.Columns.IndexOf("OTHER_DEPTH") != -1)
                    {
                        dt.Columns.Remove("OTHER_DEPTH");
                    }
                    if (dt.Columns.IndexOf("OTHER_CROWN_ANGLE") != -1)
                    {
                        dt.Columns.Remove("OTHER_CROWN_ANGLE");
                    }
                    if (dt.Columns.IndexOf("OTHER_CROWN_HEIGHT") != -1)
                    {
                        dt.Columns.Remove("OTHER_CROWN_HEIGHT");
                    }
                    if (dt.Columns.IndexOf("OTHER_PAV_ANGLE") != -1)
                    {
                        dt.Columns.Remove("OTHER_PAV_ANGLE");
                    }
                    if (dt.Columns.IndexOf("OTHER_PAV_HEIGHT") != -1)
                    {
                        dt.Columns.Remove("OTHER_PAV_HEIGHT");
                    }
                    if (dt.Columns.IndexOf("OTHER_GIRDLE") != -1)
                    {
                        dt.Columns.Remove("OTHER_GIRDLE");
                    }
                    if (dt.Columns.IndexOf("OTHER_GIRDLE_PER") != -1)
                    {
                        dt.Columns.Remove("OTHER_GIRDLE_PER");
                    }
                    if (dt.Columns.IndexOf("OTHER_CULET") != -1)
                    {
                        dt.Columns.Remove("OTHER_CULET");
                    }
                    if (dt.Columns.IndexOf("OTHER_REPORT_COMMENTS") != -1)
                    {
                        dt.Columns.Remove("OTHER_REPORT_COMMENTS");
                    }
                    if (dt.Columns.IndexOf("OTHER_KEY_TO_SYMBOLS") != -1)
                    {
                        dt.Columns.Remove("OTHER_KEY_TO_SYMBOLS");
                    }
                    if (dt.Columns.IndexOf("FTC") != -1)
                    {
                        dt.Columns.Remove("FTC");
                    }
                    if (dt.Columns.IndexOf("MAX_QUOTE_LIMIT") != -1)
                    {
                        dt.Columns.Remove("MAX_QUOTE_LIMIT");
                    }
                    if (dt.Columns.IndexOf("CANADA_LOGO") != -1)
                    {
                        dt.Columns.Remove("CANADA_LOGO");
                    }
                    if (dt.Columns.IndexOf("FINAL_DISC_PER") != -1)
                    {
                        dt.Columns.Remove("FINAL_DISC_PER");
                    }
                    if (dt.Columns.IndexOf("FINAL_NET_VALUE") != -1)
                    {
                        dt.Columns.Remove("FINAL_NET_VALUE");
                    }
                    if (dt.Columns.IndexOf("MEMO_SALESMAN") != -1)
                    {
                        dt.Columns.Remove("MEMO_SALESMAN");
                    }
                    if (dt.Columns.IndexOf("HOLD_SALESMAN") != -1)
                    {
                        dt.Columns.Remove("HOLD_SALESMAN");
                    }
                    if (dt.Columns.IndexOf("INT_STAGE") != -1)
                    {
                        dt.Columns.Remove("INT_STAGE");
                    }
                    if (dt.Columns.IndexOf("STAGE") != -1)
                    {
                        dt.Columns.Remove("STAGE");
                    }
                    if (dt.Columns.IndexOf("PROPORTION") != -1)
                    {
                        dt.Columns.Remove("PROPORTION");
                    }
                    if (dt.Columns.IndexOf("IMAGE_3D") != -1)
                    {
                        dt.Columns.Remove("IMAGE_3D");
                    }
                    if (dt.Columns.IndexOf("TRANS_ID") != -1)
                    {
                        dt.Columns.Remove("TRANS_ID");
                    }
                    if (dt.Columns.IndexOf("ORIGIN") != -1)
                    {
                        dt.Columns.Remove("ORIGIN");
                    }
                    if (dt.Columns.IndexOf("MINES") != -1)
                    {
                        dt.Columns.Remove("MINES");
                    }
                    if (dt.Columns.IndexOf("NEW_STOCK") != -1)
                    {
                        dt.Columns.Remove("NEW_STOCK");
                    }

                    objDB.DnaLink();
                    string DNAImages3dLink = "";
                    string DNAVideosLink = "";
                    // Rewrites each stored folder name into a full asset URL in place. For
                    // example, a REAL_IMAGE value "ABC123" becomes
                    // ".../B2B/imaged/ABC123/still.jpg". A DBNull cell gives "" from ToString, so
                    // null and empty cells are left unchanged. All five columns read here must
                    // exist, or the row indexer throws.
                    for (int j = 0; j < dt.Rows.Count; j++)
                    {
                        if (dt.Rows[j]["REAL_IMAGE"].ToString() != "")
                        {
                            
                            DNAImages3dLink = "https://assets.example/B2B/imaged/" + dt.Rows[j]["REAL_IMAGE"].ToString() + "/still.jpg";
                            dt.Rows[j]["REAL_IMAGE"] = DNAImages3dLink;
                        }
                        if (dt.Rows[j]["ARROW_IMAGE"].ToString() != "")
                        {
                            // Same pattern as the still image, using the arrow image file name in
                            // the same folder.
                            dt.Rows[j]["ARROW_IMAGE"]= "https://assets.example/B2B/imaged/" + dt.Rows[j]["ARROW_IMAGE"].ToString() + "/Arrow_Black_BG.jpg";
                        }
                        if (dt.Rows[j]["ASST_SCOPE_IMAGE"].ToString() != "")
                        {
                            dt.Rows[j]["ASST_SCOPE_IMAGE"] = "https://assets.example/B2B/imaged/" + dt.Rows[j]["ASST_SCOPE_IMAGE"].ToString() + "/ASET_Black_BG.jpg";                            
                        }
                        if (dt.Rows[j]["HEART_IMAGE"].ToString() != "")
                        {
                            dt.Rows[j]["HEART_IMAGE"] = "https://assets.example/B2B/imaged/" + dt.Rows[j]["HEART_IMAGE"].ToString() + "/Heart_Black_BG.jpg";
                        }
                        // The video link is assigned on both branches, so the variable kept across
                        // rows never carries a previous row's URL into this one.
                        if (dt.Rows[j]["VIDEO_PATH"].ToString() != "")
                        {
                            // Only the exact value "B2B_JSON" selects the B2B path; any other
                            // VIDEO_LIST value, including an empty one, selects the B2C path.
                            if (dt.Rows[j]["VIDEO_LIST"].ToString() == "B2B_JSON")
                            {
                                DNAVideosLink = "https://assets.example/B2B/imaged/" + dt.Rows[j]["VIDEO_PATH"].ToString() + "/video.mp4";
                            }
                            else
                            {
                                DNAVideosLink = "https://assets.example/B2C/imaged/" + dt.Rows[j]["VIDEO_PATH"].ToString() + "/video.mp4";
                            }
                            dt.Rows[j]["VIDEO_PATH"] = DNAVideosLink;
                        }
                    }

                    // The trimmed and rewritten table is what becomes the CSV, so the column
                    // removals above decide which columns the file has.
                    string csvData = MainExcelExport.GetCSVData(dt);
                    // Clears anything already buffered so the download holds only the CSV text.
                    Response.Clear();
                    Response.Buffer = true;
                    // The attachment disposition makes the browser save the content as
                    // QuatalorStock.csv instead of showing it.
                    Response.AddHeader("content-disposition", "attachment;filename=QuatalorStock.csv");
                    // No-cache makes each request fetch fresh stock data.
                    Response.Cache.SetCacheability(HttpCacheability.NoCache);
                    Response.Charset = "";
                    Response.ContentType = "application/text";
                    Response.Output.Write(csvData);
                    Response.Flush();
                    // Response.End stops page processing here, so no page markup follows the CSV.
                    Response.End();

                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Checks the credentials against SP_LOGIN_USER with the user type fixed to "USER". There
        /// are three outcomes. With no rows, the response reads "Access Denied For User.". With a
        /// first row whose STATUS is not "1", nothing is written. With STATUS "1", the download is
        /// logged and produced.
        /// </summary>
        private void CheckUser(string uname, string Pwd)
        {
            PribevioSqlDB objDirectDB = new PribevioSqlDB();
            objDirectDB.Prepare("SP_LOGIN_USER");
            objDirectDB.AddCmdParameter("@EMAIL_ID", DType.VarChar, objDirectDB.ValidString(uname));
            objDirectDB.AddCmdParameter("@PASSWORD", DType.VarChar, objDirectDB.ValidString(Pwd));
            objDirectDB.AddCmdParameter("@USER_TYPE", DType.VarChar, "USER");
            DataSet dsU = new DataSet();
            dsU = objDirectDB.ExecuteCommandDataSetReturn();

            // Only the first row of the first table is used, even if the procedure returns more.
            if (dsU != null && dsU.Tables[0].Rows.Count > 0)
            {
                if (Convert.ToString(dsU.Tables[0].Rows[0]["STATUS"]) == "1")
                {
                    try
                    {
                        UserLogInfo _objinfoLogUser = new UserLogInfo();
                        // USER_ID must parse as a 64-bit integer; a non-numeric value throws here,
                        // before the log entry or the CSV is produced.
                        _objinfoLogUser.USER_ID = Convert.ToInt64(dsU.Tables[0].Rows[0]["USER_ID"].ToString());
                        _objinfoLogUser.IS_MAIL = false;
                        // The log text names the account by its DISPLAY_NAME from the login
                        // result.
                        _objinfoLogUser.LOG_DETAIL = "Download Stock CSV by " + dsU.Tables[0].Rows[0]["DISPLAY_NAME"].ToString();
                        _objinfoLogUser.ACTION_TYPE = "DownloadStockCsv";
                        _objinfoLogUser.TOKEN_NO = "5";
                        _objinfoLogUser.USER_LOG_INFO(_objinfoLogUser);
                        // The log entry is written before the export, so it is recorded even if
                        // producing the CSV fails afterwards.
                        GetCSV(dsU.Tables[0].Rows[0]["USER_ID"].ToString());
                    }
                    catch
                    {

                    }
                }
            }
            else
            {
                // Reached only when the login call returns null or an empty first table.
                Response.Write("Access Denied For User.");
            }
        }
    }
