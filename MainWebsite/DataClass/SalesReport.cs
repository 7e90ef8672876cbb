/*
 * Builds a salesman performance report as JSON from a three-table dataset for a date range and
 * salesman. Non-zero net values from the first table are kept as "name,value" strings. The second
 * table's rows are mapped into Quality objects, grouped per salesman and ranked by summed NEW_PER,
 * highest first, with each group's net value looked up from those strings. For a few salesman
 * names, the third table is turned into "label,short name,percentage" strings appended after a
 * "#". Any exception makes the result the string "Error".
 */
#region "External Function Start"
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Data;
using System.Data.Odbc;
using System.Web.Script.Serialization;
using System.Web.Services;
using System.Data.SqlClient;
using MainWebsite.DataClass;
using System.Reflection;
#endregion

namespace MainWebsite.DataClass
{
    public class SalesReport
    {
        public static String GetSalesReportData(string FromDate, string ToDate, string salesmanName)
        {
            string s3 = "";
            List<string> List1 = new List<string>();
            List<string> TYPE = new List<string>();
            var serializer = new System.Web.Script.Serialization.JavaScriptSerializer();
            var cmp_name = Convert.ToString(HttpContext.Current.Session["DISPLAY_NAME"]);

            try
            {
                // The dataset must hold at least two tables, and a third for the listed salesman
                // names; a missing table throws inside the try and the result becomes "Error".
                DataSet ds = DataQuery.Get_Sales_Report_Data(FromDate, ToDate, salesmanName);
                DataTable dt = ds.Tables[0];

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // Convert.ToInt32 throws on DBNull or non-numeric NET_VALUE, which turns the
                    // whole report into "Error"; rows whose value rounds to 0 are left out of the
                    // net-value lookup.
                    if (Convert.ToInt32(dt.Rows[i]["NET_VALUE"]) != 0)
                    {
                        // Stored as "name,value"; a salesman name containing a comma would break
                        // the split lookup below.
                        List1.Add(dt.Rows[i]["SALESMAN_NAME"] + "," + dt.Rows[i]["NET_VALUE"]);
                    }
                }

                // Each group's rank is its NEW_PER sum divided by 10000, so rows with NEW_PER 2500
                // and 1500 give 0.4. Only the stored name is trimmed before comparing it with the
                // group's name. The query is lazy and runs when it is serialized below.
                IOrderedEnumerable<KeyValue> jsonList = (from gcs in DataTableToList(ds.Tables[1]).ToList().GroupBy(item => new { gc = item.SALES_MAN_NAME })
                                                         let first_Gc = gcs
                                                         select new KeyValue
                                                         {
                                                             // Net_Value is "0" if a salesman in the quality table
                                                             // has no non-zero net value row.
                                                             Net_Value = List1.Where(t => t.Split(',')[0].Trim() == first_Gc.First().SALES_MAN_NAME).Select(t => t.Split(',')[1].ToString()).FirstOrDefault() ?? "0",
                                                             SALES_MAN_NAME = first_Gc.First().SALES_MAN_NAME.ToString(),
                                                             Quality_Rank = first_Gc.Sum(p => p.NEW_PER) / 10000f,

                                                             Quality = gcs.ToList()
                                                         }).OrderByDescending(item => item.Quality_Rank);

                // s2 stays empty unless the third table is read, and that alone decides whether
                // the "#" part is added.
                string s2 = "";

                // Only these salesman names receive the third table, appended after a "#"
                // separator.
                if (salesmanName == "Rohan Patel" || salesmanName == "KIRAN DESAI" || salesmanName=="calbetia software")
                {
                    DataTable dt2 = ds.Tables[2];

                    for (int i = 0; i < dt2.Rows.Count; i++)
                    {
                        if (dt2.Rows[i]["NAME"].ToString() == "ON CONSIGNMENT")
                        {
                            // Only a NAME of exactly "ON CONSIGNMENT" gets the short label
                            // "CONSIGNMENT"; PERCENTAGE is written as the raw cell text.
                            TYPE.Add("CONSIGNMENT," + dt2.Rows[i]["SHORT_NAME"] + "," + (dt2.Rows[i]["PERCENTAGE"]));
                        }
                        else
                        {
                            // Removes every " OK" occurrence from the name.
                            TYPE.Add(dt2.Rows[i]["NAME"].ToString().Replace(" OK", "").ToString() + "," + dt2.Rows[i]["SHORT_NAME"] + "," + (dt2.Rows[i]["PERCENTAGE"]));
                        }
                    }

                    // The type list is serialized as a JSON array of plain strings, not objects.
                    s2 = serializer.Serialize(TYPE);
                }

                // Serializing enumerates the ordered query, so grouping, net-value lookup and
                // ranking all run here, still inside the try.
                var s1 = serializer.Serialize(jsonList);

                if (s2 != "")
                {
                    // Callers must split on "#" to separate the ranking array from the type list.
                    s3 = s1 + "#" + s2;
                }
                else
                {
                    s3 = s1;
                }                
            }
            catch (Exception ex)
            {
                // Callers get the bare text "Error" instead of JSON, whichever step failed.
                s3 = "Error";
            }

            return s3;
        }

        /// <summary>
        /// Same mapping as the report list: properties take same-named columns, and unconvertible
        /// or missing values leave defaults.
        /// </summary>
        public static List<Quality> DataTableToList(DataTable table)
        {
            List<Quality> list = new List<Quality>();

            try
            {
                // A null table throws here, and the outer catch returns the list as built so far,
                // which is empty.
                foreach (var row in table.AsEnumerable())
                {
                    Quality obj = new Quality();

                    foreach (var prop in obj.GetType().GetProperties())
                    {
                        try
                        {
                            PropertyInfo propertyInfo = obj.GetType().GetProperty(prop.Name);
                            // A DBNull or non-convertible cell makes ChangeType throw; the inner
                            // catch skips only that property.
                            propertyInfo.SetValue(obj, Convert.ChangeType(row[prop.Name], propertyInfo.PropertyType), null);
                        }
                        catch
                        {
                            ;
                        }
                    }

                    list.Add(obj);
                }

                return list;
            }
            catch
            {
                return list;
            }
        }
    }

    /// <summary>
    /// One row of the second result table. The reflection mapping fills each property only from a
    /// column with exactly the same name.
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
    /// One ranked salesman in the serialized output. Net_Value is text cut from the "name,value"
    /// string, and Quality holds that salesman's grouped rows.
    /// </summary>
    public class KeyValue
    {
        public string SALES_MAN_NAME { get; set; }
        public string Net_Value { get; set; }
        public float Quality_Rank { get; set; }
        public List<Quality> Quality { get; set; }
    }
}
