<%@ Page Language="C#" MasterPageFile="~/site.Master" AutoEventWireup="true" Inherits="ThankYou" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <asp:Label ID="lblMsg" runat="server" />
</asp:Content>
