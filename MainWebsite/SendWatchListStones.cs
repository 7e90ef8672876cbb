/*
 * Mails each customer's watch-list stones as an Excel attachment and an HTML grid, to the customer
 * and to their salesman. Send_Watch_List_Stones reads one row per customer and builds a stock
 * filter from that row. It fetches the matching stones, trims the column layout, writes the Excel
 * file and renders the grid. It then calls SendNotificationMail twice, client first and salesman
 * second. The two calls share one file on disk, and the salesman call deletes it afterwards.
 */
using System;
using System.Data;
using System.Configuration;
using System.Linq;
using System.Web;
using System.Net.Mail;
using System.IO;
using System.Net;

namespace MainWebsite
{
    public class SendWatchListStones
    {

        /// <summary>
        /// Runs one pass over every returned customer row. The outer catch traces failures of the
        /// initial query, and the inner catch traces failures for a single customer.
        /// </summary>
        public static void Send_Watch_List_Stones()
        {
                PribevioSqlDB MyfssDB = new PribevioSqlDB();
                MainExcelExport MyExcelExport = new MainExcelExport();
                try
                {
                    // Each row carries a comma-separated list of packet numbers in
                    // STONES_IN_WATCH_LIST, along with the customer's and the salesman's names and
                    // emails.
                    DataTable Customer = MyfssDB.GetData("GET_WATCH_LIST_STONES_FOR_SEND_MAIL");
                    if (Customer.Rows.Count > 0)
                    {
                        for (var j = 0; j < Customer.Rows.Count; j++)
                        {
                            // When one customer fails, the error is traced and the loop continues
                            // with the next row, so that customer's mails are skipped.
                            try
                            {
                           
                            // The packet list goes inside IN(...) as it stands, and only stones
                            // with STATUS = 1 match. For example, "A1,B2" gives " AND PACKET_NO IN
                            // (A1,B2) AND STATUS = 1".
                            var StoneIdData = " AND PACKET_NO IN (" + Convert.ToString(Customer.Rows[j]["STONES_IN_WATCH_LIST"]) + ") AND STATUS = 1";
                            var CustomerEmail = Convert.ToString(Customer.Rows[j]["CUSTOMER_EMAIL"]);
                            var CustomerEmailName = Convert.ToString(Customer.Rows[j]["CUSTOMER_NAME"]);
                            var SalesmanEmail = Convert.ToString(Customer.Rows[j]["SALESMAN_EMAIL"]);
                            var SalesmanEmailName = Convert.ToString(Customer.Rows[j]["SALESMAN_NAME"]);
                            System.IO.DirectoryInfo dir = null;
                            var MsgBody = "";
                            DataTable MyResultPP = new DataTable();
                            // Table 0 holds the stone rows and table 1 holds a layout row with
                            // comma lists COLUMN_LIST and CAPTION. A null data set or an empty
                            // table 0 sends nothing for this customer.
                            DataSet MyDataSetValues = ManageStock.GetWebStockDataSet("", "10586", "0", "FULL", StoneIdData, "0", "0", "", 0);
                            if (MyDataSetValues != null)
                            {
                                if (MyDataSetValues.Tables[0].Rows.Count > 0)
                                {
                                    MyResultPP = new DataTable();
                                    MyResultPP = MyDataSetValues.Tables[1];
                                    DataTable MyResultCol = new DataTable();
                                    MyResultCol.Columns.Add("COLUMN_NAME", typeof(string));
                                    MyResultCol.Columns.Add("CAPTION", typeof(string));
                                    // Column names and captions are paired by position, so index h
                                    // in col belongs with index h in cap further down.
                                    string[] col = MyResultPP.Rows[0]["COLUMN_LIST"].ToString().Split(',');
                                    string[] cap = MyResultPP.Rows[0]["CAPTION"].ToString().Split(',');

                                    // Drops internal columns from the exported layout; each Where
                                    // removes every entry equal to the name.
                                    col = col.Where(s => s != "MEMO_SALESMAN").ToArray();
                                    col = col.Where(s => s != "LAB_LINK").ToArray();
                                    col = col.Where(s => s != "MAX_QUOTE_LIMIT").ToArray();
                                    col = col.Where(s => s != "CANADA_LOGO").ToArray();
                                    col = col.Where(s => s != "LOCATION").ToArray();
                                    col = col.Where(s => s != "TRANS_ID").ToArray();
                                    col = col.Where(s => s != "NEW_STOCK").ToArray();
                                    col = col.Where(s => s != "MAX_QUOTE_LIMIT").ToArray();
                                    col = col.Where(s => s != "PROPORTION").ToArray();
                                    col = col.Where(s => s != "HOLD_SALESMAN").ToArray();
                                    col = col.Where(s => s != "STONE_VIEW_CNT").ToArray();
                                    col = col.Where(s => s != "MEMO_VIEW_CNT").ToArray();
                                    col = col.Where(s => s != "FINAL_DISC_PER" && s != "FINAL_NET_VALUE" && s != "FINAL_NET_RATE").ToArray();

                                    // Caption filters remove by display text, matching the column
                                    // names dropped above, so that the two arrays stay aligned by
                                    // position.
                                    cap = cap.Where(s => s != "Memo Salesman").ToArray();
                                    cap = cap.Where(s => s != "LAB_LINK").ToArray();
                                    cap = cap.Where(s => s != "Max Quote Limit").ToArray();
                                    cap = cap.Where(s => s != "Canada Logo").ToArray();
                                    cap = cap.Where(s => s != "LOCATION").ToArray();
                                    cap = cap.Where(s => s != "Location").ToArray();
                                    cap = cap.Where(s => s != "TRANS_ID").ToArray();
                                    cap = cap.Where(s => s != "New Stock").ToArray();
                                    cap = cap.Where(s => s != "Max Quote Limit").ToArray();
                                    cap = cap.Where(s => s != "Proportion").ToArray();
                                    cap = cap.Where(s => s != "Hold Salesman").ToArray();
                                    cap = cap.Where(s => s != "Stone View").ToArray();
                                    cap = cap.Where(s => s != "Memo View").ToArray();
                                    cap = cap.Where(s => s != "Max_Quote_Limit" && s != "Max_Quote_Limit").ToArray();

                                    // The Final Disc caption carries a suffix in parentheses, so
                                    // its exact text is rebuilt from the first caption that
                                    // contains it. For example, "Final Disc(%)" splits to "%)",
                                    // which rebuilds to "Final Disc(%)". That caption is removed
                                    // together with Final Value and Final Rate, and the loop stops
                                    // after the first match.
                                    foreach (string st in cap)
                                    {
                                        if (st.IndexOf("Final Disc") != -1)
                                        {
                                            string finaldata = "Final Disc(" + st.Split('(')[1].ToString();
                                            cap = cap.Where(s => s != finaldata && s != "Final Value" && s != "Final Rate").ToArray();

                                            break;
                                        }
                                    }

                                    String columnList = "";
                                    // Builds the layout table that both the Excel export and the
                                    // HTML grid read, pairing each remaining column with the
                                    // caption at the same index.
                                    for (var h = 0; h <= col.Length - 1; h++)
                                    {
                                        var MyDataRow = MyResultCol.NewRow();
                                        MyDataRow["COLUMN_NAME"] = col[h].ToString();
                                        MyDataRow["CAPTION"] = cap[h].ToString();
                                        MyResultCol.Rows.Add(MyDataRow);
                                        columnList = columnList + col[h].ToString() + ",";
                                    }

                                    var tt = new DataTable();
                                    tt = MyDataSetValues.Tables[0];
                                    // Files are written under Files\Stock in the application root.
                                    // GenerateWebExcel returns a file name, which is joined to
                                    // that folder to give the attachment path.
                                    var Path1 = Path.Combine(HttpRuntime.AppDomainAppPath, "Files\\Stock");
                                    dir = new DirectoryInfo(Path1);
                                    var str = "";
                                    str = MyExcelExport.GenerateWebExcel(dir, tt, MyResultCol, null, "", "", "");
                                    var AttachmentPath = Path.Combine(Path1 + "\\" + str);
                                    // The same stone rows and layout are rendered as an HTML grid,
                                    // which becomes the core of the mail body.
                                    MsgBody += MainWebsite.Page_Class.EmailUtility.CreateStockGrid(tt, MyResultCol, null, Convert.ToBoolean(0));


                                    // The client is mailed before the salesman because the
                                    // salesman call deletes the shared attachment file once it has
                                    // sent.
                                    SendNotificationMail(CustomerEmail, CustomerEmailName, AttachmentPath, MsgBody, "Client", "");
                                    SendNotificationMail(SalesmanEmail, SalesmanEmailName, AttachmentPath, MsgBody, "Salesman", CustomerEmailName);

                                }
                            }
                            }
                            catch (Exception ex)
                            {
                                System.Diagnostics.Trace.TraceError(ex.ToString());
                            }

                        }
                    }



                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.TraceError(ex.ToString());
                }
            
        }

