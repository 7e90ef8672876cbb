<%@ Page Language="C#" MasterPageFile="~/User/user.master" AutoEventWireup="true" Inherits="User_ShowStoneReport" Title="Show Stone Report" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<script src="sales.js"></script>
<fieldset><legend>Show report</legend>
    Show <input name="ShowType" /> Salesperson columns <input name="Criteria" value="60" />
    From <input name="iDisplayStart" value="0" /> rows <input name="iDisplayLength" value="50" /> <input name="sEcho" type="hidden" value="1" />
    <button onclick="return pm('Get_Show_Stone_Report', this.parentNode, true)">Show</button> <output></output></fieldset>
<fieldset><legend>Summary</legend>
    Show <input name="ShowName" /> Filter (" AND S.CTS > 1") <input name="Where" />
    <button onclick="return pm('GetShowSummaryData', this.parentNode)">Summary</button> <output></output></fieldset>
<fieldset><legend>Put stones in the basket</legend>
    <textarea name="MasterXML" cols="80">&lt;DocumentElement&gt;&lt;BasketMaster&gt;&lt;PACKET_NO&gt;&lt;/PACKET_NO&gt;&lt;SHOW_NAME&gt;&lt;/SHOW_NAME&gt;&lt;SALESMAN_IDS&gt;&lt;/SALESMAN_IDS&gt;&lt;/BasketMaster&gt;&lt;/DocumentElement&gt;</textarea>
    Action (ADD, REMOVE) <input name="Action" value="ADD" />
    <button onclick="return pm('SaveIntoBasket', this.parentNode)">Save</button> <output></output></fieldset>
<fieldset><legend>Basket</legend>
    Show <input name="ShowType" /> From <input name="iDisplayStart" value="0" /> rows <input name="iDisplayLength" value="50" /> <input name="sEcho" type="hidden" value="1" />
    <button onclick="return pm('Get_Show_Basket_Report', this.parentNode, true)">Show</button> <output></output></fieldset>
<fieldset><legend>Take out of the basket</legend>
    Packets ('P1','P2') <input name="PacketNos" />
    <button onclick="return pm('RemoveFromBasket', this.parentNode)">Remove</button> <output></output></fieldset>
<fieldset><legend>Mail me the basket as Excel</legend>
    Show <input name="ShowName" /> Packets (P1,P2) <input name="SelectedPacketNo" /> Same, quoted ('P1','P2') <input name="PacketNos" />
    <button onclick="return pm('ExportShowReportData', this.parentNode)">Mail</button> <output></output></fieldset>
</asp:Content>
