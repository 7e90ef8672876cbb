/*
 * Session-enabled admin page whose Page_Load is empty; each page instance creates its own
 * PribevioSqlDB object when constructed.
 */
using MainWebsite;
using System;
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class Admin_GeneralMaster : Page, IRequiresSessionState
{
    private PribevioSqlDB objDB = new PribevioSqlDB();

    protected void Page_Load(object sender, EventArgs e)
    {
    }
}
