public partial class FILERENAME
{
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}
