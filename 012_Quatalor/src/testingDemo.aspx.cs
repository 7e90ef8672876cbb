/*
 * On first load the page POSTs a JSON payload to the stock service named by the VnsServiceURL
 * setting and reads the reply into RootObject. myFunction fills the detail labels, image links and
 * viewer frame for one packet: when the STOCK table has a matching row it reads that row's
 * columns, otherwise it probes the image host with HEAD requests through RemoteFileExists. Update
 * pulls a price sheet from a remote JSON service and stores its price list. btnSendMail_Click
 * sends a fixed HTML banner mail using SMTP settings from configuration.
 */
using MainWebsite;
using MainWebsite.WebLib;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.IO;
using System.Net;
using System.Net.Mail;
using System.Web;
using System.Web.Script.Serialization;


public partial class testingDemo : System.Web.UI.Page
{
    /// <summary>
    /// Database helper whose GetData runs the SELECT built in myFunction and returns a DataTable,
    /// which the caller checks for null and for zero rows.
    /// </summary>
    PribevioSqlDB objDB = new PribevioSqlDB();
    /// <summary>
    /// Shared per page instance; myFunction overwrites it on each call before running it.
    /// </summary>
    string strQue = string.Empty;
    string strQue1 = string.Empty;
    string GetShape = string.Empty;
    /// <summary>
    /// Prefix joined to folder names such as RealImages/ to form image sources and the 3D viewer
    /// path.
    /// </summary>
    string DownLink = string.Empty;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs only on the first GET, so postbacks such as the mail button do not repeat the
        // remote stock call.
        if (!IsPostBack)
        {
            AccessWebServiceData();
        }

    }

    /// <summary>
    /// Mirrors the service reply, a JSON object with one GetDataResult array; JavaScriptSerializer
    /// fills properties by matching their names to the JSON keys.
    /// </summary>
    public class RootObject
    {
        public List<GetDataResult> GetDataResult { get; set; }
    }

    /// <summary>
    /// One stock row from the service; every value is kept as a string, so figures such as CTS or
    /// RATE arrive as text and need parsing before any arithmetic.
    /// </summary>
    public class GetDataResult
    {
        public string BLACK_INCLUSION { get; set; }
        public string CENTER_FEATHER { get; set; }
        public string CENTER_NATTS { get; set; }
        public string CMARK { get; set; }
        public string COLOR { get; set; }
        public string COP { get; set; }
        public string CROWN_ANGLE { get; set; }
        public string CROWN_HEIGHT { get; set; }
        public string CTS { get; set; }
        public string CULET { get; set; }
        public string CUT { get; set; }
        public string DEPTH_PER { get; set; }
        public string DISC_PER { get; set; }
        public string EYE_CLEAN { get; set; }
        public string FLS { get; set; }
        public string FLS_COL { get; set; }
        public string GBA { get; set; }
        public string GRAND_CROWN_OPEN { get; set; }
        public string GRAND_THICK_MAX { get; set; }
        public string GRAND_THICK_MIN { get; set; }
        public string HRD_CUT { get; set; }
        public string IGI_CUT { get; set; }
        public string INCL_PATT { get; set; }
        public string INT_GRN { get; set; }
        public string INT_GRN_TYPE { get; set; }
        public string KEY_TO_SYMBOLS { get; set; }
        public string LAB { get; set; }
        public string LOWER_GRADE_PER { get; set; }
        public string LUSTER { get; set; }
        public string LWD { get; set; }
        public string OC_OP_DISC_PER { get; set; }
        public string OC_UP_DISC_PER { get; set; }
        public string OR_COLOR_OR_PURITY { get; set; }
        public string OR_COLOR_UP_PURITY { get; set; }
        public string PACKET_NO { get; set; }
        public string PAV_ANGLE { get; set; }
        public string PAV_DEPTH { get; set; }
        public string PAV_HEIGHT { get; set; }
        public string POLISH { get; set; }
        public string POP { get; set; }
        public string PURITY { get; set; }
        public string RATE { get; set; }
        public string REPORT_COMMENT { get; set; }
        public string ROUGH_MINE { get; set; }
        public string SHADE { get; set; }
        public string SHAPE { get; set; }
        public string SRNO { get; set; }
        public string STATUS { get; set; }
        public string SYMM { get; set; }
        public string TABLE_INCLUSION { get; set; }
        public string TABLE_PER { get; set; }
        public string Type2Certi { get; set; }
        public string UC_OP_DISC_PER { get; set; }
        public string UC_UP_DISC_PER { get; set; }
        public string UP_COLOR { get; set; }
        public string UP_COLOR_OR_PURITY { get; set; }
        public string UP_COLOR_UP_PURITY { get; set; }
        public string UP_PURITY { get; set; }
        public string XTOP { get; set; }
    }

    /// <summary>
    /// Static, so it cannot reach page controls.
    /// </summary>
    public static void AccessWebServiceData()
    {
        // The endpoint comes from configuration; if the VnsServiceURL setting is absent, Create
        // receives null and throws.
        var request = HttpWebRequest.Create(ConfigurationManager.AppSettings["VnsServiceURL"]);

        // Serialized below into a flat JSON object with these three string members.
        var payload = new Dictionary<string, string>
            {
                { "CompanyName","" },
                {"Date" , "05-08-2016"},
                {"StockType" , "FULL"}
            };
        // Content type and method must be set before GetRequestStream, because HttpWebRequest
        // rejects header changes once the request stream is open.
        request.ContentType = "application/json; charset=utf-8";
        request.Method = "POST";
        var js = new JavaScriptSerializer();
        var jsonString = js.Serialize(payload);

        // Disposing the writer closes the request stream, which has to happen before GetResponse
        // sends the request.
        using (var streamWriter = new StreamWriter(request.GetRequestStream()))
        {
            streamWriter.Write(jsonString);
            streamWriter.Flush();
        }

        JArray resultObject = new JArray();

        // GetResponse throws WebException for error statuses; nothing here catches it, so a
        // failing service makes Page_Load throw.
        using (var httpResponse = (HttpWebResponse)request.GetResponse())
        using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
        {
            var jss = new JavaScriptSerializer();
            var responseText = streamReader.ReadToEnd();
            // If the reply has no GetDataResult key, the property stays null.
            RootObject json = jss.Deserialize<RootObject>(responseText);
            RootObject values1 = json;
            var stockList = values1.GetDataResult;
        }
    }
    /// <summary>
    /// Posts a JSON request whose header carries account credentials and whose body holds a shape
    /// filter, then stores the returned price list.
    /// </summary>
    private void Update()
    {
        string postData = "{ \"request\": {  \"header\": {  \"username\": \"<RAPNET_USERNAME>\", \"password\": \"<RAPNET_PASSWORD>\" }, \"body\": { \"shape\": \"\" }}}";

        string url = "https://technet.rapaport.com/HTTP/JSON/Prices/GetPriceSheet.aspx ";
        WebRequest request = WebRequest.Create(url);
        request.Method = "POST";
        request.ContentType = "application/x-www-form-urlencoded";
        Stream dataStream = request.GetRequestStream();
        string postData1 = postData;
        // Encoding.ASCII replaces any non-ASCII character in the body with '?'.
        byte[] byteArray = System.Text.Encoding.ASCII.GetBytes(postData1);
        dataStream.Write(byteArray, 0, byteArray.Length);
        // Closing the request stream completes the body before GetResponse is called.
        dataStream.Close();
        StreamReader reader = new StreamReader(request.GetResponse().GetResponseStream());
        string json = reader.ReadToEnd();
        // Json.NET deserialization; the next lines walk response.body.price without checks, so a
        // reply missing any of those levels ends in a NullReferenceException.
        MainWebsite.Page_Class.RapnetRootObject rap = JsonConvert.DeserializeObject<MainWebsite.Page_Class.RapnetRootObject>(json);
        MainWebsite.Page_Class.RapnetRootObject rap1 = rap;
        List<MainWebsite.Page_Class.Price> rapList = rap1.response.body.price;

        // Hands the parsed list to InsertRapnetPrice on the same deserialized root object.
        rap1.InsertRapnetPrice(rapList);

    }

    /// <summary>
    /// Shows one packet's details; a null Packet_ID is treated as empty in the query, and single
    /// quotes are doubled so a value like A'1 becomes A''1 inside the SQL literal.
    /// </summary>
    protected void myFunction(string Packet_ID)
    {
        // Besides every STOCK column the query adds SHAPE1 and TOOLTIP from database functions and
        // CTS1 as CTS converted to DECIMAL(8,2), e.g. 0.3456 becomes 0.35.
        strQue = " SELECT *,DBO.GET_CATEGORY('SHAPE',SHAPE) AS SHAPE1," +
                 " DBO.GET_SHAPE_TOOLTIP('SHAPE',SHAPE) AS TOOLTIP," +
                 " CONVERT(DECIMAL(8,2),CTS) AS CTS1,IMAGE_3D FROM STOCK WHERE PACKET_NO='" + (Packet_ID ?? string.Empty).Replace("'", "''") + "' ";
        DataTable dt = new DataTable();
        dt = objDB.GetData(strQue);
        DataTable dt1 = new DataTable();
        // Only the first row is read; further rows with the same PACKET_NO are ignored.
        if (dt != null && dt.Rows.Count > 0)
        {
            // Convert.ToString maps DBNull to an empty string, so a NULL column and an empty one
            // both display "--".
            if (Convert.ToString(dt.Rows[0]["KEY_TO_SYMBOLS"]) != "")
            {
                lblkeyvalue.Text = Convert.ToString(dt.Rows[0]["KEY_TO_SYMBOLS"]);
            }
            else
            {
                lblkeyvalue.Text = "--";
            }
            if (Convert.ToString(dt.Rows[0]["REPORT_COMMENT"]) != "")
            {
                lblreportvalue.Text = Convert.ToString(dt.Rows[0]["REPORT_COMMENT"]);
            }
            else
            {
                lblreportvalue.Text = "--";
            }
            lblPacketNo.InnerHtml = Convert.ToString(dt.Rows[0]["PACKET_NO"]);
            lblReportNo.InnerHtml = Convert.ToString(dt.Rows[0]["REPORT_NO"]);
            lblLab.InnerHtml = Convert.ToString(dt.Rows[0]["LAB"]);

            // The rate is written only when STATUS is not "2"; otherwise lblRap keeps whatever its
            // markup holds.
            if (Convert.ToString(dt.Rows[0]["STATUS"]) != "2")
            {
                lblRap.InnerHtml = Convert.ToString(dt.Rows[0]["RATE"]);
            }
            lblCut.InnerHtml = Convert.ToString(dt.Rows[0]["CUT"]);
            lblShape.InnerHtml = Convert.ToString(dt.Rows[0]["SHAPE"]);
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

            // Builds a one-line summary in brackets, e.g. "[ tooltip 0.35 D VS1 EX EX EX NONE ]";
            // a NULL column becomes an empty string, leaving a double space.
            lblMsg.Text = "[ " + dt.Rows[0]["TOOLTIP"].ToString() + " " + dt.Rows[0]["CTS1"].ToString() + " " + dt.Rows[0]["COLOR"].ToString() + " " +
                         dt.Rows[0]["PURITY"].ToString() + " " + dt.Rows[0]["CUT"].ToString() + " " + dt.Rows[0]["POLISH"].ToString() + " " +
                         dt.Rows[0]["SYMM"].ToString() + " " + dt.Rows[0]["FLS"].ToString() + " ]";

            dt.Rows[0]["REAL_IMAGE"].ToString();
            // Each image column below follows one pattern: when non-empty, the link goes to
            // ViewImage.aspx with folder/name.jpg and the image source is DownLink plus the same
            // path; plotting images use .gif instead.
            if (dt.Rows[0]["REAL_IMAGE"].ToString() != string.Empty)
            {
                aimgReal.HRef = "ViewImage.aspx?id=RealImages/" + dt.Rows[0]["REAL_IMAGE"].ToString() + ".jpg";
                imgReal.Src = DownLink + "RealImages/" + dt.Rows[0]["REAL_IMAGE"].ToString() + ".jpg";
            }

            if (dt.Rows[0]["CERTI_LINK"].ToString() != string.Empty)
            {
                // The certificate link is used as stored, with a zoom fragment appended, so
                // "x.pdf" becomes "x.pdf#zoom=100".
                imgCerti.Attributes["src"] = dt.Rows[0]["CERTI_LINK"].ToString() + "#zoom=100";
            }

            if (dt.Rows[0]["HEART_IMAGE"].ToString() != string.Empty)
            {
                aimgHeart.HRef = "ViewImage.aspx?id=HeartImages/" + dt.Rows[0]["HEART_IMAGE"].ToString() + ".jpg";
                imgHeart.Src = DownLink + "HeartImages/" + dt.Rows[0]["HEART_IMAGE"].ToString() + ".jpg";
            }

            if (dt.Rows[0]["ARROW_IMAGE"].ToString() != string.Empty)
            {
                aimgArrow.HRef = "ViewImage.aspx?id=ArrowImages/" + dt.Rows[0]["ARROW_IMAGE"].ToString() + ".jpg";
                imgArrow.Src = DownLink + "ArrowImages/" + dt.Rows[0]["ARROW_IMAGE"].ToString() + ".jpg";
            }
            else
            {
                // Only the arrow cell is hidden when its image is missing; the other slots keep
                // their markup defaults.
                ArrowTd.Style.Add("display", "none");
            }

            if (dt.Rows[0]["ASST_SCOPE_IMAGE"].ToString() != string.Empty)
            {
                aimgAsst.HRef = "ViewImage.aspx?id=AssetScopeImages/" + dt.Rows[0]["ASST_SCOPE_IMAGE"].ToString() + ".jpg";
                imgAsst.Src = DownLink + "AssetScopeImages/" + dt.Rows[0]["ASST_SCOPE_IMAGE"].ToString() + ".jpg";
            }

            if (dt.Rows[0]["PLOTTING_IMAGE"].ToString() != string.Empty)
            {
                aimgPloating.HRef = "ViewImage.aspx?id=PlottingImages/" + dt.Rows[0]["PLOTTING_IMAGE"].ToString() + ".gif";
                imgPloating.Src = DownLink + "PlottingImages/" + dt.Rows[0]["PLOTTING_IMAGE"].ToString() + ".gif";
            }
            if (dt.Rows[0]["VIDEO_PATH"].ToString() != string.Empty)
            {
                // VIDEO_PATH becomes the d parameter of the viewer page; the other query options
                // are fixed.
                video.Attributes["src"] = DownLink + "viewer/Viewer.html?d=" + dt.Rows[0]["VIDEO_PATH"].ToString() + "&s=100&v=2&sv=0,1,2,3,4&z=1&btn=1,2,3,5&sm=1&gc=grey";
            }

        }
        else
        {
            // No row (or a null table): shows the packet number row and looks for files named
            // after the packet instead of using stored names.
            lblpacket.Text = "Packet No : " + Packet_ID;
            trPacketID.Visible = true;



            // Each probe below is a separate blocking HEAD request, so this branch makes six
            // sequential round trips before the page renders.
            if (RemoteFileExists(DownLink + "RealImages/" + Packet_ID + ".jpg"))
            {
                aimgReal.HRef = "ViewImage.aspx?id=RealImages/" + Packet_ID + ".jpg";
                imgReal.Src = DownLink + "RealImages/" + Packet_ID + ".jpg";
            }

            if (RemoteFileExists(DownLink + "HeartImages/" + Packet_ID + ".jpg"))
            {
                aimgHeart.HRef = "ViewImage.aspx?id=HeartImages/" + Packet_ID + ".jpg";
                imgHeart.Src = DownLink + "HeartImages/" + Packet_ID + ".jpg";
            }

            if (RemoteFileExists(DownLink + "ArrowImages/" + Packet_ID + ".jpg"))
            {
                aimgArrow.HRef = "ViewImage.aspx?id=ArrowImages/" + Packet_ID + ".jpg";
                imgArrow.Src = DownLink + "ArrowImages/" + Packet_ID + ".jpg";
            }
            if (RemoteFileExists(DownLink + "AssetScopeImages/" + Packet_ID + ".jpg"))
            {
                aimgAsst.HRef = "ViewImage.aspx?id=AssetScopeImages/" + Packet_ID + ".jpg";
                imgAsst.Src = DownLink + "AssetScopeImages/" + Packet_ID + ".jpg";
            }

            if (RemoteFileExists(DownLink + "PlottingImages/" + Packet_ID + ".jpg"))
            {
                aimgPloating.HRef = "ViewImage.aspx?id=PlottingImages/" + Packet_ID + ".jpg";
                imgPloating.Src = DownLink + "PlottingImages/" + Packet_ID + ".jpg";
            }


            // The viewer is shown only when the packet's first script file exists under
            // Viewer/Imaged/<packet>/.
            if (RemoteFileExists(DownLink + "Viewer/Imaged/" + Packet_ID + "/1.js"))
            {
                video.Attributes["src"] = DownLink + "Viewer/Viewer.html?d=" + Packet_ID + "&v=2&sv=0,1,2,3,4&z=1&btn=1,2,3,5&sm=1";
            }
        }
    }
    /// <summary>
    /// Sends a HEAD request so only headers are fetched; returns true only for a final 200 status.
    /// Error statuses make GetResponse throw and land in the catch, redirects are followed by
    /// default so the target's status decides, and a non-HTTP URL makes the cast yield null, whose
    /// dereference is also caught.
    /// </summary>
    protected bool RemoteFileExists(string url)
    {
        try
        {
            //Creating the HttpWebRequest
            HttpWebRequest request = WebRequest.Create(url) as HttpWebRequest;
            //Setting the Request method HEAD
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
            //Any exception will return false.
            return false;
        }
    }

    /// <summary>
    /// Sends a single-banner HTML mail to a fixed recipient; the body is one centered div holding a
    /// linked image.
    /// </summary>
    protected void btnSendMail_Click(object sender, EventArgs e)
    {
        MailSender mail = new MailSender();
        string strBodyHTML = string.Empty;

        strBodyHTML += "<div style='text-align:center'><a href='http://www.stockserver.example' target='_blank'><img src='http://static.stockserver.example/Images/bannerMail.jpg'/></a></div>";

        MailMessage message = new MailMessage();
        SmtpClient smtpClient = new SmtpClient();

        message.To.Add(new MailAddress("office@mailhost.example", "jckshow"));
        message.From = new MailAddress("office@mailhost.example", "Stock Office");
        message.Subject = "JCKshow";
        message.IsBodyHtml = true;
        message.Body = strBodyHTML;
        message.Priority = MailPriority.High;

        smtpClient = new SmtpClient();
        smtpClient.Host = ConfigurationManager.AppSettings["SmtpHost"];
        // SSL is on and the port comes from the SmtpPort setting, so host, port and password must
        // all be configured for Send to succeed.
        smtpClient.EnableSsl = true;
        smtpClient.Port = Utilities.StrToInt(ConfigurationManager.AppSettings["SmtpPort"]);
        // The password is read from an app setting whose key is built from the sending account's
        // name.
        smtpClient.Credentials = new NetworkCredential("mailer@mailhost.example", System.Configuration.ConfigurationManager.AppSettings["SmtpPassword.mailer@mailhost.example"]);
        // Milliseconds: 200000 gives Send 200 seconds before it throws SmtpException.
        smtpClient.Timeout = (200000);
        // Send is synchronous and uncaught, so any SMTP failure propagates out of the click
        // handler to the page.
        smtpClient.Send(message);

    }

}
