/*
 * Admin home page code-behind with no server-side logic: the empty Page_Load leaves rendering
 * entirely to the markup.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using MainWebsite;
using MainWebsite.WebLib;
using MainWebsite.DataClass;

public partial class Admin_AdminHome : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {

    }
}
