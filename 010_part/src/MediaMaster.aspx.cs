/*
 * Code-behind class for the MediaMaster admin page, holding only an empty load handler.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Services;
using MainWebsite;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;



public partial class Admin_MediaMaster : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
    }
 
}
