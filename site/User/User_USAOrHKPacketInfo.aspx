<%@ Page Language="C#" MasterPageFile="~/User/user.master" AutoEventWireup="true" Inherits="User_USAOrHKPacketInfo" Title="USA/HK Packets" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<script src="sales.js"></script>
<fieldset><legend>Packets at the Hong Kong and USA partners</legend>
    Packets (P1,P2) <input name="PacketNos" /> Where (HK, USA, ALL) <input name="Location" value="ALL" /> What (STOCK, SALE, HOLD) <input name="Type" value="STOCK" />
    With the partners' own transfers (1/0) <input name="chkOnTranRecord" value="1" /> Sold from <input name="FromDate" /> to <input name="ToDate" />
    Held days <input name="Days" value="0" /> Only lab XALL (1/0) <input name="Xlab" value="0" />
    <button onclick="return pm('GetUserSalesData', this.parentNode)">Show</button>
    <button onclick="return pm('ShareStock', this.parentNode, false, 'Stock')">Excel</button> <output></output></fieldset>
</asp:Content>
