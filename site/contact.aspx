<%@ Page Language="C#" MasterPageFile="~/site.Master" AutoEventWireup="true" Inherits="contact" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h1><asp:Literal runat="server" Text="<%$ Resources:multilanguage, ContactUs %>" /></h1>
    <p>
        <asp:Label ID="lblcompany" runat="server" /><br />
        <asp:Label ID="lbladdress1" runat="server" /><br />
        <asp:Label ID="lbladdress2" runat="server" /><br />
        <asp:Label ID="lbladdress3" runat="server" /><br />
        <asp:Label ID="lblcountry" runat="server" /><br />
        Phone<asp:Label ID="lblphone1" runat="server" /><br />
        Phone<asp:Label ID="lblphone2" runat="server" /><br />
        Fax<asp:Label ID="lblfax" runat="server" /><br />
        E-mail<asp:Label ID="lblemailid" runat="server" /><br />
        Rapnet<asp:Label ID="lblrapnet" runat="server" /><br />
        IDEX<asp:Label ID="lblidex" runat="server" />
    </p>
    <div id="inquiry">
        <select name="ITYPE"><option>Inquiry</option><option>Feedback</option></select>
        <input name="NAME_OF_PERSON" placeholder="Name" />
        <input name="NAME_OF_COMPANY" placeholder="Company" />
        <input name="ADDRESS" placeholder="Address" />
        <input name="EMAIL_ID" placeholder="E-mail" />
        <input name="CONTACT_NO" placeholder="Contact no." />
        <textarea name="PARTICULARS" placeholder="Comments"></textarea>
        <button type="button" onclick="pm('jquerypagemethod.aspx/SaveContactUs', fields('inquiry'), function (r) { inquiryResult.innerText = r; })">Submit</button>
        <div id="inquiryResult"></div>
    </div>
</asp:Content>
