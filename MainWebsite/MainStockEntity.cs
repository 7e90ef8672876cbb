/*
 * Holds one stone stock record as a flat set of properties and wraps the database calls that read
 * and write such records. To write a record, callers set the properties first and then call
 * PopulateRecord. It passes every property to the SP_STOCK procedure, picks an insert, update or
 * delete message from TransType, and counts successful calls in TotalRecords. The read methods
 * fetch a stored query text from QUERY_MAS by type, append filter fragments and a caller-supplied
 * condition, and return the rows as a DataTable; GetGirdleCode builds one such fragment.
 * Compute_AvgDiscPer and Compute_AvgNetRate turn totals from such results into figures rounded to
 * two decimals.
 */
namespace MainWebsite
{
    using System;
    using System.Data;
    using System.Web;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;

    /// <summary>
    /// One instance carries a single record's values between the pages and the database; it has no
    /// validation, so whatever is set is what PopulateRecord sends.
    /// </summary>
    public class MainStockEntity
    {
        #region Private Variables
        private long _StockId;
        private string _ReportNo;
        private string _ControlNo;
        private string _PacketNo;
        /// <summary>
        /// Starts as an empty string rather than null, so a fresh instance with no shape set still
        /// fails PopulateRecord's shape check and is not written.
        /// </summary>
        private string _Shape = string.Empty;
        /// <summary>
        /// Also starts empty; ChkNull treats null and empty alike, so this only matters to code
        /// that reads the property directly.
        /// </summary>
        private string _Color = string.Empty;
        private string _Cut;
        private string _Polish;
        private string _Symm;
        private string _Fls;
        private string _Lab;
        private string _Purity;
        private double _Cts;
        private double _Length;
        private double _Width;
        private double _Depth;
        private double _TablePer;
        private double _DepthPer;
        private double _CrownAngle;
        private double _CrownHeight;
        private double _PavAngle;
        private double _PavHeight;
        private string _LWD;
        private string _Graining;
        private string _Luster;
        private string _TableNatts;
        private string _SideNatts;
        private string _Pop;
        private string _Cop;
        private string _Top;
        private string _Inclusion;
        private string _InclPattn;
        private string _ReportComment;
        private string _KeyToSymbol;
        private double _DiscPer;
        private double _Rate;
        private double _Value;
        private double _NetRate;
        private double _NetValue;
        private string _HA;
        private string _Brilliancy;
        private string _Shade;
        private string _Proportion;
        private DateTime _TransDate;
        private string _Stage;
        private int _Status;
        private string _Culet;
        private string _Girdle;
        private string _Girdle_Condition;
        private double _Girdle_Per;
        private string _CertiLink;
        private string _CertiImage;
        private string _RealImage;
        private string _ArrowImage;
        private string _HeartImage;
        private string _AssetScopeImage;
        private string _DiagramImage;
        private string _VideoPath;
        private string _CuletCond;
        private string _CuletSize;
        private string _Location;
        private string _FancyColor;
        private string _ColorOvertone;
        private string _ColorIntensity;
        private string _LaserInscription;
        private string _UD_1;
        private string _UD_2;
        private string _UD_3;
        private string _UD_4;
        private string _UD_5;
        private string _UD_6;
        private string _UD_7;
        private string _UD_8;
        private string _UD_9;
        private string _UD_10;
        private string _UD_11;
        private string _UD_12;
        private string _UD_13;
        private string _UD_14;
        private string _UD_15;
        private string _UD_16;
        private string _UD_17;
        private string _UD_18;
        private string _UD_19;
        private string _UD_20;

        private char _Replace;
        /// <summary>
        /// Selects PopulateRecord's success message: 0 gives the inserted text, 1 updated, 2
        /// deleted, and any other value an empty string.
        /// </summary>
        private int _TransType;
        /// <summary>
        /// Grows by one for each successful SP_STOCK call made through this instance.
        /// </summary>
        private int _TotalRecords;
        private string _FLS_COLOR;
        private string _BLACK_INCLUSION;
        private string _TABLE_INCLUSION;
        private double _DIAMETER;
        private string _Milky;
        private string _Tinge;

        #endregion

        #region Properties
        /// <summary>
        /// Every property below is a plain get/set over its field; none checks or converts the
        /// value, and PopulateRecord reads them all when it builds its parameters.
        /// </summary>
        public long StockId
        {
            get { return _StockId; }
            set { _StockId = value; }
        }

        public string ReportNo
        {
            get { return _ReportNo; }
            set { _ReportNo = value; }
        }

        public string ControlNo
        {
            get { return _ControlNo; }
            set { _ControlNo = value; }
        }

        public string PacketNo
        {
            get { return _PacketNo; }
            set { _PacketNo = value; }
        }

        public string Shape
        {
            get { return _Shape; }
            set { _Shape = value; }
        }

        public string Color
        {
            get { return _Color; }
            set { _Color = value; }
        }

