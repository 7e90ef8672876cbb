<%@ Page Language="C#" MasterPageFile="~/User/user.master" AutoEventWireup="true" Inherits="User_MyAuction" Title="My Auctions" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<script src="trading.js"></script>
<fieldset><legend>My auction offers</legend>
    From (dd-mm-yyyy) <input name="FromDate" /> to <input name="ToDate" /> <input type="hidden" name="iDisplayStart" value="0" /> <input type="hidden" name="iDisplayLength" value="100" />
    <button onclick="return pm('mypage.aspx', 'Get_AUCTION_Data', this.parentNode, true)">Show</button> <output></output></fieldset>
<fieldset><legend>Offers on a stone</legend>
    Packet <input name="packet_no" /> <input type="hidden" name="UserId" />
    <button onclick="return pm('mypage.aspx', 'GET_AUCTION_HISTORY', this.parentNode)">History</button> <output></output></fieldset>
<fieldset><legend>Withdraw my offer</legend>
    Packet <input name="packet_no" /> <button onclick="return pm('mypage.aspx', 'Auction_DELETE', this.parentNode)">Withdraw</button> <output></output></fieldset>
</asp:Content>
