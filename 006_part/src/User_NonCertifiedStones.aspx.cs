/*
 * Page code-behind for the non-certified stones view; its load handler does nothing, so the page
 * renders only its markup.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using MainWebsite;
using MainWebsite.DataClass;

using System.Net.Mail;

public partial class User_NonCertifiedStones : System.Web.UI.Page
{

    protected void Page_Load(object sender, EventArgs e)
    {
        
    }
}
