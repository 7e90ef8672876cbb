/*
 * Builds the media part of a stock-selection email from DataTable rows: HTML fragments appended to
 * a shared StringBuilder, and comma-terminated lists of local attachment paths. Before a file's
 * path is listed, objMainDB fetches the file into a site folder: images only when absent,
 * certificates and videos on every call. Each method catches any exception and returns a failure
 * marker instead: "Fail" or "FAIL" strings, or a builder cleared down to "FAIL". EmailPic also
 * sets the static LocationImage from EmailList.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.IO;
using System.Text;

namespace MainWebsite.Page_Class
{
    public partial class EmailUtility
    {

        /// <summary>
        /// Appends one intro sentence chosen by exact 0/1 flag matches; any combination not listed
        /// reaches the final else, including all three flags 1, all three 0, or a flag such as 2.
        /// For example, SendCert=1, SendPic=1, SendVideo=1 gets the excelsheet wording. The same
        /// builder instance is returned, so callers can chain or ignore the result.
        /// </summary>
        public static StringBuilder SetMailContent(int SendStock, int SendCert, int SendPic, int SendVideo, int stonecount, StringBuilder MailContent)  // MAIL MESSAGE FORMAT
        {
            if (SendCert == 0 && SendPic == 1 && SendVideo == 0)
            {
                MailContent.Append("<br />Please find attached image(s) of your selection from Rallerex Inventory.<br />");
            }
            else if (SendCert == 1 && SendPic == 0 && SendVideo == 0)
            {
                // Up to 15 stones the wording speaks of links, and above that of attached
                // certificates; 15 itself takes the link wording.
                if (stonecount <= 15)
                {
                    MailContent.Append("<br />Please find attached the certificate(s) link(s) of your selection from rallerex inventory are as below.<br />");
                }
                else
                {
                    MailContent.Append("<br />Please find attached the certificate(s) of your selection from rallerex inventory are as below.<br />");
                }

            }
            else if (SendCert == 0 && SendPic == 0 && SendVideo == 1)
            {
                MailContent.Append("<br />Please find attached the video(s) of your selection from rallerex inventory.<br />");
            }
            else if (SendCert == 1 && SendPic == 1 && SendVideo == 0)
            {
                MailContent.Append("<br />Please find attached certificate(s),image(s) of your selection from Rallerex Inventory.<br />");
            }
            else if (SendCert == 1 && SendPic == 0 && SendVideo == 1)
            {
                MailContent.Append("<br />Please find attached certificate(s),video(s) of your selection from Rallerex Inventory.<br />");
            }
            else if (SendCert == 0 && SendPic == 1 && SendVideo == 1)
            {
                MailContent.Append("<br />Please find attached image(s),video(s) of your selection from Rallerex Inventory.<br />");
            }
            else
            {
                MailContent.Append("<br />Please find attached excelsheet,image(s) and certificate link(s) of your selection from rallerex inventory.<br />");
            }

            return MailContent;
        }
        /// <summary>
        /// Appends to the incoming File_Name one full path per image, each followed by a comma, so
        /// a non-empty result ends in a comma. A cell holding DBNull converts to an empty string,
        /// so that image is skipped; a null DESCRIPTION gives names such as Real_R1_.jpg. Any
        /// exception, such as a missing column, discards everything gathered so far, including the
        /// incoming File_Name, and returns "Fail" in mixed case, unlike the "FAIL" of the other
        /// methods.
        /// </summary>
        public static string EmailPic(DataTable objDt, string File_Name, string MailType)  //  PIC TABLE     DIRECTORY LOCATION
        {
            try
            {

                string strExt = ".jpg";
                if (objDt != null)
                {
                    for (int var = 0; var < objDt.Rows.Count; var++)
                    {
                        // strDesc keeps every file name per row and description apart, so
                        // REAL_IMAGE "R1" with DESCRIPTION "X" becomes Real_R1_X.jpg under
                        // ~/RealImages.
                        string strDesc = "_" + objDt.Rows[var]["DESCRIPTION"].ToString();
                        if (objDt.Rows[var]["REAL_IMAGE"].ToString() != string.Empty)
                        {
                            // The existence check makes the folder act as a cache: a file already
                            // on disk is listed again without a new download.
                            if (!File.Exists(HttpContext.Current.Server.MapPath("~/RealImages") + "\\Real_" + objDt.Rows[var]["REAL_IMAGE"].ToString() + strDesc + strExt))
                            {
                                objMainDB.AllImagesDownload("RealImages/" + objDt.Rows[var]["REAL_IMAGE"].ToString() + ".jpg", "RealImages/Real_" + objDt.Rows[var]["REAL_IMAGE"].ToString() + strDesc + ".jpg");
                            }
                            File_Name += HttpContext.Current.Server.MapPath("~/RealImages") + "\\Real_" + objDt.Rows[var]["REAL_IMAGE"].ToString() + strDesc + strExt + ",";
                        }
                        // The plotting, heart, arrow and scope images are added only when MailType
                        // is exactly "emailpic", compared case-sensitively; other types get just
                        // the real image.
                        if (MailType == "emailpic")
                        {
                            if (objDt.Rows[var]["PLOTTING_IMAGE"].ToString() != string.Empty)
                            {
                                // Plotting images are .gif, unlike the .jpg of the other image
                                // kinds, so this check and the listed path both use ".gif" instead
                                // of strExt.
                                if (!File.Exists(HttpContext.Current.Server.MapPath("~/PlottingImages") + "\\Plotting_" + objDt.Rows[var]["PLOTTING_IMAGE"].ToString() + strDesc + ".gif"))
                                {
                                    objMainDB.AllImagesDownload("PlottingImages/" + objDt.Rows[var]["PLOTTING_IMAGE"].ToString() + ".gif", "PlottingImages/Plotting_" + objDt.Rows[var]["PLOTTING_IMAGE"].ToString() + strDesc + ".gif");
                                }
                                File_Name += HttpContext.Current.Server.MapPath("~/PlottingImages") + "\\Plotting_" + objDt.Rows[var]["PLOTTING_IMAGE"].ToString() + strDesc + ".gif,";
                            }
                            if (objDt.Rows[var]["HEART_IMAGE"].ToString() != string.Empty)
                            {
                                if (!File.Exists(HttpContext.Current.Server.MapPath("~/HeartImages") + "\\Heart_" + objDt.Rows[var]["HEART_IMAGE"].ToString() + strDesc + strExt))
                                {
                                    objMainDB.AllImagesDownload("HeartImages/" + objDt.Rows[var]["HEART_IMAGE"].ToString() + ".jpg", "HeartImages/Heart_" + objDt.Rows[var]["HEART_IMAGE"].ToString() + strDesc + ".jpg");
                                }
                                File_Name += HttpContext.Current.Server.MapPath("~/HeartImages") + "\\Heart_" + objDt.Rows[var]["HEART_IMAGE"].ToString() + strDesc + strExt + ",";
                            }
                            if (objDt.Rows[var]["ARROW_IMAGE"].ToString() != string.Empty)
                            {
                                if (!File.Exists(HttpContext.Current.Server.MapPath("~/ArrowImages") + "\\Arrow_" + objDt.Rows[var]["ARROW_IMAGE"].ToString() + strDesc + strExt))
                                {
                                    objMainDB.AllImagesDownload("ArrowImages/" + objDt.Rows[var]["ARROW_IMAGE"].ToString() + ".jpg", "ArrowImages/Arrow_" + objDt.Rows[var]["ARROW_IMAGE"].ToString() + strDesc + ".jpg");
                                }
                                File_Name += HttpContext.Current.Server.MapPath("~/ArrowImages") + "\\Arrow_" + objDt.Rows[var]["ARROW_IMAGE"].ToString() + strDesc + strExt + ",";
                            }
                            if (objDt.Rows[var]["ASST_SCOPE_IMAGE"].ToString() != string.Empty)
                            {
                                if (!File.Exists(HttpContext.Current.Server.MapPath("~/AssetScopeImages") + "\\AssetScope_" + objDt.Rows[var]["ASST_SCOPE_IMAGE"].ToString() + strDesc + strExt))
                                {
                                    objMainDB.AllImagesDownload("AssetScopeImages/" + objDt.Rows[var]["ASST_SCOPE_IMAGE"].ToString() + ".jpg", "AssetScopeImages/AssetScope_" + objDt.Rows[var]["ASST_SCOPE_IMAGE"].ToString() + strDesc + ".jpg");
                                }
                                File_Name += HttpContext.Current.Server.MapPath("~/AssetScopeImages") + "\\AssetScope_" + objDt.Rows[var]["ASST_SCOPE_IMAGE"].ToString() + strDesc + strExt + ",";
                            }
                        }
                    }
                }
                LocationImage = EmailList.ToArray();
                return File_Name;
            }
            catch
            {
                return "Fail";
            }
        }
        /// <summary>
        /// Writes a table with one row per stock row: packet number, carat, certificate link and,
        /// for "emailall", a video URL built from VIDEO_PATH. The leading "&lt;/div&gt;" closes a
        /// div that the content already in the builder is expected to hold open. Cell values are
        /// appended as they stand in the table.
        /// </summary>
        public static StringBuilder EmailCert(DataTable objDt, StringBuilder MailContent, string EmailType)  // CERTI TABLE
        {
            try
            {
                MailContent.Append("<br /></div><div style ='overflow : auto;width:800px;float:left;font-family:Verdana, Geneva, Tahoma, sans-serif;'>"
                        + "<table frame='border' rules='all' style='border:solid 1px #777;width: 100%;text-align: center;white-space:nowrap;'>"
                        + "<tr><th>Packet No</th><th>CTS</th><th>Certi Link</th>");
                // The header and each row test the same EmailType condition, which keeps the
                // column count of header and body in step.
                if (EmailType == "emailall")
                {
                    MailContent.Append("<th>Video Link</th>");
                }
                MailContent.Append("</tr>");

                if (objDt != null)
                {
                    for (int var = 0; var < objDt.Rows.Count && var < objDt.Rows.Count; var++)
                    {
                        MailContent.Append("<tr><td>").Append(objDt.Rows[var]["PACKET_NO"].ToString()).Append("</td><td>").Append(objDt.Rows[var]["CTS"].ToString());
                        MailContent.Append("</td><td>").Append(objDt.Rows[var]["CERTI_LINK"].ToString()).Append("</td>");
                        if (EmailType == "emailall")
                        {
                            MailContent.Append("<td>http://media.example/MOV/").Append(objDt.Rows[var]["VIDEO_PATH"].ToString()).Append(".mp4</td>");
                        }
                        MailContent.Append("</tr>");
                    }
                }
                return MailContent.Append("</table>");
            }
            catch
            {
                // Clearing removes everything in the builder, including text added before this
                // call such as the SetMailContent intro, so on failure the caller gets only
                // "FAIL".
                MailContent.Clear();
                return MailContent.Append("FAIL");
            }
        }
        /// <summary>
        /// Returns a comma-terminated list of certificate PDF paths under ~/Certificates, or ""
        /// when the table is null or no row has a link. No existence check is made, so each listed
        /// certificate is downloaded again on every call.
        /// </summary>
        public static string EmailCertificateAttachment(DataTable objDtStock)
        {
            try
            {
                string strAttachment = "";

                if (objDtStock != null)
                {
                    for (int var = 0; var < objDtStock.Rows.Count; var++)
                    {
                        // strDesc already starts with "_", so names get a double underscore:
                        // DESCRIPTION "X" gives Quatalor_Certi__X.pdf.
                        string strDesc = "_" + objDtStock.Rows[var]["DESCRIPTION"].ToString();
                        // The first test holds for any string, so rows are filtered by the second
                        // test alone: an empty or DBNull CERTI_LINK adds nothing.
                        if ((objDtStock.Rows[var]["CERTI_LINK"].ToString().Length >= 0) && (objDtStock.Rows[var]["CERTI_LINK"].ToString() != string.Empty))
                        {
                            // The download target is relative, while the listed path is resolved
                            // with MapPath; both name the same Certificates folder and file.
                            objMainDB.CertificateDownload(objDtStock.Rows[var]["CERTI_LINK"].ToString(), "Certificates/Quatalor_Certi_" + strDesc + ".pdf");
                            strAttachment += HttpContext.Current.Server.MapPath("~/Certificates") + "\\Quatalor_Certi_" + strDesc + ".pdf,";
                        }
                    }
                }
                return strAttachment;
            }
            catch
            {
                return "FAIL";
            }
        }
        /// <summary>
        /// Same shape as EmailCertificateAttachment, for videos: rows with a non-empty VIDEO_PATH
        /// are fetched from the Mov folder into ~/VideoFile on every call, and their full paths are
        /// returned comma-terminated. A null table gives "", and any exception gives "FAIL".
        /// </summary>
        public static string EmailVideoAttachment(DataTable objDtStock)
        {
            try
            {
                string strAttachment = "";

                if (objDtStock != null)
                {
                    for (int var = 0; var < objDtStock.Rows.Count; var++)
                    {
                        string strDesc = "_" + objDtStock.Rows[var]["DESCRIPTION"].ToString();
                        if ((objDtStock.Rows[var]["VIDEO_PATH"].ToString().Length >= 0) && (objDtStock.Rows[var]["VIDEO_PATH"].ToString() != string.Empty))
                        {
                            // The name holds both the video path and the description. VIDEO_PATH
                            // "V1" with DESCRIPTION "X" gives Quatalor_Video_V1__X.MP4.
                            objMainDB.AllImagesDownload("Mov/" + objDtStock.Rows[var]["VIDEO_PATH"].ToString() + ".MP4", ("VideoFile/Quatalor_Video_" + objDtStock.Rows[var]["VIDEO_PATH"].ToString() + "_" + strDesc) + ".MP4");
                            // This path must be built exactly as the download target in the line
                            // above, or the listed attachment would not match the downloaded file.
                            strAttachment = strAttachment + HttpContext.Current.Server.MapPath("~/VideoFile") + "\\Quatalor_Video_" + objDtStock.Rows[var]["VIDEO_PATH"].ToString() + "_" + strDesc + ".MP4,";
                        }
                    }
                }
                return strAttachment;
            }
            catch
            {
                return "FAIL";
            }
        }

        /// <summary>
        /// Writes a three-column table of packet number, carat and video URL, opening a div in the
        /// same way EmailCert does. A row with an empty VIDEO_PATH, DBNull included, shows a fixed
        /// "not available" sentence instead of a link.
        /// </summary>
        public static StringBuilder EmailVideoLink(DataTable objDt, StringBuilder MailContent)
        {
            try
            {
                MailContent.Append("<br /></div><div style ='overflow : auto;width:800px;float:left;font-family:Verdana, Geneva, Tahoma, sans-serif;'>"
                                + "<table frame='border' rules='all' style='border:solid 1px #777;width: 100%;text-align: center;white-space:nowrap;'>"
                                + "<tr><th>Packet No</th><th>CTS</th><th>Video Link</th></tr>");

                if (objDt != null)
                {
                    for (int var = 0; var < objDt.Rows.Count && var < objDt.Rows.Count; var++)
                    {
                        MailContent.Append("<tr><td>").Append(objDt.Rows[var]["PACKET_NO"].ToString()).Append("</td><td>").Append(objDt.Rows[var]["CTS"].ToString());
                        // The URL is built from VIDEO_PATH with a lower-case ".mp4" ending, unlike
                        // the ".MP4" used for the attachment file names.
                        MailContent.Append("</td><td>").Append(objDt.Rows[var]["VIDEO_PATH"].ToString() == "" ? "Video not avaliable for this stone." : "http://media.example/MOV/" + objDt.Rows[var]["VIDEO_PATH"].ToString() + ".mp4").Append("</td></tr>");
                    }
                }
                return MailContent.Append("</table>");
            }
            catch
            {
                // As in EmailCert, any exception wipes all earlier content in the shared builder
                // as well, leaving only "FAIL".
                MailContent.Clear();
                return MailContent.Append("FAIL");
            }
        }
    }
}
