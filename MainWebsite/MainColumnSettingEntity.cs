/*
 * Holds one column-setting record and the data access for the COLUMN_SETTING table, which stores
 * per-form column captions, sort order and master/detail visibility for a user or a group. Read
 * methods build SELECT text by appending a caller-supplied condition after "WHERE 1=1" and run it
 * through a PribevioSqlDB instance. They return a DataTable, an open SqlDataReader or a scalar.
 * PopulateRecord sends the current property values to a stored procedure. Several lookups try
 * user-level rows first and fall back to group-level rows found through USER_MAS.
 */
using System;
using System.Linq;
using System.Web;
using System.Data;
using System.Data.SqlClient;

namespace MainWebsite
{
    public class MainColumnSettingEntity
    {
        /// <summary>
        /// Backing fields for the properties below. PopulateRecord and GetColumnSetting_UserSetting
        /// read these properties, so set them before calling either method.
        /// </summary>
        private int _SrNo;
        private string _ColumnName;
        private string _Caption;
        private string _FormName;
        private int _SortOrder;
        private int _ShowInMast;
        private int _ShowInDet;
        private int _TransType;
        private int _UserId;
        private int _GroupId;
        private string _OrderBy;
        private int _PerPageRecord;


        public int SrNo
        {
            get { return _SrNo; }
            set { _SrNo = value; }

        }
        public string ColumnName
        {
            get { return _ColumnName; }
            set { _ColumnName = value; }

        }
        public string Caption
        {
            get { return _Caption; }
            set { _Caption = value; }

        }
        public string FormName
        {
            get { return _FormName; }
            set { _FormName = value; }

        }
        public int SortOrder
        {
            get { return _SortOrder; }
            set { _SortOrder = value; }

        }
        public int ShowInMast
        {
            get { return _ShowInMast; }
            set { _ShowInMast = value; }

        }
        public int ShowInDet
        {
            get { return _ShowInDet; }
            set { _ShowInDet = value; }

        }
        public int TransType
        {
            get { return _TransType; }
            set { _TransType = value; }
        }
        public int UserId
        {
            get { return _UserId; }
            set { _UserId = value; }
        }
        public int GroupId
        {
            get { return _GroupId; }
            set { _GroupId = value; }
        }
        public string OrderBy
        {
            get { return _OrderBy; }
            set { _OrderBy = value; }
        }
        public int PerPageRecord
        {
            get { return _PerPageRecord; }
            set { _PerPageRecord = value; }
        }

        /// <summary>
        /// Doubles every single quote so the value can sit inside a '...' SQL literal. For example,
        /// O'Neil becomes O''Neil. Null is returned as null.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// WhereCondition is appended right after "WHERE 1=1 ", so it must begin with AND. An empty
        /// condition returns every row.
        /// </summary>
        public DataTable GetColumnSetting(string WebsiteName, string WhereCondition)
        {
            PribevioSqlDB ObjOutSql = new PribevioSqlDB();
            try
            {
                string SqlStr = string.Empty;
                string ColumnName = string.Empty;
                // Each CASE turns the stored int into text: 1 gives 'True', and any other value,
                // including NULL, gives 'False'.
                ColumnName = "SRNO,COLUMN_NAME,CAPTION,SORT_ORDER,FORM_NAME,CASE WHEN SHOW_IN_MAST=1 THEN 'True' ELSE 'False' END SHOW_IN_MAST, CASE WHEN SHOW_IN_DET=1 THEN 'True' ELSE 'False' END SHOW_IN_DET ,USER_ID ";
                SqlStr = "SELECT " + ColumnName + " FROM COLUMN_SETTING WHERE 1=1 " + WhereCondition;
                DataTable dt = new DataTable();
                dt = ObjOutSql.GetData(SqlStr);
                return dt;
            }
            catch (Exception ex)
            {
                throw;
            }
            finally
            {
                // The finally block closes the connection on success and on exception. By then the
                // DataTable has already been filled.
                ObjOutSql.CloseCon();
            }
        }


