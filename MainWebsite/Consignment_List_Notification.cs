/*
 * Reads two result tables from a stored procedure and groups the first table's stone rows by each
 * salesperson email listed in the second. It mails each salesperson an HTML table of their own
 * rows. The HTML for each recipient is built in the loop and passed to SendNotificationMail, which
 * sends it over SMTP using app settings. An exception while building stops the remaining
 * recipients without notice, while a failed send is caught per recipient.
 */
using System;
using System.Data;
using System.Net.Mail;
using System.Net;
using System.Configuration;

namespace MainWebsite
{
public class Consignment_List_Notification
{
    public static void Consignment_Stones_Cross_Estimate_Time_ToSalesPerson()
    {
        PribevioSqlDB objcon = new PribevioSqlDB();
        try
        {
            // Table 0 holds stone rows with SALESMAN_NAME and SALESMAN_EMAIL columns, and table 1
            // lists recipients in EMAIL_ID.
            DataSet dataResult = objcon.GetDataset("USP_GET_CROSS_ESTIMATE_TIME_CONSIGNMENT_STONES");
            DataTable dt = dataResult.Tables[0];
            DataTable dtSalesPerson = dataResult.Tables[1];
            string MsgBody = "";
            for (int k = 0; k < dtSalesPerson.Rows.Count; k++)
            {
                // The filter keeps only rows whose SALESMAN_EMAIL equals this recipient's
                // EMAIL_ID, and ToTable gives a separate table, so removing columns later leaves
                // dt intact for the next recipient.
                DataTable dtSalesPersonPktWise = new DataView(dt){ RowFilter = "SALESMAN_EMAIL = '" + dtSalesPerson.Rows[k]["EMAIL_ID"]+ "'"}.ToTable();
                string SalesPersonName = "";
                string MsgBodyHeader = "";
                // A recipient with no matching stone rows gets no mail.
                if (dtSalesPersonPktWise.Rows.Count > 0)
                {
                        SalesPersonName = Convert.ToString(dtSalesPersonPktWise.Rows[0]["SALESMAN_NAME"]);
                        MsgBodyHeader += "Dear " + SalesPersonName + ",<br/><br/>";
                        // The name is read before these columns are dropped, so the header and
                        // cells show only the remaining columns, in the procedure's column order.
                        dtSalesPersonPktWise.Columns.Remove("SALESMAN_NAME");
                        dtSalesPersonPktWise.Columns.Remove("SALESMAN_EMAIL");
                        MsgBody = MsgBodyHeader + "Following stone(s) are still on Consignment.<br/>";
                        MsgBody += "<div style='overflow:scroll;width:1000px;'><br/>";
                        MsgBody += "<table frame='border' rules='all' style='border:solid 1px'>";
                        MsgBody += "<thead><tr style='background-color:lightgrey;font-weight:bold;'>";
                        for (int i = 0; i < dtSalesPersonPktWise.Columns.Count; i++)
                    {
                        MsgBody += "<td align='center' valign='middle' style='border:solid 1px'>" + dtSalesPersonPktWise.Columns[i].ColumnName.ToString() + "</td>";
                    }
                    MsgBody += "</tr></thead><tbody>";
                        // Each stone gives one row, and every value goes through Convert.ToString,
                        // so DBNull cells come out empty.
                        for (int i = 0; i < dtSalesPersonPktWise.Rows.Count; i++)
                    {
                        MsgBody += "<tr style='font-family:verdana;font-weight:bold;font-size:11px;'>";
                            for (int j = 0; j < dtSalesPersonPktWise.Columns.Count; j++)
                        {
                            MsgBody += "<td align='center' valign='middle' style='border:solid 1px'>" + Convert.ToString(dtSalesPersonPktWise.Rows[i][dtSalesPersonPktWise.Columns[j].ColumnName]) + "</td>";
                        }
                        MsgBody += "</tr>";
                    }
                    MsgBody += "</tbody></table></div>";
                    // MsgBody is reassigned at the header step for each recipient, so no rows
                    // carry over between mails.
                    SendNotificationMail(MsgBody, Convert.ToString(dtSalesPerson.Rows[k]["EMAIL_ID"]));
                }
            }
        }
        catch (Exception)
        {
            
        }
    }

    public static void SendNotificationMail(string MsgBody, string SalesmanEmailID)
    {
        try
        {
            MailMessage msg = new MailMessage();
            SmtpClient client = new SmtpClient(ConfigurationManager.AppSettings["SmtpHost"]);
            msg.From = new MailAddress("sales@mailhost.example");
            msg.To.Add(SalesmanEmailID);
            msg.Priority = MailPriority.High;
            msg.IsBodyHtml = true;
            msg.Subject = "Estimate Reply Date Overdue Consignment Stone(s) List";
            msg.Body = MsgBody;
            // int.Parse throws on a missing or non-numeric SmtpPort, and the catch below then
            // swallows it, so nothing is sent.
            client.Port = int.Parse(ConfigurationManager.AppSettings["SmtpPort"]);
            client.Credentials = new NetworkCredential("sales@mailhost.example", System.Configuration.ConfigurationManager.AppSettings["SmtpPassword.sales@mailhost.example"]);
            client.EnableSsl = true;
            // The message is built in full either way, and this flag alone decides whether it goes
            // out; any value other than "Y" skips the send.
            if (ConfigurationManager.AppSettings["IsMailSend"] == "Y")
            {
                client.Send(msg);
            }
        }
        catch (Exception)
        {
        }
    }
}
}
