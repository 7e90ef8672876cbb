/*
 * Records website user activity. An instance carries the log fields. User_Log and User_Log_CRM
 * write a log row through stored procedures and return its new id, and USER_LOG_INFO writes the
 * detail row. SearchLog copies matching stock into STOCK_SEARCH, tied to the user's latest log
 * row. saveUserInfo runs the login sequence, and user_ip_location_save stores an IP-based location
 * looked up through ipinfodb. Database errors are logged through ExceptionHelper and become 0 or a
 * silent return rather than being thrown.
 */
namespace MainWebsite.Entity
{
    using MainWebsite.WebLib;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlClient;
    using System.Net;
    using System.Web;
    using System.Web.Script.Serialization;

    public class UserLogInfo
    {
        private string _ACTION_TYPE;
        private string _City;
        private string _Country;
        private string _CRM_TOKEN;
        private string _IpAddress;
        private bool _IS_MAIL;
        private string _LOG_DETAIL;
        private string _LogType;
        private string _MAIL_DATE;
        private string _REPORT_NO;
        private string _SEARCH;
        private long _SrNo;
        private string _Source;
        private string _State;
        private string _TOKEN_NO;
        private string _TRANS_DATE;
        private string _UUID;
        private long _USER_ID;
        private string _WHERE_CONDI;

        public string ACTION_TYPE
        {
            get
            {
                return this._ACTION_TYPE;
            }
            set
            {
                this._ACTION_TYPE = value;
            }
        }

        public string City
        {
            get
            {
                return this._City;
            }
            set
            {
                this._City = value;
            }
        }

        public string Country
        {
            get
            {
                return this._Country;
            }
            set
            {
                this._Country = value;
            }
        }

        public string CRM_TOKEN
        {
            get
            {
                return this._CRM_TOKEN;
            }
            set
            {
                this._CRM_TOKEN = value;
            }
        }

        public string IpAddress
        {
            get
            {
                return this._IpAddress;
            }
            set
            {
                this._IpAddress = value;
            }
        }

        public bool IS_MAIL
        {
            get
            {
                return this._IS_MAIL;
            }
            set
            {
                this._IS_MAIL = value;
            }
        }

        public string LOG_DETAIL
        {
            get
            {
                return this._LOG_DETAIL;
            }
            set
            {
                this._LOG_DETAIL = value;
            }
        }

        public string LogType
        {
            get
            {
                return this._LogType;
            }
            set
            {
                this._LogType = value;
            }
        }

        public string MAIL_DATE
        {
            get
            {
                return this._MAIL_DATE;
            }
            set
            {
                this._MAIL_DATE = value;
            }
        }

        public string REPORT_NO
        {
            get
            {
                return this._REPORT_NO;
            }
            set
            {
                this._REPORT_NO = value;
            }
        }

        public string SEARCH
        {
            get
            {
                return this._SEARCH;
            }
            set
            {
                this._SEARCH = value;
            }
        }

        public long SrNo
        {
            get
            {
                return this._SrNo;
            }
            set
            {
                this._SrNo = value;
            }
        }

        public string Source
        {
            get
            {
                return this._Source;
            }
            set
            {
                this._Source = value;
            }
        }

        public string State
        {
            get
            {
                return this._State;
            }
            set
            {
                this._State = value;
            }
        }

        /// <summary>
        /// saveUserInfo sets this to the id returned by User_Log, as text.
        /// </summary>
        public string TOKEN_NO
        {
            get
            {
                return this._TOKEN_NO;
            }
            set
            {
                this._TOKEN_NO = value;
            }
        }

        public string TRANS_DATE
        {
            get
            {
                return this._TRANS_DATE;
            }
            set
            {
                this._TRANS_DATE = value;
            }
        }

        public string UUID
        {
            get
            {
                return this._UUID;
            }
            set
            {
                this._UUID = value;
            }
        }

        public long USER_ID
        {
            get
            {
                return this._USER_ID;
            }
            set
            {
                this._USER_ID = value;
            }
        }

        public string WHERE_CONDI
        {
            get
            {
                return this._WHERE_CONDI;
            }
            set
            {
                this._WHERE_CONDI = value;
            }
        }

        public static string ipaddress_get()
        {
            // Returns the address ASP.NET reports for the current request's client.
            return HttpContext.Current.Request.UserHostAddress.ToString();
        }

