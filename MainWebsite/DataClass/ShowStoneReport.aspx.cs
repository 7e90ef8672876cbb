/*
 * Serves a show-stock web UI with paged stone, basket and "my stones" reports, summary tables,
 * show lists, basket edits and mailed spreadsheet exports. Each method fetches a DataSet through
 * DataQuery or a helper, turns its tables into JSON text with DataTableToJSONWithStringBuilder,
 * and wraps that with JavaScriptSerializer, so table data reaches the client as a JSON string
 * inside a JSON object. The export path filters the chosen packet numbers, loads stock, trims
 * columns and captions in step, writes a spreadsheet under Files\Stock, mails it through SendMail,
 * then updates basket mail status. Most methods catch every exception and return "Error" or a
 * zeroed JSON object instead of throwing.
 */
using MainWebsite.Page_Class;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Data;
using System.Web.Script.Serialization;
using MainWebsite.DataClass;
using MainWebsite.Entity;
using System.Net.Mail;
using System.Net;


namespace MainWebsite.DataClass
{
    /// <summary>
    /// Stateless holder of static methods; the only per-request state it reads is
    /// HttpContext.Current (request params and session).
    /// </summary>
    public class ShowStoneReport
    {
        /// <summary>
        /// Builds one page of the show stone report. Tables[0] of the result holds the rows and row
        /// 0 of Tables[1] holds the totals; aaData is serialized twice, so the client must parse it
        /// as JSON again.
        /// </summary>
        public static string Get_Show_Stone_Report(int Start, int End, string ShowTypes, string Criterias)
        {
            try
            {
                // Echoed back unchanged so the client can match the response to its request.
                string sEcho = HttpContext.Current.Request.Params["sEcho"];
                // The zero-based Start becomes one-based while End is passed as is, e.g. Start 0,
                // End 10 becomes 1 and 10.
                int start1 = Start + 1;
                int end1 = End;
                string ShowType1 = ShowTypes;
                string criteria = Criterias;

                DataSet dsStockList = DataQuery.GetShowStoneList(ShowType1, criteria, start1, end1);
                string[] packetnos = Convert.ToString(dsStockList.Tables[1].Rows[0]["HEADER_IDS"]).Split(',');
                string totalValue = Convert.ToString(dsStockList.Tables[1].Rows[0]["TOTAL_NET_VALUE"]);
                // The total comes from the query's totals row, not from the number of rows on this
                // page, so paging can show the full count.
                int count = Convert.ToInt32(dsStockList.Tables[1].Rows[0]["TOTAL_RECORD"]);
                string data = DataTableToJSONWithStringBuilder(dsStockList.Tables[0]);

                var so = new
                {
                    sEcho,
                    iTotalRecords = count,
                    iTotalDisplayRecords = count,
                    aaData = data,
                    aaTotal = totalValue
                };

                JavaScriptSerializer jsnSerialize = new JavaScriptSerializer();
                return jsnSerialize.Serialize(so);

            }
            catch (Exception ex)
            {
                // Fallback shape for any failure: zero counts, an empty array for aaData instead
                // of a string, and an extra aaTotalAmt field the success path does not send.
                var so = new
                {
                    sEcho = "",
                    iTotalRecords = 0,
                    iTotalDisplayRecords = 0,
                    aaData = new List<List<string>>(),
                    aaTotal = "0",
                    aaTotalAmt = 0,
                };
                JavaScriptSerializer jsnSerialize = new JavaScriptSerializer();
                return jsnSerialize.Serialize(so);
            }
        }

