<%@ Page Language="C#" MasterPageFile="~/User/user.master" AutoEventWireup="true" Inherits="User_MyStonesInShow" Title="My Stones in Show" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<script src="sales.js"></script>
<fieldset><legend>My stones in a show</legend>
    Show <input name="ShowType" /> From <input name="iDisplayStart" value="0" /> rows <input name="iDisplayLength" value="50" /> <input name="sEcho" type="hidden" value="1" />
    <button onclick="return pm('Get_My_Stones_In_Show_Report', this.parentNode, true)">Show</button> <output></output></fieldset>
<fieldset><legend>Mail me the list</legend>
    Show <input name="ShowName" /> <button onclick="return pm('ExportMyStonesShowReportData', this.parentNode)">Mail</button> <output></output></fieldset>
<fieldset><legend>Take stones off my list</legend>
    Packets ('P1','P2') <input name="PacketNos" /> <button onclick="return pm('RemoveStones', this.parentNode)">Remove</button> <output></output></fieldset>
</asp:Content>
