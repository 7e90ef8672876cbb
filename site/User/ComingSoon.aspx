<%@ Page Language="C#" MasterPageFile="~/User/user.master" AutoEventWireup="true" Inherits="User_ComingSoon" Title="Coming soon" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Coming soon</h2>
    <table id="grid" border="1"></table>
    <pre id="out"></pre>
    <script src="stockpm.js"></script>
    <script type="text/javascript">
        var cols = ["VPACKET_NO", "SHAPE", "WGT", "COLOR", "PURITY", "CUT", "POLISH", "SYMM", "FLS", "LAB", "REPORT_NO", "RATE", "STONE_LOCATION"];
        pmJson("ComingSoon.aspx/GetAllCommingSoonList", { data: { WhereCondition: "", StartIndex: "0", End: "0", SortBy: "" } }, function (r) {
            var o = JSON.parse(r);
            out.textContent = o.TotalRecords + " stones";
            grid.innerHTML = "<tr><th>" + cols.join("</th><th>") + "</th></tr>" +
                o.data.map(function (s) { return "<tr><td>" + cols.map(function (c) { return s[c]; }).join("</td><td>") + "</td></tr>"; }).join("");
        });
    </script>
</asp:Content>
