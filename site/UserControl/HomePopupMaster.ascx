<%@ Control Language="C#" AutoEventWireup="true" Inherits="UserControl_HomePopupMaster" %>
<div><a href="NewKYCRegistration.aspx"><asp:Literal runat="server" Text="<%$ Resources:multilanguage, DownloadKYCForm %>" /></a></div>
