public partial class Admin_adminmaster
{
    protected global::System.Web.UI.WebControls.Label lblStoneUpload;
    protected global::System.Web.UI.WebControls.Label lblWelcome;
    protected global::System.Web.UI.WebControls.LinkButton lnkSignIn;
}
