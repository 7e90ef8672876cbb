/*
 * Builds and sends a promotional HTML email listing stock items, and also exposes the same stock
 * list to page scripts. GetTodayStoneDetailsForSendMail reads the user id from the session and
 * returns the string produced by DataQuery. Send_Promo_Mail runs ShareStock's export, loads the
 * stock rows into a DataTable, and checks Amazon S3 to choose an image location for each row. It
 * then appends one HTML card per row and passes the finished body to SendMail. SendMail reads the
 * SMTP host, port and password from application settings and reports success as a bool, which
 * Send_Promo_Mail turns into an SmtpException on failure.
 */
using System;
using System.Web;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Web.Script.Services;
using System.Web.Configuration;
using System.Data;
using System.Configuration;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls.WebParts;
using MainWebsite;
using MainWebsite.DataClass;
using MainWebsite.Entity;
using System.Net;
using System.Web.Script.Serialization;
using Amazon.S3;
using Amazon.S3.IO;
using System.Net.Mail;
using MainWebsite.Page_Class;
using System.Data.OleDb;

/// <summary>
/// The page carries no load-time logic; all work happens through the static page methods below,
/// which script on the client calls directly.
/// </summary>
public class MailNotificationDemo : System.Web.UI.Page
{
    //-----------------------------------------------------------------------
    // Method Name  : Page_Load
    // Purpose      : Page_Load event.
    //-----------------------------------------------------------------------
    protected void Page_Load(object sender, EventArgs e)
    {        

    }    
    
    /// <summary>
    /// Get available day today summary record
    /// </summary>
    /// <returns></returns>
    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static string GetTodayStoneDetailsForSendMail()
    {
        // Any exception, including one from the query, is caught here, and the caller receives an
        // empty string instead of an error.
        try
        {
            // Convert.ToString turns a missing session entry into an empty string rather than
            // throwing, so without a session user the query still runs with "".
            string strUserId = Convert.ToString(System.Web.HttpContext.Current.Session["USER_ID"]);
            return DataQuery.GetStoneListForPramotionForSendMail(strUserId);
        }
        catch (Exception ex)
        {
            return "";
        }
    }

