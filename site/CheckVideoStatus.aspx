<%@ Page Language="C#" AutoEventWireup="true" Inherits="CheckVideoStatus" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Image and video status</title></head>
<body>
    <form id="form1" runat="server">
        <p>Stones on sale whose images or videos are missing on S3 are listed in an Excel sheet that is mailed to the reports desk.</p>
        <span id="lblMsg" runat="server"></span>
        <asp:Button ID="Button2" runat="server" Text="Check and mail" OnClick="ExportToExcel_Click" />
    </form>
</body>
</html>
