/*
 * Serves the signed-in user's watch list to a paged grid as JSON, and lets the page change an
 * expected discount or remove an entry. GetMyWatchList turns the grid's start and length values
 * into an inclusive 1-based row range, asks DataQuery for that slice plus a total count, and
 * flattens the rows into lists of strings. The other two methods pass a packet number to DataQuery
 * and report only "Success" or "Error". Listing and removal take the user id from session; the
 * discount update passes no user id.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Script.Serialization;
using System.Web.Services;
using MainWebsite;
using MainWebsite.DataClass;
using System.Security.Cryptography;
using System.Data.SqlClient;
using System.Data;
using Amazon;
using Amazon.S3;
using Amazon.S3.Model;
using System.Data.SqlTypes;
using System.Web.Configuration;
using System.Web.Script.Services;

public partial class User_MyWatchList : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// Answers GET requests and returns a JSON string with the echo value, the total and filtered
    /// counts, and the row data.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json, UseHttpGet = true)]
    public static string GetMyWatchList()
    {
        try
        {
            System.Web.HttpContext context = System.Web.HttpContext.Current;
            var draw = context.Request.Params["draw"];
            string echo = context.Request.Params["sEcho"];
            var sortColumnIndex = context.Request.Params["order[0][column]"];
            var sortDirection = context.Request.Params["order[0][dir]"];
            var search = context.Request.Params["search[value]"];
            // Converts the 0-based start to a 1-based first row. For example, iDisplayStart=20 and
            // iDisplayLength=10 give rows 21 to 30. If both values are missing they convert to 0,
            // giving first 1 and last 0.
            int firstRecord = Convert.ToInt32(HttpContext.Current.Request.Params["iDisplayStart"]) + 1;
            int lastRecord = Convert.ToInt32(HttpContext.Current.Request.Params["iDisplayStart"]) + Convert.ToInt32(HttpContext.Current.Request.Params["iDisplayLength"]);
            // Table 0 is expected to hold the page rows and table 1 a single-cell total count.
            DataSet ds = DataQuery.GetMyWatchList(Convert.ToString(HttpContext.Current.Session["USER_ID"]), firstRecord, lastRecord);
            // The same count is reported as both total and filtered. If table 1 has no rows this
            // throws, and the catch below returns an empty result.
            int count = Convert.ToInt32(ds.Tables[1].Rows[0][0]);
            var data = new List<List<string>>();

            for (int i = 0; i < ds.Tables[0].Rows.Count; ++i)
            {
                var holderArray = new List<string>();
                // Adds a blank leading cell, so a row with 3 columns becomes 4 strings and every
                // data column shifts one position to the right in the grid.
                holderArray.Add("");
                for (int j = 0; j < ds.Tables[0].Columns.Count; ++j)
                {
                    holderArray.Add(Convert.ToString(ds.Tables[0].Rows[i][j]));
                }

                data.Add(holderArray);
            }

            var result = new
            {
                sEcho = echo,
                recordsTotal = count,
                recordsFiltered = count,
                data,
            };

            JavaScriptSerializer serializer = new JavaScriptSerializer();
            string SerializedData = serializer.Serialize(result);

            return SerializedData;
        }
        catch (Exception ex)
        {
            var result = new
            {
                sEcho = "",
                recordsTotal = 0,
                recordsFiltered = 0,
                data = new List<List<string>>(),
            };

            JavaScriptSerializer serializer = new JavaScriptSerializer();
            string SerializedData = serializer.Serialize(result);

            return SerializedData;

        }
    }


    /// <summary>
    /// Any exception from the update is turned into the plain string "Error", so the caller only
    /// learns success or failure.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static string UpdateExpectedDiscount(string PacketNo, string ExpecDisc)
    {
        try
        {
            DataQuery.UpdateExpectedDiscount(PacketNo, ExpecDisc);
            return "Success";
        }
        catch (System.Exception ex)
        {
            return "Error";
        }
    }


    /// <summary>
    /// Removal is limited to the session user's entry for that packet.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static string RemoveFromWatchList(string PacketNo)
    {
        try
        {
            DataQuery.RemoveFromWatchList(PacketNo, Convert.ToString(HttpContext.Current.Session["USER_ID"]));
            return "Success";
        }
        catch (System.Exception ex)
        {
            return "Error";
        }

    }     

}
