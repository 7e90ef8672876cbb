using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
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

    /// <summary>Logs in through the home page's UserLogIn page method and returns its answer.</summary>
    public async Task<string> LogIn(string email, string password = "secret")
    {
        string answer = await PageMethod("index.aspx/UserLogIn",
            "{\"UserName\":\"" + email + "\",\"Password\":\"" + password + "\",\"UserType\":\"USER\"}");
        return System.Text.Json.JsonDocument.Parse(answer).RootElement.GetProperty("d").GetString();
    }

    /// <summary>Posts a page back as a click on the control whose id ends in <paramref name="control"/>.</summary>
    public async Task<HttpResponseMessage> PostBack(string path, string html, string control)
    {
        string target = Regex.Match(html, "([A-Za-z0-9_$]*" + control + ")&#39;").Groups[1].Value;
        var form = new Dictionary<string, string> { ["__EVENTTARGET"] = target, ["__EVENTARGUMENT"] = "" };
        foreach (Match m in Regex.Matches(html, "<input type=\"hidden\" name=\"(__[A-Z]+)\" id=\"[^\"]*\" value=\"([^\"]*)\""))
            if (m.Groups[1].Value != "__EVENTTARGET" && m.Groups[1].Value != "__EVENTARGUMENT") form[m.Groups[1].Value] = WebUtility.HtmlDecode(m.Groups[2].Value);
        return await Http.PostAsync(path, new FormUrlEncodedContent(form));
    }

    /// <summary>Posts JSON to a page method (as the pages' scripts do) and returns the raw answer.</summary>
    public async Task<string> PageMethod(string path, string json)
    {
        var answer = await Http.PostAsync(path, new StringContent(json, Encoding.UTF8, "application/json"));
        return await answer.Content.ReadAsStringAsync();
    }
}
