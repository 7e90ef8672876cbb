<%@ Page Language="C#" MasterPageFile="~/Admin/adminmaster.master" AutoEventWireup="true" Inherits="LocationMaster" Title="Locations" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Locations</h2>
    <p id="loc"></p>
    <label><input id="chkStatus" type="checkbox" checked="checked" /> Active</label> <label><input id="chkIsDefault" type="checkbox" /> Default</label>
    <button type="button" onclick="pm('LocationMaster.aspx/SaveLocationMaster', val(locFields + ',chkStatus,chkIsDefault'), true)">Save (SRNO 0: new)</button>
    <button type="button" onclick="pm('../jquerypagemethod.aspx/GetLocationMasterGrid', { whereCondition: '' })">Locations</button>
    <button type="button" onclick="pm('../jquerypagemethod.aspx/GetLocationData', {}, true)">Location data</button>
    <button type="button" onclick="pm('../jquerypagemethod.aspx/DeleteLocationMasterGrid', { Srno: SRNO.value })">Delete</button>
    <a href="../HtmlFile/Company.htm">Company.htm</a>
    <pre id="out"></pre>
    <script type="text/javascript">
        var locFields = "SRNO,txtLocation,txtContactName,txtCompName,txtAddress,txtISDPhoneNo,txtSTDPhoneNo,txtPhoneNo,txtISDPhoneNo3,txtSTDPhoneNo3,txtPhoneNo3,txtISDMobileNo1,txtMobileNo1,txtEmail1,txtLocCity,txtLocState,ddlLocCountry,txtWebsite,txtSkypeID,txtSalesPerson1,txtSalesPerson2,txtSalesPerson3,txtSalesPerson4,txtSalesPerson5,txtOnlineMarketing,txtChainaMarketing";
        fields("loc", locFields);
    </script>
</asp:Content>
