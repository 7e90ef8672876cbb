<%@ Page Language="C#" AutoEventWireup="true" Inherits="PrintUserLastLoginDetail" %>
<!DOCTYPE html>
<html>
<head><title>Last log-in of the users</title>
    <script type="text/javascript">function getPrint(id) { var w = window.open(""); w.document.write(document.getElementById(id).innerHTML); w.print(); }</script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:Label ID="lblUI" runat="server" />
        <asp:Button ID="btnClick" runat="server" Text="Print" UseSubmitBehavior="false" />
        <div id="printSec" runat="server"></div>
    </form>
</body>
</html>
