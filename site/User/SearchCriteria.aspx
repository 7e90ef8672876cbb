<%@ Page Language="C#" MasterPageFile="~/User/user.master" AutoEventWireup="true" Inherits="searchcriteria" Title="Search" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Search stones</h2>
    Shapes (comma list) <input id="shape" /> Carat <input id="ctsFrom" size="5" /> to <input id="ctsTo" size="5" />
    Colors <input id="color" size="8" /> Clarities <input id="purity" size="8" /> Packet/report nos <input id="packet" />
    <select id="stage"><option value="">In stock</option><option value="&lt;IS_NEW&gt;">New arrivals</option><option value="&lt;UPCOM&gt;">Upcoming</option></select>
    <button type="button" onclick="count()">Count</button>
    <button type="button" onclick="search()">Search</button>
    <button type="button" onclick="pmJson('/jquerypagemethod.aspx/ResetModifySearch', {}, function () { location.reload(); })">Reset</button>
    <button type="button" onclick="pmJson('SearchCriteria.aspx/GetStonesForPramotions')">Promotion stones</button>
    <pre id="out"></pre>
    <script src="stockpm.js"></script>
    <script type="text/javascript">
        var fields = ["shape", "ctsFrom", "ctsTo", "color", "purity", "packet", "stage"];
        function list(col, id) {
            var v = document.getElementById(id).value.replace(/'/g, "").trim();
            return v ? " AND " + col + " IN (''" + v.split(/\s*,\s*/).join("'',''") + "'')" : "";
        }
        function where() {
            var w = list("SHAPE", "shape") + list("COLOR", "color") + list("PURITY", "purity") + list("PACKET_NO", "packet");
            if (ctsFrom.value) w += " AND CTS >= " + parseFloat(ctsFrom.value);
            if (ctsTo.value) w += " AND CTS <= " + parseFloat(ctsTo.value);
            return w + stage.value;
        }
        function count() { pmJson("/jquerypagemethod.aspx/CountStock", { WhereCon: where() }); }
        function search() {
            var active = {}; fields.forEach(function (f) { active[f] = document.getElementById(f).value; });
            pmJson("/jquerypagemethod.aspx/SetSessionSearch", { WhereCon: where(), value: document.getElementById("shape").value + " " + ctsFrom.value + "-" + ctsTo.value, ActiveField: JSON.stringify(active) },
                function (r) { if (r == "SUCCESS") location.href = "searchresult.aspx"; else out.textContent = r; });
        }
        // Coming back through "modify search", the fields of the last search are filled in again.
        pmJson("/jquerypagemethod.aspx/GetModifySession", {}, function (r) {
            if (r) { var a = JSON.parse(r); fields.forEach(function (f) { document.getElementById(f).value = a[f] || ""; }); }
        });
    </script>
</asp:Content>
