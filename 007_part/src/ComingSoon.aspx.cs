/*
 * Serves the Coming Soon stone list to a grid as JSON through a page method. On a first,
 * non-postback load the page clears the list cached under session key DataComingSoon, so the next
 * call to GetAllCommingSoonList reloads it from stored procedure SP_GET_COMING_SOON and caches it
 * again. Later calls in the same session reuse that cached table. Each row is mapped column by
 * column into a CommingSoon object, and the list is serialized with the echoed sEcho value and the
 * row counts. Any exception yields the same JSON shape with zero counts and empty data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using MainWebsite.DataClass;
using System.Data.OleDb;
using System.Web.Services;
using System.Web.Script;
using System.Web.Script.Services;
using MainWebsite.Entity;
using System.Data.SqlClient;
using System.Web.Script.Serialization;

/// <summary>
/// One row of the list as sent to the client. Each string property matches a result column of the
/// same name read in GetAllCommingSoonList, and JavaScriptSerializer emits the property names as
/// JSON keys. Adding a field needs both a property here and a matching mapping line, and the column
/// must exist in the result or the mapping throws.
/// </summary>
public class CommingSoon
{
    public string SR { get; set; }
    public string VPACKET_NO { get; set; }
    public string SHAPE { get; set; }
    public string WGT { get; set; }
    public string COLOR { get; set; }
    public string SHADE { get; set; }
    public string PURITY { get; set; }
    public string CUT { get; set; }
    public string POLISH { get; set; }
    public string SYMM { get; set; }
    public string FLS { get; set; }
    public string FLS_COLOR { get; set; }
    public string LAB { get; set; }
    public string QUATALOR_CUT { get; set; }
    public string LENGTH { get; set; }
    public string WIDTH { get; set; }
    public string DEPTH { get; set; }
    public string DEPTH_PER { get; set; }
    public string TABLE_PER { get; set; }
    public string CROWN_ANGLE { get; set; }
    public string CROWN_HEIGHT { get; set; }
    public string PAVILLION_ANGLE { get; set; }
    public string PAVILLION_HEIGHT { get; set; }
    public string STAR { get; set; }
    public string RATIO { get; set; }
    public string GIRDLE { get; set; }
    public string GIRDLE_PER { get; set; }
    public string LOWER { get; set; }
    public string CULET { get; set; }
    public string CULET_PER { get; set; }
    public string REPORT_NO { get; set; }
    public string REPORT_DATE { get; set; }
    public string PURITY_STATUS { get; set; }
    public string PAINTING { get; set; }
    public string PAINTING_COMMENTS { get; set; }
    public string POLISH_COMMENTS { get; set; }
    public string SYMM_COMMENTS { get; set; }
    public string REPORT_COMMENTS { get; set; }
    public string KEY_TO_SYMBOLS { get; set; }
    public string GIRDLE_COND { get; set; }
    public string RATE { get; set; }
    public string STONE_LOCATION { get; set; }
    public string FM_STATUS { get; set; }
    public string FM_NO { get; set; }
    public string FM_CUT { get; set; }
    public string CM_STATUS { get; set; }
    public string CM_NO { get; set; }
    public string DOR_STATUS { get; set; }
    public string DOR_REPORT_NO { get; set; }
    public string TRACR_STATUS { get; set; }
    public string TRACR_NO { get; set; }
    public string TYPE2_CERT { get; set; }
    public string INSCRIPTION { get; set; }
    public string ORIGIN { get; set; }
    public string MINES { get; set; }
    public string CERT_STAGE { get; set; }
    public string PRICE_STAGE { get; set; }
    public string IS_REAL_IMAGE { get; set; }
    public string IS_VIDEO { get; set; }
    public string IS_MP4_VIDEO { get; set; }
    public string IS_CERT_PDF { get; set; }
    public string IS_PLOT_IMAGE { get; set; }
    public string IS_DIA_IMAGE { get; set; }
    public string IS_HEART_IMAGE { get; set; }
    public string IS_ARROW_IMAGE { get; set; }
    public string IS_ASET_IMAGE { get; set; }
    public string IS_B2C_JSON_VIDEO { get; set; }
    public string IS_B2C_REAL_IMAGE { get; set; }
    public string IS_GEMPRINT { get; set; }
    public string IS_SMART_I { get; set; }
    public string IS_FTC { get; set; }
    public string IS_XRAY { get; set; }
    public string IS_RALLEREX_EMERALD { get; set; }
    
}
/// <summary>
/// Request payload posted as the data argument of GetAllCommingSoonList; the serializer fills these
/// public fields by name from the JSON body.
/// </summary>
public class SearchSort
{
    public String WhereCondition;
    public String StartIndex;
    public String End;
    public String SortBy;
    
}
public partial class User_ComingSoon : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Clearing only when the request is not a postback means a fresh page request drops the
        // session copy and forces the next page-method call to query the database, while postbacks
        // keep the cache.
        if (!IsPostBack)
        {
            if (HttpContext.Current.Session["DataComingSoon"] != null)
            {
                HttpContext.Current.Session["DataComingSoon"] = null;
            }

        }
    }

    /// <summary>
    /// Page method callable from script with session access enabled, which it needs to read and
    /// write the cached table. The returned string is itself JSON, so with ResponseFormat.Json the
    /// response carries it as a string value that must be parsed again.
    /// </summary>
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    [WebMethod(EnableSession = true)]
    public static string GetAllCommingSoonList(SearchSort data)
    {
        try
        {
            SoftSqlDb objSoftSqlDb = new SoftSqlDb();
            HttpContext context = HttpContext.Current;
            // Read from the request parameters and echoed back unchanged; when absent it is null
            // and serializes as null.
            String strseq = context.Request.Params["sEcho"];

            // Convert.ToInt32 turns a null value into 0, while non-numeric text throws, and the
            // caller then receives the empty error response.
            int StartIdx = Convert.ToInt32(data.StartIndex);
            int intStart = Convert.ToInt32(data.StartIndex);
            int intEnd = Convert.ToInt32(data.End);
            List<CommingSoon> VList = new List<CommingSoon>();
            // The cast yields null when the session key is unset or was cleared by Page_Load.
            DataTable dt_dll = (DataTable)HttpContext.Current.Session["DataComingSoon"];


            DataTable ResultTable = null;
            // Only a non-empty cached table is reused. An empty one is treated like a miss, so a
            // procedure that returns no rows is run again on every call.
            if (dt_dll != null && dt_dll.Rows.Count > 0)
            {
                ResultTable = (DataTable)HttpContext.Current.Session["DataComingSoon"];
            }
            else
            {
                // GetData gets only the procedure name; its result is stored in session, even when
                // empty, for later calls in this session.
                ResultTable = objSoftSqlDb.GetData("SP_GET_COMING_SOON");
                HttpContext.Current.Session["DataComingSoon"] = ResultTable;
            }

            // With no rows, VList stays the empty list created above and data serializes as an
            // empty array.
            if (ResultTable != null && ResultTable.Rows.Count > 0)
            {
                // Rows are mapped from a copy made by DataTable.Copy, so the instance held in
                // session is not the one enumerated by the query below.
                DataTable dth = ResultTable.Copy();

                    // The projection builds one CommingSoon per row in table order. ToList runs it
                    // at once, so a missing column throws ArgumentException here and control goes
                    // to the catch block.
                    VList = (from DataRow dr in dth.Rows

                                         select new CommingSoon()
                                         {                                              
                                             // Convert.ToString turns DBNull into an empty string
                                             // and numbers or dates into current-culture text, so
                                             // every field reaches the client as a string; for
                                             // example, a null WGT becomes "".
                                             SR = Convert.ToString(dr["SR"]),
                                             VPACKET_NO = Convert.ToString(dr["VPACKET_NO"]),
                                             SHAPE = Convert.ToString(dr["SHAPE"]),
                                             WGT = Convert.ToString(dr["WGT"]),
                                             COLOR = Convert.ToString(dr["COLOR"]),
                                             SHADE = Convert.ToString(dr["SHADE"]),
                                             PURITY = Convert.ToString(dr["PURITY"]),
                                             CUT = Convert.ToString(dr["CUT"]),
                                             POLISH = Convert.ToString(dr["POLISH"]),
                                             SYMM = Convert.ToString(dr["SYMM"]),
                                             FLS = Convert.ToString(dr["FLS"]),
                                             FLS_COLOR = Convert.ToString(dr["FLS_COLOR"]),
                                             LAB = Convert.ToString(dr["LAB"]),
                                             QUATALOR_CUT = Convert.ToString(dr["QUATALOR_CUT"]),
                                             LENGTH = Convert.ToString(dr["LENGTH"]),
                                             WIDTH = Convert.ToString(dr["WIDTH"]),
                                             DEPTH = Convert.ToString(dr["DEPTH"]),
                                             DEPTH_PER = Convert.ToString(dr["DEPTH_PER"]),
                                             TABLE_PER = Convert.ToString(dr["TABLE_PER"]),
                                             CROWN_ANGLE = Convert.ToString(dr["CROWN_ANGLE"]),
                                             CROWN_HEIGHT = Convert.ToString(dr["CROWN_HEIGHT"]),
                                             PAVILLION_ANGLE = Convert.ToString(dr["PAVILLION_ANGLE"]),
                                             PAVILLION_HEIGHT = Convert.ToString(dr["PAVILLION_HEIGHT"]),
                                             STAR = Convert.ToString(dr["STAR"]),
                                             RATIO = Convert.ToString(dr["RATIO"]),
                                             GIRDLE = Convert.ToString(dr["GIRDLE"]),
                                             GIRDLE_PER = Convert.ToString(dr["GIRDLE_PER"]),
                                             LOWER = Convert.ToString(dr["LOWER"]),
                                             CULET = Convert.ToString(dr["CULET"]),
                                             CULET_PER = Convert.ToString(dr["CULET_PER"]),
                                             REPORT_NO = Convert.ToString(dr["REPORT_NO"]),
                                             REPORT_DATE = Convert.ToString(dr["REPORT_DATE"]),
                                             PURITY_STATUS = Convert.ToString(dr["PURITY_STATUS"]),
                                             PAINTING = Convert.ToString(dr["PAINTING"]),
                                             PAINTING_COMMENTS = Convert.ToString(dr["PAINTING_COMMENTS"]),
                                             POLISH_COMMENTS = Convert.ToString(dr["POLISH_COMMENTS"]),
                                             SYMM_COMMENTS = Convert.ToString(dr["SYMM_COMMENTS"]),
                                             REPORT_COMMENTS = Convert.ToString(dr["REPORT_COMMENTS"]),
                                             KEY_TO_SYMBOLS = Convert.ToString(dr["KEY_TO_SYMBOLS"]),
                                             GIRDLE_COND = Convert.ToString(dr["GIRDLE_COND"]),
                                             RATE = Convert.ToString(dr["RATE"]),
                                             STONE_LOCATION = Convert.ToString(dr["STONE_LOCATION"]),
                                             FM_STATUS = Convert.ToString(dr["FM_STATUS"]),
                                             FM_NO = Convert.ToString(dr["FM_NO"]),
                                             FM_CUT = Convert.ToString(dr["FM_CUT"]),
                                             CM_STATUS = Convert.ToString(dr["CM_STATUS"]),
                                             CM_NO = Convert.ToString(dr["CM_NO"]),
                                             DOR_STATUS = Convert.ToString(dr["DOR_STATUS"]),
                                             DOR_REPORT_NO = Convert.ToString(dr["DOR_REPORT_NO"]),
                                             TRACR_STATUS = Convert.ToString(dr["TRACR_STATUS"]),
                                             TRACR_NO = Convert.ToString(dr["TRACR_NO"]),
                                             TYPE2_CERT = Convert.ToString(dr["TYPE2_CERT"]),
                                             INSCRIPTION = Convert.ToString(dr["INSCRIPTION"]),
                                             ORIGIN = Convert.ToString(dr["ORIGIN"]),
                                             MINES = Convert.ToString(dr["MINES"]),
                                             CERT_STAGE = Convert.ToString(dr["CERT_STAGE"]),
                                             PRICE_STAGE = Convert.ToString(dr["PRICE_STAGE"]),
                                             IS_REAL_IMAGE = Convert.ToString(dr["IS_REAL_IMAGE"]),
                                             IS_VIDEO = Convert.ToString(dr["IS_VIDEO"]),
                                             IS_MP4_VIDEO = Convert.ToString(dr["IS_MP4_VIDEO"]),
                                             IS_CERT_PDF = Convert.ToString(dr["IS_CERT_PDF"]),
                                             IS_PLOT_IMAGE = Convert.ToString(dr["IS_PLOT_IMAGE"]),
                                             IS_DIA_IMAGE = Convert.ToString(dr["IS_DIA_IMAGE"]),
                                             IS_HEART_IMAGE = Convert.ToString(dr["IS_HEART_IMAGE"]),
                                             IS_ARROW_IMAGE = Convert.ToString(dr["IS_ARROW_IMAGE"]),
                                             IS_ASET_IMAGE = Convert.ToString(dr["IS_ASET_IMAGE"]),
                                             IS_B2C_JSON_VIDEO = Convert.ToString(dr["IS_B2C_JSON_VIDEO"]),
                                             IS_B2C_REAL_IMAGE = Convert.ToString(dr["IS_B2C_REAL_IMAGE"]),
                                             IS_GEMPRINT = Convert.ToString(dr["IS_GEMPRINT"]),
                                             IS_SMART_I = Convert.ToString(dr["IS_SMART_I"]),
                                             IS_FTC = Convert.ToString(dr["IS_FTC"]),
                                             IS_XRAY = Convert.ToString(dr["IS_XRAY"]),
                                             IS_RALLEREX_EMERALD = Convert.ToString(dr["IS_RALLEREX_EMERALD"])



                            
                                         }).ToList();
            }


            // Both totals are the full row count because every row is sent in data; for example,
            // 250 rows give TotalRecords 250, TotalDisplayRecords 250 and a 250-item list.
            int count = Convert.ToInt32(ResultTable.Rows.Count);

            // The anonymous type's property names become the JSON keys sEcho, TotalDisplayRecords,
            // TotalRecords and data.
            var pResult = new
            {
               sEcho = strseq,
               TotalDisplayRecords = count,
               TotalRecords = count,
               data = VList,
              
            };

            // A new JavaScriptSerializer has a default MaxJsonLength, so a very large list makes
            // Serialize throw and the error response is returned instead.
            JavaScriptSerializer ser = new JavaScriptSerializer();
            string jsonString = ser.Serialize(pResult);


            return jsonString;
        }
        catch (Exception ee)
        {
            // Any exception, including bad paging values, a missing column or the serializer
            // length limit, returns this shape with zero counts and an empty data array, so the
            // client still gets valid JSON; no error detail is included.
            var pResult = new
            {
                sEcho = "",
                TotalDisplayRecords = 0,
                TotalRecords = 0,
                data = new List<List<string>>(),
            };
            JavaScriptSerializer ser = new JavaScriptSerializer();
            string jsonString = ser.Serialize(pResult);
            return jsonString;
        }
    }


    
}
