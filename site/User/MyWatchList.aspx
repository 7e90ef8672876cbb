<%@ Page Language="C#" MasterPageFile="~/User/user.master" AutoEventWireup="true" Inherits="User_MyWatchList" Title="My Watch List" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<script src="trading.js"></script>
<fieldset><legend>My watch list</legend>
    From <input name="iDisplayStart" value="0" /> rows <input name="iDisplayLength" value="50" />
    <button onclick="return pm('MyWatchList.aspx', 'GetMyWatchList', this.parentNode, true)">Show</button> <output></output></fieldset>
<fieldset><legend>Expected discount</legend>
    Packet <input name="PacketNo" /> Discount <input name="ExpecDisc" />
    <button onclick="return pm('MyWatchList.aspx', 'UpdateExpectedDiscount', this.parentNode)">Save</button> <output></output></fieldset>
<fieldset><legend>Remove (packets quoted: 'P1','P2')</legend>
    <input name="PacketNo" /> <button onclick="return pm('MyWatchList.aspx', 'RemoveFromWatchList', this.parentNode)">Remove</button> <output></output></fieldset>
</asp:Content>
