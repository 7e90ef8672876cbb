/*
 * Holds one mail-account record of EMAIL_MAS and answers which accounts send or receive mail for a
 * given purpose. EMAIL_DETAIL ties an EMAIL_ID to SEND_WHEN and RECEIVE_WHEN labels, and the
 * lookups join the two tables on EMAIL_ID, mostly keeping STATUS=1 accounts. Label arguments are
 * embedded as quoted literals with each single quote doubled, while GetUserEmail appends its
 * WhereCondition as raw SQL text. GetEmailData needs an ASP.NET session because it caches a site
 * setting there; the static helpers need none.
 */
using System;
using System.Data;
using System.Runtime.Serialization.Json;
using MainWebsite;
using System.Web;

namespace MainWebsite
{
    public class User_EmailEntity
    {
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

        public int SRNO
        {
            get { return _SRNO; }
            set { _SRNO = value; }
        }

        public int USER_CODE
        {
            get { return _USER_CODE; }
            set { _USER_CODE = value; }
        }

        public string DISPLAY_NAME
        {
            get { return _DISPLAY_NAME; }
            set { _DISPLAY_NAME = value; }
        }

        public string LOCATION
        {
            get { return _LOCATION; }
            set { _LOCATION = value; }
        }

        public string EMAIL_ID
        {
            get { return _EMAIL_ID; }
            set { _EMAIL_ID = value; }
        }

        public string USER_NAME
        {
            get { return _USER_NAME; }
            set { _USER_NAME = value; }
        }

        public string PASSWORD
        {
            get { return _PASSWORD; }
            set { _PASSWORD = value; }
        }

        public string CC_EMAIL_ID
        {
            get { return _CC_EMAIL_ID; }
            set { _CC_EMAIL_ID = value; }
        }

        public string SMTP_HOST_NAME
        {
            get { return _SMTP_HOST_NAME; }
            set { _SMTP_HOST_NAME = value; }
        }

        public int SMTP_PORT
        {
            get { return _SMTP_PORT; }
            set { _SMTP_PORT = value; }
        }

        public string POP_HOST_NAME
        {
            get { return _POP_HOST_NAME; }
            set { _POP_HOST_NAME = value; }
        }

        public int POP_PORT
        {
            get { return _POP_PORT; }
            set { _POP_PORT = value; }
        }

        public int USE_SSL
        {
            get { return _USE_SSL; }
            set { _USE_SSL = value; }
        }

        public int STATUS
        {
            get { return _STATUS; }
            set { _STATUS = value; }
        }

        public int TRANS_TYPE
        {
            get { return _TRANS_TYPE; }
            set { _TRANS_TYPE = value; }
        }

         // Get Email Address

        public System.Data.DataTable GetUserEmail(string WhereCondition, string Websitename)
        {
             
              PribevioSqlDB objMaster = new PribevioSqlDB();
              try
              {
                  string sqlStmt = string.Empty;
                  // Websitename is not used. DSENDER is '1' when the address has at least one
                  // EMAIL_DETAIL row and NULL otherwise. STATUS comes back as 'Active' for 1 and
                  // 'Inactive' for anything else. WhereCondition must be empty or start with a
                  // space and AND.
                  sqlStmt = " SELECT E.SRNO,E.USER_CODE,E.USER_NAME,E.LOCATION,E.EMAIL_ID,E.DISPLAY_NAME,E.CC_EMAIL_ID,E.SENDER_ID,E.PASSWORD,E.SMTP_HOST_NAME,E.SMTP_PORT ,E.POP_HOST_NAME ,E.POP_PORT,E.USE_SSL,CASE WHEN E.STATUS = 1 THEN 'Active' ELSE 'Inactive' END AS STATUS,(SELECT TOP 1 '1' FROM EMAIL_DETAIL D WHERE E.EMAIL_ID=D.EMAIL_ID)AS DSENDER  FROM EMAIL_MAS E where 1=1 " + WhereCondition;


                  DataTable dt1 = new DataTable();
                  dt1 = objMaster.GetData(sqlStmt);
                  return dt1;
              }
              catch (Exception)
              {
                  throw;
              }
              finally
              {
                  objMaster.CloseCon();
              }
        }