        /// <summary>
        /// Mails a spreadsheet of the selected packets to the session user's address and returns
        /// "Success", including when the query finds no rows, or "Error" if anything throws.
        /// </summary>
        public static string ExportShowReportData(string ShowName, string SelectedPacketNo, string PacketNos)
        {
            try
            {
                string UserAddress = Convert.ToString(HttpContext.Current.Session["EMAIL_ID"]);

                // Keeps only comma-separated entries that parse as invariant-culture numbers after
                // trimming, so " 12, abc,34" becomes "12,34" before being placed in the IN list.
                string safePacketNos = string.Join(",", Convert.ToString(SelectedPacketNo).Split(',')
                    .Select(s => s.Trim())
                    .Where(s => { decimal number; return decimal.TryParse(s, NumberStyles.Number, CultureInfo.InvariantCulture, out number); }));
                string filterCriteria = " AND PACKET_NO IN (" + safePacketNos + ") AND STATUS = 1";
                PribevioSqlDB pribevioDB = new PribevioSqlDB();
                // The filter text is embedded as one quoted stored-procedure argument; Tables[0]
                // is expected to hold stock rows and Tables[1] the column and caption lists.
                DataSet dsData = pribevioDB.GetDataset("SP_GET_WEB_STOCK '','10586','0','FULL','" + filterCriteria + "','0','0','','','0'");

                if (dsData != null && dsData.Tables[0].Rows.Count > 0)
                {

                    System.Data.DataTable dtColumn = new System.Data.DataTable();
                    string HTMLContent = string.Empty;
                    string CaptionNames = string.Empty;
                    string fileName = "";
                    string attachmentPath = string.Empty;

                    dtColumn = dsData.Tables[1];
                    System.Data.DataTable dt_column_export = new System.Data.DataTable();
                    dt_column_export.Columns.Add("COLUMN_NAME", typeof(String));
                    dt_column_export.Columns.Add("CAPTION", typeof(string));
                    // COLUMN_LIST and CAPTION are parallel comma lists; after the removals below
                    // they are paired by position, so both must still line up one to one.
                    var COLUMN_LIST = dtColumn.Rows[0]["COLUMN_LIST"].ToString().Split(',');
                    var CAPTION = dtColumn.Rows[0]["CAPTION"].ToString().Split(',');

                    // Remove colum from export list
                    COLUMN_LIST = COLUMN_LIST.Where(s => s != "MEMO_SALESMAN").ToArray();
                    COLUMN_LIST = COLUMN_LIST.Where(s => s != "LAB_LINK").ToArray();
                    COLUMN_LIST = COLUMN_LIST.Where(s => s != "MAX_QUOTE_LIMIT").ToArray();
                    COLUMN_LIST = COLUMN_LIST.Where(s => s != "CANADA_LOGO").ToArray();
                    COLUMN_LIST = COLUMN_LIST.Where(s => s != "LOCATION").ToArray();
                    COLUMN_LIST = COLUMN_LIST.Where(s => s != "TRANS_ID").ToArray();
                    COLUMN_LIST = COLUMN_LIST.Where(s => s != "NEW_STOCK").ToArray();
                    COLUMN_LIST = COLUMN_LIST.Where(s => s != "MAX_QUOTE_LIMIT").ToArray();
                    COLUMN_LIST = COLUMN_LIST.Where(s => s != "PROPORTION").ToArray();
                    COLUMN_LIST = COLUMN_LIST.Where(s => s != "HOLD_SALESMAN").ToArray();
                    COLUMN_LIST = COLUMN_LIST.Where(s => s != "STONE_VIEW_CNT").ToArray();
                    COLUMN_LIST = COLUMN_LIST.Where(s => s != "MEMO_VIEW_CNT").ToArray();

                    // Final discount, value and rate columns are dropped here; their captions are
                    // removed separately in the loop below.
                    COLUMN_LIST = COLUMN_LIST.Where(s => s != "FINAL_DISC_PER" && s != "FINAL_NET_VALUE" && s != "FINAL_NET_RATE").ToArray();
                    CAPTION = CAPTION.Where(s => s != "Memo Salesman").ToArray();
                    CAPTION = CAPTION.Where(s => s != "LAB_LINK").ToArray();
                    CAPTION = CAPTION.Where(s => s != "Max Quote Limit").ToArray();
                    CAPTION = CAPTION.Where(s => s != "Canada Logo").ToArray();
                    CAPTION = CAPTION.Where(s => s != "LOCATION").ToArray();
                    CAPTION = CAPTION.Where(s => s != "Location").ToArray();
                    CAPTION = CAPTION.Where(s => s != "TRANS_ID").ToArray();
                    CAPTION = CAPTION.Where(s => s != "New Stock").ToArray();
                    CAPTION = CAPTION.Where(s => s != "Max Quote Limit").ToArray();
                    CAPTION = CAPTION.Where(s => s != "Proportion").ToArray();
                    CAPTION = CAPTION.Where(s => s != "Hold Salesman").ToArray();
                    CAPTION = CAPTION.Where(s => s != "Stone View").ToArray();
                    CAPTION = CAPTION.Where(s => s != "Memo View").ToArray();

                    // Caption removals match exact text, so a caption only leaves when it is
                    // spelled exactly as listed.
                    CAPTION = CAPTION.Where(s => s != "Max_Quote_Limit" && s != "Max_Quote_Limit").ToArray();


                    // Looks for the first caption containing "Final Disc" and rebuilds its full
                    // text from the part after the first '(', e.g. "Final Disc(%)" splits into
                    // "Final Disc" and "%)" and rejoins as "Final Disc(%)". That caption is then
                    // removed with "Final Value" and "Final Rate". A match with no '(' throws and
                    // the method returns "Error".
                    foreach (string itm in CAPTION)
                    {
                        if (itm.IndexOf("Final Disc") != -1)
                        {
                            string finaldata = "Final Disc(" + itm.Split('(')[1].ToString();
                            // Reassigning CAPTION does not disturb the running foreach, which
                            // keeps enumerating the old array, and the break ends it at once.
                            CAPTION = CAPTION.Where(s => s != finaldata && s != "Final Value" && s != "Final Rate").ToArray();
                            break;
                        }
                    }

                    String allColumnList = "";
                    // Indexes CAPTION by the position in COLUMN_LIST; if fewer captions than
                    // columns remain, the index fails and the method returns "Error".
                    for (int i = 0; i <= COLUMN_LIST.Length - 1; i++)
                    {
                        System.Data.DataRow drow = dt_column_export.NewRow();
                        drow["COLUMN_NAME"] = COLUMN_LIST[i].ToString();
                        drow["CAPTION"] = CAPTION[i].ToString();
                        dt_column_export.Rows.Add(drow);

                        allColumnList += COLUMN_LIST[i].ToString() + ',';
                    }
                    System.Data.DataTable dt = new System.Data.DataTable();
                    dt = dsData.Tables[0];
                    string gridHTMLFilePath = Path.Combine(HttpRuntime.AppDomainAppPath, "Files\\Stock");
                    DirectoryInfo dirInfo2 = new DirectoryInfo(gridHTMLFilePath);
                    // GenerateWebExcel writes the file into the Files\Stock folder under the
                    // application root and returns only its file name, which is then joined back
                    // to the folder path.
                    fileName = new MainExcelExport().GenerateWebExcel(dirInfo2, dt, dt_column_export, null, "", "", "");

                    attachmentPath = Path.Combine(new string[] { gridHTMLFilePath + "\\" + fileName });
                    // The same rows and export columns are also rendered as an HTML grid for the
                    // mail body.
                    HTMLContent += EmailUtility.CreateStockGrid(dt, dt_column_export, null, false);
                    // SendMail catches its own exceptions, so the status update below runs whether
                    // or not the mail went out.
                    SendMail(UserAddress, attachmentPath, HTMLContent);

                    // Uses the full PacketNos argument, not the filtered SelectedPacketNo list
                    // used for the export.
                    DataQuery.UpdateMailStatusOfBasketStones(Convert.ToString(PacketNos));

                }


                return "Success";
            }
            catch (Exception ex)
            {
                return "Error";
            }
        }

