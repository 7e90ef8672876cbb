/*
 * Backs an admin form that lists, saves and deletes rows in TYPE_MAS, CATEGORY_MAS and
 * CATE_SYNONYM, and fills its drop-downs with JSON built from DataTables. Save and delete methods
 * return short status strings such as Save, Update, Success, ExistCategory or Error, and the
 * client branches on these exact texts. Most methods share one static database helper, while a few
 * make their own. Saving a type or a category rebuilds a tooltip HTML file through generateHtml,
 * and a category save also uses and then clears the image name held in Session["FileUpload"]. Text
 * values pass through SqlText, id lists through SqlIdList, and each whereCondition argument is
 * appended to its query as received.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Services;
using System.IO;
using System.Data;
using System.Data.SqlClient;
using MainWebsite;

public partial class Admin_myform : System.Web.UI.Page
{
    /// <summary>
    /// One static instance is created with the class and used by every request that calls a method
    /// using objDB. DeleteTypeMasterGrid, SaveCategoryMaster and generateHtml create their own
    /// instances instead.
    /// </summary>
    private static PribevioSqlDB objDB = new PribevioSqlDB();

    protected void Page_Load(object sender, EventArgs e)
    {
    }

    #region -- Type Master Methods

    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    public static string GetTypeMasterGrid(string whereCondition)
    {
        HttpContext currentContext = HttpContext.Current;
        // The CASE expressions turn the SHOW_TO_USER and STATUS flags into the text True or False.
        // whereCondition follows WHERE 1=1 directly, so it must be empty or start with AND, for
        // example " AND STATUS=1".
        string query = "SELECT SRNO,FILTER_TYPE,PARAMETER,DESCRIPTION,TOOLTIP,ORDER_NO,CASE WHEN SHOW_TO_USER=1 THEN 'True' ELSE 'False' END SHOW_TO_USER, CASE WHEN STATUS=1 THEN 'True' ELSE 'False' END STATUS FROM TYPE_MAS  WHERE 1=1 " + whereCondition + "";
        DataTable dt = objDB.GetData(query);
        return MainWebsite.JqueryPageMethod.DatatableToJson(dt);
    }

    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    public static string FillTypeMasterddl(string whereCondition)
    {
        // Uses the same ParameterMas.GetParameterName call as FillCategoryMasterddl, so both
        // drop-downs take their options from one source.
        DataTable dt = ParameterMas.GetParameterName(whereCondition);
        return MainWebsite.JqueryPageMethod.DatatableToJson(dt);
    }

    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json, UseHttpGet = true)]
    public static string SaveTypeMaster()
    {
        HttpContext currentContext = HttpContext.Current;
        string query = string.Empty;
        try
        {
            // Convert.ToInt16 turns a missing Srno into 0, so the record is inserted. Text that is
            // not a number, or a number above 32767, throws, and the catch below reports
            // ExistParameter.
            int Exist = Convert.ToInt16(objDB.ExecuteMyScalar("SELECT COUNT(1) FROM TYPE_MAS WHERE SRNO=" + Convert.ToInt16(currentContext.Request["Srno"]) + ""));

            if (Exist == 0)
            {
                // txtOrderNo must parse as an Int32, and ShowToUser and Status must parse as bytes
                // such as 0 or 1. A value like true throws and is reported as ExistParameter.
                query = "INSERT INTO TYPE_MAS(PARAMETER,DESCRIPTION,TOOLTIP,ORDER_NO,SHOW_TO_USER,STATUS,FILTER_TYPE) VALUES('" + SqlText(currentContext.Request["Parameter"]) + "','" + SqlText(currentContext.Request["txtDescription"]) + "','" + SqlText(currentContext.Request["txtTypeMasterToolTip"]) + "'," + Convert.ToInt32(currentContext.Request["txtOrderNo"]) + "," + Convert.ToByte(currentContext.Request["ShowToUser"]) + "," + Convert.ToByte(currentContext.Request["Status"]) + ",'" + SqlText(currentContext.Request["FilterType"]) + "')";
                objDB.ExecuteQuary(query);
                generateHtml();
                return "Save";
            }
            else
            {
                // Request keys ignore case, so SRNO reads the same value as the Srno used in the
                // existence check. SqlIdList keeps only digits, commas, minus signs and spaces.
                query = "UPDATE TYPE_MAS SET PARAMETER='" + SqlText(currentContext.Request["Parameter"]) + "',DESCRIPTION='" + SqlText(currentContext.Request["txtDescription"]) + "',TOOLTIP='" + SqlText(currentContext.Request["txtTypeMasterToolTip"]) + "',ORDER_NO='" + Convert.ToInt32(currentContext.Request["txtOrderNo"]) + "',SHOW_TO_USER='" + Convert.ToByte(currentContext.Request["ShowToUser"]) + "',STATUS='" + Convert.ToByte(currentContext.Request["Status"]) + "',FILTER_TYPE='" + SqlText(currentContext.Request["FilterType"]) + "' WHERE SRNO=" + SqlIdList(currentContext.Request["SRNO"]) + "";
                objDB.ExecuteQuary(query);
                string strquery = string.Empty;
                // Copies the new description into CAPTION on every COLUMN_SETTING row whose
                // COLUMN_NAME equals the parameter, keeping the two tables in step.
                strquery = "UPDATE COLUMN_SETTING SET CAPTION = '" + SqlText(currentContext.Request["txtDescription"]) + "' WHERE COLUMN_NAME = '" + SqlText(currentContext.Request["Parameter"]) + "' ";
                objDB.ExecuteQuary(strquery);
                // Runs after both updates so that the rebuilt tooltip file shows the new
                // description and tooltip.
                generateHtml();
                return "Update";
            }
        }
        catch (Exception)
        {
            // Every failure, including conversion errors and database errors, is reported to the
            // client as ExistParameter.
            return "ExistParameter";
        }
    }

    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    public static string DeleteTypeMasterGrid(string Srno)
    {
        string strSrno = string.Empty;
        try
        {
            string query = string.Empty;
            PribevioSqlDB db = new PribevioSqlDB();
            // Srno may be a list, so "3,7" gives IN (3,7). Deletion is refused when any category's
            // TYPE equals the PARAMETER of any selected type row.
            int exist = Convert.ToInt32(db.ExecuteMyScalar("SELECT COUNT(1) FROM CATEGORY_MAS WHERE TYPE IN (SELECT PARAMETER FROM TYPE_MAS WHERE SRNO IN (" + SqlIdList(Srno) + "))"));

            if (exist > 0)
            {
                return "CategoryExist";
            }

            // Reached only when no category uses the selected types. All listed rows are removed
            // in one statement.
            query = "DELETE FROM TYPE_MAS WHERE SRNO in( " + SqlIdList(Srno) + ")";
            db.ExecuteQuary(query);
            return "Success";
        }
        catch (Exception ex)
        {
            // The exception is thrown again, so the client sees a failed call and not a status
            // string.
            throw ex;
        }

    }
    #endregion

    #region -- Cate Synonym Methods

    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    public static string FillCateSynonymddl(string whereCondition)
    {
        HttpContext currentContext = HttpContext.Current;
        DataTable dt = new DataTable();
        try
        {
            string Query = string.Empty;
            // The UNION adds a placeholder row with SRNO -1 and removes duplicates, so the
            // placeholder appears once. The placeholder depends on TYPE_MAS having at least one
            // row, and whereCondition filters only the second SELECT.
            Query = "SELECT -1 AS SRNO,'<-----SELECT----->' AS PARAMETER ,'<-----SELECT----->' AS DESCRIPTION FROM TYPE_MAS UNION  SELECT SRNO,PARAMETER,DESCRIPTION  FROM  TYPE_MAS  WHERE 1=1 " + whereCondition + "";
            dt = objDB.GetData(Query);

            // Falls back to PARAMETER_MAS only when TYPE_MAS returns nothing. If TYPE_MAS has rows
            // but the filter matches none, the placeholder row alone is returned and no fallback
            // happens.
            if (dt == null || dt.Rows.Count == 0)
            {
                Query = "SELECT -1 AS SRNO,'<-----SELECT----->' AS PARAMETER ,'<-----SELECT----->' AS DESCRIPTION  FROM PARAMETER_MAS UNION  SELECT SRNO,PARAMETER,DESCRIPTION  FROM  PARAMETER_MAS  WHERE 1=1  " + whereCondition + "";
                dt = new DataTable();
                dt = objDB.GetData(Query);
            }
            return MainWebsite.JqueryPageMethod.DatatableToJson(dt);

        }
        catch (Exception)
        { return ""; }

    }

    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    public static string GetCateSynonymGrid(string whereCondition)
    {
        HttpContext currentContext = HttpContext.Current;
        // whereCondition is appended after WHERE 1=1 and must start with AND when it is not empty.
        string query = "SELECT SRNO,TYPE,CATEGORY,SYNONYM FROM CATE_SYNONYM WHERE 1=1 " + whereCondition + "";
        DataTable dt = objDB.GetData(query);
        return MainWebsite.JqueryPageMethod.DatatableToJson(dt);
    }

    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    public static string DeleteCateSynonymGrid(string Srno)
    {

        try
        {
            string strSrno = string.Empty;
            // Deletes the listed synonyms with no check for rows that depend on them, unlike the
            // type and category deletes.
            strSrno = "DELETE FROM CATE_SYNONYM WHERE SRNO in( " + SqlIdList(Srno) + ")";
            objDB.ExecuteQuary(strSrno);
            return "Success";

        }
        catch (Exception ex)
        {
            // Only the exception's InnerException is passed to ExceptionHelper.AddException, and
            // the client receives FAIL.
            MainWebsite.WebLib.ExceptionHelper.AddException(ex.InnerException);
            return "FAIL";
        }
    }
    #endregion

    #region-- Category Master Methods

    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    public static string GetCategoryMasterGrid(string whereCondition)
    {

        HttpContext currentContext = HttpContext.Current;
        // The comma join keeps only categories whose TYPE matches a PARAMETER_MAS.PARAMETER. TYPE
        // shows that parameter's description and PARAMETER keeps the raw code. Both tables have
        // SRNO and DESCRIPTION columns, so whereCondition must prefix them with A or B. Rows sort
        // by parameter SRNO and then by ORDER_NO.
        string query = "SELECT A.SRNO,B.DESCRIPTION AS TYPE,A.CATEGORY,A.GROUP_NAME,A.DESCRIPTION ,A.TOOLTIP AS TOOLTIP ,A.ORDER_NO,CASE WHEN A.STATUS=1 THEN 'True' ELSE 'False' END AS STATUS,B.PARAMETER,A.CERTI_IMAGE AS IMAGE FROM CATEGORY_MAS A, " + Environment.NewLine
                     + "PARAMETER_MAS B WHERE A.TYPE=B.PARAMETER " + whereCondition + ""
                     + "    ORDER BY B.SRNO,A.ORDER_NO";

        DataTable dt = objDB.GetData(query);
        return MainWebsite.JqueryPageMethod.DatatableToJson(dt);
    }

    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    public static string FillCategoryMasterddl(string whereCondition)
    {
        HttpContext currentContext = HttpContext.Current;
        DataTable dt = ParameterMas.GetParameterName(whereCondition);
        return MainWebsite.JqueryPageMethod.DatatableToJson(dt);

    }

    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    public static string FillControlType()
    {
        string query = "SELECT CATEGORY,DESCRIPTION FROM CATEGORY_MAS WHERE TYPE='CONTROL_TYPE'";
        DataTable dt = objDB.GetData(query);
        // The placeholder row gets CATEGORY -1 and DESCRIPTION Select, and InsertAt(…, 0) places
        // it first so the drop-down opens on it.
        System.Data.DataRow rowNew = dt.NewRow();
        rowNew["CATEGORY"] = "-1";
        rowNew["DESCRIPTION"] = "Select";
        dt.Rows.InsertAt(rowNew, 0);
        return MainWebsite.JqueryPageMethod.DatatableToJson(dt);
    }

    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json, UseHttpGet = true)]
    public static string GetSortOrderCategoryMaster()
    {
        HttpContext currentContext = HttpContext.Current;
        string OrderNo = string.Empty;
        // ISNULL(MAX(ORDER_NO),0)+1 gives the next free order number within the type, or 1 when
        // the type has no categories yet.
        OrderNo = Convert.ToString(objDB.ExecuteMyScalar("SELECT ISNULL(MAX(ORDER_NO),0) + 1 AS ORDER_NO FROM CATEGORY_MAS WHERE TYPE='" + SqlText(currentContext.Request["ddlType"]) + "'"));
        // A code after a comma is appended for the client to split off. SHAPE with a highest order
        // of 4 returns "5,1", SEARCH_CRITERIA or DAIMOND_REQUEST return ",2" after the number, and
        // any other type returns ",0". The comparisons match case exactly.
        if (currentContext.Request["ddlType"] == "SHAPE")
        {
            OrderNo = OrderNo + ",1";
        }
        else if (currentContext.Request["ddlType"] == "SEARCH_CRITERIA" || currentContext.Request["ddlType"] == "DAIMOND_REQUEST")
        {
            OrderNo = OrderNo + ",2";
        }
        else
        {
            OrderNo = OrderNo + ",0";
        }

        return OrderNo;
    }

    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json, UseHttpGet = true)]
    public static string GetGroupNameCategoryMaster()
    {
        HttpContext currentContext = HttpContext.Current;
        // Only the group name ROUND is checked; any other name returns an empty string at once.
        if (currentContext.Request["GroupName"] == "ROUND")
        {
            string Query = "SELECT COUNT(SRNO) FROM CATEGORY_MAS WHERE GROUP_NAME = 'ROUND'";
            // Any existing ROUND category gives ExistRound. The method only reports this and
            // writes nothing.
            int exist = Convert.ToInt16(objDB.ExecuteMyScalar(Query));
            if (exist > 0)
            {
                return "ExistRound";
            }
            else
            {
                return "";
            }
        }
        else
        {
            return "";
        }
    }

    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    public static string DeleteCategoryMasterGrid(string Srno)
    {
        string strSrno = string.Empty;
        try
        {
            string query = string.Empty;
            // The check goes through TYPE, not CATEGORY. A single synonym with the same TYPE
            // blocks deleting every category of that type, even if the synonym names a different
            // category.
            query = "SELECT COUNT(1) FROM CATE_SYNONYM where TYPE in (SELECT TYPE FROM CATEGORY_MAS WHERE SRNO in( " + SqlIdList(Srno) + "))";
            int count = Convert.ToInt32(objDB.ExecuteMyScalar(query));
            if (count > 0)
            {
                return "SynonymsExist";
            }
            // Runs only when no synonym shares a type with the selected categories.
            query = "DELETE FROM CATEGORY_MAS WHERE SRNO in( " + SqlIdList(Srno) + ")";
            objDB.ExecuteQuary(query);
            return "Success";
        }
        catch (Exception ex)
        {
            throw ex;
        }


    }

    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json, UseHttpGet = true)]
    public static string DeleteImageCategoryMaster(string Srno)
    {

        HttpContext currentContext = HttpContext.Current;
        string strSrno = string.Empty;
        try
        {
            string strQry = string.Empty;

            if (currentContext.Request["Image"] != "")
            {
                // Path.GetFileName removes any folder part, so "a/b/x.png" becomes "x.png" and
                // only a file directly inside Thumbnail/CertiImages can be deleted.
                if (File.Exists(HttpContext.Current.Server.MapPath("~/Thumbnail\\CertiImages\\" + Path.GetFileName(currentContext.Request["Image"]) + "")))
                {
                    File.Delete(HttpContext.Current.Server.MapPath("~/Thumbnail\\CertiImages\\" + Path.GetFileName(currentContext.Request["Image"]) + ""));
                }
            }

            // Srno "0" stands for a category that has not been saved yet, so only the file is
            // removed and no row is updated.
            if (currentContext.Request["Srno"] != "0")
            {
                strQry = "UPDATE  CATEGORY_MAS SET CERTI_IMAGE = ''  WHERE SRNO = " + SqlIdList(currentContext.Request["Srno"]) + " ";
                objDB.ExecuteQuary(strQry);
            }
            return "Success";

        }
        catch (Exception ex)
        {
            MainWebsite.WebLib.ExceptionHelper.AddException(ex.InnerException);
            return "FAIL";
        }


    }
    #endregion

    #region -- Save records

    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json, UseHttpGet = true)]
    public static string SaveCategoryMaster()
    {
        HttpContext currentContext = HttpContext.Current;
        string strReturn = string.Empty;
        string Query = string.Empty;
        string picName = string.Empty;
        int Exist = 0;
        PribevioSqlDB db = new PribevioSqlDB();
        try
        {
            // An empty Session["FileUpload"] means no new image this time, so the old image name
            // is kept. Otherwise the old file is deleted and the uploaded name replaces it.
            if (System.Web.HttpContext.Current.Session["FileUpload"] == null || System.Web.HttpContext.Current.Session["FileUpload"].ToString() == "")
            {
                if (currentContext.Request["oldImage"] != "")
                {
                    picName = currentContext.Request["oldImage"];
                }
                else
                {
                    picName = string.Empty;
                }
            }
            else
            {
                if (currentContext.Request["oldImage"] != "")
                {
                    if (File.Exists(HttpContext.Current.Server.MapPath("~/Thumbnail\\CertiImages\\" + Path.GetFileName(currentContext.Request["oldImage"]) + "")))
                    {
                        File.Delete(HttpContext.Current.Server.MapPath("~/Thumbnail\\CertiImages\\" + Path.GetFileName(currentContext.Request["oldImage"]) + ""));
                    }
                }
                picName = System.Web.HttpContext.Current.Session["FileUpload"].ToString();
            }

            // Srno "0" selects the insert path; any other value updates that row.
            if (currentContext.Request["Srno"] == "0")
            {
                // A type can hold a category name only once.
                Query = "SELECT COUNT(SRNO) FROM CATEGORY_MAS WHERE TYPE= '" + SqlText(currentContext.Request["ddlType"]) + "' AND CATEGORY='" + SqlText(currentContext.Request["CategorypagetxtCategory"]) + "'";
                Exist = Convert.ToInt16(db.ExecuteMyScalar(Query));

                if (Exist > 0)
                {
                    return "ExistCategory";
                }

                // A type can hold an order number only once. Srno is "0" on this path, so the SRNO
                // check excludes nothing.
                Query = "SELECT COUNT(SRNO) FROM CATEGORY_MAS WHERE ORDER_NO='" + SqlText(currentContext.Request["CategorypagetxtOrderNo"]) + "' AND TYPE='" + SqlText(currentContext.Request["ddlType"]) + "' AND SRNO <>" + SqlIdList(currentContext.Request["Srno"]);

                Exist = Convert.ToInt16(db.ExecuteMyScalar(Query));

                if (Exist > 0)
                {
                    return "ExistOrderNo";
                }

                // CATEGORY and GROUP_NAME are stored in upper case. A missing field makes ToUpper
                // throw, and the catch below returns Error.
                Query = "INSERT INTO CATEGORY_MAS(CATEGORY,DESCRIPTION,TYPE,TOOLTIP,ORDER_NO,GROUP_NAME,STATUS,CERTI_IMAGE)" +
                "VALUES('" + SqlText(currentContext.Request["CategorypagetxtCategory"].ToUpper()) + "','" + SqlText(currentContext.Request["CategorypagetxtDescription"]) + "','" + SqlText(currentContext.Request["ddlType"]) + "','" + SqlText(currentContext.Request["txtToolTip"]) + "','" + Convert.ToInt32(currentContext.Request["CategorypagetxtOrderNo"]) + "','" + SqlText(currentContext.Request["GroupName"].ToUpper()) + "','" + Convert.ToByte(currentContext.Request["Status"]) + "','" + SqlText(picName) + "')";
                db.ExecuteQuary(Query);
                strReturn = "Save";

            }
            else
            {
                // The row being edited is excluded, so saving SRNO 12 with its own unchanged
                // category does not count as a duplicate.
                Query = "SELECT COUNT(SRNO) FROM CATEGORY_MAS WHERE TYPE= '" + SqlText(currentContext.Request["ddlType"]) + "' AND CATEGORY='" + SqlText(currentContext.Request["CategorypagetxtCategory"]) + "'" + "  AND SRNO <> '" + SqlText(currentContext.Request["Srno"]) + "'";
                Exist = Convert.ToInt16(db.ExecuteMyScalar(Query));

                if (Exist > 0)
                {
                    return "ExistCategory";
                }
                Query = "SELECT COUNT(SRNO) FROM CATEGORY_MAS WHERE ORDER_NO='" + SqlText(currentContext.Request["CategorypagetxtOrderNo"]) + "' AND TYPE='" + SqlText(currentContext.Request["ddlType"]) + "' AND SRNO <>" + SqlIdList(currentContext.Request["Srno"]);

                Exist = Convert.ToInt16(db.ExecuteMyScalar(Query));

                if (Exist > 0)
                {
                    return "ExistOrderNo";
                }


                Query = "UPDATE CATEGORY_MAS SET CATEGORY ='" + SqlText(currentContext.Request["CategorypagetxtCategory"].ToUpper()) + "',DESCRIPTION ='" + SqlText(currentContext.Request["CategorypagetxtDescription"]) + "',TYPE='" + SqlText(currentContext.Request["ddlType"]) + "',TOOLTIP='" + SqlText(currentContext.Request["txtToolTip"]) + "',ORDER_NO='" + Convert.ToInt32(currentContext.Request["CategorypagetxtOrderNo"]) + "',GROUP_NAME='" + SqlText(currentContext.Request["GroupName"].ToUpper()) + "',STATUS='" + Convert.ToByte(currentContext.Request["Status"]) + "',CERTI_IMAGE='" + SqlText(picName) + "' WHERE SRNO =" + SqlIdList(currentContext.Request["Srno"]) + "";
                db.ExecuteQuary(Query);
                strReturn = "Update";

            }

            // The tooltip file is rebuilt after either write. The session image name is cleared
            // only here, so an early ExistCategory or ExistOrderNo return leaves it in place for
            // the next attempt.
            generateHtml();
            currentContext.Session["FileUpload"] = null;
            return strReturn;

        }
        catch (Exception)
        {
            // Any failure, including conversion errors, missing fields and database errors, is
            // reported only as Error.
            return "Error";
        }
    }

    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json, UseHttpGet = true)]
    public static string SaveCateSynonym()
    {
        HttpContext currentContext = HttpContext.Current;
        string Query = string.Empty;
        // Only new records, where Srno is 0 or missing, are handled; any other Srno returns an
        // empty string and writes nothing.
        if (Convert.ToInt16(currentContext.Request["Srno"]) == 0)
        {
            // A synonym counts as a duplicate only when TYPE, CATEGORY and SYNONYM all match.
            Query = "SELECT COUNT(1) FROM CATE_SYNONYM WHERE SYNONYM='" + SqlText(currentContext.Request["txtSynonym"]) + "'" + "AND CATEGORY ='" + SqlText(currentContext.Request["txtCategory"]) + "' AND TYPE='" + SqlText(currentContext.Request["txtType"]) + "'";
            int  Exist = Convert.ToInt32(objDB.ExecuteMyScalar(Query));

            if (Exist > 0)
            {
                return "ExistCateSynonym";
            }
            else
            {
                try
                {
                    Query = "INSERT INTO CATE_SYNONYM(TYPE,SYNONYM,CATEGORY)VALUES('" + SqlText(currentContext.Request["txtType"]) + "','" + SqlText(currentContext.Request["txtSynonym"]) + "','" + SqlText(currentContext.Request["txtCategory"]) + "')";
                    objDB.ExecuteQuary(Query);
                    return "Save";
                }
                catch (Exception)
                {
                    // A failed insert is also reported as ExistCateSynonym, so the client cannot
                    // tell a database error from a duplicate.
                    return "ExistCateSynonym";
                }

            }
        }
        else
        {
            return "";
        }
    }

    /// <summary>
    /// Rebuilds ~/HtmlFile/ToolTipCategory.htm from every category and type row. Each row becomes a
    /// div whose class is the type or parameter code, whose desc attribute is the description and
    /// whose text is the tooltip. For example, TYPE SHAPE, DESCRIPTION Oval and TOOLTIP x give
    /// &lt;div class='SHAPE' desc='Oval'&gt; x&lt;/div&gt;&lt;br /&gt;.
    /// </summary>
    public static void generateHtml()
    {
        PribevioSqlDB objdb = new PribevioSqlDB();
        System.Data.DataTable dt = new System.Data.DataTable();
        System.Data.DataTable dtType = new System.Data.DataTable();
        dt = objdb.GetData("SELECT TYPE,DESCRIPTION,TOOLTIP FROM CATEGORY_MAS");
        dtType = objdb.GetData("SELECT PARAMETER,DESCRIPTION,TOOLTIP FROM TYPE_MAS");

        // The file is written only when CATEGORY_MAS has rows. With no categories, the existing
        // file is left unchanged, even if type rows have changed.
        if (dt != null && dt.Rows.Count > 0)
        {
            string HtmlData = "<html xmlns='http://www.w3.org/1999/xhtml'>" + Environment.NewLine + "<head><title></title></head>" + Environment.NewLine + "<body><br />";

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // Values are written exactly as stored, so a quote in a description ends its
                // attribute early.
                HtmlData = HtmlData + "<div class='" + dt.Rows[i]["TYPE"] + "' desc='" + dt.Rows[i]["DESCRIPTION"] + "'> " + dt.Rows[i]["TOOLTIP"] + "</div><br />";
            }

            for (int k = 0; k < dtType.Rows.Count; k++)
            {
                HtmlData = HtmlData + "<div class='" + dtType.Rows[k]["PARAMETER"] + "' desc='" + dtType.Rows[k]["DESCRIPTION"] + "'> " + dtType.Rows[k]["TOOLTIP"] + "</div><br />";
            }

            HtmlData = HtmlData + "</body></html>";

            // Any existing file is removed before a new writer creates it again.
            if (File.Exists(HttpContext.Current.Server.MapPath("~/HtmlFile\\ToolTipCategory.htm")))
            {
                File.Delete(HttpContext.Current.Server.MapPath("~/HtmlFile\\ToolTipCategory.htm"));
            }

            StreamWriter MyWriter = new StreamWriter(HttpContext.Current.Server.MapPath("~/HtmlFile\\ToolTipCategory.htm"));

            // These cache headers apply to the page method's own HTTP response, not to the .htm
            // file written here.
            HttpContext.Current.Response.Cache.SetExpires(DateTime.UtcNow.AddDays(-1));
            HttpContext.Current.Response.Cache.SetValidUntilExpires(false);
            HttpContext.Current.Response.Cache.SetRevalidation(HttpCacheRevalidation.AllCaches);
            HttpContext.Current.Response.Cache.SetCacheability(HttpCacheability.NoCache);
            HttpContext.Current.Response.Cache.SetNoStore();

            MyWriter.WriteLine(HtmlData);
            // Close flushes the text to disk. Writing only happens when this line is reached.
            MyWriter.Close();
        }
    }

    /// <summary>
    /// Escapes a value for use inside a quoted SQL string literal.
    /// </summary>
    private static string SqlText(string value)
    {
        // A null value becomes an empty string, and each single quote is doubled, so it's becomes
        // it''s and stays inside its quoted literal.
        return value == null ? "" : value.Replace("'", "''");
    }

    /// <summary>
    /// Keeps only the characters of a comma separated list of numbers.
    /// </summary>
    private static string SqlIdList(string ids)
    {
        if (ids == null)
        {
            return "";
        }
        // Every character except digits, commas, minus signs and spaces is removed, so "3,7x"
        // becomes "3,7". A null or fully removed value leaves the statement with no id, and the
        // database rejects it.
        return new string(ids.Where(c => (c >= '0' && c <= '9') || c == ',' || c == '-' || c == ' ').ToArray());
    }

    #endregion
}
