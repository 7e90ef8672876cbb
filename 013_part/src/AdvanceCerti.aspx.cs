/*
 * Serves a certificate page for one stone and builds downloadable PDF certificates for the same
 * stone. When the query string carries pid, myFunction reads the stone's STOCK row, checks Amazon
 * S3 for each media key and fills the page's server controls with values and image links, and then
 * the view is logged. When the query string carries FilePath and filename, a file under
 * ~/Certificate is streamed as an attachment. TraceabilityCerti, which is also exposed as a page
 * web method, repeats the lookup, downloads each image it finds through ReduceImageSize into
 * ~/Certificate/ResizedImage at half size, renders a basic or advance HTML layout to an A4 PDF
 * with HiQPdf, and returns the written file name or FAIL. btnprintaspx_Click and the FilePath
 * branch send a file and then empty ResizedImage. Every step that writes or clears that folder
 * holds the shared AdvanceCertiNew.ResizedImageLock, so one request's cleanup cannot remove images
 * that another request is still rendering.
 */
using System;
using System.Linq;
using System.Web;
using System.Data;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.IO;
using Amazon.S3;
using Amazon.S3.Model;
using Amazon.S3.Transfer;
using System.Text;
using Amazon.S3.IO;
using System.Web.UI.WebControls;
using System.Net;
using System.Drawing;
using System.Drawing.Imaging;

using HiQPdf;
using System.Drawing.Drawing2D;
using MainWebsite;
using MainWebsite.Entity;

