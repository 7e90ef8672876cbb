<%@ Page Language="C#" MasterPageFile="~/User/user.master" AutoEventWireup="true" Inherits="User_ComingSoon" Title="Coming Soon" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Coming Soon</h2>
    <button type="button" onclick="list()">Show</button>
    <pre id="answer"></pre>
    <script type="text/javascript">
        function list() {
            var x = new XMLHttpRequest();
            x.open("POST", "ComingSoon.aspx/GetAllCommingSoonList");
            x.setRequestHeader("Content-Type", "application/json; charset=utf-8");
            x.onload = function () { answer.innerText = JSON.stringify(JSON.parse(JSON.parse(x.responseText).d), null, 1); };
            x.send(JSON.stringify({ data: { WhereCondition: "", StartIndex: "0", End: "100", SortBy: "" } }));
        }
    </script>
</asp:Content>