        public String Cut
        {
            get { return _Cut; }
            set { _Cut = value; }
        }

        public String Polish
        {
            get { return _Polish; }
            set { _Polish = value; }
        }

        public String Symm
        {
            get { return _Symm; }
            set { _Symm = value; }
        }

        public String Fls
        {
            get { return _Fls; }
            set { _Fls = value; }
        }

        public String Lab
        {
            get { return _Lab; }
            set { _Lab = value; }
        }

        public String Purity
        {
            get { return _Purity; }
            set { _Purity = value; }
        }

        public Double Cts
        {
            get { return _Cts; }
            set { _Cts = value; }
        }

        public Double Length
        {
            get { return _Length; }
            set { _Length = value; }
        }

        public Double Width
        {
            get { return _Width; }
            set { _Width = value; }
        }

        public Double Depth
        {
            get { return _Depth; }
            set { _Depth = value; }
        }

        public Double TablePer
        {
            get { return _TablePer; }
            set { _TablePer = value; }
        }

        public Double DepthPer
        {
            get { return _DepthPer; }
            set { _DepthPer = value; }
        }

        public Double CrownAngle
        {
            get { return _CrownAngle; }
            set { _CrownAngle = value; }
        }

        public Double CrownHeight
        {
            get { return _CrownHeight; }
            set { _CrownHeight = value; }
        }

        public Double PavAngle
        {
            get { return _PavAngle; }
            set { _PavAngle = value; }
        }

        public Double PavHeight
        {
            get { return _PavHeight; }
            set { _PavHeight = value; }
        }

        public String LWD
        {
            get { return _LWD; }
            set { _LWD = value; }
        }

        public String Graining
        {
            get { return _Graining; }
            set { _Graining = value; }
        }

        public String Luster
        {
            get { return _Luster; }
            set { _Luster = value; }
        }

        public String TableNatts
        {
            get { return _TableNatts; }
            set { _TableNatts = value; }
        }

        public String SideNatts
        {
            get { return _SideNatts; }
            set { _SideNatts = value; }
        }

        public String Top
        {
            get { return _Top; }
            set { _Top = value; }
        }

        public String Cop
        {
            get { return _Cop; }
            set { _Cop = value; }
        }

        public String Pop
        {
            get { return _Pop; }
            set { _Pop = value; }
        }

        public String Inclusion
        {
            get { return _Inclusion; }
            set { _Inclusion = value; }
        }

        public String InclPattn
        {
            get { return _InclPattn; }
            set { _InclPattn = value; }
        }

        public String ReportComment
        {
            get { return _ReportComment; }
            set { _ReportComment = value; }
        }

        public String KeyToSymbol
        {
            get { return _KeyToSymbol; }
            set { _KeyToSymbol = value; }
        }

        public String LaserInscription
        {
            get { return _LaserInscription; }
            set { _LaserInscription = value; }
        }

        public Double DiscPer
        {
            get { return _DiscPer; }
            set { _DiscPer = value; }
        }

        public Double Rate
        {
            get { return _Rate; }
            set { _Rate = value; }
        }

        public Double Value
        {
            get { return _Value; }
            set { _Value = value; }
        }

        public Double NetRate
        {
            get { return _NetRate; }
            set { _NetRate = value; }
        }

        public Double NetValue
        {
            get { return _NetValue; }
            set { _NetValue = value; }
        }

        public String HA
        {
            get { return _HA; }
            set { _HA = value; }
        }

        public String Brilliancy
        {
            get { return _Brilliancy; }
            set { _Brilliancy = value; }
        }

        public String Shade
        {
            get { return _Shade; }
            set { _Shade = value; }
        }

        public String Proportion
        {
            get { return _Proportion; }
            set { _Proportion = value; }
        }

        public DateTime TransDate
        {
            get { return _TransDate; }
            set { _TransDate = value; }
        }

        public String Stage
        {
            get { return _Stage; }
            set { _Stage = value; }
        }

        public Int32 Status
        {
            get { return _Status; }
            set { _Status = value; }
        }

        public String Culet
        {
            get { return _Culet; }
            set { _Culet = value; }
        }

        public String Girdle
        {
            get { return _Girdle; }
            set { _Girdle = value; }
        }

        public String Girdle_Condition
        {
            get { return _Girdle_Condition; }
            set { _Girdle_Condition = value; }
        }
        public Double Girdle_Per
        {
            get { return _Girdle_Per; }
            set { _Girdle_Per = value; }
        }

        public String CertiLink
        {
            get { return _CertiLink; }
            set { _CertiLink = value; }
        }

        public String CertiImage
        {
            get { return _CertiImage; }
            set { _CertiImage = value; }
        }

        public String RealImage
        {
            get { return _RealImage; }
            set { _RealImage = value; }
        }

        public String HeartImage
        {
            get { return _HeartImage; }
            set { _HeartImage = value; }
        }

