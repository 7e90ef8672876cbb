/*
 * Page code-behind whose Page_Load handler is empty, so no server-side work runs on load.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using MainWebsite.DataClass;
using System.Data.OleDb;

public partial class User_savedsearchcriteria : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {

    }
}
