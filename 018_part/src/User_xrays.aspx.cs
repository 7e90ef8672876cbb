/*
 * Shows one stock record with its x-ray images and serves that record's x-ray point data as JSON.
 * On the first request with a pid query value, Page_Load stores pid in Session["PID"], and
 * myFunction fills the labels and points the two image tags at PNG files under the DownLink base.
 * The GetStockInventory page method builds a fresh page instance whose checkpathxml reads the pid
 * back from session. It checks S3 for the matching XML file, downloads it over HTTP, maps it
 * through the Pointsss and Pointss classes and returns JSON. The page must therefore be loaded in
 * the same session before the page method can find the right file.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.Services;
using MainWebsite;
using System.Net;
using System.Net.Mail;
using System.Web.Script.Serialization;
using System.Web.Script.Services;
using Amazon;
using Amazon.S3;
using Amazon.Runtime;
using Amazon.S3.Model;
using Amazon.S3.IO;
using System.Resources;
using System.Xml;
using System.Xml.Serialization;

public partial class User_xrays : System.Web.UI.Page
{
    private AmazonS3Client S3Client;
    PribevioSqlDB objDB = new PribevioSqlDB();
    string strQue = string.Empty, strQue1 = string.Empty, GetShape = string.Empty;
    string DownLink = string.Empty;
    System.Data.DataTable xrayXml = new System.Data.DataTable();
    System.Data.DataTable DT = new System.Data.DataTable();
    /// <summary>
    /// Filled by checkpathxml from the downloaded XML.
    /// </summary>
    Pointsss result = new Pointsss();
    protected void Page_Load(object sender, EventArgs e)
    {
        // Image sources are blanked on every request, postbacks included, so they point at files
        // only after myFunction sets them on a first load with pid.
        realid.Attributes["src"] = "";
        plottingid.Attributes["src"] = "";
        if (!IsPostBack)
        {
            DownLink = objDB.DnaLink();
            if (Request.QueryString["pid"] != null)
            {
                DownLink = objDB.DnaLink();
                // Kept in session because the GetStockInventory page method has no query string
                // and needs the same record's pid later.
                Session["PID"] = Convert.ToString(Request.QueryString["pid"]);
                myFunction();
            }
        }
    }



    /// <summary>
    /// Starts empty, and checkpathxml returns it unchanged when no XML file exists.
    /// </summary>
    string returnvalue = string.Empty;
    string pid = "";
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    [WebMethod(EnableSession = true)]
    public static string GetStockInventory()
    {
        // A static page method has no current page instance, so a new one does the work; its
        // result depends on Session["PID"] set by an earlier page load.
        User_xrays user_Stock = new User_xrays();
        string Result = user_Stock.checkpathxml();       
        return Result;
    }
    public string checkpathxml()
    {
        string accessKey = "YOUR_ACCESS_KEY";
        string secretKey = "YOUR_SECRET_KEY";
        string bucketName = "rallerexgroup";
        string ServiceURL = System.Configuration.ConfigurationManager.AppSettings["S3ServiceURL"];

        AmazonS3Config s3config = new AmazonS3Config();
        s3config.ServiceURL = ServiceURL;
        S3Client = new AmazonS3Client(accessKey, secretKey, s3config);
        DownLink = objDB.DnaLink();
        // If the session holds no PID, pid stays empty.
        if (Session["PID"] != null)
        {
            pid = Session["PID"].ToString();
        }

        // The existence check goes through the S3 client against the XML_XRAY folder, while the
        // content is then fetched over HTTP from the DownLink base.
        S3FileInfo XMLImage = new S3FileInfo(S3Client, bucketName + "/XML_XRAY", pid + ".xml");
        if (XMLImage.Exists)
        {
            string xmlpath = DownLink + "XML_XRAY/" + pid + ".xml";
            string strResult;
            WebClient webClient = new WebClient();
            strResult = webClient.DownloadString(xmlpath);
            // Expects a Points root with Point child elements carrying Name, Point and Type
            // attributes, as the Pointsss and Pointss mappings declare.
            var serializer = new System.Xml.Serialization.XmlSerializer(typeof(Pointsss));
            using (TextReader reader = new StringReader(strResult))
            {
                result = (Pointsss)serializer.Deserialize(reader);
            }

            // E.g. a file with two Point elements becomes {"Point":[{...},{...}]}, each entry with
            // keys Name, _Point and Type.
            returnvalue = new System.Web.Script.Serialization.JavaScriptSerializer().Serialize(result);

            return returnvalue;
            
        }
        else
        {
            // A missing file returns the empty string, not an error; download or parse failures
            // propagate to the caller because this method has no catch.
            return returnvalue;
        }
    }

    public DataTable ReturnXMlToDatatable(string ReportNo)
    {
        // Named Points and returned empty if reading fails.
        DataTable DT1 = new DataTable("Points");

        string URL = "https://s3.ap-south-1.amazonaws.com/rallerexgroup/XML_XRAY/" + ReportNo + ".xml";
        try
        {
            DataSet ds = new DataSet();

            // DTD processing is prohibited, so a document with a DOCTYPE throws and lands in the
            // catch.
            using (XmlReader xmlReader = XmlReader.Create(URL, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit }))
            {
                ds.ReadXml(xmlReader);
            }

            // ReadXml infers tables from element names, so Point elements become the Point table;
            // if the document has none, the indexer yields null.
            DT1 = ds.Tables["Point"];

            return DT1;
        }
        catch (Exception ex)
        {
            // Any failure returns the empty Points table created above.
            return DT1;
        }
    }

    protected void myFunction()
    {
        string accessKey = "YOUR_ACCESS_KEY";
        string secretKey = "YOUR_SECRET_KEY";
        string ServiceURL = System.Configuration.ConfigurationManager.AppSettings["S3ServiceURL"];


        AmazonS3Config s3config = new AmazonS3Config();
        s3config.ServiceURL = ServiceURL;

        S3Client = new AmazonS3Client(accessKey, secretKey, s3config);

        // The query value is used directly here, while the image paths below take pid from
        // session, which Page_Load has just set from this same value.
        string PacketNo = Convert.ToString(Request.QueryString["pid"].ToString());
        int count = 100;
        // This local hides the DT field, so the field stays empty after this method.
        System.Data.DataTable DT = new System.Data.DataTable();

        // Quotes are doubled in both places; the row matches by either packet number or report
        // number.
        strQue = "SELECT *,DBO.GET_CATEGORY('SHAPE',SHAPE) AS SHAPE1,DBO.GET_SHAPE_TOOLTIP('SHAPE',SHAPE) AS TOOLTIP,CONVERT(DECIMAL(8,2),CTS) AS CTS1,IMAGE_3D FROM STOCK WHERE (PACKET_NO='" + PacketNo.Replace("'", "''") + "' or report_no='" + PacketNo.Replace("'", "''") + "' )";
        DT = objDB.GetData(strQue);
        if (DT != null && DT.Rows.Count > 0)
        {
            
            if (Convert.ToString(DT.Rows[0]["KEY_TO_SYMBOLS"]) != "")
            {
                // Text over 100 characters is cut to its first 100 plus "....", and the full text
                // moves to the tooltip.
                lblkeyvalue.Text = Convert.ToString(DT.Rows[0]["KEY_TO_SYMBOLS"]).Length <= count ? Convert.ToString(DT.Rows[0]["KEY_TO_SYMBOLS"]) : Convert.ToString(DT.Rows[0]["KEY_TO_SYMBOLS"]).Substring(0, count) + "....";
                if (Convert.ToString(DT.Rows[0]["KEY_TO_SYMBOLS"]).Length > count)
                {
                    lblkeyvalue.ToolTip = Convert.ToString(DT.Rows[0]["KEY_TO_SYMBOLS"]);
                }
            }
            else
            {
                lblkeyvalue.Text = "--";
            }
            if (Session["PID"] != null)
            {
                pid = Session["PID"].ToString();
            }
                // The real and plotting x-ray images are PNGs named by pid under their own folders
                // at the DownLink base.
                realid.Attributes["src"] = DownLink + "Real_XRAY/" + pid + ".png";
                plottingid.Attributes["src"] = DownLink + "Plotting_XRAY/" + pid + ".png";
           
            lblPacketNo.InnerHtml = Convert.ToString(DT.Rows[0]["PACKET_NO"]);
            PacketNO1.InnerHtml = Convert.ToString(DT.Rows[0]["PACKET_NO"]);
            lblReportNo.InnerHtml = Convert.ToString(DT.Rows[0]["REPORT_NO"]);
            lblLab.InnerHtml = Convert.ToString(DT.Rows[0]["LAB"]);
            // Rate mode AR shows a dash; any other mode, empty included, shows RATE.
            if (Convert.ToString(DT.Rows[0]["RATE_MODE"]) == "AR")
            {
                lblRap.InnerHtml = "-";
            }
            else
            {
                lblRap.InnerHtml = Convert.ToString(DT.Rows[0]["RATE"]);
            }

            lblCut.InnerHtml = Convert.ToString(DT.Rows[0]["CUT"]);
            lblShape.InnerHtml = Convert.ToString(DT.Rows[0]["SHAPE1"]);
            lblCarat.InnerHtml = Convert.ToString(DT.Rows[0]["CTS"]);
            lblPolish.InnerHtml = Convert.ToString(DT.Rows[0]["POLISH"]);
            lblSymm.InnerHtml = Convert.ToString(DT.Rows[0]["SYMM"]);
            lblColor.InnerHtml = Convert.ToString(DT.Rows[0]["COLOR"]);
            lblClarity.InnerHtml = Convert.ToString(DT.Rows[0]["PURITY"]);

            lblFlorescence.InnerHtml = Convert.ToString(DT.Rows[0]["FLS"]);
            lblCrownAngle.InnerHtml = Convert.ToString(DT.Rows[0]["CROWN_ANGLE"]);

            lblShade.InnerHtml = Convert.ToString(DT.Rows[0]["SHADE"]);
            lblTablePer.InnerHtml = Convert.ToString(DT.Rows[0]["TABLE_PER"]);
            lblCrownHeight.InnerHtml = Convert.ToString(DT.Rows[0]["CROWN_HEIGHT"]);
            lblPavAngle.InnerHtml = Convert.ToString(DT.Rows[0]["PAV_ANGLE"]);
            lblDepthper.InnerHtml = Convert.ToString(DT.Rows[0]["DEPTH_PER"]);
            lblLength.InnerHtml = Convert.ToString(DT.Rows[0]["LENGTH_1"]);
            lblPavHeight.InnerHtml = Convert.ToString(DT.Rows[0]["PAV_HEIGHT"]);
            lblWidth.InnerHtml = Convert.ToString(DT.Rows[0]["WIDTH"]);
            lblGirdle.InnerHtml = Convert.ToString(DT.Rows[0]["GIRDLE"]);
            lblDepth.InnerHtml = Convert.ToString(DT.Rows[0]["DEPTH"]);
            lblCulet.InnerHtml = Convert.ToString(DT.Rows[0]["CULET"]);
            lblCenterNatts.InnerHtml = Convert.ToString(DT.Rows[0]["CENTER_NATTS"]);
            lblCenterWhite.InnerHtml = Convert.ToString(DT.Rows[0]["CENTER_FEATHER"]);
            lblSideNatts.InnerHtml = Convert.ToString(DT.Rows[0]["SIDE_NATTS"]);
            lblSideWhite.InnerHtml = Convert.ToString(DT.Rows[0]["SIDE_FEATHER"]);

           
            lblTableOpen.InnerHtml = Convert.ToString(DT.Rows[0]["XTOP"]);
            lblPavillionOpen.InnerHtml = Convert.ToString(DT.Rows[0]["POP"]);
            lblCrownOpen.InnerHtml = Convert.ToString(DT.Rows[0]["COP"]);
            lblEyeClean.InnerHtml = Convert.ToString(DT.Rows[0]["EYE_CLEAN"]);
            lblLaserIns.InnerHtml = Convert.ToString(DT.Rows[0]["LASER_INSCRIPTION"]);
            lblBrilliancy.InnerHtml = Convert.ToString(DT.Rows[0]["BRILLIANCY"]);
            lblHeartandArrow.InnerHtml = Convert.ToString(DT.Rows[0]["HA"]);
            lblRatio.InnerHtml = Convert.ToString(DT.Rows[0]["AVG_DIA"]);
        }
    }
}
/// <summary>
/// Maps one Point element; its Point attribute is stored in _Point, which is also the JSON key
/// checkpathxml emits.
/// </summary>
[XmlRoot(ElementName = "Point")]
public class Pointss
{

    [XmlAttribute(AttributeName = "Name")]
    public string Name { get; set; }
    [XmlAttribute(AttributeName = "Point")]
    public string _Point { get; set; }
    [XmlAttribute(AttributeName = "Type")]
    public string Type { get; set; }
}

/// <summary>
/// Root element mapping; each Point child becomes one Pointss entry in the list.
/// </summary>
[XmlRoot(ElementName = "Points")]
public class Pointsss
{

    [XmlElement(ElementName = "Point")]
    public List<Pointss> Point { get; set; }
}

/// <summary>
/// Holds four string values and carries no XML mapping attributes, so it takes no part in the point
/// deserialization.
/// </summary>
public class CNArrays
{
    public string CN1 { get; set; }
    public string CN2 { get; set; }
    public string CN3 { get; set; }
    public string CN4 { get; set; }
}
