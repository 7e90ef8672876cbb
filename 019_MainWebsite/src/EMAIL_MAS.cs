/*
 * Holds the settings of a mail account and writes them to sp_EMAIL_MAS in one of two parameter
 * layouts. Submit sends the SEQ_NO/USER_SEQ set with the SMTP, IMAP and POP servers and IS_ACTIVE.
 * Submit1 sends the SRNO/USER_CODE set with USER_NAME, LOCATION, SENDER_ID, host names and STATUS,
 * and each method returns the key the procedure writes back. The shared SqlObj helper must be set
 * before Submit runs, which BeginSubmit does using the web connection string. Submit1 calls
 * BeginSubmit itself, so it starts from a new helper.
 */
using System;
using System.Web;
using System.Data;
using MainWebsite.DataClass;
using MainWebsite.WebLib;

public class EMAIL_MAS
{
    /// <summary>
    /// Public and shared by the methods below. Submit uses it without creating it, so it stays null
    /// until BeginSubmit runs or a caller assigns a helper.
    /// </summary>
    public SqlHelper SqlObj;

    /// <summary>
    /// Creates no helper, so SqlObj is still null after construction and every field holds its
    /// declared default.
    /// </summary>
    public EMAIL_MAS()
    {
    }

    public enum TranType
    {
        Insert,
        Update,
        Delete
    }

    #region Gloabal Variable Declaration
    private TranType _TransType = TranType.Insert;



    /// <summary>
    /// SEQ_NO, USER_SEQ, SMTP, IMAP, POP and IS_ACTIVE are sent only by Submit. DISPLAY_NAME,
    /// EMAIL_ID, PASSWORD, CC_EMAIL_ID, both ports and USE_SSL are sent by both methods.
    /// </summary>
    private int _SEQ_NO = 0;

    private int _USER_SEQ = 0;

    private string _DISPLAY_NAME = "";

    private string _EMAIL_ID = "";

    private string _PASSWORD = "";

    private string _CC_EMAIL_ID = "";

    private string _SMTP = "";

    private string _IMAP = "";

    private string _POP = "";

    /// <summary>
    /// Port numbers are kept as strings and sent as Varchar, so no numeric range is checked in this
    /// class.
    /// </summary>
    private string _SMTP_PORT = "";

    private string _POP_PORT = "";

    /// <summary>
    /// Held as an int but sent as a Bit parameter by both Submit methods, as IS_ACTIVE is by Submit
    /// and STATUS by Submit1.
    /// </summary>
    private int _USE_SSL = 0;

    private int _IS_ACTIVE = 0;

    private string _USER_NAME = "";

    /// <summary>
    /// USER_CODE, USER_NAME, LOCATION, SENDER_ID, SMTP_HOST_NAME, POP_HOST_NAME, STATUS and SRNO
    /// are sent only by Submit1.
    /// </summary>
    private int _USER_CODE = 0;

    private string _LOCATION = "";

    private string _SENDER_ID = "";

    private string _SMTP_HOST_NAME = "";

    private string _POP_HOST_NAME = "";

    private int _STATUS = 0;

    private int _SRNO = 0;


    public int SRNO
    {
        get { return _SRNO; }
        set { _SRNO = value; }
    }
    #endregion

