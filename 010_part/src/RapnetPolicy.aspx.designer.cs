public partial class Admin_RapnetPolicy
{
    protected global::System.Web.UI.WebControls.CheckBox DeleteStock;
    protected global::System.Web.UI.WebControls.CheckBox InsertStock;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl lblMsg;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl LoaderId;
    protected global::System.Web.UI.WebControls.FileUpload RapExcelFileUpload;
}
