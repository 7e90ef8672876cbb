/*
 * Tests the salesperson tools under User/ against the database and the run folder, where mails,
 * push messages and exports end up. Sales builds the fixtures: LogIn makes or reuses a salesperson
 * and returns a logged-in Site with its USER_ID, while Client, Stone and Quote add linked rows.
 * Call, CallGet, Click, Kept and AssertXlsx drive the pages and read what they leave behind. Each
 * test starts with LogIn and seeds rows under fresh GUID or random names. It then checks page
 * answers, table rows and files for those names only. Fixed ids such as 102097 reuse one row
 * across tests, because LogIn inserts a fixed id only once.
 */
using System;
using System.Linq;
using System.Net;
using System.Text.Json;
using System.Threading.Tasks;
using Xunit;

/// <summary>Salespersons, their clients and stones for the salesperson tools' tests.</summary>
static class Sales
{
    /// <summary>Makes a salesperson (with the given USER_ID, once per database: the pages admit some ids only; 102097 is
    /// on every list, and no number that the table hands out reaches it once it is there) and returns a site logged in
    /// as it, and its USER_ID.</summary>
    public static async Task<(Site, long)> LogIn(long id = 0, string partyCode = "", string set = null)
    {
        // A fixed id always gets the same e-mail, so a later call with that id logs in as the row
        // made earlier. Without an id, 12 random hex digits make a new address.
        string email = id > 0 ? $"salesman{id}@test.example" : Guid.NewGuid().ToString("N")[..12] + "@test.example";
        // With id 0 a new row is always inserted and the table assigns its USER_ID. With a fixed
        // id the row is inserted only while no row has that USER_ID.
        if (id == 0 || Db.Scalar("SELECT COUNT(*) FROM USER_MAS WHERE USER_ID = @i", ("@i", id)) is long n && n == 0)
            Db.Scalar((id > 0 ? "INSERT INTO USER_MAS (USER_ID, " : "INSERT INTO USER_MAS (") +
                "USER_NAME, EMAIL_ID, PASSWORD, DISPLAY_NAME, COMPANY_NAME, USER_TYPE, STATUS, ACTIVATE_DATE, EXPIRE_DATE, PARTY_CODE) VALUES (" +
                (id > 0 ? "@i, " : "") + "@e, @e, 'secret', @n, 'Rallerex', 'SALESMAN', 1, NOW(), NOW() + INTERVAL 1 YEAR, @p)",
                ("@i", id), ("@e", email), ("@n", "Seller " + (id > 0 ? id : Guid.NewGuid().ToString("N")[..6])), ("@p", partyCode));
        // set is placed as raw SQL into the SET clause, for example "QAPPROVE_ALLOW = 1". The
        // update finds the row by e-mail, so it also changes a row that already existed.
        if (set != null) Db.Scalar($"UPDATE USER_MAS SET {set} WHERE EMAIL_ID = @e", ("@e", email));
        var site = new Site();
        Assert.Equal("USER", await site.LogIn(email));
        // The id is read back by e-mail, which works both for a new row and for one that already
        // existed.
        return (site, Db.UserId(email));
    }

    /// <summary>A client of the salesperson; returns its USER_ID.</summary>
    public static long Client(long salesman, string company = null)
    {
        // Makes an ordinary user, then ties it to the salesperson through SALESMAN_CODE. When no
        // company is given, the name is "Client " plus the first six characters of the e-mail.
        string email = Db.NewUser();
        Db.Scalar("UPDATE USER_MAS SET SALESMAN_CODE = @s, COMPANY_NAME = @c WHERE EMAIL_ID = @e",
            ("@s", salesman), ("@c", company ?? "Client " + email[..6]), ("@e", email));
        return Db.UserId(email);
    }

    /// <summary>A stone on sale; returns its packet number.</summary>
    public static string Stone(string shape = "BR", decimal cts = 1.01m, string location = "MUMBAI")
    {
        // "P" plus 8 uppercase hex digits from a new GUID, unique for each call.
        string packet = "P" + Guid.NewGuid().ToString("N")[..8].ToUpper();
        // NET_VALUE is worked out in SQL as 7000 times the carats. For the default 1.01 ct that
        // gives 7070.
        Db.Scalar("INSERT INTO STOCK (PACKET_NO, REPORT_NO, SHAPE, CTS, COLOR, PURITY, CUT, POLISH, SYMM, FLS, LAB, RATE, DISC_PER, " +
                  "NET_RATE, NET_VALUE, STAGE, STATUS, LOCATION) VALUES (@p, @p, @s, @c, 'D', 'VS1', 'EX', 'EX', 'EX', 'NON', 'GIA', 10000, -30, " +
                  "7000, 7000 * @c, 'A', 1, @l)", ("@p", packet), ("@s", shape), ("@c", cts), ("@l", location));
        return packet;
    }

    /// <summary>A pending quote of the client on the stone (as SP_CONFIRM_QUOTE leaves it); returns its SRNO.</summary>
    public static long Quote(long client, string packet, decimal disc = 32) => Convert.ToInt64(Db.Scalar(
        "INSERT INTO ORDER_STONE (PACKET_NO, USER_ID, ORDER_TYPE, ORDER_STATUS, RATE, DISC_PER, NET_RATE, NET_VALUE, QUOTE) " +
        "SELECT PACKET_NO, @u, 'Q', 'PENDING', RATE, DISC_PER, NET_RATE, NET_VALUE, @q FROM STOCK WHERE PACKET_NO = @p; SELECT LAST_INSERT_ID()",
        ("@u", client), ("@p", packet), ("@q", disc)));

    /// <summary>Calls a page method and returns its answer (the "d" of the JSON).</summary>
    public static async Task<string> Call(this Site site, string page, string method, object args)
    {
        // Posts the serialized arguments to User/{page}.aspx/{method}, so page is the name without
        // folder or extension.
        string raw = await site.PageMethod($"User/{page}.aspx/{method}", JsonSerializer.Serialize(args));
        using var doc = JsonDocument.Parse(raw);
        var d = doc.RootElement.GetProperty("d");
        // A string "d" is unwrapped. Anything else is returned as its raw JSON text for the caller
        // to parse.
        return d.ValueKind == JsonValueKind.String ? d.GetString() : d.GetRawText();
    }

    /// <summary>Calls a page method marked UseHttpGet with its values in the query string.</summary>
    public static async Task<string> CallGet(this Site site, string path, string query)
    {
        var req = new System.Net.Http.HttpRequestMessage(System.Net.Http.HttpMethod.Get, $"{path}?{query}");
        // The empty body exists only to carry the application/json content type, which ASP.NET
        // page methods need before they answer in JSON, even on a GET.
        req.Content = new System.Net.Http.StringContent("", System.Text.Encoding.UTF8, "application/json");
        var answer = await site.Http.SendAsync(req);
        using var doc = JsonDocument.Parse(await answer.Content.ReadAsStringAsync());
        // The answer's "d" must be a JSON string here. Any other kind makes GetString throw.
        return doc.RootElement.GetProperty("d").GetString();
    }

    static readonly string Run = System.IO.Path.Combine(AppContext.BaseDirectory, "../../../../run");

