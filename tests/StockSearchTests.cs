/*
 * Drives the running site over HTTP as a logged-in customer and checks search, lists, totals,
 * exports, mails, saved searches and notes against rows the tests seed themselves. The Stock
 * helpers add stones under a fresh random shape, so counts and grids can be filtered down to a
 * test's own stones whatever else the tables hold. They also open a customer session, call page
 * methods and unwrap their "d" answer, read a column of the results grid, and poll a mail folder
 * for what the site sent. Grid tests usually store a condition in the session with
 * SetSessionSearch first, then ask the grid for rows.
 */
using System;
using System.Linq;
using System.Net;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xunit;

/// <summary>Stones for the stock tests, each test with a shape of its own.</summary>
public static class Stock
{
    /// <summary>
    /// "T" plus the first ten hex digits of a new GUID, upper-cased, gives an 11-character shape
    /// that no other stone is expected to share, so a SHAPE filter keeps only this test's stones.
    /// </summary>
    public static string NewShape() => "T" + Guid.NewGuid().ToString("N").Substring(0, 10).ToUpper();

    /// <summary>
    /// The tests expect status 1 to be searchable stock, status 2 with price stage "NEW" to be a
    /// new arrival, status 0 to be left out of search and counts, and status 9 to be non-certified
    /// stock.
    /// </summary>
    public static string Add(string shape, decimal cts, int status = 1, string priceStage = null)
    {
        // The packet number is also written as REPORT_NO (both take @p). That is why certificate
        // and image files keyed by report number can be uploaded under the packet number.
        string packet = "P" + Guid.NewGuid().ToString("N").Substring(0, 12).ToUpper();
        // INT_STAGE is 'UC' only when the price stage is 'UP'. A null stage makes the comparison
        // null, so IF gives 'A'. A rate of 10000 at -20 discount gives a net rate of 8000, and
        // NET_VALUE is 8000 times the carats: 1 and 2 carats give 8000 and 16000, summed to 24000
        // in the totals test.
        Db.Scalar("INSERT INTO STOCK (PACKET_NO, REPORT_NO, LAB, SHAPE, CTS, COLOR, PURITY, STATUS, PRICE_STAGE, INT_STAGE, RATE, DISC_PER, NET_RATE, NET_VALUE) " +
                  "VALUES (@p, @p, 'GIA', @s, @c, 'E', 'VS1', @st, @ps, IF(@ps = 'UP', 'UC', 'A'), 10000, -20, 8000, 8000 * @c)",
                  ("@p", packet), ("@s", shape), ("@c", cts), ("@st", status), ("@ps", priceStage));
        return packet;
    }

    /// <summary>A customer logged in on a new session.</summary>
    public static async Task<(Site site, string email)> Customer()
    {
        // A new Site means a new cookie container, so every call opens a separate session; the
        // saved-search test relies on this to act as a second user.
        var site = new Site();
        site.Cookies.PerDomainCapacity = 50; // a browser keeps the grid's cookies beside the session's (.NET's default keeps 20)
        string email = Db.NewUser();
        // A failed log-in stops the test here, before any stone or page is checked.
        Assert.Equal("USER", await site.LogIn(email));
        return (site, email);
    }

    /// <summary>
    /// The anonymous object's property names go into the JSON as written, so they must match the
    /// page method's parameters. ToString on the "d" element gives a string's text unquoted, but an
    /// object or array as raw JSON, which callers parse again.
    /// </summary>
    public static async Task<string> Method(this Site site, string path, object args)
        => JsonDocument.Parse(await site.PageMethod(path, JsonSerializer.Serialize(args))).RootElement.GetProperty("d").ToString();

    /// <summary>The results grid's page method; the stones' JSON (or NO_RECORD).</summary>
    public static async Task<string> Grid(this Site site, string type, string sort = "", int start = 0, int end = 0, string where = "")
        => (await site.Method("User/searchresult.aspx/GetWebStockData", new
        {
            // The answer may carry more sections after "$&$". Only the first is kept: the grid
            // JSON or a word such as NO_RECORD or REDIRECT. If the separator is absent, the whole
            // answer comes back.
            FormName = "SEARCH", Currency = "0", SType = type, WhereCondition = where, StartIndex = start.ToString(),
            End = end.ToString(), SortBy = sort, ShowFinalCalc = "false", QueryStage = ""
        })).Split("$&$")[0];