        /// <summary>
        /// Builds the same column list as GetColumnSetting but returns the reader from
        /// ExecuteMyReader. Nothing here calls CloseCon. The caller reads and closes the reader, as
        /// MainCommonCls.GetColumnSettings does with dt.Load and dr.Close.
        /// </summary>
        public SqlDataReader GetColumnSetting_Reader(string WhereCondition)
        {
            PribevioSqlDB ObjOutSql = new PribevioSqlDB();
            try
            {
                string SqlStr = string.Empty;
                string ColumnName = string.Empty;
                ColumnName = "SRNO,COLUMN_NAME,CAPTION,SORT_ORDER,FORM_NAME,CASE WHEN SHOW_IN_MAST=1 THEN 'True' ELSE 'False' END SHOW_IN_MAST, CASE WHEN SHOW_IN_DET=1 THEN 'True' ELSE 'False' END SHOW_IN_DET ,USER_ID";
                SqlStr = "SELECT " + ColumnName + "  FROM COLUMN_SETTING WHERE 1=1 " + WhereCondition;
                return ObjOutSql.ExecuteMyReader(SqlStr);
            }
            catch (Exception ex)
            {
                throw;
            }
        }


        /// <summary>
        /// Returns the page size for a grid. The first query looks at COLUMN_SETTING directly. If
        /// that yields 0, a second query reads rows joined to USER_MAS by GROUP_ID.
        /// </summary>
        public Int16 GetPerPageRecord(string WebsiteName, string WhereCondition)
        {
            PribevioSqlDB ObjOutSql = new PribevioSqlDB();
            try
            {
                string SqlStr = string.Empty;
                // The table is aliased B here. In the fallback query, B is USER_MAS, so the same
                // WhereCondition must name only columns that are valid under B in both queries.
                // ISNULL turns a NULL PER_PAGE_RECORD into 0.
                SqlStr = "SELECT TOP 1 ISNULL(PER_PAGE_RECORD,0) AS PER_PAGE_RECORD FROM COLUMN_SETTING B WHERE 1=1 " + WhereCondition;
                Int16 PerPageRecode = 0;
                // Convert.ToInt16 throws OverflowException for values above 32767.
                PerPageRecode = Convert.ToInt16(ObjOutSql.ExecuteMyScalar(SqlStr));
                // A result of 0 is treated as "no user-level value", whether it comes from ISNULL
                // or a stored 0. In that case the group-level query decides the result, which may
                // also be 0.
                if (PerPageRecode == 0)
                {
                    SqlStr = " SELECT TOP 1 ISNULL(PER_PAGE_RECORD,0) AS PER_PAGE_RECORD FROM COLUMN_SETTING A, USER_MAS B WHERE " + " A.GROUP_ID=B.GROUP_ID   " + WhereCondition;

                    PerPageRecode = Convert.ToInt16(ObjOutSql.ExecuteMyScalar(SqlStr));
                }

                return PerPageRecode;

            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Joins COLUMN_SETTING C with USER_MAS U without a join clause of its own. The caller's
        /// WhereCondition must supply U.GROUP_ID=C.GROUP_ID and any ORDER BY. Like
        /// GetColumnSetting_Reader, it returns an open reader for the caller to close.
        /// </summary>
        public SqlDataReader GetColumnSettingByGroup_Id(string WhereCondition)
        {
            PribevioSqlDB ObjOutSql = new PribevioSqlDB();
            try
            {
                string SqlStr = string.Empty;
                string ColumnName = string.Empty;
                ColumnName = "C.SRNO,C.COLUMN_NAME,C.CAPTION,C.SORT_ORDER,C.FORM_NAME,CASE WHEN C.SHOW_IN_MAST=1 THEN 'True' ELSE 'False' END SHOW_IN_MAST, CASE WHEN C.SHOW_IN_DET=1 THEN 'True' ELSE 'False' END SHOW_IN_DET ,C.USER_ID";
                // The fragment is placed directly after "1=1" with no space, so it must start with
                // a space, as in " AND ...".
                SqlStr = string.Format("SELECT " + ColumnName + "  FROM COLUMN_SETTING C ,USER_MAS U WHERE 1=1{0}", WhereCondition);
                return ObjOutSql.ExecuteMyReader(SqlStr);
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Calls SP_GET_COLUMN_SETTING with only the UserId property as a parameter. Set UserId
        /// before calling.
        /// </summary>
        public DataTable GetColumnSetting_UserSetting(string WebsiteName)
        {
            PribevioSqlDB ObjOutSql = new PribevioSqlDB();
            DataTable dt = new DataTable();

            try
            {

                ObjOutSql.Prepare("SP_GET_COLUMN_SETTING", CType.StoredProcedure);
                ObjOutSql.AddCmdParameter("@USER_ID", DType.Int, UserId, ParaDirection.In, false);

                dt = ObjOutSql.ExecuteCommandDataReturn();


            }
            catch (Exception ex)
            {
                throw;
            }
            return dt;

        }

        /// <summary>
        /// Sends every property as a parameter to SP_COLUMN_SETTING, and TransType is passed along
        /// with the rest. The return value is always an empty string, and any database error is
        /// rethrown after the connection is closed.
        /// </summary>
        public string PopulateRecord(string WebsiteName)
        {
            PribevioSqlDB ObjOutSql = new PribevioSqlDB();

            try
            {
                ObjOutSql.Prepare("SP_COLUMN_SETTING", CType.StoredProcedure);
                ObjOutSql.AddCmdParameter("@SRNO", DType.Int, SrNo, ParaDirection.In, false);
                ObjOutSql.AddCmdParameter("@COLUMN_NAME", DType.Varchar, ColumnName, ParaDirection.In, false);
                ObjOutSql.AddCmdParameter("@CAPTION", DType.Varchar, Caption, ParaDirection.In, false);
                ObjOutSql.AddCmdParameter("@SORT_ORDER", DType.Int, SortOrder, ParaDirection.In, false);
                ObjOutSql.AddCmdParameter("@FORM_NAME", DType.Varchar, FormName, ParaDirection.In, false);
                ObjOutSql.AddCmdParameter("@SHOW_IN_MAST", DType.Int, ShowInMast, ParaDirection.In, false);
                ObjOutSql.AddCmdParameter("@SHOW_IN_DET", DType.Int, ShowInDet, ParaDirection.In, false);
                ObjOutSql.AddCmdParameter("@USER_ID", DType.Int, UserId, ParaDirection.In, false);
                ObjOutSql.AddCmdParameter("@GROUP_ID", DType.Int, GroupId, ParaDirection.In, false);
                ObjOutSql.AddCmdParameter("@ORDER_BY", DType.Varchar, OrderBy, ParaDirection.In, false);
                ObjOutSql.AddCmdParameter("@PER_PAGE_RECORD", DType.Int, PerPageRecord, ParaDirection.In, false);
                ObjOutSql.AddCmdParameter("@TRANS_TYPE", DType.Int, TransType, ParaDirection.In, false);
                ObjOutSql.ExecuteCommand();

            }
            catch (Exception ex)
            {
                throw;
            }
            finally
            {
                ObjOutSql.CloseCon();
            }
            return "";
        }

        /// <summary>
        /// Deletes every COLUMN_SETTING row whose FORM_NAME matches, whatever its USER_ID or
        /// GROUP_ID. Always returns an empty string.
        /// </summary>
        public string deleterecord(string WebsiteName, string Form_Nm)
        {
            PribevioSqlDB ObjOutSql = new PribevioSqlDB();
            try
            {

                string str = string.Empty;
                // The form name is quote-doubled by EscapeSql before it is embedded. For example,
                // a name containing a single quote becomes a literal with doubled quotes.
                str = "delete FROM COLUMN_SETTING  where FORM_NAME='" + EscapeSql(Form_Nm) + "'";
                ObjOutSql.Prepare(str, CType.SQL);
                ObjOutSql.ExecuteCommand();
            }
            catch (Exception ex)
            {
                throw;
            }
            finally
            {
                ObjOutSql.CloseCon();
            }
            return "";
        }


        /// <summary>
        /// Returns the ORDER_BY rows for the user. If there are none, it looks up the user's
        /// GROUP_ID in user_mas and returns the group's rows instead. The result may be empty.
        /// </summary>
        public DataTable GetSortColumn(string WebsiteName, string user_Id)
        {
            PribevioSqlDB ObjOutSql = new PribevioSqlDB();
            DataTable dt = new DataTable();

            dt = ObjOutSql.GetData("SELECT ORDER_BY FROM COL_SORT WHERE USER_ID='" + EscapeSql(user_Id) + "'");
            if (dt.Rows.Count == 0)
            {
                // The subquery uses "=", so SQL Server raises an error if user_mas holds more than
                // one row for this user_id.
                dt = ObjOutSql.GetData("SELECT ORDER_BY FROM COL_SORT WHERE GROUP_ID=(select GROUP_ID from user_mas where user_id='" + EscapeSql(user_Id) + "')");
            }
            return dt;
        }

    }
}
