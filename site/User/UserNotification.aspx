<%@ Page Language="C#" MasterPageFile="~/User/user.master" AutoEventWireup="true" Inherits="User_Notification" Title="Notifications" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<script src="sales.js"></script>
<fieldset><legend>Announcement in the app</legend>
    New (1) or change (0) <input name="INSERT" value="1" /> Id <input name="SEQ_NO" value="0" /> Text <input name="txtNotification" />
    From (dd-mm-yyyy) <input name="txtFromDate" /> to <input name="txtToDate" /> Image <input name="IMAGE_PATH" /> Is an image (1/0) <input name="ISIMAGE" value="0" />
    Slider (1/0) <input name="ISSLIDER" value="0" /> Default slider (1/0) <input name="IS_DEFAULT_SLIDER" value="0" /> Slider id <input name="SliderSeq" />
    <button onclick="return pm('SaveNotification', this.parentNode, true)">Save</button> <output></output></fieldset>
<fieldset><legend>Announcements</legend>
    Id (blank: all) <input name="id" /> Which (ALL, ACTIVE) <input name="TYPES" value="ALL" />
    <button onclick="return pm('GetNotification', this.parentNode)">Show</button> <output></output></fieldset>
<fieldset><legend>Delete an announcement</legend>
    Id <input name="id" /> <button onclick="return pm('DeleteNotification', this.parentNode)">Delete</button> <output></output></fieldset>
<fieldset><legend>Push a message to every app</legend>
    Title <input name="Title" /> Message <input name="msg" />
    <button onclick="return pm('SendNotificationMail', this.parentNode)">Send</button> <output></output></fieldset>
</asp:Content>
