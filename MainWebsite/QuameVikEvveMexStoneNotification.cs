/*
 * Sends each sales person an HTML mail listing the stones still held under QuameVik or EvveMex,
 * then records which packets were reported. SendNotification_For_Pending_Stones_ToSalesPerson
 * loads one DataSet, splits each comma-separated address list, and filters that group's packet
 * rows down to one address at a time. For each address with at least one matching row, it builds
 * an HTML table and passes it to SendNotificationMail with a stage code: "B" for QuameVik and "J"
 * for EvveMex. SendNotificationMail serialises the packet and user columns to XML, sends the mail
 * if configuration allows it, and then hands the XML and stage to
 * DataQuery.SaveEvveMexBluNileStonesForNotification.
 */
using System;
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using MainWebsite.DataClass;
using System.IO;
using System.Net.Mail;
using System.Web.Configuration;
using System.Net;

namespace MainWebsite
{
    /// <summary>
    /// Every member is static, so callers use the class without creating an instance.
    /// </summary>
    public class QuameVikEvveMexStoneNotification
    {
        /// <summary>
        /// Reads four result tables from one stored procedure: QuameVik rows, EvveMex rows,
        /// and one comma-separated address list for each.
        /// </summary>
        public static void SendNotification_For_Pending_Stones_ToSalesPerson()
        {
             PribevioSqlDB objFsssqlDB = new PribevioSqlDB();

            // Any exception here stops all remaining QuameVik and EvveMex mails for this run.
            try
            {
                DataSet dsPendingStones = new DataSet();
                dsPendingStones = objFsssqlDB.GetDataset("USP_GET_QUAMEVIK_EVVEMEX_STONES_FOR_SEND_NOTIFICATION");


                DataTable dtQuameVikPendingPackets = dsPendingStones.Tables[0];
                DataTable dtEvveMexPendingPackets = dsPendingStones.Tables[1];

                // Rows[0] throws when the address table is empty, and the outer catch then ends
                // the run.
                String QuameVik_SalesPersonEmailIds = Convert.ToString(dsPendingStones.Tables[2].Rows[0]["BN_SALES_PERSONS_LIST"]);
                String EvveMex_SalesPersonEmailIds = Convert.ToString(dsPendingStones.Tables[3].Rows[0]["JA_SALES_PERSONS_LIST"]);

                // These two strings are shared across loop iterations, but each is cleared before
                // it is rebuilt for a new address, so no rows carry over from one mail to the
                // next.
                String MsgBody = "";
                String MessageTitle = "";

                // The number of addresses is the comma count plus one. An empty list still yields
                // one empty entry, whose filter matches no rows, so no mail is sent for it.
                for (int j = 0; j < QuameVik_SalesPersonEmailIds.Split(',').Length; j++)
                {
                    DataView dvbn = new DataView(dtQuameVikPendingPackets);
                    dvbn.RowFilter = "EMAIL_ID = '" + System.Text.RegularExpressions.Regex.Replace(QuameVik_SalesPersonEmailIds.Split(',')[j], @"\s+", "").Replace("'", "''") + "'";

                    // Passing false to ToTable keeps every filtered row, including duplicates. The
                    // name column is copied only so it can be read once and then dropped.
                    DataTable dt = dvbn.ToTable(false, "PACKET_NO", "CTS", "COLOR", "PURITY", "CUT", "POLISH", "SYMM", "TRANS_DATE", "SALES_PERSON_NAME");
                    // This second projection carries just the packet and user identifiers that
                    // SendNotificationMail serialises for saving.
                    DataTable dtSalesPersons = dvbn.ToTable(false, "PACKET_NO", "USER_ID");
                    String SalesmanName = "";

                    String MsgBodyMain = "";

                    if (dt.Rows.Count > 0)
                    {
                        // The greeting name comes from the first matching row. It assumes all rows
                        // for one address share a sales person name.
                        SalesmanName = Convert.ToString(dt.Rows[0]["SALES_PERSON_NAME"]);
                        MsgBodyMain += "Dear " + SalesmanName + ",<br/><br/>";

                        // Removing the name here leaves eight columns, so the header loop and the
                        // cell loop both render the same eight columns.
                        dt.Columns.Remove("SALES_PERSON_NAME");

                        MsgBody = "";
                        MsgBody += "Following stone(s) are still on QuameVik.<br/>";
                        MsgBody += "<div style='overflow:scroll;width:1000px;'><br/>";
                        MsgBody += "<table frame='border' rules='all' style='border:solid 1px'>";
                        MsgBody += "<thead><tr>";
                        for (int headCell = 0; headCell < dt.Columns.Count; headCell++)
                        {
                            MsgBody = MsgBody + "<td align='center' valign='middle' style='border:solid 1px'>" + dt.Columns[headCell].ColumnName.ToString() + "</td>";
                        }
                        MsgBody += "</tr></thead><tbody>";
                        for (int row = 0; row < dt.Rows.Count; row++)
                        {
                            MsgBody += "<tr style='font-family:verdana;font-weight:bold;font-size:11px;'>";
                            for (int j1 = 0; j1 < dt.Columns.Count; j1++)
                            {
                                // Cells are looked up by column name. A DBNull value prints as an
                                // empty cell because its ToString returns an empty string.
                                MsgBody = MsgBody + "<td align='center' valign='middle' style='border:solid 1px'>" + dt.Rows[row][dt.Columns[j1].ColumnName].ToString() + "</td>";
                            }
                            MsgBody += "</tr>";
                        }
                        MsgBody += "</tbody></table></div>";
                        MsgBodyMain += MsgBody;
                        // The recipient is the raw split entry, not the whitespace-stripped form
                        // used in the filter.
                        SendNotificationMail(MsgBodyMain, Convert.ToString(QuameVik_SalesPersonEmailIds.Split(',')[j]), "QuameVik hold stone(s) details", dtSalesPersons, "B");
                    }
                }

                // This mirrors the QuameVik loop over the EvveMex result table, and uses
                // stage "J".
                for (int j = 0; j < EvveMex_SalesPersonEmailIds.Split(',').Length; j++)
                {
                    DataView dvj = new DataView(dtEvveMexPendingPackets);
                    dvj.RowFilter = "EMAIL_ID = '" + System.Text.RegularExpressions.Regex.Replace(EvveMex_SalesPersonEmailIds.Split(',')[j], @"\s+", "").Replace("'", "''") + "'";

                    DataTable dtj = dvj.ToTable(false, "PACKET_NO", "CTS", "COLOR", "PURITY", "CUT", "POLISH", "SYMM", "TRANS_DATE", "SALES_PERSON_NAME");
                    DataTable dtSalesPersons = dvj.ToTable(false, "PACKET_NO", "USER_ID");
                    String SalesmanName = "";

                    String MsgBodyMain = "";

                    if (dtj.Rows.Count > 0)
                    {
                        SalesmanName = Convert.ToString(dtj.Rows[0]["SALES_PERSON_NAME"]);
                        MsgBodyMain += "Dear " + SalesmanName + ",<br/><br/>";

                        dtj.Columns.Remove("SALES_PERSON_NAME");

                        MessageTitle = "";
                        MessageTitle += "Following stone(s) are still on EvveMex.<br/>";
                        MessageTitle += "<div style='overflow:scroll;width:1000px;'><br/>";
                        MessageTitle += "<table frame='border' rules='all' style='border:solid 1px'>";
                        MessageTitle += "<thead><tr>";
                        for (int headCell = 0; headCell < dtj.Columns.Count; headCell++)
                        {
                            MessageTitle = MessageTitle + "<td align='center' valign='middle' style='border:solid 1px'>" + dtj.Columns[headCell].ColumnName.ToString() + "</td>";
                        }
                        MessageTitle += "</tr></thead><tbody>";
                        for (int row = 0; row < dtj.Rows.Count; row++)
                        {
                            MessageTitle += "<tr style='font-family:verdana;font-weight:bold;font-size:11px;'>";
                            for (int j1 = 0; j1 < dtj.Columns.Count; j1++)
                            {
                                MessageTitle = MessageTitle + "<td align='center' valign='middle' style='border:solid 1px'>" + dtj.Rows[row][dtj.Columns[j1].ColumnName].ToString() + "</td>";
                            }
                            MessageTitle += "</tr>";
                        }
                        MessageTitle += "</tbody></table></div>";
                        MsgBodyMain += MessageTitle;
                        SendNotificationMail(MsgBodyMain, Convert.ToString(EvveMex_SalesPersonEmailIds.Split(',')[j]), "EvveMex hold stone(s) details", dtSalesPersons, "J");
                    }
                }
            }
            catch (Exception ex)
            {
                // The full exception text is written to trace output.
                System.Diagnostics.Trace.TraceError("Pending stone notification run failed: " + ex.ToString());
            }

        }

