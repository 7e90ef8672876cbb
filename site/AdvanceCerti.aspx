<%@ Page Language="C#" AutoEventWireup="true" Inherits="AdvanceCerti" %>
<%@ Register TagPrefix="h" Namespace="System.Web.UI.HtmlControls" Assembly="MainWebsite" %>
<!DOCTYPE html>
<html><head><title>Certificate</title></head><body><form id="form1" runat="server">
<asp:Button ID="btnprintaspx" runat="server" Text="Download certificate" OnClick="btnprintaspx_Click" />
<div id="lblPacketNo" runat="server"></div>
<div id="GIAReportNo" runat="server"></div>
<div id="Lab" runat="server"></div>
<div id="Cut" runat="server"></div>
<div id="Shape" runat="server"></div>
<div id="Polish" runat="server"></div>
<div id="Carat" runat="server"></div>
<div id="Symmetry" runat="server"></div>
<div id="Color" runat="server"></div>
<div id="Fls" runat="server"></div>
<div id="Clarity" runat="server"></div>
<div id="Shade" runat="server"></div>
<div id="KeyToSymbol" runat="server"></div>
<div id="ReportComments" runat="server"></div>
<div id="TablePer" runat="server"></div>
<div id="DepthPer" runat="server"></div>
<div id="Length" runat="server"></div>
<div id="Width" runat="server"></div>
<div id="Depth" runat="server"></div>
<div id="Ratio" runat="server"></div>
<div id="CrownAngle" runat="server"></div>
<div id="CrownHeight" runat="server"></div>
<div id="PavAngle" runat="server"></div>
<div id="PavHeight" runat="server"></div>
<div id="Girdle" runat="server"></div>
<div id="Culet" runat="server"></div>
<div id="CenterNatts" runat="server"></div>
<div id="SideNatts" runat="server"></div>
<div id="CenterWhite" runat="server"></div>
<div id="SideWhite" runat="server"></div>
<div id="TableOpen" runat="server"></div>
<div id="CrownOpen" runat="server"></div>
<div id="PavOpen" runat="server"></div>
<div id="EyeClean" runat="server"></div>
<div id="HandA" runat="server"></div>
<div id="Brilliancy" runat="server"></div>
<div id="TypeCert" runat="server"></div>
<div id="LaserIns" runat="server"></div>
<img id="DiagramImages" runat="server" alt="" />
<img id="plottingImage" runat="server" alt="" />
<img id="HeartImages" runat="server" alt="" />
<img id="ArrowImages" runat="server" alt="" />
<img id="IdealScopeImages" runat="server" alt="" />
<img id="AssetScopeImages" runat="server" alt="" />
<img id="FlsImage" runat="server" alt="" />
<div id="CountryOfOrigin" runat="server"></div>
<div id="RoughMine" runat="server"></div>
<div id="RoughWeight" runat="server"></div>
<a id="AlrosaLink" runat="server"></a>
<div id="AlrosaImg" runat="server"></div>
<div id="PacketAlr" runat="server"></div>
<div id="manufacturingUnit" runat="server"></div>
<div id="MFGWGT" runat="server"></div>
<div id="AssortingWgt" runat="server"></div>
<div id="Minningwgt" runat="server"></div>
<div id="WGTafterSplitting" runat="server"></div>
<div id="WGTafterConning" runat="server"></div>
<div id="StoneDetail" runat="server"></div>
<div id="GradingDetail" runat="server"></div>
<div id="Certifiydetail" runat="server"></div>
<img id="CountryOriginImg" runat="server" alt="" />
<img id="MineImg" runat="server" alt="" />
<img id="RoughImage" runat="server" alt="" />
<img id="Img1" runat="server" alt="" />
<h:HtmlIframe id="RoughVideo" runat="server" />
<img id="SarinImage" runat="server" alt="" />
<img id="LaserCuttingImages" runat="server" alt="" />
<img id="ConningImages" runat="server" alt="" />
<img id="RealRoughImage" runat="server" alt="" />
<h:HtmlVideo id="roughvideoss" runat="server" />
<img id="certificateSrc" runat="server" alt="" />
</form>
<div><input id="PacketNo" placeholder="Packet no" /> <input id="Logo" value="1" /> <select id="Type"><option>ADVANCE</option><option>BASIC</option></select> <button type="button" onclick="pm()">TraceabilityCerti</button> <span id="pmOut"></span></div>
<script type="text/javascript">
    function pm() {
        var x = new XMLHttpRequest();
        x.open("POST", "AdvanceCerti.aspx/TraceabilityCerti");
        x.setRequestHeader("Content-Type", "application/json; charset=utf-8");
        x.onload = function () { var d = JSON.parse(x.responseText).d; document.getElementById("pmOut").innerText = d; if (d != "FAIL") location.href = "AdvanceCerti.aspx?FilePath=~/Certificate/" + d + "&filename=" + d; };
        x.send(JSON.stringify({ PacketNo: PacketNo.value, Logo: Logo.value, Type: Type.value }));
    }
</script>
</body></html>