        /// <summary>
        /// Passes the XML and action straight to DataQuery and returns its result, or "Error" if it
        /// throws.
        /// </summary>
        public static string SaveIntoBasket(string MasterXML, string Action)
        {
            try
            {
                return DataQuery.SaveStoneIntoBasket(MasterXML, Action);
            }
            catch (Exception ex)
            {
                return "Error";
            }
        }

        /// <summary>
        /// Pages the basket report the same way as the show report, but the reported count is the
        /// number of rows in this page's table, and the total value is the first cell of Tables[1].
        /// </summary>
        public static string Get_Show_Basket_Report(int Start, int End, string ShowTypes, string Criterias)
        {
            JavaScriptSerializer jsnSerialize = new JavaScriptSerializer();
            try
            {
                HttpContext context = HttpContext.Current;

                // Converts the zero-based start to one-based, e.g. 20 becomes 21; End is passed
                // unchanged.
                int Start1 = Start + 1;

                int End1 = End;
                string showtypes = ShowTypes;

                DataSet dsStockList = DataQuery.GetBasketShowStoneList(Start1, End1, showtypes);
                int count = Convert.ToInt32(dsStockList.Tables[0].Rows.Count);
                string totalValue = Convert.ToString(dsStockList.Tables[1].Rows[0][0]);
                string data = DataTableToJSONWithStringBuilder(dsStockList.Tables[0]);


                var so = new
                {
                    sEcho = "",
                    iTotalRecords = count,
                    iTotalDisplayRecords = count,
                    aaData = data,
                    aaTotal = totalValue,

                };

                return jsnSerialize.Serialize(so);

            }
            catch (Exception ex)
            {
                // On failure aaTotal is the number 0 rather than a string, and aaData is an empty
                // array rather than a JSON string.
                var so = new
                {
                    sEcho = "",
                    iTotalRecords = 0,
                    iTotalDisplayRecords = 0,
                    aaData = new List<List<string>>(),
                    aaTotal = 0,
                };
                return jsnSerialize.Serialize(so);
            }
        }

