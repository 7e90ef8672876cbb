/*
 * Holds one category record and saves it through the stored procedure SP_CATEGORY_MAS inside a
 * transaction. The caller sets the properties and TransType, then calls Submit with the connection
 * value to use; Submit opens a transaction, sends every property plus @AE, reads the @SRNO output
 * and commits, while any exception triggers a rollback and is rethrown.
 */
using System;
using System.Data.SqlClient;
using System.Web.Configuration;
using MainWebsite.WebLib;
using MainWebsite.DataClass;

public class CATEGORY_MAS
{
    public enum TranType
    {
        Insert = 0,
        Update = 1,
        Delete = 2
    }

    /// <summary>
    /// Defaults to the zero member, Insert.
    /// </summary>
    private TranType _TransType = new TranType();
    private int _SRNO;
    private string _CATEGORY;
    private string _DESCRIPTION;
    private string _TYPE;
    private string _GROUP_NAME;
    private int _STATUS;
    private int _ORDER_NO;
    private string _CERTI_IMAGE;
    private string _TOOLTIP;
    private string _VALUE_1;
    private string _std_value;
    private int _SHOW_IN_SEARCH;
    private string _DISPLAY_VALUE;


    #region Property
    public TranType TransType
    {
        set { _TransType = value; }
        get { return _TransType; }
    }

    public int SRNO
    {
        set { _SRNO = value; }
        get { return _SRNO; }
    }

    public string CATEGORY
    {
        set { _CATEGORY = value; }
        get { return _CATEGORY; }
    }

    public string DESCRIPTION
    {
        set { _DESCRIPTION = value; }
        get { return _DESCRIPTION; }
    }

    public string TYPE
    {
        set { _TYPE = value; }
        get { return _TYPE; }
    }

    public string GROUP_NAME
    {
        set { _GROUP_NAME = value; }
        get { return _GROUP_NAME; }
    }

    public int STATUS
    {
        set { _STATUS = value; }
        get { return _STATUS; }
    }

    public int ORDER_NO
    {
        set { _ORDER_NO = value; }
        get { return _ORDER_NO; }
    }

    public string CERTI_IMAGE
    {
        set { _CERTI_IMAGE = value; }
        get { return _CERTI_IMAGE; }
    }

    public string TOOLTIP
    {
        set { _TOOLTIP = value; }
        get { return _TOOLTIP; }
    }

    public string VALUE_1
    {
        set { _VALUE_1 = value; }
        get { return _VALUE_1; }
    }

    public string std_value
    {
        set { _std_value = value; }
        get { return _std_value; }
    }

    public int SHOW_IN_SEARCH
    {
        set { _SHOW_IN_SEARCH = value; }
        get { return _SHOW_IN_SEARCH; }
    }

    public string DISPLAY_VALUE
    {
        set { _DISPLAY_VALUE = value; }
        get { return _DISPLAY_VALUE; }
    }


    #endregion Property

    #region Method

    /// <summary>
    /// The argument goes straight into the SqlHelper constructor where the other classes here use
    /// DataContent.WebConnString, so the caller picks the connection on each call.
    /// </summary>
    public object Submit(string WebSite)
    {
        // Created before the try so the catch can still reach it to roll back.
        SqlHelper mySql = new SqlHelper(WebSite);
        try
        {
            // Opened before the command is prepared and run, and committed only at the end, so the
            // write is undone if anything after this point throws.
            mySql.BeginTransection(true);
            mySql.Prepare("SP_CATEGORY_MAS", QueryType.StoredProcedure);
            // The field is an int but the parameter is BigInt; the current SRNO is sent in (0 on a
            // fresh object) and the procedure's value is read back as the return value.
            mySql.AddCmdParameter("@SRNO", SqlDataType.BigInt , _SRNO, SqlParaDirection.InOut, true);
            mySql.AddCmdParameter("@CATEGORY", SqlDataType.Varchar, _CATEGORY, SqlParaDirection.In, true);
            mySql.AddCmdParameter("@DESCRIPTION", SqlDataType.Varchar, _DESCRIPTION, SqlParaDirection.In, true);
            mySql.AddCmdParameter("@TYPE", SqlDataType.Varchar, _TYPE, SqlParaDirection.In, true);
            mySql.AddCmdParameter("@GROUP_NAME", SqlDataType.Varchar, _GROUP_NAME, SqlParaDirection.In, true);
            mySql.AddCmdParameter("@STATUS", SqlDataType.Int , _STATUS, SqlParaDirection.In, true);
            mySql.AddCmdParameter("@ORDER_NO", SqlDataType.Int , _ORDER_NO, SqlParaDirection.In, true);
            mySql.AddCmdParameter("@CERTI_IMAGE", SqlDataType.Varchar, _CERTI_IMAGE, SqlParaDirection.In, true);
            mySql.AddCmdParameter("@TOOLTIP", SqlDataType.Varchar, _TOOLTIP, SqlParaDirection.In, true);
            mySql.AddCmdParameter("@VALUE_1", SqlDataType.Varchar, _VALUE_1, SqlParaDirection.In, true);
            mySql.AddCmdParameter("@std_value", SqlDataType.Varchar, _std_value, SqlParaDirection.In, true);
            // The int property goes out as a Bit, so only 0 and 1 are meaningful values.
            mySql.AddCmdParameter("@SHOW_IN_SEARCH", SqlDataType.Bit , _SHOW_IN_SEARCH, SqlParaDirection.In, true);
            mySql.AddCmdParameter("@DISPLAY_VALUE", SqlDataType.Varchar, _DISPLAY_VALUE, SqlParaDirection.In, true);
            mySql.AddCmdParameter("@AE", SqlDataType.Int , _TransType, SqlParaDirection.In, true);
            object strSRNO = mySql.ExecuteCommandReturn("@SRNO");
            // Commit comes after reading @SRNO; an exception before this line rolls the
            // transaction back in the catch.
            mySql.CommitTransection(true);
            return strSRNO;
        }
        catch (Exception ex)
        {
            // The flag is whether SqlTr holds a transaction, so a rollback is requested only when
            // one exists.
            mySql.RollBackTransection(mySql.SqlTr != null);
            // Rethrows after the rollback so the caller still sees the failure.
            throw ex;
        }
    }
    #endregion Method
}
