/*
 * Holds one company profile and saves it through the stored procedure sp_COMP_MAS in a single
 * transaction. The caller fills the properties and TransType, then calls Submit with the
 * connection value; Submit opens a transaction, sends all properties as parameters with TransType
 * as @AE, reads back the @COMP_CODE output, commits and returns that value. If any step throws,
 * the catch rolls back when a transaction exists and rethrows, so the caller sees the failure
 * after the rollback.
 */
using System;
using System.Data.SqlClient;
using System.Web.Configuration;
using MainWebsite.WebLib;
using MainWebsite.DataClass;

public class COMP_MAS
{
    public enum TranType
    {
        Insert = 0,
        Update = 1,
        Delete = 2
    }

    /// <summary>
    /// The zero member, so TransType is Insert until the caller sets it.
    /// </summary>
    private TranType _TransType = new TranType();
    private int _COMP_CODE;
    private string _COMP_NAME;
    private string _SHORT_NAME;
    private string _TAG_LINE;
    /// <summary>
    /// A non-nullable DateTime, so a company whose date is never set is sent as DateTime.MinValue;
    /// no fallback is applied as there is for APPOINT_DATE.
    /// </summary>
    private DateTime _DATE_OF_ESTABLISH;
    private string _OWNER_NAME;
    private string _LOGO_PATH;
    private string _CONTACT_PERSON_NAME;
    private string _ADDRESS_1;
    private string _ADDRESS_2;
    private string _ADDRESS_3;
    private string _CITY;
    private string _STATE;
    private string _COUNTRY;
    private string _PIN_CODE;
    private string _PHONE_NO_1;
    private string _PHONE_NO_2;
    private string _FAX_NO;
    private string _MOBILE_NO;
    private string _EMAIL_ID;
    private string _WEBSITE;
    /// <summary>
    /// These three identifiers are plain strings passed to the procedure unchanged.
    /// </summary>
    private string _RAPNET_ID;
    private string _IDEX_ID;
    private string _DIAMOND_WORLD_ID;
    /// <summary>
    /// Like DATE_OF_ESTABLISH, defaults to DateTime.MinValue and is sent as a DateTime with no
    /// substitution.
    /// </summary>
    private DateTime _TRANS_DATE;


    #region Property
    public TranType TransType
    {
        set { _TransType = value; }
        get { return _TransType; }
    }

    public int COMP_CODE
    {
        set { _COMP_CODE = value; }
        get { return _COMP_CODE; }
    }

    public string COMP_NAME
    {
        set { _COMP_NAME = value; }
        get { return _COMP_NAME; }
    }

    public string SHORT_NAME
    {
        set { _SHORT_NAME = value; }
        get { return _SHORT_NAME; }
    }

    public string TAG_LINE
    {
        set { _TAG_LINE = value; }
        get { return _TAG_LINE; }
    }

    public DateTime DATE_OF_ESTABLISH
    {
        set { _DATE_OF_ESTABLISH = value; }
        get { return _DATE_OF_ESTABLISH; }
    }

    public string OWNER_NAME
    {
        set { _OWNER_NAME = value; }
        get { return _OWNER_NAME; }
    }

    public string LOGO_PATH
    {
        set { _LOGO_PATH = value; }
        get { return _LOGO_PATH; }
    }

    public string CONTACT_PERSON_NAME
    {
        set { _CONTACT_PERSON_NAME = value; }
        get { return _CONTACT_PERSON_NAME; }
    }

    public string ADDRESS_1
    {
        set { _ADDRESS_1 = value; }
        get { return _ADDRESS_1; }
    }

    public string ADDRESS_2
    {
        set { _ADDRESS_2 = value; }
        get { return _ADDRESS_2; }
    }

    public string ADDRESS_3
    {
        set { _ADDRESS_3 = value; }
        get { return _ADDRESS_3; }
    }

    public string CITY
    {
        set { _CITY = value; }
        get { return _CITY; }
    }

    public string STATE
    {
        set { _STATE = value; }
        get { return _STATE; }
    }

    public string COUNTRY
    {
        set { _COUNTRY = value; }
        get { return _COUNTRY; }
    }

    public string PIN_CODE
    {
        set { _PIN_CODE = value; }
        get { return _PIN_CODE; }
    }

    public string PHONE_NO_1
    {
        set { _PHONE_NO_1 = value; }
        get { return _PHONE_NO_1; }
    }

    public string PHONE_NO_2
    {
        set { _PHONE_NO_2 = value; }
        get { return _PHONE_NO_2; }
    }

    public string FAX_NO
    {
        set { _FAX_NO = value; }
        get { return _FAX_NO; }
    }

    public string MOBILE_NO
    {
        set { _MOBILE_NO = value; }
        get { return _MOBILE_NO; }
    }

    public string EMAIL_ID
    {
        set { _EMAIL_ID = value; }
        get { return _EMAIL_ID; }
    }

    public string WEBSITE
    {
        set { _WEBSITE = value; }
        get { return _WEBSITE; }
    }

    public string RAPNET_ID
    {
        set { _RAPNET_ID = value; }
        get { return _RAPNET_ID; }
    }

    public string IDEX_ID
    {
        set { _IDEX_ID = value; }
        get { return _IDEX_ID; }
    }

    public string DIAMOND_WORLD_ID
    {
        set { _DIAMOND_WORLD_ID = value; }
        get { return _DIAMOND_WORLD_ID; }
    }

