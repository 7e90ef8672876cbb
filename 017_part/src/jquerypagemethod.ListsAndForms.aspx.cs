/*
 * Serves the site's AJAX calls as static, session-aware page methods that return JSON or plain
 * status strings. They cover registration checks and mails, lookup lists, per-user stock notes,
 * column captions, KYC data, stone tracking, appointments and contact inquiries. Many methods only
 * forward to JqueryPageMethod, UserData, DataQuery, ColumnSettings or AppointmentInfo. The rest
 * build SQL text and run it on a new database helper created inside each call. The logged-in user
 * is read from Session["USER_ID"], and some methods also read USER_TYPE or VISITOR_ID, so results
 * depend on session state set elsewhere. Failures come back either as rethrown exceptions or as
 * per-method strings such as "fail", "FAIL", "No", "NO" or "NO_RECORD".
 */
using MainWebsite;
using MainWebsite.DataClass;
using MainWebsite.Entity;
using MainWebsite.Page_Class;
using MainWebsite.WebLib;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Web;
using System.Web.SessionState;
using System.Globalization;
using System.Web.Configuration;
using System.Web.Script.Serialization;
using System.Web.Script.Services;
using System.Web.Services;
using System.Configuration;
using System.Text;

/// <summary>
/// The class for jqery controller
/// </summary>
public partial class jquerypagemethod : System.Web.UI.Page, IRequiresSessionState
{
    #region SendLinkEmailVerify
    /// <summary>
    /// Send the email for verify
    /// </summary>
    /// <param name="EmailID"></param>
    /// <returns></returns>
    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static string SendLinkEmailVerify(string EmailID, string SalesPerson, string txtFirstName, string txtLastName, string txtCompanyName)
    {
        // Any exception is turned into "fail", so the client only ever sees "success" or "fail".
        // This includes the case where the salesman lookup finds no row and dt.Rows[0] throws.
        try
        {

            string emailBody = "We request you to please click on the below link to validate your email id.<br/><br/><br/>https://portal.example/User/VerifiedEmailID.aspx?ID=" + EmailID + "<br/><br/>Once the email id is verified we will activate your account on our website.";
            PribevioSqlDB SDB = new PribevioSqlDB();
            // SalesPerson is a user_id and is matched only against SALESMAN rows. The DISPLAY_NAME
            // of that row goes into the registration mail as the salesperson's name.
            DataTable dt = SDB.GetData("SELECT DISPLAY_NAME,EMAIL_ID FROM USER_MAS WHERE USER_TYPE='SALESMAN' and user_id ='" + SqlLiteral(SalesPerson) + "'");
            MailContext.RegistrationMailContent("Registration", "CUSTOMER", txtFirstName + ' ' + txtLastName, txtCompanyName, dt.Rows[0]["DISPLAY_NAME"].ToString(), EmailID, emailBody, "");
            return "success";
        }
        catch (Exception)
        {
            return "fail";
        }
    }
    #endregion

