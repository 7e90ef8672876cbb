/*
 * Token-checked service operations for sales tools (rap policy, stone removal, customer approval,
 * profile photos, pass-through lookups), followed by the plain data types used in JSON requests
 * and answers. Most operations follow the same path. CloudService.CheckToken turns the Token into
 * a user id, and the operation answers "Login Again" when that id is zero or less. It then hands
 * the work to CloudService, DataQuery or JqueryPageMethod, or runs SQL text through a fresh
 * PribevioSqlDB, and turns returned DataTables into JSON strings. Most exceptions are caught and
 * become short status strings such as "Fail", "FAIL" or "NO-DATA" instead of reaching the client.
 * The operations share no state; each creates its own database object per call.
 */
using System;
using System.IO;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Web.Http;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.ServiceModel.Activation;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Web.Script.Serialization;
using Amazon;
using Amazon.S3;
using Amazon.S3.Transfer;

using MainWebsite;
using MainWebsite.CloudService;
using MainWebsite.DataClass;
using MainWebsite.Page_Class;
using CloudService = MainWebsite.CloudService;

public partial class FineRestService : IFineRestService
{
    string WebsiteName = "www.shop.example";

    /// <summary>
    /// Doubles every single quote so the value stays one literal when concatenated between quotes
    /// in SQL text; for example, it's becomes it''s. A null input returns null, which concatenates
    /// as empty text.
    /// </summary>
    private static string QuoteEscape(string value)
    {
        return value == null ? null : value.Replace("'", "''");
    }

    // The token owner's USER_TYPE, read with a parameter.
    private static string UserTypeOf(int userId)
    {
        // A user id with no USER_MAS row makes Rows[0] throw. Both callers run this inside their
        // try block, so they answer "FAIL".
        PribevioSqlDB SqlDB = new PribevioSqlDB();
        SqlDB.Prepare("SELECT USER_TYPE FROM USER_MAS WHERE USER_ID=@USER_ID", CType.SQL);
        SqlDB.AddCmdParameter("@USER_ID", DType.Int, userId);
        return Convert.ToString(SqlDB.ExecuteCommandDataReturn().Rows[0][0]);
    }

    public string CountStock(string WhereCondi)
    {
        // Forwards the condition text unchanged and returns JqueryPageMethod's answer as is.
        return JqueryPageMethod.CountStock(WhereCondi);
    }

    public string FmTerms(string Token)
    {
        PribevioSqlDB SqlDB = new PribevioSqlDB();
        string retMsg = "";

        // A result of zero or less means the token was not accepted. The caller then gets the
        // fixed text "Login Again" and no data.
        int UserID = CloudService.CloudService.CheckToken(Token);
        if (UserID <= 0)
        {
            return "Login Again";
        }

        // The terms are looked up for the token owner's own id, so the answer depends only on who
        // holds the token.
        DataTable dt = DataQuery.FMTerms(Convert.ToString(UserID));
        retMsg = DataTableToJSONWithStringBuilder(dt);
        return retMsg;
    }

    public string SaveRapnetRemoveStone(string PacketNo, int status, string Token)
    {
        string retMessages = string.Empty;

        int UserID = CloudService.CloudService.CheckToken(Token);
        if (UserID <= 0)
        {
            return "Login Again";
        }

        PribevioSqlDB SqlDB = new PribevioSqlDB();
        try
        {
            // The status code selects the action. 0 lists every RAP_POLICY row and ignores
            // PacketNo. 1 saves a policy for the packet, 2 removes it, and any other value answers
            // "NO_RECORD".
            if (status == 0)
            {
                DataTable rapdt = null;

                string rapstr = "SELECT RAP_PACKET_NO ,RAP_REPORT_NO ,RAP_DISC_PER ,RAP_STAGE FROM RAP_POLICY";
                rapdt = SqlDB.GetData(rapstr);
                if (rapdt != null && rapdt.Rows.Count > 0)
                {
                    // Any non-empty table is returned as one string. A null or empty table gives
                    // "NO_RECORD".
                    retMessages = ConvertDataTabletoString(rapdt);
                    return retMessages;
                }
                else
                {
                    retMessages = "NO_RECORD";
                    return "NO_RECORD";
                }
            }
            else if (status == 1)
            {
                // The stored procedure runs through GetData with the quoted packet number as its
                // argument. Its table is discarded, so "Success" only means that no exception was
                // raised.
                SqlDB.GetData("SaveRapnetPolicy '" + QuoteEscape(PacketNo) + "'");
                retMessages = "Success";
                return "Success";
            }
            else if (status == 2)
            {
                // The delete and the update run as two separate statements in this order. If the
                // second one throws, the first has already taken effect and the caller still gets
                // "Fail".
                SqlDB.ExecuteQuary("DELETE FROM RAP_POLICY WHERE RAP_PACKET_NO='" + QuoteEscape(PacketNo) + "'");
                SqlDB.ExecuteQuary("UPDATE STOCK SET RAP_STOCK_DATE=NULL WHERE PACKET_NO='" + QuoteEscape(PacketNo) + "'");
                retMessages = "Success";
                return "Success";
            }
            else
            {
                retMessages = "NO_RECORD";
                return retMessages;
            }
        }
        catch (Exception ex)
        {
            // Every database error in any branch becomes the fixed text "Fail".
            return "Fail";
        }
    }