    /// <summary>Waits (up to 30 s) for a file in run/<dir> (the SMTP and push stand-ins keep what they get there)
    /// whose text holds every one of the strings, and returns that text.</summary>
    public static async Task<string> Kept(string dir, params string[] parts)
    {
        // 60 tries 500 ms apart give the 30-second limit.
        for (int i = 0; i < 60; i++)
        {
            // The path is listed again on every try, because the folder may only appear after the
            // site first writes to it.
            string path = System.IO.Path.Combine(Run, dir);
            foreach (var f in System.IO.Directory.Exists(path) ? System.IO.Directory.GetFiles(path) : new string[0])
            {
                string text = System.IO.File.ReadAllText(f);
                // The first file in directory order that holds every part is returned, whichever
                // test or run wrote it. This is why callers include unique text among the parts.
                if (parts.All(text.Contains)) return text;
            }
            await Task.Delay(500);
        }
        // Assert.Fail throws, so the return after it only completes the method's code paths.
        Assert.Fail($"nothing in run/{dir} with {string.Join(", ", parts)}");
        return null;
    }

    /// <summary>Submits a page's form as a click on its submit button (asp:Button) named <paramref name="button"/>.</summary>
    public static async Task<System.Net.Http.HttpResponseMessage> Click(Site site, string path, string button)
    {
        // A GET comes first, so the post can carry the page's current hidden fields.
        string html = await (await site.Get(path)).Content.ReadAsStringAsync();
        // ToDictionary throws if the page holds two hidden inputs with the same name.
        var form = System.Text.RegularExpressions.Regex.Matches(html, "<input type=\"hidden\" name=\"(__[A-Z]+)\" id=\"[^\"]*\" value=\"([^\"]*)\"")
            .ToDictionary(m => m.Groups[1].Value, m => WebUtility.HtmlDecode(m.Groups[2].Value));
        // The button's name is added to the form, as a browser does for the clicked submit button.
        form[button] = "click";
        return await site.Http.PostAsync(path, new System.Net.Http.FormUrlEncodedContent(form));
    }

    /// <summary>Fetches a file the site wrote and checks that it is an .xlsx (a zip).</summary>
    public static async Task AssertXlsx(Site site, string path)
    {
        var bytes = await site.Http.GetByteArrayAsync(path);
        // An .xlsx file is a zip archive, so its bytes start with "PK". The 100-byte minimum rules
        // out an empty or error answer. The path is the message shown if the check fails.
        Assert.True(bytes.Length > 100 && bytes[0] == (byte)'P' && bytes[1] == (byte)'K', path);
    }
}

/// <summary>
/// Every test logs in its own salesperson, or the fixed-id one, and checks only the rows it made
/// itself.
/// </summary>
public class SalespersonTests
{
    [Fact]
    public async Task ClientQuotesAndTheQuoteReport()
    {
        var (site, me) = await Sales.LogIn();
        long client = Sales.Client(me, "Quote Co");
        string packet = Sales.Stone();
        // Leaves a pending quote at the default 32 discount.
        Sales.Quote(client, packet);

        string mine = await site.Call("ClientQuoteList", "GetClientQuoteList", new { });
        Assert.Contains(packet, mine);
        Assert.Contains("Quote Co", mine);
        // Another salesperson does not see this client's quote.
        Assert.DoesNotContain(packet, await (await Sales.LogIn()).Item1.Call("ClientQuoteList", "GetClientQuoteList", new { }));

        Assert.Contains("PENDING", await site.Call("User_SalesQuoteReport", "QuoteTradedetail", new { }));
        // WhereCondition is a SQL fragment the page appends to its query, here narrowing it to
        // this packet. DataType picks the quote state.
        var report = JsonDocument.Parse(await site.Call("User_SalesQuoteReport", "GetQuoteList",
            new { WhereCondition = $" AND PACKET_NO = '{packet}'", StartIndex = 1, End = 10, SortBy = "", Excel = "", DataType = "PENDING" })).RootElement;
        Assert.Equal(1, report.GetProperty("recordsFiltered").GetInt32());
        // Each row of "data" is an array of string cells, one of which must be the packet.
        Assert.Contains(packet, report.GetProperty("data")[0].EnumerateArray().Select(e => e.GetString()));
        // No quote in that state: the report is empty.
        Assert.Equal("", await site.Call("User_SalesQuoteReport", "GetQuoteList",
            new { WhereCondition = $" AND PACKET_NO = '{packet}'", StartIndex = 1, End = 10, SortBy = "", Excel = "", DataType = "CANCEL" }));
    }

    [Fact]
    public async Task ClientDirectoryListsExportsAndGivesClientsToTry()
    {
        var (site, me) = await Sales.LogIn();
        long client = Sales.Client(me, "Directory Co");
        // The second client is given STATUS 5, so the two clients land in different lists.
        Db.Scalar("UPDATE USER_MAS SET STATUS = 5 WHERE USER_ID = @u", ("@u", Sales.Client(me, "Waiting Co")));

        var all = JsonDocument.Parse(await site.Call("User_ClientDirectory", "GetClientDirectoryAllList", new { ListType = "ALL", Status = 1 })).RootElement;
        // This new salesperson has exactly its two clients in pagingList.
        Assert.Equal(2, all.GetProperty("pagingList").GetArrayLength());
        Assert.Contains("Waiting Co", all.GetProperty("registeredClients").GetRawText());
        Assert.DoesNotContain("Directory Co", all.GetProperty("registeredClients").GetRawText());
        Assert.Contains("Directory Co", all.GetProperty("notActiveClients").GetRawText());

        // The answer is a file name without extension, fetched from Files/.
        string file = await site.Call("User_ClientDirectory", "ExcelExportUserList", new { ListType = "ALL", SalesManId = "" });
        await Sales.AssertXlsx(site, $"Files/{file}.xlsx");

        // The client goes to another salesperson to try: it is on that one's TRY list.
        var (other, otherId) = await Sales.LogIn();
        // CustomerList is a comma-separated list of client ids, here just one.
        Assert.Equal("Success", await site.Call("User_ClientDirectory", "SAVETRY", new { SalesManId = otherId, CustomerList = client.ToString(), status = 1 }));
        Assert.Contains("Directory Co", await other.Call("User_ClientDirectory", "GetClientDirectoryAllList", new { ListType = "TRY", Status = 0 }));
        // A salesperson id of -1 gets the "Not Select Salesman" answer.
        Assert.Equal("Not Select Salesman", await site.Call("User_ClientDirectory", "SAVETRY", new { SalesManId = -1, CustomerList = "1", status = 1 }));
    }

