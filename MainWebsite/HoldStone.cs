/*
 * Places and releases holds on stones, given as comma-separated packet numbers. SaveHoldStone
 * hands the hold to MainOrderStoneEntity.PopulateHoldStoneRecord and turns its pipe-separated
 * reply into an HTML message. UnHoldStone maps the requested Type onto stored ORDER_STONE order
 * types and finds the matching packets for the user. Three listed user IDs may instead match any
 * user's rows. Each found packet is then released through PopulateRecord with TransType 4. The
 * other methods run stored procedures: an automatic bulk unhold, and JSON lookups of hold
 * durations and hold types for a user.
 */
using System;
using System.Data;
using MainWebsite.WebLib;

namespace MainWebsite
{
    public class HoldStone
    {

        /// <summary>
        /// Returns an empty string when Selection is empty or the reply has four empty segments. It
        /// returns HTML when any segment has packets, "Pls Try Latter..." when the entity returns
        /// an empty string, and "FAIL" after logging any exception.
        /// </summary>
        public static string SaveHoldStone(string SelectType, string Selection, string Hold, string Narration, string HoldType, int UserId, string PartyName = "", int PartySeq = 0)
        {
            string strMsg = string.Empty;
            PribevioSqlDB SqlDB = new PribevioSqlDB();
            MainOrderStoneEntity ObjOrderStone = new MainOrderStoneEntity();

            try
            {

                if (string.IsNullOrEmpty(Selection))
                {
                    return string.Empty;
                }

                string HoldMsg = "";
                // The reply needs at least four "|"-separated segments: held packets, packets
                // already held or unavailable, packets over the hold limit, and stone details.
                // Fewer segments throw on indexing and give "FAIL". Example: "P1||P2|" yields a
                // Hold Stone line for P1 and a Hold Limit Over line for P2.
                string RetStr = ObjOrderStone.PopulateHoldStoneRecord(Selection, Hold, Narration, UserId.ToString(), HoldType, PartyName, PartySeq);

                if (RetStr != "")
                {
                    string[] StrArr = RetStr.Split('|');
                    if (StrArr[0] != "")
                    {
                        HoldMsg = HoldMsg + "<span style='display:block;width:330px;word-wrap:break-word;'>Hold Stone </span><br/><span>"
                        + " Packet No : " + StrArr[0] + "</span>";
                    }
                    if (StrArr[1] != "")
                    {
                        HoldMsg = HoldMsg + "<br/><span>The stone is already on hold or not available.</span>"
                        + "<br/><span> Packet No : " + StrArr[1] + "</span>";
                    }
                    if (StrArr[2] != "")
                    {
                        HoldMsg = HoldMsg + "<br/><span>Hold Limit Over </span><br/><span>"
                        + " Packet No : " + StrArr[2] + "</span>";
                    }
                    if (StrArr[3] != "")
                    {
                        HoldMsg = HoldMsg + "<span style='display:block;width:330px;word-wrap:break-word;'>Stone Details. :-  Packet No : " + StrArr[3] + "</span>";
                    }
                    if (StrArr[0] != "" || StrArr[1] != "" || StrArr[2] != "" || StrArr[3] != "")
                    {
                        strMsg = HoldMsg;
                    }
                }
                else
                {
                    strMsg = "Pls Try Latter...";
                }
                return strMsg;
            }
            catch (Exception ex)
            {
                ExceptionHelper.AddException(ex);
                return "FAIL";
            }
            finally
            {
                // These assignments clear only this method's own parameters and locals; the
                // caller's values are unchanged.
                SelectType = null;
                Selection = null;
                Hold = null;
                Narration = null;
                ObjOrderStone = null;
            }

        }

        //Check Auto Unhold Stones
        public static void checkunholdstone()
        {
            // Bulk release is left entirely to SP_AUTO_UNHOLD_STONE; any failure is logged and not
            // rethrown, so callers cannot tell whether it ran.
            try
            {
                PribevioSqlDB SqlDB = new PribevioSqlDB();
                SqlDB.ExecuteQuary("EXEC SP_AUTO_UNHOLD_STONE");
            }
            catch (Exception ex)
            {
                ExceptionHelper.AddException(ex);
            }
        }

