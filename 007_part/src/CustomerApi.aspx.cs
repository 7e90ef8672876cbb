/*
 * Serves a report page and a JSON endpoint that combine company API usage with sales figures over
 * a date range, for a fixed set of session user IDs. GetReport_SoftData parses the range, builds a
 * list of month labels, and fetches two tables: one from PribevioSqlDB and one from GetTable. It
 * left-joins them on NAME_SEQ with JoinTwoDataTablesOnOneColumn and serializes the rows as a
 * table-style payload. The shared SoftwareConnectionString is read from appSettings once, when the
 * type is first used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.Sql;
using System.Data.SqlClient;
using System.Web.SessionState;
using System.Configuration;
using System.Web.Profile;
using System.Web.Services;
using System.Web.Script.Serialization;
using MainWebsite;
using System.Globalization;
using System.Web.Script.Services;

public partial class User_CustomerApi : System.Web.UI.Page
{
    /// <summary>
    /// Read from appSettings when the class is first used and shared by every request; it is null
    /// if the key is absent.
    /// </summary>
    public static string SoftwareConnectionString = System.Configuration.ConfigurationManager.AppSettings["SoftwareConnectionString"];
    protected void Page_Load(object sender, EventArgs e)
    {
        // Convert.ToString turns a missing session value into an empty string, so a session with
        // no user also fails this check and is redirected.
        if (Convert.ToString(Session["USER_ID"]) != "10559" && Convert.ToString(Session["USER_ID"]) != "150" && Convert.ToString(Session["USER_ID"]) != "102097" && Convert.ToString(Session["USER_ID"]) != "126139" && Convert.ToString(Session["USER_ID"]) != "124842")
        {
            // Response.Redirect with its default arguments ends the response, so the rest of the
            // page does not render for other users.
            Response.Redirect("../index.aspx");
            
        }
    }

    /// <summary>
    /// A static page method does not run Page_Load, so the same user check is repeated inside it;
    /// EnableSession is needed to read Session here.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [ScriptMethod(UseHttpGet = true, ResponseFormat = ResponseFormat.Json)]
    public static string GetReport_SoftData()
    {
        // Declared outside the try so the catch block can still return any months already built;
        // it stays empty if parsing or the user check fails first.
        List<KeyValuePair<string, string>> myDateList = new List<KeyValuePair<string, string>>();
        try
        {
            
            string sessionUserId = Convert.ToString(System.Web.HttpContext.Current.Session["USER_ID"]);
            if (sessionUserId != "10559" && sessionUserId != "150" && sessionUserId != "102097" && sessionUserId != "126139" && sessionUserId != "124842")
            {
                // Caught by the catch below, so a refused caller gets the empty payload rather
                // than an error status.
                throw new UnauthorizedAccessException();
            }
            PribevioSqlDB obj = new PribevioSqlDB();
            var request = System.Web.HttpContext.Current;
            System.Data.DataTable dt = new System.Data.DataTable();
            System.Data.DataTable dtResponce = new System.Data.DataTable();
            System.Data.DataTable Table_ = new System.Data.DataTable();

            // The sEcho, iDisplayStart and iDisplayLength names follow the legacy DataTables
            // server-side request format; draw is echoed back so the client can match the response
            // to its request.
            var draw = request.Request.Params["sEcho"];
            var start = Convert.ToInt32(System.Web.HttpContext.Current.Request.Params["iDisplayStart"]);
            var length = Convert.ToInt32(System.Web.HttpContext.Current.Request.Params["iDisplayLength"]);
            var FromDate_ = Convert.ToString(System.Web.HttpContext.Current.Request.Params["FromDate"]);
            var ToDate_ = Convert.ToString(System.Web.HttpContext.Current.Request.Params["ToDate"]);

            // Parsing with en-US makes month/day/year input work the same whatever the server
            // culture is; bad or missing dates throw and lead to the empty payload.
            System.Globalization.CultureInfo arGB = new System.Globalization.CultureInfo("en-US");
            DateTime FromDate = Convert.ToDateTime(FromDate_,arGB);
            DateTime ToDate = Convert.ToDateTime(ToDate_, arGB);

            List<CustomerApi> CustomerApi = new List<CustomerApi>();

            var start1 = FromDate;
            var end1 = ToDate;
            // Moves the end to the last day of its month so that the last month is included even
            // when the start day is later than the end day.
            end1 = new DateTime(end1.Year, end1.Month, DateTime.DaysInMonth(end1.Year, end1.Month));

            // Steps one month at a time from the start until passing the end. For example, with a
            // start on the 15th of January and an end on the 10th of March of the same year, the
            // end becomes the 31st of March and this yields January, February and March. Each
            // entry is a full month name and a Mon-yy label. These labels use the server's current
            // culture, not en-US.
            myDateList = Enumerable.Range(0, int.MaxValue)
                                   .Select(e => start1.AddMonths(e))
                                   .TakeWhile(e => e <= end1)
                                   .Select(e => new KeyValuePair<string, string>(e.ToString("MMMM"),e.ToString("MMM-yy"))).ToList();
                                   

            // The raw date strings are passed on here, not the parsed values, so SQL Server does
            // its own conversion of them.
            Table_ = GetTable(FromDate_, ToDate_);
            dt = obj.GetData("SP_GET_COMPANY_API_DATA");
            // A left join keeps every row of the company data, including companies with no sales
            // rows in the range; their sales columns come back as DBNull and are turned into empty
            // strings below.
            dtResponce = JoinTwoDataTablesOnOneColumn(dt, Table_, "NAME_SEQ", JoinType.Left);
            
            if (dtResponce != null)
            {
                if (dtResponce.Rows.Count > 0)
                {
                    // Each column is read by name, so a column missing from either procedure's
                    // result throws here and the caller gets the empty payload.
                    CustomerApi = dtResponce.Rows.Cast<System.Data.DataRow>().Select(dr => new CustomerApi
                    {
                        SEQ_NO = Convert.ToString(dr["SEQ_NO"]),
                        COMPANY_NAME = Convert.ToString(dr["COMPANY_NAME"]),
                        USER_NAME = Convert.ToString(dr["USER_NAME"]),
                        REFRENCE = Convert.ToString(dr["REFRENCE"]),
                        TRANS_DATE = Convert.ToString(dr["TRANS_DATE"]),
                        PARTY_SEQ = Convert.ToString(dr["PARTY_SEQ"]),
                        CNT = Convert.ToString(dr["CNT"]),
                        MAX_DATE = Convert.ToString(dr["MAX_DATE"]),
                        NAME_SEQ = Convert.ToString(dr["NAME_SEQ"]),
                        VMONT_SR = Convert.ToString(dr["VMONT_SR"]),
                        VMONTH = Convert.ToString(dr["VMONTH"]),
                        PCS = Convert.ToString(dr["PCS"]),
                        VALUE = Convert.ToString(dr["VALUE"]),
                        MN = Convert.ToString(dr["MN"]),
                        AVG_API_PULL = Convert.ToString(dr["AVG_API_PULL"]),
                        DAYS_WORK = Convert.ToString(dr["DAYS_WORK"]),
                    }).ToList();
                }
            }
            

            // Both record counts are the full row count because all rows are returned in one
            // response.
            var json = new
            {
                draw = draw,
                recordsFiltered = CustomerApi.Count,
                recordsTotal = CustomerApi.Count,
                data = CustomerApi,
                months = myDateList,
            };

            //JSON Responce
            var serialize = new JavaScriptSerializer();
            var serializejson = serialize.Serialize(json);
            return serializejson;
        }
        catch (Exception)
        {
            // Any failure gives the same shape of object with no rows, so the client always
            // receives valid JSON.
            var json = new
            {
                draw = "",
                recordsTotal = 0,
                recordsFiltered = 0,
                data = new List<CustomerApi>(),
                months = myDateList,
            };

            //JSON Responce 
            var serialize = new JavaScriptSerializer();
            var serializejson = serialize.Serialize(json);
            return serializejson;
        }
    }

    /// <summary>
    /// Returns the rows from SP_GET_SALE_FOR_API for the given range. Null arguments are sent as
    /// empty strings, and a CommandTimeout of 0 removes the time limit.
    /// </summary>
    public static System.Data.DataTable GetTable(string FromDate,string ToDate)
    {
        DataTable dt = new DataTable();
        string strConnString = SoftwareConnectionString;
        SqlConnection myConnection = new SqlConnection(strConnString);
        string strSqlQuery = "EXEC SP_GET_SALE_FOR_API @FromDate, @ToDate";
        try
        {
            myConnection.Open();

            // Prepare command
            SqlCommand cmd = new SqlCommand(strSqlQuery,myConnection);  //create a command object
            cmd.CommandTimeout = 0;
            cmd.CommandType = CommandType.Text;
            cmd.Parameters.AddWithValue("@FromDate", FromDate ?? string.Empty);
            cmd.Parameters.AddWithValue("@ToDate", ToDate ?? string.Empty);
            cmd.ExecuteNonQuery();
            SqlDataAdapter adapter = new SqlDataAdapter(cmd);
            adapter.Fill(dt);
            myConnection.Close();
        }

        catch (Exception ex)
        {

            // Errors are rethrown to the caller after the finally block disposes the connection.
            throw ex;

        }
        finally
        {
            if (myConnection != null)
            { myConnection.Dispose(); }
        }

        return dt;
    }

    /// <summary>
    /// Chooses how JoinTwoDataTablesOnOneColumn treats left rows that have no match.
    /// </summary>
    public enum JoinType
    {
        Inner,
        Left
    }

    
    public static System.Data.DataTable JoinTwoDataTablesOnOneColumn(System.Data.DataTable dtblLeft, System.Data.DataTable dtblRight, string colToJoinOn,JoinType joinType)
    {
        // The right table's key column is renamed so that both key columns can exist in the result
        // schema. This mutates the caller's table until it is renamed back at the end.
        string strTempColName = colToJoinOn + "_2";
        if (dtblRight.Columns.Contains(colToJoinOn))
        { dtblRight.Columns[colToJoinOn].ColumnName = strTempColName; }

        // The result starts with the left schema and no rows, then gets the right table's columns
        // that are not already in it.
        System.Data.DataTable dtblResult = dtblLeft.Clone();

        var newColumns = dtblRight.Columns
                                  .OfType<System.Data.DataColumn>()
                                  .Select(dc => new System.Data.DataColumn(dc.ColumnName
                                                                         , dc.DataType
                                                                         , dc.Expression
                                                                         , dc.ColumnMapping));
        var missingColumns = newColumns.AsEnumerable()
                                       .Where(dc => !dtblResult.Columns.Contains(dc.ColumnName));                                        
        dtblResult.Columns.AddRange(missingColumns.ToArray());

        // If either side lacks the key column, the result has columns but no rows, and the key
        // column is added to it if absent.
        if (!(dtblLeft.Columns.Contains(colToJoinOn)) || !(dtblRight.Columns.Contains(colToJoinOn) || dtblRight.Columns.Contains(strTempColName)))
        {
            if (!dtblResult.Columns.Contains(colToJoinOn))
            {
                dtblResult.Columns.Add(colToJoinOn);
            }

            return dtblResult;
        }

        switch (joinType)
        {
            case JoinType.Inner:
                {
                    // Rows are matched by object equality of the key values, so they must have the
                    // same type: a boxed int and a boxed long with the same value do not match.
                    // Each result row is the left values followed by the right values, in column
                    // order.
                    var lstRowsJoined = from rowLeft in dtblLeft.AsEnumerable()
                                        join rowRight in dtblRight.AsEnumerable()
                                          on rowLeft[colToJoinOn] equals rowRight[strTempColName]
                                        select rowLeft.ItemArray
                                               .Concat(rowRight.ItemArray).ToArray();
                    foreach (object[] arRowFields in lstRowsJoined)
                    { dtblResult.Rows.Add(arRowFields); }
                    break;
                }
            case JoinType.Left:
                {
                    var lstRowsLeftJoined =
                                          from rowLeft in dtblLeft.AsEnumerable()
                                          join rowRight in dtblRight.AsEnumerable()
                                          on rowLeft[colToJoinOn] equals rowRight[strTempColName] into subRows
                                          from subRight in subRows.DefaultIfEmpty()
                                          select rowLeft.ItemArray
                                            .Concat((subRight == null ? dtblRight.NewRow().ItemArray
                                                                      : subRight.ItemArray))
                                          .ToArray();

                    foreach (object[] arRowFields in lstRowsLeftJoined)
                    { dtblResult.Rows.Add(arRowFields); }

                    break;
                }
        }

        // Restores the caller's column name and drops the duplicate key, so only the left copy of
        // NAME_SEQ remains in the result.
        dtblRight.Columns[strTempColName].ColumnName = colToJoinOn;
        dtblResult.Columns.Remove(strTempColName);
        return dtblResult;
    }
}
