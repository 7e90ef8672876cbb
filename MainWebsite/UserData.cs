/*
 * Keeps one user's profile as a flat set of properties and moves it to and from SQL Server through
 * PribevioSqlDB. On the write side, callers fill the properties and then call UpdateRecord,
 * PopulateRecord or SalesManCodeUpdate. Each of these creates its own PribevioSqlDB, binds a
 * chosen subset of the properties as stored-procedure parameters, runs the procedure and closes
 * the connection in a finally block, so a failure still releases it before the exception reaches
 * the caller. On the read side, methods return DataTables or JSON strings from ad hoc SQL and
 * procedure calls, or build fresh UserData instances from a SqlDataReader. No state is shared
 * between calls except the instance's own properties, so each write sends whatever values were set
 * before it is called.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;

namespace MainWebsite
{
    /// <summary>
    /// Mutable record: every property is a plain get/set over its backing field with no checks, so
    /// nothing here normalises or validates a value before it is bound as a parameter. Strings
    /// start as null, numbers as 0 and the nullable dates as null until assigned or loaded.
    /// </summary>
    public class UserData
    {
        private long _USER_ID;
        private String _PHOTO;
        private int _MEMBER_TYPE;
        private string _USER_NAME;
        private string _PASSWORD;
        private string _FIRST_NAME;
        private string _MIDDLE_NAME;
        private string _LAST_NAME;
        /// <summary>
        /// DISPLAY_NAME is the only name field UpdateRecord sends; GetSalesmanList fills only this
        /// and USER_ID.
        /// </summary>
        private string _DISPLAY_NAME;
        /// <summary>
        /// Nullable so that a NULL column can be held as null. PopulateRecord substitutes DBNull
        /// only when the value equals DateTime.MinValue.
        /// </summary>
        private DateTime? _BIRTH_DATE;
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
        /// _WHOLE_SELLER through _OTHER are int columns that PopulateRecord sends as Int parameters
        /// and GetUserProfileData reads back through Utilities.StrToInt.
        /// </summary>
        private int _WHOLE_SELLER;
        private int _JEWELLERY_MFG;
        private int _POLISHED_DIST;
        private int _END_USER;
        private int _RETAILER;
        private int _OTHER;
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
        private DateTime? _REG_DATE;
        /// <summary>
        /// UpdateRecord sends DBNull for these dates only when they are null. PopulateRecord also
        /// sends DBNull when ACTIVATE_DATE or EXPIRE_DATE holds DateTime.MinValue.
        /// </summary>
        private DateTime? _ACTIVATE_DATE;
        private DateTime? _EXPIRE_DATE;
        private DateTime? _REF_REMIND_DATE;
        /// <summary>
        /// GetUserMas labels 1 as Active and every other value as D-Active. The salesman queries
        /// select only rows whose STATUS is 1.
        /// </summary>
        private int _STATUS;
        /// <summary>
        /// Seven int visibility flags. UpdateRecord sends all seven; PopulateRecord sends every one
        /// except SHOW_ASST_SCOPE_IMAGE.
        /// </summary>
        private int _SHOW_REAL_IMG;
        private int _SHOW_DIAGRAM_IMG;
        private int _SHOW_HEART_IMG;
        private int _SHOW_ARROW_IMG;
        private int _SHOW_CERTIFICATE_IMG;
        private int _SHOW_VIDEO;
        private int _SHOW_ASST_SCOPE_IMAGE;
        /// <summary>
        /// Sent only by UpdateRecord. When read, a NULL or empty column is stored as 0.
        /// </summary>
        private double _CR_LIMIT;
        /// <summary>
        /// Sent as a Double by both write methods and read the same way as CR_LIMIT, with 0 for a
        /// NULL column.
        /// </summary>
        private double _INT_PER;
        /// <summary>
        /// PARTY_CODE and GROUP_ID are sent only by UpdateRecord and loaded by GetUserProfileData.
        /// </summary>
        private string _PARTY_CODE;
        private int _GROUP_ID;
        private string _TERMS;
        /// <summary>
        /// Both write procedures receive it. GetSalesmanListForOfficeViewJson passes it quoted as
        /// the first procedure argument, and the salesman queries filter on the literal value
        /// 'SALESMAN'.
        /// </summary>
        private string _USER_TYPE;
        private string _SKYPE_ID;
        private string _FACEBOOK_ID;
        private string _QQ_ID;
        private string _TWITTER_ID;
        private string _LINKEDIN_ID;
        private string _RAPNET_ID;
        private string _IDEX_ONLINE_ID;
        private string _DIAMOND_WORLD_ID;
        private string _SOCIAL_SECURITY_NO;
        private string _PASSPORT_NO;
        private int _KEEP_ME_UPDATED;
        private int _TRANSTYPE;
        private string _HOLD_DURATION;
        private int _SEND_ME_STOCK;
        private long _SALESMAN_CODE;
        private string _HOLD_TYPE;
        private string _DESCRIPTION;
        private long _OLD_SALESMAN_CODE;
        private string _REMARKS;
        private long _EDIT_BY;
        private string _GST_NO;
        private string _MSG;
        private string _REGI_FOR;
        /// <summary>
        /// COUNTRY_SEQ and STATE_SEQ are loaded from the COUNTRY_SEQ_NO and STATE_SEQ_NO columns,
        /// whose names differ from the properties.
        /// </summary>
        private int _COUNTRY_SEQ;
        private int _STATE_SEQ;
        /// <summary>
        /// Filled only from the SALESMAN_NAME column of the profile procedure; no write method
        /// sends it.
        /// </summary>
        private string _SALESMAN_NAME;
        private int _FM_RETAILER;
        private int _FM_JEWELLERY_MFG;
        private int _FM_DIAMANTAIRE;
        /// <summary>
        /// FM_TERMS and FM_ALLOW_STOCK are sent only by UpdateRecord. The other FM_ flags are sent
        /// only by PopulateRecord.
        /// </summary>
        private string _FM_TERMS;
        private int _FM_ALLOW_STOCK;
        private string _SOURCE_OF_REG;
        /// <summary>
        /// HTML anchor text built by GetUserProfileData. No method here sends it to the database.
        /// </summary>
        private string _CSVLINK;
        private string _EMAILPWD;
        private string _SPECIAL_PASSWORD;
        /// <summary>
        /// These four string flags are sent only by UpdateRecord. GetSalesmanList filters on
        /// SHOW_TO_USER=1 in the table.
        /// </summary>
        private string _BID_ALLOW;
        private string _BUY_ALLOW;
        private string _QUOT_ALLOW;
        private string _SHOW_TO_USER;
        /// <summary>
        /// The broker contact fields are sent only by PopulateRecord, which binds BROKER_MOBILE_NO
        /// through its field rather than its property.
        /// </summary>
        private string _BROKER_NAME;
        private string _BROKER_EMAIL;
        private string _BROKER_ADDRESS;
        private string _BROKER_PHONE_NO;
        private string _BROKER_MOBILE_NO;
        /// <summary>
        /// IS_BROKER, SOURCE_OF_REG and CRM_ID are written only by PopulateRecord and are not
        /// loaded by GetUserProfileData.
        /// </summary>
        private int _IS_BROKER;
        private int _CRM_ID;
        /// <summary>
        /// Plain pass-through property. Reading it or its field gives the same value, which is why
        /// PopulateRecord can bind _PHOTO directly.
        /// </summary>
        public string PHOTO
        {
            get
            {
                return _PHOTO;
            }
            set
            {
                _PHOTO = value;
            }
        }
        public string REGI_FOR
        {
            get
            {
                return _REGI_FOR;
            }
            set
            {
                _REGI_FOR = value;
            }
        }

        public string SOURCE_OF_REG
        {
            get
            {
                return _SOURCE_OF_REG;
            }
            set
            {
                _SOURCE_OF_REG = value;
            }
        }

        public string SALESMAN_NAME
        {
            get
            {
                return _SALESMAN_NAME;
            }
            set
            {
                _SALESMAN_NAME = value;
            }
        }

        /// <summary>
        /// Read back neither by GetUserProfileData nor by any other loader here, so after a profile
        /// load it stays null.
        /// </summary>
        public string FM_TERMS
        {
            get
            {

                return _FM_TERMS;
            }
            set
            {
                _FM_TERMS = value;
            }
        }

        /// <summary>
        /// Round-trips through PopulateRecord and GetUserProfileData, but UpdateRecord does not
        /// send it, so changing it on an existing user needs the populate path.
        /// </summary>
        public int FM_RETAILER
        {
            get
            {
                return _FM_RETAILER;
            }
            set
            {
                _FM_RETAILER = value;
            }
        }

        public int FM_ALLOW_STOCK
        {
            get
            {
                return _FM_ALLOW_STOCK;
            }
            set
            {
                _FM_ALLOW_STOCK = value;
            }
        }


        public int FM_JEWELLERY_MFG
        {
            get
            {
                return _FM_JEWELLERY_MFG;
            }
            set
            {
                _FM_JEWELLERY_MFG = value;
            }
        }

        public int FM_DIAMANTAIRE
        {
            get
            {
                return _FM_DIAMANTAIRE;
            }
            set
            {
                _FM_DIAMANTAIRE = value;
            }
        }

        /// <summary>
        /// Loaded from COUNTRY_SEQ_NO; no write method sends it.
        /// </summary>
        public int COUNTRY_SEQ
        {
            get
            {
                return _COUNTRY_SEQ;
            }
            set
            {
                _COUNTRY_SEQ = value;
            }
        }

        public int STATE_SEQ
        {
            get
            {
                return _STATE_SEQ;
            }
            set
            {
                _STATE_SEQ = value;
            }
        }

        /// <summary>
        /// Loaded through Utilities.StrToInt, which returns an int that is widened into this long.
        /// </summary>
        public long SALESMAN_CODE
        {
            get
            {
                return _SALESMAN_CODE;
            }
            set
            {
                _SALESMAN_CODE = value;
            }
        }

        /// <summary>
        /// Holds the row key. GetSalesmanList fills it for each salesman, and ChangePassword takes
        /// its id as a separate argument instead of reading this property.
        /// </summary>
        public long USER_ID
        {
            get
            {
                return _USER_ID;
            }
            set
            {
                _USER_ID = value;
            }
        }

        public int MEMBER_TYPE
        {
            get
            {
                return _MEMBER_TYPE;
            }
            set
            {
                _MEMBER_TYPE = value;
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

        /// <summary>
        /// Stored and compared as the text passed in. ChangePassword is static and works on its own
        /// arguments, not on this property.
        /// </summary>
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

        public string FIRST_NAME
        {
            get
            {
                return _FIRST_NAME;
            }
            set
            {
                _FIRST_NAME = value;
            }
        }

        public string MIDDLE_NAME
        {
            get
            {
                return _MIDDLE_NAME;
            }
            set
            {
                _MIDDLE_NAME = value;
            }
        }

        public string LAST_NAME
        {
            get
            {
                return _LAST_NAME;
            }
            set
            {
                _LAST_NAME = value;
            }
        }

        public string DISPLAY_NAME
        {
            get { return _DISPLAY_NAME; }
            set { _DISPLAY_NAME = value; }
        }

        public DateTime? BIRTH_DATE
        {
            get
            {
                return _BIRTH_DATE;
            }
            set
            {
                _BIRTH_DATE = value;
            }
        }

        public string ADDRESS_1
        {
            get
            {
                return _ADDRESS_1;
            }
            set
            {
                _ADDRESS_1 = value;
            }
        }

        public string ADDRESS_2
        {
            get
            {
                return _ADDRESS_2;
            }
            set
            {
                _ADDRESS_2 = value;
            }
        }

        public string ADDRESS_3
        {
            get
            {
                return _ADDRESS_3;
            }
            set
            {
                _ADDRESS_3 = value;
            }
        }

        public string CITY
        {
            get
            {
                return _CITY;
            }
            set
            {
                _CITY = value;
            }
        }

        public string STATE
        {
            get
            {
                return _STATE;
            }
            set
            {
                _STATE = value;
            }
        }

        public string COUNTRY
        {
            get
            {
                return _COUNTRY;
            }
            set
            {
                _COUNTRY = value;
            }
        }

        public string PIN_CODE
        {
            get
            {
                return _PIN_CODE;
            }
            set
            {
                _PIN_CODE = value;
            }
        }

        public string ISD_CODE
        {
            get
            {
                return _ISD_CODE;
            }
            set
            {
                _ISD_CODE = value;
            }
        }

        public string STD_CODE
        {
            get
            {
                return _STD_CODE;
            }
            set
            {
                _STD_CODE = value;
            }
        }

        public string PHONE_NO_1
        {
            get
            {
                return _PHONE_NO_1;
            }
            set
            {
                _PHONE_NO_1 = value;
            }
        }

        public string PHONE_NO_2
        {
            get
            {
                return _PHONE_NO_2;
            }
            set
            {
                _PHONE_NO_2 = value;
            }
        }

        public string MOBILE_NO
        {
            get
            {
                return _MOBILE_NO;
            }
            set
            {
                _MOBILE_NO = value;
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

        public string PREF_SHIP_AGENT
        {
            get
            {
                return _PREF_SHIP_AGENT;
            }
            set
            {
                _PREF_SHIP_AGENT = value;
            }
        }

        public string COMPANY_NAME
        {
            get
            {
                return _COMPANY_NAME;
            }
            set
            {
                _COMPANY_NAME = value;
            }
        }

        public string COMPANY_TYPE
        {
            get
            {
                return _COMPANY_TYPE;
            }
            set
            {
                _COMPANY_TYPE = value;
            }
        }

        public string COMPANY_DESC
        {
            get
            {
                return _COMPANY_DESC;
            }
            set
            {
                _COMPANY_DESC = value;
            }
        }

        public string WEBSITE
        {
            get
            {
                return _WEBSITE;
            }
            set
            {
                _WEBSITE = value;
            }
        }

        public int WHOLE_SELLER
        {
            get
            {
                return _WHOLE_SELLER;
            }
            set
            {
                _WHOLE_SELLER = value;
            }
        }

        public int JEWELLERY_MFG
        {
            get
            {
                return _JEWELLERY_MFG;
            }
            set
            {
                _JEWELLERY_MFG = value;
            }
        }

        public int POLISHED_DIST
        {
            get
            {
                return _POLISHED_DIST;
            }
            set
            {
                _POLISHED_DIST = value;
            }
        }

        public int END_USER
        {
            get
            {
                return _END_USER;
            }
            set
            {
                _END_USER = value;
            }
        }

        public int RETAILER
        {
            get
            {
                return _RETAILER;
            }
            set
            {
                _RETAILER = value;
            }
        }

        public int OTHER
        {
            get
            {
                return _OTHER;
            }
            set
            {
                _OTHER = value;
            }
        }

        public string PAN_NO
        {
            get
            {
                return _PAN_NO;
            }
            set
            {
                _PAN_NO = value;
            }
        }

        public string GST_NO
        {
            get
            {
                return _GST_NO;
            }
            set
            {
                _GST_NO = value;
            }
        }

        public string UNIQUE_IDENTITY_NO
        {
            get
            {
                return _UNIQUE_IDENTITY_NO;
            }
            set
            {
                _UNIQUE_IDENTITY_NO = value;
            }
        }

        public string INCOME_TAX_NO
        {
            get
            {
                return _INCOME_TAX_NO;
            }
            set
            {
                _INCOME_TAX_NO = value;
            }
        }

        public string BUSINESS_REG_NO
        {
            get
            {
                return _BUSINESS_REG_NO;
            }
            set
            {
                _BUSINESS_REG_NO = value;
            }
        }

        public string BANK_MARKET_REF_1
        {
            get
            {
                return _BANK_MARKET_REF_1;
            }
            set
            {
                _BANK_MARKET_REF_1 = value;
            }
        }

        public string BANK_MARKET_REF_2
        {
            get
            {
                return _BANK_MARKET_REF_2;
            }
            set
            {
                _BANK_MARKET_REF_2 = value;
            }
        }

        public string BANK_MARKET_REF_3
        {
            get
            {
                return _BANK_MARKET_REF_3;
            }
            set
            {
                _BANK_MARKET_REF_3 = value;
            }
        }

        public string PERSON_NAME_1
        {
            get
            {
                return _PERSON_NAME_1;
            }
            set
            {
                _PERSON_NAME_1 = value;
            }
        }

        public string PERSON_NAME_2
        {
            get
            {
                return _PERSON_NAME_2;
            }
            set
            {
                _PERSON_NAME_2 = value;
            }
        }

        public string PERSON_NAME_3
        {
            get
            {
                return _PERSON_NAME_3;
            }
            set
            {
                _PERSON_NAME_3 = value;
            }
        }

        /// <summary>
        /// Setting this before PopulateRecord has no effect on the stored registration date.
        /// </summary>
        public DateTime? REG_DATE
        {
            get
            {
                return _REG_DATE;
            }
            set
            {
                _REG_DATE = value;
            }
        }

        public DateTime? EXPIRE_DATE
        {
            get
            {
                return _EXPIRE_DATE;
            }
            set
            {
                _EXPIRE_DATE = value;
            }
        }

        public DateTime? ACTIVATE_DATE
        {
            get
            {
                return _ACTIVATE_DATE;
            }
            set
            {
                _ACTIVATE_DATE = value;
            }
        }

        public DateTime? REF_REMIND_DATE
        {
            get
            {
                return _REF_REMIND_DATE;
            }
            set
            {
                _REF_REMIND_DATE = value;
            }
        }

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

        public int SHOW_REAL_IMG
        {
            get
            {
                return _SHOW_REAL_IMG;
            }
            set
            {
                _SHOW_REAL_IMG = value;
            }
        }

        public int SHOW_DIAGRAM_IMG
        {
            get
            {
                return _SHOW_DIAGRAM_IMG;
            }
            set
            {
                _SHOW_DIAGRAM_IMG = value;
            }
        }

        public int SHOW_HEART_IMG
        {
            get
            {
                return _SHOW_HEART_IMG;
            }
            set
            {
                _SHOW_HEART_IMG = value;
            }
        }

        public int SHOW_ARROW_IMG
        {
            get
            {
                return _SHOW_ARROW_IMG;
            }
            set
            {
                _SHOW_ARROW_IMG = value;
            }
        }

        public int SHOW_CERTIFICATE_IMG
        {
            get
            {
                return _SHOW_CERTIFICATE_IMG;
            }
            set
            {
                _SHOW_CERTIFICATE_IMG = value;
            }
        }

        public int SHOW_VIDEO
        {
            get
            {
                return _SHOW_VIDEO;
            }
            set
            {
                _SHOW_VIDEO = value;
            }
        }

        public int SHOW_ASST_SCOPE_IMAGE
        {
            get
            {
                return _SHOW_ASST_SCOPE_IMAGE;
            }
            set
            {
                _SHOW_ASST_SCOPE_IMAGE = value;
            }
        }

        public double CR_LIMIT
        {
            get
            {
                return _CR_LIMIT;
            }
            set
            {
                _CR_LIMIT = value;
            }
        }

        public double INT_PER
        {
            get
            {
                return _INT_PER;
            }
            set
            {
                _INT_PER = value;
            }
        }

        public string PARTY_CODE
        {
            get
            {
                return _PARTY_CODE;
            }
            set
            {
                _PARTY_CODE = value;
            }
        }

        public int GROUP_ID
        {
            get
            {
                return _GROUP_ID;
            }
            set
            {
                _GROUP_ID = value;
            }
        }

        public string TERMS
        {
            get
            {
                return _TERMS;
            }
            set
            {
                _TERMS = value;
            }
        }

        public string USER_TYPE
        {
            get
            {
                return _USER_TYPE;
            }
            set
            {
                _USER_TYPE = value;
            }
        }

        public string SKYPE_ID
        {
            get
            {
                return _SKYPE_ID;
            }
            set
            {
                _SKYPE_ID = value;
            }
        }

        public string FACEBOOK_ID
        {
            get
            {
                return _FACEBOOK_ID;
            }
            set
            {
                _FACEBOOK_ID = value;
            }
        }

        public string QQ_ID
        {
            get
            {
                return _QQ_ID;
            }
            set
            {
                _QQ_ID = value;
            }
        }

        public string TWITTER_ID
        {
            get
            {
                return _TWITTER_ID;
            }
            set
            {
                _TWITTER_ID = value;
            }
        }

        public string LINKEDIN_ID
        {
            get
            {
                return _LINKEDIN_ID;
            }
            set
            {
                _LINKEDIN_ID = value;
            }
        }

        public string RAPNET_ID
        {
            get
            {
                return _RAPNET_ID;
            }
            set
            {
                _RAPNET_ID = value;
            }
        }

        public string IDEX_ONLINE_ID
        {
            get
            {
                return _IDEX_ONLINE_ID;
            }
            set
            {
                _IDEX_ONLINE_ID = value;
            }
        }

        public string DIAMOND_WORLD_ID
        {
            get
            {
                return _DIAMOND_WORLD_ID;
            }
            set
            {
                _DIAMOND_WORLD_ID = value;
            }
        }

        public string SOCIAL_SECURITY_NO
        {
            get
            {
                return _SOCIAL_SECURITY_NO;
            }
            set
            {
                _SOCIAL_SECURITY_NO = value;
            }
        }

        public string PASSPORT_NO
        {
            get
            {
                return _PASSPORT_NO;
            }
            set
            {
                _PASSPORT_NO = value;
            }
        }

        public int KEEP_ME_UPDATED
        {
            get
            {
                return _KEEP_ME_UPDATED;
            }
            set
            {
                _KEEP_ME_UPDATED = value;
            }
        }

        public int TRANSTYPE
        {
            get
            {
                return _TRANSTYPE;
            }
            set
            {
                _TRANSTYPE = value;
            }
        }

        public string HOLD_DURATION
        {
            get
            {
                return _HOLD_DURATION;
            }
            set
            {
                _HOLD_DURATION = value;
            }
        }

        public int SEND_ME_STOCK
        {
            get
            {
                return _SEND_ME_STOCK;
            }
            set
            {
                // Returns early when the value is unchanged; the field holds the same value either
                // way.
                if (_SEND_ME_STOCK == value) return;
                _SEND_ME_STOCK = value;
            }
        }

        public string FAX_NO
        {
            get
            {
                return _FAX_NO;
            }
            set
            {
                _FAX_NO = value;
            }
        }

        public string HOLD_TYPE
        {
            get
            {
                return _HOLD_TYPE;
            }
            set
            {
                _HOLD_TYPE = value;
            }
        }

        public string DESCRIPTION
        {
            get
            {
                return _DESCRIPTION;
            }
            set
            {
                _DESCRIPTION = value;
            }
        }

        /// <summary>
        /// Null unless GetUserProfileData found a non-empty password, in which case it holds a
        /// complete anchor element.
        /// </summary>
        public string CSVLINK
        {
            get
            {
                return _CSVLINK;
            }
            set
            {
                _CSVLINK = value;
            }
        }

        public string EMAILPWD
        {
            get
            {
                return _EMAILPWD;
            }
            set
            {
                _EMAILPWD = value;
            }
        }

        public string SPECIAL_PASSWORD
        {
            get
            {
                return _SPECIAL_PASSWORD;
            }
            set
            {
                _SPECIAL_PASSWORD = value;
            }
        }

        public string BID_ALLOW
        {
            get
            {
                return _BID_ALLOW;
            }
            set
            {
                _BID_ALLOW = value;
            }
        }

        public string BUY_ALLOW
        {
            get
            {
                return _BUY_ALLOW;
            }
            set
            {
                _BUY_ALLOW = value;
            }
        }

        public string QUOT_ALLOW
        {
            get
            {
                return _QUOT_ALLOW;
            }
            set
            {
                _QUOT_ALLOW = value;
            }
        }


        public string SHOW_TO_USER
        {
            get
            {
                return _SHOW_TO_USER;
            }
            set
            {
                _SHOW_TO_USER = value;
            }
        }


        /// <summary>
        /// Must be set before SalesManCodeUpdate, because that call reads this property rather than
        /// SALESMAN_CODE.
        /// </summary>
        public long OLD_SALESMAN_CODE
        {
            get
            {
                return _OLD_SALESMAN_CODE;
            }
            set
            {
                _OLD_SALESMAN_CODE = value;
            }
        }

        public string REMARKS
        {
            get
            {
                return _REMARKS;
            }
            set
            {
                _REMARKS = value;
            }
        }

        /// <summary>
        /// A long user id. UpdateRecord always sends it; PopulateRecord sends it only when
        /// TRANSTYPE is not 0.
        /// </summary>
        public long EDIT_BY
        {
            get
            {
                return _EDIT_BY;
            }
            set
            {
                _EDIT_BY = value;
            }
        }

        public string MSG
        {
            get
            {
                return _MSG;
            }
            set
            {
                _MSG = value;
            }
        }
        
        public string BROKER_NAME
        {
            get { return _BROKER_NAME; }
            set { _BROKER_NAME = value; }
        }

        public string BROKER_ADDRESS
        {
            get { return _BROKER_ADDRESS; }
            set { _BROKER_ADDRESS = value; }
        }

        public string BROKER_EMAIL
        {
            get { return _BROKER_EMAIL; }
            set { _BROKER_EMAIL = value; }
        }

        public string BROKER_PHONE_NO
        {
            get { return _BROKER_PHONE_NO; }
            set { _BROKER_PHONE_NO = value; }
        }

        public string BROKER_MOBILE_NO
        {
            get { return _BROKER_MOBILE_NO; }
            set { _BROKER_MOBILE_NO = value; }
        }
        public int IS_BROKER
        {
            get { return _IS_BROKER; }
            set { _IS_BROKER = value; }
        }
        public int CRM_ID
        {
            get { return _CRM_ID; }
            set { _CRM_ID = value; }
        }
        /// <summary>
        /// To update the user detail
        /// </summary>
        /// <returns></returns>
        public String UpdateRecord()
        {
            // Each call creates its own PribevioSqlDB. The finally block closes it whether the
            // procedure succeeds or throws.
            PribevioSqlDB objSql = new PribevioSqlDB();

            try
            {
                // SP_UPDATE_USERMAS receives only the administrative, permission and display
                // fields bound below. Names other than DISPLAY_NAME, addresses, contact data and
                // identity numbers are not sent, so this method cannot change them.
                objSql.Prepare("SP_UPDATE_USERMAS", CType.StoredProcedure);

                // USER_ID selects the row the procedure acts on. With its default of 0 the call
                // still goes ahead.
                objSql.AddCmdParameter("@USER_ID", DType.Int, USER_ID, ParaDirection.In, false);
                objSql.AddCmdParameter("@MEMBER_TYPE", DType.Int, MEMBER_TYPE, ParaDirection.In, false);
                objSql.AddCmdParameter("@STATUS", DType.Int, STATUS, ParaDirection.In, false);
                objSql.AddCmdParameter("@TERMS", DType.Varchar, TERMS, ParaDirection.In, false);
                objSql.AddCmdParameter("@SHOW_REAL_IMG", DType.Int, SHOW_REAL_IMG, ParaDirection.In, false);
                objSql.AddCmdParameter("@SHOW_DIAGRAM_IMG", DType.Int, SHOW_DIAGRAM_IMG, ParaDirection.In, false);
                objSql.AddCmdParameter("@SHOW_HEART_IMG", DType.Int, SHOW_HEART_IMG, ParaDirection.In, false);
                objSql.AddCmdParameter("@SHOW_ARROW_IMG", DType.Int, SHOW_ARROW_IMG, ParaDirection.In, false);
                objSql.AddCmdParameter("@SHOW_CERTIFICATE_IMG", DType.Int, SHOW_CERTIFICATE_IMG, ParaDirection.In, false);
                objSql.AddCmdParameter("@SHOW_VIDEO", DType.Int, SHOW_VIDEO, ParaDirection.In, false);
                objSql.AddCmdParameter("@SHOW_ASST_SCOPE_IMAGE", DType.Int, SHOW_ASST_SCOPE_IMAGE, ParaDirection.In, false);
                objSql.AddCmdParameter("@USER_TYPE", DType.Varchar, USER_TYPE, ParaDirection.In, false);
                objSql.AddCmdParameter("@HOLD_DURATION", DType.Varchar, HOLD_DURATION, ParaDirection.In, false);
                objSql.AddCmdParameter("@HOLD_TYPE", DType.Varchar, HOLD_TYPE, ParaDirection.In, false);
                objSql.AddCmdParameter("@GROUP_ID", DType.Int, GROUP_ID, ParaDirection.In, false);
                objSql.AddCmdParameter("@CR_LIMIT", DType.Double, CR_LIMIT, ParaDirection.In, false);
                objSql.AddCmdParameter("@INT_PER", DType.Double, INT_PER, ParaDirection.In, false);
                objSql.AddCmdParameter("@PARTY_CODE", DType.Varchar, PARTY_CODE, ParaDirection.In, false);
                objSql.AddCmdParameter("@TRANS_TYPE", DType.Int, TRANSTYPE, ParaDirection.In, false);
                // SalesManCodeUpdate is a separate method and is not invoked from here, so a
                // caller changing salesmen calls both.
                objSql.AddCmdParameter("@SALESMAN_CODE", DType.Int, SALESMAN_CODE, ParaDirection.In, false);
                objSql.AddCmdParameter("@DISPLAY_NAME", DType.Varchar, DISPLAY_NAME, ParaDirection.In, false);
                // A null date is replaced by DBNull.Value so the procedure receives SQL NULL.
                // Unlike PopulateRecord, DateTime.MinValue is not treated as empty here and is
                // passed through as a date.
                if (REF_REMIND_DATE == null)
                {
                    objSql.AddCmdParameter("@REF_REMIND_DATE", DType.DateTime, DBNull.Value, ParaDirection.In, false);
                }
                else
                {
                    objSql.AddCmdParameter("@REF_REMIND_DATE", DType.DateTime, REF_REMIND_DATE, ParaDirection.In, false);
                }
                if (ACTIVATE_DATE == null)
                {
                    objSql.AddCmdParameter("@ACTIVATE_DATE", DType.DateTime, DBNull.Value, ParaDirection.In, false);
                }
                else
                {
                    objSql.AddCmdParameter("@ACTIVATE_DATE", DType.DateTime, ACTIVATE_DATE, ParaDirection.In, false);
                }
                if (EXPIRE_DATE == null)
                {
                    objSql.AddCmdParameter("@EXPIRE_DATE", DType.DateTime, DBNull.Value, ParaDirection.In, false);
                }
                else
                {
                    objSql.AddCmdParameter("@EXPIRE_DATE", DType.DateTime, EXPIRE_DATE, ParaDirection.In, false);
                }
                objSql.AddCmdParameter("@BID_ALLOW", DType.Varchar, BID_ALLOW, ParaDirection.In, false);
                objSql.AddCmdParameter("@BUY_ALLOW", DType.Varchar, BUY_ALLOW, ParaDirection.In, false);
                objSql.AddCmdParameter("@QUOT_ALLOW", DType.Varchar, QUOT_ALLOW, ParaDirection.In, false);
                objSql.AddCmdParameter("@SHOW_TO_USER", DType.Varchar, SHOW_TO_USER, ParaDirection.In, false);
                // EDIT_BY is always included here, unlike PopulateRecord, where TRANSTYPE decides.
                objSql.AddCmdParameter("@EDIT_BY", DType.Varchar, EDIT_BY, ParaDirection.In, false);
                objSql.AddCmdParameter("@FM_TERMS", DType.Varchar, FM_TERMS, ParaDirection.In, false);
                objSql.AddCmdParameter("@FM_ALLOW_STOCK", DType.Varchar, FM_ALLOW_STOCK, ParaDirection.In, false);

                // The procedure's result is not read; success simply means no exception was
                // thrown.
                objSql.ExecuteCommand();

            }
            catch (Exception)
            {
                // Rethrows the original exception unchanged; the finally block still closes the
                // connection first.
                throw;
            }
            finally
            {
                objSql.CloseCon();
            }
            // Always returns an empty string on success, so callers learn of failure only through
            // an exception.
            string objStr = "";
            return objStr;
        }

        /// <summary>
        /// To Populate new user
        /// </summary>
        /// <returns></returns>
        public string PopulateRecord()
        {
            // Starts as a boxed 0 but is replaced by the procedure's scalar before the return. If
            // an exception escapes, nothing is returned.
            object objUserId = 0;
            PribevioSqlDB objSql = new PribevioSqlDB();

            try
            {


                // SP_USER_MAS_BROKER receives the full registration profile, including contact,
                // identity, social and broker fields. Its scalar result is handed back to the
                // caller as text.
                objSql.Prepare("SP_USER_MAS_BROKER", CType.StoredProcedure);
                // The key is sent along with the profile, so one procedure receives both the id
                // and every registration field.
                objSql.AddCmdParameter("@USER_ID", DType.Int, USER_ID, ParaDirection.In, false);
                objSql.AddCmdParameter("@MEMBER_TYPE", DType.Int, MEMBER_TYPE, ParaDirection.In, false);
                objSql.AddCmdParameter("@USER_NAME", DType.Varchar, USER_NAME, ParaDirection.In, false);
                objSql.AddCmdParameter("@PASSWORD", DType.Varchar, PASSWORD, ParaDirection.In, false);
                objSql.AddCmdParameter("@FIRST_NAME", DType.Varchar, FIRST_NAME, ParaDirection.In, false);
                objSql.AddCmdParameter("@MIDDLE_NAME", DType.Varchar, MIDDLE_NAME, ParaDirection.In, false);
                objSql.AddCmdParameter("@LAST_NAME", DType.Varchar, LAST_NAME, ParaDirection.In, false);
                objSql.AddCmdParameter("@DISPLAY_NAME", DType.Varchar, DISPLAY_NAME, ParaDirection.In, false);
                // For DateTime?, the != operator yields true when the value is null. So only a
                // BIRTH_DATE holding exactly DateTime.MinValue reaches the DBNull branch; a null
                // value takes the first branch as it is.
                if (BIRTH_DATE != DateTime.MinValue)
                {
                    objSql.AddCmdParameter("@BIRTH_DATE", DType.DateTime, BIRTH_DATE, ParaDirection.In, false);
                }
                else
                {
                    // This branch and the other DBNull branches pass true as the last argument,
                    // while every other parameter passes false.
                    objSql.AddCmdParameter("@BIRTH_DATE", DType.DateTime, DBNull.Value, ParaDirection.In, true);
                }
                objSql.AddCmdParameter("@ADDRESS_1", DType.Varchar, ADDRESS_1, ParaDirection.In, false);
                objSql.AddCmdParameter("@ADDRESS_2", DType.Varchar, ADDRESS_2, ParaDirection.In, false);
                objSql.AddCmdParameter("@ADDRESS_3", DType.Varchar, ADDRESS_3, ParaDirection.In, false);
                objSql.AddCmdParameter("@CITY", DType.Varchar, CITY, ParaDirection.In, false);
                objSql.AddCmdParameter("@STATE", DType.Varchar, STATE, ParaDirection.In, false);
                objSql.AddCmdParameter("@COUNTRY", DType.Varchar, COUNTRY, ParaDirection.In, false);
                objSql.AddCmdParameter("@PIN_CODE", DType.Varchar, PIN_CODE, ParaDirection.In, false);
                objSql.AddCmdParameter("@ISD_CODE", DType.Varchar, ISD_CODE, ParaDirection.In, false);
                objSql.AddCmdParameter("@STD_CODE", DType.Varchar, STD_CODE, ParaDirection.In, false);
                objSql.AddCmdParameter("@PHONE_NO_1", DType.Varchar, PHONE_NO_1, ParaDirection.In, false);
                objSql.AddCmdParameter("@PHONE_NO_2", DType.Varchar, PHONE_NO_2, ParaDirection.In, false);
                objSql.AddCmdParameter("@MOBILE_NO", DType.Varchar, MOBILE_NO, ParaDirection.In, false);
                objSql.AddCmdParameter("@FAX_NO", DType.Varchar, FAX_NO, ParaDirection.In, false);
                objSql.AddCmdParameter("@EMAIL_ID", DType.Varchar, EMAIL_ID, ParaDirection.In, false);
                objSql.AddCmdParameter("@PREF_SHIP_AGENT", DType.Varchar, PREF_SHIP_AGENT, ParaDirection.In, false);
                objSql.AddCmdParameter("@COMPANY_NAME", DType.Varchar, COMPANY_NAME, ParaDirection.In, false);
                objSql.AddCmdParameter("@COMPANY_TYPE", DType.Varchar, COMPANY_TYPE, ParaDirection.In, false);
                objSql.AddCmdParameter("@COMPANY_DESC", DType.Varchar, COMPANY_DESC, ParaDirection.In, false);
                objSql.AddCmdParameter("@WEBSITE", DType.Varchar, WEBSITE, ParaDirection.In, false);
                objSql.AddCmdParameter("@WHOLE_SELLER", DType.Int, WHOLE_SELLER, ParaDirection.In, false);
                objSql.AddCmdParameter("@JEWELLERY_MFG", DType.Int, JEWELLERY_MFG, ParaDirection.In, false);
                objSql.AddCmdParameter("@POLISHED_DIST", DType.Int, POLISHED_DIST, ParaDirection.In, false);
                objSql.AddCmdParameter("@END_USER", DType.Int, END_USER, ParaDirection.In, false);
                objSql.AddCmdParameter("@RETAILER", DType.Int, RETAILER, ParaDirection.In, false);
                objSql.AddCmdParameter("@OTHER", DType.Int, OTHER, ParaDirection.In, false);
                objSql.AddCmdParameter("@PAN_NO", DType.Varchar, PAN_NO, ParaDirection.In, false);
                objSql.AddCmdParameter("@UNIQUE_IDENTITY_NO", DType.Varchar, UNIQUE_IDENTITY_NO, ParaDirection.In, false);
                objSql.AddCmdParameter("@INCOME_TAX_NO", DType.Varchar, INCOME_TAX_NO, ParaDirection.In, false);
                objSql.AddCmdParameter("@BUSINESS_REG_NO", DType.Varchar, BUSINESS_REG_NO, ParaDirection.In, false);
                objSql.AddCmdParameter("@BANK_MARKET_REF_1", DType.Varchar, BANK_MARKET_REF_1, ParaDirection.In, false);
                objSql.AddCmdParameter("@BANK_MARKET_REF_2", DType.Varchar, BANK_MARKET_REF_2, ParaDirection.In, false);
                objSql.AddCmdParameter("@BANK_MARKET_REF_3", DType.Varchar, BANK_MARKET_REF_3, ParaDirection.In, false);
                objSql.AddCmdParameter("@PERSON_NAME_1", DType.Varchar, PERSON_NAME_1, ParaDirection.In, false);
                objSql.AddCmdParameter("@PERSON_NAME_2", DType.Varchar, PERSON_NAME_2, ParaDirection.In, false);
                objSql.AddCmdParameter("@PERSON_NAME_3", DType.Varchar, PERSON_NAME_3, ParaDirection.In, false);
                // The registration date is taken from JqueryPageMethod.WebsiteDate() at call time,
                // whatever REG_DATE holds.
                objSql.AddCmdParameter("@REG_DATE", DType.DateTime, JqueryPageMethod.WebsiteDate(), ParaDirection.In, false);
                // Both null and DateTime.MinValue count as no date. For example, an ACTIVATE_DATE
                // set to default(DateTime) is sent as DBNull rather than as year 1.
                if (ACTIVATE_DATE != null && ACTIVATE_DATE != DateTime.MinValue)
                {
                    objSql.AddCmdParameter("@ACTIVATE_DATE", DType.DateTime, ACTIVATE_DATE, ParaDirection.In, false);
                }
                else
                {
                    objSql.AddCmdParameter("@ACTIVATE_DATE", DType.DateTime, DBNull.Value, ParaDirection.In, true);
                }
                if (EXPIRE_DATE != null && EXPIRE_DATE != DateTime.MinValue)
                {
                    objSql.AddCmdParameter("@EXPIRE_DATE", DType.DateTime, EXPIRE_DATE, ParaDirection.In, false);
                }
                else
                {
                    objSql.AddCmdParameter("@EXPIRE_DATE", DType.DateTime, DBNull.Value, ParaDirection.In, true);
                }
                // The seven display flags follow, minus SHOW_ASST_SCOPE_IMAGE.
                objSql.AddCmdParameter("@STATUS", DType.Int, STATUS, ParaDirection.In, false);
                objSql.AddCmdParameter("@SHOW_REAL_IMG", DType.Int, SHOW_REAL_IMG, ParaDirection.In, false);
                objSql.AddCmdParameter("@SHOW_DIAGRAM_IMG", DType.Int, SHOW_DIAGRAM_IMG, ParaDirection.In, false);
                objSql.AddCmdParameter("@SHOW_HEART_IMG", DType.Int, SHOW_HEART_IMG, ParaDirection.In, false);
                objSql.AddCmdParameter("@SHOW_ARROW_IMG", DType.Int, SHOW_ARROW_IMG, ParaDirection.In, false);
                objSql.AddCmdParameter("@SHOW_CERTIFICATE_IMG", DType.Int, SHOW_CERTIFICATE_IMG, ParaDirection.In, false);
                objSql.AddCmdParameter("@SHOW_VIDEO", DType.Int, SHOW_VIDEO, ParaDirection.In, false);
                objSql.AddCmdParameter("@USER_TYPE", DType.Varchar, USER_TYPE, ParaDirection.In, false);
                objSql.AddCmdParameter("@SKYPE_ID", DType.Varchar, SKYPE_ID, ParaDirection.In, false);
                objSql.AddCmdParameter("@FACEBOOK_ID", DType.Varchar, FACEBOOK_ID, ParaDirection.In, false);
                objSql.AddCmdParameter("@TWITTER_ID", DType.Varchar, TWITTER_ID, ParaDirection.In, false);
                objSql.AddCmdParameter("@LINKEDIN_ID", DType.Varchar, LINKEDIN_ID, ParaDirection.In, false);
                objSql.AddCmdParameter("@RAPNET_ID", DType.Varchar, RAPNET_ID, ParaDirection.In, false);
                objSql.AddCmdParameter("@IDEX_ONLINE_ID", DType.Varchar, IDEX_ONLINE_ID, ParaDirection.In, false);
                objSql.AddCmdParameter("@DIAMOND_WORLD_ID", DType.Varchar, DIAMOND_WORLD_ID, ParaDirection.In, false);
                objSql.AddCmdParameter("@SOCIAL_SECURITY_NO", DType.Varchar, SOCIAL_SECURITY_NO, ParaDirection.In, false);
                objSql.AddCmdParameter("@PASSPORT_NO", DType.Varchar, PASSPORT_NO, ParaDirection.In, false);
                objSql.AddCmdParameter("@HOLD_DURATION", DType.Varchar, HOLD_DURATION, ParaDirection.In, false);
                objSql.AddCmdParameter("@KEEP_ME_UPDATED", DType.Int, KEEP_ME_UPDATED, ParaDirection.In, false);
                objSql.AddCmdParameter("@SEND_ME_STOCK", DType.Int, SEND_ME_STOCK, ParaDirection.In, false);
                // Of the credit terms, only the interest rate is sent here; CR_LIMIT, PARTY_CODE
                // and GROUP_ID go only through UpdateRecord.
                objSql.AddCmdParameter("@INT_PER", DType.Double, INT_PER, ParaDirection.In, false);
                objSql.AddCmdParameter("@TRANS_TYPE", DType.Int, TRANSTYPE, ParaDirection.In, false);
                objSql.AddCmdParameter("@SALESMAN_CODE", DType.Int, SALESMAN_CODE, ParaDirection.In, false);
                objSql.AddCmdParameter("@EMAIL_PWD", DType.Varchar, EMAILPWD, ParaDirection.In, false);
                objSql.AddCmdParameter("@QQ_ID", DType.Varchar, QQ_ID, ParaDirection.In, false);
                // With TRANSTYPE 0 the @EDIT_BY parameter is left out entirely, so the procedure
                // is called without it. Any non-zero TRANSTYPE sends EDIT_BY.
                if (TRANSTYPE != 0)
                {
                    objSql.AddCmdParameter("@EDIT_BY", DType.Varchar, EDIT_BY, ParaDirection.In, false);
                }
                objSql.AddCmdParameter("@GST_NO", DType.Varchar, GST_NO, ParaDirection.In, false);
                objSql.AddCmdParameter("@REGI_FOR", DType.Varchar, REGI_FOR, ParaDirection.In, false);
                objSql.AddCmdParameter("@FM_RETAILER", DType.Int, FM_RETAILER, ParaDirection.In, false);
                objSql.AddCmdParameter("@FM_JEWELLERY_MFG", DType.Int, FM_JEWELLERY_MFG, ParaDirection.In, false);
                objSql.AddCmdParameter("@FM_DIAMANTAIRE ", DType.Int, FM_DIAMANTAIRE, ParaDirection.In, false);
                objSql.AddCmdParameter("@BROKER_NAME ", DType.Varchar, BROKER_NAME, ParaDirection.In, false);
                objSql.AddCmdParameter("@BROKER_EMAIL ", DType.Varchar, BROKER_EMAIL, ParaDirection.In, false);
                objSql.AddCmdParameter("@BROKER_ADDRESS ", DType.Varchar, BROKER_ADDRESS, ParaDirection.In, false);
                objSql.AddCmdParameter("@BROKER_PHONE_NO ", DType.Varchar, BROKER_PHONE_NO, ParaDirection.In, false);
                // From here on the backing fields are bound directly. Since the properties are
                // plain pass-throughs, the values are the same as reading the properties.
                objSql.AddCmdParameter("@BROKER_MOBILE_NO", DType.Varchar, _BROKER_MOBILE_NO, ParaDirection.In, false);
                objSql.AddCmdParameter("@PHOTO", DType.Varchar, _PHOTO, ParaDirection.In, false);
                objSql.AddCmdParameter("@IS_BROKER", DType.Varchar, _IS_BROKER, ParaDirection.In, false);
                objSql.AddCmdParameter("@SOURCE_OF_REG", DType.Varchar, _SOURCE_OF_REG, ParaDirection.In, false);
                objSql.AddCmdParameter("@CRM_ID", DType.Int, _CRM_ID, ParaDirection.In, false);
                // The result of ExecuteCommandReturnstr is kept as an object and turned into a
                // string only at the return.
                objUserId = objSql.ExecuteCommandReturnstr();

            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                // The connection is closed here on both paths, before the value is converted and
                // returned.
                objSql.CloseCon();
            }
            return objUserId.ToString();
        }

        /// <summary>
        /// Writes one row through DBO.INSERT_USER_SALESMAN_HIST for USER_ID, recording
        /// OLD_SALESMAN_CODE and REMARKS rather than the current SALESMAN_CODE. The caller must
        /// therefore fill those two properties first. Like UpdateRecord, it returns an empty string
        /// and reports failure only by exception.
        /// </summary>
        public String SalesManCodeUpdate()
        {
            PribevioSqlDB objSql = new PribevioSqlDB();

            try
            {
                objSql.Prepare("DBO.INSERT_USER_SALESMAN_HIST", CType.StoredProcedure);

                objSql.AddCmdParameter("@USER_ID", DType.Int, USER_ID, ParaDirection.In, false);
                // Takes the previous code. For example, when a user moves from salesman 12 to 15,
                // OLD_SALESMAN_CODE is 12 here while 15 is sent as SALESMAN_CODE by UpdateRecord.
                objSql.AddCmdParameter("@SALESMAN_CODE", DType.Int, OLD_SALESMAN_CODE, ParaDirection.In, false);
                objSql.AddCmdParameter("@REMARK", DType.Varchar, REMARKS, ParaDirection.In, false);

                objSql.ExecuteCommand();

            }
            catch (Exception)
            {
                // Rethrows unchanged after the finally block closes the connection.
                throw;
            }
            finally
            {
                objSql.CloseCon();
            }
            return "";
        }

        /// <summary>
        /// To Get the membler no based on member type
        /// </summary>
        /// <param name="MemberType"></param>
        /// <returns></returns>
        public int getMemberTypeNo(char MemberType)
        {
            // Returns MEMBER_NO of the MEMBER_MAS row flagged IS_DEFAULT=1, whatever character is
            // passed in. ISNULL turns a NULL number into 0, and Convert.ToInt32 also gives 0 if
            // the scalar itself comes back null.
            PribevioSqlDB objSql = new PribevioSqlDB();
            return Convert.ToInt32(objSql.ExecuteMyScalar("SELECT ISNULL(MEMBER_NO,0) FROM MEMBER_MAS WHERE IS_DEFAULT=1"));
        }

        /// <summary>
        /// To return no of user_mas based on the user emailId
        /// </summary>
        /// <param name="EmailId"></param>
        /// <returns></returns>
        public int User_Mas(string EmailId)
        {
            // Returns how many USER_MAS rows have exactly this email, so callers can treat a
            // result above 0 as an existing address. A null email is treated as empty, and each
            // apostrophe is doubled to keep the text inside the SQL literal, e.g. o'neil becomes
            // 'o''neil'.
            PribevioSqlDB objSql = new PribevioSqlDB();
            return Convert.ToInt32(objSql.ExecuteMyScalar("SELECT count(1) FROM USER_MAS WHERE EMAIL_ID='" + (EmailId ?? "").Replace("'", "''") + "'"));
        }

        /// <summary>
        /// To get general master datas
        /// </summary>
        /// <returns></returns>
        public string GetGeneralMas(string Type)
        {
            // Runs SP_GETJSON_GENMAS with Type as its single quoted argument and returns the
            // scalar as a string. Convert.ToString turns a null or DBNull result into an empty
            // string, and apostrophes in Type are doubled as in User_Mas.
            PribevioSqlDB objSql = new PribevioSqlDB();
            return Convert.ToString(objSql.ExecuteMyScalar("SP_GETJSON_GENMAS '" + (Type ?? "").Replace("'", "''") + "'"));
        }

        /// <summary>
        /// To get salesMan list
        /// </summary>
        /// <returns></returns>
        public string GetSalesmanListJson()
        {
            PribevioSqlDB objSql = new PribevioSqlDB();
            // The argument is the fixed literal 'SALESMAN', so the result does not depend on any
            // property of this instance.
            return Convert.ToString(objSql.ExecuteMyScalar("SP_GETJSON_USERMAS 'SALESMAN'"));
        }

        public string GetSalesmanListForOfficeViewJson()
        {
            PribevioSqlDB objSql = new PribevioSqlDB();
            // Uses USER_TYPE and USER_ID from this instance, so both must be set first. For
            // example, USER_TYPE ADMIN and USER_ID 5 produce [SP_GETJSON_USERMAS_For_Office_view]
            // 'ADMIN',5. A null USER_TYPE is sent as an empty quoted string.
            return Convert.ToString(objSql.ExecuteMyScalar("[SP_GETJSON_USERMAS_For_Office_view] '" + (USER_TYPE ?? "").Replace("'", "''") + "'," + USER_ID + "" ?? ""));
        }
        public string Get_Show_List()
        {
            PribevioSqlDB objSql = new PribevioSqlDB();
            // Calls SP_GETJSON_PARA_VALUE_MAS with the fixed argument '1' and returns its JSON
            // text, or an empty string if there is no result.
            return Convert.ToString(objSql.ExecuteMyScalar("SP_GETJSON_PARA_VALUE_MAS '1'"));
        }
        /// <summary>
        /// Lists users from VIEW_USER_MAS, newest USER_ID first, with display columns added after
        /// the view's own columns from SELECT *. WhereCondition follows WHERE 1=1, so it must be
        /// empty or begin with AND, e.g. " AND USER_TYPE='SALESMAN'"; an empty string returns every
        /// row.
        /// </summary>
        public DataTable GetUserMas(string WhereCondition, string WebSite)
        {
            PribevioSqlDB objSql = new PribevioSqlDB();

            try
            {
                string objStr = string.Empty;

                // NAME joins first, middle and last name with single spaces. STATUS1 reads Active
                // only for STATUS=1 and D-Active otherwise. BIRTH_DATE1 uses CONVERT style 105,
                // which gives dd-mm-yyyy.
                objStr = " SELECT *,FIRST_NAME + ' ' + MIDDLE_NAME + ' ' + LAST_NAME AS NAME,CASE WHEN STATUS=1 THEN 'Active' ELSE 'D-Active' END AS STATUS1 ,CONVERT(VARCHAR(10),BIRTH_DATE,105) AS BIRTH_DATE1," + Environment.NewLine;
                // REG_DATE1 puts the style-105 date in front of 15 characters of the style-131
                // text starting at position 11, which is its time-of-day part. The other date
                // columns get only the dd-mm-yyyy form, and a NULL date stays NULL.
                objStr = objStr + " CONVERT(VARCHAR(10),REG_DATE,105)+ SUBSTRING(CONVERT(VARCHAR,REG_DATE,131),11,15) AS REG_DATE1,CONVERT(VARCHAR(10),ACTIVATE_DATE,105) AS ACT_DATE1,CONVERT(VARCHAR(10),EXPIRE_DATE,105) AS EXP_DATE1,CONVERT(VARCHAR(10),REF_REMIND_DATE,105) AS REF_REMIND_DATE1 FROM VIEW_USER_MAS WHERE 1=1 " + WhereCondition + " ORDER BY USER_ID DESC";

                DataTable objDt = new DataTable();

                objDt = objSql.GetData(objStr);

                return objDt;
            }
            catch (Exception ex)
            {
                // Rethrows unchanged; the finally block closes the connection on both the success
                // and the failure path.
                throw;
            }
            finally
            {
                objSql.CloseCon();
            }
        }
        /// <summary>
        /// Unlike GetUserMas, there is no WHERE 1=1 here. WhereCondition follows the table name
        /// directly, so it must carry its own WHERE keyword, e.g. "WHERE IS_DEFAULT=1", or be empty
        /// to list every member type.
        /// </summary>
        public DataTable GetMemberType(string WhereCondition)
        {
            PribevioSqlDB objSql = new PribevioSqlDB();

            try
            {
                string objStr = string.Empty;



                // The parenthesised SELECT with ORDER BY outside it sorts the whole result by
                // MEMBER_NO. The newline only separates the two halves of the text.
                objStr = " (SELECT MEMBER_NO,MEMBER_TYPE,DESCRIPTION,DIFF FROM MEMBER_MAS " + WhereCondition + ") " + Environment.NewLine;
                objStr = objStr + " ORDER BY MEMBER_NO ";

                DataTable objDt = new DataTable();

                objDt = objSql.GetData(objStr);

                return objDt;
            }
            catch (Exception ex)
            {
                throw;
            }
            finally
            {
                objSql.CloseCon();
            }
        }
        /// <summary>
        /// Returns the active salesmen, ordered by first name, from a fixed query regardless of the
        /// WhereCondition passed, with a placeholder row added in front.
        /// </summary>
        public DataTable GetSalesmanType(string WhereCondition)
        {
            PribevioSqlDB objSql = new PribevioSqlDB();

            try
            {
                string objStr = string.Empty;

                objStr = "SELECT USER_ID,FIRST_NAME,LAST_NAME FROM USER_MAS WHERE USER_TYPE='SALESMAN' AND STATUS=1 ORDER BY FIRST_NAME";

                DataTable objDt = new DataTable();

                objDt = objSql.GetData(objStr);

                // The placeholder is inserted at index 0, so it is always the first row and is
                // present even when no salesman matches. Its USER_ID of -1 sets it apart from the
                // ids read from USER_MAS, and its FIRST_NAME carries the <--Select--> text.
                DataRow nRow = objDt.NewRow();
                nRow["FIRST_NAME"] = "<--Select-->";
                nRow["LAST_NAME"] = "";
                nRow["USER_ID"] = "-1";
                objDt.Rows.InsertAt(nRow, 0);
                return objDt;
            }
            catch (Exception ex)
            {
                throw;
            }
            finally
            {
                objSql.CloseCon();
            }
        }
        /// <summary>
        /// Returns the HOLD entries of CATEGORY_MAS. There is no ORDER BY, so row order is not
        /// fixed; ORDER_NO is included in the columns so callers can sort on it.
        /// </summary>
        public DataTable GetHoldType()
        {
            PribevioSqlDB objSql = new PribevioSqlDB();

            try
            {
                string objStr = string.Empty;


                objStr = "(SELECT CATEGORY,DESCRIPTION,ORDER_NO FROM CATEGORY_MAS WHERE TYPE='HOLD')";
                DataTable objDt = new DataTable();
                return objDt = objSql.GetData(objStr);
            }
            catch (Exception ex)
            {
                throw;
            }
            finally
            {
                objSql.CloseCon();
            }
        }


        /// <summary>
        /// Returns the chosen columns of USER_MAS. FieldNames becomes the select list as given,
        /// e.g. "USER_ID,EMAIL_ID", and WhereCondition follows WHERE 1=1, e.g. " AND USER_ID=5", so
        /// it must be empty or start with AND.
        /// </summary>
        public DataTable GetUserDetails(string FieldNames, string WhereCondition)
        {
            PribevioSqlDB objSql = new PribevioSqlDB();

            try
            {
                string objStr = string.Empty;

                objStr = "SELECT " + FieldNames + " FROM USER_MAS WHERE 1=1 " + WhereCondition;

                DataTable objDt = new DataTable();

                return objDt = objSql.GetData(objStr);
            }
            catch (Exception ex)
            {
                throw;
            }
            finally
            {
                objSql.CloseCon();
            }
        }
        /// <summary>
        /// To get SYS_USER_GROUP data
        /// </summary>
        /// <param name="WhereCondition"></param>
        /// <returns></returns>
        public static DataTable GetUserGroup(string WhereCondition)
        {
            // Static, so no UserData instance is needed. WhereCondition follows WHERE 1=1 and,
            // when not empty, must begin with AND.
            PribevioSqlDB objSql = new PribevioSqlDB();

            try
            {
                string objStr = string.Empty;


                // The CASE maps DEFAULT_GROUP '1' to the label Default and every other value,
                // including '0' and NULL, to an empty string. Its alias replaces the raw column in
                // the result.
                objStr = " SELECT SRNO,GROUP_NAME,CAPTION, CASE WHEN DEFAULT_GROUP ='1' THEN 'Default' WHEN  DEFAULT_GROUP='0' THEN '' " + Environment.NewLine;
                objStr = objStr + "ELSE '' END AS DEFAULT_GROUP FROM USER_GROUP WHERE 1=1  " + WhereCondition;

                return objSql.GetData(objStr);
            }
            catch (Exception ex)
            {
                // Rethrows the caught exception object; the finally block still closes the
                // connection.
                throw ex;
            }
            finally
            {
                objSql.CloseCon();
            }
        }

        /// <summary>
        /// to check the unmanaged user password 
        /// </summary>
        /// <param name="UserId"></param>
        /// <param name="OldPass"></param>
        /// <param name="NewPass"></param>
        /// <returns></returns>
        public static string ChangePassword(int UserId, string OldPass, string NewPass)
        {
            // Returns one of three fixed strings: REDIRECT when UserId is not positive, FAIL when
            // the old password does not match that user, and SUCCESS after the update statement
            // has run.
            PribevioSqlDB objSql = new PribevioSqlDB();
            // A non-positive id, such as 0, returns REDIRECT without any query being sent.
            if (UserId > 0)
            {
                // Apostrophes are doubled in both passwords so they stay within the quoted SQL
                // literals. A null password becomes an empty string, so a null OldPass matches
                // only a stored empty password.
                string safeOldPass = (OldPass ?? "").Replace("'", "''");
                string safeNewPass = (NewPass ?? "").Replace("'", "''");
                // Counts rows where both the id and the stored password match. For example, UserId
                // 7 with old password ab'c gives PASSWORD ='ab''c' AND USER_ID =7.
                string strSQL1 = "SELECT COUNT(USER_ID) FROM USER_MAS WHERE PASSWORD ='" + safeOldPass + "' AND USER_ID =" + UserId + "" ?? "";

                // A count of 0 means the id is unknown or the old password is wrong; the two cases
                // are not told apart and both return FAIL.
                if (Convert.ToInt32(objSql.ExecuteMyScalar(strSQL1)) > 0)
                {
                    // The UPDATE repeats the old-password condition, so it changes the row only if
                    // that password still matches when the update runs. It goes through
                    // ExecuteMyScalar and its result is discarded.
                    string strSQL2 = "UPDATE USER_MAS SET PASSWORD='" + safeNewPass + "' WHERE USER_ID='" + UserId + "' AND PASSWORD ='" + safeOldPass + "'";
                    objSql.ExecuteMyScalar(strSQL2);
                    // Returned once the update has run; the number of rows it changed is not
                    // checked.
                    return "SUCCESS";
                }
                else
                {
                    return "FAIL";
                }
            }
            else
            {
                return "REDIRECT";
            }
        }


        /// <summary>
        /// Loads one user through the GET_USER_DETAILS procedure into a new UserData and returns it
        /// in a list. The list is empty when the procedure returns no rows, and only the first row
        /// is ever read.
        /// </summary>
        public List<UserData> GetUserProfileData(int UserId)
        {
            PribevioSqlDB objSql = new PribevioSqlDB();

            List<UserData> _ObjUserData = new List<UserData>();

            // UserId is an int, so the quoted argument is digits only, e.g. GET_USER_DETAILS '42'.
            // The using block disposes the reader even if a column lookup throws.
            using (SqlDataReader dr = objSql.ExecuteMyReader("GET_USER_DETAILS '" + UserId + "'"))
            {
                // HasRows guards the single Read. Any extra rows the procedure might return are
                // ignored.
                if (dr.HasRows)
                {
                    dr.Read();
                    UserData _objUserData = new UserData();
                    // Each GetOrdinal throws IndexOutOfRangeException when the result lacks that
                    // column, so this list and the procedure must change together. String columns
                    // go through Convert.ToString, which turns DBNull into an empty string; int
                    // columns go through Utilities.StrToInt.
                    _objUserData.USER_ID = Utilities.StrToInt(dr.GetValue(dr.GetOrdinal("USER_ID")));
                    _objUserData.PHOTO = Convert.ToString(dr.GetValue(dr.GetOrdinal("PHOTO")));
                    _objUserData.MEMBER_TYPE = Utilities.StrToInt(dr.GetValue(dr.GetOrdinal("MEMBER_TYPE")));
                    _objUserData.USER_NAME = Convert.ToString(dr.GetValue(dr.GetOrdinal("USER_NAME")));
                    _objUserData.PASSWORD = Convert.ToString(dr.GetValue(dr.GetOrdinal("PASSWORD")));
                    _objUserData.FIRST_NAME = Convert.ToString(dr.GetValue(dr.GetOrdinal("FIRST_NAME")));
                    _objUserData.MIDDLE_NAME = Convert.ToString(dr.GetValue(dr.GetOrdinal("MIDDLE_NAME")));
                    _objUserData.LAST_NAME = Convert.ToString(dr.GetValue(dr.GetOrdinal("LAST_NAME")));
                    _objUserData.DISPLAY_NAME = Convert.ToString(dr.GetValue(dr.GetOrdinal("DISPLAY_NAME")));
                    // BIRTH_DATE here is a local holding the column's ordinal and hides the
                    // property name inside this block. The same pattern is used for the other
                    // dates below, and NULL maps to null rather than to a sentinel date.
                    int BIRTH_DATE = dr.GetOrdinal("BIRTH_DATE");
                    if (!dr.IsDBNull(BIRTH_DATE))
                    {
                        _objUserData.BIRTH_DATE = Convert.ToDateTime(dr.GetValue(BIRTH_DATE));
                    }
                    else
                    {
                        _objUserData.BIRTH_DATE = null;
                    }
                    _objUserData.ADDRESS_1 = Convert.ToString(dr.GetValue(dr.GetOrdinal("ADDRESS_1")));
                    _objUserData.ADDRESS_2 = Convert.ToString(dr.GetValue(dr.GetOrdinal("ADDRESS_2")));
                    _objUserData.ADDRESS_3 = Convert.ToString(dr.GetValue(dr.GetOrdinal("ADDRESS_3")));
                    _objUserData.CITY = Convert.ToString(dr.GetValue(dr.GetOrdinal("CITY")));
                    _objUserData.STATE = Convert.ToString(dr.GetValue(dr.GetOrdinal("STATE")));
                    _objUserData.COUNTRY = Convert.ToString(dr.GetValue(dr.GetOrdinal("COUNTRY")));
                    _objUserData.STD_CODE = Convert.ToString(dr.GetValue(dr.GetOrdinal("STD_CODE")));
                    _objUserData.ISD_CODE = Convert.ToString(dr.GetValue(dr.GetOrdinal("ISD_CODE")));
                    _objUserData.PIN_CODE = Convert.ToString(dr.GetValue(dr.GetOrdinal("PIN_CODE")));
                    _objUserData.MOBILE_NO = Convert.ToString(dr.GetValue(dr.GetOrdinal("MOBILE_NO")));
                    _objUserData.PHONE_NO_1 = Convert.ToString(dr.GetValue(dr.GetOrdinal("PHONE_NO_1")));
                    _objUserData.PHONE_NO_2 = Convert.ToString(dr.GetValue(dr.GetOrdinal("PHONE_NO_2")));
                    _objUserData.FAX_NO = Convert.ToString(dr.GetValue(dr.GetOrdinal("FAX_NO")));
                    _objUserData.EMAIL_ID = Convert.ToString(dr.GetValue(dr.GetOrdinal("EMAIL_ID")));
                    _objUserData.PREF_SHIP_AGENT = Convert.ToString(dr.GetValue(dr.GetOrdinal("PREF_SHIP_AGENT")));
                    _objUserData.COMPANY_NAME = Convert.ToString(dr.GetValue(dr.GetOrdinal("COMPANY_NAME")));
                    _objUserData.COMPANY_TYPE = Convert.ToString(dr.GetValue(dr.GetOrdinal("COMPANY_TYPE")));
                    _objUserData.COMPANY_DESC = Convert.ToString(dr.GetValue(dr.GetOrdinal("COMPANY_DESC")));
                    _objUserData.WEBSITE = Convert.ToString(dr.GetValue(dr.GetOrdinal("WEBSITE")));
                    _objUserData.WHOLE_SELLER = Utilities.StrToInt(dr.GetValue(dr.GetOrdinal("WHOLE_SELLER")));
                    _objUserData.JEWELLERY_MFG = Utilities.StrToInt(dr.GetValue(dr.GetOrdinal("JEWELLERY_MFG")));
                    _objUserData.POLISHED_DIST = Utilities.StrToInt(dr.GetValue(dr.GetOrdinal("POLISHED_DIST")));
                    _objUserData.END_USER = Utilities.StrToInt(dr.GetValue(dr.GetOrdinal("END_USER")));
                    _objUserData.RETAILER = Utilities.StrToInt(dr.GetValue(dr.GetOrdinal("RETAILER")));
                    _objUserData.OTHER = Utilities.StrToInt(dr.GetValue(dr.GetOrdinal("OTHER")));
                    _objUserData.PAN_NO = Convert.ToString(dr.GetValue(dr.GetOrdinal("PAN_NO")));
                    _objUserData.UNIQUE_IDENTITY_NO = Convert.ToString(dr.GetValue(dr.GetOrdinal("UNIQUE_IDENTITY_NO")));
                    _objUserData.INCOME_TAX_NO = Convert.ToString(dr.GetValue(dr.GetOrdinal("INCOME_TAX_NO")));
                    _objUserData.BUSINESS_REG_NO = Convert.ToString(dr.GetValue(dr.GetOrdinal("BUSINESS_REG_NO")));
                    _objUserData.BANK_MARKET_REF_1 = Convert.ToString(dr.GetValue(dr.GetOrdinal("BANK_MARKET_REF_1")));
                    _objUserData.BANK_MARKET_REF_2 = Convert.ToString(dr.GetValue(dr.GetOrdinal("BANK_MARKET_REF_2")));
                    _objUserData.BANK_MARKET_REF_3 = Convert.ToString(dr.GetValue(dr.GetOrdinal("BANK_MARKET_REF_3")));
                    _objUserData.PERSON_NAME_1 = Convert.ToString(dr.GetValue(dr.GetOrdinal("PERSON_NAME_1")));
                    _objUserData.PERSON_NAME_2 = Convert.ToString(dr.GetValue(dr.GetOrdinal("PERSON_NAME_2")));
                    _objUserData.PERSON_NAME_3 = Convert.ToString(dr.GetValue(dr.GetOrdinal("PERSON_NAME_3")));
                    // The column is EMAIL_PWD, matching the @EMAIL_PWD parameter PopulateRecord
                    // sends, while the property is EMAILPWD.
                    _objUserData.EMAILPWD = Convert.ToString(dr.GetValue(dr.GetOrdinal("EMAIL_PWD")));
                    _objUserData.GST_NO = Convert.ToString(dr.GetValue(dr.GetOrdinal("GST_NO")));
                    // REG_DATE is loaded here even though PopulateRecord never sends it, so it
                    // reflects the date the procedure stored.
                    int REG_DATE = dr.GetOrdinal("REG_DATE");
                    if (!dr.IsDBNull(REG_DATE))
                    {
                        _objUserData.REG_DATE = Convert.ToDateTime(dr.GetValue(REG_DATE));
                    }
                    
                    else
                    {
                        _objUserData.REG_DATE = null;
                    }
                    int EXPIRE_DATE = dr.GetOrdinal("EXPIRE_DATE");
                    if (!dr.IsDBNull(EXPIRE_DATE))
                    {
                        _objUserData.EXPIRE_DATE = Convert.ToDateTime(dr.GetValue(EXPIRE_DATE));
                    }
                    else
                    {
                        _objUserData.EXPIRE_DATE = null;
                    }
                    int REF_REMIND_DATE = dr.GetOrdinal("REF_REMIND_DATE");
                    if (!dr.IsDBNull(REF_REMIND_DATE))
                    {
                        _objUserData.REF_REMIND_DATE = Convert.ToDateTime(dr.GetValue(REF_REMIND_DATE));
                    }
                    else
                    {
                        _objUserData.REF_REMIND_DATE = null;
                    }
                    int ACTIVATE_DATE = dr.GetOrdinal("ACTIVATE_DATE");
                    if (!dr.IsDBNull(ACTIVATE_DATE))
                    {
                        _objUserData.ACTIVATE_DATE = Convert.ToDateTime(dr.GetValue(ACTIVATE_DATE));
                    }
                    else
                    {
                        _objUserData.ACTIVATE_DATE = null;
                    }

                    _objUserData.STATUS = Utilities.StrToInt(dr.GetValue(dr.GetOrdinal("STATUS")));
                    _objUserData.RAPNET_ID = Convert.ToString(dr.GetValue(dr.GetOrdinal("RAPNET_ID")));
                    _objUserData.IDEX_ONLINE_ID = Convert.ToString(dr.GetValue(dr.GetOrdinal("IDEX_ONLINE_ID")));
                    _objUserData.DIAMOND_WORLD_ID = Convert.ToString(dr.GetValue(dr.GetOrdinal("DIAMOND_WORLD_ID")));
                    _objUserData.SOCIAL_SECURITY_NO = Convert.ToString(dr.GetValue(dr.GetOrdinal("SOCIAL_SECURITY_NO")));
                    _objUserData.PASSPORT_NO = Convert.ToString(dr.GetValue(dr.GetOrdinal("PASSPORT_NO")));
                    _objUserData.KEEP_ME_UPDATED = Utilities.StrToInt(dr.GetValue(dr.GetOrdinal("KEEP_ME_UPDATED")));
                    _objUserData.HOLD_DURATION = Convert.ToString(dr.GetValue(dr.GetOrdinal("HOLD_DURATION")));
                    _objUserData.SEND_ME_STOCK = Utilities.StrToInt(dr.GetValue(dr.GetOrdinal("SEND_ME_STOCK")));
                    _objUserData.SALESMAN_CODE = Utilities.StrToInt(dr.GetValue(dr.GetOrdinal("SALESMAN_CODE")));
                    _objUserData.HOLD_TYPE = Convert.ToString(dr.GetValue(dr.GetOrdinal("HOLD_TYPE")));
                    _objUserData.SHOW_ARROW_IMG = Utilities.StrToInt(dr.GetValue(dr.GetOrdinal("SHOW_ARROW_IMG")));
                    _objUserData.SHOW_ASST_SCOPE_IMAGE = Utilities.StrToInt(dr.GetValue(dr.GetOrdinal("SHOW_ASST_SCOPE_IMAGE")));
                    _objUserData.SHOW_CERTIFICATE_IMG = Utilities.StrToInt(dr.GetValue(dr.GetOrdinal("SHOW_CERTIFICATE_IMG")));
                    _objUserData.SHOW_DIAGRAM_IMG = Utilities.StrToInt(dr.GetValue(dr.GetOrdinal("SHOW_DIAGRAM_IMG")));
                    _objUserData.SHOW_HEART_IMG = Utilities.StrToInt(dr.GetValue(dr.GetOrdinal("SHOW_HEART_IMG")));
                    _objUserData.SHOW_REAL_IMG = Utilities.StrToInt(dr.GetValue(dr.GetOrdinal("SHOW_REAL_IMG")));
                    _objUserData.SHOW_VIDEO = Utilities.StrToInt(dr.GetValue(dr.GetOrdinal("SHOW_VIDEO")));
                    if (Convert.ToString(dr.GetValue(dr.GetOrdinal("CR_LIMIT"))) != "")
                    {
                        _objUserData.CR_LIMIT = Convert.ToDouble(dr.GetValue(dr.GetOrdinal("CR_LIMIT")));
                    }
                    else
                    {
                        _objUserData.CR_LIMIT = Convert.ToDouble("0.00");
                    }

                    // Same rule as CR_LIMIT: an empty or NULL interest rate becomes 0, and
                    // anything else is converted to a double.
                    if (Convert.ToString(dr.GetValue(dr.GetOrdinal("INT_PER"))) != "")
                    {
                        _objUserData.INT_PER = Convert.ToDouble(dr.GetValue(dr.GetOrdinal("INT_PER")));
                    }
                    else
                    {
                        _objUserData.INT_PER = Convert.ToDouble("0.00");
                    }

                    _objUserData.PARTY_CODE = Convert.ToString(dr.GetValue(dr.GetOrdinal("PARTY_CODE")));
                    _objUserData.GROUP_ID = Utilities.StrToInt(dr.GetValue(dr.GetOrdinal("GROUP_ID")));
                    _objUserData.TERMS = Convert.ToString(dr.GetValue(dr.GetOrdinal("TERMS")));
                    _objUserData.USER_TYPE = Convert.ToString(dr.GetValue(dr.GetOrdinal("USER_TYPE")));
                    _objUserData.SKYPE_ID = Convert.ToString(dr.GetValue(dr.GetOrdinal("SKYPE_ID")));
                    _objUserData.FACEBOOK_ID = Convert.ToString(dr.GetValue(dr.GetOrdinal("FACEBOOK_ID")));
                    _objUserData.QQ_ID = Convert.ToString(dr.GetValue(dr.GetOrdinal("QQ_ID")));
                    _objUserData.TWITTER_ID = Convert.ToString(dr.GetValue(dr.GetOrdinal("TWITTER_ID")));
                    _objUserData.LINKEDIN_ID = Convert.ToString(dr.GetValue(dr.GetOrdinal("LINKEDIN_ID")));
                    _objUserData.DESCRIPTION = Convert.ToString(dr.GetValue(dr.GetOrdinal("DESCRIPTION")));
                    _objUserData.SALESMAN_NAME = Convert.ToString(dr.GetValue(dr.GetOrdinal("SALESMAN_NAME")));

                    // The sequence properties read the COUNTRY_SEQ_NO and STATE_SEQ_NO columns,
                    // whose names differ from the properties.
                    _objUserData.COUNTRY_SEQ = Utilities.StrToInt(dr.GetValue(dr.GetOrdinal("COUNTRY_SEQ_NO")));
                    _objUserData.STATE_SEQ = Utilities.StrToInt(dr.GetValue(dr.GetOrdinal("STATE_SEQ_NO")));
                    _objUserData.FM_RETAILER = Utilities.StrToInt(dr.GetValue(dr.GetOrdinal("FM_RETAILER")));
                    _objUserData.FM_DIAMANTAIRE = Utilities.StrToInt(dr.GetValue(dr.GetOrdinal("FM_DIAMANTAIRE")));
                    _objUserData.FM_JEWELLERY_MFG = Utilities.StrToInt(dr.GetValue(dr.GetOrdinal("FM_JEWELLERY_MFG")));

                    // The link is built only when the row has a non-empty password; otherwise
                    // CSVLINK stays null.
                    if (Convert.ToString(dr.GetValue(dr.GetOrdinal("PASSWORD"))) != "")
                    {
                        // The parameter names and their values are each passed through
                        // Utilities.Encrypt: the literal keys uname and pwd, and the row's user
                        // name and password.
                        string unameKey = Utilities.Encrypt("uname");
                        string unameValue = Utilities.Encrypt(dr.GetValue(dr.GetOrdinal("USER_NAME")).ToString());
                        string pwdKey = Utilities.Encrypt("pwd");
                        string pwdValue = Utilities.Encrypt(dr.GetValue(dr.GetOrdinal("PASSWORD")).ToString());
                        // The encrypted key/value pairs are joined into a query string of the form
                        // key=value&key=value on a fixed page address.
                        string cc = "http://stockportal.example/StockFeed.aspx?" + unameKey + "=" + unameValue + "&" + pwdKey + "=" + pwdValue;
                        // Wraps the address in an HTML anchor that opens in a new window, with the
                        // address as both link target and visible text.
                        _objUserData.CSVLINK = "<a href=" + cc + " target='_blank'>" + cc + "</a>";
                    }

                    // Properties not assigned above keep their defaults, null for strings and 0
                    // for numbers. These include the broker fields, REGI_FOR, FM_TERMS,
                    // FM_ALLOW_STOCK, the BID, BUY, QUOT and SHOW_TO_USER strings, CRM_ID and
                    // IS_BROKER.
                    _ObjUserData.Add(_objUserData);
                }
                // Closed explicitly before the using block ends; disposing the reader would close
                // it as well.
                dr.Close();

            }
            return _ObjUserData;
        }
        /// <summary>
        /// Returns one UserData per salesman with STATUS=1 and SHOW_TO_USER=1, filling only USER_ID
        /// and DISPLAY_NAME. With no ORDER BY, row order is whatever the query yields, and no match
        /// gives an empty list.
        /// </summary>
        public List<UserData> GetSalesmanList()
        {
            PribevioSqlDB objSql = new PribevioSqlDB();
            List<UserData> _ObjUserData = new List<UserData>();
            using (SqlDataReader dr = objSql.ExecuteMyReader("SELECT USER_ID,DISPLAY_NAME FROM USER_MAS WHERE USER_TYPE='SALESMAN' AND STATUS=1 AND SHOW_TO_USER=1"))
            {
                // Unlike GetUserProfileData, this loop reads every row, creating a separate
                // UserData for each.
                while (dr.Read())
                {
                    UserData _objUserData = new UserData();
                    _objUserData.USER_ID = Utilities.StrToInt(dr.GetValue(dr.GetOrdinal("USER_ID")));
                    // A NULL DISPLAY_NAME becomes an empty string, because DBNull.ToString returns
                    // String.Empty.
                    _objUserData.DISPLAY_NAME = dr.GetValue(dr.GetOrdinal("DISPLAY_NAME")).ToString();
                    _ObjUserData.Add(_objUserData);
                }
            }
            return _ObjUserData;
        }
    }
}