    /// <summary>A column of the grid's stones.</summary>
    public static string[] Column(string grid, string column)
    {
        // Parsing throws when the grid answered with a bare word such as NO_RECORD, so only call
        // this on a grid that found stones.
        var o = JsonDocument.Parse(grid).RootElement;
        // Columns[0][2] holds the field names as one comma list; the position of the asked name
        // picks the cell from each row. For the list "X,PACKET_NO,Y", PACKET_NO gives 1. A missing
        // name gives -1 and the row lookup throws.
        int i = o.GetProperty("Columns")[0][2].GetString().Split(',').ToList().IndexOf(column);
        return o.GetProperty("DataSource").EnumerateArray().Select(r => r[i].GetString()).ToArray();
    }

    /// <summary>
    /// The condition is appended to others, hence the leading " AND", and its quotes are doubled.
    /// Shape T1 gives " AND SHAPE IN (''T1'')".
    /// </summary>
    public static string InShape(string shape) => " AND SHAPE IN (''" + shape + "'')";

    /// <summary>
    /// InPackets("A", "B") gives " AND PACKET_NO IN (''A'',''B'')"; a single packet needs no
    /// separator.
    /// </summary>
    public static string InPackets(params string[] packets) => " AND PACKET_NO IN (''" + string.Join("'',''", packets) + "'')";

    /// <summary>The raw text of the mail to <paramref name="to"/> with this subject that the SMTP stand-in kept (null if none).</summary>
    public static async Task<string> Mail(string to, string subject, string having = "")
    {
        // Walks from the build output folder, three levels below the test project, up to the
        // folder above it; a different output layout would miss the mail folder.
        string dir = System.IO.Path.Combine(AppContext.BaseDirectory, "../../../../run/mail");
        // Polls up to 40 times, 250 ms apart, so about ten seconds, with the delay after every
        // pass. A missing folder counts as empty, and null comes back when nothing matches in
        // time.
        for (int i = 0; i < 40; i++, await Task.Delay(250))
            foreach (string eml in System.IO.Directory.Exists(dir) ? System.IO.Directory.GetFiles(dir, "*.eml") : new string[0])
            {
                string text = System.IO.File.ReadAllText(eml);
                // Recipient and subject are substring matches, so a subject that merely starts
                // with the asked text also matches.
                if (!text.Contains(to) || !text.Contains("Subject: " + subject)) continue;
                // Each base64 part is found by the line naming the encoding, its header lines and
                // the blank line. The encoded lines after it are decoded and appended, so searches
                // see the text of bodies and attachments, such as a certificate's contents.
                foreach (Match m in Regex.Matches(text, "base64\r?\n(?:[^\r\n]+\r?\n)*\r?\n([A-Za-z0-9+/=\r\n]+)"))
                    text += System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(m.Groups[1].Value.Replace("\r", "").Replace("\n", "")));
                // Mails that match recipient and subject but lack the asked text are passed over,
                // and polling goes on.
                if (text.Contains(having)) return text;
            }
        return null;
    }
}

public class StockSearchTests
{
    /// <summary>
    /// Reloads the dashboard on every call and takes the text of the element whose id ends in "_"
    /// plus the given id. A missing element yields "", which makes int.Parse throw in the caller.
    /// </summary>
    static async Task<string> Count(Site site, string id)
    {
        string html = await (await site.Get("User/dashboard.aspx")).Content.ReadAsStringAsync();
        return Regex.Match(html, "id=\"[^\"]*_" + id + "\">([^<]*)<").Groups[1].Value;
    }

    [Fact]
    public async Task DashboardCountsTheStonesAndTheUsersLists()
    {
        var (site, email) = await Stock.Customer();
        // Baselines are read before seeding, because stones of other tests count too; only the
        // change is asserted.
        int stock = int.Parse(await Count(site, "lblTotalSearchInventory")), arrivals = int.Parse(await Count(site, "lblNewArrivalCount"));
        string shape = Stock.NewShape();
        // Two status-1 stones and one new arrival: the stock total should rise by 2 and arrivals
        // by 1. The status-0 stone should move neither.
        string p1 = Stock.Add(shape, 1), p2 = Stock.Add(shape, 2);
        Stock.Add(shape, 3, 2, "NEW");
        Stock.Add(shape, 4, 0);
        Db.Scalar("INSERT INTO CART_STONE (USER_ID, PACKET_NO, TYPE) VALUES (@u, @p, 'CART')", ("@u", Db.UserId(email)), ("@p", p1));
        // Both rows are of type 'Q', which the dashboard is expected to count as two quotes.
        Db.Scalar("INSERT INTO ORDER_STONE (USER_ID, PACKET_NO, ORDER_TYPE) VALUES (@u, @p, 'Q'), (@u, @p2, 'Q')", ("@u", Db.UserId(email)), ("@p", p1), ("@p2", p2));

        Assert.Equal(stock + 2, int.Parse(await Count(site, "lblTotalSearchInventory")));
        Assert.Equal(arrivals + 1, int.Parse(await Count(site, "lblNewArrivalCount")));
        Assert.Equal("1", await Count(site, "lblCartCount"));
        // DashbordContinue answers an object, so Method returns it as JSON text, parsed here.
        var refresh = JsonDocument.Parse(await site.Method("User/dashboard.aspx/DashbordContinue", new { })).RootElement;
        Assert.Equal("2", refresh.GetProperty("lblQuoteList").GetString());
        // office # quotes # holds # cart # watch list
        var counts = await site.Http.SendAsync(new System.Net.Http.HttpRequestMessage(System.Net.Http.HttpMethod.Get, "jquerypagemethod.aspx/GetStatusIndicationCount")
        { Content = new System.Net.Http.StringContent("", System.Text.Encoding.UTF8, "application/json") });
        Assert.Contains("\"0#2#0#1#0\"", await counts.Content.ReadAsStringAsync());
    }

