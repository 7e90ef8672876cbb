<%@ Page Language="C#" MasterPageFile="~/site.Master" AutoEventWireup="true" Inherits="Registration" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <!-- #include file="signup.inc" -->
</asp:Content>
