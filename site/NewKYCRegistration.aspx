<%@ Page Language="C#" MasterPageFile="~/site.Master" AutoEventWireup="true" Inherits="NewKYCRegistration" %>
<%@ Register Src="~/UserControl/KycForm.ascx" TagPrefix="uc" TagName="KycForm" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <div id="kyc">
        <uc:KycForm runat="server" />
        <p>Proofs: registration <input type="file" id="txtBrowseCertificate" runat="server" data-name="REG_PROOF" />
            PAN <input type="file" id="txtBrowsePAN" runat="server" data-name="PAN_CARD_PROOF" />
            registration certificate <input type="file" id="txtBrowseRegCertificate" runat="server" data-name="REG_CERTI_PROOF" />
            address <input type="file" id="txtBrowseProof" runat="server" data-name="ADDRESS_PROOF" />
            identity <input type="file" id="txtBrowseIdentity" runat="server" data-name="ID_PROOF" /></p>
        <p>Owners' ID cards: <input type="file" id="txtPartnerIdCard1" runat="server" data-name="ID_CARD_1" />
            <input type="file" id="txtPartnerIdCard2" runat="server" data-name="ID_CARD_2" />
            <input type="file" id="txtPartnerIdCard3" runat="server" data-name="ID_CARD_3" />
            <input type="file" id="txtPartnerIdCard4" runat="server" data-name="ID_CARD_4" /></p>
    </div>
    <button type="button" onclick="pm('NewKYCRegistration.aspx/KYCRegistration', {}, function (r) { kycResult.innerText = r; }, fields('kyc'))">Save</button>
    <button type="button" onclick="toWord()">Word</button>
    <p id="upload">Signed KYC form: <input type="file" id="KycFile" runat="server" data-name="FilePath" />
        <button type="button" onclick="var f = fields('upload'); f.EmailID = fields('kyc').EMAIL_ID; pm('NewKYCRegistration.aspx/UploadKycForm', f, function (r) { kycResult.innerText = r; })">Upload</button></p>
    <div id="kycResult"></div>
    <script type="text/javascript">
        // The filled form as a Word document.
        function toWord() {
            var x = new XMLHttpRequest();
            x.open("POST", "NewKYCRegistration.aspx/HTMLTODOC");
            x.setRequestHeader("Content-Type", "application/json; charset=utf-8");
            x.responseType = "blob";
            x.onload = function () { var a = document.createElement("a"); a.href = URL.createObjectURL(x.response); a.download = "KYC.doc"; a.click(); };
            x.send(JSON.stringify({ HTML: kyc.innerHTML }));
        }
    </script>
</asp:Content>
