<%@ Page Language="C#" MasterPageFile="~/site.Master" AutoEventWireup="true" Inherits="appointment" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h1><asp:Literal runat="server" Text="<%$ Resources:multilanguage, TakeAppointment %>" /></h1>
    <p><span id="lblShowName" runat="server"></span>, booth <span id="lblBoothNo" runat="server"></span>,
        <span id="lblFrom" runat="server"></span> - <span id="lblTo" runat="server"></span></p>
    <div id="appoint">
        <select id="AppointmentFor" name="AppointmentFor"></select>
        <select id="SalesPerson"><option value="0">Select Sales Person</option></select>
        <input name="Name" placeholder="Name" />
        <input name="CompanyName" placeholder="Company" />
        <input name="MobileNo" placeholder="Mobile no." />
        <input name="EmailID" placeholder="E-mail" />
        <input name="Address" placeholder="Address" />
        <input name="Country" placeholder="Country" />
        <input name="State" placeholder="State" />
        <input name="City" placeholder="City" />
        <input name="SuitableDate" placeholder="dd-mm-yyyy" />
        <input name="SuitableTime" placeholder="Time" />
        <textarea name="Purpose" placeholder="Purpose"></textarea>
        <button type="button" onclick="appoint()">Submit</button>
        <div id="appointResult"></div>
    </div>
    <script type="text/javascript">
        pm("jquerypagemethod.aspx/GetAppointmentFor", {}, function (r) { fill(AppointmentFor, r, "PARA_VALUE", "PARA_VALUE"); });
        pm("jquerypagemethod.aspx/GetSalesmanList", {}, function (r) { fill(SalesPerson, r[0], "USER_ID", "DISPLAY_NAME"); });
        function appoint() {
            var f = fields("appoint");
            f.SalesPerson = SalesPerson.selectedOptions[0].text;
            f.SalesPersonID = SalesPerson.value;
            pm("jquerypagemethod.aspx/InsertAppointment", {}, function (r) { appointResult.innerText = r; }, f);
        }
    </script>
</asp:Content>
