/*
 * Web API endpoints that exchange a username and password for a token, then serve the full stock
 * table as XML to callers presenting that token. Login goes through the cloud service, and a
 * successful login is recorded as user activity against the returned token. Failures come back as
 * plain message strings in the same return value as the real result, so callers must tell them
 * apart by content.
 */
using MainWebsite.CloudService;
using MainWebsite.Entity;
using System;
using System.Collections.Generic;
using System.Data;
using System.Web.Http;
using System.Xml;

public class FSAustraliaController : ApiController
    {
        public string GetToken(string Username, string Password)
        {
            List<UserData> LsUser = new List<UserData>();
            LsUser = CloudService.UserLogin(Username, Password);
            // Only the first matching user's token is returned and logged.
            if (LsUser.Count > 0)
            {
                Track_User_Activity(Convert.ToString(LsUser[0].TOKEN), "Login", "Get Token For Rallerex Australia Stock Upload");
                return Convert.ToString(LsUser[0].TOKEN);
            }
            return "Invalid Username or Password";
        }
        public string GetFullStockInventory(string Token)
        {
            DataSet Dsdata = new DataSet();
            try
            {
                // A positive user id means the token is valid. Zero or a negative id gets the
                // re-login message.
                int useridtoken = CloudService.CheckToken(Token);
                if (useridtoken > 0)
                {
                    Dsdata = MainWebsite.DataClass.DataQuery.Get_Full_Stock_Data();
                    Dsdata.Tables[0].TableName = "RalleRexFullStock";
                    return GenerateXML(Dsdata).InnerXml;
                }
                else
                {
                    return "Invalid Token. Please Login Again";
                }
            }
            catch (Exception ex)
            {
                // Any exception thrown by the token check, the query or the XML build is returned
                // as its message text.
                return ex.Message;
            }
        }
        public void Track_User_Activity(string Token, string ActionType, string LogDetail)
        {
            int useridtoken = CloudService.CheckToken(Token);
            // This logs for any nonzero id, including negative ones that GetFullStockInventory
            // treats as invalid.
            if (useridtoken != 0)
            {
                UserLogInfo objdata = new UserLogInfo();
                objdata.USER_ID = useridtoken;
                objdata.IS_MAIL = false;
                objdata.LOG_DETAIL = LogDetail;
                objdata.ACTION_TYPE = ActionType;
                objdata.TOKEN_NO = Token;
                objdata.USER_LOG_INFO(objdata);
            }
        }
        /// <summary>
        /// Only the first table is turned into XML. Each row becomes a "Stock" element under
        /// "DocumentElement", with one child per column named after that column. An empty DataSet
        /// yields just the empty root.
        /// </summary>
        private XmlDocument GenerateXML(DataSet Ds)
        {
            XmlDocument objXmlDoc = new XmlDocument();
            XmlElement objParent = objXmlDoc.CreateElement("DocumentElement");
            objXmlDoc.AppendChild(objParent);
            if (Ds.Tables.Count > 0)
            {
                DataTable tbl = Ds.Tables[0];
                foreach (DataRow dr in tbl.Rows)
                {
                    XmlNode child = objXmlDoc.CreateElement("Stock");
                    objParent.AppendChild(child);
                    foreach (DataColumn col in tbl.Columns)
                    {
                        XmlNode subChild = objXmlDoc.CreateElement(col.ColumnName);
                        // Null database values become empty text, because DBNull converts to an
                        // empty string.
                        subChild.InnerText = dr[col].ToString();
                        child.AppendChild(subChild);
                    }
                }
            }
            return objXmlDoc;
        }
    }
