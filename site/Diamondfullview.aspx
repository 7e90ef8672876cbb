<%@ Page Language="C#" AutoEventWireup="true" Inherits="Diamondfullview" %>
<%@ Register TagPrefix="h" Namespace="System.Web.UI.HtmlControls" Assembly="MainWebsite" %>
<!DOCTYPE html>
<html><head><title>Diamond</title></head><body><form id="form1" runat="server">
<h:HtmlIframe id="videoimage" runat="server" />
<div id="lblReportNo" runat="server"></div>
<h:HtmlIframe id="CertiImage" runat="server" />
<input type="hidden" id="hdnTypeExtension" runat="server" />
<table id="infoTable" runat="server"><tr><th id="thRatio" runat="server"></th><th id="thDna" runat="server"></th></tr>
<tr><td id="lblLab" runat="server"></td><td id="lblShape" runat="server"></td><td id="lblCarat" runat="server"></td><td id="lblClarity" runat="server"></td><td id="lblColor" runat="server"></td><td id="lblCut" runat="server"></td><td id="lblPolish" runat="server"></td><td id="lblSymm" runat="server"></td><td id="lblFls" runat="server"></td><td id="lblDepthPer" runat="server"></td><td id="lblTablePer" runat="server"></td><td id="TblLWD" runat="server"></td><td id="TdlRatio" runat="server"></td><td id="lblDNA" runat="server"></td></tr></table>
</form></body></html>
