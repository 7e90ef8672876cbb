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
    public static string NewShape() => "T" + Guid.NewGuid().ToString("N").Substring(0, 10).ToUpper();

    public static string Add(string shape, decimal cts, int status = 1, string priceStage = null)
    {
        string packet = "P" + Guid.NewGuid().ToString("N").Substring(0, 12).ToUpper();
        Db.Scalar("INSERT INTO STOCK (PACKET_NO, REPORT_NO, LAB, SHAPE, CTS, COLOR, PURITY, STATUS, PRICE_STAGE, INT_STAGE, RATE, DISC_PER, NET_RATE, NET_VALUE) " +
                  "VALUES (@p, @p, 'GIA', @s, @c, 'E', 'VS1', @st, @ps, IF(@ps = 'UP', 'UC', 'A'), 10000, -20, 8000, 8000 * @c)",
                  ("@p", packet), ("@s", shape), ("@c", cts), ("@st", status), ("@ps", priceStage));
        return packet;
    }

    /// <summary>A customer logged in on a new session.</summary>
    public static async Task<(Site site, string email)> Customer()
    {
        var site = new Site();
        site.Cookies.PerDomainCapacity = 50; // a browser keeps the grid's cookies beside the session's (.NET's default keeps 20)
        string email = Db.NewUser();
        Assert.Equal("USER", await site.LogIn(email));
        return (site, email);
    }

    public static async Task<string> Method(this Site site, string path, object args)
        => JsonDocument.Parse(await site.PageMethod(path, JsonSerializer.Serialize(args))).RootElement.GetProperty("d").ToString();

    /// <summary>The results grid's page method; the stones' JSON (or NO_RECORD).</summary>
    public static async Task<string> Grid(this Site site, string type, string sort = "", int start = 0, int end = 0, string where = "")
        => (await site.Method("User/searchresult.aspx/GetWebStockData", new
        {
            FormName = "SEARCH", Currency = "0", SType = type, WhereCondition = where, StartIndex = start.ToString(),
            End = end.ToString(), SortBy = sort, ShowFinalCalc = "false", QueryStage = ""
        })).Split("$&$")[0];

    /// <summary>A column of the grid's stones.</summary>
    public static string[] Column(string grid, string column)
    {
        var o = JsonDocument.Parse(grid).RootElement;
        int i = o.GetProperty("Columns")[0][2].GetString().Split(',').ToList().IndexOf(column);
        return o.GetProperty("DataSource").EnumerateArray().Select(r => r[i].GetString()).ToArray();
    }

    public static string InShape(string shape) => " AND SHAPE IN (''" + shape + "'')";
}

public class StockSearchTests
{
    static async Task<string> Count(Site site, string id)
    {
        string html = await (await site.Get("User/dashboard.aspx")).Content.ReadAsStringAsync();
        return Regex.Match(html, "id=\"[^\"]*_" + id + "\">([^<]*)<").Groups[1].Value;
    }

    [Fact]
    public async Task DashboardCountsTheStonesAndTheUsersLists()
    {
        var (site, email) = await Stock.Customer();
        int stock = int.Parse(await Count(site, "lblTotalSearchInventory")), arrivals = int.Parse(await Count(site, "lblNewArrivalCount"));
        string shape = Stock.NewShape();
        string p1 = Stock.Add(shape, 1), p2 = Stock.Add(shape, 2);
        Stock.Add(shape, 3, 2, "NEW");
        Stock.Add(shape, 4, 0);
        Db.Scalar("INSERT INTO CART_STONE (USER_ID, PACKET_NO, TYPE) VALUES (@u, @p, 'CART')", ("@u", Db.UserId(email)), ("@p", p1));
        Db.Scalar("INSERT INTO ORDER_STONE (USER_ID, PACKET_NO, ORDER_TYPE) VALUES (@u, @p, 'Q'), (@u, @p2, 'Q')", ("@u", Db.UserId(email)), ("@p", p1), ("@p2", p2));

        Assert.Equal(stock + 2, int.Parse(await Count(site, "lblTotalSearchInventory")));
        Assert.Equal(arrivals + 1, int.Parse(await Count(site, "lblNewArrivalCount")));
        Assert.Equal("1", await Count(site, "lblCartCount"));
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
        var site = new Site();
        foreach (string page in new[] { "User/dashboard.aspx", "User/SearchCriteria.aspx", "User/searchresult.aspx" })
        {
            var answer = await site.Get(page);
            Assert.Equal(HttpStatusCode.Redirect, answer.StatusCode);
            Assert.EndsWith("index.aspx", answer.Headers.Location.ToString());
        }
        Assert.Equal("REDIRECT", await site.Grid("FULL"));
    }

