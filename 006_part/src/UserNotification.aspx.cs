/*
 * Backs an announcement and push-notification admin page through static page methods called from
 * script. SaveNotification, GetNotification and DeleteNotification insert, update, read and remove
 * ANNOUNCEMENT rows through PribevioSqlDB, and each turns any exception into the string "Fail".
 * SendNotificationMail stores a message with a stored procedure and sends every stored row to each
 * registered device. It picks an Android HTTP post or an iPhone TLS socket write by the device's
 * LOG_TYPE, then marks the row as sent. The push helpers return response or exception text instead
 * of throwing, so one failing device does not stop the loop.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.IO;
using MainWebsite;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Text;
using System.Security.Cryptography;
using System.Web.Services;
using MainWebsite.DataClass;
using System.Web.Script.Serialization;
using System.Web.Script.Services;

public partial class User_Notification : System.Web.UI.Page
{
    /// <summary>
    /// The page does nothing on load; all work happens in the static web methods below.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {

    }
    /// <summary>
    /// UseHttpGet lets the script call this with a GET, so every input is read from
    /// HttpContext.Request rather than from method parameters.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [ScriptMethod(UseHttpGet = true, ResponseFormat = ResponseFormat.Json)]
    public static string SaveNotification()
    {
        PribevioSqlDB pribevioObj = new PribevioSqlDB();
        System.Web.HttpContext context = System.Web.HttpContext.Current;
        DateTime? FromDate = null, ToDate = null;
        try
        {
            // The day-month-year text is parsed exactly, reformatted as year-month-day and parsed
            // again, which yields the same calendar date at midnight. A missing or badly formatted
            // date throws, and the catch below returns "Fail" before anything is written.
            FromDate = Convert.ToDateTime((DateTime.ParseExact(context.Request["txtFromDate"], "dd-MM-yyyy", null)).ToString("yyyy-MM-dd"));
            ToDate = Convert.ToDateTime((DateTime.ParseExact(context.Request["txtToDate"], "dd-MM-yyyy", null)).ToString("yyyy-MM-dd"));
            string DESCRIPTION = context.Request["txtNotification"];
            string SEQ_NO = context.Request["SEQ_NO"];
            string IMAGE_PATH = context.Request["IMAGE_PATH"];
            string ISIMAGE = context.Request["ISIMAGE"];
            string ISSLIDER = context.Request["ISSLIDER"];
            string IS_DEFAULT_SLIDER = context.Request["IS_DEFAULT_SLIDER"];
            string SLIDER_SEQ = context.Request["SliderSeq"];
            string INSERT = context.Request["INSERT"];

            // Only an empty SliderSeq becomes "0"; a missing one stays null and is passed on as it
            // is.
            if (SLIDER_SEQ == "") {
                SLIDER_SEQ = "0";
            }
            // INSERT equal to "1" adds a new row; any other value, including a missing one,
            // updates the row whose SEQ_NO was sent.
            if (INSERT == "1")
            {
                // FromDate and ToDate are concatenated through DateTime's default ToString, so the
                // text the database receives follows the server's current culture.
                pribevioObj.ExecuteQuary("insert into ANNOUNCEMENT (DECRIPTION,FROM_DATE,TO_DATE,IMAGE_NAME,IS_IMAGE,IS_SLIDER,IS_DEFAULT_SLIDER,SLIDER_SEQ) values('" + SqlText.Quote(DESCRIPTION) + "','"+ FromDate + "','"+ ToDate + "','"+ SqlText.Quote(IMAGE_PATH) + "','"+ SqlText.Quote(ISIMAGE) +"','"+ SqlText.Quote(ISSLIDER) +"','"+ SqlText.Quote(IS_DEFAULT_SLIDER)+"','"+ SqlText.Quote(SLIDER_SEQ) + "')");
            }
            else
            {
                pribevioObj.ExecuteQuary("update ANNOUNCEMENT set FROM_DATE='" + FromDate + "',TO_DATE='" + ToDate + "',DECRIPTION='" + SqlText.Quote(DESCRIPTION) + "',IMAGE_NAME='" + SqlText.Quote(IMAGE_PATH) + "',IS_IMAGE='" + SqlText.Quote(ISIMAGE) + "',IS_SLIDER='" + SqlText.Quote(ISSLIDER) + "',IS_DEFAULT_SLIDER='" + SqlText.Quote(IS_DEFAULT_SLIDER) + "',SLIDER_SEQ='" + SqlText.Quote(SLIDER_SEQ) + "' WHERE SEQ_NO=" + SqlText.Number(SEQ_NO) + "");
            }
            return "Success";
        }
        catch (Exception ex)
        {
            return "Fail";
        }
    }
    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static string GetNotification(string id,string TYPES)
    {
        PribevioSqlDB pribevioObj = new PribevioSqlDB();
        try
        {
            DataTable dtNotification = new DataTable();
            // The stored procedure receives id and TYPES as two quoted arguments. Its result table
            // is turned into JSON text, which is returned as the method's string.
            dtNotification = pribevioObj.GetData("SP_GET_ANNOUNCEMENT_DATE '" + SqlText.Quote(id) + "','"+SqlText.Quote(TYPES)+"'");
            return ShowStoneReport.DataTableToJSONWithStringBuilder(dtNotification);
        }
        catch (Exception)
        {
            return "Fail";
        }
    }

    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    [WebMethod(EnableSession = true)]
    public static string DeleteNotification(string id)
    {
        PribevioSqlDB pribevioObj = new PribevioSqlDB();
        try
        {
            // ExecuteMyScalar runs the delete, and its return value is ignored; "Success" only
            // means no exception was thrown.
            pribevioObj.ExecuteMyScalar("delete from ANNOUNCEMENT where seq_no=" + SqlText.Number(id) + "");

            return "Success";
        }
        catch (Exception)
        {
            return "Fail";
        }
    }

    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static string SendNotificationMail(string msg, string Title)
    {

        PribevioSqlDB pribevioObj = new PribevioSqlDB();

        // The sender is taken from the session's USER_ID, which is why the method enables session
        // state. The returned rows are the notifications to send, each with MESSAGE, SCREEN_NO and
        // SEQ_NO.
        DataTable dtN = pribevioObj.GetData("SP_SAVE_NOTIFICATION '" + HttpContext.Current.Session["USER_ID"] + "','" + SqlText.Quote(Title) + "','MSG','" + SqlText.Quote(msg) + "'");

        // One row per registered device, with its UUID and LOG_TYPE.
        DataTable dt = pribevioObj.GetData("NOTIFICATION_MULTI_SEND_UUID");

        if (dtN != null && dtN.Rows.Count > 0)
        {
            // Every stored notification goes to every device. For example, 2 notifications and 3
            // devices give 6 push attempts, followed by 2 status updates.
            for (int k = 0; k < dtN.Rows.Count; k++)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // Devices whose LOG_TYPE is neither "ANDROID" nor "IPHONE" are skipped without
                    // notice.
                    if (dt.Rows[i]["LOG_TYPE"].ToString() == "ANDROID")
                    {
                        User_Notification.PushNotification_Android(dt.Rows[i]["UUID"].ToString(), dtN.Rows[k]["MESSAGE"].ToString(), 0,Convert.ToInt32(dtN.Rows[k]["SCREEN_NO"]),"", Convert.ToInt32(dtN.Rows[k]["SEQ_NO"]), 0);
                    }

                    if (dt.Rows[i]["LOG_TYPE"].ToString() == "IPHONE")
                    {

                        // "0" is passed as IS_DEVELOPMENT, so these sends always take the
                        // production host and certificate branch.
                        User_Notification.PushNotification_IPhone(dt.Rows[i]["UUID"].ToString(), "0", dtN.Rows[k]["MESSAGE"].ToString(), Convert.ToString(dtN.Rows[k]["SCREEN_NO"]), "", 0, Convert.ToInt32(dtN.Rows[k]["SEQ_NO"]), 0);
                    }

                }
                // The row is marked sent after the device loop whatever the push helpers returned,
                // because their result strings are not checked.
                User_Notification.UpdateNotificationStatus(Convert.ToInt32(dtN.Rows[k]["SEQ_NO"]));
            }
        }

        return "";
    }

    public static string PushNotification_Android(string deviceId, string Message, int Counter, int ScreenNo, string StoneNoList, int Notification_id, int Customer_Id)
    {
        try
        {
            string SERVER_API_KEY = "YOUR_FCM_SERVER_KEY";
            string SENDER_ID = "YOUR_FCM_SENDER_ID";
            // The endpoint comes from the FcmUrl app setting; the key and sender id travel as
            // Authorization and Sender headers.
            WebRequest webRequest = WebRequest.Create(System.Configuration.ConfigurationManager.AppSettings["FcmUrl"]);
            webRequest.Method = "post";
            webRequest.ContentType = "application/json";
            // The anonymous object becomes JSON with "to", a "data" object and "priority" keys;
            // Title and Message both carry the message text.
            var data = new
                {
                    to = deviceId,
                    data = new
                    {
                        ScreenNo = ScreenNo,
                        Badge = Counter,
                        StoneNoList = StoneNoList,
                        Title = Message,
                        Message = Message,
                        Extra = "",
                        Sound = "Enabled",
                        Counter = Counter,
                        Notification_Id = Notification_id,
                        Customer_Id = Customer_Id
                    },
                    priority = "high"
                };

            var serializer = new JavaScriptSerializer();
            var json = serializer.Serialize(data);
            Byte[] byteArray = Encoding.UTF8.GetBytes(json);
            webRequest.Headers.Add(string.Format("Authorization: key={0}", SERVER_API_KEY));
            webRequest.Headers.Add(string.Format("Sender: id={0}", SENDER_ID));
            // ContentLength must be set to the UTF-8 byte count before the request stream is
            // opened.
            webRequest.ContentLength = byteArray.Length;
            webRequest.Credentials = CredentialCache.DefaultCredentials;
            using (Stream dataStream = webRequest.GetRequestStream())
            {
                dataStream.Write(byteArray, 0, byteArray.Length);
                using (WebResponse webResponse = webRequest.GetResponse())
                {
                    using (Stream dataStreamResponse = webResponse.GetResponseStream())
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
            // Failures, including non-success HTTP responses that GetResponse throws as
            // WebException, come back as the exception message, not as an exception.
            return ex.Message;
        }
    }

    public static string PushNotification_IPhone(string DeviceID, string IS_DEVELOPMENT, string Message, string ScreenNo, string StoneNoList, int Counter, int Notification_Id, int Customer_Id)
    {
        try
        {
            int port = Convert.ToInt32(System.Configuration.ConfigurationManager.AppSettings["ApnsPort"]);

            String hostname;
            String certificateName;
            string certificatePass;

            // IS_DEVELOPMENT "0" or "no" (after trimming, any case for "no") selects the
            // production host and certificate; any other value selects the sandbox pair. A null
            // value throws here and ends up in the outer catch.
            if (IS_DEVELOPMENT.Trim() == "0" || IS_DEVELOPMENT.Trim().ToLower() == "no")
            {
                hostname = System.Configuration.ConfigurationManager.AppSettings["ApnsHost"];
                certificateName = HttpContext.Current.Server.MapPath("~/AppleFiles/Rallerex_APNSKey_Distribution.p12");
                certificatePass = "YOUR_CERTIFICATE_PASSWORD";
            }
            else
            {
                hostname = System.Configuration.ConfigurationManager.AppSettings["ApnsSandboxHost"];
                certificateName = HttpContext.Current.Server.MapPath("~/AppleFiles/Rallerex_APNSKey_Development.p12");
                certificatePass = "YOUR_CERTIFICATE_PASSWORD";
            }

            // The PKCS#12 file is read from the app's AppleFiles folder and becomes the client
            // certificate for TLS authentication.
            X509Certificate2 clientCertificate = new X509Certificate2(File.ReadAllBytes(certificateName), certificatePass, X509KeyStorageFlags.MachineKeySet | X509KeyStorageFlags.Exportable | X509KeyStorageFlags.PersistKeySet);

            X509Certificate2Collection certificatesCollection = new X509Certificate2Collection(clientCertificate);

            TcpClient client = new TcpClient(hostname, port);
            // Server certificates are checked by ValidateServerCertificate; a rejection makes
            // AuthenticateAsClient throw, which the inner catch reports.
            SslStream sslStream = new SslStream(client.GetStream(), false, new RemoteCertificateValidationCallback(ValidateServerCertificate), null);
            try
            {
                sslStream.AuthenticateAsClient(hostname, certificatesCollection, SslProtocols.Tls, false);
                MemoryStream memoryStream = new MemoryStream();
                BinaryWriter writer = new BinaryWriter(memoryStream);
                // The frame starts with the bytes 0, 0, 32, followed by the token bytes. The value
                // 32 matches the 32 bytes that a 64-character hex token converts to.
                writer.Write((byte)0);
                writer.Write((byte)0);
                writer.Write((byte)32);
                writer.Write(StringToByteArray(DeviceID.ToUpper()));
                string s = "";

                var data = new
                {
                    aps = new
                    {
                        ScreenNo = ScreenNo,
                        Badge = Counter,
                        StoneNoList = StoneNoList,
                        Title = Message,
                        Message = Message,
                        Extra = "",
                        Sound = "Enabled",
                        Counter = Counter,
                        Notification_Id = Notification_Id,
                        Customer_Id = Customer_Id
                    }
                };

                var serializer = new JavaScriptSerializer();
                var json = serializer.Serialize(data);

                byte[] b1 = System.Text.Encoding.UTF8.GetBytes(json);
                // The payload length is written as two big-endian bytes. For example, a 300-byte
                // payload writes 300 >> 8 = 1 and 300 & 0xFF = 44.
                writer.Write((byte)(b1.Length >> 8));
                writer.Write((byte)(b1.Length & 0xFF));
                writer.Write(b1);
                writer.Flush();
                byte[] array = memoryStream.ToArray();
                sslStream.Write(array);
                sslStream.Flush();
                // The connection is closed right after writing, and nothing is read back, so
                // "Message sent" only means the bytes were written.
                client.Close();
            }
            catch (Exception Ex)
            {
                client.Close();
                return Ex.Message;
            }
            return "Message sent";
        }
        catch (CryptographicException ex)
        {
            return ex.Message;
        }
        catch (Exception ex)
        {
            return ex.Message;
        }
    }

    public static bool ValidateServerCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
    {
        // A certificate is accepted only when there are no policy errors; otherwise the error is
        // written to the console and the handshake fails.
        if (sslPolicyErrors == SslPolicyErrors.None)
            return true;
        Console.WriteLine("Certificate error: {0}", sslPolicyErrors);
        // Don't trust any certificate 
        return false;
    }
    public static byte[] StringToByteArray(string hex)
    {
        // Every even index starts a two-character hex pair. For example, "0A1B" gives indices 0
        // and 2 and the bytes 0x0A and 0x1B. An odd-length string makes the last Substring throw,
        // and non-hex characters throw FormatException.
        return Enumerable.Range(0, hex.Length)
                     .Where(x => x % 2 == 0)
                     .Select(x => Convert.ToByte(hex.Substring(x, 2), 16))
                     .ToArray();
    }

    public static void UpdateNotificationStatus(int seq_no)
    {
        PribevioSqlDB pribevioObj = new PribevioSqlDB();
        // SENDING_STATUS becomes 1 and SENDING_DATE is taken from the database's
        // dbo.get_current_date function, not from the web server's clock.
        pribevioObj.ExecuteQuary("UPDATE NOTIFICATION_INFO SET SENDING_STATUS=1 , SENDING_DATE=dbo.get_current_date() where seq_no='" + seq_no + "'");
    }
}
