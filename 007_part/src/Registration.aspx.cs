/*
 * Code-behind for an ASP.NET Web Forms page whose only member here, Page_Load, has an empty body,
 * so this file runs no code when the page loads.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using System.Web.Services;
using System.Web.Configuration;
using System.Web.Script.Services;
using System.Web.Script.Serialization;
using MainWebsite;


public partial class Registration : System.Web.UI.Page
{
    
    protected void Page_Load(object sender, EventArgs e)
    {

        
    }

    

    
    
}
