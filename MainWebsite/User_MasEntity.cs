/*
 * Reads and writes one user record of the site's user master data through stored procedures and
 * SQL text run by a PribevioSqlDB helper, and serves lookup tables for the forms that edit it.
 * Callers fill the public properties and then call PopulateRecord to send the full profile to
 * SP_USER_MAS, or UpdateRecord to send the account-control subset to SP_UPDATE_USERMAS. The Get
 * methods are independent of the properties: each builds a query from its arguments and returns a
 * DataTable. Every method opens its own PribevioSqlDB, rethrows any failure unchanged and closes
 * the connection in a finally block, so no connection outlives a call.
 */
using System;
using System.Data.SqlClient;
using System.Data;

namespace MainWebsite
{
    /// <summary>
    /// Mutable bag of user-master columns plus the database calls that use them; nothing here
    /// validates values, so whatever a caller assigns is passed to the database as it stands.
    /// </summary>
    public class User_MasEntity
    {
        #region Data Members

        private int _USER_ID = 0;
        private int _MEMBER_TYPE = 0;
        private string _USER_NAME;
        private string _PASSWORD;
        private string _FIRST_NAME;
        private string _MIDDLE_NAME;
        private string _LAST_NAME;
        private string _DISPLAY_NAME;
        /// <summary>
        /// Non-nullable, so it always holds a value: DateTime.MinValue until assigned.
        /// PopulateRecord sends it directly without the DBNull mapping used for the nullable dates
        /// below.
        /// </summary>
        private DateTime _BIRTH_DATE;
        private string _ADDRESS_1;
        private string _ADDRESS_2;
        private string _ADDRESS_3;
        private string _CITY;
        private string _STATE;
        private string _COUNTRY;
        private string _PIN_CODE;
        private string _ISD_CODE;
        private string _STD_CODE;
        private string _PHONE_NO_1;
        private string _PHONE_NO_2;
        private string _MOBILE_NO;
        private string _FAX_NO;
        private string _EMAIL_ID;
        private string _PREF_SHIP_AGENT;
        private string _COMPANY_NAME;
        private string _COMPANY_TYPE;
        private string _COMPANY_DESC;
        private string _WEBSITE;
        /// <summary>
        /// Business-category flags held as ints and sent as DType.Int parameters by PopulateRecord;
        /// UpdateRecord does not send them.
        /// </summary>
        private int _WHOLE_SELLER = 0;
        private int _JEWELLERY_MFG = 0;
        private int _POLISHED_DIST = 0;
        private int _END_USER = 0;
        private int _RETAILER = 0;
        private int _OTHER = 0;
        private string _PAN_NO;
        private string _UNIQUE_IDENTITY_NO;
        private string _INCOME_TAX_NO;
        private string _BUSINESS_REG_NO;
        private string _BANK_MARKET_REF_1;
        private string _BANK_MARKET_REF_2;
        private string _BANK_MARKET_REF_3;
        private string _PERSON_NAME_1;
        private string _PERSON_NAME_2;
        private string _PERSON_NAME_3;
        /// <summary>
        /// Nullable dates; an unset value becomes SQL NULL in the stored procedure calls through
        /// the HasValue checks in UpdateRecord and PopulateRecord.
        /// </summary>
        private DateTime? _REG_DATE;
        private DateTime? _ACTIVATE_DATE;
        private DateTime? _EXPIRE_DATE;
        private DateTime? _REF_REMIND_DATE;
        /// <summary>
        /// GetUserMas labels STATUS=1 as 'Active' and every other value as 'D-Active'.
        /// </summary>
        private int _STATUS = 0;
        /// <summary>
        /// Media display switches sent as ints; SHOW_ASST_SCOPE_IMAGE travels only through
        /// UpdateRecord, the others through both save methods.
        /// </summary>
        private int _SHOW_REAL_IMG = 0;
        private int _SHOW_DIAGRAM_IMG = 0;
        private int _SHOW_HEART_IMG = 0;
        private int _SHOW_ARROW_IMG = 0;
        private int _SHOW_CERTIFICATE_IMG = 0;
        private int _SHOW_VIDEO = 0;
        private int _SHOW_ASST_SCOPE_IMAGE = 0;
        /// <summary>
        /// Credit figures typed double and sent as DType.Double; CR_LIMIT is sent only by
        /// UpdateRecord, INT_PER by both.
        /// </summary>
        private double _CR_LIMIT = 0;
        private double _INT_PER = 0;
        private string _PARTY_CODE;
        private string _TERMS;
        private string _USER_TYPE;
        private string _SKYPE_ID;
        private string _FACEBOOK_ID;
        private string _TWITTER_ID;
        private string _LINKEDIN_ID;
        private string _RAPNET_ID;
        private string _IDEX_ONLINE_ID;
        private string _DIAMOND_WORLD_ID;
        private string _SOCIAL_SECURITY_NO;
        private string _PASSPORT_NO;
        private int _KEEP_ME_UPDATED = 0;
        private int _TRANSTYPE = 0;
        private string _HOLD_DURATION;
        private int _SEND_ME_STOCK = 0;
        /// <summary>
        /// Holds a USER_ID of another USER_MAS row; GetUserAndSalesmanEmail joins on this column to
        /// fetch that row's name and email.
        /// </summary>
        private int _SALESMAN_CODE = 0;
        private string _HOLD_TYPE;
        #endregion


        public int SALESMAN_CODE
        {
            get { return _SALESMAN_CODE; }
            set { _SALESMAN_CODE = value; }
        }
        #region Get And Set

