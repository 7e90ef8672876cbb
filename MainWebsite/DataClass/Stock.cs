/*
 * Holds plain data classes for stone records, service replies and trend search rows, plus
 * UploadStock, which turns an uploaded spreadsheet into a DataTable. ReadExcelStock is the outer
 * entry point: it calls ReadExcelStockWithMasValidate, which chooses between an OleDb read for XLS
 * files and a workbook reader for every other extension. It returns null when the table has no
 * columns or no rows. ReadExcelStock also logs any exception and returns null, so a caller sees
 * the same null for an empty sheet and for a failed read. ValidateExcelData checks one cell at a
 * time against six grade columns through DataQuery.GetDiaParaValue.
 */
using MainWebsite.WebLib;
using System;
using System.Linq;

namespace MainWebsite.DataClass
{
    /// <summary>
    /// Flat bag of auto-properties for one stone row, with no logic and no validation; every string
    /// property starts as null and every numeric one as 0 until a caller sets it.
    /// </summary>
    public class Stock
    {
        #region All Propertis
        public string REPORT_NO { get; set; }
        public string PACKET_NO { get; set; }
        public string SHAPE { get; set; }
        public string CTS { get; set; }
        public string COLOR { get; set; }
        public string CUT { get; set; }
        public string POLISH { get; set; }
        public string SYMM { get; set; }
        public string FLS { get; set; }

