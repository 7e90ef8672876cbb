public partial class CheckVideoStatus
{
    protected global::System.Web.UI.WebControls.Button Button2;

    protected global::System.Web.UI.HtmlControls.HtmlGenericControl lblMsg;

    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}
