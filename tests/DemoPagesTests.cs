/*
 * Drives the demo and utility pages over HTTP through a Site client and checks what they leave in
 * the database, in the kept mail files and in the Downloads folder. Call posts a page method's
 * JSON arguments and unwraps the "d" of its answer, Mails finds kept mails by recipient and text,
 * and NewStone and Soft seed STOCK rows and RALLEREXSOFT rows. Each test seeds rows under fresh
 * GUID-based names. Its checks look for those names, not at whole tables, because other tests
 * write to the same tables and folders.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xunit;

/// <summary>The demo and utility pages: promotional mail, partner feed test page, coming-soon list, empty user pages.</summary>
public class DemoPagesTests
{
    /// <summary>
    /// Four folders up from the test assembly's folder, then run/mail. Mails pairs each .json file
    /// there, whose "to" array lists the recipients, with the .eml file of the same name. If the
    /// folder does not exist, Mails returns no mails instead of throwing.
    /// </summary>
    static readonly string MailDir = Path.Combine(AppContext.BaseDirectory, "../../../../run/mail");

    /// <summary>The mails to <paramref name="to"/> that hold <paramref name="text"/>, as the SMTP stand-in kept them.</summary>
    static string[] Mails(string to, string text) => (Directory.Exists(MailDir) ? Directory.GetFiles(MailDir, "*.json") : new string[0])
        .Where(j => JsonDocument.Parse(File.ReadAllText(j)).RootElement.GetProperty("to").EnumerateArray().Any(t => t.GetString() == to))
        .Select(j => File.ReadAllText(Path.ChangeExtension(j, ".eml"))).Where(e => e.Contains(text)).ToArray();

    /// <summary>
    /// Serializes args as the JSON body, using an empty object when args is null, and posts it to
    /// the page method path.
    /// </summary>
    static async Task<string> Call(Site site, string path, object args = null)
    {
        var d = JsonDocument.Parse(await site.PageMethod(path, JsonSerializer.Serialize(args ?? new { }))).RootElement.GetProperty("d");
        // A string answer is unwrapped. An object or array answer comes back as its JSON text, so
        // callers can search it or parse it again.
        return d.ValueKind == JsonValueKind.String ? d.GetString() : d.ToString();
    }

    /// <summary>
    /// Adds one STOCK row whose packet number is also its report number. Example: arrivedDaysAgo 1
    /// sets NEW_ARRIVAL_DATE to one day before now, which is how the promo list test makes a stone
    /// that is not today's.
    /// </summary>
    static string NewStone(int status = 1, int arrivedDaysAgo = 0)
    {
        // "PR" plus the first 8 hex digits of a new GUID makes a 10-character packet, so stones
        // from different tests and runs do not collide.
        string packet = "PR" + Guid.NewGuid().ToString("N").Substring(0, 8);
        Db.Scalar("INSERT INTO STOCK (PACKET_NO, REPORT_NO, CTS, COLOR, PURITY, CUT, POLISH, SYMM, FLS, DISC_PER, STATUS, NEW_ARRIVAL_DATE) " +
                  "VALUES (@p, @p, 1.01, 'G', 'VS1', 'EX', 'EX', 'EX', 'NONE', -30, @s, NOW() - INTERVAL @d DAY)", ("@p", packet), ("@s", status), ("@d", arrivedDaysAgo));
        return packet;
    }

    /// <summary>
    /// Runs one non-query against the RALLEREXSOFT database, reached by putting that name in place
    /// of RALLEREXDB in the connection string. The using blocks close the connection even when the
    /// command throws.
    /// </summary>
    static void Soft(string sql, params (string, object)[] args)
    {
        using (var con = new SqlConnection(Db.Web.Replace("RALLEREXDB", "RALLEREXSOFT")))
        using (var cmd = new SqlCommand(sql, con))
        {
            // AddWithValue infers each parameter's SQL type from the C# value passed in.
            foreach (var (name, value) in args) cmd.Parameters.AddWithValue(name, value);
            con.Open();
            cmd.ExecuteNonQuery();
        }
    }

    [Fact]
    public async Task PromoMailListsTheDaysStonesAndMailsThem()
    {
        // Send_Promo_Mail sends the stones of salesperson 10586 (the code's own id).
        Db.Scalar("INSERT IGNORE INTO USER_MAS (USER_ID, USER_NAME, EMAIL_ID, PASSWORD, USER_TYPE, STATUS) VALUES (10586, 'promo', 'promo@test.example', 'secret', 'SALES', 1)");
        string packet = NewStone();
        var site = new Site();
        Assert.Equal("USER", await site.LogIn(Db.NewUser("SALES")));
        // The list is expected as JSON rows whose first five cells are the packet, the report
        // number (the same value), carats, colour and purity, all as NewStone wrote them.
        Assert.Contains("[\"" + packet + "\",\"" + packet + "\",\"1.01\",\"G\",\"VS1\"", await Call(site, "MailNotificationDemo.aspx/GetTodayStoneDetailsForSendMail"));

        // The page method answers with an empty string. The mail itself is found among the kept
        // files below.
        Assert.Equal("", await Call(site, "MailNotificationDemo.aspx/Send_Promo_Mail"));
        // Exactly one kept mail to the promo recipient links this stone's DiamondView page. A
        // second mail holding this link would fail the test.
        string mail = Assert.Single(Mails("promo@mailer.example", "DiamondView.aspx?pid=" + packet));
        // The expected date uses the test machine's clock and current culture for the month
        // abbreviation, so it only matches when the site formats the date the same way on the same
        // day.
        Assert.Contains("Subject: GEM HOUSE : GIA STOCK " + DateTime.Now.ToString("dd-MMM-yyyy"), mail);
    }

    [Fact]
    public async Task PromoListHoldsOnlyTodaysAvailableStonesForAUser()
    {
        // One stone for each case: available and arrived today, arrived a day ago, and status 0.
        string today = NewStone(), old = NewStone(arrivedDaysAgo: 1), sold = NewStone(status: 0);
        var site = new Site();
        await site.LogIn(Db.NewUser("SALES"));
        string list = await Call(site, "MailNotificationDemo.aspx/GetTodayStoneDetailsForSendMail");
        Assert.Contains(today, list);
        Assert.DoesNotContain(old, list);
        Assert.DoesNotContain(sold, list);
        // Without a session there is no user, and no list.
        Assert.DoesNotContain(today, await Call(new Site(), "MailNotificationDemo.aspx/GetTodayStoneDetailsForSendMail"));
    }

    [Fact]
    public async Task TestingPagePullsThePartnerFeedAndSendsTheTestMail()
    {
        var site = new Site();
        var page = await site.Get("testingDemo.aspx");
        Assert.Equal(HttpStatusCode.OK, page.StatusCode);
        string html = await page.Content.ReadAsStringAsync();

        // The mail folder keeps mails from earlier tests and runs, so the test counts the matches
        // before the click and expects exactly one more after it.
        int before = Mails("office@mailhost.example", "Subject: JCKshow").Length;
        var form = new Dictionary<string, string> { ["btnSendMail"] = "Send test mail" };
        // Copies every hidden ASP.NET field whose name begins with two underscores, such as the
        // view state, and HTML-decodes its value. Posting them back together with btnSendMail
        // makes Web Forms handle the post as a click on that button. The pattern only matches
        // inputs whose attributes come in the order type, name, id, value.
        foreach (Match m in Regex.Matches(html, "<input type=\"hidden\" name=\"(__[A-Z]+)\" id=\"[^\"]*\" value=\"([^\"]*)\""))
            form[m.Groups[1].Value] = WebUtility.HtmlDecode(m.Groups[2].Value);
        Assert.Equal(HttpStatusCode.OK, (await site.Http.PostAsync("testingDemo.aspx", new FormUrlEncodedContent(form))).StatusCode);
        Assert.Equal(before + 1, Mails("office@mailhost.example", "Subject: JCKshow").Length);
    }

    [Fact]
    public async Task ComingSoonListsTheBackOfficesStonesAndKeepsTheListForTheVisit()
    {
        // b and c are a with a suffix, so StartsWith(a) picks out this test's rows from a table
        // other tests also fill.
        string a = "CS" + Guid.NewGuid().ToString("N").Substring(0, 8), b = a + "B", c = a + "C";
        // Two rows, with a at 1.5 ct and b at 2.5 ct.
        Soft("INSERT INTO COMING_SOON_STONE (VPACKET_NO, SHAPE, WGT, COLOR, CERT_STAGE) VALUES (@a, 'ZZ', 1.5, 'D', 'GIA'), (@b, 'ZZ', 2.5, 'E', 'GIA')", ("@a", a), ("@b", b));
        var site = new Site();
        await site.LogIn(Db.NewUser());
        Assert.Equal(HttpStatusCode.OK, (await site.Get("User/ComingSoon.aspx")).StatusCode);
        // The page method expects its arguments wrapped in a data object, with the paging bounds
        // given as strings.
        var args = new { data = new { WhereCondition = "", StartIndex = "0", End = "100", SortBy = "" } };
        var rows = JsonDocument.Parse(await Call(site, "User/ComingSoon.aspx/GetAllCommingSoonList", args)).RootElement.GetProperty("data")
            .EnumerateArray().Where(r => r.GetProperty("VPACKET_NO").GetString().StartsWith(a)).ToList();
        // b (2.5 ct) is expected ahead of a (1.5 ct).
        Assert.Equal(new[] { b, a }, rows.Select(r => r.GetProperty("VPACKET_NO").GetString()));
        // The weight comes back as text with two decimals.
        Assert.Equal("2.50", rows[0].GetProperty("WGT").GetString());

        // The list stays in the session until the page is opened again.
        Soft("INSERT INTO COMING_SOON_STONE (VPACKET_NO, SHAPE, WGT) VALUES (@c, 'ZZ', 1)", ("@c", c));
        Assert.DoesNotContain(c, await Call(site, "User/ComingSoon.aspx/GetAllCommingSoonList", args));
        await site.Get("User/ComingSoon.aspx");
        Assert.Contains(c, await Call(site, "User/ComingSoon.aspx/GetAllCommingSoonList", args));
    }

    [Fact]
    public async Task OlderStonePageShowsTheDnaColumnsWithoutPricesOnMemoAndLogsTheView()
    {
        // Adds each DIAMOND_DNA column setting only when none exists for that column, so repeated
        // runs keep one row per column.
        foreach (var (column, caption) in new[] { ("CTS", "Carat"), ("RATE", "Price") })
            Db.Scalar("INSERT INTO COLUMN_SETTING (COLUMN_NAME, CAPTION, FORM_NAME, SHOW_IN_MAST) SELECT @n, @c, 'DIAMOND_DNA', 1 " +
                      "FROM DUAL WHERE NOT EXISTS (SELECT 1 FROM COLUMN_SETTING WHERE FORM_NAME = 'DIAMOND_DNA' AND COLUMN_NAME = @n)", ("@n", column), ("@c", caption));
        // pid and memo share the shape from Stones.Shape(). memo is made with status 2.
        string shape = Stones.Shape(), pid = Stones.New(shape), memo = Stones.New(shape, status: 2);
        string html = await new Site().Html("DiamondViewbkp.aspx?pid=" + pid);
        Assert.Contains("<span id=\"lblShape\">Tip-" + shape + "</span>", html);
        Assert.Contains("<td>Price</td><td>:</td>", html);
        Assert.Contains("color:#429CE0;\">8000.00</td>", html);
        Assert.Equal(1, Stones.Logged("DiamondView", pid, 15));
        // For the status-2 stone the page must not contain the word "Price" anywhere.
        Assert.DoesNotContain("Price", await new Site().Html("DiamondViewbkp.aspx?pid=" + memo));
    }

    [Fact]
    public async Task FileRenameCopiesEachPdfAsDbAndItsNameBeforeTheUnderscore()
    {
        // The page reads the folders of Web.config's DownloadsFolder (~/App_Data/Downloads).
        string folder = Path.Combine(AppContext.BaseDirectory, "../../../../site/App_Data/Downloads", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.Combine(folder, "FILERENAME"));
        try
        {
            // The expected copy takes the name before the first underscore and adds the "DB "
            // prefix, so "ABC123_2024_x.pdf" becomes "DB ABC123.pdf".
            File.WriteAllText(Path.Combine(folder, "ABC123_2024_x.pdf"), "certificate");
            File.WriteAllText(Path.Combine(folder, "XYZ (1).pdf"), "copy"); // "XYZ 1.pdf" is not there: not copied
            Assert.Equal(HttpStatusCode.OK, (await new Site().Get("FILERENAME.aspx")).StatusCode);
            // Only that one copy is in FILERENAME, which shows that the "XYZ (1).pdf" file was
            // skipped.
            Assert.Equal(new[] { "DB ABC123.pdf" }, Directory.GetFiles(Path.Combine(folder, "FILERENAME")).Select(Path.GetFileName));
            Assert.Equal("certificate", File.ReadAllText(Path.Combine(folder, "FILERENAME", "DB ABC123.pdf")));
            // A folder without its FILERENAME folder stops the run, and the page says why.
            Directory.CreateDirectory(folder + "b");
            File.WriteAllText(Path.Combine(folder + "b", "DEF_1.pdf"), "certificate");
            // The second folder has no FILERENAME subfolder, so the page's answer is expected to
            // carry the .NET text for a path that is not found.
            Assert.Contains("Could not find a part of the path", await (await new Site().Get("FILERENAME.aspx")).Content.ReadAsStringAsync());
        }
        finally { Directory.Delete(folder, true); Directory.Delete(folder + "b", true); }
    }

    [Fact]
    public async Task EmptyUserPagesShowInTheUserAreaOnlyToUsers()
    {
        var site = new Site();
        await site.LogIn(Db.NewUser());
        // Each page must load for the logged-in user and show "Sign Out". A new Site that has not
        // logged in must instead be redirected.
        foreach (string page in new[] { "User/test.aspx", "User/DiamFTC.aspx", "User/OrderInfo.aspx" })
        {
            var answer = await site.Get(page);
            Assert.Equal(HttpStatusCode.OK, answer.StatusCode);
            Assert.Contains("Sign Out", await answer.Content.ReadAsStringAsync());
            // The new Site has no session, so the page is expected to redirect it, with a Location
            // header ending in /index.aspx.
            Assert.EndsWith("/index.aspx", (await new Site().Get(page)).Headers.Location.ToString());
        }
    }
}
