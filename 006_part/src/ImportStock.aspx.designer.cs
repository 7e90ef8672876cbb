public partial class Admin_ImportStock
{
    protected global::System.Web.UI.WebControls.DropDownList CompList;
    protected global::System.Web.UI.WebControls.DropDownList ddlType;
    protected global::System.Web.UI.WebControls.FileUpload ExcelFileUpload;
    protected global::System.Web.UI.WebControls.Label lblMsg;
}
