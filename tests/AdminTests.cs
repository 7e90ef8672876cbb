/*
 * Drives the admin area of the website over HTTP, with xUnit tests backed by SQL checks. An admin
 * session is opened by Adm.LogIn, and page methods are called either as JSON posts (Pm) or as GETs
 * with query strings (PmGet). WebForms post-backs are rebuilt by Submit from HTML fetched earlier,
 * and workbooks are built in memory for upload. Each test then asserts on the page's answer and on
 * rows read back with SQL, and mails are read from files under run/mail. Tests share one database,
 * so names carry random tags from Id, and shared setup (a default location, import column
 * captions) is only inserted when it is missing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xunit;

/// <summary>Helpers of the admin area's tests: an admin's session, page methods, post-backs, workbooks, mail.</summary>
static class Adm
{
    /// <summary>
    /// Four directory levels above the test binaries. The string ends in a separator, which Mail
    /// and the file checks rely on when they append "run/mail" or "site/..." by concatenation.
    /// </summary>
    public static readonly string Root = Path.Combine(AppContext.BaseDirectory, "../../../../");
    /// <summary>
    /// The first 8 hex characters of a new GUID, with no dashes. Tests put this in names, e-mails
    /// and packet numbers so they don't match rows left by other tests or earlier runs in the
    /// shared database.
    /// </summary>
    public static string Id() => Guid.NewGuid().ToString("N").Substring(0, 8);

    /// <summary>
    /// Opens a new Site and logs in a user made for the ADMIN role. It asserts that the login
    /// answers "ADMIN" before handing the session back to the test.
    /// </summary>
    public static async Task<Site> LogIn()
    {
        var site = new Site();
        Assert.Equal("ADMIN", await site.LogIn(Db.NewUser("ADMIN")));
        return site;
    }

    /// <summary>Posts the values as JSON to a page method; returns its answer ("d").</summary>
    public static async Task<string> Pm(this Site site, string path, object args) =>
        D(await site.PageMethod(path, JsonSerializer.Serialize(args)));

    /// <summary>Calls a page method marked UseHttpGet with the values in the query string.</summary>
    public static async Task<string> PmGet(this Site site, string path, params (string, object)[] args)
    {
        // Builds name=value pairs joined by '&'. Each value goes through Convert.ToString and is
        // URL-encoded; names are sent as they are. For example, ("SRNO", 0) and ("txtLocation", "A
        // B") give "SRNO=0&txtLocation=A+B".
        string q = string.Join("&", args.Select(a => a.Item1 + "=" + WebUtility.UrlEncode(Convert.ToString(a.Item2))));
        // The JSON content type is sent even though the body is empty. ASP.NET page methods only
        // answer requests declared as JSON, and a GET without it would not reach the method.
        var req = new HttpRequestMessage(HttpMethod.Get, path + "?" + q) { Content = new StringContent("", Encoding.UTF8, "application/json") };
        return D(await (await site.Http.SendAsync(req)).Content.ReadAsStringAsync());
    }

    /// <summary>
    /// Page methods wrap their result in a "d" property. A string result comes back unquoted; any
    /// other kind (object, array, number, null) comes back as raw JSON text. For example,
    /// {"d":"Save"} gives Save and {"d":{"dt":[]}} gives {"dt":[]}.
    /// </summary>
    static string D(string json)
    {
        var d = JsonDocument.Parse(json).RootElement.GetProperty("d");
        return d.ValueKind == JsonValueKind.String ? d.GetString() : d.GetRawText();
    }

    /// <summary>Posts the page's form back as a click on the button whose id ends in <paramref name="button"/>
    /// (a submit button, or a control that posts back through __doPostBack), with the given fields and file.</summary>
    public static async Task<string> Submit(this Site site, string path, string html, string button,
        Dictionary<string, string> fields = null, (string Control, string Name, byte[] Data) file = default)
    {
        // Resolves a short id to the control's full post-back name. The name is taken either from
        // a name attribute ending in "$id" or from a __doPostBack('...$id') call, where the quotes
        // appear as &#39;. For example, html holding name="a$b$btnLoadStock" makes
        // Name("btnLoadStock") return a$b$btnLoadStock. First throws if neither form is found.
        string Name(string id) => Regex.Match(html, "name=\"([^\"]*\\$" + id + ")\"|__doPostBack\\(&#39;([^&]*\\$" + id + ")&#39;")
            .Groups.Cast<Group>().Skip(1).First(g => g.Success).Value;
        // A multipart form carries both the plain fields and an optional uploaded file, as the
        // page's own form would.
        var form = new MultipartFormDataContent();
        // Copies every hidden field whose name is "__" followed by capitals (view state,
        // validation and the like), HTML-decoding the values as a browser would. The pattern only
        // matches when the attributes appear in the order type, name, id, value. __EVENTTARGET is
        // left out because it is set just below.
        foreach (Match m in Regex.Matches(html, "<input type=\"hidden\" name=\"(__[A-Z]+)\" id=\"[^\"]*\" value=\"([^\"]*)\""))
            if (m.Groups[1].Value != "__EVENTTARGET") form.Add(new StringContent(WebUtility.HtmlDecode(m.Groups[2].Value)), m.Groups[1].Value);
        // A control counts as a submit button only if the HTML holds an input of type submit whose
        // name ends in "$" plus the given id.
        bool submit = Regex.IsMatch(html, "type=\"submit\" name=\"[^\"]*\\$" + button + "\"");
        // For a submit button, __EVENTTARGET stays empty and the button's own name/value pair
        // raises the click. For any other control, the target names the control, as __doPostBack
        // would.
        form.Add(new StringContent(submit ? "" : Name(button)), "__EVENTTARGET");
        if (submit) form.Add(new StringContent(button), Name(button));
        // Field keys are short ids, resolved to full names the same way as the button, so each
        // must appear in the given HTML. A null dictionary posts no extra fields.
        foreach (var f in fields ?? new Dictionary<string, string>()) form.Add(new StringContent(f.Value), Name(f.Key));
        // The default tuple has null Data, so no file part is added. Otherwise the file name goes
        // out as the part's filename, so the server sees a posted file.
        if (file.Data != null) form.Add(new ByteArrayContent(file.Data), Name(file.Control), file.Name);
        // Returns the HTML of the answer page. A caller can pass it to the next Submit so that the
        // follow-up post carries the new hidden state, as Import does.
        return await (await site.Http.PostAsync(path, form)).Content.ReadAsStringAsync();
    }

    /// <summary>A workbook (.xlsx) of one sheet, the first row the headers; cells are inline strings.</summary>
    public static byte[] Workbook(params string[][] rows)
    {
        // Holds the opening of an xmlns attribute. Each part below appends its schema path and the
        // closing quote.
        const string ns = "xmlns=\"http://schemas.openxmlformats.org/";
        // Five parts make the smallest workbook used here: the content types, the package
        // relationship pointing to the workbook, the workbook listing Sheet1, its relationship
        // pointing to sheet1.xml, and the sheet data itself. Cell references are a letter 'A' +
        // column index plus the row number, so the third cell of the second row is C2. Rows must
        // stay within 26 cells. Values are HTML-encoded so that characters like & and < stay valid
        // XML.
        var parts = new Dictionary<string, string>
        {
            ["[Content_Types].xml"] = "<Types " + ns + "package/2006/content-types\"><Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/><Default Extension=\"xml\" ContentType=\"application/xml\"/><Override PartName=\"/xl/workbook.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml\"/><Override PartName=\"/xl/worksheets/sheet1.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml\"/></Types>",
            ["_rels/.rels"] = "<Relationships " + ns + "package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument\" Target=\"xl/workbook.xml\"/></Relationships>",
            ["xl/workbook.xml"] = "<workbook " + ns + "spreadsheetml/2006/main\" xmlns:r=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships\"><sheets><sheet name=\"Sheet1\" sheetId=\"1\" r:id=\"rId1\"/></sheets></workbook>",
            ["xl/_rels/workbook.xml.rels"] = "<Relationships " + ns + "package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/worksheet\" Target=\"worksheets/sheet1.xml\"/></Relationships>",
            ["xl/worksheets/sheet1.xml"] = "<worksheet " + ns + "spreadsheetml/2006/main\"><sheetData>" + string.Concat(rows.Select((r, i) => "<row r=\"" + (i + 1) + "\">" +
                string.Concat(r.Select((v, c) => "<c r=\"" + (char)('A' + c) + (i + 1) + "\" t=\"inlineStr\"><is><t>" + WebUtility.HtmlEncode(v) + "</t></is></c>")) + "</row>")) + "</sheetData></worksheet>",
        };
        // The archive is opened with leaveOpen true. Disposing it writes the zip's central
        // directory while the memory stream stays readable, so ToArray must come after the using
        // block ends.
        var mem = new MemoryStream();
        using (var zip = new ZipArchive(mem, ZipArchiveMode.Create, true))
            foreach (var p in parts)
                using (var w = new StreamWriter(zip.CreateEntry(p.Key).Open())) w.Write(p.Value);
        return mem.ToArray();
    }

    /// <summary>An Excel 2003 (.xls) workbook of one sheet, Sheet1, holding the given rows as text cells.</summary>
    public static byte[] Xls(params string[][] rows)
    {
        // NPOI's HSSF model writes the binary Excel 2003 format, which the .xls-only import
        // requires.
        var book = new NPOI.HSSF.UserModel.HSSFWorkbook();
        var sheet = book.CreateSheet("Sheet1");
        // A row is fetched if it exists, or created at its first cell. Each cell is written as a
        // text value, and an empty inner array makes no row.
        for (int i = 0; i < rows.Length; i++)
            for (int c = 0; c < rows[i].Length; c++)
                (sheet.GetRow(i) ?? sheet.CreateRow(i)).CreateCell(c).SetCellValue(rows[i][c]);
        var mem = new MemoryStream();
        book.Write(mem);
        return mem.ToArray();
    }

    /// <summary>A sender account for the mails of the given events, made through the mail-sender master, and a
    /// default location whose address the mails' footer shows.</summary>
    public static async Task MailSetup(Site site, params string[] events)
    {
        // A unique sender address, so the duplicate-address check of the sender master does not
        // refuse it on a later run.
        string email = Id() + "@sender.example";
        Assert.Equal("Record Saved Successfully..", await site.PmGet("Admin/MemberMaster.aspx/SaveUserEmail", ("TransType", 0), ("SRNO", 0),
            ("ddlusercode", 1), ("txtdisplayname", "Rallerex"), ("txtemailid", email), ("txtpassword", "pw"),
            ("txtsmtphost", "127.0.0.1"), ("txtsmtpport", 2525), ("chkssl", 0), ("chkactive", 1)));
        // Maps each event to the sender. SaveEventDetail takes a raw SQL VALUES fragment of
        // (address, event, '').
        foreach (string e in events)
            await site.Pm("jquerypagemethod.aspx/SaveEventDetail", new { Emailid = email, insert = "VALUES ('" + email + "','" + e + "','')" });
        // A default location is only added when none exists. A second default is refused with
        // "ExistDefault" (see LocationsKeepOneDefaultAndWriteTheCompanyPage), so adding one on
        // every call would fail the assertion.
        if (Convert.ToInt64(Db.Scalar("SELECT COUNT(*) FROM LOCATION_MAS WHERE ISDEFAULT = 1")) == 0)
            Assert.Equal("Save", await site.PmGet("Admin/LocationMaster.aspx/SaveLocationMaster", ("SRNO", 0), ("txtLocation", "Mumbai"),
                ("txtCompName", "Rallerex"), ("txtAddress", "BKC"), ("chkStatus", 1), ("chkIsDefault", 1)));
    }

    /// <summary>The text of the mail that the SMTP stand-in got for the address (waits for it).</summary>
    public static async Task<string> Mail(string to)
    {
        // Polls up to 40 times, 250 ms apart, which is about ten seconds, and returns null if
        // nothing arrives. A .json file matches when it holds the address in quotes, and the .eml
        // file with the same base name is returned. The first match wins, so each test mails a
        // fresh address.
        for (int i = 0; i < 40; i++)
        {
            // A missing mail directory counts as no mail yet, so the loop keeps waiting rather
            // than throwing.
            foreach (string json in Directory.Exists(Root + "run/mail") ? Directory.GetFiles(Root + "run/mail", "*.json") : new string[0])
                if (File.ReadAllText(json).Contains("\"" + to + "\"")) return File.ReadAllText(Path.ChangeExtension(json, ".eml"));
            await Task.Delay(250);
        }
        return null;
    }
}

public class AdminUserTests
{
    /// <summary>
    /// A logged-in customer who asks for an admin page is answered with a redirect to Login.aspx
    /// instead of the page.
    /// </summary>
    [Fact]
    public async Task CustomerIsTurnedAwayFromTheAdminArea()
    {
        var site = new Site();
        Assert.Equal("USER", await site.LogIn(Db.NewUser()));
        var page = await site.Get("Admin/UserMaster.aspx");
        Assert.Equal(HttpStatusCode.Redirect, page.StatusCode);
        Assert.EndsWith("/Login.aspx", page.Headers.Location.ToString());
    }

    [Fact]
    public async Task AdminApprovesANewRegistrationWhoIsMailedAndCanLogIn()
    {
        var site = await Adm.LogIn();
        await Adm.MailSetup(site, "Excel Download");
        // A registration with status 2 is pending. Login refuses it until an admin approves, as
        // the next assertions check.
        string email = Db.NewUser(status: 2);
        long id = Db.UserId(email);
        Assert.Contains(email, await site.Pm("jquerypagemethod.aspx/NewCustomer", new { }));
        Assert.Equal("To Login, You Required Permission from Admin.", await new Site().LogIn(email));

        // getUserData answers JSON with a "dt" array of rows; the first row is this user's.
        var user = JsonDocument.Parse(await site.Pm("jquerypagemethod.aspx/getUserData", new { userId = id.ToString() })).RootElement.GetProperty("dt")[0];
        Assert.Equal("2", user.GetProperty("STATUS").GetString());
        // updateUserData1 takes every field of the user form. STATUS "1" approves the user and
        // SEND_EMAIL "1" asks for the approval mail. EXPIRE_DATE is given as day-month-year and is
        // stored as 2030-12-31, as checked below.
        string answer = await site.Pm("Admin/UserMaster.aspx/updateUserData1", new
        {
            FIRST_NAME = "Nia", LAST_NAME = "Roy", USER_NAME = email, PASSWORD = "secret", EMAIL_ID = email, USER_ID = id.ToString(),
            MEMBER_TYPE = "1", STATUS = "1", DISPLAY_NAME = "Nia Roy", PARTY_CODE = "P7", CR_LIMIT = "500", INT_PER = "1.5",
            BID_ALLOW = "1", QUOT_ALLOW = "1", BUY_ALLOW = "0", SHOW_TO_USER = "0", COMPANY_NAME = "Roy Gems", SPECIAL_PASSWORd = "",
            SPECIAL_PASSWORD_EXPIRY = "", REF_REMIND_DATE = "", EXPIRE_DATE = "31-12-2030", USER_TYPE = "CUSTOMER", TERMS = "ADV",
            GROUP_ID = "1", SALESMAN_CODE = "0", REMARKS = "", HOLD_DURATION = "24", HOLD_TYPE = "", ACTIVATE_DATE = "",
            SEND_EMAIL = "1", SALESMAN_CODE_OLD = "", FMTERMS = "", FmStockAllow = 0, SQL_BROKER_SEQ = "", BROKER_SR_NO = "",
        });
        Assert.Equal("Success", answer);
        // Approval must also set ACTIVATE_DATE, since the query only finds an active row that has
        // one.
        Assert.Equal("P7|2030-12-31|0", Db.Scalar("SELECT CONCAT(PARTY_CODE, '|', DATE(EXPIRE_DATE), '|', BUY_ALLOW) FROM USER_MAS WHERE USER_ID = @u AND STATUS = 1 AND ACTIVATE_DATE IS NOT NULL", ("@u", id)));
        // Removing "=\r\n" undoes quoted-printable soft line breaks, so a phrase that was wrapped
        // across lines still matches.
        Assert.Contains("Your registration has been approved", (await Adm.Mail(email)).Replace("=\r\n", ""));
        Assert.Equal("USER", await new Site().LogIn(email));
    }

    [Fact]
    public async Task UsersAreFoundListedAsExpiredAndDeleted()
    {
        var site = await Adm.LogIn();
        // The company is set to a unique name so the grid search finds only this user. The user
        // expired three days ago, so it is listed among expired customers.
        string company = "Co" + Adm.Id(), email = Db.NewUser(expiredDaysAgo: 3);
        long id = Db.UserId(email);
        Db.Scalar("UPDATE USER_MAS SET COMPANY_NAME = @c WHERE USER_ID = @u", ("@c", company), ("@u", id));
        string day = DateTime.Now.ToString("yyyy-MM-dd");
        // The user is created today, so a today-to-today range lists it and a range in 2001 does
        // not.
        Assert.Contains(email, await site.Pm("Admin/UserMaster.aspx/getAllUserGrid", new { SearchText = company, FromDate = day, ToDate = day }));
        Assert.DoesNotContain(email, await site.Pm("Admin/UserMaster.aspx/getAllUserGrid", new { SearchText = company, FromDate = "2001-01-01", ToDate = "2001-01-31" }));
        Assert.Contains(email, await site.Pm("jquerypagemethod.aspx/ExpireCustomer", new { }));

        // UserMaster's DeleteUser only takes the user out of the grid. The row stays, since
        // setting status 1 lists it again, and only jquerypagemethod's DeleteUser removes it
        // (count 0 at the end).
        Assert.Equal("Success", await site.Pm("Admin/UserMaster.aspx/DeleteUser", new { SRNO = id.ToString() }));
        Assert.Equal("NO_RECORD", await site.Pm("Admin/UserMaster.aspx/getAllUserGrid", new { SearchText = company, FromDate = day, ToDate = day }));
        await site.Pm("jquerypagemethod.aspx/changeNewUserStatus", new { userId = id.ToString(), status = "1" });
        Assert.Contains(email, await site.Pm("Admin/UserMaster.aspx/getAllUserGrid", new { SearchText = company, FromDate = day, ToDate = day }));
        Assert.Equal("Success", await site.Pm("jquerypagemethod.aspx/DeleteUser", new { SRNO = id.ToString() }));
        Assert.Equal(0L, Convert.ToInt64(Db.Scalar("SELECT COUNT(*) FROM USER_MAS WHERE USER_ID = @u", ("@u", id))));
    }

    [Fact]
    public async Task ReferencesExportAndPrintOfUsers()
    {
        var site = await Adm.LogIn();
        string email = Db.NewUser(), firm = "Ref" + Adm.Id();
        long id = Db.UserId(email);
        Assert.Equal("SUCCESS", await site.PmGet("Admin/UserMaster.aspx/saveUserReference", ("SRNO", 0), ("USERID", id),
            ("NARRATION", "known for years"), ("COMPNAME", firm), ("CONTACTNAME", "Bob"), ("EMPNAME", "Ann"), ("USER_TYPE", "ADMIN")));
        string other = "Ref" + Adm.Id();
        // A reference for a second user, so the next check shows getUserReference filters by user
        // id.
        Assert.Equal("SUCCESS", await site.PmGet("Admin/UserMaster.aspx/saveUserReference", ("SRNO", 0), ("USERID", Db.UserId(Db.NewUser())),
            ("NARRATION", "new"), ("COMPNAME", other), ("CONTACTNAME", "Cy"), ("EMPNAME", "Ann"), ("USER_TYPE", "ADMIN")));
        string refs = await site.PmGet("Admin/UserMaster.aspx/getUserReference", ("UserId", id));
        Assert.Contains(firm, refs);
        Assert.DoesNotContain(other, refs);
        long srno = Convert.ToInt64(Db.Scalar("SELECT SRNO FROM USER_REF WHERE COMP_NAME = @c", ("@c", firm)));
        await site.Pm("Admin/UserMaster.aspx/DeleteUserReference", new { SRNO = srno.ToString() });
        Assert.DoesNotContain(firm, await site.PmGet("Admin/UserMaster.aspx/getUserReference", ("UserId", id)));

        // The export answers the workbook's base name, and the file is then served from
        // Stock/User.xlsx.
        Assert.Equal("User", await site.Pm("jquerypagemethod.aspx/UserExcelExport", new { }));
        var xlsx = await site.Get("Stock/User.xlsx");
        Assert.Equal(HttpStatusCode.OK, xlsx.StatusCode);
        // 0x50 is 'P', the first byte of a zip's "PK" signature, which every .xlsx starts with.
        Assert.Equal(0x50, (await xlsx.Content.ReadAsByteArrayAsync())[0]);

        // The user logs in once so that a last-login record exists for the print page.
        await new Site().LogIn(email);
        string print = await (await site.Get("Admin/PrintUserLastLoginDetail.aspx?IDs=" + id)).Content.ReadAsStringAsync();
        Assert.Contains(">" + email + "<", print);
        Db.Scalar("INSERT INTO MEMBER_MAS (MEMBER_TYPE, DESCRIPTION) VALUES ('P', 'Platinum')");
        Db.Scalar("INSERT INTO USER_GROUP (GROUP_NAME, CAPTION) VALUES ('BUYERS', 'Buyers')");
        // MAX picks the member type and group rows just inserted, giving the detail print a
        // description ("Platinum") to show.
        Db.Scalar("UPDATE USER_MAS SET MEMBER_TYPE = (SELECT MAX(MEMBER_NO) FROM MEMBER_MAS), GROUP_ID = (SELECT MAX(SRNO) FROM USER_GROUP) WHERE USER_ID = @u", ("@u", id));
        // The "d" value is itself JSON text of a string, so it is decoded once more to get the
        // HTML.
        string detail = JsonSerializer.Deserialize<string>(await site.Pm("jquerypagemethod.aspx/printUserDetail", new { userId = id.ToString() }));
        Assert.Contains("> " + email + " <", detail);
        Assert.Contains("Platinum", detail);

        // A photo row is kept; without an uploaded file (nothing in the code sets Session["FileUpload"]) only its text changes.
        Assert.Equal("fail", await site.PmGet("Admin/UserMaster.aspx/saveUserPhoto", ("UserId", id), ("Narration", "n"), ("PhotoType", "ID"), ("oldImage", "")));
        // A photo row with a file name lets the next save find the old image and answer "UPDATE"
        // instead of "fail".
        Db.Scalar("INSERT INTO USER_PHOTOS (USER_ID, PHOTO_TYPE, PHOTO_PATH) VALUES (@u, 'ID', 'id.jpg')", ("@u", id));
        Assert.Equal("UPDATE", await site.PmGet("Admin/UserMaster.aspx/saveUserPhoto", ("UserId", id), ("Narration", "passport"), ("PhotoType", "ID"), ("oldImage", "id.jpg")));
        Assert.Contains("passport", await site.PmGet("Admin/UserMaster.aspx/getUserPhoto", ("UserId", id)));
        await site.PmGet("Admin/UserMaster.aspx/deleteUserPhoto", ("UserId", id), ("oldImage", "id.jpg"));
        // Deleting the photo clears PHOTO_PATH to NULL and keeps the row.
        Assert.Equal(DBNull.Value, Db.Scalar("SELECT PHOTO_PATH FROM USER_PHOTOS WHERE USER_ID = @u", ("@u", id)));
    }

    [Fact]
    public async Task ActivityLogOfAUser()
    {
        var site = await Adm.LogIn();
        string email = Db.NewUser();
        long id = Db.UserId(email);
        await new Site().LogIn(email);
        // A SQL fragment that the page appends to its query, filtering the log on alias A by this
        // user.
        string where = " AND A.USER_ID = " + id;
        // The paging names (iDisplayStart, iDisplayLength, sEcho) are those of DataTables'
        // server-side mode.
        string grid = await site.PmGet("jquerypagemethod.aspx/GetUserLogGrid", ("WhereCondi", where), ("iDisplayStart", 0), ("iDisplayLength", 10), ("sEcho", 1));
        Assert.Contains(email, grid);
        Assert.Contains("WEBSITE", grid);
        // The newest log row's SRNO serves as the session id that the detail rows and UserActivity
        // refer to.
        long log = Convert.ToInt64(Db.Scalar("SELECT MAX(SRNO) FROM USER_LOG WHERE USER_ID = @u", ("@u", id)));
        Db.Scalar("INSERT INTO USER_LOG_DETAIL (SESSION_ID, USER_ID, ACTION_TYPE, SEARCH) VALUES (@s, @u, 'Search', 'SHAPE=PEAR')", ("@s", log), ("@u", id));
        Assert.Contains("SHAPE=PEAR", await site.Pm("jquerypagemethod.aspx/UserActivity", new { sessionid = log.ToString() }));
        // Answers the base name of the exported file, which is then served from
        // Stock/UserLog.xlsx.
        Assert.Equal("UserLog", await site.Pm("jquerypagemethod.aspx/LogExcelExport", new { whereCond = where }));
        Assert.Equal(HttpStatusCode.OK, (await site.Get("Stock/UserLog.xlsx")).StatusCode);
    }
}

public class AdminMasterTests
{
    [Fact]
    public async Task CompanyIsSavedThenChanged()
    {
        var site = await Adm.LogIn();
        string name = "Co" + Adm.Id();
        // An empty COMP_CODE inserts a new company, and a successful save answers an empty string.
        Assert.Equal("", await site.PmGet("Admin/Default.aspx/saveCompanyData", ("COMP_CODE", ""), ("txtCompName1", name), ("dateOfEstablish", "01-01-2001"), ("txtCity", "Surat"), ("txtPhoneNo1", "123")));
        long code = Convert.ToInt64(Db.Scalar("SELECT COMP_CODE FROM COMP_MAS WHERE COMP_NAME = @n", ("@n", name)));
        // The logo is set directly so the check below can show that an update which does not send
        // a logo keeps it.
        Db.Scalar("UPDATE COMP_MAS SET LOGO_PATH = 'logo.png' WHERE COMP_CODE = @c", ("@c", code));
        await site.PmGet("Admin/Default.aspx/saveCompanyData", ("COMP_CODE", code), ("txtCompName1", name), ("dateOfEstablish", "01-01-2001"), ("txtCity", "Antwerp"));
        string data = await site.Pm("Admin/Default.aspx/getCompanyData", new { });
        // getCompanyData's JSON puts spaces around the colon, so the match is written the same
        // way.
        Assert.Contains("\"COMP_NAME\" : \"" + name + "\",", data);
        Assert.Equal("Antwerp", Db.Scalar("SELECT CITY FROM COMP_MAS WHERE COMP_CODE = @c", ("@c", code)));
        Assert.Equal("logo.png", Db.Scalar("SELECT LOGO_PATH FROM COMP_MAS WHERE COMP_CODE = @c", ("@c", code)));
    }

    [Fact]
    public async Task TypesCategoriesAndSynonymsRefuseDuplicatesAndDeletesInUse()
    {
        var site = await Adm.LogIn();
        string type = "T" + Adm.Id().ToUpper();
        // The type master refers to a parameter row, so one is made under the same uppercase name
        // first.
        Db.Scalar("INSERT INTO PARAMETER_MAS (PARAMETER, DESCRIPTION) VALUES (@t, 'Test type')", ("@t", type));
        var typeArgs = new (string, object)[] { ("Srno", 0), ("Parameter", type), ("txtDescription", "Test type"),
            ("txtTypeMasterToolTip", "tip"), ("txtOrderNo", 1), ("ShowToUser", 1), ("Status", 1), ("FilterType", "LIST") };
        Assert.Equal("Save", await site.PmGet("Admin/myform.aspx/SaveTypeMaster", typeArgs));
        // A second type of the same name is refused (the page's answer stays "Save": PribevioSqlDB.ExecuteQuary keeps its error).
        await site.PmGet("Admin/myform.aspx/SaveTypeMaster", typeArgs);
        Assert.Equal(1L, Convert.ToInt64(Db.Scalar("SELECT COUNT(*) FROM TYPE_MAS WHERE PARAMETER = @t", ("@t", type))));
        (string, object)[] Category(string name, int order) => new (string, object)[] { ("Srno", 0), ("ddlType", type), ("CategorypagetxtCategory", name),
            ("CategorypagetxtDescription", name), ("txtToolTip", name + " tip"), ("CategorypagetxtOrderNo", order), ("GroupName", "G"), ("Status", 1), ("oldImage", "") };
        // Names are compared regardless of case ("ONE" clashes with "one"), and an order number
        // already used within the type is refused.
        Assert.Equal("Save", await site.PmGet("Admin/myform.aspx/SaveCategoryMaster", Category("one", 1)));
        Assert.Equal("ExistCategory", await site.PmGet("Admin/myform.aspx/SaveCategoryMaster", Category("ONE", 2)));
        Assert.Equal("ExistOrderNo", await site.PmGet("Admin/myform.aspx/SaveCategoryMaster", Category("two", 1)));
        // Sort order 1 is already taken, and the answer is checked in full against "2,0".
        Assert.Equal("2,0", await site.PmGet("Admin/myform.aspx/GetSortOrderCategoryMaster", ("ddlType", type)));
        // Saving a category rewrites the tooltip file with the type, description and tooltip text.
        Assert.Contains(type + "' desc='one'> one tip", File.ReadAllText(Adm.Root + "site/HtmlFile/ToolTipCategory.htm"));
        Assert.Equal("Save", await site.PmGet("Admin/myform.aspx/SaveCateSynonym", ("Srno", 0), ("txtType", type), ("txtSynonym", "1ST"), ("txtCategory", "ONE")));
        Assert.Equal("ExistCateSynonym", await site.PmGet("Admin/myform.aspx/SaveCateSynonym", ("Srno", 0), ("txtType", type), ("txtSynonym", "1ST"), ("txtCategory", "ONE")));

        // The row numbers are read back so each master can be deleted by SRNO.
        string typeNo = Db.Scalar("SELECT SRNO FROM TYPE_MAS WHERE PARAMETER = @t", ("@t", type)).ToString();
        string catNo = Db.Scalar("SELECT SRNO FROM CATEGORY_MAS WHERE TYPE = @t", ("@t", type)).ToString();
        string synNo = Db.Scalar("SELECT SRNO FROM CATE_SYNONYM WHERE TYPE = @t", ("@t", type)).ToString();
        Assert.Contains("one tip", await site.Pm("Admin/myform.aspx/GetCategoryMasterGrid", new { whereCondition = " AND A.TYPE = '" + type + "'" }));
        // Deletes are refused while rows depend on them: a type with categories, then a category
        // with synonyms. They succeed in the order synonym, category, type.
        Assert.Equal("CategoryExist", await site.Pm("Admin/myform.aspx/DeleteTypeMasterGrid", new { Srno = typeNo }));
        Assert.Equal("SynonymsExist", await site.Pm("Admin/myform.aspx/DeleteCategoryMasterGrid", new { Srno = catNo }));
        Assert.Equal("Success", await site.Pm("Admin/myform.aspx/DeleteCateSynonymGrid", new { Srno = synNo }));
        Assert.Equal("Success", await site.Pm("Admin/myform.aspx/DeleteCategoryMasterGrid", new { Srno = catNo }));
        Assert.Equal("Success", await site.Pm("Admin/myform.aspx/DeleteTypeMasterGrid", new { Srno = typeNo }));
        Assert.DoesNotContain(type, await site.Pm("Admin/myform.aspx/GetTypeMasterGrid", new { whereCondition = "" }));
    }

    [Fact]
    public async Task GeneralMemberGroupAndPointerMasters()
    {
        var site = await Adm.LogIn();
        string tag = Adm.Id();
        // A random order number in a wide range, since an order number already used is refused
        // ("Alredy Exist OrderNo"), as the next save shows.
        int order = new Random().Next(1000, 1000000);
        Assert.Equal("Save", await site.PmGet("Admin/PointerMaster.aspx/SavePointerMaster", ("Srno", 0), ("txtPointer", tag), ("txtFromWeight", "0.30"), ("txtToWeight", "0.39"), ("txtOrderNO", order)));
        Assert.Equal("Alredy Exist OrderNo", await site.PmGet("Admin/PointerMaster.aspx/SavePointerMaster", ("Srno", 0), ("txtPointer", tag), ("txtFromWeight", "0.40"), ("txtToWeight", "0.49"), ("txtOrderNO", order)));
        Assert.Contains(tag, await site.Pm("jquerypagemethod.aspx/GetPointerMasterGrid", new { whereCondition = "" }));

        // With ORDER_NO 4 already used under this type, the next sort order is expected to be "5".
        Db.Scalar("INSERT INTO GENERAL_MAS (GEN_TYPE, DESCRIPTION, ORDER_NO) VALUES (@t, @t, 4)", ("@t", tag));
        Db.Scalar("INSERT INTO MEMBER_MAS (MEMBER_TYPE, DESCRIPTION) VALUES ('M', @t)", ("@t", tag));
        Db.Scalar("INSERT INTO USER_GROUP (GROUP_NAME, CAPTION) VALUES (@t, @t)", ("@t", tag));
        Assert.Equal("5", await site.PmGet("jquerypagemethod.aspx/GetSortOrderGeneralMaster", ("ddlType", tag)));
        // For each master, the grid lists the tag, the row with the highest key is deleted, and
        // the grid no longer lists it. That relies on the row made above having the highest key.
        foreach (var (grid, delete, table, key) in new[] {
            ("GetGeneralMasterGrid", "DeleteGeneralMasterGrid", "GENERAL_MAS", "SRNO"), ("GetMemberMasterGrid", "DeleteMemberMasterGrid", "MEMBER_MAS", "MEMBER_NO"),
            ("GetUserGroupMasterGrid", "DeleteUserGroupMasterGrid", "USER_GROUP", "SRNO"), ("GetPointerMasterGrid", "DeletePointerMasterGrid", "POINTER_MAS", "SRNO") })
        {
            Assert.Contains(tag, await site.Pm("jquerypagemethod.aspx/" + grid, new { whereCondition = "" }));
            string no = Db.Scalar("SELECT MAX(" + key + ") FROM " + table).ToString();
            Assert.Equal("Success", await site.Pm("jquerypagemethod.aspx/" + delete, new { Srno = no }));
            Assert.DoesNotContain(tag, await site.Pm("jquerypagemethod.aspx/" + grid, new { whereCondition = "" }));
        }
    }

    [Fact]
    public async Task LocationsKeepOneDefaultAndWriteTheCompanyPage()
    {
        var site = await Adm.LogIn();
        // With no events, MailSetup only makes sure a default location exists, so the next save of
        // another default is refused.
        await Adm.MailSetup(site);
        string place = "L" + Adm.Id();
        Assert.Equal("ExistDefault", await site.PmGet("Admin/LocationMaster.aspx/SaveLocationMaster", ("SRNO", 0), ("txtLocation", place), ("chkStatus", 1), ("chkIsDefault", 1)));
        Assert.Equal("Save", await site.PmGet("Admin/LocationMaster.aspx/SaveLocationMaster", ("SRNO", 0), ("txtLocation", place), ("txtCompName", "Branch"),
            ("txtEmail1", "branch@x.example"), ("chkStatus", 1), ("chkIsDefault", 0)));
        string no = Db.Scalar("SELECT SRNO FROM LOCATION_MAS WHERE LOCATION = @l", ("@l", place)).ToString();
        // A non-zero SRNO updates the existing location and answers "Update" instead of "Save".
        Assert.Equal("Update", await site.PmGet("Admin/LocationMaster.aspx/SaveLocationMaster", ("SRNO", no), ("txtLocation", place), ("txtCompName", "Branch 2"), ("chkStatus", 1), ("chkIsDefault", 0)));
        Assert.Contains("Branch 2", await site.Pm("jquerypagemethod.aspx/GetLocationMasterGrid", new { whereCondition = " AND SRNO = " + no }));
        // An address with an apostrophe checks how Company.htm escapes it: as &#39; inside the
        // mailto link.
        Assert.Equal("Save", await site.PmGet("Admin/LocationMaster.aspx/SaveLocationMaster", ("SRNO", 0), ("txtLocation", "M" + Adm.Id()), ("txtEmail1", "o'neil@x.example"), ("chkStatus", 1), ("chkIsDefault", 0)));
        Assert.Equal("Success", await site.Pm("jquerypagemethod.aspx/DeleteLocationMasterGrid", new { Srno = no }));
        // Saving or deleting locations rewrites Company.htm. It marks the default with "
        // Default'>" and, after the delete, no longer holds the deleted location.
        string html = File.ReadAllText(Adm.Root + "site/HtmlFile/Company.htm");
        Assert.Contains(" Default'>", html);
        Assert.DoesNotContain(place.ToUpper(), html);
        Assert.Contains("href='mailto:o&#39;neil@x.example'", html);
    }

    [Fact]
    public async Task TermsNotesAndMedia()
    {
        var site = await Adm.LogIn();
        string tag = Adm.Id();
        Db.Scalar("INSERT INTO TERMS_MAS (TERMS, NARRATION) VALUES (@t, 'terms')", ("@t", tag));
        Db.Scalar("INSERT INTO TERMS_NOTES (FORM_NAME, POSITION, NOTE, SORT_ORDER) VALUES ('WATCH_LIST', 'B', @t, 1000)", ("@t", tag));
        // With sort order 1000 used in this position and page, the next one offered is 1001.
        Assert.Equal("1001", await site.PmGet("jquerypagemethod.aspx/GetSortOrderTermNotes", ("ddlPosition", "B"), ("ddlPageName", "WATCH_LIST")));
        foreach (var (grid, delete, table) in new[] { ("GetTermsMasterGrid", "DeleteTermsMasterGrid", "TERMS_MAS"), ("GetTermNotesGrid", "DeleteTermNotesGrid", "TERMS_NOTES") })
        {
            Assert.Contains(tag, await site.Pm("jquerypagemethod.aspx/" + grid, new { whereCondition = "" }));
            await site.Pm("jquerypagemethod.aspx/" + delete, new { Srno = Db.Scalar("SELECT MAX(SRNO) FROM " + table).ToString() });
            Assert.DoesNotContain(tag, await site.Pm("jquerypagemethod.aspx/" + grid, new { whereCondition = "" }));
        }

        // A random title keeps the media row unique. It is found back below with a capital first
        // letter ("show" stored as "Show").
        string title = "show " + new Random().Next(100000, 999999);
        // The editor text is sent HTML-encoded and stored decoded, as the lookup on '<b>Booth
        // 7</b>' shows. Media type "E" is listed as EVENTS.
        Assert.Equal("Save", await site.Pm("jquerypagemethod.aspx/SaveMediaMaster", new { txtFromDate = "", txtToDate = "", newImage = "", oldImage = "",
            SRNO = "0", mediaType = "E", txtTitle = title, txtSubTitle = "Hall 2", txtEditor = "&lt;b&gt;Booth 7&lt;/b&gt;", txtSortOrder = "1", chkStatus = "1" }));
        string no = Db.Scalar("SELECT SRNO FROM MEDIA_MAS WHERE TITLE = @t AND DESCRIPTION = '<b>Booth 7</b>'", ("@t", "S" + title.Substring(1))).ToString();
        Assert.Contains("Hall 2", await site.Pm("jquerypagemethod.aspx/GetEditMediaMasterGrid", new { Srno = no }));
        Assert.Contains("EVENTS", await site.Pm("jquerypagemethod.aspx/GetMediaMasterGrid", new { whereCondition = "" }));
        Assert.Equal("Success", await site.Pm("jquerypagemethod.aspx/DeleteMediaMasterGrid", new { Srno = no }));
        Assert.Equal(0L, Convert.ToInt64(Db.Scalar("SELECT COUNT(*) FROM MEDIA_MAS WHERE SRNO = " + no)));
    }

    [Fact]
    public async Task MailSendersAreUniqueAndMappedToEvents()
    {
        var site = await Adm.LogIn();
        string email = Adm.Id() + "@sender.example";
        (string, object)[] Sender(int trans, object srno, string host) => new (string, object)[] { ("TransType", trans), ("SRNO", srno), ("ddlusercode", 1),
            ("txtdisplayname", "Sales"), ("txtemailid", email), ("txtpassword", "pw"), ("txtsmtphost", host), ("txtsmtpport", 2525), ("chkssl", 0), ("chkactive", 1) };
        Assert.Equal("Record Saved Successfully..", await site.PmGet("Admin/MemberMaster.aspx/SaveUserEmail", Sender(0, 0, "127.0.0.1")));
        Assert.Equal("Duplicate Email Id", await site.PmGet("Admin/MemberMaster.aspx/SaveUserEmail", Sender(0, 0, "127.0.0.1")));
        string no = Db.Scalar("SELECT SRNO FROM EMAIL_MAS WHERE EMAIL_ID = @e", ("@e", email)).ToString();
        // The update changes the SMTP host, which the grid then shows as "localhost".
        await site.PmGet("Admin/MemberMaster.aspx/SaveUserEmail", Sender(1, no, "localhost"));
        Assert.Contains("\"localhost\"", await site.Pm("jquerypagemethod.aspx/GetUserEmailGrid", new { whereCondition = " AND E.SRNO = " + no }));

        Db.Scalar("INSERT INTO CATEGORY_MAS (TYPE, CATEGORY, DESCRIPTION) VALUES ('Event', 'VNS', 'VNS STOCK')");
        Assert.Contains("VNS STOCK", await site.Pm("jquerypagemethod.aspx/GetEvent", new { }));
        // The event mapping's values are passed as a raw SQL fragment. GetUserEvent then answers
        // the events and their second column as two parallel arrays.
        await site.Pm("jquerypagemethod.aspx/SaveEventDetail", new { Emailid = email, insert = "VALUES ('" + email + "','VNS STOCK','Registration')" });
        Assert.Equal("{\"String1\":[\"VNS STOCK\"],\"String2\":[\"Registration\"]}", await site.Pm("jquerypagemethod.aspx/GetUserEvent", new { EmailId = email }));
        Assert.Equal("Success", await site.Pm("jquerypagemethod.aspx/DeleteUserEmailGrid", new { Srno = no }));
        Assert.Equal("NO_RECORD", await site.Pm("jquerypagemethod.aspx/GetUserEmailGrid", new { whereCondition = " AND E.SRNO = " + no }));
    }

    [Fact]
    public async Task InquiriesKycShowsAppointmentsAndColumns()
    {
        var site = await Adm.LogIn();
        string tag = Adm.Id();
        Db.Scalar("INSERT INTO INQUIRY (NAME, COMP_NAME, EMAIL_ID, COMMENTS) VALUES ('Bob', @t, 'b@x.example', 'price list?')", ("@t", tag));
        Assert.Contains(tag, await site.Pm("jquerypagemethod.aspx/GetContactMasterGrid", new { whereCondition = "" }));
        Db.Scalar("INSERT INTO KYC_INFO (COMP_NAME, EMAIL_ID, ID_PROOF) VALUES (@t, 'k@x.example', 'passport.pdf')", ("@t", tag));
        // An empty SEQ_NO lists all KYC rows. A given SEQ_NO answers that row, whose "root2" holds
        // only the ID_PROOF pair here.
        Assert.Contains(tag, await site.Pm("jquerypagemethod.aspx/GetKYCINFOGrid", new { SEQ_NO = "" }));
        var kyc = JsonDocument.Parse(await site.Pm("jquerypagemethod.aspx/GetKYCINFOGrid", new { SEQ_NO = Db.Scalar("SELECT MAX(SEQ_NO) FROM KYC_INFO").ToString() })).RootElement;
        Assert.Equal("[[\"ID_PROOF\",\"passport.pdf\"]]", kyc.GetProperty("root2").GetRawText());
        // The far-future date is what the assertion relies on to find this show in the first row
        // of a one-row page.
        Db.Scalar("INSERT INTO SHOW_MASTER (SHOW_NAME, FROM_DATE) VALUES (@t, '2099-01-01')", ("@t", tag));
        var shows = JsonDocument.Parse(await site.PmGet("Admin/ShowMaster.aspx/Get_Show_Master_List", ("iDisplayStart", 0), ("iDisplayLength", 1))).RootElement;
        Assert.Equal(tag, shows.GetProperty("aaData")[0][1].GetString());

        Db.Scalar("INSERT INTO APPOINT_MAS (COMP_NAME, APPOINT_NAME, APPOINT_DATE, EMAIL_ID) VALUES (@t, 'Ann', CURDATE(), 'ann@x.example')", ("@t", tag));
        string no = Db.Scalar("SELECT SEQ_NO FROM APPOINT_MAS WHERE COMP_NAME = @t", ("@t", tag)).ToString();
        Assert.Contains(tag, await site.Pm("Admin/AppointMas.aspx/GetAppointMaster", new { UserSeq = 0 }));
        // The confirmation is a JSON array of rows, passed as one string argument. CONF_TIME is
        // stored with seconds added.
        string confirm = JsonSerializer.Serialize(new[] { new { SEQ_NO = no, APPROVED_TYPE = "A", APPROVED_BY = "Adm", COMMENTS = "Booth 7", CONF_DATE = "2099-01-02", CONF_TIME = "2099-01-02 11:30" } });
        Assert.Equal("Record Update Successfully.", await site.Pm("Admin/AppointMas.aspx/ManageAppointMaster", new { APPOINT_SET_MAS = confirm }));
        Assert.Equal(tag + "|A|2099-01-02 11:30:00", Db.Scalar("SELECT CONCAT(COMP_NAME, '|', APPROVED_TYPE, '|', CONF_TIME) FROM APPOINT_MAS WHERE SEQ_NO = " + no));
        Assert.Equal("Record Delete Successfully.", await site.Pm("Admin/AppointMas.aspx/DeleteAppointMaster", new { SeqNo = no }));
        Assert.DoesNotContain(tag, await site.Pm("Admin/AppointMas.aspx/GetAppointMaster", new { UserSeq = 0 }));

        string column = "C" + tag.ToUpper();
        Db.Scalar("INSERT INTO COLUMN_SETTING (COLUMN_NAME, CAPTION, FORM_NAME) VALUES (@c, 'old', 'SEARCH_RESULT')", ("@c", column));
        // From a customer's session the call answers an empty string, while the admin's answers
        // "TRUE". Only the admin's caption ends up stored.
        Assert.Equal("", await (await Trade.Customer()).Site.Pm("jquerypagemethod.aspx/UpdateColumnSetting", new { UPDATE_VALUES = column + ":By a customer" }));
        Assert.Equal("TRUE", await site.Pm("jquerypagemethod.aspx/UpdateColumnSetting", new { UPDATE_VALUES = column + ":New caption" }));
        Assert.Equal("New caption", Db.Scalar("SELECT CAPTION FROM COLUMN_SETTING WHERE COLUMN_NAME = @c", ("@c", column)));
    }
}

public class AdminImportTests
{
    /// <summary>
    /// These captions must match the CAPTION values Setup inserts, since the import maps sheet
    /// headers to stock columns through them.
    /// </summary>
    static readonly string[] Headers = { "Packet No", "Certificate", "Shape", "Carat", "Color", "Clarity", "Rate", "Discount" };

    // The header captions of the import sheets, mapped to stock columns (COLUMN_SETTING of IMPORT_STOCK), and a company.
    static string Setup()
    {
        // The IMPORT_STOCK column captions are inserted only when none exist, so the tests in this
        // class share one set.
        if (Convert.ToInt64(Db.Scalar("SELECT COUNT(*) FROM COLUMN_SETTING WHERE FORM_NAME = 'IMPORT_STOCK'")) == 0)
            Db.Scalar("INSERT INTO COLUMN_SETTING (COLUMN_NAME, CAPTION, FULL_CAPTION, FORM_NAME) VALUES ('PACKET_NO', 'Packet No', 'STOCK NO', 'IMPORT_STOCK'), " +
                "('REPORT_NO', 'Certificate', 'REPORT NO', 'IMPORT_STOCK'), ('SHAPE', 'Shape', '', 'IMPORT_STOCK'), ('CTS', 'Carat', 'WEIGHT,CTS', 'IMPORT_STOCK'), " +
                "('COLOR', 'Color', '', 'IMPORT_STOCK'), ('PURITY', 'Clarity', '', 'IMPORT_STOCK'), ('RATE', 'Rate', '', 'IMPORT_STOCK'), ('DISC_PER', 'Discount', '', 'IMPORT_STOCK')");
        // Adds an upload company with a unique name and returns its SEQ_NO. It is passed as
        // CompList and companyID.
        string company = "CO" + Adm.Id();
        Db.Scalar("INSERT INTO COMP_UPLOAD_STOCK (COMP_NAME) VALUES (@c)", ("@c", company));
        return Db.Scalar("SELECT SEQ_NO FROM COMP_UPLOAD_STOCK WHERE COMP_NAME = @c", ("@c", company)).ToString();
    }

    /// <summary>
    /// The order matters. A fresh GET supplies the hidden state, btnLoadStock posts excel type 1
    /// with the file, and btnConfirmStock posts the HTML that the load answered with, choosing the
    /// company.
    /// </summary>
    static async Task<string> Import(Site site, string file, byte[] workbook, string company)
    {
        string html = await (await site.Get("Admin/ImportStock.aspx")).Content.ReadAsStringAsync();
        html = await site.Submit("Admin/ImportStock.aspx", html, "btnLoadStock", new Dictionary<string, string> { ["ddlType"] = "1" }, ("ExcelFileUpload", file, workbook));
        return await site.Submit("Admin/ImportStock.aspx", html, "btnConfirmStock", new Dictionary<string, string> { ["CompList"] = company });
    }

    [Fact]
    public async Task UploadedWorkbookBecomesStockRowsPricedOnTheRapaportSheet()
    {
        var site = await Adm.LogIn();
        string company = Setup(), file = Adm.Id() + ".xlsx", p1 = "V" + Adm.Id(), p2 = "V" + Adm.Id();
        // Prices are loaded first so the imported rows can be priced from the price table.
        await site.Submit("Admin/RapPriceUpdate.aspx", await (await site.Get("Admin/RapPriceUpdate.aspx")).Content.ReadAsStringAsync(), "btnUpdatePrice");
        // Shape "RO" is stored as ROUND. The expected LIST_RATE of 11000 equals 8800 / (1 - 0.20)
        // for a rate of 8800 at -20 percent.
        await Import(site, file, Adm.Workbook(Headers, new[] { p1, "R1", "RO", "1.20", "G", "VS2", "8800", "-20" }, new[] { p2, "R2", "Pear", "0.35", "D", "IF", "3000", "5" }), company);

        // A successful upload leaves one history row for the file with STATUS 1 and a count of 2
        // stones.
        string sheet = Db.Scalar("SELECT SEQ_NO FROM EXCEL_UPLOAD_HISTORY WHERE FILE_NAME = @f AND STATUS = 1 AND STOCK_COUNT = 2", ("@f", file)).ToString();
        Assert.Equal("ROUND|1.20|20.00|11000.00|-20.00", Db.Scalar("SELECT CONCAT(SHAPE, '|', CTS, '|', DISC_PER, '|', LIST_RATE, '|', FINAL_DISC_PER) FROM IMPORT_STOCK WHERE PACKET_NO = @p", ("@p", p1)));
        string rows = await site.Pm("Admin/ImportStock.aspx/ExcelData", new { excelId = sheet, ForExcel = "LoadExcel", ExcelName = "", ForEmail = 0, packetNos = "", companyID = company });
        Assert.Contains(p1, rows);
        Assert.Contains(p2, rows);
        Assert.Contains(file, await site.Pm("Admin/ImportStock.aspx/ddlExcelType", new { id = company }));

        await Adm.MailSetup(site, "VNS STOCK");
        string to = Adm.Id() + "@buyer.example";
        // Mails the selected packet (p2) as an attachment named after ExcelName, through the
        // sender mapped to "VNS STOCK".
        Assert.Equal("success", await site.Pm("Admin/ImportStock.aspx/sendMail", new { excelId = sheet, ForExcel = "", ExcelName = "stock" + sheet, ForEmail = 1, Subject = "Our stock", MsgBody = "Attached", EmailId = to, packetNos = p2 }));
        Assert.Contains("filename=stock" + sheet + ".xlsx", (await Adm.Mail(to)).Replace("\"", ""));
    }

    [Fact]
    public async Task ImportRefusesASheetUploadedBeforeAndStopsAtABadRow()
    {
        var site = await Adm.LogIn();
        string company = Setup(), file = Adm.Id() + ".xlsx", good = "V" + Adm.Id(), dash = "V" + Adm.Id(), after = "V" + Adm.Id();
        // The rows, in order, are a good row, one whose carat is "-", a row whose carat is text,
        // and a good row after it.
        await Import(site, file, Adm.Workbook(Headers, new[] { good, "R1", "RO", "0.31", "E", "VS1", "3000", "-10" }, new[] { dash, "R4", "RO", "-", "E", "VS1", "3000", "-10" },
            new[] { "BAD", "R2", "RO", "one carat", "E", "VS1", "3000", "-10" }, new[] { after, "R3", "RO", "0.32", "E", "VS1", "3000", "-10" }), company);
        // Only the first two rows are kept: the import stops at the text carat, leaving "BAD" and
        // the row after it out, and marks the history STATUS 0.
        Assert.Equal(2L, Convert.ToInt64(Db.Scalar("SELECT COUNT(*) FROM IMPORT_STOCK WHERE PACKET_NO IN (@a, @d, @b, 'BAD')", ("@a", good), ("@d", dash), ("@b", after))));
        Assert.Equal(0, Convert.ToInt32(Db.Scalar("SELECT STATUS FROM EXCEL_UPLOAD_HISTORY WHERE FILE_NAME = @f", ("@f", file))));

        string html = await (await site.Get("Admin/ImportStock.aspx")).Content.ReadAsStringAsync();
        // The same file name again is refused even with a header-only sheet. Excel type 0 is
        // refused before any file is read.
        html = await site.Submit("Admin/ImportStock.aspx", html, "btnLoadStock", new Dictionary<string, string> { ["ddlType"] = "1" }, ("ExcelFileUpload", file, Adm.Workbook(Headers)));
        Assert.Contains("Excel already uploaded.", html);
        html = await site.Submit("Admin/ImportStock.aspx", html, "btnLoadStock", new Dictionary<string, string> { ["ddlType"] = "0" });
        Assert.Contains("Please select excel type", html);
    }

    [Fact]
    public async Task ExclusiveStonesAreImportedOnceFromExcel2003SheetsOnly()
    {
        var site = await Adm.LogIn();
        string first = "X" + Adm.Id(), second = "X" + Adm.Id();
        string html = await (await site.Get("Admin/ImportExclusiveStone.aspx")).Content.ReadAsStringAsync();
        // An .xlsx is refused and, as the next check shows, is not left in the Stock folder.
        Assert.Contains("Select Excel[2003] .xls File only.", await site.Submit("Admin/ImportExclusiveStone.aspx", html, "btnImport", null, ("fuStockFile", "stones.xlsx", Adm.Workbook(new[] { "PACKET_NO" }, new[] { first }))));
        Assert.Equal(HttpStatusCode.NotFound, (await site.Get("Stock/stones.xlsx")).StatusCode);
        // The same two-stone .xls is imported twice with the same page HTML, yet only two rows
        // exist afterwards.
        for (int i = 0; i < 2; i++)
            Assert.Contains("Records uploaded sucessfully.", await site.Submit("Admin/ImportExclusiveStone.aspx", html, "btnImport", null,
                ("fuStockFile", "stones.xls", Adm.Xls(new[] { "PACKET_NO" }, new[] { first }, new[] { second }))));
        Assert.Equal(2L, Convert.ToInt64(Db.Scalar("SELECT COUNT(*) FROM EXCLUSIVE_STONES WHERE PACKET_NO IN (@a, @b)", ("@a", first), ("@b", second))));
        string list = await site.PmGet("Admin/ImportExclusiveStone.aspx/GetExclusiveStones");
        Assert.Contains(first, list);
        Assert.Contains(second, list);
    }

    [Fact]
    public async Task RapnetPolicySheetNeedsItsColumnsAndAPolicyIsRemoved()
    {
        var site = await Adm.LogIn();
        string html = await (await site.Get("Admin/RapnetPolicy.aspx")).Content.ReadAsStringAsync();
        var insert = new Dictionary<string, string> { ["InsertStock"] = "on" };
        // A sheet missing RAP_REPORT_NO and RAP_DISC_PER is refused with those names listed.
        string answer = await site.Submit("Admin/RapnetPolicy.aspx", html, "BtnUploadStock", insert, ("RapExcelFileUpload", Adm.Id() + ".xlsx", Adm.Workbook(new[] { "RAP_PACKET_NO", "RAP_STAGE" }, new[] { "P1", "HOLD" })));
        Assert.Contains("RAP_REPORT_NO,RAP_DISC_PER Columns Not found in Excel.", answer);
        // Without the InsertStock checkbox field posted, no action is chosen and the page asks for
        // one.
        answer = await site.Submit("Admin/RapnetPolicy.aspx", answer, "BtnUploadStock", null, ("RapExcelFileUpload", Adm.Id() + ".xlsx", Adm.Workbook(new[] { "RAP_PACKET_NO" })));
        Assert.Contains("Please select action.", answer);

        string packet = "P" + Adm.Id();
        Db.Scalar("INSERT INTO RAP_POLICY (RAP_PACKET_NO, RAP_REPORT_NO, RAP_DISC_PER, RAP_STAGE) VALUES (@p, 'R9', -12, 'AVAILABLE')", ("@p", packet));
        Assert.Contains(packet, await (await site.Get("Admin/RapnetPolicy.aspx")).Content.ReadAsStringAsync());
        // A session that is not logged in gets "Fail". The admin's call answers a list without the
        // packet, and the row is gone.
        Assert.Equal("Fail", await new Site().Pm("Admin/RapnetPolicy.aspx/DeleteStonePolicy", new { PACKET_NOS = packet }));
        Assert.DoesNotContain(packet, await site.Pm("Admin/RapnetPolicy.aspx/DeleteStonePolicy", new { PACKET_NOS = packet }));
        Assert.Equal(0L, Convert.ToInt64(Db.Scalar("SELECT COUNT(*) FROM RAP_POLICY WHERE RAP_PACKET_NO = @p", ("@p", packet))));
    }

    [Theory]
    [InlineData(".xlsx")]
    [InlineData(".xls")]
    public async Task RapnetPolicySheetBecomesPolicies(string extension)
    {
        var site = await Adm.LogIn();
        string packet = "P" + Adm.Id(), html = await (await site.Get("Admin/RapnetPolicy.aspx")).Content.ReadAsStringAsync();
        var insert = new Dictionary<string, string> { ["InsertStock"] = "on" };
        var rows = new[] { new[] { "RAP_PACKET_NO", "RAP_REPORT_NO", "RAP_DISC_PER", "RAP_STAGE" }, new[] { packet, "R1", "-20", "AVAILABLE" } };
        // The upload loads the sheet, and a second post with BtnUploadsStock, using the HTML that
        // the upload answered with, writes the policies.
        html = await site.Submit("Admin/RapnetPolicy.aspx", html, "BtnUploadStock", insert, ("RapExcelFileUpload", Adm.Id() + extension,
            extension == ".xls" ? Adm.Xls(rows) : Adm.Workbook(rows)));
        await site.Submit("Admin/RapnetPolicy.aspx", html, "BtnUploadsStock", insert);
        Assert.Equal("R1", Db.Scalar("SELECT RAP_REPORT_NO FROM RAP_POLICY WHERE RAP_PACKET_NO = @p", ("@p", packet)));
    }

    [Fact]
    public async Task RapaportPriceSheetReplacesThePrices()
    {
        var site = await Adm.LogIn();
        // A row that the price sheet does not hold, so the replacement can be seen to remove it.
        Db.Scalar("INSERT INTO RAPAPORT (SHAPE, COLOR, PURITY, FROM_WEIGHT, TO_WEIGHT, RATE) VALUES ('HEART', 'Z', 'I3', 9, 10, 1)");
        string html = await (await site.Get("Admin/RapPriceUpdate.aspx")).Content.ReadAsStringAsync();
        await site.Submit("Admin/RapPriceUpdate.aspx", html, "btnUpdatePrice");
        Assert.Equal(0L, Convert.ToInt64(Db.Scalar("SELECT COUNT(*) FROM RAPAPORT WHERE SHAPE = 'HEART'")));
        // Afterwards the table is expected to hold six rows, including the PEAR row checked here,
        // all dated today.
        Assert.Equal("6|PEAR|G|VS2|78.00", Db.Scalar("SELECT CONCAT((SELECT COUNT(*) FROM RAPAPORT), '|', SHAPE, '|', COLOR, '|', PURITY, '|', RATE) FROM RAPAPORT WHERE SHAPE = 'PEAR' AND FROM_WEIGHT = 1"));
        Assert.Equal(DateTime.Today, Convert.ToDateTime(Db.Scalar("SELECT MAX(TRANS_DATE) FROM RAPAPORT")));
    }

    [Fact]
    public async Task CustomersOnTheLogInMailListAreMailedOnce()
    {
        var site = await Adm.LogIn();
        await Adm.MailSetup(site, "Excel Download");
        string to = Adm.Id() + "@customer.example";
        // A customer on the log-in mail list, not yet mailed.
        Db.Scalar("INSERT INTO LOGIN_EMAIL (USER_NAME, PASSWORD, EMAIL, DISPLAY_NAME) VALUES ('old', 'pw9', @e, 'Old Customer')", ("@e", to));
        string html = await (await site.Get("Admin/EmailSend.aspx")).Content.ReadAsStringAsync();
        await site.Submit("Admin/EmailSend.aspx", html, "btnSendEmail");
        Assert.Contains("Password :pw9", (await Adm.Mail(to)).Replace("=\r\n", ""));
        // After the send the row's FLAG becomes 1.
        Assert.Equal(1, Convert.ToInt32(Db.Scalar("SELECT FLAG FROM LOGIN_EMAIL WHERE EMAIL = @e", ("@e", to))));
    }
}
