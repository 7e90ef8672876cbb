/*
 * Holds one company or location record as plain properties and provides the queries that read
 * company data. GetCompanyInfo is the main loader: it builds and returns a new entity from the
 * first row of either a caller-supplied table or the default LOCATION_MAS row, and leaves the
 * calling instance untouched. GetCompanyDetails instead writes a few fields onto the instance it
 * is called on and returns the raw COMP_MAS table. The remaining methods return DataTables,
 * appending a caller-supplied SQL condition after a fixed WHERE clause. Every query creates its
 * own database helper and closes it in a finally block.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Globalization;
using System.Collections.Generic;

namespace MainWebsite
{
    /// <summary>
    /// Instances serve both as data carriers and as the object the queries are called on. Apart
    /// from GetCompanyDetails, the query methods never read or write the calling instance's fields.
    /// </summary>
    public class Company_MasterEntity
    {
        #region "Decleration"
        #region "Fields"
        /// <summary>
        /// The loaders fill only some fields. GetCompanyInfo sets name, contact, ADDRESS_1, city,
        /// state, country, both phones, mobile, email, website, Skype and the default flag; the
        /// rest keep their defaults of null, 0 or DateTime.MinValue.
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
        private string _SHORT_COUNTRY_NAME;
        /// <summary>
        /// Holds the isdefault column as its ToString text, not as a bool.
        /// </summary>
        private string _IS_DEFAULT;
        private string _SKYPE_ID;
        private string _BB_PIN;
        private string _CONTACTPERSON2NAME;
        private string _MOBILE_NO2;
        private string _SKYPE_ID2;
        private string _BB_PIN2;
        /// <summary>
        /// No method in this class sets this field.
        /// </summary>
        private int _TRANSTYPE;
        #endregion "Fields "

        #region "Property"
        /// <summary>
        /// All properties only store and return their fields, with no trimming or checks, so values
        /// keep exactly the text the database returned.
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
        /// SHORTCOUNTRYNAME, ISDEFAULT, SKYPEID and BBPIN expose fields whose names keep
        /// underscores that the property names drop.
        /// </summary>
        public string SHORTCOUNTRYNAME
        {
            get
            {
                return _SHORT_COUNTRY_NAME;
            }
            set
            {
                _SHORT_COUNTRY_NAME = value;
            }
        }

        public string ISDEFAULT
        {
            get
            {
                return _IS_DEFAULT;
            }
            set
            {
                _IS_DEFAULT = value;
            }
        }

        public string SKYPEID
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
        public string BBPIN
        {
            get
            {
                return _BB_PIN;
            }
            set
            {
                _BB_PIN = value;
            }
        }

        public string CONTACTPERSON2NAME
        {
            get
            {
                return _CONTACTPERSON2NAME;
            }
            set
            {
                _CONTACTPERSON2NAME = value;
            }
        }


        public string MOBILE_NO2
        {
            get
            {
                return _MOBILE_NO2;
            }
            set
            {
                _MOBILE_NO2 = value;
            }
        }

        public string SKYPEID2
        {
            get
            {
                return _SKYPE_ID2;
            }
            set
            {
                _SKYPE_ID2 = value;
            }
        }
        public string BBPIN2
        {
            get
            {
                return _BB_PIN2;
            }
            set
            {
                _BB_PIN2 = value;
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
        #endregion "Properties "
        #endregion "End Decleration Part--------"

        /// <summary>
        /// Reads every COMP_MAS row and copies six columns of the first row onto this instance, not
        /// onto a new one as GetCompanyInfo does. It returns the whole table so callers can read
        /// other columns or rows. With no rows, the instance is left unchanged and an empty table
        /// is returned.
        /// </summary>
        public DataTable GetCompanyDetails()
        {
            PribevioSqlDB objSqlDB = new PribevioSqlDB();
            try
            {
                string strSql;
                // WHERE 1=1 selects all rows and there is no ORDER BY, so with several companies
                // the mapped values come from whichever row the database returns first.
                strSql = "SELECT * FROM COMP_MAS WHERE 1=1";
                DataTable dt = new DataTable();
                dt = objSqlDB.GetData(strSql);

                if (dt.Rows.Count > 0)
                {
                    COMPNAME = dt.Rows[0]["COMP_NAME"].ToString();
                    SHORTNAME = dt.Rows[0]["SHORT_NAME"].ToString();
                    TAGLINE = dt.Rows[0]["TAG_LINE"].ToString();
                    CONTACTPERSONNAME = dt.Rows[0]["CONTACT_PERSON_NAME"].ToString();
                    CONTACTPERSON2NAME = dt.Rows[0]["CONTACT_PERSON2_NAME"].ToString();
                    WEBSITE = dt.Rows[0]["WEBSITE"].ToString();

                }
                return dt;

            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                // Runs on success and on failure, so the helper's connection is closed even when
                // GetData throws.
                objSqlDB.CloseCon();
            }
        }



        /// <summary>
        /// Returns a new entity built from the first row of objDT, or from the LOCATION_MAS row
        /// flagged ISDEFAULT=1 when objDT is null. A non-null but empty table skips the query and
        /// yields an entity with every field unset. A supplied table must carry all thirteen
        /// columns read below, or the row indexer throws.
        /// </summary>
        public Company_MasterEntity GetCompanyInfo(DataTable objDT=null)
        {
            Company_MasterEntity objCompMas = new Company_MasterEntity();
            PribevioSqlDB objSqlDB = new PribevioSqlDB();
            try
            {
                string strSql;
                // The SQL text is prepared even when a caller's table makes the query unnecessary;
                // it runs only in the null case.
                strSql = "SELECT * FROM LOCATION_MAS WHERE  ISDEFAULT=1";
                if (objDT == null)
                {
                    objDT = new DataTable();
                    objDT = objSqlDB.GetData(strSql);
                }
                if (objDT.Rows.Count > 0)
                {
                    // The name is lower-cased first because ToTitleCase leaves all-capital words
                    // as they are. For example, NORTH STAR becomes North Star if ValidString
                    // returns its input unchanged. Casing follows the current UI culture.
                    objCompMas.COMPNAME = CultureInfo.CurrentUICulture.TextInfo.ToTitleCase(objSqlDB.ValidString(objDT.Rows[0]["COMP_NAME"].ToString().ToLower()));
                    objCompMas.CONTACTPERSONNAME = objDT.Rows[0]["CONTACT_NAME"].ToString();
                    objCompMas.ADDRESS_1 = objDT.Rows[0]["ADDRESS"].ToString();
                    objCompMas.CITY = objDT.Rows[0]["CITY"].ToString();
                    objCompMas.STATE = objDT.Rows[0]["STATE"].ToString();
                    objCompMas.COUNTRY = objDT.Rows[0]["COUNTRY"].ToString();
                    objCompMas.PHONE_NO_1 = objDT.Rows[0]["PHONE_NO_1"].ToString();
                    objCompMas.PHONE_NO_2 = objDT.Rows[0]["PHONE_NO_2"].ToString();
                    objCompMas.MOBILE_NO = objDT.Rows[0]["MOBILE_NO"].ToString();
                    objCompMas.EMAIL_ID = objDT.Rows[0]["EMAIL_ID"].ToString();
                    objCompMas.WEBSITE = objDT.Rows[0]["WEBSITE"].ToString();
                    objCompMas.SKYPEID = objDT.Rows[0]["SKYPE_ID"].ToString();
                    // The column is read as isdefault while the query filters on ISDEFAULT. This
                    // works because DataRow column lookup falls back to a case-insensitive match.
                    objCompMas.ISDEFAULT = objDT.Rows[0]["isdefault"].ToString();

                }
                return objCompMas;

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
        /// <summary>
        /// Joins STOCK to COMP_MAS on COMP_CODE and returns the stock COMP_CODE plus all company
        /// columns for rows whose SRNO equals Srno. It returns one row per matching stock row.
        /// </summary>
        public DataTable GetCompanyStockInfo(string Srno, string wherecondition)
        {
            PribevioSqlDB objSqlDB = new PribevioSqlDB();
            try
            {
                string strSql;
                // Single quotes in Srno are doubled so the value stays one SQL literal; for
                // example, A'1 is sent as 'A''1', and a null Srno becomes an empty literal.
                // wherecondition is appended verbatim after the join condition, so it must be
                // empty or start with a connector such as AND.
                strSql = "SELECT S.COMP_CODE,C.*  FROM STOCK S , COMP_MAS C " +
                        "WHERE S.SRNO='" + (Srno ?? string.Empty).Replace("'", "''") + "' AND S.COMP_CODE=C.COMP_CODE " + wherecondition;
                DataTable objDT = new DataTable();
                return  objSqlDB.GetData(strSql);                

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
        /// <summary>
        /// Returns COMP_CODE and COMP_NAME of every COMP_MAS row that passes WhereCondition. The
        /// fixed WHERE 1=1 lets an empty condition return all rows, and a non-empty one must start
        /// with AND or OR.
        /// </summary>
        public DataTable GetCompanyList(string WhereCondition)
        {
            PribevioSqlDB objSqlDB = new PribevioSqlDB();
            try
            {
                string strSql = string.Empty;
                strSql = "SELECT COMP_CODE,COMP_NAME " +
                            " FROM  COMP_MAS  WHERE 1=1 " + WhereCondition;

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
        /// <summary>
        /// Builds the same query and returns the same result as the two-argument overload for equal
        /// Srno and wherecondition.
        /// </summary>
        public DataTable GetCompanyStockInfo(string WebsiteName, string Srno, string wherecondition)
        {
            PribevioSqlDB objSqlDB = new PribevioSqlDB();
            try
            {
                string strSql = string.Empty;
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
        #region "Get CompMas List"
        /// <summary>
        /// Returns COMP_CODE with COMP_NAME replaced by the name, the country in parentheses and a
        /// trailing space; for example, Alpha and India give 'Alpha (India) '. Rows are sorted by
        /// COUNTRY. WhereCondition is inserted before ORDER BY, so it must start with a connector
        /// and must not add its own ordering.
        /// </summary>
        public DataTable GetCompanyInfoList(string WhereCondition)
        {
            PribevioSqlDB objSqlDB = new PribevioSqlDB();
            try
            {
                string strSql = string.Empty;
                strSql = "SELECT COMP_CODE,COMP_NAME +' ('+ COUNTRY +') '  AS COMP_NAME " +
                            "FROM COMP_MAS WHERE 1=1 " + WhereCondition + " ORDER BY COUNTRY";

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
        #endregion
    }
}