    public string RemoveUploadData(string Token, string PACKET_NO, int HOURS, string FROMREMOVE, int REMOVEFROMWEBSITE, string COMMENT, int SEQ_NO, string PERFORM)
    {
        string retMessages = string.Empty;

        int UserID = CloudService.CloudService.CheckToken(Token);
        if (UserID <= 0)
        {
            return "Login Again";
        }

        // Every argument is passed on together with the resolved user id, and CloudService's
        // answer text is returned unchanged.
        retMessages = CloudService.CloudService.RemoveUploadData(UserID, PACKET_NO, HOURS, FROMREMOVE, REMOVEFROMWEBSITE, COMMENT, SEQ_NO, PERFORM);
        return retMessages;
    }

    public string GetStoneDetailForRemoveStone(string Token, string TYPEDATA)
    {
        string retMessages = string.Empty;

        int UserID = CloudService.CloudService.CheckToken(Token);
        if (UserID <= 0)
        {
            return "Login Again";
        }
        // TYPEDATA is passed through with the caller's id, and the resulting table is returned as
        // JSON.
        DataTable dt = CloudService.CloudService.GetStoneDetailForRemoveStone(UserID, TYPEDATA);
        retMessages = DataTableToJSONWithStringBuilder(dt);
        return retMessages;
    }

    public string GetPacketDetailForRemove(string Token, string PACKETNO)
    {
        string retMessages = string.Empty;
        string returnStr = string.Empty;
        string Data2 = string.Empty;

        int UserID = CloudService.CloudService.CheckToken(Token);
        if (UserID <= 0)
        {
            return "Login Again";
        }

        // The code expects a DataSet with at least two tables. Table 0 becomes Data1 and table 1
        // becomes Data2.
        DataSet ds = CloudService.CloudService.GetPacketDetail(UserID, PACKETNO);
        if (ds != null)
        {
            // An empty table leaves its part as an empty string rather than an empty JSON array.
            if (ds.Tables[0].Rows.Count > 0)
            {
                retMessages = DataTableToJSONWithStringBuilder(ds.Tables[0]);
            }
            if (ds.Tables[1].Rows.Count > 0)
            {
                Data2 = DataTableToJSONWithStringBuilder(ds.Tables[1]);
            }

            // Both parts are already JSON text and are serialized a second time inside an object.
            // The client receives {"Data1":"[...]","Data2":"[...]"} and must parse each inner
            // string again.
            var data1 = new { Data1 = retMessages, Data2 = Data2 };

            System.Web.Script.Serialization.JavaScriptSerializer serializer = new System.Web.Script.Serialization.JavaScriptSerializer();
            returnStr = serializer.Serialize(data1);
            return returnStr;
        }
        else
        {
            // A null DataSet gives "NO_RECORD". Two empty tables still return the object, with
            // both parts empty.
            return "NO_RECORD";
        }
    }

    public string GetFmCost(string Token, string PacketNO, string Brand)
    {
        PribevioSqlDB SqlDB = new PribevioSqlDB();
        string Msg = "";
        int UserID = CloudService.CloudService.CheckToken(Token);
        if (UserID <= 0)
        {
            return "Login Again";
        }

        // The token only has to be valid; the cost comes from PacketNO and Brand alone.
        Msg = DataQuery.GetFmCostNew(PacketNO, Brand);
        return Msg;
    }

