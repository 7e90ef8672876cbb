/*
 * Runs order, hold, buy and confirm operations for stones against the database. Each method
 * creates its own PribevioSqlDB, then either runs a SELECT built from a caller-supplied filter or
 * prepares a stored procedure with input parameters, executes it, and closes the connection in a
 * finally block. PopulateRecord and PopulateBuyRecord read the instance properties as parameters,
 * so callers must set those properties first; the other methods take their values as arguments.
 * The hold path also checks stock stage and location, calls an external service and sends
 * notification mail before running its procedure. A failure comes back as a message string, a null
 * table or a rethrown exception, depending on the method.
 */
using System;
using System.Data;
using Newtonsoft.Json;
using MainWebsite.Page_Class;
using MainWebsite.WebLib;

namespace MainWebsite
{
    /// <summary>
    /// Holds one order-stone record's values as properties; an instance is both the data carrier
    /// and the object the database methods below are called on.
    /// </summary>
    public class MainOrderStoneEntity
    {
        #region Private Variables

        private int _Srno;
        private string _PacketNo;
        private int _UserId;
        private string _OrderType;
        private int _OrderNo;
        private DateTime _TransDate;
        /// <summary>
        /// Picks the success text after a save: 0, 1 and 2 give the inserted, updated and deleted
        /// messages, and PopulateBuyRecord also treats 10 as "return the procedure's own message".
        /// </summary>
        private int _TransType;
        private string _Narration;
        private double? _DiscPer;
        private double? _Rate;
        private double? _NetRate;
        private double? _NetValue;
        private DateTime? _EndDate;
        private DateTime? _localDate;
        private DateTime? _cancelDate;
        private string _cancelType;
        private string _Hold_Duration;

        #endregion

        #region Public Properites

        public int Srno
        {
            get { return _Srno; }
            set { _Srno = value; }
        }

        public string PacketNo
        {
            get { return _PacketNo; }
            set { _PacketNo = value; }
        }

        public int UserId
        {
            get { return _UserId; }
            set { _UserId = value; }
        }

        public string OrderType
        {
            get { return _OrderType; }
            set { _OrderType = value; }
        }

