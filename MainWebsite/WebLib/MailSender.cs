/*
 * Builds and sends HTML email through System.Net.Mail, reading sender accounts and SMTP settings
 * mostly from database rows and the appSettings section. It can be used in two ways. In the staged
 * way, AddMailReceiver, AddMailReceiverNew and AddMailAttach fill the instance's MailMsg and
 * MailSmtp, and a SendMail overload then sets the sender and server and sends. The other methods
 * are self-contained: each creates its own message and client from a recipient list and a
 * comma-separated attachment string. Sending depends on the IsMailSend setting being "Y", except
 * in SendMailForDailyMailReport. Two methods retry once through a "sales1" fallback sender, and
 * three record attempts with Email_Log.
 */
using System;
using System.Net.Mail;
using System.Data;
using System.Web;
using System.IO;
using System.Net;
using System.Configuration;
using System.Web.Hosting;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using MainWebsite.Page_Class;
namespace MainWebsite.WebLib
{

    /// <summary>
    /// Each instance builds and sends its own message: MailSmtp and MailMsg belong to the instance.
    /// </summary>
    public class MailSender
    {
        /// <summary>
        /// Client for the current message. It is created by the AddMailReceiver methods or by the
        /// self-contained senders and configured just before Send. The SendMail(Subject, MsgBody)
        /// style overloads only set properties on it, so it must already exist when they run.
        /// </summary>
        private SmtpClient MailSmtp;
        /// <summary>
        /// Message under construction. The staged methods add to it when it exists and create it
        /// only when it is null. Recipients and attachments therefore pile up across calls until
        /// AddMailReceiverNew, DisposedEmailObject or a self-contained sender replaces it.
        /// </summary>
        private MailMessage MailMsg;
        /// <summary>
        /// Sender row from the latest lookup. Email_ID, DISPLAY_NAME, SMTP_HOST_NAME, USE_SSL,
        /// SMTP_PORT and PASSWORD are always read from Rows[0]. An empty table therefore throws
        /// IndexOutOfRangeException inside the calling method's try block.
        /// </summary>
        DataTable DtFrom;

        /// <summary>
        /// Extra receivers from the "Excel Download" list, filled only by AddMailReceiver(list,
        /// WebSite).
        /// </summary>
        DataTable DtCompReceiver;

