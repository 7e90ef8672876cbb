/*
 * Lets an outside caller read stone rows that carry AI price fields and write AI discount and rate
 * values back, against one of two SQL Server databases named in AppSettings. Each HttpPost action
 * first checks the posted user name and password through IsUser. It then builds a stored-procedure
 * call whose optional arguments are either bound to SqlParameters or written as literal nulls, and
 * runs it through GetTable1 or ExecuteQuary, which open and close a fresh connection on every
 * call. Read actions turn each result row into STOCK_RESPONSE strings inside a STOCKLIST; bulk
 * writes serialize the posted list to XML and pass it as one parameter. Errors are caught in each
 * action and returned as message text in a normal response, not as an HTTP error status.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using System.Data.OleDb;
using System.Data.SqlClient;
using System.IO;
using MainWebsite;
using System.Net.Mail;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;

using System.Web.Http;
using System.Xml;
using System.Xml.Serialization;



using System.Web.Http.Description;
using System.Web.Http.Routing;



using Amazon;
using System.Linq.Expressions;

public class TokenResult
{
    public string TOKEN { get; set; }
}

/// <summary>
/// Flat record of one stone transaction with party, salesman, broker and shipping details. Money
/// and percentage fields are decimal, while times and dates are plain strings, so their format is
/// whatever the producer wrote.
/// </summary>
public class WebTransFeed
{
    public int BROKER_SEQ { get; set; }
    public string COLOR { get; set; }
    public string LOGISTIC_NAME { get; set; }
    public string CUT { get; set; }
    public decimal DISC_PER { get; set; }
    public int QUOTE { get; set; }
    public decimal EXCH_RATE { get; set; }
    public string EXPIRY_TIME { get; set; }
    public string FLS { get; set; }
    public string HOLD_DURATION { get; set; }
    public decimal HOLD_LESS_PER { get; set; }
    public string NARRATION { get; set; }
    public string INT_STAGE { get; set; }
    public string MEMO_TYPE { get; set; }
    public string LAB { get; set; }
    public decimal LESS_PER_1 { get; set; }
    public decimal LESS_PER_2 { get; set; }
    public string TRANS_TIME { get; set; }
    public string TRANS_TYPE { get; set; }
    public string STAGE { get; set; }
    public string PARTY_NAME { get; set; }
    public int PARTY_SEQ { get; set; }
    public string POLISH { get; set; }
    public string PURITY { get; set; }
    public decimal RATE { get; set; }
    public int SALESMAN_SEQ { get; set; }
    public long SEQ_NO { get; set; }
    public string SHAPE { get; set; }
    public string SHIP_CITY { get; set; }
    public string SHIP_COUNTRY { get; set; }
    public string SHIP_DATE { get; set; }
    public string SHIP_TO_DIRECT { get; set; }
    public string SOURCE_OF_SALE { get; set; }    
    public string SYMM { get; set; }
    public string TERMS { get; set; }
    public long ORDER_NO { get; set; }
    public long USER_ID { get; set; }
    public string USER_NAME { get; set; }       
    public string PACKET_NO { get; set; }
    public decimal WGT { get; set; }
    public string STONE_STAGE { get; set; }
    public string ASSISTED_SELLER_SEQ { get; set; }
    public string BUYER_NAME { get; set; }
    public long BUYER_SEQ { get; set; }    
}

/// <summary>
/// Holds the same kind of transaction fields as WebTransFeed, but every value is a string,
/// including rates, weights and sequence numbers. Parsing and range checks are left to whoever
/// reads it.
/// </summary>
public class Block_Stone
{
    public string TRANS_TYPE { get; set; }
    public string PACKET_NO { get; set; }
    public string NARRATION { get; set; }
    public string RATE { get; set; }
    public string DISC_PER { get; set; }
    public string HOLD_DURATION { get; set; }
    public string PARTY_SEQ { get; set; }
    public string SALESMAN_SEQ { get; set; }
    public string BROKER_SEQ { get; set; }
    public string EXCH_RATE { get; set; }
    public string WGT { get; set; }
    public string TRANS_TIME { get; set; }
    public string EXPIRY_DATE { get; set; }
    public string SHAPE { get; set; }
    public string COLOR { get; set; }
    public string PURITY { get; set; }
    public string CUT { get; set; }
    public string POLISH { get; set; }
    public string SYMM { get; set; }
    public string FLS { get; set; }
    public string LAB { get; set; }
}

public class Update_Stock_Status
{
    public string PACKET_NO { get; set; }
    public string ORDER_NO { get; set; }
    public string TRANS_TYPE { get; set; }
    public int SALESMAN_SEQ { get; set; }
    public int PARTY_SEQ { get; set; }
    public string PRICE_STAGE { get; set; }
    public string FINAL_STATUS { get; set; }
}

public class MediaStatusResponse
{
    public string PACKET_NO { get; set; }
    public string STATUS { get; set; }
    public string OPERATION { get; set; }
}

public class ReleaseStones
{
    public string PACKET_NO { get; set; }
    public string ACTION { get; set; }
    public string REJECT_REASON { get; set; }
    public string PRICE_STAGE { get; set; }
}

/// <summary>
/// Describes a sold stone with its measurements, proportions and pricing. RATE, VALUE, DISC_PER,
/// NET_RATE and NET_VALUE are stored side by side and are not derived from each other here.
/// </summary>
public class SaleStone
{
    public string PACKET_NO { get; set; }
    public string REPORT_NO { get; set; }
    public string SHAPE { get; set; }
    public decimal CTS { get; set; }
    public string COLOR { get; set; }
    public string PURITY { get; set; }
    public string CUT { get; set; }
    public string POLISH { get; set; }
    public string SYMM { get; set; }
    public string FLS { get; set; }
    public string LAB { get; set; }
    public decimal LENGTH { get; set; }
    public decimal WIDTH { get; set; }
    public decimal DEPTH { get; set; }
    public decimal TABLE_PER { get; set; }
    public decimal DEPTH_PER { get; set; }
    public decimal CROWN_ANGLE { get; set; }
    public decimal CROWN_HEIGHT { get; set; }
    public decimal PAV_ANGLE { get; set; }
    public decimal PAV_HEIGHT { get; set; }
    public string GIRDLE { get; set; }
    public string CULET { get; set; }
    public decimal GIRDLE_PER { get; set; }
    public string STAR { get; set; }
    public string LOWERS { get; set; }
    public string RATIO { get; set; }
    public decimal RATE { get; set; }
    public decimal VALUE { get; set; }
    public decimal DISC_PER { get; set; }
    public decimal NET_RATE { get; set; }
    public decimal NET_VALUE { get; set; }
    public string TRANS_DATE { get; set; }
    public string SALE_PARTY_NAME { get; set; }
    public string SALES_MAN { get; set; }
    public string INQ_SOURCE { get; set; }
    public string INQ_TYPE { get; set; }
    public int SQL_PARTY_SEQ { get; set; }
    public int USER_ID { get; set; }
    public string COUNTRY { get; set; }
}

public class BankRate
{
    public string TransDate { get; set; }
    public string Terms { get; set; }
    public string Type { get; set; }
    public string FromCurrency { get; set; }
    public string ToCurrency { get; set; }
    public decimal ExchRate { get; set; }
}

/// <summary>
/// Uses public fields instead of properties. Both the Web API JSON formatter and XmlSerializer read
/// public fields by default, so it still travels like the property-based classes.
/// </summary>
public class ORDER_INFO
{
    public string SQL_UPLOAD_DATE;
    public string SQL_TRANS_ID;
    public string ORDER_SRNO;
    public string SQL_UPLOAD_DATE_NEW;
}

public class OrderResponse
{
    public string ORDER_SRNO { get; set; }
    public string STATUS { get; set; }
}

public class PacketResponse
{
    public string PACKET_NO { get; set; }
    public string INT_STAGE { get; set; }
    public string STATUS { get; set; }
}

public class PERFORMA_ORDER_INFO
{
    public string PACKET_NO;
    public string REJECT_REASON;
}

/// <summary>
/// Mirrors one user record. The date fields are nullable so a missing birth, registration,
/// activation, expiry or reminder date can be represented, while the integer flags fall back to 0
/// when not set.
/// </summary>
public class UserDataView
{
    public int ROWNO;
    public int USER_ID;
    public int MEMBER_TYPE;
    public string USER_NAME;
    public string PASSWORD;
    public string FIRST_NAME;
    public string MIDDLE_NAME;
    public string LAST_NAME;
    public string DISPLAY_NAME;
    public Nullable<DateTime> BIRTH_DATE;
    public string ADDRESS_1;
    public string ADDRESS_2;
    public string ADDRESS_3;
    public string CITY;
    public string STATE;
    public string COUNTRY;
    public string PIN_CODE;
    public string ISD_CODE;
    public string STD_CODE;
    public string PHONE_NO_1;
    public string PHONE_NO_2;
    public string MOBILE_NO;
    public string FAX_NO;
    public string EMAIL_ID;
    public string PREF_SHIP_AGENT;
    public string COMPANY_NAME;
    public string COMPANY_TYPE;
    public string COMPANY_DESC;
    public string WEBSITE;
    public int WHOLE_SELLER;
    public int JEWELLERY_MFG;
    public int POLISHED_DIST;
    public int END_USER;
    public int RETAILER;
    public int OTHER;
    public string PAN_NO;
    public string UNIQUE_IDENTITY_NO;
    public string INCOME_TAX_NO;
    public string BUSINESS_REG_NO;
    public string BANK_MARKET_REF_1;
    public string BANK_MARKET_REF_2;
    public string BANK_MARKET_REF_3;
    public string PERSON_NAME_1;
    public string PERSON_NAME_2;
    public string PERSON_NAME_3;
    public Nullable<DateTime> REG_DATE;
    public Nullable<DateTime> ACTIVATE_DATE;
    public Nullable<DateTime> EXPIRE_DATE;
    public Nullable<DateTime> REF_REMIND_DATE;
    public int STATUS;
    public string SQL_PARTY_SEQ;
    public int GROUP_ID;
    public string TERMS;
    public string USER_TYPE;
    public string SKYPE_ID;
    public string FACEBOOK_ID;
    public string QQ_ID;
    public string TWITTER_ID;
    public string LINKEDIN_ID;
    public string RAPNET_ID;
    public string IDEX_ONLINE_ID;
    public string DIAMOND_WORLD_ID;
    public string SOCIAL_SECURITY_NO;
    public string PASSPORT_NO;
    public int KEEP_ME_UPDATED;
    public int TRANSTYPE;
    public string HOLD_DURATION;
    public int SEND_ME_STOCK;
    public long SALESMAN_CODE;
    public string HOLD_TYPE;
    public string DESCRIPTION;
    public long OLD_SALESMAN_CODE;
    public string REMARKS;
    public string SALESMAN_NAME;
    public long SALESMAN_PARTY_CODE;
    public string SOURCE_OF_REG;
}

public class UserResponse
{
    public string SQL_PARTY_SEQ { get; set; }
    public string USER_ID { get; set; }
    public string STATUS { get; set; }
}

public class AIPriceController : ApiController
{

    /// <summary>
    /// Read once when the type is first used and shared by every request. The non-CN read and both
    /// non-CN update actions use this database.
    /// </summary>
    static string FtsaleConnectionString = System.Configuration.ConfigurationManager.AppSettings["FtsaleConnectionString"];
    /// <summary>
    /// Used only by the two actions whose names end in CN. If the key is missing the value is null,
    /// and opening a connection with it fails inside the calling action's try block.
    /// </summary>
    static string CNconnectionString = System.Configuration.ConfigurationManager.AppSettings["CNconnectionString"];


    // GET api/<controller>
    public IEnumerable<string> Get()
    {
        return new string[] { "value1", "value2" };
    }    

    // The user name and password must be a user's in USER_MAS, as the other Web API controllers check them.
    private static bool IsUser(string UserName, string Password)
    {
        // A null table or a table with no rows counts as a failed check.
        DataTable dt = new UtilityMember().CheckUser(UserName, Password);
        return dt != null && dt.Rows.Count > 0;
    }

    // GET api/<controller>/5
    public string Get(int id)
    {
        return "value";
    }

    /// <summary>
    /// Returns stone rows for AI pricing from the FtsaleConnectionString database. A failed login,
    /// an empty result and an exception all come back as a STOCKLIST with zero records and an empty
    /// list, so callers must read Msg ("Invalid UserName or Password", "NO-DATA" or the exception
    /// text) to tell them apart.
    /// </summary>
    [HttpPost]
    public STOCKLIST SP_GET_STONE_FOR_AI_PRICE([FromBody]APIPRICE ObjWS)
    {
        STOCKLIST response = new STOCKLIST();
        List<STOCK_RESPONSE> listResponse = new List<STOCK_RESPONSE>();
        try
        {
            // The checks short-circuit, so IsUser only queries the database when both values are
            // non-empty. A null request body throws NullReferenceException here, which the catch
            // below turns into Msg.
            if (ObjWS.UserName == "" || ObjWS.UserName == null || ObjWS.Password == "" || ObjWS.Password == null || !IsUser(ObjWS.UserName, ObjWS.Password))
            {
                response.iTotalRecords = 0;
                response.Data = listResponse;
                response.Msg = "Invalid UserName or Password";
                return response;
            }

            // The argument is chosen per call. For PRICE_STAGE "A" the text gets "@PRICE_STAGE
            // =@PriceStage" and @PriceStage is bound to "A"; for "" it gets the literal
            // "@PRICE_STAGE  = null". For null, the test against "" passes, so the parameter form
            // is used and it is bound to "". IS_CROSS_CHECK follows the same rule, with 0 as its
            // literal.
            String PRICE_STAGE = ObjWS.PRICE_STAGE != "" ? "@PRICE_STAGE =@PriceStage" : "@PRICE_STAGE  = null";
            String IS_CROSS_CHECK = ObjWS.IS_CROSS_CHECK != "" ? "@IS_CROSS_CHECK =@IsCrossCheck" : "@IS_CROSS_CHECK  = 0";
            // The text has no EXEC, which T-SQL only allows when the procedure call is the first
            // statement of the batch. Anything placed before it would require adding EXEC.
            String strSQL = "SP_GET_STONE_FOR_AI_PRICE  @PENDING_AI_PRICE_ONLY=@PendingAiPriceOnly," + PRICE_STAGE + ", " + IS_CROSS_CHECK + "";
            // All three parameters are sent even when the text uses a literal instead; an
            // unreferenced parameter is accepted. PENDING_AI_PRICE_ONLY is bound as DBNull when
            // null, unlike the other two, which become "".
            SqlParameter[] parameters = new SqlParameter[]
            {
                new SqlParameter("@PendingAiPriceOnly", (object)ObjWS.PENDING_AI_PRICE_ONLY ?? DBNull.Value),
                new SqlParameter("@PriceStage", ObjWS.PRICE_STAGE ?? ""),
                new SqlParameter("@IsCrossCheck", ObjWS.IS_CROSS_CHECK ?? "")
            };
            // This overload has no catch of its own, so database errors reach the catch below and
            // end up in Msg.
            DataTable dataTable = GetTable1(strSQL, FtsaleConnectionString, parameters);
            if (dataTable != null && dataTable.Rows.Count > 0)
            {
                // Each row becomes one STOCK_RESPONSE with every value converted to a string.
                // DBNull values become "" through Convert.ToString, but a column the procedure
                // does not return throws ArgumentException and fails the whole call.
                listResponse = (from dr in dataTable.Rows.Cast<DataRow>()
                                select new STOCK_RESPONSE()
                                {
                                    VPACKET_NO = Convert.ToString(dr["VPACKET_NO"]),
                                    WGT = Convert.ToString(dr["WGT"]),
                                    SHAPE = Convert.ToString(dr["SHAPE"]),
                                    COLOR = Convert.ToString(dr["COLOR"]),
                                    PURITY = Convert.ToString(dr["PURITY"]),
                                    CUT = Convert.ToString(dr["CUT"]),
                                    MFG_CUT = Convert.ToString(dr["MFG_CUT"]),
                                    POLISH = Convert.ToString(dr["POLISH"]),
                                    SYMM = Convert.ToString(dr["SYMM"]),
                                    FLS = Convert.ToString(dr["FLS"]),
                                    LAB = Convert.ToString(dr["LAB"]),
                                    TYPE2_CERT = Convert.ToString(dr["TYPE2_CERT"]),
                                    SHADE = Convert.ToString(dr["SHADE"]),
                                    FLS_COLOR = Convert.ToString(dr["FLS_COLOR"]),
                                    RATE = Convert.ToString(dr["RATE"]),
                                    LENGTH = Convert.ToString(dr["LENGTH"]),
                                    WIDTH = Convert.ToString(dr["WIDTH"]),
                                    DEPTH = Convert.ToString(dr["DEPTH"]),
                                    DEPTH_PER = Convert.ToString(dr["DEPTH_PER"]),
                                    TABLE_PER = Convert.ToString(dr["TABLE_PER"]),
                                    RATIO = Convert.ToString(dr["RATIO"]),
                                    CN = Convert.ToString(dr["CN"]),
                                    SN = Convert.ToString(dr["SN"]),
                                    CW = Convert.ToString(dr["CW"]),
                                    SW = Convert.ToString(dr["SW"]),
                                    TO = Convert.ToString(dr["TO"]),
                                    PO = Convert.ToString(dr["PO"]),
                                    CO = Convert.ToString(dr["CO"]),
                                    CROWN_ANGLE = Convert.ToString(dr["CROWN_ANGLE"]),
                                    CROWN_HEIGHT = Convert.ToString(dr["CROWN_HEIGHT"]),
                                    PAVILLION_ANGLE = Convert.ToString(dr["PAVILLION_ANGLE"]),
                                    PAVILLION_HEIGHT = Convert.ToString(dr["PAVILLION_HEIGHT"]),
                                    GIRDLE = Convert.ToString(dr["GIRDLE"]),
                                    BRILLIANCY = Convert.ToString(dr["BRILLIANCY"]),
                                    EYE_CLEAN = Convert.ToString(dr["EYE_CLEAN"]),
                                    HA = Convert.ToString(dr["HA"]),
                                    MILKY = Convert.ToString(dr["MILKY"]),
                                    SURFACE_GRAINING = Convert.ToString(dr["SURFACE_GRAINING"]),
                                    INTERNAL_GRAINING = Convert.ToString(dr["INTERNAL_GRAINING"]),
                                    CULET = Convert.ToString(dr["CULET"]),
                                    REPORT_COMMENTS = Convert.ToString(dr["REPORT_COMMENTS"]),
                                    KEY_TO_SYMBOLS = Convert.ToString(dr["KEY_TO_SYMBOLS"]),
                                    REPORT_NO = Convert.ToString(dr["REPORT_NO"]),
                                    REPORT_DATE = Convert.ToString(dr["REPORT_DATE"]),
                                    AI_DISC_PER = Convert.ToString(dr["AI_DISC_PER"]),
                                    AI_AD_RATE = Convert.ToString(dr["AI_AD_RATE"]),
                                    AI_PRICE_TIME = Convert.ToString(dr["AI_PRICE_TIME"]),
                                    INV_DET_SEQ = Convert.ToString(dr["INV_DET_SEQ"]),
                                    NEW_DATE = Convert.ToString(dr["NEW_DATE"]),
                                    EFFECT_DATE = Convert.ToString(dr["EFFECT_DATE"]),
                                    DISC_PER = Convert.ToString(dr["DISC_PER"])
                                }).ToList();
               
                // The count is simply the number of rows returned; no paging is applied.
                response.iTotalRecords = dataTable.Rows.Count;
                response.Data = listResponse;
                response.Msg = "Success";
            }
            else
            {             
                response.iTotalRecords = 0;
                response.Data = listResponse;
                response.Msg = "NO-DATA";
            }
        }
        catch (Exception ex)
        {
            // Data is still set to the list built so far, which is empty unless the exception came
            // after the mapping.
            response.iTotalRecords = 0;
            response.Data = listResponse;
            response.Msg = ex.Message.ToString();

        }
        return response;
    }


    /// <summary>
    /// Writes one AI discount and rate for a single INV_DET_SEQ to the FtsaleConnectionString
    /// database. The result is the string "SUCCESS", the login message or an exception message.
    /// </summary>
    [HttpPost]
    public string SP_UPDATE_AI_PRICE([FromBody]UPDATEPRICE objWS)
    {
        PribevioSqlDB FsSqlDBobj = new PribevioSqlDB();
        try
        {
            if (objWS.UserName == "" || objWS.UserName == null || objWS.Password == "" || objWS.Password == null || !IsUser(objWS.UserName, objWS.Password))
            {              
                return "Invalid UserName or Password";
            }


            String strSQL = "EXEC SP_UPDATE_AI_PRICE @INV_DET_SEQ=@InvDetSeq,@AI_DISC_PER=@AiDiscPer,@AI_AD_RATE=@AiAdRate";
            // INV_DET_SEQ is an int, so a request that omits it sends "0". Null discount or rate
            // strings are sent as "".
            SqlParameter[] parameters = new SqlParameter[]
            {
                new SqlParameter("@InvDetSeq", objWS.INV_DET_SEQ.ToString()),
                new SqlParameter("@AiDiscPer", objWS.AI_DISC_PER ?? ""),
                new SqlParameter("@AiAdRate", objWS.AI_AD_RATE ?? "")
            };
            // The private overload rethrows, so "SUCCESS" is only reached when the procedure ran
            // without error. The number of rows it changed is not checked.
            ExecuteQuary(strSQL, FtsaleConnectionString, parameters);
        }
        catch (Exception ex)
        {
            return ex.Message.ToString();

        }
        return "SUCCESS";
    }

    /// <summary>
    /// Bulk form of SP_UPDATE_AI_PRICE: every posted item is sent in one XML document, in one
    /// procedure call.
    /// </summary>
    [HttpPost]
    public string SP_UPDATE_AI_PRICE_NEW([FromBody]AIPRICEUPDATE objWS)
    {
        PribevioSqlDB FsSqlDBobj = new PribevioSqlDB();
        try
        {

            if (objWS.UserName == "" || objWS.UserName == null || objWS.Password == "" || objWS.Password == null || !IsUser(objWS.UserName, objWS.Password))
            {
                return "Invalid UserName or Password";
            }

            // The null test comes first so Count() is never called on a null list. An empty list
            // is answered without touching the database.
            if (objWS.UPDATEPRICE == null || objWS.UPDATEPRICE.Count() == 0)
            {
                return "No Data";
            }

            // XmlSerializer renders the list as an ArrayOfMULTIAIUPDATE root with one
            // MULTIAIUPDATE element per item. Inside each item, INV_DET_SEQ, AI_DISC_PER and
            // AI_AD_RATE appear as child elements, and a null string field is left out.
            XmlDocument xmldoc = ConvertToXml((objWS.UPDATEPRICE));
            // Only the inner elements are kept and rewrapped. Two items give
            // <DocumentElement><AIPrice><MULTIAIUPDATE>…</MULTIAIUPDATE><MULTIAIUPDATE>…</MULTIAIUPDATE></AIPrice></DocumentElement>,
            // which is the shape the procedure receives.
            string Xml = "<DocumentElement><AIPrice>" + xmldoc.DocumentElement.InnerXml + "</AIPrice></DocumentElement>";
            String str = "EXEC SP_UPDATE_AI_PRICE_NEW @XML=@XmlData";
            SqlParameter[] parameters = new SqlParameter[] { new SqlParameter("@XmlData", Xml) };
            ExecuteQuary(str, FtsaleConnectionString, parameters);
        }
        catch (Exception ex)
        {        

            return ex.Message.ToString();

        }
        return "SUCCESS";
    }

    /// <summary>
    /// Read action for the CNconnectionString database, filtered by status, size range, date range
    /// and COMP_NO. It returns the same STOCKLIST shape and messages as SP_GET_STONE_FOR_AI_PRICE.
    /// </summary>
    [HttpPost]
    public STOCKLIST SP_GET_STONE_FOR_AI_PRICE_CN([FromBody]APIPRICECN ObjWS)
    {
        STOCKLIST response = new STOCKLIST();
        List<STOCK_RESPONSE> listResponse = new List<STOCK_RESPONSE>();
        PribevioSqlDB FsSqlDBobj = new PribevioSqlDB();
        try
        {
            if (ObjWS.UserName == "" || ObjWS.UserName == null || ObjWS.Password == "" || ObjWS.Password == null || !IsUser(ObjWS.UserName, ObjWS.Password))
            {
                response.iTotalRecords = 0;
                response.Data = listResponse;
                response.Msg = "Invalid UserName or Password";
                return response;
            }

            // STATUS is only compared with "", so a null STATUS uses the parameter form and is
            // bound to "", as in the other read action.
            String STATUS = ObjWS.STATUS != "" ? "@STATUS  =@Status" : "@STATUS  = null";
            // The dates and sizes treat "", null and the literal text "null" alike and send a SQL
            // null. So a client that writes the word null in JSON or as a string gets no filter.
            String FROM_DATE = ObjWS.FROM_DATE != "" && ObjWS.FROM_DATE != "null" && ObjWS.FROM_DATE != null ? "@FROM_DATE =@FromDate" : "@FROM_DATE = null ";
            String TO_DATE = ObjWS.TO_DATE != "" && ObjWS.TO_DATE != "null" && ObjWS.TO_DATE != null ? "@TO_DATE =@ToDate" : "@TO_DATE  = null ";
            String FROM_SIZE = ObjWS.FROM_SIZE != "" && ObjWS.FROM_SIZE != "null" && ObjWS.FROM_SIZE != null ? "@FROM_SIZE  =@FromSize" : "@FROM_SIZE  = null ";
            String TO_SIZE = ObjWS.TO_SIZE != "" && ObjWS.TO_SIZE != "null" && ObjWS.TO_SIZE != null ? "@TO_SIZE  =@ToSize" : "@TO_SIZE  = null ";

            // The order of the named arguments does not matter to SQL Server. @COMP_NO is always
            // bound, never written as a literal.
            String strSQL = "EXEC SP_GET_FOR_AI_DISCOUNT " + STATUS + "," + FROM_SIZE + "," + TO_SIZE + "," + FROM_DATE + "," + TO_DATE + ",@COMP_NO = @CompNo";
            // COMP_NO is sent as DBNull when absent; the other filters fall back to "", though
            // that value is only used when the text references it.
            SqlParameter[] parameters = new SqlParameter[]
            {
                new SqlParameter("@Status", ObjWS.STATUS ?? ""),
                new SqlParameter("@FromDate", ObjWS.FROM_DATE ?? ""),
                new SqlParameter("@ToDate", ObjWS.TO_DATE ?? ""),
                new SqlParameter("@FromSize", ObjWS.FROM_SIZE ?? ""),
                new SqlParameter("@ToSize", ObjWS.TO_SIZE ?? ""),
                new SqlParameter("@CompNo", (object)ObjWS.COMP_NO ?? DBNull.Value)
            };
            DataTable dataTable = GetTable1(strSQL, CNconnectionString, parameters);
            if (dataTable != null && dataTable.Rows.Count > 0)
            {
                // Same mapping as the non-CN read, except that CERT_COUNT replaces NEW_DATE,
                // EFFECT_DATE and DISC_PER. This procedure must therefore return that set of
                // columns.
                listResponse = (from dr in dataTable.Rows.Cast<DataRow>()
                                select new STOCK_RESPONSE()
                                {
                                    VPACKET_NO = Convert.ToString(dr["VPACKET_NO"]),
                                    WGT = Convert.ToString(dr["WGT"]),
                                    SHAPE = Convert.ToString(dr["SHAPE"]),
                                    COLOR = Convert.ToString(dr["COLOR"]),
                                    PURITY = Convert.ToString(dr["PURITY"]),
                                    CUT = Convert.ToString(dr["CUT"]),
                                    MFG_CUT = Convert.ToString(dr["MFG_CUT"]),
                                    POLISH = Convert.ToString(dr["POLISH"]),
                                    SYMM = Convert.ToString(dr["SYMM"]),
                                    FLS = Convert.ToString(dr["FLS"]),
                                    LAB = Convert.ToString(dr["LAB"]),
                                    TYPE2_CERT = Convert.ToString(dr["TYPE2_CERT"]),
                                    SHADE = Convert.ToString(dr["SHADE"]),
                                    FLS_COLOR = Convert.ToString(dr["FLS_COLOR"]),
                                    RATE = Convert.ToString(dr["RATE"]),
                                    LENGTH = Convert.ToString(dr["LENGTH"]),
                                    WIDTH = Convert.ToString(dr["WIDTH"]),
                                    DEPTH = Convert.ToString(dr["DEPTH"]),
                                    DEPTH_PER = Convert.ToString(dr["DEPTH_PER"]),
                                    TABLE_PER = Convert.ToString(dr["TABLE_PER"]),
                                    RATIO = Convert.ToString(dr["RATIO"]),
                                    CN = Convert.ToString(dr["CN"]),
                                    SN = Convert.ToString(dr["SN"]),
                                    CW = Convert.ToString(dr["CW"]),
                                    SW = Convert.ToString(dr["SW"]),
                                    TO = Convert.ToString(dr["TO"]),
                                    PO = Convert.ToString(dr["PO"]),
                                    CO = Convert.ToString(dr["CO"]),
                                    CROWN_ANGLE = Convert.ToString(dr["CROWN_ANGLE"]),
                                    CROWN_HEIGHT = Convert.ToString(dr["CROWN_HEIGHT"]),
                                    PAVILLION_ANGLE = Convert.ToString(dr["PAVILLION_ANGLE"]),
                                    PAVILLION_HEIGHT = Convert.ToString(dr["PAVILLION_HEIGHT"]),
                                    GIRDLE = Convert.ToString(dr["GIRDLE"]),
                                    BRILLIANCY = Convert.ToString(dr["BRILLIANCY"]),
                                    EYE_CLEAN = Convert.ToString(dr["EYE_CLEAN"]),
                                    HA = Convert.ToString(dr["HA"]),
                                    MILKY = Convert.ToString(dr["MILKY"]),
                                    SURFACE_GRAINING = Convert.ToString(dr["SURFACE_GRAINING"]),
                                    INTERNAL_GRAINING = Convert.ToString(dr["INTERNAL_GRAINING"]),
                                    CULET = Convert.ToString(dr["CULET"]),
                                    REPORT_COMMENTS = Convert.ToString(dr["REPORT_COMMENTS"]),
                                    KEY_TO_SYMBOLS = Convert.ToString(dr["KEY_TO_SYMBOLS"]),
                                    REPORT_NO = Convert.ToString(dr["REPORT_NO"]),
                                    REPORT_DATE = Convert.ToString(dr["REPORT_DATE"]),
                                    AI_DISC_PER = Convert.ToString(dr["AI_DISC_PER"]),
                                    AI_AD_RATE = Convert.ToString(dr["AI_AD_RATE"]),
                                    AI_PRICE_TIME = Convert.ToString(dr["AI_PRICE_TIME"]),
                                    INV_DET_SEQ = Convert.ToString(dr["INV_DET_SEQ"]),
                                    CERT_COUNT = Convert.ToString(dr["CERT_COUNT"])
                                }).ToList();

                response.iTotalRecords = dataTable.Rows.Count;
                response.Data = listResponse;
                response.Msg = "Success";
            }
            else
            {
                response.iTotalRecords = 0;
                response.Data = listResponse;
                response.Msg = "NO-DATA";
            }
        }
        catch (Exception ex)
        {
            response.iTotalRecords = 0;
            response.Data = listResponse;
            response.Msg = ex.Message.ToString();

        }
        return response;
    }

    /// <summary>
    /// Same XML building as SP_UPDATE_AI_PRICE_NEW, but the document goes to SP_UPDATE_AI_DISCOUNT
    /// on the CNconnectionString database.
    /// </summary>
    [HttpPost]
    public string SP_UPDATE_AI_PRICE_NEW_CN([FromBody]AIPRICEUPDATE objWS)
    {
        PribevioSqlDB FsSqlDBobj = new PribevioSqlDB();
        try
        {

            if (objWS.UserName == "" || objWS.UserName == null || objWS.Password == "" || objWS.Password == null || !IsUser(objWS.UserName, objWS.Password))
            {
                return "Invalid UserName or Password";
            }

            if (objWS.UPDATEPRICE == null || objWS.UPDATEPRICE.Count() == 0)
            {
                return "No Data";
            }

            XmlDocument xmldoc = ConvertToXml((objWS.UPDATEPRICE));
            string Xml = "<DocumentElement><AIPrice>" + xmldoc.DocumentElement.InnerXml + "</AIPrice></DocumentElement>";
            String str = "EXEC SP_UPDATE_AI_DISCOUNT @XML=@XmlData";
            SqlParameter[] parameters = new SqlParameter[] { new SqlParameter("@XmlData", Xml) };
            ExecuteQuary(str, CNconnectionString, parameters);
        }
        catch (Exception ex)
        {        

            return ex.Message.ToString();

        }
        return "SUCCESS";
    }


    /// <summary>
    /// Runs a text command that returns no rows, with no time limit because CommandTimeout is 0.
    /// Unlike the overload with parameters, this one catches every exception and does not rethrow
    /// it, so the caller receives no signal of failure.
    /// </summary>
    public void ExecuteQuary(string Strque,string ConnectionString)
    {
        SqlConnection Conn = new SqlConnection(ConnectionString);        
        try
        {
            // The connection was just created, so it is always closed here and Open always runs.
            if (Conn.State != System.Data.ConnectionState.Open)
            {
                Conn.Open();
            }
                  SqlCommand myCommand = new SqlCommand(Strque, Conn);
                  myCommand.CommandTimeout = 0;
                  myCommand.ExecuteNonQuery();
        }
        catch (Exception ex)
        {
            ex.ToString();
        }
        finally
        {
            // Closing in finally releases the connection whether the command succeeded or threw.
            if (Conn.State != System.Data.ConnectionState.Closed)
            {
                Conn.Close();
            }
        }
    }

    /// <summary>
    /// Used by every update action. Exceptions are rethrown so the action can return their message.
    /// </summary>
    private void ExecuteQuary(string Strque, string ConnectionString, SqlParameter[] Parameters)
    {
        SqlConnection Conn = new SqlConnection(ConnectionString);
        try
        {
            if (Conn.State != System.Data.ConnectionState.Open)
            {
                Conn.Open();
            }
            SqlCommand myCommand = new SqlCommand(Strque, Conn);
            myCommand.CommandTimeout = 0;
            // A SqlParameter can belong to only one parameter collection at a time. Each call
            // therefore needs a newly built array, which every action here creates per request.
            myCommand.Parameters.AddRange(Parameters);
            myCommand.ExecuteNonQuery();
        }
        catch (Exception ex)
        {
            throw;
        }
        finally
        {
            if (Conn.State != System.Data.ConnectionState.Closed)
            {
                Conn.Close();
            }
        }
    }

    /// <summary>
    /// Fills a table from a text command with no time limit, closing and disposing the connection
    /// in finally.
    /// </summary>
    public static DataTable GetTable111(string Query, string ConnectionString)
    {
        DataTable dataTable = new DataTable();
        SqlConnection SqlConnectionObj = new SqlConnection(ConnectionString);
        string SelectQuery = Query;
        try
        {
            if (SqlConnectionObj.State != System.Data.ConnectionState.Open)
            {
                SqlConnectionObj.Open();
            }
            SqlCommand SqlCommandObj = new SqlCommand(SelectQuery, SqlConnectionObj);
            SqlCommandObj.CommandTimeout = 0;
            SqlCommandObj.CommandType = CommandType.Text;
            SqlCommandObj.ExecuteNonQuery();
            SqlDataAdapter sqlDataAdapter = new SqlDataAdapter(SqlCommandObj);
            sqlDataAdapter.Fill(dataTable);
        }
        catch (Exception e)
        {
            // The exception is passed on to the caller after finally has closed the connection.
            throw e;
        }
        finally
        {
            if (SqlConnectionObj.State != System.Data.ConnectionState.Closed)
            {
                SqlConnectionObj.Close();
            }

            if (SqlConnectionObj != null)
            {
                SqlConnectionObj.Dispose();
            }

        }
        return dataTable;
    }

    /// <summary>
    /// Fills a table from a text command with no parameters, allowing up to 1000 seconds for it to
    /// run.
    /// </summary>
    public static DataTable GetTable1(string strSql, string ConnectionString)
    {
        DataTable dsReturntable = new DataTable();
        SqlDataAdapter da;
        SqlConnection FsSqlConnection = new SqlConnection(ConnectionString);
        try
        {
            if (FsSqlConnection.State != ConnectionState.Open)
            {
                FsSqlConnection.Open();
            }
            SqlCommand SqlCommandObj1 = new SqlCommand(strSql, FsSqlConnection);
            SqlCommandObj1.CommandTimeout = 1000;
            da = new SqlDataAdapter(SqlCommandObj1);
            da.Fill(dsReturntable);
            da.Dispose();

            // Returning inside try still runs the finally block, so the connection is closed and
            // disposed before the caller gets the table.
            return dsReturntable;
        }
        catch (Exception ex)
        {
            throw ex;
        }
        finally
        {
            if (FsSqlConnection.State != System.Data.ConnectionState.Closed)
            {
                FsSqlConnection.Close();
            }

            if (FsSqlConnection != null)
            {
                FsSqlConnection.Dispose();
            }
        }

    }

    /// <summary>
    /// Used by both read actions. There is no catch, so any database or timeout error goes straight
    /// to the caller after finally has closed and disposed the connection.
    /// </summary>
    private static DataTable GetTable1(string strSql, string ConnectionString, SqlParameter[] Parameters)
    {
        DataTable dsReturntable = new DataTable();
        SqlDataAdapter da;
        SqlConnection FsSqlConnection = new SqlConnection(ConnectionString);
        try
        {
            if (FsSqlConnection.State != ConnectionState.Open)
            {
                FsSqlConnection.Open();
            }
            SqlCommand SqlCommandObj1 = new SqlCommand(strSql, FsSqlConnection);
            SqlCommandObj1.CommandTimeout = 1000;
            SqlCommandObj1.Parameters.AddRange(Parameters);
            da = new SqlDataAdapter(SqlCommandObj1);
            da.Fill(dsReturntable);
            da.Dispose();

            return dsReturntable;
        }
        finally
        {
            if (FsSqlConnection.State != System.Data.ConnectionState.Closed)
            {
                FsSqlConnection.Close();
            }

            // Dispose runs even after Close; calling it on an already closed connection is
            // harmless.
            FsSqlConnection.Dispose();
        }
    }


    /// <summary>
    /// Serializes any object with XmlSerializer into an in-memory stream and loads it as an
    /// XmlDocument. The update actions use only its DocumentElement.
    /// </summary>
    public XmlDocument ConvertToXml(object list)
    {
        XmlDocument xmldoc = new XmlDocument();

        // The serializer is built from the runtime type, so a List<MULTIAIUPDATE> yields a root
        // named ArrayOfMULTIAIUPDATE. A type XmlSerializer cannot handle throws here, inside the
        // caller's try block.
        XmlSerializer serializer = new XmlSerializer(list.GetType());

        using (MemoryStream mStream = new MemoryStream())
        {
            serializer.Serialize(mStream, list);
            // The stream must be rewound before Load; otherwise Load would start reading at the
            // end and find no root element.
            mStream.Position = 0;
            xmldoc.Load(mStream);

            return xmldoc;
        }
    }


    // POST api/<controller>
    public void Post([FromBody]string value)
    {
    }

    // PUT api/<controller>/5
    public void Put(int id, [FromBody]string value)
    {
    }

    // DELETE api/<controller>/5
    public void Delete(int id)
    {
    }



}




/// <summary>
/// Response envelope for both read actions. iTotalRecords always equals the number of items in
/// Data, and Msg carries the outcome text.
/// </summary>
public class STOCKLIST
{

    public List<STOCK_RESPONSE> Data { get; set; }
    public int iTotalRecords { get; set; }
    public string Msg { get; set; }
}

/// <summary>
/// Request body for SP_GET_STONE_FOR_AI_PRICE. An empty PRICE_STAGE or IS_CROSS_CHECK selects the
/// literal default in the SQL text.
/// </summary>
public class APIPRICE
{

    public string UserName;
    public string Password;
    public string PENDING_AI_PRICE_ONLY;
    public string PRICE_STAGE;
    public string IS_CROSS_CHECK;

}

/// <summary>
/// Request body for SP_GET_STONE_FOR_AI_PRICE_CN. The sizes and dates stay strings and are passed
/// to the procedure as text, so their format is whatever the procedure accepts.
/// </summary>
public class APIPRICECN
{
    public String UserName;
    public String Password;
    public String FROM_SIZE;
    public String TO_SIZE;
    public String FROM_DATE;
    public String TO_DATE;
    public String STATUS;
    public String COMP_NO;
}

/// <summary>
/// Request body for the single-row update. An omitted INV_DET_SEQ arrives as 0.
/// </summary>
public class UPDATEPRICE
{
    public string UserName;
    public String Password;
    public int INV_DET_SEQ;
    public String AI_DISC_PER;
    public String AI_AD_RATE;
}

/// <summary>
/// Request body for both bulk updates. A null or empty UPDATEPRICE list makes the action return "No
/// Data".
/// </summary>
public class AIPRICEUPDATE
{
    public string UserName;
    public string Password;
    public List<MULTIAIUPDATE> UPDATEPRICE;
}

/// <summary>
/// One item of a bulk update. The field names become the XML element names the procedures read, so
/// renaming a field changes the XML they receive.
/// </summary>
public class MULTIAIUPDATE
{
    public int INV_DET_SEQ;
    public String AI_DISC_PER;
    public String AI_AD_RATE;
}