    [Fact]
    public async Task ClientDetailShowsProfileListsAndTrend()
    {
        var (site, me) = await Sales.LogIn();
        long client = Sales.Client(me, "Detail Co");
        // The quoted stone is the default 1.01 ct BR. The trend stone is a 2.0 ct PS, which lies
        // inside the 1.5 to 2.5 pear range saved below.
        string quoted = Sales.Stone(), trend = Sales.Stone("PS", 2.0m);
        Sales.Quote(client, quoted);
        // LAST_INSERT_ID returns the new trend row's number, which SetTrendSearch needs as
        // TrendSeq.
        long seq = Convert.ToInt64(Db.Scalar("INSERT INTO SALE_TREND (USER_ID, SHAPE, FROM_WEIGHT, TO_WEIGHT, SEARCH_CRITERIA, SEARCH_DISPLAY) " +
            "VALUES (@u, 'PS', 1.5, 2.5, 'SHAPE', 'Pear 1.5-2.5'); SELECT LAST_INSERT_ID()", ("@u", client)));

        var detail = JsonDocument.Parse(await site.Call("viewdetail", "GetClientDetail", new { ID = client })).RootElement;
        Assert.Equal("Detail Co", detail.GetProperty("data")[0].GetProperty("COMPANY_NAME").GetString());
        // The client has one quote, so QuoteList is exactly that packet.
        Assert.Equal(quoted, detail.GetProperty("QuoteList").GetString());
        Assert.Contains("Pear 1.5-2.5", detail.GetProperty("TrendList").GetString());

        await site.Call("viewdetail", "SetTrendSearch", new { User_ID = client, TrendSeq = seq.ToString() });
        // GROUP_CONCAT joins every matching packet with commas, so equality means TRAND_STOCK
        // holds this one stone for the client.
        Assert.Equal(trend, Db.Scalar("SELECT GROUP_CONCAT(PACKET_NO) FROM TRAND_STOCK WHERE USER_SEQ = @u", ("@u", client)));

        string email = (string)Db.Scalar("SELECT EMAIL_ID FROM USER_MAS WHERE USER_ID = @u", ("@u", client));
        // UpdateUserInfo is called by GET with the form fields in the query. Insert=1 edits the
        // client named by UserId, and spaces are sent as %20.
        Assert.Equal("success", await site.CallGet("User/viewdetail.aspx/UpdateUserInfo",
            $"Insert=1&UserId={client}&txtEmailID={email}&txtPassword=secret&txtCompanyName=Renamed%20Co&CompanyDesc=undefined&txtSAddress=Dock%201&txtSCity=Antwerp"));
        Assert.Equal("Renamed Co", Db.Scalar("SELECT COMPANY_NAME FROM USER_MAS WHERE USER_ID = @u", ("@u", client)));
        // What the page does not send stays: status, salesperson, dates; the client still logs in.
        Assert.Equal(1L, Convert.ToInt64(Db.Scalar("SELECT COUNT(*) FROM USER_MAS WHERE USER_ID = @u AND STATUS = 1 AND SALESMAN_CODE = @s " +
            "AND ACTIVATE_DATE IS NOT NULL AND EXPIRE_DATE > NOW()", ("@u", client), ("@s", me))));
        Assert.Equal("USER", await new Site().LogIn(email));
        // The street address fields in the same call also fill the client's USER_ADDRESS row.
        Assert.Equal("Antwerp", Db.Scalar("SELECT CITY FROM USER_ADDRESS WHERE USER_ID = @u", ("@u", client)));
        // A new client's e-mail that is taken already is refused.
        Assert.Equal("Exist", await site.CallGet("User/viewdetail.aspx/UpdateUserInfo", $"Insert=0&UserId={client}&txtEmailID={email}&CompanyDesc=undefined"));
    }

    [Fact]
    public async Task ShowReportBasketAndSummary()
    {
        var (site, me) = await Sales.LogIn();
        // Only the second salesperson's id is needed, so that it can share a stone in the show.
        var (_, other) = await Sales.LogIn();
        // The show name is unique for each run. both is in both salespersons' show lists and mine
        // only in this one's.
        string show = "Show " + Guid.NewGuid().ToString("N")[..6], both = Sales.Stone("BR"), mine = Sales.Stone("PS");
        foreach (var (user, packet) in new[] { (me, both), (other, both), (me, mine) })
            Db.Scalar("INSERT INTO SHOW_STONE (SHOW_NAME, USER_ID, PACKET_NO) VALUES (@s, @u, @p)", ("@s", show), ("@u", user), ("@p", packet));

        // The column names include a salesperson's name, which LogIn always starts with "Seller ".
        Assert.Contains("Seller", await site.Call("ShowStoneReport", "GetColumnNames", new { ShowName = show }));
        // DataTables paging parameters are sent as a GET query. The show name holds a space, so it
        // is escaped.
        var report = JsonDocument.Parse(await site.CallGet("User/ShowStoneReport.aspx/Get_Show_Stone_Report",
            $"sEcho=1&iDisplayStart=0&iDisplayLength=10&ShowType={Uri.EscapeDataString(show)}&Criteria=60")).RootElement;
        // The report holds both of this show's stones.
        Assert.Equal(2, report.GetProperty("iTotalRecords").GetInt32());
        var first = report.GetProperty("aaData")[0];
        Assert.Equal(both, first[1].GetString());
        Assert.Equal("2", first[21].GetString());          // chosen by both salespersons: both columns marked
        // One of the two cells after the count carries this salesperson's id as SId.
        Assert.Contains($"SId='{me}'", first[22].GetString() + first[23].GetString());

        // The basket XML has one BasketMaster element per stone, with the salesperson ids
        // comma-separated.
        string xml = $"<DocumentElement><BasketMaster><PACKET_NO>{both}</PACKET_NO><SHOW_NAME>{show}</SHOW_NAME><SALESMAN_IDS>{me},{other}</SALESMAN_IDS></BasketMaster>" +
            $"<BasketMaster><PACKET_NO>{mine}</PACKET_NO><SHOW_NAME>{show}</SHOW_NAME><SALESMAN_IDS>{me}</SALESMAN_IDS></BasketMaster></DocumentElement>";
        Assert.Equal("Success", await site.Call("ShowStoneReport", "SaveIntoBasket", new { MasterXML = xml, Action = "ADD" }));
        string basket = await site.CallGet("User/ShowStoneReport.aspx/Get_Show_Basket_Report", $"sEcho=1&iDisplayStart=0&iDisplayLength=10&ShowType={Uri.EscapeDataString(show)}");
        Assert.Contains(both, basket);
        // One stone a page: the count is the basket's, so the grid pages on to the other stone.
        Assert.Equal(2, JsonDocument.Parse(await site.CallGet("User/ShowStoneReport.aspx/Get_Show_Basket_Report",
            $"sEcho=1&iDisplayStart=0&iDisplayLength=1&ShowType={Uri.EscapeDataString(show)}")).RootElement.GetProperty("iTotalRecords").GetInt32());
        // PacketNos is a quoted SQL list of packet numbers.
        Assert.Equal("Success", await site.Call("ShowStoneReport", "RemoveFromBasket", new { PacketNos = $"'{both}'" }));
        Assert.DoesNotContain(both, await site.CallGet("User/ShowStoneReport.aspx/Get_Show_Basket_Report", $"sEcho=1&iDisplayStart=0&iDisplayLength=10&ShowType={Uri.EscapeDataString(show)}"));

        var summary = JsonDocument.Parse(await site.Call("ShowStoneReport", "GetShowSummaryData", new { ShowName = show, Where = "" })).RootElement;
        // After both left the basket, the summary still counts both shapes, BR and PS. Stone gives
        // every stone colour D, so there is a single colour group.
        Assert.Equal(2, summary.GetProperty("ShapeSummaryList").GetArrayLength());
        Assert.Equal(1, summary.GetProperty("ColorSummaryList").GetArrayLength());
    }

