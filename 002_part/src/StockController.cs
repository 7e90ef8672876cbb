/*
 * Serves stock inventory through Web API actions that take a username, password and company and
 * place them, quoted, into a call to a login stored procedure. A returned SEQ_NO of "0" is treated
 * as a failed login, and any other value is passed to the full-stock query. The first table of
 * that result is then returned in one of three forms, depending on the action: a hand-built JSON
 * string, a serializer-built JSON string or an XML string. Every outcome comes back as a plain
 * string: an empty string when the login returns no rows, a fixed message for bad credentials, or
 * the text of any exception. The remaining actions return fixed values or do nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Http;
using System.Text;
using System.Xml;
using System.Data.Common;
using System.Data.SqlClient;
using System.Web.Script.Serialization;


public class StockController : ApiController
{
	public string GetFullStockInventory(string Username,string Password,string Company)
	{
        DataSet ds = new DataSet();
        

        try
        {
            string Seqno = "";

            MainWebsite.PribevioSqlDB objsql = new MainWebsite.PribevioSqlDB();
            // Each value goes through SqlText before it is wrapped in single quotes, so an input
            // such as O'Brien becomes O''Brien and stays one literal in the procedure call.
            DataTable Dt = objsql.GetData("DBO.CHECK_STOCK_UPLOAD_SERVICE_LOGIN '" + SqlText(Username) + "','" + SqlText(Password) + "','" + SqlText(Company) + "'");

            if (Dt != null && Dt.Rows.Count > 0)
            {
                Seqno = Dt.Rows[0]["SEQ_NO"].ToString();
                // SEQ_NO is compared as text, so only an exact "0" counts as a failed login, and
                // any other value, even an empty one, goes on to the stock query.
                if (Seqno == "0")
                {
                    return "Invalid Username or Password ";
                }

                ds = MainWebsite.DataClass.DataQuery.Get_Full_Stock_Data_SERVICE(Seqno);
                ds.Tables[0].TableName = "RalleRexFullStock";

                return DataTableToJSONWithStringBuilder(ds.Tables[0]);
            }
            else
            {
                return "";
            }
        }
        catch (Exception ex)
        {
            return ex.Message;
        }
	}
    public string GetFullStockInventoryXML(string Username, string Password, string Company)
    {
       
        DataSet ds = new DataSet();
        
        try
        {
            string Seqno = "";
            MainWebsite.PribevioSqlDB objsql = new MainWebsite.PribevioSqlDB();
            DataTable Dt = objsql.GetData("DBO.CHECK_STOCK_UPLOAD_SERVICE_LOGIN '" + SqlText(Username) + "','" + SqlText(Password) + "','" + SqlText(Company) + "'");

            if (Dt != null && Dt.Rows.Count > 0)
            {
                Seqno = Dt.Rows[0]["SEQ_NO"].ToString();
                if (Seqno == "0")
                {
                    return "Invalid Username or Password ";
                }

                ds = MainWebsite.DataClass.DataQuery.Get_Full_Stock_Data_SERVICE(Seqno);
                ds.Tables[0].TableName = "RalleRexFullStock";

                 // GenerateXML sets the element names itself, and InnerXml returns that markup as
                 // a string with no XML declaration.
                 return GenerateXML(ds).InnerXml;
            }
            else
            {
                return "";
            }
        }
        catch (Exception ex)
        {
            return ex.Message;
        }
    }
    /// <summary>
    /// Writes one JSON object per row, keyed by column name, and quotes every value after ToString
    /// and JavaScriptStringEncode. Numbers therefore come out as strings, and DBNull comes out as
    /// "". A table with no rows gives an empty string rather than "[]".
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
                    // Only the last column is written without a trailing comma, so columns A and B
                    // give "A":"x","B":"y".
                    if (j < table.Columns.Count - 1)
                    {
                        JSONString.Append("\"" + table.Columns[j].ColumnName.ToString() + "\":\"" + HttpUtility.JavaScriptStringEncode(table.Rows[i][j].ToString()) + "\",");
                    }
                    else if (j == table.Columns.Count - 1)
                    {
                        JSONString.Append("\"" + table.Columns[j].ColumnName.ToString() + "\":\"" + HttpUtility.JavaScriptStringEncode(table.Rows[i][j].ToString()) + "\"");
                    }
                }
                // A comma separates row objects, and none follows the last one, which keeps the
                // array valid.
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

    public string GetFullStockInventoryJSON(string Username, string Password, string Company)
    {

        DataSet ds = new DataSet();

        try
        {
            string Seqno = "";

            MainWebsite.PribevioSqlDB objsql = new MainWebsite.PribevioSqlDB();
            

            DataTable Dt = objsql.GetData("DBO.CHECK_STOCK_UPLOAD_SERVICE_LOGIN '" + SqlText(Username) + "','" + SqlText(Password) + "','" + SqlText(Company) + "'");

            if (Dt != null && Dt.Rows.Count > 0)
            {
                Seqno = Dt.Rows[0]["SEQ_NO"].ToString();
                if (Seqno == "0")
                {
                    return "Invalid Username or Password ";
                }

                ds = MainWebsite.DataClass.DataQuery.Get_Full_Stock_Data_SERVICE(Seqno);
                ds.Tables[0].TableName = "RalleRexFullStock";

                List<Dictionary<string, object>> rows = new List<Dictionary<string, object>>();
                Dictionary<string, object> row;
               
                
                // Rows are copied into dictionaries keyed by column name so that
                // JavaScriptSerializer writes each value with its own type, unlike the string-only
                // writer above.
                foreach (DataRow dr in ds.Tables[0].Rows)
                {

                    row = new Dictionary<string, object>();
                    foreach (DataColumn col in ds.Tables[0].Columns)
                    {
                        row.Add(col.ColumnName, dr[col]);
                    }
                    rows.Add(row);

                }
                
                var serializer = new JavaScriptSerializer();
               
                 // JavaScriptSerializer throws once its output exceeds MaxJsonLength, so the limit
                 // is raised to the largest int to let large inventories serialize.
                 serializer.MaxJsonLength = Int32.MaxValue;
                 string returnval = serializer.Serialize(rows);
              
                return  returnval ;
            }
            else
            {
                return "";
            }
        }
        catch (Exception ex)
        {
            return ex.Message;
        }
    }
    /// <summary>
    /// CheckToken resolves the token to a user id, and 0 means the token was not recognised, in
    /// which case nothing is logged. A recognised user gets a log entry with mail turned off.
    /// </summary>
    public void Track_User_Activity(string Token, string ActionType, string LogDetail)
    {
        int UserId = MainWebsite.CloudService.CloudService.CheckToken(Token);

        if (UserId != 0)
        {
            MainWebsite.Entity.UserLogInfo objUserinfo = new MainWebsite.Entity.UserLogInfo();
            objUserinfo.USER_ID = UserId;
            objUserinfo.IS_MAIL = false;
            objUserinfo.LOG_DETAIL = LogDetail;
            objUserinfo.ACTION_TYPE = ActionType;
            objUserinfo.TOKEN_NO = Token;
            objUserinfo.USER_LOG_INFO(objUserinfo);
        }
    }
    /// <summary>
    /// Builds a DocumentElement root with one RallerexStock child per row of the first table, and
    /// one child element per column holding the value's ToString text. A DataSet with no tables
    /// gives just the empty root. A column name that is not a valid XML name makes CreateElement
    /// throw, and the caller then returns that exception's message.
    /// </summary>
    private XmlDocument GenerateXML(DataSet Ds)
    {
        XmlDocument xmlDoc = new XmlDocument();
        XmlElement parent = xmlDoc.CreateElement("DocumentElement");
        xmlDoc.AppendChild(parent);
        if (Ds.Tables.Count > 0)
        {
            DataTable RecordSet = Ds.Tables[0];
            foreach (DataRow dr in RecordSet.Rows)
            {
                XmlNode rootNode = xmlDoc.CreateElement("RallerexStock");
                parent.AppendChild(rootNode);


                foreach (DataColumn dc in RecordSet.Columns)
                {

                    XmlNode cNode = xmlDoc.CreateElement(dc.ColumnName);
                    cNode.InnerText = dr[dc].ToString();
                    rootNode.AppendChild(cNode);
                }
            }
        }
        return xmlDoc;
    }

    /// <summary>
    /// Doubles every single quote. Null is returned as null, and string concatenation treats it as
    /// empty, so the procedure receives ''.
    /// </summary>
    private static string SqlText(string value)
    {
        return value == null ? null : value.Replace("'", "''");
    }

    /// <summary>
    /// Returns two fixed strings and reads no data.
    /// </summary>
    public IEnumerable<string> Get()
    {
        return new string[] { "value1", "value2" };
    }

    public string Get(int id)
    {
        return "value";
    }

    public void Post([FromBody]string value)
    {
    }

    public void Put(int id, [FromBody]string value)
    {
    }

    public void Delete(int id)
    {
    }
}