        public string PURITY { get; set; }
        public string LAB { get; set; }
        public string LENGTH { get; set; }
        public string WIDTH { get; set; }
        public string DEPTH { get; set; }
        public string TABLE_PER { get; set; }
        public string DEPTH_PER { get; set; }
        public string CROWN_ANGLE { get; set; }
        public string CROWN_HEIGHT { get; set; }
        public string PAV_ANGLE { get; set; }
        public string PAV_HEIGHT { get; set; }
        public string GRAINING { get; set; }
        public string LUSTER { get; set; }
        public string TABLE_NATTS { get; set; }
        public string SIDE_NATTS { get; set; }
        public string POP { get; set; }
        public string XTOP { get; set; }
        public string COP { get; set; }
        public string INCLUSION { get; set; }
        public string INCL_PATT { get; set; }
        public string REPORT_COMMENTS { get; set; }
        public string KEY_TO_SYMBOLS { get; set; }
        /// <summary>
        /// Prices, discounts and weights such as CTS, RATE and DISC_PER are strings, so any
        /// arithmetic or numeric sort must parse them first; compared as text, "10.5" sorts before
        /// "9".
        /// </summary>
        public string DISC_PER { get; set; }
        public string RATE { get; set; }
        public string HA { get; set; }
        public string BRILLIANCY { get; set; }
        public string SHADE { get; set; }
        public string PROPORTION { get; set; }
        public string STAGE { get; set; }
        public string STATUS { get; set; }
        public string CULET { get; set; }
        public string GIRDLE { get; set; }
        public string GIRDLE_COND { get; set; }
        public string GIRDLE_PER { get; set; }
        public string CERTI_LINK { get; set; }
        public string REAL_IMAGE { get; set; }
        public string ASST_SCOPE_IMAGE { get; set; }
        public string HEART_IMAGE { get; set; }
        public string CERTI_IMAGE { get; set; }
        public string DIAGRAM_IMAGE { get; set; }
        public string ARROW_IMAGE { get; set; }
        public string PLOTTING_IMAGE { get; set; }
        public string VIDEO_PATH { get; set; }
        public string CULET_COND { get; set; }
        public string CULET_SIZE { get; set; }
        public string LOCATION { get; set; }
        public string FANCY_COLOR { get; set; }
        public string COLOR_OVERTONE { get; set; }
        public string COLOR_INTENSITY { get; set; }
        public string UD_19 { get; set; }
        public string UD_20 { get; set; }
        public string FLS_COLOR { get; set; }
        public string BLACK_INCLUSION { get; set; }
        public string TABLE_INCLUSION { get; set; }
        public string DIAMETER { get; set; }
        public string MILKY { get; set; }
        public string TINGE { get; set; }
        public string LASER_INSCRIPTION { get; set; }
        /// <summary>
        /// Date fields here and below are plain strings with no fixed format enforced by this
        /// class.
        /// </summary>
        public string TRANS_DATE { get; set; }
        public string UPLOAD_ID { get; set; }
        public string POINTER { get; set; }
        public string POINTER_NO { get; set; }
        public string LAB_NO { get; set; }
        /// <summary>
        /// The *_NO companions of the grade fields are strings too, so ordering by them is lexical:
        /// "10" comes before "2".
        /// </summary>
        public string SHAPE_NO { get; set; }
        public string COLOR_NO { get; set; }
        public string PURITY_NO { get; set; }
        public string CUT_NO { get; set; }
        public string POLISH_NO { get; set; }
        public string SYMM_NO { get; set; }
        public string FLS_NO { get; set; }
        public string PROPORTION_NO { get; set; }
        public string IS_NEW { get; set; }
        public string CONF_DATE { get; set; }
        public string FIRST_DATE { get; set; }
        public string STAR { get; set; }
        public string LOWERS { get; set; }
        public string COMMENTS { get; set; }
        public string CENTER_NATTS { get; set; }
        public string SIDE_CRYSTAL { get; set; }
        public string CENTER_CRYSTAL { get; set; }
        public string SIDE_FEATHER { get; set; }
        public string CENTER_FEATHER { get; set; }
        public string OPEN_INCLUSION { get; set; }
        public string EYE_CLEAN { get; set; }
        public string STONE_TYPE { get; set; }
        public string DEAL_FROM { get; set; }
        public string DEAL_TO { get; set; }
        public string NATURAL { get; set; }
        public string SPREAD { get; set; }
        public string COMP_CODE { get; set; }
        public string COMMENT_1 { get; set; }
        public string COMMENT_2 { get; set; }
        public string MEMO_PARTY { get; set; }
        public string MEMO_SALESMAN { get; set; }
        public string BOX_NAME { get; set; }
        public string SIZE { get; set; }
        public string PCS { get; set; }
        public string MINES { get; set; }
        public string IMAGE_3D { get; set; }
        public string INT_STAGE { get; set; }
        public string ORIGIN { get; set; }
        public string CANADA_MARK_CERT_NO { get; set; }
        public string GIRDLE_NO { get; set; }
        public string PAIR_SEQ { get; set; }
        public string ID_CUT { get; set; }
        public string LWD { get; set; }
        public string VALUE { get; set; }
        public string NET_RATE { get; set; }
        public string NET_VALUE { get; set; }
        public string AVG_DIA { get; set; }
        public string LOWER { get; set; }
        public string PRICE_REV_DATE { get; set; }
        public string ENTRY_DATE { get; set; }
        public string SALESMAN_CODE { get; set; }
        public string PARTY_CODE { get; set; }
        public string INW_ORG_COMP { get; set; }
        public string Broker_Name { get; set; }
        public string CERTI_JPG { get; set; }
        public string VIDEO_VERSION { get; set; }
        public string IS_CANADA_MARK { get; set; }
        public string FTP_SITE { get; set; }
        public string RAP_STOCK_DATE { get; set; }
        public string TRADE_SHOW { get; set; }
        public string VIDEO_VERSION_NEW { get; set; }
        public string REAL_IMAGE_NEW { get; set; }
        public string mp4_video_new { get; set; }
        public string MEMO_CONTACT { get; set; }
        public string MEMO_EMAIL_ID { get; set; }
        public string MEMO_ISSUE_DATE { get; set; }
        public string MEMO_EST_RETURN_DATE { get; set; }
        public string PRICE_STAGE { get; set; }
        public string COUNTRY { get; set; }
        public string STATE { get; set; }
        public string CITY { get; set; }
        public string TYPE2_CERT { get; set; }
        public string IS_ISSUED { get; set; }
        public string ROUGH_WEIGHT { get; set; }
        public string RETURN_STAGE { get; set; }
        public string RATE_MODE { get; set; }
        public string PRE_BOOKED { get; set; }
        public string BOOTH_NO { get; set; }
        public string FUTURE_COMMENTS { get; set; }
        public string FUTURE_DISC { get; set; }
        public string STOCK_DISC { get; set; }
        public string SEAL { get; set; }
        public string M2M_NO { get; set; }
        public string IS_M2M { get; set; }
        public string FM_NO { get; set; }
        /// <summary>
        /// IS_FM is an int while the other IS_* flags are strings, so it defaults to 0 rather than
        /// null and an unset value cannot be told apart from 0.
        /// </summary>
        public int IS_FM { get; set; }
        public string DBD_GOODS { get; set; }
        /// <summary>
        /// These decimal bounds default to 0 when unset, so a range of 0 to 0 can mean either "not
        /// filled" or a real zero.
        /// </summary>
        public decimal DIA_MIN { get; set; }
        public decimal DIA_MAX { get; set; }
        public decimal GIRDLE_MIN { get; set; }
        public decimal GIRDLE_MAX { get; set; }
        public string FIRST_PRICE_COMMENTS { get; set; }
        public decimal NEXT_REVISE_DISC_PER { get; set; }
        public string TRACR_NO { get; set; }
        public string IS_TRACR { get; set; }

