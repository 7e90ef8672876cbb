<%@ Page Language="C#" MasterPageFile="~/User/user.master" AutoEventWireup="true" Inherits="User_SetBnJmlPriority" Title="BN/JA Priority" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<script src="sales.js"></script>
<fieldset><legend>Share of the portal stock</legend>
    BN % <input name="BN_PER" /> JA % <input name="JA_PER" /> First (BN, JA) <input name="PRIORITY_TO" value="BN" />
    <button onclick="return pm('UPDATE_JA_BN_DISTRIBUTION', this.parentNode)">Distribute</button> <output></output></fieldset>
<fieldset><legend>Distributed stones</legend>
    <button onclick="return pm('ShareStock', this.parentNode, false, 'Stock')">Excel</button> <output></output></fieldset>
</asp:Content>
