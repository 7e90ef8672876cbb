/*
 * Backs a bid-list page. On the first request it copies timer settings from the database into
 * response cookies, and its static page methods return JSON for a paged bid grid and for
 * per-packet bid history, and delete bids. Get_BID_Data reads grid paging and date parameters,
 * narrows the query by the session's customer or salesman identity, and maps the returned rows
 * into BID_MAS_DISPLAY objects by reflection. BID_DELETE removes bids for the session client,
 * builds an HTML table and an exported file from the removed rows, hands both to a mail routine,
 * then deletes the file. Every endpoint reads session values set elsewhere, and most turn any
 * exception into an empty string or an empty packet.
 */
using MainWebsite.DataClass;
using System.Data;
using System.Web.Services;
using System.Web.Script.Serialization;
using System.Web.Script.Services;
using System.Web;
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using MainWebsite;
using System.Text;
using System.Reflection;
using MainWebsite.Page_Class;
using System.Web.UI.HtmlControls;


public partial class User_MyBid : System.Web.UI.Page
{
    /// <summary>
    /// Writes four cookies from the first row of the timer query so client script can read the bid
    /// start time, end time, refresh interval and timer seconds.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {

        // Runs only on the first request of a signed-in session. Postbacks and anonymous requests
        // get no new cookies.
        if (!IsPostBack && HttpContext.Current.Session["USER_ID"] != null)
        {
        
                // All four values come from row 0. If the query returns no rows, Rows[0] throws,
                // and nothing here catches it.
                DataTable dt = DataQuery.Get_Timmer_Time_NEW();
                // No Expires value is set, so each cookie lasts only as long as the browser
                // session.
                HttpCookie BidStime = new HttpCookie("BidStime", Convert.ToString(dt.Rows[0]["StartDate"]));
                HttpContext.Current.Response.Cookies.Add(BidStime);

                HttpCookie BidTime = new HttpCookie("BidEtime", Convert.ToString(dt.Rows[0]["timmer"]));
                HttpContext.Current.Response.Cookies.Add(BidTime);

                HttpCookie RefreshTime = new HttpCookie("RefreshTime", Convert.ToString(dt.Rows[0]["RefreshTime"]));
                HttpContext.Current.Response.Cookies.Add(RefreshTime);

                HttpCookie timmerSecond = new HttpCookie("timmerSecond", Convert.ToString(dt.Rows[0]["timmerSecond"]));
                HttpContext.Current.Response.Cookies.Add(timmerSecond);

        }
    }


    /// <summary>
    /// Grid data source reachable by GET. It returns a serialized string whose sEcho,
    /// iTotalRecords, iTotalDisplayRecords and aaData keys follow the paging protocol the grid
    /// sends.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod(UseHttpGet = true, ResponseFormat = ResponseFormat.Json)]
    public static string Get_BID_Data()
    {

        try
        {
            HttpContext context = HttpContext.Current;
            DataTable dt = new DataTable();
            DataSet ds = new DataSet();
            List<BID_MAS_DISPLAY> result = new List<BID_MAS_DISPLAY>();
            // sEcho is echoed back unchanged so the grid can match each response to its request.
            string sEcho = context.Request.Params["sEcho"];
            // Turns the zero-based offset into a one-based inclusive range. For example,
            // iDisplayStart=20 and iDisplayLength=10 give start 21 and end 30. Missing parameters
            // convert to 0, which gives start 1 and end 0.
            int start = Convert.ToInt32(HttpContext.Current.Request.Params["iDisplayStart"]) + 1;
            int end = Convert.ToInt32(HttpContext.Current.Request.Params["iDisplayStart"]) +
                            Convert.ToInt32(HttpContext.Current.Request.Params["iDisplayLength"]);

            string FromDate = Convert.ToString(HttpContext.Current.Request.Params["FromDate"]);
            string ToDate = Convert.ToString(HttpContext.Current.Request.Params["ToDate"]);
            string SALESMAN_NAME = "";
            string CLIENT = "";

            // Customers are filtered by their own user id and salesmen by their display name. Any
            // other user type leaves both filters blank.
            string UserType = Convert.ToString(HttpContext.Current.Session["USER_TYPE"]);
            if (UserType == "CUSTOMER")
            CLIENT = HttpContext.Current.Session["USER_ID"].ToString(); 
            if (UserType == "SALESMAN")
            SALESMAN_NAME= HttpContext.Current.Session["DISP_NAME"].ToString(); 
        
             // For this fixed set of session user ids, both filters are cleared, so the query is
             // not narrowed by client or salesman. The user id is still passed as the last
             // argument.
             if (Convert.ToString(HttpContext.Current.Session["USER_ID"]) == "10559" || Convert.ToString(HttpContext.Current.Session["USER_ID"]) == "150" || Convert.ToString(HttpContext.Current.Session["USER_ID"]) == "102097" || Convert.ToString(HttpContext.Current.Session["USER_ID"]) == "124138" || Convert.ToString(HttpContext.Current.Session["USER_ID"]) == "151")
             {
             SALESMAN_NAME="";
             CLIENT="";
             }
            
            // The dataset must hold three tables: table 0 has the total row count in its first
            // cell, table 1 holds the page rows, and table 2's first row holds the two counts sent
            // back below.
            ds = DataQuery.GET_BID_LIST(FromDate, ToDate, SALESMAN_NAME, CLIENT,start.ToString(), end.ToString(), Convert.ToString(HttpContext.Current.Session["USER_ID"]));

            int TotalRow = Convert.ToInt32(ds.Tables[0].Rows[0][0].ToString());
            dt = ds.Tables[1];

            // For the same id set, rows are regrouped with PENDING first and then SOLD, EXPIRED or
            // DELETE, each group keeping its query order. Rows with any other status are left out
            // of aaData, while iTotalRecords still reports TotalRow.
            if (Convert.ToString(HttpContext.Current.Session["USER_ID"]) == "10559" || Convert.ToString(HttpContext.Current.Session["USER_ID"]) == "150" || Convert.ToString(HttpContext.Current.Session["USER_ID"]) == "102097" || Convert.ToString(HttpContext.Current.Session["USER_ID"]) == "124138" || Convert.ToString(HttpContext.Current.Session["USER_ID"]) == "151")
            {
                List<BID_MAS_DISPLAY> Pend = new List<BID_MAS_DISPLAY>();
                List<BID_MAS_DISPLAY> Opend = new List<BID_MAS_DISPLAY>();
                List<BID_MAS_DISPLAY> AllData = new List<BID_MAS_DISPLAY>();
                Pend = DataTableToList(dt).Where(t => t.STATUS == "PENDING").ToList();
                Opend = DataTableToList(dt).Where(t => t.STATUS == "SOLD" || t.STATUS == "EXPIRED" || t.STATUS == "DELETE").ToList();
                AllData.AddRange(Pend);
                AllData.AddRange(Opend);
                result = AllData;
            }
            else
            {
                result = DataTableToList(dt);
            }

            // Both totals are TotalRow, so the grid shows no difference between filtered and
            // unfiltered counts.
            var packet = new 
            {
                sEcho = sEcho,
                iTotalRecords = TotalRow,
                iTotalDisplayRecords = TotalRow,
                aaData = result,
                Count = ds.Tables[2].Rows[0][0].ToString(),
                PendingCount = ds.Tables[2].Rows[0][1].ToString()
            };
            JavaScriptSerializer serialize = new JavaScriptSerializer();
            string _ErrMsg = serialize.Serialize(packet);
            return _ErrMsg;
        }
        catch (Exception ex)
        {
            // Any failure, including a missing table or row, returns an empty page with a blank
            // sEcho and without the Count and PendingCount keys.
            List<BID_MAS_DISPLAY> result = new List<BID_MAS_DISPLAY>();
            var packet = new
            {

                sEcho = "",
                iTotalRecords = result.Count(),
                iTotalDisplayRecords = result.Count(),
                aaData = result
            };
            JavaScriptSerializer serialize = new JavaScriptSerializer();
            string _ErrMsg = serialize.Serialize(packet);
            return _ErrMsg;
        }
    }


    /// <summary>
    /// Returns one packet's bid history as a JSON array string, scoped the same way as
    /// Get_BID_Data. A customer passes their user id, a salesman passes their display name, and the
    /// fixed id set passes type "ADMIN" with an empty id. Any other user type passes two empty
    /// strings.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static string GET_BID_HISTORY(string packet_no)
    {
        string UserType = "";
        string UserId = "";
        try
        {

            UserType = Convert.ToString(HttpContext.Current.Session["USER_TYPE"]);
            if (UserType == "CUSTOMER")
                UserId = HttpContext.Current.Session["USER_ID"].ToString();
            if (UserType == "SALESMAN")
                UserId = HttpContext.Current.Session["DISP_NAME"].ToString();
            if (Convert.ToString(HttpContext.Current.Session["USER_ID"]) == "10559" || Convert.ToString(HttpContext.Current.Session["USER_ID"]) == "150" || Convert.ToString(HttpContext.Current.Session["USER_ID"]) == "102097" || Convert.ToString(HttpContext.Current.Session["USER_ID"]) == "124138" || Convert.ToString(HttpContext.Current.Session["USER_ID"]) == "151")
            {
                UserType = "ADMIN";
                UserId = "";
            }
            // The id check above overrides the customer or salesman choice, because it runs after
            // them.
            DataTable dt = DataQuery.Get_Bid_History(UserType, UserId, packet_no);

            // An empty result table serializes to an empty string, not "[]".
            string Data = DataTableToJSONWithStringBuilder(dt);


            return Data;
        }
        catch (Exception ex)
        {
            // Errors also return an empty string, so callers cannot tell a failure from an empty
            // history.
            return "";
        }
    }

    /// <summary>
    /// Fetches the history of the named user rather than the session user. It requires a session,
    /// and it stops customers from asking for anyone but themselves. Other user types may pass any
    /// id.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static string GET_BID_HISTORY_USER(string packet_no, string UserId)
    {
        string UserType = "";
        try
        {
            if (HttpContext.Current.Session["USER_ID"] == null)
                return "";
            // Ids are compared as strings, so "0150" and "150" count as different users and the
            // request returns empty.
            if (Convert.ToString(HttpContext.Current.Session["USER_TYPE"]) == "CUSTOMER" && Convert.ToString(UserId) != Convert.ToString(HttpContext.Current.Session["USER_ID"]))
                return "";
            // The lower-case type "customer" is always sent, whoever the caller is.
            UserType = "customer";
            DataTable dt = DataQuery.Get_Bid_History(UserType, UserId, packet_no);

            string Data = DataTableToJSONWithStringBuilder(dt);


            return Data;
        }
        catch (Exception ex)
        {
            return "";
        }
    }

    /// <summary>
    /// Deletes bids on the given packets for the session client. It returns "NOT_ALLOW_REMOVE" when
    /// the data layer refuses, "Success" after mailing, and an empty string on any exception.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static string BID_DELETE(string packet_no)
    {
        try
        {

            // A missing session id converts to 0, and that value is still passed to the delete
            // query.
            int CLIENT_ID = Convert.ToInt32(HttpContext.Current.Session["USER_ID"]);
            DataSet dsDelete = DataQuery.Bid_Delete(packet_no, CLIENT_ID);

            // The first cell of table 0 carries the refusal marker. Otherwise table 0 holds the
            // removed rows. An empty table throws here and ends in the catch.
            if (Convert.ToString(dsDelete.Tables[0].Rows[0][0]) == "NOT_ALLOW_REMOVE")
            {
                return "NOT_ALLOW_REMOVE";
            }

            // These session values are read only after the delete call has run. If any is null,
            // ToString throws and the method returns an empty string.
            string Company = HttpContext.Current.Session["COMPANY_NAME"].ToString();
            string Client = HttpContext.Current.Session["DISP_NAME"].ToString();
            string ClientEmail = HttpContext.Current.Session["EMAIL_ID"].ToString();
            string SellerEmail = HttpContext.Current.Session["SALESMAN_EMAIL"].ToString();
            string SalesmanName = HttpContext.Current.Session["SALESMAN_NAME"].ToString();
            string StrPacket_no = "";
            // A four-column table of bid figures for the removed rows, handed to ExportBidData.
            DataTable dt = new DataTable();
            dt.Columns.Add("PACKET_NO", typeof(string));
            dt.Columns.Add("BID_DISC", typeof(decimal));
            dt.Columns.Add("BID_PRICE_CTS", typeof(decimal));
            dt.Columns.Add("BID_VALUE", typeof(decimal));
            List<BID_MAS> result = new List<BID_MAS>();
            // Columns of table 0 are matched to BID_MAS properties by name. Unmatched properties
            // keep their defaults.
            result = Delete_DataTableToList(dsDelete.Tables[0]);
            foreach (var dr in result)
            {
                dr.SALESMAN_NAME = SalesmanName;
                dr.SELLER_EMAIL = SellerEmail;
                dr.CLIENT = Client;
                dr.CLIENT_EMAIL = ClientEmail;
                dr.CLIENT_ID = Convert.ToInt32(HttpContext.Current.Session["USER_ID"].ToString());
                // Builds a comma-joined packet list. For example, packets A, B and C give "A,B,C".
                StrPacket_no += StrPacket_no == "" ? dr.PACKET_NO : "," + dr.PACKET_NO;
                dt.Rows.Add(dr.PACKET_NO, dr.BID_DISC, dr.BID_PRICE_CTS, dr.BID_VALUE);
            }


            StringBuilder sbTable = new StringBuilder();
            // More than 25 rows get a fixed 450px scrolling box. Fewer rows let the box grow to
            // fit.
            if (result.Count > 25)
            {
                sbTable.Append("<div style ='overflow:auto;width:800px;height:450px;float:left'><br/>");
            }
            else
            {
                sbTable.Append("<div style ='overflow:auto;width:800px;height:auto;float:left'><br/>");
            }
            sbTable.Append("<table frame='border' rules='all' style='border:solid 1px;width:100%;font-family: Verdana;font-size: 13px;'>");
            // Sixteen headers. Their order must match the sixteen cells appended for each row
            // below.
            string Header = "Packet No,DNA,Shape,Col,Carat,Clarity,Cut,Pol,Sym,Fls,Rap.($),Disc %,Price/ct,Bid Disc %,Bid Price/ct,Bid Value";

            string[] HeaderArry = Header.Split(',');
            sbTable.Append("<tr>");

            for (int j = 0; j < HeaderArry.Length; j++)
            {
                sbTable.Append("<td align='center' valign='middle' style='border:solid 1px'>" + HeaderArry[j].ToString() + "</td>");
            }


            sbTable.Append("</tr>");
            foreach (var dr in result)
            {
                sbTable.Append("<tr>");
                sbTable.Append("<td align='center' valign ='middle' style='border:solid 1px'>" + dr.PACKET_NO + "</td>");
                // Only the link parameter uses the trimmed value. The first cell shows PACKET_NO
                // as stored.
                string rowPacketNo = dr.PACKET_NO.ToString().Trim();
                string strDiamondPath = "http://dna-viewer.example/DiamondView.aspx?pid=" + rowPacketNo;
                sbTable.Append("<td align='center' valign ='middle' style='border:solid 1px'><a href='" + strDiamondPath + "' target='_blank'>DNA</a></td>");
                sbTable.Append("<td align='center' valign ='middle' style='border:solid 1px'>" + dr.SHAPE + "</td>");
                sbTable.Append("<td align='center' valign ='middle' style='border:solid 1px'>" + dr.COLOR + "</td>");
                sbTable.Append("<td align='center' valign ='middle' style='border:solid 1px'>" + dr.CTS + "</td>");
                sbTable.Append("<td align='center' valign ='middle' style='border:solid 1px'>" + dr.CLARITY + "</td>");
                sbTable.Append("<td align='center' valign ='middle' style='border:solid 1px'>" + dr.CUT + "</td>");
                sbTable.Append("<td align='center' valign ='middle' style='border:solid 1px'>" + dr.POLISH + "</td>");
                sbTable.Append("<td align='center' valign ='middle' style='border:solid 1px'>" + dr.SYM + "</td>");
                sbTable.Append("<td align='center' valign ='middle' style='border:solid 1px'>" + dr.FLS + "</td>");
                sbTable.Append("<td align='center' valign ='middle' style='border:solid 1px'>" + dr.RAP.ToString() + "</td>");
                sbTable.Append("<td align='center' valign ='middle' style='border:solid 1px'>" + dr.DISC.ToString() + "</td>");
                sbTable.Append("<td align='center' valign ='middle' style='border:solid 1px'>" + dr.PRICE_CTS.ToString() + "</td>");
                sbTable.Append("<td align='center' valign ='middle' style='border:solid 1px'>" + dr.BID_DISC.ToString() + "</td>");
                sbTable.Append("<td align='center' valign ='middle' style='border:solid 1px'>" + dr.BID_PRICE_CTS.ToString() + "</td>");
                sbTable.Append("<td align='center' valign ='middle' style='border:solid 1px'>" + dr.BID_VALUE.ToString() + "</td>");
                sbTable.Append("</tr>");

            }

            sbTable.Append("</table>");
            sbTable.Append("</div>");

            // The exported file's path is passed to the mail call and removed afterwards.
            string FilePath = DataQuery.ExportBidData(StrPacket_no, dt);

            // The packet_no argument is passed here as received, not the StrPacket_no list built
            // from the returned rows.
            MainWebsite.Page_Class.MailContext.BIDMainContent(packet_no,
                                                     "Customer",
                                                     "DELETE",
                                                     "",
                                                     Client,
                                                     "",
                                                     Company,
                                                     ClientEmail,
                                                     FilePath,
                                                     sbTable.ToString());

            // The file is removed only after the mail call returns. If that call throws, the catch
            // runs and the file stays on disk.
            if (File.Exists(FilePath))
                File.Delete(FilePath);

            return "Success";
        }
        catch (Exception ex)
        {
            return "";
        }


    }

    /// <summary>
    /// Maps each row to a BID_MAS_DISPLAY by setting every public property from the column of the
    /// same name, converting through its string form. A property with no matching column, or a
    /// value that fails to convert, throws inside the inner try and keeps its default (null, or 0
    /// for CLIENT_ID).
    /// </summary>
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static List<BID_MAS_DISPLAY> DataTableToList(DataTable table)
    {
        List<BID_MAS_DISPLAY> mode = new List<BID_MAS_DISPLAY>();
        try
        {
            foreach (DataRow dr in table.AsEnumerable())
            {

                // Overwrites the row's third column with its own string form. This changes the
                // caller's table, and the change repeats when Get_BID_Data converts the same table
                // twice. If the assignment throws, the outer catch returns the rows built so far.
                dr[2] = dr[2].ToString();
                BID_MAS_DISPLAY model = new BID_MAS_DISPLAY();
                foreach (PropertyInfo prop in model.GetType().GetProperties())
                {
                    try
                    {
                        PropertyInfo propertyInfos = model.GetType().GetProperty(prop.Name);
                        // Convert.ToString turns DBNull into an empty string, so string properties
                        // get "". For CLIENT_ID, an empty or non-numeric value fails ChangeType
                        // and stays 0.
                        propertyInfos.SetValue(model, Convert.ChangeType(Convert.ToString(dr[prop.Name]), propertyInfos.PropertyType), null);

                    }
                    catch
                    {

                    }

                }
                mode.Add(model);
            }

            return mode;
        }
        catch
        {
            return mode;
        }

    }

    /// <summary>
    /// One grid row. Property names must equal the query's column names for the mapping to fill
    /// them, and they become the JSON keys in aaData. Almost everything is a string, so any column
    /// type converts.
    /// </summary>
    public class BID_MAS_DISPLAY
    {

        public string SRNO { get; set; }
        public string HISTORYCNT { get; set; }
        public string BID { get; set; }
        public string SALESMAN_NAME { get; set; }
        public string CLIENT { get; set; }
        public string TRANS_DATE { get; set; }
        public string NEW_ARRIVAL_DATE { get; set; }
        public string PACKET_NO { get; set; }
        public string COMPANY { get; set; }
        public string Parameters { get; set; }
        public string DNA { get; set; }
      
        public string RAP { get; set; }
        public string DISC { get; set; }
        public string PRICE_CTS { get; set; }
        public string BID_DISC { get; set; }
        public string BID_PRICE_CTS { get; set; }
        public string BID_VALUE { get; set; }
        public string STATUS { get; set; }
        public int CLIENT_ID { get; set; }
        public string CLIENT_EMAIL { get; set; }
        public string SELLER_EMAIL { get; set; }
        public string TYPE { get; set; }
        public string RANK1 { get; set; }
        public string BID_TYPE { get; set; }
        public string LEFT_TIME { get; set; }
        public string RELEASE_TIME { get; set; }
        public string BID_WIN_VALUE { get; set; }
        public string ADDITIONAL_DISC { get; set; }
        public string GROUP_BY { get; set; }
        public string FINAL_RANK { get; set; }

    }




    /// <summary>
    /// Same reflection mapping as DataTableToList, but into BID_MAS for the delete mail. Its
    /// decimal properties parse the string form with ChangeType, and an empty or bad value leaves
    /// 0.
    /// </summary>
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static List<BID_MAS> Delete_DataTableToList(DataTable table)
    {
        List<BID_MAS> mode = new List<BID_MAS>();
        try
        {
            foreach (DataRow dr in table.AsEnumerable())
            {

                // Same in-place overwrite of the third column as in DataTableToList, with the same
                // fallback to the partial list on failure.
                dr[2] = dr[2].ToString();
                BID_MAS model = new BID_MAS();
                foreach (PropertyInfo prop in model.GetType().GetProperties())
                {
                    try
                    {
                        PropertyInfo propertyInfos = model.GetType().GetProperty(prop.Name);
                        propertyInfos.SetValue(model, Convert.ChangeType(Convert.ToString(dr[prop.Name]), propertyInfos.PropertyType), null);

                    }
                    catch
                    {

                    }

                }
                mode.Add(model);
            }

            return mode;
        }
        catch
        {
            return mode;
        }

    }

    /// <summary>
    /// A removed bid as used for the mail table and export. The client and seller fields are not
    /// read from the row but are filled from session in BID_DELETE.
    /// </summary>
    public class BID_MAS
    {
        public string SALESMAN_NAME { get; set; }
        public string CLIENT { get; set; }
        public int CLIENT_ID { get; set; }
        public string CLIENT_EMAIL { get; set; }
        public string SELLER_EMAIL { get; set; }
        public string TRANS_DATE { get; set; }
        public string PACKET_NO { get; set; }
        public string SHAPE { get; set; }
        public string CTS { get; set; }
        public string COLOR { get; set; }
        public string CLARITY { get; set; }
        public string CUT { get; set; }
        public string POLISH { get; set; }
        public string SYM { get; set; }
        public string FLS { get; set; }

        public decimal RAP { get; set; }
        public decimal DISC { get; set; }
        public decimal PRICE_CTS { get; set; }
        public decimal BID_DISC { get; set; }
        public decimal BID_PRICE_CTS { get; set; }
        public decimal BID_VALUE { get; set; }
    }


    /// <summary>
    /// Hand-builds a JSON array in which every value is a string. For example, one row with A=1 and
    /// B=x gives [{"A":"1","B":"x"}]. Names and values pass through JavaScriptStringEncode, so
    /// quotes and control characters are escaped. A table with no rows returns an empty string.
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
                    // The last column omits the trailing comma. The else-if below is always true
                    // when it is reached.
                    if (j < table.Columns.Count - 1)
                    {
                        JSONString.Append("\"" + HttpUtility.JavaScriptStringEncode(table.Columns[j].ColumnName.ToString()) + "\":" + "\"" + HttpUtility.JavaScriptStringEncode(table.Rows[i][j].ToString()) + "\",");
                    }
                    else if (j == table.Columns.Count - 1)
                    {
                        JSONString.Append("\"" + HttpUtility.JavaScriptStringEncode(table.Columns[j].ColumnName.ToString()) + "\":" + "\"" + HttpUtility.JavaScriptStringEncode(table.Rows[i][j].ToString()) + "\"");
                    }
                }
                // Objects are separated by commas, and the last row closes without one.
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



}
