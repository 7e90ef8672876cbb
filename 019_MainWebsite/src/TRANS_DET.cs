/*
 * Saves one detail row with sp_TRANS_DET inside its own transaction. Submit opens a helper on the
 * web connection string, begins the transaction and sends the fields with the TranType as @AE. It
 * commits only after the call succeeds and returns the @SEQ_NO output. If anything in the try
 * fails, it rolls back when a transaction was set and rethrows.
 */
using System;
using System.Web;
using System.Data;
using MainWebsite.DataClass;
using MainWebsite.WebLib;

public class TRANS_DET
{
    public TRANS_DET()
    { }

    public enum TranType
    {
        Insert,
        Update,
        Delete
    }

    #region Gloabal Variable Declaration
    private TranType _TransType = TranType.Insert;
    private int _SEQ_NO = 0;
    private int _TRANS_SEQ = 0;
    private string _REPORT_NO = "";
    private string _STAGE = "";
    private string _INT_STAGE = "";
    /// <summary>
    /// DISC_PER and NET_RATE are held as doubles but are passed as Decimal parameters.
    /// </summary>
    private double _DISC_PER = 0;
    private double _NET_RATE = 0;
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
	public int TRANS_SEQ{
            get { return _TRANS_SEQ; }
			set { _TRANS_SEQ = value; }
	}
	public string REPORT_NO{
            get { return _REPORT_NO; }
			set { _REPORT_NO = value; }
	}
	public string STAGE{
            get { return _STAGE; }
			set { _STAGE = value; }
	}
	public string INT_STAGE{
            get { return _INT_STAGE; }
			set { _INT_STAGE = value; }
	}
	public double DISC_PER{
            get { return _DISC_PER; }
			set { _DISC_PER = value; }
	}
	public double NET_RATE{
            get { return _NET_RATE; }
			set { _NET_RATE = value; }
	}
	#endregion
	
	#region InSert/Update/Delete
    public object Submit()
    {
        // Created before the try so the catch can use the same helper to roll back.
        SqlHelper SqlObj = new SqlHelper(DataContent.WebConnString);
        try
        {
            SqlObj.BeginTransection(true);

            SqlObj.Prepare("sp_TRANS_DET", QueryType.StoredProcedure);

			SqlObj.AddCmdParameter("@SEQ_NO",SqlDataType.Int,_SEQ_NO,SqlParaDirection.InOut,true);
			SqlObj.AddCmdParameter("@TRANS_SEQ",SqlDataType.Int,_TRANS_SEQ,SqlParaDirection.In,true);
			SqlObj.AddCmdParameter("@REPORT_NO",SqlDataType.Varchar,_REPORT_NO,SqlParaDirection.In,true);
			SqlObj.AddCmdParameter("@STAGE",SqlDataType.Varchar,_STAGE,SqlParaDirection.In,true);
			SqlObj.AddCmdParameter("@INT_STAGE",SqlDataType.Varchar,_INT_STAGE,SqlParaDirection.In,true);
			SqlObj.AddCmdParameter("@DISC_PER",SqlDataType.Decimal,_DISC_PER,SqlParaDirection.In,true);
			SqlObj.AddCmdParameter("@NET_RATE",SqlDataType.Decimal,_NET_RATE,SqlParaDirection.In,true);
			SqlObj.AddCmdParameter("@AE",SqlDataType.Int,(int)_TransType,SqlParaDirection.In,true);            

            // Read before the commit, and returned only once the commit has succeeded.
            object objOutPut = SqlObj.ExecuteCommandReturn("@SEQ_NO");

            SqlObj.CommitTransection(true);
            return objOutPut;
        }
        catch (Exception ex)
        {
            // Passes true only when SqlTr has been set, that is, when the transaction was actually
            // begun.
            SqlObj.RollBackTransection(SqlObj.SqlTr != null);
            throw ex;
        }
    }
	#endregion
}
