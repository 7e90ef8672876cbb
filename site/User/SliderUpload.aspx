<%@ Page Language="C#" MasterPageFile="~/User/user.master" AutoEventWireup="true" Inherits="User_SliderUpload" Title="Slider Images" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<script src="sales.js"></script>
<fieldset><legend>Slider image (images in Media/Slider)</legend>
    New (1) or change (0) <input name="INSERT" value="1" /> Id <input name="SEQ_NO" value="0" /> Text <input name="DESCRIPTION" />
    From (dd-mm-yyyy) <input name="txtFromDate" /> to <input name="txtToDate" /> Image <input name="IMAGE_PATH" />
    Search criteria <input name="SEARCH_CRITERIA" /> On dashboard (1/0) <input name="DASHBOARD" value="1" /> Priority <input name="PRIORITY" value="1" /> Exclusive (1/0) <input name="EXCLUSIVE" value="0" />
    <button onclick="return pm('SaveNotification', this.parentNode, true)">Save</button> <output></output></fieldset>
<fieldset><legend>Slider images</legend>
    Id (blank: all) <input name="id" /> Which (ALL, ACTIVE) <input name="TYPES" value="ALL" />
    <button onclick="return pm('GetNotification', this.parentNode)">Show</button> <output></output></fieldset>
<fieldset><legend>Take off the slider</legend>
    Id <input name="id" /> <button onclick="return pm('DeleteNotification', this.parentNode)">Remove</button> <output></output></fieldset>
<fieldset><legend>Delete the image file</legend>
    Id <input name="Srno" /> Image <input name="Image" />
    <button onclick="return pm('DeleteImageMediaMaster', this.parentNode, true)">Delete</button> <output></output></fieldset>
</asp:Content>