        public String ArrowImage
        {
            get { return _ArrowImage; }
            set { _ArrowImage = value; }
        }

        public String AssetScopeImage
        {
            get { return _AssetScopeImage; }
            set { _AssetScopeImage = value; }
        }

        public String DiagramImage
        {
            get { return _DiagramImage; }
            set { _DiagramImage = value; }
        }

        public String VideoPath
        {
            get { return _VideoPath; }
            set { _VideoPath = value; }
        }

        public String CuletCond
        {
            get { return _CuletCond; }
            set { _CuletCond = value; }
        }

        public String CuletSize
        {
            get { return _CuletSize; }
            set { _CuletSize = value; }
        }

        public String Location
        {
            get { return _Location; }
            set { _Location = value; }
        }

        public String FancyColor
        {
            get { return _FancyColor; }
            set { _FancyColor = value; }
        }

        public String ColorOvertone
        {
            get { return _ColorOvertone; }
            set { _ColorOvertone = value; }
        }

        public String ColorIntensity
        {
            get { return _ColorIntensity; }
            set { _ColorIntensity = value; }
        }

        public string UD1
        {
            get { return _UD_1; }
            set { _UD_1 = value; }
        }

        public string UD2
        {
            get { return _UD_2; }
            set { _UD_2 = value; }
        }
        public string UD3
        {
            get { return _UD_3; }
            set { _UD_3 = value; }
        }
        public string UD4
        {
            get { return _UD_4; }
            set { _UD_4 = value; }
        }
        public string UD5
        {
            get { return _UD_5; }
            set { _UD_5 = value; }
        }
        public string UD6
        {
            get { return _UD_6; }
            set { _UD_6 = value; }
        }
        public string UD7
        {
            get { return _UD_7; }
            set { _UD_7 = value; }
        }
        public string UD8
        {
            get { return _UD_8; }
            set { _UD_8 = value; }
        }
        public string UD9
        {
            get { return _UD_9; }
            set { _UD_9 = value; }
        }
        public string UD10
        {
            get { return _UD_10; }
            set { _UD_10 = value; }
        }
        public string UD11
        {
            get { return _UD_11; }
            set { _UD_11 = value; }
        }
        public string UD12
        {
            get { return _UD_12; }
            set { _UD_12 = value; }
        }
        public string UD13
        {
            get { return _UD_13; }
            set { _UD_13 = value; }
        }
        public string UD14
        {
            get { return _UD_14; }
            set { _UD_14 = value; }
        }
        public string UD15
        {
            get { return _UD_15; }
            set { _UD_15 = value; }
        }
        public string UD16
        {
            get { return _UD_16; }
            set { _UD_16 = value; }
        }
        public string UD17
        {
            get { return _UD_17; }
            set { _UD_17 = value; }
        }
        public string UD18
        {
            get { return _UD_18; }
            set { _UD_18 = value; }
        }
        public string UD19
        {
            get { return _UD_19; }
            set { _UD_19 = value; }
        }
        public string UD20
        {
            get { return _UD_20; }
            set { _UD_20 = value; }
        }

        public string FLS_COLOR
        {
            get { return _FLS_COLOR; }
            set { _FLS_COLOR = value; }
        }

        public string BLACK_INCLUSION
        {
            get { return _BLACK_INCLUSION; }
            set { _BLACK_INCLUSION = value; }
        }

        public string TABLE_INCLUSION
        {
            get { return _TABLE_INCLUSION; }
            set { _TABLE_INCLUSION = value; }
        }

        public double Diameter
        {
            get { return _DIAMETER; }
            set { _DIAMETER = value; }
        }
        public String Milky
        {
            get { return _Milky; }
            set { _Milky = value; }
        }
        public String Tinge
        {
            get { return _Tinge; }
            set { _Tinge = value; }
        }

        public char Replace
        {
            get { return _Replace; }
            set { _Replace = value; }
        }

        public Int32 TransType
        {
            get { return _TransType; }
            set { _TransType = value; }
        }

        /// <summary>
        /// Settable so a caller can reset the count before a new batch of PopulateRecord calls.
        /// </summary>
        public Int32 TotalRecords
        {
            get { return _TotalRecords; }
            set { _TotalRecords = value; }
        }
        #endregion