    [Fact]
    public async Task PagesOfTheUserAreaSendAVisitorWithoutASessionHome()
    {
        // No log-in, so no session cookie. The client does not follow redirects, so the 302 itself
        // can be checked.
        var site = new Site();
        foreach (string page in new[] { "User/dashboard.aspx", "User/SearchCriteria.aspx", "User/searchresult.aspx" })
        {
            var answer = await site.Get(page);
            Assert.Equal(HttpStatusCode.Redirect, answer.StatusCode);
            Assert.EndsWith("index.aspx", answer.Headers.Location.ToString());
        }
        // Without a session, the grid's page method answers "REDIRECT" instead of a redirect
        // response.
        Assert.Equal("REDIRECT", await site.Grid("FULL"));

        // A visitor's dashboard is the search page.
        var visitor = new Site();
        // A visitor account still logs in with the answer "USER"; only its dashboard differs.
        Assert.Equal("USER", await visitor.LogIn(Db.NewUser("VISITOR")));
        var dashboard = await visitor.Get("User/dashboard.aspx");
        Assert.EndsWith("searchdiamond.aspx", dashboard.Headers.Location.ToString());
        Assert.Contains("Search stones", await (await visitor.Get("User/searchdiamond.aspx")).Content.ReadAsStringAsync());
    }

    [Fact]
    public async Task SearchByShapeAndSizeFindsExactlyTheMatchingStonesSortedAndPaged()
    {
        var (site, email) = await Stock.Customer();
        string salesman = Db.NewUser("SALESMAN");
        // Sets the customer's SALESMAN_CODE to the salesman's user id, so the search mail below is
        // addressed to that salesman.
        Db.Scalar("UPDATE USER_MAS SET SALESMAN_CODE = @s WHERE EMAIL_ID = @e", ("@s", Db.UserId(salesman)), ("@e", email));
        string shape = Stock.NewShape();
        // Three stones fall inside 1 to 2 carats. The 0.5 carat stone is below the range, the 1.2
        // carat stone has status 0, and the 1.3 carat stone has another shape, so the count must
        // be 3.
        string small = Stock.Add(shape, 1.1m), mid = Stock.Add(shape, 1.5m), big = Stock.Add(shape, 1.9m);
        Stock.Add(shape, 0.5m);
        Stock.Add(shape, 1.2m, 0);
        Stock.Add(Stock.NewShape(), 1.3m);
        string where = Stock.InShape(shape) + " AND CTS >= 1 AND CTS <= 2";

        Assert.Equal("3", await site.Method("jquerypagemethod.aspx/CountStock", new { WhereCon = where }));
        Assert.Equal("SUCCESS", await site.Method("jquerypagemethod.aspx/SetSessionSearch", new { WhereCon = where, value = shape, ActiveField = "{}" }));
        // Start 1 and end 2 ask for the first two rows in descending carats: 1.9 then 1.5.
        // TotalCnt still counts all 3. Rows 3 to 4 then hold only the 1.1 carat stone, so the
        // indexes are 1-based and inclusive.
        string first = await site.Grid("FULL", "CTS DESC", 1, 2);
        Assert.Equal(new[] { big, mid }, Stock.Column(first, "PACKET_NO"));
        Assert.Equal(3, JsonDocument.Parse(first).RootElement.GetProperty("TotalCnt").GetInt32());
        Assert.Equal(new[] { small }, Stock.Column(await site.Grid("FULL", "CTS DESC", 3, 4), "PACKET_NO"));
        // The search is logged with the stones it found, and the customer's salesperson hears of it.
        Assert.NotNull(await Stock.Mail(salesman, "Regarding stone(s) stock search by your customer", "has Search Stock " + shape));
        long logged = 0;
        // The search log can lag behind the answer, so the count is polled up to 20 times, 250 ms
        // apart, stopping once it reaches the three stones found.
        for (int i = 0; i < 20 && logged < 3; i++, await Task.Delay(250))
            logged = Convert.ToInt64(Db.Scalar("SELECT COUNT(*) FROM STOCK_SEARCH WHERE USER_ID = @u", ("@u", Db.UserId(email))));
        Assert.Equal(3L, logged);
    }

