<%@ Page Language="C#" MasterPageFile="~/User/user.master" AutoEventWireup="true" Inherits="User_PerfomaReport" Title="Proforma Report" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<script src="sales.js"></script>
<fieldset><legend>Outstanding proforma stones</legend>
    From (dd-mm-yyyy) <input name="FromDate" /> to <input name="ToDate" /> View (SOFTWARE, HKSHIPMENT, NYSHIPMENT, CONSIGNMENT) <input name="DataType" value="SOFTWARE" />
    By (SELLER, CUSTOMER, COUNTRY, DATE) <input name="Groupby" value="SELLER" /> <input name="dataTypeCall" type="hidden" value="GotoSoftware" />
    <input name="sEcho" type="hidden" value="1" /> <input name="iDisplayStart" type="hidden" value="0" /> <input name="iDisplayLength" type="hidden" value="1000" />
    <button onclick="return pm('GetReport_SoftData', this.parentNode, true)">Report</button> <output></output></fieldset>
<fieldset><legend>Excel</legend>
    From <input name="FromDate" /> to <input name="ToDate" /> View <input name="DataType" value="SOFTWARE" /> By <input name="Groupby" value="SELLER" />
    <input name="dataTypeCall" type="hidden" value="GotoSoftware" />
    <button onclick="return pm('ShareStock', this.parentNode, false, 'Stock')">Export</button> <output></output></fieldset>
<fieldset><legend>Instruction on stones</legend>
    Seller codes (one per packet) <input name="SellerCode" /> Packets <input name="PacketNo" /> Instruction (SHIP TO HK...) <input name="Instruction" />
    Comment <input name="Comment" /> Approved by salesperson (1/0) <input name="Approve" type="number" value="1" /> by moderator <input name="Moderator" type="number" value="0" />
    <button onclick="return pm('Save_Instruction', this.parentNode)">Save</button> <output></output></fieldset>
<fieldset><legend>Instructions on a stone</legend>
    Packet <input name="packet_No" /> Seller code <input name="SellerCode" />
    <button onclick="return pm('Get_Instruction', this.parentNode)">Show</button> <output></output></fieldset>
<fieldset><legend>A stone's proforma</legend>
    Packet <input name="packet_No" /> <button onclick="return pm('Get_PacketInstructionDetail', this.parentNode)">Show</button> <output></output></fieldset>
</asp:Content>