    [Fact]
    public async Task MyStonesInShowListAndRemove()
    {
        var (site, me) = await Sales.LogIn();
        var (_, other) = await Sales.LogIn();
        string show = "Show " + Guid.NewGuid().ToString("N")[..6], mine = Sales.Stone(), theirs = Sales.Stone();
        foreach (var (user, packet) in new[] { (me, mine), (other, theirs) })
            Db.Scalar("INSERT INTO SHOW_STONE (SHOW_NAME, USER_ID, PACKET_NO) VALUES (@s, @u, @p)", ("@s", show), ("@u", user), ("@p", packet));
        string query = $"sEcho=1&iDisplayStart=0&iDisplayLength=10&ShowType={Uri.EscapeDataString(show)}";

        var list = JsonDocument.Parse(await site.CallGet("User/MyStonesInShow.aspx/Get_My_Stones_In_Show_Report", query)).RootElement;
        // Only the stone this salesperson put in the show counts. The total comes back as a
        // string.
        Assert.Equal("1", list.GetProperty("TotalRecords").GetString());
        // The first cell of the first row is the packet.
        Assert.Equal(mine, list.GetProperty("data")[0][0].GetString());

        Assert.Equal("Success", await site.Call("MyStonesInShow", "RemoveStones", new { PacketNos = $"'{mine}'" }));
        Assert.Equal("0", JsonDocument.Parse(await site.CallGet("User/MyStonesInShow.aspx/Get_My_Stones_In_Show_Report", query)).RootElement.GetProperty("TotalRecords").GetString());
        // With the stone removed, the export answers "No records found".
        Assert.Equal("No records found", await site.Call("MyStonesInShow", "ExportMyStonesShowReportData", new { ShowName = show }));
    }

    [Fact]
    public async Task SalesReportGroupsAndExports()
    {
        var (site, me) = await Sales.LogIn();
        // The report's rows are matched by display name, so the seeded rows use the name LogIn
        // gave.
        string name = (string)Db.Scalar("SELECT DISPLAY_NAME FROM USER_MAS WHERE USER_ID = @u", ("@u", me));
        // Two sales by this salesperson (1.2 ct BR for 5000, 0.5 ct PS for 1000) and one by
        // someone else. All three fall in the same month.
        foreach (var (seller, shape, cts, value) in new[] { (name, "BR", 1.2m, 5000m), (name, "PS", 0.5m, 1000m), ("Someone Else", "BR", 1.1m, 9000m) })
            Db.Scalar("INSERT INTO SALES_REPORT_DATA (TRANS_DATE, SALESMAN_NAME, COUNTRY, SHAPE, CTS, COLOR, PURITY, INQ_SOURCE, NET_VALUE, VENDOR_NAME, SHORT_NAME) " +
                      "VALUES ('2030-01-15', @n, 'INDIA', @s, @c, 'D', 'VS1', 'WEBSITE', @v, 'ON CONSIGNMENT', 'CON')", ("@n", seller), ("@s", shape), ("@c", cts), ("@v", value));
        // Dates are day-month-year strings. Empty filters leave those fields unfiltered.
        var args = new { FromDate = "01-01-2030", ToDate = "31-01-2030", Country = "", color = "", size = "", shape = "", purity = "", seller = "", inq = "" };

        var report = JsonDocument.Parse(await site.Call("MySalesReport", "FilterGetReportData", args)).RootElement;
        Assert.Equal(1, report.GetArrayLength());                  // only the salesperson's own sales
        Assert.Equal(name, report[0].GetProperty("SALES_MAN_NAME").GetString());
        // Only this salesperson's two sales are summed: 5000 + 1000 gives "6000.00".
        Assert.Equal("6000.00", report[0].GetProperty("Net_Value").GetString());
        // One Quality entry for each of the two sales.
        Assert.Equal(2, report[0].GetProperty("Quality").GetArrayLength());
        // A month with no seeded sales gives an empty JSON array.
        Assert.Equal("[]", await site.Call("MySalesReport", "FilterGetReportData",
            new { FromDate = "01-01-2031", ToDate = "31-01-2031", Country = "", color = "", size = "", shape = "", purity = "", seller = "", inq = "" }));

        string grouped = await site.Call("MySalesReport", "GetData_GroupBy", new { args.FromDate, args.ToDate, Country = "", color = "", size = "", shape = "",
            purity = "", seller = "", inq = "", GroupBy1 = "SHAPE", GroupBy2 = "CTS", GroupBy3 = "" });
        // The levels are joined by '#', so two grouping levels give two parts.
        Assert.Equal(2, grouped.Split('#').Length);               // one result per level
        // The 0.5 ct PS sale falls in the "0-0.99" carat band.
        Assert.Contains("\"SHAPE\":\"PS\",\"CTS\":\"0-0.99\"", grouped);
        // The export takes no query values and answers with a file name under Files/Download.
        string file = await site.CallGet("User/MySalesReport.aspx/ExportToExcel", "");
        await Sales.AssertXlsx(site, "Files/Download/" + file);
    }

    /// <summary>
    /// Adds one proforma row to RALLEREXSOFT.PRF_OUTSTANDING for the seller code, dated inside the
    /// month the reports are asked for.
    /// </summary>
    static void Proforma(string seller, string packet, string type = "PRF", string instruction = "", int approved = 0) =>
        Db.Scalar("INSERT INTO RALLEREXSOFT.PRF_OUTSTANDING (TRANS_DATE, CUSTOMER_NAME, SELLER_SEQ, SELLER_NAME, LOCATION, PACKET_NO, SHAPE, WGT, " +
                  "RATE, DISC_PER, NET_RATE, NET_VALUE, INSTRUCTION_1, PRF_TYPE, IS_SALESMAN_APPROVED) VALUES ('2030-03-10 10:00', 'Buyer Co', @s, " +
                  "'Seller', 'INDIA', @p, 'BR', 1.0, 10000, -30, 7000, 7000, @i, @t, @a)", ("@s", seller), ("@p", packet), ("@i", instruction), ("@t", type), ("@a", approved));

