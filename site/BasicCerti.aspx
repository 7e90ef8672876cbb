<%@ Page Language="C#" AutoEventWireup="true" Inherits="BasicCerti" %>
<!DOCTYPE html>
<html><head><title>Certificate</title></head><body><form id="form1" runat="server">
<asp:Button ID="btnprintaspx" runat="server" Text="Download certificate" OnClick="btnprintaspx_Click" />
<img id="ArrowImages" runat="server" alt="" />
<img id="AssetScopeImages" runat="server" alt="" />
<div id="Brillancy" runat="server"></div>
<div id="Carat" runat="server"></div>
<div id="CenterNattas" runat="server"></div>
<div id="CenterWhite" runat="server"></div>
<div id="Clarity" runat="server"></div>
<div id="Color" runat="server"></div>
<div id="Countryoforigin" runat="server"></div>
<div id="CrownAngle" runat="server"></div>
<div id="CrownHeight" runat="server"></div>
<div id="CrownOpen" runat="server"></div>
<div id="Culet" runat="server"></div>
<div id="Cut" runat="server"></div>
<div id="Depth" runat="server"></div>
<div id="DepthPer" runat="server"></div>
<img id="Diagram" runat="server" alt="" />
<div id="EyeClean" runat="server"></div>
<div id="Fls" runat="server"></div>
<img id="FlsImages" runat="server" alt="" />
<div id="flsImgParentdiv" runat="server"></div>
<div id="GIAReportNo" runat="server"></div>
<div id="Girdle" runat="server"></div>
<div id="HAndA" runat="server"></div>
<img id="HeartImages" runat="server" alt="" />
<img id="IdeaScope" runat="server" alt="" />
<div id="KeyToSymbol" runat="server"></div>
<div id="Lab" runat="server"></div>
<div id="LaserInscription" runat="server"></div>
<div id="lblPacketNo" runat="server"></div>
<div id="Length" runat="server"></div>
<div id="ManufactoringUnit" runat="server"></div>
<div id="PavAngle" runat="server"></div>
<div id="PavHeight" runat="server"></div>
<div id="PavOpen" runat="server"></div>
<img id="Plotting" runat="server" alt="" />
<div id="Polish" runat="server"></div>
<img id="PolishImages" runat="server" alt="" />
<div id="Ration" runat="server"></div>
<div id="ReportComment" runat="server"></div>
<img id="RoughImage" runat="server" alt="" />
<div id="RoughMine" runat="server"></div>
<div id="RoughWgt" runat="server"></div>
<img id="SarinImage" runat="server" alt="" />
<div id="Shade" runat="server"></div>
<div id="Shape" runat="server"></div>
<div id="SideNatts" runat="server"></div>
<div id="SideWhite" runat="server"></div>
<div id="Symmetry" runat="server"></div>
<div id="TableOpen" runat="server"></div>
<div id="TablePer" runat="server"></div>
<div id="TypeCert" runat="server"></div>
<div id="Width" runat="server"></div>
</form>
</body></html>