    public string GetCustomersTempApprove(string Token, string Start, string Stop)
    {
        DataTable dt = null;
        string result = string.Empty;
        string[] dirsname = null;
        try
        {
            int UserID = CloudService.CloudService.CheckToken(Token);
            if (UserID <= 0)
            {
                return "Login Again";
            }
            else
            {
                PribevioSqlDB sqldb = new PribevioSqlDB();
                // Users with STATUS 0 are numbered by ascending USER_ID, and Start and Stop select
                // an inclusive range of those numbers. For example, Start 1 and Stop 20 picks the
                // first twenty, which are then returned in descending USER_ID order. int.Parse
                // throws on non-numeric text, which the catch turns into "FAIL". The PASSWORD
                // column is always an empty string.
                string data = "Select * from" +
               "(select U.USER_ID,U.USER_NAME,U.COMPANY_NAME,U.FIRST_NAME +  ' ' + U.LAST_NAME AS NAME,'' AS PASSWORD,U.CITY,U.STATE,U.COUNTRY,M.DESCRIPTION,U.USER_TYPE,U.REG_DATE," +
               "ROW_NUMBER() OVER (Order by U.USER_ID) AS RowNumber " +
               "from USER_MAS U LEFT JOIN MEMBER_MAS M ON M.MEMBER_NO = U.MEMBER_TYPE where U.STATUS = 0)a " +
               "where a.RowNumber between " + int.Parse(Start) + " and " + int.Parse(Stop) + " ORDER BY a.USER_ID desc";
                dt = sqldb.GetData(data);

                if (dt != null && dt.Rows.Count > 0)
                {
                    // Each row becomes a list of strings in column order, so the client gets
                    // headers plus string rows. A DBNull cell becomes an empty string.
                    string[] columnNames = dt.Columns.Cast<DataColumn>().Select(x => x.ColumnName).ToArray();
                    List<DataRow> dataRows = dt.Rows.Cast<DataRow>().ToList();
                    List<List<string>> outerlist = new List<List<string>>();
                    foreach (DataRow dataRow in dataRows)
                    {
                        List<string> innerList = new List<string>();
                        for (int i = 0; i < columnNames.Length; i++)
                        {
                            innerList.Add(dataRow[columnNames[i]].ToString());
                        }
                        outerlist.Add(innerList);
                    }

                    // TRecordsDisplayed and TRecords are fixed at 0, and dyanmicheader is sent as
                    // null because dirsname is never assigned.
                    var data1 = new { outerlist = outerlist, headers = columnNames, TRecordsDisplayed = 0, TRecords = 0, dyanmicheader = dirsname };
                    JavaScriptSerializer serializer = new JavaScriptSerializer();
                    result = serializer.Serialize(data1);
                    data1 = null;
                    serializer = null;
                    columnNames = null;
                    dataRows = null;
                    outerlist = null;
                }
                else
                {
                    // No matching users in the requested range gives "NO_RECORD" instead of an
                    // empty list.
                    result = "NO_RECORD";
                }
                return result;
            }
        }
        catch (Exception ex)
        {
            return "FAIL";
        }
    }

    public string getCustomerData(string Token, string UserId)
    {
        try
        {
            int UserID = CloudService.CloudService.CheckToken(Token);
            if (UserID <= 0)
            {
                return "Login Again";
            }
            // A token owner of type CUSTOMER may read only their own record, and the comparison is
            // on text. For example, owner 42 with UserId "42" passes, while "042" gets "FAIL".
            // Other user types can read any UserId.
            if (UserTypeOf(UserID) == "CUSTOMER" && UserId != UserID.ToString())
            {
                return "FAIL";
            }
            return JqueryPageMethod.getUserData(UserId);
        }
        catch (Exception ex)
        {
            return "FAIL";
        }
    }

    public string FillddlUserMaster(string Token)
    {
        try
        {
            int UserID = CloudService.CloudService.CheckToken(Token);
            if (UserID <= 0)
            {
                return "Login Again";
            }
            // The token only has to be valid; the list is the same for every caller.
            return JqueryPageMethod.FillddlUserMaster();
        }
        catch (Exception ex)
        {
            return "FAIL";
        }
    }