        public int OrderNo
        {
            get { return _OrderNo; }
            set { _OrderNo = value; }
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

        public string Narration
        {
            get { return _Narration; }
            set { _Narration = value; }
        }


        public double? DiscPer
        {
            get { return _DiscPer; }
            set { _DiscPer = value; }
        }


        public double? Rate
        {
            get { return _Rate; }
            set { _Rate = value; }
        }


        public double? NetRate
        {
            get { return _NetRate; }
            set { _NetRate = value; }
        }


        public double? NetValue
        {
            get { return _NetValue; }
            set { _NetValue = value; }
        }

        public DateTime? EndDate
        {
            get { return _EndDate; }
            set { _EndDate = value; }
        }

        public DateTime? localDate
        {
            get { return _localDate; }
            set { _localDate = value; }
        }

        public DateTime? cancelDate
        {
            get { return _cancelDate; }
            set { _cancelDate = value; }
        }

        public string cancelType
        {
            get { return _cancelType; }
            set { _cancelType = value; }
        }

        public string HoldDuration
        {
            get { return _Hold_Duration; }
            set { _Hold_Duration = value; }
        }

        #endregion

        #region Public Function

        /// <summary>
        /// Get Order Stone
        /// </summary>
        public DataTable Getorder_stone(string WebsiteName, string WhereCondition)
        {

            PribevioSqlDB MyDB = new PribevioSqlDB();
            // The catch below only rethrows, so errors reach the caller unchanged while the
            // finally still closes the connection.
            try
            {
                string Sql = string.Empty;
                // The 1=1 base lets WhereCondition be appended as it is when it begins with AND;
                // an empty condition returns every ORDER_STONE row.
                Sql = "SELECT * FROM ORDER_STONE WHERE 1=1 " + WhereCondition;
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
                MyDB.CloseCon();

            }
        }

        /// <summary>
        /// Returns order rows shaped for display, with the ordering user's name and country
        /// attached, using the same 1=1 filter convention as Getorder_stone.
        /// </summary>
        public DataTable GetFinalOrder_stone(string WebsiteName, string WhereCondition)
        {

            PribevioSqlDB MyDB = new PribevioSqlDB();
            try
            {
                string Sql = string.Empty;
                // Both tables are listed without a join predicate, so WhereCondition must relate
                // OS to U, or every order row is paired with every user row. Style 105 renders
                // TRANS_DATE as dd-mm-yyyy text, and ORDER_NO is exposed as INVOICE_NO.
                Sql = "SELECT OS.SRNO,OS.ORDER_NO AS INVOICE_NO,CONVERT(VARCHAR(50),OS.TRANS_DATE,105) AS DATE,U.USER_NAME AS NAME,U.COUNTRY AS LOCATION FROM ORDER_STONE OS,USER_MAS U WHERE  1=1  " + WhereCondition;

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
                MyDB.CloseCon();

            }
        }

        /// <summary>
        /// Populate Record For OrderStone
        /// </summary>
        public string PopulateRecord()
        {

            // Returns a status string rather than throwing: a success text chosen by TransType,
            // the exception message on failure, or an empty string when TransType is not 0, 1 or
            // 2.
            string msg = string.Empty;
            PribevioSqlDB MyDB = new PribevioSqlDB();
            try
            {
                MyDB.Prepare("SP_ORDER_STONE", CType.StoredProcedure);
                // Every value comes from the instance properties, so they must be set before the
                // call; unassigned ints are sent as 0 and unassigned strings as null.
                MyDB.AddCmdParameter("@SRNO", DType.Int, Srno, ParaDirection.In, false);
                MyDB.AddCmdParameter("@PACKET_NO", DType.Varchar, PacketNo, ParaDirection.In, false);
                MyDB.AddCmdParameter("@USER_ID", DType.Int, UserId, ParaDirection.In, false);
                MyDB.AddCmdParameter("@ORDER_NO", DType.Int, OrderNo, ParaDirection.In, false);
                // OrderType is the only value passed through ValidString before binding.
                MyDB.AddCmdParameter("@ORDER_TYPE", DType.Varchar, MyDB.ValidString( OrderType), ParaDirection.In, false);
                MyDB.AddCmdParameter("@TRANS_TYPE", DType.Int, TransType, ParaDirection.In, false);
                MyDB.AddCmdParameter("@NARRATION", DType.Varchar, Narration, ParaDirection.In, false);

                MyDB.AddCmdParameter("@DISC_PER", DType.Double, Convert.ToDouble(DiscPer), ParaDirection.In, false);
                MyDB.AddCmdParameter("@RATE", DType.Double, Convert.ToDouble(Rate), ParaDirection.In, false);
                MyDB.AddCmdParameter("@NET_RATE", DType.Double, Convert.ToDouble(NetRate), ParaDirection.In, false);
                MyDB.AddCmdParameter("@NET_VALUE", DType.Double, Convert.ToDouble(NetValue), ParaDirection.In, false);

                if (EndDate == null) MyDB.AddCmdParameter("@END_DATE", DType.DateTime, System.DBNull.Value, ParaDirection.In, false);
                else MyDB.AddCmdParameter("@END_DATE", DType.DateTime, EndDate, ParaDirection.In, false);
                MyDB.AddCmdParameter("@HOLD_DURATION", DType.Varchar, HoldDuration, ParaDirection.In, false);

                // The success message is chosen only after ExecuteCommand returns, so a failed
                // execute skips it and lands in the catch.
                MyDB.ExecuteCommand();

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
                // Any failure, from Prepare, binding or execution, is reported only as ex.Message
                // text; the caller can tell it apart from success only by comparing strings.
                msg = ex.Message;
            }

            finally
            {
                MyDB.CloseCon();

            }
            return msg;
        }
        
        /// <summary>
        /// Populate Hold Stone Record
        /// </summary>
        public string PopulateHoldStoneRecord(string PacketNo, string HoldDuration, string Narration, string UserId, string HoldType,string PartyName="",int PartySeq=0)
        {
            // Starts empty. On success it becomes four pipe-separated fields from SP_HOLD_STONE;
            // on any exception it becomes the exception text. The PacketNo, HoldDuration,
            // Narration and UserId parameters hide the same-named properties throughout this
            // method.
            string myErrMsg = string.Empty;
            // Splitting the empty string yields a one-element array, so the merge step after
            // SP_HOLD_STONE is skipped unless the service reply replaces this array.
            string[] myResult = myErrMsg.Split(',');
            PribevioSqlDB MyDB = new PribevioSqlDB();

            try
            {
                // Converting through Int64 makes a non-numeric UserId throw before any SQL is
                // built; the catch then returns that exception's message.
                string mySafeUserId = Convert.ToString(Convert.ToInt64(UserId));

                // Turns the comma-separated PacketNo into a quoted IN list: quotes are doubled
                // first, then each comma becomes ','. For "P1,P2" the clause reads IN('P1','P2').
                DataTable lDataTable = MyDB.GetData("SELECT PACKET_NO,REPORT_NO,INT_STAGE,LOCATION FROM STOCK WHERE PACKET_NO IN('" + PacketNo.Replace("'", "''").Replace(",", "','") + "')");
                // The acting user's DISPLAY_NAME becomes the last argument of the service call.
                string myLotOutEmail = Convert.ToString(MyDB.ExecuteMyScalar("SELECT DISPLAY_NAME FROM USER_MAS WITH (NOLOCK) WHERE USER_ID = " + mySafeUserId + ""));

                // Counts stock rows that qualify for the service: a recognised HoldType, INT_STAGE
                // of E, C or S, and a LOCATION spelt as one of the four Hong Kong or USA variants.
                int ChkLocationCount = 0;
                string myNarration = Narration;
                string strHKReport = "";
                string strHKPacket = "";
                string strUSReport = "";
                string strUSPacket = "";
                string myEmailType = "";

                // Defaults to the caller's party name; the loop replaces it for some hold types
                // when a qualifying row is found.
                string myPartyName = PartyName;
                string myEmpName = "";

                // When no stock rows match, the service and mail steps are skipped and only
                // SP_HOLD_STONE runs.
                if (lDataTable.Rows.Count>0)
                {
                    for (int i = 0; i < lDataTable.Rows.Count; i++)
                    {
                        // For B, J, DBJ, TCO and RAR, a qualifying row sets the mail type to Memo
                        // and replaces the party name with a fixed value for that type; the value
                        // depends only on HoldType, so repeated matches write the same thing.
                        if (HoldType == "B")
                        {
                            if ((lDataTable.Rows[i]["INT_STAGE"].ToString() == "E" || lDataTable.Rows[i]["INT_STAGE"].ToString() == "C" || lDataTable.Rows[i]["INT_STAGE"].ToString() == "S"))
                            {
                                if (lDataTable.Rows[i]["LOCATION"].ToString() == "HONGKONG" || lDataTable.Rows[i]["LOCATION"].ToString() == "HONG KONG" || lDataTable.Rows[i]["LOCATION"].ToString() == "U.S.A." || lDataTable.Rows[i]["LOCATION"].ToString() == "USA")
                                {
                                    myEmailType = "Memo";
                                    myPartyName = "Northwind Retail";
                                }
                            }
                        }
                        if (HoldType == "J")
                        {
                            if ((lDataTable.Rows[i]["INT_STAGE"].ToString() == "E" || lDataTable.Rows[i]["INT_STAGE"].ToString() == "C" || lDataTable.Rows[i]["INT_STAGE"].ToString() == "S"))
                            {
                                if (lDataTable.Rows[i]["LOCATION"].ToString() == "HONGKONG" || lDataTable.Rows[i]["LOCATION"].ToString() == "HONG KONG" || lDataTable.Rows[i]["LOCATION"].ToString() == "U.S.A." || lDataTable.Rows[i]["LOCATION"].ToString() == "USA")
                                {
                                    myEmailType = "Memo";
                                    myPartyName = "Contoso Store";
                                }
                            }
                        }
                        if (HoldType == "DBJ")
                        {
                            if ((lDataTable.Rows[i]["INT_STAGE"].ToString() == "E" || lDataTable.Rows[i]["INT_STAGE"].ToString() == "C" || lDataTable.Rows[i]["INT_STAGE"].ToString() == "S"))
                            {
                                if (lDataTable.Rows[i]["LOCATION"].ToString() == "HONGKONG" || lDataTable.Rows[i]["LOCATION"].ToString() == "HONG KONG" || lDataTable.Rows[i]["LOCATION"].ToString() == "U.S.A." || lDataTable.Rows[i]["LOCATION"].ToString() == "USA")
                                {
                                    myEmailType = "Memo";
                                    myPartyName = "Fabrikam Inc.";
                                }
                            }
                        }
                        if (HoldType == "TCO")
                        {
                            if ((lDataTable.Rows[i]["INT_STAGE"].ToString() == "E" || lDataTable.Rows[i]["INT_STAGE"].ToString() == "C" || lDataTable.Rows[i]["INT_STAGE"].ToString() == "S"))
                            {
                                if (lDataTable.Rows[i]["LOCATION"].ToString() == "HONGKONG" || lDataTable.Rows[i]["LOCATION"].ToString() == "HONG KONG" || lDataTable.Rows[i]["LOCATION"].ToString() == "U.S.A." || lDataTable.Rows[i]["LOCATION"].ToString() == "USA")
                                {
                                    myEmailType = "Memo";
                                    myPartyName = "Tailspin Trading";
                                }
                            }
                        }
                        if (HoldType == "RAR")
                        {
                            if ((lDataTable.Rows[i]["INT_STAGE"].ToString() == "E" || lDataTable.Rows[i]["INT_STAGE"].ToString() == "C" || lDataTable.Rows[i]["INT_STAGE"].ToString() == "S"))
                            {
                                if (lDataTable.Rows[i]["LOCATION"].ToString() == "HONGKONG" || lDataTable.Rows[i]["LOCATION"].ToString() == "HONG KONG" || lDataTable.Rows[i]["LOCATION"].ToString() == "U.S.A." || lDataTable.Rows[i]["LOCATION"].ToString() == "USA")
                                {
                                    myEmailType = "Memo";
                                    myPartyName = "Litware Shop";
                                }
                            }
                        }
                        // SM marks the mail as Memo but keeps the caller's party name.
                        if (HoldType == "SM")
                        {
                            if ((lDataTable.Rows[i]["INT_STAGE"].ToString() == "E" || lDataTable.Rows[i]["INT_STAGE"].ToString() == "C" || lDataTable.Rows[i]["INT_STAGE"].ToString() == "S"))
                            {
                                if (lDataTable.Rows[i]["LOCATION"].ToString() == "HONGKONG" || lDataTable.Rows[i]["LOCATION"].ToString() == "HONG KONG" || lDataTable.Rows[i]["LOCATION"].ToString() == "U.S.A." || lDataTable.Rows[i]["LOCATION"].ToString() == "USA")
                                {
                                    myEmailType = "Memo";
                                }
                            }
                        }
                        // EH, SH and CH mark the mail as Hold and leave the party name untouched.
                        if ((HoldType == "EH" || HoldType == "SH" || HoldType == "CH"))
                        {
                            if ((lDataTable.Rows[i]["INT_STAGE"].ToString() == "E" || lDataTable.Rows[i]["INT_STAGE"].ToString() == "C" || lDataTable.Rows[i]["INT_STAGE"].ToString() == "S"))
                            {
                                if (lDataTable.Rows[i]["LOCATION"].ToString() == "HONGKONG" || lDataTable.Rows[i]["LOCATION"].ToString() == "HONG KONG" || lDataTable.Rows[i]["LOCATION"].ToString() == "U.S.A." || lDataTable.Rows[i]["LOCATION"].ToString() == "USA")
                                {
                                    myEmailType = "Hold";
                                }
                            }
                        }
                        // This list is the union of the branches above; any other HoldType leaves
                        // the count at 0, so the service is never called for it.
                        if ((HoldType == "EH" || HoldType == "SH" || HoldType == "CH" || HoldType == "B" || HoldType == "J" || HoldType == "DBJ" || HoldType == "TCO" || HoldType == "RAR" || HoldType == "SM"))
                        {
                            if ((lDataTable.Rows[i]["INT_STAGE"].ToString() == "E" || lDataTable.Rows[i]["INT_STAGE"].ToString() == "C" || lDataTable.Rows[i]["INT_STAGE"].ToString() == "S"))
                            {
                                if (lDataTable.Rows[i]["LOCATION"].ToString() == "HONGKONG" || lDataTable.Rows[i]["LOCATION"].ToString() == "HONG KONG" || lDataTable.Rows[i]["LOCATION"].ToString() == "U.S.A." || lDataTable.Rows[i]["LOCATION"].ToString() == "USA")
                                {
                                    ChkLocationCount = ChkLocationCount + 1;
                                }
                            }
                        }
                    }
                    // One qualifying row is enough to call the service once for the whole PacketNo
                    // list, including packets that did not qualify.
                    if (ChkLocationCount > 0)
                    {
                        // SalesmanName joins FIRST_NAME and LAST_NAME with a space and treats
                        // nulls as empty; if no user row comes back, myEmpName stays empty.
                        DataTable dt = MyDB.GetData("SELECT EMAIL_ID,ISNULL(( SELECT ISNULL(FIRST_NAME,'') + ' '+ ISNULL(LAST_NAME,'') ), '') as SalesmanName " +
                                                            " FROM USER_MAS WHERE USER_ID ="+ mySafeUserId + "");
                        if (dt.Rows.Count > 0)
                        {
                            myEmpName = dt.Rows[0]["SalesmanName"].ToString();
                        }

                        // The third argument packs party name, narration and salesman name into
                        // one comma-joined string; the reply is read as pipe-separated fields.
                        string output = Page_Class.BotswanaServices.BotswanaServicesCall(PacketNo, "HOLD", myPartyName + "," + myNarration + "," + myEmpName, myLotOutEmail);
                        myResult = Convert.ToString(output).Split('|');
                        // An empty reply is replaced by three fields: an empty first field, a
                        // notice naming the packets in the second, and an empty third.
                        if(string.IsNullOrEmpty(output))
                        {
                            myResult = new string[] { "", PacketNo + "- Botswana Service is return null.", "" };
                        }
                        // From here on, the first reply field replaces PacketNo, so the stock
                        // re-query and SP_HOLD_STONE see only the packets the service returned.
                        PacketNo = myResult[0];
                        DataTable dtt = MyDB.GetData("SELECT PACKET_NO,REPORT_NO,INT_STAGE,LOCATION FROM STOCK WHERE PACKET_NO IN('" + PacketNo.Replace("'", "''").Replace(",", "','") + "')");
                        if (dtt.Rows.Count > 0)
                        {
                            
                            for (int i = 0; i < dtt.Rows.Count; i++)
                            {
                                // Sorts the returned packets into a Hong Kong list and a USA list
                                // for separate mails. RAR is absent from this condition, so a RAR
                                // hold calls the service but adds nothing here and sends no mail.
                                if ((HoldType == "EH" || HoldType == "SH" || HoldType == "CH" || HoldType == "B" || HoldType == "J" || HoldType == "DBJ" || HoldType == "TCO" || HoldType == "SM") &&
                                                   (dtt.Rows[i]["INT_STAGE"].ToString() == "E" || dtt.Rows[i]["INT_STAGE"].ToString() == "C" || dtt.Rows[i]["INT_STAGE"].ToString() == "S") &&
                                                    (dtt.Rows[i]["LOCATION"].ToString() == "HONGKONG"
                                                    || dtt.Rows[i]["LOCATION"].ToString() == "HONG KONG")
                                    )
                                {

                                    // A comma is added only once the list is non-empty, giving
                                    // "R1", then "R1,R2".
                                    strHKReport += ((!string.IsNullOrEmpty(strHKReport)) ? "," : "") + dtt.Rows[i]["REPORT_NO"].ToString();
                                    strHKPacket += ((!string.IsNullOrEmpty(strHKPacket)) ? "," : "") + dtt.Rows[i]["PACKET_NO"].ToString();
                                }

                                else if ((HoldType == "EH" || HoldType == "SH" || HoldType == "CH" || HoldType == "B" || HoldType == "J" || HoldType == "DBJ" || HoldType == "TCO" || HoldType == "SM") &&
                                                   (dtt.Rows[i]["INT_STAGE"].ToString() == "E" || dtt.Rows[i]["INT_STAGE"].ToString() == "C" || dtt.Rows[i]["INT_STAGE"].ToString() == "S") &&
                                                    (dtt.Rows[i]["LOCATION"].ToString() == "U.S.A."
                                                    || dtt.Rows[i]["LOCATION"].ToString() == "USA")
                                    )
                                {

                                    strUSReport += ((!string.IsNullOrEmpty(strUSReport)) ? "," : "") + dtt.Rows[i]["REPORT_NO"].ToString();
                                    strUSPacket += ((!string.IsNullOrEmpty(strUSPacket)) ? "," : "") + dtt.Rows[i]["PACKET_NO"].ToString();
                                }
                            }
                        }
                        // Sends one mail per region, each carrying only that region's report and
                        // packet lists plus the mail type set in the first loop.
                        if (strUSPacket != "")
                        {
                            MailContext.SendMailToBotswanaServices(UserId, strUSReport, strUSPacket, myEmpName, myPartyName, myNarration, "USA", "HOLD", myEmailType);
                        }
                        if (strHKPacket != "")
                        {
                            MailContext.SendMailToBotswanaServices(UserId, strHKReport, strHKPacket, myEmpName, myPartyName, myNarration, "HK", "HOLD", myEmailType);
                        }

                    }
                }
                
                // Runs on every call, whether or not the service path was taken, with the possibly
                // replaced PacketNo as the packet list.
                MyDB.Prepare("SP_HOLD_STONE", CType.StoredProcedure);

                MyDB.AddCmdParameter("@PACKET_LIST", DType.Varchar, PacketNo, ParaDirection.In, false);
                MyDB.AddCmdParameter("@HOLD_DURATION", DType.Varchar, HoldDuration, ParaDirection.In, false);
                MyDB.AddCmdParameter("@NARRATION", DType.Varchar, Narration, ParaDirection.In, false);
                MyDB.AddCmdParameter("@USER_ID", DType.Int, UserId, ParaDirection.In, false);
                MyDB.AddCmdParameter("@HOLD_TYPE", DType.Varchar, HoldType, ParaDirection.In, false);
                MyDB.AddCmdParameter("@PARTY_NAME", DType.Varchar, PartyName, ParaDirection.In, false);
                MyDB.AddCmdParameter("@PARTY_SEQ", DType.Int, PartySeq, ParaDirection.In, false);
                
                string[] myResult2;
                // The procedure's result is treated as pipe-separated text.
                var command1 = Convert.ToString(MyDB.ExecuteHoldStoneCommand());
                myResult2 = command1.Split('|');
                // When the service was called and its second field is not empty, that field and
                // the third are appended to the procedure's second field: "OK" with service fields
                // "X" and "Y" becomes "OK,X-Y".
                if (myResult.Length >1)
                {
                    if(myResult[1] !="")
                        myResult2[1] = myResult2[1] + "," + myResult[1]+"-"+ myResult[2];
                }

                // Rebuilds exactly four fields; a procedure result with fewer than four parts
                // throws here, and the catch then returns that exception's text.
                myErrMsg = myResult2[0] + "|" + myResult2[1] + "|" + myResult2[2] + "|" + myResult2[3];
            }

            catch (Exception ex)
            {
                myErrMsg = ex.Message;
            }

            finally
            {
                MyDB.CloseCon();
                // The local reference is cleared after closing; the returned string keeps no link
                // to the database object.
                MyDB = null;
            }
            return myErrMsg;
        }
        
        /// <summary>
        /// Populate Buy Record
        /// </summary>
        public string PopulateBuyRecord(string WebsiteName, string PacketNoArr, string BuyList, string InstructionBy="", string CommentsOrderDet="")
        {
            // As in PopulateRecord, the order header values come from instance properties, while
            // the packet lists and instruction text come from the arguments.
            string msg = string.Empty;
            PribevioSqlDB MyDB = new PribevioSqlDB();
            try
            {
                MyDB.Prepare("SP_BUY_STONE", CType.StoredProcedure);

                MyDB.AddCmdParameter("@ORDER_NO", DType.Int, OrderNo, ParaDirection.In, false);
                MyDB.AddCmdParameter("@USER_ID", DType.Int, UserId, ParaDirection.In, false);
                MyDB.AddCmdParameter("@ORDER_TYPE", DType.Varchar, MyDB.ValidString(OrderType), ParaDirection.In, false);
                MyDB.AddCmdParameter("@NARRATION", DType.Varchar, Narration, ParaDirection.In, false);
                MyDB.AddCmdParameter("@TRANS_TYPE", DType.Int, TransType, ParaDirection.In, false);
                MyDB.AddCmdParameter("@PACKET_LIST", DType.Varchar, PacketNoArr, ParaDirection.In, false);
                MyDB.AddCmdParameter("@BUY_PACKET", DType.Varchar, BuyList, ParaDirection.In, false);
                MyDB.AddCmdParameter("@INSTRUCTION_BY", DType.Varchar, InstructionBy, ParaDirection.In, false);
                MyDB.AddCmdParameter("@COMMENTS_ORDER_DET", DType.Varchar, CommentsOrderDet, ParaDirection.In, false);

                // The command's text is returned only for TransType 10; for 0, 1 and 2 it is
                // replaced by a fixed success message, and any other value returns an empty
                // string.
                string ErrMsg = MyDB.ExecuteBuyCommand();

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
                else if (TransType == 10)
                {
                    msg = ErrMsg;
                }
            }

            catch (Exception ex)
            {
                // Failures come back as the exception message, in the same field as the success
                // texts.
                msg = ex.Message;
            }

            finally
            {
                MyDB.CloseCon();

            }
            return msg;
        }
        /// <summary>
        /// Confirm Stone
        /// </summary>
        public DataTable ConfirmStone(int _UserId, string _PacketNoList, string _InstructionBy, string _Comment, string _ConfirmBy="")
        {
            // Returns the table produced by ExecuteConfirmTrans. On any exception the error is
            // recorded through ExceptionHelper and null is returned, so callers must check for
            // null.
            PribevioSqlDB MyDB = new PribevioSqlDB();

            try
            {
                MyDB.Prepare("SP_CONFIRM_STONE", CType.StoredProcedure);

                MyDB.AddCmdParameter("@USER_ID", DType.Int, _UserId, ParaDirection.In, false);
                MyDB.AddCmdParameter("@PACKET_LIST ", DType.Varchar, _PacketNoList, ParaDirection.In, false);
                MyDB.AddCmdParameter("@INSTRUCTION_BY", DType.Varchar, _InstructionBy, ParaDirection.In, false);
                MyDB.AddCmdParameter("@COMMENT", DType.Varchar, _Comment, ParaDirection.In, false);
                MyDB.AddCmdParameter("@CONFIRMBY", DType.Varchar, _ConfirmBy, ParaDirection.In, false);

                // Returning inside try still runs the finally, so the connection is closed before
                // the table reaches the caller.
                return MyDB.ExecuteConfirmTrans();
            }
            catch (Exception ex)
            {
                ExceptionHelper.AddException(ex);
                return null;
            }
            finally
            {
                MyDB.CloseCon();

            }
        }

        /// <summary>
        /// Confirm Stone
        /// </summary>
        public DataTable ConfirmStone_New(int _UserId, string _PacketNoList, string CompanyName,string CompanyID, string Booked_From, string CourierName,
            string Broker_Seq,string SourceOfSale, string ShipDate, string Country, string City, string Comments, bool ShipToDirect,bool Less,
            string Less_Per1, string Less_Per2,string BankRate, string Terms)
        {
            // Same null-on-error contract as ConfirmStone. CompanyName is bound to
            // @INSTRUCTION_BY, and the Int64 and Float parameters receive the string arguments
            // unchanged.
            PribevioSqlDB MyDB = new PribevioSqlDB();

            try
            {
                MyDB.Prepare("SP_CONFIRM_STONE_31_07_2017", CType.StoredProcedure);

                // @USER_ID is typed BigInt here, where ConfirmStone uses Int.
                MyDB.AddCmdParameter("@USER_ID", DType.BigInt, _UserId, ParaDirection.In, false);
                MyDB.AddCmdParameter("@PACKET_LIST ", DType.Varchar, _PacketNoList, ParaDirection.In, false);
                MyDB.AddCmdParameter("@INSTRUCTION_BY", DType.Varchar, CompanyName, ParaDirection.In, false);
                MyDB.AddCmdParameter("@Booked_From", DType.Varchar, Booked_From, ParaDirection.In, false);
                MyDB.AddCmdParameter("@CompanyID", DType.Int64, CompanyID, ParaDirection.In, false);
                MyDB.AddCmdParameter("@Broker_Seq", DType.Int64, Broker_Seq, ParaDirection.In, false);
                MyDB.AddCmdParameter("@CourierName", DType.Varchar, CourierName, ParaDirection.In, false);
                MyDB.AddCmdParameter("@SourceOfSale", DType.Varchar, SourceOfSale, ParaDirection.In, false);
                MyDB.AddCmdParameter("@Country", DType.Varchar, Country, ParaDirection.In, false);
                MyDB.AddCmdParameter("@City", DType.Varchar, City, ParaDirection.In, false);
                MyDB.AddCmdParameter("@ShipToDirect", DType.Boolean, ShipToDirect, ParaDirection.In, false);
                MyDB.AddCmdParameter("@ShipDate", DType.Varchar, ShipDate, ParaDirection.In, false);
                MyDB.AddCmdParameter("@Less_Per_1", DType.Float, Less_Per1, ParaDirection.In, false);
                MyDB.AddCmdParameter("@Less_Per_2", DType.Float, Less_Per2, ParaDirection.In, false);
                MyDB.AddCmdParameter("@Less", DType.Boolean, Less, ParaDirection.In, false);
                MyDB.AddCmdParameter("@BankRate", DType.Float, BankRate, ParaDirection.In, false);
                MyDB.AddCmdParameter("@Terms", DType.Varchar, Terms, ParaDirection.In, false);
                MyDB.AddCmdParameter("@Comments", DType.Varchar, Comments, ParaDirection.In, false);
                
                return MyDB.ExecuteConfirmTrans();
            }
            catch (Exception ex)
            {
                ExceptionHelper.AddException(ex);
                return null;
            }
            finally
            {
                MyDB.CloseCon();

            }
        }

        /// <summary>
        /// Binds the same eighteen values as ConfirmStone_New to a different procedure, plus
        /// broker, bill, salesman and customer fields; the optional ids default to "0" and the
        /// optional names to empty strings.
        /// </summary>
        public DataTable ConfirmStone_New1(int _UserId, string _PacketNoList, string CompanyName, string CompanyID, string Booked_From, string CourierName,
            string Broker_Seq, string SourceOfSale, string ShipDate, string Country, string City, string Comments, bool ShipToDirect, bool Less,
            string Less_Per1, string Less_Per2, string BankRate, string Terms, string Broker_name = "", string BillType = "", string CMNumber = "",
            string AssistedSalesman = "", string CustomerName = "", string CustomerId = "0", string Salesman_name = "", string Salesman_id = "0")
        {
            PribevioSqlDB MyDB = new PribevioSqlDB();

            try
            {
                MyDB.Prepare("NEW_SP_CONFIRM_STONE_NEW_1", CType.StoredProcedure);

                MyDB.AddCmdParameter("@USER_ID", DType.BigInt, _UserId, ParaDirection.In, false);
                MyDB.AddCmdParameter("@PACKET_LIST ", DType.Varchar, _PacketNoList, ParaDirection.In, false);
                MyDB.AddCmdParameter("@INSTRUCTION_BY", DType.Varchar, CompanyName, ParaDirection.In, false);
                MyDB.AddCmdParameter("@Booked_From", DType.Varchar, Booked_From, ParaDirection.In, false);
                MyDB.AddCmdParameter("@CompanyID", DType.Int64, CompanyID, ParaDirection.In, false);
                MyDB.AddCmdParameter("@Broker_Seq", DType.Int64, Broker_Seq, ParaDirection.In, false);
                MyDB.AddCmdParameter("@CourierName", DType.Varchar, CourierName, ParaDirection.In, false);
                MyDB.AddCmdParameter("@SourceOfSale", DType.Varchar, SourceOfSale, ParaDirection.In, false);
                MyDB.AddCmdParameter("@Country", DType.Varchar, Country, ParaDirection.In, false);
                MyDB.AddCmdParameter("@City", DType.Varchar, City, ParaDirection.In, false);
                MyDB.AddCmdParameter("@ShipToDirect", DType.Boolean, ShipToDirect, ParaDirection.In, false);
                MyDB.AddCmdParameter("@ShipDate", DType.Varchar, ShipDate, ParaDirection.In, false);
                MyDB.AddCmdParameter("@Less_Per_1", DType.Float, Less_Per1, ParaDirection.In, false);
                MyDB.AddCmdParameter("@Less_Per_2", DType.Float, Less_Per2, ParaDirection.In, false);
                MyDB.AddCmdParameter("@Less", DType.Boolean, Less, ParaDirection.In, false);
                MyDB.AddCmdParameter("@BankRate", DType.Float, BankRate, ParaDirection.In, false);
                MyDB.AddCmdParameter("@Terms", DType.Varchar, Terms, ParaDirection.In, false);
                MyDB.AddCmdParameter("@Comments", DType.Varchar, Comments, ParaDirection.In, false);

                MyDB.AddCmdParameter("@BillType", DType.Varchar, BillType, ParaDirection.In, false);


                MyDB.AddCmdParameter("@BrokerName", DType.Varchar, Broker_name, ParaDirection.In, false);
                // CMNumber is bound under the name @CmCertiallow.
                MyDB.AddCmdParameter("@CmCertiallow", DType.Varchar, CMNumber, ParaDirection.In, false);

                MyDB.AddCmdParameter("@AssistedSalesman", DType.Varchar, AssistedSalesman, ParaDirection.In, false);
                MyDB.AddCmdParameter("@CustomerName", DType.Varchar, CustomerName, ParaDirection.In, false);
                MyDB.AddCmdParameter("@CustomerId", DType.Int, CustomerId, ParaDirection.In, false);
                MyDB.AddCmdParameter("@Salesman_name", DType.Varchar, Salesman_name, ParaDirection.In, false);
                MyDB.AddCmdParameter("@Salesman_id", DType.Int, Salesman_id, ParaDirection.In, false);

                return MyDB.ExecuteConfirmTrans();
            }
            catch (Exception ex)
            {
                // Errors are recorded and turned into null here as well, so a null return means
                // the confirmation did not complete in this call.
                ExceptionHelper.AddException(ex);
                return null;
            }
            finally
            {
                MyDB.CloseCon();

            }
        }

        /// <summary>
        /// Confirm Transaction
        /// </summary>
        public DataTable ConfirmTransaction(string WebsiteName, int _UserId, string _PacketNoList, string _BuyList, string _Type, string _InstructionBy, string _Comment, string _OrderType, string _TransType, string _QuoteColumn)
        {
            // Passes the packet list, buy list, type and quote column to SP_TRANS_CONFIRM, with
            // the same null-on-error contract as ConfirmStone; _TransType is a string bound to an
            // Int parameter.
            PribevioSqlDB MyDB = new PribevioSqlDB();

            try
            {
                MyDB.Prepare("SP_TRANS_CONFIRM", CType.StoredProcedure);

                MyDB.AddCmdParameter("@USER_ID", DType.Int, _UserId, ParaDirection.In, false);
                MyDB.AddCmdParameter("@PACKET_NO_LIST ", DType.Varchar, _PacketNoList, ParaDirection.In, false);
                MyDB.AddCmdParameter("@BUY_PACKET", DType.Varchar, _BuyList, ParaDirection.In, false);
                MyDB.AddCmdParameter("@TYPE", DType.Varchar, _Type, ParaDirection.In, false);
                MyDB.AddCmdParameter("@INSTRUCTION_BY", DType.Varchar, _InstructionBy, ParaDirection.In, false);
                MyDB.AddCmdParameter("@COMMENT", DType.Varchar, _Comment, ParaDirection.In, false);
                MyDB.AddCmdParameter("@ORDER_TYPE", DType.Varchar, _OrderType, ParaDirection.In, false);
                MyDB.AddCmdParameter("@TRANS_TYPE", DType.Int, _TransType, ParaDirection.In, false);
                MyDB.AddCmdParameter("@QUOTE_COLUMN", DType.Varchar, _QuoteColumn, ParaDirection.In, false);


                return MyDB.ExecuteConfirmTrans();
            }
            catch (Exception ex)
            {
                ExceptionHelper.AddException(ex);
                return null;
            }
            finally
            {
                MyDB.CloseCon();

            }
        }

        public DataTable ConfirmQuote(int _UserId, string _PacketNoList, string _InstructionBy, string _Comment, string _QuoteColumn, string Device = "")
        {
            // Unlike the other confirm methods, errors are neither recorded nor turned into null:
            // the catch rethrows, and the finally still closes the connection before the exception
            // reaches the caller.
            PribevioSqlDB MyDB = new PribevioSqlDB();

            try
            {
                MyDB.Prepare("SP_CONFIRM_QUOTE", CType.StoredProcedure);

                MyDB.AddCmdParameter("@USER_ID", DType.Int, _UserId, ParaDirection.In, false);
                MyDB.AddCmdParameter("@PACKET_NO_LIST ", DType.Varchar, _PacketNoList, ParaDirection.In, false);
                MyDB.AddCmdParameter("@INSTRUCTION_BY", DType.Varchar, _InstructionBy, ParaDirection.In, false);
                MyDB.AddCmdParameter("@COMMENT", DType.Varchar, _Comment, ParaDirection.In, false);
                MyDB.AddCmdParameter("@QUOTE_COLUMN", DType.Varchar, _QuoteColumn, ParaDirection.In, false);
                // Device is sent as an empty string when the caller omits it.
                MyDB.AddCmdParameter("@DEVICE", DType.Varchar, Device, ParaDirection.In, false);

                return MyDB.ExecuteConfirmTrans();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                MyDB.CloseCon();

            }
        }

        #endregion
    }
}