        /// <summary>
        /// Any exception inside this method is caught here, so a failed mail or save does not stop
        /// the caller's loop over the remaining addresses.
        /// </summary>
        public static void SendNotificationMail(string MsgBody, string SalesmanEmailID, String Subject, DataTable Table, String Int_Stage)
        {

            try
            {
                string xmlBodyMark = string.Empty;
                using (TextWriter writer = new StringWriter())
                {
                    // WriteXml emits one element per row, named after the table, with the packet
                    // and user values as child elements.
                    Table.WriteXml(writer);
                    xmlBodyMark = writer.ToString();
                }

                // DataSet tables are named "Table", "Table1" and so on by default, and WriteXml
                // names each row element after its table. EvveMex rows come from the second
                // result table, so they are renamed to match the QuameVik XML shape the saver
                // reads.
                xmlBodyMark = Int_Stage == "J" ? xmlBodyMark.Replace("Table1", "Table") : xmlBodyMark;

                MailMessage msg = new MailMessage();
                // The host comes from configuration. A missing SmtpPort entry makes int.Parse
                // throw, so neither the send nor the save happens.
                SmtpClient smtpServer = new SmtpClient(ConfigurationManager.AppSettings["SmtpHost"]);
                //Message Sender
                msg.From = new MailAddress("sales@stonetrade.example");
                //Message Recipient
                msg.To.Add(SalesmanEmailID);
                //Message Priority
                msg.Priority = MailPriority.High;
                // The body is the HTML table built by the caller, so it must be sent as HTML.
                msg.IsBodyHtml = true;
                //Message Subject
                msg.Subject = Subject;
                //Message Body
                msg.Body = MsgBody;
                //MailServer Port
                smtpServer.Port = int.Parse(ConfigurationManager.AppSettings["SmtpPort"]);
                // The password is read from an appSettings key made from the sender address.
                smtpServer.Credentials = new System.Net.NetworkCredential("sales@stonetrade.example", ConfigurationManager.AppSettings["SmtpPassword.sales@stonetrade.example"]);
                smtpServer.EnableSsl = true;

                //Send Email
                if (ConfigurationManager.AppSettings["IsMailSend"] == "Y")
                {
                    // The send happens only when IsMailSend is exactly "Y", a case-sensitive
                    // match.
                    smtpServer.Send(msg);
                }

                // The save runs whether or not the mail was sent, so runs with mail switched off
                // still record the packets. If Send throws, the save is skipped.
                DataQuery.SaveEvveMexBluNileStonesForNotification(xmlBodyMark, 1, Int_Stage);
            }
            catch (Exception)
            {
            }
        }

    }
}
