<%@ Page Language="C#" MasterPageFile="~/User/user.master" AutoEventWireup="true" Inherits="SavedSearch" Title="Saved searches" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Saved searches</h2>
    <table id="grid" border="1"></table>
    New name <input id="newName" />
    <pre id="out"></pre>
    <script src="stockpm.js"></script>
    <script type="text/javascript">
        var rows = [];
        // Columns: SEQ_NO, DEMAND_NAME, DISPLAY_CRITERIA, TRANS_DATE, SEARCH_VALUE, FILTER_CRITERIA.
        function list() {
            pmJson("/jquerypagemethod.aspx/getSavedSearchGrid", {}, function (r) {
                rows = r == "NO_RECORD" ? [] : JSON.parse(r).root;
                grid.innerHTML = rows.map(function (s, i) {
                    return "<tr><td>" + s[1] + "</td><td>" + s[2] + "</td><td>" + s[3] + "</td><td><button type='button' onclick='open_(" + i +
                        ")'>Search</button><button type='button' onclick='rename(" + i + ")'>Rename</button><button type='button' onclick='remove(" + i + ")'>Delete</button></td></tr>";
                }).join("");
            });
        }
        function open_(i) {
            pmJson("/jquerypagemethod.aspx/SetSessionSearch", { WhereCon: rows[i][5], value: rows[i][2], ActiveField: "" }, function () { location.href = "searchresult.aspx"; });
        }
        function rename(i) { pmJson("/jquerypagemethod.aspx/renameSavedSearch", { savedSearchId: +rows[i][0], saveSearchName: newName.value }, list); }
        function remove(i) { pmJson("/jquerypagemethod.aspx/deleteSavedSearch", { savedSearchId: +rows[i][0] }, list); }
        list();
    </script>
</asp:Content>
