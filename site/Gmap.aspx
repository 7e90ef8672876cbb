<%@ Page Language="C#" MasterPageFile="~/site.Master" AutoEventWireup="true" Inherits="Gmap" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h1>Map</h1>
</asp:Content>
