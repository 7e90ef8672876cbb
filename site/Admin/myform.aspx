<%@ Page Language="C#" MasterPageFile="~/Admin/adminmaster.master" AutoEventWireup="true" Inherits="Admin_myform" Title="Types and categories" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Types</h2>
    <p id="type"></p>
    <button type="button" onclick="pm('myform.aspx/SaveTypeMaster', val(typeFields), true)">Save type (Srno 0: new)</button>
    <button type="button" onclick="pm('myform.aspx/GetTypeMasterGrid', { whereCondition: '' })">Types</button>
    <button type="button" onclick="pm('myform.aspx/FillTypeMasterddl', { whereCondition: '' })">Parameters</button>
    <button type="button" onclick="pm('myform.aspx/DeleteTypeMasterGrid', { Srno: Srno.value })">Delete type</button>
    <h2>Categories</h2>
    <p id="cat"></p>
    <button type="button" onclick="pm('myform.aspx/SaveCategoryMaster', catData(), true)">Save category (CatSrno 0: new)</button>
    <button type="button" onclick="pm('myform.aspx/GetCategoryMasterGrid', { whereCondition: '' })">Categories</button>
    <button type="button" onclick="pm('myform.aspx/FillCategoryMasterddl', { whereCondition: '' })">Types</button>
    <button type="button" onclick="pm('myform.aspx/FillControlType', {})">Control types</button>
    <button type="button" onclick="pm('myform.aspx/GetSortOrderCategoryMaster', val('ddlType'), true)">Next order no</button>
    <button type="button" onclick="pm('myform.aspx/GetGroupNameCategoryMaster', val('GroupName'), true)">Check group</button>
    <button type="button" onclick="pm('myform.aspx/DeleteImageCategoryMaster', { Srno: CatSrno.value, Image: oldImage.value }, true)">Delete image</button>
    <button type="button" onclick="pm('myform.aspx/DeleteCategoryMasterGrid', { Srno: CatSrno.value })">Delete category</button>
    <h2>Synonyms</h2>
    <p id="syn"></p>
    <button type="button" onclick="pm('myform.aspx/SaveCateSynonym', { Srno: 0, txtType: txtType.value, txtSynonym: txtSynonym.value, txtCategory: txtCategory.value }, true)">Save synonym</button>
    <button type="button" onclick="pm('myform.aspx/GetCateSynonymGrid', { whereCondition: '' })">Synonyms</button>
    <button type="button" onclick="pm('myform.aspx/FillCateSynonymddl', { whereCondition: '' })">Types</button>
    <button type="button" onclick="pm('myform.aspx/DeleteCateSynonymGrid', { Srno: SynSrno.value })">Delete synonym</button>
    <pre id="out"></pre>
    <script type="text/javascript">
        var typeFields = "Srno,Parameter,txtDescription,txtTypeMasterToolTip,txtOrderNo,ShowToUser,Status,FilterType";
        var catFields = "CatSrno,ddlType,CategorypagetxtCategory,CategorypagetxtDescription,txtToolTip,CategorypagetxtOrderNo,GroupName,CatStatus,oldImage";
        fields("type", typeFields); fields("cat", catFields); fields("syn", "SynSrno,txtType,txtCategory,txtSynonym");
        function catData() { var o = val(catFields); o.Srno = o.CatSrno; o.Status = o.CatStatus; return o; }
    </script>
</asp:Content>
