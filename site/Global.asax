<%@ Application Inherits="ASP.global_asax" ClassName="SiteApplication" Language="C#" %>
<script runat="server">
    // Mono: a Response.End or Response.Redirect whose abort a page's own catch takes leaves the abort pending on this
    // pooled thread, where it would fall on the next request, task or timer run; clear it at the end of the request.
    void Application_EndRequest(object sender, EventArgs e)
    {
        if ((System.Threading.Thread.CurrentThread.ThreadState & System.Threading.ThreadState.AbortRequested) != 0)
            System.Threading.Thread.ResetAbort();
    }
</script>
