<%@ Page Language="C#" AutoEventWireup="true" Inherits="diamonddetail" %>
<!DOCTYPE html>
<html><head><title>Diamond</title></head><body><form id="form1" runat="server">
<a id="aimgArrow" runat="server"></a>
<a id="aimgAsst" runat="server"></a>
<a id="aimgHeart" runat="server"></a>
<a id="aimgPloating" runat="server"></a>
<a id="aimgReal" runat="server"></a>
<div id="carouselv" runat="server"></div>
<img id="imgArrow" runat="server" alt="" />
<img id="imgAsst" runat="server" alt="" />
<iframe id="imgCerti" runat="server"></iframe>
<img id="imgHeart" runat="server" alt="" />
<img id="imgPloating" runat="server" alt="" />
<img id="imgReal" runat="server" alt="" />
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
<div id="lblEyeClean" runat="server"></div>
<div id="lblFlorescence" runat="server"></div>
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
<div id="lblWidth" runat="server"></div>
<iframe id="video" runat="server"></iframe>
<img id="zoomArrow" runat="server" alt="" />
<img id="zoomAsset" runat="server" alt="" />
<iframe id="zoomGia" runat="server"></iframe>
<img id="zoomHeart" runat="server" alt="" />
<img id="zoomPlotting" runat="server" alt="" />
<img id="zoomReal" runat="server" alt="" />
</form>
<div><input id="type" placeholder="Packet no" /> <button type="button" onclick="pm()">downloadvideos</button> <span id="pmOut"></span></div>
<script type="text/javascript">
    function pm() {
        var x = new XMLHttpRequest();
        x.open("POST", "diamonddetail.aspx/downloadvideos");
        x.setRequestHeader("Content-Type", "application/json; charset=utf-8");
        x.onload = function () { var d = JSON.parse(x.responseText).d; document.getElementById("pmOut").innerText = d; if (d != "Fail") location.href = "Download/Quatalor_Video_" + d + ".mp4"; };
        x.send(JSON.stringify({ type: type.value }));
    }
</script>
</body></html>
