<%@ Page Language="C#" MasterPageFile="~/Admin/adminmaster.master" AutoEventWireup="true" Inherits="Admin_NewColumnSettings" Title="Columns" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Columns</h2>
    <input id="GROUP_ID" placeholder="User group no" /> <input id="INSERT_VALUES" placeholder="SELECT 'CTS','Carat',1,'FORM_NAME',1,0,USER_ID,g,20,1,0 UNION ALL ..." size="60" />
    <input id="ORDER" placeholder="Sort (SELECT ...)" /> <input id="UPDATE_VALUES" placeholder="COLUMN:Caption,..." />
    <button type="button" onclick="pm('../jquerypagemethod.aspx/GetNewColumnSetting', val('GROUP_ID'), true)">Columns</button>
    <button type="button" onclick="var d = val('INSERT_VALUES,GROUP_ID,ORDER'); d.GROUP_ID = +d.GROUP_ID; pm('../jquerypagemethod.aspx/InsertColumnSetting', d)">Save columns</button>
    <button type="button" onclick="pm('../jquerypagemethod.aspx/UpdateColumnSetting', val('UPDATE_VALUES'))">Save captions</button>
    <pre id="out"></pre>
</asp:Content>
