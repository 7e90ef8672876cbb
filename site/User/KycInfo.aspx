<%@ Page Language="C#" MasterPageFile="~/User/user.master" AutoEventWireup="true" Inherits="User_KycInfo" Title="Profile and KYC" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<script src="trading.js"></script>
<fieldset><legend>My profile</legend>
    <button onclick="return pm('../jquerypagemethod.aspx', 'UserProfile', this.parentNode)">Show</button>
    <button onclick="return pm('../jquerypagemethod.aspx', 'GetContactNumber', this.parentNode)">Contact number</button>
    <button onclick="return pm('../jquerypagemethod.aspx', 'EditProfileBackOfficeEmailSend', this.parentNode)">Ask the back office to change it</button>
    <output></output></fieldset>
<fieldset><legend>New e-mail</legend>
    <input name="EmailId" /> <button onclick="return pm('../jquerypagemethod.aspx', 'CheckExistEmailIdForEdit', this.parentNode)">Used by another?</button> <output></output></fieldset>
<fieldset><legend>Change password</legend>
    Old <input type="password" name="OLD_PASSWORD" /> New <input type="password" name="NEW_PASSWORD" />
    <button onclick="return pm('../jquerypagemethod.aspx', 'ChangePassword', this.parentNode)">Change</button> <output></output></fieldset>
<fieldset><legend>Other website</legend>
    <select name="Accesswebsite"><option value="1">Go with my log-in</option><option value="0">No</option></select>
    <button onclick="return pm('../jquerypagemethod.aspx', 'UpdateNewWebsitelogin', this.parentNode)">Go</button> <output></output></fieldset>
<fieldset><legend>KYC</legend>
    No (empty: all) <input name="SEQ_NO" /> <button onclick="return pm('../jquerypagemethod.aspx', 'GetKYCINFOGrid', this.parentNode)">Show</button> <output></output></fieldset>
</asp:Content>
