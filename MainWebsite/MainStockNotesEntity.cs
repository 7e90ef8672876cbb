/*
 * Holds one STOCK_NOTES row's values in properties and offers two database operations on that
 * table. Getstock_notes runs a SELECT filtered by caller-supplied text and returns the rows as a
 * DataTable. PopulateRecord sends the current property values to the SP_STOCK_NOTES procedure and
 * returns a status string. Each method creates its own PribevioSqlDB and closes it in a finally
 * block, so no connection is shared between calls.
 */
using System;
using System.Data;

namespace MainWebsite
{
    public class MainStockNotesEntity
    {
        #region Private Variables

        private int _Srno;
        private int _StockId;
        private string _Note;
        private int _UserId;
        private DateTime _TransDate;
        /// <summary>
        /// Read by PopulateRecord: 0, 1 and 2 give the inserted, updated and deleted messages, and
        /// any other value gives an empty string on success.
        /// </summary>
        private int _TransType;

        #endregion

        #region Public Properites

        public int Srno
        {
            get { return _Srno; }
            set { _Srno = value; }
        }

        public int StockId
        {
            get { return _StockId; }
            set { _StockId = value; }
        }

        public string Note
        {
            get { return _Note; }
            set { _Note = value; }
        }

        public int UserId
        {
            get { return _UserId; }
            set { _UserId = value; }
        }

        public DateTime TransDate
        {
            get { return _TransDate; }
            set { _TransDate = value; }
        }

        public int TransType
        {
            get { return _TransType; }
            set { _TransType = value; }
        }

        #endregion

        #region Public Function

        /// <summary>
        /// WhereCondition is appended right after "WHERE 1=1 ", so it must begin with AND, e.g.
        /// "AND STOCK_ID = 5"; an empty string returns every row.
        /// </summary>
        public DataTable Getstock_notes(string WebsiteName, string WhereCondition)
        {

            PribevioSqlDB MyDB = new PribevioSqlDB();
            try
            {
                string Sql = string.Empty;
                Sql = "SELECT * FROM STOCK_NOTES WHERE 1=1 " + WhereCondition;
                DataTable dt = new DataTable();
                dt = MyDB.GetData(Sql);
                return dt;
            }

            catch (Exception)
            {
                throw;
            }

            finally
            {
                // Runs on both paths, so the connection is closed even when GetData throws.
                MyDB.CloseCon();

            }
        }

        public string PopulateRecord(string WebsiteName)
        {
            string msg = string.Empty;
            PribevioSqlDB MyDB = new PribevioSqlDB();
            try
            {
                // The properties are read here, so every one passed below must be set before the
                // call.
                MyDB.Prepare("SP_STOCK_NOTES", CType.StoredProcedure);
                MyDB.AddCmdParameter("@SRNO", DType.BigInt, Srno, ParaDirection.In, false);
                MyDB.AddCmdParameter("@STOCK_ID", DType.BigInt, StockId, ParaDirection.In, false);
                MyDB.AddCmdParameter("@NOTE", DType.Varchar, Note, ParaDirection.In, false);
                MyDB.AddCmdParameter("@USER_ID", DType.BigInt, UserId, ParaDirection.In, false);
                MyDB.AddCmdParameter("@TRANS_TYPE", DType.Int, TransType, ParaDirection.In, false);

                MyDB.ExecuteCommand();

                // The message follows TransType alone, not the number of rows the procedure
                // affected.
                if (TransType == 0)
                {
                    msg = "Record Suceessfully Inserted.";
                }
                else if (TransType == 1)
                {
                    msg = "Record Suceessfully Updated.";
                }
                else if (TransType == 2)
                {
                    msg = "Record Suceessfully Deleted.";
                }
            }

            catch (Exception ex)
            {
                // Errors are not rethrown; the caller gets the exception text in place of a
                // success message and must tell the two apart by content.
                msg = ex.Message;
            }

            finally
            {
                MyDB.CloseCon();

            }
            return msg;
        }

        #endregion


    }
}
