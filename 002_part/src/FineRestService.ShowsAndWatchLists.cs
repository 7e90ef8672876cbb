/*
 * Exposes service operations for client watch lists, show stock reports, a show basket, bank rates
 * and stone bids, and each one returns a single string to the HTTP caller. Most methods follow one
 * path: a DataQuery call returns a DataSet, the first table is flattened row by row into lists of
 * strings or dictionaries, and a count or total comes from the second table. Both are then wrapped
 * in an anonymous object and serialized with JavaScriptSerializer. Methods that take a token first
 * turn it into a user id through CloudService.CheckToken and stop with "Login Again" when the id
 * is zero or less. Failures come back as plain text such as "Error", or as an empty-data JSON
 * object, never as faults, so callers must test for these strings before parsing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Text;
using System.Security.Cryptography;
using MainWebsite;
using MainWebsite.Entity;
using MainWebsite.DataClass;
using System.IO;
using System.Xml.Serialization;
using System.Xml;
using System.Web.Script.Serialization;
using System.Data.Common;
using System.Web;
using MainWebsite.CloudService;
using System.IO.Compression;

public partial class FineRestService : IFineRestService
{


    /// <summary>
    /// Get All Watchlist Stone
    /// </summary>
    /// <param name="SalesmanName"></param>
    /// <returns></returns>
    public string GetAllWatchList(string SalesmanName)
    {
        // Each row becomes a list of single-entry dictionaries, one per column. The JSON "data" is
        // therefore an array of arrays of one-key objects. For example, a row with A=1 and B=2
        // serializes as [{"A":"1"},{"B":"2"}]. A missing second table or an empty count table
        // throws, and the catch turns that into "Error".
        try
        {
            DataSet DsWatchList = DataQuery.GetMyClientsWatchList(SalesmanName, 0, -1);
            List<List<Dictionary<string, string>>> lst2 = new List<List<Dictionary<string, string>>>();
            for (int j = 0; j < DsWatchList.Tables[0].Rows.Count; j++)
            {
                var lst = new List<Dictionary<string, string>>();
                for (int k = 0; k < DsWatchList.Tables[0].Columns.Count; k++)
                {
                    Dictionary<string, string> dic = new Dictionary<string, string>();
                    dic.Add(Convert.ToString(DsWatchList.Tables[0].Columns[k].ColumnName), Convert.ToString(DsWatchList.Tables[0].Rows[j][k]));
                    lst.Add(dic);
                }
                lst2.Add(lst);
            }
            // The total count is read from the first cell of the second table and sent as a
            // string, not a number.
            String Cnt = Convert.ToString(DsWatchList.Tables[1].Rows[0][0]);
            var model = new { data = lst2, totalrecords = Cnt };
            System.Web.Script.Serialization.JavaScriptSerializer jss = new System.Web.Script.Serialization.JavaScriptSerializer();
            String jsonString = jss.Serialize(model);
            return jsonString;
        }
        catch (Exception ex)
        {
            return "Error";
        }
    }

    /// <summary>
    /// Uses the same watch-list query as GetAllWatchList, but passes the user id from the token,
    /// converted to text, where the other methods pass a salesman name. Each row becomes one
    /// dictionary keyed by column name, so "data" is an array of flat objects.
    /// </summary>
    public string GetMyClientsWatchListNew(string Token)
    {
        try
        {
            int UserID = CloudService.CheckToken(Token);
            // CheckToken yields zero or less for a token it does not accept, and the query is
            // never run in that case.
            if (UserID <= 0)
            {
                return "Login Again";
            }
            DataSet DsWatchList = DataQuery.GetMyClientsWatchList(Convert.ToString(UserID), 0, -1);
            var lst = new List<Dictionary<string, string>>();
            for (int j = 0; j < DsWatchList.Tables[0].Rows.Count; j++)
            {
                // DataTable column names are unique within a table, so the Add calls for one row
                // cannot collide on a key.
                Dictionary<string, string> dic = new Dictionary<string, string>();
                for (int k = 0; k < DsWatchList.Tables[0].Columns.Count; k++)
                {
                    dic.Add(Convert.ToString(DsWatchList.Tables[0].Columns[k].ColumnName), Convert.ToString(DsWatchList.Tables[0].Rows[j][k]));
                }
                lst.Add(dic);
            }
            String Cnt = Convert.ToString(DsWatchList.Tables[1].Rows[0][0]);
            var model = new { data = lst, totalrecords = Cnt };
            System.Web.Script.Serialization.JavaScriptSerializer jss = new System.Web.Script.Serialization.JavaScriptSerializer();
            String jsonString = jss.Serialize(model);
            return jsonString;
        }
        catch (Exception ex)
        {
            return "Error";
        }
    }


    /// <summary>
    /// Same query and row shape as GetMyClientsWatchListNew, one dictionary per row, but keyed by
    /// the salesman name passed in and with no token check.
    /// </summary>
    public string GetAllWatchListNew(string SalesmanName)
    {
        try
        {
            DataSet DsWatchList = DataQuery.GetMyClientsWatchList(SalesmanName, 0, -1);
            var lst = new List<Dictionary<string, string>>();
            for (int j = 0; j < DsWatchList.Tables[0].Rows.Count; j++)
            {
                Dictionary<string, string> dic = new Dictionary<string, string>();
                for (int k = 0; k < DsWatchList.Tables[0].Columns.Count; k++)
                {
                    dic.Add(Convert.ToString(DsWatchList.Tables[0].Columns[k].ColumnName), Convert.ToString(DsWatchList.Tables[0].Rows[j][k]));
                }
                lst.Add(dic);
            }
            String Cnt = Convert.ToString(DsWatchList.Tables[1].Rows[0][0]);
            var model = new { data = lst, totalrecords = Cnt };
            System.Web.Script.Serialization.JavaScriptSerializer jss = new System.Web.Script.Serialization.JavaScriptSerializer();
            String jsonString = jss.Serialize(model);
            return jsonString;
        }
        catch (Exception ex)
        {
            return "Error";
        }
    }


    #region NEW WEBSITE - For Stock Page
    /// <summary>
    /// For Getting Column Header Name
    /// </summary>
    /// <param name="ShowName">ShowName</param>
    /// <returns>String</returns>
    public string GetColumnNames(string ShowName)
    {
        // Runs the show stock query only to read the HEADERS value from the first row of the
        // second table. There is no try block here, so a missing table or column throws to the
        // caller instead of returning an error string.
        DataSet DsDisplay = DataQuery.GetShowStoneList_Mobile(ShowName, "60", 0, 1);
        String stcol = Convert.ToString(DsDisplay.Tables[1].Rows[0]["HEADERS"]);

        var model = new { column = stcol };
        System.Web.Script.Serialization.JavaScriptSerializer jss = new System.Web.Script.Serialization.JavaScriptSerializer();
        String jsonString = jss.Serialize(model);
        return jsonString;
    }




    /// <summary>
    /// For Show Stone Report 
    /// </summary>
    /// <param name="SalesPersonCount">SalesPersonCount</param>
    /// <param name="StartIndex">StartIndex</param>
    /// <param name="EndIndex">EndIndex</param>
    /// <returns>String</returns>
    public string Get_Show_Stone_Report(string ShowName, string SalesPersonCount, string StartIndex, string EndIndex)
    {
        // StartIndex and EndIndex arrive as text and go through Convert.ToInt16, so they must be
        // numeric and within -32768..32767. Anything else throws and falls into the catch, which
        // returns the empty model.
        try
        {

            DataSet DsDisplay = DataQuery.GetShowStoneList_Mobile(ShowName, SalesPersonCount, Convert.ToInt16(StartIndex), Convert.ToInt16(EndIndex));
            String stAmt = Convert.ToString(DsDisplay.Tables[1].Rows[0]["TOTAL_NET_VALUE"]);
            // TOTAL_RECORD is reported as both totalrecords and filteredrecords, so the client
            // sees no separate filtered count.
            int TotalCnt = Convert.ToInt32(DsDisplay.Tables[1].Rows[0]["TOTAL_RECORD"]);

            List<List<String>> lst2 = new List<List<String>>();

            // Rows are sent as positional string lists without column names, so the client depends
            // on the column order that the query returns.
            for (int j = 0; j < DsDisplay.Tables[0].Rows.Count; j++)
            {
                var lst = new List<String>();
                for (int k = 0; k < DsDisplay.Tables[0].Columns.Count; k++)
                {
                    lst.Add(Convert.ToString(DsDisplay.Tables[0].Rows[j][k]));
                }
                lst2.Add(lst);
            }

            var model = new { status = "", totalrecords = TotalCnt, filteredrecords = TotalCnt, data = lst2, totalnetvalue_cts = stAmt };
            System.Web.Script.Serialization.JavaScriptSerializer jss = new System.Web.Script.Serialization.JavaScriptSerializer();
            String jsonString = jss.Serialize(model);
            return jsonString;
        }
        catch (Exception ex)
        {
            // The fallback keeps the same JSON shape with zero counts and an empty data array, so
            // a grid client can still render. totalnetvalue_cts is the number 0 here but a string
            // on success.
            var model = new { status = "", totalrecords = 0, filteredrecords = 0, data = new List<String[]>(), totalnetvalue_cts = 0 };
            System.Web.Script.Serialization.JavaScriptSerializer jss = new System.Web.Script.Serialization.JavaScriptSerializer();
            String jsonString = jss.Serialize(model);
            return jsonString;
        }
    }

    /// <summary>
    /// For Save stone into Basket Show Report
    /// </summary>
    /// <param name="MasterXML">MasterXML</param>
    /// <param name="Action">Action</param>
    /// <returns>String</returns>
    public string SaveIntoBasket(string MasterXML, string Action)
    {

        // Passes the XML and action straight to the data layer and returns its message. On failure
        // the exception's own message is returned as the result.
        try
        {
            string strMsg = DataQuery.SaveStoneIntoBasket(MasterXML, Action);
            return strMsg;
        }
        catch (Exception ex)
        {
            return ex.Message;
        }
    }

    /// <summary>
    /// For Basket Show Stone Report
    /// </summary>    
    /// <param name="StartIndex">StartIndex</param>
    /// <param name="EndIndex">EndIndex</param>
    /// <returns></returns>
    public string Get_Show_Basket_Report(string ShowName, string StartIndex, string EndIndex)
    {
        // One serializer instance serves both the success path and the catch path.
        JavaScriptSerializer jss = new JavaScriptSerializer();

        try
        {
            DataSet DsDisplay1 = DataQuery.GetBasketShowStoneList_Mobile(Convert.ToInt16(StartIndex), Convert.ToInt16(EndIndex), ShowName);
            // totalrecords is the number of rows in the returned page, not a server-side total as
            // in Get_Show_Stone_Report. A page of 50 rows reports 50 even if the basket holds
            // more.
            int TotalCnt = Convert.ToInt32(DsDisplay1.Tables[0].Rows.Count);
            // The net value total is the first cell of the second table.
            string stAmt = Convert.ToString(DsDisplay1.Tables[1].Rows[0][0]);
            List<List<String>> lst2 = new List<List<String>>();
            for (int j = 0; j < DsDisplay1.Tables[0].Rows.Count; j++)
            {
                var lst = new List<String>();
                for (int k = 0; k < DsDisplay1.Tables[0].Columns.Count; k++)
                {
                    lst.Add(Convert.ToString(DsDisplay1.Tables[0].Rows[j][k]));
                }
                lst2.Add(lst);
            }

            var model = new { status = "", totalrecords = TotalCnt, filteredrecords = TotalCnt, data = lst2, totalnetvalue_cts = stAmt };
            String jsonString = jss.Serialize(model);
            return jsonString;
        }
        catch (Exception ex)
        {
            var model = new { status = "", totalrecords = 0, filteredrecords = 0, data = new List<String[]>(), totalnetvalue_cts = 0 };
            String jsonString = jss.Serialize(model);
            return jsonString;
        }
    }


    /// <summary>
    /// Needs at least six tables in the result. With fewer, Tables[n] throws and the catch returns
    /// "Error" followed by the exception message.
    /// </summary>
    public string GetShowSummaryData(string ShowName)
    {
        try
        {
            DataSet Ds = new DataSet();
            // The empty second argument is passed to the summary query unchanged.
            Ds = DataQuery.GetShowSummaryData(ShowName, "");

            System.Data.DataTable dt = Ds.Tables[0];
            System.Data.DataTable dt2 = Ds.Tables[1];
            System.Data.DataTable dt3 = Ds.Tables[2];
            System.Data.DataTable dt4 = Ds.Tables[3];
            System.Data.DataTable dt5 = Ds.Tables[4];
            System.Data.DataTable dt6 = Ds.Tables[5];

            // Table order maps to JSON keys by position: 0 shapePRC, 1 shapeCTS, 2 cutPRC, 3
            // cutCTS, 4 colorPRC, 5 colorCTS. The query must return its tables in that order.
            List<List<String>> lst = new List<List<String>>();
            List<List<String>> lst2 = new List<List<String>>();
            List<List<String>> lst3 = new List<List<String>>();
            List<List<String>> lst4 = new List<List<String>>();
            List<List<String>> lst5 = new List<List<String>>();
            List<List<String>> lst6 = new List<List<String>>();

            // All six tables are flattened the same way, into positional string lists with no
            // column names.
            for (int k = 0; k < dt.Rows.Count; k++)
            {
                List<String> dic = new List<string>();
                for (int l = 0; l < dt.Columns.Count; l++)
                {
                    dic.Add(Convert.ToString(dt.Rows[k][l]));
                }
                lst.Add(dic);
            }
            for (int k = 0; k < dt2.Rows.Count; k++)
            {
                List<String> dic = new List<string>();
                for (int l = 0; l < dt2.Columns.Count; l++)
                {
                    dic.Add(Convert.ToString(dt2.Rows[k][l]));
                }
                lst2.Add(dic);
            }
            for (int k = 0; k < dt3.Rows.Count; k++)
            {
                List<String> dic = new List<string>();
                for (int l = 0; l < dt3.Columns.Count; l++)
                {
                    dic.Add(Convert.ToString(dt3.Rows[k][l]));
                }
                lst3.Add(dic);
            }
            for (int k = 0; k < dt4.Rows.Count; k++)
            {
                List<String> dic = new List<string>();
                for (int l = 0; l < dt4.Columns.Count; l++)
                {
                    dic.Add(Convert.ToString(dt4.Rows[k][l]));
                }
                lst4.Add(dic);
            }
            for (int k = 0; k < dt5.Rows.Count; k++)
            {
                List<String> dic = new List<string>();
                for (int l = 0; l < dt5.Columns.Count; l++)
                {
                    dic.Add(Convert.ToString(dt5.Rows[k][l]));
                }
                lst5.Add(dic);
            }
            for (int k = 0; k < dt6.Rows.Count; k++)
            {
                List<String> dic = new List<string>();
                for (int l = 0; l < dt6.Columns.Count; l++)
                {
                    dic.Add(Convert.ToString(dt6.Rows[k][l]));
                }
                lst6.Add(dic);
            }
            var model = new { shapePRC = lst, shapeCTS = lst2, cutPRC = lst3, cutCTS = lst4, colorPRC = lst5, colorCTS = lst6 };
            System.Web.Script.Serialization.JavaScriptSerializer jss = new System.Web.Script.Serialization.JavaScriptSerializer();
            String jsonString = jss.Serialize(model);
            return jsonString;
        }
        catch (Exception ex)
        {
            // The message is appended directly after "Error" with no separator.
            return "Error" + ex.Message;
        }
    }


    /// <summary>
    /// For Remove Stone from basket
    /// </summary>
    /// <param name="PacketNos">PacketNos</param>
    /// <returns>String</returns>
    public string RemoveFromBasket(string PacketNos)
    {
        // Returns the data layer's message for the comma-free packet string it is given; any
        // exception becomes "Error".
        try
        {
            string strMsg = DataQuery.RemoveFromBasket(PacketNos);
            return strMsg;
        }
        catch (Exception ex)
        {
            return "Error";
        }
    }

    /// <summary>
    /// For Export Of Stock Show Report Data
    /// </summary>
    /// <param name="SelectedPacketNo">SelectedPacketNo</param>
    /// <param name="PacketNos">PacketNos</param>
    /// <returns>String</returns>
    public string ExportShowReportData(string Token, string SelectedPacketNo, string PacketNos)
    {
        // The token is passed through to the data layer and not checked here; the result string is
        // returned as is.
        try
        {
            string rst = DataQuery.ExportShowReportData(Token, SelectedPacketNo, PacketNos);
            return rst;
        }
        catch (Exception ex)
        {
            return "Error";
        }
    }

    /// <summary>
    /// For Bank Rate
    /// </summary>
    /// <returns_>String</returns_>
    public string BankRate(string Terms)
    {
        // Builds the command as the procedure name followed by the quoted Terms literal, and
        // converts the table with DatatableToJson.
        PribevioSqlDB dbsql = new PribevioSqlDB();
        return DataQuery.DatatableToJson(dbsql.GetData("SP_GET_BANK_RATE " + ToSqlLiteral(Terms)), 0, null);
    }
    public string BankRate_NEW(string Terms)
    {
        PribevioSqlDB dbsql = new PribevioSqlDB();
        // Runs the same command as BankRate but serializes with DataTableToJSONWithStringBuilder,
        // so the JSON layout can differ between the two.
        return (DataTableToJSONWithStringBuilder(dbsql.GetData("SP_GET_BANK_RATE " + ToSqlLiteral(Terms))));
    }
    public string BankRate_NEW_1(string Terms,string Token)
    {
        // The database object is created before the token check, but no query runs unless the
        // token resolves to a positive user id.
        PribevioSqlDB dbsql = new PribevioSqlDB();
        
        int UserID = CloudService.CheckToken(Token);
        if (UserID <= 0)
        {
            return "Login Again";
        }
        // An empty Terms is sent as an explicit '' literal, so the procedure always gets two
        // arguments. The user id is appended as a quoted string.
        return (DataTableToJSONWithStringBuilder(dbsql.GetData("SP_GET_BANK_RATE_1 " + (string.IsNullOrEmpty(Terms) ? "''" : ToSqlLiteral(Terms)) + ",'"+Convert.ToString(UserID)+"'")));
    }

    /// <summary>
    /// Doubles every single quote and wraps the result in quotes. For example, O'Neil becomes
    /// 'O''Neil'. Null or empty input yields empty text, so the command then ends with the
    /// procedure name and no argument.
    /// </summary>
    private static string ToSqlLiteral(string value)
    {
        if (string.IsNullOrEmpty(value))
            return "";
        return "'" + value.Replace("'", "''") + "'";
    }
    
    /// <summary>
    /// Builds one dictionary per row holding the raw column objects, not strings, so numbers and
    /// dates keep their JSON types. MaxJsonLength is raised to Int32.MaxValue so large tables do
    /// not exceed the serializer's default size limit.
    /// </summary>
    public string ConvertDataTabletoString(DataTable dt)
    {
        JavaScriptSerializer serializer = new JavaScriptSerializer { MaxJsonLength = Int32.MaxValue, RecursionLimit = 100 };
        List<Dictionary<string, object>> rows = new List<Dictionary<string, object>>();
        Dictionary<string, object> row;
        foreach (DataRow dr in dt.Rows)
        {
            row = new Dictionary<string, object>();
            foreach (DataColumn col in dt.Columns)
            {
                row.Add(col.ColumnName, dr[col]);
            }
            rows.Add(row);
        }
        return serializer.Serialize(rows);
    }
    #endregion

    /// <summary>
    /// For Save Bid System
    /// </summary>
    /// <param name="BIDMASTERS"></param>
    /// <param name="Bidtype"></param>
    /// <param name="Token"></param>
    /// <returns></returns>
    public string SAVE_BID(string BIDMASTERS, string Bidtype, string Token,string bidfrom)
    {
        // The flow runs in this order: deserialize the bid list, check the token, require the
        // BID_ALLOW right to be "1", load user details, fill each bid, and reject the whole
        // request if any stone is paired. After that it logs the attempt, saves the bids as XML,
        // mails an HTML table of the allowed bids with an exported file, and deletes that file.
        // Possible results are "Login Again", "FAIL", "You can't Bid this stones.", "Error", or
        // three lists joined by "|".
        try
        {
            JavaScriptSerializer oSerializer = new JavaScriptSerializer();
            List<BID_MAS> objProp_Bid = new List<BID_MAS>();
            // Deserialization runs before the token check, so malformed JSON returns "Error" even
            // when the token is also invalid.
            objProp_Bid = oSerializer.Deserialize<List<BID_MAS>>(BIDMASTERS);
            PribevioSqlDB dbsql = new PribevioSqlDB();
            int UserID = CloudService.CheckToken(Token);
            if (UserID <= 0)
            {
                return "Login Again";
            }
            else
            {

                string strRights = CloudService.CheckRights(UserID, "BID_ALLOW");
                if (strRights == "1")
                {
                    //For getting client detail
                    DataTable dtUserDetails = dbsql.GetData("GetUserDetais " + Convert.ToInt32(UserID));
                    // User details are read by position: 0 city, 1 client name, 2 client email, 3
                    // seller email, 4 salesperson name. If no row comes back, the indexer throws
                    // and the result is "Error".
                    string City = Convert.ToString(dtUserDetails.Rows[0][0]);
                    string ClientName = Convert.ToString(dtUserDetails.Rows[0][1]);
                    string ClientEmail = Convert.ToString(dtUserDetails.Rows[0][2]);
                    string SellerEmail = Convert.ToString(dtUserDetails.Rows[0][3]);
                    string SalesPersonName = Convert.ToString(dtUserDetails.Rows[0][4]);
                    string _packetNos = "";
                    // This table collects packet number, bid discount, bid price and bid value for
                    // each submitted bid, and is later handed to ExportBidData.
                    DataTable dt = new DataTable();

                    dt.Columns.Add("PACKET_NO", typeof(String));
                    dt.Columns.Add("BID_DISC", typeof(decimal));
                    dt.Columns.Add("BID_PRICE_CTS", typeof(decimal));
                    dt.Columns.Add("BID_VALUE", typeof(decimal));

                    string selectedPacketNo = string.Empty;
                    foreach (var item in objProp_Bid)
                    {

                        // Client and seller fields come from the user's own record, so any values
                        // for them in the incoming JSON are overwritten.
                        item.SALESMAN_NAME = SalesPersonName;
                        item.SELLER_EMAIL = SellerEmail;
                        item.CLIENT = ClientName;
                        item.CLIENT_EMAIL = ClientEmail;
                        item.CLIENT_ID = Convert.ToInt32(UserID);
                        item.BidFrom = bidfrom;
                        // Bid discount is (1 - bidPrice / rap) × -100, rounded to two places. For
                        // example, RAP 5000 and BID_PRICE_CTS 4000 give 1 - 0.8 = 0.2, then ×-100
                        // = -20.00. A RAP of zero throws DivideByZeroException and the result is
                        // "Error".
                        item.BID_DISC = Math.Round(Convert.ToDecimal((new Decimal(1) - (Convert.ToDecimal(item.BID_PRICE_CTS) / item.RAP)) * -100), 2);

                        dt.Rows.Add(item.PACKET_NO, item.BID_DISC, item.BID_PRICE_CTS, item.BID_VALUE);
                        // Builds a comma list of packet numbers, for example "101,102".
                        selectedPacketNo = selectedPacketNo + (selectedPacketNo.Length > 0 ? "," : "") + Convert.ToString(item.PACKET_NO);
                    }

                    PribevioSqlDB dbsql1 = new PribevioSqlDB();
                    // Each comma becomes "','" to form a quoted IN list. For example, 101,102
                    // becomes IN('101','102'). Missing pair numbers come back as empty text
                    // because of ISNULL.
                    DataTable dt17 = dbsql1.GetData("SELECT ISNULL(PAIR_PACKET_NO,'') as PAIR_PACKET_NO,PACKET_NO FROM STOCK WHERE PACKET_NO IN('" + selectedPacketNo.Replace(",", "','") + "')");
                    int sum1 = 0;
                    // A single non-empty PAIR_PACKET_NO among the selected stones rejects the
                    // whole request before anything is logged or saved.
                    if (dt17.Rows.Count > 0)
                    {
                        for (int j = 0; j < dt17.Rows.Count; j++)
                        {
                            if (dt17.Rows[j]["PAIR_PACKET_NO"].ToString() != "")
                            {
                                sum1 = 1;
                            }
                        }
                    }

                    if (sum1 == 1)
                    {
                        return "You can't Bid this stones.";
                    }
                    //NEW ADD FOR USER LOG INFORMATION
                    UserLogInfo objLog = new UserLogInfo();
                    // The log entry is written before saving, so it records the attempt even when
                    // Save_BID later fails.
                    objLog.USER_ID = Convert.ToInt64(UserID);

                    objLog.IS_MAIL = false;
                    objLog.LOG_DETAIL = selectedPacketNo;
                    objLog.ACTION_TYPE = "BIDSTONE";
                    objLog.TOKEN_NO = Token;
                    objLog.USER_LOG_INFO(objLog);


                    // XmlSerializer names the root after the list type. The root is swapped for
                    // DocumentElement while its child elements are kept unchanged.
                    XmlDocument doc = ConvertToXml(objProp_Bid);
                    string MasterXML = "<DocumentElement>" + doc.DocumentElement.InnerXml + "</DocumentElement>";
                    DataTable dt1 = new DataTable();
                    dt1 = DataQuery.Save_BID(MasterXML);
                    // A null or empty save result returns "Error"; no mail is sent and no export
                    // is made.
                    if (dt1 != null && dt1.Rows.Count > 0)
                    {
                        
                        DataTable dtAllowBID = null;
                        StringBuilder HtmlString = new StringBuilder();
                       // CopyToDataTable throws on an empty row array, so the match count is
                       // checked first. dtAllowBID stays null when no row has BID_ALLOWED = 'Y',
                       // and then no mail is sent.
                       dtAllowBID = dt1.Select("BID_ALLOWED = 'Y'").Length > 0 ? dt1.Select("BID_ALLOWED = 'Y'").CopyToDataTable() : dtAllowBID;
                        if (dtAllowBID != null)
                        {
                            // More than 25 submitted bids switches to a fixed-height scrolling
                            // block. The count is of submitted bids, not of allowed rows.
                            if (objProp_Bid.Count > 25)
                                HtmlString.Append("<div style ='overflow:auto;width:800px;height:450px;float:left'><br/>");
                            else
                                HtmlString.Append("<div style ='overflow:auto;width:800px;height:auto;float:left'><br/>");

                            HtmlString.Append("<table frame='border' rules='all' style='border:solid 1px;width:100%;font-family: Verdana;font-size: 13px;'>");
                            // The header list has 18 columns, matching the 18 cells appended for
                            // each row below.
                            string COLUMNS = "Packet No,DNA,Shape,Carat,Col,Clarity,Cut,Pol,Sym,Fls,Rap.($),Disc %,Price/ct,Bid Disc %,Bid Price/ct,Bid Value,Date,Bid expiry";
                            string[] colstr = COLUMNS.Split(',');
                            HtmlString.Append("<tr>");
                            for (int j = 0; j < colstr.Length; j++)
                            {
                                HtmlString.Append("<td align='center' valign='middle' style='border:solid 1px'>" + colstr[j].ToString() + "</td>");
                            }
                            HtmlString.Append("</tr>");
                            for (int i = 0; i < dtAllowBID.Rows.Count; i++)
                            {
                                // Builds the packet list with each number wrapped in doubled
                                // single quotes and separated by commas, for example
                                // ''101'',''102''. It is passed to ExportBidData.
                                _packetNos += _packetNos == "" ? "''" + dtAllowBID.Rows[i]["PACKET_NO"].ToString() + "''" : ",''" + dtAllowBID.Rows[i]["PACKET_NO"].ToString() + "''";
                                // Matches the saved row to the submitted bid by comparing packet
                                // numbers as decimals, so "00101" and 101 are equal. Both must be
                                // numeric. If Find returns null, the next use of objProp throws
                                // and the method returns "Error".
                                BID_MAS objProp = objProp_Bid.Find(a => Convert.ToDecimal(a.PACKET_NO) == Convert.ToDecimal(dtAllowBID.Rows[i]["PACKET_NO"]));
                                // Bid date and bid end time are shown as day/month/year with a
                                // 12-hour clock and AM/PM.
                                DateTime now = Convert.ToDateTime(dtAllowBID.Rows[i]["BID_DATE"]); string newdate = now.ToString("dd/MM/yyyy hh:mm tt"); DateTime now1 = Convert.ToDateTime(dtAllowBID.Rows[i]["BID_END_TIME"]); string newdate1 = now1.ToString("dd/MM/yyyy hh:mm tt");
                                HtmlString.Append("<tr>");
                                HtmlString.Append("<td align='center' valign ='middle' style='border:solid 1px'>" + objProp.PACKET_NO + "</td>");
                                string packet_no = objProp.PACKET_NO.ToString().Trim();
                                string url = "http://www.stone-viewer.example/DiamondView.aspx?pid=" + packet_no;
                                HtmlString.Append("<td align='center' valign ='middle' style='border:solid 1px'><a href='" + url + "' target='_blank'>DNA</a></td>");
                                // Text grading fields are HTML-encoded before going into the mail
                                // table. The numeric fields below are appended as they are.
                                HtmlString.Append("<td align='center' valign ='middle' style='border:solid 1px'>" + HttpUtility.HtmlEncode(Convert.ToString(objProp.SHAPE)) + "</td>");
                                HtmlString.Append("<td align='center' valign ='middle' style='border:solid 1px'>" + HttpUtility.HtmlEncode(Convert.ToString(objProp.CTS)) + "</td>");
                                HtmlString.Append("<td align='center' valign ='middle' style='border:solid 1px'>" + HttpUtility.HtmlEncode(Convert.ToString(objProp.COLOR)) + "</td>");
                                HtmlString.Append("<td align='center' valign ='middle' style='border:solid 1px'>" + HttpUtility.HtmlEncode(Convert.ToString(objProp.CLARITY)) + "</td>");
                                HtmlString.Append("<td align='center' valign ='middle' style='border:solid 1px'>" + HttpUtility.HtmlEncode(Convert.ToString(objProp.CUT)) + "</td>");
                                HtmlString.Append("<td align='center' valign ='middle' style='border:solid 1px'>" + HttpUtility.HtmlEncode(Convert.ToString(objProp.POLISH)) + "</td>");
                                HtmlString.Append("<td align='center' valign ='middle' style='border:solid 1px'>" + HttpUtility.HtmlEncode(Convert.ToString(objProp.SYM)) + "</td>");
                                HtmlString.Append("<td align='center' valign ='middle' style='border:solid 1px'>" + HttpUtility.HtmlEncode(Convert.ToString(objProp.FLS)) + "</td>");
                                HtmlString.Append("<td align='center' valign ='middle' style='border:solid 1px'>" + objProp.RAP + "</td>");
                                HtmlString.Append("<td align='center' valign ='middle' style='border:solid 1px'>" + objProp.DISC + "</td>");
                                HtmlString.Append("<td align='center' valign ='middle' style='border:solid 1px'>" + objProp.PRICE_CTS + "</td>");
                                HtmlString.Append("<td align='center' valign ='middle' style='border:solid 1px'>" + objProp.BID_DISC + "</td>");
                                HtmlString.Append("<td align='center' valign ='middle' style='border:solid 1px'>" + objProp.BID_PRICE_CTS + "</td>");
                                HtmlString.Append("<td align='center' valign ='middle' style='border:solid 1px'>" + objProp.BID_VALUE + "</td>");
                                HtmlString.Append("<td align='center' valign ='middle' style='border:solid 1px'>" + newdate + "</td>");
                                HtmlString.Append("<td align='center' valign ='middle' style='border:solid 1px'>" + newdate1 + "</td>");
                                HtmlString.Append("</tr>");
                            }
                            HtmlString.Append("</table>");
                            HtmlString.Append("</div>");

                            // The export file path is attached to the mail, and the file is then
                            // deleted. Errors during the delete are swallowed so the result string
                            // is still returned.
                            string PATH_FILE = DataQuery.ExportBidData(_packetNos, dt);
                            MainWebsite.Page_Class.MailContext.BIDMainContent("", "Customer", Bidtype, "", ClientName, "", City, ClientEmail, PATH_FILE, HtmlString.ToString());
                            try
                            {
                                if (System.IO.File.Exists(PATH_FILE))
                                {
                                    System.IO.File.Delete(PATH_FILE);
                                }
                            }
                            catch (Exception ex)
                            {

                            }
                        }
                        // The result is always taken from the first row of the save result, even
                        // when no bid was allowed and no mail was sent.
                        return dt1.Rows[0]["SUCCESS_LIST"].ToString() + "|" + dt1.Rows[0]["EXPIRY_LIST"].ToString() + "|" + dt1.Rows[0]["ERROR_LIST"].ToString();
                    }
                    else
                        return "Error";
                }
                else
                {
                    return "FAIL";
                }
            }
        }
        catch (Exception ex)
        {
            return "Error";
        }
    }

    /// <summary>
    /// Serializes any object with an XmlSerializer built for its runtime type and loads the output
    /// into an XmlDocument. The stream is rewound to position 0 before Load; without that, Load
    /// would start reading at the end of the stream.
    /// </summary>
    public static XmlDocument ConvertToXml(object list)
    {
        XmlDocument doc = new XmlDocument();
        XmlSerializer serializer = new XmlSerializer(list.GetType());
        using (MemoryStream stream = new MemoryStream())
        {
            serializer.Serialize(stream, list);
            stream.Position = 0;
            doc.Load(stream);
            return doc;
        }
    }
}
