/*
 * Binds the terms records matching a caller-supplied filter to a grid and shows the total count
 * and the number of rows displayed.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using MainWebsite;

namespace MainWebsite
{
    internal class TermsMasterPage
    {
        protected void FillGrid(string Wherecondition, GridView GridViewName, Label lblTotalRecord, Label lblOutof)
        {
            DataTable dt = new DataTable();
            MainTermsMasEntity MyTerms = new MainTermsMasEntity();
            dt = MyTerms.GetAllTermsMas(Wherecondition);
            // The grid is emptied first, so a null result leaves it blank rather than showing old
            // rows.
            GridViewName.DataSource = null;
            GridViewName.DataBind();
            if (dt != null)
            {
                GridViewName.DataSource = dt;
                GridViewName.DataBind();
                lblTotalRecord.Text = dt.Rows.Count.ToString();
                lblOutof.Text = GridViewName.Rows.Count.ToString();
            }
        }
    }
}
