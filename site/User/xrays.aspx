<%@ Page Language="C#" AutoEventWireup="true" Inherits="User_xrays" %>
<!DOCTYPE html>
<html><head><title>X-ray</title></head><body><form id="form1" runat="server">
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
<div id="lblLab" runat="server"></div>
<div id="lblLaserIns" runat="server"></div>
<div id="lblLength" runat="server"></div>
<div id="lblPacketNo" runat="server"></div>
<div id="lblPavAngle" runat="server"></div>
<div id="lblPavHeight" runat="server"></div>
<div id="lblPavillionOpen" runat="server"></div>
<div id="lblPolish" runat="server"></div>
<div id="lblRap" runat="server"></div>
<div id="lblRatio" runat="server"></div>
<div id="lblReportNo" runat="server"></div>
<div id="lblShade" runat="server"></div>
<div id="lblShape" runat="server"></div>
<div id="lblSideNatts" runat="server"></div>
<div id="lblSideWhite" runat="server"></div>
<div id="lblSymm" runat="server"></div>
<div id="lblTableOpen" runat="server"></div>
<div id="lblTablePer" runat="server"></div>
<div id="lblWidth" runat="server"></div>
<div id="PacketNO1" runat="server"></div>
<asp:Label ID="lblkeyvalue" runat="server" />
<img id="plottingid" runat="server" alt="" />
<img id="realid" runat="server" alt="" />
</form>
<div><button type="button" onclick="pm()">GetStockInventory</button> <span id="pmOut"></span></div>
<script type="text/javascript">
    function pm() {
        var x = new XMLHttpRequest();
        x.open("POST", "xrays.aspx/GetStockInventory");
        x.setRequestHeader("Content-Type", "application/json; charset=utf-8");
        x.onload = function () { var d = JSON.parse(x.responseText).d; document.getElementById("pmOut").innerText = d;  };
        x.send(JSON.stringify({}));
    }
</script>
</body></html>
