/*
 * Turns stock rows from DataTables into HTML table markup, and sends quote data to an Excel export
 * into the site's Stock folder. The three grid builders share one pattern. They pair a caption
 * table (CAPTION and COLUMN_NAME columns) with a stock table, write a header row, and write one
 * body row per stock row. In BUY_LIST mode they also add a totals row. Two of them remove helper
 * columns from the stock table they are passed, and all three add a row to the caption table when
 * formtype is "O", so callers see those tables changed afterwards. Each builder returns an empty
 * string when the stock table has no rows.
 */
using System;
using System.Text;
using System.Data;
using System.IO;
using System.Net.Mail;
using System.Web;
using OfficeOpenXml;
using System.Collections.Generic;
using System.Linq;

namespace MainWebsite.Page_Class
{
    public partial class EmailUtility
    {
        /// <summary>
        /// Resolves the virtual ~/Stock folder to a physical path and hands it, with both tables
        /// and the fixed "QUOTE_DATE" argument, to MainExcelExport.GenerateWebExcel, returning that
        /// call's string result unchanged.
        /// </summary>
        public static String ExportQuoteDetail(DataTable StockDT, DataTable ColumnDT)
        {
            MainExcelExport objExcel = new MainExcelExport();
            // HttpContext.Current is only set on a thread serving a web request, so this method
            // must be called from request handling code and not from a background job.
            DirectoryInfo objDirectoryInfo = new DirectoryInfo(HttpContext.Current.Server.MapPath(@"~/Stock"));
            return objExcel.GenerateWebExcel(objDirectoryInfo, StockDT, ColumnDT, "", "QUOTE_DATE", "", "");

            
        }