public partial class AdvanceCerti : System.Web.UI.Page
{
    #region Variable
    /// <summary>
    /// Database helper for this page instance. myFunction sends both its raw SELECT text and the
    /// SIMILAR_STONE call through GetData and reads the results back as DataTables.
    /// </summary>
    PribevioSqlDB objDB = new PribevioSqlDB();
    /// <summary>
    /// Holds the STOCK query built in myFunction. TraceabilityCerti is static, so it declares its
    /// own local of the same name and never touches this field.
    /// </summary>
    string strQue = string.Empty;
    string strQue1 = string.Empty;
    string GetShape = string.Empty;
    string DownLink = string.Empty;
    /// <summary>
    /// Created by myFunction on each request that carries pid, and used there by every S3FileInfo
    /// existence check. It stays null on requests that only download a file or only post back
    /// without pid.
    /// </summary>
    AmazonS3Client S3Client;
    #endregion
    #region event
    /// <summary>
    /// Handles two independent query-string branches, so one request can hit both, either or
    /// neither. There is no IsPostBack check. A postback from the print button therefore runs the
    /// pid branch again, with myFunction and a second log entry, before the click handler runs, as
    /// long as the posted URL still carries pid.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // pid is the packet number, and everything in this branch assumes it is present.
        if (Request.QueryString["pid"] != null)
        {
            // The controls are populated before the log entry is written. If myFunction throws,
            // for example on a packet number shorter than eight characters, the exception leaves
            // Page_Load and no view is logged.
            myFunction();

            UserLogInfo UA = new UserLogInfo();

            // Falls back to user id 15 when the session has no USER_ID, so views without a session
            // user are logged under that fixed id. Convert.ToInt64 throws if the session holds a
            // value that cannot be read as a number.
            UA.USER_ID = null == HttpContext.Current.Session["USER_ID"] ? 15 : Convert.ToInt64(HttpContext.Current.Session["USER_ID"]);
            UA.IS_MAIL = false;
            // pid is non-null inside this branch, so only the non-empty arm applies. For pid
            // 148016991 the detail text is " View Advance Certificate For Stone : 148016991",
            // including its leading space.
            string LOGD_ETAIL = null == Request.QueryString["pid"] ? "" : " View Advance Certificate For Stone : " + Request.QueryString["pid"] + "";
            UA.LOG_DETAIL = null == Request.QueryString["pid"] ? "View Advance Certificate For Stone" : LOGD_ETAIL;
            // This log field receives the packet number from pid, not the lab report number that
            // myFunction reads from the STOCK row.
            UA.REPORT_NO = null == Request.QueryString["pid"] ? "" : Request.QueryString["pid"].ToString();
            UA.ACTION_TYPE = "AdvanceCertificate";
            // The session's LOG_ID becomes the token, and "0" is used when the session has none.
            UA.TOKEN_NO = null == HttpContext.Current.Session["LOG_ID"] ? "0" : System.Web.HttpContext.Current.Session["LOG_ID"].ToString();
            // The filled object is passed to its own USER_LOG_INFO method. The return value, if
            // there is one, is not read.
            UA.USER_LOG_INFO(UA);

        }
        // Download branch. FilePath is a virtual path resolved with MapPath, and filename is only
        // the save name offered to the browser; both must be present.
        if (Request.QueryString["FilePath"] != null && Request.QueryString["filename"] != null)
        {
            // DI is created before the lock is taken so that both the catch block and the finally
            // block below can clear the folder through it.
            DirectoryInfo DI = new DirectoryInfo(HttpContext.Current.Server.MapPath("~/Certificate/ResizedImage/"));
            // Takes the same static lock object that TraceabilityCerti and btnprintaspx_Click use.
            // Monitor.Enter blocks until no other request holds it, so this send and the cleanup
            // after it never overlap a PDF render that is still reading resized images. The
            // matching Exit is in finally, so the lock is released even when the send throws.
            System.Threading.Monitor.Enter(AdvanceCertiNew.ResizedImageLock);
            try
            {
                string Download = Request.QueryString["filename"];

                // GetFullPath normalises the mapped path, collapsing any parent-folder segments,
                // so the check below compares the real target location and not the text the caller
                // supplied. A FilePath that resolves to a file in the site root, such as its
                // web.config, fails the prefix test.
                string file = Path.GetFullPath(System.Web.HttpContext.Current.Server.MapPath(Request.QueryString["FilePath"]));
                // Trimming and then appending exactly one separator makes the prefix end on a
                // folder boundary. A file path ending in "\Certificate\BasicCertificate_1.pdf"
                // starts with it, while one in a sibling folder such as "\CertificateOld\x.pdf"
                // does not, although both start with the bare folder name.
                string certificateDir = Path.GetFullPath(System.Web.HttpContext.Current.Server.MapPath("~/Certificate")).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
                // The comparison ignores case, matching how Windows file paths compare.
                if (!file.StartsWith(certificateDir, StringComparison.OrdinalIgnoreCase))
                {
                    // This exception is thrown inside the try, so control passes to the catch
                    // block below, which clears ResizedImage and does not rethrow.
                    throw new HttpException(404, "File not found.");
                }
                // The query-string filename becomes the suggested save name as given. The bytes
                // actually sent come from the path resolved from FilePath, so the two can differ.
                Response.AppendHeader("content-disposition", "attachment; filename=" + Download);
                // octet-stream makes the browser treat the response as a download whatever the
                // file extension is.
                Response.ContentType = "application/octet-stream";

                // WriteFile streams the resolved file. Flush pushes it out and Close ends the
                // connection, so nothing the page would render afterwards reaches the client.
                Response.WriteFile(file);
                Response.Flush();
                Response.Close();
            }
            catch (Exception ex)
            {
                // Any failure during the send, including the rejected path above, deletes every
                // top-level file in ResizedImage. Subfolders are not touched.
                foreach (FileInfo file in DI.GetFiles())
                {
                    file.Delete();
                }
            }
            finally
            {
                // Runs after both success and failure, so ResizedImage is emptied after every
                // download attempt. If the catch block has already emptied it, the count check
                // skips a second pass. The deletion removes images left by every earlier render,
                // not only the current one, which is why it runs while the lock is held.
                if (Directory.GetFiles(HttpContext.Current.Server.MapPath("~/Certificate/ResizedImage/")).Length > 0)
                {
                    foreach (FileInfo file in DI.GetFiles())
                    {
                        file.Delete();
                    }
                }
                // Releases the lock taken before the try. Because this is in finally it runs even
                // if the deletion loop throws.
                System.Threading.Monitor.Exit(AdvanceCertiNew.ResizedImageLock);
            }
        }
    }

    #endregion

    #region FUNCTION
    /// <summary>
    /// Fills the page for the packet in pid. One STOCK row supplies the text fields. For each media
    /// slot a fixed list of S3 keys is checked in order: the first key found becomes the control's
    /// source as a URL under dirPath, and the placeholder image is used when none exists. Each
    /// Exists read goes to S3 when its branch is reached, so a slot with many fallbacks costs
    /// several checks. If no STOCK row matches, the text fields are not set, but the media checks
    /// still run, using an empty report number and FM number.
    /// </summary>
    protected void myFunction()
    {

        // The access key pair comes from these literals, while the endpoint comes from the
        // S3ServiceURL app setting.
        string awsAccessKeyId = ("YOUR_AWS_ACCESS_KEY_ID");
        string awsSecretAccessKey = ("YOUR_AWS_SECRET_ACCESS_KEY");
        string BucketName = ("rallerexgroup");
        string ServiceURL = (System.Configuration.ConfigurationManager.AppSettings["S3ServiceURL"]);
        // Fixed public base URL for every link written into the page. It does not follow
        // S3ServiceURL, so moving the bucket means changing this literal as well as the setting.
        // TraceabilityCerti builds its own base from the setting instead.
        string dirPath = ("https://s3.ap-south-1.amazonaws.com/rallerexgroup/");
        var config = new AmazonS3Config
        {
            ServiceURL = ServiceURL
        };
        // This client is kept in the S3Client field and shared by every S3FileInfo below.
        S3Client = new AmazonS3Client(awsAccessKeyId, awsSecretAccessKey, config);

        // pid is known to be present because Page_Load only calls this method inside its pid
        // check. Calling it without pid would make ToString throw.
        String Packet_no = Convert.ToString(Request.QueryString["pid"].ToString());
        string FMNo = string.Empty;
        int CharLimit = 12;
        DataTable dt = new DataTable();
        // Single quotes in the packet number are doubled so that the value stays inside the quoted
        // SQL literal. Besides all raw columns, the SELECT adds SHAPE1 from GET_CATEGORY, which is
        // what the Shape cell shows. This statement names a different database from the one in
        // TraceabilityCerti, so the page and the PDF read STOCK from different places.
        strQue = " SELECT *,DBO.GET_CATEGORY('SHAPE',SHAPE) AS SHAPE1,DBO.GET_SHAPE_TOOLTIP('SHAPE',SHAPE) AS TOOLTIP,CONVERT(DECIMAL(8,2),CTS) AS CTS1,IMAGE_3D " +
                " FROM rallerexdbdemo.dbo.STOCK WHERE PACKET_NO='" + Packet_no.Replace("'", "''") + "' ";
        dt = objDB.GetData(strQue);
        DataTable dtSim = new DataTable();
        // With no row, ReportNum and FMNo are empty strings. They still feed the key names below,
        // so the report-based checks then look for keys made of an extension alone.
        string ReportNum = dt != null && dt.Rows.Count > 0 ? Convert.ToString(dt.Rows[0]["REPORT_NO"]) : "";
        // FMNo decides two things further down: whether the plotting image is looked up at all,
        // and which source the certificate link uses.
        FMNo = dt != null && dt.Rows.Count > 0 ? Convert.ToString(dt.Rows[0]["FM_NO"]) : "";
        dtSim = objDB.GetData("DBO.SIMILAR_STONE " + "'" + Packet_no.Replace("'", "''") + "'");
        // Base packet number: the first eight characters followed by "0", used only for the rough
        // image and rough video keys. For example, 148016991 gives "14801699" + "0" = "148016990".
        // Substring throws when pid has fewer than eight characters, and nothing in this method
        // catches that.
        string packetNoOriginal = Packet_no.Substring(0, 8) + "0";

        // An S3FileInfo only holds the bucket, prefix and key. Nothing is requested from S3 until
        // Exists is read further down. The "bucket/prefix" form carries the folder inside the
        // bucket argument, and the key is just the file name.
        S3FileInfo RealImagespath = new S3FileInfo(S3Client, BucketName + "/RealImages", (Packet_no + ".jpg"));
        S3FileInfo realimagepath2 = new S3FileInfo(S3Client, BucketName + "/viewer4/RealImages", (Packet_no + ".jpg"));
        // The certificate PDF is keyed by the lab report number from the row, not by the packet
        // number.
        S3FileInfo CertificatePath = new S3FileInfo(S3Client, BucketName + "/CertiImages", (ReportNum + ".pdf"));
        S3FileInfo HeartImagesPath = new S3FileInfo(S3Client, BucketName + "/HeartImages", (Packet_no + ".jpg"));
        S3FileInfo ArrowImagesPath = new S3FileInfo(S3Client, BucketName + "/ArrowImages", (Packet_no + ".jpg"));
        S3FileInfo AssetScopeImagesPath = new S3FileInfo(S3Client, BucketName + "/AssetScopeImages", (Packet_no + ".jpg"));
        S3FileInfo IDEAL_White_BGImagesPath1 = new S3FileInfo(S3Client, BucketName + "/IDEAL_White_BG", (Packet_no + ".jpg"));
        S3FileInfo FlsImagePath = new S3FileInfo(S3Client, BucketName + "/FlsImages", (Packet_no + ".jpg"));
        // The diagram is looked up by report number as a .gif first and as a .jpg second.
        S3FileInfo DiagramPath = new S3FileInfo(S3Client, BucketName + "/DiagramImages", (ReportNum + ".gif"));
        S3FileInfo DiagramPath1 = new S3FileInfo(S3Client, BucketName + "/DiagramImages", (ReportNum + ".jpg"));
        // The rough image and the rough video use the base number, so all packets that share the
        // first eight characters share these two files.
        S3FileInfo RoughImagesPath = new S3FileInfo(S3Client, BucketName + "/MFG/RoughImages", (packetNoOriginal + ".jpg"));
        S3FileInfo RoughVideoPath = new S3FileInfo(S3Client, BucketName + "/MFG/RoughVideo", (packetNoOriginal + ".html"));
        S3FileInfo SarinImagePath = new S3FileInfo(S3Client, BucketName + "/MFG/PlanImages", (Packet_no + ".png"));
        // Four plotting candidates mix packet-number and report-number keys with .gif and .jpg
        // extensions. The order in which they are tried is set by the checks further down, not by
        // the order in which they are declared here.
        S3FileInfo PlottingImagePath = new S3FileInfo(S3Client, BucketName + "/PlottingImages", (Packet_no + ".gif"));
        S3FileInfo PlottingImagePath1 = new S3FileInfo(S3Client, BucketName + "/PlottingImages", (ReportNum + ".gif"));
        S3FileInfo PlottingImagePath2 = new S3FileInfo(S3Client, BucketName + "/PlottingImages", (Packet_no + ".jpg"));
        S3FileInfo PlottingImagePath3 = new S3FileInfo(S3Client, BucketName + "/PlottingImages", (ReportNum + ".jpg"));
        // The FM-keyed certificate PDF sits in its own folder and is consulted only when FMNo is
        // non-empty.
        S3FileInfo IIDGRCERTIIMAGE = new S3FileInfo(S3Client, BucketName + "/IIDGR_CERTI", (FMNo + ".pdf"));

        // The Mov folder is checked for a key ending in .mp4, and the link built later for it also
        // ends in .mp4.
        S3FileInfo MOVpath = new S3FileInfo(S3Client, BucketName + "/Mov", (Packet_no + ".mp4"));
        S3FileInfo MP4path = new S3FileInfo(S3Client, BucketName + "/MP4", (Packet_no + ".mp4"));
        S3FileInfo MP4path1 = new S3FileInfo(S3Client, BucketName + "/viewer4/MP4_Videos", (Packet_no + ".mp4"));
        // S3 keys are case-sensitive, so each extension is checked in upper and lower case as two
        // separate objects. This group holds the upper-case laser variants, and
        // LaserCuttingImagePath4 to 7 hold the lower-case ones.
        S3FileInfo LaserCuttingImagePath = new S3FileInfo(S3Client, BucketName + "/LaserSawingImages", (Packet_no + ".JPG"));
        S3FileInfo LaserCuttingImagePath1 = new S3FileInfo(S3Client, BucketName + "/LaserSawingImages", (Packet_no + ".PNG"));
        S3FileInfo LaserCuttingImagePath2 = new S3FileInfo(S3Client, BucketName + "/LaserSawingImages", (Packet_no + ".JPEG"));
        S3FileInfo LaserCuttingImagePath3 = new S3FileInfo(S3Client, BucketName + "/LaserSawingImages", (Packet_no + ".GIF"));
        // Upper-case coning variants. This method has no upper-case GIF entry for coning, while
        // the lower-case group below includes .gif.
        S3FileInfo ConingImagePath = new S3FileInfo(S3Client, BucketName + "/ConingImages", (Packet_no + ".JPG"));
        S3FileInfo ConingImagePath1 = new S3FileInfo(S3Client, BucketName + "/ConingImages", (Packet_no + ".PNG"));
        S3FileInfo ConingImagePath2 = new S3FileInfo(S3Client, BucketName + "/ConingImages", (Packet_no + ".JPEG"));

        S3FileInfo LaserCuttingImagePath4 = new S3FileInfo(S3Client, BucketName + "/LaserSawingImages", (Packet_no + ".jpg"));
        S3FileInfo LaserCuttingImagePath5 = new S3FileInfo(S3Client, BucketName + "/LaserSawingImages", (Packet_no + ".png"));
        S3FileInfo LaserCuttingImagePath6 = new S3FileInfo(S3Client, BucketName + "/LaserSawingImages", (Packet_no + ".jpeg"));
        S3FileInfo LaserCuttingImagePath7 = new S3FileInfo(S3Client, BucketName + "/LaserSawingImages", (Packet_no + ".gif"));
        S3FileInfo ConingImagePath4 = new S3FileInfo(S3Client, BucketName + "/ConingImages", (Packet_no + ".jpg"));
        S3FileInfo ConingImagePath5 = new S3FileInfo(S3Client, BucketName + "/ConingImages", (Packet_no + ".png"));
        S3FileInfo ConingImagePath6 = new S3FileInfo(S3Client, BucketName + "/ConingImages", (Packet_no + ".jpeg"));
        S3FileInfo ConingImagePath7 = new S3FileInfo(S3Client, BucketName + "/ConingImages", (Packet_no + ".gif"));

        // The text fields are filled only when a row exists. Every media check after this block
        // runs whether or not a row was found.
        if (dt != null && dt.Rows.Count > 0)
        {
            // Three packet numbers get a fixed external link and a display number. Each display
            // number is the packet number with its last digit set to 0, the same value
            // packetNoOriginal gives. For every other packet neither AlrosaLink nor PacketAlr is
            // assigned here.
            if (Packet_no == "148016991")
            {
                AlrosaLink.Attributes["href"] = "https://passport.alrosa.ru/5p4vgm80.html";
                PacketAlr.InnerHtml = "148016990";
            }
            else if (Packet_no == "148016941")
            {
                AlrosaLink.Attributes["href"] = "https://passport.alrosa.ru/5p4vgd6q.html";
                PacketAlr.InnerHtml = "148016940";
            }
            else if (Packet_no == "148016961")
            {
                AlrosaLink.Attributes["href"] = "https://passport.alrosa.ru/5p4vgg48.html";
                PacketAlr.InnerHtml = "148016960";
            }
            // Convert.ToString turns a DBNull column into an empty string, so a null value and an
            // empty value both take the "--" branch.
            if (Convert.ToString(dt.Rows[0]["KEY_TO_SYMBOLS"]) != "")
            {
                KeyToSymbol.InnerHtml = Convert.ToString(dt.Rows[0]["KEY_TO_SYMBOLS"]);
                // Texts longer than CharLimit (12 characters) are also copied into the "titl"
                // attribute. "Crystal, Feather" has 16 characters and gets the attribute;
                // "Pinpoint" has 8 and does not. The visible text is written in full in both
                // cases.
                if ((Convert.ToString(dt.Rows[0]["KEY_TO_SYMBOLS"])).Length > CharLimit)
                {
                    KeyToSymbol.Attributes["titl"] = Convert.ToString(dt.Rows[0]["KEY_TO_SYMBOLS"]);
                }

            }
            else
            {
                KeyToSymbol.InnerHtml = "--";
            }

            // Report comments follow the same rules: "--" when empty, and the "titl" attribute
            // when longer than 12 characters.
            if (Convert.ToString(dt.Rows[0]["REPORT_COMMENT"]) != "")
            {
                ReportComments.InnerHtml = Convert.ToString(dt.Rows[0]["REPORT_COMMENT"]);
                if ((Convert.ToString(dt.Rows[0]["REPORT_COMMENT"])).Length > CharLimit)
                {
                    ReportComments.Attributes["titl"] = Convert.ToString(dt.Rows[0]["REPORT_COMMENT"]);
                }
            }
            else
            {
                ReportComments.InnerHtml = "--";
            }

            // TYPE2_CERT gets the "--" fallback but never the "titl" attribute, whatever its
            // length.
            if (Convert.ToString(dt.Rows[0]["TYPE2_CERT"]) != "")
            {
                TypeCert.InnerHtml = Convert.ToString(dt.Rows[0]["TYPE2_CERT"]);
            }
            else
            {
                TypeCert.InnerHtml = "--";
            }

            // The following cells are plain copies. A null column becomes an empty string, so
            // these cells can be blank instead of showing "--".
            lblPacketNo.InnerHtml = Convert.ToString(dt.Rows[0]["PACKET_NO"]);
            Lab.InnerHtml = Convert.ToString(dt.Rows[0]["LAB"]);
            Cut.InnerHtml = Convert.ToString(dt.Rows[0]["CUT"]);
            // Uses the computed SHAPE1 column from the query, not the raw SHAPE code.
            Shape.InnerHtml = Convert.ToString(dt.Rows[0]["SHAPE1"]);
            // Shows the raw CTS value. The query also returns a CTS1 column converted to
            // DECIMAL(8,2), but it is not used here.
            Carat.InnerHtml = Convert.ToString(dt.Rows[0]["CTS"]);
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
            // The Length cell reads the LENGTH_1 column.
            Length.InnerHtml = Convert.ToString(dt.Rows[0]["LENGTH_1"]);
            PavHeight.InnerHtml = Convert.ToString(dt.Rows[0]["PAV_HEIGHT"]);

            Width.InnerHtml = Convert.ToString(dt.Rows[0]["WIDTH"]);
            Girdle.InnerHtml = Convert.ToString(dt.Rows[0]["GIRDLE"]);

            Depth.InnerHtml = Convert.ToString(dt.Rows[0]["DEPTH"]);
            Culet.InnerHtml = Convert.ToString(dt.Rows[0]["CULET"]);

            CenterNatts.InnerHtml = Convert.ToString(dt.Rows[0]["CENTER_NATTS"]);
            // The White cells read the FEATHER columns: CENTER_FEATHER for the centre and
            // SIDE_FEATHER for the side.
            CenterWhite.InnerHtml = Convert.ToString(dt.Rows[0]["CENTER_FEATHER"]);

            SideNatts.InnerHtml = Convert.ToString(dt.Rows[0]["SIDE_NATTS"]);
            SideWhite.InnerHtml = Convert.ToString(dt.Rows[0]["SIDE_FEATHER"]);
            // The three "open" cells map table to XTOP, pavilion to POP and crown to COP.
            TableOpen.InnerHtml = Convert.ToString(dt.Rows[0]["XTOP"]);
            PavOpen.InnerHtml = Convert.ToString(dt.Rows[0]["POP"]);
            CrownOpen.InnerHtml = Convert.ToString(dt.Rows[0]["COP"]);
            EyeClean.InnerHtml = Convert.ToString(dt.Rows[0]["EYE_CLEAN"]);


            Brilliancy.InnerHtml = Convert.ToString(dt.Rows[0]["BRILLIANCY"]);
            HandA.InnerHtml = Convert.ToString(dt.Rows[0]["HA"]);

            // The Ratio cell shows the AVG_DIA column.
            Ratio.InnerHtml = Convert.ToString(dt.Rows[0]["AVG_DIA"]);
            manufacturingUnit.InnerHtml = Convert.ToString(dt.Rows[0]["MFG_LOCATION"]);
            // GIAReportNo shows the same REPORT_NO value that became ReportNum and keys the
            // certificate, diagram and plotting lookups.
            GIAReportNo.InnerHtml = Convert.ToString(dt.Rows[0]["REPORT_NO"]);

            // Unlike the 12-character rule above, the origin is always copied into "titl" whenever
            // it is non-empty.
            if (Convert.ToString(dt.Rows[0]["ORIGIN"]) != "")
            {
                CountryOfOrigin.InnerHtml = Convert.ToString(dt.Rows[0]["ORIGIN"]);
                CountryOfOrigin.Attributes["titl"] = Convert.ToString(dt.Rows[0]["ORIGIN"]);
            }
            else
            {
                CountryOfOrigin.InnerHtml = "--";
            }
            if (Convert.ToString(dt.Rows[0]["MINES"]) != "")
            {
                RoughMine.InnerHtml = Convert.ToString(dt.Rows[0]["MINES"]);
            }
            else
            {
                RoughMine.InnerHtml = "--";
            }

            // The map pictures are chosen by an exact, case-sensitive match on the ORIGIN and
            // MINES pair, tested from top to bottom. The first pair that matches wins. Any other
            // combination, including blank values or different casing, falls through to the
            // default pair at the end. TraceabilityCerti repeats this table, so a pair added here
            // must be added there too.
            if (dt.Rows[0]["ORIGIN"].ToString() == "RUSSIA" && dt.Rows[0]["MINES"].ToString() == "---")
            {
                CountryOriginImg.Src = "https://demo.certportal.example/Certificate/img/CountryOriginsImg/RUSSIAFSDCertificatemine.jpg";
                MineImg.Src = "https://demo.certportal.example/Certificate/img/CountryOriginsImg/gahchokueQUATALORCertificatemine.jpg";
            }
            else if (dt.Rows[0]["ORIGIN"].ToString() == "BOT/NAM/SA/CAN/LES" && dt.Rows[0]["MINES"].ToString() == "DTC")
            {
                CountryOriginImg.Src = "https://demo.certportal.example/Certificate/img/CountryOriginsImg/NAMIBIAFSDCertificatemine.jpg";
                MineImg.Src = "https://demo.certportal.example/Certificate/img/CountryOriginsImg/Blank.png";
            }
            else if (dt.Rows[0]["ORIGIN"].ToString() == "BOT/NAM/SA/CAN" && dt.Rows[0]["MINES"].ToString() == "DTC")
            {
                CountryOriginImg.Src = "https://demo.certportal.example/Certificate/img/CountryOriginsImg/botswanazoomQUATALORCertificatemine.jpg";
            
                MineImg.Src = "https://demo.certportal.example/Certificate/img/CountryOriginsImg/KaroweQUATALORCertificatemine.jpg";
            }
            else if (dt.Rows[0]["ORIGIN"].ToString() == "NAMIBIA" && dt.Rows[0]["MINES"].ToString() == "DTC")
            {
                CountryOriginImg.Src = "https://demo.certportal.example/Certificate/img/CountryOriginsImg/NAMIBIAFSDCertificatemine.jpg";
                MineImg.Src = "https://demo.certportal.example/Certificate/img/CountryOriginsImg/MothaeQUATALORCertificatemine.jpg";
            }
            else if (dt.Rows[0]["ORIGIN"].ToString() == "SOUTH AFRICA" && dt.Rows[0]["MINES"].ToString() == "DTC")
            {
                CountryOriginImg.Src = "https://demo.certportal.example/Certificate/img/CountryOriginsImg/southafricaQUATALORCertificatemine.jpg";
                MineImg.Src = "https://demo.certportal.example/Certificate/img/CountryOriginsImg/MothaeQUATALORCertificatemine.jpg";
            }
            else if (dt.Rows[0]["ORIGIN"].ToString() == "CANADA" && dt.Rows[0]["MINES"].ToString() == "DTC")
            {
                CountryOriginImg.Src = "https://demo.certportal.example/Certificate/img/CountryOriginsImg/canadaQUATALORCertificatemine.jpg";
                MineImg.Src = "https://demo.certportal.example/Certificate/img/CountryOriginsImg/DIAVIKFSDCertificatemine.jpg";
            }
            else if (dt.Rows[0]["ORIGIN"].ToString() == "BRAZIL" && dt.Rows[0]["MINES"].ToString() == "---")
            {
                CountryOriginImg.Src = "https://demo.certportal.example/Certificate/img/CountryOriginsImg/brazilQUATALORCertificatemine.jpg";
                MineImg.Src = "https://demo.certportal.example/Certificate/img/CountryOriginsImg/Blank.png";
            }
            else if (dt.Rows[0]["ORIGIN"].ToString() == "CANADA" && dt.Rows[0]["MINES"].ToString() == "RENARD")
            {
                CountryOriginImg.Src = "https://demo.certportal.example/Certificate/img/CountryOriginsImg/canadaQUATALORCertificatemine.jpg";
                MineImg.Src = "https://demo.certportal.example/Certificate/img/CountryOriginsImg/RENARDFSDCertificatemine.jpg";
            }
            else if (dt.Rows[0]["ORIGIN"].ToString() == "LESOTHO" && dt.Rows[0]["MINES"].ToString() == "MOTHAE")
            {
                CountryOriginImg.Src = "https://demo.certportal.example/Certificate/img/CountryOriginsImg/lesothocircledQUATALORCertificatemine.jpg";
                MineImg.Src = "https://demo.certportal.example/Certificate/img/CountryOriginsImg/MothaeQUATALORCertificatemine.jpg";
            }
            else if (dt.Rows[0]["ORIGIN"].ToString() == "BOTSWANA" && dt.Rows[0]["MINES"].ToString() == "KAROWE")
            {
                CountryOriginImg.Src = "https://demo.certportal.example/Certificate/img/CountryOriginsImg/botswanazoomQUATALORCertificatemine.jpg";
                MineImg.Src = "https://demo.certportal.example/Certificate/img/CountryOriginsImg/KaroweQUATALORCertificatemine.jpg";
            }
            else if (dt.Rows[0]["ORIGIN"].ToString() == "CANADA" && dt.Rows[0]["MINES"].ToString() == "GAHCHO KUE")
            {
                CountryOriginImg.Src = "https://demo.certportal.example/Certificate/img/CountryOriginsImg/canadaQUATALORCertificatemine.jpg";
                MineImg.Src = "https://demo.certportal.example/Certificate/img/CountryOriginsImg/gahchokueQUATALORCertificatemine.jpg";

            }
            else if (dt.Rows[0]["ORIGIN"].ToString() == "ANGOLA" && dt.Rows[0]["MINES"].ToString() == "---")
            {
                CountryOriginImg.Src = "https://demo.certportal.example/Certificate/img/CountryOriginsImg/ANGOLAFSDCertificateMine.jpg";
                MineImg.Src = "https://demo.certportal.example/Certificate/img/CountryOriginsImg/Blank.png";

            }
            else if (dt.Rows[0]["ORIGIN"].ToString() == "LESOTHO" && dt.Rows[0]["MINES"].ToString() == "LETSENG")
            {
                CountryOriginImg.Src = "https://demo.certportal.example/Certificate/img/CountryOriginsImg/lesothocircledQUATALORCertificatemine.jpg";
                MineImg.Src = "https://demo.certportal.example/Certificate/img/CountryOriginsImg/LetsengQUATALORCertificatemine.jpg";
            }
            else if (dt.Rows[0]["ORIGIN"].ToString() == "CANADA" && dt.Rows[0]["MINES"].ToString() == "DIAVIK")
            {
                CountryOriginImg.Src = "https://demo.certportal.example/Certificate/img/CountryOriginsImg/canadaQUATALORCertificatemine.jpg";
                MineImg.Src = "https://demo.certportal.example/Certificate/img/CountryOriginsImg/DIAVIKFSDCertificatemine.jpg";
            }
            else if (dt.Rows[0]["ORIGIN"].ToString() == "CANADA" && dt.Rows[0]["MINES"].ToString() == "EKATI")
            {
                CountryOriginImg.Src = "https://demo.certportal.example/Certificate/img/CountryOriginsImg/canadaQUATALORCertificatemine.jpg";
                MineImg.Src = "https://demo.certportal.example/Certificate/img/CountryOriginsImg/EKATIFSDCertificatemine.jpg";
            }
            else
            {
                // Fallback pictures for every ORIGIN and MINES pair not listed above.
                CountryOriginImg.Src = "https://demo.certportal.example/Certificate/img/mapIMG.png";
                MineImg.Src = "https://demo.certportal.example/Certificate/img/CountryOfOrigin.jpg";
            }
            // ROUGH_WGT feeds four labels (rough, manufacturing, mapping and assorting weight), so
            // all four always show the same number. The splitting and coning weights come from
            // their own columns.
            RoughWeight.InnerHtml = Convert.ToString(dt.Rows[0]["ROUGH_WGT"]);
            MFGWGT.InnerHtml = Convert.ToString(dt.Rows[0]["ROUGH_WGT"]);
            Minningwgt.InnerHtml = Convert.ToString(dt.Rows[0]["ROUGH_WGT"]);
            AssortingWgt.InnerHtml = Convert.ToString(dt.Rows[0]["ROUGH_WGT"]);
            WGTafterSplitting.InnerHtml = Convert.ToString(dt.Rows[0]["LASER_WGT"]);
            WGTafterConning.InnerHtml = Convert.ToString(dt.Rows[0]["CONING_WGT"]);
            LaserIns.InnerHtml = Convert.ToString(dt.Rows[0]["LASER_INSCRIPTION"]);

            string Finalstoneeddetail;
            // Joins seven MFG_ columns with single spaces, in the order weight, colour, purity,
            // cut, polish, symmetry and fluorescence. Values 1.02, G, VS1, EX, EX, EX and NONE
            // give "1.02 G VS1 EX EX EX NONE". A null column leaves an empty slot, which shows up
            // as two spaces side by side.
            Finalstoneeddetail = Convert.ToString(dt.Rows[0]["MFG_WGT"]) + " " + Convert.ToString(dt.Rows[0]["MFG_COLOR"]) + " " + Convert.ToString(dt.Rows[0]["MFG_PURITY"]) + " " + Convert.ToString(dt.Rows[0]["MFG_CUT"]) + " " + Convert.ToString(dt.Rows[0]["MFG_POLISH"]) + " " + Convert.ToString(dt.Rows[0]["MFG_SYMM"]) + " " + Convert.ToString(dt.Rows[0]["MFG_FLS"]);
            string FinalGRedDetail;
            // Same seven-part join over the QC_ columns.
            FinalGRedDetail = Convert.ToString(dt.Rows[0]["QC_WGT"]) + " " + Convert.ToString(dt.Rows[0]["QC_COLOR"]) + " " + Convert.ToString(dt.Rows[0]["QC_PURITY"]) + " " + Convert.ToString(dt.Rows[0]["QC_CUT"]) + " " + Convert.ToString(dt.Rows[0]["QC_POLISH"]) + " " + Convert.ToString(dt.Rows[0]["QC_SYMM"]) + " " + Convert.ToString(dt.Rows[0]["QC_FLS"]);
            string FinalCertiDetails;
            // Same join over the plain graded columns, using CTS as the weight.
            FinalCertiDetails = Convert.ToString(dt.Rows[0]["CTS"]) + " " + Convert.ToString(dt.Rows[0]["COLOR"]) + " " + Convert.ToString(dt.Rows[0]["PURITY"]) + " " + Convert.ToString(dt.Rows[0]["CUT"]) + " " + Convert.ToString(dt.Rows[0]["POLISH"]) + " " + Convert.ToString(dt.Rows[0]["SYMM"]) + " " + Convert.ToString(dt.Rows[0]["FLS"]);

            StoneDetail.InnerHtml = Finalstoneeddetail;
            GradingDetail.InnerHtml = FinalGRedDetail;
            Certifiydetail.InnerHtml = FinalCertiDetails;

            // The fluorescence values NONE and NON both mean none and get the placeholder without
            // any S3 check. Every other value, including an empty one, triggers the check.
            if (dt.Rows[0]["FLS"].ToString() != "NONE" && dt.Rows[0]["FLS"].ToString() != "NON")
            {
                if (FlsImagePath.Exists)
                {
                    FlsImage.Src = dirPath + "FlsImages/" + Packet_no + ".jpg";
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
        }
        // From here on the lookups run even without a STOCK row, because they depend only on the
        // packet number, the base number and the possibly empty ReportNum and FMNo.
        if (RoughImagesPath.Exists)
        {
            RoughImage.Src = dirPath + "MFG/RoughImages/" + packetNoOriginal + ".jpg";
        }
        else
        {
            RoughImage.Src = "Images/noImage.png";
        }
        // When the rough video is missing, the placeholder image path is assigned to the video
        // control's Src.
        if (RoughVideoPath.Exists)
        {
            RoughVideo.Src = dirPath + "MFG/RoughVideo/" + packetNoOriginal + ".html";
        }
        else
        {
            RoughVideo.Src = "Images/noImage.png";
        }
        if (SarinImagePath.Exists)
        {
            SarinImage.Src = dirPath + "MFG/PlanImages/" + Packet_no + ".png";
        }
        else
        {
            SarinImage.Src = "Images/noImage.png";
        }
        // Video sources are tried in the order viewer4, MP4, then Mov. If none exists,
        // roughvideoss.Src is not assigned at all and no placeholder is used.
        if (MP4path1.Exists)
        {
            roughvideoss.Src = dirPath + "viewer4/MP4_Videos/" + Packet_no + ".mp4";

        }
        else if (MP4path.Exists)
        {
            roughvideoss.Src = dirPath + "MP4/" + Packet_no + ".mp4";
        }
        else if (MOVpath.Exists)
        {
            roughvideoss.Src = dirPath + "Mov/" + Packet_no + ".mp4";
        }
        // The real image is looked for in the top-level RealImages folder first and in the viewer4
        // copy second.
        if (RealImagespath.Exists)
        {
            RealRoughImage.Src = dirPath + "RealImages/" + Packet_no + ".jpg";
        }
        else if (realimagepath2.Exists)
        {
            RealRoughImage.Src = dirPath + "viewer4/RealImages/" + Packet_no + ".jpg";
        }
        else
        {
            RealRoughImage.Src = "Images/noImage.png";
        }

        // Without an FM number, the plotting image is tried as report .gif, packet .gif, packet
        // .jpg and then report .jpg. With an FM number this whole block is skipped and
        // plottingImage.Src is not assigned.
        if (FMNo == "")
        {
            if (PlottingImagePath1.Exists)
            {
                plottingImage.Src = dirPath + "PlottingImages/" + ReportNum + ".gif";
            }
            else if (PlottingImagePath.Exists)
            {
                plottingImage.Src = dirPath + "PlottingImages/" + Packet_no + ".gif";
            }
            else if (PlottingImagePath2.Exists)
            {
                plottingImage.Src = dirPath + "PlottingImages/" + Packet_no + ".jpg";
            }
            else if (PlottingImagePath3.Exists)
            {
                plottingImage.Src = dirPath + "PlottingImages/" + ReportNum + ".jpg";
            }
            else
            {

                plottingImage.Src = "Images/noImage.png";
            }
        }
        // The certificate link goes into the urllink attribute with "#zoom=100" appended. A
        // non-empty FMNo always takes this branch and shows either the FM-keyed PDF or the "no
        // certificate" image. It never falls through to the report-number PDF or to CERTI_LINK.
        if (FMNo != "")
        {
            if (IIDGRCERTIIMAGE.Exists)
            {
                certificateSrc.Attributes["urllink"] = dirPath + "IIDGR_CERTI/" + FMNo + ".pdf#zoom=100";
            }
            else
            {
                certificateSrc.Attributes["urllink"] = "Images/nocertiN.jpg";
            }
        }
        else if (CertificatePath.Exists)
        {
            certificateSrc.Attributes["urllink"] = dirPath + "CertiImages/" + ReportNum + ".pdf#zoom=100";
        }
        else if (dt != null && dt.Rows.Count > 0 && Convert.ToString(dt.Rows[0]["CERTI_LINK"]) != string.Empty)
        {
            certificateSrc.Attributes["urllink"] = Convert.ToString(dt.Rows[0]["CERTI_LINK"]) + "#zoom=100";
        }


        // The diagram is tried as .gif and then as .jpg, both keyed by report number.
        if (DiagramPath.Exists)
        {
            DiagramImages.Src = dirPath + "DiagramImages/" + ReportNum + ".gif";
        }
        else if (DiagramPath1.Exists)
        {
            DiagramImages.Src = dirPath + "DiagramImages/" + ReportNum + ".jpg";
        }
        else
        {
            DiagramImages.Src = "Images/noImage.png";
        }


        if (HeartImagesPath.Exists)
        {
            HeartImages.Src = dirPath + "HeartImages/" + Packet_no + ".jpg";
        }
        else
        {
            HeartImages.Src = "Images/noImage.png";
            // When the heart image is missing, the inline style removes the border and caps the
            // placeholder at 94 pixels in each direction. When the image exists, the control's
            // style is left untouched.
            HeartImages.Attributes["style"] = "border:none;border-radius:11px; max-width: 94px; max-height: 94px; ";       
        }
        if (ArrowImagesPath.Exists)
        {
            ArrowImages.Src = dirPath + "ArrowImages/" + Packet_no + ".jpg";
        }
        else
        {
            ArrowImages.Src = "Images/noImage.png";
            ArrowImages.Attributes["style"] = "border:none;border-radius:11px; max-width: 94px; max-height: 94px; ";
        }

        if (AssetScopeImagesPath.Exists)
        {
            AssetScopeImages.Src = dirPath + "AssetScopeImages/" + Packet_no + ".jpg";
        }
        else
        {
            AssetScopeImages.Src = "Images/noImage.png";
            AssetScopeImages.Attributes["style"] = "border:none;border-radius:11px; max-width: 94px; max-height: 94px; ";
        }
        if (IDEAL_White_BGImagesPath1.Exists)
        {
            IdealScopeImages.Src = dirPath + "IDEAL_White_BG/" + Packet_no + ".jpg";
        }
        else
        {
            IdealScopeImages.Src = "Images/noImage.png";
            IdealScopeImages.Attributes["style"] = "border:none;border-radius:11px; max-width: 94px; max-height: 94px; ";
        }


        // Tried as JPG, jpg, PNG, png, JPEG, jpeg, GIF and gif, and the first existing key wins.
        // Each miss is another Exists check, so a stone whose only file is a lower-case .gif goes
        // through all eight checks.
        if (LaserCuttingImagePath.Exists)
        {
            LaserCuttingImages.Src = dirPath + "LaserSawingImages/" + Packet_no + ".JPG";
        }
        else if (LaserCuttingImagePath4.Exists)
        {
            LaserCuttingImages.Src = dirPath + "LaserSawingImages/" + Packet_no + ".jpg";
        }
        else if (LaserCuttingImagePath1.Exists)
        {
            LaserCuttingImages.Src = dirPath + "LaserSawingImages/" + Packet_no + ".PNG";
        }
        else if (LaserCuttingImagePath5.Exists)
        {
            LaserCuttingImages.Src = dirPath + "LaserSawingImages/" + Packet_no + ".png";
        }
        else if (LaserCuttingImagePath2.Exists)
        {
            LaserCuttingImages.Src = dirPath + "LaserSawingImages/" + Packet_no + ".JPEG";
        }
        else if (LaserCuttingImagePath6.Exists)
        {
            LaserCuttingImages.Src = dirPath + "LaserSawingImages/" + Packet_no + ".jpeg";
        }
        else if (LaserCuttingImagePath3.Exists)
        {
            LaserCuttingImages.Src = dirPath + "LaserSawingImages/" + Packet_no + ".GIF";
        }
        else if (LaserCuttingImagePath7.Exists)
        {
            LaserCuttingImages.Src = dirPath + "LaserSawingImages/" + Packet_no + ".gif";
        }
        else
        {
            LaserCuttingImages.Src = "Images/noImage.png";
        }

        // The coning image is tried as JPG, jpg, PNG, png, JPEG, jpeg and gif. This list has seven
        // entries, while TraceabilityCerti checks eight.
        if (ConingImagePath.Exists)
        {
            ConningImages.Src = dirPath + "ConingImages/" + Packet_no + ".JPG";
        }
        else if (ConingImagePath4.Exists)
        {
            ConningImages.Src = dirPath + "ConingImages/" + Packet_no + ".jpg";
        }
        else if (ConingImagePath1.Exists)
        {
            ConningImages.Src = dirPath + "ConingImages/" + Packet_no + ".PNG";
        }
        else if (ConingImagePath5.Exists)
        {
            ConningImages.Src = dirPath + "ConingImages/" + Packet_no + ".png";
        }
        else if (ConingImagePath2.Exists)
        {
            ConningImages.Src = dirPath + "ConingImages/" + Packet_no + ".JPEG";
        }
        else if (ConingImagePath6.Exists)
        {
            ConningImages.Src = dirPath + "ConingImages/" + Packet_no + ".jpeg";
        }
        else if (ConingImagePath7.Exists)
        {
            ConningImages.Src = dirPath + "ConingImages/" + Packet_no + ".gif";
        }
        else
        {
            ConningImages.Src = "Images/noImage.png";
        }
    }
    /// <summary>
    /// Generates the basic PDF without a logo and sends it as BasicCertificate.pdf.
    /// TraceabilityCerti takes and releases the lock itself, and this handler then takes it again
    /// for the send and cleanup. Another request can therefore run between the two holds and clear
    /// ResizedImage, but the resized images are already embedded in the PDF by then.
    /// </summary>
    protected void btnprintaspx_Click(object sender, EventArgs e)
    {
        // This throws if the posted URL has lost pid. Page_Load, which runs earlier in the same
        // postback, will already have used pid to refill the page.
        String Packet_no = Convert.ToString(Request.QueryString["pid"].ToString());
        // Logo "1" produces an empty logo cell, and Type "BASIC" selects the basic layout.
        string certificate = TraceabilityCerti(Packet_no, "1", "BASIC");
        // FAIL means TraceabilityCerti caught an exception. The handler returns without showing
        // any message, and the page renders as an ordinary postback.
        if (certificate == "FAIL")
        {
            return;
        }
        DirectoryInfo DI = new DirectoryInfo(HttpContext.Current.Server.MapPath("~/Certificate/ResizedImage/"));
        // Nested hold on the same lock object; see TraceabilityCerti. Monitor is re-entrant, but
        // here the earlier hold has already been released.
        System.Threading.Monitor.Enter(AdvanceCertiNew.ResizedImageLock);
        try
        {
            // TraceabilityCerti returns only the file name, so the path is rebuilt under
            // ~/Certificate, which is where that method wrote the file.
            string file = System.Web.HttpContext.Current.Server.MapPath("~/Certificate/" + certificate);
            // The save name is fixed and leaves out the packet number, although the file on disk
            // carries it.
            Response.AppendHeader("content-disposition", "attachment; filename=" + "BasicCertificate.pdf");
            Response.ContentType = "application/octet-stream";

            Response.WriteFile(file);
            Response.Flush();
            Response.Close();
        }
        catch (Exception ex)
        {
            // A failed send empties ResizedImage in the same way as the download branch in
            // Page_Load does.
            foreach (FileInfo file in DI.GetFiles())
            {
                file.Delete();
            }
        }
        finally
        {
            // Only ResizedImage is cleared. The generated PDF under ~/Certificate stays on disk
            // and is overwritten the next time the same packet and type are generated.
            if (Directory.GetFiles(HttpContext.Current.Server.MapPath("~/Certificate/ResizedImage/")).Length > 0)
            {
                foreach (FileInfo file in DI.GetFiles())
                {
                    file.Delete();
                }
            }
            // Releases the lock taken for the send, in finally so that a throwing deletion cannot
            // keep it held.
            System.Threading.Monitor.Exit(AdvanceCertiNew.ResizedImageLock);
        }
    }

    #endregion


    public static string DemoData(string PacketNo)
    {
        string Data = "";

        Data = "";

        return Data;
    }
    /// <summary>
    /// Builds a PDF for one packet and returns its file name under ~/Certificate, or "FAIL" if
    /// anything throws. The whole body runs under ResizedImageLock. Each media slot is checked in
    /// S3, the first image found is downloaded and halved into ResizedImage by ReduceImageSize, and
    /// the HTML points at that local copy by its full server path, or at the placeholder URL when
    /// nothing is found. Logo "0" shows the default logo, "1" shows none, and any other value is
    /// mapped as a virtual image path. Type "BASIC" selects the basic layout and any other value
    /// the advance layout. HttpContext.Current must exist because MapPath is used throughout.
    /// </summary>
    [System.Web.Services.WebMethod(EnableSession = true)]
    public static string TraceabilityCerti(string PacketNo, string Logo, string Type)
    {
        // Monitor is re-entrant on the same thread, so a caller that already holds this lock does
        // not block here. The Exit in finally runs after the PDF is written or after a failure.
        System.Threading.Monitor.Enter(AdvanceCertiNew.ResizedImageLock);
        try
        {

            StringBuilder sb = new StringBuilder();
            PribevioSqlDB objDB = new PribevioSqlDB();
            string strQue = string.Empty;
            Amazon.S3.AmazonS3Client S3Client = null;
            string awsAccessKeyId = ("YOUR_AWS_ACCESS_KEY_ID");
            string awsSecretAccessKey = ("YOUR_AWS_SECRET_ACCESS_KEY");
            string BucketName = ("rallerexgroup");
            string ServiceURL = (System.Configuration.ConfigurationManager.AppSettings["S3ServiceURL"]);
            // The download base here comes from the S3ServiceURL setting plus the bucket segment,
            // unlike the fixed literal that myFunction uses for browser links. ReduceImageSize
            // fetches from this base with a plain WebClient GET and no credentials, so the objects
            // must be readable that way.
            string dirPath = (System.Configuration.ConfigurationManager.AppSettings["S3ServiceURL"] + "/rallerexgroup/");
            var config = new Amazon.S3.AmazonS3Config
            {
                ServiceURL = ServiceURL
            };
            S3Client = new Amazon.S3.AmazonS3Client(awsAccessKeyId, awsSecretAccessKey, config);
            string FMNo = string.Empty;
            DataTable dt = new DataTable();
            DataTable dtSim = new DataTable();
            // Same SELECT as in myFunction, with single quotes doubled, but against a differently
            // named database. All text in the PDF comes from this database.
            strQue = " SELECT *,DBO.GET_CATEGORY('SHAPE',SHAPE) AS SHAPE1,DBO.GET_SHAPE_TOOLTIP('SHAPE',SHAPE) AS TOOLTIP,CONVERT(DECIMAL(8,2),CTS) AS CTS1,IMAGE_3D " +
                 " FROM rallerexdb.dbo.STOCK WHERE PACKET_NO='" + PacketNo.Replace("'", "''") + "' ";
            dt = objDB.GetData(strQue);
            // Empty when no row matches, but see the FLS check below, which makes an empty result
            // fail before these values matter.
            string ReportNum = dt != null && dt.Rows.Count > 0 ? Convert.ToString(dt.Rows[0]["REPORT_NO"]) : "";
            FMNo = dt != null && dt.Rows.Count > 0 ? Convert.ToString(dt.Rows[0]["FM_NO"]) : "";
            dtSim = objDB.GetData("DBO.SIMILAR_STONE " + "'" + PacketNo.Replace("'", "''") + "'");
            // Same base-number rule as in myFunction. Here a packet number shorter than eight
            // characters throws inside the try and ends as FAIL.
            string packetNoOriginal = PacketNo.Substring(0, 8) + "0";

            // Only the slots the PDF can show are declared here. There are no certificate PDF,
            // rough video or video checks, and unlike myFunction the coning set includes an
            // upper-case GIF.
            S3FileInfo RealImagespath = new S3FileInfo(S3Client, BucketName + "/RealImages", (PacketNo + ".jpg"));
            S3FileInfo realimagepath2 = new S3FileInfo(S3Client, BucketName + "/viewer4/RealImages", (PacketNo + ".jpg"));

            S3FileInfo HeartImagesPath = new S3FileInfo(S3Client, BucketName + "/HeartImages", (PacketNo + ".jpg"));
            S3FileInfo ArrowImagesPath = new S3FileInfo(S3Client, BucketName + "/ArrowImages", (PacketNo + ".jpg"));
            S3FileInfo AssetScopeImagesPath = new S3FileInfo(S3Client, BucketName + "/AssetScopeImages", (PacketNo + ".jpg"));
            S3FileInfo IDEAL_White_BGImagesPath = new S3FileInfo(S3Client, BucketName + "/IDEAL_White_BG", (PacketNo + ".jpg"));
            S3FileInfo FlsImagePath = new S3FileInfo(S3Client, BucketName + "/FlsImages", (PacketNo + ".jpg"));
            S3FileInfo DiagramPath = new S3FileInfo(S3Client, BucketName + "/DiagramImages", (ReportNum + ".gif"));
            S3FileInfo DiagramPath1 = new S3FileInfo(S3Client, BucketName + "/DiagramImages", (ReportNum + ".jpg"));
            S3FileInfo RoughImagesPath = new S3FileInfo(S3Client, BucketName + "/MFG/RoughImages", (packetNoOriginal + ".jpg"));
            S3FileInfo SarinImagePath = new S3FileInfo(S3Client, BucketName + "/MFG/PlanImages", (PacketNo + ".png"));
            S3FileInfo PlottingImagePath = new S3FileInfo(S3Client, BucketName + "/PlottingImages", (PacketNo + ".gif"));
            S3FileInfo PlottingImagePath1 = new S3FileInfo(S3Client, BucketName + "/PlottingImages", (ReportNum + ".gif"));
            S3FileInfo PlottingImagePath2 = new S3FileInfo(S3Client, BucketName + "/PlottingImages", (PacketNo + ".jpg"));
            S3FileInfo PlottingImagePath3 = new S3FileInfo(S3Client, BucketName + "/PlottingImages", (ReportNum + ".jpg"));
            S3FileInfo LaserCuttingImagePath = new S3FileInfo(S3Client, BucketName + "/LaserSawingImages", (PacketNo + ".JPG"));
            S3FileInfo LaserCuttingImagePath1 = new S3FileInfo(S3Client, BucketName + "/LaserSawingImages", (PacketNo + ".PNG"));
            S3FileInfo LaserCuttingImagePath2 = new S3FileInfo(S3Client, BucketName + "/LaserSawingImages", (PacketNo + ".JPEG"));
            S3FileInfo LaserCuttingImagePath3 = new S3FileInfo(S3Client, BucketName + "/LaserSawingImages", (PacketNo + ".GIF"));
            S3FileInfo ConingImagePath = new S3FileInfo(S3Client, BucketName + "/ConingImages", (PacketNo + ".JPG"));
            S3FileInfo ConingImagePath1 = new S3FileInfo(S3Client, BucketName + "/ConingImages", (PacketNo + ".PNG"));
            S3FileInfo ConingImagePath2 = new S3FileInfo(S3Client, BucketName + "/ConingImages", (PacketNo + ".JPEG"));
            S3FileInfo ConingImagePath3 = new S3FileInfo(S3Client, BucketName + "/ConingImages", (PacketNo + ".GIF"));

            S3FileInfo LaserCuttingImagePath4 = new S3FileInfo(S3Client, BucketName + "/LaserSawingImages", (PacketNo + ".jpg"));
            S3FileInfo LaserCuttingImagePath5 = new S3FileInfo(S3Client, BucketName + "/LaserSawingImages", (PacketNo + ".png"));
            S3FileInfo LaserCuttingImagePath6 = new S3FileInfo(S3Client, BucketName + "/LaserSawingImages", (PacketNo + ".jpeg"));
            S3FileInfo LaserCuttingImagePath7 = new S3FileInfo(S3Client, BucketName + "/LaserSawingImages", (PacketNo + ".gif"));
            S3FileInfo ConingImagePath4 = new S3FileInfo(S3Client, BucketName + "/ConingImages", (PacketNo + ".jpg"));
            S3FileInfo ConingImagePath5 = new S3FileInfo(S3Client, BucketName + "/ConingImages", (PacketNo + ".png"));
            S3FileInfo ConingImagePath6 = new S3FileInfo(S3Client, BucketName + "/ConingImages", (PacketNo + ".jpeg"));
            S3FileInfo ConingImagePath7 = new S3FileInfo(S3Client, BucketName + "/ConingImages", (PacketNo + ".gif"));

            // Each image variable ends up holding either the full local path of a resized copy or
            // the exact placeholder URL. The HTML code below compares against that URL string to
            // choose a bordered or a plain style, so changing the placeholder means changing every
            // comparison. "testing" holds the diagram image.
            string HeartNewimages = "";
            string ArrowNewimgaes = "";
            string RoughNewImages = "";
            string SarineNewImages = "";
            string RealNewImages = "";
            string testing = "";
            string IdealScopes = "";
            string FlsNewImages = "";
            string PlottingNewImages = "";
            string AssetScopeNewImage = "";
            string LaserCuttingNewImage = "";
            string ConingNewImage = "";
            // These defaults only matter when a row exists but a column is empty. Most other text
            // variables default to empty strings.
            string KeyToSysmbol = "--";
            string ReportComment = "--";
            string Type2Cert = "--";
            string Packet_no = "";
            string Lab = "";
            string Cut = "";
            string Shape = "";
            string Carat = "";
            string Polish = "";
            string Symm = "";
            string Color = "";
            string Clarity = "";
            string FlourDeg = "";
            string CrownAng = "";
            string Shade = "";
            string TablePer = "";

            string CrownHei = "";
            string PavAngle = "";

            string DepthPer = "";
            string Length = "";
            string PavHeight = "";

            string Width = "";
            string Girdle = "";

            string Depth = "";
            string Culet = "";

            string CenterNatts = "";
            string CenterWhite = "";

            string SideNatts = "";
            string SideWhite = "";
            string TableOpen = "";
            string COP = "";
            string POP = "";
            string EyeClean = "";

            string BRILLIANCY = "";
            string HA = "";
            string Ratio = "";
            string ManufactoryingUnit = "";
            string GIAReportNo = "";

            string CounteryOfOrigin = "--";
            string RoughMine = "--";
            string RoughWeight = "--";



            string CountryOriginsMaps = "";
            string RoughMinesMaps = "";
            string MfgWGT = "";
            string AssoringWGT = "";
            string MinningWGT = "";
            string LaserWGT = "";
            string ConingWGT = "";
            string LASERINC = "";

            // Receive the three seven-part joins built inside the row block: the manufacturing
            // line, the QC line and the graded line.
            string PoliccingDetails = "";
            string GradingDetails = "";
            string CertifiyDetails = "";

            // dt.Rows[0] is read here, before the row check further down, so an empty query result
            // throws at this point and the method returns FAIL. As on the page, NONE and NON skip
            // the fluorescence image check.
            if (dt.Rows[0]["FLS"].ToString() != "NONE" && dt.Rows[0]["FLS"].ToString() != "NON")
            {
                if (FlsImagePath.Exists)
                {
                    FlsNewImages = dirPath + "FlsImages/" + PacketNo + ".jpg";
                    // Three-step pattern repeated for every slot. First point at the S3 object,
                    // then write a half-size copy into ResizedImage under a slot prefix so that
                    // different slots never share a name, then switch the variable to the copy's
                    // full server path, which is what the PDF embeds. Packet 148016991 gives
                    // ResizedImage\FlsImages_148016991.jpg.
                    ReduceImageSize(0.5, FlsNewImages, "~/Certificate/ResizedImage/FlsImages_" + PacketNo + ".jpg");
                    // MapPath gives a file-system path, not a URL, and the img tag uses it
                    // directly as its source.
                    FlsNewImages = HttpContext.Current.Server.MapPath("~/Certificate/ResizedImage/FlsImages_" + PacketNo + ".jpg");
                }
                else
                {
                    FlsNewImages = "https://demo.certportal.example/Images/noImage.png";
                }
            }
            else
            {
                FlsNewImages = "https://demo.certportal.example/Images/noImage.png";
            }
            if (RoughImagesPath.Exists)
            {
                RoughNewImages = dirPath + "MFG/RoughImages/" + packetNoOriginal + ".jpg";
                // Keyed by the base number, so packet 148016991 writes RoughImages_148016990.jpg.
                ReduceImageSize(0.5, RoughNewImages, "~/Certificate/ResizedImage/RoughImages_" + packetNoOriginal + ".jpg");
                RoughNewImages = HttpContext.Current.Server.MapPath("~/Certificate/ResizedImage/RoughImages_" + packetNoOriginal + ".jpg");
            }
            else
            {
                RoughNewImages = "https://demo.certportal.example/Images/noImage.png";
            }
            if (SarinImagePath.Exists)
            {
                SarineNewImages = dirPath + "MFG/PlanImages/" + PacketNo + ".png";
                // The plan image is a PNG, and the copy keeps that extension.
                ReduceImageSize(0.5, SarineNewImages, "~/Certificate/ResizedImage/PlanImages_" + PacketNo + ".png");
                SarineNewImages = HttpContext.Current.Server.MapPath("~/Certificate/ResizedImage/PlanImages_" + PacketNo + ".png");
            }
            else
            {
                SarineNewImages = "https://demo.certportal.example/Images/noImage.png";
            }
            if (LaserCuttingImagePath.Exists)
            {
                LaserCuttingNewImage = dirPath + "LaserSawingImages/" + PacketNo + ".JPG";
                // The copy keeps the source's extension and letter case, and ReduceImageSize saves
                // it in the source's own format, so the file name and the content agree.
                ReduceImageSize(0.5, LaserCuttingNewImage, "~/Certificate/ResizedImage/LaserCuttingImages_" + PacketNo + ".JPG");
                LaserCuttingNewImage = HttpContext.Current.Server.MapPath("~/Certificate/ResizedImage/LaserCuttingImages_" + PacketNo + ".JPG");
            }
            else if (LaserCuttingImagePath4.Exists)
            {
                LaserCuttingNewImage = dirPath + "LaserSawingImages/" + PacketNo + ".jpg";
                ReduceImageSize(0.5, LaserCuttingNewImage, "~/Certificate/ResizedImage/LaserCuttingImages_" + PacketNo + ".jpg");
                LaserCuttingNewImage = HttpContext.Current.Server.MapPath("~/Certificate/ResizedImage/LaserCuttingImages_" + PacketNo + ".jpg");
            }
            else if (LaserCuttingImagePath1.Exists)
            {
                LaserCuttingNewImage = dirPath + "LaserSawingImages/" + PacketNo + ".PNG";
                ReduceImageSize(0.5, LaserCuttingNewImage, "~/Certificate/ResizedImage/LaserCuttingImages_" + PacketNo + ".PNG");
                LaserCuttingNewImage = HttpContext.Current.Server.MapPath("~/Certificate/ResizedImage/LaserCuttingImages_" + PacketNo + ".PNG");
            }
            else if (LaserCuttingImagePath5.Exists)
            {
                LaserCuttingNewImage = dirPath + "LaserSawingImages/" + PacketNo + ".png";
                ReduceImageSize(0.5, LaserCuttingNewImage, "~/Certificate/ResizedImage/LaserCuttingImages_" + PacketNo + ".png");
                LaserCuttingNewImage = HttpContext.Current.Server.MapPath("~/Certificate/ResizedImage/LaserCuttingImages_" + PacketNo + ".png");
            }
            else if (LaserCuttingImagePath2.Exists)
            {
                LaserCuttingNewImage = dirPath + "LaserSawingImages/" + PacketNo + ".JPEG";
                ReduceImageSize(0.5, LaserCuttingNewImage, "~/Certificate/ResizedImage/LaserCuttingImages_" + PacketNo + ".JPEG");
                LaserCuttingNewImage = HttpContext.Current.Server.MapPath("~/Certificate/ResizedImage/LaserCuttingImages_" + PacketNo + ".JPEG");
            }
            else if (LaserCuttingImagePath6.Exists)
            {
                LaserCuttingNewImage = dirPath + "LaserSawingImages/" + PacketNo + ".jpeg";
                ReduceImageSize(0.5, LaserCuttingNewImage, "~/Certificate/ResizedImage/LaserCuttingImages_" + PacketNo + ".jpeg");
                LaserCuttingNewImage = HttpContext.Current.Server.MapPath("~/Certificate/ResizedImage/LaserCuttingImages_" + PacketNo + ".jpeg");
            }
            else if (LaserCuttingImagePath3.Exists)
            {
                LaserCuttingNewImage = dirPath + "LaserSawingImages/" + PacketNo + ".GIF";
                ReduceImageSize(0.5, LaserCuttingNewImage, "~/Certificate/ResizedImage/LaserCuttingImages_" + PacketNo + ".GIF");
                LaserCuttingNewImage = HttpContext.Current.Server.MapPath("~/Certificate/ResizedImage/LaserCuttingImages_" + PacketNo + ".GIF");
            }
            else if (LaserCuttingImagePath7.Exists)
            {
                LaserCuttingNewImage = dirPath + "LaserSawingImages/" + PacketNo + ".gif";
                ReduceImageSize(0.5, LaserCuttingNewImage, "~/Certificate/ResizedImage/LaserCuttingImages_" + PacketNo + ".gif");
                LaserCuttingNewImage = HttpContext.Current.Server.MapPath("~/Certificate/ResizedImage/LaserCuttingImages_" + PacketNo + ".gif");
            }
            else
            {
                LaserCuttingNewImage = "https://demo.certportal.example/Images/noImage.png";
            }
            // Eight coning checks in the same order as the laser ones: JPG, jpg, PNG, png, JPEG,
            // jpeg, GIF, gif.
            if (ConingImagePath.Exists)
            {
                ConingNewImage = dirPath + "ConingImages/" + PacketNo + ".JPG";
                ReduceImageSize(0.5, ConingNewImage, "~/Certificate/ResizedImage/ConingImages_" + PacketNo + ".JPG");
                ConingNewImage = HttpContext.Current.Server.MapPath("~/Certificate/ResizedImage/ConingImages_" + PacketNo + ".JPG");
            }
            else if (ConingImagePath4.Exists)
            {
                ConingNewImage = dirPath + "ConingImages/" + PacketNo + ".jpg";
                ReduceImageSize(0.5, ConingNewImage, "~/Certificate/ResizedImage/ConingImages_" + PacketNo + ".jpg");
                ConingNewImage = HttpContext.Current.Server.MapPath("~/Certificate/ResizedImage/ConingImages_" + PacketNo + ".jpg");
            }
            else if (ConingImagePath1.Exists)
            {
                ConingNewImage = dirPath + "ConingImages/" + PacketNo + ".PNG";
                ReduceImageSize(0.5, ConingNewImage, "~/Certificate/ResizedImage/ConingImages_" + PacketNo + ".PNG");
                ConingNewImage = HttpContext.Current.Server.MapPath("~/Certificate/ResizedImage/ConingImages_" + PacketNo + ".PNG");
            }
            else if (ConingImagePath5.Exists)
            {
                ConingNewImage = dirPath + "ConingImages/" + PacketNo + ".png";
                ReduceImageSize(0.5, ConingNewImage, "~/Certificate/ResizedImage/ConingImages_" + PacketNo + ".png");
                ConingNewImage = HttpContext.Current.Server.MapPath("~/Certificate/ResizedImage/ConingImages_" + PacketNo + ".png");
            }
            else if (ConingImagePath2.Exists)
            {
                ConingNewImage = dirPath + "ConingImages/" + PacketNo + ".JPEG";
                ReduceImageSize(0.5, ConingNewImage, "~/Certificate/ResizedImage/ConingImages_" + PacketNo + ".JPEG");
                ConingNewImage = HttpContext.Current.Server.MapPath("~/Certificate/ResizedImage/ConingImages_" + PacketNo + ".JPEG");
            }
            else if (ConingImagePath6.Exists)
            {
                ConingNewImage = dirPath + "ConingImages/" + PacketNo + ".jpeg";
                ReduceImageSize(0.5, ConingNewImage, "~/Certificate/ResizedImage/ConingImages_" + PacketNo + ".jpeg");
                ConingNewImage = HttpContext.Current.Server.MapPath("~/Certificate/ResizedImage/ConingImages_" + PacketNo + ".jpeg");
            }
            else if (ConingImagePath3.Exists)
            {
                ConingNewImage = dirPath + "ConingImages/" + PacketNo + ".GIF";
                ReduceImageSize(0.5, ConingNewImage, "~/Certificate/ResizedImage/ConingImages_" + PacketNo + ".GIF");
                ConingNewImage = HttpContext.Current.Server.MapPath("~/Certificate/ResizedImage/ConingImages_" + PacketNo + ".GIF");
            }
            else if (ConingImagePath7.Exists)
            {
                ConingNewImage = dirPath + "ConingImages/" + PacketNo + ".gif";
                ReduceImageSize(0.5, ConingNewImage, "~/Certificate/ResizedImage/ConingImages_" + PacketNo + ".gif");
                ConingNewImage = HttpContext.Current.Server.MapPath("~/Certificate/ResizedImage/ConingImages_" + PacketNo + ".gif");
            }
            else
            {
                ConingNewImage = "https://demo.certportal.example/Images/noImage.png";
            }
            if (RealImagespath.Exists)
            {
                RealNewImages = dirPath + "RealImages/" + PacketNo + ".jpg";
                // Both real-image sources write the same target name, so whichever is found first
                // becomes RealImages_<packet>.jpg.
                ReduceImageSize(0.5, RealNewImages, "~/Certificate/ResizedImage/RealImages_" + PacketNo + ".jpg");
                RealNewImages = HttpContext.Current.Server.MapPath("~/Certificate/ResizedImage/RealImages_" + PacketNo + ".jpg");
            }
            else if (realimagepath2.Exists)
            {
                RealNewImages = dirPath + "viewer4/RealImages/" + PacketNo + ".jpg";
                ReduceImageSize(0.5, RealNewImages, "~/Certificate/ResizedImage/RealImages_" + PacketNo + ".jpg");
                RealNewImages = HttpContext.Current.Server.MapPath("~/Certificate/ResizedImage/RealImages_" + PacketNo + ".jpg");
            }
            else
            {
                RealNewImages = "https://demo.certportal.example/Images/noImage.png";
            }


            // Only without an FM number. Otherwise PlottingNewImages stays empty, and the plotting
            // img tags in both layouts get an empty source.
            if (FMNo == "")
            {
                if (PlottingImagePath1.Exists)
                {
                    PlottingNewImages = dirPath + "PlottingImages/" + ReportNum + ".gif";
                    ReduceImageSize(0.5, PlottingNewImages, "~/Certificate/ResizedImage/PlottingImages_" + ReportNum + ".gif");
                    PlottingNewImages = HttpContext.Current.Server.MapPath("~/Certificate/ResizedImage/PlottingImages_" + ReportNum + ".gif");
                }
                else if (PlottingImagePath.Exists)
                {
                    PlottingNewImages = dirPath + "PlottingImages/" + PacketNo + ".gif";
                    ReduceImageSize(0.5, PlottingNewImages, "~/Certificate/ResizedImage/PlottingImages_" + PacketNo + ".gif");
                    PlottingNewImages = HttpContext.Current.Server.MapPath("~/Certificate/ResizedImage/PlottingImages_" + PacketNo + ".gif");
                }
                else if (PlottingImagePath2.Exists)
                {
                    PlottingNewImages = dirPath + "PlottingImages/" + PacketNo + ".jpg";
                    ReduceImageSize(0.5, PlottingNewImages, "~/Certificate/ResizedImage/PlottingImages_" + PacketNo + ".jpg");
                    PlottingNewImages = HttpContext.Current.Server.MapPath("~/Certificate/ResizedImage/PlottingImages_" + PacketNo + ".jpg");
                }
                else if (PlottingImagePath3.Exists)
                {
                    PlottingNewImages = dirPath + "PlottingImages/" + ReportNum + ".jpg";
                    ReduceImageSize(0.5, PlottingNewImages, "~/Certificate/ResizedImage/PlottingImages_" + ReportNum + ".jpg");
                    PlottingNewImages = HttpContext.Current.Server.MapPath("~/Certificate/ResizedImage/PlottingImages_" + ReportNum + ".jpg");
                }
                else
                {
                    PlottingNewImages = "https://demo.certportal.example/Images/noImage.png";
                }
            }
            // The diagram goes into "testing", which both layouts use for the proportions or
            // dimensions picture.
            if (DiagramPath.Exists)
            {
                testing = dirPath + "DiagramImages/" + ReportNum + ".gif";
                ReduceImageSize(0.5, testing, "~/Certificate/ResizedImage/DiagramImages_" + ReportNum + ".gif");
                testing = HttpContext.Current.Server.MapPath("~/Certificate/ResizedImage/DiagramImages_" + ReportNum + ".gif");
            }
            else if (DiagramPath1.Exists)
            {
                testing = dirPath + "DiagramImages/" + ReportNum + ".jpg";
                ReduceImageSize(0.5, testing, "~/Certificate/ResizedImage/DiagramImages_" + ReportNum + ".jpg");
                testing = HttpContext.Current.Server.MapPath("~/Certificate/ResizedImage/DiagramImages_" + ReportNum + ".jpg");
            }
            else
            {
                testing = "https://demo.certportal.example/Images/noImage.png";
            }
            // The heart, arrow, ASET scope and ideal scope slots each have a single .jpg candidate
            // and follow the same download, resize and map pattern.
            if (HeartImagesPath.Exists)
            {
                HeartNewimages = dirPath + "HeartImages/" + PacketNo + ".jpg";
                ReduceImageSize(0.5, HeartNewimages, "~/Certificate/ResizedImage/HeartImages_" + PacketNo + ".jpg");
                HeartNewimages = HttpContext.Current.Server.MapPath("~/Certificate/ResizedImage/HeartImages_" + PacketNo + ".jpg");
            }
            else
            {
                HeartNewimages = "https://demo.certportal.example/Images/noImage.png";
            }
            if (ArrowImagesPath.Exists)
            {
                ArrowNewimgaes = dirPath + "ArrowImages/" + PacketNo + ".jpg";
                ReduceImageSize(0.5, ArrowNewimgaes, "~/Certificate/ResizedImage/ArrowImages_" + PacketNo + ".jpg");
                ArrowNewimgaes = HttpContext.Current.Server.MapPath("~/Certificate/ResizedImage/ArrowImages_" + PacketNo + ".jpg");
            }
            else
            {
                ArrowNewimgaes = "https://demo.certportal.example/Images/noImage.png";
            }

            if (AssetScopeImagesPath.Exists)
            {
                AssetScopeNewImage = dirPath + "AssetScopeImages/" + PacketNo + ".jpg";
                ReduceImageSize(0.5, AssetScopeNewImage, "~/Certificate/ResizedImage/AssetScopeImages_" + PacketNo + ".jpg");
                AssetScopeNewImage = HttpContext.Current.Server.MapPath("~/Certificate/ResizedImage/AssetScopeImages_" + PacketNo + ".jpg");
            }
            else
            {
                AssetScopeNewImage = "https://demo.certportal.example/Images/noImage.png";
            }
            if (IDEAL_White_BGImagesPath.Exists)
            {
                IdealScopes = dirPath + "IDEAL_White_BG/" + PacketNo + ".jpg";
                ReduceImageSize(0.5, IdealScopes, "~/Certificate/ResizedImage/IDEAL_White_BG_" + PacketNo + ".jpg");
                IdealScopes = HttpContext.Current.Server.MapPath("~/Certificate/ResizedImage/IDEAL_White_BG_" + PacketNo + ".jpg");
            }
            else
            {
                IdealScopes = "https://demo.certportal.example/Images/noImage.png";
            }




            // Reached only with a row, since the FLS check above has already thrown for an empty
            // result.
            if (dt != null && dt.Rows.Count > 0)
            {

                // Empty or null key-to-symbol text is shown as "--", matching the page.
                if (Convert.ToString(dt.Rows[0]["KEY_TO_SYMBOLS"]) != "")
                {
                    KeyToSysmbol = Convert.ToString(dt.Rows[0]["KEY_TO_SYMBOLS"]);
                }
                else
                {
                    KeyToSysmbol = "--";
                }
                if (Convert.ToString(dt.Rows[0]["REPORT_COMMENT"]) != "")
                {
                    ReportComment = Convert.ToString(dt.Rows[0]["REPORT_COMMENT"]);
                }
                else
                {
                    ReportComment = "--";
                }
                if (Convert.ToString(dt.Rows[0]["TYPE2_CERT"]) != "")
                {
                    Type2Cert = Convert.ToString(dt.Rows[0]["TYPE2_CERT"]);
                }
                else
                {
                    Type2Cert = "--";
                }
                // PACKET_NO from the row is what the PDFs print as the Diamond ID. The file name
                // uses the PacketNo argument instead.
                Packet_no = Convert.ToString(dt.Rows[0]["PACKET_NO"]);
                Lab = Convert.ToString(dt.Rows[0]["LAB"]);
                Cut = Convert.ToString(dt.Rows[0]["CUT"]);
                Shape = Convert.ToString(dt.Rows[0]["SHAPE1"]);
                Carat = Convert.ToString(dt.Rows[0]["CTS"]);

                Polish = Convert.ToString(dt.Rows[0]["POLISH"]);
                Symm = Convert.ToString(dt.Rows[0]["SYMM"]);
                Color = Convert.ToString(dt.Rows[0]["COLOR"]);
                Clarity = Convert.ToString(dt.Rows[0]["PURITY"]);
                FlourDeg = Convert.ToString(dt.Rows[0]["FLS"]);

                CrownAng = Convert.ToString(dt.Rows[0]["CROWN_ANGLE"]);
                Shade = Convert.ToString(dt.Rows[0]["SHADE"]);
                TablePer = Convert.ToString(dt.Rows[0]["TABLE_PER"]);
                CrownHei = Convert.ToString(dt.Rows[0]["CROWN_HEIGHT"]);
                PavAngle = Convert.ToString(dt.Rows[0]["PAV_ANGLE"]);
                DepthPer = Convert.ToString(dt.Rows[0]["DEPTH_PER"]);
                Length = Convert.ToString(dt.Rows[0]["LENGTH_1"]);
                PavHeight = Convert.ToString(dt.Rows[0]["PAV_HEIGHT"]);

                Width = Convert.ToString(dt.Rows[0]["WIDTH"]);
                Girdle = Convert.ToString(dt.Rows[0]["GIRDLE"]);

                Depth = Convert.ToString(dt.Rows[0]["DEPTH"]);
                Culet = Convert.ToString(dt.Rows[0]["CULET"]);

                CenterNatts = Convert.ToString(dt.Rows[0]["CENTER_NATTS"]);
                CenterWhite = Convert.ToString(dt.Rows[0]["CENTER_FEATHER"]);

                SideNatts = Convert.ToString(dt.Rows[0]["SIDE_NATTS"]);
                SideWhite = Convert.ToString(dt.Rows[0]["SIDE_FEATHER"]);
                TableOpen = Convert.ToString(dt.Rows[0]["XTOP"]);
                COP = Convert.ToString(dt.Rows[0]["COP"]);
                POP = Convert.ToString(dt.Rows[0]["POP"]);
                EyeClean = Convert.ToString(dt.Rows[0]["EYE_CLEAN"]);

                BRILLIANCY = Convert.ToString(dt.Rows[0]["BRILLIANCY"]);
                HA = Convert.ToString(dt.Rows[0]["HA"]);
                Ratio = Convert.ToString(dt.Rows[0]["AVG_DIA"]);
                ManufactoryingUnit = Convert.ToString(dt.Rows[0]["MFG_LOCATION"]);
                GIAReportNo = Convert.ToString(dt.Rows[0]["REPORT_NO"]);



                if (Convert.ToString(dt.Rows[0]["ORIGIN"]) != "")
                {
                    CounteryOfOrigin = Convert.ToString(dt.Rows[0]["ORIGIN"]);
                }
                else
                {
                    CounteryOfOrigin = "--";
                }
                if (Convert.ToString(dt.Rows[0]["MINES"]) != "")
                {
                    RoughMine = Convert.ToString(dt.Rows[0]["MINES"]);
                }
                else
                {
                    RoughMine = "--";
                }

                // The same ORIGIN and MINES picture table as in myFunction, with exact-match tests
                // from top to bottom and a default pair at the end. Keep the two copies in step.
                if (dt.Rows[0]["ORIGIN"].ToString() == "RUSSIA" && dt.Rows[0]["MINES"].ToString() == "---")
                {
                    CountryOriginsMaps = "https://demo.certportal.example/Certificate/img/CountryOriginsImg/RUSSIAFSDCertificatemine.jpg";
                    RoughMinesMaps = "https://demo.certportal.example/Certificate/img/CountryOriginsImg/gahchokueQUATALORCertificatemine.jpg";
                }
                else if (dt.Rows[0]["ORIGIN"].ToString() == "BOT/NAM/SA/CAN/LES" && dt.Rows[0]["MINES"].ToString() == "DTC")
                {
                    CountryOriginsMaps = "https://demo.certportal.example/Certificate/img/CountryOriginsImg/NAMIBIAFSDCertificatemine.jpg";
                    RoughMinesMaps = "https://demo.certportal.example/Certificate/img/CountryOriginsImg/Blank.png";
                }
                else if (dt.Rows[0]["ORIGIN"].ToString() == "BOT/NAM/SA/CAN" && dt.Rows[0]["MINES"].ToString() == "DTC")
                {
                    CountryOriginsMaps = "https://demo.certportal.example/Certificate/img/CountryOriginsImg/botswanazoomQUATALORCertificatemine.jpg";
                    RoughMinesMaps = "https://demo.certportal.example/Certificate/img/CountryOriginsImg/KaroweQUATALORCertificatemine.jpg";
                }
                else if (dt.Rows[0]["ORIGIN"].ToString() == "NAMIBIA" && dt.Rows[0]["MINES"].ToString() == "DTC")
                {
                    CountryOriginsMaps = "https://demo.certportal.example/Certificate/img/CountryOriginsImg/NAMIBIAFSDCertificatemine.jpg";
                    RoughMinesMaps = "https://demo.certportal.example/Certificate/img/CountryOriginsImg/MothaeQUATALORCertificatemine.jpg";
                }
                else if (dt.Rows[0]["ORIGIN"].ToString() == "SOUTH AFRICA" && dt.Rows[0]["MINES"].ToString() == "DTC")
                {
                    CountryOriginsMaps = "https://demo.certportal.example/Certificate/img/CountryOriginsImg/southafricaQUATALORCertificatemine.jpg";
                    RoughMinesMaps = "https://demo.certportal.example/Certificate/img/CountryOriginsImg/MothaeQUATALORCertificatemine.jpg";
                }
                else if (dt.Rows[0]["ORIGIN"].ToString() == "CANADA" && dt.Rows[0]["MINES"].ToString() == "DTC")
                {
                    CountryOriginsMaps = "https://demo.certportal.example/Certificate/img/CountryOriginsImg/canadaQUATALORCertificatemine.jpg";
                    RoughMinesMaps = "https://demo.certportal.example/Certificate/img/CountryOriginsImg/DIAVIKFSDCertificatemine.jpg";
                }
                else if (dt.Rows[0]["ORIGIN"].ToString() == "BRAZIL" && dt.Rows[0]["MINES"].ToString() == "---")
                {
                    CountryOriginsMaps = "https://demo.certportal.example/Certificate/img/CountryOriginsImg/brazilQUATALORCertificatemine.jpg";
                    RoughMinesMaps = "https://demo.certportal.example/Certificate/img/CountryOriginsImg/Blank.png";
                }
                else if (dt.Rows[0]["ORIGIN"].ToString() == "CANADA" && dt.Rows[0]["MINES"].ToString() == "RENARD")
                {
                    CountryOriginsMaps = "https://demo.certportal.example/Certificate/img/CountryOriginsImg/canadaQUATALORCertificatemine.jpg";
                    RoughMinesMaps = "https://demo.certportal.example/Certificate/img/CountryOriginsImg/RENARDFSDCertificatemine.jpg";
                }
                else if (dt.Rows[0]["ORIGIN"].ToString() == "LESOTHO" && dt.Rows[0]["MINES"].ToString() == "MOTHAE")
                {
                    CountryOriginsMaps = "https://demo.certportal.example/Certificate/img/CountryOriginsImg/lesothocircledQUATALORCertificatemine.jpg";
                    RoughMinesMaps = "https://demo.certportal.example/Certificate/img/CountryOriginsImg/MothaeQUATALORCertificatemine.jpg";
                }
                else if (dt.Rows[0]["ORIGIN"].ToString() == "BOTSWANA" && dt.Rows[0]["MINES"].ToString() == "KAROWE")
                {
                    CountryOriginsMaps = "https://demo.certportal.example/Certificate/img/CountryOriginsImg/botswanazoomQUATALORCertificatemine.jpg";
                    RoughMinesMaps = "https://demo.certportal.example/Certificate/img/CountryOriginsImg/KaroweQUATALORCertificatemine.jpg";
                }
                else if (dt.Rows[0]["ORIGIN"].ToString() == "CANADA" && dt.Rows[0]["MINES"].ToString() == "GAHCHO KUE")
                {
                    CountryOriginsMaps = "https://demo.certportal.example/Certificate/img/CountryOriginsImg/canadaQUATALORCertificatemine.jpg";
                    RoughMinesMaps = "https://demo.certportal.example/Certificate/img/CountryOriginsImg/gahchokueQUATALORCertificatemine.jpg";
                }
                else if (dt.Rows[0]["ORIGIN"].ToString() == "ANGOLA" && dt.Rows[0]["MINES"].ToString() == "---")
                {
                    CountryOriginsMaps = "https://demo.certportal.example/Certificate/img/CountryOriginsImg/ANGOLAFSDCertificateMine.jpg";
                    RoughMinesMaps = "https://demo.certportal.example/Certificate/img/CountryOriginsImg/Blank.png";
                }
                else if (dt.Rows[0]["ORIGIN"].ToString() == "LESOTHO" && dt.Rows[0]["MINES"].ToString() == "LETSENG")
                {

                    CountryOriginsMaps = "https://demo.certportal.example/Certificate/img/CountryOriginsImg/lesothocircledQUATALORCertificatemine.jpg";
                    RoughMinesMaps = "https://demo.certportal.example/Certificate/img/CountryOriginsImg/LetsengQUATALORCertificatemine.jpg";
                }
                else if (dt.Rows[0]["ORIGIN"].ToString() == "CANADA" && dt.Rows[0]["MINES"].ToString() == "DIAVIK")
                {
                    CountryOriginsMaps = "https://demo.certportal.example/Certificate/img/CountryOriginsImg/canadaQUATALORCertificatemine.jpg";
                    RoughMinesMaps = "https://demo.certportal.example/Certificate/img/CountryOriginsImg/DIAVIKFSDCertificatemine.jpg";
                }
                else if (dt.Rows[0]["ORIGIN"].ToString() == "CANADA" && dt.Rows[0]["MINES"].ToString() == "EKATI")
                {
                    CountryOriginsMaps = "https://demo.certportal.example/Certificate/img/CountryOriginsImg/canadaQUATALORCertificatemine.jpg";
                    RoughMinesMaps = "https://demo.certportal.example/Certificate/img/CountryOriginsImg/EKATIFSDCertificatemine.jpg";
                }
                else
                {
                    CountryOriginsMaps = "https://demo.certportal.example/Certificate/img/mapIMG.png";
                    RoughMinesMaps = "https://demo.certportal.example/Certificate/img/CountryOfOrigin.jpg";
                }
                // ROUGH_WGT again feeds four weights. Only the basic layout prints RoughWeight;
                // the advance layout prints all four.
                RoughWeight = Convert.ToString(dt.Rows[0]["ROUGH_WGT"]);
                MfgWGT = Convert.ToString(dt.Rows[0]["ROUGH_WGT"]);
                MinningWGT = Convert.ToString(dt.Rows[0]["ROUGH_WGT"]);
                AssoringWGT = Convert.ToString(dt.Rows[0]["ROUGH_WGT"]);
                LaserWGT = Convert.ToString(dt.Rows[0]["LASER_WGT"]);
                ConingWGT = Convert.ToString(dt.Rows[0]["CONING_WGT"]);
                LASERINC = Convert.ToString(dt.Rows[0]["LASER_INSCRIPTION"]);

                string Finalstoneeddetail;

                // Same seven-part, space-joined lines as on the page, in the order weight, colour,
                // purity, cut, polish, symmetry and fluorescence.
                Finalstoneeddetail = Convert.ToString(dt.Rows[0]["MFG_WGT"]) + " " + Convert.ToString(dt.Rows[0]["MFG_COLOR"]) + " " + Convert.ToString(dt.Rows[0]["MFG_PURITY"])
                    + " " + Convert.ToString(dt.Rows[0]["MFG_CUT"]) + " " + Convert.ToString(dt.Rows[0]["MFG_POLISH"]) + " " + Convert.ToString(dt.Rows[0]["MFG_SYMM"]) + " " + Convert.ToString(dt.Rows[0]["MFG_FLS"]);
                string FinalGRedDetail;

                FinalGRedDetail = Convert.ToString(dt.Rows[0]["QC_WGT"]) + " " + Convert.ToString(dt.Rows[0]["QC_COLOR"]) + " " + Convert.ToString(dt.Rows[0]["QC_PURITY"])
                    + " " + Convert.ToString(dt.Rows[0]["QC_CUT"]) + " " + Convert.ToString(dt.Rows[0]["QC_POLISH"]) + " " + Convert.ToString(dt.Rows[0]["QC_SYMM"]) + " " + Convert.ToString(dt.Rows[0]["QC_FLS"]);

                string FinalCertiDetails;

                FinalCertiDetails = Convert.ToString(dt.Rows[0]["CTS"]) + " " + Convert.ToString(dt.Rows[0]["COLOR"]) + " " + Convert.ToString(dt.Rows[0]["PURITY"])
                    + " " + Convert.ToString(dt.Rows[0]["CUT"]) + " " + Convert.ToString(dt.Rows[0]["POLISH"]) + " " + Convert.ToString(dt.Rows[0]["SYMM"]) + " " + Convert.ToString(dt.Rows[0]["FLS"]);

                PoliccingDetails = Finalstoneeddetail;
                GradingDetails = FinalGRedDetail;
                CertifiyDetails = FinalCertiDetails;

            }
            // Set by whichever layout runs, after its conversion succeeds.
            string filename = "";
            #region BASIC CERTIFICATE

            // One converter instance is configured here and used by whichever layout branch runs.
            HtmlToPdf objHtmlToPdf = new HtmlToPdf();
            // The HTML is laid out at a browser width of 1044 pixels and scaled onto the page.
            // Both layouts use a 940-pixel container plus border and padding, which fits inside
            // that width.
            objHtmlToPdf.BrowserWidth = System.Int32.Parse("1044");
            // The load timeout and the wait before conversion are fixed at 1000 and 20 in the
            // converter's units.
            objHtmlToPdf.HtmlLoadedTimeout = System.Int32.Parse("1000");
            objHtmlToPdf.Document.PageSize = HiQPdf.PdfPageSize.A4;
            // Enum.Parse on "Portrait" yields PdfPageOrientation.Portrait.
            objHtmlToPdf.Document.PageOrientation = (HiQPdf.PdfPageOrientation)((int)System.Enum.Parse(typeof(HiQPdf.PdfPageOrientation), "Portrait"));
            objHtmlToPdf.WaitBeforeConvert = System.Int32.Parse("20");

            Byte[] pdfBuffer = null;

            // The comparison is case-sensitive, so "basic" or any other value selects the advance
            // layout.
            if (Type == "BASIC")
            {
                // Basic layout: a header with an optional logo, then boxed sections for the
                // Diamond ID, rough details, polished properties, additional details with scope
                // images, and the report's diagram and plotting pictures.
                sb.Append("<html><head><style type='text/css'>");
                // Two @font-face rules register one family in regular and bold weights. Each rule
                // tries a locally installed font before the remote TTF file.
                sb.Append("@font-face {font-family: 'Muli';font-style: normal;font-weight: 400;src: local('Muli'), local('Muli'), url(https://demo.certportal.example/Certificate/muli/Muli.ttf) format('truetype');}");
                sb.Append(" @font-face {font-family: 'Muli';font-style: bold;font-weight: 700;src: local('Muli Bold'), local('Muli-Bold'), url(https://demo.certportal.example/Certificate/muli/Muli-Bold.ttf) format('truetype');}");
                sb.Append("</style> ");
                sb.Append("</head><body>");
                sb.Append("<div style='width: 940px;margin:auto;border-color: #343a40 !important;border:2px solid #636669 !important;padding:10px;font-family:Muli;'>");
                sb.Append("<table style='width:100%'><tr>");
                sb.Append("<td><img src='https://demo.certportal.example/Certificate/img/CertiHeading2.png' style='*height: 90px;padding-left: 20px;' /></td>");
                // Logo "0" shows the fixed default logo and "1" leaves the cell empty. Any other
                // value goes through MapPath and is written as the img source, so it must be a
                // virtual path inside the application; an invalid path throws and the method
                // returns FAIL.
                if (Logo == "0")
                {
                    sb.Append("<td><img style='max-height: 80px;border-radius:initial;float:right;' src='https://demo.certportal.example/Certificate/img/RallerexLogoHd_145.png' /></td>");
                }
                else if (Logo == "1")
                {
                    sb.Append("<td></td>");
                }
                else
                {
                    Logo = HttpContext.Current.Server.MapPath(Logo);
                    sb.Append("<td><img style='max-height: 80px;border-radius:initial;float:right;' src='" + Logo + "' /></td>");
                }
                sb.Append("</tr></table>");

                #region Diamond ID
                sb.Append("<table style='width:100%;padding-top: 5px;'>");
                sb.Append("<tr><td><fieldset style='border-radius: 15px;padding: 0px 3px 0 15px;border: 2px solid #797979;'>");
                sb.Append("<table style='width:100%'><tr><td style='font-size:15px;font-weight:bold;text-align:center;padding-bottom: 3px;'> ");
                // runat and id inside generated HTML have no server-side effect; they only label
                // the elements in the markup.
                sb.Append("<div style='display: contents;'>Diamond ID : <span runat='server' id='lblPacketNo'>" + Packet_no + "</span></div> ");
                sb.Append("</td></tr> </table></fieldset></td></tr>");
                #endregion

                #region ROUGH DETAILS
                sb.Append("<tr><td><fieldset style='border-radius: 15px;padding: 0px 3px 0 15px;border: 2px solid #797979;'>");
                sb.Append("<legend style='padding: 1px 6px 4px 5px;font-size: 16px;color: white;background: #373938;border-radius: 5px;font-weight: 600;'>ROUGH DETAILS</legend>");
                sb.Append("<table style='width:100%'><tr><td><table>");
                // The origin, mine and weight come from the row block, with "--" shown when the
                // origin or mine is empty.
                sb.Append("<tr><td style='font-size:15px;font-weight:bold'>Country of Origin: <span  id='Countryoforigin'>" + CounteryOfOrigin + "</span></td></tr>");
                sb.Append("<tr><td style='font-size:15px;font-weight:bold'>Rough Mine: <span  id='RoughMine'>" + RoughMine + "</span></td></tr>");
                sb.Append("<tr><td style='font-size:15px;font-weight:bold'>Rough weight: <span  id='RoughWgt'>" + RoughWeight + "</span></td></tr>");
                sb.Append("<tr><td style='font-size:15px;font-weight:bold'>Manufacturing Location: <span  id='ManufactoringUnit'>" + ManufactoryingUnit + "</span></td></tr>");

                sb.Append("</table></td>");
                sb.Append("<td><div style='text-align: center;margin-top: -15px;margin-right: 8px;'><p style='margin-left: 28px;font-size: 12px;'>&nbsp;&nbsp;&nbsp;</p></div></td>");
                sb.Append("<td><div style='text-align: center;margin-top: -15px;margin-right: 8px;'><p style='margin-left: 28px;font-size: 12px;'>&nbsp;&nbsp;&nbsp;</p></div></td>");
                sb.Append("<td style='float:right'><div style='float:left;text-align: center;margin-top: -15px;margin-right: 8px;'>");
                sb.Append(" <p style='margin: 0px;font-size: 12px;'>ROUGH</p>");
                // The placeholder is capped at 100 pixels, while a real image fills a fixed 110 by
                // 95 box with rounded corners. The test is an exact match on the placeholder URL.
                if (RoughNewImages == "https://demo.certportal.example/Images/noImage.png")
                {
                    sb.Append("<div  style=''><img src='" + RoughNewImages + "'  id='RoughImage' style='max-width:100px;max-height:100px;min-width:100px;' /></div>");
                }
                else
                {
                    sb.Append("<div style='width:110px;height:95px;'><img src='" + RoughNewImages + "'  id='RoughImage' style='width:100%;height:100%;border-radius: 10px;border-radius: 10px;' /></div>");
                }
                sb.Append("</div><div style='float:left;text-align: center;margin-top: -15px;margin-right: 8px;'>");
                sb.Append("<p style='margin: 0px;font-size: 12px;'>SARINE</p>");
                if (SarineNewImages == "https://demo.certportal.example/Images/noImage.png")
                {
                    sb.Append("<div style=''><img src='" + SarineNewImages + "'  id='SarinImage' style='max-width:100px;max-height:100px;' /></div>");
                }
                else
                {
                    sb.Append("<div style='width:110px;height:95px;'><img src='" + SarineNewImages + "'  id='SarinImage' style='width:100%;height:100%;border-radius: 10px;' /></div>");
                }
                sb.Append("</div><div style='float:left;text-align: center;margin-top: -15px;margin-right: 8px;'>");
                sb.Append("<p style='margin: 0px;font-size: 12px;'>POLISH</p>");
                if (RealNewImages == "https://demo.certportal.example/Images/noImage.png")
                {
                    // Both branches open a div that the "</div></div>" appended after the branch
                    // closes, together with the column div opened before the label.
                    sb.Append("<div style='float:left;text-align: center;'><img src='" + RealNewImages + "'  id='PolishImages' style='max-width:100px;max-height:100px;' />");
                }
                else
                {
                    sb.Append("<div style='float:left;text-align: center;width:110px;height:95px;'><img src='" + RealNewImages + "'  id='PolishImages' style='width:100%;height:100%;border-radius: 10px;' />");
                }
                sb.Append("</div></div>");
                sb.Append("</td></tr></table></fieldset></td></tr></table>");
                #endregion

                #region POLISHED PROPERTIES
                sb.Append(" <table style='width:100%;padding-top: 5px;'><tr><td>");
                sb.Append("<fieldset style='border-radius: 15px;padding: 0px 3px 0 15px;border: 2px solid #797979;'>");
                sb.Append("<legend style='padding: 1px 6px 4px 5px;font-size: 16px;color: white;background: #373938;border-radius: 5px;font-weight: 600;'>POLISHED PROPERTIES</legend>");
                sb.Append("<table style='text-align:center; width:100%;'><tr><td>");
                // A 470-pixel grid of label, value, label, value. The first row spans all four
                // columns and shows the report number.
                sb.Append("<table style='width: 470px;border-collapse: collapse;margin: 11px 0px 10px 0px;'>");
                sb.Append("<tr><td colspan='4' style='border: 1px solid #2b2727;padding: 1px 10px;font-weight:bold;font-size: 15px;text-align: center;'>");
                sb.Append("<div style='margin-bottom: 2px;'>GIA Report No : <span runat='server' id='GIAReportNo'>" + ReportNum + "</span></div></td></tr>");
                sb.Append("<tr><td style='border: 1px solid #2b2727;padding: 1px 10px;font-weight:bold;font-size: 14px;text-align: center;'>LAB</td>");
                sb.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;'><span  id='Lab'>" + Lab + "</span></td>");
                sb.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;font-weight:bold;font-size: 14px;text-align: center;'>CUT</td>");
                sb.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;'><span  id='Cut'>" + Cut + "</span></td>");
                sb.Append("</tr><tr>");
                sb.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;font-weight:bold;font-size: 14px;text-align: center;'>SHAPE</td>");
                sb.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;'><span  id='Shape'>" + Shape + "</span></td>");
                sb.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;font-weight:bold;font-size: 14px;text-align: center;'>POLISH</td>");
                sb.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;'><span  id='Polish'>" + Polish + "</span></td>");
                sb.Append("</tr><tr>");
                sb.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;font-weight:bold;font-size: 14px;text-align: center;'>CARAT</td>");
                sb.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;'><span  id='Carat'>" + Carat + "</span></td>");
                sb.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;font-weight:bold;font-size: 14px;text-align: center;'>SYMMETRY</td>");
                sb.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;'><span  id='Symmetry'>" + Symm + "</span></td>");
                sb.Append("</tr><tr>");
                sb.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;font-weight:bold;font-size: 14px;text-align: center;'>COLOR</td>");
                sb.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;'><span  id='Color'>" + Color + "</span></td>");
                sb.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;font-weight:bold;font-size: 14px;text-align: center;'>FLUORESCENCE</td>");
                sb.Append(" <td style='border: 1px solid #2b2727;padding: 1px 10px;'><span  id='Fls'>" + FlourDeg + "</span></td>");
                sb.Append("</tr><tr><td style='border: 1px solid #2b2727;padding: 1px 10px;font-weight:bold;font-size: 14px;text-align: center;'>CLARITY</td>");
                sb.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;'><span  id='Clarity'>" + Clarity + "</span></td>");
                sb.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;font-weight:bold;font-size: 14px;text-align: center;'>SHADE</td>");
                sb.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;'><span  id='Shade'>" + Shade + "</span></td>");
                sb.Append("</tr><tr>");
                sb.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;font-weight:bold;font-size: 14px;text-align: center;'>KEY TO SYMBOLS</td>");
                // The key-to-symbol and report-comment values span the three remaining columns so
                // that long texts get the widest cell.
                sb.Append("<td colspan='3' style='font-size: 12px;text-align: left;border: 1px solid #2b2727;padding: 1px 10px;'><span  id='KeyToSymbol'>" + KeyToSysmbol + "</span></td>");
                sb.Append("</tr><tr>");
                sb.Append(" <td style='width: 145px;border: 1px solid #2b2727;padding: 1px 4px;font-weight:bold;font-size: 14px;text-align: center;'>REPORT COMMENTS</td>");
                sb.Append("<td colspan='3' style='font-size: 12px;text-align: left;border: 1px solid #2b2727;padding: 1px 10px;'><span  id='ReportComment'>" + ReportComment + "</span></td>");
                // The right-hand cell holds the heart, arrow and fluorescence thumbnails, each
                // floated side by side.
                sb.Append("</tr></table></td><td style='float:right;vertical-align: top;'>");
                sb.Append("<div style='float:left;text-align: center;margin-right: 8px;'>");
                sb.Append(" <p style='margin: 0px;font-size: 12px;'>HEART</p><div style='max-height: 120px;'>");
                if (HeartNewimages == "https://demo.certportal.example/Images/noImage.png")
                {
                    sb.Append("<img src='" + HeartNewimages + "' id='HeartImages'  style='max-width: 105px;max-height:105px; position : relative;top: 0px;border: none;' />");
                }
                else
                {
                    sb.Append("<img src='" + HeartNewimages + "' id='HeartImages'  style='max-width: 105px;max-height:105px; position : relative;top: 0px;border: 1px solid;border-radius: 10px;' />");
                }
                sb.Append("</div></div><div style='float:left;text-align: center;margin-right: 8px;'>");
                sb.Append("<p style='margin: 0px;font-size: 12px;'>ARROW</p><div style='height: 120px;'>");
                if (ArrowNewimgaes == "https://demo.certportal.example/Images/noImage.png")
                {
                    sb.Append(" <img src='" + ArrowNewimgaes + "'  id='ArrowImages' style='max-width: 105px;max-height: 105px;position: relative;top: 0px;border:none;' />");
                }
                else
                {
                    sb.Append(" <img src='" + ArrowNewimgaes + "'  id='ArrowImages' style='max-width: 105px;max-height: 105px;position: relative;top: 0px;border: 1px solid;border-radius: 10px;' />");
                }
                sb.Append("</div></div><div style='float:left;text-align: center;margin-right: 8px;'>");
                sb.Append("<p style='margin: 0px;font-size: 12px;'>FLUORESCENCE</p>");
                if (FlsNewImages == "https://demo.certportal.example/Images/noImage.png")
                {
                    sb.Append("<div style='float:left;text-align: center;'><img src='" + FlsNewImages + "'  id='FlsImages' style='max-height:105px;max-width: 105px;none;' />");
                }
                else
                {
                    // A found fluorescence image is placed on a black, rounded 105 by 83 box, with
                    // the image filling 97% of its height.
                    sb.Append("<div style='width:105px;background-color: black;border-radius: 10px;float:left;text-align: center;height: 83px;'><img src='" + FlsNewImages + "'  id='FlsImages' style='height:97%;max-height:105px;max-width: 105px;border: 1px solid;border-radius: 10px;' />");
                }
                sb.Append("</div></div></td></tr></table></fieldset></td></tr></table>");
                #endregion

                #region ADDITIONAL DETAILS
                sb.Append("<table style='width:100%;padding-top: 5px;'> <tr><td>");
                sb.Append("<fieldset style='border-radius: 15px;padding: 0px 3px 0 15px;border: 2px solid #797979;'>");
                sb.Append("<legend style='padding: 1px 6px 4px 5px;font-size: 16px;color: white;background: #373938;border-radius: 5px;font-weight: 600;'>ADDITIONAL DETAILS</legend>");
                // Additional details: a 210-pixel measurements table, a 220-pixel inclusion table,
                // and then the ideal and ASET scope images with their colour legends.
                sb.Append("<table style='width:100%;margin-bottom: 15px;'><tr><td style='width: 210px;vertical-align: top;'>");
                sb.Append("<table style='margin-top: 10px;margin-left:-4px; width: 210px;border-collapse: collapse;overflow:hidden;border-top-left-radius:10px;border-top-right-radius:10px;white-space: nowrap;margin-bottom: 15px;'>");
                sb.Append("<tr><td colspan='2' style='border: 1px solid #2b2727;padding: 1px 10px;font-weight:bold;font-size: 14px;background-color: #2b2727;color: white;'>Measurements</td><td></td></tr>");
                sb.Append("<tr><td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'>Table %</td>");
                sb.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'><span  id='TablePer'>" + TablePer + "</span></td></tr>");
                sb.Append("<tr><td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'>Depth %</td>");
                sb.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'><span  id='DepthPer'>" + DepthPer + "</span></td></tr>");
                sb.Append("<tr><td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'>Length</td>");
                sb.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'><span  id='Length'>" + Length + "</span></td></tr>");
                sb.Append("<tr><td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'>Width</td>");
                sb.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'><span  id='Width'>" + Width + "</span></td></tr>");
                sb.Append("<tr><td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'>Depth</td>");
                sb.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'><span  id='Depth'>" + Depth + "</span></td></tr>");
                sb.Append("<tr><td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'>Ratio</td>");
                sb.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'><span  id='Ration'>" + Ratio + "</span></td></tr>");
                sb.Append("<tr><td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'>Crown Angle</td>");
                sb.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'><span  id='CrownAngle'>" + CrownAng + "</span></td></tr>");
                sb.Append("<tr><td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'>Crown Height</td>");
                sb.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'><span  id='CrownHeight'>" + CrownHei + "</span></td></tr>");
                sb.Append("<tr><td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'>Pav Angle</td>");
                sb.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'><span  id='PavAngle'>" + PavAngle + "</span></td></tr>");
                sb.Append("<tr><td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'>Pav Height</td>");
                sb.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'><span  id='PavHeight'>" + PavHeight + "</span></td></tr>");
                sb.Append("<tr><td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'>Girdle</td>");
                sb.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'><span  id='Girdle'>" + Girdle + "</span></td></tr>");
                sb.Append("<tr><td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'>Culet</td>");
                sb.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'><span  id='Culet'>" + Culet + "</span></td></tr>");
                sb.Append("</table></td><td style='width: 220px;vertical-align: top;'>");
                sb.Append("<table style='margin-top: 10px;margin-left:-6px;margin-right:8px; width: 220px;border-collapse: collapse;overflow:hidden; border-top-left-radius:10px;border-top-right-radius:10px;white-space: nowrap;margin-bottom: 15px;'>");
                sb.Append("<tr><td colspan='2' style='border: 1px solid #2b2727;padding: 1px 10px;font-weight:bold;font-size: 14px;background-color: #2b2727;color: white;'>Inclusion & Other Details</td><td></td></tr>");
                sb.Append("<tr><td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'>Center Natts</td>");
                sb.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'><span  id='CenterNattas'>" + CenterNatts + "</span></td></tr>");
                sb.Append("<tr><td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'>Side Natts</td>");
                sb.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'><span  id='SideNatts'>" + SideNatts + "</span></td></tr>");
                sb.Append("<tr><td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'>Center White</td>");
                sb.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'><span  id='CenterWhite'>" + CenterWhite + "</span></td></tr>");
                sb.Append("<tr><td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'>Side White</td>");
                sb.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'><span  id='SideWhite'>" + SideWhite + "</span></td></tr>");
                sb.Append("<tr><td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'>Table Open</td>");
                sb.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'><span  id='TableOpen'>" + TableOpen + "</span></td></tr>");
                sb.Append("<tr><td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'>Crown Open</td>");
                sb.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'><span  id='CrownOpen'>" + COP + "</span></td></tr>");
                sb.Append(" <tr><td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'>Pavillion Open</td>");
                sb.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'><span  id='PavOpen'>" + POP + "</span></td></tr>");
                sb.Append("<tr><td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'>Eye Clean</td>");
                sb.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'><span  id='EyeClean'>" + EyeClean + "</span></td></tr>");
                sb.Append("<tr><td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'>Heart & Arrow</td>");
                sb.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'><span  id='HAndA'>" + HA + "</span></td></tr>");
                sb.Append("<tr><td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'>Brilliancy</td>");
                sb.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'><span  id='Brillancy'>" + BRILLIANCY + "</span></td></tr>");
                sb.Append("<tr><td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'>Type2 Cert</td>");
                sb.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'><span  id='TypeCert'>" + Type2Cert + "</span></td></tr>");
                sb.Append("<tr><td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'>Laser Ins.</td>");
                sb.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'><span  id='LaserInscription'>" + LASERINC + "</span></td></tr>");
                sb.Append("</table></td><td><table><tr><td><table><tr><td colspan='2'>");
                sb.Append("<div style='float:left;text-align: center;margin-right: 8px;'>");
                sb.Append("<p style='margin: 0px;font-size: 12px;'>IDEAL SCOPE</p><div style='height: 150px;'>");
                // Placeholder and real scope images differ in size cap (130 and 150 pixels) and
                // offset, chosen by the same exact URL comparison.
                if (IdealScopes == "https://demo.certportal.example/Images/noImage.png")
                {
                    sb.Append("<img src='" + IdealScopes + "'  id='IdeaScope' style='max-width: 130px;max-height:130px; position: relative;margin-left: 20px;border-radius: 0px;top: 10px;' />");
                }
                else
                {
                    sb.Append("<img src='" + IdealScopes + "'  id='IdeaScope' style='max-width: 150px;max-height:150px; position: relative;' />");
                }
                sb.Append("</div></div></td></tr>");
                // The legend swatches are fixed colours written here; they are not read from the
                // scope images.
                sb.Append("<tr><td><div style='height: 15px;width: 15px;font-size: 12px;float: left;background-color: #d8173d;margin-right: 8px;position: relative;top: -7px;'></div> <span style='font-size: 12px;position: relative;top: -9px;' class='bottomline'>Brightness</span></td>");
                sb.Append("<td><div style='height: 15px;width: 15px;font-size: 12px;float: left;background-color: #faf7fa;margin-right: 8px;border: 1px solid #000;position: relative;top: -7px;'></div> <span style='font-size: 12px;position: relative;top: -9px;' class='bottomline'>Light Leakage</span></td>");
                sb.Append("</tr><tr><td><div style='height: 15px;width: 15px;font-size: 12px;float: left;background-color: #685c5c;margin-right: 8px;position: relative;top: -7px;'></div> <span style='font-size: 12px;position: relative;top: -9px;' class='bottomline'>Contrast</span>");
                sb.Append("</td></tr></table></td>");
                sb.Append("<td><table><tr><td colspan='2'><div style='float:left;text-align: center;margin-right: 8px;'>");
                sb.Append("<p style='margin: 0px;font-size: 12px;'>ASET SCOPE</p> <div style='height: 150px;'>");
                if (AssetScopeNewImage == "https://demo.certportal.example/Images/noImage.png")
                {
                    sb.Append("<img src='" + AssetScopeNewImage + "'  id='AssetScopeImages' style='max-width: 130px;max-height:130px; position: relative;margin-left: 20px;border-radius: 0px;top: 10px;' />");
                }
                else
                {
                    sb.Append("<img src='" + AssetScopeNewImage + "'  id='AssetScopeImages' style='max-width: 150px;max-height:150px;position: relative;' />");
                }
                sb.Append("</div></div></td></tr><tr><td><div style='height: 15px;width: 15px;float: left;background-color: #9f220f;margin-right: 8px;position: relative;top: -7px;'></div> <span style='font-size: 12px;position: relative;top: -9px;' class='bottomline'>Brightness</span>");
                sb.Append("</td><td><div style='height: 15px;width: 15px;font-size: 12px;float: left;background-color: #316835;margin-right: 8px;position: relative;top: -7px;'></div> <span style='font-size: 12px;position: relative;top: -9px;' class='bottomline'>Less Bright</span></td>");
                sb.Append("</tr><tr><td><div style='height: 15px;width: 15px;font-size: 12px;float: left;background-color: #444a7b;margin-right: 8px;position: relative;top: -7px;'></div> <span style='font-size: 12px;position: relative;top: -9px;' class='bottomline'>Contrast</span>");
                sb.Append("</td><td><div style='height: 15px;width: 15px;font-size: 12px;float: left;background-color: #7f7ba8;margin-right: 8px;position: relative;top: -7px;'></div> <span style='font-size: 12px;position: relative;top: -9px;' class='bottomline'>Light Leakage</span>");
                sb.Append("</td></tr></table></td></tr>");
                sb.Append("<tr><td colspan='2'><p style='margin: 0;'>IDEAL scope and ASET Scope are simple tools used to evaluate the light performance of a diamond.");
                sb.Append("</p><p style='margin: 0;'>A diamond that reflect a lot of light back to the viewer will be full of brilliance, fire and scintillation.");
                sb.Append("</p></td></tr></table></td></tr></table></fieldset></td></tr></table>");
                #endregion

                #region GIA INFORMATION
                // Last basic section: the diagram on the left and the plotting picture on the
                // right, each in a 210-pixel-high box with images capped at 315 by 160 pixels.
                sb.Append("<table style='width:100%;padding-top: 5px;'><tr><td>");
                sb.Append("<fieldset style='border-radius: 15px;padding: 0px 3px 0 15px;border: 2px solid #797979;'>");
                sb.Append("<legend style='padding: 1px 6px 4px 5px;font-size: 16px;color: white;background: #373938;border-radius: 5px;font-weight: 600;'>GIA INFORMATION</legend>");
                sb.Append(" <table style='width:80%;margin-top: 10px;margin:auto'><tr><td style='width:50%'>");
                sb.Append("<div style='height:210px;text-align:center;'><p style='margin: 0px;font-size: 12px;background-color: #a1946a;color: white;'>PROPORTIONS</p>");
                // "testing" always holds a path or the placeholder, while PlottingNewImages can be
                // empty when an FM number exists.
                sb.Append("<img src='" + testing + "'  id='Diagram' style='max-width: 315px;max-height: 160px;position: relative;top: 12px;' />");
                sb.Append("</div></td><td style='width:50%'><div style='height:210px;text-align:center;'>");
                sb.Append("<p style='margin: 0px;font-size: 12px;background-color: #a1946a;color: white;'>CLARITY CHARACTERISTICS</p>");
                sb.Append("<img src='" + PlottingNewImages + "'  id='Plotting' style='max-width: 315px;max-height: 160px;position: relative;top: 12px;' />");
                // Closes the section, the outer 940-pixel container, the body and the document.
                sb.Append("</div></td></tr></table></fieldset></td></tr></table></div></body></html>");
                #endregion

                // The basic layout uses 40 for the third margin value, while the advance layout
                // uses 4 on all four sides.
                objHtmlToPdf.Document.Margins = new HiQPdf.PdfMargins(4.0f, 4.0f, 40.0f, 4.0f);
                // Renders the HTML to a byte array in memory. Writing to disk happens once, after
                // both branches.
                pdfBuffer = objHtmlToPdf.ConvertHtmlToMemory(sb.ToString(), "");
                // Includes the packet number, for example BasicCertificate_148016991.pdf, so
                // generating again for the same packet and type replaces the earlier file.
                filename = "BasicCertificate_" + PacketNo + ".pdf";
                #endregion
            }
            else
            {
                #region ADVANCE CERTIFICATE
                // Advance layout: one table with three columns. The left column holds the
                // certificate data and report images, the middle column holds the process steps
                // with weights, and the right column holds the maps and the stage pictures.
                sb.Append("<html><head><style type='text/css'>");
                sb.Append("@font-face {font-family: 'Muli';font-style: normal;font-weight: 400;src: local('Muli'), local('Muli'), url(https://demo.certportal.example/Certificate/muli/Muli.ttf) format('truetype');}");
                sb.Append(" @font-face {font-family: 'Muli';font-style: bold;font-weight: 700;src: local('Muli Bold'), local('Muli-Bold'), url(https://demo.certportal.example/Certificate/muli/Muli-Bold.ttf) format('truetype');}");
                sb.Append("</style> ");
                sb.Append("</head><body>");
                // Same 940-pixel container as the basic layout, with 5 pixels of padding instead
                // of 10.
                sb.Append("<div id='mainHeading' style='width: 940px; margin: auto; border-color: #343a40 !important; border: 2px solid #636669 !important; padding: 5px; font-family: Muli;'>");
                sb.Append("<table style='width: 100%'><tbody><tr><td>");
                sb.Append("<img src='https://demo.certportal.example/Certificate/img/CertiHeading2.png' style='*height: 90px; padding-left: 20px;'></td>");
                // Same logo rules as the basic layout: "0" default, "1" none, anything else mapped
                // through MapPath.
                if (Logo == "0")
                {
                    sb.Append("<td><img style='max-height: 80px; border-radius: initial; float: right;' src='https://demo.certportal.example/Certificate/img/RallerexLogoHd_145.png'></td>");
                }
                else if (Logo == "1")
                {
                    sb.Append("<td></td>");
                }
                else
                {
                    Logo = HttpContext.Current.Server.MapPath(Logo);
                    sb.Append("<td><img style='max-height: 80px;border-radius:initial;float:right;' src='" + Logo + "' /></td>");
                }
                sb.Append("</tr></tbody></table>");
                sb.Append("<table style='width: 100%; *padding-top: 5px; border-spacing: 0px'>");
                sb.Append("<tbody>");
                sb.Append("<tr>");
                #region Certificate Index
                sb.Append(" <td style='vertical-align: top;'>");
                // The left column is a 330-pixel box with a rounded border. Its header row shows
                // the Diamond ID from the row's PACKET_NO column.
                sb.Append("<table class='' style='width: 330px; margin-bottom: 0px; background-color: transparent; border: 1px solid #000; border-radius: 15px;'>");
                sb.Append("<thead>");
                sb.Append("<tr>");
                sb.Append(" <td colspan='2' scope='col' class='hedfmt' style='padding: 2px 10px; color: #383838; text-align: left; border-top-left-radius: 14px; border-top-right-radius: 14px; border: none;'>");
                sb.Append("<div style='display: contents;font-weight: bold;font-size: 13px;'> Diamond ID : <span id='lblPacketNo'> " + Packet_no + " </span></div>");
                sb.Append("</td>");
                sb.Append("</tr>");
                sb.Append("</thead>");
                sb.Append("<tbody>");
                #endregion
                #region Polished Properties
                sb.Append("<tr>");
                sb.Append("<th colspan='2' scope='col' style='color: #ffffff; font-size: 13px !important; font-family: Muli, Muli Bold; padding: 4px 10px !important; position: relative; cursor: pointer; text-align: left; background-color: #383838; *border-radius: .25rem; font-size: 14px; *padding: 8px 10px; background-color: #383838 !important; border: 1px solid #ddd;'>");
                sb.Append("POLISHED PROPERTIES<span style='font-size: 11px;'>[AS PER GIA] </span>");
                sb.Append("</th>");
                sb.Append("</tr>");
                sb.Append("<tr>");
                sb.Append("<td style='*padding-left: 10px;'>");
                // The same four-column property grid as the basic layout, at a 10-pixel font so
                // that it fits the narrower column.
                sb.Append("<table class='' style='margin-bottom: 0rem; background-color: #fff; border-collapse: collapse; border-spacing: 0; width: 100%' id='tblPolishProp1'>");
                sb.Append("<tbody>");
                sb.Append("<tr><td colspan='4' style='padding: 0px 0px 1px 8px;color: #383838; font-weight: bold; border: 1px solid #ddd;vertical-align: middle;'>");
                sb.Append("<div style='font-size: 13px;'>GIA Report No : <span runat='server' id='GIAReportNo'>" + ReportNum + "</span></div></td> </tr>");
                sb.Append("<tr>");
                sb.Append("<td style='border: 1px solid #ddd; font-weight: bold; width: 50px; font-size: 10px; padding-left: 4px;'>Lab</td>");
                sb.Append("<td style='border: 1px solid #ddd; width: 70px; text-align: left; font-size: 10px; padding-left: 4px;'><span id='Lab'> " + Lab + " </span> ");
                sb.Append("</td>");
                sb.Append("<td style='border: 1px solid #ddd; font-weight: bold; width: 50px; font-size: 10px; padding-left: 4px;'>Cut</td>");
                sb.Append("<td style='border: 1px solid #ddd; width: 70px; text-align: left; font-size: 10px; padding-left: 4px;'><span id='Cut'>" + Cut + "</span></td>");
                sb.Append("</tr>");
                sb.Append("<tr>");
                sb.Append("<td style='border: 1px solid #ddd; font-weight: bold; width: 50px; font-size: 10px; padding-left: 4px;'>Shape</td>");
                sb.Append("<td style='border: 1px solid #ddd; width: 70px; text-align: left; font-size: 10px; padding-left: 4px;'><span id='Shape'> " + Shape + " </span></td>");
                sb.Append("<td style='border: 1px solid #ddd; font-weight: bold; width: 50px; font-size: 10px; padding-left: 4px;'>Polish</td>");
                sb.Append("<td style='border: 1px solid #ddd; width: 70px; text-align: left; font-size: 10px; padding-left: 4px;'><span id='Polish'>" + Polish + "</span></td>");
                sb.Append("</tr>");
                sb.Append("<tr>");
                sb.Append("<td style='border: 1px solid #ddd; font-weight: bold; width: 50px; font-size: 10px; padding-left: 4px;'> Carat </td>");
                sb.Append("<td style='border: 1px solid #ddd; width: 70px; text-align: left; font-size: 10px; padding-left: 4px;'><span id='Carat'>" + Carat + "</span></td>");
                sb.Append("<td style='border: 1px solid #ddd; font-weight: bold; width: 50px; font-size: 10px; padding-left: 4px;'>Symmetry</td>");
                sb.Append("<td style='border: 1px solid #ddd; width: 70px; text-align: left; font-size: 10px; padding-left: 4px;'><span id='Symmetry'>" + Symm + "</span></td>");
                sb.Append("</tr>");
                sb.Append("<tr>");
                sb.Append("<td style='border: 1px solid #ddd; font-weight: bold; width: 50px; font-size: 10px; padding-left: 4px;'>Color</td>");
                sb.Append("<td style='border: 1px solid #ddd; width: 70px; text-align: left; font-size: 10px; padding-left: 4px;'><span id='Color'> " + Color + " </span></td>");
                sb.Append("<td style='border: 1px solid #ddd; font-weight: bold; width: 50px; font-size: 10px; padding-left: 4px;'>Fluorescence</td>");
                sb.Append("<td style='border: 1px solid #ddd; width: 70px; text-align: left; font-size: 10px; padding-left: 4px;'><span id='Fls'>" + FlourDeg + "</span></td>");
                sb.Append("</tr>");
                sb.Append("<tr>");
                sb.Append("<td style='border: 1px solid #ddd; font-weight: bold; width: 50px; font-size: 10px; padding-left: 4px;'>Clarity</td>");
                sb.Append("<td style='border: 1px solid #ddd; width: 70px; text-align: left; font-size: 10px; padding-left: 4px;'><span id='Clarity'> " + Clarity + " </span></td>");
                sb.Append(" <td style='border: 1px solid #ddd; font-weight: bold; width: 50px; font-size: 10px; padding-left: 4px;'>Shade</td>");
                sb.Append("<td style='border: 1px solid #ddd; width: 70px; text-align: left; font-size: 10px; padding-left: 4px;'><span id='Shade'> " + Shade + " </span></td>");
                sb.Append("</tr>");
                sb.Append(" <tr>");
                sb.Append("<td style='border: 1px solid #ddd; font-weight: bold; width: 85px; font-size: 9px; padding-left: 4px;'>Key To Symbol</td>");
                sb.Append("<td colspan='3' style='border: 1px solid #ddd;text-align: left; font-size: 9px; padding-left: 4px;'><span id='KeyToSymbol' title='Pinpoint, Feather'>" + KeyToSysmbol + "</span></td>");
                sb.Append("</tr>");
                sb.Append(" <tr>");
                sb.Append("<td style='border: 1px solid #ddd; font-weight: bold; width: 50px; font-size: 9px; padding-left: 4px;'>Report Comments</td>");
                sb.Append("<td colspan='3' style='border: 1px solid #ddd; text-align: left; font-size: 9px; padding-left: 4px;'><span id='ReportComments'> " + ReportComment + "</span></td>");
                sb.Append("</tr>");
                sb.Append("</tbody>");
                sb.Append("</table>");
                sb.Append("</td>");
                sb.Append("</tr>");
                // MEASURMENTS AND INCLUSSION 
                sb.Append("<tr>");
                sb.Append("<td style='*padding-left: 6px;'>");
                // The measurements table (148 pixels) and the inclusion table (168 pixels, plus a
                // 2-pixel margin) float side by side: 148 + 2 + 168 = 318 pixels, inside the
                // 330-pixel column.
                sb.Append("<table id='tblMeasurement' style='float: left; width: 148px; border-collapse: collapse; border-spacing: 0;'>");
                sb.Append("<tbody>");
                sb.Append("<tr>");
                sb.Append("<th colspan='2' scope='col' class='hedfmt' style='background-color: #383838 !important; padding: 3px 10px; font-size: 12px; color: #ffffff; border: 1px solid #383838; text-align: center; border-top-left-radius: 14px; border-top-right-radius: 14px; border: none;'>Measurements</th>");
                sb.Append("</tr><tr>");
                sb.Append("<td style='border: 1px solid #ddd; font-weight: bold; text-align: left; font-size: 10px; padding-left: 4px;'>Table %</td>");
                sb.Append("<td style='border: 1px solid #ddd; text-align: left; font-size: 10px; padding-left: 4px;'><span id='TablePer'>" + TablePer + "</span></td>");
                sb.Append("</tr>");
                sb.Append("<tr>");
                sb.Append("<td style='border: 1px solid #ddd; font-weight: bold; text-align: left; font-size: 10px; padding-left: 4px;'>Depth %</td>");
                sb.Append("<td style='border: 1px solid #ddd; text-align: left; font-size: 10px; padding-left: 4px;'><span id='DepthPer'>" + DepthPer + "</span></td>");
                sb.Append("</tr><tr>");
                sb.Append("<td style='border: 1px solid #ddd; font-weight: bold; text-align: left; font-size: 10px; padding-left: 4px;'>Length</td>");
                sb.Append("<td style='border: 1px solid #ddd; text-align: left; font-size: 10px; padding-left: 4px;'><span id='Length'> " + Length + " </span></td>");
                sb.Append("</tr>");
                sb.Append("<tr>");
                sb.Append("<td style='border: 1px solid #ddd; font-weight: bold; text-align: left; font-size: 10px; padding-left: 4px;'>Width</td>");
                sb.Append("<td style='border: 1px solid #ddd; text-align: left; font-size: 10px; padding-left: 4px;'><span id='Width'>" + Width + "</span></td>");
                sb.Append("</tr>");
                sb.Append("<tr>");
                sb.Append("<td style='border: 1px solid #ddd; font-weight: bold; text-align: left; font-size: 10px; padding-left: 4px;'>Depth</td>");
                sb.Append("<td style='border: 1px solid #ddd; text-align: left; font-size: 10px; padding-left: 4px;'><span id='Depth'>" + Depth + "</span></td>");
                sb.Append("</tr><tr>");
                sb.Append("<td style='border: 1px solid #ddd; font-weight: bold; text-align: left; font-size: 10px; padding-left: 4px;'>Ratio</td>");
                sb.Append("<td style='border: 1px solid #ddd; text-align: left; font-size: 10px; padding-left: 4px;'><span id='Ratio'>" + Ratio + "</span></td>");
                sb.Append("</tr>");
                sb.Append("<tr>");
                sb.Append("<td style='border: 1px solid #ddd; font-weight: bold; text-align: left; font-size: 10px; padding-left: 4px;'>Crown Angle</td>");
                sb.Append("<td style='border: 1px solid #ddd; text-align: left; font-size: 10px; padding-left: 4px;'><span id='CrownAngle'>" + CrownAng + "</span></td>");
                sb.Append("</tr>");
                sb.Append("<tr>");
                sb.Append("<td style='border: 1px solid #ddd; font-weight: bold; text-align: left; font-size: 10px; padding-left: 4px;'>Crown Height</td>");
                sb.Append("<td style='border: 1px solid #ddd; text-align: left; font-size: 10px; padding-left: 4px;'><span id='CrownHeight'>" + CrownHei + "</span></td>");
                sb.Append("</tr>");
                sb.Append("<tr>");
                sb.Append("<td style='border: 1px solid #ddd; font-weight: bold; text-align: left; font-size: 10px; padding-left: 4px;'>Pav Angle</td>");
                sb.Append("<td style='border: 1px solid #ddd; text-align: left; font-size: 10px; padding-left: 4px;'><span id='PavAngle'>" + PavAngle + "</span></td>");
                sb.Append("</tr>");
                sb.Append("<tr>");
                sb.Append("<td style='border: 1px solid #ddd; font-weight: bold; text-align: left; font-size: 10px; padding-left: 4px;'>Pav Height</td>");
                sb.Append("<td style='border: 1px solid #ddd; text-align: left; font-size: 10px; padding-left: 4px;'><span id='PavHeight'>" + PavHeight + "</span></td>");
                sb.Append("</tr>");
                sb.Append("<tr>");
                sb.Append("<td style='border: 1px solid #ddd; font-weight: bold; text-align: left; font-size: 10px; padding-left: 4px;'>Girdle</td>");
                sb.Append("<td style='border: 1px solid #ddd; text-align: left; font-size: 10px; padding-left: 4px;'><span id='Girdle'> " + Girdle + "</span></td>");
                sb.Append("</tr>");
                sb.Append("<tr>");
                sb.Append(" <td style='border: 1px solid #ddd; font-weight: bold; text-align: left; font-size: 10px; padding-left: 4px;'>Culet</td>");
                sb.Append("<td style='border: 1px solid #ddd; text-align: left; font-size: 10px; padding-left: 4px;'><span id='Culet'> " + Culet + " </span></td>");
                sb.Append("</tr>");
                sb.Append("</tbody>");
                sb.Append("</table>");
                // Inclusion and other details, with the same values and order as in the basic
                // layout's inclusion table.
                sb.Append("<table id='tblIncDet' style='float: left; width: 168px; margin-left: 2px; border-collapse: collapse; border-spacing: 0;'>");
                sb.Append("<tbody>");
                sb.Append("<tr>");
                sb.Append("<th colspan='2' scope='col' class='hedfmt' style='background-color: #383838 !important; padding: 3px 10px; font-size: 12px; color: #ffffff; border: 1px solid #383838; text-align: center; border-top-left-radius: 14px; border-top-right-radius: 14px; border: none;'>Inclusion &amp; Other Details</th>");
                sb.Append("</tr>");
                sb.Append("<tr>");
                sb.Append("<td style='border: 1px solid #ddd; font-weight: bold; text-align: left; font-size: 10px; padding-left: 4px;'>Center Natts</td>");
                sb.Append("<td style='border: 1px solid #ddd; text-align: left; font-size: 10px; padding-left: 4px;'><span id='CenterNatts'> " + CenterNatts + " </span></td>");
                sb.Append("</tr>");
                sb.Append("<tr>");
                sb.Append("<td style='border: 1px solid #ddd; font-weight: bold; text-align: left; font-size: 10px; padding-left: 4px;'>Side Natts</td>");
                sb.Append("<td style='border: 1px solid #ddd; text-align: left; font-size: 10px; padding-left: 4px;'><span id='SideNatts'> " + SideNatts + " </span></td>");
                sb.Append("</tr>");
                sb.Append("<tr>");
                sb.Append("<td style='border: 1px solid #ddd; font-weight: bold; text-align: left; font-size: 10px; padding-left: 4px;'>Center White</td>");
                sb.Append("<td style='border: 1px solid #ddd; text-align: left; font-size: 10px; padding-left: 4px;'><span id='CenterWhite'> " + CenterWhite + " </span></td>");
                sb.Append("</tr>");
                sb.Append("<tr>");
                sb.Append("<td style='border: 1px solid #ddd; font-weight: bold; text-align: left; font-size: 10px; padding-left: 4px;'>Side White</td>");
                sb.Append("<td style='border: 1px solid #ddd; text-align: left; font-size: 10px; padding-left: 4px;'><span id='SideWhite'> " + SideWhite + " </span></td>");
                sb.Append("</tr><tr>");
                sb.Append("<td style='border: 1px solid #ddd; font-weight: bold; text-align: left; font-size: 10px; padding-left: 4px;'>Table Open</td>");
                sb.Append("<td style='border: 1px solid #ddd; text-align: left; font-size: 10px; padding-left: 4px;'><span id='TableOpen'> " + TableOpen + " </span></td>");
                sb.Append("</tr>");
                sb.Append("<tr>");
                sb.Append("<td style='border: 1px solid #ddd; font-weight: bold; text-align: left; font-size: 10px; padding-left: 4px;'>Crown Open</td>");
                sb.Append("<td style='border: 1px solid #ddd; text-align: left; font-size: 10px; padding-left: 4px;'><span id='CrownOpen'> " + COP + " </span></td>");
                sb.Append("</tr>");
                sb.Append("<tr>");
                sb.Append("<td style='border: 1px solid #ddd; font-weight: bold; text-align: left; font-size: 10px; padding-left: 4px;'>Pavillion Open</td>");
                sb.Append("<td style='border: 1px solid #ddd; text-align: left; font-size: 10px; padding-left: 4px;'><span id='PavOpen'> " + POP + " </span></td>");
                sb.Append("</tr>");
                sb.Append("<tr><td style='border: 1px solid #ddd; font-weight: bold; text-align: left; font-size: 10px; padding-left: 4px;'>Eye Clean</td>");
                sb.Append("<td style='border: 1px solid #ddd; text-align: left; font-size: 10px; padding-left: 4px;'><span id='EyeClean'>" + EyeClean + " </span></td>");
                sb.Append("</tr>");
                sb.Append("<tr>");
                sb.Append("<td style='border: 1px solid #ddd; font-weight: bold; text-align: left; font-size: 10px; padding-left: 4px;'>");
                sb.Append("<span title='Heart &amp; Arrow'> H &amp; A</span></td>");
                sb.Append("<td style='border: 1px solid #ddd; text-align: left; font-size: 10px; padding-left: 4px;'><span id='HandA'>" + HA + " </span></td>");
                sb.Append("</tr>");
                sb.Append("<tr><td style='border: 1px solid #ddd; font-weight: bold; text-align: left; font-size: 10px; padding-left: 4px;'>Brilliancy</td>");
                sb.Append("<td style='border: 1px solid #ddd; text-align: left; font-size: 10px; padding-left: 4px;'><span id='Brilliancy'> " + BRILLIANCY + "  </span></td>");
                sb.Append("</tr><tr>");
                sb.Append("<td style='border: 1px solid #ddd; font-weight: bold; text-align: left; font-size: 10px; padding-left: 4px;'>Type2 Cert</td>");
                sb.Append("<td style='border: 1px solid #ddd; text-align: left; font-size: 10px; padding-left: 4px;'><span id='TypeCert'> " + Type2Cert + " </span></td>");
                sb.Append("</tr><tr>");
                sb.Append("<td style='border: 1px solid #ddd; font-weight: bold; text-align: left; font-size: 10px; padding-left: 4px;'>Laser Ins.</td>");
                sb.Append("<td style='border: 1px solid #ddd; text-align: left; font-size: 10px; padding-left: 4px;'><span id='LaserIns'> " + LASERINC + " </span></td>");
                sb.Append("</tr></tbody></table></td></tr>");
                #endregion
                #region DIMENSIONS
                sb.Append("<tr>");
                sb.Append("<th colspan='2' scope='col' style='color: #ffffff; font-size: 13px !important; font-family: Muli; padding: 4px 10px !important; position: relative; cursor: pointer; text-align: left; background-color: #383838; *border-radius: .25rem; *padding: 8px 10px; background-color: #383838 !important; border: 1px solid #ddd;'>DIMENSIONS</th>");
                sb.Append("</tr><tr>");
                sb.Append("<td style=''>");
                sb.Append("<table style='border-spacing: 0px; width: 100%;'>");
                sb.Append("<tbody>");
                sb.Append("<tr>");
                sb.Append("<td style='border: none; text-align: center; *padding-left: 30px;'>");
                // The placeholder gets a fixed 130-pixel height, while a real diagram keeps its
                // aspect ratio within 200 pixels of width.
                if (testing == "https://demo.certportal.example/Images/noImage.png")
                {
                    sb.Append("<img src='" + testing + "' id='DiagramImages' style='max-width: 200px;height: 130px;'>");
                }
                else
                {
                    sb.Append("<img src='" + testing + "' id='DiagramImages' style='max-width: 200px;'>");
                }
                sb.Append("</td>");
                sb.Append("</tr></tbody></table></td></tr>");
                #endregion
                #region PLOTTING
                sb.Append("<tr>");
                sb.Append("<th colspan='2' scope='col' style='color: #ffffff; font-size: 13px !important; font-family: Muli; padding: 4px 10px !important; position: relative; cursor: pointer; text-align: left; background-color: #383838; *border-radius: .25rem; *padding: 8px 10px; background-color: #383838 !important; border: 1px solid #ddd;'>PLOTTING</th>");
                sb.Append("</tr>");
                sb.Append("<tr>");
                sb.Append("<td style=''>");
                sb.Append("<table style='border-spacing: 0px; width: 100%;'><tbody>");
                sb.Append("<tr><td style='border: none; text-align: center; padding: 0px;'>");
                // No placeholder test here, so an empty PlottingNewImages (FM number present)
                // produces an img with an empty source.
                sb.Append("<img src='" + PlottingNewImages + "' id='plottingImage' style='max-width: 200px;'>");
                sb.Append("</td></tr>");
                sb.Append("</tbody></table></td></tr>");
                #endregion
                #region OTHER IMAGES
                sb.Append("<tr>");
                sb.Append("<th colspan='2' scope='col' style='color: #ffffff; font-size: 13px !important; font-family: Muli; padding: 4px 10px !important; position: relative; cursor: pointer; text-align: left; background-color: #383838; *border-radius: .25rem; * padding: 8px 10px; background-color: #383838 !important; border: 1px solid #ddd;'>OTHER IMAGES</th>");
                sb.Append("</tr><tr>");
                sb.Append("<td style=''>");
                // Other images: a two-by-two grid of heart and arrow above ideal scope and ASET
                // scope, followed by the legends, a note and the fluorescence picture.
                sb.Append("<table style='border-spacing: 0px;' id='tblOtherImg'><tbody><tr>");
                sb.Append("<td style='border: none; padding-left: 5px;'>");
                sb.Append("<table style='border-spacing: 0px;'><tbody><tr>");
                sb.Append("<td style='border: none; text-align: center;'>");
                sb.Append("<div style='text-align: center; font-family: Muli , Muli Bold; font-size: 13px;'><span> Heart </span></div>");
                // Real images get a 16-pixel rounded border capped at 94 pixels. The placeholder
                // is capped at 90 pixels with no border.
                if (HeartNewimages == "https://demo.certportal.example/Images/noImage.png")
                {
                    sb.Append("<img src='" + HeartNewimages + "' id='HeartImages' style=' max-width: 90px; max-height: 90px;border:none;'>");
                }
                else
                {
                    sb.Append("<img src='" + HeartNewimages + "' id='HeartImages' style='border-radius: 16px; max-width: 94px; max-height: 94px;border: 1px solid;'>");
                }
                sb.Append("</td>");
                sb.Append("<td style='border: none; text-align: center;'>");
                sb.Append("<div style='text-align: center; font-family: Muli , Muli Bold; font-size: 13px;'><span> Arrow </span></div>");
                if (ArrowNewimgaes == "https://demo.certportal.example/Images/noImage.png")
                {
                    sb.Append("<img src='" + ArrowNewimgaes + "' id='ArrowImages' style='max-width: 90px; max-height: 90px;border:none;'>");
                }
                else
                {
                    sb.Append("<img src='" + ArrowNewimgaes + "' id='ArrowImages' style='border-radius: 16px; max-width: 94px; max-height: 94px;border: 1px solid;'>");
                }
                sb.Append("</td>");
                sb.Append("</tr><tr>");
                sb.Append("<td style='border: none; text-align: center;'>");
                sb.Append("<div style='text-align: center; font-family: Muli , Muli Bold; font-size: 13px;'><span> Ideal Scope</span></div>");
                if (IdealScopes == "https://demo.certportal.example/Images/noImage.png")
                {
                    sb.Append("<img src='" + IdealScopes + "' id='IdealScopeImages' style='max-width: 90px; max-height: 90px;border: none;'>");
                }
                else
                {
                    sb.Append("<img src='" + IdealScopes + "' id='IdealScopeImages' style='border-radius: 16px; max-width: 94px; max-height: 94px;border: 1px solid;'>");
                }
                sb.Append("</td>");
                sb.Append("<td style='border: none; text-align: center;'>");
                sb.Append("<div style='text-align: center; font-family: Muli , Muli Bold; font-size: 13px;'><span> Aset Scope</span></div>");
                if (AssetScopeNewImage == "https://demo.certportal.example/Images/noImage.png")
                {
                    sb.Append("<img src='" + AssetScopeNewImage + "' id='AssetScopeImages' style='max-width: 90px; max-height: 90px;border: none;'>");
                }
                else
                {
                    sb.Append("<img src='" + AssetScopeNewImage + "' id='AssetScopeImages' style='border-radius: 16px; max-width: 94px; max-height: 94px;border: 1px solid;'>");
                }
                sb.Append("</td></tr>");
                // Fixed legend swatches: three for the ideal scope and four for the ASET scope,
                // written as named colours.
                sb.Append("<tr><td style='*width: 50%; width: 160px'>");
                sb.Append("<div style='float: left; font-size: 10px; margin-right: 3px;'>");
                sb.Append("<span style='width: 10px; height: 10px; display: block; float: left; margin: 3px 3px 0px 0px; background: red;'></span>Brightness");
                sb.Append("</div><div style='float: left; font-size: 10px; margin-right: 3px;'><span style='width: 10px; height: 10px; display: block; float: left; margin: 3px 3px 0px 0px; background: white; border: 1px solid black;'></span> Light Leakage</div>");
                sb.Append("<div style='float: left; font-size: 10px; margin-right: 3px;'><span style='width: 10px; height: 10px; display: block; float: left; margin: 3px 3px 0px 0px; background: grey;'></span> Contrast </div>");
                sb.Append("</td><td style='*width: 50%; width: 160px'>");
                sb.Append("<div style='float: left; font-size: 10px; margin-right: 3px;'><span style='width: 10px; height: 10px; display: block; float: left; margin: 3px 3px 0px 0px; background: maroon;'></span> Brightness </div>");
                sb.Append("<div style='float: left; font-size: 10px; margin-right: 3px;'><span style='width: 10px; height: 10px; display: block; float: left; margin: 3px 3px 0px 0px; background: green;'></span> Less Bright</div>");
                sb.Append("<div style='float: left; font-size: 10px; margin-right: 7px;'><span style='width: 10px; height: 10px; display: block; float: left; margin: 3px 3px 0px 0px; background: blue;'></span> Contrast </div>");
                sb.Append("<div style='float: left; font-size: 10px; margin-right: 3px;'><span style='width: 10px; height: 10px; display: block; float: left; margin: 3px 3px 0px 5px; background: lightgray;'></span> Light Leakage</div>");
                sb.Append("</td></tr>");
                sb.Append("<tr><td colspan='2'>");
                sb.Append("<p style='font-family: Muli , Muli Bold; font-size: 12px; margin: 4px 0px;'>");
                sb.Append("IDEAL scope and ASET Scope are simple tools used to evaluate the light performance of a diamond.");
                sb.Append(" A diamond that reflects a lot of light back to viewer will be full of brilliance, fire and scintillation.</p>");
                sb.Append(" </td></tr>");
                sb.Append("<tr><td style='text-align: center;' colspan='2'>");
                sb.Append("<div style='text-align: center; font-family: Muli , Muli Bold; font-size: 12px;'><span> Fluorescence </span></div>");
                // The fluorescence picture is capped at 115 pixels with rounded corners when
                // found, and at 108 pixels when it is the placeholder.
                if (FlsNewImages == "https://demo.certportal.example/Images/noImage.png")
                {
                    sb.Append("<img src='" + FlsNewImages + "' id='FlsImage' style='max-height: 108px; max-width: 108px;'>");
                }
                else
                {
                    sb.Append("<img src='" + FlsNewImages + "' id='FlsImage' style='max-height: 115px; max-width: 115px;border-radius: 10px;'>");
                }
                sb.Append("</td></tr></tbody></table></td></tr></tbody>");
                // Closes the nested tables and the left column's cell.
                sb.Append("</table></td></tr></tbody></table></td>");
                #endregion
                #region MINING PROCESS
                // The middle column is 316 pixels wide. It lists eight process steps, each with a
                // 90-pixel icon on the left and its text indented by 100 pixels.
                sb.Append("<td style='vertical-align: top;'>");
                sb.Append("<table id='tbl2' style='width: 316px;'><tbody><tr>");
                sb.Append("<td style='border: none;padding-bottom: 25px;' colspan='2' class='imgpaddingbott'>");
                sb.Append(" <div style='float: left; height: 120px;height: 115px !important;' class='imageheight'>");
                sb.Append(" <img style='width: 90px;float: left;' src='https://demo.certportal.example/Certificate/img/certiimages/MinningM.png'>");
                // A connector-line image is drawn behind the icon (z-index -1) and shifted down so
                // that it links to the next step. The last step, CERTIFYING, has no line.
                sb.Append(" <img src='https://demo.certportal.example/Certificate/Img/Line.png' style='position: relative;margin-left: -50px;height: 110px;margin-top: 75px;z-index: -1;'>");
                sb.Append(" </div>");
                sb.Append("<div style='margin-left: 100px;'>");
                sb.Append("<div style='font-family: Muli, Muli Bold; font-size: 18px; font-weight: 500; line-height: 1.1; color: inherit; display: contents;'>MINING</div>");
                sb.Append("<div><div style='font-family: Muli , Muli Bold; font-size: 13px;'> Country of Origin : ");
                // The title carries the raw ORIGIN text, while the visible text uses
                // CounteryOfOrigin with its "--" fallback.
                sb.Append("<span style='margin-left: 0px;' id='CountryOfOrigin' title='" + Convert.ToString(dt.Rows[0]["ORIGIN"]) + "'>" + CounteryOfOrigin + "</span></div></div>");
                sb.Append("<div><div style='font-family: Muli , Muli Bold; font-size: 13px;'> Mine of Origin : <span id='RoughMine'> " + RoughMine + " </span></div></div>");
                // Weight values are printed followed by "ct".
                sb.Append("<div><div style='font-family: Muli , Muli Bold; font-size: 13px; margin-top: 2px;'>WEIGHT : <span id='RoughWeight'> " + RoughWeight + " </span> ct </div></div>");
                sb.Append("<div><div style='font-family: Muli , Muli Bold; font-size: 13px; margin-top: 0px;'><span style='top: -8px;position: relative;font-family: Muli , Muli Bold; font-size: 13px;'>Authentication:</span> <span runat='server' style='margin-left: 20px;margin-top: -3px;' id='AlrosaImg'><img style='width: 50px;' src='https://demo.certportal.example/Certificate/alrosa.png' /></span></div></div>");
                sb.Append("<div><div style='font-family: Muli , Muli Bold; font-size: 13px; margin-top: -4px;'><span style='margin-left: 0px; font-family: Muli , Muli Bold; font-size: 13px;'>Packet #</span>   <a href='http://passport.alrosa.ru/5p4vgd6q.html'><span runat='server' id='PacketAlr'>148016940</span> </a></div></div>");
                sb.Append("</div></td></tr>");
                #endregion
                #region MANUFACTURING
                sb.Append("<tr><td style='padding-bottom: 25px;' class='imgpaddingbott' colspan='2'>");
                sb.Append("<div style='float: left; height: 120px;height: 115px !important;' class='imageheight'>");
                sb.Append("<img style='width: 90px;float: left;' src='https://demo.certportal.example/Certificate/img/certiimages/ManufactoryingM.png'>");
                sb.Append("<img src='https://demo.certportal.example/Certificate/Img/Line.png' style='position: relative;margin-left: -50px;height: 110px;margin-top: 75px;z-index: -1;'>");
                sb.Append("</div><div style='margin-left: 100px;position: relative;top: 6px;'>");
                sb.Append("<div style='font-family: Muli, Muli Bold; font-size: 18px; font-weight: 500; line-height: 1.1; color: inherit; display: contents;'>MANUFACTURING</div>");
                sb.Append("<div style='text-align: justify;position: relative;top: 6px;'>");
                // The location line is emitted with display:none, so ManufactoryingUnit is present
                // in the HTML but does not appear in the PDF.
                sb.Append("<div style='display: none; font-family: Muli , Muli Bold; font-size: 13px;'>Location : <span id='manufacturingUnit'> " + ManufactoryingUnit + " </span></div></div>");//Location
                sb.Append("<div style='position: relative;top: 2px;'>");
                // MfgWGT, AssoringWGT and MinningWGT all hold ROUGH_WGT, so these three steps and
                // the mining step show the same weight.
                sb.Append("<div style='font-family: Muli , Muli Bold; font-size: 13px; margin-top: 2px;'>WEIGHT : <span id='MFGWGT'> " + MfgWGT + " </span> ct </div>");//MFGWGT
                sb.Append("</div></div></td>");
                sb.Append("</tr>");
                #endregion
                #region ASSORTING
                sb.Append("<tr><td style='padding-bottom: 25px;' colspan='2' class='imgpaddingbott'>");
                sb.Append("<div style='float: left; height: 120px;height: 115px !important;' class='imageheight'>");
                sb.Append("<img style='width: 90px;float: left;' src='https://demo.certportal.example/Certificate/img/certiimages/AssortingA.png'>");
                sb.Append("<img src='https://demo.certportal.example/Certificate/Img/Line.png' style='position: relative;margin-left: -50px;height: 110px;margin-top: 75px;z-index: -1;'>");
                sb.Append("</div><div style='margin-left: 100px;'>");
                sb.Append("<div style='font-family: Muli, Muli Bold; font-size: 18px; font-weight: 500; line-height: 1.1; color: inherit; display: contents;'>ASSORTING</div>");
                sb.Append("<div style='text-align: justify;'>");
                sb.Append("<div style='font-family: Muli , Muli Bold; font-size: 13px;'>Analysis and scanning by Rough Assortment Specialist</div>");
                sb.Append("</div><div style=''>");
                sb.Append("<div style='font-family: Muli , Muli Bold; font-size: 13px; margin-top: 2px;'>WEIGHT : <span id='AssortingWgt'> " + AssoringWGT + " </span> ct </div>");//AssortingWgt
                sb.Append("</div></div></td>");
                sb.Append("</tr>");
                #endregion
                #region MAPPING
                sb.Append("<tr><td style='padding-bottom: 25px;' colspan='2' class='imgpaddingbott'>");
                sb.Append("<div style='float: left; height: 120px;height: 115px !important;' class='imageheight'>");
                sb.Append("<img style='width: 90px;float: left;' src='https://demo.certportal.example/Certificate/img/certiimages/MappingM.png'>");
                sb.Append("<img src='https://demo.certportal.example/Certificate/Img/Line.png' style='position: relative;margin-left: -50px;height: 110px;margin-top: 75px;z-index: -1;'>");
                sb.Append("</div><div style='margin-left: 100px;'>");
                sb.Append("<div style='font-family: Muli, Muli Bold; font-size: 18px; font-weight: 500; line-height: 1.1; color: inherit; display: contents;'>MAPPING</div>");
                sb.Append("<div style='text-align: justify;'>");
                sb.Append("<div style='font-family: Muli , Muli Bold; font-size: 13px;'>Shape &amp; Size is mapped with Advanced Technology by planning Technician</div>");
                sb.Append("</div><div style=''>");
                sb.Append("<div style='font-family: Muli , Muli Bold; font-size: 13px; margin-top: 2px;'>WEIGHT : <span id='Minningwgt'>" + MinningWGT + " </span> ct </div>");//Minningwgt
                sb.Append("</div></div></td>");
                sb.Append("</tr>");
                #endregion
                #region LaserCutting
                sb.Append("<tr><td style='padding-bottom: 25px;' colspan='2' class='imgpaddingbott'>");
                sb.Append("<div style='float: left; height: 120px;height: 115px !important;' class='imageheight'>");
                sb.Append("<img style='width: 90px;float: left;' src='https://demo.certportal.example/Certificate/img/certiimages/LaserCuttionL.png'>");
                sb.Append("<img src='https://demo.certportal.example/Certificate/Img/Line.png' style='position: relative;margin-left: -50px;height: 110px;margin-top: 75px;z-index: -1;'>");
                sb.Append("</div><div style='margin-left: 100px;'>");
                sb.Append("<div style='font-family: Muli, Muli Bold; font-size: 18px; font-weight: 500; line-height: 1.1; color: inherit; display: contents;'>LASER CUTTING</div>");
                sb.Append("<div style='text-align: justify;'>");
                sb.Append("<div style='font-family: Muli , Muli Bold; font-size: 13px;'>Splitting by Laser Cutting Technician</div>");
                sb.Append("</div><div>");
                // nowrap keeps the long label and its value on one line within the narrow column.
                sb.Append("<div style='font-family: Muli , Muli Bold; font-size: 13px; margin-top: 2px; white-space: nowrap;'> WEIGHT AFTER SPLITTING: <span id='WGTafterSplitting'> " + LaserWGT + " </span> ct </div>");//WGTafterSplitting
                sb.Append("</div></div></td>");
                sb.Append("</tr>");
                #endregion
                #region LaserConing
                sb.Append("<tr><td style='padding-bottom: 25px;' colspan='2' class='imgpaddingbott'>");
                sb.Append("<div style='float: left; height: 120px;height: 115px !important;' class='imageheight'>");
                sb.Append("<img style='width: 90px;float: left;' src='https://demo.certportal.example/Certificate/img/certiimages/LaserCuttionL.png'>");
                sb.Append("<img src='https://demo.certportal.example/Certificate/Img/Line.png' style='position: relative;margin-left: -50px;height: 110px;margin-top: 75px;z-index: -1;'>");
                sb.Append("</div><div style='margin-left: 100px;'>");
                sb.Append("<div style='font-family: Muli, Muli Bold; font-size: 18px; font-weight: 500; line-height: 1.1; color: inherit; display: contents;'>LASER CONNING</div>");
                sb.Append("<div style='text-align: justify;'>");
                sb.Append("<div style='font-family: Muli , Muli Bold; font-size: 13px;'>Conning by Laser Cutting Technician</div>");
                sb.Append("</div><div>");
                // CONING_WGT, shown with the same nowrap rule.
                sb.Append("<div style='font-family: Muli , Muli Bold; font-size: 13px; white-space: nowrap;'>WEIGHT AFTER CONNING: <span id='WGTafterConning'> " + ConingWGT + " </span> ct </div>");
                sb.Append("</div></div></td>");
                sb.Append("</tr>");
                #endregion
                #region POLISHING
                sb.Append("<tr>");
                sb.Append("<td style='padding-bottom: 25px;' colspan='2' class='imgpaddingbott'>");
                sb.Append("<div style='float: left; height: 118px;height: 115px !important;' class='imageheight'>");
                sb.Append("<img style='width: 90px;float: left;' src='https://demo.certportal.example/Certificate/img/certiimages/PolishingP.png'>");
                sb.Append("<img src='https://demo.certportal.example/Certificate/Img/Line.png' style='position: relative;margin-left: -50px;height: 110px;margin-top: 75px;z-index: -1;'>");
                sb.Append("</div><div style='margin-left: 100px;'>");
                sb.Append("<div style='font-family: Muli, Muli Bold; font-size: 18px; font-weight: 500; line-height: 1.1; color: inherit; display: contents;'>POLISHING</div>");
                sb.Append("<div style='text-align: justify;'>");
                sb.Append("<div style='font-family: Muli , Muli Bold; font-size: 13px;'>The Rough diamond is faceted by a Skilled Polishing Artisan</div>");
                sb.Append("</div><div>");
                // The manufacturing line built from the MFG_ columns.
                sb.Append("<div style='font-family: Muli , Muli Bold; font-size: 13px; margin-top: 2px;'><span id='StoneDetail'> " + PoliccingDetails + "</span></div>");
                sb.Append("</div></div></td>");
                sb.Append("</tr>");
                #endregion
                #region GRADING
                sb.Append("<tr><td style='padding-bottom: 25px;' colspan='2' class='imgpaddingbott'><div style='float: left; height: 118px;height: 115px !important;' class='imageheight'>");
                sb.Append("<img style='width: 90px;float: left;' src='https://demo.certportal.example/Certificate/img/certiimages/GraddingG.png'>");
                sb.Append("<img src='https://demo.certportal.example/Certificate/Img/Line.png' style='position: relative;margin-left: -50px;height: 110px;margin-top: 75px;z-index: -1;'>");
                sb.Append("</div><div style='margin-left: 100px;'>");
                sb.Append("<div style='font-family: Muli, Muli Bold; font-size: 18px; font-weight: 500; line-height: 1.1; color: inherit; display: contents;'>GRADING</div>");
                sb.Append("<div style='text-align: justify;'>");
                sb.Append("<div style='font-family: Muli , Muli Bold; font-size: 13px;'>Multiple Parameters beyond the 4C's  are accessed to grade the diamond by an experienced Grading Specialist</div>");
                sb.Append("</div><div style=''>");
                // The QC line built from the QC_ columns.
                sb.Append("<div style='font-family: Muli , Muli Bold; font-size: 13px;'><span id='GradingDetail'> " + GradingDetails + "</span></div>");
                sb.Append("</div></div></td>");
                sb.Append("</tr>");
                #endregion
                #region CERTIFYING
                // The final step. It has no bottom padding and no connector line because nothing
                // follows it.
                sb.Append("<tr><td colspan='2' class=''><div style='float: left; height: 118px;height: 115px !important;' class='imageheight'>");
                sb.Append("<img style='width: 90px;float: left;' src='https://demo.certportal.example/Certificate/img/certiimages/CertifiyC.png'>");
                sb.Append("</div><div class=''></div><div style='margin-left: 100px;'>");
                sb.Append("<div style='font-family: Muli, Muli Bold; font-size: 18px; font-weight: 500; line-height: 1.1; color: inherit; display: contents;'>CERTIFYING</div>");
                sb.Append("<div style='text-align: justify;'>");
                sb.Append("<div style='font-family: Muli , Muli Bold; font-size: 13px;'>Laboratory certification by GIA provides an impartial judgement of the quality and characteristics of the diamond.</div>");
                sb.Append("</div><div style=''>");
                // The graded line built from CTS, COLOR, PURITY and the other plain columns.
                sb.Append("<div style='font-family: Muli , Muli Bold; font-size: 13px;'><span id='Certifiydetail'> " + CertifiyDetails + "</span></div>");
                sb.Append("</div></div></td>");
                sb.Append("</tr></tbody></table>");
                #endregion
                sb.Append(" </td><td style='vertical-align: top;'>");
                #region Images
                // The right column is 312 pixels wide with fixed 141-pixel rows (147 for the
                // grading picture), stacking the maps and stage pictures.
                sb.Append("<table id='tbl3' style='border-spacing: 0px; width: 312px; margin-bottom: 0px; background-color: transparent; border-collapse: collapse;'>");
                sb.Append("<tbody><tr style='height: 141px;'><td style='border: none;vertical-align: top;'>");
                // The country and mine pictures chosen by the ORIGIN and MINES table above.
                sb.Append("<img style='max-width: 142px; position: relative; left: -15px;' src='" + CountryOriginsMaps + "'>");
                sb.Append("</td><td style='border: none;vertical-align: top;'>");
                sb.Append("<img style='max-width: 148px; position: relative; left: -32px;' src='" + RoughMinesMaps + "'>");
                sb.Append("</td></tr>");
                sb.Append("<tr style='height: 141px;'><td style='border: none;vertical-align: top;'>");
                sb.Append("<img style='max-width: 79px; position: relative; margin-left: 31px;' src='https://demo.certportal.example/Certificate/img/GujaratMapHighLight.png'>");
                sb.Append("</td><td style='border: none;vertical-align: top;'>");
                sb.Append("<img style='max-width: 139px; position: relative;left: -28px;' src='https://demo.certportal.example/Certificate/img/MFEQUL.png'>");
                sb.Append("</td></tr>");
                sb.Append("<tr style='height: 141px;'><td style='border: none; text-align: center;vertical-align: top;'>");
                sb.Append("  <span style='text-align: center; font-size: 12px; position: relative;margin-left: -8px;'> ROUGH IMAGE</span><br>");
                // The rough image uses the same exact placeholder comparison: a square-cornered
                // 106-pixel placeholder, or a rounded copy capped at 112 pixels.
                if (RoughNewImages == "https://demo.certportal.example/Images/noImage.png")
                {
                    sb.Append("<img src='" + RoughNewImages + "' id='RoughImage' style='border-radius: 0px; max-width: 106px;margin-left: -3px; position: relative;'>");

                }
                else
                {
                    sb.Append("<img src='" + RoughNewImages + "' id='RoughImage' style='border-radius: 10px; max-width: 112px;margin-left: -3px; position: relative;'>");
                }
                sb.Append("</td> <td style='border: none; text-align: center;vertical-align: top;'>");
                sb.Append("<span style='text-align: center; font-size: 12px; position: relative;margin-left: -49px;top: 55px;'> ROUGH VIDEO</span><br>");
                sb.Append("</td></tr>");
                sb.Append("<tr style='height: 141px;'><td style='border: none; text-align: center; position: relative;vertical-align: top;'>");
                sb.Append("<span style='text-align: center;position: relative;margin-left: -7px; font-size: 12px;'> SARINE </span>");
                // The plan image is capped at 107 pixels as the placeholder or at 114 pixels with
                // rounded corners.
                if (SarineNewImages == "https://demo.certportal.example/Images/noImage.png")
                {
                    sb.Append("<br><img src='" + SarineNewImages + "' id='SarinImage' style='border-radius: 0px;max-width: 107px; max-height: 107px;position: relative;margin-left: -9px;'>");
                }
                else
                {
                    sb.Append("<br><img src='" + SarineNewImages + "' id='SarinImage' style='border-radius: 10px;max-width: 114px; max-height: 114px;position: relative;margin-left: -9px;'>");
                }
                sb.Append("</td><td style='border: none; text-align: center; position: relative;vertical-align: top;'>");
                sb.Append("</td></tr>");
                sb.Append("<tr style='height: 141px;'><td style='border: none; text-align: center;vertical-align: top;'>");
                // Laser-cutting picture, in the same placeholder-or-rounded pattern.
                if (LaserCuttingNewImage == "https://demo.certportal.example/Images/noImage.png")
                {
                    sb.Append("<img src='" + LaserCuttingNewImage + "' id='LaserCuttinImage' style='margin-top: 12px; max-width: 107px; border-radius: 0px;position: relative;margin-left: -3px;'>");
                }
                else
                {
                    sb.Append("<img src='" + LaserCuttingNewImage + "' id='LaserCuttinImage' style='margin-top: 12px; max-width: 114px; border-radius: 10px;position: relative;margin-left: -3px;'>");
                }
                sb.Append("</td><td style='border: none; text-align: center; position: relative;vertical-align: top;'>");
                sb.Append("</td></tr>");
                sb.Append("<tr style='height: 141px;'><td style='border: none; text-align: center;vertical-align: top;'>");
                // Coning picture, in the same pattern with caps of 105 and 110 pixels.
                if (ConingNewImage == "https://demo.certportal.example/Images/noImage.png")
                {
                    sb.Append("<img style='margin-top: 12px; max-width: 105px; border-radius: 0px; position: relative;margin-left: -5px;' id='ConingImage' src='" + ConingNewImage + "'>");
                }
                else
                {
                    sb.Append("<img style='margin-top: 12px; max-width: 110px; border-radius: 10px; position: relative;margin-left: -5px;' id='ConingImage' src='" + ConingNewImage + "'>");
                }
                sb.Append("</td><td style='border: none; text-align: center; position: relative;vertical-align: top;'>");
                sb.Append("</td></tr>");
                sb.Append("<tr style='height: 141px;'><td style='border: none; text-align: center;vertical-align: top;'>");
                sb.Append("<div style='position: relative;margin-left: -10px; font-size: 12px;'> IMAGE </div><br>");
                // The real image is pulled up by 20 pixels under its label, capped at 110 pixels
                // as the placeholder or at 120 pixels with a 16-pixel radius.
                if (RealNewImages == "https://demo.certportal.example/Images/noImage.png")
                {
                    sb.Append("<img src='" + RealNewImages + "' id='RealRoughImage' style='margin-top: -20px;max-width: 110px;margin-left: -3px; position: relative; border-radius: 0px;'>");
                }
                else
                {
                    sb.Append("<img src='" + RealNewImages + "' id='RealRoughImage' style='margin-top: -20px;max-width: 120px;margin-left: -3px; position: relative; border-radius: 16px;'>");
                }
                sb.Append("</td><td style='border: none; text-align: center;vertical-align: top;'>");
                sb.Append("<span style='position: relative;margin-left: -55px; font-size: 12px;top: 55px;'> VIDEO </span><br>");
                sb.Append("</td></tr>");
                sb.Append("<tr style='height: 147px;'><td style='border: none; text-align: center;vertical-align: top;'>");
                sb.Append("<img style='max-width: 156px; position: relative; left: 11px;border-radius: 30px;margin-top:15px;' src='https://demo.certportal.example/Certificate/img/GRADDINGTR.png'>");
                sb.Append("</td><td style='border: none; text-align: center;vertical-align: top;'>");
                sb.Append("</td></tr>");
                sb.Append("<tr style='height: 141px;'><td style='border: none; text-align: center;vertical-align: top;'> ");
                sb.Append("<img src='https://demo.certportal.example/Certificate/img/Certificate.png' id='certificateSrc' urllink='" + filename + "' style='margin-top:15px;max-width: 133px; position: relative; left: 5px;'>");

                sb.Append("</td></tr>");
                sb.Append("</tbody></table></td></tr></tbody></table>");
                #endregion
                // Closing note below the three columns, still inside the 940-pixel container.
                sb.Append("<div class='rowssssss'  style='padding-top: 15px;'><div class='col-md-12' style='font-family: Muli , Muli Bold; font-size: 13px;'><div>");
                sb.Append("Each stage is recorded with a timestamp and stored with documents, photographs and/ or videos on a secure cloud based server which can be accessed as required.");
                sb.Append("</div></div></div>");
                sb.Append("</div></body></html>");
                // Equal 4-unit margins on every side for the advance layout.
                objHtmlToPdf.Document.Margins = new HiQPdf.PdfMargins(4.0f, 4.0f, 4.0f, 4.0f);
                pdfBuffer = objHtmlToPdf.ConvertHtmlToMemory(sb.ToString(), "");
                filename = "AdvanceCertificate_" + PacketNo + ".pdf";
                #endregion
            }
            // Runs after both branches, so either layout lands in ~/Certificate under the name set
            // above, replacing any file with that name. pdfBuffer is assigned in both branches
            // before this point.
            System.IO.File.WriteAllBytes(HttpContext.Current.Server.MapPath("~/Certificate") + "\\" + filename, pdfBuffer);
            
            // Returns only the bare file name. Callers rebuild the path under ~/Certificate.
            return filename;
        }
        catch (Exception ex)
        {
            // Any exception ends here as "FAIL" and its details are dropped. Resized images
            // written before the failure stay in ResizedImage until a later download clears the
            // folder.
            return "FAIL";
        }        
        finally
        {
            // Released in finally, so a failed render cannot leave the lock held.
            System.Threading.Monitor.Exit(AdvanceCertiNew.ResizedImageLock);
        }
    }        
    /// <summary>
    /// Downloads the image at sourcePath over HTTP, draws it onto a bitmap scaled by scaleFactor
    /// with bicubic interpolation, and saves it at the virtual targetPath in the source's own
    /// format. A failed download, an unreadable image or a side that truncates to 0 pixels throws,
    /// and inside TraceabilityCerti that turns the whole PDF into FAIL. Callers hold
    /// ResizedImageLock while it writes.
    /// </summary>
    private static void ReduceImageSize(double scaleFactor, string sourcePath, string targetPath)
    {
        WebClient wc = new WebClient();
        // A plain WebClient GET with no credentials, so sourcePath must be readable anonymously.
        byte[] bytes = wc.DownloadData(sourcePath);
        MemoryStream ms = new MemoryStream(bytes, 0, bytes.Length);
        ms.Write(bytes, 0, bytes.Length);
        // Write leaves the position at the end of the stream, so it is reset to 0 for
        // Image.FromStream to read from the start. The stream stays open while the image is in
        // use.
        ms.Position = 0;
        using (var image = System.Drawing.Image.FromStream(ms))
        {
            // The cast truncates: with 0.5, a 1001 by 750 image becomes (int)500.5 = 500 by 375. A
            // 1-pixel side becomes 0, and the Bitmap constructor then throws.
            var newWidth = (int)(image.Width * scaleFactor);
            var newHeight = (int)(image.Height * scaleFactor);

            Bitmap bmp = new Bitmap(newWidth, newHeight);

            Graphics g = Graphics.FromImage(bmp);
            // High-quality compositing, smoothing and bicubic interpolation keep the halved copy
            // readable in the PDF, at extra CPU cost per image.
            g.CompositingQuality = CompositingQuality.HighQuality;
            g.SmoothingMode = SmoothingMode.HighQuality;
            g.InterpolationMode = InterpolationMode.HighQualityBicubic;
            // The destination rectangle equals the new bitmap, so the whole source is drawn scaled
            // to fill it.
            Rectangle rec = new Rectangle(0, 0, newWidth, newHeight);
            g.DrawImage(image, rec);

            // RawFormat keeps the source encoding, so a PNG stays PNG and a GIF stays GIF,
            // matching the extension the caller put in targetPath. An existing file at that path
            // is replaced.
            bmp.Save(HttpContext.Current.Server.MapPath(targetPath), image.RawFormat);
        }
    }
}
