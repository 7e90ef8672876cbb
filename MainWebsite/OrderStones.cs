/*
 * Holds one ORDER_STONE row in properties and reads or writes that table through PribevioSqlDB.
 * The two read methods return DataTables from SQL built by appending a caller-supplied condition.
 * PopulateRecord sends the current property values to the SP_ORDER_STONE stored procedure, and
 * TransType chooses the message it returns. Each method creates its own PribevioSqlDB and closes
 * it in finally, so no connection outlives a call.
 */
using System;
using System.Web;
using System.Data;

namespace MainWebsite
{
    public class OrderStones
    {
        #region Properties
        private int _Srno;
        public int Srno
        {
            get { return _Srno; }
            set { _Srno = value; }
        }

        private int _StockId;
        public int StockId
        {
            get { return _StockId; }
            set { _StockId = value; }
        }

        private int _UserId;
        public int UserId
        {
            get { return _UserId; }
            set { _UserId = value; }
        }

        private string _OrderType;
        public string OrderType
        {
            get { return _OrderType; }
            set { _OrderType = value; }
        }

        private int _OrderNo;
        public int OrderNo
        {
            get { return _OrderNo; }
            set { _OrderNo = value; }
        }

        private DateTime _TransDate;
        public DateTime TransDate
        {
            get { return _TransDate; }
            set { _TransDate = value; }
        }
         
        /// <summary>
        /// Passed to the stored procedure, and PopulateRecord maps 0, 1 and 2 to the inserted,
        /// updated and deleted messages.
        /// </summary>
        private int _TransType;
        public int TransType
        {
            get { return _TransType; }
            set { _TransType = value; }
        }
         
        /// <summary>
        /// Kept as text but parsed with Int32.Parse in PopulateRecord, so HoldHour and HoldMinute
        /// must both hold whole numbers before that call.
        /// </summary>
        private string _HoldHour;
        public string HoldHour
        {
            get { return _HoldHour; }
            set { _HoldHour = value; }
        }

        private string _HoldMinute;
        public string HoldMinute
        {
            get { return _HoldMinute; }
            set { _HoldMinute = value; }
        }

        #endregion

        #region public functions
        public DataTable Getorder_stone(string WhereCondition, string WebSite)
        {
            PribevioSqlDB GFD = new PribevioSqlDB();
            try
            {
                string SelectQuery = string.Empty;
                // The fixed WHERE 1=1 lets WhereCondition be empty, which returns every row, or
                // start with AND, as in " AND USER_ID = 5".
                SelectQuery = "SELECT * FROM ORDER_STONE WHERE 1=1 " + WhereCondition;

                return GFD.GetData(SelectQuery);


            }
            catch (Exception)
            {
                throw;
            }
            finally { GFD.CloseCon(); }
        }

        public DataTable GetFinalOrder_stone(string WhereCondition, string WebSite)
        {
            PribevioSqlDB GFD = new PribevioSqlDB();
            try
            {
                string SelectQuery = string.Empty;
                // The text lists both tables with no join, so only WhereCondition pairs orders
                // with users; an empty condition matches every order with every user. Style 105
                // formats TRANS_DATE as dd-mm-yyyy.
                SelectQuery = "SELECT OS.SRNO, OS.STOCK_ID,OS.ORDER_NO AS INVOICE_NO,CONVERT(VARCHAR(50),OS.TRANS_DATE,105) AS DATE,U.USER_NAME AS NAME,U.COUNTRY AS LOCATION FROM ORDER_STONE OS,USER_MAS U WHERE  1=1  " + WhereCondition;

                return GFD.GetData(SelectQuery);


            }
            catch (Exception)
            {
                throw;
            }
            finally { GFD.CloseCon(); }
        }


        public String PopulateRecord(String WebSite)
        {
            String retval = String.Empty;
            PribevioSqlDB GFD = new PribevioSqlDB();
            try
            {
                GFD.Prepare("SP_ORDER_STONE", CType.StoredProcedure);
                GFD.AddCmdParameter("@SRNO"       , DType.Int    , Srno     , ParaDirection.In, false);
                GFD.AddCmdParameter("@STOCK_ID"   , DType.Int    , StockId  , ParaDirection.In, false);
                GFD.AddCmdParameter("@USER_ID"    , DType.Int    , UserId   , ParaDirection.In, false);
                GFD.AddCmdParameter("@ORDER_NO"   , DType.Int    , OrderNo  , ParaDirection.In, false);
                GFD.AddCmdParameter("@ORDER_TYPE" , DType.Varchar, GFD.ValidString(OrderType)    , ParaDirection.In, false);
                // Int32.Parse throws on null or non-numeric text, so ExecuteCommand is never
                // reached, and the catch below returns the exception text instead.
                GFD.AddCmdParameter("@HOLD_HOUR"  , DType.Int    , Int32.Parse(HoldHour), ParaDirection.In, false);
                GFD.AddCmdParameter("@HOLD_MINUTE", DType.Int    , Int32.Parse(HoldMinute), ParaDirection.In, false);
                GFD.AddCmdParameter("@TRANS_TYPE" , DType.Int    , TransType, ParaDirection.In, false);
                GFD.ExecuteCommand();
                // Reached only after ExecuteCommand returns. A TransType outside 0 to 2 still runs
                // the procedure but leaves retval empty.
                if (TransType == 0)
                {
                    retval = "Record Suceessfully Inserted.";
                }
                else if (TransType == 1)
                {
                    retval = "Record Suceessfully Updated.";
                }
                else if (TransType == 2)
                {
                    retval = "Record Suceessfully Deleted.";
                }

            }
            catch (Exception ex)
            {
                // Failures come back as exception text, so a caller can tell the outcome only by
                // comparing the result with the success strings.
                retval = ex.Message;
            }
            finally
            {
                GFD.CloseCon();
            }

            return retval;
        }

        #endregion
    }
}
