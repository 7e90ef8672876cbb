using System.Net;
using System.Threading.Tasks;
using Xunit;

public class HomePageTests
{
    [Fact]
    public async Task HomePageShowsTheIndexPagesOwnControls()
    {
        var site = new Site();
        var answer = await site.Get("index.aspx");
        string html = await answer.Content.ReadAsStringAsync();
        Assert.Equal(HttpStatusCode.OK, answer.StatusCode);
        // Page_Load selected the request's culture (en-US, set by Application_BeginRequest) in the list.
        Assert.Contains("id=\"form2\"", html);
        Assert.Matches("<option selected=\"selected\" value=\"en-US\">", html);
    }
}
