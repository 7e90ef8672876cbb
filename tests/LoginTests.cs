/*
 * Drives the site over HTTP to check log-in, refused log-ins, the block-clients setting and
 * sign-out, reading page status and text and, through Db, the USER_LOG rows. Each test makes its
 * own Site and fresh users, so no log-in carries between tests. Parallel runs are off for the
 * whole assembly because one test rewrites Web.config, which changes the running site for every
 * test until it is restored.
 */
using System;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class LoginTests
{
    [Fact]
    public async Task CustomerLogsInAndReachesTheUserArea()
    {
        var site = new Site();
        string email = Db.NewUser();
        // The log-in answer comes back as text: "USER" for a customer, "ADMIN" for an admin, and
        // the site's message when it refuses.
        Assert.Equal("USER", await site.LogIn(email));

        var page = await site.Get("User/TermsCondition.aspx");
        string html = await page.Content.ReadAsStringAsync();
        Assert.Equal(HttpStatusCode.OK, page.StatusCode);
        Assert.Contains("Welcome,Test User", html);
        Assert.Contains("Sign Out", html);
        // The log-in opened a website log row for the user.
        Assert.Equal(1L, Convert.ToInt64(Db.Scalar("SELECT COUNT(*) FROM USER_LOG WHERE USER_ID = @u AND LOG_TYPE = 'WEBSITE' AND LOGOUT_TIME IS NULL", ("@u", Db.UserId(email)))));
    }

    [Fact]
    public async Task UserAreaSendsAVisitorWithoutASessionHome()
    {
        // A new Site has never logged in, so the user area must redirect.
        var page = await new Site().Get("User/TermsCondition.aspx");
        Assert.Equal(HttpStatusCode.Redirect, page.StatusCode);
        Assert.EndsWith("/index.aspx", page.Headers.Location.ToString());
    }

    [Fact]
    public async Task AdminLogsInToTheAdminArea()
    {
        var site = new Site();
        Assert.Equal("ADMIN", await site.LogIn(Db.NewUser("ADMIN")));
        var page = await site.Get("Admin/AdminHome.aspx");
        Assert.Equal(HttpStatusCode.OK, page.StatusCode);
        Assert.Contains("Welcome : Test User", await page.Content.ReadAsStringAsync());
    }

    [Fact]
    public async Task LoginIsRefusedAsTheCodeSays()
    {
        var site = new Site();
        Assert.Equal("Invalid Email ID or Password...!", await site.LogIn(Db.NewUser(), "wrong"));
        // An address with no user gets the same message as a wrong password.
        Assert.Equal("Invalid Email ID or Password...!", await site.LogIn("nobody@test.example"));
        Assert.Equal("To Login, You Required Permission from Admin.", await site.LogIn(Db.NewUser(status: 0)));
        Assert.Equal("Your Account has been Expired, Please Contact to Administrator.", await site.LogIn(Db.NewUser(expiredDaysAgo: 1)));
        // Refused log-ins leave the session without a user.
        Assert.Equal(HttpStatusCode.Redirect, (await site.Get("User/TermsCondition.aspx")).StatusCode);
    }

    [Fact]
    public async Task BlockedClientsSettingTurnsCustomersAway()
    {
        // Climbs four folders from the test output folder to the site, so this path depends on the
        // build output layout.
        string config = Path.Combine(AppContext.BaseDirectory, "../../../../site/Web.config");
        string original = File.ReadAllText(config);
        try
        {
            // Only this exact attribute text is replaced; if Web.config spells it otherwise,
            // nothing changes and the loop below fails after its 30 tries.
            File.WriteAllText(config, original.Replace("key=\"IS_BLOCK_CLIENTS\" value=\"N\"", "key=\"IS_BLOCK_CLIENTS\" value=\"Y\""));
            var site = new Site();
            string answer = null;
            // The site restarts after the config change, so the test polls once a second for up to
            // 30 seconds, ignoring errors from requests made while it restarts.
            for (int i = 0; i < 30 && answer != "BLOCKCLIENTS"; i++)
            {
                await Task.Delay(1000);
                try { answer = await site.LogIn(Db.NewUser()); } catch (Exception) { }
            }
            Assert.Equal("BLOCKCLIENTS", answer);
            Assert.Equal(HttpStatusCode.Redirect, (await site.Get("User/TermsCondition.aspx")).StatusCode);
            // Admins still log in while customers are blocked.
            Assert.Equal("ADMIN", await site.LogIn(Db.NewUser("ADMIN")));
        }
        finally
        {
            // Restores the file even when an assertion above fails, so later tests see the setting
            // as "N" again.
            File.WriteAllText(config, original);
        }
        // Wait until the site runs with the restored setting again.
        var again = new Site();
        // Waits for a customer log-in to succeed again, proving the site reloaded the restored
        // file before the next test runs.
        for (int i = 0; i < 30; i++)
        {
            await Task.Delay(1000);
            try { if (await again.LogIn(Db.NewUser()) == "USER") return; } catch (Exception) { }
        }
        // Reached only when none of the 30 tries logged a customer in.
        Assert.Fail("the site did not come back with IS_BLOCK_CLIENTS=N");
    }
}

