/*
 * Emails a user's chosen stock packets, picking the body and attachments from the Folder argument
 * and the ATTECHMENT_POLICY web setting. It first takes the sender SMTP settings from the session
 * user type, loads the user's contact row, and fills in a default recipient, subject and body
 * before reading the selected STOCK rows. Depending on the branch, it collects renamed image file
 * paths, builds HTML tables of packets with certificate or view links, and may build an Excel
 * sheet from SP_GET_WEB_STOCK. It then sends the user mail and a second notification with the
 * user's details, either once or once per stock location. The result is a status string, or the
 * exception text when something throws inside the try.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Text;
using MainWebsite.Entity;
using System.Collections.Generic;
using System.IO;
using OfficeOpenXml;
using OfficeOpenXml.Style;
using System.Drawing;
using System.Net.Mail;
using System.ServiceModel;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Net;
using System.Net.Http;
using Newtonsoft.Json.Linq;

namespace MainWebsite.Page_Class
{
    public partial class EmailUtility
    {
        /// <summary>
        /// Returns a status string. "Send" means the mail went out; "fail" means the
        /// certificate-link mail failed; "NO_RECORD" means nothing was collected to attach and the
        /// policy is not LINK; "" means no stock row matched; anything else is exception text. id
        /// is a comma-separated list of packet numbers such as "A1,B2". Folder picks DNA, EmailAll
        /// or CERTILINK handling, and any other value skips all branch-specific content.
        /// </summary>
        public static string EmailAllPic(string id,string EmailID,string Subject,string Msg,string Folder,string Websitename)
        {
            PribevioSqlDB fsssql = new PribevioSqlDB();
            Common_Cls CommonCls = new Common_Cls();
            DataTable dtUserMail=new DataTable();
            DataTable dt = new DataTable();
            User_EmailEntity UserEmail = new User_EmailEntity();
            HttpContext objHttp = HttpContext.Current;
            MainExcelExport EX = new MainExcelExport();
            MainCommonCls CommCls = new MainCommonCls();
            string Attachment = string.Empty;
            string sError = string.Empty;
            // Single quotes are stripped because id is later spliced into SQL string literals; a
            // null id stays null. sId keeps this unquoted comma list for the IN clauses built
            // later from sId.
            id = id != null ? id.Replace("'", string.Empty) : null;
            string sId = id;

         
            string sDynamicImagesHtml = string.Empty;
            StringBuilder sbImages = new StringBuilder();
            string sExlAttachment = string.Empty;
            DataSet Users;
            DataTable dtUser, dtStock, ExDataSource, ExlColumn;
            // Salesman sessions send from their own mailbox row, and every other user type uses
            // the shared "Excel Download" mail configuration. Session["USER_TYPE"] is read with
            // ToString, so it has to be set.
            if (HttpContext.Current.Session["USER_TYPE"].ToString() == "SALESMAN")
            {
                // Builds a sender row with the same column aliases as the shared configuration
                // (host, port, sender, SSL flag, display name, password). The host, port and SSL
                // value 1 are fixed, and sender and password come from the salesman's own USER_MAS
                // row. The row is returned only when SHOW_TO_USER is 1.
                string squery = "SELECT 'SMTP.GMAIL.COM' SMTP_HOST_NAME,587 AS SMTP_PORT,EMAIL_ID AS SENDER_ID,EMAIL_ID,1 USE_SSL,DISPLAY_NAME,EMAIL_PWD AS PASSWORD  FROM USER_MAS WHERE SHOW_TO_USER=1 AND USER_ID=" + HttpContext.Current.Session["USER_ID"].ToString();
                dtUserMail = fsssql.GetData(squery);
            }
            else
            {
                dtUserMail = UserEmail.GetEmailData("Excel Download");
            }
            // Falls back to the shared configuration when no sender row was found, and writes a
            // user log entry only in this fallback case. LOG_ID has to be in session whenever
            // USER_ID is, because it is read with ToString.
            if (dtUserMail == null ||dtUserMail.Rows.Count==0)
            {
                dtUserMail = UserEmail.GetEmailData("Excel Download");
                if (System.Web.HttpContext.Current.Session["USER_ID"] != null)
                {
                    UserLogInfo log = new UserLogInfo();
                    // USER_ID is held as text in session and must parse as a 64-bit integer here.
                    log.USER_ID = Convert.ToInt64(System.Web.HttpContext.Current.Session["USER_ID"].ToString());
                    log.IS_MAIL = false;
                    log.LOG_DETAIL = "Packet No :" +id + " emailed." + Folder;
                    log.ACTION_TYPE = "AddToQuote";
                    log.TOKEN_NO = System.Web.HttpContext.Current.Session["LOG_ID"].ToString();
                    log.USER_LOG_INFO(log);
                }
            }

            DataTable dtUserDetail = new DataTable();
            UserData userData = new UserData();
            DataTable dtExcelColumn = null;
            DataTable dtLocationStock = null;
            // Column list passed to GetUserDetails. Later code always reads row 0 of the result by
            // these aliases, with CONTACT_NAME being first and last name joined by a space, so the
            // current user must have a matching row.
            string Query = "FIRST_NAME +' '+ LAST_NAME AS CONTACT_NAME,COUNTRY,PHONE_NO_1,EMAIL_ID,MOBILE_NO,ADDRESS_1,ADDRESS_2,ADDRESS_3,CITY,STATE,PIN_CODE,PHONE_NO_1,MOBILE_NO,EMAIL_ID,COMPANY_NAME";                

            try
            {
                dtUserDetail = userData.GetUserDetails(Query, "AND USER_ID=" + HttpContext.Current.Session["USER_ID"].ToString() ?? "");
                // A null or empty recipient defaults to the user's own EMAIL_ID from the details
                // row.
                if (EmailID == null || EmailID == "")
                {
                    EmailID = dtUserDetail.Rows[0]["EMAIL_ID"].ToString();
                }
                // Only an empty subject is replaced; a null subject is passed on unchanged.
                if (Subject == "")
                {
                    Subject = "Rallerex Diamond Inventory";
                }
                // A null or empty Msg gets a default greeting to the contact name. In C#, += on a
                // null string simply starts from an empty string.
                if (Msg == null || Msg=="")
                {
                    Msg += "<div style='width: 800px; float: left;'>" +
                    "<table width='800px' style='height: 100px'>";
                    Msg += "</br>Dear " + dtUserDetail.Rows[0]["CONTACT_NAME"].ToString() + ",</br>";
                    Msg += "</br>Please find attachment for Rallerex Inventory.</td></tr></table></div>";
                }
                // Worked example: sId "A1,B2" becomes id "'A1,B2'" and then PkNo "'A1','B2'", a
                // quoted IN list. The quoted id, not sId, is what GenerateWebExcel later receives.
                id = "'" + id + "'";
                string PkNo = id.Replace(",", "','");
                dtStock = fsssql.GetData("SELECT CTS,SHAPE,WIDTH,COLOR,PURITY,CUT,POLISH,SYMM,FLS,LOCATION,REAL_IMAGE,PLOTTING_IMAGE,HEART_IMAGE,ARROW_IMAGE,ASST_SCOPE_IMAGE,CERTI_IMAGE FROM STOCK WHERE PACKET_NO IN (" + PkNo + ")");
                // Distinct LOCATION values among the selected stones, one row per location. More
                // than one row sets multiLocation, which switches the notification to one mail per
                // location. An empty result skips all sending and the method returns "".
                DataTable locationdt = dtStock.DefaultView.ToTable(true, "LOCATION");
                int multiLocation = 0;
                // Pairs each stone's LOCATION with that stone's comma-terminated image paths.
                // Locations repeat, one entry per stone, and are grouped later by FindAll.
                var KeyImagepath = new List<KeyValuePair<string, string>>();
                // The ~/Stock folder where GenerateWebExcel writes its files; Excel attachment
                // paths are built from the same folder with MapPath.
                var location = new DirectoryInfo(HttpContext.Current.Server.MapPath("~/Stock"));
                string ExlFilename = string.Empty;
                if (locationdt != null && locationdt.Rows.Count > 0)
                {
                    // Footer is fetched once and appended to every mail body sent below.
                    string Footer = CommonCls.EmailFooter(null);
                    if (locationdt.Rows.Count > 1)
                    {
                        multiLocation = 1;
                    }
                    string ImgAttch_Policy = WebSetting.GetWebSettingValue("ATTECHMENT_POLICY");
                    // IsFFD is true only when Websitename equals one fixed host name. Only then
                    // are renamed image copies requested before sending and removed afterwards.
                    bool IsFFD = Websitename == "www.rallerexdiamonds.example" ? true : false;
                    // DNA with the PICS policy attaches every available image of every selected
                    // stone, with no limit on the number of stones.
                    if (Folder == "DNA" && ImgAttch_Policy == "PICS")
                    {
                        if (dtStock != null)
                        {
                            for (int h = 0; h < dtStock.Rows.Count; h++)
                            {
                                string results = "";
                                string Weight = dtStock.Rows[h]["CTS"].ToString();
                                string Shape = dtStock.Rows[h]["SHAPE"].ToString();
                                string Color = dtStock.Rows[h]["COLOR"].ToString();
                                string Clarity = dtStock.Rows[h]["PURITY"].ToString();
                                string Width = dtStock.Rows[h]["WIDTH"].ToString();
                                string Cut = dtStock.Rows[h]["CUT"].ToString();
                                string Polish = dtStock.Rows[h]["POLISH"].ToString();
                                string Symmetry = dtStock.Rows[h]["SYMM"].ToString();
                                string Flurocent = dtStock.Rows[h]["FLS"].ToString();
                                // Suffix added to each image file name so the attachment carries
                                // the stone's grading. Example: shape RD, 1.01 cts, colour D,
                                // clarity VS1, width 6.4, EX/EX/EX and FLS NON give
                                // "_RD_1.01_D_VS1_6.4_EX_EX_EX_NON".
                                string ImageRenameForEx = "_" + Shape + "_" + Weight + "_" + Color + "_" + Clarity + "_" + Width + "_" + Cut + "_" + Polish + "_" + Symmetry + "_" + Flurocent;
                                // Each of the five image columns follows the same pattern. An
                                // empty value is skipped; otherwise the renamed path under that
                                // column's folder is appended to both the stone's results and the
                                // overall Attachment list, each entry ending in a comma.
                                if (dtStock.Rows[h]["REAL_IMAGE"].ToString() != string.Empty)
                                {
                                    if (IsFFD)
                                    {
                                        // Called with the stored relative path and the renamed
                                        // relative path. On other hosts no copy is requested, but
                                        // the same renamed path is still added as an attachment.
                                        fsssql.AllImagesDownload("RealImages/" + dtStock.Rows[h]["REAL_IMAGE"].ToString() + ".jpg", "RealImages/Real_" + dtStock.Rows[h]["REAL_IMAGE"].ToString() + ImageRenameForEx + ".jpg");
                                    }
                                    // Example entry: MapPath("~/RealImages") + "\Real_" + "P100" +
                                    // suffix + ".jpg,". The trailing comma is the list separator
                                    // that is trimmed once before sending.
                                    results += HttpContext.Current.Server.MapPath("~/RealImages") + "\\Real_" + dtStock.Rows[h]["REAL_IMAGE"].ToString() + ImageRenameForEx + ".jpg,";
                                    Attachment += HttpContext.Current.Server.MapPath("~/RealImages") + "\\Real_" + dtStock.Rows[h]["REAL_IMAGE"].ToString() + ImageRenameForEx + ".jpg,";
                                }

                                if (dtStock.Rows[h]["PLOTTING_IMAGE"].ToString() != string.Empty)
                                {
                                    if (IsFFD)
                                    {
                                        fsssql.AllImagesDownload("PlottingImages/" + dtStock.Rows[h]["PLOTTING_IMAGE"].ToString() + ".jpg", "PlottingImages/Plotting_" + dtStock.Rows[h]["PLOTTING_IMAGE"].ToString() + ImageRenameForEx + ".jpg");
                                    }
                                    results += HttpContext.Current.Server.MapPath("~/PlottingImages") + "\\Plotting_" + dtStock.Rows[h]["PLOTTING_IMAGE"].ToString() + ImageRenameForEx + ".jpg,";
                                    Attachment += HttpContext.Current.Server.MapPath("~/PlottingImages") + "\\Plotting_" + dtStock.Rows[h]["PLOTTING_IMAGE"].ToString() + ImageRenameForEx + ".jpg,";
                                }

                                if (dtStock.Rows[h]["HEART_IMAGE"].ToString() != string.Empty)
                                {
                                    if (IsFFD)
                                    {
                                        fsssql.AllImagesDownload("HeartImages/" + dtStock.Rows[h]["HEART_IMAGE"].ToString() + ".jpg", "HeartImages/Heart_" + dtStock.Rows[h]["HEART_IMAGE"].ToString() + ImageRenameForEx + ".jpg");
                                    }
                                    results += HttpContext.Current.Server.MapPath("~/HeartImages") + "\\Heart_" + dtStock.Rows[h]["HEART_IMAGE"].ToString() + ImageRenameForEx + ".jpg,";
                                    Attachment += HttpContext.Current.Server.MapPath("~/HeartImages") + "\\Heart_" + dtStock.Rows[h]["HEART_IMAGE"].ToString() + ImageRenameForEx + ".jpg,";
                                }

                                if (dtStock.Rows[h]["ARROW_IMAGE"].ToString() != string.Empty)
                                {
                                    if (IsFFD)
                                    {
                                        fsssql.AllImagesDownload("ArrowImages/" + dtStock.Rows[h]["ARROW_IMAGE"].ToString() + ".jpg", "ArrowImages/Arrow_" + dtStock.Rows[h]["ARROW_IMAGE"].ToString() + ImageRenameForEx + ".jpg");
                                    }
                                    results += HttpContext.Current.Server.MapPath("~/ArrowImages") + "\\Arrow_" + dtStock.Rows[h]["ARROW_IMAGE"].ToString() + ImageRenameForEx + ".jpg,";
                                    Attachment += HttpContext.Current.Server.MapPath("~/ArrowImages") + "\\Arrow_" + dtStock.Rows[h]["ARROW_IMAGE"].ToString() + ImageRenameForEx + ".jpg,";
                                }

                                // ASST_SCOPE_IMAGE maps to the AssetScopeImages folder and the
                                // AssetScope_ prefix, not to a name built from the column.
                                if (dtStock.Rows[h]["ASST_SCOPE_IMAGE"].ToString() != string.Empty)
                                {
                                    if (IsFFD)
                                    {
                                        fsssql.AllImagesDownload("AssetScopeImages/" + dtStock.Rows[h]["ASST_SCOPE_IMAGE"].ToString() + ".jpg", "AssetScopeImages/AssetScope_" + dtStock.Rows[h]["ASST_SCOPE_IMAGE"].ToString() + ImageRenameForEx + ".jpg");
                                    }
                                    results += HttpContext.Current.Server.MapPath("~/AssetScopeImages") + "\\AssetScope_" + dtStock.Rows[h]["ASST_SCOPE_IMAGE"].ToString() + ImageRenameForEx + ".jpg,";
                                    Attachment += HttpContext.Current.Server.MapPath("~/AssetScopeImages") + "\\AssetScope_" + dtStock.Rows[h]["ASST_SCOPE_IMAGE"].ToString() + ImageRenameForEx + ".jpg,";
                                }

                                // One entry is added per stone even when results is empty; the
                                // per-location notification later drops entries with empty values.
                                KeyImagepath.Add(new KeyValuePair<string, string>(dtStock.Rows[h]["LOCATION"].ToString(), results));

                              
                            }
                        }
                        var array = KeyImagepath.ToArray();

                    }
                    else if (Folder == "EmailAll" && ImgAttch_Policy == "PICS")
                    {
                        if (dtStock != null)
                        {
                            // Only selections of at most ten stones get image files. With eleven
                            // or more, this loop is skipped and KeyImagepath stays empty.
                            if (dtStock.Rows.Count < 11)
                            {
                                for (int h = 0; h < dtStock.Rows.Count; h++)
                                {

                                    string results = "";
                                    string Weight = dtStock.Rows[h]["CTS"].ToString();
                                    string Shape = dtStock.Rows[h]["SHAPE"].ToString();
                                    string Color = dtStock.Rows[h]["COLOR"].ToString();
                                    string Clarity = dtStock.Rows[h]["PURITY"].ToString();
                                    string Width = dtStock.Rows[h]["WIDTH"].ToString();
                                    string Cut = dtStock.Rows[h]["CUT"].ToString();
                                    string Polish = dtStock.Rows[h]["POLISH"].ToString();
                                    string Symmetry = dtStock.Rows[h]["SYMM"].ToString();
                                    string Flurocent = dtStock.Rows[h]["FLS"].ToString();
                                    string ImageRenameForEx = "_" + Shape + "_" + Weight + "_" + Color + "_" + Clarity + "_" + Width + "_" + Cut + "_" + Polish + "_" + Symmetry + "_" + Flurocent;
                                    if (dtStock.Rows[h]["REAL_IMAGE"].ToString() != string.Empty)
                                    {
                                        if (IsFFD)
                                        {
                                            fsssql.AllImagesDownload("RealImages/" + dtStock.Rows[h]["REAL_IMAGE"].ToString() + ".jpg", "RealImages/Real_" + dtStock.Rows[h]["REAL_IMAGE"].ToString() + ImageRenameForEx + ".jpg");
                                        }
                                        results += HttpContext.Current.Server.MapPath("~/RealImages") + "\\Real_" + dtStock.Rows[h]["REAL_IMAGE"].ToString() + ImageRenameForEx + ".jpg,";
                                        Attachment += HttpContext.Current.Server.MapPath("~/RealImages") + "\\Real_" + dtStock.Rows[h]["REAL_IMAGE"].ToString() + ImageRenameForEx + ".jpg,";
                                    }

                                    if (dtStock.Rows[h]["PLOTTING_IMAGE"].ToString() != string.Empty)
                                    {
                                        if (IsFFD)
                                        {
                                            fsssql.AllImagesDownload("PlottingImages/" + dtStock.Rows[h]["PLOTTING_IMAGE"].ToString() + ".jpg", "PlottingImages/Plotting_" + dtStock.Rows[h]["PLOTTING_IMAGE"].ToString() + ImageRenameForEx + ".jpg");
                                        }
                                        results += HttpContext.Current.Server.MapPath("~/PlottingImages") + "\\Plotting_" + dtStock.Rows[h]["PLOTTING_IMAGE"].ToString() + ImageRenameForEx + ".jpg,";
                                        Attachment += HttpContext.Current.Server.MapPath("~/PlottingImages") + "\\Plotting_" + dtStock.Rows[h]["PLOTTING_IMAGE"].ToString() + ImageRenameForEx + ".jpg,";
                                    }

                                    if (dtStock.Rows[h]["HEART_IMAGE"].ToString() != string.Empty)
                                    {
                                        if (IsFFD)
                                        {
                                            fsssql.AllImagesDownload("HeartImages/" + dtStock.Rows[h]["HEART_IMAGE"].ToString() + ".jpg", "HeartImages/Heart_" + dtStock.Rows[h]["HEART_IMAGE"].ToString() + ImageRenameForEx + ".jpg");
                                        }
                                        results += HttpContext.Current.Server.MapPath("~/HeartImages") + "\\Heart_" + dtStock.Rows[h]["HEART_IMAGE"].ToString() + ImageRenameForEx + ".jpg,";
                                        Attachment += HttpContext.Current.Server.MapPath("~/HeartImages") + "\\Heart_" + dtStock.Rows[h]["HEART_IMAGE"].ToString() + ImageRenameForEx + ".jpg,";
                                    }

                                    if (dtStock.Rows[h]["ARROW_IMAGE"].ToString() != string.Empty)
                                    {
                                        if (IsFFD)
                                        {
                                            fsssql.AllImagesDownload("ArrowImages/" + dtStock.Rows[h]["ARROW_IMAGE"].ToString() + ".jpg", "ArrowImages/Arrow_" + dtStock.Rows[h]["ARROW_IMAGE"].ToString() + ImageRenameForEx + ".jpg");
                                        }
                                        results += HttpContext.Current.Server.MapPath("~/ArrowImages") + "\\Arrow_" + dtStock.Rows[h]["ARROW_IMAGE"].ToString() + ImageRenameForEx + ".jpg,";
                                        Attachment += HttpContext.Current.Server.MapPath("~/ArrowImages") + "\\Arrow_" + dtStock.Rows[h]["ARROW_IMAGE"].ToString() + ImageRenameForEx + ".jpg,";
                                    }

                                    if (dtStock.Rows[h]["ASST_SCOPE_IMAGE"].ToString() != string.Empty)
                                    {
                                        if (IsFFD)
                                        {
                                            fsssql.AllImagesDownload("AssetScopeImages/" + dtStock.Rows[h]["ASST_SCOPE_IMAGE"].ToString() + ".jpg", "AssetScopeImages/AssetScope_" + dtStock.Rows[h]["ASST_SCOPE_IMAGE"].ToString() + ImageRenameForEx + ".jpg");
                                        }
                                        results += HttpContext.Current.Server.MapPath("~/AssetScopeImages") + "\\AssetScope_" + dtStock.Rows[h]["ASST_SCOPE_IMAGE"].ToString() + ImageRenameForEx + ".jpg,";
                                        Attachment += HttpContext.Current.Server.MapPath("~/AssetScopeImages") + "\\AssetScope_" + dtStock.Rows[h]["ASST_SCOPE_IMAGE"].ToString() + ImageRenameForEx + ".jpg,";
                                    }

                                    KeyImagepath.Add(new KeyValuePair<string, string>(dtStock.Rows[h]["LOCATION"].ToString(), results));
                                }
                            }
                            string[] sLabel;
                            // The split ids only bound the table loop; the rows themselves come
                            // from the query below.
                            sLabel = sId.Split(',');
                            DataTable dtDetail = fsssql.GetData("SELECT PACKET_NO,CERTI_LINK,CTS FROM STOCK WHERE PACKET_NO IN('" + sId.Replace(",", "','") + "')");
                            sbImages.Append("<div style='float:left'><br/></div><div style = 'overflow : auto; width:800px;float:left'>" + "<table frame='border' rules='all' style='border:solid 1px #777;width: 100%;text-align: center;white-space:nowrap;'><tr><th>Packet No</th>" + "<th>Cts</th>" + "<th>Certi Link </th>" + "</tr>");
                            if (dtDetail != null)
                            {
                                // The loop stops at whichever is shorter, the requested ids or the
                                // rows found, so unknown or repeated packet numbers cannot index
                                // past dtDetail. Rows appear in the order the database returns
                                // them, not the order of id.
                                for (int j = 0; j < sLabel.Length && j < dtDetail.Rows.Count; j++)
                                {
                                    sbImages.Append("<tr><td>").Append(dtDetail.Rows[j]["PACKET_NO"].ToString()).Append("</td><td>").Append(dtDetail.Rows[j]["CTS"].ToString());
                                    sbImages.Append("</td><td>").Append(dtDetail.Rows[j]["CERTI_LINK"].ToString()).Append("</td></td>");
                                }
                            }
                            sbImages.Append("</table></div><br/><br/><br/>");
                            // The table goes into both sDynamicImagesHtml and Msg. Under the PICS
                            // policy the user mail body is Msg, so the user sees the table through
                            // Msg.
                            sDynamicImagesHtml += sbImages;
                            Msg += sbImages;
                            // ExlColumn and dtExcelColumn refer to one DataTable, so the columns
                            // filled below are also what the per-location loop passes to
                            // GenerateWebExcel.
                            ExDataSource = new DataTable();
                            ExlColumn = new DataTable();
                            dtExcelColumn = ExlColumn;
                            // Quotes are doubled because the filter is itself a string literal
                            // argument. sId "A1,B2" yields ' AND PACKET_NO IN (''A1'',''B2'')',
                            // which the procedure receives as AND PACKET_NO IN ('A1','B2'). Table
                            // 0 holds the stock rows, and table 1 holds the column list and
                            // captions.
                            Users = fsssql.GetDataset("SP_GET_WEB_STOCK ''," + HttpContext.Current.Session["USER_ID"].ToString() + ",0,'',' AND PACKET_NO IN (''" + sId.Replace(",", "'',''") + "'')'");
                            if (Users != null)
                            {
                                // Kept as dtLocationStock so the per-location notification can
                                // filter the same rows by LOCATION.
                                ExDataSource = Users.Tables[0];
                                dtLocationStock = ExDataSource;
                                DataTable ColumnList = Users.Tables[1];
                                ExlColumn.Columns.Add("COLUMN_NAME", typeof(string));
                                ExlColumn.Columns.Add("CAPTION", typeof(string));
                                // COLUMN_LIST and CAPTION are parallel comma lists in row 0 of
                                // table 1. Each removal below drops a field name and the matching
                                // caption so that the two arrays stay paired by index.
                                string[] strColNm = ColumnList.Rows[0]["COLUMN_LIST"].ToString().Split(',');
                                string[] strCap = ColumnList.Rows[0]["CAPTION"].ToString().Split(',');
                                strColNm = (strColNm).Where(s => s != "MEMO_SALESMAN").ToArray();
                                strColNm = (strColNm).Where(s => s != "LAB_LINK").ToArray();
                                strColNm = (strColNm).Where(s => s != "MAX_QUOTE_LIMIT").ToArray();
                                strColNm = (strColNm).Where(s => s != "CANADA_LOGO").ToArray();
                                strColNm = (strColNm).Where(s => s != "FINAL_DISC_PER" && s != "FINAL_NET_VALUE").ToArray();
                                strCap = (strCap).Where(s => s != "Memo Salesman").ToArray();
                                strCap = (strCap).Where(s => s != "LAB_LINK").ToArray();
                                strCap = (strCap).Where(s => s != "Max Quote Limit").ToArray();
                                strCap = (strCap).Where(s => s != "Canada Logo").ToArray();
                                // The final-discount caption has a variable part after '(', so the
                                // exact caption is rebuilt from the one found and removed together
                                // with "Final Value". This mirrors the removal of FINAL_DISC_PER
                                // and FINAL_NET_VALUE from the names. Only the first matching
                                // caption is handled.
                                foreach (string items in strCap)
                                {
                                    if (items.IndexOf("Final Disc") != -1)
                                    {
                                        string finaldata = "Final Disc(" + items.Split('(')[1].ToString();
                                        strCap = (strCap).Where(s => s != finaldata && s != "Final Value").ToArray(); break;
                                    }
                                }
                                // Builds the column map for GenerateWebExcel: COLUMN_NAME is the
                                // data column and CAPTION its header. strCap[i] is read for every
                                // index of strColNm, so the filtered caption array must be at
                                // least as long as the name array.
                                for (int i = 0; i <= strColNm.Length - 1; i++)
                                {
                                    DataRow dr = ExlColumn.NewRow();
                                    dr["COLUMN_NAME"] = strColNm[i].ToString();
                                    dr["CAPTION"] = strCap[i].ToString();
                                    ExlColumn.Rows.Add(dr);
                                }
                            }
                            // The Excel sheet is produced only for logged-in sessions without a
                            // VISITOR entry. An empty file name means no sheet was written and
                            // nothing is attached.
                            if (ExlColumn != null && System.Web.HttpContext.Current.Session["USER_ID"] != null && System.Web.HttpContext.Current.Session["VISITOR"] == null)
                            {
                                // Writes into the Stock folder using the full stock rows and the
                                // filtered column map, passing the quoted id built earlier.
                                ExlFilename = EX.GenerateWebExcel(location, ExDataSource, ExlColumn, id, "", "",""); 
                                if (ExlFilename != string.Empty)
                                {
                                    Attachment += HttpContext.Current.Server.MapPath("~/Stock") + "\\" + ExlFilename + ",";
                                }
                            }
                        }
                        else
                        {
                            // Returned only when dtStock is null. It is a status string for the
                            // caller, not a query.
                            return "SELECT MIN";
                        }
                    }
                    else if (Folder == "DNA" && ImgAttch_Policy == "LINK")
                    {
                        string[] Label = sId.Split(',');
                        string ImageLink = "";
                        DataTable dtdetail = fsssql.GetData("SELECT PACKET_NO,CTS FROM STOCK WHERE PACKET_NO IN('" + sId.Replace(",", "','") + "')");
                        sbImages.Append("<div style='float:left'><b>Image Link(s) Details are as below.</b><br /><br/></div><div style = 'overflow : auto; width:800px; float:left'>" + "<table frame='border' rules='all' style='border:solid 1px #777;width: 100%;text-align: center;white-space:nowrap;'><tr><th>Packet No</th>" + "<th>Cts</th>" + "<th>Image Link</th></tr>");
                        for (int j = 0; j < Label.Length && j < dtdetail.Rows.Count; j++)
                        {
                            // The link is the request's host name followed by the page path, for
                            // example host/DiamondView.aspx?pid=A1, with no scheme in front.
                            ImageLink = objHttp.Request.Url.Host + "/DiamondView.aspx?pid=" + dtdetail.Rows[j]["PACKET_NO"];
                            sbImages.Append("<tr><td>").Append(dtdetail.Rows[j]["PACKET_NO"].ToString()).Append("</td><td>").Append(dtdetail.Rows[j]["CTS"].ToString());
                            sbImages.Append("</td><td><a href='" + ImageLink).Append("'>").Append(ImageLink).Append("</a></td></tr>");
                        }
                        sbImages.Append("</table></div>");
                        // Replaces sDynamicImagesHtml, rather than appending to it, with a
                        // greeting to the contact name; the table follows. Under LINK this string
                        // is the user mail body.
                        sDynamicImagesHtml = "<div style='width: 800px; float: left;'> <table width='790px' style='height: 100px'>" +
                                  Environment.NewLine + "<tr><td><b>Dear " + dtUserDetail.Rows[0]["CONTACT_NAME"].ToString() + ",</b></td></tr>" +
                                  Environment.NewLine + "<tr><td align='center'>" +
                                  Environment.NewLine + "<b>Please find attached image(s) of your selection from rallerex inventory.<br /> <br /></b>" +
                                  Environment.NewLine + "</td></tr></table></div><br />";

                        sDynamicImagesHtml += sbImages;

                        Label = null; ImageLink = null;
                        dtdetail = null;
                    }
                    //Mail With Link Start
                    else if (Folder == "CERTILINK")
                    {
                        string[] Label = sId.Split(',');
                        DataTable dtdetail = fsssql.GetData("SELECT PACKET_NO,CERTI_LINK,CTS FROM STOCK WHERE PACKET_NO IN('" + sId.Replace(",", "','") + "')");
                        // dtCts is used only as one more bound on the table loop.
                        DataTable dtCts = fsssql.GetData("SELECT CTS FROM STOCK WHERE PACKET_NO IN('" + sId.Replace(",", "','") + "')");
                        if (Msg == "" || Folder == "EmailAll")
                        {
                            sbImages.Append("<div style='float:left'>" +
                                "<br />Dear " + dtUserDetail.Rows[0]["CONTACT_NAME"].ToString() + "," +
                                "<br /><br />Please find attached the certificates link(s) of your selection from rallerex inventory are as below." +
                                "<br /></div>");
                        }
                        // When no greeting was added, the body starts with Msg, which holds either
                        // the caller's text or the default greeting built earlier.
                        if (sbImages.ToString().Length == 0)
                        {
                            sbImages.Append(Msg);
                        }
                        sbImages.Append("<div style = 'overflow:auto;width:800px;float:left;margin-top;5px;'>" + "<table frame='border' rules='all' style='border:solid 1px #777;width: 100%;text-align: center;white-space:nowrap;'><tr><th>Packet No</th>" + "<th>Cts</th>" + "<th>Certi Link </th></tr>");
                        if (dtdetail != null)
                        {
                            // The loop is bounded by the ids, the detail rows and the CTS rows,
                            // whichever runs out first.
                            for (int j = 0; j < Label.Length && j < dtdetail.Rows.Count && j < dtCts.Rows.Count; j++)
                            {
                                sbImages.Append("<tr><td>").Append(dtdetail.Rows[j]["PACKET_NO"].ToString()).Append("</td><td>").Append(dtdetail.Rows[j]["CTS"].ToString());
                                sbImages.Append("</td><td>").Append(dtdetail.Rows[j]["CERTI_LINK"].ToString()).Append("</td></td>");
                            }
                        }
                        sbImages.Append("</table></div><br/>");
                        // sDynamicImagesHtml is still empty in this branch, so the body is the
                        // table plus a line break and the footer.
                        sDynamicImagesHtml = sDynamicImagesHtml + sbImages + "<br/>" + Footer;
                        dtCts = null; dtdetail = null; 

                        Label = null;
                        // Attachment is still empty here, since this branch adds no files.
                        // SendEmail reports failure with the string "fail", which is passed back
                        // unchanged.
                        if (fsssql.SendEmail(dtUserMail, EmailID, string.Empty, string.Empty, Subject, sDynamicImagesHtml, "USER", Attachment) == "fail")
                        {
                            return "fail";
                        }
                        return "Send";

                    }
                    else if (Folder == "EmailAll" && ImgAttch_Policy == "LINK")
                    {
                        string[] Label = sId.Split(',');
                        DataTable dtdetail = fsssql.GetData("SELECT PACKET_NO,CERTI_LINK,CTS FROM STOCK WHERE PACKET_NO IN('" + sId.Replace(",", "','") + "')");
                        DataTable dtCts = fsssql.GetData("SELECT CTS FROM STOCK WHERE PACKET_NO IN('" + sId.Replace(",", "','") + "')");
                        string ImageLink = "";
                        sbImages.Append("<div style='float:left'><b>Image Link(s) Details are as below.</b><br /><br/></div><div style = 'overflow : auto; width:800px;float:left'>" + "<table frame='border' rules='all' style='border:solid 1px #777;width: 100%;text-align: center;white-space:nowrap;'><tr><th>Packet No</th>" + "<th>Cts</th>" + "<th>Image Link</th>" + "<th>Certi Link </th>" + "</tr>");
                        if (dtdetail != null)
                        {
                            for (int j = 0; j < Label.Length && j < dtdetail.Rows.Count && j < dtCts.Rows.Count; j++)
                            {
                                ImageLink = objHttp.Request.Url.Host + "/DiamondView.aspx?pid=" + dtdetail.Rows[j]["PACKET_NO"];
                                sbImages.Append("<tr><td>").Append(dtdetail.Rows[j]["PACKET_NO"].ToString()).Append("</td><td>").Append(dtdetail.Rows[j]["CTS"].ToString());
                                // The certificate link is written as an anchor whose href and text
                                // are both the stored CERTI_LINK value.
                                sbImages.Append("</td><td><a href='" + ImageLink).Append("'>").Append(ImageLink).Append("</a></td><td><a href='" + dtdetail.Rows[j]["CERTI_LINK"].ToString());
                                sbImages.Append("'>").Append(dtdetail.Rows[j]["CERTI_LINK"].ToString()).Append("</a></td></tr>");
                            }
                        }
                        sbImages.Append("</table></div>");
                        // A greeting to the contact name, followed by the link table, forms the
                        // LINK user mail body.
                        sDynamicImagesHtml = "<div style='width: 800px; float: left;'>" + "<table width='790px' style='height: 100px;border-collapse: collapse;'>" +
                                  Environment.NewLine + "<tr><td colspan='2'><b>Dear " + dtUserDetail.Rows[0]["CONTACT_NAME"].ToString() + ",</b></td></tr>" +
                                  Environment.NewLine + "<tr><td align='center' colspan='2'>" +
                                  Environment.NewLine + "<b>Please find attached image(s) of your selection from rallerex inventory.<br /></b>" +
                                  Environment.NewLine + "</td></tr></table></div></br>";
                        sDynamicImagesHtml += sbImages;
                        ExDataSource = new DataTable();
                        ExlColumn = new DataTable();
                        dtExcelColumn = ExlColumn;
                        // The same double-quoted filter as the PICS branch, with a further
                        // condition that Status equals 'A'.
                        Users = fsssql.GetDataset("SP_GET_WEB_STOCK ''," + HttpContext.Current.Session["USER_ID"].ToString() + ",0,'',' and Status=''A'' and Packet_No In(''" + sId.Replace(",", "'',''") + "'')'");
                        if (Users != null)
                        {
                            ExDataSource = Users.Tables[0];
                            dtLocationStock = ExDataSource;
                            DataTable ColumnList = Users.Tables[1];
                            ExlColumn.Columns.Add("COLUMN_NAME", typeof(string));
                            ExlColumn.Columns.Add("CAPTION", typeof(string));
                            // Column names and captions are filtered here exactly as in the PICS
                            // branch, so both branches produce the same column map.
                            string[] strColNm = ColumnList.Rows[0]["COLUMN_LIST"].ToString().Split(',');
                            string[] strCap = ColumnList.Rows[0]["CAPTION"].ToString().Split(',');

                            strColNm = (strColNm).Where(s => s != "MEMO_SALESMAN").ToArray();
                            strColNm = (strColNm).Where(s => s != "LAB_LINK").ToArray();
                            strColNm = (strColNm).Where(s => s != "MAX_QUOTE_LIMIT").ToArray();
                            strColNm = (strColNm).Where(s => s != "CANADA_LOGO").ToArray();
                            strColNm = (strColNm).Where(s => s != "FINAL_DISC_PER" && s != "FINAL_NET_VALUE").ToArray();
                            strCap = (strCap).Where(s => s != "Memo Salesman").ToArray();
                            strCap = (strCap).Where(s => s != "LAB_LINK").ToArray();
                            strCap = (strCap).Where(s => s != "Max Quote Limit").ToArray();
                            strCap = (strCap).Where(s => s != "Canada Logo").ToArray();
                            foreach (string items in strCap)
                            {
                                if (items.IndexOf("Final Disc") != -1)
                                {
                                    string finaldata = "Final Disc(" + items.Split('(')[1].ToString();
                                    strCap = (strCap).Where(s => s != finaldata && s != "Final Value").ToArray(); break;
                                }
                            }
                            for (int i = 0; i <= strColNm.Length - 1; i++)
                            {
                                DataRow dr = ExlColumn.NewRow();
                                dr["COLUMN_NAME"] = strColNm[i].ToString();
                                dr["CAPTION"] = strCap[i].ToString();
                                ExlColumn.Rows.Add(dr);
                            }
                        }
                        // dtExcelColumn is the same table as ExlColumn, so this check matches the
                        // one in the PICS branch.
                        if (dtExcelColumn != null && System.Web.HttpContext.Current.Session["USER_ID"] != null && System.Web.HttpContext.Current.Session["VISITOR"] == null)
                        {
                            ExlFilename = EX.GenerateWebExcel(location, ExDataSource, dtExcelColumn, id, "", "", "");
                            if (ExlFilename != string.Empty)
                            {
                                Attachment += HttpContext.Current.Server.MapPath("~/Stock") + "\\" + ExlFilename + ",";
                            }
                        }
                        dtCts = null;
                        dtdetail = null;
                        ImageLink = null;
                        Label = null;
                    }
                    //Email With Link End
                    SmtpClient mailClient = new SmtpClient();
                    // One SmtpClient is set up from row 0 of dtUserMail and reused for every send
                    // below, including the notifications sent after dtUserMail is reloaded.
                    mailClient.Host = dtUserMail.Rows[0]["SMTP_HOST_NAME"].ToString();
                    // USE_SSL must parse as a 16-bit integer, and only the value 1 turns SSL on.
                    bool Use_SSL = Convert.ToInt16(dtUserMail.Rows[0]["USE_SSL"].ToString()) == 1 ? true : false;
                    mailClient.Port = Convert.ToInt16(dtUserMail.Rows[0]["SMTP_PORT"].ToString());
                    mailClient.EnableSsl = Use_SSL;
                    mailClient.Credentials = new NetworkCredential(dtUserMail.Rows[0]["SENDER_ID"].ToString(), dtUserMail.Rows[0]["PASSWORD"].ToString());
                    // The timeout is in milliseconds, so each send is allowed 200 seconds.
                    mailClient.Timeout = 200000;

                    // Mail goes out only when some file was collected or the policy is LINK. For
                    // example, DNA with PICS where no stone has any image falls through and
                    // returns "NO_RECORD" without sending.
                    if (Attachment != string.Empty || ImgAttch_Policy == "LINK")
                    {
                        if (Attachment != string.Empty)
                        {
                            // Removes the single trailing separator, so "a.jpg,b.jpg," becomes
                            // "a.jpg,b.jpg".
                            Attachment = Attachment.Substring(0, Attachment.Length - 1);
                        }
                        if (ImgAttch_Policy == "LINK")
                        {
                            // The LINK user mail uses sDynamicImagesHtml plus spacing and the
                            // footer. If the send fails on the IsFFD host, the renamed image
                            // copies are removed and Attachment is cleared, so the notifications
                            // that follow carry no attachment.
                            if (fsssql.SendEmail(mailClient, dtUserMail, EmailID, string.Empty, string.Empty, Subject, sDynamicImagesHtml + "<br/><br/><br/><br/><br/>" + Footer, "USER", Attachment) == "fail" && IsFFD)
                            {
                                Attachment = null;
                                fsssql.RemoveSendEmailImage(dtStock); 
                            }
                        }
                        else if (fsssql.SendEmail(mailClient, dtUserMail, EmailID, string.Empty, string.Empty, Subject, Msg + "<br/><br/>" + Footer, "USER", Attachment) == "fail" && IsFFD)
                        {
                            fsssql.RemoveSendEmailImage(dtStock);
                        }
                        // The notification body is the user's contact details followed by a copy
                        // of the same packet or link table that the user received.
                        StringBuilder sboverallImage = new StringBuilder();
                        sboverallImage.Append(sbImages);
                        string strImage = "<div style='width: 800px'> " + Environment.NewLine;
                        // Every detail comes from row 0 of dtUserDetail. The transaction time is
                        // the server's current time formatted as "dd-MM-yyyy HH:mm:ss tt".
                        strImage += "<table align = 'left' style='width: 790px; font-family: Verdana; font-size: 12px; float: left;border-collapse: collapse;'>" +
                                  Environment.NewLine + "<tr><td>Dear Administrator,<br/><br/></td></tr>" +
                                  Environment.NewLine + "<tr><td><b>" + dtUserDetail.Rows[0]["CONTACT_NAME"].ToString() + " has downloaded images of rallerex inventory.</b> <br/><br/></td></tr>" +
                                  Environment.NewLine + "<tr><td><b>His/Her details are as below.</b><br/><br/></td></tr>" +
                                  Environment.NewLine + "<tr><td><b>Address : " + dtUserDetail.Rows[0]["ADDRESS_1"].ToString() + "," + dtUserDetail.Rows[0]["ADDRESS_2"].ToString() + "," + dtUserDetail.Rows[0]["ADDRESS_3"].ToString() + "</b> <br/></td></tr>" +
                                  Environment.NewLine + "<tr><td><b>City : " + dtUserDetail.Rows[0]["CITY"].ToString() + "</b> <br/></td></tr>" +
                                  Environment.NewLine + "<tr><td><b>State : " + dtUserDetail.Rows[0]["STATE"].ToString() + "</b> <br/></td></tr>" +
                                  Environment.NewLine + "<tr><td><b>Country : " + dtUserDetail.Rows[0]["COUNTRY"].ToString() + "</b> <br/></td></tr>" +
                                  Environment.NewLine + "<tr><td><b>Pincode : " + dtUserDetail.Rows[0]["PIN_CODE"].ToString() + "</b> <br/></td></tr>" +
                                  Environment.NewLine + "<tr><td><b>Phone No : " + dtUserDetail.Rows[0]["PHONE_NO_1"].ToString() + "</b> <br/></td></tr>" +
                                  Environment.NewLine + "<tr><td><b>Mobile No : " + dtUserDetail.Rows[0]["MOBILE_NO"].ToString() + "</b> <br/></td></tr>" +
                                  Environment.NewLine + "<tr><td><b>Email ID : " + dtUserDetail.Rows[0]["EMAIL_ID"].ToString() + "</b> <br/></td></tr>" +
                                  Environment.NewLine + "<tr><td><b>Company Name : " + dtUserDetail.Rows[0]["COMPANY_NAME"].ToString() + "</b> <br/></td></tr>" +
                                  Environment.NewLine + "<tr><td>Transaction Date : " + DateTime.Now.ToString("dd-MM-yyyy HH:mm:ss tt") + " <br/></td></tr>" +
                                  Environment.NewLine + "<tr><td></td></tr>" +
                                  Environment.NewLine + "<tr><td><b>Please find attachment downloaded by " + dtUserDetail.Rows[0]["CONTACT_NAME"].ToString() + " from Rallerex Inventory.</b></td></tr></table>" + Environment.NewLine + "</div>";

                        strImage += sboverallImage;
                        User_MasEntity obj = new User_MasEntity();
                        // The single-location notification goes to SAELSMAN_EMAIL from
                        // GetUserAndSalesmanEmail, or to an empty recipient when no such address
                        // exists.
                        DataTable dtEmail = obj.GetUserAndSalesmanEmail(HttpContext.Current.Session["USER_ID"].ToString());
                        string userEmail = "";
                        if (dtEmail != null && dtEmail.Rows.Count > 0 && dtEmail.Rows[0]["SAELSMAN_EMAIL"].ToString().Length > 0)
                        {
                            userEmail = dtEmail.Rows[0]["SAELSMAN_EMAIL"].ToString();
                        }
                        // Reloads the shared configuration rows for the notifications. The
                        // SmtpClient is not set up again, so its host, port and credentials stay
                        // those read before the user mail.
                        dtUserMail = UserEmail.GetEmailData("Excel Download");
                        // Notifications are sent whatever the user mail returned, apart from the
                        // cleared Attachment after a failed LINK send on the IsFFD host. One
                        // location gets a single notification with the full attachment list.
                        if (multiLocation == 0)
                        {
                            fsssql.SendEmail(mailClient, dtUserMail, userEmail, string.Empty, string.Empty, "Rallerex Diamond Inventory", strImage + "<br/><br/><br/><br/><br/>" + Footer, "ADMIN", Attachment);
                        }
                        else
                        {
                            // With several locations, each location gets its own notification,
                            // sent to that location's configuration rows.
                            for (int b = 0; b < locationdt.Rows.Count; b++)
                            {
                                // Filters the configuration rows by the stone location, so those
                                // rows need a LOCATION column. The value is placed inside single
                                // quotes in the filter expression.
                                dtUserMail.DefaultView.RowFilter = "LOCATION='" + locationdt.Rows[b]["LOCATION"].ToString() + "'";
                                // Collects only this location's non-empty image path strings and
                                // joins them with commas for the attachment argument.
                                string[] KeyImage = KeyImagepath.FindAll(a => a.Key == locationdt.Rows[b]["LOCATION"].ToString() && a.Value != "").Select(a => a.Value).ToArray();
                                string ImagePath = string.Join(",", KeyImage);
                                // ToTable copies the filtered rows. A location with no matching
                                // configuration row gets no notification.
                                DataTable dtLocSendingBroker = dtUserMail.DefaultView.ToTable();
                                if (dtLocSendingBroker != null && dtLocSendingBroker.Rows.Count > 0)
                                {
                                    // DNA with PICS: each location receives only its own stones'
                                    // images.
                                    if (Folder == "DNA" && ImgAttch_Policy == "PICS")
                                    {
                                        fsssql.SendEmail(mailClient, dtLocSendingBroker, string.Empty, string.Empty, string.Empty, "Rallerex Diamond Inventory", strImage + "<br/><br/><br/><br/><br/>" + Footer, "ADMIN", ImagePath);
                                    }
                                    else if (Folder == "EmailAll" && ImgAttch_Policy == "PICS")
                                    {
                                        // EmailAll with PICS: an Excel sheet is generated again
                                        // from only this location's stock rows, passing a null id,
                                        // and it overwrites Attachment. It is then sent together
                                        // with the location's images.
                                        dtLocationStock.DefaultView.RowFilter = "LOCATION='" + locationdt.Rows[b]["LOCATION"].ToString() + "'";
                                        dtUser = dtLocationStock.DefaultView.ToTable();
                                        Attachment = EX.GenerateWebExcel(location, dtUser, dtExcelColumn, null, "", "", "");
                                        if (Attachment != string.Empty)
                                        {
                                            Attachment = HttpContext.Current.Server.MapPath("~/Stock") + "\\" + Attachment;
                                        }
                                        fsssql.SendEmail(mailClient, dtLocSendingBroker, string.Empty, string.Empty, string.Empty, "Rallerex Diamond Inventory", strImage + "<br/><br/>" + Footer, "ADMIN", ImagePath + "," + Attachment);
                                    }
                                    else if (Folder == "DNA" && ImgAttch_Policy == "LINK")
                                    {
                                        // DNA with LINK: the notification carries the link table
                                        // only, with no attachment.
                                        fsssql.SendEmail(mailClient, dtLocSendingBroker, string.Empty, string.Empty, string.Empty, "Rallerex Diamond Inventory", strImage + "<br/><br/>" + Footer, "ADMIN", string.Empty);
                                    }
                                    else if (Folder == "EmailAll" && ImgAttch_Policy == "LINK")
                                    {
                                        // EmailAll with LINK: the location's own Excel sheet is
                                        // the only attachment.
                                        dtLocationStock.DefaultView.RowFilter = "LOCATION='" + locationdt.Rows[b]["LOCATION"].ToString() + "'";
                                        dtUser = dtLocationStock.DefaultView.ToTable();
                                        Attachment = EX.GenerateWebExcel(location, dtUser, dtExcelColumn, null, "", "", "");
                                        if (Attachment != string.Empty)
                                        {
                                            Attachment = HttpContext.Current.Server.MapPath("~/Stock") + "\\" + Attachment;
                                        }
                                        fsssql.SendEmail(mailClient, dtLocSendingBroker, string.Empty, string.Empty, string.Empty, "Rallerex Diamond Inventory", strImage + "<br/><br/>" + Footer, "ADMIN", Attachment);
                                    }
                                }
                                dtLocSendingBroker = null; KeyImage = null; ImagePath = null; 

                            }
                            locationdt = null;
                        }
                        // On the IsFFD host, the renamed image copies are removed after all sends
                        // are done.
                        if (IsFFD)
                        {
                            fsssql.RemoveSendEmailImage(dtStock); 
                        }
                        return "Send";
                    }
                    // Reached when nothing was collected to attach and the policy is not LINK; no
                    // mail is sent.
                    return "NO_RECORD";
                }
                // Reached when no selected packet matched any STOCK row.
                return "";
            }
            catch (Exception ex)
            {
                // Failures come back as text, the inner exception when one exists, so callers must
                // tell error text apart from the status strings.
                return ex.InnerException != null ? ex.InnerException.ToString() : ex.ToString();
            }
            finally
            {
                // The return value is already fixed before this block runs, so clearing these
                // locals does not change what the caller receives.
                fsssql = null;
                CommonCls = null;
                dtUserMail = null;
                dt = null;
                UserEmail = null;
                objHttp = null;
                EX = null;
                Attachment = null;
                sId = null;
                sExlAttachment = null;
                sDynamicImagesHtml = null;
                sbImages = null;
                dtUserDetail = null;
                userData = null;
                id = null;
                EmailID = null;
                Subject = null;
                Msg = null;
                Folder = null;
                Websitename = null;
                dt = null;
                ExlColumn = null;
                ExDataSource = null;
                dtExcelColumn = null;
                dtLocationStock = null;
            }
        }
    }
}
