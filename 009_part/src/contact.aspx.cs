/*
 * Displays company contact details from the first COMP_MAS row on the first request. If the
 * session has a USER_ID but no VISITOR_ID, MyFunction then queries that user's name, company,
 * address, phone and email from USER_MAS. Both methods share one database helper field.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using MainWebsite;
using MainWebsite.DataClass;

public partial class contact : System.Web.UI.Page
{
  /// <summary>
  /// Shared by Page_Load and MyFunction for their queries.
  /// </summary>
  MainWebsite.PribevioSqlDB objDB = new MainWebsite.PribevioSqlDB();
  System.Data.DataTable contactdata = new System.Data.DataTable();

  #region EVENTS

  protected void Page_Load(object sender, System.EventArgs e)
  {
    if (!IsPostBack)
    {
      // Only the first row is read; an empty table makes Rows[0] throw.
      contactdata = objDB.GetData("SELECT * FROM COMP_MAS");
      lblcompany.Text = contactdata.Rows[0]["COMP_NAME"].ToString();
      lbladdress1.Text = contactdata.Rows[0]["ADDRESS_1"].ToString();
      lbladdress2.Text = contactdata.Rows[0]["ADDRESS_2"].ToString();
      // City and pin code share one label, joined by two spaces.
      lbladdress3.Text = contactdata.Rows[0]["CITY"].ToString() + "  " + contactdata.Rows[0]["PIN_CODE"].ToString();
      lblcountry.Text = contactdata.Rows[0]["COUNTRY"].ToString();
      // Each contact label gets a " : " prefix ahead of its value.
      lblphone1.Text = " : " + contactdata.Rows[0]["PHONE_NO_1"].ToString();
      lblphone2.Text = " : " + contactdata.Rows[0]["PHONE_NO_2"].ToString();
      lblfax.Text = " : " + contactdata.Rows[0]["FAX_NO"].ToString();
      lblemailid.Text = " : " + contactdata.Rows[0]["EMAIL_ID"].ToString();
      lblrapnet.Text = " : " + contactdata.Rows[0]["RAPNET_ID"].ToString();
      lblidex.Text = " : " + contactdata.Rows[0]["IDEX_ID"].ToString();
      if (!IsPostBack && Session["USER_ID"] != null && Session["VISITOR_ID"] == null)
      {
        MyFunction();
      }
    }
  }

  protected void MyFunction()
  {
    try
    {
      if (Session["USER_ID"] != null)
      {
        UserData objQuery = new UserData();
        string sbQuery = string.Empty;
        long userId;
        // The id goes into the SQL text only after parsing as a long, so a non-numeric session
        // value runs no query.
        if (long.TryParse(Session["USER_ID"].ToString(), out userId))
        {
          // Fields are joined with +, so under SQL Server's default null handling one null part
          // makes the whole NAME or ADDRESS null.
          sbQuery = "SELECT FIRST_NAME + ' ' + MIDDLE_NAME + ' ' + LAST_NAME NAME,COMPANY_NAME,ADDRESS_1 + ', ' + ADDRESS_2 + ', ' + ADDRESS_3 + ', '+ CITY + ', '+ STATE + ', '+ COUNTRY ADDRESS, PHONE_NO_1,EMAIL_ID FROM USER_MAS WHERE USER_ID = " + userId.ToString() + " ";

          System.Data.DataTable objDT = new System.Data.DataTable();
          objDT = objDB.GetData(sbQuery);
        }
      }
    }
    catch
    {
    }
  }

  #endregion
}
