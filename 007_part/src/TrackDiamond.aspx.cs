/*
 * Looks up a tracking record by its tracking number and, depending on the carrier website stored
 * on the first matching row, fetches that carrier's tracking data over HTTP and returns it to the
 * calling script as a "$"-separated string. StoneTracking is a static page method that script on
 * the page calls and that reads the database. It hands each outgoing URL to GetString, which
 * downloads the response body as text. Status strings such as "NO_RECORD" or an empty string stand
 * in for data when there is no row, no supported carrier or an error.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using MainWebsite.WebLib;
using MainWebsite;
using System.Net;
using System.IO;
using System.Web.Security;
using System.Web.UI.Adapters;
using System.Data;
using System.Web.Services;
using System.Web.Script.Services;

public partial class User_TrackDiamond : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {

    }

    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static string StoneTracking(string TrackDiamondNo, string UserId)
    {
        try
        {
            PribevioSqlDB objDB = new PribevioSqlDB();
            // Doubling single quotes lets the number sit inside the SQL string literal, so "AB'1"
            // becomes "AB''1"; a null number becomes an empty string.
            string safeTrackNo = (TrackDiamondNo ?? string.Empty).Replace("'", "''");
            DataTable Dt = objDB.GetData("SELECT DISTINCT TD.* FROM TRACK_DIAMOND TD INNER JOIN USER_MAS U ON (TD.TRACK_NO='" + safeTrackNo + "')");

            // Only the first row is read, so any further matching rows are ignored.
            if (Dt != null && Dt.Rows.Count > 0)
            {
                string requestval = string.Empty;
                if (Convert.ToString(Dt.Rows[0]["WEBSITE_NAME"]).Trim().ToUpper() == "WWW.FEDEX.COM")
                {
                    // The configured URL is used when present, with the built-in one as fallback;
                    // the tracking number is placed inside the JSON request in the query string.
                    requestval = (System.Configuration.ConfigurationManager.AppSettings["FedExTrackUrl"] ?? "https://www.fedex.com/trackingCal/track") + "?data={\"TrackPackagesRequest\":{\"appType\":\"wtrk\",\"uniqueKey\":\"\",\"processingParameters\":{\"anonymousTransaction\":true,\"clientId\":\"WTRK\",\"returnDetailedErrors\":true,\"returnLocalizedDateTime\":false},\"trackingInfoList\":[{\"trackNumberInfo\":{\"trackingNumber\":\"" + Convert.ToString(Dt.Rows[0]["TRACK_NO"]) + "\",\"trackingQualifier\":\"\",\"trackingCarrier\":\"\"}}]}}&action=trackpackages&locale=en_US&format=json&version=99";
                    // The result is site, tracking number, downloaded body and packet number
                    // joined by "$", in that order.
                    return Dt.Rows[0]["WEBSITE_NAME"] + "$" + Dt.Rows[0]["TRACK_NO"] + "$" + GetString(requestval) + "$" + Dt.Rows[0]["PACKET_NO"];
                }
                else if (Convert.ToString(Dt.Rows[0]["WEBSITE_NAME"]).Trim().ToUpper() == "WWW.ALVELIA.COM")
                {
                    // An empty string is also what the catch block returns, so callers cannot tell
                    // this carrier apart from a failure.
                    return "";
                }
                else if (Convert.ToString(Dt.Rows[0]["WEBSITE_NAME"]).Trim().ToUpper() == "WWW.BRINKSGLOBAL.COM")
                {
                    // The tracking number is placed inside a query that is already URL-encoded and
                    // selects the ShipmentView div from the carrier's tracking page.
                    requestval = (System.Configuration.ConfigurationManager.AppSettings["YahooQueryUrl"] ?? "https://query.yahooapis.com/v1/public/yql") + "?q=select%20*%20from%20html%20where%20url=%27http://www.brinksglobal.com/TrackView.aspx?a=" + Dt.Rows[0]["TRACK_NO"] + "%27%20and%20xpath=%27//div[@class=%22ShipmentView%22]%27";
                    return Dt.Rows[0]["WEBSITE_NAME"] + "$" + Dt.Rows[0]["TRACK_NO"] + "$" + GetString(requestval) + "$" + Dt.Rows[0]["PACKET_NO"];
                }
                else
                {
                    // A row exists but its site is not one of the three handled names.
                    return "No Track History Found.";
                }
            }
            else
            {
                return "NO_RECORD";
            }
        }
        catch (Exception ex)
        {
            // Any exception, including a failed download, is logged and turned into an empty
            // string.
            ExceptionHelper.AddException(ex);
            return "";
        }
    }

    /// <summary>
    /// The body is decoded with the system default encoding rather than any charset the response
    /// declares; StoneTracking always passes a non-empty URL, so its calls never reach the message
    /// branch.
    /// </summary>
    static string GetString(string url)
    {
        if (!string.IsNullOrEmpty(url))
        {
            WebClient client = new WebClient();
            Stream stream = client.OpenRead(url);
            StreamReader reader = new StreamReader(stream, System.Text.Encoding.Default);

            string text = reader.ReadToEnd();
            return text;
        }
        else
        {
            return "Please Enter Correct Details.";
        }
    }
    
}
