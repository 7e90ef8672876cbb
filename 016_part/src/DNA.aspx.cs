/*
 * Builds a single stone's detail page. On a first load with a pid query value, it reads that
 * stone's STOCK row and a list of similar stones through objDB, then fills the page's labels. It
 * then checks Amazon S3 for images, certificates and 3D viewer folders keyed by the packet, report
 * or FM number, and wires only the ones that exist into image sources, links, iframes and hidden
 * fields. Page_Load calls myFunction first and then writes a view entry to the user log;
 * myFunction creates S3Client, which every existence check shares. When the stone has an FM
 * number, the page switches to a different certificate and measurement layout.
 */
using System;
using System.Data;
using System.Configuration;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using Amazon.S3;
using Amazon.S3.Transfer;
using Amazon.S3.IO;


public partial class DNA : System.Web.UI.Page
{
    /// <summary>
    /// Does its work only on the first request and not on postbacks, so the S3 checks, the queries
    /// and the log write run once per page view.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // DownLink is loaded even when no pid is given, so it is set for every first load.
            DownLink = objDB.DnaLink();
            // Without a pid, nothing is filled or logged and the page keeps its markup defaults.
            if (Request.QueryString["pid"] != null)
            {
                // Runs before the log entry is built, so an exception from the database or S3
                // while filling the page stops the request before USER_LOG_INFO is reached.
                myFunction();
                MainWebsite.Entity.UserLogInfo OBJ = new MainWebsite.Entity.UserLogInfo();
                // When the session has no USER_ID, the view is logged under user ID 15.
                OBJ.USER_ID = HttpContext.Current.Session["USER_ID"] != null ? Convert.ToInt64(HttpContext.Current.Session["USER_ID"]) : 15;
                OBJ.IS_MAIL = false;
                OBJ.LOG_DETAIL = Request.QueryString["pid"] != null ? " View DNA For Stone : " + Request.QueryString["pid"] : "View DNA For Stone";
                OBJ.REPORT_NO = Request.QueryString["pid"] != null ? Request.QueryString["pid"].ToString() : "";
                OBJ.ACTION_TYPE = "DiamondView";
                // TOKEN_NO ties the entry to the session's LOG_ID, or "0" when the session has
                // none.
                OBJ.TOKEN_NO = HttpContext.Current.Session["LOG_ID"] != null ? HttpContext.Current.Session["LOG_ID"].ToString() : "0";
                OBJ.USER_LOG_INFO(OBJ);
            }
        }
    }
    /// <summary>
    /// Shared data access: Page_Load uses it for DnaLink and the user log path, and myFunction uses
    /// it for both GetData queries.
    /// </summary>
    MainWebsite.PribevioSqlDB objDB = new MainWebsite.PribevioSqlDB();
    string strQue = string.Empty;
    string strQue1 = string.Empty;
    string GetShape = string.Empty;
    string DownLink = string.Empty;
    /// <summary>
    /// Stays null until myFunction assigns it; every S3FileInfo and S3DirectoryInfo in myFunction
    /// is built on this one client.
    /// </summary>
    private AmazonS3Client S3Client;

    /// <summary>
    /// Reads the stone and its similar stones from the database, writes the similar-stone carousel,
    /// then checks which S3 objects exist and points the page's controls at them. Image, plotting
    /// and viewer choices use ordered fallbacks. Certificate choice depends on whether the stone
    /// has an FM number. Requires a pid in the query string.
    /// </summary>
    protected void myFunction()
    {
        // The S3ServiceURL setting is the endpoint for the existence checks, while bucketURL
        // builds the public links the browser loads directly.
        string ServerUrl = ConfigurationManager.AppSettings["S3ServiceURL"];
        string accessKey = "YOUR_AWS_ACCESS_KEY";
        string accessSecretKey = "YOUR_AWS_SECRET_KEY";
        string BucketName = "rallerexgroup";
        string bucketURL = "https://s3.ap-south-1.amazonaws.com/rallerexgroup/";
        AmazonS3Config config1 = new AmazonS3Config();
        config1.ServiceURL = ServerUrl;
        S3Client = new AmazonS3Client(accessKey, accessSecretKey, config1);
        // Throws a NullReferenceException if called without a pid in the query string; Page_Load
        // checks for it before calling.
        string pid = System.Convert.ToString(Request.QueryString["pid"].ToString());
        // Doubles single quotes so the value stays inside the quoted SQL literal in both queries;
        // for example, AB'1 becomes AB''1. The unchanged pid is used for S3 keys and URLs.
        string pidSql = pid.Replace("'", "''");
        string fmno = string.Empty;
        // Maximum characters shown for key-to-symbols and report comment text: a 130-character
        // comment shows its first 100 characters plus "....", while one of exactly 100 is shown
        // whole.
        int lenthreportcommant = 100;
        DataTable dt1 = new DataTable();
        DataTable dt = new DataTable();

        // Besides every STOCK column, this returns SHAPE1 and TOOLTIP from the two database
        // functions, and CTS1, which is the carat rounded to two decimals, for example 1.5 becomes
        // 1.50.
        strQue = "SELECT *,DBO.GET_CATEGORY('SHAPE',SHAPE) AS SHAPE1,DBO.GET_SHAPE_TOOLTIP('SHAPE',SHAPE) AS TOOLTIP,CONVERT(DECIMAL(8,2),CTS) AS CTS1,IMAGE_3D FROM STOCK WHERE PACKET_NO='" + pidSql + "' ";
        dt1 = objDB.GetData(strQue);
        // With no matching row, reportNo1 and fmno stay empty, so the report- and FM-keyed S3
        // checks below look for keys named only ".pdf" or ".gif".
        string reportNo1 = dt1 != null && dt1.Rows.Count > 0 ? Convert.ToString(dt1.Rows[0]["REPORT_NO"]) : "";
        fmno = dt1 != null && dt1.Rows.Count > 0 ? Convert.ToString(dt1.Rows[0]["FM_NO"]) : "";

        // Each row returned by SIMILAR_STONE must carry PACKET_NO and the grading columns read in
        // the loop, or the indexer throws.
        dt = objDB.GetData("DBO.SIMILAR_STONE '" + pidSql + "'");
        StringBuilder str = new StringBuilder();

        if (dt != null && dt.Rows.Count > 0)
        {
            // Each similar stone becomes one card that opens its own view page in a new tab, with
            // a thumbnail from Thumbnail/RealImages, a caption of shape, carat and grades, and the
            // discount on a second line.
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                string PACKET_NO = dt.Rows[i]["PACKET_NO"].ToString();
                string realImagesurl = bucketURL + "Thumbnail/RealImages/" + PACKET_NO + ".jpg";
                string pidlink = "https://rallerexdiamonds.example/DiamondView.aspx?pid=" + PACKET_NO;
                str.Append("<div><a target='_blank' href=" + pidlink + ">");
                str.Append("<img alt='' src=" + realImagesurl + " />");
                str.Append("<span class='thumbnail-text'>" + dt.Rows[i]["SHAPE"].ToString() + " " + dt.Rows[i]["CTS"].ToString() + " " + dt.Rows[i]["COLOR"].ToString() + " " + dt.Rows[i]["PURITY"].ToString() + " " + dt.Rows[i]["CUT"].ToString() + " " + dt.Rows[i]["POLISH"].ToString() + " " + dt.Rows[i]["SYMM"].ToString() + " " + dt.Rows[i]["FLS"].ToString());
                str.Append("<br/>" + dt.Rows[i]["DISC_PER"].ToString());
                str.Append("</span></a></div>");
            }
            // The carousel is replaced rather than appended to, so it holds only this request's
            // cards.
            carouselv.InnerHtml = str.ToString();
        }
        else
        {
            // An empty or null result still writes the carousel, with a single message in place of
            // cards.
            str.Append("<div style='color:black;padding-top:300px;font-weight:bold;'><span>No similar stone.</span></div>");
            carouselv.InnerHtml = str.ToString();
        }

        // These objects only name bucket paths and keys; S3 is queried when Exists is read further
        // down, and only for the checks a branch reaches.
        var _realImg1 = new S3FileInfo(S3Client, BucketName + "/RealImages", pid + ".jpg");
        var _realImg2 = new S3FileInfo(S3Client, BucketName + "/viewer3/RealImages", pid + ".jpg");
        var _realImg4 = new S3FileInfo(S3Client, BucketName + "/viewer4/RealImages", pid + ".jpg");
        // Certificate, Type IIA, GIA and report-named plotting keys use the report number, IIDGR
        // uses the FM number, and images use the packet number.
        var _certi = new S3FileInfo(S3Client, BucketName + "/CertiImages", reportNo1 + ".pdf");
        var _heart = new S3FileInfo(S3Client, BucketName + "/HeartImages", pid + ".jpg");
        var _arrow = new S3FileInfo(S3Client, BucketName + "/ArrowImages", pid + ".jpg");
        var _assetScope = new S3FileInfo(S3Client, BucketName + "/AssetScopeImages", pid + ".jpg");
        var _plotting = new S3FileInfo(S3Client, BucketName + "/PlottingImages", pid + ".gif");
        var _plotting1 = new S3FileInfo(S3Client, BucketName + "/PlottingImages", reportNo1 + ".gif");
        // Directory checks treat each viewer folder as a key prefix under the packet number, and
        // Exists is true when the prefix has objects.
        var _folder1 = new S3DirectoryInfo(S3Client, "rallerexgroup", "Viewer/imaged/" + pid);
        var _folder2 = new S3DirectoryInfo(S3Client, "rallerexgroup", "Viewer1/imaged/" + pid);
        var _folder3 = new S3DirectoryInfo(S3Client, "rallerexgroup", "viewer3/imaged/" + pid);
        var _folder4 = new S3DirectoryInfo(S3Client, "rallerexgroup", "viewer4/imaged/" + pid);
        var _typeIIA = new S3FileInfo(S3Client, BucketName + "/TYPE_IIA", reportNo1 + ".pdf");
        // Fixed query string appended unchanged to every 3D viewer URL built below.
        var _type = "&s=100&v=2&sv=0,1,2,3,4&z=1&btn=1,2,3,5&s=100";
        var _gia_certi = new S3FileInfo(S3Client, BucketName + "/GIA_CERTI", reportNo1 + ".pdf");
        var _iidgr_certi = new S3FileInfo(S3Client, BucketName + "/IIDGR_CERTI", fmno + ".pdf");


        // A found stone gets its labels, certificates and layout filled; with no row only the
        // images and viewers are set, by pid alone.
        if (dt1 != null && dt1.Rows.Count > 0)
        {
            if (Convert.ToString(dt1.Rows[0]["KEY_TO_SYMBOLS"]) != "")
            {
                // Truncation uses lenthreportcommant, and the tooltip is set only when text was
                // cut, so hovering shows the full value.
                lblkeyvalue.Text = Convert.ToString(dt1.Rows[0]["KEY_TO_SYMBOLS"]).Length <= lenthreportcommant ? Convert.ToString(dt1.Rows[0]["KEY_TO_SYMBOLS"]) : Convert.ToString(dt1.Rows[0]["KEY_TO_SYMBOLS"]).Substring(0, lenthreportcommant) + "....";
                if (Convert.ToString(dt1.Rows[0]["KEY_TO_SYMBOLS"]).Length > lenthreportcommant)
                {
                    lblkeyvalue.ToolTip = Convert.ToString(dt1.Rows[0]["KEY_TO_SYMBOLS"]);
                }
            }
            else
            {
                // An empty value shows "--" rather than a blank label.
                lblkeyvalue.Text = "--";
            }
            if (Convert.ToString(dt1.Rows[0]["REPORT_COMMENT"]) != "")
            {
                lblreportvalue.Text = Convert.ToString(dt1.Rows[0]["REPORT_COMMENT"]).Length <= lenthreportcommant ? Convert.ToString(dt1.Rows[0]["REPORT_COMMENT"]) : Convert.ToString(dt1.Rows[0]["REPORT_COMMENT"]).Substring(0, lenthreportcommant) + "....";
                if (Convert.ToString(dt1.Rows[0]["REPORT_COMMENT"]).Length > lenthreportcommant)
                {
                    lblreportvalue.ToolTip = Convert.ToString(dt1.Rows[0]["REPORT_COMMENT"]);
                }
            }
            else
            {
                lblreportvalue.Text = "--";
            }
            if (Convert.ToString(dt1.Rows[0]["TYPE2_CERT"]) != "")
            {

                lblType2cert.Text = Convert.ToString(dt1.Rows[0]["TYPE2_CERT"]);
            }
            else
            {
                lblType2cert.Text = "--";
            }
            lblPacketNo.InnerHtml = Convert.ToString(dt1.Rows[0]["PACKET_NO"]);
            // A non-empty FM_NO switches the page to the FM layout: the report span and laser
            // inscription are hidden, the FM report, identification number and diameter and girdle
            // min/max rows are shown, and hdnFm carries the FM number.
            if (Convert.ToString(dt1.Rows[0]["FM_NO"]) != "")
            {
                giaImage.Style.Add("display", "none");
                hdnFm.Value = Convert.ToString(dt1.Rows[0]["FM_NO"]);
                spnReport.Style.Add("display", "none");
                spnFmReport.Style.Add("display", "block");
                lblReportNo.InnerHtml = Convert.ToString(dt1.Rows[0]["FM_NO"]);
                lblDiaMax.InnerHtml = Convert.ToString(dt1.Rows[0]["DIA_MAX"]);
                lblDiaMin.InnerHtml = Convert.ToString(dt1.Rows[0]["DIA_MIN"]);
                lblGirdelMax.InnerHtml = Convert.ToString(dt1.Rows[0]["GIRDLE_MAX"]);
                lblGirdelMin.InnerHtml = Convert.ToString(dt1.Rows[0]["GIRDLE_MIN"]);
                lblLaserIns.InnerHtml = Convert.ToString(dt1.Rows[0]["IDENTIFICATION_NO"]);
                lserIns.Style.Add("display", "none");
                Identification.Style.Add("display", "block");
                diaMaxCap.Style.Add("display", "block");
                diaMaxVal.Style.Add("display", "block");
                diaminCap.Style.Add("display", "block");
                diaminVal.Style.Add("display", "block");
                girdleMincap.Style.Add("display", "block");
                girdleMinVal.Style.Add("display", "block");
                girdleMaxCap.Style.Add("display", "block");
                girdleMaxVal.Style.Add("display", "block");
            }
            else
            {
                // Clears hdnFm so the page does not keep an FM number from the markup for a stone
                // without one.
                hdnFm.Value = "";
                spnReport.Style.Add("display", "block");
                lserIns.Style.Add("display", "block");
                spnFmReport.Style.Add("display", "none");
                Identification.Style.Add("display", "none");
                lblReportNo.InnerHtml = Convert.ToString(dt1.Rows[0]["REPORT_NO"]);
                lblLaserIns.InnerHtml = Convert.ToString(dt1.Rows[0]["LASER_INSCRIPTION"]);
            }
            lblLab.InnerHtml = Convert.ToString(dt1.Rows[0]["LAB"]);
            // When RATE_MODE is exactly "AR", the rate label shows "-" instead of RATE.
            if (Convert.ToString(dt1.Rows[0]["RATE_MODE"]) == "AR")
            {
                lblRap.InnerHtml = "-";
            }
            else
            {
                lblRap.InnerHtml = Convert.ToString(dt1.Rows[0]["RATE"]);
            }
            lblCut.InnerHtml = Convert.ToString(dt1.Rows[0]["CUT"]);
            lblShape.InnerHtml = Convert.ToString(dt1.Rows[0]["SHAPE1"]);
            lblCarat.InnerHtml = Convert.ToString(dt1.Rows[0]["CTS"]);
            lblPolish.InnerHtml = Convert.ToString(dt1.Rows[0]["POLISH"]);
            lblSymm.InnerHtml = Convert.ToString(dt1.Rows[0]["SYMM"]);
            lblColor.InnerHtml = Convert.ToString(dt1.Rows[0]["COLOR"]);
            lblClarity.InnerHtml = Convert.ToString(dt1.Rows[0]["PURITY"]);
            lblFlorescence.InnerHtml = Convert.ToString(dt1.Rows[0]["FLS"]);
            lblCrownAngle.InnerHtml = Convert.ToString(dt1.Rows[0]["CROWN_ANGLE"]);
            lblShade.InnerHtml = Convert.ToString(dt1.Rows[0]["SHADE"]);
            lblTablePer.InnerHtml = Convert.ToString(dt1.Rows[0]["TABLE_PER"]);
            lblCrownHeight.InnerHtml = Convert.ToString(dt1.Rows[0]["CROWN_HEIGHT"]);
            lblPavAngle.InnerHtml = Convert.ToString(dt1.Rows[0]["PAV_ANGLE"]);
            lblDepthper.InnerHtml = Convert.ToString(dt1.Rows[0]["DEPTH_PER"]);
            lblLength.InnerHtml = Convert.ToString(dt1.Rows[0]["LENGTH_1"]);
            lblPavHeight.InnerHtml = Convert.ToString(dt1.Rows[0]["PAV_HEIGHT"]);
            lblWidth.InnerHtml = Convert.ToString(dt1.Rows[0]["WIDTH"]);
            lblGirdle.InnerHtml = Convert.ToString(dt1.Rows[0]["GIRDLE"]);
            lblDepth.InnerHtml = Convert.ToString(dt1.Rows[0]["DEPTH"]);
            lblCulet.InnerHtml = Convert.ToString(dt1.Rows[0]["CULET"]);
            lblCenterNatts.InnerHtml = Convert.ToString(dt1.Rows[0]["CENTER_NATTS"]);
            lblCenterWhite.InnerHtml = Convert.ToString(dt1.Rows[0]["CENTER_FEATHER"]);
            lblSideNatts.InnerHtml = Convert.ToString(dt1.Rows[0]["SIDE_NATTS"]);
            lblSideWhite.InnerHtml = Convert.ToString(dt1.Rows[0]["SIDE_FEATHER"]);
            lblTableOpen.InnerHtml = Convert.ToString(dt1.Rows[0]["XTOP"]);
            lblPavillionOpen.InnerHtml = Convert.ToString(dt1.Rows[0]["POP"]);
            lblCrownOpen.InnerHtml = Convert.ToString(dt1.Rows[0]["COP"]);
            lblEyeClean.InnerHtml = Convert.ToString(dt1.Rows[0]["EYE_CLEAN"]);
            lblBrilliancy.InnerHtml = Convert.ToString(dt1.Rows[0]["BRILLIANCY"]);
            lblHeartandArrow.InnerHtml = Convert.ToString(dt1.Rows[0]["HA"]);
            lblRatio.InnerHtml = Convert.ToString(dt1.Rows[0]["AVG_DIA"]);

            // One-line summary built from the tooltip shape name, the two-decimal carat and the
            // grades, wrapped in square brackets.
            lblMsg.Text = "[ " + dt1.Rows[0]["TOOLTIP"].ToString() + " " + dt1.Rows[0]["CTS1"].ToString() + " " + dt1.Rows[0]["COLOR"].ToString() + " " + dt1.Rows[0]["PURITY"].ToString() + " " + dt1.Rows[0]["CUT"].ToString() + " " + dt1.Rows[0]["POLISH"].ToString() + " " + dt1.Rows[0]["SYMM"].ToString() + " " + dt1.Rows[0]["FLS"].ToString() + " ]";

            //for real image 1 
            if (_realImg1.Exists)
            {
                // Real image 1 prefers RealImages and falls back to viewer4/RealImages; if neither
                // exists, the controls keep their markup values.
                aRealImg1.HRef = "ViewImage.aspx?id=" + "RealImages/" + pid + ".jpg";
                RealImg1.Src = zoomReal1.Src = bucketURL + "RealImages/" + pid + ".jpg";
            }
            else if (_realImg4.Exists)
            {
                aRealImg1.HRef = "ViewImage.aspx?id=" + "RealImages/" + pid + ".jpg";
                RealImg1.Src = zoomReal1.Src = bucketURL + "viewer4/RealImages/" + pid + ".jpg";
            }


            //for real image 2

            if (_realImg2.Exists)
            {
                // The second real image comes only from viewer3/RealImages, and the "r=1"
                // parameter tells the two view links apart.
                aRealImg2.HRef = "ViewImage.aspx?id=" + "RealImages/" + pid + ".jpg&r=1";
                RealImg2.Src = zoomReal2.Src = bucketURL + "viewer3/RealImages/" + pid + ".jpg";
            }
            //for IIDGR Cerit
            if (Convert.ToString(dt1.Rows[0]["FM_NO"]) != "")
            {
                // FM stones always show the FM certificate frame, and it gets the IIDGR PDF when
                // one exists. The "#zoom=" fragment sets the PDF viewer's starting zoom, 100 for
                // the frame and 46 for the zoom panel.
                FMCerti.Style.Add("display", "block");
                if (_iidgr_certi.Exists)
                {
                    FMCerti.Attributes["src"] = bucketURL + "IIDGR_CERTI/" + fmno + ".pdf#zoom=100";
                    zoomGia.Attributes["src"] = bucketURL + "IIDGR_CERTI/" + fmno + ".pdf#zoom=46";
                }
                // imgCerti stays visible for an FM stone only when a logged-in SALESMAN user has
                // FM_STOCK "1" and the CertiImages PDF exists; every other path hides it.
                if (HttpContext.Current.Session["USER_ID"] != null)
                {
                    
                    if (HttpContext.Current.Session["USER_TYPE"].ToString().ToUpper() == "SALESMAN" && HttpContext.Current.Session["FM_STOCK"].ToString() == "1")
                    {
                        //for certificate
                        if (_certi.Exists)
                        {
                            imgCerti.Attributes["src"] = bucketURL + "CertiImages/" + reportNo1 + ".pdf#zoom=100";
                        }
                        else
                        {
                            imgCerti.Style.Add("display", "none");
                        }
                    }
                    else
                    {
                        imgCerti.Style.Add("display", "none");
                    }
                }
                else
                {
                    imgCerti.Style.Add("display", "none");
                }
            }
            else
            {
                //for certificate
                if (_certi.Exists)
                {
                    // Non-FM stones prefer the CertiImages PDF and hide the FM frame. Otherwise
                    // they use CERTI_LINK from the row, with zoom 30 in the panel. When neither
                    // exists, both frames keep their markup sources.
                    imgCerti.Attributes["src"] = bucketURL + "CertiImages/" + reportNo1 + ".pdf#zoom=100";
                    zoomGia.Attributes["src"] = bucketURL + "CertiImages/" + reportNo1 + ".pdf#zoom=46";
                    FMCerti.Style.Add("display", "none");
                }
                else if (dt1.Rows[0]["CERTI_LINK"].ToString() != string.Empty)
                {
                    imgCerti.Attributes["src"] = dt1.Rows[0]["CERTI_LINK"].ToString() + "#zoom=100";
                    zoomGia.Attributes["src"] = dt1.Rows[0]["CERTI_LINK"].ToString() + "#zoom=30";
                    
                }
                 
            }

            // Hides the Type IIA header and frame first so they appear only when the PDF check
            // below succeeds.
            HeaderTypeIIA.Style.Add("display", "none");
            HeaderTypeIIA1.Style.Add("display", "none");
            certitypeiia.Style.Add("display", "none");
             
            //for Type IIA Cert
            if (_typeIIA.Exists)
            {
                
                HeaderTypeIIA.Style.Add("display", "block");
                HeaderTypeIIA1.Style.Add("display", "block");
                certitypeiia.Style.Add("display", "block");
                imgCerti_type_iia.Attributes["src"] = bucketURL + "TYPE_IIA/" + reportNo1 + ".pdf#zoom=100";
            }

            //for Gia certi Cert
            if (_gia_certi.Exists)
            {
                // GIA_CERTI headers and frame are switched on only when that PDF exists; nothing
                // here hides them when it is absent.
                HeaderM2m.Style.Add("display", "block");
                HeaderM2m1.Style.Add("display", "block");
                Iframe_M2M.Attributes["src"] = bucketURL + "GIA_CERTI/" + reportNo1 + ".pdf#zoom=100";
            }

            //for Heart
            if (_heart.Exists)
            {
                aimgHeart.HRef = "ViewImage.aspx?id=" + "HeartImages/" + pid + ".jpg";
                imgHeart.Src = zoomHeart.Src = bucketURL + "HeartImages/" + pid + ".jpg";
                
            }

            //for Arrows
            if (_arrow.Exists)
            {
                aimgArrow.HRef = "ViewImage.aspx?id=" + "ArrowImages/" + pid + ".jpg";
                imgArrow.Src = zoomArrow.Src = bucketURL + "ArrowImages/" + pid + ".jpg";
            }
            //for Assetscope
            if (_assetScope.Exists)
            {
                aimgAsst.HRef = "ViewImage.aspx?id=" + "AssetScopeImages/" + pid + ".jpg";
                imgAsst.Src = zoomAsset.Src = bucketURL + "AssetScopeImages/" + pid + ".jpg";
            }
            //for non fm plotting image
            if (Convert.ToString(dt1.Rows[0]["FM_NO"]) == "")
            {
                // Plotting images are set only for non-FM stones. The report-named GIF wins over
                // the packet-named one, so a stone with both shows the report version.
                if (_plotting1.Exists)
                {
                    aimgPloating.HRef = "ViewImage.aspx?id=" + "PlottingImages/" + reportNo1 + ".gif";
                    imgPloating.Src = zoomPlotting.Src = bucketURL + "PlottingImages/" + reportNo1 + ".gif";
                }
                else if (_plotting.Exists)
                {
                    aimgPloating.HRef = "ViewImage.aspx?id=" + "PlottingImages/" + pid + ".gif";
                    imgPloating.Src = zoomPlotting.Src = bucketURL + "PlottingImages/" + pid + ".gif";
                }
            }

            //for viewer 1
            if (_folder1.Exists)
            {
                // Viewer 1 tries Viewer, then Viewer1, then viewer4, and stops at the first folder
                // that exists. The page file name differs per folder.
                Video1Path.Value = bucketURL + "Viewer/Viewer.html?d=" + pid + _type;
            }
            else if (_folder2.Exists)
            {
                Video1Path.Value = bucketURL + "Viewer1/vision360.html?d=" + pid + _type;
            }
            else if (_folder4.Exists)
            {
                Video1Path.Value = bucketURL + "viewer4/Vision360.html?d=" + pid + _type ;
            }
            else
            {
                // With no viewer folder found, the hidden field holds a placeholder image path
                // instead of a viewer page.
                Video1Path.Value = "Images/comingsoon.jpg";
            }

            //for viewer 2
            if (_folder3.Exists)
            {
                // Viewer 2 has only one source, the viewer3 folder, and otherwise gets the same
                // placeholder.
                Video2Path.Value = bucketURL + "viewer3/Vision360.html?d=" + pid + _type;
            }
            else
            {
                Video2Path.Value = "Images/comingsoon.jpg";
            }
        }
        else
        {

            //for real image 1 
            if (_realImg1.Exists)
            {
                // No stock row was found, so labels, certificates and layout keep their markup
                // values; only the pid-keyed media and viewers are resolved.
                aRealImg1.HRef = "ViewImage.aspx?id=" + "RealImages/" + pid + ".jpg";
                RealImg1.Src = zoomReal1.Src = bucketURL + "RealImages/" + pid + ".jpg";
            }
            else if (_realImg4.Exists)
            {
                aRealImg1.HRef = "ViewImage.aspx?id=" + "RealImages/" + pid + ".jpg";
                RealImg1.Src = zoomReal1.Src = bucketURL + "viewer4/RealImages/" + pid + ".jpg";
            }

            //for real image 2

            if (_realImg2.Exists)
            {
                aRealImg2.HRef = "ViewImage.aspx?id=" + "RealImages/" + pid + ".jpg&r=1";
                RealImg2.Src = zoomReal2.Src = bucketURL + "viewer3/RealImages/" + pid + ".jpg";
            }

            //for Heart
            if (_heart.Exists)
            {
                aimgHeart.HRef = "ViewImage.aspx?id=" + "HeartImages/" + pid + ".jpg";
                imgHeart.Src = zoomHeart.Src = bucketURL + "HeartImages/" + pid + ".jpg";
            }

            //for Arrows
            if (_arrow.Exists)
            {
                aimgArrow.HRef = "ViewImage.aspx?id=" + "ArrowImages/" + pid + ".jpg";
                imgArrow.Src = zoomArrow.Src = bucketURL + "ArrowImages/" + pid + ".jpg";
            }
            //for Assetscope
            if (_assetScope.Exists)
            {
                aimgAsst.HRef = "ViewImage.aspx?id=" + "AssetScopeImages/" + pid + ".jpg";
                imgAsst.Src = zoomAsset.Src = bucketURL + "AssetScopeImages/" + pid + ".jpg";
            }

            //for plotting image

            if (_plotting1.Exists)
            {
                // reportNo1 is empty in this branch, so this checks the key ".gif" before falling
                // back to the packet-named plotting image.
                aimgPloating.HRef = "ViewImage.aspx?id=" + "PlottingImages/" + reportNo1 + ".gif";
                imgPloating.Src = zoomPlotting.Src = bucketURL + "PlottingImages/" + reportNo1 + ".gif";
            }
            else if (_plotting.Exists)
            {
                aimgPloating.HRef = "ViewImage.aspx?id=" + "PlottingImages/" + pid + ".gif";
                imgPloating.Src = zoomPlotting.Src = bucketURL + "PlottingImages/" + pid + ".gif";
            }


            //for viewer 1
            if (_folder1.Exists)
            {
                Video1Path.Value = bucketURL + "Viewer/Viewer.html?d=" + pid + _type;
            }
            else if (_folder2.Exists)
            {
                Video1Path.Value = bucketURL + "Viewer1/vision360.html?d=" + pid + _type;
            }
            else if (_folder4.Exists)
            {
                Video1Path.Value = bucketURL + "viewer4/Vision360.html?d=" + pid + _type;
            }
            else
            {
                Video1Path.Value = "Images/comingsoon.jpg";
            }

            //for viewer 2
            if (_folder3.Exists)
            {
                Video2Path.Value = bucketURL + "viewer3/Vision360.html?d=" + pid + _type;
            }
            else
            {
                Video2Path.Value = "Images/comingsoon.jpg";
            }
        }
    }


    /// <summary>
    /// Reports whether a URL answers a HEAD request with status 200 OK; any other outcome gives
    /// false.
    /// </summary>
    protected bool RemoteFileExists(string url)
    {
        // GetResponse throws a WebException for error statuses such as 404, and the catch turns
        // that, like any other exception, into false.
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

}
