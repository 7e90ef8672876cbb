/*
 * Builds a read-only detail page for one stone, identified by the "pid" query value, and records
 * each view in the user log. On the first request Page_Load fetches the asset base URL into
 * DownLink, then calls myFunction, which loads the caption list and the stock row. myFunction
 * splits the captions over two HTML tables and points the image, certificate and viewer controls
 * at the stone's files. When no stock row or no caption setting is found, it shows the packet
 * number instead and probes the remote store directly through RemoteFileExists for each asset.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Linq;
using System.Web;
using System.Web.Profile;
using System.Web.Security;
using System.Data;
using System.Data.SqlClient;
using MainWebsite.DataClass;
using MainWebsite.Page_Class;
using System.IO;
using System.Net;
using System.Web.UI.HtmlControls;
using System.Configuration;
using Amazon.S3;
using System.Net.Mail;

/// <summary>
/// Page class; all output is built on the server into the declared controls, and the only shared
/// state between methods is DownLink and the query strings.
/// </summary>
public class DiamondViewbkp : System.Web.UI.Page
{
    /// <summary>
    /// Controls the code fills: tbl1 and tbl2 receive generated caption rows, the label pairs carry
    /// the key-to-symbols and report-comment values, and the image, anchor and iframe controls get
    /// their sources in myFunction.
    /// </summary>
    protected HtmlHead Head1;
    protected Label lblShape;
    protected Label lblCst;
    protected Label lblpacket;
    protected HtmlTableRow trPacketID;
    protected HtmlTable tbl1;
    protected HtmlTable tbl2;
    protected Label lblkey;
    protected Label lblkeyvalue;
    protected Label lblreport;
    protected Label lblreportvalue;
    protected HtmlTable tbl4;
    protected HtmlIframe video;
    protected HtmlImage imgReal;
    protected HtmlAnchor aimgReal;
    protected HtmlImage imgArrow;
    protected HtmlAnchor aimgArrow;
    protected HtmlImage imgHeart;
    protected HtmlAnchor aimgHeart;
    protected HtmlImage imgAsst;
    protected HtmlAnchor aimgAsst;
    protected HtmlIframe imgCerti;
    protected HtmlForm form1;

    /// <summary>
    /// Data access object used for DnaLink and for both GetData queries.
    /// </summary>
    MainWebsite.PribevioSqlDB objDB = new MainWebsite.PribevioSqlDB();
    string strQue = string.Empty;
    string strQue1 = string.Empty;
    string GetShape = string.Empty;
    /// <summary>
    /// Base URL prefixed to every image and viewer address; it stays empty until Page_Load assigns
    /// it.
    /// </summary>
    string DownLink = string.Empty;
    //-----------------------------------------------------------------------
    // Method Name  : Page_Load
    // Purpose      : Page_Load event.
    //-----------------------------------------------------------------------
    protected void Page_Load(object sender, EventArgs e)
    {

        // Nothing is reloaded on postback, so the rows myFunction adds are built only for the
        // initial request.
        if (!IsPostBack)
        {

            // Must run before myFunction, because every asset URL built there starts with
            // DownLink.
            DownLink = objDB.DnaLink();

            // Without a pid the page renders no stone data and writes no log entry.
            if (Request.QueryString["pid"] != null)
            {
                // Hidden by default; myFunction makes it visible again only when the stone is not
                // found.
                trPacketID.Visible = false;
                myFunction(Request.QueryString["pid"].ToString());
                MainWebsite.Entity.UserLogInfo objInfo = new MainWebsite.Entity.UserLogInfo();
                // Falls back to user id 15 when the session holds no USER_ID.
                objInfo.USER_ID = System.Web.HttpContext.Current.Session["USER_ID"] != null ? Convert.ToInt64(System.Web.HttpContext.Current.Session["USER_ID"]) : 15;
                objInfo.IS_MAIL = false;
                string strLogDetal = Request.QueryString["pid"] != null ? " View DNA For Stone : " + Request.QueryString["pid"] : "View DNA For Stone";
                objInfo.LOG_DETAIL = strLogDetal;
                objInfo.REPORT_NO = Request.QueryString["pid"] != null ? Request.QueryString["pid"].ToString() : "";
                objInfo.ACTION_TYPE = "DiamondView";
                // Uses the session LOG_ID as the token, or "0" when there is none.
                objInfo.TOKEN_NO = System.Web.HttpContext.Current.Session["LOG_ID"] != null ? System.Web.HttpContext.Current.Session["LOG_ID"].ToString() : "0";
                // Logging runs after myFunction, so a stone is logged even when the not-found
                // branch was shown.
                objInfo.USER_LOG_INFO(objInfo);
            }
        }
    }
    //-----------------------------------------------------------------------
    // Method Name  : myFunction
    //-----------------------------------------------------------------------
    protected void myFunction(string Packet_ID)
    {
        // Each result row pairs a STOCK column name with its display caption; these rows drive
        // both tables.
        strQue1 = "SELECT COLUMN_NAME,CAPTION FROM dbo.COLUMN_SETTING WHERE FORM_NAME = 'DIAMOND_DNA' AND SHOW_IN_MAST=1";
        DataTable tbl1 = new DataTable();
        tbl1 = objDB.GetData(strQue1);
        // The packet value is quoted with single quotes doubled, so O'1 becomes 'O''1'; a null id
        // becomes an empty string.
        strQue = "SELECT *,DBO.GET_CATEGORY('SHAPE',SHAPE) AS SHAPE1,DBO.GET_SHAPE_TOOLTIP('SHAPE',SHAPE) AS TOOLTIP,CONVERT(DECIMAL(8,2),CTS) AS CTS1,IMAGE_3D " +
            "FROM STOCK WHERE PACKET_NO='" + (Packet_ID ?? string.Empty).Replace("'", "''") + "' ";
        DataTable dt = new DataTable();
        dt = objDB.GetData(strQue);
        // Both queries must return rows; otherwise the else branch shows the bare packet number.
        if (dt != null && dt.Rows.Count > 0 && tbl1 != null && tbl1.Rows.Count > 0)
        {

            // For stones with STATUS "2", the five price columns are removed before anything is
            // shown.
            if (Convert.ToString(dt.Rows[0]["STATUS"]) == "2")
            {
                // priceCols mirrors the row order of tbl1, so an index found in the array is the
                // index of the matching row.
                var priceCols = tbl1.Rows.Cast<DataRow>().Select(row => row["COLUMN_NAME"].ToString()).ToArray();
                
                if (Array.IndexOf(priceCols, "RATE") != -1)
                {
                    int RowNo = Array.IndexOf(priceCols, "RATE");
                    // The array is trimmed together with the row because AcceptChanges shifts
                    // later rows up; with RATE at 3 and NET_RATE at 4, both report NET_RATE at 3
                    // after the first removal.
                    priceCols = priceCols.Where((val, idx) => idx != RowNo).ToArray();
                    tbl1.Rows[RowNo].Delete();
                    tbl1.AcceptChanges();       
                }
                if (Array.IndexOf(priceCols, "NET_RATE") != -1)
                {
                    int RowNo = Array.IndexOf(priceCols, "NET_RATE");
                    priceCols = priceCols.Where((val, idx) => idx != RowNo).ToArray();
                    tbl1.Rows[RowNo].Delete();
                    tbl1.AcceptChanges();       
                }
                if (Array.IndexOf(priceCols, "VALUE") != -1)
                {
                    int RowNo = Array.IndexOf(priceCols, "VALUE");
                    priceCols = priceCols.Where((val, idx) => idx != RowNo).ToArray();
                    tbl1.Rows[RowNo].Delete();
                    tbl1.AcceptChanges(); 
                }
                if (Array.IndexOf(priceCols, "NET_VALUE") != -1)
                {
                    int RowNo = Array.IndexOf(priceCols, "NET_VALUE");
                    priceCols = priceCols.Where((val, idx) => idx != RowNo).ToArray();
                    tbl1.Rows[RowNo].Delete();
                    tbl1.AcceptChanges(); 
                }
                if (Array.IndexOf(priceCols, "DISC_PER") != -1)
                {
                    int RowNo = Array.IndexOf(priceCols, "DISC_PER");
                    priceCols = priceCols.Where((val, idx) => idx != RowNo).ToArray();
                    tbl1.Rows[RowNo].Delete();
                    tbl1.AcceptChanges(); 
                }             
            }
           
            // Rebuilt after the price removal so that its indexes match the current rows.
            string[] distCols = tbl1.Rows.Cast<DataRow>().Select(row => row["COLUMN_NAME"].ToString()).ToArray();


            // Key to symbols gets its own label pair and is taken out of the two-column grid.
            if (distCols.Contains("KEY_TO_SYMBOLS"))
            {
                int RowNo = Array.IndexOf(distCols, "KEY_TO_SYMBOLS"); 
                lblkey.Text = tbl1.Rows[RowNo]["CAPTION"].ToString() + "   :";
                lblkeyvalue.Text = dt.Rows[0]["KEY_TO_SYMBOLS"].ToString();
                tbl1.Rows[RowNo].Delete();
                
            }

            if (distCols.Contains("REPORT_COMMENT"))
            {
                int RowNo = Array.IndexOf(distCols, "REPORT_COMMENT"); 
                lblreport.Text = tbl1.Rows[RowNo]["CAPTION"].ToString() + "   :";
                lblreportvalue.Text = Convert.ToString(dt.Rows[0]["REPORT_COMMENT"]);
                tbl1.Rows[RowNo].Delete();
                
            }
            // This single AcceptChanges after both blocks is what drops the two deleted rows,
            // before the count used for the split below is taken.
            tbl1.AcceptChanges();
           
            // Splits the remaining rows so the left table gets the extra one: 9 rows give first 5
            // and second 9, and 8 rows give 4 and 8.
            int first = 0, second = 0;
            int rem = tbl1.Rows.Count % 2;
            if (rem == 0)
            {
                first = tbl1.Rows.Count / 2;
                second = first + tbl1.Rows.Count / 2;
            }
            else if (rem == 1)
            {
                first = (tbl1.Rows.Count / 2) + 1;
                second = first + tbl1.Rows.Count / 2;
            }
            else if (rem == 2)
            {
                first = (tbl1.Rows.Count / 2) + 1;
                second = first + (tbl1.Rows.Count / 2) + 1;
            }


            // The local DataTable tbl1 hides the HtmlTable field of the same name, which is why
            // rows are added to this.tbl1 here.
            for (int i = 0; i < first; i++)
            {
                HtmlTableRow trRow = new HtmlTableRow();
                HtmlTableCell tdcell1 = new HtmlTableCell();
                HtmlTableCell tdcell2 = new HtmlTableCell();
                HtmlTableCell tdcell3 = new HtmlTableCell();
                tdcell1.InnerText = tbl1.Rows[i]["CAPTION"].ToString();
                tdcell2.InnerText = ":";
                // Carat weight is shown with two decimals, so 1.5 becomes "1.50".
                if (tbl1.Rows[i]["COLUMN_NAME"].ToString() == "CTS")
                {
                    string dblTemp = String.Format("{0:0.00}", dt.Rows[0][tbl1.Rows[i]["COLUMN_NAME"].ToString()]);
                    tdcell3.InnerText = dblTemp;
                }
                else if (tbl1.Rows[i]["COLUMN_NAME"].ToString() == "SHAPE")
                {
                    // Shape shows the SHAPE1 text from GET_CATEGORY instead of the raw code.
                    tdcell3.InnerText = dt.Rows[0]["SHAPE1"].ToString();
                }
                else
                    tdcell3.InnerText = dt.Rows[0][tbl1.Rows[i]["COLUMN_NAME"].ToString()].ToString();

                tdcell3.Style.Add("color", "#429CE0");
                trRow.Controls.Add(tdcell1);
                trRow.Controls.Add(tdcell2);
                trRow.Controls.Add(tdcell3);
                this.tbl1.Controls.Add(trRow);
            }


            // Same cell building as the left table, for rows first through second minus one, added
            // to tbl2.
            for (int i = first; i < second; i++)
            {
                HtmlTableRow trRow = new HtmlTableRow();
                HtmlTableCell tdcell1 = new HtmlTableCell();
                HtmlTableCell tdcell2 = new HtmlTableCell();
                HtmlTableCell tdcell3 = new HtmlTableCell();
                tdcell1.InnerText = tbl1.Rows[i]["CAPTION"].ToString();
                tdcell2.InnerText = ":";
                if (tbl1.Rows[i]["COLUMN_NAME"].ToString() == "CTS")
                {
                    string dblTemp = String.Format("{0:0.00}", dt.Rows[0][tbl1.Rows[i]["COLUMN_NAME"].ToString()]);
                    tdcell3.InnerText = dblTemp;
                }
                else if (tbl1.Rows[i]["COLUMN_NAME"].ToString() == "SHAPE")
                {
                    tdcell3.InnerText = dt.Rows[0]["SHAPE1"].ToString();
                }
                else
                    tdcell3.InnerText = dt.Rows[0][tbl1.Rows[i]["COLUMN_NAME"].ToString()].ToString();

                // Adds an empty Title attribute to the right-hand value cells, which the left loop
                // does not.
                tdcell3.Attributes.Add("Title", "");
                tdcell3.Style.Add("color", "#429CE0");
                trRow.Controls.Add(tdcell1);
                trRow.Controls.Add(tdcell2);
                trRow.Controls.Add(tdcell3);
                tbl2.Controls.Add(trRow);
            }

            // The header shows the shape tooltip text and the carat value already converted to
            // DECIMAL(8,2) in SQL.
            lblShape.Text = dt.Rows[0]["TOOLTIP"].ToString();
            lblCst.Text = dt.Rows[0]["CTS1"].ToString();

            // Each image is set only when its column is non-empty; the anchor opens ViewImage.aspx
            // with a relative id, and the img loads from DownLink directly.
            if (dt.Rows[0]["REAL_IMAGE"].ToString() != string.Empty)
            {
                aimgReal.HRef = "ViewImage.aspx?id=RealImages/" + dt.Rows[0]["REAL_IMAGE"].ToString() + ".jpg";
                imgReal.Src = DownLink + "RealImages/" + dt.Rows[0]["REAL_IMAGE"].ToString() + ".jpg";
            }

            // The certificate frame uses the stored link as it is, without DownLink.
            if (dt.Rows[0]["CERTI_LINK"].ToString() != string.Empty)
            {
                imgCerti.Attributes["src"] = dt.Rows[0]["CERTI_LINK"].ToString();
            }

            if (dt.Rows[0]["HEART_IMAGE"].ToString() != string.Empty)
            {
                aimgHeart.HRef = "ViewImage.aspx?id=HeartImages/" + dt.Rows[0]["HEART_IMAGE"].ToString() + ".jpg";
                imgHeart.Src = DownLink + "HeartImages/" + dt.Rows[0]["HEART_IMAGE"].ToString() + ".jpg";
            }

            if (dt.Rows[0]["ARROW_IMAGE"].ToString() != string.Empty)
            {
                aimgArrow.HRef = "ViewImage.aspx?id=ArrowImages/" + dt.Rows[0]["ARROW_IMAGE"].ToString() + ".jpg";
                imgArrow.Src = DownLink + "ArrowImages/" + dt.Rows[0]["ARROW_IMAGE"].ToString() + ".jpg";
            }

            if (dt.Rows[0]["ASST_SCOPE_IMAGE"].ToString() != string.Empty)
            {
                aimgAsst.HRef = "ViewImage.aspx?id=AssetScopeImages/" + dt.Rows[0]["ASST_SCOPE_IMAGE"].ToString() + ".jpg";
                imgAsst.Src = DownLink + "AssetScopeImages/" + dt.Rows[0]["ASST_SCOPE_IMAGE"].ToString() + ".jpg";
            }

            // The 3D viewer page receives the stored VIDEO_PATH as its d parameter.
            if (dt.Rows[0]["VIDEO_PATH"].ToString() != string.Empty)
            {
                video.Attributes["src"] = DownLink + "viewer/Viewer.html?d=" + dt.Rows[0]["VIDEO_PATH"].ToString() + "&v=2&sv=0,1,2,3,4&z=1&btn=1,2,3,5&sm=1&gc=grey";
            
            }

        }
        else
        {

            // HTML-encoded because the packet id comes straight from the query string.
            lblpacket.Text = HttpUtility.HtmlEncode("Packet No : " +  Packet_ID);
            trPacketID.Visible = true;

            // Escaped so the id can be placed in URL paths and query values.
            string packetUrlPart = Uri.EscapeDataString(Packet_ID ?? string.Empty);

            // Each probe is a separate HEAD request, so this branch makes up to five network calls
            // and sets only the assets that answer 200.
            if (RemoteFileExists(DownLink + "RealImages/" + packetUrlPart + ".jpg"))
            {
                aimgReal.HRef = "ViewImage.aspx?id=RealImages/" + packetUrlPart + ".jpg";
                imgReal.Src = DownLink + "RealImages/" + packetUrlPart + ".jpg";
            }

            if (RemoteFileExists(DownLink + "HeartImages/" + packetUrlPart + ".jpg"))
            {
                aimgHeart.HRef = "ViewImage.aspx?id=HeartImages/" + packetUrlPart + ".jpg";
                imgHeart.Src = DownLink + "HeartImages/" + packetUrlPart + ".jpg";
            }

            if (RemoteFileExists(DownLink + "ArrowImages/" + packetUrlPart + ".jpg"))
            {
                aimgArrow.HRef = "ViewImage.aspx?id=ArrowImages/" + packetUrlPart + ".jpg";
                imgArrow.Src = DownLink + "ArrowImages/" + packetUrlPart + ".jpg";
            }

            if (RemoteFileExists(DownLink + "AssetScopeImages/" + packetUrlPart + ".jpg"))
            {
                aimgAsst.HRef = "ViewImage.aspx?id=AssetScopeImages/" + packetUrlPart + ".jpg";
                imgAsst.Src = DownLink + "AssetScopeImages/" + packetUrlPart + ".jpg";
            }

            // The viewer is enabled only if the first data file of its folder exists.
            if (RemoteFileExists(DownLink + "Viewer/Imaged/" + packetUrlPart + "/1.js"))
            {
                video.Attributes["src"] = DownLink + "Viewer/Viewer.html?d=" + packetUrlPart + "&v=2&sv=0,1,2,3,4&z=1&btn=1,2,3,5&sm=1";

            }

        }
    }


    /// <summary>
    /// File Exist
    /// </summary>
    protected bool RemoteFileExists(string url)
    {
        // Any non-success status makes GetResponse throw a WebException, so missing files,
        // timeouts and bad URLs all end in the catch and yield false.
        try
        {
            //Creating the HttpWebRequest
            HttpWebRequest request = WebRequest.Create(url) as HttpWebRequest;
            //Setting the Request method HEAD, you can also use GET too.
            request.Method = "HEAD";
            //Getting the Web Response.
            using (HttpWebResponse response = request.GetResponse() as HttpWebResponse)
            {
                //Returns TRUE if the Status code == 200
                return (response.StatusCode == HttpStatusCode.OK);
            }
        }
        catch
        {
            //Any exception will returns false.
            return false;
        }
    }

}
