<%@ Page Language="C#" MasterPageFile="~/User/user.master" AutoEventWireup="true" Inherits="User_StageStone" Title="Stage Stones" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<script src="sales.js"></script>
<fieldset><legend>Stones of a stage on no memo</legend>
    Stage <input name="Stage" value="S" /> <button onclick="return pm('GetData', this.parentNode)">Show</button> <output></output></fieldset>
<fieldset><legend>Excel</legend>
    Stage <input name="Stage" value="S" /> <button onclick="return pm('ExcelExport', this.parentNode, false, 'UploadStock/SummaryStock')">Export</button> <output></output></fieldset>
</asp:Content>
