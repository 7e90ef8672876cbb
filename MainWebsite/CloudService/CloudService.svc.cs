/*
 * Serves a stone-stock site's requests for login, user rights, stock lists, holds, releases,
 * confirmations and exports. It builds SQL command text, hands it to a database helper, and maps
 * the returned rows into entity lists, JSON strings or plain status strings. Most operations first
 * turn the caller's token into a user id: the token is the SRNO of an open USER_LOG row, and
 * CheckToken also requires an active USER_MAS row, returning 0 otherwise so that callers answer
 * "Login Again". Text values pass through SqlText and numbers through the StrTo helpers before
 * concatenation. Chat-driven operations identify the user by contact id through CheckUser instead
 * of by token.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Net.Http;
using System.Dynamic;
using WCF = System.Web.Services;
using EPPlus = OfficeOpenXml;
using System.Threading;
using System.Web.SessionState;
using System.Web;
using System.Runtime.Serialization.Json;
using System.IO.Compression;
using System.Web.Script.Serialization;

using System.Data.SqlClient;
using System.ServiceModel;
using System.ServiceModel.Activation;

using MainWebsite.Page_Class;
using Newtonsoft.Json;
using System.Reflection;
using MainWebsite.Entity;
using MainWebsite.DataClass;

namespace MainWebsite.CloudService
{
    /// <summary>
    /// The class requires ASP.NET compatibility mode. That mode is what gives DeleteViewList
    /// request and response cookies, and AddToOffice a session, through HttpContext.Current, so the
    /// host must enable it.
    /// </summary>
    [ServiceContract]
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Required)]
    public class CloudService
    {
#region All Function
        /// <summary>
        /// Lenient conversion used throughout: the value is turned into text and parsed, and
        /// anything unparsable yields 0 instead of throwing. Null and DBNull both become empty
        /// text. For example, "42" gives 42, while "4.2" or "abc" give 0, so a non-numeric token
        /// reaches the queries as SRNO 0.
        /// </summary>
        private static int StrToInt(object Value)
        {
            int val = 0; int.TryParse(Convert.ToString(Value), out val); return val;
        }
        /// <summary>
        /// Same lenient pattern for float. TryParse without a provider uses the current thread
        /// culture, so the accepted decimal separator follows that culture, and failures give 0.
        /// </summary>
        private static float StrToFloat(object Value)
        {
            float val = 0; float.TryParse(Convert.ToString(Value), out val); return val;
        }
        /// <summary>
        /// TryParse fails outside 0..255, so "300" or "-1" give 0. Flags read this way are 0
        /// whenever the column holds NULL, text or an out-of-range number.
        /// </summary>
        private static byte StrToByte(object Value)
        {
            byte val = 0; byte.TryParse(Convert.ToString(Value), out val); return val;
        }
        /// <summary>
        /// Used for the FROM_WEIGHT and TO_WEIGHT bounds; NULL or unparsable text gives 0m rather
        /// than an exception.
        /// </summary>
        private static decimal StrToDecimal(object Value)
        {
            decimal val = 0; decimal.TryParse(Convert.ToString(Value), out val); return val;
        }
        /// <summary>
        /// Doubles each single quote so that the value stays inside the '...' literal it is
        /// concatenated into: it's becomes it''s. Null becomes empty text. It adds no quotes
        /// itself, so every caller wraps the result in quotes, and numeric arguments go through
        /// StrToInt instead.
        /// </summary>
        private static string SqlText(object Value)
        {
            return Convert.ToString(Value).Replace("'", "''");
        }
        /// <summary>
        /// Runs on its own thread, started by the login methods, so the login reply does not wait
        /// for the external IP and geolocation lookups. Location is expected as
        /// "city|state|country"; a reply without "|" leaves all three empty while the IP is still
        /// written. Only the row whose SRNO is the token and that is still open is updated, and
        /// every exception is swallowed, so no error ever reaches a caller.
        /// </summary>
        private static void UpdateIpLocation(int Token)
        {
            try
            {
                string IPAdd = Utilities.GetExternalIP();
                string Location = Utilities.GetGeoLocation(IPAdd);
                string CITY = ""; string STATE = ""; string COUNTRY = "";
                // A reply such as "A|B" passes this check, but indexing [2] then throws; the empty
                // catch swallows it and no update is made at all.
                if (Location.Contains("|"))
                {
                    CITY = Location.Split('|')[0];
                    STATE = Location.Split('|')[1];
                    COUNTRY = Location.Split('|')[2];
                }

                PribevioSqlDB DB = new PribevioSqlDB();
                DB.ExecuteQuary("UPDATE USER_LOG SET IP_ADDRESS = '" + SqlText(IPAdd) + "', CITY = '" + SqlText(CITY) + "', STATE = '" + SqlText(STATE) + "', COUNTRY = '" + SqlText(COUNTRY) + "'  WHERE SRNO = " + Token + " AND LOGOUT_TIME IS NULL");
            }
            catch { }
        }
        #endregion
        public static List<UserData> UserLogin(string UserName, string Password)
        {
            PribevioSqlDB DB = new PribevioSqlDB();

            try
            {
                List<UserData> Data = new List<UserData>();

                // The login proc receives the escaped user name and password. Only the first
                // returned row is read, so a single-row result is assumed.
                using (SqlDataReader DR = (SqlDataReader)DB.ExecuteMyReader("SP_CHECK_LOGIN '" + SqlText(UserName) + "','" + SqlText(Password) + "'"))
                {
                    // A wrong user name or password returns no rows, and the method then returns
                    // an empty list rather than null or an error, so callers test Count.
                    if (DR.HasRows == true)
                    {
                        DR.Read();
                        UserData U = new UserData();
                        // Fields read through the StrTo helpers fall back to 0 on NULL or bad
                        // text. Convert.ToByte on ADDTOSHOW and FM_STOCK instead throws on NULL or
                        // non-numeric values, and that exception is rethrown to the caller.
                        // GetOrdinal throws if the proc stops returning a named column;
                        // CONSG_ALLOW is filled from the CONSG_LIST column.
                        U.TOKEN = StrToInt(DR.GetValue(DR.GetOrdinal("TOKEN")));
                        U.USER_ID = StrToInt(DR.GetValue(DR.GetOrdinal("USER_ID")));
                        U.USER_NAME = Convert.ToString(DR.GetValue(DR.GetOrdinal("USER_NAME")));
                        U.DISPLAY_NAME = Convert.ToString(DR.GetValue(DR.GetOrdinal("DISPLAY_NAME")));
                        U.FIRST_NAME = Convert.ToString(DR.GetValue(DR.GetOrdinal("FIRST_NAME")));
                        U.USER_TYPE = Convert.ToString(DR.GetValue(DR.GetOrdinal("USER_TYPE")));
                        U.EMAIL_ID = Convert.ToString(DR.GetValue(DR.GetOrdinal("EMAIL_ID")));
                        U.BID_ALLOW = StrToByte(DR.GetValue(DR.GetOrdinal("BID_ALLOW")));
                        U.BUY_ALLOW = StrToByte(DR.GetValue(DR.GetOrdinal("BUY_ALLOW")));
                        U.QUOT_ALLOW = StrToByte(DR.GetValue(DR.GetOrdinal("QUOT_ALLOW")));
                        U.STATUS = StrToByte(DR.GetValue(DR.GetOrdinal("STATUS")));
                        U.HOLD_DURATION = StrToInt(DR.GetValue(DR.GetOrdinal("HOLD_DURATION")));
                        U.HOLD_TYPE = Convert.ToString(DR.GetValue(DR.GetOrdinal("HOLD_TYPE")));
                        U.PARTY_CODE = Convert.ToString(DR.GetValue(DR.GetOrdinal("PARTY_CODE")));
                        U.QAPPROVE_ALLOW = Convert.ToString(DR.GetValue(DR.GetOrdinal("QAPPROVE_ALLOW")));
                        U.CONSG_ALLOW = Convert.ToString(DR.GetValue(DR.GetOrdinal("CONSG_LIST")));
                        U.COMPANY_NAME = Convert.ToString(DR.GetValue(DR.GetOrdinal("COMPANY_NAME")));
                        U.ADD_TO_SHOW = Convert.ToByte(DR.GetValue(DR.GetOrdinal("ADDTOSHOW")));
                        U.FINAL_DISC = Convert.ToString(DR.GetValue(DR.GetOrdinal("FINAL_DISC")));
                        U.FM_STOCK = Convert.ToByte(DR.GetValue(DR.GetOrdinal("FM_STOCK")));
                        Data.Add(U);

                        // The thread captures U after it is fully populated. It is started and
                        // never joined, so the list is returned while the IP update may still be
                        // running.
                        Thread t = new Thread(() => UpdateIpLocation(U.TOKEN));
                        t.Start();
                    }
                    DR.Close();
                }
                return Data;
            }
            catch (Exception ex) { throw ex; }
            finally { DB = null; }
        }
        #region For CRM Login
        /// <summary>
        /// Same login proc as UserLogin, but only TOKEN and USER_NAME are kept. When no row comes
        /// back, the object built before the reader ran is returned with no fields assigned, so a
        /// failed login is never signalled by null.
        /// </summary>
        public static CRMLoginData CRMLogin(string UserName, string Password)
        {
            PribevioSqlDB DB = new PribevioSqlDB();

            try
            {
                CRMLoginData U = new CRMLoginData();
                using (SqlDataReader DR = (SqlDataReader)DB.ExecuteMyReader("SP_CHECK_LOGIN '" + SqlText(UserName) + "','" + SqlText(Password) + "'"))
                {
                    if (DR.HasRows == true)
                    {
                        DR.Read();
                        U = new CRMLoginData();
                        U.TOKEN = StrToInt(DR.GetValue(DR.GetOrdinal("TOKEN")));
                        U.USER_NAME = Convert.ToString(DR.GetValue(DR.GetOrdinal("USER_NAME")));
                        Thread t = new Thread(() => UpdateIpLocation(U.TOKEN));
                        t.Start();
                    }
                    DR.Close();
                }
                return U;
            }
            catch (Exception ex) { throw ex; }
            finally { DB = null; }
        }
        #endregion

        /// <summary>
        /// Login through a different proc that also takes a device id and a source. The proc
        /// receives Source before UDID, the reverse of this method's parameter order. It also reads
        /// the memo, salesman contact, SKYPE_ID and MESSAGE columns that the two-argument overload
        /// does not read.
        /// </summary>
        public static List<UserData> UserLogin(string UserName, string Password, string UDID, string Source)
        {
            PribevioSqlDB DB = new PribevioSqlDB();

            try
            {
                List<UserData> Data = new List<UserData>();

                using (SqlDataReader DR = (SqlDataReader)DB.ExecuteMyReader("SP_CHECK_LOGIN_NEW_SERVICE '" + SqlText(UserName) + "','" + SqlText(Password) + "','" + SqlText(Source) + "','" + SqlText(UDID) + "'"))
                {
                    if (DR.HasRows == true)
                    {
                        DR.Read();
                        UserData U = new UserData();
                        U.TOKEN = StrToInt(DR.GetValue(DR.GetOrdinal("TOKEN")));
                        U.USER_ID = StrToInt(DR.GetValue(DR.GetOrdinal("USER_ID")));
                        U.USER_NAME = Convert.ToString(DR.GetValue(DR.GetOrdinal("USER_NAME")));
                        U.DISPLAY_NAME = Convert.ToString(DR.GetValue(DR.GetOrdinal("DISPLAY_NAME")));
                        U.FIRST_NAME = Convert.ToString(DR.GetValue(DR.GetOrdinal("FIRST_NAME")));
                        U.USER_TYPE = Convert.ToString(DR.GetValue(DR.GetOrdinal("USER_TYPE")));
                        U.EMAIL_ID = Convert.ToString(DR.GetValue(DR.GetOrdinal("EMAIL_ID")));
                        U.BID_ALLOW = StrToByte(DR.GetValue(DR.GetOrdinal("BID_ALLOW")));
                        U.BUY_ALLOW = StrToByte(DR.GetValue(DR.GetOrdinal("BUY_ALLOW")));
                        U.QUOT_ALLOW = StrToByte(DR.GetValue(DR.GetOrdinal("QUOT_ALLOW")));
                        U.STATUS = StrToByte(DR.GetValue(DR.GetOrdinal("STATUS")));
                        U.HOLD_DURATION = StrToInt(DR.GetValue(DR.GetOrdinal("HOLD_DURATION")));
                        U.HOLD_TYPE = Convert.ToString(DR.GetValue(DR.GetOrdinal("HOLD_TYPE")));
                        U.PARTY_CODE = Convert.ToString(DR.GetValue(DR.GetOrdinal("PARTY_CODE")));
                        U.QAPPROVE_ALLOW = Convert.ToString(DR.GetValue(DR.GetOrdinal("QAPPROVE_ALLOW")));
                        U.CONSG_ALLOW = Convert.ToString(DR.GetValue(DR.GetOrdinal("CONSG_LIST")));
                        U.COMPANY_NAME = Convert.ToString(DR.GetValue(DR.GetOrdinal("COMPANY_NAME")));
                        U.ADD_TO_SHOW = Convert.ToByte(DR.GetValue(DR.GetOrdinal("ADDTOSHOW")));
                        U.FINAL_DISC = Convert.ToString(DR.GetValue(DR.GetOrdinal("FINAL_DISC")));
                        U.SHOW_MEMO = Convert.ToString(DR.GetValue(DR.GetOrdinal("SHOW_MEMO")));
                        U.EXTERNAL_MEMO = Convert.ToString(DR.GetValue(DR.GetOrdinal("EXTERNAL_MEMO")));
                        U.SALESMAN_NAME = Convert.ToString(DR.GetValue(DR.GetOrdinal("SALESMAN_NAME")));
                        U.SALESMAN_MOBILE = Convert.ToString(DR.GetValue(DR.GetOrdinal("SALESMAN_MOBILE")));
                        U.SALESMAN_EMAIL = Convert.ToString(DR.GetValue(DR.GetOrdinal("SALESMAN_EMAIL")));
                        U.SKYPE_ID = Convert.ToString(DR.GetValue(DR.GetOrdinal("SKYPE_ID")));
                        U.FM_STOCK = Convert.ToByte(DR.GetValue(DR.GetOrdinal("FM_STOCK")));
                        U.SALESMAN_PHOTO = Convert.ToString(DR.GetValue(DR.GetOrdinal("SALESMAN_PHOTO")));
                        U.MESSAGE = Convert.ToString(DR.GetValue(DR.GetOrdinal("MESSAGE")));

                        Data.Add(U);

                        Thread t = new Thread(() => UpdateIpLocation(U.TOKEN));
                        t.Start();
                    }
                    DR.Close();
                }
                return Data;
            }
            catch (Exception ex) { throw ex; }
            finally { DB = null; }
        }
        /// <summary>
        /// Same login proc with a third argument, 'STOCKUPLOAD'. Only sixteen columns are read, so
        /// COMPANY_NAME, ADD_TO_SHOW, FINAL_DISC and FM_STOCK keep their defaults in the returned
        /// UserData.
        /// </summary>
        public static List<UserData> UserLoginForStockUpload(string UserName, string Password)
        {
            PribevioSqlDB DB = new PribevioSqlDB();

            try
            {
                List<UserData> Data = new List<UserData>();

                using (SqlDataReader DR = (SqlDataReader)DB.ExecuteMyReader("SP_CHECK_LOGIN '" + SqlText(UserName) + "','" + SqlText(Password) + "','STOCKUPLOAD'"))
                {
                    if (DR.HasRows == true)
                    {
                        DR.Read();
                        UserData U = new UserData();
                        U.TOKEN = StrToInt(DR.GetValue(DR.GetOrdinal("TOKEN")));
                        U.USER_ID = StrToInt(DR.GetValue(DR.GetOrdinal("USER_ID")));
                        U.USER_NAME = Convert.ToString(DR.GetValue(DR.GetOrdinal("USER_NAME")));
                        U.DISPLAY_NAME = Convert.ToString(DR.GetValue(DR.GetOrdinal("DISPLAY_NAME")));
                        U.FIRST_NAME = Convert.ToString(DR.GetValue(DR.GetOrdinal("FIRST_NAME")));
                        U.USER_TYPE = Convert.ToString(DR.GetValue(DR.GetOrdinal("USER_TYPE")));
                        U.EMAIL_ID = Convert.ToString(DR.GetValue(DR.GetOrdinal("EMAIL_ID")));
                        U.BID_ALLOW = StrToByte(DR.GetValue(DR.GetOrdinal("BID_ALLOW")));
                        U.BUY_ALLOW = StrToByte(DR.GetValue(DR.GetOrdinal("BUY_ALLOW")));
                        U.QUOT_ALLOW = StrToByte(DR.GetValue(DR.GetOrdinal("QUOT_ALLOW")));
                        U.STATUS = StrToByte(DR.GetValue(DR.GetOrdinal("STATUS")));
                        U.HOLD_DURATION = StrToInt(DR.GetValue(DR.GetOrdinal("HOLD_DURATION")));
                        U.HOLD_TYPE = Convert.ToString(DR.GetValue(DR.GetOrdinal("HOLD_TYPE")));
                        U.PARTY_CODE = Convert.ToString(DR.GetValue(DR.GetOrdinal("PARTY_CODE")));
                        U.QAPPROVE_ALLOW = Convert.ToString(DR.GetValue(DR.GetOrdinal("QAPPROVE_ALLOW")));
                        U.CONSG_ALLOW = Convert.ToString(DR.GetValue(DR.GetOrdinal("CONSG_LIST")));
                        Data.Add(U);

                        Thread t = new Thread(() => UpdateIpLocation(U.TOKEN));
                        t.Start();
                    }
                    DR.Close();
                }
                return Data;
            }
            catch (Exception ex) { throw ex; }
            finally { DB = null; }
        }
        /// <summary>
        /// Returns DISPLAY_NAME and EMAIL_ID pairs matching EmailLike for the token's user. An
        /// invalid token yields an empty list, not "Login Again", because the return type is a
        /// list.
        /// </summary>
        public static List<UserData> GetCustomerEmailId(string Token, string EmailLike)
        {
            PribevioSqlDB DB = new PribevioSqlDB();

            try
            {
                List<UserData> Data = new List<UserData>();
                int UserId = CheckToken(Token);
                // UserId is already an int; StrToInt turns it into text and back, leaving the
                // value unchanged.
                if (StrToInt(UserId) <= 0) return Data;

                using (SqlDataReader DR = (SqlDataReader)DB.ExecuteMyReader("SP_GET_CUSTOMER_EMAILID " + UserId + ",'" + SqlText(EmailLike) + "'"))
                {
                    if (DR.HasRows == true)
                    {
                        while (DR.Read())
                        {
                            UserData U = new UserData();
                            U.DISPLAY_NAME = Convert.ToString(DR.GetValue(DR.GetOrdinal("DISPLAY_NAME")));
                            U.EMAIL_ID = Convert.ToString(DR.GetValue(DR.GetOrdinal("EMAIL_ID")));
                            Data.Add(U);
                        }
                    }
                    DR.Close();
                }
                return Data;
            }
            catch (Exception ex) { throw ex; }
            finally { DB = null; }
        }
        /// <summary>
        /// The token is not validated through CheckToken here. It is parsed with StrToInt and
        /// passed straight to the proc, so a non-numeric token arrives as 0 and the proc alone
        /// decides what to return for it.
        /// </summary>
        public static List<DiaPara> DiamondPara(string Type, string Token)
        {
            PribevioSqlDB DB = new PribevioSqlDB();

            try
            {
                List<DiaPara> Data = new List<DiaPara>();
                using (SqlDataReader DR = (SqlDataReader)DB.ExecuteMyReader("GET_DIAMOND_PARA '" + SqlText(Type) + "'," + StrToInt(Token)))
                {
                    if (DR.HasRows == true)
                    {
                        while (DR.Read())
                        {
                            DiaPara D = new DiaPara();
                            D.STD_VALUE = Convert.ToString(DR.GetValue(DR.GetOrdinal("STD_VALUE")));
                            D.CATEGORY = Convert.ToString(DR.GetValue(DR.GetOrdinal("CATEGORY")));
                            D.TOOLTIP = Convert.ToString(DR.GetValue(DR.GetOrdinal("TOOLTIP")));
                            D.GROUP_NAME = Convert.ToString(DR.GetValue(DR.GetOrdinal("GROUP_NAME")));
                            D.ORDER_NO = StrToInt(DR.GetValue(DR.GetOrdinal("ORDER_NO")));
                            D.TYPE = Convert.ToString(DR.GetValue(DR.GetOrdinal("TYPE")));
                            Data.Add(D);
                        }
                    }
                    DR.Close();
                }
                return Data;
            }
            catch (Exception ex) { throw ex; }
            finally { DB = null; }
        }
        /// <summary>
        /// Lists weight bands per POINTER label for the token passed as an int. NULL weights become
        /// 0 through StrToDecimal.
        /// </summary>
        public static List<PointerRng> PointerRange(string Token)
        {
            PribevioSqlDB DB = new PribevioSqlDB();

            try
            {
                List<PointerRng> Data = new List<PointerRng>();
                using (SqlDataReader DR = (SqlDataReader)DB.ExecuteMyReader("GET_POINTER_RANGE " + StrToInt(Token)))
                {
                    if (DR.HasRows == true)
                    {
                        while (DR.Read())
                        {
                            PointerRng D = new PointerRng();
                            D.POINTER = Convert.ToString(DR.GetValue(DR.GetOrdinal("POINTER")));
                            D.FROM_WEIGHT = StrToDecimal(DR.GetValue(DR.GetOrdinal("FROM_WEIGHT")));
                            D.TO_WEIGHT = StrToDecimal(DR.GetValue(DR.GetOrdinal("TO_WEIGHT")));
                            Data.Add(D);
                        }
                    }
                    DR.Close();
                }
                return Data;
            }
            catch (Exception ex) { throw ex; }
            finally { DB = null; }
        }
        /// <summary>
        /// Validation runs in two steps. The token must be the SRNO of a USER_LOG row with no
        /// LOGOUT_TIME, and the user it points to must have STATUS=1 in USER_MAS. Any failure
        /// returns 0 and never a negative value, so callers test "&lt;= 0". For example, an open
        /// session for a user whose STATUS is 0 still gives 0. NOLOCK lets both reads proceed
        /// without waiting on writers' locks.
        /// </summary>
        public static int CheckToken(string Token)
        {
            try
            {
                PribevioSqlDB DB = new PribevioSqlDB();
                int UserID = StrToInt(Convert.ToString(DB.ExecuteMyScalar("SELECT USER_ID FROM USER_LOG WITH (NOLOCK) WHERE SRNO = " + StrToInt(Token) + " AND LOGOUT_TIME IS NULL")));

                if (UserID <= 0) return 0;
                UserID = StrToInt(Convert.ToString(DB.ExecuteMyScalar("SELECT USER_ID FROM USER_MAS WITH (NOLOCK) WHERE STATUS=1 AND USER_ID= " + UserID)));
                if (UserID <= 0)
                    return 0;
                else
                    return UserID;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Despite its name, this returns the USER_ID column as text when a USER_MAS row exists for
        /// userid, not a name. The result is "" both when there is no row and when any exception
        /// occurs.
        /// </summary>
        public static string UserName(int userid)
        {
            try
            {
                PribevioSqlDB DB = new PribevioSqlDB();
                string UserID = Convert.ToString(DB.ExecuteMyScalar("SELECT USER_ID FROM USER_MAS WITH (NOLOCK) WHERE USER_ID = " + userid) ?? "");
                if (UserID.Length <= 0)
                    return "";
                else
                    return UserID;
            }
            catch (Exception)
            {
                return "";
            }
        }
        /// <summary>
        /// Returns "0" when the right is absent. Otherwise it returns "1", the column's own value,
        /// or, for Type "ALL", a pipe-joined rights string. Any exception is rethrown.
        /// </summary>
        public static string CheckRights(int UserID, string Type)
        {
            try
            {
                PribevioSqlDB DB = new PribevioSqlDB();
                string RetValue = "0";
                string Value = "";

                // HOLD_ALLOW is computed, not read from a column. It is "1" only when USER_TYPE is
                // exactly "SALESMAN" and HOLD_DURATION is non-zero, so a user of any other type
                // with a duration still gets "0". SaveHoldStone depends on this rule.
                if (Type == "HOLD_ALLOW")
                {
                    string strQry = "SELECT USER_TYPE,ISNULL(HOLD_DURATION, 0) HOLD_DURATION FROM USER_MAS WITH (NOLOCK) WHERE USER_ID = " + UserID;
                    DataTable dtblRetValue = DB.GetData(strQry);
                    if (dtblRetValue.Rows.Count > 0 && dtblRetValue.Rows[0]["USER_TYPE"].ToString() == "SALESMAN" && Convert.ToInt32(dtblRetValue.Rows[0]["HOLD_DURATION"].ToString()) != 0)
                    {
                        RetValue = "1";
                    }

                }
                else if (Type == "ALL")
                {
                    // This branch reads through DataQuery and the GET_USERS_RIGHTS proc instead of
                    // the DB helper, and only its first row is used.
                    DataTable dt = DataQuery.GetDataTable("GET_USERS_RIGHTS " + UserID);

                    if (dt.Rows.Count > 0)
                    {
                        string HOLD_DURATION = string.Empty;
                        // An empty HOLD_DURATION is replaced with "00", so the second field of the
                        // joined string is never blank.
                        if (Convert.ToString(dt.Rows[0]["HOLD_DURATION"]) != "")
                        {
                            HOLD_DURATION = Convert.ToString(dt.Rows[0]["HOLD_DURATION"]);
                        }
                        else
                        {
                            HOLD_DURATION = "00";
                        }
                        RetValue = "1";
                        // Eleven fields in fixed order: USER_TYPE, HOLD_DURATION, HOLD_TYPE,
                        // BUY_ALLOW, QUOT_ALLOW, FM_STOCK, QAPPROVE_ALLOW, ADD_TO_SHOW,
                        // CONSG_LIST, VSTOCK_ALLOW, FTP_STOCK_ALLOW. Readers split on "|" by
                        // position, so reordering shifts every later field. FM_STOCK goes through
                        // Convert.ToInt64, which throws on NULL.
                        Value = Convert.ToString(dt.Rows[0]["USER_TYPE"]) + "|" + HOLD_DURATION + "|" + Convert.ToString(dt.Rows[0]["HOLD_TYPE"]) + "|" + Convert.ToString(dt.Rows[0]["BUY_ALLOW"]) + "|" + Convert.ToString(dt.Rows[0]["QUOT_ALLOW"]) + "|" + Convert.ToInt64(dt.Rows[0]["FM_STOCK"]) + "|" + Convert.ToString(dt.Rows[0]["QAPPROVE_ALLOW"]) + "|" + Convert.ToString(dt.Rows[0]["ADD_TO_SHOW"]) + "|" + Convert.ToString(dt.Rows[0]["CONSG_LIST"]) + "|" + Convert.ToString(dt.Rows[0]["VSTOCK_ALLOW"]) + "|" + Convert.ToString(dt.Rows[0]["FTP_STOCK_ALLOW"]);
                    }
                }
                else
                {
                    // Any other Type names a USER_MAS column. It is wrapped in brackets with "]"
                    // doubled, so "BID_ALLOW" becomes [BID_ALLOW] and "a]b" becomes [a]]b],
                    // keeping the text a single identifier. A name that is not a column makes the
                    // query fail and the error is rethrown. ISNULL turns a NULL value into 0.
                    string Column = "[" + Convert.ToString(Type).Replace("]", "]]") + "]";
                    RetValue = Convert.ToString(DB.ExecuteMyScalar("SELECT ISNULL(" + Column + ", 0) " + Column + " FROM USER_MAS WHERE USER_ID = " + UserID) ?? "");
                }

                // RetValue must be numeric at this point. For "ALL" it is "1", and the pipe string
                // in Value replaces it; for a column holding 2, "2" is returned. An empty or
                // non-numeric value makes Convert.ToInt32 throw, and zero or below gives "0".
                if (Convert.ToInt32(RetValue) > 0)
                {
                    if (Value != "")
                    {
                        RetValue = Value;
                    }
                    return RetValue;
                }
                else
                {
                    return "0";
                }
            }
            catch (Exception ex) { throw ex; }
        }
        /// <summary>
        /// The parameter is used as USER_ID, not as a USER_LOG token. The method returns every
        /// USER_MAS column for that user, or null when there is no row, so callers must null-check
        /// rather than test Rows.Count.
        /// </summary>
        public static DataTable GetUserDetail(int Token)
        {
            try
            {
                PribevioSqlDB DB = new PribevioSqlDB();
                DataTable dt = new DataTable();
                dt = DB.GetData("SELECT * FROM USER_MAS WHERE USER_ID = " + Token);
                if (dt == null || dt.Rows.Count <= 0) return null;
                return dt;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Counts chat contacts whose number ends in the same ten characters as MobNo. Reversing,
        /// taking the first ten characters and reversing again yields the last ten, so
        /// "0012345678901" matches a stored "2345678901". Inputs shorter than ten characters are
        /// compared whole. Returns the count, or 0.
        /// </summary>
        public static int CheckMobileNo(string MobileNo, string WebSite)
        {
            try
            {
                int UserID;
                PribevioSqlDB DB = new PribevioSqlDB();
                UserID = StrToInt(Convert.ToString(DB.ExecuteMyScalar("select count(1) from whatsapp_contacts where reverse(substring(reverse(contact_no),1,10)) =reverse(substring(reverse('" + SqlText(MobileNo) + "'),1,10)) ")));
                if(UserID <= 0)
                    return 0;
                else
                    return UserID;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #region Stock
        /// <summary>
        /// Lists per-group, pointer, purity and color piece counts for one shape. The token goes in
        /// as an int and is not checked through CheckToken.
        /// </summary>
        public static List<ParaWiseSummary> ParaWiseSummary(string Token, string Shape)
        {
            PribevioSqlDB DB = new PribevioSqlDB();

            try
            {
                List<ParaWiseSummary> Data = new List<ParaWiseSummary>();
                using (SqlDataReader DR = (SqlDataReader)DB.ExecuteMyReader("GET_PARA_WISE_SUMMARY " + StrToInt(Token) + ",'" + SqlText(Shape) + "'"))
                {
                    if (DR.HasRows == true)
                    {
                        while (DR.Read())
                        {
                            ParaWiseSummary P = new ParaWiseSummary();
                            P.GROUP_NAME = Convert.ToString(DR.GetValue(DR.GetOrdinal("GROUP_NAME")));
                            P.POINTER = Convert.ToString(DR.GetValue(DR.GetOrdinal("POINTER")));
                            P.FROM_WEIGHT = StrToDecimal(DR.GetValue(DR.GetOrdinal("FROM_WEIGHT")));
                            P.TO_WEIGHT = StrToDecimal(DR.GetValue(DR.GetOrdinal("TO_WEIGHT")));
                            P.PURITY = Convert.ToString(DR.GetValue(DR.GetOrdinal("PURITY")));
                            P.COLOR = Convert.ToString(DR.GetValue(DR.GetOrdinal("COLOR")));
                            P.POINTER_SR = StrToInt(DR.GetValue(DR.GetOrdinal("POINTER_SR")));
                            P.PCS = StrToInt(DR.GetValue(DR.GetOrdinal("PCS")));
                            Data.Add(P);
                        }
                    }
                    DR.Close();
                }
                return Data;
            }
            catch (Exception ex) { throw ex; }
            finally { DB = null; }
        }
        /// <summary>
        /// Piece counts for one shape, color group, purity group and pointer, each passed as
        /// escaped text; any NULL number becomes 0 in ParaWiseStoneCount.
        /// </summary>
        public static List<ParaWiseStoneCount> ParaWiseStoneCount(string Token, string Shape, string ColorGroup, string PurityGroup, string Pointer)
        {
            PribevioSqlDB DB = new PribevioSqlDB();

            try
            {
                List<ParaWiseStoneCount> Data = new List<ParaWiseStoneCount>();
                using (SqlDataReader DR = (SqlDataReader)DB.ExecuteMyReader("GET_PARA_WISE_STONE_COUNT " + StrToInt(Token) + ",'" + SqlText(Shape) + "','" + SqlText(ColorGroup) + "','" + SqlText(PurityGroup) + "','" + SqlText(Pointer) + "'"))
                {
                    if (DR.HasRows == true)
                    {
                        while (DR.Read())
                        {
                            ParaWiseStoneCount P = new ParaWiseStoneCount();
                            P.SHAPE = Convert.ToString(DR.GetValue(DR.GetOrdinal("SHAPE")));
                            P.SHAPE_SR = StrToInt(DR.GetValue(DR.GetOrdinal("SHAPE_SR")));
                            P.COLOR_SR = StrToInt(DR.GetValue(DR.GetOrdinal("COLOR_SR")));
                            P.COLOR = Convert.ToString(DR.GetValue(DR.GetOrdinal("COLOR")));
                            P.PURITY_GROUP = Convert.ToString(DR.GetValue(DR.GetOrdinal("PURITY_GROUP")));
                            P.PURITY = Convert.ToString(DR.GetValue(DR.GetOrdinal("PURITY")));
                            P.PCS = StrToInt(DR.GetValue(DR.GetOrdinal("PCS")));
                            Data.Add(P);
                        }
                    }
                    DR.Close();
                }
                return Data;
            }
            catch (Exception ex) { throw ex; }
            finally { DB = null; }
        }
        /// <summary>
        /// Returns the proc's scalar as an int; an empty or non-numeric result gives 0.
        /// </summary>
        public static int TotalOfAvailableStock(string Token)
        {
            PribevioSqlDB DB = new PribevioSqlDB();

            try
            {
                return StrToInt(Convert.ToString(DB.ExecuteMyScalar("GET_TOTAL_STOCK_COUNT " + StrToInt(Token))));
            }
            catch (Exception ex) { throw ex; }
            finally { DB = null; }
        }

        #endregion

        #region For Orders

        /// <summary>
        /// Removes stones from a user's view list. Only the open USER_LOG row is checked here, not
        /// the USER_MAS STATUS that CheckToken also tests. Results are "send" after work is done,
        /// "fail" for an empty Selection, "" for an unknown SelectionType or a CART call without a
        /// STOCKID cookie, and the exception message if anything throws.
        /// </summary>
        public static string DeleteViewList(string Token, string SelectionType, string Selection, string Websitename)
        {
            PribevioSqlDB DB = new PribevioSqlDB();
            string RetValue = string.Empty;
            try
            {
                string UserId = Convert.ToString(DB.ExecuteMyScalar("SELECT USER_ID FROM USER_LOG WHERE SRNO = " + StrToInt(Token) + " AND LOGOUT_TIME IS NULL"));
                if (StrToInt(UserId) <= 0) return "Login Again";
                if (Selection != string.Empty)
                {
                    if (SelectionType == "W" || SelectionType == "WH")
                    {
                        // Each comma-separated packet is deleted separately with its quotes
                        // removed. "P1,P2" issues two DELETEs, each limited to this user and to
                        // ORDER_TYPE equal to the selection type.
                        string[] selArr = Selection.Split(','); int packetCount = 0; packetCount = selArr.Length;
                        for (int i = 0; i < packetCount; i++)
                        {
                            DB.ExecuteQuary("DELETE FROM ORDER_STONE WHERE PACKET_NO ='" + selArr[i].Replace("'", "") + "' AND USER_ID=" + UserId + " AND ORDER_TYPE='" + SelectionType.ToString() + "'");
                        }
                        RetValue = "send";
                    }
                    else if (SelectionType == "CART")
                    {
                        // CART selections live only in the browser's STOCKID cookie, not in
                        // ORDER_STONE, so this branch edits the cookie through HttpContext.
                        if (HttpContext.Current.Request.Cookies["STOCKID"] != null)
                        {
                            string StockID = string.Empty;
                            var cookie = HttpContext.Current.Request.Cookies["STOCKID"];
                            if (cookie.Value != null)
                            {
                                // Ids are compared after trimming both sides, and the remaining
                                // ids keep their order. For example, cookie "11, 12,13" with
                                // Selection "12" becomes "11,13".
                                string[] selIds = Selection.Split(',').Select(x => x.Trim()).ToArray();
                                StockID = string.Join(",", cookie.Value.Split(',').Where(x => !selIds.Contains(x.Trim())));
                                cookie.Value = StockID;
                                // When nothing remains, the response cookie gets a past expiry so
                                // the browser drops it. Otherwise the edited cookie is added to
                                // the response, replacing the old value.
                                if (cookie.Value == string.Empty)
                                {
                                    HttpContext.Current.Response.Cookies["STOCKID"].Expires = DateTime.Now.AddDays(-1);
                                }
                                else
                                {
                                    HttpContext.Current.Response.Cookies.Add(cookie);
                                }
                            }
                            StockID = null;
                            RetValue = "send";
                        }
                    }
                }
                else
                {
                    RetValue = "fail";
                }
                return RetValue;
            }
            catch (Exception ex)
            {
                return ex.Message;

            }
            finally
            {
                // These assignments run after the return value has been evaluated, so clearing
                // RetValue here does not change what the caller receives.
                SelectionType = Selection = Websitename = null;
                DB = null;
                RetValue = null;
            }
        }
        /// <summary>
        /// Passes the user id, stock type and transaction id to REMOVE_STONE_FROM_LIST. The scalar
        /// result is ignored, so "SUCCESS" means only that nothing threw, and any exception becomes
        /// "Fail".
        /// </summary>
        public static string RemoveStoneFromList(string Token, string TransId, string StockType)
        {
            PribevioSqlDB DB = new PribevioSqlDB();
            try
            {
                int UserId = CheckToken(Token);
                if (StrToInt(UserId) <= 0) return "Login Again";
                DB.ExecuteMyScalar("EXEC REMOVE_STONE_FROM_LIST " + UserId + ",'" + SqlText(StockType) + "','" + SqlText(TransId) + "'");
                return "SUCCESS";
            }
            catch
            {
                return "Fail";
            }
            finally
            {
                DB = null;
            }
        }
        /// <summary>
        /// Builds the hold choices offered to the token's user and returns them serialized.
        /// Otherwise it returns "Login Again" or an exception message.
        /// </summary>
        public static string HoldMinType(string Token)
        {
            try
            {
                PribevioSqlDB DB = new PribevioSqlDB();

                int UserId = CheckToken(Token);
                if (UserId <= 0) return "Login Again";
                string UserIdStr = Convert.ToString(UserId);

                DataTable HoldMinDT = new DataTable();
                // Hold-minute options are limited by the user's HOLD_DURATION, with both sides
                // cast to INT and NULL treated as 0. With a duration of 30, categories 15 and 30
                // are kept and 60 is dropped.
                HoldMinDT = DB.GetData("SELECT CATEGORY,DESCRIPTION FROM CATEGORY_MAS WHERE TYPE = 'HOLD_MINUTE' AND CAST(ISNULL(CATEGORY,'0') AS INT) <= (SELECT CAST(ISNULL(HOLD_DURATION,'0') AS INT) FROM USER_MAS WHERE USER_ID =" + UserIdStr + ")");
                DataTable HoldTypeDT = new DataTable();
                // Hold types are those whose CATEGORY appears in the user's comma-separated
                // HOLD_TYPE, split by the SQL SPLIT function. VALUE_1 is returned as ORDER_NO.
                HoldTypeDT = DB.GetData("SELECT CATEGORY,DESCRIPTION,CAST(VALUE_1 AS INT) AS ORDER_NO FROM CATEGORY_MAS WHERE TYPE = 'HOLD' AND CATEGORY IN (SELECT ITEM FROM SPLIT((SELECT HOLD_TYPE FROM USER_MAS WHERE USER_ID =" + UserIdStr + "),','))");

                // Each row becomes a list of its values as strings, in column order, so the client
                // receives positions rather than names. A HOLD_MINUTE row is [CATEGORY,
                // DESCRIPTION] and a HOLD row is [CATEGORY, DESCRIPTION, ORDER_NO]; DBNull values
                // become "".
                string[] HoldMinColumnNames = HoldMinDT.Columns.Cast<DataColumn>().Select(x => x.ColumnName).ToArray();
                string[] HoldTypeColumnNames = HoldTypeDT.Columns.Cast<DataColumn>().Select(x => x.ColumnName).ToArray();
                var listHoldMinRows = HoldMinDT.Rows.Cast<DataRow>().ToList();
                var listHoldTypeRows = HoldTypeDT.Rows.Cast<DataRow>().ToList();

                List<List<String>> listHoldMinRowValues = new List<List<String>>();
                List<List<String>> listHoldTypeRowValues = new List<List<String>>();
                foreach (var dataRow in listHoldMinRows)
                {
                    List<String> dataRows = new List<String>();
                    for (int i = 0; i < HoldMinColumnNames.Length; i++)
                    {
                        dataRows.Add(dataRow[HoldMinColumnNames[i].ToString()].ToString());
                    }
                    listHoldMinRowValues.Add(dataRows);
                }
                foreach (var dataRow in listHoldTypeRows)
                {
                    List<String> dataRows = new List<String>();
                    for (int i = 0; i < HoldTypeColumnNames.Length; i++)
                    {
                        dataRows.Add(dataRow[HoldTypeColumnNames[i].ToString()].ToString());
                    }
                    listHoldTypeRowValues.Add(dataRows);
                }

                // Both row lists are handed to w's constructor, and the resulting object is
                // serialized with JavaScriptSerializer.
                w<List<List<string>>, List<List<string>>> s = new w<List<List<string>>, List<List<string>>>(listHoldMinRowValues, listHoldTypeRowValues);
                JavaScriptSerializer serializer = new JavaScriptSerializer();
                return serializer.Serialize(s);
            }
            catch (Exception ex) { return ex.Message; }
        }
        /// <summary>
        /// Places a hold on the selected packets for a token user who passes the HOLD_ALLOW rule in
        /// CheckRights. Returns "Login Again", "" for an empty selection, "Hold not allowed to
        /// you..", the pipe-separated result of PopulateHoldStoneRecord, or an exception message.
        /// </summary>
        public static string SaveHoldStone(string Token, string Selection, string Hold, string Narration, string HoldType, string PartyName = "")
        {
            string RetValue = string.Empty; PribevioSqlDB DB = new PribevioSqlDB(); MainOrderStoneEntity ObjOrder = new MainOrderStoneEntity();
            try
            {
                string UserIdStr = Convert.ToString(DB.ExecuteMyScalar("SELECT USER_ID FROM USER_LOG WHERE SRNO=" + StrToInt(Token) + " AND LOGOUT_TIME IS NULL"));
                if (StrToInt(UserIdStr) <= 0) return "Login Again";
                if (string.IsNullOrEmpty(Selection)) return string.Empty;
                if (CheckRights(Convert.ToInt32(UserIdStr), "HOLD_ALLOW") == "1")
                {
                    if (!string.IsNullOrEmpty(UserIdStr))
                    {
                        // Single quotes are removed, not doubled, before the selection reaches
                        // PopulateHoldStoneRecord and the log text.
                        string SelectedRows = Selection.Replace("'", "");
                        string Result = ObjOrder.PopulateHoldStoneRecord(SelectedRows, Hold, Narration, UserIdStr, HoldType, PartyName);
                        string[] HoldResult = Result.Split('|');
                        RetValue = Result;
                        // An activity log entry without mail is written with the packet list and
                        // the token after every hold attempt, whatever the result text says.
                        UserLogInfo objUserLogInfo = new UserLogInfo();
                        objUserLogInfo.USER_ID = Convert.ToInt32(UserIdStr);
                        objUserLogInfo.IS_MAIL = false;
                        objUserLogInfo.LOG_DETAIL = "Request For Hold Stone From Rallerex site ." + SelectedRows;
                        objUserLogInfo.ACTION_TYPE = "Hold Stone";
                        objUserLogInfo.TOKEN_NO = Token;
                        objUserLogInfo.USER_LOG_INFO(objUserLogInfo);
                    }
                    else
                    {
                        RetValue = "REDIRECT";
                    }
                }
                else
                {
                    RetValue = "Hold not allowed to you..";
                }
                return RetValue.ToString();
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
            finally
            {
                Selection = Hold = Narration = RetValue = null;
                DB = null; ObjOrder = null;
            }

        }
        /// <summary>
        /// Releases holds on the listed packets. The count query first confirms that at least one
        /// of them has an ORDER_TYPE 'H' row for this user, and then HoldStone.UnHoldStone is
        /// called with an empty type. Every message other than "Success" begins with a space.
        /// </summary>
        public static string UnHoldStone(string Token, string PacketNo)
        {
            PribevioSqlDB DB = new PribevioSqlDB();
            try
            {
                int UserId = CheckToken(Token);
                if (UserId <= 0) return "Login Again";
                string UserIdStr = Convert.ToString(UserId);

                if (string.IsNullOrEmpty(PacketNo)) return string.Empty;

                if (UserIdStr != "")
                {
                    // A comma list becomes an IN list: "P1,P2" turns into ('P1','P2'). Quotes are
                    // doubled first, so only commas separate packets. If any one packet matches,
                    // the whole list is passed on.
                    if (Convert.ToString(DB.ExecuteMyScalar("SELECT COUNT(SRNO) FROM ORDER_STONE WHERE PACKET_NO IN ('" + SqlText(PacketNo).Replace(",", "','") + "') AND ORDER_TYPE='H' AND USER_ID=" + UserIdStr)) != "0")
                    {
                        if (HoldStone.UnHoldStone(PacketNo, Convert.ToInt32(UserIdStr), "") == "Success")
                        {
                            return "Success";
                        }
                        return " Stone is not unhold.";
                    }
                    return " Stone is not hold.";
                }
                return " You have no rights to hold stone.";
            }
            catch (Exception ex) { throw ex; }
            finally { PacketNo = null; }
        }
        /// <summary>
        /// Follows the same flow as UnHoldStone, except that the order type is a parameter. An
        /// empty Type becomes "H", and the chosen type is used in both the count query and the
        /// HoldStone.UnHoldStone call.
        /// </summary>
        public static string UnHoldStoneAll(string Token, string PacketNo, string Type = "")
        {
            PribevioSqlDB DB = new PribevioSqlDB();
            try
            {
                int UserId = CheckToken(Token);
                if (UserId <= 0) return "Login Again";
                string UserIdStr = Convert.ToString(UserId);

                if (string.IsNullOrEmpty(PacketNo)) return string.Empty;

                if (UserIdStr != "")
                {
                    if (Type == "") { Type = "H"; }
                    if (Convert.ToString(DB.ExecuteMyScalar("SELECT COUNT(SRNO) FROM ORDER_STONE WHERE PACKET_NO IN ('" + SqlText(PacketNo).Replace(",", "','") + "') AND ORDER_TYPE='" + SqlText(Type) + "' AND USER_ID=" + UserIdStr)) != "0")
                    {
                        if (HoldStone.UnHoldStone(PacketNo, Convert.ToInt32(UserIdStr), Type) == "Success")
                        {
                            return "Success";
                        }
                        return " Stone is not unhold.";
                    }
                    return " Stone is not hold.";
                }
                return " You have no rights to hold stone.";
            }
            catch (Exception ex) { throw ex; }
            finally { PacketNo = null; }
        }
        #endregion


        /// <summary>
        /// Pages stock through SP_IPHONE_STOCK. Start and Stop are parsed to ints, with non-numeric
        /// text becoming 0, and WhereCond is passed as escaped text for the proc to apply. The
        /// table is returned as JSON through JqueryPageMethod.DatatableToJson.
        /// </summary>
        public static string GetFullStock(string Token, string Type, string Start, string Stop, string WhereCond = "")
        {
            PribevioSqlDB DB = new PribevioSqlDB();

            try
            {
                int UserId = CheckToken(Token);
                if (UserId <= 0) return "Login Again";
                string UserIdStr = Convert.ToString(UserId);

                DataTable dt = DB.GetData("SP_IPHONE_STOCK " + UserIdStr + ",'" + SqlText(Type) + "'," + StrToInt(Start) + "," + StrToInt(Stop) + ",'" + SqlText(WhereCond) + "'");
                return JqueryPageMethod.DatatableToJson(dt);
            }
            catch (Exception ex) { throw ex; }
            finally { DB = null; }
        }

        /// <summary>
        /// Validates the token, then delegates to ManageStock.GetWebStock. ShowFinalCalc must be
        /// numeric text, because Convert.ToInt32 throws otherwise and that is rethrown; the default
        /// "1" arrives as 1.
        /// </summary>
        public static string GetFullStockNEW(string Token, string FormName, string Currency, string Type, string WhereCondition, string Start, string End, string SortBy, string IsNew, string ShowFinalCalc = "1")
        {
            PribevioSqlDB DB = new PribevioSqlDB();
            try
            {
                int UserId = CheckToken(Token);
                if (UserId <= 0) return "Login Again";
                string User_Id = Convert.ToString(UserId);

                return ManageStock.GetWebStock(FormName, User_Id, Currency, Type, WhereCondition, Start, End, SortBy, Convert.ToInt32(ShowFinalCalc));
            }
            catch (Exception ex) { throw ex; }
            finally { DB = null; }
        }
        /// <summary>
        /// Matches GetFullStockNEW except that it calls GetWebStockForService, so parameter changes
        /// need to be made in both.
        /// </summary>
        public static string GetFullStockNEWService(string Token, string FormName, string Currency, string Type, string WhereCondition, string Start, string End, string SortBy, string IsNew, string ShowFinalCalc = "1")
        {
            PribevioSqlDB DB = new PribevioSqlDB();
            try
            {
                int UserId = CheckToken(Token);
                if (UserId <= 0) return "Login Again";
                string User_Id = Convert.ToString(UserId);

                return ManageStock.GetWebStockForService(FormName, User_Id, Currency, Type, WhereCondition, Start, End, SortBy, Convert.ToInt32(ShowFinalCalc));
            }
            catch (Exception ex) { throw ex; }
            finally { DB = null; }
        }

        /// <summary>
        /// Exports filtered stock to Excel for the token's user through EmailUtility with action
        /// "EXPORT_EXCEL". The blank strings and "0" values fill the helper's remaining positional
        /// arguments, and the helper's result is returned unchanged.
        /// </summary>
        public static string ExcelExport(string Token, string WhereCondition, string StockType, bool IsMail, bool showFinalAmt)
        {
            PribevioSqlDB DB = new PribevioSqlDB();

            int UserId = CheckToken(Token);
            if (UserId <= 0) return "Login Again";
            string User_Id = Convert.ToString(UserId);
            return EmailUtility.ExportStockExcelAndEmail("", User_Id, "EXPORT_EXCEL", WhereCondition, StockType, "", "", "", "", "0", "0", IsMail, showFinalAmt);
        }

        /// <summary>
        /// Uses the same helper with action "EMAIL_STOCK". An empty result is treated as success
        /// and reported as the literal "SUCESS", which callers must match character for character.
        /// </summary>
        public static string EmailStock(string Token, string WhereCondition, string StockType, bool IsMail, bool showFinalAmt)
        {
            PribevioSqlDB DB = new PribevioSqlDB();

            int UserId = CheckToken(Token);
            if (UserId <= 0) return "Login Again";
            string User_Id = Convert.ToString(UserId);
            string RetValue = EmailUtility.ExportStockExcelAndEmail("", User_Id, "EMAIL_STOCK", WhereCondition, StockType, "", "", "", "", "0", "0", IsMail, showFinalAmt);
            if (RetValue == "") { RetValue = "SUCESS"; }
            return RetValue;
        }

        /// <summary>
        /// Works like EmailStock, but always passes false for both the mail and final-amount flags.
        /// </summary>
        public static string EmailAll(string Token, string WhereCondition, string StockType)
        {
            PribevioSqlDB DB = new PribevioSqlDB();

            int UserId = CheckToken(Token);
            if (UserId <= 0) return "Login Again";
            string User_Id = Convert.ToString(UserId);
            string RetValue = EmailUtility.ExportStockExcelAndEmail("", User_Id, "EMAIL_STOCK", WhereCondition, StockType, "", "", "", "", "0", "0", false, false);
            if (RetValue == "") { RetValue = "SUCESS"; }
            return RetValue;
        }

        /// <summary>
        /// Books an office appointment for the selected packets on behalf of the token's user. The
        /// appointment fields go unchanged to AppointmentInfo.ADD_TO_OFFICE, and its result string
        /// is returned.
        /// </summary>
        public static string AddToOffice(string Token, string USER_ID, string SEL_PACKETS, string APPOINT_DATE, string APPOINT_TIME, string SALESMAN, string COMMENT
            , string ClientName = ""
            , string RoomNo = ""
            , string BrokerName = ""
            , int BrokerId = 0
            , string AssistedSalesman = ""
            , string CustomerName = ""
            , string CustomerId = "0"
            , string Salesman_name = ""
            , string Salesman_id = "0")
        {
            PribevioSqlDB DB = new PribevioSqlDB();

            int UserId = CheckToken(Token);
            if (UserId <= 0) return "Login Again";
            string User_Id = Convert.ToString(UserId);

            // The token is put into the session under LOG_ID before ADD_TO_OFFICE runs, which
            // requires HttpContext.Current and a session for this request.
            HttpContext.Current.Session["LOG_ID"] = Token;
            string range = AppointmentInfo.ADD_TO_OFFICE(User_Id, SEL_PACKETS, APPOINT_DATE, APPOINT_TIME, SALESMAN, COMMENT, ClientName, RoomNo, BrokerName, BrokerId, AssistedSalesman, CustomerName, CustomerId, Salesman_name, Salesman_id);
            return range;
        }

        #region For OfflineData

        /// <summary>
        /// Returns the dashboard count proc's table as JSON for the token's user. There is no
        /// catch, so database errors reach the caller.
        /// </summary>
        public static string DashBorad(string Token)
        {
            PribevioSqlDB DB = new PribevioSqlDB();

            int UserId = CheckToken(Token);
            if (UserId <= 0) return "Login Again";
            string UserIdStr = Convert.ToString(UserId);

            DataTable dt = DB.GetData("GET_DASHBORAD_COUNT " + UserIdStr);
            return JqueryPageMethod.DatatableToJson(dt);
        }
        #endregion

        /// <summary>
        /// Unlike the other members, this is an instance method. It loads export criteria for a
        /// show, uses the QUERY text of the first row as the where-condition, and emails a FULL
        /// Excel export under a fixed user id with both flags true. Any exception, including an
        /// empty table, returns "FAIL".
        /// </summary>
        public string ExportShowStonesInMail(string ShowName, string Criteria)
        {
            MainExcelExport objexport = new MainExcelExport();
            try
            {
                DataTable dt = DataQuery.Get_Packets_For_Export(ShowName, Criteria);
                return EmailUtility.ExportStockExcelAndEmail("", "10586", "EXPORT_EXCEL", System.Convert.ToString(dt.Rows[0]["QUERY"]), "FULL", "", "", "", "", "0", "0", true, true);
            }

            catch (Exception)
            {
				return "FAIL";
			}
			finally
            {
            }
        }
        /// <summary>
        /// Runs the same two checks as CheckToken but answers with the user id as text or "Login
        /// Again". It has no try, so database errors reach the caller.
        /// </summary>
        public static string CheckTokenstatus(string Token)
        {
            PribevioSqlDB DB = new PribevioSqlDB();
            string UserId = Convert.ToString(DB.ExecuteMyScalar("SELECT USER_ID FROM USER_LOG WHERE SRNO = " + StrToInt(Token) + " AND LOGOUT_TIME IS NULL"));
            if (StrToInt(UserId) > 0)
            {
                string UUserId = Convert.ToString(DB.ExecuteMyScalar("select user_id from user_mas where status=1 AND user_id=" + UserId));
                if (StrToInt(UUserId) > 0)
                {
                    return (UUserId);

                }
                else
                {
                    return "Login Again";
                }
            }
            else
            {
                return "Login Again";
            }
        }

        #region For Remove Upload UUID
        /// <summary>
        /// PERFORM selects the action. "INSERT" passes the packet, hours, source, website flag,
        /// user and comment with sequence 0. "DELETE" passes only the sequence number and user,
        /// with blank fields. Anything else returns "PASS TYPE PERFORM" without touching the
        /// database, and any exception gives "Fail".
        /// </summary>
        public static string RemoveUploadData(int userid, string PACKET_NO, int HOURS, string FROMREMOVE, int REMOVEFROMWEBSITE, string COMMENT, int SEQ_NO, string PERFORM)
        {
            try
            {
                PribevioSqlDB DB = new PribevioSqlDB();
                if (PERFORM == "INSERT")
                {
                    DB.GetData("SP_REMOVE_DATA_FROM_UPLOAD '" + SqlText(PACKET_NO) + "','" + HOURS + "','" + SqlText(FROMREMOVE) + "','" + REMOVEFROMWEBSITE + "','" + PERFORM + "',0," + userid + ",'" + SqlText(COMMENT) + "'");
                }
                else if (PERFORM == "DELETE")
                {
                    DB.GetData("SP_REMOVE_DATA_FROM_UPLOAD '','','','','DELETE','" + SEQ_NO + "'," + userid + "");
                }
                else
                {
                    return "PASS TYPE PERFORM";
                }
                return "Success";
            }
            catch (Exception)
            {
                return "Fail";
            }
        }
        /// <summary>
        /// Returns the removed-data table for TYPEDATA, or null if the query throws.
        /// </summary>
        public static DataTable GetStoneDetailForRemoveStone(int userid, string TYPEDATA)
        {
            DataTable dt = null;
            try
            {
                PribevioSqlDB DB = new PribevioSqlDB();
                string sqlStr = "SP_GET_REMOVED_DATA_BJR '" + SqlText(TYPEDATA) + "'";
                dt = DB.GetData(sqlStr);
                return dt;
            }
            catch (Exception)
            {
                return dt;
            }
        }
        /// <summary>
        /// Returns the dataset for one packet, or null on failure, so callers must null-check
        /// before reading Tables.
        /// </summary>
        public static DataSet GetPacketDetail(int userid, string PACKETNO)
        {
            DataSet ds = null;
            try
            {
                PribevioSqlDB DB = new PribevioSqlDB();
                string sqlStr = "SP_GET_DATA_FOR_RAPNET '" + SqlText(PACKETNO) + "'";
                ds = DB.GetDataset(sqlStr);
                return ds;
            }
            catch (Exception)
            {
                return ds;
            }
        }

        #endregion

        #region For WhatsApp bot
        /// <summary>
        /// Holds one packet for a user identified by chat contact id. The checks run in order:
        /// known contact, allowed hold type, duration within limit, packet available. The first
        /// failure returns a one-item list carrying its message; on success the message states the
        /// hold and automatic release times.
        /// </summary>
        public static List<HoldMsg> WhHoldStone(string MobNo, string PacketNo, string HoldType, string HoldDuration, string Comments)
        {
            string RetValue = string.Empty;
            List<HoldMsg> LstStoneMsg = new List<HoldMsg>();
            MainOrderStoneEntity ObjOrder = new MainOrderStoneEntity();
            HoldMsg ObjStoneMsg = new HoldMsg();
            PribevioSqlDB DB = new PribevioSqlDB();
            try
            {
                bool ValidRequest = true;
                string UserId = string.Empty;
                DataTable dtUserDetail = CheckUser(MobNo);
                if (dtUserDetail != null && dtUserDetail.Rows.Count > 0)
                {
                    UserId = dtUserDetail.Rows[0]["USER_SEQ"].ToString();
                    // This is a substring test on the stored HOLD_TYPE text, which is not split. A
                    // stored "AB,C" accepts "B" as well as "AB" and "C"; only HoldType is trimmed.
                    if (!dtUserDetail.Rows[0]["Hold_TYPE"].ToString().Contains(HoldType.Trim()))
                    {
                        ObjStoneMsg.HoldStoneMsg = "Hold Type is not valid.";
                        LstStoneMsg.Add(ObjStoneMsg);
                        return LstStoneMsg;
                    }
                    // Both durations must be whole numbers, since non-numeric text makes
                    // Convert.ToInt32 throw and the exception is rethrown. A request of 30 against
                    // a limit of 20 is refused, while equal values pass.
                    if (Convert.ToInt32(HoldDuration) > Convert.ToInt32(dtUserDetail.Rows[0]["HOLD_DURATION"].ToString()))
                    {
                        ObjStoneMsg.HoldStoneMsg = "Hold Duration is not valid.";
                        LstStoneMsg.Add(ObjStoneMsg);
                        return LstStoneMsg;
                    }
                    // Availability is checked before any write, so a packet that is not in STATUS
                    // 1 gets a readable message and never reaches PopulateHoldStoneRecord.
                    string CheckPkt = CheckPacketAvablity(PacketNo, "HOLD");
                    if (CheckPkt == "valid")
                    {
                        ValidRequest = true;
                    }
                    else
                    {
                        ObjStoneMsg.HoldStoneMsg = CheckPkt;
                        LstStoneMsg.Add(ObjStoneMsg);
                        return LstStoneMsg;
                    }
                }
                else
                {
                    ObjStoneMsg.HoldStoneMsg = " You have no rights to hold.";
                    LstStoneMsg.Add(ObjStoneMsg);
                    return LstStoneMsg;
                }

                if (UserId != "" & ValidRequest)
                {
                    string SelectedRows = PacketNo.Replace("'", "");

                    string Result = ObjOrder.PopulateHoldStoneRecord(SelectedRows, HoldDuration, Comments, UserId, HoldType, "");

                    // An empty first pipe field from PopulateHoldStoneRecord means nothing was
                    // held, which leads to the "not availble" reply.
                    if (Result.Split('|')[0] != "")
                    {
                        // Reads back this packet's hold row. HOLDTIME and UNHOLDTIME use style 120
                        // (yyyy-mm-dd hh:mi:ss). MsgHoldTime and MsgUnHoldTime use style 103
                        // dd/mm/yyyy followed by the 12-hour time cut from style 22. Release is
                        // TRANS_DATE plus HOLD_DURATION minutes, and only the first row is used.
                        string strHoldTime = "SELECT TRANS_DATE,CONVERT(VARCHAR(30),TRANS_DATE,120) HOLDTIME, CONVERT(VARCHAR(30),DATEADD(MINUTE,CAST(HOLD_DURATION AS INT),TRANS_DATE),120) UNHOLDTIME, CONVERT(varchar(10),TRANS_DATE, 103) + ' ' + LTRIM(RIGHT(CONVERT(CHAR(20),TRANS_DATE, 22), 11)) MsgHoldTime, CONVERT(VARCHAR(10),DATEADD(MINUTE,CAST(HOLD_DURATION AS INT),TRANS_DATE),103) + ' '+  LTRIM(RIGHT(CONVERT(CHAR(20),DateAdd(Minute,cast(Hold_Duration as int),Trans_date), 22), 11)) MsgUnHoldTime FROM ORDER_STONE WHERE ORDER_TYPE='H' AND PACKET_NO='" + SelectedRows + "' ";
                        DataTable dtHoldDetail = DB.GetData(strHoldTime);
                        if (dtHoldDetail != null && dtHoldDetail.Rows.Count > 0)
                        {
                            string HoldTime = Convert.ToString(dtHoldDetail.Rows[0]["MsgHoldTime"]);
                            string UnHoldTime = Convert.ToString(dtHoldDetail.Rows[0]["MsgUnHoldTime"].ToString().Trim());

                            ObjStoneMsg.HoldStoneMsg = SelectedRows + " is hold for " + HoldDuration + " min at " + HoldTime + " will be auto release on " + UnHoldTime + "";
                            ObjStoneMsg.Hold_Time = Convert.ToString(dtHoldDetail.Rows[0]["HoldTime"].ToString());
                            ObjStoneMsg.UNHold_Time = Convert.ToString(dtHoldDetail.Rows[0]["UnHoldTime"].ToString());
                            ObjStoneMsg.Hold_Status = true;

                            LstStoneMsg.Add(ObjStoneMsg);
                            return LstStoneMsg;
                        }
                    }
                    else
                    {
                        ObjStoneMsg.HoldStoneMsg = "Stone not availble for hold.";
                        LstStoneMsg.Add(ObjStoneMsg);
                        return LstStoneMsg;
                    }
                }
                // Reached when the hold succeeded but no hold row was read back; the message
                // object is then returned with none of its fields set.
                LstStoneMsg.Add(ObjStoneMsg);
                return LstStoneMsg;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                PacketNo = HoldDuration = Comments = null;
                DB = null;
                ObjOrder = null;
            }
        }

        /// <summary>
        /// Releases a hold through the chat path. The contact id gives the user, and the count
        /// query requires an ORDER_TYPE 'H' row for this packet and user before
        /// HoldStone.UnHoldStone is called with an empty type. PacketNo is treated as one value
        /// here, not as a comma list.
        /// </summary>
        public static List<HoldMsg> WhUnHoldStone(string MobNo, string PacketNo)
        {
            List<HoldMsg> LstStoneMsg = new List<HoldMsg>();
            PribevioSqlDB DB = new PribevioSqlDB();
            HoldMsg ObjStoneMsg = new HoldMsg();
            try
            {
                string UserId = string.Empty;
                DataTable dtUserDetail = CheckUser(MobNo);
                if (dtUserDetail != null && dtUserDetail.Rows.Count > 0)
                {
                    UserId = Convert.ToString(dtUserDetail.Rows[0]["USER_SEQ"]);

                    if (Convert.ToString(DB.ExecuteMyScalar("SELECT COUNT(SRNO) FROM ORDER_STONE WHERE PACKET_NO IN ('" + SqlText(PacketNo) + "') AND ORDER_TYPE='H' AND USER_ID=" + UserId)) != "0")
                    {
                        if (HoldStone.UnHoldStone(PacketNo, Convert.ToInt32(UserId), "") == "Success")
                        {
                            // After release, the latest CANCEL_DATE for the packet and user is
                            // formatted as dd/mm/yyyy plus 12-hour time for the reply.
                            string strQry = "SELECT CONVERT(VARCHAR(10),MAX(CANCEL_DATE), 103) + ' ' + LTRIM(RIGHT(CONVERT(CHAR(20),MAX(CANCEL_DATE), 22), 11)) AS UnHoldTime FROM ORDER_STONE WHERE PACKET_NO IN ('" + SqlText(PacketNo) + "') AND USER_ID=" + UserId;
                            string UnHoldTime = Convert.ToString(DB.ExecuteMyScalar(strQry));
                            ObjStoneMsg.HoldStoneMsg = PacketNo + " stone is unhold at " + UnHoldTime + "";
                            ObjStoneMsg.Hold_Status = true;
                            string MsgBy = PacketNo + " stone is unhold by " + Convert.ToString(dtUserDetail.Rows[0]["DISPLAY_NAME"]) + " at " + UnHoldTime;
                        }
                        else
                        {
                            ObjStoneMsg.HoldStoneMsg = " Stone is not unhold.";
                            ObjStoneMsg.Hold_Status = false;
                        }
                    }
                    else
                    {
                        // Hold_Status is not assigned here or in the next failure branch, so it
                        // keeps HoldMsg's default value.
                        ObjStoneMsg.HoldStoneMsg = " Stone is not hold.";
                    }
                }
                else
                {
                    ObjStoneMsg.HoldStoneMsg = " You have no rights to hold stone.";
                }
                LstStoneMsg.Add(ObjStoneMsg);
                return LstStoneMsg;
            }
            catch (Exception ex) { throw ex; }
            finally { PacketNo = null; }
        }
        #endregion

        /// <summary>
        /// Leaves the whole hold to SP_WHATSAPP_HOLD and turns its last result table into a reply.
        /// Hold_Status starts true and stays true, with no message set, if that table has no rows.
        /// </summary>
        public static HoldMsg WhatsAppHold(string ContactId, string PacketNoList, string HoldType, string HoldDuration, string Comments)
        {
            PribevioSqlDB DB = new PribevioSqlDB();
            HoldMsg ObjHold = new HoldMsg();
            try
            {
                ObjHold.Hold_Status = true;

                string Query = "SP_WHATSAPP_HOLD '" + SqlText(ContactId) + "','" + SqlText(PacketNoList) + "','" + SqlText(HoldType) + "','" + SqlText(HoldDuration) + "','" + SqlText(Comments) + "'";
                DataSet dsData = DB.GetDataset(Query);
                // Only the last table is read, so earlier result sets from the proc are ignored. A
                // dataset with no tables gives index -1, and the indexer throws.
                int TableCount = dsData.Tables.Count - 1;
                if (dsData != null && dsData.Tables[TableCount].Rows.Count > 0)
                {
                    string strHold = Convert.ToString(dsData.Tables[TableCount].Rows[0]["HOLD"]);
                    string strExists = Convert.ToString(dsData.Tables[TableCount].Rows[0]["HOLDED"]);
                    string strMoreDay = Convert.ToString(dsData.Tables[TableCount].Rows[0]["UNHOLD_LIMIT"]);
                    string strHoldBy = Convert.ToString(dsData.Tables[TableCount].Rows[0]["VALUE"]);
                    string strMsg = Convert.ToString(dsData.Tables[TableCount].Rows[0]["MSG"]);

                    // "DONE" builds one reply from three lists: held stones, with "are" when the
                    // list contains a comma and "is" otherwise; stones already on hold; and stones
                    // over the hold limit. An empty list drops its part. HOLD "P1,P2" with HOLDED
                    // "P3" gives a line saying that P1,P2 are held, then the already-on-hold
                    // heading and P3.
                    if (Convert.ToString(dsData.Tables[TableCount].Rows[0]["MSG"]) == "DONE")
                    {
                        ObjHold.HoldStoneMsg = ((strHold.Length > 0) ? strHold + ((strHold.Contains(',')) ? " are " : " is ") + " hold for " + HoldDuration + " min at " + Convert.ToString(dsData.Tables[TableCount].Rows[0]["HOLD_DATE"]) + " will be auto release on " + Convert.ToString(dsData.Tables[TableCount].Rows[0]["UNHOLD_DATE"]) + Environment.NewLine : "") + " "
                                                + ((strExists.Length > 0) ? "Below stone(s) already on Hold. " + Environment.NewLine + strExists + Environment.NewLine : "") + " "
                                                + ((strMoreDay.Length > 0) ? "Below stone(s) over maximum hold limit.  " + Environment.NewLine + strMoreDay : "");

                        ObjHold.Hold_Time = Convert.ToString(dsData.Tables[TableCount].Rows[0]["HOLD_DATE"]);
                        ObjHold.UNHold_Time = Convert.ToString(dsData.Tables[TableCount].Rows[0]["UNHOLD_DATE"]);
                        ObjHold.Hold_Status = true;
                        string MsgBy = strHold + ((strHold.Contains(',')) ? " are " : " is ") + " hold by " + Convert.ToString(dsData.Tables[TableCount].Rows[0]["HOLD_BY"]) + " | " + Comments + " for " + HoldDuration + " min at " + Convert.ToString(dsData.Tables[TableCount].Rows[0]["HOLD_DATE"]) + " will be auto release on " + Convert.ToString(dsData.Tables[TableCount].Rows[0]["UNHOLD_DATE"]);
                    }
                    else
                    {
                        // Any other MSG is the proc's own text. It is returned unchanged with
                        // empty times and Hold_Status false.
                        ObjHold.HoldStoneMsg = Convert.ToString(dsData.Tables[TableCount].Rows[0]["MSG"]);
                        ObjHold.Hold_Time = "";
                        ObjHold.UNHold_Time = "";
                        ObjHold.Hold_Status = false;
                    }
                }
                return ObjHold;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                PacketNoList = HoldType = HoldDuration = Comments = ContactId = null;
                DB = null;
            }

        }
        /// <summary>
        /// Confirms packets for a chat user. The contact must have BUY_ALLOW "1", and the packets
        /// must have BLOCK_STONE rows under order number ConfirmSeqNo for that user; otherwise the
        /// reply is "Order timeout.".
        /// </summary>
        public static List<ConfirmMsg> WhConfirmStone(string MobNo, string PacketNo, string CompanyName, string Comments, string ConfirmSeqNo)
        {
            MainOrderStoneEntity ObjMain = new MainOrderStoneEntity();
            PribevioSqlDB DB = new PribevioSqlDB();
            List<ConfirmMsg> LstStoneMsg = new List<ConfirmMsg>();
            ConfirmMsg ObjStoneMsg = new ConfirmMsg();
            try
            {
                string UserId = string.Empty;
                DataTable dtUserDetail = CheckUser(MobNo);
                if (dtUserDetail != null && dtUserDetail.Rows.Count > 0)
                {
                    UserId = Convert.ToString(dtUserDetail.Rows[0]["USER_SEQ"]);
                    if (dtUserDetail.Rows[0]["BUY_ALLOW"].ToString() != "1")
                    {
                        ObjStoneMsg.ConfirmStoneMsg = " You have no rights to confirm stone.";
                    }
                    else if (Convert.ToInt32(Convert.ToString(DB.ExecuteMyScalar("SELECT COUNT(SEQ_NO) FROM BLOCK_STONE WHERE PACKET_NO IN (SELECT ITEM FROM DBO.SPLIT('" + SqlText(PacketNo) + "',',')) AND ORDER_NO =" + StrToInt(ConfirmSeqNo) + " AND USER_ID = " + UserId))) > 0)
                    {
                        // ConfirmStone returns CONFIRM_STONE and NOT_CONFIRM_STONE lists. A
                        // non-empty CONFIRM_STONE counts as success and triggers the buy
                        // confirmation message with the same table. If the table is null or empty,
                        // the message object is returned with nothing set.
                        DataTable dtConfirmStone = ObjMain.ConfirmStone(Convert.ToInt32(UserId), PacketNo, CompanyName, Comments, "");
                        if (dtConfirmStone != null && dtConfirmStone.Rows.Count > 0)
                        {
                            if (Convert.ToString(dtConfirmStone.Rows[0]["CONFIRM_STONE"]) != "")
                            {
                                ObjStoneMsg.ConfirmStoneMsg = Convert.ToString(dtConfirmStone.Rows[0]["CONFIRM_STONE"]) + " is confirmed.";
                                ObjStoneMsg.CONFIRM_PACKET = Convert.ToString(dtConfirmStone.Rows[0]["CONFIRM_STONE"]);
                                ObjStoneMsg.CANCEL_PACKET = Convert.ToString(dtConfirmStone.Rows[0]["NOT_CONFIRM_STONE"]);
                                ObjStoneMsg.Confirm_Status = true;
                                BuyBidAndQuote.SendBuyConfirmationMsg(Convert.ToInt32(UserId), PacketNo, CompanyName, Comments, dtConfirmStone);
                            }
                            else
                            {
                                ObjStoneMsg.ConfirmStoneMsg = PacketNo + " is not confirmed.";
                                ObjStoneMsg.CONFIRM_PACKET = "";
                                ObjStoneMsg.CANCEL_PACKET = PacketNo;
                                ObjStoneMsg.Confirm_Status = false;
                            }
                        }
                    }
                    else
                    {
                        ObjStoneMsg.ConfirmStoneMsg = " Order timeout.";
                        ObjStoneMsg.Confirm_Status = false;
                    }
                }
                else
                {
                    ObjStoneMsg.ConfirmStoneMsg = " You have no rights to confirm stone.";
                    ObjStoneMsg.Confirm_Status = false;
                }
                LstStoneMsg.Add(ObjStoneMsg);
                return LstStoneMsg;
            }
            catch (Exception ex) { throw ex; }
            finally { MobNo = null; }
        }
        /// <summary>
        /// The reject proc returns "result$name", and only the part before the first "$" is
        /// returned; "OK$X" gives "OK". Text without "$" is returned whole.
        /// </summary>
        public static string WhConfirmStoneReject(string MobNo, string PacketNo)
        {
            try
            {
                PribevioSqlDB DB = new PribevioSqlDB();
                string RetValue = Convert.ToString(DB.ExecuteMyScalar("SP_REJECT_CONFIRM_STONE '" + SqlText(MobNo) + "','" + SqlText(PacketNo) + "'"));
                string[] res = RetValue.Split('$');
                if (res.Length > 1)
                {
                    string Msg = "Confirmation of " + PacketNo + " stone is rejected by " + res[1];
                }
                return res[0];
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Maps a chat contact id to a user by joining CONTACT_MAS.USER_SEQ to USER_MAS. The chat
        /// methods take USER_SEQ as the user id and read BUY_ALLOW, HOLD_TYPE and HOLD_DURATION
        /// from the first row; an unknown contact gives an empty table.
        /// </summary>
        private static DataTable CheckUser(string MobNo)
        {
            PribevioSqlDB DB = new PribevioSqlDB();
            string strQry = "SELECT CM.USER_SEQ,USER_NAME,DISPLAY_NAME,BUY_ALLOW,HOLD_TYPE,HOLD_DURATION FROM [dbo].[CONTACT_MAS] CM  INNER JOIN USER_MAS UM ON UM.USER_ID=CM.USER_SEQ WHERE CONTACT_ID='" + SqlText(MobNo) + "'";
            return DB.GetData(strQry);
        }
        /// <summary>
        /// The order of the tests decides the answer. For a hold, STATUS "2" is refused first.
        /// Next, STATUS "1" is "valid" even if INT_STAGE is "H". Only a non-1 status with INT_STAGE
        /// "H" reports "already on hold", and everything else, including a missing packet, is "not
        /// avaliable". Only the first row is examined.
        /// </summary>
        private static string CheckPacketAvablity(string PacketNo, string StockType)
        {
            PribevioSqlDB DB = new PribevioSqlDB();
            DataTable dtPacketDetail = DB.GetData("SELECT PACKET_NO,INT_STAGE,STATUS FROM STOCK WHERE (PACKET_NO='" + SqlText(PacketNo) + "')");
            if (dtPacketDetail != null && dtPacketDetail.Rows.Count > 0)
            {
                if (StockType == "HOLD" && dtPacketDetail.Rows[0]["STATUS"].ToString() == "2")
                {
                    return "Stone is not avaliable for hold.";
                }
                if (dtPacketDetail.Rows[0]["STATUS"].ToString() == "1")
                {
                    return "valid";
                }
                else if (StockType == "HOLD" && dtPacketDetail.Rows[0]["INT_STAGE"].ToString() == "H")
                {
                    return "Stone is already on hold.";
                }
                else
                {
                    return "Stone is not avaliable.";
                }
            }
            return "Stone is not avaliable.";
        }
    }
}
