<%@ Page Language="C#" MasterPageFile="~/User/user.master" AutoEventWireup="true" Inherits="User_SalesQuoteReport" Title="Quote Report" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<script src="sales.js"></script>
<fieldset><legend>Quotes by state</legend>
    <button onclick="return pm('QuoteTradedetail', this.parentNode)">Count</button> <output></output></fieldset>
<fieldset><legend>Quote report</legend>
    Filter (" AND COMPANY_NAME LIKE '%x%'") <input name="WhereCondition" /> State (ALL, PENDING, CONFIRM, CANCEL) <input name="DataType" value="ALL" />
    Rows <input name="StartIndex" type="number" value="1" /> to <input name="End" type="number" value="50" />
    <input name="SortBy" type="hidden" /> <input name="Excel" type="hidden" />
    <button onclick="return pm('GetQuoteList', this.parentNode)">Show</button> <output></output></fieldset>
</asp:Content>
