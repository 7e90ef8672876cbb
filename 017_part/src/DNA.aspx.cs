/*
 * Builds a detail view for one stock packet named by the query string. It reads the captions to
 * show from COLUMN_SETTING and the packet's row from STOCK, which skips rows with STATUS 0. When
 * STATUS is "2" it drops the price and discount captions. KEY_TO_SYMBOLS and REPORT_COMMENT go to
 * their own labels, and the other captions are split between two HTML tables. Image, certificate
 * and video sources are then filled from the same stock row.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
 
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

public partial class DNAPage : System.Web.UI.Page
{
    /// <summary>
    /// Database helper used for both queries in myFunction.
    /// </summary>
    MainWebsite.PribevioSqlDB objDB = new MainWebsite.PribevioSqlDB();
    string strQue = string.Empty; string strQue1 = string.Empty;
    string GetShape = string.Empty;
    protected void Page_Load(object sender, EventArgs e)
    {
        // The view is built only on the first GET that carries pid. A postback does not rebuild
        // it, and neither do requests without pid, so the dynamic table rows are added only on
        // that first request.
        if (!IsPostBack && Request.QueryString["pid"] != null)
        {
           myFunction(Request.QueryString["pid"].ToString());
        }
    }

    protected void myFunction(string Packet_ID)
    {
        // Each row returned here names a STOCK column and the caption shown for it. The row order
        // sets the display order and decides which table a field lands in.
        strQue1 = @"SELECT COLUMN_NAME,CAPTION FROM COLUMN_SETTING WHERE FORM_NAME = 'DIAMOND_DNA' AND SHOW_IN_MAST=1";
        DataTable dtCaption = new DataTable();
        dtCaption = objDB.GetData(strQue1);

        // Single quotes in the packet id are doubled before it goes into the SQL literal. SHAPE1
        // and TOOLTIP come from database functions, and CTS1 is the carat value rounded to two
        // decimals.
        strQue = "SELECT *, DBO.GET_CATEGORY('SHAPE',SHAPE) AS SHAPE1,DBO.GET_SHAPE_TOOLTIP('SHAPE',SHAPE) AS TOOLTIP,CONVERT(DECIMAL(8,2),CTS) AS CTS1,IMAGE_3D FROM STOCK WHERE PACKET_NO='" + Packet_ID.Replace("'", "''") + "' AND STATUS<>0";
        DataTable dtdna = new DataTable();
        dtdna = objDB.GetData(strQue);
        // Only packets whose first row has STATUS "2" lose the pricing fields. Any other status
        // shows every configured caption.
        if (dtdna != null && dtdna.Rows.Count > 0 && dtdna.Rows[0]["STATUS"].ToString() == "2")
        {
            // strArray mirrors the COLUMN_NAME order of dtCaption's rows. Each removal below drops
            // the same index from both, so the next IndexOf still points at the matching row.
            string[] strArray = dtCaption.Rows.Cast<DataRow>().Select(row => row["COLUMN_NAME"].ToString()).ToArray();
            
            if (Array.IndexOf(strArray, "RATE") != -1)
            {
                int RowNo = Array.IndexOf(strArray, "RATE");
                strArray = strArray.Where((val, idx) => idx != RowNo).ToArray();
                // AcceptChanges commits the deletion so the row leaves the collection. Later
                // indexes into dtCaption.Rows then line up with the shortened strArray again.
                dtCaption.Rows[RowNo].Delete();
                dtCaption.AcceptChanges();

            }
            if (Array.IndexOf(strArray, "NET_RATE") != -1)
            {
                int RowNo = Array.IndexOf(strArray, "NET_RATE");
                strArray = strArray.Where((val, idx) => idx != RowNo).ToArray();
                dtCaption.Rows[RowNo].Delete();
                dtCaption.AcceptChanges();

            }
            if (Array.IndexOf(strArray, "VALUE") != -1)
            {
                int RowNo = Array.IndexOf(strArray, "VALUE");
                strArray = strArray.Where((val, idx) => idx != RowNo).ToArray();
                dtCaption.Rows[RowNo].Delete();
                dtCaption.AcceptChanges();

            }
            if (Array.IndexOf(strArray, "NET_VALUE") != -1)
            {
                int RowNo = Array.IndexOf(strArray, "NET_VALUE");
                strArray = strArray.Where((val, idx) => idx != RowNo).ToArray();
                dtCaption.Rows[RowNo].Delete();
                dtCaption.AcceptChanges();
                
            }
            if (Array.IndexOf(strArray, "DISC_PER") != -1)
            {
                int RowNo = Array.IndexOf(strArray, "DISC_PER");
                strArray = strArray.Where((val, idx) => idx != RowNo).ToArray();
                dtCaption.Rows[RowNo].Delete();
                dtCaption.AcceptChanges();
                
            }
        }
        if (dtdna != null && dtdna.Rows.Count > 0 )
        {
            if (dtCaption != null && dtCaption.Rows.Count > 0)
            {
                // Both special-field indexes below come from this array, which is taken before
                // either row is deleted. The two deletions are committed together at the
                // AcceptChanges after them.
                string[] arrColumnNames = dtCaption.Rows.Cast<DataRow>().Select(row => row["COLUMN_NAME"].ToString()).ToArray();

                if (arrColumnNames.Contains("KEY_TO_SYMBOLS"))
                {
                    int columnIndex = Array.IndexOf(arrColumnNames, "KEY_TO_SYMBOLS");
                    lblkey.Text = dtCaption.Rows[columnIndex]["CAPTION"].ToString() + "   :";
                    // Values longer than 25 characters are cut to their first 25 and followed by
                    // ".....". A 30-character entry shows as 25 characters plus five dots, while a
                    // 25-character one is shown whole.
                    if (dtdna.Rows[0]["KEY_TO_SYMBOLS"].ToString().Length > 25)
                    {
                        lblkeyvalue.Text = dtdna.Rows[0]["KEY_TO_SYMBOLS"].ToString().Remove(25) + ".....";
                    }
                    else
                    {
                        lblkeyvalue.Text = dtdna.Rows[0]["KEY_TO_SYMBOLS"].ToString();
                    }
                    // Removing the caption keeps this field out of the two tables, because it
                    // already has its own label.
                    dtCaption.Rows[columnIndex].Delete();
                }
                if (arrColumnNames.Contains("REPORT_COMMENT"))
                {
                    int columnIndex = Array.IndexOf(arrColumnNames, "REPORT_COMMENT");
                    lblreport.Text = dtCaption.Rows[columnIndex]["CAPTION"].ToString() + "   :";
                    if (dtdna.Rows[0]["REPORT_COMMENT"].ToString().Length > 25)
                    {
                        lblreportvalue.Text = Convert.ToString(dtdna.Rows[0]["REPORT_COMMENT"]).Remove(25) + ".....";
                    }
                    else
                    {
                        lblreportvalue.Text = Convert.ToString(dtdna.Rows[0]["REPORT_COMMENT"]);
                    }
                    dtCaption.Rows[columnIndex].Delete();
                }

                // Commits the deletions so Rows.Count and the row indexes below count only the
                // captions left for the tables.
                dtCaption.AcceptChanges();
            
                int midValue = 0; int count = 0;
                // The left table gets the larger half when the count is odd. With 7 captions, rem
                // is 1, midValue is 3+1=4 and count is 4+3=7, so rows 0–3 go to tbl1 and rows 4–6
                // to tbl2. With 8 captions, midValue is 4 and count is 8.
                int rem = dtCaption.Rows.Count % 2;
                if (rem == 0)
                {
                    midValue = dtCaption.Rows.Count / 2;
                    count = midValue + (dtCaption.Rows.Count / 2);
                }
                else if (rem == 1)
                {
                    midValue = (dtCaption.Rows.Count / 2) + 1;
                    count = midValue + (dtCaption.Rows.Count / 2);
                }
                else if (rem == 2)
                {
                    midValue = (dtCaption.Rows.Count / 2) + 1;
                    count = (midValue) + (dtCaption.Rows.Count / 2) + 1;
                }
                for (int i = 0; i < midValue; i++)
                {
                    HtmlTableRow tr = new HtmlTableRow();
                    HtmlTableCell cell1 = new HtmlTableCell();
                    HtmlTableCell cell2 = new HtmlTableCell();
                    HtmlTableCell cell3 = new HtmlTableCell();
                    cell1.InnerText = dtCaption.Rows[i]["CAPTION"].ToString();
                    cell2.InnerText = ":";
                    // CTS is formatted with two decimals, so 1.5 shows as "1.50". SHAPE shows the
                    // SHAPE1 text instead of the stored code.
                    if (dtCaption.Rows[i]["COLUMN_NAME"].ToString() == "CTS")
                    {
                        string cts = String.Format("{0:0.00}", dtdna.Rows[0][dtCaption.Rows[i]["COLUMN_NAME"].ToString()]);
                        cell3.InnerText = cts;
                    }
                    else if (dtCaption.Rows[i]["COLUMN_NAME"].ToString() == "SHAPE")
                    {
                        cell3.InnerText = dtdna.Rows[0]["SHAPE1"].ToString();
                    }
                    else
                    {
                        // Every other caption's COLUMN_NAME must exist in the STOCK result.
                        // DataRow throws on an unknown column name.
                        cell3.InnerText = dtdna.Rows[0][dtCaption.Rows[i]["COLUMN_NAME"].ToString()].ToString();
                    }
                    // Value cells are silver, which sets them apart from the caption text.
                    cell3.Style.Add("color", "Silver");
                    tr.Controls.Add(cell1);
                    tr.Controls.Add(cell2);
                    tr.Controls.Add(cell3);
                    tbl1.Controls.Add(tr);
                }
                // Continues from midValue, so each caption appears in exactly one of the two
                // tables.
                for (int i = midValue; i < count; i++)
                {
                    HtmlTableRow tr = new HtmlTableRow();
                    HtmlTableCell cell1 = new HtmlTableCell();
                    HtmlTableCell cell2 = new HtmlTableCell();
                    HtmlTableCell cell3 = new HtmlTableCell();
                    // Same cell layout and value rules as the left-hand loop; the only difference
                    // is that rows go into tbl2.
                    cell1.InnerText = dtCaption.Rows[i]["CAPTION"].ToString();
                    cell2.InnerText = ":";
                    if (dtCaption.Rows[i]["COLUMN_NAME"].ToString() == "CTS")
                    {
                        string cts = String.Format("{0:0.00}", dtdna.Rows[0][dtCaption.Rows[i]["COLUMN_NAME"].ToString()]);
                        cell3.InnerText = cts;

                    }
                    else if (dtCaption.Rows[i]["COLUMN_NAME"].ToString() == "SHAPE")
                    {
                        cell3.InnerText = dtdna.Rows[0]["SHAPE1"].ToString();
                    }
                    else
                    {
                        cell3.InnerText = dtdna.Rows[0][dtCaption.Rows[i]["COLUMN_NAME"].ToString()].ToString();
                    }
                    cell3.Style.Add("color", "Silver");
                    tr.Controls.Add(cell1);
                    tr.Controls.Add(cell2);
                    tr.Controls.Add(cell3);
                    tbl2.Controls.Add(tr);
                }

                // The shape tooltip and the rounded carat value go in the header labels, separate
                // from the table rows.
                lblShape.Text = dtdna.Rows[0]["TOOLTIP"].ToString();
                lblCst.Text = dtdna.Rows[0]["CTS1"].ToString();

                // An empty column leaves the image and link as they are in the markup. Otherwise
                // the stored name gets ".jpg" and is used both as the thumbnail under the site
                // root and as the id passed to ViewImage.aspx.
                if (dtdna.Rows[0]["REAL_IMAGE"].ToString() != string.Empty)
                {
                   aimgReal.HRef = "ViewImage.aspx?id=Real Images/" + dtdna.Rows[0]["REAL_IMAGE"].ToString() + ".jpg";
                    imgReal.Src = "~/Real Images/" + dtdna.Rows[0]["REAL_IMAGE"].ToString() + ".jpg";
                }
                if (dtdna.Rows[0]["CERTI_LINK"].ToString() != string.Empty)
                {
                    // The certificate link is used as the image source exactly as stored, with no
                    // folder or extension added.
                    imgCerti.Attributes["src"] = dtdna.Rows[0]["CERTI_LINK"].ToString();
                  
                }
               
                if (dtdna.Rows[0]["HEART_IMAGE"].ToString() != string.Empty)
                {
                    aimgHeart.HRef = "ViewImage.aspx?id=Heart Images/" + dtdna.Rows[0]["HEART_IMAGE"].ToString() + ".jpg";
                    imgHeart.Src = "~/Heart Images/" + dtdna.Rows[0]["HEART_IMAGE"].ToString() + ".jpg";
                }
                if (dtdna.Rows[0]["ARROW_IMAGE"].ToString() != string.Empty)
                {
                    aimgArrow.HRef = "ViewImage.aspx?id=Arrow Images/" + dtdna.Rows[0]["ARROW_IMAGE"].ToString() + ".jpg";
                    imgArrow.Src = "~/Arrow Images/" + dtdna.Rows[0]["ARROW_IMAGE"].ToString() + ".jpg";
                }
                if (dtdna.Rows[0]["ASST_SCOPE_IMAGE"].ToString() != string.Empty)
                {
                    aimgAsst.HRef = "ViewImage.aspx?id=Asset Scope Images/" + dtdna.Rows[0]["ASST_SCOPE_IMAGE"].ToString() + ".jpg";
                    // The thumbnail path here has a doubled slash before the file name. The
                    // ViewImage id uses a single one.
                    imgAsst.Src = "~/Asset Scope Images//" + dtdna.Rows[0]["ASST_SCOPE_IMAGE"].ToString() + ".jpg";
                }
                if (dtdna.Rows[0]["VIDEO_PATH"].ToString() != string.Empty)
                {
                    // The stored video name gets ".html" and is loaded from the Video folder.
                    video.Attributes["src"] = "~/Video/" + dtdna.Rows[0]["VIDEO_PATH"].ToString() + ".html";
                }
               
            }
        }
    }
}
