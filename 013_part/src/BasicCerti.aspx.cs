/*
 * Shows a basic certificate page for the stone whose id arrives in the "pid" query string, and
 * writes a view entry to the user log. myFunction reads the stock row, fills the page's server
 * controls, and checks S3 folders for each image type, pointing each image at its S3 URL or a
 * local placeholder. HtmlBodyContant builds the same certificate as a standalone HTML string from
 * a second database, with its own S3 client, truncated and encoded text, and absolute placeholder
 * URLs. DemoData calls it and throws the result away. The S3Client and strQue fields are set by
 * myFunction and are the state the page's methods share.
 */
using Amazon.S3;
using Amazon.S3.IO;
using MainWebsite;
using MainWebsite.Entity;
using System;
using System.Data;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web;


public partial class BasicCerti : System.Web.UI.Page
{
    /// <summary>
    /// One database helper per page instance, used by myFunction for both of its queries.
    /// </summary>
    PribevioSqlDB objDB = new PribevioSqlDB();
    protected void Page_Load(object sender, EventArgs e)
    {

        // All work happens only when pid is present. myFunction runs before logging, so if it
        // throws, no log entry is written.
        if (Request.QueryString["pid"] != null)
        {
            myFunction();
            UserLogInfo User = new UserLogInfo();
            // Without a USER_ID in session the log falls back to the fixed id 15.
            User.USER_ID = System.Web.HttpContext.Current.Session["USER_ID"] != null ? Convert.ToInt64(System.Web.HttpContext.Current.Session["USER_ID"]) : 15;
            User.IS_MAIL = false;
            // pid is already known to be non-null inside this block, so these conditionals always
            // take their first branch.
            User.LOG_DETAIL = Request.QueryString["pid"] != null ? " View Basic Certificate For Stone : " + Request.QueryString["pid"] : "View Basic Certificate For Stone";
            User.REPORT_NO = Request.QueryString["pid"] != null ? Request.QueryString["pid"].ToString() : "";
            User.ACTION_TYPE = "BasicCertificate";
            // The session LOG_ID is stored as the token number, or "0" when the session has none.
            User.TOKEN_NO = System.Web.HttpContext.Current.Session["LOG_ID"] != null ? System.Web.HttpContext.Current.Session["LOG_ID"].ToString() : "0";
            User.USER_LOG_INFO(User);
        }


    }