    #region Access Property Rule
    public TranType TransType
    {
        get { return _TransType; }
        set { _TransType = value; }
    }
    public int SEQ_NO
    {
        get { return _SEQ_NO; }
        set { _SEQ_NO = value; }
    }
    public int USER_SEQ
    {
        get { return _USER_SEQ; }
        set { _USER_SEQ = value; }
    }
    public string DISPLAY_NAME
    {
        get { return _DISPLAY_NAME; }
        set { _DISPLAY_NAME = value; }
    }
    public string EMAIL_ID
    {
        get { return _EMAIL_ID; }
        set { _EMAIL_ID = value; }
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
    public string SMTP
    {
        get { return _SMTP; }
        set { _SMTP = value; }
    }
    public string IMAP
    {

        get { return _IMAP; }
        set { _IMAP = value; }
    }
    public string POP
    {

        get { return _POP; }
        set { _POP = value; }
    }
    public string POP_PORT
    {
        get { return _POP_PORT; }
        set { _POP_PORT = value; }
    }
    public string SMTP_PORT
    {
        get { return _SMTP_PORT; }
        set { _SMTP_PORT = value; }
    }
    public int USE_SSL
    {
        get { return _USE_SSL; }
        set { _USE_SSL = value; }
    }
    public int IS_ACTIVE
    {
        get { return _IS_ACTIVE; }
        set { _IS_ACTIVE = value; }
    }
    public string USER_NAME
    {
        get { return _USER_NAME; }
        set { _USER_NAME = value; }
    }
    public int USER_CODE
    {
        get { return _USER_CODE; }
        set { _USER_CODE = value; }
    }
    public string LOCATION
    {
        get { return _LOCATION; }
        set { _LOCATION = value; }
    }
    public string SENDER_ID
    {
        get { return _SENDER_ID; }
        set { _SENDER_ID = value; }
    }
    public string SMTP_HOST_NAME
    {
        get { return _SMTP_HOST_NAME; }
        set { _SMTP_HOST_NAME = value; }
    }
    public string POP_HOST_NAME
    {
        get { return _POP_HOST_NAME; }
        set { _POP_HOST_NAME = value; }
    }
    public int STATUS
    {
        get { return _STATUS; }
        set { _STATUS = value; }
    }

    #endregion

    #region BeginSubmit
    /// <summary>
    /// Replaces SqlObj with a new helper on DataContent.WebConnString on each call, so any helper
    /// assigned earlier is no longer held by this object. Exceptions from construction go to the
    /// caller.
    /// </summary>
    public void BeginSubmit()
    {
        try
        {
            SqlObj = new SqlHelper(DataContent.WebConnString);
        }
        catch (Exception ex)
        {
            throw ex;
        }
    }
    #endregion

    #region CommitSubmit
    public void CommitSubmit()
    {
        try
        {
        }
        catch (Exception ex)
        {
            throw ex;
        }
    }
    #endregion

    #region InSert/Update/Delete
    public object Submit()
    {
        try
        {
            SqlObj.Prepare("sp_EMAIL_MAS", QueryType.StoredProcedure);

            // SEQ_NO is sent as an Int so the full key range round-trips through this parameter.
            SqlObj.AddCmdParameter("@SEQ_NO", SqlDataType.Int, _SEQ_NO, SqlParaDirection.InOut, true);
            SqlObj.AddCmdParameter("@USER_SEQ", SqlDataType.Int, _USER_SEQ, SqlParaDirection.In, true);
            SqlObj.AddCmdParameter("@DISPLAY_NAME", SqlDataType.Varchar, _DISPLAY_NAME, SqlParaDirection.In, true);
            SqlObj.AddCmdParameter("@EMAIL_ID", SqlDataType.Varchar, _EMAIL_ID, SqlParaDirection.In, true);
            SqlObj.AddCmdParameter("@PASSWORD", SqlDataType.Varchar, _PASSWORD, SqlParaDirection.In, true);
            SqlObj.AddCmdParameter("@CC_EMAIL_ID", SqlDataType.Varchar, _CC_EMAIL_ID, SqlParaDirection.In, true);
            SqlObj.AddCmdParameter("@SMTP", SqlDataType.Varchar, _SMTP, SqlParaDirection.In, true);
            SqlObj.AddCmdParameter("@IMAP", SqlDataType.Varchar, _IMAP, SqlParaDirection.In, true);
            SqlObj.AddCmdParameter("@POP", SqlDataType.Varchar, _POP, SqlParaDirection.In, true);
            SqlObj.AddCmdParameter("@SMTP_PORT", SqlDataType.Varchar, _SMTP_PORT, SqlParaDirection.In, true);
            SqlObj.AddCmdParameter("@POP_PORT", SqlDataType.Varchar, _POP_PORT, SqlParaDirection.In, true);
            SqlObj.AddCmdParameter("@USE_SSL", SqlDataType.Bit, _USE_SSL, SqlParaDirection.In, true);
            SqlObj.AddCmdParameter("@IS_ACTIVE", SqlDataType.Bit, _IS_ACTIVE, SqlParaDirection.In, true);
            // @AE tells the procedure which action to take, so TransType = Update sends 1, and
            // Submit1 passes it the same way.
            SqlObj.AddCmdParameter("@AE", SqlDataType.Int, (int)_TransType, SqlParaDirection.In, true);

            return SqlObj.ExecuteCommandReturn("@SEQ_NO");
        }
        catch (Exception ex)
        {
            throw ex;
        }
    }
    #endregion

    #region InSert/Update/Delete
    public object Submit1()
    {
        try
        {
            BeginSubmit();

            SqlObj.Prepare("sp_EMAIL_MAS", QueryType.StoredProcedure);

            // @SRNO is InOut: SRNO goes in (0 unless set), and the value the procedure writes back
            // is what Submit1 returns.
            SqlObj.AddCmdParameter("@SRNO", SqlDataType.Int, _SRNO, SqlParaDirection.InOut, true);
            SqlObj.AddCmdParameter("@USER_CODE", SqlDataType.Int, _USER_CODE, SqlParaDirection.In, true);
            SqlObj.AddCmdParameter("@USER_NAME", SqlDataType.Varchar, _USER_NAME, SqlParaDirection.In, true);
            SqlObj.AddCmdParameter("@LOCATION", SqlDataType.Varchar, _LOCATION, SqlParaDirection.In, true);
            SqlObj.AddCmdParameter("@DISPLAY_NAME", SqlDataType.Varchar, _DISPLAY_NAME, SqlParaDirection.In, true);
            SqlObj.AddCmdParameter("@SENDER_ID", SqlDataType.Varchar, _SENDER_ID, SqlParaDirection.In, true);
            SqlObj.AddCmdParameter("@EMAIL_ID", SqlDataType.Varchar, _EMAIL_ID, SqlParaDirection.In, true);
            SqlObj.AddCmdParameter("@PASSWORD", SqlDataType.Varchar, _PASSWORD, SqlParaDirection.In, true);
            SqlObj.AddCmdParameter("@CC_EMAIL_ID", SqlDataType.Varchar, _CC_EMAIL_ID, SqlParaDirection.In, true);
            SqlObj.AddCmdParameter("@SMTP_HOST_NAME", SqlDataType.Varchar, _SMTP_HOST_NAME, SqlParaDirection.In, true);
            SqlObj.AddCmdParameter("@SMTP_PORT", SqlDataType.Varchar, _SMTP_PORT, SqlParaDirection.In, true);
            SqlObj.AddCmdParameter("@POP_HOST_NAME", SqlDataType.Varchar, _POP_HOST_NAME, SqlParaDirection.In, true);
            SqlObj.AddCmdParameter("@POP_PORT", SqlDataType.Varchar, _POP_PORT, SqlParaDirection.In, true);
            SqlObj.AddCmdParameter("@USE_SSL", SqlDataType.Bit, _USE_SSL, SqlParaDirection.In, true);
            // STATUS is sent as a Bit, and @IS_ACTIVE, which Submit sends, is not passed here.
            SqlObj.AddCmdParameter("@STATUS", SqlDataType.Bit, _STATUS, SqlParaDirection.In, true);
            SqlObj.AddCmdParameter("@AE", SqlDataType.Int, (int)_TransType, SqlParaDirection.In, true);

            return SqlObj.ExecuteCommandReturn("@SRNO");
        }
        catch (Exception ex)
        {
            throw ex;
        }
    }
    #endregion
}
