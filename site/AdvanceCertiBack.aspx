<%@ Page Language="C#" AutoEventWireup="true" Inherits="AdvanceCertiBack" %>
<!DOCTYPE html>
<html><head><title>Certificate back page</title></head><body>
<div><input id="txtCompanyName" placeholder="Company name" /> <input id="txtAddress" placeholder="Address" />
<select id="IMAGE_PATH"><option value="1">Logo</option><option value="0">No logo</option><option value="2">Standard</option></select>
<button type="button" onclick="pm()">BackPage</button> <span id="pmOut"></span></div>
<script type="text/javascript">
    function pm() {
        var x = new XMLHttpRequest(), q = ["txtCompanyName", "txtAddress", "IMAGE_PATH"].map(function (n) { return n + "=" + encodeURIComponent(document.getElementById(n).value); });
        x.open("GET", "AdvanceCertiNew.aspx/BackPage?" + q.join("&"));
        x.setRequestHeader("Content-Type", "application/json; charset=utf-8");
        x.onload = function () { var d = JSON.parse(x.responseText).d; document.getElementById("pmOut").innerText = d; if (d != "FAIL") location.href = "AdvanceCertiNew.aspx?FilePath=~/Certificate/" + d + "&filename=" + d; };
        x.send();
    }
</script>
</body></html>