    public string updateUserData(string Token, string UserId, string Status, string UserType, string FMTerms, string PermissionFmStock, string SalesMan, string UserGroup, string Terms, string BidAllowed, string BuyAllowed, string QuotAllowed, string Name, string CompanyName, string EMAIL_ID)
    {
        PribevioSqlDB SqlDB = new PribevioSqlDB();
        try
        {
            int UserIDD = CloudService.CloudService.CheckToken(Token);
            if (UserIDD <= 0)
            {
                return "Login Again";
            }
            // A CUSTOMER token gets "FAIL" before anything is written.
            if (UserTypeOf(UserIDD) == "CUSTOMER")
            {
                return "FAIL";
            }
            // Every approval field of the target user is written in one UPDATE. Each value is
            // stored as quoted text exactly as the client sends it, for example Status "1".
            SqlDB.ExecuteQuary("update USER_MAS set STATUS='" + QuoteEscape(Status) + "',USER_TYPE='" + QuoteEscape(UserType) + "',FM_TERMS='" + QuoteEscape(FMTerms) + "',FM_ALLOW_STOCK='" + QuoteEscape(PermissionFmStock) + "',SALESMAN_CODE='" + QuoteEscape(SalesMan) + "',GROUP_ID='" + QuoteEscape(UserGroup) + "',TERMS='" + QuoteEscape(Terms) + "',BID_ALLOW='" + QuoteEscape(BidAllowed) + "',BUY_ALLOW='" + QuoteEscape(BuyAllowed) + "',QUOT_ALLOW='" + QuoteEscape(QuotAllowed) + "' where USER_ID='" + QuoteEscape(UserId) + "'");
            // The token owner is recorded as approver of UserId. Approving the same user again
            // adds another row.
            SqlDB.ExecuteQuary("insert into USER_APPROVED (SALESMAN_ID,USER_ID) values('" + UserIDD + "','" + QuoteEscape(UserId) + "')");

            // The salesman's name and email are read only when SalesMan parses as an int.
            // Otherwise dt stays null and the salesman mail is skipped.
            int salesManId;
            DataTable dt = int.TryParse(SalesMan, out salesManId) ? SqlDB.GetData("SELECT DISPLAY_NAME,EMAIL_ID FROM USER_MAS WHERE USER_TYPE='SALESMAN' and user_id =" + salesManId + "") : null;


            // Mails go out in order: customer, then salesman if found, then admin. The customer
            // and admin calls pass the same EMAIL_ID. A mail error lands in the catch and answers
            // "FAIL", even though the UPDATE and INSERT have already run.
            MailContext.RegistrationMailContent("Approval", "Customer", Name, CompanyName, "", EMAIL_ID, "", "");

            if (dt != null && dt.Rows.Count > 0)
            {
                MailContext.RegistrationMailContent("Approval", "SALESMAN", Name, CompanyName, dt.Rows[0]["DISPLAY_NAME"].ToString(), dt.Rows[0]["EMAIL_ID"].ToString(), "", "");
            }

            MailContext.RegistrationMailContent("Approval", "Admin", Name, CompanyName, "", EMAIL_ID, "", "");

            return "SUCCESS";
        }
        catch (Exception ex)
        {
            return "FAIL";
        }
    }

    public string FileUpload(string Token, string InputBase, string EXT)
    {
        string retMsg = "";
        PribevioSqlDB SqlDB = new PribevioSqlDB();
        try
        {
            int UserID = CloudService.CloudService.CheckToken(Token);
            if (UserID <= 0)
            {
                return "Login Again";
            }

            // The file name is built from the display name, or from first and last name joined
            // with nothing between them.
            string Name = Convert.ToString(SqlDB.ExecuteMyScalar("select ISNULL(DISPLAY_NAME,first_name+''+last_name) from user_mas where user_id=" + UserID + ""));
            string imgFolder = HttpContext.Current.Server.MapPath("~/ProfileImages/");

            string newImageName = string.Empty;

            // Spaces are removed and the extension appended; for example, "Ann Lee" with EXT "png"
            // gives AnnLee.png. An empty EXT gives AnnLee.jpg.
            if (EXT != "")
            {
                newImageName = (Convert.ToString(Name).Replace(" ", "").Replace("  ", "") + "." + EXT);
            }
            else
            {
                newImageName = (Convert.ToString(Name).Replace(" ", "").Replace("  ", "") + ".jpg");
            }

            // Text that is not valid base64 throws here, before any file is opened, and the answer
            // is "FAIL".
            byte[] bytes = Convert.FromBase64String(InputBase);
            var ms = new MemoryStream(bytes);

            // FileMode.Create replaces an existing file of the same name, so a user's new upload
            // with the same extension overwrites the earlier one.
            using (FileStream file = new FileStream(System.IO.Path.Combine(imgFolder, newImageName), FileMode.Create, System.IO.FileAccess.Write, FileShare.None))
            {
                // The decoded bytes are copied to disk in chunks of at most 65000 bytes until Read
                // returns 0.
                var bytess = new byte[65000];
                var read = 0;
                while ((read = ms.Read(bytess, 0, 65000)) > 0)
                {
                    file.Write(bytess, 0, read);
                }
                file.Close();
                ms.Close();
            }
            retMsg = newImageName;
            // Only the file name is stored in PHOTO. This happens after the file is written, so a
            // failed write leaves PHOTO unchanged.
            SqlDB.ExecuteQuary("update user_mas set PHOTO='" + QuoteEscape(newImageName) + "' where user_id=" + UserID + "");

            return retMsg;
        }
        catch (Exception ex)
        {
            retMsg = "FAIL";
            return retMsg;
        }
    }