    /// <summary>
    /// Get available day today summary record
    /// </summary>
    /// <returns></returns>
    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static void Send_Promo_Mail()
    {
        try
        {
            // The user id is fixed rather than read from the session, so the mail content does not
            // depend on who calls the method.
            string strUserId = "10586";
            ShareStock objStockExport = new ShareStock();
            // The export runs first and before the row count is known, so it happens even when no
            // mail is sent; an exception from it skips everything after it.
            objStockExport.ExportWebStockForPromoMail();
            DataTable dtStockList = DataQuery.GetStoneListForPramotionForSendMail_DataTable(strUserId);
            // With zero rows the method returns quietly, and no body is built or sent.
            if (dtStockList.Rows.Count > 0)
            {
                // Each row's image is looked up under the newer prefix first and falls back to the
                // older one; only the newer location is checked for existence.
                string ImageUrlNew = "https://s3.ap-south-1.amazonaws.com/stock-images-bucket/viewer3/RealImages/";
                string ImageUrlOld = "https://s3.ap-south-1.amazonaws.com/stock-images-bucket/RealImages/";

                AmazonS3Client amazon_s3_client = null;
                string bucket_name;
                string access_key;
                string secret_key;
                string bucket_url;

                access_key = "<AWS_ACCESS_KEY>";
                secret_key = "<AWS_SECRET_KEY>";
                bucket_name = "stock-images-bucket";
                bucket_url = ConfigurationManager.AppSettings["S3ServiceURL"];
                AmazonS3Config config_s3_client = new AmazonS3Config
                {
                    ServiceURL = bucket_url
                };
                // The client is built once from the configured service URL and reused for every
                // row's existence check in the loop.
                amazon_s3_client = new AmazonS3Client(access_key, secret_key, config_s3_client);

                // The body is one HTML string grown by concatenation; the head carries only
                // responsive style rules, and most styling is written inline on each element.
                string MailBody = "<!DOCTYPE HTML PUBLIC '-//W3C//DTD HTML 3.2//EN'>";
                MailBody += "<html lang='en'>";
                MailBody += "<head>";
                MailBody += "<title></title>";                
                MailBody += "<meta content='text/html;charset=utf-8' http-equiv='Content-Type' charset='ISO-8859-1'>";
                MailBody += "<meta name='viewport' content='width=device-width, initial-scale=1'>";
                MailBody += "<meta http-equiv='X-UA-Compatible' content='IE=edge' />";
                MailBody += "<style>";
                // These media queries cover widths from 320 to 500 pixels and shrink the margin of
                // #tblBlock, the font of #btnBuy and the detail tables, and the minimum card
                // width. The 375–475 and 412–500 ranges overlap, so between 412 and 475 the later
                // rule wins.
                MailBody += "@media screen and(min-width: 375px) and (max-width: 475px) { #tblBlock { margin-left: 1.5%; } #btnBuy{ font-size: 12px; }#tblBlock .col-md-4 { min-width: 175px !important; }}";
                MailBody += " @media screen and (min-width: 360px) and (max-width: 374px) { #tblBlock { margin-left: 1%; } #btnBuy,.tblDetail tbody{ font-size: 11px; }#tblBlock .col-md-4 { min-width: 170px !important; }} ";
                MailBody += "@media screen and(min-width: 320px) and (max-width: 359px) { #tblBlock { margin-left: 2%; } #btnBuy,.tblDetail tbody{ font-size: 10px; }#tblBlock .col-md-4{ min-width: 147px !important; }}";
                MailBody += "@media screen and (min-width: 412px) and (max-width: 500px) { #tblBlock { margin-left: 2%; }#btnBuy,.tblDetail tbody{ font-size: 12px; } #tblBlock .col-md-4{ min-width: 192px !important; }}";
                MailBody += "</style></head>";
                 
                MailBody += "<body style='width:100%;margin:1px;padding:0;font-family: arial;'>";
                MailBody += "<div class='container'>";
                MailBody += "<div class='row'>";

                MailBody += "<span style='font-size: 15px;'><b>Dear Valued Customer,</b></span><br/>";
                MailBody += "<br/>";
                MailBody += "<span style='font-size: 15px;'>We have attached an updated GIA Stock file below, detailed information of these stones are available on our website, you can register yourself at www.gemhouse.example</span><br/>";
                MailBody += "<span style='font-size: 15px;'>We will be more than happy for any further assitance needed at your end.</span><br/><br/>";

                // The banner path is the PromoImgPath setting plus the upper-cased weekday name
                // plus a fixed file name. For example, on a Monday with setting "X/" it becomes
                // "X/MONDAY/SydneyPromo.jpg", so one folder per weekday is expected.
                string MainImageUrl = System.Configuration.ConfigurationManager.AppSettings["PromoImgPath"] + Convert.ToString(System.DateTime.Today.DayOfWeek)
                .ToUpper() + "/SydneyPromo.jpg";

                MailBody += "<div id='tblBlock' class='col-md-12' style='margin-left: 0.5%;width:100%;float:left;position:relative;min-height:1px;'>";
                MailBody += "<div class='form-group' style='margin-bottom: 6px;' id='MainImg'>";
                 MailBody += "<a href='http://gemhouse.example/' target='_blank'><img style='max-width:670px;min-width:210px;width:100%;' src='" + MainImageUrl + "' alt='Gem House' title='Gem House'/></a>";
                MailBody += "</div></div>";

                MailBody += "<div class='col-md-12' style='width:100%;float:left;position:relative;min-height:1px;'>";

                // One card is emitted per row, in the DataTable's row order; each card is 29% wide
                // and floats left, which lays out roughly three per line.
                for (int i = 0; i < dtStockList.Rows.Count; i++)
                {
                    // PACKET_NO drives the detail link, the image file name and the first table
                    // value; Convert.ToString yields an empty string for DBNull.
                    string strDetailURL = "http://gemhouse.example/DiamondView.aspx?pid=" + Convert.ToString(dtStockList.Rows[i]["PACKET_NO"]);

                    MailBody += "<div class='col-md-4' style='margin:0.5%;cursor:pointer;width:29%;float:left;position:relative;min-height:1px;border: 1px solid lightgrey;min-width:158px;'>";
                    MailBody += "<div class='panel panel-default' style='border-color:#ddd;background-color:#fff;border: 1px solid transparent;border-radius:4px;box-shadow: 0 1px 1px rgba(0,0,0,0.05);'>";
                    MailBody += "<div class='panel-body' style='padding: 8px;'>";
                    MailBody += "<div class='form-group' style='margin-bottom: 6px;'>";

                    // The prefix is passed as part of the bucket argument and the key is the
                    // packet number plus ".jpg". Exists makes one S3 request per row, and an S3
                    // error reaches the outer catch and is rethrown.
                    S3FileInfo s3FileInfo = new S3FileInfo(amazon_s3_client, bucket_name + "/viewer3/RealImages", Convert.ToString(dtStockList.Rows[i]["PACKET_NO"]) + ".jpg");
                    string ImageUrl;
                    // For packet "A1", if viewer3/RealImages/A1.jpg exists the new URL is used;
                    // otherwise the old RealImages URL is used without any check.
                    if (s3FileInfo.Exists) { ImageUrl = ImageUrlNew + Convert.ToString(dtStockList.Rows[i]["PACKET_NO"]) + ".jpg"; }
                    else { ImageUrl = ImageUrlOld + Convert.ToString(dtStockList.Rows[i]["PACKET_NO"]) + ".jpg"; }
                    // The image links to the same detail page as the button further down.
                    MailBody += "<center style='display: block;text-align:-webkit-center;'><a href='" + strDetailURL + "' targer='_blank'><img style='width:94%;' src='" + ImageUrl + "' /></a></center></div>";

                    MailBody += "<div class='form-group' style='margin-bottom: 15px;'>";
                    // Each table row pairs a bold navy label with the column value converted by
                    // Convert.ToString, so null database values appear as empty cells.
                    MailBody += "<table class='tblDetail' style='width:100%;max-width:800px;margin-bottom:20px;min-width:100px;font-size:11px;'><tbody style='display: table-row-group;vertical-align: middle;border-color: inherit;'>";
                    MailBody += "<tr><td style='text-align:center;padding: 2px;border-top: 1px solid #ddd;font-weight: bold;color: navy;'>Packet&nbsp;No</td>";
                    MailBody += "<td style='text-align:center;padding: 2px;border-top: 1px solid #ddd;font-weight:bold;'>" + Convert.ToString(dtStockList.Rows[i]["PACKET_NO"]) + "</td></tr>";
                    MailBody += "<tr><td style='text-align:center;padding: 2px;border-top: 1px solid #ddd;font-weight: bold;color: navy;'>Report&nbsp;No</td>";
                    MailBody += "<td style='text-align:center;padding: 2px;border-top: 1px solid #ddd;font-weight:bold;'>" + Convert.ToString(dtStockList.Rows[i]["REPORT_NO"]) + "</td></tr>";
                    MailBody += "<tr><td style='text-align:center;padding: 2px;border-top: 1px solid #ddd;font-weight: bold;color: navy;'>Cts</td>";
                    MailBody += "<td style='text-align:center;padding: 2px;border-top: 1px solid #ddd;font-weight:bold;'>" + Convert.ToString(dtStockList.Rows[i]["CTS"]) + "</td></tr>";
                    MailBody += "<tr><td style='text-align:center;padding: 2px;border-top: 1px solid #ddd;font-weight: bold;color: navy;'>Color</td>";
                    MailBody += "<td style='text-align:center;padding: 2px;border-top: 1px solid #ddd;font-weight:bold;'>" + Convert.ToString(dtStockList.Rows[i]["COLOR"]) + "</td></tr>";
                    MailBody += "<tr><td style='text-align:center;padding: 2px;border-top: 1px solid #ddd;font-weight: bold;color: navy;'>Purity</td>";
                    MailBody += "<td style='text-align:center;padding: 2px;border-top: 1px solid #ddd;font-weight:bold;'>" + Convert.ToString(dtStockList.Rows[i]["PURITY"]) + "</td></tr>";
                    MailBody += "<tr><td style='text-align:center;padding: 2px;border-top: 1px solid #ddd;font-weight: bold;color: navy;'>Cut</td>";
                    MailBody += "<td style='text-align:center;padding: 2px;border-top: 1px solid #ddd;font-weight:bold;'>" + Convert.ToString(dtStockList.Rows[i]["CUT"]) + "</td></tr>";
                    MailBody += "<tr><td style='text-align:center;padding: 2px;border-top: 1px solid #ddd;font-weight: bold;color: navy;'>Polish</td>";
                    MailBody += "<td style='text-align:center;padding: 2px;border-top: 1px solid #ddd;font-weight:bold;'>" + Convert.ToString(dtStockList.Rows[i]["POLISH"]) + "</td></tr>";
                    MailBody += "<tr><td style='text-align:center;padding: 2px;border-top: 1px solid #ddd;font-weight: bold;color: navy;'>Symm</td>";
                    MailBody += "<td style='text-align:center;padding: 2px;border-top: 1px solid #ddd;font-weight:bold;'>" + Convert.ToString(dtStockList.Rows[i]["SYMM"]) + "</td></tr>";
                    MailBody += "<tr><td style='text-align:center;padding: 2px;border-top: 1px solid #ddd;font-weight: bold;color: navy;'>Fls</td>";
                    MailBody += "<td style='text-align:center;padding: 2px;border-top: 1px solid #ddd;font-weight:bold;'>" + Convert.ToString(dtStockList.Rows[i]["FLS"]) + "</td></tr>";
                    // The last row is shaded and appends a percent sign to DISC_PER, so a value of
                    // 12 shows as "12%".
                    MailBody += "<tr style='background-color:lightgray;text-decoration:blink;'><td style='text-align:center;border-bottom: 1px solid #ddd;padding: 2px;border-top: 1px solid #ddd;font-weight: bold;color: navy;'>Discount</td>";
                    MailBody += "<td style='text-align:center;border-bottom: 1px solid #ddd;padding: 2px;border-top: 1px solid #ddd;font-weight:bold;'>" + Convert.ToString(dtStockList.Rows[i]["DISC_PER"]) + "%</td></tr></tbody></table>";
                    // The button reuses the detail URL built at the top of the loop.
                    MailBody += "<center style='display: block;text-align:-webkit-center;'><a id='btnBuy' style='text-decoration:none;cursor:pointer;padding:6px 12px;border-radius: 4px;color:#fff;background-color:#d9534f;border-color:#d43f3a;' href='" + strDetailURL + "' target='_blank'>Buy&nbsp;Now&nbsp;/&nbsp;Info</a></center>";
                    // These four closes match the card, panel, panel-body and detail form-group
                    // divs; the image form-group was already closed after its center element.
                    MailBody += "</div>";
                    MailBody += "</div>";
                    MailBody += "</div>";
                    MailBody += "</div>";
                }
                // Closes the full-width wrapper that holds all the cards.
                MailBody += "</div>";                

                MailBody += "<br/><br/><br/>";
                MailBody += "<div class='col-md-12' style='width:94%;float: left;'>";
                MailBody += "<div class='form-group'>";
                // The footer links and icon are fixed and do not depend on the rows.
                MailBody += "<center style='display: block;text-align:-webkit-center;'><a style='cursor:pointer;font-weight:bold;text-decoration: none;cursor:pointer;padding: 6px 12px;border-radius: 4px;color:#fff;background-color:#6666ff;border-color:#6666ff;' href='http://gemhouse.example/files/stock/Stock_Promo.xlsx'><img style='vertical-align:middle;width:40px;height:40px;'src='http://gemhouse.example/files/ftpfiles/ExcelIcon2.png' alt='Download Excel'/>&nbsp;Download ExcelSheet Of Our Stock</a></center>";
                MailBody += "</div>";
                MailBody += "<div class='form-group' style='margin-bottom: 14px;margin-top:5px;'>";
                MailBody += "<center style='display: block;text-align:-webkit-center;'><a style='cursor:pointer;font-weight:bold;text-decoration: none;cursor:pointer;padding: 6px 12px;border-radius: 4px;color:#fff;background-color:#6666ff;border-color:#6666ff;' href='http://gemhouse.example/' target='_blank'>For more details.</a></center>";
                MailBody += "</div>";
                MailBody += "<div class='form-group' style='margin-bottom: 10px;'>";
                MailBody += "<center style='display: block;text-align:-webkit-center;'><a style='cursor:pointer;font-weight:bold;text-decoration: none;cursor:pointer;padding: 6px 12px;border-radius: 4px;color:#fff;background-color:#6666ff;border-color:#6666ff;' href='http://gemhouse.example/' target='_blank'>www.gemhouse.example</a></center>";
                MailBody += "</div>";
                MailBody += "</div>";
                
                // Closes the row and container divs opened right after the body tag.
                MailBody += "</div></div>";
                MailBody += "</body></html>";
                // SendMail swallows its own exceptions and returns false, so this converts a
                // failed send back into an exception the script caller can see.
                if (!SendMail(MailBody))
                {
                    throw new SmtpException("Promo mail could not be sent.");
                }
            }
        }
        catch (Exception ex)
        {
            // A bare rethrow keeps the original stack trace, so errors from the export, query, S3
            // checks or sending all reach the caller unchanged.
            throw;
        }
    }


