/*
 * Holds one appointment's data in settable properties and writes it to the database through the
 * stored procedure sp_APPOINT_MAS, using the SqlHelper wrapper on DataContent.WebConnString. A
 * caller fills the properties, sets TransType, and then calls either Submit, which sends the
 * booking details, or AdminSubmit, which sends the approval and confirmation details to the same
 * procedure. Both methods send TransType as the integer @AE, pass SEQ_NO in both directions, and
 * return whatever the procedure leaves in @SEQ_NO. Neither method opens a transaction, so each
 * call runs as a single command.
 */
using System;
using System.Data.SqlClient;
using System.Web.Configuration;
using MainWebsite.WebLib;
using MainWebsite.DataClass;

public class APPOINT_MAS
{
    public enum TranType
    {
        Insert = 0,
        Update = 1,
        Delete = 2,
        AdminUpdate = 3, INSERT = Insert, UPDATE = Update, DELETE = Delete
    }

    private TranType _TransType = new TranType();
    private int _SEQ_NO;
    private string _COMP_NAME;
    private string _APPOINT_NAME;
    private DateTime _APPOINT_DATE;
    private DateTime _APPOINT_TIME;
    private int _USER_SEQ;
    private string _MOBILE_NO;
    private string _EMAIL_ID;
    private int _TYPE_SEQ;
    private string _SUBJECT;
    private string _CONTACT_PERSON;
    private DateTime _ENTRY_TIME;
    private string _APPROVED_TYPE;
    private DateTime _APPROVED_DATE;
    private string _APPROVED_BY;
    private string _COMMENTS;
    private DateTime _CONF_DATE;
    private DateTime _CONF_TIME;
    private string _APPOINT_TYPE;
    private string _USER_NAME;
    private string _APPOINT_ADDRESS;


    #region Property
    public TranType TransType
    {
        set { _TransType = value; }
        get { return _TransType; }
    }

    public int SEQ_NO
    {
        set { _SEQ_NO = value; }
        get { return _SEQ_NO; }
    }

    public string COMP_NAME
    {
        set { _COMP_NAME = value; }
        get { return _COMP_NAME; }
    }

    public string APPOINT_NAME
    {
        set { _APPOINT_NAME = value; }
        get { return _APPOINT_NAME; }
    }

    public DateTime APPOINT_DATE
    {
        set { _APPOINT_DATE = value; }
        get { return _APPOINT_DATE; }
    }

    public DateTime APPOINT_TIME
    {
        set { _APPOINT_TIME = value; }
        get { return _APPOINT_TIME; }
    }

