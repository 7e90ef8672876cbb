/*
 * Page with one JSON page method that returns the client quote list for the user id stored in
 * session.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.Services;
using System.Web.Script.Services;
using MainWebsite.DataClass;

public partial class User_ClientQuoteList : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
    }

    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    [WebMethod(EnableSession = true)]
    public static string GetClientQuoteList()
    {
        // A missing USER_ID session entry becomes an empty string, not null, before it reaches
        // DataQuery.
        return DataQuery.GetClientQuoteList(Convert.ToString(HttpContext.Current.Session["USER_ID"]));
    }
}
