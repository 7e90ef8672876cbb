/*
 * Two page methods back a quote report. QuoteTradedetail turns the QUOTE_REPORT_COUNT data into a
 * JSON string. GetQuoteList runs GET_DETAIL_QUOTE_REPORT with a where condition, an index range
 * and a data type. It shapes the first result table as rows of strings for a paged grid and takes
 * the filtered total from the second table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Services;
using System.Data;
using MainWebsite;
using MainWebsite.DataClass;
using System.Web.Script.Serialization;
using System.Data.OleDb;
using System.Data.SqlClient;


public partial class User_SalesQuoteReport : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {

    }
    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    public static string QuoteTradedetail()
    {
        string jclass = string.Empty;
        DataTable Notification = DataQuery.GetDataTable("QUOTE_REPORT_COUNT");
        string strList = MainWebsite.Utilities.CreateJsonParameters(Notification);
        JavaScriptSerializer json = new JavaScriptSerializer();
        // Serializing text that is already JSON wraps it in quotes and escapes it, so the client
        // receives a string literal whose content is JSON.
        jclass = json.Serialize(strList);
        return jclass;
    }

    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    public static string GetQuoteList(string WhereCondition, int StartIndex, int End, string SortBy, string Excel, string DataType)
    {
        try
        {
            string jclass = string.Empty;
            // The two strings pass through EscapeSqlLiteral before being placed inside quotes, and
            // the two ints are appended as plain numbers.
            DataSet dsBidList = DataQuery.GetDataSet("GET_DETAIL_QUOTE_REPORT '" + EscapeSqlLiteral(WhereCondition) + "' , " + StartIndex + " , " + End + " , '" + EscapeSqlLiteral(DataType) + "'");
            if (dsBidList != null && dsBidList.Tables[0].Rows.Count > 0)
            {
                List<List<string>> qTemp = Utilities.DatatableToGenericList(dsBidList.Tables[0]);


                // recordsFiltered starts as the row count and is replaced by TOTAL_RECORD when the
                // second table has a row, so 10 rows with TOTAL_RECORD 250 give recordsTotal 10
                // and recordsFiltered 250.
                int TotalDisplayRecords = qTemp.Count;
                if (dsBidList.Tables[1].Rows.Count > 0)
                {
                    TotalDisplayRecords = Utilities.StrToInt(dsBidList.Tables[1].Rows[0]["TOTAL_RECORD"]);
                }
                var jClass = new
                {
                    draw = "",
                    data = qTemp,
                    recordsTotal = qTemp.Count,
                    recordsFiltered = TotalDisplayRecords,
                    query = "",
                    Order = "",
                };

                var serialize = new JavaScriptSerializer();
                if (qTemp.Count == 0)
                {
                    jclass = "NO_RECORD";
                }
                else
                {
                    jclass = serialize.Serialize(jClass);
                }

                return jclass;
            }
            else
            {
                // When the first table has no rows, an empty string is returned rather than
                // NO_RECORD.
                return jclass;
            }
        }
        catch (Exception ex)
        {
            return "Fail";
        }
    }

    /// <summary>
    /// Doubles every single quote so the value stays inside one SQL string literal, and turns null
    /// into an empty string, so it's becomes it''s.
    /// </summary>
    private static string EscapeSqlLiteral(string value)
    {
        return (value ?? string.Empty).Replace("'", "''");
    }
}