    [Fact]
    public async Task ProformaAndPendingBillReportsShowTheSellersStones()
    {
        // A random six-digit party code for this run, and the next number for another seller.
        string code = new Random().Next(100000, 999999).ToString(), other = (int.Parse(code) + 1).ToString();
        var (site, _) = await Sales.LogIn(partyCode: code);
        // prf is an approved PRF, pending is an unapproved PRF with a BILL-PENDING instruction,
        // consigned is an approved CONS_PRF, and others belongs to the other seller.
        string prf = Sales.Stone(), pending = Sales.Stone(), consigned = Sales.Stone(), others = Sales.Stone();
        Proforma(code, prf, approved: 1);
        Proforma(code, pending, instruction: "BILL-PENDING");
        Proforma(code, consigned, "CONS_PRF", approved: 1);
        Proforma(other, others);
        // Builds the report's GET query. The defaults ask for the SOFTWARE call over the whole
        // seeded month.
        string Query(string type, string call = "GotoSoftware", string from = "01-03-2030") =>
            $"sEcho=1&iDisplayStart=0&iDisplayLength=100&FromDate={from}&ToDate=31-03-2030&DataType={type}&Groupby=SELLER&dataTypeCall={call}";
        // Packet numbers are sorted so the comparisons ignore the order of rows.
        string[] Packets(string json) => JsonDocument.Parse(json).RootElement.GetProperty("aaData").EnumerateArray().Select(r => r.GetProperty("PacketNo").GetString()).OrderBy(p => p).ToArray();

        // SOFTWARE lists both of this seller's PRF stones, but not the consignment or the other
        // seller's stone.
        Assert.Equal(new[] { prf, pending }.OrderBy(p => p), Packets(await site.CallGet("User/PerfomaReport.aspx/GetReport_SoftData", Query("SOFTWARE"))));
        Assert.Equal(new[] { consigned }, Packets(await site.CallGet("User/PerfomaReport.aspx/GetReport_SoftData", Query("CONSIGNMENT", ""))));
        // A range that starts after the rows' date gives no rows.
        Assert.Empty(Packets(await site.CallGet("User/PerfomaReport.aspx/GetReport_SoftData", Query("SOFTWARE", from: "01-04-2030"))));

        // An instruction to ship to Hong Kong puts the approved stone on the HK shipment view.
        Assert.Equal("Save", await site.Call("PerfomaReport", "Save_Instruction", new { SellerCode = code, PacketNo = prf, Instruction = "SHIP TO HK", Comment = "urgent", Approve = 1, Moderator = 0 }));
        Assert.Contains("SHIP TO HK", await site.Call("PerfomaReport", "Get_Instruction", new { packet_No = prf, SellerCode = code }));
        // Only the approved stone, now with the ship instruction, is on HKSHIPMENT.
        Assert.Equal(new[] { prf }, Packets(await site.CallGet("User/PerfomaReport.aspx/GetReport_SoftData", Query("HKSHIPMENT"))));
        string file = await site.Call("PerfomaReport", "ShareStock", new { FromDate = "01-03-2030", ToDate = "31-03-2030", DataType = "SOFTWARE", Groupby = "SELLER", dataTypeCall = "GotoSoftware" });
        await Sales.AssertXlsx(site, "Files/Stock/" + file);

        // The pending bill report lists only the stone with the BILL-PENDING instruction.
        Assert.Equal(new[] { pending }, Packets(await site.CallGet("User/PendingBillReport.aspx/GetReport_SoftData", Query("SOFTWARE"))));
        // A user with no seller code sees no seller's stones.
        var (customer, _) = await Stock.Customer();
        Assert.Empty(Packets(await customer.CallGet("User/PerfomaReport.aspx/GetReport_SoftData", Query("SOFTWARE"))));
        // The report's managers see every seller's stones.
        var (boss, _) = await Sales.LogIn(102097);
        Assert.Contains(others, Packets(await boss.CallGet("User/PerfomaReport.aspx/GetReport_SoftData", Query("SOFTWARE"))));
        // So does the fourth one's export.
        var (fourth, _) = await Sales.LogIn(126139);
        string all = await fourth.Call("PerfomaReport", "ShareStock", new { FromDate = "01-03-2030", ToDate = "31-03-2030", DataType = "SOFTWARE", Groupby = "SELLER", dataTypeCall = "GotoSoftware" });
        // The export is read with NPOI from the downloaded bytes.
        var sheet = new NPOI.XSSF.UserModel.XSSFWorkbook(new System.IO.MemoryStream(await fourth.Http.GetByteArrayAsync("Files/Stock/" + all))).GetSheetAt(0);
        // LastRowNum is zero-based, hence the +1. GetRow returns null for rows with no cells, so
        // those are skipped before every cell's text is searched.
        Assert.Contains(others, Enumerable.Range(0, sheet.LastRowNum + 1).Select(sheet.GetRow).Where(r => r != null).SelectMany(r => r.Cells).Select(c => c.ToString()));
    }

    [Fact]
    public async Task CustomerApiReportIsForItsListedUsersOnly()
    {
        var (site, _) = await Sales.LogIn(102097);
        // A random NAME_SEQ picks this run's row out of the report.
        int seq = new Random().Next(100000, 999999);
        string api = Db.NewUser();
        Db.Scalar("INSERT INTO API_COMPANY (NAME_SEQ, COMPANY_NAME, USER_ID, REFRENCE) VALUES (@n, 'Api Co', @u, 'ref')", ("@n", seq), ("@u", Db.UserId(api)));
        // Two GetStock log rows are expected to give a CNT of 2.
        Db.Scalar("INSERT INTO USER_LOG_INFO (USER_ID, ACTION_TYPE) VALUES (@u, 'GetStock'), (@u, 'GetStock')", ("@u", Db.UserId(api)));
        // Two sales in the month are expected to give a PCS of 2.
        Db.Scalar("INSERT INTO RALLEREXSOFT.API_SALE (NAME_SEQ, TRANS_DATE, PACKET_NO, NET_VALUE) VALUES (@n, '2030-02-03', 'X1', 500), (@n, '2030-02-20', 'X2', 700)", ("@n", seq));

        Assert.Equal(HttpStatusCode.OK, (await site.Get("User/CustomerApi.aspx")).StatusCode);
        // This page's dates are month/day/year.
        var report = JsonDocument.Parse(await site.CallGet("User/CustomerApi.aspx/GetReport_SoftData", "sEcho=1&iDisplayStart=0&iDisplayLength=100&FromDate=02/01/2030&ToDate=02/28/2030")).RootElement;
        var row = report.GetProperty("data").EnumerateArray().Single(r => r.GetProperty("NAME_SEQ").GetString() == seq.ToString());
        Assert.Equal("2", row.GetProperty("CNT").GetString());
        Assert.Equal("2", row.GetProperty("PCS").GetString());
        Assert.Equal("Feb-30", row.GetProperty("VMONTH").GetString());
        Assert.Equal("February", report.GetProperty("months")[0].GetProperty("Key").GetString());

        var (other, _) = await Sales.LogIn();
        var page = await other.Get("User/CustomerApi.aspx");
        // A salesperson not listed for this page is redirected to index.aspx.
        Assert.Equal(HttpStatusCode.Redirect, page.StatusCode);
        Assert.EndsWith("/index.aspx", page.Headers.Location.ToString());
    }

