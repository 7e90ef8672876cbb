/*
 * Serves the bid endpoints. Each one checks the caller's token, fetches bid data through
 * DataQuery, and returns JSON or a plain status string. Get_BID_Data narrows rows by the caller's
 * user type and maps them by reflection onto BID_MAS_DISPLAY; for a few listed users it reorders
 * them by status. BID_DELETE removes bids and maps the removed rows onto BID_MAS. It then builds
 * an HTML summary table and an exported file, mails both, and deletes the file.
 * DataTableToJSONWithStringBuilder is also used by the other part of this class to produce flat
 * JSON. Most endpoints catch every exception and return an empty or placeholder result instead of
 * failing.
 */
using MainWebsite;
using MainWebsite.DataClass;
using MainWebsite.CloudService;
using MainWebsite.Page_Class;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Web;
using System.Data;
using System.Web.Http;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.IO;

public partial class FineRestService : IFineRestService
{


    /// <summary>
    /// Returns the serialized bid list for the token's user between the two dates. An invalid token
    /// gives "Login Again". Any later exception gives a serialized empty list, so callers get JSON
    /// rather than an error.
    /// </summary>
    public string Get_BID_Data(string FromDates, string Todates, string Token)
    {

        try
        {
            PribevioSqlDB fh_sql = new PribevioSqlDB();
            int uid = CloudService.CheckToken(Token);
            if (uid <= 0)
            {
                return "Login Again";
            }
            string userID = Convert.ToString(uid);

            // Rows[0] is read below without a count check, so an unknown user id throws and ends
            // in the catch.
            DataTable dtuser = fh_sql.GetData("select user_type,display_name from user_mas where user_id=" + Convert.ToInt32(userID));
            var clientInfo = HttpContext.Current;
            DataTable dtResults = new DataTable();
            DataSet ds = new DataSet();
            List<BID_MAS_DISPLAY> Listdiaplay = new List<BID_MAS_DISPLAY>();
            string FromDate1 = Convert.ToString(FromDates);
            string ToDate1 = Convert.ToString(Todates);
            string Sallsman = "";
            string Customer = "";
            string UserTypeIs = Convert.ToString(dtuser.Rows[0][0]);
            // A CUSTOMER is filtered by their own user id, but a SALESMAN is filtered by display
            // name rather than id. Other user types leave both filters empty, so their query is
            // not narrowed.
            if (UserTypeIs == "CUSTOMER")
            {
                Customer = userID;
            }
            if (UserTypeIs == "SALESMAN")
            {
                Sallsman = Convert.ToString(dtuser.Rows[0][1]);
            }
            // For these four user ids both filters are cleared whatever the user type, so the list
            // is not limited to one salesman or customer.
            if (userID == "10559" || userID == "102097" || userID == "150" || userID=="124138")
            {
                Sallsman = "";
                Customer = "";
            }

            // Asks for rows 0 through 10000. The result is read as table 0 holding the total
            // count, table 1 holding the rows, and row 0 of table 2 holding two further values.
            ds = DataQuery.GET_BID_LIST(FromDate1, ToDate1, Sallsman, Customer, "0", "10000", userID);
            // Throws, and so falls into the catch, when table 0 has no row or a value that does
            // not parse as an int.
            int totalrow = Convert.ToInt32(ds.Tables[0].Rows[0][0].ToString());
            dtResults = ds.Tables[1];
            // This check reads the session's USER_ID, not the token's uid, so the reordering
            // happens only when the session holds one of the listed ids. The result is PENDING
            // bids first, sorted by packet number, then SOLD and EXPIRED in query order. Rows with
            // any other status are dropped.
            if (Convert.ToString(HttpContext.Current.Session["USER_ID"]) == "10559" || Convert.ToString(HttpContext.Current.Session["USER_ID"]) == "150" || Convert.ToString(HttpContext.Current.Session["USER_ID"]) == "102097" || Convert.ToString(HttpContext.Current.Session["USER_ID"]) == "124138")
            {
                List<BID_MAS_DISPLAY> ListPending = new List<BID_MAS_DISPLAY>();
                List<BID_MAS_DISPLAY> ListSoldExpired = new List<BID_MAS_DISPLAY>();
                List<BID_MAS_DISPLAY> SecondList = new List<BID_MAS_DISPLAY>();
                // Packet numbers sort as strings, so "10" comes before "9". DataTableToList runs
                // once per list, so the two lists hold separate objects.
                ListPending = DataTableToList(dtResults).Where(t => t.STATUS == "PENDING").OrderBy(t => Convert.ToString(t.PACKET_NO)).ToList();
                ListSoldExpired = DataTableToList(dtResults).Where(t => t.STATUS == "SOLD" || t.STATUS == "EXPIRED").ToList();
                SecondList.AddRange(ListPending);
                SecondList.AddRange(ListSoldExpired);
                Listdiaplay = SecondList;
            }
            else
            {
                // All other callers get every row in query order, whatever its status.
                Listdiaplay = DataTableToList(dtResults);
            }
            // Passes an empty string, the total row count twice, the display list and the two
            // values from row 0 of table 2.
            R<string, int, int, List<BID_MAS_DISPLAY>, string, string> rr = new R<string, int, int, List<BID_MAS_DISPLAY>, string, string>("", totalrow, totalrow, Listdiaplay, ds.Tables[2].Rows[0][0].ToString(), ds.Tables[2].Rows[0][1].ToString());
            var json = new System.Web.Script.Serialization.JavaScriptSerializer();
            string str = json.Serialize(rr);
            return str;
        }
        catch (Exception ex)
        {

            List<BID_MAS_DISPLAY> ListRecord = new List<BID_MAS_DISPLAY>();
            // Same shape without the two table-2 values: zero counts and an empty list.
            R<string, int, int, List<BID_MAS_DISPLAY>> rr = new R<string, int, int, List<BID_MAS_DISPLAY>>("", ListRecord.Count(), ListRecord.Count(), ListRecord);
            var json = new System.Web.Script.Serialization.JavaScriptSerializer();
            string str = json.Serialize(rr);
            return str;
        }
    }
    /// <summary>
    /// Builds one BID_MAS_DISPLAY per row by matching each public property name to a column of the
    /// same name and converting the cell's text to the property's type. A missing column or a
    /// failed conversion leaves only that property at its default, because each assignment has its
    /// own empty catch. An error outside that loop returns the rows mapped so far.
    /// </summary>
    public static List<BID_MAS_DISPLAY> DataTableToList(DataTable table)
    {
        List<BID_MAS_DISPLAY> list = new List<BID_MAS_DISPLAY>();
        try
        {
            foreach (var row in table.AsEnumerable())
            {
                // Writes column 2's string form back into the caller's table, so later readers of
                // the same DataTable see the change. If the write throws, the outer catch returns
                // the rows mapped so far.
                row[2] = Convert.ToString(row[2]);
                BID_MAS_DISPLAY obj = new BID_MAS_DISPLAY();
                foreach (var prop in obj.GetType().GetProperties())
                {
                    try
                    {
                        PropertyInfo propertyInfo = obj.GetType().GetProperty(prop.Name);
                        // For the int CLIENT_ID, the text "42" becomes 42. An empty cell fails to
                        // convert, so CLIENT_ID stays 0.
                        propertyInfo.SetValue(obj, Convert.ChangeType(Convert.ToString(row[prop.Name]), propertyInfo.PropertyType), null);
                    }
                    catch { }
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

    /// <summary>
    /// Returns stone rows for the given packet numbers as flat JSON, keyed by the session's USER_ID
    /// rather than the token, which is never checked here. Any failure returns an empty string.
    /// </summary>
    public string Get_Stones_Before_BID_List(string PacketNos, string Token)
    {
        try
        {
            DataTable dtstone = DataQuery.Get_Bid_List(Convert.ToString(HttpContext.Current.Session["USER_ID"]), PacketNos);
            string str = DataTableToJSONWithStringBuilder(dtstone);
            return str;
        }
        catch (Exception ex)
        {

            return "";
        }
    }

    /// <summary>
    /// Writes a JSON array with one object per row, and every value becomes an escaped string
    /// whatever its column type. For example, one row with A=1 and B=x gives [{"A":"1","B":"x"}]. A
    /// table with no rows gives an empty string rather than "[]", and a null table throws.
    /// </summary>
    public static string DataTableToJSONWithStringBuilder(DataTable table)
    {
        StringBuilder JSONString = new StringBuilder();
        if (table.Rows.Count > 0)
        {
            JSONString.Append("[");
            for (int i = 0; i < table.Rows.Count; i++)
            {
                JSONString.Append("{");
                for (int j = 0; j < table.Columns.Count; j++)
                {
                    // Every column but the last is followed by a comma, so no object ends with a
                    // dangling separator.
                    if (j < table.Columns.Count - 1)
                    {
                        JSONString.Append("\"" + table.Columns[j].ColumnName.ToString() + "\":" + "\"" + HttpUtility.JavaScriptStringEncode(table.Rows[i][j].ToString()) + "\",");
                    }
                    else if (j == table.Columns.Count - 1)
                    {
                        JSONString.Append("\"" + table.Columns[j].ColumnName.ToString() + "\":" + "\"" + HttpUtility.JavaScriptStringEncode(table.Rows[i][j].ToString()) + "\"");
                    }
                }
                // Rows follow the same rule: only the last object is closed without a trailing
                // comma.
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

    /// <summary>
    /// Deletes the packet's bid for the token's user, then mails the customer an HTML table and an
    /// exported file of the removed bids. Returns "NOT_ALLOW_REMOVE" when the first result cell
    /// says so, "Success" after mailing, and an empty string on any exception.
    /// </summary>
    public string BID_DELETE(string packet_no, string Token)
    {
        try
        {
            PribevioSqlDB fh_sql = new PribevioSqlDB();
            int uid = CloudService.CheckToken(Token);
            if (uid <= 0)
            {
                return "Login Again";
            }
            string userID = Convert.ToString(uid);
            int UID = Convert.ToInt32(userID);
            DataSet dsBiddata = DataQuery.Bid_Delete(packet_no, UID);
            // Table 0 serves two purposes. Its first cell may be the refusal marker; otherwise its
            // rows are the removed bids that are mapped onto BID_MAS below.
            if (Convert.ToString(dsBiddata.Tables[0].Rows[0][0]) == "NOT_ALLOW_REMOVE")
            {
                return "NOT_ALLOW_REMOVE";
            }
            else
            {
                // Columns are read by position: salesman name, customer name, customer email,
                // seller email, then salesman email. A missing row throws into the catch.
                DataTable dtuserdetails = fh_sql.GetData("GetUserDetais " + Convert.ToInt32(userID));
                string SALESMANNAME = Convert.ToString(dtuserdetails.Rows[0][0]);
                string COSUTOMER_NAME = Convert.ToString(dtuserdetails.Rows[0][1]);
                string COSUTOMER_EMAIL = Convert.ToString(dtuserdetails.Rows[0][2]);
                string SELLER_EMAIL = Convert.ToString(dtuserdetails.Rows[0][3]);
                string SALESMAN_EMAIL = Convert.ToString(dtuserdetails.Rows[0][4]);
                string PACKET_IS = "";
                DataTable dtbid = new DataTable();
                dtbid.Columns.Add("PACKET_NO", typeof(string));
                dtbid.Columns.Add("BID_DISC", typeof(decimal));
                dtbid.Columns.Add("BID_PRICE_CTS", typeof(decimal));
                dtbid.Columns.Add("BID_VALUE", typeof(decimal));

                List<BID_MAS> LisrBIDDetail = Delete_DataTableToList(dsBiddata.Tables[0]);
                foreach (BID_MAS objbid in LisrBIDDetail)
                {
                    // SALESMAN_NAME receives the salesman's email address here, not the name.
                    objbid.SALESMAN_NAME = SALESMAN_EMAIL;
                    objbid.SELLER_EMAIL = SELLER_EMAIL;
                    objbid.CLIENT = COSUTOMER_NAME;
                    objbid.CLIENT_EMAIL = COSUTOMER_EMAIL;
                    objbid.CLIENT_ID = Convert.ToInt32(uid);

                    // Joins packet numbers with commas and no leading separator; for example, P1
                    // then P2 gives "P1,P2". This list and dtbid go to ExportBidData together.
                    PACKET_IS = PACKET_IS + (PACKET_IS == "" ? objbid.PACKET_NO : "," + objbid.PACKET_NO);
                    dtbid.Rows.Add(objbid.PACKET_NO, objbid.BID_DISC, objbid.BID_PRICE_CTS, objbid.BID_VALUE);


                }



                StringBuilder BIDINFO = new StringBuilder();
                // More than 25 bids get a fixed 450px scrolling box; 25 or fewer get a box that
                // grows with the table.
                if (LisrBIDDetail.Count > 25)
                {
                    BIDINFO.Append("<div style ='overflow:auto;width:800px;height:450px;float:left'><br/>");
                }
                else
                {
                    BIDINFO.Append("<div style ='overflow:auto;width:800px;height:auto;float:left'><br/>");
                }
                BIDINFO.Append("<table frame='border' rules='all' style='border:solid 1px;width:100%;font-family: Verdana;font-size: 13px;'>");
                // The sixteen header cells line up with the sixteen cells each row appends below.
                String header_SA = "Packet No,DNA,Shape,Col,Carat,Clarity,Cut,Pol,Sym,Fls,Rap.($),Disc %,Price/ct,Bid Disc %,Bid Price/ct,Bid Value";
                string[] headerdetailsSA = header_SA.Split(',');
                BIDINFO.Append("<tr>");
                for (int i = 0; i < headerdetailsSA.Length; i++)
                {
                    BIDINFO.Append("<td align='center' valign='middle' style='border:solid 1px'>" + headerdetailsSA[i].ToString() + "</td>");

                }
                BIDINFO.Append("</tr>");

                foreach (BID_MAS row3 in LisrBIDDetail)
                {
                    BIDINFO.Append("<tr>");
                    BIDINFO.Append("<td align='center' valign ='middle' style='border:solid 1px'>" + row3.PACKET_NO + "</td>");
                    // The packet number is trimmed before it goes into the link's query string.
                    // The visible first cell keeps the untrimmed value.
                    string PACKET_NOFORVIEW = row3.PACKET_NO.ToString().Trim();
                    string DNA_URL = "https://www.diamondstore.example/DiamondView.aspx?pid=" + PACKET_NOFORVIEW;
                    BIDINFO.Append("<td align='center' valign ='middle' style='border:solid 1px'><a href='" + DNA_URL + "' target='_blank'>DNA</a></td>");
                    BIDINFO.Append("<td align='center' valign ='middle' style='border:solid 1px'>" + row3.SHAPE + "</td>");
                    BIDINFO.Append("<td align='center' valign ='middle' style='border:solid 1px'>" + row3.CTS + "</td>");
                    BIDINFO.Append("<td align='center' valign ='middle' style='border:solid 1px'>" + row3.COLOR + "</td>");
                    BIDINFO.Append("<td align='center' valign ='middle' style='border:solid 1px'>" + row3.CLARITY + "</td>");
                    BIDINFO.Append("<td align='center' valign ='middle' style='border:solid 1px'>" + row3.CUT + "</td>");
                    BIDINFO.Append("<td align='center' valign ='middle' style='border:solid 1px'>" + row3.POLISH + "</td>");
                    BIDINFO.Append("<td align='center' valign ='middle' style='border:solid 1px'>" + row3.SYM + "</td>");
                    BIDINFO.Append("<td align='center' valign ='middle' style='border:solid 1px'>" + row3.FLS + "</td>");
                    BIDINFO.Append("<td align='center' valign ='middle' style='border:solid 1px'>" + row3.RAP.ToString() + "</td>");
                    BIDINFO.Append("<td align='center' valign ='middle' style='border:solid 1px'>" + row3.DISC.ToString() + "</td>");
                    BIDINFO.Append("<td align='center' valign ='middle' style='border:solid 1px'>" + row3.PRICE_CTS.ToString() + "</td>");
                    BIDINFO.Append("<td align='center' valign ='middle' style='border:solid 1px'>" + row3.BID_DISC.ToString() + "</td>");
                    BIDINFO.Append("<td align='center' valign ='middle' style='border:solid 1px'>" + row3.BID_PRICE_CTS.ToString() + "</td>");
                    BIDINFO.Append("<td align='center' valign ='middle' style='border:solid 1px'>" + row3.BID_VALUE.ToString() + "</td>");
                    BIDINFO.Append("</tr>");

                }
                BIDINFO.Append("</table>");
                BIDINFO.Append("</div>");


                // The returned path is handed to the mail call and then deleted if it exists, so
                // the file lasts only for this request. A throw in the mail call skips the delete.
                string pathndtidsts = DataQuery.ExportBidData(PACKET_IS, dtbid);
                // The packet_no argument, not the joined PACKET_IS list, is passed as the first
                // mail argument.
                MailContext.BIDMainContent(packet_no, "Customer", "DELETE", "", COSUTOMER_NAME, "", SALESMANNAME, COSUTOMER_EMAIL, pathndtidsts, BIDINFO.ToString());
                if (File.Exists(pathndtidsts))
                {
                    File.Delete(pathndtidsts);
                }
                return "Success";
            }
        }
        catch (Exception ex)
        {

            return "";
        }
    }

    /// <summary>
    /// Same reflection mapping as DataTableToList but onto BID_MAS. Properties are skipped silently
    /// in the same way, column 2 is written back in the same way, and an error returns a partial
    /// list.
    /// </summary>
    public static List<BID_MAS> Delete_DataTableToList(DataTable table)
    {
        List<BID_MAS> list = new List<BID_MAS>();
        try
        {
            foreach (var row in table.AsEnumerable())
            {
                row[2] = Convert.ToString(row[2]);
                BID_MAS obj = new BID_MAS();
                foreach (var prop in obj.GetType().GetProperties())
                {
                    try
                    {
                        PropertyInfo propertyInfo = obj.GetType().GetProperty(prop.Name);
                        propertyInfo.SetValue(obj, Convert.ChangeType(Convert.ToString(row[prop.Name]), propertyInfo.PropertyType), null);
                    }
                    catch { }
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

    /// <summary>
    /// Returns the trimmed first cell that DataQuery.Lock_BID gives for the packet. The token is
    /// not checked, and since nothing here catches, an empty result throws to the caller.
    /// </summary>
    public string LOCK_BLID(string Token, string PACKET_NO = "")
    {

        DataTable Lock_BID = DataQuery.Lock_BID(PACKET_NO);
        string LockStatus = Lock_BID.Rows[0][0].ToString().Trim();
        return LockStatus;
    }
    /// <summary>
    /// Joins six columns of the single settings row with "||" in a fixed order that clients split
    /// on. A missing row or column throws to the caller.
    /// </summary>
    public string Get_Timmer_Time(string Token)
    {
        int uid = CloudService.CheckToken(Token);
        if (uid <= 0)
        {
            return "Login Again";
        }

        DataTable Lock_BID = DataQuery.Get_Timmer_Time();
        return Convert.ToString(Lock_BID.Rows[0]["StartDate"]) + "||" + Convert.ToString(Lock_BID.Rows[0]["timmer"]) + "||" + Convert.ToString(Lock_BID.Rows[0]["Office_STime"]) + "||" + Convert.ToString(Lock_BID.Rows[0]["Office_ETime"]) + "||" + Convert.ToString(Lock_BID.Rows[0]["Off_STime"]) + "||" + Convert.ToString(Lock_BID.Rows[0]["Off_ETime"]);
    }
    /// <summary>
    /// Returns the same six fields in the same order, then adds three more, nine in all. Clients
    /// that split on "||" therefore read the first six exactly as from Get_Timmer_Time.
    /// </summary>
    public string Get_Timmer_Time_NEW(string Token)
    {
        int uid = CloudService.CheckToken(Token);
        if (uid <= 0)
        {
            return "Login Again";
        }

        DataTable Lock_BID = DataQuery.Get_Timmer_Time_NEW();
        return Convert.ToString(Lock_BID.Rows[0]["StartDate"]) + "||" + Convert.ToString(Lock_BID.Rows[0]["timmer"]) + "||" + Convert.ToString(Lock_BID.Rows[0]["Office_STime"]) + "||" + Convert.ToString(Lock_BID.Rows[0]["Office_ETime"]) + "||" + Convert.ToString(Lock_BID.Rows[0]["Off_STime"]) + "||" + Convert.ToString(Lock_BID.Rows[0]["Off_ETime"]) + "||" + Convert.ToString(Lock_BID.Rows[0]["RefreshTime"]) + "||" + Convert.ToString(Lock_BID.Rows[0]["timmerSecond"]) + "||" + Convert.ToString(Lock_BID.Rows[0]["office_EtimmerSecond"]);
    }



}
