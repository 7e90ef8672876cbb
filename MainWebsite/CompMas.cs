/*
 * Holds one company record as plain properties and moves it between those properties and the
 * COMP_MAS, LOCATION_MAS and STOCK tables through a PribevioSqlDB helper. PopulateRecord sends
 * every property as a parameter of the SP_COMP_MAS stored procedure, so callers set the properties
 * first and then call it. GetCompanyDetails copies a few columns of the first COMP_MAS row back
 * into the same instance, while the static GetCompanyInfo builds a fresh instance from the default
 * LOCATION_MAS row. The list methods only return tables, each built from a caller-supplied SQL
 * fragment appended to its WHERE clause. Every method creates its own helper and calls CloseCon in
 * finally, so no connection state is shared between calls.
 */
using System;
using System.Data;
using System.Globalization;

namespace MainWebsite
{
/// <summary>
/// An instance holds only field values until one of the database methods is called; no property
/// setter checks or converts anything, so whatever a caller assigns is exactly what PopulateRecord
/// sends.
/// </summary>
public class CompMas
{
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
    /// Kept as text: GetCompanyInfo fills it from the isdefault column's ToString, and
    /// PopulateRecord passes the same string with DType.Int.
    /// </summary>
    private string _IS_DEFAULT;
    private string _SKYPE_ID;
    private string _BB_PIN;
    private string _CONTACTPERSON2NAME;
    private string _MOBILE_NO2;
    private string _SKYPE_ID2;
    private string _BB_PIN2;
    private int _TRANSTYPE;

    #region "Constructor"
    /// <summary>
    /// Leaves every string null, both ints 0 and DATEOFESTABLISH at DateTime.MinValue until
    /// properties are set or a load method runs.
    /// </summary>
    public CompMas()
    {
    }
    #endregion

