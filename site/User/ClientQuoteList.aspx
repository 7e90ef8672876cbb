<%@ Page Language="C#" MasterPageFile="~/User/user.master" AutoEventWireup="true" Inherits="User_ClientQuoteList" Title="Client Quotes" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<script src="sales.js"></script>
<fieldset><legend>My clients' quotes</legend>
    <button onclick="return pm('GetClientQuoteList', this.parentNode)">Show</button> <output></output></fieldset>
</asp:Content>
