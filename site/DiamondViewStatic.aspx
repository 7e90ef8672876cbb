<%@ Page Language="C#" AutoEventWireup="true" Inherits="DiamondViewStatic" %>
<%@ Register TagPrefix="h" Namespace="System.Web.UI.HtmlControls" Assembly="MainWebsite" %>
<!DOCTYPE html>
<html><head><title>Diamond</title></head><body><form id="form1" runat="server">
<h:HtmlIframe id="videoimage" runat="server" />
<div id="LiVideo1" runat="server"></div>
<div id="LiVideo2" runat="server"></div>
<img id="imageset" runat="server" alt="" />
<div id="LiRImg1" runat="server"></div>
<div id="LiRImg2" runat="server"></div>
<img id="RoughImage" runat="server" alt="" />
<a id="aimgRough" runat="server"></a>
<h:HtmlIframe id="roughvideo" runat="server" />
<img id="SarinImage" runat="server" alt="" />
<a id="aimgSarin" runat="server"></a>
<img id="RealRoughImage" runat="server" alt="" />
<a id="aimgRealrough" runat="server"></a>
<img id="HeartImage" runat="server" alt="" />
<a id="aimgHeart" runat="server"></a>
<img id="ArrowImage" runat="server" alt="" />
<a id="aimgArrow" runat="server"></a>
<img id="AssetImage" runat="server" alt="" />
<a id="aimgAsst" runat="server"></a>
<img id="PlottingImage" runat="server" alt="" />
<a id="aimgPloating" runat="server"></a>
<img id="DefaultImage" runat="server" alt="" />
<a id="aimgDarkfield" runat="server"></a>
<img id="Faceup" runat="server" alt="" />
<a id="aimgFaceup" runat="server"></a>
<img id="IdealImage" runat="server" alt="" />
<a id="aimgIdealScope" runat="server"></a>
<img id="FlsImage" runat="server" alt="" />
<a id="aimgFlorosance" runat="server"></a>
<h:HtmlIframe id="FMCerti" runat="server" />
<h:HtmlIframe id="imgCerti" runat="server" />
</form></body></html>
