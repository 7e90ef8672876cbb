/*
 * Sends one mail-detail record to the stored procedure sp_EMAIL_DETAIL through a SqlHelper that
 * the caller supplies. The caller fills the properties first. Submit then maps each field to a
 * procedure parameter, passes the chosen TranType as @AE and returns the value the procedure
 * writes back to @SEQ_NO.
 */
using System;
using System.Web;
using System.Data;
using MainWebsite.DataClass;
using MainWebsite.WebLib;

public class EMAIL_DETAIL
{
    public enum TranType
    {
        Insert,
        Update,
        Delete
    }

    #region Gloabal Variable Declaration
    private TranType _TransType = TranType.Insert;
    private int _SEQ_NO = 0;
    private int _MAS_SEQ = 0;
    private string _SEND_WHEN = "";
    private string _RECEIVE_WHEN = "";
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
    public int MAS_SEQ
    {
        get { return _MAS_SEQ; }
        set { _MAS_SEQ = value; }
    }
    public string SEND_WHEN
    {
        get { return _SEND_WHEN; }
        set { _SEND_WHEN = value; }
    }
    public string RECEIVE_WHEN
    {

        get { return _RECEIVE_WHEN; }
        set { _RECEIVE_WHEN = value; }
    }
    #endregion

    #region InSert/Update/Delete
    /// <summary>
    /// Runs on the helper passed in rather than creating one, so the command uses whatever
    /// connection or transaction the caller has prepared. This method begins, commits and rolls
    /// back nothing itself.
    /// </summary>
    public object Submit(ref SqlHelper SqlObj)
    {
        try
        {
            SqlObj.Prepare("sp_EMAIL_DETAIL", QueryType.StoredProcedure);

            // @SEQ_NO is InOut: SEQ_NO goes in (0 unless set), and the value the procedure writes
            // back is what Submit returns.
            SqlObj.AddCmdParameter("@SEQ_NO", SqlDataType.Int, _SEQ_NO, SqlParaDirection.InOut, true);
            SqlObj.AddCmdParameter("@MAS_SEQ", SqlDataType.Int, _MAS_SEQ, SqlParaDirection.In, true);
            SqlObj.AddCmdParameter("@SEND_WHEN", SqlDataType.Varchar, _SEND_WHEN, SqlParaDirection.In, true);
            SqlObj.AddCmdParameter("@RECEIVE_WHEN", SqlDataType.Varchar, _RECEIVE_WHEN, SqlParaDirection.In, true);
            SqlObj.AddCmdParameter("@AE", SqlDataType.Int, (int)_TransType, SqlParaDirection.In, true);

            return SqlObj.ExecuteCommandReturn("@SEQ_NO");
        }
        catch (Exception ex)
        {
            throw ex;
        }
    }
    #endregion
}
