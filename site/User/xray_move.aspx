<%@ Page Language="C#" AutoEventWireup="true" Inherits="User_xray_move" %>
<!DOCTYPE html>
<html><head><title>X-ray</title></head><body><form id="form1" runat="server">
<img id="realid" runat="server" alt="" />
<img id="plottingid" runat="server" alt="" />
</form>
<div><button type="button" onclick="pm()">GetStockInventory</button> <span id="pmOut"></span></div>
<script type="text/javascript">
    function pm() {
        var x = new XMLHttpRequest();
        x.open("POST", "xray_move.aspx/GetStockInventory");
        x.setRequestHeader("Content-Type", "application/json; charset=utf-8");
        x.onload = function () { var d = JSON.parse(x.responseText).d; document.getElementById("pmOut").innerText = d;  };
        x.send(JSON.stringify({}));
    }
</script>
</body></html>
