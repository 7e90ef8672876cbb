/*
 * Writes one tracking record to sp_TRACK_DIAMOND. The caller passes a connection string to Submit,
 * which builds a helper on it and adds the invoice, packet, report, tracking, agent and date
 * fields with the TranType as @AE. It returns the @SEQ_NO output without opening a transaction of
 * its own. TrackDiamond, declared beside it, holds the same fields as plain auto-properties with
 * the date as a string and has no database code.
 */
using System;
using System.Web;
using System.Data;
using MainWebsite.DataClass;
using MainWebsite.WebLib;

public class TRACK_DIAMOND
{
	public enum TranType
	{
        Insert,
        Update,
        Delete
    }

	#region Gloabal Variable Declaration
	private TranType _TransType=TranType.Insert;   
	
	
	
	
	
private  int _SEQ_NO = 0;
    
private  int _USER_SEQ = 0;
    
private string _INVOICE_NO = "";
    
private string _PACKET_NO = "";
    
private string _REPORT_NO = "";
    
private string _TRACK_NO = "";
    
private string _SHIP_AGENT = "";
    
/// <summary>
/// Defaults to the date the object is created, with the time set to midnight, so an object built at
/// 15:20 holds 00:00 of that day unless TRANS_DATE is set.
/// </summary>
private DateTime _TRANS_DATE = (DateTime.Now).Date;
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
		
	public int USER_SEQ{
        get { return _USER_SEQ; }
        set { _USER_SEQ = value; }
    }
		
	public string INVOICE_NO{
        get { return _INVOICE_NO; }
        set { _INVOICE_NO = value; }
    }
		
	public string PACKET_NO{
        get { return _PACKET_NO; }
        set { _PACKET_NO = value; }
    }
		
	public string REPORT_NO{
        get { return _REPORT_NO; }
        set { _REPORT_NO = value; }
    }
		
	public string TRACK_NO{
        get { return _TRACK_NO; }
        set { _TRACK_NO = value; }
    }
		
	public string SHIP_AGENT{
        get { return _SHIP_AGENT; }
        set { _SHIP_AGENT = value; }
    }
		
	public DateTime TRANS_DATE{
        get { return _TRANS_DATE; }
        set { _TRANS_DATE = value; }
    }
		
	#endregion
	
	#region InSert/Update/Delete
    /// <summary>
    /// WebSite is used as the connection string, so the caller decides which database receives the
    /// record. The helper is local, nothing is committed or rolled back here, and exceptions are
    /// rethrown.
    /// </summary>
    public object Submit(string WebSite)
    {
        try
        {
            SqlHelper SqlObj = new SqlHelper(WebSite);

            SqlObj.Prepare("sp_TRACK_DIAMOND", QueryType.StoredProcedure);

			// SEQ_NO is Int, as in the mail and terms records, and is returned through InOut.
			SqlObj.AddCmdParameter("@SEQ_NO",SqlDataType.Int,_SEQ_NO,SqlParaDirection.InOut,true);
			SqlObj.AddCmdParameter("@USER_SEQ",SqlDataType.Int,_USER_SEQ,SqlParaDirection.In,true);
			SqlObj.AddCmdParameter("@INVOICE_NO",SqlDataType.Varchar,_INVOICE_NO,SqlParaDirection.In,true);
			SqlObj.AddCmdParameter("@PACKET_NO",SqlDataType.Varchar,_PACKET_NO,SqlParaDirection.In,true);
			SqlObj.AddCmdParameter("@REPORT_NO",SqlDataType.Varchar,_REPORT_NO,SqlParaDirection.In,true);
			SqlObj.AddCmdParameter("@TRACK_NO",SqlDataType.Varchar,_TRACK_NO,SqlParaDirection.In,true);
			SqlObj.AddCmdParameter("@SHIP_AGENT",SqlDataType.Varchar,_SHIP_AGENT,SqlParaDirection.In,true);
			// Sent as a DateTime parameter, unlike TrackDiamond.TRANS_DATE, which is a string.
			SqlObj.AddCmdParameter("@TRANS_DATE",SqlDataType.DateTime,_TRANS_DATE,SqlParaDirection.In,true);
			SqlObj.AddCmdParameter("@AE",SqlDataType.Int,(int)_TransType,SqlParaDirection.In,true);            
            
            return SqlObj.ExecuteCommandReturn("@SEQ_NO");
        }
        catch (Exception ex)
        {
            throw ex;
        }
    }
	#endregion    
}
/// <summary>
/// Has no TranType and no Submit. TRANS_DATE is a string here, so moving a value into
/// TRACK_DIAMOND.TRANS_DATE needs a parse to DateTime.
/// </summary>
public class TrackDiamond
{
    public int SEQ_NO { get; set; }

    public int USER_SEQ { get; set; }
    public string INVOICE_NO { get; set; }
    public string PACKET_NO { get; set; }
    public string REPORT_NO { get; set; }
    public string TRACK_NO { get; set; }
    public string SHIP_AGENT { get; set; }
    public string TRANS_DATE { get; set; }

}
