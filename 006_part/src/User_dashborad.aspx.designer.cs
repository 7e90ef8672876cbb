public partial class User_dashborad
{
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl AUCTION;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl COOCOUNT;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl DorInverntory;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl EligibleDor;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl fmstockId;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl lblCanadamarkCount;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl lblCartCount;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl lblExclCount;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl lblFmstock;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl lblMatchingPairCount;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl lblNewArrivalCount;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl lblNonCertCount;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl lblOfficeList;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl lblQuoteList;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl lblTotalSearchInventory;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl lblUpcomming;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl lblWatchList;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl leftcontent;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl leftcontent1;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl LiFMSTOCK;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl LiFMSTOCKCnt;
}
