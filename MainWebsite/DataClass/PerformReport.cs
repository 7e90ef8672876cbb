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
using System.Data.OleDb;
using System.Reflection;
using System.Text;
#endregion

namespace MainWebsite.DataClass
{
    public class PerformReport
    {
        public class Perfomacls
        {
            public string Groupby_Name { set; get; }
            public List<Perfomadata> Perfomadata { get; set; }
        }

        public class Perfomadata
        {
            public Int32 SRNO { get; set; }
            public string Trans_Date { get; set; }
            public string Trans_Time { get; set; }
            public string Days { get; set; }
            public string Customer_Name { get; set; }
            public Int32 Seller_Seq { get; set; }
            public string Seller_Name { get; set; }
            public string Ship_Direct { get; set; }
            public string Inq_Source { get; set; }
            public string Location { get; set; }
            public string PacketNo { get; set; }
            public string Stage { get; set; }
            public string DNA { get; set; }
            public string PONo { get; set; }
            public string Parameters { get; set; }

            public float Rate { get; set; }
            public float VALUE { get; set; }
            public float Final { get; set; }
            public float NetRate { get; set; }
            public float NetValue { get; set; }

            public string Instruction { get; set; }
        }

        public class InstructionCls
        {
            public string PacketNO { get; set; }
            public string Instruction { get; set; }
        }

        public static string GetReport_SoftData(int userId, string PartySeq, Int32 startindex, Int32 endindex, string fromdate, string todate, string datatype, string groupby, string connectionstring)
        {
            try
            {
                DataTable dbdata = new DataTable();
                var fromDate = fromdate;
                var toDate = todate;
                var dataType = datatype;
                var groupBy = groupby;
                var Uservalue = "";

                var PartyName = "";
                List<Perfomadata> Perfomadatas = new List<Perfomadata>();

                // For these three user ids the party filter is "0" instead of the caller's
                // PartySeq.
                if (Convert.ToString(userId) == "10559" || Convert.ToString(userId) == "150" || Convert.ToString(userId) == "102097")
                {
                    PartyName = "0";
                }
                else
                {
                    PartyName = PartySeq;
                }

                if (dataType == "SOFTWARE")
                {
                    // Uservalue is always empty here, so the cached table is used whenever the
                    // session already holds one built for the same fromdate, todate and party filter.
                    if (Uservalue != "GotoSoftware" && HttpContext.Current.Session["dtSession"] != null && Convert.ToString(HttpContext.Current.Session["dtSessionKey"]) == fromDate + "|" + toDate + "|" + PartyName)
                    {
                        DataTable dtt = HttpContext.Current.Session["dtSession"] as DataTable;
                        DataTable DHH = DataQuery.Seller_Instruction_List();
                        dbdata = JoinTwoDataTablesOnOneColumn(dtt, DHH, "PacketNo", JoinType.Left);
                    }
                    else
                    {
                        // The raw report is cached in the session before the join, so later
                        // requests re-join fresh seller instructions against the cached report
                        // rows.
                        DataTable dt = GetTable(fromDate, toDate, PartyName, "", connectionstring);
                        HttpContext.Current.Session["dtSession"] = dt;
                        HttpContext.Current.Session["dtSessionKey"] = fromDate + "|" + toDate + "|" + PartyName;

                        DataTable DHR = DataQuery.Seller_Instruction_List();
                        dbdata = JoinTwoDataTablesOnOneColumn(dt, DHR, "PacketNo", JoinType.Left);
                    }
                }
                else
                {
                    dbdata = DataQuery.Get_Perfoma_List(fromDate, toDate, PartyName, "", "");
                }

                if (groupBy == "SELLER")
                {
                    Perfomadatas = DataTableToList(dbdata).OrderByDescending(t => t.Seller_Name).ToList();
                }
                else if (groupBy == "CUSTOMER")
                {
                    Perfomadatas = DataTableToList(dbdata).OrderByDescending(t => t.Customer_Name).ToList();
                }
                else if (groupBy == "COUNTRY")
                {
                    Perfomadatas = DataTableToList(dbdata).OrderBy(t => Convert.ToString(t.Location)).ToList();
                }
                else if (groupBy == "DATE")
                {
                    // Convert.ToDateTime throws on an unparsable Trans_Date, which sends the whole
                    // call to the catch below and returns an empty list.
                    Perfomadatas = DataTableToList(dbdata).OrderBy(t => Convert.ToDateTime(t.Trans_Date)).ToList();
                }
                else
                {
                    Perfomadatas = DataTableToList(dbdata).OrderByDescending(t => t.Seller_Name).ToList();
                }

                // Both counts are the full list size; startindex and endindex are not applied, so
                // every row is returned.
                var Perfomacls = new
                {
                    iTotalRecords = Perfomadatas.Count(),
                    iTotalDisplayRecords = Perfomadatas.Count(),
                    Perfomadata = Perfomadatas
                };
                System.Web.Script.Serialization.JavaScriptSerializer oSerializer = new System.Web.Script.Serialization.JavaScriptSerializer();
                return oSerializer.Serialize(Perfomacls);
            }
            catch (Exception ex)
            {
                List<Perfomadata> Perfomadatas = new List<Perfomadata>();
                var Perfomacls = new
                {
                    Groupby_Name = "",
                    iTotalRecords = Perfomadatas.Count(),
                    iTotalDisplayRecords = Perfomadatas.Count(),
                    Perfomadata = Perfomadatas
                };
                System.Web.Script.Serialization.JavaScriptSerializer oSerializer = new System.Web.Script.Serialization.JavaScriptSerializer();
                return oSerializer.Serialize(Perfomacls);
            }
        }

