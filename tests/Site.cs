using System;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

/// <summary>A client of the running site with its own cookie container (one session).</summary>
public class Site
{
    public const string Root = "http://127.0.0.1:8080/";
    public readonly CookieContainer Cookies = new CookieContainer();
    public readonly HttpClient Http;

    public Site()
    {
        Http = new HttpClient(new HttpClientHandler { CookieContainer = Cookies, AllowAutoRedirect = false })
        { BaseAddress = new Uri(Root), Timeout = TimeSpan.FromSeconds(120) };
    }

    public async Task<HttpResponseMessage> Get(string path)
    {
        // The first request after a start compiles the pages; retry while the host is warming up.
        for (int i = 0; ; i++)
        {
            try { return await Http.GetAsync(path); }
            catch (HttpRequestException) when (i < 30) { await Task.Delay(1000); }
        }
    }

    /// <summary>Posts JSON to a page method (as the pages' scripts do) and returns the raw answer.</summary>
    public async Task<string> PageMethod(string path, string json)
    {
        var answer = await Http.PostAsync(path, new StringContent(json, Encoding.UTF8, "application/json"));
        return await answer.Content.ReadAsStringAsync();
    }
}
