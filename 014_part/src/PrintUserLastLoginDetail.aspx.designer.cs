public partial class PrintUserLastLoginDetail
{
    protected global::System.Web.UI.WebControls.Button btnClick;
    protected global::System.Web.UI.WebControls.Label lblUI;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl printSec;
}
