/*
 * Drives the site's partner and back-office HTTP endpoints end to end. It seeds rows straight into
 * the database through Db, calls the endpoints through one Site client, and checks both the
 * replies and the rows they leave behind. Get returns raw response text, Post parses a page-method
 * reply as JSON, and Call wraps a body in a SOAP envelope for the upload service. Each test makes
 * its own user, packet numbers, stage key or company number, so its rows stay apart from other
 * tests' rows. Most tests probe the failure replies after the success path.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using Xunit;

/// <summary>The partner and back-office Web API (api/...) and the ASMX upload service, called as their partners do.</summary>
public class ApiTests
{
    /// <summary>
    /// xUnit builds a new class instance for each test, so every fact gets its own Site.
    /// </summary>
    readonly Site site = new Site();

    /// <summary>
    /// Returns the body verbatim, so a JSON string reply keeps its surrounding quotes and escapes,
    /// which is why some asserts compare against quoted or backslash-escaped text.
    /// </summary>
    async Task<string> Get(string path) => await (await site.Get(path)).Content.ReadAsStringAsync();

    /// <summary>
    /// The root may be an array, an object or a plain string depending on the endpoint, and each
    /// caller picks it apart accordingly.
    /// </summary>
    async Task<JsonElement> Post(string path, string json) =>
        JsonDocument.Parse(await site.PageMethod(path, json)).RootElement;

    /// <summary>
    /// Inserts one ROUND 1.01 ct stock row and returns its packet number; tests pass status 0 for a
    /// stone that listings must leave out.
    /// </summary>
    static string NewStone(int status = 1)
    {
        // "P" plus the first 10 hex digits of a fresh GUID gives an 11-character packet number.
        string packet = "P" + Guid.NewGuid().ToString("N").Substring(0, 10);
        // The status test expects INT_STAGE 'E' back, and the hold test expects STAGE to change
        // from 'A' to 'H'.
        Db.Scalar("INSERT INTO STOCK (PACKET_NO, SHAPE, CTS, COLOR, PURITY, RATE, STATUS, STAGE, INT_STAGE) VALUES (@p, 'ROUND', 1.01, 'D', 'VS1', 5000, @s, 'A', 'E')",
            ("@p", packet), ("@s", status));
        return packet;
    }

    [Fact]
    public async Task PartnerPullsTheFullStockAsJsonAndXml()
    {
        string user = Db.NewUser(), packet = NewStone(), sold = NewStone(0);
        string query = "?Username=" + user + "&Password=secret&Company=Test%20Co";
        // The reply is a JSON string whose content is itself JSON, so it is parsed twice: once to
        // get the string, then again to get the array of rows.
        var json = JsonDocument.Parse(JsonDocument.Parse(await Get("api/Stock/GetFullStockInventoryJSON" + query)).RootElement.GetString()).RootElement;
        Assert.Contains(json.EnumerateArray(), r => r.GetProperty("PACKET_NO").GetString() == packet && r.GetProperty("CTS").GetDecimal() == 1.01m);
        string text = await Get("api/Stock/GetFullStockInventory" + query), xml = await Get("api/Stock/GetFullStockInventoryXML" + query);
        // The plain endpoint returns a JSON-encoded string, so the packet's property appears with
        // backslash-escaped quotes in the raw body.
        Assert.Contains("\\\"PACKET_NO\\\":\\\"" + packet + "\\\"", text);
        Assert.Contains("<RallerexStock><PACKET_NO>" + packet + "</PACKET_NO>", xml);
        // The status-0 stone must appear in neither the text form nor the XML form.
        Assert.DoesNotContain(sold, text + xml);
        // The name, password and company must all match.
        Assert.Equal("\"Invalid Username or Password \"", await Get("api/Stock/GetFullStockInventoryXML?Username=" + user + "&Password=secret&Company=Other"));
    }

    [Fact]
    public async Task PartnerTradesCredentialsForATokenThenPullsTheStock()
    {
        string email = Db.NewUser(), packet = NewStone();
        // GetToken answers with a JSON string, which is parsed to strip its quotes before the
        // token goes into the next query.
        string token = JsonDocument.Parse(await Get("api/FSAustralia/GetToken?Username=" + email + "&Password=secret")).RootElement.GetString();
        Assert.Contains("<Stock><PACKET_NO>" + packet + "</PACKET_NO>", await Get("api/FSAustralia/GetFullStockInventory?Token=" + token));
        // Issuing a token writes a USER_LOG_INFO row keyed by that token.
        Assert.Equal("Login", Db.Scalar("SELECT ACTION_TYPE FROM USER_LOG_INFO WHERE TOKEN_NO = @t", ("@t", token)));

        // A wrong password yields a quoted message instead of a token.
        Assert.Equal("\"Invalid Username or Password\"", await Get("api/FSAustralia/GetToken?Username=" + email + "&Password=wrong"));
        // A token is good while its log row is open and the user active.
        Db.Scalar("UPDATE USER_MAS SET STATUS = 0 WHERE EMAIL_ID = @e", ("@e", email));
        // Deactivating the user is enough to refuse a token that worked moments before.
        Assert.Equal("\"Invalid Token. Please Login Again\"", await Get("api/FSAustralia/GetFullStockInventory?Token=" + token));
    }

    [Fact]
    public async Task PartnerAsksWhichMediaAPacketHas()
    {
        string user = Db.NewUser(), packet = NewStone();
        // Two media rows for one packet, so the full query should join them as "IMAGE,VIDEO".
        Db.Scalar("INSERT INTO RALLEREXSOFT.PACKET_MEDIA (PACKET_NO, MEDIA_TYPE) VALUES (@p, 'IMAGE'), (@p, 'VIDEO')", ("@p", packet));
        // A null type is sent as JSON null, which asks for every media type of the packet.
        string ask(string password, string p, string type) =>
            "{\"UserName\":\"" + user + "\",\"Password\":\"" + password + "\",\"PACKET_NO\":\"" + p + "\",\"MEDIA_TYPE\":" + (type == null ? "null" : "\"" + type + "\"") + "}";

        var all = (await Post("api/Media/GETMEDIA", ask("secret", packet, null)))[0];
        // The reply is an array whose first element carries the packet, its comma-joined media
        // types and a status MSG.
        Assert.Equal(packet + "|IMAGE,VIDEO|SUCCESS", all.GetProperty("PACKET_NO") + "|" + all.GetProperty("MEDIA_TYPE") + "|" + all.GetProperty("MSG"));
        Assert.Equal("VIDEO", (await Post("api/Media/GETMEDIA", ask("secret", packet, "VIDEO")))[0].GetProperty("MEDIA_TYPE").GetString());
        // Each failure case still returns a first element, whose MSG names that case.
        Assert.Equal("NO-DATA", (await Post("api/Media/GETMEDIA", ask("secret", "NONE", null)))[0].GetProperty("MSG").GetString());
        Assert.Equal("Invalid Credential", (await Post("api/Media/GETMEDIA", ask("wrong", packet, null)))[0].GetProperty("MSG").GetString());
        Assert.Equal("NOT VALID PACKET NO", (await Post("api/Media/GETMEDIA", ask("secret", "", null)))[0].GetProperty("MSG").GetString());
    }

    [Fact]
    public async Task BackOfficeReadsTheWebStatusOfStones()
    {
        string on = NewStone(), sold = NewStone(0);
        // PACKET_NO carries a comma-separated list; NONE matches no stock row, so only two rows
        // come back.
        var rows = await Post("api/Software/check_status_on_web", "{\"PACKET_NO\":\"" + on + "," + sold + ",NONE\",\"PARTY_SEQ\":1,\"PROCESS\":\"HOLD\"}");
        Assert.Equal(2, rows.GetArrayLength());
        // ACTUAL_STATUS and Int_stage come back as strings that mirror the seeded STATUS 1 and
        // INT_STAGE 'E'.
        Assert.Contains(rows.EnumerateArray(), r => r.GetProperty("PACKET_NO").GetString() == on && r.GetProperty("ACTUAL_STATUS").GetString() == "1" && r.GetProperty("Int_stage").GetString() == "E");
        Assert.Contains(rows.EnumerateArray(), r => r.GetProperty("PACKET_NO").GetString() == sold && r.GetProperty("ACTUAL_STATUS").GetString() == "0");
    }

    [Fact]
    public async Task AiPricerReadsStonesAndSendsPricesBack()
    {
        // A random 8-character PRICE_STAGE scopes the seeded rows, so the pending list counts only
        // these two stones.
        string stage = Guid.NewGuid().ToString("N").Substring(0, 8), ai = "\"UserName\":\"" + Db.NewUser() + "\",\"Password\":\"secret\"";
        Db.Scalar("INSERT INTO FTSALE.AI_PRICE_STONE (VPACKET_NO, WGT, SHAPE, PRICE_STAGE) VALUES ('A1', 1.5, 'ROUND', @s), ('A2', 2, 'PEAR', @s)", ("@s", stage));
        string pending = "{" + ai + ",\"PENDING_AI_PRICE_ONLY\":\"1\",\"PRICE_STAGE\":\"" + stage + "\"}";
        var list = await Post("api/AIPrice/SP_GET_STONE_FOR_AI_PRICE", pending);
        Assert.Equal(2, list.GetProperty("iTotalRecords").GetInt32());
        // INV_DET_SEQ arrives as a string and is spliced unquoted into the update bodies as a JSON
        // number.
        string seq1 = list.GetProperty("Data")[0].GetProperty("INV_DET_SEQ").GetString(), seq2 = list.GetProperty("Data")[1].GetProperty("INV_DET_SEQ").GetString();

        // One update route takes a single stone's fields at the top level; the other takes an
        // UPDATEPRICE array.
        Assert.Equal("SUCCESS", (await Post("api/AIPrice/SP_UPDATE_AI_PRICE", "{" + ai + ",\"INV_DET_SEQ\":" + seq1 + ",\"AI_DISC_PER\":\"-12.5\",\"AI_AD_RATE\":\"4400\"}")).GetString());
        Assert.Equal("SUCCESS", (await Post("api/AIPrice/SP_UPDATE_AI_PRICE_NEW", "{" + ai + ",\"UPDATEPRICE\":[{\"INV_DET_SEQ\":" + seq2 + ",\"AI_DISC_PER\":\"-3\",\"AI_AD_RATE\":\"900\"}]}")).GetString());
        // The stored prices read back with two decimals, so "-12.5" and "4400" become -12.50 and
        // 4400.00; ordering by INV_DET_SEQ puts seq1's values first.
        Assert.Equal("-12.50/4400.00 -3.00/900.00", Db.Scalar("SELECT GROUP_CONCAT(CONCAT(AI_DISC_PER, '/', AI_AD_RATE) ORDER BY INV_DET_SEQ SEPARATOR ' ') FROM FTSALE.AI_PRICE_STONE WHERE PRICE_STAGE = @s", ("@s", stage)));
        // Once both stones are priced, the pending query finds nothing and answers NO-DATA in Msg.
        Assert.Equal("NO-DATA", (await Post("api/AIPrice/SP_GET_STONE_FOR_AI_PRICE", pending)).GetProperty("Msg").GetString());

        // The name and password must be a user's.
        Assert.Equal("Invalid UserName or Password", (await Post("api/AIPrice/SP_GET_STONE_FOR_AI_PRICE", "{\"UserName\":\"\",\"Password\":\"x\"}")).GetProperty("Msg").GetString());
        // A body that matches except for the password is refused with a plain string.
        Assert.Equal("Invalid UserName or Password", (await Post("api/AIPrice/SP_UPDATE_AI_PRICE", pending.Replace("secret", "guess"))).GetString());
        // An empty UPDATEPRICE array is answered with "No Data" rather than SUCCESS.
        Assert.Equal("No Data", (await Post("api/AIPrice/SP_UPDATE_AI_PRICE_NEW", "{" + ai + ",\"UPDATEPRICE\":[]}")).GetString());
    }

    [Fact]
    public async Task AiDiscountOfACompanysStonesIsReadAndUpdated()
    {
        // A random company number isolates this test's rows in AI_DISC_STONE.
        int comp = new Random().Next(1000, 1000000);
        string ai = "\"UserName\":\"" + Db.NewUser() + "\",\"Password\":\"secret\"";
        Db.Scalar("INSERT INTO SALE_DISC.AI_DISC_STONE (VPACKET_NO, WGT, STATUS, COMP_NO, CERT_COUNT) VALUES ('C1', 1, 'P', @c, 2), ('C2', 3, 'P', @c, 1)", ("@c", comp));
        // The filter asks for status P, sizes 2 to 5 and dates from today; C1 weighs 1 and falls
        // outside the size range, so only C2 at 3 should return.
        var list = await Post("api/AIPrice/SP_GET_STONE_FOR_AI_PRICE_CN", "{" + ai + ",\"STATUS\":\"P\",\"FROM_SIZE\":\"2\",\"TO_SIZE\":\"5\",\"FROM_DATE\":\"" + DateTime.Today.ToString("yyyy-MM-dd") + "\",\"TO_DATE\":null,\"COMP_NO\":\"" + comp + "\"}");
        var row = list.GetProperty("Data")[0];
        // A total of 1, packet C2 and its CERT_COUNT of 1 together confirm the filter.
        Assert.Equal("1/C2/1", list.GetProperty("iTotalRecords") + "/" + row.GetProperty("VPACKET_NO") + "/" + row.GetProperty("CERT_COUNT"));
        Assert.Equal("SUCCESS", (await Post("api/AIPrice/SP_UPDATE_AI_PRICE_NEW_CN", "{" + ai + ",\"UPDATEPRICE\":[{\"INV_DET_SEQ\":" + row.GetProperty("INV_DET_SEQ").GetString() + ",\"AI_DISC_PER\":\"-7\",\"AI_AD_RATE\":\"100\"}]}")).GetString());
        // Only the updated row has AI_DISC_PER set, and it reads back with two decimals.
        Assert.Equal("C2 -7.00", Db.Scalar("SELECT GROUP_CONCAT(CONCAT(VPACKET_NO, ' ', AI_DISC_PER)) FROM SALE_DISC.AI_DISC_STONE WHERE COMP_NO = @c AND AI_DISC_PER IS NOT NULL", ("@c", comp)));
    }

    [Fact]
    public async Task PartnerHoldsAStoneThroughTheUtility()
    {
        string user = Db.NewUser(), packet = NewStone();
        // Sends one FineUtility request and returns its string reply.
        async Task<string> act(string password, string action, string stone) => (await Post("api/Utility/FineUtility",
            "{\"UserName\":\"" + user + "\",\"Password\":\"" + password + "\",\"ActionType\":\"" + action + "\",\"StoneNo\":\"" + stone + "\"}")).GetString();
        Assert.Equal("SUCCESSFUL HOLD FOR " + packet, await act("secret", "HOLD", packet));
        // A partner hold sets STAGE to H and writes an ORDER_STONE row of type J, narrated
        // "Partner Hold", for that user.
        Assert.Equal("H/J/Partner Hold", Db.Scalar("SELECT CONCAT(S.STAGE, '/', O.ORDER_TYPE, '/', O.NARRATION) FROM STOCK S JOIN ORDER_STONE O ON O.PACKET_NO = S.PACKET_NO WHERE S.PACKET_NO = @p AND O.USER_ID = @u",
            ("@p", packet), ("@u", Db.UserId(user))));
        // A CONFIRM on the stone just held is turned down.
        Assert.Equal("STONE IS NOT AVALIABLE FOR HOLD " + packet, await act("secret", "CONFIRM", packet));
        Assert.Equal("Not Available :NONE", await act("secret", "HOLD", "NONE"));
        // UNHOLD is answered only with a fixed message.
        Assert.Equal("UNHOLD service is comming soon.", await act("secret", "UNHOLD", packet));
        Assert.Equal("Enter Valid Login Credential Details.", await act("wrong", "HOLD", packet));
        // An empty stone number gets the credentials message.
        Assert.Equal("Enter Login Credential Details.", await act("secret", "HOLD", ""));
    }

    [Fact]
    public async Task StockSheetDownloadsAsARealXlsx()
    {
        string packet = NewStone();
        var answer = await site.Get("api/Utility/DownloadStockInExcel");
        // FileName is read from the Content-Disposition header.
        Assert.EndsWith(".xlsx", answer.Content.Headers.ContentDisposition.FileName);
        // An xlsx is a zip archive, so opening it and reading xl/sharedStrings.xml shows the
        // download is a real workbook that holds the new packet as a shared string.
        using var zip = new System.IO.Compression.ZipArchive(await answer.Content.ReadAsStreamAsync());
        Assert.Contains("<t>" + packet + "</t>", new StreamReader(zip.GetEntry("xl/sharedStrings.xml").Open()).ReadToEnd());
    }

    [Fact]
    public async Task CrmHoldsAndConfirmsStonesForAnActiveUser()
    {
        string email = Db.NewUser(), held = NewStone(), bought = NewStone();
        // The user is named by numeric id, and the reply's Msg, AvailableStone and NotAvailable
        // are joined with pipes for one-line asserts.
        async Task<string> crm(string action, string packet) { var r = await Post("api/CRM/" + action, "{\"UserId\":" + Db.UserId(email) +
            ",\"Packetlist\":\"" + packet + "\",\"CompanyName\":\"Client Co\",\"Remark\":\"by crm\",\"Hold_Duration\":\"0\"}");
            return r.GetProperty("Msg") + "|" + r.GetProperty("AvailableStone") + "|" + r.GetProperty("NotAvailable"); }
        Assert.Equal("done|" + held + "|", await crm("CRMHold", held));
        // A second hold on the same stone lists it under NotAvailable.
        Assert.Equal("Stone is not avliable for hold.||" + held, await crm("CRMHold", held));
        Assert.Equal("done|" + bought + "|", await crm("CRMConfirm", bought));
        // A hold writes type H and a confirm writes type B; ordering by SRNO puts the hold first.
        Assert.Equal("H B", Db.Scalar("SELECT GROUP_CONCAT(ORDER_TYPE ORDER BY SRNO SEPARATOR ' ') FROM ORDER_STONE WHERE PACKET_NO IN (@h, @b)", ("@h", held), ("@b", bought)));
        // Confirming the bought stone again lists it under NotAvailable with an empty Msg.
        Assert.Equal("||" + bought, await crm("CRMConfirm", bought));
        // Only an active user may act.
        Db.Scalar("UPDATE USER_MAS SET STATUS = 0 WHERE EMAIL_ID = @e", ("@e", email));
        // A fresh stone ensures the refusal comes from the user's status alone.
        Assert.Equal("INVALID_USER||", await crm("CRMHold", NewStone()));
    }

    /// <summary>
    /// The body is inserted as raw XML inside the method element, without escaping.
    /// </summary>
    static string Soap(string method, string body) =>
        "<?xml version=\"1.0\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body><" + method +
        " xmlns=\"http://stonetrade.example/\">" + body + "</" + method + "></soap:Body></soap:Envelope>";

    async Task<string> Call(string method, string body)
    {
        var content = new StringContent(Soap(method, body), Encoding.UTF8, "text/xml");
        // SOAP 1.1 carries the target method in the quoted SOAPAction header.
        content.Headers.Add("SOAPAction", "\"http://stonetrade.example/" + method + "\"");
        // Posts through site.Http directly and returns the raw SOAP reply.
        return await (await site.Http.PostAsync("UploadFiles.asmx", content)).Content.ReadAsStringAsync();
    }

    [Fact]
    public async Task FileIsUploadedIntoTheSiteThenReportedPresent()
    {
        // The name embeds a GUID, and the contents travel base64-encoded, as the FileBytes field
        // expects.
        string name = "upload-" + Guid.NewGuid().ToString("N") + ".txt", bytes = Convert.ToBase64String(Encoding.UTF8.GetBytes("stock sheet"));
        // The site folder sits four levels above the test binaries; the finally block deletes the
        // file even when an assert fails.
        string path = Path.Combine(AppContext.BaseDirectory, "../../../../site", name);
        try
        {
            // Results are matched on element text inside the full SOAP envelope.
            Assert.Contains("<FileExistsResult>false<", await Call("FileExists", "<FileName>" + name + "</FileName>"));
            Assert.Contains("<UploadFileResult>True<", await Call("UploadFile", "<FileBytes>" + bytes + "</FileBytes><FileName>" + name + "</FileName>"));
            Assert.Equal("stock sheet", File.ReadAllText(path));
            Assert.Contains("<FileExistsResult>true<", await Call("FileExists", "<FileName>" + name + "</FileName>"));
            // ResolvePath refuses a name that leaves the site's folder.
            Assert.Contains("The path is outside the application folder.", await Call("UploadFile", "<FileBytes>" + bytes + "</FileBytes><FileName>../" + name + "</FileName>"));
            // The escaped name must not land in the site folder's parent either.
            Assert.False(File.Exists(Path.Combine(path, "../..", name)));
        }
        finally { File.Delete(path); }
    }
}
