/*
 * Builds one HTML promotional email from a list of stones and sends it to each salesman address
 * that the data layer returns. SendPromotionalMailDaily fetches the stone rows and opens an S3
 * client to look up each stone's picture. It appends one linked card per row to a single growing
 * string, closes the page with two download links, then passes the finished body and the table to
 * SendMail. SendMail builds a fresh message and SMTP client for each recipient and sends the same
 * body to each. Both methods catch exceptions and write them to trace output rather than throwing
 * them to the caller.
 */
using MainWebsite;
using MainWebsite.DataClass;
using MainWebsite.Page_Class;
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Net;
using System.Net.Mail;
using Amazon.S3;
using Amazon.S3.IO;
using System.Data.OleDb;
using System.Configuration;

public class PromotionalMail
{
    /// <summary>
    /// Takes no input and returns nothing, so the only signs of its outcome are the mail that goes
    /// out and what is traced.
    /// </summary>
    public static void SendPromotionalMailDaily()
    {
        try
        {
            // The salesman ID is fixed here and feeds both the stone query and the sender lookup
            // below, so changing it changes which stock list is promoted.
            string SalesmanID = "10586";
            DataTable _DtPacketLists = DataQuery.GetStoneListForPramotionForSendMail_DataTable(SalesmanID);
            // An empty stone list ends the method here, so no S3 client is created and SendMail is
            // never called.
            if (_DtPacketLists.Rows.Count > 0)
            {
                HttpContext _HttpContext = HttpContext.Current;
                PribevioSqlDB _PribevioSqlDB = new PribevioSqlDB();
                //-------------Fetch User Credential for Send Mail
                string UserSenderMail = @"SELECT EMAIL_ID,EMAIL_PWD FROM dbo.USER_MAS WHERE USER_ID = '" + SalesmanID + "'";
                _PribevioSqlDB.GetData(UserSenderMail);
                // The first prefix matches the viewer3/RealImages path checked inside the loop,
                // and the second is the plain RealImages folder used as the fallback.
                string S3_MainPath = "https://s3.ap-south-1.amazonaws.com/example-bucket/viewer3/RealImages/";
                string S3_MainPath3 = "https://s3.ap-south-1.amazonaws.com/example-bucket/RealImages/";
                Amazon.S3.AmazonS3Client ObjAmazS3 = null;
                string ObjAmazS3_accessKey = "YOUR_AWS_ACCESS_KEY";
                string ObjAmazS3_secretKey = "YOUR_AWS_SECRET_KEY";
                string ObjAmazS3_bucketName = "example-bucket";
                // The endpoint comes from the S3ServiceURL app setting, so the client's region is
                // set by configuration while the public image prefixes above stay fixed.
                string ObjAmazS3_ServiceURL = ConfigurationManager.AppSettings["S3ServiceURL"];
                var ClientConfgs = new Amazon.S3.AmazonS3Config { ServiceURL = ObjAmazS3_ServiceURL };
                // One client is created before the loop and reused for every per-stone existence
                // check.
                ObjAmazS3 = new Amazon.S3.AmazonS3Client(ObjAmazS3_accessKey, ObjAmazS3_secretKey, ClientConfgs);

                // The whole body lives in one string, and the html, body, container, row and
                // col-md-12 elements opened here stay open until the closing tags appended after
                // the loop.
                string strVariable = "<!DOCTYPE HTML PUBLIC '-//W3C//DTD HTML 3.2//EN'>" +
                "<html lang='en'><head><title></title>" +
                "<meta content='text/html;charset=utf-8' http-equiv='Content-Type' charset=ISO-8859-1>" +
                "</head>" +
                "<body style='width:100%;margin:0;padding:0;'>" +
                    "<div class='container'>" +
                        "<div class='row'>" +
                            "<div class='col-md-12' style='width:100%;float:left;position:relative;min-height:1px;'>";
                // Each row becomes one card that is 29% wide and floats left, so about three cards
                // sit on a line in mail clients that honour the inline styles.
                for (int j = 0; j < _DtPacketLists.Rows.Count; j++)
                {
                    // The packet number ties a card together: it forms the detail-page link, the
                    // image file name and the first table row. For example, packet 1234 gives
                    // pid=1234 on the detail page.
                    string url_to_navigate_to = "https://stonetrade.example/DiamondView.aspx?pid=" + _DtPacketLists.Rows[j]["PACKET_NO"];
                    strVariable += "<a style='cursor:pointer;' href='" + url_to_navigate_to + "'>" +
                    "<div class='col-md-4' style='cursor:pointer;width:29%;float:left;position:relative;min-height:1px;border: 1px solid lightgrey;margin:0.5%;min-width:158px;'>" +
                        "<div class='panel panel-default' style='border-color:#ddd;background-color:#fff;border: 1px solid transparent;border-radius:4px;box-shadow: 0 1px 1px rgba(0,0,0,.05);'>" +
                            "<div class='panel-body' style='padding: 10px;'>" +
                        "<div class='form-group' style='margin-bottom: 6px;'>";
                    // The bucket argument carries the bucket plus folder path and the key is
                    // PACKET_NO.jpg. Reading Exists then queries S3 once per stone, so a long list
                    // means one round trip per row.
                    Amazon.S3.IO.S3FileInfo ObjAmazS3FileInfo = new Amazon.S3.IO.S3FileInfo(ObjAmazS3, ObjAmazS3_bucketName + "/" + "viewer3" + "/" + "RealImages", _DtPacketLists.Rows[j]["PACKET_NO"] + ".jpg");
                    //Use the second folder when the image is not in the first one
                    string StrFullPath = (ObjAmazS3FileInfo.Exists == false) ? S3_MainPath3 : S3_MainPath;
                    // For example, packet 1234 not found under viewer3 yields the RealImages
                    // prefix followed by 1234.jpg.
                    string ImagePath = StrFullPath + _DtPacketLists.Rows[j]["PACKET_NO"] + ".jpg";
                    // Column values enter the HTML through string concatenation of the DataRow
                    // indexer result, so a DBNull value renders as an empty cell. The discount row
                    // appends a percent sign, so a DISC_PER of 12.5 shows as 12.5%.
                    strVariable +=
                        "<center style='display: block;text-align:-webkit-center;'>" +
                            "<a href='" + url_to_navigate_to + "' targer='_blank'>" +
                                "<img style='width:94%;' src='" + ImagePath + "' />" +
                            "</a>" +
                        "</center>" +
                        "</div>" +
                        "<div class='form-group' style='margin-bottom: 15px;'>" +
                            "<table class='' style='width:100%;max-width:800px;margin-bottom:20px;min-width:100px;font-size:12px;'>" +
                                "<tbody style='display: table-row-group;vertical-align: middle;border-color: inherit;'>" +
                                    "<tr>" +
                                        "<td style='text-align:center;padding: 2px;border-top: 1px solid #ddd;font-weight: bold;color: navy;'>Packet&nbsp;No</td>" +
                                        "<td style='text-align:center;padding: 2px;border-top: 1px solid #ddd;font-weight:bold;'>" + _DtPacketLists.Rows[j]["PACKET_NO"] + "</td>" +
                                    "</tr>" +
                                    "<tr>" +
                                        "<td style='text-align:center;padding: 2px;border-top: 1px solid #ddd;font-weight: bold;color: navy;'>Report&nbsp;No</td>" +
                                        "<td style='text-align:center;padding: 2px;border-top: 1px solid #ddd;font-weight:bold;'>" + _DtPacketLists.Rows[j]["REPORT_NO"] + "</td>" +
                                    "</tr>" +
                                    "<tr>" +
                                        "<td style='text-align:center;padding: 2px;border-top: 1px solid #ddd;font-weight: bold;color: navy;'>Cts</td>" +
                                        "<td style='text-align:center;padding: 2px;border-top: 1px solid #ddd;font-weight:bold;'>" + _DtPacketLists.Rows[j]["CTS"] + "</td>" +
                                    "</tr>" +
                                    "<tr>" +
                                        "<td style='text-align:center;padding: 2px;border-top: 1px solid #ddd;font-weight: bold;color: navy;'>Color</td>" +
                                        "<td style='text-align:center;padding: 2px;border-top: 1px solid #ddd;font-weight:bold;'>" + _DtPacketLists.Rows[j]["COLOR"] + "</td>" +
                                    "</tr>" +
                                    "<tr>" +
                                        "<td style='text-align:center;padding: 2px;border-top: 1px solid #ddd;font-weight: bold;color: navy;'>Purity</td>" +
                                        "<td style='text-align:center;padding: 2px;border-top: 1px solid #ddd;font-weight:bold;'>" + _DtPacketLists.Rows[j]["PURITY"] + "</td>" +
                                    "</tr>" +
                                    "<tr>" +
                                        "<td style='text-align:center;padding: 2px;border-top: 1px solid #ddd;font-weight: bold;color: navy;'>Cut</td>" +
                                        "<td style='text-align:center;padding: 2px;border-top: 1px solid #ddd;font-weight:bold;'>" + _DtPacketLists.Rows[j]["CUT"] + "</td>" +
                                    "</tr>" +
                                    "<tr>" +
                                        "<td style='text-align:center;padding: 2px;border-top: 1px solid #ddd;font-weight: bold;color: navy;'>Polish</td>" +
                                        "<td style='text-align:center;padding: 2px;border-top: 1px solid #ddd;font-weight:bold;'>" + _DtPacketLists.Rows[j]["POLISH"] + "</td>" +
                                    "</tr>" +
                                    "<tr>" +
                                        "<td style='text-align:center;padding: 2px;border-top: 1px solid #ddd;font-weight: bold;color: navy;'>Symm</td>" +
                                        "<td style='text-align:center;padding: 2px;border-top: 1px solid #ddd;font-weight:bold;'>" + _DtPacketLists.Rows[j]["SYMM"] + "</td>" +
                                    "</tr>" +
                                    "<tr>" +
                                        "<td style='text-align:center;padding: 2px;border-top: 1px solid #ddd;font-weight: bold;color: navy;'>Fls</td>" +
                                        "<td style='text-align:center;padding: 2px;border-top: 1px solid #ddd;font-weight:bold;'>" + _DtPacketLists.Rows[j]["FLS"] + "</td>" +
                                    "</tr>" +
                                    "<tr style='background-color:lightgray;text-decoration:blink;'>" +
                                        "<td style='text-align:center;border-bottom: 1px solid #ddd;padding: 2px;border-top: 1px solid #ddd;font-weight: bold;color: navy;'>Discount</td>" +
                                        "<td style='text-align:center;border-bottom: 1px solid #ddd;padding: 2px;border-top: 1px solid #ddd;font-weight:bold;'>" + _DtPacketLists.Rows[j]["DISC_PER"] + "%</td>" +
                                    "</tr>" +
                                "</tbody>" +
                            "</table>" +
                            "<center style='display: block;text-align:-webkit-center;'>" +
                                "<a style='text-decoration: none;cursor:pointer;padding: 6px 12px;border-radius: 4px;color:#fff;background-color:#d9534f;border-color:#d43f3a;' href='" + url_to_navigate_to + "' target='_blank'>Buy&nbsp;Now&nbsp;/&nbsp;Info</a>" +
                            "</center>" +
                        "</div></div></div></div></a>";
                }
                // Closes the col-md-12 div holding the cards, while the row, container, body and
                // html stay open for the download section. The second button's label comes from
                // the ExcelLinkBtnName app setting, and a missing setting concatenates as empty
                // text, leaving that button without a label.
                strVariable += "</div><br/>";
                //****Custom For Sending Excel
                strVariable += "<div class='col-md-12' style='width:94%;float: left;'>" +
                    //Download Excel Sheet
                                "<div class='form-group' style='margin-bottom: 15px;'>" +
                                    "<center style='display: block;text-align:-webkit-center;'>" +
                                        "<a style='font-weight:bold;text-decoration: none;cursor:pointer;padding: 6px 12px;border-radius: 4px;color:#fff;background-color:#6666ff;border-color:#6666ff;' href='http://stonetrade.example/files/ftpfiles/PromotionStockFile.xlsx'>" +
                                            "<img style='margin-bottom:-18px;height:45px;' src='http://stonetrade.example/files/ftpfiles/ExcelIcon2.png' alt='Download Excel' />" +
                                            "&nbsp;Download ExcelSheet Of Our Stock" +
                                        "</a>" +
                                    "</center>" +
                                "</div>" +
                                "<div class='form-group' style='margin-bottom: 10px;'>" +
                                    "<center style='display: block;text-align:-webkit-center;'>" +
                                       "<a style='font-weight:bold;text-decoration: none;cursor:pointer;padding: 6px 12px;border-radius: 4px;color:#fff;background-color:#6666ff;border-color:#6666ff;' href='http://stonetrade.example/' target='_blank'>" +
                                           System.Configuration.ConfigurationManager.AppSettings["ExcelLinkBtnName"]+
                                       "</a>" +
                                   "</center>" +
                               "</div>" +
                            "</div>";
                
                // Closes the row and container opened in the header, then body and html, so the
                // string is a complete page before it is mailed.
                strVariable += "</div></div></body></html>";
                // The table goes along with the body so SendMail can name it, but only the
                // finished HTML body is mailed.
                SendMail(strVariable, _DtPacketLists);
            }
        }
        catch (Exception ex)
        {
            // A failure while building the body, such as a query or S3 error, ends the run here
            // before anything is sent, because SendMail is the last step and traps its own errors.
            System.Diagnostics.Trace.TraceError("SendPromotionalMailDaily failed: " + ex);
        }
    }
    //--------SEND MAIL FUNCTIONALITY
    public static void SendMail(string MsgBody, DataTable PacketList)
    {
        try
        {
            // Sets the name on the caller's own table object, so the caller also sees the new name
            // after this returns.
            PacketList.TableName = "PromotionStonesList";
            // Recipients come from a second query, and each row's EMAIL_ID gets its own message,
            // so no recipient sees another's address.
            DataTable _DtSalesmanList = DataQuery.GetSalesmanListForSendMail();
            for (int i = 0; i < _DtSalesmanList.Rows.Count; ++i)
            {
              // The inner try keeps one bad address or failed send from stopping the rest, and the
              // loop moves on to the next row.
              try
              {
                // A new message and SMTP client are built for each recipient, so no state carries
                // over from one send to the next.
                MailMessage mail = new MailMessage();
                SmtpClient smtpClient = new SmtpClient("smtp.gmail.com");
                mail.From = new MailAddress("sales@stonetrade.example");
                // Convert.ToString turns a DBNull address into an empty string, which
                // MailAddressCollection.Add rejects with an exception that the inner catch traps.
                mail.To.Add(Convert.ToString(_DtSalesmanList.Rows[i]["EMAIL_ID"]));
                mail.Priority = MailPriority.High;
                mail.IsBodyHtml = true;
                mail.Subject = "Promotion Stock List";
                mail.Body = MsgBody;
                // Port 587 together with EnableSsl makes SmtpClient start in plain text and
                // upgrade with STARTTLS before authenticating.
                smtpClient.Port = 587;
                // The password is read from the app setting whose key is the sender address
                // prefixed with SmtpPassword., so changing the sender also means renaming that
                // setting.
                smtpClient.Credentials = new NetworkCredential("sales@stonetrade.example", ConfigurationManager.AppSettings["SmtpPassword.sales@stonetrade.example"]);
                smtpClient.EnableSsl = true;
                // Send blocks until the server accepts or rejects the message, so recipients are
                // mailed one after another in the order the query returned them.
                smtpClient.Send(mail);
              }
              catch (Exception ex)
              {
                // Only the row index is logged, so matching a failure to a person requires the
                // salesman list in the same order the query returned it.
                System.Diagnostics.Trace.TraceError("Promotional mail to row " + i + " failed: " + ex);
              }
            }
        }
        catch (Exception ex)
        {
            // Reached only when the recipient query or the table rename fails, because errors
            // inside the loop are caught per row.
            System.Diagnostics.Trace.TraceError("SendMail failed: " + ex);
        }
    }
}
