/*
 * Emails a buyer their selected diamond stock as images, certificates, videos or a spreadsheet,
 * mails a spreadsheet of chosen show stones, and tells a salesman when a customer adds stones to a
 * watch list. EmailAll reads the stock rows once and passes that table to helpers such as
 * EmailPic, EmailCert, EmailVideoLink and EmailStock. Each helper either appends links to the HTML
 * body or returns attachment paths that are gathered into one string. The buyer mail and a second
 * notice to the salesman and admin are then sent on one background thread with one shared
 * MailSender. All three public methods report their result as a status string instead of throwing.
 */
using System;
using System.ServiceModel;
using System.Net;
using System.Net.Mail;
using System.Text;
using System.IO;
using System.Data;
using System.Linq;
using System.Collections.Generic;
using System.Web;
using System.Threading;
using MainWebsite.WebLib;

namespace MainWebsite.Page_Class
{
    /// <summary>
    /// Summary description for EmailUtility
    /// Purpose: Send email to buyer with stock, picture or certificate
    /// </summary>
    public partial class EmailUtility
    {
        /// <summary>
        /// One database helper shared by every call and every thread, because it is static.
        /// </summary>
        static PribevioSqlDB objMainDB = new PribevioSqlDB();
        /// <summary>
        /// Inside EmailAll the string parameter of the same name hides this static list.
        /// </summary>
        static List<KeyValuePair<string, string>> EmailList = new List<KeyValuePair<string, string>>();
        /// <summary>
        /// Resolved once when the type initializes. If the host cannot find this zone id,
        /// FindSystemTimeZoneById throws, and then every static member of EmailUtility fails with
        /// TypeInitializationException.
        /// </summary>
        static TimeZoneInfo India_Standard_Time = TimeZoneInfo.FindSystemTimeZoneById("Asia/Kolkata");

