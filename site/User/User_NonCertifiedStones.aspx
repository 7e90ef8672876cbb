<%@ Page Language="C#" MasterPageFile="~/User/user.master" AutoEventWireup="true" Inherits="User_NonCertifiedStones" Title="Non-certified stones" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Non-certified stones</h2>
    Shapes <input id="shape" /> Sort <input id="sort" placeholder="CTS DESC" />
    <button type="button" onclick="load()">Show</button>
    <table id="grid" border="1"></table>
    E-mail to <input id="mailTo" /> Subject <input id="mailSubject" /> Message <input id="mailMessage" />
    <button type="button" onclick="send('EXPORT_EXCEL')">Export to Excel</button> <button type="button" onclick="send('EMAIL')">E-mail</button>
    <a id="download"></a>
    <pre id="out"></pre>
    <script src="stockpm.js"></script>
    <script type="text/javascript">
        function where() { var v = shape.value.replace(/'/g, "").trim(); return v ? " AND SHAPE IN (''" + v.split(/\s*,\s*/).join("'',''") + "'')" : ""; }
        function load() {
            pmJson("/jquerypagemethod.aspx/GetNonCertColumnSetting", {}, function (caps) {
                pmJson("/jquerypagemethod.aspx/GetNonCertifiedStock1", { FormName: "NON_CERTIFIED", Currency: "0", SType: "NCERT", WhereCondition: where(),
                    StartIndex: "1", End: "-1", SortBy: sort.value, ShowFinalCalc: "0", QueryStage: "" }, function (r) {
                    if (r == "NO_RECORD") { grid.innerHTML = ""; out.textContent = "No stones found."; return; }
                    var o = JSON.parse(r);
                    grid.innerHTML = "<tr><th>" + caps.split(",").slice(0, o.SQLSETTING.length).join("</th><th>") + "</th></tr>" +
                        o.rowList.map(function (row) { return "<tr><td>" + row.join("</td><td>") + "</td></tr>"; }).join("");
                    out.textContent = o.COUNTROWS + " stones";
                });
            });
        }
        function send(how) {
            pmJson("/jquerypagemethod.aspx/ExportOrEmailNonCertStock1", { condition: where(), Selection: "", Type: how, EmailID: mailTo.value, Subject: mailSubject.value, Message: mailMessage.value },
                function (r) { if (/\.xlsx$/.test(r)) { download.href = "../Stock/Download/" + r; download.textContent = r; download.click(); } else out.textContent = r; });
        }
        load();
    </script>
</asp:Content>