    public string GetUserSalesData(string Token, string USERSALESCOMP, string Type)
    {
        try
        {
            string retMsg = string.Empty;
            int UserID = CloudService.CloudService.CheckToken(Token);
            if (UserID <= 0)
            {
                return "Login Again";
            }
            // The caller's identity is not passed on; the sales data depends only on USERSALESCOMP
            // and Type.
            DataTable dt = JqueryPageMethod.GetUserSalesData(USERSALESCOMP, Type);
            retMsg = DataTableToJSONWithStringBuilder(dt);
            return retMsg;

        }
        catch (Exception ex)
        {
            return "FAIL";
        }
    }

    public string GetFM_NoOrReportNo(string Token, string PacketNo)
    {
        try
        {
            int UserID = CloudService.CloudService.CheckToken(Token);
            if (UserID <= 0)
            {
                return "Login Again";
            }
            // Returns JqueryPageMethod's answer for the packet unchanged.
            return JqueryPageMethod.GetFM_NoOrReportNo(PacketNo);

        }
        catch (Exception ex)
        {
            return "FAIL";
        }
    }

    public string SetValueTosessionFromQuote(string Token, string PacketNo)
    {
        try
        {
            int UserID = CloudService.CloudService.CheckToken(Token);
            if (UserID <= 0)
            {
                return "Login Again";
            }
            // Returns the packet condition text from JqueryPageMethod.GetPacketCondition for
            // PacketNo.
            return JqueryPageMethod.GetPacketCondition(PacketNo);
        }
        catch (Exception ex)
        {
            return "FAIL";
        }
    }

    public string GetPoupQouteAttempData(string Token, string PacketNo, string UserID)
    {
        try
        {
            int UserIDD = CloudService.CloudService.CheckToken(Token);
            if (UserIDD <= 0)
            {
                return "Login Again";
            }
            // The data is looked up for the UserID argument, not the token owner. The token only
            // has to be valid.
            return DataQuery.GetPoupAttempData(PacketNo, UserID);
        }
        catch (Exception ex)
        {
            return "FAIL";
        }
    }

    public string CheckRights(string Token, string Type)
    {
        try
        {
            PribevioSqlDB SqlDB = new PribevioSqlDB();
            int UserId = CloudService.CloudService.CheckToken(Token);
            if (UserId <= 0)
            {
                return "Login Again";
            }

            // The rights answer for the token owner and Type is passed back as text, with "0"
            // returned as "0". A null answer throws on ToString and becomes "FAIL".
            string Msg = CloudService.CloudService.CheckRights(Convert.ToInt32(UserId), Type);

            if (Msg == "0")
            {
                return "0";
            }
            else
            {
                return Msg.ToString();
            }
        }
        catch (Exception ex)
        {
            return "FAIL";
        }
    }

    public string CheckStageStatus(string Token, string PacketNo)
    {
        string Data = string.Empty;
        try
        {
            PribevioSqlDB SqlDB = new PribevioSqlDB();
            int UserID = CloudService.CloudService.CheckToken(Token);
            if (UserID <= 0)
            {
                return "Login Again";
            }
            DataTable status = JqueryPageMethod.CheckStageStatus(PacketNo);
            // A null table gives an empty string rather than "NO_RECORD".
            if (status != null)
            {
                Data = DataTableToJSONWithStringBuilder(status);
            }
            return Data;

        }
        catch (Exception ex)
        {
            return "FAIL";
        }
    }