    #region "Public Properties"
    /// <summary>
    /// Each property below is a bare get/set over its backing field, with no trimming, validation
    /// or null handling.
    /// </summary>
    public int COMPCODE
    {
        get { return _COMPCODE; }
        set { _COMPCODE = value; }
    }
    public string COMPNAME
    {
        get { return _COMPNAME; }
        set { _COMPNAME = value; }
    }
    public string SHORTNAME
    {
        get { return _SHORTNAME; }
        set { _SHORTNAME = value; }
    }
    public string TAGLINE
    {
        get { return _TAGLINE; }
        set { _TAGLINE = value; }
    }
    public DateTime DATEOFESTABLISH
    {
        get { return _DATEOFESTABLISH; }
        set { _DATEOFESTABLISH = value; }
    }
    public string OWNERNAME
    {
        get { return _OWNERNAME; }
        set { _OWNERNAME = value; }
    }
    public string LOGOPATH
    {
        get { return _LOGOPATH; }
        set { _LOGOPATH = value; }
    }
    public string CONTACTPERSONNAME
    {
        get { return _CONTACTPERSONNAME; }
        set { _CONTACTPERSONNAME = value; }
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
    public string FAX_NO
    {
        get { return _FAX_NO; }
        set { _FAX_NO = value; }
    }
    public string EMAIL_ID
    {
        get { return _EMAIL_ID; }
        set { _EMAIL_ID = value; }
    }
    public string WEBSITE
    {
        get { return _WEBSITE; }
        set { _WEBSITE = value; }
    }
    public string RAPNETID
    {
        get { return _RAPNETID; }
        set { _RAPNETID = value; }
    }
    public string IDEXID
    {
        get { return _IDEXID; }
        set { _IDEXID = value; }
    }
    public string DIAMONDWORLDID
    {
        get { return _DIAMONDWORLDID; }
        set { _DIAMONDWORLDID = value; }
    }
    /// <summary>
    /// SHORTCOUNTRYNAME, ISDEFAULT, SKYPEID, BBPIN, SKYPEID2 and BBPIN2 drop underscores that their
    /// backing fields keep, so trace them by property name, not field name.
    /// </summary>
    public string SHORTCOUNTRYNAME
    {
        get { return _SHORT_COUNTRY_NAME; }
        set { _SHORT_COUNTRY_NAME = value; }
    }
    public string ISDEFAULT
    {
        get { return _IS_DEFAULT; }
        set { _IS_DEFAULT = value; }
    }
    public string SKYPEID
    {
        get { return _SKYPE_ID; }
        set { _SKYPE_ID = value; }
    }
    public string BBPIN
    {
        get { return _BB_PIN; }
        set { _BB_PIN = value; }
    }
    public string CONTACTPERSON2NAME
    {
        get { return _CONTACTPERSON2NAME; }
        set { _CONTACTPERSON2NAME = value; }
    }
    public string MOBILE_NO2
    {
        get { return _MOBILE_NO2; }
        set { _MOBILE_NO2 = value; }
    }
    public string SKYPEID2
    {
        get { return _SKYPE_ID2; }
        set { _SKYPE_ID2 = value; }
    }
    public string BBPIN2
    {
        get { return _BB_PIN2; }
        set { _BB_PIN2 = value; }
    }
    public int TRANSTYPE
    {
        get { return _TRANSTYPE; }
        set { _TRANSTYPE = value; }
    }
    #endregion

    #region "Public Functions"

    /// <summary>
    /// Sends all 33 properties as input parameters of SP_COMP_MAS in one command. Nothing is read
    /// back from the procedure, and the method returns an empty string whenever ExecuteCommand
    /// completes; any failure reaches the caller as an exception instead.
    /// </summary>
    public string PopulateRecord(string WebSite)
    {
        // A new helper per call means each save runs on its own command, closed in finally below.
        PribevioSqlDB objcomm = new PribevioSqlDB();
        try
        {
            objcomm.Prepare("SP_COMP_MAS", CType.StoredProcedure);
            // Every parameter is ParaDirection.In with the same trailing false, so the procedure
            // gets values only and no output comes back.
            objcomm.AddCmdParameter("@COMP_CODE", DType.Varchar, COMPCODE, ParaDirection.In, false);
            objcomm.AddCmdParameter("@COMP_NAME", DType.Varchar, COMPNAME, ParaDirection.In, false);
            objcomm.AddCmdParameter("@SHORT_NAME", DType.Varchar, SHORTNAME, ParaDirection.In, false);
            objcomm.AddCmdParameter("@TAG_LINE", DType.Varchar, TAGLINE, ParaDirection.In, false);

            // DATEOFESTABLISH is the one value added as DType.DateTime; the two at the end use
            // DType.Int and all others DType.Varchar.
            objcomm.AddCmdParameter("@DATE_OF_ESTABLISH", DType.DateTime, DATEOFESTABLISH, ParaDirection.In, false);
            objcomm.AddCmdParameter("@OWNER_NAME", DType.Varchar, OWNERNAME, ParaDirection.In, false);
            objcomm.AddCmdParameter("@LOGO_PATH", DType.Varchar, LOGOPATH, ParaDirection.In, false);
            objcomm.AddCmdParameter("@CONTACT_PERSON_NAME", DType.Varchar, CONTACTPERSONNAME, ParaDirection.In, false);
            objcomm.AddCmdParameter("@ADDRESS_1", DType.Varchar, ADDRESS_1, ParaDirection.In, false);
            objcomm.AddCmdParameter("@ADDRESS_2", DType.Varchar, ADDRESS_2, ParaDirection.In, false);
            objcomm.AddCmdParameter("@ADDRESS_3", DType.Varchar, ADDRESS_3, ParaDirection.In, false);
            objcomm.AddCmdParameter("@CITY", DType.Varchar, CITY, ParaDirection.In, false);
            objcomm.AddCmdParameter("@STATE", DType.Varchar, STATE, ParaDirection.In, false);
            objcomm.AddCmdParameter("@COUNTRY", DType.Varchar, COUNTRY, ParaDirection.In, false);
            objcomm.AddCmdParameter("@PIN_CODE", DType.Varchar, PIN_CODE, ParaDirection.In, false);
            objcomm.AddCmdParameter("@PHONE_NO_1", DType.Varchar, PHONE_NO_1, ParaDirection.In, false);
            objcomm.AddCmdParameter("@PHONE_NO_2", DType.Varchar, PHONE_NO_2, ParaDirection.In, false);
            objcomm.AddCmdParameter("@MOBILE_NO", DType.Varchar, MOBILE_NO, ParaDirection.In, false);
            objcomm.AddCmdParameter("@FAX_NO", DType.Varchar, FAX_NO, ParaDirection.In, false);
            objcomm.AddCmdParameter("@EMAIL_ID", DType.Varchar, EMAIL_ID, ParaDirection.In, false);
            objcomm.AddCmdParameter("@WEBSITE", DType.Varchar, WEBSITE, ParaDirection.In, false);
            objcomm.AddCmdParameter("@RAPNET_ID", DType.Varchar, RAPNETID, ParaDirection.In, false);
            objcomm.AddCmdParameter("@IDEX_ID", DType.Varchar, IDEXID, ParaDirection.In, false);
            objcomm.AddCmdParameter("@DIAMOND_WORLD_ID", DType.Varchar, DIAMONDWORLDID, ParaDirection.In, false);
            objcomm.AddCmdParameter("@SKYPE_ID", DType.Varchar, SKYPEID, ParaDirection.In, false);
            objcomm.AddCmdParameter("@BB_PIN", DType.Varchar, BBPIN, ParaDirection.In, false);
            objcomm.AddCmdParameter("@SHORT_COUNTRY", DType.Varchar, SHORTCOUNTRYNAME, ParaDirection.In, false);
            objcomm.AddCmdParameter("@CONTACT_PERSON2_NAME", DType.Varchar, CONTACTPERSON2NAME, ParaDirection.In, false);
            objcomm.AddCmdParameter("@MOBILE_NO2", DType.Varchar, MOBILE_NO2, ParaDirection.In, false);
            objcomm.AddCmdParameter("@SKYPE_ID2", DType.Varchar, SKYPEID2, ParaDirection.In, false);
            objcomm.AddCmdParameter("@BB_PIN2", DType.Varchar, BBPIN2, ParaDirection.In, false);
            objcomm.AddCmdParameter("@IS_DEFAULT", DType.Int, ISDEFAULT, ParaDirection.In, false);
            objcomm.AddCmdParameter("@TRANS_TYPE", DType.Int, TRANSTYPE, ParaDirection.In, false);
            objcomm.ExecuteCommand();
        }
        catch (Exception ex)
        {
            // The caught exception is thrown again so the caller still sees the failure; CloseCon
            // in finally runs as it propagates.
            throw ex;
        }
        finally
        {
            objcomm.CloseCon();
        }
        // Reached only when ExecuteCommand returned normally, so an empty string here signals
        // success.
        return "";
    }

    /// <summary>
    /// Reads every COMP_MAS row, copies six text columns of the first row into this instance, and
    /// returns the whole table so callers can use the other rows or columns too.
    /// </summary>
    public DataTable GetCompanyDetails(string WebSite)
    {
        PribevioSqlDB objDBCon = new PribevioSqlDB();
        try
        {
            string strSQL = string.Empty;
            // WHERE 1=1 filters nothing, so all rows come back; with no ORDER BY, which row is
            // first, and so mapped below, is up to the database.
            strSQL = "SELECT * FROM COMP_MAS WHERE 1=1";

            DataTable objdt = new DataTable();
            objdt = objDBCon.GetData(strSQL);
            // With no rows the properties keep whatever values they had before and the empty table
            // is still returned.
            if (objdt.Rows.Count > 0)
            {
                // ToString turns a DBNull column into an empty string, so a null COMP_NAME becomes
                // "" rather than null.
                COMPNAME = objdt.Rows[0]["COMP_NAME"].ToString();
                SHORTNAME = objdt.Rows[0]["SHORT_NAME"].ToString();
                TAGLINE = objdt.Rows[0]["TAG_LINE"].ToString();
                CONTACTPERSONNAME = objdt.Rows[0]["CONTACT_PERSON_NAME"].ToString();
                CONTACTPERSON2NAME = objdt.Rows[0]["CONTACT_PERSON2_NAME"].ToString();
                WEBSITE = objdt.Rows[0]["WEBSITE"].ToString();
            }

            return objdt;
        }
        catch (Exception)
        {
            throw;
        }
        finally
        {
            objDBCon.CloseCon();
        }
    }

    /// <summary>
    /// Builds a new CompMas from the first row of objDT, querying LOCATION_MAS for rows with
    /// ISDEFAULT=1 only when no table is passed. A supplied table lets callers reuse data already
    /// fetched, but it must hold every column read below or the row indexer throws
    /// ArgumentException.
    /// </summary>
    public static CompMas GetCompanyInfo(DataTable objDT = null)
    {
        CompMas comp = new CompMas();
        // The helper is created even when objDT is supplied, because ValidString is called on it
        // and CloseCon runs in finally either way.
        PribevioSqlDB objcomm = new PribevioSqlDB();
        try
        {
            string strSQL = string.Empty;
            strSQL = "SELECT * FROM LOCATION_MAS WHERE  ISDEFAULT=1";
            if (objDT == null)
            {
                objDT = new DataTable();
                objDT = objcomm.GetData(strSQL);
            }
            if (objDT.Rows.Count > 0)
            {
                // The name is lowercased, passed through ValidString, then title-cased by the
                // current UI culture; lowercasing first matters because ToTitleCase leaves
                // all-uppercase words as they are. So a stored "SHINING STAR" becomes "Shining
                // Star", provided ValidString leaves the text unchanged.
                comp.COMPNAME = CultureInfo.CurrentUICulture.TextInfo.ToTitleCase(objcomm.ValidString(objDT.Rows[0]["COMP_NAME"].ToString().ToLower()));
                comp.CONTACTPERSONNAME = objDT.Rows[0]["CONTACT_NAME"].ToString();
                // The single ADDRESS column goes into ADDRESS_1, so ADDRESS_2 and ADDRESS_3 stay
                // null on the returned object.
                comp.ADDRESS_1 = objDT.Rows[0]["ADDRESS"].ToString();
                comp.CITY = objDT.Rows[0]["CITY"].ToString();
                comp.STATE = objDT.Rows[0]["STATE"].ToString();
                comp.COUNTRY = objDT.Rows[0]["COUNTRY"].ToString();
                comp.PHONE_NO_1 = objDT.Rows[0]["PHONE_NO_1"].ToString();
                comp.PHONE_NO_2 = objDT.Rows[0]["PHONE_NO_2"].ToString();
                comp.MOBILE_NO = objDT.Rows[0]["MOBILE_NO"].ToString();
                comp.EMAIL_ID = objDT.Rows[0]["EMAIL_ID"].ToString();
                comp.WEBSITE = objDT.Rows[0]["WEBSITE"].ToString();
                comp.SKYPEID = objDT.Rows[0]["SKYPE_ID"].ToString();
                comp.ISDEFAULT = objDT.Rows[0]["isdefault"].ToString();
                return comp;
            }
            else
            {
                // With no rows an empty CompMas is returned, never null, so callers test fields
                // such as COMPNAME instead of the reference.
                return comp;
            }
        }
        catch (Exception)
        {
            throw;
        }
        finally
        {
            objcomm.CloseCon();
        }
    }

    /// <summary>
    /// Joins STOCK to COMP_MAS on COMP_CODE for one stock SRNO and returns S.COMP_CODE plus every
    /// COMP_MAS column. Srno is turned from null into an empty string and its single quotes
    /// doubled, so AB'12 becomes AB''12 and stays one literal; wherecondition is appended after the
    /// join test, so it must be empty or begin with AND.
    /// </summary>
    public static DataTable GetCompanyStockInfo(string Srno, string wherecondition, string WebSite)
    {
        PribevioSqlDB objcomm = new PribevioSqlDB();
        try
        {
            string strSQL = "SELECT S.COMP_CODE,C.*  FROM STOCK S , COMP_MAS C WHERE S.SRNO='" + (Srno ?? "").Replace("'", "''") + "' AND S.COMP_CODE=C.COMP_CODE " + wherecondition + "";
            // The table goes straight back to the caller; zero rows means no matching stock or no
            // linked company.
            return objcomm.GetData(strSQL);
        }
        catch (Exception)
        {
            throw;
        }
        finally
        {
            objcomm.CloseCon();
        }
    }

    /// <summary>
    /// Returns only COMP_CODE and COMP_NAME. WhereCondition is appended after WHERE 1=1, so an
    /// empty string (or null, which concatenates as empty) returns every company and any filter
    /// must begin with AND.
    /// </summary>
    public DataTable GetCompanyList(string WhereCondition, string WebSite)
    {
        PribevioSqlDB objDBCon = new PribevioSqlDB();
        try
        {
            string strSQL = string.Empty;
            strSQL = @"SELECT COMP_CODE,COMP_NAME  FROM  COMP_MAS  WHERE 1=1 " + WhereCondition + "";
            DataTable objdt = new DataTable();
            objdt = objDBCon.GetData(strSQL);
            return objdt;
        }
        catch (Exception)
        {
            throw;
        }
        finally
        {
            objDBCon.CloseCon();
        }
    }

    /// <summary>
    /// Same filter rule as GetCompanyList, but each name is labelled with its country and rows are
    /// sorted by COUNTRY. For COMP_NAME Alpha and COUNTRY India the label is "Alpha (India) ",
    /// ending in a space, and the alias keeps the column name COMP_NAME for callers.
    /// </summary>
    public static DataTable GetCompanyInfoList(string WhereCondition, string WebSite)
    {
        PribevioSqlDB objDBCon = new PribevioSqlDB();
        try
        {
            string strSQL = string.Empty;
            strSQL = @"SELECT COMP_CODE,COMP_NAME +' ('+ COUNTRY +') '  AS COMP_NAME FROM COMP_MAS WHERE 1=1 " + WhereCondition + " ORDER BY COUNTRY";
            DataTable objdt = new DataTable();
            objdt = objDBCon.GetData(strSQL);
            return objdt;
        }
        catch (Exception)
        {
            throw;
        }
        finally
        {
            objDBCon.CloseCon();
        }
    }
    #endregion
}
}