        public static string Save_Instruction(string SellerCode, string PacketNo, string Instruction, string Comment)
        {
            try
            {
                // IndexOf > 0 treats a leading comma as a single packet. For a list, SellerCode
                // must hold at least as many comma-separated entries as PacketNo; "5,6" with
                // "P1,P2" saves seller 5 for P1 and seller 6 for P2.
                if (PacketNo.IndexOf(",")>0) {
                for (int i = 0; i < PacketNo.Split(',').Count(); i++)
                {
                    // Each AddInstruction call stands alone, so a failure part way leaves earlier
                    // packets saved while the method returns "Error".
                    DataQuery.AddInstruction(Convert.ToInt32(SellerCode.Split(',')[i]), PacketNo.Split(',')[i], Instruction, Comment, 0, 0);
                } } else { DataQuery.AddInstruction(Convert.ToInt32(SellerCode), PacketNo, Instruction, Comment, 0, 0); }
                return "Save";
            }
            catch (Exception ex)
            {
                return "Error";
            }
        }

        public static string Get_Instruction(string packet_No, string SellerCode)
        {
            try
            {
                return DataTableToJSONWithStringBuilder(DataQuery.Seller_Instruction_Data(packet_No, Convert.ToInt32(SellerCode)));
            }
            catch (Exception ex)
            {
                return "";
            }
        }