        #region Manual Mail From Selected Diamonds
        /// <summary>
        /// MailType is compared lower-cased and trimmed against emailpic, emailcert, emailvideo,
        /// emailstock and emailall. WhereCondi is an SQL fragment that starts with AND and has its
        /// quotes doubled. The result can be "SEND", "NO_RECORD", "FAIL" or a failure sentence.
        /// </summary>
        public static string EmailAll(string User_Id, string WhereCondi, string EmailList, string Subject, string Msg, string MailType, string StockType)
        {
                PribevioSqlDB objSqlDB = new PribevioSqlDB();
                UserData objUserData = new UserData();
                DataTable dtCount = new DataTable();
                DataTable dtStockType = new DataTable();
                DataTable objUserDT = new DataTable();
                DataTable dtExcelSheet = new DataTable();
                MailSender MSender = new MailSender();
                List<ToEmailData> ToMail = new List<ToEmailData>();
                StringBuilder MailContent = new StringBuilder();
            try
              {
                // Doubling single quotes keeps a quote inside User_Id from ending the SQL literal.
                // Later code reads Rows[0], so a user with no row ends in the outer catch.
                objUserDT = objUserData.GetUserDetails("FIRST_NAME +' '+ LAST_NAME AS CONTACT_NAME,COUNTRY,PHONE_NO_1,EMAIL_ID,MOBILE_NO,ADDRESS_1,ADDRESS_2,ADDRESS_3,CITY,STATE,PIN_CODE,PHONE_NO_1,MOBILE_NO,EMAIL_ID,COMPANY_NAME", "AND USER_ID='" + User_Id.Replace("'", "''") + "'");
                
                // With no list given, the mail goes only to the user's own address, with the
                // contact name as display name.
                if (EmailList == null || EmailList == "")
                {
                    EmailList = objUserDT.Rows[0]["EMAIL_ID"].ToString();
                    ToMail.Add(new ToEmailData { EmailId = objUserDT.Rows[0]["EMAIL_ID"].ToString(), DisplayName = objUserDT.Rows[0]["CONTACT_NAME"].ToString() });
                }
                else if (EmailList.Length > 0)
                {
                    foreach (string Email_Id in EmailList.Split(','))
                    {
                        ToMail.Add(new ToEmailData { EmailId = Email_Id.ToString(), DisplayName = Email_Id.ToString() });
                    }
                }

                // These buyer recipients must be set before the thread's first SendMail. The
                // thread later swaps in the salesman and admin on the same sender.
                MSender.AddMailReceiverNew(ToMail);

                // Only an empty string is replaced. A null Subject stays null.
                if (Subject == "")
                {
                    Subject = "Rallerex Diamond Inventory";
                }

                // A null or empty Msg gets the default greeting. The later sentence checks test
                // only Msg == "", so a null Msg gets the greeting but no "Please find attached"
                // line.
                if (Msg == null || Msg == "")
                {
                    MailContent.Append("<div style='width: 800px; font-family: Verdana; font-size: 14px;float: left;'>Dear " + objUserDT.Rows[0]["CONTACT_NAME"].ToString() + ",<br/>");
                }
                else
                {
                    MailContent.Append("<div style='width: 800px; float: left;font-family: Verdana; font-size: 14px;'>");
                    MailContent.Append(Msg);
                }

                // The doubled quotes are undone here because the fragment goes straight after
                // "WHERE 1=1". EmailStock later receives the untouched WhereCondi.
                string SqlWhereCondition = WhereCondi.Replace("''", "'");
                // DESCRIPTION joins the report number and grading fields with underscores, for
                // example REPORT_SHAPE_CTS_COLOR_… The helpers work from this one table.
                string sqlSelect = "SELECT PACKET_NO,CTS,SHAPE,WIDTH,COLOR,PURITY,CUT,POLISH,SYMM,FLS,LOCATION, " +
                                   " REAL_IMAGE,PLOTTING_IMAGE,HEART_IMAGE,ARROW_IMAGE,ASST_SCOPE_IMAGE,CERTI_IMAGE, " +
                                   " CERTI_LINK,VIDEO_PATH, (REPORT_NO + '_' + SHAPE +'_'+ CAST(CTS AS VARCHAR(10)) + '_'+ COLOR + '_' + PURITY + '_' + " +
                                   " CAST(WIDTH as varchar(10)) + '_' + CUT +'_' +  POLISH  + '_' + SYMM + '_' + FLS + '_'+ LAB) AS DESCRIPTION " +
                                   " FROM STOCK WHERE 1=1 " + SqlWhereCondition + "";
                dtExcelSheet = objSqlDB.GetData(sqlSelect);
                
                string MailStatus = "SEND";
                string AttachedFile = string.Empty;
                // emailall runs the picture, certificate and video branches and then the stock
                // branch. Each other type runs only its own branch.
                if (MailType.ToLower().Trim() == "emailpic" || MailType.ToLower().Trim() == "emailall")
                {
                    if (Msg == "" && MailType.ToLower().Trim() == "emailpic")
                    {
                        MailContent.Append("<br />Please find attached image(s) of your selection from Rallerex Inventory.<br />");
                    }

                    // AttachedFile is still empty here. A "Fail" result returns at once, before
                    // anything is sent.
                    AttachedFile = EmailPic(dtExcelSheet, AttachedFile, MailType.ToLower());
                    if (AttachedFile == "Fail")
                        return "Fail To Send Email Pics.";
                }

                // The row count chooses between links in the body and files as attachments in the
                // branches below.
                int TotalSelectedStones = dtExcelSheet.Rows.Count;
                if (MailType.ToLower().Trim() == "emailcert" || MailType.ToLower().Trim() == "emailall")
                {
                    // For emailcert with an empty Msg, 15 stones or fewer get the "links" sentence
                    // and more than 15 get the "certificate(s)" sentence.
                    if (Msg == "" && MailType.ToLower().Trim() == "emailcert" && TotalSelectedStones <= 15)
                    {
                        MailContent.Append("<br />Please find attached the certificates link(s) of your selection from rallerex inventory are as below.<br />");
                    }
                    else if (Msg == "" && MailType.ToLower().Trim() == "emailcert" && TotalSelectedStones > 15)
                    {
                        MailContent.Append("<br />Please find attached the certificate(s) of your selection from rallerex inventory are as below.<br />");
                    }

                    // For emailall with more than 5 stones, EmailCert's result replaces the body.
                    if (MailType.ToLower().Trim() == "emailall" && TotalSelectedStones > 5)
                    {
                        MailContent = EmailCert(dtExcelSheet, MailContent, "emailall");
                        MailStatus = "SEND";
                    }
                    else if (MailType.ToLower().Trim() == "emailall" && TotalSelectedStones <= 5)
                    {
                        // With 5 stones or fewer, EmailCert gets "emailcert" and its return value
                        // is not kept. Any change to the body depends on the builder it was
                        // handed.
                        EmailCert(dtExcelSheet, MailContent, "emailcert");
                    }

                    // emailcert with 16 or more stones puts certificate content into the body
                    // through EmailCert. With 15 or fewer, certificate files are attached instead.
                    if (MailType.ToLower().Trim() == "emailcert" && TotalSelectedStones > 15)
                    {
                        MailContent = EmailCert(dtExcelSheet, MailContent, "emailcert");
                        MailStatus = "SEND";
                    }
                    else if (MailType.ToLower().Trim() == "emailcert" && TotalSelectedStones <= 15)
                    {
                        // An empty result means no certificate file was found, so the status
                        // becomes NO_RECORD and nothing is added.
                        string StrEmailCertificateAttachment = EmailCertificateAttachment(dtExcelSheet);
                        if (StrEmailCertificateAttachment == "")
                        {
                            MailStatus = "NO_RECORD";
                        }
                        else
                        {
                            // Nothing separates the appended text from what is already there. For
                            // emailcert AttachedFile is still empty at this point.
                            AttachedFile = AttachedFile + StrEmailCertificateAttachment;
                            MailStatus = "SEND";
                        }
                    }
                }

                if (MailType.ToLower().Trim() == "emailvideo" || MailType.ToLower().Trim() == "emailall")
                {
                    try
                    {
                        if (Msg == "" && MailType.ToLower().Trim() == "emailvideo")
                        {
                            MailContent.Append("<br />Please find attached the video(s) of your selection from rallerex inventory.<br />");
                        }

                        // A worked trace: emailvideo with 1 to 5 stones attaches videos, and with
                        // 6 or more puts links in the body. emailall with up to 7 stones attaches
                        // videos, and with 8 or more adds no video content.
                        if (MailType.ToLower().Trim() == "emailvideo" && TotalSelectedStones > 5)
                        {
                            MailContent = EmailVideoLink(dtExcelSheet, MailContent);
                            MailStatus = "SEND";
                        }
                        else 
                        if (TotalSelectedStones <= 7)
                        {
                            string StrEmailVideoAttachment = EmailVideoAttachment(dtExcelSheet);
                            if (StrEmailVideoAttachment == "")
                            {
                                MailStatus = "NO_RECORD";
                            }
                            else
                            {
                                AttachedFile = AttachedFile + StrEmailVideoAttachment;
                                MailStatus = "SEND";
                            }
                        }        
                    }
                    catch
                    {
                        // A video error only marks the status FAIL. The remaining branches still
                        // run and the mail is still sent.
                        MailStatus = "FAIL";
                    }
                }

                if (MailType.ToLower().Trim() == "emailstock")
                {
                    if (Msg == "" && MailType.ToLower().Trim() == "emailstock")
                    {
                        MailContent.Append("<br />Please find attached the excel sheet of your selection from rallerex inventory.<br />");
                    }

                    // The empty last argument and the untouched WhereCondi go to EmailStock. A
                    // "FAIL" result just leaves the spreadsheet out.
                    string StrEmailStock = EmailStock(User_Id, StockType, WhereCondi, "");

                    if (StrEmailStock != "FAIL")
                    {
                        AttachedFile = AttachedFile + StrEmailStock;
                    }
                }

                if (MailType.ToLower().Trim() == "emailall")
                {
                    if (Msg == "" && MailType.ToLower().Trim() == "emailall")
                    {
                        MailContent.Append("<br />Please find attached excelsheet,image(s) and certificate link(s) of your selection from rallerex inventory.<br />");
                    }
                    
                    // For emailall the spreadsheet path is added after a comma, behind any picture
                    // or video attachments gathered above.
                    string StrEmailStock = EmailStock(User_Id, StockType, WhereCondi, "");

                    if (StrEmailStock != "FAIL")
                    {
                        AttachedFile = AttachedFile + "," + StrEmailStock;
                    }
                }

                // Attachments are added only when some branch produced a path.
                if (AttachedFile.Length > 0)
                {
                    MSender.AddMailAttach(AttachedFile, false);
                }

                   
                /*************Send Email to Salesman for Notification Of Download Activity**************/
                User_MasEntity objUserMas = new User_MasEntity();
                // This row supplies the salesman and admin addresses for the notice. Its
                // SHOW_TO_USER flag picks which footer the buyer sees.
                DataTable dtUser = objUserMas.GetUserAndSalesmanEmail(User_Id);

                string Footer = "";
                // The salesman-specific footer is used only when the flag is exactly "1". A
                // missing row or any other value gives the generic footer.
                if (dtUser != null && dtUser.Rows.Count > 0 && dtUser.Rows[0]["SHOW_TO_USER"].ToString() == "1")
                {
                    Footer = MailContext.SalesmanEmailFooter(User_Id);
                }
                else
                {
                    Footer = MailContext.EmailFooter();
                }

                //For System Email
                MailContent.Append("<br/></div><br/><br/>" + Footer);

                    // Send Email in Thread
                    Thread objEmailThread = new Thread(delegate()
                    {
                        // The method does not wait for this thread. The status it returns is the
                        // one set by the branches above, and this send's result is written after
                        // Start.
                        MailStatus = MSender.SendMail(Subject, MailContent.ToString(), User_Id, "Email");

                        // If dtUser has no rows, ToMail is still the buyer list captured by the
                        // closure, so the notice below goes back to the buyer's addresses.
                        if (dtUser != null && dtUser.Rows.Count > 0)
                        {
                            ToMail = new List<ToEmailData>();

                            // The salesman is added only when the column (named SAELSMAN_EMAIL) is
                            // non-empty. The admin address is added whenever a row exists.
                            if (dtUser.Rows[0]["SAELSMAN_EMAIL"].ToString() != "")
                            {
                                ToMail.Add(new ToEmailData { EmailId = dtUser.Rows[0]["SAELSMAN_EMAIL"].ToString(), DisplayName = dtUser.Rows[0]["SALESMAN_NAME"].ToString() });
                            }

                            ToMail.Add(new ToEmailData { EmailId = dtUser.Rows[0]["ADMIN_EMAIL"].ToString(), DisplayName = "Rallerex Sales" });
                        }

                        // The receivers on the shared sender are replaced before the second send,
                        // so the buyer's body goes only to the buyer.
                        MSender.AddMailReceiverNew(ToMail);
                        StringBuilder MailContent1 = new StringBuilder();
                        string MailDetails;

                        // Lists the buyer's stored contact details for the salesman and admin. The
                        // transaction time uses the server's local clock in dd-MM-yyyy HH:mm:ss tt
                        // format.
                        MailDetails = "<div style='width: 800px'> " + Environment.NewLine +
                            "<table align='left' style='width: 790px; font-family: verdana; font-size: 12px; float: left;border-collapse: collapse;'>" + Environment.NewLine +
                            "<tr><td>Dear Administrator,<br/><br/></td></tr>" + Environment.NewLine +
                            "<tr><td><b>Please find attachment downloaded by " + objUserDT.Rows[0]["CONTACT_NAME"].ToString() + " from Rallerex Inventory.</b></td></tr><tr><td><b>His/Her details are as below.</b><br/><br/></td></tr>" + Environment.NewLine +
                            "<tr><td><b>Address : " + objUserDT.Rows[0]["ADDRESS_1"].ToString() + "," + objUserDT.Rows[0]["ADDRESS_2"].ToString() + "," + objUserDT.Rows[0]["ADDRESS_3"].ToString() + "</b> <br/></td></tr>" + Environment.NewLine +
                            "<tr><td><b>City : " + objUserDT.Rows[0]["CITY"].ToString() + "</b> <br/></td></tr>" + Environment.NewLine +
                            "<tr><td><b>State : " + objUserDT.Rows[0]["STATE"].ToString() + "</b> <br/></td></tr>" + Environment.NewLine +
                            "<tr><td><b>Country : " + objUserDT.Rows[0]["COUNTRY"].ToString() + "</b> <br/></td></tr>" + Environment.NewLine +
                            "<tr><td><b>Pincode : " + objUserDT.Rows[0]["PIN_CODE"].ToString() + "</b> <br/></td></tr>" + Environment.NewLine +
                            "<tr><td><b>Phone No : " + objUserDT.Rows[0]["PHONE_NO_1"].ToString() + "</b> <br/></td></tr>" + Environment.NewLine +
                            "<tr><td><b>Mobile No : " + objUserDT.Rows[0]["MOBILE_NO"].ToString() + "</b> <br/></td></tr>" + Environment.NewLine +
                            "<tr><td><b>Email ID : " + objUserDT.Rows[0]["EMAIL_ID"].ToString() + "</b> <br/></td></tr>" + Environment.NewLine +
                            "<tr><td><b>Company Name : " + objUserDT.Rows[0]["COMPANY_NAME"].ToString() + "</b> <br/></td></tr>" + Environment.NewLine +
                            "<tr><td>Transaction Date : " + System.DateTime.Now.ToString("dd-MM-yyyy HH:mm:ss tt") + " <br/></td></tr>" + Environment.NewLine +
                            "<tr><td></td></tr>" + Environment.NewLine +
                            "</table>" + Environment.NewLine +
                            "</div>";
                        // MailContent1 is never filled, so this adds nothing to the details.
                        MailDetails = MailDetails + MailContent1;
                        MSender.SendMail(Subject, MailDetails);
                        // Runs last on the thread, after both sends have used the same sender.
                        MSender.DisposedEmailObject();

                    });
                    // As a background thread it does not keep the process alive, so a shutdown can
                    // cut both sends short.
                    objEmailThread.IsBackground = true;
                    objEmailThread.Start();

                /*************End*************/

                return MailStatus;
            }
            catch
            {
                // Catches only failures before the thread starts. Exceptions thrown inside the
                // thread do not reach here.
                return "Fail To Send Email.";
            }
        }
        #endregion

