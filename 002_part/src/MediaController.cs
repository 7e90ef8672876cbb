/*
 * Returns the media rows for a packet number through a POST action, after checking a user name and
 * password against a user table. The action checks its input in a fixed order, calls CheckUser and
 * then MediaPacket, and turns each returned row into a MEDIA_RESPONSE. Media is both the request
 * body and the holder of the query helpers, which pass string inputs through SqlText. Every path
 * returns a non-empty list, and each failure is one entry with empty fields and a status in MSG.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.Http;

using System.Data.Common;
using System.Data.SqlClient;
using System.Net.Http;

public class MediaController : ApiController
{
    /// <summary>
    /// A request that lacks both credentials and a packet number gets the credentials message,
    /// because that check runs first. The database is queried only when all three values are
    /// present.
    /// </summary>
    [HttpPost]
    public List<MEDIA_RESPONSE> GETMEDIA([FromBody] Media ObjUM)
    {
        List<MEDIA_RESPONSE> MEDIA_LIST_INFO = new List<MEDIA_RESPONSE>();
        try
        {
            if (!string.IsNullOrEmpty(ObjUM.UserName) && !string.IsNullOrEmpty(ObjUM.Password))
            {

                if (!string.IsNullOrEmpty(ObjUM.PACKET_NO))
                {

                    // Any returned row counts as a valid login; the USER_ID value is never read.
                    System.Data.DataTable Da = ObjUM.CheckUser(ObjUM.UserName, ObjUM.Password);




                    if (Da != null && Da.Rows.Count > 0)
                    {
                        MainWebsite.MainOrderStoneEntity objMos = new MainWebsite.MainOrderStoneEntity();
                        DataTable DT = ObjUM.MediaPacket(ObjUM.PACKET_NO, ObjUM.MEDIA_TYPE);
                        if (DT != null && DT.Rows.Count > 0)
                        {
                            // Each row reads the VPACKET_NO and MEDIA_LIST columns. If a column is
                            // missing, the indexer throws and the request ends in the catch as
                            // "FAIL".
                            for (int i = 0; i < DT.Rows.Count; i++)
                            {
                                MEDIA_RESPONSE MEDIA_LIST = new MEDIA_RESPONSE();
                                MEDIA_LIST.PACKET_NO = DT.Rows[i]["VPACKET_NO"].ToString();
                                MEDIA_LIST.MEDIA_TYPE = DT.Rows[i]["MEDIA_LIST"].ToString();
                                MEDIA_LIST.MSG = "SUCCESS";
                                MEDIA_LIST_INFO.Add(MEDIA_LIST);
                            }
                        }
                        else
                        {
                            MEDIA_RESPONSE MEDIA_INFO = new MEDIA_RESPONSE();
                            MEDIA_INFO.PACKET_NO = "";
                            MEDIA_INFO.MEDIA_TYPE = "";
                            MEDIA_INFO.MSG = "NO-DATA";
                            MEDIA_LIST_INFO.Add(MEDIA_INFO);

                            return MEDIA_LIST_INFO;
                        }
                        return MEDIA_LIST_INFO;
                    }
                    else
                    {
                        MEDIA_RESPONSE MEDIA_INFO = new MEDIA_RESPONSE();
                        MEDIA_INFO.PACKET_NO = "";
                        MEDIA_INFO.MEDIA_TYPE = "";
                        MEDIA_INFO.MSG = "Invalid Credential";
                        MEDIA_LIST_INFO.Add(MEDIA_INFO);

                        return MEDIA_LIST_INFO;
                    }
                }
                else
                {
                    MEDIA_RESPONSE MEDIA_INFO = new MEDIA_RESPONSE();
                    MEDIA_INFO.PACKET_NO = "";
                    MEDIA_INFO.MEDIA_TYPE = "";
                    MEDIA_INFO.MSG = "NOT VALID PACKET NO";
                    MEDIA_LIST_INFO.Add(MEDIA_INFO);
                    return MEDIA_LIST_INFO;
                }

            }
            else
            {
                MEDIA_RESPONSE MEDIA_INFO = new MEDIA_RESPONSE();
                MEDIA_INFO.PACKET_NO = "";
                MEDIA_INFO.MEDIA_TYPE = "";
                MEDIA_INFO.MSG = "Enter Login Credential Details.";
                MEDIA_LIST_INFO.Add(MEDIA_INFO);
                return MEDIA_LIST_INFO;
            }
        }
        catch (Exception ex)
        {
            // A null request body also ends up here, because reading ObjUM.UserName throws
            // NullReferenceException.
            MEDIA_RESPONSE MEDIA_INFO = new MEDIA_RESPONSE();
            MEDIA_INFO.PACKET_NO = "";
            MEDIA_INFO.MEDIA_TYPE = "";
            MEDIA_INFO.MSG = "FAIL";
            MEDIA_LIST_INFO.Add(MEDIA_INFO);
            return MEDIA_LIST_INFO;
        }



    }
}

public class Media
{
    public string UserName { get; set; }
    public string Password { get; set; }
    public string PACKET_NO { get; set; }
    public string MEDIA_TYPE { get; set; }

    public DataTable CheckUser(string UserName, string Password)
    {
        MainWebsite.PribevioSqlDB objsql = new MainWebsite.PribevioSqlDB();
        string strSqlEmp = "SELECT USER_ID FROM USER_MAS WHERE USER_NAME='" + SqlText(UserName) + "' AND PASSWORD='" + SqlText(Password) + "'";
        DataTable Da = objsql.GetData(strSqlEmp);
        return Da;
    }

    public DataTable MediaPacket(string PACKET_NO, string MEDIA_TYPE)
    {
        MainWebsite.Entity.SoftSqlDb objsql = new MainWebsite.Entity.SoftSqlDb();

        // For packet A1, type IMG gives "[dbo].[GET_PACKET_MEDIA_NEW] 'A1','IMG'". An empty or
        // null type gives "[dbo].[GET_PACKET_MEDIA_NEW] 'A1',@MEDIA_TYPE=NULL".
        string Param = string.IsNullOrEmpty(MEDIA_TYPE) ? "@MEDIA_TYPE=NULL" : "'" + SqlText(MEDIA_TYPE) + "'";
        string str = "[dbo].[GET_PACKET_MEDIA_NEW] '" + SqlText(PACKET_NO) + "'," + Param + "";
        DataTable Dt = objsql.GetData(str);
        return Dt;
    }

    /// <summary>
    /// Doubles each single quote so it is read as part of the quoted literal, so O'Neil becomes
    /// O''Neil. A null input stays null, and it concatenates as an empty string.
    /// </summary>
    private static string SqlText(string value)
    {
        return value == null ? null : value.Replace("'", "''");
    }
}
public class MEDIA_RESPONSE
{
    public string PACKET_NO;
    public string MEDIA_TYPE;
    public string MSG;
}