        /// <summary>
        /// Thin wrapper: returns DataQuery's result, or "Error" on any exception.
        /// </summary>
        public static string RemoveFromBasket(string PacketNos)
        {
            try
            {
                return DataQuery.RemoveFromBasket(PacketNos);
            }
            catch (Exception ex)
            {
                return "Error";
            }
        }

        /// <summary>
        /// Sends an HTML mail with the file at AttachmentPath attached, then deletes that file. Any
        /// failure, including a bad address or missing file, is caught and ignored, so callers
        /// cannot tell whether the mail was sent.
        /// </summary>
        public static void SendMail(string EmailID, string AttachmentPath, string MsgBody)
        {
            try
            {
                MailMessage mail = new MailMessage();
                SmtpClient SmtpServer = new SmtpClient("smtp.gmail.com");

                mail.From = new MailAddress("sales@vendor.example");
                mail.To.Add(EmailID);
                mail.Priority = MailPriority.High;
                mail.IsBodyHtml = true;
                mail.Subject = "Rallerex TradeShow Stone(s) List";
                string gridHTMLBodyContent = @"<br/><br/><br/><br/><br/><br/><table align='left' style='width: 800px; font-family:Verdana,Geneva,Tahoma,sans - serif; font - size:14px; float:left; color:#000000;margin-top:10px;padding-top:20px'>" +
        "<tbody>" +
        "<tr>" +
        "<td><strong>Rallerex Sample Traders</strong><br></td>" +
        "</tr> " +
        "<tr>" +
        "<td align='left'><a href='http://sales@vendor.example' target='_blank'>sales@vendor.example</a></td>" +
        "</tr> " +
        "<tr>" +
        "<td align='left'>Phone No 1:+00-00-00000000</td>" +
        "</tr>" +
        "<tr>" +
        "<td align='left'>Phone No 2:+00-00-00000001</td>" +
        "</tr>" +
        "<tr>" +
        "<td align='left'>Unit 100, Sample Tower, Sample Trade Centre,</td>" +
        "</tr>" +
"<tr>" +
"<td>Please log on to <a href='http://www.vendor.example' target='_blank'>www.vendor.example</a> to check our inventory</td>" +
"<td></td>" +
"</tr>" +
"<tr>" +
    "<td align='left'><img src='http://vendor.example/Images/logo.png' height='80px'></td>" +
"</tr>" +
"</tbody>" +
"</table>";
                // The body is a greeting, then the caller's HTML (the stock grid from the export),
                // then the fixed signature table.
                mail.Body = "Dear, <br/> Please Find Attached Excelsheet Of Stone(s) From Rallerex Inventory.<br/><br/>" + MsgBody + gridHTMLBodyContent;
                System.Net.Mail.Attachment attachment;
                attachment = new System.Net.Mail.Attachment(AttachmentPath);
                mail.Attachments.Add(attachment);
                // Port 587 with EnableSsl makes SmtpClient upgrade the connection with STARTTLS
                // before authenticating.
                SmtpServer.Port = 587;

                // The password is read from application settings under a key named after the
                // sender account.
                SmtpServer.Credentials = new System.Net.NetworkCredential("sales@vendor.example", System.Configuration.ConfigurationManager.AppSettings["SmtpPassword.sales@vendor.example"]);
                SmtpServer.EnableSsl = true;
                SmtpServer.Send(mail);
                // Reached only when Send returns without throwing; a failed send skips straight to
                // the handler and the file stays on disk.
                if (File.Exists(AttachmentPath))
                {
                    File.Delete(AttachmentPath);
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Expects at least six tables in a fixed order (rows, columns, carat totals, value totals,
        /// discounts, average rates). It returns each as a JSON string inside one object, or the
        /// plain text "Error" rather than JSON if anything throws, for example when fewer tables
        /// come back.
        /// </summary>
        public static string GetShowSummaryData(string ShowName, string Where)
        {
            try
            {
                DataSet dsSummaryData = DataQuery.GetShowSummaryData(ShowName, Where);


                DataTable dt = dsSummaryData.Tables[0];
                DataTable dtColumns = dsSummaryData.Tables[1];
                DataTable dtTotalCaratData = dsSummaryData.Tables[2];
                DataTable dtTotalValueData = dsSummaryData.Tables[3];
                DataTable dtDiscData = dsSummaryData.Tables[4];
                DataTable dtRateData = dsSummaryData.Tables[5];

                JavaScriptSerializer jsnSerialize = new JavaScriptSerializer();

                string dataValues = DataTableToJSONWithStringBuilder(dt);
                string dataColumns = DataTableToJSONWithStringBuilder(dtColumns);
                string dataTotalCaratValues = DataTableToJSONWithStringBuilder(dtTotalCaratData);
                string dataTotalValues = DataTableToJSONWithStringBuilder(dtTotalValueData);
                string dataDiscValues = DataTableToJSONWithStringBuilder(dtDiscData);
                string dataRateValues = DataTableToJSONWithStringBuilder(dtRateData);

                var values = new
                {
                    data = dataValues,
                    columns = dataColumns,
                    dataTotalCarat = dataTotalCaratValues,
                    dataTotalValue = dataTotalValues,
                    dataDisc = dataDiscValues,
                    dataAvgRate = dataRateValues,
                };

                return jsnSerialize.Serialize(values);

            }
            catch (Exception ex)
            {
                return "Error";
            }
        }

        /// <summary>
        /// Hand-builds a JSON array with one object per row, every value as a string. For columns A
        /// and B and one row (1, x) it returns [{"A":"1","B":"x"}]. Values go through
        /// JavaScriptStringEncode but column names do not, null database values become empty
        /// strings, and a table with no rows returns an empty string instead of "[]".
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
                        // Every column except the last gets a trailing comma, so the object stays
                        // valid JSON.
                        if (j < table.Columns.Count - 1)
                        {
                            JSONString.Append("\"" + table.Columns[j].ColumnName.ToString() + "\":\"" + HttpUtility.JavaScriptStringEncode(table.Rows[i][j].ToString()) + "\",");
                        }
                        else if (j == table.Columns.Count - 1)
                        {
                            JSONString.Append("\"" + table.Columns[j].ColumnName.ToString() + "\":\"" + HttpUtility.JavaScriptStringEncode(table.Rows[i][j].ToString()) + "\"");
                        }
                    }
                    // Same comma rule for rows: only the last row's object closes without one.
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
        /// Serializes the show list as an array of string arrays in column order, with nulls as
        /// empty strings; unlike its neighbours it does not catch exceptions, so failures reach the
        /// caller.
        /// </summary>
        public static string GetAllShowNameList()
        {
            DataTable returndt = AppointmentInfo.Get_Show_List();

            List<List<string>> lstReturnValue = new List<List<string>>();

            for (int i = 0; i < returndt.Rows.Count; i++)
            {
                List<string> lstTemp = new List<string>();
                for (int j = 0; j < returndt.Columns.Count; j++)
                {
                    lstTemp.Add(Convert.ToString(returndt.Rows[i][j]));
                }

                lstReturnValue.Add(lstTemp);
            }

            JavaScriptSerializer jsnSerialize = new JavaScriptSerializer();
            return jsnSerialize.Serialize(lstReturnValue);
        }
        /// <summary>
        /// Pages the current user's stones in a show; the count is read as text from the first cell
        /// of Tables[1], so both counts are sent as strings and no sEcho is returned on success.
        /// </summary>
        public static string Get_My_Stones_In_Show_Report(int Start, int End, string ShowTypes, string UserId)
        {
            try
            {
                int start1 = Convert.ToInt32(Start) + 1;
                int end1 = Convert.ToInt32(End);
                string showtypes = ShowTypes;
                string userid = Convert.ToString(UserId);

                DataSet dsStockList = DataQuery.GetMyStonesInShow(showtypes, userid, start1, end1);

                string count = Convert.ToString(dsStockList.Tables[1].Rows[0][0]);
                string data = DataTableToJSONWithStringBuilder(dsStockList.Tables[0]);

                var so = new
                {
                    iTotalRecords = count,
                    iTotalDisplayRecords = count,
                    aaData = data
                };

                JavaScriptSerializer jsnSerialize = new JavaScriptSerializer();
                return jsnSerialize.Serialize(so);

            }
            catch (Exception ex)
            {
                // On failure the response adds an empty sEcho and numeric zero counts.
                var so = new
                {
                    sEcho = "",
                    iTotalRecords = 0,
                    iTotalDisplayRecords = 0,
                    aaData = ""
                };
                JavaScriptSerializer jsnSerialize = new JavaScriptSerializer();
                return jsnSerialize.Serialize(so);
            }
        }

        /// <summary>
        /// Exports the user's stones for a show through ShareStock.ExportWebStock, passing iData by
        /// reference so that call can fill it, and returns that call's result as is.
        /// </summary>
        public static string ExportMyStonesShowReportData(string ShowName, ref iDataContent iData, string userid, string emailid)
        {
            try
            {
                string userId = Convert.ToString(userid);
                string emailId = Convert.ToString(emailid);

                DataTable dt = DataQuery.Get_My_Show_Packets_For_Export(ShowName, userId);

                // Convert.ToString returns an empty string for a null or database-null cell, so
                // this effectively tests for a non-empty query. An empty table makes Rows[0]
                // throw, and the method returns "Error" instead of "No records found".
                if (Convert.ToString(dt.Rows[0]["QUERY"]) != null && Convert.ToString(dt.Rows[0]["QUERY"]) != "")
                {
                    ShareStock sh = new ShareStock();

                    // The fixed numeric and flag arguments follow ExportWebStock's parameter
                    // order. The show name is upper-cased into the mail subject and heading, so a
                    // null ShowName throws and yields "Error".
                    return sh.ExportWebStock(ref iData, 10586, "", "FULL", Convert.ToString(dt.Rows[0]["QUERY"]), "", 1, 0, 0, 0, 0, 0, 1, 0, 0, 0, emailId, "RALLEREX SAMPLE TRADERS : " + ShowName.ToUpper() + " STOCK", "My selected stones list in " + ShowName.ToUpper() + " Show");
                }
                else
                {
                    return "No records found";
                }

            }
            catch (Exception ex)
            {
                return "Error";
            }
        }

        /// <summary>
        /// Removes the given packets from the user's stone list for the show through DataQuery,
        /// returning its result or "Error" if it throws.
        /// </summary>
        public static string RemoveStones(string PacketNos, string UserId)
        {
            try
            {
                return DataQuery.RemoveStonesFromMyShowStoneList(Convert.ToString(UserId), PacketNos);
            }
            catch (Exception ex)
            {
                return "Error";
            }
        }
    }
}
