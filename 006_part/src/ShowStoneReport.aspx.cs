/*
 * Serves a page's script calls for a trade-show stone report through static page methods. The
 * paged grid methods read parameters from the request, fetch rows from DataQuery and turn each
 * DataTable into lists of string lists. JavaScriptSerializer then writes those lists in the
 * sEcho/iTotalRecords/aaData shape a jQuery DataTables grid reads. Other methods add stones to or
 * remove them from a basket, build summary lists per stone attribute, and export chosen packets to
 * an Excel file that SendMail attaches to a message for the session's email address. The methods
 * keep no shared fields; they only share the session's EMAIL_ID and the Files\Stock folder, where
 * the export file sits until it is mailed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data;
using System.Text.RegularExpressions;
using MainWebsite;
using MainWebsite.DataClass;
using MainWebsite.Page_Class;
using System.IO;
using System.Web.Services;
using System.Web.Script.Services;
using System.Web.Script;
using System.Web.Script.Serialization;
using System.Net.Mail;
using System.Net;

public partial class User_ShowStoneReport : System.Web.UI.Page
{

    /// <summary>
    /// Nothing is done on load; the client gets all its data from the static web methods below.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// Returns only the HEADERS value from the first row of the second result table, wrapped as
    /// {"Items": ...}. There is no try/catch, so a missing table or empty summary row raises an
    /// exception to the caller.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static string GetColumnNames(string ShowName)
    {
        // Only the summary row of table 1 is read, so a length of 1 keeps the stone page it also
        // returns small.
        DataSet ds = DataQuery.GetShowStoneList(ShowName, "60", 0,1);
        string grid = Convert.ToString(ds.Tables[1].Rows[0]["HEADERS"]);

        var obj = new
        {
            Items = grid,
        };

        JavaScriptSerializer serializer = new JavaScriptSerializer();
        string jsonString = serializer.Serialize(obj);

        return jsonString;
    }

    /// <summary>
    /// Server-side paging handler for the grid. It reads the legacy DataTables parameters plus
    /// ShowType and Criteria from the request, and UseHttpGet lets the grid call it with GET.
    /// </summary>
    [WebMethod(EnableSession = true), ScriptMethod(UseHttpGet = true, ResponseFormat = ResponseFormat.Json)]
    public static string Get_Show_Stone_Report()
    {

        try
        {
            HttpContext context = HttpContext.Current;
            string sEcho = context.Request.Params["sEcho"];
            // The grid sends a zero-based start, and adding 1 makes it one-based: with 25 rows per
            // page, page two sends 25 and asks for row 26. A missing parameter converts to 0, so
            // the start becomes 1.
            int iDisplayStart = Convert.ToInt32(HttpContext.Current.Request.Params["iDisplayStart"])+1;
            int iDisplayLength = Convert.ToInt32(HttpContext.Current.Request.Params["iDisplayLength"]);
            string ShowType = Convert.ToString(context.Request.Params["ShowType"]);
            string Criteria = Convert.ToString(context.Request.Params["Criteria"]);

            DataSet ds = DataQuery.GetShowStoneList(ShowType, Criteria, iDisplayStart, iDisplayLength);

            // Row 0 of table 1 holds totals for the whole result, not just this page. TOTAL_RECORD
            // fills both record counts, TOTAL_NET_VALUE passes through as text, and HEADER_IDS is
            // a comma list matched to the columns after index 21.
            int Tcount = Convert.ToInt32(ds.Tables[1].Rows[0]["TOTAL_RECORD"]);
            string TotalNetValue = Convert.ToString(ds.Tables[1].Rows[0]["TOTAL_NET_VALUE"]);
            string[] HeaderIds = Convert.ToString(ds.Tables[1].Rows[0]["HEADER_IDS"]).Split(',');

            var fullGetData = new List<List<string>>();
            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {
                // ColCount moves forward once for each column past index 21, so column 22 uses
                // HeaderIds[0] and column 23 uses HeaderIds[1]. HeaderIds is only indexed when a
                // cell equals "1", and an index past its end goes to the catch.
                int ColCount = 0;//for header ids
                var rowData = new List<string>();
                for (int j = 0; j < ds.Tables[0].Columns.Count; j++)
                {
                    // Columns 0 to 21 pass through as text. From column 22 on, a cell of exactly
                    // "1" becomes an icon img whose SId attribute carries that column's header id,
                    // and any other value passes through unchanged.
                    if (j > 21)//for column data
                    {
                        rowData.Add((Convert.ToString(ds.Tables[0].Rows[i][j]) == "1") ? "<img SId='" + HeaderIds[ColCount] + "' src='../Images/Icons/DR.png' style='height:22px;width:22px;'/>" : Convert.ToString(ds.Tables[0].Rows[i][j]));
                        ColCount++;
                    }
                    else
                    {
                        rowData.Add(Convert.ToString(ds.Tables[0].Rows[i][j]));
                    }
                }
                fullGetData.Add(rowData);
            }

            // The property names become the JSON keys the grid reads, so renaming one changes what
            // the client receives.
            var fullcomanyinformation = new
            {
                sEcho = sEcho,
                iTotalRecords = Tcount,
                iTotalDisplayRecords = Tcount,
                aaData = fullGetData,
                TotalNetValue = TotalNetValue
            };

            JavaScriptSerializer serializer = new JavaScriptSerializer();
            string jsonString = serializer.Serialize(fullcomanyinformation);

            return jsonString;
        }
        catch (Exception ex)
        {
            // Any failure returns an empty page with zero counts, so the grid shows no rows
            // instead of breaking. sEcho is blank here.
            var error = new
            {
                sEcho = "",
                iTotalRecords = 0,
                iTotalDisplayRecords = 0,
                aaData = new List<List<string>>(),//For safety in jquery data table 
                TotalNetValue = "0",
                TotalNetCount = 0
            };

            JavaScriptSerializer serializer = new JavaScriptSerializer();
            string jsonString = serializer.Serialize(error);

            return jsonString;
        }
    }

    /// <summary>
    /// Exports the chosen packets. It filters SelectedPacketNo, fetches the stones through a stored
    /// procedure, writes an Excel file, mails it, and then marks the PacketNos basket entries as
    /// mailed. The result is "Success", "No records found" or "Error".
    /// </summary>
    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static string ExportShowReportData(string ShowName, string SelectedPacketNo, string PacketNos)
    {
        try
        {
            // The recipient comes from session state, which EnableSession makes available to this
            // static method.
            var EMailID = Convert.ToString(HttpContext.Current.Session["EMAIL_ID"]);
            // Each entry is trimmed of spaces and single quotes and kept only if it uses just
            // letters, digits, underscore, dot, hyphen or slash. For example, " 'A12-3' ,x y"
            // yields only "A12-3", because "x y" has a space.
            string[] PacketList = Convert.ToString(SelectedPacketNo).Split(',').Select(s => s.Trim().Trim('\'')).Where(s => Regex.IsMatch(s, @"^[A-Za-z0-9_.\-/]+$")).ToArray();
            // Each packet is wrapped in doubled single quotes because the whole criteria is later
            // placed inside a quoted argument, where '' stands for one quote. For example, A1 and
            // B2 give " AND PACKET_NO IN (''A1'',''B2'') AND STATUS = 1".
            string Criteria = " AND PACKET_NO IN (" + string.Join(",", PacketList.Select(s => "''" + s + "''")) + ") AND STATUS = 1";
            PribevioSqlDB objSQLDB = new PribevioSqlDB();
            // The procedure takes positional arguments, and the criteria goes in the fifth slot
            // between single quotes.
            DataSet ds = objSQLDB.GetDataset("SP_GET_WEB_STOCK " + "''" + ",'10586','0'," + "'FULL'" + ",'" + Criteria + "'" + ",'0','0','','','0'");

            // Table 0 holds the stone rows, and row 0 of table 1 holds the COLUMN_LIST and CAPTION
            // lists. A dataset with no stone rows returns "No records found" and sends no mail.
            if (ds != null && ds.Tables[0].Rows.Count > 0)
            {
                DataTable dtxls = new DataTable();
                string msgbody = string.Empty;
                string attachment = "";
                string AttachmentPath = "";
                string EmailMesssage = "";

                DataTable dt = new DataTable();
                dt = ds.Tables[1];

                //<<<<<<<<<<<<---------CREATE DATATABLE FROM MODIFIED RATEPRIMARY COLUMNS FUNCTIONALLITIES----------->>>>>>>>>>>>>>>>//
                DataTable dtColumnCaption = new DataTable();
                // This table maps each kept column name to its caption. The Excel writer and the
                // HTML grid both use it with table 0.
                dtColumnCaption.Columns.Add("COLUMN_NAME", typeof(string));
                dtColumnCaption.Columns.Add("CAPTION", typeof(string));

                // column_list and caption are parallel comma lists that are filtered separately
                // below. Each removal must drop the same number of entries from both, so that
                // index i in the loop still pairs a column with its own caption.
                string[] column_list = dt.Rows[0]["COLUMN_LIST"].ToString().Split(',');
                string[] caption = dt.Rows[0]["CAPTION"].ToString().Split(',');

                column_list = column_list.Where(s => s != "MEMO_SALESMAN").ToArray();
                column_list = column_list.Where(s => s != "LAB_LINK").ToArray();
                column_list = column_list.Where(s => s != "MAX_QUOTE_LIMIT").ToArray();
                column_list = column_list.Where(s => s != "CANADA_LOGO").ToArray();
                column_list = column_list.Where(s => s != "LOCATION").ToArray();
                column_list = column_list.Where(s => s != "TRANS_ID").ToArray();
                column_list = column_list.Where(s => s != "NEW_STOCK").ToArray();
                column_list = column_list.Where(s => s != "MAX_QUOTE_LIMIT").ToArray();
                column_list = column_list.Where(s => s != "PROPORTION").ToArray();
                column_list = column_list.Where(s => s != "HOLD_SALESMAN").ToArray();
                column_list = column_list.Where(s => s != "STONE_VIEW_CNT").ToArray();
                column_list = column_list.Where(s => s != "MEMO_VIEW_CNT").ToArray();
                column_list = column_list.Where(s => s != "FINAL_DISC_PER" && s != "FINAL_NET_VALUE" && s != "FINAL_NET_RATE").ToArray();

                caption = caption.Where(s => s != "Memo Salesman").ToArray();
                caption = caption.Where(s => s != "LAB_LINK").ToArray();
                caption = caption.Where(s => s != "Max Quote Limit").ToArray();
                caption = caption.Where(s => s != "Canada Logo").ToArray();
                caption = caption.Where(s => s != "LOCATION").ToArray();
                caption = caption.Where(s => s != "Location").ToArray();
                caption = caption.Where(s => s != "TRANS_ID").ToArray();
                caption = caption.Where(s => s != "New Stock").ToArray();
                caption = caption.Where(s => s != "Max Quote Limit").ToArray();
                caption = caption.Where(s => s != "Proportion").ToArray();
                caption = caption.Where(s => s != "Hold Salesman").ToArray();
                caption = caption.Where(s => s != "Stone View").ToArray();
                caption = caption.Where(s => s != "Memo View").ToArray();
                caption = caption.Where(s => s != "Max_Quote_Limit" && s != "Max_Quote_Limit").ToArray();

                // The Final Disc caption ends in a part in parentheses, so an exact-match filter
                // cannot name it. The first caption containing "Final Disc" is rebuilt from the
                // text after its first '(' and removed together with "Final Value" and "Final
                // Rate"; for example, "Final Disc(%)" rebuilds to "Final Disc(%)". A matching
                // caption with no '(' throws, and the export returns "Error".
                foreach (string LHeader in caption)
                {
                    if (LHeader.IndexOf("Final Disc") != -1)
                    {
                        string finaldata = "Final Disc(" + LHeader.Split('(')[1].ToString();
                        caption = caption.Where(s => s != finaldata && s != "Final Value" && s != "Final Rate").ToArray();
                        break;
                    }
                }

                string lstStone = "";

                // Builds one name/caption row per kept column in order, and also collects the
                // names into a comma list that ends with a comma.
                for (int i = 0; i <= column_list.Length - 1; i++)
                {
                    DataRow dr = dtColumnCaption.NewRow();
                    dr["COLUMN_NAME"] = column_list[i].ToString();
                    dr["CAPTION"] = caption[i].ToString();
                    dtColumnCaption.Rows.Add(dr);
                    lstStone += column_list[i].ToString() + ",";
                }

                //<<<<<<<<<<-----------END------------------>>>>>>>>>>>>>>>>//

                dtxls = new DataTable();
                dtxls = ds.Tables[0];
                // The file is written under the application root in Files\Stock. GenerateWebExcel
                // returns a name that is joined to this folder to make the attachment path.
                string path = System.IO.Path.Combine(System.Web.HttpRuntime.AppDomainAppPath,"Files\\Stock");

                DirectoryInfo xcld = new DirectoryInfo(path);

                attachment = new MainExcelExport().GenerateWebExcel(xcld, dtxls, dtColumnCaption);

                AttachmentPath = Path.Combine(path + "\\" + attachment + "");
                // The same rows and caption map are also rendered as an HTML grid for the message
                // body, so the mail shows the stones inline as well as in the attachment.
                EmailMesssage += EmailUtility.CreateStockGrid(dtxls, dtColumnCaption);

                // Mailing comes before the status update. If SendMail throws, the catch returns
                // "Error" and the basket stones are not marked. The update receives PacketNos as
                // given, not the filtered list.
                SendMail(EMailID, AttachmentPath, EmailMesssage);
                DataQuery.UpdateMailStatusOfBasketStones(Convert.ToString(PacketNos));
            }
            else
            {
                return "No records found";
            }

            string jsonString = "Success";

            return jsonString;
        }
        catch (Exception ex)
        {
            string jsonString = "Error";

            return jsonString;
        }
    }

    /// <summary>
    /// Passes the XML and action straight to DataQuery and returns its status string, and any
    /// exception becomes "Error".
    /// </summary>
    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static string SaveIntoBasket(string MasterXML, string Action)
    {
        try
        {
            string SaveStatus = DataQuery.SaveStoneIntoBasket(MasterXML, Action);
            return SaveStatus;
        }
        catch (Exception ex)
        {
            return "Error";
        }
    }

    /// <summary>
    /// Pages basket rows the same way as the stone report, including the +1 start, but passes every
    /// column through as plain text.
    /// </summary>
    [WebMethod(EnableSession = true), ScriptMethod(UseHttpGet = true, ResponseFormat = ResponseFormat.Json)]
    public static string Get_Show_Basket_Report()
    {
        // The serializer is created outside the try so the catch can reuse it for the error
        // response.
        JavaScriptSerializer mySerializer = new JavaScriptSerializer();//It do not allow to serialize more than 2097152 characters

        try
        {
            HttpContext context = HttpContext.Current;
            string sEcho = context.Request.Params["sEcho"];
            int iDisplayStart = Convert.ToInt32(HttpContext.Current.Request.Params["iDisplayStart"])+1;
            int iDisplayLength = Convert.ToInt32(HttpContext.Current.Request.Params["iDisplayLength"]);
            string ShowType = Convert.ToString(context.Request.Params["ShowType"]);
            string Criteria = Convert.ToString(context.Request.Params["Criteria"]);

            DataSet ds = DataQuery.GetBasketShowStoneList(iDisplayStart, iDisplayLength, ShowType);

            int Tcount = Convert.ToInt32(ds.Tables[1].Rows[0]["TOTAL_RECORD"]);
            // The first column of the summary row is sent to the client under the TotalNetValue
            // key.
            var columnHeaders = Convert.ToString(ds.Tables[1].Rows[0][0]);

            var fullGetData = new List<List<string>>();
            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {
                var rowData = new List<string>();
                for (int j = 0; j < ds.Tables[0].Columns.Count; j++)
                {
                    rowData.Add(Convert.ToString(ds.Tables[0].Rows[i][j]));
                }
                fullGetData.Add(rowData);
            }

            var fullcomanyinformation = new
            {
                sEcho = sEcho,
                iTotalRecords = Tcount,
                iTotalDisplayRecords = Tcount,
                aaData = fullGetData,
                TotalNetValue = columnHeaders
            };


            string jsonString = mySerializer.Serialize(fullcomanyinformation);
            return jsonString;
        }
        catch (Exception ex)
        {
            // Here TotalNetValue is the number 0, while the stone report's error object sends the
            // string "0".
            var error = new
            {
                sEcho = "",
                iTotalRecords = 0,
                iTotalDisplayRecords = 0,
                aaData = new List<List<string>>(),
                TotalNetValue = 0
            };

            string jsonString = mySerializer.Serialize(error);

            return jsonString;
        }
    }

    /// <summary>
    /// Returns DataQuery's status string for the given packet numbers, and any exception becomes
    /// "Error".
    /// </summary>
    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static string RemoveFromBasket(string PacketNos)
    {
        try
        {
            string SaveStatus = DataQuery.RemoveFromBasket(PacketNos);
            return SaveStatus;
        }
        catch (Exception ex)
        {
            return "Error";
        }
    }

    /// <summary>
    /// Builds a high-priority HTML message from a fixed sender to one recipient and attaches the
    /// file at AttachmentPath. It sends over SSL using the host, port and password from
    /// appSettings, and deletes the file only after a successful send. Errors are rethrown to the
    /// caller.
    /// </summary>
    public static void SendMail(string EmailID, string AttachmentPath, string MsgBody)
    {
        try
        {
            var Msg = new System.Net.Mail.MailMessage();
            var smtpServer = new System.Net.Mail.SmtpClient(System.Configuration.ConfigurationManager.AppSettings["SmtpHost"]);

            Msg.From = new System.Net.Mail.MailAddress("sales@contoso-stones.example");//Email Configuration 
            // An empty address makes MailAddressCollection.Add throw, for example when the session
            // has no EMAIL_ID, since Convert.ToString(null) gives "".
            Msg.To.Add(EmailID);
            Msg.Priority = MailPriority.High;
            Msg.IsBodyHtml = true;
            Msg.Subject = "Contoso TradeShow Stone(s) List";

            // A fixed HTML signature block goes after the caller's grid in the body.
            string signature = "<br/><br/>";
            signature += "<br/><br/>";
            signature += "<br/><br/>";
            signature += "";
            signature += "<table align='left' style='width: 800px; font-family:Verdana,Geneva,Tahoma,sans - serif; font - size:14px; float:left; color:#000000;margin-top:10px;padding-top:20px'>";
            signature += "<tbody>";
            signature += "<tr>";
            signature += "<td><strong>Contoso Stones Company</strong><br></td></tr> ";
            signature += "<tr><td align='left'><a href='http://sales@contoso-stones.example' target='_blank'>sales@contoso-stones.example</a>";
            signature += "</td>";
            signature += "</tr> ";
            signature += "<tr>";
            signature += "<td align='left'>Phone No 1:+1-555-0100</td>";
            signature += "</tr>";
            signature += "<tr>";
            signature += "<td align='left'>Phone No 2:+1-555-0101</td>";
            signature += "</tr>";
            signature += "<tr>";
            signature += "<td align='left'>Unit 100, Sample Tower, Sample Street,</td>";
            signature += "</tr>";
            signature += "<tr><td>Please log on to <a href='http://www.contoso-stones.example' target='_blank'>www.contoso-stones.example</a> to check our inventory</td><td></td></tr>";
            signature += "<tr>";
            signature += "<td align='left'>";
            signature += "<img src='http://contoso-stones.example/Images/logo.png' height='80px'>";
            signature += "</td>";
            signature += "</tr>";
            signature += "</tbody>";
            signature += "</table>";

            Msg.Body = "Dear, <br/>" + " Please Find Attached Excelsheet Of Stone(s) From Contoso Inventory." + "<br/><br/>" + MsgBody + signature;

            Attachment It = default(Attachment);
            It = new Attachment(AttachmentPath);
            Msg.Attachments.Add(It);

            // A missing SmtpPort key converts to 0, which SmtpClient rejects because the port must
            // be above zero.
            smtpServer.Port = Convert.ToInt32(System.Configuration.ConfigurationManager.AppSettings["SmtpPort"]);
            // The login account is the same as the sender address, and its password comes from an
            // appSettings key built from that account.
            smtpServer.Credentials = new System.Net.NetworkCredential("sales@contoso-stones.example", System.Configuration.ConfigurationManager.AppSettings["SmtpPassword.sales@contoso-stones.example"]);
            smtpServer.EnableSsl = true;
            smtpServer.Send(Msg);

            // The file is deleted only after Send returns. If sending fails, the throw leaves the
            // file in the Stock folder.
            if (File.Exists(AttachmentPath))
            {
                File.Delete(AttachmentPath);
            }
        }
        catch (Exception ex)
        {
            // A bare throw keeps the original stack trace and lets the export method turn the
            // failure into "Error".
            throw;
        }
    }

    /// <summary>
    /// Turns six result tables into row lists and returns them as one JSON object. On any failure
    /// it returns the plain string "Error" instead of JSON, so the client must check for that
    /// first.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static string GetShowSummaryData(string ShowName, string Where)
    {
        try
        {
            DataSet ds = DataQuery.GetShowSummaryData(ShowName, Where);

            // The tables must come in this fixed order: shape, color, clarity, cut, polish,
            // symmetry. A dataset with fewer than six tables throws and returns "Error".
            DataTable dtShape = ds.Tables[0];
            DataTable dtColor = ds.Tables[1];
            DataTable dtClarity = ds.Tables[2];
            DataTable dtCut = ds.Tables[3];
            DataTable dtPolish = ds.Tables[4];
            DataTable dtSymmetry = ds.Tables[5];

            //Bind Shape Summary List
            List<List<string>> ShapeSummaryList = new List<List<string>>();
            for (int i = 0; i < dtShape.Rows.Count; i++)
            {
                var rowData = new List<string>();
                for (int j = 0; j < dtShape.Columns.Count; j++)
                {
                    rowData.Add(Convert.ToString(dtShape.Rows[i][j]));
                }
                ShapeSummaryList.Add(rowData);
            }

            //Bind Color Summary List
            List<List<string>> ColorSummaryList = new List<List<string>>();
            for (int i = 0; i < dtColor.Rows.Count; i++)
            {
                var rowData = new List<string>();
                for (int j = 0; j < dtColor.Columns.Count; j++)
                {
                    rowData.Add(Convert.ToString(dtColor.Rows[i][j]));
                }
                ColorSummaryList.Add(rowData);
            }

            //Bind Clarity Summary List
            List<List<string>> ClaritySummaryList = new List<List<string>>();
            for (int i = 0; i < dtClarity.Rows.Count; i++)
            {
                var rowData = new List<string>();
                for (int j = 0; j < dtClarity.Columns.Count; j++)
                {
                    rowData.Add(Convert.ToString(dtClarity.Rows[i][j]));
                }
                ClaritySummaryList.Add(rowData);
            }

            //Bind Cut Summary List
            List<List<string>> CutSummaryList = new List<List<string>>();
            for (int i = 0; i < dtCut.Rows.Count; i++)
            {
                var rowData = new List<string>();
                for (int j = 0; j < dtCut.Columns.Count; j++)
                {
                    rowData.Add(Convert.ToString(dtCut.Rows[i][j]));
                }
                CutSummaryList.Add(rowData);
            }

            //Bind Polish Summary List
            List<List<string>> PolishSummaryList = new List<List<string>>();
            for (int i = 0; i < dtPolish.Rows.Count; i++)
            {
                var rowData = new List<string>();
                for (int j = 0; j < dtPolish.Columns.Count; j++)
                {
                    rowData.Add(Convert.ToString(dtPolish.Rows[i][j]));
                }
                PolishSummaryList.Add(rowData);
            }

            //Bind Symmetry Summary List
            List<List<string>> SymmetrySummaryList = new List<List<string>>();
            for (int i = 0; i < dtSymmetry.Rows.Count; i++)
            {
                var rowData = new List<string>();
                for (int j = 0; j < dtSymmetry.Columns.Count; j++)
                {
                    rowData.Add(Convert.ToString(dtSymmetry.Rows[i][j]));
                }
                SymmetrySummaryList.Add(rowData);
            }

            //<--------PUSH DATA INTO JSON STRING AS A OBJECT----------------->
            JavaScriptSerializer mySerializer = new JavaScriptSerializer();
            // These property names are the JSON keys the client reads for each summary list.
            var FinalSummaryList = new
            {
                ShapeSummaryList = ShapeSummaryList,
                ColorSummaryList = ColorSummaryList,
                ClaritySummaryList = ClaritySummaryList,
                CutSummaryList = CutSummaryList,
                PolishSummaryList = PolishSummaryList,
                SymmetrySummaryList = SymmetrySummaryList
            };
            string jsonString = mySerializer.Serialize(FinalSummaryList);
            return jsonString;

        }
        catch (Exception ex)
        {
            return "Error";
        }
    }

}

#region CLASS

/// <summary>
/// A plain holder of dashboard count labels, each kept as a string auto-property with no logic.
/// </summary>
public class DashbordCount
{
    public string lblTotalSearchInventory { get; set; }
    public string lblNewArrivalCount { get; set; }
    public string lblOfficeList { get; set; }
    public string lblNonCertCount { get; set; }
    public string lblUpcomming { get; set; }
    public string lblMatchingPairCount { get; set; }
    public string lblQuoteList { get; set; }
    public string lblExclCount { get; set; }
    public string lblCartCount { get; set; }
    public string lblWatchList { get; set; }
    public string lblFmstock { get; set; }
    public string LiFMSTOCKCnt { get; set; }
    public string EligibleDor { get; set; }
    public string DorInverntory { get; set; }
    public string lblCanadamarkCount { get; set; }
    public string lblCOOCount { get; set; }
    public string lblAuctionCount { get; set; }
}

#endregion
