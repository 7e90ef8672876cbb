/*
 * Saves one record with sp_TRANS_MAS inside its own transaction. Submit creates a private helper
 * on the web connection string, begins the transaction and adds the fields with the TranType as
 * @AE. It runs the procedure and commits, returning the @SEQ_NO output, or rolls back and rethrows
 * on failure.
 */
using System;
using System.Web;
using System.Data;
using MainWebsite.DataClass;
using MainWebsite.WebLib;

public class TRANS_MAS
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
    /// <summary>
    /// Holds only the date, so an object created at 09:45 starts with 00:00 of that day, and a time
    /// of day is sent only if TRANS_TIME is set.
    /// </summary>
    private DateTime _TRANS_TIME = DateTime.Now.Date;
    private int _USER_SEQ = 0;
    private int _USER_LOG_SEQ = 0;
    private string _TRANS_TYPE = "";
    private int _BLOCK_SEQ = 0;
    #endregion
	
	#region Access Property Rule
    public TranType TransType
    {
        get { return _TransType; }
        set { _TransType = value; }
    }
	public int SEQ_NO{
            get { return _SEQ_NO; }
			set { _SEQ_NO = value; }
	}
	public DateTime TRANS_TIME{
            get { return _TRANS_TIME; }
			set { _TRANS_TIME = value; }
	}
	public int USER_SEQ{
            get { return _USER_SEQ; }
			set { _USER_SEQ = value; }
	}
	public int USER_LOG_SEQ{
            get { return _USER_LOG_SEQ; }
			set { _USER_LOG_SEQ = value; }
	}
	public string TRANS_TYPE{
            get { return _TRANS_TYPE; }
			set { _TRANS_TYPE = value; }
	}
	public int BLOCK_SEQ{
            get { return _BLOCK_SEQ; }
			set { _BLOCK_SEQ = value; }
	}
	#endregion
	
	#region InSert/Update/Delete
    public object Submit()
    {
        // Created before the try so the catch can roll back on the same helper.
        SqlHelper SqlObj = new SqlHelper(DataContent.WebConnString);
        try
        {
            // Begun before Prepare so that the procedure call runs within the transaction.
            SqlObj.BeginTransection(true);

            SqlObj.Prepare("sp_TRANS_MAS", QueryType.StoredProcedure);

			SqlObj.AddCmdParameter("@SEQ_NO",SqlDataType.Int,_SEQ_NO,SqlParaDirection.InOut,true);
			SqlObj.AddCmdParameter("@TRANS_TIME",SqlDataType.DateTime,_TRANS_TIME,SqlParaDirection.In,true);
			SqlObj.AddCmdParameter("@USER_SEQ",SqlDataType.Int,_USER_SEQ,SqlParaDirection.In,true);
			SqlObj.AddCmdParameter("@USER_LOG_SEQ",SqlDataType.Int,_USER_LOG_SEQ,SqlParaDirection.In,true);
			SqlObj.AddCmdParameter("@TRANS_TYPE",SqlDataType.Varchar,_TRANS_TYPE,SqlParaDirection.In,true);
			SqlObj.AddCmdParameter("@BLOCK_SEQ",SqlDataType.Int,_BLOCK_SEQ,SqlParaDirection.In,true);
			SqlObj.AddCmdParameter("@AE",SqlDataType.Int,(int)_TransType,SqlParaDirection.In,true);            

            object objOutPut = SqlObj.ExecuteCommandReturn("@SEQ_NO");

            // Commits only after the procedure succeeds. If it fails, the transaction is rolled
            // back and the exception rethrown.
            SqlObj.CommitTransection(true);
            return objOutPut;
        }
        catch (Exception ex)
        {
            // The flag is true only when SqlTr has been set; a failure before the transaction was
            // assigned passes false.
            SqlObj.RollBackTransection(SqlObj.SqlTr != null);
            throw ex;
        }
    }
	#endregion
}