        public System.Data.DataTable GetEmailData(string WhereCondition)
        {
              PribevioSqlDB objMaster = new PribevioSqlDB();
              // Here WhereCondition is an event label, not SQL. SentCondition first limits the
              // second query to accounts whose RECEIVE_WHEN equals that label.
              string SentCondition = "WHERE E.EMAIL_ID=D.EMAIL_ID AND D.RECEIVE_WHEN='" + (WhereCondition ?? "").Replace("'", "''") + "'";
              // The ALERT_BASED_EVENT setting is read once per session and cached there, so a
              // change in WEBSITE_SETTING is seen only by new sessions.
              if (HttpContext.Current.Session["Alert_Based_Event"] == null)
              {
                  string Alert_Based_Event = objMaster.ExecuteMyScalar("SELECT VALUE FROM WEBSITE_SETTING WHERE KEY_NAME='ALERT_BASED_EVENT'").ToString();
                  HttpContext.Current.Session["Alert_Based_Event"] = Alert_Based_Event;
              }

              // A value of "0" or an empty value turns event routing off. The send label becomes
              // "All" and SentCondition is cleared, which leaves the second SELECT with no WHERE,
              // so it returns every pairing of the two tables.
              if (HttpContext.Current.Session["Alert_Based_Event"].ToString() == "0" || HttpContext.Current.Session["Alert_Based_Event"].ToString()=="")
              {
                  WhereCondition = "All";
                  SentCondition = "";
              }
              try
              {
                  string sqlStmt = string.Empty;
                  // The first row is one active account (TOP 1) registered to send for the label,
                  // followed by the receivers. For example, with the setting "1" and the label
                  // "Invoice", the result is one sender with SEND_WHEN='Invoice' plus every row
                  // with RECEIVE_WHEN='Invoice', whatever their STATUS.
                  sqlStmt = "SELECT TOP 1 E.*,D.SEND_WHEN,D.RECEIVE_WHEN FROM EMAIL_MAS E,EMAIL_DETAIL D WHERE E.EMAIL_ID=D.EMAIL_ID AND D.SEND_WHEN='" + (WhereCondition ?? "").Replace("'", "''") + "' AND E.STATUS=1  " + Environment.NewLine +
                            "UNION ALL " + Environment.NewLine +
                            "SELECT E.*,D.SEND_WHEN,D.RECEIVE_WHEN FROM EMAIL_MAS E,EMAIL_DETAIL D " + SentCondition;

                  DataTable dt1 = new DataTable();
                  dt1 = objMaster.GetData(sqlStmt);
                  // When neither half returns a row, one active account is taken instead. This
                  // fallback does not match on EMAIL_ID, so its SEND_WHEN and RECEIVE_WHEN columns
                  // may come from any EMAIL_DETAIL row.
                  if (dt1 == null || dt1.Rows.Count <= 0)
                  {
                      dt1 = objMaster.GetData("SELECT TOP 1 E.*,D.SEND_WHEN,D.RECEIVE_WHEN FROM EMAIL_MAS E,EMAIL_DETAIL D WHERE  E.STATUS=1  ");
                  }                 
                
                  return dt1;
              }
              catch (Exception)
              {
                  throw;
              }
              finally
              {
                  objMaster.CloseCon();
              }
        }

        /// <summary>
        /// For SendType "Email" the sender is the salesman's own mailbox from USER_MAS; any other
        /// SendType is used as a SEND_WHEN label. User_Type is not used.
        /// </summary>
        public static DataTable GetSenderEmailData(string SendType, string User_Type, string UserID)
        {
            try
            {
                PribevioSqlDB objMaster = new PribevioSqlDB();
                if (SendType == "Email")
                {
                    long SafeUserId;
                    // A UserID that does not parse leaves SafeUserId at 0, so the query asks for
                    // USER_ID=0. Only the parsed number ever reaches the SQL text.
                    long.TryParse(UserID, out SafeUserId);
                    // The constant host, port and USE_SSL=1 columns fix the shape of the result.
                    // The first row's host and port are then replaced from the SmtpHost and
                    // SmtpPort app settings, while USE_SSL stays 1.
                    string sqlStmt = "SELECT 'SMTP.GMAIL.COM' SMTP_HOST_NAME,587 AS SMTP_PORT,EMAIL_ID AS SENDER_ID,EMAIL_ID,1 USE_SSL,DISPLAY_NAME,EMAIL_PWD AS PASSWORD  FROM USER_MAS WHERE SHOW_TO_USER=1 AND USER_TYPE='SALESMAN' AND STATUS=1 AND USER_ID=" + SafeUserId + "";
                    DataTable dt1 = objMaster.GetData(sqlStmt);
                    if (dt1 != null && dt1.Rows.Count > 0)
                    {
                        dt1.Rows[0]["SMTP_HOST_NAME"] = System.Configuration.ConfigurationManager.AppSettings["SmtpHost"];
                        dt1.Rows[0]["SMTP_PORT"] = System.Configuration.ConfigurationManager.AppSettings["SmtpPort"];
                        return dt1;
                    }
                    // If no active salesman matches, the method falls back to the account
                    // registered to send for 'Excel Download'.
                    return objMaster.GetData("SELECT TOP 1 E.DISPLAY_NAME,E.EMAIL_ID,E.PASSWORD,E.SMTP_HOST_NAME,E.SMTP_PORT,E.POP_HOST_NAME,E.POP_PORT,E.USE_SSL FROM EMAIL_MAS E,EMAIL_DETAIL D WHERE E.EMAIL_ID=D.EMAIL_ID AND D.SEND_WHEN='Excel Download' AND E.STATUS=1");

                }

                return objMaster.GetData("SELECT TOP 1 E.DISPLAY_NAME,E.EMAIL_ID,E.PASSWORD,E.SMTP_HOST_NAME,E.SMTP_PORT,E.POP_HOST_NAME,E.POP_PORT,E.USE_SSL FROM EMAIL_MAS E,EMAIL_DETAIL D WHERE E.EMAIL_ID=D.EMAIL_ID AND D.SEND_WHEN='" + (SendType ?? "").Replace("'", "''") + "' AND E.STATUS=1"); 
          
            }
            catch(Exception Ex)
            {
                throw Ex;
            }
        }