        #region Export Show Stones in Mail
        /// <summary>
        /// Builds a spreadsheet of the packets in SelectPacketList, mails it with an HTML grid of
        /// the same rows to EmailId, and deletes the file in finally. Returns "Success", "No record
        /// found" or "FAIL".
        /// </summary>
        public static string ExportShowStonesInMail(string EmailId, string ShowName, string SelectPacketList)
        {
            MainExcelExport objexcel = new MainExcelExport();
            string StockFilePath = null;
            try
            {
                HttpContext context = HttpContext.Current;
                string NEW_STOCK_HDR = "";
                string NEW_STOCK_FTR = "";
                NEW_STOCK_HDR = "";
                NEW_STOCK_FTR = "";

                // Tables[0] holds the stone rows. Tables[1] holds one layout row whose COLUMN_LIST
                // and CAPTION are parallel comma lists.
                DataSet ds = ManageStock.GetWebStockDataSet("", "10586", "0", "FULL", SelectPacketList, "0", "0", "", 0);

                // If the data set has no tables, Tables[0] throws and the method returns FAIL
                // rather than "No record found".
                if (ds != null && ds.Tables[0].Rows.Count > 0)
                {
                    DataTable effectDT = new DataTable();

                    string Excelsheet = string.Empty;
                    string ExcelSheetName = "";
                    string GeneratedFileName = "";
                    string Physicalpath = string.Empty;

                    effectDT = ds.Tables[1];

                    DataTable export = new DataTable();
                    export.Columns.Add("COLUMN_NAME", typeof(string));
                    export.Columns.Add("CAPTION", typeof(string));

                    // Field names and captions are paired by position, so each name removed below
                    // must have its caption removed too.
                    string[] field = (effectDT.Rows[0]["COLUMN_LIST"].ToString()).Split(',');
                    string[] captions = (effectDT.Rows[0]["CAPTION"].ToString()).Split(',');

                    field = field.Where(s => s != "MEMO_SALESMAN").ToArray();
                    field = field.Where(s => s != "LAB_LINK").ToArray();
                    field = field.Where(s => s != "MAX_QUOTE_LIMIT").ToArray();
                    field = field.Where(s => s != "CANADA_LOGO").ToArray();
                    field = field.Where(s => s != "LOCATION").ToArray();
                    field = field.Where(s => s != "TRANS_ID").ToArray();
                    field = field.Where(s => s != "NEW_STOCK").ToArray();
                    field = field.Where(s => s != "MAX_QUOTE_LIMIT").ToArray();
                    field = field.Where(s=>s !="PROPORTION").ToArray();
                    field = field.Where(s=>s !="HOLD_SALESMAN").ToArray();
                    field = field.Where(s => s != "STONE_VIEW_CNT").ToArray();
                    field = field.Where(s => s != "MEMO_VIEW_CNT").ToArray();
                    // Captions are removed by their display text, which can differ in case from
                    // the field names. Both spellings of Location are listed for that reason.
                    captions = captions.Where(s => s != "Memo Salesman").ToArray();
                    captions = captions.Where(s => s != "LAB_LINK").ToArray();
                    captions = captions.Where(s => s != "Max Quote Limit").ToArray();
                    captions = captions.Where(s => s != "Canada Logo").ToArray();
                    captions = captions.Where(s => s != "LOCATION").ToArray();
                    captions = captions.Where(s => s != "Location").ToArray();
                    captions = captions.Where(s => s != "TRANS_ID").ToArray();
                    captions = captions.Where(s => s != "New Stock").ToArray();
                    captions = captions.Where(s => s != "Max Quote Limit").ToArray();
                    captions = captions.Where(s => s != "Proportion").ToArray();
                    captions = captions.Where(s => s != "Hold Salesman").ToArray();
                    captions = captions.Where(s => s != "Stone View").ToArray();
                    captions = captions.Where(s => s != "Memo View").ToArray();
                    captions = captions.Where(s => s != "Max_Quote_Limit" && s != "Max_Quote_Limit").ToArray();
                    

                    // The final discount, value and rate fields are dropped here. Their captions
                    // are removed in the loop below.
                    field = field.Where(s => s != "FINAL_DISC_PER" && s != "FINAL_NET_VALUE" && s != "FINAL_NET_RATE").ToArray();

                    foreach (string strcaption in captions)
                    {
                        // The caption carries a suffix in parentheses. For example, "Final
                        // Disc(%)" splits to "%)" and is rebuilt as "Final Disc(%)" for an exact
                        // match. A caption with no "(" throws, and the method returns FAIL.
                        if (strcaption.IndexOf("Final Disc") != -1)
                        {
                            string finaldata = "Final Disc(" + (strcaption.Split('(')[1]).ToString();

                            // Reassigning captions does not affect the array being looped over,
                            // and the break stops after the first match.
                            captions = captions.Where(s => s != finaldata && s != "Final Value" && s != "Final Rate").ToArray();
                            break;
                        }
                    }

                    string exportColumns = "";

                    // The loop runs over field's length. If fewer captions than fields survive the
                    // filters, captions[i] throws and the method returns FAIL.
                    for (Int32 i = 0; i <= (field.Length - 1); i++)
                    {
                        DataRow CAprow = export.NewRow();
                        CAprow["COLUMN_NAME"] = field[i].ToString();
                        CAprow["CAPTION"] = captions[i].ToString();

                        export.Rows.Add(CAprow);
                        exportColumns = exportColumns + field[i].ToString() + ",";
                    }

                    DirectoryInfo Downloadir = new DirectoryInfo(HttpContext.Current.Server.MapPath("~/Files/Stock"));

                    string TempXL = null;

                    // GenerateWebExcel writes the file into ~/Files/Stock and returns its name.
                    // Excelsheet is still empty when it is passed.
                    ExcelSheetName = GeneratedFileName = objexcel.GenerateWebExcel(Downloadir, ds.Tables[0], export, TempXL, Excelsheet, NEW_STOCK_HDR, NEW_STOCK_FTR);

                    Physicalpath = HttpContext.Current.Request.MapPath(@"~/Files/Stock/" + ExcelSheetName);
                    // Recording the path here lets finally delete the file whether the send
                    // succeeds or throws.
                    StockFilePath = Physicalpath;

                    // The same rows and captions also form the HTML body, so the grid matches the
                    // attached spreadsheet.
                    Excelsheet += CreateStockGrid(ds.Tables[0], export, null, true);

                    MailMessage message = new MailMessage();
                    // The host, port and password come from AppSettings. A missing SmtpPort makes
                    // int.Parse throw, which gives FAIL.
                    SmtpClient smtp = new SmtpClient(System.Configuration.ConfigurationManager.AppSettings["SmtpHost"]);
                    message.From = new MailAddress("sales@company.example");
                    message.To.Add(Convert.ToString(EmailId));
                    message.Priority = MailPriority.High;
                    message.IsBodyHtml = true;
                    // A null ShowName throws on ToUpper and gives FAIL.
                    message.Subject = "RALLEREX JEWELLERY & DIAMONDS : " + ShowName.ToUpper() + " STOCK";

                    message.Body = Convert.ToString(Excelsheet);

                    Attachment data = new Attachment(Physicalpath);
                    message.Attachments.Add(data);
                    smtp.Port = int.Parse(System.Configuration.ConfigurationManager.AppSettings["SmtpPort"]);
                    smtp.Credentials = new NetworkCredential("sales@company.example", System.Configuration.ConfigurationManager.AppSettings["SmtpPassword.sales@company.example"]);
                    smtp.EnableSsl = true;
                    smtp.Send(message);
                    // Disposing the message releases the attachment's file handle, so finally can
                    // delete the file. If Send throws, the message is not disposed and the delete
                    // may hit a locked file.
                    message.Dispose();

                    return "Success";
                }
                else
                {
                    return "No record found";
                }
            }
            catch (Exception ex)
            {
                // Every error, including SMTP and layout-mismatch errors, comes back as "FAIL".
                return "FAIL";
            }
            finally
            {
                // To delete generted excel file from ~/Files/Stock folder.

                if (StockFilePath != null && File.Exists(StockFilePath))
                {
                    // An IOException, such as a file still held open, is ignored and the file
                    // stays in place.
                    try { File.Delete(StockFilePath); }
                    catch (IOException) { }
                }
            }
        }
        #endregion

