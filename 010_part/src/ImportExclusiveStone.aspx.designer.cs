public partial class ImportExclusiveStone
{
    protected global::System.Web.UI.WebControls.FileUpload fuStockFile;
    protected global::System.Web.UI.WebControls.Label lblMsg;
}