        /// <summary>
        /// Returns up to two rows tagged by ETYPE: 'SEND', an account whose SEND_WHEN is 'ERROR',
        /// and 'RECEIVE', an account whose SEND_WHEN is 'All'. TOP 1 applies to each SELECT
        /// separately. "sales1" takes any ERROR account, while "sales2" and every other value pin
        /// it to a fixed SRNO.
        /// </summary>
        public static DataTable GetSenderEmailData_FromCatch(string SendType)
        {
            DataTable dt = new DataTable();
            try
            {
                PribevioSqlDB objMaster = new PribevioSqlDB();
                if (SendType == "sales1")
                {
                    dt = objMaster.GetData("SELECT TOP 1 'SEND' AS ETYPE,E.*,D.SEND_WHEN,D.RECEIVE_WHEN FROM EMAIL_MAS E,EMAIL_DETAIL D WHERE E.EMAIL_ID=D.EMAIL_ID AND D.SEND_WHEN ='ERROR'  UNION ALL SELECT TOP 1 'RECEIVE' AS ETYPE, E.*, D.SEND_WHEN, D.RECEIVE_WHEN FROM EMAIL_MAS E, EMAIL_DETAIL D WHERE E.EMAIL_ID = D.EMAIL_ID AND D.SEND_WHEN = 'All'"); 
                }
                else if (SendType == "sales2")
                {
                    dt = objMaster.GetData("SELECT TOP 1 'SEND' AS ETYPE,E.*,D.SEND_WHEN,D.RECEIVE_WHEN FROM EMAIL_MAS E,EMAIL_DETAIL D WHERE E.EMAIL_ID=D.EMAIL_ID AND D.SEND_WHEN ='ERROR' and SRNO = 1028   UNION ALL SELECT TOP 1 'RECEIVE' AS ETYPE, E.*, D.SEND_WHEN, D.RECEIVE_WHEN FROM EMAIL_MAS E, EMAIL_DETAIL D WHERE E.EMAIL_ID = D.EMAIL_ID AND D.SEND_WHEN = 'All'");

                }
                else
                {
                    dt = objMaster.GetData("SELECT TOP 1 'SEND' AS ETYPE,E.*,D.SEND_WHEN,D.RECEIVE_WHEN FROM EMAIL_MAS E,EMAIL_DETAIL D WHERE E.EMAIL_ID=D.EMAIL_ID AND D.SEND_WHEN ='ERROR' and SRNO = 1029    UNION ALL SELECT TOP 1 'RECEIVE' AS ETYPE, E.*, D.SEND_WHEN, D.RECEIVE_WHEN FROM EMAIL_MAS E, EMAIL_DETAIL D WHERE E.EMAIL_ID = D.EMAIL_ID AND D.SEND_WHEN = 'All'");
                }
                return dt; 
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }

        /// <summary>
        /// Lists every active account whose RECEIVE_WHEN equals ReceiverType, which may be several
        /// rows or none. Single quotes in the label are doubled.
        /// </summary>
        public static DataTable GetRecevierEmailData(string ReceiverType)
        {
            try
            {
                PribevioSqlDB objMaster = new PribevioSqlDB();
                return objMaster.GetData("SELECT E.DISPLAY_NAME,E.EMAIL_ID FROM EMAIL_MAS E,EMAIL_DETAIL D WHERE E.EMAIL_ID=D.EMAIL_ID AND D.RECEIVE_WHEN='" + (ReceiverType ?? "").Replace("'", "''") + "' AND E.STATUS=1");

            }

            catch (Exception Ex)
            {
                throw Ex;
            }
        }
    }
}
