/*
 * Serves one page of Show Master rows as JSON for a DataTables-style server-side grid. The page
 * method reads paging values from the request and fetches a two-table DataSet. It turns the first
 * table into string rows and reads the total count from the second. Any failure returns an empty
 * grid with zero counts.
 */
using System;
using System.Web;
using System.Web.UI;
using MainWebsite;
using System.Data;
using System.Collections.Generic;
using System.Web.Services;
using System.Web.UI.HtmlControls;
using System.Web.Script.Serialization;

public partial class Admin_ShowMaster : System.Web.UI.Page
{
   
    protected void Page_Load(object sender, EventArgs e)
    {

    }
    #region Related to Show Master
    /// <summary>
    /// Get one page of Show Master rows for the grid.
    /// </summary>
    /// <returns>Return in json format</returns>
    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json, UseHttpGet = true)]
    public static string Get_Show_Master_List()
    {
        try
        {
            // iDisplayStart is zero-based, so an offset of 0 becomes start index 1 for the query.
            // A missing parameter converts to 0 and also gives 1.
            int startindex = Convert.ToInt32(HttpContext.Current.Request.Params["iDisplayStart"]) + 1;
            int length = Convert.ToInt32(HttpContext.Current.Request.Params["iDisplayLength"]);
            
            DataSet dsTemp =  MainWebsite.DataClass.DataQuery.Get_Show_Master_List(startindex, length);
             
            DataTable dt = dsTemp.Tables[0];
            // The first cell of the second table holds the total row count, and it fills both
            // totals.
            int Totalyy = Convert.ToInt32( dsTemp.Tables[1].Rows[0][0]);

            List<List<string>> fnlcol = new List<List<string>>();
            for (int j = 0; j < dt.Rows.Count; j++)
            {
                List<string> fnl = new List<string>();
                for (int i = 0; i < dt.Columns.Count; i++)
                {
                    // Convert.ToString turns DBNull into an empty string, so every row keeps the
                    // full column count.
                    fnl.Add(Convert.ToString(dt.Rows[j][i]));
                }
                fnlcol.Add(fnl);
            }

            var OJ = new
            {
                sEcho = "",
                iTotalRecords = Totalyy,
                iTotalDisplayRecords = Totalyy,
                aaData = fnlcol
            };

            JavaScriptSerializer serializer = new JavaScriptSerializer();
            string jsonstring = serializer.Serialize(OJ);
            return jsonstring;
        }
        catch (Exception)
        {
            // An exception, such as a missing second table or a non-numeric parameter, still
            // yields a well-formed empty payload.
            var OJ = new
            {
                sEcho = "",
                iTotalRecords = 0,
                iTotalDisplayRecords = 0,
                aaData = new List<List<string>>()
            };

            JavaScriptSerializer serializer = new JavaScriptSerializer();
            string jsonstring = serializer.Serialize(OJ);
            return jsonstring;
        }


    }

    #endregion
}