        #region Common Function
        /// <summary>
        /// Returns a parenthesised SQL predicate over the GIRDLE column, meant to be appended to a
        /// WHERE clause; it makes no database call itself.
        /// </summary>
        public string GetGirdleCode(string FromCode, string ToCode)
        {
            // Null codes become empty strings, and doubling each single quote keeps a quote inside
            // the code from ending the SQL literal it is placed in.
            FromCode = (FromCode ?? string.Empty).Replace("'", "''");
            ToCode = (ToCode ?? string.Empty).Replace("'", "''");

            // The text before the first hyphen of GIRDLE and the text after it are each mapped
            // through DBO.GET_CATE_NO('GIRDLE*', ...) and compared with the mapped FromCode and
            // ToCode. AND binds tighter than OR, so a row matches when either end lies in range.
            // The outer parentheses keep that OR from leaking into the caller's other AND
            // conditions. For GIRDLE "A-C" with FromCode "B" and ToCode "D", the row matches if
            // the category number of A or of C lies between those of B and D.
            return "(DBO.GET_CATE_NO('GIRDLE*',SUBSTRING(GIRDLE,1,CHARINDEX('-',GIRDLE)-1)) >= DBO.GET_CATE_NO('GIRDLE*','" + FromCode + "') " + Environment.NewLine +
                   " AND DBO.GET_CATE_NO('GIRDLE*',SUBSTRING(GIRDLE,1,CHARINDEX('-',GIRDLE)-1)) <= DBO.GET_CATE_NO('GIRDLE*','" + ToCode + "') " + Environment.NewLine +
                   " OR  DBO.GET_CATE_NO('GIRDLE*',SUBSTRING(GIRDLE,CHARINDEX('-',GIRDLE)+1,LEN(GIRDLE)))>=DBO.GET_CATE_NO('GIRDLE*','" + FromCode + "') " + Environment.NewLine +
                   " AND DBO.GET_CATE_NO('GIRDLE*',SUBSTRING(GIRDLE,CHARINDEX('-',GIRDLE)+1,LEN(GIRDLE))) <=DBO.GET_CATE_NO('GIRDLE*','" + ToCode + "')) ";
        }

        /// <summary>
        /// Builds and runs a stock query for the type, user and form, and returns the rows. Every
        /// fragment is appended with a leading AND, so the stored query text must end inside a
        /// WHERE clause that uses the alias A.
        /// </summary>
        public DataTable GetStock(string WebsiteName, Int64 UserId, string WhereCondition, string Type, string Form_Name)
        {
            PribevioSqlDB DB = new PribevioSqlDB();
            try
            {
                string RetSql = string.Empty;
                DataTable DT = new DataTable();

                // Looks up the base SELECT stored under Type; doubling quotes keeps Type inside
                // its literal, and a null Type is looked up as the empty string.
                string Query = "SELECT QUERY FROM QUERY_MAS WHERE TYPE='" + (Type ?? string.Empty).Replace("'", "''") + "'";
                // Convert.ToString yields an empty string for a null result, so an unknown Type
                // leaves only the appended fragments to be run.
                RetSql = Convert.ToString(DB.ExecuteMyScalar(Query));

                // Form names are compared with plain, case-sensitive string equality, so the
                // caller must pass the exact upper-case text.
                if (Form_Name == "SEARCH")
                {
                    // On the search form this drops stones that already appear in ORDER_STONE for
                    // this user with ORDER_TYPE 'FO'.
                    RetSql += " AND   (A.SRNO NOT IN (SELECT STOCK_ID FROM ORDER_STONE WHERE USER_ID=" + UserId + " AND ORDER_TYPE='FO' )) ";
                }
                // For that one website name, rows with a value in IS_OFFER are hidden on every
                // form except RETAIL_INVOICE.
                if (WebsiteName == "www.partnershop.example" && Form_Name != "RETAIL_INVOICE")
                {
                    RetSql += " AND IS_OFFER IS NULL";
                }
                // A UserId of zero or less skips the A.USER_ID filter, so the query covers all
                // users.
                if (UserId > 0)
                {
                    // WhereCondition is added last and verbatim; it must start with its own AND or
                    // OR to join the text before it.
                    DT = DB.GetData(RetSql + " AND A.USER_ID=" + UserId + WhereCondition);
                }
                else
                {
                    DT = DB.GetData(RetSql + WhereCondition);
                }
                return DT;
            }
            catch (Exception)
            {
                // A bare throw rethrows the same exception with its original stack trace.
                throw;
            }

        }

        /// <summary>
        /// Runs the stored query for Type as an inner query wrapped by the caller's SelectField and
        /// filtered by WhereCondition on the outer level.
        /// </summary>
        public DataTable SelectGetStock(string Website, Int64 UserId, string SelectField, string WhereCondition, string Type)
        {
            PribevioSqlDB DB = new PribevioSqlDB();
            try
            {
                string RetSql = string.Empty;
                DataTable DT = new DataTable();

                string Query = " SELECT QUERY FROM QUERY_MAS WHERE TYPE='" + (Type ?? string.Empty).Replace("'", "''") + "'";
                RetSql = Convert.ToString(DB.ExecuteMyScalar(Query));

                // The user filter goes inside the inner query, before the closing parenthesis, so
                // it still applies to alias A.
                if (UserId > 0)
                {
                    // SelectField must open the derived table. For example, with SelectField
                    // "SELECT C.* FROM (" and UserId 5, the SQL reads SELECT C.* FROM ( stored
                    // query AND A.USER_ID=5 ) C WHERE 1=1 followed by the condition.
                    // WhereCondition therefore refers to columns of C and starts with AND.
                    DT = DB.GetData(SelectField + RetSql + " AND A.USER_ID=" + UserId + " ) C WHERE 1=1 " + WhereCondition);
                }
                else
                {
                    DT = DB.GetData(SelectField + RetSql + " ) C WHERE 1=1 " + WhereCondition);
                }
                return DT;
            }
            catch (Exception)
            {
                throw;
            }

        }

