/*
 * Builds an Excel sheet of exclusive stones and mails it from each qualifying salesman's own
 * mailbox to every active customer linked to that salesman. SendExclusiveStonesList fetches a data
 * set of stone rows and a column list. It strips internal columns and pairs each kept column with
 * its caption, and MainExcelExport writes the sheet under Files\Stock. It then loops over salesmen
 * and their customers, calling SendNotificationMail once per customer with the same file path, and
 * deletes the file after every send. The AppSettings flag IsMailSendExclusive turns the whole job
 * on, and IsMailSend decides whether the SMTP send actually happens.
 */
using OfficeOpenXml;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.IO;

namespace MainWebsite
{
    public class ExclusiveStonesNotification
    {
        /// <summary>
        /// Any exception jumps straight to the catch below, which skips the remaining sends and the
        /// File.Delete at the end and reports only through Trace.
        /// </summary>
        public static void SendExclusiveStonesList()
        {
            try
            {
                // The job runs only when the setting is exactly "Y"; a missing setting reads as
                // null and nothing happens.
                if (ConfigurationManager.AppSettings["IsMailSendExclusive"] == "Y")
                {
                    // Table 0 holds the stone rows. Table 1 holds one row whose COLUMN_LIST and
                    // CAPTION fields are comma-separated lists matched by position. A data set
                    // with only one table throws at Tables[1].
                    DataSet ds = ManageStock.GetWebStockDataSet("EXCLUSIVE_LIST", "10586", "0", "EXCL", " AND INT_STAGE NOT IN (''C4'',''C5'')", "0", "0", "0", 0);
                    if (ds != null && ds.Tables[0].Rows.Count > 0)
                    {
                        DataTable dtColumn = new DataTable();
                        string Sentence = string.Empty;
                        string filename = "";
                        string strUploadedFileName = string.Empty;
                        dtColumn = ds.Tables[1];

                        DataTable dt = new DataTable();
                        dt.Columns.Add("COLUMN_NAME", typeof(string));
                        dt.Columns.Add("CAPTION", typeof(string));
                        // The two arrays are parallel: the i-th column name pairs with the i-th
                        // caption, so every removal below has to drop the same positions from
                        // both.
                        string[] columnArray = dtColumn.Rows[0]["COLUMN_LIST"].ToString().Split(',');
                        string[] CaptionArray = dtColumn.Rows[0]["CAPTION"].ToString().Split(',');
                        columnArray = columnArray.Where(s => s != "MEMO_SALESMAN").ToArray();
                        columnArray = columnArray.Where(s => s != "LAB_LINK").ToArray();
                        columnArray = columnArray.Where(s => s != "MAX_QUOTE_LIMIT").ToArray();
                        columnArray = columnArray.Where(s => s != "CANADA_LOGO").ToArray();
                        columnArray = columnArray.Where(s => s != "LOCATION").ToArray();
                        columnArray = columnArray.Where(s => s != "TRANS_ID").ToArray();
                        columnArray = columnArray.Where(s => s != "NEW_STOCK").ToArray();
                        columnArray = columnArray.Where(s => s != "MAX_QUOTE_LIMIT").ToArray();
                        columnArray = columnArray.Where(s => s != "PROPORTION").ToArray();
                        columnArray = columnArray.Where(s => s != "HOLD_SALESMAN").ToArray();
                        columnArray = columnArray.Where(s => s != "STONE_VIEW_CNT").ToArray();
                        columnArray = columnArray.Where(s => s != "MEMO_VIEW_CNT").ToArray();
                        columnArray = columnArray.Where(s => s != "FINAL_DISC_PER" && s != "FINAL_NET_VALUE" && s != "FINAL_NET_RATE").ToArray();

                        // Captions are removed by their display text to mirror the column removals
                        // above. If you remove a column, also remove its caption here. A caption
                        // left behind shifts every later caption one place, so each column would
                        // get the wrong caption.
                        CaptionArray = CaptionArray.Where(s => s != "Memo Salesman").ToArray();
                        CaptionArray = CaptionArray.Where(s => s != "LAB_LINK").ToArray();
                        CaptionArray = CaptionArray.Where(s => s != "Max Quote Limit").ToArray();
                        CaptionArray = CaptionArray.Where(s => s != "Canada Logo").ToArray();
                        CaptionArray = CaptionArray.Where(s => s != "Location").ToArray();
                        CaptionArray = CaptionArray.Where(s => s != "LOCATION").ToArray();
                        CaptionArray = CaptionArray.Where(s => s != "TRANS_ID").ToArray();
                        CaptionArray = CaptionArray.Where(s => s != "New Stock").ToArray();
                        CaptionArray = CaptionArray.Where(s => s != "Max Quote Limit").ToArray();
                        CaptionArray = CaptionArray.Where(s => s != "Proportion").ToArray();
                        CaptionArray = CaptionArray.Where(s => s != "Hold Salesman").ToArray();
                        CaptionArray = CaptionArray.Where(s => s != "Stone View").ToArray();
                        CaptionArray = CaptionArray.Where(s => s != "Memo View").ToArray();
                        CaptionArray = CaptionArray.Where(s => s != "Max_Quote_Limit" && s != "Max_Quote_Limit").ToArray();
                        // The Final Disc caption has a suffix after "(" that varies, so it cannot
                        // be matched as a fixed string. The first caption containing "Final Disc"
                        // is rebuilt from its own text and removed together with "Final Value" and
                        // "Final Rate", matching the three FINAL_ columns dropped above. The loop
                        // breaks at once because CaptionArray has just been replaced.
                        foreach (string arr in CaptionArray)
                        {
                            if (arr.IndexOf("Final Disc") != -1)
                            {
                                // A matching caption with no "(" leaves Split with a single
                                // element, so [1] throws and the job ends in the catch.
                                string finaldata = "Final Disc(" + arr.Split('(')[1].ToString();
                                CaptionArray = CaptionArray.Where(s => s != finaldata && s != "Final Value" && s != "Final Rate").ToArray();
                                break;
                            }
                        }
                        string r = "";
                        // This builds the mapping table that tells GenerateWebExcel which columns
                        // to write and what header to show for each. If CaptionArray ends up
                        // shorter than columnArray, the indexer throws.
                        for (int i = 0; i <= columnArray.Length - 1; i++)
                        {
                            DataRow dr = dt.NewRow();
                            dr["COLUMN_NAME"] = columnArray[i].ToString();
                            dr["CAPTION"] = CaptionArray[i].ToString();
                            dt.Rows.Add(dr);
                            r = r + columnArray[i].ToString() + ",";
                        }
                        DataTable dsDataTable = new DataTable();
                        dsDataTable = ds.Tables[0];
                        // Files\Stock under the application root is the output folder.
                        // GenerateWebExcel returns only a file name, which is joined back onto the
                        // folder to get the full path used for attachments and deletion.
                        string newFile = System.IO.Path.Combine(HttpRuntime.AppDomainAppPath, "Files\\Stock");

                        DirectoryInfo dinfo = new DirectoryInfo(newFile);
                        MainExcelExport export = new MainExcelExport();
                        filename = export.GenerateWebExcel(dinfo, dsDataTable, dt, null, "", "", "");
                        strUploadedFileName = System.IO.Path.Combine(new String[] { newFile + "\\" + filename });

                        // Selects active, visible salesmen who have a non-empty stored mail
                        // password, leaving out three listed user IDs. Each salesman's address and
                        // password later sign in to SMTP as that sender.
                        Sentence = " SELECT USER_ID, USER_NAME, EMAIL_ID,EMAIL_PWD FROM USER_MAS WHERE USER_TYPE = 'SALESMAN' and status=1  AND SHOW_TO_USER=1 AND EMAIL_PWD IS NOT NULL AND EMAIL_PWD <> '' AND USER_ID not in ('112801','124667','113438') ";
                        DataTable SalesmanDt = DataClass.DataQuery.GetDataTable(Sentence);
                        if (SalesmanDt.Rows.Count > 0)
                        {
                            for (int i = 0; i < SalesmanDt.Rows.Count; i++)
                            {
                                string SalesmanEmail = Convert.ToString(SalesmanDt.Rows[i]["EMAIL_ID"]);
                                string SalesmanPwd = Convert.ToString(SalesmanDt.Rows[i]["EMAIL_PWD"]);

                                // Customers are active CUSTOMER users with at least one
                                // USER_LOG_INFO row and SALESMAN_CODE equal to this salesman's
                                // USER_ID. DISTINCT removes the duplicates the join creates, and
                                // blank or placeholder display names are skipped.
                                DataTable CustDt = DataClass.DataQuery.GetDataTable("SELECT DISTINCT UM.EMAIL_ID, DISPLAY_NAME FROM USER_MAS UM INNER JOIN USER_LOG_INFO ULI ON UM.USER_ID = ULI.USER_ID WHERE UM.STATUS = 1 AND UM.USER_TYPE = 'CUSTOMER' and DISPLAY_NAME not in ('','-','?? ?') AND SALESMAN_CODE = " + SalesmanDt.Rows[i]["USER_ID"] + " ORDER BY DISPLAY_NAME");
                                for (int j = 0; j < CustDt.Rows.Count; j++)
                                {
                                    string CustName = Convert.ToString(CustDt.Rows[j]["DISPLAY_NAME"]);
                                    string CustEmail = Convert.ToString(CustDt.Rows[j]["EMAIL_ID"]);

                                    // SendNotificationMail catches its own errors, so one bad
                                    // customer address does not stop the rest of the loop.
                                    SendNotificationMail(SalesmanEmail, SalesmanPwd, CustName, CustEmail, strUploadedFileName);
                                }
                            }
                        }
                        // The file is deleted only after all salesmen are processed, because every
                        // mail attaches the same path.
                        File.Delete(strUploadedFileName);
                    }
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.TraceError("SendExclusiveStonesList failed: " + ex.ToString());
            }
        }

        /// <summary>
        /// Sends one HTML mail from the salesman's address to one customer with the file attached,
        /// signing in to SmtpHost on SmtpPort over SSL with the salesman's credentials. The message
        /// is built even when IsMailSend is not "Y"; only the send is skipped. Every exception,
        /// such as a malformed address, a missing SmtpPort or an unreadable attachment, is caught
        /// and dropped, so the caller never learns of a failure.
        /// </summary>
        public static void SendNotificationMail(string Salesman_Email, string Salesman_Pwd, string Client_Name, string Client_Email, string AttachmentPath)
        {
            try
            {
                MailMessage message = new MailMessage();
                SmtpClient smtp = new SmtpClient(ConfigurationManager.AppSettings["SmtpHost"]);

                message.From = new MailAddress(Salesman_Email);

                message.To.Add(Client_Email);

                message.Priority = MailPriority.High;
                message.IsBodyHtml = true;
                message.Subject = "Rallerex Exclusive Stone(s) List";
                message.Body = "Dear " + Client_Name + ", <br/>" + "Please Find Attached Excelsheet Of Exclusive Stone(s) From Rallerex Inventory.";

                Attachment attachment = new Attachment(AttachmentPath);
                message.Attachments.Add(attachment);

                // int.Parse throws when SmtpPort is missing or not numeric, which sends control to
                // the empty catch.
                smtp.Port = int.Parse(ConfigurationManager.AppSettings["SmtpPort"]);
                smtp.Credentials = new NetworkCredential(Salesman_Email, Salesman_Pwd);
                smtp.EnableSsl = true;
                if (ConfigurationManager.AppSettings["IsMailSend"] == "Y")
                {
                    smtp.Send(message);
                }
            }
            catch (Exception ex)
            { }
        }

    }
}
