/*
 * Carries one TERMS_MAS record in its properties and moves such records between the page and the
 * database. To save, the caller sets all five properties and calls PopulateRecord, which passes
 * them to the SP_TERMS_MAS stored procedure in one call, with TransType as an ordinary input. The
 * two readers build plain SELECT text on TERMS_MAS and return the table that GetData produces.
 * Every method creates its own PribevioSqlDB and closes it in finally, so no connection is shared
 * between calls.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;

namespace MainWebsite
{
    public class MainTermsMasEntity
    {
        private int _SrNo;
        public int SrNo
        {
            get { return _SrNo; }
            set { _SrNo = value; }
        }



        private string _Terms;
        public string Terms
        {
            get { return _Terms; }
            set { _Terms = value; }
        }


        private string _Narration;
        public string Narration
        {
            get { return _Narration; }
            set { _Narration = value; }
        }

        private int _Days;
        public int Days
        {
            get { return _Days; }
            set { _Days = value; }
        }

        private int _TransType;
        public int TransType
        {
            get { return _TransType; }
            set { _TransType = value; }
        }




        /// <summary>
        /// WebsiteName is not used. On success the result is always an empty string. A database
        /// error is rethrown unchanged after the connection is closed, so callers learn of a
        /// failure only through the exception.
        /// </summary>
        public string PopulateRecord(string WebsiteName)
        {

            PribevioSqlDB db = new PribevioSqlDB();
            try
            {


                db.Prepare("SP_TERMS_MAS", CType.StoredProcedure);
                db.AddCmdParameter("@SRNO", DType.Int, SrNo, ParaDirection.In, false);
                db.AddCmdParameter("@TERMS", DType.Varchar, Terms, ParaDirection.In, false);
                db.AddCmdParameter("@NARRATION", DType.Varchar, Narration, ParaDirection.In, false);
                db.AddCmdParameter("@DAYS", DType.Int, Days, ParaDirection.In, false);
                db.AddCmdParameter("@TRANS_TYPE", DType.Int, TransType, ParaDirection.In, false);
                db.ExecuteCommand();
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                db.CloseCon();
            }

            return "";
        }



        public DataTable GetTermsMas(string FieldNames, string WhereCondition)
        {
            PribevioSqlDB objMaster = new PribevioSqlDB();
            try
            {
                string sqlStmt = string.Empty;


                // WhereCondition is appended straight after "WHERE 1=1", so it must be empty or
                // begin with a space and AND. For example, FieldNames "SRNO,TERMS" with " AND
                // DAYS>30" yields SELECT SRNO,TERMS FROM TERMS_MAS WHERE 1=1 AND DAYS>30.
                sqlStmt = "SELECT " + FieldNames + " FROM TERMS_MAS WHERE 1=1" + WhereCondition;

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


        public DataTable GetAllTermsMas(string WhereCondition)
        {
            PribevioSqlDB objMaster = new PribevioSqlDB();
            try
            {
                string sqlStmt = string.Empty;


                // Same as GetTermsMas, but always returns every column; WhereCondition follows the
                // same rule.
                sqlStmt = "SELECT * FROM TERMS_MAS WHERE 1=1" + WhereCondition;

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










    }
}
