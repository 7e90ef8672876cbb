<%@ Page Language="C#" MasterPageFile="~/User/user.master" AutoEventWireup="true" Inherits="User_CustomerApi" Title="Customer API" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<script src="sales.js"></script>
<fieldset><legend>API pulls and sales by company</legend>
    From (mm/dd/yyyy) <input name="FromDate" /> to <input name="ToDate" />
    <input name="sEcho" type="hidden" value="1" /> <input name="iDisplayStart" type="hidden" value="0" /> <input name="iDisplayLength" type="hidden" value="1000" />
    <button onclick="return pm('GetReport_SoftData', this.parentNode, true)">Report</button> <output></output></fieldset>
</asp:Content>
