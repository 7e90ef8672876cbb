/*
 * Admin page code-behind with an empty Page_Load and no server logic.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using MainWebsite;

public partial class Admin_NewColumnSettings : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {

    }
}
