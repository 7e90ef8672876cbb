/*
 * Shows side-by-side details for the stones whose ids are held as a comma-separated list in
 * session under "CompareStones", with their stock type under "CompareStoneStockType". Requests
 * without "USER_ID" in session are sent to the index page. The list is bound only on the first
 * request. As each row binds, the page checks S3 for that stone's real, arrow, heart and plotting
 * images and wires up the thumbnails and viewer links for those that exist. A "close" command
 * hides a row and removes its id from the session list. Removing the last id sends the user back
 * to the search results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using MainWebsite;
using Amazon.S3;
using Amazon.S3.IO;
using System.Data;

public partial class User_comparestones : System.Web.UI.Page
{
    protected DataList dlDiamondDetail;
    protected Panel Panel1;
    private string DownLink = "http://203.0.113.10/";

    /// <summary>
    /// The client is created again for each bound row, so this field only ever holds the most
    /// recent one.
    /// </summary>
    private AmazonS3Client S3Client;
    
    protected void Page_Load(object sender, EventArgs e)
    {
        // Response.Redirect with a single argument ends the response, so the binding below does
        // not run for an anonymous user.
        if (Session["USER_ID"] == null)
        {
            Session.Clear();
            Session.Abandon();
            Response.Redirect("~/index.aspx");
        }
        // Postbacks such as the close command do not rebind; the list comes back from view state.
        if (!IsPostBack)
        {
            BindPacketInfo();
        }
    }

    private void BindPacketInfo()
    {
        if (HttpContext.Current.Session["CompareStones"] != null)
        {
            // "CompareStoneStockType" must be set whenever "CompareStones" is, because calling
            // ToString on a missing value throws.
            DataTable dtStone = ManageStock.GetCompareStoneDetail(HttpContext.Current.Session["CompareStones"].ToString(), HttpContext.Current.Session["CompareStoneStockType"].ToString());
            if (dtStone != null && dtStone.Rows.Count > 0)
            {
                dlDiamondDetail.DataSource = dtStone;
                dlDiamondDetail.DataBind();
            }
        }
    }

    protected void dlDiamondDetail_ItemCommand(object source, DataListCommandEventArgs e)
    {
        if (e.CommandName == "close")
        {
            HtmlGenericControl diamondid = (HtmlGenericControl)e.Item.FindControl("diamondid");
            if (diamondid != null)
            {
                // The row is hidden only in this response; the list is not rebound, so the session
                // change shows on the next full load.
                diamondid.Style.Add("display", "None");
            }
            string remove_diamond = e.CommandArgument.ToString();

            string String = HttpContext.Current.Session["CompareStones"].ToString();

            // Only the whole string is trimmed, not each entry, so an id must match its list entry
            // exactly. For example, "P1,P2,P3" with argument "P2" becomes "P1,P3"; List.Remove
            // drops only the first match if an id is listed twice.
            string[] nums = String.Trim().Split(',');
            List<string> myList = nums.ToList();
            myList.Remove(e.CommandArgument.ToString().Trim());
            var new_string = string.Join(",", myList.ToArray());

            // When the last id is removed, the session value is left as it was and the user is
            // redirected instead.
            if (new_string.Length != 0)
            {
                HttpContext.Current.Session["CompareStones"] = new_string;
            }
            else
            {
                Response.Redirect("Searchresult.aspx");
            }
        }
    }

    protected void dlDiamondDetail_ItemDataBound(object sender, DataListItemEventArgs e)
    {
        // The packet number and report number labels from the item template give the object keys
        // looked up below.
        Label PacketNo = (Label)e.Item.FindControl("lblPacketNo");
        Image imgReal = (Image)e.Item.FindControl("imgReal");
        Image imgArrow = (Image)e.Item.FindControl("imgArrow");
        Image imgHeart = (Image)e.Item.FindControl("imgHeart");
        Image imgPlotting = (Image)e.Item.FindControl("imgPlotting");
        HyperLink aimgReal = (HyperLink)e.Item.FindControl("aimgReal");
        HyperLink aimgArrow = (HyperLink)e.Item.FindControl("aimgArrow");
        HyperLink aimgHeart = (HyperLink)e.Item.FindControl("aimgHeart");
        HyperLink aimgPlotting = (HyperLink)e.Item.FindControl("aimgPlotting");
        Label LabelReport = (Label)e.Item.FindControl("LabelReport");

        string existingKeyId = "YOUR_AWS_ACCESS_KEY_ID";
        string existingSecretKey = "YOUR_AWS_SECRET_ACCESS_KEY";
        string existingBucketName = "jalrotra";
        // The S3 endpoint comes from configuration, while the browser loads images from the fixed
        // public base path below.
        string defaultServerName = System.Configuration.ConfigurationManager.AppSettings["S3ServiceURL"];
        string path = "https://s3.ap-south-1.amazonaws.com/jalrotra/";

        AmazonS3Config amaCont = new AmazonS3Config();
        amaCont.ServiceURL = defaultServerName;
        S3Client = new AmazonS3Client(existingKeyId, existingSecretKey, amaCont);

        // The folder is appended to the bucket name, and the key is the packet number plus
        // extension, e.g. packet "1001" gives RealImages/1001.jpg.
        S3FileInfo infoR = new S3FileInfo(S3Client, existingBucketName + "/RealImages", PacketNo.Text + ".jpg");
        S3FileInfo infoH = new S3FileInfo(S3Client, existingBucketName + "/HeartImages", PacketNo.Text + ".jpg");
        S3FileInfo infoA = new S3FileInfo(S3Client, existingBucketName + "/ArrowImages", PacketNo.Text + ".jpg");
        S3FileInfo infoS = new S3FileInfo(S3Client, existingBucketName + "/AssetScopeImages", PacketNo.Text + ".jpg");
        S3FileInfo infoP = new S3FileInfo(S3Client, existingBucketName + "/PlottingImages", PacketNo.Text + ".gif");
        S3FileInfo infoPR = new S3FileInfo(S3Client, existingBucketName + "/PlottingImages", LabelReport.Text + ".gif");

        // Each image and link is set only when its object exists; otherwise the control keeps
        // whatever the markup defined.
        if (infoR.Exists)
        {
            aimgReal.Target = "_blank";
            aimgReal.NavigateUrl = "../ViewImage.aspx?id=RealImages/" + PacketNo.Text + ".jpg";
            imgReal.ImageUrl = path + "RealImages/" + PacketNo.Text + ".jpg";
        }
        if (infoA.Exists)
        {
            aimgArrow.Target = "_blank";
            aimgArrow.NavigateUrl = "../ViewImage.aspx?id=ArrowImages/" + PacketNo.Text + ".jpg";
            imgArrow.ImageUrl = path + "ArrowImages/" + PacketNo.Text + ".jpg";
        }
        if (infoH.Exists)
        {
            aimgHeart.Target = "_blank";
            aimgHeart.NavigateUrl = "../ViewImage.aspx?id=HeartImages/" + PacketNo.Text + ".jpg";
            imgHeart.ImageUrl = path + "HeartImages/" + PacketNo.Text + ".jpg";
        }
        // Plotting images are looked up by packet number first. If PlottingImages/1001.gif is
        // missing but the report number "5002" has 5002.gif, the report-number image is shown
        // instead.
        if (infoP.Exists)
        {
            aimgPlotting.Target = "_blank";
            aimgPlotting.NavigateUrl = "../ViewImage.aspx?id=PlottingImages/" + PacketNo.Text + ".gif";
            imgPlotting.ImageUrl = path + "PlottingImages/" + PacketNo.Text + ".gif";
        }
        else if (infoPR.Exists)
        {
            aimgPlotting.Target = "_blank";
            aimgPlotting.NavigateUrl = "../ViewImage.aspx?id=PlottingImages/" + LabelReport.Text + ".gif";
            imgPlotting.ImageUrl = path + "PlottingImages/" + LabelReport.Text + ".gif";
        }
    }
}
