/*
 * Builds the media panel for one diamond from fixed stone and certificate ids, pointing each page
 * control either at a stored S3 object or at a local placeholder. All the work is in myFunction,
 * which Page_Load calls on every request. It first creates the S3 client and, on top of it, one
 * directory or file probe per media item. It then checks each probe's Exists in turn and writes
 * src, href, style and custom attributes on the matching controls. Each Exists check goes to the
 * store, so a page load makes a series of remote lookups before rendering.
 */
using System;
using System.Web.UI.HtmlControls;

public class DiamondViewStatic : System.Web.UI.Page
{
    /// <summary>
    /// ASP.NET binds these protected fields to the server controls with the same IDs in the page
    /// markup. myFunction writes to nearly all of them, so a control missing from the markup leaves
    /// its field null and that write throws a NullReferenceException.
    /// </summary>
    protected HtmlIframe videoimage;
    protected HtmlGenericControl LiVideo1;
    protected HtmlGenericControl LiVideo2;
    protected HtmlImage imageset;
    protected HtmlGenericControl LiRImg1;
    protected HtmlGenericControl LiRImg2;
    protected HtmlImage RoughImage;
    protected HtmlAnchor aimgRough;
    protected HtmlIframe roughvideo;
    protected HtmlImage SarinImage;
    protected HtmlAnchor aimgSarin;
    protected HtmlImage RealRoughImage;
    protected HtmlAnchor aimgRealrough;
    protected HtmlImage HeartImage;
    protected HtmlAnchor aimgHeart;
    protected HtmlImage ArrowImage;
    protected HtmlAnchor aimgArrow;
    protected HtmlImage AssetImage;
    protected HtmlAnchor aimgAsst;
    protected HtmlImage PlottingImage;
    protected HtmlAnchor aimgPloating;
    protected HtmlImage DefaultImage;
    protected HtmlAnchor aimgDarkfield;
    protected HtmlImage Faceup;
    protected HtmlAnchor aimgFaceup;
    protected HtmlImage IdealImage;
    protected HtmlAnchor aimgIdealScope;
    protected HtmlImage FlsImage;
    protected HtmlAnchor aimgFlorosance;
    protected HtmlIframe FMCerti;
    protected HtmlIframe imgCerti;
    /// <summary>
    /// Created anew in myFunction on each load and shared by every probe built there, so it must be
    /// assigned before any probe is constructed.
    /// </summary>
    private Amazon.S3.AmazonS3Client S3Client;

