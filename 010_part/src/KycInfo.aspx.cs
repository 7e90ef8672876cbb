/*
 * Code-behind class for the KycInfo admin page; its load handler runs no code, so this class adds
 * no behaviour.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using MainWebsite;
using MainWebsite.WebLib;
using System.Web.Services;
using Newtonsoft.Json;
using System.Data.SqlClient;
using System.Web.Configuration;

public partial class Admin_KycInfo : System.Web.UI.Page
{
    /// <summary>
    /// Runs on each request, postbacks included, and changes no page state.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        
    }
}