        #region Send mail after stone(s) is/are added into watch list by customer
        /// <summary>
        /// Emails the customer's salesman the packet numbers the customer added to their watch
        /// list. Returns "Success" or "Error".
        /// </summary>
        public static string SendMail_StonesAddedInWatchList(string CustomerEmailId, string PacketNos)
        {
            PribevioSqlDB objDB = new PribevioSqlDB();
            try
            {
                // This self-join finds the customer by email and reads the salesman's row through
                // SALESMAN_CODE. A customer with no salesman, or no match, gives no rows.
                string sqlSelect = @"SELECT UM.DISPLAY_NAME AS CUSTOMER_NAME,
                                 UM1.EMAIL_ID AS SALESMAN_EMAIL, 
	                             UM1.DISPLAY_NAME AS SALESMAN_NAME
                                 FROM USER_MAS UM INNER JOIN USER_MAS UM1 ON UM.SALESMAN_CODE = UM1.USER_ID WHERE UM.EMAIL_ID = '" + CustomerEmailId.Replace("'", "''") + "'";

                // With no rows, the Rows[0] reads below throw and the method returns "Error".
                DataTable dt = objDB.GetData(sqlSelect);

                MailMessage message = new MailMessage();
                SmtpClient smtp = new SmtpClient("smtp.gmail.com");

                message.From = new MailAddress("sales@company.example");
                // Reply-To is the customer, so the salesman's reply goes straight to the customer.
                message.ReplyToList.Add(new MailAddress(CustomerEmailId));
                message.To.Add(Convert.ToString(dt.Rows[0]["SALESMAN_EMAIL"]));
                message.Priority = MailPriority.High;
                message.Subject = "Regarding stones(s) added by " + dt.Rows[0]["CUSTOMER_NAME"] + " in Rallerex Diamonds Watch List";

                // PacketNos is placed into the HTML as given, in whatever format the caller
                // passes.
                string bodyPart1 =  "<div>Dear <b>" + dt.Rows[0]["SALESMAN_NAME"] + "</b>,</div></br>" +
                                    "<div><p>Your customer <b>" + dt.Rows[0]["CUSTOMER_NAME"] + "</b> has added stone(s) in his/her Watch List.</p></div></br>" +
                                    "<div><b>Packet No(s) : </b>" + PacketNos + "</div>";

                message.Body = Convert.ToString(bodyPart1);

                message.IsBodyHtml = true;
                // Port 587 with EnableSsl set uses STARTTLS on a fixed host, unlike the configured
                // host and port used by ExportShowStonesInMail.
                smtp.Port = 587;
                smtp.Credentials = new NetworkCredential("sales@company.example", System.Configuration.ConfigurationManager.AppSettings["SmtpPassword.sales@company.example"]);
                smtp.EnableSsl = true;
                smtp.Send(message);
                return "Success";
            }
            catch (Exception ex)
            {
                // Every failure, including lookup, address parsing and SMTP errors, comes back as
                // "Error".
                return "Error";
            }
        }
        #endregion
    }
}
