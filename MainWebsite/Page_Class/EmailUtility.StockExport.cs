/*
 * Builds a stock spreadsheet for the current web user and then either offers it for download or
 * mails it, followed by a notice to administrators. ExportStockExcelAndEmail picks a view from
 * QueryString and loads rows plus a view definition through ManageStock.GetWebStockDataSet. It
 * trims the view's column and caption lists and pairs them by position into a COLUMN_NAME/CAPTION
 * table, which MainExcelExport.GenerateWebExcel uses to write the .xlsx into ~/Stock. FM views
 * seen by a salesman are first rebuilt with per-packet charges, and quote discounts held in
 * session overwrite the final figures. Session state is shared with the pages: SEARCH_WHERE is
 * read and later cleared, and USER_TYPE, VISITOR, SetQuoteDiscValue, USER_ID and LOG_ID are read.
 */
#region "Namespace"

using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Threading;
using System.IO;
using System.Net.Mail;

using System.ServiceModel;
using System.Data.SqlClient;
using System.ServiceModel.Configuration;
using System.Web.Security;
using MainWebsite.Entity;
using MainWebsite.DataClass;
using MainWebsite.Page_Class;
using System.Net.Mime;

#endregion

namespace MainWebsite.Page_Class
{
    public partial class EmailUtility
    {

