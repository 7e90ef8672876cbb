<%@ Page Language="C#" MasterPageFile="~/User/user.master" AutoEventWireup="true" Inherits="User_comparestones" Title="Compare stones" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Compare stones</h2> <a href="searchresult.aspx">Back to the stones</a>
    <asp:Panel ID="Panel1" runat="server">
        <asp:DataList ID="dlDiamondDetail" runat="server" RepeatDirection="Horizontal" OnItemDataBound="dlDiamondDetail_ItemDataBound" OnItemCommand="dlDiamondDetail_ItemCommand">
            <ItemTemplate>
                <div id="diamondid" runat="server">
                    <asp:LinkButton ID="lnkClose" runat="server" CommandName="close" CommandArgument='<%# Eval("Packet_No") %>' Text="Remove" /><br />
                    Packet <asp:Label ID="lblPacketNo" runat="server" Text='<%# Eval("Packet_No") %>' /><br />
                    Report <asp:Label ID="LabelReport" runat="server" Text='<%# Eval("REPORT_NO") %>' /> <%# Eval("Lab") %><br />
                    <%# Eval("Shape") %> <%# Eval("CTS") %> ct <%# Eval("COLOR") %> <%# Eval("PURITY") %><br />
                    Cut <%# Eval("CUT") %> Polish <%# Eval("POLISH") %> Symm <%# Eval("SYMM") %> Fls <%# Eval("FLS") %><br />
                    Table <%# Eval("TABLE_PER") %> Depth <%# Eval("DEPTH_PER") %> <%# Eval("LENGTH_1") %> x <%# Eval("WIDTH") %> x <%# Eval("DEPTH") %><br />
                    Rap <%# Eval("RATE") %> Disc <%# Eval("DISC_PER") %> Price/ct <%# Eval("NET_RATE") %><br />
                    <asp:HyperLink ID="aimgReal" runat="server"><asp:Image ID="imgReal" runat="server" AlternateText="real" /></asp:HyperLink>
                    <asp:HyperLink ID="aimgHeart" runat="server"><asp:Image ID="imgHeart" runat="server" AlternateText="heart" /></asp:HyperLink>
                    <asp:HyperLink ID="aimgArrow" runat="server"><asp:Image ID="imgArrow" runat="server" AlternateText="arrow" /></asp:HyperLink>
                    <asp:HyperLink ID="aimgPlotting" runat="server"><asp:Image ID="imgPlotting" runat="server" AlternateText="plotting" /></asp:HyperLink>
                </div>
            </ItemTemplate>
        </asp:DataList>
    </asp:Panel>
</asp:Content>