        /// <summary>
        /// Hands the whole filter to the SP_GET_STOCK stored procedure and returns the table it
        /// produces.
        /// </summary>
        public DataTable GetStock_SP(string Website, string WhereCondition)
        {
            PribevioSqlDB DB = new PribevioSqlDB();
            try
            {
                // Prepare has to come before AddCmdParameter and ExecuteCommandDataReturn, because
                // the parameters attach to the command it sets up.
                DB.Prepare("SP_GET_STOCK", CType.StoredProcedure);

                DB.AddCmdParameter("@WHERE_COND", DType.Varchar, WhereCondition, ParaDirection.In);

                return DB.ExecuteCommandDataReturn();
            }
            catch (Exception)
            {
                throw;
            }

        }
        /// <summary>
        /// Returns at most 50 rows of VIEW_STOCK_NOTES matching the caller's condition.
        /// </summary>
        public DataTable GetStockNotes(string Website, string WhereCondition)
        {
            PribevioSqlDB DB = new PribevioSqlDB();
            try
            {
                string SPName = string.Empty;
                // WHERE 1=1 lets WhereCondition always begin with AND, and an empty condition
                // returns the first 50 rows. No ORDER BY is given, so which 50 rows come back is
                // up to the database.
                SPName = "SELECT TOP 50 * FROM VIEW_STOCK_NOTES WHERE 1=1 " + WhereCondition;

                DataTable DT = new DataTable();
                return DT = DB.GetData(SPName);
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                // Runs both after the rows are returned and after an exception, so the connection
                // is closed on every path.
                DB.CloseCon();
            }
        }

        /// <summary>
        /// Returns the same DataTable instance it was given, unchanged.
        /// </summary>
        public DataTable GetDataForGrid(DataTable test)
        {
            return test;
        }

        /// <summary>
        /// Returns Value when it has text. For null or empty input it returns
        /// DBNull.Value.ToString(), which is an empty string, so null reaches the database layer as
        /// "" rather than as a database null.
        /// </summary>
        private string ChkNull(string Value)
        {
            string ReturnValue;

            if (Value != null && Value != string.Empty)
                return Value;
            else
                ReturnValue = System.DBNull.Value.ToString();


            return ReturnValue;
        }

