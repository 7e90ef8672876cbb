/*
 * Builds an HTML fragment for an email showing stock rows as a bordered table inside a scrollable
 * div. The columns come from a fixed projection of the stock table, and only those listed in
 * CaptionDT are shown, headed by their captions. For the BUY_LIST form type, a totals row is added
 * from the hidden HIDE_ columns. An empty stock table yields an empty string.
 */
using System;
using System.Linq;
using System.Web;
using System.Text;
using System.Data;


namespace MainWebsite.Page_Class
{
    public partial class EmailUtility
    {
        

        public static string CreateStockGridQuoteDetail(DataTable objStockDT, DataTable CaptionDT, string formtype = null, bool showfinalcalculation = false)
        {
            StringBuilder sb = new StringBuilder();
            // For form type "O" a row with TRANS_DATE as both values is appended to the caller's
            // CaptionDT, so the caller's table is changed by this call.
            if (formtype == "O")
            {
                
                CaptionDT.Rows.Add("TRANS_DATE", "TRANS_DATE");
            } 
            // With no stock rows nothing is appended, so the method returns an empty string rather
            // than an empty table.
            if (objStockDT.Rows.Count > 0)
            {
                // The projection fixes both which columns exist and their left-to-right order in
                // the grid; every listed name must be a column of objStockDT, or ToTable throws.
                var dt = objStockDT.DefaultView.ToTable(false, "LAB", "PACKET_NO", "IMAGE_3D", "REPORT_NO", "CTS", "SHAPE", "COLOR", "PURITY", "CUT", "POLISH", "SYMM", "FLS", "DISC_PER", "QUOTE", "QUOTE_DAY", "QUOTE_STATUS", "RATE", "NET_RATE", "HIDE_NET_VALUE", "HIDE_CTS", "HIDE_VALUE");

                   // More than 25 rows get a fixed 450px height so the div scrolls; smaller grids
                   // size to their content.
                   if (objStockDT.Rows.Count > 25)
                    { sb.Append("<div style ='overflow:auto;width:800px;height:450px;float:left'><br/>"); }
                  else { sb.Append("<div style ='overflow:auto;width:800px;height:auto;float:left'><br/>"); }
                sb.Append("<table frame='border' rules='all' style='border:solid 1px;width:100%;font-family: Verdana;font-size: 13px;'>");
                // headers and columns are parallel arrays taken from the same row order, so an
                // index found in columns picks the matching caption in headers.
                string[] headers = CaptionDT.Rows.Cast<DataRow>().Select(row => row["CAPTION"].ToString()).ToArray();
                string[] columns = CaptionDT.Rows.Cast<DataRow>().Select(row => row["COLUMN_NAME"].ToString()).ToArray();
                string key = "";
                string value = "";
                sb.Append("<tr>");
                // Header cells follow the projection order, not the order of rows in CaptionDT.
                for (int k = 0; k < dt.Columns.Count; k++)
                {

                    key = dt.Columns[k].ColumnName;
                    int location = Array.IndexOf(columns, key);
                    if (location > -1)
                    {
                        // The HIDE_ columns are kept in the projection only for the totals row and
                        // never get a visible header or cell.
                        if (key != "HIDE_NET_VALUE" && key != "HIDE_CTS" && key != "HIDE_VALUE")
                        {
                            sb.Append("<td align='center' valign='middle' style='border:solid 1px'>" + headers[location].ToString() + "</td>");
                        }
                    }
                }
                sb.Append("</tr>");
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    sb.Append("<tr>");
                    for (int j = 0; j < dt.Columns.Count; j++)
                    {

                        key = dt.Columns[j].ColumnName;
                        // The value is read from the projected table, while LAB_LINK and PACKET_NO
                        // are read from objStockDT with the same index i.
                        value = dt.Rows[i][key].ToString();
                        if (Array.IndexOf(columns, key) > -1)
                        {

                            if (key == "LAB")
                            {
                                // The lab cell links to the LAB_LINK column of the source table,
                                // which is not part of the projection.
                                sb.Append("<td align='center' valign ='middle' style='border:solid 1px'><a target ='_blank' href='" + objStockDT.Rows[i]["LAB_LINK"].ToString() + "' style='color: Blue'>" + value + " </a></td>");
                            }
                            else if (key == "RATE")
                            {
                                sb.Append("<td align='center' valign ='middle' style='border:solid 1px'>" + value + "$ </td>");
                            }
                            else if (key == "IMAGE_3D")
                            {
                                // The packet number is trimmed and inner spaces become %20 for the
                                // query string, e.g. " AB 12 " becomes "AB%2012".
                                string PacketID = objStockDT.Rows[i]["PACKET_NO"].ToString().Trim().Replace(" ", "%20");
                                string link = "http://www.gemviewer.example/DiamondView.aspx?pid=" + PacketID;
                                sb.Append("<td align='center' valign ='middle' style='border:solid 1px'><a href='" + link + "' target='_blank'>DNA</a></td>");

                            }
                            else if (key != "HIDE_NET_VALUE" && key != "HIDE_CTS" && key != "HIDE_VALUE")
                            {
                                sb.Append("<td align='center' valign ='middle' style='border:solid 1px'>" + value + "</td>");

                            }


                        }
                    }
                    sb.Append("</tr>");
                }

                // Only the BUY_LIST form type gets a totals row; the showfinalcalculation argument
                // is not read here.
                if (formtype == "BUY_LIST")
                {
                    int Ctscount = objStockDT.Rows.Count;
                    // Compute sums each hidden column over all projected rows; the totals use
                    // these hidden values, not the displayed ones.
                    double NetValue = Convert.ToDouble(dt.Compute("SUM(HIDE_NET_VALUE)", ""));
                    string TotalNetValue = Convert.ToString(NetValue) + "$";
                    double TotalCts = Convert.ToDouble(dt.Compute("SUM(HIDE_CTS)", ""));
                    string FinalCts = string.Format("{0:0.00}", TotalCts);
                    double Value = Convert.ToDouble(dt.Compute("SUM(HIDE_VALUE)", ""));
                    string TotalValue = Convert.ToString(Value) + "$";
                    // Average rate is total value over total carats, rounded to 2 places, e.g.
                    // 5000 over 3.00 carats gives 1666.67$.
                    string TotalRate = Convert.ToString(Convert.ToDecimal(Math.Round(Value / TotalCts, 2))) + "$";
                    string NetRate = Convert.ToString(Convert.ToDecimal(Math.Round(NetValue / TotalCts, 2))) + "$";
                    // Average discount compares net value with value, e.g. net 4500 against 5000
                    // gives (1 - 0.9) * 100 = 10, formatted as "+10.00".
                    double avgdisc = (1 - (NetValue / Value)) * 100;
                    string avgdiscount = string.Format("{0:+0.00;-0.00}", avgdisc);

                    sb.Append("<tr style='font-family: Verdana;font-weight: normal;font-size: 11px;'>");
                    // The loop stops before the last projected column, HIDE_VALUE, which would not
                    // be shown in any case.
                    for (int j = 0; j < dt.Columns.Count - 1; j++)
                    {

                        key = dt.Columns[j].ColumnName;
                        if (Array.IndexOf(columns, key) > -1)
                        {
                            // Each footer cell is placed under the header of its column, so
                            // PACKET_NO carries the "Total" label and REPORT_NO the stone count.
                            if (key == "PACKET_NO")
                            {
                                sb.Append("<td align='center' valign ='middle' style='font-weight:bold;font-size: 12px;border:solid 1px'>Total</td>");
                            }
                            else if (key == "REPORT_NO")
                            {
                                sb.Append("<td align='center' valign ='middle' style='font-weight:bold;font-size: 12px;border:solid 1px'>" + Ctscount + "</td>");
                            }
                            else if (key == "CTS")
                            {
                                sb.Append("<td align='center' valign ='middle' style='font-weight:bold;font-size: 12px;border:solid 1px'>" + FinalCts.ToString() + " </td>");
                            }
                            else if (key == "RATE")
                            {
                                sb.Append("<td align='center' valign ='middle'  style='font-weight:bold;font-size: 12px;border:solid 1px' >" + TotalRate.ToString() + " </td>");
                            }
                            else if (key == "NET_VALUE")
                            {
                                sb.Append("<td align='center' valign ='middle'  style='font-weight: bold;font-size: 12px;border:solid 1px'>" + TotalNetValue.ToString() + " </td>");
                            }
                            else if (key == "NET_RATE")
                            {
                                sb.Append("<td align='center' valign ='middle' style='font-weight: bold;font-size: 12px;border:solid 1px' >" + NetRate.ToString() + " </td>");
                            }
                            else if (key == "DISC_PER")
                            {
                                sb.Append("<td align='center' valign ='middle' style='font-weight: bold;font-size: 12px;border:solid 1px' >" + avgdiscount.ToString() + " </td>");
                            }
                            else if (key != "HIDE_NET_VALUE" && key != "HIDE_CTS" && key != "HIDE_VALUE")
                            {
                                // Other visible columns get empty bold cells so the totals row
                                // keeps the same cell count as the header.
                                sb.Append("<td align='center' valign ='middle' style='font-weight: bold;font-size: 12px;border:solid 1px' >" + String.Empty + " </td>");
                            }
                        }

                    }
                    sb.Append("</tr>");
                }
                // The table and div are closed only inside the non-empty branch, which is where
                // they were opened.
                sb.Append("</table>");
                sb.Append("</div>");
            }
            return sb.ToString();
        }
        
    }
}
