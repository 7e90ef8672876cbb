<%@ Page Language="C#" MasterPageFile="~/Admin/adminmaster.master" AutoEventWireup="true" Inherits="Admin_MemberMaster" Title="Members, groups and mail senders" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Members and user groups</h2>
    <input id="Srno" placeholder="No(s) to delete" />
    <button type="button" onclick="pm('../jquerypagemethod.aspx/GetMemberMasterGrid', { whereCondition: '' })">Members</button>
    <button type="button" onclick="pm('../jquerypagemethod.aspx/DeleteMemberMasterGrid', val('Srno'))">Delete member</button>
    <button type="button" onclick="pm('../jquerypagemethod.aspx/GetUserGroupMasterGrid', { whereCondition: '' })">Groups</button>
    <button type="button" onclick="pm('../jquerypagemethod.aspx/FillUserGroupMasterddl', { whereCondition: '' })">Group list</button>
    <button type="button" onclick="pm('../jquerypagemethod.aspx/DeleteUserGroupMasterGrid', val('Srno'))">Delete group</button>
    <h2>Mail senders</h2>
    <p id="mail"></p>
    <button type="button" onclick="pm('../jquerypagemethod.aspx/fillUserName', { whereCondition: '' })">Users</button>
    <button type="button" onclick="pm('../jquerypagemethod.aspx/fillLocation', { whereCondition: '' })">Locations</button>
    <button type="button" onclick="pm('MemberMaster.aspx/SaveUserEmail', val(mailFields), true)">Save sender</button>
    <button type="button" onclick="pm('../jquerypagemethod.aspx/GetUserEmailGrid', { whereCondition: '' })">Senders</button>
    <button type="button" onclick="pm('../jquerypagemethod.aspx/DeleteUserEmailGrid', { Srno: SRNO.value })">Delete sender</button>
    <h2>Alert events</h2>
    <input id="Emailid" placeholder="E-mail id" /> <input id="sendWhen" placeholder="Sends on event" /> <input id="receiveWhen" placeholder="Receives on event" />
    <button type="button" onclick="pm('../jquerypagemethod.aspx/GetEvent', {})">Events</button>
    <button type="button" onclick="pm('../jquerypagemethod.aspx/GetUserEvent', { EmailId: Emailid.value })">Its events</button>
    <button type="button" onclick="saveEvents()">Save events</button>
    <pre id="out"></pre>
    <script type="text/javascript">
        var mailFields = "TransType,SRNO,ddlUserName,ddlusercode,ddlLocation,txtdisplayname,txtSender,txtemailid,txtpassword,txtccemail,txtsmtphost,txtsmtpport,txtpophost,txtpopport,chkssl,chkactive";
        fields("mail", mailFields);
        // The rows of EMAIL_DETAIL for the sender: (EMAIL_ID, SEND_WHEN, RECEIVE_WHEN).
        function saveEvents() {
            var q = function (v) { return "'" + v.replace(/'/g, "''") + "'"; };
            pm("../jquerypagemethod.aspx/SaveEventDetail", { Emailid: Emailid.value, insert: "VALUES (" + [Emailid.value, sendWhen.value, receiveWhen.value].map(q).join(",") + ")" });
        }
    </script>
</asp:Content>
