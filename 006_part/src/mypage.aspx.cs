/*
 * Serves the page methods behind an auction grid, auction history lookups and customer removal of
 * auctions, all driven by values in the ASP.NET session. Get_AUCTION_Data reads grid paging and
 * date filters from the request, narrows the query by the caller's session user type, and maps the
 * rows to Auction_DISPLAY objects through a reflection mapper. It then serialises them into a
 * paged JSON envelope. The history methods pass a user type and client id to
 * DataQuery.Get_AUCTION_History and hand-build a JSON array from the table it returns.
 * Auction_DELETE asks DataQuery to remove packets, then builds an HTML table and an exported file
 * from the returned rows, passes both to MailContext.AuctionMainContent and deletes the file.
 * Every method catches its own exceptions and returns an empty result instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Amazon.S3.Model;
using Amazon.S3;
using System.Text;
using System.IO;
using System.Data;
using System.Reflection;
using System.Web.Services;
using System.Web.Script.Serialization;
using System.Web.Script.Services;
using MainWebsite.DataClass;

/// <summary>
/// It is a DataClass Page which handling the Auction_Disply.
/// Showing the Pending, Sold, Delete Auction Details (and Sell Button)
/// </summary>

public partial class User_MyAuction : System.Web.UI.Page
{
    /// <summary>
    /// Does nothing; all work is done by the static page methods below, which run without a page
    /// instance.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
       
    }

    #region To Showing the Details in Grid - Pending
    /// <summary>
    /// Takes no arguments; every input is read from the request parameters and the session, so the
    /// grid must send its paging and date values on the query string.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [ScriptMethod(UseHttpGet = true, ResponseFormat = ResponseFormat.Json)]
    public static string Get_AUCTION_Data()
    {
        // method to fetch Auction Details from Database
        #region Method
        try
        {
            var ctx = HttpContext.Current;

            DataTable Appdata = new DataTable();
            DataSet datasetVal = new DataSet();
            List<Auction_DISPLAY> lstAppointment = new List<Auction_DISPLAY>();

            // sEcho is returned unchanged in the response so the grid can match the reply to its
            // request.
            string PageNumber = ctx.Request.Params["sEcho"];
            // record is the 1-based first row: iDisplayStart 20 gives 21, and a missing value
            // converts to 0, giving 1.
            var record = Convert.ToInt32(HttpContext.Current.Request.Params["iDisplayStart"]) + 1;
            // Page is the 1-based last row wanted: start 20 with length 10 gives 30, so rows 21 to
            // 30 are requested.
            var Page = Convert.ToInt32(HttpContext.Current.Request.Params["iDisplayStart"]) + Convert.ToInt32(HttpContext.Current.Request.Params["iDisplayLength"]);
            // Both dates are passed to DataQuery as sent, without parsing or validation.
            String Fdate = Convert.ToString((System.Web.HttpContext.Current.Request.Params["FromDate"]));
            String Tdate = Convert.ToString((System.Web.HttpContext.Current.Request.Params["ToDate"]));

            // At most one of these is filled, depending on the session user type.
            string CLIENT = "";
            string CLIENT_ID = "";

            string USER_TYPE = Convert.ToString(HttpContext.Current.Session["USER_TYPE"]);
            if (USER_TYPE == "CUSTOMER")
            {
                // A missing USER_ID throws here, and the catch below returns an empty grid.
                CLIENT_ID = HttpContext.Current.Session["USER_ID"].ToString();
            }
            if (USER_TYPE == "SALESMAN")
            {
                CLIENT = HttpContext.Current.Session["DISP_NAME"].ToString();
            }
            // This fixed set of session user ids is checked after the type checks, so it always
            // wins and clears both filters.
            if (Convert.ToString(HttpContext.Current.Session["USER_ID"]) == "10559" || Convert.ToString(HttpContext.Current.Session["USER_ID"]) == "150" || Convert.ToString(HttpContext.Current.Session["USER_ID"]) == "102097" || Convert.ToString(HttpContext.Current.Session["USER_ID"]) == "124138" || Convert.ToString(HttpContext.Current.Session["USER_ID"]) == "151")
            {
                CLIENT = "";
                CLIENT_ID = "";
            }
            // The session USER_ID is passed separately as the last argument, whatever filter was
            // chosen.
            datasetVal = DataQuery.GET_AUCTION_LIST(Fdate, Tdate, CLIENT, CLIENT_ID, record.ToString(), Page.ToString(), Convert.ToString(HttpContext.Current.Session["USER_ID"]));
            // The first cell of table 0 holds the total row count, used for both grid totals; an
            // empty table throws into the catch.
            int count = Convert.ToInt32(datasetVal.Tables[0].Rows[0][0].ToString());

            // Table 1 holds the rows for the requested page.
            Appdata = datasetVal.Tables[1];
            // For the same fixed ids, the page is reordered: PENDING rows first, then SOLD,
            // EXPIRED and DELETE rows, each group keeping its table order. Rows with any other
            // STATUS are left out of aaData.
            if (Convert.ToString(HttpContext.Current.Session["USER_ID"]) == "10559" || Convert.ToString(HttpContext.Current.Session["USER_ID"]) == "150" || Convert.ToString(HttpContext.Current.Session["USER_ID"]) == "102097" || Convert.ToString(HttpContext.Current.Session["USER_ID"]) == "124138" || Convert.ToString(HttpContext.Current.Session["USER_ID"]) == "151")
            {
                List<Auction_DISPLAY> PendingList = new List<Auction_DISPLAY>();
                List<Auction_DISPLAY> DeleteList = new List<Auction_DISPLAY>();
                List<Auction_DISPLAY> ListNew = new List<Auction_DISPLAY>();
                // The table is mapped twice, once per filter, so DataTableToList rewrites column 2
                // of the table on each call.
                PendingList = DataTableToList(Appdata).Where(t => t.STATUS == "PENDING").ToList();
                DeleteList = DataTableToList(Appdata).Where(t => t.STATUS == "SOLD" || t.STATUS == "EXPIRED" || t.STATUS =="DELETE").ToList();
                ListNew.AddRange(PendingList);
                ListNew.AddRange(DeleteList);
                lstAppointment = ListNew;              
            }
            else
            {
                lstAppointment = DataTableToList(Appdata);

            }
            // Row 0 of table 2 supplies Total_value from column 0 and Total_Stock from column 1,
            // sent as strings.
            var objExObj = new { sEcho = PageNumber, iTotalRecords = count, iTotalDisplayRecords = count, aaData = lstAppointment, Total_value = datasetVal.Tables[2].Rows[0][0].ToString(), Total_Stock = datasetVal.Tables[2].Rows[0][1].ToString() };
            JavaScriptSerializer jss = new JavaScriptSerializer(); //System.Web.Script.Serialization.JavaScriptSerializer
            string JSON = jss.Serialize(objExObj);

            return JSON;
        }
        catch (Exception ex)
        {
            // On any failure the grid gets an empty envelope with a blank sEcho, zero counts and
            // no total fields.
            List<BID_MAS_DISPLAY> lstAppointment = new List<BID_MAS_DISPLAY>();
            var objExObj = new { sEcho = "", iTotalRecords = lstAppointment.Count(), iTotalDisplayRecords = lstAppointment.Count(), aaData = lstAppointment };

            System.Web.Script.Serialization.JavaScriptSerializer jss = new System.Web.Script.Serialization.JavaScriptSerializer();
            string JSON = jss.Serialize(objExObj);
            return JSON;
        }
        #endregion

    }
    #endregion

    #region Start GET DATA HISTORY
    /// <summary>
    /// Unlike Get_AUCTION_Data, a salesman's display name goes into CLIENT_ID here, not into a
    /// separate client field.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static string GET_AUCTION_HISTORY_SESSION(string packet_no)
    {
        string USER_TYPE = "";
        string CLIENT_ID = "";
        try
        {
            USER_TYPE = Convert.ToString(HttpContext.Current.Session["USER_TYPE"]);
            if (USER_TYPE == "CUSTOMER")
            {
                CLIENT_ID = HttpContext.Current.Session["USER_ID"].ToString();
            }
            if (USER_TYPE == "SALESMAN")
            {
                CLIENT_ID = HttpContext.Current.Session["DISP_NAME"].ToString();
            }
            if (Convert.ToString(HttpContext.Current.Session["USER_ID"]) == "10559" || Convert.ToString(HttpContext.Current.Session["USER_ID"]) == "150" || Convert.ToString(HttpContext.Current.Session["USER_ID"]) == "102097" || Convert.ToString(HttpContext.Current.Session["USER_ID"]) == "124138" || Convert.ToString(HttpContext.Current.Session["USER_ID"]) == "151")
            {
                // The fixed ids query as ADMIN with no client id.
                USER_TYPE = "ADMIN";
                CLIENT_ID = "";
            }
            DataTable Appdata = DataQuery.Get_AUCTION_History(USER_TYPE, CLIENT_ID, packet_no);
            string JSON = DataTableToJSONWithStringBuilder(Appdata);
            return JSON;
          
        }
        catch (Exception ex)
        {
            // An error returns an empty string, which matches what an empty result table also
            // produces.
            return "";
        }
    }


    /// <summary>
    /// Always queries as the lowercase type customer, with the session USER_ID as the client id.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static string GET_AUCTION_HISTORY(string packet_no,string UserId)
    {
        string USER_TYPE = "";
        try
        {
            USER_TYPE = "customer";
            // Convert.ToString turns a missing session value into an empty string rather than
            // throwing.
            string CLIENT_ID = Convert.ToString(HttpContext.Current.Session["USER_ID"]);
            DataTable Appdata = DataQuery.Get_AUCTION_History(USER_TYPE, CLIENT_ID, packet_no);
            string JSON = DataTableToJSONWithStringBuilder(Appdata);
            return JSON;

        }
        catch (Exception ex)
        {
            return "";
        }
    }

    #endregion


    #region Start CustomerSide Delete Requirement Need To Send Mail
    /// <summary>
    /// Returns NOT_ALLOW_REMOVE, Success, or an empty string after any exception.
    /// </summary>
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    [WebMethod(EnableSession = true)]
    public static string Auction_DELETE(string packet_no)
    {
        try
        {
            int USER_ID = Convert.ToInt32(HttpContext.Current.Session["USER_ID"]);
            // The first table either carries a refusal marker in its first cell or holds the
            // packet rows used for the table and export below.
            DataSet dt = DataQuery.Auction_Delete(packet_no, USER_ID);

            // Only the first cell is checked; an empty table throws and the method returns an
            // empty string.
            if (Convert.ToString(dt.Tables[0].Rows[0][0]) == "NOT_ALLOW_REMOVE")
            {
                return "NOT_ALLOW_REMOVE";
            }
            else
            {
                // All five session values must be present; a missing one throws after
                // Auction_Delete has already run, and the method returns an empty string.
                string CLIENT = HttpContext.Current.Session["COMPANY_NAME"].ToString(); ;
                string DISP_NAME = HttpContext.Current.Session["DISP_NAME"].ToString();
                string CLIENT_EMAIL = HttpContext.Current.Session["EMAIL_ID"].ToString();
                string SELLER_EMAIL = HttpContext.Current.Session["SALESMAN_EMAIL"].ToString();
                string SALESMAN_NAME = HttpContext.Current.Session["SALESMAN_NAME"].ToString();

                string list_PACKET_NO = "";
                // dtExport collects just the packet number and the three auction figures for the
                // export.
                DataTable dtExport = new DataTable();
                dtExport.Columns.Add("PACKET_NO", typeof(string));
                dtExport.Columns.Add("AUCTION_DISC", typeof(decimal));
                dtExport.Columns.Add("AUCTION_PRICE_CTS", typeof(decimal));
                dtExport.Columns.Add("AUCTION_VALUE", typeof(decimal));

                List<Auction> casePriceRequest = Delete_DataTableToList(dt.Tables[0]);

                foreach (Auction x in casePriceRequest)
                {
                    // The session identity is copied onto each row object before the HTML rows are
                    // written from the same list.
                    x.SALESMAN_NAME = SALESMAN_NAME;
                    x.SELLER_EMAIL = SELLER_EMAIL;



                    // CLIENT takes the display name here, while the session company name is used
                    // only in the mail call.
                    x.CLIENT = DISP_NAME;
                    x.CLIENT_EMAIL = CLIENT_EMAIL;
                    x.CLIENT_ID = Convert.ToInt32(HttpContext.Current.Session["USER_ID"].ToString());

                   // Builds a comma list without a leading comma: packets A then B give "A,B".
                   list_PACKET_NO +=  list_PACKET_NO== "" ? x.PACKET_NO : "," + x.PACKET_NO;

                    dtExport.Rows.Add(x.PACKET_NO, x.AUCTION_DISC, x.AUCTION_PRICE_CTS, x.AUCTION_VALUE);
                }

                StringBuilder Strdata = new StringBuilder();

                // More than 25 rows get a fixed 450px scrolling box; smaller lists grow to fit.
                if (casePriceRequest.Count > 25)
                {
                    Strdata.Append("<div style ='overflow:auto;width:800px;height:450px;float:left'><br/>");
                }
                else
                {
                    Strdata.Append("<div style ='overflow:auto;width:800px;height:auto;float:left'><br/>");
                }

                Strdata.Append("<table frame='border' rules='all' style='border:solid 1px;width:100%;font-family: Verdana;font-size: 13px;'>");
                // Sixteen header cells; each row loop pass below emits sixteen cells as well.
                string DataHeader = "Packet No,DNA,Shape,Col,Carat,Clarity,Cut,Pol,Sym,Fls,Rap.($),Disc %,Price/ct,Auction Disc %,Auction Price/ct,Auction Value";
                string[] DataHeader1 = DataHeader.Split(',');
                Strdata.Append("<tr>");
                for (int k = 0; k < DataHeader1.Length; k++)
                {
                    Strdata.Append("<td align='center' valign='middle' style='border:solid 1px'>" + DataHeader1[k].ToString() + "</td>");
                }
                Strdata.Append("</tr>");
                foreach (Auction x in casePriceRequest)
                {
                    Strdata.Append("<tr>");
                    Strdata.Append("<td align='center' valign ='middle' style='border:solid 1px'>" + x.PACKET_NO + "</td>");
                    // The trimmed packet number forms the query string of the row's DNA link.
                    string PACKET_NO = x.PACKET_NO.ToString().Trim();

                    string BASE_URL = "http://diamondview.example/DiamondView.aspx?pid=" + PACKET_NO;

                    Strdata.Append("<td align='center' valign ='middle' style='border:solid 1px'><a href='" + BASE_URL + "' target='_blank'>DNA</a></td>");
                    Strdata.Append("<td align='center' valign ='middle' style='border:solid 1px'>" + x.SHAPE + "</td>");
                    Strdata.Append("<td align='center' valign ='middle' style='border:solid 1px'>" + x.CTS + "</td>");
                    Strdata.Append("<td align='center' valign ='middle' style='border:solid 1px'>" + x.COLOR + "</td>");
                    Strdata.Append("<td align='center' valign ='middle' style='border:solid 1px'>" + x.CLARITY + "</td>");
                    Strdata.Append("<td align='center' valign ='middle' style='border:solid 1px'>" + x.CUT + "</td>");
                    Strdata.Append("<td align='center' valign ='middle' style='border:solid 1px'>" + x.POLISH + "</td>");
                    Strdata.Append("<td align='center' valign ='middle' style='border:solid 1px'>" + x.SYM + "</td>");
                    Strdata.Append("<td align='center' valign ='middle' style='border:solid 1px'>" + x.FLS + "</td>");
                    Strdata.Append("<td align='center' valign ='middle' style='border:solid 1px'>" + x.RAP.ToString() + "</td>");
                    Strdata.Append("<td align='center' valign ='middle' style='border:solid 1px'>" + x.DISC.ToString() + "</td>");
                    Strdata.Append("<td align='center' valign ='middle' style='border:solid 1px'>" + x.PRICE_CTS.ToString() + "</td>");
                    Strdata.Append("<td align='center' valign ='middle' style='border:solid 1px'>" + x.AUCTION_DISC.ToString() + "</td>");
                    Strdata.Append("<td align='center' valign ='middle' style='border:solid 1px'>" + x.AUCTION_PRICE_CTS.ToString() + "</td>");
                    Strdata.Append("<td align='center' valign ='middle' style='border:solid 1px'>" + x.AUCTION_VALUE.ToString() + "</td>");
                    Strdata.Append("</tr>");
                }
                Strdata.Append("</table>");
                Strdata.Append("</div>");

                // Returns the path of the exported file, which is deleted below once used.
                string ExcelFilePath = DataQuery.ExportAuctionData(list_PACKET_NO, dtExport, HttpContext.Current.Session["USER_ID"].ToString());


                // Receives the original packet_no argument, not the comma list built from the
                // returned rows.
                MainWebsite.Page_Class.MailContext.AuctionMainContent(packet_no, "Customer", "DELETE", "", DISP_NAME, "", CLIENT, CLIENT_EMAIL, ExcelFilePath, Strdata.ToString());
                // Runs after AuctionMainContent returns, so the exported file does not stay on
                // disk after a completed call.
                if (System.IO.File.Exists(ExcelFilePath))
                {
                    System.IO.File.Delete(ExcelFilePath);
                }

                return "Success";

            }
        }
        catch (Exception ex)
        {
        }

        // Reached only when an exception was caught above.
        return "";
    }
    #endregion

    #region Convert DataTable Query to List (DataClass)
    /// <summary>
    /// Fills each public property of Auction_DISPLAY from the column with the same name, converting
    /// the cell to text and then with Convert.ChangeType to the property type. A missing column or
    /// failed conversion is swallowed and the property keeps its default.
    /// </summary>
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static List<Auction_DISPLAY> DataTableToList(DataTable table)
    {
        List<Auction_DISPLAY> lstReturn = new List<Auction_DISPLAY>();
        try
        {
            foreach (DataRow row in table.AsEnumerable())
            {
                // Writes column 2 back as text into the caller's table; a table with fewer than
                // three columns throws, and the outer catch returns the objects built so far.
                row[2] = row[2].ToString();
                Auction_DISPLAY newObject = new Auction_DISPLAY();

                foreach (PropertyInfo prop in newObject.GetType().GetProperties())
                {
                    try
                    {
                        PropertyInfo propertyInfo = newObject.GetType().GetProperty(prop.Name);
                        // A DBNull cell becomes an empty string: a string property gets "", while
                        // a numeric property fails conversion and stays at its default.
                        propertyInfo.SetValue(newObject, Convert.ChangeType(Convert.ToString(row[prop.Name]), propertyInfo.PropertyType), null);
                    }
                    catch
                    {

                    }
                }
                lstReturn.Add(newObject);
            }
        }
        catch
        {
            return lstReturn;
        }
        return lstReturn;
    }
    #endregion

    /// <summary>
    /// Same mapping as DataTableToList, but into Auction objects for the delete path, with the same
    /// column 2 rewrite and silent per-property failures.
    /// </summary>
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static List<Auction> Delete_DataTableToList(DataTable table)
    {
        List<Auction> lstReturn = new List<Auction>();
        try
        {
            foreach (DataRow row in table.AsEnumerable())
            {
                row[2] = row[2].ToString();
                Auction newObject = new Auction();

                foreach (PropertyInfo prop in newObject.GetType().GetProperties())
                {
                    try
                    {
                        PropertyInfo propertyInfo = newObject.GetType().GetProperty(prop.Name);
                        propertyInfo.SetValue(newObject, Convert.ChangeType(Convert.ToString(row[prop.Name]), propertyInfo.PropertyType), null);
                    }
                    catch
                    {

                    }
                }
                lstReturn.Add(newObject);
            }
        }
        catch
        {
            return lstReturn;
        }
        return lstReturn;
    }

    #region Convert DataTable to JSON
    /// <summary>
    /// Builds a JSON array with one object per row, keyed by column name, every value serialised as
    /// a JSON string. One row with A=1 and B=x gives [{"A":"1","B":"x"}], while a table with no
    /// rows gives an empty string, not [].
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
                    // A comma follows every column except the last, keeping each object valid.
                    if (j < table.Columns.Count - 1)
                    {
                        JSONString.Append("\"" + table.Columns[j].ColumnName.ToString() + "\":" + new JavaScriptSerializer().Serialize(table.Rows[i][j].ToString()) + ",");
                    }
                    else if (j == table.Columns.Count - 1)
                    {
                        JSONString.Append("\"" + table.Columns[j].ColumnName.ToString() + "\":" + new JavaScriptSerializer().Serialize(table.Rows[i][j].ToString()));
                    }
                }
                // Objects are comma-separated except after the final row, before the closing
                // bracket.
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
    #endregion
}
