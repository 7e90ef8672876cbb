// Stands in for the HTML5 server controls of .NET 4.5's System.Web that Mono 6.8's System.Web lacks
// (System.Web.UI.HtmlControls.HtmlIframe, HtmlVideo), which the stone and certificate pages declare.
// Markup declares them as <h:HtmlIframe runat="server"> with
// <%@ Register TagPrefix="h" Namespace="System.Web.UI.HtmlControls" Assembly="MainWebsite" %>.
namespace System.Web.UI.HtmlControls
{
    public class HtmlIframe : HtmlContainerControl
    {
        public HtmlIframe() : base("iframe") { }
        public string Src { get { return Attributes["src"] ?? ""; } set { Attributes["src"] = value; } }
    }

    public class HtmlVideo : HtmlContainerControl
    {
        public HtmlVideo() : base("video") { }
        public string Src { get { return Attributes["src"] ?? ""; } set { Attributes["src"] = value; } }
    }
}
