/*
 * Builds the HTML bodies for the site's customer, salesperson and admin notification mails and
 * hands them to MailSender for delivery. Most methods take a user-type or mail-type string and
 * pick a subject, body and recipient list from it. They look up extra recipients through
 * User_MasEntity or PribevioSqlDB, wrap the body in a fixed-width styled div, and append the
 * company footer from EmailFooter, which reads the company record on every call. A second group of
 * static methods runs as batch reports: they read rows still flagged as unmailed, render grouped
 * HTML tables, send them, then update the flags so later runs skip those rows. SqlText and
 * SqlNumber prepare values that some methods splice into SQL text.
 */
using MainWebsite.DataClass;
using MainWebsite.Entity;
using MainWebsite.WebLib;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;

namespace MainWebsite.Page_Class
{
    /// <summary>
    /// MailContext has no fields, so its instance and static methods share no state between calls.
    /// Every method creates its own MailSender and entity objects, which means each call starts
    /// from a clean recipient list.
    /// </summary>
    public class MailContext
    {
        /// <summary>
        /// Prepares a value for use inside a single-quoted SQL literal by doubling every
        /// apostrophe, so it's becomes it''s and the quote no longer ends the literal early. A null
        /// input returns null, which concatenates into the surrounding SQL text as nothing.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Reduces a value to a bare integer literal for unquoted SQL numeric comparisons. The text
        /// must parse as a long and is then re-emitted from the parsed number, so only digits and
        /// an optional sign reach the query. The default parse style accepts surrounding
        /// whitespace, so " 7 " gives "7". Anything else, such as null, empty text, "12a" or a
        /// value beyond the long range, becomes "0". Example: "42" gives "42".
        /// </summary>
        private static string SqlNumber(string value)
        {
            long number;
            return long.TryParse(value, out number) ? number.ToString() : "0";
        }

        #region Send Excel File
        /// <summary>
        /// Builds the two messages for an attachment download but sends nothing. The user-facing
        /// body names the attachment types. The admin body describes the logged-in user, whose
        /// record is read by the USER_ID in the session data. Both bodies end with
        /// SetFooterContext, which is called twice and may therefore query twice. iData is passed
        /// by ref, so a company record loaded on the first call is already present for the second.
        /// Only subjects and bodies are set on the returned MailContextData.
        /// </summary>
        public MailContextData SendExcelOrPicOrCertiOrVideoContext(
            string UserSubject, string UserBody, string UserName, string OtherHtml, string TypeOfAttach, ref iDataContent iData)
        {
            int i = 0;
            MailContextData _cont = new MailContextData();
            _cont.UserSubject = "Rallerex Diamond Inventory";
            string strType = "";
            // TypeOfAttach is a comma-separated list. An empty string splits into a single empty
            // item, which leaves strType empty and suppresses the attachment sentence in the
            // default body below.
            string[] type = TypeOfAttach.Split(',');
            for (i = 0; i < type.Length; i++)
            {
                // Joins the items into readable text. The first item is taken as is, each middle
                // item gets a leading comma, and the last item gets a leading " And". For
                // "Excel,Pic,Video" the three passes give "Excel", then "Excel,Pic", then
                // "Excel,Pic AndVideo". A single item such as "Excel" stays unchanged because the
                // separator is only added once strType is non-empty.
                strType = strType + ((strType.Length > 0) ? ((type.Length - 1) == i) ? " And" : "," : "") + type[i];
            }
            // The default greeting is used only when both the subject and the body are empty. If
            // the caller supplies either one, the caller's body is kept exactly as given, even
            // when that body is an empty string.
            if (UserSubject.Length == 0 && UserBody.Length == 0)
            {
                UserSubject = "Rallerex Diamond Inventory";
                // The attachment sentence appears only when at least one non-empty type name was
                // joined above. Otherwise the default body is just the greeting line with the
                // user's name.
                UserBody = "Dear " + UserName + ",<br/>" +
                  ((strType.Length > 0) ? ("<br />Please find attached the " + strType + " of your selection from rallerex inventory.<br /><br/><br/>") : "");
            }

            // The user body is the given or default text, then OtherHtml, then the footer, all
            // inside one fixed-width styled div. A null OtherHtml passes the inequality test and
            // concatenates as nothing, so the result is the same as for an empty string.
            _cont.UserBody = "<div style='font-family:Verdana,Geneva,Tahoma,sans-serif;width: 800px;font-size: 14px;'>" + UserBody + "<br/><br/>" + ((OtherHtml != "") ? OtherHtml : "") + "<br/><br/>"
            + this.SetFooterContext(ref iData) + "</div>";

            _cont.AdminSubject = "Rallerex Diamond Inventory";
            User_MasEntity _entChk = new User_MasEntity();
            // Reads the logged-in user's contact details for the admin notice. The column list
            // builds CONTACT_NAME in SQL from the first and last name. The body below reads
            // Rows[0] directly, so a user row for the session's USER_ID must exist for this method
            // to finish.
            DataTable dtAdmin = _entChk.GetUserDetails("FIRST_NAME +' '+ LAST_NAME AS CONTACT_NAME,COUNTRY,PHONE_NO_1,EMAIL_ID,MOBILE_NO,ADDRESS_1,ADDRESS_2,ADDRESS_3,CITY,STATE,PIN_CODE,PHONE_NO_1,MOBILE_NO,EMAIL_ID,COMPANY_NAME", "AND USER_ID=" + DataContent.GetUserData("USER_ID"));
            // The admin body is a table of the user's contact fields plus the current server time.
            // The time format mixes a 24-hour hour with an AM/PM designator, so a download at
            // 14:05 prints as 14:05:00 PM. The three address lines are joined with commas even
            // when some are blank; empty second and third lines leave two trailing commas.
            _cont.AdminBody = "<div style='font-family:Verdana, Geneva, Tahoma, sans-serif;width: 800px;font-size: 14px;'> " + Environment.NewLine
           + "<table align='left' style='width: 790px; font-family: verdana; font-size: 12px; float: left;border-collapse: collapse;'>" + Environment.NewLine
           + "<tr><td>Dear Administrator,<br/><br/></td></tr>" + Environment.NewLine
           + "<tr><td>Please find attachment downloaded by " + dtAdmin.Rows[0]["CONTACT_NAME"].ToString() + " from Rallerex Inventory.</b></td></tr><tr><td>His/Her details are as below.<br/><br/></td></tr>" + Environment.NewLine
           + "<tr><td>Transaction Date : " + DateTime.Now.ToString("dd-MM-yyyy HH:mm:ss tt") + " <br/></td></tr>" + Environment.NewLine
           + "<tr><td>Company Name : " + dtAdmin.Rows[0]["COMPANY_NAME"].ToString() + "<br/></td></tr>" + Environment.NewLine
           + "<tr><td>Phone No : " + dtAdmin.Rows[0]["PHONE_NO_1"].ToString() + "<br/></td></tr>" + Environment.NewLine
           + "<tr><td>Mobile No : " + dtAdmin.Rows[0]["MOBILE_NO"].ToString() + "<br/></td></tr>" + Environment.NewLine
           + "<tr><td>Email ID : " + dtAdmin.Rows[0]["EMAIL_ID"].ToString() + "<br/></td></tr>" + Environment.NewLine
           + "<tr><td>Address : " + dtAdmin.Rows[0]["ADDRESS_1"].ToString() + "," + dtAdmin.Rows[0]["ADDRESS_2"].ToString() + "," + dtAdmin.Rows[0]["ADDRESS_3"].ToString() + "</b> <br/></td></tr>" + Environment.NewLine
           + "<tr><td>City : " + dtAdmin.Rows[0]["CITY"].ToString() + "<br/></td></tr>" + Environment.NewLine
           + "<tr><td>State : " + dtAdmin.Rows[0]["STATE"].ToString() + "<br/></td></tr>" + Environment.NewLine
           + "<tr><td>Country : " + dtAdmin.Rows[0]["COUNTRY"].ToString() + "<br/></td></tr>" + Environment.NewLine
           + "<tr><td>Pincode : " + dtAdmin.Rows[0]["PIN_CODE"].ToString() + "<br/></td></tr>" + Environment.NewLine
           + "<tr><td></td></tr>" + Environment.NewLine
           + "</table>" + Environment.NewLine
           + "</div>" + this.SetFooterContext(ref iData);
            return _cont;
        }

        /// <summary>
        /// Returns the footer HTML for mail sent on behalf of the logged-in user. A salesman who is
        /// marked to be shown to users gets a personal block with his display name, email and
        /// mobile, ahead of the company's phone, fax and address. Anyone else gets the company-only
        /// block. The company record is read from iData.ListCompMas and loaded on first use. If the
        /// salesman row is not found, the result is an empty string and no footer is added at all.
        /// </summary>
        private string SetFooterContext(ref iDataContent iData)
        {
            try
            {
                // Loads the company record only when it is missing, so repeated calls with the
                // same iData reuse it. Because iData is passed by ref, the load happens on the
                // caller's own variable and persists after this method returns.
                if (iData.ListCompMas == null)
                    iData.GetCompany();
                string strReturn = "";
                // Both session values must match exactly: USER_TYPE equal to SALESMAN and
                // SHOW_TO_USER equal to the string 1. Any other combination, including a salesman
                // who is not marked for display, falls through to the company footer.
                if (DataContent.GetUserData("USER_TYPE") == "SALESMAN" && DataContent.GetUserData("SHOW_TO_USER") == "1")
                {
                    User_MasEntity _esUser = new User_MasEntity();
                    // SHOW_TO_USER=1 is checked again in the database, not only in the session. A
                    // salesman whose stored flag no longer matches gets no row here, and therefore
                    // an empty footer rather than the company block.
                    DataTable _dtSalesman = _esUser.GetUserDetails("DISPLAY_NAME,EMAIL_ID,MOBILE_NO", " AND SHOW_TO_USER=1 AND USER_ID=" + Convert.ToString(DataContent.GetUserData("USER_ID")));
                    if (_dtSalesman != null && _dtSalesman.Rows.Count > 0)
                    {
                        // The salesman's mobile number and the company's phone fields are trimmed.
                        // Trim is called on PHONE_NO_1 and PHONE_NO_2 directly, so both company
                        // phone fields must be non-null for this branch to succeed.
                        strReturn = "<br/><div  style='width: 800px;'>" + Environment.NewLine
                                + "<table align='left' style='margin-top:25px;width: 800px; font-family:Verdana, Geneva, Tahoma, sans-serif; font-size: 14px; float: left;color:#000000'>" + Environment.NewLine
                                + "<tr><td><strong>" + _dtSalesman.Rows[0]["DISPLAY_NAME"].ToString() + "</strong><br/></td></tr> " + Environment.NewLine
                                + "<tr><td><strong>" + iData.ListCompMas.COMP_NAME + "</strong><br/></td></tr> " + Environment.NewLine
                                + "<tr><td align='left'><a href='" + _dtSalesman.Rows[0]["EMAIL_ID"].ToString() + "'>" + _dtSalesman.Rows[0]["EMAIL_ID"].ToString() + "</a></td></tr> "
                                + "<tr><td align='left'>Contact No:" + _dtSalesman.Rows[0]["MOBILE_NO"].ToString().Trim() + "</td></tr>"
                                + "<tr><td align='left'>Tel:" + iData.ListCompMas.PHONE_NO_1.Trim() + "</td></tr>"
                                + "<tr><td align='left'>Fax:" + iData.ListCompMas.PHONE_NO_2.Trim() + "</td></tr>"
                                + "<tr><td align='left'>" + iData.ListCompMas.ADDRESS_1 + "</td></tr>" + Environment.NewLine
                           + "<tr><td>Please log on to www.gemtrade.example to check our inventory<td></tr>";
                        // Appends the logo row and closes the table and div opened in the
                        // statement above. The two halves are built in separate statements but
                        // must stay paired so the markup is complete.
                        strReturn = strReturn + "<tr>" + Environment.NewLine
                                   + "<td align='left'><img src='http://gemtrade.example/Images/logo.png' height='80px' /></td>" + Environment.NewLine
                                   + "</tr>" + Environment.NewLine + "</table>" + Environment.NewLine + "</div>" + Environment.NewLine;
                    }
                }
                else
                {
                    // The company-only footer. Here PHONE_NO_1 is used untrimmed while PHONE_NO_2
                    // is trimmed, so only PHONE_NO_2 must be non-null in this branch.
                    strReturn = "<div  style='width: 800px'>" + Environment.NewLine
                           + "<table align='left' style='width: 800px; font-family:Verdana, Geneva, Tahoma, sans-serif;font-size: 14px; float: left;color:#000000;margin-top:10px;padding-top:20px'>" + Environment.NewLine
                           + "<tr><td><strong>" + iData.ListCompMas.COMP_NAME + "</strong><br/></td></tr> " + Environment.NewLine
                           + "<tr><td align = 'left'><a href='" + iData.ListCompMas.EMAIL_ID + "'>" + iData.ListCompMas.EMAIL_ID + "</a></td></tr> "
                           + "<tr><td align = 'left'>Phone No 1:" + iData.ListCompMas.PHONE_NO_1 + "</td></tr>"
                           + "<tr><td align = 'left'>Phone No 2:" + iData.ListCompMas.PHONE_NO_2.Trim() + "</td></tr>"
                           + "<tr><td align = 'left'>" + iData.ListCompMas.ADDRESS_1 + "</td></tr>" + Environment.NewLine
                      + "<tr><td>Please log on to www.gemtrade.example to check our inventory<td></tr><tr>" + Environment.NewLine
                      + "<td align='left'><img src='http://gemtrade.example/Images/logo.png' height='80px' /></td>" + Environment.NewLine
                      + "</tr>" + Environment.NewLine + "</table>" + Environment.NewLine + "</div>" + Environment.NewLine;

                }

                return strReturn;
            }
            catch (Exception ex)
            {
                throw (ex);
            }
        }
        #endregion

        /// <summary>
        /// Builds the standard company footer that nearly every mail in this class ends with. It
        /// reads the company record through GetCompanyInfo(null) on each call, so every message
        /// built here costs one company lookup. The block lists company name, email, phone, fax and
        /// first address line, then a logo row. PHONE_NO_2 is trimmed and therefore must not be
        /// null.
        /// </summary>
        public static string EmailFooter()
        {
            Company_MasterEntity _comp = new Company_MasterEntity();
            // The freshly created entity is replaced by the object GetCompanyInfo returns, and all
            // fields below are read from that result.
            _comp = _comp.GetCompanyInfo(null);
            string strReturn = string.Empty;
            strReturn = "<div  style='max-width: 800px'>" + Environment.NewLine
                        + "<table align='left' style='max-width: 800px; font-family:Verdana, Geneva, Tahoma, sans-serif;font-size: 14px; float: left;color:#000000;margin-top:10px;padding-top:20px'>" + Environment.NewLine
                        + "<tr><td><strong>" + _comp.COMPNAME + "</strong><br/></td></tr> " + Environment.NewLine
                        + "<tr><td align = 'left'><a href='" + _comp.EMAIL_ID + "'>" + _comp.EMAIL_ID + "</a></td></tr> "
                        + "<tr><td align = 'left'>Tel:" + _comp.PHONE_NO_1 + "</td></tr>"
                        + "<tr><td align = 'left'>Fax:" + _comp.PHONE_NO_2.Trim() + "</td></tr>"
                        + "<tr><td align = 'left'>" + _comp.ADDRESS_1 + "</td></tr>" + Environment.NewLine
                        + "<tr><td>Please log on to www.gemtrade.example to check our inventory<td></tr>";
            strReturn = strReturn + "<tr>" + Environment.NewLine
                        + "<td align='left'><img src='http://gemtrade.example/Images/logo.png' height='80px' /></td>" + Environment.NewLine
                        + "</tr>" + Environment.NewLine + "</table>" + Environment.NewLine + "</div>" + Environment.NewLine;
            return strReturn;
        }

        /// <summary>
        /// Builds a footer for a given salesman id instead of the session user. The batch and memo
        /// mails use it because they run without a logged-in salesman. It returns an empty string
        /// when no row matches, which happens when the id is unknown or the user is not marked
        /// SHOW_TO_USER=1; callers then send with no footer. The company lookup runs first, even
        /// when the salesman turns out to be missing.
        /// </summary>
        public static string SalesmanEmailFooter(string USER_ID)
        {
            Company_MasterEntity _comp = new Company_MasterEntity();
            _comp = _comp.GetCompanyInfo(null);
            string strReturn = string.Empty;
            User_MasEntity _esUser = new User_MasEntity();
            DataTable _dtSalesman = _esUser.GetUserDetails("DISPLAY_NAME,EMAIL_ID,MOBILE_NO", " AND SHOW_TO_USER=1 AND USER_ID=" + USER_ID);
            if (_dtSalesman != null && _dtSalesman.Rows.Count > 0)
            {
                // The personal block comes first (salesman name, company name, salesman email and
                // mobile), then the company phone, fax and address. Both company phone fields are
                // trimmed and must not be null.
                strReturn = "<br/><div  style='width: 800px;'>" + Environment.NewLine
                       + "<table align='left' style='margin-top:25px;width: 800px; font-family:Verdana, Geneva, Tahoma, sans-serif; font-size: 14px; float: left;color:#000000'>" + Environment.NewLine
                       + "<tr><td><strong>" + _dtSalesman.Rows[0]["DISPLAY_NAME"].ToString()
                       + "</strong><br/></td></tr> " + Environment.NewLine
                       + "<tr><td><strong>" +  _comp.COMPNAME + "</strong><br/></td></tr> " + Environment.NewLine
                       + "<tr><td align='left'><a href='" + _dtSalesman.Rows[0]["EMAIL_ID"].ToString() + "'>" + _dtSalesman.Rows[0]["EMAIL_ID"].ToString() + "</a></td></tr> "
                       + "<tr><td align='left'>Contact No:" + _dtSalesman.Rows[0]["MOBILE_NO"].ToString().Trim() + "</td></tr>"
                       + "<tr><td align='left'>Tel:" + _comp.PHONE_NO_1.Trim() + "</td></tr>"
                       + "<tr><td align='left'>Fax:" + _comp.PHONE_NO_2.Trim() + "</td></tr>"
                       + "<tr><td align='left'>" + _comp.ADDRESS_1 + "</td></tr>" + Environment.NewLine
                       + "<tr><td>Please log on to www.gemtrade.example to check our inventory<td></tr>";
                strReturn = strReturn + "<tr>" + Environment.NewLine
                           + "<td align='left'><img src='http://gemtrade.example/Images/logo.png' height='80px' /></td>" + Environment.NewLine
                           + "</tr>" + Environment.NewLine + "</table>" + Environment.NewLine + "</div>" + Environment.NewLine;
            }

            return strReturn;
        }

        /// <summary>
        /// Builds and sends an appointment mail chosen by MailType and UserType. For
        /// SaveAppointment, a Customer gets an acknowledgment. A SalesPerson gets the request
        /// details, sent to the salesperson whose id is on the appointment. Any other UserType
        /// value is used as the greeting name, and that mail goes to every ADMIN user.
        /// ApprovalAppointment confirms the time to the requester. The body is wrapped with
        /// EmailFooter, and the MailSender result string is returned.
        /// </summary>
        public string AppointmentSaveMailContent(string MailType, string UserType, AppointmentInfo ObjApp)
        {
            string[] mailcontent = { "", "" };
            MailSender _ms = new MailSender();
            List<ToEmailData> _EmailList = new List<ToEmailData>();
            // MailType is compared exactly. Any other value leaves the subject, body and recipient
            // list empty, and the send at the end still runs with those empty values.
            if (MailType == "SaveAppointment")
            {
                mailcontent[0] = "Regarding appointment with Rallerex Diamonds in " + ObjApp.SUBJECT.Trim() ?? "";
                if (UserType == "Customer")
                {
                    mailcontent[1] = "<br/>Dear " + ObjApp.APPOINT_NAME + ",<br/><br/>We have received your request for an appointment with Rallerex Diamonds. Our representative will get back to you shortly.";
                    _EmailList.Add(new ToEmailData { EmailId = ObjApp.EMAIL_ID, DisplayName = ObjApp.APPOINT_NAME });
                }
                else if (UserType == "SalesPerson")
                {
                    // ToShortDateString follows the server's current culture, so the same
                    // appointment date can print as day/month or month/day depending on where the
                    // site runs.
                    mailcontent[1] = "<br/><br/>Dear " + ObjApp.CONTACT_PERSON + ",<br/><br/>A request for an appointment has been sent across by " + ObjApp.APPOINT_NAME + ", " + ObjApp.COMP_NAME + " for meeting " + ObjApp.SUBJECT.Trim() + " on " + ObjApp.APPOINT_DATE.ToShortDateString() + " at " + ObjApp.APPOINT_TIME.ToString();
                    User_MasEntity _entUser = new User_MasEntity();
                    // SqlNumber reduces the salesperson id to an integer literal. A missing or
                    // non-numeric id turns into USER_ID=0 instead of breaking the SQL text.
                    DataTable dtUser = _entUser.GetUserDetails("DISPLAY_NAME,EMAIL_ID", " AND USER_ID=" + SqlNumber(Convert.ToString(ObjApp.SALESPERSONID)));
                    if (dtUser != null && dtUser.Rows.Count > 0)
                    {
                        foreach (DataRow dr in dtUser.Rows)
                        {
                            _EmailList.Add(new ToEmailData { EmailId = dr["EMAIL_ID"].ToString(), DisplayName = dr["DISPLAY_NAME"].ToString() });
                        }
                    }
                }
                else
                {
                    // Admin variant: UserType itself becomes the salutation. The body lists the
                    // requester's name, mobile, email, the subject, comments, and the preferred
                    // date and time.
                    mailcontent[1] = "<br/>Dear " + UserType + ",<br/><br/>A request for an appointment has been sent across by " + ObjApp.APPOINT_NAME
                             + "<br/>Appointment details are as below." +
                             "<br/>Name : " + ObjApp.APPOINT_NAME +
                             "<br/>Mobile No :" + ObjApp.MOBILE_NO +
                             "<br/>Email :" + ObjApp.EMAIL_ID +
                             "<br/>Appointment For :" + ObjApp.SUBJECT +
                             "<br/>Purpose :" + ObjApp.COMMENTS +
                             "<br/>Suitable Date And Time :" + ObjApp.APPOINT_DATE + " " + ObjApp.APPOINT_TIME + " ";

                    User_MasEntity _entAdmin = new User_MasEntity();
                    // Every user of type ADMIN receives a copy. If no admin rows come back, the
                    // list stays empty.
                    DataTable dtAdmin = _entAdmin.GetUserDetails("DISPLAY_NAME,EMAIL_ID", " AND USER_TYPE IN ('ADMIN')");
                    if (dtAdmin != null && dtAdmin.Rows.Count > 0)
                    {
                        foreach (DataRow dr in dtAdmin.Rows)
                        {
                            _EmailList.Add(new ToEmailData { EmailId = dr["EMAIL_ID"].ToString(), DisplayName = dr["DISPLAY_NAME"].ToString() });
                        }
                    }
                }
            }
            else if (MailType == "ApprovalAppointment")
            {
                // The approval mail always goes to the requester's own address, with UserType used
                // as the greeting name and the contact person named in the text.
                mailcontent[0] = "Regarding appointment with Rallerex Diamonds in the " + ObjApp.SUBJECT.Trim();
                mailcontent[1] = "<br/>Dear " + UserType + ",<br/><br/>Your appointment with rallerex in their office/show has been confirmed at " + ObjApp.APPOINT_TIME + " on " + ObjApp.APPOINT_DATE + " with " + ObjApp.CONTACT_PERSON ?? "";
                _EmailList.Add(new ToEmailData { EmailId = ObjApp.EMAIL_ID, DisplayName = ObjApp.APPOINT_NAME });
            }
            // Every appointment mail ends with the shared company footer. The send passes no
            // attachment and the same fixed label string as most other calls in this class.
            string strmail = "<div style='font-family:Verdana, Geneva, Tahoma, sans-serif;width: 800px;font-size: 12px;''>" + mailcontent[1] + "<br/><br/><br/><br/>" + MailContext.EmailFooter() + "</div>";
            return _ms.SendMail(mailcontent[0], strmail, _EmailList, "", false, "Excel Download");
        }

