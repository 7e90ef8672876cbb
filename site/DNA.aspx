<%@ Page Language="C#" AutoEventWireup="true" Inherits="DNAPage" %>
<!DOCTYPE html>
<html><head><title>Diamond</title></head><body><form id="form1" runat="server">
<a id="aimgArrow" runat="server"></a>
<a id="aimgAsst" runat="server"></a>
<a id="aimgHeart" runat="server"></a>
<a id="aimgReal" runat="server"></a>
<img id="imgArrow" runat="server" alt="" />
<img id="imgAsst" runat="server" alt="" />
<img id="imgHeart" runat="server" alt="" />
<img id="imgReal" runat="server" alt="" />
<iframe id="imgCerti" runat="server"></iframe>
<asp:Label ID="lblCst" runat="server" />
<asp:Label ID="lblkey" runat="server" />
<asp:Label ID="lblkeyvalue" runat="server" />
<asp:Label ID="lblreport" runat="server" />
<asp:Label ID="lblreportvalue" runat="server" />
<asp:Label ID="lblShape" runat="server" />
<table id="tbl1" runat="server"></table>
<table id="tbl2" runat="server"></table>
<iframe id="video" runat="server"></iframe>
</form></body></html>
