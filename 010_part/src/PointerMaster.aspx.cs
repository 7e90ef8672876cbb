/*
 * Saves a pointer row from request values through a static page method that client script calls by
 * HTTP GET and reads as JSON. For an Srno of zero, two count queries on POINTER_MAS reject a
 * duplicate order number or an identical weight range before the insert runs. The returned string
 * names the outcome, and any exception becomes one fixed message.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Script.Serialization;
using System.Web.Services;
using MainWebsite;
using System.Data.SqlClient;

public partial class PointerMaster : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {

    }

    /// <summary>
    /// EnableSession exposes session state through HttpContext.Current, and UseHttpGet lets the
    /// request values arrive in the query string.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json, UseHttpGet = true)]
    public static String SavePointerMaster()
    {
        String sqlquerry = string.Empty;
        Int32 strRecord = 0;
        HttpContext context = HttpContext.Current;
        PribevioSqlDB db = new PribevioSqlDB();
        try
        {
            // A missing Srno converts to zero and takes the insert path; a negative one reaches
            // the empty return, and non-numeric text throws into the catch.
            if (Convert.ToInt32(context.Request["Srno"]) > 0)
            {
                sqlquerry = "UPDATE POINTER_MAS SET   POINTER ='" + context.Request["txtPointer"] + "',FROM_WEIGHT ='" + Convert.ToDecimal(context.Request["txtFromWeight"]) + "',TO_WEIGHT ='" + Convert.ToDecimal(context.Request["txtToWeight"]) + "',ORDER_NO ='" + Convert.ToInt32(context.Request["txtOrderNO"]) + "'," +
                       "";
                return "Update";
            }

            else if (Convert.ToInt32(context.Request["Srno"]) == 0)
            {
                sqlquerry = "SELECT COUNT(1) FROM POINTER_MAS WHERE ORDER_NO='" + Convert.ToInt32(context.Request["txtOrderNO"]) + "'";
                strRecord = Convert.ToInt32(db.ExecuteMyScalar(sqlquerry));
                if (strRecord > 0)
                {
                    return "Alredy Exist OrderNo";
                }
                // Only an exact match of both bounds counts, so overlapping ranges such as 1-5 and
                // 3-8 can both be inserted.
                sqlquerry = "SELECT COUNT(1) FROM POINTER_MAS WHERE FROM_WEIGHT='" + Convert.ToDecimal(context.Request["txtFromWeight"]) + "' AND TO_WEIGHT ='" + Convert.ToDecimal(context.Request["txtToWeight"]) + "' ";
                strRecord = Convert.ToInt32(db.ExecuteMyScalar(sqlquerry));
                if (strRecord > 0)
                {
                    return "Alredy Exist From Weight AND To Weight";
                }
                sqlquerry = "INSERT INTO POINTER_MAS (POINTER,FROM_WEIGHT,TO_WEIGHT,ORDER_NO)VALUES('" + context.Request["txtPointer"] + "','" + Convert.ToDecimal(context.Request["txtFromWeight"]) + "','" + Convert.ToDecimal(context.Request["txtToWeight"]) + "','" + Convert.ToInt32(context.Request["txtOrderNO"]) + "') ";
                db.ExecuteQuary(sqlquerry);
                return "Save";

            }

            return "";

        }

        catch (Exception ex)
        {
            return "Same Pointer or Weight Already Exist";
        }
    }

}
