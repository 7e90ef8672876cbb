<%@ Page Language="C#" MasterPageFile="~/User/user.master" AutoEventWireup="true" Inherits="User_MySalesReport" Title="Sales Report" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<script src="sales.js"></script>
<fieldset><legend>Sales report (lists: comma separated, blank: all)</legend>
    From (dd-mm-yyyy) <input name="FromDate" /> to <input name="ToDate" /> Country <input name="Country" /> Colour <input name="color" />
    Size (0: below 1 ct, 1, 2, 3: 3 ct up) <input name="size" /> Shape <input name="shape" /> Clarity <input name="purity" />
    Seller <input name="seller" /> Source <input name="inq" />
    <button onclick="return pm('FilterGetReportData', this.parentNode)">Report</button> <output></output></fieldset>
<fieldset><legend>Grouped (COUNTRY, SHAPE, CTS, COLOR, PURITY, INQ_SOURCE, SALES_MAN_NAME)</legend>
    From <input name="FromDate" /> to <input name="ToDate" /> Country <input name="Country" /> Colour <input name="color" />
    Size <input name="size" /> Shape <input name="shape" /> Clarity <input name="purity" /> Seller <input name="seller" /> Source <input name="inq" />
    By <input name="GroupBy1" /> then <input name="GroupBy2" /> then <input name="GroupBy3" />
    <button onclick="return pm('GetData_GroupBy', this.parentNode)">Report</button> <output></output></fieldset>
<fieldset><legend>Ungrouped again</legend>
    <input name="GroupBy1" type="hidden" /><input name="GroupBy2" type="hidden" /><input name="GroupBy3" type="hidden" />
    <button onclick="return pm('GetData', this.parentNode)">Report</button> <output></output></fieldset>
<fieldset><legend>Excel of the last report</legend>
    <button onclick="return pm('ExportToExcel', this.parentNode, true, 'Download')">Export</button> <output></output></fieldset>
</asp:Content>
