/*
 * Drives the public site over HTTP as a browser or its page scripts would, one Site session per
 * scenario, and checks both the answer and what the request left behind. Page methods are called
 * with a JSON body and, for form-style methods, a query string; their "d" value comes back as
 * text. Side effects are checked by polling the mail folder for a message to an address with a
 * given subject and by querying the database tables directly. Every test makes its own addresses,
 * show names and country names, so rows and mails from earlier runs or other tests do not match.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xunit;

/// <summary>The public site: forgot password, language, sign-up, e-mail verification, KYC, contact, appointments, info pages.</summary>
public class PublicSiteTests
{
    /// <summary>
    /// Resolved from the test binaries' folder four levels up into run/mail; if the folder does not
    /// exist, Mail sees no files and keeps polling until it gives up.
    /// </summary>
    static readonly string MailDir = Path.Combine(AppContext.BaseDirectory, "../../../../run/mail");

    /// <summary>The raw text of the mail to <paramref name="to"/> with this subject, as the SMTP stand-in kept it (null if none).</summary>
    static async Task<string> Mail(string to, string subject)
    {
        // Polls up to 20 rounds 250 ms apart, about 5 seconds, so a mail written shortly after the
        // request is still found.
        for (int i = 0; i < 20; i++)
        {
            foreach (var json in Directory.Exists(MailDir) ? Directory.GetFiles(MailDir, "*.json") : new string[0])
            {
                // The address must equal one entry of the "to" array exactly, since the comparison
                // is ordinal and case-sensitive; a file without a "to" property makes GetProperty
                // throw.
                if (!JsonDocument.Parse(File.ReadAllText(json)).RootElement.GetProperty("to").EnumerateArray().Any(t => t.GetString() == to)) continue;
                // The message text sits next to its metadata under the same base name with the
                // .eml extension.
                string eml = File.ReadAllText(Path.ChangeExtension(json, ".eml"));
                // The subject is matched as a prefix of the header, so "Regarding login
                // credentials" also finds "Regarding login credentials request for Rallerex
                // Diamonds Web Portal.".
                if (eml.Contains("Subject: " + subject)) return eml;
            }
            await Task.Delay(250);
        }
        // Reached only after every round missed; a test that expects no mail therefore waits the
        // full window.
        return null;
    }

    /// <summary>The "d" of a page method's answer, as text.</summary>
    static async Task<string> Call(Site site, string path, object args, Dictionary<string, string> query = null)
    {
        // The query is form-encoded; for example, Insert=0 and txtFirstName=Ann give
        // "?Insert=0&txtFirstName=Ann".
        string url = path + (query == null ? "" : "?" + new FormUrlEncodedContent(query).ReadAsStringAsync().Result);
        // ASP.NET page methods wrap their return value in an object under "d".
        var d = JsonDocument.Parse(await site.PageMethod(url, JsonSerializer.Serialize(args))).RootElement.GetProperty("d");
        // Strings are unwrapped, while numbers, arrays and objects come back as raw JSON text,
        // which the list checks search with Contains.
        return d.ValueKind == JsonValueKind.String ? d.GetString() : d.ToString();
    }

    /// <summary>
    /// Twelve hex characters of a new GUID under the reserved .example domain give an address no
    /// earlier run has used.
    /// </summary>
    static string NewEmail() => Guid.NewGuid().ToString("N").Substring(0, 12) + "@test.example";

    [Fact]
    public async Task ForgotPasswordMailsTheLoginDetails()
    {
        string email = Db.NewUser();
        Assert.Equal("SEND", await Call(new Site(), "index.aspx/ForgetPassword", new { EMAIL_ID = email }));
        string mail = await Mail(email, "Regarding login credentials request for Rallerex Diamonds Web Portal.");
        // The mail carries the password in plain text, the same "secret" that Site.LogIn uses by
        // default.
        Assert.Contains("Password: secret", mail);
        Assert.Contains("From: \"Rallerex Diamonds\" <sales@rallerex.example>", mail);
    }

    [Fact]
    public async Task ForgotPasswordRefusesUnknownAndInactiveAccounts()
    {
        string inactive = Db.NewUser(status: 0);
        // Login.aspx exposes the same method; an address never registered gets FAIL.
        Assert.Equal("FAIL", await Call(new Site(), "Login.aspx/ForgetPassword", new { EMAIL_ID = NewEmail() }));
        Assert.Equal("FAIL", await Call(new Site(), "index.aspx/ForgetPassword", new { EMAIL_ID = inactive }));
        // The shorter subject prefix covers the full credentials subject, so no credentials mail
        // of any kind went to the inactive account.
        Assert.Null(await Mail(inactive, "Regarding login credentials"));
    }

    [Fact]
    public async Task LanguageListsSetTheCultureCookie()
    {
        // The home page names its list plainly, while AboutUs.aspx, built on a master page, posts
        // it under the ctl00$ prefix.
        foreach (var (page, list) in new[] { ("index.aspx", "ddlLanguage"), ("AboutUs.aspx", "ctl00$ddlLanguage") })
        {
            var site = new Site();
            string html = await (await site.Get(page)).Content.ReadAsStringAsync();
            // Naming the list as __EVENTTARGET makes the server handle the request as that list's
            // change postback.
            var form = new Dictionary<string, string> { ["__EVENTTARGET"] = list, ["__EVENTARGUMENT"] = "", [list] = "fr-FR" };
            // Copies __VIEWSTATE and any hidden field whose name starts with it; the pattern needs
            // the attributes in the order type, name, id, value.
            foreach (Match m in Regex.Matches(html, "<input type=\"hidden\" name=\"(__VIEWSTATE\\w*)\" id=\"[^\"]*\" value=\"([^\"]*)\""))
                form[m.Groups[1].Value] = WebUtility.HtmlDecode(m.Groups[2].Value);
            var answer = await site.Http.PostAsync(page, new FormUrlEncodedContent(form));
            Assert.Equal(HttpStatusCode.OK, answer.StatusCode);
            Assert.Equal("fr-FR", site.Cookies.GetCookies(new Uri(Site.Root))["CultureInfo"].Value);
        }
        // The next request runs in the chosen culture, which the home page selects in its list.
        var again = new Site();
        // Setting the cookie by hand, with no postback, shows that the cookie alone picks the
        // culture.
        again.Cookies.Add(new Uri(Site.Root), new Cookie("CultureInfo", "fr-FR"));
        Assert.Contains("<option selected=\"selected\" value=\"fr-FR\">", await (await again.Get("index.aspx")).Content.ReadAsStringAsync());
    }

    /// <summary>
    /// Sent as the query string of RegisterUser while the JSON body stays empty; the ISD code "91"
    /// and the number "98200" are expected to be stored as "91-98200".
    /// </summary>
    static Dictionary<string, string> SignUpForm(string email, long salesman) => new()
    {
        ["Insert"] = "0", ["txtFirstName"] = "Ann", ["txtLastName"] = "Lee", ["txtDisplayName"] = "Ann", ["txtCompanyName"] = "Gems Co",
        ["txtEmailID"] = email, ["txtPassword"] = "pw1", ["txtISDMobileNo"] = "91", ["txtMobileNo"] = "98200", ["Country"] = "India",
        ["SalesPerson"] = salesman.ToString(), ["IsBroker"] = "No", ["CompanyDesc"] = "Jewels",
    };

    [Fact]
    public async Task SignUpAddsACustomerWaitingForApprovalAndMailsThem()
    {
        var site = new Site();
        Assert.Contains("txtEmailID", await (await site.Get("signup.aspx")).Content.ReadAsStringAsync());
        string salesman = Db.NewUser("SALESMAN"), email = NewEmail();
        Assert.Equal("success", await Call(site, "jquerypagemethod.aspx/RegisterUser", new { }, SignUpForm(email, Db.UserId(salesman))));

        // Expects the new row to hold STATUS 5, the hyphen-joined mobile number and the chosen
        // salesman's id.
        Assert.Equal(5, Convert.ToInt32(Db.Scalar("SELECT STATUS FROM USER_MAS WHERE EMAIL_ID = @e AND MOBILE_NO = '91-98200' AND SALESMAN_CODE = @s", ("@e", email), ("@s", Db.UserId(salesman)))));
        Assert.Contains("User/VerifiedEmailID.aspx?ID=" + email, await Mail(email, "Regarding your registration on Rallerex website"));
        // The salesman gets a mail under the same subject, naming the customer, the company and
        // "Test User".
        Assert.Contains("Ann Lee,Gems Co having Test User as a salesperson has registered", await Mail(salesman, "Regarding your registration on Rallerex website"));
        Assert.Contains("Thank you for registering with our website", await (await site.Get("ThankYou.aspx?m=signup")).Content.ReadAsStringAsync());
        // The new account exists but is refused at login until an admin grants permission.
        Assert.Equal("To Login, You Required Permission from Admin.", await site.LogIn(email, "pw1"));
    }

    [Fact]
    public async Task SignUpRefusesARegisteredEmailAndAFormWithoutTheBrokerChoice()
    {
        var site = new Site();
        string taken = Db.NewUser(), email = NewEmail();
        long salesman = Db.UserId(Db.NewUser("SALESMAN"));
        // CheckExistEmailId answers "1" for a registered address and "0" otherwise.
        Assert.Equal("1", await Call(site, "jquerypagemethod.aspx/CheckExistEmailId", new { EmailId = taken }));
        Assert.Equal("0", await Call(site, "jquerypagemethod.aspx/CheckExistEmailId", new { EmailId = email }));
        Assert.Equal("Exist", await Call(site, "jquerypagemethod.aspx/RegisterUser", new { }, SignUpForm(taken, salesman)));

        var form = SignUpForm(email, salesman);
        form.Remove("IsBroker");
        // Dropping IsBroker makes the method answer "fail", and the count below proves that no row
        // was written.
        Assert.Equal("fail", await Call(site, "jquerypagemethod.aspx/RegisterUser", new { }, form));
        Assert.Equal(0L, Convert.ToInt64(Db.Scalar("SELECT COUNT(*) FROM USER_MAS WHERE EMAIL_ID = @e", ("@e", email))));
    }

    [Fact]
    public async Task SignUpListsAndOtpComeFromTheDatabase()
    {
        var site = new Site();
        // A random country name keeps the Contains check from matching a country added by another
        // run.
        string salesman = Db.NewUser("SALESMAN"), email = NewEmail(), country = "C" + Guid.NewGuid().ToString("N").Substring(0, 8);
        Db.Scalar("INSERT INTO COUNTRY_MAS (COUNTRY_NAME) VALUES (@c)", ("@c", country));
        object id = Db.Scalar("SELECT COUNTRY_ID FROM COUNTRY_MAS WHERE COUNTRY_NAME = @c", ("@c", country));
        // The state hangs off the new country's id, which GetState_City must use to find it.
        Db.Scalar("INSERT INTO STATE_MAS (COUNTRY_ID, STATE_NAME) VALUES (@c, 'Gujarat')", ("@c", id));

        string lists = await Call(site, "jquerypagemethod.aspx/GetListValue", new { });
        Assert.Contains(salesman, lists);
        Assert.Contains(country, lists);
        Assert.Contains("Gujarat", await Call(site, "jquerypagemethod.aspx/GetState_City", new { Country_ID = id.ToString(), State_ID = "-1" }));

        Assert.Equal("SUCCESS", await Call(site, "jquerypagemethod.aspx/SendOTP", new { EmailId = email, CustomerName = "Ann", CompanyName = "Gems Co" }));
        // The OTP is read back from its table so the mail can be matched against the exact code.
        string otp = Convert.ToString(Db.Scalar("SELECT OTP FROM TBL_REGI_OTP WHERE EMAIL_ID = @e", ("@e", email)));
        Assert.Contains("Your OTP is <span style='font-weight: bolder;font-size: 15px;'>" + otp, await Mail(email, "Validate OTP for Web registration on Rallerex website"));
    }

    [Fact]
    public async Task VerificationLinkStampsTheEmailAsVerified()
    {
        var site = new Site();
        string email = Db.NewUser();
        Assert.Contains("VerifiedEmailID.aspx/GetUserID", await (await site.Get("User/VerifiedEmailID.aspx?ID=" + email)).Content.ReadAsStringAsync());
        Assert.Equal(Db.UserId(email).ToString(), await Call(site, "User/VerifiedEmailID.aspx/GetUserID", new { EmailId = email }));
        // The "as DateTime?" cast gives null for a database null, so NotNull means the verify date
        // was written.
        Assert.NotNull(Db.Scalar("SELECT EMAIL_VERIFY_DATE FROM USER_MAS WHERE EMAIL_ID = @e", ("@e", email)) as DateTime?);
        // An address with no account yields an empty string.
        Assert.Equal("", await Call(site, "User/VerifiedEmailID.aspx/GetUserID", new { EmailId = NewEmail() }));
    }

    [Fact]
    public async Task KycFormSavesTheCompanyItsOwnersAndTheSignedForm()
    {
        var site = new Site();
        Assert.Equal(HttpStatusCode.OK, (await site.Get("NewKYCRegistration.aspx")).StatusCode);
        string email = NewEmail();
        // Owner fields carry a numeric suffix, so owner 1 is OWNER_NAME_1 and ID_CARD_1; the
        // answer is the new sequence number, used below to find both the company row and its owner
        // row.
        string seq = await Call(site, "NewKYCRegistration.aspx/KYCRegistration", new { }, new Dictionary<string, string>
            { ["KYC_TYPE"] = "Company", ["COMP_NAME"] = "Gems Co", ["EMAIL_ID"] = email, ["ZIP"] = "400001", ["OWNER_NAME_1"] = "Ann", ["ID_CARD_1"] = "ann.pdf" });
        // The ZIP field is stored in PIN_CODE.
        Assert.Equal("Gems Co 400001", Db.Scalar("SELECT CONCAT(COMP_NAME, ' ', PIN_CODE) FROM KYC_INFO WHERE SEQ_NO = @s AND EMAIL_ID = @e", ("@s", seq), ("@e", email)));
        Assert.Equal("ann.pdf", Db.Scalar("SELECT ID_CARD FROM KYC_OWNER WHERE P_SEQ_NO = @s AND OWNER_NAME = 'Ann'", ("@s", seq)));

        Assert.Equal("KYC UPLOADED", await Call(site, "NewKYCRegistration.aspx/UploadKycForm", new { EmailID = email, FilePath = "kyc.pdf" }));
        Assert.Equal("kyc.pdf", Db.Scalar("SELECT KYC_RECEIVED FROM KYC_INFO WHERE SEQ_NO = @s", ("@s", seq)));
        // An address with no KYC record gets an empty answer.
        Assert.Equal("", await Call(site, "NewKYCRegistration.aspx/UploadKycForm", new { EmailID = NewEmail(), FilePath = "kyc.pdf" }));

        // The body is raw JSON here, not built by Call, because the answer is a document rather
        // than a "d" wrapper.
        var word = await site.Http.PostAsync("NewKYCRegistration.aspx/HTMLTODOC", new StringContent("{\"HTML\":\"<p>Gems Co</p>\"}", System.Text.Encoding.UTF8, "application/json"));
        Assert.Equal("application/msword", word.Content.Headers.ContentType.MediaType);
        Assert.StartsWith("<p>Gems Co</p>", await word.Content.ReadAsStringAsync());
    }

    [Fact]
    public async Task ContactUsShowsTheCompanyAndMailsTheInquiry()
    {
        var site = new Site();
        Assert.Contains("lblcompany\">Rallerex Diamonds</span>", await (await site.Get("contact.aspx")).Content.ReadAsStringAsync());
        string email = NewEmail(), admin = Db.NewUser("ADMIN");
        Assert.Equal("Success", await Call(site, "jquerypagemethod.aspx/SaveContactUs", new
            { ITYPE = "Inquiry", NAME_OF_PERSON = "Bob", NAME_OF_COMPANY = "Bob Co", ADDRESS = "Street 1", EMAIL_ID = email, CONTACT_NO = "123", PARTICULARS = "Pink stones?" }));
        Assert.Equal("Pink stones?", Db.Scalar("SELECT COMMENTS FROM INQUIRY WHERE EMAIL_ID = @e AND TYPE = 'Inquiry'", ("@e", email)));
        Assert.Contains("Dear Bob,", await Mail(email, "Regarding your feedback on Rallerex website"));
        Assert.Contains("Comments :Pink stones?", await Mail(admin, "Regarding your feedback on Rallerex website"));
    }

    [Fact]
    public async Task AppointmentRequestIsSavedAndMailed()
    {
        var site = new Site();
        string show = "Show " + Guid.NewGuid().ToString("N").Substring(0, 8), email = NewEmail(), salesman = Db.NewUser("SALESMAN");
        // Every other show is deactivated so this one is the only active show.
        Db.Scalar("UPDATE SHOW_MASTER SET ACTIVE = 0; INSERT INTO SHOW_MASTER (SHOW_NAME, BOOTH_NUMBER, FROM_DATE, TO_DATE, ACTIVE) VALUES (@s, 'B12', '2030-03-01', '2030-03-05', 1);" +
                  "INSERT INTO PARA_VALUE_MAS (PARA_TYPE_SEQ, PARA_VALUE, IS_ACTIVE) VALUES (1, @s, 1)", ("@s", show));
        Assert.Contains("lblShowName\">" + show, await (await site.Get("appointment.aspx")).Content.ReadAsStringAsync());
        Assert.Contains(show, await Call(site, "jquerypagemethod.aspx/GetAppointmentFor", new { }));

        Assert.Equal("Saved", await Call(site, "jquerypagemethod.aspx/InsertAppointment", new { }, new Dictionary<string, string>
        {
            ["Name"] = "Bob", ["CompanyName"] = "Bob Co", ["EmailID"] = email, ["AppointmentFor"] = show, ["Purpose"] = "Pairs",
            ["SuitableDate"] = "02-03-2030", ["SuitableTime"] = "11:00", ["SalesPerson"] = "Test User", ["SalesPersonID"] = Db.UserId(salesman).ToString(),
        }));
        // The posted date "02-03-2030" is read as day-month-year and stored as 2030-03-02, so with
        // time 11:00 the row reads "2030-03-02 11:00 P".
        Assert.Equal("2030-03-02 11:00 P", Db.Scalar("SELECT CONCAT(DATE_FORMAT(APPOINT_DATE, '%Y-%m-%d'), ' ', APPOINT_TIME, ' ', APPROVED_TYPE) FROM APPOINT_MAS WHERE EMAIL_ID = @e", ("@e", email)));
        Assert.NotNull(await Mail(email, "Regarding appointment with Rallerex Diamonds in " + show));
        Assert.Contains("A request for an appointment has been sent across by Bob, Bob Co", await Mail(salesman, "Regarding appointment with Rallerex Diamonds in " + show));
    }

    [Fact]
    public async Task InfoPagesShowInTheSiteMaster()
    {
        var site = new Site();
        // Each page name is paired with the heading it must show; Gmap shows "Map".
        foreach (var (page, title) in new[] { ("AboutUs", "About Us"), ("BiddingProcedure", "Bidding Procedure"), ("BusinessPolicy", "Business Policy"),
                     ("TermsAndCondition", "Terms And Condition"), ("businessModel", "Business Model"), ("Gmap", "Map") })
        {
            string html = await (await site.Get(page + ".aspx")).Content.ReadAsStringAsync();
            Assert.Contains("<h1>" + title + "</h1>", html);
            // While signed out, the master page offers a Sign In link.
            Assert.Contains(">Sign In</a>", html);
        }
        // Signed in, the master shows who it is.
        Assert.Equal("USER", await site.LogIn(Db.NewUser()));
        string signedIn = await (await site.Get("AboutUs.aspx")).Content.ReadAsStringAsync();
        Assert.Contains("Welcome,Test User", signedIn);
        Assert.Contains(">Sign Out</a>", signedIn);
    }
}
