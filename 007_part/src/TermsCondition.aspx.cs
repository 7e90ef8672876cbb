/*
 * Code-behind for a page with no server-side behavior, since Page_Load is empty.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using MainWebsite;

public partial class User_TermsCondition : System.Web.UI.Page
{ 
    protected void Page_Load(object sender, EventArgs e)
    { 
    }
}
