/*
 * On the first request carrying a pid query value, this page reads one STOCK row and fills its
 * labels with that row's grading and measurement fields. Page_Load calls myFunction only when pid
 * is present, and postbacks skip the lookup entirely. The S3 client and DownLink are set before
 * the query runs, but the labels come only from the database row.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.Services;
using MainWebsite;
using System.Net.Mail;
using System.Web.Script.Serialization;
using System.Web.Script.Services;
using Amazon;
using Amazon.S3;
using Amazon.Runtime;
using Amazon.S3.Model;
using Amazon.S3.IO;
using System.Resources;

public partial class User_xray : System.Web.UI.Page
{
    /// <summary>
    /// Assigned in myFunction on each lookup, using the endpoint from configuration.
    /// </summary>
    private AmazonS3Client S3Client;
    /// <summary>
    /// One database helper per page instance, shared by Page_Load and myFunction.
    /// </summary>
    PribevioSqlDB objDB = new PribevioSqlDB();
    string strQue = string.Empty, strQue1 = string.Empty, GetShape = string.Empty;
    string DownLink = string.Empty;
    protected void Page_Load(object sender, EventArgs e)
    {
      
        // Only the initial request queries the database; postbacks skip the lookup.
        if (!IsPostBack)
        {
            DownLink = objDB.DnaLink();
            // Without pid nothing is queried and the labels keep their markup defaults.
            if (Request.QueryString["pid"] != null)
            {
                myFunction();
            }
        }
    }
    protected void myFunction()
    {
        string accessKey = "YOUR_ACCESS_KEY";
        string secretKey = "YOUR_SECRET_KEY";
        // The endpoint comes from the S3ServiceURL app setting.
        string ServiceURL = System.Configuration.ConfigurationManager.AppSettings["S3ServiceURL"];


        AmazonS3Config s3config = new AmazonS3Config();
        s3config.ServiceURL = ServiceURL;

        S3Client = new AmazonS3Client(accessKey, secretKey, s3config);

        // The same pid value is matched against both PACKET_NO and REPORT_NO below, so either
        // identifier finds the row.
        string PacketNo = Convert.ToString(Request.QueryString["pid"].ToString());
        int count = 100;
        System.Data.DataTable DT = new System.Data.DataTable();

        // Quotes are doubled in both places the value appears; the query also asks the database
        // for a display shape name (SHAPE1), a tooltip and carat rounded to two decimals.
        strQue = "SELECT *,DBO.GET_CATEGORY('SHAPE',SHAPE) AS SHAPE1,DBO.GET_SHAPE_TOOLTIP('SHAPE',SHAPE) AS TOOLTIP,CONVERT(DECIMAL(8,2),CTS) AS CTS1,IMAGE_3D FROM STOCK WHERE (PACKET_NO='" + PacketNo.Replace("'", "''") + "' or report_no='" + PacketNo.Replace("'", "''") + "' )";
        DT = objDB.GetData(strQue);

        // Zero rows leave the page untouched; if several rows match, only the first is shown.
        if (DT != null && DT.Rows.Count > 0)
        {
            
            // A null or empty value shows "--" instead.
            if (Convert.ToString(DT.Rows[0]["KEY_TO_SYMBOLS"]) != "")
            {
                // Text longer than count (100) characters is cut, e.g. 130 characters shows the
                // first 100 plus "...." and the full text goes into the tooltip; 100 or fewer
                // shows as-is with no tooltip.
                lblkeyvalue.Text = Convert.ToString(DT.Rows[0]["KEY_TO_SYMBOLS"]).Length <= count ? Convert.ToString(DT.Rows[0]["KEY_TO_SYMBOLS"]) : Convert.ToString(DT.Rows[0]["KEY_TO_SYMBOLS"]).Substring(0, count) + "....";
                if (Convert.ToString(DT.Rows[0]["KEY_TO_SYMBOLS"]).Length > count)
                {
                    lblkeyvalue.ToolTip = Convert.ToString(DT.Rows[0]["KEY_TO_SYMBOLS"]);
                }
            }
            else
            {
                lblkeyvalue.Text = "--";
            }

            lblPacketNo.InnerHtml = Convert.ToString(DT.Rows[0]["PACKET_NO"]);
            PacketNO1.InnerHtml = Convert.ToString(DT.Rows[0]["PACKET_NO"]);
            lblReportNo.InnerHtml = Convert.ToString(DT.Rows[0]["REPORT_NO"]);
            lblLab.InnerHtml = Convert.ToString(DT.Rows[0]["LAB"]);
            // Rate mode AR shows a dash; any other mode, empty included, shows RATE.
            if (Convert.ToString(DT.Rows[0]["RATE_MODE"]) == "AR")
            {
                lblRap.InnerHtml = "-";
            }
            else
            {
                lblRap.InnerHtml = Convert.ToString(DT.Rows[0]["RATE"]);
            }

            lblCut.InnerHtml = Convert.ToString(DT.Rows[0]["CUT"]);
            // Shape uses the SHAPE1 alias from the database function rather than the raw SHAPE
            // code.
            lblShape.InnerHtml = Convert.ToString(DT.Rows[0]["SHAPE1"]);
            // Carat is taken from the raw CTS column.
            lblCarat.InnerHtml = Convert.ToString(DT.Rows[0]["CTS"]);
            lblPolish.InnerHtml = Convert.ToString(DT.Rows[0]["POLISH"]);
            lblSymm.InnerHtml = Convert.ToString(DT.Rows[0]["SYMM"]);
            lblColor.InnerHtml = Convert.ToString(DT.Rows[0]["COLOR"]);
            lblClarity.InnerHtml = Convert.ToString(DT.Rows[0]["PURITY"]);

            lblFlorescence.InnerHtml = Convert.ToString(DT.Rows[0]["FLS"]);
            lblCrownAngle.InnerHtml = Convert.ToString(DT.Rows[0]["CROWN_ANGLE"]);

            lblShade.InnerHtml = Convert.ToString(DT.Rows[0]["SHADE"]);
            lblTablePer.InnerHtml = Convert.ToString(DT.Rows[0]["TABLE_PER"]);
            lblCrownHeight.InnerHtml = Convert.ToString(DT.Rows[0]["CROWN_HEIGHT"]);
            lblPavAngle.InnerHtml = Convert.ToString(DT.Rows[0]["PAV_ANGLE"]);
            lblDepthper.InnerHtml = Convert.ToString(DT.Rows[0]["DEPTH_PER"]);
            lblLength.InnerHtml = Convert.ToString(DT.Rows[0]["LENGTH_1"]);
            lblPavHeight.InnerHtml = Convert.ToString(DT.Rows[0]["PAV_HEIGHT"]);
            lblWidth.InnerHtml = Convert.ToString(DT.Rows[0]["WIDTH"]);
            lblGirdle.InnerHtml = Convert.ToString(DT.Rows[0]["GIRDLE"]);
            lblDepth.InnerHtml = Convert.ToString(DT.Rows[0]["DEPTH"]);
            lblCulet.InnerHtml = Convert.ToString(DT.Rows[0]["CULET"]);
            lblCenterNatts.InnerHtml = Convert.ToString(DT.Rows[0]["CENTER_NATTS"]);
            // The feather columns feed the labels named White.
            lblCenterWhite.InnerHtml = Convert.ToString(DT.Rows[0]["CENTER_FEATHER"]);
            lblSideNatts.InnerHtml = Convert.ToString(DT.Rows[0]["SIDE_NATTS"]);
            lblSideWhite.InnerHtml = Convert.ToString(DT.Rows[0]["SIDE_FEATHER"]);

           

           
            // XTOP, POP and COP feed the table, pavilion and crown open labels.
            lblTableOpen.InnerHtml = Convert.ToString(DT.Rows[0]["XTOP"]);
            lblPavillionOpen.InnerHtml = Convert.ToString(DT.Rows[0]["POP"]);
            lblCrownOpen.InnerHtml = Convert.ToString(DT.Rows[0]["COP"]);
            lblEyeClean.InnerHtml = Convert.ToString(DT.Rows[0]["EYE_CLEAN"]);
            lblLaserIns.InnerHtml = Convert.ToString(DT.Rows[0]["LASER_INSCRIPTION"]);
            lblBrilliancy.InnerHtml = Convert.ToString(DT.Rows[0]["BRILLIANCY"]);
            lblHeartandArrow.InnerHtml = Convert.ToString(DT.Rows[0]["HA"]);
            // The ratio label shows the AVG_DIA column.
            lblRatio.InnerHtml = Convert.ToString(DT.Rows[0]["AVG_DIA"]);
        }
    }
}
