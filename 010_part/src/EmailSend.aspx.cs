/*
 * Admin page that calls MailContext.SendCustomerLoginMail when the send button is clicked. Loading
 * and the reset button do nothing server-side, so all mail composition and delivery happen inside
 * MailContext.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using MainWebsite;
using System.Net.Mail;
using System.Net.NetworkInformation;
using MainWebsite.DataClass;
using MainWebsite.Page_Class;

public partial class Admin_EmailSend : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
        }
    }
    protected void btnSendEmail_Click(object sender, EventArgs e)
    {
        MailContext.SendCustomerLoginMail();
    }
    protected void btnReset_Click(object sender, EventArgs e)
    {
    }
}