        /// <summary>
        /// Builds and sends the KYC notices under one fixed subject. MailType picks the body and
        /// recipients. SaveKYC thanks a Customer, or for anyone else alerts every ADMIN user plus
        /// two fixed addresses. UploadKYC thanks the uploader. ApproveKYC informs either the
        /// customer or the salesperson. Apart from the admin alert, the only recipient is EmailID.
        /// An unrecognised MailType sends an empty body to an empty list.
        /// </summary>
        public static string KYCSaveMailContent(string MailType, string UserType, string ContactName, string EmailID, string Website)
        {
            string[] mailcontent = { "", "" };
            MailSender _ms = new MailSender();
            List<ToEmailData> _EmailList = new List<ToEmailData>();

            mailcontent[0] = "Regarding KYC details saved on Rallerex website";
            if (MailType == "SaveKYC")
            {
                if (UserType == "Customer")
                {
                    mailcontent[1] = "Dear " + ContactName + ",<br/><br/> You have successfully filled & saved your details.<br/> Request you to now print the copy and sign the printout at the authorized signatory place.";
                    _EmailList.Add(new ToEmailData { EmailId = EmailID, DisplayName = ContactName });
                }
                else
                {
                    mailcontent[1] = "Dear " + UserType + ",<br/><br/> " + ContactName + " have successfully filled & saved his details on KYC form.";
                    User_MasEntity _entAdmin = new User_MasEntity();
                    DataTable dtAdmin = _entAdmin.GetUserDetails("DISPLAY_NAME,EMAIL_ID", " AND USER_TYPE IN ('ADMIN')");
                    if (dtAdmin != null && dtAdmin.Rows.Count > 0)
                    {
                        foreach (DataRow dr in dtAdmin.Rows)
                        {
                            _EmailList.Add(new ToEmailData { EmailId = dr["EMAIL_ID"].ToString(), DisplayName = dr["DISPLAY_NAME"].ToString() });
                        }
                    }

                    // The two fixed recipients are added after the admin rows, so they get the
                    // alert even when no ADMIN user exists.
                    _EmailList.Add(new ToEmailData { EmailId = "meerashah@gemtrade.example", DisplayName = "Meera Shah" });
                    _EmailList.Add(new ToEmailData { EmailId = "kavitarao@gemtrade.example", DisplayName = "Kavita Rao" });
                }
            }
            else if (MailType == "UploadKYC")
            {
                mailcontent[1] = "Dear " + ContactName + ",<br/><br/>Thanks for uploading the signed copy, we will get back to you shortly.";
                _EmailList.Add(new ToEmailData { EmailId = EmailID, DisplayName = ContactName });
            }
            else if (MailType == "ApproveKYC")
            {
                if (UserType == "Customer")
                {
                    mailcontent[1] = "Dear " + ContactName + ",<br/><br/>Your KYC form has been approved.";
                }
                else
                {
                    // For a non-customer approval the greeting is generic and ContactName names
                    // the customer. The mail still goes to EmailID, with ContactName as the
                    // display name.
                    mailcontent[1] = "Dear Sales person,<br/><br/>Your " + ContactName + " KYC form has been approved.";
                }
                _EmailList.Add(new ToEmailData { EmailId = EmailID, DisplayName = ContactName });
            }

            string strmail = "<div style='font-family:Verdana, Geneva, Tahoma, sans-serif;width: 800px;font-size: 13px;''>" + mailcontent[1] + "<br/><br/><br/><br/>" + MailContext.EmailFooter() + "</div>";
            return _ms.SendMail(mailcontent[0], strmail, _EmailList, "", false, "Excel Download");
        }

        #region Office View Content
        /// <summary>
        /// Builds and sends an office-view request notice for one audience chosen by UserType. The
        /// Customer branch also covers a salesman acting for a customer. The Admin branch goes to
        /// the stockists registered for office-view mails, and the SalesPerson branch goes to the
        /// assigned salesperson. User_type separately says whether a salesman entered the request,
        /// which adds client, room, broker and comment lines. StockHtml is appended, FileAttchment
        /// is attached, and UserID, UserType, EmailType and SEL_PACKETS are passed on to SendMail.
        /// When no branch produces a body, nothing is sent and an empty string comes back.
        /// </summary>
        public string OfficeMailConent(string UserType, string SEL_PACKETS, string ClientName, string CompanyName, string Comments,
                string AppointmentDateTime, string SALESPERSONID, string To, string FileAttchment, string StockHtml, string customerName = "", string RoomNo = "",
                string User_type = "", string Broker_name = "", string AssistedSalesman = "", long UserID = 0, string EmailType = "")
        {
            string[] mailcontent = { "", "" };
            MailSender _ms = new MailSender();
            List<ToEmailData> _EmailList = new List<ToEmailData>();
            if (UserType == "Customer")
            {
                mailcontent[0] = "Regarding stone(s) of Rallerex you have kept for office view";
                mailcontent[1] = "<br/><br/>Dear " + ClientName + ",<br/><br/> We have received your request for viewing stone(s) in our office on " + AppointmentDateTime + "." +
                    "<br/> Please find attached the excel sheet of the stone(s).<br/><br/> Our representative will get back to you shortly.<br/>";

                // Requests entered by a salesman also list customerName, RoomNo, Broker_name,
                // Comments and the assisted salesman. A User_type of "salesman" in any letter case
                // qualifies, because it is upper-cased before the comparison.
                if (User_type != "" && User_type.ToUpper() == "SALESMAN")
                {
                    mailcontent[1] += " Client Name : " + customerName + "<br/>";
                    mailcontent[1] += " Room No : " + RoomNo + "<br/>";
                    mailcontent[1] += "Broker Name :" + Broker_name + "<br/>";
                    mailcontent[1] += " Comments :" + Comments + "<br/>";
                    var _salesman = "";
                    
                    // AssistedSalesman counts as absent when null, empty or -1. Otherwise its
                    // display name is looked up, and SqlText keeps any apostrophe inside the
                    // quoted id literal.
                    if (AssistedSalesman != null && AssistedSalesman != "" && AssistedSalesman != "-1")
                    {
                        PribevioSqlDB dbQuery = new PribevioSqlDB();
                       // Convert.ToString turns a null or DBNull scalar result into an empty
                       // string, so an id with no matching user prints an empty name rather than
                       // failing.
                       _salesman=Convert.ToString( dbQuery.ExecuteMyScalar("SELECT DISPLAY_NAME  FROM user_mas where user_id='" + SqlText(AssistedSalesman) + "'"));
                    }
                    else
                    {
                        _salesman = "";
                    }
                    mailcontent[1] += " Assisted Salesman :" + _salesman + "<br/>";
                }

                // The hold disclaimer is added to every customer mail, after any salesman lines.
                mailcontent[1] += "<br/>[Note : Any stone(s) put in office view is not kept on hold for you as it is available for other customer's as well.]";
                _EmailList.Add(new ToEmailData { EmailId = To, DisplayName = ClientName });
            }
            else if (UserType == "Admin")
            {
                mailcontent[0] = "Regarding stone(s) of Rallerex kept for office view by the customer";
                mailcontent[1] = "<br/><br/>Dear Stockist,<br/><br/>" + ClientName + "," + CompanyName + " has requested the following stones for viewing / inspection in office on " + AppointmentDateTime + " :<br/>";
                // User_type must not be null here, because ToUpper is called on it directly. The
                // parameter's default value is an empty string, which takes the else branch.
                if (User_type.ToUpper() == "SALESMAN")
                {
                    mailcontent[1] += " Client name : " + customerName + "<br/>";
                    mailcontent[1] += " Room No : " + RoomNo + "<br/>";
                    mailcontent[1] += " Salesman name : " + ClientName + "<br/>";
                    mailcontent[1] += " Company name :" + CompanyName + "<br/>";
                    mailcontent[1] += " Comments :" + Comments + "<br/>";
                    mailcontent[1] += "Broker Name :" + Broker_name + "<br/>";
                }
                else
                {
                    mailcontent[1] += " Client name : " + ClientName + "<br/>";
                    mailcontent[1] += " Company name :" + CompanyName + "<br/>";
                    mailcontent[1] += " Comments :" + Comments + "<br/>";
                    mailcontent[1] += "Broker Name :" + Broker_name + "<br/>";
                }

                PribevioSqlDB dbQuery = new PribevioSqlDB();
                // Recipients are every address registered in EMAIL_DETAIL for the 'Add In
                // OfficeView' event, joined to EMAIL_MAS to get display names.
                System.Data.DataTable dtEmail = dbQuery.GetData("SELECT ED.EMAIL_ID,EM.DISPLAY_NAME  FROM EMAIL_DETAIL ED INNER JOIN EMAIL_MAS EM ON EM.EMAIL_ID = ED.EMAIL_ID WHERE RECEIVE_WHEN='Add In OfficeView'");
                if (dtEmail != null && dtEmail.Rows.Count > 0)
                {
                    foreach (DataRow dr in dtEmail.Rows)
                    {
                        _EmailList.Add(new ToEmailData { EmailId = dr["EMAIL_ID"].ToString(), DisplayName = dr["DISPLAY_NAME"].ToString() });
                    }
                }

            }
            else if (UserType == "SalesPerson")
            {
                mailcontent[0] = "Regarding stone(s) of Rallerex kept for office view";
                User_MasEntity _user = new User_MasEntity();
                // SqlNumber turns a missing or non-numeric salesperson id into USER_ID=0. When no
                // user row comes back, the body stays empty and the send below is skipped.
                DataTable dtUser = _user.GetUserDetails("DISPLAY_NAME,EMAIL_ID", " AND USER_ID=" + SqlNumber(SALESPERSONID));
                if (dtUser != null && dtUser.Rows.Count > 0)
                {
                    mailcontent[1] = "<br/><br/>Dear " + dtUser.Rows[0]["DISPLAY_NAME"].ToString() + ",<br/><br/>Your Client " + ClientName + "," + CompanyName + " has requested office view on " + AppointmentDateTime + " for the following stone(s): <br/>";
                    if (User_type.ToUpper() == "SALESMAN")
                    {
                        mailcontent[1] += " Client name : " + customerName + "<br/>";
                        mailcontent[1] += " Room No : " + RoomNo + "<br/>";
                        mailcontent[1] += " Salesman name : " + ClientName + "<br/>";
                        mailcontent[1] += " Company name :" + CompanyName + "<br/>";
                        mailcontent[1] += " Comments :" + Comments + "<br/>";
                        mailcontent[1] += "Broker Name :" + Broker_name + "<br/>";
                    }
                    else
                    {
                        mailcontent[1] += "Client name : " + ClientName + ",<br/>";
                        mailcontent[1] += " company name :" + CompanyName + ",<br/> comments :" + Comments;
                        mailcontent[1] += "Broker Name :" + Broker_name + "<br/>";
                    }
                    foreach (DataRow dr in dtUser.Rows)
                    {
                        _EmailList.Add(new ToEmailData { EmailId = dr["EMAIL_ID"].ToString(), DisplayName = dr["DISPLAY_NAME"].ToString() });
                    }
                }
            }
            string mailresult = "";
            // Only a non-empty body is sent. This is how an unknown salesperson, or an
            // unrecognised UserType, ends up producing no mail at all.
            if (mailcontent[1].Length > 0)
            {
                // StockHtml goes after the audience-specific lines and before the footer, so the
                // stone table appears in every audience's mail.
                mailcontent[1] += StockHtml;
                string strmail = "<div style='font-family:Verdana, Geneva, Tahoma, sans-serif;width: 800px;font-size: 13px;'>" + mailcontent[1] + "<br/><br/><br/><br/>" + MailContext.EmailFooter() + "</div>";
                /************************* calling SendMail fn **************************/
                mailresult = _ms.SendMail(mailcontent[0], strmail, _EmailList, FileAttchment, false, "Excel Download",UserID, UserType, EmailType, SEL_PACKETS);
            }
            // Returns the SendMail result, or an empty string when nothing was sent.
            return mailresult;
        }
        #endregion
        #region Quote Maintance
        /// <summary>
        /// Builds and sends the quote-related mails, with UserType selecting the scenario. The
        /// scenarios are: a customer's quote acknowledgment; a salesperson notice that also
        /// triggers a second mail to the quote team; an admin copy; a separate UsaApprovalUser
        /// mail; approval and rejection notices for customers and salesmen; and a cancellation
        /// notice to the quote team. dtUser is the user and salesman row for UserId. Each path ends
        /// with the shared send, which passes UserId, UserType, MailType and PacketNos to SendMail.
        /// </summary>
        public string QuoteMainContent(string UserType, string DisplayName, long UserId, string ClientName, string CompanyName, string To, string FileAttchment, string InstructionBy, string Comment, string StoneInfo = "", string StoneLocation = "", string MailType = "", string PacketNos = "", bool IsLastBelowQuote = false)
        {
            string[] mailcontent = { "", "" };
            string stoneLocation_Content = "";
            MailSender MSender = new MailSender();
            User_MasEntity _Entity = new User_MasEntity();
            // A single lookup for the quote's user. Later branches read USER_TYPE and
            // SALESMAN_NAME from its first row.
            DataTable dtUser = _Entity.GetUserAndSalesmanEmail(UserId.ToString());
            
            To.Replace(';',',');
            List<ToEmailData> _EmailList = new List<ToEmailData>();
            if (UserType == "Customer")
            {
                mailcontent[0] = "Regarding the stone(s) quoted by you on Rallerex website";
                mailcontent[1] = "<br/>Dear " + ClientName + ", <br/><br/>";            
                mailcontent[1] += " Please find attached the details of the stone(s) you have quoted.<br/> ";
                
                mailcontent[1] += "<br/>" + StoneInfo + "<br/><br/><br/>Your quote/offer has been submitted to our Pricing Team and they will get back to you shortly.You will be notified via email if your quote is approved.<br/><br/>[Note: Stones quoted will directly be confirmed if the price gets approved, so we request you to be sure before quoting.<br/>Any stone(s) put in Quote list will not be kept on hold and will be available for sale to other customer's as well.]";
                //#. INSTRUCTION BY
                if (dtUser != null && dtUser.Rows.Count > 0 && dtUser.Rows[0]["USER_TYPE"].ToString() == "SALESMAN")
                {
                    // The Company Name and Comment lines are added to the customer's own
                    // acknowledgment only when the quoting account is a salesman, according to the
                    // first dtUser row.
                    mailcontent[1] += "<br/><br/>Company Name: " + InstructionBy + "<br/>Comment: " + Comment;
                }

                _EmailList.Add(new ToEmailData { EmailId = To, DisplayName = ClientName });

                // StoneLocation is wrapped in spacing only when it is non-empty. The shared
                // wrapper at the end places stoneLocation_Content between the body and the footer.
                if(StoneLocation!="")
                {
                    stoneLocation_Content = "<br/><br/>" + StoneLocation + "<br/><br/>";
                }
            }
            else if (UserType == "SalesPerson")
            {

                if(StoneLocation!="")
                {
                    stoneLocation_Content = "<br/><br/>" + StoneLocation + "<br/><br/>";
                }

                mailcontent[0] = "Regarding the stone(s) quoted by your customer on Rallerex website";
                mailcontent[1] = "<br/>Dear " + DisplayName + ",<br/><br/>";
                mailcontent[1] += "Your Client " + ClientName + " has sent his quote for the below stated stone(s).<br/><br/>";
                //#. INSTRUCTION BY
                mailcontent[1] += "<br/><br/>Company Name: " + InstructionBy + "<br/>Comment: " + Comment;
                mailcontent[1] += "<br/>" + StoneInfo;

                // The salesperson's own mail is sent right here with its own wrapper and extra
                // spacing. Afterwards mailcontent is overwritten with the quote-team text, which
                // the shared send at the end delivers.
                string strmail = "<div style='font-family:Verdana,Geneva,Tahoma,sans-serif;width:800px;font-size: 13px;'>" + mailcontent[1] + "<br/><br/><br/>" + stoneLocation_Content + "<br/><br/><br/>" + MailContext.EmailFooter() + "</div>";
                List<ToEmailData> admintomail = new List<ToEmailData>();
                // The salesperson is added only when To is non-empty. One fixed address always
                // receives this copy, so the mail is sent even without a salesperson address.
                if (To != "")
                {
                    admintomail.Add(new ToEmailData { EmailId = To, DisplayName = DisplayName });
                }
                admintomail.Add(new ToEmailData { EmailId = "arun@gemtrade.example", DisplayName = "Arun Desai" });

                MSender.SendMail(mailcontent[0], strmail, admintomail, FileAttchment, false, "Excel Download", UserId, UserType, MailType, PacketNos);

                mailcontent[0] = "Customer has quoted price of stone(s) from Rallerex stocksheet.";
                mailcontent[1] = "<br/>Dear Sir,<br/><br/>";
                mailcontent[1] += "The below attached stone(s) have been quoted by Client <br/><br/>";
              
                mailcontent[1] += "<br/>" + StoneInfo;

                PribevioSqlDB database = new PribevioSqlDB();
                // GET_QUOTE_MAIL is passed to GetData as the whole command text. Its rows supply
                // the quote-team recipients, with EMAIL_ID and DISPLAY_NAME columns.
                DataTable datatable = database.GetData("GET_QUOTE_MAIL");
                if (datatable != null && datatable.Rows.Count > 0)
                {
                    foreach (DataRow row in datatable.Rows)
                    {
                        // Skips the fixed address that already received the salesperson copy
                        // above, so it does not get both mails. The comparison is exact and
                        // case-sensitive, so a row that differs only in letter case is not
                        // skipped.
                        if (row["EMAIL_ID"].ToString() != "arun@gemtrade.example")
                        {
                            _EmailList.Add(new ToEmailData { EmailId = row["EMAIL_ID"].ToString(), DisplayName = row["DISPLAY_NAME"].ToString() });
                        }
                    }
                }
            }
            else if (UserType == "Admin")
            {
                mailcontent[0] = "Regarding the stone(s) quoted by your customer on Rallerex website";
                mailcontent[1] = "<br/>Dear " + DisplayName + ",<br/><br/>";
                mailcontent[1] += "Your Client " + ClientName + " has sent his quote for the below stated stone(s).<br/><br/>";
                //#. INSTRUCTION BY
                mailcontent[1] += "<br/><br/>Company Name: " + InstructionBy + "<br/>Comment: " + Comment;
                mailcontent[1] += "<br/>" + StoneInfo;
                // The admin copy goes to To under a fixed display name, with the stone location
                // added when given.
                _EmailList.Add(new ToEmailData { EmailId = To, DisplayName = "Rallerex Admin" });
                if (StoneLocation != "")
                {
                    stoneLocation_Content = "<br/><br/>" + StoneLocation + "<br/><br/>";
                }
            }
            else if (UserType == "UsaApprovalUser")
            {
                // UsaApprovalUser uses its own content array and sends immediately to one fixed
                // external recipient. It uses the same wrapper layout as the salesperson copy,
                // stone location included.
                if (StoneLocation != "")
                {
                    stoneLocation_Content = "<br/><br/>" + StoneLocation + "<br/><br/>";
                }
                string[] usaMailContent = { "", "" };
                usaMailContent[0] = "Customer has quoted price of stone(s) from Rallerex stocksheet.";
                usaMailContent[1] = "<br/>Dear " + DisplayName + ",<br/><br/>";
                usaMailContent[1] += "Your Client " + ClientName + " has sent his quote for the below stated stone(s)<br/><br/>";
                usaMailContent[1] += "<br/><br/>Company Name: " + InstructionBy + "<br/>Comment: " + Comment;
                usaMailContent[1] += "<br/>" + StoneInfo;

                string strmail = "<div style='font-family:Verdana,Geneva,Tahoma,sans-serif;width:800px;font-size: 13px;'>" + usaMailContent[1] + "<br/><br/><br/>" + stoneLocation_Content + "<br/><br/><br/>" + MailContext.EmailFooter() + "</div>";
                List<ToEmailData> admintomail = new List<ToEmailData>();
                admintomail.Add(new ToEmailData { EmailId = "david@usapprovals.example", DisplayName = "DAVID COLE" });
                MSender.SendMail(usaMailContent[0], strmail, admintomail, FileAttchment, false, "Excel Download", UserId, UserType, MailType, PacketNos);
            }
            else if (UserType == "CustomerApproveQ")
            {
                mailcontent[0] = "Regarding stone(s) that are confirmed through Quote on Rallerex diamonds website";
                mailcontent[1] = "<br/>Dear " + ClientName + ",<br/><br/>";
                mailcontent[1] += "Please find below the details of the stone(s) confirmed through Quote on our website.<br/><br/>";
                mailcontent[1] += "Company Name: " + CompanyName + " <br>";
                mailcontent[1] += "Comment: " + Comment + " <br/>";
                // SALESMAN_NAME is read from the first dtUser row, so this branch needs the lookup
                // to have returned at least one row.
                mailcontent[1] += "Salesperson: " + dtUser.Rows[0]["SALESMAN_NAME"].ToString();
                mailcontent[1] += "<br/><br/>" + StoneInfo;

                _EmailList.Add(new ToEmailData { EmailId = To, DisplayName = DisplayName });
            }
            else if (UserType == "CustomerRejectQ")
            {
                mailcontent[0] = "Regarding your quote has been rejected on Rallerex website";
                mailcontent[1] = "<br/>Dear " + ClientName + ",<br/><br/>";                
                mailcontent[1] += "The quote for " + StoneInfo + " has been rejected.<br/>";
                mailcontent[1] += "Unfortunately we won’t be able to go ahead with the requested price.";    
                _EmailList.Add(new ToEmailData { EmailId = To, DisplayName = DisplayName });
            }
            else if (UserType == "QuoteRejectMailClient")
            {
                mailcontent[0] = "Rallerex Quote";
                mailcontent[1] = "<br/>Dear " + ClientName + ",<br/><br/>";
                mailcontent[1] += "Thank you for your quote on stone " + StoneInfo + ".<br/>";
                mailcontent[1] += "The Quote, Unfortunately has been rejected so would request you to go ahead and confirm the stone as there is possibility of price can get revised.";
                _EmailList.Add(new ToEmailData { EmailId = To, DisplayName = DisplayName });
                
            }
            else if (UserType == "CustomerRejectQSalesman")
            {
                mailcontent[0] = "Regarding your client quote has been rejected on Rallerex website";
                mailcontent[1] = "<br/>Dear " + DisplayName + ",<br/><br/>";
                mailcontent[1] += "Your customer " + ClientName + " from " + CompanyName + " quote has been rejected for the below stone.<br/>" + StoneInfo + "<br/>";
                _EmailList.Add(new ToEmailData { EmailId = To, DisplayName = DisplayName });
                // Besides the salesman at To, the rejection notice is also copied to one fixed
                // address.
                _EmailList.Add(new ToEmailData { EmailId = "Arun@gemtrade.example", DisplayName = "Arun Desai" });
            }
            else if (UserType == "QuoteRejectMail")
            {
                mailcontent[0] = "Rallerex Quote";
                mailcontent[1] = "<br/>Dear sir,<br/><br/>";
                mailcontent[1] += "Customer " + ClientName + "," + CompanyName + " has canceled quote for stone " + StoneInfo + ".<br/>";
                PribevioSqlDB _dbMail = new PribevioSqlDB();
                // The cancellation goes to every GET_QUOTE_MAIL recipient, with no address
                // skipped.
                DataTable dtMail = _dbMail.GetData("GET_QUOTE_MAIL");
                if (dtMail != null && dtMail.Rows.Count > 0)
                {
                    foreach (DataRow dr in dtMail.Rows)
                    {
                        _EmailList.Add(new ToEmailData { EmailId = dr["EMAIL_ID"].ToString(), DisplayName = dr["DISPLAY_NAME"].ToString() });
                    }
                }
            }
            else
            {
                // Any other UserType value becomes the greeting name, and the mail goes to To as
                // an admin copy with the instruction lines and stone location.
                mailcontent[0] = "Customer has quoted price of stone(s) from Rallerex stocksheet.";
                mailcontent[1] = "<br/>Dear " + UserType + ",<br/><br/>";
                mailcontent[1] += "The below attached stone(s) have been quoted by " + ClientName + "," + CompanyName + "<br/>";
                //#. INSTRUCTION BY
                mailcontent[1] += "<br/><br/>Company Name: " + InstructionBy + "<br/>Comment: " + Comment;
                mailcontent[1] += "<br/>" + StoneInfo;
                _EmailList.Add(new ToEmailData { EmailId = To, DisplayName = "Rallerex Admin" });
                if (StoneLocation != "")
                {
                    stoneLocation_Content = "<br/><br/>" + StoneLocation + "<br/><br/>";
                }
            }

            string mailresult;
            // Shared wrapper for every branch: body, optional stone location, then footer. On the
            // SalesPerson path this delivers the second, quote-team mail.
            string strmail1 = "<div style='font-family:Verdana,Geneva,Tahoma,sans-serif;width:800px;font-size: 13px;'>" + mailcontent[1] + "<br/><br/>" + stoneLocation_Content + "<br/><br/>" + MailContext.EmailFooter() + "</div>";
            /************************* calling SendMail fn **************************/
            mailresult = MSender.SendMail(mailcontent[0], strmail1, _EmailList, FileAttchment, false, "Excel Download", UserId, UserType, MailType, PacketNos);
            // Returns the result of this final send only. The results of the earlier sends in the
            // SalesPerson and UsaApprovalUser branches are not passed back.
            return mailresult;
        }
        #endregion

