<%@ Page Language="C#" MasterPageFile="~/Admin/adminmaster.master" AutoEventWireup="true" Inherits="Admin_TermsMaster" Title="Terms" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Terms</h2>
    <input id="Srno" placeholder="No(s) to delete" />
    <button type="button" onclick="pm('../jquerypagemethod.aspx/GetTermsMasterGrid', { whereCondition: '' })">Terms</button>
    <button type="button" onclick="pm('../jquerypagemethod.aspx/DeleteTermsMasterGrid', val('Srno'))">Delete</button>
    <pre id="out"></pre>
</asp:Content>
