<%@ Page Language="C#" MasterPageFile="~/User/user.master" AutoEventWireup="true" Inherits="searchresult" Title="Search Result" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<!-- #include file="trading.inc" -->
</asp:Content>