    [Fact]
    public async Task QuoteApprovalBuysTheStoneAndRejectionMailsTheCustomer()
    {
        var (site, _) = await Sales.LogIn();
        // Only this salesperson is allowed to approve quotes.
        var (approver, me) = await Sales.LogIn(set: "QAPPROVE_ALLOW = 1");
        // The menu offers quote approval to a salesperson allowed to approve quotes only.
        Assert.Contains("\"QuoteList.aspx", await (await approver.Get("User/QuoteList.aspx")).Content.ReadAsStringAsync());
        Assert.DoesNotContain("\"QuoteList.aspx", await (await site.Get("User/ClientQuoteList.aspx")).Content.ReadAsStringAsync());

        long client = Sales.Client(me, "Quoting Co");
        string email = (string)Db.Scalar("SELECT EMAIL_ID FROM USER_MAS WHERE USER_ID = @u", ("@u", client));
        string approved = Sales.Stone(), rejected = Sales.Stone();
        // Both quotes are pending and made today.
        long qa = Sales.Quote(client, approved), qr = Sales.Quote(client, rejected);
        Assert.Contains(approved, await approver.Call("QuoteList", "GetQuoteList", new { }));
        Assert.Contains(rejected, await approver.Call("SpecialQuoteList", "GetQuoteList", new { }));     // quoted today

        // A counter offer puts the quote on the second desk's list.
        Assert.Equal("SUCCESS", await approver.Call("QuoteList", "UpdateQuoteList", new { Qid = qa.ToString(), QResponse = "31.5 possible" }));
        Assert.Contains(approved, await approver.Call("Quote_list_2nd", "GetQuoteList", new { }));
        // The rejected stone got no counter offer, so it stays off the second desk's list.
        Assert.DoesNotContain(rejected, await approver.Call("Quote_list_2nd", "GetQuoteList", new { }));

        // Confirming is expected to set the quote to Confirm, record an approval by the approver,
        // take the stone off sale (STATUS 0), and add a buy order (type B) for the client.
        Assert.Equal("SUCCESS", await approver.Call("QuoteList", "ConfirmQuoteNEW", new { Qid = qa.ToString(), Stone = approved, User = client, salesmanname = "", comment = "" }));
        Assert.Equal("Confirm", Db.Scalar("SELECT ORDER_STATUS FROM ORDER_STONE WHERE SRNO = @q", ("@q", qa)));
        Assert.Equal(1L, Db.Scalar("SELECT COUNT(*) FROM QUOTE_APPROVE WHERE QUOTE_ID = @q AND USER_ID = @u AND APPROVE_STATUS = 'Yes'", ("@q", qa), ("@u", me)));
        Assert.Equal(0, Convert.ToInt32(Db.Scalar("SELECT STATUS FROM STOCK WHERE PACKET_NO = @p", ("@p", approved))));
        Assert.Equal(1L, Db.Scalar("SELECT COUNT(*) FROM ORDER_STONE WHERE PACKET_NO = @p AND USER_ID = @u AND ORDER_TYPE = 'B'", ("@p", approved), ("@u", client)));
        // The stone is sold: the quote is not confirmed twice.
        Assert.Equal("Stone is not available.", await approver.Call("QuoteList", "ConfirmQuoteNEW", new { Qid = qa.ToString(), Stone = approved, User = client, salesmanname = "", comment = "" }));

        // Rejecting is expected to cancel the quote, record Reject, and leave the stone on sale
        // (STATUS 1).
        Assert.Equal("SUCCESS", await approver.Call("QuoteList", "RejectQuote", new { Qid = qr.ToString(), Stone = rejected, User = client }));
        Assert.Equal("Cancel", Db.Scalar("SELECT ORDER_STATUS FROM ORDER_STONE WHERE SRNO = @q", ("@q", qr)));
        Assert.Equal("Reject", Db.Scalar("SELECT APPROVE_STATUS FROM QUOTE_APPROVE WHERE QUOTE_ID = @q", ("@q", qr)));
        Assert.Equal(1, Convert.ToInt32(Db.Scalar("SELECT STATUS FROM STOCK WHERE PACKET_NO = @p", ("@p", rejected))));
        // Waits for a kept mail to the client with the rejection subject, or fails after 30 s.
        await Sales.Kept("mail", email, "Subject: Regarding your quote has been rejected");
        // An unknown packet gives "NO_RECORD".
        Assert.Equal("NO_RECORD", await approver.Call("QuoteList", "GetPoupAttempData", new { PacketNo = "NONE", USER_ID = client.ToString() }));
        Assert.Contains("Reject", await approver.Call("QuoteList", "GetPoupAttempData", new { PacketNo = rejected, USER_ID = client.ToString() }));
    }

    [Fact]
    public async Task BnJaDistributionSharesTheStockAndExports()
    {
        var (site, _) = await Sales.LogIn(102097);
        // Three stones make sure there is something to share out.
        for (int i = 0; i < 3; i++) Sales.Stone();
        // n counts every available stage-A stone in the table, including other tests' stones, and
        // a null stage counts as A.
        int n = Convert.ToInt32(Db.Scalar("SELECT COUNT(*) FROM STOCK WHERE STATUS = 1 AND IFNULL(STAGE, 'A') = 'A'"));
        Assert.Equal("Success", await site.Call("SetBnJmlPriority", "UPDATE_JA_BN_DISTRIBUTION", new { BN_PER = "50", JA_PER = "25", PRIORITY_TO = "JA" }));
        // JA gets 25 percent and BN plus JA 75 percent, rounded half away from zero. Example: n =
        // 10 gives 2.5, so JA holds 3, and 7.5, so BN plus JA hold 8.
        Assert.Equal(Math.Round(n * 0.25, MidpointRounding.AwayFromZero), Convert.ToDouble(Db.Scalar("SELECT COUNT(*) FROM STOCK WHERE FTP_SITE = 'JA'")));
        Assert.Equal(Math.Round(n * 0.75, MidpointRounding.AwayFromZero), Convert.ToDouble(Db.Scalar("SELECT COUNT(*) FROM STOCK WHERE FTP_SITE IN ('BN', 'JA')")));
        // A share that is not a number gives "FAIL".
        Assert.Equal("FAIL", await site.Call("SetBnJmlPriority", "UPDATE_JA_BN_DISTRIBUTION", new { BN_PER = "half", JA_PER = "25", PRIORITY_TO = "JA" }));
        await Sales.AssertXlsx(site, "Files/Stock/" + await site.Call("SetBnJmlPriority", "ShareStock", new { }));
    }

    [Fact]
    public async Task QuamevikReportListsTheSuppliersStones()
    {
        var (site, _) = await Sales.LogIn();
        string quamevik = Sales.Stone(), other = Sales.Stone();
        // Only the stone with this supplier name should be in the report.
        Db.Scalar("UPDATE STOCK SET SUPPLIER_NAME = 'QUAMEVIK' WHERE PACKET_NO = @p", ("@p", quamevik));
        string report = await site.Call("User_quamevikReport", "GetNotification", new { });
        Assert.Contains(quamevik, report);
        Assert.DoesNotContain(other, report);
    }

    // The page sends "SP_SEStageNotOnSMandEC'E'" (no space before the argument), which SQL Server runs and the SQL
    // Server stand-in does not yet turn into a CALL.
    [Fact]
    public async Task StageReportListsStonesOnNoMemo()
    {
        var (site, me) = await Sales.LogIn();
        string free = Sales.Stone(), memo = Sales.Stone();
        // Both stones are put on stage E.
        Db.Scalar("UPDATE STOCK SET STAGE = 'E' WHERE PACKET_NO IN (@a, @b)", ("@a", free), ("@b", memo));
        // The memo stone gets an order of type SM, which keeps it off the stage list.
        Db.Scalar("INSERT INTO ORDER_STONE (PACKET_NO, USER_ID, ORDER_TYPE) VALUES (@p, @u, 'SM')", ("@p", memo), ("@u", me));

        string stage = await site.Call("StageStone", "GetData", new { Stage = "E" });
        Assert.Contains(free, stage);
        Assert.DoesNotContain(memo, stage);
        string file = await site.Call("StageStone", "ExcelExport", new { Stage = "E" });
        // The export answers with a file name under Files/UploadStock/SummaryStock.
        await Sales.AssertXlsx(site, "Files/UploadStock/SummaryStock/" + file);
    }

