/*
 * Carries the posted credentials, action and stone number, and runs the two lookups FineUtility
 * needs. CheckUser and CheckPacket both build SELECT text with EscapeSql applied to each value,
 * run it through PribevioSqlDB.GetData, and return the resulting DataTable unchanged.
 */
using MainWebsite;
using System;
using System.Data;
using System.Web;
public class UtilityMember
{
    public string UserName { get; set; }
    public string Password { get; set; }
    public string ActionType { get; set; }
    public string StoneNo { get; set; }

    public DataTable CheckUser(string UserName, string Password)
    {
        PribevioSqlDB ObjPRIBEVIO = new PribevioSqlDB();
        string strQuery = "";
        strQuery = "SELECT USER_ID FROM USER_MAS WHERE USER_NAME='" + EscapeSql(UserName) + "' AND PASSWORD='" + EscapeSql(Password) + "'";
        DataTable DT = ObjPRIBEVIO.GetData(strQuery);
        return DT;
    }

    public DataTable CheckPacket(string Packet)
    {
        PribevioSqlDB ObjPRIBEVIO = new PribevioSqlDB();
        string strQuery = "";
        // A packet counts only if it has STATUS=1 and a STAGE other than 'M'.
        strQuery = "SELECT PACKET_NO FROM STOCK WHERE STATUS=1 AND STAGE <>'M' AND PACKET_NO='" + EscapeSql(Packet) + "'";
        DataTable DT = ObjPRIBEVIO.GetData(strQuery);
        return DT;
    }

    private static string EscapeSql(string value)
    {
        // Each quote is doubled, so O'Neil becomes O''Neil, and null stays null.
        return value == null ? null : value.Replace("'", "''");
    }
}