    public string GetQuoteAutoRapShow()
    {
        try
        {
            // Any exception from the lookup becomes "NO-DATA".
            return JqueryPageMethod.GetQuoteAutoRapShow();

        }
        catch (Exception ex)
        {
            return "NO-DATA";
        }
    }

    /// <summary>
    /// This operation and the three that follow take a mobile number instead of a token to identify
    /// the caller. They return CloudService's messages unchanged.
    /// </summary>
    public HoldMsg WhatsAppHold(string MobNo, string PacketNo, string HoldType, string HoldDuration, string Comments)
    {
        return CloudService.CloudService.WhatsAppHold(MobNo, PacketNo, HoldType, HoldDuration, Comments);
    }

    public List<HoldMsg> WhHoldStone(string MobNo, string PacketNo, string HoldType, string HoldDuration, string Comments)
    {
        return CloudService.CloudService.WhHoldStone(MobNo, PacketNo, HoldType, HoldDuration, Comments);
    }

    public List<HoldMsg> WhUnHoldStone(string MobNo, string PacketNo)
    {
        return CloudService.CloudService.WhUnHoldStone(MobNo, PacketNo);
    }

    public List<ConfirmMsg> WhConfirmStone(string MobNo, string PacketNo, string CompanyName, string Comments, string ConfirmSeqNo)
    {
        return CloudService.CloudService.WhConfirmStone(MobNo, PacketNo, CompanyName, Comments, ConfirmSeqNo);
    }

    public string WhRejectConfirmStone(string MobNo, string PacketNo)
    {
        // Rejecting a confirmation maps to CloudService.WhConfirmStoneReject for the mobile number
        // and packet.
        return CloudService.CloudService.WhConfirmStoneReject(MobNo, PacketNo);
    }
}

/// <summary>
/// A bid row shaped for display. Every value is text except CLIENT_ID, so amounts and dates arrive
/// already formatted.
/// </summary>
public class BID_MAS_DISPLAY
{
    public string SRNO { set; get; }
    public string HISTORYCNT { set; get; }
    public string BID { set; get; }
    public string SALESMAN_NAME { set; get; }
    public string CLIENT { set; get; }
    public string TRANS_DATE { set; get; }
    public string NEW_ARRIVAL_DATE { set; get; }
    public string PACKET_NO { set; get; }
    public string COMPANY { set; get; }
    public string Parameters { set; get; }
    public string DNA { set; get; }
    public string RAP { set; get; }
    public string DISC { set; get; }
    public string PRICE_CTS { set; get; }
    public string BID_DISC { set; get; }
    public string BID_PRICE_CTS { set; get; }
    public string BID_VALUE { set; get; }
    public string STATUS { set; get; }
    public int CLIENT_ID { set; get; }
    public string CLIENT_EMAIL { set; get; }
    public string SELLER_EMAIL { set; get; }
    public string TYPE { set; get; }
    public string ALLOW_DOWN_PRICE { set; get; }
    public string ALLOW_DELETE { set; get; }
    public string ADDITIONAL_DISC { set; get; }
    public string RELEASE_TIME { set; get; }
}

/// <summary>
/// One stone's fields, all as strings, carried as the data list of StockBody.
/// </summary>
public class stocks
{
    public string LAB { set; get; }
    public string PACKET_NO { set; get; }
    public string INT_STAGE { set; get; }
    public string REAL_IMAGE { set; get; }
    public string IMAGE_3D { set; get; }

    public string TYPE2_CERT { set; get; }
    public string SHAPE { set; get; }
    public string CTS { set; get; }
    public string COLOR { set; get; }
    public string PURITY { set; get; }
    public string SHADE { set; get; }
    public string RATE { set; get; }
    public string DISC_PER { set; get; }

    public string NET_RATE { set; get; }
    public string FINAL_DISC_PER { set; get; }
    public string FINAL_NET_RATE { set; get; }
    public string FINAL_NET_VALUE { set; get; }
    public string MAX_QUOTE_LIMIT { set; get; }

    public string CUT { set; get; }
    public string POLISH { set; get; }
    public string SYMM { set; get; }

