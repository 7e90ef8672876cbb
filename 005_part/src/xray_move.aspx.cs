/*
 * Shows two X-ray images for the pid query value and returns that pid's point data as JSON to
 * script callers. Page_Load builds both image URLs from the base link that DnaLink returns and
 * stores the pid in session. The static web method creates a new page object and calls
 * checkpathxml. That method reads the session pid, checks S3 for the XML file, downloads it,
 * deserializes it into Points and returns it as JSON. Page_Load must run first in the same
 * session, or no pid is available.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Xml.Serialization;
using System.IO;
using System.Xml;
using System.Net;
using System.Data;
using System.Web.Script.Serialization;
using System.Web.Script.Services;
using System.Web.Services;
using Amazon.S3;
using Amazon.S3.IO;
using Amazon.S3.Model;
using System.Security.Cryptography;

public class User_xray_move : System.Web.UI.Page
{
    protected HtmlImage realid;
    protected HtmlImage plottingid;

    MainWebsite.PribevioSqlDB objDB = new MainWebsite.PribevioSqlDB();
    DataTable xrayXml = new DataTable();
    DataTable DT = new DataTable();
    string DownLink = string.Empty;
    private AmazonS3Client S3Client;
    Points result = new Points();
    string returnvalue = string.Empty;
    string pid = string.Empty;
    protected void Page_Load(object sender, EventArgs e)
    {
        // When pid is absent, the image sources and any earlier Session["PID"] are left as they
        // are.
        if (Request.QueryString["pid"] != null)
        {
            DownLink = objDB.DnaLink();
            realid.Src = DownLink + "Real_XRAY/" + Request.QueryString["pid"] + ".png";
            plottingid.Src = DownLink + "Plotting_XRAY/" + Request.QueryString["pid"] + ".png";
            Session["PID"] = Convert.ToString(Request.QueryString["pid"]);
        }
    }

    /// <summary>
    /// The method is static, so it needs an instance to call checkpathxml, which reads the PID that
    /// Page_Load put in session.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static string GetStockInventory()
    {
        User_xray_move user = new User_xray_move();
        string result = user.checkpathxml();

        return result;
    }
    
    /// <summary>
    /// returnvalue is set only when the file exists, so a missing file returns the field's initial
    /// value.
    /// </summary>
    public string checkpathxml()
    {
        MainWebsite.PribevioSqlDB objDB = new MainWebsite.PribevioSqlDB();
        MediaStatusResponse res = new MediaStatusResponse();
        string accessKeyID = "YOUR_AWS_ACCESS_KEY_ID";
        string access_key = "YOUR_AWS_SECRET_ACCESS_KEY";
        string bucketName = "example-bucket";

        string s3URL = System.Configuration.ConfigurationManager.AppSettings["S3ServiceURL"];
        AmazonS3Config s3Config = new AmazonS3Config();
        s3Config.ServiceURL = s3URL;
        S3Client = new AmazonS3Client(accessKeyID, access_key, s3Config);
        DownLink = objDB.DnaLink();
        if (Session["PID"] != null)
        {
            pid = Session["PID"].ToString();
        }

        // For pid 42 this looks up the key XML_XRAY/42.xml in the bucket. Exists asks S3 through
        // the client.
        S3FileInfo file = new S3FileInfo(S3Client, bucketName + "/" + "XML_XRAY", pid + ".xml");


        if (file.Exists)
        {

            // The content is fetched over HTTP from the DnaLink base URL rather than through the
            // S3 client, so that base must serve the same XML_XRAY folder.
            string fileURL = DownLink + "XML_XRAY/" + pid + ".xml";

            string xml;
            WebClient pdfClient = new WebClient();
            xml = pdfClient.DownloadString(fileURL);

            var serializer = new XmlSerializer(typeof(Points));
            using (TextReader reader = new StringReader(xml))
            {
                result = (Points)serializer.Deserialize(reader);
            }

            // Serializes with property names, giving a result like
            // {"Point":[{"Name":"a","_Point":"1,2","Type":"t"}]}.
            returnvalue = new JavaScriptSerializer().Serialize(result);
            return returnvalue;
        }
        else
        {
            return returnvalue;
        }
    }

    /// <summary>
    /// Any failure returns the empty table named Points. If the XML has no Point elements,
    /// ds.Tables["Point"] is null and null is returned.
    /// </summary>
    public DataTable ReturnXMlToDatatable(string ReportNo)
    {
        DataTable xtemp = new DataTable("Points");
        string xmlUrl = @"https://s3.ap-south-1.amazonaws.com/example-bucket/XML_XRAY/" + ReportNo + ".xml";
        try
        {
            DataSet ds = new DataSet();
            using (XmlReader xmlReader = XmlReader.Create(xmlUrl, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit }))
            {
                ds.ReadXml(xmlReader);
            }
            xtemp = ds.Tables["Point"];

            return xtemp;
        }
        catch (Exception ex)
        {
            return xtemp;
        }

    }
}

/// <summary>
/// Maps one Point element. Its Point attribute goes into _Point because C# forbids a member named
/// like its enclosing class.
/// </summary>
[System.Xml.Serialization.XmlRoot(ElementName = "Point")]
public class Point
{

    [System.Xml.Serialization.XmlAttribute(AttributeName = "Name")]
    public string Name { get; set; }

    [System.Xml.Serialization.XmlAttribute(AttributeName = "Point")]
    public string _Point { get; set; }

    [System.Xml.Serialization.XmlAttribute(AttributeName = "Type")]
    public string Type { get; set; }
}

[System.Xml.Serialization.XmlRoot(ElementName = "Points")]
public class Points
{

    /// <summary>
    /// Repeated Point children are collected straight into this list, with no wrapper element.
    /// </summary>
    [System.Xml.Serialization.XmlElement(ElementName = "Point")]
    public System.Collections.Generic.List<Point> Point { get; set; }
}

public class CNArray
{
    public string CN1 { get; set; }

    public string CN2 { get; set; }

    public string CN3 { get; set; }

    public string CN4 { get; set; }
}
