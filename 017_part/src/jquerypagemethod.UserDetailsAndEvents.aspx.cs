/*
 * Static ASP.NET page methods, marked for JSON script access with session enabled, serve a client
 * page that shows one user's registration record and manages e-mail addresses and their event
 * alerts. Each method creates its own PribevioSqlDB, runs SQL built by string concatenation
 * against tables such as USER_MAS, email_mas and EMAIL_DETAIL, and returns a serialized string, a
 * table passed through DatatableToJson, or the literal "Success". printUserDetail is the only
 * method that renders markup: it reads three tables plus company info and returns one HTML block.
 * The alert methods share data through EMAIL_DETAIL, which SaveEventDetail rewrites and
 * GetUserEvent reads back. They also share the ALERT_BASED_EVENT setting, which SaveEventDetail
 * reads directly and GetUserEmailGrid reads from the session key Alert_Based_Event.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.SessionState;
using System.Data;
using System.Web.Script.Serialization;
using System.Web.Script.Services;
using System.Web.Services;
using MainWebsite;

public partial class jquerypagemethod : System.Web.UI.Page, IRequiresSessionState
{
    /// <summary>
    /// Returns a JSON-serialized HTML report for one user in four steps: load the USER_MAS row with
    /// display columns computed in SQL, HTML-encode its text values, load member type, group and
    /// company info, then splice everything into fixed table markup. Every section reads Rows[0] of
    /// dtUser, dtGroup and dtMember, so the user must exist and must have matching MEMBER_MAS and
    /// USER_GROUP rows. If any of the three tables is empty, the row indexer throws and no partial
    /// report is returned.
    /// </summary>
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    [WebMethod(EnableSession = true)]

    public static string printUserDetail(string userId)
    {
        DataTable dtUser = new DataTable();
        DataTable dtMember = new DataTable();
        DataTable dtGroup = new DataTable();
        UserData usrData = new UserData();
        PribevioSqlDB dbPribevio = new PribevioSqlDB();
        CompMas compData = new CompMas();

        string userDetail = string.Empty;
        string mySQL = string.Empty;

        long userIdValue;
        // A userId that is not a valid long leaves userIdValue at 0, because TryParse sets its out
        // value to 0 on failure and its result is not checked; the queries then run for USER_ID 0.
        // Only the parsed number, never the raw text, goes into the three SQL strings.
        long.TryParse(userId, out userIdValue);

        // Dates are converted in SQL with style 105, which matches the dd-mm-yyyy note printed at
        // the foot of the report. REG_DATE1 joins that date with 15 characters taken from position
        // 11 of a second conversion. Each business-type flag becomes either the attribute text
        // checked = 'checked' (the doubled quotes are SQL escapes) or a single space, and that
        // text is later placed directly inside an input tag. The trailing * adds every raw
        // USER_MAS column after the computed ones.
        mySQL = " SELECT ROW_NUMBER() OVER (ORDER BY  USER_ID DESC)    AS SRNO,FIRST_NAME + ' ' + MIDDLE_NAME + ' ' + LAST_NAME AS NAME," + Environment.NewLine +
                " CASE WHEN STATUS=1   THEN 'Active' ELSE 'Non Active' END AS STATUS ,  CONVERT(VARCHAR(10),BIRTH_DATE,105) AS BIRTH_DATE1," + Environment.NewLine +
                 " CONVERT(VARCHAR,REG_DATE,105) + SUBSTRING(CONVERT(VARCHAR,REG_DATE,131),11,15) AS REG_DATE1," + Environment.NewLine +
                " CONVERT(VARCHAR(10),ACTIVATE_DATE,105) AS ACT_DATE1,CONVERT(VARCHAR(10),EXPIRE_DATE,105) AS EXP_DATE1, " + Environment.NewLine +
                " CONVERT(VARCHAR(10),REF_REMIND_DATE,105) AS REF_REMIND_DATE1," + Environment.NewLine +
                " CASE WHEN WHOLE_SELLER = 1 THEN 'checked = ''checked''' ELSE ' ' END AS WHOLE_SELLER," + Environment.NewLine +
                " CASE WHEN JEWELLERY_MFG = 1 THEN 'checked = ''checked''' ELSE ' ' END AS JEWELLERY_MFG," + Environment.NewLine +
                " CASE WHEN POLISHED_DIST = 1 THEN 'checked = ''checked''' ELSE ' ' END AS POLISHED_DIST," + Environment.NewLine +
                " CASE WHEN END_USER = 1 THEN 'checked = ''checked''' ELSE ' ' END AS END_USER," + Environment.NewLine +
                " CASE WHEN RETAILER = 1 THEN 'checked = ''checked''' ELSE ' ' END AS RETAILER," + Environment.NewLine +
                " CASE WHEN OTHER = 1 THEN 'checked = ''checked''' ELSE ' ' END AS OTHER," +
                "*  FROM USER_MAS WHERE 1=1";


        // Only the numeric userIdValue goes between the quotes, so the filter text is digits,
        // optionally preceded by a minus sign.
        dtUser = dbPribevio.GetData(mySQL + "AND USER_ID = '" + userIdValue + "'");
        foreach (DataColumn col in dtUser.Columns)
        {
            // Every string column of the user row is HTML-encoded in place before any value
            // reaches the markup, so characters such as < or & in a company description show as
            // text. The six checkbox columns are skipped because they carry attribute markup that
            // must reach the input tag unchanged; encoding would escape their quote characters.
            // Non-string columns fail the type test and later render through ToString, and DBNull
            // cells are left alone and render as empty strings.
            if (col.DataType != typeof(string) || "WHOLE_SELLER,JEWELLERY_MFG,POLISHED_DIST,END_USER,RETAILER,OTHER".Split(',').Contains(col.ColumnName)) continue;
            foreach (DataRow row in dtUser.Rows)
                if (row[col] != DBNull.Value) row[col] = HttpUtility.HtmlEncode(row[col].ToString());
        }


        string muSql = string.Empty;

        // Member type comes from the join MEMBER_TYPE = MEMBER_NO, and only its DESCRIPTION is
        // rendered, as Member Type in User Settings. This table does not pass through the encoding
        // loop above, so its text is inserted as returned.
        muSql = "SELECT A.USER_ID,A.USER_NAME,M.MEMBER_TYPE,M.DESCRIPTION FROM USER_MAS A,MEMBER_MAS M WHERE A.MEMBER_TYPE=M.MEMBER_NO AND A.USER_ID = " + userIdValue;
        dtMember = dbPribevio.GetData(muSql);

        string grSql = string.Empty;

        // The group name comes from the join GROUP_ID = SRNO and is rendered as User Group. Like
        // the member table, it does not pass through the encoding loop.
        grSql = "SELECT A.USER_ID,A.USER_NAME,UG.GROUP_NAME FROM USER_MAS A,USER_GROUP UG WHERE A.GROUP_ID=UG.SRNO AND USER_ID = " + userIdValue;
        dtGroup = dbPribevio.GetData(grSql);

        // Company details for the report header are fetched with a null argument. COMPNAME, the
        // address parts, CITY and both phone numbers are inserted as returned.
        compData = CompMas.GetCompanyInfo(null);

        string status = string.Empty;
        string statusDis = string.Empty;

        // The test compares against the CASE output 'Active' from the SQL, not the raw STATUS
        // number. Any other text, including 'Non Active', shows as "Not Active" beside User
        // Status.
        if (dtUser.Rows[0]["STATUS"].ToString() == "Active")
        {
            statusDis = "Active";
        }
        else
        {
            statusDis = "Not Active";
        }



        // The markup is one concatenated expression: a company header, then Login, Personal,
        // Business and User Settings sections as bordered 750-pixel tables, each value cell
        // reading a named column of Rows[0]. Renaming or dropping a USER_MAS column, or an alias
        // in the SQL above, makes the matching indexer throw instead of rendering a blank cell.
        // Units are literal text: "hrs." after HOLD_DURATION, a dollar sign after CR_LIMIT and a
        // percent sign after INT_PER.
        userDetail = "<div style='border-style: groove; border-width: medium; width: 800px;'> " + Environment.NewLine +
                "<table width='750' align='center'>" + Environment.NewLine +
               "<tr align='center' style='font-weight: bold; font-family: verdana; font-size: 16px;text-decoration: underline;'>" + Environment.NewLine +
               "<td> " + compData.COMPNAME + "</td>" + Environment.NewLine +
               "</tr>" + Environment.NewLine +
               "<tr align='center' style='font-family: verdana; font-size: 11px;'>" + Environment.NewLine +
               "<td> " + compData.ADDRESS_1 + "&nbsp" + compData.ADDRESS_2 + "&nbsp" + compData.CITY + " </td> " + Environment.NewLine +
               "</tr>" + Environment.NewLine +
               "<tr align='center' style='font-family: verdana; font-size: 11px;'>" + Environment.NewLine +
               "<td> Phone No:" + compData.PHONE_NO_1 + ", " + compData.PHONE_NO_2 + " </td>" + Environment.NewLine +
               "</tr>" + Environment.NewLine +
               "</table>" + Environment.NewLine +

                    "<table width='750' align='center'>" + Environment.NewLine +
                    "<tr style='font-weight: bold; font-family: Calibri; font-size: 16px;' align='center'>" + Environment.NewLine +
                    "<td><u>Customer Registration Details:</u></td>" + Environment.NewLine +
                    "</tr>" + Environment.NewLine +
                    "</table>" + Environment.NewLine +




                    "<table width='750' align='center'>" + Environment.NewLine +
                    "<tr style='font-weight: bold; font-family: verdana; font-size: 12px;'>" + Environment.NewLine +
                    "<td><u>Login Details:</u></td>" + Environment.NewLine +
                    "<td align = 'right' style='font-family: Calibri; font-size: 16px;' >User Status:" + statusDis + " </td>" + Environment.NewLine +
                    "</tr>" + Environment.NewLine +
                    "</table> " + Environment.NewLine +
                    "<table align='center' width='750' frame='box' style='border-style: solid; border-width: 1px'>" + Environment.NewLine +
                    "<tr style='font-family: verdana; font-size: 11px;'>" + Environment.NewLine +
                    "<td style='font-weight: bold; width: 130px;' align='left'>User Name:</td>" + Environment.NewLine +
                    "<td style='width: 250px;'> " + dtUser.Rows[0]["USER_NAME"].ToString() + " </td> " + Environment.NewLine +
                    "<td style='font-weight: bold; width: 130px;' align='left'> Register Date: </td> " + Environment.NewLine +
                    "<td style='width: 250px;'> " + dtUser.Rows[0]["REG_DATE1"].ToString() + "</td> " + Environment.NewLine +
                    "</tr> " + Environment.NewLine +
                    "<tr style='font-family: verdana; font-size: 11px;'>" + Environment.NewLine +
                    "<td style='font-weight: bold;' align='left'> Display Name: </td> " + Environment.NewLine +
                    "<td style='width: 250px;'> " + dtUser.Rows[0]["DISPLAY_NAME"].ToString() + " </td> " + Environment.NewLine +
                    "<td style='font-weight: bold;' align='left'> Activation Date:</td>" + Environment.NewLine +
                    "<td style='width: 250px;'> " + dtUser.Rows[0]["ACT_DATE1"].ToString() + "</td>" + Environment.NewLine +
                    "</tr> " + Environment.NewLine +
                    "</table> " + Environment.NewLine +



                    "<table width='750' align='center'> " + Environment.NewLine +
                    "<tr style='font-weight: bold; font-family: verdana; font-size: 12px;'> " + Environment.NewLine +
                    "<td><u>Personal Details:</u> </td> " + Environment.NewLine +
                    "</tr> " + Environment.NewLine +
                    "</table> " + Environment.NewLine +
                    "<table align='center' width='750' style='border-style: solid; border-width: 1px'> " + Environment.NewLine +
                    "<tr style='font-family: verdana; font-size: 11px;'> " + Environment.NewLine +
                    "<td style='font-weight: bold; width: 130px;' align='left'>Full Name:</td> " + Environment.NewLine +
                    "<td style='width: 250px;'> " + dtUser.Rows[0]["FIRST_NAME"].ToString() + " " + dtUser.Rows[0]["MIDDLE_NAME"].ToString() + " " + dtUser.Rows[0]["LAST_NAME"].ToString() + " " + Environment.NewLine +

                    "<td style='font-weight: bold;' align='left'> STD Code: </td> " + Environment.NewLine +
                    "<td style='width: 250px;'> " + dtUser.Rows[0]["STD_CODE"].ToString() + " </td> " + Environment.NewLine +
                    "</tr> " + Environment.NewLine +
                    "<tr style='font-family: verdana; font-size: 11px;'> " + Environment.NewLine +
                    "<td style='font-weight: bold; width: 130px;' align='left' valign='top'> Address: </td> " + Environment.NewLine +
                    "<td style='width: 250px;'> " + dtUser.Rows[0]["ADDRESS_1"].ToString() + " " + dtUser.Rows[0]["ADDRESS_2"].ToString() + " " + dtUser.Rows[0]["ADDRESS_3"].ToString() + " </td> " + Environment.NewLine +

                    "<td style='font-weight: bold;' align='left'>Phone 1: </td> " + Environment.NewLine +
                    "<td style='width: 250px;'> " + dtUser.Rows[0]["PHONE_NO_1"].ToString() + " </td> " + Environment.NewLine +
                    "</tr> " + Environment.NewLine +
                    "<tr style='font-family: verdana; font-size: 11px;'>" + Environment.NewLine +
                    "<td style='font-weight: bold; width: 130px;' align='left'>City: </td> " + Environment.NewLine +
                    "<td style='width: 250px;'> " + dtUser.Rows[0]["CITY"].ToString() + " </td> " + Environment.NewLine +

                    "<td style='font-weight: bold;' align='left'> Phone 2: </td> " + Environment.NewLine +
                    "<td style='width: 250px;'> " + dtUser.Rows[0]["PHONE_NO_2"].ToString() + " </td> " + Environment.NewLine +
                    "</tr> " + Environment.NewLine +
                    "<tr style='font-family: verdana; font-size: 11px;'> " + Environment.NewLine +
                    "<td style='font-weight: bold;width: 130px;' align='left'>State:</td> " + Environment.NewLine +
                    "<td style='width: 250px;'>" + dtUser.Rows[0]["STATE"].ToString() + "</td> " + Environment.NewLine +

                    "<td style='font-weight: bold;' align='left'>Fax No: </td> " + Environment.NewLine +
                    "<td style='width: 250px;'> " + dtUser.Rows[0]["FAX_NO"].ToString() + " </td> " + Environment.NewLine +
                    "</tr> " + Environment.NewLine +
                    "<tr style='font-family: verdana; font-size: 11px;'> " + Environment.NewLine +
                    "<td style='font-weight: bold; width: 130px;' align='left'> Country: </td> " + Environment.NewLine +
                    "<td style='width: 250px;'>" + dtUser.Rows[0]["COUNTRY"].ToString() + " </td> " + Environment.NewLine +

                    "<td style='font-weight: bold;' align='left'> Mobile No:</td> " + Environment.NewLine +
                    "<td style='width: 250px;'> " + dtUser.Rows[0]["MOBILE_NO"].ToString() + " </td> " + Environment.NewLine +
                    "</tr> " + Environment.NewLine +
                    "<tr style='font-family: verdana; font-size: 11px;'> " + Environment.NewLine +
                    "<td style='font-weight: bold; width: 130px;' align='left'> Pincode: </td> " + Environment.NewLine +
                    "<td style='width: 250px;'>" + dtUser.Rows[0]["PIN_CODE"].ToString() + " </td> " + Environment.NewLine +

                    "<td style='font-weight: bold; width: 130px;' align='left'> EmailID: </td> " + Environment.NewLine +
                    "<td style='width: 250px;'> " + dtUser.Rows[0]["EMAIL_ID"].ToString() + " </td> " + Environment.NewLine +
                    "</tr> " + Environment.NewLine +
                    "<tr style='font-family: verdana; font-size: 11px;'> " + Environment.NewLine +
                    "<td style='font-weight: bold;' align='left' valign='top'> Birth Date: </td> " + Environment.NewLine +
                    "<td valign='top' style='width: 250px;'> " + dtUser.Rows[0]["BIRTH_DATE1"].ToString() + " </td> " + Environment.NewLine +
                    "<td style='font-weight: bold;' align='left'></td> " + Environment.NewLine +
                    "<td style='width: 250px;'>  </td> " + Environment.NewLine +
                    "</tr> " + Environment.NewLine +
                    "</table> " + Environment.NewLine +



                    "<table width='750' align='center'> " + Environment.NewLine +
                    "<tr style='font-weight: bold; font-family: verdana; font-size: 12px;'> " + Environment.NewLine +
                    "<td> <u>Business Details:</u> </td> " + Environment.NewLine +
                    "</tr> " + Environment.NewLine +
                    "</table> " + Environment.NewLine +
                    "<table align='center' width='750' style='border-style: solid; border-width: 1px'> " + Environment.NewLine +
                    "<tr style='font-family: verdana; font-size: 11px;'> " + Environment.NewLine +
                    "<td style='font-weight: bold; width: 130px;' align='left'> Company Name:</td> " + Environment.NewLine +
                    "<td style='width: 250px;'> " + dtUser.Rows[0]["COMPANY_NAME"].ToString() + " </td> " + Environment.NewLine +

                    "<td style='font-weight: bold; width: 127px;' align='left'> Social Security No: </td> " + Environment.NewLine +
                    "<td style='width: 250px;'> " + dtUser.Rows[0]["SOCIAL_SECURITY_NO"].ToString() + " </td> " + Environment.NewLine +
                    "</tr> " + Environment.NewLine +
                    "<tr style='font-family: verdana; font-size: 11px;'> " + Environment.NewLine +
                    "<td style='font-weight: bold;' align='left'> Company Type:</td> " + Environment.NewLine +
                    "<td> " + dtUser.Rows[0]["COMPANY_TYPE"].ToString() + " </td> " + Environment.NewLine +
                    "<td style='font-weight: bold;' align='left'> Passport No: </td> " + Environment.NewLine +
                    "<td> " + dtUser.Rows[0]["PASSPORT_NO"].ToString() + " </td> " + Environment.NewLine +
                    "</tr> " + Environment.NewLine +
                    "<tr style='font-family: verdana; font-size: 11px;'> " + Environment.NewLine +
                    "<td style='font-weight: bold;' align='left'> Website: </td> " + Environment.NewLine +
                    "<td> " + dtUser.Rows[0]["WEBSITE"].ToString() + " </td> " + Environment.NewLine +
                    "<td style='font-weight: bold;' align='left'> Rapnet ID: </td> " + Environment.NewLine +
                    "<td> " + dtUser.Rows[0]["RAPNET_ID"].ToString() + " </td> " + Environment.NewLine +
                    "</tr> " + Environment.NewLine +
                    "<tr style='font-family: verdana; font-size: 11px;'> " + Environment.NewLine +
                    "<td style='font-weight: bold;' align='left'> Pan No: </td> " + Environment.NewLine +
                    "<td> " + dtUser.Rows[0]["PAN_NO"].ToString() + " </td> " + Environment.NewLine +
                    "<td style='font-weight: bold;' align='left'> Idex Online ID: </td> " + Environment.NewLine +
                    "<td> " + dtUser.Rows[0]["IDEX_ONLINE_ID"].ToString() + " </td> " + Environment.NewLine +
                    "</tr> " + Environment.NewLine +
                    "<tr style='font-family: verdana; font-size: 11px;'> " + Environment.NewLine +
                    "<td style='font-weight: bold;' align='left'> Business Reg. No: </td> " + Environment.NewLine +
                    "<td> " + dtUser.Rows[0]["BUSINESS_REG_NO"].ToString() + " </td> " + Environment.NewLine +
                    "<td style='font-weight: bold;' align='left'> Diamond World ID: </td> " + Environment.NewLine +
                    "<td> " + dtUser.Rows[0]["DIAMOND_WORLD_ID"].ToString() + " </td> " + Environment.NewLine +
                    "</tr> " + Environment.NewLine +
                    "<tr style='font-family: verdana; font-size: 11px;'> " + Environment.NewLine +
                    "<td style='font-weight: bold;' align='left'> Bank &amp; Mrkt Ref 1: </td> " + Environment.NewLine +
                    "<td> " + dtUser.Rows[0]["BANK_MARKET_REF_1"].ToString() + " </td> " + Environment.NewLine +
                    "<td style='font-weight: bold;' align='left'> Skype ID: </td> " + Environment.NewLine +
                    "<td> " + dtUser.Rows[0]["SKYPE_ID"].ToString() + " </td> " + Environment.NewLine +
                    "</tr> " + Environment.NewLine +
                    "<tr style='font-family: verdana; font-size: 11px;'> " + Environment.NewLine +
                    "<td style='font-weight: bold;' align='left'> Person 1: </td> " + Environment.NewLine +
                    "<td>" + dtUser.Rows[0]["PERSON_NAME_1"].ToString() + " </td> " + Environment.NewLine +
                    "<td style='font-weight: bold;' align='left'> QQ ID: </td> " + Environment.NewLine +
                    "<td> " + dtUser.Rows[0]["QQ_ID"].ToString() + " </td> " + Environment.NewLine +
                    "</tr> " + Environment.NewLine +
                    "<tr style='font-family: verdana; font-size: 11px;'> " + Environment.NewLine +
                    "<td style='font-weight: bold;' align='left'> Bank &amp; Mrkt Ref 2: </td> " + Environment.NewLine +
                    "<td> " + dtUser.Rows[0]["BANK_MARKET_REF_2"].ToString() + " </td> " + Environment.NewLine +
                    "<td style='font-weight: bold;' align='left'> Facebook ID: </td> " + Environment.NewLine +
                    "<td> " + dtUser.Rows[0]["FACEBOOK_ID"].ToString() + "  </td> " + Environment.NewLine +
                    "</tr> " + Environment.NewLine +
                    "<tr style='font-family: verdana; font-size: 11px;'> " + Environment.NewLine +
                    "<td style='font-weight: bold;' align='left'> Person 2: </td> " + Environment.NewLine +
                    "<td> " + dtUser.Rows[0]["PERSON_NAME_2"].ToString() + " </td> " + Environment.NewLine +
                    "<td style='font-weight: bold;' align='left'> Twitter ID: </td> " + Environment.NewLine +
                    "<td> " + dtUser.Rows[0]["TWITTER_ID"].ToString() + " </td> " + Environment.NewLine +
                    "</tr> " + Environment.NewLine +
                    "<tr style='font-family: verdana; font-size: 11px;'> " + Environment.NewLine +
                    "<td style='font-weight: bold;' align='left'> Bank &amp; Mrkt Ref 3:</td> " + Environment.NewLine +
                    "<td>" + dtUser.Rows[0]["BANK_MARKET_REF_3"].ToString() + "</td>" + Environment.NewLine +
                    "<td style='font-weight: bold;' align='left'> LinkedIn ID: </td> " + Environment.NewLine +
                    "<td> " + dtUser.Rows[0]["LINKEDIN_ID"].ToString() + " </td> " + Environment.NewLine +
                    "</tr> " + Environment.NewLine +
                    "<tr style='font-family: verdana; font-size: 11px;'> " + Environment.NewLine +
                    "<td style='font-weight: bold;' align='left'> Person 3: </td> " + Environment.NewLine +
                    "<td>" + dtUser.Rows[0]["PERSON_NAME_3"].ToString() + "</td> " + Environment.NewLine +
                    "<td style='font-weight: bold;' align='left'> </td> " + Environment.NewLine +
                    "<td>  </td> " + Environment.NewLine +
                    "</tr> " + Environment.NewLine +
                    "<tr style='font-family: verdana; font-size: 11px;'> " + Environment.NewLine +
                    "<td style='font-weight: bold;' align='right'> </td> " + Environment.NewLine +
                    "<td> <input id='Checkbox1' type='checkbox' disabled='disabled' " + dtUser.Rows[0]["WHOLE_SELLER"].ToString() + "/><b>Whole Seller </b></td> " + Environment.NewLine +
                    "<td style='font-weight: bold;' align='left'> </td> " + Environment.NewLine +
                    "<td> <input id='Checkbox4' type='checkbox' disabled='disabled' " + dtUser.Rows[0]["END_USER"].ToString() + " /> <b>End User </b></td> " + Environment.NewLine +
                    "</tr> " + Environment.NewLine +
                    "<tr style='font-family: verdana; font-size: 11px;'> " + Environment.NewLine +
                    "<td style='font-weight: bold;' align='right'> </td> " + Environment.NewLine +
                    "<td> <input id='Checkbox2' type='checkbox'  disabled='disabled' " + dtUser.Rows[0]["JEWELLERY_MFG"].ToString() + "  /> <b>Jewellery Mfg.</b> </td> " + Environment.NewLine +
                    "<td style='font-weight: bold;' align='left'> </td> " + Environment.NewLine +
                    "<td> <input id='Checkbox5' type='checkbox' disabled='disabled' " + dtUser.Rows[0]["RETAILER"].ToString() + "/> <b>Retailer </b> </td> " + Environment.NewLine +
                    "</tr> " + Environment.NewLine +
                    "<tr style='font-family: verdana; font-size: 11px;'> " + Environment.NewLine +
                    "<td style='font-weight: bold;' align='right'></td> " + Environment.NewLine +
                    "<td><input id='Checkbox3' type='checkbox'  disabled='disabled' " + dtUser.Rows[0]["POLISHED_DIST"].ToString() + "/> <b>Polished Distributor </b></td> " + Environment.NewLine +
                    "<td style='font-weight: bold;' align='left'> </td> " + Environment.NewLine +
                    "<td> <input id='Checkbox6' type='checkbox' disabled='disabled' " + dtUser.Rows[0]["OTHER"].ToString() + "/><b>Other </b> </td> " + Environment.NewLine +
                    "</tr> " + Environment.NewLine +
                    "<tr style='font-family: verdana; font-size: 11px;'> " + Environment.NewLine +
                    "<td style='font-weight: bold;' align='left' valign='top'> Company Description: </td> " + Environment.NewLine +
                    "<td colspan='3'> " + dtUser.Rows[0]["COMPANY_DESC"].ToString() + " </td> " + Environment.NewLine +
                    "</tr> " + Environment.NewLine +
                    "</table> " + Environment.NewLine +
                    "<table width='750' align='center'> " + Environment.NewLine +
                    "<tr style='font-weight: bold; font-family: verdana; font-size: 12px;'> " + Environment.NewLine +
                    "<td> <u>User Settings:</u> </td> " + Environment.NewLine +
                    "</tr> " + Environment.NewLine +
                    "</table> " + Environment.NewLine +
                    "<table align='center' width='750' style='border-style: solid; border-width: 1px'> " + Environment.NewLine +
                    "<tr style='font-family: verdana; font-size: 11px;'> " + Environment.NewLine +
                    "<td style='font-weight: bold; width: 130px;' align='left'> User Group: </td> " + Environment.NewLine +
                    "<td style='width: 250px;'> " + dtGroup.Rows[0]["GROUP_NAME"].ToString() + " </td> " + Environment.NewLine +

                    "<td style='font-weight: bold; width: 130px;' align='left'> Party Name: </td> " + Environment.NewLine +
                    "<td style='width: 250px;'> " + dtUser.Rows[0]["PARTY_CODE"].ToString() + "</td> " + Environment.NewLine +
                    "</tr> " + Environment.NewLine +
                    "<tr style='font-family: verdana; font-size: 11px;'>" + Environment.NewLine +
                    "<td style='font-weight: bold;' align='left'> User Type: </td> " + Environment.NewLine +
                    "<td style='width: 250px;'> " + dtUser.Rows[0]["USER_TYPE"].ToString() + " </td> " + Environment.NewLine +

                    "<td style='font-weight: bold;' align='left' valign='top'> Hold Duration: </td> " + Environment.NewLine +
                    "<td style='width: 250px;' valign='top'> " + dtUser.Rows[0]["HOLD_DURATION"].ToString() + "&nbsp hrs. </td> " + Environment.NewLine +
                    "</tr> " + Environment.NewLine +
                    "<tr style='font-family: verdana; font-size: 11px;'>" + Environment.NewLine +
                    "<td style='font-weight: bold;' align='left'> Ref. Remainder Date: </td> " + Environment.NewLine +
                    "<td style='width: 250px;'> " + dtUser.Rows[0]["REF_REMIND_DATE1"].ToString() + " </td> " + Environment.NewLine +

                    "<td style='font-weight: bold;' align='left'> Expiry Date: </td> " + Environment.NewLine +
                    "<td style='width: 250px;'> " + dtUser.Rows[0]["EXP_DATE1"].ToString() + "</td>" + Environment.NewLine +
                    "</tr> " + Environment.NewLine +
                    "<tr style='font-family: verdana; font-size: 11px;'> " + Environment.NewLine +
                    "<td style='font-weight: bold; width: 130px;' align='left'> Terms: </td> " + Environment.NewLine +
                    "<td style='width: 250px;'> " + dtUser.Rows[0]["TERMS"].ToString() + "</td> " + Environment.NewLine +
                    "<td style='font-weight: bold;' align='left'> Credit Limit: </td> " + Environment.NewLine +
                    "<td style='width: 250px;'> " + dtUser.Rows[0]["CR_LIMIT"].ToString() + " &nbsp$ </td> " + Environment.NewLine +
                    "</tr> " + Environment.NewLine +

                    "<tr style='font-family: verdana; font-size: 11px;'> " + Environment.NewLine +
                    "<td style='font-weight: bold;' align='left'> Interest Rate: </td> " + Environment.NewLine +
                    "<td style='width: 250px;'> " + dtUser.Rows[0]["INT_PER"].ToString() + " &nbsp%</td> " + Environment.NewLine +
                    "<td style='font-weight: bold;' align='left'>Member Type:</td>" + Environment.NewLine +
                    "<td style='width: 250px;'> " + dtMember.Rows[0]["DESCRIPTION"].ToString() + "  </td> " + Environment.NewLine +
                    "</tr> " + Environment.NewLine +
                    "</table> " + Environment.NewLine +
                    "<table width='750' align='center'> " + Environment.NewLine +
                    "<tr style='font-weight: bold; font-family: verdana; font-size: 12px;'> " + Environment.NewLine +
                    "<td align = 'right' ><b>Note:</b>All the dates indicated above are in <b>'dd-mm-yyyy'</b> format. </td> " + Environment.NewLine +
                    "</tr> " + Environment.NewLine +
                    "<tr> " + Environment.NewLine +
                    "<td></td> " + Environment.NewLine +
                    "</tr> " + Environment.NewLine +
                    "</table> " + Environment.NewLine +
                    "</div> ";
        // The finished HTML is serialized as a JSON string literal, so its quotes and line breaks
        // are escaped. The caller must read the result as a JSON string to recover the markup.
        JavaScriptSerializer serializer = new JavaScriptSerializer();
        return serializer.Serialize(userDetail);
    }

    /// <summary>
    /// Returns all active users (STATUS = 1) as USER_ID plus FIRST_NAME and LAST_NAME joined by a
    /// space, ordered by that joined name. whereCondition is accepted but never used in the query,
    /// so every call returns the same list. The table is handed to DatatableToJson with 0 and null
    /// as the other arguments.
    /// </summary>
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    [WebMethod(EnableSession = true)]
    public static string fillUserName(string whereCondition)
    {
        PribevioSqlDB db = new PribevioSqlDB();
        DataTable Dt = new DataTable();
        HttpContext httpContext = HttpContext.Current;
        Dt = db.GetData("SELECT USER_ID,FIRST_NAME+' '+LAST_NAME AS USER_NAME FROM USER_MAS WHERE STATUS=1 order by USER_NAME");
        return DatatableToJson(Dt, 0, null);

    }

    /// <summary>
    /// Returns every LOCATION_MAS row with LOCATION selected twice, so each row carries two
    /// identical values. whereCondition does not affect the query, and the DatatableToJson call has
    /// the same shape as in fillUserName.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static string fillLocation(string whereCondition)
    {
        PribevioSqlDB db = new PribevioSqlDB();
        DataTable Dt = new DataTable();
        HttpContext httpContext = HttpContext.Current;
        Dt = db.GetData("SELECT LOCATION,LOCATION FROM LOCATION_MAS");
        return DatatableToJson(Dt, 0, null);

    }

    /// <summary>
    /// Passes whereCondition unchanged to UserEmail.GetUserEmail. The rows it returns go to
    /// DatatableToJson together with the session's Alert_Based_Event value as the second argument,
    /// where fillUserName and fillLocation pass 0.
    /// </summary>
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    [WebMethod(EnableSession = true)]
    public static string GetUserEmailGrid(string whereCondition)
    {

        // Convert.ToInt16 turns a missing session entry (null) into 0. A non-numeric value throws
        // FormatException, and a number outside -32768..32767 throws OverflowException, so the
        // session must hold a small integer or nothing.
        int v = Convert.ToInt16(HttpContext.Current.Session["Alert_Based_Event"]);
        UserEmail dba = new UserEmail();
        DataTable dt1 = new DataTable();
        dt1 = dba.GetUserEmail(whereCondition);
        return DatatableToJson(dt1, v, null);
    }

    /// <summary>
    /// Deletes the email_mas rows whose srno appears in the comma-separated Srno text and returns
    /// "Success" once the statement has run.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static string DeleteUserEmailGrid(string Srno)
    {
        HttpContext httpContext = HttpContext.Current;
        DataTable dt = new DataTable();
        string rtn = string.Empty;
        try
        {
            string mySQL = string.Empty;
            PribevioSqlDB db = new PribevioSqlDB();
            // Builds the IN list only from tokens that parse as long. Each token is first trimmed
            // of spaces and single quotes, so quoted or padded numbers still count. Example:
            // "'12', 7 ,abc,'x'" becomes "12,7", with "abc" and "x" dropped. A null Srno is
            // treated as empty; when no token survives, the list is empty and the statement text
            // ends in "in( )".
            string srnoList = string.Join(",", (Srno ?? string.Empty).Split(',')
                .Select(s => s.Trim(' ', '\''))
                .Where(s => { long n; return long.TryParse(s, out n); }));
            mySQL = "DELETE FROM email_mas WHERE srno in( " + srnoList + ")";
            db.ExecuteQuary(mySQL);
            return "Success";
        }
        catch (Exception ex)
        {
            // Any failure while building or running the delete is passed on to the caller, so
            // "Success" is returned only after ExecuteQuary completes.
            throw ex;
        }
    }
    /// <summary>
    /// Returns the DESCRIPTION of every CATEGORY_MAS row whose TYPE is 'Event', joined into one
    /// string with "%%" between entries.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static string GetEvent()
    {
        string EventName = "";
        PribevioSqlDB Dba = new PribevioSqlDB();

        string Query = "SELECT DESCRIPTION FROM CATEGORY_MAS WHERE TYPE='Event'";
        DataTable dt = new DataTable();
        dt = Dba.GetData(Query);
        // With a null table or no rows, the method returns the empty string.
        if (dt != null && dt.Rows.Count > 0)
        {
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // Each description is followed by the separator; a DBNull description contributes
                // only its separator. Example: rows "Login" and "Order" build "Login%%Order%%".
                EventName += dt.Rows[i]["DESCRIPTION"] + "%%";

            }
            if (EventName.Length > 0)
            {
                // Dropping the last two characters removes the trailing separator, so the example
                // becomes "Login%%Order". The length check always passes at this point, because
                // every row adds at least "%%".
                EventName = EventName.Substring(0, EventName.Length - 2);
            }

        }

        return EventName;
    }

    /// <summary>
    /// Returns the SEND_WHEN and RECEIVE_WHEN values stored in EMAIL_DETAIL for one e-mail address.
    /// </summary>
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    [WebMethod(EnableSession = true)]
    public static string GetUserEvent(string EmailId)
    {
        string str = string.Empty;
        PribevioSqlDB Dba = new PribevioSqlDB();
        DataTable dt = new DataTable();
        // Single quotes in EmailId are doubled so the address stays inside the SQL string literal.
        // A null address is looked up as the empty string.
        dt = Dba.GetData("select SEND_WHEN,RECEIVE_WHEN FROM EMAIL_DETAIL where EMAIL_ID='" + (EmailId ?? string.Empty).Replace("'", "''") + "'");
        if (dt != null && dt.Rows.Count > 0)
        {
            // Both arrays are built from the same rows in the same order, so index i of SendData
            // and index i of RecData belong to one EMAIL_DETAIL row.
            var SendData = dt.Rows.Cast<DataRow>().Select(row => row["SEND_WHEN"].ToString()).ToArray();
            var RecData = dt.Rows.Cast<DataRow>().Select(row => row["RECEIVE_WHEN"].ToString()).ToArray();

            // Serializes to {"String1":[...],"String2":[...]}, with String1 holding the SEND_WHEN
            // values and String2 the RECEIVE_WHEN values.
            var values = new { String1 = SendData, String2 = RecData };
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            str = serializer.Serialize(values);

        }

        // When no row matches, str is still empty, so the caller gets an empty string instead of
        // an object with empty arrays.
        return str;
    }

    /// <summary>
    /// Deletes stored event rows from EMAIL_DETAIL and then inserts new ones built from the insert
    /// text. It returns "Success" whenever ExecuteQuary returns.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static string SaveEventDetail(string Emailid, string insert)
    {
        PribevioSqlDB Dba = new PribevioSqlDB();
        string Delete = "";
        // ALERT_BASED_EVENT is compared as text. Exactly "0" clears the whole table, while any
        // other value, including null or "1", limits the delete to the rows of Emailid.
        string Alert_Based_Event = MainWebsite.Entity.WebSetting.GetWebSettingValue("ALERT_BASED_EVENT");
        if (Alert_Based_Event == "0")
        {
            Delete = "DELETE FROM EMAIL_DETAIL;";
        }
        else
        {
            // The e-mail address has its single quotes doubled, as in GetUserEvent, so it stays
            // inside its SQL literal.
            Delete = "DELETE FROM EMAIL_DETAIL WHERE EMAIL_ID='" + (Emailid ?? string.Empty).Replace("'", "''") + "';";
        }
        // The delete and the insert go out as one batch, with the semicolon ending the delete, so
        // old rows are removed before new ones are added in a single ExecuteQuary call. The insert
        // text supplies everything after INSERT INTO EMAIL_DETAIL, such as a column list with
        // VALUES or a SELECT, and is appended exactly as received.
        Dba.ExecuteQuary(Delete + "INSERT INTO EMAIL_DETAIL " + insert);

        return "Success";

    }




}