    #region GetList
    /// <summary>
    /// Get List
    /// </summary>
    /// <returns>Json</returns>
    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json, UseHttpGet = true)]
    public static List<string> GetListValue()
    {
        // Returns six strings in a fixed order that the caller reads by position: salesman JSON,
        // COMPANY_TYPE entries, SHIP_AGENT entries, the first table of the 0,0 lookup, then two
        // slots that are always empty strings here.
        try
        {  
            // Both IDs are 0 here. GetState_City makes the same call with non-zero IDs, and the
            // non-zero values decide what its first table holds.
            DataSet dsmine = DataQuery.Get_Country_State_Data(0, 0);

            string JsonMine = DataTableToJSONWithStringBuilder(dsmine.Tables[0]);

            string StateJson = "";

            string CityJson = "";

            var ReturnData = new List<string>();

            UserData oUser = new UserData();

            ReturnData.Add(oUser.GetSalesmanListJson());

            ReturnData.Add(oUser.GetGeneralMas("COMPANY_TYPE"));

            ReturnData.Add(oUser.GetGeneralMas("SHIP_AGENT"));

            ReturnData.Add(JsonMine);

            ReturnData.Add(StateJson);

            ReturnData.Add(CityJson);

            return ReturnData;
        }
        catch (System.Exception ex)
        {
            throw ex;
        }
    }
    #endregion

    #region GetState
    /// <summary>
    /// Get State as per the country
    /// </summary>
    /// <returns>Json</returns>
    /// 
    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static List<string> GetState_City( string Country_ID, string State_ID)
    {
        try
        {

           // A value of -1 is normalized to 0 before conversion, so -1 and 0 mean the same thing.
           // A non-numeric ID makes Convert.ToInt32 throw, and that exception is rethrown to the
           // caller.
           string Country_Id = (Country_ID == "-1" ? "0" : Country_ID);

            string State_Id=(State_ID == "-1" ? "0" : State_ID);

   

            var ReturnData = new List<string>();
     
            DataSet dsmine =DataQuery.Get_Country_State_Data(Convert.ToInt32(Country_Id), Convert.ToInt32(State_Id));

            string StateJson = "";

            string CityJson = "";

            // Only the first table is used, and its slot depends on which IDs are set. A country
            // with no state puts it into StateJson, a country with a state puts it into CityJson,
            // and country 0 leaves both empty. Example: ("12","-1") becomes (12,0) and fills only
            // StateJson.
            if (Country_Id != "0" && State_Id == "0")
            {
                StateJson = DataTableToJSONWithStringBuilder(dsmine.Tables[0]);

                CityJson = "";
            }
            if (Country_Id != "0" && State_Id != "0")
            {
                StateJson = "";

                CityJson = DataTableToJSONWithStringBuilder(dsmine.Tables[0]);
            }

            // The list always holds exactly two entries, state first and city second, so the
            // caller can index them whichever branch ran.
            ReturnData.Add(StateJson);

            ReturnData.Add(CityJson);

            return ReturnData;
        }
        catch (System.Exception ex)
        {
            throw ex;
        }
    }
    #endregion

    #region GetSalesmanList
    /// <summary>
    /// Get salesman list
    /// </summary>
    /// <returns></returns>
    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json, UseHttpGet = true)]
    public static List<string> GetSalesmanList()
    {
        try
        {
            // Returns a one-entry list holding the same salesman JSON that GetListValue puts in
            // its first slot.
            var ReturnData = new List<string>();

            UserData oUser = new UserData();

            ReturnData.Add(oUser.GetSalesmanListJson());

            return ReturnData;
        }
        catch (System.Exception ex)
        {
            throw ex;
        }
    }
    #endregion

    #region GetSalesmanListForOfficeView
    /// <summary>
    /// Get salesman list
    /// </summary>
    /// <returns></returns>
    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json, UseHttpGet = true)]
    public static List<string> GetSalesmanListForOfficeView()
    {
        try
        {
            PribevioSqlDB oDB = new PribevioSqlDB();

            var ReturnData = new List<string>();

            UserData oUser = new UserData();

            // The stored procedure receives the session's USER_TYPE as a quoted argument and
            // USER_ID unquoted, so the list depends on who is logged in. If either session key is
            // missing, ToString on null throws and the exception propagates.
            ReturnData.Add(Convert.ToString(oDB.ExecuteMyScalar("SP_GETJSON_USERMAS_For_Office_view '" + HttpContext.Current.Session["USER_TYPE"].ToString() + "'," + HttpContext.Current.Session["USER_ID"].ToString() + "")));

            return ReturnData;
        }
        catch (System.Exception ex)
        {
            throw ex;
        }
    }
    #endregion

    #region GetShowList
    /// <summary>
    /// Get Show list
    /// </summary>
    /// <returns></returns>
    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json, UseHttpGet = true)]
    public static List<string> GetShowList()
    {
        try
        {
            var ReturnData = new List<string>();

            UserData oUser = new UserData();

            ReturnData.Add(oUser.Get_Show_List());

            return ReturnData;
        }
        catch (System.Exception ex)
        {
            throw ex;
        }
    }
    #endregion

    #region UserProfile
    /// <summary>
    /// Get user profile
    /// </summary>
    /// <returns>Json</returns>
    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static List<UserData> UserProfile()
    {

        UserData oUser = new UserData();

        HttpContext context = HttpContext.Current;

        string js = string.Empty;

        try
        {
            List<UserData> data = new List<UserData>();

            // Convert.ToInt32 turns a missing USER_ID into 0, so a session with no user requests
            // the profile for user 0 instead of throwing.
            data = oUser.GetUserProfileData(Convert.ToInt32(context.Session["USER_ID"]));

            JavaScriptSerializer serializer = new JavaScriptSerializer();

            serializer.Serialize(data);

            return data;
        }
        catch (System.Exception ex)
        {
            throw ex;
        }
    }
    #endregion

    #region GetNonCertColumnSetting
    /// <summary>
    /// Get Non Cert column setting
    /// </summary>
    /// <returns>Json</returns>
    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static string GetNonCertColumnSetting()
    {
        return JqueryPageMethod.GetNonCertColumnSetting();
    }
    #endregion

    #region GetNonCertifiedStock
    /// <summary>
    /// Get non certified stock in json format
    /// </summary>
    /// <returns>Json</returns>
    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static string GetNonCertifiedStock(string condition)
    {
        return JqueryPageMethod.GetNonCertifiedStock(condition);
    }
    #endregion

    #region GetNonCertifiedStock1
    /// <summary>
    /// get Non Certified Stock
    /// </summary>
    /// <param name="FormName">Form Name</param>
    /// <param name="Currency">Currency</param>
    /// <param name="SType">SType</param>
    /// <param name="WhereCondition">Where Condition</param>
    /// <param name="StartIndex">Start Index</param>
    /// <param name="End">End</param>
    /// <param name="SortBy">Sort By</param>
    /// <param name="ShowFinalCalc">Show Final Calc</param>
    /// <returns>Gets data in json format</returns>
    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static string GetNonCertifiedStock1(string FormName, string Currency, string SType, string WhereCondition, string StartIndex, string End, string SortBy, string ShowFinalCalc, string QueryStage)
    {
        // Unlike GetNonCertifiedStock, this variant forwards the session USER_ID as its last
        // argument. Convert.ToString turns a missing value into an empty string rather than
        // throwing. The paging and sort arguments pass through as unparsed strings.
        return JqueryPageMethod.GetNonCertifiedStock1(FormName, Currency, SType, WhereCondition, StartIndex, End, SortBy, ShowFinalCalc, QueryStage, Convert.ToString(HttpContext.Current.Session["USER_ID"]));
    }
    #endregion

    #region ExportOrEmailNonCertStock
    /// <summary>
    /// Export Or Email Non Cert Stock
    /// </summary>
    /// <param name="condition">condition</param>
    /// <param name="Selection">Selection</param>
    /// <param name="Type">Type</param>
    /// <param name="EmailID">Email ID</param>
    /// <param name="Subject">Subject</param>
    /// <param name="Message">Message</param>
    /// <returns>Export Or Email Non Cert Stock</returns>
    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static string ExportOrEmailNonCertStock(string condition, string Selection, string Type, string EmailID, string Subject, string Message)
    {
        // Both export methods take identical arguments and forward them unchanged to the
        // JqueryPageMethod methods of the same name; no session user is passed.
        return JqueryPageMethod.ExportOrEmailNonCertStock(condition, Selection, Type, EmailID, Subject, Message);
    }
    #endregion

    #region ExportOrEmailNonCertStock1
    /// <summary>
    /// Export Or Email Non Cert Stock
    /// </summary>
    /// <param name="condition">condition</param>
    /// <param name="Selection">Selection</param> 
    /// <param name="Type">Type</param>
    /// <param name="EmailID">Email ID</param>
    /// <param name="Subject">Subject</param>
    /// <param name="Message">Message</param>
    /// <returns>Export Or Email Non Cert Stock</returns>
    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static string ExportOrEmailNonCertStock1(string condition, string Selection, string Type, string EmailID, string Subject, string Message)
    {
        return JqueryPageMethod.ExportOrEmailNonCertStock1(condition, Selection, Type, EmailID, Subject, Message);
    }
    #endregion

    #region UpdateStockNote
    /// <summary>
    /// Update Stock Note
    /// </summary>
    /// <param name="SRNO">Serial Number</param>
    /// <param name="Update_Note">Updated note</param>
    /// <param name="Packet_No">Packet Number</param>
    /// <returns>Update Stock Note</returns>
    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static string UpdateStockNote(string SRNO, string Update_Note, string Packet_No)
    {
        PribevioSqlDB SDB = new PribevioSqlDB();

        DataTable UserNote = new DataTable();

        string Json = string.Empty;

        string UserNumber = string.Empty;

        // With no logged-in user, UserNumber stays empty, and that empty text is spliced unquoted
        // into both statements below.
        if (HttpContext.Current.Session["USER_ID"] != null)
        {
            UserNumber = HttpContext.Current.Session["USER_ID"].ToString();
        }
        try
        {
            // Line breaks become spaces so each note is stored on one line. Trim then removes the
            // surrounding whitespace left after the replacement.
            string noterecord = Update_Note.Replace("\n", " ");

            // The WHERE clause matches both SRNO and USER_ID, so only a note owned by the session
            // user is changed.
            string SQLQuary = "UPDATE STOCK_NOTES SET NOTE = '" + SqlLiteral(noterecord.Trim()) + "' WHERE SRNO = '" + SqlLiteral(SRNO) + "' AND USER_ID = " + UserNumber;

            SDB.ExecuteQuary(SQLQuary);
        }
        catch (Exception ex)
        {
            // The logged value is ex.InnerException rather than ex, so an exception without an
            // inner exception passes null to AddException.
            ExceptionHelper.AddException(ex.InnerException);
            return "FAIL";
        }
        finally
        {
            // The finally block reloads the user's notes for the packet on both paths. When the
            // catch has already returned "FAIL", that value remains the result and the reloaded
            // JSON is discarded. The refreshed list reaches the caller only after a successful
            // update.
            UserNote = SDB.GetData("SELECT SRNO,NOTE AS 'Note',TRANS_DATE AS 'Trans Date' FROM STOCK_NOTES WHERE USER_ID = " + UserNumber + " AND PACKET_NO = '" + SqlLiteral(Packet_No) + "'");

            Json = GetJSONString(UserNote);
        }
        return Json;
    }
    #endregion

    #region AddStockNote
    /// <summary>
    /// Add Or update Stock Note
    /// </summary>
    /// <param name="Packet_No">Packet Number</param>
    /// <param name="User_Note">user Note</param>
    /// <returns>Add Or update Stock Note</returns>
    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static string AddStockNote(string Packet_No, string User_Note)
    {
        string SQLQuary = string.Empty;

        PribevioSqlDB SDB = new PribevioSqlDB();

        DataTable UserNote = new DataTable();

        string UserNumber = string.Empty;

        string UpdateNote = string.Empty;

        if (HttpContext.Current.Session["USER_ID"] != null)
        {
            UserNumber = HttpContext.Current.Session["USER_ID"].ToString();
        }
        // A null User_Note puts the method into read-only mode. It returns the user's notes for
        // the packet as JSON, or "No" when there are none, and writes nothing.
        if (User_Note == null)
        {
            UserNote = SDB.GetData("SELECT SRNO,NOTE AS 'Note',TRANS_DATE AS 'Trans Date' FROM STOCK_NOTES WHERE USER_ID = " + UserNumber + " AND PACKET_NO = '" + SqlLiteral(Packet_No) + "'");

            if (UserNote.Rows.Count > 0)
            {
                UpdateNote = GetJSONString(UserNote);

                return UpdateNote;
            }
            UpdateNote = "No";

            return UpdateNote;
        }
        string noterecord = User_Note.Replace("\n", " ");

        // TRANS_DATE comes from GETDATE, so note timestamps follow the database server's clock,
        // not the caller's.
        SQLQuary = "INSERT INTO STOCK_NOTES  (PACKET_NO,NOTE,USER_ID,TRANS_DATE) VALUES  ('" + SqlLiteral(Packet_No) + "','" + SqlLiteral(noterecord.Trim()) + "', " + UserNumber + " ,GETDATE())";

        SDB.ExecuteQuary(SQLQuary);

        // Each insert is written to the user log under "Stone Note", with the packet number as the
        // narration. Reads through the null-note path are not logged.
        UserLogDetail userLogDetail = new UserLogDetail();

        userLogDetail.Narration = "Packet No : " + Packet_No + "";

        userLogDetail.User_LogDetail("Stone Note");

        // The response is the refreshed note list for this user and packet, so the client can
        // redraw its list from this one reply.
        UserNote = SDB.GetData("SELECT SRNO,NOTE AS 'Note',TRANS_DATE AS 'Trans Date' FROM STOCK_NOTES WHERE USER_ID = " + UserNumber + " AND PACKET_NO = '" + SqlLiteral(Packet_No) + "'");

        UpdateNote = GetJSONString(UserNote);

        return UpdateNote;
    }
    #endregion

    #region DeleteStockNote
    /// <summary>
    /// Delete Stock Note
    /// </summary>
    /// <param name="SRNO">Serial Number</param>
    /// <param name="Packet_No">Packet Number</param>
    /// <returns>Delete Stock Note</returns>
    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static string DeleteStockNote(string SRNO, string Packet_No)
    {
        string Json = string.Empty;

        try
        {
            string SQLQuary = string.Empty;

            PribevioSqlDB SDB = new PribevioSqlDB();

            // The delete matches SRNO and the session user, quoted as a string; a missing session
            // value becomes ''. Packet_No is used only to scope the reload that follows.
            SQLQuary = "DELETE FROM STOCK_NOTES WHERE SRNO = '" + SqlLiteral(SRNO) + "' AND USER_ID = '" + SqlLiteral(Convert.ToString(HttpContext.Current.Session["USER_ID"])) + "'";

            SDB.ExecuteQuary(SQLQuary);
        }
        catch (Exception ex)
        {
            ExceptionHelper.AddException(ex.InnerException);
            return "FAIL";
        }
        finally
        {

            // The finally block creates its own helper because the one declared in try is out of
            // scope here. As in UpdateStockNote, a "FAIL" returned from the catch is kept.
            // Otherwise the caller gets the remaining notes as JSON, or "No" once the last note is
            // gone.
            PribevioSqlDB SDB = new PribevioSqlDB();

            DataTable UserNote = new DataTable();

            string UserNumber = string.Empty;

            if (HttpContext.Current.Session["USER_ID"] != null)
            {
                UserNumber = HttpContext.Current.Session["USER_ID"].ToString();
            }

            UserNote = SDB.GetData("SELECT SRNO,NOTE AS 'Note',TRANS_DATE AS 'Trans Date'  FROM STOCK_NOTES WHERE USER_ID = " + UserNumber + " AND PACKET_NO = '" + SqlLiteral(Packet_No) + "'");

            if (UserNote.Rows.Count > 0)
            {
                Json = GetJSONString(UserNote);
            }
            else
            {
                Json = "No";
            }
        }
        return Json;
    }
    #endregion

    #region GetNewColumnSetting
    /// <summary>
    /// Get New column setting
    /// </summary>
    /// <returns>Json</returns>
    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json, UseHttpGet = true)]
    public static string GetNewColumnSetting(int GROUP_ID)
    {
        // This method is called by GET, so GROUP_ID arrives as a query-string value bound to an
        // int.
        return ColumnSettings.GetNewColumnSetting(GROUP_ID);
    }
    #endregion

    #region InsertColumnSetting
    /// <summary>
    /// Insert Column Setting
    /// </summary>
    /// <returns>Json</returns>
    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static string InsertColumnSetting(string INSERT_VALUES, int GROUP_ID, string ORDER)
    {
        return ColumnSettings.InsertColumnSetting(INSERT_VALUES, GROUP_ID, ORDER);
    }
    #endregion

    #region UpdateColumnSetting  
    /// <summary>
    /// Update Column Setting
    /// </summary>
    /// <returns>Json</returns>
    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static string UpdateColumnSetting(string UPDATE_VALUES)
    {
        PribevioSqlDB SDB = new PribevioSqlDB();

        string MemberID = string.Empty;

        string Json = string.Empty;
        try
        {
            // Only ADMIN or SUPER_ADMIN sessions can rename captions. Any other caller gets an
            // empty string back and nothing is updated.
            if (HttpContext.Current.Session["USER_ID"] != null && (Convert.ToString(HttpContext.Current.Session["USER_TYPE"]) == "ADMIN" || Convert.ToString(HttpContext.Current.Session["USER_TYPE"]) == "SUPER_ADMIN"))
            {
                MemberID = HttpContext.Current.Session["USER_ID"].ToString();
                // UPDATE_VALUES is a comma-separated list of KEY:Caption pairs. Example:
                // "CARAT:Weight,CLR:Colour" yields two pairs, and each runs three updates. Keys
                // and captions therefore cannot contain ',' or ':'. A pair without a colon makes
                // valueForkey[1] throw, and the rethrown exception leaves earlier pairs already
                // written.
                if (UPDATE_VALUES != string.Empty)
                {
                    string[] KeyValueArray = UPDATE_VALUES.Split(',');
                    foreach (string KeyValue in KeyValueArray)
                    {
                        string[] valueForkey = KeyValue.Split(':');
                        // Each key renames the same label in three tables: COLUMN_SETTING is
                        // matched by COLUMN_NAME, and TYPE_MAS and PARAMETER_MAS are matched by
                        // PARAMETER.
                        SDB.ExecuteQuary("UPDATE COLUMN_SETTING SET CAPTION = '" + SqlLiteral(valueForkey[1]) + "' WHERE COLUMN_NAME = '" + SqlLiteral(valueForkey[0]) + "'");
                        SDB.ExecuteQuary("UPDATE TYPE_MAS SET DESCRIPTION = '" + SqlLiteral(valueForkey[1]) + "' WHERE PARAMETER = '" + SqlLiteral(valueForkey[0]) + "'");
                        SDB.ExecuteQuary("UPDATE PARAMETER_MAS SET DESCRIPTION = '" + SqlLiteral(valueForkey[1]) + "' WHERE PARAMETER = '" + SqlLiteral(valueForkey[0]) + "'");                      
                        // "TRUE" is set after each pair, so it means at least one pair was
                        // processed. An authorized call with an empty string returns "".
                        Json = "TRUE";
                    }
                }
            }
        }
        catch (Exception ex)
        {
            throw ex;
        }
        return Json;
    }
    #endregion

    #region GetKYCINFOGrid
    /// <summary>
    /// Get KYCINFO Grid
    /// </summary>
    /// <returns>Json</returns>
    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static string GetKYCINFOGrid(string SEQ_NO = "")
    {
        PribevioSqlDB SDB = new PribevioSqlDB();

        DataTable KYCINFO = new DataTable();

        // With a SEQ_NO, the procedure runs for one record and must return two tables, grid rows
        // first and attachments second. DatatableToJsonForKyc combines the two into one reply. If
        // fewer than two tables come back, Tables[1] throws.
        if (SEQ_NO != "")
        {
            DataSet KYCINFODTL = new DataSet();

            DataTable KYCINFOGrid = new DataTable();

            DataTable KYCINFOAttach = new DataTable();

            KYCINFODTL = SDB.GetDataset("EXEC DBO.SP_GET_KYC_INFO '" + SqlLiteral(SEQ_NO) + "'");

            if (KYCINFODTL.Tables != null)
            {
                KYCINFOGrid = KYCINFODTL.Tables[0];

                KYCINFOAttach = KYCINFODTL.Tables[1];
            }

            return DatatableToJsonForKyc(KYCINFOGrid, KYCINFOAttach, 0);
        }

        // Without SEQ_NO (the default is ""), the procedure runs with no argument and only its
        // first result table is serialized.
        KYCINFO = SDB.GetData("EXEC DBO.SP_GET_KYC_INFO");

        return DatatableToJson(KYCINFO, 0);
    }
    #endregion

    #region StoneTracking
    /// <summary>
    /// Track Diamond No
    /// </summary>
    /// <param name="TrackDiamondNo"></param>
    /// <returns></returns>
    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static string StoneTracking(string TrackDiamondNo)
    {
        // Tracking is limited to a logged-in user whose session has no VISITOR_ID. Any other
        // session gets "NO_RECORD" and no lookup is made.
        if (HttpContext.Current.Session["USER_ID"] != null && HttpContext.Current.Session["VISITOR_ID"] == null)
        {
            return JqueryPageMethod.StoneTracking(TrackDiamondNo, HttpContext.Current.Session["USER_ID"].ToString());
        }
        else
        {
            return "NO_RECORD";
        }
    }
    #endregion
    /// <summary>
    /// Track Diamond No
    /// </summary>
    /// <param name="TrackDiamondNo"></param>
    /// <returns></returns>
    /// 
    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static string StoneTrackingService(string TrackDiamondNo)
    {
        // Applies the same session gate as StoneTracking but forwards to StoneTrackingService.
        if (HttpContext.Current.Session["USER_ID"] != null && HttpContext.Current.Session["VISITOR_ID"] == null)
        {
            return JqueryPageMethod.StoneTrackingService(TrackDiamondNo, HttpContext.Current.Session["USER_ID"].ToString());
        }
        else
        {
            return "NO_RECORD";
        }
    }

    #region GetTrackStoneDetail
    /// <summary>
    /// Get Track Stone Detail
    /// </summary>
    /// <returns></returns>
    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json, UseHttpGet = true)]
    public static string GetTrackStoneDetail()
    {
        return JqueryPageMethod.GetTrackStoneDetail();
    }
    #endregion

    #region Response History
    /// <summary>
    /// Response History
    /// </summary>
    /// <param name="Trans">Trans</param>
    /// <param name="Method">Method</param>
    /// <param name="Description">Description</param>
    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json, UseHttpGet = false)]
    public static void ResponseHistory(string Trans, string Method, string Description)
    {
        // A caller without a session user is logged under user 0 instead of being rejected, so the
        // history entry is still written.
        int SessionID = 0;
        if (HttpContext.Current.Session["USER_ID"] != null)
        {
            SessionID = Convert.ToInt32(HttpContext.Current.Session["USER_ID"]);
        }
        JqueryPageMethod.ResponseHistory(SessionID, Trans, Method, Description);
    }
    #endregion

    #region Seminar

    #region GetAppointmentFor
    /// <summary>
    /// Get Appointment For Title
    /// </summary>
    /// <returns></returns>
    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json, UseHttpGet = true)]
    public static string GetAppointmentFor()
    {
        return AppointmentInfo.GetPARA_MAS_VALUE(1);
    }
    #endregion

    /// <summary>
    /// Get Show List 
    /// </summary>
    /// <returns></returns>
    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json, UseHttpGet = true)]
    public static string GetAllShowNameList()
    {
        // Each row becomes a list of strings in column order, serialized as a JSON array of
        // arrays. Column names are dropped, so the client reads values by position. DBNull cells
        // become "" through Convert.ToString.
        DataTable ShowList = AppointmentInfo.Get_Show_List();

        List<List<string>> Show = new List<List<string>>();

        for (int i = 0; i < ShowList.Rows.Count; i++)
        {
            List<string> ShowRows = new List<string>();

            for (int j = 0; j < ShowList.Columns.Count; j++)
            {
                ShowRows.Add(Convert.ToString(ShowList.Rows[i][j]));
            }
            Show.Add(ShowRows);
        }

        JavaScriptSerializer serializer = new JavaScriptSerializer();

        string listString = serializer.Serialize(Show);

        return listString;
    }
    /// <summary>
    /// Insert Appointment
    /// </summary>
    /// <returns></returns>
    /// 
    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json, UseHttpGet = true)]
    public static string InsertAppointment()
    {
        // Every field is read through HttpRequest's indexer, which searches the query string,
        // form, cookies and server variables in turn; a missing key yields null.
        HttpContext request = HttpContext.Current;

        AppointmentInfo modelAppointment = new AppointmentInfo();

        modelAppointment.COMP_NAME = request.Request["CompanyName"];

        modelAppointment.APPOINT_NAME = request.Request["Name"];

        modelAppointment.MOBILE_NO = request.Request["MobileNo"];

        modelAppointment.APPOINT_ADDRESS = request.Request["Address"];

        modelAppointment.EMAIL_ID = request.Request["EmailID"];

        modelAppointment.SUBJECT = request.Request["AppointmentFor"];

        modelAppointment.COMMENTS = request.Request["Purpose"];

        modelAppointment.COUNTRY = request.Request["Country"];

        modelAppointment.STATE = request.Request["State"];

        modelAppointment.CITY = request.Request["City"];

        // The session user is attached as USER_SEQ. Every appointment created here starts with
        // TYPE_SEQ 1 and approval status "P".
        modelAppointment.USER_SEQ = Utilities.StrToInt(HttpContext.Current.Session["USER_ID"]);

        modelAppointment.TYPE_SEQ = 1;

        modelAppointment.APPROVED_TYPE = "P";

        var Appointdatetime = DateTime.Now;

        // SuitableDate must match dd-MM-yyyy exactly. On failure TryParseExact sets the out
        // variable to DateTime.MinValue, so the DateTime.Now initializer is overwritten either
        // way. Example: a slash-separated date fails and MinValue is stored as APPOINT_DATE.
        bool dateTime = DateTime.TryParseExact(request.Request["SuitableDate"], "dd-MM-yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out Appointdatetime);

        modelAppointment.APPOINT_DATE = Appointdatetime;

        modelAppointment.APPOINT_TIME = request.Request["SuitableTime"];

        modelAppointment.CONTACT_PERSON = request.Request["SalesPerson"];

        modelAppointment.SALESPERSONID = request.Request["SalesPersonID"];

        string result = AppointmentInfo.InsertAppointment(modelAppointment);

        return result;
    }
    #endregion


    #region Contact Us

    #region SaveContactUs
    /// <summary>
    /// Save Contact US
    /// </summary>
    /// <param name="ITYPE">Type</param>
    /// <param name="NAME_OF_PERSON">Name</param>
    /// <param name="NAME_OF_COMPANY">Company Name</param>
    /// <param name="ADDRESS">Address</param>
    /// <param name="EMAIL_ID">Email ID</param>
    /// <param name="CONTACT_NO">Contact Number</param>
    /// <param name="PARTICULARS">Particulars</param>
    /// <returns></returns>
    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static string SaveContactUs(string ITYPE, string NAME_OF_PERSON, string NAME_OF_COMPANY, string ADDRESS, string EMAIL_ID, string CONTACT_NO, string PARTICULARS)
    {
        // Any exception returns "Failed", whether it comes from the procedure or from either mail.
        // If only a mail fails, the inquiry already written by SP_INQUIRY stays saved.
        try
        {
            PribevioSqlDB SDB = new PribevioSqlDB();

            SDB.Prepare("SP_INQUIRY", CType.SP);

            string Return = string.Empty;


            // TYPE and CONTACT_NO go in as given, while the other text fields pass through
            // ValidString first. All values are bound as command parameters, not spliced into SQL
            // text.
            SDB.AddCmdParameter("@TYPE", DType.VarChar, ITYPE, ParaDirection.INPUT);

            SDB.AddCmdParameter("@NAME", DType.VarChar, SDB.ValidString(NAME_OF_PERSON), ParaDirection.INPUT);

            SDB.AddCmdParameter("@COMP_NAME", DType.VarChar, SDB.ValidString(NAME_OF_COMPANY), ParaDirection.INPUT);

            SDB.AddCmdParameter("@ADDRESS", DType.VarChar, SDB.ValidString(ADDRESS), ParaDirection.INPUT);

            SDB.AddCmdParameter("@EMAIL_ID", DType.VarChar, SDB.ValidString(EMAIL_ID), ParaDirection.INPUT);

            SDB.AddCmdParameter("@CONTACT_NO", DType.VarChar, CONTACT_NO, ParaDirection.INPUT);

            SDB.AddCmdParameter("@COMMENTS", DType.VarChar, SDB.ValidString(PARTICULARS), ParaDirection.INPUT);

            SDB.ExecuteCommand();

           
            MailContext sendMail = new MailContext();

            // The two mails go out in order. The customer copy leaves out the particulars and
            // address, and the admin copy carries both. If the first send throws, the admin mail
            // is never sent.
            sendMail.FeedbackMailContent("Customer", NAME_OF_PERSON, NAME_OF_COMPANY, "", EMAIL_ID, CONTACT_NO, "");

            sendMail.FeedbackMailContent("Admin", NAME_OF_PERSON, NAME_OF_COMPANY, PARTICULARS, EMAIL_ID, CONTACT_NO, ADDRESS);

            return "Success";
        }
        catch
        {
            return "Failed";
        }

    }

    #endregion

    #endregion

    #region Exclusive Stone
    /// <summary>
    /// Get Exclusive Stone
    /// </summary>
    /// <returns></returns>
    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static string GetExclusiveStones()
    {
        return GetExclusiveStonesList();
    }

    /// <summary>
    /// Get Exclusive Stone List
    /// </summary>
    /// <returns></returns>
    public static string GetExclusiveStonesList()
    {
        string Json = "";
        PribevioSqlDB SDB = new PribevioSqlDB();
        string Exclusive = "SELECT * FROM dbo.EXCLUSIVE_STONES";
        DataTable EXclusiveStone = SDB.GetData(Exclusive);
        // A null table or one with no rows returns the string "NO" instead of JSON, so the client
        // must check for it before parsing.
        if (EXclusiveStone != null && EXclusiveStone.Rows.Count > 0)
        {
            Json = JqueryPageMethod.DatatableToJson(EXclusiveStone);
            return Json;
        }
        else
        {
            Json = "NO";
            return Json;
        }
    }
    #endregion

    #region Check Email Id & Mobile Number

    #region CheckExistEmailId
    /// <summary>
    /// check Exist Email id
    /// </summary>
    /// <param name="EmailId"></param>
    /// <returns></returns>
    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static Int64 CheckExistEmailId(string EmailId)
    {
        PribevioSqlDB SDB = new PribevioSqlDB();

        // Returns the raw count; any value above 0 means the email already exists in USER_MAS.
        Int64 Return = Convert.ToInt64(SDB.ExecuteMyScalar("SELECT COUNT(1) FROM USER_MAS WHERE EMAIL_ID ='" + SqlLiteral(EmailId) + "'"));

        return Return;

    }
    #endregion

    #region CheckExistMobileNo
    /// <summary>
    /// Check Exist Mobile NO
    /// </summary>
    /// <param name="MobileNo"></param>
    /// <returns></returns>
    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static Int64 CheckExistMobileNo(string MobileNo)
    {
        PribevioSqlDB SDB = new PribevioSqlDB();

        Int64 Return = Convert.ToInt64(SDB.ExecuteMyScalar("SELECT COUNT(1) FROM USER_MAS WHERE MOBILE_NO ='" + SqlLiteral(MobileNo) + "'"));

        return Return;

    }
    #endregion

    #region SendOTP
    /// <summary>
    /// Send OTP
    /// </summary>
    /// <param name="EmailId"></param>
    /// <param name="CustomerName"></param>
    /// <param name="CompanyName"></param>
    /// <returns></returns>
    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static string SendOTP(string EmailId, string CustomerName, string CompanyName)
    {
        PribevioSqlDB SDB = new PribevioSqlDB();
        try
        {
            // Any failure returns "FAIL". This includes a failed mail after the code has already
            // been stored.
            int OTP = GenerateRandomNo();

            // Earlier codes for this email are deleted before the insert, so a resend replaces any
            // code issued here before.
            string DelQry = "delete from TBL_REGI_OTP where email_id='" + SqlLiteral(EmailId) + "'";

            SDB.ExecuteQuary(DelQry);

            // The code is stored as text with STATUS 1 and the database time. The same value is
            // mailed as the message content.
            string InsertQry = "insert into TBL_REGI_OTP(OTP,STATUS,EMAIL_ID,GENERATE_DATE) values('" + OTP.ToString() + "'," + 1 + ", '" + SqlLiteral(EmailId) + "' ,GETDATE())";

            SDB.ExecuteQuary(InsertQry);

            MailContext.RegistrationMailContent("RegistrationEmailVerify", "CUSTOMER", CustomerName, CompanyName, "", EmailId, OTP.ToString(), "");

            return "SUCCESS";

        }
        catch (Exception)
        {
            return "FAIL";
        }
    }

    /// <summary>
    /// Generate Random Number
    /// </summary>
    /// <returns></returns>
    public static int GenerateRandomNo()
    {
        // The result is _min + (r mod (_max - _min)) for a random unsigned 32-bit r, so it lies in
        // 1000..9998 and always has four digits. Example: r = 20000 gives 20000 mod 8999 = 2002,
        // which returns 3002.
        int _min = 1000;

        int _max = 9999;

        // The generator comes from the cryptographic API and is disposed by the using block after
        // one 4-byte draw.
        using (System.Security.Cryptography.RandomNumberGenerator _rdm = System.Security.Cryptography.RandomNumberGenerator.Create())
        {
            byte[] bytes = new byte[4];

            _rdm.GetBytes(bytes);

            return _min + (int)(BitConverter.ToUInt32(bytes, 0) % (uint)(_max - _min));
        }
    }
    #endregion

    #region CheckExistEmailIdForEdit
    /// <summary>
    /// check Exist Email id
    /// </summary>
    /// <param name="EmailId"></param>
    /// <returns></returns>
    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static Int64 CheckExistEmailIdForEdit(string EmailId)
    {
        PribevioSqlDB SDB = new PribevioSqlDB();

        // The session user's own row is excluded, so keeping an unchanged email during an edit
        // does not count as taken. A missing USER_ID makes ToString throw.
        Int64 Return = Convert.ToInt64(SDB.ExecuteMyScalar("SELECT COUNT(1) FROM USER_MAS WHERE EMAIL_ID ='" + SqlLiteral(EmailId) + "' AND USER_ID <> '" + HttpContext.Current.Session["USER_ID"].ToString() + "'"));

        return Return;

    }
    #endregion


    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    [WebMethod(EnableSession = true)]
    public static string EditProfileBackOfficeEmailSend()
    {
        try
        {
            PribevioSqlDB SDB = new PribevioSqlDB();
            HttpContext context = HttpContext.Current;
            // A missing session value converts to 0, so the lookup searches for user 0. When no
            // row comes back, the method returns "MailNotSent".
            int UserID = Convert.ToInt32(context.Session["USER_ID"]);
            // The subquery resolves salesman_code to that salesman's display name in the same row.
            // With no match it yields NULL, which ToString turns into an empty name.
            string QrySalesPerson = "select display_name as Customer_name,company_name,(select display_name from user_mas where user_id=u.salesman_code) as SalesPerson from user_mas u where user_id=" + UserID;
            DataTable dt = SDB.GetData( QrySalesPerson);
            if (dt.Rows.Count > 0)
            {
                string Customer_name = dt.Rows[0]["Customer_name"].ToString();
                string company_name = dt.Rows[0]["company_name"].ToString();
                string SalesPersonName = dt.Rows[0]["SalesPerson"].ToString();
                // The notice goes to a fixed back-office address rather than the customer, with
                // the customer, company and salesperson names as its content.
                MailContext.RegistrationMailContent("EditRegistration", "BACKOFFICE", Customer_name, company_name, SalesPersonName, "backoffice@portal.example", "", "");
                return "success";
            }
            else
                return "MailNotSent";
        }
        catch (Exception)
        {
            return "FAIL";
        }
    }

    #region CheckExistEmailIdForViewDetail
    /// <summary>
    /// check Exist Email id
    /// </summary>
    /// <param name="EmailId"></param>
    /// <returns></returns>
    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static Int64 CheckExistEmailIdForViewDetail(string EmailId, string ID)
    {
        PribevioSqlDB SDB = new PribevioSqlDB();

        // Works like the edit check, but the excluded user comes from the ID argument, so another
        // user's record can be checked.
        Int64 Return = Convert.ToInt64(SDB.ExecuteMyScalar("SELECT COUNT(1) FROM USER_MAS WHERE EMAIL_ID ='" + SqlLiteral(EmailId) + "' AND USER_ID <> '" + SqlLiteral(ID) + "'"));

        return Return;

    }
    #endregion

    #endregion

    #region [SalesMan]
    /// <summary>
    /// Get List of All sales person
    /// </summary>
    /// <returns></returns>
    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json, UseHttpGet = true)]
    public static string GetAllSalesPersonList()
    {
        PribevioSqlDB oDB = new PribevioSqlDB();

        // Only salesmen with SHOW_TO_USER = 1 are listed, ordered by display name with the name
        // uppercased. Each row serializes as ["id","NAME"] in that column order.
        string SalesPerson = "SELECT USER_ID AS SALESMAN_ID,UPPER(DISPLAY_NAME) SALESMAN_NAME FROM USER_MAS WHERE USER_TYPE = 'SALESMAN' AND SHOW_TO_USER = 1 ORDER BY DISPLAY_NAME";

        DataTable SALESPERSONTYPE = oDB.GetData(SalesPerson);

        List<List<string>> SALESPERSON = new List<List<string>>();

        for (int i = 0; i < SALESPERSONTYPE.Rows.Count; i++)
        {
            List<string> SalesPersonRows = new List<string>();
            for (int j = 0; j < SALESPERSONTYPE.Columns.Count; j++)
            {
                SalesPersonRows.Add(Convert.ToString(SALESPERSONTYPE.Rows[i][j]));
            }
            SALESPERSON.Add(SalesPersonRows);
        }

        JavaScriptSerializer serializer = new JavaScriptSerializer();

        string salespersonList = serializer.Serialize(SALESPERSON);

        return salespersonList;

    }

    #endregion

    #region TermAndCondition

    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static string Get_Timmer_Time()
    {
        string Json = "";

        DataTable dt = DataQuery.Get_Timmer_Time();

        Json = DataTableToJSONWithStringBuilder(dt);

        return Json;
    }
    #endregion



    #region TermAndCondition

    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    [WebMethod(EnableSession = true)]
    public static string Get_Timmer_Time_NEW()
    {
        string Json = "";

        // Differs from Get_Timmer_Time only in the DataQuery method it reads. Both return the
        // table through DataTableToJSONWithStringBuilder.
        DataTable dt = DataQuery.Get_Timmer_Time_NEW();

        Json = DataTableToJSONWithStringBuilder(dt);

        return Json;
    }
    #endregion

    /// <summary>
    /// Escape a value for use inside a SQL string literal
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    private static string SqlLiteral(string value)
    {
        // Doubles each single quote so the value cannot end a surrounding '...' literal early; it
        // only helps inside quoted literals. Example: it's becomes it''s. Null stays null, and
        // concatenating null between quotes produces ''.
        return value == null ? null : value.Replace("'", "''");
    }
}
