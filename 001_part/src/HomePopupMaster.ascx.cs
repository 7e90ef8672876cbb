/*
 * Code-behind for a web user control that adds no server-side logic of its own.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class UserControl_HomePopupMaster : System.Web.UI.UserControl
{
    /// <summary>
    /// Runs on every request, postbacks included, and does nothing.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {

    }
}
