public partial class appointment
{
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl lblBoothNo;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl lblFrom;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl lblShowName;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl lblTo;
}
