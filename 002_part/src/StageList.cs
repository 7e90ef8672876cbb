/*
 * Provides a token-issuing login and a packet stage lookup as service operations. Token checks
 * credentials through CloudService.CRMLogin, logs the activity and always returns a CRMLoginData
 * whose MSG reports the outcome. StockList takes that token and checks it with CheckToken. It then
 * runs SP_GET_STAGE_INT_STAGE_DETAIL for one packet number and maps each row to a PacketList. Both
 * operations report problems through MSG instead of throwing, so callers must inspect MSG.
 */
using MainWebsite;
using MainWebsite.CloudService;
using MainWebsite.Entity;
using MainWebsite.WebLib;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Net.Http;
using System.Web.Http;

[System.ServiceModel.Activation.AspNetCompatibilityRequirements(RequirementsMode = System.ServiceModel.Activation.AspNetCompatibilityRequirementsMode.Allowed)]
public class StageList : IStageList
{
    public void DoWork()
    {
    }
    public CRMLoginData Token(string UserName, string Password)
    {
        CRMLoginData objresp = new CRMLoginData();
        try
        {           
            // Empty or null credentials return at once with only MSG set.
            if (UserName == "" || UserName == null || Password == "" || Password == null)
            {
                objresp.MSG = "Invalid UserName or Password";
                return objresp;
            }

            objresp = CloudService.CRMLogin(UserName, Password);

            if (objresp != null)
            {
                Track_User_Activity(Convert.ToString(objresp.TOKEN), "Login", "Token For StageList.");
                // MSG is overwritten with Success after logging, replacing whatever CRMLogin put
                // there.
                objresp.MSG = "Success";
                return objresp;
            }
            else
            {
                // A fresh object replaces the null login result, so this method never returns
                // null.
                objresp = new CRMLoginData();
                objresp.MSG = "No-Data";
                return objresp;
            }
        }
        catch (Exception ex)
        {
            ExceptionHelper.AddException(ex.InnerException);            
            // If the exception came after CRMLogin returned, objresp is that login result, so its
            // other fields are kept and only MSG becomes No-Data.
            objresp.MSG = "No-Data";
            return objresp;
        }
    }

    public PacketListArray StockList(string PacketNo, string Token)
    {
        // PKT is always set to this list, so every path returns a list and never null.
        PacketListArray objArr = new PacketListArray();
        List<PacketList> lstpacketList = new List<PacketList>();
        try {

            int USER_ID = CloudService.CheckToken(Token);

            if (USER_ID > 0)
            {
                PribevioSqlDB fdb = new PribevioSqlDB();
                // The packet number goes in as a quoted literal, with single quotes doubled and
                // null treated as empty.
                using (SqlDataReader rdrData = fdb.ExecuteMyReader("SP_GET_STAGE_INT_STAGE_DETAIL '" + (PacketNo ?? "").Replace("'", "''") + "'"))
                {                    
                    if (rdrData.HasRows)
                    {
                        while (rdrData.Read())
                        {
                            PacketList obj = new PacketList();
                            // Columns are looked up by name, so the procedure must return
                            // PACKET_NO, STAGE and INT_STAGE; Convert.ToString turns a database
                            // null into an empty string.
                            obj.PacketNo = Convert.ToString(rdrData.GetValue(rdrData.GetOrdinal("PACKET_NO")));
                            obj.Stage = Convert.ToString(rdrData.GetValue(rdrData.GetOrdinal("STAGE")));
                            obj.IntStage = Convert.ToString(rdrData.GetValue(rdrData.GetOrdinal("INT_STAGE")));
                            lstpacketList.Add(obj);
                        }
                    }
                    rdrData.Close();
                }
                // CloseCon is reached only when reading finishes; an exception skips it and goes
                // to the Fail branch.
                fdb.CloseCon();
                objArr.PKT = lstpacketList;
                objArr.MSG = "Success";
            }
            else {
                objArr.PKT = lstpacketList;
                objArr.MSG = "Please regenerate Token";
            }
        }
        catch(Exception)
        {
            objArr.PKT = lstpacketList;
            objArr.MSG = "Fail";
        }

        return objArr;
    }

    public void Track_User_Activity(string Token, string ActionType, string LogDetail)
    {
        // A log entry with IS_MAIL false is written for any nonzero id that CheckToken returns.
        int USERID = Convert.ToInt32(CloudService.CheckToken(Token));
        if (USERID != 0)
        {
            UserLogInfo UL = new UserLogInfo();
            UL.USER_ID = USERID;
            UL.IS_MAIL = false;
            UL.LOG_DETAIL = LogDetail;
            UL.ACTION_TYPE = ActionType;
            UL.TOKEN_NO = Token;
            UL.USER_LOG_INFO(UL);
        }
    }
}


/// <summary>
/// Response shape for StockList: PKT holds the matched rows, and MSG is Success, Please regenerate
/// Token or Fail.
/// </summary>
public class PacketListArray
{
    public List<PacketList> PKT { get; set; }
    public string MSG { get; set; }
}

/// <summary>
/// One row of the stage lookup, with every value held as a string.
/// </summary>
public class PacketList
{
    public string PacketNo { get; set; }
    public string Stage { get; set; }
    public string IntStage { get; set; }
}
