/*
 * Code-behind for a web user control whose server-side code is only an empty load handler.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class UserControl_KycForm : System.Web.UI.UserControl
{
    /// <summary>
    /// Nothing happens here, so the control's output depends on its markup alone.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {

    }
}
