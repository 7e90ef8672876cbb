<%@ Page Language="C#" MasterPageFile="~/site.Master" AutoEventWireup="true" Inherits="BusinessModel" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h1><asp:Literal runat="server" Text="<%$ Resources:multilanguage, BusinessModel %>" /></h1>
</asp:Content>