        /// <summary>
        /// Fills each property from the column of the same name; missing columns, DBNull and failed
        /// conversions are skipped per property, leaving that property at its default (null or 0).
        /// </summary>
        public static List<Perfomadata> DataTableToList(DataTable table)
        {
            List<Perfomadata> list = new List<Perfomadata>();

            try
            {
                foreach (var row in table.AsEnumerable())
                {
                    Perfomadata obj = new Perfomadata();

                    foreach (var prop in obj.GetType().GetProperties())
                    {
                        try
                        {
                            PropertyInfo propertyInfo = obj.GetType().GetProperty(prop.Name);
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

        public static DataTable GetTable(string FromDate, string ToDate, string salesID, string pno, string connectionstring) //Perfoma Report
        {
            DataTable dt = new DataTable();
            String str = connectionstring;
            SqlConnection con = new SqlConnection(str);
            string query = "EXEC WEB_PERFOMA_OUTSTANDING_REPORT @FromDate, @ToDate, @SalesID, @Pno";
            try
            {
                con.Open();
                SqlCommand com = new SqlCommand(query, con);
                // A timeout of 0 lets the command wait without limit.
                com.CommandTimeout = 0;
                com.CommandType = CommandType.Text;
                com.Parameters.AddWithValue("@FromDate", FromDate ?? "");
                com.Parameters.AddWithValue("@ToDate", ToDate ?? "");
                com.Parameters.AddWithValue("@SalesID", salesID ?? "");
                com.Parameters.AddWithValue("@Pno", pno ?? "");
                // The procedure is run once here and again by the adapter's Fill, so it executes
                // twice per call.
                com.ExecuteNonQuery();
                SqlDataAdapter da = new SqlDataAdapter(com);
                da.Fill(dt);
                con.Close();
            }

            // Handle any errors that may have occurred
            catch (Exception ex)
            {
                // Rethrowing with "throw ex" resets the stack trace to this line.
                throw ex;
            }
            finally
            {
                if (con != null)
                    con.Dispose();
            }
            return dt;
        }

        /// <summary>
        /// Returns an empty string, not "[]", for a table with no rows. Every value is written as a
        /// quoted string via ToString, escaped for JavaScript string content.
        /// </summary>
        public static string DataTableToJSONWithStringBuilder(DataTable table)
        {
            var JSONString = new StringBuilder();
            if (table.Rows.Count > 0)
            {
                JSONString.Append("[");
                for (int i = 0; i < table.Rows.Count; i++)
                {
                    JSONString.Append("{");
                    for (int j = 0; j < table.Columns.Count; j++)
                    {
                        if (j < table.Columns.Count - 1)
                        {
                            JSONString.Append("\"" + table.Columns[j].ColumnName.ToString() + "\":" + "\"" + HttpUtility.JavaScriptStringEncode(table.Rows[i][j].ToString()) + "\",");
                        }
                        else if (j == table.Columns.Count - 1)
                        {
                            JSONString.Append("\"" + table.Columns[j].ColumnName.ToString() + "\":" + "\"" + HttpUtility.JavaScriptStringEncode(table.Rows[i][j].ToString()) + "\"");
                        }
                    }
                    if (i == table.Rows.Count - 1)
                    {
                        JSONString.Append("}");
                    }
                    else
                    {
                        JSONString.Append("},");
                    }
                }
                JSONString.Append("]");
            }
            return JSONString.ToString();
        }

        public static DataTable JoinDataTables(DataTable t1, DataTable t2, params Func<DataRow, DataRow, bool>[] joinOn)
        {
            // Create a new output table
            System.Data.DataTable result = new System.Data.DataTable();

            // Add the columns of both tables, skipping names that already exist
            foreach (System.Data.DataColumn dc in t1.Columns)
            {
                if (result.Columns[dc.ColumnName] == null)
                {
                    result.Columns.Add(dc.ColumnName, dc.DataType);
                }
            }

            foreach (System.Data.DataColumn dc in t2.Columns)
            {
                if (result.Columns[dc.ColumnName] == null)
                {
                    result.Columns.Add(dc.ColumnName, dc.DataType);
                }
            }

            // Do the join: one output row per pair of rows matching all conditions
            foreach (System.Data.DataRow row1 in t1.Rows)
            {
                // Inner join over all conditions; t2 is scanned once per t1 row. Where both tables
                // share a column name, the t2 value overwrites the t1 value.
                foreach (System.Data.DataRow row2 in t2.AsEnumerable().Where(row2 => joinOn.All(j => j(row1, row2))))
                {
                    System.Data.DataRow row = result.NewRow();

                    foreach (System.Data.DataColumn dc in t1.Columns)
                    {
                        row[dc.ColumnName] = row1[dc.ColumnName];
                    }

                    foreach (System.Data.DataColumn dc in t2.Columns)
                    {
                        row[dc.ColumnName] = row2[dc.ColumnName];
                    }

                    result.Rows.Add(row);
                }
            }

            return result;
        }

        /// <summary>
        /// Left-joins two tables on one column; the right table's join column is renamed to
        /// colToJoinOn + "_2" during the join and renamed back before a normal return, so dtblRight
        /// is mutated while this runs.
        /// </summary>
        public static DataTable JoinTwoDataTablesOnOneColumn(DataTable dtblLeft, DataTable dtblRight, string colToJoinOn, JoinType joinType)
        {
            //creates the final datatable
            DataTable dtblResult = dtblLeft.Clone();

            //prefix the column before adding the columns to the final datatable
            string strTempColName = colToJoinOn + "_2";

            //rename the column in right datatable before copy schema
            if (dtblRight.Columns.Contains(colToJoinOn))
                dtblRight.Columns[colToJoinOn].ColumnName = strTempColName;

            //adds the columns of right datatable into final datatable excluding the columns that already exists
            dtblResult.Columns.AddRange(dtblRight.Columns.OfType<System.Data.DataColumn>().Select(dc => new System.Data.DataColumn(dc.ColumnName, dc.DataType, dc.Expression, dc.ColumnMapping)).Where(dc => !dtblResult.Columns.Contains(dc.ColumnName)).ToArray());
            //if the column to join on doesn't exist in the right table, we won't be able to line up the rows with the same value in left & right, 
            //so just return the left table with no extra columns.
            if (dtblLeft.Columns.Contains(colToJoinOn) == false || (dtblRight.Columns.Contains(colToJoinOn) == false && dtblRight.Columns.Contains(strTempColName) == false))
            {
                //add the column to join the left table on in as we can't find it in the right table... yet we may ned the attribute
                if (dtblResult.Columns.Contains(colToJoinOn) == false)
                {
                    dtblResult.Columns.Add(colToJoinOn);
                }

                return dtblResult;
            }

            //check the join type
            switch (joinType)
            {
                case JoinType.Inner:
                    //loops through left table rows
                    //selects the rows from right datatable which contains the value equals to left previously selected column value and then joins both the rows
                    foreach (object[] objInner in from DataRow row1 in dtblLeft.AsEnumerable()
                                                  join subRight in dtblRight.AsEnumerable()
                                                  on row1[colToJoinOn] equals subRight[strTempColName]
                                                  select row1.ItemArray.Concat(subRight.ItemArray).ToArray())
                    {
                        // Values are added by position, so this relies on the result columns
                        // lining up with left columns followed by right columns; a right column
                        // skipped as a duplicate name shifts every later value.
                        dtblResult.Rows.Add(objInner);
                    }
                    break;
                case JoinType.Left:
                    //loops through left table rows
                    //selects the rows from right datatable which contains the value equals to left previously selected column value and then joins both the rows
                    //if no related row found in right table (left outer join), it creates a new row equals to the schema of right table just to join both the rows (left and right)
                    foreach (object[] objLeft in from DataRow row1 in dtblLeft.AsEnumerable()
                                                 join subRight in dtblRight.AsEnumerable()
                                                 on row1[colToJoinOn] equals subRight[strTempColName] into gj
                                                 from subRight in gj.DefaultIfEmpty()
                                                 select row1.ItemArray.Concat((subRight == null) ? dtblRight.NewRow().ItemArray : subRight.ItemArray).ToArray())
                    {
                        dtblResult.Rows.Add(objLeft);
                    }
                    break;
            }
            //restore the original column name in the right table before exit
            dtblRight.Columns[strTempColName].ColumnName = colToJoinOn;

            //remove the extra temporary column added from the final datatable
            dtblResult.Columns.Remove(strTempColName);

            return dtblResult;
        }


    }

}
