/*
 * Shows the stored details and X-ray images for one stock item, and serves its X-ray point data as
 * JSON. On first load with a pid query value, Page_Load stores that value in session and calls
 * myFunction. myFunction reads the matching STOCK row into the page's labels and points the two
 * image tags at either the old or the new storage location. A later script call to the
 * GetStockInventory web method reads the same session value. checkpathxml then fetches the point
 * XML from the new bucket if it exists, else from the old one, and turns it into JSON through the
 * Pointsss and Pointss mappings.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using MainWebsite;
using System.IO;
using System.Net;

using Amazon.S3;
using Amazon.S3.Model;
using Amazon.S3.Transfer;
using System.Drawing;
using System.Xml.Serialization;
using System.Xml;
using System.Collections.Generic;

using System.Web.Services;
using System.Web.Script.Services;
using System.Web.Script.Serialization;


public partial class User_xrays : System.Web.UI.Page
{

    PribevioSqlDB objDB = new PribevioSqlDB();
    string strQue = string.Empty;
    string strQue1 = string.Empty;
    string GetShape = string.Empty;
    /// <summary>
    /// Base link for the new storage, taken from objDB.DnaLink(). DownLink_old is the base link for
    /// the old bucket. Both are set again in checkpathxml, because the page instance built by the
    /// web method never runs Page_Load.
    /// </summary>
    private string DownLink = string.Empty;
    private string DownLink_old = string.Empty;


    DataTable xrayXml = new DataTable();
    DataTable DT = new DataTable();

    /// <summary>
    /// State shared by checkpathxml across its branches. returnvalue stays an empty string when
    /// neither XML file exists, and that empty string is what the caller then receives.
    /// </summary>
    private Pointsss result = new Pointsss();
    string returnvalue = string.Empty;
    string pid = string.Empty;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Both image sources are cleared on every request, postbacks included. They only get a
        // value when myFunction runs, which happens on a first load that has a pid query value.
        realid.Attributes["src"] = "";
        plottingid.Attributes["src"] = "";

        if (!IsPostBack)
        {
            DownLink = objDB.DnaLink();
            DownLink_old = "https://s3.ap-south-1.amazonaws.com/rallerexgroup/";

            if (Request.QueryString["pid"] != null)
            {
                DownLink = objDB.DnaLink();
                // The pid is kept in session so that the static web method, which has no query
                // string of its own, can find which item to load.
                Session["PID"] = Convert.ToString(Request.QueryString["pid"]);
                myFunction();
            }
        }

    }

    /// <summary>
    /// A static page method has no page instance, so it builds one to reach checkpathxml and its
    /// fields. It returns that method's JSON, or an empty string when no XML was found.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static String GetStockInventory()
    {
        User_xrays S = new User_xrays();

        string json = S.checkpathxml();

        return json;
    }




    /// <summary>
    /// Both clients are rebuilt on each call to checkpathxml or myFunction. S3Client reaches the
    /// new bucket and S3Client_OLD reaches the old one. They are only used for existence checks,
    /// not for downloads.
    /// </summary>
    private AmazonS3Client S3Client;
    private AmazonS3Client S3Client_OLD;
    public string checkpathxml()
    {

        PribevioSqlDB Pribevio = new PribevioSqlDB();
        MediaStatusResponse vSKU_response = new MediaStatusResponse();

        string vSecretKey = "YOUR_AWS_SECRET_KEY";
        string vAccessKey = "YOUR_AWS_ACCESS_KEY";
        string Bucket_NAME = "rallerexgroup";
        string serviceURL_rallerexgroup = System.Configuration.ConfigurationManager.AppSettings["S3ServiceURL"];

        string LISt_vSecretKey = "YOUR_LIST_AWS_SECRET_KEY";
        string LIST_vAccessKey = "YOUR_LIST_AWS_ACCESS_KEY";

        string NEW_BUCKET_NAME = "diamondmedia";
        string serviceURL = System.Configuration.ConfigurationManager.AppSettings["S3ServiceURL"];

        AmazonS3Config ss = new AmazonS3Config();
        AmazonS3Config S3Config_OLD = new AmazonS3Config();

        ss.ServiceURL = serviceURL;
        S3Client = new AmazonS3Client(LIST_vAccessKey, LISt_vSecretKey, ss);


        S3Config_OLD.ServiceURL = serviceURL_rallerexgroup;
        S3Client_OLD = new AmazonS3Client(vAccessKey, vSecretKey, S3Config_OLD);

        DownLink = objDB.DnaLink();
        DownLink_old = System.Configuration.ConfigurationManager.AppSettings["S3ServiceURL"] + "/rallerexgroup/";

        // Without a session PID, pid stays empty, so both lookups below search for an object named
        // just ".xml".
        if (Session["PID"] != null)
        {
            pid = Session["PID"].ToString();
        }

        // The keys differ by location. The old bucket uses XML_XRAY/<pid>.xml and the new one uses
        // XRAY/XML/<pid>.xml. For pid "A1" the new download URL becomes DownLink +
        // "XRAY/XML/A1.xml".
        Amazon.S3.IO.S3FileInfo xmlpathS3file = new Amazon.S3.IO.S3FileInfo(S3Client_OLD, Bucket_NAME + "/XML_XRAY", pid + ".xml");

        Amazon.S3.IO.S3FileInfo xmlpathS3file2 = new Amazon.S3.IO.S3FileInfo(S3Client, NEW_BUCKET_NAME + "/XRAY/XML", pid + ".xml");

        // The new bucket is checked first, so a file present in both places is always read from
        // the new location.
        if (xmlpathS3file2.Exists)
        {

            string url_path = DownLink + "XRAY/XML/" + pid + ".xml";

            string files;

            using (WebClient wc = new WebClient())
            {
                // The download goes over plain HTTP through the base link, not through the S3
                // client. The object must therefore be reachable at that URL even though its
                // existence was confirmed through the client.
                files = wc.DownloadString(url_path);
                wc.Dispose();
            }

            var serializer = new XmlSerializer(typeof(Pointsss));
            using (TextReader reader = new StringReader(files))
            using (XmlReader xmlReader = XmlReader.Create(reader, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null }))
            {
                result = (Pointsss)serializer.Deserialize(xmlReader);
            }
            var s = new JavaScriptSerializer();
            // Property names carry over to the JSON, giving a shape like
            // {"Point":[{"Name":"x","_Point":"y","Type":"z"}]}. The array is null if the XML had
            // no Point elements.
            returnvalue = s.Serialize(result);

            return returnvalue;

        }
        else if (xmlpathS3file.Exists)
        {
            string url_path = DownLink_old + "XML_XRAY/" + pid + ".xml";

            string files;

            using (WebClient wc = new WebClient())
            {
                files = wc.DownloadString(url_path);
                wc.Dispose();
            }

            var serializer = new XmlSerializer(typeof(Pointsss));
            using (TextReader reader = new StringReader(files))
            using (XmlReader xmlReader = XmlReader.Create(reader, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null }))
            {
                result = (Pointsss)serializer.Deserialize(xmlReader);
            }
            var s = new JavaScriptSerializer();
            returnvalue = s.Serialize(result);

            return returnvalue;
        }
        else
        {
            return returnvalue;
        }


    }


    /// <summary>
    /// Loads a report's point XML from a fixed old-bucket URL into a DataSet and returns the table
    /// built from the Point elements.
    /// </summary>
    public DataTable ReturnXMlToDatatable(string ReportNo)
    {
        DataTable xmlTable = new DataTable("Points");
        string strURl = "https://s3.ap-south-1.amazonaws.com/rallerexgroup/XML_XRAY/" + ReportNo + ".xml";
        try
        {
            DataSet dsSet = new DataSet();
            dsSet.ReadXml(strURl);
            // DataSet names tables after element names, so the Point rows land in "Point". If the
            // file has no such elements, the lookup yields null rather than the empty "Points"
            // table.
            xmlTable = dsSet.Tables["Point"];
            return xmlTable;
        }
        catch (Exception)
        {
            // Any read or parse failure returns the empty table created above, so callers get no
            // rows instead of an exception.
            return xmlTable;
        }
    }

    protected void myFunction()
    {
        string vSecretKey = "YOUR_AWS_SECRET_KEY";
        string vAccessKey = "YOUR_AWS_ACCESS_KEY";
        string Bucket_NAME = "rallerexgroup";
        string serviceURL_rallerexgroup = System.Configuration.ConfigurationManager.AppSettings["S3ServiceURL"];


        string LISt_vSecretKey = "YOUR_LIST_AWS_SECRET_KEY";
        string LIST_vAccessKey = "YOUR_LIST_AWS_ACCESS_KEY";


        string serviceURL = System.Configuration.ConfigurationManager.AppSettings["S3ServiceURL"];


        AmazonS3Config ss = new AmazonS3Config();
        AmazonS3Config S3Config_OLD = new AmazonS3Config();

        ss.ServiceURL = serviceURL;
        S3Client = new AmazonS3Client(LIST_vAccessKey, LISt_vSecretKey, ss);


        S3Config_OLD.ServiceURL = serviceURL_rallerexgroup;
        S3Client_OLD = new AmazonS3Client(vAccessKey, vSecretKey, S3Config_OLD);

        // Only called from Page_Load after the pid query value was checked for null, so ToString
        // here does not see a missing value.
        var ReportNo = Convert.ToString(Request.QueryString["pid"].ToString());

        int totalCount = 100;
        DataTable dtEdit = new DataTable();

        // Single quotes are doubled before the value is placed in the SQL text, so O'Neil becomes
        // O''Neil inside the string literal.
        string safeReportNo = ReportNo.Replace("'", "''");
        // The value is matched against either PACKET_NO or report_no, and only the first returned
        // row is used below. SHAPE1 supplies the shape label shown on the page.
        strQue = "SELECT *,DBO.GET_CATEGORY('SHAPE',SHAPE) AS SHAPE1,DBO.GET_SHAPE_TOOLTIP('SHAPE',SHAPE) AS TOOLTIP,CONVERT(DECIMAL(8,2),CTS) AS CTS1,IMAGE_3D FROM STOCK WHERE (PACKET_NO='" + safeReportNo + "' or report_no='" + safeReportNo + "' )";

        dtEdit = objDB.GetData(strQue);


        string reportno = "";

        // With no matching row nothing is filled in, so the labels keep their markup defaults and
        // both images stay without a source.
        if (dtEdit != null && dtEdit.Rows.Count > 0)
        {
            if (Convert.ToString(dtEdit.Rows[0]["KEY_TO_SYMBOLS"]) != "")
            {
                // Text longer than 100 characters is cut to its first 100 and followed by "....".
                // For example, a 130-character value shows 100 characters plus "....", and the
                // tooltip below holds all 130.
                lblkeyvalue.Text = Convert.ToString(dtEdit.Rows[0]["KEY_TO_SYMBOLS"]).Length <= totalCount ? Convert.ToString(dtEdit.Rows[0]["KEY_TO_SYMBOLS"]) : Convert.ToString(dtEdit.Rows[0]["KEY_TO_SYMBOLS"]).Substring(0, totalCount) + "....";
                if (Convert.ToString(dtEdit.Rows[0]["KEY_TO_SYMBOLS"]).Length > totalCount)
                {
                    lblkeyvalue.ToolTip = Convert.ToString(dtEdit.Rows[0]["KEY_TO_SYMBOLS"]);
                }
            }
            else
            {
                lblkeyvalue.Text = "--";
            }

            reportno = Convert.ToString(dtEdit.Rows[0]["REPORT_NO"]);
            // Existence is checked with the query value, while the URLs below use the session pid.
            // Page_Load sets both from the same query value before this runs.
            Amazon.S3.IO.S3FileInfo ZAssort_realid = new Amazon.S3.IO.S3FileInfo(S3Client_OLD, Bucket_NAME + "/Real_XRAY", ReportNo + ".png");
            Amazon.S3.IO.S3FileInfo ZAssort_Plottingid = new Amazon.S3.IO.S3FileInfo(S3Client_OLD, Bucket_NAME + "/Plotting_XRAY", ReportNo + ".png");


            if (Session["PID"] != null)
            {
                pid = Session["PID"].ToString();
            }
            // Each image independently prefers the old bucket's copy and falls back to the new
            // storage path. Which storage serves the real image therefore does not decide which
            // serves the plotting image.
            if (ZAssort_realid.Exists)
            {
                realid.Attributes["src"] = DownLink_old + "Real_XRAY/" + pid + ".png";
            }
            else
            {
                realid.Attributes["src"] = DownLink + "XRAY/IMAGE/" + pid + ".png";
            }

            if (ZAssort_Plottingid.Exists)
            {
                plottingid.Attributes["src"] = DownLink_old + "Plotting_XRAY/" + pid + ".png";
            }
            else
            {
                plottingid.Attributes["src"] = DownLink + "XRAY/PLOTTING/" + pid + ".png";
            }


            lblPacketNo.InnerHtml = Convert.ToString(dtEdit.Rows[0]["PACKET_NO"]);
            PacketNO1.InnerHtml = Convert.ToString(dtEdit.Rows[0]["PACKET_NO"]);

            lblReportNo.InnerHtml = Convert.ToString(dtEdit.Rows[0]["REPORT_NO"]);
            lblLab.InnerHtml = Convert.ToString(dtEdit.Rows[0]["LAB"]);
            // Rate mode "AR" hides the rate and shows "-" in its place. Any other mode shows the
            // RATE column.
            if (Convert.ToString(dtEdit.Rows[0]["RATE_MODE"]) == "AR")
            {
                lblRap.InnerHtml = "-";
            }
            else
            {
                lblRap.InnerHtml = Convert.ToString(dtEdit.Rows[0]["RATE"]);
            }



            lblCut.InnerHtml = Convert.ToString(dtEdit.Rows[0]["CUT"]);
            lblShape.InnerHtml = Convert.ToString(dtEdit.Rows[0]["SHAPE1"]);
            lblCarat.InnerHtml = Convert.ToString(dtEdit.Rows[0]["CTS"]);
            lblPolish.InnerHtml = Convert.ToString(dtEdit.Rows[0]["POLISH"]);
            lblSymm.InnerHtml = Convert.ToString(dtEdit.Rows[0]["SYMM"]);
            lblColor.InnerHtml = Convert.ToString(dtEdit.Rows[0]["COLOR"]);
            lblClarity.InnerHtml = Convert.ToString(dtEdit.Rows[0]["PURITY"]);
            lblFlorescence.InnerHtml = Convert.ToString(dtEdit.Rows[0]["FLS"]);
            lblCrownAngle.InnerHtml = Convert.ToString(dtEdit.Rows[0]["CROWN_ANGLE"]);
            lblShade.InnerHtml = Convert.ToString(dtEdit.Rows[0]["SHADE"]);
            lblTablePer.InnerHtml = Convert.ToString(dtEdit.Rows[0]["TABLE_PER"]);
            lblCrownHeight.InnerHtml = Convert.ToString(dtEdit.Rows[0]["CROWN_HEIGHT"]);
            lblPavAngle.InnerHtml = Convert.ToString(dtEdit.Rows[0]["PAV_ANGLE"]);
            lblDepthper.InnerHtml = Convert.ToString(dtEdit.Rows[0]["DEPTH_PER"]);
            lblLength.InnerHtml = Convert.ToString(dtEdit.Rows[0]["LENGTH_1"]);
            lblPavHeight.InnerHtml = Convert.ToString(dtEdit.Rows[0]["PAV_HEIGHT"]);
            lblWidth.InnerHtml = Convert.ToString(dtEdit.Rows[0]["WIDTH"]);
            lblGirdle.InnerHtml = Convert.ToString(dtEdit.Rows[0]["GIRDLE"]);
            lblDepth.InnerHtml = Convert.ToString(dtEdit.Rows[0]["DEPTH"]);
            lblCulet.InnerHtml = Convert.ToString(dtEdit.Rows[0]["CULET"]);
            lblCenterNatts.InnerHtml = Convert.ToString(dtEdit.Rows[0]["CENTER_NATTS"]);
            lblCenterWhite.InnerHtml = Convert.ToString(dtEdit.Rows[0]["CENTER_FEATHER"]);
            lblSideNatts.InnerHtml = Convert.ToString(dtEdit.Rows[0]["SIDE_NATTS"]);
            lblSideWhite.InnerHtml = Convert.ToString(dtEdit.Rows[0]["SIDE_FEATHER"]);
            lblTableOpen.InnerHtml = Convert.ToString(dtEdit.Rows[0]["XTOP"]);
            lblPavillionOpen.InnerHtml = Convert.ToString(dtEdit.Rows[0]["POP"]);
            lblCrownOpen.InnerHtml = Convert.ToString(dtEdit.Rows[0]["COP"]);
            lblEyeClean.InnerHtml = Convert.ToString(dtEdit.Rows[0]["EYE_CLEAN"]);
            lblLaserIns.InnerHtml = Convert.ToString(dtEdit.Rows[0]["LASER_INSCRIPTION"]);
            lblBrilliancy.InnerHtml = Convert.ToString(dtEdit.Rows[0]["BRILLIANCY"]);
            lblHeartandArrow.InnerHtml = Convert.ToString(dtEdit.Rows[0]["HA"]);
            lblRatio.InnerHtml = Convert.ToString(dtEdit.Rows[0]["AVG_DIA"]);

        }
    }
}


/// <summary>
/// Maps one Point element's three attributes. The attribute named Point is bound to _Point, because
/// a member cannot share its enclosing type's name.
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
/// Root of the point XML. Each repeated Point child element becomes one Pointss entry in the list,
/// in document order.
/// </summary>
[XmlRoot(ElementName = "Points")]

public class Pointsss
{
    [XmlElement(ElementName = "Point")]
    public List<Pointss> Point { get; set; }
}
public class CNArrays
{

    public string CN1 { get; set; }
    public string CN2 { get; set; }
    public string CN3 { get; set; }
    public string CN4 { get; set; }
}
