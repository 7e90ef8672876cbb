/*
 * Shows one diamond's grading and traceability record on a web page, and turns the same record
 * into downloadable PDF certificates. Page_Load fills the page controls through myFunction.
 * myFunction reads one STOCK row by the pid query value and points each image slot at an S3 object
 * when it exists, or at a placeholder otherwise. btnprintaspx_Click calls TraceabilityCerti, which
 * copies the images it finds into a shared resize folder, builds HTML, has HiQPdf render it and
 * saves the PDF. The handler then streams the PDF and empties that folder. ResizedImageLock orders
 * these steps across requests, and BackPage renders a separate back-cover PDF from request values.
 */
using System;
using System.Data;
using System.Text;
using MainWebsite;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using MainWebsite.Entity;
using Amazon.S3;
using Amazon.S3.IO;
using HiQPdf;
using System.Net;
using System.IO;
using System.Drawing;

/// <summary>
/// ASP.NET binds the protected fields by ID to the runat=server elements of the matching markup. A
/// field with no matching element stays null, and the first InnerHtml or Src assignment to it in
/// myFunction then throws. IRequiresSessionState gives the handler read and write session access,
/// which Page_Load uses for USER_ID and LOG_ID.
/// </summary>
public class AdvanceCertiNew : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    protected System.Web.UI.WebControls.Button btnprintaspx;
    /// <summary>
    /// Text slots that myFunction fills through InnerHtml, so any markup inside a column value is
    /// rendered rather than shown as text. Most take the column of the same name. The exceptions:
    /// Ratio shows AVG_DIA, Clarity shows PURITY, Symmetry shows SYMM, CenterWhite and SideWhite
    /// show the FEATHER columns, and TableOpen, CrownOpen and PavOpen show XTOP, COP and POP.
    /// </summary>
    protected HtmlGenericControl lblPacketNo;
    protected HtmlGenericControl GIAReportNo;
    protected HtmlGenericControl Rap;
    protected HtmlGenericControl Lab;
    protected HtmlGenericControl Cut;
    protected HtmlGenericControl Shape;
    protected HtmlGenericControl Polish;
    protected HtmlGenericControl Carat;
    protected HtmlGenericControl Symmetry;
    protected HtmlGenericControl Color;
    protected HtmlGenericControl Fls;
    protected HtmlGenericControl Clarity;
    protected HtmlGenericControl Shade;
    protected HtmlGenericControl KeyToSymbol;
    protected HtmlGenericControl ReportComments;
    protected HtmlGenericControl TablePer;
    protected HtmlGenericControl DepthPer;
    protected HtmlGenericControl Length;
    protected HtmlGenericControl Width;
    protected HtmlGenericControl Depth;
    protected HtmlGenericControl Ratio;
    protected HtmlGenericControl CrownAngle;
    protected HtmlGenericControl CrownHeight;
    protected HtmlGenericControl PavAngle;
    protected HtmlGenericControl PavHeight;
    protected HtmlGenericControl Girdle;
    protected HtmlGenericControl Culet;
    protected HtmlGenericControl CenterNatts;
    protected HtmlGenericControl SideNatts;
    protected HtmlGenericControl CenterWhite;
    protected HtmlGenericControl SideWhite;
    protected HtmlGenericControl TableOpen;
    protected HtmlGenericControl CrownOpen;
    protected HtmlGenericControl PavOpen;
    protected HtmlGenericControl EyeClean;
    protected HtmlGenericControl HandA;
    protected HtmlGenericControl Brilliancy;
    protected HtmlGenericControl TypeCert;
    protected HtmlGenericControl LaserIns;
    /// <summary>
    /// Image slots. myFunction sets each Src to a public S3 URL when the matching object exists, or
    /// to Images/noImage.png when it does not. HeartImages, ArrowImages, AssetScopeImages and
    /// IdealScopeImages also get an inline style when they fall back to the placeholder.
    /// </summary>
    protected HtmlImage DiagramImages;
    protected HtmlImage plottingImage;
    protected HtmlGenericControl PlottingKeyToSymbol;
    protected HtmlImage HeartImages;
    protected HtmlImage ArrowImages;
    protected HtmlImage IdealScopeImages;
    protected HtmlImage AssetScopeImages;
    protected HtmlImage FlsImage;
    /// <summary>
    /// Traceability slots. They hold the origin and mine text, the rough weight (shown in several
    /// places) and the three stage summaries. Those summaries are built from the MFG_ columns, the
    /// QC_ columns and the final grading columns.
    /// </summary>
    protected HtmlGenericControl CountryOfOrigin;
    protected HtmlGenericControl RoughMine;
    protected HtmlGenericControl RoughWeight;
    protected HtmlGenericControl manufacturingUnit;
    protected HtmlGenericControl MFGWGT;
    protected HtmlGenericControl AssortingWgt;
    protected HtmlGenericControl Minningwgt;
    protected HtmlGenericControl WGTafterSplitting;
    protected HtmlGenericControl WGTafterConning;
    protected HtmlGenericControl StoneDetail;
    protected HtmlGenericControl GradingDetail;
    protected HtmlGenericControl Certifiydetail;
    /// <summary>
    /// Both are set from a chain keyed on the exact (ORIGIN, MINES) pair of the row.
    /// CountryOriginImg shows the country picture and MineImg shows the mine picture.
    /// </summary>
    protected HtmlImage CountryOriginImg;
    protected HtmlImage MineImg;
    protected HtmlImage RoughImage;
    protected HtmlImage Img1;
    /// <summary>
    /// Frame whose Src is the rough-video HTML object stored under the sibling key SimilarPacket.
    /// When that object is missing, Src is the placeholder image path.
    /// </summary>
    protected HtmlIframe RoughVideo;
    protected HtmlImage SarinImage;
    protected HtmlImage LaserCuttingImages;
    protected HtmlImage ConningImages;
    protected HtmlImage RealRoughImage;
    /// <summary>
    /// Video element whose Src is set only when one of three MP4 locations exists. Otherwise it
    /// keeps whatever the markup gives it.
    /// </summary>
    protected HtmlVideo roughvideoss;
    /// <summary>
    /// Shows the shape picture chosen from the SHAPE column. Its custom urllink attribute carries
    /// the certificate link, picked from the FM-number folder, the report-number folder or the
    /// CERTI_LINK column.
    /// </summary>
    protected HtmlImage certificateSrc;
    /// <summary>
    /// Created per request in myFunction from the key pair and the S3ServiceURL app setting. Every
    /// S3FileInfo built in myFunction shares this client.
    /// </summary>
    private AmazonS3Client S3Client;

    //variables of String use for strQuery and URLLink taking
    PribevioSqlDB objDB = new PribevioSqlDB();
    string strQue = string.Empty; string strQue1 = string.Empty; string GetShape = string.Empty;
    string DownLink = string.Empty;
    // Every certificate resizes its images into the one ~/Certificate/ResizedImage folder, and each download
    // empties it, so a certificate is made, or that folder emptied, one at a time (AdvanceCerti shares it).
    internal static readonly object ResizedImageLock = new object();
    /// <summary>
    /// Nothing runs in the constructor; controls are filled later, in Page_Load.
    /// </summary>
    public AdvanceCertiNew()
    {
    }
    /// <summary>
    /// Returns the current request's profile cast to DefaultProfile. The explicit cast throws if
    /// the configured profile object is of another type.
    /// </summary>
    protected System.Web.Profile.DefaultProfile Profile
    {
        get
        {
            return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }
    /// <summary>
    /// Returns the running application object cast to the global.asax class, so members declared
    /// there can be reached without a cast at each use.
    /// </summary>
    protected ASP.global_asax ApplicationInstance
    {
        get
        {
            return ((ASP.global_asax)(this.Context.ApplicationInstance));
        }
    }
    /// <summary>
    /// Runs on every request, including the postback raised by the print button, because nothing
    /// here tests IsPostBack. The controls are therefore filled again before btnprintaspx_Click
    /// runs. The two branches are independent: pid fills the page and logs the view, and FilePath
    /// plus filename streams a file. A request carrying both does both.
    /// </summary>
    protected void Page_Load(object sender, System.EventArgs e)
    {
        if (Request.QueryString["pid"] != null)
        {
            // Exceptions from myFunction are not caught here. A pid shorter than eight characters
            // makes its Substring call throw, and so does a failing S3 or database call. The view
            // log below is then never written.
            myFunction();

            // Session User log record
            UserLogInfo UserLog = new UserLogInfo();
            // Without a USER_ID in session, the view is logged against user 15. Convert.ToInt64
            // throws if the stored session value cannot be converted to a number.
            UserLog.USER_ID = System.Web.HttpContext.Current.Session["USER_ID"] != null ? Convert.ToInt64(System.Web.HttpContext.Current.Session["USER_ID"]) : 15;

            UserLog.IS_MAIL = false;

            string strLogArray = Request.QueryString["pid"] != null ? " View Advance Certificate For Stone : <a href='www.gemtrace.example/DiamondView.aspx?pid=" + Request.QueryString["pid"] + "'>" + Request.QueryString["pid"] + "</a>" : "";
            // Inside this branch pid is never null, so each of these ternaries takes its first
            // arm. For example, pid 123456789 gives the detail text " View Advance Certificate For
            // Stone : 123456789".
            string strLog = Request.QueryString["pid"] != null ? " View Advance Certificate For Stone : " + Request.QueryString["pid"] : "View Advance Certificate For Stone";
            UserLog.LOG_DETAIL = strLog;
            UserLog.REPORT_NO = Request.QueryString["pid"] != null ? Request.QueryString["pid"].ToString() : "";
            UserLog.ACTION_TYPE = "AdvanceCertificate";
            // TOKEN_NO is stored as text. It is "0" when the session holds no LOG_ID.
            UserLog.TOKEN_NO = System.Web.HttpContext.Current.Session["LOG_ID"] != null ? Convert.ToString(System.Web.HttpContext.Current.Session["LOG_ID"]) : "0";
            UserLog.USER_LOG_INFO(UserLog);
            // END
        }

        //Download OverRide
        if (Request.QueryString["FilePath"] != null && Request.QueryString["filename"] != null)
        {
            // Built before the lock is taken. The catch and the finally both use it to enumerate
            // and delete the resized images.
            DirectoryInfo folder = new DirectoryInfo(HttpContext.Current.Server.MapPath("~/Certificate/ResizedImage/"));
            System.Threading.Monitor.Enter(ResizedImageLock);
            try
            {
                // filename only names the download in the content-disposition header. Which file
                // is actually sent is decided by FilePath alone.
                string FileName = Request.QueryString["filename"];
                // GetFullPath turns the mapped root into its absolute, normalised form, so the
                // prefix test below compares two paths of the same shape.
                string certificateRoot = System.IO.Path.GetFullPath(System.Web.HttpContext.Current.Server.MapPath("~/Certificate/"));
                // The trailing separator makes the prefix test match whole folder names. Without
                // it, a file in a sibling folder such as ~/CertificateOld would also start with
                // the root text and pass.
                if (!certificateRoot.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
                {
                    certificateRoot += System.IO.Path.DirectorySeparatorChar;
                }
                // FilePath is an app-relative or virtual path, for example
                // ~/Certificate/AdvanceCertificate_X.pdf. MapPath turns it into a disk path, and
                // GetFullPath collapses any .. segments first. A value such as
                // ~/Certificate/../web.config therefore resolves outside the root and fails the
                // test.
                string str2 = System.IO.Path.GetFullPath(System.Web.HttpContext.Current.Server.MapPath(Request.QueryString["FilePath"]));
                // The comparison ignores case, matching how Windows compares file names, so a
                // different spelling of the folder name does not cause a false 404.
                if (str2.StartsWith(certificateRoot, StringComparison.OrdinalIgnoreCase))
                {
                    // The header value is built by plain concatenation of the filename query
                    // value.
                    Response.AppendHeader("content-disposition", "attachment; filename=" + FileName);
                    Response.ContentType = "application/octet-stream";
                    // WriteFile sends the file exactly as stored. Flush and Close then push it out
                    // and end the connection, so nothing the page renders afterwards reaches the
                    // client.
                    Response.WriteFile(str2);
                    Response.Flush();
                    Response.Close();
                }
                else
                {
                    // A path outside ~/Certificate only gets a 404 status here. The page still
                    // goes on to render its normal output.
                    Response.StatusCode = 404;
                }
            }
            catch (Exception e1)
            {
                // Any failure while streaming empties the resized-image folder. The exception is
                // swallowed, so the request still completes.
                foreach (System.IO.FileInfo file in folder.GetFiles())
                {
                    file.Delete();
                }
            }
            finally
            {
                // The finally also deletes whatever remains, whether or not streaming worked. On
                // the normal path, a finished download leaves ResizedImage empty before the lock
                // is released.
                if (System.IO.Directory.GetFiles(System.Web.HttpContext.Current.Server.MapPath("~/Certificate/ResizedImage/")).Length != 0)
                {
                    foreach (System.IO.FileInfo file in folder.GetFiles())
                    {
                        file.Delete();
                    }
                }
                // Exit must pair with the Enter above on the same thread. It comes after the
                // deletions, so a certificate build waiting on the lock never sees a half-emptied
                // folder.
                System.Threading.Monitor.Exit(ResizedImageLock);
            }

        }
    }

    /// <summary>
    /// Loads one STOCK row for the pid packet and fills the page. Text slots come straight from
    /// columns. Each image or video slot takes the first S3 object that exists in a fixed order of
    /// folders and extensions, with Images/noImage.png as the fallback. Each public URL is Path
    /// plus folder and key, so the S3FileInfo checked and the URL set must name the same key. With
    /// no row, text slots keep their markup values, but the S3 checks still run with empty stockId
    /// and fmno.
    /// </summary>
    protected void myFunction()
    {
        // The client uses this key pair and the S3ServiceURL setting. Path, which prefixes every
        // public URL set below, is a fixed regional bucket address, so moving the bucket means
        // changing both.
        string accessKey = "YOUR_AWS_ACCESS_KEY"; string s3key = "YOUR_AWS_SECRET_KEY";
        string bucket = "rallerexgroup";
        string Url = System.Configuration.ConfigurationManager.AppSettings["S3ServiceURL"];
        string Path = "https://s3.ap-south-1.amazonaws.com/rallerexgroup/";
        AmazonS3Config amazonS3Config = new AmazonS3Config();
        amazonS3Config.ServiceURL = Url;
        S3Client = new AmazonS3Client(accessKey, s3key, amazonS3Config);
        // pid is required here; Page_Load only calls this method when pid is present.
        string PacketNo = Convert.ToString(Request.QueryString["pid"].ToString());

        string fmno = string.Empty;
        string TypeIICert = string.Empty;
        // A threshold in characters, not words. A KEY_TO_SYMBOLS or REPORT_COMMENT value longer
        // than 12 characters is also copied whole into a titl attribute; shorter values are not.
        int wordsTOShow = 12;

        DataTable dt = new DataTable();
        DataTable dt1 = new DataTable();

        // Single quotes in the packet number are doubled before it is placed inside the quoted
        // literal, so O'1 is sent as O''1. SHAPE1 and TOOLTIP come from database functions. CTS1
        // is CTS converted to two decimals, so 1.236 shows as 1.24.
        strQue = "SELECT *,DBO.GET_CATEGORY('SHAPE',SHAPE) AS SHAPE1,DBO.GET_SHAPE_TOOLTIP('SHAPE',SHAPE) AS TOOLTIP,CONVERT(DECIMAL(8,2),CTS) AS CTS1,IMAGE_3D FROM rallerexdb.dbo.STOCK WHERE PACKET_NO='" + PacketNo.Replace("'", "''") + "' ";
        dt = objDB.GetData(strQue);
        DataTable dtFM = new DataTable();
        // REPORT_NO and FM_NO key several S3 objects below. Both become empty strings when no row
        // is found, and Convert.ToString also turns DBNull into an empty string.
        string stockId = dt != null && dt.Rows.Count > 0 ? Convert.ToString(dt.Rows[0]["REPORT_NO"]) : "";
        fmno = dt != null && dt.Rows.Count > 0 ? Convert.ToString(dt.Rows[0]["FM_NO"]) : "";
        // CERTI_LINK is the last source for the certificate link. It is used only when there is no
        // FM number and no report-number PDF in S3.
        TypeIICert = dt != null && dt.Rows.Count > 0 ? dt.Rows[0]["CERTI_LINK"].ToString() : "";
        // The packet number is quoted the same way for this stored procedure call.
        objDB.GetData("DBO.SIMILAR_STONE '" + PacketNo.Replace("'", "''") + "'");
        StringBuilder SimilarUrls = new StringBuilder();

        // Sibling key: the first eight characters plus '0', so packet 123456789 gives 123456780.
        // The rough image and rough video are looked up under this key, so every packet sharing
        // the first eight characters shows the same ones. A shorter pid makes Substring throw.
        string SimilarPacket = PacketNo.Substring(0, 8) + '0';
        string certiImgSrc = "";

        // Constructing an S3FileInfo only describes a key. The bucket is queried when Exists is
        // read further down, one request per check.
        S3FileInfo RealImages = new S3FileInfo(S3Client, bucket + "/RealImages", PacketNo + ".jpg");
        S3FileInfo RealImagesViewer3 = new S3FileInfo(S3Client, bucket + "/viewer3/RealImages", PacketNo + ".jpg");
        S3FileInfo RealImagesViewer4 = new S3FileInfo(S3Client, bucket + "/viewer4/RealImages", PacketNo + ".jpg");

        // When no row exists, keys built from stockId or fmno reduce to the bare extension, such
        // as ".pdf" or ".gif".
        S3FileInfo CertiImg = new S3FileInfo(S3Client, bucket + "/CertiImages", stockId + ".pdf");
        S3FileInfo HeartImagesFile = new S3FileInfo(S3Client, bucket + "/HeartImages", PacketNo + ".jpg");
        S3FileInfo ArrowImagesFile = new S3FileInfo(S3Client, bucket + "/ArrowImages", PacketNo + ".jpg");
        S3FileInfo AssetScopeImagesFile = new S3FileInfo(S3Client, bucket + "/AssetScopeImages", PacketNo + ".jpg");
        S3FileInfo ScopeRealImages = new S3FileInfo(S3Client, bucket + "/Dark_Field_White_BG", PacketNo + ".jpg");
        S3FileInfo IdealScopeImagesFile = new S3FileInfo(S3Client, bucket + "/IDEAL_White_BG", PacketNo + ".jpg");
        S3FileInfo FlsImages = new S3FileInfo(S3Client, bucket + "/FlsImages", PacketNo + ".jpg");
        S3FileInfo OfficeLight = new S3FileInfo(S3Client, bucket + "/Office_Light_Black_BG", PacketNo + ".jpg");

        S3FileInfo DigramImages = new S3FileInfo(S3Client, bucket + "/DiagramImages", stockId + ".gif");
        S3FileInfo DigramImages1 = new S3FileInfo(S3Client, bucket + "/DiagramImages", stockId + ".jpg");

        S3FileInfo RoughImages = new S3FileInfo(S3Client, bucket + "/MFG/RoughImages", SimilarPacket + ".jpg");

        S3FileInfo RoughVideos = new S3FileInfo(S3Client, bucket + "/MFG/RoughVideo", SimilarPacket + ".html");
        S3FileInfo PlanImages = new S3FileInfo(S3Client, bucket + "/MFG/PlanImages", PacketNo + ".png");
        S3FileInfo PlottingImages = new S3FileInfo(S3Client, bucket + "/PlottingImages", PacketNo + ".gif");
        S3FileInfo PlottingImages1 = new S3FileInfo(S3Client, bucket + "/PlottingImages", stockId + ".gif");
        S3FileInfo PlottingImages2 = new S3FileInfo(S3Client, bucket + "/PlottingImages", PacketNo + ".jpg");

        S3FileInfo PlottingImages3 = new S3FileInfo(S3Client, bucket + "/PlottingImages", stockId + ".jpg");
        S3DirectoryInfo Diric_video = new S3DirectoryInfo(S3Client, "rallerexgroup", "Viewer/imaged/" + PacketNo);
        S3DirectoryInfo Diric_video1 = new S3DirectoryInfo(S3Client, "rallerexgroup", "Viewer1/imaged/" + PacketNo);
        S3DirectoryInfo Diric_videos = new S3DirectoryInfo(S3Client, "rallerexgroup", "viewer3/imaged/" + PacketNo);
        S3DirectoryInfo Diric_videos4 = new S3DirectoryInfo(S3Client, "rallerexgroup", "viewer4/imaged/" + PacketNo);

        S3FileInfo Type2Certi = new S3FileInfo(S3Client, bucket + "/TYPE_IIA", stockId + ".pdf");
        S3FileInfo GIACerti = new S3FileInfo(S3Client, bucket + "/GIA_CERTI", stockId + ".pdf");
        S3FileInfo GIACerti_New = new S3FileInfo(S3Client, bucket + "/IIDGR_CERTI", fmno + ".pdf");
        S3FileInfo RoughVideoMov = new S3FileInfo(S3Client, bucket + "/Mov", PacketNo + ".mp4");
        S3FileInfo RoughVideoMP4 = new S3FileInfo(S3Client, bucket + "/MP4", PacketNo + ".mp4");
        S3FileInfo RoughVideo4 = new S3FileInfo(S3Client, bucket + "/viewer4/MP4_Videos", PacketNo + ".mp4");
        S3FileInfo RoughVideo3 = new S3FileInfo(S3Client, bucket + "/viewer3/MP4_Videos", PacketNo + ".mp4");

        // Each folder is probed with upper- and lower-case extensions because S3 keys are
        // case-sensitive. The if-chains below try them in a fixed order and the first hit wins.
        S3FileInfo LaserCuttingImages0 = new S3FileInfo(S3Client, bucket + "/LaserSawingImages", PacketNo + ".JPG");
        S3FileInfo LaserCuttingImages1 = new S3FileInfo(S3Client, bucket + "/LaserSawingImages", PacketNo + ".PNG");
        S3FileInfo LaserCuttingImages2 = new S3FileInfo(S3Client, bucket + "/LaserSawingImages", PacketNo + ".JPEG");
        S3FileInfo LaserCuttingImages3 = new S3FileInfo(S3Client, bucket + "/LaserSawingImages", PacketNo + ".GIF");

        S3FileInfo ConningImages0 = new S3FileInfo(S3Client, bucket + "/ConingImages", PacketNo + ".JPG");
        S3FileInfo ConningImages1 = new S3FileInfo(S3Client, bucket + "/ConingImages", PacketNo + ".PNG");
        S3FileInfo ConningImages2 = new S3FileInfo(S3Client, bucket + "/ConingImages", PacketNo + ".JPEG");
        S3FileInfo ConningImages3 = new S3FileInfo(S3Client, bucket + "/ConingImages", PacketNo + ".GIF");

        S3FileInfo LaserCuttingImages4 = new S3FileInfo(S3Client, bucket + "/LaserSawingImages", PacketNo + ".jpg");
        S3FileInfo LaserCuttingImages5 = new S3FileInfo(S3Client, bucket + "/LaserSawingImages", PacketNo + ".png");
        S3FileInfo LaserCuttingImages6 = new S3FileInfo(S3Client, bucket + "/LaserSawingImages", PacketNo + ".jpeg");
        S3FileInfo LaserCuttingImages7 = new S3FileInfo(S3Client, bucket + "/LaserSawingImages", PacketNo + ".gif");

        S3FileInfo ConningImages8 = new S3FileInfo(S3Client, bucket + "/ConingImages", PacketNo + ".jpg");
        S3FileInfo ConningImages9 = new S3FileInfo(S3Client, bucket + "/ConingImages", PacketNo + ".png");
        S3FileInfo ConningImages10 = new S3FileInfo(S3Client, bucket + "/ConingImages", PacketNo + ".jpeg");
        S3FileInfo ConningImages11 = new S3FileInfo(S3Client, bucket + "/ConingImages", PacketNo + ".gif");

        // All column-based filling happens only when a row came back. The S3-based image slots
        // after this block are set whether or not it did.
        if (dt != null && dt.Rows.Count > 0)
        {
            // An empty KEY_TO_SYMBOLS shows "--", and the plotting caption then keeps its markup
            // text. A non-empty value fills both slots, with the caption prefixed by "KEY TO
            // SYMBOLS ".
            if (Convert.ToString(dt.Rows[0]["KEY_TO_SYMBOLS"]) != "")
            {
                KeyToSymbol.InnerHtml = Convert.ToString(dt.Rows[0]["KEY_TO_SYMBOLS"]);
                PlottingKeyToSymbol.InnerHtml = "KEY TO SYMBOLS " + Convert.ToString(dt.Rows[0]["KEY_TO_SYMBOLS"]);
                if ((Convert.ToString(dt.Rows[0]["KEY_TO_SYMBOLS"]).Length) > wordsTOShow)
                {
                    // Example: a 20-character key-to-symbols value exceeds 12, so the slot also
                    // carries it as titl. A 10-character value does not.
                    KeyToSymbol.Attributes["titl"] = (Convert.ToString(dt.Rows[0]["KEY_TO_SYMBOLS"]));
                }
            }
            else
            {
                KeyToSymbol.InnerHtml = "--";
            }

            // Same rule as key to symbols: empty shows "--", and text over 12 characters is also
            // copied into titl.
            if (Convert.ToString(dt.Rows[0]["REPORT_COMMENT"]) != "")
            {
                ReportComments.InnerHtml = Convert.ToString(dt.Rows[0]["REPORT_COMMENT"]);
                if ((Convert.ToString(dt.Rows[0]["REPORT_COMMENT"]).Length) > wordsTOShow)
                {
                    ReportComments.Attributes["titl"] = (Convert.ToString(dt.Rows[0]["REPORT_COMMENT"]));
                }
            }
            else
            {
                ReportComments.InnerHtml = "--";
            }

            // TYPE2_CERT is shown as is, or "--" when empty.
            if (Convert.ToString(dt.Rows[0]["TYPE2_CERT"]) != "")
            {
                TypeCert.InnerHtml = Convert.ToString(dt.Rows[0]["TYPE2_CERT"]);
            }
            else
            {
                TypeCert.InnerHtml = "--";
            }
            // Straight copies of columns into text slots. DBNull values show as empty text.
            lblPacketNo.InnerHtml = Convert.ToString(dt.Rows[0]["PACKET_NO"]);
            Rap.InnerHtml = Convert.ToString(dt.Rows[0]["RATE"]);
            Lab.InnerHtml = Convert.ToString(dt.Rows[0]["LAB"]);
            Cut.InnerHtml = Convert.ToString(dt.Rows[0]["CUT"]);
            Shape.InnerHtml = Convert.ToString(dt.Rows[0]["SHAPE1"]);
            Carat.InnerHtml = Convert.ToString(dt.Rows[0]["CTS1"]);
            Polish.InnerHtml = Convert.ToString(dt.Rows[0]["POLISH"]);
            Symmetry.InnerHtml = Convert.ToString(dt.Rows[0]["SYMM"]);
            Color.InnerHtml = Convert.ToString(dt.Rows[0]["COLOR"]);
            Clarity.InnerHtml = Convert.ToString(dt.Rows[0]["PURITY"]);
            Fls.InnerHtml = Convert.ToString(dt.Rows[0]["FLS"]);
            CrownAngle.InnerHtml = Convert.ToString(dt.Rows[0]["CROWN_ANGLE"]);
            Shade.InnerHtml = Convert.ToString(dt.Rows[0]["SHADE"]);
            TablePer.InnerHtml = Convert.ToString(dt.Rows[0]["TABLE_PER"]);
            CrownHeight.InnerHtml = Convert.ToString(dt.Rows[0]["CROWN_HEIGHT"]);
            PavAngle.InnerHtml = Convert.ToString(dt.Rows[0]["PAV_ANGLE"]);
            DepthPer.InnerHtml = Convert.ToString(dt.Rows[0]["DEPTH_PER"]);
            Length.InnerHtml = Convert.ToString(dt.Rows[0]["LENGTH_1"]);
            PavHeight.InnerHtml = Convert.ToString(dt.Rows[0]["PAV_HEIGHT"]);
            Width.InnerHtml = Convert.ToString(dt.Rows[0]["WIDTH"]);
            Girdle.InnerHtml = Convert.ToString(dt.Rows[0]["GIRDLE"]);
            Depth.InnerHtml = Convert.ToString(dt.Rows[0]["DEPTH"]);
            Culet.InnerHtml = Convert.ToString(dt.Rows[0]["CULET"]);
            CenterNatts.InnerHtml = Convert.ToString(dt.Rows[0]["CENTER_NATTS"]);
            CenterWhite.InnerHtml = Convert.ToString(dt.Rows[0]["CENTER_FEATHER"]);/// center white
            SideNatts.InnerHtml = Convert.ToString(dt.Rows[0]["SIDE_NATTS"]);
            SideWhite.InnerHtml = Convert.ToString(dt.Rows[0]["SIDE_FEATHER"]);/// side white
            TableOpen.InnerHtml = Convert.ToString(dt.Rows[0]["XTOP"]);
            PavOpen.InnerHtml = Convert.ToString(dt.Rows[0]["POP"]);
            CrownOpen.InnerHtml = Convert.ToString(dt.Rows[0]["COP"]);
            EyeClean.InnerHtml = Convert.ToString(dt.Rows[0]["EYE_CLEAN"]);
            Brilliancy.InnerHtml = Convert.ToString(dt.Rows[0]["BRILLIANCY"]);
            HandA.InnerHtml = Convert.ToString(dt.Rows[0]["HA"]);
            Ratio.InnerHtml = Convert.ToString(dt.Rows[0]["AVG_DIA"]);

            // Only an exact case-insensitive SURAT gets ", INDIA" appended to the stored spelling,
            // so "Surat" shows as "Surat, INDIA". Other locations show unchanged, and an empty
            // value clears the slot.
            if (Convert.ToString(dt.Rows[0]["MFG_LOCATION"]) != "")
            {
                if (Convert.ToString(dt.Rows[0]["MFG_LOCATION"]).ToUpper() == "SURAT")
                {
                    manufacturingUnit.InnerHtml = Convert.ToString(dt.Rows[0]["MFG_LOCATION"]) + ", INDIA";
                }
                else
                {
                    manufacturingUnit.InnerHtml = Convert.ToString(dt.Rows[0]["MFG_LOCATION"]);
                }
            }
            else
            {
                manufacturingUnit.InnerHtml = "";
            }
            GIAReportNo.InnerHtml = Convert.ToString(dt.Rows[0]["REPORT_NO"]);

            // Both URLs start empty, but the chain below always ends in an else, so both receive a
            // value whenever a row exists.
            string imgurlCountryofOrigin = "";
            string imgurlMineSrc = "";

            // A non-empty origin is also copied into titl whatever its length; an empty one shows
            // "--".
            if (Convert.ToString(dt.Rows[0]["ORIGIN"]) != "")
            {
                CountryOfOrigin.InnerHtml = Convert.ToString(dt.Rows[0]["ORIGIN"]);
                CountryOfOrigin.Attributes["titl"] = (Convert.ToString(dt.Rows[0]["ORIGIN"]));
            }
            else
            {
                CountryOfOrigin.InnerHtml = "--";
            }
            // An empty mine shows "--".
            if (Convert.ToString(dt.Rows[0]["MINES"]) != "")
            {
                RoughMine.InnerHtml = Convert.ToString(dt.Rows[0]["MINES"]);
            }
            else
            {
                RoughMine.InnerHtml = "--";
            }
            //Country of Origin,Rough Mine.
            if (((dt.Rows[0]["ORIGIN"].ToString() == "RUSSIA") && (dt.Rows[0]["MINES"].ToString() == "---")))
            {
                imgurlCountryofOrigin = "https://gemtrace.example/Certificate/img/CountryOriginsImg/RUSSIAFSDCertificatemine.jpg";
                imgurlMineSrc = "https://gemtrace.example/Certificate/img/CountryOriginsImg/gahchokueQUATALORCertificatemine.jpg";
            }
            else if (((dt.Rows[0]["ORIGIN"].ToString() == "BOT/NAM/SA/CAN/LES") && (dt.Rows[0]["MINES"].ToString() == "DTC")))
            {
                imgurlCountryofOrigin = "https://gemtrace.example/Certificate/img/CountryOriginsImg/NAMIBIAFSDCertificatemine.jpg";
                imgurlMineSrc = "https://gemtrace.example/Certificate/img/CountryOriginsImg/Blank.png";
            }
            else if (((dt.Rows[0]["ORIGIN"].ToString() == "BOT/NAM/SA/CAN") && (dt.Rows[0]["MINES"].ToString() == "DTC")))
            {
                imgurlCountryofOrigin = "https://gemtrace.example/Certificate/img/CountryOriginsImg/botswanazoomQUATALORCertificatemine.jpg";
                imgurlMineSrc = "https://gemtrace.example/Certificate/img/CountryOriginsImg/KaroweQUATALORCertificatemine.jpg";
            }
            else if (((dt.Rows[0]["ORIGIN"].ToString() == "NAMIBIA") && (dt.Rows[0]["MINES"].ToString() == "DTC")))
            {
                imgurlCountryofOrigin = "https://gemtrace.example/Certificate/img/CountryOriginsImg/NAMIBIAFSDCertificatemine.jpg";
                imgurlMineSrc = "https://gemtrace.example/Certificate/img/CountryOriginsImg/MothaeQUATALORCertificatemine.jpg";
            }
            else if (((dt.Rows[0]["ORIGIN"].ToString() == "SOUTH AFRICA") && (dt.Rows[0]["MINES"].ToString() == "DTC")))
            {
                imgurlCountryofOrigin = "https://gemtrace.example/Certificate/img/CountryOriginsImg/southafricaQUATALORCertificatemine.jpg";
                imgurlMineSrc = "https://gemtrace.example/Certificate/img/CountryOriginsImg/MothaeQUATALORCertificatemine.jpg";
            }
            else if (((dt.Rows[0]["ORIGIN"].ToString() == "CANADA") && (dt.Rows[0]["MINES"].ToString() == "DTC")))
            {
                imgurlCountryofOrigin = "https://gemtrace.example/Certificate/img/CountryOriginsImg/canadaQUATALORCertificatemine.jpg";
                imgurlMineSrc = "https://gemtrace.example/Certificate/img/CountryOriginsImg/DIAVIKFSDCertificatemine.jpg";
            }
            else if (((dt.Rows[0]["ORIGIN"].ToString() == "BRAZIL") && (dt.Rows[0]["MINES"].ToString() == "---")))
            {
                imgurlCountryofOrigin = "https://gemtrace.example/Certificate/img/CountryOriginsImg/brazilQUATALORCertificatemine.jpg";
                imgurlMineSrc = "https://gemtrace.example/Certificate/img/CountryOriginsImg/Blank.png";
            }
            else if (((dt.Rows[0]["ORIGIN"].ToString() == "CANADA") && (dt.Rows[0]["MINES"].ToString() == "RENARD")))
            {
                imgurlCountryofOrigin = "https://gemtrace.example/Certificate/img/CountryOriginsImg/canadaQUATALORCertificatemine.jpg";
                imgurlMineSrc = "https://gemtrace.example/Certificate/img/CountryOriginsImg/RENARDFSDCertificatemine.jpg";
            }

            else if (((dt.Rows[0]["ORIGIN"].ToString() == "LESOTHO") && ((dt.Rows[0]["MINES"].ToString() == "MOTHAE"))))
            {
                imgurlCountryofOrigin = "https://gemtrace.example/Certificate/img/CountryOriginsImg/lesothocircledQUATALORCertificatemine.jpg";
                imgurlMineSrc = "https://gemtrace.example/Certificate/img/CountryOriginsImg/MothaeQUATALORCertificatemine.jpg";
            }
            else if (((dt.Rows[0]["ORIGIN"].ToString() == "BOTSWANA") && ((dt.Rows[0]["MINES"].ToString() == "KAROWE"))))
            {
                imgurlCountryofOrigin = "https://gemtrace.example/Certificate/img/CountryOriginsImg/botswanazoomQUATALORCertificatemine.jpg";
                imgurlMineSrc = "https://gemtrace.example/Certificate/img/CountryOriginsImg/KaroweQUATALORCertificatemine.jpg";
            }
            else if (((dt.Rows[0]["ORIGIN"].ToString() == "CANADA") && ((dt.Rows[0]["MINES"].ToString() == "GAHCHO KUE"))))
            {
                imgurlCountryofOrigin = "https://gemtrace.example/Certificate/img/CountryOriginsImg/canadaQUATALORCertificatemine.jpg";
                imgurlMineSrc = "https://gemtrace.example/Certificate/img/CountryOriginsImg/gahchokueQUATALORCertificatemine.jpg";
            }
            else if (((dt.Rows[0]["ORIGIN"].ToString() == "ANGOLA") && (dt.Rows[0]["MINES"].ToString() == "---")))
            {
                imgurlCountryofOrigin = "https://gemtrace.example/Certificate/img/CountryOriginsImg/ANGOLAFSDCertificateMine.jpg";
                imgurlMineSrc = "https://gemtrace.example/Certificate/img/CountryOriginsImg/Blank.png";
            }
            else if (((dt.Rows[0]["ORIGIN"].ToString() == "LESOTHO") && ((dt.Rows[0]["MINES"].ToString() == "LETSENG"))))
            {
                imgurlCountryofOrigin = "https://gemtrace.example/Certificate/img/CountryOriginsImg/lesothocircledQUATALORCertificatemine.jpg";
                imgurlMineSrc = "https://gemtrace.example/Certificate/img/CountryOriginsImg/LetsengQUATALORCertificatemine.jpg";
            }
            else if (((dt.Rows[0]["ORIGIN"].ToString() == "CANADA") && ((dt.Rows[0]["MINES"].ToString() == "DIAVIK"))))
            {
                imgurlCountryofOrigin = "https://gemtrace.example/Certificate/img/CountryOriginsImg/canadaQUATALORCertificatemine.jpg";
                imgurlMineSrc = "https://gemtrace.example/Certificate/img/CountryOriginsImg/DIAVIKFSDCertificatemine.jpg";
            }
            else if ((((dt.Rows[0]["ORIGIN"].ToString() == "BOTSWANA"))) && (((dt.Rows[0]["MINES"].ToString()).Contains("--"))))
            {
                imgurlCountryofOrigin = "https://gemtrace.example/Certificate/img/CountryOriginsImg/botswanazoomQUATALORCertificatemine.jpg";
                imgurlMineSrc = "https://gemtrace.example/Certificate/img/CountryOriginsImg/KaroweQUATALORCertificatemine.jpg";
            }
            else if (((dt.Rows[0]["ORIGIN"].ToString() == "CANADA") && ((dt.Rows[0]["MINES"].ToString() == "EKATI"))))
            {
                imgurlCountryofOrigin = "https://gemtrace.example/Certificate/img/CountryOriginsImg/canadaQUATALORCertificatemine.jpg";
                imgurlMineSrc = "https://gemtrace.example/Certificate/img/CountryOriginsImg/EKATIFSDCertificatemine.jpg";
            }

            else
            {
                imgurlCountryofOrigin = "https://gemtrace.example/Certificate/img/mapIMG.png";
                imgurlMineSrc = "https://gemtrace.example/Certificate/img/CountryOriginsImg/DIAVIKFSDCertificatemine.jpg";
            }

            // Assigned after the chain so both pictures always change together for one row.
            CountryOriginImg.Src = imgurlCountryofOrigin;
            MineImg.Src = imgurlMineSrc;


            string rwtin = string.Empty;
            // The rough weight is shown in parentheses only when present, so 12.5 appears as
            // "(12.5)". An empty value shows nothing.
            if (Convert.ToString(dt.Rows[0]["ROUGH_WGT"]).Length > 0)
            {
                rwtin = "(" + dt.Rows[0]["ROUGH_WGT"].ToString() + ")";
            }
            RoughWeight.InnerHtml = rwtin;
            // The manufacturing, mining and assorting weights all show ROUGH_WGT. The laser and
            // coning weights come from their own columns.
            MFGWGT.InnerHtml = Convert.ToString(dt.Rows[0]["ROUGH_WGT"]);
            Minningwgt.InnerHtml = Convert.ToString(dt.Rows[0]["ROUGH_WGT"]);
            AssortingWgt.InnerHtml = Convert.ToString(dt.Rows[0]["ROUGH_WGT"]);
            WGTafterSplitting.InnerHtml = Convert.ToString(dt.Rows[0]["LASER_WGT"]);
            WGTafterConning.InnerHtml = Convert.ToString(dt.Rows[0]["CONING_WGT"]);
            LaserIns.InnerHtml = Convert.ToString(dt.Rows[0]["LASER_INSCRIPTION"]);
            // Space-separated summaries for the polishing, grading and certifying stages.
            string stoneDetailPolish = "", gradingDetailPolish = "", certifiyDetailPolish = "";



            // Each part is joined with a single space character, so 1.02, G, VS1, EX, EX, EX and
            // NONE give "1.02 G VS1 EX EX EX NONE". An empty column leaves a double space in its
            // place.
            stoneDetailPolish = Convert.ToString(dt.Rows[0]["MFG_WGT"]) + ' ' + Convert.ToString(dt.Rows[0]["MFG_COLOR"]) + ' ' + Convert.ToString(dt.Rows[0]["MFG_PURITY"]) + ' ' + Convert.ToString(dt.Rows[0]["MFG_CUT"]) + ' ' + Convert.ToString(dt.Rows[0]["MFG_POLISH"]) + ' ' + Convert.ToString(dt.Rows[0]["MFG_SYMM"]) + ' ' + Convert.ToString(dt.Rows[0]["MFG_FLS"]);

            gradingDetailPolish = Convert.ToString(dt.Rows[0]["QC_WGT"]) + ' ' + Convert.ToString(dt.Rows[0]["QC_COLOR"]) + ' ' + Convert.ToString(dt.Rows[0]["QC_PURITY"]) + ' ' + Convert.ToString(dt.Rows[0]["QC_CUT"]) + ' ' + Convert.ToString(dt.Rows[0]["QC_POLISH"]) + ' ' + Convert.ToString(dt.Rows[0]["QC_SYMM"]) + ' ' + Convert.ToString(dt.Rows[0]["QC_FLS"]);

            // The certified summary uses CTS1 (rounded to two decimals) and the final grading
            // columns, while the two summaries above use the MFG_ and QC_ columns.
            certifiyDetailPolish = Convert.ToString(dt.Rows[0]["CTS1"]) + ' ' + Convert.ToString(dt.Rows[0]["COLOR"]) + ' ' + Convert.ToString(dt.Rows[0]["PURITY"]) + ' ' + Convert.ToString(dt.Rows[0]["CUT"]) + ' ' + Convert.ToString(dt.Rows[0]["POLISH"]) + ' ' + Convert.ToString(dt.Rows[0]["SYMM"]) + ' ' + Convert.ToString(dt.Rows[0]["FLS"]);

            StoneDetail.InnerHtml = stoneDetailPolish;
            GradingDetail.InnerHtml = gradingDetailPolish;
            Certifiydetail.InnerHtml = certifiyDetailPolish;
            // END
            if ((dt.Rows[0]["FLS"].ToString() != "NONE") && (dt.Rows[0]["FLS"].ToString() != "NON"))
            {
                if (FlsImages.Exists)
                {
                    FlsImage.Src = Path + "FlsImages/" + PacketNo + ".jpg";
                }
                else
                {
                    FlsImage.Src = "Images/noImage.png";
                }
            }
            else
            {
                FlsImage.Src = "Images/noImage.png";
            }

            // SHAPE is compared after ToUpper, so "cm" and "CM" both map to the CB picture. An
            // unlisted shape, or one not mapped here, gets the default round picture.
            if (Convert.ToString(dt.Rows[0]["SHAPE"]).ToUpper() == "RN")
            {
                certiImgSrc = "https://gemtrace.example/Certificate/Img/certiimages/RN.png";
            }
            else if ((Convert.ToString(dt.Rows[0]["SHAPE"]).ToUpper() == "CB") || (Convert.ToString(dt.Rows[0]["SHAPE"]).ToUpper() == "CM") || (Convert.ToString(dt.Rows[0]["SHAPE"]).ToUpper() == "CS"))
            {
                certiImgSrc = "https://gemtrace.example/Certificate/Img/certiimages/CB.png";
            }
            else if ((Convert.ToString(dt.Rows[0]["SHAPE"]).ToUpper() == "EM") || (Convert.ToString(dt.Rows[0]["SHAPE"]).ToUpper() == "SE"))
            {
                certiImgSrc = "https://gemtrace.example/Certificate/Img/certiimages/EMB.png";
            }
            else if (Convert.ToString(dt.Rows[0]["SHAPE"]).ToUpper() == "BG")
            {
                certiImgSrc = "https://gemtrace.example/Certificate/Img/certiimages/BG.png";
            }
            else if (Convert.ToString(dt.Rows[0]["SHAPE"]).ToUpper() == "HT")
            {
                certiImgSrc = "https://gemtrace.example/Certificate/Img/certiimages/HT.png";
            }
            else if (Convert.ToString(dt.Rows[0]["SHAPE"]).ToUpper() == "OV")
            {
                certiImgSrc = "https://gemtrace.example/Certificate/Img/certiimages/OVAL.png";
            }
            else if (Convert.ToString(dt.Rows[0]["SHAPE"]).ToUpper() == "PC")
            {
                certiImgSrc = "https://gemtrace.example/Certificate/Img/certiimages/PC.png";
            }
            else if (Convert.ToString(dt.Rows[0]["SHAPE"]).ToUpper() == "PEAR")
            {
                certiImgSrc = "https://gemtrace.example/Certificate/Img/certiimages/PEAR.png";
            }
            else
            {
                certiImgSrc = "https://gemtrace.example/Certificate/img/RND.png";
            }
        }
        // Set outside the row check, so with no row the shape picture's Src becomes an empty
        // string.
        certificateSrc.Src = certiImgSrc;

        // Rough media use the sibling key; the plan image uses the packet itself.
        if (RoughImages.Exists)
        {
            RoughImage.Src = Path + "MFG/RoughImages/" + SimilarPacket + ".jpg";
        }
        else
        {
            RoughImage.Src = "Images/noImage.png";
        }
        // When the object is missing the frame is pointed at the placeholder image path, so the
        // frame shows that image.
        if (RoughVideos.Exists)
        {
            RoughVideo.Src = Path + "MFG/RoughVideo/" + SimilarPacket + ".html";

        }
        else
        {
            RoughVideo.Src = "Images/noImage.png";
        }
        if (PlanImages.Exists)
        {
            SarinImage.Src = Path + "MFG/PlanImages/" + PacketNo + ".png";
        }
        else
        {
            SarinImage.Src = "Images/noImage.png";
        }
        // Preference order is the viewer4 MP4, then the MP4 folder, then the Mov folder. The Mov
        // URL keeps the .mp4 extension, as does the key checked for it. If none exists, Src keeps
        // its markup value.
        if (RoughVideo4.Exists)
        {
            roughvideoss.Src = Path + "viewer4/MP4_Videos/" + PacketNo + ".mp4";
        }
        else if (RoughVideoMP4.Exists)
        {
            roughvideoss.Src = Path + "MP4/" + PacketNo + ".mp4";
        }
        else if (RoughVideoMov.Exists)
        {
            roughvideoss.Src = Path + "Mov/" + PacketNo + ".mp4";
        }
        // The top-level RealImages copy is preferred over the viewer4 one.
        if (RealImages.Exists)
        {
            RealRoughImage.Src = Path + "RealImages/" + PacketNo + ".jpg";
        }
        else if (RealImagesViewer4.Exists)
        {
            RealRoughImage.Src = Path + "viewer4/RealImages/" + PacketNo + ".jpg";
        }
        else
        {
            RealRoughImage.Src = "Images/noImage.png";
        }

        // Plotting is looked up only when the row has no FM number; otherwise the image keeps its
        // markup Src. The order is report-number GIF, packet GIF, packet JPG, then report-number
        // JPG.
        if (fmno == "")
        {
            if (PlottingImages1.Exists)
            {
                plottingImage.Src = Path + "PlottingImages/" + stockId + ".gif";

            }
            else if (PlottingImages.Exists)
            {
                plottingImage.Src = Path + "PlottingImages/" + PacketNo + ".gif";
            }
            else if (PlottingImages2.Exists)
            {
                plottingImage.Src = Path + "PlottingImages/" + PacketNo + ".jpg";
            }

            else if (PlottingImages3.Exists)
            {
                plottingImage.Src = Path + "PlottingImages/" + stockId + ".jpg";
            }

            else
            {
                plottingImage.Src = "Images/noImage.png";
            }
        }

        // With an FM number, only the FM-number PDF is considered. Otherwise the report-number PDF
        // is used, then CERTI_LINK. If all three fail, urllink keeps its markup value.
        if (fmno != "")
        {
            if (GIACerti_New.Exists)
            {
                // #zoom=100 is a PDF open parameter asking the viewer to show the document at 100
                // percent.
                certificateSrc.Attributes["urllink"] = Path + "IIDGR_CERTI/" + fmno + ".pdf#zoom=100";
            }
            else
            {
                // With an FM number but no PDF, the link points to a no-certificate image, and the
                // report-number PDF and CERTI_LINK are not tried.
                certificateSrc.Attributes["urllink"] = "Images/nocertiN.jpg";
            }
        }
        else if (CertiImg.Exists)
        {
            certificateSrc.Attributes["urllink"] = Path + "CertiImages/" + stockId + ".pdf#zoom=100";
        }
        else if (TypeIICert != string.Empty)
        {
            certificateSrc.Attributes["urllink"] = TypeIICert + "#zoom=100";
        }

        // GIF is preferred over JPG for the proportions diagram, both keyed by report number.
        if (DigramImages.Exists)
        {

            DiagramImages.Src = Path + "DiagramImages/" + stockId + ".gif";
        }
        else if (DigramImages1.Exists)
        {
            DiagramImages.Src = Path + "DiagramImages/" + stockId + ".jpg";
        }
        else
        {
            DiagramImages.Src = "Images/noImage.png";
        }
        if (HeartImagesFile.Exists)
        {
            HeartImages.Src = Path + "HeartImages/" + PacketNo + ".jpg";
        }
        else
        {
            HeartImages.Src = "Images/noImage.png";
            // The inline style is added only on fallback, so the placeholder is drawn borderless,
            // rounded and capped at 90 pixels. A found image keeps its markup style.
            HeartImages.Attributes["style"] = "border:none;border-radius:11px; max-width: 90px; max-height: 90px; ";
        }
        if (ArrowImagesFile.Exists)
        {

            ArrowImages.Src = Path + "ArrowImages/" + PacketNo + ".jpg";
        }
        else
        {
            ArrowImages.Src = "Images/noImage.png";
            ArrowImages.Attributes["style"] = "border:none;border-radius:11px; max-width: 90px; max-height: 90px; ";
        }
        if (AssetScopeImagesFile.Exists)
        {

            AssetScopeImages.Src = Path + "AssetScopeImages/" + PacketNo + ".jpg";
        }
        else
        {
            AssetScopeImages.Src = "Images/noImage.png";
            AssetScopeImages.Attributes["style"] = "border:none;border-radius:11px; max-width: 90px; max-height: 90px; ";
        }

        if (IdealScopeImagesFile.Exists)
        {
            IdealScopeImages.Src = Path + "IDEAL_White_BG/" + PacketNo + ".jpg";
        }
        else
        {
            IdealScopeImages.Src = "Images/noImage.png";
            IdealScopeImages.Attributes["style"] = "border:none;border-radius:11px; max-width: 90px; max-height: 90px; ";
        }

        // Order: JPG, jpg, PNG, png, JPEG, jpeg, GIF, gif. The URL must repeat the extension
        // exactly as the key that matched, because S3 keys are case-sensitive.
        if (LaserCuttingImages0.Exists)
        {
            LaserCuttingImages.Src = Path + "LaserSawingImages/" + PacketNo + ".JPG";
        }
        else if (LaserCuttingImages4.Exists)
        {
            LaserCuttingImages.Src = Path + "LaserSawingImages/" + PacketNo + ".jpg";
        }
        else if (LaserCuttingImages1.Exists)
        {
            LaserCuttingImages.Src = Path + "LaserSawingImages/" + PacketNo + ".PNG";
        }
        else if (LaserCuttingImages5.Exists)
        {
            LaserCuttingImages.Src = Path + "LaserSawingImages/" + PacketNo + ".png";
        }
        else if (LaserCuttingImages2.Exists)
        {
            LaserCuttingImages.Src = Path + "LaserSawingImages/" + PacketNo + ".JPEG";
        }
        else if (LaserCuttingImages6.Exists)
        {
            LaserCuttingImages.Src = Path + "LaserSawingImages/" + PacketNo + ".jpeg";
        }
        else if (LaserCuttingImages3.Exists)
        {
            LaserCuttingImages.Src = Path + "LaserSawingImages/" + PacketNo + ".GIF";
        }
        else if (LaserCuttingImages7.Exists)
        {
            LaserCuttingImages.Src = Path + "LaserSawingImages/" + PacketNo + ".gif";
        }
        else
        {
            LaserCuttingImages.Src = "Images/noImage.png";
        }

        // The same case-by-case order as the laser images, first hit wins, and the URL repeats the
        // matched extension exactly.
        if (ConningImages0.Exists)
        {
            ConningImages.Src = Path + "ConingImages/" + PacketNo + ".JPG";
        }
        else if (ConningImages8.Exists)
        {
            ConningImages.Src = Path + "ConingImages/" + PacketNo + ".jpg";
        }
        else if (ConningImages1.Exists)
        {
            ConningImages.Src = Path + "ConingImages/" + PacketNo + ".PNG";
        }
        else if (ConningImages9.Exists)
        {
            ConningImages.Src = Path + "ConingImages/" + PacketNo + ".png";
        }
        else if (ConningImages2.Exists)
        {
            ConningImages.Src = Path + "ConingImages/" + PacketNo + ".JPEG";
        }
        else if (ConningImages10.Exists)
        {
            ConningImages.Src = Path + "ConingImages/" + PacketNo + ".jpeg";
        }
        else if (ConningImages11.Exists)
        {
            ConningImages.Src = Path + "ConingImages/" + PacketNo + ".gif";
        }
        else
        {
            ConningImages.Src = "Images/noImage.png";
        }

    }
    /// <summary>
    /// Builds the advanced certificate for the pid packet and downloads it. TraceabilityCerti takes
    /// and releases ResizedImageLock itself. This handler takes the lock again only to stream the
    /// saved PDF and empty the resize folder. On FAIL it returns without writing anything, so the
    /// page renders as usual.
    /// </summary>
    protected void btnprintaspx_Click(object sender, EventArgs e)
    {
        string PacketNo = Convert.ToString(Request.QueryString["pid"].ToString());
        // Any Type other than BASIC selects the advanced layout, which never reads Logo. The "1"
        // passed here therefore has no effect.
        string certificate = TraceabilityCerti(PacketNo, "1", "Advance");
        if (certificate == "FAIL")
        {
            return;
        }

        DirectoryInfo folder = new DirectoryInfo(HttpContext.Current.Server.MapPath("~/Certificate/ResizedImage/"));
        System.Threading.Monitor.Enter(ResizedImageLock);
        try
        {
            string FileName = Request.QueryString["filename"];
            // certificate is the bare file name TraceabilityCerti returned, such as
            // AdvanceCertificate_123456789.pdf, saved directly under ~/Certificate.
            var str2 = HttpContext.Current.Server.MapPath("~/Certificate/" + certificate);
            // The download name is fixed whatever the packet, so every saved copy arrives as
            // AdvanceCertificate.pdf.
            Response.AppendHeader("content-disposition", "attachment; filename=AdvanceCertificate.pdf");
            Response.ContentType = "application/octet-stream";
            // WriteFile, Flush and Close send the PDF and end the connection, so the page markup
            // rendered later is not appended to the download.
            Response.WriteFile(str2);
            Response.Flush();
            Response.Close();
        }
        catch (Exception e1)
        {
            // A streaming failure empties the resize folder and is swallowed. The user then
            // receives whatever was already flushed, or nothing.
            foreach (System.IO.FileInfo file in folder.GetFiles())
            {
                file.Delete();
            }
        }
        finally
        {
            // On the normal path the folder is emptied here as well, so the images resized for
            // this certificate are deleted once it has been sent.
            if (System.IO.Directory.GetFiles(System.Web.HttpContext.Current.Server.MapPath("~/Certificate/ResizedImage/")).Length != 0)
            {
                foreach (System.IO.FileInfo file in folder.GetFiles())
                {
                    file.Delete();
                }
            }
            // Released after the cleanup, so a build waiting on the lock starts with an empty
            // folder on the normal path.
            System.Threading.Monitor.Exit(ResizedImageLock);
        }


    }

    /// <summary>
    /// Builds a PDF certificate for one packet and returns its file name under ~/Certificate, or
    /// FAIL on any exception. It reads the row, halves each image found in S3 into
    /// ~/Certificate/ResizedImage through ReduceImageSize and uses that local copy, lays out the
    /// BASIC or advanced HTML, renders it with HiQPdf and writes the bytes. It holds
    /// ResizedImageLock from start to end, so calls from any request run one at a time.
    /// </summary>
    [System.Web.Services.WebMethod(EnableSession = true)]
    public static string TraceabilityCerti(string PacketNo, string Logo, string Type)
    {
        DirectoryInfo folder = new DirectoryInfo(HttpContext.Current.Server.MapPath("~/Download/"));
        // Entered before the try so the finally's Exit runs only once the lock is held. Monitor is
        // re-entrant, so a caller already holding the lock on the same thread would not block
        // here.
        System.Threading.Monitor.Enter(ResizedImageLock);
        try
        {
            StringBuilder HTMLCode = new StringBuilder();
            PribevioSqlDB objDB = new PribevioSqlDB();
            // A character cap for the PDF cells, larger than the page's 12 because these values
            // are cut, not given a titl.
            string strQue = string.Empty; int wordsTOShow = 30;

            string accessKey = "YOUR_AWS_ACCESS_KEY"; string s3key = "YOUR_AWS_SECRET_KEY";
            string bucket = "rallerexgroup";
            string Url = System.Configuration.ConfigurationManager.AppSettings["S3ServiceURL"];
            // Unlike myFunction, Path here is the S3ServiceURL setting plus the bucket segment.
            // These URLs are fetched by the server in ReduceImageSize, not by a browser.
            string Path = System.Configuration.ConfigurationManager.AppSettings["S3ServiceURL"] + "/rallerexgroup/";

            AmazonS3Config amazonS3Config = new AmazonS3Config();
            amazonS3Config.ServiceURL = Url;

            var S3Client = new AmazonS3Client(accessKey, s3key, amazonS3Config);

            DataTable dt = new DataTable();
            DataTable dt1 = new DataTable();

            strQue = "SELECT *,DBO.GET_CATEGORY('SHAPE',SHAPE) AS SHAPE1,DBO.GET_SHAPE_TOOLTIP('SHAPE',SHAPE) AS TOOLTIP,CONVERT(DECIMAL(8,2),CTS) AS CTS1,IMAGE_3D FROM rallerexdb.dbo.STOCK WHERE PACKET_NO='" + PacketNo.Replace("'", "''") + "' ";
            // The same quoting as in myFunction applies: single quotes in PacketNo are doubled.
            dt = objDB.GetData(strQue);
            DataTable dtFM = new DataTable();
            string stockId = dt != null && dt.Rows.Count > 0 ? Convert.ToString(dt.Rows[0]["REPORT_NO"]) : "";
            string fmno = dt != null && dt.Rows.Count > 0 ? Convert.ToString(dt.Rows[0]["FM_NO"]) : "";

            objDB.GetData("DBO.SIMILAR_STONE '" + PacketNo.Replace("'", "''") + "'");
            StringBuilder SimilarUrls = new StringBuilder();

            // Same sibling key as on the page, so 123456789 gives 123456780. Here a pid shorter
            // than eight characters throws inside the try, and the method returns FAIL.
            string SimilarPacket = PacketNo.Substring(0, 8) + '0';


            // Only the objects that appear in the PDF are probed. The page's video and alternative
            // viewer folders are not.
            S3FileInfo RealImages = new S3FileInfo(S3Client, bucket + "/RealImages", PacketNo + ".jpg");
            S3FileInfo RealImagesViewer4 = new S3FileInfo(S3Client, bucket + "/viewer4/RealImages", PacketNo + ".jpg");

            S3FileInfo HeartImages = new S3FileInfo(S3Client, bucket + "/HeartImages", PacketNo + ".jpg");
            S3FileInfo ArrowImages = new S3FileInfo(S3Client, bucket + "/ArrowImages", PacketNo + ".jpg");
            S3FileInfo AssetScopeImages = new S3FileInfo(S3Client, bucket + "/AssetScopeImages", PacketNo + ".jpg");
            S3FileInfo IdealScopeImages = new S3FileInfo(S3Client, bucket + "/IDEAL_White_BG", PacketNo + ".jpg");
            S3FileInfo FlsImages = new S3FileInfo(S3Client, bucket + "/FlsImages", PacketNo + ".jpg");

            S3FileInfo DigramImages = new S3FileInfo(S3Client, bucket + "/DiagramImages", stockId + ".gif");

            S3FileInfo DigramImages1 = new S3FileInfo(S3Client, bucket + "/DiagramImages", stockId + ".jpg");

            S3FileInfo RoughImages = new S3FileInfo(S3Client, bucket + "/MFG/RoughImages", SimilarPacket + ".jpg");

            S3FileInfo RoughVideos = new S3FileInfo(S3Client, bucket + "/MFG/RoughVideo", SimilarPacket + ".html");
            S3FileInfo PlanImages = new S3FileInfo(S3Client, bucket + "/MFG/PlanImages", PacketNo + ".png");
            S3FileInfo PlottingImages = new S3FileInfo(S3Client, bucket + "/PlottingImages", PacketNo + ".gif");
            S3FileInfo PlottingImages1 = new S3FileInfo(S3Client, bucket + "/PlottingImages", stockId + ".gif");

            S3FileInfo PlottingImages2 = new S3FileInfo(S3Client, bucket + "/PlottingImages", PacketNo + ".jpg");

            S3FileInfo PlottingImages3 = new S3FileInfo(S3Client, bucket + "/PlottingImages", stockId + ".jpg");

            S3FileInfo LaserCuttingImages = new S3FileInfo(S3Client, bucket + "/LaserSawingImages", PacketNo + ".JPG");
            S3FileInfo LaserCuttingImages1 = new S3FileInfo(S3Client, bucket + "/LaserSawingImages", PacketNo + ".PNG");
            S3FileInfo LaserCuttingImages2 = new S3FileInfo(S3Client, bucket + "/LaserSawingImages", PacketNo + ".JPEG");
            S3FileInfo LaserCuttingImages3 = new S3FileInfo(S3Client, bucket + "/LaserSawingImages", PacketNo + ".GIF");

            S3FileInfo ConningImages = new S3FileInfo(S3Client, bucket + "/ConingImages", PacketNo + ".JPG");
            S3FileInfo ConningImages1 = new S3FileInfo(S3Client, bucket + "/ConingImages", PacketNo + ".PNG");
            S3FileInfo ConningImages2 = new S3FileInfo(S3Client, bucket + "/ConingImages", PacketNo + ".JPEG");
            S3FileInfo ConningImages3 = new S3FileInfo(S3Client, bucket + "/ConingImages", PacketNo + ".GIF");

            S3FileInfo LaserCuttingImages4 = new S3FileInfo(S3Client, bucket + "/LaserSawingImages", PacketNo + ".jpg");
            S3FileInfo LaserCuttingImages5 = new S3FileInfo(S3Client, bucket + "/LaserSawingImages", PacketNo + ".png");
            S3FileInfo LaserCuttingImages6 = new S3FileInfo(S3Client, bucket + "/LaserSawingImages", PacketNo + ".jpeg");
            S3FileInfo LaserCuttingImages7 = new S3FileInfo(S3Client, bucket + "/LaserSawingImages", PacketNo + ".gif");

            S3FileInfo ConningImages8 = new S3FileInfo(S3Client, bucket + "/ConingImages", PacketNo + ".jpg");
            S3FileInfo ConningImages9 = new S3FileInfo(S3Client, bucket + "/ConingImages", PacketNo + ".png");
            S3FileInfo ConningImages10 = new S3FileInfo(S3Client, bucket + "/ConingImages", PacketNo + ".jpeg");
            S3FileInfo ConningImages11 = new S3FileInfo(S3Client, bucket + "/ConingImages", PacketNo + ".gif");




            //Assigning Values
            string FlsImageUrl = "";
            // Each URL starts as the S3 address, is downloaded and halved into ResizedImage, then
            // replaced by the full disk path of that copy, which HiQPdf reads from the file
            // system. A missing object leaves the public placeholder URL. The HTML builders
            // compare against that exact string to pick placeholder styling, so the string must
            // stay identical in both places.
            string RoughImageUrl = "";
            string PlanImageUrl = "";
            string LaserCuttingImagesUrl = "";
            string ConningImageUrl = "";
            string RealImageUrl = "";
            string PlottingImageUrl = "";
            string DiagramImgaeUrl = "";
            string fls = "", headingImg = "", HeartImage = "", ArrowImage = "", AssetScopeImage = "", IdealScopeImage = "";
            // This read comes before the row check further down, so a null or empty query result
            // throws here and the catch returns FAIL.
            if ((dt.Rows[0]["FLS"].ToString() != "NONE") && (dt.Rows[0]["FLS"].ToString() != "NON"))
            {
                if (FlsImages.Exists)
                {
                    fls = Path + "FlsImages/" + PacketNo + ".jpg";
                    // Each target name carries a per-kind prefix such as FlsImages_ or
                    // HeartImages_, so several images of one packet share the folder without
                    // overwriting each other.
                    ReduceImageSize(0.5, fls, "~/Certificate/ResizedImage/FlsImages_" + PacketNo + ".jpg");
                    fls = System.Web.HttpContext.Current.Server.MapPath("~/Certificate/ResizedImage/FlsImages_" + PacketNo + ".jpg");
                }
                else
                {
                    fls = "https://gemtrace.example/Images/noImage.png";
                }
            }
            else
            {
                fls = "https://gemtrace.example/Images/noImage.png";
            }

            // The rough picture is keyed by the sibling packet, so its copy is named
            // RoughImages_123456780.jpg for packet 123456789.
            if (RoughImages.Exists)
            {
                RoughImageUrl = Path + "MFG/RoughImages/" + SimilarPacket + ".jpg";
                ReduceImageSize(0.5, RoughImageUrl, "~/Certificate/ResizedImage/RoughImages_" + SimilarPacket + ".jpg");
                RoughImageUrl = System.Web.HttpContext.Current.Server.MapPath("~/Certificate/ResizedImage/RoughImages_" + SimilarPacket + ".jpg");
            }
            else
            {
                RoughImageUrl = "https://gemtrace.example/Images/noImage.png";
            }

            if (PlanImages.Exists)
            {
                PlanImageUrl = Path + "MFG/PlanImages/" + PacketNo + ".png";
                ReduceImageSize(0.5, PlanImageUrl, "~/Certificate/ResizedImage/PlanImages_" + PacketNo + ".png");
                PlanImageUrl = System.Web.HttpContext.Current.Server.MapPath("~/Certificate/ResizedImage/PlanImages_" + PacketNo + ".png");
            }
            else
            {
                PlanImageUrl = "https://gemtrace.example/Images/noImage.png";
            }

            // The same extension order as on the page: JPG, jpg, PNG, png, JPEG, jpeg, GIF, gif.
            // The local copy keeps the matched extension, which ReduceImageSize's format choice
            // agrees with.
            if (LaserCuttingImages.Exists)
            {
                LaserCuttingImagesUrl = Path + "LaserSawingImages/" + PacketNo + ".JPG";
                ReduceImageSize(0.5, LaserCuttingImagesUrl, "~/Certificate/ResizedImage/LaserCuttingImages_" + PacketNo + ".JPG");
                LaserCuttingImagesUrl = System.Web.HttpContext.Current.Server.MapPath("~/Certificate/ResizedImage/LaserCuttingImages_" + PacketNo + ".JPG");
            }
            else if (LaserCuttingImages4.Exists)
            {
                LaserCuttingImagesUrl = Path + "LaserSawingImages/" + PacketNo + ".jpg";
                ReduceImageSize(0.5, LaserCuttingImagesUrl, "~/Certificate/ResizedImage/LaserCuttingImages_" + PacketNo + ".jpg");
                LaserCuttingImagesUrl = System.Web.HttpContext.Current.Server.MapPath("~/Certificate/ResizedImage/LaserCuttingImages_" + PacketNo + ".jpg");
            }
            else if (LaserCuttingImages1.Exists)
            {
                LaserCuttingImagesUrl = Path + "LaserSawingImages/" + PacketNo + ".PNG";
                ReduceImageSize(0.5, LaserCuttingImagesUrl, "~/Certificate/ResizedImage/LaserCuttingImages_" + PacketNo + ".PNG");
                LaserCuttingImagesUrl = System.Web.HttpContext.Current.Server.MapPath("~/Certificate/ResizedImage/LaserCuttingImages_" + PacketNo + ".PNG");
            }
            else if (LaserCuttingImages5.Exists)
            {
                LaserCuttingImagesUrl = Path + "LaserSawingImages/" + PacketNo + ".png";
                ReduceImageSize(0.5, LaserCuttingImagesUrl, "~/Certificate/ResizedImage/LaserCuttingImages_" + PacketNo + ".png");
                LaserCuttingImagesUrl = System.Web.HttpContext.Current.Server.MapPath("~/Certificate/ResizedImage/LaserCuttingImages_" + PacketNo + ".png");
            }
            else if (LaserCuttingImages2.Exists)
            {
                LaserCuttingImagesUrl = Path + "LaserSawingImages/" + PacketNo + ".JPEG";
                ReduceImageSize(0.5, LaserCuttingImagesUrl, "~/Certificate/ResizedImage/LaserCuttingImages_" + PacketNo + ".JPEG");
                LaserCuttingImagesUrl = System.Web.HttpContext.Current.Server.MapPath("~/Certificate/ResizedImage/LaserCuttingImages_" + PacketNo + ".JPEG");
            }
            else if (LaserCuttingImages6.Exists)
            {
                LaserCuttingImagesUrl = Path + "LaserSawingImages/" + PacketNo + ".jpeg";
                ReduceImageSize(0.5, LaserCuttingImagesUrl, "~/Certificate/ResizedImage/LaserCuttingImages_" + PacketNo + ".jpeg");
                LaserCuttingImagesUrl = System.Web.HttpContext.Current.Server.MapPath("~/Certificate/ResizedImage/LaserCuttingImages_" + PacketNo + ".jpeg");
            }
            else if (LaserCuttingImages3.Exists)
            {
                LaserCuttingImagesUrl = Path + "LaserSawingImages/" + PacketNo + ".GIF";
                ReduceImageSize(0.5, LaserCuttingImagesUrl, "~/Certificate/ResizedImage/LaserCuttingImages_" + PacketNo + ".GIF");
                LaserCuttingImagesUrl = System.Web.HttpContext.Current.Server.MapPath("~/Certificate/ResizedImage/LaserCuttingImages_" + PacketNo + ".GIF");
            }
            else if (LaserCuttingImages7.Exists)
            {
                LaserCuttingImagesUrl = Path + "LaserSawingImages/" + PacketNo + ".gif";
                ReduceImageSize(0.5, LaserCuttingImagesUrl, "~/Certificate/ResizedImage/LaserCuttingImages_" + PacketNo + ".gif");
                LaserCuttingImagesUrl = System.Web.HttpContext.Current.Server.MapPath("~/Certificate/ResizedImage/LaserCuttingImages_" + PacketNo + ".gif");
            }
            else
            {
                LaserCuttingImagesUrl = "https://gemtrace.example/Images/noImage.png";
            }

            // The coning chain here tries every extension, including upper-case GIF before gif,
            // and keeps the matched extension in the copy's name.
            if (ConningImages.Exists)
            {
                ConningImageUrl = Path + "ConingImages/" + PacketNo + ".JPG";
                ReduceImageSize(0.5, ConningImageUrl, "~/Certificate/ResizedImage/ConingImages_" + PacketNo + ".JPG");
                ConningImageUrl = System.Web.HttpContext.Current.Server.MapPath("~/Certificate/ResizedImage/ConingImages_" + PacketNo + ".JPG");
            }
            else if (ConningImages8.Exists)
            {
                ConningImageUrl = Path + "ConingImages/" + PacketNo + ".jpg";
                ReduceImageSize(0.5, ConningImageUrl, "~/Certificate/ResizedImage/ConingImages_" + PacketNo + ".jpg");
                ConningImageUrl = System.Web.HttpContext.Current.Server.MapPath("~/Certificate/ResizedImage/ConingImages_" + PacketNo + ".jpg");
            }
            else if (ConningImages1.Exists)
            {
                ConningImageUrl = Path + "ConingImages/" + PacketNo + ".PNG";
                ReduceImageSize(0.5, ConningImageUrl, "~/Certificate/ResizedImage/ConingImages_" + PacketNo + ".PNG");
                ConningImageUrl = System.Web.HttpContext.Current.Server.MapPath("~/Certificate/ResizedImage/ConingImages_" + PacketNo + ".PNG");
            }
            else if (ConningImages9.Exists)
            {
                ConningImageUrl = Path + "ConingImages/" + PacketNo + ".png";
                ReduceImageSize(0.5, ConningImageUrl, "~/Certificate/ResizedImage/ConingImages_" + PacketNo + ".png");
                ConningImageUrl = System.Web.HttpContext.Current.Server.MapPath("~/Certificate/ResizedImage/ConingImages_" + PacketNo + ".png");
            }
            else if (ConningImages2.Exists)
            {
                ConningImageUrl = Path + "ConingImages/" + PacketNo + ".JPEG";
                ReduceImageSize(0.5, ConningImageUrl, "~/Certificate/ResizedImage/ConingImages_" + PacketNo + ".JPEG");
                ConningImageUrl = System.Web.HttpContext.Current.Server.MapPath("~/Certificate/ResizedImage/ConingImages_" + PacketNo + ".JPEG");
            }
            else if (ConningImages10.Exists)
            {
                ConningImageUrl = Path + "ConingImages/" + PacketNo + ".jpeg";
                ReduceImageSize(0.5, ConningImageUrl, "~/Certificate/ResizedImage/ConingImages_" + PacketNo + ".jpeg");
                ConningImageUrl = System.Web.HttpContext.Current.Server.MapPath("~/Certificate/ResizedImage/ConingImages_" + PacketNo + ".jpeg");
            }
            else if (ConningImages3.Exists)
            {
                ConningImageUrl = Path + "ConingImages/" + PacketNo + ".GIF";
                ReduceImageSize(0.5, ConningImageUrl, "~/Certificate/ResizedImage/ConingImages_" + PacketNo + ".GIF");
                ConningImageUrl = System.Web.HttpContext.Current.Server.MapPath("~/Certificate/ResizedImage/ConingImages_" + PacketNo + ".GIF");
            }
            else if (ConningImages11.Exists)
            {
                ConningImageUrl = Path + "ConingImages/" + PacketNo + ".gif";
                ReduceImageSize(0.5, ConningImageUrl, "~/Certificate/ResizedImage/ConingImages_" + PacketNo + ".gif");
                ConningImageUrl = System.Web.HttpContext.Current.Server.MapPath("~/Certificate/ResizedImage/ConingImages_" + PacketNo + ".gif");
            }
            else
            {
                ConningImageUrl = "https://gemtrace.example/Images/noImage.png";
            }
            // Both sources write the same copy name; only one of the two branches runs.
            if (RealImages.Exists)
            {
                RealImageUrl = Path + "RealImages/" + PacketNo + ".jpg";
                ReduceImageSize(0.5, RealImageUrl, "~/Certificate/ResizedImage/RealImages_" + PacketNo + ".jpg");
                RealImageUrl = System.Web.HttpContext.Current.Server.MapPath("~/Certificate/ResizedImage/RealImages_" + PacketNo + ".jpg");
            }
            else if (RealImagesViewer4.Exists)
            {
                RealImageUrl = Path + "viewer4/RealImages/" + PacketNo + ".jpg";
                ReduceImageSize(0.5, RealImageUrl, "~/Certificate/ResizedImage/RealImages_" + PacketNo + ".jpg");
                RealImageUrl = System.Web.HttpContext.Current.Server.MapPath("~/Certificate/ResizedImage/RealImages_" + PacketNo + ".jpg");
            }
            else
            {
                RealImageUrl = "https://gemtrace.example/Images/noImage.png";
            }

            // With an FM number the plotting image is not looked up, and PlottingImageUrl stays an
            // empty string in the HTML.
            if (fmno == "")
            {
                if (PlottingImages1.Exists)
                {
                    PlottingImageUrl = Path + "PlottingImages/" + stockId + ".gif";
                    ReduceImageSize(0.5, PlottingImageUrl, "~/Certificate/ResizedImage/PlottingImages_" + stockId + ".gif");
                    PlottingImageUrl = System.Web.HttpContext.Current.Server.MapPath("~/Certificate/ResizedImage/PlottingImages_" + stockId + ".gif");

                }
                else if (PlottingImages.Exists)
                {
                    PlottingImageUrl = Path + "PlottingImages/" + PacketNo + ".gif";
                    ReduceImageSize(0.5, PlottingImageUrl, "~/Certificate/ResizedImage/PlottingImages_" + PacketNo + ".gif");
                    PlottingImageUrl = System.Web.HttpContext.Current.Server.MapPath("~/Certificate/ResizedImage/PlottingImages_" + PacketNo + ".gif");
                }
                else if (PlottingImages2.Exists)
                {
                    PlottingImageUrl = Path + "PlottingImages/" + PacketNo + ".jpg";
                    ReduceImageSize(0.5, PlottingImageUrl, "~/Certificate/ResizedImage/PlottingImages_" + PacketNo + ".jpg");
                    PlottingImageUrl = System.Web.HttpContext.Current.Server.MapPath("~/Certificate/ResizedImage/PlottingImages_" + PacketNo + ".jpg");
                }

                else if (PlottingImages3.Exists)
                {
                    PlottingImageUrl = Path + "PlottingImages/" + stockId + ".jpg";
                    ReduceImageSize(0.5, PlottingImageUrl, "~/Certificate/ResizedImage/PlottingImages_" + stockId + ".jpg");
                    PlottingImageUrl = System.Web.HttpContext.Current.Server.MapPath("~/Certificate/ResizedImage/PlottingImages_" + stockId + ".jpg");
                }

                else
                {
                    PlottingImageUrl = "https://gemtrace.example/Images/noImage.png";
                }
            }

            // The diagram is keyed by report number, GIF before JPG, as on the page.
            if (DigramImages.Exists)
            {
                DiagramImgaeUrl = Path + "DiagramImages/" + stockId + ".gif";
                ReduceImageSize(0.5, DiagramImgaeUrl, "~/Certificate/ResizedImage/DiagramImages_" + stockId + ".gif");
                DiagramImgaeUrl = System.Web.HttpContext.Current.Server.MapPath("~/Certificate/ResizedImage/DiagramImages_" + stockId + ".gif");
            }
            else if (DigramImages1.Exists)
            {
                DiagramImgaeUrl = Path + "DiagramImages/" + stockId + ".jpg";
                ReduceImageSize(0.5, DiagramImgaeUrl, "~/Certificate/ResizedImage/DiagramImages_" + stockId + ".jpg");
                DiagramImgaeUrl = System.Web.HttpContext.Current.Server.MapPath("~/Certificate/ResizedImage/DiagramImages_" + stockId + ".jpg");
            }
            else
            {
                DiagramImgaeUrl = "https://gemtrace.example/Images/noImage.png";
            }
            // Heart, arrow and both scope images follow the same pattern: one JPG key per packet,
            // halved into a prefixed copy, or the placeholder URL.
            if (HeartImages.Exists)
            {
                HeartImage = Path + "HeartImages/" + PacketNo + ".jpg";
                ReduceImageSize(0.5, HeartImage, "~/Certificate/ResizedImage/HeartImages_" + PacketNo + ".jpg");
                HeartImage = System.Web.HttpContext.Current.Server.MapPath("~/Certificate/ResizedImage/HeartImages_" + PacketNo + ".jpg");
            }
            else
            {
                HeartImage = "https://gemtrace.example/Images/noImage.png";
            }
            if (ArrowImages.Exists)
            {
                ArrowImage = Path + "ArrowImages/" + PacketNo + ".jpg";
                ReduceImageSize(0.5, ArrowImage, "~/Certificate/ResizedImage/ArrowImages_" + PacketNo + ".jpg");
                ArrowImage = System.Web.HttpContext.Current.Server.MapPath("~/Certificate/ResizedImage/ArrowImages_" + PacketNo + ".jpg");
            }
            else
            {
                ArrowImage = "https://gemtrace.example/Images/noImage.png";
            }
            if (AssetScopeImages.Exists)
            {
                AssetScopeImage = Path + "AssetScopeImages/" + PacketNo + ".jpg";
                ReduceImageSize(0.5, AssetScopeImage, "~/Certificate/ResizedImage/AssetScopeImages_" + PacketNo + ".jpg");
                AssetScopeImage = System.Web.HttpContext.Current.Server.MapPath("~/Certificate/ResizedImage/AssetScopeImages_" + PacketNo + ".jpg");
            }
            else
            {
                AssetScopeImage = "https://gemtrace.example/Images/noImage.png";
            }

            if (IdealScopeImages.Exists)
            {
                IdealScopeImage = Path + "IDEAL_White_BG/" + PacketNo + ".jpg";
                ReduceImageSize(0.5, IdealScopeImage, "~/Certificate/ResizedImage/IDEAL_White_BG_" + PacketNo + ".jpg");
                IdealScopeImage = System.Web.HttpContext.Current.Server.MapPath("~/Certificate/ResizedImage/IDEAL_White_BG_" + PacketNo + ".jpg");
            }
            else
            {
                IdealScopeImage = "https://gemtrace.example/Images/noImage.png";
            }

            // Text defaults: "--" for key to symbols, comments, type II, origin and mine, and
            // empty strings elsewhere. The row check below fills them only when a row exists.
            string KTS = "--", REPORT_COM = "--", TYPE2_CERT = "--", PACKET_NO = "", RATE = "", LAB = "", CUT = "", SHAPE1 = "", CTS1 = "", POLISH = "", SYMM = "", COLOR = "", PURITY = "", FLS = "";
            string CROWN_ANGLE = "", SHADE = "", TABLE_PER = "", CROWN_HEIGHT = "", PAV_ANGLE = "", DEPTH_PER = "", LENGTH_1 = "", PAV_HEIGHT = "", WIDTH = "";
            string GIRDLE = "", DEPTH = "", CULET = "", CENTER_NATTS = "", CENTER_FEATHER = "", SIDE_NATTS = "", SIDE_FEATHER = "", XTOP = "", POP = "", COP = "", EYE_CLEAN = "", BRILLIANCY = "", HA = "", AVG_DIA = "";
            string MFG_LOCATION = "", REPORT_NO = "", CountryOfOrigin = "--", RoughMine = "--", DownLink = "";
            string ROUGH_WGT = "", MFG_WGT = "", MINING_WGT = "", Assorting_WGT = "", LASER_WGT = "", CONING_WGT = "", LaserIns = "";
            string stoneDetailPolish = "", gradingDetailPolish = "", certifiyDetailPolish = "", StoneDetail = "", GradingDetail = "", Certifiydetail = "", PlottingKeyToSymbol = "";
            if (dt != null && dt.Rows.Count > 0)
            {
                if (Convert.ToString(dt.Rows[0]["KEY_TO_SYMBOLS"]) != "")
                {
                    // A value up to 30 characters is kept whole. A 45-character value becomes its
                    // first 30 characters plus "..", 32 characters in all.
                    KTS = Convert.ToString(dt.Rows[0]["KEY_TO_SYMBOLS"]).Length <= wordsTOShow ? Convert.ToString(dt.Rows[0]["KEY_TO_SYMBOLS"]) : Convert.ToString(dt.Rows[0]["KEY_TO_SYMBOLS"]).Substring(0, wordsTOShow) + "..";
                    // The plotting caption reuses the already shortened KTS, so both places show
                    // the same cut text. An empty value leaves the caption empty.
                    PlottingKeyToSymbol = "KEY TO SYMBOLS " + KTS;
                }
                else
                {
                    KTS = "--";
                }
                if (Convert.ToString(dt.Rows[0]["REPORT_COMMENT"]) != "")
                {
                    REPORT_COM = Convert.ToString(dt.Rows[0]["REPORT_COMMENT"]).Length <= wordsTOShow ? Convert.ToString(dt.Rows[0]["REPORT_COMMENT"]) : Convert.ToString(dt.Rows[0]["REPORT_COMMENT"]).Substring(0, wordsTOShow) + "..";
                }
                else
                {
                    REPORT_COM = "--";
                }
                if (Convert.ToString(dt.Rows[0]["TYPE2_CERT"]) != "")
                {
                    TYPE2_CERT = Convert.ToString(dt.Rows[0]["TYPE2_CERT"]);
                }
                else
                {
                    TYPE2_CERT = "--";
                }
                PACKET_NO = Convert.ToString(dt.Rows[0]["PACKET_NO"]);
                RATE = Convert.ToString(dt.Rows[0]["RATE"]);
                LAB = Convert.ToString(dt.Rows[0]["LAB"]);
                CUT = Convert.ToString(dt.Rows[0]["CUT"]);
                SHAPE1 = Convert.ToString(dt.Rows[0]["SHAPE1"]);
                CTS1 = Convert.ToString(dt.Rows[0]["CTS1"]);
                POLISH = Convert.ToString(dt.Rows[0]["POLISH"]);
                SYMM = Convert.ToString(dt.Rows[0]["SYMM"]);
                COLOR = Convert.ToString(dt.Rows[0]["COLOR"]);
                PURITY = Convert.ToString(dt.Rows[0]["PURITY"]);
                FLS = Convert.ToString(dt.Rows[0]["FLS"]);
                CROWN_ANGLE = Convert.ToString(dt.Rows[0]["CROWN_ANGLE"]);
                SHADE = Convert.ToString(dt.Rows[0]["SHADE"]);
                TABLE_PER = Convert.ToString(dt.Rows[0]["TABLE_PER"]);
                CROWN_HEIGHT = Convert.ToString(dt.Rows[0]["CROWN_HEIGHT"]);
                PAV_ANGLE = Convert.ToString(dt.Rows[0]["PAV_ANGLE"]);
                DEPTH_PER = Convert.ToString(dt.Rows[0]["DEPTH_PER"]);
                LENGTH_1 = Convert.ToString(dt.Rows[0]["LENGTH_1"]);
                PAV_HEIGHT = Convert.ToString(dt.Rows[0]["PAV_HEIGHT"]);
                WIDTH = Convert.ToString(dt.Rows[0]["WIDTH"]);
                GIRDLE = Convert.ToString(dt.Rows[0]["GIRDLE"]);
                DEPTH = Convert.ToString(dt.Rows[0]["DEPTH"]);
                CULET = Convert.ToString(dt.Rows[0]["CULET"]);
                CENTER_NATTS = Convert.ToString(dt.Rows[0]["CENTER_NATTS"]);
                CENTER_FEATHER = Convert.ToString(dt.Rows[0]["CENTER_FEATHER"]);
                SIDE_NATTS = Convert.ToString(dt.Rows[0]["SIDE_NATTS"]);
                SIDE_FEATHER = Convert.ToString(dt.Rows[0]["SIDE_FEATHER"]);
                XTOP = Convert.ToString(dt.Rows[0]["XTOP"]);
                POP = Convert.ToString(dt.Rows[0]["POP"]);
                COP = Convert.ToString(dt.Rows[0]["COP"]);
                EYE_CLEAN = Convert.ToString(dt.Rows[0]["EYE_CLEAN"]);
                BRILLIANCY = Convert.ToString(dt.Rows[0]["BRILLIANCY"]);
                HA = Convert.ToString(dt.Rows[0]["HA"]);
                AVG_DIA = Convert.ToString(dt.Rows[0]["AVG_DIA"]);
                // The same SURAT rule as on the page: "Surat" becomes "Surat, INDIA".
                if (Convert.ToString(dt.Rows[0]["MFG_LOCATION"]) != "")
                {
                    if (Convert.ToString(dt.Rows[0]["MFG_LOCATION"]).ToUpper() == "SURAT")
                    {
                        MFG_LOCATION = Convert.ToString(dt.Rows[0]["MFG_LOCATION"]) + ", INDIA";
                    }
                    else
                    {
                        MFG_LOCATION = Convert.ToString(dt.Rows[0]["MFG_LOCATION"]);
                    }
                }
                else
                {
                    MFG_LOCATION = "";
                }
                REPORT_NO = Convert.ToString(dt.Rows[0]["REPORT_NO"]);
                if (Convert.ToString(dt.Rows[0]["ORIGIN"]) != "")
                {
                    CountryOfOrigin = Convert.ToString(dt.Rows[0]["ORIGIN"]);
                }
                else
                {
                    CountryOfOrigin = "--";
                }
                if (Convert.ToString(dt.Rows[0]["MINES"]) != "")
                {
                    RoughMine = Convert.ToString(dt.Rows[0]["MINES"]);
                }
                else
                {
                    RoughMine = "--";
                }

                // DownLink is the shape picture placed in the advanced template's certificate
                // cell. The mapping is the same as on the page, including the ToUpper comparison.
                if (Convert.ToString(dt.Rows[0]["SHAPE"]).ToUpper() == "RN")
                {
                    DownLink = "https://gemtrace.example/Certificate/Img/certiimages/RN.png";
                }
                else if ((Convert.ToString(dt.Rows[0]["SHAPE"]).ToUpper() == "CB") || (Convert.ToString(dt.Rows[0]["SHAPE"]).ToUpper() == "CM") || (Convert.ToString(dt.Rows[0]["SHAPE"]).ToUpper() == "CS"))
                {
                    DownLink = "https://gemtrace.example/Certificate/Img/certiimages/CB.png";
                }
                else if ((Convert.ToString(dt.Rows[0]["SHAPE"]).ToUpper() == "EM") || (Convert.ToString(dt.Rows[0]["SHAPE"]).ToUpper() == "SE"))
                {
                    DownLink = "https://gemtrace.example/Certificate/Img/certiimages/EMB.png";
                }
                else if (Convert.ToString(dt.Rows[0]["SHAPE"]).ToUpper() == "BG")
                {
                    DownLink = "https://gemtrace.example/Certificate/Img/certiimages/BG.png";
                }
                else if (Convert.ToString(dt.Rows[0]["SHAPE"]).ToUpper() == "HT")
                {
                    DownLink = "https://gemtrace.example/Certificate/Img/certiimages/HT.png";
                }
                else if (Convert.ToString(dt.Rows[0]["SHAPE"]).ToUpper() == "OV")
                {
                    DownLink = "https://gemtrace.example/Certificate/Img/certiimages/OVAL.png";
                }
                else if (Convert.ToString(dt.Rows[0]["SHAPE"]).ToUpper() == "PC")
                {

                    DownLink = "https://gemtrace.example/Certificate/Img/certiimages/PC.png";
                }
                else if (Convert.ToString(dt.Rows[0]["SHAPE"]).ToUpper() == "PEAR")
                {
                    DownLink = "https://gemtrace.example/Certificate/Img/certiimages/PEAR.png";
                }
                else
                {
                    DownLink = "https://gemtrace.example/Certificate/img/RND.png";
                }

                //Country of Origin,Rough Mine.
                if (((dt.Rows[0]["ORIGIN"].ToString() == "RUSSIA") && (dt.Rows[0]["MINES"].ToString() == "---")))
                {
                    headingImg = "https://gemtrace.example/Certificate/img/CountryOriginsImg/gahchokueQUATALORCertificatemine.jpg";

                }
                else if (((dt.Rows[0]["ORIGIN"].ToString() == "BOT/NAM/SA/CAN/LES") && (dt.Rows[0]["MINES"].ToString() == "DTC")))
                {

                    headingImg = "https://gemtrace.example/Certificate/img/CountryOriginsImg/Blank.png";

                }
                else if (((dt.Rows[0]["ORIGIN"].ToString() == "BOT/NAM/SA/CAN") && (dt.Rows[0]["MINES"].ToString() == "DTC")))
                {

                    headingImg = "https://gemtrace.example/Certificate/img/CountryOriginsImg/KaroweQUATALORCertificatemine.jpg";

                }
                else if (((dt.Rows[0]["ORIGIN"].ToString() == "NAMIBIA") && (dt.Rows[0]["MINES"].ToString() == "DTC")))
                {

                    headingImg = "https://gemtrace.example/Certificate/img/CountryOriginsImg/MothaeQUATALORCertificatemine.jpg";


                }
                else if (((dt.Rows[0]["ORIGIN"].ToString() == "SOUTH AFRICA") && (dt.Rows[0]["MINES"].ToString() == "DTC")))
                {
                    headingImg = "https://gemtrace.example/Certificate/img/CountryOriginsImg/MothaeQUATALORCertificatemine.jpg";
                }
                else if (((dt.Rows[0]["ORIGIN"].ToString() == "CANADA") && (dt.Rows[0]["MINES"].ToString() == "DTC")))
                {
                    headingImg = "https://gemtrace.example/Certificate/img/CountryOriginsImg/DIAVIKFSDCertificatemine.jpg";
                }
                else if (((dt.Rows[0]["ORIGIN"].ToString() == "BRAZIL") && (dt.Rows[0]["MINES"].ToString() == "---")))
                {
                    headingImg = "https://gemtrace.example/Certificate/img/CountryOriginsImg/Blank.png";
                }
                else if (((dt.Rows[0]["ORIGIN"].ToString() == "CANADA") && (dt.Rows[0]["MINES"].ToString() == "RENARD")))
                {
                    headingImg = "https://gemtrace.example/Certificate/img/CountryOriginsImg/RENARDFSDCertificatemine.jpg";
                }
                else if (((dt.Rows[0]["ORIGIN"].ToString() == "LESOTHO") && ((dt.Rows[0]["MINES"].ToString() == "MOTHAE"))))
                {

                    headingImg = "https://gemtrace.example/Certificate/img/CountryOriginsImg/MothaeQUATALORCertificatemine.jpg";
                }
                else if (((dt.Rows[0]["ORIGIN"].ToString() == "BOTSWANA") && ((dt.Rows[0]["MINES"].ToString() == "KAROWE"))))
                {

                    headingImg = "https://gemtrace.example/Certificate/img/CountryOriginsImg/KaroweQUATALORCertificatemine.jpg";
                }
                else if (((dt.Rows[0]["ORIGIN"].ToString() == "CANADA") && ((dt.Rows[0]["MINES"].ToString() == "GAHCHO KUE"))))
                {
                    headingImg = "https://gemtrace.example/Certificate/img/CountryOriginsImg/gahchokueQUATALORCertificatemine.jpg";
                }
                else if (((dt.Rows[0]["ORIGIN"].ToString() == "ANGOLA") && (dt.Rows[0]["MINES"].ToString() == "---")))
                {
                    headingImg = "https://gemtrace.example/Certificate/img/CountryOriginsImg/Blank.png";
                }
                else if (((dt.Rows[0]["ORIGIN"].ToString() == "LESOTHO") && ((dt.Rows[0]["MINES"].ToString() == "LETSENG"))))
                {
                    headingImg = "https://gemtrace.example/Certificate/img/CountryOriginsImg/LetsengQUATALORCertificatemine.jpg";

                }
                else if (((dt.Rows[0]["ORIGIN"].ToString() == "CANADA") && ((dt.Rows[0]["MINES"].ToString() == "DIAVIK"))))
                {

                    headingImg = "https://gemtrace.example/Certificate/img/CountryOriginsImg/DIAVIKFSDCertificatemine.jpg";
                }
                else if (((dt.Rows[0]["ORIGIN"].ToString() == "CANADA") && ((dt.Rows[0]["MINES"].ToString() == "EKATI"))))
                {

                    headingImg = "https://gemtrace.example/Certificate/img/CountryOriginsImg/EKATIFSDCertificatemine.jpg";
                }

                else
                {
                    headingImg = "https://gemtrace.example/Certificate/img/CountryOriginsImg/DIAVIKFSDCertificatemine.jpg";
                }

                // As on the page, the manufacturing, mining and assorting weights all take
                // ROUGH_WGT.
                ROUGH_WGT = Convert.ToString(dt.Rows[0]["ROUGH_WGT"]);
                MFG_WGT = Convert.ToString(dt.Rows[0]["ROUGH_WGT"]);
                MINING_WGT = Convert.ToString(dt.Rows[0]["ROUGH_WGT"]);
                Assorting_WGT = Convert.ToString(dt.Rows[0]["ROUGH_WGT"]);

                LASER_WGT = Convert.ToString(dt.Rows[0]["LASER_WGT"]);
                CONING_WGT = Convert.ToString(dt.Rows[0]["CONING_WGT"]);
                LaserIns = Convert.ToString(dt.Rows[0]["LASER_INSCRIPTION"]);


                // The same space-joined stage summaries as on the page, e.g. "1.02 G VS1 EX EX EX
                // NONE".
                stoneDetailPolish = Convert.ToString(dt.Rows[0]["MFG_WGT"]) + ' ' + Convert.ToString(dt.Rows[0]["MFG_COLOR"]) + ' ' + Convert.ToString(dt.Rows[0]["MFG_PURITY"]) + ' ' + Convert.ToString(dt.Rows[0]["MFG_CUT"]) + ' ' + Convert.ToString(dt.Rows[0]["MFG_POLISH"]) + ' ' + Convert.ToString(dt.Rows[0]["MFG_SYMM"]) + ' ' + Convert.ToString(dt.Rows[0]["MFG_FLS"]);

                gradingDetailPolish = Convert.ToString(dt.Rows[0]["QC_WGT"]) + ' ' + Convert.ToString(dt.Rows[0]["QC_COLOR"]) + ' ' + Convert.ToString(dt.Rows[0]["QC_PURITY"]) + ' ' + Convert.ToString(dt.Rows[0]["QC_CUT"]) + ' ' + Convert.ToString(dt.Rows[0]["QC_POLISH"]) + ' ' + Convert.ToString(dt.Rows[0]["QC_SYMM"]) + ' ' + Convert.ToString(dt.Rows[0]["QC_FLS"]);
                {
                    // The surrounding braces only form a nested block; certifiyDetailPolish is
                    // declared outside it and keeps its value.
                    certifiyDetailPolish = Convert.ToString(dt.Rows[0]["CTS1"]) + ' ' + Convert.ToString(dt.Rows[0]["COLOR"]) + ' ' + Convert.ToString(dt.Rows[0]["PURITY"]) + ' ' + Convert.ToString(dt.Rows[0]["CUT"]) + ' ' + Convert.ToString(dt.Rows[0]["POLISH"]) + ' ' + Convert.ToString(dt.Rows[0]["SYMM"]) + ' ' + Convert.ToString(dt.Rows[0]["FLS"]);
                }
                StoneDetail = stoneDetailPolish;
                GradingDetail = gradingDetailPolish;
                Certifiydetail = certifiyDetailPolish;
            }
            string Url2 = "";

            // One converter serves both templates. Its shared settings are set here, and each
            // branch adjusts width and margins before converting.
            HiQPdf.HtmlToPdf converter2 = new HiQPdf.HtmlToPdf();

            // set browser width
            converter2.BrowserWidth = int.Parse("1044");

            // set how many seconds to wait for HTML page loading
            converter2.HtmlLoadedTimeout = int.Parse("1000");

            // Both templates render to a single A4 portrait layout; the advanced branch later
            // narrows BrowserWidth from 1044 to 820.
            converter2.Document.PageSize = HiQPdf.PdfPageSize.A4;

            // set PDF page orientation to Portrait or Landscape
            converter2.Document.PageOrientation = HiQPdf.PdfPageOrientation.Portrait;

            // set the delay in seconds to let the browser process the HTML code before converting the page to PDF
            converter2.WaitBeforeConvert = int.Parse("20");

            // Assigned in exactly one of the two branches below before the bytes are written.
            byte[] pdfBytes2 = null;
            // Only the exact string BASIC selects the compact layout. Any other Type, including
            // Advance or "basic" in lower case, builds the advanced one.
            if (Type == "BASIC")
            {
                Url2 = "";
                // Fonts are loaded from web URLs during conversion. local() lets an installed copy
                // of the face be used first.
                HTMLCode.Append("<html><head><style type='text/css'>");
                HTMLCode.Append("@font-face {font-family: 'Muli';font-style: normal;font-weight: 400;" +
                   "src: local('Muli'), local('Muli'), url(https://gemtrace.example/Certificate/muli/Muli.ttf) format('truetype');" +
                   "}");
                HTMLCode.Append(" @font-face {font-family: 'Muli';font-style: bold;font-weight: 700;src: local('Muli Bold'), local('Muli-Bold'), " +
                   "url(https://gemtrace.example/Certificate/muli/Muli-Bold.ttf)" +
                   " format('truetype');" +
                   "}");
                HTMLCode.Append("</style> ");

                HTMLCode.Append("</head><body>");
                // The 940-pixel frame fits inside the 1044-pixel browser width set above.
                HTMLCode.Append("<div style='width: 940px;margin:auto;border-color: #343a40 !important;border:2px solid #636669 !important;padding:10px;font-family:Muli;'>");
                HTMLCode.Append("<table style='width:100%'><tr>");
                HTMLCode.Append("<td><img src='https://gemtrace.example/Certificate/img/CertiHeading2.png' style='*height: 90px;padding-left: 20px;' /></td>");

                // Logo "0" adds the default logo, "1" leaves the cell empty, and any other value
                // is treated as an app-relative path to a logo image.
                if (Logo == "0")
                {
                    HTMLCode.Append("<td><img style='max-height: 80px;border-radius:initial;float:right;' src='https://gemtrace.example/Certificate/img/RallerexLogoHd_145.png' /></td>");


                }
                else if (Logo == "1")
                {
                    HTMLCode.Append("<td></td>");
                }
                else
                {
                    // The HTML is converted with an empty base URL, which leaves relative paths
                    // nothing to resolve against. The value is therefore replaced by its disk
                    // path.
                    Logo = System.Web.HttpContext.Current.Server.MapPath(Logo);
                    HTMLCode.Append("<td><img style='max-height: 80px;border-radius:initial;float:right;' src='" + Logo + "' /></td>");

                }
                HTMLCode.Append("</tr></table>");

                HTMLCode.Append("<table style='width:100%;padding-top: 5px;'>");
                HTMLCode.Append("<tr><td><fieldset style='border-radius: 15px;padding: 0px 3px 0 15px;border: 2px solid #797979;'>");
                HTMLCode.Append("<table style='width:100%'><tr><td style='font-size:15px;font-weight:bold;text-align:center;padding-bottom: 3px;'> ");
                // Values are inserted as raw text, so any markup in a column becomes part of the
                // certificate HTML.
                HTMLCode.Append("<div style='display: contents;'>Diamond ID : <span runat='server' id='lblPacketNo'>" + PACKET_NO + "</span></div> ");
                HTMLCode.Append("</td></tr> </table></fieldset></td></tr>");

                HTMLCode.Append("<tr><td><fieldset style='border-radius: 15px;padding: 0px 3px 0 15px;border: 2px solid #797979;'>");
                HTMLCode.Append("<legend style='padding: 1px 6px 4px 5px;font-size: 16px;color: white;background: #373938;border-radius: 5px;font-weight: 600;'>ROUGH DETAILS</legend>");

                HTMLCode.Append("<table style='width:100%'><tr><td><table>");
                HTMLCode.Append("<tr><td style='font-size:15px;font-weight:bold'>Country of Origin: <span  id='Countryoforigin'>" + CountryOfOrigin + "</span></td></tr>");
                HTMLCode.Append("<tr><td style='font-size:15px;font-weight:bold'>Rough Mine: <span  id='RoughMine'>" + RoughMine + "</span></td></tr>");
                HTMLCode.Append("<tr><td style='font-size:15px;font-weight:bold'>Rough weight: <span  id='RoughWgt'>" + ROUGH_WGT + "</span></td></tr>");
                HTMLCode.Append("<tr><td style='font-size:15px;font-weight:bold'>Manufacturing Location: <span  id='ManufactoringUnit'>" + MFG_LOCATION + "</span></td></tr>");
                HTMLCode.Append("</table></td>");
                HTMLCode.Append("<td><div style='text-align: center;margin-top: -15px;margin-right: 8px;'>");

                HTMLCode.Append("<p style='margin-left: 28px;font-size: 12px;'>&nbsp;&nbsp;&nbsp;</p>");
                HTMLCode.Append("</div>");


                HTMLCode.Append("</td>");
                HTMLCode.Append("<td><div style='text-align: center;margin-top: -15px;margin-right: 8px;'>");
                HTMLCode.Append("<p style='margin-left: 28px;font-size: 12px;'>&nbsp;&nbsp;&nbsp;</p>");
                HTMLCode.Append("</div>");
                HTMLCode.Append("</td>");

                HTMLCode.Append("<td style='float:right'><div style='float:left;text-align: center;margin-top: -15px;margin-right: 8px;'>");
                HTMLCode.Append(" <p style='margin: 0px;font-size: 12px;'>ROUGH</p>");
                // The placeholder test changes only the styling: the placeholder gets a bare size
                // cap, and a real image gets a fixed 110 by 95 pixel rounded box.
                if (RoughImageUrl == "https://gemtrace.example/Images/noImage.png")
                {

                    HTMLCode.Append("<div  style=''><img src='" + RoughImageUrl + "'  id='RoughImage' style='max-width:100px;max-height:100px;min-width:100px;' /></div>");
                }
                else
                {
                    HTMLCode.Append("<div style='width:110px;height:95px;'><img src='" + RoughImageUrl + "'  id='RoughImage' style='width:100%;height:100%;border-radius: 10px;border-radius: 10px;' /></div>");
                }
                HTMLCode.Append("</div><div style='float:left;text-align: center;margin-top: -15px;margin-right: 8px;'>");
                HTMLCode.Append("<p style='margin: 0px;font-size: 12px;'>SARINE</p>");
                if (PlanImageUrl == "https://gemtrace.example/Images/noImage.png")
                {
                    HTMLCode.Append("<div style=''><img src='" + PlanImageUrl + "'  id='SarinImage' style='max-width:100px;max-height:100px;' /></div>");
                }
                else
                {
                    HTMLCode.Append("<div style='width:110px;height:95px;'><img src='" + PlanImageUrl + "'  id='SarinImage' style='width:100%;height:100%;border-radius: 10px;' /></div>");
                }
                HTMLCode.Append("</div><div style='float:left;text-align: center;margin-top: -15px;margin-right: 8px;'>");

                HTMLCode.Append("<p style='margin: 0px;font-size: 12px;'>POLISH</p>");
                if (RealImageUrl == "https://gemtrace.example/Images/noImage.png")
                {
                    HTMLCode.Append("<div style='float:left;text-align: center;'><img src='" + RealImageUrl + "'  id='PolishImages' style='max-width:100px;max-height:100px;' />");
                }
                else
                {
                    HTMLCode.Append("<div style='float:left;text-align: center;width:110px;height:95px;'><img src='" + RealImageUrl + "'  id='PolishImages' style='width:100%;height:100%;border-radius: 10px;' />");
                }
                HTMLCode.Append("</div></div>");

                HTMLCode.Append("</td></tr></table></fieldset></td></tr></table>");

                HTMLCode.Append(" <table style='width:100%;padding-top: 5px;'><tr><td>");
                HTMLCode.Append("<fieldset style='border-radius: 15px;padding: 0px 3px 0 15px;border: 2px solid #797979;'>");
                HTMLCode.Append("<legend style='padding: 1px 6px 4px 5px;font-size: 16px;color: white;background: #373938;border-radius: 5px;font-weight: 600;'>POLISHED PROPERTIES</legend>");
                HTMLCode.Append("<table style='text-align:center; width:100%;'><tr><td>");
                // A four-column grid of label and value pairs. Key to symbols and comments span
                // three columns because their text can run to 32 characters.
                HTMLCode.Append("<table style='width: 470px;border-collapse: collapse;margin: 11px 0px 10px 0px;'>");
                HTMLCode.Append("<tr><td colspan='4' style='border: 1px solid #2b2727;padding: 1px 10px;font-weight:bold;font-size: 15px;text-align: center;'>");
                HTMLCode.Append("<div style='margin-bottom: 2px;'>GIA Report No : <span runat='server' id='GIAReportNo'>" + REPORT_NO + "</span></div></td></tr>");
                HTMLCode.Append("<tr><td style='border: 1px solid #2b2727;padding: 1px 10px;font-weight:bold;font-size: 14px;text-align: center;'>LAB</td>");
                HTMLCode.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;'><span  id='Lab'>" + LAB + "</span></td>");

                HTMLCode.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;font-weight:bold;font-size: 14px;text-align: center;'>CUT</td>");
                HTMLCode.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;'><span  id='Cut'>" + CUT + "</span></td>");

                HTMLCode.Append("</tr><tr>");
                HTMLCode.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;font-weight:bold;font-size: 14px;text-align: center;'>SHAPE</td>");
                HTMLCode.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;'><span  id='Shape'>" + SHAPE1 + "</span></td>");
                HTMLCode.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;font-weight:bold;font-size: 14px;text-align: center;'>POLISH</td>");
                HTMLCode.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;'><span  id='Polish'>" + POLISH + "</span></td>");
                HTMLCode.Append("</tr><tr>");
                HTMLCode.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;font-weight:bold;font-size: 14px;text-align: center;'>CARAT</td>");
                HTMLCode.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;'><span  id='Carat'>" + CTS1 + "</span></td>");


                HTMLCode.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;font-weight:bold;font-size: 14px;text-align: center;'>SYMMETRY</td>");
                HTMLCode.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;'><span  id='Symmetry'>" + SYMM + "</span></td>");
                HTMLCode.Append("</tr><tr>");
                HTMLCode.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;font-weight:bold;font-size: 14px;text-align: center;'>COLOR</td>");
                HTMLCode.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;'><span  id='Color'>" + COLOR + "</span></td>");

                HTMLCode.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;font-weight:bold;font-size: 14px;text-align: center;'>FLUORESCENCE</td>");
                HTMLCode.Append(" <td style='border: 1px solid #2b2727;padding: 1px 10px;'><span  id='Fls'>" + FLS + "</span></td>");
                HTMLCode.Append("</tr><tr><td style='border: 1px solid #2b2727;padding: 1px 10px;font-weight:bold;font-size: 14px;text-align: center;'>CLARITY</td>");
                HTMLCode.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;'><span  id='Clarity'>" + PURITY + "</span></td>");

                HTMLCode.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;font-weight:bold;font-size: 14px;text-align: center;'>SHADE</td>");
                HTMLCode.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;'><span  id='Shade'>" + SHADE + "</span></td>");
                HTMLCode.Append("</tr><tr>");
                HTMLCode.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;font-weight:bold;font-size: 14px;text-align: center;'>KEY TO SYMBOLS</td>");
                // KTS and REPORT_COM are the 30-character shortened forms, not the full column
                // values.
                HTMLCode.Append("<td colspan='3' style='font-size: 12px;text-align: left;border: 1px solid #2b2727;padding: 1px 10px;'><span  id='KeyToSymbol'>" + KTS + "</span></td>");
                HTMLCode.Append("</tr><tr>");
                HTMLCode.Append(" <td style='width: 145px;border: 1px solid #2b2727;padding: 1px 4px;font-weight:bold;font-size: 14px;text-align: center;'>REPORT COMMENTS</td>");
                HTMLCode.Append("<td colspan='3' style='font-size: 12px;text-align: left;border: 1px solid #2b2727;padding: 1px 10px;'><span  id='ReportComment'>" + REPORT_COM + "</span></td>");
                HTMLCode.Append("</tr></table></td><td style='float:right;vertical-align: top;'>");
                HTMLCode.Append("<div style='float:left;text-align: center;margin-right: 8px;'>");
                HTMLCode.Append(" <p style='margin: 0px;font-size: 12px;'>HEART</p><div style='max-height: 120px;'>");
                if (HeartImage == "https://gemtrace.example/Images/noImage.png")
                {
                    HTMLCode.Append("<img src='" + HeartImage + "' id='HeartImages'  style='max-width: 105px;max-height:105px; position : relative;top: 0px;border: none;' />");
                }
                else
                {
                    HTMLCode.Append("<img src='" + HeartImage + "' id='HeartImages'  style='max-width: 105px;max-height:105px; position : relative;top: 0px;border: 1px solid;border-radius: 10px;' />");
                }
                HTMLCode.Append("</div></div><div style='float:left;text-align: center;margin-right: 8px;'>");


                HTMLCode.Append("<p style='margin: 0px;font-size: 12px;'>ARROW</p><div style='height: 120px;'>");
                if (ArrowImage == "https://gemtrace.example/Images/noImage.png")
                {
                    HTMLCode.Append(" <img src='" + ArrowImage + "'  id='ArrowImages' style='max-width: 105px;max-height: 105px;position: relative;top: 0px;border:none;' />");
                }
                else
                {
                    HTMLCode.Append(" <img src='" + ArrowImage + "'  id='ArrowImages' style='max-width: 105px;max-height: 105px;position: relative;top: 0px;border: 1px solid;border-radius: 10px;' />");
                }
                HTMLCode.Append("</div></div><div style='float:left;text-align: center;margin-right: 8px;'>");

                HTMLCode.Append("<p style='margin: 0px;font-size: 12px;'>FLUORESCENCE</p>");
                // fls holds a disk path when an image was found. A black rounded box then frames
                // it; the placeholder gets no box.
                if (fls == "https://gemtrace.example/Images/noImage.png")
                {
                    HTMLCode.Append("<div style='float:left;text-align: center;'><img src='" + fls + "'  id='FlsImages' style='max-height:105px;max-width: 105px;none;' />");
                }
                else
                {
                    HTMLCode.Append("<div style='width:105px;background-color: black;border-radius: 10px;float:left;text-align: center;height: 83px;'><img src='" + fls + "'  id='FlsImages' style='height:97%;max-height:105px;max-width: 105px;border: 1px solid;border-radius: 10px;' />");
                }
                HTMLCode.Append("</div></div></td></tr></table></fieldset></td></tr></table>");

                HTMLCode.Append("<table style='width:100%;padding-top: 5px;'> <tr><td>");
                HTMLCode.Append("<fieldset style='border-radius: 15px;padding: 0px 3px 0 15px;border: 2px solid #797979;'>");
                HTMLCode.Append("<legend style='padding: 1px 6px 4px 5px;font-size: 16px;color: white;background: #373938;border-radius: 5px;font-weight: 600;'>ADDITIONAL DETAILS</legend>");
                HTMLCode.Append("<table style='width:100%;margin-bottom: 15px;'><tr><td style='width: 210px;vertical-align: top;'>");
                HTMLCode.Append("<table style='margin-top: 10px;margin-left:-4px; width: 210px;border-collapse: collapse;overflow:hidden;border-top-left-radius:10px;border-top-right-radius:10px;white-space: nowrap;margin-bottom: 15px;'>");
                HTMLCode.Append("<tr><td colspan='2' style='border: 1px solid #2b2727;padding: 1px 10px;font-weight:bold;font-size: 14px;background-color: #2b2727;color: white;'>Measurements</td><td></td></tr>");
                HTMLCode.Append("<tr><td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'>Table %</td>");
                HTMLCode.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'><span  id='TablePer'>" + TABLE_PER + "</span></td></tr>");
                HTMLCode.Append("<tr><td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'>Depth %</td>");
                HTMLCode.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'><span  id='DepthPer'>" + DEPTH_PER + "</span></td></tr>");
                HTMLCode.Append("<tr><td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'>Length</td>");
                HTMLCode.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'><span  id='Length'>" + LENGTH_1 + "</span></td></tr>");
                HTMLCode.Append("<tr><td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'>Width</td>");
                HTMLCode.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'><span  id='Width'>" + WIDTH + "</span></td></tr>");
                HTMLCode.Append("<tr><td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'>Depth</td>");
                HTMLCode.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'><span  id='Depth'>" + DEPTH + "</span></td></tr>");
                HTMLCode.Append("<tr><td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'>Ratio</td>");
                HTMLCode.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'><span  id='Ration'>" + AVG_DIA + "</span></td></tr>");
                HTMLCode.Append("<tr><td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'>Crown Angle</td>");
                HTMLCode.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'><span  id='CrownAngle'>" + CROWN_ANGLE + "</span></td></tr>");
                HTMLCode.Append("<tr><td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'>Crown Height</td>");
                HTMLCode.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'><span  id='CrownHeight'>" + CROWN_HEIGHT + "</span></td></tr>");
                HTMLCode.Append("<tr><td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'>Pav Angle</td>");
                HTMLCode.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'><span  id='PavAngle'>" + PAV_ANGLE + "</span></td></tr>");
                HTMLCode.Append("<tr><td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'>Pav Height</td>");
                HTMLCode.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'><span  id='PavHeight'>" + PAV_HEIGHT + "</span></td></tr>");
                HTMLCode.Append("<tr><td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'>Girdle</td>");
                HTMLCode.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'><span  id='Girdle'>" + GIRDLE + "</span></td></tr>");
                HTMLCode.Append("<tr><td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'>Culet</td>");
                HTMLCode.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'><span  id='Culet'>" + CULET + "</span></td></tr>");
                HTMLCode.Append("</table></td><td style='width: 220px;vertical-align: top;'>");
                HTMLCode.Append("<table style='margin-top: 10px;margin-left:-6px;margin-right:8px; width: 220px;border-collapse: collapse;overflow:hidden; border-top-left-radius:10px;border-top-right-radius:10px;white-space: nowrap;margin-bottom: 15px;'>");
                HTMLCode.Append("<tr><td colspan='2' style='border: 1px solid #2b2727;padding: 1px 10px;font-weight:bold;font-size: 14px;background-color: #2b2727;color: white;'>Inclusion & Other Details</td><td></td></tr>");
                HTMLCode.Append("<tr><td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'>Center Natts</td>");
                HTMLCode.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'><span  id='CenterNattas'>" + CENTER_NATTS + "</span></td></tr>");
                HTMLCode.Append("<tr><td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'>Side Natts</td>");
                HTMLCode.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'><span  id='SideNatts'>" + SIDE_NATTS + "</span></td></tr>");
                HTMLCode.Append("<tr><td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'>Center White</td>");
                HTMLCode.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'><span  id='CenterWhite'>" + CENTER_FEATHER + "</span></td></tr>");
                HTMLCode.Append("<tr><td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'>Side White</td>");
                HTMLCode.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'><span  id='SideWhite'>" + SIDE_FEATHER + "</span></td></tr>");
                HTMLCode.Append("<tr><td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'>Table Open</td>");
                HTMLCode.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'><span  id='TableOpen'>" + XTOP + "</span></td></tr>");
                HTMLCode.Append("<tr><td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'>Crown Open</td>");
                HTMLCode.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'><span  id='CrownOpen'>" + COP + "</span></td></tr>");
                HTMLCode.Append(" <tr><td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'>Pavillion Open</td>");
                HTMLCode.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'><span  id='PavOpen'>" + POP + "</span></td></tr>");
                HTMLCode.Append("<tr><td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'>Eye Clean</td>");
                HTMLCode.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'><span  id='EyeClean'>" + EYE_CLEAN + "</span></td></tr>");
                HTMLCode.Append("<tr><td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'>Heart & Arrow</td>");
                HTMLCode.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'><span  id='HAndA'>" + HA + "</span></td></tr>");
                HTMLCode.Append("<tr><td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'>Brilliancy</td>");
                HTMLCode.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'><span  id='Brillancy'>" + BRILLIANCY + "</span></td></tr>");
                HTMLCode.Append("<tr><td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'>Type2 Cert</td>");
                HTMLCode.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'><span  id='TypeCert'>" + TYPE2_CERT + "</span></td></tr>");
                HTMLCode.Append("<tr><td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'>Laser Ins.</td>");
                HTMLCode.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'><span  id='LaserInscription'>" + LaserIns + "</span></td></tr>");
                HTMLCode.Append("</table></td><td><table><tr><td><table><tr><td colspan='2'>");
                HTMLCode.Append("<div style='float:left;text-align: center;margin-right: 8px;'>");
                HTMLCode.Append("<p style='margin: 0px;font-size: 12px;'>IDEAL SCOPE</p><div style='height: 150px;'>");
                // Placeholders are drawn smaller and shifted; real scope images get up to 150
                // pixels.
                if (IdealScopeImage == "https://gemtrace.example/Images/noImage.png")
                {
                    HTMLCode.Append("<img src='" + IdealScopeImage + "'  id='IdeaScope' style='max-width: 130px;max-height:130px; position: relative;margin-left: 20px;border-radius: 0px;top: 10px;' />");
                }
                else
                {
                    HTMLCode.Append("<img src='" + IdealScopeImage + "'  id='IdeaScope' style='max-width: 150px;max-height:150px; position: relative;' />");
                }
                HTMLCode.Append("</div></div></td></tr>");
                HTMLCode.Append("<tr><td><div style='height: 15px;width: 15px;font-size: 12px;float: left;background-color: #d8173d;margin-right: 8px;position: relative;top: -7px;'></div> <span style='font-size: 12px;position: relative;top: -9px;' class='bottomline'>Brightness</span></td>");
                HTMLCode.Append("<td><div style='height: 15px;width: 15px;font-size: 12px;float: left;background-color: #faf7fa;margin-right: 8px;border: 1px solid #000;position: relative;top: -7px;'></div> <span style='font-size: 12px;position: relative;top: -9px;' class='bottomline'>Light Leakage</span></td>");
                HTMLCode.Append("</tr><tr><td><div style='height: 15px;width: 15px;font-size: 12px;float: left;background-color: #685c5c;margin-right: 8px;position: relative;top: -7px;'></div> <span style='font-size: 12px;position: relative;top: -9px;' class='bottomline'>Contrast</span>");
                HTMLCode.Append("</td></tr></table></td>");
                HTMLCode.Append("<td><table><tr><td colspan='2'><div style='float:left;text-align: center;margin-right: 8px;'>");
                HTMLCode.Append("<p style='margin: 0px;font-size: 12px;'>ASET SCOPE</p> <div style='height: 150px;'>");
                if (AssetScopeImage == "https://gemtrace.example/Images/noImage.png")
                {
                    HTMLCode.Append("<img src='" + AssetScopeImage + "'  id='AssetScopeImages' style='max-width: 130px;max-height:130px; position: relative;margin-left: 20px;border-radius: 0px;top: 10px;' />");
                }
                else
                {
                    HTMLCode.Append("<img src='" + AssetScopeImage + "'  id='AssetScopeImages' style='max-width: 150px;max-height:150px;position: relative;' />");
                }
                HTMLCode.Append("</div></div></td></tr><tr><td><div style='height: 15px;width: 15px;float: left;background-color: #9f220f;margin-right: 8px;position: relative;top: -7px;'></div> <span style='font-size: 12px;position: relative;top: -9px;' class='bottomline'>Brightness</span>");
                HTMLCode.Append("</td><td><div style='height: 15px;width: 15px;font-size: 12px;float: left;background-color: #316835;margin-right: 8px;position: relative;top: -7px;'></div> <span style='font-size: 12px;position: relative;top: -9px;' class='bottomline'>Less Bright</span></td>");
                HTMLCode.Append("</tr><tr><td><div style='height: 15px;width: 15px;font-size: 12px;float: left;background-color: #444a7b;margin-right: 8px;position: relative;top: -7px;'></div> <span style='font-size: 12px;position: relative;top: -9px;' class='bottomline'>Contrast</span>");
                HTMLCode.Append("</td><td><div style='height: 15px;width: 15px;font-size: 12px;float: left;background-color: #7f7ba8;margin-right: 8px;position: relative;top: -7px;'></div> <span style='font-size: 12px;position: relative;top: -9px;' class='bottomline'>Light Leakage</span>");
                HTMLCode.Append("</td></tr></table></td></tr>");
                HTMLCode.Append("<tr><td colspan='2'><p style='margin: 0;'>IDEAL scope and ASET Scope are simple tools used to evaluate the light performance of a diamond.");
                HTMLCode.Append("</p><p style='margin: 0;'>A diamond that reflect a lot of light back to the viewer will be full of brilliance, fire and scintillation.");
                HTMLCode.Append("</p></td></tr></table></td></tr></table></fieldset></td></tr></table>");

                HTMLCode.Append("<table style='width:100%;padding-top: 5px;'><tr><td>");
                HTMLCode.Append("<fieldset style='border-radius: 15px;padding: 0px 3px 0 15px;border: 2px solid #797979;'>");
                HTMLCode.Append("<legend style='padding: 1px 6px 4px 5px;font-size: 16px;color: white;background: #373938;border-radius: 5px;font-weight: 600;'>GIA INFORMATION</legend>");
                HTMLCode.Append(" <table style='width:80%;margin-top: 10px;margin:auto'><tr><td style='width:50%'>");
                HTMLCode.Append("<div style='height:210px;text-align:center;'><p style='margin: 0px;font-size: 12px;background-color: #a1946a;color: white;'>PROPORTIONS</p>");
                // The diagram and plotting cells use the disk paths or placeholder set above. The
                // plotting src is empty when the row has an FM number.
                HTMLCode.Append("<img src='" + DiagramImgaeUrl + "'  id='Diagram' style='max-width: 315px;max-height: 160px;position: relative;top: 12px;' />");
                HTMLCode.Append("</div></td><td style='width:50%'><div style='height:210px;text-align:center;'>");
                HTMLCode.Append("<p style='margin: 0px;font-size: 12px;background-color: #a1946a;color: white;'>CLARITY CHARACTERISTICS</p>");
                HTMLCode.Append("<img src='" + PlottingImageUrl + "'  id='Plotting' style='max-width: 315px;max-height: 160px;position: relative;top: 12px;' />");
                HTMLCode.Append("</div></td></tr></table></fieldset></td></tr></table></div></body></html>");
                // The BASIC page keeps the wider browser and small margins, with the larger value
                // giving room at one edge.
                converter2.Document.Margins = new HiQPdf.PdfMargins(4, 4, 40, 4);
                // The empty second argument is the base URL, so every image in the HTML must be an
                // absolute URL or a disk path.
                pdfBytes2 = converter2.ConvertHtmlToMemory(HTMLCode.ToString(), "");
                // The basic file is named after the packet, e.g. BasicCertificate_123456789.pdf.
                Url2 = "BasicCertificate_" + PacketNo + ".pdf";
            }
            else
            {
                // The advanced layout: a bordered A4 box with three columns of properties, a stage
                // timeline and stage pictures.
                Url2 = "";
                HTMLCode.Append("<html><head><style type='text/css'>");
                HTMLCode.Append("@font-face {font-family: 'Muli';font-style: normal;font-weight: 400;" +
                        "src: local('Muli'), local('Muli'), url(https://gemtrace.example/Certificate/muli/Muli.ttf) format('truetype');" +
                        "}");
                HTMLCode.Append(" @font-face {font-family: 'Muli';font-style: bold;font-weight: 700;src: local('Muli Bold'), local('Muli-Bold'), " +
                        "url(https://gemtrace.example/Certificate/muli/Muli-Bold.ttf)" +
                        " format('truetype');" +
                        "}");
                HTMLCode.Append("@font-face {font-family: 'Fabiolo-Regular';font-style: normal;font-weight: 400;" +
                                    "src: local('Fabiolo-Regular'),local('Fabiolo-Regular'), url('https://gemtrace.example/Certificate/Fabiolo/Printfont/Fabiolo-Regular.otf') format('opentype');" +
                            "}");
                // The outer box is sized to A4 in centimetres (21 by 29.7), the same page the
                // converter produces.
                HTMLCode.Append("div[size='A4'] {width: 21cm; height: 29.7cm;background: white;*display: block;margin: 0 auto;margin-bottom: 0.5cm;}");
                HTMLCode.Append(".firstTd table, .firstTd table span, .firstTd table tr th, .firstTd table tr td .Fontsize, #tblIncDet tbody tr td, #tblIncDet th {font-size: 8px !important;}");
                HTMLCode.Append(".leftLineScroll {margin-top: 10px; margin-bottom: 10px;height: 0px; width: 10px;border: 1px solid #0da957;position: relative;left: -23px;}");
                HTMLCode.Append(".imageheight img,.imageheight1 img{width: 61px !important;margin-left: 2px;margin-right: 2px;position: relative;z-index: 999;}");
                HTMLCode.Append(".imageheight,.imageheight1 {float: left;height: 114px !important;position: relative;}.thirdTR {height: 110px;}");
                HTMLCode.Append(" .secondImageThirdTb {max-width: 72px;min-width: 60px;max-height: 72px;position: relative;left: 0px;min-height: 60px;border-radius: 4px;}#tbl3 span {font-size: 11px;}.gapbetweenimagefont {position: relative;left: 7px;font-size:9px !important;}");
                HTMLCode.Append(".imageheight:after {content: '';display: block;position: absolute; height: 136px;right: 26px;background-image: url(https://gemtrace.example/Images/BorderImage.png);width: 10px;}");
                HTMLCode.Append("table#tblIncDet tr th {background-color:#4b4c4d !important}table#tblIncDet tr td:first-child,table#tblMeasurement tr td:first-child { border-left: 0px solid #4b4c4d !important;*border-left-color: #4b4c4d; font-weight: bold ;text-align: center;font-size: 10px;border-right: 1px solid #ccc !important;border-top: 1px solid #ccc !important;}");
                HTMLCode.Append("table#tblIncDet tr td,table#tblMeasurement tr td {border: 0px solid #c7c8ca !important;border-right: 0px solid #c7c8ca !important;text-align: center;border-top: 1px solid #c7c8ca !important;}");
                HTMLCode.Append("table#tblPolishProp1 tr td:first-child {*border-left: 1px solid #4b4c4d !important;font-weight: bold ;text-align: center;font-size: 10px;border-right: 1px solid #ccc !important;border-top: 1px solid #ccc !important;}");
                HTMLCode.Append("table#tblPolishProp1 tr td{border: 0px solid #c7c8ca !important;border-right: 1px solid #c7c8ca !important;text-align: center;border-top: 1px solid #ccc !important;}table#tblPolishProp1 tr td:last-child {border-right: 0px solid #4b4c4d !important;}");
                HTMLCode.Append("</style> ");

                HTMLCode.Append("</head><body>");

                HTMLCode.Append("<div size='A4'>");
                HTMLCode.Append("<div style='height: 7px; width: 0px; border: 1px solid #0da957; position: relative; *top: 8px; left: 10px;'></div>");
                HTMLCode.Append("<div style='height: 0px; width: 10px; border: 1px solid #0da957; *transform: rotate(90deg); position: relative; left: 0px; *top: 1px;'></div>");
                HTMLCode.Append("<div style='height: 7px; width: 0px; border: 1px solid #0da957; position: relative; top: -11px; left: -9px; float: right;'></div>");
                HTMLCode.Append(" <div style='height: 00px; width: 10px; border: 1px solid #0da957; *transform: rotate(90deg); position: relative; top: -2px; float: right; left: 3px;'></div>");
                // The inner frame is 19.8 by 28.7 cm, 1.2 cm narrower and 1 cm shorter than the A4
                // box, leaving room for the corner marks drawn around it.
                HTMLCode.Append("<div id='mainHeading' style='margin-left:15px; width: 19.8cm; height: 28.7cm; border: 2px solid #dfbf62 !important; padding: 5px; font-family: Muli;'>");

                // The three columns are 7.0, 6.6 and 5.8 cm wide, 19.4 cm in all, which fits
                // inside the 19.8 cm frame.
                HTMLCode.Append("<table style='color: #050504; *margin-bottom: 5px; border-spacing: 0px;'><tr><td style='vertical-align: top; width: 7.0cm !important;' class='firstTd'>");
                HTMLCode.Append("<table style='padding: 0px 0px 4px 0px; *margin-left: 8px; max-height: 9.56cm !important; width: 100%; background-color: transparent; border: 1px solid #000; border-radius: 15px;'>");
                HTMLCode.Append("<thead><tr><td colspan='2' scope='col' class='hedfmt' style='color: #383838; font-weight: bold; text-align: center;'>");
                HTMLCode.Append("<div style='display: contents; font-weight: bolder; font-size: 10px;'>DIAMOND ID : <span runat='server' style='font-size: 10px !important;' id='lblPacketNo'>" + PACKET_NO + "</span></div>");
                HTMLCode.Append("</td></tr></thead><tr><td>");
                HTMLCode.Append("<table style='margin-bottom: 0px;background-color: #fff; *border-collapse: collapse;border-spacing: 0;width: 100%;border: 1px solid #4b4c4d;border-radius: 15px 15px 0px 0px;' id='tblPolishProp1'>");
                HTMLCode.Append("<tbody><tr><th colspan='4' class='Fontsize' scope='col' style='background-color: #4d4d4f !important;  color: #ffffff; border: 1px solid #383838; text-align: center; border-top-left-radius: 30px; border-top-right-radius: 30px; border: none;'>POLISHED PROPERTIES <span style='font-size: 9px;'>[AS PER GIA]</span></th></tr>");

                HTMLCode.Append("<tr>");
                HTMLCode.Append("<td class='Fontsize' style='border: 1px solid #c7c8ca; border-left-color: #4b4c4d; font-weight: bold; width: 50px; text-align: center; font-size: 10px;'>GIA Report No</td>");
                HTMLCode.Append("<td class='Fontsize' style='border: 1px solid #c7c8ca; width: 70px; text-align: center; font-size: 10px;'><span runat='server' id='GIAReportNo'>" + REPORT_NO + "</span></td>");
                HTMLCode.Append("<td class='Fontsize' style='border: 1px solid #c7c8ca; font-weight: bold; width: 50px; text-align: center; font-size: 10px;'>Rap.($)</td>");
                HTMLCode.Append("<td class='Fontsize' style='border: 1px solid #c7c8ca; border-right-color: #4b4c4d; width: 70px; text-align: center; font-size: 10px;'><span runat='server' id='Rap'>" + RATE + "</span></td>");
                HTMLCode.Append("</tr><tr>");
                HTMLCode.Append("<td class='Fontsize' style='border: 1px solid #c7c8ca; border-left-color: #4b4c4d; font-weight: bold; width: 50px; text-align: center; font-size: 10px;'>Lab</td>");
                HTMLCode.Append("<td class='Fontsize' style='border: 1px solid #c7c8ca; width: 70px; text-align: center; font-size: 10px;'><span runat='server' id='Lab'>" + LAB + "</span></td>");
                HTMLCode.Append("<td class='Fontsize' style='border: 1px solid #c7c8ca; font-weight: bold; width: 50px; text-align: center; font-size: 10px;'>Cut</td>");
                HTMLCode.Append("<td class='Fontsize' style='border: 1px solid #c7c8ca; border-right-color: #4b4c4d; width: 70px; text-align: center; font-size: 10px;'><span runat='server' id='Cut'>" + CUT + "</span></td>");
                HTMLCode.Append("</tr><tr>");
                HTMLCode.Append("<td class='Fontsize' style='border: 1px solid #c7c8ca; border-left-color: #4b4c4d; font-weight: bold; width: 50px; text-align: center; font-size: 10px;'>Shape</td>");
                HTMLCode.Append("<td class='Fontsize' style='border: 1px solid #c7c8ca; width: 70px; text-align: center; font-size: 10px;'><span runat='server' id='Shape'>" + SHAPE1 + "</span></td>");
                HTMLCode.Append("<td class='Fontsize' style='border: 1px solid #c7c8ca; font-weight: bold; width: 50px; text-align: center; font-size: 10px;'>Polish</td>");
                HTMLCode.Append("<td class='Fontsize' style='border: 1px solid #c7c8ca; border-right-color: #4b4c4d; width: 70px; text-align: center; text-align: center; font-size: 10px;'><span runat='server' id='Polish'>" + POLISH + "</span></td>");
                HTMLCode.Append("</tr><tr>");
                HTMLCode.Append("<td class='Fontsize' style='border: 1px solid #c7c8ca; border-left-color: #4b4c4d; font-weight: bold; width: 50px; text-align: center; font-size: 10px;'>Carat</td>");
                HTMLCode.Append("<td class='Fontsize' style='border: 1px solid #c7c8ca; width: 70px; text-align: center; font-size: 10px;'><span runat='server' id='Carat'>" + CTS1 + "</span></td>");
                HTMLCode.Append("<td class='Fontsize' style='border: 1px solid #c7c8ca; font-weight: bold; width: 50px; text-align: center; font-size: 10px;'>Symmetry</td>");
                HTMLCode.Append("<td class='Fontsize' style='border: 1px solid #c7c8ca; border-right-color: #4b4c4d; width: 70px; text-align: center; font-size: 10px;'><span runat='server' id='Symmetry'>" + SYMM + "</span></td>");
                HTMLCode.Append("</tr><tr>");
                HTMLCode.Append("<td class='Fontsize' style='border: 1px solid #c7c8ca; border-left-color: #4b4c4d; font-weight: bold; width: 50px; text-align: center; font-size: 10px;'>Color</td>");
                HTMLCode.Append("<td class='Fontsize' style='border: 1px solid #c7c8ca; width: 70px; text-align: center; font-size: 10px;'><span runat='server' id='Color'>" + COLOR + "</span></td>");
                HTMLCode.Append("<td class='Fontsize' style='border: 1px solid #c7c8ca; font-weight: bold; width: 50px; text-align: center; font-size: 10px;'>Fluorescence</td>");
                HTMLCode.Append("<td class='Fontsize' style='border: 1px solid #c7c8ca; border-right-color: #4b4c4d; width: 70px; text-align: center; font-size: 10px;'><span runat='server' id='Fls'>" + FLS + "</span></td>");
                HTMLCode.Append("</tr><tr>");
                HTMLCode.Append("<td class='Fontsize' style='border: 1px solid #c7c8ca; border-left-color: #4b4c4d; font-weight: bold; width: 50px; text-align: center; font-size: 10px;'>Clarity</td>");
                HTMLCode.Append("<td class='Fontsize' style='border: 1px solid #c7c8ca; width: 70px; text-align: center; font-size: 10px;'><span runat='server' id='Clarity'>" + PURITY + "</span></td>");
                HTMLCode.Append("<td class='Fontsize' style='border: 1px solid #c7c8ca; font-weight: bold; width: 50px; text-align: center; font-size: 10px;'>Shade</td>");
                HTMLCode.Append("<td class='Fontsize' style='border: 1px solid #c7c8ca; border-right-color: #4b4c4d; width: 70px; text-align: center; font-size: 10px;'><span runat='server' id='Shade'>" + SHADE + "</span></td>");
                HTMLCode.Append("</tr><tr>");
                HTMLCode.Append("<td  class='Fontsize'  style='border: 1px solid #c7c8ca; border-left-color: #4b4c4d; font-weight: bold; width: 85px; text-align: center; font-size: 10px;'>Key To Symbol</td>");
                HTMLCode.Append("<td colspan='3' style='border: 1px solid #c7c8ca; border-right-color: #4b4c4d; text-align: left; font-size: 10px;'><span class='tooltip' runat='server' id='KeyToSymbol'>" + KTS + "</span></td>");
                HTMLCode.Append("</tr><tr>");
                HTMLCode.Append("<td  class='Fontsize'  style='border: 1px solid #c7c8ca; border-left-color: #4b4c4d;* border-bottom: 1px solid #4b4c4d !important; font-weight: bold; width: 50px; text-align: center; font-size: 9px;'>Report Comments</td>");
                HTMLCode.Append("<td  class='Fontsize'  colspan='3'  style='border: 1px solid #c7c8ca; border-right-color: #4b4c4d; *border-bottom: 1px solid #4b4c4d !important; text-align: left; font-size: 10px;'><span class='tooltip' runat='server' id='ReportComments'>" + REPORT_COM + "</span></td>");
                HTMLCode.Append("</tr></tbody></table></td></tr>");
                // The measurements and inclusion tables float side by side at 3.3 and 3.4 cm
                // inside the 7.0 cm column.
                HTMLCode.Append("<tr><td><table id='tblMeasurement' style='float: left;width: 3.3cm; *border-collapse: collapse;border-spacing: 0;border: 1px solid #4b4c4d;border-radius: 17px 17px 0px 0px;'>");
                HTMLCode.Append("<tbody><tr><th class='Fontsize' colspan='2' scope='col' class='hedfmt' style='background-color: #4d4d4f !important; padding: 2px 0px; font-size: 10px; color: #ffffff; border: 1px solid #383838; text-align: center; border-top-left-radius: 30px; border-top-right-radius: 30px; border: none;'>Measurements</th>");
                HTMLCode.Append("</tr><tr>");
                HTMLCode.Append("<td class='Fontsize' style='border: 1px solid #c7c8ca; border-left-color: #4b4c4d; font-weight: bold; text-align: center; font-size: 10px;'>Table %</td>");
                HTMLCode.Append("<td class='Fontsize' style='border: 1px solid #c7c8ca; border-right-color: #4b4c4d; text-align: center; font-size: 10px;'><span runat='server' id='TablePer'>" + TABLE_PER + "</span></td>");
                HTMLCode.Append("</tr><tr>");
                HTMLCode.Append("<td class='Fontsize' style='border: 1px solid #c7c8ca; border-left-color: #4b4c4d; font-weight: bold; text-align: center; font-size: 10px;'>Depth %</td>");
                HTMLCode.Append("<td class='Fontsize' style='border: 1px solid #c7c8ca; border-right-color: #4b4c4d; text-align: center; font-size: 11px;'><span runat='server' id='DepthPer'>" + DEPTH_PER + "</span></td>");
                HTMLCode.Append("</tr><tr>");
                HTMLCode.Append("<td class='Fontsize' style='border: 1px solid #c7c8ca; border-left-color: #4b4c4d; font-weight: bold; text-align: center; font-size: 10px;'>Length</td>");
                HTMLCode.Append("<td class='Fontsize' style='border: 1px solid #c7c8ca; border-right-color: #4b4c4d; text-align: center; font-size: 11px;'><span runat='server' id='Length'>" + LENGTH_1 + "</span></td>");
                HTMLCode.Append("</tr><tr>");
                HTMLCode.Append("<td class='Fontsize' style='border: 1px solid #c7c8ca; border-left-color: #4b4c4d; font-weight: bold; text-align: center; font-size: 10px;'>Width</td>");
                HTMLCode.Append("<td class='Fontsize' style='border: 1px solid #c7c8ca; border-right-color: #4b4c4d; text-align: center; font-size: 11px;'><span runat='server' id='Width'>" + WIDTH + "</span></td>");
                HTMLCode.Append("</tr><tr>");
                HTMLCode.Append("<td class='Fontsize' style='border: 1px solid #c7c8ca; border-left-color: #4b4c4d; font-weight: bold; text-align: center; font-size: 10px;'>Depth</td>");
                HTMLCode.Append("<td class='Fontsize' style='border: 1px solid #c7c8ca; border-right-color: #4b4c4d; text-align: center; font-size: 11px;'><span runat='server' id='Depth'>" + DEPTH + "</span></td>");
                HTMLCode.Append("</tr><tr>");
                HTMLCode.Append("<td class='Fontsize' style='border: 1px solid #c7c8ca; border-left-color: #4b4c4d; font-weight: bold; text-align: center; font-size: 10px;'>Ratio</td>");
                HTMLCode.Append("<td class='Fontsize' style='border: 1px solid #c7c8ca; border-right-color: #4b4c4d; text-align: center; font-size: 11px;'><span runat='server' id='Ratio'>" + AVG_DIA + "</span></td>");
                HTMLCode.Append("</tr><tr>");
                HTMLCode.Append("<td class='Fontsize' style='border: 1px solid #c7c8ca; border-left-color: #4b4c4d; font-weight: bold; text-align: center; font-size: 10px;'>Crown Angle</td>");
                HTMLCode.Append("<td class='Fontsize' style='border: 1px solid #c7c8ca; border-right-color: #4b4c4d; text-align: center; font-size: 11px;'><span runat='server' id='CrownAngle'>" + CROWN_ANGLE + "</span></td>");
                HTMLCode.Append("</tr><tr>");
                HTMLCode.Append("<td class='Fontsize'  style='border: 1px solid #c7c8ca; border-left-color: #4b4c4d; font-weight: bold; text-align: center; font-size: 10px;'>Crown Height</td>");
                HTMLCode.Append("<td class='Fontsize'  style='border: 1px solid #c7c8ca; border-right-color: #4b4c4d; text-align: center; font-size: 11px;'><span runat='server' id='CrownHeight'>" + CROWN_HEIGHT + "</span></td>");
                HTMLCode.Append("</tr><tr>");
                HTMLCode.Append("<td class='Fontsize' style='border: 1px solid #c7c8ca; border-left-color: #4b4c4d; font-weight: bold; text-align: center; font-size: 10px;'>Pav Angle</td>");
                HTMLCode.Append("<td class='Fontsize' style='border: 1px solid #c7c8ca; border-right-color: #4b4c4d; text-align: center; font-size: 11px;'><span runat='server' id='PavAngle'>" + PAV_ANGLE + "</span></td>");
                HTMLCode.Append("</tr><tr>");
                HTMLCode.Append("<td class='Fontsize' style='border: 1px solid #c7c8ca; border-left-color: #4b4c4d; font-weight: bold; text-align: center; font-size: 10px;'>Pav Height</td>");
                HTMLCode.Append("<td class='Fontsize' style='border: 1px solid #c7c8ca; border-right-color: #4b4c4d; text-align: center; font-size: 11px;'><span runat='server' id='PavHeight'>" + PAV_HEIGHT + "</span></td>");
                HTMLCode.Append("</tr><tr>");
                HTMLCode.Append("<td class='Fontsize' style='border: 1px solid #c7c8ca; border-left-color: #4b4c4d; font-weight: bold; text-align: center; font-size: 10px;'>Girdle</td>");
                HTMLCode.Append("<td class='Fontsize' style='border: 1px solid #c7c8ca; border-right-color: #4b4c4d; text-align: center; font-size: 11px;'><span runat='server' id='Girdle'>" + GIRDLE + "</span></td>");
                HTMLCode.Append("</tr><tr>");
                HTMLCode.Append("<td class='Fontsize' style='border: 1px solid #c7c8ca; border-left-color: #4b4c4d; *border-bottom: 1px solid #4b4c4d !important; font-weight: bold; text-align: center; font-size: 10px;'>Culet</td>");
                HTMLCode.Append("<td class='Fontsize' style='border: 1px solid #c7c8ca; border-right-color: #4b4c4d;* border-bottom: 1px solid #4b4c4d !important; text-align: center; font-size: 10px;'><span runat='server' id='Culet'>" + CULET + "</span></td>");
                HTMLCode.Append("</tr></tbody></table>");
                HTMLCode.Append("<table id='tblIncDet' style='float: left;width: 3.4cm;margin-left: 2px; *border-collapse: collapse;border-spacing: 0;border: 1px solid #4b4c4d;border-radius: 18px 18px 0px 0px;'>");
                HTMLCode.Append("<tbody><tr>");
                HTMLCode.Append("<th class='Fontsize' colspan='2' scope='col' class='hedfmt' style='background-color: #4d4d4f !important; padding: 2px 0px; font-size: 11px; color: #ffffff; border: 1px solid #383838; text-align: center; border-top-left-radius: 30px; border-top-right-radius: 30px; border: none;'>Inclusion Details</th>");
                HTMLCode.Append("</tr><tr>");
                HTMLCode.Append("<td class='Fontsize' style='border: 1px solid #c7c8ca; border-left-color: #4b4c4d; font-weight: bold; text-align: center; font-size: 10px;'>Center Natts</td>");
                HTMLCode.Append("<td class='Fontsize' style='border: 1px solid #c7c8ca; border-right-color: #4b4c4d; text-align: center; font-size: 10px;'><span runat='server' id='CenterNatts'>" + CENTER_NATTS + "</span></td>");
                HTMLCode.Append("</tr><tr>");
                HTMLCode.Append("<td class='Fontsize' style='border: 1px solid #c7c8ca; border-left-color: #4b4c4d; font-weight: bold; text-align: center; font-size: 10px;'>Side Natts</td>");
                HTMLCode.Append("<td class='Fontsize' style='border: 1px solid #c7c8ca; border-right-color: #4b4c4d; text-align: center; font-size: 10px;'><span runat='server' id='SideNatts'>" + SIDE_NATTS + "</span></td>");
                HTMLCode.Append("</tr><tr>");
                HTMLCode.Append("<td class='Fontsize' style='border: 1px solid #c7c8ca; border-left-color: #4b4c4d; font-weight: bold; text-align: center; font-size: 9px;'>Center White</td>");
                HTMLCode.Append("<td class='Fontsize' style='border: 1px solid #c7c8ca; border-right-color: #4b4c4d; text-align: center; font-size: 11px;'><span runat='server' id='CenterWhite'>" + CENTER_FEATHER + "</span></td>");
                HTMLCode.Append("</tr><tr>");
                HTMLCode.Append("<td class='Fontsize' style='border: 1px solid #c7c8ca; border-left-color: #4b4c4d; font-weight: bold; text-align: center; font-size: 10px;'>Side White</td>");
                HTMLCode.Append("<td class='Fontsize' style='border: 1px solid #c7c8ca; border-right-color: #4b4c4d; text-align: center; font-size: 11px;'><span runat='server' id='SideWhite'>" + SIDE_FEATHER + "</span></td>");
                HTMLCode.Append("</tr><tr>");
                HTMLCode.Append("<td class='Fontsize' style='border: 1px solid #c7c8ca; border-left-color: #4b4c4d; font-weight: bold; text-align: center; font-size: 10px;'>Table Open</td>");
                HTMLCode.Append("<td class='Fontsize' style='border: 1px solid #c7c8ca; border-right-color: #4b4c4d; text-align: center; font-size: 10px;'><span runat='server' id='TableOpen'>" + XTOP + "</span></td>");
                HTMLCode.Append("</tr><tr>");
                HTMLCode.Append("<td class='Fontsize' style='border: 1px solid #c7c8ca; border-left-color: #4b4c4d; font-weight: bold; text-align: center; font-size: 10px;'>Crown Open</td>");
                HTMLCode.Append("<td class='Fontsize' style='border: 1px solid #c7c8ca; border-right-color: #4b4c4d; text-align: center; font-size: 10px;'><span runat='server' id='CrownOpen'>" + COP + "</span></td>");
                HTMLCode.Append("</tr><tr>");
                HTMLCode.Append("<td  class='Fontsize' style='border: 1px solid #c7c8ca; border-left-color: #4b4c4d; font-weight: bold; text-align: center; font-size: 9px;'>Pavillion Open</td>");
                HTMLCode.Append("<td  class='Fontsize' style='border: 1px solid #c7c8ca; border-right-color: #4b4c4d; text-align: center; font-size: 10px;'><span runat='server' id='PavOpen'>" + POP + "</span></td>");
                HTMLCode.Append("</tr><tr>");
                HTMLCode.Append("<td style='border: 1px solid #c7c8ca; border-left-color: #4b4c4d; font-weight: bold; text-align: center; font-size: 10px;'>Eye Clean</td>");
                HTMLCode.Append("<td style='border: 1px solid #c7c8ca; border-right-color: #4b4c4d; text-align: center; font-size: 10px;'><span runat='server' id='EyeClean'>" + EYE_CLEAN + "</span></td>");
                HTMLCode.Append("</tr><tr>");
                HTMLCode.Append("<td style='border: 1px solid #c7c8ca; border-left-color: #4b4c4d; font-weight: bold; text-align: center; font-size: 10px;'><span title='Heart & Arrow'>H&A</span></td>");
                HTMLCode.Append("<td style='border: 1px solid #c7c8ca; border-right-color: #4b4c4d; text-align: center; font-size: 10px;'><span runat='server' id='HandA'>" + HA + "</span></td>");
                HTMLCode.Append("</tr><tr>");
                HTMLCode.Append("<td style='border: 1px solid #c7c8ca; border-left-color: #4b4c4d; font-weight: bold; text-align: center; font-size: 10px;'>Brilliancy</td>");
                HTMLCode.Append("<td style='border: 1px solid #c7c8ca; border-right-color: #4b4c4d; text-align: center; font-size: 10px;'><span runat='server' id='Brilliancy'>" + BRILLIANCY + "</span></td>");
                HTMLCode.Append("</tr><tr>");
                HTMLCode.Append("<td style='border: 1px solid #c7c8ca; border-left-color: #4b4c4d; font-weight: bold; text-align: center; font-size: 10px;'>Type2 Cert</td>");
                HTMLCode.Append("<td style='border: 1px solid #c7c8ca; border-right-color: #4b4c4d; text-align: center; font-size: 10px;'><span runat='server' id='TypeCert'>" + TYPE2_CERT + "</span></td>");
                HTMLCode.Append("</tr><tr>");
                HTMLCode.Append("<td style='border: 1px solid #c7c8ca; *border-left-color: #4b4c4d; *border-bottom: 1px solid #4b4c4d !important; font-weight: bold; text-align: center; font-size: 10px;'>Laser Ins.</td>");
                HTMLCode.Append("<td  style='border: 1px solid #c7c8ca; border-right-color: #4b4c4d;* border-bottom: 1px solid #4b4c4d !important; text-align: center; font-size: 9px;'><span runat='server' id='LaserIns'>" + LaserIns + "</span></td>");
                HTMLCode.Append("</tr><tr></tbody></table></td></tr></table>");
                HTMLCode.Append("<div class='leftLineScroll'></div>");

                // The first DIMENSIONS box holds the proportions diagram and the plotting image
                // with its key-to-symbols caption.
                HTMLCode.Append("<table style='border-spacing: 0px; padding-bottom: 10px; *margin-bottom: 25px; width: 100%; background-color: transparent; border: 1px solid #000; border-top-left-radius: 19px; border-top-right-radius: 19px;'>");
                HTMLCode.Append("<tr><th colspan='2' scope='col' style='background-color: #4d4d4f !important; padding: 3px 10px; font-size: 13px; color: #ffffff; border: 1px solid #383838; text-align: center; border-top-left-radius: 30px; border-top-right-radius: 30px; border: none;'>DIMENSIONS</th>");
                HTMLCode.Append("</tr><tr>");
                HTMLCode.Append("<td style='text-align: center; height: 150px;'>");
                if (DiagramImgaeUrl == "https://gemtrace.example/Images/noImage.png")
                {
                    HTMLCode.Append("<img src='" + DiagramImgaeUrl + "' id='DiagramImages'  style='max-width: 179px;max-height:179px'>");
                }
                else
                {
                    HTMLCode.Append("<img src='" + DiagramImgaeUrl + "' id='DiagramImages'  style='max-width: 179px;'>");
                }
                HTMLCode.Append("</tr><tr>");
                HTMLCode.Append("<th colspan='2' scope='col' style='background-color: #383838 !important; padding: 3px 10px; font-size: 13px; color: #ffffff; text-align: center;'>PLOTTING</th>");
                HTMLCode.Append("</tr><tr>");
                HTMLCode.Append("<td style='height: 150px; text-align: center;'>");
                HTMLCode.Append("<img src='" + PlottingImageUrl + "' id='plottingImage' style='max-width: 179px;'>");
                HTMLCode.Append("<br><span style='font-family: Muli , Muli Bold; font-size: 12px; font-weight: bold;' runat='server' id='PlottingKeyToSymbol'>" + PlottingKeyToSymbol + "</span>");
                HTMLCode.Append("</td></tr></table>");
                HTMLCode.Append("<div class='leftLineScroll'></div>");
                // This second box is also headed DIMENSIONS, but holds the heart, arrow, scope and
                // fluorescence images.
                HTMLCode.Append("<table style='max-height:9.56cm !important;border-spacing: 0px;background-color: transparent; border:1px solid #000;border-radius: 30px; border-top-left-radius: 18px; border-top-right-radius: 19px;'>");
                HTMLCode.Append("<tr> <th colspan='2' scope='col' style='background-color: #4d4d4f !important; padding: 3px 10px; font-size: 13px; color: #ffffff; border: 1px solid #383838; text-align: center; border-top-left-radius: 30px; border-top-right-radius: 30px; border: none;'>DIMENSIONS</th>");
                HTMLCode.Append("</tr><tr>");
                HTMLCode.Append("<td><table style='border-spacing: 0px;' id='tblOtherImg'><tbody><tr><td style='*padding-left: 5px;'>");
                HTMLCode.Append("<table style='border-spacing: 0px;'><tbody><tr><td style='border: none; text-align: center;'>");
                HTMLCode.Append("<div style='text-align: center; font-family: Muli , Muli Bold; font-size: 11px; !important'><span>Heart</span></div>");

                if (HeartImage == "https://gemtrace.example/Images/noImage.png")
                {

                    HTMLCode.Append("<img src='" + HeartImage + "' id='HeartImages' style='max-width: 80px; max-height: 80px;border:none;'>");
                }
                else
                {
                    HTMLCode.Append("<img src='" + HeartImage + "' id='HeartImages' style='border-radius: 16px; max-width: 85px; min-width: 85px; max-height: 85px; border: 1px solid;'>");
                }
                HTMLCode.Append("</td><td style='border: none; text-align: center;'>");
                HTMLCode.Append("<div style='text-align: center; font-family: Muli , Muli Bold; font-size: 11px;'><span>Arrow</span></div>");
                if (ArrowImage == "https://gemtrace.example/Images/noImage.png")
                {
                    HTMLCode.Append("<img src='" + ArrowImage + "' id='ArrowImages' style='max-width: 80px; max-height: 80px;border:none;'>");
                }
                else
                {
                    HTMLCode.Append("<img src='" + ArrowImage + "' id='ArrowImages' style='border-radius: 16px; max-width: 85px; min-width: 85px; max-height: 85px; border: 1px solid;'>");
                }
                HTMLCode.Append("</td>");
                HTMLCode.Append("</tr><tr>");
                HTMLCode.Append("<td style='border: none; text-align: center;'>");
                HTMLCode.Append("<div style='text-align: center; font-family: Muli , Muli Bold; font-size: 11px;'><span> Ideal Scope</span></div>");
                if (IdealScopeImage == "https://gemtrace.example/Images/noImage.png")
                {
                    HTMLCode.Append("<img src='" + IdealScopeImage + "' id='IdealScopeImages' style='max-width: 80px; max-height: 80px;border: none;'>");
                }
                else
                {
                    HTMLCode.Append("<img src='" + IdealScopeImage + "' id='IdealScopeImages' style='border-radius: 16px; max-width: 85px; min-width: 85px; max-height: 85px; border: 1px solid;'>");
                }
                HTMLCode.Append("</td>");
                HTMLCode.Append("<td style='border: none; text-align: center;'>");
                HTMLCode.Append("<div style='text-align: center; font-family: Muli , Muli Bold; font-size: 11px;'><span> Aset Scope</span></div>");
                if (AssetScopeImage == "https://gemtrace.example/Images/noImage.png")
                {
                    HTMLCode.Append("<img src='" + AssetScopeImage + "' id='AssetScopeImages' style='max-width: 80px; max-height: 80px;border: none;'>");
                }
                else
                {
                    HTMLCode.Append("<img src='" + AssetScopeImage + "' id='AssetScopeImages' style='border-radius: 16px; max-width: 85px; min-width: 85px; max-height: 85px; border: 1px solid;'>");
                }

                HTMLCode.Append("</td></tr>");
                HTMLCode.Append("<tr style='height: 20px;'><td style='padding-top: 6px; width: 160px'>");
                HTMLCode.Append("<div style='float: left; font-size: 7px; margin-right: 3px;'><span style='width: 10px; height: 10px; display: block; float: left; margin: 3px 3px 0px 0px; background: red;'></span>Brightness</div>");
                HTMLCode.Append("<div style='float: left; font-size: 7px; margin-right: 3px;'><span style='width: 10px; height: 10px; display: block; float: left; margin: 3px 3px 0px 0px; background: white; border: 1px solid black;'></span>Light Leakage</div>");
                HTMLCode.Append("<div style='float: left; font-size: 7px; margin-right: 3px;'><span style='width: 10px; height: 10px; display: block; float: left; margin: 3px 3px 0px 0px; background: grey;'></span>Contrast </div>");
                HTMLCode.Append("</td><td style='padding-top: 10px; width: 160px'>");
                HTMLCode.Append("<div style='float: left; font-size: 7px; margin-right: 3px;'><span style='width: 10px; height: 10px; display: block; float: left; margin: 3px 3px 0px 0px; background: maroon;'></span>Brightness </div>");
                HTMLCode.Append("<div style='float: left; font-size: 7px; margin-right: 3px;'><span style='width: 10px; height: 10px; display: block; float: left; margin: 3px 3px 0px 0px; background: green;'></span>Less Bright</div>");
                HTMLCode.Append("<div style='float: left; font-size: 7px; margin-right: 7px;'><span style='width: 10px; height: 10px; display: block; float: left; margin: 3px 3px 0px 0px; background: blue;'></span>Contrast </div>");
                HTMLCode.Append("<div style='float: left; font-size: 7px; margin-right: 3px;'><span style='width: 10px; height: 10px; display: block; float: left; margin: 3px 3px 0px 5px; background: lightgray;'></span>Light Leakage</div>");
                HTMLCode.Append("</td></tr>");
                HTMLCode.Append("<tr><td colspan='2'  style='*padding-top: 8px; *padding-bottom: 8px;'>");
                HTMLCode.Append("<table><tr><td style='text-align: center;'>");
                HTMLCode.Append("<div style='text-align: center; font-family: Muli , Muli Bold; font-size: 8px;'><span  style='font-size: 11px !important;'>Fluorescence</span></div>");

                if (fls == "https://gemtrace.example/Images/noImage.png")
                {
                    HTMLCode.Append("<img src='" + fls + "' id='FlsImage' style='max-height: 85px; max-width: 85px;'>");
                }
                else
                {
                    HTMLCode.Append("<img src='" + fls + "' id='FlsImage' style='border-radius: 16px; max-width: 85px; min-height: 85px; min-width: 85px; max-height: 85px;* border: 1px solid;'>");
                }
                HTMLCode.Append("</td><td><div style='text-align: left; font-family: Muli , Muli Bold; font-size: 8px;'>");
                HTMLCode.Append("<p style='font-family: Muli , Muli Bold; font-size: 8px; margin: 4px 8px 0px 8px;white-space:nowrap;color:#050504;'>");
                HTMLCode.Append("IDEAL scope and ASET Scope<br>are simple tools used to evaluate<br> the light Performance of a diamond.<br> A diamond that reflects a lot of light<br> back to viewer will be full of<br> brilliance, fire and scintillation.");
                HTMLCode.Append("</p></div></td></tr></table></td>");
                HTMLCode.Append("</tr></tbody></table></td></tr></tbody></table></td></tr></table></td>");
                // The middle column lists the stages from mining to certifying, each with a fixed
                // icon and the row's values where there are any.
                HTMLCode.Append("<td style='top: 18px; position: relative; vertical-align: top; width: 6.6cm'><style type='text/css'>");
                HTMLCode.Append("</style><table id='tbl2' style='width: 100%;'><tbody><tr>");
                HTMLCode.Append("<td style='border: none; *padding-bottom: 25px;' colspan='2' class='imgpaddingbott'>");
                HTMLCode.Append("<div class='imageheight'>");
                HTMLCode.Append("<img style='width: 61px; float: left;' src='https://gemtrace.example/Certificate/img/certiimages/MinningM.png' />");
                HTMLCode.Append("</div>");
                HTMLCode.Append("<div><div class='gapbetweenimagefont' style='font-family: Fabiolo-Regular; font-size: 14px !important; color: #3c393a;'>MINING</div>");
                HTMLCode.Append("<div><div class='gapbetweenimagefont' style='font-family: Muli , Muli Bold; font-size: 10px; font-weight: bold; color: #050504;'>Country of Origin : <span id='CountryOfOrigin' class='tooltip' runat='server'>" + CountryOfOrigin + "</span></div>");
                HTMLCode.Append("</div><div><div class='gapbetweenimagefont' style='font-family: Muli , Muli Bold; font-size: 10px; font-weight: bold; color: #050504;'>Mine of Origin : <span id='RoughMine' runat='server'>" + RoughMine + "</span></div>");
                // The authentication packet number is printed with an empty span.
                HTMLCode.Append("</div><div><div  class='gapbetweenimagefont' style='font-family: Muli , Muli Bold; font-size: 10px; font-weight: bold; color: #050504;'>Authentication Packet #: _ <span runat='server' id='AuthPckt'></span></div>");
                HTMLCode.Append("</div></div></td></tr><tr>");
                HTMLCode.Append("<td style='*padding-bottom: 25px;' class='imgpaddingbott' colspan='2'>");
                HTMLCode.Append("<div style='float: left; height: 120px !important;' class='imageheight'>");
                HTMLCode.Append("<img style='width: 85px; float: left;' src='https://gemtrace.example/Certificate/img/certiimages/ManufactoryingM.png' />");
                HTMLCode.Append("</div>");
                HTMLCode.Append("<div><div class='gapbetweenimagefont' style='font-family: Fabiolo-Regular; font-size: 14px !important; color: #3c393a;'>MANUFACTURING</div>");
                HTMLCode.Append("<div style='text-align: justify;'><div class='gapbetweenimagefont' style='font-family: Muli , Muli Bold; font-size: 10px; font-weight: bold; color: #050504;'>Location: <span runat='server' id='manufacturingUnit'>" + MFG_LOCATION + "</span></div></div>");
                // Weights are printed with a "ct" suffix after the value from ROUGH_WGT.
                HTMLCode.Append("<div><div class='gapbetweenimagefont' style='font-family: Muli , Muli Bold; font-size: 10px; font-weight: bold; color: #050504; margin-top: 2px;'>WEIGHT : <span runat='server' id='MFGWGT'>" + MFG_WGT + "</span>&nbsp;ct</div>");
                HTMLCode.Append("</div></div></td></tr><tr>");
                HTMLCode.Append("<td style='*padding-bottom: 55px;' colspan='2' class='imgpaddingbott'>");
                HTMLCode.Append("<div class='imageheight'>");
                HTMLCode.Append("<img style='width: 85px; float: left;' src='https://gemtrace.example/Certificate/img/certiimages/AssortingA.png' />");
                HTMLCode.Append("</div>");
                HTMLCode.Append("<div style='*position: relative; *left: -20px;'>");
                HTMLCode.Append("<div class='gapbetweenimagefont' style='font-family: Fabiolo-Regular; font-size: 14px !important; color: #3c393a;'>ASSORTING</div>");
                HTMLCode.Append("<div style='text-align: justify;'><div class='gapbetweenimagefont' style='font-family: Muli , Muli Bold; font-size: 10px; font-weight: bold; color: #050504;white-space: nowrap;'>");
                HTMLCode.Append("Analysis and scanning by the<br>Rough Assortment Specialist");
                HTMLCode.Append("</div></div><div>");
                HTMLCode.Append("<div class='gapbetweenimagefont' style='font-family: Muli , Muli Bold; font-size: 10px; font-weight: bold; color: #050504;'>WEIGHT : <span runat='server' id='AssortingWgt'>" + Assorting_WGT + "</span>&nbsp;ct</div>");
                HTMLCode.Append("</div></div></td></tr><tr><td style='*padding-bottom: 20px; padding-top: 16px;' colspan='2' class='imgpaddingbott'>");
                HTMLCode.Append("<div  class='imageheight'>");
                HTMLCode.Append("<img style='width: 85px; float: left;' src='https://gemtrace.example/Certificate/img/certiimages/MappingM.png' />");
                HTMLCode.Append("</div>");
                HTMLCode.Append("<div><div class='gapbetweenimagefont' style='font-family: Fabiolo-Regular; font-size: 14px !important; color: #3c393a;'>MAPPING</div>");
                HTMLCode.Append("<div style='text-align: justify;'><div class='gapbetweenimagefont' style='font-family: Muli , Muli Bold; font-size: 10px; font-weight: bold; color: #050504; white-space: nowrap;'>");
                HTMLCode.Append("Shape & Size is mapped with<br> Advanced Technology by<br> planning technician");
                // The mining weight is written into a hidden div, so it is not shown on the PDF.
                HTMLCode.Append("</div></div><div><div style='display:none;font-family: Muli , Muli Bold; font-size: 8px; font-weight: bold; color: #050504;'>&nbsp;&nbsp;&nbsp;&nbsp;WEIGHT : <span runat='server' id='Minningwgt'>" + MINING_WGT + "</span>&nbsp;ct</div>");
                HTMLCode.Append("</div></div></td></tr><tr>");
                HTMLCode.Append("<td style='*padding-bottom: 30px;' colspan='2' class='imgpaddingbott'>");
                HTMLCode.Append("<div  class='imageheight'>");
                HTMLCode.Append(" <img style='width: 85px; float: left;' src='https://gemtrace.example/Certificate/img/certiimages/LaserCuttionL.png' />");
                HTMLCode.Append("</div>");
                HTMLCode.Append("<div><div class='gapbetweenimagefont' style='font-family: Fabiolo-Regular; font-size: 14px !important; color: #3c393a;'>LASER SAWING</div>");
                HTMLCode.Append("<div class='gapbetweenimagefont' style='font-family: Muli , Muli Bold; font-size: 10px; font-weight: bold; color: #050504; white-space: nowrap;'>");
                HTMLCode.Append("Splitting by Laser Cutting Technician");
                HTMLCode.Append("</div></div><div><div class='gapbetweenimagefont' style='font-family: Muli , Muli Bold; font-size: 10px; font-weight: bold; color: #050504; white-space: nowrap;'>WEIGHT AFTER SPLITTING: <span runat='server' id='WGTafterSplitting'>" + LASER_WGT + "</span>&nbsp;ct</div>");
                HTMLCode.Append("</div></div></td></tr><tr>");
                HTMLCode.Append("<td style='*padding-bottom: 55px;' colspan='2' class='imgpaddingbott'>");
                HTMLCode.Append("<div class='imageheight'>");
                HTMLCode.Append("<img style='width: 85px; float: left;' src='https://gemtrace.example/Certificate/img/certiimages/Conning.png' />");
                HTMLCode.Append("</div>");
                HTMLCode.Append("<div style='position: relative; left: -4px;'><div class='gapbetweenimagefont' style='font-family: Fabiolo-Regular; font-size: 14px !important; color: #3c393a;'>LASER CONNING</div>");
                HTMLCode.Append("<div><div class='gapbetweenimagefont' style='font-family: Muli , Muli Bold; font-size: 10px; font-weight: bold; color: #050504; white-space: nowrap;'>");
                HTMLCode.Append("Conning by Laser Cutting Technician");
                HTMLCode.Append("</div></div><div><div class='gapbetweenimagefont' style='font-family: Muli , Muli Bold; font-size: 10px; font-weight: bold; color: #050504; white-space: nowrap;'>WEIGHT AFTER CONNING: <span runat='server' id='WGTafterConning'>" + CONING_WGT + "</span>&nbsp;ct</div>");
                HTMLCode.Append("</div></div></td></tr>");
                HTMLCode.Append("<tr><td style='*padding-bottom: 30px; padding-top: 16px;' colspan='2' class='imgpaddingbott'>");
                HTMLCode.Append("<div  class='imageheight'>");
                HTMLCode.Append("<img style='width: 85px; float: left;' src='https://gemtrace.example/Certificate/img/certiimages/PolishingP.png' />");
                HTMLCode.Append("</div>");
                HTMLCode.Append("<div><div class='gapbetweenimagefont' style='font-family: Fabiolo-Regular; font-size:14px !important;color:#3c393a;'>POLISHING</div>");
                HTMLCode.Append("<div style='text-align: justify;'><div  class='gapbetweenimagefont' style='font-family: Muli,Muli Bold; font-size: 10px; font-weight: bold; color: #050504;'>");
                HTMLCode.Append("The rough diamond is faceted by a Skilled Polishing Artisan");
                // The stage summaries built from the MFG_, QC_ and final grading columns appear
                // under polishing, grading and certifying.
                HTMLCode.Append("</div></div><div><div class='gapbetweenimagefont' style='font-family: Muli , Muli Bold; font-size: 10px; font-weight: bold; color: #050504;'><span runat='server' id='StoneDetail'>" + StoneDetail + "</span></div>");
                HTMLCode.Append("</div></div></td></tr>");
                HTMLCode.Append("<tr><td style='*padding-bottom: 30px;' colspan='2' class='imgpaddingbott'>");
                HTMLCode.Append("<div  class='imageheight'>");
                HTMLCode.Append(" <img style='width: 85px; float: left;' src='https://gemtrace.example/Certificate/img/certiimages/GraddingG.png' />");
                HTMLCode.Append("</div>");
                HTMLCode.Append("<div><div class='gapbetweenimagefont' style='font-family: Fabiolo-Regular; font-size: 14px !important; color: #3c393a;'>GRADING</div>");
                HTMLCode.Append("<div style='text-align: justify;'><div class='gapbetweenimagefont' style='font-family: Muli , Muli Bold; font-size: 10px; font-weight: bold; color: #050504; white-space: nowrap;'>");
                HTMLCode.Append("Multiple parameters beyond the 4C's <br> are accessed to grade the diamond<br> by an experienced Grading Specialist");
                HTMLCode.Append("</div></div><div><div class='gapbetweenimagefont' style='font-family: Muli , Muli Bold; font-size: 10px; font-weight: bold; color: #050504;'><span runat='server' id='GradingDetail'>" + GradingDetail + "</span></div>");
                HTMLCode.Append("</div></div></td></tr><tr><td colspan='2'>");
                HTMLCode.Append("<div  class='imageheight1'>");
                HTMLCode.Append("<img style='width: 85px; float: left;' src='https://gemtrace.example/Certificate/img/certiimages/CertifiyC.png' />");
                HTMLCode.Append("</div><div></div><div style='position: relative; *left: 7px;'>");
                HTMLCode.Append("<div class='gapbetweenimagefont' style='font-family: Fabiolo-Regular; font-size: 14px !important; color: #3c393a;'>CERTIFYING</div>");
                HTMLCode.Append("<div><div class='gapbetweenimagefont' style='font-family: Muli , Muli Bold; font-size: 10px; font-weight: bold; color: #050504; white-space: nowrap;'>");
                HTMLCode.Append("Laboratory certification by GIA provides<br> an impartial judgement of the quality<br> and characteristics of the diamond.");
                HTMLCode.Append("</div></div><div><div class='gapbetweenimagefont' style='font-family: Muli , Muli Bold; font-size: 12px; font-weight: bold; color: #050504;'><span runat='server' id='Certifiydetail'>" + Certifiydetail + "</span></div>");
                HTMLCode.Append("</div></div></td></tr></tbody></table></td>");
                HTMLCode.Append("<td style='top: 18px; position: relative; vertical-align: top; width: 5.8cm'>");
                HTMLCode.Append("<table id='tbl3' style='border-spacing: 0px; width: 100%; margin-bottom: 0px; background-color: transparent; border-collapse: collapse;'>");
                HTMLCode.Append("<tbody><tr class='thirdTR'><td style='vertical-align: top; '>");
                // The country picture is a fixed map; only the mine picture headingImg changes
                // with the row.
                HTMLCode.Append(" <img style='max-width: 142px; min-width: 142px; *left: 5px; position: relative;' id='CountryOriginImg' runat='server' src='https://gemtrace.example/Certificate/img/mapIMG.png' />");
                HTMLCode.Append("</td><td style='vertical-align:top;'>");
                HTMLCode.Append("<img class='secondImageThirdTb' src='" + headingImg + "' id='MineImg' runat='server' />");
                HTMLCode.Append("</td></tr><tr class='thirdTR' ><td style='top: -18px; position: relative;'>");
                HTMLCode.Append("<img style='max-width: 74px; margin-left: 36px;' src='https://gemtrace.example/Certificate/img/CountryOriginsImg/IndiaMap.png' />");
                HTMLCode.Append("</td><td style='top: -10px; position: relative;'>");
                HTMLCode.Append("<img class='secondImageThirdTb' src='https://gemtrace.example/Certificate/img/MFEQUL.png' />");
                HTMLCode.Append("</td></tr><tr  class='thirdTR'>");
                HTMLCode.Append("<td style='border: none; text-align: center; position: relative; top: -10px;'>");
                HTMLCode.Append("<span style='text-align: center;font-size: 11px;position: relative;margin-left: 3px;'>ROUGH</span><br>");

                // Both arms emit the same tag, so found and placeholder rough images share the
                // secondImageThirdTb sizing.
                if (RoughImageUrl == "https://gemtrace.example/Images/noImage.png")
                {
                    HTMLCode.Append("<img src='" + RoughImageUrl + "' id='RoughImage' class='secondImageThirdTb'>");
                }
                else
                {
                    HTMLCode.Append("<img src='" + RoughImageUrl + "' id='RoughImage' class='secondImageThirdTb'>");
                }
                HTMLCode.Append("</td><td style='border: none; text-align: center; position: relative; top: -10px;'>");
                HTMLCode.Append("<span style='display: none; text-align: center; font-size: 11px; position: relative; left: 5px;'>ROUGH</span><br>");
                HTMLCode.Append("<img class='secondImageThirdTb' src='https://gemtrace.example/Certificate/Img/RoughVIdeo.png' runat='server' id='Img1' style='left: 0px; top: -5px;'  />");
                HTMLCode.Append("</td></tr><tr class='thirdTR'><td style='border: none; text-align: center; top: 21px; position: relative;'>");
                HTMLCode.Append("<span style='text-align: center; margin-left: 3px; font-size: 12px;'>SARINE</span>");

                if (PlanImageUrl == "https://gemtrace.example/Images/noImage.png")
                {

                    HTMLCode.Append("<br><img src='" + PlanImageUrl + "' id='SarinImage' class='secondImageThirdTb'>");
                }
                else
                {
                    HTMLCode.Append("<br><img src='" + PlanImageUrl + "'  id='SarinImage' class='secondImageThirdTb'>");
                }
                HTMLCode.Append("</td><td style='border: none; text-align: center; vertical-align: top;'></td>");
                HTMLCode.Append("</tr><tr class='thirdTR'><td style='border: none; text-align: center; top: 29px; position: relative;'>");
                if (LaserCuttingImagesUrl == "https://gemtrace.example/Images/noImage.png")
                {
                    HTMLCode.Append("<img src='" + LaserCuttingImagesUrl + "' id='LaserCuttinImage' class='secondImageThirdTb'>");
                }
                else
                {
                    HTMLCode.Append("<img src='" + LaserCuttingImagesUrl + "' id='LaserCuttinImage' class='secondImageThirdTb'>");
                }
                HTMLCode.Append("</td></tr><tr class='thirdTR'><td style='border: none; text-align: center; top: 36px; position: relative;'>");
                if (ConningImageUrl == "https://gemtrace.example/Images/noImage.png")
                {

                    HTMLCode.Append("<img class='secondImageThirdTb' id='ConingImage' src='" + ConningImageUrl + "'>");
                }
                else
                {
                    HTMLCode.Append("<img class='secondImageThirdTb' id='ConingImage' src='" + ConningImageUrl + "'>");
                }
                HTMLCode.Append("</td></tr><tr class='thirdTR'><td style='border: none; text-align: center; top: 64px; position: relative;'>");
                HTMLCode.Append("<div style='position: relative; margin-left: 0px; font-size: 11px;'>IMAGE</div><br>");

                if (RealImageUrl == "https://gemtrace.example/Images/noImage.png")
                {
                    HTMLCode.Append("<img src='" + RealImageUrl + "' id='RealRoughImage' style='top:-21px; ' class='secondImageThirdTb'>");
                }
                else
                {
                    HTMLCode.Append("<img src='" + RealImageUrl + "' id='RealRoughImage' style='top:-21px; ' class='secondImageThirdTb'>");
                }
                HTMLCode.Append("</td><td style='border: none; text-align: center; top: 66px; position: relative;'>");
                HTMLCode.Append("<span style='display: block; position: relative; left: -0px; font-size: 11px;'>VIDEO</span><br>");
                HTMLCode.Append(" <img src='https://gemtrace.example/Certificate/Img/PolishVideoImg.png' id='Img5' style='top: -22px;left: -0px;max-width: 68px;border-radius: 0px;max-height: 71px;' class='secondImageThirdTb' />");
                HTMLCode.Append("</td></tr><tr class='thirdTR'><td style='border: none; text-align: center; top: 73px; position: relative;'>");
                HTMLCode.Append("<img class='secondImageThirdTb' style='width: 90px; height: 90px;border-radius: 16px !important; ' src='https://gemtrace.example/Certificate/img/GRADDINGTR.png' />");
                HTMLCode.Append("</td><td style='border: none; text-align: center; vertical-align: top;'></td>");
                HTMLCode.Append("</tr><tr  class='thirdTR'><td style='border: none; text-align: center; top: 73px; position: relative;'>");
                // The certificate cell shows the shape picture from DownLink. Its urllink is a
                // fixed "#", since the PDF carries no link to the certificate file.
                HTMLCode.Append("<img runat='server' id='certificateSrc' urllink='#' class='secondImageThirdTb' style='height:150px;weight:116px;border-radius: 16px !important;border:1px solid #000;' src='" + DownLink + "' />");
                HTMLCode.Append("</td></tr></tbody></table></td></tr></table>");
                // Green corner marks positioned relative to the frame. Their offsets are tied to
                // the column heights above, so layout changes may need them moved.
                HTMLCode.Append("<div style='height: 10px;width: 0px;border: 1px solid #0da957;position: relative;top: -9px;left: -11px;'></div>");
                HTMLCode.Append("<div style='height: 0;width: 10px;border: 1px solid #0da957;position: relative;top: -22px;left: -22px;'></div>");
                HTMLCode.Append("<div style='height: 10px;width: 0px;border: 1px solid #0da957;position: relative;top: -22px;left: 12px;float: right;'></div>");
                HTMLCode.Append("<div style='height: 0;width: 10px;border: 1px solid #0da957;position: relative;top: -23px;float: right;left: 25px;'></div>");
                HTMLCode.Append("<div style='height: 0; width: 10px; border: 1px solid #0da957; position: relative; top: -386px; float: right; left: 36px;'></div>");
                HTMLCode.Append("<div style='height: 0; width: 10px; border: 1px solid #0da957; position: relative; top: -755px; float: right; left: 47px;'></div>");
                HTMLCode.Append("</div>");
                HTMLCode.Append("</div></body></html>");
                // Zero margins and an 820-pixel browser width keep the 21 cm A4 box at page size.
                converter2.Document.Margins = new HiQPdf.PdfMargins(0, 0, 0, 0);
                converter2.BrowserWidth = int.Parse("820");
                // The same empty base URL applies as in the basic branch.
                pdfBytes2 = converter2.ConvertHtmlToMemory(HTMLCode.ToString(), "");
                // The advanced file is named after the packet, e.g.
                // AdvanceCertificate_123456789.pdf, which btnprintaspx_Click maps back under
                // ~/Certificate.
                Url2 = "AdvanceCertificate_" + PacketNo + ".pdf";
            }

            // Written directly under ~/Certificate, joined with a Windows separator. WriteAllBytes
            // replaces any earlier file of the same name, such as one from a previous request for
            // the same packet.
            System.IO.File.WriteAllBytes(System.Web.HttpContext.Current.Server.MapPath("~/Certificate") + "\\" + Url2, pdfBytes2);
            return Url2;
        }
        catch (Exception e)
        {
            // Any exception, from the row read, an S3 check, a download or the conversion, becomes
            // FAIL. Resized copies written before the failure stay in the folder until the next
            // download empties it.
            return "FAIL";
        }
        finally
        {
            // Always released, even when the build fails, so the next certificate request can
            // proceed.
            System.Threading.Monitor.Exit(ResizedImageLock);
        }

    }

    /// <summary>
    /// Downloads sourcePath over HTTP, scales width and height by scaleFactor and saves the result
    /// at targetPath in the source's own format. targetPath is an app-relative path mapped to disk.
    /// Download or decode failures throw to the caller; in TraceabilityCerti that turns the whole
    /// certificate into FAIL.
    /// </summary>
    static void ReduceImageSize(double scaleFactor, string sourcePath, string targetPath)
    {
        WebClient webClient = new WebClient();
        // The whole object is held in memory as one byte array before decoding.
        byte[] data = webClient.DownloadData(sourcePath);
        System.IO.MemoryStream mem = new System.IO.MemoryStream(data, 0, data.Length);
        mem.Write(data, 0, data.Length);
        // The stream is positioned back at 0 so Image.FromStream reads the image from its first
        // byte.
        mem.Position = 0;
        using (var image = System.Drawing.Image.FromStream(mem))
        {
            // The casts drop fractions: 0.5 on a 1201 by 800 image gives 600 by 400. An image one
            // pixel wide gives width 0, and the Bitmap constructor then throws.
            var newWidth = (int)(image.Width * scaleFactor);
            var newHeight = (int)(image.Height * scaleFactor);
            var thumbnailImg = new Bitmap(newWidth, newHeight);
            var thumbGraph = Graphics.FromImage(thumbnailImg);
            // High-quality compositing, smoothing and bicubic interpolation keep the halved image
            // sharp enough for print.
            thumbGraph.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
            thumbGraph.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            thumbGraph.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            var imageRectangle = new Rectangle(0, 0, newWidth, newHeight);
            // Drawing into a rectangle of the new size is what performs the scaling.
            thumbGraph.DrawImage(image, imageRectangle);
            // Saving with the source's RawFormat keeps JPEG as JPEG and PNG as PNG, matching the
            // extension the caller put in targetPath.
            thumbnailImg.Save(HttpContext.Current.Server.MapPath(targetPath), image.RawFormat);
        }
    }

    /// <summary>
    /// Renders a one-page back-cover PDF from request values, saves it as
    /// ~/Certificate/BackPage.pdf and returns that name, or FAIL. As a GET script method it reads
    /// its inputs from context.Request rather than from parameters. IMAGE_PATH "2" selects a fixed
    /// layout with built-in logos and text. Any other value builds a layout around the caller's
    /// company name, address and logo choice.
    /// </summary>
    [System.Web.Services.WebMethod(EnableSession = true), System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json, UseHttpGet = true)]
    public static string BackPage()
    {

        DirectoryInfo folder = new DirectoryInfo(HttpContext.Current.Server.MapPath("~/Download/"));
        System.Web.HttpContext context = System.Web.HttpContext.Current;

        try
        {
            // In the custom layout CompanyName is required, because its ToUpper call throws on
            // null and the method then returns FAIL. A null Address just concatenates as nothing.
            string CompanyName = context.Request["txtCompanyName"];
            string Address = context.Request["txtAddress"];
            string imgSrc = context.Request["IMAGE_PATH"];
            StringBuilder HTMLCode = new StringBuilder();
            string Url2 = "";
            HiQPdf.HtmlToPdf converter2 = new HiQPdf.HtmlToPdf();

            // set how many seconds to wait for HTML page loading
            converter2.HtmlLoadedTimeout = int.Parse("1000");

            // A4 portrait like the certificates. Width, height and margins are set after the HTML
            // is built.
            converter2.Document.PageSize = HiQPdf.PdfPageSize.A4;

            // set PDF page orientation to Portrait or Landscape
            converter2.Document.PageOrientation = HiQPdf.PdfPageOrientation.Portrait;

            // set the delay in seconds to let the browser process the HTML code before converting the page to PDF
            converter2.WaitBeforeConvert = int.Parse("20");

            byte[] pdfBytes2 = null;

            Url2 = "";
            string Frame = "";



            // A missing IMAGE_PATH (null) is not "2", so it takes the custom layout as well.
            if (imgSrc != "2")
            {
                HTMLCode.Append("<html><head><style type='text/css'>");
                HTMLCode.Append("@font-face {font-family: 'Muli';font-style: normal;" +
                   "src: local('Muli'), local('Muli'), url(https://gemtrace.example/Certificate/muli/Muli.ttf) format('truetype');" +
                   "}");
                // The box is 794 by 1035 pixels, close to the 793-pixel browser width set below.
                HTMLCode.Append("div[size='A4'] {width: 794px;height: 1035px;background: white; margin: 0 auto;}");
                HTMLCode.Append("</style> ");

                HTMLCode.Append("</head><body>");
                HTMLCode.Append("<div size='A4'>");
                HTMLCode.Append("<table style='width:100%;font-family:Muli;'><tr><td style='text-align:center; width:100%; position:relative; left:-3px; top:-3px;'>");
                // A relative path, so MapPath resolves it against the current request's folder and
                // hands HiQPdf a disk path.
                string imgUrl = System.Web.HttpContext.Current.Server.MapPath("Images/BackPage.png");
                HTMLCode.Append("<img src='" + (imgUrl) + "' style='text-align:center;' />");
                HTMLCode.Append("<div>");
                // The text table is shifted up 670 pixels so it overlays the background image
                // drawn just above it.
                HTMLCode.Append("<table class='lastSection' style='position: relative; top: -670px; width: 764px; '>");
                HTMLCode.Append("<tr style='min-width: 150px; min-height: 150px;max-width:150px;max-height:150px'><td style='text-align:center; ' >");
                // "1" uses the default logo URL, "0" leaves the logo src empty, and any other
                // value is mapped from an app-relative path to a disk path.
                if (imgSrc == "1")
                {
                    Frame = "https://gemtrace.example/Certificate/img/RallerexLogoHd_145.png";
                }
                else if (imgSrc == "0")
                {
                    Frame = "";
                }
                else
                {
                    Frame = System.Web.HttpContext.Current.Server.MapPath(imgSrc);
                }
                HTMLCode.Append("<img style='padding-left:18px;max-height:150px;' src='" + Frame + "' /></td></tr>");

                HTMLCode.Append("<tr><td style='text-align:center;'><span style='font-size:11px;'>" + Address + "</span></td></tr>");

                // The disclaimer names the company from CompanyName, which is inserted as raw
                // text.
                HTMLCode.Append("<tr><td><p style='font-size: 9px; padding-left: 36px;text-align: left; position: relative; top: 102px;'>Disclaimer<br />Information provided in the report is true and correct to the best of our knowledge and belief and also based on the information provided by our suppliers and/or third party service providers, " + CompanyName + " does not assume any responsibility and can not be held liable for any discrepancy in the report. " + CompanyName + " will not be subject to any audit / third party verification in respect of the traceability certificate.</p></td></tr>");

                // rotate(180deg) renders this block upside down on the page.
                HTMLCode.Append("<tr><td style='text-align:left;transform: rotate(180deg); position: relative; top: 143px;'><h1 style='text-align:center;font-size: 20px; line-height: 12px;'>" + CompanyName.ToUpper() + " ASSURANCE</h1><p style='padding-right: 18px; font-size: 11px; '>" + CompanyName + " places a high value on consumer awareness about the diamonds they buy. " + CompanyName + " has 100% sourcing directly from mining companies which enables the creation of a traceable, trackable and verifiable record of the milestones along the journey of a diamond, for every diamond purchased from " + CompanyName + ". This data is assimilated and presented as the Diamond Traceability Certificate- a reliable, factual, unbiased report that assures trust through transparency to provide the highest quality, ethically sourced, natural diamonds.</p>");
                HTMLCode.Append("<h1 style='text-align: center; font-size: 20px; line-height: 12px; '>WHAT IS DIAMOND TRACEABILITY CERTIFICATE</h1><p style='padding-right: 18px; font-size: 11px; padding-left: 1px;'>The Diamond Traceability Certificate is essentially a document with the details of the timeline of the stages and processes that a diamond goes through on its journey from the mine to the market. It contains the Rough Details, Polished Properties, Measurements, Inclusion Details and the GIA Information along with the corresponding imagery documented at each stage. Additionally, it provides details on the important stages in manufacturing such as Assorting, Mapping, Laser Cutting, Coning, Polishing, Grading and Certifying right till the diamond is presented for selling. Each stage is recorded with a timestamp and stored with documents, photographs and/ or videos on a secure cloud based server and can be accessed as required by the manufacturer. The grading, patterns and parameters provided beyond GIA’s grading is solely a perspective based on unbiased examinations conducted by experienced graders, under 10x magnification, using sophisticated technology in our grading department and is purely for the consumer’s guidance and is not a guarantee or valuation that " + CompanyName + " can be held liable for. </p>");

                HTMLCode.Append("</td> </tr></table></div></td></tr></table></div>");
                HTMLCode.Append("</body></html>");
            }

            else
            {
                // The fixed layout uses the built-in logo, logos, name, address and text instead
                // of request values.
                HTMLCode.Append("<html><head><style type='text/css'>");
                HTMLCode.Append("@font-face {font-family: 'Muli';font-style: normal;" +
                   "src: local('Muli'), local('Muli'), url(https://gemtrace.example/Certificate/muli/Muli.ttf) format('truetype');" +
                   "}");
                HTMLCode.Append("div[size='A4'] {width: 794px;height: 1035px;background: white; margin: 0 auto;}");
                HTMLCode.Append("</style> ");

                HTMLCode.Append("</head><body>");
                HTMLCode.Append("<div id = 'mainHeading'>");
                HTMLCode.Append("<table style ='width:100%;font-family: Muli;'>");

                HTMLCode.Append("<tr>");
                HTMLCode.Append("<td style='text-align: center; width: 100%; position: relative; left: -3px; top: -3px;' >");
                string imgUrl = System.Web.HttpContext.Current.Server.MapPath("Images/BackPage.png");
                HTMLCode.Append("<img src='" + (imgUrl) + "' style='text-align:center;' />");
                // Shifted up 684 pixels, slightly more than the custom layout, to overlay the same
                // background image.
                HTMLCode.Append("<div> <table class='lastSection' style='position: relative; top: -684px; width: 764px;'>");
                // The large logo is read from disk through MapPath, for the same empty-base-URL
                // reason as the background.
                string imgUrl1 = System.Web.HttpContext.Current.Server.MapPath("Certificate/Img/RallerexLogoHd_400.png");
                HTMLCode.Append("<tr><td style='text-align:center; width: 200px; height: 143px; ' colspan='5'><img style='max-width: 200px;' src='" + (imgUrl1) + "' /></td></tr>");
                HTMLCode.Append("<tr><td style='padding-left: 85px;position:relative;top:-10px;'><img src='https://gemtrace.example/Images/image/footer/SH-logo-black-on-white1.png' alt='' class='smalllogoWidth' style='margin-left: 4px; margin-right: 2px; margin-top: -2px; max-width: 102px;' /> </td>");
                HTMLCode.Append("<td style='position:relative;top:-10px;'><img src='https://gemtrace.example/Images/image/footer/fm_new_logo.svg' alt = '' class='smalllogoWidth' style='margin-left: -12px; margin-right: -12px; margin-top: -16px; max-width: 120px; position: relative; top: 8px;' /></td>");
                HTMLCode.Append("<td style='position:relative;top:-10px;'><img src='https://static.gemtrace.example/Images/image/DD_Logo_2Line_Color.png' alt ='' class='smalllogoWidth' style='margin: 2px; margin-top: 16px; max-width: 102px;' /></td>");
                HTMLCode.Append("<td style='position:relative;top:-10px;'><img src='https://static.gemtrace.example/Images/image/footer/Canada.jpg' alt = '' class='smalllogoWidth' style='margin-left: 4px; margin-right: 2px; margin-top: -3px;max-width: 102px;' /></td>");
                HTMLCode.Append("<td style='padding-right: 80px; position: relative; top: -10px;'><img src='https://gemtrace.example/Images/image/footer/SelectDia-RGB1.png' alt='' class='smalllogoWidth' style='max-width: 61px !important; margin-left: 11px; margin-top: -1px; margin-right: 10px; max-height: 90px; width: 37px;' /></td></tr>");

                HTMLCode.Append("<tr><td colspan='5' ><img src='https://gemtrace.example/Images/image/footer/ApproveSightHolder.png' alt = '' style='float: left;max-width:184px;position:absolute;left:102px;top:195px;position:absolute;' /></td></tr>");
                HTMLCode.Append("<tr><td colspan='5' style='text-align: center;' ><div style='font-weight: bold;position: relative;top: 14px;font-size: 10px;'>NORTHGATE GEMS PVT.LTD.</div>");
                HTMLCode.Append("<div style='font-family: Muli;font-weight: bold;position: relative;top: 14px;font-size: 9px;'>100, EXAMPLE TOWER, SAMPLE ROAD, SAMPLE CITY - 000000</div></td></tr>");

                HTMLCode.Append("<tr><td colspan='5'><p style='font-size: 9px; padding-left: 36px; text-align: left; position: relative; top: 14px;'>Disclaimer<br />Information provided in the report is true and correct to the best of our knowledge and belief and also based on the information provided by our suppliers and/or third party service providers, Northgate Gems does not assume any responsibility and can not be held liable for any discrepancy in the report.Northgate Gems will not be subject to any audit / third party verification in respect of the traceability certificate.</p></td></tr>");

                HTMLCode.Append("<tr><td colspan='5' style='text-align: left; transform: rotate(180deg); position: relative; top: 55px;'><h1 style='text-align: center;font-size:20px;line-height: 12px;'>NORTHGATE GEMS ASSURANCE</h1><p style='padding-right:18px; font-size: 11px;' > Northgate Gems places a high value on consumer awareness about the diamonds they buy.Northgate Gems has 100% sourcing directly from mining companies which enables the creation of a traceable, trackable and verifiable record of the milestones along the journey of a diamond, for every diamond purchased from Northgate Gems. This data is assimilated and presented as the Diamond Traceability Certificate- a reliable, factual, unbiased report that assures trust through transparency to provide the highest quality, ethically sourced, natural diamonds.</p>");
                HTMLCode.Append("<h1 style='text-align: center; font-size: 20px; line-height: 12px;'> WHAT IS DIAMOND TRACEABILITY CERTIFICATE</h1>");

                HTMLCode.Append("<p style='padding-right:18px;font-size:11px; padding-left:1px;'>The Diamond Traceability Certificate is essentially a document with the details of the timeline of the stages and processes that a diamond goes through on its journey from the mine to the market. It contains the Rough Details, Polished Properties, Measurements, Inclusion Details and the GIA Information along with the corresponding imagery documented at each stage.Additionally, it provides details on the important stages in manufacturing such as Assorting, Mapping, Laser Cutting, Coning, Polishing, Grading and Certifying right till the diamond is presented for selling.Each stage is recorded with a timestamp and stored with documents, photographs and/ or videos on a secure cloud based server and can be accessed as required by the manufacturer. The grading, patterns and parameters provided beyond GIA’s grading is solely a perspective based on unbiased examinations conducted by experienced graders, under 10x magnification, using sophisticated technology in our grading department and is purely for the consumer’s guidance and is not a guarantee or valuation that Northgate Gems can be held liable for.</p>");

                HTMLCode.Append("</td></tr></table> </div></td></tr></table></div>");
                HTMLCode.Append("</body></html>");
            }
            converter2.Document.Margins = new HiQPdf.PdfMargins(0, 0, 0, 0);
            // 793 by 1123 pixels is A4 at 96 pixels per inch: 8.27 in × 96 ≈ 793 and 11.69 in × 96
            // ≈ 1123.
            converter2.BrowserWidth = int.Parse("793");
            converter2.BrowserHeight = int.Parse("1123");
            // HTML : A4,PORTRAIT
            // PDF  : A4,PORTRAIT

            converter2.Document.FitPageHeight = true;


            pdfBytes2 = converter2.ConvertHtmlToMemory(HTMLCode.ToString(), "");
            // The file name is fixed, so each call replaces the previous BackPage.pdf.
            Url2 = "BackPage.pdf";

            System.IO.File.WriteAllBytes(System.Web.HttpContext.Current.Server.MapPath("~/Certificate") + "\\" + Url2, pdfBytes2);
            return Url2;
        }
        catch (Exception e)
        {
            // Any failure, including a null CompanyName or a failed conversion, becomes FAIL. This
            // method takes no lock and does not touch the resize folder.
            return "FAIL";
        }

    }
}