        /// <summary>
        /// Returns "Success", "NOTHOLD", or an exception message. The Type string picks both the
        /// ORDER_TYPE to look up and the OrderType passed to PopulateRecord. A null Selection
        /// throws before the try block, so that exception reaches the caller instead of being
        /// turned into a message.
        /// </summary>
        public static string UnHoldStone(string Selection, int UserId, string Type = "")
        {
            PribevioSqlDB SqlDB = new PribevioSqlDB();
            MainOrderStoneEntity ObjOrderStone = new MainOrderStoneEntity();
            // Single quotes are doubled, then each comma becomes ',' so that wrapping the result
            // in IN('...') gives one quoted literal per packet. Example: "A1,B2" becomes A1','B2,
            // giving IN('A1','B2').
            string strSelection = Selection.Replace("'", "''").Replace(",", "','");
            string[] StrSelectionArr = Selection.Split(',');

            try
            {

                // For SM, only this user's SM rows are matched. The same entity object is reused,
                // with its properties overwritten for each packet before PopulateRecord.
                if (Type == "SM")
                {
                    DataTable DT = SqlDB.GetData("SELECT PACKET_NO FROM ORDER_STONE WHERE USER_ID=" + UserId + " AND PACKET_NO IN('" + strSelection + "') AND ORDER_TYPE='" + Type + "'");
                    if (DT != null && DT.Rows.Count > 0)
                    {
                        for (int i = 0; i < DT.Rows.Count; i++)
                        {
                            ObjOrderStone.OrderType = "SM";
                            ObjOrderStone.TransType = 4;
                            ObjOrderStone.UserId = UserId;
                            ObjOrderStone.PacketNo = DT.Rows[i]["PACKET_NO"].ToString();
                            ObjOrderStone.PopulateRecord();
                        }
                    }
                    else
                    {
                        // When the user has no matching rows, the three listed user IDs may
                        // release SM rows held by anyone; every other user gets "NOTHOLD". A
                        // listed ID that finds no rows at all still falls through to "Success".
                        if (UserId.ToString() == "124842" || UserId.ToString() == "10596" || UserId.ToString() == "126139")
                        {
                            DataTable DT1 = SqlDB.GetData("SELECT PACKET_NO FROM ORDER_STONE WHERE " + " PACKET_NO IN('" + strSelection + "') AND ORDER_TYPE='" + Type + "'");
                            if (DT1 != null && DT1.Rows.Count > 0)
                            {
                                for (int i = 0; i < DT1.Rows.Count; i++)
                                {
                                    ObjOrderStone.OrderType = "SM";
                                    ObjOrderStone.TransType = 4;
                                    ObjOrderStone.UserId = UserId;
                                    ObjOrderStone.PacketNo = DT1.Rows[i]["PACKET_NO"].ToString();
                                    ObjOrderStone.PopulateRecord();
                                }
                            }
                        }
                        else
                        {
                            return "NOTHOLD";
                        }
                    } 
                    DT = null;
                }
                else if (Type == "EM" || Type == "EC")
                {
                    // EM and EC each look up rows of their own type, but both release with
                    // OrderType "EM".
                    DataTable DT = SqlDB.GetData("SELECT PACKET_NO FROM ORDER_STONE WHERE USER_ID=" + UserId + " AND PACKET_NO IN('" + strSelection + "') AND ORDER_TYPE='" + Type + "'");
                    if (DT != null && DT.Rows.Count > 0)
                    {
                        for (int i = 0; i < DT.Rows.Count; i++)
                        {
                            ObjOrderStone.OrderType = "EM";
                            ObjOrderStone.TransType = 4;
                            ObjOrderStone.UserId = UserId;
                            ObjOrderStone.PacketNo = DT.Rows[i]["PACKET_NO"].ToString();
                            ObjOrderStone.PopulateRecord();
                        }
                    }
                    else
                    {
                        if (UserId.ToString() == "124842" || UserId.ToString() == "10596" || UserId.ToString() == "126139")
                        {
                            DataTable DT1 = SqlDB.GetData("SELECT PACKET_NO FROM ORDER_STONE WHERE " + " PACKET_NO IN('" + strSelection + "') AND ORDER_TYPE='" + Type + "'");
                            if (DT1 != null && DT1.Rows.Count > 0)
                            {
                                for (int i = 0; i < DT1.Rows.Count; i++)
                                {
                                    ObjOrderStone.OrderType = "EM";
                                    ObjOrderStone.TransType = 4;
                                    ObjOrderStone.UserId = UserId;
                                    ObjOrderStone.PacketNo = DT1.Rows[i]["PACKET_NO"].ToString();
                                    ObjOrderStone.PopulateRecord();
                                }
                            }
                        }
                        else
                        {
                            return "NOTHOLD";
                        }
                    }
                    DT = null;
                }
                else if (Type == "B" || Type == "J" || Type == "I" || Type == "SH" || Type == "SB" || Type == "SJ" || Type == "SX" || Type == "EH" || Type == "EB" || Type == "EJ" || Type == "EX" || Type == "CH" || Type == "CB" || Type == "CJ" || Type == "CX" || Type == "CM")
                {
                    string ReHoldType = "";
                    if (Type == "SH" || Type == "EH" || Type == "CH")
                    {
                        ReHoldType = "SELECT PACKET_NO FROM ORDER_STONE WHERE USER_ID=" + UserId + " AND PACKET_NO IN('" + strSelection + "') AND ORDER_TYPE = 'H'";
                    }
                    else if (Type == "SB" || Type == "EB" || Type == "CB" || Type == "B")
                    {
                        ReHoldType = "SELECT PACKET_NO FROM ORDER_STONE WHERE USER_ID=" + UserId + " AND PACKET_NO IN('" + strSelection + "') AND ORDER_TYPE = 'B'";
                    }
                    else if (Type == "SJ" || Type == "EJ" || Type == "CJ" || Type == "J")
                    {
                        ReHoldType = "SELECT PACKET_NO FROM ORDER_STONE WHERE USER_ID=" + UserId + " AND PACKET_NO IN('" + strSelection + "') AND ORDER_TYPE = 'J'";
                    }
                    else if (Type == "SX" || Type == "EX" || Type == "CX" || Type == "I")
                    {
                        ReHoldType = "SELECT PACKET_NO FROM ORDER_STONE WHERE USER_ID=" + UserId + " AND PACKET_NO IN('" + strSelection + "') AND ORDER_TYPE IN('I','TCO','DBJ')";
                    }
                    else
                    {
                        ReHoldType = "SELECT PACKET_NO FROM ORDER_STONE WHERE USER_ID=" + UserId + " AND PACKET_NO IN('" + strSelection + "') AND ORDER_TYPE='" + Type + "'";
                    }
                    DataTable DT = SqlDB.GetData(ReHoldType);
                    if (DT != null && DT.Rows.Count > 0)
                    {
                        for (int i = 0; i < DT.Rows.Count; i++)
                        {
                            ObjOrderStone.OrderType = Type;
                            ObjOrderStone.TransType = 4;
                            ObjOrderStone.UserId = UserId;
                            ObjOrderStone.PacketNo = DT.Rows[i]["PACKET_NO"].ToString();
                            ObjOrderStone.PopulateRecord();
                        }
                    }
                    else
                    {
                        // Same mapping as above, but without the USER_ID filter, so the three
                        // listed IDs can release another user's holds of that kind.
                        if (UserId.ToString() == "124842" || UserId.ToString() == "10596" || UserId.ToString() == "126139")
                        {
                            if (Type == "SH" || Type == "EH" || Type == "CH")
                            {
                                ReHoldType = "SELECT PACKET_NO FROM ORDER_STONE WHERE " + " PACKET_NO IN('" + strSelection + "') AND ORDER_TYPE = 'H'";
                            }
                            else if (Type == "SB" || Type == "EB" || Type == "CB" || Type == "B")
                            {
                                ReHoldType = "SELECT PACKET_NO FROM ORDER_STONE WHERE " + " PACKET_NO IN('" + strSelection + "') AND ORDER_TYPE = 'B'";
                            }
                            else if (Type == "SJ" || Type == "EJ" || Type == "CJ" || Type == "J")
                            {
                                ReHoldType = "SELECT PACKET_NO FROM ORDER_STONE WHERE " + " PACKET_NO IN('" + strSelection + "') AND ORDER_TYPE = 'J'";
                            }
                            else if (Type == "SX" || Type == "EX" || Type == "CX" || Type == "I")
                            {
                                ReHoldType = "SELECT PACKET_NO FROM ORDER_STONE WHERE " + " PACKET_NO IN('" + strSelection + "') AND ORDER_TYPE IN('I','TCO','DBJ')";
                            }
                            else
                            {
                                ReHoldType = "SELECT PACKET_NO FROM ORDER_STONE WHERE" + " PACKET_NO IN('" + strSelection + "') AND ORDER_TYPE='" + Type + "'";
                            }
                            DataTable DT1 = SqlDB.GetData(ReHoldType);
                            if (DT1 != null && DT1.Rows.Count > 0)
                            {
                                for (int i = 0; i < DT1.Rows.Count; i++)
                                {
                                    ObjOrderStone.OrderType = Type;
                                    ObjOrderStone.TransType = 4;
                                    ObjOrderStone.UserId = UserId;
                                    ObjOrderStone.PacketNo = DT1.Rows[i]["PACKET_NO"].ToString();
                                    ObjOrderStone.PopulateRecord();
                                }
                            }
                        }
                        else
                        {
                            return "NOTHOLD";
                        }
                    }
                    DT = null;
                }
                else
                {
                    // Any other Type, including the empty default, releases this user's H, TCO and
                    // DBJ rows whose hold has not yet run out. A row qualifies when the minutes
                    // since TRANS_DATE are at most HOLD_DURATION. When HOLD_DURATION is '-1', the
                    // limit becomes the minutes from TRANS_DATE to DBO.GET_CURRENT_DATE()+100.
                    // Matches are released as "UH", and this branch has no fallback for other
                    // users.
                    DataTable DT1 = SqlDB.GetData("SELECT PACKET_NO FROM ORDER_STONE WHERE USER_ID=" + UserId + " AND PACKET_NO IN('" + strSelection + "') AND ORDER_TYPE IN ('H','TCO','DBJ') AND DATEDIFF(MINUTE,CONVERT(DATETIME,TRANS_DATE,120),CONVERT(DATETIME,GETDATE(),120))<="
                                                   + "CASE WHEN HOLD_DURATION  ='-1' THEN  datediff(Minute,convert(datetime,TRANS_DATE,120),convert(datetime,DBO.GET_CURRENT_DATE()+100,120)) ELSE HOLD_DURATION END");
                    if (DT1 != null && DT1.Rows.Count > 0)
                    {
                        for (int j = 0; j < DT1.Rows.Count; j++)
                        {
                            ObjOrderStone.OrderType = "UH";
                            ObjOrderStone.TransType = 4;
                            ObjOrderStone.UserId = UserId;
                            ObjOrderStone.PacketNo = DT1.Rows[j]["PACKET_NO"].ToString();
                            ObjOrderStone.PopulateRecord();
                        }
                    }
                    else
                    {
                        return "NOTHOLD";
                    }
                    DT1 = null;
                }
                return "Success";
            }
            catch (Exception ex)
            {
                // The exception text is returned as the result, so callers must treat anything
                // other than "Success" or "NOTHOLD" as an error message.
                return ex.Message;
            }
            finally
            {
                Selection = null;
                SqlDB = null;
                ObjOrderStone = null;
                strSelection = null;
            }
        }

        //Get Hold Minutes
        public static string getHoldMinutes(string UserId)
        {
            try
            {
                PribevioSqlDB SqlDB = new PribevioSqlDB();
                // The user ID is quote-escaped and passed as the procedure's single string
                // argument. A null scalar converts to an empty string, and on failure the
                // exception message comes back in place of the JSON.
                return (Convert.ToString(SqlDB.ExecuteMyScalar("SP_GETJSON_HOLDDURATION '" + Convert.ToString(UserId).Replace("'", "''") + "'")));
            }
            catch(Exception ex)
            {
                return (ex.Message);
            }
        }
        public static string getHoldType(string UserId, string Int_StageForHold = "")
        {
            try
            {
                PribevioSqlDB SqlDB = new PribevioSqlDB();
                // A null Int_StageForHold is sent as an empty string, and both arguments are
                // quote-escaped before being placed in the EXEC text.
                return (Convert.ToString(SqlDB.ExecuteMyScalar("SP_GETJSON_HOLDTYPE '" + Convert.ToString(UserId).Replace("'", "''") + "','" + (Int_StageForHold ?? "").Replace("'", "''") + "'")));
            }
            catch (Exception ex)
            {
                return (ex.Message);
            }
        }
    }
}
