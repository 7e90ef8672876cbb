<%@ Page Language="C#" MasterPageFile="~/Admin/adminmaster.master" AutoEventWireup="true" Inherits="Admin_RapPriceUpdate" Title="Rapaport prices" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Rapaport price sheet</h2>
    <asp:Button ID="btnUpdatePrice" runat="server" Text="Refresh prices" OnClick="btnUpdatePrice_Click" />
</asp:Content>