        public string FM_CUT { get; set; }
        public string IDENTIFICATION_NO { get; set; }
        public string SUPPLIER_NAME { get; set; }
        public decimal ROUGH_WGT { get; set; }
        public string MFG_LOCATION { get; set; }
        public decimal LASER_WGT { get; set; }
        public decimal CONING_WGT { get; set; }
        public string MFG_SHAPE { get; set; }
        /// <summary>
        /// The MFG_* block repeats the weight and grade fields of the main record as their own set
        /// of values; the class does not link or reconcile them.
        /// </summary>
        public decimal MFG_WGT { get; set; }
        public string MFG_COLOR { get; set; }
        public string MFG_PURITY { get; set; }
        public string MFG_CUT { get; set; }
        public string MFG_POLISH { get; set; }
        public string MFG_SYMM { get; set; }
        public string MFG_FLS { get; set; }
        /// <summary>
        /// The QC_* block is another parallel set of weight and grade values, kept apart from both
        /// the main and MFG_* fields.
        /// </summary>
        public decimal QC_WGT { get; set; }
        public string QC_COLOR { get; set; }
        public string QC_PURITY { get; set; }
        public string QC_CUT { get; set; }
        public string QC_POLISH { get; set; }
        public string QC_SYMM { get; set; }
        public string QC_FLS { get; set; }
        /// <summary>
        /// The OTHER_* block repeats the lab, report, measurement and grade fields as a separate
        /// set; OTHER_WGT and OTHER_RATE are doubles while the matching main fields are strings.
        /// </summary>
        public string OTHER_LAB { get; set; }
        public string OTHER_REPORT_NO { get; set; }
        public double OTHER_WGT { get; set; }
        public string OTHER_COLOR { get; set; }
        public string OTHER_PURITY { get; set; }
        public string OTHER_CUT { get; set; }
        public string OTHER_POLISH { get; set; }
        public string OTHER_SYMM { get; set; }
        public string OTHER_FLS { get; set; }
        public double OTHER_RATE { get; set; }
        public string OTHER_DEPTH_PER { get; set; }
        public string OTHER_TABLE_PER { get; set; }
        public string OTHER_LENGTH { get; set; }
        public string OTHER_WIDTH { get; set; }
        public string OTHER_DEPTH { get; set; }
        public string OTHER_CROWN_ANGLE { get; set; }
        public string OTHER_CROWN_HEIGHT { get; set; }
        public string OTHER_PAV_ANGLE { get; set; }
        public string OTHER_PAV_HEIGHT { get; set; }
        public string OTHER_GIRDLE { get; set; }
        public string OTHER_GIRDLE_PER { get; set; }
        public string OTHER_CULET { get; set; }
        public string OTHER_REPORT_COMMENTS { get; set; }
        public string OTHER_KEY_TO_SYMBOLS { get; set; }
        public string PAIR_PACKET_NO { get; set; }
        public string PAIR_PACKET_COUNT { get; set; }
        /// <summary>
        /// CURRENT_RATE is a double, unlike the string RATE and NET_RATE, so it reads as 0 when it
        /// was never set.
        /// </summary>
        public double CURRENT_RATE { get; set; }

