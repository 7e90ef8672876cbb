/*
 * Serves a browser download of stored media, certificates and a stock sheet for one or more packet
 * ids passed in the query string. Page_Load takes a process-wide lock. For each id it asks the
 * storage service whether candidate objects exist across two buckets and folder layouts, then
 * pulls the first one found over plain HTTP into the site's ~/Download folder. The downloadfile
 * parameter chooses which kinds are fetched. A single requested file for a single id is streamed
 * at once through DownLoadFileFromServer, which then empties the folder; otherwise everything
 * gathered is zipped to the response and the folder is cleared, also on failure.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Amazon.S3;
using Amazon;
using Amazon.S3.Transfer;
using Amazon.S3.Model;
using System.Text;
using Amazon.S3.IO;
using MainWebsite;
using MainWebsite.Page_Class;
using MainWebsite.DataClass;
using System.IO;
using System.Net;
using Ionic.Zip;

public partial class DownloadQUATALORFile : System.Web.UI.Page
{

    /// <summary>
    /// Database helper for the description, FM number and other scalar queries in the id loop;
    /// Page_Load calls DnaLink on it before any of them run.
    /// </summary>
    PribevioSqlDB db = new PribevioSqlDB();

    /// <summary>
    /// Credential pair for S3Client, the client that checks whether objects exist in the bucket
    /// named by s3Bucket.
    /// </summary>
    string accessKey = "YOUR_ACCESS_KEY";
    string secretAccessKey = "YOUR_SECRET_ACCESS_KEY";

    string filePath = @"C:\viewer3";
    /// <summary>
    /// Bucket name that starts every existence check made with S3Client; S3FileInfo is given this
    /// name joined with a folder path, for example s3Bucket + /HeartImages.
    /// </summary>
    string s3Bucket = "example-media-bucket";
    /// <summary>
    /// Endpoint from the S3ServiceURL app setting; Page_Load copies it into s3Config before
    /// building S3Client, so the client and the HTTP URLs below point at the same service.
    /// </summary>
    string serviceUrl = System.Configuration.ConfigurationManager.AppSettings["S3ServiceURL"];
    /// <summary>
    /// Public URL prefix for the first bucket: service URL, bucket name and a trailing slash.
    /// Downloads append the same folder and file name that the matching existence check used, for
    /// example HeartImages/ plus the id and .jpg, so the two must be kept in step when a folder
    /// changes.
    /// </summary>
    string urls3 = System.Configuration.ConfigurationManager.AppSettings["S3ServiceURL"] + "/example-media-bucket/";
    /// <summary>
    /// Only an empty config here; Page_Load sets its ServiceURL before the client is created.
    /// </summary>
    AmazonS3Config s3Config = new AmazonS3Config();

    /// <summary>
    /// Null until Page_Load builds it, which happens before the first S3FileInfo is made.
    /// </summary>
    AmazonS3Client S3Client;
    StringBuilder sb = new StringBuilder();

    /// <summary>
    /// Credential pair for S3Client_NEW, which checks existence in the second bucket.
    /// </summary>
    string accessKey_NEW = "YOUR_ACCESS_KEY_NEW";
    string secretAccessKey_NEW = "YOUR_SECRET_ACCESS_KEY_NEW";

    /// <summary>
    /// Second bucket: per-id folders under B2B/imaged and B2C/imaged with fixed file names, rough
    /// folders keyed by repCertNo, and flat folders keyed by id or report number such as PLOTTING,
    /// TWEEZER and CERTPDF.
    /// </summary>
    string s3Bucket_NEW = "example-asset-bucket";

    /// <summary>
    /// Read from the same S3ServiceURL setting as serviceUrl, so both clients talk to one endpoint
    /// and differ only in credentials and bucket.
    /// </summary>
    string serviceUrl_NEW = System.Configuration.ConfigurationManager.AppSettings["S3ServiceURL"];
    /// <summary>
    /// Public URL prefix for the second bucket; the B2B, B2C and rough prefixes built for each id
    /// extend it.
    /// </summary>
    string S3_Access_Url_NEW = System.Configuration.ConfigurationManager.AppSettings["S3ServiceURL"] + "/example-asset-bucket/";
    AmazonS3Config s3Config_NEW = new AmazonS3Config();
    AmazonS3Client S3Client_NEW;



    // Every download is gathered in the one ~/Download folder, zipped and then emptied, so one runs at a time.
    static readonly object DownloadFolderLock = new object();

    /// <summary>
    /// Runs the whole download on each request. Order of work: build both storage clients, take
    /// DownloadFolderLock, check that the folder named by flName exists, loop over the ids in pid
    /// fetching files into ~/Download, run the stock export once for all ids, then either redirect
    /// when nothing was gathered or zip the folder to the response and empty it. The catch empties
    /// the folder on any failure and the finally always releases the lock.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // Site-relative path from flName. It is only mapped and tested for existence; a missing
        // directory sends the user back without fetching anything.
        string stockFolderPath = Request.QueryString["flName"];
        string strscript = String.Empty;

        db.DnaLink();
        s3Config.ServiceURL = serviceUrl;
        // Reassigned for every id inside the loop.
        string repCertNo = string.Empty;
        // S3FileInfo needs a ready client, so both clients are built before the lock and the loop.
        S3Client = new AmazonS3Client(accessKey, secretAccessKey, s3Config);


        s3Config_NEW.ServiceURL = serviceUrl_NEW;

        S3Client_NEW = new AmazonS3Client(accessKey_NEW, secretAccessKey_NEW, s3Config_NEW);



        // The shared staging folder. It is archived as a whole and emptied by the catch, so
        // anything this request places in it ends up in the zip or is deleted.
        DirectoryInfo di1 = new DirectoryInfo(HttpContext.Current.Server.MapPath("~/" + "Download" + "/"));

        // StockType; only the exact value FMSTOCK changes behavior, choosing the FM_NO-led
        // description and the FMSTOCK export type. Any other value, including none, takes the
        // report-number path.
        string module = Request.QueryString["StockType"];
        // Entered before the try so the finally only releases a lock that was actually taken. It
        // is held for the whole request, network downloads included, so a second request waits
        // until this one has zipped or cleared the folder.
        System.Threading.Monitor.Enter(DownloadFolderLock);
        try
        {




            // Disposed at the end of the using block even when Save or Response.End throws.
            using (ZipFile zip = new ZipFile())
            {
                // Entry names use the alternate encoding only when the default one cannot
                // represent them; file names here are built from database descriptions, so they
                // can hold any characters the columns hold.
                zip.AlternateEncodingUsage = ZipOption.AsNecessary;

                DirectoryInfo di = new DirectoryInfo(HttpContext.Current.Server.MapPath(stockFolderPath));

                if (di.Exists)
                {


                    // Comma-separated packet ids. With null or empty pid the id loop and the stock
                    // export are both skipped, and the empty-folder test below then decides
                    // between redirect and zip.
                    string qStockId = Request.QueryString["pid"];
                    if ((qStockId != "") && qStockId != null)
                    {
                        string[] qst_id;

                        // Ids are not trimmed, so a space after a comma stays part of the id and
                        // flows into every key, URL and query. The number of ids decides
                        // throughout the loop whether a single file is sent at once (one id) or
                        // left for the zip (two or more).
                        qst_id = qStockId.Split(',');
                        int lengthstring = qst_id.Length;
                        for (int i = 0; i < qst_id.Length; i++)
                        {
                            // First eight characters of the id plus a trailing 0, used as the key
                            // of the rough image and rough video: id ABCDEFGH12 gives ABCDEFGH0.
                            // An id shorter than eight characters makes Substring throw, which
                            // ends the whole request in the outer catch.
                            repCertNo = qst_id[i].ToString().Substring(0, 8) + "0";

                            string str_id = qst_id[i].ToString();
                            // Report number for the id; it keys the plotting GIF and the regular
                            // and Type IIA certificate PDFs, whereas most image files are keyed by
                            // the id itself.
                            string reportNo = DataQuery.GetReportNo(str_id);
                            string rotateImageName = str_id;
                            // Candidate objects in the first bucket. Each pairs S3Client with the
                            // bucket plus a folder path and a file name built from the id; nothing
                            // is fetched here, and each Exists read in the branches below asks the
                            // service whether that object is present.
                            S3FileInfo s3FileInfo = new S3FileInfo(S3Client, s3Bucket + "/viewer3/RealImages", str_id + ".jpg");
                            S3FileInfo s3FileInfoT = new S3FileInfo(S3Client, s3Bucket + "/RealImages", str_id + ".jpg");
                            S3FileInfo s3FileInfoTNew = new S3FileInfo(S3Client, s3Bucket + "/viewer4/RealImages", str_id + ".jpg");
                            S3FileInfo s3FileInfoT_HeartSmall = new S3FileInfo(S3Client, s3Bucket + "/HeartImages", str_id + ".jpg");

                            S3FileInfo s3FileInfoT_ArrowSmall = new S3FileInfo(S3Client, s3Bucket + "/ArrowImages", str_id + ".jpg");

                            S3FileInfo s3FileInfoT_AssetSmall = new S3FileInfo(S3Client, s3Bucket + "/AssetScopeImages", str_id + ".jpg");

                            S3FileInfo s3FileInfoT_Plotting = new S3FileInfo(S3Client, s3Bucket + "/PlottingImages", str_id + ".gif");
                            // Plotting exists under two names in one folder: the report number,
                            // which every branch checks first, and the id as fallback.
                            S3FileInfo s3FileInfoT_Plotting_Before_Report = new S3FileInfo(S3Client, s3Bucket + "/PlottingImages", reportNo + ".gif");
                            S3FileInfo s3FileInfoTN = new S3FileInfo(S3Client, s3Bucket + "/Office_Light_Black_BG", str_id + ".jpg");

                            S3FileInfo s3FileInfoTN_IDEAL = new S3FileInfo(S3Client, s3Bucket + "/IDEAL_White_BG", str_id + ".jpg");
                            S3FileInfo s3FileInfoT_FLS = new S3FileInfo(S3Client, s3Bucket + "/FlsImages", str_id + ".jpg");
                            S3FileInfo s3FileInfoTNF1 = new S3FileInfo(S3Client, s3Bucket + "/Dark_Field_White_BG", str_id + ".jpg");
                            // Two video folders, Mov and MP4, plus the viewer3 and viewer4
                            // MP4_Videos folders; the video block below tries them in a fixed
                            // order.
                            S3FileInfo s3FileInfoTV = new S3FileInfo(S3Client, s3Bucket + "/Mov", str_id + ".mp4");
                            S3FileInfo s3FileInfoTR = new S3FileInfo(S3Client, s3Bucket + "/MP4", str_id + ".mp4");
                            S3FileInfo s3FileInfoTRNew = new S3FileInfo(S3Client, s3Bucket + "/viewer4/MP4_Videos", str_id + ".mp4");
                            S3FileInfo s3FileInfoTR3NEW = new S3FileInfo(S3Client, s3Bucket + "/viewer3/MP4_Videos", str_id + ".mp4");
                            // The rough image and rough video page are keyed by repCertNo, not by
                            // the id, so ids that share their first eight characters share these
                            // files.
                            S3FileInfo s3RoughImage = new S3FileInfo(S3Client, s3Bucket + "/MFG/RoughImages", repCertNo + ".jpg");
                            S3FileInfo s3FileInfMFGO = new S3FileInfo(S3Client, s3Bucket + "/MFG/RoughVideo", repCertNo + ".html");

                            S3FileInfo s3FileInfPlan = new S3FileInfo(S3Client, s3Bucket + "/MFG/PlanImages", str_id + ".png");

                            // URL prefixes for the second bucket's per-id folders; downloads
                            // append the id, a slash and a fixed file name such as still.jpg or
                            // video.mp4.
                            string B2BS3_Access_Url = S3_Access_Url_NEW + "B2B/imaged/";
                            string B2cS3_Access_Url = S3_Access_Url_NEW + "B2C/imaged/";
                            string Rough_S3_Access_Url = S3_Access_Url_NEW + "ROUGH/ROUGH_JS/imaged/";
                            string Rough_S3_Access_Url_json = S3_Access_Url_NEW + "ROUGH/ROUGH_JSON/imaged/";

                            // Candidates in the second bucket. Most live in a folder named after
                            // the id and carry fixed file names, so the folder path varies per id
                            // while the file name does not, the reverse of the first bucket's
                            // layout.
                            S3FileInfo s3FileInfoB2B = new S3FileInfo(S3Client_NEW, s3Bucket_NEW + "/B2B/imaged/" + str_id, "still.jpg");
                            S3FileInfo s3FileInfoB2C = new S3FileInfo(S3Client_NEW, s3Bucket_NEW + "/B2C/imaged/" + str_id, "still.jpg");
                            S3FileInfo s3FileInfoT_HeartSmallB2B = new S3FileInfo(S3Client_NEW, s3Bucket_NEW + "/B2B/imaged/" + str_id, "Heart_Black_BG.jpg");
                            S3FileInfo s3FileInfoT_ArrowSmallB2B = new S3FileInfo(S3Client_NEW, s3Bucket_NEW + "/B2B/imaged/" + str_id, "Arrow_Black_BG.jpg");
                            S3FileInfo s3FileInfoT_AssetSmallB2B = new S3FileInfo(S3Client_NEW, s3Bucket_NEW + "/B2B/imaged/" + str_id, "ASET_White_BG.jpg");
                            S3FileInfo s3FileInfoT_PlottingB2B = new S3FileInfo(S3Client_NEW, s3Bucket_NEW + "/PLOTTING", str_id + ".gif");
                            S3FileInfo s3FileInfoT_PlottingB2B_Before = new S3FileInfo(S3Client_NEW, s3Bucket_NEW + "/PLOTTING", reportNo + ".gif");
                            S3FileInfo s3FileInfoT_AssetSmallDarkField = new S3FileInfo(S3Client_NEW, s3Bucket_NEW + "/B2B/imaged/" + str_id, "Dark_Field_White_BG.jpg");
                            S3FileInfo s3FileInfoT_AssetSmallIdeal = new S3FileInfo(S3Client_NEW, s3Bucket_NEW + "/B2B/imaged/" + str_id, "IDEAL_White_BG.jpg");
                            S3FileInfo s3FileInfoT_FlsB2B = new S3FileInfo(S3Client_NEW, s3Bucket_NEW + "/B2B/imaged/" + str_id, "fluorescence.jpg");
                            S3FileInfo HA_FlsB2C = new S3FileInfo(S3Client_NEW, s3Bucket_NEW + "/B2B/imaged/" + str_id, "Office_Light_Black_BG.jpg");
                            S3FileInfo HA_FlsB2CDarkField = new S3FileInfo(S3Client_NEW, s3Bucket_NEW + "/B2B/imaged/" + str_id, "Dark_Field_White_BG.jpg");
                            S3FileInfo s3FileInfoTVB2B = new S3FileInfo(S3Client_NEW, s3Bucket_NEW + "/B2B/imaged/" + str_id, "video.mp4");
                            S3FileInfo s3FileInfoTVB2C = new S3FileInfo(S3Client_NEW, s3Bucket_NEW + "/B2C/imaged/" + str_id, "video.mp4");

                            // Rough files in the second bucket use repCertNo both as folder and as
                            // file name, for example
                            // ROUGH/ROUGH_JS/imaged/ABCDEFGH0/ABCDEFGH0.jpg.
                            S3FileInfo ROUGH_JS = new S3FileInfo(S3Client_NEW, s3Bucket_NEW + "/ROUGH/ROUGH_JS/imaged/" + repCertNo, repCertNo + ".jpg");
                            S3FileInfo ROUGH_JSON_Json_JS = new S3FileInfo(S3Client_NEW, s3Bucket_NEW + "/ROUGH/ROUGH_JSON/imaged/" + repCertNo, repCertNo + ".jpg");
                            S3FileInfo ROUGH_JSON_Json_HTML = new S3FileInfo(S3Client_NEW, s3Bucket_NEW + "/ROUGH/ROUGH_JSON/imaged/" + repCertNo, repCertNo + ".html");

                            // Flat folders in the second bucket keyed by the id; these kinds have
                            // no counterpart in the first bucket.
                            S3FileInfo s3FileInfPlanB2B = new S3FileInfo(S3Client_NEW, s3Bucket_NEW + "/SARINPLAN", str_id + ".png");
                            S3FileInfo s3FileInfTweeze = new S3FileInfo(S3Client_NEW, s3Bucket_NEW + "/TWEEZER", str_id + ".mp4");
                            S3FileInfo s3FileInfHand = new S3FileInfo(S3Client_NEW, s3Bucket_NEW + "/HAND_VIDEO", str_id + ".mp4");
                            S3FileInfo s3FileInfShadecard = new S3FileInfo(S3Client_NEW, s3Bucket_NEW + "/SHADE_CARD", str_id + ".mp4");
                            S3FileInfo s3FileInfoPrshthtc = new S3FileInfo(S3Client_NEW, s3Bucket_NEW + "/HAND_IMAGE", str_id + ".jpg");


                            string reportno = String.Empty;
                            // Chooses which number leads the description: FM_NO for FMSTOCK,
                            // REPORT_NO otherwise. The remaining columns are joined by single
                            // spaces, with a dash standing in for each null.
                            if (module == "FMSTOCK")
                            {
                                // Single quotes in the id are doubled before it goes inside the
                                // SQL literal, so an id such as A'1 is matched as the text A'1.
                                reportno = Convert.ToString(db.ExecuteMyScalar("SELECT (ISNULL(FM_NO,'') + ' '+ DBO.GET_SHAPE_TOOLTIP('SHAPE',SHAPE) +' '+ CAST(CTS AS VARCHAR(10)) + ' '+ ISNULL(COLOR,'-') + ' ' + ISNULL(PURITY,'-') + ' ' + ISNULL(CUT,'-') +' ' +  ISNULL(POLISH,'-')  + ' ' + ISNULL(SYMM,'-') + ' ' + ISNULL(FLS,'-') + ' '+ ISNULL(LAB,'-')) AS DESCRIPTION FROM STOCK WHERE PACKET_NO='" + str_id.Replace("'", "''") + "'"));
                            }
                            else
                            {
                                reportno = Convert.ToString(db.ExecuteMyScalar("SELECT (REPORT_NO + ' '+ DBO.GET_SHAPE_TOOLTIP('SHAPE',SHAPE) +' '+ CAST(CTS AS VARCHAR(10)) + ' '+ ISNULL(COLOR,'-') + ' ' + ISNULL(PURITY,'-') + ' ' + ISNULL(CUT,'-') +' ' +  ISNULL(POLISH,'-')  + ' ' + ISNULL(SYMM,'-') + ' ' + ISNULL(FLS,'-') + ' '+ ISNULL(LAB,'-')) AS DESCRIPTION FROM STOCK WHERE PACKET_NO='" + str_id.Replace("'", "''") + "'"));
                            }
                            // FM number, or empty when the column is null. A non-empty value
                            // steers certificate handling to the FM certificate instead of the
                            // regular one.
                            string fmid = Convert.ToString(db.ExecuteMyScalar("SELECT ISNULL(FM_NO,'') FROM STOCK WHERE PACKET_NO='" + str_id.Replace("'", "''") + "'"));

                            // File-name form of the description: spaces become underscores and
                            // asterisks are dropped, so A1 X 1.5 D becomes A1_X_1.5_D. Every file
                            // for this id is named with it; two ids with the same description
                            // write to the same name, and for files written by client.DownloadFile
                            // the later one replaces the earlier.
                            string reportno_1 = reportno.Replace(" ", "_").Replace("*", "");

                            // DownloadImage is handed the shared WebClient, a source URL, both
                            // description forms and a kind label. The single-file sends below look
                            // for a file named with that label and reportno_1 (.jpg, or .gif for
                            // plotting) in the Download folder, so those sends only find what
                            // DownloadImage writes under that name.
                            ShareStock shares = new ShareStock();
                            // One WebClient serves every download for this id and is disposed when
                            // the id is done, also when the certificate catch continues to the
                            // next id.
                            using (WebClient client = new WebClient())
                            {

                                // The downloadfile value is tested in order: the images/all
                                // branch, then exact single kinds, then any comma list. A value
                                // containing images takes the first branch even with commas, so
                                // images,FaceUp fetches the standard image set and not FaceUp. A
                                // missing parameter leaves Convert.ToString with null, and
                                // Contains throws into the outer catch.
                                if (Convert.ToString(Request.QueryString["downloadfile"]).Contains("images") || Convert.ToString(Request.QueryString["downloadfile"]) == "all")
                                {

                                    // Here each kind is a chain of fallbacks: the first source
                                    // whose Exists is true is downloaded and later ones are not
                                    // checked. For the main still the order is RealImages,
                                    // viewer4/RealImages, then the second bucket's B2B still.
                                    if (s3FileInfoT.Exists)
                                    {
                                        shares.DownloadImage(client, urls3 + "RealImages/" + str_id + ".jpg", reportno_1, reportno, "Real");
                                    }
                                    else if (s3FileInfoTNew.Exists)
                                    {
                                        shares.DownloadImage(client, urls3 + "viewer4/RealImages/" + str_id + ".jpg", reportno_1, reportno, "Real");
                                    }
                                    else if (s3FileInfoB2B.Exists)
                                    {
                                        shares.DownloadImage(client, B2BS3_Access_Url + str_id + "/still.jpg", reportno_1, reportno, "Real");
                                    }
                                    // Plotting tries four sources: report-number name then id name
                                    // in the first bucket, then the same two in the second
                                    // bucket's PLOTTING folder.
                                    if (s3FileInfoT_Plotting_Before_Report.Exists)
                                    {
                                        shares.DownloadImage(client, urls3 + "PlottingImages/" + reportNo + ".gif", reportno_1, reportno, "Plotting");
                                    }
                                    else if (s3FileInfoT_Plotting.Exists)
                                    {
                                        shares.DownloadImage(client, urls3 + "PlottingImages/" + str_id + ".gif", reportno_1, reportno, "Plotting");
                                    }
                                    else if (s3FileInfoT_PlottingB2B_Before.Exists)
                                    {
                                        shares.DownloadImage(client, S3_Access_Url_NEW + "PLOTTING/" + reportNo + ".gif", reportno_1, reportno, "Plotting");
                                    }

                                    else if (s3FileInfoT_PlottingB2B.Exists)
                                    {
                                        shares.DownloadImage(client, S3_Access_Url_NEW + "PLOTTING/" + str_id + ".gif", reportno_1, reportno, "Plotting");
                                    }
                                    // Arrow and heart each try the first bucket's own folder, then
                                    // the B2B file with the black background name.
                                    if (s3FileInfoT_ArrowSmall.Exists)
                                    {
                                        shares.DownloadImage(client, urls3 + "ArrowImages/" + str_id + ".jpg", reportno_1, reportno, "Arrow");
                                    }

                                    else if (s3FileInfoT_ArrowSmallB2B.Exists)
                                    {
                                        shares.DownloadImage(client, B2BS3_Access_Url + str_id + "/Arrow_Black_BG.jpg", reportno_1, reportno, "Arrow");
                                    }

                                    if (s3FileInfoT_HeartSmall.Exists)
                                    {
                                        shares.DownloadImage(client, urls3 + "HeartImages/" + str_id + ".jpg", reportno_1, reportno, "Heart");
                                    }
                                    else if (s3FileInfoT_HeartSmallB2B.Exists)
                                    {
                                        shares.DownloadImage(client, B2BS3_Access_Url + str_id + "/Heart_Black_BG.jpg", reportno_1, reportno, "Heart");
                                    }


                                    if (s3FileInfoT_AssetSmall.Exists)
                                    {
                                        shares.DownloadImage(client, urls3 + "AssetScopeImages/" + str_id + ".jpg", reportno_1, reportno, "Asset");
                                    }
                                    else if (s3FileInfoT_AssetSmallB2B.Exists)
                                    {
                                        shares.DownloadImage(client, B2BS3_Access_Url + str_id + "/ASET_White_BG.jpg", reportno_1, reportno, "Asset");
                                    }


                                    // These video checks sit inside the images branch, so they
                                    // apply only when the value also contains images;
                                    // images,VideoTrader fetches the trader video here because its
                                    // comma keeps the later video block from running.
                                    if (Convert.ToString(Request.QueryString["downloadfile"]).Contains("VideoTrader"))
                                    {
                                        if (s3FileInfoTV.Exists)
                                        {
                                            // Videos are written directly with WebClient under the
                                            // VideoT_ name in the Download folder; DownloadFile
                                            // replaces an existing file of that name.
                                            client.DownloadFile(urls3 + "Mov/" + str_id + ".mp4", Server.MapPath("~/" + "Download" + "/" + "DiaDna_VideoT_" + reportno_1 + ".mp4"));
                                        }
                                        else if (s3FileInfoTRNew.Exists)
                                        {
                                            client.DownloadFile(urls3 + "viewer4/MP4_Videos/" + str_id + ".mp4", Server.MapPath("~/" + "Download" + "/" + "DiaDna_VideoT_" + reportno_1 + ".mp4"));
                                        }
                                        else if (s3FileInfoTVB2B.Exists)
                                        {
                                            client.DownloadFile(B2BS3_Access_Url + str_id + "/video.mp4", Server.MapPath("~/" + "Download" + "/" + "DiaDna_VideoT_" + reportno_1 + ".mp4"));

                                        }
                                    }
                                    // Retail video has two sources and its own VideoR_ name, so
                                    // the trader and retail videos of one id can sit side by side.
                                    if (Convert.ToString(Request.QueryString["downloadfile"]).Contains("VideoRetail"))
                                    {
                                        if (s3FileInfoTR3NEW.Exists)
                                        {
                                            client.DownloadFile(urls3 + "viewer3/MP4_Videos/" + str_id + ".mp4", Server.MapPath("~/" + "Download" + "/" + "DiaDna_VideoR_" + reportno_1 + ".mp4"));
                                        }

                                        else if (s3FileInfoTVB2C.Exists)
                                        {
                                            client.DownloadFile(B2cS3_Access_Url + str_id + "/video.mp4", Server.MapPath("~/" + "Download" + "/" + "DiaDna_VideoR_" + reportno_1 + ".mp4"));
                                        }


                                    }

                                }

                                else if (Convert.ToString(Request.QueryString["downloadfile"]) == "Real")
                                {
                                    // The exact value Real fetches only the main still, with the
                                    // same fallbacks as the images branch.
                                    if (s3FileInfoT.Exists)
                                    {
                                        shares.DownloadImage(client, urls3 + "RealImages/" + str_id + ".jpg", reportno_1, reportno, "Real");
                                    }
                                    else if (s3FileInfoTNew.Exists)
                                    {
                                        shares.DownloadImage(client, urls3 + "viewer4/RealImages/" + str_id + ".jpg", reportno_1, reportno, "Real");
                                    }
                                    else if (s3FileInfoB2B.Exists)
                                    {
                                        shares.DownloadImage(client, B2BS3_Access_Url + str_id + "/still.jpg", reportno_1, reportno, "Real");
                                    }
                                    // With exactly one id the still is streamed at once and the
                                    // Download folder emptied; the response is closed, so the zip
                                    // stage later finds an empty folder. With more ids the file
                                    // waits for the zip.
                                    if (qst_id.Length == 1)
                                    {
                                        DownLoadFileFromServer("DiaDna_Real_" + reportno_1 + ".jpg", Server.MapPath("~/" + "Download" + "/" + "DiaDna_Real_" + reportno_1 + ".jpg"));
                                    }
                                }
                                else if (Convert.ToString(Request.QueryString["downloadfile"]) == "RealImage1")
                                {
                                    // RealImage1 is handled exactly like Real.
                                    if (s3FileInfoT.Exists)
                                    {
                                        shares.DownloadImage(client, urls3 + "RealImages/" + str_id + ".jpg", reportno_1, reportno, "Real");
                                    }
                                    else if (s3FileInfoTNew.Exists)
                                    {
                                        shares.DownloadImage(client, urls3 + "viewer4/RealImages/" + str_id + ".jpg", reportno_1, reportno, "Real");
                                    }
                                    else if (s3FileInfoB2B.Exists)
                                    {
                                        shares.DownloadImage(client, B2BS3_Access_Url + str_id + "/still.jpg", reportno_1, reportno, "Real");
                                    }
                                    if (qst_id.Length == 1)
                                    {
                                        DownLoadFileFromServer("DiaDna_Real_" + reportno_1 + ".jpg", Server.MapPath("~/" + "Download" + "/" + "DiaDna_Real_" + reportno_1 + ".jpg"));
                                    }
                                }
                                else if (Convert.ToString(Request.QueryString["downloadfile"]) == "RealImage2")
                                {

                                    // RealImage2 is the retail still: viewer3/RealImages first,
                                    // then the B2C folder, saved under the Real_R label and sent
                                    // under the matching Real_R_ name.
                                    if (s3FileInfo.Exists)
                                    {
                                        shares.DownloadImage(client, urls3 + "viewer3/RealImages/" + str_id + ".jpg", reportno_1, reportno, "Real_R");
                                    }
                                    else if (s3FileInfoB2C.Exists)
                                    {
                                        shares.DownloadImage(client, B2cS3_Access_Url + str_id + "/still.jpg", reportno_1, reportno, "Real_R");
                                    }
                                    if (qst_id.Length == 1)
                                    {
                                        DownLoadFileFromServer("DiaDna_Real_R_" + reportno_1 + ".jpg", Server.MapPath("~/" + "Download" + "/" + "DiaDna_Real_R_" + reportno_1 + ".jpg"));
                                    }
                                }

                                else if (Convert.ToString(Request.QueryString["downloadfile"]).ToLower() == "heart" || Convert.ToString(Request.QueryString["downloadfile"]).ToLower() == "arrow")
                                {
                                    // heart and arrow are compared without regard to case, and
                                    // either one fetches both the heart and the arrow image. This
                                    // branch has no single-file send, so even one id ends in the
                                    // zip.
                                    if (s3FileInfoT_HeartSmall.Exists)
                                    {
                                        shares.DownloadImage(client, urls3 + "HeartImages/" + str_id + ".jpg", reportno_1, reportno, "Heart");
                                    }
                                    else if (s3FileInfoT_HeartSmallB2B.Exists)
                                    {
                                        shares.DownloadImage(client, B2BS3_Access_Url + str_id + "/Heart_Black_BG.jpg", reportno_1, reportno, "Heart");
                                    }


                                    if (s3FileInfoT_ArrowSmall.Exists)
                                    {
                                        shares.DownloadImage(client, urls3 + "ArrowImages/" + str_id + ".jpg", reportno_1, reportno, "Arrow");
                                    }

                                    else if (s3FileInfoT_ArrowSmallB2B.Exists)
                                    {
                                        shares.DownloadImage(client, B2BS3_Access_Url + str_id + "/Arrow_Black_BG.jpg", reportno_1, reportno, "Arrow");
                                    }

                                }

                                else if (Convert.ToString(Request.QueryString["downloadfile"]) == "AssetScope")
                                {
                                    // AssetScope tries the AssetScopeImages folder, then the B2B
                                    // ASET_White_BG file.
                                    if (s3FileInfoT_AssetSmall.Exists)
                                    {
                                        shares.DownloadImage(client, urls3 + "AssetScopeImages/" + str_id + ".jpg", reportno_1, reportno, "AssetScope");
                                    }
                                    else if (s3FileInfoT_AssetSmallB2B.Exists)
                                    {
                                        shares.DownloadImage(client, B2BS3_Access_Url + str_id + "/ASET_White_BG.jpg", reportno_1, reportno, "Asset");
                                    }
                                    if (qst_id.Length == 1)
                                    {
                                        DownLoadFileFromServer("DiaDna_AssetScope_" + reportno_1 + ".jpg", Server.MapPath("~/" + "Download" + "/" + "DiaDna_AssetScope_" + reportno_1 + ".jpg"));
                                    }
                                }
                                else if (Convert.ToString(Request.QueryString["downloadfile"]) == "Ploating")
                                {
                                    // The value Ploating selects plotting; the same spelling is
                                    // matched in comma lists below.
                                    if (s3FileInfoT_Plotting_Before_Report.Exists)
                                    {
                                        shares.DownloadImage(client, urls3 + "PlottingImages/" + reportNo + ".gif", reportno_1, reportno, "Plotting");
                                    }
                                    else if (s3FileInfoT_Plotting.Exists)
                                    {
                                        shares.DownloadImage(client, urls3 + "PlottingImages/" + str_id + ".gif", reportno_1, reportno, "Plotting");
                                    }
                                    else if (s3FileInfoT_PlottingB2B_Before.Exists)
                                    {
                                        shares.DownloadImage(client, S3_Access_Url_NEW + "PLOTTING/" + reportNo + ".gif", reportno_1, reportno, "Plotting");
                                    }
                                    else if (s3FileInfoT_PlottingB2B.Exists)
                                    {
                                        shares.DownloadImage(client, S3_Access_Url_NEW + "PLOTTING/" + str_id + ".gif", reportno_1, reportno, "Plotting");
                                    }

                                    if (qst_id.Length == 1)
                                    {
                                        DownLoadFileFromServer("DiaDna_Plotting_" + reportno_1 + ".gif", Server.MapPath("~/" + "Download" + "/" + "DiaDna_Plotting_" + reportno_1 + ".gif"));
                                    }
                                }
                                else if (Convert.ToString(Request.QueryString["downloadfile"]) == "FaceUp")
                                {
                                    // FaceUp reads the first bucket's Dark_Field_White_BG folder
                                    // and falls back to the B2B Dark_Field_White_BG file.
                                    if (s3FileInfoTNF1.Exists)
                                    {
                                        shares.DownloadImage(client, urls3 + "Dark_Field_White_BG/" + str_id + ".jpg", reportno_1, reportno, "FaceUp");
                                    }
                                    else if (s3FileInfoT_AssetSmallDarkField.Exists)
                                    {
                                        shares.DownloadImage(client, B2BS3_Access_Url + str_id + "/Dark_Field_White_BG.jpg", reportno_1, reportno, "FaceUp");
                                    }

                                    if (qst_id.Length == 1)
                                    {
                                        DownLoadFileFromServer("DiaDna_FaceUp_" + reportno_1 + ".jpg", Server.MapPath("~/" + "Download" + "/" + "DiaDna_FaceUp_" + reportno_1 + ".jpg"));
                                    }
                                }
                                else if (Convert.ToString(Request.QueryString["downloadfile"]) == "DarkField")
                                {
                                    // DarkField reads the first bucket's Office_Light_Black_BG
                                    // folder and falls back to the same B2B Dark_Field_White_BG
                                    // file that FaceUp uses, so for an id found only in the second
                                    // bucket both kinds carry one picture under two names.
                                    if (s3FileInfoTN.Exists)
                                    {
                                        shares.DownloadImage(client, urls3 + "Office_Light_Black_BG/" + str_id + ".jpg", reportno_1, reportno, "DarkField");
                                    }
                                    else if (s3FileInfoT_AssetSmallDarkField.Exists)
                                    {
                                        shares.DownloadImage(client, B2BS3_Access_Url + str_id + "/Dark_Field_White_BG.jpg", reportno_1, reportno, "DarkField");
                                    }

                                    if (qst_id.Length == 1)
                                    {
                                        DownLoadFileFromServer("DiaDna_DarkField_" + reportno_1 + ".jpg", Server.MapPath("~/" + "Download" + "/" + "DiaDna_DarkField_" + reportno_1 + ".jpg"));
                                    }
                                }

                                else if (Convert.ToString(Request.QueryString["downloadfile"]) == "IdealScope")
                                {
                                    // IdealScope tries the IDEAL_White_BG folder, then the B2B
                                    // IDEAL_White_BG file.
                                    if (s3FileInfoTN_IDEAL.Exists)
                                    {
                                        shares.DownloadImage(client, urls3 + "IDEAL_White_BG/" + str_id + ".jpg", reportno_1, reportno, "IdealScope");
                                    }
                                    else if (s3FileInfoT_AssetSmallIdeal.Exists)
                                    {
                                        shares.DownloadImage(client, B2BS3_Access_Url + str_id + "/IDEAL_White_BG.jpg", reportno_1, reportno, "IdealScope");
                                    }

                                    if (qst_id.Length == 1)
                                    {
                                        DownLoadFileFromServer("DiaDna_IdealScope_" + reportno_1 + ".jpg", Server.MapPath("~/" + "Download" + "/" + "DiaDna_IdealScope_" + reportno_1 + ".jpg"));
                                    }
                                }

                                else if (Convert.ToString(Request.QueryString["downloadfile"]) == "Flourances")
                                {
                                    // Flourances, spelled as the query value spells it, fetches
                                    // the fluorescence image from FlsImages or the B2B
                                    // fluorescence.jpg.
                                    if (s3FileInfoT_FLS.Exists)
                                    {
                                        shares.DownloadImage(client, urls3 + "FlsImages/" + str_id + ".jpg", reportno_1, reportno, "Flourances");
                                    }
                                    else if (s3FileInfoT_FlsB2B.Exists)
                                    {
                                        shares.DownloadImage(client, B2BS3_Access_Url + str_id + "/fluorescence.jpg", reportno_1, reportno, "Flourances");
                                    }
                                    if (qst_id.Length == 1)
                                    {
                                        DownLoadFileFromServer("DiaDna_Flourances_" + reportno_1 + ".jpg", Server.MapPath("~/" + "Download" + "/" + "DiaDna_Flourances_" + reportno_1 + ".jpg"));
                                    }
                                }
                                else if (Convert.ToString(Request.QueryString["downloadfile"]) == "RoughVideo")
                                {
                                    // The rough video is an HTML page keyed by repCertNo. These
                                    // two checks are independent rather than a fallback chain:
                                    // when both exist the second bucket's page is downloaded last
                                    // and replaces the first at the same path.
                                    if (s3FileInfMFGO.Exists)
                                    {
                                        client.DownloadFile(urls3 + "MFG/RoughVideo/" + repCertNo + ".html", Server.MapPath("~/" + "Download" + "/" + "DiaDna_Rough_video_" + reportno_1 + ".html"));
                                    }
                                    if (ROUGH_JSON_Json_HTML.Exists)
                                    {
                                        client.DownloadFile(Rough_S3_Access_Url_json + repCertNo + "/" + repCertNo + ".html", Server.MapPath("~/" + "Download" + "/" + "DiaDna_Rough_video_" + reportno_1 + ".html"));

                                    }
                                    if (qst_id.Length == 1)
                                    {
                                        // The browser is offered the description name with .html,
                                        // without the Rough_video_ prefix used on disk.
                                        DownLoadFileFromServer(reportno_1 + ".html", Server.MapPath("~/" + "Download" + "/" + "DiaDna_Rough_video_" + reportno_1 + ".html"));
                                    }

                                }
                                else if (Convert.ToString(Request.QueryString["downloadfile"]) == "RoughImages")
                                {

                                    // Rough image tries three repCertNo-keyed sources in turn:
                                    // MFG/RoughImages in the first bucket, then ROUGH_JS and
                                    // ROUGH_JSON in the second.
                                    if (s3RoughImage.Exists)
                                    {
                                        client.DownloadFile(urls3 + "MFG/RoughImages/" + repCertNo + ".jpg", Server.MapPath("~/" + "Download" + "/" + "DiaDna_Rough_Image_" + reportno_1 + ".jpg"));
                                    }
                                    else if (ROUGH_JS.Exists)
                                    {
                                        client.DownloadFile(Rough_S3_Access_Url + repCertNo + "/" + repCertNo + ".jpg", Server.MapPath("~/" + "Download" + "/" + "DiaDna_Rough_Image_" + reportno_1 + ".jpg"));
                                    }
                                    else if (ROUGH_JSON_Json_JS.Exists)
                                    {
                                        client.DownloadFile(Rough_S3_Access_Url_json + repCertNo + "/" + repCertNo + ".jpg", Server.MapPath("~/" + "Download" + "/" + "DiaDna_Rough_Image_" + reportno_1 + ".jpg"));

                                    }

                                    if (qst_id.Length == 1)
                                    {
                                        DownLoadFileFromServer(reportno_1 + ".jpg", Server.MapPath("~/" + "Download" + "/" + "DiaDna_Rough_Image_" + reportno_1 + ".jpg"));
                                    }
                                }
                                else if (Convert.ToString(Request.QueryString["downloadfile"]) == "Rough3dImages")
                                {

                                    // Rough3dImages fetches the plan PNG keyed by the id, from
                                    // MFG/PlanImages or the second bucket's plan folder.
                                    if (s3FileInfPlan.Exists)
                                    {
                                        client.DownloadFile(urls3 + "MFG/PlanImages/" + str_id + ".png", Server.MapPath("~/" + "Download" + "/" + "DiaDna_Plan_image_" + reportno_1 + ".png"));
                                    }

                                    else if (s3FileInfPlanB2B.Exists)
                                    {
                                        client.DownloadFile(S3_Access_Url_NEW + "SARINPLAN/" + str_id + ".png", Server.MapPath("~/" + "Download" + "/" + "DiaDna_Plan_image_" + reportno_1 + ".png"));
                                    }

                                    if (qst_id.Length == 1)
                                    {
                                        DownLoadFileFromServer(reportno_1 + ".png", Server.MapPath("~/" + "Download" + "/" + "DiaDna_Plan_image_" + reportno_1 + ".png"));
                                    }
                                }

                                else if (Convert.ToString(Request.QueryString["downloadfile"]) == "Prosthetic")
                                {
                                    // Prosthetic, ShadeCard, Hand and Tweezer exist only in the
                                    // second bucket and use their own prefixes; the name on disk
                                    // and the name offered to the browser are the same.
                                    if (s3FileInfoPrshthtc.Exists)
                                    {
                                        client.DownloadFile(S3_Access_Url_NEW + "HAND_IMAGE/" + str_id + ".jpg", Server.MapPath("~/" + "Download" + "/" + "Prosthetic_" + reportno_1 + ".jpg"));
                                    }

                                    if (qst_id.Length == 1)
                                    {
                                        DownLoadFileFromServer("Prosthetic_" + reportno_1 + ".jpg", Server.MapPath("~/" + "Download" + "/" + "Prosthetic_" + reportno_1 + ".jpg"));
                                    }
                                }

                                else if (Convert.ToString(Request.QueryString["downloadfile"]) == "ShadeCard")
                                {
                                    if (s3FileInfShadecard.Exists)
                                    {
                                        client.DownloadFile(S3_Access_Url_NEW + "SHADE_CARD/" + str_id + ".mp4", Server.MapPath("~/" + "Download" + "/" + "ShadeCard_" + reportno_1 + ".mp4"));
                                    }

                                    if (qst_id.Length == 1)
                                    {
                                        DownLoadFileFromServer("ShadeCard_" + reportno_1 + ".mp4", Server.MapPath("~/" + "Download" + "/" + "ShadeCard_" + reportno_1 + ".mp4"));
                                    }
                                }

                                else if (Convert.ToString(Request.QueryString["downloadfile"]) == "Hand")
                                {
                                    if (s3FileInfHand.Exists)
                                    {
                                        client.DownloadFile(S3_Access_Url_NEW + "HAND_VIDEO/" + str_id + ".mp4", Server.MapPath("~/" + "Download" + "/" + "Hand_" + reportno_1 + ".mp4"));
                                    }

                                    if (qst_id.Length == 1)
                                    {
                                        DownLoadFileFromServer("Hand_" + reportno_1 + ".mp4", Server.MapPath("~/" + "Download" + "/" + "Hand_" + reportno_1 + ".mp4"));
                                    }
                                }

                                else if (Convert.ToString(Request.QueryString["downloadfile"]) == "Tweezer")
                                {
                                    if (s3FileInfTweeze.Exists)
                                    {
                                        client.DownloadFile(S3_Access_Url_NEW + "TWEEZER/" + str_id + ".mp4", Server.MapPath("~/" + "Download" + "/" + "Tweezer_" + reportno_1 + ".mp4"));
                                    }

                                    if (qst_id.Length == 1)
                                    {
                                        DownLoadFileFromServer("Tweezer_" + reportno_1 + ".mp4", Server.MapPath("~/" + "Download" + "/" + "Tweezer_" + reportno_1 + ".mp4"));
                                    }
                                }
                                else if (Convert.ToString(Request.QueryString["downloadfile"]).Contains(","))
                                {
                                    // Comma list of kinds, each handled by the first matching test
                                    // below. Tokens are not trimmed: the Contains tests still
                                    // match a token like " FaceUp", but the exact Ploating test
                                    // and the exclusion list only match a token without spaces.
                                    string[] downfile_list = Convert.ToString(Request.QueryString["downloadfile"]).Split(',');
                                    // Tokens handled by the images branch or by the certificate,
                                    // video and stock blocks after this chain are skipped here so
                                    // they do not reach the generic folder case at the end.
                                    string[] downfileexclude_list = { "stock", "video", "certi", "images" };


                                    for (int filecount = 0; filecount < downfile_list.Length; filecount++)
                                    {
                                        // Each token has its own try, so a failed download for one
                                        // kind is dropped and the remaining tokens still run.
                                        try
                                        {
                                            if (Array.IndexOf(downfileexclude_list, downfile_list[filecount]) == -1)
                                            {

                                                if (Convert.ToString(downfile_list[filecount]) == "Ploating")
                                                {
                                                    if (s3FileInfoT_Plotting_Before_Report.Exists)
                                                    {
                                                        shares.DownloadImage(client, urls3 + "PlottingImages/" + reportNo + ".gif", reportno_1, reportno, "Plotting");
                                                    }
                                                    else if (s3FileInfoT_Plotting.Exists)
                                                    {
                                                        shares.DownloadImage(client, urls3 + "PlottingImages/" + str_id + ".gif", reportno_1, reportno, "Plotting");
                                                    }
                                                    else if (s3FileInfoT_PlottingB2B_Before.Exists)
                                                    {
                                                        shares.DownloadImage(client, S3_Access_Url_NEW + "PLOTTING/" + reportNo + ".gif", reportno_1, reportno, "Plotting");
                                                    }

                                                    else if (s3FileInfoT_PlottingB2B.Exists)
                                                    {
                                                        shares.DownloadImage(client, S3_Access_Url_NEW + "PLOTTING/" + str_id + ".gif", reportno_1, reportno, "Plotting");
                                                    }
                                                }
                                                else if (Convert.ToString(downfile_list[filecount]).Contains("Heart"))
                                                {
                                                    // A Heart token fetches both heart and arrow images,
                                                    // as the single heart/arrow value does. Tests run in
                                                    // order, so a token is claimed by the first one
                                                    // whose text it contains.
                                                    if (s3FileInfoT_HeartSmall.Exists)
                                                    {
                                                        shares.DownloadImage(client, urls3 + "HeartImages/" + str_id + ".jpg", reportno_1, reportno, "Heart");
                                                    }
                                                    else if (s3FileInfoT_HeartSmallB2B.Exists)
                                                    {
                                                        shares.DownloadImage(client, B2BS3_Access_Url + str_id + "/Heart_Black_BG.jpg", reportno_1, reportno, "Heart");
                                                    }


                                                    if (s3FileInfoT_ArrowSmall.Exists)
                                                    {
                                                        shares.DownloadImage(client, urls3 + "ArrowImages/" + str_id + ".jpg", reportno_1, reportno, "Arrow");
                                                    }

                                                    else if (s3FileInfoT_ArrowSmallB2B.Exists)
                                                    {
                                                        shares.DownloadImage(client, B2BS3_Access_Url + str_id + "/Arrow_Black_BG.jpg", reportno_1, reportno, "Arrow");
                                                    }

                                                }
                                                else if (Convert.ToString(downfile_list[filecount]).Contains("RealTrader") || Convert.ToString(downfile_list[filecount]).Contains("RealImage1"))
                                                {
                                                    // RealTrader and RealImage1 tokens give the main
                                                    // still; RealRetail and RealImage2 tokens give the
                                                    // retail still.
                                                    if (s3FileInfoT.Exists)
                                                    {
                                                        shares.DownloadImage(client, urls3 + "RealImages/" + str_id + ".jpg", reportno_1, reportno, "Real");
                                                    }
                                                    else if (s3FileInfoTNew.Exists)
                                                    {
                                                        shares.DownloadImage(client, urls3 + "viewer4/RealImages/" + str_id + ".jpg", reportno_1, reportno, "Real");
                                                    }
                                                    else if (s3FileInfoB2B.Exists)
                                                    {
                                                        shares.DownloadImage(client, B2BS3_Access_Url + str_id + "/still.jpg", reportno_1, reportno, "Real");
                                                    }

                                                }
                                                else if (Convert.ToString(downfile_list[filecount]).Contains("RealRetail") || Convert.ToString(downfile_list[filecount]).Contains("RealImage2"))
                                                {
                                                    if (s3FileInfo.Exists)
                                                    {
                                                        shares.DownloadImage(client, urls3 + "viewer3/RealImages/" + str_id + ".jpg", reportno_1, reportno, "Real_R");
                                                    }
                                                    else if (s3FileInfoB2C.Exists)
                                                    {
                                                        shares.DownloadImage(client, B2cS3_Access_Url + str_id + "/still.jpg", reportno_1, reportno, "Real_R");
                                                    }
                                                }
                                                else if (Convert.ToString(downfile_list[filecount]).Contains("VideoTrader"))
                                                {
                                                    // Video tokens in comma lists are fetched here,
                                                    // since the later video block skips any value that
                                                    // has a comma.
                                                    if (s3FileInfoTV.Exists)
                                                    {
                                                        client.DownloadFile(urls3 + "Mov/" + str_id + ".mp4", Server.MapPath("~/" + "Download" + "/" + "DiaDna_VideoT_" + reportno_1 + ".mp4"));
                                                    }
                                                    else if (s3FileInfoTRNew.Exists)
                                                    {
                                                        client.DownloadFile(urls3 + "viewer4/MP4_Videos/" + str_id + ".mp4", Server.MapPath("~/" + "Download" + "/" + "DiaDna_VideoT_" + reportno_1 + ".mp4"));
                                                    }
                                                    else if (s3FileInfoTVB2B.Exists)
                                                    {
                                                        client.DownloadFile(B2BS3_Access_Url + str_id + "/video.mp4", Server.MapPath("~/" + "Download" + "/" + "DiaDna_VideoT_" + reportno_1 + ".mp4"));

                                                    }
                                                }
                                                else if (Convert.ToString(downfile_list[filecount]).Contains("VideoRetail"))
                                                {
                                                    if (s3FileInfoTR3NEW.Exists)
                                                    {
                                                        client.DownloadFile(urls3 + "viewer3/MP4_Videos/" + str_id + ".mp4", Server.MapPath("~/" + "Download" + "/" + "DiaDna_VideoR_" + reportno_1 + ".mp4"));
                                                    }

                                                    else if (s3FileInfoTVB2C.Exists)
                                                    {
                                                        client.DownloadFile(B2cS3_Access_Url + str_id + "/video.mp4", Server.MapPath("~/" + "Download" + "/" + "DiaDna_VideoR_" + reportno_1 + ".mp4"));
                                                    }

                                                }
                                                else if (Convert.ToString(downfile_list[filecount]).Contains("FaceUp"))
                                                {
                                                    if (s3FileInfoTNF1.Exists)
                                                    {
                                                        shares.DownloadImage(client, urls3 + "Dark_Field_White_BG/" + str_id + ".jpg", reportno_1, reportno, "FaceUp");
                                                    }
                                                    else if (s3FileInfoT_AssetSmallDarkField.Exists)
                                                    {
                                                        shares.DownloadImage(client, B2BS3_Access_Url + str_id + "/Dark_Field_White_BG.jpg", reportno_1, reportno, "FaceUp");
                                                    }
                                                }
                                                else if (Convert.ToString(downfile_list[filecount]).Contains("DarkField"))
                                                {

                                                    if (s3FileInfoTN.Exists)
                                                    {
                                                        shares.DownloadImage(client, urls3 + "Office_Light_Black_BG/" + str_id + ".jpg", reportno_1, reportno, "DarkField");
                                                    }
                                                    else if (s3FileInfoT_AssetSmallDarkField.Exists)
                                                    {
                                                        shares.DownloadImage(client, B2BS3_Access_Url + str_id + "/Dark_Field_White_BG.jpg", reportno_1, reportno, "DarkField");
                                                    }
                                                }

                                                else if (Convert.ToString(downfile_list[filecount]).Contains("IdealScope"))
                                                {
                                                    if (s3FileInfoTN_IDEAL.Exists)
                                                    {
                                                        shares.DownloadImage(client, urls3 + "IDEAL_White_BG/" + str_id + ".jpg", reportno_1, reportno, "IdealScope");
                                                    }
                                                    else if (s3FileInfoT_AssetSmallIdeal.Exists)
                                                    {
                                                        shares.DownloadImage(client, B2BS3_Access_Url + str_id + "/IDEAL_White_BG.jpg", reportno_1, reportno, "IdealScope");
                                                    }
                                                }

                                                else if (Convert.ToString(downfile_list[filecount]).Contains("Flourances"))
                                                {
                                                    if (s3FileInfoT_FLS.Exists)
                                                    {
                                                        shares.DownloadImage(client, urls3 + "FlsImages/" + str_id + ".jpg", reportno_1, reportno, "Flourances");
                                                    }
                                                    else if (s3FileInfoT_FlsB2B.Exists)
                                                    {
                                                        shares.DownloadImage(client, B2BS3_Access_Url + str_id + "/fluorescence.jpg", reportno_1, reportno, "Flourances");
                                                    }
                                                }

                                                else if (Convert.ToString(downfile_list[filecount]).Contains("AssetScope"))
                                                {
                                                    if (s3FileInfoT_AssetSmall.Exists)
                                                    {
                                                        shares.DownloadImage(client, urls3 + "AssetScopeImages/" + str_id + ".jpg", reportno_1, reportno, "AssetScope");
                                                    }
                                                    else if (s3FileInfoT_AssetSmallB2B.Exists)
                                                    {
                                                        shares.DownloadImage(client, B2BS3_Access_Url + str_id + "/ASET_White_BG.jpg", reportno_1, reportno, "Asset");
                                                    }
                                                }

                                                else if (Convert.ToString(downfile_list[filecount]).Contains("Prosthetic"))
                                                {
                                                    // In a comma list Prosthetic goes through
                                                    // DownloadImage with its label, whereas the single
                                                    // Prosthetic value writes the file directly with
                                                    // WebClient.
                                                    if (s3FileInfoPrshthtc.Exists)
                                                    {
                                                        shares.DownloadImage(client, S3_Access_Url_NEW + "HAND_IMAGE/" + str_id + ".jpg", reportno_1, reportno, "Prosthetic");
                                                    }
                                                }

                                                else if (Convert.ToString(downfile_list[filecount]).Contains("ShadeCard"))
                                                {
                                                    if (s3FileInfShadecard.Exists)
                                                    {
                                                        client.DownloadFile(S3_Access_Url_NEW + "SHADE_CARD/" + str_id + ".mp4", Server.MapPath("~/" + "Download" + "/" + "ShadeCard_" + reportno_1 + ".mp4"));
                                                    }
                                                }

                                                else if (Convert.ToString(downfile_list[filecount]).Contains("Hand"))
                                                {
                                                    // Hand is tested after Prosthetic and ShadeCard, so
                                                    // a token containing Hand that matched no earlier
                                                    // test lands here.
                                                    if (s3FileInfHand.Exists)
                                                    {
                                                        client.DownloadFile(S3_Access_Url_NEW + "HAND_VIDEO/" + str_id + ".mp4", Server.MapPath("~/" + "Download" + "/" + "Hand_" + reportno_1 + ".mp4"));
                                                    }
                                                }

                                                else if (Convert.ToString(downfile_list[filecount]).Contains("Tweezer"))
                                                {
                                                    if (s3FileInfTweeze.Exists)
                                                    {
                                                        client.DownloadFile(S3_Access_Url_NEW + "TWEEZER/" + str_id + ".mp4", Server.MapPath("~/" + "Download" + "/" + "Tweezer_" + reportno_1 + ".mp4"));
                                                    }
                                                }



                                                else
                                                {
                                                    // Any other token is taken as a folder stem in the
                                                    // first bucket: a token Arrow checks s3Bucket +
                                                    // /ArrowImages with the id and .jpg, then downloads
                                                    // urls3 + ArrowImages/ + id + .jpg with Arrow as the
                                                    // label.
                                                    S3FileInfo s3FileInfo1 = new S3FileInfo(S3Client, s3Bucket + "/" + downfile_list[filecount] + "Images", str_id + ".jpg");
                                                    if (s3FileInfo1.Exists)
                                                    {
                                                        shares.DownloadImage(client, urls3 + downfile_list[filecount] + "Images/" + str_id + ".jpg", reportno_1, reportno, downfile_list[filecount]);
                                                    }
                                                }
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                        }
                                    }

                                }

                                // Entered for any value containing certi and for all, whatever
                                // branch ran above, so certi can ride along in a comma list.
                                if (Convert.ToString(Request.QueryString["downloadfile"]).Contains("certi") || Convert.ToString(Request.QueryString["downloadfile"]) == "all" || Convert.ToString(Request.QueryString["downloadfile"]).Contains("certiAll"))
                                {
                                    try
                                    {

                                        // Regular and Type IIA PDFs are keyed by the report
                                        // number, the FM certificate by fmid; the second bucket's
                                        // CERTPDF folder holds both the regular and the FM ones.
                                        S3FileInfo s3FileInfoC = new S3FileInfo(S3Client, s3Bucket + "/CertiImages", reportNo + ".pdf");
                                        S3FileInfo s3FileInfoCII = new S3FileInfo(S3Client, s3Bucket + "/TYPE_IIA", reportNo + ".pdf");
                                        S3FileInfo s3FileInfoCIID = new S3FileInfo(S3Client, s3Bucket + "/IIDGR_CERTI", fmid + ".pdf");
                                        S3FileInfo s3FileInfoC_B2B = new S3FileInfo(S3Client_NEW, s3Bucket_NEW + "/CERTPDF", reportNo + ".pdf");
                                        S3FileInfo s3FileInfoCII_B2B = new S3FileInfo(S3Client_NEW, s3Bucket_NEW + "/TYPE2CERT", reportNo + ".pdf");
                                        S3FileInfo s3FileInfoCIID_B2B = new S3FileInfo(S3Client_NEW, s3Bucket_NEW + "/CERTPDF", fmid + ".pdf");

                                        // Skipped when both numbers are empty. A null report
                                        // number makes Length throw, which the catch below turns
                                        // into a move to the next id.
                                        if (reportNo.Length > 0 || fmid.Length > 0)
                                        {
                                            // certiAll gathers certificates for the zip with no
                                            // single-file send: the FM certificate when fmid is
                                            // set, otherwise both the Type IIA and the regular
                                            // certificate.
                                            if (Convert.ToString(Request.QueryString["downloadfile"]).Contains("certiAll"))
                                            {
                                                if (fmid != "")
                                                {
                                                    if (s3FileInfoCIID.Exists)
                                                    {
                                                        client.DownloadFile(urls3 + "IIDGR_CERTI/" + fmid + ".pdf", Server.MapPath("~/" + "Download" + "/" + "DiaDna_CertiFM_" + reportno_1 + ".pdf"));
                                                    }
                                                    else if(s3FileInfoCIID_B2B.Exists)
                                                    {
                                                        client.DownloadFile(S3_Access_Url_NEW + "CERTPDF/" + fmid + ".pdf", Server.MapPath("~/" + "Download" + "/" + "DiaDna_CertiFM_" + reportno_1 + ".pdf"));
                                                    }
                                                }
                                                else
                                                {
                                                    if (s3FileInfoCII.Exists)
                                                    {
                                                        client.DownloadFile(urls3 + "TYPE_IIA/" + reportNo + ".pdf", Server.MapPath("~/" + "Download" + "/" + "DiaDna_CertiIIA_" + reportno_1 + ".pdf"));
                                                    }
                                                    else if (s3FileInfoCII_B2B.Exists)
                                                    {
                                                        client.DownloadFile(S3_Access_Url_NEW + "TYPE2CERT/" + reportNo + ".pdf", Server.MapPath("~/" + "Download" + "/" + "DiaDna_CertiIIA_" + reportno_1 + ".pdf"));
                                                    }
                                                    if (s3FileInfoC.Exists)
                                                    {
                                                        client.DownloadFile(urls3 + "CertiImages/" + reportNo + ".pdf", Server.MapPath("~/" + "Download" + "/" + "DiaDna_Certi_" + reportno_1 + ".pdf"));
                                                    }
                                                    else if (s3FileInfoC_B2B.Exists)
                                                    {
                                                        client.DownloadFile(S3_Access_Url_NEW + "CERTPDF/" + reportNo + ".pdf", Server.MapPath("~/" + "Download" + "/" + "DiaDna_Certi_" + reportno_1 + ".pdf"));
                                                    }

                                                }

                                            }

                                            else
                                            {
                                                // certi1 asks for the Type IIA certificate; it is
                                                // sent at once only when the value is exactly certi1
                                                // and there is one id.
                                                if (Convert.ToString(Request.QueryString["downloadfile"]).Contains("certi1"))
                                                {
                                                    if (s3FileInfoCII.Exists)
                                                    {
                                                        client.DownloadFile(urls3 + "TYPE_IIA/" + reportNo + ".pdf", Server.MapPath("~/" + "Download" + "/" + "DiaDna_CertiIIA_" + reportno_1 + ".pdf"));

                                                        if (Convert.ToString(Request.QueryString["downloadfile"]) == "certi1" && qst_id.Length < 2)
                                                        {
                                                            DownLoadFileFromServer("DiaDna_CertiIIA_" + reportno_1 + ".pdf", Server.MapPath("~/" + "Download" + "/" + "DiaDna_CertiIIA_" + reportno_1 + ".pdf"));
                                                        }
                                                    }
                                                    else if (s3FileInfoCII_B2B.Exists)
                                                    {
                                                        client.DownloadFile(S3_Access_Url_NEW + "TYPE2CERT/" + reportNo + ".pdf", Server.MapPath("~/" + "Download" + "/" + "DiaDna_CertiIIA_" + reportno_1 + ".pdf"));
                                                        if (Convert.ToString(Request.QueryString["downloadfile"]) == "certi1" && qst_id.Length < 2)
                                                        {
                                                            DownLoadFileFromServer("DiaDna_CertiIIA_" + reportno_1 + ".pdf", Server.MapPath("~/" + "Download" + "/" + "DiaDna_CertiIIA_" + reportno_1 + ".pdf"));
                                                        }
                                                    }
                                                }

                                                // The value all reaches this point but fails this
                                                // test, so it fetches no certificate. certi1 passes
                                                // it, so after the Type IIA file the FM or regular
                                                // certificate is fetched as well.
                                                if (Convert.ToString(Request.QueryString["downloadfile"]).ToLower() == "certi" || Convert.ToString(Request.QueryString["downloadfile"]).ToLower().Contains("certi"))
                                                {

                                                    // With an FM number only the FM certificate is
                                                    // considered, and with one id it is sent at once for
                                                    // any value that got here, such as certi or certi1;
                                                    // the browser is offered the description name with
                                                    // .pdf.
                                                    if (fmid != "")
                                                    {
                                                        if (s3FileInfoCIID.Exists)
                                                        {
                                                            client.DownloadFile(urls3 + "IIDGR_CERTI/" + fmid + ".pdf", Server.MapPath("~/" + "Download" + "/" + "DiaDna_CertiFM_" + reportno_1 + ".pdf"));
                                                            if (qst_id.Length < 2)
                                                            {
                                                                DownLoadFileFromServer(reportno_1 + ".pdf", Server.MapPath("~/" + "Download" + "/" + "DiaDna_CertiFM_" + reportno_1 + ".pdf"));
                                                            }
                                                        }
                                                        else if (s3FileInfoCIID_B2B.Exists)
                                                        {
                                                            client.DownloadFile(S3_Access_Url_NEW + "CERTPDF/" + fmid + ".pdf", Server.MapPath("~/" + "Download" + "/" + "DiaDna_CertiFM_" + reportno_1 + ".pdf"));
                                                            if (qst_id.Length < 2)
                                                            {
                                                                DownLoadFileFromServer(reportno_1 + ".pdf", Server.MapPath("~/" + "Download" + "/" + "DiaDna_CertiFM_" + reportno_1 + ".pdf"));
                                                            }
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // Without an FM number the regular certificate is
                                                        // fetched, and sent at once only for exactly certi
                                                        // with one id; other values leave it for the zip.
                                                        if (s3FileInfoC.Exists)
                                                        {
                                                            client.DownloadFile(urls3 + "CertiImages/" + reportNo + ".pdf", Server.MapPath("~/" + "Download" + "/" + "DiaDna_Certi_" + reportno_1 + ".pdf"));
                                                        }
                                                        else if (s3FileInfoC_B2B.Exists)
                                                        {
                                                            client.DownloadFile(S3_Access_Url_NEW + "CERTPDF/" + reportNo + ".pdf", Server.MapPath("~/" + "Download" + "/" + "DiaDna_Certi_" + reportno_1 + ".pdf"));
                                                        }
                                                        if (Convert.ToString(Request.QueryString["downloadfile"]) == "certi" && qst_id.Length < 2)
                                                        {
                                                            DownLoadFileFromServer(reportno_1 + ".pdf", Server.MapPath("~/" + "Download" + "/" + "DiaDna_Certi_" + reportno_1 + ".pdf"));
                                                        }
                                                    }
                                                }
                                            }
                                        }

                                    }
                                    catch (Exception ex)
                                    {
                                        // Moves to the next id, which also skips the video block
                                        // for this id.
                                        continue;
                                    }
                                }
                                // Runs for values containing video in any case, and for all.
                                // Values with a comma are left out because their video tokens were
                                // handled in the token loop.
                                if (Convert.ToString(Request.QueryString["downloadfile"]).Contains("video") || Convert.ToString(Request.QueryString["downloadfile"]) == "all" || Convert.ToString(Request.QueryString["downloadfile"]).ToLower().Contains("video"))
                                {
                                    if (!Convert.ToString(Request.QueryString["downloadfile"]).Contains(","))
                                    {
                                        try
                                        {
                                            // videoJson and VideoRetail want only the retail
                                            // video: viewer3/MP4_Videos, then the B2C video.
                                            if (Convert.ToString(Request.QueryString["downloadfile"]) == "videoJson" || Convert.ToString(Request.QueryString["downloadfile"]) == "VideoRetail")
                                            {
                                                try
                                                {
                                                    bool test_OutputStockShowVideoR = false;
                                                    if (s3FileInfoTR3NEW.Exists)
                                                    {

                                                        test_OutputStockShowVideoR = true;
                                                        client.DownloadFile(urls3 + "viewer3/MP4_Videos/" + str_id + ".mp4", Server.MapPath("~/" + "Download" + "/" + "DiaDna_VideoR_" + reportno_1 + ".mp4"));
                                                    }
                                                    else if (s3FileInfoTVB2C.Exists)
                                                    {
                                                        test_OutputStockShowVideoR = true;
                                                        client.DownloadFile(B2cS3_Access_Url + str_id + "/video.mp4", Server.MapPath("~/" + "Download" + "/" + "DiaDna_VideoR_" + reportno_1 + ".mp4"));
                                                    }
                                                    if (test_OutputStockShowVideoR == true)
                                                    {
                                                        if (qst_id.Length == 1)
                                                        {
                                                            if (Convert.ToString(Request.QueryString["downloadfile"]) == "videoJson" || Convert.ToString(Request.QueryString["downloadfile"]) == "VideoRetail")
                                                            {
                                                                DownLoadFileFromServer(reportno_1 + ".mp4", Server.MapPath("~/" + "Download" + "/" + "DiaDna_VideoR_" + reportno_1 + ".mp4"));
                                                            }
                                                        }
                                                    }
                                                }
                                                catch (Exception ex)
                                                { }
                                            }
                                            else
                                            {
                                                // Every other non-comma value here, including all
                                                // and VideoTrader, walks the trader chain: Mov,
                                                // viewer4/MP4_Videos, the B2B video, the viewer3
                                                // video, then MP4. The viewer3 source is saved under
                                                // the VideoR_ name, the others under VideoT_.
                                                bool test_OutputStockShowVideoF = false;
                                                if (s3FileInfoTV.Exists)
                                                {
                                                    test_OutputStockShowVideoF = true;
                                                    client.DownloadFile(urls3 + "Mov/" + str_id + ".mp4", Server.MapPath("~/" + "Download" + "/" + "DiaDna_VideoT_" + reportno_1 + ".mp4"));
                                                    // The immediate send happens only for exactly video
                                                    // or VideoTrader with one id; all leaves the file
                                                    // for the zip.
                                                    if (qst_id.Length == 1)
                                                    {
                                                        if (Convert.ToString(Request.QueryString["downloadfile"]) == "video" || Convert.ToString(Request.QueryString["downloadfile"]) == "VideoTrader")
                                                        {
                                                            if (test_OutputStockShowVideoF == true)
                                                            {
                                                                DownLoadFileFromServer(reportno_1 + ".mp4", Server.MapPath("~/" + "Download" + "/" + "DiaDna_VideoT_" + reportno_1 + ".mp4"));
                                                            }
                                                        }

                                                    }
                                                }
                                                else if (s3FileInfoTRNew.Exists)
                                                {
                                                    test_OutputStockShowVideoF = true;
                                                    client.DownloadFile(urls3 + "viewer4/MP4_Videos/" + str_id + ".mp4", Server.MapPath("~/" + "Download" + "/" + "DiaDna_VideoT_" + reportno_1 + ".mp4"));
                                                    if (qst_id.Length == 1)
                                                    {
                                                        if (Convert.ToString(Request.QueryString["downloadfile"]) == "video" || Convert.ToString(Request.QueryString["downloadfile"]) == "VideoTrader")
                                                        {
                                                            if (test_OutputStockShowVideoF == true)
                                                            {
                                                                DownLoadFileFromServer(reportno_1 + ".mp4", Server.MapPath("~/" + "Download" + "/" + "DiaDna_VideoT_" + reportno_1 + ".mp4"));
                                                            }
                                                        }
                                                    }

                                                }
                                                else if (s3FileInfoTVB2B.Exists)
                                                {
                                                    test_OutputStockShowVideoF = true;
                                                    client.DownloadFile(B2BS3_Access_Url + str_id + "/video.mp4", Server.MapPath("~/" + "Download" + "/" + "DiaDna_VideoT_" + reportno_1 + ".mp4"));
                                                    if (qst_id.Length == 1)
                                                    {
                                                        if (Convert.ToString(Request.QueryString["downloadfile"]) == "video" || Convert.ToString(Request.QueryString["downloadfile"]) == "VideoTrader")
                                                        {
                                                            if (test_OutputStockShowVideoF == true)
                                                            {
                                                                DownLoadFileFromServer(reportno_1 + ".mp4", Server.MapPath("~/" + "Download" + "/" + "DiaDna_VideoT_" + reportno_1 + ".mp4"));
                                                            }
                                                        }

                                                    }
                                                }
                                                else if (s3FileInfoTR3NEW.Exists)
                                                {
                                                    test_OutputStockShowVideoF = true;
                                                    client.DownloadFile(urls3 + "viewer3/MP4_Videos/" + str_id + ".mp4", Server.MapPath("~/" + "Download" + "/" + "DiaDna_VideoR_" + reportno_1 + ".mp4"));
                                                    if (qst_id.Length == 1)
                                                    {
                                                        if (Convert.ToString(Request.QueryString["downloadfile"]) == "video" || Convert.ToString(Request.QueryString["downloadfile"]) == "VideoTrader")
                                                        {
                                                            if (test_OutputStockShowVideoF == true)
                                                            {
                                                                DownLoadFileFromServer(reportno_1 + ".mp4", Server.MapPath("~/" + "Download" + "/" + "DiaDna_VideoR_" + reportno_1 + ".mp4"));
                                                            }
                                                        }

                                                    }
                                                }
                                                else if (s3FileInfoTR.Exists)
                                                {
                                                    test_OutputStockShowVideoF = true;
                                                    client.DownloadFile(urls3 + "MP4/" + str_id + ".mp4", Server.MapPath("~/" + "Download" + "/" + "DiaDna_VideoT_" + reportno_1 + ".mp4"));
                                                    if (qst_id.Length == 1)
                                                    {

                                                        if (Convert.ToString(Request.QueryString["downloadfile"]) == "video" || Convert.ToString(Request.QueryString["downloadfile"]) == "VideoTrader")
                                                        {
                                                            if (test_OutputStockShowVideoF == true)
                                                            {
                                                                DownLoadFileFromServer(reportno_1 + ".mp4", Server.MapPath("~/" + "Download" + "/" + "DiaDna_VideoT_" + reportno_1 + ".mp4"));
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        catch (Exception ex)
                                        { }
                                    }
                                }

                            }
                        }


                        // Runs once after the id loop, for all ids together, when the value
                        // contains STOCK or stock or is all.
                        if (Convert.ToString(Request.QueryString["downloadfile"]).Contains("STOCK") || Convert.ToString(Request.QueryString["downloadfile"]).Contains("stock") || Convert.ToString(Request.QueryString["downloadfile"]) == "all")
                        {
                            try
                            {
                                // User id from the session, with a fixed fallback when no user is
                                // stored.
                                string emp_id = (HttpContext.Current.Session["USER_ID"]) != null ? HttpContext.Current.Session["USER_ID"].ToString() : "15";


                                // Ids are joined and stripped of single quotes, then each comma
                                // becomes '','' : ids A1 and B2 give packetno 'A1,B2' and packno
                                // AND S.PACKET_NO IN (''A1'',''B2''). EmailStock receives this
                                // fragment with the quotes doubled.
                                string packetno = "'" + string.Join(",", qst_id).Replace("'", "") + "'";
                                string packno = " AND S.PACKET_NO IN ('" + packetno.Replace(",", "'',''") + "')";


                                string StrType;


                                // FMSTOCK is passed on as the export type; any other module passes
                                // an empty type.
                                if (module == "FMSTOCK")
                                {
                                    StrType = "FMSTOCK";
                                }
                                else
                                {
                                    StrType = "";
                                }

                                // The returned path may end in commas; they are trimmed before the
                                // existence test.
                                string export_file_name = EmailUtility.EmailStock(emp_id, StrType, packno, "DNA");

                                string tmpStrExcelPath = export_file_name.TrimEnd(',');
                                export_file_name = tmpStrExcelPath.TrimEnd(',');
                                if (File.Exists(export_file_name))
                                {
                                    // The last backslash-separated part is the file name:
                                    // ...\Stock\list.xlsx gives list.xlsx. The copy reads that
                                    // name from the site's ~/Stock folder; File.Copy without
                                    // overwrite throws if the Download folder already has that
                                    // name, and the empty catch below swallows it.
                                    string[] FileData = export_file_name.Split('\\');
                                    System.IO.File.Copy(HttpContext.Current.Server.MapPath("~/" + "Stock") + "\\" + FileData[FileData.Length - 1].ToString(), HttpContext.Current.Server.MapPath("~/" + "Download" + "/" + FileData[FileData.Length - 1].ToString()));
                                    // Exactly stock sends the sheet at once for any number of ids,
                                    // since one export covers them all.
                                    if (Convert.ToString(Request.QueryString["downloadfile"]) == "stock")
                                    {
                                        DownLoadFileFromServer(FileData[FileData.Length - 1].ToString(), Server.MapPath("~/" + "Download" + "/" + FileData[FileData.Length - 1].ToString()));
                                    }

                                }

                            }
                            catch
                            {
                            }
                        }
                    }


                    // Only files directly in the folder count. It is empty when nothing was found
                    // or when a single-file send already emptied it through DeleteFileFromServer;
                    // then no zip is built and the user goes back to the referring page's path,
                    // without its query, or the site root. Passing false lets the request run on
                    // into the finally.
                    if (Directory.GetFiles(HttpContext.Current.Server.MapPath("~/" + "Download" + "/")).Length == 0)
                    {
                        Response.Redirect(Request.UrlReferrer != null ? Request.UrlReferrer.AbsolutePath : "~/", false);
                    }
                    else
                    {
                        // The folder goes into the archive under its own name, so entries appear
                        // as Download/ plus the file name.
                        zip.AddDirectory(di1.FullName, di1.Name);

                        Response.Clear();

                        // Output is not buffered, so the archive streams to the client while Save
                        // writes it.
                        Response.BufferOutput = false;


                        // The archive name does not vary between requests.
                        string zipName = String.Format("Zip_{0}.zip", "DiaDnaInventory");
                        Response.ContentType = "application/zip";

                        Response.AddHeader("content-disposition", "attachment; filename=" + zipName);
                        // Save reads the staged files while writing them out, so the folder is
                        // emptied only after it returns.
                        zip.Save(Response.OutputStream);
                        foreach (FileInfo file in di1.GetFiles())
                        {
                            file.Delete();
                        }
                        foreach (DirectoryInfo dir in di1.GetDirectories())
                        {
                            dir.Delete(true);
                        }
                        Response.Flush();
                        // Response.End stops the page by raising ThreadAbortException, so the
                        // catch below runs once more on the already emptied folder before the
                        // finally releases the lock.
                        Response.End();
                    }

                }
                else
                {
                    // No directory for flName: nothing is fetched and the Download folder is left
                    // as it was.
                    Response.Redirect(Request.UrlReferrer != null ? Request.UrlReferrer.AbsolutePath : "~/", false);
                }
            }


        }
        catch (Exception ex)
        {
            // Any failure in the request, such as a short id or a missing downloadfile, discards
            // everything staged so far, files and subfolders.
            foreach (FileInfo file in di1.GetFiles())
            {
                file.Delete();
            }
            foreach (DirectoryInfo dir in di1.GetDirectories())
            {
                dir.Delete(true);
            }
        }
        finally
        {
            // Released on every path, including the redirects and Response.End.
            System.Threading.Monitor.Exit(DownloadFolderLock);
        }

    }

    /// <summary>
    /// Streams one staged file: fileName is the name the browser offers, FilePath the file on disk.
    /// The response is closed rather than ended, so Page_Load keeps running after the call; the
    /// Download folder is then emptied, which leaves the zip stage nothing to archive.
    /// </summary>
    public void DownLoadFileFromServer(string fileName, string FilePath)
    {
        try
        {
            DirectoryInfo di = new DirectoryInfo(HttpContext.Current.Server.MapPath("~/" + "Download" + "/"));
            // Clearing first drops anything already buffered, so the body holds only the file.
            Response.Clear();
            Response.AppendHeader("content-disposition", "attachment; filename=" + fileName);
            Response.ContentType = "application/octet-stream";
            // If FilePath does not exist, for example when no source was found for the kind,
            // WriteFile fails and the catch empties the folder without sending the file.
            Response.WriteFile(FilePath);
            Response.Flush();
            Response.Close();
            // Emptying the folder here is what makes the later zip check find no files.
            DeleteFileFromServer();
        }
        catch (Exception ex)
        {
            // Staged files are removed on failure too, so they are not archived by this request.
            DirectoryInfo di = new DirectoryInfo(HttpContext.Current.Server.MapPath("~/" + "Download" + "/"));
            foreach (FileInfo file in di.GetFiles())
            {
                file.Delete();
            }
        }

    }

    /// <summary>
    /// Deletes the files directly in the Download folder; subfolders stay. If a delete fails the
    /// loop runs once more from the start, and a second failure goes to the caller; for
    /// DownLoadFileFromServer that means its own catch makes a third pass.
    /// </summary>
    public void DeleteFileFromServer()
    {
        try
        {
            DirectoryInfo di = new DirectoryInfo(HttpContext.Current.Server.MapPath("~/" + "Download" + "/"));
            foreach (FileInfo file in di.GetFiles())
            {
                file.Delete();
            }
        }
        catch (Exception ex)
        {
            DirectoryInfo di = new DirectoryInfo(HttpContext.Current.Server.MapPath("~/" + "Download" + "/"));
            foreach (FileInfo file in di.GetFiles())
            {
                file.Delete();
            }
        }

    }

}
