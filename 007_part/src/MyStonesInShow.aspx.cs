/*
 * Backs a page listing the signed-in user's stones selected for a show, with page methods for a
 * paged grid feed, an export and a removal. Each method reads USER_ID from session and passes it
 * with the request values to DataQuery. Each catches any exception and returns a fixed fallback:
 * empty grid JSON, or the text "Error".
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.Services;
using System.Web.Script.Services;
using System.Web.Script.Serialization;
using System.Collections.Generic;
using MainWebsite.DataClass;

public partial class User_MyStonesInShow : System.Web.UI.Page
{
    /// <summary>
    /// Called by HTTP GET, so the paging values, ShowType and sEcho come from Request.Params rather
    /// than from method arguments.
    /// </summary>
    [ScriptMethod(UseHttpGet = true, ResponseFormat = ResponseFormat.Json)]
    [WebMethod(EnableSession = true)]
    public static string Get_My_Stones_In_Show_Report()
    {
        try
        {
            // iDisplayStart is zero-based, and adding one gives a one-based start row: 0 becomes 1
            // and 25 becomes 26. iDisplayLength is passed through unchanged as the last argument.
            int strStart = Convert.ToInt32(HttpContext.Current.Request.Params["iDisplayStart"]) + 1;
            int strEnd = Convert.ToInt32(HttpContext.Current.Request.Params["iDisplayLength"]);
            string ShowType = HttpContext.Current.Request.Params["ShowType"];
            string str_Echo = HttpContext.Current.Request.Params["sEcho"];

            // Convert.ToString gives an empty string when the session has no USER_ID.
            string pzStyle = Convert.ToString(HttpContext.Current.Session["USER_ID"]);

            DataSet ds12 = DataQuery.GetMyStonesInShow(ShowType, pzStyle, strStart, strEnd);

            // The second result set carries the total count in its first cell. If that set or row
            // is missing, the indexer throws and the empty response is returned.
            string num1 = Convert.ToString(ds12.Tables[1].Rows[0][0]);

            List<List<string>> lststr = new List<List<string>>();
            // Each row becomes a list of strings without column names, so the column order of the
            // first result set decides the cell positions in the JSON.
            for (int i = 0; i < ds12.Tables[0].Rows.Count; i++)
            {
                List<string> ls = new List<string>();
                for (int j = 0; j < ds12.Tables[0].Columns.Count; j++)
                {
                    ls.Add(Convert.ToString(ds12.Tables[0].Rows[i][j]));
                }
                lststr.Add(ls);
            }

            var pResult = new
            {
                # region InitParam
                sEcho = str_Echo,
                TotalDisplayRecords = num1,
                TotalRecords = num1,
                data = lststr,
                #endregion
            };            

            JavaScriptSerializer ser = new JavaScriptSerializer();
            string jsonString = ser.Serialize(pResult);
            return jsonString;

        }
        catch (Exception ee)
        {
            var pResult = new
            {
                sEcho = "",
                TotalDisplayRecords = 0,
                TotalRecords = 0,
                data = new List<List<string>>(),
            };


            JavaScriptSerializer ser = new JavaScriptSerializer();
            string jsonString = ser.Serialize(pResult);
            return jsonString;
        }
    }

    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    [WebMethod(EnableSession = true)]
    public static string ExportMyStonesShowReportData(string ShowName)
    {
        try
        {
            string strUserId = Convert.ToString(HttpContext.Current.Session["USER_ID"]);
            string strEmailId = Convert.ToString(HttpContext.Current.Session["EMAIL_ID"]);

            // Reading QUERY from the first row throws when the table has no rows, and the method
            // then returns "Error" rather than "No records found".
            DataTable dt = DataQuery.Get_My_Show_Packets_For_Export(ShowName, strUserId);

            if (Convert.ToString(dt.Rows[0]["QUERY"]) != null && Convert.ToString(dt.Rows[0]["QUERY"]) != "")
            {

                MainWebsite.Page_Class.ShareStock objShareStock = new MainWebsite.Page_Class.ShareStock();

                // The stored QUERY text and the session email go to ExportWebStock together with
                // two texts built from the upper-cased ShowName; its returned string goes straight
                // back to the caller.
                string pStockId = objShareStock.ExportWebStock(ref ASP.global_asax.iData, 10586,
                "", "FULL", Convert.ToString(dt.Rows[0]["QUERY"]), "", 1, 0.00M, 0, 0, 0, 0, 1, 0, 0, 0,
                strEmailId, "RALLEREX JEWELLERY & DIAMONDS : " + ShowName.ToUpper() + " STOCK", "My selected stones list in " + ShowName.ToUpper() + " Show");

                return pStockId;
            }
            else
            {
                return "No records found";
            }

        }
        catch (Exception ee)
        {
            return "Error";
        }
    }
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    [WebMethod(EnableSession = true)]
    public static string RemoveStones(string PacketNos){
        try
        {
            string strUserId = Convert.ToString(HttpContext.Current.Session["USER_ID"]);
            // PacketNos is passed as received, and the data layer's result string is returned
            // unchanged.
            string Res = DataQuery.RemoveStonesFromMyShowStoneList(strUserId, PacketNos);
            return Res;

        }
        catch (Exception ee)
        {
            return "Error";
        }
    }
    protected void Page_Load(object sender, EventArgs e)
    {

    }
}
