<%@ Page Language="C#" MasterPageFile="~/User/user.master" AutoEventWireup="true" Inherits="User_MyBid" Title="My Bids" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<script src="trading.js"></script>
<fieldset><legend>My bids</legend>
    From (dd-mm-yyyy) <input name="FromDate" /> to <input name="ToDate" /> <input type="hidden" name="iDisplayStart" value="0" /> <input type="hidden" name="iDisplayLength" value="100" />
    <button onclick="return pm('User_MyBid.aspx', 'Get_BID_Data', this.parentNode, true)">Show</button> <output></output></fieldset>
<fieldset><legend>Bids on a stone</legend>
    Packet <input name="packet_no" /> <button onclick="return pm('User_MyBid.aspx', 'GET_BID_HISTORY', this.parentNode)">History</button>
    <button onclick="return pm('User_MyBid.aspx', 'BID_DELETE', this.parentNode)">Withdraw my bid</button> <output></output></fieldset>
</asp:Content>