    /// <summary>
    /// Fills the page's controls for the stone in the pid query string. Text goes into InnerText,
    /// so it is HTML-encoded by the control. Each image control is set from S3 when the object
    /// exists, otherwise to Images/noImage.png. The stock row drives the text, the report number
    /// and FM_NO. The image checks run even when no row is found.
    /// </summary>
    protected void myFunction()
    {
        string accessKey = "YOUR_AWS_ACCESS_KEY";
        string secretKey = "YOUR_AWS_SECRET_KEY";
        string bucketName = "rallerexgroup";
        // The client talks to the service URL from the S3ServiceURL app setting, but displayed
        // URLs are built from the fixed S3ImgURL prefix. The two must point at the same bucket for
        // an Exists check to match the image that is shown.
        string serviceURL = System.Configuration.ConfigurationManager.AppSettings["S3ServiceURL"];
        string S3ImgURL = "https://s3.ap-south-1.amazonaws.com/rallerexgroup/";
        AmazonS3Config F = new AmazonS3Config();
        F.ServiceURL = serviceURL;
        // Stored in the page's S3Client field, not a local, so it lives as long as the page
        // instance.
        S3Client = new AmazonS3Client(accessKey, secretKey, F);
        string PacketNo = Convert.ToString(Request.QueryString["pid"].ToString());
        // Single quotes are doubled only for the SQL text. The raw PacketNo is still used for S3
        // keys and image URLs.
        string SqlPacketNo = (PacketNo ?? "").Replace("'", "''");
        string FM_NO = string.Empty;
        int Count2 = 12;
        DataTable DT = new DataTable();
        // The query text is kept in the strQue field. It reads from a different database than the
        // one HtmlBodyContant queries.
        strQue = "SELECT *,DBO.GET_CATEGORY('SHAPE',SHAPE) AS SHAPE1,DBO.GET_SHAPE_TOOLTIP('SHAPE',SHAPE) AS TOOLTIP,CONVERT(DECIMAL(8,2),CTS) AS CTS1,IMAGE_3D FROM  rallerexdbdemo.dbo.STOCK WHERE PACKET_NO='" + SqlPacketNo + "' ";
        DT = objDB.GetData(strQue);
        // When no stock row is found, Report_No and FM_NO are empty. Report-keyed S3 names then
        // become bare extensions such as ".gif", which normally do not exist.
        string Report_No = DT != null && DT.Rows.Count > 0 ? Convert.ToString(DT.Rows[0]["REPORT_NO"]) : "";
        FM_NO = DT != null && DT.Rows.Count > 0 ? Convert.ToString(DT.Rows[0]["FM_NO"]) : "";
        // The result of SIMILAR_STONE is not used here.
        objDB.GetData("DBO.SIMILAR_STONE '" + SqlPacketNo + "'");

        // Takes the first eight characters and appends "0". For example, "1234567891" becomes
        // "123456780". A pid shorter than eight characters makes Substring throw
        // ArgumentOutOfRangeException, and nothing here catches it.
        string packnoForImage = PacketNo.Substring(0, 8) + "0";

        S3FileInfo RealImg;
        S3FileInfo RealImgViewerUAT;
        S3FileInfo HeartImage;
        S3FileInfo ARROWImage;
        S3FileInfo ASSETImage;
        S3FileInfo IDEALImage;
        S3FileInfo FlsImg;
        S3FileInfo DiagramImg;
        S3FileInfo DiagramImg1;
        S3FileInfo RoughImg;
        S3FileInfo PlanImg;
        S3FileInfo PlottingImg;
        S3FileInfo PlottingImg1;
        S3FileInfo PlottingImg2;
        S3FileInfo PlottingImg3;

        // Each S3FileInfo names a key as folder path plus file name. Reading Exists on it sends a
        // request to S3, so every check below is a network call.
        RealImg = new S3FileInfo(S3Client, bucketName + "/RealImages", PacketNo + ".jpg");
        RealImgViewerUAT = new S3FileInfo(S3Client, bucketName + "/viewer4/RealImages", PacketNo + ".jpg");
        HeartImage = new S3FileInfo(S3Client, bucketName + "/HeartImages", PacketNo + ".jpg");
        ARROWImage = new S3FileInfo(S3Client, bucketName + "/ArrowImages", PacketNo + ".jpg");
        ASSETImage = new S3FileInfo(S3Client, bucketName + "/AssetScopeImages", PacketNo + ".jpg");
        IDEALImage = new S3FileInfo(S3Client, bucketName + "/IDEAL_White_BG", PacketNo + ".jpg");
        FlsImg = new S3FileInfo(S3Client, bucketName + "/FlsImages", PacketNo + ".jpg");
        // Diagram and plotting images are looked up both by report number and by packet number,
        // and in both .gif and .jpg form.
        DiagramImg = new S3FileInfo(S3Client, bucketName + "/DiagramImages", Report_No + ".gif");
        DiagramImg1 = new S3FileInfo(S3Client, bucketName + "/DiagramImages", Report_No + ".jpg");
        RoughImg = new S3FileInfo(S3Client, bucketName + "/MFG/RoughImages", packnoForImage + ".jpg");
        PlanImg = new S3FileInfo(S3Client, bucketName + "/MFG/PlanImages", PacketNo + ".png");
        PlottingImg = new S3FileInfo(S3Client, bucketName + "/PlottingImages", PacketNo + ".gif");
        PlottingImg1 = new S3FileInfo(S3Client, bucketName + "/PlottingImages", Report_No + ".gif");
        PlottingImg2 = new S3FileInfo(S3Client, bucketName + "/PlottingImages", PacketNo + ".jpg");
        PlottingImg3 = new S3FileInfo(S3Client, bucketName + "/PlottingImages", Report_No + ".jpg");

        // Text fields are filled only when a stock row exists. The image checks below run either
        // way.
        if (DT != null && DT.Rows.Count > 0)
        {

            // Long values, over Count2 = 12 characters, also get a title attribute so the full
            // text shows on hover. Empty values show "--" instead.
            if (Convert.ToString(DT.Rows[0]["KEY_TO_SYMBOLS"]) != "")
            {
                KeyToSymbol.InnerText = Convert.ToString(DT.Rows[0]["KEY_TO_SYMBOLS"]);
                if (Convert.ToString(DT.Rows[0]["KEY_TO_SYMBOLS"]).Length > Count2)
                {
                    KeyToSymbol.Attributes["title"] = Convert.ToString(DT.Rows[0]["KEY_TO_SYMBOLS"]);
                }
            }
            else
            {
                KeyToSymbol.InnerHtml = "--";
            }
            if (Convert.ToString(DT.Rows[0]["REPORT_COMMENT"]) != "")
            {
                ReportComment.InnerText = Convert.ToString(DT.Rows[0]["REPORT_COMMENT"]);
                if (Convert.ToString(DT.Rows[0]["REPORT_COMMENT"]).Length > Count2)
                {
                    ReportComment.Attributes["title"] = Convert.ToString(DT.Rows[0]["REPORT_COMMENT"]);
                }
            }
            else
            {
                ReportComment.InnerHtml = "--";
            }
            // TYPE2_CERT gets no tooltip, only the "--" placeholder when empty.
            if (Convert.ToString(DT.Rows[0]["TYPE2_CERT"]) != "")
            {
                TypeCert.InnerText = Convert.ToString(DT.Rows[0]["TYPE2_CERT"]);
            }
            else
            {
                TypeCert.InnerHtml = "--";
            }

            // Control names do not always match column names. PURITY feeds Clarity, SYMM feeds
            // Symmetry, XTOP feeds TableOpen, POP feeds PavOpen, COP feeds CrownOpen, and AVG_DIA
            // feeds Ration.
            lblPacketNo.InnerText = Convert.ToString(DT.Rows[0]["PACKET_NO"]);
            GIAReportNo.InnerText = Convert.ToString(DT.Rows[0]["REPORT_NO"]);
            Lab.InnerText = Convert.ToString(DT.Rows[0]["LAB"]);
            Cut.InnerText = Convert.ToString(DT.Rows[0]["CUT"]);
            // Shape shows SHAPE1, the category value computed in the query, not the raw SHAPE
            // column. Carat shows the raw CTS column, not the rounded CTS1.
            Shape.InnerText = Convert.ToString(DT.Rows[0]["SHAPE1"]);
            Carat.InnerText = Convert.ToString(DT.Rows[0]["CTS"]);
            Polish.InnerText = Convert.ToString(DT.Rows[0]["POLISH"]);
            Symmetry.InnerText = Convert.ToString(DT.Rows[0]["SYMM"]);
            Color.InnerText = Convert.ToString(DT.Rows[0]["COLOR"]);
            Clarity.InnerText = Convert.ToString(DT.Rows[0]["PURITY"]);
            Fls.InnerText = Convert.ToString(DT.Rows[0]["FLS"]);
            CrownAngle.InnerText = Convert.ToString(DT.Rows[0]["CROWN_ANGLE"]);
            Shade.InnerText = Convert.ToString(DT.Rows[0]["SHADE"]);
            TablePer.InnerText = Convert.ToString(DT.Rows[0]["TABLE_PER"]);
            CrownHeight.InnerText = Convert.ToString(DT.Rows[0]["CROWN_HEIGHT"]);
            PavAngle.InnerText = Convert.ToString(DT.Rows[0]["PAV_ANGLE"]);
            DepthPer.InnerText = Convert.ToString(DT.Rows[0]["DEPTH_PER"]);
            Length.InnerText = Convert.ToString(DT.Rows[0]["LENGTH_1"]);
            PavHeight.InnerText = Convert.ToString(DT.Rows[0]["PAV_HEIGHT"]);
            Width.InnerText = Convert.ToString(DT.Rows[0]["WIDTH"]);
            Girdle.InnerText = Convert.ToString(DT.Rows[0]["GIRDLE"]);
            Depth.InnerText = Convert.ToString(DT.Rows[0]["DEPTH"]);
            Culet.InnerText = Convert.ToString(DT.Rows[0]["CULET"]);
            CenterNattas.InnerText = Convert.ToString(DT.Rows[0]["CENTER_NATTS"]);
            CenterWhite.InnerText = Convert.ToString(DT.Rows[0]["CENTER_FEATHER"]);
            SideNatts.InnerText = Convert.ToString(DT.Rows[0]["SIDE_NATTS"]);
            SideWhite.InnerText = Convert.ToString(DT.Rows[0]["SIDE_FEATHER"]);
            TableOpen.InnerText = Convert.ToString(DT.Rows[0]["XTOP"]);
            PavOpen.InnerText = Convert.ToString(DT.Rows[0]["POP"]);
            CrownOpen.InnerText = Convert.ToString(DT.Rows[0]["COP"]);
            EyeClean.InnerText = Convert.ToString(DT.Rows[0]["EYE_CLEAN"]);
            Brillancy.InnerText = Convert.ToString(DT.Rows[0]["BRILLIANCY"]);
            HAndA.InnerText = Convert.ToString(DT.Rows[0]["HA"]);
            Ration.InnerText = Convert.ToString(DT.Rows[0]["AVG_DIA"]);
            ManufactoringUnit.InnerText = Convert.ToString(DT.Rows[0]["MFG_LOCATION"]);


            // Origin always gets a title when present, whatever its length, and its empty
            // placeholder uses three dashes instead of two.
            if (Convert.ToString(DT.Rows[0]["ORIGIN"]) != "")
            {
                Countryoforigin.InnerText = Convert.ToString(DT.Rows[0]["ORIGIN"]);
                Countryoforigin.Attributes["title"] = Convert.ToString(DT.Rows[0]["ORIGIN"]);

            }
            else
            {
                Countryoforigin.InnerHtml = "---";
            }
            if (Convert.ToString(DT.Rows[0]["MINES"]) != "")
            {
                RoughMine.InnerText = Convert.ToString(DT.Rows[0]["MINES"]);
            }
            else
            {
                RoughMine.InnerHtml = "--";
            }



            RoughWgt.InnerText = Convert.ToString(DT.Rows[0]["ROUGH_WGT"]);
            LaserInscription.InnerText = Convert.ToString(DT.Rows[0]["LASER_INSCRIPTION"]);
            // A fluorescence image is shown only when FLS is neither "NONE" nor "NON". Otherwise,
            // or when the S3 object is missing, the placeholder is used, its size is capped, and
            // the parent block is fixed at 120px high.
            if (DT.Rows[0]["FLS"].ToString() != "NONE" && DT.Rows[0]["FLS"].ToString() != "NON")
            {
                if (FlsImg.Exists)
                {
                    FlsImages.Src = S3ImgURL + "FlsImages/" + PacketNo + ".jpg";
                }
                else
                {
                    FlsImages.Src = "Images/noImage.png";
                    FlsImages.Attributes["style"] = "border:none;max-height:120px;max-width: 120px;";
                    flsImgParentdiv.Attributes["style"] = "height: 120px;";
                }
            }
            else
            {
                FlsImages.Src = "Images/noImage.png";
                FlsImages.Attributes["style"] = "border:none;max-height:120px;max-width: 120px;";
                flsImgParentdiv.Attributes["style"] = "height: 120px;";
            }
        }

        // The rough image is keyed by packnoForImage, not by the full packet number.
        if (RoughImg.Exists)
        {
            RoughImage.Src = S3ImgURL + "MFG/RoughImages/" + packnoForImage + ".jpg";
        }
        else
        {
            RoughImage.Src = "Images/noImage.png";
        }
        if (PlanImg.Exists)
        {
            SarinImage.Src = S3ImgURL + "MFG/PlanImages/" + PacketNo + ".png";
        }
        else
        {
            SarinImage.Src = "Images/noImage.png";
        }



        // Missing heart and arrow images get the placeholder plus a style override that removes
        // the border and caps the size at 100px.
        if (HeartImage.Exists)
        {
            HeartImages.Src = S3ImgURL + "HeartImages/" + PacketNo + ".jpg";
        }
        else
        {
            HeartImages.Src = "Images/noImage.png";
            HeartImages.Attributes["style"] = "border:none;max-width: 100px;max-height:100px; position : relative;top: 0px;border-radius: 10px;";
        }

        if (ARROWImage.Exists)
        {
            ArrowImages.Src = S3ImgURL + "ArrowImages/" + PacketNo + ".jpg";
        }
        else
        {
            ArrowImages.Src = "Images/noImage.png";
            ArrowImages.Attributes["style"] = "border:none;max-width: 100px;max-height: 100px; position: relative;top: 0px;border-radius: 10px;";
        }

        // The real image is looked for in the main folder first, then in the viewer4 folder, and
        // only then does the placeholder apply.
        if (RealImg.Exists)
        {
            PolishImages.Src = S3ImgURL + "RealImages/" + PacketNo + ".jpg";
        }
        else if (RealImgViewerUAT.Exists)
        {
            PolishImages.Src = S3ImgURL + "viewer4/RealImages/" + PacketNo + ".jpg";
        }
        else
        {
            PolishImages.Src = "Images/noImage.png";
        }

        // Missing IDEAL and ASET images both get the same 130px placeholder style.
        if (IDEALImage.Exists)
        {
            IdeaScope.Src = S3ImgURL + "IDEAL_White_BG/" + PacketNo + ".jpg";
        }
        else
        {
            IdeaScope.Src = "Images/noImage.png";
            IdeaScope.Attributes["style"] = "max-width: 130px;max-height:130px; position: relative;margin-left: 20px;border-radius: 0px;top: 10px;";
        }

        if (ASSETImage.Exists)
        {
            AssetScopeImages.Src = S3ImgURL + "AssetScopeImages/" + PacketNo + ".jpg";
        }
        else
        {
            AssetScopeImages.Src = "Images/noImage.png";
            AssetScopeImages.Attributes["style"] = "max-width: 130px;max-height:130px; position: relative;margin-left: 20px;border-radius: 0px;top: 10px;";
        }
        // The plotting image is set only when FM_NO is empty, with precedence report .gif, packet
        // .gif, packet .jpg, report .jpg. When FM_NO has a value, Plotting keeps whatever source
        // the markup gave it.
        if (FM_NO == "")
        {
            if (PlottingImg1.Exists)
            {
                Plotting.Src = S3ImgURL + "PlottingImages/" + Report_No + ".gif";
            }

            else if (PlottingImg.Exists)
            {
                Plotting.Src = S3ImgURL + "PlottingImages/" + PacketNo + ".gif";
            }
            else if (PlottingImg2.Exists)
            {
                Plotting.Src = S3ImgURL + "PlottingImages/" + PacketNo + ".jpg";
            }

            else if (PlottingImg3.Exists)
            {
                Plotting.Src = S3ImgURL + "PlottingImages/" + Report_No + ".jpg";
            }
            else
            {
                Plotting.Src = "Images/noImage.png";
            }
        }

        // The diagram is looked up by report number, .gif before .jpg.
        if (DiagramImg.Exists)
        {
            Diagram.Src = S3ImgURL + "DiagramImages/" + Report_No + ".gif";
        }
        else if (DiagramImg1.Exists)
        {
            Diagram.Src = S3ImgURL + "DiagramImages/" + Report_No + ".jpg";
        }
        else
        {
            Diagram.Src = "Images/noImage.png";
        }

    }

