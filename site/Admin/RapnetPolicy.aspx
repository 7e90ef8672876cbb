<%@ Page Language="C#" MasterPageFile="~/Admin/adminmaster.master" AutoEventWireup="true" Inherits="Admin_RapnetPolicy" Title="Rapnet policy" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <h2>Rapnet policy upload (columns RAP_PACKET_NO, RAP_REPORT_NO, RAP_DISC_PER, RAP_STAGE)</h2>
    <asp:CheckBox ID="InsertStock" runat="server" Text="Insert" />
    <asp:CheckBox ID="DeleteStock" runat="server" Text="Delete" />
    <asp:FileUpload ID="RapExcelFileUpload" runat="server" />
    <asp:Button ID="BtnUploadStock" runat="server" Text="Load" OnClick="BtnUploadStock_Click" />
    <asp:Button ID="BtnUploadsStock" runat="server" Text="Upload" OnClick="BtnUploadsStock_Click" />
    <asp:Button ID="BtnReset" runat="server" Text="Reset" OnClick="BtnReset_Click" />
    <span id="lblMsg" runat="server"></span>
    <div id="LoaderId" runat="server" style="display: none">Working...</div>
    <input id="PACKET_NOS" placeholder="Packet no" />
    <button type="button" onclick="pm('RapnetPolicy.aspx/DeleteStonePolicy', val('PACKET_NOS'))">Remove policy</button>
    <pre id="out"></pre>
    <script type="text/javascript">
        function TableGrid(data) { out.textContent = JSON.stringify(data); }
        function fade(id) { }
    </script>
</asp:Content>
