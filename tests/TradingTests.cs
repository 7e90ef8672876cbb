/*
 * Integration tests that drive a running trading site through its page methods and check the
 * results. Each test logs in customers or salesmen with their own sessions, seeds stock and mail
 * routing with SQL, and then trades. It checks each answer string, the STOCK and ORDER_STONE rows,
 * and the files the site's outgoing mail and outside calls leave under run/. Trade holds the
 * shared steps: a fresh logged-in user, a fresh stone on offer, mail routing, and readers for kept
 * mails and their .xlsx attachments. StandIn reads and writes the JSON state and call logs under
 * run/ that the tests share with the site. Tests that trigger mails call Sender first, and many
 * end with MailsDone so that background mails finish before the next test starts.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Xunit;

/// <summary>A customer's session and the stones a test trades in.</summary>
public static class Trade
{
    /// <summary>Logs in a new customer (with a salesman) who may hold up to 60 minutes (type H); returns the session
    /// and its USER_ID.</summary>
    public static async Task<(Site Site, long User)> Customer(string userType = "CUSTOMER")
    {
        // Each call builds its own Site, and the tests use these as separate sessions, so two
        // customers in one test act independently.
        var site = new Site();
        string email = Db.NewUser(userType);
        // The customer gets a salesman of its own, linked through SALESMAN_CODE below; the quote
        // test follows that column back to find the salesman's email.
        long user = Db.UserId(email), salesman = Db.UserId(Db.NewUser("SALESMAN"));
        // The tests rely on this 60-minute limit: the default 30-minute hold stays under it and a
        // 120-minute hold is refused. HOLD_TYPE lists both H and SH because the partner tests hold
        // with HoldType SH.
        Db.Scalar("UPDATE USER_MAS SET HOLD_DURATION = '60', HOLD_TYPE = 'H,SH', SALESMAN_CODE = @s WHERE USER_ID = @u", ("@u", user), ("@s", salesman));
        // Asserting the LogIn answer here makes a failed login fail at setup rather than in a
        // later, less clear call.
        Assert.Equal("USER", await site.LogIn(email));
        return (site, user);
    }

    /// <summary>A stone on offer (STAGE 'A'); returns its packet number.</summary>
    public static string NewStone(string location = "MUMBAI")
    {
        // T plus the first nine hex digits of a new GUID, upper-cased (e.g. T3F2A9C01B), gives
        // each call its own packet, so tests sharing the STOCK table don't collide.
        string p = "T" + Guid.NewGuid().ToString("N").Substring(0, 9).ToUpper();
        // Prices are consistent: RATE 10000 at DISC_PER -20 gives NET_RATE 8000, and at 1.01
        // carats VALUE is 10100 and NET_VALUE 8080, the figure the invoice test expects. REPORT_NO
        // is R plus the packet; the office-viewing and USA partner tests address the stone by it.
        Db.Scalar("INSERT INTO STOCK (PACKET_NO, REPORT_NO, LAB, SHAPE, CTS, COLOR, PURITY, CUT, POLISH, SYMM, FLS, RATE, DISC_PER, " +
                  "VALUE, NET_RATE, NET_VALUE, STAGE, INT_STAGE, STATUS, LOCATION) VALUES (@p, CONCAT('R', @p), 'GIA', 'ROUND', 1.01, 'E', " +
                  "'VS1', 'EX', 'EX', 'EX', 'NONE', 10000, -20, 10100, 8000, 8080, 'A', 'S', 1, @l)", ("@p", p), ("@l", location));
        return p;
    }

    /// <summary>What the trading mails need besides the site's sender account: the sender of bids and auctions (the
    /// stock mails' account), the desks told of office viewings, buys and quotes, and an admin (copied on customers'
    /// mails), unless they are there.</summary>
    public static void Sender()
    {
        // An admin is created only when no ADMIN user exists, so calling Sender from many tests
        // adds at most one.
        if (Convert.ToInt64(Db.Scalar("SELECT COUNT(*) FROM USER_MAS WHERE USER_TYPE = 'ADMIN'")) == 0) Db.NewUser("ADMIN");
        // Bid and auction mails reuse the EMAIL_ID of the Excel Download sender row. Each event
        // gets a copy once, guarded by NOT EXISTS. LIMIT 1 copies a single row even if several
        // match, and nothing is inserted when no Excel Download row exists.
        foreach (string mail in new[] { "BID", "AUCTION" })
            Db.Scalar("INSERT INTO EMAIL_DETAIL (EMAIL_ID, SEND_WHEN) SELECT D.EMAIL_ID, @m FROM EMAIL_DETAIL D WHERE D.SEND_WHEN = 'Excel Download' " +
                      "AND NOT EXISTS (SELECT 1 FROM EMAIL_DETAIL X WHERE X.SEND_WHEN = @m) LIMIT 1", ("@m", mail));
        // The desk address is added to EMAIL_MAS once, then registered as receiver for the three
        // desk events below.
        Db.Scalar("INSERT INTO EMAIL_MAS (EMAIL_ID, DISPLAY_NAME, STATUS) SELECT 'desk@test.example', 'Desk', 1 FROM DUAL " +
                  "WHERE NOT EXISTS (SELECT 1 FROM EMAIL_MAS WHERE EMAIL_ID = 'desk@test.example')");
        // Each insert is skipped if any receiver already exists for that event, since the check is
        // on RECEIVE_WHEN alone. The desk address therefore only gets events nobody else receives,
        // and the desk assertions in the quote tests depend on that.
        foreach (string desk in new[] { "Add In OfficeView", "Add to Buy", "Quote" })
            Db.Scalar("INSERT INTO EMAIL_DETAIL (EMAIL_ID, RECEIVE_WHEN) SELECT 'desk@test.example', @d FROM DUAL " +
                      "WHERE NOT EXISTS (SELECT 1 FROM EMAIL_DETAIL WHERE RECEIVE_WHEN = @d)", ("@d", desk));
    }

    /// <summary>Whether the SMTP stand-in kept a mail to <paramref name="to"/> whose text holds <paramref name="text"/> (waits up to 20 s).</summary>
    public static async Task<bool> Mailed(string to, string text)
    {
        // Each kept mail is a .json (searched for the recipient) beside an .eml of the same name
        // (searched for the text), in run/mail four folders above the test binaries.
        string dir = Path.Combine(AppContext.BaseDirectory, "../../../../run/mail");
        // 40 tries 500 ms apart make the 20-second wait. A match returns at once; otherwise the
        // method returns false after the last delay.
        for (int i = 0; i < 40; i++)
        {
            // ChangeExtension pairs a1.json with a1.eml, and the .eml is only read when the .json
            // names the recipient. An empty to matches every envelope. Files are re-read on every
            // pass, so mails written during the wait are found.
            if (Directory.Exists(dir) && Directory.GetFiles(dir, "*.json").Any(f => File.ReadAllText(f).Contains(to)
                && File.ReadAllText(Path.ChangeExtension(f, ".eml")).Contains(text))) return true;
            // Waiting before the next pass gives the site's background threads time to write the
            // mail.
            await Task.Delay(500);
        }
        // False lets callers assert with a clear message instead of throwing.
        return false;
    }

    /// <summary>Waits for the background mails of a trade in <paramref name="packet"/> to be sent (one names it, then none
    /// comes for a second): the site's mail threads share one MailMessage (MailSender's statics), so mails still being
    /// sent when a test ends can take over the next test's.</summary>
    public static async Task MailsDone(string packet)
    {
        // An empty recipient makes this wait up to 20 s for any mail whose text names the packet,
        // the sign that the trade's mails have begun; the result is deliberately ignored.
        await Mailed("", packet);
        // The loop below then polls every 250 ms until the newest file in the folder is more than
        // one second old, meaning no mail has been written for a second.
        string dir = Path.Combine(AppContext.BaseDirectory, "../../../../run/mail");
        while (Directory.GetFiles(dir).Max(File.GetLastWriteTimeUtc) > DateTime.UtcNow.AddSeconds(-1)) await Task.Delay(250);
    }

    /// <summary>The text (shared strings) of the .xlsx sheets attached to the mails kept for <paramref name="to"/>.</summary>
    public static string Sheets(string to)
    {
        // text collects the sharedStrings.xml of every matching attachment, concatenated in file
        // order; with no matching mail or attachment it stays empty.
        string dir = Path.Combine(AppContext.BaseDirectory, "../../../../run/mail"), text = "";
        // The pattern finds each MIME part whose filename ends in .xlsx, skips its remaining
        // header lines up to the blank line, and captures the base64 body. The capture stops at
        // the first line with other characters, such as the dashes of the next boundary.
        foreach (string f in Directory.GetFiles(dir, "*.json").Where(f => File.ReadAllText(f).Contains(to)))
            foreach (System.Text.RegularExpressions.Match m in System.Text.RegularExpressions.Regex.Matches(File.ReadAllText(Path.ChangeExtension(f, ".eml")),
                         @"filename=[^\r\n]*\.xlsx\r?\n(?:[^\r\n]+\r?\n)*\r?\n([A-Za-z0-9+/=\r\n]+)"))
            {
                // The captured body keeps its line breaks, so all whitespace is removed before
                // base64 decoding. The decoded bytes are opened as the zip archive an .xlsx is.
                using var zip = new System.IO.Compression.ZipArchive(new MemoryStream(Convert.FromBase64String(System.Text.RegularExpressions.Regex.Replace(m.Groups[1].Value, @"\s", ""))));
                // An .xlsx keeps its cell text in xl/sharedStrings.xml, so this entry holds the
                // sheet's strings as XML, which the tests search for a packet number.
                text += new StreamReader(zip.GetEntry("xl/sharedStrings.xml").Open()).ReadToEnd();
            }
        return text;
    }

    /// <summary>
    /// The tests expect A for a stone on offer, H after a hold, M after a memo and S after a sale.
    /// </summary>
    public static string Stage(string packet) => Convert.ToString(Db.Scalar("SELECT STAGE FROM STOCK WHERE PACKET_NO = @p", ("@p", packet)));

    /// <summary>Calls a page method marked UseHttpGet (JSON content type, arguments in the query string); returns "d".</summary>
    public static async Task<string> CallGet(this Site site, string pageMethodAndQuery)
    {
        // The GET still carries an empty body typed application/json, because the page method
        // answers JSON only to that content type; arguments go in the query string.
        var get = new System.Net.Http.HttpRequestMessage(System.Net.Http.HttpMethod.Get, pageMethodAndQuery)
            { Content = new System.Net.Http.StringContent("", System.Text.Encoding.UTF8, "application/json") };
        // The response is read as text whatever its status, so an error page surfaces as a parse
        // failure on the next line.
        string answer = await (await site.Http.SendAsync(get)).Content.ReadAsStringAsync();
        // Page method results arrive wrapped in an object's d property; this overload expects d to
        // be a string and throws otherwise.
        return JsonDocument.Parse(answer).RootElement.GetProperty("d").GetString();
    }

    /// <summary>Calls a page method with the object's properties as JSON and returns "d" (as text).</summary>
    public static async Task<string> Call(this Site site, string pageMethod, object args)
    {
        // The anonymous object's property names become the JSON keys, so they must match the page
        // method's parameter names exactly as spelt.
        var d = JsonDocument.Parse(await site.PageMethod(pageMethod, JsonSerializer.Serialize(args))).RootElement.GetProperty("d");
        // A string d is returned without quotes; any other kind comes back as raw JSON. For
        // example, a CartCount of 2 reads as "2" either way, and object results can be searched
        // with Contains.
        return d.ValueKind == JsonValueKind.String ? d.GetString() : d.GetRawText();
    }
}

/// <summary>
/// Holding and releasing stones from the search result page, for one customer and between two
/// customers.
/// </summary>
public class HoldTests
{
    const string Page = "User/searchresult.aspx/";

    /// <summary>
    /// Hold minutes are sent as text: 30 by default, under Customer's 60-minute limit. Packets are
    /// comma-separated.
    /// </summary>
    static object Hold(string packets, string minutes = "30") =>
        new { SelectType = "H", Selection = packets, Hold = minutes, Narration = "for a client", HoldType = "H", PartyName = "", PartySeq = "0" };

    [Fact]
    public async Task CustomerHoldsAStoneAndReleasesIt()
    {
        var (site, user) = await Trade.Customer();
        string p = Trade.NewStone();
        // The answer is a message, and the test checks it for both the Hold Stone text and the
        // packet it names.
        string answer = await site.Call(Page + "SaveHoldStone", Hold(p));
        Assert.Contains("Hold Stone", answer);
        Assert.Contains(p, answer);
        Assert.Equal("H", Trade.Stage(p));
        // Exactly one ORDER_STONE row of type H must exist for this user, carrying the 30 minutes
        // that were requested.
        Assert.Equal(1L, Convert.ToInt64(Db.Scalar("SELECT COUNT(*) FROM ORDER_STONE WHERE PACKET_NO = @p AND USER_ID = @u AND ORDER_TYPE = 'H' AND HOLD_DURATION = '30'", ("@p", p), ("@u", user))));

        // Release goes through DeleteSelected with the same selection type H as the hold.
        Assert.Equal("Success", await site.Call(Page + "DeleteSelected", new { SelectionType = "H", Selection = p }));
        Assert.Equal("A", Trade.Stage(p));
        // Nothing left to release.
        Assert.Equal("NOTHOLD", await site.Call(Page + "DeleteSelected", new { SelectionType = "H", Selection = p }));
    }

    [Fact]
    public async Task HoldIsRefusedForAStoneHeldByAnotherAnUnknownPacketAndPastTheUsersLimit()
    {
        var (first, _) = await Trade.Customer();
        var (second, _) = await Trade.Customer();
        string held = Trade.NewStone(), free = Trade.NewStone();
        await first.Call(Page + "SaveHoldStone", Hold(held));

        // A held packet and an unknown one are sent together; a single refusal message names the
        // list as it was sent.
        string answer = await second.Call(Page + "SaveHoldStone", Hold(held + ",NOSUCHPACKET"));
        Assert.Contains("The stone is already on hold or not available.", answer);
        Assert.Contains(held + ",NOSUCHPACKET", answer);
        // 120 minutes is over the 60 that Customer set, so the free stone is refused and stays on
        // offer.
        Assert.Contains("Hold Limit Over", await second.Call(Page + "SaveHoldStone", Hold(free, "120")));
        Assert.Equal("A", Trade.Stage(free));
        // The other user's hold is not the second user's to release.
        Assert.Equal("NOTHOLD", await second.Call(Page + "DeleteSelected", new { SelectionType = "H", Selection = held }));
        // The second user's release attempt leaves the first user's hold in place.
        Assert.Equal("H", Trade.Stage(held));
    }
}

/// <summary>
/// Buy and sale through the search result page, including stones held by the buyer or by someone
/// else.
/// </summary>
public class BuyTests
{
    const string Page = "User/searchresult.aspx/";

    /// <summary>
    /// Public so the invoice, partner and lot tests place the same order. Buyer Co is the company
    /// the invoice assertions look for.
    /// </summary>
    public static object Buy(string packets) => new
    {
        PacketNoList = packets, CourierName = "FEDEX", Broker_Seq = "0", SourceOfSale = "WEBSITE", ShipDate = "", Country = "BELGIUM",
        City = "ANTWERP", Comments = "urgent", ShipToDirect = false, Less = false, Less_Per1 = "0", Less_Per2 = "0", BankRate = "1",
        Terms = "COD", CompanyName = "Buyer Co", Company_Id = "0", Booked_From = "WEBSITE", Broker_name = "", BillType = "", CMNumber = "",
        AssistedSalesman = "", CustomerName = "", CustomerId = "0", Salesman_name = "", Salesman_id = "0"
    };

    [Fact]
    public async Task CustomerBuysAStoneThatIsThenSoldToOthers()
    {
        // Sender runs before trading so the order mails have senders and receivers.
        Trade.Sender();
        var (site, user) = await Trade.Customer();
        string email = Convert.ToString(Db.Scalar("SELECT EMAIL_ID FROM USER_MAS WHERE USER_ID = @u", ("@u", user)));
        var (other, _) = await Trade.Customer();
        string p = Trade.NewStone();
        // saveBuy_New answers in |-separated fields: packets bought, packets refused, the message,
        // and an empty last field. One bought stone P gives P||Your order has been confirmed.|.
        Assert.Equal(p + "||Your order has been confirmed.|", await site.Call(Page + "saveBuy_New", Buy(p)));
        Assert.Equal("S", Trade.Stage(p));
        // A sale sets STATUS to 0 besides STAGE S; the show-list test treats STATUS 0 as out of
        // stock.
        Assert.Equal(0, Convert.ToInt32(Db.Scalar("SELECT STATUS FROM STOCK WHERE PACKET_NO = @p", ("@p", p))));
        // The order is kept as a PENDING row of type B, and the buyer company goes to
        // INVOICE_COUNTRY_DETAIL.
        Assert.Equal("PENDING", Db.Scalar("SELECT ORDER_STATUS FROM ORDER_STONE WHERE PACKET_NO = @p AND USER_ID = @u AND ORDER_TYPE = 'B'", ("@p", p), ("@u", user)));
        Assert.Equal("Buyer Co", Db.Scalar("SELECT PARTY_COMPANY FROM INVOICE_COUNTRY_DETAIL WHERE PACKET_NO = @p", ("@p", p)));
        Assert.True(await Trade.Mailed(email, p));

        // The other customer gets the mirror answer: an empty bought field and the packet in the
        // refused field.
        Assert.Equal("|" + p + "|Stones are not available.|", await other.Call(Page + "saveBuy_New", Buy(p)));
        // Waiting here keeps this sale's background mails from taking over mails of the next test.
        await Trade.MailsDone(p);
    }

    [Fact]
    public async Task AStoneHeldByTheBuyerCanBeBoughtButNotOneHeldByAnother()
    {
        var (site, _) = await Trade.Customer();
        var (other, _) = await Trade.Customer();
        string mine = Trade.NewStone(), theirs = Trade.NewStone();
        // Each customer holds one stone, so the order below mixes the buyer's own hold with a
        // stone someone else holds.
        await site.Call(Page + "SaveHoldStone", new { SelectType = "H", Selection = mine, Hold = "30", Narration = "", HoldType = "H", PartyName = "", PartySeq = "0" });
        await other.Call(Page + "SaveHoldStone", new { SelectType = "H", Selection = theirs, Hold = "30", Narration = "", HoldType = "H", PartyName = "", PartySeq = "0" });
        // The answer puts mine in the bought field and theirs in the refused field.
        Assert.Equal(mine + "|" + theirs + "|Your order has been confirmed.|", await site.Call(Page + "saveBuy_New", Buy(mine + "," + theirs)));
        // GROUP_CONCAT over every row of the packet yields only B, so the buyer's H row is gone
        // once the stone is bought.
        Assert.Equal("B", Db.Scalar("SELECT GROUP_CONCAT(ORDER_TYPE) FROM ORDER_STONE WHERE PACKET_NO = @p", ("@p", mine)));
        // The other customer's hold survives the refused purchase.
        Assert.Equal("H", Trade.Stage(theirs));
        await Trade.MailsDone(mine);
    }
}

/// <summary>
/// A sale appearing on the invoice print list, printed, and then marked as read.
/// </summary>
public class InvoicePrintTests
{
    [Fact]
    public async Task ASaleComesOnTheInvoiceListIsPrintedAndMarkedRead()
    {
        var (site, _) = await Trade.Customer();
        string p = Trade.NewStone();
        // No Sender call is made here; the test only needs the invoice row, and MailsDone still
        // waits for whatever mails the sale sends.
        await site.Call("User/searchresult.aspx/saveBuy_New", BuyTests.Buy(p));
        await Trade.MailsDone(p);
        // SEQ_NO links the sale to the invoice page's methods below.
        string seq = Convert.ToString(Db.Scalar("SELECT SEQ_NO FROM INVOICE_COUNTRY_DETAIL WHERE PACKET_NO = @p", ("@p", p)));

        // GridData rows are JSON arrays whose first three values are the sequence number, the
        // packet and the company, in that order.
        Assert.Contains("\"" + seq + "\",\"" + p + "\",\"Buyer Co\"", await site.Call("User/Invoice_Print.aspx/GridData", new { }));
        string invoice = await site.Call("User/Invoice_Print.aspx/PrintRecord", new { SeqNo = seq });
        Assert.Contains("<td>Buyer Co</td>", invoice);
        // 8080.0000 is NewStone's NET_VALUE (8000 per carat times 1.01 carats), printed to four
        // decimals.
        Assert.Contains("<td>8080.0000</td>", invoice);
        // UpdateRecord takes the sequence number as id and sets the invoice row's STATUS to 1.
        Assert.Equal("Success", await site.Call("User/Invoice_Print.aspx/UpdateRecord", new { id = seq }));
        Assert.Equal(1, Convert.ToInt32(Db.Scalar("SELECT STATUS FROM INVOICE_COUNTRY_DETAIL WHERE SEQ_NO = @s", ("@s", seq))));
    }
}

/// <summary>
/// Quoting a discount on stones, withdrawing the quote, and the mails sent to the customer, the
/// desk and the salesman.
/// </summary>
public class QuoteTests
{
    const string Page = "User/searchresult.aspx/";

    /// <summary>
    /// QuoteColumn holds one discount per packet, comma-separated in the same order as
    /// PacketNoList.
    /// </summary>
    static object Quote(string packets, string discounts) =>
        new { PacketNoList = packets, QuoteColumn = discounts, InstructionBy = "", Comments = "best price", Device = "WEBSITE" };

    [Fact]
    public async Task CustomerQuotesADiscountOnAStoneAndWithdrawsIt()
    {
        Trade.Sender();
        var (site, user) = await Trade.Customer();
        string p = Trade.NewStone();
        // The answer has the same four |-separated fields as a buy.
        Assert.Equal(p + "||Your quote has been sent.|", await site.Call(Page + "QuoteSave", Quote(p, "22.5")));
        // The quoted discount is kept as a PENDING row of type Q.
        Assert.Equal(22.5m, Convert.ToDecimal(Db.Scalar("SELECT QUOTE FROM ORDER_STONE WHERE PACKET_NO = @p AND USER_ID = @u AND ORDER_TYPE = 'Q' AND ORDER_STATUS = 'PENDING'", ("@p", p), ("@u", user))));
        // A quote doesn't reserve the stone; it stays on offer.
        Assert.Equal("A", Trade.Stage(p));
        // Withdrawing the quote takes it off the list.
        Assert.Equal("TRUE", await site.Call(Page + "DeleteSelected", new { SelectionType = "Q", Selection = p }));
        // Withdrawing deletes the packet's rows, so the count across all order types is zero.
        Assert.Equal(0L, Convert.ToInt64(Db.Scalar("SELECT COUNT(*) FROM ORDER_STONE WHERE PACKET_NO = @p", ("@p", p))));
        // The quote desk hears of it.
        Assert.True(await Trade.Mailed("desk@test.example", p + " ROUND 1.01 E VS1"));
    }

    [Fact]
    public async Task QuoteIsMailedToTheCustomerAndTheDeskWithTheQuoteAndTheStonesLocation()
    {
        Trade.Sender();
        var (site, user) = await Trade.Customer();
        // The location name is made unique (HK plus eight hex digits) so its CATEGORY_MAS row
        // doesn't clash with earlier runs.
        string location = "HK" + Guid.NewGuid().ToString("N").Substring(0, 8), p = Trade.NewStone(location);
        string email = Convert.ToString(Db.Scalar("SELECT EMAIL_ID FROM USER_MAS WHERE USER_ID = @u", ("@u", user)));
        // A LOCATION category row carries the tooltip that the quote mails print after the packet.
        Db.Scalar("INSERT INTO CATEGORY_MAS (TYPE, CATEGORY, VALUE_1, TOOLTIP) VALUES ('LOCATION', @l, '150', 'Ships from Hong Kong.')", ("@l", location));
        // The quote is sent after the category row exists, so the mails can already include its
        // note.
        Assert.Equal(p + "||Your quote has been sent.|", await site.Call(Page + "QuoteSave", Quote(p, "17.25")));
        // The mails show the quote in the stones' table, and the location's note.
        foreach (string to in new[] { email, "desk@test.example" })
        {
            // Both the customer's mail and the desk's must carry the packet followed by the
            // location's tooltip.
            Assert.True(await Trade.Mailed(to, p + ": Ships from Hong Kong."));
            // The quoted 17.25 appears as a bordered cell in the stones' table.
            Assert.True(await Trade.Mailed(to, "style='border:solid 1px'>17.25</td>"));
        }
        await Trade.MailsDone(p);
    }

    [Fact]
    public async Task StonesSoldOrOnAnothersMemoAreNotQuotedAndTheSalesmanIsTold()
    {
        Trade.Sender();
        var (site, user) = await Trade.Customer();
        // The self-join follows SALESMAN_CODE from the customer to the salesman's own USER_MAS
        // row.
        string salesman = Convert.ToString(Db.Scalar("SELECT S.EMAIL_ID FROM USER_MAS U JOIN USER_MAS S ON S.USER_ID = U.SALESMAN_CODE WHERE U.USER_ID = @u", ("@u", user)));
        string sold = Trade.NewStone(), memo = Trade.NewStone();
        // One update marks the first packet sold (S) and the second on memo (M).
        Db.Scalar("UPDATE STOCK SET STAGE = CASE PACKET_NO WHEN @a THEN 'S' ELSE 'M' END WHERE PACKET_NO IN (@a, @b)", ("@a", sold), ("@b", memo));
        // Nothing is quoted: the bought field is empty, the sold stone sits in the refused field
        // with the message, and the memo stone comes last.
        Assert.Equal("|" + sold + "|Stones are not available.|" + memo, await site.Call(Page + "QuoteSave", Quote(sold + "," + memo, "25,25")));
        // The salesman is mailed about the sold stone.
        Assert.True(await Trade.Mailed(salesman, sold));
    }
}

/// <summary>
/// The cart and the watch list: adding, counting, updating and removing stones.
/// </summary>
public class CartAndWatchListTests
{
    const string Page = "User/searchresult.aspx/";

    [Fact]
    public async Task CustomerFillsTheCartAndRemovesAStone()
    {
        var (site, _) = await Trade.Customer();
        string a = Trade.NewStone(), b = Trade.NewStone();
        // Packet_No takes a comma list, so both stones are added in one call.
        Assert.Equal("Added", await site.Call(Page + "Addtocart", new { Packet_No = a + "," + b, Opration = "Add" }));
        // Adding a packet already in the cart answers Already Added and leaves the count at 2.
        Assert.Equal("Already Added", await site.Call(Page + "Addtocart", new { Packet_No = a, Opration = "Add" }));
        Assert.Equal("2", await site.Call(Page + "CartCount", new { }));
        // Removing from the cart answers TRUE, not the Success used for holds.
        Assert.Equal("TRUE", await site.Call(Page + "DeleteSelected", new { SelectionType = "CART", Selection = a }));
        Assert.Equal("1", await site.Call(Page + "CartCount", new { }));
    }

    [Fact]
    public async Task CustomerWatchesAStoneAtAnExpectedDiscountAndIsMailed()
    {
        Trade.Sender();
        var (site, user) = await Trade.Customer();
        string email = Convert.ToString(Db.Scalar("SELECT EMAIL_ID FROM USER_MAS WHERE USER_ID = @u", ("@u", user)));
        string p = Trade.NewStone();
        // The stone must appear, quoted, in the list shown before it is added.
        string before = await site.Call(Page + "Get_Stones_Before_Add_WatchList", new { PacketNos = p });
        Assert.Contains("\"" + p + "\"", before);
        // Add_To_Watch is an array of rows, each with the packet, its current discount and the
        // discount the customer expects.
        Assert.Equal("Success", await site.Call(Page + "AddToWatch", new { Add_To_Watch = new[] { new { PACKET_NO = p, DISC_PER = "-20", EXP_DISC = "-25" } } }));
        Assert.True(await Trade.Mailed(email, p));

        // The expected discount is changed from -25 to -24.
        Assert.Equal("Success", await site.Call("User/MyWatchList.aspx/UpdateExpectedDiscount", new { PacketNo = p, ExpecDisc = "-24" }));
        // The watch list is paged through query arguments: the first 10 rows from row 0.
        string rows = await site.CallGet("User/MyWatchList.aspx/GetMyWatchList?iDisplayStart=0&iDisplayLength=10");
        Assert.Contains(p, rows);
        // The updated discount is listed with two decimals.
        Assert.Contains("-24.00", rows);

        // PacketNo is sent wrapped in single quotes, as this method takes it.
        Assert.Equal("Success", await site.Call("User/MyWatchList.aspx/RemoveFromWatchList", new { PacketNo = "'" + p + "'" }));
        // Watch list entries live in CART_STONE; after removal this user has none, since the cart
        // here was never filled.
        Assert.Equal(0L, Convert.ToInt64(Db.Scalar("SELECT COUNT(*) FROM CART_STONE WHERE USER_ID = @u", ("@u", user))));
    }
}

/// <summary>
/// Memo requests: a salesman's memo to a party, and a customer's memo request.
/// </summary>
public class MemoTests
{
    const string Page = "User/searchresult.aspx/";

    /// <summary>
    /// Stage picks the kind of memo (EM or SM). DUEDATE becomes the stone's estimated return date,
    /// and PARTY_NAME its memo party.
    /// </summary>
    static object Memo(string packets, string stage) => new
    {
        PACKETNOS = packets, PARTY_NAME = "Party Co", PARTY_SEQ = "7", BROKER_NAME = "", BROKER_SEQ = "0", TERMS = "30 DAYS", DUEDATE = "2030-12-31",
        LESS1 = "0", LESS2 = "0", HOLD_PER = "0", Stage = stage, AssistedSalesman = "", CustomerName = "", CustomerId = "0", Salesman_name = "",
        Salesman_id = "0", ShipCountry = "", ShipCity = "", ShipMode = ""
    };

    [Fact]
    public async Task SalesmanPutsAStoneOnMemoToAPartyAndTakesItBack()
    {
        // The session belongs to a SALESMAN user, set up like a customer.
        var (site, user) = await Trade.Customer("SALESMAN");
        // The memo desk, told of each memo request.
        Db.Scalar("INSERT INTO EMAIL_MEMO (EMAIL_ID, DISPLAY_NAME) SELECT 'memo@test.example', 'Memo Desk' FROM DUAL WHERE NOT EXISTS (SELECT 1 FROM EMAIL_MEMO)");
        string p = Trade.NewStone(), sold = Trade.NewStone();
        Db.Scalar("UPDATE STOCK SET STAGE = 'S' WHERE PACKET_NO = @p", ("@p", sold));
        // The answer has the memo'd packet and the refused sold packet, separated by |.
        Assert.Equal(p + "|" + sold, await site.Call(Page + "saveMemo", Memo(p + "," + sold, "EM")));
        Assert.Equal("M", Trade.Stage(p));
        Assert.Equal("Party Co", Db.Scalar("SELECT MEMO_PARTY FROM STOCK WHERE PACKET_NO = @p", ("@p", p)));
        // The stone's MEMO_EST_RETURN_DATE must equal the DUEDATE that was sent.
        Assert.Equal(new DateTime(2030, 12, 31), Convert.ToDateTime(Db.Scalar("SELECT MEMO_EST_RETURN_DATE FROM STOCK WHERE PACKET_NO = @p", ("@p", p))));
        Assert.True(await Trade.Mailed("memo@test.example", p));

        // A memo is taken back through DeleteSelected with its own selection type EM, and the
        // stone is on offer again.
        Assert.Equal("Success", await site.Call(Page + "DeleteSelected", new { SelectionType = "EM", Selection = p }));
        Assert.Equal("A", Trade.Stage(p));
    }

    [Fact]
    public async Task AMemoRequestHoldsTheStoneWithoutTimeLimit()
    {
        var (site, user) = await Trade.Customer();
        string p = Trade.NewStone();
        // A customer's SM request answers with the packet and three empty fields.
        Assert.Equal(p + "|||", await site.Call(Page + "saveMemo", Memo(p, "SM")));
        Assert.Equal("M", Trade.Stage(p));
        // HOLD_DURATION -1 marks the SM order row as held without a time limit.
        Assert.Equal("-1", Db.Scalar("SELECT HOLD_DURATION FROM ORDER_STONE WHERE PACKET_NO = @p AND USER_ID = @u AND ORDER_TYPE = 'SM'", ("@p", p), ("@u", user)));
    }
}

/// <summary>
/// Booking an office viewing of a stone and cancelling it.
/// </summary>
public class OfficeViewTests
{
    const string Page = "User/searchresult.aspx/";

    [Fact]
    public async Task CustomerBooksAnOfficeViewingOfAStoneAndCancelsIt()
    {
        Trade.Sender();
        var (site, user) = await Trade.Customer();
        string email = Convert.ToString(Db.Scalar("SELECT EMAIL_ID FROM USER_MAS WHERE USER_ID = @u", ("@u", user)));
        string p = Trade.NewStone(), sold = Trade.NewStone();
        Db.Scalar("UPDATE STOCK SET STAGE = 'S' WHERE PACKET_NO = @p", ("@p", sold));
        // The first stone is named by its report number (R plus the packet), the sold one by its
        // packet number. SuitableDate is given day-month-year.
        string answer = await site.Call(Page + "OfficeAppointment", new
        {
            SelectPackets = "R" + p + "," + sold, SalesPerson = "Sam", SalesPersonID = "5", Purpose = "viewing", SuitableDate = "24-12-2030",
            SuitableTime = "11:00", ClientName = "", RoomNumbers = "", Broker_name = "", Broker_Seq = "0", AssistedSalesman = "",
            CustomerName = "", CustomerId = "0", Salesman_name = "", Salesman_id = "0"
        });
        // The answer is HTML listing added packets and refused packets in separate spans.
        Assert.Contains(p + "</span><span>, have been added to your office view.", answer);
        Assert.Contains(sold + "</span><span>, have not been added", answer);
        // The viewing is an order row of type W whose END_DATE is the requested day.
        Assert.Equal(new DateTime(2030, 12, 24), Convert.ToDateTime(Db.Scalar("SELECT END_DATE FROM ORDER_STONE WHERE PACKET_NO = @p AND USER_ID = @u AND ORDER_TYPE = 'W'", ("@p", p), ("@u", user))));
        Assert.True(await Trade.Mailed(email, p));

        // Cancelling deletes the row, so the packet has no order rows left.
        Assert.Equal("TRUE", await site.Call(Page + "DeleteSelected", new { SelectionType = "W", Selection = p }));
        Assert.Equal(0L, Convert.ToInt64(Db.Scalar("SELECT COUNT(*) FROM ORDER_STONE WHERE PACKET_NO = @p", ("@p", p))));
    }
}

/// <summary>
/// The profile page methods: viewing, contact, email checks, password, KYC sheets, picture and
/// saving.
/// </summary>
public class ProfileTests
{
    const string Jpm = "jquerypagemethod.aspx/";

    [Fact]
    public async Task CustomerSeesTheProfileChangesThePasswordAndSeesTheKycSheets()
    {
        Trade.Sender();
        var (site, user) = await Trade.Customer();
        // Mobile number and SHOW_VIDEO are set so the profile methods below have known values to
        // return.
        Db.Scalar("UPDATE USER_MAS SET MOBILE_NO = '98200', SHOW_VIDEO = 1 WHERE USER_ID = @u", ("@u", user));
        string email = Convert.ToString(Db.Scalar("SELECT EMAIL_ID FROM USER_MAS WHERE USER_ID = @u", ("@u", user)));
        string profile = await site.Call(Jpm + "UserProfile", new { });
        Assert.Contains("\"EMAIL_ID\":\"" + email + "\"", profile);
        Assert.Contains("\"SHOW_VIDEO\":1", profile);
        Assert.Equal("98200", await site.Call(Jpm + "GetContactNumber", new { }));
        // 0 means the email is free for this user, since it is the user's own; 1 means another
        // user has it.
        Assert.Equal("0", await site.Call(Jpm + "CheckExistEmailIdForEdit", new { EmailId = email }));
        Assert.Equal("1", await site.Call(Jpm + "CheckExistEmailIdForEdit", new { EmailId = Db.NewUser() }));
        // The change notice to the back office names the customer's company, Test Co.
        Assert.Equal("success", await site.Call(Jpm + "EditProfileBackOfficeEmailSend", new { }));
        Assert.True(await Trade.Mailed("backoffice@portal.example", "Test Co"));

        // A wrong old password answers FAIL and changes nothing.
        Assert.Equal("FAIL", await site.Call(Jpm + "ChangePassword", new { OLD_PASSWORD = "wrong", NEW_PASSWORD = "new1" }));
        Assert.Equal("SUCCESS", await site.Call(Jpm + "ChangePassword", new { OLD_PASSWORD = "secret", NEW_PASSWORD = "new1" }));
        // A new session logging in with the new password proves the change was stored.
        Assert.Equal("USER", await new Site().LogIn(email, "new1"));

        // The insert and LAST_INSERT_ID run as one statement, yielding the new KYC row's number.
        string kyc = Convert.ToString(Db.Scalar("INSERT INTO KYC_INFO (COMP_NAME, EMAIL_ID) VALUES ('Kyc Co', @e); SELECT LAST_INSERT_ID()", ("@e", email)));
        // The grid shows the row both without a sequence number and when asked for that number.
        Assert.Contains("Kyc Co", await site.Call(Jpm + "GetKYCINFOGrid", new { SEQ_NO = "" }));
        Assert.Contains("Kyc Co", await site.Call(Jpm + "GetKYCINFOGrid", new { SEQ_NO = kyc }));

        // The picture is named by USER_ID, and a dummy file is enough for the delete to find.
        string picture = Path.Combine(Adm.Root, "site/ProfileImages", user + ".jpg");
        File.WriteAllText(picture, "x");
        // PmGet passes its arguments as name and value pairs.
        Assert.Equal("Success", await site.PmGet(Jpm + "DeleteImageEditProfile", ("Srno", 0), ("Image", user + ".jpg")));
        Assert.False(File.Exists(picture));
        // Saving the profile writes the salespersons' Skype contact page, their values encoded.
        long salesman = Db.UserId(Db.NewUser("SALESMAN"));
        // The doubled quote is SQL escaping, so the stored Skype id is o'neil.gems.
        Db.Scalar("UPDATE USER_MAS SET SKYPE_ID = 'o''neil.gems' WHERE USER_ID = @s", ("@s", salesman));
        // Every hidden and extra form field the save reads is sent empty, joined as key= pairs.
        string form = string.Join("&", ("ddlCountryHdn txtAddress1 txtAddress1Hdn txtAddress2 txtAddress2Hdn txtAddress3 txtAddress3Hdn txtCityHdn txtCompanyNameHdn txtDisplayNameHdn " +
            "txtEmailIDHdn txtFirstNameHdn txtISDMobileNoHdn txtISDPhoneNo1Hdn txtISDPhoneNo2Hdn txtLastNameHdn txtMiddleName txtMiddleNameHdn txtMobileNoHdn txtPhoneNo1Hdn " +
            "txtPhoneNo2Hdn txtSTDPhoneNo1Hdn txtSTDPhoneNo2Hdn txtState txtStateHdn txtPinCode txtPinCodeHdn CRM_ID").Split(' ').Select(k => k + "="));
        // RegisterUser takes its fields from the query string with an empty JSON body. Insert=1
        // and SalesPerson point it at the salesman above.
        Assert.Equal("success", await site.Call(Jpm + "RegisterUser?Insert=1&txtFirstName=Ann&txtLastName=Lee&txtDisplayName=Ann&txtCompanyName=Test%20Co&txtCity=Pune&Country=India" +
            $"&IsBroker=No&CompanyDesc=x&txtPassword=new1&txtEmailID={email}&SalesPerson={salesman}&" + form, new { }));
        // The apostrophe comes out as &#39; in the name attribute of the page written on save.
        Assert.Contains("name='o&#39;neil.gems?chat'", File.ReadAllText(Path.Combine(Adm.Root, "site/HtmlFile/SkypeCallPage.htm")));
    }
}

/// <summary>
/// Tracking a shipment at a carrier: the generated page, the raw answer, the detail list and an
/// unknown number.
/// </summary>
public class TrackingTests
{
    const string Jpm = "jquerypagemethod.aspx/";

    [Fact]
    public async Task CustomerTracksAShipmentAtTheCarrier()
    {
        var (site, user) = await Trade.Customer();
        // The tracking number is AL plus the packet, unique per run.
        string p = Trade.NewStone(), no = "AL" + p;
        Db.Scalar("INSERT INTO TRACK_DIAMOND (USER_ID, INVOICE_NO, PACKET_NO, TRACK_NO, WEBSITE_NAME) VALUES (@u, 'INV1', @p, @n, 'WWW.ALVELIA.COM')",
                  ("@u", user), ("@p", p), ("@n", no));
        // What the carrier (the AlveLia stand-in) knows of the shipment.
        string dir = Path.Combine(AppContext.BaseDirectory, "../../../../run/alvelia");
        // The carrier's answer for this number is a JSON file named after it; the folder is
        // created if it is missing.
        Directory.CreateDirectory(dir);
        File.WriteAllText(Path.Combine(dir, no + ".json"), "{\"shipment\":{\"ShipperCountry\":\"INDIA\",\"CosigneeCountry\":\"BELGIUM\",\"ShipmentDate\":\"2030-01-02\"," +
            "\"ArrivalDate\":\"2030-01-04\",\"MajorShipmentStatusId\":\"3\",\"MajorShipmentStatus\":\"In transit\",\"MinorShipmentStatus\":\"Customs\"}," +
            "\"events\":[{\"Date\":\"2030-01-03\",\"Location\":\"Dubai hub\"}]}");

        string page = await site.Call(Jpm + "StoneTrackingService", new { TrackDiamondNo = no });
        // The service writes a page per user and returns its site-relative path.
        Assert.Equal("/Files/TrackDiamondFiles/TrackDiamond_" + user + ".htm", page);
        // The leading slash is trimmed so the path resolves against the site's base address.
        string html = await (await site.Get(page.TrimStart('/'))).Content.ReadAsStringAsync();
        Assert.Contains("In transit", html);
        Assert.Contains("Dubai hub", html);
        string answer = await site.Call(Jpm + "StoneTracking", new { TrackDiamondNo = no });
        // StoneTracking answers $-separated fields that begin with the carrier's website and the
        // tracking number.
        Assert.StartsWith("WWW.ALVELIA.COM$" + no + "$", answer);
        Assert.Contains("Customs", answer);
        // The detail list reached by GET includes the tracked packet.
        Assert.Contains(p, await site.CallGet(Jpm + "GetTrackStoneDetail"));
        // An unknown tracking number answers NO_RECORD.
        Assert.Equal("NO_RECORD", await site.Call(Jpm + "StoneTrackingService", new { TrackDiamondNo = "NOSUCHNO" }));
    }
}

/// <summary>
/// Putting stones on a trade show list, and the refusal of a stone no longer in stock.
/// </summary>
public class ShowListTests
{
    const string Page = "User/searchresult.aspx/";

    [Fact]
    public async Task SalesmanPutsStonesOnATradeShowList()
    {
        var (site, user) = await Trade.Customer("SALESMAN");
        // The show is named after the packet so its rows are this test's alone.
        string p = Trade.NewStone(), sold = Trade.NewStone(), show = "SHOW " + p;
        // STATUS 0, as a sale sets it, takes the stone out of stock.
        Db.Scalar("UPDATE STOCK SET STATUS = 0 WHERE PACKET_NO = @p", ("@p", sold));
        // SaveAddToShow answers true or false as text.
        Assert.Equal("true", await site.Call(Page + "SaveAddToShow", new { Selection = p, ShowType = show, Comments = "front case", ShowAction = "Selection", ClientName = "" }));
        // The comment is stored as the show row's REFERENCE.
        Assert.Equal("front case", Db.Scalar("SELECT REFERENCE FROM SHOW_STONE WHERE PACKET_NO = @p AND SHOW_NAME = @s AND USER_ID = @u AND ACTION = 'Selection'", ("@p", p), ("@s", show), ("@u", user)));
        // The pre-add check returns the packet in its MSG field.
        Assert.Contains("\"MSG\":\"" + p + "\"", await site.Call(Page + "Get_Stones_Before_Add_To_Show_List", new { PacketNos = p, Type = show }));
        // A stone no longer in stock is refused.
        Assert.Equal("false", await site.Call(Page + "SaveAddToShow", new { Selection = sold, ShowType = show, Comments = "", ShowAction = "Selection", ClientName = "" }));
    }
}

/// <summary>
/// Bids and auction offers on stones open for them, with mails, bid sheets and the customer's own
/// lists.
/// </summary>
public class BidAndAuctionTests
{
    /// <summary>A stone open for bids and auction offers for the next hour (auction base price 7000/ct).</summary>
    static string OpenStone()
    {
        // Both windows run from an hour before NOW to an hour after, so the stone is open while
        // the test runs.
        string p = Trade.NewStone();
        Db.Scalar("UPDATE STOCK SET BID_START_TIME = NOW() - INTERVAL 1 HOUR, BID_END_TIME = NOW() + INTERVAL 1 HOUR, AUCTION_NET_RATE = 7000, " +
                  "AUCTION_START_TIME = NOW() - INTERVAL 1 HOUR, AUCTION_END_TIME = NOW() + INTERVAL 1 HOUR WHERE PACKET_NO = @p", ("@p", p));
        return p;
    }

    /// <summary>
    /// Builds a one-row offer keyed by field, e.g. BID_PRICE_CTS and BID_VALUE. The value is the
    /// price times 1.01 carats, so a bid of 8500 becomes 8585.
    /// </summary>
    static object[] Offer(string packet, string field, decimal price) => new object[]
    {
        new System.Collections.Generic.Dictionary<string, object> { ["PACKET_NO"] = packet, ["SHAPE"] = "ROUND", ["CTS"] = "1.01", ["COLOR"] = "E",
            ["CLARITY"] = "VS1", ["RAP"] = 10000m, ["DISC"] = -20m, ["PRICE_CTS"] = 8000m, [field + "_PRICE_CTS"] = price, [field + "_VALUE"] = price * 1.01m }
    };

    [Fact]
    public async Task CustomerBidsOnAStoneSeesItInMyBidsAndWithdrawsIt()
    {
        Trade.Sender();
        var (site, user) = await Trade.Customer();
        // Bids are taken on new arrivals not yet released; a stone in stock is not bid on.
        string p = OpenStone(), closed = OpenStone();
        // STATUS 2 with PRICE_STAGE NEW makes p biddable; closed keeps NewStone's STATUS 1.
        Db.Scalar("UPDATE STOCK SET STATUS = 2, PRICE_STAGE = 'NEW' WHERE PACKET_NO = @p", ("@p", p));
        // Only the biddable stone is listed among the two packets asked for.
        Assert.Contains("\"PACKET_NO\":\"" + p + "\"", await site.Call("User/searchresult.aspx/Get_Stones_Before_BID_List", new { PacketNos = p + "," + closed }));
        // An accepted bid answers with the packet and two empty fields.
        Assert.Equal(p + "||", await site.Call("User/searchresult.aspx/SAVE_BID", new { BIDMASTER = Offer(p, "BID", 8500m), Bidtype = "INSERT" }));
        // Offers on the stock stone and on an unknown packet are both refused, listed after the
        // empty first field.
        Assert.Equal("|" + closed + "|NOSUCH", await site.Call("User/searchresult.aspx/SAVE_BID", new { BIDMASTER = Offer(closed, "BID", 8500m).Concat(Offer("NOSUCH", "BID", 1m)).ToArray(), Bidtype = "INSERT" }));
        // The 8500 bid against the rap of 10000 is stored as a discount: (8500 / 10000 − 1) × 100
        // = −15.
        Assert.Equal(-15m, Convert.ToDecimal(Db.Scalar("SELECT BID_DISC FROM BID_DETAIL WHERE PACKET_NO = @p AND CLIENT_ID = @u AND STATUS = 'PENDING'", ("@p", p), ("@u", user))));
        string email = Convert.ToString(Db.Scalar("SELECT EMAIL_ID FROM USER_MAS WHERE USER_ID = @u", ("@u", user)));
        Assert.True(await Trade.Mailed(email, p));
        // The bid sheet (.xlsx) holds the stone bid on.
        Assert.Contains(p, Trade.Sheets(email));

        // Rows come back in aaData, with the count of pending bids beside them.
        var mine = JsonDocument.Parse(await site.CallGet("User/User_MyBid.aspx/Get_BID_Data?iDisplayStart=0&iDisplayLength=10&FromDate=&ToDate=")).RootElement;
        Assert.Equal(p, mine.GetProperty("aaData")[0].GetProperty("PACKET_NO").GetString());
        // PendingCount is text, and 1 is the one bid placed.
        Assert.Equal("1", mine.GetProperty("PendingCount").GetString());
        Assert.Contains("8500", await site.Call("User/User_MyBid.aspx/GET_BID_HISTORY", new { packet_no = p }));
        Assert.Equal("Success", await site.Call("User/User_MyBid.aspx/BID_DELETE", new { packet_no = p }));
        // Once a bid is withdrawn it cannot be removed again.
        Assert.Equal("NOT_ALLOW_REMOVE", await site.Call("User/User_MyBid.aspx/BID_DELETE", new { packet_no = p }));
    }

    [Fact]
    public async Task CustomerMakesAnAuctionOfferNotBelowTheBasePrice()
    {
        Trade.Sender();
        var (site, user) = await Trade.Customer();
        string p = OpenStone();
        // The base price shown is the AUCTION_NET_RATE that OpenStone set, to two decimals.
        Assert.Contains("\"BASE_PRICE_CTS\":\"7000.00\"", await site.Call("jquerypagemethod.aspx/Get_Stones_Before_Action_List", new { PacketNos = p }));
        // 6900 is under the 7000 base, so the packet comes back in the last field, refused.
        Assert.Equal("|||" + p, await site.Call("jquerypagemethod.aspx/SAVE_AUCTION", new { AUCTIONMASTER = Offer(p, "AUCTION", 6900m), type = "INSERT" }));
        // 7100 is at or over the base, so the packet is in the first field, accepted.
        Assert.Equal(p + "|||", await site.Call("jquerypagemethod.aspx/SAVE_AUCTION", new { AUCTIONMASTER = Offer(p, "AUCTION", 7100m), type = "INSERT" }));
        string email = Convert.ToString(Db.Scalar("SELECT EMAIL_ID FROM USER_MAS WHERE USER_ID = @u", ("@u", user)));
        Assert.True(await Trade.Mailed(email, p));
        Assert.Contains(p, Trade.Sheets(email));

        var mine = JsonDocument.Parse(await site.CallGet("User/mypage.aspx/Get_AUCTION_Data?iDisplayStart=0&iDisplayLength=10&FromDate=&ToDate=")).RootElement;
        Assert.Equal(p, mine.GetProperty("aaData")[0].GetProperty("PACKET_NO").GetString());
        // The offer history shows the accepted 7100.
        Assert.Contains("7100", await site.Call("User/mypage.aspx/GET_AUCTION_HISTORY", new { packet_no = p, UserId = "" }));
        Assert.Equal("Success", await site.Call("User/mypage.aspx/Auction_DELETE", new { packet_no = p }));
        // Auction offers share BID_DETAIL with bids; after deletion the highest STATUS for this
        // user's rows is DELETE.
        Assert.Equal("DELETE", Db.Scalar("SELECT MAX(STATUS) FROM BID_DETAIL WHERE PACKET_NO = @p AND CLIENT_ID = @u", ("@p", p), ("@u", user)));
    }
}

/// <summary>What the stand-ins of the partner stock APIs, Rapnet and the carriers were told (run/&lt;name&gt;/).</summary>
static class StandIn
{
    /// <summary>
    /// Paths are resolved under run/, four folders above the test binaries, where the site's
    /// outside calls leave their logs.
    /// </summary>
    public static string File(string path) => Path.Combine(AppContext.BaseDirectory, "../../../../run", path);
    /// <summary>The calls a stand-in logged that mention all of <paramref name="texts"/>.</summary>
    public static string[] Calls(string name, params string[] texts) => System.IO.File.Exists(File(name + "/calls.log"))
        ? System.IO.File.ReadAllLines(File(name + "/calls.log")).Where(l => texts.All(l.Contains)).ToArray() : new string[0];
    /// <summary>A stone's state at the partner ("hk" or "usa").</summary>
    public static string Partner(string partner, string stone) =>
        JsonNode.Parse(System.IO.File.ReadAllText(File("partners/stock.json")))?[partner]?[stone]?["status"]?.ToString();
    /// <summary>Sets a stone's state at the partner ("hk" or "usa"), as another account there would.</summary>
    public static void SetPartner(string partner, string stone, JsonObject s)
    {
        string path = File("partners/stock.json");
        // A missing state file starts as an empty object, and the partner's object is created on
        // first use.
        var state = System.IO.File.Exists(path) ? JsonNode.Parse(System.IO.File.ReadAllText(path)) : new JsonObject();
        (state[partner] ??= new JsonObject())[stone] = s;
        // The whole state is written back, so entries for other stones are kept.
        System.IO.File.WriteAllText(path, state.ToJsonString());
    }
}

/// <summary>Hong Kong and USA stones (INT_STAGE S) are held, released and sold at the partners too.</summary>
public class PartnerTests
{
    const string Page = "User/searchresult.aspx/";

    /// <summary>
    /// Partner holds use HoldType SH, which Customer's HOLD_TYPE allows.
    /// </summary>
    static object Hold(string packets) => new { SelectType = "H", Selection = packets, Hold = "30", Narration = "", HoldType = "SH", PartyName = "", PartySeq = "0" };

    [Fact]
    public async Task AHongKongStoneIsHeldAndReleasedOnlyWhenThePartnerConfirms()
    {
        var (site, _) = await Trade.Customer();
        // HONGKONG as the location makes both stones partner stones.
        string p = Trade.NewStone("HONGKONG"), theirs = Trade.NewStone("HONGKONG");
        Assert.Contains("Hold Stone", await site.Call(Page + "SaveHoldStone", Hold(p)));
        Assert.Equal("H", Trade.Stage(p));
        // Exactly one updatestonestatus call must name the packet with status H.
        Assert.Single(StandIn.Calls("partners", "/api/diamapi/updatestonestatus", "\"itemCD\":\"" + p + "\"", "\"status\":\"H\""));
        // The partner's state for the stone must now read held.
        Assert.Equal("held", StandIn.Partner("hk", p));
        // The hold request mail goes to the partner's desk.
        Assert.True(await Trade.Mailed("vikram@hkpartner.example", p + " Hold Request")); // the partner's desk

        // A stone the partner holds for someone else is not held here.
        StandIn.SetPartner("hk", theirs, new JsonObject { ["status"] = "held", ["by"] = "partner" });
        // The refusal names the stone twice, as a prefix and after Stock not available.
        Assert.Contains(theirs + "-Stock not available: " + theirs, await site.Call(Page + "SaveHoldStone", Hold(theirs)));
        // The local stage is left at A because the partner did not confirm.
        Assert.Equal("A", Trade.Stage(theirs));

        // Release uses selection type SH, and the partner's state turns to released.
        Assert.Equal("Success", await site.Call(Page + "DeleteSelected", new { SelectionType = "SH", Selection = p }));
        Assert.Equal("A", Trade.Stage(p));
        Assert.Equal("released", StandIn.Partner("hk", p));
    }

    [Fact]
    public async Task AUsaStoneHeldThereAndAHongKongStoneAreSoldAtTheirPartners()
    {
        var (site, _) = await Trade.Customer();
        string usa = Trade.NewStone("USA"), hk = Trade.NewStone("HONGKONG");
        Assert.Contains("Hold Stone", await site.Call(Page + "SaveHoldStone", Hold(usa)));
        // The USA partner is told by report number (R plus the packet), with operation HOLD.
        Assert.Single(StandIn.Calls("partners", "/api/belgium/botswana-disc-update", "\"packetno\":\"R" + usa + "\"", "\"operation\":\"HOLD\""));
        // The USA partner's state is keyed by the report number, not the packet.
        Assert.Equal("held", StandIn.Partner("usa", "R" + usa));

        // Both packets are bought; StartsWith ignores the message fields after the bought field.
        Assert.StartsWith(usa + "," + hk + "||", await site.Call(Page + "saveBuy_New", BuyTests.Buy(usa + "," + hk)));
        Assert.Equal("sold", StandIn.Partner("usa", "R" + usa));
        Assert.Equal("sold", StandIn.Partner("hk", hk));
        // The Hong Kong sale reaches the partner as a single status C call for the stone.
        Assert.Single(StandIn.Calls("partners", "\"itemCD\":\"" + hk + "\"", "\"status\":\"C\""));
        await Trade.MailsDone(hk);
    }
}

/// <summary>A sold stone's lot is withdrawn from Rapnet, with the credentials stored as the site's Encryption makes them.</summary>
public class RapnetTests
{
    /// <summary>The Rapnet account the site reads (the first RAPNET_CREDENTIALS row): rapnet-user.</summary>
    internal static void Credentials() => Db.Scalar("INSERT INTO RAPNET_CREDENTIALS (USER_NAME, PASSWORD) SELECT @u, @p FROM DUAL WHERE NOT EXISTS (SELECT 1 FROM RAPNET_CREDENTIALS)",
                  ("@u", PartnerFeedTests.Cipher("rapnet-user")), ("@p", PartnerFeedTests.Cipher("rapnet-secret")));

    [Fact]
    public async Task ASaleDeletesTheStonesLotOnRapnet()
    {
        // Credentials are stored before the sale so the site has an account to log in with.
        Credentials();
        var (site, _) = await Trade.Customer();
        string p = Trade.NewStone();
        // The stone is marked listed in the lot file, merged into any lots kept there already.
        string lots = StandIn.File("rapnet/lots.json");
        var listed = System.IO.File.Exists(lots) ? JsonNode.Parse(System.IO.File.ReadAllText(lots)) : new JsonObject();
        listed[p] = "listed";
        System.IO.File.WriteAllText(lots, listed.ToJsonString());

        Assert.StartsWith(p + "||", await site.Call("User/searchresult.aspx/saveBuy_New", BuyTests.Buy(p)));
        // The login is logged with the plain user name, not the stored Cipher form.
        Assert.NotEmpty(StandIn.Calls("rapnet", "\"operation\":\"Login\"", "\"user\":\"rapnet-user\""));
        // Exactly one DeleteLots call names this single lot.
        Assert.Single(StandIn.Calls("rapnet", "\"operation\":\"DeleteLots\"", "\"lots\":[\"" + p + "\"]"));
        // The lot file now marks the stone deleted.
        Assert.Equal("deleted", JsonNode.Parse(System.IO.File.ReadAllText(lots))[p].ToString());
        await Trade.MailsDone(p);
    }
}

/// <summary>Shipments tracked at FedEx (JSON) and Brinks (its page through the JSONP proxy).</summary>
public class CarrierTests
{
    /// <summary>
    /// Shared prefix for the page methods that track shipments.
    /// </summary>
    const string Jpm = "jquerypagemethod.aspx/";

    static string Shipment(long user, string website)
    {
        // The tracking number is TN plus ten hex digits, unique per call.
        string no = "TN" + Guid.NewGuid().ToString("N").Substring(0, 10);
        // The number also serves as the row's PACKET_NO, so no stone is needed.
        Db.Scalar("INSERT INTO TRACK_DIAMOND (USER_ID, INVOICE_NO, PACKET_NO, TRACK_NO, WEBSITE_NAME) VALUES (@u, 'INV1', @n, @n, @w)", ("@u", user), ("@n", no), ("@w", website));
        return no;
    }

    static string Keep(string carrier, string file, string text)
    {
        // The carrier's folder is created if needed, and the answer is written under the name the
        // carrier looks up.
        Directory.CreateDirectory(StandIn.File("carriers/" + carrier));
        System.IO.File.WriteAllText(StandIn.File("carriers/" + carrier + "/" + file), text);
        return text;
    }

    [Fact]
    public async Task CustomerTracksAFedExShipmentAndAnUnknownOne()
    {
        var (site, user) = await Trade.Customer();
        string no = Shipment(user, "WWW.FEDEX.COM"), unknown = Shipment(user, "WWW.FEDEX.COM");
        // Only no gets an answer file; unknown is left without one so the carrier finds nothing
        // for it.
        Keep("fedex", no + ".json", "{\"displayTotalLbsWgt\":\"0.5 lbs\",\"totalPieces\":\"1\",\"shipperRefList\":[\"INV1\"],\"specialHandlingServicesList\":[\"Adult signature\"]," +
            "\"serviceDesc\":\"Priority\",\"delToDesc\":\"Receptionist\",\"displayTotalWgt\":\"0.5 lbs\",\"packaging\":\"Envelope\",\"scanEventList\":[{\"date\":\"2030-01-03\"," +
            "\"time\":\"10:00\",\"status\":\"In transit\",\"scanLocation\":\"MEMPHIS, TN\",\"scanDetails\":\"\"}]}");

        // The service returns the path of the page it generates, fetched next.
        string page = await site.Call(Jpm + "StoneTrackingService", new { TrackDiamondNo = no });
        string html = await (await site.Get(page.TrimStart('/'))).Content.ReadAsStringAsync();
        Assert.Contains("MEMPHIS, TN", html);
        Assert.Contains("Receptionist", html);
        // StoneTracking passes on the carrier's JSON, which carries the tracking number.
        Assert.Contains("\"trackingNbr\":\"" + no + "\"", await site.Call(Jpm + "StoneTracking", new { TrackDiamondNo = no }));
        Assert.Contains("MEMPHIS, TN", await site.Call("User/TrackDiamond.aspx/StoneTracking", new { TrackDiamondNo = no, UserId = "" }));
        // Three calls found the shipment, one for each of the three tracking calls above.
        Assert.Equal(3, StandIn.Calls("carriers", "\"carrier\":\"fedex\"", "\"trackingNumber\":\"" + no + "\"", "\"found\":true").Length);

        page = await site.Call(Jpm + "StoneTrackingService", new { TrackDiamondNo = unknown });
        // A number without an answer file produces a page reading No Data Found.
        Assert.Contains("No Data Found.", await (await site.Get(page.TrimStart('/'))).Content.ReadAsStringAsync());
    }

    [Fact]
    public async Task CustomerTracksABrinksShipmentThroughTheProxy()
    {
        var (site, user) = await Trade.Customer();
        string no = Shipment(user, "WWW.BRINKSGLOBAL.COM");
        // The carrier page holds the ShipmentView text and a submit button.
        Keep("brinks", no + ".html", "<html><body><div class=\"ShipmentView\">Delivered at Antwerp</div><input type=\"submit\" id=\"Button1\"/></body></html>");

        // StoneTracking returns text from the carrier page that includes the shipment's status.
        Assert.Contains("Delivered at Antwerp", await site.Call(Jpm + "StoneTracking", new { TrackDiamondNo = no }));
        string page = await site.Call(Jpm + "StoneTrackingService", new { TrackDiamondNo = no });
        Assert.Contains("Delivered at Antwerp", await (await site.Get(page.TrimStart('/'))).Content.ReadAsStringAsync());
        // The page's own method asks Yahoo's query service for the page's ShipmentView.
        Assert.Contains("<results><div class=\"ShipmentView\">Delivered at Antwerp</div></results>", await site.Call("User/TrackDiamond.aspx/StoneTracking", new { TrackDiamondNo = no, UserId = "" }));
        // As with the other carrier, each of the three tracking calls found the shipment.
        Assert.Equal(3, StandIn.Calls("carriers", "\"carrier\":\"brinks\"", "\"trackingNumber\":\"" + no + "\"", "\"found\":true").Length);
    }
}