        /// <summary>
        /// Writes this instance to the database through SP_STOCK and returns a status text. A
        /// caught exception returns its message, success returns a message chosen by TransType, and
        /// an empty shape returns an empty string.
        /// </summary>
        public string PopulateRecord(string Website)
        {
            string result = string.Empty;
            PribevioSqlDB DB = new PribevioSqlDB();

            try
            {
                // SKIP INSERTION IF SHAPE IS EMPTY
                if (Shape == null || (Shape != null && Shape.Length == 0))
                {
                    // This empty result is also what an unrecognised TransType gives after a
                    // successful call, so callers cannot tell the two apart from the string. The
                    // finally block still runs CloseCon here even though no command was prepared.
                    return "";
                }

                // All parameters must be added after Prepare and before ExecuteCommand; their
                // names must match the procedure's parameter names.
                DB.Prepare("SP_STOCK", CType.StoredProcedure);

                // StockId goes out as @SRNO; TransType, added last, tells the call what to do with
                // that number.
                DB.AddCmdParameter("@SRNO", DType.Int, StockId, ParaDirection.In);
                // Text values pass through ChkNull first and then DB.ValidString, so null and
                // empty both arrive as the empty string.
                DB.AddCmdParameter("@REPORT_NO", DType.Varchar, DB.ValidString(ChkNull(ReportNo)), ParaDirection.In);
                DB.AddCmdParameter("@CONTROL_NO", DType.Varchar, DB.ValidString(ChkNull(ControlNo)), ParaDirection.In);
                DB.AddCmdParameter("@PACKET_NO", DType.Varchar, DB.ValidString(ChkNull(PacketNo)), ParaDirection.In);
                DB.AddCmdParameter("@SHAPE", DType.Varchar, DB.ValidString(ChkNull(Shape)), ParaDirection.In);
                DB.AddCmdParameter("@CTS", DType.Double, Cts, ParaDirection.In);

                DB.AddCmdParameter("@COLOR", DType.Varchar, DB.ValidString(ChkNull(Color)), ParaDirection.In);
                DB.AddCmdParameter("@CUT", DType.Varchar, DB.ValidString(ChkNull(Cut)), ParaDirection.In);
                DB.AddCmdParameter("@POLISH", DType.Varchar, DB.ValidString(ChkNull(Polish)), ParaDirection.In);
                DB.AddCmdParameter("@SYMM", DType.Varchar, DB.ValidString(ChkNull(Symm)), ParaDirection.In);
                DB.AddCmdParameter("@FLS", DType.Varchar, DB.ValidString(ChkNull(Fls)), ParaDirection.In);
                DB.AddCmdParameter("@PURITY", DType.Varchar, DB.ValidString(ChkNull(Purity)), ParaDirection.In);
                DB.AddCmdParameter("@LAB", DType.Varchar, DB.ValidString(ChkNull(Lab)), ParaDirection.In);
                // The double is formatted to a string and parsed back with the current culture, so
                // the value sent is the double as its default string form gives it.
                DB.AddCmdParameter("@LENGTH_1", DType.Double, Convert.ToDouble(Length.ToString()), ParaDirection.In);
                DB.AddCmdParameter("@WIDTH", DType.Double, Convert.ToDouble(Width.ToString()), ParaDirection.In);
                DB.AddCmdParameter("@DEPTH", DType.Double, Convert.ToDouble(Depth.ToString()), ParaDirection.In);
                DB.AddCmdParameter("@TABLE_PER", DType.Double, Convert.ToDouble(TablePer.ToString()), ParaDirection.In);
                DB.AddCmdParameter("@DEPTH_PER", DType.Double, Convert.ToDouble(DepthPer.ToString()), ParaDirection.In);
                DB.AddCmdParameter("@CROWN_ANGLE", DType.Double, Convert.ToDouble(CrownAngle.ToString()), ParaDirection.In);
                DB.AddCmdParameter("@CROWN_HEIGHT", DType.Double, Convert.ToDouble(CrownHeight.ToString()), ParaDirection.In);
                DB.AddCmdParameter("@PAV_ANGLE", DType.Double, Convert.ToDouble(PavAngle.ToString()), ParaDirection.In);
                DB.AddCmdParameter("@PAV_HEIGHT", DType.Double, Convert.ToDouble(PavHeight.ToString()), ParaDirection.In);
                DB.AddCmdParameter("@LWD", DType.Varchar, DB.ValidString(ChkNull(LWD)), ParaDirection.In);
                DB.AddCmdParameter("@GRAINING", DType.Varchar, DB.ValidString(ChkNull(Graining)), ParaDirection.In);
                DB.AddCmdParameter("@LUSTER", DType.Varchar, DB.ValidString(ChkNull(Luster)), ParaDirection.In);
                DB.AddCmdParameter("@TABLE_NATTS", DType.Varchar, DB.ValidString(ChkNull(TableNatts)), ParaDirection.In);
                DB.AddCmdParameter("@SIDE_NATTS", DType.Varchar, DB.ValidString(ChkNull(SideNatts)), ParaDirection.In);
                DB.AddCmdParameter("@POP", DType.Varchar, DB.ValidString(ChkNull(Pop)), ParaDirection.In);
                DB.AddCmdParameter("@TOPX", DType.Varchar, DB.ValidString(ChkNull(Top)), ParaDirection.In);
                DB.AddCmdParameter("@COP", DType.Varchar, DB.ValidString(ChkNull(Cop)), ParaDirection.In);
                DB.AddCmdParameter("@INCLUSION", DType.Varchar, DB.ValidString(ChkNull(Inclusion)), ParaDirection.In);
                DB.AddCmdParameter("@INCL_PATT", DType.Varchar, DB.ValidString(ChkNull(InclPattn)), ParaDirection.In);
                DB.AddCmdParameter("@REPORT_COMMENT", DType.Varchar, DB.ValidString(ChkNull(ReportComment)), ParaDirection.In);
                DB.AddCmdParameter("@KEY_TO_SYMBOLS", DType.Varchar, DB.ValidString(ChkNull(KeyToSymbol)), ParaDirection.In);
                DB.AddCmdParameter("@DISC_PER", DType.Double, Convert.ToDouble(DiscPer), ParaDirection.In);
                DB.AddCmdParameter("@RATE", DType.Double, Convert.ToDouble(Rate), ParaDirection.In);
                DB.AddCmdParameter("@VALUE", DType.Double, Convert.ToDouble(Value), ParaDirection.In);
                DB.AddCmdParameter("@NET_RATE", DType.Double, Convert.ToDouble(NetRate), ParaDirection.In);
                DB.AddCmdParameter("@NET_VALUE", DType.Double, Convert.ToDouble(NetValue), ParaDirection.In);
                DB.AddCmdParameter("@HA", DType.Varchar, DB.ValidString(ChkNull(HA)), ParaDirection.In);
                DB.AddCmdParameter("@BRILLIANCY", DType.Varchar, DB.ValidString(ChkNull(Brilliancy)), ParaDirection.In);
                DB.AddCmdParameter("@SHADE", DType.Varchar, DB.ValidString(ChkNull(Shade)), ParaDirection.In);
                DB.AddCmdParameter("@PROPORTION", DType.Varchar, DB.ValidString(ChkNull(Proportion)), ParaDirection.In);
                DB.AddCmdParameter("@STAGE", DType.Varchar, DB.ValidString(ChkNull(Stage)), ParaDirection.In);
                // Status is always sent as 1; the Status property is not read here.
                DB.AddCmdParameter("@STATUS", DType.Int, 1, ParaDirection.In);
                DB.AddCmdParameter("@CULET", DType.Varchar, DB.ValidString(ChkNull(Culet)), ParaDirection.In);
                DB.AddCmdParameter("@GIRDLE", DType.Varchar, DB.ValidString(ChkNull(Girdle)), ParaDirection.In);
                DB.AddCmdParameter("@GIRDLE_COND", DType.Varchar, DB.ValidString(ChkNull(Girdle_Condition)), ParaDirection.In);
                // Girdle_Per is turned into text, passed through ChkNull and ValidString, and
                // parsed back to a double. ChkNull never changes it, because a double's string
                // form is never empty.
                DB.AddCmdParameter("@GIRDLE_PER", DType.Float, Convert.ToDouble(DB.ValidString(ChkNull(Girdle_Per.ToString()))), ParaDirection.In);
                // Links, image paths, culet, location and colour fields go through ChkNull only,
                // without DB.ValidString.
                DB.AddCmdParameter("@CERTI_LINK", DType.Varchar, ChkNull(CertiLink), ParaDirection.In);
                DB.AddCmdParameter("@REAL_IMAGE", DType.Varchar, ChkNull(RealImage), ParaDirection.In);
                DB.AddCmdParameter("@CERTI_IMAGE", DType.Varchar, ChkNull(CertiImage), ParaDirection.In);
                DB.AddCmdParameter("@ASST_SCOPE_IMAGE", DType.Varchar, ChkNull(AssetScopeImage), ParaDirection.In);
                DB.AddCmdParameter("@DIAGRAM_IMAGE", DType.Varchar, ChkNull(DiagramImage), ParaDirection.In);
                DB.AddCmdParameter("@HEART_IMAGE", DType.Varchar, ChkNull(HeartImage), ParaDirection.In);
                DB.AddCmdParameter("@ARROW_IMAGE", DType.Varchar, ChkNull(ArrowImage), ParaDirection.In);
                DB.AddCmdParameter("@VIDEO_PATH", DType.Varchar, ChkNull(VideoPath), ParaDirection.In);
                DB.AddCmdParameter("@CULET_COND", DType.Varchar, ChkNull(CuletCond), ParaDirection.In);
                DB.AddCmdParameter("@CULET_SIZE", DType.Varchar, ChkNull(CuletSize), ParaDirection.In);
                DB.AddCmdParameter("@LOCATION", DType.Varchar, ChkNull(Location), ParaDirection.In);
                DB.AddCmdParameter("@FANCY_COLOR", DType.Varchar, ChkNull(FancyColor), ParaDirection.In);
                DB.AddCmdParameter("@COLOR_OVERTONE", DType.Varchar, ChkNull(ColorOvertone), ParaDirection.In);
                DB.AddCmdParameter("@COLOR_INTENSITY", DType.Varchar, ChkNull(ColorIntensity), ParaDirection.In);
                DB.AddCmdParameter("@UD_1", DType.Varchar, DB.ValidString(ChkNull(UD1)), ParaDirection.In);
                DB.AddCmdParameter("@UD_2", DType.Varchar, DB.ValidString(ChkNull(UD2)), ParaDirection.In);
                DB.AddCmdParameter("@UD_3", DType.Varchar, DB.ValidString(ChkNull(UD3)), ParaDirection.In);
                DB.AddCmdParameter("@UD_4", DType.Varchar, DB.ValidString(ChkNull(UD4)), ParaDirection.In);
                DB.AddCmdParameter("@UD_5", DType.Varchar, DB.ValidString(ChkNull(UD5)), ParaDirection.In);
                DB.AddCmdParameter("@UD_6", DType.Varchar, DB.ValidString(ChkNull(UD6)), ParaDirection.In);
                DB.AddCmdParameter("@UD_7", DType.Varchar, DB.ValidString(ChkNull(UD7)), ParaDirection.In);
                DB.AddCmdParameter("@UD_8", DType.Varchar, DB.ValidString(ChkNull(UD8)), ParaDirection.In);
                DB.AddCmdParameter("@UD_9", DType.Varchar, DB.ValidString(ChkNull(UD9)), ParaDirection.In);
                DB.AddCmdParameter("@UD_10", DType.Varchar, DB.ValidString(ChkNull(UD10)), ParaDirection.In);
                DB.AddCmdParameter("@UD_11", DType.Varchar, DB.ValidString(ChkNull(UD11)), ParaDirection.In);
                DB.AddCmdParameter("@UD_12", DType.Varchar, DB.ValidString(ChkNull(UD12)), ParaDirection.In);
                DB.AddCmdParameter("@UD_13", DType.Varchar, DB.ValidString(ChkNull(UD13)), ParaDirection.In);
                DB.AddCmdParameter("@UD_14", DType.Varchar, DB.ValidString(ChkNull(UD14)), ParaDirection.In);
                DB.AddCmdParameter("@UD_15", DType.Varchar, DB.ValidString(ChkNull(UD15)), ParaDirection.In);
                DB.AddCmdParameter("@UD_16", DType.Varchar, DB.ValidString(ChkNull(UD16)), ParaDirection.In);
                DB.AddCmdParameter("@UD_17", DType.Varchar, DB.ValidString(ChkNull(UD17)), ParaDirection.In);
                DB.AddCmdParameter("@UD_18", DType.Varchar, DB.ValidString(ChkNull(UD18)), ParaDirection.In);
                DB.AddCmdParameter("@UD_19", DType.Varchar, DB.ValidString(ChkNull(UD19)), ParaDirection.In);
                DB.AddCmdParameter("@UD_20", DType.Varchar, DB.ValidString(ChkNull(UD20)), ParaDirection.In);
                DB.AddCmdParameter("@FLS_COLOR", DType.Varchar, DB.ValidString(ChkNull(FLS_COLOR)), ParaDirection.In);
                DB.AddCmdParameter("@BLACK_INCLUSION", DType.Varchar, DB.ValidString(ChkNull(BLACK_INCLUSION)), ParaDirection.In);
                DB.AddCmdParameter("@TABLE_INCLUSION", DType.Varchar, DB.ValidString(ChkNull(TABLE_INCLUSION)), ParaDirection.In);

                DB.AddCmdParameter("@DIAMETER", DType.Double, Convert.ToDouble(Diameter), ParaDirection.In);
                DB.AddCmdParameter("@MILKY", DType.Varchar, DB.ValidString(ChkNull(Milky)), ParaDirection.In);
                DB.AddCmdParameter("@TINGE", DType.Varchar, DB.ValidString(ChkNull(Tinge)), ParaDirection.In);
                DB.AddCmdParameter("@LASER_INSCRIPTION", DType.Varchar, DB.ValidString(ChkNull(LaserInscription)), ParaDirection.In);
                // Replace is sent as a single character, which is the null character if it was
                // never set.
                DB.AddCmdParameter("@REPLACE", DType.Char, Replace, ParaDirection.In);
                DB.AddCmdParameter("@TRANS_TYPE", DType.Int, TransType, ParaDirection.In);
                // The count is raised only after ExecuteCommand returns; if it throws, control
                // jumps to the catch and TotalRecords keeps its old value.
                DB.ExecuteCommand();
                TotalRecords += 1;
            }
            catch (Exception exc)
            {
                // The exception message is returned instead of thrown, so callers must inspect the
                // string to detect failure.
                result = exc.Message;
                return result;
            }
            finally
            {
                // CloseCon runs after a success, after the early return for an empty shape, and
                // after a caught exception.
                DB.CloseCon();
            }

            // The message depends only on TransType, not on what the procedure actually did.
            if (TransType == 0)
                result = "Record Suceessfully Inserted.";
            else if (TransType == 1)
                result = "Record Suceessfully Updated.";
            else if (TransType == 2)
                result = "Record Suceessfully Deleted.";

            return result;
        }

