<%@ Page Language="C#" MasterPageFile="~/User/user.master" AutoEventWireup="true" Inherits="searchresult" Title="Search result" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Stones</h2>
    Sort <input id="sort" placeholder="CTS DESC" /> Currency rate <input id="currency" value="0" size="5" />
    <label><input type="checkbox" id="final" /> final price</label>
    <button type="button" onclick="load(1)">Show</button>
    <button type="button" onclick="load(page - 1)">Previous</button> <span id="paging"></span>
    <button type="button" onclick="load(page + 1)">Next</button>
    <a href="SearchCriteria.aspx" onclick="pmJson('/jquerypagemethod.aspx/SetSessionSearch', { WhereCon: '', value: 'ViewDetail', ActiveField: '' }); ">Modify search</a>
    <table id="grid" border="1"></table>
    With the ticked stones:
    <button type="button" onclick="pmJson('searchresult.aspx/FinalCalculations', { WhereCondi: selected() })">Totals</button>
    <button type="button" onclick="pmJson('searchresult.aspx/GetExpandDetail', { SRNO: ticked('SRNO')[0] })">Details</button>
    <button type="button" onclick="pmJson('searchresult.aspx/GetCompareStoneList', { PacketList: ticked('PACKET_NO').join(','), Type: type }, function () { location.href = 'comparestones.aspx'; })">Compare</button>
    <pre id="out"></pre>
    <script src="stockpm.js"></script>
    <script type="text/javascript">
        var type = new URLSearchParams(location.search).get("type") || "FULL", page = 1, cols = [], rows = [];
        // Stones found by the search kept in the session, or the list named by ?type=.
        function load(p) {
            if (p < 1) return;
            var per = 50;
            pmJson("searchresult.aspx/GetWebStockData", { FormName: "SEARCH", Currency: currency.value, SType: type, WhereCondition: "",
                StartIndex: String((p - 1) * per + 1), End: String(p * per), SortBy: sort.value, ShowFinalCalc: String(final.checked), QueryStage: "" },
                function (r) {
                    var data = r.split("$&$")[0];
                    grid.innerHTML = ""; rows = [];
                    if (data == "NO_RECORD" || data == "") { paging.textContent = "No stones found."; return; }
                    var o = JSON.parse(data); page = p; rows = o.DataSource;
                    var caps = o.Columns[0][0].split(","); cols = o.Columns[0][2].split(",");
                    paging.textContent = "Page " + p + " of " + Math.ceil(o.TotalCnt / per) + " (" + o.TotalCnt + " stones)";
                    var h = "<tr><th></th><th>" + caps.join("</th><th>") + "</th></tr>";
                    rows.forEach(function (row, i) {
                        h += "<tr><td><input type='checkbox' class='pick' value='" + i + "'/></td><td>" + row.slice(0, caps.length).join("</td><td>") + "</td></tr>";
                    });
                    grid.innerHTML = h;
                });
        }
        // A column of the ticked stones (columns after the grid's come in the order the list names them).
        function ticked(col) {
            var all = cols.concat(["SRNO", "PACKET_NO"]), i = cols.indexOf(col) >= 0 ? cols.indexOf(col) : all.indexOf(col);
            return Array.prototype.map.call(document.querySelectorAll(".pick:checked"), function (c) { return rows[c.value][i]; });
        }
        function selected() { return " AND PACKET_NO IN (''" + ticked("PACKET_NO").join("'',''") + "'')"; }
        load(1);
    </script>
</asp:Content>