        #region Stone Confrim People

        /// <summary>
        /// Builds and sends a stone confirmation notice for one audience: the Customer, the admin
        /// address plus the 'Add to Buy' list, or the salesperson. dt is the user and salesman row
        /// for UserId and supplies ADMIN_EMAIL, SAELSMAN_EMAIL, SALESMAN_NAME and USER_TYPE. When
        /// Email_Type is QuoteApproval, the salesperson subject and an extra Salesperson line show
        /// the confirmation came through an approved quote. StockHtml follows the body, and the
        /// send passes true as the fifth SendMail argument, unlike most other calls here.
        /// </summary>
        public string ConfirmStoneMailContent(int UserId, string UserType, string CustomerName, string CompanyName, string InstructionBy, string Comment, string To, string FileAttachment, string StockHtml, string Email_Type="", string PacketNos="")
        {
            MailSender _ms = new MailSender();
            string[] mailcontent = { "", "" };
            string strSalesPerson = "";
            List<ToEmailData> _EmailList = new List<ToEmailData>();
            User_MasEntity _master = new User_MasEntity();
            DataTable dt = _master.GetUserAndSalesmanEmail(UserId.ToString());
            To.Replace(';', ',');
            // strSalesPerson is filled only for quote approvals. It stays empty otherwise, which
            // suppresses every Salesperson line below.
            if (Email_Type == "QuoteApproval")
            {
                if (dt != null && dt.Rows.Count > 0)
                {
                    strSalesPerson = dt.Rows[0]["SALESMAN_NAME"].ToString();
                }
            }
               
            // An empty InstructionBy falls back to CompanyName, so the Company Name line always
            // shows some company text.
            if (InstructionBy == "")
                InstructionBy = CompanyName;

            if (UserType == "Customer")
            {
                mailcontent[0] = "Regarding stone(s) you have confirmed on Rallerex diamonds website.";
                mailcontent[1] = "<br/>Dear " + CustomerName + ",<br/><br/>Please find below the details of the stone(s) confirmed by you on <br/> www.gemtrade.example.<br/>";
                //#. INSTRUCTION BY
                if (dt != null && dt.Rows.Count > 0 && dt.Rows[0]["USER_TYPE"].ToString() == "SALESMAN")
                {
                    // Only a salesman account sees the Company Name and Comment lines in its own
                    // confirmation.
                    mailcontent[1] += "Company Name: " + InstructionBy + "<br/>Comment: " + Comment;
                }
                _EmailList.Add(new ToEmailData { EmailId = To, DisplayName = CustomerName });
            }
            else if (UserType == "Admin")
            {
                mailcontent[0] = "Regarding stone(s) you have confirmed on Rallerex diamonds website.";
                // UserType is used as the greeting, and it is always Admin in this branch, so the
                // mail opens with Dear Admin.
                mailcontent[1] = "<br/>Dear " + UserType + ",<br/><br/>Please find below the details of the stone(s) confirmed by " + CustomerName + ", " + CompanyName + " on our website.<br/><br/>Company Name: " + InstructionBy + "<br/>Comment: " + Comment;
                if (strSalesPerson != "")
                {
                    mailcontent[1] += "<br/>Salesperson: " + strSalesPerson;
                }
                if (dt != null && dt.Rows.Count > 0)
                {
                    // ADMIN_EMAIL from dt is added first, then every address registered in
                    // EMAIL_DETAIL for 'Add to Buy', all under fixed display names.
                    _EmailList.Add(new ToEmailData { EmailId = dt.Rows[0]["ADMIN_EMAIL"].ToString(), DisplayName = "Rallerex Sales" });
                }
                PribevioSqlDB _dbMail = new PribevioSqlDB();
                DataTable dtMail = _dbMail.GetData("SELECT EMAIL_ID FROM EMAIL_DETAIL WHERE RECEIVE_WHEN='Add to Buy'");
                if (dtMail != null && dtMail.Rows.Count > 0)
                {
                    foreach (DataRow dr in dtMail.Rows)
                    {
                        _EmailList.Add(new ToEmailData { EmailId = dr["EMAIL_ID"].ToString(), DisplayName = "Rallerex Diamonds" });
                    }
                }
            }
            else if (UserType == "SalesPerson")
            {
                if(Email_Type == "QuoteApproval")
                {
                    mailcontent[0] = "Regarding stone(s) that are confirmed through Quote on Rallerex diamonds website";
                    // The salesperson mail needs a non-empty SALESMAN_NAME. Without it the body
                    // stays empty and nothing is sent for this audience.
                    if (dt != null && dt.Rows.Count > 0 && dt.Rows[0]["SALESMAN_NAME"].ToString() != "")
                    {
                        // mailcontent[1] starts out empty, so the += here simply sets the body.
                        mailcontent[1] += "<br/>Dear " + dt.Rows[0]["SALESMAN_NAME"].ToString() + ",<br/><br/>Please find below the details of the stone(s) confirmed by " + CustomerName + ", " + CompanyName + " on our website.<br/>Company Name: " + InstructionBy + "<br/>Comment: " + Comment;//#. INSTRUCTION BY
                        if (strSalesPerson != "")
                        {
                            mailcontent[1] += "<br/>Salesperson: " + strSalesPerson;
                        }
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            // A quote-approval confirmation goes to the admin address, the
                            // salesman, one fixed address and the 'Add to Buy' list. The plain
                            // confirmation in the else branch goes to the salesman only.
                            _EmailList.Add(new ToEmailData { EmailId = dt.Rows[0]["ADMIN_EMAIL"].ToString(), DisplayName = "Rallerex Sales" });
                        }
                        _EmailList.Add(new ToEmailData { EmailId = dt.Rows[0]["SAELSMAN_EMAIL"].ToString(), DisplayName = dt.Rows[0]["SALESMAN_NAME"].ToString() });
                        _EmailList.Add(new ToEmailData { EmailId = "Arun@gemtrade.example", DisplayName = "Arun" });
                        PribevioSqlDB _dbMail = new PribevioSqlDB();
                        DataTable dtMail = _dbMail.GetData("SELECT EMAIL_ID FROM EMAIL_DETAIL WHERE RECEIVE_WHEN='Add to Buy'");
                        if (dtMail != null && dtMail.Rows.Count > 0)
                        {
                            foreach (DataRow dr in dtMail.Rows)
                            {
                                _EmailList.Add(new ToEmailData { EmailId = dr["EMAIL_ID"].ToString(), DisplayName = "Rallerex Diamonds" });
                            }
                        }
                    }
                }

                else
                {
                    mailcontent[0] = "Regarding stone(s) you have confirmed on Rallerex diamonds website.";
                    if (dt != null && dt.Rows.Count > 0 && dt.Rows[0]["SALESMAN_NAME"].ToString() != "")
                    {
                        mailcontent[1] += "<br/>Dear " + dt.Rows[0]["SALESMAN_NAME"].ToString() + ",<br/><br/>Please find below the details of the stone(s) confirmed by " + CustomerName + ", " + CompanyName + " on our website.<br/>Company Name: " + InstructionBy + "<br/>Comment: " + Comment;//#. INSTRUCTION BY
                        if (strSalesPerson != "")
                        {
                            mailcontent[1] += "<br/>Salesperson: " + strSalesPerson;
                        }
                        _EmailList.Add(new ToEmailData { EmailId = dt.Rows[0]["SAELSMAN_EMAIL"].ToString(), DisplayName = dt.Rows[0]["SALESMAN_NAME"].ToString() });
                    }
                }
            }

            string strMailResult = "";
            // Sending depends on a non-empty body. The SalesPerson branch leaves it empty when
            // there is no salesman name, and an unrecognised UserType never fills it.
            if (mailcontent[1].Length > 0)
            {
                string strmail = "<div style='font-family:Verdana,Sans-serif,Geneva,Tahoma;width: 800px;font-size: 13px;'>" + mailcontent[1] + "<br/><br/>" + StockHtml + "<br/><br/>" + MailContext.EmailFooter() + "</div>";

                strMailResult = _ms.SendMail(mailcontent[0], strmail, _EmailList, FileAttachment, true, "Excel Download", UserId, UserType, Email_Type, PacketNos);
            }
            return strMailResult;
        }


        #region To set mail content for confirm stone
        /// <summary>
        /// Variant of ConfirmStoneMailContent that also reports the sale terms. When the account
        /// for UserId is a salesman, DetailofConfrimstone adds broker, invoice date, country, city,
        /// source, terms, bank rate, courier and bill type lines. A non-empty CMNumber adds an
        /// inscription line in each audience's body. There is no quote-approval path, and Confirm
        /// is always passed as the mail type to SendMail along with UserId, UserType and PacketNos.
        /// </summary>
        public string ConfirmStoneMailContent_New(int UserId,string UserType, string CustomerName, string CompanyName, string InstructionBy, string Comment, string To, string FileAttachment, string StockHtml
            , string Broker_Seq,string ShipDate,string Country,string City,string Courier_name,string Source_of_sale,string Terms, string BankRate ,string BillType="",string StoneType="",string CMNumber="", string PacketNos = "")
        {
            MailSender _ms = new MailSender();
            string[] mailcontent = { "", "" };
            List<ToEmailData> _EmailList = new List<ToEmailData>();
            
            User_MasEntity _master = new User_MasEntity();
            DataTable dt = _master.GetUserAndSalesmanEmail(UserId.ToString());
            To.Replace(';', ',');
            // An empty InstructionBy again falls back to CompanyName before it is used in the body
            // and passed on to DetailofConfrimstone.
            if (InstructionBy == "")
                InstructionBy = CompanyName;

            if (UserType == "Customer")
            {
                mailcontent[0] = "Regarding stone(s) you have confirmed on Rallerex diamonds website.";
                mailcontent[1] = "<br/>Dear " + CustomerName + ",<br/><br/>Please find below the details of the stone(s) confirmed by you on <br/> www.gemtrade.example.<br/>";
                //#. INSTRUCTION BY
                if (dt != null && dt.Rows.Count > 0 && dt.Rows[0]["USER_TYPE"].ToString() == "SALESMAN")
                {
                    // For a salesman account, the detail lines follow directly after the Company
                    // Name and Comment lines.
                    mailcontent[1] += "Company Name: " + InstructionBy + "<br/>Comment: " + Comment+"<br/>";
                    mailcontent[1] += DetailofConfrimstone(InstructionBy, Comment, Broker_Seq, ShipDate, Country, City, Courier_name, Source_of_sale, Terms, BankRate, BillType);
                }
                
                // The inscription line appears only when CMNumber is non-empty. The parameter
                // defaults to empty, so callers that don't pass it get no line.
                if (Convert.ToString(CMNumber) != "")
                {
                    mailcontent[1] += "<br/> CM inscription :" + CMNumber.ToString();
                }
                _EmailList.Add(new ToEmailData { EmailId = To, DisplayName = CustomerName });
            }
            else if (UserType == "Admin")
            {
                mailcontent[0] = "Regarding stone(s) you have confirmed on Rallerex diamonds website.";
                mailcontent[1] = "<br/>Dear " + UserType + ",<br/><br/>Please find below the details of the stone(s) confirmed by " + CustomerName + ", " + CompanyName + " on the website.<br/><br/>Company Name: " + InstructionBy + "<br/>Comment: " + Comment;
                if (dt != null && dt.Rows.Count > 0 && dt.Rows[0]["USER_TYPE"].ToString() == "SALESMAN")
                {
                    mailcontent[1] += DetailofConfrimstone(InstructionBy, Comment, Broker_Seq, ShipDate, Country, City, Courier_name, Source_of_sale, Terms, BankRate, BillType);
                }
                
                if (Convert.ToString(CMNumber) != "")
                {
                    mailcontent[1] += "<br/> CM inscription :" + CMNumber.ToString();
                }

                if (dt != null && dt.Rows.Count > 0)
                {
                    _EmailList.Add(new ToEmailData { EmailId = dt.Rows[0]["ADMIN_EMAIL"].ToString(), DisplayName = "Rallerex Sales" });
                }

                PribevioSqlDB _dbMail = new PribevioSqlDB();
                // Uses the same 'Add to Buy' recipient list as the older confirm method.
                DataTable dtMail = _dbMail.GetData("SELECT EMAIL_ID FROM EMAIL_DETAIL WHERE RECEIVE_WHEN='Add to Buy'");
                if (dtMail != null && dtMail.Rows.Count > 0)
                {
                    foreach (DataRow dr in dtMail.Rows)
                    {
                        _EmailList.Add(new ToEmailData { EmailId = dr["EMAIL_ID"].ToString(), DisplayName = "Rallerex Diamonds" });
                    }
                }
            }
            else if (UserType == "SalesPerson")
            {
                mailcontent[0] = "Regarding stone(s) you have confirmed on Rallerex diamonds website.";
                // Without a salesman name the body stays empty, and the send below is skipped.
                if (dt != null && dt.Rows.Count > 0 && dt.Rows[0]["SALESMAN_NAME"].ToString() != "")
                {
                    mailcontent[1] += "<br/>Dear " + dt.Rows[0]["SALESMAN_NAME"].ToString() + ",<br/><br/>Please find below the details of the stone(s) confirmed by " + CustomerName + ", " + CompanyName + " on the website.<br/>Company Name: " + InstructionBy + "<br/>Comment: " + Comment;//#. INSTRUCTION BY
                    if (dt != null && dt.Rows.Count > 0 && dt.Rows[0]["USER_TYPE"].ToString() == "SALESMAN")
                    {
                        mailcontent[1] += DetailofConfrimstone(InstructionBy, Comment, Broker_Seq, ShipDate, Country, City, Courier_name, Source_of_sale, Terms, BankRate, BillType);
                    }
                    
                    if (Convert.ToString(CMNumber) != "")
                    {
                        mailcontent[1] += "<br/> CM inscription :" + CMNumber.ToString();
                    }
                    _EmailList.Add(new ToEmailData { EmailId = dt.Rows[0]["SAELSMAN_EMAIL"].ToString(), DisplayName = dt.Rows[0]["SALESMAN_NAME"].ToString() });
                }
            }
            string strMailResult = "";
            if (mailcontent[1].Length > 0)
            {
                string strmail = "<div style='font-family:Verdana,Sans-serif,Geneva,Tahoma;width: 800px;font-size: 13px;'>" + mailcontent[1] + "<br/><br/>" + StockHtml + "<br/><br/>" + MailContext.EmailFooter() + "</div>";                
                // The mail type is fixed to Confirm here, whatever scenario the caller is in.
                strMailResult = _ms.SendMail(mailcontent[0], strmail, _EmailList, FileAttachment, true, "Excel Download", UserId, UserType, "Confirm", PacketNos);
            }
            return strMailResult;
        }
        #endregion


        #region Get Confrim Mail content common for purchase & stock.