    public string FLS { set; get; }
    public string CENTER_NATTS { set; get; }
    public string SIDE_NATTS { set; get; }
    public string CENTER_FEATHER { set; get; }
    public string SIDE_FEATHER { set; get; }

    public string XTOP { set; get; }
    public string COP { set; get; }
    public string POP { set; get; }

    public string EYE_CLEAN { set; get; }
    public string TABLE_PER { set; get; }
    public string DEPTH_PER { set; get; }
    public string LENGTH_1 { set; get; }
    public string WIDTH { set; get; }
    public string DEPTH { set; get; }

    public string AVG_DIA { set; get; }

    public string CROWN_ANGLE { set; get; }
    public string CROWN_HEIGHT { set; get; }
    public string PAV_ANGLE { set; get; }
    public string PAV_HEIGHT { set; get; }

    public string GIRDLE { set; get; }
    public string CULET { set; get; }
    public string REPORT_NO { set; get; }

    public string LASER_INSCRIPTION { set; get; }
    public string BRILLIANCY { set; get; }
    public string HA { set; get; }
    public string REPORT_COMMENT { set; get; }
    public string KEY_TO_SYMBOLS { set; get; }
    public string CANADA_MARK_CERT_NO { set; get; }
    public string CANADA_LOGO { set; get; }

    public string MEMO_SALESMAN { set; get; }
    public string HOLD_SALESMAN { set; get; }
    public string PROPORTION { set; get; }
    public string LOWER { set; get; }
    public string STAR { set; get; }
    public string GIRDLE_PER { set; get; }
    public string TRANS_ID { set; get; }
    public string NEW_STOCK { set; get; }

    public string PLOTTING_IMAGE { set; get; }
    public string HEART_IMAGE { set; get; }
    public string ARROW_IMAGE { set; get; }
    public string ASST_SCOPE_IMAGE { set; get; }
    public string CERTI_IMAGE { set; get; }
    public string VIDEO_PATH { set; get; }
    public string STONE_STATUS { set; get; }
    public string CERTI_LINK { set; get; }
    public string HIDE_CTS { set; get; }
    public string HIDE_VALUE { set; get; }
    public string HIDE_NET_VALUE { set; get; }

    public string HIDE_DISC { set; get; }
    public string ROWNUMBER { set; get; }
    public string LAB_LINK { set; get; }
    public string LOCATION { set; get; }
    public string STONE_VIEW_CNT { set; get; }
    public string MEMO_VIEW_CNT { set; get; }
    public string MSG { set; get; }
    public string STAGE { set; get; }
    public string PAIR_SEQ { set; get; }
    public string EXCL_SEQ { set; get; }
    public string TRANS_DATE { set; get; }
    public string B2C_IMAGE { set; get; }
    public string B2C_VIDEO { set; get; }
    public string REAL_XRAY { set; get; }
    public string PLOTTING_XRAY { set; get; }
    public string IS_M2M { set; get; }
    public string VIDEO_LIST { set; get; }
    public string REAL_LIST { set; get; }

    public string ORIGIN { set; get; }
    public string MINES { set; get; }
    public string IS_REUPLOADED { set; get; }

    public string RELEASE_TIME { set; get; }
    public string PAIR_PACKET_NO { set; get; }
    public string ADDITIONAL_DISC { set; get; }


}

/// <summary>
/// Wraps a list of stocks with a message, total counts, stock type and stock date, all as strings.
/// </summary>
public class StockBody
{
    public List<stocks> data { set; get; }
    public string msg { set; get; }
    public string iTotalRecords { set; get; }
    public string iTotalDisplayRecords { set; get; }
    public string StockType { set; get; }
    public string StockDate { set; get; }
}



/// <summary>
/// The answer for a saved search: the parameter rows, the condition text, the demand name, a
/// message and an XML string.
/// </summary>
public class SAVEDSEARCH_RETURN
{
    public List<MST_Parameter_For_Search_Result> mst { get; set; }
    public string condition { get; set; }
    public string DEMANDNAME { get; set; }
    public string MSG { get; set; }
    public string xmlstring { get; set; }
}


/// <summary>
/// Carries only the name of a saved search.
/// </summary>
public class SAVEDSEARCH
{
    public string DEMAND_NAME { get; set; }
}

/// <summary>
/// A note with its type and a message.
/// </summary>
public class NOTEMARQUIES
{
    public string NOTE { get; set; }
    public string TYPE { get; set; }
    public string MSG { get; set; }
}
