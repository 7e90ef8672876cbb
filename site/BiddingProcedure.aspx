<%@ Page Language="C#" MasterPageFile="~/site.Master" AutoEventWireup="true" Inherits="BiddingProcedure" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h1><asp:Literal runat="server" Text="<%$ Resources:multilanguage, BiddingProcedure %>" /></h1>
</asp:Content>