    public int USER_SEQ
    {
        set { _USER_SEQ = value; }
        get { return _USER_SEQ; }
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

    public int TYPE_SEQ
    {
        set { _TYPE_SEQ = value; }
        get { return _TYPE_SEQ; }
    }

    public string SUBJECT
    {
        set { _SUBJECT = value; }
        get { return _SUBJECT; }
    }

    public string CONTACT_PERSON
    {
        set { _CONTACT_PERSON = value; }
        get { return _CONTACT_PERSON; }
    }

    public DateTime ENTRY_TIME
    {
        set { _ENTRY_TIME = value; }
        get { return _ENTRY_TIME; }
    }

    public string APPROVED_TYPE
    {
        set { _APPROVED_TYPE = value; }
        get { return _APPROVED_TYPE; }
    }

    public DateTime APPROVED_DATE
    {
        set { _APPROVED_DATE = value; }
        get { return _APPROVED_DATE; }
    }

    public string APPROVED_BY
    {
        set { _APPROVED_BY = value; }
        get { return _APPROVED_BY; }
    }

    public string COMMENTS
    {
        set { _COMMENTS = value; }
        get { return _COMMENTS; }
    }

    public DateTime CONF_DATE
    {
        set { _CONF_DATE = value; }
        get { return _CONF_DATE; }
    }

    public DateTime CONF_TIME
    {
        set { _CONF_TIME = value; }
        get { return _CONF_TIME; }
    }

    public string APPOINT_TYPE
    {
        set { _APPOINT_TYPE = value; }
        get { return _APPOINT_TYPE; }
    }

    public string USER_NAME
    {
        set { _USER_NAME = value; }
        get { return _USER_NAME; }
    }
    public string APPOINT_ADDRESS
    {
        set { _APPOINT_ADDRESS = value; }
        get { return _APPOINT_ADDRESS; }
    }


    #endregion Property

    #region Method

    public object Submit()
    {
        try
        {
            SqlHelper mySql = new SqlHelper(DataContent.WebConnString);
            mySql.Prepare("sp_APPOINT_MAS", QueryType.StoredProcedure);
            // Sent InOut: the current SEQ_NO goes in (0 on a fresh object) and the value the
            // procedure sets comes back through ExecuteCommandReturn below.
            mySql.AddCmdParameter("@SEQ_NO", SqlDataType.Int , _SEQ_NO, SqlParaDirection.InOut, true);
            mySql.AddCmdParameter("@COMP_NAME", SqlDataType.Varchar, _COMP_NAME, SqlParaDirection.In, true);
            mySql.AddCmdParameter("@APPOINT_NAME", SqlDataType.Varchar, _APPOINT_NAME, SqlParaDirection.In, true);
            // Sends the APPOINT_DATE property, or today's date when none has been set on the
            // object.
            mySql.AddCmdParameter("@APPOINT_DATE", SqlDataType.Date , _APPOINT_DATE == DateTime.MinValue ? DateTime.Now.Date : _APPOINT_DATE.Date, SqlParaDirection.In, true);
            // Unlike APPOINT_DATE above, the time has no fallback, so an unset property is sent as
            // DateTime.MinValue.
            mySql.AddCmdParameter("@APPOINT_TIME", SqlDataType.DateTime, _APPOINT_TIME, SqlParaDirection.In, true);
            mySql.AddCmdParameter("@USER_SEQ", SqlDataType.Int , _USER_SEQ, SqlParaDirection.In, true);
            mySql.AddCmdParameter("@MOBILE_NO", SqlDataType.Varchar, _MOBILE_NO, SqlParaDirection.In, true);
            mySql.AddCmdParameter("@EMAIL_ID", SqlDataType.Varchar, _EMAIL_ID, SqlParaDirection.In, true);
            // The property is an int but the parameter is declared SmallInt, so values should stay
            // within -32768 to 32767.
            mySql.AddCmdParameter("@TYPE_SEQ", SqlDataType.SmallInt , _TYPE_SEQ, SqlParaDirection.In, true);
            mySql.AddCmdParameter("@SUBJECT", SqlDataType.Varchar, _SUBJECT, SqlParaDirection.In, true);
            mySql.AddCmdParameter("@CONTACT_PERSON", SqlDataType.Varchar, _CONTACT_PERSON, SqlParaDirection.In, true);
            mySql.AddCmdParameter("@ENTRY_TIME", SqlDataType.DateTime , _ENTRY_TIME, SqlParaDirection.In, true);
            mySql.AddCmdParameter("@APPOINT_ADDRESS", SqlDataType.Varchar, _APPOINT_ADDRESS, SqlParaDirection.In, true);
            mySql.AddCmdParameter("@AE", SqlDataType.Int , _TransType, SqlParaDirection.In, true);
            // Executes the prepared command and reads the named output parameter, so the string
            // passed here must match the name given to the InOut parameter above.
            object strSEQ_NO = mySql.ExecuteCommandReturn("@SEQ_NO");
            return strSEQ_NO;
        }
        catch (Exception ex)
        {
            // Any failure from SqlHelper or the procedure reaches the caller; there is no
            // transaction to roll back here.
            throw ex;
        }
    }


    public object AdminSubmit()
    {
        try
        {
            SqlHelper mySql = new SqlHelper(DataContent.WebConnString);
            mySql.Prepare("sp_APPOINT_MAS", QueryType.StoredProcedure);
            mySql.AddCmdParameter("@SEQ_NO", SqlDataType.Int, _SEQ_NO, SqlParaDirection.InOut, true);
            mySql.AddCmdParameter("@APPROVED_TYPE", SqlDataType.Varchar, _APPROVED_TYPE, SqlParaDirection.In, true);
            mySql.AddCmdParameter("@APPROVED_BY", SqlDataType.Varchar, _APPROVED_BY, SqlParaDirection.In, true);
            mySql.AddCmdParameter("@COMMENTS", SqlDataType.Varchar, _COMMENTS, SqlParaDirection.In, true);
            // No MinValue fallback or .Date truncation is applied here, in contrast with
            // APPOINT_DATE in Submit; the value goes as set.
            mySql.AddCmdParameter("@CONF_DATE", SqlDataType.Date, _CONF_DATE, SqlParaDirection.In, true);
            mySql.AddCmdParameter("@CONF_TIME", SqlDataType.DateTime, _CONF_TIME, SqlParaDirection.In, true);
            mySql.AddCmdParameter("@AE", SqlDataType.Int, _TransType, SqlParaDirection.In, true);
            object strSEQ_NO = mySql.ExecuteCommandReturn("@SEQ_NO");
            return strSEQ_NO;
        }
        catch (Exception ex)
        {
            throw ex;
        }
    }
    #endregion Method
}
