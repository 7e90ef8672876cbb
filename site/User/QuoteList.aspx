<%@ Page Language="C#" MasterPageFile="~/User/user.master" AutoEventWireup="true" Inherits="QuoteList" Title="Quote Approval" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<script src="sales.js"></script>
<fieldset><legend>Quotes waiting for approval</legend>
    <button onclick="return pm('GetQuoteList', this.parentNode)">Show</button> <output></output></fieldset>
<fieldset><legend>Quotes of a customer on a stone</legend>
    Packet <input name="PacketNo" /> Customer id <input name="USER_ID" />
    <button onclick="return pm('GetPoupAttempData', this.parentNode)">Show</button> <output></output></fieldset>
<fieldset><legend>Approve a quote (the stone is bought)</legend>
    Quote id <input name="Qid" /> Packet <input name="Stone" /> Customer id <input name="User" type="number" />
    Salespersons <input name="salesmanname" /> Comment <input name="comment" />
    <button onclick="return pm('ConfirmQuoteNEW', this.parentNode)">Approve</button> <output></output></fieldset>
<fieldset><legend>Reject a quote</legend>
    Quote id <input name="Qid" /> Packet <input name="Stone" /> Customer id <input name="User" type="number" />
    <button onclick="return pm('RejectQuote', this.parentNode)">Reject</button> <output></output></fieldset>
<fieldset><legend>Answer a quote (counter offer)</legend>
    Quote id <input name="Qid" /> Answer <input name="QResponse" />
    <button onclick="return pm('UpdateQuoteList', this.parentNode)">Send</button> <output></output></fieldset>
<fieldset><legend>Group by</legend>
    <asp:DropDownList ID="ddlgroupbyAsp" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlgroupbyAsp_SelectedIndexChanged">
        <asp:ListItem Value="" Text="None" /><asp:ListItem Value="CUSTOMER" Text="Customer" /><asp:ListItem Value="SALESMAN" Text="Salesperson" />
    </asp:DropDownList></fieldset>
</asp:Content>
