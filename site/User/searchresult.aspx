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
    <br />Share the ticked stones: <label><input type="checkbox" id="shExcel" checked /> Excel</label> <label><input type="checkbox" id="shPic" /> pictures</label>
    <label><input type="checkbox" id="shCerti" /> certificates</label> <label><input type="checkbox" id="shVideo" /> videos</label>
    <button type="button" onclick="share('Download')">Download</button> <button type="button" onclick="share('Send')">Mail to the address above</button>
    <br />Note on the first ticked stone <input id="note" /> (note no. <input id="noteNo" size="4" />)
    <button type="button" onclick="notes('AddStockNote', { User_Note: note.value }, true)">Add note</button>
    <button type="button" onclick="notes('AddStockNote', { User_Note: null })">Notes</button>
    <button type="button" onclick="notes('UpdateStockNote', { SRNO: noteNo.value, Update_Note: note.value })">Change note</button>
    <button type="button" onclick="notes('DeleteStockNote', { SRNO: noteNo.value })">Delete note</button>
    <br />My columns <input id="myCols" placeholder="PACKET_NO:Packet,CTS:Carat" /> per page <input id="perPage" value="50" size="4" />
    sorted by <input id="mySort" placeholder="CTS DESC" />
    <button type="button" onclick="columns()">Save my columns</button>
    <button type="button" onclick="pmJson('/jquerypagemethod.aspx/GetNewColumnSetting?GROUP_ID=0')">Columns to choose from</button>
    Captions <input id="captions" placeholder="CTS:Weight" /> <button type="button" onclick="pmJson('/jquerypagemethod.aspx/UpdateColumnSetting', { UPDATE_VALUES: captions.value })">Rename</button>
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
        // ShareStock: the ticked stones' sheet, pictures, certificates and videos, to download (the first file is linked) or mailed.
        function share(how) {
            var a = { WhereCondi: selected(), StockType: type, ShowFinalCalc: final.checked ? 1 : 0, ToEmailId: mailTo.value, Subject: mailSubject.value, Message: mailMessage.value };
            ["Excel", "Pic", "Certi", "Video"].forEach(function (k) { a[how + k] = document.getElementById("sh" + k).checked ? 1 : 0; });
            if (how == "Send") a.DownloadExcel = 0;
            pmJson("searchresult.aspx/ShareStock", a, function (r) {
                out.textContent = r;
                if (r.indexOf("/Files/") >= 0) { download.href = "../Files/" + r.split(",")[0].split("/Files/")[1]; download.textContent = download.href.split("/").pop(); }
            });
        }
        // Notes of a stone (a new one is also mailed to the office).
        function notes(method, args, notify) {
            var p = ticked("PACKET_NO")[0]; args.Packet_No = p;
            pmJson("/jquerypagemethod.aspx/" + method, args, function (r) {
                out.textContent = r;
                if (notify) { var x = new XMLHttpRequest(); x.open("GET", "/jquerypagemethod.aspx/NotifyEmail?" + new URLSearchParams({ PACKET_NO: p, LOCATION: "", NOTE: note.value })); x.setRequestHeader("Content-Type", "application/json"); x.send(); }
            });
        }
        // The user's own grid columns (GROUP_ID 0) in the order given, and their sort.
        function columns() {
            var rows = myCols.value.replace(/'/g, "").split(",").map(function (c, i) {
                var nc = c.trim().split(":"); return "SELECT '" + nc[0] + "','" + (nc[1] || nc[0]) + "',0,'FORM_NAME',1,0,USER_ID,0," + (+perPage.value || 50) + "," + (i + 1) + ",0";
            });
            pmJson("/jquerypagemethod.aspx/InsertColumnSetting", { INSERT_VALUES: rows.join(" UNION ALL "), GROUP_ID: 0, ORDER: mySort.value ? "SELECT USER_ID,0,'" + mySort.value.replace(/'/g, "") + "'" : "" }, function () { load(1); });
        }
        load(1);
    </script>
<!-- #include file="trading.inc" -->
</asp:Content>
