<%@ Page Language="C#" MasterPageFile="~/Admin/adminmaster.master" AutoEventWireup="true" Inherits="PointerMaster" Title="Pointers" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Pointers</h2>
    <input id="Srno" placeholder="Srno (0: new)" value="0" /> <input id="txtPointer" placeholder="Pointer" />
    <input id="txtFromWeight" placeholder="From weight" /> <input id="txtToWeight" placeholder="To weight" /> <input id="txtOrderNO" placeholder="Order no" />
    <button type="button" onclick="pm('PointerMaster.aspx/SavePointerMaster', val('Srno,txtPointer,txtFromWeight,txtToWeight,txtOrderNO'), true)">Save</button>
    <button type="button" onclick="pm('../jquerypagemethod.aspx/GetPointerMasterGrid', { whereCondition: '' })">Pointers</button>
    <button type="button" onclick="pm('../jquerypagemethod.aspx/DeletePointerMasterGrid', val('Srno'))">Delete</button>
    <pre id="out"></pre>
</asp:Content>
