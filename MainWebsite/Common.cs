/*
 * Reads and rewrites per-user and per-group grid column settings through PribevioSqlDB, and holds
 * the plain data types and loaders used for stones, logins, contacts, settings and holds. The
 * column methods read the signed-in user from the ASP.NET session, so they must run inside a web
 * request. InsertColumnSetting deletes a user's or group's rows and inserts new ones, then copies
 * group columns into each member's personal settings. DataEntities fills Settings, ContactUser and
 * AdminContact objects from tables, using EntityDefaults.isNullOrEmpty to treat null, DBNull and
 * empty text alike.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Data;
using System.Configuration;
using System.Web.Configuration;
using System.Text;
using System.Net.Mail;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Security;
using System.Data.SqlClient;
using System.Web.Script.Serialization;

namespace MainWebsite
{
    /// <summary>
    /// Static helpers that read and replace COLUMN_SETTING and COL_SORT rows for one user (group 0)
    /// or one user group.
    /// </summary>
    public class ColumnSettings
    {
        /// <summary>
        /// Returns column settings with the show flags turned into the text 'True' or 'False'.
        /// </summary>
        public static DataTable GetColumnSetting(string WhereCondition, string WebSite)
        {
            PribevioSqlDB m_SQLCPribevioSqlDB = new PribevioSqlDB();
            try
            {
                string m_strSQLQuery = "";
                // The query ends in WHERE 1=1, so WhereCondition is added as raw SQL and must
                // start with AND, or be empty to get every row.
                m_strSQLQuery = "SELECT SRNO,COLUMN_NAME,CAPTION,SORT_ORDER,SORT_ORDER_MAS,FORM_NAME,CASE WHEN SHOW_IN_MAST=1 THEN 'True' ELSE 'False' END SHOW_IN_MAST, CASE WHEN SHOW_IN_DET=1 THEN 'True' ELSE 'False' END SHOW_IN_DET ,USER_ID FROM COLUMN_SETTING WHERE 1=1 " + @WhereCondition;
                return m_SQLCPribevioSqlDB.GetData(m_strSQLQuery);
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                // Runs on success and on error, so the connection is closed either way.
                m_SQLCPribevioSqlDB.CloseCon();
            }
        }
        /// <summary>
        /// Calls SP_GET_COLUMN_SETTING with the user and group ids and returns the one table it
        /// gives back.
        /// </summary>
        public static DataTable GetUserWiseColumnSetting(int UserId, int GroupId)
        {
            PribevioSqlDB m_Sql = new PribevioSqlDB();
            try
            {
                m_Sql.Prepare("SP_GET_COLUMN_SETTING", CType.StoredProcedure);
                m_Sql.AddCmdParameter("@USER_ID", DType.Int, UserId, ParaDirection.In, false);
                m_Sql.AddCmdParameter("@GROUP_ID", DType.Int, GroupId, ParaDirection.In, false);

                return m_Sql.ExecuteCommandDataReturn();

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Builds a JSON string with the choices for the column setting screen. It returns an empty
        /// string when no USER_ID is in session, and needs SP_USER_COLUMN_SETTING to return at
        /// least six result sets.
        /// </summary>
        public static string GetNewColumnSetting(int GROUP_ID)
        {
            PribevioSqlDB m_Sql = new PribevioSqlDB();
            MainCommonCls m_MainCommonCls = new MainCommonCls();
            string strRet = string.Empty;
            if (System.Web.HttpContext.Current.Session["USER_ID"] != null)
            {
                string USER_ID = string.Empty;
                USER_ID = HttpContext.Current.Session["USER_ID"].ToString();
                // A VISITOR_ID in session overrides USER_ID, so the procedure gets the visitor's
                // settings rather than the signed-in account's.
                if (HttpContext.Current.Session["VISITOR_ID"] != null)
                {
                    USER_ID = HttpContext.Current.Session["VISITOR_ID"].ToString();
                }

                string USER_TYPE = string.Empty;
                // Group 0 means a customer's own settings and sends "CUST"; any other group id
                // sends "ADMIN".
                if (GROUP_ID == 0)
                {
                    USER_TYPE = "CUST";
                }
                else
                {
                    USER_TYPE = "ADMIN";
                }

                m_Sql.Prepare("SP_USER_COLUMN_SETTING", CType.StoredProcedure);
                m_Sql.AddCmdParameter("@GROUP_ID", DType.Int, GROUP_ID, ParaDirection.In, false);
                m_Sql.AddCmdParameter("@USER_ID", DType.Int, USER_ID, ParaDirection.In, false);
                m_Sql.AddCmdParameter("@USER_TYPE", DType.Varchar, USER_TYPE, ParaDirection.In, false);
                // The result sets are read by position: 0 shapes, 1 grid columns and per-page
                // counts, 2 rate settings, 3 sort columns, 4 record order, 5 sort order.
                DataSet ds = m_Sql.ExecuteCommandDataSetReturn();

                // Each pair of arrays runs in the same row order, so index i of a PARAMETER array
                // goes with index i of its DESCRIPTION array.
                var CMB_SHAPE_PARA = ds.Tables[0].Rows.Cast<DataRow>().Select(row => row["PARAMETER"].ToString()).ToArray();
                var CMB_SHAPE_DESCRIPTION = ds.Tables[0].Rows.Cast<DataRow>().Select(row => row["DESCRIPTION"].ToString()).ToArray();


                var GridColumnSettingCOLUMN_NAME = ds.Tables[1].Rows.Cast<DataRow>().Select(row => row["COLUMN_NAME"].ToString()).ToArray();
                var GridColumnSettingCAPTION = ds.Tables[1].Rows.Cast<DataRow>().Select(row => row["CAPTION"].ToString()).ToArray();


                var CMB_RATE_SETTING_PARA = ds.Tables[2].Rows.Cast<DataRow>().Select(row => row["PARAMETER"].ToString()).ToArray();
                var CMB_RATE_SETTING_DESCRIPTION = ds.Tables[2].Rows.Cast<DataRow>().Select(row => row["DESCRIPTION"].ToString()).ToArray();

                var CMB_SORT_COL_COLUMN_NAME = ds.Tables[3].Rows.Cast<DataRow>().Select(row => row["COLUMN_NAME"].ToString()).ToArray();
                var CMB_SORT_COL_CAPTION = ds.Tables[3].Rows.Cast<DataRow>().Select(row => row["CAPTION"].ToString()).ToArray();


                var CMB_SORT_ORDER_ORDER_BY = ds.Tables[5].Rows.Cast<DataRow>().Select(row => row["ORDER_BY"].ToString()).ToArray();
                // Per-page counts come from result set 1, the same rows as the grid columns,
                // giving one entry per grid column row.
                var CMB_PER_PAGE_RECORD_PER_PAGE_RECORD = ds.Tables[1].Rows.Cast<DataRow>().Select(row => row["PER_PAGE_RECORD"].ToString()).ToArray();
                var CMB_REC_ORDER_PARAMETER = ds.Tables[4].Rows.Cast<DataRow>().Select(row => row["PARAMETER"].ToString()).ToArray();
                var CMB_REC_ORDER_DESCRIPTION = ds.Tables[4].Rows.Cast<DataRow>().Select(row => row["DESCRIPTION"].ToString()).ToArray();

                // The anonymous type takes its property names from the variables, so they become
                // the JSON keys the page reads.
                var x = new
                {
                    CMB_SHAPE_PARA,
                    CMB_SHAPE_DESCRIPTION,
                    GridColumnSettingCOLUMN_NAME,
                    GridColumnSettingCAPTION,
                    CMB_RATE_SETTING_PARA,
                    CMB_RATE_SETTING_DESCRIPTION,
                    CMB_SORT_COL_COLUMN_NAME,
                    CMB_SORT_COL_CAPTION,
                    CMB_SORT_ORDER_ORDER_BY,
                    CMB_PER_PAGE_RECORD_PER_PAGE_RECORD,
                    CMB_REC_ORDER_PARAMETER,
                    CMB_REC_ORDER_DESCRIPTION
                };
                JavaScriptSerializer serializer = new JavaScriptSerializer();
                strRet = serializer.Serialize(x);
            }
            // Stays empty unless the session held a USER_ID.
            return strRet;
        }
        /// <summary>
        /// Replaces the column and sort settings of the session user (GROUP_ID 0) or of a whole
        /// group. INSERT_VALUES and ORDER are SQL row sources whose FORM_NAME and USER_ID tokens
        /// get filled in here. Returns "TRUE" only when INSERT_VALUES is not empty, and an empty
        /// string otherwise.
        /// </summary>
        public static string InsertColumnSetting(string INSERT_VALUES, int GROUP_ID, string ORDER)
        {
            PribevioSqlDB m_SQLCPribevioSqlDB = new PribevioSqlDB();
            string m_strRet = string.Empty;
            string USER_ID = string.Empty;
            try
            {
                if (HttpContext.Current.Session["USER_ID"] != null)
                {
                    USER_ID = HttpContext.Current.Session["USER_ID"].ToString();

                    // Drops the session sort text whenever a user is signed in, even if nothing is
                    // saved after this.
                    HttpContext.Current.Session["strSort"] = null;
                    // An empty INSERT_VALUES saves nothing and leaves the existing rows in place.
                    if (INSERT_VALUES != string.Empty)
                    {
                        string strFormName = string.Empty;
                        // For group 0 only the current user's rows are removed, and the form name
                        // is fixed to CUSTOM_USER_SETTING.
                        if (GROUP_ID == 0)
                        {
                            m_SQLCPribevioSqlDB.ExecuteQuary(("DELETE FROM dbo.COLUMN_SETTING WHERE GROUP_ID=" + GROUP_ID + " AND USER_ID = " + USER_ID) + ";" + ("DELETE FROM COL_SORT WHERE GROUP_ID=" + GROUP_ID + " AND USER_ID = " + USER_ID));
                            strFormName = "CUSTOM_USER_SETTING";

                            // Removes only this user's saved custom search queries.
                            m_SQLCPribevioSqlDB.ExecuteQuary("DELETE FROM CUSTOM_SEARCH_QUERY WHERE USER_ID=" + USER_ID);
                        }
                        else
                        {
                            // For a group, every row of that group is removed and the form name
                            // becomes the group's GROUP_NAME from USER_GROUP.
                            m_SQLCPribevioSqlDB.ExecuteQuary(("DELETE FROM dbo.COLUMN_SETTING WHERE GROUP_ID=" + GROUP_ID) + ";" + ("DELETE FROM COL_SORT WHERE GROUP_ID=" + GROUP_ID));
                            strFormName = Convert.ToString(m_SQLCPribevioSqlDB.ExecuteMyScalar("SELECT GROUP_NAME FROM USER_GROUP WHERE SRNO = " + GROUP_ID));
                            // With no WHERE clause, a group save clears the saved custom search
                            // queries of every user.
                            m_SQLCPribevioSqlDB.ExecuteQuary("DELETE FROM CUSTOM_SEARCH_QUERY");
                        }

                        // Removes the ▼ and ▲ sort arrows from captions and puts the real form
                        // name and user id in place of their tokens in the caller's SQL.
                        INSERT_VALUES = INSERT_VALUES.Replace("FORM_NAME", strFormName).Replace("▼", "").Replace("▲", "").Replace("USER_ID", USER_ID);
                        ORDER = ORDER.Replace("▼", "").Replace("▲", "").Replace("USER_ID", USER_ID);
                        string order_value = "";
                        // When ORDER is empty no COL_SORT insert is added, so only column rows are
                        // written.
                        if (ORDER != "")
                            order_value = "INSERT INTO COL_SORT " + ORDER;

                        // INSERT_VALUES must give eleven values per row, in the column order
                        // listed here; the column insert and the sort insert run as one batch.
                        m_SQLCPribevioSqlDB.ExecuteQuary("INSERT INTO dbo.COLUMN_SETTING(COLUMN_NAME,CAPTION,SORT_ORDER,FORM_NAME,SHOW_IN_MAST,SHOW_IN_DET,USER_ID,GROUP_ID,PER_PAGE_RECORD,SORT_ORDER_MAS,SORT_ORDER_DET) " + INSERT_VALUES + ";" + order_value);


                        // From here on only group saves run: the new group columns are pushed into
                        // the personal settings of each user in the group.
                        if (GROUP_ID != 0)
                        {
                            // Removes member rows for columns the group no longer shows, handling
                            // master and detail separately, so members cannot keep columns the
                            // group dropped.
                            m_SQLCPribevioSqlDB.ExecuteQuary("Delete from dbo.column_setting where user_id in(select user_id from user_mas where GROUP_ID = " + GROUP_ID + ") and show_in_mast=1 and column_name not in(select column_name from column_setting where  group_id=" + GROUP_ID + " and show_in_mast=1);" + "Delete from column_setting where user_id in(select user_id from user_mas where GROUP_ID = " + GROUP_ID + ") and show_in_Det=1 and column_name not in(select column_name from column_setting where group_id=" + GROUP_ID + " and show_in_Det=1);");

                            // Four result sets come back: 0 is group master columns that no member
                            // has in CUSTOM_USER_SETTING, 1 is each member's next master sort
                            // position (MAX+1) and page size, and 2 and 3 are the same for detail
                            // columns.
                            DataSet ds = m_SQLCPribevioSqlDB.GetDataset("SELECT COLUMN_NAME,CAPTION FROM dbo.COLUMN_SETTING WHERE GROUP_ID=" + GROUP_ID + " AND SHOW_IN_MAST=1 EXCEPT SELECT COLUMN_NAME,C.CAPTION FROM USER_GROUP G,USER_MAS U,dbo.COLUMN_SETTING C WHERE G.SRNO=" + GROUP_ID + "  AND C.FORM_NAME='CUSTOM_USER_SETTING' AND C.SHOW_IN_MAST=1 AND G.SRNO=U.GROUP_ID AND C.USER_ID=U.USER_ID;   SELECT  U.USER_ID,MAX(C.SORT_ORDER_MAS)+1 AS SORT_ORDER_MAS,C.PER_PAGE_RECORD FROM USER_GROUP G,USER_MAS U,dbo.COLUMN_SETTING C WHERE G.SRNO=" + GROUP_ID + " AND G.SRNO=U.GROUP_ID AND C.USER_ID=U.USER_ID AND C.FORM_NAME='CUSTOM_USER_SETTING' GROUP BY U.USER_ID,C.PER_PAGE_RECORD" + Environment.NewLine + "SELECT COLUMN_NAME,CAPTION FROM dbo.COLUMN_SETTING WHERE GROUP_ID=" + GROUP_ID + " AND SHOW_IN_DET=1 EXCEPT SELECT COLUMN_NAME,C.CAPTION FROM USER_GROUP G,USER_MAS U,dbo.COLUMN_SETTING C WHERE G.SRNO=" + GROUP_ID + "  AND C.FORM_NAME='CUSTOM_USER_SETTING' AND C.SHOW_IN_DET=1 AND G.SRNO=U.GROUP_ID AND C.USER_ID=U.USER_ID;   SELECT  U.USER_ID,MAX(C.SORT_ORDER_DET)+1 AS SORT_ORDER_DET,C.PER_PAGE_RECORD FROM USER_GROUP G,USER_MAS U,dbo.COLUMN_SETTING C WHERE G.SRNO=" + GROUP_ID + " AND G.SRNO=U.GROUP_ID AND C.USER_ID=U.USER_ID AND C.FORM_NAME='CUSTOM_USER_SETTING' GROUP BY U.USER_ID,C.PER_PAGE_RECORD");

                            if (ds != null)
                            {
                                string strInsertQuary = string.Empty;
                                // Rows are built only when there are both missing columns and
                                // members that already have CUSTOM_USER_SETTING rows.
                                if (ds.Tables[0] != null && ds.Tables[0].Rows.Count > 0 && ds.Tables[1] != null && ds.Tables[1].Rows.Count > 0)
                                {
                                    for (int intI = 0; intI < ds.Tables[0].Rows.Count; intI++)
                                    {
                                        for (int intJ = 0; intJ < ds.Tables[1].Rows.Count; intJ++)
                                        {
                                            // Each missing column is added for each member row,
                                            // doubling any single quote for the SQL literal. For
                                            // example, two missing columns and a member whose
                                            // result-set-1 SORT_ORDER_MAS is 5 give that member
                                            // positions 5 and 6.
                                            strInsertQuary = @strInsertQuary + "SELECT  '" + Convert.ToString(ds.Tables[0].Rows[intI]["COLUMN_NAME"]).Replace("'", "''") + "','" + Convert.ToString(ds.Tables[0].Rows[intI]["CAPTION"]).Replace("'", "''") + "',0,'CUSTOM_USER_SETTING',1,0," + ds.Tables[1].Rows[intJ]["USER_ID"] + ",0," + ds.Tables[1].Rows[intJ]["PER_PAGE_RECORD"] + "," + (Convert.ToInt32(ds.Tables[1].Rows[intJ]["SORT_ORDER_MAS"]) + intI).ToString() + ",0 UNION ALL ";
                                        }
                                    }
                                }

                                // Same cross join for detail columns, using result sets 2 and 3.
                                if (ds.Tables[2] != null && ds.Tables[2].Rows.Count > 0 && ds.Tables[3] != null && ds.Tables[3].Rows.Count > 0)
                                {
                                    for (int intI = 0; intI < ds.Tables[2].Rows.Count; intI++)
                                    {
                                        for (int intJ = 0; intJ < ds.Tables[3].Rows.Count; intJ++)
                                        {
                                            // Detail rows set SHOW_IN_MAST 0 and SHOW_IN_DET 1,
                                            // and put the offset position in SORT_ORDER_DET while
                                            // SORT_ORDER_MAS stays 0.
                                            strInsertQuary = @strInsertQuary + "SELECT '" + Convert.ToString(ds.Tables[2].Rows[intI]["COLUMN_NAME"]).Replace("'", "''") + "','" + Convert.ToString(ds.Tables[2].Rows[intI]["CAPTION"]).Replace("'", "''") + "',0,'CUSTOM_USER_SETTING',0,1," + ds.Tables[3].Rows[intJ]["USER_ID"] + ",0," + ds.Tables[3].Rows[intJ]["PER_PAGE_RECORD"] + ",0," + (Convert.ToInt32(ds.Tables[3].Rows[intJ]["SORT_ORDER_DET"]) + intI).ToString() + " UNION ALL ";
                                        }
                                    }
                                }

                                if (strInsertQuary != string.Empty)
                                {
                                    // Cuts off the last "UNION ALL" so the chain of SELECTs forms
                                    // one valid insert source.
                                    strInsertQuary = strInsertQuary.Substring(0, strInsertQuary.LastIndexOf("UNION ALL"));
                                    m_SQLCPribevioSqlDB.ExecuteQuary("INSERT INTO dbo.COLUMN_SETTING(COLUMN_NAME,CAPTION,SORT_ORDER,FORM_NAME,SHOW_IN_MAST,SHOW_IN_DET,USER_ID,GROUP_ID,PER_PAGE_RECORD,SORT_ORDER_MAS,SORT_ORDER_DET)  " + strInsertQuary);
                                }
                            }
                        }
                        // Reached only after every statement above has run without an exception.
                        m_strRet = "TRUE";
                    }
                    // Clears the session grid column table whenever a user is signed in, whether
                    // or not anything was saved.
                    System.Web.HttpContext.Current.Session["GridColumnDT"] = null;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return m_strRet;
        }
    }

    /// <summary>
    /// Reply to a message, carrying a token, text, an optional media file and a free Tag object.
    /// </summary>
    public class MessageReply
    {
        public int Requsted_Token { get; set; }
        public string MessageText { get; set; }
        public MediaFile MessageFile { get; set; }

        public object Tag { get; set; }

    }

    /// <summary>
    /// A media file as a list of byte arrays and its FileTypes format.
    /// </summary>
    public class MediaFile
    {
        public List<byte[]> FileData { get; set; }
        public FileTypes FileFormat { get; set; }
    }

    /// <summary>
    /// Fixed user-facing message texts for stone, packet and authorization replies.
    /// </summary>
    public class MessageConst
    {
        public const string PacketNotFound = "Packet detail not found.";
        public const string StoneNotFound = "Stone is not available.";
        public const string WeightNotFound = "Weight is mandatory.";
        public const string StoneImageNotFound = "Stone image not found.";
        public const string DetailNotFound = "Detail not found.";
        public const string NotAutorise = "You are not authorized";
        public const string Error = "Error";
        public const string InvalidStoneMessage = "Invalid Message";
    }

    /// <summary>
    /// Stone search criteria as text fields, with Shape getting a default value.
    /// </summary>
    public class Arguments
    {
        private String _Shape = string.Empty;

        /// <summary>
        /// Only the setter applies the default, so Shape is an empty string until it is assigned,
        /// and setting null or "" stores "ROUND".
        /// </summary>
        public String Shape
        {
            get { return _Shape; }
            set
            {
                if (String.IsNullOrEmpty(value))
                {
                    _Shape = "ROUND";
                }
                else
                {
                    _Shape = value;
                }
            }
        }
        public String Color { get; set; }
        public String Purity { get; set; }
        public String Propotion { get; set; }
        public String Cut { get; set; }
        public String Polish { get; set; }
        public String Symm { get; set; }
        public String Fls { get; set; }
        public String Lab { get; set; }
        public String Size { get; set; }
        public String Others { get; set; }

    }

    public class ArgsValues
    {
        public string Name { get; set; }
        public bool isRead { get; set; }
    }

    /// <summary>
    /// One named parameter with a DiaTypes kind and a text value.
    /// </summary>
    public class Params
    {
        public DiaTypes Type { get; set; }
        public string Parameter { get; set; }
        public string Value { get; set; }
        public Params(DiaTypes _Type, string _Parameter, string _Value)
        {
            this.Type = _Type;
            this.Parameter = _Parameter;
            this.Value = _Value;
        }

        /// <summary>
        /// Gives just Value, so a Params drops in where its value text is expected.
        /// </summary>
        public override string ToString()
        {
            return Convert.ToString(this.Value);
        }
    }

    /// <summary>
    /// A signed-in account on an App_Device, with its contacts, admin contacts and settings.
    /// </summary>
    public class Login
    {

        public short SEQ { get; set; }

        public App_Device AppDevice { get; set; }

        public string Login_Name { get; set; }

        public string Password { get; set; }

        public string Image_Path { get; set; }

        public string Status { get; set; }
        public DateTime? LoginTime { get; set; }
        public DateTime? LogoutTime { get; set; }

        public List<ContactUser> Contacts { get; set; }

        public Settings UserSettings { get; set; }

        public List<AdminContact> AdminContacts { get; set; }
        /// <summary>
        /// Joins name and status with no separator; a null part adds nothing.
        /// </summary>
        public override string ToString()
        {
            return Convert.ToString(this.Login_Name) + Convert.ToString(this.Status);
        }
    }

    /// <summary>
    /// Site settings loaded by DataEntities.GetSettings from SETTING_MAS rows; a setting with no
    /// row keeps its type's default.
    /// </summary>
    public class Settings
    {
        public string DnaLink { get; set; }

        public string CertLink { get; set; }

        public string ARROW_IMAGES { get; set; }

        public string REAL_IMAGES { get; set; }

        public string HEART_IMAGES { get; set; }

        public string ASSET_SCOPE_IMAGES { get; set; }

        public decimal ADD_LESS { get; set; }

        public string CONTACT_FILE { get; set; }

        public bool SHOW_LOCATION { get; set; }

        public Boolean PACKET_DETAIL_ON_IMAGE { get; set; }

        /// <summary>
        /// Filled from the ADD_HOURS row in GetSettings.
        /// </summary>
        public Int16 ADD_MINUTES { get; set; }

        public String VIDOE_PATH { get; set; }

        public string HOLD_PATH { get; set; }
        public string UNHOLD_PATH { get; set; }
        public string CONF_PATH { get; set; }
        public string CONF_OK_PATH { get; set; }
    }

    /// <summary>
    /// One CONTACT_MAS row as loaded by DataEntities.GetContacts.
    /// </summary>
    public class ContactUser
    {

        public int SEQ_NO { get; set; }

        public uint LOGIN_SEQ { get; set; }

        public string CONTACT_ID { get; set; }

        public string CONTACT_NAME { get; set; }

        /// <summary>
        /// Filled from the EMAIL_ID column.
        /// </summary>
        public string EMAILD_ID { get; set; }

        public string NARRATION { get; set; }

        public int P_SEQ_NO { get; set; }

        public Char DIFF_TYPE { get; set; }

        public decimal DIFF_PER { get; set; }

        public int USER_SEQ { get; set; }


    }

    /// <summary>
    /// An admin contact id with its sequence number, loaded from ADMIN_MAS.
    /// </summary>
    public class AdminContact
    {
        public string CONTACT_ID { get; set; }
        public int SEQ_NO { get; set; }
        public AdminContact(string _Contact_ID, int seq)
        {
            this.SEQ_NO = seq;
            this.CONTACT_ID = _Contact_ID;
        }
    }

    /// <summary>
    /// Result of a hold request, with the message, hold and unhold times as text and a status flag.
    /// </summary>
    public class WhHoldStoneResult
    {
        public string HoldStoneMsg { get; set; }
        public string Hold_Time { get; set; }
        public string UNHold_Time { get; set; }
        public Boolean Hold_Status { get; set; }
    }

    public class WhUnHoldStoneResult
    {
        public string HoldStoneMsg { get; set; }
        public string Hold_Time { get; set; }
        public string UNHold_Time { get; set; }
        public Boolean Hold_Status { get; set; }
    }

    public class WhCheckStoneForBuyResult
    {
        public string ConfirmStoneMsg { get; set; }
        public string ConfirmSeq { get; set; }
        public Boolean Confirm_Status { get; set; }
    }

    public class WhConfirmStoneResult
    {
        public string ConfirmStoneMsg { get; set; }
        public string ConfirmSeq { get; set; }
        public Boolean Confirm_Status { get; set; }
    }

    /// <summary>
    /// Holds lists of the hold, unhold, buy check and confirm results, one property per result type
    /// under the same name.
    /// </summary>
    public class RootObject
    {
        public List<MainWebsite.WhHoldStoneResult> WhHoldStoneResult { get; set; }
        public List<MainWebsite.WhUnHoldStoneResult> WhUnHoldStoneResult { get; set; }
        public List<MainWebsite.WhCheckStoneForBuyResult> WhCheckStoneForBuyResult { get; set; }
        public List<MainWebsite.WhConfirmStoneResult> WhConfirmStoneResult { get; set; }
    }

    /// <summary>
    /// A HOLD_PACKET row built from text values, which can delete itself by SEQ_NO.
    /// </summary>
    public class Hold_Packet
    {
        public int SEQ_NO { get; set; }
        public string PACKET_NO { get; set; }
        /// <summary>
        /// The times are fields rather than properties because the constructor passes them as out
        /// arguments to DateTime.TryParse.
        /// </summary>
        public DateTime HOLD_TIME;
        public DateTime UNHOLD_TIME;
        public string CONTACT_ID { get; set; }
        public App_Device APP_SEQ { get; set; }

        /// <summary>
        /// Any text that does not parse leaves the matching time at DateTime.MinValue, and the
        /// constructor never throws.
        /// </summary>
        public Hold_Packet(int seq, string packet, string holdTime, string unholdTime, string contact, App_Device app)
        {
            try
            {
                this.SEQ_NO = seq;
                this.PACKET_NO = packet;
                DateTime.TryParse(holdTime, out HOLD_TIME);
                DateTime.TryParse(unholdTime, out UNHOLD_TIME);
                this.CONTACT_ID = contact;
                this.APP_SEQ = app;
            }
            catch { }
        }
        /// <summary>
        /// Uses the caller's connection object; any error is caught and ignored, so the caller
        /// cannot tell whether the row was removed.
        /// </summary>
        public void Delete(PribevioSqlDB sql)
        {
            try
            {
                sql.ExecuteQuary("DELETE FROM HOLD_PACKET WHERE SEQ_NO = " + this.SEQ_NO);
            }
            catch { }
        }
    }

    /// <summary>
    /// Loads contacts, settings and admin contacts through one PribevioSqlDB kept for the object's
    /// lifetime.
    /// </summary>
    public class DataEntities
    {

        private PribevioSqlDB Sql;

        /// <summary>
        /// Makes its own PribevioSqlDB and does not use the WebSite text.
        /// </summary>
        public DataEntities(String WebSite)
        {
            Sql = new PribevioSqlDB();
        }
        /// <summary>
        /// Shares the caller's PribevioSqlDB, so both work on the same object.
        /// </summary>
        public DataEntities(PribevioSqlDB _sql)
        {
            this.Sql = _sql;
        }

        /// <summary>
        /// Returns the contacts of one login, or null when the login has no CONTACT_MAS rows.
        /// </summary>
        public List<ContactUser> GetContacts(uint LoginId)
        {
            try
            {
                // The SQL fills missing names, email, narration, diff type and numbers with '' , '
                // ' or 0 before the values reach C#.
                DataTable dt = Sql.GetData("SELECT SEQ_NO,LOGIN_SEQ,CONTACT_ID,ISNULL(CONTACT_NAME,'')AS CONTACT_NAME,ISNULL(EMAIL_ID,'')AS EMAIL_ID,ISNULL(NARRATION,'')" +
                                            "AS NARRATION,P_SEQ_NO,ISNULL(DIFF_TYPE,' ') AS DIFF_TYPE,ISNULL(DIFF_PER,0)AS DIFF_PER,ISNULL(USER_SEQ,0)AS USER_SEQ FROM CONTACT_MAS WHERE LOGIN_SEQ  = " + LoginId);
                if (dt != null && dt.Rows.Count > 0)
                {
                    List<ContactUser> lstUsers = new List<ContactUser>();
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        // Rows with an empty CONTACT_ID are skipped, so the result can be an empty
                        // list when rows exist but none has an id.
                        if (!string.IsNullOrEmpty(Convert.ToString(dt.Rows[i]["CONTACT_ID"])))
                        {
                            lstUsers.Add(new ContactUser()
                            {
                                SEQ_NO = EntityDefaults.isNullOrEmpty(dt.Rows[i]["SEQ_NO"]) ? 0 : Convert.ToInt32(dt.Rows[i]["SEQ_NO"]),
                                LOGIN_SEQ = EntityDefaults.isNullOrEmpty(dt.Rows[i]["LOGIN_SEQ"]) ? 0 : Convert.ToUInt32(dt.Rows[i]["LOGIN_SEQ"]),
                                CONTACT_ID = Convert.ToString(dt.Rows[i]["CONTACT_ID"]),
                                CONTACT_NAME = Convert.ToString(dt.Rows[i]["CONTACT_NAME"]),
                                EMAILD_ID = Convert.ToString(dt.Rows[i]["EMAIL_ID"]),
                                NARRATION = Convert.ToString(dt.Rows[i]["NARRATION"]),
                                P_SEQ_NO = EntityDefaults.isNullOrEmpty(dt.Rows[i]["P_SEQ_NO"]) ? 0 : Convert.ToInt32(dt.Rows[i]["P_SEQ_NO"]),
                                DIFF_TYPE = EntityDefaults.isNullOrEmpty(dt.Rows[i]["DIFF_TYPE"]) ? ' ' : Convert.ToChar(dt.Rows[i]["DIFF_TYPE"]),
                                DIFF_PER = EntityDefaults.isNullOrEmpty(dt.Rows[i]["DIFF_PER"]) ? 0 : Convert.ToDecimal(dt.Rows[i]["DIFF_PER"]),
                                USER_SEQ = EntityDefaults.isNullOrEmpty(dt.Rows[i]["USER_SEQ"]) ? 0 : Convert.ToInt32(dt.Rows[i]["USER_SEQ"])
                            });
                        }
                    }
                    return lstUsers;
                }
                return null;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Turns SETTING_MAS key and value rows into one Settings object, or returns null when the
        /// table has no rows.
        /// </summary>
        public Settings GetSettings()
        {
            try
            {
                DataTable dt = Sql.GetData("SELECT * FROM SETTING_MAS");
                if (dt != null && dt.Rows.Count > 0)
                {
                    Settings Setting = new Settings();
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        // Rows with an empty value are skipped, so the property keeps its default
                        // instead of failing conversion.
                        if (!EntityDefaults.isNullOrEmpty(dt.Rows[i]["PARA_VALUE"]))
                        {
                            // Keys are compared upper-cased, so "dna_link" matches DNA_LINK.
                            // Unknown keys are ignored, and a later row with the same key
                            // overwrites an earlier one.
                            switch (Convert.ToString(dt.Rows[i]["PARA_TYPE"]).ToUpper())
                            {
                                case "CERT_PATH":
                                    Setting.CertLink = Convert.ToString(dt.Rows[i]["PARA_VALUE"]);
                                    break;
                                case "DNA_LINK":
                                    Setting.DnaLink = Convert.ToString(dt.Rows[i]["PARA_VALUE"]);
                                    break;
                                case "REALIMAGEURL":
                                    Setting.REAL_IMAGES = Convert.ToString(dt.Rows[i]["PARA_VALUE"]);
                                    break;
                                case "ARROWIMAGEURL":
                                    Setting.ARROW_IMAGES = Convert.ToString(dt.Rows[i]["PARA_VALUE"]);
                                    break;
                                case "HEARTIMAGEURL":
                                    Setting.HEART_IMAGES = Convert.ToString(dt.Rows[i]["PARA_VALUE"]);
                                    break;
                                case "ASSETSCOPEIMAGEURL":
                                    Setting.ASSET_SCOPE_IMAGES = Convert.ToString(dt.Rows[i]["PARA_VALUE"]);
                                    break;
                                case "ADD_LESS":
                                    Setting.ADD_LESS = Convert.ToDecimal(dt.Rows[i]["PARA_VALUE"]);
                                    break;
                                case "CONTACT_FILE":
                                    Setting.CONTACT_FILE = Convert.ToString(dt.Rows[i]["PARA_VALUE"]);
                                    break;
                                case "SHOW_LOCATION":
                                    Setting.SHOW_LOCATION = Convert.ToBoolean(dt.Rows[i]["PARA_VALUE"]);
                                    break;
                                case "PACKET_DETAIL_ON_IMAGE":
                                    Setting.PACKET_DETAIL_ON_IMAGE = Convert.ToBoolean(dt.Rows[i]["PARA_VALUE"]);
                                    break;
                                case "ADD_HOURS":
                                    Setting.ADD_MINUTES = Convert.ToInt16(dt.Rows[i]["PARA_VALUE"]);
                                    break;
                                case "VIDOE_PATH":
                                    Setting.VIDOE_PATH = Convert.ToString(dt.Rows[i]["PARA_VALUE"]);
                                    break;
                                case "HOLD_PATH":
                                    Setting.HOLD_PATH = Convert.ToString(dt.Rows[i]["PARA_VALUE"]);
                                    break;
                                case "UNHOLD_PATH":
                                    Setting.UNHOLD_PATH = Convert.ToString(dt.Rows[i]["PARA_VALUE"]);
                                    break;
                                case "CONF_PATH":
                                    Setting.CONF_PATH = Convert.ToString(dt.Rows[i]["PARA_VALUE"]);
                                    break;
                                case "CONF_OK_PATH":
                                    Setting.CONF_OK_PATH = Convert.ToString(dt.Rows[i]["PARA_VALUE"]);
                                    break;
                            }
                        }
                    }
                    // A bool or number value that does not convert throws, and the catch below
                    // rethrows it.
                    return Setting;
                }
                return null;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }



        /// <summary>
        /// Returns the admin contacts registered for one App_Device, or null when there are none.
        /// </summary>
        public List<AdminContact> GetAdmins(App_Device forDevice)
        {
            try
            {
                // The device enum is sent as its Int16 value to filter on APP_SEQ.
                DataTable dt = Sql.GetData("SELECT SEQ_NO,CONTACT_ID FROM ADMIN_MAS  WHERE APP_SEQ = " + Convert.ToInt16(forDevice) + "");
                if (dt != null && dt.Rows.Count > 0)
                {
                    List<AdminContact> USERS = new List<AdminContact>();
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        USERS.Add(new AdminContact(Convert.ToString(dt.Rows[i]["CONTACT_ID"]), Convert.ToInt32(dt.Rows[i]["SEQ_NO"])));
                    }
                    return USERS;
                }
                return null;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }

    /// <summary>
    /// Shared helpers for checking empty values and for encoding numbers as short text.
    /// </summary>
    public class EntityDefaults
    {
        /// <summary>
        /// Converts the value to text first, so null, DBNull.Value and "" all count as empty, while
        /// " " does not.
        /// </summary>
        public static Boolean isNullOrEmpty(object value)
        {
            return String.IsNullOrEmpty(Convert.ToString(value));
        }

        /// <summary>
        /// Encodes a number as its eight double bytes in Base64 without padding; text that does not
        /// parse encodes the same as 0.
        /// </summary>
        public static String GetEncText(String strText)
        {
            try
            {
                double number = 0;
                double.TryParse(strText, out number);
                // Eight bytes make twelve Base64 characters ending in one "=", so the result is
                // always eleven characters.
                String encStr = Convert.ToBase64String(BitConverter.GetBytes(Convert.ToDouble(number))).Replace("=", "");
                return encStr;
            }
            catch { return ""; }
        }
        /// <summary>
        /// Reverses GetEncText by adding the single "=" back and reading eight bytes as a double.
        /// </summary>
        public static String GetDecText(String strText)
        {
            try
            {
                // Returns "" when the text is not valid Base64 or gives fewer than eight bytes,
                // since both throw here and the catch returns "".
                double number = BitConverter.ToDouble(Convert.FromBase64String(strText + "="), 0);
                return number.ToString();
            }
            catch { return ""; }
        }
    }

}
