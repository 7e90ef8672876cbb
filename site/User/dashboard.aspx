<%@ Page Language="C#" MasterPageFile="~/User/user.master" AutoEventWireup="true" Inherits="User_dashborad" Title="Dashboard" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Dashboard</h2>
    <div id="leftcontent" runat="server">
        <a href="SearchCriteria.aspx">Search inventory</a> <span id="lblTotalSearchInventory" runat="server"></span><br />
        <a href="searchresult.aspx?type=NEWA">New arrivals</a> <span id="lblNewArrivalCount" runat="server"></span><br />
        <a href="searchresult.aspx?type=PAIR">Matching pairs</a> <span id="lblMatchingPairCount" runat="server"></span><br />
        <a href="searchresult.aspx?type=UPCOM">Upcoming</a> <span id="lblUpcomming" runat="server"></span><br />
        <a href="User_NonCertifiedStones.aspx">Non-certified</a> <span id="lblNonCertCount" runat="server"></span><br />
        <a href="searchresult.aspx?type=CANADAMARK">Canadamark</a> <span id="lblCanadamarkCount" runat="server"></span><br />
        <a href="searchresult.aspx?type=EXCL">Exclusive</a> <span id="lblExclCount" runat="server"></span><br />
        <a href="searchresult.aspx?type=COO">COO</a> <span id="COOCOUNT" runat="server"></span><br />
        <a href="searchresult.aspx?type=DOR">DOR inventory</a> <span id="DorInverntory" runat="server"></span>
        eligible <span id="EligibleDor" runat="server"></span><br />
        Auction <span id="AUCTION" runat="server"></span>
    </div>
    <div id="leftcontent1" runat="server">
        <a href="searchresult.aspx?type=QUOT">Quotes</a> <span id="lblQuoteList" runat="server"></span><br />
        <a href="searchresult.aspx?type=OFFIC">Office view</a> <span id="lblOfficeList" runat="server"></span><br />
        <a href="searchresult.aspx?type=CART">Cart</a> <span id="lblCartCount" runat="server"></span><br />
        <a href="MyWatchList.aspx">Watch list</a> <span id="lblWatchList" runat="server"></span>
    </div>
    <div id="fmstockId" runat="server"><a href="searchresult.aspx?type=FMLIST">FM list</a> <span id="lblFmstock" runat="server"></span></div>
    <div id="LiFMSTOCK" runat="server"><a href="searchresult.aspx?type=FMSTOCK">FM stock</a> <span id="LiFMSTOCKCnt" runat="server"></span></div>
    <button type="button" onclick="pmJson('dashboard.aspx/DashbordContinue')">Refresh counts</button>
    <pre id="out"></pre>
    <script src="stockpm.js"></script>
</asp:Content>
