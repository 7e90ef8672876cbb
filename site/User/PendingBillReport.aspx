<%@ Page Language="C#" MasterPageFile="~/User/user.master" AutoEventWireup="true" Inherits="User_PendingBillReport" Title="Pending Bill Report" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<script src="sales.js"></script>
<fieldset><legend>Stones waiting for their bill</legend>
    From (dd-mm-yyyy) <input name="FromDate" /> to <input name="ToDate" /> By (SELLER, CUSTOMER, COUNTRY, DATE) <input name="Groupby" value="SELLER" />
    <input name="DataType" type="hidden" value="SOFTWARE" /> <input name="dataTypeCall" type="hidden" value="GotoSoftware" />
    <input name="sEcho" type="hidden" value="1" /> <input name="iDisplayStart" type="hidden" value="0" /> <input name="iDisplayLength" type="hidden" value="1000" />
    <button onclick="return pm('GetReport_SoftData', this.parentNode, true)">Report</button> <output></output></fieldset>
<fieldset><legend>Excel</legend>
    From <input name="FromDate" /> to <input name="ToDate" /> By <input name="Groupby" value="SELLER" />
    <input name="DataType" type="hidden" value="SOFTWARE" /> <input name="dataTypeCall" type="hidden" value="GotoSoftware" />
    <button onclick="return pm('ShareStock', this.parentNode, false, 'Stock')">Export</button> <output></output></fieldset>
</asp:Content>