    /// <summary>
    /// Requires pid in the query string; a missing pid throws on ToString. The string DemoData
    /// returns is discarded.
    /// </summary>
    protected void btnprintaspx_Click(object sender, EventArgs e)
    {
        string PkNo = Convert.ToString(Request.QueryString["pid"].ToString());
        DemoData(PkNo);
    }

    /// <summary>
    /// Calls HtmlBodyContant with Logo "1", which leaves the logo cell empty, then overwrites the
    /// result with an empty string. The method therefore always returns "", and only the database
    /// and S3 calls made along the way take effect.
    /// </summary>
    public static string DemoData(string PacketNo)
    {
        string Logo = "1";
        string htmlstring = HtmlBodyContant(PacketNo, Logo);
        htmlstring = "";
        return htmlstring;
    }

    /// <summary>
    /// Static, so it cannot touch page controls or fields. It builds its own S3 client and database
    /// helper and returns a whole HTML document as a string. Text values are cut to Count2 = 20
    /// characters where noted and HTML-encoded. Image sources fall back to an absolute placeholder
    /// URL, so the HTML can render outside this site. When no stock row is found, it returns an
    /// empty string.
    /// </summary>
    public static string HtmlBodyContant(string PacketNo, string Logo)
    {
        StringBuilder sb = new StringBuilder();
        AmazonS3Client S3Client = null;
        string strQue = string.Empty;
        PribevioSqlDB objDB = new PribevioSqlDB();
        string accessKey = "YOUR_AWS_ACCESS_KEY";
        string secretKey = "YOUR_AWS_SECRET_KEY";
        string bucketName = "rallerexgroup";
        string serviceURL = System.Configuration.ConfigurationManager.AppSettings["S3ServiceURL"];
        string S3ImgURL = "https://s3.ap-south-1.amazonaws.com/rallerexgroup/";
        AmazonS3Config F = new AmazonS3Config();
        F.ServiceURL = serviceURL;
        S3Client = new AmazonS3Client(accessKey, secretKey, F);
        // Quotes are doubled for the SQL literal only. PacketNo is still used raw in S3 keys and
        // URLs, and a null PacketNo throws at the Substring call below.
        string SqlPacketNo = (PacketNo ?? "").Replace("'", "''");
        string FM_NO = string.Empty;
        int Count2 = 20;
        DataTable DT = new DataTable();
        // Same query shape as myFunction's, but against a different database.
        strQue = "SELECT *,DBO.GET_CATEGORY('SHAPE',SHAPE) AS SHAPE1,DBO.GET_SHAPE_TOOLTIP('SHAPE',SHAPE) AS TOOLTIP,CONVERT(DECIMAL(8,2),CTS) AS CTS1,IMAGE_3D FROM  rallerexdb.dbo.STOCK WHERE PACKET_NO='" + SqlPacketNo + "' ";
        DT = objDB.GetData(strQue);
        string Report_No = DT != null && DT.Rows.Count > 0 ? Convert.ToString(DT.Rows[0]["REPORT_NO"]) : "";
        FM_NO = DT != null && DT.Rows.Count > 0 ? Convert.ToString(DT.Rows[0]["FM_NO"]) : "";
        // The result of SIMILAR_STONE is not used here either.
        objDB.GetData("DBO.SIMILAR_STONE '" + SqlPacketNo + "'");

        // Same eight-character prefix plus "0" as in myFunction, with the same exception for
        // shorter ids.
        string packnoForImage = PacketNo.Substring(0, 8) + "0";

        S3FileInfo RealImg;
        S3FileInfo RealImgViewerUAT;
        S3FileInfo HeartImage;
        S3FileInfo ARROWImage;
        S3FileInfo ASSETImage;
        S3FileInfo IDEALImage;
        S3FileInfo FlsImg;
        S3FileInfo DiagramImg;
        S3FileInfo RoughImg;
        S3FileInfo PlanImg;
        S3FileInfo PlottingImg;
        S3FileInfo PlottingImg1;

        RealImg = new S3FileInfo(S3Client, bucketName + "/RealImages", PacketNo + ".jpg");
        RealImgViewerUAT = new S3FileInfo(S3Client, bucketName + "/viewer4/RealImages", PacketNo + ".jpg");
        HeartImage = new S3FileInfo(S3Client, bucketName + "/HeartImages", PacketNo + ".jpg");
        ARROWImage = new S3FileInfo(S3Client, bucketName + "/ArrowImages", PacketNo + ".jpg");
        ASSETImage = new S3FileInfo(S3Client, bucketName + "/AssetScopeImages", PacketNo + ".jpg");
        IDEALImage = new S3FileInfo(S3Client, bucketName + "/IDEAL_White_BG", PacketNo + ".jpg");
        FlsImg = new S3FileInfo(S3Client, bucketName + "/FlsImages", PacketNo + ".jpg");
        // Only the .gif diagram and the two .gif plotting variants are checked here. The .jpg
        // variants that the page checks are not looked for.
        DiagramImg = new S3FileInfo(S3Client, bucketName + "/DiagramImages", Report_No + ".gif");
        RoughImg = new S3FileInfo(S3Client, bucketName + "/MFG/RoughImages", packnoForImage + ".jpg");
        PlanImg = new S3FileInfo(S3Client, bucketName + "/MFG/PlanImages", PacketNo + ".png");
        PlottingImg = new S3FileInfo(S3Client, bucketName + "/PlottingImages", PacketNo + ".gif");
        PlottingImg1 = new S3FileInfo(S3Client, bucketName + "/PlottingImages", Report_No + ".gif");

        string Keytosymbol = "";
        string REPORT_COMMENT = "";
        string TYPE2_CERT = "";
        string Lab = "";
        string Cut = "";
        string Shape = "";
        string Carat = "";
        string Polish = "";
        string Symmetry = "";
        string Color = "";
        string Clarity = "";
        string Fls = "";
        string CrownAngle = "";
        string Shade = "";
        string TablePer = "";
        string CrownHeight = "";
        string PavAngle = "";
        string DepthPer = "";
        string Length = "";
        string PavHeight = "";
        string Width = "";
        string Girdle = "";
        string Depth = "";
        string Culet = "";
        string CenterNattas = "";
        string CenterWhite = "";
        string SideNatts = "";
        string SideWhite = "";
        string TableOpen = "";
        string PavOpen = "";
        string CrownOpen = "";
        string EyeClean = "";
        string Brillancy = "";
        string HAndA = "";
        string Ration = "";
        string ManufactoringUnit = "";
        // Starts as "---" so origin shows a placeholder even if the branch below is not reached.
        string Countryoforigin = "---";
        string RoughMine = "";
        string RoughWgt = "";
        string LaserInscription = "";
        string FlsImages = "";
        if (DT != null && DT.Rows.Count > 0)
        {
            if (Convert.ToString(DT.Rows[0]["KEY_TO_SYMBOLS"]) != "")
            {
                // Values longer than 20 characters are cut to 20 and followed by "....". A
                // 25-character value keeps its first 20 characters plus "....". Truncation happens
                // before encoding, so no encoded entity is split.
                Keytosymbol = HttpUtility.HtmlEncode(Convert.ToString(DT.Rows[0]["KEY_TO_SYMBOLS"]).Length <= Count2 ? Convert.ToString(DT.Rows[0]["KEY_TO_SYMBOLS"]) : Convert.ToString(DT.Rows[0]["KEY_TO_SYMBOLS"]).Substring(0, Count2) + "....");
            }
            else
            {
                Keytosymbol = "--";
            }
            if (Convert.ToString(DT.Rows[0]["REPORT_COMMENT"]) != "")
            {
                REPORT_COMMENT = HttpUtility.HtmlEncode(Convert.ToString(DT.Rows[0]["REPORT_COMMENT"]).Length <= Count2 ? Convert.ToString(DT.Rows[0]["REPORT_COMMENT"]) : Convert.ToString(DT.Rows[0]["REPORT_COMMENT"]).Substring(0, Count2) + "....");
            }
            else
            {
                REPORT_COMMENT = "--";
            }
            if (Convert.ToString(DT.Rows[0]["TYPE2_CERT"]) != "")
            {
                TYPE2_CERT = HttpUtility.HtmlEncode(Convert.ToString(DT.Rows[0]["TYPE2_CERT"]));
            }
            else
            {
                TYPE2_CERT = "--";
            }
            // Column-to-variable mapping is the same as in myFunction, with each value encoded
            // before it is placed in the HTML.
            Lab = HttpUtility.HtmlEncode(Convert.ToString(DT.Rows[0]["LAB"]));
            Cut = HttpUtility.HtmlEncode(Convert.ToString(DT.Rows[0]["CUT"]));
            Shape = HttpUtility.HtmlEncode(Convert.ToString(DT.Rows[0]["SHAPE1"]));
            Carat = HttpUtility.HtmlEncode(Convert.ToString(DT.Rows[0]["CTS"]));
            Polish = HttpUtility.HtmlEncode(Convert.ToString(DT.Rows[0]["POLISH"]));
            Symmetry = HttpUtility.HtmlEncode(Convert.ToString(DT.Rows[0]["SYMM"]));
            Color = HttpUtility.HtmlEncode(Convert.ToString(DT.Rows[0]["COLOR"]));
            Clarity = HttpUtility.HtmlEncode(Convert.ToString(DT.Rows[0]["PURITY"]));
            Fls = HttpUtility.HtmlEncode(Convert.ToString(DT.Rows[0]["FLS"]));
            CrownAngle = HttpUtility.HtmlEncode(Convert.ToString(DT.Rows[0]["CROWN_ANGLE"]));
            Shade = HttpUtility.HtmlEncode(Convert.ToString(DT.Rows[0]["SHADE"]));
            TablePer = HttpUtility.HtmlEncode(Convert.ToString(DT.Rows[0]["TABLE_PER"]));
            CrownHeight = HttpUtility.HtmlEncode(Convert.ToString(DT.Rows[0]["CROWN_HEIGHT"]));
            PavAngle = HttpUtility.HtmlEncode(Convert.ToString(DT.Rows[0]["PAV_ANGLE"]));
            DepthPer = HttpUtility.HtmlEncode(Convert.ToString(DT.Rows[0]["DEPTH_PER"]));
            Length = HttpUtility.HtmlEncode(Convert.ToString(DT.Rows[0]["LENGTH_1"]));
            PavHeight = HttpUtility.HtmlEncode(Convert.ToString(DT.Rows[0]["PAV_HEIGHT"]));
            Width = HttpUtility.HtmlEncode(Convert.ToString(DT.Rows[0]["WIDTH"]));
            Girdle = HttpUtility.HtmlEncode(Convert.ToString(DT.Rows[0]["GIRDLE"]));
            Depth = HttpUtility.HtmlEncode(Convert.ToString(DT.Rows[0]["DEPTH"]));
            Culet = HttpUtility.HtmlEncode(Convert.ToString(DT.Rows[0]["CULET"]));
            CenterNattas = HttpUtility.HtmlEncode(Convert.ToString(DT.Rows[0]["CENTER_NATTS"]));
            CenterWhite = HttpUtility.HtmlEncode(Convert.ToString(DT.Rows[0]["CENTER_FEATHER"]));
            SideNatts = HttpUtility.HtmlEncode(Convert.ToString(DT.Rows[0]["SIDE_NATTS"]));
            SideWhite = HttpUtility.HtmlEncode(Convert.ToString(DT.Rows[0]["SIDE_FEATHER"]));
            TableOpen = HttpUtility.HtmlEncode(Convert.ToString(DT.Rows[0]["XTOP"]));
            PavOpen = HttpUtility.HtmlEncode(Convert.ToString(DT.Rows[0]["POP"]));
            CrownOpen = HttpUtility.HtmlEncode(Convert.ToString(DT.Rows[0]["COP"]));
            EyeClean = HttpUtility.HtmlEncode(Convert.ToString(DT.Rows[0]["EYE_CLEAN"]));
            Brillancy = HttpUtility.HtmlEncode(Convert.ToString(DT.Rows[0]["BRILLIANCY"]));
            HAndA = HttpUtility.HtmlEncode(Convert.ToString(DT.Rows[0]["HA"]));
            Ration = HttpUtility.HtmlEncode(Convert.ToString(DT.Rows[0]["AVG_DIA"]));
            ManufactoringUnit = HttpUtility.HtmlEncode(Convert.ToString(DT.Rows[0]["MFG_LOCATION"]));

            if (Convert.ToString(DT.Rows[0]["ORIGIN"]) != "")
            {
                // Origin truncation uses two dots, "..", not the four dots used for the other
                // truncated fields.
                Countryoforigin = HttpUtility.HtmlEncode(Convert.ToString(DT.Rows[0]["ORIGIN"]).Length <= Count2 ? Convert.ToString(DT.Rows[0]["ORIGIN"]) : Convert.ToString(DT.Rows[0]["ORIGIN"]).Substring(0, Count2) + "..");
            }
            else
            {
                Countryoforigin = "---";
            }
            if (Convert.ToString(DT.Rows[0]["MINES"]) != "")
            {
                RoughMine = HttpUtility.HtmlEncode(Convert.ToString(DT.Rows[0]["MINES"]));
            }
            else
            {
                RoughMine = "--";
            }
            RoughWgt = HttpUtility.HtmlEncode(Convert.ToString(DT.Rows[0]["ROUGH_WGT"]));
            LaserInscription = HttpUtility.HtmlEncode(Convert.ToString(DT.Rows[0]["LASER_INSCRIPTION"]));
            // Same NONE/NON rule as the page, but the placeholder here is an absolute .jpg URL
            // instead of the local .png.
            if (DT.Rows[0]["FLS"].ToString() != "NONE" && DT.Rows[0]["FLS"].ToString() != "NON")
            {
                if (FlsImg.Exists)
                {
                    FlsImages = S3ImgURL + "FlsImages/" + PacketNo + ".jpg";
                }
                else
                {
                    FlsImages = "https://demo.gemportal.example/Images/noImage.jpg";
                }
            }
            else
            {
                FlsImages = "https://demo.gemportal.example/Images/noImage.jpg";
            }
            string RoughImage;
            string SarinImage;
            string HeartImages;
            string ArrowImages;
            string IdeaScope;
            string AssetScopeImages;
            // Plotting starts empty because it is assigned only when FM_NO is empty. Otherwise the
            // plotting img tag gets an empty src.
            string Plotting = "";
            string Diagram;
            string PolishImages = "";
            // Each image probe below sends an S3 request, as in myFunction.
            if (RoughImg.Exists)
            {
                RoughImage = S3ImgURL + "MFG/RoughImages/" + packnoForImage + ".jpg";
            }
            else
            {
                RoughImage = "https://demo.gemportal.example/Images/noImage.jpg";
            }
            if (PlanImg.Exists)
            {
                SarinImage = S3ImgURL + "MFG/PlanImages/" + PacketNo + ".png";
            }
            else
            {
                SarinImage = "https://demo.gemportal.example/Images/noImage.jpg";
            }
            if (HeartImage.Exists)
            {
                HeartImages = S3ImgURL + "HeartImages/" + PacketNo + ".jpg";
            }
            else
            {
                HeartImages = "https://demo.gemportal.example/Images/noImage.jpg";
            }
            if (ARROWImage.Exists)
            {
                ArrowImages = S3ImgURL + "ArrowImages/" + PacketNo + ".jpg";
            }
            else
            {
                ArrowImages = "https://demo.gemportal.example/Images/noImage.jpg";
            }
            // Same fallback order as the page: main RealImages folder, then the viewer4 folder,
            // then the placeholder.
            if (RealImg.Exists)
            {
                PolishImages = S3ImgURL + "RealImages/" + PacketNo + ".jpg";
            }
            else if (RealImgViewerUAT.Exists)
            {
                PolishImages = S3ImgURL + "viewer4/RealImages/" + PacketNo + ".jpg";
            }
            else
            {
                PolishImages = "https://demo.gemportal.example/Images/noImage.jpg";
            }
            if (IDEALImage.Exists)
            {
                IdeaScope = S3ImgURL + "IDEAL_White_BG/" + PacketNo + ".jpg";
            }
            else
            {
                IdeaScope = "https://demo.gemportal.example/Images/noImage.jpg";
            }
            if (ASSETImage.Exists)
            {
                AssetScopeImages = S3ImgURL + "AssetScopeImages/" + PacketNo + ".jpg";
            }
            else
            {
                AssetScopeImages = "https://demo.gemportal.example/Images/noImage.jpg";
            }
            if (FM_NO == "")
            {
                if (PlottingImg1.Exists)
                {
                    Plotting = S3ImgURL + "PlottingImages/" + Report_No + ".gif";
                }
                else if (PlottingImg.Exists)
                {
                    Plotting = S3ImgURL + "PlottingImages/" + PacketNo + ".gif";
                }
                else
                {
                    Plotting = "https://demo.gemportal.example/Images/noImage.jpg";
                }
            }
            if (DiagramImg.Exists)
            {
                Diagram = S3ImgURL + "DiagramImages/" + Report_No + ".gif";
            }
            else
            {
                Diagram = "https://demo.gemportal.example/Images/noImage.jpg";
            }

            // Every URL is HTML-encoded before it goes into a single-quoted src attribute.
            FlsImages = HttpUtility.HtmlEncode(FlsImages);
            RoughImage = HttpUtility.HtmlEncode(RoughImage);
            SarinImage = HttpUtility.HtmlEncode(SarinImage);
            HeartImages = HttpUtility.HtmlEncode(HeartImages);
            ArrowImages = HttpUtility.HtmlEncode(ArrowImages);
            PolishImages = HttpUtility.HtmlEncode(PolishImages);
            IdeaScope = HttpUtility.HtmlEncode(IdeaScope);
            AssetScopeImages = HttpUtility.HtmlEncode(AssetScopeImages);
            Plotting = HttpUtility.HtmlEncode(Plotting);
            Diagram = HttpUtility.HtmlEncode(Diagram);

            // The font-face rules load the Muli family from absolute URLs, so the generated
            // document carries its own font references.
            sb.Append("<html><head><style type='text/css'>");
            sb.Append("@font-face {font-family: 'Muli';font-style: normal;font-weight: 400;src: local('Muli'), local('Muli'), url(https://demo.gemportal.example/Certificate/muli/Muli.ttf) format('truetype');}");
            sb.Append(" @font-face {font-family: 'Muli';font-style: bold;font-weight: 700;src: local('Muli Bold'), local('Muli-Bold'), url(https://demo.gemportal.example/Certificate/muli/Muli-Bold.ttf) format('truetype');}");
            sb.Append("@font-face {font-family: 'Muli';font-style: italic;font-weight: 600;src: local('Muli boldItalic'), local('Muli-boldItalic'), url(https://demo.gemportal.example/Certificate/muli/Muli-BoldItalic.ttf) format('truetype');}");
            sb.Append("@font-face {font-family: 'Muli';font-style: normal;font-weight: 800;src: local('Muli ExtraLight'), local('Muli-ExtraLight'), url(https://demo.gemportal.example/Certificate/muli/Muli-ExtraLight.ttf) format('truetype');}");
            sb.Append("@font-face {font-family: 'Muli';font-style: italic;font-weight: 800;src: local('Muli ExtraLightItalic'), local('Muli-ExtraLightItalic'), url(https://demo.gemportal.example/Certificate/muli/Muli-ExtraLightItalic.ttf) format('truetype');}");
            sb.Append("@font-face {font-family: 'Muli';font-style: italic;font-weight: 700;src: local('Muli Italic'), local('Muli-Italic'), url(https://demo.gemportal.example/Certificate/muli/Muli-Italic.ttf) format('truetype');}");
            sb.Append("@font-face {font-family: 'Muli';font-style: normal;font-weight: 800;src: local('Muli Light'), local('Muli-Light'), url(https://demo.gemportal.example/Certificate/muli/Muli-Light.ttf) format('truetype');}");
            sb.Append("@font-face {font-family: 'Muli';font-style: italic;font-weight: 900;src: local('Muli LightItalic'), local('Muli-LightItalic'), url(https://demo.gemportal.example/Certificate/muli/Muli-LightItalic.ttf) format('truetype');}");
            sb.Append("@font-face {font-family: 'Muli';font-style: normal;font-weight: 600;src: local('Muli SemiBold'), local('Muli-SemiBold'), url(https://demo.gemportal.example/Certificate/muli/Muli-SemiBold.ttf) format('truetype');}");
            sb.Append("@font-face {font-family: 'Muli';font-style: italic;font-weight: 600;src: local('Muli-Semi-BoldItalic'), local('Muli-Semi-BoldItalic'), url(https://demo.gemportal.example/Certificate/muli/Muli-Semi-BoldItalic.ttf) format('truetype');}");
            sb.Append("</style> ");
            sb.Append("</head><body>");


            sb.Append("<div style='width: 940px;margin:auto;border-color: #343a40 !important;border:2px solid #636669 !important;padding:10px;font-family:Muli;'>");
            sb.Append("<table style='width:100%'><tr>");
            sb.Append("<td><img src='https://demo.gemportal.example/Certificate/img/CertiHeading2.png' style='*height: 90px;padding-left: 20px;' /></td>");
            // Logo "0" adds the fixed logo image and "1" leaves the cell empty. Any other value is
            // treated as a virtual path, mapped with Server.MapPath to a server file path, and
            // used as the src. That branch needs HttpContext.Current.
            if (Logo == "0")
            {
                sb.Append("<td><img style='max-height: 80px;border-radius:initial;float:right;' src='https://demo.gemportal.example/Certificate/img/RallerexLogoHd_145.png' /></td>");
            }
            else if (Logo == "1")
            {
                sb.Append("<td></td>");
            }
            else
            {
                Logo = HttpContext.Current.Server.MapPath(Logo);
                sb.Append("<td><img style='max-height: 80px;border-radius:initial;float:right;' src='" + Logo + "' /></td>");
            }

            sb.Append("</tr></table>");
            sb.Append("<table style='width:100%;padding-top: 5px;'><tr><td>");
            sb.Append("<fieldset style='border-radius: 15px;padding: 0px 3px 0 15px;border: 2px solid #797979;'>");
            sb.Append("<legend style='padding: 1px 6px 4px 5px;font-size: 16px;color: white;background: #373938;border-radius: 5px;font-weight: 600;'>ROUGH DETAILS</legend>");
            sb.Append("<table style='width:100%'><tr>");
            // Each value goes into a span whose id matches a control id on the page, so the
            // printed layout mirrors the page's element ids.
            sb.Append("<td><table><tr><td style='font-size:15px;font-weight:bold'>Country of Origin: <span  id='Countryoforigin'>" + Countryoforigin + "</span></td></tr>");
            sb.Append("<tr><td style='font-size:15px;font-weight:bold'>Rough Mine: <span  id='RoughMine'>" + RoughMine + "</span></td></tr>");
            sb.Append("<tr><td style='font-size:15px;font-weight:bold'>Rough weight: <span  id='RoughWgt'>" + RoughWgt + "</span></td></tr>");
            sb.Append("<tr><td style='font-size:15px;font-weight:bold'>Manufacturing Location: <span  id='ManufactoringUnit'>" + ManufactoringUnit + "</span></td></tr>");
            sb.Append("</table></td>");
            sb.Append("<td><div style='text-align: center;margin-top: -15px;margin-right: 8px;'><p style='margin-left: 28px;font-size: 12px;'>&nbsp;&nbsp;&nbsp;</p></div></td>");
            sb.Append("<td><div style='text-align: center;margin-top: -15px;margin-right: 8px;'><p style='margin-left: 28px;font-size: 12px;'>&nbsp;&nbsp;&nbsp;</p></div></td>");

            sb.Append("<td style='float:right'><div style='float:left;text-align: center;margin-top: -15px;margin-right: 8px;'> <p style='margin: 0px;font-size: 12px;'>ROUGH</p>");//ROUGH
            sb.Append("<div><img src='" + RoughImage + "'  id='RoughImage' style='max-width:115px;max-height:115px;min-width:115px;min-height:115px;border-radius: 10px;' /></div></div>");
            sb.Append("<div style='float:left;text-align: center;margin-top: -15px;margin-right: 8px;'><p style='margin: 0px;font-size: 12px;'>SARINE</p>");//SARINE
            sb.Append("<div><img src='" + SarinImage + "'  id='SarinImage' style='max-width:115px;max-height:115px;min-width:115px;min-height:115px;border-radius: 10px;' /></div></div>");
            sb.Append("<div style='float:left;text-align: center;margin-top: -15px;margin-right: 8px;'><p style='margin: 0px;font-size: 12px;'>POLISH</p><div style='float:left;text-align: center;'>");//POLISH
            sb.Append("<img src='" + PolishImages + "'  id='PolishImages' style='max-width:115px;max-height:115px;min-width:115px;min-height:115px;border-radius: 10px;' />");
            sb.Append("</div></div></td>");
            sb.Append("</tr></table>");
            sb.Append("</fieldset></td></tr></table>");
            sb.Append(" <table style='width:100%;padding-top: 5px;'><tr><td>");
            sb.Append("<fieldset style='border-radius: 15px;padding: 0px 3px 0 15px;border: 2px solid #797979;'>");
            sb.Append("<legend style='padding: 1px 6px 4px 5px;font-size: 16px;color: white;background: #373938;border-radius: 5px;font-weight: 600;'>POLISHED PROPERTIES</legend>");
            sb.Append("<table style='text-align:center; width:100%;'><tr><td>");
            sb.Append("<table style='border-collapse: collapse;margin: 11px 0px 10px 0px;'><tr>");
            sb.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;font-weight:bold;font-size: 14px;text-align: center;'>LAB</td>");
            sb.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;'><span  id='Lab'>" + Lab + "</span></td>");
            sb.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;font-weight:bold;font-size: 14px;text-align: center;'>CUT</td>");
            sb.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;'><span  id='Cut'>" + Cut + "</span></td>");
            sb.Append("</tr><tr>");
            sb.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;font-weight:bold;font-size: 14px;text-align: center;'>SHAPE</td>");
            sb.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;'><span  id='Shape'>" + Shape + "</span></td>");
            sb.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;font-weight:bold;font-size: 14px;text-align: center;'>POLISH</td>");
            sb.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;'><span  id='Polish'>" + Polish + "</span></td>");
            sb.Append("</tr><tr>");
            sb.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;font-weight:bold;font-size: 14px;text-align: center;'>CARAT</td>");
            sb.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;'><span  id='Carat'>" + Carat + "</span></td>");
            sb.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;font-weight:bold;font-size: 14px;text-align: center;'>SYMMETRY</td>");
            sb.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;'><span  id='Symmetry'>" + Symmetry + "</span></td>");
            sb.Append("</tr><tr>");
            sb.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;font-weight:bold;font-size: 14px;text-align: center;'>COLOR</td>");
            sb.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;'><span  id='Color'>" + Color + "</span></td>");
            sb.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;font-weight:bold;font-size: 14px;text-align: center;'>FLOURESCENCE</td>");
            sb.Append(" <td style='border: 1px solid #2b2727;padding: 1px 10px;'><span  id='Fls'>" + Fls + "</span></td>");
            sb.Append("</tr><tr><td style='border: 1px solid #2b2727;padding: 1px 10px;font-weight:bold;font-size: 14px;text-align: center;'>CLARITY</td>");
            sb.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;'><span  id='Clarity'>" + Clarity + "</span></td>");
            sb.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;font-weight:bold;font-size: 14px;text-align: center;'>KEY TO SYMBOLS</td>");
            sb.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;'><span  id='KeyToSymbol'>" + Keytosymbol + "</span></td>");
            sb.Append("</tr><tr><td style='border: 1px solid #2b2727;padding: 1px 10px;font-weight:bold;font-size: 14px;text-align: center;'>SHADE</td>");
            sb.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;'><span  id='Shade'>" + Shade + "</span></td>");
            sb.Append(" <td style='border: 1px solid #2b2727;padding: 1px 10px;font-weight:bold;font-size: 14px;text-align: center;'>REPORT COMMENTS</td>");
            sb.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;'><span  id='ReportComment'>" + REPORT_COMMENT + "</span></td>");
            sb.Append("</tr></table></td><td style='float:right'>");
            sb.Append("<div style='float:left;text-align: center;margin-right: 8px;'> <p style='margin: 0px;font-size: 12px;'>HEART</p><div style='max-height: 120px;'><img src='" + HeartImages + "' id='HeartImages'  style='max-width: 105px;max-height:105px;min-width: 105px;min-height: 105px; position : relative;top: 0px;border: 1px solid;border-radius: 10px;' /></div></div>");
            sb.Append("<div style='float:left;text-align: center;margin-right: 8px;'><p style='margin: 0px;font-size: 12px;'>ARROW</p><div style='height: 120px;'>");
            sb.Append(" <img src='" + ArrowImages + "'  id='ArrowImages' style='max-width: 105px;max-height: 105px;min-width: 105px;min-height: 105px; position: relative;top: 0px;border: 1px solid;border-radius: 10px;' />");
            sb.Append("</div></div>");
            sb.Append("<div style='float:left;text-align: center;margin-right: 8px;'><p style='margin: 0px;font-size: 12px;'>FLOURESCENCE</p><div style='float:left;text-align: center;'>");
            sb.Append("<img src='" + FlsImages + "'  id='FlsImages' style='max-height:105px;border-radius: 10px;max-width: 105px;min-width: 105px;border: 1px solid;' />");
            sb.Append("</div></div></td></tr></table>");
            sb.Append("</fieldset></td></tr></table>");
            sb.Append("<table style='width:100%;padding-top: 5px;'> <tr><td>");
            sb.Append("<fieldset style='border-radius: 15px;padding: 0px 3px 0 15px;border: 2px solid #797979;'>");
            sb.Append("<legend style='padding: 1px 6px 4px 5px;font-size: 16px;color: white;background: #373938;border-radius: 5px;font-weight: 600;'>ADDITIONAL DETAILS</legend>");
            sb.Append("<table style='width:100%;margin-bottom: 15px;'><tr><td style='width: 210px;'>");
            sb.Append("<table style='margin-left:-4px; width: 210px;border-collapse: collapse;overflow:hidden;border-top-left-radius:10px;border-top-right-radius:10px;white-space: nowrap;margin-bottom: 15px;'>");
            sb.Append("<tr><td colspan='2' style='border: 1px solid #2b2727;padding: 1px 10px;font-weight:bold;font-size: 14px;background-color: #2b2727;color: white;'>Measurments</td><td></td></tr>");
            sb.Append("<tr><td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'>Table %</td>");
            sb.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'><span  id='TablePer'>" + TablePer + "</span></td></tr>");
            sb.Append("<tr><td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'>Depth %</td>");
            sb.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'><span  id='DepthPer'>" + DepthPer + "</span></td></tr>");
            sb.Append("<tr><td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'>Length</td>");
            sb.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'><span  id='Length'>" + Length + "</span></td></tr>");
            sb.Append("<tr><td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'>Width</td>");
            sb.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'><span  id='Width'>" + Width + "</span></td></tr>");
            sb.Append("<tr><td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'>Depth</td>");
            sb.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'><span  id='Depth'>" + Depth + "</span></td></tr>");
            sb.Append("<tr><td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'>Ratio</td>");
            sb.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'><span  id='Ration'>" + Ration + "</span></td></tr>");
            sb.Append("<tr><td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'>Crown Angle</td>");
            sb.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'><span  id='CrownAngle'>" + CrownAngle + "</span></td></tr>");
            sb.Append("<tr><td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'>Crown Height</td>");
            sb.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'><span  id='CrownHeight'>" + CrownHeight + "</span></td></tr>");
            sb.Append("<tr><td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'>Pav Angle</td>");
            sb.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'><span  id='PavAngle'>" + PavAngle + "</span></td></tr>");
            sb.Append("<tr><td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'>Pav Height</td>");
            sb.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'><span  id='PavHeight'>" + PavHeight + "</span></td></tr>");
            sb.Append("<tr><td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'>Gridle</td>");
            sb.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'><span  id='Girdle'>" + Girdle + "</span></td></tr>");
            sb.Append("<tr><td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'>Culet</td>");
            sb.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'><span  id='Culet'>" + Culet + "</span></td></tr>");
            sb.Append("</table></td><td style='width: 220px;'>");
            sb.Append("<table style='margin-left:-6px;margin-right:8px; width: 220px;border-collapse: collapse;overflow:hidden; border-top-left-radius:10px;border-top-right-radius:10px;white-space: nowrap;margin-bottom: 15px;'>");
            sb.Append("<tr><td colspan='2' style='border: 1px solid #2b2727;padding: 1px 10px;font-weight:bold;font-size: 14px;background-color: #2b2727;color: white;'>Inclusion & Other Details</td><td></td></tr>");
            sb.Append("<tr><td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'>Center Natts</td>");
            sb.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'><span  id='CenterNattas'>" + CenterNattas + "</span></td></tr>");
            sb.Append("<tr><td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'>Side Natts</td>");
            sb.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'><span  id='SideNatts'>" + SideNatts + "</span></td></tr>");
            sb.Append("<tr><td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'>Center White</td>");
            sb.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'><span  id='CenterWhite'>" + CenterWhite + "</span></td></tr>");
            sb.Append("<tr><td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'>Side White</td>");
            sb.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'><span  id='SideWhite'>" + SideWhite + "</span></td></tr>");
            sb.Append("<tr><td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'>Table Open</td>");
            sb.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'><span  id='TableOpen'>" + TableOpen + "</span></td></tr>");
            sb.Append("<tr><td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'>Crown Open</td>");
            sb.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'><span  id='CrownOpen'>" + CrownOpen + "</span></td></tr>");
            sb.Append(" <tr><td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'>Pavillin Open</td>");
            sb.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'><span  id='PavOpen'>" + PavOpen + "</span></td></tr>");
            sb.Append("<tr><td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'>Eye Clean</td>");
            sb.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'><span  id='EyeClean'>" + EyeClean + "</span></td></tr>");
            sb.Append("<tr><td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'>Heart & Arrow</td>");
            sb.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'><span  id='HAndA'>" + HAndA + "</span></td></tr>");
            sb.Append("<tr><td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'>Brillancy</td>");
            sb.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'><span  id='Brillancy'>" + Brillancy + "</span></td></tr>");
            sb.Append("<tr><td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'>Type2 Cert</td>");
            sb.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'><span  id='TypeCert'>" + TYPE2_CERT + "</span></td></tr>");
            sb.Append("<tr><td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'>Laser Ins.</td>");
            sb.Append("<td style='border: 1px solid #2b2727;padding: 1px 10px;font-size: 12px;'><span  id='LaserInscription'>" + LaserInscription + "</span></td></tr>");
            sb.Append("</table></td><td><table><tr><td><table><tr>");
            sb.Append("<td colspan='2'><div style='float:left;text-align: center;margin-right: 8px;'><p style='margin: 0px;font-size: 12px;'>IDEAL SCOPE</p><div style='height: 150px;'>");
            // Comparing against the placeholder URL still works after HtmlEncode, because that URL
            // has no characters that encoding changes. If the placeholder ever gains such a
            // character, this check will stop matching. A match selects the smaller, rounded
            // style.
            if (IdeaScope == "https://demo.gemportal.example/Images/noImage.jpg")
            {
                sb.Append("<img src='" + IdeaScope + "'  id='IdeaScope' style='max-width: 130px;max-height:130px; position: relative;margin-left: 20px;border-radius: 60px;top: 10px;' />");
            }
            else
            {
                sb.Append("<img src='" + IdeaScope + "'  id='IdeaScope' style='max-width: 150px;max-height:150px;min-width: 150px;min-height:150px; position: relative;' />");
            }
            sb.Append("</div></div></td></tr><tr><td><div style='height: 15px;width: 15px;font-size: 12px;float: left;background-color: #d8173d;margin-right: 8px;position: relative;top: -7px;'></div> <span style='font-size: 12px;position: relative;top: -7px;' class='bottomline'>Brightness</span></td>");
            sb.Append("<td><div style='height: 15px;width: 15px;font-size: 12px;float: left;background-color: #faf7fa;margin-right: 8px;border: 1px solid #000;position: relative;top: -7px;'></div> <span style='font-size: 12px;position: relative;top: -7px;' class='bottomline'>Light Leakage</span></td>");
            sb.Append("</tr><tr><td><div style='height: 15px;width: 15px;font-size: 12px;float: left;background-color: #685c5c;margin-right: 8px;position: relative;top: -7px;'></div> <span style='font-size: 12px;position: relative;top: -7px;' class='bottomline'>Contrast</span>");
            sb.Append("</td></tr></table></td>");
            sb.Append("<td><table><tr><td colspan='2'><div style='float:left;text-align: center;margin-right: 8px;'><p style='margin: 0px;font-size: 12px;'>ASET SCOPE</p>");//ASET SCOPE
            sb.Append(" <div style='height: 150px;'>");
            // Same placeholder test and style switch as for the IDEAL image.
            if (AssetScopeImages == "https://demo.gemportal.example/Images/noImage.jpg")
            {
                sb.Append("<img src='" + AssetScopeImages + "'  id='AssetScopeImages' style='max-width: 130px;max-height:130px; position: relative;margin-left: 20px;border-radius: 60px;top: 10px;' />");
            }
            else
            {
                sb.Append("<img src='" + AssetScopeImages + "'  id='AssetScopeImages' style='max-width: 150px;max-height:150px;min-width: 150px;min-height:150px;position: relative;' />");
            }
            sb.Append("</div></div></td></tr><tr><td><div style='height: 15px;width: 15px;float: left;background-color: #9f220f;margin-right: 8px;position: relative;top: -7px;'></div> <span style='font-size: 12px;position: relative;top: -7px;' class='bottomline'>Brightness</span>");
            sb.Append("</td><td><div style='height: 15px;width: 15px;font-size: 12px;float: left;background-color: #316835;margin-right: 8px;position: relative;top: -7px;'></div> <span style='font-size: 12px;position: relative;top: -7px;' class='bottomline'>Less Bright</span></td>");
            sb.Append("</tr><tr><td><div style='height: 15px;width: 15px;font-size: 12px;float: left;background-color: #444a7b;margin-right: 8px;position: relative;top: -7px;'></div> <span style='font-size: 12px;position: relative;top: -7px;' class='bottomline'>Contrast</span>");
            sb.Append("</td><td><div style='height: 15px;width: 15px;font-size: 12px;float: left;background-color: #7f7ba8;margin-right: 8px;position: relative;top: -7px;'></div> <span style='font-size: 12px;position: relative;top: -7px;' class='bottomline'>Light Leakage</span>");
            sb.Append("</td></tr></table></td></tr>");
            // Static explanatory text shown below the two scope images.
            sb.Append("<tr><td colspan='2'><p style='margin: 0;'>IDEAL scope and ASET Scope are simple tools used to evalute the light perfomance of a diamond.");
            sb.Append("</p><p style='margin: 0;'>A diamond that reflect a lot of light back to tne viewer will be full of brilliance, fire and scintillation.");
            sb.Append("</p></td></tr></table></td></tr></table>");
            sb.Append("</fieldset></td></tr></table>");
            sb.Append("<table style='width:100%;padding-top: 5px;'><tr><td>");
            sb.Append("<fieldset style='border-radius: 15px;padding: 0px 3px 0 15px;border: 2px solid #797979;'>");
            sb.Append("<legend style='padding: 1px 6px 4px 5px;font-size: 16px;color: white;background: #373938;border-radius: 5px;font-weight: 600;'>GIA INFORMATION</legend>");
            sb.Append(" <table style='width:80%;margin-top: 10px;margin:auto'><tr><td style='width:50%'>");
            sb.Append("<div style='height:210px;text-align:center;'>");
            sb.Append("<p style='margin: 0px;font-size: 12px;background-color: #a1946a;color: white;'>PROPORSIONS</p>");
            // The diagram and plotting images share the same size limits inside fixed 210px-high
            // blocks.
            sb.Append("<img src='" + Diagram + "'  id='Diagram' style='max-width: 315px;max-height: 160px;position: relative;top: 12px;' />");
            sb.Append("</div></td><td style='width:50%'><div style='height:210px;text-align:center;'>");
            sb.Append("<p style='margin: 0px;font-size: 12px;background-color: #a1946a;color: white;'>CLARITY CHARACTERISTICS</p>");
            sb.Append("<img src='" + Plotting + "'  id='Plotting' style='max-width: 315px;max-height: 160px;position: relative;top: 12px;' />");
            sb.Append("</div></td></tr></table>");
            sb.Append("</fieldset></td></tr></table>");
            sb.Append("</div></body></html>");
        }

        // Returns an empty string when no stock row was found, since every Append call sits inside
        // the row check.
        return sb.ToString();
    }


    /// <summary>
    /// Set by myFunction for each request. HtmlBodyContant is static and uses its own local client
    /// instead.
    /// </summary>
    private AmazonS3Client S3Client;
    /// <summary>
    /// Holds the last stock query built by myFunction.
    /// </summary>
    private string strQue = string.Empty;
    private string strQue1 = string.Empty;
    private string GetShape = string.Empty;
    private string DownLink = string.Empty;
}