        /// <summary>
        /// Queries the ipinfodb ip-city endpoint and deserializes its JSON into one
        /// LocationbyIpAddress. Every exception is swallowed, so the list is empty on any network
        /// or parse failure and holds one item otherwise.
        /// </summary>
        internal static List<LocationbyIpAddress> GetGeoLocation(string ipaddress)
        {
            List<LocationbyIpAddress> list = new List<LocationbyIpAddress>();
            try
            {
                string apikey = "YOUR_IPINFODB_API_KEY";
                string str2 = string.Format("http://api.ipinfodb.com/v3/ip-city/?key={0}&ip={1}&format=json", apikey, ipaddress);
                using (WebClient client = new WebClient())
                {
                    string str3 = client.DownloadString(str2);
                    JavaScriptSerializer serializer = new JavaScriptSerializer();
                    LocationbyIpAddress item = serializer.Deserialize<LocationbyIpAddress>(str3);
                    list.Add(item);
                    return list;
                }
            }
            catch (Exception)
            {
                return list;
            }
        }

        public long User_Log(int TransType, string LogType)
        {
            PribevioSqlDB fssdb = new PribevioSqlDB();
            long num = 0L;
            try
            {
                fssdb.Prepare("SP_USER_LOG", CType.StoredProcedure);
                fssdb.AddCmdParameter("@SRNO", DType.Int64, this.SrNo, ParaDirection.In, false);
                fssdb.AddCmdParameter("@CITY", DType.Varchar, this.City, ParaDirection.In, false);
                fssdb.AddCmdParameter("@STATE", DType.Varchar, this.State, ParaDirection.In, false);
                fssdb.AddCmdParameter("@IP_ADDRESS", DType.Varchar, this.IpAddress, ParaDirection.In, false);
                fssdb.AddCmdParameter("@COUNTRY", DType.Varchar, this.Country, ParaDirection.In, false);
                fssdb.AddCmdParameter("@LOGTYPE", DType.Varchar, LogType, ParaDirection.In, true);
                fssdb.AddCmdParameter("@USER_ID", DType.Int64, this.USER_ID, ParaDirection.In, false);
                fssdb.AddCmdParameter("@TRANS_TYPE", DType.Int, TransType, ParaDirection.In, false);
                fssdb.AddCmdParameter("@IDENTITY", DType.Int, 1, ParaDirection.Out, true);
                object identity = fssdb.ExecuteCommandReturn("@IDENTITY");
                if (identity.ToString() != "0")
                {
                    num = Convert.ToInt64(identity);
                }
                return num;
            }
            catch (Exception exception)
            {
                ExceptionHelper.AddException(exception);
                return (long) 0;
            }
        }

        public long User_Log_CRM(int TransType, string LogType, string CRMToken)
        {
            PribevioSqlDB fssdb = new PribevioSqlDB();
            long num = 0L;
            try
            {
                string str = "0";
                fssdb.Prepare("SP_USER_LOG_CRM", CType.StoredProcedure);
                fssdb.AddCmdParameter("@SRNO", DType.Int64, this.SrNo, ParaDirection.In, false);
                fssdb.AddCmdParameter("@CITY", DType.Varchar, this.City, ParaDirection.In, false);
                fssdb.AddCmdParameter("@STATE", DType.Varchar, this.State, ParaDirection.In, false);
                fssdb.AddCmdParameter("@IP_ADDRESS", DType.Varchar, this.IpAddress, ParaDirection.In, false);
                fssdb.AddCmdParameter("@COUNTRY", DType.Varchar, this.Country, ParaDirection.In, false);
                fssdb.AddCmdParameter("@LOGTYPE", DType.Varchar, LogType, ParaDirection.In, true);
                fssdb.AddCmdParameter("@USER_ID", DType.Int64, this.USER_ID, ParaDirection.In, false);
                fssdb.AddCmdParameter("@TRANS_TYPE", DType.Int, TransType, ParaDirection.In, false);
                fssdb.AddCmdParameter("@CRM_TOKEN", DType.Varchar, CRMToken, ParaDirection.In, false);
                fssdb.AddCmdParameter("@IDENTITY", DType.Int, 1, ParaDirection.Out, true);
                str = fssdb.ExecuteCommandReturn("@IDENTITY").ToString();
                if (str != "0")
                {
                    num = Convert.ToInt64(str);
                }
                return num;
            }
            catch (Exception exception)
            {
                ExceptionHelper.AddException(exception);
                return (long) 0;
            }
        }

        public void SearchLog(string UserId, string whereCondition)
        {
            PribevioSqlDB fssdb = new PribevioSqlDB();
            try
            {
                long userIdValue;
                // A non-numeric UserId returns silently. Because the value is parsed to long, only
                // digits from it reach the SQL below.
                if (!long.TryParse(UserId, out userIdValue))
                {
                    return;
                }
                // LOG_SEQ takes the highest SEQ_NO in USER_LOG_INFO for this user. Run this after
                // that user's log row is written; otherwise the rows attach to an older entry, or
                // to NULL if there is none. Only STOCK rows with STATUS 1 are copied, each with
                // IS_MAIL 0.
                string str2 = "INSERT INTO DBO.STOCK_SEARCH(USER_ID,LOG_SEQ,PACKET_NO,STAGE,INT_STAGE,STATUS,IS_MAIL) " +
                              "SELECT " + userIdValue + 
                              ",(SELECT MAX(SEQ_NO) FROM USER_LOG_INFO WHERE USER_ID=" + userIdValue + ")" + 
                              ",PACKET_NO,STAGE,INT_STAGE,STATUS,0 FROM STOCK WHERE STATUS IN (1) ";

                // Doubled single quotes are collapsed, then the condition is appended right after
                // the STATUS filter. It must therefore continue that WHERE clause, for example by
                // starting with AND. A null condition throws here; the error is logged and nothing
                // is inserted.
                whereCondition = whereCondition.Replace("''", "'") ?? "";
                str2 += whereCondition;
                fssdb.ExecuteQuary(str2);
            }
            catch (Exception exception)
            {
                ExceptionHelper.AddException(exception);
            }
        }