        /// <summary>
        /// Builds the general stock grid. The header comes from CaptionDT in its own row order,
        /// filtered by caption text. Body cells come from objStockDT in its column order, filtered
        /// by column name and by being listed in COLUMN_NAME. Header and body therefore line up
        /// only when the surviving columns and captions agree in order and count.
        /// </summary>
        public static string CreateStockGrid(System.Data.DataTable objStockDT, System.Data.DataTable CaptionDT, string formtype = null, bool showfinalcalculation = false)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            // In "O" mode a TRANS_DATE row is added to the caller's CaptionDT before the empty
            // check, so this happens even when no HTML is produced, and repeated calls add
            // repeated rows. Both values are the same, so either column order of CaptionDT gets
            // TRANS_DATE.
            if (formtype == "O")
            {
                CaptionDT.Rows.Add("TRANS_DATE", "TRANS_DATE");
            }
            // An empty stock table skips all markup, and the method returns "".
            if (objStockDT.Rows.Count > 0)
            {
                // More than 25 rows get a scroll box fixed at 450px high; 25 or fewer grow to fit
                // with a 10px bottom margin.
                if (objStockDT.Rows.Count > 25)
                {

                    sb.Append("<div style ='overflow:auto;width:800px;height:450px;float:left'><br/>");

                }
                else
                {
                    sb.Append("<div style ='overflow:auto;width:800px;height:auto;float:left;margin-bottom:10px;'><br/>");

                }
                sb.Append("<table frame='border' rules='all' style='border:solid 1px'>");
                sb.Append("<tr style='font-family: verdana; font-weight: bold; font-size: 11px;'>");
                // Both arrays are read from the same rows in the same order, so index i of
                // arrCaption is the caption for the column named at index i of arrColumnName.
                string[] arrCaption = (from row in CaptionDT.Rows.Cast<DataRow>() select row["CAPTION"].ToString()).ToArray<string>();
                string[] arrColumnName = (from row in CaptionDT.Rows.Cast<DataRow>() select row["COLUMN_NAME"].ToString()).ToArray<string>();
                List<string> lstcolumnName = new List<string>(arrColumnName);
                // These removals act on the caller's DataTable, so the columns are gone for any
                // later use of objStockDT. Each is guarded by IndexOf because Columns.Remove
                // throws when the name is absent.
                if (objStockDT.Columns.IndexOf("ROWNUMBER") != -1)
                {
                    objStockDT.Columns.Remove("ROWNUMBER");
                }
                if (objStockDT.Columns.IndexOf("SrNo") != -1)
                {
                    objStockDT.Columns.Remove("SrNo");
                }
                if (objStockDT.Columns.IndexOf("MEMO_SALESMAN") != -1)
                {
                    objStockDT.Columns.Remove("MEMO_SALESMAN");
                }
                if (objStockDT.Columns.IndexOf("MAX_QUOTE_LIMIT") != -1)
                {
                    objStockDT.Columns.Remove("MAX_QUOTE_LIMIT");
                }
                if (objStockDT.Columns.IndexOf("HOLD_SALESMAN") != -1)
                {
                    objStockDT.Columns.Remove("HOLD_SALESMAN");
                }
                if (objStockDT.Columns.IndexOf("IMAGE_3D") != -1)
                {
                    objStockDT.Columns.Remove("IMAGE_3D");
                }
                if (objStockDT.Columns.IndexOf("ORDER_NO") != -1)
                {
                    objStockDT.Columns.Remove("ORDER_NO");
                }
                if (objStockDT.Columns.IndexOf("TRANS_DATE") != -1)
                {
                    objStockDT.Columns.Remove("TRANS_DATE");
                }
                if (objStockDT.Columns.IndexOf("TRANS_ID") != -1)
                {
                    objStockDT.Columns.Remove("TRANS_ID");
                }
                // Unless the caller asks for the final calculation, the three FINAL_* columns are
                // dropped, so they never reach the body loop.
                if (!showfinalcalculation)
                {
                    if (objStockDT.Columns.IndexOf("FINAL_DISC_PER") != -1)
                    {
                        objStockDT.Columns.Remove("FINAL_DISC_PER");
                    }
                    if (objStockDT.Columns.IndexOf("FINAL_NET_RATE") != -1)
                    {
                        objStockDT.Columns.Remove("FINAL_NET_RATE");
                    }
                    if (objStockDT.Columns.IndexOf("FINAL_NET_VALUE") != -1)
                    {
                        objStockDT.Columns.Remove("FINAL_NET_VALUE");
                    }
                }


                // The lookup array is rebuilt from the COLUMN_NAME list taken before the removals
                // above, so it still holds names whose DataTable columns were just dropped; those
                // simply never come up in the body loop.
                arrColumnName = lstcolumnName.ToArray();
                // The loop stops at Length - 1, so the last CaptionDT row never gets a header
                // cell. With 10 caption rows, indices 0 through 8 are written. In "O" mode that
                // last row is the TRANS_DATE row added above.
                for (int col = 0; col < arrCaption.Length - 1; col++)
                {
                    string caption = arrCaption[col].ToString().Trim();
                    // Captions are compared after Trim and with exact case, so "notes" would still
                    // get a header cell while "Notes" does not.
                    if ((caption != "CERTI_LINK" && caption != "Video" && caption != "Xray" && caption != "FTC" && caption != "LAB_LINK" && caption != "GROUP_TOT_CTS" && caption != "GROUP_TOT_NETVALUE" && caption != "GROUP_TOT_VALUE" && caption != "GROUP_TOT_PREVNETVALUE" && caption != "GROUP_TOT_PREVVALUE" && caption != "GROUP_TOT_RATE" && caption != "ROWNUMBER" && caption != "CERTI_IMAGE" && caption != "HEART_IMAGE" && caption != "PLOTTING_IMAGE" && caption != "ASST_SCOPE_IMAGE" && caption != "ARROW_IMAGE" && caption != "HIDE_VALUE" && caption != "HIDE_NET_VALUE" && caption != "HIDE_CTS" && caption != "VIDEO_PATH" && caption!="STATUS" && caption != "CARAT" && caption != "STONE_STATUS" && caption != "IS_NEW" && caption != "HOLD_SALESMAN" && caption != "MINES" && caption != "Proportion" && caption != "Notes" &&
                        caption != "MEMO_SALESMAN" && caption != "HIDE_DISC" && caption != "NEW_STOCK" && caption != "TRANS_ID" && caption != "New Stock" && caption != "NEW_STOCK" && caption != "REAL_IMAGE" && caption != "Image/Video" && caption != "B2C_IMAGE" && caption != "B2C_VIDEO" && caption != "VIDEO_LIST" && caption != "REAL_LIST" && caption != "Pair Packet No"))
                    {
                        sb.Append("<td align='center' valign='middle' style='border:solid 1px'>" + arrCaption[col].ToString() + "</td>");
                    }
                }
                sb.Append("</tr>");
                string colname = "";
                string colvalue = "";
                // One body row per stock row. The cell count per row depends on the column filter
                // below, not on the header count.
                for (int row = 0; row < objStockDT.Rows.Count; row++)
                {
                    sb.Append("<tr style='font-family:Verdana;font-weight:normal;font-size:11px;'>");
                    for (int col = 0; col < objStockDT.Columns.Count; col++)
                    {
                        colname = objStockDT.Columns[col].ColumnName;
                        // DataRow values are rendered with ToString, so DBNull becomes an empty
                        // cell and numbers use the current culture's format.
                        colvalue = objStockDT.Rows[row][colname].ToString();
                        // PROPORTION and NOTE are matched case-insensitively through ToUpper;
                        // every other excluded name must match exactly, so a column named "Video"
                        // passes while "VIDEO" is skipped.
                        if ((colname != "CERTI_LINK" && colname != "VIDEO" && colname != "XRAY_NEW" && colname != "FTC" && colname != "LAB_LINK" && colname != "GROUP_TOT_CTS" && colname != "GROUP_TOT_NETVALUE" && colname != "GROUP_TOT_VALUE" && colname != "GROUP_TOT_PREVNETVALUE" && colname != "GROUP_TOT_PREVVALUE" && colname != "GROUP_TOT_RATE" && colname != "ROWNUMBER" && colname != "CERTI_IMAGE" && colname != "HEART_IMAGE" && colname != "PLOTTING_IMAGE" && colname != "ASST_SCOPE_IMAGE" && colname != "ARROW_IMAGE" && colname != "HIDE_VALUE" && colname != "HIDE_NET_VALUE" && colname != "HIDE_CTS" && colname != "VIDEO_PATH" && colname != "STATUS" && colname != "CARAT" && colname != "STONE_STATUS" && colname != "IS_NEW" && colname != "HOLD_SALESMAN" && colname != "MINES" && colname.ToUpper() != "PROPORTION" && colname.ToUpper() != "NOTE" && colname != "MEMO_SALESMAN" && colname != "HIDE_DISC" && colname != "DNA" && colname != "Note" && colname != "PROPORTION" && colname != "NEW_STOCK" && colname != "TRANS_ID" && colname != "B2C_IMAGE" && colname != "B2C_VIDEO" && colname != "VIDEO_LIST" && colname != "REAL_LIST" && colname != "PAIR_PACKET_NO"))
                       
                        {
                            // REAL_IMAGE is tested before the COLUMN_NAME lookup, so it always
                            // gets a link cell even if CaptionDT does not list it.
                            if (colname == "REAL_IMAGE")
                            {

                                
                                // The packet number is trimmed and its inner spaces turned into
                                // %20 for the query string. For example, " AB 12 " becomes
                                // "AB%2012".
                                string ReportNo = objStockDT.Rows[row]["PACKET_NO"].ToString().Trim().Replace(" ", "%20");
                                string imglink = "http://www.gemstore.example/DiamondView.aspx?pid=" + ReportNo;
                                sb.Append("<td align='center' valign ='middle' style='border:solid 1px'><a href='" + imglink + "' target='_blank'>DNA</a></td>");
                            }
                            else if (Array.IndexOf(arrColumnName, colname) > -1)
                            {
                                // Only columns named in CaptionDT's COLUMN_NAME reach here, so a
                                // stock column without a caption row is dropped from the body.
                                if (colname == "LAB")
                                {
                                    // The lab cell links to the row's LAB_LINK value when that
                                    // column exists. Otherwise it falls back to a placeholder href
                                    // of '#', so tables without LAB_LINK still render.
                                    if (objStockDT.Columns.Contains("LAB_LINK"))
                                    {
                                        sb.Append("<td align='center' valign ='middle' style='border:solid 1px'><a target ='_blank' href='" + objStockDT.Rows[row]["LAB_LINK"].ToString() + "' style='color: Blue'>" + colvalue + " </a></td>");
                                    }
                                    else
                                    {
                                        sb.Append("<td align='center' valign ='middle' style='border:solid 1px'><a target ='#' href='#' style='color: Blue'>" + colvalue + " </a></td>");
                                    }
                                }
                                else if (colname == "RATE")
                                {
                                    // RATE values get a dollar sign after them. For example, a
                                    // value of 1250 shows as "1250$ ".
                                    sb.Append("<td align='center' valign ='middle' style='border:solid 1px'>" + colvalue + "$ </td>");
                                }
                                  else if (colname == "INT_STAGE")
                                {
                                    // INT_STAGE differs from the default cell only by a trailing
                                    // space after the value.
                                    sb.Append("<td align='center' valign ='middle' style='border:solid 1px'>" + colvalue + " </td>");
                                }
                               
                                else
                                {
                                    sb.Append("<td align='center' valign ='middle' style='border:solid 1px'>" + colvalue + "</td>");
                                }
                            }
                        }
                    }
                    sb.Append("</tr>");
                }
                sb.Append("</table>");
                sb.Append("</div>");
            }
            return sb.ToString();
        }

