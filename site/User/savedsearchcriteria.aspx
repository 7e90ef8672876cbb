<%@ Page Language="C#" MasterPageFile="~/User/user.master" AutoEventWireup="true" Inherits="User_savedsearchcriteria" Title="Save search" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Save the current search</h2>
    Name <input id="name" /> <button type="button" onclick="save()">Save</button> <a href="SavedSearch.aspx">Saved searches</a>
    <pre id="out"></pre>
    <script src="stockpm.js"></script>
    <script type="text/javascript">
        // The search kept in the session (criteria, their text) is saved under the name.
        function save() {
            pmJson("searchresult.aspx/GetSearchSessionValue", { QueryStage: "" }, function (s) {
                if (!s) { out.textContent = "Search first."; return; }
                pmJson("/jquerypagemethod.aspx/DemandSave", { SeqNo: "-1", DEMAND_NAME: name.value, FILTER_CRITERIA: s[0], DISPLAY_CRITERIA: s[1], SEARCH_VALUE: s[1] });
            });
        }
    </script>
</asp:Content>