    [Fact]
    public async Task ASearchThatFindsNothingSaysSo()
    {
        var (site, _) = await Stock.Customer();
        // A fresh shape that no stone has, so the stored search matches nothing.
        await site.Method("jquerypagemethod.aspx/SetSessionSearch", new { WhereCon = Stock.InShape(Stock.NewShape()), value = "", ActiveField = "" });
        Assert.Equal("NO_RECORD", await site.Grid("FULL"));
    }

    [Fact]
    public async Task ListsShowTheirOwnStonesWhateverTheLastSearch()
    {
        var (site, email) = await Stock.Customer();
        string shape = Stock.NewShape();
        string stock = Stock.Add(shape, 1), arrival = Stock.Add(shape, 1, 2, "NEW"), upcoming = Stock.Add(shape, 1, 2, "UP");
        Db.Scalar("INSERT INTO CART_STONE (USER_ID, PACKET_NO, TYPE) VALUES (@u, @p, 'CART')", ("@u", Db.UserId(email)), ("@p", stock));
        // A stored search that matches nothing; the lists below must show their stones regardless.
        await site.Method("jquerypagemethod.aspx/SetSessionSearch", new { WhereCon = Stock.InShape("NONE"), value = "", ActiveField = "" });

        // NEWA finds the "NEW" stone and UPCOM the "UP" stone, each narrowed to this shape. CART
        // takes the user's own cart row without any condition.
        Assert.Equal(new[] { arrival }, Stock.Column(await site.Grid("NEWA", where: Stock.InShape(shape)), "PACKET_NO"));
        Assert.Equal(new[] { upcoming }, Stock.Column(await site.Grid("UPCOM", where: Stock.InShape(shape)), "PACKET_NO"));
        Assert.Equal(new[] { stock }, Stock.Column(await site.Grid("CART"), "PACKET_NO"));
    }

    [Fact]
    public async Task TotalsOfTheTickedStones()
    {
        var (site, _) = await Stock.Customer();
        string shape = Stock.NewShape();
        string a = Stock.Add(shape, 1), b = Stock.Add(shape, 2);
        // Expected totals for 1 and 2 carats: 2 pieces, 3.00 carats, 8000 plus 16000 making 24000,
        // and the shared -20 discount.
        string totals = await site.Method("User/searchresult.aspx/FinalCalculations", new { WhereCondi = " AND PACKET_NO IN (''" + a + "'',''" + b + "'')" });
        // pieces, carats, amount, average discount
        Assert.StartsWith("{\"DataSource\":[[\"2\",\"3.00\",\"24000.00\",\"-20.00\"", totals);
    }

    [Fact]
    public async Task CrmLinkLogsTheSalespersonInUnlessExpired()
    {
        // A random six-digit sequence keeps this salesman's SQL_PARTY_SEQ apart from other rows;
        // the second salesman takes the next value.
        int seq = new Random().Next(100000, 999999);
        string email = Db.NewUser("SALESMAN");
        Db.Scalar("UPDATE USER_MAS SET SQL_PARTY_SEQ = @s WHERE EMAIL_ID = @e", ("@s", seq), ("@e", email));
        var site = new Site();
        // No log-in: the dxlcode matched to SQL_PARTY_SEQ logs the salesman in, and the token is
        // kept in USER_LOG.
        var page = await site.Get("User/SearchCriteria.aspx?token=crm1&dxlcode=" + seq);
        Assert.Equal(HttpStatusCode.OK, page.StatusCode);
        Assert.Equal("crm1", Db.Scalar("SELECT CRM_TOKEN FROM USER_LOG WHERE USER_ID = @u", ("@u", Db.UserId(email))));

        string expired = Db.NewUser("SALESMAN", expiredDaysAgo: 1);
        Db.Scalar("UPDATE USER_MAS SET SQL_PARTY_SEQ = @s WHERE EMAIL_ID = @e", ("@s", seq + 1), ("@e", expired));
        // The same link for an account that has expired answers with a redirect instead of the
        // page.
        Assert.Equal(HttpStatusCode.Redirect, (await new Site().Get("User/SearchCriteria.aspx?token=crm2&dxlcode=" + (seq + 1))).StatusCode);
    }

