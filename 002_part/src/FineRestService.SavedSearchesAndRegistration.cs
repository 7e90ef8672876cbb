/*
 * Turns a posted search-parameter XML into a flat comma-separated token string, and turns the
 * carat tokens of a stored search back into parameter XML. It also serves a user's saved-search
 * names, memo creation, price cancellation, a dashboard count, customer sign-up or profile update,
 * and lookup lists for the sign-up form. Most operations first turn the caller's token into a user
 * sequence number with CloudService.CheckToken and stop with a login-again reply when that number
 * is zero or negative. Data moves through the SQL helper as text queries or stored-procedure
 * calls, and DataTableToJSONWithStringBuilder turns table results into JSON. Failures come back as
 * status strings, except in SaveSearch and the country, state and city lists, which have no catch
 * and let exceptions reach the caller.
 */
using System;
using System.IO;
using System.ServiceModel.Web;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Web;
using System.Xml;
using System.Xml.Serialization;
using MainWebsite;
using MainWebsite.CloudService;
using System.Web.Services;
using System.Data.SqlClient;
using System.Web.Script.Serialization;
using System.Security.Cryptography;
using System.Web.Script.Services;
using System.Net.Http;
using System.Web.Hosting;
using MainWebsite.DataClass;
using MainWebsite.WebLib;
using MainWebsite.Page_Class;
using UserData = MainWebsite.UserData;

