<%@ Page Language="C#" MasterPageFile="~/Admin/adminmaster.master" AutoEventWireup="true" Inherits="UserMaster" Title="Users" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Users</h2>
    <p><input id="SearchText" placeholder="Search" /> <input id="FromDate" type="date" /> <input id="ToDate" type="date" />
        <button type="button" onclick="pm('UserMaster.aspx/getAllUserGrid', val('SearchText,FromDate,ToDate'))">Search</button>
        <button type="button" onclick="pm('UserMaster.aspx/FillddlUserMaster', {})">Lists</button>
        <button type="button" onclick="pm('../jquerypagemethod.aspx/NewCustomer', {})">New registrations</button>
        <button type="button" onclick="pm('../jquerypagemethod.aspx/ExpireCustomer', {})">Expired</button></p>
    <p><input id="userId" placeholder="User id" /> <input id="status" placeholder="Status" />
        <button type="button" onclick="pm('../jquerypagemethod.aspx/getUserData', val('userId'))">Show</button>
        <button type="button" onclick="pm('../jquerypagemethod.aspx/changeNewUserStatus', val('userId,status'))">Set status</button>
        <button type="button" onclick="pm('UserMaster.aspx/DeleteUser', { SRNO: userId.value })">Delete</button>
        <button type="button" onclick="open('PrintUserDetails.aspx?userId=' + userId.value)">Print</button>
        <a href="PrintUserLastLoginDetail.aspx?IDs=">Last log-ins</a>
        <button type="button" onclick="pm('../jquerypagemethod.aspx/UserExcelExport', {})">Excel</button> <a href="../Stock/User.xlsx">User.xlsx</a></p>
    <p id="edit"></p>
    <button type="button" onclick="var d = val(editFields); d.FmStockAllow = +d.FmStockAllow || 0; pm('UserMaster.aspx/updateUserData1', d)">Save user</button>
    <p id="ref"></p>
    <button type="button" onclick="pm('UserMaster.aspx/getUserReference', { UserId: USERID.value }, true)">References</button>
    <button type="button" onclick="pm('UserMaster.aspx/saveUserReference', val(refFields), true)">Save reference</button>
    <button type="button" onclick="pm('UserMaster.aspx/DeleteUserReference', { SRNO: SRNO.value })">Delete reference</button>
    <p id="photo"></p>
    <button type="button" onclick="pm('UserMaster.aspx/getUserPhoto', val('UserId'), true)">Photos</button>
    <button type="button" onclick="pm('UserMaster.aspx/saveUserPhoto', val(photoFields), true)">Save photo</button>
    <button type="button" onclick="pm('UserMaster.aspx/deleteUserPhoto', val('UserId,oldImage'), true)">Delete photo</button>
    <pre id="out"></pre>
    <script type="text/javascript">
        var editFields = "FIRST_NAME,LAST_NAME,USER_NAME,PASSWORD,EMAIL_ID,USER_ID,MEMBER_TYPE,STATUS,DISPLAY_NAME,PARTY_CODE,CR_LIMIT,INT_PER,BID_ALLOW,QUOT_ALLOW,BUY_ALLOW,SHOW_TO_USER,COMPANY_NAME,SPECIAL_PASSWORd,SPECIAL_PASSWORD_EXPIRY,REF_REMIND_DATE,EXPIRE_DATE,USER_TYPE,TERMS,GROUP_ID,SALESMAN_CODE,REMARKS,HOLD_DURATION,HOLD_TYPE,ACTIVATE_DATE,SEND_EMAIL,SALESMAN_CODE_OLD,FMTERMS,FmStockAllow,SQL_BROKER_SEQ,BROKER_SR_NO";
        var refFields = "SRNO,USERID,NARRATION,COMPNAME,CONTACTNAME,EMPNAME,USER_TYPE";
        var photoFields = "UserId,Narration,PhotoType,oldImage";
        fields("edit", editFields); fields("ref", refFields); fields("photo", photoFields);
    </script>
</asp:Content>
