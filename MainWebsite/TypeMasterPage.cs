/*
 * Binds type records for a website and filter to a grid, and rebinds when the page changes.
 */
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace MainWebsite
{
    public class TypeMasterPage
    {
        public void GrdType_PageIndexChanging(string WebsiteName, string Wherecondition, GridView GridViewName, Label lblTotalRecord, Label lblOutof, GridViewPageEventArgs e)
        {
            // The new page index must be set before FillGrid rebinds, or the grid redraws the old
            // page.
            GridViewName.PageIndex = e.NewPageIndex;
            FillGrid(WebsiteName, Wherecondition, GridViewName, lblTotalRecord, lblOutof);
        }

        public void FillGrid(string WebsiteName, string Wherecondition, GridView GridViewName, Label lblTotalRecord, Label lblOutof)
        {
            MainTypeMasEntity MyType = new MainTypeMasEntity();
            DataTable dt = new DataTable();

            dt = MyType.Gettype_mas(WebsiteName, Wherecondition);
            if (dt != null)
            {
                GridViewName.DataSource = dt;
                GridViewName.DataBind();
                lblTotalRecord.Text = dt.Rows.Count.ToString();
                // GridView.Rows holds only the current page's rows, so with paging this shows the
                // rows on screen against the full total. A null result leaves the grid and labels
                // as they were.
                lblOutof.Text = GridViewName.Rows.Count.ToString();
            }
        }
    }
}
