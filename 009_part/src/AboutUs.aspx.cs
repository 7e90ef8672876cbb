/*
 * Code-behind for a static page; loading it runs no server-side logic.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class AboutUs : System.Web.UI.Page
{
  /// <summary>
  /// Empty handler, so each request renders without this class doing any work.
  /// </summary>
  protected void Page_Load(object sender, EventArgs e)
  {
  }
}