    [Fact]
    public async Task ASavedSearchComesBackRenamedAndGoes()
    {
        var (site, _) = await Stock.Customer();
        string shape = Stock.NewShape(), stone = Stock.Add(shape, 1);
        Assert.Equal("Saved", await site.Method("jquerypagemethod.aspx/DemandSave",
            new { SeqNo = "-1", DEMAND_NAME = "rounds", FILTER_CRITERIA = Stock.InShape(shape), DISPLAY_CRITERIA = shape, SEARCH_VALUE = shape }));
        // The new user has only this saved search, so row 0 is it. The test reads the id at 0, the
        // name at 1, the search value at 2 and the stored condition at 5.
        var saved = JsonDocument.Parse(await site.Method("jquerypagemethod.aspx/getSavedSearchGrid", new { })).RootElement.GetProperty("root")[0];
        Assert.Equal("rounds", saved[1].GetString());
        int id = int.Parse(saved[0].GetString());

        // Searching again with it finds the stone.
        await site.Method("jquerypagemethod.aspx/SetSessionSearch", new { WhereCon = saved[5].GetString(), value = saved[2].GetString(), ActiveField = "" });
        Assert.Equal(new[] { stone }, Stock.Column(await site.Grid("FULL"), "PACKET_NO"));

        Assert.Equal("SUCCESS", await site.Method("jquerypagemethod.aspx/renameSavedSearch", new { savedSearchId = id, saveSearchName = "my rounds" }));
        Assert.Contains("my rounds", await site.Method("jquerypagemethod.aspx/GetDemand", new { SEQ_NO = id.ToString(), DEMAND_TYPE = "SAVED" }));
        // Another user can neither rename nor delete it.
        var (other, _) = await Stock.Customer();
        // The other user's answers are ignored; the check is that the owner's list below still has
        // the name.
        await other.Method("jquerypagemethod.aspx/renameSavedSearch", new { savedSearchId = id, saveSearchName = "theirs" });
        await other.Method("jquerypagemethod.aspx/deleteSavedSearch", new { savedSearchId = id });
        Assert.Contains("my rounds", await site.Method("jquerypagemethod.aspx/getSavedSearchGrid", new { }));
        Assert.Equal("SUCCESS", await site.Method("jquerypagemethod.aspx/deleteSavedSearch", new { savedSearchId = id }));
        // With the only saved search deleted, the list answers NO_RECORD.
        Assert.Equal("NO_RECORD", await site.Method("jquerypagemethod.aspx/getSavedSearchGrid", new { }));
    }

    [Fact]
    public async Task TwoStonesCompareSideBySide()
    {
        var (site, _) = await Stock.Customer();
        string shape = Stock.NewShape(), a = Stock.Add(shape, 1), b = Stock.Add(shape, 2);
        // Only stone a gets an image in the object store, so the compare page must link an image
        // for a and none for b.
        using (var s3 = new System.Net.Http.HttpClient())
            await s3.PutAsync("http://127.0.0.1:4569/jalrotra/RealImages/" + a + ".jpg", new System.Net.Http.ByteArrayContent(new byte[] { 1 }));
        // The compare page is then fetched without parameters, so the chosen pair must be kept in
        // the session.
        await site.Method("User/searchresult.aspx/GetCompareStoneList", new { PacketList = a + "," + b, Type = "FULL" });
        string html = await (await site.Get("User/comparestones.aspx")).Content.ReadAsStringAsync();
        Assert.Contains(">" + a + "</span>", html);
        Assert.Contains(">" + b + "</span>", html);
        Assert.Contains("jalrotra/RealImages/" + a + ".jpg", html);
        Assert.DoesNotContain("jalrotra/RealImages/" + b + ".jpg", html);
    }

