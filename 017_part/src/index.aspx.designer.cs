public partial class index
{
    protected global::System.Web.UI.WebControls.DropDownList ddlLanguage;
    protected global::System.Web.UI.HtmlControls.HtmlForm form2;
}
