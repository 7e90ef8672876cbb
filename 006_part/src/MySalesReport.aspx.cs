/*
 * Serves one JSON page method that builds a per-salesman sales report for a date range and the
 * display name held in session. The query returns a DataSet: the first table gives each salesman's
 * net value, and the second holds quality rows that are mapped by reflection into Quality objects,
 * then grouped and ranked into KeyValue entries. The third table is read only for certain display
 * names, and its rows become comma-joined strings. The two JSON parts are joined with '#'. Any
 * exception turns the whole reply into "Error".
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Data.SqlClient;
using System.Web.Services;
using MainWebsite;
using System.Reflection;
using System.Web.Script.Serialization;
using System.Collections.Generic;
using System.Linq;

public partial class User_MySalesReport : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
    }

    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    public static string GetSalesReportData(string FromDate, string ToDate)
    {
        string result = "";

        List<string> list1 = new List<string>();
        List<string> list3 = new List<string>();
        JavaScriptSerializer serializer = new JavaScriptSerializer();

        // The display name both filters the query and decides whether the third table is read.
        string empname = Convert.ToString(HttpContext.Current.Session["DISPLAY_NAME"]);


        try
        {
            DataSet Ds = DataClass.DataQuery.Get_Sales_Report_Data(FromDate, ToDate, empname);
            DataTable dtable = Ds.Tables[0];

            for (int i = 0; i < dtable.Rows.Count; i++)
            {
                // Rows whose net value is zero are left out, and Convert.ToInt32 rounds first, so
                // 0.4 becomes 0 and that row is dropped. Each kept entry is "name,value" text,
                // which is later split on commas to match names.
                if (Convert.ToInt32(dtable.Rows[i]["NET_VALUE"]) != 0)
                    list1.Add(dtable.Rows[i]["SALESMAN_NAME"] + "," + dtable.Rows[i]["NET_VALUE"]);
            }

            DataTable dtable2 = Ds.Tables[1];
            List<Quality> model = DataTableToList(dtable2).ToList();
            // Rows are grouped by salesman name. Net_Value is the value part of the first list1
            // entry whose trimmed name part equals the group's name, or "0" when none matches.
            // Quality_Rank is the group's NEW_PER sum over 10000, so rows of 2500 and 5000 give
            // 0.75, and the highest rank comes first. The query runs only when it is serialized
            // below, so its errors are still caught here.
            var groupedInfoDetails = model.GroupBy(item => new { item.SALES_MAN_NAME })
                                       .Select(gcs => new KeyValue
                                       {
                                           Net_Value = list1.Where(t => t.Split(',')[0].Trim() == gcs.First().SALES_MAN_NAME).Select(t => t.Split(',')[1].ToString()).FirstOrDefault() ?? "0",
                                           SALES_MAN_NAME = gcs.First().SALES_MAN_NAME.ToString(),
                                           Quality_Rank = ((float)gcs.Sum(p => p.NEW_PER)) / 10000,
                                           Quality = gcs.ToList(),
                                       }).OrderByDescending(item => item.Quality_Rank);


            string serializedResult3 = "";
            // For every other display name serializedResult3 stays empty, so no '#' part is sent.
            if (empname == "Arjun Patel" || empname == "KIRAN RAO" || empname == "demo admin")
            {
                DataTable dtable3 = Ds.Tables[2];
                for (int i = 0; i < dtable3.Rows.Count; i++)
                {
                    // "ON CONSIGNMENT" is sent as "CONSIGNMENT". Other names lose every " OK", so
                    // "GOOD OK" becomes "GOOD". Each entry is "name,short name,percentage".
                    if (dtable3.Rows[i]["NAME"].ToString() == "ON CONSIGNMENT")
                    {
                        list3.Add("CONSIGNMENT" + "," + dtable3.Rows[i]["SHORT_NAME"] + "," + dtable3.Rows[i]["PERCENTAGE"]);
                    }
                    else
                    {
                        list3.Add(dtable3.Rows[i]["NAME"].ToString().Replace(" OK", "").ToString() + "," + dtable3.Rows[i]["SHORT_NAME"] + "," + dtable3.Rows[i]["PERCENTAGE"]);
                    }

                }
                serializedResult3 = serializer.Serialize(list3);
            }

            string serializedResult2 = serializer.Serialize(groupedInfoDetails);

            // An empty list3 still serializes to "[]", so the '#' part is present whenever the
            // name matched, even when the third table has no rows.
            if (serializedResult3 != "")
            {
                result = serializedResult2 + "#" + serializedResult3;
            }
            else
            {
                result = serializedResult2;
            }
        }
        catch (Exception)
        {
            // Any failure, including a table missing from the DataSet, returns the plain string
            // "Error" in place of JSON.
            result = "Error";
        }





        return result;
    }

    /// <summary>
    /// Fills each Quality by matching its property names to column names. A property whose column
    /// is absent, or whose value won't convert (such as DBNull into an int), keeps its default, so
    /// one bad cell never drops a row. If enumeration itself throws, the rows built so far are
    /// returned.
    /// </summary>
    public static List<Quality> DataTableToList(DataTable table)
    {
        List<Quality> result = new List<Quality>();

        try
        {
            foreach (var row in table.AsEnumerable())
            {
                Quality item = new Quality();
                foreach (var p in item.GetType().GetProperties())
                {
                    try
                    {
                        PropertyInfo info = item.GetType().GetProperty(p.Name);
                        info.SetValue(item, Convert.ChangeType(row[p.Name], info.PropertyType), null);
                    }
                    catch { }
                }
                result.Add(item);
            }

            return result;
        }
        catch
        {
            return result;
        }
    }

    /// <summary>
    /// One row of the second table, with properties named after the columns they are read from.
    /// </summary>
    public class Quality
    {

        public string INQ_SOURCE { get; set; }
        public string SALES_MAN_NAME { get; set; }
        public int STONECNT { get; set; }
        public float TOTAL { get; set; }
        public int PERCENTAGE { get; set; }
        public string SHORT_NAME { get; set; }
        public float SOURCE_PER { get; set; }
        public float WEIGHTAGE { get; set; }
        public float NEW_PER { get; set; }

    }

    /// <summary>
    /// One ranked salesman entry sent to the client. Net_Value is kept as the text taken from
    /// list1.
    /// </summary>
    public class KeyValue
    {
        public string SALES_MAN_NAME { get; set; }
        public string Net_Value { get; set; }
        public float Quality_Rank { get; set; }
        public List<Quality> Quality { get; set; }
    }

}