        /// <summary>
        /// Plain pass-through properties over the fields above; none transforms or checks its
        /// value.
        /// </summary>
        public int USER_ID
        {
            get { return _USER_ID; }
            set { _USER_ID = value; }
        }
        public int MEMBER_TYPE
        {
            get { return _MEMBER_TYPE; }
            set { _MEMBER_TYPE = value; }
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

        public string FIRST_NAME
        {
            get { return _FIRST_NAME; }
            set { _FIRST_NAME = value; }
        }

        public string MIDDLE_NAME
        {
            get { return _MIDDLE_NAME; }
            set { _MIDDLE_NAME = value; }
        }

        public string LAST_NAME
        {
            get { return _LAST_NAME; }
            set { _LAST_NAME = value; }
        }

        public string DISPLAY_NAME
        {
            get { return _DISPLAY_NAME; }
            set { _DISPLAY_NAME = value; }
        }

        /// <summary>
        /// The DateTime.MinValue default shows through this getter when no birth date was assigned.
        /// </summary>
        public DateTime BIRTH_DATE
        {
            get { return _BIRTH_DATE; }
            set { _BIRTH_DATE = value; }
        }

        public string ADDRESS_1
        {
            get { return _ADDRESS_1; }
            set { _ADDRESS_1 = value; }
        }

        public string ADDRESS_2
        {
            get { return _ADDRESS_2; }
            set { _ADDRESS_2 = value; }
        }

        public string ADDRESS_3
        {
            get { return _ADDRESS_3; }
            set { _ADDRESS_3 = value; }
        }

        public string CITY
        {
            get { return _CITY; }
            set { _CITY = value; }
        }

        public string STATE
        {
            get { return _STATE; }
            set { _STATE = value; }
        }

        public string COUNTRY
        {
            get { return _COUNTRY; }
            set { _COUNTRY = value; }
        }

        public string PIN_CODE
        {
            get { return _PIN_CODE; }
            set { _PIN_CODE = value; }
        }

        public string ISD_CODE
        {
            get { return _ISD_CODE; }
            set { _ISD_CODE = value; }
        }

        public string STD_CODE
        {
            get { return _STD_CODE; }
            set { _STD_CODE = value; }
        }

        public string PHONE_NO_1
        {
            get { return _PHONE_NO_1; }
            set { _PHONE_NO_1 = value; }
        }

        public string PHONE_NO_2
        {
            get { return _PHONE_NO_2; }
            set { _PHONE_NO_2 = value; }
        }

        public string MOBILE_NO
        {
            get { return _MOBILE_NO; }
            set { _MOBILE_NO = value; }
        }

        public string EMAIL_ID
        {
            get { return _EMAIL_ID; }
            set { _EMAIL_ID = value; }
        }

        public string PREF_SHIP_AGENT
        {
            get { return _PREF_SHIP_AGENT; }
            set { _PREF_SHIP_AGENT = value; }
        }

        public string COMPANY_NAME
        {
            get { return _COMPANY_NAME; }
            set { _COMPANY_NAME = value; }
        }

        public string COMPANY_TYPE
        {
            get { return _COMPANY_TYPE; }
            set { _COMPANY_TYPE = value; }
        }

        public string COMPANY_DESC
        {
            get { return _COMPANY_DESC; }
            set { _COMPANY_DESC = value; }
        }

        public string WEBSITE
        {
            get { return _WEBSITE; }
            set { _WEBSITE = value; }
        }

        public int WHOLE_SELLER
        {
            get { return _WHOLE_SELLER; }
            set { _WHOLE_SELLER = value; }
        }

        public int JEWELLERY_MFG
        {
            get { return _JEWELLERY_MFG; }
            set { _JEWELLERY_MFG = value; }
        }

        public int POLISHED_DIST
        {
            get { return _POLISHED_DIST; }
            set { _POLISHED_DIST = value; }
        }

        public int END_USER
        {
            get { return _END_USER; }
            set { _END_USER = value; }
        }

        public int RETAILER
        {
            get { return _RETAILER; }
            set { _RETAILER = value; }
        }

        public int OTHER
        {
            get { return _OTHER; }
            set { _OTHER = value; }
        }

        public string PAN_NO
        {
            get { return _PAN_NO; }
            set { _PAN_NO = value; }
        }

        public string UNIQUE_IDENTITY_NO
        {
            get { return _UNIQUE_IDENTITY_NO; }
            set { _UNIQUE_IDENTITY_NO = value; }
        }

        public string INCOME_TAX_NO
        {
            get { return _INCOME_TAX_NO; }
            set { _INCOME_TAX_NO = value; }
        }

        public string BUSINESS_REG_NO
        {
            get { return _BUSINESS_REG_NO; }
            set { _BUSINESS_REG_NO = value; }
        }

        public string BANK_MARKET_REF_1
        {
            get { return _BANK_MARKET_REF_1; }
            set { _BANK_MARKET_REF_1 = value; }
        }

        public string BANK_MARKET_REF_2
        {
            get { return _BANK_MARKET_REF_2; }
            set { _BANK_MARKET_REF_2 = value; }
        }

        public string BANK_MARKET_REF_3
        {
            get { return _BANK_MARKET_REF_3; }
            set { _BANK_MARKET_REF_3 = value; }
        }

        public string PERSON_NAME_1
        {
            get { return _PERSON_NAME_1; }
            set { _PERSON_NAME_1 = value; }
        }

        public string PERSON_NAME_2
        {
            get { return _PERSON_NAME_2; }
            set { _PERSON_NAME_2 = value; }
        }

        public string PERSON_NAME_3
        {
            get { return _PERSON_NAME_3; }
            set { _PERSON_NAME_3 = value; }
        }

        public DateTime? REG_DATE
        {
            get { return _REG_DATE; }
            set { _REG_DATE = value; }
        }

        public DateTime? EXPIRE_DATE
        {
            get { return _EXPIRE_DATE; }
            set { _EXPIRE_DATE = value; }
        }

        public DateTime? ACTIVATE_DATE
        {
            get { return _ACTIVATE_DATE; }
            set { _ACTIVATE_DATE = value; }
        }

        public DateTime? REF_REMIND_DATE
        {
            get { return _REF_REMIND_DATE; }
            set { _REF_REMIND_DATE = value; }
        }

        /// <summary>
        /// Stored as an int code; see GetUserMas for how 1 is labelled.
        /// </summary>
        public int STATUS
        {
            get { return _STATUS; }
            set { _STATUS = value; }
        }

        public int SHOW_REAL_IMG
        {
            get { return _SHOW_REAL_IMG; }
            set { _SHOW_REAL_IMG = value; }
        }

        public int SHOW_DIAGRAM_IMG
        {
            get { return _SHOW_DIAGRAM_IMG; }
            set { _SHOW_DIAGRAM_IMG = value; }
        }

        public int SHOW_HEART_IMG
        {
            get { return _SHOW_HEART_IMG; }
            set { _SHOW_HEART_IMG = value; }
        }

        public int SHOW_ARROW_IMG
        {
            get { return _SHOW_ARROW_IMG; }
            set { _SHOW_ARROW_IMG = value; }
        }

        public int SHOW_CERTIFICATE_IMG
        {
            get { return _SHOW_CERTIFICATE_IMG; }
            set { _SHOW_CERTIFICATE_IMG = value; }
        }

        public int SHOW_VIDEO
        {
            get { return _SHOW_VIDEO; }
            set { _SHOW_VIDEO = value; }
        }

        public int SHOW_ASST_SCOPE_IMAGE
        {
            get { return _SHOW_ASST_SCOPE_IMAGE; }
            set { _SHOW_ASST_SCOPE_IMAGE = value; }
        }

        /// <summary>
        /// Only UpdateRecord sends this value.
        /// </summary>
        public double CR_LIMIT
        {
            get { return _CR_LIMIT; }
            set { _CR_LIMIT = value; }
        }

        public double INT_PER
        {
            get { return _INT_PER; }
            set { _INT_PER = value; }
        }

        public string PARTY_CODE
        {
            get { return _PARTY_CODE; }
            set { _PARTY_CODE = value; }
        }

        public string GROUP_ID
        {
            get { return _FAX_NO; }
            set { _FAX_NO = value; }
        }
        public string TERMS
        {
            get { return _TERMS; }
            set { _TERMS = value; }
        }

        public string USER_TYPE
        {
            get { return _USER_TYPE; }
            set { _USER_TYPE = value; }
        }

        public string SKYPE_ID
        {
            get { return _SKYPE_ID; }
            set { _SKYPE_ID = value; }
        }

        public string FACEBOOK_ID
        {
            get { return _FACEBOOK_ID; }
            set { _FACEBOOK_ID = value; }
        }

        public string TWITTER_ID
        {
            get { return _TWITTER_ID; }
            set { _TWITTER_ID = value; }
        }

        public string LINKEDIN_ID
        {
            get { return _LINKEDIN_ID; }
            set { _LINKEDIN_ID = value; }
        }

        public string RAPNET_ID
        {
            get { return _RAPNET_ID; }
            set { _RAPNET_ID = value; }
        }

        public string IDEX_ONLINE_ID
        {
            get { return _IDEX_ONLINE_ID; }
            set { _IDEX_ONLINE_ID = value; }
        }

        public string DIAMOND_WORLD_ID
        {
            get { return _DIAMOND_WORLD_ID; }
            set { _DIAMOND_WORLD_ID = value; }
        }

        public string SOCIAL_SECURITY_NO
        {
            get { return _SOCIAL_SECURITY_NO; }
            set { _SOCIAL_SECURITY_NO = value; }
        }

        public string PASSPORT_NO
        {
            get { return _PASSPORT_NO; }
            set { _PASSPORT_NO = value; }
        }

        public int KEEP_ME_UPDATED
        {
            get { return _KEEP_ME_UPDATED; }
            set { _KEEP_ME_UPDATED = value; }
        }

        public int TRANSTYPE
        {
            get { return _TRANSTYPE; }
            set { _TRANSTYPE = value; }
        }

        public string HOLD_DURATION
        {
            get { return _HOLD_DURATION; }
            set { _HOLD_DURATION = value; }
        }

        /// <summary>
        /// Only assigns when the incoming value differs; the stored value after a set is the same
        /// either way.
        /// </summary>
        public int SEND_ME_STOCK
        {
            get { return _SEND_ME_STOCK; }
            set
            {
                if (_SEND_ME_STOCK == value)
                    return;

                _SEND_ME_STOCK = value;
            }
        }
        public string FAX_NO
        {
            get { return _FAX_NO; }
            set { _FAX_NO = value; }
        }
        public string HOLD_TYPE
        {
            get { return _HOLD_TYPE; }
            set { _HOLD_TYPE = value; }
        }
        #endregion

        /// <summary>
        /// Sends the account-control fields (member type, status, display switches, hold settings,
        /// credit, party code, salesman, display name and the three nullable dates) to
        /// SP_UPDATE_USERMAS for the row named by USER_ID. It does not send name, address or
        /// contact fields. Returns an empty string on success; any database error propagates to the
        /// caller.
        /// </summary>
        public string UpdateRecord(string WebsiteName)
        {

            // A new helper per call; Prepare, the AddCmdParameter calls and ExecuteCommand all act
            // on this one instance, so they must run in this order.
            PribevioSqlDB DB = new PribevioSqlDB();

            try
            {
                // Parameter names added below must match those declared by the stored procedure,
                // since each is bound by name.
                DB.Prepare("SP_UPDATE_USERMAS", CType.StoredProcedure);

                DB.AddCmdParameter("@USER_ID", DType.Int, USER_ID, ParaDirection.In, false);
                DB.AddCmdParameter("@MEMBER_TYPE", DType.Int, MEMBER_TYPE, ParaDirection.In, false);
                DB.AddCmdParameter("@STATUS", DType.Int, STATUS, ParaDirection.In, false);
                DB.AddCmdParameter("@TERMS", DType.Varchar, TERMS, ParaDirection.In, false);
                DB.AddCmdParameter("@SHOW_REAL_IMG", DType.Int, SHOW_REAL_IMG, ParaDirection.In, false);
                DB.AddCmdParameter("@SHOW_DIAGRAM_IMG", DType.Int, SHOW_DIAGRAM_IMG, ParaDirection.In, false);
                DB.AddCmdParameter("@SHOW_HEART_IMG", DType.Int, SHOW_HEART_IMG, ParaDirection.In, false);
                DB.AddCmdParameter("@SHOW_ARROW_IMG", DType.Int, SHOW_ARROW_IMG, ParaDirection.In, false);
                DB.AddCmdParameter("@SHOW_CERTIFICATE_IMG", DType.Int, SHOW_CERTIFICATE_IMG, ParaDirection.In, false);
                DB.AddCmdParameter("@SHOW_VIDEO", DType.Int, SHOW_VIDEO, ParaDirection.In, false);
                DB.AddCmdParameter("@SHOW_ASST_SCOPE_IMAGE", DType.Int, SHOW_ASST_SCOPE_IMAGE, ParaDirection.In, false);
                DB.AddCmdParameter("@USER_TYPE", DType.Varchar, USER_TYPE, ParaDirection.In, false);
                DB.AddCmdParameter("@HOLD_DURATION", DType.Varchar, HOLD_DURATION, ParaDirection.In, false);
                DB.AddCmdParameter("@HOLD_TYPE", DType.Varchar, HOLD_TYPE, ParaDirection.In, false);
                DB.AddCmdParameter("@GROUP_ID", DType.Int, GROUP_ID, ParaDirection.In, false);
                DB.AddCmdParameter("@CR_LIMIT", DType.Double, CR_LIMIT, ParaDirection.In, false);
                DB.AddCmdParameter("@INT_PER", DType.Double, INT_PER, ParaDirection.In, false);
                DB.AddCmdParameter("@PARTY_CODE", DType.Varchar, PARTY_CODE, ParaDirection.In, false);
                // The property is TRANSTYPE; the procedure parameter is @TRANS_TYPE.
                DB.AddCmdParameter("@TRANS_TYPE", DType.Int, TRANSTYPE, ParaDirection.In, false);
                DB.AddCmdParameter("@SALESMAN_CODE", DType.Int, SALESMAN_CODE, ParaDirection.In, false);
                DB.AddCmdParameter("@DISPLAY_NAME", DType.Varchar, DISPLAY_NAME, ParaDirection.In, false);

                // A Nullable without a value boxes to a null reference, so DBNull.Value is passed
                // explicitly to mean SQL NULL; the same pattern follows for ACTIVATE_DATE and
                // EXPIRE_DATE.
                if (!REF_REMIND_DATE.HasValue)
                    DB.AddCmdParameter("@REF_REMIND_DATE", DType.DateTime, DBNull.Value, ParaDirection.In, false);
                else
                    DB.AddCmdParameter("@REF_REMIND_DATE", DType.DateTime, REF_REMIND_DATE, ParaDirection.In, false);
                if (!ACTIVATE_DATE.HasValue)
                    DB.AddCmdParameter("@ACTIVATE_DATE", DType.DateTime, DBNull.Value, ParaDirection.In, false);
                else
                    DB.AddCmdParameter("@ACTIVATE_DATE", DType.DateTime, ACTIVATE_DATE, ParaDirection.In, false);

                if (!EXPIRE_DATE.HasValue)
                    DB.AddCmdParameter("@EXPIRE_DATE", DType.DateTime, DBNull.Value, ParaDirection.In, false);
                else
                    DB.AddCmdParameter("@EXPIRE_DATE", DType.DateTime, EXPIRE_DATE, ParaDirection.In, false);

                // Runs the procedure once; nothing from it is read back into the properties.
                DB.ExecuteCommand();
            }
            catch (Exception)
            {
                // Bare throw rethrows the original exception with its stack trace, after the
                // finally block below has closed the connection.
                throw;
            }
            finally
            {
                // Runs on success and failure alike, so the connection is closed whether
                // ExecuteCommand returned or threw.
                DB.CloseCon();
            }
            // Always an empty string; failure is reported only by exception.
            return "";
        }

        /// <summary>
        /// Sends the full profile (identity, address, contacts, company details, category flags,
        /// document numbers, references, display switches, social IDs, preferences and nullable
        /// dates) to SP_USER_MAS. Despite its name it writes to the database rather than loading
        /// into this object. Returns an empty string on success and rethrows any failure.
        /// </summary>
        public string PopulateRecord(string WebsiteName)
        {

            PribevioSqlDB DB = new PribevioSqlDB();

            try
            {
                // Bound by name like UpdateRecord, so the parameter list must track the
                // procedure's declaration.
                DB.Prepare("SP_USER_MAS", CType.StoredProcedure);

                DB.AddCmdParameter("@USER_ID", DType.Int, USER_ID, ParaDirection.In, false);
                DB.AddCmdParameter("@MEMBER_TYPE", DType.Int, MEMBER_TYPE, ParaDirection.In, false);
                DB.AddCmdParameter("@USER_NAME", DType.Varchar, USER_NAME, ParaDirection.In, false);
                DB.AddCmdParameter("@PASSWORD", DType.Varchar, PASSWORD, ParaDirection.In, false);
                DB.AddCmdParameter("@FIRST_NAME", DType.Varchar, FIRST_NAME, ParaDirection.In, false);
                DB.AddCmdParameter("@MIDDLE_NAME", DType.Varchar, MIDDLE_NAME, ParaDirection.In, false);
                DB.AddCmdParameter("@LAST_NAME", DType.Varchar, LAST_NAME, ParaDirection.In, false);
                DB.AddCmdParameter("@DISPLAY_NAME", DType.Varchar, DISPLAY_NAME, ParaDirection.In, false);
                // Sent without a null check; an unassigned birth date goes out as
                // DateTime.MinValue.
                DB.AddCmdParameter("@BIRTH_DATE", DType.DateTime, BIRTH_DATE, ParaDirection.In, false);
                DB.AddCmdParameter("@ADDRESS_1", DType.Varchar, ADDRESS_1, ParaDirection.In, false);
                DB.AddCmdParameter("@ADDRESS_2", DType.Varchar, ADDRESS_2, ParaDirection.In, false);
                DB.AddCmdParameter("@ADDRESS_3", DType.Varchar, ADDRESS_3, ParaDirection.In, false);
                DB.AddCmdParameter("@CITY", DType.Varchar, CITY, ParaDirection.In, false);
                DB.AddCmdParameter("@STATE", DType.Varchar, STATE, ParaDirection.In, false);
                DB.AddCmdParameter("@COUNTRY", DType.Varchar, COUNTRY, ParaDirection.In, false);
                DB.AddCmdParameter("@PIN_CODE", DType.Varchar, PIN_CODE, ParaDirection.In, false);
                DB.AddCmdParameter("@ISD_CODE", DType.Varchar, ISD_CODE, ParaDirection.In, false);
                DB.AddCmdParameter("@STD_CODE", DType.Varchar, STD_CODE, ParaDirection.In, false);
                DB.AddCmdParameter("@PHONE_NO_1", DType.Varchar, PHONE_NO_1, ParaDirection.In, false);
                DB.AddCmdParameter("@PHONE_NO_2", DType.Varchar, PHONE_NO_2, ParaDirection.In, false);
                DB.AddCmdParameter("@MOBILE_NO", DType.Varchar, MOBILE_NO, ParaDirection.In, false);
                DB.AddCmdParameter("@FAX_NO", DType.Varchar, FAX_NO, ParaDirection.In, false);
                DB.AddCmdParameter("@EMAIL_ID", DType.Varchar, EMAIL_ID, ParaDirection.In, false);
                DB.AddCmdParameter("@PREF_SHIP_AGENT", DType.Varchar, PREF_SHIP_AGENT, ParaDirection.In, false);
                DB.AddCmdParameter("@COMPANY_NAME", DType.Varchar, COMPANY_NAME, ParaDirection.In, false);
                DB.AddCmdParameter("@COMPANY_TYPE", DType.Varchar, COMPANY_TYPE, ParaDirection.In, false);
                DB.AddCmdParameter("@COMPANY_DESC", DType.Varchar, COMPANY_DESC, ParaDirection.In, false);
                DB.AddCmdParameter("@WEBSITE", DType.Varchar, WEBSITE, ParaDirection.In, false);
                DB.AddCmdParameter("@WHOLE_SELLER", DType.Int, WHOLE_SELLER, ParaDirection.In, false);
                DB.AddCmdParameter("@JEWELLERY_MFG", DType.Int, JEWELLERY_MFG, ParaDirection.In, false);
                DB.AddCmdParameter("@POLISHED_DIST", DType.Int, POLISHED_DIST, ParaDirection.In, false);
                DB.AddCmdParameter("@END_USER", DType.Int, END_USER, ParaDirection.In, false);
                DB.AddCmdParameter("@RETAILER", DType.Int, RETAILER, ParaDirection.In, false);
                DB.AddCmdParameter("@OTHER", DType.Int, OTHER, ParaDirection.In, false);
                DB.AddCmdParameter("@PAN_NO", DType.Varchar, PAN_NO, ParaDirection.In, false);
                DB.AddCmdParameter("@UNIQUE_IDENTITY_NO", DType.Varchar, UNIQUE_IDENTITY_NO, ParaDirection.In, false);
                DB.AddCmdParameter("@INCOME_TAX_NO", DType.Varchar, INCOME_TAX_NO, ParaDirection.In, false);
                DB.AddCmdParameter("@BUSINESS_REG_NO", DType.Varchar, BUSINESS_REG_NO, ParaDirection.In, false);
                DB.AddCmdParameter("@BANK_MARKET_REF_1", DType.Varchar, BANK_MARKET_REF_1, ParaDirection.In, false);
                DB.AddCmdParameter("@BANK_MARKET_REF_2", DType.Varchar, BANK_MARKET_REF_2, ParaDirection.In, false);
                DB.AddCmdParameter("@BANK_MARKET_REF_3", DType.Varchar, BANK_MARKET_REF_3, ParaDirection.In, false);
                DB.AddCmdParameter("@PERSON_NAME_1", DType.Varchar, PERSON_NAME_1, ParaDirection.In, false);
                DB.AddCmdParameter("@PERSON_NAME_2", DType.Varchar, PERSON_NAME_2, ParaDirection.In, false);
                DB.AddCmdParameter("@PERSON_NAME_3", DType.Varchar, PERSON_NAME_3, ParaDirection.In, false);
                // The registration timestamp comes from JqueryPageMethod.WebsiteDate() at call
                // time, so a caller cannot set it through REG_DATE here.
                DB.AddCmdParameter("@REG_DATE", DType.DateTime, JqueryPageMethod.WebsiteDate(), ParaDirection.In, false);
                DB.AddCmdParameter("@STATUS", DType.Int, STATUS, ParaDirection.In, false);
                DB.AddCmdParameter("@SHOW_REAL_IMG", DType.Int, SHOW_REAL_IMG, ParaDirection.In, false);
                DB.AddCmdParameter("@SHOW_DIAGRAM_IMG", DType.Int, SHOW_DIAGRAM_IMG, ParaDirection.In, false);
                DB.AddCmdParameter("@SHOW_HEART_IMG", DType.Int, SHOW_HEART_IMG, ParaDirection.In, false);
                DB.AddCmdParameter("@SHOW_ARROW_IMG", DType.Int, SHOW_ARROW_IMG, ParaDirection.In, false);
                DB.AddCmdParameter("@SHOW_CERTIFICATE_IMG", DType.Int, SHOW_CERTIFICATE_IMG, ParaDirection.In, false);
                DB.AddCmdParameter("@SHOW_VIDEO", DType.Int, SHOW_VIDEO, ParaDirection.In, false);
                DB.AddCmdParameter("@USER_TYPE", DType.Varchar, USER_TYPE, ParaDirection.In, false);
                DB.AddCmdParameter("@SKYPE_ID", DType.Varchar, SKYPE_ID, ParaDirection.In, false);
                DB.AddCmdParameter("@FACEBOOK_ID", DType.Varchar, FACEBOOK_ID, ParaDirection.In, false);
                DB.AddCmdParameter("@TWITTER_ID", DType.Varchar, TWITTER_ID, ParaDirection.In, false);
                DB.AddCmdParameter("@LINKEDIN_ID", DType.Varchar, LINKEDIN_ID, ParaDirection.In, false);
                DB.AddCmdParameter("@RAPNET_ID", DType.Varchar, RAPNET_ID, ParaDirection.In, false);
                DB.AddCmdParameter("@IDEX_ONLINE_ID", DType.Varchar, IDEX_ONLINE_ID, ParaDirection.In, false);
                DB.AddCmdParameter("@DIAMOND_WORLD_ID", DType.Varchar, DIAMOND_WORLD_ID, ParaDirection.In, false);
                DB.AddCmdParameter("@SOCIAL_SECURITY_NO", DType.Varchar, SOCIAL_SECURITY_NO, ParaDirection.In, false);
                DB.AddCmdParameter("@PASSPORT_NO", DType.Varchar, PASSPORT_NO, ParaDirection.In, false);
                DB.AddCmdParameter("@HOLD_DURATION", DType.Varchar, HOLD_DURATION, ParaDirection.In, false);
                DB.AddCmdParameter("@KEEP_ME_UPDATED", DType.Int, KEEP_ME_UPDATED, ParaDirection.In, false);
                DB.AddCmdParameter("@SEND_ME_STOCK", DType.Int, SEND_ME_STOCK, ParaDirection.In, false);
                DB.AddCmdParameter("@INT_PER", DType.Double, INT_PER, ParaDirection.In, false);
                DB.AddCmdParameter("@TRANS_TYPE", DType.Int, TRANSTYPE, ParaDirection.In, false);

                // Same SQL NULL mapping as in UpdateRecord for the two nullable dates this
                // procedure receives.
                if (!ACTIVATE_DATE.HasValue)
                    DB.AddCmdParameter("@ACTIVATE_DATE", DType.DateTime, DBNull.Value, ParaDirection.In, false);
                else
                    DB.AddCmdParameter("@ACTIVATE_DATE", DType.DateTime, ACTIVATE_DATE, ParaDirection.In, false);

                if (!EXPIRE_DATE.HasValue)
                    DB.AddCmdParameter("@EXPIRE_DATE", DType.DateTime, DBNull.Value, ParaDirection.In, false);
                else
                    DB.AddCmdParameter("@EXPIRE_DATE", DType.DateTime, EXPIRE_DATE, ParaDirection.In, false);
                // Single execution; no output parameters are declared (all are ParaDirection.In),
                // so nothing returns to the object.
                DB.ExecuteCommand();
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                DB.CloseCon();
            }
            // Always an empty string; errors surface only as exceptions.
            return "";
        }
        /// <summary>
        /// Returns the MEMBER_NO of the MEMBER_MAS row flagged IS_DEFAULT=1, with ISNULL turning a
        /// NULL MEMBER_NO into 0. The scalar goes through a string and Convert.ToInt16, so the
        /// number must fit in a 16-bit signed range before it is widened to the int return type.
        /// </summary>
        public int getMemberTypeNo(char MemberType, string WebsiteName)
        {
            PribevioSqlDB DB = new PribevioSqlDB();
            // Example: a default row with MEMBER_NO 3 gives the scalar 3, the string "3", then 3.
            string returnValue = Convert.ToString(DB.ExecuteMyScalar("SELECT ISNULL(MEMBER_NO,0) FROM MEMBER_MAS WHERE IS_DEFAULT=1"));
            // Convert.ToInt16 throws FormatException on non-numeric text and OverflowException
            // above 32767.
            return Convert.ToInt16(returnValue);
        }
        /// <summary>
        /// Lists rows of VIEW_USER_MAS plus display columns built in SQL: a NAME of first and last
        /// name, a STATUS1 label, and text forms of the dates. WhereCondition is appended after
        /// "WHERE 1=1", so it must begin with AND or be empty; rows come newest USER_ID first.
        /// </summary>
        public DataTable GetUserMas(string WhereCondition, string WebsiteName)
        {
            PribevioSqlDB DB = new PribevioSqlDB();

            try
            {
                string SQL = string.Empty;

                // Example: WhereCondition " AND STATUS=1" yields "... FROM VIEW_USER_MAS WHERE 1=1
                // AND STATUS=1 ORDER BY USER_ID DESC". Style 105 formats dates as dd-mm-yyyy.
                // REG_DATE1 adds 15 characters taken from position 11 of the style-131 text, the
                // time-of-day part after its 10-character date. NAME is NULL when either name part
                // is NULL under default SQL Server concatenation.
                SQL = " SELECT *,FIRST_NAME + ' ' + LAST_NAME AS NAME,CASE WHEN STATUS=1 THEN 'Active' ELSE 'D-Active' END AS STATUS1 ,CONVERT(VARCHAR(10),BIRTH_DATE,105) AS BIRTH_DATE1," + System.Environment.NewLine +
                      " CONVERT(VARCHAR(10),REG_DATE,105)+ SUBSTRING(CONVERT(VARCHAR,REG_DATE,131),11,15) AS REG_DATE1,CONVERT(VARCHAR(10),ACTIVATE_DATE,105) AS ACT_DATE1,CONVERT(VARCHAR(10),EXPIRE_DATE,105) AS EXP_DATE1,CONVERT(VARCHAR(10),REF_REMIND_DATE,105) AS REF_REMIND_DATE1 FROM VIEW_USER_MAS WHERE 1=1 " + WhereCondition + " ORDER BY USER_ID DESC";
                DataTable dt = new DataTable();

                dt = DB.GetData(SQL);
                return dt;

            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                DB.CloseCon();
            }
        }

        /// <summary>
        /// Returns MEMBER_MAS rows ordered by MEMBER_NO with a "&lt;--Select--&gt;" placeholder
        /// prepended for a dropdown. Unlike GetUserMas, WhereCondition is the whole filter clause,
        /// so a caller passes the WHERE keyword itself, or an empty string for all rows.
        /// </summary>
        public DataTable GetMemberType(string WhereCondition, string WebsiteName)
        {
            PribevioSqlDB DB = new PribevioSqlDB();


            try
            {
                string SQL = string.Empty;

                // Example: WhereCondition "WHERE MEMBER_NO>0" builds "( SELECT
                // MEMBER_NO,MEMBER_TYPE,DESCRIPTION,DIFF FROM MEMBER_MAS WHERE MEMBER_NO>0) ORDER
                // BY MEMBER_NO".
                SQL = " ( SELECT MEMBER_NO,MEMBER_TYPE,DESCRIPTION,DIFF FROM MEMBER_MAS " + WhereCondition + ") " + System.Environment.NewLine +
                        " ORDER BY MEMBER_NO ";

                DataTable dt = new DataTable();

                dt = DB.GetData(SQL);

                // The placeholder row exists only in the returned DataTable; it is inserted after
                // the SQL sort, so it stays first. It carries MEMBER_NO -1 and leaves DIFF as
                // DBNull.
                DataRow dr = dt.NewRow();
                dr["MEMBER_NO"] = "-1";
                dr["MEMBER_TYPE"] = "";
                dr["DESCRIPTION"] = ("<--Select-->");
                // InsertAt with index 0 puts the row ahead of every database row; a caller testing
                // for "no selection" checks for MEMBER_NO -1.
                dt.Rows.InsertAt(dr, 0);

                return dt;

            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                DB.CloseCon();
            }
        }

        /// <summary>
        /// Returns every USER_MAS row whose USER_TYPE is 'SALESMAN', with a "&lt;--Select--&gt;"
        /// placeholder first for a dropdown. The WhereCondition argument is not part of the query
        /// text.
        /// </summary>
        public DataTable GetSalesmanType(string WhereCondition, string WebsiteName)
        {
            PribevioSqlDB DB = new PribevioSqlDB();

            try
            {
                string SQL = string.Empty;

                // No ORDER BY, so database rows follow the server's order; only the placeholder
                // position is fixed.
                SQL = "(SELECT USER_ID,FIRST_NAME,LAST_NAME FROM USER_MAS WHERE USER_TYPE='SALESMAN')";
                DataTable dt = new DataTable();

                dt = DB.GetData(SQL);

                // The "-1" string is converted to the USER_ID column's type by the DataRow; a
                // caller treats -1 as "none chosen".
                DataRow dr = dt.NewRow();
                dr["FIRST_NAME"] = "<--Select-->";
                dr["LAST_NAME"] = "";
                dr["USER_ID"] = "-1";
                dt.Rows.InsertAt(dr, 0);

                return dt;
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                DB.CloseCon();
            }
        }

        /// <summary>
        /// Returns the hold categories from CATEGORY_MAS where TYPE is 'HOLD', with no placeholder
        /// row. ORDER_NO is returned unsorted, so a caller that needs ordering sorts on that column
        /// itself.
        /// </summary>
        public DataTable GetHoldType(string WebsiteName)
        {
            PribevioSqlDB DB = new PribevioSqlDB();

            try
            {
                string SQL = string.Empty;
                // The TYPE filter is a fixed literal; the method takes no filter argument.
                SQL = "(SELECT CATEGORY,DESCRIPTION,ORDER_NO FROM CATEGORY_MAS WHERE TYPE='HOLD')";

                DataTable dt = new DataTable();

                dt = DB.GetData(SQL);
                return dt;
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                DB.CloseCon();
            }
        }

        /// <summary>
        /// Generic USER_MAS reader: FieldNames becomes the select list and WhereCondition follows
        /// "WHERE 1=1", so it must start with AND or be empty. Example: ("EMAIL_ID,DISPLAY_NAME", "
        /// AND USER_ID=5") gives "SELECT EMAIL_ID,DISPLAY_NAME FROM USER_MAS WHERE 1=1  AND
        /// USER_ID=5".
        /// </summary>
        public DataTable GetUserDetails(string FieldNames, string WhereCondition)
        {
            PribevioSqlDB DB = new PribevioSqlDB();

            try
            {
                string SQL = string.Empty;

                // Both arguments are inserted into the text as they stand; an empty FieldNames
                // leaves "SELECT  FROM", which the server rejects.
                SQL = "SELECT " + FieldNames + " FROM USER_MAS WHERE 1=1 " + WhereCondition;
                DataTable dt = new DataTable();

                dt = DB.GetData(SQL);
                return dt;

            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                DB.CloseCon();
            }
        }
        /// <summary>
        /// Returns one row for the given user with that user's contact details, the assigned
        /// salesman's name and email through a self LEFT JOIN on SALESMAN_CODE, and one admin
        /// email. If no salesman row matches, the UM2 columns come back NULL while the user's own
        /// columns remain.
        /// </summary>
        public DataTable GetUserAndSalesmanEmail(string UserId)
        {
            PribevioSqlDB DB = new PribevioSqlDB();

            try
            {
                // Parsing to int first means only a number reaches the SQL text: non-numeric input
                // throws FormatException before any query runs, and a null string converts to 0.
                int userIdValue = Convert.ToInt32(UserId);
                string SQL = string.Empty;
                // Column aliases SALSMANSHOW and SAELSMAN_EMAIL are spelled this way in the
                // result, so readers must use them exactly. ADMIN_EMAIL is the first ADMIN row the
                // server returns (TOP 1 without ORDER BY), or NULL if none exists. Both
                // UM1.USER_ID and UM2.USER_ID are selected under the same name.
                SQL = "SELECT UM1.USER_ID,UM1.COMPANY_NAME,UM1.DISPLAY_NAME USER_NAME,UM1.USER_TYPE,UM1.SHOW_TO_USER, " +
                    "UM2.SHOW_TO_USER SALSMANSHOW,UM1.EMAIL_ID USER_EMAIL,UM1.MOBILE_NO USER_MOB, UM2.USER_ID,UM2.DISPLAY_NAME SALESMAN_NAME,UM2.EMAIL_ID SAELSMAN_EMAIL, " +
                    "(SELECT TOP 1 EMAIL_ID FROM USER_MAS WHERE USER_TYPE IN ('ADMIN')) as ADMIN_EMAIL " +
                                "FROM USER_MAS UM1 LEFT JOIN USER_MAS UM2 ON UM1.SALESMAN_CODE=UM2.USER_ID WHERE UM1.USER_ID=" + userIdValue;
                DataTable dt = new DataTable();

                dt = DB.GetData(SQL);
                return dt;

            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                DB.CloseCon();
            }
        }

        /// <summary>
        /// Same lookup as GetUserAndSalesmanEmail, adding the user's name parts and the EMAIL_PWD
        /// column returned as EmailPassword.
        /// </summary>
        public DataTable GetUserAndSalesmanEmail_FOR_MEMO(string UserId)
        {
            PribevioSqlDB DB = new PribevioSqlDB();

            try
            {
                // Same integer parse as the non-memo variant: a non-numeric id fails here before
                // the query is built.
                int userIdValue = Convert.ToInt32(UserId);
                string SQL = string.Empty;
                // ISNULL turns missing name parts into empty strings, so a caller can concatenate
                // FIRST_NAME, MIDDLE_NAME and LAST_NAME without getting DBNull.
                SQL = "SELECT UM1.USER_ID,UM1.COMPANY_NAME,UM1.DISPLAY_NAME USER_NAME,ISNULL(UM1.FIRST_NAME,'') FIRST_NAME,ISNULL(UM1.MIDDLE_NAME,'') MIDDLE_NAME,ISNULL(UM1.LAST_NAME,'') AS LAST_NAME," +
                                                        "UM1.USER_TYPE,UM1.SHOW_TO_USER,UM1.EMAIL_PWD EmailPassword, " +
                                                        "UM2.SHOW_TO_USER SALSMANSHOW,UM1.EMAIL_ID USER_EMAIL,UM1.MOBILE_NO USER_MOB, UM2.USER_ID,UM2.DISPLAY_NAME SALESMAN_NAME,UM2.EMAIL_ID SAELSMAN_EMAIL, " +
                                                        "(SELECT TOP 1 EMAIL_ID FROM USER_MAS WHERE USER_TYPE IN ('ADMIN')) as ADMIN_EMAIL " +
                                                        "FROM USER_MAS UM1 LEFT JOIN USER_MAS UM2 ON UM1.SALESMAN_CODE=UM2.USER_ID WHERE UM1.USER_ID=" + userIdValue;
                DataTable dt = new DataTable();

                dt = DB.GetData(SQL);
                return dt;

            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                DB.CloseCon();
            }
        }
        /// <summary>
        /// Returns every EMAIL_ID and DISPLAY_NAME in the EMAIL_MEMO table, unfiltered and
        /// unsorted.
        /// </summary>
        public DataTable GetUserDetailAddtoMemo()
        {
            PribevioSqlDB DB = new PribevioSqlDB();
            try
            {
                string SQL = string.Empty;
                // Fixed query with no arguments, so the result depends only on the table's current
                // contents.
                SQL = "SELECT EMAIL_ID,DISPLAY_NAME FROM EMAIL_MEMO";
                DataTable dt = new DataTable();
                dt = DB.GetData(SQL);
                return dt;
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                DB.CloseCon();
            }
        }
    }
}
