<%@ Page Language="C#" MasterPageFile="~/User/user.master" AutoEventWireup="true" Inherits="searchresult" Title="Search Result" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<script src="trading.js"></script>
<fieldset><legend>Hold stones</legend>
    Packets <input name="Selection" /> Minutes <input name="Hold" value="30" /> Type <input name="HoldType" value="H" />
    Narration <input name="Narration" /> Party <input name="PartyName" /> <input name="PartySeq" value="0" />
    <input type="hidden" name="SelectType" value="H" />
    <button onclick="return pm('searchresult.aspx', 'SaveHoldStone', this.parentNode)">Hold</button> <output></output></fieldset>
<fieldset><legend>Buy (confirm) stones</legend>
    Packets <input name="PacketNoList" /> Company <input name="CompanyName" /> <input type="hidden" name="Company_Id" value="0" />
    Broker <input name="Broker_name" /> <input type="hidden" name="Broker_Seq" value="0" /> Courier <input name="CourierName" />
    Source <input name="SourceOfSale" value="WEBSITE" /> Ship date <input name="ShipDate" /> Country <input name="Country" /> City <input name="City" />
    Ship direct <input type="checkbox" name="ShipToDirect" /> Less <input type="checkbox" name="Less" /> <input name="Less_Per1" value="0" /> <input name="Less_Per2" value="0" />
    Terms <input name="Terms" value="COD" /> Bank rate <input name="BankRate" value="0" /> Comments <input name="Comments" />
    <input type="hidden" name="Booked_From" value="WEBSITE" /> <input type="hidden" name="BillType" /> <input type="hidden" name="CMNumber" />
    <input type="hidden" name="AssistedSalesman" /> <input type="hidden" name="CustomerName" /> <input type="hidden" name="CustomerId" value="0" />
    <input type="hidden" name="Salesman_name" /> <input type="hidden" name="Salesman_id" value="0" />
    <button onclick="return pm('searchresult.aspx', 'saveBuy_New', this.parentNode)">Buy</button> <output></output></fieldset>
<fieldset><legend>Quote (offer) on stones</legend>
    Packets <input name="PacketNoList" /> Discounts asked (in order) <input name="QuoteColumn" /> Instruction by <input name="InstructionBy" />
    Comments <input name="Comments" /> <input type="hidden" name="Device" value="WEBSITE" />
    <button onclick="return pm('searchresult.aspx', 'QuoteSave', this.parentNode)">Quote</button> <output></output></fieldset>
<fieldset><legend>Cart</legend>
    Packets <input name="Packet_No" /> <select name="Opration"><option>Add</option><option>Remove</option></select>
    <button onclick="return pm('searchresult.aspx', 'Addtocart', this.parentNode)">Save</button>
    <button onclick="return pm('searchresult.aspx', 'CartCount', this.parentNode)">Count</button> <output></output></fieldset>
<fieldset><legend>Watch list</legend>
    Packets <input name="PacketNos" /> <button onclick="return pm('searchresult.aspx', 'Get_Stones_Before_Add_WatchList', this.parentNode)">Show</button>
    Stones and expected discounts <input class="json" name="Add_To_Watch" size="60" value='[{"PACKET_NO":"","DISC_PER":"","EXP_DISC":""}]' />
    <button onclick="return pm('searchresult.aspx', 'AddToWatch', this.parentNode)">Add</button> <output></output></fieldset>
<fieldset><legend>Memo (consignment) request</legend>
    Packets <input name="PACKETNOS" /> Party <input name="PARTY_NAME" /> <input name="PARTY_SEQ" value="0" />
    <button onclick="return pm('searchresult.aspx', 'GETCOMPANYNAMELIST_FOR_MEMO', this.parentNode)">Find party</button> (name in Parameter: <input name="Parameter" />)
    Broker <input name="BROKER_NAME" /> <input type="hidden" name="BROKER_SEQ" value="0" /> Terms <input name="TERMS" /> Due date (yyyy-mm-dd) <input name="DUEDATE" />
    Less <input name="LESS1" value="0" /> <input name="LESS2" value="0" /> Hold % <input name="HOLD_PER" value="0" /> Stage (SM request, EM, CM...) <input name="Stage" value="EM" />
    Ship to <input name="ShipCountry" /> <input name="ShipCity" /> <input name="ShipMode" /> <input type="hidden" name="AssistedSalesman" />
    <input type="hidden" name="CustomerName" /> <input type="hidden" name="CustomerId" value="0" /> <input type="hidden" name="Salesman_name" /> <input type="hidden" name="Salesman_id" value="0" />
    <button onclick="return pm('searchresult.aspx', 'saveMemo', this.parentNode)">Memo</button> <output></output></fieldset>
<fieldset><legend>Remove from a list (H hold, Q quote, CART, WATCH, W office view, SM memo...)</legend>
    Packets <input name="Selection" /> List <input name="SelectionType" value="H" />
    <button onclick="return pm('searchresult.aspx', 'DeleteSelected', this.parentNode)">Remove</button> <output></output></fieldset>
</asp:Content>
