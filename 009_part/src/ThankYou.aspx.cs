/*
 * Shows a registration thank-you message on first load when the query string carries m=signup.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class ThankYou : System.Web.UI.Page
{
  protected void Page_Load(object sender, EventArgs e)
  {
    // The indexer yields null for a missing key, so the null test must come before ToString; any
    // other m value leaves the label unchanged.
    if (!IsPostBack && Request.QueryString["m"] != null && Request.QueryString["m"].ToString() == "signup")
    {
      // The text holds HTML tags, which the label renders as markup.
      lblMsg.Text = "<h5>Thank you for registering with our website,<br> We will get back to you shortly <h5/><br/>";
    }
  }
}