    [Fact]
    public async Task SearchByShapeAndSizeFindsExactlyTheMatchingStonesSortedAndPaged()
    {
        var (site, email) = await Stock.Customer();
        string shape = Stock.NewShape();
        string small = Stock.Add(shape, 1.1m), mid = Stock.Add(shape, 1.5m), big = Stock.Add(shape, 1.9m);
        Stock.Add(shape, 0.5m);
        Stock.Add(shape, 1.2m, 0);
        Stock.Add(Stock.NewShape(), 1.3m);
        string where = Stock.InShape(shape) + " AND CTS >= 1 AND CTS <= 2";

        Assert.Equal("3", await site.Method("jquerypagemethod.aspx/CountStock", new { WhereCon = where }));
        Assert.Equal("SUCCESS", await site.Method("jquerypagemethod.aspx/SetSessionSearch", new { WhereCon = where, value = shape, ActiveField = "{}" }));
        string first = await site.Grid("FULL", "CTS DESC", 1, 2);
        Assert.Equal(new[] { big, mid }, Stock.Column(first, "PACKET_NO"));
        Assert.Equal(3, JsonDocument.Parse(first).RootElement.GetProperty("TotalCnt").GetInt32());
        Assert.Equal(new[] { small }, Stock.Column(await site.Grid("FULL", "CTS DESC", 3, 4), "PACKET_NO"));
        // The search is logged with the stones it found.
        Assert.Equal(3L, Convert.ToInt64(Db.Scalar("SELECT COUNT(*) FROM STOCK_SEARCH WHERE USER_ID = @u", ("@u", Db.UserId(email)))));
    }

    [Fact]
    public async Task ASearchThatFindsNothingSaysSo()
    {
        var (site, _) = await Stock.Customer();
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
        await site.Method("jquerypagemethod.aspx/SetSessionSearch", new { WhereCon = Stock.InShape("NONE"), value = "", ActiveField = "" });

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
        string totals = await site.Method("User/searchresult.aspx/FinalCalculations", new { WhereCondi = " AND PACKET_NO IN (''" + a + "'',''" + b + "'')" });
        // pieces, carats, amount, average discount
        Assert.StartsWith("{\"DataSource\":[[\"2\",\"3.00\",\"24000.00\",\"-20.00\"", totals);
    }

    [Fact]
    public async Task CrmLinkLogsTheSalespersonInUnlessExpired()
    {
        int seq = new Random().Next(100000, 999999);
        string email = Db.NewUser("SALESMAN");
        Db.Scalar("UPDATE USER_MAS SET SQL_PARTY_SEQ = @s WHERE EMAIL_ID = @e", ("@s", seq), ("@e", email));
        var site = new Site();
        var page = await site.Get("User/SearchCriteria.aspx?token=crm1&dxlcode=" + seq);
        Assert.Equal(HttpStatusCode.OK, page.StatusCode);
        Assert.Equal("crm1", Db.Scalar("SELECT CRM_TOKEN FROM USER_LOG WHERE USER_ID = @u", ("@u", Db.UserId(email))));

        string expired = Db.NewUser("SALESMAN", expiredDaysAgo: 1);
        Db.Scalar("UPDATE USER_MAS SET SQL_PARTY_SEQ = @s WHERE EMAIL_ID = @e", ("@s", seq + 1), ("@e", expired));
        Assert.Equal(HttpStatusCode.Redirect, (await new Site().Get("User/SearchCriteria.aspx?token=crm2&dxlcode=" + (seq + 1))).StatusCode);
    }

    [Fact]
    public async Task ASavedSearchComesBackRenamedAndGoes()
    {
        var (site, _) = await Stock.Customer();
        string shape = Stock.NewShape(), stone = Stock.Add(shape, 1);
        Assert.Equal("Saved", await site.Method("jquerypagemethod.aspx/DemandSave",
            new { SeqNo = "-1", DEMAND_NAME = "rounds", FILTER_CRITERIA = Stock.InShape(shape), DISPLAY_CRITERIA = shape, SEARCH_VALUE = shape }));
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
        await other.Method("jquerypagemethod.aspx/renameSavedSearch", new { savedSearchId = id, saveSearchName = "theirs" });
        await other.Method("jquerypagemethod.aspx/deleteSavedSearch", new { savedSearchId = id });
        Assert.Contains("my rounds", await site.Method("jquerypagemethod.aspx/getSavedSearchGrid", new { }));
        Assert.Equal("SUCCESS", await site.Method("jquerypagemethod.aspx/deleteSavedSearch", new { savedSearchId = id }));
        Assert.Equal("NO_RECORD", await site.Method("jquerypagemethod.aspx/getSavedSearchGrid", new { }));
    }

    [Fact]
    public async Task TwoStonesCompareSideBySide()
    {
        var (site, _) = await Stock.Customer();
        string shape = Stock.NewShape(), a = Stock.Add(shape, 1), b = Stock.Add(shape, 2);
        using (var s3 = new System.Net.Http.HttpClient())
            await s3.PutAsync("http://127.0.0.1:4569/jalrotra/RealImages/" + a + ".jpg", new System.Net.Http.ByteArrayContent(new byte[] { 1 }));
        await site.Method("User/searchresult.aspx/GetCompareStoneList", new { PacketList = a + "," + b, Type = "FULL" });
        string html = await (await site.Get("User/comparestones.aspx")).Content.ReadAsStringAsync();
        Assert.Contains(">" + a + "</span>", html);
        Assert.Contains(">" + b + "</span>", html);
        Assert.Contains("jalrotra/RealImages/" + a + ".jpg", html);
        Assert.DoesNotContain("jalrotra/RealImages/" + b + ".jpg", html);
    }
}
