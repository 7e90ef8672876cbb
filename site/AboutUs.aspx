<%@ Page Language="C#" MasterPageFile="~/site.Master" AutoEventWireup="true" Inherits="AboutUs" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h1><asp:Literal runat="server" Text="<%$ Resources:multilanguage, AboutUs %>" /></h1>
</asp:Content>
