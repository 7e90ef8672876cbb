/*
 * Exposes the service operations that client apps call, plus static helpers for sending push
 * notifications. Most operations first turn the caller's token into a user id with
 * CloudService.CheckToken and return "Login Again" (or a list holding a similar marker) when the
 * id is zero or less. Past that gate, they build stored-procedure or query text, run it through
 * PribevioSqlDB, and return the resulting DataTable as JSON via DataTableToJSONWithStringBuilder;
 * others hand off to report classes in MainWebsite.DataClass. Text inlined into quoted SQL
 * literals goes through EscapeSqlText. Failures mostly come back as "FAIL" or "Fail" strings
 * rather than exceptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.IO;
using System.Text;
using System.Web;
using System.Web.Services;
using System.Security;
using MainWebsite;
using System.Configuration;
using System.Data;
using System.ServiceModel;
using System.Web.Script.Serialization;
using MainWebsite.DataClass;
using MainWebsite.Page_Class;
using System.Net.Mail;
using System.Data.SqlClient;

public partial class FineRestService : IFineRestService
{

    #region Login Service

    /// <summary>
    /// Uses the token only to gate access: the user id is checked but not passed to
    /// CHECK_TIME_MORE_DISCOUNT, so every signed-in caller gets the same rows back as a JSON
    /// string.
    /// </summary>
    public string CHECK_EXTRA_DISCOUNT(string Token)
    {
        try
        {
            PribevioSqlDB objGetData = new PribevioSqlDB();
            int _userId = MainWebsite.CloudService.CloudService.CheckToken(Token);
            if (_userId <= 0)
            {
                return "Login Again";
            }
            DataTable dt = objGetData.GetData("CHECK_TIME_MORE_DISCOUNT");
            return DataTableToJSONWithStringBuilder(dt);
        }
        catch (Exception ExceptionRet)
        {
            // Logs the caught exception's InnerException, not the exception itself, then reports a
            // plain "FAIL" to the caller.
            MainWebsite.WebLib.ExceptionHelper.AddException(ExceptionRet.InnerException);
            return "FAIL";
        }
    }

    /// <summary>
    /// Same flow as CHECK_EXTRA_DISCOUNT, but the packet number goes to the procedure as a quoted
    /// argument. EscapeSqlText doubles any single quote first, so a packet number A'1 is sent as
    /// 'A''1'.
    /// </summary>
    public string CHECK_EXTRA_DISCOUNT_NEW(string Token, string PacketNo)
    {
        try
        {
            PribevioSqlDB objGetData = new PribevioSqlDB();
            int _userId = MainWebsite.CloudService.CloudService.CheckToken(Token);
            if (_userId <= 0)
            {
                return "Login Again";
            }
            DataTable dt = objGetData.GetData("CHECK_TIME_MORE_DISCOUNT_NEW '" + EscapeSqlText(PacketNo) + "'");
            return DataTableToJSONWithStringBuilder(dt);
        }
        catch (Exception ExceptionRet)
        {
            MainWebsite.WebLib.ExceptionHelper.AddException(ExceptionRet.InnerException);
            return "FAIL";
        }
    }

    /// <summary>
    /// Returns the signed-in user's profile records from UserData.GetUserProfileData. A bad token
    /// does not produce an error string; it yields a one-element list whose MSG is "Please Login".
    /// Exceptions are rethrown to the service host instead of being turned into a status string.
    /// </summary>
    public List<UserData> UserFullDetail(string Token)
    {
        UserData objIuser = new UserData();
        List<UserData> objlist = new List<UserData>();

        PribevioSqlDB objGetData = new PribevioSqlDB();
        string strDetails = string.Empty;

        try
        {
            string userId = "";
            int _userId = MainWebsite.CloudService.CloudService.CheckToken(Token);

            if (_userId <= 0)
            {
                objIuser.MSG = "Please Login";
                objlist.Add(objIuser);
                return objlist;
            }

            // The id goes through a string and back to int before the profile lookup; for a
            // positive id the value is unchanged.
            userId = Convert.ToString(_userId);

            List<UserData> FulluserList = new List<UserData>();
            FulluserList = objIuser.GetUserProfileData(Convert.ToInt32(userId));
            JavaScriptSerializer js = new JavaScriptSerializer();
            js.Serialize(FulluserList);
            return FulluserList;
        }
        catch (Exception Ex)
        {
            throw Ex;
        }
    }

    /// <summary>
    /// Creates or updates a customer account, chosen by insert. When insert is 0, this is a new
    /// self-registration: no token is needed, an already registered email returns "Exist", and
    /// after saving, notification mails are sent. When insert is nonzero, the token's user is
    /// updated: the token must be valid, USER_ID and EDIT_BY take that user's id, and no mail is
    /// sent. The result is "success", "Exist", "Login Again" or "FAIL".
    /// </summary>
    public string UserRegistrationNew(string Token, int insert, string EMAIL_ID, string FIRST_NAME, string LAST_NAME, string PASSWORD, int SALESMAN_CODE,
           string ADDRESS_1, string COUNTRY, string STATE, string CITY, string MOBILENO, string PHONE_NO, string COMPANY_NAME,string PAN_NO="", string GST_NO="", string REGI_FOR="", string SOURCE_OF_REG="")
    {
        try
        {
            PribevioSqlDB obj = new PribevioSqlDB();
            string strId = "0";

            UserDataView objE = new UserDataView();

            objE.EMAIL_ID = EMAIL_ID;
            objE.FIRST_NAME = FIRST_NAME;
            objE.LAST_NAME = LAST_NAME;
            objE.PASSWORD = PASSWORD;
            objE.SALESMAN_CODE = SALESMAN_CODE;
            objE.ADDRESS_1 = ADDRESS_1;
            objE.COUNTRY = COUNTRY;
            objE.STATE = STATE;
            objE.CITY = CITY;
            objE.MOBILE_NO = MOBILENO;
            objE.PHONE_NO_1 = PHONE_NO;
            objE.COMPANY_NAME = COMPANY_NAME;

            int _userId = 0;

            // The token is checked only for updates; registrations by new users arrive without
            // one, so _userId stays 0 for them.
            if (insert != 0)
            {
                _userId = MainWebsite.CloudService.CloudService.CheckToken(Token);
                if (_userId <= 0)
                {
                    return "Login Again";
                }
            }


            UserData objTranPartyMas = new UserData();

            int tran_id_new = 0;
            // User_Mas looks up an existing user by email, and its result is read as an integer
            // id. Only a positive id counts as a match.
            tran_id_new = Convert.ToInt32(objTranPartyMas.User_Mas(objE.EMAIL_ID));


            // A duplicate email blocks only new registrations. On the update path the lookup
            // result plays no further part.
            if (tran_id_new > 0 && insert == 0)
            {
                return "Exist";
            }


            DateTime? dtBirthdate;
            dtBirthdate = null;

            // BIRTH_DATE is not filled from any parameter, so it is parsed only if UserDataView
            // supplies a non-empty value. That value must be day-month-year with dashes, or
            // ParseExact throws and the method returns "FAIL".
            if (Convert.ToString(objE.BIRTH_DATE) != "")
            {
                string strOrderDate = DateTime.ParseExact(objE.BIRTH_DATE.ToString(), "dd-MM-yyyy", null).ToString("yyyy-MM-dd");
                dtBirthdate = Convert.ToDateTime(strOrderDate);
            }


            string strPhoneNo1 = string.Empty;
            string strPhoneNo2 = string.Empty;
            string strFaxNo = string.Empty;
            string strMobile = string.Empty;
            string strCompanyDesc = string.Empty;

            strPhoneNo1 = objE.PHONE_NO_1;
            strPhoneNo2 = objE.PHONE_NO_2;
            strFaxNo = objE.FAX_NO;
            strMobile = objE.MOBILE_NO;
            // Double and single quotes are stripped from the company description; a null
            // description becomes an empty string.
            if (objE.COMPANY_DESC != null)
            {
                strCompanyDesc = Convert.ToString(objE.COMPANY_DESC).Replace("\"", "").Replace("'", "");
            }
            else
            {
                strCompanyDesc = "";
            }

            // New registrations save with USER_ID 0 and TRANSTYPE 0, updates with the token's id
            // and TRANSTYPE 1. strId stays "0" for new registrations, so EDIT_BY below is also 0
            // for them.
            if (Convert.ToInt32(insert) == 0)
            {
                objTranPartyMas.USER_ID = 0;
                objTranPartyMas.TRANSTYPE = 0;
            }
            else
            {
                strId = Convert.ToString(_userId);
                objTranPartyMas.USER_ID = Convert.ToInt32(strId);
                objTranPartyMas.TRANSTYPE = 1;
            }

            // The member type number is resolved from the code letter C by
            // UserData.getMemberTypeNo.
            objTranPartyMas.MEMBER_TYPE = objTranPartyMas.getMemberTypeNo(Convert.ToChar("C"));
            objTranPartyMas.USER_NAME = objE.EMAIL_ID;
            objTranPartyMas.PASSWORD = objE.PASSWORD;
            objTranPartyMas.FIRST_NAME = objE.FIRST_NAME;
            objTranPartyMas.MIDDLE_NAME = objE.MIDDLE_NAME;
            objTranPartyMas.LAST_NAME = objE.LAST_NAME;
            // An empty or null display name falls back to the first name.
            objTranPartyMas.DISPLAY_NAME = (objE.DISPLAY_NAME == "" || objE.DISPLAY_NAME == null) ? objE.FIRST_NAME : objE.DISPLAY_NAME;
            objTranPartyMas.ADDRESS_1 = objE.ADDRESS_1;
            objTranPartyMas.ADDRESS_2 = objE.ADDRESS_2;
            objTranPartyMas.ADDRESS_3 = objE.ADDRESS_3;
            objTranPartyMas.CITY = objE.CITY;
            objTranPartyMas.STATE = objE.STATE;
            objTranPartyMas.COUNTRY = objE.COUNTRY;
            objTranPartyMas.PIN_CODE = objE.PIN_CODE;
            // Convert.ToDateTime on a null nullable date returns DateTime.MinValue, so an account
            // with no birth date is saved with that minimum value.
            objTranPartyMas.BIRTH_DATE = Convert.ToDateTime(dtBirthdate);
            objTranPartyMas.PHONE_NO_1 = strPhoneNo1;
            objTranPartyMas.PHONE_NO_2 = strPhoneNo2;
            objTranPartyMas.MOBILE_NO = strMobile;
            objTranPartyMas.FAX_NO = strFaxNo;
            objTranPartyMas.EMAIL_ID = objE.EMAIL_ID;
            objTranPartyMas.COMPANY_NAME = objE.COMPANY_NAME;
            objTranPartyMas.COMPANY_TYPE = objE.COMPANY_TYPE;
            objTranPartyMas.WEBSITE = objE.WEBSITE;
            objTranPartyMas.COMPANY_DESC = strCompanyDesc;
            objTranPartyMas.PREF_SHIP_AGENT = objE.PREF_SHIP_AGENT;
            // PAN_NO is set here from the view object, but the assignment from the PAN_NO
            // parameter further down runs later and is the value that gets saved.
            objTranPartyMas.PAN_NO = objE.PAN_NO;
            objTranPartyMas.BUSINESS_REG_NO = objE.BUSINESS_REG_NO;
            objTranPartyMas.BANK_MARKET_REF_1 = objE.BANK_MARKET_REF_1;
            objTranPartyMas.BANK_MARKET_REF_2 = objE.BANK_MARKET_REF_2;
            objTranPartyMas.BANK_MARKET_REF_3 = objE.BANK_MARKET_REF_3;
            objTranPartyMas.PERSON_NAME_1 = objE.PERSON_NAME_1;
            objTranPartyMas.PERSON_NAME_2 = objE.PERSON_NAME_2;
            objTranPartyMas.PERSON_NAME_3 = objE.PERSON_NAME_3;
            objTranPartyMas.QQ_ID = objE.QQ_ID;
            objTranPartyMas.SKYPE_ID = objE.SKYPE_ID;
            objTranPartyMas.FACEBOOK_ID = objE.FACEBOOK_ID;
            objTranPartyMas.TWITTER_ID = objE.TWITTER_ID;
            objTranPartyMas.LINKEDIN_ID = objE.LINKEDIN_ID;
            objTranPartyMas.RAPNET_ID = objE.RAPNET_ID;
            objTranPartyMas.SOCIAL_SECURITY_NO = objE.SOCIAL_SECURITY_NO;
            objTranPartyMas.PASSPORT_NO = objE.PASSPORT_NO;
            objTranPartyMas.IDEX_ONLINE_ID = objE.IDEX_ONLINE_ID;
            objTranPartyMas.DIAMOND_WORLD_ID = objE.DIAMOND_WORLD_ID;
            objTranPartyMas.WHOLE_SELLER = Convert.ToInt32(Convert.ToByte(objE.WHOLE_SELLER));
            objTranPartyMas.POLISHED_DIST = Convert.ToInt32(Convert.ToByte(objE.POLISHED_DIST));
            objTranPartyMas.JEWELLERY_MFG = Convert.ToInt32(Convert.ToByte(objE.JEWELLERY_MFG));
            objTranPartyMas.END_USER = Convert.ToInt32(Convert.ToByte(objE.END_USER));
            objTranPartyMas.RETAILER = Convert.ToInt32(Convert.ToByte(objE.RETAILER));
            objTranPartyMas.OTHER = Convert.ToInt32(Convert.ToByte(objE.OTHER));
            objTranPartyMas.REG_DATE = DateTime.Now;
            objTranPartyMas.ACTIVATE_DATE = null;
            objTranPartyMas.EXPIRE_DATE = null;
            // Every save through this method, whether new or an update, sets STATUS to 2 and
            // USER_TYPE to CUSTOMER.
            objTranPartyMas.STATUS = Convert.ToInt32(Convert.ToByte(2));
            objTranPartyMas.USER_TYPE = "CUSTOMER";
            objTranPartyMas.KEEP_ME_UPDATED = 0;
            objTranPartyMas.SEND_ME_STOCK = 0;
            objTranPartyMas.INT_PER = 0;
            objTranPartyMas.GROUP_ID = 0;
            objTranPartyMas.SALESMAN_CODE = Convert.ToInt64(objE.SALESMAN_CODE);
            // The optional tax and registration fields come straight from the method's parameters
            // and default to empty strings when the caller leaves them out.
            objTranPartyMas.PAN_NO = PAN_NO;
            objTranPartyMas.GST_NO = GST_NO;
            objTranPartyMas.REGI_FOR = REGI_FOR;
            objTranPartyMas.EDIT_BY = Convert.ToInt32(strId);
            objTranPartyMas.SOURCE_OF_REG = SOURCE_OF_REG;
            // PopulateRecord writes the record from the fields assigned above. It has to come
            // after all of them, or the unset fields are saved with their defaults.
            objTranPartyMas.PopulateRecord();

            if (Convert.ToInt32(insert) == 0)
            {
                // Body of the customer's verification mail. The link's ID query value is the raw
                // email address as passed in.
                string strPath = "We request you to please click on the below link to validate your email id.<br/><br/><br/>https://gemstore.example/User/VerifiedEmailID.aspx?ID=" + EMAIL_ID + "<br/><br/>Once the email id is verified we will activate your account on our website.";

                PribevioSqlDB obj1 = new PribevioSqlDB();
                // SALESMAN_CODE is an int, so it is joined to the query without quotes. A code
                // with no matching SALESMAN row simply gives an empty table.
                DataTable dtsaleman = obj1.GetData("SELECT DISPLAY_NAME,EMAIL_ID FROM USER_MAS WHERE USER_TYPE='SALESMAN' and user_id =" + objE.SALESMAN_CODE + "");
                // The customer mail builds the full name by joining first, middle and last names
                // with no separator, so Ann, null and Lee give AnnLee.
                MainWebsite.Page_Class.MailContext.RegistrationMailContent("Registration", "CUSTOMER", objE.FIRST_NAME + objE.MIDDLE_NAME + objE.LAST_NAME, objE.COMPANY_NAME, Convert.ToString(objE.DISPLAY_NAME == "" ? objE.FIRST_NAME : objE.DISPLAY_NAME), objE.EMAIL_ID, strPath,"");
                // The salesman mail is sent only when the lookup returned a row. The admin mail is
                // always sent for a new registration, carrying the salesman's display name or an
                // empty string when none was found.
                bool blnSalesmanFound = dtsaleman != null && dtsaleman.Rows.Count > 0;
                if (blnSalesmanFound)
                {
                    MainWebsite.Page_Class.MailContext.RegistrationMailContent("Registration", "SALESMAN", objE.FIRST_NAME + objE.MIDDLE_NAME + objE.LAST_NAME, objE.COMPANY_NAME, Convert.ToString(objE.DISPLAY_NAME == "" ? objE.FIRST_NAME : objE.DISPLAY_NAME), dtsaleman.Rows[0]["EMAIL_ID"].ToString(),"","");
                }
                MainWebsite.Page_Class.MailContext.RegistrationMailContent("Registration", "Admin", objE.FIRST_NAME + objE.MIDDLE_NAME + objE.LAST_NAME, objE.COMPANY_NAME, blnSalesmanFound ? dtsaleman.Rows[0]["DISPLAY_NAME"].ToString() : "", objE.EMAIL_ID, "","");
            }
            return "success";
        }
        catch (Exception ExceptionRet)
        {
            // Any failure, including one while sending mail after the record was saved, is logged
            // and reported as "FAIL".
            MainWebsite.WebLib.ExceptionHelper.AddException(ExceptionRet.InnerException);
            return "FAIL";
        }
    }

    #endregion


    #region PushNotification

    /// <summary>
    /// Sends one data message to a single Android device through the Firebase Cloud Messaging HTTP
    /// send endpoint. On success it returns the raw response body from the server; on any exception
    /// it returns the exception message, so callers only see a string either way.
    /// </summary>
    public static string PushNotification_Android(string deviceId, string Message, int Counter, int ScreenNo, string StoneNoList, int Notification_id, int Customer_Id)
    {

        try
        {
            string GoogleAppID = "YOUR_FCM_SERVER_KEY";
            string SENDER_ID = "YOUR_FCM_SENDER_ID";
            WebRequest tRequest = WebRequest.Create("https://fcm.googleapis.com/fcm/send");
            tRequest.Method = "post";
            tRequest.ContentType = "application/json";

            // JavaScriptSerializer turns these anonymous-type property names into the JSON keys.
            // The fields sit under data, so the app reads them itself, and Badge repeats Counter.
            var data = new
            {
                to = deviceId,
                data = new
                {
                    ScreenNo = ScreenNo,
                    Counter = Counter,
                    StoneNoList = StoneNoList,
                    Message = Message,
                    Title = "Gem Store",
                    Icon = "",
                    Vibrate = "Enabled",
                    Badge = Counter,
                    Notification_id = Notification_id,
                    Customer_Id = Customer_Id
                },
                priority = "high"
            };

            var serializer = new JavaScriptSerializer();
            var json = serializer.Serialize(data);

            // ContentLength is the UTF-8 byte count, not the character count, so a message with
            // multibyte characters declares more bytes than it has characters. It must be set
            // before GetRequestStream is called.
            Byte[] byteArray = Encoding.UTF8.GetBytes(json);
            tRequest.Headers.Add(string.Format("Authorization: key={0}", GoogleAppID));
            tRequest.Headers.Add(string.Format("Sender: id={0}", SENDER_ID));
            tRequest.ContentLength = byteArray.Length;
            tRequest.Credentials = CredentialCache.DefaultCredentials;
            using (Stream dataStream = tRequest.GetRequestStream())
            {
                dataStream.Write(byteArray, 0, byteArray.Length);
                // The response is requested only after the whole body has been written, and it is
                // read fully before any of the streams are disposed.
                using (WebResponse tResponse = tRequest.GetResponse())
                {
                    using (Stream dataStreamResponse = tResponse.GetResponseStream())
                    {
                        using (StreamReader tReader = new StreamReader(dataStreamResponse))
                        {
                            String sResponseFromServer = tReader.ReadToEnd();
                            return sResponseFromServer;
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            return ex.Message;
        }
    }


    /// <summary>
    /// Sends one notification over the Apple Push Notification service's binary interface on port
    /// 2195. It needs a current HTTP request, because the certificate path is resolved through
    /// HttpContext.Current.Server.MapPath. It returns "Message sent" once the bytes are written, or
    /// an exception message.
    /// </summary>
    public static string PushNotification_IPhone(string DeviceID, string IS_DEVELOPMENT, string Message, string ScreenNo, string StoneNoList,int Counter, int Notification_Id, int Customer_Id)
    {
        try
        {
            int port = 2195;
            String hostname = "";
            String certificatePath;
            String password;

            // IS_DEVELOPMENT of 0 or no (trimmed, any case) selects the production gateway and the
            // distribution certificate. Any other value selects the sandbox gateway and the
            // development certificate.
            if ((IS_DEVELOPMENT.Trim() == "0") || (IS_DEVELOPMENT.Trim().ToLower() == "no"))
            {
                hostname = "gateway.push.apple.com";
                certificatePath = System.Web.HttpContext.Current.Server.MapPath(@"~\AppleFiles\Rallerex_APNSKey_Distribution.p12");
                password = "YOUR_P12_PASSWORD";
            }
            else
            {
                hostname = "gateway.sandbox.push.apple.com";
                certificatePath = System.Web.HttpContext.Current.Server.MapPath(@"~/AppleFiles/Rallerex_APNSKey_Development.p12");
                password = "YOUR_P12_PASSWORD";
            }

            // Loads the PKCS#12 file with its password; the storage flags keep the private key in
            // the machine key store, persisted and exportable.
            var cert = new X509Certificate2(File.ReadAllBytes(certificatePath), password, X509KeyStorageFlags.MachineKeySet | X509KeyStorageFlags.PersistKeySet | X509KeyStorageFlags.Exportable);
            X509Certificate2Collection certificates = new X509Certificate2Collection(cert);

            // The TCP connection is opened before the TLS handshake. A connection failure here
            // escapes, because the outer catch handles only CryptographicException.
            TcpClient client = new TcpClient(hostname, port);
            SslStream sslStream = new SslStream(
                client.GetStream(),
                false,
                new RemoteCertificateValidationCallback(ValidateServerCertificate),
                null
            );
            try
            {
                // Authenticates as a client with the loaded certificate over TLS 1.0, without a
                // revocation check. The server certificate is judged by ValidateServerCertificate.
                sslStream.AuthenticateAsClient(hostname, certificates, SslProtocols.Tls, false);
                MemoryStream memoryStream = new MemoryStream();
                BinaryWriter writer = new BinaryWriter(memoryStream);
                // The frame starts with command byte 0, then the token length as two big-endian
                // bytes (0, 32), then the 32 token bytes decoded from a 64-character hex device
                // id.
                writer.Write((byte)0);
                writer.Write((byte)0);
                writer.Write((byte)32);
                writer.Write(StringToByteArray(DeviceID.ToUpper()));

                string payload = "";
                // Only the message is JSON-encoded, which quotes and escapes it; the other values
                // are pasted between literal quotes as they are.
                string jsonMessage = new JavaScriptSerializer().Serialize(Message ?? "");

                // ScreenNo 2 adds a Counter field alongside the badge; in every other respect both
                // payloads are the same.
                if (ScreenNo == "2")
                {
                    payload = "{\"aps\":{\"alert\":" + jsonMessage + ",\"sound\":\"default\",\"content-available\":1,\"badge\":" + Counter + "},\"ScreenNo\":\"" + ScreenNo + "\",\"Counter\":\"" + Counter + "\",\"StoneNoList\":\"" + StoneNoList + "\" ,\"Notification_Id\":\"" + Notification_Id + "\",\"Customer_Id\":\"" + Customer_Id + "\"}";
                }
                else
                {
                    payload = "{\"aps\":{\"alert\":" + jsonMessage + ",\"sound\":\"default\",\"content-available\":1,\"badge\":" + Counter + "},\"ScreenNo\":\"" + ScreenNo + "\",\"StoneNoList\":\"" + StoneNoList + "\" ,\"Notification_Id\":\"" + Notification_Id + "\",\"Customer_Id\":\"" + Customer_Id + "\"}";
                }

                byte[] b1 = System.Text.Encoding.UTF8.GetBytes(payload);
                // The payload length goes out as two big-endian bytes, so a 300-byte payload is
                // written as 0x01 then 0x2C. Only lengths up to 65535 fit in these two bytes.
                writer.Write((byte)(b1.Length >> 8));
                writer.Write((byte)(b1.Length & 0xFF));
                writer.Write(b1);
                writer.Flush();
                byte[] array = memoryStream.ToArray();
                // The whole frame is assembled in memory and written in one call. Nothing is read
                // back from the gateway before the client closes, so the success string means only
                // that the write finished.
                sslStream.Write(array);
                sslStream.Flush();
                client.Close();

            }

            catch (Exception ex)
            {
                // Handshake, encoding and write failures land here: the connection is closed and
                // the exception text is returned in place of the success message.
                client.Close();
                return ex.Message;
            }
            return "Message sent";
        }
        catch (CryptographicException ex)
        {
            return ex.Message;
        }
    }
    /// <summary>
    /// Accepts the gateway's certificate only when there are no policy errors. Otherwise it writes
    /// the errors to the console and rejects, which makes AuthenticateAsClient throw inside the
    /// caller's inner try.
    /// </summary>
    public static bool ValidateServerCertificate(
        object sender,
        X509Certificate certificate,
        X509Chain chain,
        SslPolicyErrors sslPolicyErrors)
    {
        if (sslPolicyErrors == SslPolicyErrors.None)
            return true;

        Console.WriteLine("Certificate error: {0}", sslPolicyErrors);

        // Do not allow this client to communicate with unauthenticated servers.
        return false;
    }

    /// <summary>
    /// Parses two hex characters per byte, starting at each even index, so 0AFF becomes {0x0A,
    /// 0xFF}. An odd-length string makes the last Substring call throw, and a non-hex character
    /// makes Convert.ToByte throw.
    /// </summary>
    public static byte[] StringToByteArray(String hex)
    {
        return Enumerable.Range(0, hex.Length)
                         .Where(x => x % 2 == 0)
                         .Select(x => Convert.ToByte(hex.Substring(x, 2), 16))
                         .ToArray();
    }
    #endregion




    /// <summary>
    /// Exports stock matching WhereCondi for the signed-in user and returns where the export
    /// landed, in web-style form. The image switches are folded into one bit-flag value: real 1,
    /// plotting 2, heart 4, arrow 8, asset scope 16. For example, real plus heart gives 5. Errors
    /// return the exception message rather than FAIL.
    /// </summary>
    public string DownloadImageStock(string Token, string WhereCondi, int DownloadExcel = 1, int RealImage = 0,
              int HeartImage = 0, int ArrowImage = 0, int PlottingImage = 0, int asset_scope_image = 0, int DownloadCerti = 0,
              int DownloadVideo = 0, string StockType = "", int ShowFinalCalc = 1, string Image_Video_Type = "")
    {
        int intDownload_Type = 0;
        if (RealImage == 1) { intDownload_Type = 1; }
        if (PlottingImage == 1) { intDownload_Type = intDownload_Type + 2; }
        if (HeartImage == 1)
        {
            intDownload_Type = intDownload_Type + 4;
        }
        if (ArrowImage == 1)
        {
            intDownload_Type = intDownload_Type + 8;
        }
        if (asset_scope_image == 1)
        {
            intDownload_Type = intDownload_Type + 16;
        }



        // The price, year, indent, certificate-type and intensity filters are always sent as zero
        // or empty by this operation.
        int strPrice_1 =0;
        int strPrice_2 = 0;
        int strYear_Min = 0;
        int strYear_Max = 0;
        string strIndentDesc = "";
        string strCertiType = "";
        string strIntensity = "";
        try
        {
            int _userId = 0;
            DataTable dtdetail = new DataTable();


            _userId = MainWebsite.CloudService.CloudService.CheckToken(Token);
            // User details are fetched before the id is checked, and Rows[0] below assumes the
            // lookup returned at least one row.
            dtdetail = MainWebsite.CloudService.CloudService.GetUserDetail(_userId);

            if (_userId <= 0)
            {
                return "Login Again";
            }

            // Session state receives the token, user id, user type, SHOW_TO_USER value and media
            // type before the export runs, so the service needs session state enabled.
            HttpContext.Current.Session["LOG_ID"] = Token;
            HttpContext.Current.Session["USER_ID"] = _userId;
            HttpContext.Current.Session["USER_TYPE"] = dtdetail.Rows[0]["USER_TYPE"];
            HttpContext.Current.Session["SHOW_TO_USER"] = dtdetail.Rows[0]["SHOW_TO_USER"];
            HttpContext.Current.Session["Image_Video_Type"] = Image_Video_Type;
     
       
            ShareStock objShare = new ShareStock();

            // Sets the static WebConnString on every call, so this state is shared by all requests
            // in the process.
            MainWebsite.DataClass.DataContent.WebConnString = Convert.ToString(System.Configuration.ConfigurationManager.ConnectionStrings["WebConnectionString"]);


            MainWebsite.DataClass.iDataContent objDataContent = new MainWebsite.DataClass.DataContent();
            string strPath = objShare.ExportWebStockDownlaodService(ref objDataContent, _userId, "", StockType, WhereCondi, "",ShowFinalCalc, 0,
                DownloadExcel, intDownload_Type, DownloadCerti ,DownloadVideo ,strPrice_1 ,strPrice_2 ,strYear_Min,
        strYear_Max,strIndentDesc ,strCertiType ,strIntensity );
        
             // Any result containing Failed becomes FAIL; the path rewrites below leave FAIL
             // unchanged.
             if(strPath.Contains("Failed"))
             {
                 strPath="FAIL";
             }
        
            // Two local directory prefixes are swapped for the public host name, and backslashes
            // become forward slashes, which turns a file path into a URL-style path.
            strPath = strPath.Replace("E:\\RallerexProjects\\Finestarweb_13_01_2018_with_bid_new\\RalleRex", "www.gemstore.example");
            strPath =strPath.Replace("D:\\RallerexPublish", "www.gemstore.example");
            strPath = strPath.Replace("\\", "/");
            return strPath;
        }
        catch (Exception ExceptionRet)
        {
            MainWebsite.WebLib.ExceptionHelper.AddException(ExceptionRet.InnerException);
            return ExceptionRet.Message;
        }
    }






   
    /// <summary>
    /// Returns the number of USER_MAS rows with this email, as a string: "0" means the email is not
    /// registered. No token is required.
    /// </summary>
    public string CheckExistingEmail(string EmailId)
    {
        PribevioSqlDB obj = new PribevioSqlDB();
        string strRes = Convert.ToString(obj.ExecuteMyScalar("SELECT COUNT(1) FROM USER_MAS WHERE EMAIL_ID ='" + EscapeSqlText(EmailId) + "'"));
        return strRes;
    }


    /// <summary>
    /// Passes both the sequence number and the caller's id, so the procedure can tie the
    /// notification to that user.
    /// </summary>
    public string GetNotificationData(string SeqNo, string Token)
    {
        try
        {
            PribevioSqlDB objGetData = new PribevioSqlDB();
            int _userId = MainWebsite.CloudService.CloudService.CheckToken(Token);
            if (_userId <= 0)
            {
                return "Login Again";
            }
            DataTable dt = objGetData.GetData("GET_NOTIFICATION_DATA '"+EscapeSqlText(SeqNo)+"','"+Convert.ToString(_userId)+"'");
            return DataTableToJSONWithStringBuilder(dt);
        }
        catch (Exception ExceptionRet)
        {
            MainWebsite.WebLib.ExceptionHelper.AddException(ExceptionRet.InnerException);
            return "FAIL";
        }
    }
    /// <summary>
    /// Fetches the performance report for the caller as XML, using fixed paging values 1 and 1000.
    /// The connection string comes from AppSettings, not ConnectionStrings. Any failure gives FAIL,
    /// and nothing is logged.
    /// </summary>
    public string SalePerformaReport(string Token, string PartySeq, string fromdate, string todate, string datatype, string groupby)
    {
        try
        {
            PribevioSqlDB objGetData = new PribevioSqlDB();
            int _userId = MainWebsite.CloudService.CloudService.CheckToken(Token);
            if (_userId <= 0)
            {
                return "Login Again";
            }

            string strconnection = System.Configuration.ConfigurationManager.AppSettings["SoftwareConnectionString"];

            string strXML = MainWebsite.DataClass.PerformReport.GetReport_SoftData(Convert.ToInt32(_userId), PartySeq, 1, 1000, fromdate, todate, datatype,groupby, strconnection);
            return strXML;
            
        }
        catch
        {
            return "FAIL";
        }
    }

    /// <summary>
    /// No token check; the seller code, packet number, instruction and comment go straight to
    /// PerformReport.
    /// </summary>
    public string SaveInstruction(string SellerCode, string PacketNo, string Instruction, string Comment)
    {
        return MainWebsite.DataClass.PerformReport.Save_Instruction(SellerCode, PacketNo, Instruction, Comment);
    }

    /// <summary>
    /// Passes the packet number before the seller code, the reverse of this method's own parameter
    /// order.
    /// </summary>
    public string GetInstruction(string SellerCode, string PacketNo)
    {
        return MainWebsite.DataClass.PerformReport.Get_Instruction(PacketNo, SellerCode);
    }
	#region ShowControlList
    /// <summary>
    /// The procedure receives the user id, the escaped list type, an empty third argument and the
    /// numeric status, in that order.
    /// </summary>
    public string ClientDirectory(string Token, string ListType, int Status)
    {
        PribevioSqlDB objGetData = new PribevioSqlDB();
        try
        {
            int _userId = MainWebsite.CloudService.CloudService.CheckToken(Token);
            if (_userId <= 0)
            {
                return "Login Again";
            }
            DataTable dt = objGetData.GetData("SP_GET_CLIENT_DIRECTORY " + Convert.ToString(_userId) + ",'" + EscapeSqlText(ListType) + "','',"+Status);
            return DataTableToJSONWithStringBuilder(dt);  
        }
        catch (Exception)
        {
            return "Fail";
        }
    }

    /// <summary>
    /// Records a try for the given salesman and customer list and returns the procedure's scalar
    /// result as a string. Unlike most operations here, exceptions are rethrown to the host instead
    /// of becoming a status string.
    /// </summary>
    public string SaveTry(string Token, int SalesManId, string CustomerList,int status)
    {
        try
        {
            PribevioSqlDB obj = new PribevioSqlDB();
            int _userId = MainWebsite.CloudService.CloudService.CheckToken(Token);
            if (_userId <= 0)
            {
                return "Login Again";
            }
            return Convert.ToString(obj.ExecuteMyScalar("SP_CUSTOMER_TRY " + SalesManId + ",'" + EscapeSqlText(CustomerList) + "'," + Convert.ToString(_userId) + "," + status + ""));
        }
        catch (Exception Error)
        {
            throw Error;
        }
    }

    /// <summary>
    /// The parameterless overload always returns an empty string; report data comes from the
    /// overload taking a date range.
    /// </summary>
    public string SalesReport()
    {
        return "";
    }
   #endregion

    #region Show Report

   


    /// <summary>
    /// Dispatches on Selection, compared in upper case: SHOW and BASKET go to their report
    /// builders, SUMMARY adds an optional condition chosen by Where, and anything else returns an
    /// empty string.
    /// </summary>
    public string ShowStoneReport(int Start, int End, string ShowType, string Criteria, string Selection,string Where="")
    {


        if(Selection.ToUpper() == "SHOW")
        {
            return MainWebsite.DataClass.ShowStoneReport.Get_Show_Stone_Report(Start, End, ShowType, Criteria);
        }
        if(Selection.ToUpper() == "BASKET")
        {
            return MainWebsite.DataClass.ShowStoneReport.Get_Show_Basket_Report(Start, End, ShowType, Criteria);
        }
        if (Selection.ToUpper() == "SUMMARY")
        {
            string addcon = "";
            if (Where == "ClientRefrence") {
                 addcon = " AND SD.ACTION=''Client Reference''";
            }else if (Where == "Selection") {
                // Every quote in this fragment is already doubled, and ShowType is escaped twice,
                // so A'B becomes A''''B. The fragment therefore carries one more level of quoting
                // than the other inline SQL in this class.
                addcon = " AND SD.ACTION=''Selection'' AND SD.PACKET_NO NOT IN (SELECT PACKET_NO FROM SHOW_STONE WHERE ACTION=''Client Reference'' AND SHOW_NAME=''"+EscapeSqlText(EscapeSqlText(ShowType))+"'')";
            }
            return MainWebsite.DataClass.ShowStoneReport.GetShowSummaryData(ShowType, addcon);
        }
        

        return "";
    }

    /// <summary>
    /// Wraps one basket row in a DocumentElement/BasketMaster XML document, with elements in a
    /// fixed order and values inserted as given. ShowStoneReport.SaveIntoBasket receives it along
    /// with Action.
    /// </summary>
    public string SaveBasket(string PacketNo, string Shape, string Cts, string Color, string Purity, string Cut, string Polish, string Symm, string Fls, string Stage, string SalesmanId, string Action)
    {

        string strxmldata = "<DocumentElement><BasketMaster>";

        strxmldata = strxmldata + "<PACKET_NO>" + PacketNo + "</PACKET_NO>";
        strxmldata = strxmldata + "<SHAPE>" + Shape + "</SHAPE>";
        strxmldata = strxmldata + "<CTS>" + Cts + "</CTS>";
        strxmldata = strxmldata + "<COLOR>" + Color + "</COLOR>";
        strxmldata = strxmldata + "<PURITY>" + Purity + "</PURITY>";
        strxmldata = strxmldata + "<CUT>" + Cut + "</CUT>";
        strxmldata = strxmldata + "<POLISH>" + Polish + "</POLISH>";
        strxmldata = strxmldata + "<SYMM>" + Symm + "</SYMM>";
        strxmldata = strxmldata + "<FLS>" + Fls + "</FLS>";
        strxmldata = strxmldata + "<STAGE>" + Stage + "</STAGE>";
        strxmldata = strxmldata + "<SALESMAN_IDS>" + SalesmanId + "</SALESMAN_IDS>";
        strxmldata = strxmldata + "</BasketMaster></DocumentElement>";
        return MainWebsite.DataClass.ShowStoneReport.SaveIntoBasket(strxmldata, Action);
    }

    #endregion


    public string GetAllShowNameList()
    {
        return MainWebsite.DataClass.ShowStoneReport.GetAllShowNameList();
    }

    #region Sales Report
    public string SalesReport(string FromDate, string ToDate, string salesmanName)
    {
        return MainWebsite.DataClass.SalesReport.GetSalesReportData(FromDate, ToDate, salesmanName);
    }
    #endregion

    #region My_Show_Stones

    /// <summary>
    /// Returns the caller's stones in the chosen shows for the Start–End range, as built by the
    /// report class; failures give Fail.
    /// </summary>
    public string MyStockInshow(int Start, int End, string ShowTypes, string Token)
    {
        PribevioSqlDB objGetData = new PribevioSqlDB();
        
        try
        {
            int _userId = MainWebsite.CloudService.CloudService.CheckToken(Token);
            if (_userId <= 0)
            {
                return "Login Again";
            }
            string requestBody = MainWebsite.DataClass.ShowStoneReport.Get_My_Stones_In_Show_Report(Start, End, ShowTypes, Convert.ToString(_userId));
            return requestBody;
         
        }
        catch (Exception)
        {
            return "Fail";
        }
    }

    public string ExportMyStonesShowReportData(string Token,string EmailId, string ShowTypes)
    {
        PribevioSqlDB objGetData = new PribevioSqlDB();

        try
        {
            int _userId = MainWebsite.CloudService.CloudService.CheckToken(Token);
            if (_userId <= 0)
            {
                return "Login Again";
            }
            // Fills the same session keys as DownloadImageStock, apart from the media type, before
            // the export runs; Rows[0] assumes the user lookup returned at least one row.
            DataTable dtdetail = MainWebsite.CloudService.CloudService.GetUserDetail(_userId);
            HttpContext.Current.Session["LOG_ID"] = Token;
            HttpContext.Current.Session["USER_ID"] = _userId;
            HttpContext.Current.Session["USER_TYPE"] = dtdetail.Rows[0]["USER_TYPE"];
            HttpContext.Current.Session["SHOW_TO_USER"] = dtdetail.Rows[0]["SHOW_TO_USER"];
            iDataContent idata = new MainWebsite.DataClass.DataContent();
            string requestBody = MainWebsite.DataClass.ShowStoneReport.ExportMyStonesShowReportData(ShowTypes, ref idata, Convert.ToString(_userId), EmailId);
            return requestBody;
        }
        catch (Exception)
        {
            return "Fail";
        }
    }

    /// <summary>
    /// Removes the listed packets from the caller's show stones; the report class interprets the
    /// format of PacketNos.
    /// </summary>
    public string RemoveStoneMyShowStone(string Token, string PacketNos)
    {
        PribevioSqlDB objGetData = new PribevioSqlDB();
        try
        {
            int _userId = MainWebsite.CloudService.CloudService.CheckToken(Token);
            if (_userId <= 0)
            {
                return "Login Again";
            }
            return MainWebsite.DataClass.ShowStoneReport.RemoveStones(PacketNos, Convert.ToString(_userId));
        }
        catch (Exception)
        {
            return "Fail";
        }
    }
    #endregion

    #region DASHBOARD_MORE_INFO
    /// <summary>
    /// Returns three strings, one per result table: last selling discount, lowest discount and
    /// average price, in that order. A bad token gives ["NoRecord"], and any exception gives
    /// ["Fail"]. That includes a result with fewer than three tables, since the table indexer
    /// throws.
    /// </summary>
    public List<string> DashboardMoreInfo(string Token)
    {
        List<string> objResult = new List<string>();
        PribevioSqlDB objGetData = new PribevioSqlDB();
        try
        {


            int _userId = MainWebsite.CloudService.CloudService.CheckToken(Token);
            if (_userId <= 0)
            {
                objResult.Add("NoRecord");
                return objResult;
            }
            DataSet ds = new DataSet();
            ds = objGetData.GetDataset("GET_DETAILS_APP_DASHBORD '" + Convert.ToString(_userId) + "'");

            string strLastSellingDiscount = ConvertDataTabletoString(ds.Tables[0]);
            string strLowestDiscount = ConvertDataTabletoString(ds.Tables[1]);
            string strAveragePrice = ConvertDataTabletoString(ds.Tables[2]);
            objResult.Add(strLastSellingDiscount);
            objResult.Add(strLowestDiscount);
            objResult.Add(strAveragePrice);
            return objResult;
           
        }
        catch (Exception)
        {
            objResult.Add("Fail");
            return objResult;
        }
    }
    #endregion

    #region ISNEW_ARRIVAL
    /// <summary>
    /// Returns the procedure's scalar as a string, with no token needed.
    /// </summary>
    public string CheckIsNewArrival(string PacketNo)
    {
        PribevioSqlDB obj = new PribevioSqlDB();
        string strRes = Convert.ToString(obj.ExecuteMyScalar("IS_NEW_ARRIVAL_STONE '" + EscapeSqlText(PacketNo) + "'"));
        return strRes;
    }
    #endregion


    #region Check Device Version

    /// <summary>
    /// Returns whatever CHECK_VERSION_FOR_DEVICE yields for this device and version, as a string;
    /// no token is required.
    /// </summary>
    public string CheckDeviceVersion(string Device, string Version)
    {
        PribevioSqlDB obj = new PribevioSqlDB();
        string strRes = Convert.ToString(obj.ExecuteMyScalar("CHECK_VERSION_FOR_DEVICE '" + EscapeSqlText(Device) + "','" + EscapeSqlText(Version) + "'"));
        return strRes;
    }
    #endregion

    #region NOTE_MARQUISE

    /// <summary>
    /// Maps column 0 to TYPE and column 1 to NOTE for each row. A null or empty result still
    /// returns one element, with empty fields and MSG NoRecord, so the list is never empty.
    /// </summary>
    public List<NOTEMARQUIES> GetNoteMarquise(string Type)
    {
        PribevioSqlDB objGetData = new PribevioSqlDB();
        List<NOTEMARQUIES> objNotemarquies = new List<NOTEMARQUIES>();
        DataTable dt = new DataTable();
        dt = objGetData.GetData("SP_NOTE_MARQUISE '" + EscapeSqlText(Type) + "'");

        if (dt != null && dt.Rows.Count > 0)
        {
            for (int intCounter = 0; intCounter < dt.Rows.Count; intCounter++)
            {
                NOTEMARQUIES objNotemarquie = new NOTEMARQUIES();
                objNotemarquie.TYPE = dt.Rows[intCounter][0].ToString();
                objNotemarquie.NOTE = dt.Rows[intCounter][1].ToString();
                objNotemarquie.MSG = "";
                objNotemarquies.Add(objNotemarquie);
            }
        }
        else
        {
            NOTEMARQUIES objNotemarquie = new NOTEMARQUIES();
            objNotemarquie.TYPE = "";
            objNotemarquie.NOTE = "";
            objNotemarquie.MSG = "NoRecord";
            objNotemarquies.Add(objNotemarquie);
        }
        return objNotemarquies;
    }

    #endregion



    #region Stone_Notification

    /// <summary>
    /// The count is the same for every signed-in caller; the token only gates access.
    /// </summary>
    public string GetStoneNotificationCount(string Token)
    {
        PribevioSqlDB objGetData = new PribevioSqlDB();
        try
        {
            int _userId = MainWebsite.CloudService.CloudService.CheckToken(Token);
            if (_userId <= 0)
            {
                return "Login Again";
            }
            DataTable dt = objGetData.GetData("STONE_NOTIFICATION_COUNT");
            return DataTableToJSONWithStringBuilder(dt);
        }
        catch (Exception)
        {
            return "Fail";
        }

    }

    #endregion


    #region CHECK_STONE_LOCATION

    /// <summary>
    /// No token check; the location lookup is serialized to JSON like the other DataTable results.
    /// </summary>
    public string CheckStoneLocation(string Packet_no, string fortransaction)
    {

        string str = "";
        DataTable dt = MainWebsite.DataClass.DataQuery.CheckStoneLocation(Packet_no, fortransaction);
        str = DataTableToJSONWithStringBuilder(dt);
        return str;
    }
    #endregion

    /// <summary>
    /// Doubles single quotes so the text can sit inside a single-quoted SQL literal; for example,
    /// O'Neil becomes O''Neil. Null becomes an empty string. Numeric arguments joined without
    /// quotes do not pass through here.
    /// </summary>
    private static string EscapeSqlText(string value)
    {
        return value == null ? "" : value.Replace("'", "''");
    }

}
