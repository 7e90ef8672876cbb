<%@ Page Language="C#" MasterPageFile="~/User/user.master" AutoEventWireup="true" Inherits="User_viewdetail" Title="Client Detail" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<script src="sales.js"></script>
<fieldset><legend>Client</legend>
    Client id <input name="ID" type="number" />
    <button onclick="return pm('GetClientDetail', this.parentNode)">Show</button> <output></output></fieldset>
<fieldset><legend>Search the client's trend</legend>
    Client id <input name="User_ID" type="number" /> Trend searches (SEQ_NOs, blank: all) <input name="TrendSeq" />
    <button onclick="return pm('SetTrendSearch', this.parentNode)">Search</button> <output></output> <a href="searchresult.aspx?type=TREND">Stones</a></fieldset>
<fieldset><legend>Update the client</legend>
    <input name="Insert" type="hidden" value="1" /> Client id <input name="UserId" /> E-mail <input name="txtEmailID" /> Password <input name="txtPassword" />
    First name <input name="txtFirstName" /> Last name <input name="txtLastName" /> Display name <input name="txtDisplayName" />
    Company <input name="txtCompanyName" /> Address <input name="txtAddress1" /> City <input name="txtCity" /> Country <input name="Country" />
    Mobile <input name="txtMobileNo" /> <input name="CompanyDesc" type="hidden" value="undefined" />
    <button onclick="return pm('UpdateUserInfo', this.parentNode, true)">Save</button> <output></output></fieldset>
</asp:Content>