        public string NEW_DISC_PER { get; set; }
        public string NEXT_DISC_PER { get; set; }
        public string NEXT_REVISION_DATE { get; set; }
        public string TARGET_DISC_PER { get; set; }
        public string TARGET_DATE { get; set; }
        public string RALLEREX_SHAPE_GRADE { get; set; }
        public string QUATALOR_CULET { get; set; }
        public string FPC_ELIG { get; set; }
        public string SYMM_COMMENTS { get; set; }
        public string POLISH_COMMENTS { get; set; }
        public string IS_REUPLOAD { get; set; }
        public string NEW_ARRIVAL_DATE { get; set; }
        /// <summary>
        /// Bid and auction start and end times are strings, so any check that a start comes before
        /// an end needs parsing first.
        /// </summary>
        public string BID_START_TIME { get; set; }
        public string BID_END_TIME { get; set; }
        public string LOOK_BID_START_TIME { get; set; }
        public string LOOK_BID_END_TIME { get; set; }
        public string MULTI_BID_START_TIME { get; set; }
        public string MULTI_BID_END_TIME { get; set; }

        public string COO_NO { get; set; }
        public string HAND_IMAGE { get; set; }
        public string MFG_ART { get; set; }
        public string COO_INSCRIPTION_NO { get; set; }
        public string AUCTION_DISC_PER { get; set; }
        public string AUCTION_NET_RATE { get; set; }
        public string AUCTION_START_TIME { get; set; }
        public string AUCTION_END_TIME { get; set; }
        public string OTHER_AUCTION_DISC_PER { get; set; }
        public string OTHER_AUCTION_NET_RATE { get; set; }

        #endregion
    }
    /// <summary>
    /// Reply record of four strings for one packet; nothing here limits STATUS or ERROR to a fixed
    /// set of values.
    /// </summary>
    public class ServiceResponse
    {
        public string PACKET_NO { get; set; }
        public string STATUS { get; set; }
        public string ERROR { get; set; }
        public string ORDER_NO { get; set; }
    }

    /// <summary>
    /// One trend search row; weights are strings, and PROPOTION keeps its spelling, which any
    /// mapping by property name must match.
    /// </summary>
    public class TrendObject
    {
        public string SHAPE { get; set; }
        public string SHAPE_SR { get; set; }
        public string FROM_WEIGHT { get; set; }
        public string TO_WEIGHT { get; set; }

        public string POINTER { get; set; }
        public string COLOR { get; set; }
        public string PURITY { get; set; }
        public string PROPOTION { get; set; }
        public string FLS { get; set; }
        public string SEARCH_CRITERIA { get; set; }
        public string SEARCH_CONDITION { get; set; }
        public string SEARCH_DISPLAY { get; set; }

        public string TR_SEQ { get; set; }
    }

