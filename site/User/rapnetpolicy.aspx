<%@ Page Language="C#" MasterPageFile="~/User/user.master" AutoEventWireup="true" Inherits="User_rapnetpolicy" Title="Rapnet Policy" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<script src="sales.js"></script>
<fieldset><legend>A stone</legend>
    Packet <input name="PACKET_NO" /> <button onclick="return pm('GetPacketDetail', this.parentNode)">Show</button> <output></output></fieldset>
<fieldset><legend>Take a stone off the portals</legend>
    Packet <input name="PACKET_NO" /> Hours <input name="HOURS" type="number" value="24" /> From (RAPNET,...) <input name="FROMREMOVE" value="RAPNET" />
    Also off the website (1/0) <input name="REMOVEFROMWEBSITE" type="number" value="0" /> Approved by <input name="APPROVEDBY" />
    Company <input name="COMPANY" type="number" value="0" /> Comment <input name="COMMENT" />
    <button onclick="return pm('SavePolicyPacket', this.parentNode)">Remove</button> <output></output></fieldset>
<fieldset><legend>Stones off the portals</legend>
    Which (blank: now, ALL) <input name="TYPEDATA" /> <button onclick="return pm('StonePolicy', this.parentNode)">Show</button> <output></output></fieldset>
<fieldset><legend>End a removal</legend>
    Id <input name="SEQ_NO" /> <button onclick="return pm('DeleteStonePolicy', this.parentNode)">End</button> <output></output></fieldset>
</asp:Content>
