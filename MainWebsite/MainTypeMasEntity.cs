/*
 * Reads and saves the rows of a type master table, and also reads a user's custom settings through
 * a stored procedure. The readers build SQL text from fixed SELECT clauses plus a caller-supplied
 * WhereCondition, while PopulateRecord sends the seven properties to SP_TYPE_MAS. Failure is
 * reported three ways: getCustomUserSetting returns null, PopulateRecord returns the exception
 * message, and the other readers rethrow. Each method opens and closes its own PribevioSqlDB.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
namespace MainWebsite
{
    public class MainTypeMasEntity
    {
        private int _Srno;
        public int Srno
        {
            get { return _Srno; }
            set { _Srno = value; }
        }


        private string _Parameter;
        public string Parameter
        {
            get { return _Parameter; }
            set { _Parameter = value; }
        }

        private string _Description;
        public string Description
        {
            get { return _Description; }
            set { _Description = value; }
        }

        private int _OrderNo;
        public int OrderNo
        {
            get { return _OrderNo; }
            set { _OrderNo = value; }
        }

        private int _ShowToUser;
        public int ShowToUser
        {
            get { return _ShowToUser; }
            set { _ShowToUser = value; }
        }

        private int _Status;
        public int Status
        {
            get { return _Status; }
            set { _Status = value; }
        }

        private int _TransType;
        public int TransType
        {
            get { return _TransType; }
            set { _TransType = value; }
        }

        //----------- Method for Display Custom User Setting
        public DataTable getCustomUserSetting(string WebsiteName, long PUserId, string PMode, int GroupId, string UserType)
        {
            // WebsiteName is not used. Any exception is swallowed and the result becomes null, so
            // callers must test for null before reading Rows.
            DataTable dt = new DataTable();
            PribevioSqlDB dbsql = new PribevioSqlDB();
            try
            {
                dbsql.Prepare("SP_GET_USER_CUSTOM_SETTING", CType.StoredProcedure);
                dbsql.AddCmdParameter("@USER_ID", DType.BigInt, PUserId, ParaDirection.In, false);
                dbsql.AddCmdParameter("@MODE", DType.Varchar, PMode, ParaDirection.In, false);
                dbsql.AddCmdParameter("@GROUP_ID", DType.Int, GroupId, ParaDirection.In, false);
                dbsql.AddCmdParameter("@USER_TYPE", DType.Varchar, UserType, ParaDirection.In, false);
                dt = dbsql.ExecuteCommandDataReturn();
            }
            catch (Exception)
            {
                dt = null;
            }
            finally
            {
                dbsql.CloseCon();
            }
            return dt;
        }


        public DataTable GetTypeName(string Websitename, string WhereCondition)
        {
            PribevioSqlDB objMaster = new PribevioSqlDB();
            try
            {
                string sqlStmt = string.Empty;
                // The first SELECT adds a placeholder row, SRNO -1 with '<-----SELECT----->' text,
                // to head a drop-down list. It has no WHERE, so it yields one copy per TYPE_MAS
                // row, and UNION collapses these to one, or to none if the table is empty.
                sqlStmt = "SELECT -1 AS SRNO,'<-----SELECT----->' AS PARAMETER ,'<-----SELECT----->' AS DESCRIPTION FROM TYPE_MAS UNION " +
                          " SELECT SRNO,PARAMETER,DESCRIPTION  FROM  TYPE_MAS  WHERE 1=1 " + WhereCondition;

                DataTable dtrollback = new DataTable();
                dtrollback = objMaster.GetData(sqlStmt);

                // One row or fewer means nothing but the placeholder matched, so the same query
                // with the same WhereCondition is retried on PARAMETER_MAS. For example, a
                // condition that matches no TYPE_MAS rows returns 1 row here, and the second
                // table's result is returned instead, even if that too is only the placeholder.
                if (dtrollback.Rows.Count <= 1)
                {
                    sqlStmt = "SELECT -1 AS SRNO,'<-----SELECT----->' AS PARAMETER ,'<-----SELECT----->' AS DESCRIPTION  FROM PARAMETER_MAS UNION  SELECT SRNO,PARAMETER,DESCRIPTION  FROM  PARAMETER_MAS " +
                         " WHERE 1=1  " + WhereCondition;

                    dtrollback = new DataTable();
                    dtrollback = objMaster.GetData(sqlStmt);
                }




                return dtrollback;
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                objMaster.CloseCon();

            }
        }

        public DataTable Gettype_mas(string WebsiteName, string WhereCondition)
        {
            PribevioSqlDB objMaster = new PribevioSqlDB();
            try
            {
                string sqlStmt = string.Empty;
                // Unlike the other readers, this text has no WHERE 1=1, so WhereCondition must
                // bring its own WHERE keyword or be empty. SHOW_TO_USER and STATUS are turned into
                // display text: '1' gives ACTIVE and any other value gives D-ACTIVE.
                sqlStmt = "SELECT  SRNO,PARAMETER,DESCRIPTION,ORDER_NO, CASE WHEN SHOW_TO_USER='1' THEN 'ACTIVE' ELSE 'D-ACTIVE' END AS SHOW_TO_USER," +
                          "CASE WHEN STATUS='1' THEN 'ACTIVE' ELSE 'D-ACTIVE' END AS STATUS FROM TYPE_MAS" + WhereCondition;
                DataTable dt1 = new DataTable();
                dt1 = objMaster.GetData(sqlStmt);
                return dt1;

            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                objMaster.CloseCon();
            }

        }



        /// <summary>
        /// WebsiteName is not used. Returns an empty string on success or the exception message on
        /// failure, so callers check the string rather than catch an exception.
        /// </summary>
        public string PopulateRecord(string WebsiteName)
        {
            String ErrorMsg = string.Empty;

            PribevioSqlDB objsql = new PribevioSqlDB();
            try
            {
                objsql.Prepare("SP_TYPE_MAS", CType.StoredProcedure);
                objsql.AddCmdParameter("@SRNO", DType.Int, Srno, ParaDirection.In, false);
                // Only the two text properties pass through objsql.ValidString before binding; the
                // integer properties are bound as they are.
                objsql.AddCmdParameter("@PARAMETER", DType.Varchar, objsql.ValidString(Parameter), ParaDirection.In, false);
                objsql.AddCmdParameter("@DESCRIPTION", DType.Varchar, objsql.ValidString(Description), ParaDirection.In, false);
                objsql.AddCmdParameter("@ORDER_NO", DType.Int, OrderNo, ParaDirection.In, false);
                objsql.AddCmdParameter("@SHOW_TO_USER", DType.Int, ShowToUser, ParaDirection.In, false);
                objsql.AddCmdParameter("@STATUS", DType.Int, Status, ParaDirection.In, false);
                objsql.AddCmdParameter("@TRANS_TYPE", DType.Int, TransType, ParaDirection.In, false);

                objsql.ExecuteCommand();

            }
            catch (Exception ex)
            {
                ErrorMsg = ex.Message;
            }
            finally
            {
                objsql.CloseCon();
            }
            return ErrorMsg;
        }



    }
}