    /// <summary>
    /// Sends the given HTML as a high-priority mail and returns true only if SmtpClient.Send
    /// completes without throwing.
    /// </summary>
    public static bool SendMail(string MsgBody)
    {
        try
        {
            MailMessage mail = new MailMessage();
            SmtpClient SmtpServer = new SmtpClient(ConfigurationManager.AppSettings["SmtpHost"]);
            mail.From = new MailAddress(@"promo@mailer.example");
            // The sender address is also the only recipient, added as Bcc; the message has no To
            // addresses.
            mail.Bcc.Add(Convert.ToString(@"promo@mailer.example"));
            mail.Priority = MailPriority.High;
            mail.IsBodyHtml = true;
            // The subject date uses the server's local time, formatted as day, abbreviated month
            // name and four-digit year under the current culture.
            mail.Subject = "GEM HOUSE : GIA STOCK " + Convert.ToString(DateTime.Now.ToString("dd-MMM-yyyy"));
            mail.Body = Convert.ToString(MsgBody);
            // int.Parse throws when SmtpPort is missing or not numeric; that exception is caught
            // below and reported as false.
            SmtpServer.Port = int.Parse(ConfigurationManager.AppSettings["SmtpPort"]);
            // The password is read from an appSettings key built by prefixing the sender address
            // with "SmtpPassword.".
            SmtpServer.Credentials = new System.Net.NetworkCredential("promo@mailer.example", System.Configuration.ConfigurationManager.AppSettings["SmtpPassword.promo@mailer.example"]);
            // With EnableSsl set, SmtpClient upgrades the connection with STARTTLS before sending.
            SmtpServer.EnableSsl = true;
            SmtpServer.Send(mail);
            return true;
        }
        catch (Exception ex)
        {
            // Every failure, from configuration to delivery, collapses to false, so the caller
            // gets no detail about the cause.
            return false;
        }
    }
}
