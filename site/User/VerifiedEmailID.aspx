<%@ Page Language="C#" MasterPageFile="~/site.Master" AutoEventWireup="true" Inherits="User_VerifiedEmailID" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <div id="verifyResult"></div>
    <script type="text/javascript">
        pm("VerifiedEmailID.aspx/GetUserID", { EmailId: new URLSearchParams(location.search).get("ID") }, function (r) { verifyResult.innerText = r; });
    </script>
</asp:Content>
