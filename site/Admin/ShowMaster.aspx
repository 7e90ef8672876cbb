<%@ Page Language="C#" MasterPageFile="~/Admin/adminmaster.master" AutoEventWireup="true" Inherits="Admin_ShowMaster" Title="Shows" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Shows</h2>
    <input id="iDisplayStart" value="0" /> <input id="iDisplayLength" value="10" />
    <button type="button" onclick="pm('ShowMaster.aspx/Get_Show_Master_List', val('iDisplayStart,iDisplayLength'), true)">Shows</button>
    <pre id="out"></pre>
</asp:Content>
