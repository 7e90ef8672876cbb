/*
 * Serves two POST actions for a CRM member. Each first looks the user up through
 * CRMMember.CheckUser. It then passes the packet list either to BuyBidAndQuote.saveBuy or to
 * MainOrderStoneEntity.PopulateHoldStoneRecord, and turns the returned pipe-separated string into
 * an ApiResponse. ApiResponse starts with every field empty, so a branch that sets nothing returns
 * "" or 0.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Web.Http;
using MainWebsite;
using System.Data;
using MainWebsite.WebLib;

public class CRMController : ApiController
{
    // GET api/<controller>
    public IEnumerable<string> Get()
    {
        return new string[] { "value1", "value2" };
    }

    // GET api/<controller>/5
    public string Get(int id)
    {
        return "value";
    }

    // POST api/<controller>
    [HttpPost]
    public ApiResponse CRMConfirm([FromBody] CRMMember objCRM)
    {
        ApiResponse objresp = new ApiResponse();

        try
        {
            // A null or empty table means no USER_MAS row with STATUS=1 matched, which both
            // actions report as INVALID_USER.
            DataTable dt = objCRM.CheckUser(objCRM.UserId);
            if (dt != null && dt.Rows.Count > 0)
            {
                MainOrderStoneEntity MOrder = new MainOrderStoneEntity();
                // The user id passed on is the one read back from the database row, converted to
                // int, not the posted value.
                string sMsg = BuyBidAndQuote.saveBuy(Convert.ToInt32(dt.Rows[0]["USER_ID"]), objCRM.Packetlist, objCRM.CompanyName, objCRM.Remark, true, "");
                // These three results are copied into Msg unchanged, so the caller sees FAIL,
                // TRYLATER or an empty Msg.
                if (sMsg == "FAIL" || sMsg == "TRYLATER" || sMsg == "")
                {
                    objresp.Msg = sMsg;
                }
                else if (sMsg.IndexOf('|') != -1)
                {
                    // Because sMsg contains a pipe, Split yields at least two parts, so srtOut[1]
                    // below exists. For "A|B", AvailableStone becomes "A" and Msg "done". For
                    // "|B", NotAvailable becomes "B" and Msg stays empty. For "FAIL|", nothing is
                    // set.
                    string[] srtOut = sMsg.Split(new char[] { '|' });
                    if (srtOut.Length > 0 && srtOut[0] != "" && srtOut[0] != "FAIL")
                    {
                        objresp.AvailableStone += srtOut[0];
                        objresp.Msg = "done";
                    }
                    else if (srtOut[1] != "")
                    {
                        objresp.NotAvailable = srtOut[1];
                    }
                }
                else
                {
                    objresp.Msg = "done";
                }
            }
            else
            {
                objresp.Msg = "INVALID_USER";
            }
            return objresp;
        }
        catch (Exception ex)
        {
            ExceptionHelper.AddException(ex);
            // Any exception, including a failed conversion of USER_ID, is logged and reported as
            // INVALID_USER.
            objresp.Msg = "INVALID_USER";
            return objresp;
        }
    }

    [HttpPost]
    public ApiResponse CRMHold([FromBody] CRMMember objCRM)
    {
        ApiResponse objresp = new ApiResponse();

        try
        {
            DataTable dt = objCRM.CheckUser(objCRM.UserId);
            if (dt != null && dt.Rows.Count > 0)
            {
                MainOrderStoneEntity MOrder = new MainOrderStoneEntity();
                // The hold result is split on the pipe, and a non-empty first part counts as
                // success with Msg "done".
                string sMsg = MOrder.PopulateHoldStoneRecord(objCRM.Packetlist, objCRM.Hold_Duration, objCRM.Remark, Convert.ToString(dt.Rows[0]["USER_ID"]), "H", "", 0);
                string[] str = sMsg.Split('|');
                if (str[0] != "")
                {
                    objresp.AvailableStone = str[0];
                    objresp.Msg = "done";
                }
                else
                {
                    objresp.NotAvailable = str[1];
                    objresp.Msg = "Stone is not avliable for hold.";
                }
            }
            else
            {
                objresp.Msg = "INVALID_USER";
            }
            return objresp;
        }
        catch (Exception ex)
        {
            ExceptionHelper.AddException(ex);
            // Unlike CRMConfirm, an exception here is reported as FAIL.
            objresp.Msg = "FAIL";
            return objresp;
        }
    }
}

public class CRMMember
{
    public int UserId { get; set; }
    public string Email { get; set; }
    public string Packetlist { get; set; }
    public string CompanyName { get; set; }
    public string Remark { get; set; }
    public string Hold_Duration { get; set; }

    public DataTable CheckUser(int UserSeq)
    {
        PribevioSqlDB pribevioDb = new PribevioSqlDB();
        // The query is built from the UserId property, and only rows with STATUS=1 are returned.
        string sql = "SELECT USER_ID FROM USER_MAS WHERE USER_ID=" + UserId + " AND STATUS=1";
        DataTable dt = pribevioDb.GetData(sql);
        return dt;
    }
}

public class ApiResponse
{
    public ApiResponse()
    {
        AvailableStone = "";
        NotAvailable = "";
        BusyStone = "";
        BlockSeq = 0;
        Msg = "";
        MemoStone = "";
    }

    public string AvailableStone { get; set; }
    public string NotAvailable { get; set; }
    public string BusyStone { get; set; }
    public int BlockSeq { get; set; }
    public string Msg { get; set; }
    public string MemoStone { get; set; }
}