        /// <summary>
        /// Order matters. User_Log writes the login row and its id is stored in Session LOG_ID,
        /// replacing any earlier value. TOKEN_NO is then read back as text before USER_LOG_INFO
        /// writes the detail row. If User_Log failed, both hold 0.
        /// </summary>
        public static void saveUserInfo(long User_Id)
        {
            UserLogInfo info = new UserLogInfo();
            info.USER_ID = Convert.ToInt64(User_Id);
            info.IS_MAIL = false;
            info.LOG_DETAIL = "Login to Contoso Gems Website.";
            info.ACTION_TYPE = "Login";
            HttpContext.Current.Session.Add("LOG_ID", info.User_Log(0, "WEBSITE"));
            info.TOKEN_NO = HttpContext.Current.Session["LOG_ID"].ToString();
            info.USER_LOG_INFO(info);
        }

        /// <summary>
        /// Doubles each single quote so the value fits inside a quoted SQL literal; for example,
        /// it's becomes it''s. Null stays null and then concatenates as an empty string.
        /// </summary>
        private static string EscapeSqlText(string value)
        {
            return (value == null) ? null : value.Replace("'", "''");
        }

        public void user_ip_location_save(string userid, string tokenid, string ipaddressget)
        {
            try
            {
                PribevioSqlDB db = new PribevioSqlDB();
                this.IpAddress = ipaddressget;
                // On lookup failure the list is empty, so [0] throws. The empty catch then ends
                // the method without calling SP_UPDATE_IPADDRESS, and the properties already set
                // stay changed.
                List<LocationbyIpAddress> geoLocation = GetGeoLocation(this.IpAddress);
                this.City = geoLocation[0].CityName;
                this.State = geoLocation[0].RegionName;
                this.Country = geoLocation[0].CountryName;
                // Arguments are passed in this order: user id, token, IP, city, state, country.
                db.GetData("SP_UPDATE_IPADDRESS '" + EscapeSqlText(userid) + "','" + EscapeSqlText(tokenid) + "','" + EscapeSqlText(ipaddressget) + "','" + EscapeSqlText(this.City) + "','" + EscapeSqlText(this.State) + "','" + EscapeSqlText(this.Country) + "'");
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Uses objLog's fields, not this instance's. USER_ID is a long passed as Varchar.
        /// Exceptions are logged and swallowed, so the caller gets no failure signal.
        /// </summary>
        public void USER_LOG_INFO(UserLogInfo objLog)
        {
            PribevioSqlDB fssdb = new PribevioSqlDB();
            try
            {
                fssdb.Prepare("SP_USER_LOG_INFO", CType.StoredProcedure);
                fssdb.AddCmdParameter("@USER_ID", DType.Varchar, objLog.USER_ID, ParaDirection.In, false);
                fssdb.AddCmdParameter("@TOKEN_NO", DType.Varchar, objLog.TOKEN_NO, ParaDirection.In, true);
                fssdb.AddCmdParameter("@ACTION_TYPE", DType.Varchar, objLog.ACTION_TYPE, ParaDirection.In, true);
                fssdb.AddCmdParameter("@REPORT_NO", DType.Varchar, objLog.REPORT_NO, ParaDirection.In, true);
                fssdb.AddCmdParameter("@SEARCH", DType.Varchar, objLog.SEARCH, ParaDirection.In, true);
                fssdb.AddCmdParameter("@LOG_DETAIL", DType.Varchar, objLog.LOG_DETAIL, ParaDirection.In, true);
                fssdb.AddCmdParameter("@IS_MAIL", DType.Boolean, objLog.IS_MAIL, ParaDirection.In, true);
                fssdb.AddCmdParameter("@WHERE_CONDI", DType.Varchar, objLog.WHERE_CONDI, ParaDirection.In, true);
                fssdb.AddCmdParameter("@CRM_TOKEN", DType.Varchar, objLog.CRM_TOKEN, ParaDirection.In, true);
                fssdb.ExecuteCommand();
            }
            catch (Exception exception)
            {
                ExceptionHelper.AddException(exception);
            }
        }
    }
}