    /// <summary>
    /// There is no IsPostBack check, so postbacks repeat every store lookup as well.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        myFunction();
    }

    protected void myFunction()
    {
        string id = "754058672";
        // The rough id keeps the first eight characters of id and appends a zero, so "754058672"
        // gives "75405867" + "0" = "754058670". Substring throws ArgumentOutOfRangeException if id
        // is shorter than eight characters.
        string rid = id.Substring(0, 8) + "0";
        string certiid = "1347321368";
        string accKey = "YOUR_ACCESS_KEY";
        string accSecret = "YOUR_SECRET_KEY";
        string bucket = "gemviewer-media";
        // The store endpoint comes from the S3ServiceURL app setting, while images3URLhtml is the
        // base that every browser-facing URL below is built from. Objects are therefore checked at
        // one address and linked at another.
        string s3ServiceURLhtml = System.Configuration.ConfigurationManager.AppSettings["S3ServiceURL"];
        string images3URLhtml = "https://media.gemviewer.example/";

        Amazon.S3.AmazonS3Config configans = new Amazon.S3.AmazonS3Config();
        configans.ServiceURL = s3ServiceURLhtml;
        S3Client = new Amazon.S3.AmazonS3Client(accKey, accSecret, configans);

        // Directory probes for the viewer3 and viewer4 folders under id. Exists reports whether
        // the store holds content under that prefix.
        Amazon.S3.IO.S3DirectoryInfo directoryInfo = new Amazon.S3.IO.S3DirectoryInfo(S3Client, bucket, "viewer3/imaged/" + id);
        Amazon.S3.IO.S3DirectoryInfo directoryInfo4 = new Amazon.S3.IO.S3DirectoryInfo(S3Client, bucket, "viewer4/imaged/" + id);

        // File probes pass bucket plus folder as the first argument and the file name as the key.
        // Image probes use id, rough media uses rid, and the certificate and plotting probes use
        // certiid. The URLs built in the branches below are written separately, so their paths
        // must match these probes.
        Amazon.S3.IO.S3FileInfo S3fileInfo = new Amazon.S3.IO.S3FileInfo(S3Client, bucket + "/MFG/RoughVideo", rid + ".html");
        Amazon.S3.IO.S3DirectoryInfo S3RoughCertificate = new Amazon.S3.IO.S3DirectoryInfo(S3Client, bucket, "RoughJS/imaged/" + rid);

        Amazon.S3.IO.S3FileInfo S3fileInfoviewer3RealImage = new Amazon.S3.IO.S3FileInfo(S3Client, bucket + "/viewer3/RealImages", id + ".jpg");
        Amazon.S3.IO.S3FileInfo S3fileInfoviewer4RealImage = new Amazon.S3.IO.S3FileInfo(S3Client, bucket + "/viewer4/RealImages", id + ".jpg");
        Amazon.S3.IO.S3FileInfo S3fileInfoRoughImage = new Amazon.S3.IO.S3FileInfo(S3Client, bucket + "/MFG/RoughImages", rid + ".jpg");
        Amazon.S3.IO.S3FileInfo S3fileInfoCerti = new Amazon.S3.IO.S3FileInfo(S3Client, bucket + "/CertiImages", certiid + ".pdf");
        Amazon.S3.IO.S3FileInfo S3fileInfoHeart = new Amazon.S3.IO.S3FileInfo(S3Client, bucket + "/HeartImages", id + ".jpg");
        Amazon.S3.IO.S3FileInfo S3fileInfoArrow = new Amazon.S3.IO.S3FileInfo(S3Client, bucket + "/ArrowImages", id + ".jpg");
        Amazon.S3.IO.S3FileInfo S3fileInfoAsst = new Amazon.S3.IO.S3FileInfo(S3Client, bucket + "/AssetScopeImages", id + ".jpg");
        Amazon.S3.IO.S3FileInfo S3fileInfoFaceup = new Amazon.S3.IO.S3FileInfo(S3Client, bucket + "/Dark_Field_White_BG", id + ".jpg");
        Amazon.S3.IO.S3FileInfo S3fileInfoIdeal = new Amazon.S3.IO.S3FileInfo(S3Client, bucket + "/IDEAL_White_BG", id + ".jpg");
        Amazon.S3.IO.S3FileInfo S3fileInfoFls = new Amazon.S3.IO.S3FileInfo(S3Client, bucket + "/FlsImages", id + ".jpg");
        Amazon.S3.IO.S3FileInfo S3fileInfoDefault = new Amazon.S3.IO.S3FileInfo(S3Client, bucket + "/Office_Light_Black_BG", id + ".jpg");
        Amazon.S3.IO.S3FileInfo S3fileInfosarin = new Amazon.S3.IO.S3FileInfo(S3Client, bucket + "/MFG/PlanImages", id + ".png");
        Amazon.S3.IO.S3FileInfo S3fileInfoPlot = new Amazon.S3.IO.S3FileInfo(S3Client, bucket + "/PlottingImages", id + ".gif");
        Amazon.S3.IO.S3FileInfo S3fileInfoplotCerti = new Amazon.S3.IO.S3FileInfo(S3Client, bucket + "/PlottingImages", certiid + ".gif");

        // viewer4 content drives the first video slot. Only when it exists is the iframe src set
        // as well; otherwise the slot's videourl points at the coming-soon image and videoimage
        // keeps its markup src.
        if (directoryInfo4.Exists)
        {
            LiVideo1.Attributes["videourl"] = "https://media.gemviewer.example/viewer4/imaged/754058672/754058672.html";
            videoimage.Attributes["src"] = "https://media.gemviewer.example/viewer4/imaged/754058672/754058672.html";

        }
        else
        {
            LiVideo1.Attributes["videourl"] = "Images/comingsoon.jpg";
        }

        // The viewer3 folder feeds the second slot the same way but never touches the iframe.
        if (directoryInfo.Exists)
        {
            LiVideo2.Attributes["videourl"] = "https://media.gemviewer.example/viewer3/imaged/754058672/754058672.html";
        }
        else
        {
            LiVideo2.Attributes["videourl"] = "Images/comingsoon.jpg";
        }

        // Rough media uses the first source that exists: the RoughJS folder under rid, then the
        // MFG/RoughVideo HTML file, then the placeholder. With rid 754058670, the first case gives
        // images3URLhtml + "RoughJS/vision360.html?d=754058670&sm=0&btn=0".
        if (S3RoughCertificate.Exists)
        {
            roughvideo.Src = images3URLhtml + "RoughJS/vision360.html?d=" + rid + "&sm=0&btn=0";
            // Only the RoughJS viewer gets this inline size; the other two cases keep the style
            // from the markup.
            roughvideo.Attributes["style"] = "width: 90%; height: 100%; min-height: 250px; ";
        }
        else if (S3fileInfo.Exists)
        {
            roughvideo.Src = images3URLhtml + "MFG/RoughVideo/" + rid + ".html";
        }
        else
        {
            roughvideo.Src = "Images/noImage.jpg";
        }

        // The real-image assignments run unconditionally, so these controls always receive the
        // viewer4 RealImages URL.
        LiRImg1.Attributes["imageurl"] = "https://media.gemviewer.example/viewer4/RealImages/754058672.jpg";
        RealRoughImage.Src = "https://media.gemviewer.example/viewer4/RealImages/754058672.jpg";
        RealRoughImage.Attributes["data-magnify-src"] = "https://media.gemviewer.example/viewer4/RealImages/754058672.jpg";
        imageset.Src = "https://media.gemviewer.example/viewer4/RealImages/754058672.jpg";

        imageset.Src = "";
        imageset.Src = images3URLhtml + "viewer4/RealImages/" + id + ".jpg";
        // ViewImage.aspx receives, in its id query value, the object path relative to the public
        // base, which is the same path the Src appends to images3URLhtml.
        aimgRealrough.HRef = "ViewImage.aspx?id=viewer4/RealImages/" + id + ".jpg";
        RealRoughImage.Src = images3URLhtml + "viewer4/RealImages/" + id + ".jpg";
        RealRoughImage.Attributes["data-magnify-src"] = images3URLhtml + "viewer4/RealImages/" + id + ".jpg";

        LiRImg2.Attributes["imageurl"] = "https://media.gemviewer.example/viewer4/RealImages/754058672.jpg";
        // This is the last write to imageset.Src in the method, so it is the value that renders.
        imageset.Src = "https://media.gemviewer.example/viewer4/RealImages/754058672.jpg";
        // The rough, plan, heart, arrow and asset images share one pattern. When the object
        // exists, the anchor gets a ViewImage.aspx link, and Src and data-magnify-src both get the
        // public URL. When it is missing, only the image switches to Images/noImage.jpg and the
        // anchor keeps its markup href.
        if (S3fileInfoRoughImage.Exists)
        {
            aimgRough.HRef = "ViewImage.aspx?id=MFG/RoughImages/" + rid + ".jpg";
            RoughImage.Src = images3URLhtml + "MFG/RoughImages/" + rid + ".jpg";
            RoughImage.Attributes["data-magnify-src"] = images3URLhtml + "MFG/RoughImages/" + rid + ".jpg";
        }
        else
        {
            RoughImage.Src = "Images/noImage.jpg";
            RoughImage.Attributes["data-magnify-src"] = "Images/noImage.jpg";
        }
        // The plan image is a .png under MFG/PlanImages and is keyed by id, not rid.
        if (S3fileInfosarin.Exists)
        {
            aimgSarin.HRef = "ViewImage.aspx?id=MFG/PlanImages/" + id + ".png";
            SarinImage.Src = images3URLhtml + "MFG/PlanImages/" + id + ".png";
            SarinImage.Attributes["data-magnify-src"] = images3URLhtml + "MFG/PlanImages/" + id + ".png";
        }
        else
        {
            SarinImage.Src = "Images/noImage.jpg";
            SarinImage.Attributes["data-magnify-src"] = "Images/noImage.jpg";
        }
        if (S3fileInfoHeart.Exists)
        {
            aimgHeart.HRef = "ViewImage.aspx?id=HeartImages/" + id + ".jpg";
            HeartImage.Src = images3URLhtml + "HeartImages/" + id + ".jpg";
            HeartImage.Attributes["data-magnify-src"] = images3URLhtml + "HeartImages/" + id + ".jpg";
        }
        else
        {
            HeartImage.Src = "Images/noImage.jpg";
            HeartImage.Attributes["data-magnify-src"] = "Images/noImage.jpg";
        }

        if (S3fileInfoArrow.Exists)
        {
            aimgArrow.HRef = "ViewImage.aspx?id=ArrowImages/" + id + ".jpg";
            ArrowImage.Src = images3URLhtml + "ArrowImages/" + id + ".jpg";
            ArrowImage.Attributes["data-magnify-src"] = images3URLhtml + "ArrowImages/" + id + ".jpg";
        }
        else
        {
            ArrowImage.Src = "Images/noImage.jpg";
            ArrowImage.Attributes["data-magnify-src"] = "Images/noImage.jpg";
        }
        if (S3fileInfoAsst.Exists)
        {
            aimgAsst.HRef = "ViewImage.aspx?id=AssetScopeImages/" + id + ".jpg";
            AssetImage.Src = images3URLhtml + "AssetScopeImages/" + id + ".jpg";
            AssetImage.Attributes["data-magnify-src"] = images3URLhtml + "AssetScopeImages/" + id + ".jpg";
        }
        else
        {
            AssetImage.Src = "Images/noImage.jpg";
            AssetImage.Attributes["data-magnify-src"] = "Images/noImage.jpg";
        }

        // Plotting prefers the GIF named by certiid and falls back to the one named by id. There
        // is no else branch, so with neither present PlottingImage and aimgPloating keep their
        // markup values instead of the placeholder.
        if (S3fileInfoplotCerti.Exists)
        {
            aimgPloating.HRef = "ViewImage.aspx?id=PlottingImages/" + certiid + ".gif";
            PlottingImage.Src = images3URLhtml + "PlottingImages/" + certiid + ".gif";
            PlottingImage.Attributes["data-magnify-src"] = images3URLhtml + "PlottingImages/" + certiid + ".gif";
        }
        else if (S3fileInfoPlot.Exists)
        {
            aimgPloating.HRef = "ViewImage.aspx?id=PlottingImages/" + id + ".gif";
            PlottingImage.Src = images3URLhtml + "PlottingImages/" + id + ".gif";
            PlottingImage.Attributes["data-magnify-src"] = images3URLhtml + "PlottingImages/" + id + ".gif";
        }
        //Default
        if (S3fileInfoDefault.Exists)
        {
            // The Office_Light_Black_BG object feeds DefaultImage and aimgDarkfield, and the
            // Dark_Field_White_BG object below feeds Faceup. The folder in each path, not the
            // control name, decides what is shown.
            aimgDarkfield.HRef = "ViewImage.aspx?id=Office_Light_Black_BG/" + id + ".jpg";
            DefaultImage.Src = images3URLhtml + "Office_Light_Black_BG/" + id + ".jpg";
            DefaultImage.Attributes["data-magnify-src"] = images3URLhtml + "Office_Light_Black_BG/" + id + ".jpg";
        }
        else
        {
            DefaultImage.Src = "Images/noImage.jpg";
            DefaultImage.Attributes["data-magnify-src"] = "Images/noImage.jpg";
        }
        //faceup
        if (S3fileInfoFaceup.Exists)
        {
            aimgFaceup.HRef = "ViewImage.aspx?id=Dark_Field_White_BG/" + id + ".jpg";
            Faceup.Src = images3URLhtml + "Dark_Field_White_BG/" + id + ".jpg";
            Faceup.Attributes["data-magnify-src"] = images3URLhtml + "Dark_Field_White_BG/" + id + ".jpg";
        }
        else
        {
            Faceup.Src = "Images/noImage.jpg";
            Faceup.Attributes["data-magnify-src"] = "Images/noImage.jpg";
        }
        //Ideal
        if (S3fileInfoIdeal.Exists)
        {
            aimgIdealScope.HRef = "ViewImage.aspx?id=IDEAL_White_BG/" + id + ".jpg";
            IdealImage.Src = images3URLhtml + "IDEAL_White_BG/" + id + ".jpg";
            IdealImage.Attributes["data-magnify-src"] = images3URLhtml + "IDEAL_White_BG/" + id + ".jpg";
        }
        else
        {
            IdealImage.Src = "Images/noImage.jpg";
            IdealImage.Attributes["data-magnify-src"] = "Images/noImage.jpg";
        }
        //Flu
        if (S3fileInfoFls.Exists)
        {
            aimgFlorosance.HRef = "ViewImage.aspx?id=FlsImages/" + id + ".jpg";
            FlsImage.Src = images3URLhtml + "FlsImages/" + id + ".jpg";
            FlsImage.Attributes["data-magnify-src"] = images3URLhtml + "FlsImages/" + id + ".jpg";
        }
        else
        {
            FlsImage.Src = "Images/noImage.jpg";
            FlsImage.Attributes["data-magnify-src"] = "Images/noImage.jpg";
        }
        //certificate
        if (S3fileInfoCerti.Exists)
        {
            // The #zoom=100 fragment stays on the iframe URL for the browser's PDF display.
            // FMCerti is hidden in both branches, so only imgCerti ever shows the certificate or
            // Images/nocertiN.png.
            imgCerti.Attributes["src"] = images3URLhtml + "CertiImages/" + certiid + ".pdf#zoom=100";
            FMCerti.Style.Add("display", "none");
        }
        else
        {
            imgCerti.Attributes["src"] = "Images/nocertiN.png";
            FMCerti.Style.Add("display", "none");
        }


    }
}
