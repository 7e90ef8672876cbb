/*
 * Sends notification emails and calls two remote stock services, then maps their JSON replies onto
 * the data classes declared here. EmailManager splits a recipient string and reads sender account
 * rows from DataQuery.GetEmailSender, using the ETYPE column to tell SEND rows from RECEIVE rows.
 * It builds subject and body text through MailContext, sends the user mail and, when admin text
 * exists, sends an admin copy through the same MailSender. In OtherServices, each stock or sale
 * call first gets a fresh bearer token, then posts a JSON body to a base URL read from app
 * settings. RapnetRootObject replaces the whole RAPAPORT table with a list of price rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Script.Serialization;
using MainWebsite.DataClass;
using MainWebsite.WebLib;
using System.Net.Http; 
using System.Net;
namespace MainWebsite.Page_Class
{
    /// <summary>
    /// Only this value gets real content from GetMailContextData; any other value produces the
    /// all-empty MailContextData.
    /// </summary>
    public enum EmailFor { SendExcelOrPicOrCertiOrVideo }

    /// <summary>
    /// Holds one subject and body pair for the user and one for admins. Callers always send the
    /// user pair. They send the admin pair only when AdminSubject is not empty and RECEIVE sender
    /// rows exist.
    /// </summary>
    public class MailContextData
    {
        public string UserSubject { get; set; }
        public string UserBody { get; set; }
        public string AdminSubject { get; set; }
        public string AdminBody { get; set; }
    }

    public class EmailManager
    {
        /// <summary>
        /// Picks the content builder for EmailType and passes every text argument through
        /// unchanged. iData goes by ref, so MailContext can replace the caller's reference. Any
        /// exception is rethrown, so the calling SendEmail logs it in its own handler and returns
        /// "Fail".
        /// </summary>
        private MailContextData GetMailContextData(ref iDataContent iData, EmailFor EmailType, string UserName = "", string OtherHtml = "", string TypeOfAttach = "", string Subject = "", string UserBody = "")
        {
            try
            {
                MailContext MC = new MailContext();

                if (EmailType == EmailFor.SendExcelOrPicOrCertiOrVideo)
                {
                    return MC.SendExcelOrPicOrCertiOrVideoContext(Subject, UserBody, UserName, OtherHtml, TypeOfAttach, ref iData);
                }

                // Empty strings rather than nulls, so the callers' AdminSubject != "" checks skip
                // the admin copy and never see null.
                return new MailContextData() { UserSubject = "", UserBody = "", AdminBody = "", AdminSubject = "" };
            }
            catch (Exception EX)
            {
                throw EX;
            }
        }
        /// <summary>
        /// Mails ToEmailId plus the signed-in user, using the "ADMIN"/"0" sender account. It
        /// returns "" when the user mail and any admin copy are handed to MailSender, and "Fail"
        /// when no SEND row exists or anything throws.
        /// </summary>
        public string SendEmail(ref iDataContent iData, EmailFor EmailType, string AttachmentList, string ToEmailId = "")
        {
            try
            {
                MailSender MS = new MailSender();
                List<ToEmailData> ToEmailData = new List<ToEmailData>();
                string[] mailAdddress;
                if (ToEmailId.Contains(";"))
                {
                    mailAdddress = ToEmailId.Split(';');
                }
                else
                {
                    mailAdddress = ToEmailId.Split(',');
                }
                for (int i = 0; i < mailAdddress.Length; i++)
                {
                    // Blank parts are skipped. A trailing separator leaves a blank last part, and
                    // the default "" splits to one blank entry, so then only the current user is
                    // mailed.
                    if (mailAdddress[i] != "")
                    {
                        ToEmailData.Add(new WebLib.ToEmailData { EmailId = mailAdddress[i] });
                    }
                }
                // The current user's own address and display name, read from DataContent, are
                // always added after the parsed addresses.
                ToEmailData.Add(new ToEmailData { EmailId = DataContent.GetUserData("EMAIL_ID"), DisplayName = DataContent.GetUserData("DISPLAY_NAME") });

                // One table carries both kinds of row: ETYPE 'SEND' gives the account that sends,
                // and ETYPE 'RECEIVE' gives the admin recipients.
                DataTable dtMailSender = DataQuery.GetEmailSender("ADMIN", "0");

                MS.AddMailReceiver(ToEmailData);

                // No names or texts are passed, so MailContext gets empty strings for UserName,
                // OtherHtml, TypeOfAttach, Subject and UserBody.
                MailContextData MCD = GetMailContextData(ref iData, EmailType);
                // The second argument is true for this user mail and false for the admin copy
                // below.
                MS.AddMailAttach(AttachmentList, true);

                // The first SEND row gives the address, display name, password, SMTP host (column
                // SMTP here) and port for SendMail.
                dtMailSender.DefaultView.RowFilter = "ETYPE = 'SEND'";
                bool ValidRecipient = true;
                // Without a SEND row nothing is sent, and the method returns before the admin
                // step.
                if (dtMailSender.DefaultView.Count > 0)
                {
                    MS.SendMail(Convert.ToString(dtMailSender.DefaultView[0]["EMAIL_ID"]), Convert.ToString(dtMailSender.DefaultView[0]["DISPLAY_NAME"]),
                        Convert.ToString(dtMailSender.DefaultView[0]["PASSWORD"]), Convert.ToString(dtMailSender.DefaultView[0]["SMTP"]),
                        Convert.ToString(dtMailSender.DefaultView[0]["SMTP_PORT"]), ValidRecipient, MCD.UserSubject, MCD.UserBody);
                }
                else
                {
                    return "Fail";
                }

                // Replacing the filter switches the view to the admin recipient rows in the same
                // table.
                dtMailSender.DefaultView.RowFilter = "";
                dtMailSender.DefaultView.RowFilter = "ETYPE = 'RECEIVE'";

                // When there are no RECEIVE rows or AdminSubject is empty, the method ends after
                // the user mail and returns "".
                if (dtMailSender.DefaultView.Count > 0 && MCD.AdminSubject != "")
                {
                    List<ToEmailData> AdminMail = new List<ToEmailData>();

                    // Every RECEIVE row becomes one admin recipient with its address and display
                    // name.
                    for (int i = 0; i < dtMailSender.DefaultView.Count; i++)
                    {
                        AdminMail.Add(new ToEmailData
                        {
                            EmailId = Convert.ToString(dtMailSender.DefaultView[i]["EMAIL_ID"]),
                            DisplayName = Convert.ToString(dtMailSender.DefaultView[i]["DISPLAY_NAME"])
                        });
                    }

                    // The admin receivers go on the same MailSender that already sent the user
                    // mail.
                    MS.AddMailReceiver(AdminMail);
                    MS.AddMailAttach(AttachmentList, false);

                    // The filter goes back to SEND so the admin copy leaves from the same account
                    // as the user mail.
                    dtMailSender.DefaultView.RowFilter = "";
                    dtMailSender.DefaultView.RowFilter = "ETYPE = 'SEND'";

                    if (dtMailSender.DefaultView.Count > 0)
                    {
                        MS.SendMail(Convert.ToString(dtMailSender.DefaultView[0]["EMAIL_ID"]), Convert.ToString(dtMailSender.DefaultView[0]["DISPLAY_NAME"]),
                            Convert.ToString(dtMailSender.DefaultView[0]["PASSWORD"]), Convert.ToString(dtMailSender.DefaultView[0]["SMTP"]),
                            Convert.ToString(dtMailSender.DefaultView[0]["SMTP_PORT"]), ValidRecipient, MCD.AdminSubject, MCD.AdminBody);
                    }
                    else
                    {
                        return "Fail";
                    }
                }

                // An empty string means success; the failure paths all return "Fail".
                return "";
            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown, so callers only see the "Fail" result.
                ExceptionHelper.AddException(ex);
                return "Fail";
            }
        }

        /// <summary>
        /// Unlike the overload above, the sender account is chosen by Sender and the current
        /// USER_ID. Only the parsed ToEmailId addresses are mailed, and the current user is not
        /// added. Receivers go through AddMailReceiverNew, and the caller's UserName, Subject,
        /// Message and OtherHtml reach MailContext.
        /// </summary>
        public string SendEmail(ref iDataContent iData, EmailFor EmailType, string UserName, string AttachmentList, string ToEmailId = "", string Subject = "", string Message = "", string OtherHtml = "", string Sender = "ADMIN")
        {
            try
            {
                MailSender MS = new MailSender();

                // The account lookup runs before the recipients are parsed, so a failed lookup
                // jumps straight to the catch and returns "Fail".
                DataTable dtMailSender = DataQuery.GetEmailSender(Sender, DataContent.GetUserData("USER_ID"));

                List<ToEmailData> ToEmailData = new List<ToEmailData>();
                string[] mailAdddress;
                // Same splitting rule as the other overload: ";" wins when present, otherwise ",".
                // Blank parts are dropped.
                if (ToEmailId.Contains(";"))
                {
                    mailAdddress = ToEmailId.Split(';');
                }
                else
                {
                    mailAdddress = ToEmailId.Split(',');
                }
                for (int i = 0; i < mailAdddress.Length; i++)
                {
                    if (mailAdddress[i] != "")
                    {
                        ToEmailData.Add(new WebLib.ToEmailData { EmailId = mailAdddress[i] });
                    }
                }
                MS.AddMailReceiverNew(ToEmailData);

                MailContextData MCD = new MailContextData();
                // Message is passed as MailContext's UserBody argument, and TypeOfAttach is always
                // empty here. The object created on the line above is replaced by this result.
                MCD = GetMailContextData(ref iData, EmailType, UserName, OtherHtml, "", Subject, Message);

                // Both the user mail and the admin copy attach AttachmentList with false.
                MS.AddMailAttach(AttachmentList, false);

                dtMailSender.DefaultView.RowFilter = "ETYPE = 'SEND'";
                bool ValidRecipient = true;
                if (dtMailSender.DefaultView.Count > 0)
                {
                    // This overload reads the host from column SMTP_HOST_NAME, while the other two
                    // methods read column SMTP.
                    MS.SendMail(Convert.ToString(dtMailSender.DefaultView[0]["EMAIL_ID"]), Convert.ToString(dtMailSender.DefaultView[0]["DISPLAY_NAME"]),
                        Convert.ToString(dtMailSender.DefaultView[0]["PASSWORD"]), Convert.ToString(dtMailSender.DefaultView[0]["SMTP_HOST_NAME"]),
                        Convert.ToString(dtMailSender.DefaultView[0]["SMTP_PORT"]), ValidRecipient, MCD.UserSubject, MCD.UserBody);
                }
                else
                {
                    return "Fail";
                }

                dtMailSender.DefaultView.RowFilter = "";
                dtMailSender.DefaultView.RowFilter = "ETYPE = 'RECEIVE'";

                // The admin copy goes out only when RECEIVE rows exist for this Sender/USER_ID
                // lookup and the content builder produced an AdminSubject.
                if (dtMailSender.DefaultView.Count > 0 && MCD.AdminSubject != "")
                {
                    List<ToEmailData> AdminMail = new List<ToEmailData>();

                    for (int i = 0; i < dtMailSender.DefaultView.Count; i++)
                    {
                        AdminMail.Add(new ToEmailData
                        {
                            EmailId = Convert.ToString(dtMailSender.DefaultView[i]["EMAIL_ID"]),
                            DisplayName = Convert.ToString(dtMailSender.DefaultView[i]["DISPLAY_NAME"])
                        });
                    }

                    // The admin recipients are added to the same MailSender, and AttachmentList is
                    // attached again for this second send.
                    MS.AddMailReceiverNew(AdminMail);
                    MS.AddMailAttach(AttachmentList, false);

                    dtMailSender.DefaultView.RowFilter = "";
                    // The filter goes back to SEND to reuse the first SEND row's account for the
                    // admin copy.
                    dtMailSender.DefaultView.RowFilter = "ETYPE = 'SEND'";

                    if (dtMailSender.DefaultView.Count > 0)
                    {
                        MS.SendMail(Convert.ToString(dtMailSender.DefaultView[0]["EMAIL_ID"]), Convert.ToString(dtMailSender.DefaultView[0]["DISPLAY_NAME"]),
                            Convert.ToString(dtMailSender.DefaultView[0]["PASSWORD"]), Convert.ToString(dtMailSender.DefaultView[0]["SMTP_HOST_NAME"]),
                            Convert.ToString(dtMailSender.DefaultView[0]["SMTP_PORT"]), true, MCD.AdminSubject, MCD.AdminBody);
                    }
                    else
                    {
                        return "Fail";
                    }
                }

                // "" is returned after the user mail, plus the admin copy when one was due.
                return "";
            }
            catch (Exception ex)
            {
                ExceptionHelper.AddException(ex);
                return "Fail";
            }
        }

        /// <summary>
        /// Sends to exactly one address given as is, with no splitting and no attachment. It uses
        /// the "ADMIN"/"0" account and only the user subject and body, so no admin copy is sent. It
        /// returns "" on send and "Fail" when no SEND row exists or anything throws.
        /// </summary>
        public string SendForgotPasswordEmail(ref iDataContent iData, EmailFor EmailType, string ToEmailId = "")
        {
            try
            {
                MailSender MS = new MailSender();

                DataTable dtMailSender = DataQuery.GetEmailSender("ADMIN", "0");


                // With the default "", the single receiver has an empty address.
                MS.AddMailReceiver(new List<ToEmailData> { new ToEmailData { EmailId = ToEmailId } });

                // Content is built with empty name and text arguments, so MailContext alone
                // decides the subject and body.
                MailContextData MCD = GetMailContextData(ref iData, EmailType);

                dtMailSender.DefaultView.RowFilter = "ETYPE = 'SEND'";
                if (dtMailSender.DefaultView.Count > 0)
                {
                    MS.SendMail(Convert.ToString(dtMailSender.DefaultView[0]["EMAIL_ID"]), Convert.ToString(dtMailSender.DefaultView[0]["DISPLAY_NAME"]),
                        Convert.ToString(dtMailSender.DefaultView[0]["PASSWORD"]), Convert.ToString(dtMailSender.DefaultView[0]["SMTP"]),
                        Convert.ToString(dtMailSender.DefaultView[0]["SMTP_PORT"]), true, MCD.UserSubject, MCD.UserBody);
                }
                else
                {
                    return "Fail";
                }

                return "";
            }
            catch (Exception ex)
            {
                ExceptionHelper.AddException(ex);
                return "Fail";
            }
        }

       
    }

    /// <summary>
    /// Client for two HTTP stock services. Every stock or sale call requests its own token first
    /// and puts it in a Bearer Authorization header.
    /// </summary>
    public class OtherServices
    {
        /// <summary>
        /// Posts the serialized credentials to /auth/login and reads the reply as GetToken. On any
        /// failure it writes the message to the console and returns the new, empty GetToken, whose
        /// data is null.
        /// </summary>
        public GetToken GetTokonForHK()
        {
            GetToken js = new GetToken();
            try
            {
                // The ?? fallback applies only when the HongkongApiUrl key is missing; an empty
                // configured value is kept.
                string url = System.Configuration.ConfigurationManager.AppSettings["HongkongApiUrl"] ?? "http://203.0.113.10:82/api";
                var Token = new
                {
                    Username = "YOUR_HK_USERNAME",
                    Password = "YOUR_HK_PASSWORD",
                    Authkey = "YOUR_HK_AUTHKEY"
                };
                // The anonymous type's property names become the JSON keys Username, Password and
                // Authkey.
                var TokenString = new JavaScriptSerializer().Serialize(Token);
                using (var client = new WebClient())
                {
                    client.Headers[HttpRequestHeader.ContentType] = "application/json";
                    client.Encoding = System.Text.Encoding.UTF8;
                    // Called without a method argument, WebClient.UploadString sends a POST.
                    js = Newtonsoft.Json.JsonConvert.DeserializeObject<GetToken>(client.UploadString(url + "/auth/login", TokenString).ToString());

                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
            return js;
        }

        /// <summary>
        /// Posts packet, stage and certificate filters to /diamapi/getcustomstock. Nothing is
        /// caught here, so network, token or parse errors reach the caller. Example: PacketList
        /// "P1,P2" becomes itemCD ["P1","P2"], while StageList is sent as a single string.
        /// </summary>
        public GetExcellentStockData GetHKStockList(string PacketList, string StageList, string CertNoList)
        {
            string url = System.Configuration.ConfigurationManager.AppSettings["HongkongApiUrl"] ?? "http://203.0.113.10:82/api";
            GetExcellentStockData js = new GetExcellentStockData();
            GetToken model = GetTokonForHK();
            itemCdlist model1 = new itemCdlist();
            // An empty list string becomes a one-element array holding "", not an empty array.
            model1.itemCD = PacketList.Split(',');
            model1.stage = StageList;
            model1.certNo = CertNoList.Split(',');
            var StockString = new JavaScriptSerializer().Serialize(model1);
            using (var client = new WebClient())
            {
                client.Headers[HttpRequestHeader.ContentType] = "application/json";
                // data.token from the login reply; when the login failed, data is null and this
                // line throws.
                client.Headers[HttpRequestHeader.Authorization] = "Bearer " + model.data.token;
                client.Encoding = System.Text.Encoding.UTF8;
                js = Newtonsoft.Json.JsonConvert.DeserializeObject<GetExcellentStockData>(client.UploadString(url + "/diamapi/getcustomstock", "POST", StockString).ToString());
            }
            return js;
        }

        /// <summary>
        /// Same flow as the stock query, posted to /diamapi/getsoldstock. internalSaleOnly is
        /// always "0", and FromDate and ToDate are sent exactly as given.
        /// </summary>
        public GetExcellentSoldData GetHKSaleList(string PacketList, string CertNoList, string FromDate, string ToDate)
        {
            string url = System.Configuration.ConfigurationManager.AppSettings["HongkongApiUrl"] ?? "http://203.0.113.10:82/api";
            GetExcellentSoldData js = new GetExcellentSoldData();
            GetToken model = GetTokonForHK();
            itemCdlist1 model1 = new itemCdlist1();
            model1.itemCD = PacketList.Split(',');
            model1.internalSaleOnly = "0";
            model1.fromDate = FromDate;
            model1.toDate = ToDate;
            model1.certNo = CertNoList.Split(',');
            var SaleString = new JavaScriptSerializer().Serialize(model1);
            using (var client = new WebClient())
            {
                client.Headers[HttpRequestHeader.ContentType] = "application/json";
                client.Headers[HttpRequestHeader.Authorization] = "Bearer " + model.data.token;
                client.Encoding = System.Text.Encoding.UTF8;
                js = Newtonsoft.Json.JsonConvert.DeserializeObject<GetExcellentSoldData>(client.UploadString(url + "/diamapi/getsoldstock", "POST", SaleString).ToString());
            }
            return js;
        }

        /// <summary>
        /// Posts form-encoded credentials to /get-token under the StockFeedApiUrl base and reads
        /// the reply as Token. Any failure is written to the console, and the Token is returned
        /// with a null token.
        /// </summary>
        public async System.Threading.Tasks.Task<Token> GetTokenForUSA()
        {
            Token js = new Token();

            try
            {
                System.Net.Http.HttpClient clientToken = new System.Net.Http.HttpClient();
                ServicePointManager.Expect100Continue = true;
                // These ServicePointManager settings are process-wide, so later outgoing
                // connections from the whole application also use TLS 1.2 and Expect100Continue.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                var requestContent = new FormUrlEncodedContent(new[] {
                        new KeyValuePair<string, string>("username", "YOUR_USA_USERNAME"),
                        new KeyValuePair<string, string>("password", "YOUR_USA_PASSWORD"),
                        });

                var response = await clientToken.PostAsync((System.Configuration.ConfigurationManager.AppSettings["StockFeedApiUrl"] ?? "https://stockfeed.example/api/belgium") + "/get-token",
                  requestContent);

                var responseString = await response.Content.ReadAsStringAsync();

                js = Newtonsoft.Json.JsonConvert.DeserializeObject<Token>(responseString.ToString());
            }
            catch (Exception EX)
            {
                Console.WriteLine(EX.Message);
            }
            return js;
        }

        /// <summary>
        /// Gets a USA token, then posts {"report": PacketList, "stage": stage} to one of two
        /// inventory endpoints. Request or parse errors are swallowed, and the caller gets a
        /// RootObjectOS whose record is null.
        /// </summary>
        public RootObjectOS GetUSAStockList(string PacketList, string stage, string StockType)
        {
            // The async token call runs on a thread-pool thread, so its continuation does not need
            // the request thread that blocks here on Result.
            Token User = System.Threading.Tasks.Task.Run(async () => { return await GetTokenForUSA(); }).Result;
            Dictionary<string, string> dct = new Dictionary<string, string>();

            dct.Add("report", PacketList);
            dct.Add("stage", stage);
            var jsonString = new JavaScriptSerializer().Serialize(dct);

            RootObjectOS js = new RootObjectOS();
            try
            {
                using (var clientSearch = new WebClient())
                {

                    clientSearch.Headers[HttpRequestHeader.ContentType] = "application/json";
                    clientSearch.Headers[HttpRequestHeader.Authorization] = "Bearer " + User.token;
                    clientSearch.Encoding = System.Text.Encoding.UTF8;

                    string sK = string.Empty;
                    // The comparison is exact and case-sensitive: "MEMO" selects the botswana
                    // endpoint, and every other value, "memo" included, selects the consign one.
                    if (StockType == "MEMO")
                    {
                        sK = clientSearch.UploadString((System.Configuration.ConfigurationManager.AppSettings["StockFeedApiUrl"] ?? "http://stockfeed.example/api/belgium") + "/botswana-inhand-onmemo", "POST", jsonString);
                    }
                    else
                    {
                        sK = clientSearch.UploadString((System.Configuration.ConfigurationManager.AppSettings["StockFeedApiUrl"] ?? "http://stockfeed.example/api/belgium") + "/consign-inhand-onmemo", "POST", jsonString);
                    }

                    js = Newtonsoft.Json.JsonConvert.DeserializeObject<RootObjectOS>(sK.ToString());
                }
            }
            catch(Exception EX)
            {
                // js is still the freshly created object here, since deserialization never
                // finished.
                return js;
            }
            return js;
        }

        /// <summary>
        /// Posts packet, InternalSaleOnlye (always empty), from_date and to_date to a sold endpoint
        /// chosen by StockType the same way as GetUSAStockList. There is no catch, so network and
        /// parse errors reach the caller.
        /// </summary>
        public RootObjectOS GetUSASaleList(string PacketList, string StockType, string FromDate, string ToDate)
        {
            Dictionary<string, string> dct = new Dictionary<string, string>();
            dct.Add("packet", PacketList);
            dct.Add("InternalSaleOnlye", "");
            dct.Add("from_date", FromDate);
            dct.Add("to_date", ToDate);
            var jsonString = new JavaScriptSerializer().Serialize(dct);
            Token User = System.Threading.Tasks.Task.Run(async () => { return await GetTokenForUSA(); }).Result;
            RootObjectOS js;
            using (var clientSearch = new WebClient())
            {

                clientSearch.Headers[HttpRequestHeader.ContentType] = "application/json";
                clientSearch.Headers[HttpRequestHeader.Authorization] = "Bearer " + User.token;
                clientSearch.Encoding = System.Text.Encoding.UTF8;
                string sK = string.Empty;
                // Exact match on "MEMO" selects botswana-sold; anything else goes to consign-sold.
                if (StockType == "MEMO")
                {
                    sK = clientSearch.UploadString((System.Configuration.ConfigurationManager.AppSettings["StockFeedApiUrl"] ?? "http://stockfeed.example/api/belgium") + "/botswana-sold", "POST", jsonString);
                }
                else
                {
                    sK = clientSearch.UploadString((System.Configuration.ConfigurationManager.AppSettings["StockFeedApiUrl"] ?? "http://stockfeed.example/api/belgium") + "/consign-sold", "POST", jsonString);
                }
                js = Newtonsoft.Json.JsonConvert.DeserializeObject<RootObjectOS>(sK.ToString());
            }
            return js;
        }
    }
    /// <summary>
    /// These classes mirror the services' JSON. Newtonsoft matches property names
    /// case-insensitively by default when reading them.
    /// </summary>
    public class RequestDataOS
    {
        public string token { get; set; }
        public string name { get; set; }

    }
    /// <summary>
    /// Reply envelope of the HK login; data.token is the bearer value used by the stock and sale
    /// calls.
    /// </summary>
    public class GetToken
    {
        public bool success { get; set; }
        public RequestDataOS data { get; set; }
        public object error { get; set; }
    }
    /// <summary>
    /// Request body for the HK sold query; JavaScriptSerializer writes the property names as the
    /// JSON keys.
    /// </summary>
    public class itemCdlist1
    {
        public string[] itemCD { get; set; }
        public string internalSaleOnly { get; set; }
        public string fromDate { get; set; }
        public string toDate { get; set; }
        public string[] certNo { get; set; }
    }
    #region//Start Excellent Sold Details//
    /// <summary>
    /// One sold item from the HK sale query. TransDate and DueDate are non-nullable DateTime, so a
    /// null or unparseable date in the JSON makes deserialization throw.
    /// </summary>
    public class ExcellentSoldData
    {
        public string PacketNo { get; set; }
        public DateTime TransDate { get; set; }
        public double Weight { get; set; }
        public string Description { get; set; }
        public double Rate { get; set; }
        public double disc_Perc { get; set; }
        public string LessPer { get; set; }
        public double NetRate { get; set; }
        public double NetValue { get; set; }
        public string Salesman { get; set; }
        public string IsBranchTransfer { get; set; }
        public DateTime DueDate { get; set; }
        public string Comments { get; set; }
        public string Location { get; set; }
        public string CustomerName { get; set; }
        public string CertiNo { get; set; }
    }

    /// <summary>
    /// Reply envelope of the HK sale query; the rows are in data.
    /// </summary>
    public class GetExcellentSoldData
    {
        public bool success { get; set; }
        public List<ExcellentSoldData> data { get; set; }
        public object error { get; set; }
    }
    #endregion //End Excellent Sold Details//
    /// <summary>
    /// Only the token field of the USA /get-token reply is read; other fields in the reply are
    /// ignored.
    /// </summary>
    public class Token
    {
        public string token { get; set; }
    }

    /// <summary>
    /// One USA stock or sold row. TransTime and ReleaseTime stay as raw strings, while DueDate must
    /// parse as a DateTime.
    /// </summary>
    public class RecordOS
    {
        public string PacketNo { get; set; }
        public string Stage { get; set; }
        public string TransTime { get; set; }
        public double Weight { get; set; }
        public string Description { get; set; }
        public double Rate { get; set; }
        public double Disc { get; set; }
        public string LessPer { get; set; }
        public double NetRate { get; set; }
        public double NetValue { get; set; }
        public string Salesman { get; set; }
        public string IsBranchTransfer { get; set; }
        public DateTime DueDate { get; set; }
        public string ReleaseTime { get; set; }
        public string Comments { get; set; }
        public string Location { get; set; }
        public string Customer { get; set; }
        public string ReportNo { get; set; }
        public string Pur_Acrep { get; set; }
        public string Lab { get; set; }
    }
    #region//Start USA Sold Details//
    /// <summary>
    /// Shared reply shape of all four USA stock and sold endpoints. record stays null when
    /// GetUSAStockList swallows an error.
    /// </summary>
    public class RootObjectOS
    {
        public List<RecordOS> record { get; set; }
        public string message { get; set; }
        public int code { get; set; }
    }
    #endregion //End USA Sold Details//
    #region//Start Rapnet Details//
    public class RapnetService
    {
    }

    /// <summary>
    /// Header, Body and Response mirror the nested JSON shape response -&gt; header/body -&gt;
    /// price[] of a price list reply.
    /// </summary>
    public class Header
    {
        public int error_code { get; set; }
        public string error_message { get; set; }
    }

    /// <summary>
    /// One price band: a shape, colour and clarity over a size range from low_size to high_size,
    /// with an integer caratprice.
    /// </summary>
    public class Price
    {
        public string shape { get; set; }
        public double low_size { get; set; }
        public double high_size { get; set; }
        public string color { get; set; }
        public string clarity { get; set; }
        public int caratprice { get; set; }
        public string date { get; set; }
    }

    public class Body
    {
      public List<Price> price { get; set; }
    }

    public class Response
    {
        public Header header { get; set; }
        public Body body { get; set; }
    }

    /// <summary>
    /// Holds a deserialized price reply and can also write a price list to the RAPAPORT table
    /// through its own PribevioSqlDB instance.
    /// </summary>
    public class RapnetRootObject
    {
        public Response response { get; set; }
        /// <summary>
        /// Working buffer for the SQL text, overwritten before each statement runs.
        /// </summary>
        private string str = "";
        PribevioSqlDB obj = new PribevioSqlDB();
        /// <summary>
        /// Deletes every RAPAPORT row, then inserts one row per Price, so an empty list leaves the
        /// table empty. clarity goes to PURITY, low_size to FROM_WEIGHT, high_size to TO_WEIGHT and
        /// caratprice to RATE. For example, shape "round" with clarity "vs1" is stored as 'ROUND'
        /// and 'VS1' through UPPER.
        /// </summary>
        public void InsertRapnetPrice(List<Price> objprlist)
        {
            str = "DELETE FROM RAPAPORT";
            obj.ExecuteQuary(str);
            foreach (Price objpr in objprlist)
            {
                str = "INSERT INTO RAPAPORT(SHAPE,PURITY,COLOR,FROM_WEIGHT,TO_WEIGHT,RATE,TRANS_DATE) " +
                  "VALUES(UPPER('" + SqlText(objpr.shape) + "'),UPPER('" + SqlText(objpr.clarity) + "'),UPPER('" +
                 SqlText(objpr.color) + "')," + objpr.low_size + "," + objpr.high_size + "," + objpr.caratprice + ",'" +
                SqlText(objpr.date) + "')";
                obj.ExecuteQuary(str);
            }
        }

        /// <summary>
        /// Doubles each single quote so the value stays inside its quoted literal, e.g. O'Neil
        /// becomes O''Neil; null becomes "".
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }
    }
    #endregion //End Rapnet Details//
}
