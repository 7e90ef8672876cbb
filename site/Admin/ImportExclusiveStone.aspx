<%@ Page Language="C#" MasterPageFile="~/Admin/adminmaster.master" AutoEventWireup="true" Inherits="ImportExclusiveStone" Title="Exclusive stones" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Import exclusive stones (Excel 2003 .xls, packet numbers in Sheet1)</h2>
    <asp:FileUpload ID="fuStockFile" runat="server" />
    <asp:Button ID="btnImport" runat="server" Text="Import" OnClick="btnImport_Click" />
    <asp:Label ID="lblMsg" runat="server" />
    <button type="button" onclick="pm('ImportExclusiveStone.aspx/GetExclusiveStones', {}, true)">Exclusive stones</button>
    <pre id="out"></pre>
</asp:Content>
