<%@ Page Language="C#" MasterPageFile="~/site.Master" AutoEventWireup="true" Inherits="TermsAndCondition" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h1><asp:Literal runat="server" Text="<%$ Resources:multilanguage, TermsAndCondition %>" /></h1>
</asp:Content>
