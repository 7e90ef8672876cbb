/*
 * Saves one terms record with sp_TERMS_MAS inside a transaction of its own. Submit opens a helper
 * on the web connection string and begins the transaction. It then adds the fields as parameters
 * with the TranType as @AE, runs the command, commits and returns the @SEQ_NO output. Any failure
 * inside the try rolls back and rethrows.
 */
using System;
using System.Web;
using System.Data;
using MainWebsite.DataClass;
using MainWebsite.WebLib;

public class TERMS_MAS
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
    private string _TERMS = "";
    /// <summary>
    /// VALUE_1 to VALUE_3 and FLAT_ADD are decimals passed unchanged as Decimal parameters, and
    /// this class does no arithmetic on them.
    /// </summary>
    private decimal _VALUE_1 = 0;
    private decimal _VALUE_2 = 0;
    private decimal _VALUE_3 = 0;
    private decimal _FLAT_ADD = 0;
    private int _DAYS = 0;
    private string _NARRATION = "";
    private int _SORT_NO = 0;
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
    public string TERMS
    {
        get { return _TERMS; }
        set { _TERMS = value; }
    }
    public decimal VALUE_1
    {
        get { return _VALUE_1; }
        set { _VALUE_1 = value; }
    }
    public decimal VALUE_2
    {
        get { return _VALUE_2; }
        set { _VALUE_2 = value; }
    }
    public decimal VALUE_3
    {
        get { return _VALUE_3; }
        set { _VALUE_3 = value; }
    }
    public decimal FLAT_ADD
    {
        get { return _FLAT_ADD; }
        set { _FLAT_ADD = value; }
    }
    public int DAYS
    {
        get { return _DAYS; }
        set { _DAYS = value; }
    }
    public string NARRATION
    {
        get { return _NARRATION; }
        set { _NARRATION = value; }
    }
    public int SORT_NO
    {
        get { return _SORT_NO; }
        set { _SORT_NO = value; }
    }
    #endregion

    #region InSert/Update/Delete
    public object Submit()
    {
        // Created before the try so the catch can still reach it for rollback. If the constructor
        // itself throws, no helper exists and the exception leaves before the try.
        SqlHelper SqlObj = new SqlHelper(DataContent.WebConnString);
        try
        {
            // Begun before Prepare so that the procedure call runs inside the transaction.
            SqlObj.BeginTransection(true);

            SqlObj.Prepare("sp_TERMS_MAS", QueryType.StoredProcedure);

            // SEQ_NO is Int and also carries the returned sequence number.
            SqlObj.AddCmdParameter("@SEQ_NO", SqlDataType.Int, _SEQ_NO, SqlParaDirection.InOut, true);
            SqlObj.AddCmdParameter("@TERMS", SqlDataType.Varchar, _TERMS, SqlParaDirection.In, true);
            SqlObj.AddCmdParameter("@VALUE_1", SqlDataType.Decimal, _VALUE_1, SqlParaDirection.In, true);
            SqlObj.AddCmdParameter("@VALUE_2", SqlDataType.Decimal, _VALUE_2, SqlParaDirection.In, true);
            SqlObj.AddCmdParameter("@VALUE_3", SqlDataType.Decimal, _VALUE_3, SqlParaDirection.In, true);
            SqlObj.AddCmdParameter("@FLAT_ADD", SqlDataType.Decimal, _FLAT_ADD, SqlParaDirection.In, true);
            // DAYS and SORT_NO are TinyInt, so values outside 0 to 255 do not fit, for example
            // a DAYS of 365.
            SqlObj.AddCmdParameter("@DAYS", SqlDataType.TinyInt, _DAYS, SqlParaDirection.In, true);
            SqlObj.AddCmdParameter("@NARRATION", SqlDataType.Varchar, _NARRATION, SqlParaDirection.In, true);
            SqlObj.AddCmdParameter("@SORT_NO", SqlDataType.TinyInt, _SORT_NO, SqlParaDirection.In, true);
            SqlObj.AddCmdParameter("@AE", SqlDataType.Int, (int)_TransType, SqlParaDirection.In, true);

            // The output is read before the commit but returned only after the commit succeeds.
            object objOutPut = SqlObj.ExecuteCommandReturn("@SEQ_NO");

            // Reached only on success. If an exception is thrown, the catch rolls the
            // transaction back and rethrows it.
            SqlObj.CommitTransection(true);
            return objOutPut;
        }
        catch (Exception ex)
        {
            // The flag is true only when SqlTr has been set, so a failure before the transaction
            // was assigned passes false.
            SqlObj.RollBackTransection(SqlObj.SqlTr != null);
            throw ex;
        }
    }
    #endregion
}
