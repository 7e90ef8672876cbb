<%@ Page Language="C#" MasterPageFile="~/User/user.master" AutoEventWireup="true" Inherits="User_InvoicePrint" Title="Invoice Print" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<script src="trading.js"></script>
<fieldset><legend>Invoices to print</legend>
    <button onclick="return pm('Invoice_Print.aspx', 'GridData', this.parentNode)">Show</button> <output></output></fieldset>
<fieldset><legend>Print an invoice</legend>
    No <input name="SeqNo" /> <button onclick="return pm('Invoice_Print.aspx', 'PrintRecord', this.parentNode)">Print</button> <output></output></fieldset>
<fieldset><legend>Mark as printed</legend>
    No <input name="id" /> <button onclick="return pm('Invoice_Print.aspx', 'UpdateRecord', this.parentNode)">Done</button> <output></output></fieldset>
</asp:Content>