        /// <summary>
        /// Returns the generated file name when ExpType is EXPORT_EXCEL in any letter case, and an
        /// empty string when nothing was exported or the file was only mailed. It returns "Failed"
        /// when the customer mail result lacks "Success", and the exception text when anything
        /// throws.
        /// </summary>
        public static string ExportStockExcelAndEmail(string UserType, string UserID, string ExpType, string hfExcelSelection, string QueryString, string EmailID, string Subject, string Message, string FilterType, string Start, string End, bool IsMail, bool showFinalAmt)
        {
            #region
            // hfQueryFrom is the first argument of GetWebStockDataSet. It stays empty unless
            // QueryString, after the rewrite below, is QUOT, FMSTOCK, UPCOM, UPCOM_S or OFFIC,
            // which map to QUOT_LIST, FMSTOCK, UPCOMMING and APPOIN_LIST.
            string hfQueryFrom = "";
            if (hfExcelSelection != "")
            {
                // With a selection present, any view outside this list is exported as FULL. For
                // example, a non-empty selection with QueryString "QUOT" becomes "FULL", so the
                // QUOT test below fails and hfQueryFrom stays empty, while "UPCOM" keeps its name
                // and still maps to UPCOMMING.
                if (QueryString != "BUY" && QueryString != "UPCOM" && QueryString != "UPCOM_S" && QueryString != "NEWA" && QueryString != "OFFIC" && QueryString != "Hold" && QueryString != "FMSTOCK" && QueryString != "FMLIST" && QueryString != "FMSTOCK_S")
                {
                    QueryString = "FULL";
                }
            }
            if (QueryString == "QUOT")
            {
                hfQueryFrom = "QUOT_LIST";
            }
            if (QueryString == "FMSTOCK")
            {
                hfQueryFrom = "FMSTOCK";
            }
            if (QueryString == "UPCOM" || QueryString == "UPCOM_S")
            {
                hfQueryFrom = "UPCOMMING";
            }
            if (QueryString == "OFFIC")
            {
                hfQueryFrom = "APPOIN_LIST";
            }
            #endregion

            // A search filter kept in session is appended after a space, so the data query sees
            // both the caller's selection and the last search. It is cleared near the end, but
            // only once the mail branch is reached.
            if (HttpContext.Current.Session["SEARCH_WHERE"] != null)
            {
                hfExcelSelection = hfExcelSelection + ' ' + HttpContext.Current.Session["SEARCH_WHERE"].ToString();
            }
            System.String MainExcelFile = string.Empty;
            MainExcelExport objEx = new MainExcelExport();
            String ExcelFile = string.Empty;
            Common_Cls objcls = new Common_Cls();
            PribevioSqlDB objDB = new PribevioSqlDB();
            UserLog_Detail objUserLog = new UserLog_Detail();
            User_EmailEntity objEmail = new User_EmailEntity();
            System.Data.DataTable DT = new System.Data.DataTable();

            // Every exception from here on, including those from the data, mail and log calls,
            // becomes the returned text in the catch at the end.
            try
            {
                // Tables[0] holds the stock rows, and the first row of Tables[1] carries
                // comma-separated COLUMN_LIST and CAPTION strings. A data set with fewer tables,
                // or an empty view table, throws and ends in the catch.
                DataSet ds = ManageStock.GetWebStockDataSet(hfQueryFrom, UserID, "0", QueryString, hfExcelSelection, Start, End, "", 1);

                if (ds != null)
                {
                    var dt = ds.Tables[0];
                    var dtviews = ds.Tables[1];

                    // dt1 is the column map read by GenerateWebExcel and by the mail grid: one row
                    // per exported column, in sheet order, with the caption shown above it.
                    var dt1 = new DataTable();
                    dt1.Columns.Add("COLUMN_NAME", typeof(string));
                    dt1.Columns.Add("CAPTION", typeof(string));
                    string[] ColumnArray, CaptionArray;

                    // Only FM views seen by a salesman get an extra FM_CHARGES column. Every other
                    // case takes the view's lists as they are.
                    if (QueryString == "FMSTOCK" || QueryString == "FMSTOCK_S" || QueryString == "FMLIST")
                    {
                        if (Convert.ToString(HttpContext.Current.Session["USER_TYPE"]) == "SALESMAN")
                        {
                            // Both arrays get one spare slot for the inserted entry. Columns and
                            // captions are expanded in separate loops, each keyed on its own
                            // marker.
                            String[] arrColumn = dtviews.Rows[0]["COLUMN_LIST"].ToString().Split(',');
                            String[] arrCaption = dtviews.Rows[0]["CAPTION"].ToString().Split(',');
                            ColumnArray = new string[arrColumn.Count<String>() + 1];
                            CaptionArray = new string[arrCaption.Count<String>() + 1];
                            int Found = 0;
                            // Entries before NET_RATE keep their index, NET_RATE is followed by
                            // FM_CHARGES, and every later entry moves one place right. For
                            // COLUMN_LIST "PACKET_NO,NET_RATE,CTS" the result is PACKET_NO,
                            // NET_RATE, FM_CHARGES, CTS.
                            for (int i = 0; i < arrColumn.Count<String>(); i++)
                            {
                                if (arrColumn[i].ToString().ToUpper() == "NET_RATE")
                                {
                                    Found = 1;
                                    ColumnArray[i] = arrColumn[i].ToString();
                                    ColumnArray[i + 1] = "FM_CHARGES";
                                }
                                else if (Found == 1)
                                {
                                    ColumnArray[i + 1] = arrColumn[i].ToString();
                                }
                                else
                                    ColumnArray[i] = arrColumn[i].ToString();
                            }
                            Found = 0;
                            // Captions shift the same way around the one whose upper-case form is
                            // PRICE/CT, so "Price/ct" also matches. Columns and captions stay
                            // paired only if NET_RATE and that caption sit at the same position.
                            for (int i = 0; i < arrCaption.Count<String>(); i++)
                            {
                                if (arrCaption[i].ToString().ToUpper() == "PRICE/CT")
                                {
                                    Found = 1;
                                    CaptionArray[i] = arrCaption[i].ToString();
                                    CaptionArray[i + 1] = "FM Charges";
                                }
                                else if (Found == 1)
                                {
                                    CaptionArray[i + 1] = arrCaption[i].ToString();
                                }
                                else
                                    CaptionArray[i] = arrCaption[i].ToString();
                            }
                        }
                        else
                        {
                            // A quote-discount table in session turns the final amount columns on,
                            // whatever the showFinalAmt argument was.
                            if (HttpContext.Current.Session["SetQuoteDiscValue"] != null)
                            {
                                ColumnArray = dtviews.Rows[0]["COLUMN_LIST"].ToString().Split(',');
                                CaptionArray = dtviews.Rows[0]["CAPTION"].ToString().Split(',');
                                showFinalAmt = true;
                            }
                            else
                            {
                                ColumnArray = dtviews.Rows[0]["COLUMN_LIST"].ToString().Split(',');
                                CaptionArray = dtviews.Rows[0]["CAPTION"].ToString().Split(',');
                            }
                        }
                    }
                    else
                    {
                        // Outside the FM views the same rule applies: a quote-discount session
                        // forces showFinalAmt to true.
                        if (HttpContext.Current.Session["SetQuoteDiscValue"] != null)
                        {
                            ColumnArray = dtviews.Rows[0]["COLUMN_LIST"].ToString().Split(',');
                            CaptionArray = dtviews.Rows[0]["CAPTION"].ToString().Split(',');
                            showFinalAmt = true;
                        }
                        else
                        {
                            ColumnArray = dtviews.Rows[0]["COLUMN_LIST"].ToString().Split(',');
                            CaptionArray = dtviews.Rows[0]["CAPTION"].ToString().Split(',');
                        }

                    }

                    // These columns are removed from every export, matched by exact,
                    // case-sensitive name. dt1 pairs columns and captions by position, so each
                    // name dropped here needs its caption dropped from CaptionArray below, or
                    // every later caption lands on the wrong column.
                    ColumnArray = ColumnArray.Where(s => s != "MEMO_SALESMAN").ToArray();
                    ColumnArray = ColumnArray.Where(s => s != "LAB_LINK").ToArray();
                    ColumnArray = ColumnArray.Where(s => s != "MAX_QUOTE_LIMIT").ToArray();
                    ColumnArray = ColumnArray.Where(s => s != "CANADA_LOGO").ToArray();
                    ColumnArray = ColumnArray.Where(s => s != "TRANS_ID").ToArray();
                    ColumnArray = ColumnArray.Where(s => s != "NEW_STOCK").ToArray();
                    ColumnArray = ColumnArray.Where(s => s != "PROPORTION").ToArray();
                    ColumnArray = ColumnArray.Where(s => s != "STONE_VIEW_CNT").ToArray();
                    ColumnArray = ColumnArray.Where(s => s != "MEMO_VIEW_CNT").ToArray();
                    ColumnArray = ColumnArray.Where(s => s != "QUATALOR_SHAPE").ToArray();
                    ColumnArray = ColumnArray.Where(s => s != "VIDEO").ToArray();
                    ColumnArray = ColumnArray.Where(s => s != "IMAGE_3D").ToArray();
                    ColumnArray = ColumnArray.Where(s => s != "HOLD_SALESMAN").ToArray();
                    ColumnArray = ColumnArray.Where(s => s != "OTHER_REPORT_NO").ToArray();
                    ColumnArray = ColumnArray.Where(s => s != "OTHER_CTS").ToArray();
                    ColumnArray = ColumnArray.Where(s => s != "OTHER_COLOR").ToArray();
                    ColumnArray = ColumnArray.Where(s => s != "OTHER_PURITY").ToArray();
                    ColumnArray = ColumnArray.Where(s => s != "OTHER_CUT").ToArray();
                    ColumnArray = ColumnArray.Where(s => s != "OTHER_POLISH").ToArray();
                    ColumnArray = ColumnArray.Where(s => s != "OTHER_SYMM").ToArray();
                    ColumnArray = ColumnArray.Where(s => s != "OTHER_FLS").ToArray();
                    ColumnArray = ColumnArray.Where(s => s != "OTHER_RATE").ToArray();
                    ColumnArray = ColumnArray.Where(s => s != "OTHER_DISC_PER").ToArray();
                    ColumnArray = ColumnArray.Where(s => s != "OTHER_LAB").ToArray();
                    ColumnArray = ColumnArray.Where(s => s != "OTHER_DEPTH_PER").ToArray();
                    ColumnArray = ColumnArray.Where(s => s != "OTHER_TABLE_PER").ToArray();
                    ColumnArray = ColumnArray.Where(s => s != "OTHER_LENGTH").ToArray();
                    ColumnArray = ColumnArray.Where(s => s != "OTHER_WIDTH").ToArray();
                    ColumnArray = ColumnArray.Where(s => s != "OTHER_DEPTH").ToArray();
                    ColumnArray = ColumnArray.Where(s => s != "OTHER_CROWN_ANGLE").ToArray();
                    ColumnArray = ColumnArray.Where(s => s != "OTHER_CROWN_HEIGHT").ToArray();
                    ColumnArray = ColumnArray.Where(s => s != "OTHER_PAV_ANGLE").ToArray();
                    ColumnArray = ColumnArray.Where(s => s != "OTHER_PAV_HEIGHT").ToArray();
                    ColumnArray = ColumnArray.Where(s => s != "OTHER_GIRDLE").ToArray();
                    ColumnArray = ColumnArray.Where(s => s != "OTHER_GIRDLE_PER").ToArray();
                    ColumnArray = ColumnArray.Where(s => s != "OTHER_CULET").ToArray();
                    ColumnArray = ColumnArray.Where(s => s != "OTHER_REPORT_COMMENTS").ToArray();
                    ColumnArray = ColumnArray.Where(s => s != "OTHER_KEY_TO_SYMBOLS").ToArray();
                    ColumnArray = ColumnArray.Where(s => s != "PAIR_PACKET_NO").ToArray();
                    ColumnArray = ColumnArray.Where(s => s != "PAIR_PACKET_COUNT").ToArray();
                    ColumnArray = ColumnArray.Where(s => s != "IS_REUPLOAD").ToArray();
                    ColumnArray = ColumnArray.Where(s => s != "RELEASE_TIME").ToArray();
                    ColumnArray = ColumnArray.Where(s => s != "ADDITIONAL_DISC").ToArray();
                    ColumnArray = ColumnArray.Where(s => s != "CANADA_MARK_CERT_NO").ToArray();
                    ColumnArray = ColumnArray.Where(s => s != "IS_M2M").ToArray();
                    ColumnArray = ColumnArray.Where(s => s != "MEMO_SALESMAN").ToArray();
                    ColumnArray = ColumnArray.Where(s => s != "HOLD_SALESMAN").ToArray();
                    ColumnArray = ColumnArray.Where(s => s != "LOWER").ToArray();
                    ColumnArray = ColumnArray.Where(s => s != "GIRDLE_PER").ToArray();
                    ColumnArray = ColumnArray.Where(s => s != "ORIGIN").ToArray();
                    ColumnArray = ColumnArray.Where(s => s != "MINES").ToArray();
                    ColumnArray = ColumnArray.Where(s => s != "SEAL").ToArray();
                    ColumnArray = ColumnArray.Where(s => s != "HAND_IMAGE").ToArray();
                    ColumnArray = ColumnArray.Where(s => s != "BID_END_TIME").ToArray();
                    ColumnArray = ColumnArray.Where(s => s != "MFG_ART").ToArray();
                    // Captions are removed by exact text. These strings must match the view's
                    // CAPTION entries for the positional pairing with the filtered columns to
                    // hold.
                    CaptionArray = CaptionArray.Where(s => s != "Memo Salesman").ToArray();
                    CaptionArray = CaptionArray.Where(s => s != "LAB_LINK").ToArray();
                    CaptionArray = CaptionArray.Where(s => s != "Max Quote Limit").ToArray();
                    CaptionArray = CaptionArray.Where(s => s != "Canada Logo").ToArray();
                    CaptionArray = CaptionArray.Where(s => s != "TRANS_ID").ToArray();
                    CaptionArray = CaptionArray.Where(s => s != "New Stock").ToArray();
                    CaptionArray = CaptionArray.Where(s => s != "Max_Quote_Limit" && s != "Max_Quote_Limit").ToArray();
                    CaptionArray = CaptionArray.Where(s => s != "Proportion").ToArray();
                    CaptionArray = CaptionArray.Where(s => s != "Stone View").ToArray();
                    CaptionArray = CaptionArray.Where(s => s != "Memo View").ToArray();
                    CaptionArray = CaptionArray.Where(s => s != "QUATALOR SHAPE").ToArray();
                    CaptionArray = CaptionArray.Where(s => s != "Video").ToArray();
                    CaptionArray = CaptionArray.Where(s => s != "Image/Video").ToArray();
                    CaptionArray = CaptionArray.Where(s => s != "Hold Salesman").ToArray();
                    CaptionArray = CaptionArray.Where(s => s != "Other Report No").ToArray();
                    CaptionArray = CaptionArray.Where(s => s != "Other Cts").ToArray();
                    CaptionArray = CaptionArray.Where(s => s != "Other Color").ToArray();
                    CaptionArray = CaptionArray.Where(s => s != "Other Purity").ToArray();
                    CaptionArray = CaptionArray.Where(s => s != "Other Cut").ToArray();
                    CaptionArray = CaptionArray.Where(s => s != "Other Polish").ToArray();
                    CaptionArray = CaptionArray.Where(s => s != "Other Symm").ToArray();
                    CaptionArray = CaptionArray.Where(s => s != "Other Fls").ToArray();
                    CaptionArray = CaptionArray.Where(s => s != "Other Rate").ToArray();
                    CaptionArray = CaptionArray.Where(s => s != "Other Disc Per").ToArray();
                    CaptionArray = CaptionArray.Where(s => s != "Other Lab").ToArray();
                    CaptionArray = CaptionArray.Where(s => s != "Other Depth Per").ToArray();
                    CaptionArray = CaptionArray.Where(s => s != "Other Table Per").ToArray();
                    CaptionArray = CaptionArray.Where(s => s != "Other Length").ToArray();
                    CaptionArray = CaptionArray.Where(s => s != "Other Width").ToArray();
                    CaptionArray = CaptionArray.Where(s => s != "Other Depth").ToArray();
                    CaptionArray = CaptionArray.Where(s => s != "Other Crown Angle").ToArray();
                    CaptionArray = CaptionArray.Where(s => s != "Other Crown Height").ToArray();
                    CaptionArray = CaptionArray.Where(s => s != "Other Pav Angle").ToArray();
                    CaptionArray = CaptionArray.Where(s => s != "Other Pav Height").ToArray();
                    CaptionArray = CaptionArray.Where(s => s != "Other Girdle").ToArray();
                    CaptionArray = CaptionArray.Where(s => s != "Other Girdle Per").ToArray();
                    CaptionArray = CaptionArray.Where(s => s != "Other Culet").ToArray();
                    CaptionArray = CaptionArray.Where(s => s != "Other Report Comments").ToArray();
                    CaptionArray = CaptionArray.Where(s => s != "Other Key To Symbol").ToArray();
                    CaptionArray = CaptionArray.Where(s => s != "Pair Packet No").ToArray();
                    CaptionArray = CaptionArray.Where(s => s != "Pair Packet Count").ToArray();
                    CaptionArray = CaptionArray.Where(s => s != "Is Reupload").ToArray();
                    CaptionArray = CaptionArray.Where(s => s != "Release Time").ToArray();
                    CaptionArray = CaptionArray.Where(s => s != "Bid End Time").ToArray();
                    CaptionArray = CaptionArray.Where(s => s != "CM No").ToArray();
                    CaptionArray = CaptionArray.Where(s => s != "DOR").ToArray();
                    CaptionArray = CaptionArray.Where(s => s != "Memo Salesman").ToArray();
                    CaptionArray = CaptionArray.Where(s => s != "Hold Salesman").ToArray();
                    CaptionArray = CaptionArray.Where(s => s != "Lower").ToArray();
                    CaptionArray = CaptionArray.Where(s => s != "Girdle %").ToArray();
                    CaptionArray = CaptionArray.Where(s => s != "Country of Origin").ToArray();
                    CaptionArray = CaptionArray.Where(s => s != "Source of Origin").ToArray();
                    CaptionArray = CaptionArray.Where(s => s != "Rough Mine").ToArray();
                    CaptionArray = CaptionArray.Where(s => s != "Seal").ToArray();
                    CaptionArray = CaptionArray.Where(s => s != "HAND IMAGE").ToArray();
                    CaptionArray = CaptionArray.Where(s => s != "MFG ART").ToArray();

                    // For the UPCOM view, but not UPCOM_S, a user whose DISC_PER_UPCOMING is null
                    // or 0 does not see discount and net rate. The column and its caption are
                    // removed together.
                    if (QueryString == "UPCOM")
                    {
                        string strValidation = string.Empty;
                        // Single quotes in UserID are doubled before the value is placed inside
                        // the quoted literal, and a null UserID becomes an empty string.
                        if (Convert.ToString(objDB.ExecuteMyScalar("select ISNULL(DISC_PER_UPCOMING,0) DISC_PER_UPCOMING from user_mas where user_id ='" + (UserID ?? "").Replace("'", "''") + "'")) == "0")
                        {
                            ColumnArray = ColumnArray.Where(s => s != "DISC_PER").ToArray();
                            ColumnArray = ColumnArray.Where(s => s != "NET_RATE").ToArray();
                            CaptionArray = CaptionArray.Where(s => s != "Disc %").ToArray();
                            CaptionArray = CaptionArray.Where(s => s != "Price/ct").ToArray();
                        }
                    }



                    // Without final amounts, the three FINAL_* columns and their captions are
                    // dropped from the map.
                    if (!showFinalAmt)
                    {
                        ColumnArray = ColumnArray.Where(s => s != "FINAL_DISC_PER" && s != "FINAL_NET_VALUE" && s != "FINAL_NET_RATE").ToArray();
                        // The discount caption is found by its "Final Disc" prefix and rebuilt
                        // from the text after its first "(". For "Final Disc(2% less)" that gives
                        // the same string, which is then filtered out together with "Final Value"
                        // and "Final Rate"; only the first match is handled.
                        foreach (string item in CaptionArray)
                        {
                            if (item.IndexOf("Final Disc") != -1)
                            {
                                string finaldata = "Final Disc(" + item.Split('(')[1].ToString();
                                CaptionArray = CaptionArray.Where(s => s != finaldata && s != "Final Value" && s != "Final Rate").ToArray();
                                break;
                            }
                        }

                    }
                    else
                    {
                        string Discount = "";
                        // Only NEWA and NEW add extra discount text. The hour is taken in
                        // India_Standard_Time: from 11:00 to 14:59 nothing is added, and at any
                        // other hour, such as 16:30, the text is "+0.5".
                        if (QueryString == "NEWA" || QueryString == "NEW")
                        {
                            DateTime dateTime2 = TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow, India_Standard_Time);
                            if (dateTime2.Hour >= 11 && dateTime2.Hour < 15)
                                Discount = "";
                            else
                                Discount = "+0.5";

                        }

                        // Only the first caption containing "Final Disc" is rewritten, after which
                        // the loop stops.
                        foreach (string item in CaptionArray)
                        {
                            if (item.IndexOf("Final Disc") != -1)
                            {

                                string Temp = "Final Disc(";
                                // arrLessDis[0] is the number between "(" and "%"; for "Final
                                // Disc(2% less)" it is "2".
                                string[] arrLessDis = item.Split('(')[1].Split('%');
                                string strFinalCaption = String.Empty;

                                // FM views and quote-discount sessions show the plain caption
                                // "Final Disc %", because Temp.Split('(')[0] is "Final Disc".
                                if (QueryString == "FMSTOCK" || QueryString == "FMSTOCK_S" || QueryString == "FMLIST")
                                {
                                    string[] arrString = Temp.Split('(');
                                    strFinalCaption = arrString[0] + " %";
                                }
                                else if (HttpContext.Current.Session["SetQuoteDiscValue"] != null)
                                {
                                    string[] arrQuote = Temp.Split('(');
                                    strFinalCaption = arrQuote[0] + " %";
                                }
                                else
                                {
                                    // Other views keep the percentage and add the time-based text.
                                    // With Discount "+0.5", "Final Disc(2% less)" becomes "Final
                                    // Disc(2+0.5% less)".
                                    strFinalCaption = Temp + arrLessDis[0] + Discount + "% less)";
                                }

                                // Replace works on substrings, so any caption that contains the
                                // original text is rewritten, not only the exact match.
                                CaptionArray = CaptionArray.Select(s => s.Replace(item, strFinalCaption)).ToArray();
                                break;
                            }
                        }



                    }


                    // Caption i is paired with column i. CaptionArray must hold at least as many
                    // entries as ColumnArray, or the index throws and the export ends in the
                    // catch.
                    for (int i = 0; i <= ColumnArray.Length - 1; i++)
                    {
                        var dr = dt1.NewRow();
                        dr["COLUMN_NAME"] = ColumnArray[i].ToString();
                        dr["CAPTION"] = CaptionArray[i].ToString();
                        dt1.Rows.Add(dr);
                    }

                    // Files go to ~/Stock. GenerateWebExcel creates the folder if needed and
                    // returns only the bare file name, or an empty string when dt has no rows.
                    DirectoryInfo objDire = new DirectoryInfo(HttpContext.Current.Server.MapPath("~/Stock"));
                    string Body = string.Empty;

                    // Grouped views put a title row above each value of the named column, in the
                    // order the values first appear. A group column that dt lacks leaves the rows
                    // ungrouped.
                    if (QueryString == "PAIR")
                    {
                        // Empty FilePrefix and SheetName make the sheet "Stock" and the file name
                        // "Stock_" plus a millisecond timestamp and a six-character random tail.
                        MainExcelFile = objEx.GenerateWebExcel(objDire, dt, dt1, hfExcelSelection, "PAIR_SEQ", "", "");
                    }
                    else if (QueryString == "OFFIC")
                    {
                        MainExcelFile = objEx.GenerateWebExcel(objDire, dt, dt1, hfExcelSelection, "APPOINT_DATE", "", "");
                    }
                    else if (QueryString == "QUOT")
                    {
                        MainExcelFile = objEx.GenerateWebExcel(objDire, dt, dt1, hfExcelSelection, "QUOTE_DATE", "", "");
                    }
                    else if (QueryString == "EXCL")
                    {
                        MainExcelFile = objEx.GenerateWebExcel(objDire, dt, dt1, hfExcelSelection, "EXCL_SEQ", "", "");
                    }
                    else if (QueryString == "UPCOM" || QueryString == "UPCOM_S")
                    {
                        MainExcelFile = objEx.GenerateWebExcel(objDire, dt, dt1, hfExcelSelection, "TRANS_DATE", "", "");
                    }
                    else
                    {
                        // Visitors without a UserID get the plain export, and a logged-in user
                        // (UserID set, no VISITOR) takes the branch below. When both or neither
                        // are set, no file is written here and the check below returns an empty
                        // string.
                        if ((HttpContext.Current.Session["VISITOR"] != null) && UserID == null)
                        {
                            MainExcelFile = objEx.GenerateWebExcel(objDire, dt, dt1, hfExcelSelection, "", "", "");
                        }
                        else if (UserID != null && HttpContext.Current.Session["VISITOR"] == null)
                        {
                            // IsFmExcel records that the FM export has already written the file,
                            // so neither of the later GenerateWebExcel calls writes a second one.
                            bool IsFmExcel = false;
                            if (QueryString == "FMSTOCK" || QueryString == "FMSTOCK_S" || QueryString == "FMLIST")
                            {
                                if (Convert.ToString(HttpContext.Current.Session["USER_TYPE"]) == "SALESMAN")
                                {
                                    string strTrans_id = string.Empty;
                                    // Field<string> expects PACKET_NO to be a string column. The
                                    // packet numbers are joined with commas for the FM location
                                    // lookup.
                                    string[] array = (from r in dt.AsEnumerable()
                                                      select r.Field<string>("PACKET_NO")).ToArray();
                                    strTrans_id = String.Join(",", array);
                                    DataTable dtFM = new DataTable();
                                    if (strTrans_id != "")
                                    {
                                        // Each returned CHARGE value is a comma list of
                                        // packet$charge pairs, split into one dtFM row per pair:
                                        // "P1$120,P2$80" gives rows (P1, 120) and (P2, 80). A pair
                                        // without "$" throws here and ends the whole export in the
                                        // catch.
                                        DataTable objDataChk = MainWebsite.DataClass.DataQuery.CheckStoneLocation(strTrans_id, "FM");
                                        dtFM.Columns.Add("PACKET_NO");
                                        dtFM.Columns.Add("CHARGES");
                                        if (objDataChk != null)
                                        {
                                            if (objDataChk.Rows.Count > 0)
                                            {
                                                for (int i = 0; i < objDataChk.Rows.Count; i++)
                                                {
                                                    string[] mainDescriptions = objDataChk.Rows[i]["CHARGE"].ToString().Split(new char[] { ',' });
                                                    for (int j = 0; j < mainDescriptions.Length; j++)
                                                    {
                                                        DataRow newRow = dtFM.NewRow();
                                                        string[] subDescriptions = mainDescriptions[j].Split(new char[] { '$' });
                                                        newRow["PACKET_NO"] = subDescriptions[0].ToString();
                                                        newRow["CHARGES"] = subDescriptions[1].ToString();
                                                        dtFM.Rows.Add(newRow.ItemArray);
                                                    }

                                                }
                                            }
                                        }
                                    }

                                    // toInsert holds only the mapped columns, in dt1 order. The
                                    // money and weight columns are typed decimal so the workbook
                                    // writes them as numbers; the rest default to string and are
                                    // written as text.
                                    DataTable toInsert = new DataTable();
                                    for (int i = 0; i < dt1.Rows.Count; i++)
                                    {
                                        if (dt1.Rows[i]["COLUMN_NAME"].ToString() == "HIDE_VALUE" || dt1.Rows[i]["COLUMN_NAME"].ToString() == "HIDE_NET_VALUE" || dt1.Rows[i]["COLUMN_NAME"].ToString() == "HIDE_CTS" || dt1.Rows[i]["COLUMN_NAME"].ToString() == "FM_CHARGES" || dt1.Rows[i]["COLUMN_NAME"].ToString() == "FINAL_NET_VALUE" || dt1.Rows[i]["COLUMN_NAME"].ToString() == "FINAL_NET_RATE" || dt1.Rows[i]["COLUMN_NAME"].ToString() == "FINAL_DISC_PER")
                                            toInsert.Columns.Add(dt1.Rows[i]["COLUMN_NAME"].ToString(),typeof(decimal));
                                        else
                                            toInsert.Columns.Add(dt1.Rows[i]["COLUMN_NAME"].ToString());
                                    }
                                    // Each stock row becomes one toInsert row, filled column by
                                    // column from dt and dtFM.
                                    for (int i = 0; i < dt.Rows.Count; i++)
                                    {
                                        DataRow newRow = toInsert.NewRow();
                                        for (int j = 0; j < dt1.Rows.Count; j++)
                                        {
                                            // A failure on one cell, such as a missing source
                                            // column, a value that will not convert, or a zero CTS
                                            // or RATE, leaves that cell empty and moves on to the
                                            // next column. The row is still added.
                                            try
                                            {
                                                if (dt1.Rows[j]["COLUMN_NAME"].ToString() == "FM_CHARGES")
                                                {
                                                    // Packets are matched by their text. If dtFM holds
                                                    // several charges for one packet, the last match is
                                                    // kept.
                                                    for (int k = 0; k < dtFM.Rows.Count; k++)
                                                    {
                                                        if (dt.Rows[i]["PACKET_NO"].ToString() == dtFM.Rows[k]["PACKET_NO"].ToString())
                                                        {
                                                            newRow[(dt1.Rows[j]["COLUMN_NAME"].ToString())] = dtFM.Rows[k]["CHARGES"];
                                                        }
                                                    }
                                                }
                                                else if (dt1.Rows[j]["COLUMN_NAME"].ToString() == "FINAL_NET_VALUE" || dt1.Rows[j]["COLUMN_NAME"].ToString() == "FINAL_NET_RATE" || dt1.Rows[j]["COLUMN_NAME"].ToString() == "FINAL_DISC_PER")
                                                {

                                                    // Worked example: HIDE_NET_VALUE 1000 and CHARGES 50
                                                    // give FINAL_NET_VALUE 1050. With CTS 1.05,
                                                    // FINAL_NET_RATE is 1000, and with RATE 1250,
                                                    // FINAL_DISC_PER is -1 × (1 − 1000/1250) × 100 =
                                                    // -20. Each value is formatted with "#.##" (at most
                                                    // two decimals) before it is stored.
                                                    for (int k = 0; k < dtFM.Rows.Count; k++)
                                                    {
                                                        if (dt.Rows[i]["PACKET_NO"].ToString() == dtFM.Rows[k]["PACKET_NO"].ToString())
                                                        {
                                                            if (dt1.Rows[j]["COLUMN_NAME"].ToString() == "FINAL_NET_VALUE")
                                                            {
                                                                newRow[(dt1.Rows[j]["COLUMN_NAME"].ToString())] = string.Format("{0:#.##}", (Convert.ToDecimal(dt.Rows[i]["HIDE_NET_VALUE"]) + Convert.ToDecimal(dtFM.Rows[k]["CHARGES"])));
                                                            }
                                                            else if (dt1.Rows[j]["COLUMN_NAME"].ToString() == "FINAL_NET_RATE")
                                                            {
                                                                newRow[(dt1.Rows[j]["COLUMN_NAME"].ToString())] = string.Format("{0:#.##}", string.Format("{0:#.##}", (Convert.ToDecimal(dt.Rows[i]["HIDE_NET_VALUE"]) + Convert.ToDecimal(dtFM.Rows[k]["CHARGES"])) / Convert.ToDecimal(dt.Rows[i]["CTS"])));
                                                            }
                                                            else if (dt1.Rows[j]["COLUMN_NAME"].ToString() == "FINAL_DISC_PER")
                                                            {
                                                                decimal fnr = (Convert.ToDecimal(dt.Rows[i]["HIDE_NET_VALUE"]) + Convert.ToDecimal(dtFM.Rows[k]["CHARGES"])) / Convert.ToDecimal(dt.Rows[i]["CTS"]);
                                                                // The sign is flipped, so a final rate below RATE
                                                                // gives a negative percentage.
                                                                newRow[(dt1.Rows[j]["COLUMN_NAME"].ToString())] = string.Format("{0:#.##}", (decimal.MinusOne * (1 - (fnr / Convert.ToDecimal(dt.Rows[i]["RATE"]))) * 100));
                                                            }
                                                        }
                                                    }

                                                }
                                                else if (dt1.Rows[j]["COLUMN_NAME"].ToString() == "HIDE_VALUE" || dt1.Rows[j]["COLUMN_NAME"].ToString() == "HIDE_NET_VALUE" || dt1.Rows[j]["COLUMN_NAME"].ToString() == "HIDE_CTS")
                                                {
                                                    // The hidden totals are converted to decimal, so
                                                    // they stay numeric in the sheet.
                                                    newRow[(dt1.Rows[j]["COLUMN_NAME"].ToString())] = Convert.ToDecimal(dt.Rows[i][dt1.Rows[j]["COLUMN_NAME"].ToString()]);
                                                }
                                                else
                                                {
                                                    // Other columns are copied as they are; the
                                                    // string-typed target column stores them as text.
                                                    newRow[dt1.Rows[j]["COLUMN_NAME"].ToString()] = dt.Rows[i][dt1.Rows[j]["COLUMN_NAME"].ToString()];
                                                }
                                            }
                                            catch (Exception)
                                            { }

                                        }
                                        toInsert.Rows.Add(newRow);
                                    }

                                    // From here on dt is the rebuilt table, so the mail grid and
                                    // the later steps see the FM charges and the recomputed final
                                    // figures.
                                    dt = toInsert;

                                    MainExcelFile = objEx.GenerateWebExcel(objDire, dt, dt1, hfExcelSelection, "", "", "");
                                    IsFmExcel = true;
                                }
                            }

                            // For other logged-in exports, final figures chosen in a
                            // quote-discount session replace the fetched values for matching
                            // packets before the file is written. The session object is cast with
                            // as, so anything other than a DataTable becomes null.
                            if (!IsFmExcel && HttpContext.Current.Session["SetQuoteDiscValue"] != null)
                            {
                                System.Data.DataTable dtSetQuoteDiscValue = HttpContext.Current.Session["SetQuoteDiscValue"] as System.Data.DataTable;
                                if (dtSetQuoteDiscValue.Rows.Count > 0)
                                {
                                    for (int i = 0; i < dt.Rows.Count; i++)
                                    {
                                        for (int k = 0; k < dt1.Rows.Count; k++)
                                        {
                                            // Only FINAL_* columns present in the column map are
                                            // overwritten. For each, the first session row with
                                            // the same PACKET_NO supplies FinalDiscPer,
                                            // FinalNetRate or FinalNetValue.
                                            if (dt1.Rows[k]["COLUMN_NAME"].ToString() == "FINAL_DISC_PER")
                                            {
                                                for (int j = 0; j < dtSetQuoteDiscValue.Rows.Count; j++)
                                                {
                                                    if (dt.Rows[i]["PACKET_NO"].ToString() == dtSetQuoteDiscValue.Rows[j]["PACKET_NO"].ToString())
                                                    {
                                                        dt.Rows[i]["FINAL_DISC_PER"] = dtSetQuoteDiscValue.Rows[j]["FinalDiscPer"];
                                                        break;
                                                    }
                                                }
                                            }
                                            else if (dt1.Rows[k]["COLUMN_NAME"].ToString() == "FINAL_NET_RATE")
                                            {
                                                for (int j = 0; j < dtSetQuoteDiscValue.Rows.Count; j++)
                                                {
                                                    if (dt.Rows[i]["PACKET_NO"].ToString() == dtSetQuoteDiscValue.Rows[j]["PACKET_NO"].ToString())
                                                    {
                                                        dt.Rows[i]["FINAL_NET_RATE"] = dtSetQuoteDiscValue.Rows[j]["FinalNetRate"];
                                                        break;
                                                    }
                                                }
                                            }
                                            else if (dt1.Rows[k]["COLUMN_NAME"].ToString() == "FINAL_NET_VALUE")
                                            {
                                                for (int j = 0; j < dtSetQuoteDiscValue.Rows.Count; j++)
                                                {
                                                    if (dt.Rows[i]["PACKET_NO"].ToString() == dtSetQuoteDiscValue.Rows[j]["PACKET_NO"].ToString())
                                                    {
                                                        dt.Rows[i]["FINAL_NET_VALUE"] = dtSetQuoteDiscValue.Rows[j]["FinalNetValue"];
                                                        break;
                                                    }
                                                }
                                            }
                                        }

                                    }
                                }
                                // This also runs when the session table has no rows, exporting dt
                                // unchanged.
                                MainExcelFile = objEx.GenerateWebExcel(objDire, dt, dt1, hfExcelSelection, "", "", "");
                            }
                            else if (!IsFmExcel)
                            {
                                MainExcelFile = objEx.GenerateWebExcel(objDire, dt, dt1, hfExcelSelection, "", "", "");
                            }
                        }
                        // Only this default branch returns early on an empty result; the grouped
                        // views above carry on without a file.
                        if (MainExcelFile == string.Empty)
                        {
                            return ExcelFile;
                        }
                    }

                    // EXPORT_EXCEL, in any letter case, copies the file into ~/Stock/Download
                    // under the same name. File.Copy does not overwrite, and the timestamp and
                    // random tail in the name keep two exports from sharing a name.
                    if (ExpType.ToUpper() == "EXPORT_EXCEL" && MainExcelFile != string.Empty)
                    {
                        if (File.Exists(HttpContext.Current.Server.MapPath("~/Stock/" + MainExcelFile)))
                        {
                            File.Copy(HttpContext.Current.Server.MapPath("~/Stock/" + MainExcelFile), HttpContext.Current.Server.MapPath(("~/Stock/Download/" + MainExcelFile)));
                        }

                        // Only the download path sets the returned name; a mailed export returns
                        // an empty string.
                        ExcelFile = MainExcelFile;
                    }

                    System.Data.DataTable dtLocation = new System.Data.DataTable();
                    // The location list feeds the mail footer built below.
                    dtLocation = JqueryPageMethod.GetAllLocation("");
                    System.Data.DataTable dtContact = new System.Data.DataTable();

                    System.Data.DataTable dtSalesmanCust = new System.Data.DataTable();
                    User_MasEntity objEntity = new User_MasEntity();
                    System.Data.DataTable dataTable = dt.Copy();
                    long UserNo;
                    // A UserID that does not parse leaves UserNo at 0.
                    long.TryParse(UserID, out UserNo);
                    // The contact row feeds the greeting, the default recipient and the
                    // administrator notice.
                    dtContact = objEntity.GetUserDetails("FIRST_NAME +' '+ LAST_NAME AS CONTACT_NAME,COUNTRY,PHONE_NO_1,EMAIL_ID,MOBILE_NO,ADDRESS_1,ADDRESS_2,ADDRESS_3,CITY,STATE,PIN_CODE,PHONE_NO_1,MOBILE_NO,EMAIL_ID,COMPANY_NAME,USER_TYPE,SHOW_TO_USER,USER_TYPE", "AND USER_ID=" + UserNo);

                    // Only USER, CUSTOMER and SALESMAN accounts, compared in upper case, go on to
                    // mail and logging. Any other type, or a missing contact row, skips straight
                    // to the return.
                    if (dtContact.Rows.Count > 0 && (dtContact.Rows[0]["User_Type"].ToString().ToUpper() == "USER" || dtContact.Rows[0]["User_Type"].ToString().ToUpper() == "CUSTOMER" || dtContact.Rows[0]["User_Type"].ToString().ToUpper() == "SALESMAN"))
                    {

                        string Footer = objcls.EmailFooter(dtLocation);
                        string gridbody = "";
                        if (dtContact.Rows.Count > 0)
                        {
                            // A caller's Message replaces the whole standard greeting; the stock
                            // grid is appended in both cases.
                            if (!string.IsNullOrEmpty(Message))
                            {
                                Body += Message;
                            }
                            else
                            {
                                Body += "<div style='width: 800px; float: left;'>"
                                + "<table style='width:800px;font-size:12px'>"
                                + Environment.NewLine
                                + "<tr><td>"
                                + "Dear " + dtContact.Rows[0]["CONTACT_NAME"].ToString()
                                + "," + "<br/><br/>"
                                + "Please find attached the excel sheet of your selection";
                                // The sentence is extended for these views only; other views go
                                // straight to the closing phrase.
                                if (QueryString == "NEWA" || QueryString == "NEWA_S")
                                {
                                    Body += " of new arrvial upload today.";
                                }
                                else if (QueryString == "UPCOM" || QueryString == "UPCOM_S")
                                {
                                    Body += " for upcoming inventory.";
                                }
                                else if (QueryString == "EXCL")
                                {
                                    Body += " for Rallerex Exclusive.";
                                }
                                else if (QueryString == "CANADAMARK" || QueryString == "CANADAMARKS")
                                {
                                    Body += " for Canadamark Stones.";
                                }
                                Body += " from rallerex inventory."
                                + Environment.NewLine + "</td></tr></table></div>" + "<br/>";
                            }
                            gridbody += CreateStockGrid(dt, dt1, null, showFinalAmt);
                        }

                        // Without an explicit address, the mail goes to the account's own
                        // EMAIL_ID.
                        if (EmailID == null || EmailID == "")
                        {
                            EmailID = dtContact.Rows[0]["EMAIL_ID"].ToString();
                        }

                        string Subj = "Rallerex Diamond Inventory";
                        // AttachmentPath points at the ~/Stock copy, not the Download copy, and is
                        // used for both the customer mail and the administrator mail.
                        string AttachmentPath = HttpContext.Current.Server.MapPath("~/Stock") + "\\" + MainExcelFile;
                        System.Data.DataTable EmailDt = new System.Data.DataTable();

                        // A salesman sends from their own account. Address, display name and
                        // password come from the USER_MAS row of the session USER_ID, and the host
                        // and port in that row are replaced by the SmtpHost and SmtpPort app
                        // settings.
                        if (Convert.ToString(HttpContext.Current.Session["USER_TYPE"]) == "SALESMAN")
                        {
                            string _sql = "SELECT 'SMTP.GMAIL.COM' SMTP_HOST_NAME,587 AS SMTP_PORT,EMAIL_ID,1 USE_SSL,DISPLAY_NAME,EMAIL_PWD AS PASSWORD FROM USER_MAS WHERE SHOW_TO_USER=1 AND USER_ID=" + Convert.ToInt64(HttpContext.Current.Session["USER_ID"].ToString());
                            DT = objDB.GetData(_sql);
                            if (DT != null && DT.Rows.Count > 0)
                            {
                                DT.Rows[0]["SMTP_HOST_NAME"] = System.Configuration.ConfigurationManager.AppSettings["SmtpHost"];
                                DT.Rows[0]["SMTP_PORT"] = System.Configuration.ConfigurationManager.AppSettings["SmtpPort"];
                            }
                        }
                        // If the user is not a salesman, or no salesman row was found, the sender
                        // settings stored for "Excel Download" are used.
                        if (DT == null || DT.Rows.Count == 0)
                        {
                            DT = objEmail.GetEmailData("Excel Download");
                        }

                        // The grid and the footer follow either the greeting or the caller's
                        // Message.
                        Body += gridbody + "<br/><br/><br/>" + Footer;
                        SmtpClient mailSender = new SmtpClient();

                        // If DT has no rows, the client keeps its default settings.
                        if (DT.Rows.Count > 0)
                        {
                            mailSender.Host = DT.Rows[0]["SMTP_HOST_NAME"].ToString();
                            bool UseSSL;
                            // USE_SSL must parse as a whole number; 1 turns SSL on and any other
                            // number leaves it off.
                            if (Convert.ToInt16(DT.Rows[0]["USE_SSL"].ToString()) == 1)
                            {
                                UseSSL = true;
                            }
                            else
                            {
                                UseSSL = false;
                            }

                            mailSender.Port = Convert.ToInt16(DT.Rows[0]["SMTP_PORT"].ToString());
                            mailSender.EnableSsl = UseSSL;
                            mailSender.Credentials = new System.Net.NetworkCredential(DT.Rows[0]["EMAIL_ID"].ToString(), DT.Rows[0]["PASSWORD"].ToString());
                            // Timeout is in milliseconds, so 200000 allows 200 seconds.
                            mailSender.Timeout = 200000;
                        }

                        // Only the email path sends to the customer. A result without "Success"
                        // returns "Failed" at once, which skips the log and the administrator
                        // mail.
                        if (ExpType.ToUpper() != "EXPORT_EXCEL")
                        {
                            string ResMsg = objDB.SendEmail(mailSender, DT, EmailID, string.Empty, string.Empty, Subj, Body, "USER", AttachmentPath);
                            if (!ResMsg.Contains("Success"))
                            {
                                return "Failed";
                            }
                        }

                        string strPhoneNo = string.Empty;
                        string strEmailMsg = string.Empty;
                        UserLogInfo objLogInfo = new UserLogInfo();
                        // Both paths log the same detail text, "<ExpType> at <EmailID>", and
                        // differ only in ACTION_TYPE.
                        if (ExpType.ToUpper() == "EXPORT_EXCEL")
                        {
                            objLogInfo.LOG_DETAIL = ExpType + " at " + EmailID;
                            objLogInfo.ACTION_TYPE = "ExcelExport";

                        }
                        else
                        {
                            objLogInfo.LOG_DETAIL = ExpType + " at " + EmailID;
                            objLogInfo.ACTION_TYPE = "EmailStock";
                        }
                        // Convert.ToInt64 throws on a non-numeric UserID, which ends in the catch;
                        // a null UserID gives 0.
                        objLogInfo.USER_ID = Convert.ToInt64(UserID);
                        objLogInfo.IS_MAIL = false;
                        objLogInfo.TOKEN_NO = Convert.ToString(HttpContext.Current.Session["LOG_ID"]);
                        objLogInfo.USER_LOG_INFO(objLogInfo);
                        //Send Mail to Adminstrator
                        Body = "<div style='width: 800px'> " + Environment.NewLine + "<table align = 'left' style='width: 800px; font-family: Verdana; font-size: 13px;float: left;'>"
                        + Environment.NewLine + "<tr><td>Dear Administrator,<br/><br/></td></tr>"
                        + Environment.NewLine + "<tr><td><b>" + dtContact.Rows[0]["CONTACT_NAME"].ToString() + " has downloaded excel sheet of rallerex inventory.</b> <br/><br/></td></tr>"
                        + Environment.NewLine + "<tr><td><b>His/Her details are as below.</b> <br/><br/></td></tr>"
                        + Environment.NewLine + "<tr><td><b>Address : " + dtContact.Rows[0]["ADDRESS_1"].ToString() + "," + dtContact.Rows[0]["ADDRESS_2"].ToString() + "," + dtContact.Rows[0]["ADDRESS_3"].ToString() + "</b> <br/></td></tr>"
                        + Environment.NewLine + "<tr><td><b>City : " + dtContact.Rows[0]["CITY"].ToString() + "</b> <br/></td></tr>"
                        + Environment.NewLine + "<tr><td><b>State : " + dtContact.Rows[0]["STATE"].ToString() + "</b> <br/></td></tr>"
                        + Environment.NewLine + "<tr><td><b>Country : " + dtContact.Rows[0]["COUNTRY"].ToString() + "</b> <br/></td></tr>"
                        + Environment.NewLine + "<tr><td><b>Pincode : " + dtContact.Rows[0]["PIN_CODE"].ToString() + "</b> <br/></td></tr>"
                        + Environment.NewLine + "<tr><td><b>Phone No : " + dtContact.Rows[0]["PHONE_NO_1"].ToString() + "</b> <br/></td></tr>"
                        + Environment.NewLine + "<tr><td><b>Mobile No : " + dtContact.Rows[0]["MOBILE_NO"].ToString() + "</b> <br/></td></tr>"
                        + Environment.NewLine + "<tr><td><b>Email ID : " + dtContact.Rows[0]["EMAIL_ID"].ToString() + "</b> <br/></td></tr>"
                        + Environment.NewLine + "<tr><td><b>Company Name : " + dtContact.Rows[0]["COMPANY_NAME"].ToString() + "</b> <br/></td></tr>"
                        + Environment.NewLine + "<tr><td>Transaction Date : " + DateTime.Now.ToString("dd-MM-yyyy HH:mm:ss tt") + " <br/></td></tr>"
                        + Environment.NewLine + "<br/><br/></table>" + Environment.NewLine + "</div>";



                        // By now Body holds the administrator notice built from the contact row,
                        // and the customer body is no longer used. EmailDt supplies the
                        // administrator recipient settings.
                        EmailDt = objEmail.GetEmailData("Excel Download");
                        // The administrator mail runs on a separate thread so the response does
                        // not wait for it. The delegate uses only captured locals, since
                        // HttpContext.Current is not available on a new thread.
                        Thread emailThread = new Thread(delegate ()
                        {
                            if (EmailDt != null)
                            {
                                if (EmailDt.Rows.Count > 0)
                                {

                                    User_MasEntity objEntityCC = new User_MasEntity();
                                    objEntityCC.GetUserAndSalesmanEmail(UserID);
                                    if (ExpType.ToUpper() == "EXPORT_EXCEL")
                                    {
                                        // Both variants reuse mailSender, configured from DT
                                        // above, and attach the same workbook; only the subject
                                        // changes with ExpType.
                                        objDB.SendEmail(mailSender, EmailDt, "", string.Empty, string.Empty, "Customer has export Rallerex Diamonds Stock", Body + gridbody + Footer, "ADMIN", AttachmentPath);

                                    }
                                    else
                                    {
                                        objDB.SendEmail(mailSender, EmailDt, "", string.Empty, string.Empty, "Customer has emailed Rallerex Diamonds Stock", Body + gridbody + Footer, "ADMIN", AttachmentPath);
                                    }
                                }
                            }
                        });
                        // As a background thread, it does not keep the process alive if the
                        // application shuts down.
                        emailThread.IsBackground = true;
                        emailThread.Start();

                        // Clearing the stored search keeps it out of the next export. This line is
                        // reached only in the mail branch, so a user type outside the list above
                        // keeps its search.
                        HttpContext.Current.Session["SEARCH_WHERE"] = null;
                        Footer = null;
                        gridbody = null;
                        Subj = null;
                    }

                }
                // ExcelFile is the file name for downloads and empty otherwise.
                return ExcelFile;
            }
            catch (Exception _RetEx)
            {
                // Callers get error text in place of a file name: the inner exception's full
                // ToString when there is one, and otherwise the message.
                return _RetEx.InnerException != null ? _RetEx.InnerException.ToString() : _RetEx.Message;
            }
        }



    }
}