public partial class FineRestService : IFineRestService
{
    #region Additional_API
    /// <summary>
    /// Reads one XML search definition and returns its selections as a single comma-separated
    /// string of tokens, in parameter order, with no leading or trailing comma.
    /// </summary>
    public string SaveSearch(string dte)
    {
        // Each code array and its partner ...DivArr array are parallel: the code at index i is
        // written out as the value at index i of the partner. Both must keep the same length and
        // order; for example CUT code "VG" sits at index 2 of ctArr and becomes "DivCut30" from
        // fsArr.
        string[] ctArr = new string[] { "ID", "EX", "VG", "GD", "FR" };
        string[] fsArr = new string[] { "10", "20", "30", "40", "50" };
        string[] polishArr = new string[] { "EX", "VG", "GD", "FR" };
        string[] polishDivArr = new string[] { "20", "30", "40", "50" };
        string[] SymArr = new string[] { "EX", "VG", "GD", "FR" };
        string[] SymDivArr = new string[] { "20", "30", "40", "50" };
        // flsArr serves both FLS, which writes the partner number from flsDiv, and BRILLIANCY,
        // which writes the code itself.
        string[] flsArr = new string[] { "NON", "FNT", "MED", "STG", "VST", "VSL", "SL" };
        string[] flsDiv = new string[] { "10", "20", "30", "40", "50", "60", "70" };
        string[] colorArr = new string[] { "D", "E", "F", "G", "H", "I", "J", "K", "L", "M", "N-", "FANCY" };
        string[] colorDivArr = new string[] { "10", "20", "30", "40", "50", "60", "70", "80", "90", "100", "110", "111" };
        string[] labArr = new string[] { "GIA", "IGI", "HRD", "OTHERS" };
        string[] labDivArr = new string[] { "10", "20", "30", "Other" };
        string[] haArr = new string[] { "EX", "VG", "GD" };
        string[] purityArr = new string[] { "FL", "IF", "VVS1", "VVS2", "VS1", "VS2", "SI1", "SI2", "SI3", "I1", "I2" };
        string[] purityDivArr = new string[] { "10", "20", "30", "40", "50", "60", "70", "80", "90", "100", "110" };
        // Interior-stage codes are written bare, with no prefix.
        string[] intStageArr = new string[] { "A", "N", "M", "I", "H", "J", "B", "E", "T", "S", "G", "O", "L", "V", "R" };
        // Shape codes are also written bare, so "BR,OV" gives "BR,OV".
        string[] spltArr = new string[] { "BR", "PC", "CS", "CM", "RN", "EM", "AS", "PR", "MQ", "OV", "HT" };
        // Every append below adds a comma only when the string already has content, so the first
        // token never gets a leading comma.
        string strRtnValue = "";
        XmlDocument doc = new XmlDocument();
        // Malformed XML makes LoadXml throw an XmlException, and it leaves this method.
        doc.LoadXml(dte);
        XmlNode xNode = doc.DocumentElement;
        string s1 = xNode.InnerXml; ;
        XmlSerializer serializer = new XmlSerializer(typeof(MainWebsite.Page_Class.ParamList));
        // Only the root's InnerXml is deserialized, so the posted text must wrap the serialized
        // ParamList in one outer element. GetSaveSearch builds its xmlstring in this
        // DocumentElement/ParamList shape.
        MainWebsite.Page_Class.ParamList personList = (MainWebsite.Page_Class.ParamList)serializer.Deserialize(new StringReader(xNode.InnerXml));
        // Parametertype is upper-cased, so type names match in any case. Value codes below are
        // matched exactly and case-sensitively, so "d" does not match "D". A null Parametertype
        // throws NullReferenceException.
        for (int rowi = 0; rowi < personList.MST_Parameter_For_Search_Result.Count; rowi++)
        {
            if (personList.MST_Parameter_For_Search_Result[rowi].Parametertype.ToUpper() == "SHAPE")
            {
                // Upper-casing does not change whether a string is empty, so this is only a
                // non-empty check on the shape codes.
                if (personList.MST_Parameter_For_Search_Result[rowi].Parametervalue_code.ToUpper() != "")
                {
                    string[] tempArr = personList.MST_Parameter_For_Search_Result[rowi].Parametervalue_code.Split(',');
                    foreach (string spltValue in tempArr)
                    {
                        if (spltArr.Contains(spltValue))
                        {
                            strRtnValue += (strRtnValue.Length > 0 ? "," : "") + spltValue;
                        }
                    }
                }
            }
            else if (personList.MST_Parameter_For_Search_Result[rowi].Parametertype.ToUpper() == "CTS")
            {
                // For CTS the value code only has to be non-empty. The carat figures themselves
                // come from FromValue and ToValue.
                if (personList.MST_Parameter_For_Search_Result[rowi].Parametervalue_code.ToUpper() != "")
                {
                    // A dash in FromValue marks it as a list of ranges, and ToValue is then
                    // ignored. For example "0.30-0.39,1.00-1.49" becomes
                    // "#txtFromCarat:0.30-0.39,#txtFromCarat:1.00-1.49".
                    if (personList.MST_Parameter_For_Search_Result[rowi].FromValue.Contains('-'))
                    {
                        string[] tempArr = personList.MST_Parameter_For_Search_Result[rowi].FromValue.Split(',');
                        foreach (string spltValue in tempArr)
                        {
                            strRtnValue += (strRtnValue.Length > 0 ? ",#txtFromCarat:" : "#txtFromCarat:") + spltValue;
                        }
                    }
                    else
                    {
                        // In the plain case each side is written only when it is non-empty. From
                        // "0.5" and To "1" give "#txtFromCarat:0.5,#txtToCarat:1", and an empty To
                        // drops the second token.
                        if (personList.MST_Parameter_For_Search_Result[rowi].FromValue != "")
                        {
                            strRtnValue += (strRtnValue.Length > 0 ? ",#txtFromCarat:" : "#txtFromCarat:") + personList.MST_Parameter_For_Search_Result[rowi].FromValue;
                        }
                        if (personList.MST_Parameter_For_Search_Result[rowi].ToValue != "")
                        {
                            strRtnValue += (strRtnValue.Length > 0 ? ",#txtToCarat:" : "#txtToCarat:") + personList.MST_Parameter_For_Search_Result[rowi].ToValue;
                        }
                    }
                }
            }
            else if (personList.MST_Parameter_For_Search_Result[rowi].Parametertype.ToUpper() == "SHADE")
            {
                // SHADE adds no value, only the type name as stored, with its original case.
                strRtnValue += (strRtnValue.Length > 0 ? "," : "") + personList.MST_Parameter_For_Search_Result[rowi].Parametertype;
            }
            else if (personList.MST_Parameter_For_Search_Result[rowi].Parametertype.ToUpper() == "DISC_PER")
            {
                // Discount bounds follow the same From/To pattern as carat, with #txtFromDisc: and
                // #txtToDisc: prefixes.
                if (personList.MST_Parameter_For_Search_Result[rowi].FromValue != "")
                {
                    strRtnValue += (strRtnValue.Length > 0 ? ",#txtFromDisc:" : "#txtFromDisc:") + personList.MST_Parameter_For_Search_Result[rowi].FromValue;
                }
                if (personList.MST_Parameter_For_Search_Result[rowi].ToValue != "")
                {
                    strRtnValue += (strRtnValue.Length > 0 ? ",#txtToDisc:" : "#txtToDisc:") + personList.MST_Parameter_For_Search_Result[rowi].ToValue;
                }
            }
            else if (personList.MST_Parameter_For_Search_Result[rowi].Parametertype.ToUpper() == "NET_RATE")
            {
                // Price bounds use #txtFromPrice: and #txtToPrice: in the same way.
                if (personList.MST_Parameter_For_Search_Result[rowi].FromValue != "")
                {
                    strRtnValue += (strRtnValue.Length > 0 ? ",#txtFromPrice:" : "#txtFromPrice:") + personList.MST_Parameter_For_Search_Result[rowi].FromValue;
                }
                if (personList.MST_Parameter_For_Search_Result[rowi].ToValue != "")
                {
                    strRtnValue += (strRtnValue.Length > 0 ? ",#txtToPrice:" : "#txtToPrice:") + personList.MST_Parameter_For_Search_Result[rowi].ToValue;
                }
            }
            else if (personList.MST_Parameter_For_Search_Result[rowi].Parametertype.ToUpper() == "COLOR")
            {
                // Codes outside colorArr are dropped without error. "D,N-,FANCY" gives
                // "DivColor10,DivColor110,DivColor111".
                string[] tempArr = personList.MST_Parameter_For_Search_Result[rowi].Parametervalue_code.Split(',');
                foreach (string spltValue in tempArr)
                {
                    if (colorArr.Contains(spltValue))
                    {
                        int arrindex = Array.IndexOf(colorArr, spltValue);
                        strRtnValue += (strRtnValue.Length > 0 ? ",DivColor" : "DivColor") + colorDivArr[arrindex];
                    }
                }
            }
            else if (personList.MST_Parameter_For_Search_Result[rowi].Parametertype.ToUpper() == "PURITY")
            {
                // Clarity codes map by position, so "VS1,SI2" (indexes 4 and 7) gives
                // "DivClarity50,DivClarity80".
                string[] tempArr = personList.MST_Parameter_For_Search_Result[rowi].Parametervalue_code.Split(',');
                foreach (string spltValue in tempArr)
                {
                    if (purityArr.Contains(spltValue))
                    {
                        int arrindex = Array.IndexOf(purityArr, spltValue);
                        strRtnValue += (strRtnValue.Length > 0 ? ",DivClarity" : "DivClarity") + purityDivArr[arrindex];
                    }
                }
            }
            else if (personList.MST_Parameter_For_Search_Result[rowi].Parametertype.ToUpper() == "LAB")
            {
                // GIA becomes "DivLab10" and OTHERS becomes "DivLabOther", the one non-numeric
                // suffix.
                string[] tempArr = personList.MST_Parameter_For_Search_Result[rowi].Parametervalue_code.Split(',');
                foreach (string spltValue in tempArr)
                {
                    if (labArr.Contains(spltValue))
                    {
                        int arrindex = Array.IndexOf(labArr, spltValue);
                        strRtnValue += (strRtnValue.Length > 0 ? ",DivLab" : "DivLab") + labDivArr[arrindex];
                    }
                }
            }
            else if (personList.MST_Parameter_For_Search_Result[rowi].Parametertype.ToUpper() == "HA")
            {
                // HA writes the matched code itself, so "EX" gives "DivHAEX".
                string[] tempArr = personList.MST_Parameter_For_Search_Result[rowi].Parametervalue_code.Split(',');
                foreach (string spltValue in tempArr)
                {
                    if (haArr.Contains(spltValue))
                    {
                        int arrindex = Array.IndexOf(haArr, spltValue);
                        strRtnValue += (strRtnValue.Length > 0 ? ",DivHA" : "DivHA") + spltValue;
                    }
                }
            }
            else if (personList.MST_Parameter_For_Search_Result[rowi].Parametertype.ToUpper() == "CUT")
            {
                // The five cut codes map to 10 through 50, so EX gives "DivCut20".
                string[] tempArr = personList.MST_Parameter_For_Search_Result[rowi].Parametervalue_code.Split(',');
                foreach (string spltValue in tempArr)
                {
                    if (ctArr.Contains(spltValue))
                    {
                        int arrindex = Array.IndexOf(ctArr, spltValue);
                        strRtnValue += (strRtnValue.Length > 0 ? ",DivCut" : "DivCut") + fsArr[arrindex];
                    }
                }
            }
            else if (personList.MST_Parameter_For_Search_Result[rowi].Parametertype.ToUpper() == "POLISH")
            {
                // Polish numbering starts at 20, so EX gives "DivPolish20", the same number EX
                // gets for cut.
                string[] tempArr = personList.MST_Parameter_For_Search_Result[rowi].Parametervalue_code.Split(',');
                foreach (string spltValue in tempArr)
                {
                    if (polishArr.Contains(spltValue))
                    {
                        int arrindex = Array.IndexOf(polishArr, spltValue);
                        strRtnValue += (strRtnValue.Length > 0 ? ",DivPolish" : "DivPolish") + polishDivArr[arrindex];
                    }
                }
            }
            else if (personList.MST_Parameter_For_Search_Result[rowi].Parametertype.ToUpper() == "SYMM")
            {
                // Symmetry uses the same code-to-number table as polish.
                string[] tempArr = personList.MST_Parameter_For_Search_Result[rowi].Parametervalue_code.Split(',');
                foreach (string spltValue in tempArr)
                {
                    if (SymArr.Contains(spltValue))
                    {
                        int arrindex = Array.IndexOf(SymArr, spltValue);
                        strRtnValue += (strRtnValue.Length > 0 ? ",DivSymm" : "DivSymm") + SymDivArr[arrindex];
                    }
                }
            }
            else if (personList.MST_Parameter_For_Search_Result[rowi].Parametertype.ToUpper() == "FLS")
            {
                // Fluorescence runs from NON as "DivFls10" to SL as "DivFls70".
                string[] tempArr = personList.MST_Parameter_For_Search_Result[rowi].Parametervalue_code.Split(',');
                foreach (string spltValue in tempArr)
                {
                    if (flsArr.Contains(spltValue))
                    {
                        int arrindex = Array.IndexOf(flsArr, spltValue);
                        strRtnValue += (strRtnValue.Length > 0 ? ",DivFls" : "DivFls") + flsDiv[arrindex];
                    }
                }
            }
            else if (personList.MST_Parameter_For_Search_Result[rowi].Parametertype.ToUpper() == "BRILLIANCY")
            {
                // Brilliancy accepts the fluorescence codes but keeps the code as its suffix, so
                // "MED" gives "DivBriMED".
                string[] tempArr = personList.MST_Parameter_For_Search_Result[rowi].Parametervalue_code.Split(',');
                foreach (string spltValue in tempArr)
                {
                    if (flsArr.Contains(spltValue))
                    {
                        int arrindex = Array.IndexOf(flsArr, spltValue);
                        strRtnValue += (strRtnValue.Length > 0 ? ",DivBri" : "DivBri") + spltValue;
                    }
                }
            }
            else if (personList.MST_Parameter_For_Search_Result[rowi].Parametertype.ToUpper() == "EYE_CLEAN")
            {
                // Only a FromValue equal to "TRUE", in any case, adds the flag token. "1", "yes"
                // or an empty value add nothing, and a null FromValue throws.
                if (personList.MST_Parameter_For_Search_Result[rowi].FromValue.ToUpper() == "TRUE")
                {
                    strRtnValue += (strRtnValue.Length > 0 ? "," : "") + "DivECY";
                }
            }
            else if (personList.MST_Parameter_For_Search_Result[rowi].Parametertype.ToUpper() == "CANADAMARK")
            {
                // Same true-only rule, giving DivCMY.
                if (personList.MST_Parameter_For_Search_Result[rowi].FromValue.ToUpper() == "TRUE")
                {
                    strRtnValue += (strRtnValue.Length > 0 ? "," : "") + "DivCMY";
                }
            }
            else if (personList.MST_Parameter_For_Search_Result[rowi].Parametertype.ToUpper() == "NEWARRIVAL")
            {
                // Same true-only rule, giving DivNAY.
                if (personList.MST_Parameter_For_Search_Result[rowi].FromValue.ToUpper() == "TRUE")
                {
                    strRtnValue += (strRtnValue.Length > 0 ? "," : "") + "DivNAY";
                }
            }
            else if (personList.MST_Parameter_For_Search_Result[rowi].Parametertype.ToUpper() == "INT_STAGE")
            {
                // Only codes in intStageArr are kept, and each is written unprefixed, so "A,X"
                // gives "A".
                string[] tempArr = personList.MST_Parameter_For_Search_Result[rowi].Parametervalue_code.Split(',');
                foreach (string spltValue in tempArr)
                {
                    if (intStageArr.Contains(spltValue))
                    {
                        int arrindex = Array.IndexOf(flsArr, spltValue);
                        strRtnValue += (strRtnValue.Length > 0 ? "," : "") + spltValue;
                    }
                }
            }
        }
        // The result is empty when the list is empty or nothing matched.
        return strRtnValue;
    }
    /// <summary>
    /// Loads one saved search by name for the token's open session and rebuilds only its carat
    /// ranges as ParamList XML in xmlstring.
    /// </summary>
    public SAVEDSEARCH_RETURN GetSaveSearch(string Token, string SaveName)
    {
        SAVEDSEARCH_RETURN retObj = new SAVEDSEARCH_RETURN();
        string strRtnValue = "";
        PribevioSqlDB objSql = new PribevioSqlDB();
        long tokenNo;
        // The token is a USER_LOG serial number. A non-numeric token is refused before any query
        // runs.
        if (!long.TryParse(Token, out tokenNo))
        {
            retObj.MSG = "LOGIN_AGAIN";
            return retObj;
        }
        // Only a session whose LOGOUT_TIME is still null counts. When there is no row, the scalar
        // converts to an empty string, TryParse fails, and the caller gets LOGIN_AGAIN.
        string USER_SEQ = Convert.ToString(objSql.ExecuteMyScalar("SELECT USER_ID FROM USER_LOG WHERE SRNO=" + tokenNo + " AND LOGOUT_TIME IS NULL"));
        int userSeqNo;
        if (!int.TryParse(USER_SEQ, out userSeqNo) || userSeqNo <= 0)
        {
            retObj.MSG = "LOGIN_AGAIN";
            return retObj;
        }

        // Single quotes in the name are doubled before they go into the literal. "top 1" keeps a
        // single row when several searches share the name.
        DataTable dt = objSql.GetData("select top 1 * FROM DEMANDMST WHERE USER_SEQ=" + USER_SEQ + " and DEMAND_NAME='" + (SaveName ?? "").Replace("'", "''") + "'");
        List<MST_Parameter_For_Search_Result> mstdata = new List<MST_Parameter_For_Search_Result>();

        // When no saved search matches, xmlstring stays empty, but DEMANDNAME still echoes the
        // requested name.
        if (dt != null && dt.Rows.Count > 0)
        {
            strRtnValue = "<DocumentElement><ParamList>";
            if (Convert.ToString(dt.Rows[0]["SEARCH_VALUE"]) != "")
            {
                string temp = "";
                // SEARCH_VALUE is read as comma-separated tokens of the kind SaveSearch produces.
                // Only carat tokens are turned back into elements.
                string[] stringsArr = Convert.ToString(dt.Rows[0]["SEARCH_VALUE"]).Split(',');
                for (int cnt = 0; cnt < stringsArr.Length; cnt++)
                {
                    // A From token starts a new CTS element in temp, and the next To token closes
                    // it and appends it. So "#txtFromCarat:0.5,#txtToCarat:1,DivColor10" yields
                    // one element with FromValue 0.5 and ToValue 1, and DivColor10 is passed over.
                    if (Convert.ToString(stringsArr[cnt]).Contains("#txtFromCarat:") || Convert.ToString(stringsArr[cnt]).Contains("#txtToCarat:"))
                    {
                        if (Convert.ToString(stringsArr[cnt]).Contains("#txtFromCarat:"))
                        {
                            // Index 1 is the text after the first colon, up to any second colon.
                            string[] stringArr = Convert.ToString(stringsArr[cnt]).Split(':');
                            temp = "<MST_Parameter_For_Search_Result>";
                            temp += "<Parametertype>CTS</Parametertype>";
                            temp += "<Parametervalue_code>CTS</Parametervalue_code>";
                            temp += "<FromValue> " + stringArr[1] + " </FromValue>";
                        }
                        else if (Convert.ToString(stringsArr[cnt]).Contains("#txtToCarat:"))
                        {
                            string[] stringArr = Convert.ToString(stringsArr[cnt]).Split(':');
                            temp += "<ToValue> " + stringArr[1] + " </ToValue>";
                            temp += "</MST_Parameter_For_Search_Result>";
                            strRtnValue += temp;
                        }
                    }

                }
            }
            strRtnValue += "</ParamList></DocumentElement>";
        }

        retObj.DEMANDNAME = SaveName;
        retObj.xmlstring = strRtnValue;
        retObj.mst = mstdata;


        return retObj;
    }
    /// <summary>
    /// Lists the names of the token user's saved searches. Each name comes back as its own
    /// SAVEDSEARCH entry.
    /// </summary>
    public List<SAVEDSEARCH> SAVEDSEARCHLIST(string Token)
    {
        PribevioSqlDB objSql = new PribevioSqlDB();
        List<SAVEDSEARCH> mstdata = new List<SAVEDSEARCH>();
        int user_seq = CloudService.CheckToken(Token);
        if (user_seq <= 0)
        {
            SAVEDSEARCH SAVEDSEARCHObj = new SAVEDSEARCH();
            SAVEDSEARCHObj.DEMAND_NAME = "LOGIN_AGAIN";
            mstdata.Add(SAVEDSEARCHObj);
        }
        // user_seq is an int, so the concatenated filter can only hold digits.
        DataTable dt = objSql.GetData("select DEMAND_NAME FROM DEMANDMST WHERE USER_SEQ=" + user_seq);
        if (dt != null && dt.Rows.Count > 0)
        {
            for (int cnt = 0; cnt < dt.Rows.Count; cnt++)
            {
                SAVEDSEARCH SAVEDSEARCHObj = new SAVEDSEARCH();
                SAVEDSEARCHObj.DEMAND_NAME = Convert.ToString(dt.Rows[cnt][0]);
                mstdata.Add(SAVEDSEARCHObj);
            }
        }
        else
        {
            // An empty result comes back as a single NO_RECORD entry rather than an empty list, so
            // callers must check DEMAND_NAME for sentinel values.
            SAVEDSEARCH SAVEDSEARCHObj = new SAVEDSEARCH();
            SAVEDSEARCHObj.DEMAND_NAME = "NO_RECORD";
            mstdata.Add(SAVEDSEARCHObj);
        }

        return mstdata;
    }
    /// <summary>
    /// Adds packets to a memo for the token's user by passing the caller's party, broker, salesman,
    /// stage and source values on. Every other argument is a fixed default.
    /// </summary>
    public string SaveMemo(string PACKETNOS, string PARTY_NAME, int PARTY_SEQ, string BROKER_NAME, int BROKER_SEQ, string SALESMAN, string STAGE, string MEMO_FROM, string TOKEN)
    {
        PribevioSqlDB objSql = new PribevioSqlDB();
        int user_seq = CloudService.CheckToken(TOKEN);
        if (user_seq <= 0)
        {
            // This group replies with "Login Again" text, while GetSaveSearch and SAVEDSEARCHLIST
            // use the LOGIN_AGAIN marker. Callers must check for both forms.
            return "Login Again";
        }
        return DataQuery.Save_AddToMemo(PACKETNOS, PARTY_NAME, PARTY_SEQ, BROKER_NAME, BROKER_SEQ, Convert.ToInt32(user_seq), "","", 0, 0, 0, SALESMAN, STAGE, MEMO_FROM, "", "", "0", "", "0", "", "", "");
    }
    /// <summary>
    /// Cancels a price for one packet on behalf of the token's user.
    /// </summary>
    public string PriceCancel(string TOKEN, string PacketNo)
    {
        PribevioSqlDB objSql = new PribevioSqlDB();
        int user_seq = CloudService.CheckToken(TOKEN);
        if (user_seq <= 0)
        {
            return "Login Again";
        }
        try
        {
            // Runs the CANCEL_PRICE procedure with the user sequence and the packet number as
            // quoted arguments, doubling quotes in the packet number. Any exception gives "Fail",
            // and otherwise the reply is "success".
            objSql.GetData("CANCEL_PRICE '" + Convert.ToString(user_seq) + "','" + (PacketNo ?? "").Replace("'", "''") + "'");
        }
        catch (Exception)
        {
            return "Fail";
        }
        return "success";
    }
    /// <summary>
    /// Returns the token user's dashboard counts as JSON.
    /// </summary>
    public string DashBoradNew(string Token)
    {
        try
        {
            PribevioSqlDB objSql = new PribevioSqlDB();
            int user_seq = CloudService.CheckToken(Token);
            if (user_seq <= 0)
            {
                return "Login Again";
            }
            string token = Convert.ToString(user_seq);
            // The user sequence is passed as the only argument to the count procedure. Whatever
            // table it returns is serialized as it is.
            DataTable tstDt = objSql.GetData("GET_DASHBORAD_COUNT " + token);
            string results = DataTableToJSONWithStringBuilder(tstDt);
            return results;
        }
        catch (Exception ex)
        {
            ExceptionHelper.AddException(ex.InnerException);
            // Any failure is logged through ExceptionHelper, and the reply is "FAIL", not "Fail"
            // as in PriceCancel.
            return "FAIL";
        }
    }
    /// <summary>
    /// With insert equal to 0 this signs up a new customer without a token. Any other value updates
    /// the user that the token resolves to. Either way it fills a UserData record and calls
    /// PopulateRecord.
    /// </summary>
    public string UserRegistration(string Token, int insert, UserDataView UserData)
    {
        try
        {
            PribevioSqlDB objSql = new PribevioSqlDB();
            string user_seq = "0";
            string id = string.Empty;
            // Only updates need a valid token. For sign-ups user_seq stays "0", which later
            // becomes USER_ID and EDIT_BY.
            if (insert != 0)
            {
                int user_seqNum = CloudService.CheckToken(Token);
                if (user_seqNum <= 0)
                {
                    return "Login Again";
                }
                user_seq = Convert.ToString(user_seqNum);
            }

            UserData userobj = new UserData();
            int UserDataCnt = 0;
            // The duplicate-email check only blocks new sign-ups, so an update may keep an email
            // that is already registered.
            UserDataCnt = Convert.ToInt32(userobj.User_Mas(UserData.EMAIL_ID));
            if (UserDataCnt > 0 && insert == 0)
            {
                return "Exist";
            }
            DateTime? dob = null;
            // The birth date must be dd-MM-yyyy, so "05-03-1990" becomes 5 March 1990. Any other
            // format throws FormatException, and the catch turns that into "FAIL".
            if (Convert.ToString(UserData.BIRTH_DATE) != "")
            {
                var yourDate = DateTime.ParseExact(UserData.BIRTH_DATE.ToString(), "dd-MM-yyyy", null).ToString("yyyy-MM-dd");
                dob = (DateTime?)Convert.ToDateTime(yourDate);
            }
            string mno = string.Empty;
            mno = UserData.PHONE_NO_1;
            string PHONE_NO_2 = string.Empty;
            string fax = string.Empty;
            string emailid = string.Empty;
            string mob = string.Empty;
            string compdesc = string.Empty;
            PHONE_NO_2 = UserData.PHONE_NO_2;
            fax = UserData.FAX_NO;
            emailid = UserData.EMAIL_ID;
            mob = UserData.MOBILE_NO;
            if (UserData.COMPANY_DESC != null)
            {
                // Both double and single quotes are stripped from the company description, so A
                // "B" C's becomes A B Cs.
                compdesc = Convert.ToString(UserData.COMPANY_DESC).Replace("\"", "").Replace("'", "");
            }
            else
            {
                compdesc = "";
            }


            // TRANSTYPE 0 with USER_ID 0 marks a new record. TRANSTYPE 1 with the token's own id
            // marks an update.
            if (Convert.ToInt32(insert) == 0)
            {
                userobj.USER_ID = 0;
                userobj.TRANSTYPE = 0;
            }
            else
            {
                userobj.USER_ID = Convert.ToInt32(user_seq);
                userobj.TRANSTYPE = 1;
            }
            userobj.MEMBER_TYPE = userobj.getMemberTypeNo(Convert.ToChar("C"));
            userobj.USER_NAME = UserData.EMAIL_ID;
            userobj.PASSWORD = UserData.PASSWORD;
            userobj.FIRST_NAME = UserData.FIRST_NAME;
            userobj.MIDDLE_NAME = UserData.MIDDLE_NAME;
            userobj.LAST_NAME = UserData.LAST_NAME;
            // An empty or null display name falls back to the first name.
            userobj.DISPLAY_NAME = UserData.DISPLAY_NAME == "" || UserData.DISPLAY_NAME == null ? UserData.FIRST_NAME : UserData.DISPLAY_NAME;
            userobj.ADDRESS_1 = UserData.ADDRESS_1;
            userobj.ADDRESS_2 = UserData.ADDRESS_2;
            userobj.ADDRESS_3 = UserData.ADDRESS_3;
            userobj.CITY = UserData.CITY;
            userobj.STATE = UserData.STATE;
            userobj.COUNTRY = UserData.COUNTRY;
            userobj.PIN_CODE = UserData.PIN_CODE;
            userobj.BIRTH_DATE = (DateTime?)(Convert.ToDateTime(dob));
            userobj.PHONE_NO_1 = mno;
            userobj.PHONE_NO_2 = PHONE_NO_2;
            userobj.MOBILE_NO = mob;
            userobj.FAX_NO = fax;
            userobj.EMAIL_ID = UserData.EMAIL_ID;
            userobj.COMPANY_NAME = UserData.COMPANY_NAME;
            userobj.COMPANY_TYPE = UserData.COMPANY_TYPE;
            userobj.WEBSITE = UserData.WEBSITE;
            userobj.COMPANY_DESC = compdesc;
            userobj.PREF_SHIP_AGENT = UserData.PREF_SHIP_AGENT;
            userobj.PAN_NO = UserData.PAN_NO;
            userobj.BUSINESS_REG_NO = UserData.BUSINESS_REG_NO;
            userobj.BANK_MARKET_REF_1 = UserData.BANK_MARKET_REF_1;
            userobj.BANK_MARKET_REF_2 = UserData.BANK_MARKET_REF_2;
            userobj.BANK_MARKET_REF_3 = UserData.BANK_MARKET_REF_3;
            userobj.PERSON_NAME_1 = UserData.PERSON_NAME_1;
            userobj.PERSON_NAME_2 = UserData.PERSON_NAME_2;
            userobj.PERSON_NAME_3 = UserData.PERSON_NAME_3;
            userobj.QQ_ID = UserData.QQ_ID;
            userobj.SKYPE_ID = UserData.SKYPE_ID;
            userobj.FACEBOOK_ID = UserData.FACEBOOK_ID;
            userobj.TWITTER_ID = UserData.TWITTER_ID;
            userobj.LINKEDIN_ID = UserData.LINKEDIN_ID;
            userobj.RAPNET_ID = UserData.RAPNET_ID;
            userobj.SOCIAL_SECURITY_NO = UserData.SOCIAL_SECURITY_NO;
            userobj.PASSPORT_NO = UserData.PASSPORT_NO;
            userobj.IDEX_ONLINE_ID = UserData.IDEX_ONLINE_ID;
            userobj.DIAMOND_WORLD_ID = UserData.DIAMOND_WORLD_ID;
            // Each business-type flag goes through Convert.ToByte. A value that cannot convert to
            // a byte throws, and the catch turns that into "FAIL".
            userobj.WHOLE_SELLER = (int)Convert.ToByte(UserData.WHOLE_SELLER);
            userobj.POLISHED_DIST = (int)Convert.ToByte(UserData.POLISHED_DIST);
            userobj.JEWELLERY_MFG = (int)Convert.ToByte(UserData.JEWELLERY_MFG);
            userobj.END_USER = (int)Convert.ToByte(UserData.END_USER);
            userobj.RETAILER = (int)Convert.ToByte(UserData.RETAILER);
            userobj.OTHER = (int)Convert.ToByte(UserData.OTHER);
            // The registration date, status 2, cleared activation and expiry dates, and the
            // CUSTOMER type are set on every call, updates included.
            userobj.REG_DATE = (DateTime?)(DateTime.Now);
            userobj.ACTIVATE_DATE = null;
            userobj.EXPIRE_DATE = null;
            userobj.STATUS = (int)Convert.ToByte(2);
            userobj.USER_TYPE = "CUSTOMER";
            userobj.KEEP_ME_UPDATED = 0;
            userobj.SEND_ME_STOCK = 0;
            userobj.INT_PER = 0;
            userobj.GROUP_ID = 0;
            // The salesman code is kept on the record and is also used below to find the salesman
            // for sign-up mail.
            userobj.SALESMAN_CODE = Convert.ToInt64(UserData.SALESMAN_CODE);
            userobj.EDIT_BY = Convert.ToInt32(user_seq);
            userobj.SOURCE_OF_REG = UserData.SOURCE_OF_REG;
            // PopulateRecord runs only after every field is set, and the sign-up mails go out only
            // after it returns.
            userobj.PopulateRecord();
            // Mail goes out only for new sign-ups. Updates return straight after PopulateRecord.
            if (Convert.ToInt32(insert) == 0)
            {
                #region New_Reg_mail
                // The verification link carries the email address itself as its ID value.
                string mailbody = "We request you to please click on the below link to validate your email id.<br/><br/><br/>https://portal.example/User/VerifiedEmailID.aspx?ID=" + emailid + "<br/><br/>Once the email id is verified we will activate your account on our website.";
                PribevioSqlDB pribevioDB = new PribevioSqlDB();
                // The salesman is found by user_id among SALESMAN rows. When none matches, only
                // the customer mail goes out.
                DataTable Adm = pribevioDB.GetData("SELECT DISPLAY_NAME,EMAIL_ID FROM USER_MAS WHERE USER_TYPE='SALESMAN' and user_id =" + userobj.SALESMAN_CODE);
                // The full name is built by joining first, middle and last name with no separator,
                // and a null part counts as empty, so "Ann" + null + "Lee" gives "AnnLee".
                MailContext.RegistrationMailContent("Registration", "CUSTOMER", (UserData.FIRST_NAME + UserData.MIDDLE_NAME + UserData.LAST_NAME), UserData.COMPANY_NAME, Convert.ToString((UserData.DISPLAY_NAME == "" ? UserData.FIRST_NAME : UserData.DISPLAY_NAME)), emailid, mailbody, "");
                if (Adm != null && Adm.Rows.Count > 0)
                {
                    MailContext.RegistrationMailContent("Registration", "SALESMAN", (UserData.FIRST_NAME + UserData.MIDDLE_NAME + UserData.LAST_NAME), UserData.COMPANY_NAME, Convert.ToString((UserData.DISPLAY_NAME == "" ? UserData.FIRST_NAME : UserData.DISPLAY_NAME)), Adm.Rows[0]["EMAIL_ID"].ToString(), "", "");
                    MailContext.RegistrationMailContent("Registration", "Admin", (UserData.FIRST_NAME + UserData.MIDDLE_NAME + UserData.LAST_NAME), UserData.COMPANY_NAME, Adm.Rows[0]["DISPLAY_NAME"].ToString(), emailid, "", "");
                }
                #endregion
            }

            return "success";
        }
        catch (Exception ex)
        {
            // Every step, PopulateRecord and mailing included, shares this catch. A "FAIL" that
            // happens after PopulateRecord can therefore come with a record that was already
            // written.
            ExceptionHelper.AddException(ex.InnerException);
            return "FAIL";
        }
    }
    /// <summary>
    /// Returns four JSON strings at fixed positions: 0 salesmen, 1 company types, 2 shipping
    /// agents, 3 the first country/state table. Callers read them by index.
    /// </summary>
    public List<string> RegAllDetailList()
    {
        List<string> strRtnValue = new List<string>();
        try
        {
            // Country data is fetched first but added last. An exception returns the entries added
            // so far, so a failure in this first call yields an empty list.
            DataSet dsCountryState = DataQuery.Get_Country_State_Data(0, 0);
            string tstDt = DataTableToJSONWithStringBuilder(dsCountryState.Tables[0]);

            UserData userobj = new UserData();
            strRtnValue.Add(userobj.GetSalesmanListJson());
            strRtnValue.Add(userobj.GetGeneralMas("COMPANY_TYPE"));
            strRtnValue.Add(userobj.GetGeneralMas("SHIP_AGENT"));
            strRtnValue.Add(tstDt);
            return strRtnValue;
        }
        catch (Exception ex)
        {
            ExceptionHelper.AddException(ex.InnerException);
            return strRtnValue;
        }
    }
    /// <summary>
    /// Returns the country list as JSON. It has no catch, so database errors reach the caller.
    /// </summary>
    public string countryList()
    {
        PribevioSqlDB objSql = new PribevioSqlDB();
        DataTable tstDt = objSql.GetData("GET_COUNTRY");
        string results = DataTableToJSONWithStringBuilder(tstDt);
        return results;
    }
    public string StateList(int country)
    {
        PribevioSqlDB objSql = new PribevioSqlDB();
        // The country id is an int, so only digits are appended to the procedure call.
        DataTable tstDt = objSql.GetData("GET_STATE " + country);
        string results = DataTableToJSONWithStringBuilder(tstDt);
        return results;
    }
    public string CityList(int country, int state)
    {
        PribevioSqlDB objSql = new PribevioSqlDB();
        // Country comes before state in the argument order of the city procedure.
        DataTable tstDt = objSql.GetData("GET_CITY " + country + "," + state);
        string results = DataTableToJSONWithStringBuilder(tstDt);
        return results;
    }
    /// <summary>
    /// Uses the same COMPANY_TYPE lookup that fills position 1 of RegAllDetailList.
    /// </summary>
    public string CompanyTypeList()
    {
        UserData userobj = new UserData();
        string CompanyTypeList = userobj.GetGeneralMas("COMPANY_TYPE");
        return CompanyTypeList;
    }
    /// <summary>
    /// Uses the same SHIP_AGENT lookup that fills position 2 of RegAllDetailList.
    /// </summary>
    public string ShipAgentList()
    {
        UserData userobj = new UserData();
        string ShipAgentList = userobj.GetGeneralMas("SHIP_AGENT");
        return ShipAgentList;
    }
    /// <summary>
    /// Runs a per-user procedure for the token's user and returns its table as JSON. It gives
    /// "Login Again" for a bad token and "FAIL" after logging any exception.
    /// </summary>
    public string GetSkypeId(string Token)
    {
        try
        {
            PribevioSqlDB objSql = new PribevioSqlDB();
            int user_seq = CloudService.CheckToken(Token);
            if (user_seq <= 0)
            {
                return "Login Again";
            }
            DataTable tstDt = objSql.GetData("GET_SKYPE_ID " + Convert.ToString(user_seq));
            string results = DataTableToJSONWithStringBuilder(tstDt);
            return results;
        }
        catch (Exception ex)
        {
            ExceptionHelper.AddException(ex.InnerException);
            return "FAIL";
        }
    }
    #endregion
}
