using System;
using System.Text.Json;
using System.Threading.Tasks;
using Xunit;

/// <summary>A customer's session and the stones a test trades in (issue 7).</summary>
public static class Trade
{
    /// <summary>Logs in a new customer who may hold up to 60 minutes (type H); returns the session and its USER_ID.</summary>
    public static async Task<(Site Site, long User)> Customer(string userType = "CUSTOMER")
    {
        var site = new Site();
        string email = Db.NewUser(userType);
        long user = Db.UserId(email);
        Db.Scalar("UPDATE USER_MAS SET HOLD_DURATION = '60', HOLD_TYPE = 'H,SH' WHERE USER_ID = @u", ("@u", user));
        Assert.Equal("USER", await site.LogIn(email));
        return (site, user);
    }

    /// <summary>A stone on offer (STAGE 'A'); returns its packet number.</summary>
    public static string NewStone(string location = "MUMBAI")
    {
        string p = "T" + Guid.NewGuid().ToString("N").Substring(0, 9).ToUpper();
        Db.Scalar("INSERT INTO STOCK (PACKET_NO, REPORT_NO, LAB, SHAPE, CTS, COLOR, PURITY, CUT, POLISH, SYMM, FLS, RATE, DISC_PER, " +
                  "NET_RATE, NET_VALUE, STAGE, INT_STAGE, STATUS, LOCATION) VALUES (@p, CONCAT('R', @p), 'GIA', 'ROUND', 1.01, 'E', 'VS1', " +
                  "'EX', 'EX', 'EX', 'NONE', 10000, -20, 8000, 8080, 'A', 'S', 1, @l)", ("@p", p), ("@l", location));
        return p;
    }

    public static string Stage(string packet) => Convert.ToString(Db.Scalar("SELECT STAGE FROM STOCK WHERE PACKET_NO = @p", ("@p", packet)));

    /// <summary>Calls a page method with the object's properties as JSON and returns "d" (as text).</summary>
    public static async Task<string> Call(this Site site, string pageMethod, object args)
    {
        var d = JsonDocument.Parse(await site.PageMethod(pageMethod, JsonSerializer.Serialize(args))).RootElement.GetProperty("d");
        return d.ValueKind == JsonValueKind.String ? d.GetString() : d.GetRawText();
    }
}

public class HoldTests
{
    const string Page = "User/searchresult.aspx/";

    static object Hold(string packets, string minutes = "30") =>
        new { SelectType = "H", Selection = packets, Hold = minutes, Narration = "for a client", HoldType = "H", PartyName = "", PartySeq = "0" };

    [Fact]
    public async Task CustomerHoldsAStoneAndReleasesIt()
    {
        var (site, user) = await Trade.Customer();
        string p = Trade.NewStone();
        string answer = await site.Call(Page + "SaveHoldStone", Hold(p));
        Assert.Contains("Hold Stone", answer);
        Assert.Contains(p, answer);
        Assert.Equal("H", Trade.Stage(p));
        Assert.Equal(1L, Convert.ToInt64(Db.Scalar("SELECT COUNT(*) FROM ORDER_STONE WHERE PACKET_NO = @p AND USER_ID = @u AND ORDER_TYPE = 'H' AND HOLD_DURATION = '30'", ("@p", p), ("@u", user))));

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

        string answer = await second.Call(Page + "SaveHoldStone", Hold(held + ",NOSUCHPACKET"));
        Assert.Contains("The stone is already on hold or not available.", answer);
        Assert.Contains(held + ",NOSUCHPACKET", answer);
        Assert.Contains("Hold Limit Over", await second.Call(Page + "SaveHoldStone", Hold(free, "120")));
        Assert.Equal("A", Trade.Stage(free));
        // The other user's hold is not the second user's to release.
        Assert.Equal("NOTHOLD", await second.Call(Page + "DeleteSelected", new { SelectionType = "H", Selection = held }));
        Assert.Equal("H", Trade.Stage(held));
    }
}

public class BuyTests
{
    const string Page = "User/searchresult.aspx/";

    static object Buy(string packets) => new
    {
        PacketNoList = packets, CourierName = "FEDEX", Broker_Seq = "0", SourceOfSale = "WEBSITE", ShipDate = "", Country = "BELGIUM",
        City = "ANTWERP", Comments = "urgent", ShipToDirect = false, Less = false, Less_Per1 = "0", Less_Per2 = "0", BankRate = "1",
        Terms = "COD", CompanyName = "Buyer Co", Company_Id = "0", Booked_From = "WEBSITE", Broker_name = "", BillType = "", CMNumber = "",
        AssistedSalesman = "", CustomerName = "", CustomerId = "0", Salesman_name = "", Salesman_id = "0"
    };

    [Fact]
    public async Task CustomerBuysAStoneThatIsThenSoldToOthers()
    {
        var (site, user) = await Trade.Customer();
        var (other, _) = await Trade.Customer();
        string p = Trade.NewStone();
        Assert.Equal(p + "||Your order has been confirmed.|", await site.Call(Page + "saveBuy_New", Buy(p)));
        Assert.Equal("S", Trade.Stage(p));
        Assert.Equal("Confirm", Db.Scalar("SELECT ORDER_STATUS FROM ORDER_STONE WHERE PACKET_NO = @p AND USER_ID = @u AND ORDER_TYPE = 'C'", ("@p", p), ("@u", user)));
        Assert.Equal("Buyer Co", Db.Scalar("SELECT PARTY_COMPANY FROM INVOICE_COUNTRY_DETAIL WHERE PACKET_NO = @p", ("@p", p)));

        Assert.Equal("|" + p + "|Stones are not available.|", await other.Call(Page + "saveBuy_New", Buy(p)));
    }

    [Fact]
    public async Task AStoneHeldByTheBuyerCanBeBoughtButNotOneHeldByAnother()
    {
        var (site, _) = await Trade.Customer();
        var (other, _) = await Trade.Customer();
        string mine = Trade.NewStone(), theirs = Trade.NewStone();
        await site.Call(Page + "SaveHoldStone", new { SelectType = "H", Selection = mine, Hold = "30", Narration = "", HoldType = "H", PartyName = "", PartySeq = "0" });
        await other.Call(Page + "SaveHoldStone", new { SelectType = "H", Selection = theirs, Hold = "30", Narration = "", HoldType = "H", PartyName = "", PartySeq = "0" });
        Assert.Equal(mine + "|" + theirs + "|Your order has been confirmed.|", await site.Call(Page + "saveBuy_New", Buy(mine + "," + theirs)));
        Assert.Equal(0L, Convert.ToInt64(Db.Scalar("SELECT COUNT(*) FROM ORDER_STONE WHERE PACKET_NO = @p AND ORDER_STATUS = 'PENDING'", ("@p", mine))));
        Assert.Equal("H", Trade.Stage(theirs));
    }
}
