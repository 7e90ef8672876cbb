<%@ Page Language="C#" MasterPageFile="~/User/user.master" AutoEventWireup="true" Inherits="User_TrackDiamond" Title="Track Diamond" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<script src="trading.js"></script>
<fieldset><legend>My shipments</legend>
    <button onclick="return pm('../jquerypagemethod.aspx', 'GetTrackStoneDetail', this.parentNode, true)">Show</button> <output></output></fieldset>
<fieldset><legend>Track a shipment</legend>
    Tracking no <input name="TrackDiamondNo" />
    <button onclick="return pm('../jquerypagemethod.aspx', 'StoneTrackingService', this.parentNode)">Track</button>
    <button onclick="return pm('../jquerypagemethod.aspx', 'StoneTracking', this.parentNode)">Carrier's answer</button>
    <output></output> (a page of the answer opens at the address shown)</fieldset>
<fieldset><legend>Track (this page's own method)</legend>
    Tracking no <input name="TrackDiamondNo" /> <input type="hidden" name="UserId" />
    <button onclick="return pm('TrackDiamond.aspx', 'StoneTracking', this.parentNode)">Track</button> <output></output></fieldset>
</asp:Content>
