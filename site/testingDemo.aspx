<%@ Page Language="C#" AutoEventWireup="true" Inherits="testingDemo" %>
<%@ Register TagPrefix="h" Namespace="System.Web.UI.HtmlControls" Assembly="MainWebsite" %>
<!DOCTYPE html>
<html><head><title>Testing</title></head><body><form id="form1" runat="server">
<asp:Button ID="btnSendMail" runat="server" Text="Send test mail" OnClick="btnSendMail_Click" />
<table>
<tr id="trPacketID" runat="server"><td><asp:Label ID="lblpacket" runat="server" /></td></tr>
<tr><td><asp:Label ID="lblMsg" runat="server" /></td></tr>
<tr><td id="lblShape" runat="server"></td><td id="lblCarat" runat="server"></td><td id="lblColor" runat="server"></td>
<td id="lblClarity" runat="server"></td><td id="lblCut" runat="server"></td><td id="lblPolish" runat="server"></td>
<td id="lblSymm" runat="server"></td><td id="lblLab" runat="server"></td><td id="lblTablePer" runat="server"></td></tr>
<tr><td><a id="aimgReal" runat="server"><img id="imgReal" runat="server" alt="" /></a></td>
<td><a id="aimgHeart" runat="server"><img id="imgHeart" runat="server" alt="" /></a></td>
<td id="ArrowTd" runat="server"><a id="aimgArrow" runat="server"><img id="imgArrow" runat="server" alt="" /></a></td>
<td><a id="aimgAsst" runat="server"><img id="imgAsst" runat="server" alt="" /></a></td>
<td><a id="aimgPloating" runat="server"><img id="imgPloating" runat="server" alt="" /></a></td></tr>
</table>
<span id="lblPacketNo" runat="server"></span> <span id="lblReportNo" runat="server"></span> <span id="lblRap" runat="server"></span>
<span id="lblFlorescence" runat="server"></span> <span id="lblCrownAngle" runat="server"></span> <span id="lblShade" runat="server"></span>
<span id="lblCrownHeight" runat="server"></span> <span id="lblPavAngle" runat="server"></span> <span id="lblDepthper" runat="server"></span>
<span id="lblLength" runat="server"></span> <span id="lblPavHeight" runat="server"></span> <span id="lblWidth" runat="server"></span>
<span id="lblGirdle" runat="server"></span> <span id="lblDepth" runat="server"></span> <span id="lblCulet" runat="server"></span>
<span id="lblCenterNatts" runat="server"></span> <span id="lblCenterWhite" runat="server"></span> <span id="lblSideNatts" runat="server"></span>
<span id="lblSideWhite" runat="server"></span> <span id="lblTableOpen" runat="server"></span> <span id="lblPavillionOpen" runat="server"></span>
<span id="lblCrownOpen" runat="server"></span> <span id="lblEyeClean" runat="server"></span> <span id="lblLaserIns" runat="server"></span>
<span id="lblBrilliancy" runat="server"></span> <span id="lblHeartandArrow" runat="server"></span> <span id="lblRatio" runat="server"></span>
<asp:Label ID="lblkeyvalue" runat="server" /> <asp:Label ID="lblreportvalue" runat="server" />
<h:HtmlIframe id="video" runat="server" />
<h:HtmlIframe id="imgCerti" runat="server" />
</form></body></html>