    [Fact]
    public async Task RapnetRemovalPolicyDeletesTheLotAtRapnet()
    {
        var (site, _) = await Sales.LogIn();
        RapnetTests.Credentials();
        string packet = Sales.Stone();
        // The policy removes the stone for 24 hours, both at Rapnet and from the website.
        var args = new { PACKET_NO = packet, HOURS = 24, FROMREMOVE = "RAPNET", REMOVEFROMWEBSITE = 1, APPROVEDBY = "Boss", COMPANY = 1, COMMENT = "client hold" };

        Assert.Equal("Success", await site.Call("rapnetpolicy", "SavePolicyPacket", args));
        // Exactly one recorded Rapnet call is a DeleteLots for this packet alone.
        Assert.Single(StandIn.Calls("rapnet", "\"operation\":\"DeleteLots\"", "\"lots\":[\"" + packet + "\"]"));
        string now = await site.Call("rapnetpolicy", "StonePolicy", new { TYPEDATA = "" });
        Assert.Contains(packet, now);
        Assert.Contains(packet, await site.Call("rapnetpolicy", "GetPacketDetail", new { PACKET_NO = packet }));
        // Removed from the website: out of a customer's search while the policy lasts.
        var (customer, _) = await Stock.Customer();
        // While the policy lasts, a customer's count for this packet is "0".
        Assert.Equal("0", await customer.Method("jquerypagemethod.aspx/CountStock", new { WhereCon = Stock.InPackets(packet) }));
        await customer.Method("jquerypagemethod.aspx/SetSessionSearch", new { WhereCon = Stock.InPackets(packet), value = "", ActiveField = "" });
        // The same packet set as the customer's search leaves the grid empty.
        Assert.Equal("NO_RECORD", await customer.Grid("FULL"));

        // MAX(SEQ_NO) picks the newest policy row for the stone.
        long seq = Convert.ToInt64(Db.Scalar("SELECT MAX(SEQ_NO) FROM REMOVE_UPLOAD_POLICY WHERE PACKET_NO = @p", ("@p", packet)));
        Assert.Equal("Success", await site.Call("rapnetpolicy", "DeleteStonePolicy", new { SEQ_NO = seq.ToString() }));
        Assert.DoesNotContain(packet, await site.Call("rapnetpolicy", "StonePolicy", new { TYPEDATA = "" }));
        // Once the policy is deleted, the stone is back in the customer's count.
        Assert.Equal("1", await customer.Method("jquerypagemethod.aspx/CountStock", new { WhereCon = Stock.InPackets(packet) }));
        // A stone is taken off twice at most.
        Assert.Equal("Success", await site.Call("rapnetpolicy", "SavePolicyPacket", args));
        // The first save above and the one just before were both taken, so this third one is
        // refused.
        Assert.Equal("MoreThanTwoAttempt", await site.Call("rapnetpolicy", "SavePolicyPacket", args));
    }

    [Fact]
    public async Task AnnouncementsAndPushToEveryDevice()
    {
        var (site, me) = await Sales.LogIn();
        string text = "Sale " + Guid.NewGuid().ToString("N")[..6], android = "tok" + Guid.NewGuid().ToString("N")[..8], iphone = "ab12cd34";
        // One Android and one iPhone device are logged for this salesperson, each with its own
        // token.
        Db.Scalar("INSERT INTO USER_LOG (USER_ID, LOG_TYPE, LOGIN_TIME, UDID) VALUES (@u, 'ANDROID', NOW(), @a), (@u, 'IPHONE', NOW(), @i)", ("@u", me), ("@a", android), ("@i", iphone));

        // INSERT=1 with SEQ_NO 0 adds a new announcement whose date range covers today.
        Assert.Equal("Success", await site.CallGet("User/UserNotification.aspx/SaveNotification",
            $"INSERT=1&SEQ_NO=0&txtNotification={text}&txtFromDate=01-01-2020&txtToDate=31-12-2099&IMAGE_PATH=&ISIMAGE=0&ISSLIDER=0&IS_DEFAULT_SLIDER=0&SliderSeq="));
        Assert.Contains(text, await site.Call("UserNotification", "GetNotification", new { id = "", TYPES = "ACTIVE" }));   // shown today
        // DECRIPTION is the column name as it stands. The unique text finds this run's row.
        long seq = Convert.ToInt64(Db.Scalar("SELECT SEQ_NO FROM ANNOUNCEMENT WHERE DECRIPTION = @t", ("@t", text)));
        Assert.Equal("Success", await site.Call("UserNotification", "DeleteNotification", new { id = seq.ToString() }));
        // Once deleted, the announcement is not even in the ALL list.
        Assert.DoesNotContain(text, await site.Call("UserNotification", "GetNotification", new { id = "", TYPES = "ALL" }));

        await site.Call("UserNotification", "SendNotificationMail", new { msg = text, Title = "News" });
        // Waits for a kept push to the "/fcm/send" path that carries the Android token and the
        // text.
        await Sales.Kept("push", "/fcm/send", android, text);
        await Sales.Kept("push", "apns", text);
        // SENDING_STATUS 1 is expected once the message is sent.
        Assert.Equal(1, Convert.ToInt32(Db.Scalar("SELECT SENDING_STATUS FROM NOTIFICATION_INFO WHERE MESSAGE = @t", ("@t", text))));
    }

