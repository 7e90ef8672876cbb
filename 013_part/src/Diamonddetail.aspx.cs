/*
 * Builds the detail page for one stone named by the "pid" query value. Page_Load reads the media
 * base URL into DownLink, calls myFunction to fill the page, then writes a view log. myFunction
 * loads the STOCK row and the similar-stone list, fills the labels and the carousel HTML, and
 * points the image, certificate and 360 viewer elements at remote files, using RemoteFileExists to
 * send HEAD requests for them. The downloadvideos page method copies a stone's MP4 into the
 * Download folder and returns its name stem, and DownLoadFileFromServer sends a file as an
 * attachment and empties that folder if sending fails.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Text;
using System.Data.SqlClient;
using System.IO;
using System.Configuration;
using MainWebsite;
using MainWebsite.Entity;
using System.Web;
using System.Net;
using System.Data;

public partial class diamonddetail : System.Web.UI.Page
{

    /// <summary>
    /// Shared database helper: Page_Load uses it for DnaLink and myFunction uses it for both
    /// queries. downloadvideo makes its own helper instead.
    /// </summary>
    private PribevioSqlDB objDB = new PribevioSqlDB();
    string strQue = string.Empty;
    string strQue1 = string.Empty;
    string GetShape = string.Empty;
    /// <summary>
    /// Base URL of the media host that every image, viewer and video path is appended to. It must
    /// be set before myFunction runs, because every remote path there begins with it.
    /// </summary>
    string DownLink = string.Empty;
    string packetid = string.Empty;

    #region Page Load
    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs only on the first request, so a postback neither reloads the stone nor logs another
        // view.
        if (!IsPostBack)
        { 
            // Must come before myFunction: otherwise DownLink is still empty and every image
            // source and RemoteFileExists probe gets a relative path.
            DownLink = objDB.DnaLink();
            if (Request.QueryString["pid"] != null)
            {
                packetid = Convert.ToString(Request.QueryString["pid"]);
                myFunction(Request.QueryString["pid"].ToString());

                UserLogInfo obj = new UserLogInfo();
                // A session with no USER_ID is logged under user 15, and one with no LOG_ID under
                // token "0".
                obj.USER_ID = Session["USER_ID"] != null ? Convert.ToInt64(HttpContext.Current.Session["USER_ID"]) : 15;
                obj.IS_MAIL = false;
                obj.LOG_DETAIL = Request.QueryString["pid"] != null ? " View DNA For Stone : " + Request.QueryString["pid"] : "View DNA For Stone";
                obj.REPORT_NO = Request.QueryString["pid"] != null ? Request.QueryString["pid"].ToString() : "";
                obj.ACTION_TYPE = "DiamondView";
                obj.TOKEN_NO =  Session["LOG_ID"] != null ? Session["LOG_ID"].ToString() : "0";
                // The log call comes after myFunction, so an exception while building the page
                // means no view is logged.
                obj.USER_LOG_INFO(obj);
            }
        }
    }
    #endregion

    #region Create Page
    /// <summary>
    /// Fills the page in two passes. The similar-stone carousel is always built, even when no stock
    /// row matches. Then the stone's own fields and media come from its STOCK row if there is one;
    /// if not, each media file is probed on the host under the raw packet id.
    /// </summary>
    protected void myFunction(string Packet_ID)
    {

        int maxlength = 100;
        // Doubles single quotes so the id stays inside the quoted SQL literal, e.g. O'K becomes
        // O''K.
        string safePacketId = Packet_ID.Replace("'", "''");
        // Percent-encodes the id for URL paths, e.g. "A B" becomes "A%20B"; all remote paths below
        // use this form and not the SQL form.
        string urlPacketId = Uri.EscapeDataString(Packet_ID);
        // SHAPE1 and TOOLTIP come from database functions, and CTS1 is the carat weight cast to
        // DECIMAL(8,2), so 1.234 becomes 1.23 for the summary line.
        strQue = "SELECT *,DBO.GET_CATEGORY('SHAPE',SHAPE) AS SHAPE1,DBO.GET_SHAPE_TOOLTIP('SHAPE',SHAPE) AS TOOLTIP,CONVERT(DECIMAL(8,2),CTS) AS CTS1,IMAGE_3D FROM STOCK WHERE PACKET_NO='" + safePacketId + "' ";

        DataTable dt = new DataTable();
        dt = objDB.GetData(strQue);
        // Runs the SIMILAR_STONE procedure with the id as its only argument. Each returned row
        // must have PACKET_NO and the grading columns read below.
        string query = "DBO.SIMILAR_STONE '" + safePacketId + "'";
        DataTable dtsimilarstone = new DataTable();
        dtsimilarstone = objDB.GetData(query);
        StringBuilder str = new StringBuilder();
        if (dtsimilarstone != null && dtsimilarstone.Rows.Count > 0)
        {
            // Each similar stone becomes one div: a link opening its view page in a new tab, its
            // thumbnail, a text line of shape, carat and grades, and DISC_PER on a second line.
            for (int i = 0; i < dtsimilarstone.Rows.Count; i++)
            {
                string packet = dtsimilarstone.Rows[i]["PACKET_NO"].ToString();
                string zoomReal = "http://media.example/Thumbnail/realimages/" + packet + ".JPG";
                string hrefvalue = "https://shop.example/DiamondView.aspx?pid=" + packet;

                str.Append("<div><a target='_blank' href=" + hrefvalue + ">");
                str.Append("<img alt='' src=" + zoomReal + " />");
                str.Append("<span class='thumbnail-text'>" + dtsimilarstone.Rows[i]["SHAPE"].ToString() + " "
                    + dtsimilarstone.Rows[i]["CTS"].ToString() + " " + dtsimilarstone.Rows[i]["COLOR"].ToString() + " "
                    + dtsimilarstone.Rows[i]["PURITY"].ToString() + " "
                    + dtsimilarstone.Rows[i]["CUT"].ToString() + " "
                    + dtsimilarstone.Rows[i]["POLISH"].ToString() + " "
                    + dtsimilarstone.Rows[i]["SYMM"].ToString() + " "
                    + dtsimilarstone.Rows[i]["FLS"].ToString() + "");
                str.Append("<br/>" + dtsimilarstone.Rows[i]["DISC_PER"].ToString());
                str.Append("</span></a></div>");
            }
            carouselv.InnerHtml = str.ToString();
        }
        else
        {
            // A null or empty result puts a single placeholder message in the carousel, so it is
            // never left with stale content.
            str.Append("<div style='color:black;padding-top:300px;font-weight:bold;'><span>No similar stone.</span></div>");
            carouselv.InnerHtml = str.ToString();
        }
        // Nothing else reads dt, so when it is null or has no rows every label keeps its markup
        // text and only the probed media below gets filled.
        if (dt != null && dt.Rows.Count > 0)
        {

            if (Convert.ToString(dt.Rows[0]["KEY_TO_SYMBOLS"]) != "")
            {
                // Cuts text longer than maxlength and shows the full value as a tooltip. Text of
                // 130 characters shows its first 100 plus "....". Text of exactly 100 characters
                // shows in full with no tooltip.
                lblkeyvalue.Text = Convert.ToString(dt.Rows[0]["KEY_TO_SYMBOLS"]).Length > maxlength ? Convert.ToString(dt.Rows[0]["KEY_TO_SYMBOLS"]).Substring(0, maxlength) + "...." : Convert.ToString(dt.Rows[0]["KEY_TO_SYMBOLS"]);
                if (Convert.ToString(dt.Rows[0]["KEY_TO_SYMBOLS"]).Length > maxlength)
                {
                    lblkeyvalue.ToolTip = Convert.ToString(dt.Rows[0]["KEY_TO_SYMBOLS"]);
                }
            }
            else
            {
                // An empty value shows "--" rather than a blank cell.
                lblkeyvalue.Text = "--";
            }
            if (Convert.ToString(dt.Rows[0]["REPORT_COMMENT"]) != "")
            {
                lblreportvalue.Text = Convert.ToString(dt.Rows[0]["REPORT_COMMENT"]).Length > maxlength ? Convert.ToString(dt.Rows[0]["REPORT_COMMENT"]).Substring(0, maxlength) + "...." : Convert.ToString(dt.Rows[0]["REPORT_COMMENT"]);
                if (Convert.ToString(dt.Rows[0]["REPORT_COMMENT"]).Length > maxlength)
                {
                    lblreportvalue.ToolTip = Convert.ToString(dt.Rows[0]["REPORT_COMMENT"]);
                }
            }
            else
            {
                lblreportvalue.Text = "--";
            }
            lblPacketNo.InnerHtml = Convert.ToString(dt.Rows[0]["PACKET_NO"]);
            lblReportNo.InnerHtml = Convert.ToString(dt.Rows[0]["REPORT_NO"]);
            lblLab.InnerHtml = Convert.ToString(dt.Rows[0]["LAB"]);
            lblRap.InnerHtml = Convert.ToString(dt.Rows[0]["RATE"]);
            lblCut.InnerHtml = Convert.ToString(dt.Rows[0]["CUT"]);
            lblShape.InnerHtml = Convert.ToString(dt.Rows[0]["SHAPE1"]);
            lblCarat.InnerHtml = Convert.ToString(dt.Rows[0]["CTS"]);
            lblPolish.InnerHtml = Convert.ToString(dt.Rows[0]["POLISH"]);
            lblSymm.InnerHtml = Convert.ToString(dt.Rows[0]["SYMM"]);
            lblColor.InnerHtml = Convert.ToString(dt.Rows[0]["COLOR"]);
            lblClarity.InnerHtml = Convert.ToString(dt.Rows[0]["PURITY"]);
            lblFlorescence.InnerHtml = Convert.ToString(dt.Rows[0]["FLS"]);
            lblCrownAngle.InnerHtml = Convert.ToString(dt.Rows[0]["CROWN_ANGLE"]);
            lblShade.InnerHtml = Convert.ToString(dt.Rows[0]["SHADE"]);
            lblTablePer.InnerHtml = Convert.ToString(dt.Rows[0]["TABLE_PER"]);
            lblCrownHeight.InnerHtml = Convert.ToString(dt.Rows[0]["CROWN_HEIGHT"]);
            lblPavAngle.InnerHtml = Convert.ToString(dt.Rows[0]["PAV_ANGLE"]);
            lblDepthper.InnerHtml = Convert.ToString(dt.Rows[0]["DEPTH_PER"]);
            lblLength.InnerHtml = Convert.ToString(dt.Rows[0]["LENGTH_1"]);
            lblPavHeight.InnerHtml = Convert.ToString(dt.Rows[0]["PAV_HEIGHT"]);
            lblWidth.InnerHtml = Convert.ToString(dt.Rows[0]["WIDTH"]);
            lblGirdle.InnerHtml = Convert.ToString(dt.Rows[0]["GIRDLE"]);
            lblDepth.InnerHtml = Convert.ToString(dt.Rows[0]["DEPTH"]);
            lblCulet.InnerHtml = Convert.ToString(dt.Rows[0]["CULET"]);
            lblCenterNatts.InnerHtml = Convert.ToString(dt.Rows[0]["CENTER_NATTS"]);
            lblCenterWhite.InnerHtml = Convert.ToString(dt.Rows[0]["CENTER_FEATHER"]);
            lblSideNatts.InnerHtml = Convert.ToString(dt.Rows[0]["SIDE_NATTS"]);
            lblSideWhite.InnerHtml = Convert.ToString(dt.Rows[0]["SIDE_FEATHER"]);
            lblTableOpen.InnerHtml = Convert.ToString(dt.Rows[0]["XTOP"]);
            lblPavillionOpen.InnerHtml = Convert.ToString(dt.Rows[0]["POP"]);
            lblCrownOpen.InnerHtml = Convert.ToString(dt.Rows[0]["COP"]);
            lblEyeClean.InnerHtml = Convert.ToString(dt.Rows[0]["EYE_CLEAN"]);
            lblLaserIns.InnerHtml = Convert.ToString(dt.Rows[0]["LASER_INSCRIPTION"]);
            lblBrilliancy.InnerHtml = Convert.ToString(dt.Rows[0]["BRILLIANCY"]);
            lblHeartandArrow.InnerHtml = Convert.ToString(dt.Rows[0]["HA"]);
            lblRatio.InnerHtml = Convert.ToString(dt.Rows[0]["AVG_DIA"]);
            // One-line summary in brackets using the shape tooltip and the rounded CTS1, unlike
            // the carat label above, which shows the raw CTS.
            lblMsg.Text = "[ " + dt.Rows[0]["TOOLTIP"].ToString() + " " + dt.Rows[0]["CTS1"].ToString() + " " + dt.Rows[0]["COLOR"].ToString() + " " + dt.Rows[0]["PURITY"].ToString() + " "
            + dt.Rows[0]["CUT"].ToString() + " " + dt.Rows[0]["POLISH"].ToString() + " " + dt.Rows[0]["SYMM"].ToString() + " "
            + dt.Rows[0]["FLS"].ToString() + " ]";

            // Each media column holds a file stem. The link opens ViewImage.aspx with a relative
            // path, while the thumbnail and zoom elements load the absolute DownLink URL. An empty
            // column leaves all three untouched.
            if (dt.Rows[0]["REAL_IMAGE"].ToString() != string.Empty)
            {
                aimgReal.HRef = "ViewImage.aspx?id=RealImages/" + dt.Rows[0]["REAL_IMAGE"].ToString() + ".jpg";
                imgReal.Src = DownLink + "RealImages/" + dt.Rows[0]["REAL_IMAGE"].ToString() + ".jpg";
                zoomReal.Src = DownLink + "RealImages/" + dt.Rows[0]["REAL_IMAGE"].ToString() + ".jpg";
            }
            if (dt.Rows[0]["CERTI_IMAGE"].ToString() != string.Empty)
            {
                // A stored certificate file takes priority over CERTI_LINK. The "#zoom" fragment
                // sets the PDF viewer scale: 100 in the main frame, and 46 (30 for a link) in the
                // zoom frame.
                imgCerti.Attributes["src"] = "http://media.example/CertiImages/" + dt.Rows[0]["CERTI_IMAGE"].ToString() + ".pdf#zoom=100";
                zoomGia.Attributes["src"] = "http://media.example/CertiImages/" + dt.Rows[0]["CERTI_IMAGE"].ToString() + ".pdf#zoom=46";
            }
            else if (dt.Rows[0]["CERTI_LINK"].ToString() != string.Empty)
            {
                imgCerti.Attributes["src"] = dt.Rows[0]["CERTI_LINK"].ToString() + "#zoom=100";
                zoomGia.Attributes["src"] = dt.Rows[0]["CERTI_LINK"].ToString() + "#zoom=30";
            }
            if (dt.Rows[0]["HEART_IMAGE"].ToString() != string.Empty)
            {
                aimgHeart.HRef = "ViewImage.aspx?id=HeartImages/" + dt.Rows[0]["HEART_IMAGE"].ToString() + ".jpg";
                imgHeart.Src = DownLink + "HeartImages/" + dt.Rows[0]["HEART_IMAGE"].ToString() + ".jpg";
                zoomHeart.Src = DownLink + "HeartImages/" + dt.Rows[0]["HEART_IMAGE"].ToString() + ".jpg";
            }

            if (dt.Rows[0]["ARROW_IMAGE"].ToString() != string.Empty)
            {
                aimgArrow.HRef = "ViewImage.aspx?id=ArrowImages/" + dt.Rows[0]["ARROW_IMAGE"].ToString() + ".jpg";
                imgArrow.Src = DownLink + "ArrowImages/" + dt.Rows[0]["ARROW_IMAGE"].ToString() + ".jpg";
                zoomArrow.Src = DownLink + "ArrowImages/" + dt.Rows[0]["ARROW_IMAGE"].ToString() + ".jpg";
            }
            if (dt.Rows[0]["ASST_SCOPE_IMAGE"].ToString() != string.Empty)
            {
                aimgAsst.HRef = "ViewImage.aspx?id=AssetScopeImages/" + dt.Rows[0]["ASST_SCOPE_IMAGE"].ToString() + ".jpg";
                imgAsst.Src = DownLink + "AssetScopeImages/" + dt.Rows[0]["ASST_SCOPE_IMAGE"].ToString() + ".jpg";
                zoomAsset.Src = DownLink + "AssetScopeImages/" + dt.Rows[0]["ASST_SCOPE_IMAGE"].ToString() + ".jpg";
            }

            if (dt.Rows[0]["PLOTTING_IMAGE"].ToString() != string.Empty)
            {
                // Plotting images are .gif, unlike the .jpg of the other media folders.
                aimgPloating.HRef = "ViewImage.aspx?id=PlottingImages/" + dt.Rows[0]["PLOTTING_IMAGE"].ToString() + ".gif";
                imgPloating.Src = DownLink + "PlottingImages/" + dt.Rows[0]["PLOTTING_IMAGE"].ToString() + ".gif";
                zoomPlotting.Src = DownLink + "PlottingImages/" + dt.Rows[0]["PLOTTING_IMAGE"].ToString() + ".gif";
            }

            // The 360 viewer is shown only if its first frame file (1.json) is reachable. The
            // viewer's query string here differs from the one used when no stock row exists.
            if (RemoteFileExists(DownLink + "Viewer3/Imaged/" + urlPacketId + "/1.json"))
            {
                video.Attributes["src"] = DownLink + "Viewer3/Vision360.html?d=" + urlPacketId + "&v=2&sv=0,1,2,3,4&z=1&btn=1,2,3,5?s=100";
            }
        }
        else
        {
            // With no stock row there are no stored stems, so each folder is checked by a HEAD
            // request for a file named after the packet id. That is one network round trip per
            // media type, and each one can be slow.
            if (RemoteFileExists(DownLink + "RealImages/" + urlPacketId + ".jpg"))
            {
                aimgReal.HRef = "ViewImage.aspx?id=RealImages/" + urlPacketId + ".jpg";
                imgReal.Src = DownLink + "RealImages/" + urlPacketId + ".jpg";
                zoomReal.Src = DownLink + "RealImages/" + urlPacketId + ".jpg";
            }

            if (RemoteFileExists(DownLink + "HeartImages/" + urlPacketId + ".jpg"))
            {
                aimgHeart.HRef = "ViewImage.aspx?id=HeartImages/" + urlPacketId + ".jpg";
                imgHeart.Src = DownLink + "HeartImages/" + urlPacketId + ".jpg";
                zoomHeart.Src = DownLink + "HeartImages/" + urlPacketId + ".jpg";
            }

            if (RemoteFileExists(DownLink + "ArrowImages/" + urlPacketId + ".jpg"))
            {
                aimgArrow.HRef = "ViewImage.aspx?id=ArrowImages/" + urlPacketId + ".jpg";
                imgArrow.Src = DownLink + "ArrowImages/" + urlPacketId + ".jpg";
                zoomArrow.Src = DownLink + "ArrowImages/" + urlPacketId + ".jpg";
            }

            if (RemoteFileExists(DownLink + "AssetScopeImages/" + urlPacketId + ".jpg"))
            {
                aimgAsst.HRef = "ViewImage.aspx?id=AssetScopeImages/" + urlPacketId + ".jpg";
                imgAsst.Src = DownLink + "AssetScopeImages/" + urlPacketId + ".jpg";
                zoomAsset.Src = DownLink + "AssetScopeImages/" + urlPacketId + ".jpg";
            }

            if (RemoteFileExists(DownLink + "PlottingImages/" + urlPacketId + ".gif"))
            {
                aimgPloating.HRef = "ViewImage.aspx?id=PlottingImages/" + urlPacketId + ".gif";
                imgPloating.Src = DownLink + "PlottingImages/" + urlPacketId + ".gif";
                zoomPlotting.Src = DownLink + "PlottingImages/" + urlPacketId + ".gif";
            }

           
            if (RemoteFileExists(DownLink + "Viewer3/Imaged/" + urlPacketId + "/1.json"))
            {
                video.Attributes["src"] = DownLink + "Viewer3/Vision360.html?d=" + urlPacketId + "&v=2&sv=0,1,2,3,4&z=1&btn=1,2,3,5&sm=1&s=100";
            }

        }
    }
    #endregion 

    #region File Exits
    /// <summary>
    /// Every media decision on this page goes through here. GetResponse throws for error statuses
    /// such as 404, so those end in the catch. A missing file, an unreachable host or a bad URL all
    /// return false and never stop the page.
    /// </summary>
    protected bool RemoteFileExists(string url)
    {
        try
        {
            //Creating the HttpWebRequest
            HttpWebRequest request = WebRequest.Create(url) as HttpWebRequest;
            //Setting the Request method HEAD, you can also use GET too.
            request.Method = "HEAD";
            //Getting the Web Response.
            using (HttpWebResponse response = request.GetResponse() as HttpWebResponse)
            {
                //Returns TRUE if the Status code == 200
                return (response.StatusCode == HttpStatusCode.OK);
            }
        }
        catch
        {
            //Any exception will returns false.
            return false;
        }
    }

    #endregion

    #region Download Video
    /// <summary>
    /// Page method called by client script with JSON. Its argument is passed on as the packet id.
    /// </summary>
    [System.Web.Services.WebMethod(EnableSession = true), System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    public static string downloadvideos(string type)
    {
        // A page made with new has not gone through the request pipeline, so Page_Load never runs
        // on it. That is why downloadvideo loads DownLink itself and reaches the request through
        // HttpContext.Current.
        diamonddetail obj = new diamonddetail();
        string videoname = obj.downloadvideo(type);
        return videoname;
    }

    /// <summary>
    /// Copies the stone's MP4 into the site's Download folder, named "Quatalor_Video_" plus the
    /// description stem, and returns that stem so the caller can build the file name. It returns
    /// "Fail" otherwise.
    /// </summary>
    protected string downloadvideo(string packet)
    {
        // Create a DirectoryInfo of the directory that stores the files
        var dir = "Download/"; //From root directory
        var dirInfo = new DirectoryInfo(HttpContext.Current.Server.MapPath(dir));
        PribevioSqlDB objDB = new PribevioSqlDB();
             // Needed here because this page instance's DownLink field starts out empty.
             DownLink = objDB.DnaLink(); 
        if (dirInfo.Exists)
        {
            string PacketID = packet;
            if (PacketID != "" && PacketID != null)
            {
                // Builds a single space-separated string from report number, shape tooltip, carat,
                // grades and lab. If any part is NULL, SQL string concatenation makes the whole
                // result NULL, which Convert.ToString turns into "".
                string Description = Convert.ToString(objDB.ExecuteMyScalar("SELECT (REPORT_NO + ' '+ DBO.GET_SHAPE_TOOLTIP('SHAPE',SHAPE) +' '+ CAST(CTS AS VARCHAR(10)) + ' '+ COLOR + ' ' + PURITY + ' ' + CUT +' ' +  POLISH  + ' ' + SYMM + ' ' + FLS + ' '+ LAB) AS DESCRIPTION FROM STOCK WHERE PACKET_NO='" + PacketID.Replace("'", "''") + "'"));
                // Spaces become underscores to form the file name, e.g. "R1 ROUND 1.01 D VVS1"
                // becomes "R1_ROUND_1.01_D_VVS1". If no stock row matches, Convert.ToString gives
                // "", and the file is named just "Quatalor_Video_.mp4".
                string xyz = Description.Replace(" ", "_");
                string urlPacketId = Uri.EscapeDataString(PacketID);
                using (WebClient wc = new WebClient())
                {
                    try
                    {
                        // Video is looked for only when the 360 viewer data exists. MP4_Videos is
                        // tried first and Mov second, and both are saved under the same local
                        // name, so a later download overwrites an earlier file for the same
                        // description.
                        if (RemoteFileExists(DownLink + "Viewer3/Imaged/" + urlPacketId + "/1.json"))
                        {
                            if (RemoteFileExists(DownLink + "Viewer3/Imaged/MP4_Videos/" + urlPacketId + ".mp4"))
                            {
                                wc.DownloadFile(DownLink + "Viewer3/Imaged/MP4_Videos/" + urlPacketId + ".mp4", HttpContext.Current.Server.MapPath("~/Download/Quatalor_Video_" + xyz + ".mp4"));
                                // Like the Mov branch below, this branch returns the name xyz.
                                return xyz;
                            }
                            else if (RemoteFileExists(DownLink + "Mov/" + urlPacketId + ".mp4"))
                            {
                               
                                wc.DownloadFile(DownLink + "Mov/" + urlPacketId + ".mp4", HttpContext.Current.Server.MapPath("~/Download/Quatalor_Video_" + xyz + ".mp4"));
                                return xyz;
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // A download or network failure inside the try also returns "Fail", the
                        // same value as a missing video, so the caller cannot tell the two apart.
                        return "Fail";
                    }
                }
            }
        }
        // Every path ends here with "Fail" except the MP4_Videos and Mov branches: missing
        // Download folder, empty id, no 360 viewer, and no video on either path.
        return "Fail";
    }


    /// <summary>
    /// Sends a server file to the browser as a download under the given name. Response.End stops
    /// the request by throwing ThreadAbortException.
    /// </summary>
    public void DownLoadFileFromServer(string fileName, string FilePath)
    {

        try
        {
            Response.Clear();
            // The file name goes into the header as given, with no quoting.
            Response.AppendHeader("content-disposition", "attachment; filename=" + fileName);
            Response.ContentType = "application/octet-stream";
            Response.WriteFile(FilePath);
            Response.Flush();
            Response.End();
        }
        catch (System.Threading.ThreadAbortException)
        {
            // Rethrows the abort that Response.End raises on success, so a finished download is
            // not treated as a failure.
            throw;
        }
        catch (Exception)
        {
            // Create a DirectoryInfo of the directory that stores the files
            var dirInfo = new DirectoryInfo(HttpContext.Current.Server.MapPath("~/Download/"));
          

            // Delete files if they exist
            foreach (FileInfo file in dirInfo.GetFiles())
            {
                // Any other failure deletes every file directly in ~/Download/, not only the one
                // being sent, including videos that other requests have just copied there.
                file.Delete();
            }
        }
    }

    #endregion
}
