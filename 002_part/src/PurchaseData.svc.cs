/*
 * Exposes a login call and a date-range purchase query as service operations. Login checks
 * credentials through CloudService.CRMLogin and writes the login to the user activity log.
 * GetPurchaseData accepts a token only when CheckToken maps it to a positive user id, then runs
 * SP_GET_DATA_FOR_SMARTBUY through GetTableSoftware and turns the rows into JSON. Every database
 * call uses the connection string held in SoftwareConnectionString. Callers are expected to log in
 * first and pass the returned TOKEN to GetPurchaseData.
 */
using MainWebsite;
using MainWebsite.CloudService;
using MainWebsite.Entity;
using MainWebsite.WebLib;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using System.Configuration;
using System.Web.Script.Serialization;

/// <summary>
/// ASP.NET compatibility is allowed but not required, so the service runs with or without it.
/// </summary>
[System.ServiceModel.Activation.AspNetCompatibilityRequirements(RequirementsMode = System.ServiceModel.Activation.AspNetCompatibilityRequirementsMode.Allowed)]
public class PurchaseData : IPurchaseData
{
    /// <summary>
    /// Read once when the type initializes; if the setting is absent the value is null and
    /// GetTableSoftware fails when it opens the connection.
    /// </summary>
    public static readonly string SoftwareConnectionString = System.Configuration.ConfigurationManager.AppSettings["SoftwareConnectionString"];
    public void DoWork()
    {
    }
    public CRMLoginData Login(string UserName, string Password)
    {
        try
        {
            CRMLoginData objresp = new CRMLoginData();
            // Empty or null credentials never reach CRMLogin; the caller gets an object with only
            // MSG set.
            if (UserName == "" || UserName == null || Password == "" || Password == null)
            {
                objresp.MSG = "Invalid UserName or Password";
                return objresp;
            }

            objresp = CloudService.CRMLogin(UserName, Password);

            // A null login result is handed back unchanged, and no activity is logged for it.
            if (objresp != null)
            {
                Track_User_Activity(Convert.ToString(objresp.TOKEN), "Login", "Login For CRM Service.");
                return objresp;
            }
            else
            {
                return objresp;
            }
        }
        catch (Exception ex)
        {
            // Only the inner exception is recorded, and the caller receives null instead of a
            // fault.
            ExceptionHelper.AddException(ex.InnerException);
            return null;
        }
    }

    public string GetPurchaseData(string Token, string FromDate, string ToDate)
    {
        string resultString = string.Empty;
        string rawString = string.Empty;
        // Zero or negative ids from CheckToken are treated as a token that must be renewed by
        // logging in again.
        int USER_ID = CloudService.CheckToken(Token);
        if (USER_ID <= 0)
        {
            return "Login Again";
        }

        // Both dates go in as quoted literals; each single quote is doubled so it stays inside its
        // literal, for example O'B becomes O''B, and a null date becomes an empty literal.
        string sqlQuery = "SP_GET_DATA_FOR_SMARTBUY  '" + (FromDate ?? "").Replace("'", "''") + "','" + (ToDate ?? "").Replace("'", "''") + "'";

        DataTable dt1 = GetTableSoftware(sqlQuery);

        if (dt1 != null)
        {
            // The JSON array text is placed in Data as a string, so the serializer escapes it
            // again: one row with column A holding 1 gives {"Data":"[{\"A\":\"1\"}]"}, and no rows
            // give an empty Data string.
            resultString = DataTableToJSONWithStringBuilder(dt1);
            var rootcustobj = new { Data = resultString };
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            rawString = serializer.Serialize(rootcustobj);
            return rawString;
        }

        return "NO_RECORD";
    }

    public static DataTable GetTableSoftware(string sqlselectQuery)
    {
        DataTable dt = new DataTable();
        string connectionString = SoftwareConnectionString;
        SqlConnection conn = new SqlConnection(connectionString);
        try
        {
            conn.Open();
            SqlCommand cmd = new SqlCommand(sqlselectQuery, conn);
            // Zero removes the command time limit, so a long-running procedure is waited on
            // indefinitely.
            cmd.CommandTimeout = 0;
            cmd.CommandType = CommandType.Text;
            cmd.ExecuteNonQuery();

            // The adapter reuses the same command to fill dt with the result set's columns and
            // rows.
            SqlDataAdapter sda = new SqlDataAdapter(cmd);
            sda.Fill(dt);
            conn.Close();
        }
        catch (Exception ex)
        {
            throw ex;
        }
        finally
        {
            // Dispose runs even when Open or Fill throws, so the connection is always released.
            if (conn != null)
            {
                conn.Dispose();
            }
        }
        return dt;
    }

    public void Track_User_Activity(string Token, string ActionType, string LogDetail)
    {
        // A log entry is written for any nonzero id that CheckToken returns.
        int USERID = Convert.ToInt32(CloudService.CheckToken(Token));
        if (USERID != 0)
        {
            UserLogInfo UL = new UserLogInfo();
            UL.USER_ID = USERID;
            UL.IS_MAIL = false;
            UL.LOG_DETAIL = LogDetail;
            UL.ACTION_TYPE = ActionType;
            UL.TOKEN_NO = Token;
            UL.USER_LOG_INFO(UL);
        }
    }

    /// <summary>
    /// Builds a JSON array with one object per row, keyed by column name, and writes every value as
    /// a quoted string after JavaScriptStringEncode. A one-row table with columns A and B holding 1
    /// and x gives [{"A":"1","B":"x"}]; a table with no rows gives an empty string rather than [].
    /// </summary>
    public static string DataTableToJSONWithStringBuilder(DataTable table)
    {
        var JSONString = new StringBuilder();
        if (table.Rows.Count > 0)
        {
            JSONString.Append("[");
            for (int i = 0; i < table.Rows.Count; i++)
            {
                JSONString.Append("{");
                for (int j = 0; j < table.Columns.Count; j++)
                {
                    // Every column except the last is followed by a comma, so the object ends
                    // without a trailing comma.
                    if (j < table.Columns.Count - 1)
                    {
                        JSONString.Append("\"" + table.Columns[j].ColumnName.ToString() + "\":" + "\"" + System.Web.HttpUtility.JavaScriptStringEncode(table.Rows[i][j].ToString()) + "\",");
                    }
                    else if (j == table.Columns.Count - 1)
                    {
                        JSONString.Append("\"" + table.Columns[j].ColumnName.ToString() + "\":" + "\"" + System.Web.HttpUtility.JavaScriptStringEncode(table.Rows[i][j].ToString()) + "\"");
                    }
                }
                // Only the last row omits the comma between objects, which keeps the array
                // well-formed.
                if (i == table.Rows.Count - 1)
                {
                    JSONString.Append("}");
                }
                else
                {
                    JSONString.Append("},");
                }
            }
            JSONString.Append("]");
        }
        return JSONString.ToString();
    }
}
