/*
 * Holds one COLUMN_SETTING record as properties and reads column settings, page size and sort
 * order through PribevioSqlDB. Most readers append a caller-supplied WhereCondition after a fixed
 * WHERE 1=1, so that text must be empty or begin with a further condition such as AND.
 * GetColumnSetting_UserSetting instead reads the UserId and GroupId properties, so these must be
 * set before calling it. GetPerPageRecord and GetSortingCriteria first try a direct query and,
 * when it yields nothing, fall back to rows joined to USER_MAS on GROUP_ID.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using MainWebsite.WebLib;


namespace MainWebsite
{
    /// <summary>
    /// Repository for Entity @ COLUMN_SETTING table.
    /// </summary>
    public class Column_SettingEntity
    {
        private int _SrNo;
        public int SrNo
        {
            get { return _SrNo; }
            set { _SrNo = value;  }
        }
        private string _ColumnName;
        public string ColumnName
        {
            get { return _ColumnName; }
            set { _ColumnName = value;  }
        }
        private string _Caption;
        public string Caption
        {
            get { return _Caption; }
            set { _Caption = value;  }
        }
        private string _FormName;
        public string FormName
        {
            get { return _FormName; }
            set { _FormName = value;  }
        }
        private int _SortOrder;
        public int SortOrder
        {
            get { return _SortOrder; }
            set { _SortOrder = value;  }
        }
        private int _ShowInMast;
        public int ShowInMast
        {
            get { return _ShowInMast; }
            set { _ShowInMast = value;  }
        }
        private int _ShowInDet;
        public int ShowInDet
        {
            get { return _ShowInDet; }
            set { _ShowInDet = value;  }
        }
        private int _TransType;
        public int TransType
        {
            get { return _TransType; }
            set { _TransType = value;  }
        }

        /// <summary>
        /// UserId and GroupId are the values GetColumnSetting_UserSetting sends to the stored
        /// procedure; unset, both are 0.
        /// </summary>
        private int _UserId;
        public int UserId
        {
            get { return _UserId; }
            set { _UserId = value; }
        }

        private int _GroupId;
        public int GroupId
        {
            get { return _GroupId; }
            set { _GroupId = value; }
        }

        private string _OrderBy;
        public string OrderBy
        {
            get { return _OrderBy; }
            set { _OrderBy = value; }
        }
        private int _PerPageRecord;
        public int PerPageRecord
        {
            get { return _PerPageRecord; }
            set { _PerPageRecord = value; }
        }
        
      
        /// <summary>
        /// Returns the matching rows as a DataTable, so no open connection is handed back to the
        /// caller.
        /// </summary>
        public DataTable GetColumnSetting(string WhereCondition, string WebsiteName)
        {
            PribevioSqlDB objPribevio = new PribevioSqlDB();
            try
            {
                string SqlQry = string.Empty;

                // SHOW_IN_MAST and SHOW_IN_DET come back as the text 'True' or 'False' rather than
                // the stored 1 or other value; SORT_ORDER_MAS is read here but not by the reader
                // variant below.
                SqlQry = "SELECT SRNO,COLUMN_NAME,CAPTION,SORT_ORDER,SORT_ORDER_MAS,FORM_NAME,CASE WHEN SHOW_IN_MAST=1 THEN 'True' ELSE 'False' END SHOW_IN_MAST, CASE WHEN SHOW_IN_DET=1 THEN 'True' ELSE 'False' END SHOW_IN_DET ,USER_ID FROM COLUMN_SETTING WHERE 1=1 " + WhereCondition;
                
                DataTable dt = new DataTable();
                dt = objPribevio.GetData(SqlQry);

                return dt;
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                // Runs on success and on failure; the rows are already copied into the DataTable,
                // so closing here does not affect the returned result.
                objPribevio.CloseCon();
            }
        }
        
        /// <summary>
        /// Returns a live SqlDataReader, which needs its connection open while it is read, so there
        /// is no finally close here and the caller must close the reader when done.
        /// </summary>
        public SqlDataReader GetColumnSetting_Reader(string WhereCondition, string WebsiteName)
        {
            PribevioSqlDB objPribevio = new PribevioSqlDB();
            try
            {
                string SqlQry = string.Empty;
                SqlQry = "SELECT SRNO,COLUMN_NAME,CAPTION,SORT_ORDER,FORM_NAME,CASE WHEN SHOW_IN_MAST=1 THEN 'True' ELSE 'False' END SHOW_IN_MAST, CASE WHEN SHOW_IN_DET=1 THEN 'True' ELSE 'False' END SHOW_IN_DET ,USER_ID FROM COLUMN_SETTING WHERE 1=1 " + WhereCondition;
                return objPribevio.ExecuteMyReader(SqlQry);
            }
            catch (Exception)
            {
                throw;
            }
        }

       

        /// <summary>
        /// Used for PerPage Record according To user Id
        /// </summary>
        public short GetPerPageRecord(string WhereCondition)
        {
            PribevioSqlDB objPribevio = new PribevioSqlDB();
            try
            {
                string SqlQry = string.Empty;

                // ISNULL turns a NULL PER_PAGE_RECORD into 0, so 0 means no usable value; TOP 1
                // takes whichever single row the server returns first.
                SqlQry = "SELECT TOP 1 ISNULL(PER_PAGE_RECORD,0) AS PER_PAGE_RECORD FROM COLUMN_SETTING B WHERE 1=1 " + WhereCondition;
                short dt = 0;
                // Convert.ToInt16 gives 0 for a null result and throws OverflowException for
                // values above 32767.
                dt = Convert.ToInt16(objPribevio.ExecuteMyScalar(SqlQry));
                if (dt == 0)
                {
                    // The same WhereCondition is reused, but here alias B is USER_MAS while in the
                    // first query B is COLUMN_SETTING, so the condition must be valid against both
                    // tables.
                    SqlQry = " SELECT TOP 1 ISNULL(PER_PAGE_RECORD,0) AS PER_PAGE_RECORD FROM COLUMN_SETTING A, USER_MAS B WHERE  A.GROUP_ID=B.GROUP_ID   " + WhereCondition;
                    dt = Convert.ToInt16(objPribevio.ExecuteMyScalar(SqlQry));
                }
                // Still 0 when neither the direct nor the group-based query found a value.
                return dt;
            }
            catch (Exception)
            {
                throw;
            }
        }


        public SqlDataReader GetColumnSettingByGroup_Id(string WhereCondition, string WebsiteName)
        {
            PribevioSqlDB objPribevio = new PribevioSqlDB();
            try
            {
                string SqlQry = string.Empty;
                // WHERE 1=1 has no trailing space, so WhereCondition must start with a space, and
                // it must supply the condition linking C to U.
                SqlQry = "SELECT C.SRNO,C.COLUMN_NAME,C.CAPTION,C.SORT_ORDER,C.FORM_NAME,CASE WHEN C.SHOW_IN_MAST=1 THEN 'True' ELSE 'False' END SHOW_IN_MAST, CASE WHEN C.SHOW_IN_DET=1 THEN 'True' ELSE 'False' END SHOW_IN_DET ,C.USER_ID FROM COLUMN_SETTING C ,USER_MAS U WHERE 1=1" + WhereCondition;
                return objPribevio.ExecuteMyReader(SqlQry);
            }
            catch (Exception)
            {
                throw;
            }
        }


        public DataTable GetColumnSetting_UserSetting(string WebsiteName)
        {
            PribevioSqlDB objPribevio = new PribevioSqlDB();
            DataTable dt = new DataTable();
            try
            {

                // Unlike the other readers, this passes UserId and GroupId as typed parameters to
                // SP_GET_COLUMN_SETTING instead of building query text.
                objPribevio.Prepare("SP_GET_COLUMN_SETTING", CType.StoredProcedure);
                objPribevio.AddCmdParameter("@USER_ID", DType.Int, UserId, ParaDirection.In, false);
                objPribevio.AddCmdParameter("@GROUP_ID", DType.Int, GroupId, ParaDirection.In, false);
                dt = objPribevio.ExecuteCommandDataReturn();
            }
            catch (Exception)
            {
                throw;
            }
            return dt;
        }

       
        /// <summary>
        /// Builds a complete ORDER BY clause from the user's COL_SORT rows, or from their group's
        /// rows if the user has none.
        /// </summary>
        public string GetSortingCriteria(string WebsiteName, string UserID)
        {
            MainCommonCls objMain = new MainCommonCls();
            PribevioSqlDB ObjPribevio = new PribevioSqlDB();
            DataTable dt = new DataTable();

                long userIdValue;
                // The TryParse result is ignored, so a non-numeric UserID leaves userIdValue at 0
                // and the query looks up USER_ID=0.
                long.TryParse(UserID, out userIdValue);
                dt = ObjPribevio.GetData("SELECT ORDER_BY FROM COL_SORT WHERE USER_ID=" + userIdValue + "");
                if (dt.Rows.Count == 0)
                {
                    dt = ObjPribevio.GetData("SELECT C.ORDER_BY FROM COL_SORT C,USER_MAS U WHERE U.GROUP_ID=C.GROUP_ID AND U.USER_ID=" + userIdValue + "");
                }
                // Drops rows whose ORDER_BY is a single space; the loop calls ToTable() again on
                // each access to read this filtered view.
                dt.DefaultView.RowFilter = " ORDER_BY <> ' '";
                string strOrderby = string.Empty;
                for (int m = 0; m < dt.DefaultView.ToTable().Rows.Count; m++)
                {
                    string strSortColumn = string.Empty;
                    // Strips ASC and DESC and trims, leaving the bare column name for the switch;
                    // for example "SHAPE DESC" becomes "SHAPE".
                    strSortColumn = dt.DefaultView.ToTable().Rows[m]["ORDER_BY"].ToString().Replace("ASC", " ").Replace("DESC", " ").Trim();
                    
                    // The listed names are rewritten to their _NO columns with the direction kept,
                    // so "SHAPE DESC" is appended as "SHAPE_NO DESC,"; any other value is appended
                    // unchanged.
                    switch (strSortColumn)
                    {
                        case "LAB":
                            strOrderby = strOrderby + dt.DefaultView.ToTable().Rows[m]["ORDER_BY"].ToString().Replace("LAB", "LAB_NO") + ",";
                            break;
                        case "SHAPE":
                            strOrderby = strOrderby + dt.DefaultView.ToTable().Rows[m]["ORDER_BY"].ToString().Replace("SHAPE", "SHAPE_NO") + ",";
                            break;
                        case "COLOR":
                            strOrderby = strOrderby + dt.DefaultView.ToTable().Rows[m]["ORDER_BY"].ToString().Replace("COLOR", "COLOR_NO") + ",";
                            break;
                        case "PURITY":
                            strOrderby = strOrderby + dt.DefaultView.ToTable().Rows[m]["ORDER_BY"].ToString().Replace("PURITY", "PURITY_NO") + ",";
                            break;
                        case "CUT":
                            strOrderby = strOrderby + dt.DefaultView.ToTable().Rows[m]["ORDER_BY"].ToString().Replace("CUT", "CUT_NO") + ",";
                            break;
                        case "POLISH":
                            strOrderby = strOrderby + dt.DefaultView.ToTable().Rows[m]["ORDER_BY"].ToString().Replace("POLISH", "POLISH_NO") + ",";
                            break;
                        case "SYMM":
                            strOrderby = strOrderby + dt.DefaultView.ToTable().Rows[m]["ORDER_BY"].ToString().Replace("SYMM", "SYMM_NO") + ",";
                            break;
                        case "FLS":
                            strOrderby = strOrderby + dt.DefaultView.ToTable().Rows[m]["ORDER_BY"].ToString().Replace("FLS", "FLS_NO") + ",";
                            break;
                        default:
                            strOrderby = strOrderby + dt.DefaultView.ToTable().Rows[m]["ORDER_BY"].ToString() + ",";
                            break;
                    }
                     
                }
                // With no usable sort rows, falls back to ordering by SRNO.
                if (strOrderby == "")
                {
                    return "ORDER BY SRNO";
                }
                else
                {
                    // Removes the trailing comma left by the loop; for example "LAB_NO ASC,CUT_NO
                    // DESC," returns "ORDER BY LAB_NO ASC,CUT_NO DESC".
                    strOrderby = strOrderby.Remove(strOrderby.Length - 1, 1);
                    return "ORDER BY " + strOrderby;
                }
            }
        }
  }