    [Fact]
    public async Task SliderImagesAreSavedListedAndTakenOff()
    {
        var (site, _) = await Sales.LogIn();
        string text = "Slide " + Guid.NewGuid().ToString("N")[..6];
        // The search criteria "SHAPE=BR" is sent escaped as SHAPE%3DBR.
        Assert.Equal("Success", await site.CallGet("User/SliderUpload.aspx/SaveNotification",
            $"INSERT=1&SEQ_NO=0&DESCRIPTION={text}&txtFromDate=01-01-2020&txtToDate=31-12-2099&IMAGE_PATH=s.jpg&SEARCH_CRITERIA=SHAPE%3DBR&DASHBOARD=1&PRIORITY=1&EXCLUSIVE=0"));
        Assert.Contains(text, await site.Call("SliderUpload", "GetNotification", new { id = "", TYPES = "ACTIVE" }));
        long seq = Convert.ToInt64(Db.Scalar("SELECT SEQ_NO FROM SLIDER_PAGE WHERE DESCRIPTION = @t", ("@t", text)));
        // A file named after the slide is placed in site/Media/Slider so the delete call has
        // something to remove.
        string image = System.IO.Path.Combine(AppContext.BaseDirectory, "../../../../site/Media/Slider", text + ".jpg");
        System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(image));
        System.IO.File.WriteAllText(image, "jpg");
        // Deleting the image is expected to remove the file and blank IMAGE_NAME, while the slide
        // row stays until DeleteNotification.
        Assert.Equal("Success", await site.CallGet("User/SliderUpload.aspx/DeleteImageMediaMaster", $"Srno={seq}&Image={Uri.EscapeDataString(text)}.jpg"));
        Assert.False(System.IO.File.Exists(image));
        Assert.Equal("", Db.Scalar("SELECT IMAGE_NAME FROM SLIDER_PAGE WHERE SEQ_NO = @s", ("@s", seq)));
        Assert.Equal("Success", await site.Call("SliderUpload", "DeleteNotification", new { id = seq.ToString() }));
        Assert.DoesNotContain(text, await site.Call("SliderUpload", "GetNotification", new { id = "", TYPES = "ALL" }));
    }

    [Fact]
    public async Task UsaAndHongKongPacketsComeFromThePartnersApis()
    {
        var (site, _) = await Sales.LogIn(102097);
        Assert.Equal(HttpStatusCode.OK, (await site.Get("User/User_USAOrHKPacketInfo.aspx")).StatusCode);
        // One HK packet and two US packets, each with a random suffix.
        string a = "HK" + Guid.NewGuid().ToString("N")[..6], b = "US" + Guid.NewGuid().ToString("N")[..6], c = "US" + Guid.NewGuid().ToString("N")[..6];
        // Builds the page's arguments for a location and type. The optional values are the
        // own-transfer flag and the start date.
        object Args(string location, string type, string onTransactionRecord = "1", string from = "01-01-2030") => new { PacketNos = a + "," + b + "," + c,
            Location = location, Type = type, chkOnTranRecord = onTransactionRecord, FromDate = from, ToDate = "31-01-2030", Days = "ALL", Xlab = "0" };

        // The partners hold a and b in Hong Kong, have sold b in the USA on 15-01-2030 and hold c there (their stand-in answers from its state).
        foreach (string p in new[] { a, b }) StandIn.SetPartner("hk", p, new() { ["status"] = "held", ["by"] = "partner" });
        StandIn.SetPartner("usa", b, new() { ["status"] = "sold", ["by"] = "partner", ["user_from"] = "USA Customer", ["time"] = "2030-01-15T10:00:00.000Z" });
        StandIn.SetPartner("usa", c, new() { ["status"] = "held", ["by"] = "partner", ["user_from"] = "USA Holder" });

        var hk = JsonDocument.Parse(await site.Call("User_USAOrHKPacketInfo", "GetUserSalesData", Args("HK", "STOCK"))).RootElement;
        // The PacketNo column's position is looked up in storeFieldName, then read from each grid
        // row. a and b are expected in that order.
        Assert.Equal(new[] { a, b }, hk.GetProperty("gridData").EnumerateArray().Select(r => r[Array.IndexOf(hk.GetProperty("storeFieldName").EnumerateArray().Select(c => c.GetString()).ToArray(), "PacketNo")].GetString()));
        Assert.Contains("USA Customer", await site.Call("User_USAOrHKPacketInfo", "GetUserSalesData", Args("USA", "SALE")));
        // A start date after the USA sale leaves the buyer out.
        Assert.DoesNotContain("USA Customer", await site.Call("User_USAOrHKPacketInfo", "GetUserSalesData", Args("USA", "SALE", from: "16-01-2030")));
        // Without the partners' own transfers the USA list still holds the partner's USA stones.
        Assert.Contains("USA Holder", await site.Call("User_USAOrHKPacketInfo", "GetUserSalesData", Args("USA", "STOCK", "0")));
        // The ALL export answers with a file name under Files/Stock.
        await Sales.AssertXlsx(site, "Files/Stock/" + await site.Call("User_USAOrHKPacketInfo", "ShareStock", Args("ALL", "STOCK")));

        var (other, _) = await Sales.LogIn();
        // A salesperson not listed for this page is redirected.
        Assert.Equal(HttpStatusCode.Redirect, (await other.Get("User/User_USAOrHKPacketInfo.aspx")).StatusCode);
    }

    [Fact]
    public async Task MediaAvailabilityReportIsMailedAsExcel()
    {
        var (site, _) = await Sales.LogIn(102097);
        Sales.Stone("BR", 1.5m);
        // The report reads every stone on sale and its carats; stones that other tests left without carats count as 0 ct.
        Db.Scalar("UPDATE STOCK SET CTS = 0 WHERE CTS IS NULL");
        // The menu on TermsCondition.aspx links to the video status page.
        Assert.Contains("../CheckVideoStatus.aspx", await (await site.Get("User/TermsCondition.aspx")).Content.ReadAsStringAsync());
        // Click posts the page's form with Button2 as the clicked button.
        Assert.Equal(HttpStatusCode.OK, (await Sales.Click(site, "CheckVideoStatus.aspx", "Button2")).StatusCode);

        string mail = await Sales.Kept("mail", "reports@mailer.example", "Images & Videos Not Uploaded");
        Assert.Contains("Image_Video_Status_Summary_", mail);
        // After mailing, no summary file is left in Files/Download.
        Assert.Empty(System.IO.Directory.GetFiles(System.IO.Path.Combine(AppContext.BaseDirectory, "../../../../site/Files/Download"), "Image_Video_Status_Summary_*"));
    }

    [Fact]
    public async Task SalespersonMenuFollowsTheUsersRights()
    {
        var (boss, _) = await Sales.LogIn(102097);
        string menu = await (await boss.Get("User/TermsCondition.aspx")).Content.ReadAsStringAsync();
        // The fixed-id salesperson's menu links to each of these reports.
        foreach (string page in new[] { "ShowStoneReport", "MySalesReport", "PerfomaReport", "User_USAOrHKPacketInfo", "SetBnJmlPriority", "PendingBillReport" })
            Assert.Contains($"\"{page}.aspx", menu);
        // Every page of the salesperson tools is there for it.
        foreach (string page in new[] { "QuoteList", "Quote_list_2nd", "SpecialQuoteList", "ClientQuoteList", "User_SalesQuoteReport", "User_ClientDirectory",
                     "viewdetail", "ShowStoneReport", "MyStonesInShow", "MySalesReport", "PerfomaReport", "PendingBillReport", "CustomerApi",
                     "User_USAOrHKPacketInfo", "SetBnJmlPriority", "StageStone", "User_quamevikReport", "rapnetpolicy", "UserNotification", "SliderUpload" })
            Assert.Equal(HttpStatusCode.OK, (await boss.Get($"User/{page}.aspx")).StatusCode);

        var (site, me) = await Sales.LogIn();
        menu = await (await site.Get("User/TermsCondition.aspx")).Content.ReadAsStringAsync();
        Assert.Contains("\"User_ClientDirectory.aspx", menu);
        Assert.Contains("\"ClientQuoteList.aspx", menu);
        // A new salesperson with no clients or sales sees neither of these pages.
        Assert.DoesNotContain("\"SetBnJmlPriority.aspx", menu);
        Assert.DoesNotContain("\"MySalesReport.aspx", menu);
        // A salesperson with clients and sales in the sales report sees the reports.
        Sales.Client(me);
        // One sale today under this salesperson's display name, the name the report matches on.
        Db.Scalar("INSERT INTO SALES_REPORT_DATA (TRANS_DATE, SALESMAN_NAME, NET_VALUE) SELECT CURDATE(), DISPLAY_NAME, 1 FROM USER_MAS WHERE USER_ID = @u", ("@u", me));
        // A fresh login, so the menu is built from a new session that sees the new client and
        // sale.
        var again = new Site();
        Assert.Equal("USER", await again.LogIn((string)Db.Scalar("SELECT EMAIL_ID FROM USER_MAS WHERE USER_ID = @u", ("@u", me))));
        menu = await (await again.Get("User/TermsCondition.aspx")).Content.ReadAsStringAsync();
        Assert.Contains("\"MySalesReport.aspx", menu);
        Assert.Contains("\"PendingBillReport.aspx", menu);
    }

    // The show report's export reads the stones through the stock grid's SP_GET_WEB_STOCK.
    [Fact]
    public async Task ShowListsAreMailedAsExcel()
    {
        var (site, me) = await Sales.LogIn();
        string email = (string)Db.Scalar("SELECT EMAIL_ID FROM USER_MAS WHERE USER_ID = @u", ("@u", me));
        string show = "Show " + Guid.NewGuid().ToString("N")[..6], packet = Sales.Stone();
        // The basket row is added directly, with MAIL_STATUS left to the export.
        Db.Scalar("INSERT INTO SHOW_BASKET_STONES_MASTER (SHOW_NAME, PACKET_NO) VALUES (@s, @p)", ("@s", show), ("@p", packet));

        Assert.Equal("Success", await site.Call("ShowStoneReport", "ExportShowReportData", new { ShowName = show, SelectedPacketNo = packet, PacketNos = $"'{packet}'" }));
        await Sales.Kept("mail", email, "TradeShow Stone(s) List");
        // Mailing the list sets MAIL_STATUS to 1 for the stone.
        Assert.Equal(1, Convert.ToInt32(Db.Scalar("SELECT MAIL_STATUS FROM SHOW_BASKET_STONES_MASTER WHERE PACKET_NO = @p", ("@p", packet))));
        // A stone sold since it went into the basket is not mailed.
        Db.Scalar("UPDATE STOCK SET STATUS = 0 WHERE PACKET_NO = @p", ("@p", packet));
        Assert.Equal("No records found", await site.Call("ShowStoneReport", "ExportShowReportData", new { ShowName = show, SelectedPacketNo = packet, PacketNos = $"'{packet}'" }));
    }
}
