/*
 * Runs the site's background timer jobs and checks what they leave in the database and in the mail
 * files under run/mail. For the daily and five-minute jobs, Exe compiles a small console program
 * once against site/bin/MainWebsite.dll and gives it the site's appSettings and connection
 * strings. RunTimer then starts that program under mono, naming the class and static method to
 * invoke. The minute and two-minute jobs run inside the site, so those tests prepare rows, act
 * through page methods and poll with Until. Every test makes its own users and packets, so its
 * rows and mails do not mix with another test's.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text.RegularExpressions;
using System.Text.Json;
using System.Threading.Tasks;
using System.Xml.Linq;
using Xunit;

/// <summary>The background jobs that Application_Start's timers run. The daily and 5-minute ones are run
/// through their static method by a small program under Mono with the site's settings; the others are waited for.</summary>
public class TimerTests
{
    /// <summary>
    /// Four directories above the test output folder; it keeps a trailing separator, which every
    /// Root + "site/..." concatenation below relies on.
    /// </summary>
    static readonly string Root = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../"));

    // The program: what Application_Start sets before its timers start, then the timer's method.
    const string Program = @"class Timer { static void Main(string[] a) {
        System.AppDomain.CurrentDomain.SetData("".appPath"", a[2]);
        MainWebsite.DataClass.DataContent.WebConnString = System.Configuration.ConfigurationManager.ConnectionStrings[""WebConnectionString""].ConnectionString;
        System.Type.GetType(a[0] + "", MainWebsite"").GetMethod(a[1]).Invoke(null, null); } }";

    /// <summary>
    /// Built on first use and shared by all timer tests; Lazy's default thread-safe mode makes
    /// parallel tests wait for one build instead of compiling twice.
    /// </summary>
    static readonly Lazy<string> Exe = new Lazy<string>(() =>
    {
        string dir = Directory.CreateTempSubdirectory("timers").FullName, exe = Path.Combine(dir, "Timer.exe");
        File.WriteAllText(Path.Combine(dir, "Timer.cs"), Program);
        // System.Configuration is referenced because the program reads ConfigurationManager; the
        // site assembly is only referenced here and is found at run time through MONO_PATH.
        Exec("mcs", $"-out:{exe} -r:{Root}site/bin/MainWebsite.dll -r:System.Configuration {dir}/Timer.cs");
        var web = XDocument.Load(Root + "site/Web.config").Root;
        // Only appSettings and connectionStrings are carried into Timer.exe.config, which mono
        // reads as the program's own config, so the jobs see the site's settings and
        // WebConnectionString.
        new XDocument(new XElement("configuration", web.Element("appSettings"), web.Element("connectionStrings"))).Save(exe + ".config");
        // The same program with the exclusive-stones mail switched off.
        File.Copy(exe, Path.Combine(dir, "Off.exe"));
        // Off.exe gets a copy of that config with IsMailSendExclusive turned from Y to N by plain
        // text replacement, which changes anything only when the saved config writes that key and
        // value in exactly this form.
        File.WriteAllText(Path.Combine(dir, "Off.exe.config"), File.ReadAllText(exe + ".config").Replace("\"IsMailSendExclusive\" value=\"Y\"", "\"IsMailSendExclusive\" value=\"N\""));
        return exe;
    });

    static void Exec(string file, string args)
    {
        var psi = new ProcessStartInfo(file, args) { RedirectStandardOutput = true, RedirectStandardError = true };
        // The value all makes mono match file paths case-insensitively and accept backslashes.
        psi.Environment["MONO_IOMAP"] = "all";
        // Lets the compiled program load MainWebsite.dll and the site's other assemblies from
        // site/bin.
        psi.Environment["MONO_PATH"] = Root + "site/bin";
        psi.Environment["XDG_CONFIG_HOME"] = Root + "run/config"; // the trust store the start fills (SMTP stand-in)
        using var p = Process.Start(psi);
        string output = p.StandardOutput.ReadToEnd() + p.StandardError.ReadToEnd();
        // Two minutes at most; && keeps ExitCode from being read while the process is still
        // running, and the captured output becomes the failure message.
        Assert.True(p.WaitForExit(120000) && p.ExitCode == 0, output);
    }

    /// <summary>
    /// The arguments become a[0], a[1] and a[2] in the program, e.g.
    /// RunTimer("ExclusiveStonesNotification", "SendExclusiveStonesList", "Off") runs Off.exe with
    /// MainWebsite.ExclusiveStonesNotification, SendExclusiveStonesList and the site folder, which
    /// the program sets as .appPath before invoking.
    /// </summary>
    static void RunTimer(string cls, string method, string exe = "Timer") =>
        Exec("mono", $"{Path.GetDirectoryName(Exe.Value)}/{exe}.exe MainWebsite.{cls} {method} {Root}site/");

    /// <summary>The mails to <paramref name="to"/> that the SMTP stand-in kept.</summary>
    static string[] Mails(string to) => Directory.GetFiles(Root + "run/mail", "*.json")
        .Where(j => JsonDocument.Parse(File.ReadAllText(j)).RootElement.GetProperty("to").EnumerateArray().Any(t => t.GetString() == to))
        .Select(j => File.ReadAllText(Path.ChangeExtension(j, ".eml"))).ToArray();

    static string Id() => Guid.NewGuid().ToString("N").Substring(0, 10);

    /// <summary>
    /// Inserts a stone under the given salesman code; columns and values are appended raw to the
    /// column and VALUES lists, so each starts with a comma and both list the same number of items,
    /// e.g. ", STAGE" with ", 'H'".
    /// </summary>
    static string Stone(long salesman, string columns = "", string values = "")
    {
        string packet = Id();
        Db.Scalar($"INSERT INTO STOCK (PACKET_NO, SHAPE, CTS, COLOR, PURITY, CUT, POLISH, SYMM, STATUS, SALESMAN_CODE{columns}) " +
                  $"VALUES (@p, 'ROUND', 1.01, 'D', 'VS1', 'EX', 'EX', 'EX', 1, @s{values})", ("@p", packet), ("@s", salesman));
        return packet;
    }

    /// <summary>A stone held by <paramref name="user"/> with this hold type.</summary>
    static string Held(long user, string holdType)
    {
        // STAGE H marks the stone held in STOCK, and the ORDER_STONE row says by whom and with
        // which hold type; the test below uses types B, J and H.
        string packet = Stone(user, ", STAGE", ", 'H'");
        Db.Scalar("INSERT INTO ORDER_STONE (PACKET_NO, USER_ID, ORDER_TYPE) VALUES (@p, @u, @t)", ("@p", packet), ("@u", user), ("@t", holdType));
        return packet;
    }

    /// <summary>
    /// Held types B and J each get one mail with their own subject, and type H gets none. Each
    /// mailed packet is logged in QUAMEVIK_EVVEMEX_NOTIFICATION, so a second run sends nothing
    /// more.
    /// </summary>
    [Fact]
    public void StonesHeldForQuameVikOrEvveMexAreMailedToTheSalespersonOnce()
    {
        string salesman = Db.NewUser("SALESMAN");
        long id = Db.UserId(salesman);
        string onB = Held(id, "B"), onJ = Held(id, "J"), held = Held(id, "H");
        RunTimer("QuameVikEvveMexStoneNotification", "SendNotification_For_Pending_Stones_ToSalesPerson");
        var mails = Mails(salesman);
        Assert.Equal(2, mails.Length);
        // Single also proves that each subject came exactly once.
        string b = mails.Single(m => m.Contains("Subject: QuameVik hold stone(s) details")), j = mails.Single(m => m.Contains("Subject: EvveMex"));
        Assert.Contains("Dear Test User", b);
        Assert.Contains(onB, b);
        Assert.Contains(onJ, j);
        Assert.DoesNotContain(held, b + j);
        // Two rows, one per mailed packet, each with its hold type as INT_STAGE and MAIL_SENT = 1.
        Assert.Equal(2L, Convert.ToInt64(Db.Scalar("SELECT COUNT(*) FROM QUAMEVIK_EVVEMEX_NOTIFICATION WHERE USER_ID = @u AND MAIL_SENT = 1 AND " +
            "(PACKET_NO = @b AND INT_STAGE = 'B' OR PACKET_NO = @j AND INT_STAGE = 'J')", ("@u", id), ("@b", onB), ("@j", onJ))));

        // Second run of the same job: the salesman's mail count must stay at 2.
        RunTimer("QuameVikEvveMexStoneNotification", "SendNotification_For_Pending_Stones_ToSalesPerson");
        Assert.Equal(2, Mails(salesman).Length);
    }

    /// <summary>
    /// Both stones are on memo to the same party; only the one whose estimated return date is a day
    /// behind NOW() is mailed.
    /// </summary>
    [Fact]
    public void ConsignmentStonesPastTheirEstimatedReturnAreMailedToTheirSalesperson()
    {
        string salesman = Db.NewUser("SALESMAN");
        long id = Db.UserId(salesman);
        const string memo = ", MEMO_PARTY, MEMO_ISSUE_DATE, MEMO_EST_RETURN_DATE";
        string overdue = Stone(id, memo, ", 'Acme', NOW() - INTERVAL 10 DAY, NOW() - INTERVAL 1 DAY");
        string due = Stone(id, memo, ", 'Acme', NOW() - INTERVAL 10 DAY, NOW() + INTERVAL 1 DAY");
        RunTimer("Consignment_List_Notification", "Consignment_Stones_Cross_Estimate_Time_ToSalesPerson");
        // Exactly one mail reaches the salesman, listing the overdue stone and its memo party.
        string mail = Mails(salesman).Single();
        Assert.Contains("Subject: Estimate Reply Date Overdue Consignment Stone(s) List", mail);
        Assert.Contains(overdue, mail);
        Assert.Contains("Acme", mail);
        Assert.DoesNotContain(due, mail);
    }

    /// <summary>
    /// A salesman with SHOW_TO_USER '1' and a mail password sends the exclusive-stones sheet to
    /// those of his customers who have a LOGIN row in USER_LOG_INFO; the customer named never has
    /// no such row and gets nothing.
    /// </summary>
    [Fact]
    public void ExclusiveStonesAreMailedAsASheetFromEachSalespersonToTheirCustomersWhenSwitchedOn()
    {
        string salesman = Db.NewUser("SALESMAN"), customer = Db.NewUser(), second = Db.NewUser(), never = Db.NewUser();
        long id = Db.UserId(salesman);
        Db.Scalar("UPDATE USER_MAS SET SHOW_TO_USER = '1', EMAIL_PWD = 'mailpw' WHERE USER_ID = @s", ("@s", id));
        Db.Scalar("UPDATE USER_MAS SET SALESMAN_CODE = @s WHERE EMAIL_ID IN (@c, @d, @n)", ("@s", id), ("@c", customer), ("@d", second), ("@n", never));
        Db.Scalar("INSERT INTO USER_LOG_INFO (USER_ID, ACTION_TYPE) SELECT USER_ID, 'LOGIN' FROM USER_MAS WHERE EMAIL_ID IN (@c, @d)", ("@c", customer), ("@d", second));
        // Both stones are at stage A with salesman code 0; only exclusive is put in
        // EXCLUSIVE_STONES, so other must be missing from the sheet.
        string exclusive = Stone(0, ", STAGE, INT_STAGE", ", 'A', 'A'"), other = Stone(0, ", STAGE, INT_STAGE", ", 'A', 'A'");
        Db.Scalar("INSERT INTO EXCLUSIVE_STONES (PACKET_NO) VALUES (@p)", ("@p", exclusive));
        // Off runs first: with the switch off no mail may go out, and only then does the normal
        // run send.
        RunTimer("ExclusiveStonesNotification", "SendExclusiveStonesList", "Off");
        Assert.Empty(Mails(customer));

        RunTimer("ExclusiveStonesNotification", "SendExclusiveStonesList");
        string mail = Mails(customer).Single();
        Assert.Contains("From: " + salesman, mail);
        Assert.Contains("Subject: Rallerex Exclusive Stone(s) List", mail);
        // Group 1 is the attachment's .xlsx file name; group 2 is its base64 body after the blank
        // line that ends the part headers.
        var attached = Regex.Match(mail, @"filename=(\S+\.xlsx)\r?\n\r?\n([A-Za-z0-9+/=\r\n]+)");
        using var sheet = new ZipArchive(new MemoryStream(Convert.FromBase64String(Regex.Replace(attached.Groups[2].Value, @"\s", ""))));
        string cells = new StreamReader(sheet.GetEntry("xl/sharedStrings.xml").Open()).ReadToEnd();
        Assert.Contains(exclusive, cells);
        Assert.DoesNotContain(other, cells);
        Assert.Single(Mails(second));
        Assert.Empty(Mails(never));
        // The sheet written under site/Files/Stock for the mail is gone once it has been sent.
        Assert.False(File.Exists(Root + "site/Files/Stock/" + attached.Groups[1].Value));
    }

    // The site's own timers (the quote answers and the holds), waited for (at most 3 minutes) on rows the test prepares.

    /// <summary>Logs in a new customer with a salesperson who may hold stones for up to 60 minutes; returns the session,
    /// the customer's and the salesperson's e-mails.</summary>
    static async Task<(Site Site, string Customer, string Salesman)> Customer()
    {
        var site = new Site();
        string customer = Db.NewUser(), salesman = Db.NewUser("SALESMAN");
        // A 60-minute hold allowance of type H with the salesperson as salesman code, so a
        // 30-minute hold is accepted.
        Db.Scalar("UPDATE USER_MAS SET HOLD_DURATION = '60', HOLD_TYPE = 'H', SALESMAN_CODE = @s WHERE EMAIL_ID = @e", ("@e", customer), ("@s", Db.UserId(salesman)));
        Assert.Equal("USER", await site.LogIn(customer));
        return (site, customer, salesman);
    }

    /// <summary>
    /// RATE 10000 at DISC_PER -20 gives NET_RATE 8000, and 8000 × 1.01 ct gives NET_VALUE 8080.
    /// </summary>
    static string OnOffer() => Stone(0, ", RATE, DISC_PER, NET_RATE, NET_VALUE, STAGE", ", 10000, -20, 8000, 8080, 'A'");

    static async Task<string> Post(Site site, string method, object args) =>
        JsonDocument.Parse(await site.PageMethod("User/searchresult.aspx/" + method, JsonSerializer.Serialize(args))).RootElement.GetProperty("d").GetString();

    static object Q(string sql, string packet) => Db.Scalar(sql, ("@p", packet));

    /// <summary>
    /// Checks done first, then the three-minute deadline, then sleeps two seconds; a finished job
    /// returns at once, and a missing one fails after about 90 polls.
    /// </summary>
    static async Task Until(Func<bool> done)
    {
        for (var end = DateTime.Now.AddMinutes(3); !done(); await Task.Delay(2000))
            Assert.True(DateTime.Now < end, "the timer did not run within 3 minutes");
    }

    [Fact]
    public async Task AHoldPastItsTimeIsReleasedByTheMinuteTimer()
    {
        var (site, _, _) = await Customer();
        string p = OnOffer();
        Assert.Contains("Hold Stone", await Post(site, "SaveHoldStone", new { SelectType = "H", Selection = p, Hold = "30", Narration = "", HoldType = "H", PartyName = "", PartySeq = "0" }));
        Assert.Equal("H", Q("SELECT STAGE FROM STOCK WHERE PACKET_NO = @p", p));
        // Half an hour later.
        Q("UPDATE ORDER_STONE SET END_DATE = NOW() - INTERVAL 1 SECOND WHERE PACKET_NO = @p", p);
        // Once END_DATE has passed, the minute timer puts the stone back to STAGE A and deletes
        // its hold row.
        await Until(() => (string)Q("SELECT STAGE FROM STOCK WHERE PACKET_NO = @p", p) == "A");
        Assert.Equal(0L, Convert.ToInt64(Q("SELECT COUNT(*) FROM ORDER_STONE WHERE PACKET_NO = @p", p)));
    }

    [Fact]
    public async Task QuotesAnsweredInTheBackOfficeAreConfirmedOrCancelledAndMailedByTheTwoMinuteTimer()
    {
        var (site, customer, salesman) = await Customer();
        string yes = OnOffer(), no = OnOffer();
        // The answer lists accepted packets, then refused ones (none here), then the message.
        Assert.Equal(yes + "," + no + "||Your quote has been sent.|", await Post(site, "QuoteSave",
            new { PacketNoList = yes + "," + no, QuoteColumn = "12,12", InstructionBy = "", Comments = "", Device = "WEBSITE" }));
        // The back office answers: QUOTE_APPROVE rows on the quotes.
        foreach (var (p, answer) in new[] { (yes, "Yes"), (no, "Reject") })
            Db.Scalar("INSERT INTO QUOTE_APPROVE (QUOTE_ID, USER_ID, APPROVE_STATUS, DEVICE) SELECT SRNO, 1, @a, 'SOFTWARE' FROM ORDER_STONE " +
                      "WHERE PACKET_NO = @p AND ORDER_TYPE = 'Q'", ("@p", p), ("@a", answer));
        string Status(string p) => (string)Q("SELECT ORDER_STATUS FROM ORDER_STONE WHERE PACKET_NO = @p AND ORDER_TYPE = 'Q'", p);
        // Yes becomes Confirm and Reject becomes Cancel.
        await Until(() => Status(yes) == "Confirm" && Status(no) == "Cancel");
        // The confirmed stone leaves stock with STATUS 0; the rejected one keeps STATUS 1.
        Assert.Equal(0, Convert.ToInt32(Q("SELECT STATUS FROM STOCK WHERE PACKET_NO = @p", yes)));
        Assert.Equal(1, Convert.ToInt32(Q("SELECT STATUS FROM STOCK WHERE PACKET_NO = @p", no)));
        bool Mailed(string to, string subject, string packet) => Mails(to).Any(m => m.Contains("Subject: " + subject) && m.Contains(packet));
        // The customer's rejection mail is matched by subject alone, since an empty packet text is
        // contained in every mail.
        await Until(() => Mailed(customer, "Regarding stone(s) that are confirmed through Quote", yes) && Mailed(customer, "Regarding your quote has been rejected", "")
                          && Mailed(salesman, "Regarding your client quote has been rejected", no));
    }
}
