/*
 * Sends one KYC record to the stored procedure sp_USER_KYC through a SqlHelper supplied by the
 * caller. The caller sets the properties, picks an action in TransType and calls Submit. Submit
 * binds every field as a parameter, passes TransType as @AE and returns the value of
 * @USER_COMP_SEQ after execution. Submit neither creates nor disposes the helper; on failure it
 * asks that helper to roll back and then rethrows. Backing fields go straight into parameters, so
 * whatever is set before Submit is exactly what is sent.
 */
using System;
using System.Web;
using MainWebsite.WebLib;

/// <summary>
/// Summary description for USER_KYC
/// </summary>
public class USER_KYC
{
    public USER_KYC()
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
    /// Bound as InOut, but Submit never copies the output back into this field. After a call it
    /// still holds the value sent, and the caller must read Submit's return value to get what the
    /// procedure set.
    /// </summary>
    Int32 _USER_COMP_SEQ;
    public Int32 USER_COMP_SEQ
    {
        get { return _USER_COMP_SEQ; }
        set { _USER_COMP_SEQ = value; }
    }

    int _USER_SEQ;
    public int USER_SEQ
    {
        get { return _USER_SEQ; }
        set { _USER_SEQ = value; }
    }
    string _CONTACT_PERSON;
    public string CONTACT_PERSON
    {
        get { return _CONTACT_PERSON; }
        set { _CONTACT_PERSON = value; }
    }
    string _PAN_NO;
    public string PAN_NO
    {
        get { return _PAN_NO; }
        set { _PAN_NO = value; }
    }
    string _VAT_NO;
    public string VAT_NO
    {
        get { return _VAT_NO; }
        set { _VAT_NO = value; }
    }
    string _IEC_NO;
    public string IEC_NO
    {
        get { return _IEC_NO; }
        set { _IEC_NO = value; }
    }
    string _RCMC_NO;
    public string RCMC_NO
    {
        get { return _RCMC_NO; }
        set { _RCMC_NO = value; }
    }
    string _CST_NO;
    public string CST_NO
    {
        get { return _CST_NO; }
        set { _CST_NO = value; }
    }
    string _TAN_NO;
    public string TAN_NO
    {
        get { return _TAN_NO; }
        set { _TAN_NO = value; }
    }
    string _UNIQUE_IDENTITY_NO;
    public string UNIQUE_IDENTITY_NO
    {
        get { return _UNIQUE_IDENTITY_NO; }
        set { _UNIQUE_IDENTITY_NO = value; }
    }
    string _COMP_REG_NO;
    public string COMP_REG_NO
    {
        get { return _COMP_REG_NO; }
        set { _COMP_REG_NO = value; }
    }
    /// <summary>
    /// A DateTime cannot be null, so if this is never set the procedure receives DateTime.MinValue
    /// rather than a database null.
    /// </summary>
    DateTime _COMP_REG_DATE;
    public DateTime COMP_REG_DATE
    {
        get { return _COMP_REG_DATE; }
        set { _COMP_REG_DATE = value; }
    }

    string _SOCIAL_SECURITY_NO;
    public string SOCIAL_SECURITY_NO
    {
        get { return _SOCIAL_SECURITY_NO; }
        set { _SOCIAL_SECURITY_NO = value; }
    }
    string _PASSPORT_NO;
    public string PASSPORT_NO
    {
        get { return _PASSPORT_NO; }
        set { _PASSPORT_NO = value; }
    }
    string _STATUS_HOUSE;
    public string STATUS_HOUSE
    {
        get { return _STATUS_HOUSE; }
        set { _STATUS_HOUSE = value; }
    }
    string _BANKER_NAME;
    public string BANKER_NAME
    {
        get { return _BANKER_NAME; }
        set { _BANKER_NAME = value; }
    }
    string _BANKER_ADDRESS;
    public string BANKER_ADDRESS
    {
        get { return _BANKER_ADDRESS; }
        set { _BANKER_ADDRESS = value; }
    }
    string _BANKER_AC_TYPE;
    public string BANKER_AC_TYPE
    {
        get { return _BANKER_AC_TYPE; }
        set { _BANKER_AC_TYPE = value; }
    }
    string _BANKER_AC_NO;
    public string BANKER_AC_NO
    {
        get { return _BANKER_AC_NO; }
        set { _BANKER_AC_NO = value; }
    }
    string _SWIFT_CODE;
    public string SWIFT_CODE
    {
        get { return _SWIFT_CODE; }
        set { _SWIFT_CODE = value; }
    }
    string _IFS_CODE;
    public string IFS_CODE
    {
        get { return _IFS_CODE; }
        set { _IFS_CODE = value; }
    }
    /// <summary>
    /// SIGHT_HOLDER, BPP and USE_KPC are held as int but bound as SqlDataType.Bit parameters.
    /// </summary>
    int _SIGHT_HOLDER;
    public int SIGHT_HOLDER
    {
        get { return _SIGHT_HOLDER; }
        set { _SIGHT_HOLDER = value; }
    }
    int _BPP;
    public int BPP
    {
        get { return _BPP; }
        set { _BPP = value; }
    }
    int _USE_KPC;
    public int USE_KPC
    {
        get { return _USE_KPC; }
        set { _USE_KPC = value; }
    }
    string _REG_PROOF;
    public string REG_PROOF
    {
        get { return _REG_PROOF; }
        set { _REG_PROOF = value; }
    }
    string _PAN_CARD_PROOF;
    public string PAN_CARD_PROOF
    {
        get { return _PAN_CARD_PROOF; }
        set { _PAN_CARD_PROOF = value; }
    }