        /// <summary>
        /// Receiver rows loaded by SendToAdmin before it builds its own message.
        /// </summary>
        DataTable DtAdmin;
        /// <summary>
        /// Adds the caller's recipients, then every row of the "Excel Download" receiver list, to
        /// the To line, so those receivers get a copy of any message staged this way. An existing
        /// MailMsg is kept, but MailSmtp is always replaced with a new client. A failure, such as
        /// an address the MailAddress constructor rejects, is rethrown to the caller, and
        /// recipients added before the bad entry stay on the message.
        /// </summary>
        public void AddMailReceiver(List<ToEmailData> ToEmailId, string WebSite)
        {
            try
            {
                MailSmtp = new SmtpClient();
                if (MailMsg == null)
                {
                    MailMsg = new MailMessage();
                }

                foreach (ToEmailData Data in ToEmailId)
                {
                    MailMsg.To.Add(new MailAddress(Data.EmailId, Data.DisplayName));
                }

                // Each row supplies EMAIL_ID and DISPLAY_NAME. Convert.ToString turns a DBNull
                // display name into an empty string, which MailAddress accepts. A DBNull or empty
                // EMAIL_ID becomes "", which MailAddress rejects with an exception.
                DtCompReceiver = User_EmailEntity.GetRecevierEmailData("Excel Download");
                for (int i = 0; i < DtCompReceiver.Rows.Count; i++)
                {
                    MailMsg.To.Add(new MailAddress(Convert.ToString(DtCompReceiver.Rows[i]["EMAIL_ID"]), Convert.ToString(DtCompReceiver.Rows[i]["DISPLAY_NAME"])));
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Returns a prefix for an attachment path, based on the first image folder name the path
        /// contains. Folders are tested in the order below with case-sensitive Contains. For
        /// example, a path ending in HeartImages\12.jpg gives "Heart", so the renamed attachment is
        /// "Heart12.jpg". A path containing both RealImages and HeartImages gives "Real" because
        /// that test comes first. A path matching none returns "", leaving the name unchanged, and
        /// a null path throws.
        /// </summary>
        private string GetImageType(string Path)
        {
            if (Path.Contains("RealImages"))
            {
                return "Real";
            }
            else if (Path.Contains("HeartImages"))
            {
                return "Heart";
            }
            else if (Path.Contains("DiagramImages"))
            {
                return "Diagram";
            }
            else if (Path.Contains("PlottingImages"))
            {
                return "Plotting";
            }
            else if (Path.Contains("AssetScopeImages"))
            {
                return "AssetScope";
            }
            else if (Path.Contains("ArrowImages"))
            {
                return "Arrow";
            }
            else if (Path.Contains("CertiImages"))
            {
                return "Certi";
            }

            return "";
        }

        /// <summary>
        /// Unlike AddMailReceiver, this always starts a new message. It drops any recipients or
        /// attachments already queued on this instance's MailMsg.
        /// </summary>
        public void AddMailReceiverNew(List<ToEmailData> ToEmailId)
        {
            try
            {
                MailSmtp = new SmtpClient();
                MailMsg = new MailMessage();
                // An address that MailAddress cannot parse throws at that entry. Recipients added
                // before it remain on the new message, and the exception goes to the caller.
                foreach (ToEmailData Data in ToEmailId)
                {
                    MailMsg.To.Add(new MailAddress(Data.EmailId, Data.DisplayName));
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Same as the two-argument overload but without the "Excel Download" receivers. It keeps
        /// an existing MailMsg, so repeated calls keep adding recipients, and it always creates a
        /// new MailSmtp.
        /// </summary>
        public void AddMailReceiver(List<ToEmailData> ToEmailId)
        {
            try
            {
                MailSmtp = new SmtpClient();
                if (MailMsg == null)
                {
                    MailMsg = new MailMessage();
                }
                foreach (ToEmailData Data in ToEmailId)
                {
                    MailMsg.To.Add(new MailAddress(Data.EmailId, Data.DisplayName));
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Attaches each comma-separated path that exists on disk and skips missing ones without
        /// error. An empty string splits into one empty entry, which File.Exists rejects, so
        /// nothing is attached. A null string throws on Split. With AttachWithReName, the file name
        /// gets the GetImageType prefix. This method can create MailMsg but never MailSmtp, so a
        /// staged send still needs an AddMailReceiver call.
        /// </summary>
        public void AddMailAttach(string FileNameWithPath, bool AttachWithReName = false)
        {
            string[] AttachFile = FileNameWithPath.Split(',');
            if (MailMsg == null)
            {
                MailMsg = new MailMessage();
            }
                for (int i = 0; i < AttachFile.Length; i++)
                {
                    if (File.Exists(AttachFile[i]))
                    {
                        if (AttachWithReName == true)
                        {
                            Attachment attach = new Attachment(AttachFile[i]);
                            attach.Name = GetImageType(AttachFile[i]) + attach.Name;
                            MailMsg.Attachments.Add(attach);
                        }
                        else
                        {
                            MailMsg.Attachments.Add(new Attachment(AttachFile[i]));
                        }
                    }
                }
        }

        /// <summary>
        /// Removes the attachments but keeps the recipients, so the same message can be sent again
        /// with other files. MailMsg must exist here: on null this line throws
        /// NullReferenceException.
        /// </summary>
        public void RemoveAllAtachment()
        {
            MailMsg.Attachments.Clear();
        }
        /// <summary>
        /// Disposes the message, which also releases its attachments, and the client, then nulls
        /// both fields. The next staged call therefore starts a fresh message and client. Nothing
        /// happens when MailMsg is already null.
        /// </summary>
        public void DisposedEmailObject()
        {
            if (MailMsg != null)
            {
                MailMsg.Dispose();
                MailSmtp.Dispose();
                MailMsg = null;
                MailSmtp = null;
            }
        }
        /// <summary>
        /// Sends this instance's MailMsg built by the AddMailReceiver/AddMailAttach calls, and uses the
        /// MailSmtp created there. Calling this first fails on the null fields; the failure is
        /// caught and the method returns "FAIL".
        /// </summary>
        public string SendMail(string Subject, string MsgBody)
        {
            try
            {
                // The sender and server settings always come from the "Excel Download" sender row.
                // An empty result throws at Rows[0] and ends in "FAIL" with the message left as it
                // is.
                DtFrom = User_EmailEntity.GetSenderEmailData("Excel Download", "", "");

                MailMsg.IsBodyHtml = true;
                MailMsg.From = new MailAddress(Convert.ToString(DtFrom.Rows[0]["Email_ID"]), Convert.ToString(DtFrom.Rows[0]["DISPLAY_NAME"]));
                MailMsg.Subject = Subject;
                MailMsg.Body = MsgBody;
                MailMsg.Priority = MailPriority.High;
                MailMsg.IsBodyHtml = true;

                MailSmtp.Host = Convert.ToString(DtFrom.Rows[0]["SMTP_HOST_NAME"]);
                // SSL is enabled only when USE_SSL converts to 1 through Utilities.StrToInt. Any
                // other result turns it off.
                if (Utilities.StrToInt(DtFrom.Rows[0]["USE_SSL"]) == 1)
                {
                    MailSmtp.EnableSsl = true;
                }
                else
                {
                    MailSmtp.EnableSsl = false;
                }
                MailSmtp.Port = Utilities.StrToInt(DtFrom.Rows[0]["SMTP_PORT"]);
                MailSmtp.Credentials = new NetworkCredential(Convert.ToString(DtFrom.Rows[0]["Email_ID"]), Convert.ToString(DtFrom.Rows[0]["PASSWORD"]));
                // The timeout is in milliseconds: 200000 means Send waits up to 200 seconds.
                MailSmtp.Timeout = 200000;

                // When the setting is missing or not exactly "Y", nothing is sent but "SEND" is
                // still returned. The return value alone does not show whether mail actually went
                // out.
                if (System.Configuration.ConfigurationManager.AppSettings["IsMailSend"] == "Y")
                {
                    MailSmtp.Send(MailMsg);
                }
                return "SEND";
            }
            catch (Exception ex)
            {
                // The exception is handed to ExceptionHelper, and MailMsg keeps its recipients, so
                // a caller can adjust the message and call a send again.
                ExceptionHelper.AddException(ex);
                return "FAIL";
            }
        }

        /// <summary>
        /// Works like the two-argument overload, but the sender row is selected by SentType and
        /// UserID. Here the timeout is int.MaxValue milliseconds, about 24.8 days, so a slow server
        /// blocks the call practically without limit.
        /// </summary>
        public string SendMail(string Subject, string MsgBody, string UserID,string SentType)
        {
            try
            {
                DtFrom = User_EmailEntity.GetSenderEmailData(SentType, "", UserID);

                MailMsg.IsBodyHtml = true;
                MailMsg.From = new MailAddress(Convert.ToString(DtFrom.Rows[0]["Email_ID"]), Convert.ToString(DtFrom.Rows[0]["DISPLAY_NAME"]));
                MailMsg.Subject = Subject;
                MailMsg.Body = MsgBody;
                MailMsg.Priority = MailPriority.High;
                MailMsg.IsBodyHtml = true;

                MailSmtp.Host = Convert.ToString(DtFrom.Rows[0]["SMTP_HOST_NAME"]);
                if (Utilities.StrToInt(DtFrom.Rows[0]["USE_SSL"]) == 1)
                {
                    MailSmtp.EnableSsl = true;
                }
                else
                {
                    MailSmtp.EnableSsl = false;
                }
                MailSmtp.Port = Utilities.StrToInt(DtFrom.Rows[0]["SMTP_PORT"]);
                MailSmtp.Credentials = new NetworkCredential(Convert.ToString(DtFrom.Rows[0]["Email_ID"]), Convert.ToString(DtFrom.Rows[0]["PASSWORD"]));
                MailSmtp.Timeout = int.MaxValue;

                if (System.Configuration.ConfigurationManager.AppSettings["IsMailSend"] == "Y")
                {
                    MailSmtp.Send(MailMsg);
                }
                return "SEND";
            }
            catch (Exception ex)
            {
                ExceptionHelper.AddException(ex);
                return "FAIL";
            }
        }

        /// <summary>
        /// Sends with caller-supplied account details instead of a database row, and the Port
        /// string is converted with Utilities.StrToInt. Errors return the exception's message
        /// instead of "FAIL" and are not passed to ExceptionHelper.
        /// </summary>
        public string SendMail(string SenderEmailId, string DisplayName, string Password, string Host, string Port, bool SSL, string Subject, string MsgBody)
        {
            try
            {
                MailMsg.IsBodyHtml = true;
                MailMsg.From = new MailAddress(SenderEmailId, DisplayName);
                MailMsg.Subject = Subject;
                MailMsg.Body = MsgBody;
                MailMsg.Priority = MailPriority.High;
                MailMsg.IsBodyHtml = true;

                MailSmtp.Host = Host;
                MailSmtp.EnableSsl = SSL;
                MailSmtp.Port = Utilities.StrToInt(Port);
                // Setting UseDefaultCredentials to false clears SmtpClient.Credentials. It must
                // therefore come before the NetworkCredential assignment below, or the login would
                // be wiped.
                MailSmtp.UseDefaultCredentials = false;
                MailSmtp.Credentials = new NetworkCredential(SenderEmailId, Password);
                MailSmtp.Timeout = 200000;

                if (System.Configuration.ConfigurationManager.AppSettings["IsMailSend"] == "Y")
                {
                    MailSmtp.Send(MailMsg);
                }
                // The message is disposed after a successful send but the field still
                // points to it. Another SendMail on the same message needs a fresh MailMsg first.
                MailMsg.Dispose();
                return "SEND";
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        /// <summary>
        /// Builds a new message addressed only to the "Excel Download" receivers, replacing the
        /// instance's MailMsg and MailSmtp.
        /// </summary>
        private string SendToAdmin(string Subject, string MsgBody)
        {
            try
            {                
                // Starts from a fresh message and client, so anything staged earlier on this
                // instance is dropped for this send.
                MailSmtp = new SmtpClient();
                MailMsg = new MailMessage();
                // Every row of the "Excel Download" receiver list becomes a To recipient, using
                // its EMAIL_ID and DISPLAY_NAME columns.
                DtAdmin = User_EmailEntity.GetRecevierEmailData("Excel Download");
                for (int i = 0; i < DtAdmin.Rows.Count; i++)
                {
                    MailMsg.To.Add(new MailAddress(Convert.ToString(DtAdmin.Rows[i]["EMAIL_ID"]), Convert.ToString(DtAdmin.Rows[i]["DISPLAY_NAME"])));
                }
                if (DtFrom == null || DtFrom.Columns.Count == 0 || DtFrom.Rows.Count == 0)
                {
                    DtFrom = User_EmailEntity.GetSenderEmailData("Excel Download", "", "");
                }
                else
                {
                    return "CONFIG SENDER EMAIL";
                }

                MailMsg.IsBodyHtml = true;
                MailMsg.From = new MailAddress(Convert.ToString(DtFrom.Rows[0]["Email_ID"]), Convert.ToString(DtFrom.Rows[0]["DISPLAY_NAME"]));
                MailMsg.Subject = Subject;
                MailMsg.Body = MsgBody;
                MailMsg.Priority = MailPriority.High;
                MailMsg.IsBodyHtml = true;

                MailSmtp.Host = Convert.ToString(DtFrom.Rows[0]["SMTP_HOST_NAME"]);
                if (Utilities.StrToInt(DtFrom.Rows[0]["USE_SSL"]) == 1)
                {
                    MailSmtp.EnableSsl = true;
                }
                else
                {
                    MailSmtp.EnableSsl = false;
                }
                MailSmtp.Port = Utilities.StrToInt(DtFrom.Rows[0]["SMTP_PORT"]);
                MailSmtp.Credentials = new NetworkCredential(Convert.ToString(DtFrom.Rows[0]["Email_ID"]), Convert.ToString(DtFrom.Rows[0]["PASSWORD"]));
                MailSmtp.Timeout = 200000;

                if (System.Configuration.ConfigurationManager.AppSettings["IsMailSend"] == "Y")
                {
                    MailSmtp.Send(MailMsg);
                }
                return "SEND";
            }
            catch (Exception ex)
            {
                // Returns the exception text rather than "FAIL" and does not call ExceptionHelper.
                return ex.Message;
            }
        }

        /// <summary>
        /// Self-contained send. It builds a new message for the given recipients and always takes
        /// sender and SMTP settings from GetSenderEmailData_FromCatch("sales2"). It attaches the
        /// comma-listed files that exist and sends if IsMailSend is "Y". Returns "SEND", or "FAIL"
        /// after cleanup and logging.
        /// </summary>
        public string SendMail_FOR_SearchCriteria(string Subject, string MsgBody, List<ToEmailData> ToEmailId, string FileNameWithPath = "", bool AttachWithReName = false, string MailType = "Excel Download")
        {
            try
            {
                MailMsg = new MailMessage();
                foreach (ToEmailData Data in ToEmailId)
                {
                    MailMsg.To.Add(new MailAddress(Data.EmailId, Data.DisplayName));
                }
                DtFrom = User_EmailEntity.GetSenderEmailData_FromCatch("sales2");

                MailMsg.From = new MailAddress(Convert.ToString(DtFrom.Rows[0]["Email_ID"]), Convert.ToString(DtFrom.Rows[0]["DISPLAY_NAME"]));
                MailMsg.Subject = Subject;
                MailMsg.IsBodyHtml = true;
                MailMsg.Body = MsgBody;
                MailMsg.Priority = MailPriority.High;

                MailSmtp = new SmtpClient();
                MailSmtp.Host = Convert.ToString(DtFrom.Rows[0]["SMTP_HOST_NAME"]);
                if (Utilities.StrToInt(DtFrom.Rows[0]["USE_SSL"]) == 1)
                {
                    MailSmtp.EnableSsl = true;
                }
                else
                {
                    MailSmtp.EnableSsl = false;
                }
                MailSmtp.Port = Utilities.StrToInt(DtFrom.Rows[0]["SMTP_PORT"]);
                MailSmtp.Credentials = new NetworkCredential(Convert.ToString(DtFrom.Rows[0]["Email_ID"]), Convert.ToString(DtFrom.Rows[0]["PASSWORD"]));
                MailSmtp.Timeout = 200000;

                // Unlike AddMailAttach, an empty string skips splitting. A null FileNameWithPath
                // throws on Length, and the catch turns that into "FAIL".
                if (FileNameWithPath.Length > 0)
                {
                    string[] AttachFile = FileNameWithPath.Split(',');
                    for (int i = 0; i < AttachFile.Length; i++)
                    {
                        if (File.Exists(AttachFile[i]))
                        {
                            if (AttachWithReName == true)
                            {
                                Attachment attach = new Attachment(AttachFile[i]);
                                attach.Name = GetImageType(AttachFile[i]) + attach.Name;
                                MailMsg.Attachments.Add(attach);
                            }
                            else
                            {
                                MailMsg.Attachments.Add(new Attachment(AttachFile[i]));
                            }
                        }
                    }
                }
                if (System.Configuration.ConfigurationManager.AppSettings["IsMailSend"] == "Y")
                {
                    MailSmtp.Send(MailMsg);
                }
                return "SEND";
            }
            catch (Exception ex)
            {
                // Cleanup clears and disposes the message and client but leaves the fields set. A
                // later AddMailAttach or SendMail on this instance sees a disposed message unless
                // a method that creates a new one runs first.
                MailMsg.Attachments.Clear();
                MailMsg.Dispose();
                if (MailSmtp != null) MailSmtp.Dispose();
                ExceptionHelper.AddException(ex);
                return "FAIL";
            }
        }

        public long Email_Log(long SEQ_NO, long USER_ID, string USER_TYPE, string MAIL_TYPE, string FROM_EMAIL_ID, string TO_EMAIL_ID, string MAIL_STATUS, string ACTION_TYPE, string PACKET_NO, string EXCEPTION)
        {
            PribevioSqlDB SSQLDB = new PribevioSqlDB(); 
            long _EMAIL_SEQ = 0;
           
            try
            {
                SSQLDB.Prepare("INSERT_EMAIL_LOG", CType.StoredProcedure);
                
                SSQLDB.AddCmdParameter("@SEQ_NO", DType.BigInt, SEQ_NO, ParaDirection.In, false);
                SSQLDB.AddCmdParameter("@USER_ID", DType.BigInt, USER_ID, ParaDirection.In, false);
                SSQLDB.AddCmdParameter("@USER_TYPE", DType.Varchar, USER_TYPE, ParaDirection.In, false);
                SSQLDB.AddCmdParameter("@MAIL_TYPE", DType.Varchar, MAIL_TYPE, ParaDirection.In, false);
                SSQLDB.AddCmdParameter("@FROM_EMAIL_ID", DType.Varchar, FROM_EMAIL_ID, ParaDirection.In, false);
                SSQLDB.AddCmdParameter("@TO_EMAIL_ID", DType.Varchar, TO_EMAIL_ID, ParaDirection.In, false);
                SSQLDB.AddCmdParameter("@MAIL_STATUS", DType.Varchar, MAIL_STATUS, ParaDirection.In, false);
                SSQLDB.AddCmdParameter("@ACTION_TYPE", DType.Varchar, ACTION_TYPE, ParaDirection.In, false);
                SSQLDB.AddCmdParameter("@PACKET_NO", DType.Varchar, PACKET_NO, ParaDirection.In, false);
                SSQLDB.AddCmdParameter("@EXCEPTION", DType.Varchar, EXCEPTION, ParaDirection.In, false);
                // The output parameter is seeded with 1. The value returned for it by
                // ExecuteCommandReturn is converted with Convert.ToInt64.
                SSQLDB.AddCmdParameter("@EMAIL_SEQ", DType.BigInt, 1, ParaDirection.Out, true);
                _EMAIL_SEQ = Convert.ToInt64(SSQLDB.ExecuteCommandReturn("@EMAIL_SEQ"));
            }
            catch (Exception ex)
            {
                ExceptionHelper.AddException(ex);
                _EMAIL_SEQ = 0;
            }

            return _EMAIL_SEQ;
        }
        /// <summary>
        /// Logged send with one fallback. It ensures the day's status folders exist, builds a new
        /// message (splitting comma-joined addresses) and loads the sender row for MailType. When
        /// IsMailSend is "Y", it logs, sends and saves an XML status file under Send. On any
        /// exception it marks the log row Failed, rebuilds the message from the "sales1" sender row
        /// and tries once more, writing to Sales1 or Fail. Returns "SEND", or "Fail" when the
        /// fallback send throws.
        /// </summary>
        public string SendMail(string Subject, string MsgBody, List<ToEmailData> ToEmailId, string FileNameWithPath = "", bool AttachWithReName = false, string MailType = "Excel Download", long userid = 0, string USerType = "", string Email_Type = "",string PacketNos="")
        {
            MailStatus Status = new MailStatus();
            string ToEmailID = "";
            string From_EmailID = "";
            long _EMAIL_SEQ = 0;
            string MailStat = "";
            DateTime date = DateTime.Now;
            // Day folder name in dd-MMM-yyyy form under ~/MailStatus. The month abbreviation
            // follows the current culture.
            MailStat = date.ToString("dd-MMM-yyyy");
            string Path = "";
            // Send, Sales1 and Fail are created only when the day folder itself is new, and the
            // status saves below rely on those subfolders. This runs outside the try, so an IO
            // error here goes straight to the caller.
            if (!(System.IO.Directory.Exists(HostingEnvironment.MapPath("~/MailStatus/" + MailStat))))
            {
                System.IO.Directory.CreateDirectory(HostingEnvironment.MapPath("~/MailStatus/" + MailStat));
                System.IO.Directory.CreateDirectory(HostingEnvironment.MapPath("~/MailStatus/" + MailStat + "/Send"));
                System.IO.Directory.CreateDirectory(HostingEnvironment.MapPath("~/MailStatus/" + MailStat + "/Sales1"));
                System.IO.Directory.CreateDirectory(HostingEnvironment.MapPath("~/MailStatus/" + MailStat + "/Fail"));
            }
            // Builds the status file name MailStatus_MM_dd_yyyy_hh_mm_ss_<Email_Type>.txt, where
            // hh is the 12-hour hour. The save appends ".xml", so with Email_Type "Memo" the saved
            // file ends in "_Memo.txt.xml".
            Path = "MailStatus_" + DateTime.Now.ToString("MM_dd_yyyy") + "_" + DateTime.Now.ToString("hh_mm_ss") + "_" + Email_Type + ".txt";
            try
            {
                MailMsg = new MailMessage();
                foreach (ToEmailData Data in ToEmailId)
                {
                    // An EmailId holding several comma-joined addresses becomes one recipient per
                    // part, all with the same DisplayName. For example, "A,B" named "Team" adds
                    // two To entries, A and B, both shown as Team, and appends "A,B" to both
                    // lists.
                    if (Data.EmailId.IndexOf(",") != -1)
                    {
                        foreach (string ids in Data.EmailId.Split(','))
                        {
                            MailMsg.To.Add(new MailAddress(ids, Data.DisplayName));
                            // ToEmailID feeds Email_Log and Status.ToEmailID feeds the XML file.
                            // Both are comma lists that get a separator only once they are
                            // non-empty: "" then "A" then "A,B".
                            Status.ToEmailID = Status.ToEmailID + (!string.IsNullOrEmpty(Status.ToEmailID) ? "," : "") + ids;
                            ToEmailID = ToEmailID + (!string.IsNullOrEmpty(ToEmailID) ? "," : "") + ids;
                        }
                    }
                    else
                    {
                        MailMsg.To.Add(new MailAddress(Data.EmailId, Data.DisplayName));
                        Status.ToEmailID = Status.ToEmailID + (!string.IsNullOrEmpty(Status.ToEmailID) ? "," : "") + Data.EmailId;
                        ToEmailID = ToEmailID + (!string.IsNullOrEmpty(ToEmailID) ? "," : "") + Data.EmailId;
                    }
                }
                // Sender row for MailType. From_EmailID is taken from it so the log rows name the
                // sending account. An empty table throws here and leads straight into the
                // fallback.
                DtFrom = User_EmailEntity.GetSenderEmailData(MailType, "", ""); 
                From_EmailID = Convert.ToString(DtFrom.Rows[0]["Email_ID"]);
                MailMsg.From = new MailAddress(Convert.ToString(DtFrom.Rows[0]["Email_ID"]), Convert.ToString(DtFrom.Rows[0]["DISPLAY_NAME"]));
                MailMsg.Subject = Subject;
                MailMsg.IsBodyHtml = true;
                MailMsg.Body = MsgBody;
                MailMsg.Priority = MailPriority.High;

                MailSmtp = new SmtpClient();
                MailSmtp.Host = Convert.ToString(DtFrom.Rows[0]["SMTP_HOST_NAME"]);
                if (Utilities.StrToInt(DtFrom.Rows[0]["USE_SSL"]) == 1)
                {
                    MailSmtp.EnableSsl = true;
                }
                else
                {
                    MailSmtp.EnableSsl = false;
                }
                MailSmtp.Port = Utilities.StrToInt(DtFrom.Rows[0]["SMTP_PORT"]);
                MailSmtp.Credentials = new NetworkCredential(Convert.ToString(DtFrom.Rows[0]["Email_ID"]), Convert.ToString(DtFrom.Rows[0]["PASSWORD"]));
                MailSmtp.Timeout = 200000;

                if (FileNameWithPath.Length > 0)
                {
                    string[] AttachFile = FileNameWithPath.Split(',');
                    for (int i = 0; i < AttachFile.Length; i++)
                    {
                        if (File.Exists(AttachFile[i]))
                        {
                            if (AttachWithReName == true)
                            {
                                Attachment attach = new Attachment(AttachFile[i]);
                                attach.Name = GetImageType(AttachFile[i]) + attach.Name;
                                MailMsg.Attachments.Add(attach);                                
                            }
                            else
                            {
                                MailMsg.Attachments.Add(new Attachment(AttachFile[i]));                                
                            }
                        }
                    }
                }
                if (System.Configuration.ConfigurationManager.AppSettings["IsMailSend"] == "Y")
                {
                    // The log row is inserted before Send, so a request is recorded even if Send
                    // throws. Its sequence number lets the catch mark that same row as Failed.
                    _EMAIL_SEQ = Email_Log(0,userid,USerType,Email_Type, From_EmailID, ToEmailID, "REQUEST", "INSERT", PacketNos, "");
                    MailSmtp.Send(MailMsg);
                    Status.Status = "SEND";
                    Status.Subject = Subject;
                    Status.MsgBody = MsgBody;
                    // The status object is serialized with ConvertToXml and saved under Send.
                    // Afterwards the message and client are disposed, which releases the
                    // attachment files, and the row is updated to Success.
                    XmlDocument docMailLog = ConvertToXml(Status);
                    string Status1 = "<DocumentElement>" + docMailLog.DocumentElement.InnerXml + "</DocumentElement>";
                    string MailLog_Foderpath = HostingEnvironment.MapPath("~/MailStatus/" + MailStat + "/Send/") + Path;
                    docMailLog.Save(MailLog_Foderpath + ".xml");
                    MailMsg.Dispose();
                    MailSmtp.Dispose();
                    Email_Log(_EMAIL_SEQ, userid, USerType, Email_Type, From_EmailID, ToEmailID, "Success", "UPDATE", PacketNos, "");
                }
                return "SEND";
            }
            catch (Exception ex)
            {
                // If the exception came before the INSERT above, _EMAIL_SEQ is still 0 and this
                // UPDATE carries 0. From_EmailID is "" when the sender row could not be read.
                Email_Log(_EMAIL_SEQ, userid, USerType, Email_Type, From_EmailID, ToEmailID, "Failed", "UPDATE", PacketNos, ex.ToString());

                // MailSmtp may still be null here if the failure happened before it was created,
                // so it is disposed only when set.
                MailMsg.Attachments.Clear();
                MailMsg.Dispose();
                if (MailSmtp != null) MailSmtp.Dispose();
                MailMsg = null;
                MailSmtp = null;

                // The fallback builds a new message with the same recipients, subject, body and
                // attachments, since the first message was disposed just above.
                MailMsg = new MailMessage();
                ToEmailID = "";
                foreach (ToEmailData Data in ToEmailId)
                {
                    if (Data.EmailId.IndexOf(",") != -1)
                    {
                        foreach (string ids in Data.EmailId.Split(','))
                        {
                            MailMsg.To.Add(new MailAddress(ids, Data.DisplayName));
                            Status.ToEmailID = Status.ToEmailID + (!string.IsNullOrEmpty(Status.ToEmailID) ? "," : "") + ids;
                            ToEmailID = ToEmailID + (!string.IsNullOrEmpty(ToEmailID) ? "," : "") + ids;
                        }
                    }
                    else
                    {
                        MailMsg.To.Add(new MailAddress(Data.EmailId, Data.DisplayName));
                        Status.ToEmailID = Status.ToEmailID + (!string.IsNullOrEmpty(Status.ToEmailID) ? "," : "") + Data.EmailId;
                        ToEmailID = ToEmailID + (!string.IsNullOrEmpty(ToEmailID) ? "," : "") + Data.EmailId;
                    }
                }
                DtFrom = null;
                From_EmailID = "";

                // The fallback sender and server come from GetSenderEmailData_FromCatch("sales1").
                // This part runs inside the catch without a try of its own until the send, so an
                // exception here leaves the method.
                DtFrom = User_EmailEntity.GetSenderEmailData_FromCatch("sales1");
                From_EmailID = Convert.ToString(DtFrom.Rows[0]["Email_ID"]);
                MailMsg.From = new MailAddress(Convert.ToString(DtFrom.Rows[0]["Email_ID"]), Convert.ToString(DtFrom.Rows[0]["DISPLAY_NAME"]));
                MailMsg.Subject = Subject;
                MailMsg.IsBodyHtml = true;
                MailMsg.Body = MsgBody;
                MailMsg.Priority = MailPriority.High;

                MailSmtp = new SmtpClient();
                MailSmtp.Host = Convert.ToString(DtFrom.Rows[0]["SMTP_HOST_NAME"]);
                if (Utilities.StrToInt(DtFrom.Rows[0]["USE_SSL"]) == 1)
                {
                    MailSmtp.EnableSsl = true;
                }
                else
                {
                    MailSmtp.EnableSsl = false;
                }
                MailSmtp.Port = Utilities.StrToInt(DtFrom.Rows[0]["SMTP_PORT"]);
                MailSmtp.Credentials = new NetworkCredential(Convert.ToString(DtFrom.Rows[0]["Email_ID"]), Convert.ToString(DtFrom.Rows[0]["PASSWORD"]));
                MailSmtp.Timeout = 200000;

                if (FileNameWithPath.Length > 0)
                {
                    string[] AttachFile = FileNameWithPath.Split(',');
                    for (int i = 0; i < AttachFile.Length; i++)
                    {
                        if (File.Exists(AttachFile[i]))
                        {
                            if (AttachWithReName == true)
                            {
                                Attachment attach = new Attachment(AttachFile[i]);
                                attach.Name = GetImageType(AttachFile[i]) + attach.Name;
                                MailMsg.Attachments.Add(attach);
                            }
                            else
                            {
                                MailMsg.Attachments.Add(new Attachment(AttachFile[i]));                              
                            }
                        }
                    }
                }
                // When IsMailSend is not "Y", no retry is sent and "SEND" is returned even though
                // the first attempt threw.
                if (System.Configuration.ConfigurationManager.AppSettings["IsMailSend"] == "Y")
                {
                    try
                    {
                        // The retry gets its own INSERT. A failed first attempt therefore leaves
                        // one Failed row plus a separate row for the retry.
                        _EMAIL_SEQ = Email_Log(0, userid, USerType, Email_Type, From_EmailID, ToEmailID, "REQUEST", "INSERT", PacketNos, "");
                        MailSmtp.Send(MailMsg);
                        
                        Status.Status = "Sales1 id to send mail";
                        Status.Subject = Subject;
                        Status.MsgBody = MsgBody;
                        XmlDocument docMailLog = ConvertToXml(Status);
                        string Status1 = "<DocumentElement>" + docMailLog.DocumentElement.InnerXml + "</DocumentElement>";
                        string MailLog_Foderpath = HostingEnvironment.MapPath("~/MailStatus/" + MailStat + "/Sales1/") + Path;
                        docMailLog.Save(MailLog_Foderpath + ".xml");

                        // The first attempt's exception reaches ExceptionHelper only on this
                        // success path. If the retry fails, only ex1 is passed on.
                        ExceptionHelper.AddException(ex);
                        MailMsg.Dispose();
                        MailSmtp.Dispose();
                        Email_Log(_EMAIL_SEQ, userid, USerType, Email_Type, From_EmailID, ToEmailID, "Success", "UPDATE", PacketNos, "");
                    }
                    catch (Exception ex1)
                    {
                        Status.Status = "Fail to sales1 id";
                        Status.Subject = Subject;
                        Status.MsgBody = MsgBody;
                        XmlDocument docMailLog = ConvertToXml(Status);
                        string Status1 = "<DocumentElement>" + docMailLog.DocumentElement.InnerXml + "</DocumentElement>";
                        string MailLog_Foderpath = HostingEnvironment.MapPath("~/MailStatus/" + MailStat + "/Fail/") + Path;
                        docMailLog.Save(MailLog_Foderpath + ".xml");

                        ExceptionHelper.AddException(ex1);
                        MailMsg.Dispose();
                        MailSmtp.Dispose();
                        Email_Log(_EMAIL_SEQ, userid, USerType, Email_Type, From_EmailID, ToEmailID, "Failed", "UPDATE", PacketNos, ex1.ToString());
                        // "Fail" in this casing differs from the "FAIL" returned by other methods,
                        // so callers comparing results must allow for both.
                        return "Fail";
                    }
                }
                return "SEND";
            }
        }

        /// <summary>
        /// Sends from the account returned by GetEmailSenderSalesman(User_id), which supplies the
        /// address, host, SSL, port and login. Attachment paths are not checked with File.Exists: a
        /// missing file makes the Attachment constructor throw, and the method returns that
        /// exception's message. Every failure returns ex.Message rather than "FAIL".
        /// </summary>
        public string SendMailFromSalesmanAccount(string Subject, string MsgBody, List<ToEmailData> ToEmailId, string FileNameWithPath = "", bool AttachWithReName = false, string MailType = "Excel Download", string Sender = "",string User_id="0")
        {
            try
            {
                MailMsg = new MailMessage();
                foreach (ToEmailData Data in ToEmailId)
                {
                    MailMsg.To.Add(new MailAddress(Data.EmailId, Data.DisplayName));
                }
                DtFrom = MainWebsite.DataClass.DataQuery.GetEmailSenderSalesman(User_id); 
                
                MailMsg.From = new MailAddress(Convert.ToString(DtFrom.Rows[0]["Email_ID"]), Convert.ToString(DtFrom.Rows[0]["DISPLAY_NAME"]));
                MailMsg.Subject = Subject;
                MailMsg.IsBodyHtml = true;
                MailMsg.Body = MsgBody;
                MailMsg.Priority = MailPriority.High;

                MailSmtp = new SmtpClient();
                MailSmtp.Host = Convert.ToString(DtFrom.Rows[0]["SMTP_HOST_NAME"]);
                if (Utilities.StrToInt(DtFrom.Rows[0]["USE_SSL"]) == 1)
                {
                    MailSmtp.EnableSsl = true;
                }
                else
                {
                    MailSmtp.EnableSsl = false;
                }
                MailSmtp.Port = Utilities.StrToInt(DtFrom.Rows[0]["SMTP_PORT"]);
                MailSmtp.Credentials = new NetworkCredential(Convert.ToString(DtFrom.Rows[0]["Email_ID"]), Convert.ToString(DtFrom.Rows[0]["PASSWORD"]));
                MailSmtp.Timeout = 200000;

                if (FileNameWithPath.Length > 0)
                {
                    string[] AttachFile = FileNameWithPath.Split(',');
                    for (int i = 0; i < AttachFile.Length; i++)
                    {
                        if (AttachWithReName == true)
                        {
                            Attachment attach = new Attachment(AttachFile[i]);
                            attach.Name = GetImageType(AttachFile[i]) + attach.Name;
                            MailMsg.Attachments.Add(attach);
                        }
                        else
                        {
                            MailMsg.Attachments.Add(new Attachment(AttachFile[i]));                            
                        }
                    }
                }
                if (System.Configuration.ConfigurationManager.AppSettings["IsMailSend"] == "Y")
                {
                    MailSmtp.Send(MailMsg);
                }
                return "SEND";
            }
            catch (Exception ex)
            {
                // After disposing, both fields are nulled. A later staged call then finds MailMsg
                // null and creates fresh objects instead of reusing disposed ones.
                MailMsg.Attachments.Clear();
                MailMsg.Dispose();
                if (MailSmtp != null) MailSmtp.Dispose();
                MailMsg = null;
                MailSmtp = null;
                ExceptionHelper.AddException(ex);
                return ex.Message;
            }
        }

        /// <summary>
        /// The MailType sender row supplies only the SMTP host, SSL flag and port. The From address
        /// and login are a fixed account whose password is read from an appSettings entry keyed by
        /// that account. Attachments are filtered by File.Exists, and failures return ex.Message
        /// after the fields are disposed and nulled.
        /// </summary>
        public string SendMailCustom(string Subject, string MsgBody, List<ToEmailData> ToEmailId, string FileNameWithPath = "", bool AttachWithReName = false, string MailType = "Excel Download")
        {
            try
            {
                MailMsg = new MailMessage();
                foreach (ToEmailData Data in ToEmailId)
                {
                    MailMsg.To.Add(new MailAddress(Data.EmailId, Data.DisplayName));
                }
                DtFrom = User_EmailEntity.GetSenderEmailData(MailType, "", "");

                MailMsg.From = new MailAddress("sales.manager@company.example", "Sales Manager");
                MailMsg.Subject = Subject;
                MailMsg.IsBodyHtml = true;
                MailMsg.Body = MsgBody;
                MailMsg.Priority = MailPriority.High;

                MailSmtp = new SmtpClient();
                MailSmtp.Host = Convert.ToString(DtFrom.Rows[0]["SMTP_HOST_NAME"]);
                if (Utilities.StrToInt(DtFrom.Rows[0]["USE_SSL"]) == 1)
                {
                    MailSmtp.EnableSsl = true;
                }
                else
                {
                    MailSmtp.EnableSsl = false;
                }
                MailSmtp.Port = Utilities.StrToInt(DtFrom.Rows[0]["SMTP_PORT"]);
                MailSmtp.Credentials = new NetworkCredential("sales.manager@company.example", System.Configuration.ConfigurationManager.AppSettings["SmtpPassword.sales.manager@company.example"]);
                MailSmtp.Timeout = 200000;

                if (FileNameWithPath.Length > 0)
                {
                    string[] AttachFile = FileNameWithPath.Split(',');
                    for (int i = 0; i < AttachFile.Length; i++)
                    {
                        if (File.Exists(AttachFile[i]))
                        {
                            if (AttachWithReName == true)
                            {
                                Attachment attach = new Attachment(AttachFile[i]);
                                attach.Name = GetImageType(AttachFile[i]) + attach.Name;
                                MailMsg.Attachments.Add(attach);
                            }
                            else
                            {
                                MailMsg.Attachments.Add(new Attachment(AttachFile[i]));
                            }
                        }
                    }
                }
                if (System.Configuration.ConfigurationManager.AppSettings["IsMailSend"] == "Y")
                {
                    MailSmtp.Send(MailMsg);
                }
                return "SEND";
            }
            catch (Exception ex)
            {
                MailMsg.Attachments.Clear();
                MailMsg.Dispose();
                if (MailSmtp != null) MailSmtp.Dispose();
                MailMsg = null;
                MailSmtp = null;
                ExceptionHelper.AddException(ex);
                return ex.Message;
            }
        }
        

        /// <summary>
        /// Takes the sender address, login and SSL flag from
        /// GetEmailSenderSalesmanFromSalesmanAccount(User_id), but host and port from the SmtpHost
        /// and SmtpPort appSettings. Attempts are logged as user type "Salesman" and mail type
        /// "Memo" with no packet numbers. User_id must convert with Convert.ToInt64, because that
        /// call also sits in the catch, where a non-numeric value would throw out of the method.
        /// Attachment paths are not checked for existence.
        /// </summary>
        public string SendMailFromSalesmanAccountFromSalesmanEmail(string Subject, string MsgBody, List<ToEmailData> ToEmailId, string FileNameWithPath = "", bool AttachWithReName = false, string MailType = "Excel Download", string Sender = "", string User_id = "0")
        {
            string From_EmailID = "";
            string ToEmailID = "";
            long _EMAIL_SEQ = 0;
            try
            {
                MailMsg = new MailMessage();
                foreach (ToEmailData Data in ToEmailId)
                {
                    MailMsg.To.Add(new MailAddress(Data.EmailId, Data.DisplayName));
                    // Here each EmailId is added and logged as one entry, without the comma
                    // splitting done in the logged SendMail overload.
                    ToEmailID = ToEmailID + (!string.IsNullOrEmpty(ToEmailID) ? "," : "") + Data.EmailId;
                }
                DtFrom = MainWebsite.DataClass.DataQuery.GetEmailSenderSalesmanFromSalesmanAccount(User_id);
                From_EmailID = Convert.ToString(DtFrom.Rows[0]["Email_ID"]);
                
                MailMsg.From = new MailAddress(Convert.ToString(DtFrom.Rows[0]["Email_ID"]), Convert.ToString(DtFrom.Rows[0]["DISPLAY_NAME"]));
                MailMsg.Subject = Subject;
                MailMsg.IsBodyHtml = true;
                MailMsg.Body = MsgBody;
                MailMsg.Priority = MailPriority.High;

                MailSmtp = new SmtpClient();
                // The host comes from configuration, not from the sender row. Only SSL and the
                // login are read from DtFrom.
                MailSmtp.Host = System.Configuration.ConfigurationManager.AppSettings["SmtpHost"];
                if (Utilities.StrToInt(DtFrom.Rows[0]["USE_SSL"]) == 1)
                {
                    MailSmtp.EnableSsl = true;
                }
                else
                {
                    MailSmtp.EnableSsl = false;
                }
                MailSmtp.Port = Utilities.StrToInt(System.Configuration.ConfigurationManager.AppSettings["SmtpPort"]);
                MailSmtp.Credentials = new NetworkCredential(Convert.ToString(DtFrom.Rows[0]["Email_ID"]), Convert.ToString(DtFrom.Rows[0]["PASSWORD"]));
                MailSmtp.Timeout = 200000;

                if (FileNameWithPath.Length > 0)
                {
                    string[] AttachFile = FileNameWithPath.Split(',');
                    for (int i = 0; i < AttachFile.Length; i++)
                    {
                        if (AttachWithReName == true)
                        {
                            Attachment attach = new Attachment(AttachFile[i]);
                            attach.Name = GetImageType(AttachFile[i]) + attach.Name;
                            MailMsg.Attachments.Add(attach);
                        }
                        else
                        {
                            MailMsg.Attachments.Add(new Attachment(AttachFile[i]));
                        }
                    }
                }
                if (System.Configuration.ConfigurationManager.AppSettings["IsMailSend"] == "Y")
                {
                    // INSERT before Send and UPDATE to Success after. The catch writes Failed
                    // against the same _EMAIL_SEQ, which stays 0 if the failure came earlier.
                    _EMAIL_SEQ = Email_Log(0, Convert.ToInt64(User_id), "Salesman", "Memo", From_EmailID, ToEmailID, "REQUEST", "INSERT", "", "");
                    MailSmtp.Send(MailMsg);
                    Email_Log(_EMAIL_SEQ, Convert.ToInt64(User_id), "Salesman", "Memo", From_EmailID, ToEmailID, "Success", "UPDATE", "", "");
                }
                return "SEND";
            }
            catch (Exception ex)
            {
                MailMsg.Attachments.Clear();
                MailMsg.Dispose();
                if (MailSmtp != null) MailSmtp.Dispose();
                MailMsg = null;
                MailSmtp = null;
                ExceptionHelper.AddException(ex);
                Email_Log(_EMAIL_SEQ, Convert.ToInt64(User_id), "Salesman", "Memo", From_EmailID, ToEmailID, "Failed", "UPDATE", "", ex.ToString());
                return ex.Message;
            }
        }
        /// <summary>
        /// Serializes any object with XmlSerializer for its runtime type into a memory stream, then
        /// loads the result into an XmlDocument. The type must be public with a parameterless
        /// constructor for XmlSerializer, and a null argument throws at GetType.
        /// </summary>
        public XmlDocument ConvertToXml(Object list)
        {
            XmlDocument doc = new XmlDocument();
            XmlSerializer xmlSerializer = new XmlSerializer(list.GetType());
            using (MemoryStream xmlStream = new MemoryStream())
            {
                xmlSerializer.Serialize(xmlStream, list);
                // Serialize leaves the stream at its end. Rewinding to 0 lets Load read the XML;
                // otherwise it would find no root element and throw.
                xmlStream.Position = 0;
                doc.Load(xmlStream);
                return doc;
            }
        }

        /// <summary>
        /// The sender, SSL and credentials are fixed here rather than read from the database; host and
        /// port are Web.config SmtpHost/SmtpPort. The log row always uses type "BotswanaHoldUnhold"
        /// with the same fixed sender address. userid must be numeric, because Convert.ToInt64 in
        /// the catch would otherwise throw out of the method.
        /// </summary>
        public string SendMail_FOR_Botswana(string userid,string Subject, string MsgBody, List<ToEmailData> ToEmailId, string FileNameWithPath = "",bool AttachWithReName = false, string PacketNos = "")
        {
            string ToEmailID = "";
            long _EMAIL_SEQ = 0;
            try
            {
                MailMsg = new MailMessage();
                foreach (ToEmailData Data in ToEmailId)
                {
                    MailMsg.To.Add(new MailAddress(Data.EmailId, Data.DisplayName));
                    // Each EmailId is logged unsplit, joined by commas, and the list is empty when
                    // no recipients were given.
                    ToEmailID = ToEmailID + (!string.IsNullOrEmpty(ToEmailID) ? "," : "") + Data.EmailId;
                }
                MailMsg.From = new MailAddress(Convert.ToString("mailer@company.example"), Convert.ToString("Example Trading Co."));
                MailMsg.Subject = Subject;
                MailMsg.IsBodyHtml = true;
                MailMsg.Body = MsgBody;
                MailMsg.Priority = MailPriority.High;

                MailSmtp = new SmtpClient();
                MailSmtp.Host = System.Configuration.ConfigurationManager.AppSettings["SmtpHost"];
                if (Utilities.StrToInt("1") == 1)
                {
                    MailSmtp.EnableSsl = true;
                }
                else
                {
                    MailSmtp.EnableSsl = false;
                }
                MailSmtp.Port = Utilities.StrToInt(System.Configuration.ConfigurationManager.AppSettings["SmtpPort"]);
                // The password is read from an appSettings entry keyed by the fixed sending
                // account, so the login changes through configuration only.
                MailSmtp.Credentials = new NetworkCredential(Convert.ToString("mailer@company.example"), System.Configuration.ConfigurationManager.AppSettings["SmtpPassword.mailer@company.example"]);
                MailSmtp.Timeout = 200000;

                if (FileNameWithPath.Length > 0)
                {
                    string[] AttachFile = FileNameWithPath.Split(',');
                    for (int i = 0; i < AttachFile.Length; i++)
                    {
                        if (File.Exists(AttachFile[i]))
                        {
                            if (AttachWithReName == true)
                            {
                                Attachment attach = new Attachment(AttachFile[i]);
                                attach.Name = GetImageType(AttachFile[i]) + attach.Name;
                                MailMsg.Attachments.Add(attach);
                            }
                            else
                            {
                                MailMsg.Attachments.Add(new Attachment(AttachFile[i]));
                            }
                        }
                    }
                }
                if (System.Configuration.ConfigurationManager.AppSettings["IsMailSend"] == "Y")
                {
                    // The log pair uses the fixed sender and the caller's PacketNos, so rows for
                    // this mail type can be traced by packet number.
                    _EMAIL_SEQ = Email_Log(0,Convert.ToInt64(userid), "Salesman", "BotswanaHoldUnhold", "mailer@company.example", ToEmailID, "REQUEST", "INSERT", PacketNos,"");
                    MailSmtp.Send(MailMsg);
                    Email_Log(_EMAIL_SEQ, Convert.ToInt64(userid), "Salesman", "BotswanaHoldUnhold", "mailer@company.example", ToEmailID, "Success", "UPDATE", PacketNos, "");
                }
                return "SEND";
            }
            catch (Exception ex)
            {
                // The Failed row is written before cleanup. _EMAIL_SEQ is 0 here when the
                // exception came before the INSERT.
                Email_Log(_EMAIL_SEQ, Convert.ToInt64(userid), "Salesman", "BotswanaHoldUnhold", "mailer@company.example", ToEmailID, "Failed", "UPDATE", PacketNos, ex.ToString());
                MailMsg.Attachments.Clear();
                MailMsg.Dispose();
                if (MailSmtp != null) MailSmtp.Dispose();
                ExceptionHelper.AddException(ex);
                return "FAIL";
            }
        }
        

        /// <summary>
        /// Sends without checking IsMailSend, so this report goes out whatever that setting says.
        /// On any failure it rebuilds the message from the "sales1" sender row and tries once more.
        /// Returns "SEND", or "Fail" when the retry throws.
        /// </summary>
        public string SendMailForDailyMailReport(string Subject, string MsgBody, List<ToEmailData> ToEmailId, string FileNameWithPath = "", bool AttachWithReName = false, string MailType = "Excel Download")
        {
            MailStatus Status = new MailStatus();
            DateTime date = DateTime.Now;
            string MailStat = date.ToString("dd-MMM-yyyy");
            string Path = "MailStatus_" + DateTime.Now.ToString("MM_dd_yyyy") + "_" + DateTime.Now.ToString("hh_mm_ss") + ".txt";
            try
            {
                MailMsg = new MailMessage();
                foreach (ToEmailData Data in ToEmailId)
                {
                    // Comma-joined addresses are split into separate recipients sharing one
                    // DisplayName, the same way the logged SendMail overload does it.
                    if (Data.EmailId.IndexOf(",") != -1)
                    {
                        foreach (string ids in Data.EmailId.Split(','))
                        {
                            MailMsg.To.Add(new MailAddress(ids, Data.DisplayName));
                            Status.ToEmailID = Status.ToEmailID + (!string.IsNullOrEmpty(Status.ToEmailID) ? "," : "") + ids;
                        }
                    }
                    else
                    {
                        MailMsg.To.Add(new MailAddress(Data.EmailId, Data.DisplayName));
                        Status.ToEmailID = Status.ToEmailID + (!string.IsNullOrEmpty(Status.ToEmailID) ? "," : "") + Data.EmailId;
                    }
                }
                DtFrom = User_EmailEntity.GetSenderEmailData(MailType, "", "");

                MailMsg.From = new MailAddress(Convert.ToString(DtFrom.Rows[0]["Email_ID"]), Convert.ToString(DtFrom.Rows[0]["DISPLAY_NAME"]));
                MailMsg.Subject = Subject;
                MailMsg.IsBodyHtml = true;
                MailMsg.Body = MsgBody;
                MailMsg.Priority = MailPriority.High;

                MailSmtp = new SmtpClient();
                MailSmtp.Host = Convert.ToString(DtFrom.Rows[0]["SMTP_HOST_NAME"]);
                if (Utilities.StrToInt(DtFrom.Rows[0]["USE_SSL"]) == 1)
                {
                    MailSmtp.EnableSsl = true;
                }
                else
                {
                    MailSmtp.EnableSsl = false;
                }
                MailSmtp.Port = Utilities.StrToInt(DtFrom.Rows[0]["SMTP_PORT"]);
                MailSmtp.Credentials = new NetworkCredential(Convert.ToString(DtFrom.Rows[0]["Email_ID"]), Convert.ToString(DtFrom.Rows[0]["PASSWORD"]));
                MailSmtp.Timeout = 200000;

                if (FileNameWithPath.Length > 0)
                {
                    string[] AttachFile = FileNameWithPath.Split(',');
                    for (int i = 0; i < AttachFile.Length; i++)
                    {
                        if (File.Exists(AttachFile[i]))
                        {
                            if (AttachWithReName == true)
                            {
                                Attachment attach = new Attachment(AttachFile[i]);
                                attach.Name = GetImageType(AttachFile[i]) + attach.Name;
                                MailMsg.Attachments.Add(attach);
                            }
                            else
                            {
                                MailMsg.Attachments.Add(new Attachment(AttachFile[i]));
                            }
                        }
                    }
                }
                // This is the only Send in the file not wrapped in the IsMailSend check.
                MailSmtp.Send(MailMsg);                
                MailMsg.Dispose();
                MailSmtp.Dispose();
                return "SEND";
            }
            catch (Exception ex)
            {
                // MailSmtp is null if the first failure came before it was assigned in this call, so
                // it is disposed only when set. It may also be the client of an earlier call on this instance.
                MailMsg.Attachments.Clear();
                MailMsg.Dispose();
                if (MailSmtp != null) MailSmtp.Dispose();
                MailMsg = null;
                MailSmtp = null;
                
                // The first message was disposed above, so the retry builds a new one with the
                // same recipients, subject, body and attachments.
                MailMsg = new MailMessage();
                foreach (ToEmailData Data in ToEmailId)
                {
                    if (Data.EmailId.IndexOf(",") != -1)
                    {
                        foreach (string ids in Data.EmailId.Split(','))
                        {
                            MailMsg.To.Add(new MailAddress(ids, Data.DisplayName));
                            Status.ToEmailID = Status.ToEmailID + (!string.IsNullOrEmpty(Status.ToEmailID) ? "," : "") + ids;
                        }
                    }
                    else
                    {
                        MailMsg.To.Add(new MailAddress(Data.EmailId, Data.DisplayName));
                        Status.ToEmailID = Status.ToEmailID + (!string.IsNullOrEmpty(Status.ToEmailID) ? "," : "") + Data.EmailId;
                    }
                }
                DtFrom = null;
                // The retry's sender and server settings come from
                // GetSenderEmailData_FromCatch("sales1"). An exception while building the retry,
                // before the inner try, leaves the method.
                DtFrom = User_EmailEntity.GetSenderEmailData_FromCatch("sales1");
                
                MailMsg.From = new MailAddress(Convert.ToString(DtFrom.Rows[0]["Email_ID"]), Convert.ToString(DtFrom.Rows[0]["DISPLAY_NAME"]));
                MailMsg.Subject = Subject;
                MailMsg.IsBodyHtml = true;
                MailMsg.Body = MsgBody;
                MailMsg.Priority = MailPriority.High;
                
                MailSmtp = new SmtpClient();
                MailSmtp.Host = Convert.ToString(DtFrom.Rows[0]["SMTP_HOST_NAME"]);
                if (Utilities.StrToInt(DtFrom.Rows[0]["USE_SSL"]) == 1)
                {
                    MailSmtp.EnableSsl = true;
                }
                else
                {
                    MailSmtp.EnableSsl = false;
                }
                MailSmtp.Port = Utilities.StrToInt(DtFrom.Rows[0]["SMTP_PORT"]);
                MailSmtp.Credentials = new NetworkCredential(Convert.ToString(DtFrom.Rows[0]["Email_ID"]), Convert.ToString(DtFrom.Rows[0]["PASSWORD"]));
                MailSmtp.Timeout = 200000;
                
                if (FileNameWithPath.Length > 0)
                {
                    string[] AttachFile = FileNameWithPath.Split(',');
                    for (int i = 0; i < AttachFile.Length; i++)
                    {
                        if (File.Exists(AttachFile[i]))
                        {
                            if (AttachWithReName == true)
                            {
                                Attachment attach = new Attachment(AttachFile[i]);
                                attach.Name = GetImageType(AttachFile[i]) + attach.Name;
                                MailMsg.Attachments.Add(attach);
                            }
                            else
                            {
                                MailMsg.Attachments.Add(new Attachment(AttachFile[i]));
                            }
                        }
                    }                    
                }
                // The retry has its own try. Both branches pass the first exception ex to
                // ExceptionHelper, so an error raised by the retry itself is not recorded there. A
                // failed retry returns "Fail".
                try
                {
                    MailSmtp.Send(MailMsg);
                    ExceptionHelper.AddException(ex);
                    MailMsg.Dispose();
                    MailSmtp.Dispose();
                }
                catch (Exception)
                {
                    ExceptionHelper.AddException(ex);
                    MailMsg.Dispose();
                    MailSmtp.Dispose();
                    return "Fail";
                }
                return "SEND";

            }
        }
    }



}
