<%@ Page Language="C#" MasterPageFile="~/Admin/adminmaster.master" AutoEventWireup="true" Inherits="Admin_ImportStock" Title="Import stock" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <h2>Import stock from Excel</h2>
    <asp:DropDownList ID="ddlType" runat="server"><asp:ListItem Value="0" Text="Select excel type" /><asp:ListItem Value="1" Text="VENUS" /></asp:DropDownList>
    <asp:FileUpload ID="ExcelFileUpload" runat="server" />
    <button id="btnLoadStock" runat="server" onserverclick="btnLoadStock_ServerClick">Load</button>
    <asp:DropDownList ID="CompList" runat="server" />
    <asp:Button ID="btnConfirmStock" runat="server" Text="Confirm" OnClick="btnConfirmStock_Click" />
    <asp:Button ID="btnReset" runat="server" Text="Reset" OnClick="btnReset_Click" />
    <asp:Label ID="lblMsg" runat="server" />
    <h3>Uploaded sheets</h3>
    <input id="excelId" placeholder="Sheet no" /> <input id="ExcelName" placeholder="File name" /> <input id="packetNos" placeholder="Packets (a,b)" />
    <input id="EmailId" placeholder="Mail to" /> <input id="Subject" placeholder="Subject" /> <input id="MsgBody" placeholder="Message" />
    <button type="button" onclick="pm('ImportStock.aspx/ddlCompType', {})">Companies</button>
    <button type="button" onclick="pm('ImportStock.aspx/ddlExcelType', { id: CompList.value })">Sheets of the company</button>
    <button type="button" onclick="excelData('LoadExcel')">Rows</button>
    <button type="button" onclick="excelData('ExcelExport')">Excel</button>
    <button type="button" onclick="pm('ImportStock.aspx/sendMail', { excelId: excelId.value, ForExcel: '', ExcelName: ExcelName.value, ForEmail: 1, Subject: Subject.value, MsgBody: MsgBody.value, EmailId: EmailId.value, packetNos: packetNos.value })">Mail</button>
    <pre id="out"></pre>
    <script type="text/javascript">
        var CompList = document.getElementById("<%= CompList.ClientID %>");
        function TableGrid(data) { out.textContent = JSON.stringify(data); }
        function excelData(f) { pm("ImportStock.aspx/ExcelData", { excelId: excelId.value, ForExcel: f, ExcelName: ExcelName.value, ForEmail: 0, packetNos: packetNos.value, companyID: CompList.value }); }
    </script>
</asp:Content>
