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
    <br />E-mail to <input id="mailTo" placeholder="a@b.example,c@d.example" /> Subject <input id="mailSubject" /> Message <input id="mailMessage" />
    <select id="mailType"><option>emailstock</option><option>emailpic</option><option>emailcert</option><option>emailvideo</option><option>emailall</option></select>
    <button type="button" onclick="excel('EXPORT_EXCEL')">Export to Excel</button>
    <button type="button" onclick="excel('EMAIL_STOCK')">E-mail as Excel</button>
    <button type="button" onclick="pmJson('searchresult.aspx/EmailAll', { WhereCondi: selected(), EmailList: mailTo.value, Subject: mailSubject.value, Msg: mailMessage.value, MailType: mailType.value, StockType: type })">E-mail</button>
    <button type="button" onclick="pmJson('searchresult.aspx/SendSelectionMail', { SelectionType: 'CART', Selection: ticked('PACKET_NO').join(',') })">Mail me the selection</button>
    <a id="download"></a>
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
        // The ticked stones (or, with none ticked, the whole search) as an .xlsx to download or mail.
        function excel(how) {
            pmJson("searchresult.aspx/ExportToExcel", { hfExcelSelection: ticked("PACKET_NO").length ? selected() : "", Type: how, QueryString: type,
                EmailID: mailTo.value, Subject: mailSubject.value, Message: mailMessage.value, FilterType: "", IsMail: how == "EMAIL_STOCK", showFinalAmt: final.checked },
                function (r) {
                    if (how == "EXPORT_EXCEL" && /\.xlsx$/.test(r)) { download.href = "../Stock/Download/" + r; download.textContent = r; download.click(); }
                    else out.textContent = r;
                });
        }
        load(1);
    </script>
</asp:Content>
