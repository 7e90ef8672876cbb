/*
 * Backs an ASP.NET page whose Page_Load handler runs no code on any request.
 */
using MainWebsite;
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

public partial class AdvanceCertiBack : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        
    }
}
