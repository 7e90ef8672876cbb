<%@ Page Language="C#" MasterPageFile="~/Admin/adminmaster.master" AutoEventWireup="true" Inherits="Admin_ContactMaster" Title="Inquiries" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Inquiries</h2>
    <button type="button" onclick="pm('../jquerypagemethod.aspx/GetContactMasterGrid', { whereCondition: '' })">Inquiries</button>
    <pre id="out"></pre>
</asp:Content>
