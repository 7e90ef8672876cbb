<%@ Page Language="C#" AutoEventWireup="true" Inherits="DiamondViewbkp" %>
<%@ Register TagPrefix="h" Namespace="System.Web.UI.HtmlControls" Assembly="MainWebsite" %>
<!DOCTYPE html>
<html><head id="Head1" runat="server"><title>Diamond</title></head><body><form id="form1" runat="server">
<table><tr id="trPacketID" runat="server"><td><asp:Label ID="lblpacket" runat="server" /></td></tr></table>
<asp:Label ID="lblShape" runat="server" />
<asp:Label ID="lblCst" runat="server" />
<table id="tbl1" runat="server"></table>
<table id="tbl2" runat="server"></table>
<asp:Label ID="lblkey" runat="server" />
<asp:Label ID="lblkeyvalue" runat="server" />
<asp:Label ID="lblreport" runat="server" />
<asp:Label ID="lblreportvalue" runat="server" />
<table id="tbl4" runat="server"></table>
<h:HtmlIframe id="video" runat="server" />
<img id="imgReal" runat="server" alt="" />
<a id="aimgReal" runat="server"></a>
<img id="imgArrow" runat="server" alt="" />
<a id="aimgArrow" runat="server"></a>
<img id="imgHeart" runat="server" alt="" />
<a id="aimgHeart" runat="server"></a>
<img id="imgAsst" runat="server" alt="" />
<a id="aimgAsst" runat="server"></a>
<h:HtmlIframe id="imgCerti" runat="server" />
</form></body></html>