    public DateTime TRANS_DATE
    {
        set { _TRANS_DATE = value; }
        get { return _TRANS_DATE; }
    }


    #endregion Property

    #region Method

    public object Submit(string WebSite)
    {
        // Declared outside the try so the catch block can use it to roll back.
        SqlHelper mySql = new SqlHelper(WebSite);
        try
        {
            // The transaction is opened before Prepare and committed only after the output is
            // read, so the insert, update or delete is undone if a later parameter or the
            // execution throws.
            mySql.BeginTransection(true);
            mySql.Prepare("sp_COMP_MAS", QueryType.StoredProcedure);
            // InOut: the current COMP_CODE goes in (0 on a new object) and the procedure's value
            // comes back for the return.
            mySql.AddCmdParameter("@COMP_CODE", SqlDataType.Int , _COMP_CODE, SqlParaDirection.InOut, true);
            mySql.AddCmdParameter("@COMP_NAME", SqlDataType.Varchar, _COMP_NAME, SqlParaDirection.In, true);
            mySql.AddCmdParameter("@SHORT_NAME", SqlDataType.Varchar, _SHORT_NAME, SqlParaDirection.In, true);
            mySql.AddCmdParameter("@TAG_LINE", SqlDataType.Varchar, _TAG_LINE, SqlParaDirection.In, true);
            mySql.AddCmdParameter("@DATE_OF_ESTABLISH", SqlDataType.DateTime , _DATE_OF_ESTABLISH, SqlParaDirection.In, true);
            mySql.AddCmdParameter("@OWNER_NAME", SqlDataType.Varchar, _OWNER_NAME, SqlParaDirection.In, true);
            mySql.AddCmdParameter("@LOGO_PATH", SqlDataType.Varchar, _LOGO_PATH, SqlParaDirection.In, true);
            mySql.AddCmdParameter("@CONTACT_PERSON_NAME", SqlDataType.Varchar, _CONTACT_PERSON_NAME, SqlParaDirection.In, true);
            mySql.AddCmdParameter("@ADDRESS_1", SqlDataType.Varchar, _ADDRESS_1, SqlParaDirection.In, true);
            mySql.AddCmdParameter("@ADDRESS_2", SqlDataType.Varchar, _ADDRESS_2, SqlParaDirection.In, true);
            mySql.AddCmdParameter("@ADDRESS_3", SqlDataType.Varchar, _ADDRESS_3, SqlParaDirection.In, true);
            mySql.AddCmdParameter("@CITY", SqlDataType.Varchar, _CITY, SqlParaDirection.In, true);
            mySql.AddCmdParameter("@STATE", SqlDataType.Varchar, _STATE, SqlParaDirection.In, true);
            mySql.AddCmdParameter("@COUNTRY", SqlDataType.Varchar, _COUNTRY, SqlParaDirection.In, true);
            mySql.AddCmdParameter("@PIN_CODE", SqlDataType.Varchar, _PIN_CODE, SqlParaDirection.In, true);
            mySql.AddCmdParameter("@PHONE_NO_1", SqlDataType.Varchar, _PHONE_NO_1, SqlParaDirection.In, true);
            mySql.AddCmdParameter("@PHONE_NO_2", SqlDataType.Varchar, _PHONE_NO_2, SqlParaDirection.In, true);
            mySql.AddCmdParameter("@FAX_NO", SqlDataType.Varchar, _FAX_NO, SqlParaDirection.In, true);
            mySql.AddCmdParameter("@MOBILE_NO", SqlDataType.Varchar, _MOBILE_NO, SqlParaDirection.In, true);
            mySql.AddCmdParameter("@EMAIL_ID", SqlDataType.Varchar, _EMAIL_ID, SqlParaDirection.In, true);
            mySql.AddCmdParameter("@WEBSITE", SqlDataType.Varchar, _WEBSITE, SqlParaDirection.In, true);
            mySql.AddCmdParameter("@RAPNET_ID", SqlDataType.Varchar, _RAPNET_ID, SqlParaDirection.In, true);
            mySql.AddCmdParameter("@IDEX_ID", SqlDataType.Varchar, _IDEX_ID, SqlParaDirection.In, true);
            mySql.AddCmdParameter("@DIAMOND_WORLD_ID", SqlDataType.Varchar, _DIAMOND_WORLD_ID, SqlParaDirection.In, true);
            // TRANS_DATE is taken from the property as set; nothing here stamps the current time.
            mySql.AddCmdParameter("@TRANS_DATE", SqlDataType.DateTime, _TRANS_DATE, SqlParaDirection.In, true);
            // TransType is passed as the enum itself; its value 0, 1 or 2 reaches the procedure as
            // an int.
            mySql.AddCmdParameter("@AE", SqlDataType.Int , _TransType, SqlParaDirection.In, true);
            // Runs the command and reads @COMP_CODE by name, so this string must match the name
            // added as InOut above.
            object strCOMP_CODE = mySql.ExecuteCommandReturn("@COMP_CODE");
            // Committed only after the code is read; the catch below rolls back if anything
            // before this fails.
            mySql.CommitTransection(true);
            return strCOMP_CODE;
        }
        catch (Exception ex)
        {
            // Rolls back only when SqlTr holds a transaction, as the flag passes that check.
            mySql.RollBackTransection(mySql.SqlTr != null);
            // The exception goes on to the caller after the rollback.
            throw ex;
        }
    }
    #endregion Method
}
