/*
 * Holds one upload-history entry as properties and reads, writes and deletes upload-history
 * records. PopulateRecord sends all properties to one stored procedure and lets TransType choose
 * insert, update or delete. GetUploadHistory reads a filtered view, and DeleteRecord removes rows
 * by serial number. Each method creates its own database object and closes the connection in
 * finally.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using MainWebsite;
namespace MainWebsite
{
    public class UploadStones
    {
        public enum TranType { Insert = 0, Update = 1, Delete = 2 }
        #region Variable Declaration

        long _SrNo;
        long _UploadedStones;
        long _TotalStones;
        DateTime _UploadDate;
        int _UploadBy;
        string _UploadType;
        string _Description;

        string _Local_Date;

        int _TransType;

        #endregion

        #region Properties-Public
        public long SrNo
        {
            get
            {
                return _SrNo;
            }
            set
            {
                _SrNo = value;
            }
        }

        public long UploadedStones
        {
            get
            {
                return _UploadedStones;
            }
            set
            {
                _UploadedStones = value;
            }
        }

        public long TotalStones
        {
            get
            {
                return _TotalStones;
            }
            set
            {
                _TotalStones = value;
            }
        }

        public DateTime UploadDate
        {
            get
            {
                return _UploadDate;
            }
            set
            {
                _UploadDate = value;
            }
        }

        public int UploadBy
        {
            get
            {
                return _UploadBy;
            }
            set
            {
                _UploadBy = value;
            }
        }

        public string UploadType
        {
            get
            {
                return _UploadType;
            }
            set
            {
                _UploadType = value;
            }
        }

        public string Description
        {
            get
            {
                return _Description;
            }
            set
            {
                _Description = value;
            }
        }

        /// <summary>
        /// Local_Date is kept as text and passed to the procedure as a Varchar without parsing.
        /// </summary>
        public string Local_Date
        {
            get
            {
                return this._Local_Date;
            }
            set
            {
                this._Local_Date = value;
            }
        }
        public int TransType
        {
            get
            {
                return this._TransType;
            }
            set
            {
                this._TransType = value;
            }
        }

        #endregion

        #region Methods-Public

        /// <summary>
        /// WhereCondition is appended after "WHERE 1=1", so it must be empty or start with AND,
        /// e.g. " AND TYPE='X'". Query errors are rethrown after the connection is closed.
        /// </summary>
        public DataTable GetUploadHistory(string WhereCondition, string WebSite)
        {
            PribevioSqlDB DB = new PribevioSqlDB();
            try
            {
                string SQLString = string.Empty;

                SQLString = "SELECT SRNO,TYPE,UPLOADED_STONES,TOTAL_STONES,UPLOAD_DATE,UPLOADED_BY FROM VIEW_UPLOAD_HISTORY" + " WHERE 1=1 " + WhereCondition;
                return DB.GetData(SQLString);

            }
            catch (Exception ex)
            {
                throw;
            }
            finally
            {

                DB.CloseCon();
            }

        }

        /// <summary>
        /// Returns a status message instead of throwing. It gives a confirmation for TransType 0, 1
        /// or 2, an empty string for any other value, or the exception message on failure. Callers
        /// must therefore tell success from error by the text.
        /// </summary>
        public string PopulateRecord(string WebSite)
        {
            PribevioSqlDB MyPribevioDB = new PribevioSqlDB();
            string RetvalTrue = string.Empty;
            try
            {
                // Every property is bound on every call whatever TransType is, so unset ones are
                // sent as their defaults (0 or null).
                MyPribevioDB.Prepare("SP_UPLOAD_HISTORY", CType.StoredProcedure);

                MyPribevioDB.AddCmdParameter("@SRNO", DType.Int, SrNo, ParaDirection.In, false);
                MyPribevioDB.AddCmdParameter("@UPLOADED_STONES", DType.BigInt, UploadedStones, ParaDirection.In, false);
                MyPribevioDB.AddCmdParameter("@TOTAL_STONE", DType.BigInt, TotalStones, ParaDirection.In, false);
                MyPribevioDB.AddCmdParameter("@UPLOAD_BY", DType.Int, UploadBy, ParaDirection.In, false);
                MyPribevioDB.AddCmdParameter("@TYPE", DType.Varchar, UploadType, ParaDirection.In, false);
                MyPribevioDB.AddCmdParameter("@DESCRIPTION", DType.Varchar, Description, ParaDirection.In, false);
                MyPribevioDB.AddCmdParameter("@LOCAL_DATE", DType.Varchar, Local_Date, ParaDirection.In, false);
                MyPribevioDB.AddCmdParameter("@TRANS_TYPE", DType.Int, TransType, ParaDirection.In, false);
                MyPribevioDB.ExecuteCommand();

                if (TransType == (int)TranType.Insert)
                {
                    RetvalTrue = "Record Suceessfully Inserted.";
                }
                else if (TransType == (int)TranType.Update)
                {
                    RetvalTrue = "Record Suceessfully Updated.";
                }
                else if (TransType == (int)TranType.Delete)
                {
                    RetvalTrue = "Record Suceessfully Deleted.";
                }
                return RetvalTrue;

            }
            catch (Exception ex)
            {
                return ex.Message;
            }
            finally
            {
                MyPribevioDB.CloseCon();
            }

        }

        /// <summary>
        /// The SrNo parameter hides the SrNo property, so only the argument is used.
        /// </summary>
        public string DeleteRecord(string SrNo, string WebSite)
        {
            PribevioSqlDB MySqlDb = new PribevioSqlDB();
            try
            {
                string SQLString = string.Empty;

                // Splits on commas, trims, and keeps only entries that parse as long. For example,
                // "12, 7,abc" becomes "12,7". Null input, or input with no valid entry, leaves an
                // empty IN () list.
                string SafeSrNo = string.Join(",", (SrNo ?? string.Empty).Split(',').Select(s => s.Trim()).Where(s => { long n; return long.TryParse(s, out n); }));
                SQLString = "DELETE  FROM UPLOAD_HISTORY" + " WHERE SRNO  IN (" + SafeSrNo + ") ";
                MySqlDb.ExecuteQuary(SQLString);

            }
            catch (Exception ex)
            {
                return ex.Message;
            }
            finally
            {
                MySqlDb.CloseCon();
            }

            // Reached only when no exception occurred. The number of rows deleted is not checked,
            // so zero matches still reports success.
            return "Record Successfully Deleted.";
        }

        #endregion
    }
}
