/*
 * Exposes the service contract's account, stock-search and trade operations, and hands most of the
 * work to CloudService, BuyBidAndQuote, ManageStock or DataQuery. Most trade calls resolve the
 * token to a user id with CheckToken and answer "Login Again" when it is zero or below. Buy and
 * quote calls also require a rights flag of "1". Each buy, quote, hold, unhold and office call
 * first checks the STOCK table for paired packets and returns a fixed message if any are found.
 * The login calls and the stock searches record user activity through Track_User_Activity, which
 * skips the write when the token does not resolve to a user. The search calls build a readable
 * summary of the filter with GetSerachtext when the token's login entry names a phone platform.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using MainWebsite.Page_Class;
using MainWebsite;
using System.ServiceModel.Activation;
using MainWebsite.WebLib;
using System.Data;
[AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
public partial class FineRestService : IFineRestService
{
    /// <summary>
    /// Returns the user rows from CloudService.UserLogin. When at least one row comes back, the
    /// first row's TOKEN is logged as a "Login" action with a fixed mobile-site detail. An empty
    /// list or null from UserLogin is passed back unchanged, and any exception returns null.
    /// </summary>
    public List<MainWebsite.CloudService.UserData> Login(string UserName, string Password)
    {
        try
        {
            List<MainWebsite.CloudService.UserData> ret = new List<MainWebsite.CloudService.UserData>();
            // The list created above is replaced here, so the caller can still receive null if
            // UserLogin returns null.
            ret = MainWebsite.CloudService.CloudService.UserLogin(UserName, Password);

            if (ret != null && ret.Count > 0)
            {
                Track_User_Activity(Convert.ToString(ret[0].TOKEN), "Login", "Login To Mobile Site.");
                return ret;
            }
            else
                return ret;
        }
        catch (Exception ex)
        {
            ExceptionHelper.AddException(ex.InnerException);
            return null;
        }
    }
    /// <summary>
    /// Works like Login but forwards the device UDID and Source to UserLogin. Source is written
    /// into the log detail, for example Source "Android" gives "Login To Android Site.".
    /// GetFullStock later reads that detail to spot phone logins.
    /// </summary>
    public List<MainWebsite.CloudService.UserData> Login1(string UserName, string Password,string UDID, string Source)
    {
        try
        {
            List<MainWebsite.CloudService.UserData> ret = new List<MainWebsite.CloudService.UserData>();
            ret = MainWebsite.CloudService.CloudService.UserLogin(UserName, Password, UDID, Source);

            if (ret != null && ret.Count > 0)
            {
                Track_User_Activity(Convert.ToString(ret[0].TOKEN), "Login", "Login To " + Source + " Site.");
                return ret;
            }
            else
                return ret;
        }
        catch (Exception ex)
        {
            ExceptionHelper.AddException(ex.InnerException);
            // On failure the caller gets a one-element list that carries only a MESSAGE, not null,
            // so the client still receives a list it can read.
            return new List<MainWebsite.CloudService.UserData> { 
                new MainWebsite.CloudService.UserData{
                    MESSAGE = "Please check Username Password"
                }
            };
        }
    }
    /// <summary>
    /// Writes one USER_LOG_INFO entry for the user behind Token. When CheckToken returns 0, nothing
    /// is written, so unknown or expired tokens leave no trace. IS_MAIL is always false for entries
    /// made here.
    /// </summary>
    public void Track_User_Activity(string Token, string ActionType, string LogDetail)
    {
        int UserId = MainWebsite.CloudService.CloudService.CheckToken(Token);
        if (UserId != 0)
        {
            MainWebsite.Entity.UserLogInfo ObjUserLogEnt = new MainWebsite.Entity.UserLogInfo();
            ObjUserLogEnt.USER_ID = UserId;
            ObjUserLogEnt.IS_MAIL = false;
            ObjUserLogEnt.LOG_DETAIL = LogDetail;
            ObjUserLogEnt.ACTION_TYPE = ActionType;
            ObjUserLogEnt.TOKEN_NO = Token;
            // The entity is passed to its own USER_LOG_INFO method, which receives the fields
            // filled in above.
            ObjUserLogEnt.USER_LOG_INFO(ObjUserLogEnt);
        }
    }
    /// <summary>
    /// Forwards the token and the partial email text to CloudService.GetCustomerEmailId. The count
    /// check does not change the result, because both branches return ret. An exception returns
    /// null.
    /// </summary>
    public List<MainWebsite.CloudService.UserData> GetCustomerEmailId(string Token, string EmailLike)
    {
        try
        {
            List<MainWebsite.CloudService.UserData> ret = new List<MainWebsite.CloudService.UserData>();
            ret = MainWebsite.CloudService.CloudService.GetCustomerEmailId(Token, EmailLike);

            if (ret != null && ret.Count > 0)
            {
                return ret;
            }
            else
                return ret;
        }
        catch (Exception ex)
        {
            ExceptionHelper.AddException(ex.InnerException);
            return null;
        }
    }
    /// <summary>
    /// Passes straight through to CloudService. This method makes no token check and has no
    /// exception handling, so errors from the call reach the service layer.
    /// </summary>
    public List<MainWebsite.CloudService.DiaPara> DiamondPara(string Type, string Token)
    {
        return MainWebsite.CloudService.CloudService.DiamondPara(Type, Token);
    }
    public List<MainWebsite.CloudService.PointerRng> PointerRange(string Token)
    {
        return MainWebsite.CloudService.CloudService.PointerRange(Token);
    }
    public List<MainWebsite.CloudService.ParaWiseSummary> ParaWiseSummary(string Token, string Shape)
    {
        return MainWebsite.CloudService.CloudService.ParaWiseSummary(Token,Shape);
    }
    public List<MainWebsite.CloudService.ParaWiseStoneCount> ParaWiseStoneCount(string Token, string Shape, string ColorGroup, string PurityGroup, string Pointer)
    {
        return MainWebsite.CloudService.CloudService.ParaWiseStoneCount(Token, Shape, ColorGroup, PurityGroup, Pointer);
    }
    /// <summary>
    /// Returns the stock total from CloudService as is, with no local token check.
    /// </summary>
    public int TotalOfAvailableStock(string Token)
    {
        return MainWebsite.CloudService.CloudService.TotalOfAvailableStock(Token);
    }
    /// <summary>
    /// Any exception from the removal is turned into the plain string "fail". The exception is not
    /// logged here.
    /// </summary>
    public string RemoveStoneFromList(string Token, string TransId, string StockType)
    {
        try
        {
            return MainWebsite.CloudService.CloudService.RemoveStoneFromList(Token, TransId, StockType);
        }
        catch
        {
            return "fail";
        }
    }
    /// <summary>
    /// Removes the stone from  List
    /// </summary>
    /// <param name="Token">Token</param>
    /// <param name="Packets">TRN_IDs</param>
    public string RemoveFromHold(string Token, string Packets, string Type)
    {
        // The token must resolve to a positive user id before anything is deleted. Otherwise the
        // caller gets "Login Again".
        try
        {
            int UserId = MainWebsite.CloudService.CloudService.CheckToken(Token);
            if (UserId <= 0) return "Login Again";
            // The session's USER_ID is set before DeleteSelected runs, so for the rest of this
            // request it holds the user behind this token.
            HttpContext.Current.Session["USER_ID"] = UserId;
            // Type and Packets go to DeleteSelected as given, and its return string becomes the
            // response.
            string ret = MainWebsite.DataClass.DataQuery.DeleteSelected(Type, Packets);
            return ret;
        }
        catch { return "fail"; }
    }
    /// <summary>
    /// Buys the listed packets once three checks pass: a valid token, the BUY_ALLOW right equal to
    /// "1", and no paired stone in the list. A failed right check returns "FAIL". SendMail must be
    /// text that Convert.ToBoolean accepts, such as "true" or "False". Other text throws here,
    /// because this method has no catch.
    /// </summary>
    public string ConfirmTrans(string Token, string PacketNoList, string InstructionBy = "", string Comments = "", string SendMail = "true")
    {
        int UserId = MainWebsite.CloudService.CloudService.CheckToken(Token);
        if (UserId <= 0) return "Login Again";
        // The session's LOG_ID is set to the token before saveBuy runs, so work later in the same
        // request sees this session value.
        HttpContext.Current.Session["LOG_ID"] = Token;
        string Rights = MainWebsite.CloudService.CloudService.CheckRights(UserId, "BUY_ALLOW");
        if (Rights == "1")
        {
            MainWebsite.PribevioSqlDB fs = new PribevioSqlDB();
            // The comma list becomes a SQL IN list, and embedded single quotes are doubled first.
            // For example, A1,B'2 becomes IN('A1','B''2'). ISNULL maps a missing pair number to an
            // empty string, so one test for "" covers both null and blank.
            DataTable dtPairStock = fs.GetData("SELECT ISNULL(PAIR_PACKET_NO,'') as PAIR_PACKET_NO,PACKET_NO FROM STOCK WHERE PACKET_NO IN('" + PacketNoList.Replace("'", "''").Replace(",", "','") + "')");
            int ONLY_PAIR = 0;
            if (dtPairStock.Rows.Count > 0)
            {
                // The loop does not stop at the first match. The flag only moves from 0 to 1, so
                // one paired packet anywhere in the list blocks the whole request.
                for (int i = 0; i < dtPairStock.Rows.Count; i++)
                {
                    if (dtPairStock.Rows[i]["PAIR_PACKET_NO"].ToString() != "")
                    {
                        ONLY_PAIR = 1;
                    }
                }
            }
            if (ONLY_PAIR == 1)
            {
                // Paired stones are refused here with this fixed text instead of going through to
                // the save. The same text is returned by every pair check in this class.
                return "Sorry for the inconvenience, the mentioned packet no and stone(S) to be only sell in pair. Due to technical glitch we are not able to update the mobile website and app for bid/quote/hold/confirm/office view for raising the request kindly post the request through our desktop website.";
            }
            // The final empty-string argument is fixed here. saveBuy's result string is returned
            // to the caller unchanged.
            return MainWebsite.BuyBidAndQuote.saveBuy(UserId, PacketNoList, InstructionBy, Comments, Convert.ToBoolean(SendMail), "");
        }
        return "FAIL";
    }
    /// <summary>
    /// Checks the token, the BUY_ALLOW right and the pair rule in the same order as ConfirmTrans,
    /// then saves through saveBuy_New with the shipping and terms fields. ShipDirect, IsLess and
    /// SendMail are turned into booleans. A null string becomes false, and text other than true or
    /// false throws.
    /// </summary>
    public string ConfirmTrans_New(string PacketNoList, string CompanyName, string BrokerSeq, string ShipDate, string ShipDirect, string CountryName, string CityName,
        string CourierName, string SourceOfSale, string Terms, string BankRate, string Comments, string IsLess, string LessPer1, string LessPer2, string Token, string SendMail = "true", string BookedFrom = "")
    {
        int UserId = MainWebsite.CloudService.CloudService.CheckToken(Token);
        if (UserId <= 0) return "Login Again";
        HttpContext.Current.Session["LOG_ID"] = Token;
        string Rights = MainWebsite.CloudService.CloudService.CheckRights(UserId, "BUY_ALLOW");
        if (Rights == "1")
        {
            MainWebsite.PribevioSqlDB fs = new PribevioSqlDB();
            DataTable dtPairStock = fs.GetData("SELECT ISNULL(PAIR_PACKET_NO,'') as PAIR_PACKET_NO,PACKET_NO FROM STOCK WHERE PACKET_NO IN('" + PacketNoList.Replace("'", "''").Replace(",", "','") + "')");
            int ONLY_PAIR = 0;
            if (dtPairStock.Rows.Count > 0)
            {
                for (int i = 0; i < dtPairStock.Rows.Count; i++)
                {
                    if (dtPairStock.Rows[i]["PAIR_PACKET_NO"].ToString() != "")
                    {
                        ONLY_PAIR = 1;
                    }
                }
            }
            if (ONLY_PAIR == 1)
            {
                return "Sorry for the inconvenience, the mentioned packet no and stone(S) to be only sell in pair. Due to technical glitch we are not able to update the mobile website and app for bid/quote/hold/confirm/office view for raising the request kindly post the request through our desktop website.";
            }
            // The fourth argument is always "0" and the last is always "". BookedFrom is placed
            // ahead of CourierName in saveBuy_New's argument order, so keep the order exactly if a
            // parameter is added.
            return MainWebsite.BuyBidAndQuote.saveBuy_New(UserId, PacketNoList, CompanyName, "0", BookedFrom, CourierName,
                BrokerSeq, SourceOfSale, ShipDate, CountryName, CityName, Comments, Convert.ToBoolean(ShipDirect),
                Convert.ToBoolean(IsLess), LessPer1, LessPer2, BankRate, Terms, Convert.ToBoolean(SendMail), "");
        }
        return "FAIL";
    }
    /// <summary>
    /// Extends ConfirmTrans_New with broker name, bill type and customer or salesman details. Text
    /// fields that arrive as null become "" and id fields become "0". Optional parameter defaults
    /// apply only when a value is left out, not when null is sent explicitly.
    /// </summary>
    public string ConfirmTrans_New1(string PacketNoList, string CompanyName, string BrokerSeq,string BrokerName, string ShipDate, string ShipDirect, string CountryName, string CityName,
        string CourierName, string SourceOfSale, string Terms, string BankRate, string Comments, string IsLess, string LessPer1, string LessPer2, string Token, string BillType="",
        string SendMail = "true", string BookedFrom = "",string CMnumber="",string AssistedSalesman="",string CustomerName="",string CustomerId="0", string Salesman_name = "", string Salesman_id = "0")
    {
        int UserId = MainWebsite.CloudService.CloudService.CheckToken(Token);
        // The token is checked before the null defaults are applied, so an invalid token returns
        // "Login Again" without touching the other fields.
        if (UserId <= 0) return "Login Again";
        if (CMnumber == null) { CMnumber = ""; }
        if (Salesman_name == null) { Salesman_name = ""; }
        if (Salesman_id == null) { Salesman_id = "0"; }
        if (CustomerName == null) { CustomerName = ""; }
        if (CustomerId == null) { CustomerId = "0"; }

        HttpContext.Current.Session["LOG_ID"] = Token;
        string Rights = MainWebsite.CloudService.CloudService.CheckRights(UserId, "BUY_ALLOW");
        if (Rights == "1")
        {
            MainWebsite.PribevioSqlDB fs = new PribevioSqlDB();
            DataTable dtPairStock = fs.GetData("SELECT ISNULL(PAIR_PACKET_NO,'') as PAIR_PACKET_NO,PACKET_NO FROM STOCK WHERE PACKET_NO IN('" + PacketNoList.Replace("'", "''").Replace(",", "','") + "')");
            int ONLY_PAIR = 0;
            if (dtPairStock.Rows.Count > 0)
            {
                for (int i = 0; i < dtPairStock.Rows.Count; i++)
                {
                    if (dtPairStock.Rows[i]["PAIR_PACKET_NO"].ToString() != "")
                    {
                        ONLY_PAIR = 1;
                    }
                }
            }
            if (ONLY_PAIR == 1)
            {
                return "Sorry for the inconvenience, the mentioned packet no and stone(S) to be only sell in pair. Due to technical glitch we are not able to update the mobile website and app for bid/quote/hold/confirm/office view for raising the request kindly post the request through our desktop website.";
            }
                 
            // BrokerName and BillType come after Terms, and SendMail comes after them, followed by
            // a fixed "". This differs from saveBuy_New's order, so match saveBuy_New1's signature
            // when editing.
            return MainWebsite.BuyBidAndQuote.saveBuy_New1(UserId, PacketNoList, CompanyName, "0", BookedFrom, CourierName,
                BrokerSeq, SourceOfSale, ShipDate, CountryName, CityName, Comments, Convert.ToBoolean(ShipDirect),
                Convert.ToBoolean(IsLess), LessPer1, LessPer2, BankRate, Terms, BrokerName, BillType, Convert.ToBoolean(SendMail), "",
                CMnumber, AssistedSalesman, CustomerName, CustomerId, Salesman_name, Salesman_id);
        }
        return "FAIL";
    }
    /// <summary>
    /// Checks QUOT_ALLOW rather than BUY_ALLOW, then saves a quote. The fixed "NET_RATE" argument
    /// and the Device value go to QuoteSave, and any right other than "1" returns "FAIL".
    /// </summary>
    public string QuoteTrans(string Token, string PacketNoList, string InstructionBy = "", string Comments = "", string SendMail = "true", string Device = "")
    {
        int UserId = MainWebsite.CloudService.CloudService.CheckToken(Token);
        if (UserId <= 0) return "Login Again";
        HttpContext.Current.Session["LOG_ID"] = Token;
        string Rights = MainWebsite.CloudService.CloudService.CheckRights(UserId, "QUOT_ALLOW");
        if (Rights == "1")
        {
            MainWebsite.PribevioSqlDB fs = new PribevioSqlDB();
            DataTable dtPairStock = fs.GetData("SELECT ISNULL(PAIR_PACKET_NO,'') as PAIR_PACKET_NO,PACKET_NO FROM STOCK WHERE PACKET_NO IN('" + PacketNoList.Replace("'", "''").Replace(",", "','") + "')");
            int ONLY_PAIR = 0;
            if (dtPairStock.Rows.Count > 0)
            {
                for (int i = 0; i < dtPairStock.Rows.Count; i++)
                {
                    if (dtPairStock.Rows[i]["PAIR_PACKET_NO"].ToString() != "")
                    {
                        ONLY_PAIR = 1;
                    }
                }
            }
            if (ONLY_PAIR == 1)
            {
                return "Sorry for the inconvenience, the mentioned packet no and stone(S) to be only sell in pair. Due to technical glitch we are not able to update the mobile website and app for bid/quote/hold/confirm/office view for raising the request kindly post the request through our desktop website.";
            }
            return MainWebsite.BuyBidAndQuote.QuoteSave(UserId, PacketNoList, "NET_RATE", InstructionBy, Comments, Convert.ToBoolean(SendMail), Device);
        }
        return "FAIL";
    }
    /// <summary>
    /// Returns CloudService.HoldMinType's text for the token with no checks in between.
    /// </summary>
    public string HoldDetail(string Token)
    {
        return MainWebsite.CloudService.CloudService.HoldMinType(Token);
    }
    /// <summary>
    /// Holds the selected packets once the token resolves to a positive user id and no selected
    /// packet has a pair. PartyName is always passed as "" here. HoldStoneNEW is the variant that
    /// forwards it.
    /// </summary>
    public string HoldStone(string Token, string Selection, string Hold, string Narration, string HoldType)
    {
        int UserId = MainWebsite.CloudService.CloudService.CheckToken(Token);
        if (UserId <= 0) return "Login Again";
        MainWebsite.PribevioSqlDB fs = new PribevioSqlDB();
        DataTable dtPairStock = fs.GetData("SELECT ISNULL(PAIR_PACKET_NO,'') as PAIR_PACKET_NO,PACKET_NO FROM STOCK WHERE PACKET_NO IN('" + Selection.Replace("'", "''").Replace(",", "','") + "')");
        int ONLY_PAIR = 0;
        if (dtPairStock.Rows.Count > 0)
        {
            for (int i = 0; i < dtPairStock.Rows.Count; i++)
            {
                if (dtPairStock.Rows[i]["PAIR_PACKET_NO"].ToString() != "")
                {
                    ONLY_PAIR = 1;
                }
            }
        }
        if (ONLY_PAIR == 1)
        {
            return "Sorry for the inconvenience, the mentioned packet no and stone(S) to be only sell in pair. Due to technical glitch we are not able to update the mobile website and app for bid/quote/hold/confirm/office view for raising the request kindly post the request through our desktop website.";
        }
        return MainWebsite.CloudService.CloudService.SaveHoldStone(Token, Selection, Hold, Narration, HoldType, "");
    }
    /// <summary>
    /// Runs the pair check first, then goes to SaveHoldStone with the caller's PartyName. This
    /// method makes no CheckToken call before the query.
    /// </summary>
    public string HoldStoneNEW(string Token, string Selection, string Hold, string Narration, string HoldType, string PartyName="")
    {
        MainWebsite.PribevioSqlDB fs = new PribevioSqlDB();
        DataTable dtPairStock = fs.GetData("SELECT ISNULL(PAIR_PACKET_NO,'') as PAIR_PACKET_NO,PACKET_NO FROM STOCK WHERE PACKET_NO IN('" + Selection.Replace("'", "''").Replace(",", "','") + "')");
        int ONLY_PAIR = 0;
        if (dtPairStock.Rows.Count > 0)
        {
            for (int i = 0; i < dtPairStock.Rows.Count; i++)
            {
                if (dtPairStock.Rows[i]["PAIR_PACKET_NO"].ToString() != "")
                {
                    ONLY_PAIR = 1;
                }
            }
        }
        if (ONLY_PAIR == 1)
        {
            return "Sorry for the inconvenience, the mentioned packet no and stone(S) to be only sell in pair. Due to technical glitch we are not able to update the mobile website and app for bid/quote/hold/confirm/office view for raising the request kindly post the request through our desktop website.";
        }
        return MainWebsite.CloudService.CloudService.SaveHoldStone(Token, Selection, Hold, Narration, HoldType, PartyName);
    }
    /// <summary>
    /// Runs the same pair check on PacketNo, which may be a comma list, then releases the hold
    /// through CloudService.UnHoldStone. Paired packets are refused before any release is
    /// attempted.
    /// </summary>
    public string UnHoldStone(string Token, string PacketNo)
    {
        MainWebsite.PribevioSqlDB fs = new PribevioSqlDB();
        DataTable dtPairStock = fs.GetData("SELECT ISNULL(PAIR_PACKET_NO,'') as PAIR_PACKET_NO,PACKET_NO FROM STOCK WHERE PACKET_NO IN('" + PacketNo.Replace("'", "''").Replace(",", "','") + "')");
        int ONLY_PAIR = 0;
        if (dtPairStock.Rows.Count > 0)
        {
            for (int i = 0; i < dtPairStock.Rows.Count; i++)
            {
                if (dtPairStock.Rows[i]["PAIR_PACKET_NO"].ToString() != "")
                {
                    ONLY_PAIR = 1;
                }
            }
        }
        if (ONLY_PAIR == 1)
        {
            return "Sorry for the inconvenience, the mentioned packet no and stone(S) to be only sell in pair. Due to technical glitch we are not able to update the mobile website and app for bid/quote/hold/confirm/office view for raising the request kindly post the request through our desktop website.";
        }
        return MainWebsite.CloudService.CloudService.UnHoldStone(Token,PacketNo);
    }
    /// <summary>
    /// Same as UnHoldStone but calls UnHoldStoneAll and forwards Type, which defaults to "".
    /// </summary>
    public string UnHoldStoneNew(string Token, string PacketNo,string Type="")
    {
        MainWebsite.PribevioSqlDB fs = new PribevioSqlDB();
       DataTable dtPairStock = fs.GetData("SELECT ISNULL(PAIR_PACKET_NO,'') as PAIR_PACKET_NO,PACKET_NO FROM STOCK WHERE PACKET_NO IN('" + PacketNo.Replace("'", "''").Replace(",", "','") + "')");
        int ONLY_PAIR = 0;
        if (dtPairStock.Rows.Count > 0)
        {
            for (int i = 0; i < dtPairStock.Rows.Count; i++)
            {
                if (dtPairStock.Rows[i]["PAIR_PACKET_NO"].ToString() != "")
                {
                    ONLY_PAIR = 1;
                }
            }
        }
        if (ONLY_PAIR == 1)
        {
            return "Sorry for the inconvenience, the mentioned packet no and stone(S) to be only sell in pair. Due to technical glitch we are not able to update the mobile website and app for bid/quote/hold/confirm/office view for raising the request kindly post the request through our desktop website.";
        }
        return MainWebsite.CloudService.CloudService.UnHoldStoneAll(Token, PacketNo, Type);
    }
    /// <summary>
    /// Turns a free-text stock request into a reply message. ResponseOfAllRequest(true) is called
    /// on the new DiaMthods object before ParseDemand, and only MessageText from the parse result
    /// is returned. WebsiteName is a member defined elsewhere in this partial class.
    /// </summary>
    public string SearchCriteriaCondi(string Message)
    {
        DiaMthods objDiamond = new DiaMthods(WebsiteName);
        objDiamond.ResponseOfAllRequest(true);
        return objDiamond.ParseDemand("", Message).MessageText;
    }
    /// <summary>
    /// Books an office viewing for the selected packets. Null optional strings are first given
    /// their defaults, so "" for names and room and "0" for ids. Then the pair check runs. Both the
    /// token and the separate USER_ID string go on to CloudService.AddToOffice.
    /// </summary>
    public string AddToOffice(string Token, string USER_ID, string SEL_PACKETS, string APPOINT_DATE, string APPOINT_TIME, string SALESMAN, string COMMENT, string Brokername = "", int BrokerId = 0,string ClientName="",string RoomNo="",string AssistedSalesman="", string CustomerName = "", string CustomerId = "0", string Salesman_name = "", string Salesman_id = "0")
    {
        try 
        {
              if (Brokername == null) { Brokername = ""; }
              if (ClientName == null) { ClientName = ""; }
              if (RoomNo == null) { RoomNo = ""; }
              if (Salesman_name == null) { Salesman_name = ""; }
              if (Salesman_id == null) { Salesman_id = "0"; }
              if (CustomerName == null) { CustomerName = ""; }
              if (CustomerId == null) { CustomerId = "0"; }
            MainWebsite.PribevioSqlDB fs = new PribevioSqlDB();
            // SEL_PACKETS must be non-null here. A null value throws, and the catch below turns
            // that into "FAIL".
            DataTable dtPairStock = fs.GetData("SELECT ISNULL(PAIR_PACKET_NO,'') as PAIR_PACKET_NO,PACKET_NO FROM STOCK WHERE PACKET_NO IN('" + SEL_PACKETS.Replace("'", "''").Replace(",", "','") + "')");
            int ONLY_PAIR = 0;
            if (dtPairStock.Rows.Count > 0)
            {
                for (int i = 0; i < dtPairStock.Rows.Count; i++)
                {
                    if (dtPairStock.Rows[i]["PAIR_PACKET_NO"].ToString() != "")
                    {
                        ONLY_PAIR = 1;
                    }
                }
            }
            if (ONLY_PAIR == 1)
            {
                return "Sorry for the inconvenience, the mentioned packet no and stone(S) to be only sell in pair. Due to technical glitch we are not able to update the mobile website and app for bid/quote/hold/confirm/office view for raising the request kindly post the request through our desktop website.";
            }
            // ClientName and RoomNo are passed before Brokername and BrokerId, which is not the
            // order of this method's own parameters. Match AddToOffice's signature when changing
            // the call.
            return MainWebsite.CloudService.CloudService.AddToOffice(Token, USER_ID, SEL_PACKETS, APPOINT_DATE, APPOINT_TIME, SALESMAN, COMMENT, ClientName, RoomNo, Brokername, BrokerId, AssistedSalesman,
                CustomerName, CustomerId, Salesman_name, Salesman_id);
        }
        catch(Exception ex)
        {
            ExceptionHelper.AddException(ex.InnerException);
            return "FAIL";
        }
    }
    /// <summary>
    /// Validates the token locally, then passes the token, not the user id, to
    /// CloudService.DashBorad. Errors are logged and returned as "FAIL".
    /// </summary>
    public string DashBorad(string Token)
    {
        try {
            int UserId = MainWebsite.CloudService.CloudService.CheckToken(Token);
            if (UserId <= 0) return "Login Again";
            return MainWebsite.CloudService.CloudService.DashBorad(Token);
        }
        catch (Exception ex) {
            ExceptionHelper.AddException(ex.InnerException);
            return "FAIL";
        }
    }
    /// <summary>
    /// Returns the stock page from CloudService.GetFullStock using the filter's Type, Start, Stop
    /// and WhereCond. A search is always logged, and the readable filter summary is added only for
    /// phone logins.
    /// </summary>
    public string GetFullStock(MainWebsite.CloudService.StockFilterPara sfp)
    {
        try {
            string text = "";
            PribevioSqlDB fs = new PribevioSqlDB();
            // Reads one login detail for this token, the row first in descending LOG_DETAIL order.
            // When there is no row, Convert.ToString turns the null result into "", so the phone
            // test fails and the summary stays empty.
            string LogInfo = Convert.ToString(fs.ExecuteMyScalar("SELECT TOP 1 LOG_DETAIL FROM USER_LOG_INFO WHERE ACTION_TYPE='LOGIN' AND TOKEN_NO='" + sfp.Token.Replace("'", "''") + "' ORDER BY 1 DESC"));
            // Login1 writes "Login To <Source> Site.", so a Source of Android or iPhone in any
            // letter case makes this test true. The plain Login detail, "Login To Mobile Site.",
            // does not.
            if (LogInfo.ToUpper().Contains("ANDROID") || LogInfo.ToUpper().Contains("IPHONE"))
            {
                text = GetSerachtext(sfp.WhereCond);
            }
            Track_User_Activity(sfp.Token, "Search Stock", " Search Stock " + sfp.Type + ", " + text);
            return MainWebsite.CloudService.CloudService.GetFullStock(sfp.Token, sfp.Type, sfp.Start, sfp.Stop, sfp.WhereCond);
        }
        catch (Exception ex) {
            ExceptionHelper.AddException(ex.InnerException);
            return "FAIL";
        }
    }
    /// <summary>
    /// Like GetFullStock, but it checks the token first and logs the search only for Android or
    /// iPhone logins. It calls GetFullStockNEW with the wider filter set: form name, currency, sort
    /// order, IsNew and ShowFinalCalc.
    /// </summary>
    public string GetFullStockNew(MainWebsite.CloudService.StockFilterPara sfp)
    {
        try
        {
            int UserId = MainWebsite.CloudService.CloudService.CheckToken(sfp.Token);
            if (UserId <= 0) return "Login Again";
            string text = "";
            PribevioSqlDB fs = new PribevioSqlDB();
            string LogInfo = Convert.ToString(fs.ExecuteMyScalar("SELECT TOP 1 LOG_DETAIL FROM USER_LOG_INFO WHERE ACTION_TYPE='LOGIN' AND TOKEN_NO='" + sfp.Token.Replace("'", "''") + "' ORDER BY 1 DESC"));
            if (LogInfo.ToUpper().Contains("ANDROID") || LogInfo.ToUpper().Contains("IPHONE"))
            {
                text = GetSerachtext(sfp.WhereCond);
                Track_User_Activity(sfp.Token, "Search Stock", "Search Stock " + sfp.Type + ", " + text);
            }
            return MainWebsite.CloudService.CloudService.GetFullStockNEW(sfp.Token, sfp.FormName, sfp.Currency, sfp.Type, sfp.WhereCond, sfp.Start, sfp.Stop, sfp.SortBy,sfp.IsNew,sfp.ShowFinalCalc);
        }
        catch (Exception ex)
        {
            ExceptionHelper.AddException(ex.InnerException);
            return "FAIL";
        }
    }
    /// <summary>
    /// Returns the FMSTOCK list for the token's user. The user id is passed as text, and every
    /// other argument to GetWebFMStock is a fixed value.
    /// </summary>
    public string GetFMStock(string Token)
    {
        try
        {
            int UserId = MainWebsite.CloudService.CloudService.CheckToken(Token);
            if (UserId <= 0) return "Login Again";
            return MainWebsite.ManageStock.GetWebFMStock("FMSTOCK", UserId.ToString(), "0","", "", "0", "-1","",1);
        }
        catch (Exception ex)
        {
            ExceptionHelper.AddException(ex.InnerException);
            return "FAIL";
        }
    }

    #region

    /// <summary>
    /// Turns a SQL-style filter into a short comma-separated summary for the activity log. " AND"
    /// becomes "&amp;" and the "S."/"s." prefixes are dropped before splitting. So " AND S.CTS
    /// BETWEEN 0.5 AND 1.0 AND S.SHAPE IN (''RD'',''PR'')" splits into "", " CTS BETWEEN 0.5", "
    /// 1.0" and " SHAPE IN (''RD'',''PR'')". That gives "Size:  0.5- 1.0, SHAPE :RD,PR". The
    /// patterns expect values wrapped in doubled single quotes.
    /// </summary>
    public string GetSerachtext(string WhereCond)
    {
        string Searchtxt = "";
        string str = WhereCond.Replace(" AND", "&").Replace("S.", "").Replace("s.", "").ToString();
        string[] splitstr = str.Split('&');
        for (int i = 0; i < splitstr.Length; i++)
        {
            // Empty pieces and clauses that mention FM_NO, STATUS or IS_FM are left out of the
            // summary. A comma is added before each later kept clause.
            if (!splitstr[i].Contains("FM_NO") && splitstr[i].ToString() != "" && !splitstr[i].Contains("STATUS") && !splitstr[i].Contains("IS_FM"))
            {
                Searchtxt += Searchtxt.Length > 0 ? "," : "";
                // The lower bound of a BETWEEN range ends its piece, because the " AND" inside the
                // range was also turned into a split point. The upper bound is therefore read from
                // the next piece, which must exist.
                if (splitstr[i].Contains("BETWEEN"))
                {
                    if (splitstr[i].Contains("CTS"))
                    {
                        Searchtxt += "Size:" + splitstr[i].Replace("CTS BETWEEN", "").ToString() + "-" + splitstr[i + 1].ToString();
                    }
                    else if (splitstr[i].Contains("TABLE_PER"))
                    {
                        Searchtxt += "Table:" + splitstr[i].Replace("TABLE_PER BETWEEN", "").ToString() + "-" + splitstr[i + 1].ToString();
                    }
                    else if (splitstr[i].Contains("DEPTH_PER"))
                    {
                        Searchtxt += "Depth:" + splitstr[i].Replace("DEPTH_PER BETWEEN", "").ToString() + "-" + splitstr[i + 1].ToString();
                    }
                    else if (splitstr[i].Contains("LENGTH_1"))
                    {
                        Searchtxt += "Length:" + splitstr[i].Replace("LENGTH_1 BETWEEN", "").ToString() + "-" + splitstr[i + 1].ToString();
                    }
                    else if (splitstr[i].Contains("WIDTH"))
                    {
                        Searchtxt += "Width:" + splitstr[i].Replace("WIDTH BETWEEN", "").ToString() + "-" + splitstr[i + 1].ToString();
                    }
                    else if (splitstr[i].Contains("DEPTH"))
                    {
                        Searchtxt += "Depth:" + splitstr[i].Replace("DEPTH BETWEEN", "").ToString() + "-" + splitstr[i + 1].ToString();
                    }
                    else if (splitstr[i].Contains("AVG_DIA"))
                    {
                        // The ratio column can appear wrapped in ISNULL(AVG_DIA,0). The whole
                        // wrapper is removed so that only the bound is left after "Ratio:".
                        if (splitstr[i].Contains("ISNULL"))
                        {
                            Searchtxt += "Ratio:" + splitstr[i].Replace("ISNULL(AVG_DIA,0) BETWEEN", "").ToString() + "-" + splitstr[i + 1].ToString();
                        }
                        else
                        {
                            Searchtxt += "Ratio:" + splitstr[i].Replace("AVG_DIA BETWEEN", "").ToString() + "-" + splitstr[i + 1].ToString();
                        }
                    }
                    else if (splitstr[i].Contains("CROWN_ANGLE"))
                    {
                        Searchtxt += "Cr.Angle:" + splitstr[i].Replace("CROWN_ANGLE BETWEEN", "").ToString() + "-" + splitstr[i + 1].ToString();
                    }
                    else if (splitstr[i].Contains("CROWN_HEIGHT"))
                    {
                        Searchtxt += "Cr.Height:" + splitstr[i].Replace("CROWN_HEIGHT BETWEEN", "").ToString() + "-" + splitstr[i + 1].ToString();
                    }
                    else if (splitstr[i].Contains("PAV_ANGLE"))
                    {
                        Searchtxt += "Pav.Angle:" + splitstr[i].Replace("PAV_ANGLE BETWEEN", "").ToString() + "-" + splitstr[i + 1].ToString();
                    }
                    else if (splitstr[i].Contains("PAV_HEIGHT"))
                    {
                        Searchtxt += "Pav.Height:" + splitstr[i].Replace("PAV_HEIGHT BETWEEN", "").ToString() + "-" + splitstr[i + 1].ToString();
                    }
                    else if (splitstr[i].Contains("GIRDLE_PER"))
                    {
                        Searchtxt += "Girdle%:" + splitstr[i].Replace("GIRDLE_PER BETWEEN", "").ToString() + "-" + splitstr[i + 1].ToString();
                    }
                    else if (splitstr[i].Contains("STAR"))
                    {
                        Searchtxt += "Star Length:" + splitstr[i].Replace("STAR BETWEEN", "").ToString() + "-" + splitstr[i + 1].ToString();
                    }
                    else if (splitstr[i].Contains("LOWER"))
                    {
                        // The bracketed [LOWER] form is removed as a unit. Removing only "LOWER
                        // BETWEEN" would leave a stray "[" and "]" around it.
                        if (splitstr[i].Contains("[LOWER]"))
                        {
                            Searchtxt += "Lower Half:" + splitstr[i].Replace("[LOWER] BETWEEN", "").ToString() + "-" + splitstr[i + 1].ToString();
                        }
                        else
                        {
                            Searchtxt += "Lower Half:" + splitstr[i].Replace("LOWER BETWEEN", "").ToString() + "-" + splitstr[i + 1].ToString();
                        }
                    }
                    else if (splitstr[i].Contains("DISC_PER"))
                    {
                        Searchtxt += "Disc%:" + splitstr[i].Replace("DISC_PER BETWEEN", "").ToString() + "-" + splitstr[i + 1].ToString();
                    }
                    else if (splitstr[i].Contains("NET_RATE"))
                    {
                        Searchtxt += "Net Rate:" + splitstr[i].Replace("NET_RATE BETWEEN", "").ToString() + "-" + splitstr[i + 1].ToString();
                    }
                    else if (splitstr[i].Contains("NET_VALUE"))
                    {
                        Searchtxt += "Net Value:" + splitstr[i].Replace("NET_VALUE BETWEEN", "").ToString() + "-" + splitstr[i + 1].ToString();
                    }
                    // Skips the piece holding the upper bound, which was already added, so it is
                    // not treated as a clause of its own. A BETWEEN on a column not listed above
                    // adds only the comma.
                    i++;
                }
                else if (splitstr[i].Contains("PACKET_NO"))
                {
                    // A packet filter can be combined with a report-number filter using OR. For
                    // example, "(PACKET_NO IN (''A'',''B'') OR REPORT_NO IN (''C''))" gives
                    // "Packet No:A,B Or Report No:C".
                    string NewStr = splitstr[i].Replace(" or ", "|").Replace(" OR ","|");
                    string[] splitstr1 = NewStr.Split('|');
                    Searchtxt += "Packet No:" + splitstr1[0].Replace("(PACKET_NO IN (''", "").Replace("'',''", ",").Replace("'')", "");
                    if (splitstr1.Length>1)
                    {
                        Searchtxt += " Or Report No:" + splitstr1[1].Replace("REPORT_NO IN (''", "").Replace("'',''", ",").Replace("''))", "");
                    }
                }
                else
                {

                    // Any other IN clause becomes "column :values". For example, " COLOR IN
                    // (''D'',''E'')" becomes " COLOR :D,E". The column name stays as written in
                    // the filter.
                    Searchtxt += splitstr[i].Replace("IN (''", ":").Replace("'',''", ",").Replace("'')", "");
                }
            }
        }
        return Searchtxt;
    }
    
    #endregion
    #region Service
    /// <summary>
    /// Same flow as GetFullStock, plus a local token check, and it always logs the search. The data
    /// comes from GetFullStockNEWService with the same argument list that GetFullStockNew uses.
    /// </summary>
    public string GetFullStockService(MainWebsite.CloudService.StockFilterPara sfp)
    {
        try
        {
            int UserId = MainWebsite.CloudService.CloudService.CheckToken(sfp.Token);
            if (UserId <= 0) return "Login Again";
            string text = "";
            PribevioSqlDB fs = new PribevioSqlDB();
            string LogInfo = Convert.ToString(fs.ExecuteMyScalar("SELECT TOP 1 LOG_DETAIL FROM USER_LOG_INFO WHERE ACTION_TYPE='LOGIN' AND TOKEN_NO='" + sfp.Token.Replace("'", "''") + "' ORDER BY 1 DESC"));
            if (LogInfo.ToUpper().Contains("ANDROID") || LogInfo.ToUpper().Contains("IPHONE"))
            {
                text = GetSerachtext(sfp.WhereCond);
            }
            // The log entry is written even when the login was not from a phone. In that case the
            // detail ends with ", " and no summary.
            Track_User_Activity(sfp.Token, "Search Stock", " Search Stock " + sfp.Type + ", " + text);
            
            return MainWebsite.CloudService.CloudService.GetFullStockNEWService(sfp.Token, sfp.FormName, sfp.Currency, sfp.Type, sfp.WhereCond, sfp.Start, sfp.Stop, sfp.SortBy, sfp.IsNew, sfp.ShowFinalCalc);
        }
        catch (Exception ex)
        {
            ExceptionHelper.AddException(ex.InnerException);
            return "FAIL";
        }
    }
    #endregion
}
