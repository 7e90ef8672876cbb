/*
 * Sends one high-priority HTML email through the SMTP server set in the static fields below, using
 * the configured account as both sender and sole recipient. SendMail builds the message, logs in
 * with the account's credentials and turns any exception into a false return rather than letting
 * it escape.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Net.Mail;

namespace MainWebsite
{
    class MailMethods
    {
        /// <summary>
        /// Host, port, SSL flag and password are public static, so any caller can change them for
        /// every later send; SendMail reads them on each call.
        /// </summary>
        public  static string  strSMTP_Server="smtp.gmail.com";
        public static int intSMTP_Port=587;
        public static string strEmailPassword = "YOUR_EMAIL_PASSWORD";
        public static bool Use_SSL = true;
        /// <summary>
        /// Used as the From address, the only To address and the login user name.
        /// </summary>
        private static string EmailId="notifications@mailer.example";

        public static bool SendMail(string DisplayName, string Subject, string[] AttachmentPath, string Body)
        {
            
         
            string sMsg = "";
            try
            {
                MailMessage Message = new MailMessage();

                Message.From = new MailAddress(EmailId, DisplayName);
               
                Message.To.Add(EmailId);
              
                Message.Subject = Subject;
                Message.Priority = MailPriority.High;
                Message.Body = Body;

                Message.IsBodyHtml = true;
                SmtpClient smtp = new System.Net.Mail.SmtpClient();
                smtp.Host = strSMTP_Server;
                smtp.Port = intSMTP_Port;
                smtp.EnableSsl = Use_SSL;
                smtp.DeliveryMethod = System.Net.Mail.SmtpDeliveryMethod.Network;
                smtp.Credentials = new System.Net.NetworkCredential(EmailId, strEmailPassword);
                // SmtpClient.Timeout is in milliseconds, so 20000000 allows about five and a half
                // hours before Send gives up.
                smtp.Timeout = 20000000;
                smtp.Send(Message);
            }
            catch (System.Net.Sockets.SocketException ex)
            {
                sMsg = string.Format("Exception: Networking Error: {0} {1}", ex.ErrorCode, ex.Message);
            }
            catch (System.ComponentModel.Win32Exception ex)
            {
                sMsg = string.Format("Exception: System Error: {0} {1}", ex.ErrorCode, ex.Message);
            }
            catch (Exception ex)
            {
                sMsg = string.Format("Exception: Common: {0}", ex.Message);
            }
            // sMsg is set only inside a catch block, so a non-empty value means building or
            // sending the message threw; the text itself is never returned.
            if (sMsg.Length > 0) { return false; }
            else
            {
                return true;
            }
        }
    }
}
