/*
 * Fills four page elements with a trade show's name, booth number and start and end dates, all
 * read from the first row of GetTradeShowDetails.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class appointment : System.Web.UI.Page
{
  protected void Page_Load(object sender, EventArgs e)
  {
    // Runs on every request, postbacks included; an empty table makes Rows[0] throw.
    DataTable objdt = MainWebsite.DataClass.DataQuery.GetTradeShowDetails();
    lblShowName.InnerHtml = Convert.ToString(objdt.Rows[0]["Show_Name"]);
    lblBoothNo.InnerHtml = Convert.ToString(objdt.Rows[0]["Booth_Number"]);
    // Convert.ToString turns DBNull into an empty string and formats dates with the current
    // culture.
    lblFrom.InnerHtml = Convert.ToString(objdt.Rows[0]["From_Date"]);
    lblTo.InnerHtml = Convert.ToString(objdt.Rows[0]["To_Date"]);
  }
}
