/*
 * Serves CRM callers as a WCF service: login and activity logging, reading and updating party
 * (client) records, stone stock listings, and sales reports. Most operations run a stored
 * procedure through the helpers at the end of the class. Those helpers open a new connection into
 * the instance field Conn, bind the values positionally as @p0, @p1 and so on, and close the
 * connection in a finally block. Each operation then copies the returned rows, column by column,
 * into string properties of a result object. Login and stock data come from the static
 * CloudService and ManageStock classes instead of the local helpers. Report operations return
 * their outcome in a Msg text rather than by throwing.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Data;
using MainWebsite.CloudService;
using MainWebsite;
using MainWebsite.WebLib;
using System.Linq;
using System.Configuration;
using System.Data.SqlClient;
using System.ServiceModel.Activation;
using MainWebsite.Entity;


/// <summary>
/// Allowed means the service runs whether or not the host enables ASP.NET compatibility mode; it
/// neither requires nor forbids it.
/// </summary>
[AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
public class CRMService : ICRMService
{
    #region Connection Object

    /// <summary>
    /// Read once from appSettings when the class is first used and shared by every instance; every
    /// helper below connects with this string.
    /// </summary>
    private static string ConnString = ConfigurationManager.AppSettings["SoftwareConnectionString"];
    /// <summary>
    /// Assigned only by ExecuteQuery; the other helpers create their own local command objects.
    /// </summary>
    private SqlCommand cmd;
    /// <summary>
    /// Replaced with a new SqlConnection on every OpenConn call and closed by CloseConn in each
    /// helper's finally block, so helper calls on one instance have to run one after another and
    /// not overlap.
    /// </summary>
    private SqlConnection Conn;

    #endregion

    public void DoWork()
    {

    }

    #region System Tracking

    /// <summary>
    /// Returns a CRMLoginData whose MSG explains a rejected input, the object from
    /// CloudService.CRMLogin, or null if anything throws.
    /// </summary>
    public CRMLoginData Login(string UserName, string Password)
    {
        try
        {
            CRMLoginData ObjLogin = new CRMLoginData();

            // Null and empty are both rejected before any remote call, so CRMLogin never sees a
            // blank user name or password.
            if (UserName == "" || UserName == null || Password == "" || Password == null)
            {
                ObjLogin.MSG = "Invalid UserName or Password";
                return ObjLogin;
            }

            // The earlier object, which holds only the validation message, is discarded here;
            // whatever CRMLogin returns, including null, is what the caller receives.
            ObjLogin = CloudService.CRMLogin(UserName, Password);

            if (ObjLogin != null)
            {
                // Logs the login against the token just issued; Track_User_Activity writes a log
                // row only if that token resolves to a user.
                Track_User_Activity(Convert.ToString(ObjLogin.TOKEN), "Login", "Login For CRM Service.");
                return ObjLogin;
            }
            else
            {
                return ObjLogin;
            }
        }
        catch (Exception ex)
        {
            // Only the inner exception is passed to the logger, and the caller gets null with no
            // message.
            ExceptionHelper.AddException(ex.InnerException);
            return null;
        }
    }

    /// <summary>
    /// Resolves the token to a user id and records one activity row; a token for which CheckToken
    /// returns 0 produces no row and no error.
    /// </summary>
    public void Track_User_Activity(string Token, string ActionType, string LogDetail)
    {
        int userid = CloudService.CheckToken(Token);
        if (userid != 0)
        {
            UserLogInfo logInfo = new UserLogInfo();
            // CheckToken yields an int, which is widened to the Int64 the log entity expects.
            logInfo.USER_ID = Convert.ToInt64(userid);
            // Log rows written from this service are always marked as not mail.
            logInfo.IS_MAIL = false;
            logInfo.LOG_DETAIL = LogDetail;
            logInfo.ACTION_TYPE = ActionType;
            logInfo.TOKEN_NO = Token;
            // The entity saves itself: the populated object is passed to its own USER_LOG_INFO
            // method.
            logInfo.USER_LOG_INFO(logInfo);
        }
    }

    #endregion

    #region Client

    /// <summary>
    /// Returns every demand row for the user as a list, or an empty list when there are no rows or
    /// any step fails.
    /// </summary>
    public List<CRM_DEMAND> GetDemand(string Token)
    {
        List<CRM_DEMAND> List_Demand = new List<CRM_DEMAND>();

        try
        {
            // The token string is converted to a long and passed as the key. A non-numeric token
            // such as "abc" throws a FormatException here, which the empty catch below turns into
            // an empty list.
            DataTable dt = MainWebsite.DataClass.DataQuery.GetCRMDemanad(Convert.ToInt64(Token));
            if (dt != null && dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    CRM_DEMAND ObjDemand = new CRM_DEMAND();
                    ObjDemand.SEQ_NO = Convert.ToString(dt.Rows[i]["SEQ_NO"]);
                    ObjDemand.FILTER_CRITERIA = Convert.ToString(dt.Rows[i]["FILTER_CRITERIA"]);
                    ObjDemand.DISPLAY_CRITERIA = Convert.ToString(dt.Rows[i]["DISPLAY_CRITERIA"]);
                    List_Demand.Add(ObjDemand);
                }
            }
        }
        catch (Exception)
        {
        }

        return List_Demand;
    }

    /// <summary>
    /// Builds a PARTY_DET from a stored procedure that returns several result sets: table 0 holds
    /// the party header, 1 the address, 2 the contacts and 3 the bank details. Only the contacts
    /// are read as a list; the other tables use row 0 alone.
    /// </summary>
    public PARTY_DET GetPartyDetails(string PartySeq)
    {
        PARTY_DET Det = new PARTY_DET();

        try
        {
            // PartySeq is bound as @p0; if the query fails the helper returns null and the method
            // returns an empty PARTY_DET.
            DataSet dsPartyDet = GetDataset("SP_GET_PARTY_DETAILS_CRM @p0", PartySeq);

            // Only the first table is checked. If table 1, 2 or 3, or row 0 of a single-row table,
            // is missing, the indexer throws, the catch keeps the exception text in a local
            // variable, and the sections already assigned to Det are returned.
            if (dsPartyDet != null && dsPartyDet.Tables.Count > 0)
            {
                PARTY_INFO Info = new PARTY_INFO();
                DataTable dt = dsPartyDet.Tables[0];

                // Convert.ToString maps DBNull to an empty string, so a NULL column becomes "" and
                // not null in every property below.
                Info.SEQ_NO = Convert.ToString(dt.Rows[0]["SEQ_NO"]);
                Info.NAME_TYPE = Convert.ToString(dt.Rows[0]["NAME_TYPE"]);
                Info.PARTY_NAME = Convert.ToString(dt.Rows[0]["PARTY_NAME"]);
                Info.BUSINESS_TYPE = Convert.ToString(dt.Rows[0]["BUSINESS_TYPE"]);
                Info.SHIP_TO = Convert.ToString(dt.Rows[0]["SHIP_TO"]);
                Info.LOGISTIC_NAME = Convert.ToString(dt.Rows[0]["LOGISTIC_NAME"]);
                Info.SALESMAN = Convert.ToString(dt.Rows[0]["SALESMAN"]);
                Info.TERMS = Convert.ToString(dt.Rows[0]["TERMS"]);
                Info.COMM_METHOD = Convert.ToString(dt.Rows[0]["COMM_METHOD"]);
                Info.INVOICE_PATTERN = Convert.ToString(dt.Rows[0]["INVOICE_PATTERN"]);
                Info.CLIENT_TYPE = Convert.ToString(dt.Rows[0]["CLIENT_TYPE"]);
                Info.BUYER_TYPE = Convert.ToString(dt.Rows[0]["BUYER_TYPE"]);
                Info.LIMIT_IN_USD = Convert.ToString(dt.Rows[0]["LIMIT_IN_USD"]);
                Info.LIMIT_IN_INR = Convert.ToString(dt.Rows[0]["LIMIT_IN_INR"]);
                Info.REF_NAME = Convert.ToString(dt.Rows[0]["REF_NAME"]);
                Info.JOIN_DATE = Convert.ToString(dt.Rows[0]["JOIN_DATE"]);
                Info.IS_ACTIVE = Convert.ToString(dt.Rows[0]["IS_ACTIVE"]);
                Info.LEAVE_DATE = Convert.ToString(dt.Rows[0]["LEAVE_DATE"]);
                Info.DXL_PARTY_SEQ = Convert.ToString(dt.Rows[0]["DXL_PARTY_SEQ"]);
                Info.CRM_PARTY_ID = Convert.ToString(dt.Rows[0]["CRM_PARTY_ID"]);
                Info.IS_BLOCK = Convert.ToString(dt.Rows[0]["IS_BLOCK"]);

                // Det is filled section by section, so a failure later on still leaves PartyInfo
                // set.
                Det.PartyInfo = Info;

                PARTY_ADDRESS Address = new PARTY_ADDRESS();
                DataTable dtAdd = dsPartyDet.Tables[1];

                Address.SEQ_NO = Convert.ToString(dtAdd.Rows[0]["SEQ_NO"]);
                Address.ADDRESS_TYPE = Convert.ToString(dtAdd.Rows[0]["ADDRESS_TYPE"]);
                Address.ADDRESS_1 = Convert.ToString(dtAdd.Rows[0]["ADDRESS_1"]);
                Address.ADDRESS_2 = Convert.ToString(dtAdd.Rows[0]["ADDRESS_2"]);
                Address.ADDRESS_3 = Convert.ToString(dtAdd.Rows[0]["ADDRESS_3"]);
                Address.CITY = Convert.ToString(dtAdd.Rows[0]["CITY"]);
                Address.STATE = Convert.ToString(dtAdd.Rows[0]["STATE"]);
                Address.COUNTRY = Convert.ToString(dtAdd.Rows[0]["COUNTRY"]);
                Address.PIN_CODE = Convert.ToString(dtAdd.Rows[0]["PIN_CODE"]);
                Address.ISD_CODE_PHONE_NO = Convert.ToString(dtAdd.Rows[0]["ISD_CODE_PHONE_NO"]);
                Address.PHONE_NO = Convert.ToString(dtAdd.Rows[0]["PHONE_NO"]);
                Address.ISD_CODE_MOBILE_NO = Convert.ToString(dtAdd.Rows[0]["ISD_CODE_MOBILE_NO"]);
                Address.MOBILE_NO = Convert.ToString(dtAdd.Rows[0]["MOBILE_NO"]);
                Address.OTHER_ISD_CODE = Convert.ToString(dtAdd.Rows[0]["OTHER_ISD_CODE"]);
                Address.PHONE_NO_1 = Convert.ToString(dtAdd.Rows[0]["PHONE_NO_1"]);
                Address.MOBILE_NO_1 = Convert.ToString(dtAdd.Rows[0]["MOBILE_NO_1"]);
                Address.EMAIL_ID = Convert.ToString(dtAdd.Rows[0]["EMAIL_ID"]);
                Address.BUSINESS_REG_NO = Convert.ToString(dtAdd.Rows[0]["BUSINESS_REG_NO"]);
                Address.BUSINESS_EXPIRE_DATE = Convert.ToString(dtAdd.Rows[0]["BUSINESS_EXPIRE_DATE"]);
                Address.GST_NO = Convert.ToString(dtAdd.Rows[0]["GST_NO"]);
                Address.PAN_NO = Convert.ToString(dtAdd.Rows[0]["PAN_NO"]);
                Address.AADHAR_NO = Convert.ToString(dtAdd.Rows[0]["AADHAR_NO"]);
                Address.CON_PAN_NO = Convert.ToString(dtAdd.Rows[0]["CON_PAN_NO"]);
                Address.DRIVING_LIC_NO = Convert.ToString(dtAdd.Rows[0]["DRIVING_LIC_NO"]);
                Address.PASSPORT_NO = Convert.ToString(dtAdd.Rows[0]["PASSPORT_NO"]);
                Address.BDB_NO = Convert.ToString(dtAdd.Rows[0]["BDB_NO"]);
                Address.KYC_NO = Convert.ToString(dtAdd.Rows[0]["KYC_NO"]);
                Address.KYC_BANK_NO = Convert.ToString(dtAdd.Rows[0]["KYC_BANK_NO"]);
                Address.TAX_ID = Convert.ToString(dtAdd.Rows[0]["TAX_ID"]);
                Address.VAT_NO = Convert.ToString(dtAdd.Rows[0]["VAT_NO"]);
                Address.OTHER = Convert.ToString(dtAdd.Rows[0]["OTHER"]);
                Address.TRN_NO = Convert.ToString(dtAdd.Rows[0]["TRN_NO"]);
                Address.PRINT_1 = Convert.ToString(dtAdd.Rows[0]["PRINT_1"]);
                Address.PRINT_2 = Convert.ToString(dtAdd.Rows[0]["PRINT_2"]);

                Det.PartyAddress = Address;

                // Unlike the other sections, contacts keep every row, in the order the procedure
                // returns them; an empty table gives an empty list.
                List<PARTY_DESIGNATION_INFO> ListCont = new List<PARTY_DESIGNATION_INFO>();
                DataTable dtCont = dsPartyDet.Tables[2];

                for (int i = 0; i < dtCont.Rows.Count; i++)
                {
                    PARTY_DESIGNATION_INFO Cont = new PARTY_DESIGNATION_INFO();
                    Cont.DESIGNATION = Convert.ToString(dtCont.Rows[i]["DESIGNATION"]);
                    Cont.CONTACT_NAME = Convert.ToString(dtCont.Rows[i]["CONTACT_NAME"]);
                    Cont.CONT_ISD_CODE_PHONE_NO = Convert.ToString(dtCont.Rows[i]["CONT_ISD_CODE_PHONE_NO"]);
                    Cont.CONT_PHONE_NO = Convert.ToString(dtCont.Rows[i]["CONT_PHONE_NO"]);
                    Cont.CONT_ISD_CODE_MOBILE_NO = Convert.ToString(dtCont.Rows[i]["CONT_ISD_CODE_MOBILE_NO"]);
                    Cont.CONT_MOBILE_NO = Convert.ToString(dtCont.Rows[i]["CONT_MOBILE_NO"]);
                    Cont.LOCAL_MOBILE_NO = Convert.ToString(dtCont.Rows[i]["LOCAL_MOBILE_NO"]);
                    Cont.EMAIL_ID = Convert.ToString(dtCont.Rows[i]["EMAIL_ID"]);
                    Cont.PASSPORT_NO = Convert.ToString(dtCont.Rows[i]["PASSPORT_NO"]);
                    Cont.DRIVING_LIC_NO = Convert.ToString(dtCont.Rows[i]["DRIVING_LIC_NO"]);

                    Cont.CONT_SALESMAN = Convert.ToString(dtCont.Rows[i]["CONT_SALESMAN"]);
                    Cont.TRY_SALESMAN = Convert.ToString(dtCont.Rows[i]["TRY_SALESMAN"]);
                    Cont.TRY_VALID_DATE = Convert.ToString(dtCont.Rows[i]["TRY_VALID_DATE"]);
                    Cont.CRM_CONTACT_ID = Convert.ToString(dtCont.Rows[i]["CRM_CONTACT_ID"]);

                    ListCont.Add(Cont);
                }
                // Assigned only after the loop ends, so a failure inside the loop leaves
                // PartyDesignationInfo unset.
                Det.PartyDesignationInfo = ListCont;

                PARTY_BANK_INFO Bank = new PARTY_BANK_INFO();
                DataTable dtBank = dsPartyDet.Tables[3];

                Bank.SEQ_NO = Convert.ToString(dtBank.Rows[0]["SEQ_NO"]);
                Bank.BANK_NAME = Convert.ToString(dtBank.Rows[0]["BANK_NAME"]);
                Bank.AC_NAME = Convert.ToString(dtBank.Rows[0]["AC_NAME"]);
                Bank.AC_NO = Convert.ToString(dtBank.Rows[0]["AC_NO"]);
                Bank.AC_TYPE = Convert.ToString(dtBank.Rows[0]["AC_TYPE"]);
                Bank.CURRENCY = Convert.ToString(dtBank.Rows[0]["CURRENCY"]);
                Bank.IFSC_CODE = Convert.ToString(dtBank.Rows[0]["IFSC_CODE"]);
                Bank.SWIFT_CODE = Convert.ToString(dtBank.Rows[0]["SWIFT_CODE"]);
                Bank.IBAN_NO = Convert.ToString(dtBank.Rows[0]["IBAN_NO"]);
                Bank.ADDRESS = Convert.ToString(dtBank.Rows[0]["ADDRESS"]);
                Bank.CITY = Convert.ToString(dtBank.Rows[0]["CITY"]);
                Bank.STATE = Convert.ToString(dtBank.Rows[0]["STATE"]);
                Bank.COUNTRY = Convert.ToString(dtBank.Rows[0]["COUNTRY"]);
                Bank.PHONE_NO = Convert.ToString(dtBank.Rows[0]["PHONE_NO"]);
                Bank.PIN_CODE = Convert.ToString(dtBank.Rows[0]["PIN_CODE"]);

                // Bank details are the last section; Det is complete only if execution reaches
                // this line.
                Det.PartyBankInfo = Bank;
            }
        }
        catch (Exception except)
        {
            string Error = except.ToString();
        }
        return Det;
    }

    /// <summary>
    /// Passes the contact payload to the update procedure unchanged and returns the scalar the
    /// procedure produces, converted to text.
    /// </summary>
    public string UpdContact(string PartySeq, string Contactjson)
    {
        string result = string.Empty;

        try
        {
            // ExecuteMyScalar returns null on its own failure, and Convert.ToString(null) gives
            // "", so a failed update yields an empty string; the catch below only handles errors
            // raised outside the helper.
            result = Convert.ToString(ExecuteMyScalar("SP_UPD_CONTACT_CRM @p0,@p1", PartySeq, Contactjson));
        }
        catch (Exception except)
        {
            result = except.ToString();
        }

        return result;
    }

    public string UpdPrimarySalesman(string PartySeq, string ContactSeq, string SalesmanSeq)
    {
        string result = string.Empty;

        try
        {
            // A null argument is bound as an empty string by AddParameters, not as SQL NULL.
            result = Convert.ToString(ExecuteMyScalar("SP_UPD_PRIMARY_SALESMAN_CRM @p0,@p1,@p2", PartySeq, ContactSeq, SalesmanSeq));
        }
        catch (Exception except)
        {
            result = except.ToString();
        }

        return result;
    }

    /// <summary>
    /// Same pattern with five positional values. TryValidDate is sent as text, so the procedure is
    /// left to interpret its format.
    /// </summary>
    public string UpdTrySalesman(string PartySeq, string ContactSeq, string SalesmanSeq, string TrySalesmanSeq,string TryValidDate)
    {
        string result = string.Empty;

        try
        {
            // Argument order must match @p0..@p4: party, contact, salesman, try salesman, valid
            // date.
            result = Convert.ToString(ExecuteMyScalar("SP_UPD_TRY_SALESMAN_CRM @p0,@p1,@p2,@p3,@p4", PartySeq, ContactSeq, SalesmanSeq, TrySalesmanSeq, TryValidDate));
        }
        catch (Exception except)
        {
            result = except.ToString();
        }

        return result;
    }

    #endregion


    #region Stock

    /// <summary>
    /// Runs a full stock query under a fixed user id with the caller's filter, then maps each row
    /// to a CRM_STOCK. It also returns the column-to-caption map the client uses to lay out the
    /// grid.
    /// </summary>
    public STOCK_LIST GetStoneDetails(string WhereCondi)
    {
        STOCK_LIST ObjStock = new STOCK_LIST();
        DataSet ds = null;
        // The filter text is passed straight through to ManageStock. There is no try block in this
        // method, so a null DataSet or any failure in the mapping loop reaches the caller as an
        // exception.
        ds = MainWebsite.ManageStock.GetWebStockDataSet("", "10596", "0", "FULL", WhereCondi, "0", "10000", "", 1);
        DataTable dt = ds.Tables[0];

        if (dt != null && dt.Rows.Count > 0)
        {
            List<CRM_STOCK> Data = new List<CRM_STOCK>();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                CRM_STOCK Stock = new CRM_STOCK();

                // Serial numbers are 1-based from row position: row 0 becomes "1", row 1 becomes
                // "2".
                Stock.SRNO = Convert.ToString(i + 1);
                Stock.LAB = Convert.ToString(dt.Rows[i]["LAB_LINK"]);
                Stock.PACKET_NO = Convert.ToString(dt.Rows[i]["PACKET_NO"]);
                Stock.REPORT_NO = Convert.ToString(dt.Rows[i]["REPORT_NO"]);
                // When the filter text contains "UPCOM", the INT_STAGE column is not read and
                // STAGE stays at its default.
                if (!WhereCondi.Contains("UPCOM"))
                {
                    Stock.STAGE = Convert.ToString(dt.Rows[i]["INT_STAGE"]);
                }
                Stock.LOCATION = Convert.ToString(dt.Rows[i]["LOCATION"]);
                // The DNA link is built by appending the packet number to a fixed viewer address.
                Stock.DNA = "http://diadna.com/DiamondView.aspx?pid=" + Convert.ToString(dt.Rows[i]["PACKET_NO"]) + "";
                Stock.SHAPE = Convert.ToString(dt.Rows[i]["SHAPE"]);
                Stock.CTS = Convert.ToString(dt.Rows[i]["CTS"]);
                Stock.COLOR = Convert.ToString(dt.Rows[i]["COLOR"]);
                Stock.PURITY = Convert.ToString(dt.Rows[i]["PURITY"]);
                Stock.SHADE = Convert.ToString(dt.Rows[i]["SHADE"]);
                Stock.RATE = Convert.ToString(dt.Rows[i]["RATE"]);
                // The same "UPCOM" check skips DISC_PER and NET_RATE, leaving both properties
                // unset for those queries.
                if (!WhereCondi.Contains("UPCOM"))
                {
                    Stock.DISC_PER = Convert.ToString(dt.Rows[i]["DISC_PER"]);
                    Stock.NET_RATE = Convert.ToString(dt.Rows[i]["NET_RATE"]);
                }
                Stock.CUT = Convert.ToString(dt.Rows[i]["CUT"]);
                Stock.POLISH = Convert.ToString(dt.Rows[i]["POLISH"]);
                Stock.SYMM = Convert.ToString(dt.Rows[i]["SYMM"]);
                Stock.BRILLIANCY = Convert.ToString(dt.Rows[i]["BRILLIANCY"]);
                Stock.FLS = Convert.ToString(dt.Rows[i]["FLS"]);
                Stock.CENTER_NATTS = Convert.ToString(dt.Rows[i]["CENTER_NATTS"]);
                Stock.SIDE_NATTS = Convert.ToString(dt.Rows[i]["SIDE_NATTS"]);
                Stock.CENTER_FEATHER = Convert.ToString(dt.Rows[i]["CENTER_FEATHER"]);
                Stock.SIDE_FEATHER = Convert.ToString(dt.Rows[i]["SIDE_FEATHER"]);
                Stock.XTOP = Convert.ToString(dt.Rows[i]["XTOP"]);
                Stock.COP = Convert.ToString(dt.Rows[i]["COP"]);
                Stock.POP = Convert.ToString(dt.Rows[i]["POP"]);
                Stock.EYE_CLEAN = Convert.ToString(dt.Rows[i]["EYE_CLEAN"]);
                Stock.TABLE_PER = Convert.ToString(dt.Rows[i]["TABLE_PER"]);
                Stock.DEPTH_PER = Convert.ToString(dt.Rows[i]["DEPTH_PER"]);
                Stock.LENGTH_1 = Convert.ToString(dt.Rows[i]["LENGTH_1"]);
                Stock.WIDTH = Convert.ToString(dt.Rows[i]["WIDTH"]);
                Stock.DEPTH = Convert.ToString(dt.Rows[i]["DEPTH"]);
                Stock.AVG_DIA = Convert.ToString(dt.Rows[i]["AVG_DIA"]);
                Stock.CROWN_ANGLE = Convert.ToString(dt.Rows[i]["CROWN_ANGLE"]);
                Stock.CROWN_HEIGHT = Convert.ToString(dt.Rows[i]["CROWN_HEIGHT"]);
                Stock.PAV_ANGLE = Convert.ToString(dt.Rows[i]["PAV_ANGLE"]);
                Stock.PAV_HEIGHT = Convert.ToString(dt.Rows[i]["PAV_HEIGHT"]);
                Stock.GIRDLE = Convert.ToString(dt.Rows[i]["GIRDLE"]);
                Stock.CULET = Convert.ToString(dt.Rows[i]["CULET"]);
                Stock.LASER_INSCRIPTION = Convert.ToString(dt.Rows[i]["LASER_INSCRIPTION"]);
                Stock.HA = Convert.ToString(dt.Rows[i]["HA"]);
                Stock.REPORT_COMMENT = Convert.ToString(dt.Rows[i]["REPORT_COMMENT"]);
                Stock.KEY_TO_SYMBOLS = Convert.ToString(dt.Rows[i]["KEY_TO_SYMBOLS"]);

                Data.Add(Stock);
            }
            // Data, ColumnList and ColumnCap are set only when rows exist; with no rows the caller
            // gets a STOCK_LIST with all three at their defaults.
            ObjStock.Data = Data;
            // Each comma-separated entry pairs a CRM_STOCK property with its display caption, such
            // as CTS=Carat. Changing a property name means changing its entry here too.
            ObjStock.ColumnList = "SRNO=SrNo,LAB=Lab,PACKET_NO=Packet No,REPORT_NO=Report No,STAGE=Stage,LOCATION=Location,DNA=DNA,SHAPE=Shape,CTS=Carat,COLOR=Col,PURITY=Clarity,SHADE=Shade,RATE=Rap.($),DISC_PER=Disc %,NET_RATE=Price/ct,CUT=Cut,POLISH=Pol,SYMM=Sym,BRILLIANCY=Brl.,FLS=Fls,CENTER_NATTS=CN,SIDE_NATTS=SN,CENTER_FEATHER=CW,SIDE_FEATHER=SW,XTOP=To,COP=Co,POP=Po,EYE_CLEAN=EC,TABLE_PER=Table %,DEPTH_PER=Depth %,LENGTH_1=Length,WIDTH=Width,DEPTH=Depth,AVG_DIA=Ratio,CROWN_ANGLE=C/A,CROWN_HEIGHT=C/H,PAV_ANGLE=P/A,PAV_HEIGHT=P/H,GIRDLE=Girdle,CULET=Culet,LASER_INSCRIPTION=Ins.,HA=H&A,REPORT_COMMENT=Report Comments,KEY_TO_SYMBOLS=Key to Symbols";
            // The same captions as ColumnList in the same order without the property names; keep
            // the two strings in step.
            ObjStock.ColumnCap = "SrNo,Lab,Packet No,Report No,Stage,Location,DNA,Shape,Carat,Col,Clarity,Shade,Rap.($),Disc %,Price/ct,Cut,Pol,Sym,Brl.,Fls,CN,SN,CW,SW,To,Co,Po,EC,Table %,Depth %,Length,Width,Depth,Ratio,C/A,C/H,P/A,P/H,Girdle,Culet,Ins.,H&A,Report Comments,Key to Symbols";
        }
        return ObjStock;
    }

    /// <summary>
    /// Returns the stock listing as the string built by ManageStock.GetWebStock, run as the user
    /// linked to the given party, or "FAIL" on any exception.
    /// </summary>
    public string GetFullStockNew(string dxlcode, string WhereCondi)
    {
        try
        {
            // Fallback user id, used when dxlcode is not numeric or no active user matches it.
            string UserId = "10586";
            long partySeq;
            // The party code goes into the SQL text only after it parses as a long. For example,
            // "1234" gives partySeq 1234 and a lookup is run, while "12a" skips the query and
            // leaves dtUser null.
            DataTable dtUser = long.TryParse(dxlcode, out partySeq)
                ? MainWebsite.DataClass.DataQuery.GetDataTable("SELECT USER_ID,USER_NAME,PASSWORD,USER_TYPE,PARTY_CODE,SQL_PARTY_SEQ FROM USER_MAS WHERE STATUS = 1 AND SQL_PARTY_SEQ = " + partySeq + "")
                : null;
            if (dtUser != null && dtUser.Rows.Count > 0)
            {
                // If several active users share the party sequence, the first row returned wins.
                UserId = dtUser.Rows[0]["USER_ID"].ToString();
            }
            // Same call shape as GetStoneDetails, but the result comes back as a string and not as
            // a DataSet.
            return MainWebsite.ManageStock.GetWebStock("", UserId, "0", "FULL", WhereCondi, "0", " -1", "", 1);
        }
        catch (Exception ex)
        {
            // As in Login, only the inner exception is logged.
            ExceptionHelper.AddException(ex.InnerException);
            return "FAIL";
        }
    }

    #endregion


    #region Report

    /// <summary>
    /// Runs the client-list procedure in its detailed mode (last argument 'Y') and maps each row to
    /// a SalesReport. The outcome goes in Msg: "Success", "No Data Found." or the exception text.
    /// </summary>
    public SalesReportList GetSalesReport(string CURR_DATE, string TYPE, string COUNTRY, string SALESMAN_SEQ)
    {
        SalesReportList Data = new SalesReportList();

        try
        {
            // The four filters are bound positionally to @p0..@p3; the final 'Y' is a literal in
            // the command text.
            DataSet ds = GetDataset("SP_GET_CLIENT_LIST @p0,@p1,@p2,@p3,'Y'", CURR_DATE, TYPE, COUNTRY, SALESMAN_SEQ);

            // When the helper returns null or no tables, nothing is assigned, so Msg and Data keep
            // their defaults and no message explains the empty result.
            if (ds != null && ds.Tables.Count > 0)
            {
                DataTable dt = ds.Tables[0];
                if (dt.Rows.Count>0)
                {
                    List<SalesReport> list = new List<SalesReport>();

                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        SalesReport sale = new SalesReport();
                        sale.PARTY_NAME = Convert.ToString(dt.Rows[i]["PARTY_NAME"]);
                        sale.TYPE = Convert.ToString(dt.Rows[i]["TYPE"]);
                        sale.PRIMARY_SALESMAN = Convert.ToString(dt.Rows[i]["PRIMARY_SALESMAN"]);
                        sale.COMP_EMAIL_ID = Convert.ToString(dt.Rows[i]["COMP_EMAIL_ID"]);
                        sale.COMP_MOBILE_NO = Convert.ToString(dt.Rows[i]["COMP_MOBILE_NO"]);
                        sale.COUNTRY = Convert.ToString(dt.Rows[i]["COUNTRY"]);
                        sale.PURCHASER = Convert.ToString(dt.Rows[i]["PURCHASER"]);
                        sale.MOBILE_NO = Convert.ToString(dt.Rows[i]["MOBILE_NO"]);
                        sale.EMAIL_ID = Convert.ToString(dt.Rows[i]["EMAIL_ID"]);
                        sale.SALESMAN = Convert.ToString(dt.Rows[i]["SALESMAN"]);
                        sale.PHASE_0_PCS = Convert.ToString(dt.Rows[i]["PHASE_0_PCS"]);
                        sale.PHASE_0_VALUE = Convert.ToString(dt.Rows[i]["PHASE_0_VALUE"]);
                        sale.PHASE_1_PCS = Convert.ToString(dt.Rows[i]["PHASE_1_PCS"]);
                        sale.PHASE_1_VALUE = Convert.ToString(dt.Rows[i]["PHASE_1_VALUE"]);
                        sale.PHASE_2_PCS = Convert.ToString(dt.Rows[i]["PHASE_2_PCS"]);
                        sale.PHASE_2_VALUE = Convert.ToString(dt.Rows[i]["PHASE_2_VALUE"]);
                        sale.PHASE_3_PCS = Convert.ToString(dt.Rows[i]["PHASE_3_PCS"]);
                        sale.PHASE_3_VALUE = Convert.ToString(dt.Rows[i]["PHASE_3_VALUE"]);
                        sale.LAST_PCS = Convert.ToString(dt.Rows[i]["LAST_PCS"]);
                        sale.LAST_VALUE = Convert.ToString(dt.Rows[i]["LAST_VALUE"]);
                        sale.LAST_DATE = Convert.ToString(dt.Rows[i]["LAST_DATE"]);
                        sale.JOIN_DATE = Convert.ToString(dt.Rows[i]["JOIN_DATE"]);
                        sale.LEAVE_DATE = Convert.ToString(dt.Rows[i]["LEAVE_DATE"]);
                        sale.PARTY_SEQ = Convert.ToString(dt.Rows[i]["PARTY_SEQ"]);
                        sale.PURCHASER_SEQ = Convert.ToString(dt.Rows[i]["PURCHASER_SEQ"]);
                        sale.SALESMAN_SEQ = Convert.ToString(dt.Rows[i]["SALESMAN_SEQ"]);
                        list.Add(sale);
                    }
                    // The list is attached only when at least one row exists; on "No Data Found."
                    // Data keeps its default.
                    Data.Data = list;
                    Data.Msg = "Success";
                }
                else
                {
                    Data.Msg = "No Data Found.";
                }
            }
        }
        catch (Exception ex)
        {
            string Error = ex.ToString();
            Data.Msg = Error;
        }
        return Data;
    }

    /// <summary>
    /// Returns per-stone sale lines for a date range and lists of names, sellers and countries. A
    /// seller list is required and is checked before any database call.
    /// </summary>
    public SALE_DET_REPORT_LIST SaleDetReport(string FROM_DATE, string TO_DATE, string NAME_LIST, string SELLER_LIST, string COUNTRY_LIST)
    {
        SALE_DET_REPORT_LIST Data = new SALE_DET_REPORT_LIST();

        try
        {
            // An empty or null seller list stops here with a message and no query.
            if (SELLER_LIST != "" && SELLER_LIST !=null)
            {
                // Only FROM_DATE through COUNTRY_LIST are bound (@p0..@p4). The first argument is
                // SQL NULL and the remaining arguments are fixed literals in the command text, so
                // callers cannot change them.
                DataSet ds = GetDataset("SP_GET_SALE NULL,@p0,@p1,@p2,@p3,@p4,0.01,99.99,'PROFORMA','ALL','ALL','ALL',2", FROM_DATE, TO_DATE, NAME_LIST, SELLER_LIST, COUNTRY_LIST);

                if (ds != null && ds.Tables.Count > 0)
                {
                    DataTable dt = ds.Tables[0];
                    if (dt.Rows.Count>0)
                    {
                        List<SALE_DET_REPORT> list = new List<SALE_DET_REPORT>();

                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            SALE_DET_REPORT sale = new SALE_DET_REPORT();
                            // Every column below is read by name; a column missing from the
                            // procedure's result throws, and the catch returns the exception text
                            // in Msg with Data unset.
                            sale.ASSISTED_SALESMAN = Convert.ToString(dt.Rows[i]["ASSISTED_SALESMAN"]);
                            sale.BILL_TYPE_NAME = Convert.ToString(dt.Rows[i]["BILL_TYPE_NAME"]);
                            sale.BLACK_SIZE_1 = Convert.ToString(dt.Rows[i]["BLACK_SIZE_1"]);
                            sale.BLACK_SIZE_2 = Convert.ToString(dt.Rows[i]["BLACK_SIZE_2"]);
                            sale.BRILLIANCY = Convert.ToString(dt.Rows[i]["BRILLIANCY"]);
                            sale.COUNTRY = Convert.ToString(dt.Rows[i]["COUNTRY"]);
                            sale.PURCHASER = Convert.ToString(dt.Rows[i]["PURCHASER"]);
                            sale.BROKER_NAME = Convert.ToString(dt.Rows[i]["BROKER_NAME"]);
                            sale.CM_NO = Convert.ToString(dt.Rows[i]["CM_NO"]);
                            sale.COLOR = Convert.ToString(dt.Rows[i]["COLOR"]);
                            sale.COLOR_NO = Convert.ToString(dt.Rows[i]["COLOR_NO"]);
                            sale.COMM_METHOD_NAME = Convert.ToString(dt.Rows[i]["COMM_METHOD_NAME"]);
                            sale.CROWN_ANGLE = Convert.ToString(dt.Rows[i]["CROWN_ANGLE"]);
                            sale.CROWN_HEIGHT = Convert.ToString(dt.Rows[i]["CROWN_HEIGHT"]);
                            sale.CULET = Convert.ToString(dt.Rows[i]["CULET"]);
                            sale.CUT = Convert.ToString(dt.Rows[i]["CUT"]);
                            sale.CUT_NO = Convert.ToString(dt.Rows[i]["CUT_NO"]);
                            sale.DEPTH = Convert.ToString(dt.Rows[i]["DEPTH"]);
                            sale.DEPTH_PER = Convert.ToString(dt.Rows[i]["DEPTH_PER"]);
                            sale.DISC_PER = Convert.ToString(dt.Rows[i]["DISC_PER"]);
                            sale.AD_RATE = Convert.ToString(dt.Rows[i]["AD_RATE"]);
                            sale.AD_VALUE = Convert.ToString(dt.Rows[i]["AD_VALUE"]);
                            sale.DUE_DATE = Convert.ToString(dt.Rows[i]["DUE_DATE"]);
                            sale.EXCH_RATE = Convert.ToString(dt.Rows[i]["EXCH_RATE"]);
                            sale.EXPORT_OFF = Convert.ToString(dt.Rows[i]["EXPORT_OFF"]);
                            sale.EXPORT_RATE = Convert.ToString(dt.Rows[i]["EXPORT_RATE"]);
                            sale.EXPORT_VALUE = Convert.ToString(dt.Rows[i]["EXPORT_VALUE"]);
                            sale.EYE_CLEAN = Convert.ToString(dt.Rows[i]["EYE_CLEAN"]);
                            sale.FEATHER_SIZE_1 = Convert.ToString(dt.Rows[i]["FEATHER_SIZE_1"]);
                            sale.FEATHER_SIZE_2 = Convert.ToString(dt.Rows[i]["FEATHER_SIZE_2"]);
                            sale.FLS = Convert.ToString(dt.Rows[i]["FLS"]);
                            sale.FLS_COLOR = Convert.ToString(dt.Rows[i]["FLS_COLOR"]);
                            sale.FLS_NO = Convert.ToString(dt.Rows[i]["FLS_NO"]);
                            sale.GIRDLE = Convert.ToString(dt.Rows[i]["GIRDLE"]);
                            sale.GIRDLE_PER = Convert.ToString(dt.Rows[i]["GIRDLE_PER"]);
                            sale.HA = Convert.ToString(dt.Rows[i]["HA"]);
                            sale.INQUIRY_SOURCE = Convert.ToString(dt.Rows[i]["INQUIRY_SOURCE"]);
                            sale.INSCRIPTION = Convert.ToString(dt.Rows[i]["INSCRIPTION"]);
                            sale.INVOICE_NO = Convert.ToString(dt.Rows[i]["INVOICE_NO"]);
                            sale.KEY_TO_SYMBOLS = Convert.ToString(dt.Rows[i]["KEY_TO_SYMBOLS"]);
                            sale.LAB = Convert.ToString(dt.Rows[i]["LAB"]);
                            sale.LAB_NO = Convert.ToString(dt.Rows[i]["LAB_NO"]);
                            sale.LENGTH = Convert.ToString(dt.Rows[i]["LENGTH"]);
                            sale.LESS_1_PER = Convert.ToString(dt.Rows[i]["LESS_1_PER"]);
                            sale.LESS_2_PER = Convert.ToString(dt.Rows[i]["LESS_2_PER"]);
                            sale.NAME = Convert.ToString(dt.Rows[i]["NAME"]);
                            sale.NET_RATE = Convert.ToString(dt.Rows[i]["NET_RATE"]);
                            sale.NET_VALUE = Convert.ToString(dt.Rows[i]["NET_VALUE"]);
                            sale.OPEN_SIZE_1 = Convert.ToString(dt.Rows[i]["OPEN_SIZE_1"]);
                            sale.OPEN_SIZE_2 = Convert.ToString(dt.Rows[i]["OPEN_SIZE_2"]);
                            sale.OPEN_SIZE_3 = Convert.ToString(dt.Rows[i]["OPEN_SIZE_3"]);
                            sale.PAINTING = Convert.ToString(dt.Rows[i]["PAINTING"]);
                            sale.PAVILLION_ANGLE = Convert.ToString(dt.Rows[i]["PAVILLION_ANGLE"]);
                            sale.PAVILLION_HEIGHT = Convert.ToString(dt.Rows[i]["PAVILLION_HEIGHT"]);
                            sale.POLISH = Convert.ToString(dt.Rows[i]["POLISH"]);
                            sale.POLISH_NO = Convert.ToString(dt.Rows[i]["POLISH_NO"]);
                            sale.PURITY = Convert.ToString(dt.Rows[i]["PURITY"]);
                            sale.PURITY_NO = Convert.ToString(dt.Rows[i]["PURITY_NO"]);
                            sale.PURITY_STATUS = Convert.ToString(dt.Rows[i]["PURITY_STATUS"]);
                            sale.RANGE_NAME = Convert.ToString(dt.Rows[i]["RANGE_NAME"]);
                            sale.RANGE_NO = Convert.ToString(dt.Rows[i]["RANGE_NO"]);
                            sale.RATE = Convert.ToString(dt.Rows[i]["RATE"]);
                            sale.RATIO = Convert.ToString(dt.Rows[i]["RATIO"]);
                            sale.REPORT_COMMENTS = Convert.ToString(dt.Rows[i]["REPORT_COMMENTS"]);
                            sale.REPORT_DATE = Convert.ToString(dt.Rows[i]["REPORT_DATE"]);
                            sale.REPORT_NO = Convert.ToString(dt.Rows[i]["REPORT_NO"]);
                            sale.SALESMAN = Convert.ToString(dt.Rows[i]["SALESMAN"]);
                            sale.SHADE = Convert.ToString(dt.Rows[i]["SHADE"]);
                            sale.SHAPE = Convert.ToString(dt.Rows[i]["SHAPE"]);
                            sale.SHAPE_NO = Convert.ToString(dt.Rows[i]["SHAPE_NO"]);
                            sale.STAR = Convert.ToString(dt.Rows[i]["STAR"]);
                            sale.SYMM = Convert.ToString(dt.Rows[i]["SYMM"]);
                            sale.SYMM_NO = Convert.ToString(dt.Rows[i]["SYMM_NO"]);
                            sale.TABLE_PER = Convert.ToString(dt.Rows[i]["TABLE_PER"]);
                            sale.TERMS = Convert.ToString(dt.Rows[i]["TERMS"]);
                            sale.TRANS_DATE = Convert.ToString(dt.Rows[i]["TRANS_DATE"]);
                            sale.VPACKET_NO = Convert.ToString(dt.Rows[i]["VPACKET_NO"]);
                            sale.WGT = Convert.ToString(dt.Rows[i]["WGT"]);
                            sale.WIDTH = Convert.ToString(dt.Rows[i]["WIDTH"]);
                            list.Add(sale);
                        }
                        // As in GetSalesReport, Data is set only on success.
                        Data.Data = list;
                        Data.Msg = "Success";
                    }
                    else
                    {
                        Data.Msg = "No Data Found.";
                    }
                }
            }
            else
            {
                Data.Msg = "Please provide salesman seq..";
            }
        }
        catch (Exception ex)
        {
            string Error = ex.ToString();
            Data.Msg = Error;
        }
        return Data;
    }

    /// <summary>
    /// Calls the same client-list procedure as GetSalesReport with the last argument 'N', and reads
    /// only the Type and CNT columns of each row.
    /// </summary>
    public SalesReportSummaryList GetSalesReportSummary(string CURR_DATE, string TYPE, string COUNTRY, string SALESMAN_SEQ)
    {
        SalesReportSummaryList Data = new SalesReportSummaryList();

        try
        {
            // Apart from the final literal, the parameters match GetSalesReport, so both reports
            // are filtered in the same way.
            DataSet ds = GetDataset("SP_GET_CLIENT_LIST @p0,@p1,@p2,@p3,'N'", CURR_DATE, TYPE, COUNTRY, SALESMAN_SEQ);

            if (ds != null && ds.Tables.Count > 0)
            {
                DataTable dt = ds.Tables[0];
                if (dt.Rows.Count > 0)
                {
                    List<SalesReportSummary> list = new List<SalesReportSummary>();

                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        SalesReportSummary sale = new SalesReportSummary();
                        sale.Type = Convert.ToString(dt.Rows[i]["Type"]);
                        sale.CNT = Convert.ToString(dt.Rows[i]["CNT"]);
                        list.Add(sale);
                    }
                    Data.Data = list;
                    Data.Msg = "Success";
                }
                else
                {
                    Data.Msg = "No Data Found.";
                }
            }
        }
        catch (Exception ex)
        {
            string Error = ex.ToString();
            Data.Msg = Error;
        }
        return Data;
    }

    /// <summary>
    /// Checks the token first, then searches existing clients by text as of CURR_DATE. The result
    /// goes in Det.Data and Det.Msg.
    /// </summary>
    public IsExistingCustomer GetIsExistingClient(string CURR_DATE, string SearchText, string Token)
    {
        IsExistingCustomer Det = new IsExistingCustomer();
        try
        {
            int userid = CloudService.CheckToken(Token);

            // Zero or a negative id stops the search with "Invalid Token"; Track_User_Activity, by
            // contrast, treats only 0 as invalid.
            if (userid <= 0)
            {
                Det.Msg = "Invalid Token";
                return Det;
            }

            DataSet ds = GetDataset("SP_GET_IS_EXISING_CLIENTS @p0,@p1", CURR_DATE, SearchText);

            // A null DataSet, which is how the helper reports a failed query, gives an empty list
            // with "NO-DATA". A DataSet with no tables sets neither Data nor Msg.
            if (ds != null)
            {
                if (ds.Tables.Count > 0)
                {
                    DataTable dt = ds.Tables[0];
                    if (dt.Rows.Count > 0)
                    {
                        List<CustomerDetail> list = new List<CustomerDetail>();

                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            CustomerDetail Client = new CustomerDetail();
                            Client.NAME = Convert.ToString(dt.Rows[i]["NAME"]);
                            Client.EMAIL_ID = Convert.ToString(dt.Rows[i]["EMAIL_ID"]);
                            Client.SALESMAN = Convert.ToString(dt.Rows[i]["SALESMAN"]);
                            Client.SRNO = Convert.ToString(dt.Rows[i]["SRNO"]);
                            list.Add(Client);
                        }
                        Det.Data = list;
                        Det.Msg = "Success";
                    }
                    else
                    {
                        Det.Msg = "No Data Found.";
                    }
                }
            }
            else
            {
                List<CustomerDetail> list = new List<CustomerDetail>();
                Det.Data = list;
                Det.Msg = "NO-DATA";
            }
        }
        catch (Exception ex)
        {
            string Error = ex.ToString();
            Det.Msg = Error;
        }
        return Det;
    }

    /// <summary>
    /// Returns sale totals per salesman for a date range, with Msg set to "Success", "No-Data" or
    /// "ERROR"; Data is never left null.
    /// </summary>
    public List_SALE_FOR_CRM GetSaleForCrm(string SALESMAN_DXL_SEQ, string FromDate, string ToDate)
    {
        List_SALE_FOR_CRM Data = new List_SALE_FOR_CRM();

        List<SALE_FOR_CRM> List_Sale_Crm = new List<SALE_FOR_CRM>();
        try
        {
            object SalesmanSeq;
            // An empty seq is sent as SQL NULL through DBNull.Value, which AddParameters passes
            // through unchanged because it is not a C# null. A null seq instead fails this test,
            // is stored as null, and is then bound as an empty string.
            if (SALESMAN_DXL_SEQ == "")
            {
                SalesmanSeq = DBNull.Value;
            }
            else
            {
                SalesmanSeq = SALESMAN_DXL_SEQ;
            }

            // The command text maps the procedure's named parameters to the positional values; the
            // order of the three arguments must match @p0..@p2.
            DataTable DtCrmSale = GetDataTable("SP_GET_SALE_FOR_CRM @SALESMAN_SEQ=@p0,@FROM_DATE=@p1,@TO_DATE=@p2", SalesmanSeq, FromDate, ToDate);
            if (DtCrmSale != null && DtCrmSale.Rows.Count > 0)
            {
                // Every row is mapped in a single query. If SALESMAN_DXL_SEQ or NEW_REG is NULL in
                // any row, Convert.ToInt32 throws, the assignment never happens, and the catch
                // returns the still-empty list with "ERROR".
                List_Sale_Crm = (from dr in DtCrmSale.Rows.Cast<DataRow>()
                                 select new SALE_FOR_CRM()
                                 {
                                     SALESMAN = Convert.ToString(dr["SALESMAN"]),
                                     PCS = Convert.ToString(dr["PCS"]),
                                     VALUE = Convert.ToString(dr["VALUE"]),
                                     SALESMAN_DXL_SEQ = Convert.ToInt32(dr["SALESMAN_DXL_SEQ"]),
                                     NEW_REG = Convert.ToInt32(dr["NEW_REG"])
                                 }).ToList();

                Data.Data = List_Sale_Crm;
                Data.Msg = "Success";
            }
            else
            {
                Data.Data = List_Sale_Crm;
                Data.Msg = "No-Data";
            }
            return Data;
        }
        catch (Exception)
        {
            Data.Data = List_Sale_Crm;
            Data.Msg = "ERROR";
            return Data;
        }
    }

    #endregion

    #region Connection

    /// <summary>
    /// Always creates a new connection, replacing any earlier one in Conn. The state check is
    /// always true for a fresh SqlConnection, so Open always runs.
    /// </summary>
    private void OpenConn()
    {
        Conn = new SqlConnection();
        Conn.ConnectionString = ConnString;
        if (Conn.State == ConnectionState.Closed)
        {
            Conn.Open();
        }
    }

    /// <summary>
    /// Closes only an open connection; calling it after a failed Open, which leaves the state
    /// Closed, does nothing.
    /// </summary>
    private void CloseConn()
    {
        if (Conn.State == ConnectionState.Open)
        {
            Conn.Close();
        }
    }

    private static void AddParameters(SqlCommand command, object[] values)
    {
        for (int i = 0; i < values.Length; i++)
        {
            // A C# null becomes an empty string, not NULL. To send SQL NULL, pass DBNull.Value as
            // GetSaleForCrm does.
            command.Parameters.AddWithValue("@p" + i, values[i] ?? string.Empty);
        }
    }

    /// <summary>
    /// Runs raw SQL with no parameters and returns every result set, or null if opening, executing
    /// or filling fails. Inside the class, a call with only the SQL string binds to this overload
    /// and not to the params one below.
    /// </summary>
    public DataSet GetDataset(string strSql)
    {
        try
        {
            OpenConn();
            SqlDataAdapter da;
            SqlCommand cmd1 = new SqlCommand(strSql, Conn);
            DataSet ds = new DataSet();
            da = new SqlDataAdapter();
            da.SelectCommand = cmd1;
            // The timeout is in seconds, so a long-running procedure is allowed to run for well
            // over two hours.
            da.SelectCommand.CommandTimeout = 9999;
            da.Fill(ds);
            // Dispose is reached only on success; if Fill throws, the adapter is left to the catch
            // path.
            da.Dispose();

            return ds;
        }
        catch (Exception)
        {
            return null;
        }
        finally
        {
            CloseConn();
        }
    }

    /// <summary>
    /// The parameterised counterpart used by the operations above: values are bound through
    /// AddParameters, and failures are reported as null.
    /// </summary>
    private DataSet GetDataset(string strSql, params object[] values)
    {
        try
        {
            OpenConn();
            SqlCommand cmd1 = new SqlCommand(strSql, Conn);
            AddParameters(cmd1, values);
            cmd1.CommandTimeout = 9999;
            DataSet ds = new DataSet();
            // The using block disposes the adapter even when Fill throws, before the catch returns
            // null.
            using (SqlDataAdapter da = new SqlDataAdapter(cmd1))
            {
                da.Fill(ds);
            }
            return ds;
        }
        catch (Exception)
        {
            return null;
        }
        finally
        {
            CloseConn();
        }
    }

    /// <summary>
    /// Runs a statement without parameters and no time limit. Errors are caught and discarded, so
    /// the method returns normally whether or not the statement ran.
    /// </summary>
    public void ExecuteQuery(string Strque)
    {
        try
        {
            OpenConn();
            cmd = new SqlCommand(Strque, Conn);
            // A CommandTimeout of 0 makes SqlCommand wait without limit.
            cmd.CommandTimeout = 0;
            cmd.ExecuteNonQuery();
        }
        catch (Exception ex)
        {
            string Erorr = ex.ToString();
        }
        finally
        {
            CloseConn();
        }
    }

    /// <summary>
    /// Returns the first column of the first row, or null on any failure. The command keeps
    /// SqlCommand's default timeout, unlike the dataset helpers.
    /// </summary>
    public object ExecuteMyScalar(string strSql)
    {
        try
        {
            OpenConn();
            object retVal;
            SqlCommand cmd1 = new SqlCommand(strSql, Conn);
            retVal = cmd1.ExecuteScalar();
            return retVal;
        }
        catch
        {
            return null;
        }
        finally
        {
            CloseConn();
        }
    }

    /// <summary>
    /// Parameterised form used by the Upd operations. A null result can mean a failed call or an
    /// empty result set, because both come back as null.
    /// </summary>
    private object ExecuteMyScalar(string strSql, params object[] values)
    {
        try
        {
            OpenConn();
            SqlCommand cmd1 = new SqlCommand(strSql, Conn);
            AddParameters(cmd1, values);
            return cmd1.ExecuteScalar();
        }
        catch
        {
            return null;
        }
        finally
        {
            CloseConn();
        }
    }

    /// <summary>
    /// Like the raw GetDataset, but fills only a single DataTable from the first result set.
    /// </summary>
    public DataTable GetDataTable(string strSql)
    {
        try
        {
            OpenConn();
            SqlDataAdapter da;
            SqlCommand cmd1 = new SqlCommand(strSql, Conn);
            DataTable ds = new DataTable();
            da = new SqlDataAdapter();
            da.SelectCommand = cmd1;
            da.SelectCommand.CommandTimeout = 9999;
            da.Fill(ds);
            da.Dispose();
            return ds;
        }
        catch (Exception)
        {
            return null;
        }
        finally
        {
            CloseConn();
        }
    }

    /// <summary>
    /// Parameterised single-table query used by GetSaleForCrm; it returns null on failure, which
    /// that method treats the same as "No-Data".
    /// </summary>
    private DataTable GetDataTable(string strSql, params object[] values)
    {
        try
        {
            OpenConn();
            SqlCommand cmd1 = new SqlCommand(strSql, Conn);
            AddParameters(cmd1, values);
            cmd1.CommandTimeout = 9999;
            DataTable dt = new DataTable();
            using (SqlDataAdapter da = new SqlDataAdapter(cmd1))
            {
                da.Fill(dt);
            }
            return dt;
        }
        catch (Exception)
        {
            return null;
        }
        finally
        {
            CloseConn();
        }
    }

    #endregion

}
