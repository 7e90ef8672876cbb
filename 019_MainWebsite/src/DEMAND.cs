/*
 * Holds one demand record and writes it through the stored procedure SP_DEMAND inside a
 * transaction on DataContent.WebConnString. The caller sets the properties and TransType and calls
 * Submit, which sends SEQ_NO both ways, @AE and the demand's text fields, commits after reading
 * @SEQ_NO and returns it; on any exception it rolls back and rethrows.
 */
using System;
using System.Web;
using MainWebsite.WebLib;
using MainWebsite.DataClass;

public class DEMAND
{
    #region

    public enum TranType
    {
        Insert = 0,
        Update = 1,
        Delete = 2, Add = 0, Modify = 1
    }

    /// <summary>
    /// Defaults to 0, which is both Insert and Add.
    /// </summary>
    private TranType _TransType = new TranType();
    public TranType TransType
    {
        set { _TransType = value; }
        get { return _TransType; }
    }



    private int _SEQ_NO;
    public int SEQ_NO
    {
        set { _SEQ_NO = value; }
        get { return _SEQ_NO; }
    }
    private DateTime _TRANS_DATE;
    public DateTime TRANS_DATE
    {
        set { _TRANS_DATE = value; }
        get { return _TRANS_DATE; }
    }
    private string _DEMAND_TYPE;
    public string DEMAND_TYPE
    {
        set { _DEMAND_TYPE = value; }
        get { return _DEMAND_TYPE; }
    }
    private int _USER_SEQ;
    public int USER_SEQ
    {
        set { _USER_SEQ = value; }
        get { return _USER_SEQ; }
    }
    private string _FILTER_CRITERIA;
    public string FILTER_CRITERIA
    {
        set { _FILTER_CRITERIA = value; }
        get { return _FILTER_CRITERIA; }
    }
    private string _DISPLAY_CRITERIA;
    public string DISPLAY_CRITERIA
    {
        set { _DISPLAY_CRITERIA = value; }
        get { return _DISPLAY_CRITERIA; }
    }
    private string _COMMENTS;
    public string COMMENTS
    {
        set { _COMMENTS = value; }
        get { return _COMMENTS; }
    }
    /// <summary>
    /// Nullable, so null means no date set, unlike the non-nullable TRANS_DATE whose unset value is
    /// DateTime.MinValue.
    /// </summary>
    private DateTime? _VALID_DATE;
    public DateTime? VALID_DATE
    {
        set { _VALID_DATE = value; }
        get { return _VALID_DATE; }
    }
    private string _USER_NAME;
    public string USER_NAME
    {
        set { _USER_NAME = value; }
        get { return _USER_NAME; }
    }
    private string _DEMAND_NAME;
    public string DEMAND_NAME
    {
        set { _DEMAND_NAME = value; }
        get { return _DEMAND_NAME; }
    }
    private string _SEARCH_VALUE;
    public string SEARCH_VALUE
    {
        set { _SEARCH_VALUE = value; }
        get { return _SEARCH_VALUE; }
    }
    #endregion

    #region Methods

    public object Submit()
    {
        // Created before the try so the catch can roll back on it.
        SqlHelper con = new SqlHelper(DataContent.WebConnString);

        try
        {
            con.BeginTransection(true);
            con.Prepare("SP_DEMAND", QueryType.StoredProcedure);
            // InOut: the current SEQ_NO (0 on a fresh object) is sent and the procedure's value is
            // read back after execution.
            con.AddCmdParameter("@SEQ_NO", SqlDataType.Int, _SEQ_NO, SqlParaDirection.InOut, true);
            con.AddCmdParameter("@AE", SqlDataType.Int, _TransType, SqlParaDirection.In, true);
            con.AddCmdParameter("@DEMAND_TYPE", SqlDataType.Varchar, _DEMAND_TYPE, SqlParaDirection.In, true);
            con.AddCmdParameter("@USER_SEQ", SqlDataType.Int, _USER_SEQ, SqlParaDirection.In, true);
            con.AddCmdParameter("@DEMAND_NAME", SqlDataType.Varchar, _DEMAND_NAME, SqlParaDirection.In, true);
            con.AddCmdParameter("@FILTER_CRITERIA", SqlDataType.Varchar, _FILTER_CRITERIA, SqlParaDirection.In, true);
            con.AddCmdParameter("@DISPLAY_CRITERIA", SqlDataType.Varchar, _DISPLAY_CRITERIA, SqlParaDirection.In, true);
            con.AddCmdParameter("@SEARCH_VALUE", SqlDataType.Varchar, _SEARCH_VALUE, SqlParaDirection.In, true);
            con.AddCmdParameter("@COMMENTS", SqlDataType.Varchar, _COMMENTS, SqlParaDirection.In, true);
            // The output is read before the commit, and this local name hides the SEQ_NO property
            // within this method only.
            object SEQ_NO = con.ExecuteCommandReturn("@SEQ_NO");
            con.CommitTransection(true);
            return SEQ_NO;
        }
        catch (Exception ex)
        {
            // Rolls back, then rethrows so the caller still sees the failure.
            con.RollBackTransection(true);
            throw ex;
        }
    }
    #endregion
}
