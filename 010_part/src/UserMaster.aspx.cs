/*
 * Serves the user master page through static JSON page methods that client script calls to edit a
 * user's master record, manage the user's reference rows and photo record, and mark a user with a
 * new status. Each method either takes its values as arguments or reads them from the request. It
 * passes text values through SqlText, builds the SQL string inline and runs it through a new
 * PribevioSqlDB. Session state carries the editing user's id (USER_ID) and an uploaded file name
 * (FileUpload), which an earlier request must have stored before saveUserPhoto runs.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.Services;
using MainWebsite;
using WebLib = MainWebsite.WebLib;
using System.IO;
using System.Net.Mail;
using System.Web.Script.Serialization;
using System.Web.Configuration;

public partial class UserMaster : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {

    }
    /// <summary>
    /// Returns the posted UserData unchanged, so the client gets back the object as the server
    /// deserialized it.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    public static UserData getContact(UserData cnt)
    {
        return cnt;
    }

    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    public static String FillddlUserMaster()
    {
        return JqueryPageMethod.FillddlUserMaster();
    }

    /// <summary>
    /// Any exception from the grid query is swallowed, and the caller receives an empty string
    /// instead of JSON.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    public static string getAllUserGrid(string SearchText, string FromDate, string ToDate)
    {
        try
        {
            return JqueryPageMethod.getAllUserGrid(SearchText, FromDate, ToDate);
        }
        catch (Exception ex)
        {
            return "";
        }
    }

    /// <summary>
    /// Reverses the three parts of a slash- or dash-separated date string, so "a/b/c" becomes
    /// "c/b/a", then parses it and drops the time. Day-first input therefore reaches
    /// Convert.ToDateTime as year-first. An empty string returns JqueryPageMethod.WebsiteDate()
    /// instead. Input with fewer than three parts throws IndexOutOfRangeException.
    /// </summary>
    protected static DateTime changedateformate(string Date)
    {
        string[] spdate;
        DateTime finalRemind_Date = JqueryPageMethod.WebsiteDate();
        if (Date != "")
        {
            if (Date.Contains('/'))
            {
                spdate = Date.Split('/');
                Date = spdate[2] + "/" + spdate[1] + "/" + spdate[0];
                DateTime dt = Convert.ToDateTime(Date);
                finalRemind_Date = dt.Date;
            }
            else
            {
                spdate = Date.Split('-');
                Date = spdate[2] + '-' + spdate[1] + '-' + spdate[0];
                finalRemind_Date = Convert.ToDateTime(Date).Date;
            }
        }
        return finalRemind_Date;
    }

    /// <summary>
    /// Doubles every single quote so the value can sit inside a quoted SQL literal, e.g. it's
    /// becomes it''s; null is returned as null.
    /// </summary>
    private static string SqlText(string value)
    {
        return value == null ? null : value.Replace("'", "''");
    }

    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    public static String updateUserData1(string FIRST_NAME, string LAST_NAME, string USER_NAME, string PASSWORD, string EMAIL_ID, string USER_ID, string MEMBER_TYPE, string STATUS, string DISPLAY_NAME, string PARTY_CODE, string CR_LIMIT, string INT_PER, string BID_ALLOW, string QUOT_ALLOW, string BUY_ALLOW, string SHOW_TO_USER, string COMPANY_NAME, string SPECIAL_PASSWORd, string SPECIAL_PASSWORD_EXPIRY, string REF_REMIND_DATE, string EXPIRE_DATE, string USER_TYPE, string TERMS, string GROUP_ID, string SALESMAN_CODE, string REMARKS, string HOLD_DURATION, string HOLD_TYPE, string ACTIVATE_DATE, string SEND_EMAIL, string SALESMAN_CODE_OLD, string FMTERMS, int FmStockAllow, string SQL_BROKER_SEQ, string BROKER_SR_NO)
    {
        // Any failed conversion or database call lands in the catch below, and the full exception
        // text is returned to the client instead of "Success".
        try
        {
            PribevioSqlDB db = new PribevioSqlDB();
            UserData udata = new UserData();

            udata.USER_ID = Convert.ToInt32(USER_ID);
            udata.USER_TYPE = USER_TYPE;
            udata.SALESMAN_CODE = Convert.ToInt64(SALESMAN_CODE);
            udata.DISPLAY_NAME = DISPLAY_NAME;
            udata.MEMBER_TYPE = Int32.Parse(MEMBER_TYPE);
            udata.STATUS = Int32.Parse(STATUS);
            udata.CR_LIMIT = System.Convert.ToDouble(CR_LIMIT);
            udata.INT_PER = System.Convert.ToDouble(INT_PER);
            // An empty reminder or expiry date is stored as null rather than today's date, because
            // changedateformate would otherwise substitute WebsiteDate().
            if (REF_REMIND_DATE == string.Empty)
            { udata.REF_REMIND_DATE = null; }
            else
            { udata.REF_REMIND_DATE = changedateformate(REF_REMIND_DATE); }

            // The activation date has three cases. If it is empty while STATUS is "1", the current
            // website date is used. If it is non-empty, it is parsed. If it is empty under any
            // other status, it is stored as null.
            if (ACTIVATE_DATE == string.Empty && Convert.ToString(STATUS) == "1")
            { udata.ACTIVATE_DATE = JqueryPageMethod.WebsiteDate(); }
            else if (ACTIVATE_DATE != "")
            {
                udata.ACTIVATE_DATE = changedateformate(ACTIVATE_DATE);
            }
            else
            { udata.ACTIVATE_DATE = null; }

            if (EXPIRE_DATE == string.Empty) { udata.EXPIRE_DATE = null; }
            else { udata.EXPIRE_DATE = changedateformate(EXPIRE_DATE); }
            udata.TERMS = Convert.ToString(TERMS);
            udata.GROUP_ID = Int32.Parse(GROUP_ID);
            udata.PARTY_CODE = PARTY_CODE;
            udata.HOLD_TYPE = HOLD_TYPE;
            udata.HOLD_DURATION = HOLD_DURATION;
            udata.SPECIAL_PASSWORD = SPECIAL_PASSWORd;
            // The allow flags are normalized, so any value other than "1", including null, is
            // stored as "0".
            udata.BID_ALLOW = (Convert.ToString(BID_ALLOW) == "1" ? "1" : "0");
            udata.BUY_ALLOW = (Convert.ToString(BUY_ALLOW) == "1" ? "1" : "0");
            udata.QUOT_ALLOW = (Convert.ToString(QUOT_ALLOW) == "1" ? "1" : "0");
            udata.SHOW_TO_USER = (Convert.ToString(SHOW_TO_USER) == "1" ? "1" : "0");
            // The editor id comes from the session; if the session has no USER_ID,
            // Convert.ToInt32(null) yields 0.
            udata.EDIT_BY = Convert.ToInt32(HttpContext.Current.Session["USER_ID"]);
            udata.FM_TERMS = FMTERMS;
            udata.FM_ALLOW_STOCK = FmStockAllow;
            // The master record is written first, so the broker, salesman and discount updates
            // below run only after it succeeds.
            udata.UpdateRecord();
            // The broker sequence is updated only when both the new sequence and the broker row
            // number are supplied.
            if (SQL_BROKER_SEQ != "" && BROKER_SR_NO != "")
            {
                db.ExecuteQuary("update broker_user_mas set SQL_BROKER_SEQ='" + SqlText(SQL_BROKER_SEQ) + "'  where seq_no='" + SqlText(BROKER_SR_NO) + "' and USER_ID='" + SqlText(USER_ID) + "'");
            }
            MainCompanyMasterEntity comp = new MainCompanyMasterEntity();
            User_EmailEntity UMail = new User_EmailEntity();

            comp = comp.GetCompanyInfo();
            UMail.GetEmailData("Registration Approval");
            // Approval mail goes out only when the status is "1" and the caller asked for it. The
            // customer and admin are always mailed in that case. The salesman is mailed only if
            // the lookup by SALESMAN_CODE finds a SALESMAN row.
            if (System.Convert.ToString(STATUS) == "1" && SEND_EMAIL == "1")
            {
                DataTable dt = db.GetData("SELECT DISPLAY_NAME,EMAIL_ID FROM USER_MAS WHERE USER_TYPE='SALESMAN' and user_id =" + udata.SALESMAN_CODE);
                MainWebsite.Page_Class.MailContext.RegistrationMailContent("Approval", "Customer", FIRST_NAME + " " + LAST_NAME, COMPANY_NAME, "", EMAIL_ID, "", "");

                if (dt != null && dt.Rows.Count > 0)
                    MainWebsite.Page_Class.MailContext.RegistrationMailContent("Approval", "SALESMAN", FIRST_NAME + " " + LAST_NAME, COMPANY_NAME, dt.Rows[0]["DISPLAY_NAME"].ToString(), dt.Rows[0]["EMAIL_ID"].ToString(), "", "");

                MainWebsite.Page_Class.MailContext.RegistrationMailContent("Approval", "Admin", FIRST_NAME + " " + LAST_NAME, COMPANY_NAME, "", EMAIL_ID, "", "");
            }
            // The salesman change is recorded only when an old salesman code was sent.
            // OLD_SALESMAN_CODE and REMARKS must be set before SalesManCodeUpdate is called.
            if (SALESMAN_CODE_OLD != "")
            {
                udata.OLD_SALESMAN_CODE = Convert.ToInt64(SALESMAN_CODE_OLD);
                udata.REMARKS = REMARKS;
                udata.SalesManCodeUpdate();
            }
            // SALESMAN_CODE was parsed as Int64 earlier but is converted to Int32 here. A code
            // above Int32.MaxValue throws OverflowException at this point, after the writes above
            // have run, and the client receives the exception text.
            db.ExecuteQuary("DBO.UPDATE_CUSTOMER_FINAL_DISC '" + SqlText(USER_TYPE) + "'," + Convert.ToInt32(USER_ID) + "," + Convert.ToInt32(SALESMAN_CODE));
            return "Success";
        }
        catch (Exception ex)
        {
            WebLib.ExceptionHelper.AddException(ex);
            return ex.ToString();
        }
    }

    /// <summary>
    /// Reads UserId from the request rather than from an argument. The left join keeps reference
    /// rows even when no user_mas row matches. Style 103 formats TRANS_DATE as dd/mm/yyyy. An empty
    /// string is returned when there are no rows.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json, UseHttpGet = true)]
    public static String getUserReference()
    {
        string result = string.Empty;
        PribevioSqlDB db = new PribevioSqlDB();
        DataTable dt = new DataTable();
        HttpContext context = HttpContext.Current;
        string USERID = context.Request["UserId"];

        dt = db.GetData("select  a.USER_ID, a.SRNO, a.COMP_NAME, a.NARRATION, b.USER_NAME, a.APPROVED_BY, a.CONTACT_NAME, a.EMP_NAME, CONVERT(varchar(10),a.TRANS_DATE,103) as TRANS_DATE " +
            " from user_ref a  left join user_mas b on A.USER_ID = B.USER_ID WHERE a.USER_ID = '" + SqlText(USERID) + "'");
        if (dt.Rows.Count == 0)
        {
            return "";
        }
        return JqueryPageMethod.GetJSONString(dt, null);
    }



    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json, UseHttpGet = true)]
    public static String saveUserReference()
    {
        HttpContext context = HttpContext.Current;
        PribevioSqlDB db = new PribevioSqlDB();
        try
        {
            // A missing SRNO converts to 0 just as "0" does, so both insert a new row. Any other
            // number updates that row, and non-numeric text throws into the catch and returns
            // "fail".
            if (Convert.ToInt16(context.Request["SRNO"]) == 0)
            {
                // APPROVED_BY is filled from the USER_TYPE request value, and TRANS_DATE comes
                // from the database function rather than the web server clock.
                db.ExecuteQuary("INSERT INTO USER_REF (NARRATION,COMP_NAME,CONTACT_NAME,USER_ID,EMP_NAME,APPROVED_BY,TRANS_DATE) " +
                    "VALUES('" + SqlText(context.Request["NARRATION"]) + "','" + SqlText(context.Request["COMPNAME"]) + "','" + SqlText(context.Request["CONTACTNAME"]) + "'," +
                    "'" + SqlText(context.Request["USERID"]) + "','" + SqlText(context.Request["EMPNAME"]) + "','" + SqlText(context.Request["USER_TYPE"]) + "',dbo.GET_CURRENT_DATE())");
            }
            else
            {
                // SRNO goes into the WHERE clause unquoted; it has already parsed as Int16 above.
                // The update leaves USER_ID, APPROVED_BY and TRANS_DATE unchanged.
                db.ExecuteQuary("UPDATE USER_REF SET NARRATION='" + SqlText(context.Request["NARRATION"]) + "',COMP_NAME = '" + SqlText(context.Request["COMPNAME"]) + "',CONTACT_NAME = '" + SqlText(context.Request["CONTACTNAME"]) + "',EMP_NAME = '" + SqlText(context.Request["EMPNAME"]) + "' WHERE SRNO=" + context.Request["SRNO"] + "");
            }

            return "SUCCESS";
        }
        catch (Exception ex)
        {
            WebLib.ExceptionHelper.AddException(ex);
            return "fail";
        }
    }
    /// <summary>
    /// Removes the row outright. With no try block, a database error propagates to the caller
    /// instead of returning a status string.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    public static String DeleteUserReference(string SRNO)
    {
        PribevioSqlDB db = new PribevioSqlDB();
        db.ExecuteQuary("Delete from user_ref where srno='" + SqlText(SRNO) + "'");

        return "Success";
    }

    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json, UseHttpGet = true)]
    public static String getUserPhoto()
    {
        string result = string.Empty;
        PribevioSqlDB db = new PribevioSqlDB();
        DataTable dt = new DataTable();
        HttpContext context = HttpContext.Current;
        string USERID = context.Request["UserId"];

        // The inner join drops photo rows whose user id has no user_mas row. An empty string is
        // returned when nothing matches.
        dt = db.GetData("select a.USER_ID, a.PHOTO_TYPE, a.PHOTO_PATH, a.NARRATION, b.USER_NAME " +
                        "from user_photos a inner join user_mas b on a.user_id = '" + SqlText(USERID) + "' and a.user_id = b.user_id");
        if (dt.Rows.Count == 0)
        {
            return "";
        }
        return JqueryPageMethod.GetJSONString(dt, null);
    }

    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json, UseHttpGet = true)]
    public static String saveUserPhoto()
    {
        string result = string.Empty;
        string Image_Path = string.Empty;
        HttpContext context = HttpContext.Current;
        PribevioSqlDB db = new PribevioSqlDB();
        DataTable dt = new DataTable();
        try
        {
            // The row count decides between updating the user's existing photo row and inserting a
            // first one.
            int findhRec = Convert.ToInt32(db.ExecuteMyScalar("select count(1) from user_photos where user_id ='" + SqlText(context.Request["UserId"]) + "'"));
            if (findhRec > 0)
            {
                // No new upload is pending in the session, so the previous file name is kept, or
                // PHOTO_PATH is cleared when none was sent.
                if (System.Web.HttpContext.Current.Session["FileUpload"] == null || System.Web.HttpContext.Current.Session["FileUpload"].ToString() == "")
                {
                    if (context.Request["oldImage"] != "")
                    {
                        Image_Path = context.Request["oldImage"];
                    }
                    else
                    {
                        Image_Path = null;
                    }
                }
                else
                {
                    // A new upload replaces the old one, so the old file is deleted from
                    // ~/UserPhotos before the session's file name is stored.
                    if (context.Request["oldImage"] != "")
                    {
                        if (File.Exists(System.Web.HttpContext.Current.Server.MapPath("~/UserPhotos\\" + context.Request["oldImage"])))
                            File.Delete(System.Web.HttpContext.Current.Server.MapPath("~/UserPhotos\\" + context.Request["oldImage"]));
                    }
                    Image_Path = System.Web.HttpContext.Current.Session["FileUpload"].ToString();

                }
                db.ExecuteQuary("UPDATE USER_PHOTOS SET NARRATION ='" + SqlText(context.Request["Narration"]) + "',PHOTO_TYPE ='" + SqlText(context.Request["PhotoType"]) + "',PHOTO_PATH='" + SqlText(Image_Path) + "' where user_id ='" + SqlText(context.Request["UserId"]) + "'");
                return "UPDATE";
            }
            else if (findhRec == 0)
            {
                // The insert reads Session["FileUpload"] directly; if nothing was uploaded,
                // ToString throws and the catch returns "fail".
                db.ExecuteQuary("INSERT INTO USER_PHOTOS(NARRATION,PHOTO_TYPE,PHOTO_PATH,USER_ID)VALUES('" + SqlText(context.Request["Narration"]) + "','" + SqlText(context.Request["PhotoType"]) + "'," +
                                "'" + SqlText(System.Web.HttpContext.Current.Session["FileUpload"].ToString()) + "','" + SqlText(context.Request["UserId"]) + "') ");
            }

            return "SUCCESS";
        }
        catch (Exception ex)
        {
            WebLib.ExceptionHelper.AddException(ex);
            return "fail";
        }
    }

    /// <summary>
    /// The file is deleted before the try block, so an I/O error there propagates. Database errors
    /// inside the try are swallowed. Every path returns an empty string.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json, UseHttpGet = true)]
    public static String deleteUserPhoto()
    {
        string result = string.Empty;
        HttpContext context = HttpContext.Current;
        PribevioSqlDB db = new PribevioSqlDB();
        if (File.Exists(System.Web.HttpContext.Current.Server.MapPath("~/UserPhotos\\" + context.Request["oldImage"])))
            File.Delete(System.Web.HttpContext.Current.Server.MapPath("~/UserPhotos\\" + context.Request["oldImage"]));
        try
        {
            int findhRec = Convert.ToInt32(db.ExecuteMyScalar("select count(1) from user_photos where user_id ='" + SqlText(context.Request["UserId"]) + "'"));
            if (findhRec > 0)
            {
                // Only PHOTO_PATH is cleared; the row, with its narration and photo type, stays in
                // place.
                db.ExecuteQuary("UPDATE USER_PHOTOS SET PHOTO_PATH=null where user_id ='" + SqlText(context.Request["UserId"]) + "'");
            }
        }
        catch (Exception ex)
        {
            return "";
        }
        return "";
    }

    /// <summary>
    /// The user is not removed; the USER_MAS row is set to STATUS 4. The SRNO argument holds a
    /// USER_ID value.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    public static String DeleteUser(string SRNO)
    {
        PribevioSqlDB db = new PribevioSqlDB();
        HttpContext context = HttpContext.Current;

        db.ExecuteQuary("UPDATE USER_MAS SET STATUS = 4 WHERE USER_ID ='" + SqlText(SRNO) + "'");
        return "Success";
    }
}
