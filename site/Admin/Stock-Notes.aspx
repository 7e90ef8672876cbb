<%@ Page Language="C#" MasterPageFile="~/Admin/adminmaster.master" AutoEventWireup="true" Inherits="Admin_Stock_Notes" Title="Terms notes" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Terms notes</h2>
    <input id="ddlPosition" placeholder="Position T/B" /> <input id="ddlPageName" placeholder="Page (SEARCH_RESULT...)" /> <input id="Srno" placeholder="No(s) to delete" />
    <button type="button" onclick="pm('../jquerypagemethod.aspx/GetTermNotesGrid', { whereCondition: '' })">Notes</button>
    <button type="button" onclick="pm('../jquerypagemethod.aspx/GetSortOrderTermNotes', val('ddlPosition,ddlPageName'), true)">Next sort order</button>
    <button type="button" onclick="pm('../jquerypagemethod.aspx/DeleteTermNotesGrid', val('Srno'))">Delete</button>
    <pre id="out"></pre>
</asp:Content>