        /// <summary>
        /// Renders the optional sale-detail lines for a confirmation, one Label:value line per
        /// field that holds a real value. Placeholder values are dropped: N/A or NA for Country,
        /// City and Source_of_sale, N/A for Terms, NA for Courier_name, and 0 or 0.00 for BankRate;
        /// empty values are dropped for every field. The result always starts with a line break, so
        /// it is never an empty string even when every field is blank.
        /// </summary>
        public string DetailofConfrimstone(string company_name, string comment, string Broker_Seq, string ShipDate, string Country, string City,
                             string Courier_name, string Source_of_sale, string Terms, string BankRate,string BillType="")
        {

            string _DetailMailContent = string.Empty;
            string _date = string.Empty;
            // ShipDate is parsed with DateTime.Parse under the current culture, so a non-empty
            // value that is not a recognisable date throws a FormatException here. The parsed
            // value is re-formatted with a day/month/year pattern into _date, and the checks below
            // compare this form alongside the raw text.
            if (ShipDate != "")
            {
                DateTime d = DateTime.Parse(ShipDate.ToString());
                _date = string.Format("{0:dd/MM/yyyy}", d);
            }
            _DetailMailContent += "<br/>";
            if (Broker_Seq != "")
            {
                _DetailMailContent += "Broker Name:" + Broker_Seq + "<br/>";
            }
            // One fixed far-future date is printed as Later instead of as a date. It is recognised
            // in either literal spelling or after re-formatting. Any other non-empty ShipDate is
            // printed exactly as the caller passed it, not in the re-formatted form.
            if (ShipDate != "" && ShipDate != "01/01/2099" && ShipDate != "01-Jan-2099" && _date != "01/01/2099")
            {
                _DetailMailContent += "Invoice Date:" + ShipDate + "<br/>";
            }
            else if (ShipDate != "")
            {
                if (ShipDate == "01/01/2099" || ShipDate == "01-Jan-2099" || _date == "01/01/2099")
                {
                    _DetailMailContent += "Invoice Date:Later<br/>";
                }
            }
            // Example: Country N/A and City Pune together produce only the line City:Pune, because
            // the country placeholder is dropped.
            if (Country != "" && Country != "N/A" && Country != "NA")
            {
                _DetailMailContent += "Country:" + Country + "<br/>";
            }
            if (City != "" && City != "N/A" && City != "NA")
            {
                _DetailMailContent += "City:" + City + "<br/>";
            }
            if (Source_of_sale != "" && Source_of_sale != "N/A" && Source_of_sale != "NA")
            {
                _DetailMailContent += "Source of sale:" + Source_of_sale + "<br/>";
            }
            if (Terms != "" && Terms != "N/A")
            {
                _DetailMailContent += "Terms:" + Terms + "<br/>";
            }
            // BankRate is compared as text, so 0.00 and 0 are skipped, but a value such as 0.0 or
            // 00 would still be printed.
            if (BankRate != "" && BankRate != "0.00" && BankRate != "0")
            {
                _DetailMailContent += "Bank Rates:" + BankRate + "<br/>";
            }
            if (Courier_name != "" && Courier_name != "NA")
            {
                _DetailMailContent += "Courier Name:" + Courier_name + "<br/>";
            }
            // BillType has no placeholder check. Any non-empty value is printed, and its default
            // of empty omits the line.
            if (BillType != "" )
            {
                _DetailMailContent += "Bill Type:" + BillType + "<br/>";
            }
            return _DetailMailContent;
        }
        #endregion
        #endregion

        #region Hold People

        /// <summary>
        /// Builds and sends the hold notice, either to the Customer at To or to every ADMIN user.
        /// Unlike the other senders here, it uses MailSender's step-by-step form. Recipients and
        /// the optional attachment are registered on the MailSender first, and then the
        /// two-argument SendMail sends the subject and body. Those registration calls must
        /// therefore stay before the send. Any UserType other than Customer or Admin leaves both
        /// the body and the recipient list empty.
        /// </summary>
        public string HoldStoneMailContent(string UserType, string CustomerName, string Comments, string To, string FileAttachment, string WebsiteName)
        {
            string[] mailcontent = { "", "" };
            mailcontent[0] = " Regardin stone(s) you have kept on hold on Rallerex website.";
            List<ToEmailData> _EmailList = new List<ToEmailData>();
            if (UserType == "Customer")
            {
                mailcontent[1] = "<br/>Dear " + CustomerName + ",<br/>Please find below the details of the stone(s) kept on hold on rallerex website.<br/>Comment :" + Comments + "<br/>";
                _EmailList.Add(new ToEmailData { EmailId = To, DisplayName = CustomerName });
            }
            else if (UserType == "Admin")
            {
                mailcontent[1] = "<br/>Dear," + UserType + "<br/>";
                mailcontent[1] += "Please find below the details of the stone(s) kept on hold on Rallerex website.<br/>Customer name :" + CustomerName + "<br/>Comment:" + Comments;
                User_MasEntity _entAdmin = new User_MasEntity();
                DataTable dtAdmin = _entAdmin.GetUserDetails("DISPLAY_NAME,EMAIL_ID", " AND USER_TYPE IN ('ADMIN')");
                if (dtAdmin != null && dtAdmin.Rows.Count > 0)
                {
                    foreach (DataRow dr in dtAdmin.Rows)
                    {
                        _EmailList.Add(new ToEmailData { EmailId = dr["EMAIL_ID"].ToString(), DisplayName = dr["DISPLAY_NAME"].ToString() });
                    }
                }
            }
            string mailmessage = "<div style='font-family:Verdana, Geneva, Tahoma, sans-serif;width: 800px;font-size: 14px;'>" + mailcontent[1] + "<br/><br/><br/><br/>" + MailContext.EmailFooter() + "</div>";


            /************************* calling SendMail fn **************************/


            MailSender MSender = new MailSender();
            MSender.AddMailReceiver(_EmailList);
            // An empty FileAttachment skips the attachment call. Any other value is registered on
            // the same MailSender before the send.
            if (FileAttachment != "")
            {
                MSender.AddMailAttach(FileAttachment, false);
            }
            return MSender.SendMail(mailcontent[0], mailmessage);
        }

        #endregion

        #region Registration
        /// <summary>
        /// Builds and sends registration mails for four MailType values: Registration, Approval,
        /// RegistrationEmailVerify and EditRegistration. The subject is picked first, then the body
        /// and recipients by UserType. Admin-facing branches add every ADMIN user; new
        /// registrations also add the addresses listed for the Registration event. The method
        /// always returns an empty string, whatever the send reports.
        /// </summary>
        public static string RegistrationMailContent(string MailType, string UserType, string CustomerName, string CompanyName,
                 string SalesPerson, string EmailID, string OTP ="", string Editmsg = "")
        {
            string[] mailcontent = { "", "" };
            MailSender MSender = new MailSender();
            List<ToEmailData> _EmailList = new List<ToEmailData>();

            string attachment = "";
            // Only this subject test upper-cases UserType. The body branches below compare the
            // exact casing given: CUSTOMER, SALESMAN and BACKOFFICE in upper case, but Customer in
            // the Approval branch.
            if (UserType.ToUpper() == "CUSTOMER" && MailType == "Approval")
            {
                mailcontent[0] = " Welcome to Rallerex Diamonds.";
            }
            else if (MailType == "RegistrationEmailVerify")
            {
                mailcontent[0] = "Validate OTP for Web registration on Rallerex website";
            }
            else
            {
                mailcontent[0] = "Regarding your registration on Rallerex website";
            }

            if (MailType == "Registration")
            {
                if (UserType == "CUSTOMER")
                {
                    // OTP is appended as given to the customer's registration body. With its
                    // default of empty, nothing follows the thank-you line.
                    mailcontent[1] = "Dear " + CustomerName + ",<br/><br/>Thank you for registering on our website.<br/>" + OTP;
                    _EmailList.Add(new ToEmailData { EmailId = EmailID, DisplayName = CustomerName });
                }
                else if (UserType == "SALESMAN")
                {
                    mailcontent[1] = "Dear " + SalesPerson + ",<br/><br/>" + CustomerName + "," + CompanyName + " having " + SalesPerson + " as a salesperson has registered on the website.";
                    _EmailList.Add(new ToEmailData { EmailId = EmailID, DisplayName = SalesPerson });
                }
                else
                {
                    mailcontent[1] = "Dear " + SalesPerson + ",<br/><br/>" + CustomerName + "," + CompanyName + " having " + SalesPerson + " has registered on the website.";
                    User_MasEntity _entAdmin = new User_MasEntity();
                    DataTable dtAdmin = _entAdmin.GetUserDetails("DISPLAY_NAME,EMAIL_ID", " AND USER_TYPE IN ('ADMIN')");
                    if (dtAdmin != null && dtAdmin.Rows.Count > 0)
                    {
                        foreach (DataRow dr in dtAdmin.Rows)
                        {
                            _EmailList.Add(new ToEmailData { EmailId = dr["EMAIL_ID"].ToString(), DisplayName = dr["DISPLAY_NAME"].ToString() });
                        }
                    }
                    PribevioSqlDB _dbMail = new PribevioSqlDB();
                    // The admin notice also goes to every address registered in EMAIL_DETAIL for
                    // the Registration event.
                    DataTable dtMail = _dbMail.GetData("SELECT EMAIL_ID FROM EMAIL_DETAIL WHERE RECEIVE_WHEN='Registration'");
                    if (dtMail != null && dtMail.Rows.Count > 0)
                    {
                        foreach (DataRow dr in dtMail.Rows)
                        {
                            _EmailList.Add(new ToEmailData { EmailId = dr["EMAIL_ID"].ToString(), DisplayName = "Rallerex Diamonds" });
                        }
                    }
                }
            }
            else if (MailType == "Approval")
            {
                if (UserType == "Customer")
                {
                    User_MasEntity _user = new User_MasEntity();
                    // Looks up the approved customer's login by email, and SqlText keeps an
                    // apostrophe in the address inside the quoted literal. Without a matching row
                    // the body stays empty and no files are attached, but the mail is still sent
                    // to EmailID.
                    DataTable dt = _user.GetUserDetails("PASSWORD,USER_NAME", " AND EMAIL_ID IN ('" + SqlText(EmailID) + "')");
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        mailcontent[1] = "Dear Valued Customer,<br/><br/>Thank you for registering with us.<br/><br/>" +
                             "We have a team which is available to help you round the clock." +
                             "<br/><br/>We request you to kindly fill in the KYC form attached with this mail, stamp-sign it and send it to us." +
                             "This will help us to know you better and cater to your requirements to the best of our capacity." +
                             "<br/><br/>Your registration has been approved and you can login to the website using the credentials mentioned below : <br/><br/>" +
                             "User Name :" + Convert.ToString(dt.Rows[0]["USER_NAME"]) + "<br/>Password :" + Convert.ToString(dt.Rows[0]["PASSWORD"]) + "<br/><br/>Thank you!";
                        // The KYC workbook and the undertaking document are resolved under the
                        // site's ~/KYC folder. They are joined with a comma into one attachment
                        // string that is passed to SendMail.
                        string outPath = System.Web.Hosting.HostingEnvironment.MapPath("~/KYC");
                        attachment = outPath + "\\RallerexKYCNEW.xlsx" + "," + outPath + "\\Undertaking_for_Implementation_of_Responsiable_Jewellery_Concil.doc";
                    }
                    _EmailList.Add(new ToEmailData { EmailId = EmailID, DisplayName = CustomerName });
                }
                else if (UserType == "SALESMAN")
                {
                    mailcontent[1] = "Dear " + SalesPerson + ",<br/><br/>" + CustomerName + "," + CompanyName + " having " + SalesPerson + " as a salesperson has registered on the website.";
                    _EmailList.Add(new ToEmailData { EmailId = EmailID, DisplayName = SalesPerson });
                }
                else
                {
                    mailcontent[1] = "Registration of " + CustomerName + "," + CompanyName + " having salesperson " + SalesPerson + " has been approved.";
                    User_MasEntity _entAdmin = new User_MasEntity();
                    DataTable dtAdmin = _entAdmin.GetUserDetails("DISPLAY_NAME,EMAIL_ID", " AND USER_TYPE IN ('ADMIN')");
                    if (dtAdmin != null && dtAdmin.Rows.Count > 0)
                    {
                        foreach (DataRow dr in dtAdmin.Rows)
                        {
                            _EmailList.Add(new ToEmailData { EmailId = dr["EMAIL_ID"].ToString(), DisplayName = dr["DISPLAY_NAME"].ToString() });
                        }
                    }

                }
            }
            else if (MailType == "RegistrationEmailVerify")
            {
                // The OTP is shown in bold inside the body. The matching subject for this MailType
                // was already chosen above.
                mailcontent[1] = "Dear " + CustomerName + ",<br/><br/> Thank you for registering with our website, <br/><br/>Your OTP is <span style='font-weight: bolder;font-size: 15px;'>" + OTP + "</span>";
                _EmailList.Add(new ToEmailData { EmailId = EmailID, DisplayName = CustomerName });
            }


            // EditRegistration is tested in a separate if after the chain above, and MailType can
            // match only one of them. Every edit notice goes to EmailID, with SalesPerson as the
            // display name.
            if (MailType == "EditRegistration")
            {
                if (UserType == "SALESMAN")
                {
                    mailcontent[1] = "Dear " + SalesPerson + ",<br/><br/>" + CustomerName + "," + CompanyName + "  have succesfully edited his profile details on the website.";
                    _EmailList.Add(new ToEmailData { EmailId = EmailID, DisplayName = SalesPerson });
                }
                else if (UserType == "CUSTOMER")
                {
                    mailcontent[1] = "Dear Valued Customer,<br/><br/>You have succesfully edited your profile and it's updated in our system";
                    _EmailList.Add(new ToEmailData { EmailId = EmailID, DisplayName = SalesPerson });
                }
                else if (UserType == "BACKOFFICE")
                {
                    // Editmsg, the description of the changed details, is appended as given after
                    // the admin's greeting.
                    mailcontent[1] = "Dear Admin,<br/><br/>" + CustomerName + " - " + CompanyName + " registered with Salesperson - " + SalesPerson + ", have edited following details in his/her account.<br/><br/>" + Editmsg;
                    _EmailList.Add(new ToEmailData { EmailId = EmailID, DisplayName = SalesPerson });
                }
            }

