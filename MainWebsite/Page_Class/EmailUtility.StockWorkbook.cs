/*
 * Builds an Excel workbook of stock rows for a user and returns where it was written, for use with
 * email. One stored procedure returns both the stock rows and a comma-separated list of column
 * names with matching captions. The method removes internal or unwanted entries from both lists,
 * with extra removals for the DNA page and for upcoming lists. It then pairs the surviving names
 * and captions by position into a column map. The stock rows and the column map go to
 * MainExcelExport, which writes the file under the site's Stock folder.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Web;

namespace MainWebsite.Page_Class {
    public partial class EmailUtility {

        /// <summary>
        /// Returns the full file path followed by a comma, or "FAIL" when no dataset comes back or
        /// no file name is produced. UserId is spliced unquoted as the procedure's second argument,
        /// so it must be numeric text. WhereCondi is placed inside single quotes as the fifth
        /// argument. StockType only chooses between 'FMSTOCK' and an empty first argument; its
        /// other values matter only for the later column filtering.
        /// </summary>
        public static string EmailStock(string UserId, string StockType, string WhereCondi, string PageName = "") {
            // Sentinel result, returned unchanged on every path that does not produce a file.
            String ExcelFilePath = "FAIL";
            // Column map handed to the exporter: one row per exported column, holding its data
            // column name and its header caption.
            DataTable dtData = new DataTable();
            DataTable dtStock = new DataTable();
            DataSet dsStock = null;
            if (StockType == "FMSTOCK") {
                dsStock = objMainDB.GetDataset(@"SP_GET_WEB_STOCK 'FMSTOCK'," + UserId + ",0,'','" + WhereCondi + "'");
            } else {
                dsStock = objMainDB.GetDataset(@"SP_GET_WEB_STOCK ''," + UserId + ",0,'','" + WhereCondi + "'");
            }

            if (dsStock != null) {
                dtStock = dsStock.Tables[0];
                DataTable dtStockColumn = dsStock.Tables[1];
                dtData.Columns.Add("COLUMN_NAME", typeof(string));
                dtData.Columns.Add("CAPTION", typeof(string));
                // Table 1 must hold at least one row; its COLUMN_LIST and CAPTION cells are
                // parallel comma-separated lists, so the Nth name goes with the Nth caption.
                string[] arrcol = dtStockColumn.Rows[0]["COLUMN_LIST"].ToString().Split(',');
                string[] arrcap = dtStockColumn.Rows[0]["CAPTION"].ToString().Split(',');
                if(StockType != "CONSG_LIST") {
                    arrcol = arrcol.Where(s => s != "MEMO_SALESMAN").ToArray();
                }
                // Names are removed by exact, case-sensitive match, and each Where removes every
                // occurrence. A name that is absent leaves the array unchanged.
                arrcol = arrcol.Where(s => s != "LAB_LINK").ToArray();
                arrcol = arrcol.Where(s => s != "MAX_QUOTE_LIMIT").ToArray();
                arrcol = arrcol.Where(s => s != "CANADA_LOGO").ToArray();
                arrcol = arrcol.Where(s => s != "TRANS_ID").ToArray();
                arrcol = arrcol.Where(s => s != "NEW_STOCK").ToArray();
                arrcol = arrcol.Where(s => s != "MAX_QUOTE_LIMIT").ToArray();
                arrcol = arrcol.Where(s => s != "PROPORTION").ToArray();
                arrcol = arrcol.Where(s => s != "HOLD_SALESMAN").ToArray();
                arrcol = arrcol.Where(s => s != "STONE_VIEW_CNT").ToArray();
                arrcol = arrcol.Where(s => s != "MEMO_VIEW_CNT").ToArray();
                arrcol = arrcol.Where(s => s != "BOOTH_NO").ToArray();
                arrcol = arrcol.Where(s => s != "OTHER_REPORT_NO").ToArray();
                arrcol = arrcol.Where(s => s != "OTHER_CTS").ToArray();
                arrcol = arrcol.Where(s => s != "OTHER_COLOR").ToArray();
                arrcol = arrcol.Where(s => s != "OTHER_PURITY").ToArray();
                arrcol = arrcol.Where(s => s != "OTHER_CUT").ToArray();
                arrcol = arrcol.Where(s => s != "OTHER_POLISH").ToArray();
                arrcol = arrcol.Where(s => s != "OTHER_SYMM").ToArray();
                arrcol = arrcol.Where(s => s != "OTHER_FLS").ToArray();
                arrcol = arrcol.Where(s => s != "OTHER_RATE").ToArray();
                arrcol = arrcol.Where(s => s != "OTHER_DISC_PER").ToArray();
                arrcol = arrcol.Where(s => s != "OTHER_LAB").ToArray();
                arrcol = arrcol.Where(s => s != "OTHER_DEPTH_PER").ToArray();
                arrcol = arrcol.Where(s => s != "OTHER_TABLE_PER").ToArray();
                arrcol = arrcol.Where(s => s != "OTHER_LENGTH").ToArray();
                arrcol = arrcol.Where(s => s != "OTHER_WIDTH").ToArray();
                arrcol = arrcol.Where(s => s != "OTHER_DEPTH").ToArray();
                arrcol = arrcol.Where(s => s != "OTHER_CROWN_ANGLE").ToArray();
                arrcol = arrcol.Where(s => s != "OTHER_CROWN_HEIGHT").ToArray();
                arrcol = arrcol.Where(s => s != "OTHER_PAV_ANGLE").ToArray();
                arrcol = arrcol.Where(s => s != "OTHER_PAV_HEIGHT").ToArray();
                arrcol = arrcol.Where(s => s != "OTHER_GIRDLE").ToArray();
                arrcol = arrcol.Where(s => s != "OTHER_GIRDLE_PER").ToArray();
                arrcol = arrcol.Where(s => s != "OTHER_CULET").ToArray();
                arrcol = arrcol.Where(s => s != "OTHER_REPORT_COMMENTS").ToArray();
                arrcol = arrcol.Where(s => s != "OTHER_KEY_TO_SYMBOLS").ToArray();
                arrcol = arrcol.Where(s => s != "PAIR_PACKET_COUNT").ToArray();
                arrcol = arrcol.Where(s => s != "RELEASE_TIME").ToArray();
                arrcol = arrcol.Where(s => s != "IS_REUPLOAD").ToArray();
                arrcol = arrcol.Where(s => s != "ADDITIONAL_DISC").ToArray();
                arrcol = arrcol.Where(s => s != "HAND_IMAGE").ToArray();
                arrcol = arrcol.Where(s => s != "BID_END_TIME").ToArray();
                arrcol = arrcol.Where(s => s != "MFG_ART").ToArray();
                // The upper-casing makes the page check case-insensitive. The default empty
                // PageName never matches, so only the DNA page loses these pricing, media and note
                // columns.
                if (PageName.ToUpper() == "DNA") {
                    arrcol = arrcol.Where(s => s != "DISC_PER").ToArray();
                    arrcol = arrcol.Where(s => s != "IMAGE_3D").ToArray();
                    arrcol = arrcol.Where(s => s != "VIDEO").ToArray();
                    arrcol = arrcol.Where(s => s != "XRAY_NEW").ToArray();
                    arrcol = arrcol.Where(s => s != "CANADA_MARK_CERT_NO").ToArray();
                    arrcol = arrcol.Where(s => s != "IS_M2M").ToArray();
                    arrcol = arrcol.Where(s => s != "RATE").ToArray();
                    arrcol = arrcol.Where(s => s != "NET_RATE").ToArray();
                    arrcol = arrcol.Where(s => s != "FINAL_NET_RATE").ToArray();
                    arrcol = arrcol.Where(s => s != "Note").ToArray();

                    // Captions are removed by their display text, not by column name, so each
                    // caption here must match the procedure's CAPTION text exactly to be dropped.
                    arrcap = arrcap.Where(s => s != "Disc %").ToArray();
                    arrcap = arrcap.Where(s => s != "Image/Video").ToArray();
                    arrcap = arrcap.Where(s => s != "Xray").ToArray();
                    arrcap = arrcap.Where(s => s != "CM No").ToArray();
                    arrcap = arrcap.Where(s => s != "DOR").ToArray();
                    arrcap = arrcap.Where(s => s != "Rap.($)").ToArray();
                    arrcap = arrcap.Where(s => s != "Price/ct").ToArray();
                    arrcap = arrcap.Where(s => s != "Final Rate").ToArray();
                    arrcap = arrcap.Where(s => s != "Notes").ToArray();
                }
                
                if (StockType != "CONSG_LIST") {
                    arrcap = arrcap.Where(s => s != "Memo Salesman").ToArray();
                }
                // Pairing is by position, so removing a name from arrcol without removing its
                // caption from arrcap shifts every later caption onto the wrong column.
                arrcap = arrcap.Where(s => s != "LAB_LINK").ToArray();
                arrcap = arrcap.Where(s => s != "Max Quote Limit").ToArray();
                arrcap = arrcap.Where(s => s != "Canada Logo").ToArray();
                arrcap = arrcap.Where(s => s != "TRANS_ID").ToArray();
                arrcap = arrcap.Where(s => s != "New Stock").ToArray();
                arrcap = arrcap.Where(s => s != "Max Quote Limit").ToArray();
                arrcap = arrcap.Where(s => s != "Proportion").ToArray();
                arrcap = arrcap.Where(s => s != "Hold Salesman").ToArray();
                arrcap = arrcap.Where(s => s != "Stone View").ToArray();
                arrcap = arrcap.Where(s => s != "Memo View").ToArray();
                arrcap = arrcap.Where(s => s != "Booth No").ToArray();
                arrcap = arrcap.Where(s => s != "Other Report No").ToArray();
                arrcap = arrcap.Where(s => s != "Other Cts").ToArray();
                arrcap = arrcap.Where(s => s != "Other Color").ToArray();
                arrcap = arrcap.Where(s => s != "Other Purity").ToArray();
                arrcap = arrcap.Where(s => s != "Other Cut").ToArray();
                arrcap = arrcap.Where(s => s != "Other Polish").ToArray();
                arrcap = arrcap.Where(s => s != "Other Symm").ToArray();
                arrcap = arrcap.Where(s => s != "Other Fls").ToArray();
                arrcap = arrcap.Where(s => s != "Other Rate").ToArray();
                arrcap = arrcap.Where(s => s != "Other Disc Per").ToArray();
                arrcap = arrcap.Where(s => s != "Other Lab").ToArray();
                arrcap = arrcap.Where(s => s != "Other Depth Per").ToArray();
                arrcap = arrcap.Where(s => s != "Other Table Per").ToArray();
                arrcap = arrcap.Where(s => s != "Other Length").ToArray();
                arrcap = arrcap.Where(s => s != "Other Width").ToArray();
                arrcap = arrcap.Where(s => s != "Other Depth").ToArray();
                arrcap = arrcap.Where(s => s != "Other Crown Angle").ToArray();
                arrcap = arrcap.Where(s => s != "Other Crown Height").ToArray();
                arrcap = arrcap.Where(s => s != "Other Pav Angle").ToArray();
                arrcap = arrcap.Where(s => s != "Other Pav Height").ToArray();
                arrcap = arrcap.Where(s => s != "Other Girdle").ToArray();
                arrcap = arrcap.Where(s => s != "Other Girdle Per").ToArray();
                arrcap = arrcap.Where(s => s != "Other Culet").ToArray();
                arrcap = arrcap.Where(s => s != "Other Report Comments").ToArray();
                arrcap = arrcap.Where(s => s != "Other Key To Symbol").ToArray();
                arrcap = arrcap.Where(s => s != "Pair Packet Count").ToArray();
                arrcap = arrcap.Where(s => s != "Release Time").ToArray();
                arrcap = arrcap.Where(s => s != "Is Reupload").ToArray();
                arrcap = arrcap.Where(s => s != "Additional Disc").ToArray();
                arrcap = arrcap.Where(s => s != "Bid End Time").ToArray();
                arrcap = arrcap.Where(s => s != "HAND IMAGE").ToArray();
                arrcap = arrcap.Where(s => s != "MFG ART").ToArray();

                arrcol = arrcol.Where(s => s != "MEMO_SALESMAN").ToArray();
                arrcol = arrcol.Where(s => s != "LAB_LINK").ToArray();
                arrcol = arrcol.Where(s => s != "MAX_QUOTE_LIMIT").ToArray();
                arrcol = arrcol.Where(s => s != "CANADA_LOGO").ToArray();
                // Combined conditions: each of these lines removes two names in one pass.
                arrcol = arrcol.Where(s => s != "FINAL_DISC_PER" && s != "FINAL_NET_VALUE").ToArray();
                arrcol = arrcol.Where(s => s != "STONE_VIEW_CNT" && s != "MEMO_VIEW_CNT").ToArray();

                arrcap = arrcap.Where(s => s != "Memo Salesman").ToArray();
                arrcap = arrcap.Where(s => s != "LAB_LINK").ToArray();
                arrcap = arrcap.Where(s => s != "Max Quote Limit").ToArray();
                arrcap = arrcap.Where(s => s != "Max_Quote_Limit").ToArray();
                arrcap = arrcap.Where(s => s != "Canada Logo").ToArray();
                arrcap = arrcap.Where(s => s != "Stone View" && s != "Memo View").ToArray();

                // Upcoming lists, and their "_S" form, also lose the discount and per-carat price
                // columns, together with their captions.
                if (StockType.ToUpper() == "UPCOM" || StockType.ToUpper() == "UPCOM_S")
                {
                    arrcol = arrcol.Where(s => s != "DISC_PER").ToArray();
                    arrcol = arrcol.Where(s => s != "NET_RATE").ToArray();

                    arrcap = arrcap.Where(s => s != "Disc %").ToArray();
                    arrcap = arrcap.Where(s => s != "Price/ct").ToArray();
                }


                // The Final Disc caption carries a suffix after its opening parenthesis, so it is
                // matched by substring. It is then rebuilt for an exact removal: "Final Disc(%)"
                // splits into "Final Disc" and "%)", which gives back "Final Disc(%)". That
                // caption and "Final Value" are dropped together, matching the removal of
                // FINAL_DISC_PER and FINAL_NET_VALUE above. Only the first match is handled,
                // because of the break.
                foreach (string s in arrcap) {
                    if (s.IndexOf("Final Disc") != -1) {
                        string finaldata = "Final Disc(" + s.Split('(')[1].ToString();
                        arrcap = arrcap.Where(o => o != finaldata && o != "Final Value").ToArray();
                        break;
                    }
                }

                // Walks the filtered column names. Extra captions beyond arrcol's length are
                // ignored.
                for (int i = 0; i <= arrcol.Length - 1; i++) {
                    try {
                        DataRow dr = dtData.NewRow();
                        dr["COLUMN_NAME"] = arrcol[i].ToString();
                        // When captions run out, the column name itself becomes the header. With
                        // 10 names and 8 captions, columns 9 and 10 get their raw names as
                        // captions.
                        dr["CAPTION"] = arrcap.Length <= i ? arrcol[i].ToString() : arrcap[i].ToString();
                        dtData.Rows.Add(dr);
                    } catch (Exception e) {
                        String errorMsg = e.Message;
                    }
                }

                if (dtData != null) {
                    MainExcelExport objExcel = new MainExcelExport();
                    // HttpContext.Current is required here, so this method only works while
                    // serving a request. The workbook goes into the site's ~/Stock folder.
                    DirectoryInfo DirInfo = new DirectoryInfo(HttpContext.Current.Server.MapPath("~/Stock"));
                    // The full stock table is passed as-is. The column map decides which of its
                    // columns appear and under which headers. The three empty strings are passed
                    // unchanged, and PageName is passed on to the exporter.
                    String filename = objExcel.GenerateWebExcel(DirInfo, dtStock, dtData, "", "", "", PageName);
                    if (filename != string.Empty) {
                        // An empty file name falls through to the final return and yields "FAIL".
                        // Otherwise, a file name such as Stock_1.xlsx gives the mapped Stock
                        // folder, a backslash, Stock_1.xlsx and a trailing comma.
                        return ExcelFilePath = HttpContext.Current.Server.MapPath("~/Stock") + "\\" + filename + ",";
                    }
                } else {
                    return ExcelFilePath;
                }
            } else {
                // Reached when the dataset call returns null: no workbook is attempted.
                return ExcelFilePath;
            }
            // Reached when the exporter returns an empty file name, leaving the "FAIL" sentinel.
            return ExcelFilePath;
        }
    }
}
