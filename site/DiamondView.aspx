<%@ Page Language="C#" AutoEventWireup="true" Inherits="DNA" %>
<%@ Register TagPrefix="h" Namespace="System.Web.UI.HtmlControls" Assembly="MainWebsite" %>
<!DOCTYPE html>
<html><head><title>Diamond</title></head><body><form id="form1" runat="server">
<a id="aimgArrow" runat="server"></a>
<a id="aimgAsst" runat="server"></a>
<a id="aimgHeart" runat="server"></a>
<a id="aimgPloating" runat="server"></a>
<a id="aRealImg1" runat="server"></a>
<a id="aRealImg2" runat="server"></a>
<div id="carouselv" runat="server"></div>
<div id="certitypeiia" runat="server"></div>
<div id="diaMaxCap" runat="server"></div>
<div id="diaMaxVal" runat="server"></div>
<div id="diaminCap" runat="server"></div>
<div id="diaminVal" runat="server"></div>
<h:HtmlIframe id="FMCerti" runat="server" />
<div id="giaImage" runat="server"></div>
<div id="girdleMaxCap" runat="server"></div>
<div id="girdleMaxVal" runat="server"></div>
<div id="girdleMincap" runat="server"></div>
<div id="girdleMinVal" runat="server"></div>
<asp:HiddenField ID="hdnFm" runat="server" />
<div id="HeaderM2m" runat="server"></div>
<div id="HeaderM2m1" runat="server"></div>
<div id="HeaderTypeIIA" runat="server"></div>
<div id="HeaderTypeIIA1" runat="server"></div>
<div id="Identification" runat="server"></div>
<h:HtmlIframe id="Iframe_M2M" runat="server" />
<img id="imgArrow" runat="server" alt="" />
<img id="imgAsst" runat="server" alt="" />
<h:HtmlIframe id="imgCerti" runat="server" />
<h:HtmlIframe id="imgCerti_type_iia" runat="server" />
<img id="imgHeart" runat="server" alt="" />
<img id="imgPloating" runat="server" alt="" />
<div id="lblBrilliancy" runat="server"></div>
<div id="lblCarat" runat="server"></div>
<div id="lblCenterNatts" runat="server"></div>
<div id="lblCenterWhite" runat="server"></div>
<div id="lblClarity" runat="server"></div>
<div id="lblColor" runat="server"></div>
<div id="lblCrownAngle" runat="server"></div>
<div id="lblCrownHeight" runat="server"></div>
<div id="lblCrownOpen" runat="server"></div>
<div id="lblCulet" runat="server"></div>
<div id="lblCut" runat="server"></div>
<div id="lblDepth" runat="server"></div>
<div id="lblDepthper" runat="server"></div>
<div id="lblDiaMax" runat="server"></div>
<div id="lblDiaMin" runat="server"></div>
<div id="lblEyeClean" runat="server"></div>
<div id="lblFlorescence" runat="server"></div>
<div id="lblGirdelMax" runat="server"></div>
<div id="lblGirdelMin" runat="server"></div>
<div id="lblGirdle" runat="server"></div>
<div id="lblHeartandArrow" runat="server"></div>
<asp:Label ID="lblkeyvalue" runat="server" />
<div id="lblLab" runat="server"></div>
<div id="lblLaserIns" runat="server"></div>
<div id="lblLength" runat="server"></div>
<asp:Label ID="lblMsg" runat="server" />
<div id="lblPacketNo" runat="server"></div>
<div id="lblPavAngle" runat="server"></div>
<div id="lblPavHeight" runat="server"></div>
<div id="lblPavillionOpen" runat="server"></div>
<div id="lblPolish" runat="server"></div>
<div id="lblRap" runat="server"></div>
<div id="lblRatio" runat="server"></div>
<div id="lblReportNo" runat="server"></div>
<asp:Label ID="lblreportvalue" runat="server" />
<div id="lblShade" runat="server"></div>
<div id="lblShape" runat="server"></div>
<div id="lblSideNatts" runat="server"></div>
<div id="lblSideWhite" runat="server"></div>
<div id="lblSymm" runat="server"></div>
<div id="lblTableOpen" runat="server"></div>
<div id="lblTablePer" runat="server"></div>
<asp:Label ID="lblType2cert" runat="server" />
<div id="lblWidth" runat="server"></div>
<div id="lserIns" runat="server"></div>
<img id="RealImg1" runat="server" alt="" />
<img id="RealImg2" runat="server" alt="" />
<div id="spnFmReport" runat="server"></div>
<div id="spnReport" runat="server"></div>
<asp:HiddenField ID="Video1Path" runat="server" />
<asp:HiddenField ID="Video2Path" runat="server" />
<img id="zoomArrow" runat="server" alt="" />
<img id="zoomAsset" runat="server" alt="" />
<h:HtmlIframe id="zoomGia" runat="server" />
<img id="zoomHeart" runat="server" alt="" />
<img id="zoomPlotting" runat="server" alt="" />
<img id="zoomReal1" runat="server" alt="" />
<img id="zoomReal2" runat="server" alt="" />
</form></body></html>
