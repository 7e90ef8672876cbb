/*
 * Holds the company master record from COMP_MAS, mapping more of its columns than
 * Company_MasterEntity does. GetCompanyInfo reads the table and returns a new, populated entity
 * from its first row. GetCompanyStockInfo returns the company columns for a given SRNO as a
 * DataTable. Both create their own database helper and close it in a finally block, so an instance
 * carries no connection state between calls.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Globalization;


namespace MainWebsite
{
    /// <summary>
    /// Serves both as a data carrier and as the object the queries are called on; neither query
    /// reads or writes the calling instance's fields.
    /// </summary>
    public class MainCompanyMasterEntity
    {
        #region "Decleration"

        #region "Fields"
        /// <summary>
        /// GetCompanyInfo fills every field except COMPCODE, DATEOFESTABLISH and TRANSTYPE, which
        /// keep 0, DateTime.MinValue and 0.
        /// </summary>
        private int _COMPCODE;
        private string _COMPNAME;
        private string _SHORTNAME;
        private string _TAGLINE;
        private DateTime _DATEOFESTABLISH;
        private string _OWNERNAME;
        private string _LOGOPATH;
        private string _CONTACTPERSONNAME;
        private string _ADDRESS_1;
        private string _ADDRESS_2;
        private string _ADDRESS_3;
        private string _CITY;
        private string _STATE;
        private string _COUNTRY;
        private string _PIN_CODE;
        private string _PHONE_NO_1;
        private string _PHONE_NO_2;
        private string _MOBILE_NO;
        private string _FAX_NO;
        private string _EMAIL_ID;
        private string _WEBSITE;
        private string _RAPNETID;
        private string _IDEXID;
        private string _DIAMONDWORLDID;
        private int _TRANSTYPE;
        #endregion "Fields "

        #region "Property"
        /// <summary>
        /// Properties only store and return their fields, with no checks, so values keep whatever
        /// text the database held.
        /// </summary>
        public int COMPCODE
        {
            get
            {
                return _COMPCODE;
            }
            set
            {
                _COMPCODE = value;
            }
        }

        public string COMPNAME
        {
            get
            {
                return _COMPNAME;
            }
            set
            {
                _COMPNAME = value;
            }
        }

        public string SHORTNAME
        {
            get
            {
                return _SHORTNAME;
            }
            set
            {
                _SHORTNAME = value;
            }
        }

        public string TAGLINE
        {
            get
            {
                return _TAGLINE;
            }
            set
            {
                _TAGLINE = value;
            }
        }

        public DateTime DATEOFESTABLISH
        {
            get
            {
                return _DATEOFESTABLISH;
            }
            set
            {
                _DATEOFESTABLISH = value;
            }
        }

        public string OWNERNAME {
           get {
                return _OWNERNAME;
            }
            set {
                _OWNERNAME = value;
            }
        }
        public string LOGOPATH
        {
            get
            {
                return _LOGOPATH;
            }
            set
            {
                _LOGOPATH = value;
            }
        }

        public string CONTACTPERSONNAME
        {
            get
            {
                return _CONTACTPERSONNAME;
            }
            set
            {
                _CONTACTPERSONNAME = value;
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

        public string RAPNETID
        {
            get
            {
                return _RAPNETID;
            }
            set
            {
                _RAPNETID = value;
            }
        }
        public string IDEXID
        {
            get
            {
                return _IDEXID;
            }
            set
            {
                _IDEXID = value;
            }
        }

        public string DIAMONDWORLDID
        {
            get
            {
                return _DIAMONDWORLDID;
            }
            set
            {
                _DIAMONDWORLDID = value;
            }
        }


        /// <summary>
        /// No method in this class sets TRANSTYPE.
        /// </summary>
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
        #endregion "Properties "
        #endregion "End Decleration Part--------"

        /// <summary>
        /// Selects all COMP_MAS rows but maps only the first, so it expects a single company row;
        /// with several rows, the chosen one depends on the database's return order. With no rows,
        /// it returns an entity whose strings are all null. Unlike
        /// Company_MasterEntity.GetCompanyInfo, it takes no table and always queries.
        /// </summary>
        public MainCompanyMasterEntity GetCompanyInfo()
        {
            MainCompanyMasterEntity objCompMas = new MainCompanyMasterEntity();
            PribevioSqlDB objSqlDB = new PribevioSqlDB();
            try
            {
                string strSql;
                strSql = "SELECT * FROM COMP_MAS WHERE 1=1";
                DataTable dt = new DataTable();
                dt = objSqlDB.GetData(strSql);
                if (dt.Rows.Count > 0)
                {
                    // Lower-casing first lets ToTitleCase capitalise every word, since it leaves
                    // all-capital words untouched. NORTH STAR becomes North Star if ValidString
                    // returns its input unchanged. All other columns are copied raw.
                    objCompMas.COMPNAME = CultureInfo.CurrentUICulture.TextInfo.ToTitleCase(objSqlDB.ValidString(dt.Rows[0]["COMP_NAME"].ToString().ToLower()));
                    objCompMas.SHORTNAME = dt.Rows[0]["SHORT_NAME"].ToString();
                    objCompMas.TAGLINE = dt.Rows[0]["TAG_LINE"].ToString();
                    objCompMas.OWNERNAME = dt.Rows[0]["OWNER_NAME"].ToString();
                    objCompMas.LOGOPATH = dt.Rows[0]["LOGO_PATH"].ToString();
                    objCompMas.CONTACTPERSONNAME = dt.Rows[0]["CONTACT_PERSON_NAME"].ToString();
                    objCompMas.ADDRESS_1 = dt.Rows[0]["ADDRESS_1"].ToString();
                    objCompMas.ADDRESS_2 = dt.Rows[0]["ADDRESS_2"].ToString();
                    objCompMas.ADDRESS_3 = dt.Rows[0]["ADDRESS_3"].ToString();
                    objCompMas.CITY = dt.Rows[0]["CITY"].ToString();
                    objCompMas.STATE = dt.Rows[0]["STATE"].ToString();
                    objCompMas.COUNTRY = dt.Rows[0]["COUNTRY"].ToString();
                    objCompMas.PIN_CODE = dt.Rows[0]["PIN_CODE"].ToString();
                    objCompMas.PHONE_NO_1 = dt.Rows[0]["PHONE_NO_1"].ToString();
                    objCompMas.PHONE_NO_2 = dt.Rows[0]["PHONE_NO_2"].ToString();
                    // FAX_NO comes from its own column here, while Company_MasterEntity's loader
                    // never fills FAX_NO and only has PHONE_NO_2.
                    objCompMas.FAX_NO = dt.Rows[0]["FAX_NO"].ToString();
                    objCompMas.MOBILE_NO = dt.Rows[0]["MOBILE_NO"].ToString();
                    objCompMas.EMAIL_ID = dt.Rows[0]["EMAIL_ID"].ToString();
                    objCompMas.WEBSITE = dt.Rows[0]["WEBSITE"].ToString();
                    objCompMas.RAPNETID = dt.Rows[0]["RAPNET_ID"].ToString();
                    objCompMas.IDEXID = dt.Rows[0]["IDEX_ID"].ToString();
                    objCompMas.DIAMONDWORLDID = dt.Rows[0]["DIAMOND_WORLD_ID"].ToString();
                }
                return objCompMas;

            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                // Closes the helper's connection whether the query succeeded or threw.
                objSqlDB.CloseCon();
            }
        }

        /// <summary>
        /// Uses the same join and filter as Company_MasterEntity.GetCompanyStockInfo: it returns
        /// company columns for stock rows matching Srno. wherecondition is appended as is after the
        /// join condition, so it must be empty or start with AND or OR.
        /// </summary>
        public DataTable GetCompanyStockInfo(string WebsiteName, string Srno, string wherecondition)
        {
            PribevioSqlDB objSqlDB = new PribevioSqlDB();
            try
            {
                string strSql = string.Empty;
                // Quotes in Srno are doubled, so O'1 is sent as 'O''1'. A null Srno becomes an
                // empty literal and matches only stock rows whose SRNO is empty.
                strSql = "SELECT S.COMP_CODE,C.*  FROM STOCK S , COMP_MAS C " +
                        "WHERE S.SRNO='" + (Srno ?? string.Empty).Replace("'", "''") + "' AND S.COMP_CODE=C.COMP_CODE " + wherecondition;
                DataTable objDT = new DataTable();
                return objSqlDB.GetData(strSql);

            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                objSqlDB.CloseCon();
            }
        }
    }
}