        /// <summary>
        /// Variant of CreateStockGrid for buy lists. It also drops VIDEO_LIST and REAL_LIST, keeps
        /// Video, Xray and FTC, labels customs stages, and in BUY_LIST mode appends a totals row.
        /// It needs a LAB_LINK column whenever LAB is shown and, for totals, HIDE_NET_VALUE,
        /// HIDE_CTS and HIDE_VALUE columns.
        /// </summary>
        public static string CreateStockGridBUY(System.Data.DataTable objStockDT, System.Data.DataTable CaptionDT, string formtype = null, bool showfinalcalculation = false)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            // As in CreateStockGrid, this changes the caller's CaptionDT before the empty check.
            if (formtype == "O")
            {
                CaptionDT.Rows.Add("TRANS_DATE", "TRANS_DATE");
            }
            if (objStockDT.Rows.Count > 0)
            {
                // Same 25-row threshold as the other grids: fixed 450px scroll box above it, auto
                // height at or below it.
                if (objStockDT.Rows.Count > 25)
                {

                    sb.Append("<div style ='overflow:auto;width:800px;height:450px;float:left;'><br/>");

                }
                else
                {
                    sb.Append("<div style ='overflow:auto;width:800px;height:auto;float:left;margin-bottom:10px;'><br/>");

                }
                sb.Append("<table frame='border' rules='all' style='border:solid 1px'>");
                sb.Append("<tr style='font-family:verdana;font-weight:bold;font-size:11px;'>");
                string[] arrCaption = (from row in CaptionDT.Rows.Cast<DataRow>() select row["CAPTION"].ToString()).ToArray<string>();
                string[] arrColumnName = (from row in CaptionDT.Rows.Cast<DataRow>() select row["COLUMN_NAME"].ToString()).ToArray<string>();
                List<string> lstcolumnName = new List<string>(arrColumnName);
                // Removals mutate the caller's table; the IndexOf guard keeps Remove from throwing
                // on a missing column.
                if (objStockDT.Columns.IndexOf("ROWNUMBER") != -1)
                {
                    objStockDT.Columns.Remove("ROWNUMBER");
                }
                if (objStockDT.Columns.IndexOf("SrNo") != -1)
                {
                    objStockDT.Columns.Remove("SrNo");
                }
                if (objStockDT.Columns.IndexOf("MEMO_SALESMAN") != -1)
                {
                    objStockDT.Columns.Remove("MEMO_SALESMAN");
                }
                if (objStockDT.Columns.IndexOf("MAX_QUOTE_LIMIT") != -1)
                {
                    objStockDT.Columns.Remove("MAX_QUOTE_LIMIT");
                }
                if (objStockDT.Columns.IndexOf("HOLD_SALESMAN") != -1)
                {
                    objStockDT.Columns.Remove("HOLD_SALESMAN");
                }
                if (objStockDT.Columns.IndexOf("IMAGE_3D") != -1)
                {
                    objStockDT.Columns.Remove("IMAGE_3D");
                }
                if (objStockDT.Columns.IndexOf("ORDER_NO") != -1)
                {
                    objStockDT.Columns.Remove("ORDER_NO");
                }
                if (objStockDT.Columns.IndexOf("TRANS_DATE") != -1)
                {
                    objStockDT.Columns.Remove("TRANS_DATE");
                }
                if (objStockDT.Columns.IndexOf("TRANS_ID") != -1)
                {
                    objStockDT.Columns.Remove("TRANS_ID");
                }
                // Unlike CreateStockGrid, VIDEO_LIST and REAL_LIST are removed from the table
                // itself rather than only filtered from output.
                if (objStockDT.Columns.IndexOf("VIDEO_LIST") != -1)
                {
                    objStockDT.Columns.Remove("VIDEO_LIST");
                }
                if (objStockDT.Columns.IndexOf("REAL_LIST") != -1)
                {
                    objStockDT.Columns.Remove("REAL_LIST");
                }

                if (!showfinalcalculation)
                {
                    if (objStockDT.Columns.IndexOf("FINAL_DISC_PER") != -1)
                    {
                        objStockDT.Columns.Remove("FINAL_DISC_PER");
                    }
                    if (objStockDT.Columns.IndexOf("FINAL_NET_RATE") != -1)
                    {
                        objStockDT.Columns.Remove("FINAL_NET_RATE");
                    }
                    if (objStockDT.Columns.IndexOf("FINAL_NET_VALUE") != -1)
                    {
                        objStockDT.Columns.Remove("FINAL_NET_VALUE");
                    }
                }


                arrColumnName = lstcolumnName.ToArray();
                // The last caption row is skipped here as well; for example, 12 caption rows give
                // 11 header cells at most.
                for (int col = 0; col < arrCaption.Length - 1; col++)
                {
                    string caption = arrCaption[col].ToString().Trim();
                    // This caption filter is shorter than CreateStockGrid's, so Video, Xray, FTC,
                    // REAL_IMAGE and Image/Video captions do get header cells here.
                    if ((caption != "CERTI_LINK" && caption != "LAB_LINK" && caption != "GROUP_TOT_CTS" && caption != "GROUP_TOT_NETVALUE" && caption != "GROUP_TOT_VALUE" && caption != "GROUP_TOT_PREVNETVALUE" && caption != "GROUP_TOT_PREVVALUE" && caption != "GROUP_TOT_RATE" && caption != "ROWNUMBER" && caption != "CERTI_IMAGE" && caption != "HEART_IMAGE" && caption != "PLOTTING_IMAGE" && caption != "ASST_SCOPE_IMAGE" && caption != "ARROW_IMAGE" && caption != "HIDE_VALUE" && caption != "HIDE_NET_VALUE" && caption != "HIDE_CTS" && caption != "VIDEO_PATH" && caption != "STATUS" && caption != "CARAT" && caption != "STONE_STATUS" && caption != "IS_NEW" && caption != "HOLD_SALESMAN" && caption != "MINES" && caption != "Proportion" && caption != "Notes" &&
                        caption != "MEMO_SALESMAN" && caption != "HIDE_DISC" && caption != "NEW_STOCK" && caption != "TRANS_ID" && caption != "New Stock" && caption != "NEW_STOCK" && caption != "B2C_IMAGE" && caption != "B2C_VIDEO" && caption != "Pair Packet No"))
                    {
                        sb.Append("<td align='center' valign='middle' style='border:solid 1px'>" + arrCaption[col].ToString() + "</td>");
                    }
                }
                sb.Append("</tr>");
                string colname = "";
                string colvalue = "";
                for (int row = 0; row < objStockDT.Rows.Count; row++)
                {
                    sb.Append("<tr style='font-family: Verdana; font-weight: normal; font-size: 11px;'>");
                    for (int col = 0; col < objStockDT.Columns.Count; col++)
                    {
                        colname = objStockDT.Columns[col].ColumnName;
                        colvalue = objStockDT.Rows[row][colname].ToString();
                        // VIDEO, XRAY_NEW and FTC are not excluded here, so those columns render
                        // as plain cells when CaptionDT lists them.
                        if ((colname != "CERTI_LINK" && colname != "LAB_LINK" && colname != "GROUP_TOT_CTS" && colname != "GROUP_TOT_NETVALUE" && colname != "GROUP_TOT_VALUE" && colname != "GROUP_TOT_PREVNETVALUE" && colname != "GROUP_TOT_PREVVALUE" && colname != "GROUP_TOT_RATE" && colname != "ROWNUMBER" && colname != "CERTI_IMAGE" && colname != "HEART_IMAGE" && colname != "PLOTTING_IMAGE" && colname != "ASST_SCOPE_IMAGE" && colname != "ARROW_IMAGE" && colname != "HIDE_VALUE" && colname != "HIDE_NET_VALUE" && colname != "HIDE_CTS" && colname != "VIDEO_PATH" && colname != "STATUS" && colname != "CARAT" && colname != "STONE_STATUS" && colname != "IS_NEW" && colname != "HOLD_SALESMAN" && colname != "MINES" && colname.ToUpper() != "PROPORTION" && colname.ToUpper() != "NOTE" &&colname != "MEMO_SALESMAN" && colname != "HIDE_DISC" && colname != "DNA" && colname != "Note" && colname != "PROPORTION" && colname != "NEW_STOCK" && colname != "TRANS_ID" &&  colname != "B2C_IMAGE" && colname != "B2C_VIDEO" && colname != "PAIR_PACKET_NO"))
                            
                        {
                            // REAL_IMAGE becomes a link to the viewer page keyed by the row's
                            // PACKET_NO, which must exist as a column or the row indexer throws.
                            if (colname == "REAL_IMAGE")
                            {


                                // Trim, then spaces to %20. For example, "X 9" becomes "X%209".
                                string ReportNo = objStockDT.Rows[row]["PACKET_NO"].ToString().Trim().Replace(" ", "%20");
                                string imglink = "http://viewer3d.example/DiamondView.aspx?pid=" + ReportNo;
                                sb.Append("<td align='center' valign ='middle' style='border:solid 1px'><a href='" + imglink + "' target='_blank'>DNA</a></td>");

                            }
                            else if (Array.IndexOf(arrColumnName, colname) > -1)
                            {
                                if (colname == "LAB")
                                {
                                    // There is no fallback here, so a table that shows LAB must
                                    // also carry LAB_LINK, or the DataRow indexer throws
                                    // ArgumentException.
                                    sb.Append("<td align='center' valign ='middle' style='border:solid 1px'><a target ='_blank' href='" + objStockDT.Rows[row]["LAB_LINK"].ToString() + "' style='color: Blue'>" + colvalue + " </a></td>");
                                }
                                else if (colname == "RATE")
                                {
                                    sb.Append("<td align='center' valign ='middle' style='border:solid 1px'>" + colvalue + "$ </td>");
                                }
                                else if (colname == "STAGE")
                                {
                                    // "CU" is matched in any letter case through ToUpper and gets
                                    // a pending-in-customs note after the value. For example, "cu"
                                    // shows as "cu(Pending in custom) ".
                                    if (colvalue.ToUpper() == "CU")
                                    {
                                        sb.Append("<td align='center' valign ='middle' style='border:solid 1px'>" + colvalue + "(Pending in custom) </td>");
                                    }
                                    else
                                    {
                                        sb.Append("<td align='center' valign ='middle' style='border:solid 1px'>" + colvalue + "</td>");
                                    }
                                }
                                else if (colname == "INT_STAGE")
                                {
                                    // INT_STAGE follows the same "CU" rule as STAGE, but other
                                    // values keep a trailing space.
                                    if (colvalue.ToUpper() == "CU")
                                    {
                                        sb.Append("<td align='center' valign ='middle' style='border:solid 1px'>" + colvalue + "(Pending in custom) </td>");
                                    }
                                    else
                                    {
                                        sb.Append("<td align='center' valign ='middle' style='border:solid 1px'>" + colvalue + " </td>");
                                    }
                                }
                                else
                                {
                                    sb.Append("<td align='center' valign ='middle' style='border:solid 1px'>" + colvalue + "</td>");
                                }
                            }
                        }

                    }
                    sb.Append("</tr>");
                }
                // The totals row is only built when formtype is "BUY_LIST". It sums the HIDE_*
                // columns over all rows still in objStockDT.
                if (formtype == "BUY_LIST")
                {
                    int Total_Pieces = objStockDT.Rows.Count;
                    double Total_NetValue = Convert.ToDouble(objStockDT.Compute("SUM(HIDE_NET_VALUE)", ""));
                    string TotalNetValue = "$" + Convert.ToString(Total_NetValue);
                    double Total_CTS = Convert.ToDouble(objStockDT.Compute("SUM(HIDE_CTS)", ""));
                    string TotalCTS = string.Format("{0:0.00}", Total_CTS);
                    double Total_Value = Convert.ToDouble(objStockDT.Compute("SUM(HIDE_VALUE)", ""));
                    string TotalValue = "$" + Convert.ToString(Total_Value);
                    // The average rate is total value over total carats, rounded to two places.
                    // For example, 10000 over 2.5 gives $4000. If the carat sum is zero, the
                    // division gives infinity or NaN, which Convert.ToDecimal rejects with
                    // OverflowException.
                    decimal Avg_Rate = Convert.ToDecimal(Math.Round(Total_Value / Total_CTS, 2));
                    string AvgRate = "$" + Convert.ToString(Avg_Rate);
                    // The net rate uses the same divisor. For example, a net value of 9000 over
                    // 2.5 carats gives $3600.
                    decimal Net_Rate = Convert.ToDecimal(Math.Round(Total_NetValue / Total_CTS, 2));
                    string NetRate = "$" + Convert.ToString(Net_Rate);
                    MainStockEntity objStock = new MainStockEntity();


                    // The discount figure comes from MainStockEntity.Compute_AvgDiscPer with net
                    // value first and gross value second, and it is written below with its default
                    // ToString format.
                    double DiscPer = objStock.Compute_AvgDiscPer(Total_NetValue, Total_Value);

                    sb.Append("<tr style='font-family: Verdana; font-weight: normal; font-size: 11px;'>");
                    // Totals cells follow CaptionDT order and stop at Length - 1 like the header,
                    // so they line up with the header only while body and caption orders agree.
                    for (int col = 0; col < arrCaption.Length - 1; col++)
                    {
                        string colname1 = arrColumnName[col].ToString();
                        if (colname1 == "PACKET_NO")
                        {
                            // The packet column carries the "Total" label and the shape column the
                            // piece count, which is the number of rows in objStockDT.
                            sb.Append("<td align='center' valign ='middle' style='font-weight: bold;font-size: 12px;border:solid 1px'>Total</td>");
                        }
                        else if (colname1 == "SHAPE")
                        {
                            sb.Append("<td align='center' valign ='middle' style='font-weight: bold;font-size: 12px;border:solid 1px'>" + Total_Pieces + "</td>");
                        }
                        else if (colname1 == "CTS")
                        {
                            // Carats are fixed to two decimals, so 2.5 shows as "2.50". The money
                            // totals use Convert.ToString with no fixed decimals, so 9000.5 shows
                            // as "$9000.5".
                            sb.Append("<td align='center' valign ='middle' style='font-weight: bold;font-size: 12px;border:solid 1px'>" + TotalCTS.ToString() + " </td>");
                        }
                        else if (colname1 == "RATE")
                        {
                            sb.Append("<td align='center' valign ='middle'  style='font-weight: bold;font-size: 12px;border:solid 1px' >" + AvgRate.ToString() + " </td>");
                        }
                        else if (colname1 == "NET_VALUE")
                        {
                            sb.Append("<td align='center' valign ='middle'  style='font-weight: bold;font-size: 12px;border:solid 1px'>" + TotalNetValue.ToString() + " </td>");
                        }
                        else if (colname1 == "NET_RATE")
                        {
                            sb.Append("<td align='center' valign ='middle' style='font-weight: bold;font-size: 12px;border:solid 1px' >" + NetRate.ToString() + " </td>");
                        }
                        else if (colname1 == "DISC_PER")
                        {
                            sb.Append("<td align='center' valign ='middle' style='font-weight: bold;font-size: 12px;border:solid 1px' >" + DiscPer.ToString() + " </td>");
                        }
                        else if (colname1 == "DNA" || colname1 == "CERTI_LINK" || colname1 == "ROWNUMBER" || colname1 == "CERTI_IMAGE" || colname1 == "HEART_IMAGE" || colname1 == "PLOTTING_IMAGE" || colname1 == "ASST_SCOPE_IMAGE" || colname1 == "ARROW_IMAGE" || colname1 == "HIDE_VALUE" || colname1 == "HIDE_NET_VALUE" || colname1 == "HIDE_CTS" || colname1 == "VIDEO_PATH" || colname1 == "STATUS" || colname1 == "CARAT" || colname1 == "STONE_STATUS" || colname1 == "IS_NEW" || colname1 == "REAL_IMAGE" || colname1 == "HOLD_SALESMAN" || colname1 == "HIDE_DISC" || colname1 == "B2C_IMAGE" || colname1 == "B2C_VIDEO")
                        {

                        }
                        else
                        {
                            // Names in the list above get no cell at all. Any other caption column
                            // with no total gets an empty bold cell, which keeps the row's cell
                            // count close to the header's.
                            sb.Append("<td align='center' valign ='middle' style='font-weight: bold;font-size: 12px;border:solid 1px' >" + "" + " </td>");
                        }
                    }
                }
                sb.Append("</table>");
                sb.Append("</div>");
            }
            return sb.ToString();
        }


        /// <summary>
        /// Builds a compact grid of at most fifteen fixed columns projected from the stock table.
        /// Only the projected columns that CaptionDT names are shown, in projection order, with
        /// their captions looked up by name. The caller's stock table is not changed, but CaptionDT
        /// still gets a row in "O" mode.
        /// </summary>
        public static string CreateStockGridWithLessDetail(System.Data.DataTable objStockDT, System.Data.DataTable CaptionDT, string formtype = null, bool showfinalcalculation = false)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            if (formtype == "O")
            {
                CaptionDT.Rows.Add("TRANS_DATE", "TRANS_DATE");
            }
            if (objStockDT.Rows.Count > 0)
            {

                // ToTable(false, names) copies only these columns in this order, keeping
                // duplicates. It throws if objStockDT lacks any of them, so all fifteen must
                // exist. Rows come from DefaultView, so any sort or filter set on that view
                // applies.
                DataTable ObjNewDataTable = objStockDT.DefaultView.ToTable(false, new string[] { "LAB", "PACKET_NO", "IMAGE_3D", "REPORT_NO", "CTS", "SHAPE", "COLOR", "PURITY", "CUT", "POLISH", "SYMM", "FLS", "DISC_PER", "RATE", "NET_RATE" });

                // Same 25-row switch between a 450px scroll box and auto height, here without a
                // bottom margin.
                if (objStockDT.Rows.Count > 25)
                {

                    sb.Append("<div style ='overflow:auto;width:800px;height:450px;float:left'><br/>");

                }
                else
                {
                    sb.Append("<div style ='overflow:auto;width:800px;height:auto;float:left'><br/>");

                }
                sb.Append("<table frame='border' rules='all' style='border:solid 1px;width:100%;font-family: Verdana;font-size: 13px;'>");

                string[] arrCaption = (from row in CaptionDT.Rows.Cast<DataRow>() select row["CAPTION"].ToString()).ToArray<string>();
                string[] arrColumnName = (from row in CaptionDT.Rows.Cast<DataRow>() select row["COLUMN_NAME"].ToString()).ToArray<string>();


                string colname = "";
                string colvalue = "";
                sb.Append("<tr>");
                // Header cells are driven by the projected columns, not by caption order. Each
                // caption is looked up by column name, so this header has the same cells, in the
                // same order, as each body row.
                for (int col = 0; col < ObjNewDataTable.Columns.Count; col++)
                {
                    colname = ObjNewDataTable.Columns[col].ColumnName;
                    // Array.IndexOf finds the first matching COLUMN_NAME. With duplicate rows for
                    // one column, the earlier caption wins.
                    int ind = Array.IndexOf(arrColumnName, colname);
                    if (ind > -1)
                    {
                        sb.Append("<td align='center' valign='middle' style='border:solid 1px'>" + arrCaption[ind].ToString() + "</td>");
                    }

                }
                sb.Append("</tr>");
                // Row index "row" is used on both the projection and objStockDT below. The two
                // match only while DefaultView keeps the table's own row order and count.
                for (int row = 0; row < ObjNewDataTable.Rows.Count; row++)
                {
                    sb.Append("<tr>");

                    for (int col = 0; col < ObjNewDataTable.Columns.Count; col++)
                    {
                        colname = ObjNewDataTable.Columns[col].ColumnName;
                        colvalue = ObjNewDataTable.Rows[row][colname].ToString();
                        // A projected column with no CaptionDT row is skipped both here and in the
                        // header, keeping the two aligned.
                        if (Array.IndexOf(arrColumnName, colname) > -1)
                        {
                            if (colname == "LAB")
                            {
                                // LAB_LINK is not in the projection, so it is read from the
                                // original stock table by the same row index, and that column must
                                // exist.
                                sb.Append("<td align='center' valign ='middle' style='border:solid 1px'><a target ='_blank' href='" + objStockDT.Rows[row]["LAB_LINK"].ToString() + "' style='color: Blue'>" + colvalue + " </a></td>");
                            }
                            else if (colname == "RATE")
                            {
                                // RATE gets the same trailing "$ " as in the other grids.
                                sb.Append("<td align='center' valign ='middle' style='border:solid 1px'>" + colvalue + "$ </td>");
                            }
                            else if (colname == "IMAGE_3D")
                            {


                                // The IMAGE_3D column's value is not shown. Instead the cell links
                                // to the viewer page keyed by PACKET_NO with spaces replaced by
                                // %20.
                                string ReportNo = objStockDT.Rows[row]["PACKET_NO"].ToString().Trim().Replace(" ", "%20");
                                string imglink = "http://www.gemstore.example/DiamondView.aspx?pid=" + ReportNo;
                                sb.Append("<td align='center' valign ='middle' style='border:solid 1px'><a href='" + imglink + "' target='_blank'>DNA</a></td>");

                            }
                            else
                            {
                                sb.Append("<td align='center' valign ='middle' style='border:solid 1px'>" + colvalue + "</td>");
                            }
                        }

                    }
                    sb.Append("</tr>");
                }
                // These totals again sum over objStockDT, not the projection, because the HIDE_*
                // columns are only in the original table.
                if (formtype == "BUY_LIST")
                {
                    int Total_Pieces = objStockDT.Rows.Count;
                    double Total_NetValue = Convert.ToDouble(objStockDT.Compute("SUM(HIDE_NET_VALUE)", ""));
                    string TotalNetValue = "$" + Convert.ToString(Total_NetValue);
                    double Total_CTS = Convert.ToDouble(objStockDT.Compute("SUM(HIDE_CTS)", ""));
                    string TotalCTS = string.Format("{0:0.00}", Total_CTS);
                    double Total_Value = Convert.ToDouble(objStockDT.Compute("SUM(HIDE_VALUE)", ""));
                    string TotalValue = "$" + Convert.ToString(Total_Value);
                    decimal Avg_Rate = Convert.ToDecimal(Math.Round(Total_Value / Total_CTS, 2));
                    string AvgRate = "$" + Convert.ToString(Avg_Rate);
                    decimal Net_Rate = Convert.ToDecimal(Math.Round(Total_NetValue / Total_CTS, 2));
                    string NetRate = "$" + Convert.ToString(Net_Rate);
                    // The discount is worked out inline as the share below gross value. For
                    // example, net 9000 and gross 10000 give (1 - 0.9) * 100 = 10, shown as
                    // "10.00". A zero gross value gives infinity or NaN, which string.Format
                    // prints as-is.
                    double DiscPer = (1 - (Total_NetValue / Total_Value)) * 100;
                    string Disc = string.Format("{0:0.00}", DiscPer);

                    sb.Append("<tr style='font-family: Verdana; font-weight: normal; font-size: 11px;'>");
                    // This row walks CaptionDT order up to Length - 1, not the fifteen projected
                    // columns, so it can have more or fewer cells than the rows above it.
                    for (int col = 0; col < arrCaption.Length - 1; col++)
                    {
                        string colname1 = arrColumnName[col].ToString();
                        if (colname1 == "PACKET_NO")
                        {
                            sb.Append("<td align='center' valign ='middle' style='font-weight: bold;font-size: 12px;border:solid 1px'>Total</td>");
                        }
                        else if (colname1 == "SHAPE")
                        {
                            sb.Append("<td align='center' valign ='middle' style='font-weight: bold;font-size: 12px;border:solid 1px'>" + Total_Pieces + "</td>");
                        }
                        else if (colname1 == "CTS")
                        {
                            sb.Append("<td align='center' valign ='middle' style='font-weight: bold;font-size: 12px;border:solid 1px'>" + TotalCTS.ToString() + " </td>");
                        }
                        else if (colname1 == "RATE")
                        {
                            sb.Append("<td align='center' valign ='middle'  style='font-weight: bold;font-size: 12px;border:solid 1px' >" + AvgRate.ToString() + " </td>");
                        }
                        else if (colname1 == "NET_VALUE")
                        {
                            sb.Append("<td align='center' valign ='middle'  style='font-weight: bold;font-size: 12px;border:solid 1px'>" + TotalNetValue.ToString() + " </td>");
                        }
                        else if (colname1 == "NET_RATE")
                        {
                            sb.Append("<td align='center' valign ='middle' style='font-weight: bold;font-size: 12px;border:solid 1px' >" + NetRate.ToString() + " </td>");
                        }
                        else if (colname1 == "DISC_PER")
                        {
                            sb.Append("<td align='center' valign ='middle' style='font-weight: bold;font-size: 12px;border:solid 1px' >" + Disc.ToString() + " </td>");
                        }
                        else if (colname1 == "DNA" || colname1 == "CERTI_LINK" || colname1 == "ROWNUMBER" || colname1 == "CERTI_IMAGE" || colname1 == "HEART_IMAGE" || colname1 == "PLOTTING_IMAGE" || colname1 == "ASST_SCOPE_IMAGE" || colname1 == "ARROW_IMAGE" || colname1 == "HIDE_VALUE" || colname1 == "HIDE_NET_VALUE" || colname1 == "HIDE_CTS" || colname1 == "VIDEO_PATH" || colname1 == "STATUS" || colname1 == "CARAT" || colname1 == "STONE_STATUS" || colname1 == "IS_NEW" || colname1 == "REAL_IMAGE" || colname1 == "HOLD_SALESMAN" || colname1 == "HIDE_DISC" || colname1 == "B2C_IMAGE" || colname1 == "B2C_VIDEO")
                        {

                        }
                        else
                        {
                            // Caption columns with no total and not in the skip list get an empty
                            // bold cell.
                            sb.Append("<td align='center' valign ='middle' style='font-weight: bold;font-size: 12px;border:solid 1px' >" + "" + " </td>");
                        }
                    }
                }
                sb.Append("</table>");
                sb.Append("</div>");
            }
            return sb.ToString();
        }

    }




}