    /// <summary>
    /// Spreadsheet upload helpers; both readers are static, and ValidateExcelData is an instance
    /// method.
    /// </summary>
    public class UploadStock
    {
        /// <summary>
        /// Static field shared across all threads; ReadExcelStock keeps the table it reads in a
        /// local variable of its own.
        /// </summary>
        private static System.Data.DataTable DtStock = new System.Data.DataTable();
        /// <summary>
        /// Msg ends as "Done" after any read that did not fail, even when the table is empty and
        /// null is returned, so callers must test the return value rather than Msg.
        /// </summary>
        public static System.Data.DataTable ReadExcelStockWithMasValidate(string MapPath, string Extension, ref string Msg)
        {
            try
            {
                System.Data.DataTable Dt = new System.Data.DataTable();
                // The extension is compared without a leading dot: "xls" takes the OleDb branch,
                // but ".xls" or "xlsx" falls through to the workbook reader.
                if ((Extension.ToUpper() == "XLS"))
                {
                    // On this branch Msg is set to "Done" without any check of the result; the row
                    // and column test below decides what is returned.
                    Dt = ExcelApp.ExcelToDataTableWithOleDb(MapPath);
                    Msg = "Done";
                }
                else
                {
                    // A non-empty message from ReadWorkBook counts as failure; Dt then stays the
                    // empty table made above, Msg keeps that message, and the method returns null.
                    Msg = ExcelApp.ReadWorkBook(MapPath);
                    if ((Msg.Length == 0))
                    {
                        // GetReadExcelData takes no path and is called only after ReadWorkBook has
                        // reported success with an empty message, so the two calls must stay in
                        // this order.
                        Dt = ExcelApp.GetReadExcelData();
                        Msg = "Done";
                    }
                }

                // Both counts must be positive; a sheet with headers but no data rows, for example
                // 5 columns and 0 rows, returns null.
                if (((Dt.Columns.Count > 0) & (Dt.Rows.Count > 0)))
                {
                    return Dt;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                // Any exception, including a null Extension reaching ToUpper, goes back to the
                // caller; ReadExcelStock catches it there.
                throw ex;
            }
        }

        /// <summary>
        /// Returns true for every column outside the six names listed; for COLOR, SHAPE, CUT,
        /// POLISH, SYMM and FLS, the master lookup must return a positive number.
        /// </summary>
        public bool ValidateExcelData(string Column, string value)
        {
            // PURITY and LAB are not in this list, so their values always pass.
            string Cols = "COLOR,SHAPE,CUT,POLISH,SYMM,FLS";
            string[] arrCols = Cols.Split(',');
            // Only this membership test trims and upper-cases Column: " color " matches COLOR, but
            // GetDiaParaValue still receives " color " unchanged. A null Column throws here,
            // because there is no catch.
            if ((arrCols.Contains(Column.Trim().ToUpper())))
            {
                // A lookup result of 0 or below marks the value as not found, so the cell fails.
                if ((DataQuery.GetDiaParaValue(Column, value) <= 0))
                {
                    return false;
                }
            }
            // Reached both for columns outside the list and for listed values whose lookup
            // returned more than 0.
            return true;
        }

        /// <summary>
        /// Safe-to-call wrapper: the message from the inner reader is thrown away, and every
        /// failure is logged and turned into null.
        /// </summary>
        public static System.Data.DataTable ReadExcelStock(string Path, string Extension)
        {
            try
            {
                // Msg is filled by the inner call but never read afterwards, so its text does not
                // reach the caller.
                string Msg = "";
                // The result is held in a local DtStock for this request only, so concurrent
                // uploads keep their own tables. The table is returned directly instead of being
                // copied.
                System.Data.DataTable DtStock = ReadExcelStockWithMasValidate(Path, Extension, ref Msg);

                // The inner method already returns null for zero rows, so in practice this test
                // only guards against that null.
                if ((DtStock != null && DtStock.Rows.Count > 0))
                {
                    return DtStock;
                }
                else
                {
                    return null;
                }

            }
            catch (Exception ex)
            {
                // Exceptions are logged through ExceptionHelper and not rethrown, so a corrupt
                // file and an empty sheet look the same to the caller.
                ExceptionHelper.AddException(ex);
                return null;
            }
        }

    }
}