    [Fact]
    public async Task AnExportIsAnXlsxOfTheTickedStones()
    {
        var (site, _) = await Stock.Customer();
        string shape = Stock.NewShape(), a = Stock.Add(shape, 1), b = Stock.Add(shape, 2), c = Stock.Add(shape, 3);
        // The answer is the file's name, downloaded below from Stock/Download.
        string file = await site.Method("User/searchresult.aspx/ExportToExcel", new
        {
            hfExcelSelection = Stock.InPackets(a, b), Type = "EXPORT_EXCEL", QueryString = "FULL", EmailID = "", Subject = "", Message = "", FilterType = ""
        });
        Assert.EndsWith(".xlsx", file);
        var xlsx = await site.Http.GetByteArrayAsync("Stock/Download/" + file);
        // An .xlsx is a zip; its shared strings hold the text cells, including captions and packet
        // numbers. Stone c was not selected and must be absent.
        using var zip = new System.IO.Compression.ZipArchive(new System.IO.MemoryStream(xlsx));
        string cells = new System.IO.StreamReader(zip.GetEntry("xl/sharedStrings.xml").Open()).ReadToEnd();
        Assert.Contains("<t>Packet No</t>", cells);
        Assert.Contains(a, cells);
        Assert.Contains(b, cells);
        Assert.DoesNotContain(c, cells);
    }

    // Share with Excel: the outside RallerexExcel.exe (its stand-in) writes the ticked stones with the user's own grid columns.
    [Fact]
    public async Task SharingWithExcelGivesTheSheetOfTheTickedStones()
    {
        var (site, _) = await Stock.Customer();
        string shape = Stock.NewShape(), a = Stock.Add(shape, 1), b = Stock.Add(shape, 2), c = Stock.Add(shape, 3);
        // Each SELECT row defines one of the user's columns: field, caption, then USER_ID and the
        // position (1, 2), with the other values as the site takes them. Captions "Stone" and
        // "Weight" replace the defaults.
        await site.Method("jquerypagemethod.aspx/InsertColumnSetting", new
        {
            INSERT_VALUES = "SELECT 'PACKET_NO','Stone',0,'FORM_NAME',1,0,USER_ID,0,1,1,0 UNION ALL SELECT 'CTS','Weight',0,'FORM_NAME',1,0,USER_ID,0,1,2,0", GROUP_ID = 0, ORDER = ""
        });
        string file = await site.Method("User/searchresult.aspx/ShareStock", new
        {
            WhereCondi = Stock.InPackets(a, b), DownloadExcel = 1, ToEmailId = "", Subject = "", Message = "", StockType = "FULL", ShowFinalCalc = 0
        });
        // The answer is a path; only its file name is used for the download.
        Assert.Matches("/Files/Stock/Quatalor_[0-9A-Z_]+\\.xlsx$", file);
        var xlsx = await site.Http.GetByteArrayAsync("Files/Stock/" + System.IO.Path.GetFileName(file));
        using var zip = new System.IO.Compression.ZipArchive(new System.IO.MemoryStream(xlsx));
        string cells = new System.IO.StreamReader(zip.GetEntry("xl/sharedStrings.xml").Open()).ReadToEnd();
        // Removing the <si> wrappers puts adjacent strings side by side, proving "Stone" comes
        // directly before "Weight". The default "Shape" caption must not appear.
        Assert.Contains("<t>Stone</t><t>Weight</t>", Regex.Replace(cells, "</?si>", ""));
        Assert.DoesNotContain("<t>Shape</t>", cells);
        Assert.Contains(a, cells);
        Assert.Contains(b, cells);
        Assert.DoesNotContain(c, cells);
    }

    [Fact]
    public async Task AnEmailedSelectionReachesTheMailServer()
    {
        Db.NewUser("ADMIN"); // the stock mails copy the first admin
        var (site, email) = await Stock.Customer();
        string shape = Stock.NewShape(), a = Stock.Add(shape, 1), b = Stock.Add(shape, 2), friend = Guid.NewGuid().ToString("N").Substring(0, 10) + "@test.example";

        // Success answers "EMAIL_STOCK". The mail to the friend carries the message and an
        // attachment named Stock_ followed by digits, hex letters and underscores.
        Assert.Equal("EMAIL_STOCK", await site.Method("User/searchresult.aspx/ExportToExcel", new
        {
            hfExcelSelection = Stock.InPackets(a), Type = "EMAIL_STOCK", QueryString = "FULL", EmailID = friend, Subject = "", Message = "Hello", FilterType = "", IsMail = true
        }));
        string mail = await Stock.Mail(friend, "Rallerex Diamond Inventory");
        Assert.Contains("Hello", mail);
        Assert.Matches("filename=Stock_[0-9_a-f]+\\.xlsx", mail);

        // EmailAll answers "SEND" and mails both stones as an .xlsx under the subject given.
        Assert.Equal("SEND", await site.Method("User/searchresult.aspx/EmailAll", new
        {
            WhereCondi = Stock.InPackets(a, b), EmailList = friend, Subject = "Stones " + shape, Msg = "", MailType = "emailstock", StockType = "FULL"
        }));
        Assert.Contains(".xlsx", await Stock.Mail(friend, "Stones " + shape));

        // Both stones go into the cart; the selection mail to the customer must name stone b.
        Db.Scalar("INSERT INTO CART_STONE (USER_ID, PACKET_NO, TYPE) VALUES (@u, @a, 'CART'), (@u, @b, 'CART')", ("@u", Db.UserId(email)), ("@a", a), ("@b", b));
        Assert.Equal("SEND", await site.Method("User/searchresult.aspx/SendSelectionMail", new { SelectionType = "CART", Selection = a + "," + b }));
        Assert.Contains(b, await Stock.Mail(email, "Regarding stone(s) added in CART list"));
    }

