/*
 * Renders a detail page for one stone named by the pid query string. On the first request,
 * Page_Load checks that pid, i and t are all present, calls myFunction to fill the page and then
 * writes a usage log entry; if any is missing it hides the detail table. myFunction reads the
 * stone's STOCK row, fills the grading cells, and probes Amazon S3 for a certificate PDF and for
 * viewer folders or still images under a current bucket and an older one. The first location found
 * in a fixed order becomes the src of the certificate or media iframe, with placeholder images
 * when nothing is found. The i parameter picks an interactive viewer (V) or a still image (T), and
 * t picks the B or C set of folders.
 */
using System;
using System.Net.Mail;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using MainWebsite;
using Amazon.S3;
using Amazon.Runtime;
using Amazon.S3.IO;


public partial class Diamondfullview : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    /// <summary>
    /// Client for the current bucket; it is created in myFunction, so it is null before that call.
    /// </summary>
    AmazonS3Client S3Client;
    /// <summary>
    /// Client for the older bucket, which is checked only after the current-bucket locations in the
    /// same chain are not found.
    /// </summary>
    AmazonS3Client S3Client_OLD;
    /// <summary>
    /// Data access object used for the stock query in myFunction and for DnaLink in Page_Load.
    /// </summary>
    PribevioSqlDB objDB = new PribevioSqlDB();
    string strQue = string.Empty;
    string strQue1 = string.Empty;
    string GetShape = string.Empty;
    string DownLink = string.Empty;

    /// <summary>
    /// Frame whose src is set to a 360 viewer page, a still image or a placeholder, depending on i
    /// and t.
    /// </summary>
    protected HtmlIframe videoimage;
    protected HtmlGenericControl lblReportNo;
    protected HtmlTableCell thRatio;
    protected HtmlTableCell thDna;
    protected HtmlTableCell lblLab;
    protected HtmlTableCell lblShape;
    protected HtmlTableCell lblCarat;
    protected HtmlTableCell lblClarity;
    protected HtmlTableCell lblColor;
    protected HtmlTableCell lblCut;
    protected HtmlTableCell lblPolish;
    protected HtmlTableCell lblSymm;
    protected HtmlTableCell lblFls;
    protected HtmlTableCell lblDepthPer;
    protected HtmlTableCell lblTablePer;
    protected HtmlTableCell TblLWD;
    protected HtmlTableCell TdlRatio;
    protected HtmlTableCell lblDNA;
    protected HtmlTable infoTable;
    protected HtmlIframe CertiImage;
    /// <summary>
    /// Hidden field that tells client-side script which viewer kind was chosen: html, BV, BV1, CV,
    /// or empty when the placeholder is shown. The T branch leaves it unchanged.
    /// </summary>
    protected HtmlInputHidden hdnTypeExtension;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs only on the first request; on postback the controls keep their view state, and
        // neither the query nor the log entry is repeated.
        if (!IsPostBack)
        {
            DownLink = objDB.DnaLink();
            // All three parameters are required, because myFunction calls ToString on i and t,
            // which would throw on null.
            if (Request.QueryString["pid"] != null && Request.QueryString["i"] != null && Request.QueryString["t"] != null)
            {
                myFunction();
                MainWebsite.Entity.UserLogInfo objLogInfo = new MainWebsite.Entity.UserLogInfo();
                // An anonymous visitor is logged under user id 15; a session value that is not
                // numeric makes Convert.ToInt64 throw.
                objLogInfo.USER_ID = ((System.Web.HttpContext.Current.Session["USER_ID"] == null) ? 15 : Convert.ToInt64(System.Web.HttpContext.Current.Session["USER_ID"]));
                objLogInfo.IS_MAIL = false;
                // Inside this branch pid is known to be non-null, so the detail always reads '
                // View DNA For Stone : ' followed by the packet number.
                string LOG_DETAIL = (Request.QueryString["pid"] != null ? " View DNA For Stone : " + Request.QueryString["pid"] : "View DNA For Stone");
                objLogInfo.LOG_DETAIL = LOG_DETAIL;
                objLogInfo.REPORT_NO = Request.QueryString["pid"] != null ? Request.QueryString["pid"].ToString() : "";
                objLogInfo.ACTION_TYPE = "Diamond Full View";
                // The token falls back to "0" when the session has no LOG_ID.
                objLogInfo.TOKEN_NO =System.Web.HttpContext.Current.Session["LOG_ID"]!=null? System.Web.HttpContext.Current.Session["LOG_ID"].ToString():"0";
                objLogInfo.USER_LOG_INFO(objLogInfo);
            }
            else
            {
                // When a parameter is missing only the table is hidden; no database or S3 calls
                // are made.
                infoTable.Style.Add("display", "none");
            }
        }
    }

    protected void myFunction()
    {
        // Page_Load has already checked pid for null, so ToString cannot throw here.
        string PACKETNO = Convert.ToString(Request.QueryString["pid"].ToString());

        // A blank or whitespace pid skips everything, so the table keeps whatever display style
        // the markup gives it.
        if (PACKETNO.Trim() != "")
        {
            string accessKeyID = "YOUR_ACCESS_KEY_ID"; // put your AccessKeyID between "", if necessary.
            string secretAccessKeyID = "YOUR_SECRET_ACCESS_KEY"; // put your SecretAccessKeyID between "", if necessary.
            string bucketName = "diamondmedia";
            // Both clients read the same S3ServiceURL setting, so they use the same endpoint and
            // differ only in credentials.
            string serviceURL = System.Configuration.ConfigurationManager.AppSettings["S3ServiceURL"];
            string s3RequestUrl = "https://s3.amazonaws.com/diamondmedia/";

            var amazonConfig = new AmazonS3Config { ServiceURL = serviceURL };
            this.S3Client = new AmazonS3Client(accessKeyID, secretAccessKeyID, amazonConfig);

            string accessKeyID_OLD = "YOUR_OLD_ACCESS_KEY_ID"; // put your AccessKeyID between "", if necessary.
            string secretAccessKeyID_OLD = "YOUR_OLD_SECRET_ACCESS_KEY"; // put your SecretAccessKeyID between "", if necessary.
            string bucketName_Old = "rallerexgroup";
            string OLD_serviceURL = System.Configuration.ConfigurationManager.AppSettings["S3ServiceURL"];
            string s3RequestUrl_Old = "https://s3.ap-south-1.amazonaws.com/rallerexgroup/";
            var amazonConfig_OLD = new AmazonS3Config { ServiceURL = OLD_serviceURL };
            this.S3Client_OLD = new AmazonS3Client(accessKeyID_OLD, secretAccessKeyID_OLD, amazonConfig_OLD);

            DataTable dtSeach = new DataTable();
            // Fetches the whole stock row plus the shape name, the shape tooltip and the carat
            // rounded to two decimals. Single quotes in the packet number are doubled so it stays
            // inside the SQL string literal.
            strQue = "SELECT *,DBO.GET_CATEGORY('SHAPE',SHAPE) AS SHAPE1,DBO.GET_SHAPE_TOOLTIP('SHAPE',SHAPE) AS TOOLTIP,CONVERT(DECIMAL(8,2),CTS) AS CTS1,IMAGE_3D FROM STOCK WHERE PACKET_NO='" + PACKETNO.Replace("'", "''") + "' ";
            dtSeach = objDB.GetData(strQue);
            // The lookup above uses the full packet number, but the S3 paths use it without a
            // trailing A, N, H or R. For example, 'P1234A' is queried as is and probed as 'P1234'.
            // Only one character is removed.
            if (PACKETNO.EndsWith("A") || PACKETNO.EndsWith("N") || PACKETNO.EndsWith("H") || PACKETNO.EndsWith("R"))
            {
                PACKETNO = PACKETNO.Remove(PACKETNO.Length - 1);
            }

            string REPORT_NO = (dtSeach != null && dtSeach.Rows.Count > 0) ? Convert.ToString(dtSeach.Rows[0]["REPORT_NO"]) : "";

            // Exists is read below only for the branch that is taken, so most of these objects are
            // never checked on a given request.
            S3FileInfo InfoGif = new S3FileInfo(this.S3Client, bucketName + "/B2B/imaged/" + PACKETNO, "still.jpg");
            S3FileInfo InfoGif_B2B = new S3FileInfo(this.S3Client, bucketName + "/B2B/imaged/" + PACKETNO, "still.jpg");
            S3FileInfo InfoGif_B2C = new S3FileInfo(this.S3Client, bucketName + "/B2C/imaged/" + PACKETNO, "still.jpg");
            S3FileInfo infoRealIamages_OLDFTP_viewer4 = new S3FileInfo(this.S3Client, bucketName + "/viewer4/RealImages", PACKETNO + ".jpg");
            // Directory probes: Exists reports whether the packet's folder is present under the
            // given prefix.
            S3DirectoryInfo b2c = new S3DirectoryInfo(this.S3Client, bucketName, "B2C/imaged/" + PACKETNO);
            S3DirectoryInfo b2b = new S3DirectoryInfo(this.S3Client, bucketName, "B2B/imaged/" + PACKETNO);
            S3FileInfo InfoCertiPDF_NEW = new S3FileInfo(this.S3Client, bucketName + "/CERTPDF", REPORT_NO + ".pdf");

            // Four older viewer folders in the older bucket; the B chain uses viewer4, Viewer and
            // Viewer1, and the C chain uses viewer3.
            S3DirectoryInfo b2c_OLD = new S3DirectoryInfo(this.S3Client_OLD, "rallerexgroup", "Viewer/imaged/" + PACKETNO);
            S3DirectoryInfo b2c_OLD1 = new S3DirectoryInfo(this.S3Client_OLD, "rallerexgroup", "Viewer1/imaged/" + PACKETNO);
            S3DirectoryInfo b2c_OLD2 = new S3DirectoryInfo(this.S3Client_OLD, "rallerexgroup", "viewer3/imaged/" + PACKETNO);
            S3DirectoryInfo b2c_OLD3 = new S3DirectoryInfo(this.S3Client_OLD, "rallerexgroup", "viewer4/imaged/" + PACKETNO);

            S3FileInfo InfoCertiPDF_OLD = new S3FileInfo(this.S3Client_OLD, bucketName_Old + "/CertiImages", REPORT_NO + ".pdf");
            // Zoom parameters added to every 360 viewer URL; the current C viewer appends a second
            // sr value after them.
            string viewerZoom = "&sr=10&s=20";


            if ((dtSeach != null) && (dtSeach.Rows.Count > 0))
            {
                // Shows the table, which the markup or the else branches may otherwise hide.
                infoTable.Style.Add("display", "show");
                lblReportNo.InnerHtml = dtSeach.Rows[0]["REPORT_NO"].ToString();
                lblShape.InnerHtml = dtSeach.Rows[0]["SHAPE1"].ToString();
                lblCarat.InnerHtml = dtSeach.Rows[0]["CTS"].ToString();
                lblClarity.InnerHtml = dtSeach.Rows[0]["PURITY"].ToString();
                lblColor.InnerHtml = dtSeach.Rows[0]["COLOR"].ToString();
                lblCut.InnerHtml = dtSeach.Rows[0]["CUT"].ToString();
                lblPolish.InnerHtml = dtSeach.Rows[0]["POLISH"].ToString();
                lblSymm.InnerHtml = dtSeach.Rows[0]["SYMM"].ToString();
                lblFls.InnerHtml = dtSeach.Rows[0]["FLS"].ToString();
                TblLWD.InnerHtml = dtSeach.Rows[0]["LWD"].ToString();
                lblDepthPer.InnerHtml = dtSeach.Rows[0]["DEPTH_PER"].ToString();
                lblTablePer.InnerHtml = dtSeach.Rows[0]["TABLE_PER"].ToString();


                // The packet number is URL-encoded for the query string, and the whole link is
                // attribute-encoded before it goes into the anchor.
                string DNALink = "http://dna-viewer.example/DiamondView.aspx?pid=" + HttpUtility.UrlEncode(PACKETNO);
                lblDNA.InnerHtml = "<a target='_blank' href=\"" + HttpUtility.HtmlAttributeEncode(DNALink) + "\">DNA</a>";

                // Round stones (ROUND or BR, in any case) hide both the ratio header and its cell;
                // other shapes show AVG_DIA there.
                if ((dtSeach.Rows[0]["SHAPE1"].ToString().ToUpper() != "ROUND") && (dtSeach.Rows[0]["SHAPE1"].ToString().ToUpper() != "BR"))
                {
                    TdlRatio.InnerHtml = dtSeach.Rows[0]["AVG_DIA"].ToString();
                }
                else
                {
                    TdlRatio.Style.Add("display", "none");
                    thRatio.Style.Add("display", "none");
                    TdlRatio.InnerHtml = "";
                }
                // The certificate frame is hidden whichever source is chosen; only its src changes
                // below.
                CertiImage.Style.Add("display", "none");

                // The current bucket is tried before the older one. When either PDF exists, the
                // lab name is wrapped in a span with id TblCerti; otherwise it is plain text and
                // the frame points at '#'.
                if (InfoCertiPDF_NEW.Exists)
                {
                    lblLab.InnerHtml = "<span id='TblCerti'>" + dtSeach.Rows[0]["LAB"].ToString() + "</span>";
                    CertiImage.Attributes["src"] = s3RequestUrl + "CERTPDF/" + REPORT_NO + ".pdf#zoom=100&toolbar=0&navpanes=0&scrollbar=1";
                }
                else if (InfoCertiPDF_OLD.Exists)
                {
                    lblLab.InnerHtml = "<span id='TblCerti'>" + dtSeach.Rows[0]["LAB"].ToString() + "</span>";
                    CertiImage.Attributes["src"] = s3RequestUrl_Old + "CertiImages/" + REPORT_NO + ".pdf#zoom=100";
                }
                else
                {
                    lblLab.InnerHtml = dtSeach.Rows[0]["LAB"].ToString();
                    CertiImage.Attributes["src"] = "#";
                }

            }
            else
            {
                infoTable.Style.Add("display", "none");
            }

            bool isIframeContain = true;

            // Any value of i other than V or T leaves the frame src as the markup sets it.
            if (Request.QueryString["i"].ToString().ToUpper() == "V")
            {
                if (Request.QueryString["t"].ToString().ToUpper() == "B")
                {
                    // B viewer order: the current B2B folder, then the older viewer4, Viewer and
                    // Viewer1 folders, then the coming-soon image. For example, a packet found
                    // only in Viewer1 gets hdnTypeExtension 'BV1'.
                    if (b2b.Exists)
                    {
                        hdnTypeExtension.Value = "html";
                        videoimage.Attributes["src"] = s3RequestUrl + "B2B/Vision360.html?d=" + PACKETNO + viewerZoom;
                    }
                    else if (b2c_OLD3.Exists)
                        {
                        hdnTypeExtension.Value = "html";
                        videoimage.Attributes["src"] = s3RequestUrl_Old + "viewer4/Vision360.html?d=" + PACKETNO + viewerZoom;
                    }
                    else if (b2c_OLD.Exists)
                    {
                        hdnTypeExtension.Value = "BV";
                        videoimage.Attributes["src"] = s3RequestUrl_Old + "Viewer/Viewer.html?d=" + PACKETNO + viewerZoom;
                    }
                    else if (b2c_OLD1.Exists)
                    {
                        hdnTypeExtension.Value = "BV1";
                        videoimage.Attributes["src"] = s3RequestUrl_Old + "Viewer1/vision360.html?d=" + PACKETNO + viewerZoom;
                    }
                    else
                    {
                        hdnTypeExtension.Value = "";
                        videoimage.Attributes["src"] = "Images/comingsoon.jpg";
                    }
                }
                else if (Request.QueryString["t"].ToString().ToUpper() == "C")
                {
                    // C viewer order: the current B2C folder, then the older viewer3 folder; both
                    // set hdnTypeExtension to 'CV'.
                    if (b2c.Exists)
                    {
                        hdnTypeExtension.Value = "CV";
                        videoimage.Attributes["src"] = s3RequestUrl + "B2C/Vision360.html?d=" + PACKETNO + viewerZoom + "&sr=-40";
                    }
                    else if (b2c_OLD2.Exists)
                    {
                        hdnTypeExtension.Value = "CV";
                        videoimage.Attributes["src"] = s3RequestUrl_Old + "viewer3/Vision360.html?d=" + PACKETNO + viewerZoom;
                    }
                    else
                    {
                        hdnTypeExtension.Value = "";
                        videoimage.Attributes["src"] = "Images/comingsoon.jpg";
                    }
                }
                else
                {
                    hdnTypeExtension.Value = "";
                    videoimage.Attributes["src"] = "Images/comingsoon.jpg";
                }
            }
            else if (Request.QueryString["i"].ToString().ToUpper() == "T")
            {
                if (isIframeContain)
                {
                    if (Request.QueryString["t"].ToString().ToUpper() == "B")
                    {
                        // The first Exists check that holds decides the src; if none holds,
                        // noImage.jpg is used.
                        if (InfoGif_B2B.Exists)
                        {
                            videoimage.Attributes["src"] = s3RequestUrl + "B2B/imaged/" + PACKETNO + "/still.jpg";
                        }
                        else if (InfoGif.Exists)
                        {
                            videoimage.Attributes["src"] = s3RequestUrl_Old + "RealImages/" + PACKETNO + ".jpg";
                        }
                        else if (infoRealIamages_OLDFTP_viewer4.Exists)
                        {
                            videoimage.Attributes["src"] = s3RequestUrl_Old + "viewer4/RealImages/" + PACKETNO + ".jpg";
                        }
                        else
                        {
                            videoimage.Attributes["src"] = "Images/noImage.jpg";
                        }
                    }
                    else if (Request.QueryString["t"] == "C")
                    {
                        if (InfoGif_B2C.Exists)
                        {
                            videoimage.Attributes["src"] = s3RequestUrl + "B2C/imaged/" + PACKETNO + "/still.jpg";
                        }
                        else if (InfoGif_B2C.Exists)
                        {
                            videoimage.Attributes["src"] = s3RequestUrl_Old + "viewer3/RealImages/" + PACKETNO + ".jpg";
                        }
                        else
                        {
                            videoimage.Attributes["src"] = "Images/noImage.jpg";
                        }
                    }
                    else
                    {
                        // Any other value of t shows the no-image placeholder.
                        videoimage.Attributes["src"] = "Images/noImage.jpg";
                    }
                }
            }

        }
    }

}
