<%@ Page Language="C#" MasterPageFile="~/Admin/adminmaster.master" AutoEventWireup="true" Inherits="Admin_UseLogReport" Title="User activity log" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>User activity log</h2>
    <input id="userId" placeholder="User id (blank: all)" /> <input id="sessionid" placeholder="Log no. (activity)" />
    <button type="button" onclick="pm('../jquerypagemethod.aspx/FillUserLogddl', { whereCondition: '' })">Users</button>
    <button type="button" onclick="pm('../jquerypagemethod.aspx/GetUserLogGrid', { WhereCondi: where(), iDisplayStart: 0, iDisplayLength: 50, sEcho: 1 }, true)">Log</button>
    <button type="button" onclick="pm('../jquerypagemethod.aspx/UserActivity', val('sessionid'))">Activity</button>
    <button type="button" onclick="pm('../jquerypagemethod.aspx/LogExcelExport', { whereCond: where() })">Excel</button> <a href="../Stock/UserLog.xlsx">UserLog.xlsx</a>
    <pre id="out"></pre>
    <script type="text/javascript">
        function where() { return userId.value ? " AND A.USER_ID = " + parseInt(userId.value) : ""; }
    </script>
</asp:Content>
