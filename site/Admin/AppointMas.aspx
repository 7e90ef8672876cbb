<%@ Page Language="C#" MasterPageFile="~/Admin/adminmaster.master" AutoEventWireup="true" Inherits="Admin_AppointMas" Title="Appointments" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Appointments</h2>
    <p id="app"></p>
    <button type="button" onclick="pm('AppointMas.aspx/GetAppointMaster', { UserSeq: 0 })">Appointments</button>
    <button type="button" onclick="pm('AppointMas.aspx/ManageAppointMaster', { APPOINT_SET_MAS: JSON.stringify([val(appFields)]) })">Confirm</button>
    <button type="button" onclick="pm('AppointMas.aspx/DeleteAppointMaster', { SeqNo: SEQ_NO.value })">Delete</button>
    <script type="text/javascript">
        var appFields = "SEQ_NO,APPROVED_TYPE,APPROVED_BY,COMMENTS,CONF_DATE,CONF_TIME";
        fields("app", appFields);
    </script>
    <pre id="out"></pre>
</asp:Content>