        /// <summary>
        /// Returns the percentage by which TotalNetValue differs from TotalValue, rounded to two
        /// decimals.
        /// </summary>
        public double Compute_AvgDiscPer(double TotalNetValue, double TotalValue)
        {
            // For TotalNetValue 90 and TotalValue 100, (90/100 − 1) × 100 gives about −10. The
            // ToString round trip leaves that double unchanged.
            double val = Convert.ToDouble(((TotalNetValue / TotalValue - 1) * 100).ToString());

            string plstxt = "0";
            // For 110 and 100 the value is about 10, which becomes "+10.00". Parsing then drops
            // the plus sign, so the sign only shapes the text and the result is 10.
            if (val > 0)
            {
                plstxt = "+" + val.ToString("0.00");
            }
            else
            {
                // Zero and negative values are formatted without an added sign, e.g. "-10.00" for
                // the 90 and 100 case.
                plstxt = val.ToString("0.00"); ;
            }

            // The two-decimal text is parsed with the current culture, the same culture used to
            // format it, so the result is the rounded number.
            return Convert.ToDouble(plstxt);
        }

        /// <summary>
        /// Returns net value per carat rounded to two decimals through string formatting: 1234.5678
        /// over 10 carats gives 123.45678, formatted as "123.46" and returned as 123.46.
        /// </summary>
        public double Compute_AvgNetRate(double TotalNetValue, double TotalCts)
        {
            return Convert.ToDouble((TotalNetValue / TotalCts).ToString("0.00"));
        }
        #endregion
    }
}