        /// <summary>
        /// Sends one HTML mail with the Excel file attached. A UserType of "Salesman" adds the
        /// client's name to the greeting text. Exceptions are swallowed, and finally disposes the
        /// message and the SMTP client.
        /// </summary>
        public static void SendNotificationMail(string EmailID, string Name,string AttachmentPath,string MsgBody,string UserType,string ClientName)
        {
                MailMessage msg = new MailMessage();
                SmtpClient client = new SmtpClient("smtp.gmail.com");
                try
                {
                    msg.From = new MailAddress("sales@stonetrader.example");
                    msg.To.Add(EmailID);

                    msg.Priority = (MailPriority)(MailPriority.High);
                    msg.IsBodyHtml = true;
                    msg.Subject = "Rallerex Watch List Stone(s)";

                    // Fixed HTML signature appended after the stone grid.
                    string sign = "<br/><br/><br/><br/><br/><br/><table align='left' style='width: 800px; font-family:Verdana,Geneva,Tahoma,sans - serif; font - size:14px; float:left; color:#000000;margin-top:10px;padding-top:20px'><tbody><tr><td><strong>Rallerex Jewellery &amp; Diamonds Pvt. Ltd.</strong><br></td></tr> <tr><td align='left'><a href='http://sales@stonetrader.example' target='_blank'>sales@stonetrader.example</a></td></tr> <tr><td align='left'>Phone No 1:+00-00-00000000</td></tr><tr><td align='left'>Phone No 2:+00-00-00000001</td></tr><tr><td align='left'>Unit 1, Example Tower, Example Street,</td></tr><tr><td>Please log on to <a href='http://www.stonetrader.example' target='_blank'>www.stonetrader.example</a> to check our inventory</td><td></td></tr><tr><td align='left'><img src='http://www.stonetrader.example/Images/logo.png' height='80px'></td></tr></tbody></table>";
                    // With UserType "Salesman" and ClientName "X", the text reads "... Watch List
                    // Stone(s) Added By Your Client : X From ...". Any other UserType omits that
                    // part.
                    msg.Body = "Dear " + Name + ", <br/> Please Find Attached Excelsheet Of Watch List Stone(s) " + (UserType == "Salesman" ? "Added By Your Client : " + ClientName : "") + " From Rallerex Inventory.<br/><br/>" + MsgBody + sign;
                    Attachment attachment;
                    // The attachment reads the file at AttachmentPath, so the file must still
                    // exist when the client's mail is built.
                    attachment = new Attachment(AttachmentPath);
                    msg.Attachments.Add(attachment);
                    // Port 587 with EnableSsl upgrades the connection to TLS. The password is read
                    // from an app setting keyed by the sender address.
                    client.Port = 587;
                    client.Credentials = new NetworkCredential("sales@stonetrader.example", System.Configuration.ConfigurationManager.AppSettings["SmtpPassword.sales@stonetrader.example"]);
                    client.EnableSsl = true;

                    // Mail goes out only when IsMailSend is exactly "Y". The rest of the method,
                    // including the file deletion, runs either way.
                    if (System.Configuration.ConfigurationManager.AppSettings["IsMailSend"] == "Y")
                    {
                        client.Send(msg);
                    }

                    // Disposing the message releases the attachment's file stream before the
                    // deletion below tries to remove the file.
                    msg.Dispose();
                    // Only the non-Client call deletes the file, since the client call runs first
                    // and needs the same file.
                    if (UserType != "Client" && File.Exists(AttachmentPath))
                    {
                        File.Delete(AttachmentPath);
                    }

                }
                catch (Exception ex)
                {
                }
                finally
                {
                    // Runs on success and on failure, so the message and the SMTP client are
                    // released even when building or sending throws.
                    msg.Dispose();
                    client.Dispose();
                }
        }


    }
}