            string mailmessage = "<div style='font-family:Verdana, Geneva, Tahoma, sans-serif;width: 800px;font-size: 14px;''>" + mailcontent[1] + "<br/><br/><br/><br/>" + MailContext.EmailFooter() + "</div>";
            MSender.SendMail(mailcontent[0], mailmessage, _EmailList, attachment, false, "Excel Download");
            // The send result is discarded, and the method returns an empty string.
            return "";
        }
        #endregion

        #region Feedback
        /// <summary>
        /// Builds and sends a feedback mail. A Customer gets a thank-you at ToEmail. For any other
        /// UserType, every ADMIN user gets a notice listing the sender's name, company, address,
        /// contact number, email and comments. Returns the SendMail result.
        /// </summary>
        public string FeedbackMailContent(string UserType, string CustomerName, string CompanyName, string Comments, string ToEmail, string CONTACT_NO, string ADDRESS)
        {
            string[] mailcontent = { "", "" };
            MailSender MSender = new MailSender();
            mailcontent[0] = "Regarding your feedback on Rallerex website";
            List<ToEmailData> _EmailList = new List<ToEmailData>();
            if (UserType == "Customer")
            {
                mailcontent[1] = "<br/>Dear " + CustomerName + ",<br/><br/> Thank you for sending across your feedback , our representative will look into the same.<br/>";
                _EmailList.Add(new ToEmailData { EmailId = ToEmail, DisplayName = CustomerName });
            }
            else
            {
                mailcontent[1] = "<br/>Dear Admin,<br/><br/> User as given feedback suggestions on rallerex website, details are as follows.<br/>"
                    + " Name : " + CustomerName + "<br/>"
                    + " Company Name : " + CompanyName + "<br/>"
                    + " Address :" + ADDRESS + "<br/>"
                    + " Cotact No :" + CONTACT_NO + "<br/>"
                    + " Email :" + ToEmail + "<br/>"
                    + " Comments :" + Comments;
                User_MasEntity _entAdmin = new User_MasEntity();
                DataTable dtAdmin = _entAdmin.GetUserDetails("DISPLAY_NAME,EMAIL_ID", " AND USER_TYPE IN ('ADMIN')");
                if (dtAdmin != null && dtAdmin.Rows.Count > 0)
                {
                    foreach (DataRow dr in dtAdmin.Rows)
                    {
                        _EmailList.Add(new ToEmailData { EmailId = dr["EMAIL_ID"].ToString(), DisplayName = dr["DISPLAY_NAME"].ToString() });
                    }
                }
            }

            string mailmessage = "<div style='font-family:Verdana, Geneva, Tahoma, sans-serif;width: 800px;font-size: 14px;''>" + mailcontent[1] + "<br/><br/><br/><br/>" + MailContext.EmailFooter() + "</div>";
            return MSender.SendMail(mailcontent[0], mailmessage, _EmailList, "", false, "Excel Download");
        }
        #endregion

        #region SendMail Selection for Salesman and the other email addresses
        /// <summary>
        /// Sends mail to the customer and to the salesperson and admin when stones are added to the cart, watch or another list.
        /// </summary>
        public static string SendSelectionMail(string SelectionType, string Selection, string UserName, string Userid)
        {
            // Each selection type sends two mails: first to the customer, then to the salesman and
            // the admin address from the same lookup. strmailResult is overwritten by each send,
            // so the value returned is the result of the salesman-and-admin mail.
            string strmailResult = string.Empty;
            MailSender _ms = new MailSender();
            List<ToEmailData> _EmailList = new List<ToEmailData>();
            User_MasEntity _master = new User_MasEntity();
            // _dtUser holds the customer's USER_EMAIL, USER_NAME and COMPANY_NAME, plus the linked
            // SAELSMAN_EMAIL, SALESMAN_NAME and ADMIN_EMAIL. The mail texts read Rows[0] directly,
            // so a row must exist for Userid.
            DataTable _dtUser = _master.GetUserAndSalesmanEmail(Userid);
            // SelectionType is upper-cased for the CART and WATCH tests, but it is used exactly as
            // given inside the mail texts.
            if (SelectionType.ToUpper() == "CART")
            {
                ShareStock _objCommon = new ShareStock();
                // Only the cart mail renders the selected stones through ShareStock. The watch and
                // other list mails just name the packet numbers from Selection.
                string StockPacked = _objCommon.MailContentCommonPacket(SelectionType, Selection, Userid, false);

                if (_dtUser != null && _dtUser.Rows.Count > 0)
                {
                    _EmailList.Add(new ToEmailData { EmailId = _dtUser.Rows[0]["USER_EMAIL"].ToString(), DisplayName = _dtUser.Rows[0]["USER_NAME"].ToString() });
                }

                // The non-breaking spaces keep the words cart and list together on one line in the
                // rendered mail.
                string StrMail = "Dear " + Convert.ToString(_dtUser.Rows[0]["USER_NAME"]) + ",<br/><br/>The below stone(s) has been added to your"
                     + "\u00A0cart\u00A0list on Rallerex website.<br/><br/> " + StockPacked + "<br/><br/>"
                    + "[Note: Any stone(s) added in" + "\u00A0Cart\u00A0list will not be kept on hold for you and will be available for other customer's as well.]";
                string strmail = "<div style='font-family:Verdana, Geneva, Tahoma, sans-serif;width: 800px;font-size: 14px;'>" + StrMail + "<br/><br/><br/><br/>" + MailContext.EmailFooter() + "</div>";

                /************************* calling SendMail fn **************************/
                strmailResult = _ms.SendMail("Regarding stone(s) added in " + SelectionType + " list by you on the Rallerex Diamonds ", strmail, _EmailList, "", false, "Excel Download");
                
                /************* email to Salesperson and Admin start*************/
                _EmailList = new List<ToEmailData>();
                // The salesman is added only when SAELSMAN_EMAIL is non-empty. ADMIN_EMAIL is
                // always added, so this mail goes out even for a customer with no salesman.
                if (_dtUser != null && _dtUser.Rows[0]["SAELSMAN_EMAIL"].ToString() != "")
                {
                    _EmailList.Add(new ToEmailData { EmailId = _dtUser.Rows[0]["SAELSMAN_EMAIL"].ToString(), DisplayName = _dtUser.Rows[0]["SALESMAN_NAME"].ToString() });
                }
                _EmailList.Add(new ToEmailData { EmailId = _dtUser.Rows[0]["ADMIN_EMAIL"].ToString(), DisplayName = "Rallerex Sales" });  
                
                StrMail = "<br/>Dear " + _dtUser.Rows[0]["SALESMAN_NAME"].ToString() + ",<br/><br/>The below stone(s) has been added in the"
                    + "\u00A0cart\u00A0list by the below customer.<br/><br/>" + StockPacked + "<br/><br/>";
                StrMail += "Company Name : " + _dtUser.Rows[0]["COMPANY_NAME"].ToString() + "<br/>";
                StrMail += "Name : " + _dtUser.Rows[0]["USER_NAME"].ToString();


                strmail = "<div style='font-family:Verdana, Geneva, Tahoma, sans-serif;width: 800px;font-size: 14px;'>" + StrMail + "<br/><br/><br/><br/>" + MailContext.EmailFooter() + "</div>";

                /************************* calling SendMail fn **************************/
                strmailResult = _ms.SendMail("Regarding stone(s) added in cart list by your customer on the Rallerex website.", strmail, _EmailList, "", false, "Excel Download");

                /************ email to Salesperson and Admin ENDS************/

            }
            else if (SelectionType.ToUpper() == "WATCH")
            {
                if (_dtUser != null && _dtUser.Rows.Count > 0)
                {
                    _EmailList.Add(new ToEmailData { EmailId = _dtUser.Rows[0]["USER_EMAIL"].ToString(), DisplayName = _dtUser.Rows[0]["USER_NAME"].ToString() });
                }

                string StrMail = "Dear " + Convert.ToString(_dtUser.Rows[0]["USER_NAME"]) + ",<br/><br/>"
                        + "Stone(s) having Packet No:" + Selection + " has been added to your Watch on the Rallerex website.<br/><br/> " +
                 "<br/><br/>"
                    + "[Note: Any stone(s) added in watch list will not be kept on hold for you and will be available for other customer's as well.]";
                string strmail = "<div style='font-family:Verdana, Geneva, Tahoma, sans-serif;width: 800px;font-size: 14px;'>" + StrMail + "<br/><br/><br/><br/>" + MailContext.EmailFooter() + "</div>";
                /************************* calling SendMail fn **************************/
                strmailResult = _ms.SendMail("Regarding stone(s) added in watch list by you on the Rallerex website", strmail, _EmailList, "", false, "Excel Download");
                #region Email To Salesperson & Admin

                // A fresh list replaces the customer's list, so the second mail does not reach the
                // customer.
                _EmailList = new List<ToEmailData>();
                if (_dtUser != null && _dtUser.Rows[0]["SAELSMAN_EMAIL"].ToString() != "")
                {
                    _EmailList.Add(new ToEmailData { EmailId = _dtUser.Rows[0]["SAELSMAN_EMAIL"].ToString(), DisplayName = _dtUser.Rows[0]["SALESMAN_NAME"].ToString() });
                }
                _EmailList.Add(new ToEmailData { EmailId = _dtUser.Rows[0]["ADMIN_EMAIL"].ToString(), DisplayName = "Rallerex Sales" });

                StrMail = "<br/>Dear " + _dtUser.Rows[0]["SALESMAN_NAME"].ToString() + ",<br/><br/>"
                        + "Stone with Packet No :" + Selection + " has been added in the watch list by the below customer.<br/><br/>";
                StrMail += "Company Name : " + _dtUser.Rows[0]["COMPANY_NAME"].ToString() + "<br/>";
                StrMail += "Name : " + _dtUser.Rows[0]["USER_NAME"].ToString();

                strmail = "<div style='font-family:Verdana, Geneva, Tahoma, sans-serif;width: 800px;font-size: 14px;'>" + StrMail + "<br/><br/><br/><br/>" + MailContext.EmailFooter() + "</div>";

                /************************* calling SendMail fn **************************/
                strmailResult = _ms.SendMail("Regarding stone(s) added in watch list by your customer on the Rallerex website", strmail, _EmailList, "", false, "Excel Download");
                #endregion
            }
            else
            {
                if (_dtUser != null && _dtUser.Rows.Count > 0)
                {
                    _EmailList.Add(new ToEmailData { EmailId = _dtUser.Rows[0]["USER_EMAIL"].ToString(), DisplayName = _dtUser.Rows[0]["USER_NAME"].ToString() });
                }

                // Other list types insert SelectionType verbatim. For example, a Hold selection
                // reads "has been added to your Hold from ...".
                string StrMail = "Dear " + Convert.ToString(_dtUser.Rows[0]["USER_NAME"]) + ",<br/><br/>"
                        + "Stone(s) having Packet No: " + Selection + " has been added to your " + SelectionType + "  from rallerex diamonds inventory.<br/> " +
                 "<br/>"
                    + "[Note: Any stone(s) in " + SelectionType + " will not be kept on hold for you and will be available for other customer's as well.]";
                string strmail = "<div style='font-family:Verdana, Geneva, Tahoma, sans-serif;width: 800px;font-size: 14px;'>" + StrMail + "<br/><br/><br/><br/>" + MailContext.EmailFooter() + "</div>";
                /************************* calling SendMail fn **************************/
                strmailResult = _ms.SendMail("Regarding stone(s) added by you in your Rallerex Diamonds " + SelectionType + " list.", strmail, _EmailList, "", false, "Excel Download");

                #region Email To Salesperson & Admin
                _EmailList = new List<ToEmailData>();
                if (_dtUser != null && _dtUser.Rows[0]["SAELSMAN_EMAIL"].ToString() != "")
                {
                    _EmailList.Add(new ToEmailData { EmailId = _dtUser.Rows[0]["SAELSMAN_EMAIL"].ToString(), DisplayName = _dtUser.Rows[0]["SALESMAN_NAME"].ToString() });
                }
                _EmailList.Add(new ToEmailData { EmailId = _dtUser.Rows[0]["ADMIN_EMAIL"].ToString(), DisplayName = "Rallerex Sales" });



                // This branch uses a generic salutation, while the cart and watch notices greet
                // the salesman by name.
                StrMail = "<br/>Dear Salesman,<br/><br/>"
                        + "Stone with Packet No :" + Selection + " added by " + Convert.ToString(_dtUser.Rows[0]["USER_NAME"]) + " in his " + SelectionType + " list.";
                strmail = "<div style='font-family:Verdana, Geneva, Tahoma, sans-serif;width: 800px;font-size: 14px;'>" + StrMail + "<br/><br/><br/><br/>" + MailContext.EmailFooter() + "</div>";

                /************************* calling SendMail fn **************************/
                strmailResult = _ms.SendMail("Regarding stone(s) added by " + Convert.ToString(_dtUser.Rows[0]["USER_NAME"]) + " in Rallerex Diamonds " + SelectionType + " list.", strmail, _EmailList, "", false, "Excel Download");

                #endregion 
            }
            // For every branch, the value returned is the result of the second send.
            return strmailResult;
        }
        #endregion

        #region package not available
        /// <summary>
        /// Tells the customer's salesman that the selected packets cannot be confirmed and asks
        /// them to contact the customer. The lookup and the send run on a new background thread.
        /// The method returns right after starting that thread and does not join it. Nothing is
        /// sent when the customer has no salesman email.
        /// </summary>
        public static string NotAvaliableStoneContent(string Userid, string Selection, string Website)
        {
            string MailStatus = string.Empty;
            // The MailSender is created on the request thread and captured by the thread's lambda,
            // which also writes MailStatus.
            MailSender MSender = new MailSender();
            var c = System.Web.HttpContext.Current; // the request's context, whose MapPath Mono needs in the thread
            new System.Threading.Thread(new System.Threading.ThreadStart(() =>
            {
                // HttpContext.Current is tracked per thread, so a new thread starts without it.
                // Assigning the captured request context lets code reached from this thread see
                // the current request.
                System.Web.HttpContext.Current = c;
                List<ToEmailData> _EmailList = new List<ToEmailData>();
                User_MasEntity _Entity = new User_MasEntity();
                string strSalesPerson = string.Empty;
                string strUserName = string.Empty;
                _EmailList = new List<ToEmailData>();
                DataTable dtUser = _Entity.GetUserAndSalesmanEmail(Userid);
                if (dtUser != null && dtUser.Rows.Count > 0 && dtUser.Rows[0]["SAELSMAN_EMAIL"].ToString() != "")
                {
                    strSalesPerson = dtUser.Rows[0]["SALESMAN_NAME"].ToString();
                    _EmailList.Add(new ToEmailData { EmailId = dtUser.Rows[0]["SAELSMAN_EMAIL"].ToString(), DisplayName = strSalesPerson });
                    strUserName = dtUser.Rows[0]["USER_NAME"].ToString();

                    string Mailcontent = "<br/>Dear " + dtUser.Rows[0]["SALESMAN_NAME"].ToString() + ",<br/><br/>Stone(s) with packet no "
                        + Selection + " selected by " + strUserName + " having  email id :" + dtUser.Rows[0]["USER_EMAIL"].ToString() + " & mobile no :" + dtUser.Rows[0]["USER_MOB"].ToString() + " is not available at this moment.<br/><br/>please get in touch with him/her at the earliest.";
                    string strmail = "<div style='font-family:Verdana, Geneva, Tahoma, sans-serif;width: 800px;font-size: 14px;'>" + Mailcontent + "<br/><br/><br/><br/>" + MailContext.EmailFooter() + "</div>";
                    // The mail is tagged NotConfirm with the customer id and the packet numbers.
                    // Convert.ToInt64 requires Userid to be numeric.
                    MailStatus = MSender.SendMail("Regarding stone(s) which is not available for confirmation from rallerex diamonds inventory", strmail, _EmailList, "", false, "Excel Download", Convert.ToInt64(Userid), "", "NotConfirm", Selection);
                }
            })){IsBackground=true}.Start();
            return MailStatus;
        }

        /// <summary>
        /// Sends the same notice as NotAvaliableStoneContent, but on the calling thread, and
        /// returns SendMail's result. The mail is tagged Salesman and NotAwalableStone. It returns
        /// an empty string when the customer has no salesman email.
        /// </summary>
        public static string NotAvaliableStoneContentForSalesman(string Userid, string Selection, string Website)
        {
            string MailStatus = string.Empty;
            MailSender MSender = new MailSender();

            List<ToEmailData> _EmailList = new List<ToEmailData>();
            User_MasEntity _Entity = new User_MasEntity();
            string strSalesPerson = string.Empty;
            string strUserName = string.Empty; 
            _EmailList = new List<ToEmailData>();
            DataTable dtUser = _Entity.GetUserAndSalesmanEmail(Userid);
            if (dtUser != null && dtUser.Rows.Count > 0 && dtUser.Rows[0]["SAELSMAN_EMAIL"].ToString() != "")
            {
                strSalesPerson = dtUser.Rows[0]["SALESMAN_NAME"].ToString();
                _EmailList.Add(new ToEmailData { EmailId = dtUser.Rows[0]["SAELSMAN_EMAIL"].ToString(), DisplayName = strSalesPerson });
                strUserName = dtUser.Rows[0]["USER_NAME"].ToString();

                string Mailcontent = "<br/>Dear " + dtUser.Rows[0]["SALESMAN_NAME"].ToString() + ",<br/><br/>Stone(s) with packet no "
                    + Selection + " selected by " + strUserName + " having  email id :" + dtUser.Rows[0]["USER_EMAIL"].ToString() + " & mobile no :" + dtUser.Rows[0]["USER_MOB"].ToString() + " is not available at this moment.<br/><br/>please get in touch with him/her at the earliest.";
                string strmail = "<div style='font-family:Verdana, Geneva, Tahoma, sans-serif;width: 800px;font-size: 14px;'>" + Mailcontent + "<br/><br/><br/><br/>" + MailContext.EmailFooter() + "</div>";
                MailStatus = MSender.SendMail("Regarding stone(s) which is not available for confirmation from rallerex diamonds inventory", strmail, _EmailList, "", false, "Excel Download", Convert.ToInt64(Userid), "Salesman", "NotAwalableStone", Selection);
            }
            return MailStatus;
        }

        #region To Send Mail to Botswana Servies.
        /// <summary>
        /// Sends a hold or release request for a stone to fixed partner mailboxes chosen by
        /// MailType (USA or HK). The mail goes through MailSender's SendMail_FOR_Botswana, with the
        /// user id and packet number. The method does nothing and returns an empty string unless
        /// the web connection string names one specific catalog. Type HOLD or UNHOLD selects the
        /// wording, and TypeInMail is inserted into both subject and body.
        /// </summary>
        public static string SendMailToBotswanaServices(string Userid, string ReportNo, string PacketNo, string SalesmanName, string CustomerName, string Comments, string MailType, string Type, string TypeInMail)
        {
            string MailResult = string.Empty;
            var DB_WebConnectionString=System.Configuration.ConfigurationManager.ConnectionStrings["WebConnectionString"].ConnectionString.ToString();
            // The whole connection string is upper-cased, and it must contain the exact fragment
            // including the trailing semicolon, with no spaces around the equals sign. A
            // connection string that ends with that catalog and has no final semicolon does not
            // match.
            if (DB_WebConnectionString.ToUpper().Contains("INITIAL CATALOG=RALLEREXDB;"))
            {
                MailSender _ms = new MailSender();
                List<ToEmailData> _EmailList = new List<ToEmailData>();
                
                string StrSubject = "";
                string StrMail = "";
                // Any Type other than HOLD or UNHOLD leaves the subject and body empty, and the
                // mail is still sent.
                if (Type == "HOLD")
                {
                    StrSubject = ReportNo + " " + TypeInMail + " Request";
                    StrMail = "Hi,<br/><br/><br/>" + ReportNo + ", " + TypeInMail + " request by " + SalesmanName + " for " + CustomerName + ", Comments:- " + Comments;
                }
                else if (Type == "UNHOLD")
                {
                    StrSubject = ReportNo + " " + TypeInMail + " Release Request";
                    StrMail = "Hi,<br/><br/><br/>" + ReportNo + ", " + TypeInMail + " Released request by " + SalesmanName + " for " + CustomerName;
                }
                

                // Any MailType other than USA or HK leaves the recipient list empty.
                if(MailType == "USA")
                {
                    _EmailList.Add(new ToEmailData { EmailId = "leo@uspartner.example", DisplayName = "Leo" });
                    _EmailList.Add(new ToEmailData { EmailId = "sam@uspartner.example", DisplayName = "Sam" });

                }
                else if (MailType == "HK")
                {
                    _EmailList.Add(new ToEmailData { EmailId = "vikram@hkpartner.example", DisplayName = "Vikram Joshi" });
                    _EmailList.Add(new ToEmailData { EmailId = "nikhil@hkpartner.example", DisplayName = "Nikhil Kapoor" });
                }

                string strmail = "<div style='font-family:Verdana, Geneva, Tahoma, sans-serif;width: 800px;font-size: 14px;'>" + StrMail + "<br/><br/><br/><br/>" + MailContext.EmailFooter() + "</div>";

                /************************* calling SendMail fn **************************/
                MailResult = _ms.SendMail_FOR_Botswana(Userid, StrSubject, strmail, _EmailList, "", false, PacketNo);
            }
            return MailResult;
        }
        #endregion


        /// <summary>
        /// Tells the customer directly that the selected packets are not available and points them
        /// to their sales representative. It needs a non-empty USER_EMAIL; otherwise it returns an
        /// empty string. The mail is tagged Customer and NotAwailableStone.
        /// </summary>
        public static string NotAvaliableStoneContentToCustomer(string Userid, string Selection, string Website)
        {
            string MailStatus = string.Empty;
            MailSender MSender = new MailSender();

            List<ToEmailData> _EmailList = new List<ToEmailData>();
            User_MasEntity _Entity = new User_MasEntity();
            string strSalesPerson = string.Empty;
            string strUserName = string.Empty;
            _EmailList = new List<ToEmailData>();
            DataTable dtUser = _Entity.GetUserAndSalesmanEmail(Userid);
            if (dtUser != null && dtUser.Rows.Count > 0 && dtUser.Rows[0]["USER_EMAIL"].ToString() != "")
            {
                strSalesPerson = dtUser.Rows[0]["SALESMAN_NAME"].ToString();
                // No display name is set, so the recipient is addressed by the email address
                // alone.
                _EmailList.Add(new ToEmailData { EmailId = dtUser.Rows[0]["USER_EMAIL"].ToString() });
                strUserName = dtUser.Rows[0]["USER_NAME"].ToString();

                string Mailcontent = "<br/>Dear " + strUserName + ",<br/><br/>Stone(s) with packet no " + Selection + " is not available at this moment, kindly get in touch with your sales representative.";
                string strmail = "<div style='font-family:Verdana, Geneva, Tahoma, sans-serif;width: 800px;font-size: 14px;'>" + Mailcontent + "<br/><br/><br/><br/>" + MailContext.EmailFooter() + "</div>";
                MailStatus = MSender.SendMail("Regarding stone(s) which is not available for confirmation from rallerex diamonds inventory", strmail, _EmailList, "", false, "Excel Download", Convert.ToInt64(Userid), "Customer", "NotAwailableStone", Selection);
            }
            return MailStatus;
        }
        #endregion

        /// <summary>
        /// Mails the stored login details to an active account (STATUS=1) found by its email
        /// address. The address goes through SqlText before being placed in the quoted filter.
        /// Returns FAIL when no active account matches or when any step throws, and otherwise the
        /// SendMail result.
        /// </summary>
        public static string ForgetPasswordMail(string EMAIL_ID)
        {
            string MailResult=string.Empty;
            List<ToEmailData> _EmailList = new List<ToEmailData>();
            User_MasEntity _Entity = new User_MasEntity();
            MailSender MSender = new MailSender();
            try
            {
                _EmailList = new List<ToEmailData>();
                DataTable dtUser = _Entity.GetUserDetails("DISPLAY_NAME,EMAIL_ID,PASSWORD,USER_NAME"," AND EMAIL_ID='"+SqlText(EMAIL_ID)+"' AND STATUS=1");
                if (dtUser != null && dtUser.Rows.Count > 0)
                {
                    // The mail goes to the EMAIL_ID stored on the matched row, with that row's
                    // display name.
                    _EmailList.Add(new ToEmailData { EmailId = dtUser.Rows[0]["EMAIL_ID"].ToString(),DisplayName=dtUser.Rows[0]["DISPLAY_NAME"].ToString() });

                    string Mailcontent = "<br/>Dear " + dtUser.Rows[0]["DISPLAY_NAME"].ToString() + ",<br/><br/>Your login detail for Rallerex Website are as below.<br/><br/>User Name: " 
                        + dtUser.Rows[0]["USER_NAME"].ToString() + "<br/>Password: " + dtUser.Rows[0]["PASSWORD"].ToString()+"<br/><br/>Click <a href='http://gemtrade.example'>here</a> to login on our website.";
                    string strmail = "<div style='font-family:Verdana, Geneva, Tahoma, sans-serif;width: 800px;font-size: 14px;'>" + Mailcontent + "<br/><br/><br/><br/>" + MailContext.EmailFooter() + "</div>";

                    /************************* calling SendMail fn **************************/
                    MailResult = MSender.SendMail("Regarding login credentials request for Rallerex Diamonds Web Portal.", strmail, _EmailList, "", false, "Excel Download");
                }
                else
                {                    
                    return "FAIL";
                }
            }
            catch
            {
                return "FAIL";
            }            
            return MailResult;
        }

        /// <summary>
        /// Tells a customer's salesman what the customer searched for. Search is inserted as a
        /// phrase after the word has, so "searched round stones" reads "has searched round stones
        /// in ...". Rows[0] is read once dtUser is non-null, so Userid must have a lookup row.
        /// Nothing is sent when the salesman email is empty, and no result is returned.
        /// </summary>
        public static void SendMailOfSearchToSalesperson(string Userid,string Search)
        {
            MailSender MSender = new MailSender();

            List<ToEmailData> _EmailList = new List<ToEmailData>();
            User_MasEntity _Entity = new User_MasEntity();
            string strSalesPerson = string.Empty;
            string strUserName = string.Empty; 
            _EmailList = new List<ToEmailData>();
            DataTable dtUser = _Entity.GetUserAndSalesmanEmail(Userid);
            if (dtUser != null && dtUser.Rows[0]["SAELSMAN_EMAIL"].ToString() != "")
            {
                strSalesPerson = dtUser.Rows[0]["SALESMAN_NAME"].ToString();
                _EmailList.Add(new ToEmailData { EmailId = dtUser.Rows[0]["SAELSMAN_EMAIL"].ToString(),DisplayName= strSalesPerson });
                strUserName = dtUser.Rows[0]["USER_NAME"].ToString();
                // The StringBuilder is later concatenated into the wrapper string, which calls its
                // ToString.
                System.Text.StringBuilder Mailcontent = new StringBuilder();
                Mailcontent.Append("<br/>Dear " + strSalesPerson + ",<br/><br/>Your customer " + strUserName + "," 
                    + dtUser.Rows[0]["COMPANY_NAME"].ToString() + " has " + Search + " in Rallerex Diamonds Website.<br/>");
                string strmail = "<div style='font-family:Verdana, Geneva, Tahoma, sans-serif;width: 800px;font-size: 14px;'>" + Mailcontent + "<br/><br/><br/><br/>" + MailContext.EmailFooter() + "</div>";
                /************************* calling SendMail fn **************************/
                MSender.SendMail_FOR_SearchCriteria("Regarding stone(s) stock search by your customer at Rallerex Diamonds website.", strmail, _EmailList, "", false, "Excel Download");
            }
        }

        #region New signup mail
        /// <summary>
        /// Batch report of accounts not yet announced. Every USER_MAS row whose id is absent from
        /// REG_EMAIL is listed, with its salesman's name, in one HTML table mailed to two fixed
        /// recipients. After the send, all such ids are inserted into REG_EMAIL, which keeps them
        /// out of the next run. Returns FAIL when there are no new accounts or on any exception,
        /// and otherwise the send result.
        /// </summary>
        public static string SendMailOfNewSignup()
        {
            string MailStatus = string.Empty;
            MailSender MSender = new MailSender();
            
            try
            {
                PribevioSqlDB _db=new PribevioSqlDB();
                // The LEFT JOIN keeps accounts that have no salesman; their SALESMAN cell is
                // empty.
                string SelectionType = "SELECT UM1.USER_ID,UM1.DISPLAY_NAME,UM1.COMPANY_NAME,UM1.COUNTRY,UM1.MOBILE_NO,UM1.EMAIL_ID,UM2.DISPLAY_NAME SALESMAN FROM USER_MAS UM1  LEFT JOIN USER_MAS UM2 ON UM1.SALESMAN_CODE=UM2.USER_ID WHERE UM1.USER_ID NOT IN (SELECT USER_ID FROM REG_EMAIL)";

                DataTable DtLog = _db.GetData(SelectionType);
                if (DtLog != null && DtLog.Rows.Count > 0)
                {
                    List<ToEmailData> _EmailList = new List<ToEmailData>();
                    _EmailList.Add(new ToEmailData { EmailId = "webteam@webstudio.example", DisplayName = "WebTeam" });
                    _EmailList.Add(new ToEmailData { EmailId = "arun@gemtrade.example", DisplayName = "Arun Desai" });

                    // The headline count uses distinct USER_IDs, so it gives the number of
                    // accounts even if the join returns several rows for one account. The table
                    // below still shows every row.
                    DataTable _dtHead = DtLog.DefaultView.ToTable(true, "USER_ID");                    
                    System.Text.StringBuilder Mailcontent = new StringBuilder();
                    Mailcontent.Append("Dear Sir,<br/><br/>Find list of new registration at rallerex website.<br/>");
                    if (_dtHead != null && _dtHead.Rows.Count > 0)
                    {
                        Mailcontent.Append("<br/>Total of new sign up :" + _dtHead.Rows.Count + " <br/>");
                    }

                    Mailcontent.Append("<div style='overflow : auto; width:800px; height:auto; float:left'><br/>");
                    Mailcontent.Append("<table frame='border' rules='all' style='border:solid 1px #777;width: 100%;text-align: center;white-space:nowrap;'>");
                    Mailcontent.Append("<tr>");
                    Mailcontent.Append("<th>NAME</th>");
                    Mailcontent.Append("<th>COMPANY NAME</th>");
                    Mailcontent.Append("<th>COUNTRY</th>");
                    Mailcontent.Append("<th>MOBILE NO</th>");
                    Mailcontent.Append("<th>EMAIL ID</th>");
                    Mailcontent.Append("<th>SALESMAN</th>");
                    Mailcontent.Append("</tr>");
                    for (int i = 0; i <= DtLog.Rows.Count - 1; i++)
                    {
                        #region Show details Section
                        Mailcontent.Append("<tr>");
                        Mailcontent.Append("<td>" + DtLog.Rows[i]["DISPLAY_NAME"].ToString() + "</td>");
                        Mailcontent.Append("<td>" + DtLog.Rows[i]["COMPANY_NAME"].ToString() + "</td>");
                        Mailcontent.Append("<td>" + DtLog.Rows[i]["COUNTRY"].ToString() + "</td>");
                        Mailcontent.Append("<td>" + DtLog.Rows[i]["MOBILE_NO"].ToString() + "</td>");
                        Mailcontent.Append("<td>" + DtLog.Rows[i]["EMAIL_ID"].ToString() + "</td>");
                        Mailcontent.Append("<td style='text-align:left;'>" + DtLog.Rows[i]["SALESMAN"].ToString() + "</td>");                        
                        Mailcontent.Append("</tr>");
                        #endregion
                    }
                    Mailcontent.Append("</table></div>");

                    /************************* calling SendMail fn **************************/

                    string strmail = "<div style='font-family:Verdana, Geneva, Tahoma, sans-serif;width: 800px;font-size: 14px;'>" + Mailcontent + "<br/><br/><br/><br/>" + MailContext.EmailFooter() + "</div>";
                    MailStatus = MSender.SendMailForDailyMailReport("Regarding new registration on Rallerex Website.", strmail, _EmailList, "", false, "Excel Download");
                
                    // Runs only after the send call returns. It inserts every id that is still
                    // missing from REG_EMAIL at that moment. If an exception is thrown before this
                    // line, no ids are recorded, and the same accounts are reported again next
                    // time.
                    _db.ExecuteQuary("INSERT INTO REG_EMAIL SELECT USER_ID FROM USER_MAS WHERE USER_ID NOT IN (SELECT USER_ID FROM REG_EMAIL)");
                }
                else
                {
                    MailStatus = "FAIL";
                }
            }
            catch
            {
                MailStatus = "FAIL";
            }
            return MailStatus;

        }
        #endregion

        #region user log mail
        /// <summary>
        /// Daily per-salesman activity report. For each active salesman, it reads the unmailed log
        /// entries of that salesman's customers and mails them as a table to the salesman and a
        /// fixed team address. This method reads IS_MAIL=0 but never sets it.
        /// SendUserLogMailToAdmin is the method here that marks entries as mailed, so this one must
        /// run first to see the same entries. MailStatus ends as the last send's result, stays
        /// empty if nothing was sent, or is FAIL after an exception.
        /// </summary>
        public static string SendUserLogMail()
        {
            string MailStatus = string.Empty;
            PribevioSqlDB _db = new PribevioSqlDB();
            MailSender MSender = new MailSender();

            try
            {
                string SelectionType = "SELECT USER_ID AS SALESPERSONID,USER_NAME,DISPLAY_NAME AS SALES_PERSON_NAME,EMAIL_ID FROM USER_MAS WHERE USER_TYPE='SALESMAN' AND STATUS=1";
                // Only active salesmen are read. Each one is handled independently, with one log
                // query and at most one mail.
                DataTable Dtsalesman = _db.GetData(SelectionType);
                if (Dtsalesman != null && Dtsalesman.Rows.Count > 0)
                {
                    for (int i = 0; i <= Dtsalesman.Rows.Count - 1; i++)
                    {
                        // One fixed user id is left out, and entries are limited to customers
                        // whose SALESMAN_CODE is this salesman's id. CONVERT style 100 renders the
                        // date with a month name and 12-hour time. Rows are ordered by display
                        // name within the salesman, so the grouping below relies on each
                        // customer's rows arriving together.
                        string SelectionLog = "SELECT UM.USER_ID,UM.COMPANY_NAME AS [Company Name],UM.DISPLAY_NAME AS [Contact Person],CONVERT(varchar(30),TRANS_DATE,100) [Date],ACTION_TYPE [Action],LOG_DETAIL [Description] FROM USER_LOG_INFO UI LEFT JOIN USER_MAS UM ON UM.USER_ID=UI.USER_ID WHERE UI.IS_MAIL=0 AND UI.USER_ID<>15 AND UM.SALESMAN_CODE=" + Dtsalesman.Rows[i]["SALESPERSONID"].ToString()
                            + " ORDER BY UM.SALESMAN_CODE,UM.DISPLAY_NAME";
                        DataTable DtLog = _db.GetData(SelectionLog);
                        if (DtLog != null && DtLog.Rows.Count > 0)
                        {
                            List<ToEmailData> _EmailList = new List<ToEmailData>();
                            _EmailList.Add(new ToEmailData { EmailId = Dtsalesman.Rows[i]["EMAIL_ID"].ToString(), DisplayName = Dtsalesman.Rows[i]["SALES_PERSON_NAME"].ToString() });
                            _EmailList.Add(new ToEmailData { EmailId = "webteam@webstudio.example", DisplayName = "Web Team" });

                            System.Text.StringBuilder Mailcontent = new StringBuilder();
                            Mailcontent.Append("<br/>Dear " + Dtsalesman.Rows[i]["SALES_PERSON_NAME"].ToString() + ",<br/><br/>Log of all your customer activity at rallerex website.<br/>");
                            Mailcontent.Append("<div style='overflow:auto;max-width:800px;height:auto;float:left'><br/>");
                            Mailcontent.Append("<table frame='border' align='left' rules='all' style='border:solid 1px #777;text-align:left;font-family:Verdana, Geneva, Tahoma, sans-serif;font-size:12px;'>");
                            Mailcontent.Append("<tr>");
                            Mailcontent.Append("<th style='padding:3px !important'>DATE</th>");
                            Mailcontent.Append("<th style='padding:3px !important'>ACTIVITY</th>");
                            Mailcontent.Append("<th style='padding:3px !important'>LOG DETAIL</th>");
                            Mailcontent.Append("</tr>");
                            string _USER_ID = "";
                            for (int j = 0; j <= DtLog.Rows.Count - 1; j++)
                            {
                                // A header row with company and contact name is emitted each time
                                // a new USER_ID starts. The entries follow, each with its date,
                                // action and description.
                                if (_USER_ID != DtLog.Rows[j]["USER_ID"].ToString())
                                {
                                    _USER_ID = DtLog.Rows[j]["USER_ID"].ToString();
                                    Mailcontent.Append("<tr style='background-color:lavender;font-weight:bold;text-align:left'>");
                                    Mailcontent.Append("<td colspan='2' style='pading-left:5px'>" + DtLog.Rows[j]["Company Name"].ToString() + "</td>");
                                    Mailcontent.Append("<td style='pading-left:5px'>" + DtLog.Rows[j]["Contact Person"].ToString() + "</td>");
                                    Mailcontent.Append("</tr>");
                                }
                                Mailcontent.Append("<tr>");
                                Mailcontent.Append("<td style='text-align:left;padding:3px !important'>" + DtLog.Rows[j]["Date"].ToString() + "</td>");
                                Mailcontent.Append("<td style='text-align:left;padding:3px !important'>" + DtLog.Rows[j]["Action"].ToString() + "</td>");
                                Mailcontent.Append("<td style='text-align:left;padding:3px !important'>" + DtLog.Rows[j]["Description"].ToString() + "</td>");
                                Mailcontent.Append("</tr>");
                            }
                            Mailcontent.Append("</table></div>");

                            string strmail = "<div style='font-family:Verdana, Geneva, Tahoma, sans-serif;max-width: 800px;font-size: 13px;'>" + Mailcontent + "<br/><br/><br/><br/>" + MailContext.EmailFooter() + "</div>";
                            /************************* calling SendMail fn **************************/
                            MailStatus = MSender.SendMailForDailyMailReport("Regarding user activity log on Rallerex Website.", strmail, _EmailList, "", false, "Excel Download");
                        }
                    }
                }
            }
            catch
            {
                MailStatus = "FAIL";
            }
            return MailStatus;
        }

        /// <summary>
        /// Daily summary of customer activity for fixed internal recipients. One UNION query
        /// collects unmailed USER_LOG_INFO entries for customers, leaving out two fixed user ids,
        /// and tags each entry with the LOG_TYPE of its USER_LOG session. The mail has a table of
        /// distinct users per channel, followed by one MobileWebsite section for each of WEBSITE,
        /// MOBILE, ANDROID and IPHONE. At the end every entry still at IS_MAIL=0 is marked as
        /// mailed. Any exception is swallowed and skips that update.
        /// </summary>
        public static void SendUserLogMailToAdmin()
        {
            PribevioSqlDB _db = new PribevioSqlDB();
            MailSender MSender = new MailSender();

            try
            {
                // The four parts differ by action. Short SearchRequest details (12 characters or
                // fewer), and longer SearchRequest or 'Search Stock ' details (with its trailing
                // space), are grouped as they are. Login, ExcelExport and SearchResult rows get
                // their occurrence count appended. For example, three Login entries with detail
                // Web become one row Web-3, dated at the latest of the three. UNION also removes
                // rows that are exact duplicates across the parts.
                string SelectionType = @"SELECT UM.USER_ID,UM.DISPLAY_NAME,CONVERT(VARCHAR(30),MAX(TRANS_DATE),100) TRANS_DATE,ACTION_TYPE,LOG_DETAIL,UM.COMPANY_NAME,
(SELECT DISPLAY_NAME FROM USER_MAS U WHERE U.USER_ID=UM.SALESMAN_CODE) SALESMAN_NAME,US.LOG_TYPE 

FROM USER_LOG_INFO UI INNER JOIN USER_LOG US ON US.SRNO=UI.TOKEN_NO LEFT JOIN USER_MAS UM ON UM.USER_ID=UI.USER_ID 
WHERE UI.IS_MAIL=0 AND UM.USER_TYPE='CUSTOMER' 
AND UM.USER_ID NOT IN (15,3) AND ACTION_TYPE IN ('SearchRequest') and  LEN(LOG_DETAIL)<=12 
GROUP BY ACTION_TYPE,UM.USER_ID,UM.DISPLAY_NAME,LOG_DETAIL,UM.COMPANY_NAME,UM.SALESMAN_CODE,US.LOG_TYPE  

UNION  
SELECT UM.USER_ID,UM.DISPLAY_NAME,CONVERT(VARCHAR(30),MAX(TRANS_DATE),100) TRANS_DATE,ACTION_TYPE,LOG_DETAIL,UM.COMPANY_NAME, 
(SELECT DISPLAY_NAME FROM USER_MAS U WHERE U.USER_ID=UM.SALESMAN_CODE) SALESMAN_NAME,US.LOG_TYPE 

FROM USER_LOG_INFO UI INNER JOIN USER_LOG US ON US.SRNO=UI.TOKEN_NO LEFT JOIN USER_MAS UM ON UM.USER_ID=UI.USER_ID 
WHERE UI.IS_MAIL=0 AND UM.USER_TYPE='CUSTOMER' 
AND UM.USER_ID NOT IN (15,3) AND ACTION_TYPE IN ('SearchRequest','Search Stock ') and  LEN(LOG_DETAIL) > 12
GROUP BY ACTION_TYPE,UM.USER_ID,UM.DISPLAY_NAME,LOG_DETAIL,UM.COMPANY_NAME,UM.SALESMAN_CODE,US.LOG_TYPE  

UNION  
SELECT UM.USER_ID,UM.DISPLAY_NAME,CONVERT(VARCHAR(30),max(TRANS_DATE),100) TRANS_DATE,ACTION_TYPE,LOG_DETAIL + '-'+ CAST(COUNT(UI.SEQ_NO) AS VARCHAR(10)),UM.COMPANY_NAME,
(SELECT DISPLAY_NAME FROM USER_MAS U WHERE U.USER_ID=UM.SALESMAN_CODE) SALESMAN_NAME,US.LOG_TYPE 

FROM USER_LOG_INFO UI INNER JOIN USER_LOG US ON US.SRNO=UI.TOKEN_NO LEFT JOIN 
USER_MAS UM ON UM.USER_ID=UI.USER_ID 
WHERE UI.IS_MAIL=0 AND UM.USER_TYPE='CUSTOMER' 
AND UM.USER_ID NOT IN (15,3) AND 
ACTION_TYPE IN ('Login','ExcelExport') 
GROUP BY ACTION_TYPE,UM.USER_ID,UM.DISPLAY_NAME,LOG_DETAIL,UM.COMPANY_NAME,UM.SALESMAN_CODE,US.LOG_TYPE  

UNION  
SELECT UM.USER_ID,UM.DISPLAY_NAME,CONVERT(VARCHAR(30),max(TRANS_DATE),100) TRANS_DATE,ACTION_TYPE,LOG_DETAIL + '-' + CAST(COUNT(UI.SEQ_NO) AS VARCHAR(10)),UM.COMPANY_NAME,
(SELECT DISPLAY_NAME FROM USER_MAS U WHERE U.USER_ID=UM.SALESMAN_CODE) SALESMAN_NAME ,US.LOG_TYPE
FROM USER_LOG_INFO UI INNER JOIN USER_LOG US ON US.SRNO=UI.TOKEN_NO LEFT JOIN 
USER_MAS UM ON UM.USER_ID=UI.USER_ID 
WHERE UI.IS_MAIL=0 AND UM.USER_TYPE='CUSTOMER' 
AND UM.USER_ID NOT IN (15,3) AND 
ACTION_TYPE IN ('SearchResult') 
GROUP BY ACTION_TYPE,UM.USER_ID,UM.DISPLAY_NAME,LOG_DETAIL,UM.COMPANY_NAME,UM.SALESMAN_CODE,US.LOG_TYPE  

ORDER BY SALESMAN_NAME,DISPLAY_NAME";
                DataTable DtLog = _db.GetData(SelectionType);
                if (DtLog != null && DtLog.Rows.Count > 0)
                {
                    // Distinct USER_IDs over all rows give the total. A customer active on two
                    // channels counts once in the total and once in each of the two channel
                    // counts.
                    DataTable _dt = DtLog.DefaultView.ToTable(true, "USER_ID");

                    string str_mob = "";
                    string str_web = "";
                    string str_and = "";
                    string str_iph = "";

                    // DefaultView.RowFilter is shared state on the table. Each assignment replaces
                    // the previous filter, and ToTable reads whichever filter is current, so every
                    // filter must be set immediately before its own ToTable call.
                    DtLog.DefaultView.RowFilter = "LOG_TYPE='MOBILE'";
                    str_mob = Convert.ToString(DtLog.DefaultView.ToTable(true, "USER_ID").Rows.Count);
                    DtLog.DefaultView.RowFilter = "LOG_TYPE='WEBSITE'";
                    str_web = Convert.ToString(DtLog.DefaultView.ToTable(true, "USER_ID").Rows.Count);
                    DtLog.DefaultView.RowFilter = "LOG_TYPE='ANDROID'";
                    str_and = Convert.ToString(DtLog.DefaultView.ToTable(true, "USER_ID").Rows.Count);
                    DtLog.DefaultView.RowFilter = "LOG_TYPE='IPHONE'";
                    str_iph = Convert.ToString(DtLog.DefaultView.ToTable(true, "USER_ID").Rows.Count);




                    System.Text.StringBuilder Mailtotal = new StringBuilder();
                    Mailtotal.Append("<div>");
                    Mailtotal.Append("<table  border='1' cellpadding='0' cellspacing='0'  id='bodyTable'>");
                    Mailtotal.Append("<tr><td  colspan='2' style='text-align:center' > Summary Report </td></tr>");
                    Mailtotal.Append("<tr><td style='padding-left: 5px;            padding-right: 50px; ' > Total Count </td> <td style='padding-left: 5px;            padding-right: 5px; ' > " + _dt.Rows.Count + " </td> </tr>");
                    Mailtotal.Append("<tr><td style='padding-left: 5px;            padding-right: 50px; ' > Website </td> <td style='padding-left: 5px;            padding-right: 5px; ' > " + str_web + " </td> </tr>");
                    Mailtotal.Append("<tr><td style='padding-left: 5px;            padding-right: 50px; ' > Mobile Website </td> <td style='padding-left: 5px;            padding-right: 5px; ' > " + str_mob + "</td> </tr>");
                    Mailtotal.Append("<tr><td style='padding-left:5px; padding-right:50px;' > Android </td><td style='padding - left: 5px; padding - right: 5px; ' > " + str_and + "</td> </tr>");
                    Mailtotal.Append("<tr><td style='padding-left: 5px;padding-right: 50px;' > iPhone </td><td style='padding-left: 5px;padding-right: 5px;' > " + str_iph + "</td> </tr>");
                    Mailtotal.Append("</table></div>");
                    Mailtotal.Append("<br/><br/>");

                    string str_web1 = "";
                    string str_mob1 = "";
                    string str_iph1 = "";
                    string str_and1 = "";
                    string StrMail = "";
                    List<ToEmailData> _EmailList = new List<ToEmailData>();
                    // Fixed recipient list for the admin summary; no database lookup decides who
                    // receives it.
                    _EmailList.Add(new ToEmailData { EmailId = "arun@gemtrade.example", DisplayName = "Arun Desai" });
                    _EmailList.Add(new ToEmailData { EmailId = "webteam@webstudio.example", DisplayName = "Web Team" });
                    _EmailList.Add(new ToEmailData { EmailId = "ravi@gemtrade.example", DisplayName = "Ravi Kumar" });
                    _EmailList.Add(new ToEmailData { EmailId = "Sureshiyer@gemtrade.example", DisplayName = "Suresh Iyer" });

                    #region Mobile Section
                    // The same filter sequence is repeated to feed MobileWebsite one channel at a
                    // time. The resulting sections are placed website first when the body is
                    // assembled, regardless of this call order.
                    DtLog.DefaultView.RowFilter = "LOG_TYPE='MOBILE'";

                    str_mob1 = MobileWebsite(DtLog.DefaultView.ToTable(), "MOBILE");
                    #endregion
                    DtLog.DefaultView.RowFilter = "LOG_TYPE='WEBSITE'";

                    str_web1 = MobileWebsite(DtLog.DefaultView.ToTable(), "WEBSITE");
                    #region Android Section

                    DtLog.DefaultView.RowFilter = "LOG_TYPE='ANDROID'";

                    str_and1 = MobileWebsite(DtLog.DefaultView.ToTable(), "ANDROID");
                    #endregion
                    #region Ipone section
                    DtLog.DefaultView.RowFilter = "LOG_TYPE='IPHONE'";

                    str_iph1 = MobileWebsite(DtLog.DefaultView.ToTable(), "IPHONE");
                    #endregion
                    StrMail = "<br/>Dear Sir,<br/><br/>Log of all your customer activity at rallerex website.<br/>";
                    // A channel with no rows comes back as an empty string, leaving only spacing
                    // between the other sections.
                    StrMail += str_web1 + "<br/><br/>" + str_mob1 + "<br/><br/>" + str_and1 + "<br/><br/>" + str_iph1;

                    string strmail = "<div style='font-family:Verdana, Geneva, Tahoma, sans-serif;max-width: 800px;font-size: 13px;'>" + Mailtotal + "<br/><br/>" + StrMail + "<br/><br/><br/><br/>" + MailContext.EmailFooter() + "</div>";
                    /************************* calling SendMail fn **************************/
                    MSender.SendMailForDailyMailReport("Regarding user activity log on Rallerex App.", strmail, _EmailList, "", false, "Excel Download");
                }
                // Marks every entry still unmailed, including entries from the excluded user ids
                // and from non-customers. After this, no later report in this class sees those
                // entries.
                _db.ExecuteQuary("UPDATE USER_LOG_INFO SET IS_MAIL=1 WHERE IS_MAIL=0");
            }
            catch
            {
            }
        }
        #endregion
        #region new making for web and mobile
        /// <summary>
        /// Renders one channel's rows as an HTML section. A title is chosen by log_types, followed
        /// by a table that gets a salesman header row whenever SALESMAN_NAME changes and a customer
        /// header row whenever USER_ID changes. Each row then shows date, action and detail. The
        /// headers depend on the rows arriving sorted by salesman and then by customer, which the
        /// caller's ORDER BY provides. A null or empty table returns an empty string.
        /// </summary>
        public static string MobileWebsite(DataTable DtLog,string log_types)
        {
            string mails="";
            
            if (DtLog != null && DtLog.Rows.Count > 0)
            {
                System.Text.StringBuilder Mailcontent = new StringBuilder();
                Mailcontent.Append("<div style='overflow:auto; max-width:800px; height:auto; '><br/>");
                
                // MOBILE is matched in its exact case, while ANDROID and IPHONE are compared after
                // upper-casing. Every other value, such as WEBSITE, gets the website title.
                if (log_types == "MOBILE")
                {
                    Mailcontent.Append("<div style='text-align:center;font-size: 19px;color: #244970;font-weight: bold;'>Mobile Search</div>");
                }
                else if (log_types.ToUpper() == "ANDROID")
                {
                    Mailcontent.Append("<div style='text-align:center;font-size: 19px;color: #244970;font-weight: bold;'>Android App Search</div>");
                }
                else if (log_types.ToUpper() == "IPHONE")
                {
                    Mailcontent.Append("<div style='text-align:center;font-size: 19px;color: #244970;font-weight: bold;'>Iphone App Search</div>");
                }
                else
                {
                    Mailcontent.Append("<div style='text-align:center;font-size: 19px;color: #244970;font-weight: bold;'>Website Search</div>");
                }
                
                
                Mailcontent.Append("<table frame='border' align='left' rules='all' style='border:solid 1px #777;max-width: 800px !important;width: 100%;text-align: center;'>");
                Mailcontent.Append("<tr>");
                Mailcontent.Append("<th style='5%'>DATE</th>");
                Mailcontent.Append("<th style='5%'>ACTIVITY</th>");
                Mailcontent.Append("<th style='90%'>LOG DETAIL</th>");
                Mailcontent.Append("</tr>");
                string _SALESMAN_NAME = "";
                string _USER_ID = "";
                for (int i = 0; i <= DtLog.Rows.Count - 1; i++)
                {
                    #region Logic to render heading;
                    if (_SALESMAN_NAME != DtLog.Rows[i]["SALESMAN_NAME"].ToString())
                    {
                        _SALESMAN_NAME = DtLog.Rows[i]["SALESMAN_NAME"].ToString();

                        Mailcontent.Append("<tr style='background-color:bisque;font-weight:bold;text-align:left'>");
                        Mailcontent.Append("<td colspan='3' style='pading-left:5px'>" + _SALESMAN_NAME + "</td>");
                        Mailcontent.Append("</tr>");
                    }
                        // The customer header shows the company name across two columns and the
                        // contact name in the third, once for each run of rows with the same
                        // USER_ID.
                        if (_USER_ID != DtLog.Rows[i]["USER_ID"].ToString())
                        {
                            _USER_ID = DtLog.Rows[i]["USER_ID"].ToString();
                            Mailcontent.Append("<tr style='background-color:lavender;font-weight:bold;text-align:left'>");
                            Mailcontent.Append("<td colspan='2' style='pading-left:5px'>" + DtLog.Rows[i]["COMPANY_NAME"].ToString() + "</td>");
                            Mailcontent.Append("<td style='pading-left:5px'>" + DtLog.Rows[i]["DISPLAY_NAME"].ToString() + "</td>");
                            Mailcontent.Append("</tr>");
                        }
                        #endregion
                        Mailcontent.Append("<tr>");
                        Mailcontent.Append("<td style='text-align:left;white-space:nowrap;'>" + DtLog.Rows[i]["TRANS_DATE"].ToString() + "</td>");
                        Mailcontent.Append("<td style='text-align:left;white-space:nowrap;'>" + DtLog.Rows[i]["ACTION_TYPE"].ToString() + "</td>");
                        // pre-wrap keeps line breaks and spacing inside the detail text, while the
                        // date and action columns never wrap.
                        Mailcontent.Append("<td style='text-align:left;  white-space: pre-wrap;'>" + DtLog.Rows[i]["LOG_DETAIL"].ToString() + "</td>");
                        Mailcontent.Append("</tr>");
                }
                Mailcontent.Append("</table></div>");
                mails = Convert.ToString(Mailcontent);
            }
            return mails;
        }
        #endregion
        #region Customer login reminder mail
        /// <summary>
        /// Reminder batch for customers listed in LOGIN_EMAIL with FLAG=0. Each one gets a mail
        /// with their stored login details and a footer built for one fixed salesman id, sent
        /// through SendMailCustom. After the loop, all FLAG=0 rows are set to 1 through a GetData
        /// call that carries the UPDATE. Exceptions are rethrown, so a failure in the middle of the
        /// loop leaves every flag at 0, and the next run mails the already-reminded rows again.
        /// </summary>
        public static void SendCustomerLoginMail()
        {
            try
            {
                PribevioSqlDB _db = new PribevioSqlDB();
                string SelectionType = "SELECT * FROM LOGIN_EMAIL WHERE FLAG=0";

                // SELECT * is read by column name below, so LOGIN_EMAIL must provide EMAIL,
                // DISPLAY_NAME, USER_NAME and PASSWORD.
                DataTable DtLog = _db.GetData(SelectionType);
                if (DtLog != null && DtLog.Rows.Count > 0)
                {
                    for(int i=0; i<= DtLog.Rows.Count-1; i++)
                    {
                        List<ToEmailData> _EmailList = new List<ToEmailData>();
                        _EmailList.Add(new ToEmailData { EmailId = DtLog.Rows[i]["EMAIL"].ToString(), DisplayName = DtLog.Rows[i]["DISPLAY_NAME"].ToString() });
                        MailSender MSender = new MailSender();

                        System.Text.StringBuilder Mailcontent = new StringBuilder();
                        Mailcontent.Append("<br/>Privileged Customer,<br/><br/>It's been a while that you have visited our website.<br/><br/>The information on our website www.gemtrade.example is with complete detailing.<br/><br/>The video & Images are clear and the inclusion patterns are accurate.<br/>Also there are other privileges available.<br/><br/>If you have forgotten your the login id password please check below :<br/>User Name :" + DtLog.Rows[i]["USER_NAME"].ToString() + "<br/>Password :" + DtLog.Rows[i]["PASSWORD"].ToString()+ "<br/><br/>Please save it on the website so your computer remembers it.<br/><br/>Hope for great business in the future.");

                        // SalesmanEmailFooter returns an empty string if that fixed id is not a
                        // displayable salesman, and the mail then goes out without a footer.
                        string strmail = "<div style='font-family:Verdana, Geneva, Tahoma, sans-serif;max-width:: 800px;font-size: 13px;'>" + Mailcontent + "<br/><br/>" + MailContext.SalesmanEmailFooter("10559") + "</div>";
                        MSender.SendMailCustom("Its been a while you have visited Rallerex !", strmail, _EmailList,"", false, "Excel Download");
                    }
                    _db.GetData("UPDATE LOGIN_EMAIL SET FLAG=1 WHERE FLAG=0");

                }
            }
            catch (Exception)
            {

                throw;
            }
        }
        #endregion
        #region Customer search log mail
        /// <summary>
        /// Search activity report. GetData receives the name SendCustomerSearchLogMail as its
        /// command and returns the log rows. For each row, up to five stones from STOCK_SEARCH for
        /// that log's SEQ_NO are shown in a small table under a line with the date and the search
        /// detail. A company header is emitted whenever USER_ID changes. After the send,
        /// STOCK_SEARCH rows are flagged as mailed, and USER_LOG_INFO rows without MAIL_DATE get
        /// the database's current date. Returns FAIL on any exception, an empty string when there
        /// were no rows, or the send result.
        /// </summary>
        public static string SendCustomerSearchLogMail()
        {
            string MailStatus = string.Empty;
            PribevioSqlDB _db = new PribevioSqlDB();
            MailSender MSender = new MailSender();
            try
            {
                DataTable DtLog = _db.GetData("SendCustomerSearchLogMail");
                if (DtLog != null && DtLog.Rows.Count > 0)
                {
                    List<ToEmailData> _EmailList = new List<ToEmailData>();
                    _EmailList.Add(new ToEmailData { EmailId = "Manoj@bepartner.example", DisplayName = "Rallerex diamonds" });
                    _EmailList.Add(new ToEmailData { EmailId = "Sureshiyer@gemtrade.example", DisplayName = "Suresh Iyer" });

                    string Mailcontent = "";
                    System.Text.StringBuilder MailHTML = new StringBuilder();
                    MailHTML.Append("<div style='font-family:Verdana, Geneva, Tahoma, sans-serif;font-size: 13px;width:100%;max-width:800px;margin-bottom:10px;'>");
                    MailHTML.Append("<br />Dear Sir,<br /><br />Log of all your customer search activity at rallerex website.<br />");
                    MailHTML.Append("</div>");

                    MailHTML.Append("<div class='mainDiv' style='border: 1px solid black;font-family:Verdana, Geneva, Tahoma, sans-serif; font-size: 13px;'>");
                    string _USER_ID = "";
                    for (int i = 0; i <= DtLog.Rows.Count - 1; i++)
                    {
                        // SEQ_NO from the log row is spliced into the filter. Shape names come
                        // from CATEGORY_MAS rows of type SHAPE whose ORDER_NO matches the stone's
                        // SHAPE_NO, and CTS is cast to two decimals. TOP without ORDER BY returns
                        // any five matching rows, in no set order.
                        string query1 = @"SELECT TOP(5) S.PACKET_NO,CAST(CTS AS DECIMAL(10,2)) CTS,CM.TOOLTIP SHAPE, COLOR,PURITY,CUT,POLISH,SYMM,FLS,LAB,DISC_PER FROM STOCK_SEARCH SR INNER JOIN STOCK S ON S.PACKET_NO=SR.PACKET_NO 
 INNER JOIN CATEGORY_MAS CM ON CM.TYPE='SHAPE' AND CM.ORDER_NO=S.SHAPE_NO 
 WHERE SR.LOG_SEQ=" + DtLog.Rows[i]["SEQ_NO"].ToString();
                        // The company header, showing company, country and contact person, is
                        // printed once for each run of rows with the same USER_ID, so the rows
                        // must come grouped by user.
                        if (_USER_ID != DtLog.Rows[i]["USER_ID"].ToString())
                        {
                            _USER_ID = DtLog.Rows[i]["USER_ID"].ToString();
                            MailHTML.Append("<div class='heading' style='color:black;border-bottom: 1px solid black;  font-size: 12px; font-weight: bold;  padding: 3px; background-color: gainsboro;'>");
                            MailHTML.Append(DtLog.Rows[i]["Company Name"].ToString() + "," + DtLog.Rows[i]["COUNTRY"].ToString() + "-" + DtLog.Rows[i]["Contact Person"].ToString());
                            MailHTML.Append("</div>");
                        }
                        MailHTML.Append("<div class='SecondHeading' style='border-bottom: 1px solid black;    padding: 3px;  background-color: azure;font-size: 12px;color:black;'>");
                        MailHTML.Append(DtLog.Rows[i]["Date"].ToString() + ":" + DtLog.Rows[i]["LOG_DETAIL"].ToString());
                        MailHTML.Append("</div>");


                        // One extra query runs per log row, so a report with N log entries issues
                        // N stone queries.
                        DataTable _dt = _db.GetData(query1);
                        if (_dt != null && _dt.Rows.Count > 0)
                        {
                            MailHTML.Append("<div class='stoneGrid' style='overflow-x:auto;border-bottom:1px solid black;'> <table style='font-size: 11px;border-collapse: collapse;border-spacing: 0;border: 1px solid #ddd;margin:3px;width:99%;'>");
                            MailHTML.Append("<tr>");
                            MailHTML.Append("<th style='text-align: left;padding: 8px;border: 1px solid blue; background-color: lavender;'>PACKET NO</th>");
                            MailHTML.Append("<th style='text-align: left;padding: 8px;border: 1px solid blue; background-color: lavender;'>LAB</th>");
                            MailHTML.Append("<th style='text-align: left;padding: 8px;border: 1px solid blue; background-color: lavender;'>SHAPE</th>");
                            MailHTML.Append("<th style='text-align: left;padding: 8px;border: 1px solid blue; background-color: lavender;'>CTS</th>");
                            MailHTML.Append("<th style='text-align: left;padding: 8px;border: 1px solid blue; background-color: lavender;'>COLOR</th>");
                            MailHTML.Append("<th style='text-align: left;padding: 8px;border: 1px solid blue; background-color: lavender;'>PURITY</th>");
                            MailHTML.Append("<th style='text-align: left;padding: 8px;border: 1px solid blue; background-color: lavender;'>CUT</th>");
                            MailHTML.Append("<th style='text-align: left;padding: 8px;border: 1px solid blue; background-color: lavender;'>POLISH</th>");
                            MailHTML.Append("<th style='text-align: left;padding: 8px;border: 1px solid blue; background-color: lavender;'>SYMM</th>");
                            MailHTML.Append("<th style='text-align: left;padding: 8px;border: 1px solid blue; background-color: lavender;'>FLS</th>");
                            MailHTML.Append("<th style='text-align: left;padding: 8px;border: 1px solid blue; background-color: lavender;'>DISC</th>");
                            MailHTML.Append("</tr>");
                            for (int j = 0; j <= _dt.Rows.Count - 1; j++)
                            {
                                MailHTML.Append("<tr>");
                                MailHTML.Append("<td style='text-align: left;padding: 8px;border: 1px solid blue;''>" + _dt.Rows[j]["PACKET_NO"].ToString() + "</td>");
                                MailHTML.Append("<td style='text-align: left;padding: 8px;border: 1px solid blue;''>" + _dt.Rows[j]["LAB"].ToString() + "</td>");
                                MailHTML.Append("<td style='text-align: left;padding: 8px;border: 1px solid blue;''>" + _dt.Rows[j]["SHAPE"].ToString() + "</td>");
                                MailHTML.Append("<td style='text-align: left;padding: 8px;border: 1px solid blue;''>" + _dt.Rows[j]["CTS"].ToString() + "</td>");
                                MailHTML.Append("<td style='text-align: left;padding: 8px;border: 1px solid blue;''>" + _dt.Rows[j]["COLOR"].ToString() + "</td>");
                                MailHTML.Append("<td style='text-align: left;padding: 8px;border: 1px solid blue;''>" + _dt.Rows[j]["PURITY"].ToString() + "</td>");
                                MailHTML.Append("<td style='text-align: left;padding: 8px;border: 1px solid blue;''>" + _dt.Rows[j]["CUT"].ToString() + "</td>");
                                MailHTML.Append("<td style='text-align: left;padding: 8px;border: 1px solid blue;''>" + _dt.Rows[j]["POLISH"].ToString() + "</td>");
                                MailHTML.Append("<td style='text-align: left;padding: 8px;border: 1px solid blue;''>" + _dt.Rows[j]["SYMM"].ToString() + "</td>");
                                MailHTML.Append("<td style='text-align: left;padding: 8px;border: 1px solid blue;''>" + _dt.Rows[j]["FLS"].ToString() + "</td>");
                                MailHTML.Append("<td style='text-align: left;padding: 8px;border: 1px solid blue;''>" + _dt.Rows[j]["DISC_PER"].ToString() + "</td>");
                                MailHTML.Append("</tr>");
                            }
                            MailHTML.Append("</table></div>");
                        }
                    }
                    MailHTML.Append("</div></div>");
                    // Unlike the other mails here, the footer is appended outside any fixed-width
                    // wrapper; MailHTML sets its own fonts.
                    Mailcontent = MailHTML + "<br/><br/><br/><br/>" + MailContext.EmailFooter();

                    string Attachment = "";
                    string Subject = "";
                    Subject = "Regarding user search log on Rallerex Website.";

                    /************************* calling SendMail fn **************************/
                    MailStatus = MSender.SendMail(Subject, Mailcontent, _EmailList, Attachment, false, "Excel Download");
                    // Both updates run only after the send call returns. They mark all stone
                    // searches still unmailed and stamp all log entries that have no MAIL_DATE.
                    _db.ExecuteQuary("UPDATE STOCK_SEARCH SET IS_MAIL=1 WHERE IS_MAIL=0");
                    _db.ExecuteQuary("UPDATE USER_LOG_INFO SET MAIL_DATE=dbo.GET_CURRENT_DATE() WHERE MAIL_DATE IS NULL");
                }
            }
            catch
            {
                MailStatus = "FAIL";
            }
            finally
            {
                _db = null;
                MSender = null;
            }
            return MailStatus;
        }
        #endregion
        
        

        /// <summary>
        /// Trend mailing batch. For each eligible salesman, each of his active customers with trend
        /// data gets an Excel list of in-stock stones matching their trend criteria, sent through
        /// SendMailFromSalesmanAccount. The salesman then gets a short summary mail. Criteria come
        /// from DataQuery.GetTrendSearch for each customer and are combined into one UNION query,
        /// each part labelled with a readable TREND text. MainExcelExport writes the sheet into a
        /// fixed server folder, and the file is attached by path. No status is returned and
        /// exceptions are not caught.
        /// </summary>
        public static void SendCustomerTrendStcok()
        {
            PribevioSqlDB _db = new PribevioSqlDB();
            // Sets the shared DataContent.WebConnString from configuration before any query in
            // this method runs.
            DataContent.WebConnString = System.Configuration.ConfigurationManager.ConnectionStrings["WebConnectionString"].ConnectionString.ToString();
            MailSender _ms = new MailSender();
            // Eligible salesmen are active, shown to users, and have EMAIL_PWD set. One fixed user
            // id is excluded.
            string SelectionType = "SELECT USER_ID AS SALESPERSONID,USER_NAME,DISPLAY_NAME AS SALES_PERSON_NAME,EMAIL_ID FROM USER_MAS  WHERE USER_TYPE='SALESMAN' AND STATUS=1 AND SHOW_TO_USER=1 AND EMAIL_PWD IS NOT NULL AND USER_ID <> 121";
            DataTable Dtsalesman = _db.GetData(SelectionType);
            if (Dtsalesman != null && Dtsalesman.Rows.Count > 0)
            {
                string Mailcontent = "";
                for (int i = 0; i <= Dtsalesman.Rows.Count - 1; i++)
                {
                    // Customers must belong to this salesman, appear in SALE_TREND, be active, and
                    // have an EMAIL_ID with no comma in it. TREND_SEQ comes from the FN_TREND_SEQ
                    // database function.
                    string SelectionType1 = @"SELECT USER_ID,EMAIL_ID,COMPANY_NAME,DISPLAY_NAME,COUNTRY,DBO.FN_TREND_SEQ(USER_ID) TREND_SEQ 
                    FROM USER_MAS UM WHERE UM.SALESMAN_CODE=" + Dtsalesman.Rows[i]["SALESPERSONID"].ToString()
                        + " AND USER_ID IN (SELECT DISTINCT USER_ID FROM SALE_TREND) AND STATUS=1 AND EMAIL_ID NOT LIKE '%,%'  ";
                    DataTable DtLog = _db.GetData(SelectionType1);
                    // The column list shared by every UNION part, which must be identical across
                    // parts for UNION to line up. The result's column order then decides the
                    // captions below.
                    string _Select = "LAB,PACKET_NO,STAGE,REAL_IMAGE,SHAPE,CTS,COLOR,PURITY,SHADE,RATE,DISC_PER,NET_RATE, CUT,POLISH,SYMM,FLS,CENTER_NATTS,SIDE_NATTS,CENTER_FEATHER,SIDE_FEATHER,XTOP,COP,POP,EYE_CLEAN,DEPTH_PER,TABLE_PER, LENGTH_1,WIDTH,AVG_DIA,DEPTH,CROWN_ANGLE,CROWN_HEIGHT,PAV_ANGLE,PAV_HEIGHT,GIRDLE,CULET,REPORT_NO,LASER_INSCRIPTION,BRILLIANCY, HA,REPORT_COMMENT,KEY_TO_SYMBOLS,CANADA_MARK_CERT_NO,' ' Note,PLOTTING_IMAGE,HEART_IMAGE,ARROW_IMAGE,ASST_SCOPE_IMAGE,CERTI_IMAGE, VIDEO_PATH,STAGE STONE_STATUS,CERTI_LINK, CTS HIDE_CTS,NET_RATE HIDE_VALUE,NET_VALUE HIDE_NET_VALUE,DISC_PER HIDE_DISC,0 ROWNUMBER";
                    // Captions are matched to result columns by position. Column 0 (LAB) takes
                    // Lab, column 1 (PACKET_NO) takes Packet No, and so on, including the appended
                    // TREND column. Adding or moving a column in _Select needs its caption at the
                    // same index, and this array must have at least as many entries as the result
                    // has columns.
                    string[] _DColumn = @"Lab,Packet No,Stage,DNA,Shape,Carat,Col,Clarity,Shade,Rap.($),Disc %,Price/ct,Cut,Pol,Sym,Fls,CN,SN,CW,SW,To,Co,Po,EC,Depth %,Table %,Length,Width,Ratio,Depth,C/A,C/H,P/A,P/H,Girdle,Culet,Report No,Ins.,Brl.,H&A,Report Comments,Key to Symbols,CM Cert No,Canada Logo,Proportion,Notes,TRANS_ID,New Stock,PLOTTING_IMAGE,HEART_IMAGE,ARROW_IMAGE,ASST_SCOPE_IMAGE,CERTI_IMAGE,VIDEO_PATH,STONE_STATUS,CERTI_LINK,HIDE_CTS,HIDE_VALUE,HIDE_NET_VALUE,HIDE_DISC,ROWNUMBER,LAB_LINK,LOCATION,TREND".Split(',');
                    List<ToEmailData> _EmailList = new List<ToEmailData>();
                    if (DtLog != null && DtLog.Rows.Count > 0)
                    {

                        for (int j = 0; j < DtLog.Rows.Count; j++)
                        {
                            string _SQL = "";
                            string _TREND = "";
                            // USER_ID must parse as a long for Convert.ToInt64; TREND_SEQ is
                            // passed through as text.
                            List<TrendObject> SearchCriteria = DataQuery.GetTrendSearch(Convert.ToInt64(DtLog.Rows[j]["USER_ID"].ToString()), DtLog.Rows[j]["TREND_SEQ"].ToString());
                            if (SearchCriteria != null)
                            {
                                foreach (TrendObject _In in SearchCriteria)
                                {
                                    // Builds the readable label from the criterion's shape,
                                    // pointer, color, purity and fluorescence. The same text is
                                    // spliced into the SQL below as a quoted literal.
                                    _TREND = "Shape :" + _In.SHAPE + ",Cts :" + _In.POINTER + ",Color: " + _In.COLOR + ",Purity :" + _In.PURITY + ",Fls:" + _In.FLS ?? "";
                                    // The first criterion starts with SELECT and later ones with
                                    // UNION SELECT. SEARCH_CONDITION arrives with doubled
                                    // apostrophes, which are collapsed before splicing, so AND
                                    // COLOR=''D'' becomes AND COLOR='D'. Each part keeps only
                                    // STATUS=1 stock. Rows of the same stone under two labels stay
                                    // separate, because their TREND values differ.
                                    _SQL += _SQL.Length > 0 ? " UNION SELECT " + _Select + ",'" + _TREND + "' AS TREND FROM STOCK  WHERE STATUS =1 " + _In.SEARCH_CONDITION.Replace("''", "'") : " SELECT " + _Select + ",'" + _TREND + "' AS TREND FROM STOCK  WHERE STATUS =1 " + _In.SEARCH_CONDITION.Replace("''", "'");
                                }
                            }

                            // The UNION is wrapped as a derived table so the whole combined set
                            // can be ordered by its TREND label.
                            string SQL = "SELECT * FROM (" + _SQL + ") TREND_DATA ORDER BY TREND";
                            DataTable dt = _db.GetData(SQL);
                            if (dt != null && dt.Rows.Count > 0)
                            {
                                #region Trend stock report in excel
                                System.Text.StringBuilder Mailcontentaaa = new StringBuilder();

                                // _dt maps each result column name to its caption for the Excel
                                // export.
                                DataTable _dt = new DataTable();
                                _dt.Columns.Add("COLUMN_NAME", typeof(string));
                                _dt.Columns.Add("CAPTION", typeof(string));

                                foreach (DataColumn rp in dt.Columns)
                                {
                                    DataRow drv = _dt.NewRow();
                                    drv["COLUMN_NAME"] = rp.ColumnName.ToString();
                                    drv["CAPTION"] = _DColumn[rp.Ordinal].ToString();
                                    _dt.Rows.Add(drv);
                                }
                                string _dir = "D:\\Finestarservice\\Files";
                                DirectoryInfo di = new DirectoryInfo(_dir);
                                MainExcelExport _obj = new MainExcelExport();
                               
                                // GenerateWebExcel writes the sheet into the given folder and
                                // returns a file name. The attachment path is that folder plus the
                                // returned name.
                                string FilenameEmail = _obj.GenerateWebExcel(di, dt, _dt, null, "TREND", "", "");
                                string Attachment = _dir + "\\" + FilenameEmail;
                                Mailcontentaaa.Append("Dear Valued Customer,<br/><br/>It has been a great pleasure doing business with you.<br/><br/>Attached is the list of new stones that are similar to your recent purchases.<br/><br/>We would be glad if we can be of any further assistance to you.<br/><br/>You can even purchase or view our inventory from our website www.gemtrade.example<br/>");
                                Mailcontentaaa.Append("<div style='overflow:auto;width:800px;height:auto;float:left;'><br/>");

                                List<ToEmailData> _EmailListaaa = new List<ToEmailData>();
                                _EmailListaaa.Add(new ToEmailData { EmailId = DtLog.Rows[j]["Email_id"].ToString(), DisplayName = DtLog.Rows[j]["DISPLAY_NAME"].ToString() });


                                // Each customer mail carries the salesman's footer and is sent via
                                // SendMailFromSalesmanAccount with the SALESMAN type and the
                                // salesman's id.
                                Mailcontent = "<div style='font-family:Verdana, Geneva, Tahoma, sans-serif;width: 800px;font-size: 13px;'>" + Mailcontentaaa + "<br/><br/>" + MailContext.SalesmanEmailFooter(Dtsalesman.Rows[i]["SALESPERSONID"].ToString()) + "</div>";
                                _ms.SendMailFromSalesmanAccount("Rallerex Inventory", Mailcontent, _EmailListaaa, Attachment, false, "", "SALESMAN", Dtsalesman.Rows[i]["SALESPERSONID"].ToString());
                                #endregion
                            }
                        }
                    }
                    // The summary mail goes to every eligible salesman, even when none of his
                    // customers had matching stock.
                    _EmailList.Add(new ToEmailData { EmailId = Dtsalesman.Rows[i]["EMAIL_ID"].ToString(), DisplayName = Dtsalesman.Rows[i]["SALES_PERSON_NAME"].ToString() });
                    Mailcontent = "<div style='font-family:Verdana, Geneva, Tahoma, sans-serif;width: 800px;font-size: 13px;'>" + "Dear Salesperson,<br/>Stock list mailed to your clients according to their trend." + "<br/><br/>" + MailContext.SalesmanEmailFooter(Dtsalesman.Rows[i]["SALESPERSONID"].ToString()) + "</div>";
                    _ms.SendMailFromSalesmanAccount("Regarding client trend search mail.", Mailcontent, _EmailList, "", false, "", "SALESMAN", Dtsalesman.Rows[i]["SALESPERSONID"].ToString());
                }
            }
        }

        #region Memo request mail
        /// <summary>
        /// Sends a memo request for the selected packets to every user returned by
        /// GetUserDetailAddtoMemo. The mail includes a detail table of salesman, packet numbers,
        /// party, stage, broker and assisted salesman. The greeting uses the first recipient's
        /// display name, so at least one memo user row must exist. The footer is built for Userid
        /// with SalesmanEmailFooter, and the mail goes through
        /// SendMailFromSalesmanAccountFromSalesmanEmail with Userid as the last argument.
        /// </summary>
        public static string SendSelectionMail_MEMO(string SelectionType, string Selection, string UserName, string Userid, string PARTY_NAME, string BROKER_NAME, string TEMRS, string DUEDATE, int LESS1, int LESS2, int HOLD_PER, string salesman, string Stage, string AssistedSalesman = "")
        {
            MailSender _ms = new MailSender();
            List<ToEmailData> _EmailList = new List<ToEmailData>();
            User_MasEntity _master = new User_MasEntity();
            DataTable dtMemoUsers = _master.GetUserDetailAddtoMemo();
            _master.GetUserAndSalesmanEmail_FOR_MEMO(Userid);

            string MemoDetail = "<div>";
            MemoDetail += "<table style = 'border:1px solid' cellspacing='0' cellpadding='0' >";
            // The salesman row is shaded to set it apart from the other detail rows in the memo
            // table.
            MemoDetail += "<tr><td style = 'border:1px solid;font-weight: bold;padding:5px;background-color: bisque;'> Salesman </td><td style = 'border:1px solid;padding-left:3px;position:relative;left:-1px;background-color: bisque;'> " + salesman + " </td></tr>";
            MemoDetail += "<tr><td style = 'border:1px solid;font-weight: bold;padding:5px;'> Packet Nos </td><td style = 'border:1px solid;padding-left:3px;position:relative;left:-1px;'>" + Selection + " </td></tr>";
            MemoDetail += "<tr><td style = 'border:1px solid;font-weight: bold;padding:5px;'> Party Name </td><td style = 'border:1px solid;padding-left:3px;position:relative;left:-1px;'> " + PARTY_NAME + " </td></tr>";
            MemoDetail += "<tr><td style = 'border:1px solid;font-weight: bold;padding:5px;'> Stage </td><td style = 'border:1px solid;padding-left:3px;position:relative;left:-1px;'> " + Stage + " </td></tr>";
            MemoDetail += "<tr><td style = 'border:1px solid;font-weight: bold;padding:5px;'> Broker Name </td><td style = 'border:1px solid;padding-left:3px;position:relative;left:-1px;'> " + BROKER_NAME + " </td></tr>";
            MemoDetail += "<tr><td style = 'border:1px solid;font-weight: bold;padding:5px;'> Assisted Salesman </td><td style = 'border:1px solid;padding-left:3px;position:relative;left:-1px;'> " + AssistedSalesman + " </td></tr>";
            MemoDetail += "</table>";
            MemoDetail += "</div>";

            if (dtMemoUsers != null && dtMemoUsers.Rows.Count > 0)
            {
                for (int i = 0; i < dtMemoUsers.Rows.Count; i++)
                {
                    _EmailList.Add(new ToEmailData { EmailId = dtMemoUsers.Rows[i]["EMAIL_ID"].ToString(), DisplayName = dtMemoUsers.Rows[i]["DISPLAY_NAME"].ToString() });
                }
            }

            // SelectionType and the packet numbers from Selection are inserted as given into the
            // greeting sentence.
            string StrMail = "Dear " + Convert.ToString(dtMemoUsers.Rows[0]["DISPLAY_NAME"]) + ",<br/><br/>Stone with Packet No :" + Selection + " stone(s) add in " + SelectionType + " list from rallerex diamonds inventory.<br/> ";
            string strmail = "<div style='font-family:Verdana, Geneva, Tahoma, sans-serif;width: 800px;font-size: 14px;'>" + StrMail + "<br/><br/><br/>" + MemoDetail + "<br/><br/><br/><br/>" + MailContext.SalesmanEmailFooter(Userid) + "</div>";
            /************************* calling SendMail fn **************************/
            return _ms.SendMailFromSalesmanAccountFromSalesmanEmail("Request to add stone(s) in memo.", strmail, _EmailList, "", false, "", "", Userid);
        }
        #endregion

        #region Bid
        /// <summary>
        /// Builds and sends one bid notice chosen by the pair of UserType (Customer or Salesman)
        /// and Bidtype (INSERT, UPDATE or DELETE). Each pair fills the subject, the body and the
        /// single recipient To. The customer copy is addressed to ClientName and the salesman copy
        /// to Salesman_Name. The pairs are tested by separate ifs but cannot overlap. An unmatched
        /// pair leaves everything empty, and the send still runs. The mail is tagged BID.
        /// </summary>
        public static string BIDMainContent(string packet_no, string UserType, string Bidtype, string DisplayName, string ClientName = "", string Salesman_Name = "", string CompanyName = "", string To = "", string FileAttchment = "", string StoneInfo = "")
        {
            string[] customerContent = { "", "" };
            string[] salesmanContent = { "", "" };
            string strmail = "";
            string subject = "";
            MailSender MSender = new MailSender();
            List<ToEmailData> _EmailList = new List<ToEmailData>();
            if (UserType == "Customer" && Bidtype == "INSERT")
            {
                customerContent[0] = "Regarding stone(s) you have bid on Rallerex website";
                customerContent[1] = "<br/>Dear " + ClientName + ", <br/><br/>Your bid has been submitted.<br/>Furthermore, You will be notified about the results via email.<br/><br/>Good Luck until then !<br/><br/>";
                customerContent[1] += StoneInfo;
                _EmailList.Add(new ToEmailData { EmailId = To, DisplayName = ClientName });
                strmail = "<div style='font-family:Verdana,Geneva,Tahoma,sans-serif;width:800px;font-size: 13px;'>" + customerContent[1] + "<br/><br/><br/><br/>" + MailContext.EmailFooter() + "</div>";
                subject = customerContent[0];
            }
            if (UserType == "Salesman" && Bidtype == "INSERT")
            {
                salesmanContent[0] = "Customer has bid of stone(s) from Rallerex stocksheet.";
                salesmanContent[1] = "<br/>Dear " + DisplayName + ",<br/><br/>";
                salesmanContent[1] += "Your Client " + ClientName + " has submitted his Bid for the below stated stone(s).<br/>";
                salesmanContent[1] += "Company Name: " + CompanyName + "<br/>";
                salesmanContent[1] += "<br/>" + StoneInfo;
                strmail = "<div style='font-family:Verdana,Geneva,Tahoma,sans-serif;width:800px;font-size: 13px;'>" + salesmanContent[1] + "<br/><br/><br/><br/>" + MailContext.EmailFooter() + "</div>";
                _EmailList.Add(new ToEmailData { EmailId = To, DisplayName = Salesman_Name });
                subject = salesmanContent[0];
            }
            if (UserType == "Customer" && Bidtype == "UPDATE")
            {
                customerContent[0] = "Regarding Bid stone(s) Updated on Rallerex diamonds website";
                customerContent[1] = "<br/>Dear " + ClientName + ", <br/><br/>Your modify bid on below stated stone(s) has been submitted.<br/>Furthermore, You will be notified about the results via email.<br/><br/>Good Luck until then !<br/><br/>";
                customerContent[1] += StoneInfo;
                _EmailList.Add(new ToEmailData { EmailId = To, DisplayName = ClientName });
                strmail = "<div style='font-family:Verdana,Geneva,Tahoma,sans-serif;width:800px;font-size: 13px;'>" + customerContent[1] + "<br/><br/><br/><br/>" + MailContext.EmailFooter() + "</div>";
                subject = customerContent[0];
            }
            if (UserType == "Salesman" && Bidtype == "UPDATE")
            {
                salesmanContent[0] = "Customer has bid of stone(s) Updated on from Rallerex stocksheet.";
                salesmanContent[1] = "<br/>Dear " + DisplayName + ",<br/><br/>";
                salesmanContent[1] += "Please find below the details of the stone(s) \u200BPrice Updated \u200Bby \u200B " + ClientName + "," + CompanyName + "<br/><br/>";
                salesmanContent[1] += "<br/><br/>Company Name: " + CompanyName + "<br/>";
                salesmanContent[1] += "<br/>Comment: \u200BPrice Updated by you\u200B <br/>";
                salesmanContent[1] += "<br/>" + StoneInfo;
                strmail = "<div style='font-family:Verdana,Geneva,Tahoma,sans-serif;width:800px;font-size: 13px;'>" + salesmanContent[1] + "<br/><br/><br/><br/>" + MailContext.EmailFooter() + "</div>";
                _EmailList.Add(new ToEmailData { EmailId = To, DisplayName = Salesman_Name });
                subject = salesmanContent[0];
            }
            if (UserType == "Customer" && Bidtype == "DELETE")
            {
                customerContent[0] = "Regarding Bid stone(s) Removed on Rallerex diamonds website";
                // The delete notice names packet_no directly, while the other customer notices
                // rely on StoneInfo for stone details.
                customerContent[1] = "<br/>Dear " + ClientName + ", <br/><br/>Your bid on Stock no: " + packet_no + " has been deleted successfully.";
                customerContent[1] += "<br/>Company Name: " + CompanyName + "<br/>";
                customerContent[1] += StoneInfo;
                _EmailList.Add(new ToEmailData { EmailId = To, DisplayName = ClientName });
                strmail = "<div style='font-family:Verdana,Geneva,Tahoma,sans-serif;width:800px;font-size: 13px;'>" + customerContent[1] + "<br/><br/><br/><br/>" + MailContext.EmailFooter() + "</div>";
                subject = customerContent[0];
            }
            if (UserType == "Salesman" && Bidtype == "DELETE")
            {
                salesmanContent[0] = "Customer has Removed bid of stone(s) from Rallerex stocksheet.";
                salesmanContent[1] = "<br/>Dear " + DisplayName + ",<br/><br/>";
                salesmanContent[1] += "Please find below the details of the stone(s) \u200BRemoved \u200Bby\u200B " + ClientName + "," + CompanyName + "<br/><br/>";
                salesmanContent[1] += "<br/><br/>Company Name: " + CompanyName + "<br/>";
                salesmanContent[1] += "<br/>Comment: Stone Removed form Bid\u200B <br/>";
                salesmanContent[1] += "<br/>" + StoneInfo;
                strmail = "<div style='font-family:Verdana,Geneva,Tahoma,sans-serif;width:800px;font-size: 13px;'>" + salesmanContent[1] + "<br/><br/><br/><br/>" + MailContext.EmailFooter() + "</div>";
                _EmailList.Add(new ToEmailData { EmailId = To, DisplayName = Salesman_Name });
                subject = salesmanContent[0];
            }
            /************************* calling SendMail fn **************************/
            return MSender.SendMail(subject, strmail, _EmailList, FileAttchment, false, "BID");
        }
        #endregion

        #region Auction
        /// <summary>
        /// Same structure as BIDMainContent, with auction wording. UserType (Customer or Salesman)
        /// and Bidtype (INSERT, UPDATE or DELETE) pick one message and one recipient To, and the
        /// mail is tagged AUCTION. The texts are duplicated rather than shared with the bid method,
        /// so wording changes must be made in both places.
        /// </summary>
        public static string AuctionMainContent(string packet_no, string UserType, string Bidtype, string DisplayName, string ClientName = "", string Salesman_Name = "", string CompanyName = "", string To = "", string FileAttchment = "", string StoneInfo = "")
        {
            string[] customerContent = { "", "" };
            string[] salesmanContent = { "", "" };
            string strmail = "";
            string subject = "";
            MailSender MSender = new MailSender();
            List<ToEmailData> _EmailList = new List<ToEmailData>();
            if (UserType == "Customer" && Bidtype == "INSERT")
            {
                customerContent[0] = "Regarding stone(s) you have Auction on Rallerex website";
                customerContent[1] = "<br/>Dear " + ClientName + ", <br/><br/>Your Auction has been submitted.<br/>Furthermore, You will be notified about the results via email.<br/><br/>Good Luck until then !<br/><br/>";
                customerContent[1] += StoneInfo;
                _EmailList.Add(new ToEmailData { EmailId = To, DisplayName = ClientName });
                strmail = "<div style='font-family:Verdana,Geneva,Tahoma,sans-serif;width:800px;font-size: 13px;'>" + customerContent[1] + "<br/><br/><br/><br/>" + MailContext.EmailFooter() + "</div>";
                subject = customerContent[0];
            }
            if (UserType == "Salesman" && Bidtype == "INSERT")
            {
                salesmanContent[0] = "Customer has Auction of stone(s) from Rallerex stocksheet.";
                salesmanContent[1] = "<br/>Dear " + DisplayName + ",<br/><br/>";
                salesmanContent[1] += "Your Client " + ClientName + " has submitted his Bid for the below stated stone(s).<br/>";
                salesmanContent[1] += "Company Name: " + CompanyName + "<br/>";
                salesmanContent[1] += "<br/>" + StoneInfo;
                strmail = "<div style='font-family:Verdana,Geneva,Tahoma,sans-serif;width:800px;font-size: 13px;'>" + salesmanContent[1] + "<br/><br/><br/><br/>" + MailContext.EmailFooter() + "</div>";
                _EmailList.Add(new ToEmailData { EmailId = To, DisplayName = Salesman_Name });
                subject = salesmanContent[0];
            }
            if (UserType == "Customer" && Bidtype == "UPDATE")
            {
                customerContent[0] = "Regarding Auction stone(s) Updated on Rallerex diamonds website";
                customerContent[1] = "<br/>Dear " + ClientName + ", <br/><br/>Your modify Auction on below stated stone(s) has been submitted.<br/>Furthermore, You will be notified about the results via email.<br/><br/>Good Luck until then !<br/><br/>";
                customerContent[1] += StoneInfo;
                _EmailList.Add(new ToEmailData { EmailId = To, DisplayName = ClientName });
                strmail = "<div style='font-family:Verdana,Geneva,Tahoma,sans-serif;width:800px;font-size: 13px;'>" + customerContent[1] + "<br/><br/><br/><br/>" + MailContext.EmailFooter() + "</div>";
                subject = customerContent[0];
            }
            if (UserType == "Salesman" && Bidtype == "UPDATE")
            {
                salesmanContent[0] = "Customer has auction of stone(s) Updated on from Rallerex stocksheet.";
                salesmanContent[1] = "<br/>Dear " + DisplayName + ",<br/><br/>";
                salesmanContent[1] += "Please find below the details of the stone(s) \u200BPrice Updated \u200Bby \u200B " + ClientName + "," + CompanyName + "<br/><br/>";
                salesmanContent[1] += "<br/><br/>Company Name: " + CompanyName + "<br/>";
                salesmanContent[1] += "<br/>Comment: \u200BPrice Updated by you\u200B <br/>";
                salesmanContent[1] += "<br/>" + StoneInfo;
                strmail = "<div style='font-family:Verdana,Geneva,Tahoma,sans-serif;width:800px;font-size: 13px;'>" + salesmanContent[1] + "<br/><br/><br/><br/>" + MailContext.EmailFooter() + "</div>";
                _EmailList.Add(new ToEmailData { EmailId = To, DisplayName = Salesman_Name });
                subject = salesmanContent[0];
            }
            if (UserType == "Customer" && Bidtype == "DELETE")
            {
                customerContent[0] = "Regarding Auction stone(s) Removed on Rallerex diamonds website";
                customerContent[1] = "<br/>Dear " + ClientName + ", <br/><br/>Your auction on Stock no: " + packet_no + " has been deleted successfully.";
                customerContent[1] += "<br/>Company Name: " + CompanyName + "<br/>";
                customerContent[1] += StoneInfo;
                _EmailList.Add(new ToEmailData { EmailId = To, DisplayName = ClientName });
                strmail = "<div style='font-family:Verdana,Geneva,Tahoma,sans-serif;width:800px;font-size: 13px;'>" + customerContent[1] + "<br/><br/><br/><br/>" + MailContext.EmailFooter() + "</div>";
                subject = customerContent[0];
            }
            if (UserType == "Salesman" && Bidtype == "DELETE")
            {
                salesmanContent[0] = "Customer has Removed Auction of stone(s) from Rallerex stocksheet.";
                salesmanContent[1] = "<br/>Dear " + DisplayName + ",<br/><br/>";
                salesmanContent[1] += "Please find below the details of the stone(s) \u200BRemoved \u200Bby\u200B " + ClientName + "," + CompanyName + "<br/><br/>";
                salesmanContent[1] += "<br/><br/>Company Name: " + CompanyName + "<br/>";
                salesmanContent[1] += "<br/>Comment: Stone Removed form Auction\u200B <br/>";
                salesmanContent[1] += "<br/>" + StoneInfo;
                strmail = "<div style='font-family:Verdana,Geneva,Tahoma,sans-serif;width:800px;font-size: 13px;'>" + salesmanContent[1] + "<br/><br/><br/><br/>" + MailContext.EmailFooter() + "</div>";
                _EmailList.Add(new ToEmailData { EmailId = To, DisplayName = Salesman_Name });
                subject = salesmanContent[0];
            }
            /************************* calling SendMail fn **************************/
            return MSender.SendMail(subject, strmail, _EmailList, FileAttchment, false, "AUCTION");
        }
        #endregion
    }
}
