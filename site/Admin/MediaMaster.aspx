<%@ Page Language="C#" MasterPageFile="~/Admin/adminmaster.master" AutoEventWireup="true" Inherits="Admin_MediaMaster" Title="Media" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Media</h2>
    <p id="media"></p>
    <button type="button" onclick="pm('../jquerypagemethod.aspx/SaveMediaMaster', val(mediaFields))">Save (SRNO 0: new)</button>
    <button type="button" onclick="pm('../jquerypagemethod.aspx/fillMediaType', {}, true)">Media types</button>
    <button type="button" onclick="pm('../jquerypagemethod.aspx/GetSortOrderMediaMaster', { MediaType: mediaType.value }, true)">Next sort order</button>
    <button type="button" onclick="pm('../jquerypagemethod.aspx/GetMediaMasterGrid', { whereCondition: '' })">Media</button>
    <button type="button" onclick="pm('../jquerypagemethod.aspx/GetEditMediaMasterGrid', { Srno: SRNO.value })">Edit</button>
    <button type="button" onclick="pm('../jquerypagemethod.aspx/DeleteImageMediaMaster', { Srno: SRNO.value, Image: oldImage.value }, true)">Delete image</button>
    <button type="button" onclick="pm('../jquerypagemethod.aspx/DeleteMediaMasterGrid', { Srno: SRNO.value })">Delete</button>
    <script type="text/javascript">
        var mediaFields = "SRNO,mediaType,txtTitle,txtSubTitle,txtEditor,txtFromDate,txtToDate,txtSortOrder,chkStatus,newImage,oldImage";
        fields("media", mediaFields);
    </script>
    <pre id="out"></pre>
</asp:Content>
