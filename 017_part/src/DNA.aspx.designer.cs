public partial class DNAPage
{
    protected global::System.Web.UI.HtmlControls.HtmlAnchor aimgArrow;
    protected global::System.Web.UI.HtmlControls.HtmlAnchor aimgAsst;
    protected global::System.Web.UI.HtmlControls.HtmlAnchor aimgHeart;
    protected global::System.Web.UI.HtmlControls.HtmlAnchor aimgReal;
    protected global::System.Web.UI.HtmlControls.HtmlImage imgArrow;
    protected global::System.Web.UI.HtmlControls.HtmlImage imgAsst;
    protected global::System.Web.UI.HtmlControls.HtmlImage imgHeart;
    protected global::System.Web.UI.HtmlControls.HtmlImage imgReal;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl imgCerti;
    protected global::System.Web.UI.WebControls.Label lblCst;
    protected global::System.Web.UI.WebControls.Label lblkey;
    protected global::System.Web.UI.WebControls.Label lblkeyvalue;
    protected global::System.Web.UI.WebControls.Label lblreport;
    protected global::System.Web.UI.WebControls.Label lblreportvalue;
    protected global::System.Web.UI.WebControls.Label lblShape;
    protected global::System.Web.UI.HtmlControls.HtmlTable tbl1;
    protected global::System.Web.UI.HtmlControls.HtmlTable tbl2;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl video;
}
