<%@ Control Language="C#" AutoEventWireup="true" Inherits="UserControl_KycForm" %>
<select name="KYC_TYPE"><option>Proprietor</option><option>Partnership</option><option>Company</option></select>
<input name="COMP_NAME" placeholder="Company name" />
<input name="ADDRESS_1" placeholder="Address 1" />
<input name="ADDRESS_2" placeholder="Address 2" />
<input name="CITY" placeholder="City" />
<input name="COUNTRY" placeholder="Country" />
<input name="ZIP" placeholder="Zip" />
<input name="CONTACT_PERSON" placeholder="Contact person" />
<input name="TEL_NO" placeholder="Tel." />
<input name="FAX_NO" placeholder="Fax" />
<input name="EMAIL_ID" placeholder="E-mail" />
<input name="WEBSITE" placeholder="Website" />
<input name="C_TYPE" placeholder="Company type" />
<input name="COMP_REG_DATE" placeholder="Registered on (dd-mm-yyyy)" />
<input name="COMP_REG_NO" placeholder="Registration no." />
<input name="PAN_NO" placeholder="PAN" />
<input name="VAT_NO" placeholder="VAT" />
<input name="GST_NO" placeholder="GST" />
<input name="IEC_NO" placeholder="IEC" />
<input name="RCMC_NO" placeholder="RCMC" />
<input name="STATUS_HOUSE" placeholder="Status house" />
<input name="BANKER_NAME" placeholder="Bank" />
<input name="BANKER_ADDRESS" placeholder="Bank address" />
<input name="BANKER_AC_TYPE" placeholder="Account type" />
<input name="BANKER_AC_NO" placeholder="Account no." />
<input name="IFS_CODE" placeholder="IFS code" />
<input name="SWIFT_CODE" placeholder="SWIFT code" />
<input name="SIGHT_HOLDER" placeholder="Sight holder" />
<input name="BPP" placeholder="BPP" />
<input name="USE_KPC" placeholder="Uses KPC" />
<% for (int i = 1; i <= 4; i++) { %>
<p>Owner <%= i %>: <input name="OWNER_NAME_<%= i %>" placeholder="Name" /> <input name="PHONE_NO_<%= i %>" placeholder="Phone" />
    <input name="EMAIL_ID_<%= i %>" placeholder="E-mail" /></p>
<% } %>