    // Share: the ticked stones' certificates (CertiImages/<report no>.pdf in the S3 stand-in) go out attached.
    [Fact]
    public async Task SharedCertificatesReachTheMailServer()
    {
        var (site, _) = await Stock.Customer();
        string a = Stock.Add(Stock.NewShape(), 1), friend = Guid.NewGuid().ToString("N").Substring(0, 10) + "@test.example";
        using (var s3 = new System.Net.Http.HttpClient())
            await s3.PutAsync("http://127.0.0.1:4569/rallerexgroup/CertiImages/" + a + ".pdf", new System.Net.Http.StringContent("%PDF certificate " + a));
        // The mail's grid has the user's columns under their own captions, the bid end time left out.
        await site.Method("jquerypagemethod.aspx/InsertColumnSetting", new
        {
            INSERT_VALUES = "SELECT 'PACKET_NO','Stone',0,'FORM_NAME',1,0,USER_ID,0,1,1,0 UNION ALL SELECT 'BID_END_TIME','Bid End Time',0,'FORM_NAME',1,0,USER_ID,0,1,2,0 " +
                "UNION ALL SELECT 'INT_STAGE','Int Stage',0,'FORM_NAME',1,0,USER_ID,0,1,3,0 UNION ALL SELECT 'CTS','Weight',0,'FORM_NAME',1,0,USER_ID,0,1,4,0", GROUP_ID = 0, ORDER = ""
        });
        Assert.Equal("SUCCESS", await site.Method("User/searchresult.aspx/ShareStock", new
        {
            WhereCondi = Stock.InPackets(a), DownloadExcel = 0, SendExcel = 1, SendCerti = 1, ToEmailId = friend, Subject = "", Message = "Certificates", StockType = "FULL"
        }));
        // Waits for the mail whose decoded parts contain the PDF's text, which proves the
        // certificate itself was attached.
        string mail = await Stock.Mail(friend, "Rallerex Diamond Inventory", "%PDF certificate " + a);
        Assert.Contains("filename=" + a + ".pdf", mail);
        // The header row must have "Stone" directly followed by "Int Stage", with the bid end time
        // column dropped.
        Assert.Contains(">Stone</td><td align='center' valign='middle' style='border:solid 1px'>Int Stage</td></tr>", mail);
        Assert.DoesNotContain("Bid End Time", mail);
    }

    [Fact]
    public async Task NonCertifiedStonesListAndGoOutByMail()
    {
        var (site, _) = await Stock.Customer();
        // The status-9 stone is the non-certified one; the status-1 stone of the same shape must
        // not show in that list.
        string shape = Stock.NewShape(), nc = Stock.Add(shape, 1, 9), friend = Guid.NewGuid().ToString("N").Substring(0, 10) + "@test.example";
        Stock.Add(shape, 2);
        string where = Stock.InShape(shape);
        Assert.StartsWith("Packet No,Shape,Carat", await site.Method("jquerypagemethod.aspx/GetNonCertColumnSetting", new { }));
        var grid = JsonDocument.Parse(await site.Method("jquerypagemethod.aspx/GetNonCertifiedStock1", new
        {
            FormName = "NON_CERTIFIED", Currency = "0", SType = "NCERT", WhereCondition = where, StartIndex = "1", End = "-1", SortBy = "", ShowFinalCalc = "0", QueryStage = ""
        })).RootElement;
        // Exactly one row, and its first cell is the non-certified packet.
        Assert.Equal(1, grid.GetProperty("COUNTROWS").GetInt32());
        Assert.Equal(nc, grid.GetProperty("rowList")[0][0].GetString());

        Assert.Equal("SUCCESS", await site.Method("jquerypagemethod.aspx/ExportOrEmailNonCertStock1",
            new { condition = where, Selection = "", Type = "EMAIL", EmailID = friend, Subject = "NC " + shape, Message = "" }));
        Assert.Contains("Non Certified Stock", await Stock.Mail(friend, "NC " + shape));
    }

