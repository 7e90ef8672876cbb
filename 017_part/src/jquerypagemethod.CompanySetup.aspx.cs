/*
 * Static page methods for company setup. They cover the location, terms, contact-inquiry and media
 * master grids, their deletes and saves, and a few shared helpers. Most methods build SQL text,
 * run it on a new PribevioSqlDB and return the table through DatatableToJson. Deleting locations
 * also rebuilds a static Company.htm from LOCATION_MAS, and skypeqqcall likewise rewrites two
 * static contact pages from active salesman rows. Text placed inside quotes goes through
 * EscapeSqlText, and id lists go through SqlIdList, which keeps only numeric items. Some methods
 * read their inputs from HttpContext.Current.Request instead of their parameters.
 */
using System;
using System.Web.Services;
using System.Data;
using System.Web;
using System.Web.Script.Serialization;
using System.Web.UI;
using System.Web.UI.WebControls;
using MainWebsite;
using System.IO;
using System.Linq;
using System.Net.Mail;
using System.Security.Cryptography;
using System.Drawing.Imaging;
using System.Drawing;
using System.Net.NetworkInformation;
using MainWebsite.WebLib;

public partial class jquerypagemethod : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    #region Company Setup
    #region Locatio Master
    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    public static string GetLocationMasterGrid(string whereCondition)
    {
        PribevioSqlDB objDB = new PribevioSqlDB();
        string sSql = string.Empty;
        // whereCondition is appended after "WHERE 1=1", so it must begin with AND, for example "
        // AND STATUS=1". An empty string returns every location. ISDEFAULT '1' is shown as
        // 'Default' and any other value as empty.
        sSql = "SELECT SRNO,LOCATION,CONTACT_NAME,PHONE_NO_1,MOBILE_NO,EMAIL_ID,CASE WHEN ISDEFAULT = '1' THEN  'Default' ELSE '' END AS ISDEFAULT ,COMP_NAME,ADDRESS,PHONE_NO_2,WEBSITE,STATUS,SKYPE_ID,SALES_PERSON_1,SALES_PERSON_2,SALES_PERSON_3,SALES_PERSON_4,SALES_PERSON_5,ONLINE_MARKETING,CHAINA_MARKETING,CITY,STATE,COUNTRY FROM LOCATION_MAS WHERE 1=1  " + whereCondition;
        DataTable dt = new DataTable();
        dt = objDB.GetData(sSql);
        return DatatableToJson(dt, 0, null);
    }

    public static void generateHtmlLocation()
    {
        PribevioSqlDB objDB = new PribevioSqlDB();
        string sSql = string.Empty;
        string UserWithcolor = "";
        sSql = "<html xmlns='http://www.w3.org/1999/xhtml'>" + System.Environment.NewLine + "<head><title></title></head>" + System.Environment.NewLine + "<body>";

        // Sorting by ISDEFAULT descending puts a default location first, and only the first row in
        // the loop gets the extra "Default" class.
        DataTable dtLocation = objDB.GetData("SELECT * FROM LOCATION_MAS ORDER BY ISDEFAULT DESC");
        string UserDetail = "";
        if (dtLocation.Rows.Count > 0 && dtLocation != null)
        {
           
            for (int i = 0; i < dtLocation.Rows.Count; i++)
            {
                // The class name is the location in upper case with spaces removed. For example,
                // "New York" as the first row becomes "NEWYORK Default".
                UserWithcolor = UserWithcolor + dtLocation.Rows[i]["LOCATION"].ToString().ToUpper().Replace(" ", "");
                if (i == 0)
                {
                    UserWithcolor = UserWithcolor + " Default";
                }
                string Email = "mailto:" + dtLocation.Rows[i]["EMAIL_ID"];
                 
                // Every database value is HTML-encoded before it goes into the markup. The fax
                // number comes from COMP_MAS with one query per location row, so each block shows
                // the same value.
                UserDetail = UserDetail + "<div class='" + HttpUtility.HtmlEncode(UserWithcolor) + "'><table class='lightPro'  cellpadding='0' cellspacing='0'>" + System.Environment.NewLine +
                              "<tbody>" + System.Environment.NewLine +
                              "<tr>" + System.Environment.NewLine +
                              "<th scope='row' align='left' valign='top'>Company Name</th>" + System.Environment.NewLine +
                              "<td class='lightPro'>" + HttpUtility.HtmlEncode(Convert.ToString(dtLocation.Rows[i]["COMP_NAME"])) + "</td>" + System.Environment.NewLine +
                              "</tr>" + System.Environment.NewLine +
                              "<tr>" + System.Environment.NewLine +
                              "<th scope='row' align='left' valign='top'>Address</th>" + System.Environment.NewLine +
                              "<td class='lightPro' >" + HttpUtility.HtmlEncode(Convert.ToString(dtLocation.Rows[i]["ADDRESS"])) + "</td>" + System.Environment.NewLine +
                              "</tr>" + System.Environment.NewLine +
                              "<tr>" + System.Environment.NewLine +
                              "<th scope='row' align='left' valign='top'>Tele No 1</th>" + System.Environment.NewLine +
                              "<td class='lightPro' >" + HttpUtility.HtmlEncode(Convert.ToString(dtLocation.Rows[i]["PHONE_NO_1"])) + "</td>" + System.Environment.NewLine +
                              "</tr>" + System.Environment.NewLine +
                              "<tr>" + System.Environment.NewLine +
                              "<th scope='row' align='left' valign='top'>Fax No.</th>" + System.Environment.NewLine +
                              "<td class='lightPro' >" + HttpUtility.HtmlEncode(Convert.ToString(objDB.ExecuteMyScalar("SELECT FAX_NO FROM COMP_MAS"))) + "</td>" + System.Environment.NewLine +
                              "</tr>" + System.Environment.NewLine +
                              "<tr>" + System.Environment.NewLine +
                              "<th scope='row' align='left' valign='top'>E-mail</th>" + System.Environment.NewLine +
                              "<td class='lightPro' ><a style = 'color:Navy' href='" + HttpUtility.HtmlEncode(Email) + "'>" + HttpUtility.HtmlEncode(Convert.ToString(dtLocation.Rows[i]["EMAIL_ID"])) + "</a></td>" + System.Environment.NewLine +
                              "</tr>";

                // Each optional row is added only when its column is non-empty. A NULL column also
                // counts as empty, because DBNull.ToString() returns an empty string.
                if (dtLocation.Rows[i]["SALES_PERSON_1"].ToString() != string.Empty)
                {
                    UserDetail = UserDetail + "<tr>" + System.Environment.NewLine +
                              "<th scope='row' align='left' valign='top'>Sales Person 1</th>" + System.Environment.NewLine +
                              "<td class='lightPro'>" + HttpUtility.HtmlEncode(Convert.ToString(dtLocation.Rows[i]["SALES_PERSON_1"])) + "</td>" + System.Environment.NewLine +
                              "</tr>";
                }

                if (dtLocation.Rows[i]["SALES_PERSON_2"].ToString() != string.Empty)
                {
                    UserDetail = UserDetail + "<tr>" + System.Environment.NewLine +
                              "<th scope='row' align='left' valign='top'>Sales Person 2</th>" + System.Environment.NewLine +
                              "<td class='lightPro' >" + HttpUtility.HtmlEncode(Convert.ToString(dtLocation.Rows[i]["SALES_PERSON_2"])) + "</td>" + System.Environment.NewLine +
                              "</tr>";
                }

                if (dtLocation.Rows[i]["SALES_PERSON_3"].ToString() != string.Empty)
                {
                    UserDetail = UserDetail + "<tr>" + System.Environment.NewLine +
                              "<th scope='row' align='left' valign='top'>Sales Person 3</th>" + System.Environment.NewLine +
                              "<td class='lightPro' >" + HttpUtility.HtmlEncode(Convert.ToString(dtLocation.Rows[i]["SALES_PERSON_3"])) + "</td>" + System.Environment.NewLine +
                              "</tr>";
                }

                if (dtLocation.Rows[i]["SALES_PERSON_4"].ToString() != string.Empty)
                {
                    UserDetail = UserDetail + "<tr>" + System.Environment.NewLine +
                              "<th scope='row' align='left' valign='top'>Sales Person 4</th>" + System.Environment.NewLine +
                              "<td class='lightPro' >" + HttpUtility.HtmlEncode(Convert.ToString(dtLocation.Rows[i]["SALES_PERSON_4"])) + "</td>" + System.Environment.NewLine +
                              "</tr>";
                }

                if (dtLocation.Rows[i]["SALES_PERSON_5"].ToString() != string.Empty)
                {
                    UserDetail = UserDetail + "<tr>" + System.Environment.NewLine +
                              "<th scope='row' align='left' valign='top'>Sales Person 5</th>" + System.Environment.NewLine +
                              "<td class='lightPro' >" + HttpUtility.HtmlEncode(Convert.ToString(dtLocation.Rows[i]["SALES_PERSON_5"])) + "</td>" + System.Environment.NewLine +
                              "</tr>";
                }

                if (dtLocation.Rows[i]["ONLINE_MARKETING"].ToString() != string.Empty)
                {
                    UserDetail = UserDetail + "<tr>" + System.Environment.NewLine +
                              "<th scope='row' align='left' valign='top'>Online Marketing</th>" + System.Environment.NewLine +
                              "<td class='lightPro' >" + HttpUtility.HtmlEncode(Convert.ToString(dtLocation.Rows[i]["ONLINE_MARKETING"])) + "</td>" + System.Environment.NewLine +
                              "</tr>";
                }

                if (dtLocation.Rows[i]["CHAINA_MARKETING"].ToString() != string.Empty)
                {
                    UserDetail = UserDetail + "<tr>" + System.Environment.NewLine +
                              "<th scope='row' align='left' valign='top'>China Marketing</th>" + System.Environment.NewLine +
                              "<td class='lightPro' >" + HttpUtility.HtmlEncode(Convert.ToString(dtLocation.Rows[i]["CHAINA_MARKETING"])) + "</td>" + System.Environment.NewLine +
                              "</tr>";
                }

                UserDetail = UserDetail + "</tbody>" + System.Environment.NewLine +
                              "</table></div>";
                // The class text is cleared so the next location does not inherit this one's name.
                UserWithcolor = "";
            }
        }
        sSql += UserDetail;
        sSql = sSql + "</body>" + System.Environment.NewLine + "</html>";
        // Any existing file is deleted and then written again, so the page always reflects the
        // full current table.
        if (System.IO.File.Exists(System.Web.HttpContext.Current.Server.MapPath(@"~/HtmlFile\Company.htm")))
        {
            System.IO.File.Delete(System.Web.HttpContext.Current.Server.MapPath(@"~/HtmlFile\Company.htm"));
        }
        StreamWriter sw = new StreamWriter(System.Web.HttpContext.Current.Server.MapPath(@"~/HtmlFile\Company.htm"));
        // These cache settings apply to the current HTTP response, not to the file written to
        // disk.
        HttpContext.Current.Response.Cache.SetExpires(DateTime.UtcNow.AddDays(-1));
        HttpContext.Current.Response.Cache.SetValidUntilExpires(false);
        HttpContext.Current.Response.Cache.SetRevalidation(HttpCacheRevalidation.AllCaches);
        HttpContext.Current.Response.Cache.SetCacheability(HttpCacheability.NoCache);
        HttpContext.Current.Response.Cache.SetNoStore();
        sw.WriteLine(sSql);
        sw.Close();
    }
    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    public static string DeleteLocationMasterGrid(string Srno)
    {
        try
        {
            
            string sSql = string.Empty;
            PribevioSqlDB objDB = new PribevioSqlDB();
            // Srno is a comma list filtered to numbers; for example, "3, 7,x" deletes SRNO 3 and
            // 7. A list with no numbers leaves IN( ) empty, the statement fails and the answer is
            // "FAIL".
            sSql = "DELETE FROM LOCATION_MAS WHERE SRNO in( " + SqlIdList(Srno) + ")";
            objDB.ExecuteQuary(sSql);
            // Company.htm is rebuilt after the delete so the static page matches the table. A
            // failure here also answers "FAIL", even though the rows are already gone.
            generateHtmlLocation();
            return "Success";
        }
        catch (Exception ex)
        {
            ExceptionHelper.AddException(ex.InnerException);
            return "FAIL";
        }
    }
    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json, UseHttpGet = true)]
    public static string GetLocationData()
    {
        PribevioSqlDB objDB = new PribevioSqlDB();
        DataTable dt = new DataTable();
        // Returns the same columns as the location grid, with ISDEFAULT last and no extra filter.
        // The method can be called with GET.
        dt = objDB.GetData("SELECT SRNO,LOCATION,CONTACT_NAME,PHONE_NO_1,MOBILE_NO,EMAIL_ID ,COMP_NAME,ADDRESS,PHONE_NO_2,WEBSITE,STATUS,SKYPE_ID,SALES_PERSON_1,SALES_PERSON_2,SALES_PERSON_3,SALES_PERSON_4,SALES_PERSON_5,ONLINE_MARKETING,CHAINA_MARKETING,CITY,STATE,COUNTRY,CASE WHEN ISDEFAULT = '1' THEN  'Default' ELSE '' END AS ISDEFAULT FROM LOCATION_MAS WHERE 1=1");
        return DatatableToJson(dt, 0, null);
    }
    #endregion

    #region Terms Master
    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    public static string GetTermsMasterGrid(string whereCondition)
    {
        HttpContext context = HttpContext.Current;
        PribevioSqlDB objDB = new PribevioSqlDB();
        // Returns all terms rows in SRNO order.
        string sSql = "SELECT * FROM TERMS_MAS ORDER BY SRNO";
        DataTable dt = objDB.GetData(sSql);
        return DatatableToJson(dt, 0, null);
    }
    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    public static string DeleteTermsMasterGrid(string Srno)
    {
        HttpContext context = HttpContext.Current;
        try
        {
            string sSql = string.Empty;
            PribevioSqlDB objDB = new PribevioSqlDB();
            // Deletes the numeric SRNO values in the list. Errors are rethrown to the caller
            // rather than turned into a status string.
            sSql = "DELETE FROM TERMS_MAS WHERE SRNO in( " + SqlIdList(Srno) + ")";
            objDB.ExecuteQuary(sSql);
            return "Success";
        }
        catch (Exception ex)
        {
            throw ex;
        }
    }
    #endregion

    #region Contact Master

    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    public static string GetContactMasterGrid(string whereCondition)
    {
        HttpContext context = HttpContext.Current;
        PribevioSqlDB objDB = new PribevioSqlDB();
        // whereCondition sits directly after the table name, so it must carry its own WHERE
        // keyword. An empty string returns every inquiry, newest SEQ_NO first.
        string sSql = "SELECT SEQ_NO,NAME,COMP_NAME,ADDRESS,CONTACT_NO,EMAIL_ID,COMMENTS FROM INQUIRY " + whereCondition + " ORDER BY SEQ_NO DESC";
        DataTable dt = objDB.GetData(sSql);
        return DatatableToJson(dt, 0, null);
    }

    #endregion
    #endregion
    #region Site Media

    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    public static string GetMediaMasterGrid(string whereCondition)
    {
        PribevioSqlDB objDB = new PribevioSqlDB();
        DataTable dt1 = new DataTable();
        // Media codes N, P and E are shown as NEWS, Popup and EVENTS, and any other code as NULL.
        // TRANS_DATE is formatted as dd-mm-yyyy (style 105), and STATUS 1 or 0 as 'True' or
        // 'False'.
        string sSql = "SELECT SRNO,CASE WHEN  MEDIA_TYPE = 'N' THEN 'NEWS' WHEN MEDIA_TYPE = 'P' THEN 'Popup' WHEN MEDIA_TYPE='E' THEN 'EVENTS' END AS MEDIA_TYPE,TITLE,CONVERT(VARCHAR(10),TRANS_DATE,105) AS TRANS_DATE, CASE WHEN  STATUS = 1 THEN 'True' WHEN STATUS = 0  THEN 'False' END AS STATUS FROM MEDIA_MAS";
        dt1 = objDB.GetData(sSql);
        return DatatableToJson(dt1, 0, null);
    }

    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    public static string GetEditMediaMasterGrid(string Srno)
    {
        PribevioSqlDB objDB = new PribevioSqlDB();
        DataTable dt1 = new DataTable();
        // One numeric id is expected. Non-numeric input leaves nothing after the = sign and the
        // query fails, while several ids would produce a comma list that the = comparison does not
        // accept.
        string sSql = "SELECT SRNO,MEDIA_TYPE,TITLE,CONVERT(VARCHAR(10),TRANS_DATE,105) AS TRANS_DATE, CASE WHEN  STATUS = 1 THEN 'True' WHEN STATUS = 0  THEN 'False' END AS STATUS,sub_title,description ,CONVERT(VARCHAR(10),from_date,105) AS from_date,CONVERT(VARCHAR(10),to_date,105) AS to_date,img_path,sort_order FROM MEDIA_MAS where srno =" + SqlIdList(Srno);
        dt1 = objDB.GetData(sSql);
        return DatatableToJson(dt1, 0, null);
    }

    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json, UseHttpGet = true)]
    [WebMethod(EnableSession = true)]
    public static int GetSortOrderMediaMaster()
    {
        HttpContext context = HttpContext.Current;
        PribevioSqlDB objDB = new PribevioSqlDB();
        string sSql = string.Empty;
        // The next sort order is one more than the number of rows of that media type; for example,
        // four existing news rows give 5. MediaType is read from the request, not from a
        // parameter.
        sSql = "SELECT COUNT(*)+1 FROM MEDIA_MAS WHERE MEDIA_TYPE='" + EscapeSqlText(context.Request["MediaType"]) + "'";
        // Convert.ToInt16 throws if the count plus one exceeds 32767.
        int SortOrder = Convert.ToInt16(objDB.ExecuteMyScalar(sSql));
        return SortOrder;
    }

    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    [WebMethod(EnableSession = true)]
    public static string SaveMediaMaster(string txtFromDate, string txtToDate,string newImage, string oldImage, string SRNO,string mediaType, string txtTitle, string txtSubTitle, string txtEditor, string txtSortOrder, string chkStatus)
    {
        string filename = "";
        PribevioSqlDB objDB = new PribevioSqlDB();
        DateTime? fromDate=null;
        DateTime? ToDate=null;
        HttpContext context = HttpContext.Current;
        // Dates must arrive as day-month-year with dashes. ParseExact throws on any other form,
        // and an empty value stores NULL.
        if (txtFromDate != "")
        {
          DateTime outDateTime = DateTime.ParseExact(txtFromDate, "dd-MM-yyyy", null);
          string  strDate = outDateTime.ToString("yyyy-MM-dd");  
           fromDate =Convert.ToDateTime(strDate);
        }
        if (txtToDate != "")
        {
            DateTime outDateTime = DateTime.ParseExact(txtToDate, "dd-MM-yyyy", null);
           string strDate = outDateTime.ToString("yyyy-MM-dd");
            ToDate = Convert.ToDateTime(strDate);
        }
        // When a new image differs from the old one, the old file is removed from the Media
        // folder. GetFileName strips any directory part, so only a file directly inside Media can
        // be deleted. An empty newImage keeps the old image name.
        if (newImage != "")
        {
            if (oldImage != "" && oldImage != newImage)
            {
                if (System.IO.File.Exists(System.Web.HttpContext.Current.Server.MapPath(@"~/Media\" + System.IO.Path.GetFileName(oldImage))))
                {
                    System.IO.File.Delete(System.Web.HttpContext.Current.Server.MapPath(@"~/Media\" + System.IO.Path.GetFileName(oldImage)));
                }
            }
            filename = newImage;
        }
        else
        {
            filename = oldImage;
        }
       
        // A non-empty SRNO other than "0" updates that row. Anything else inserts a new row
        // stamped with the server's current time.
        if (SRNO != "" && SRNO!="0")
        {
          
            // The title is converted to title case with the current UI culture; for example, "new
            // arrivals" becomes "New Arrivals". The editor HTML is decoded and trimmed before
            // storing. Non-numeric sort order or status text throws in Convert.ToInt16 or
            // Convert.ToByte, for example chkStatus "true".
            objDB.ExecuteQuary("UPDATE MEDIA_MAS SET MEDIA_TYPE = '" + EscapeSqlText(mediaType) + "',TITLE='" + EscapeSqlText(System.Globalization.CultureInfo.CurrentUICulture.TextInfo.ToTitleCase(txtTitle)) + "', SUB_TITLE = '" + EscapeSqlText(txtSubTitle) + "',FROM_DATE=" + (fromDate == null ? "NULL" : "'" + fromDate.Value.ToString("yyyy-MM-dd") + "'") + ",TO_DATE=" + (ToDate == null ? "NULL" : "'" + ToDate.Value.ToString("yyyy-MM-dd") + "'") + ",IMG_PATH='" + EscapeSqlText(filename) + "', DESCRIPTION='" + EscapeSqlText(HttpUtility.HtmlDecode(txtEditor.ToString().Trim())) + "',SORT_ORDER='" + Convert.ToInt16(txtSortOrder) + "',STATUS='" + Convert.ToByte(chkStatus) + "' WHERE SRNO='" + EscapeSqlText(SRNO) + "'");
            return "Update";
        }
        else
        {
            objDB.ExecuteQuary("INSERT INTO MEDIA_MAS (MEDIA_TYPE,TITLE,SUB_TITLE,FROM_DATE,TO_DATE,TRANS_DATE,IMG_PATH,DESCRIPTION,SORT_ORDER,STATUS) VALUES('" + EscapeSqlText(mediaType) + "','" + EscapeSqlText(System.Globalization.CultureInfo.CurrentUICulture.TextInfo.ToTitleCase(txtTitle)) + "','" + EscapeSqlText(txtSubTitle) + "'," + (fromDate == null ? "NULL" : "'" + fromDate.Value.ToString("yyyy-MM-dd") + "'") + "," + (ToDate == null ? "NULL" : "'" + ToDate.Value.ToString("yyyy-MM-dd") + "'") + ",'" + Convert.ToDateTime(System.DateTime.Now).ToString("yyyy-MM-dd HH:mm:ss") + "','" + EscapeSqlText(filename) + "','" + EscapeSqlText(HttpUtility.HtmlDecode(txtEditor.ToString().Trim())) + "','" + Convert.ToInt16(txtSortOrder) + "','" + Convert.ToByte(chkStatus) + "')");
            return "Save";
        }
    }

    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    public static string DeleteMediaMasterGrid(string Srno)
    {
        try
        {
            string sSql = string.Empty;
            PribevioSqlDB objDB = new PribevioSqlDB();
            // Only the rows are deleted; their image files stay in the Media folder.
            sSql = "DELETE FROM Media_mas WHERE SRNO in( " + SqlIdList(Srno) + ")";
            objDB.ExecuteQuary(sSql);
            return "Success";
        }
        catch (Exception ex)
        {
            throw ex;
        }
    }

    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json, UseHttpGet = true)]
    public static string DeleteImageMediaMaster(string Srno)
    {
        HttpContext context = HttpContext.Current;
        string filePath = string.Empty;
        try
        {
                string sSql = string.Empty;
                PribevioSqlDB objDB = new PribevioSqlDB();
                // The image name and Srno are read from the request. Srno "0" stands for a row
                // that is not yet saved, so only the file is removed and no UPDATE runs.
                if (context.Request["Image"] != "")
                {
                    if (System.IO.File.Exists(System.Web.HttpContext.Current.Server.MapPath(@"~/Media\" + System.IO.Path.GetFileName(context.Request["Image"]))))
                    {
                        System.IO.File.Delete(System.Web.HttpContext.Current.Server.MapPath(@"~/Media\" + System.IO.Path.GetFileName(context.Request["Image"])));
                    }
                }
                if (context.Request["Srno"] != "0")
                {
                    // Clearing IMG_PATH keeps the row but detaches it from the deleted file.
                    sSql = "update  MEDIA_MAS set IMG_PATH = ''  WHERE SRNO = " + SqlIdList(context.Request["Srno"]) + " ";
                    objDB.ExecuteQuary(sSql);
                }
                return "Success";
            
        }
        catch (Exception ex)
        {
            throw ex;
        }
    }

    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json, UseHttpGet = true)]
    public static string DeleteImageEditProfile(string Srno)
    {
        HttpContext context = HttpContext.Current;
        string filePath = string.Empty;
        try
        {
                // Only the file in ProfileImages is removed; the user's PHOTO column is not
                // changed here.
                if (context.Request["Image"] != "")
                {
                    if (System.IO.File.Exists(System.Web.HttpContext.Current.Server.MapPath("~/ProfileImages/" + System.IO.Path.GetFileName(context.Request["Image"]))))
                    {
                        System.IO.File.Delete(System.Web.HttpContext.Current.Server.MapPath("~/ProfileImages/" + System.IO.Path.GetFileName(context.Request["Image"])));
                    }
                }
                return "Success";
            
        }
        catch (Exception ex)
        {
            throw ex;
        }   
    }
    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json, UseHttpGet = true)]
    public static string fillMediaType()
    {
        PribevioSqlDB objDB = new PribevioSqlDB();
        DataTable dt;
          // Returns the media categories in ORDER_NO order as JSON.
          dt = objDB.GetData("SELECT CATEGORY,DESCRIPTION FROM CATEGORY_MAS WHERE TYPE='MEDIA_TYPE' ORDER BY ORDER_NO");
        return DatatableToJson(dt, 0, null);
    }
    #endregion
    #region Common
    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    public static string getUserData(string userId)
    {
        try
        {
            // Any exception from the lookup becomes an empty string.
            return MainWebsite.JqueryPageMethod.getUserData(userId);
        }
        catch (Exception)
        {
          return "";
        }
    }

    /// <summary>
    /// The day and year parts are swapped before Convert.ToDateTime, so dd/MM/yyyy becomes
    /// yyyy/MM/dd and dd-MM-yyyy becomes yyyy-MM-dd, and the time is dropped. An empty string
    /// returns DateTime.Now with its time. Fewer than three parts throws IndexOutOfRangeException.
    /// </summary>
    protected static DateTime changedateformate(string Date)
    {
        DateTime newD = DateTime.Now;
        if (Date != "")
        {
            if (Date.Contains('/'))
            {
                string[] dt = Date.Split('/');
                Date = dt[2] + "/" + dt[1] + "/" + dt[0];
                DateTime newDate = Convert.ToDateTime(Date);
                newD = newDate.Date;
            }
            else
            {
                string[] dt = Date.Split('-');
                Date = dt[2] + "-" + dt[1] + "-" + dt[0];
                newD = Convert.ToDateTime(Date).Date;
            }
        }
        return newD;
    }

    /// <summary>
    /// Doubles single quotes so the value stays one quoted SQL literal, and passes null through
    /// unchanged.
    /// </summary>
    private static string EscapeSqlText(string value)
    {
        return value == null ? null : value.Replace("'", "''");
    }

    /// <summary>
    /// Splits on commas, trims each item and keeps only those that parse as long. For example, "3,
    /// 7,x,12" becomes "3,7,12". Null stays null, and input with no numbers becomes an empty
    /// string.
    /// </summary>
    private static string SqlIdList(string value)
    {
        if (value == null)
        {
            return null;
        }
        long id;
        return string.Join(",", value.Split(',').Select(s => s.Trim()).Where(s => long.TryParse(s, out id)));
    }
    
    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json, UseHttpGet = true)]
    public static string updateUserData()
    {
        // Forwards to MainWebsite.JqueryPageMethod.updateUserData with no arguments and returns
        // its answer.
        return MainWebsite.JqueryPageMethod.updateUserData();
    }
    public static void skypeqqcall()
    {
        PribevioSqlDB objDB = new PribevioSqlDB();
        DataTable dt = new DataTable();
        // Only salesman users with STATUS 1 are listed. If there are none, both existing pages are
        // left as they are.
        dt = objDB.GetData("SELECT FIRST_NAME+' '+LAST_NAME AS NAME,CITY,SKYPE_ID,QQ_ID FROM USER_MAS WHERE USER_TYPE LIKE 'SALESMAN' AND STATUS=1");
        if (dt != null && dt.Rows.Count > 0)
        {
            string skype = "<html xmlns='http://www.w3.org/1999/xhtml'><head><script type='text/javascript' src='../js/jquery.js'></script><script type='text/javascript' src='../js/CommonFunction.js'></script></head>" + System.Environment.NewLine +
                " <span style='font-family: Verdana; font-size: 12pt; font-weight: bold; font-style: italic'>Skype Contacts </span>" + 
                "<table style='font-family: Verdana;border-collapse:collapse;margin-top:5px;text-align: left' border='1px' cellspacing='0' cellpadding='5px'>" +
                "<thead style='font-family: Verdana; font-size: 10pt;'>" + System.Environment.NewLine +
                " <tr><th>Name</th><th>Location</th><th> Chat</th><th>Call</th></tr>" +
                "</thead> ";
            string qq = "<html xmlns='http://www.w3.org/1999/xhtml'><head><script type='text/javascript' src='../js/jquery.js'></script><script type='text/javascript' src='../js/CommonFunction.js'></script></head>" + System.Environment.NewLine +
                " <span style='font-family: Verdana; font-size: 12pt; font-weight: bold; font-style: italic'>qq Contacts </span>" +
                "<table style='font-family: Verdana;border-collapse:collapse;margin-top:5px;text-align: left' border='1px' cellspacing='0' cellpadding='5px'>" +
                "<thead style='font-family: Verdana; font-size: 10pt;'>" + System.Environment.NewLine +
                " <tr><th>Name</th><th>Location</th><th> Chat</th></tr>" +
                "</thead> ";
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // A salesman appears on the first page only when SKYPE_ID is non-empty and on the
                // second only when QQ_ID is non-empty, so a user can appear on both pages or on
                // neither.
                if (dt.Rows[i]["SKYPE_ID"] != null && dt.Rows[i]["SKYPE_ID"].ToString() != "")
                {
                    // The id is HTML-encoded into the anchor name with a "?chat" or "?call"
                    // suffix, and each id gets one chat link and one call link.
                    skype = skype + "<tr> <td style='font-style: italic'>" + HttpUtility.HtmlEncode(Convert.ToString(dt.Rows[i]["NAME"])) + " </td>" +
                    "<td>  " + HttpUtility.HtmlEncode(Convert.ToString(dt.Rows[i]["CITY"])) + "</td>" +
                    "<td> <a name='" + HttpUtility.HtmlEncode(Convert.ToString(dt.Rows[i]["SKYPE_ID"])) + "?chat' class='skype' title='SKYPE'>";
                    skype = skype + " <img src='../Images/skypeimg.png'  /></a></td>" +
                    "<td><a name='" + HttpUtility.HtmlEncode(Convert.ToString(dt.Rows[i]["SKYPE_ID"])) + "?call' class='skype' title='SKYPE'> <img src='../Images/skype_call.png' /></a> </td></tr>";
                }
                if (dt.Rows[i]["QQ_ID"] != null && dt.Rows[i]["QQ_ID"].ToString() != "")
                {
                    qq = qq + "<tr> <td style='font-style: italic'>" + HttpUtility.HtmlEncode(Convert.ToString(dt.Rows[i]["NAME"])) + " </td>" +
                    "<td>  " + HttpUtility.HtmlEncode(Convert.ToString(dt.Rows[i]["CITY"])) + "</td>" +
                    "<td> <a name='" + HttpUtility.HtmlEncode(Convert.ToString(dt.Rows[i]["QQ_ID"])) + "' class='qq' title='qq'>";
                    qq = qq + " <img src='../Images/Icons/qqicon.jpg' height='20px' width='20px'  /></a></td></tr>";
                }
               
            }
            skype = skype + "</table></body></html>";
            qq = qq + "</table></body></html>";
            // The first page is deleted and rewritten in full. The second page is then handled the
            // same way, one after the other.
            if (System.IO.File.Exists(System.Web.HttpContext.Current.Server.MapPath(@"~/HtmlFile/SkypeCallPage.htm")))
            {
                System.IO.File.Delete(System.Web.HttpContext.Current.Server.MapPath(@"~/HtmlFile/SkypeCallPage.htm"));
            }
            StreamWriter sw = new StreamWriter(System.Web.HttpContext.Current.Server.MapPath(@"~/HtmlFile/SkypeCallPage.htm"));
            HttpContext.Current.Response.Cache.SetExpires(DateTime.UtcNow.AddDays(-1));
            HttpContext.Current.Response.Cache.SetValidUntilExpires(false);
            HttpContext.Current.Response.Cache.SetRevalidation(HttpCacheRevalidation.AllCaches);
            HttpContext.Current.Response.Cache.SetCacheability(HttpCacheability.NoCache);
            HttpContext.Current.Response.Cache.SetNoStore();
            sw.WriteLine(skype);
            sw.Close();
            // generate htmm for qq
            if (System.IO.File.Exists(System.Web.HttpContext.Current.Server.MapPath(@"~/HtmlFile/qqCall.htm")))
            {
                System.IO.File.Delete(System.Web.HttpContext.Current.Server.MapPath(@"~/HtmlFile/qqCall.htm"));
            }
            StreamWriter swqq = new StreamWriter(System.Web.HttpContext.Current.Server.MapPath(@"~/HtmlFile/qqCall.htm"));
            HttpContext.Current.Response.Cache.SetExpires(DateTime.UtcNow.AddDays(-1));
            HttpContext.Current.Response.Cache.SetValidUntilExpires(false);
            HttpContext.Current.Response.Cache.SetRevalidation(HttpCacheRevalidation.AllCaches);
            HttpContext.Current.Response.Cache.SetCacheability(HttpCacheability.NoCache);
            HttpContext.Current.Response.Cache.SetNoStore();
            swqq.WriteLine(qq);
            swqq.Close();
        }
    }
    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    public static string DeleteUser(string SRNO)
    {
        // Forwards SRNO to MainWebsite.JqueryPageMethod.DeleteUser and returns its answer
        // unchanged.
        return MainWebsite.JqueryPageMethod.DeleteUser(SRNO);
    }
    #endregion
}
