/*
 * Exposes an API controller whose one working action, check_status_on_web, calls
 * SP_CHECK_STATUS_ON_WEB with the packet number, party sequence and process taken from the posted
 * WebStatus. It copies each returned row into a new WebStatus holding PACKET_NO, ACTUAL_STATUS,
 * Stage and Int_stage. The other actions return fixed strings or do nothing.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Web.Http;
using MainWebsite;
using System.Data;

public class SoftwareController : ApiController
{
    // GET api/<controller>
    public IEnumerable<string> Get()
    {
        return new string[] { "value1", "value2" };
    }

    [HttpPost]
    public List<WebStatus> check_status_on_web([FromBody] WebStatus ObjWS)
    {
        List<WebStatus> ListWS = new List<WebStatus>();

        PribevioSqlDB fRdr = new PribevioSqlDB();
        // Null text becomes "" and single quotes are doubled, so a PACKET_NO of A'B is sent as
        // 'A''B'; PARTY_SEQ is an int and goes in as digits.
        System.Data.SqlClient.SqlDataReader rdrData = fRdr.ExecuteMyReader("SP_CHECK_STATUS_ON_WEB '" + (ObjWS.PACKET_NO ?? "").Replace("'", "''") + "'," + ObjWS.PARTY_SEQ + ",'" + (ObjWS.PROCESS ?? "").Replace("'", "''") + "'");

        while (rdrData.Read())
        {
            // After Read returns true, HasRows is also true, so every row read is added.
            if (rdrData.HasRows)
            {
                WebStatus ObjStatus = new WebStatus();
                // Convert.ToString turns a DBNull column into an empty string.
                ObjStatus.PACKET_NO = Convert.ToString(rdrData.GetValue(rdrData.GetOrdinal("PACKET_NO")));
                ObjStatus.ACTUAL_STATUS = Convert.ToString(rdrData.GetValue(rdrData.GetOrdinal("ACTUAL_STATUS")));
                ObjStatus.Stage = Convert.ToString(rdrData.GetValue(rdrData.GetOrdinal("STAGE")));
                ObjStatus.Int_stage = Convert.ToString(rdrData.GetValue(rdrData.GetOrdinal("INT_STAGE")));
                ListWS.Add(ObjStatus);
            }
        }
        // The reader is closed once all rows are copied, and an empty list is returned when no
        // rows came back.
        rdrData.Close();
        rdrData.Dispose();
        return ListWS;
    }

    // GET api/<controller>/5
    public string Get(int id)
    {
        return "value";
    }

    // POST api/<controller>
    public void Post([FromBody]string value)
    {
    }

    // PUT api/<controller>/5
    public void Put(int id, [FromBody]string value)
    {
    }

    // DELETE api/<controller>/5
    public void Delete(int id)
    {
    }
}

public class WebStatus
{
    public string PACKET_NO { get; set; }
    public int PARTY_SEQ { get; set; }
    public string SALESMAN_SEQ { get; set; }
    public string PROCESS { get; set; }
    public string Stage { get; set; }
    public string Int_stage { get; set; }
    public string ACTUAL_STATUS { get; set; }
}
