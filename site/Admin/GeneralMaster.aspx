<%@ Page Language="C#" MasterPageFile="~/Admin/adminmaster.master" AutoEventWireup="true" Inherits="Admin_GeneralMaster" Title="General master" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>General master</h2>
    <input id="ddlType" placeholder="Type" /> <input id="Srno" placeholder="No(s) to delete" />
    <button type="button" onclick="pm('../jquerypagemethod.aspx/GetGeneralMasterGrid', { whereCondition: '' })">Rows</button>
    <button type="button" onclick="pm('../jquerypagemethod.aspx/FillGeneralMasterddl', { whereCondition: '' })">Types</button>
    <button type="button" onclick="pm('../jquerypagemethod.aspx/GetSortOrderGeneralMaster', val('ddlType'), true)">Next order no</button>
    <button type="button" onclick="pm('../jquerypagemethod.aspx/DeleteGeneralMasterGrid', val('Srno'))">Delete</button>
    <pre id="out"></pre>
</asp:Content>
