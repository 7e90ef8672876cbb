<%@ Page Language="C#" MasterPageFile="~/User/user.master" AutoEventWireup="true" Inherits="User_quamevikReport" Title="Quamevik Report" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<script src="sales.js"></script>
<fieldset><legend>Quamevik and EvveMex stones</legend>
    <button onclick="return pm('GetNotification', this.parentNode)">Show</button> <output></output></fieldset>
</asp:Content>