    string _REG_CERTI_PROOF;
    public string REG_CERTI_PROOF
    {
        get { return _REG_CERTI_PROOF; }
        set { _REG_CERTI_PROOF = value; }
    }

    string _ADDRESS_PROOF;
    public string ADDRESS_PROOF
    {
        get { return _ADDRESS_PROOF; }
        set { _ADDRESS_PROOF = value; }
    }

    #endregion

    public enum TranType
    {
        Insert = 0,
        Update = 1,
        Delete = 2
    }

    /// <summary>
    /// obj is taken by ref but never reassigned here, so the caller's own helper is used for
    /// Prepare, every parameter, execution and rollback, in that order.
    /// </summary>
    public Object Submit(ref SqlHelper obj)
    {
        try
        {
            obj.Prepare("sp_USER_KYC", QueryType.StoredProcedure);
            obj.AddCmdParameter("@USER_COMP_SEQ", SqlDataType.Int, _USER_COMP_SEQ, SqlParaDirection.InOut, true);
            obj.AddCmdParameter("@USER_SEQ", SqlDataType.Int, _USER_SEQ, SqlParaDirection.In, true);
            obj.AddCmdParameter("@CONTACT_PERSON", SqlDataType.Varchar, _CONTACT_PERSON, SqlParaDirection.In, true);
            obj.AddCmdParameter("@PAN_NO", SqlDataType.Varchar, _PAN_NO, SqlParaDirection.In, true);
            obj.AddCmdParameter("@VAT_NO", SqlDataType.Varchar, _VAT_NO, SqlParaDirection.In, true);
            obj.AddCmdParameter("@IEC_NO", SqlDataType.Varchar, _IEC_NO, SqlParaDirection.In, true);
            obj.AddCmdParameter("@RCMC_NO", SqlDataType.Varchar, _RCMC_NO, SqlParaDirection.In, true);
            obj.AddCmdParameter("@CST_NO", SqlDataType.Varchar, _CST_NO, SqlParaDirection.In, true);
            obj.AddCmdParameter("@TAN_NO", SqlDataType.Varchar, _TAN_NO, SqlParaDirection.In, true);
            obj.AddCmdParameter("@UNIQUE_IDENTITY_NO", SqlDataType.Varchar, _UNIQUE_IDENTITY_NO, SqlParaDirection.In, true);
            obj.AddCmdParameter("@COMP_REG_NO", SqlDataType.Varchar, _COMP_REG_NO, SqlParaDirection.In, true);
            obj.AddCmdParameter("@COMP_REG_DATE", SqlDataType.Date, _COMP_REG_DATE, SqlParaDirection.In, true);
            obj.AddCmdParameter("@SOCIAL_SECURITY_NO", SqlDataType.Varchar, _SOCIAL_SECURITY_NO, SqlParaDirection.In, true);
            obj.AddCmdParameter("@PASSPORT_NO", SqlDataType.Varchar, _PASSPORT_NO, SqlParaDirection.In, true);
            obj.AddCmdParameter("@STATUS_HOUSE", SqlDataType.Varchar, _STATUS_HOUSE, SqlParaDirection.In, true);
            obj.AddCmdParameter("@BANKER_NAME", SqlDataType.Varchar, _BANKER_NAME, SqlParaDirection.In, true);
            obj.AddCmdParameter("@BANKER_ADDRESS", SqlDataType.Varchar, _BANKER_ADDRESS, SqlParaDirection.In, true);
            obj.AddCmdParameter("@BANKER_AC_TYPE", SqlDataType.Varchar, _BANKER_AC_TYPE, SqlParaDirection.In, true);
            obj.AddCmdParameter("@BANKER_AC_NO", SqlDataType.Varchar, _BANKER_AC_NO, SqlParaDirection.In, true);
            obj.AddCmdParameter("@SWIFT_CODE", SqlDataType.Varchar, _SWIFT_CODE, SqlParaDirection.In, true);
            obj.AddCmdParameter("@IFS_CODE", SqlDataType.Varchar, _IFS_CODE, SqlParaDirection.In, true);
            obj.AddCmdParameter("@SIGHT_HOLDER", SqlDataType.Bit, _SIGHT_HOLDER, SqlParaDirection.In, true);
            obj.AddCmdParameter("@BPP", SqlDataType.Bit, _BPP, SqlParaDirection.In, true);
            obj.AddCmdParameter("@USE_KPC", SqlDataType.Bit, _USE_KPC, SqlParaDirection.In, true);
            obj.AddCmdParameter("@REG_PROOF", SqlDataType.Varchar, _REG_PROOF, SqlParaDirection.In, true);
            obj.AddCmdParameter("@PAN_CARD_PROOF", SqlDataType.Varchar, _PAN_CARD_PROOF, SqlParaDirection.In, true);
            obj.AddCmdParameter("@REG_CERTI_PROOF", SqlDataType.Varchar, _REG_CERTI_PROOF, SqlParaDirection.In, true);
            obj.AddCmdParameter("@ADDRESS_PROOF", SqlDataType.Varchar, _ADDRESS_PROOF, SqlParaDirection.In, true);
            obj.AddCmdParameter("@AE", SqlDataType.Int, _TransType, SqlParaDirection.In, true);
            
            // Returns an Object, not an int, so a caller wanting the sequence number must convert
            // it, for example with Convert.ToInt32 on the result.
            return obj.ExecuteCommandReturn("@USER_COMP_SEQ");
        }
        catch (Exception ex)
        {
            // Any exception, including one raised while binding a parameter before execution,
            // triggers the rollback call on the caller's helper before the exception is rethrown.
            obj.RollBackTransection(true);
            throw ex;
        }
    }
}
