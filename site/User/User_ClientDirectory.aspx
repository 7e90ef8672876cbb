<%@ Page Language="C#" MasterPageFile="~/User/user.master" AutoEventWireup="true" Inherits="User_ClientDirectory" Title="Client Directory" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<script src="sales.js"></script>
<fieldset><legend>Client directory</legend>
    List (ALL, REGISTERED, NA, TRY, FM, OPEN) <input name="ListType" value="ALL" /> All lists (1) or this one (0) <input name="Status" type="number" value="1" />
    <button onclick="return pm('GetClientDirectoryAllList', this.parentNode)">Show</button> <output></output></fieldset>
<fieldset><legend>Excel</legend>
    List <input name="ListType" value="ALL" /> Salesperson id (blank: mine) <input name="SalesManId" />
    <button onclick="return pm('ExcelExportUserList', this.parentNode)">Export</button> <output></output></fieldset>
<fieldset><legend>Give clients to a salesperson to try</legend>
    Salesperson id <input name="SalesManId" type="number" /> Client ids (1,2) <input name="CustomerList" /> Try (1) or end (0) <input name="status" type="number" value="1" />
    <button onclick="return pm('SAVETRY', this.parentNode)">Save</button> <output></output></fieldset>
</asp:Content>
