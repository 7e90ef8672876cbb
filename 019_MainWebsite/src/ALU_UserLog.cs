/*
 * Writes one activity row per call through the stored procedure SP_USER_LOG_DETAIL. A caller fills
 * Narration and Search on a UserLog_Detail, then calls User_LogDetail with an action flag. That
 * call also sets Action_Type, SessionId and UserId, so those properties reflect the latest call.
 * One overload takes the log and user ids from the ASP.NET session and the other from its
 * arguments; exceptions inside either call are handed to ExceptionHelper.AddException and not
 * rethrown. UserLogEntities only carries values for other code.
 */
using MainWebsite;
using System;
using System.Data.Common;
using System.Web;
using System.Web.SessionState;
using MainWebsite.WebLib;

/// <summary>
/// Summary description for UserLogDetail
/// </summary>
public class UserLog_Detail
{

    string _Narration;
    int _UserID;
    long _Session_Id;
    string _Action_Type;
    string _Search;
    public string Narration
    {
        get { return _Narration; }
        set { _Narration = value;}
    }
    public string Action_Type
    {
        get { return _Action_Type; }
        set { _Action_Type = value;}
    }
    public string Search
    {
        get { return _Search; }
        set { _Search = value;}
    }
    public int UserId
    {
        get { return _UserID; }
        set { _UserID = value;}
    }
    public long SessionId
    {
        get { return _Session_Id; }
        set { _Session_Id =value;}
    }

    /// <summary>
    /// Session-based overload; it needs a current HttpContext with session state, and without one
    /// the resulting exception is caught and only recorded.
    /// </summary>
    public void User_LogDetail(string Flag)
    {
        PribevioSqlDB objPribevio = new PribevioSqlDB();
        try
        {
            Action_Type = Flag;
            // A missing "LOG_ID" or "USER_ID" key yields null, which Convert turns into 0, so the
            // row is written with id 0 instead of failing.
            SessionId = Convert.ToInt64(HttpContext.Current.Session["LOG_ID"]);
            UserId = Convert.ToInt32(HttpContext.Current.Session["USER_ID"]);

            objPribevio.Prepare("SP_USER_LOG_DETAIL", CType.StoredProcedure);
            objPribevio.AddCmdParameter("@NARRATION", DType.Varchar, Narration, ParaDirection.In, false);
            objPribevio.AddCmdParameter("@ACTION_TYPE", DType.Varchar, Action_Type, ParaDirection.In, true);
            objPribevio.AddCmdParameter("@SEARCH", DType.Varchar, Search, ParaDirection.In, true);
            objPribevio.AddCmdParameter("@USER_ID", DType.Int, UserId, ParaDirection.In, false);
            objPribevio.AddCmdParameter("@SESSION_ID", DType.Int, SessionId, ParaDirection.In, true);
            objPribevio.ExecuteCommand();
        }
        catch (Exception ex)
        {
            // Failure is recorded and swallowed, so the method returns normally either way and
            // gives the caller no sign of success or failure.
            ExceptionHelper.AddException(ex);
        }
    }

    /// <summary>
    /// Same procedure call with ids supplied by the caller. User_ID is a string: null converts to
    /// 0, and a non-numeric value throws FormatException at conversion, which the catch records
    /// before Prepare is ever reached.
    /// </summary>
    public void User_LogDetail(string Flag, string User_ID, long Log_ID)
    {
        PribevioSqlDB objPribevio = new PribevioSqlDB();
        try
        {
            Action_Type = Flag;
            SessionId = Convert.ToInt64(Log_ID);
            UserId = Convert.ToInt32(User_ID);
            
            objPribevio.Prepare("SP_USER_LOG_DETAIL", CType.StoredProcedure);
            objPribevio.AddCmdParameter("@NARRATION", DType.Varchar, Narration, ParaDirection.In, false);
            objPribevio.AddCmdParameter("@ACTION_TYPE", DType.Varchar, Action_Type, ParaDirection.In, true);
            objPribevio.AddCmdParameter("@SEARCH", DType.Varchar, Search, ParaDirection.In, true);
            objPribevio.AddCmdParameter("@USER_ID", DType.Int, UserId, ParaDirection.In, false);
            objPribevio.AddCmdParameter("@SESSION_ID", DType.Int, SessionId, ParaDirection.In, true);
            objPribevio.ExecuteCommand();
        }
        catch (Exception ex)
        {
            ExceptionHelper.AddException(ex);
        }
    }
}


/// <summary>
/// Plain holder for a log record's user id, serial number, type, IP address and location; it has no
/// behaviour, and nothing here fills it.
/// </summary>
public class UserLogEntities
{
    long _UserID;
    long _SrNo;
    string _LogType;
    string _IpAddress;
    string _City;
    string _State;
    string _Country;

    public string City
    {
        get { return _City; }
        set { _City = value; }
    }
    public string State
    {
        get { return _State; }
        set { _State = value; }
    }
    public string Country
    {
        get { return _Country; }
        set { _Country = value; }
    }
    public string LogType
    {
        get { return _LogType; }
        set { _LogType = value; }
    }
    public string IpAddress
    {
        get { return _IpAddress; }
        set { _IpAddress = value; }
    }
    public long UserId
    {
        get { return _UserID; }
        set { _UserID = value; }
    }
    public long SrNo
    {
        get { return _SrNo; }
        set { _SrNo = value; }
    }
}
