/*
 * Represents a mail account configuration and reads such rows from the EMAIL_MAS and EMAIL_DETAIL
 * tables. GetUserEmail returns account rows for listing. GetEmailData picks the configuration for
 * a named event, using a setting cached in the ASP.NET session. GetEmailDet maps the first row of
 * the SP_GetEmailData procedure into a UserEmail. Each method creates its own database helper and
 * closes it in a finally block, and EscapeSqlLiteral is applied to values placed inside quoted SQL
 * literals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Data.SqlClient;
using System.Data;
using MainWebsite.WebLib;

namespace MainWebsite
{
    public class UserEmail
    {

        #region DECLARATION
        private int _SRNO;
        private int _USER_CODE;
        private string _LOCATION;
        private string _EMAIL_ID;
        private string _USER_NAME;
        private string _PASSWORD;
        private string _CC_EMAIL_ID;
        private string _DISPLAY_NAME;
        private string _SMTP_HOST_NAME;
        private int _SMTP_PORT;
        private string _POP_HOST_NAME;
        private int _POP_PORT;
        private int _USE_SSL;
        private int _STATUS;

        private int _TRANS_TYPE;

        #endregion

        #region PROPERTIES

        public int SRNO
        {
            get
            {
                return _SRNO;
            }
            set
            {
                _SRNO = value;
            }
        }
        public int USER_CODE
        {
            get
            {
                return _USER_CODE;
            }
            set
            {
                _USER_CODE = value;
            }
        }
        public string DISPLAY_NAME
        {
            get
            {
                return _DISPLAY_NAME;
            }
            set
            {
                _DISPLAY_NAME = value;
            }
        }
        public string LOCATION
        {
            get
            {
                return _LOCATION;
            }
            set
            {
                _LOCATION = value;
            }
        }
        public string EMAIL_ID
        {
            get
            {
                return _EMAIL_ID;
            }
            set
            {
                _EMAIL_ID = value;
            }
        }

        public string USER_NAME
        {
            get
            {
                return _USER_NAME;
            }
            set
            {
                _USER_NAME = value;
            }
        }
        public string PASSWORD
        {
            get
            {
                return _PASSWORD;
            }
            set
            {
                _PASSWORD = value;
            }
        }
        public string CC_EMAIL_ID
        {
            get
            {
                return _CC_EMAIL_ID;
            }
            set
            {
                _CC_EMAIL_ID = value;
            }
        }
        public string SMTP_HOST_NAME
        {
            get
            {
                return _SMTP_HOST_NAME;
            }
            set
            {
                _SMTP_HOST_NAME = value;
            }
        }
        public int SMTP_PORT
        {
            get
            {
                return _SMTP_PORT;
            }
            set
            {
                _SMTP_PORT = value;
            }
        }
        public string POP_HOST_NAME
        {
            get
            {
                return _POP_HOST_NAME;
            }
            set
            {
                _POP_HOST_NAME = value;
            }
        }
        public int POP_PORT
        {
            get
            {
                return _POP_PORT;
            }
            set
            {
                _POP_PORT = value;
            }
        }
        /// <summary>
        /// Held as an int rather than a bool; GetEmailDet fills it from the USE_SSL column through
        /// Utilities.StrToInt.
        /// </summary>
        public int USE_SSL
        {
            get
            {
                return _USE_SSL;
            }
            set
            {
                _USE_SSL = value;
            }
        }
        /// <summary>
        /// Numeric status as filled by GetEmailDet; GetUserEmail instead returns this column as the
        /// text 'Active' or 'Inactive'.
        /// </summary>
        public int STATUS
        {
            get
            {
                return _STATUS;
            }
            set
            {
                _STATUS = value;
            }
        }
        public int TRANS_TYPE
        {
            get
            {
                return _TRANS_TYPE;
            }
            set
            {
                _TRANS_TYPE = value;
            }
        }

        #endregion

        #region METHODS

        /// <summary>
        /// Returns account rows as a DataTable. WhereCondition is appended after 'where 1=1'
        /// unchanged, so it must be empty or start with a connective. For example, " AND
        /// E.USER_CODE=5" ends the query with where 1=1 AND E.USER_CODE=5.
        /// </summary>
        public DataTable GetUserEmail(string WhereCondition)
        {
            PribevioSqlDB cls = new PribevioSqlDB();
            try
            {
                string strGetSql = string.Empty;
                // STATUS comes back as text: 1 becomes 'Active' and any other value becomes
                // 'Inactive'. DSENDER is '1' when at least one EMAIL_DETAIL row shares the
                // EMAIL_ID, and NULL otherwise.
                strGetSql = " SELECT E.SRNO,E.USER_CODE,E.USER_NAME,E.LOCATION,E.EMAIL_ID,E.DISPLAY_NAME,E.CC_EMAIL_ID,E.SENDER_ID,E.PASSWORD ,E.SMTP_HOST_NAME,E.SMTP_PORT ,E.POP_HOST_NAME ,E.POP_PORT,E.USE_SSL,CASE WHEN E.STATUS = 1 THEN 'Active' ELSE 'Inactive' END AS STATUS,(SELECT TOP 1 '1' FROM EMAIL_DETAIL D WHERE E.EMAIL_ID=D.EMAIL_ID)AS DSENDER  FROM EMAIL_MAS E where 1=1 " + WhereCondition;

                return cls.GetData(strGetSql);
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                cls.CloseCon();
            }

        }
        /// <summary>
        /// Finds the mail configuration for the event name passed in WhereCondition. The result has
        /// one active account whose detail row has SEND_WHEN equal to the event, followed by every
        /// account-detail pair whose RECEIVE_WHEN equals it. If that yields no rows, it falls back
        /// to one active account.
        /// </summary>
        public DataTable GetEmailData(string WhereCondition, string WebSite)
        {
            PribevioSqlDB cls = new PribevioSqlDB();
            // The receive filter is built before the setting check, because that check may replace
            // it with an empty string.
            string SENDER = "WHERE E.EMAIL_ID=D.EMAIL_ID AND D.RECEIVE_WHEN='" + EscapeSqlLiteral(WhereCondition) + "'";
            // The ALERT_BASED_EVENT value is read from WEBSITE_SETTING once per session and cached
            // under Alert_Based_Event. Later calls in the same session reuse it without a query.
            if (HttpContext.Current.Session["Alert_Based_Event"] == null)
            {
                string Alert_Based_Event = cls.ExecuteMyScalar("SELECT VALUE FROM WEBSITE_SETTING WHERE KEY_NAME='ALERT_BASED_EVENT'").ToString();
                HttpContext.Current.Session["Alert_Based_Event"] = Alert_Based_Event;
            }


            // When the setting is "0" or empty, the send filter becomes 'All' and the receive
            // filter is dropped. The second UNION branch then has no WHERE clause and lists every
            // pairing of EMAIL_MAS and EMAIL_DETAIL rows. With any other value and the event
            // "LOGIN", the branches filter on SEND_WHEN='LOGIN' and RECEIVE_WHEN='LOGIN'.
            if (HttpContext.Current.Session["Alert_Based_Event"].ToString() == "0" || HttpContext.Current.Session["Alert_Based_Event"].ToString() == "")
            {
                WhereCondition = "All";
                SENDER = "";
            }

            try
            {
                string strGetSql = string.Empty;

                // TOP 1 binds to the first SELECT only. At most one sender row comes first, and
                // the UNION ALL branch appends all matching receive rows after it without removing
                // duplicates.
                strGetSql = "SELECT TOP 1 E.*,D.SEND_WHEN,D.RECEIVE_WHEN FROM EMAIL_MAS E,EMAIL_DETAIL D WHERE E.EMAIL_ID=D.EMAIL_ID AND D.SEND_WHEN='" + EscapeSqlLiteral(WhereCondition) + "' AND E.STATUS=1  " + Environment.NewLine +
                             "UNION ALL " + Environment.NewLine +
                             "SELECT E.*,D.SEND_WHEN,D.RECEIVE_WHEN FROM EMAIL_MAS E,EMAIL_DETAIL D " + SENDER + "";
                DataTable Email_Configuration = new DataTable();
                Email_Configuration = cls.GetData(strGetSql);
                // A null or empty result falls back to the first active account paired with any
                // detail row, with no event filter.
                if (Email_Configuration == null || Email_Configuration.Rows.Count <= 0)
                {
                    Email_Configuration = cls.GetData("SELECT TOP 1 E.*,D.SEND_WHEN,D.RECEIVE_WHEN FROM EMAIL_MAS E,EMAIL_DETAIL D WHERE  E.STATUS=1  ");
                }

                return Email_Configuration;

            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                cls.CloseCon();
            }

        }

        /// <summary>
        /// Runs SP_GetEmailData with WhereCondition as its single quoted argument and maps only the
        /// first returned row. The list therefore holds zero or one UserEmail, and further rows are
        /// ignored. Every named column must be in the result, since GetOrdinal throws for an
        /// unknown name.
        /// </summary>
        public List<UserEmail> GetEmailDet(string WhereCondition, string WebSite)
        {
            PribevioSqlDB cls = new PribevioSqlDB();
            try
            {
                List<UserEmail> lstEmailDet = new List<UserEmail>();

                // The argument is escaped, so a quote in it stays inside the literal; for example,
                // it's becomes it''s.
                string strGetSql = "SP_GetEmailData '" + EscapeSqlLiteral(WhereCondition) + "'";
                using (SqlDataReader dataReader = cls.ExecuteMyReader(strGetSql))
                {
                    if (dataReader.HasRows)
                    {
                        dataReader.Read();
                        UserEmail UserEmail = new UserEmail();
                        // Numeric columns go through Utilities.StrToInt and text columns through
                        // Convert.ToString.
                        UserEmail.SRNO = Utilities.StrToInt(dataReader.GetValue(dataReader.GetOrdinal("SRNO")));
                        UserEmail.USER_CODE = Utilities.StrToInt(dataReader.GetValue(dataReader.GetOrdinal("USER_CODE")));
                        UserEmail.DISPLAY_NAME = Convert.ToString(dataReader.GetValue(dataReader.GetOrdinal("DISPLAY_NAME")));
                        UserEmail.LOCATION = Convert.ToString(dataReader.GetValue(dataReader.GetOrdinal("LOCATION")));
                        UserEmail.EMAIL_ID = Convert.ToString(dataReader.GetValue(dataReader.GetOrdinal("EMAIL_ID")));
                        UserEmail.USER_NAME = Convert.ToString(dataReader.GetValue(dataReader.GetOrdinal("USER_NAME")));
                        UserEmail.PASSWORD = Convert.ToString(dataReader.GetValue(dataReader.GetOrdinal("PASSWORD")));
                        UserEmail.CC_EMAIL_ID = Convert.ToString(dataReader.GetValue(dataReader.GetOrdinal("CC_EMAIL_ID")));
                        UserEmail.SMTP_HOST_NAME = Convert.ToString(dataReader.GetValue(dataReader.GetOrdinal("SMTP_HOST_NAME")));
                        UserEmail.SMTP_PORT = Utilities.StrToInt(dataReader.GetValue(dataReader.GetOrdinal("SMTP_PORT")));
                        UserEmail.POP_HOST_NAME = Convert.ToString(dataReader.GetValue(dataReader.GetOrdinal("POP_HOST_NAME")));
                        UserEmail.POP_PORT = Utilities.StrToInt(dataReader.GetValue(dataReader.GetOrdinal("POP_PORT")));
                        UserEmail.USE_SSL = Utilities.StrToInt(dataReader.GetValue(dataReader.GetOrdinal("USE_SSL")));
                        UserEmail.STATUS = Utilities.StrToInt(dataReader.GetValue(dataReader.GetOrdinal("STATUS")));
                        lstEmailDet.Add(UserEmail);

                    }
                    dataReader.Close();
                }
                return lstEmailDet;


            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                cls.CloseCon();
            }
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a '...' SQL literal. A null input
        /// returns null, which string concatenation then adds as nothing.
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
        #endregion

    }
}
