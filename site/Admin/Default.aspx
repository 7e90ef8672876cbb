<%@ Page Language="C#" MasterPageFile="~/Admin/adminmaster.master" AutoEventWireup="true" Inherits="Admin_Default" Title="Company" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Company</h2>
    <button type="button" onclick="pm('Default.aspx/getCompanyData', {})">Show</button><br />
    <input id="COMP_CODE" placeholder="Company code (blank: new)" /> <input id="txtCompName1" placeholder="Name" />
    <input id="txtCompShortName" placeholder="Short name" /> <input id="txtTagLine" placeholder="Tag line" />
    <input id="dateOfEstablish" placeholder="Established dd-MM-yyyy" /> <input id="txtOwner1" placeholder="Owner" />
    <input id="txtContactPerson1" placeholder="Contact person" /> <input id="txtAddress1" placeholder="Address 1" />
    <input id="txtAddress2" placeholder="Address 2" /> <input id="txtAddress3" placeholder="Address 3" />
    <input id="txtCity" placeholder="City" /> <input id="txtState" placeholder="State" /> <input id="Country" placeholder="Country" />
    <input id="txtPinCode" placeholder="Pin code" /> <input id="txtISDPhoneNo1" placeholder="ISD" /> <input id="txtSTDPhoneNo1" placeholder="STD" />
    <input id="txtPhoneNo1" placeholder="Phone 1" /> <input id="txtISDPhoneNo2" placeholder="ISD" /> <input id="txtSTDPhoneNo2" placeholder="STD" />
    <input id="txtPhoneNo2" placeholder="Phone 2" /> <input id="txtISDFaxNo" placeholder="ISD" /> <input id="txtSTDFaxNo" placeholder="STD" />
    <input id="txtFaxNo" placeholder="Fax" /> <input id="txtISDMobileNo" placeholder="ISD" /> <input id="txtMobileNo" placeholder="Mobile" />
    <input id="txtEmailId" placeholder="E-mail" /> <input id="txtWebsite1" placeholder="Website" /> <input id="txtRapnetid" placeholder="Rapnet id" />
    <input id="txtIdexId" placeholder="Idex id" /> <input id="txtDiamondWorldId" placeholder="Diamond World id" />
    <button type="button" onclick="pm('Default.aspx/saveCompanyData', val('COMP_CODE,txtCompName1,txtCompShortName,txtTagLine,dateOfEstablish,txtOwner1,txtContactPerson1,txtAddress1,txtAddress2,txtAddress3,txtCity,txtState,Country,txtPinCode,txtISDPhoneNo1,txtSTDPhoneNo1,txtPhoneNo1,txtISDPhoneNo2,txtSTDPhoneNo2,txtPhoneNo2,txtISDFaxNo,txtSTDFaxNo,txtFaxNo,txtISDMobileNo,txtMobileNo,txtEmailId,txtWebsite1,txtRapnetid,txtIdexId,txtDiamondWorldId'), true)">Save</button>
    <pre id="out"></pre>
</asp:Content>
