/*
 * Sends one owner record to sp_USER_KYC_OWNER through a SqlHelper supplied by the caller, in the
 * same sequence as USER_KYC. The caller sets the properties and TransType, then calls Submit,
 * which binds each field, passes TransType as @AE and returns @SEQ_NO after execution. On failure
 * it asks the helper to roll back and rethrows.
 */
using System;
using System.Web;
using MainWebsite.WebLib;

/// <summary>
/// Summary description for KYC
/// </summary>
public class USER_KYC_OWNER
{
    public USER_KYC_OWNER()
    {
    }


    #region Property Declaration

    TranType _TransType;
    public TranType TransType
    {
        get { return _TransType; }
        set { _TransType = value; }
    }


    /// <summary>
    /// Sent as InOut and returned by Submit, but this field keeps the value sent, so read the
    /// return value for what the procedure produced.
    /// </summary>
    int _SEQ_NO;
    public int SEQ_NO
    {
        get { return _SEQ_NO; }
        set { _SEQ_NO = value; }
    }

    int _USER_SEQ;
    public int USER_SEQ
    {
        get { return _USER_SEQ; }
        set { _USER_SEQ = value; }
    }
    string _OWNER_NAME;
    public string OWNER_NAME
    {
        get { return _OWNER_NAME; }
        set { _OWNER_NAME = value; }
    }
    string _PHONE_NO;
    public string PHONE_NO
    {
        get { return _PHONE_NO; }
        set { _PHONE_NO = value; }
    }
    string _EMAIL_ID;
    public string EMAIL_ID
    {
        get { return _EMAIL_ID; }
        set { _EMAIL_ID = value; }
    }
    string _ID_CARD;
    public string ID_CARD
    {
        get { return _ID_CARD; }
        set { _ID_CARD = value; }
    }


    #endregion

    public enum TranType
    {
        Insert = 0,
        Update = 1,
        Delete = 2
    }

    public Object Submit(ref SqlHelper obj)
    {
        try
        {
            obj.Prepare("sp_USER_KYC_OWNER", QueryType.StoredProcedure);
            obj.AddCmdParameter("@SEQ_NO", SqlDataType.Int, _SEQ_NO, SqlParaDirection.InOut, true);
            obj.AddCmdParameter("@USER_SEQ", SqlDataType.Int, _USER_SEQ, SqlParaDirection.In, true);
            obj.AddCmdParameter("@OWNER_NAME", SqlDataType.Varchar, _OWNER_NAME, SqlParaDirection.In, true);
            obj.AddCmdParameter("@PHONE_NO", SqlDataType.Varchar, _PHONE_NO, SqlParaDirection.In, true);
            obj.AddCmdParameter("@EMAIL_ID", SqlDataType.Varchar, _EMAIL_ID, SqlParaDirection.In, true);
            obj.AddCmdParameter("@ID_CARD", SqlDataType.Varchar, _ID_CARD, SqlParaDirection.In, true);
            obj.AddCmdParameter("@AE", SqlDataType.Int, _TransType, SqlParaDirection.In, true);
            
            return obj.ExecuteCommandReturn("@SEQ_NO");

        }
        catch (Exception ex)
        {
            // Rolls back through the caller's helper for any exception raised in the try, then
            // rethrows so the caller still sees the failure.
            obj.RollBackTransection(true);
            throw ex;
        }
    }
}