public class SignOutTests
{
    [Fact]
    public async Task SigningOutOfTheUserAreaClosesTheLogRow()
    {
        var site = new Site();
        string email = Db.NewUser();
        Assert.Equal("USER", await site.LogIn(email));
        var page = await site.Get("User/TermsCondition.aspx");
        // Posts back to the page's lnkSignIn link, with the page's HTML passed so the post-back
        // can be built from it.
        var answer = await site.PostBack("User/TermsCondition.aspx", await page.Content.ReadAsStringAsync(), "lnkSignIn");

        Assert.Equal(HttpStatusCode.Redirect, answer.StatusCode);
        Assert.EndsWith("/index.aspx", answer.Headers.Location.ToString());
        Assert.Equal(0L, Convert.ToInt64(Db.Scalar("SELECT COUNT(*) FROM USER_LOG WHERE USER_ID = @u AND LOGOUT_TIME IS NULL", ("@u", Db.UserId(email)))));
        Assert.Equal(HttpStatusCode.Redirect, (await site.Get("User/TermsCondition.aspx")).StatusCode);
    }

    [Fact]
    public async Task SigningOutOfTheAdminAreaEndsTheSessionWhichClosesTheLogRow()
    {
        var site = new Site();
        string email = Db.NewUser("ADMIN");
        Assert.Equal("ADMIN", await site.LogIn(email));
        var page = await site.Get("Admin/AdminHome.aspx");
        var answer = await site.PostBack("Admin/AdminHome.aspx", await page.Content.ReadAsStringAsync(), "lnkSignIn");

        Assert.Equal(HttpStatusCode.Redirect, answer.StatusCode);
        // Ends in "/Index.aspx" with a capital I, unlike the user area; EndsWith compares
        // case-sensitively, so each area's own spelling is checked.
        Assert.EndsWith("/Index.aspx", answer.Headers.Location.ToString());
        // Session_End (run by Session.Abandon) closes the row.
        long open = -1;
        // Polls up to 20 times, 500 ms apart (about 10 s), for Session_End to close the row; open
        // starts at -1 so the query runs at least once.
        for (int i = 0; i < 20 && open != 0; i++)
        {
            await Task.Delay(500);
            open = Convert.ToInt64(Db.Scalar("SELECT COUNT(*) FROM USER_LOG WHERE USER_ID = @u AND LOGOUT_TIME IS NULL", ("@u", Db.UserId(email))));
        }
        Assert.Equal(0L, open);
        Assert.Equal(HttpStatusCode.Redirect, (await site.Get("Admin/AdminHome.aspx")).StatusCode);
    }
}
