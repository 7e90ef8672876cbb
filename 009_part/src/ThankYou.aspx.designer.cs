public partial class ThankYou
{
    protected global::System.Web.UI.WebControls.Label lblMsg;
}
