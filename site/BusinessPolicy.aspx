<%@ Page Language="C#" MasterPageFile="~/site.Master" AutoEventWireup="true" Inherits="BusinessPolicy" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h1><asp:Literal runat="server" Text="<%$ Resources:multilanguage, BusinessPolicy %>" /></h1>
</asp:Content>