    [Fact]
    public async Task NotesOnAStoneAndTheUsersOwnColumns()
    {
        var (site, _) = await Stock.Customer();
        string shape = Stock.NewShape(), a = Stock.Add(shape, 1), b = Stock.Add(shape, 2);
        // The answer is JSON text whose spacing around the colon is matched exactly.
        Assert.Contains("\"Note\" : \"mine\"", await site.Method("jquerypagemethod.aspx/AddStockNote", new { Packet_No = a, User_Note = "mine" }));
        // The note's SRNO is needed to update and delete it.
        string srno = Db.Scalar("SELECT SRNO FROM STOCK_NOTES WHERE PACKET_NO = @p", ("@p", a)).ToString();
        Assert.Contains("\"Note\" : \"still mine\"", await site.Method("jquerypagemethod.aspx/UpdateStockNote", new { SRNO = srno, Update_Note = "still mine", Packet_No = a }));
        // A GET whose parameters are in the query string, sent with an empty JSON body like the
        // other page calls. The mail it triggers must name the packet.
        var notify = await site.Http.SendAsync(new System.Net.Http.HttpRequestMessage(System.Net.Http.HttpMethod.Get, "jquerypagemethod.aspx/NotifyEmail?PACKET_NO=" + a + "&LOCATION=&NOTE=still+mine")
        { Content = new System.Net.Http.StringContent("", System.Text.Encoding.UTF8, "application/json") });
        Assert.Contains("SUCCESS", await notify.Content.ReadAsStringAsync());
        Assert.NotNull(await Stock.Mail("sales@rallerex.example", "New stock note recieved by Test User", "Packet No : " + a));
        Assert.Equal("No", await site.Method("jquerypagemethod.aspx/DeleteStockNote", new { SRNO = srno, Packet_No = a }));

        // Two columns of the user's own, sorted by carat downwards, one stone a page.
        Assert.Equal("TRUE", await site.Method("jquerypagemethod.aspx/InsertColumnSetting", new
        {
            INSERT_VALUES = "SELECT 'CTS','Weight',0,'FORM_NAME',1,0,USER_ID,0,1,1,0 UNION ALL SELECT 'PACKET_NO','Packet',0,'FORM_NAME',1,0,USER_ID,0,1,2,0",
            GROUP_ID = 0, ORDER = "SELECT USER_ID,0,'CTS DESC'"
        }));
        await site.Method("jquerypagemethod.aspx/SetSessionSearch", new { WhereCon = Stock.InShape(shape), value = "", ActiveField = "" });
        // The user's sort and columns apply: Weight then Packet, carats downwards. With b at 2
        // carats and a at 1, the single row on the page is b, shown as "2.00".
        var grid = JsonDocument.Parse(await site.Grid("FULL", start: 1, end: -1)).RootElement;
        Assert.Equal("Weight,Packet", grid.GetProperty("Columns")[0][0].GetString());
        Assert.Equal(new[] { "2.00", b }, grid.GetProperty("DataSource").EnumerateArray().Select(r => new[] { r[0].GetString(), r[1].GetString() }).Single());
    }

    [Fact]
    public async Task AStonesDetailsInTheGrid()
    {
        var (site, _) = await Stock.Customer();
        // A status-2 stone with price stage "NEW" is the new arrival that CheckIsNewArrival
        // reports as "1".
        string arrival = Stock.Add(Stock.NewShape(), 1, 2, "NEW");
        Db.Scalar("UPDATE STOCK SET FM_NO = 'FM1', TABLE_PER = 57, CERTI_LINK = 'cert.pdf' WHERE PACKET_NO = @p", ("@p", arrival));
        Assert.Equal("1", await site.Method("jquerypagemethod.aspx/CheckIsNewArrival", new { PacketNo = arrival }));
        Assert.Equal("FM1", await site.Method("jquerypagemethod.aspx/GetReportBrandNo", new { PACKETNO = arrival, TYPE = "FM" }));
        string srno = Db.Scalar("SELECT SRNO FROM STOCK WHERE PACKET_NO = @p", ("@p", arrival)).ToString();
        // The detail is an array: element 0 is a JSON string of labelled values, where TABLE_PER
        // 57 shows as "57.00", and element 2 is the certificate link.
        var detail = JsonDocument.Parse(await site.Method("User/searchresult.aspx/GetExpandDetail", new { SRNO = srno })).RootElement;
        Assert.Contains("\"Table(%)\":\"57.00\"", detail[0].GetString());
        Assert.Equal("cert.pdf", detail[2].GetString());
    }
}
