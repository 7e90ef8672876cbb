<%@ Page Language="C#" MasterPageFile="~/Admin/adminmaster.master" AutoEventWireup="true" Inherits="Admin_KycInfo" Title="KYC" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>KYC</h2>
    <input id="SEQ_NO" placeholder="KYC no (blank: all)" />
    <button type="button" onclick="pm('../jquerypagemethod.aspx/GetKYCINFOGrid', val('SEQ_NO'))">KYC</button>
    <pre id="out"></pre>
</asp:Content>
