/*
 * Integration tests drive the stone pages of a running web site over HTTP and check their HTML,
 * JSON page-method answers, PDFs, zips and CSV. Stones seeds each test with its own rows: a random
 * shape code in CATEGORY_MAS, stones in STOCK under that shape, and media uploaded by PUT to an
 * S3-style endpoint under bucket/folder/key paths that the pages read. Tests then fetch pages
 * through Site, read PDFs with PdfPig and zips with ZipArchive, and count USER_LOG_INFO rows to
 * check that a view is logged exactly once. The random shape and packet numbers keep one test's
 * stones out of another test's similar-stone lists and counts.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using UglyToad.PdfPig;
using Xunit;

/// <summary>Stones in STOCK and their media in the S3 stand-in, as the stone pages read them.</summary>
static class Stones
{
    // A 16x16 JPEG (the pages resize and label the images they download).
    public static readonly byte[] Jpeg = Convert.FromBase64String(
        "/9j/4AAQSkZJRgABAQAAAQABAAD/2wBDAAgGBgcGBQgHBwcJCQgKDBQNDAsLDBkSEw8UHRofHh0aHBwgJC4nICIsIxwcKDcpLDAxNDQ0Hyc5PTgyPC4zNDL/" +
        "2wBDAQkJCQwLDBgNDRgyIRwhMjIyMjIyMjIyMjIyMjIyMjIyMjIyMjIyMjIyMjIyMjIyMjIyMjIyMjIyMjIyMjIyMjL/wAARCAAQABADASIAAhEBAxEB/8QA" +
        "HwAAAQUBAQEBAQEAAAAAAAAAAAECAwQFBgcICQoL/8QAtRAAAgEDAwIEAwUFBAQAAAF9AQIDAAQRBRIhMUEGE1FhByJxFDKBkaEII0KxwRVS0fAkM2JyggkK" +
        "FhcYGRolJicoKSo0NTY3ODk6Q0RFRkdISUpTVFVWV1hZWmNkZWZnaGlqc3R1dnd4eXqDhIWGh4iJipKTlJWWl5iZmqKjpKWmp6ipqrKztLW2t7i5usLDxMXG" +
        "x8jJytLT1NXW19jZ2uHi4+Tl5ufo6erx8vP09fb3+Pn6/8QAHwEAAwEBAQEBAQEBAQAAAAAAAAECAwQFBgcICQoL/8QAtREAAgECBAQDBAcFBAQAAQJ3AAEC" +
        "AxEEBSExBhJBUQdhcRMiMoEIFEKRobHBCSMzUvAVYnLRChYkNOEl8RcYGRomJygpKjU2Nzg5OkNERUZHSElKU1RVVldYWVpjZGVmZ2hpanN0dXZ3eHl6goOE" +
        "hYaHiImKkpOUlZaXmJmaoqOkpaanqKmqsrO0tba3uLm6wsPExcbHyMnK0tPU1dbX2Nna4uPk5ebn6Onq8vP09fb3+Pn6/9oADAMBAAIRAxEAPwCrRRRXvngn" +
        "/9k=");

    /// <summary>
    /// One shared client for all uploads; relative keys such as "bucket/RealImages/123.jpg" resolve
    /// under BaseAddress because that address ends in a slash.
    /// </summary>
    static readonly HttpClient S3 = new HttpClient { BaseAddress = new Uri("http://127.0.0.1:4569/") };

    /// <summary>
    /// Blocks on the PUT and throws on any non-success status, so a failed upload fails the test
    /// during setup rather than showing up later as a missing image.
    /// </summary>
    public static void Put(string bucketAndKey, byte[] body) =>
        S3.PutAsync(bucketAndKey, new ByteArrayContent(body)).Result.EnsureSuccessStatusCode();

    /// <summary>A shape code of its own (so that similar stones are only the test's), named "Shape-code".</summary>
    public static string Shape()
    {
        // Random.Next excludes its upper bound, so the code is "T" plus six digits from 100000 to
        // 999998, for example "T482913".
        string code = "T" + Random.Shared.Next(100000, 999999);
        // The DESCRIPTION "Shape-<code>" is what the stone page shows as the shape label, and the
        // TOOLTIP "Tip-<code>" appears in the stone summary and in generated file names.
        Db.Scalar("INSERT INTO CATEGORY_MAS (TYPE, CATEGORY, DESCRIPTION, TOOLTIP) VALUES ('SHAPE', @c, @d, @t)",
            ("@c", code), ("@d", "Shape-" + code), ("@t", "Tip-" + code));
        return code;
    }

    /// <summary>A stone (report number R + packet number) and its packet number.</summary>
    public static string New(string shape, string color = "D", int status = 1, decimal cts = 1.01m)
    {
        // Nine-digit packet number kept as a string; for 123456789 the report number becomes
        // "R123456789", the form the pages show and use in file names.
        string pid = Random.Shared.Next(100000000, 999999999).ToString();
        // Every grading field other than shape, carat, color and status is fixed (GIA, VVS1, EX,
        // EX, EX, NONE, rate 8000, origin CANADA), so assertions can expect these literal values.
        // Status 1 is the default; tests use 0 and 2 to get stones the pages treat differently.
        Db.Scalar("INSERT INTO STOCK (PACKET_NO, REPORT_NO, LAB, SHAPE, CTS, COLOR, PURITY, CUT, POLISH, SYMM, FLS, STATUS, " +
                  "DISC_PER, RATE, ORIGIN, MINES, ROUGH_WGT) VALUES (@p, @r, 'GIA', @s, @c, @col, 'VVS1', 'EX', 'EX', 'EX', " +
                  "'NONE', @st, -20, 8000, 'CANADA', 'DIAVIK', 2.5)",
            ("@p", pid), ("@r", "R" + pid), ("@s", shape), ("@c", cts), ("@col", color), ("@st", status));
        return pid;
    }

    /// <summary>
    /// Counts log rows that match the action, the packet number stored in REPORT_NO and the user id
    /// as a string; tests expect exactly 1, so a page that logs the same view twice fails.
    /// </summary>
    public static long Logged(string action, string pid, long user) => Convert.ToInt64(Db.Scalar(
        "SELECT COUNT(*) FROM USER_LOG_INFO WHERE ACTION_TYPE = @a AND REPORT_NO = @p AND USER_ID = @u",
        ("@a", action), ("@p", pid), ("@u", user.ToString())));

    /// <summary>
    /// Joins the text of every page with spaces and then collapses each run of whitespace to a
    /// single space. Assertions on phrases therefore do not depend on how PdfPig splits lines or
    /// words.
    /// </summary>
    public static string PdfText(byte[] pdf)
    {
        using var doc = PdfDocument.Open(pdf);
        return System.Text.RegularExpressions.Regex.Replace(string.Join(" ", doc.GetPages().Select(p => p.Text)), @"\s+", " ");
    }

    /// <summary>
    /// Returns the body whatever the status code, so a failing page still gives text for the
    /// assertions to check.
    /// </summary>
    public static async Task<string> Html(this Site site, string path) => await (await site.Get(path)).Content.ReadAsStringAsync();

    /// <summary>Posts the page back as a click on the submit button named <paramref name="button"/>.</summary>
    public static Task<HttpResponseMessage> Click(this Site site, string path, string html, string button)
    {
        // Collects the WebForms hidden fields whose names are two underscores followed by
        // capitals, such as __VIEWSTATE. The pattern needs the attributes in the order type, name,
        // id, value. Values are HTML-decoded because they are encoded inside the attribute, and a
        // repeated field name makes ToDictionary throw.
        var form = System.Text.RegularExpressions.Regex.Matches(html, "<input type=\"hidden\" name=\"(__[A-Z]+)\" id=\"[^\"]*\" value=\"([^\"]*)\"")
            .ToDictionary(m => m.Groups[1].Value, m => WebUtility.HtmlDecode(m.Groups[2].Value));
        // Adding the button's name with any value is what makes the server raise that button's
        // click; no other input of the page is posted.
        form[button] = "x";
        return site.Http.PostAsync(path, new FormUrlEncodedContent(form));
    }
}

public class StoneViewTests
{
    [Fact]
    public async Task StonePageShowsTheStoneItsMediaAndSimilarStonesAndLogsTheView()
    {
        // Gets a fresh shape so that the similar-stone list can only contain stones made below.
        string shape = Stones.Shape();
        // Only like matches pid on color and status with a nearby weight (1.05 against 1.01). Each
        // of otherColor, sold (status 0) and heavier (1.5) differs in one property, and all three
        // must be left out of the list.
        string pid = Stones.New(shape), like = Stones.New(shape, cts: 1.05m);
        string otherColor = Stones.New(shape, color: "E"), sold = Stones.New(shape, status: 0), heavier = Stones.New(shape, cts: 1.5m);
        // Only the real image is uploaded, which is why the heart image below is expected without
        // a src.
        Stones.Put("rallerexgroup/RealImages/" + pid + ".jpg", Stones.Jpeg);
        var site = new Site();
        string email = Db.NewUser();
        await site.LogIn(email);

        string html = await site.Html("DiamondView.aspx?pid=" + pid);
        Assert.Contains("<div id=\"lblShape\">Shape-" + shape + "</div>", html);
        Assert.Contains("<div id=\"lblReportNo\">R" + pid + "</div>", html);
        Assert.Contains("[ Tip-" + shape + " 1.01 D VVS1 EX EX EX NONE ]", html);
        Assert.Contains("src=\"https://s3.ap-south-1.amazonaws.com/rallerexgroup/RealImages/" + pid + ".jpg\" id=\"RealImg1\"", html);
        Assert.Contains("<img id=\"imgHeart\" alt=\"\" />", html); // no heart image in S3
        // The similar stone's link ends right after the pid with ">", so this match cannot hit a
        // longer packet number that starts with the same digits.
        Assert.Contains("DiamondView.aspx?pid=" + like + ">", html);
        Assert.DoesNotContain(otherColor, html);
        Assert.DoesNotContain(sold, html);
        Assert.DoesNotContain(heavier, html);
        // The view is logged under the id of the logged-in user.
        Assert.Equal(1, Stones.Logged("DiamondView", pid, Db.UserId(email)));
    }

    [Fact]
    public async Task UnknownStoneShowsNoDetailsAndIsLoggedForTheVisitor()
    {
        // The "X" prefix makes a packet number that can never match an all-digit number from
        // Stones.New.
        string pid = "X" + Random.Shared.Next(100000000, 999999999);
        string html = await new Site().Html("DiamondView.aspx?pid=" + pid);
        Assert.Contains("No similar stone.", html);
        Assert.Contains("<div id=\"lblPacketNo\"></div>", html);
        // With no login, the single log row is expected under user id 15.
        Assert.Equal(1, Stones.Logged("DiamondView", pid, 15));
    }

    [Fact]
    public async Task DnaPageShowsTheConfiguredColumnsAndHidesPricesOfStonesOnMemo()
    {
        // Each column setting is inserted only when none exists for DIAMOND_DNA, so repeated runs
        // leave one row per column.
        foreach (var (column, caption) in new[] { ("CTS", "Carat"), ("RATE", "Price") })
            Db.Scalar("INSERT INTO COLUMN_SETTING (COLUMN_NAME, CAPTION, FORM_NAME, SHOW_IN_MAST) SELECT @n, @c, 'DIAMOND_DNA', 1 " +
                      "FROM DUAL WHERE NOT EXISTS (SELECT 1 FROM COLUMN_SETTING WHERE FORM_NAME = 'DIAMOND_DNA' AND COLUMN_NAME = @n)",
                ("@n", column), ("@c", caption));
        string shape = Stones.Shape();
        var site = new Site();
        string available = await site.Html("DNA.aspx?pid=" + Stones.New(shape));
        Assert.Contains("<td>Carat</td><td>:</td><td style=\"color:Silver;\">1.01</td>", available);
        // The stone's rate of 8000 is shown with two decimals.
        Assert.Contains("<td>Price</td><td>:</td><td style=\"color:Silver;\">8000.00</td>", available);
        // A status-2 stone still shows Carat, but no Price caption anywhere.
        string memo = await site.Html("DNA.aspx?pid=" + Stones.New(shape, status: 2));
        Assert.Contains("<td>Carat</td>", memo);
        Assert.DoesNotContain("Price", memo);
        // A status-0 stone shows none of the configured columns.
        Assert.DoesNotContain("<td>Carat</td>", await site.Html("DNA.aspx?pid=" + Stones.New(shape, status: 0)));
    }

    [Fact]
    public async Task DetailPageHandsOverTheStonesVideo()
    {
        string shape = Stones.Shape(), pid = Stones.New(shape);
        // The video is offered only for a stone that has this JSON file under
        // Viewer3/Imaged/<pid>; the second stone below has none and gets "Fail".
        Stones.Put("rallerexgroup/Viewer3/Imaged/" + pid + "/1.json", new byte[] { 123, 125 });
        // The video body is the JPEG bytes; only a byte-for-byte download is checked, not the
        // format.
        Stones.Put("rallerexgroup/Mov/" + pid + ".mp4", Stones.Jpeg);
        var site = new Site();
        // The page method answers {"d": name}; the name is the base of the downloadable file.
        string name = System.Text.Json.JsonDocument.Parse(await site.PageMethod("diamonddetail.aspx/downloadvideos", "{\"type\":\"" + pid + "\"}"))
            .RootElement.GetProperty("d").GetString();
        // The name joins with underscores the report number, tooltip, carat, color, purity, cut,
        // polish, symmetry, fluorescence and lab, as in
        // "R123_Tip-T1_1.01_D_VVS1_EX_EX_EX_NONE_GIA".
        Assert.Equal("R" + pid + "_Tip-" + shape + "_1.01_D_VVS1_EX_EX_EX_NONE_GIA", name);
        Assert.Equal(Stones.Jpeg, await (await site.Get("Download/Quatalor_Video_" + name + ".mp4")).Content.ReadAsByteArrayAsync());
        Assert.Equal("{\"d\":\"Fail\"}", await site.PageMethod("diamonddetail.aspx/downloadvideos", "{\"type\":\"" + Stones.New(shape) + "\"}"));
    }

    [Fact]
    public async Task XrayPageGivesTheStonesXrayPointsFromS3()
    {
        // bare gets no XML, so the page method has nothing to return for it.
        string shape = Stones.Shape(), pid = Stones.New(shape), bare = Stones.New(shape);
        Stones.Put("rallerexgroup/XML_XRAY/" + pid + ".xml", System.Text.Encoding.UTF8.GetBytes(
            "<Points><Point Name=\"Crystal\" Point=\"10,20\" Type=\"C\"/></Points>"));
        Stones.Put("rallerexgroup/Plotting_XRAY/" + pid + ".png", Stones.Jpeg);
        var site = new Site();
        string page = await site.Html("User/xrays.aspx?pid=" + pid);
        Assert.Contains("<div id=\"lblPacketNo\">" + pid + "</div>", page);
        Assert.Contains("/rallerexgroup/Plotting_XRAY/" + pid + ".png", page);
        // The answer is a JSON string inside "d": the Point elements become a "Point" array, and
        // each element's Point attribute is renamed to "_Point".
        Assert.Equal("{\"d\":\"{\\\"Point\\\":[{\\\"Name\\\":\\\"Crystal\\\",\\\"_Point\\\":\\\"10,20\\\",\\\"Type\\\":\\\"C\\\"}]}\"}",
            await site.PageMethod("User/xrays.aspx/GetStockInventory", "{}"));
        // GetStockInventory is called with an empty body, so its answer follows the stone of the
        // last page fetched through the same Site; after bare, it is an empty string.
        await site.Get("User/xrays.aspx?pid=" + bare);
        Assert.Equal("{\"d\":\"\"}", await site.PageMethod("User/xrays.aspx/GetStockInventory", "{}"));
    }
}

public class CertificateTests
{
    [Fact]
    public async Task AdvanceCertificateShowsTheStoneAndDownloadsAsPdf()
    {
        string pid = Stones.New(Stones.Shape());
        Stones.Put("rallerexgroup/RealImages/" + pid + ".jpg", Stones.Jpeg);
        var site = new Site();
        string html = await site.Html("AdvanceCerti.aspx?pid=" + pid);
        Assert.Contains("<div id=\"GIAReportNo\">R" + pid + "</div>", html);
        Assert.Contains("<div id=\"CountryOfOrigin\" titl=\"CANADA\">CANADA</div>", html);
        Assert.Equal(1, Stones.Logged("AdvanceCertificate", pid, 15));

        // The certificate file is named "AdvanceCertificate_<pid>.pdf", and that name is both the
        // page method's answer and the FilePath to fetch.
        string file = "AdvanceCertificate_" + pid + ".pdf", other = Stones.New(Stones.Shape());
        Assert.Equal("{\"d\":\"" + file + "\"}", await site.PageMethod("AdvanceCerti.aspx/TraceabilityCerti",
            "{\"PacketNo\":\"" + pid + "\",\"Logo\":\"1\",\"Type\":\"ADVANCE\"}"));
        // Another stone's certificate, asked for before this one is fetched, is a file of its own.
        await site.PageMethod("AdvanceCerti.aspx/TraceabilityCerti", "{\"PacketNo\":\"" + other + "\",\"Logo\":\"1\",\"Type\":\"ADVANCE\"}");
        // The file is fetched from the Certificate folder and must come as an attachment under the
        // same name.
        var pdf = await site.Get("AdvanceCerti.aspx?FilePath=~/Certificate/" + file + "&filename=" + file);
        Assert.Equal("attachment; filename=" + file, pdf.Content.Headers.ContentDisposition.ToString());
        string text = Stones.PdfText(await pdf.Content.ReadAsByteArrayAsync());
        Assert.Contains(pid, text);
        Assert.Contains("CANADA", text);

        // The other certificate page's advance certificate carries the stone's report comments.
        Db.Scalar("UPDATE STOCK SET REPORT_COMMENT = 'Clouds not shown' WHERE PACKET_NO = @p", ("@p", pid));
        // The same file name is written again, so the fetch below gets the new page's output with
        // the comment added just before.
        Assert.Equal("{\"d\":\"" + file + "\"}", await site.PageMethod("AdvanceCertiNew.aspx/TraceabilityCerti",
            "{\"PacketNo\":\"" + pid + "\",\"Logo\":\"1\",\"Type\":\"ADVANCE\"}"));
        pdf = await site.Get("AdvanceCertiNew.aspx?FilePath=~/Certificate/" + file + "&filename=" + file);
        Assert.Contains("Clouds not shown", Stones.PdfText(await pdf.Content.ReadAsByteArrayAsync()));
    }

    [Fact]
    public async Task PrintButtonDownloadsTheBasicCertificateAndBadRequestsGetNoFile()
    {
        string pid = Stones.New(Stones.Shape());
        var site = new Site();
        string path = "AdvanceCerti.aspx?pid=" + pid;
        // Posts the page back as a click on its print button; the reply is the PDF itself, not a
        // file name.
        var print = await site.Click(path, await site.Html(path), "btnprintaspx");
        Assert.Equal("attachment; filename=BasicCertificate.pdf", print.Content.Headers.ContentDisposition.ToString());
        Assert.Contains(pid, Stones.PdfText(await print.Content.ReadAsByteArrayAsync()));

        // "000000002" is below the range that Stones.New uses, so no stone exists for it and the
        // method answers "FAIL" in capitals.
        Assert.Equal("{\"d\":\"FAIL\"}", await site.PageMethod("AdvanceCerti.aspx/TraceabilityCerti",
            "{\"PacketNo\":\"000000002\",\"Logo\":\"1\",\"Type\":\"ADVANCE\"}"));
        // For the missing stone, the print click on both certificate pages gives no attachment.
        foreach (string page in new[] { "AdvanceCerti.aspx?pid=000000002", "AdvanceCertiNew.aspx?pid=000000002" })
            Assert.Null((await site.Click(page, await site.Html(page), "btnprintaspx")).Content.Headers.ContentDisposition);
        // A FilePath outside the Certificate folder must give no attachment and must not echo the
        // config file's connectionStrings section.
        var outside = await site.Get("AdvanceCerti.aspx?FilePath=~/Web.config&filename=Web.config");
        Assert.Null(outside.Content.Headers.ContentDisposition);
        Assert.DoesNotContain("connectionStrings", await outside.Content.ReadAsStringAsync());
    }

    [Fact]
    public async Task BasicCertificatePageShowsTheStone()
    {
        string pid = Stones.New(Stones.Shape());
        string html = await new Site().Html("BasicCerti.aspx?pid=" + pid);
        Assert.Contains("<div id=\"lblPacketNo\">" + pid + "</div>", html);
        // Without a login this view too is logged under user id 15.
        Assert.Equal(1, Stones.Logged("BasicCertificate", pid, 15));
    }

    [Fact]
    public async Task CertificateBackPageIsAPdfWithTheCompanyName()
    {
        var site = new Site();
        // The back page's HTML calls the BackPage page method, which the request below calls
        // directly.
        Assert.Contains("AdvanceCertiNew.aspx/BackPage", await site.Html("AdvanceCertiBack.aspx"));
        // The company name, address and image flag go in the query string of a GET.
        var answer = new HttpRequestMessage(HttpMethod.Get, "AdvanceCertiNew.aspx/BackPage?txtCompanyName=Acme%20Gems&txtAddress=Main%20Street&IMAGE_PATH=1");
        // The empty body lets the request carry a JSON Content-Type header, which the page method
        // is called with.
        answer.Content = new StringContent("");
        answer.Content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/json");
        Assert.Equal("{\"d\":\"BackPage.pdf\"}", await (await site.Http.SendAsync(answer)).Content.ReadAsStringAsync());
        var pdf = await site.Get("AdvanceCertiNew.aspx?FilePath=~/Certificate/BackPage.pdf&filename=BackPage.pdf");
        // The company name given in the query string appears in the disclaimer text of the PDF.
        Assert.Contains("Acme Gems does not assume any responsibility", Stones.PdfText(await pdf.Content.ReadAsByteArrayAsync()));
    }
}

public class MediaZipTests
{
    [Fact]
    public async Task MediaBundleIsAZipOfTheStonesImagesFromS3()
    {
        string pid = Stones.New(Stones.Shape());
        // The zip page reads from a different bucket than the stone view pages.
        Stones.Put("example-media-bucket/RealImages/" + pid + ".jpg", Stones.Jpeg);
        Stones.Put("example-media-bucket/HeartImages/" + pid + ".jpg", Stones.Jpeg);
        var zip = await new Site().Get("DownloadQUATALORFile.aspx?flName=~/Download&StockType=&downloadfile=images&pid=" + pid);
        Assert.Equal("application/zip", zip.Content.Headers.ContentType.MediaType);
        using var archive = new ZipArchive(new MemoryStream(await zip.Content.ReadAsByteArrayAsync()));
        string name = "R" + pid + "_Tip-";
        // Only entries containing "R<pid>_Tip-" count. The second underscore-separated field of
        // those entries must be "Heart" once and "Real" once, and sorting makes the check
        // independent of entry order.
        Assert.Equal(new[] { "Heart", "Real" }, archive.Entries.Where(e => e.Name.Contains(name)).Select(e => e.Name.Split('_')[1]).OrderBy(n => n));

        // Two downloads at once: each zip holds its own stone's images only.
        string other = Stones.New(Stones.Shape());
        Stones.Put("example-media-bucket/RealImages/" + other + ".jpg", Stones.Jpeg);
        // Three rounds of two downloads at once, each through its own Site. pid's zip must hold
        // its 2 images and none of other's, and other's zip must hold its single real image and
        // none of pid's.
        for (int i = 0; i < 3; i++)
        {
            var both = await Task.WhenAll(new[] { pid, other }.Select(async p => new ZipArchive(new MemoryStream(await (await new Site().Get(
                "DownloadQUATALORFile.aspx?flName=~/Download&StockType=&downloadfile=images&pid=" + p)).Content.ReadAsByteArrayAsync()))));
            Assert.Equal(new[] { 2, 0 }, new[] { pid, other }.Select(p => both[0].Entries.Count(e => e.Name.Contains("R" + p + "_"))));
            Assert.Equal(new[] { 0, 1 }, new[] { pid, other }.Select(p => both[1].Entries.Count(e => e.Name.Contains("R" + p + "_"))));
        }
    }

    [Fact]
    public async Task StonePagesStillAnswerAfterZipDownloads()
    {
        // The zip page's Response.End is taken by its own catch; the abort must not fall on later requests.
        string pid = Stones.New(Stones.Shape());
        // The stone has both images, so each download below builds a full zip.
        Stones.Put("example-media-bucket/RealImages/" + pid + ".jpg", Stones.Jpeg);
        Stones.Put("example-media-bucket/HeartImages/" + pid + ".jpg", Stones.Jpeg);
        var site = new Site();
        await site.LogIn(Db.NewUser());
        // Five downloads, each followed by three view requests that must all answer 200 OK.
        for (int i = 0; i < 5; i++)
        {
            await site.Get("DownloadQUATALORFile.aspx?flName=~/Download&StockType=&downloadfile=images&pid=" + pid);
            for (int k = 0; k < 3; k++)
                Assert.Equal(HttpStatusCode.OK, (await site.Get("DiamondView.aspx?pid=" + pid)).StatusCode);
        }
    }

    [Fact]
    public async Task StoneWithoutMediaGivesNoZip()
    {
        // A stone with no images uploaded gets an HTML page back instead of a zip.
        var answer = await new Site().Get("DownloadQUATALORFile.aspx?flName=~/Download&StockType=&downloadfile=images&pid=" + Stones.New(Stones.Shape()));
        Assert.Equal("text/html", answer.Content.Headers.ContentType.MediaType);
    }
}

public class PartnerFeedTests
{
    // The feed link's encryption (Utilities.Encrypt: Encryption.Encrypt, URL-encoded).
    static string Encrypt(string text) => WebUtility.UrlEncode(Cipher(text));

    // Encryption.Encrypt with Web.config's EncryptionKey.
    internal static string Cipher(string text)
    {
        // AES with its default settings; the key and IV come from one PBKDF2 stream.
        using var aes = System.Security.Cryptography.Aes.Create();
        // PBKDF2 with SHA-1 and 1000 iterations over the passphrase and a fixed salt.
        var key = new System.Security.Cryptography.Rfc2898DeriveBytes("ENCRYPTION_KEY", new byte[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13 }, 1000, System.Security.Cryptography.HashAlgorithmName.SHA1);
        // The key takes the first 32 bytes of the stream.
        aes.Key = key.GetBytes(32);
        // The IV takes the next 16 bytes, because GetBytes continues the stream; calling these two
        // lines in the other order gives a different key and IV.
        aes.IV = key.GetBytes(16);
        // The text is encoded as UTF-16 before encryption, so the same string encoded as UTF-8
        // would give different ciphertext.
        byte[] clear = System.Text.Encoding.Unicode.GetBytes(text);
        return Convert.ToBase64String(aes.CreateEncryptor().TransformFinalBlock(clear, 0, clear.Length));
    }

    [Fact]
    public async Task FeedRefusesABadPartnerAndLogsTheCall()
    {
        string email = Db.NewUser();
        // Both the parameter names ("uname", "pwd") and their values are encrypted and
        // URL-encoded, since Base64 can contain "+", "/" and "=".
        string html = await new Site().Html("Quatalor/QuatalorStcok.aspx?" + Encrypt("uname") + "=" + Encrypt(email) + "&" + Encrypt("pwd") + "=" + Encrypt("wrong"));
        Assert.StartsWith("Access Denied For User.", html);
        // The refused call still writes exactly one CSV_LOG row under the user's email.
        Assert.Equal(1L, Convert.ToInt64(Db.Scalar("SELECT COUNT(*) FROM CSV_LOG WHERE USER_NAME = @e", ("@e", email))));
    }

    [Fact]
    public async Task FeedLogsTheDownloadOfAValidPartner()
    {
        string email = Db.NewUser(), pid = Stones.New(Stones.Shape());
        // The stone is given INT_STAGE 'A' before the feed is read, and the test expects it in the
        // CSV.
        Db.Scalar("UPDATE STOCK SET INT_STAGE = 'A' WHERE PACKET_NO = @p", ("@p", pid));
        // The same link as the refused call, but with "secret" as the password, which this test
        // expects to be accepted for the new user.
        string csv = await new Site().Html("Quatalor/QuatalorStcok.aspx?" + Encrypt("uname") + "=" + Encrypt(email) + "&" + Encrypt("pwd") + "=" + Encrypt("secret"));
        Assert.StartsWith("PACKET_NO,", csv);
        // Matching "\r\n" before the packet number and "," after it means the number must start a
        // CSV line as its first field.
        Assert.Contains("\r\n" + pid + ",", csv);
        Assert.Equal(1L, Convert.ToInt64(Db.Scalar("SELECT COUNT(*) FROM USER_LOG_INFO WHERE ACTION_TYPE = 'DownloadStockCsv' AND USER_ID = @u",
            ("@u", Db.UserId(email).ToString()))));
    }
}
