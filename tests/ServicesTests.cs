/*
 * Integration tests that post JSON bodies to the REST services and check both the replies and the
 * database rows those calls leave behind. Every request goes through Call, which serializes an
 * anonymous object, posts it to "<service>.svc/<operation>" on the shared Site client, fails the
 * test on a non-success status and returns the parsed root. Most operations belong to the default
 * FineRestService; the CRM, stage and purchase feeds are reached by passing another service name.
 * A typical test seeds rows, logs in through Token or a service's own login to get a token, and
 * then runs operations in order, because later steps depend on state that earlier ones change
 * (hold before unhold, quote before its approval). Most tests also send the token "0" or an
 * unknown one and expect that service's refusal text, such as "Login Again".
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using Xunit;

// The mobile and partner REST services: JSON posted to /<Service>.svc/<Operation> as the apps do.
public class ServicesTests
{
    /// <summary>
    /// Static, so every test in the class shares one Site and the HTTP client it exposes.
    /// </summary>
    static readonly Site Site = new Site();

    /// <summary>
    /// Posts one operation and returns the reply's JSON root, retrying while the server cannot yet
    /// be reached. The default service is FineRestService; callers pass a different svc for the
    /// other endpoints.
    /// </summary>
    static async Task<JsonElement> Call(string op, object body, string svc = "FineRestService")
    {
        // The loop has no exit condition of its own: it ends when a reply returns or an exception
        // escapes. The filter lets HttpRequestException through once i reaches 30, so there are at
        // most 31 attempts with about a second between them.
        for (int i = 0; ; i++)
        {
            // Only HttpRequestException is caught, so an assertion failure or a JSON parse error
            // ends the test at once instead of being retried.
            try
            {
                // The path is relative, so it resolves against the client's base address, for
                // example "CRMService.svc/Login". The body is the anonymous object serialized with
                // its C# property names as the JSON keys.
                var answer = await Site.Http.PostAsync(svc + ".svc/" + op, new StringContent(JsonSerializer.Serialize(body), Encoding.UTF8, "application/json"));
                string text = await answer.Content.ReadAsStringAsync();
                // The failure message carries the operation, numeric status and response body, so
                // a server-side error text shows up in the test output.
                Assert.True(answer.IsSuccessStatusCode, op + ": " + (int)answer.StatusCode + " " + text);
                // An empty body yields default(JsonElement), whose ValueKind is Undefined. Clone
                // detaches the element from the parsed document so it stays readable after Call
                // returns.
                return text == "" ? default : JsonDocument.Parse(text).RootElement.Clone();
            }
            catch (HttpRequestException) when (i < 30) { await Task.Delay(1000); }
        }
    }

    // Logs the user in through the app's Login and returns the token.
    static async Task<string> Token(string email) => (await Call("Login", new { UserName = email, Password = "secret" }))[0].GetProperty("TOKEN").GetInt32().ToString();

    /// <summary>
    /// Turns a reply into text: a JSON string gives its unescaped value, and any other kind gives
    /// its raw JSON. Several services wrap their real JSON inside a string, and the tests parse
    /// that text again.
    /// </summary>
    static string S(JsonElement e) => e.ValueKind == JsonValueKind.String ? e.GetString() : e.ToString();

    /// <summary>
    /// Walks one app session from login to logout and checks that the token stops working
    /// afterwards.
    /// </summary>
    [Fact]
    public async Task AppLogsInChecksRightsAndLogsOut()
    {
        // The hold duration and Skype id are set before logging in, and the rights string checked
        // later starts with the user type followed by that hold duration.
        string email = Db.NewUser("SALESMAN");
        Db.Scalar("UPDATE USER_MAS SET HOLD_DURATION = '30', SKYPE_ID = 'sk.me' WHERE EMAIL_ID = @e", ("@e", email));
        string token = await Token(email);
        // The login must leave exactly one 'Login' row in USER_LOG_INFO under the returned token.
        Assert.Equal(1L, Convert.ToInt64(Db.Scalar("SELECT COUNT(*) FROM USER_LOG_INFO WHERE TOKEN_NO = @t AND ACTION_TYPE = 'Login'", ("@t", token))));
        // For "ALL", the reply is pipe-separated. With HOLD_DURATION set to '30' for a SALESMAN it
        // starts "SALESMAN|30|", and the rest is not checked.
        Assert.StartsWith("SALESMAN|30|", S(await Call("CheckRights", new { Token = token, Type = "ALL" })));
        Assert.Equal("1", S(await Call("CheckRights", new { Token = token, Type = "HOLD_ALLOW" })));
        // A wrong old password must give "FAIL" and leave the password as it was, so that the next
        // call can still change it with "secret".
        Assert.Equal("FAIL", S(await Call("ChangePassword", new { Token = token, OldPassword = "wrong", NewPassword = "new" })));
        Assert.Equal("SUCCESS", S(await Call("ChangePassword", new { Token = token, OldPassword = "secret", NewPassword = "new" })));
        // Logout takes the token as a number rather than a string, so it is parsed back to int
        // here.
        Assert.Equal("logout", S(await Call("Logout", new { Token = int.Parse(token) })));
        // Once logged out, the same token is refused with "Login Again".
        Assert.Equal("Login Again", S(await Call("CheckRights", new { Token = token, Type = "ALL" })));
    }

    /// <summary>
    /// Each refused web login must also be refused by the app's two login operations.
    /// </summary>
    [Fact]
    public async Task AppLoginRefusesWhatTheWebRefuses()
    {
        // Login answers a refused login with an empty array rather than an error status, so the
        // length is checked.
        Assert.Equal(0, (await Call("Login", new { UserName = Db.NewUser(), Password = "wrong" })).GetArrayLength());
        // A user whose expiry lies one day in the past is refused in the same way as a wrong
        // password.
        Assert.Equal(0, (await Call("Login", new { UserName = Db.NewUser(expiredDaysAgo: 1), Password = "secret" })).GetArrayLength());
        // Login1 replies differently: it returns a row with TOKEN 0 and a message, here for a user
        // created with status 0.
        var refused = await Call("Login1", new { UserName = Db.NewUser(status: 0), Password = "secret", UDID = "dev1", Source = "ANDROID" });
        Assert.Equal(0, refused[0].GetProperty("TOKEN").GetInt32());
        Assert.Equal("To Login, You Required Permission from Admin.", refused[0].GetProperty("MESSAGE").GetString());
        var ok = await Call("Login1", new { UserName = Db.NewUser(), Password = "secret", UDID = "dev1", Source = "ANDROID" });
        Assert.Equal("SUCCESS", ok[0].GetProperty("MESSAGE").GetString());
        // The Source sent with Login1 is stored as LOG_TYPE in the USER_LOG row whose SRNO is the
        // returned token.
        Assert.Equal("ANDROID", Db.Scalar("SELECT LOG_TYPE FROM USER_LOG WHERE SRNO = @t", ("@t", ok[0].GetProperty("TOKEN").GetInt32())));
        // Token "0" is refused even by a plain lookup such as GetSkypeId.
        Assert.Equal("Login Again", S(await Call("GetSkypeId", new { Token = "0" })));
    }

    /// <summary>
    /// Covers the public registration path: the country and state lists, then sign-up, the
    /// verification mail and the duplicate check.
    /// </summary>
    [Fact]
    public async Task AppRegistersACustomerAndMailsTheVerificationLink()
    {
        // The country is inserted and its new id read back in the same statement, so that the
        // state row can point at it.
        long country = Convert.ToInt64(Db.Scalar("INSERT INTO COUNTRY_MAS (COUNTRY_NAME) VALUES ('Testland'); SELECT LAST_INSERT_ID()"));
        Db.Scalar("INSERT INTO STATE_MAS (COUNTRY_ID, STATE_NAME) VALUES (@c, 'Test State')", ("@c", country));
        Assert.Contains("Testland", S(await Call("countryList", new { })));
        Assert.Contains("Test State", S(await Call("StateList", new { country })));

        // The customer names this salesperson's user id as SALESMAN_CODE.
        long salesman = Db.UserId(Db.NewUser("SALESMAN"));
        // A random 12-character prefix keeps the address unique across runs, which matters because
        // a second registration with it must answer "Exist".
        string email = Guid.NewGuid().ToString("N").Substring(0, 12) + "@test.example";
        var user = new { EMAIL_ID = email, PASSWORD = "secret", FIRST_NAME = "App", COMPANY_NAME = "App Co", SALESMAN_CODE = salesman };
        // Registration needs no session: Token is empty and insert is 0.
        Assert.Equal("success", S(await Call("UserRegistration", new { Token = "", insert = 0, UserData = user })));
        // A new registrant is stored with STATUS 2, under the salesperson named in the form.
        Assert.Equal(2, Convert.ToInt32(Db.Scalar("SELECT STATUS FROM USER_MAS WHERE EMAIL_ID = @e AND SALESMAN_CODE = @s", ("@e", email), ("@s", salesman))));
        // The mail must contain a verification link that carries the address as its ID parameter.
        Assert.True(await Trade.Mailed(email, "VerifiedEmailID.aspx?ID=" + email));
        // Sending the same user again is refused with "Exist", and CheckExistingEmail reports "1"
        // for that address.
        Assert.Equal("Exist", S(await Call("UserRegistration", new { Token = "", insert = 0, UserData = user })));
        Assert.Equal("1", S(await Call("CheckExistingEmail", new { EmailId = email })));

        // A customer who names no salesperson is registered too.
        var alone = new { EMAIL_ID = Guid.NewGuid().ToString("N").Substring(0, 12) + "@test.example", PASSWORD = "secret", FIRST_NAME = "Solo", COMPANY_NAME = "Solo Co", SALESMAN_CODE = 0 };
        // SALESMAN_CODE 0 must still register successfully.
        Assert.Equal("success", S(await Call("UserRegistration", new { Token = "", insert = 0, UserData = alone })));
    }

    /// <summary>
    /// The dashboard stock total must match a direct count of STATUS 1 stock, and notes and
    /// notifications must reach the app.
    /// </summary>
    [Fact]
    public async Task AppDashboardCountsTheStockAndShowsTheUsersNotes()
    {
        // A stone is added before the count is taken. The expected total comes from the same query
        // the test runs, so it does not depend on how many rows already exist.
        Trade.NewStone();
        string email = Db.NewUser(), token = await Token(email);
        long stock = Convert.ToInt64(Db.Scalar("SELECT COUNT(*) FROM STOCK WHERE STATUS = 1"));
        // DashBoradNew returns its JSON as a string, so the text is parsed again and its first row
        // is read.
        var counts = JsonDocument.Parse(S(await Call("DashBoradNew", new { Token = token }))).RootElement[0];
        // TOTAL_STOCK is compared through its text, so the check passes whether the service sends
        // it as a number or as a string.
        Assert.Equal(stock, long.Parse(counts.GetProperty("TOTAL_STOCK").ToString()));
        Assert.Equal(stock, (await Call("TotalOfAvailableStock", new { Token = "" })).GetInt64()); // open, as the code leaves it
        // DashboardMoreInfo must return exactly three entries.
        Assert.Equal(3, (await Call("DashboardMoreInfo", new { Token = token })).GetArrayLength());

        // The notification is stored under the logged-in user's id, and the call made with that
        // user's token must include it. SeqNo "0" is the starting point passed in.
        Db.Scalar("INSERT INTO NOTIFICATION_INFO (USER_ID, TITLE, MESSAGE) VALUES (@u, 'Price drop', 'Your stone is cheaper')", ("@u", Db.UserId(email)));
        Assert.Contains("Your stone is cheaper", S(await Call("GetNotificationData", new { SeqNo = "0", Token = token })));
        // Notes are keyed by FORM_NAME. GetNoteMarquise reads them by Type without any token.
        Db.Scalar("INSERT INTO TERMS_NOTES (FORM_NAME, NOTE, SORT_ORDER) VALUES ('APPHOME', 'Show in Hong Kong', 1)");
        Assert.Equal("Show in Hong Kong", (await Call("GetNoteMarquise", new { Type = "APPHOME" }))[0].GetProperty("NOTE").GetString());
        // An id that no login produced, "99999", is refused like token "0".
        Assert.Equal("Login Again", S(await Call("DashBoradNew", new { Token = "99999" })));
    }

    /// <summary>
    /// The stock search operations must find one given stone by a WHERE fragment that the caller
    /// supplies.
    /// </summary>
    [Fact]
    public async Task AppSearchListsTheStones()
    {
        // The condition names the stone by packet number, so each search should return just this
        // stone.
        string p = Trade.NewStone(), token = await Token(Db.NewUser());
        // GetFullStock quotes the condition itself; the others take it with its quotes doubled, as the web grid does.
        var sfp = new { Token = token, FormName = "", Currency = "", Type = "FULL", WhereCond = " AND S.PACKET_NO='" + p + "'", Start = "1", Stop = "10", SortBy = "", IsNew = "", ShowFinalCalc = "1" };
        // The body is wrapped: new { sfp } serializes as {"sfp": {...}}, which is the shape these
        // operations read.
        Assert.Contains(p, S(await Call("GetFullStock", new { sfp })));
        // The anonymous-type "with" copies every field and changes only WhereCond, doubling each
        // single quote. For example, 'P1' becomes ''P1''.
        sfp = sfp with { WhereCond = sfp.WhereCond.Replace("'", "''") };
        Assert.Contains(p, S(await Call("GetFullStockNew", new { sfp })));
        // GetFullStockList returns an object whose "data" array holds the rows, and its first row
        // must be this stone.
        Assert.Equal(p, (await Call("GetFullStockList", new { sfp })).GetProperty("data")[0].GetProperty("PACKET_NO").GetString());
        // CountStock takes the same doubled-quote condition under the key WhereCondi and no token,
        // and it must count exactly one stone.
        Assert.Equal("1", S(await Call("CountStock", new { WhereCondi = sfp.WhereCond })));
        // The shape row of type APPSHAPE gives DiamondPara a value to return. STD_VALUE is what
        // the app reads.
        Db.Scalar("INSERT INTO CATEGORY_MAS (TYPE, CATEGORY, STD_VALUE, ORDER_NO) VALUES ('APPSHAPE', 'ROUND', 'BR', 1)");
        Assert.Equal("BR", (await Call("DiamondPara", new { Type = "APPSHAPE", Token = token }))[0].GetProperty("STD_VALUE").GetString());
        // An sfp that holds only Token "0" is enough to be refused before any search runs.
        Assert.Equal("Login Again", S(await Call("GetFullStockNew", new { sfp = new { Token = "0" } })));
    }

    /// <summary>
    /// Follows a salesperson's hold and release, then a customer's buy, quote, cart, watch list,
    /// bank rate and bid, each checked against the stone's stage or its table rows.
    /// </summary>
    [Fact]
    public async Task AppHoldsBuysQuotesAndCartsStonesAsTheWebDoes()
    {
        Trade.Sender();
        string salesman = Db.NewUser("SALESMAN"), held = Trade.NewStone();
        // Hold rights come from the user row: HOLD_DURATION '60' with HOLD_TYPE 'H' lets this
        // salesperson hold a stone for 30 minutes.
        Db.Scalar("UPDATE USER_MAS SET HOLD_DURATION = '60', HOLD_TYPE = 'H' WHERE EMAIL_ID = @e", ("@e", salesman));
        string token = await Token(salesman);
        Assert.Contains(held, S(await Call("HoldStone", new { Token = token, Selection = held, Hold = "30", Narration = "app", HoldType = "H" })));
        // Holding moves the stone to stage H, and releasing it returns the stone to A.
        Assert.Equal("H", Trade.Stage(held));
        Assert.Equal("Success", S(await Call("UnHoldStone", new { Token = token, PacketNo = held })));
        Assert.Equal("A", Trade.Stage(held));

        string customer = Db.NewUser(), bought = Trade.NewStone(), quoted = Trade.NewStone();
        // The customer is tied to the salesperson but has no hold rights of their own, so the hold
        // attempt below is refused.
        Db.Scalar("UPDATE USER_MAS SET SALESMAN_CODE = @s WHERE EMAIL_ID = @e", ("@e", customer), ("@s", Db.UserId(salesman)));
        token = await Token(customer);
        // The refusal comes back as plain text, with the service's two trailing dots.
        Assert.Equal("Hold not allowed to you..", S(await Call("HoldStone", new { Token = token, Selection = held, Hold = "30", Narration = "", HoldType = "H" })));
        // ConfirmTrans buys the listed stone for the customer and moves it to stage S. SendMail
        // "true" triggers the mail checked next.
        Assert.Contains(bought, S(await Call("ConfirmTrans", new { Token = token, PacketNoList = bought, InstructionBy = "", Comments = "app", SendMail = "true" })));
        Assert.Equal("S", Trade.Stage(bought));
        Assert.True(await Trade.Mailed(customer, bought)); // one mail's Excel at a time: Mono's GDI+ is not thread-safe
        Assert.Contains(quoted, S(await Call("QuoteTrans", new { Token = token, PacketNoList = quoted, InstructionBy = "", Comments = "", SendMail = "true", Device = "ANDROID" })));
        // The quote's id is read from its PENDING 'Q' row in ORDER_STONE, because QuoteTrans does
        // not return it in a form the test uses.
        string qid = Convert.ToString(Db.Scalar("SELECT SRNO FROM ORDER_STONE WHERE PACKET_NO = @p AND ORDER_TYPE = 'Q' AND ORDER_STATUS = 'PENDING'", ("@p", quoted)));
        // The quote value goes in as text and is stored as a decimal, so "21.5" reads back as
        // 21.5m.
        Assert.Equal("Success", S(await Call("UpdateQuoteDiscount", new { Token = token, QuoteValue = "21.5", Qid = qid, PacketNo = quoted })));
        Assert.Equal(21.5m, Convert.ToDecimal(Db.Scalar("SELECT QUOTE FROM ORDER_STONE WHERE SRNO = @q", ("@q", qid))));
        // The key names Packetno and Opration are sent exactly as the operation reads them.
        Assert.Equal("Added", S(await Call("Addtocart", new { Packetno = quoted, Opration = "Add", Token = token })));
        // The cart is a CART_STONE row with TYPE 'CART' for the packet.
        Assert.Equal(1L, Convert.ToInt64(Db.Scalar("SELECT COUNT(*) FROM CART_STONE WHERE PACKET_NO = @p AND TYPE = 'CART'", ("@p", quoted))));
        // The watch list arrives as XML rows of ADD_TO_WATCH. The expected discount EXP_DISC -25
        // is what must appear in CART_STONE, in a row of TYPE 'WATCH'.
        string watch = "<DocumentElement><ADD_TO_WATCH><PACKET_NO>" + quoted + "</PACKET_NO><DISC_PER>-20</DISC_PER><EXP_DISC>-25</EXP_DISC></ADD_TO_WATCH></DocumentElement>";
        await Call("Add_Stones_Watch_List", new { XmlString = watch, Token = token, PacketNos = quoted });
        Assert.Equal(-25m, Convert.ToDecimal(Db.Scalar("SELECT EXP_DISC FROM CART_STONE WHERE PACKET_NO = @p AND TYPE = 'WATCH'", ("@p", quoted))));
        // RemoveQuote replies with nothing the test reads. The check is that the ORDER_STONE row
        // is deleted.
        await Call("RemoveQuote", new { Token = token, Qid = qid, PacketNo = quoted });
        Assert.Equal(0L, Convert.ToInt64(Db.Scalar("SELECT COUNT(*) FROM ORDER_STONE WHERE SRNO = @q", ("@q", qid))));
        // For terms "COD" the reply must carry a RATE of "1.00", written as a string.
        Assert.Contains("\"RATE\":\"1.00\"", S(await Call("BankRate_NEW_1", new { Terms = "COD", Token = token })));

        // The app's bids name stones by number (the code compares packet numbers as decimals).
        string bid = new Random().Next(100000000, 999999999).ToString();
        // The bid stone has STATUS 2, PRICE_STAGE 'NEW' and a bid window from an hour ago to an
        // hour ahead, so the bid is placed while the window is open.
        Db.Scalar("INSERT INTO STOCK (PACKET_NO, SHAPE, CTS, RATE, DISC_PER, NET_RATE, STAGE, STATUS, PRICE_STAGE, BID_START_TIME, BID_END_TIME) " +
                  "VALUES (@p, 'ROUND', 1.01, 10000, -20, 8000, 'A', 2, 'NEW', NOW() - INTERVAL 1 HOUR, NOW() + INTERVAL 1 HOUR)", ("@p", bid));
        // BIDMASTERS is itself a JSON array serialized into a string field, one element per stone.
        string offer = JsonSerializer.Serialize(new[] { new { PACKET_NO = bid, RAP = 10000, DISC = -20, PRICE_CTS = 8000, BID_PRICE_CTS = 8500, BID_VALUE = 8585 } });
        // A saved bid is echoed as the packet number followed by "||".
        Assert.Equal(bid + "||", S(await Call("SAVE_BID", new { BIDMASTERS = offer, Bidtype = "INSERT", Token = token, bidfrom = "ANDROID" })));
        // The stored bid discount is -15. That is the bid price of 8500 per carat set against the
        // rap of 10000: 8500 / 10000 − 1 = −0.15.
        Assert.Equal(-15m, Convert.ToDecimal(Db.Scalar("SELECT BID_DISC FROM BID_DETAIL WHERE PACKET_NO = @p AND STATUS = 'PENDING'", ("@p", bid))));
    }

    /// <summary>
    /// Covers the lookup lists a salesperson uses, then a customer booking an office viewing for a
    /// stone.
    /// </summary>
    [Fact]
    public async Task AppLooksUpPeopleAndBooksAnOfficeViewing()
    {
        Trade.Sender();
        string salesman = Db.NewUser("SALESMAN"), customer = Db.NewUser(), p = Trade.NewStone();
        // The company name "Lookup Gems" is what GetClientList must find when searching for
        // "Lookup".
        Db.Scalar("UPDATE USER_MAS SET SALESMAN_CODE = @s, COMPANY_NAME = 'Lookup Gems' WHERE EMAIL_ID = @e", ("@e", customer), ("@s", Db.UserId(salesman)));
        string token = await Token(salesman);
        Assert.Contains(salesman, S(await Call("GetSalesPersonNameList", new { })));
        Assert.Contains(salesman, S((await Call("GetSalesmanList", new { Token = token }))[0]));
        // The search sends the first six characters of the customer's address, and the first match
        // must be the full address.
        Assert.Equal(customer, (await Call("GetCustomerEmailId", new { Token = token, EmailLike = customer.Substring(0, 6) }))[0].GetProperty("EMAIL_ID").GetString());
        Assert.Contains("Lookup Gems", S(await Call("GetClientList", new { Parameter = "Lookup", Token = token })));
        Db.Scalar("INSERT INTO BROKER_MAS (BROKER_NAME) VALUES ('Lookup Broker')");
        Assert.Contains("Lookup Broker", S(await Call("GetBrokerList", new { Parameter = "Lookup" })));

        token = await Token(customer);
        // The packet is sent with an "R" prefix. The reply is ignored, and success is judged by
        // the ORDER_STONE row, which must have ORDER_TYPE 'W'.
        await Call("AddToOffice", new { Token = token, USER_ID = Db.UserId(customer).ToString(), SEL_PACKETS = "R" + p, APPOINT_DATE = "2030-12-24", APPOINT_TIME = "11:00", SALESMAN = "Sam,5", COMMENT = "app" });
        Assert.Equal("W", Db.Scalar("SELECT ORDER_TYPE FROM ORDER_STONE WHERE PACKET_NO = @p", ("@p", p)));
    }

    /// <summary>
    /// A show is registered, a stone is picked into it, the show lists are read and the
    /// salesperson's picks are mailed. A sold stone and an empty show are refused.
    /// </summary>
    [Fact]
    public async Task AppPicksStonesForAShow()
    {
        // A random suffix keeps the show name unique, so the list counts below see only this
        // test's stones.
        string show = "Show " + Guid.NewGuid().ToString("N").Substring(0, 6), p = Trade.NewStone(), token = await Token(Db.NewUser("SALESMAN"));
        // The show is stored with IS_ACTIVE 0 and PARA_TYPE_SEQ 1, and GetShowList must still
        // return it.
        Db.Scalar("INSERT INTO PARA_VALUE_MAS (PARA_TYPE_SEQ, PARA_VALUE, IS_ACTIVE) VALUES (1, @s, 0)", ("@s", show));
        Assert.Contains(show, S(await Call("GetShowList", new { }))); // no token asked, as in the code
        Assert.Equal("Success", S(await Call("SaveAddToShow", new { Token = token, PacketNo = p, ShowName = show, Comments = "front case", ShowAction = "Selection" })));
        // GetShowListData returns a JSON string. Its "Records" are arrays whose first column is
        // the packet number, and "TotalRecords" must be 1 after one pick.
        var list = JsonDocument.Parse(S(await Call("GetShowListData", new { Token = token, ShowName = show, Start = "1", Stop = "10" }))).RootElement;
        Assert.Equal(1, list.GetProperty("TotalRecords").GetInt32());
        Assert.Equal(p, list.GetProperty("Records")[0][0].GetString());
        Assert.Contains(p, S(await Call("GetMyShowListData", new { Token = token, ShowName = show })));
        Assert.Equal("Login Again", S(await Call("GetMyShowListData", new { Token = "0", ShowName = show })));

        // The salesperson's stones in the show go out as a sheet to the address given.
        string q = Trade.NewStone(), to = "show" + Guid.NewGuid().ToString("N").Substring(0, 6) + "@example.com";
        // A second stone is picked so that the mailed sheet covers the salesperson's stones in
        // this show.
        Assert.Equal("Success", S(await Call("SaveAddToShow", new { Token = token, PacketNo = q, ShowName = show, Comments = "", ShowAction = "Selection" })));
        // The export goes to the address given in EmailId, and the mail must carry an .xlsx
        // attachment name.
        Assert.Equal("SUCCESS", S(await Call("ExportMyStonesShowReportData", new { Token = token, EmailId = to, ShowTypes = show })));
        Assert.True(await Trade.Mailed(to, ".xlsx"));
        // A sold stone is not put on the list, and a show without the salesperson's stones mails nothing.
        string sold = Trade.NewStone();
        // Setting STATUS 0 makes the stone count as sold, and SaveAddToShow then answers "Error".
        Db.Scalar("UPDATE STOCK SET STATUS = 0 WHERE PACKET_NO = @p", ("@p", sold));
        Assert.Equal("Error", S(await Call("SaveAddToShow", new { Token = token, PacketNo = sold, ShowName = show, Comments = "", ShowAction = "Selection" })));
        // A show name that holds none of the salesperson's stones yields "No records found"
        // instead of a mail.
        Assert.Equal("No records found", S(await Call("SendMySelectedStonesInMail", new { EmailID = to, ShowName = "Other " + show, Token = token })));
    }

    /// <summary>
    /// The stock sheet must be exported and mailed, and a shipment must be tracked from a stored
    /// status file.
    /// </summary>
    [Fact]
    public async Task AppExportsMailsAndTracksStones()
    {
        // The condition's quotes are already doubled, in the form these export operations expect.
        string email = Db.NewUser(), p = Trade.NewStone(), token = await Token(email), where = " AND PACKET_NO IN (''" + p + "'')";
        // With IsMail false the reply is the name of the generated file.
        string file = S(await Call("ExcelExport", new { Token = token, WhereCondition = where, StockType = "FULL", IsMail = false, showFinalAmt = false }));
        Assert.EndsWith(".xlsx", file);
        // With IsMail true the sheet is mailed to the logged-in user. The reply text is compared
        // exactly as the service spells it.
        Assert.Equal("SUCESS", S(await Call("EmailStock", new { Token = token, WhereCondition = where, StockType = "FULL", IsMail = true, showFinalAmt = false })));
        Assert.True(await Trade.Mailed(email, ".xlsx"));

        long user = Db.UserId(email);
        string no = "AL" + p;
        // The tracking row ties the track number to this user and stone and names the website
        // whose status is looked up.
        Db.Scalar("INSERT INTO TRACK_DIAMOND (USER_ID, INVOICE_NO, PACKET_NO, TRACK_NO, WEBSITE_NAME) VALUES (@u, 'INV1', @p, @n, 'WWW.ALVELIA.COM')", ("@u", user), ("@p", p), ("@n", no));
        // A shipment status file named after the track number is placed in a folder under "run",
        // four levels above the test binaries. It holds major and minor statuses and an empty
        // event list.
        string dir = System.IO.Path.Combine(AppContext.BaseDirectory, "../../../../run/alvelia");
        System.IO.Directory.CreateDirectory(dir);
        System.IO.File.WriteAllText(System.IO.Path.Combine(dir, no + ".json"), "{\"shipment\":{\"MajorShipmentStatus\":\"In transit\",\"MinorShipmentStatus\":\"Customs\"},\"events\":[]}");
        // The reply joins the website name and the track number with "$", and the rest of the
        // reply follows them.
        Assert.StartsWith("WWW.ALVELIA.COM$" + no + "$", S(await Call("TrackDiamond", new { Token = token, TrackNo = no })));
        Assert.Equal("Login Again", S(await Call("TrackDiamond", new { Token = "0", TrackNo = no })));
    }

    /// <summary>
    /// A salesperson lists waiting customers, reads one, approves it and is then shown to answer
    /// and confirm that customer's quote. Other users are refused throughout.
    /// </summary>
    [Fact]
    public async Task SalespersonApprovesAWaitingCustomerFromTheApp()
    {
        // The waiting customer is created with status 0, which puts it on the approval list.
        string salesman = Db.NewUser("SALESMAN"), waiting = Db.NewUser(status: 0), token = await Token(salesman);
        long id = Db.UserId(waiting), sid = Db.UserId(salesman);
        // Stop "100000" makes the page wide enough that the newly created user appears whatever
        // else is waiting.
        string waitingList = S(await Call("GetCustomersTempApprove", new { Token = token, Start = "1", Stop = "100000" }));
        Assert.Contains(waiting, waitingList);
        // The list must not include the password "secret".
        Assert.DoesNotContain("secret", waitingList);
        Assert.Contains(waiting, S(await Call("getCustomerData", new { Token = token, UserId = id.ToString() })));
        // A fresh user who is not a salesperson gets "FAIL" for both reading and updating the
        // customer.
        Assert.Equal("FAIL", S(await Call("getCustomerData", new { Token = await Token(Db.NewUser()), UserId = id.ToString() })));
        Assert.Equal("FAIL", S(await Call("updateUserData", new { Token = await Token(Db.NewUser()), UserId = id.ToString(), Status = "1", UserType = "ADMIN", FMTerms = "", PermissionFmStock = "0",
            SalesMan = sid.ToString(), UserGroup = "0", Terms = "", BidAllowed = "1", BuyAllowed = "1", QuotAllowed = "1", Name = "Test User", CompanyName = "Test Co", EMAIL_ID = waiting })));
        Assert.Equal("SUCCESS", S(await Call("updateUserData", new { Token = token, UserId = id.ToString(), Status = "1", UserType = "CUSTOMER", FMTerms = "", PermissionFmStock = "0",
            SalesMan = sid.ToString(), UserGroup = "0", Terms = "", BidAllowed = "1", BuyAllowed = "1", QuotAllowed = "1", Name = "Test User", CompanyName = "Test Co", EMAIL_ID = waiting })));
        // After the update the customer has STATUS 1 and this salesperson as SALESMAN_CODE.
        Assert.Equal(1, Convert.ToInt32(Db.Scalar("SELECT STATUS FROM USER_MAS WHERE USER_ID = @u AND SALESMAN_CODE = @s", ("@u", id), ("@s", sid))));
        // The approval also writes a USER_APPROVED row that names the approving salesperson.
        Assert.Equal(sid, Convert.ToInt64(Db.Scalar("SELECT SALESMAN_ID FROM USER_APPROVED WHERE USER_ID = @u", ("@u", id))));
        // Approval sends the customer a welcome mail, and its subject text is checked.
        Assert.True(await Trade.Mailed(waiting, "Welcome to Rallerex Diamonds"));
        Assert.Equal("Login Again", S(await Call("GetCustomersTempApprove", new { Token = "0", Start = "1", Stop = "10" })));

        // The customer's quote: answered, then approved from the app, which buys the stone for the customer.
        string p = Trade.NewStone();
        // The quote is inserted directly as a PENDING 'Q' order with QUOTE 22, and LAST_INSERT_ID
        // gives back its SRNO.
        string qid = Convert.ToString(Db.Scalar("INSERT INTO ORDER_STONE (PACKET_NO, USER_ID, ORDER_TYPE, ORDER_STATUS, RATE, DISC_PER, QUOTE) " +
            "VALUES (@p, @u, 'Q', 'PENDING', 10000, -20, 22); SELECT LAST_INSERT_ID()", ("@p", p), ("@u", id)));
        Assert.Contains(p, S(await Call("GetQuoteList", new { Token = token })));
        // The answer is stored as a 'Response' row in QUOTE_APPROVE, and that row records the
        // device that was sent.
        Assert.Equal("SUCCESS", S(await Call("UpdateQuoteListNEW", new { Token = token, Qid = qid, QResponse = "21 ok", device = "ANDROID" })));
        Assert.Equal("ANDROID", Db.Scalar("SELECT DEVICE FROM QUOTE_APPROVE WHERE QUOTE_ID = @q AND APPROVE_STATUS = 'Response'", ("@q", qid)));
        // Confirming the quote sells the stone (stage S) and sets the order's status to 'Confirm'.
        Assert.Equal("SUCCESS", S(await Call("ConfirmQuote", new { Token = token, Qid = qid, Stone = p })));
        Assert.Equal("S", Trade.Stage(p));
        Assert.Equal("Confirm", Db.Scalar("SELECT ORDER_STATUS FROM ORDER_STONE WHERE SRNO = @q", ("@q", qid)));
    }

    /// <summary>
    /// WhatsApp operations identify the caller by mobile number instead of a token. They hold,
    /// release, reject and confirm stones for that number's user.
    /// </summary>
    [Fact]
    public async Task WhatsAppHoldsAndReleasesByMobileNumber()
    {
        // The mobile number is "+9" followed by nine random digits, which keeps the CONTACT_MAS
        // row unique to this run.
        string salesman = Db.NewUser("SALESMAN"), mob = "+9" + new Random().Next(100000000, 999999999), p = Trade.NewStone(), q = Trade.NewStone();
        Db.Scalar("UPDATE USER_MAS SET HOLD_DURATION = '60', HOLD_TYPE = 'H' WHERE EMAIL_ID = @e", ("@e", salesman));
        // CONTACT_MAS links the number to the salesperson, and that salesperson's hold rights (60
        // minutes, type H) then apply.
        Db.Scalar("INSERT INTO CONTACT_MAS (CONTACT_ID, CONTACT_NAME, USER_SEQ) VALUES (@m, 'Sam', @u)", ("@m", mob), ("@u", Db.UserId(salesman)));
        var held = await Call("WhHoldStone", new { MobNo = mob, PacketNo = p, HoldType = "H", HoldDuration = "30", Comments = "wa" }); // no token: the gateway names the sender
        Assert.StartsWith(p + " is hold for 30 min at ", held[0].GetProperty("HoldStoneMsg").GetString());
        Assert.Equal("H", Trade.Stage(p));
        // A 90-minute request exceeds the 60-minute HOLD_DURATION and is refused. The 60-minute
        // request that follows, which equals the limit, is accepted.
        Assert.Equal("Hold Duration is not valid.", (await Call("WhHoldStone", new { MobNo = mob, PacketNo = q, HoldType = "H", HoldDuration = "90", Comments = "" }))[0].GetProperty("HoldStoneMsg").GetString());
        string r = Trade.NewStone();
        Assert.StartsWith(r + " is hold for 60 min at ", (await Call("WhHoldStone", new { MobNo = mob, PacketNo = r, HoldType = "H", HoldDuration = "60", Comments = "" }))[0].GetProperty("HoldStoneMsg").GetString());
        // The release replies with a message that starts with the packet number, and the stone
        // returns to stage A.
        Assert.StartsWith(p + " stone is unhold at ", (await Call("WhUnHoldStone", new { MobNo = mob, PacketNo = p }))[0].GetProperty("HoldStoneMsg").GetString());
        Assert.Equal("A", Trade.Stage(p));
        // A number not found in CONTACT_MAS gets a refusal, and that message starts with a space.
        Assert.Equal(" You have no rights to hold.", (await Call("WhHoldStone", new { MobNo = "+0", PacketNo = p, HoldType = "H", HoldDuration = "30", Comments = "" }))[0].GetProperty("HoldStoneMsg").GetString());

        // Group holds need the number in WHATSAPP_CONTACTS as well. The packets go as one
        // comma-separated list, and p is free again after its release.
        Db.Scalar("INSERT INTO WHATSAPP_CONTACTS (CONTACT_NO, CONTACT_NAME) VALUES (@m, 'Group')", ("@m", mob));
        var group = await Call("WhatsAppHold", new { MobNo = mob, PacketNo = q + "," + p, HoldType = "H", HoldDuration = "30", Comments = "" });
        // WhatsAppHold returns an object with a boolean Hold_Status instead of a message array.
        Assert.True(group.GetProperty("Hold_Status").GetBoolean());
        Assert.Equal("H", Trade.Stage(q));
        // The BLOCK_STONE row with order 7 is what the rejection and the later confirmation use.
        // After the rejection, confirming sequence 7 gives " Order timeout."
        Db.Scalar("INSERT INTO BLOCK_STONE (PACKET_NO, ORDER_NO, USER_ID) VALUES (@p, 7, @u)", ("@p", p), ("@u", Db.UserId(salesman)));
        Assert.Equal("Rejected", S(await Call("WhRejectConfirmStone", new { MobNo = mob, PacketNo = p })));
        Assert.Equal(" Order timeout.", (await Call("WhConfirmStone", new { MobNo = mob, PacketNo = p, CompanyName = "", Comments = "", ConfirmSeqNo = "7" }))[0].GetProperty("ConfirmStoneMsg").GetString());
        // A fresh block row, order 8 on q, lets the confirmation succeed and moves q to stage S.
        Db.Scalar("INSERT INTO BLOCK_STONE (PACKET_NO, ORDER_NO, USER_ID) VALUES (@p, 8, @u)", ("@p", q), ("@u", Db.UserId(salesman)));
        Assert.Equal(q + " is confirmed.", (await Call("WhConfirmStone", new { MobNo = mob, PacketNo = q, CompanyName = "Gems", Comments = "wa", ConfirmSeqNo = "8" }))[0].GetProperty("ConfirmStoneMsg").GetString());
        Assert.Equal("S", Trade.Stage(q));
    }
    /// <summary>
    /// The CRM service logs in with its own Login, lists the user's saved demands, finds a
    /// back-office client by a search tag, updates the primary salesperson and sums sales.
    /// </summary>
    [Fact]
    public async Task CrmFeedAnswersFromTheBackOfficeAndTheWebsite()
    {
        string email = Db.NewUser("SALESMAN"), tag = Guid.NewGuid().ToString("N").Substring(0, 8);
        // This Login returns an object with TOKEN at its root, not an array as the app's Login
        // does.
        var login = await Call("Login", new { UserName = email, Password = "secret" }, "CRMService");
        string token = login.GetProperty("TOKEN").GetInt32().ToString();
        Db.Scalar("INSERT INTO DEMANDMST (USER_SEQ, DEMAND_NAME, FILTER_CRITERIA, DISPLAY_CRITERIA) VALUES (@u, 'Rounds', ' AND SHAPE=1', 'Round')", ("@u", Db.UserId(email)));
        Assert.Equal("Round", (await Call("GetDemand", new { Token = token }, "CRMService"))[0].GetProperty("DISPLAY_CRITERIA").GetString());

        // Salesperson, party, contact and sale rows are created in the back-office schema. The
        // random tag in the names is what GetIsExistingClient searches for.
        long salesman = Convert.ToInt64(Db.Scalar("INSERT INTO RALLEREXSOFT.SALESMAN_MAS (SALESMAN_NAME) VALUES ('Sam " + tag + "'); SELECT LAST_INSERT_ID()"));
        long party = Convert.ToInt64(Db.Scalar("INSERT INTO RALLEREXSOFT.PARTY_MAS (PARTY_NAME, EMAIL_ID, SALESMAN_SEQ) VALUES ('Gems " + tag + "', 'gems@test.example', @s); SELECT LAST_INSERT_ID()", ("@s", salesman)));
        long contact = Convert.ToInt64(Db.Scalar("INSERT INTO RALLEREXSOFT.PARTY_CONTACT (PARTY_SEQ, CONTACT_NAME) VALUES (@p, 'Ann'); SELECT LAST_INSERT_ID()", ("@p", party)));
        // The sale's NET_VALUE is 8080, and its date falls inside the day-month-year range sent to
        // GetSaleForCrm later.
        Db.Scalar("INSERT INTO RALLEREXSOFT.SALE_MAS (TRANS_DATE, PARTY_SEQ, SALESMAN_SEQ, PACKET_NO, NET_VALUE) VALUES ('2030-01-02', @p, @s, 'P1', 8080)", ("@p", party), ("@s", salesman));
        var found = await Call("GetIsExistingClient", new { CURR_DATE = "", SearchText = tag, Token = token }, "CRMService");
        Assert.Equal("Success", found.GetProperty("Msg").GetString());
        Assert.Equal("Sam " + tag, found.GetProperty("Data")[0].GetProperty("SALESMAN").GetString());
        // A bad token is reported inside the reply's Msg field as "Invalid Token", with a success
        // status code.
        Assert.Equal("Invalid Token", (await Call("GetIsExistingClient", new { CURR_DATE = "", SearchText = tag, Token = "0" }, "CRMService")).GetProperty("Msg").GetString());
        // UpdPrimarySalesman and GetSaleForCrm are called without any token.
        Assert.Equal("SUCCESS", S(await Call("UpdPrimarySalesman", new { PartySeq = party.ToString(), ContactSeq = contact.ToString(), SalesmanSeq = salesman.ToString() }, "CRMService")));
        var sales = await Call("GetSaleForCrm", new { SALESMAN_DXL_SEQ = salesman.ToString(), FromDate = "01-01-2030", ToDate = "31-01-2030" }, "CRMService");
        // The sale value comes back as text with two decimals: 8080 becomes "8080.00".
        Assert.Equal("8080.00", sales.GetProperty("Data")[0].GetProperty("VALUE").GetString());
    }

    /// <summary>
    /// A party's info, address, bank and contacts are read after a contact update that merges by
    /// CRM contact id.
    /// </summary>
    [Fact]
    public async Task CrmGivesAPartysDetailsAndTakesItsContacts()
    {
        string tag = Guid.NewGuid().ToString("N").Substring(0, 8);
        long party = Convert.ToInt64(Db.Scalar("INSERT INTO RALLEREXSOFT.PARTY_MAS (PARTY_NAME, TERMS) VALUES ('Gems " + tag + "', '30 DAYS'); SELECT LAST_INSERT_ID()"));
        // The party starts with two contacts, Ann (C1) and Bob (C2).
        Db.Scalar("INSERT INTO RALLEREXSOFT.PARTY_ADDRESS (PARTY_SEQ, CITY) VALUES (@p, 'MUMBAI'); INSERT INTO RALLEREXSOFT.PARTY_BANK (PARTY_SEQ, BANK_NAME) VALUES (@p, 'Bank One');" +
                  "INSERT INTO RALLEREXSOFT.PARTY_CONTACT (PARTY_SEQ, CONTACT_NAME, CRM_CONTACT_ID) VALUES (@p, 'Ann', 'C1'), (@p, 'Bob', 'C2')", ("@p", party));
        // C2 renames Bob and gives him a designation, C3 is a new contact, and C1 is not
        // mentioned.
        string contacts = "[{\"CRM_CONTACT_ID\":\"C2\",\"CONTACT_NAME\":\"Bob Buyer\",\"DESIGNATION\":\"MANAGER\"},{\"CRM_CONTACT_ID\":\"C3\",\"CONTACT_NAME\":\"Cy\"}]";
        Assert.Equal("SUCCESS", S(await Call("UpdContact", new { PartySeq = party.ToString(), Contactjson = contacts }, "CRMService")));
        var det = await Call("GetPartyDetails", new { PartySeq = party.ToString() }, "CRMService");
        Assert.Equal("30 DAYS", det.GetProperty("PartyInfo").GetProperty("TERMS").GetString());
        Assert.Equal("MUMBAI", det.GetProperty("PartyAddress").GetProperty("CITY").GetString());
        Assert.Equal("Bank One", det.GetProperty("PartyBankInfo").GetProperty("BANK_NAME").GetString());
        // Each contact becomes "name/designation". A missing designation adds nothing after the
        // slash, because GetString yields null and string concatenation treats null as empty.
        var names = det.GetProperty("PartyDesignationInfo").EnumerateArray().Select(c => c.GetProperty("CONTACT_NAME").GetString() + "/" + c.GetProperty("DESIGNATION").GetString());
        // Ann is kept unchanged, Bob is updated in place and Cy is added, in that order.
        Assert.Equal(new[] { "Ann/", "Bob Buyer/MANAGER", "Cy/" }, names);
        // PartySeq "0" names no party, and the update answers "FAIL".
        Assert.Equal("FAIL", S(await Call("UpdContact", new { PartySeq = "0", Contactjson = contacts }, "CRMService")));
    }

    /// <summary>
    /// Two stones go into a show basket as XML rows, and the basket report and the show stone
    /// report are read back.
    /// </summary>
    [Fact]
    public async Task AppFillsAShowBasketAndListsIt()
    {
        string show = "Show " + Guid.NewGuid().ToString("N").Substring(0, 6), p = Trade.NewStone(), q = Trade.NewStone();
        // Each XML row carries the packet, the show name and SALESMAN_IDS 5, and both rows go in
        // one ADD request.
        string Row(string packet) => "<BasketMaster><PACKET_NO>" + packet + "</PACKET_NO><SHOW_NAME>" + show + "</SHOW_NAME><SALESMAN_IDS>5</SALESMAN_IDS></BasketMaster>";
        Assert.Equal("Success", S(await Call("SaveIntoBasket", new { MasterXML = "<DocumentElement>" + Row(p) + Row(q) + "</DocumentElement>", Action = "ADD" })));
        // The basket report returns a JSON string with lowercase keys. The request asks for rows 1
        // to 10.
        var basket = JsonDocument.Parse(S(await Call("Get_Show_Basket_Report", new { ShowName = show, StartIndex = "1", EndIndex = "10" }))).RootElement;
        Assert.Equal(2, basket.GetProperty("totalrecords").GetInt32());
        // Column 1 of each data row is the packet number, and the rows come back in the order
        // added.
        Assert.Equal(new[] { p, q }, basket.GetProperty("data").EnumerateArray().Select(r => r[1].GetString()));
        // The total is a string parsed with the invariant culture, so a "." decimal point reads
        // the same under any machine culture.
        Assert.Equal(16160m, decimal.Parse(basket.GetProperty("totalnetvalue_cts").GetString(), System.Globalization.CultureInfo.InvariantCulture));
        // This report takes Start and End as numbers, and Selection "BASKET" limits it to basket
        // stones.
        Assert.Contains(q, S(await Call("ShowStoneReport", new { Start = 0, End = 10, ShowType = show, Criteria = "", Selection = "BASKET", Where = "" })));
    }

    /// <summary>
    /// The stage and purchase feeds each issue their own token. Each returns data for a valid token
    /// and its own refusal text for "0".
    /// </summary>
    [Fact]
    public async Task PurchaseAndStageFeedsAnswerTheirPartners()
    {
        string email = Db.NewUser(), p = Trade.NewStone();
        // The StageList service gets its token from an operation named Token, which returns an
        // object with TOKEN.
        string token = (await Call("Token", new { UserName = email, Password = "secret" }, "StageList")).GetProperty("TOKEN").GetInt32().ToString();
        var stages = await Call("StockList", new { PacketNo = p, Token = token }, "StageList");
        // The packet's current stage appears under PKT, and here it is "A".
        Assert.Equal("A", stages.GetProperty("PKT")[0].GetProperty("Stage").GetString());
        Assert.Equal("Please regenerate Token", (await Call("StockList", new { PacketNo = p, Token = "0" }, "StageList")).GetProperty("MSG").GetString());

        // The purchase row's date lies inside the day-month-year range sent with GetPurchaseData
        // below.
        Db.Scalar("INSERT INTO RALLEREXSOFT.PURCHASE_MAS (PURCHASE_DATE, SUPPLIER, PACKET_NO, CTS) VALUES ('2031-03-04', 'Rough Co', @p, 1.5)", ("@p", p));
        token = (await Call("Login", new { UserName = email, Password = "secret" }, "PurchaseData")).GetProperty("TOKEN").GetInt32().ToString();
        // The purchase data comes back as text, which must include both the packet and the
        // supplier.
        string data = S(await Call("GetPurchaseData", new { Token = token, FromDate = "01-03-2031", ToDate = "31-03-2031" }, "PurchaseData"));
        Assert.Contains(p, data);
        Assert.Contains("Rough Co", data);
        // A bad token gets "Login Again", even though the dates are empty.
        Assert.Equal("Login Again", S(await Call("GetPurchaseData", new { Token = "0", FromDate = "", ToDate = "" }, "PurchaseData")));
    }
}
