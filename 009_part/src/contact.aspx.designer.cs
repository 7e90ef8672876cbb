public partial class contact
{
    protected global::System.Web.UI.WebControls.Label lbladdress1;
    protected global::System.Web.UI.WebControls.Label lbladdress2;
    protected global::System.Web.UI.WebControls.Label lbladdress3;
    protected global::System.Web.UI.WebControls.Label lblcompany;
    protected global::System.Web.UI.WebControls.Label lblcountry;
    protected global::System.Web.UI.WebControls.Label lblemailid;
    protected global::System.Web.UI.WebControls.Label lblfax;
    protected global::System.Web.UI.WebControls.Label lblidex;
    protected global::System.Web.UI.WebControls.Label lblphone1;
    protected global::System.Web.UI.WebControls.Label lblphone2;
    protected global::System.Web.UI.WebControls.Label lblrapnet;
}
