/*
 * Holds one saved diamond search for a user as a set of plain properties, and moves it to and from
 * the USER_SAVED_SEARCH data through a PribevioSqlDB helper. To write, a caller fills the
 * properties, sets TransType and calls PopulateRecord. PopulateRecord sends the properties as
 * named parameters to the SP_USER_SAVED_SEARCH stored procedure and turns TransType into a message
 * for the user. GetUSER_SAVED_SEARCH reads rows back as a DataTable, using a filter fragment the
 * caller supplies. Each method creates its own PribevioSqlDB instance and closes its connection in
 * a finally block, so no connection is shared between calls or kept on the entity.
 */
using System;
using System.Data;


namespace MainWebsite
{
    /// <summary>
    /// A property bag with no validation: every setter stores the value exactly as given, including
    /// null strings and zero or negative ints. Values are only interpreted once PopulateRecord
    /// hands them to PribevioSqlDB. Int properties that were never set hold 0, and string
    /// properties that were never set hold null.
    /// </summary>
    public class MainUserSavedSearchEntity
    {

        private int _Srno;
        public int Srno
        {
            get { return this._Srno; }
            set { this._Srno = value; }
        }
        private int _UserId;
        public int UserId
        {
            get { return this._UserId; }
            set { this._UserId = value; }
        }
        private int _TransDate;
        public int TransDate
        {
            get { return this._TransDate; }
            set { this._TransDate = value; }
        }
        private string _SearchName;
        public string SearchName
        {
            get { return this._SearchName; }
            set { this._SearchName = value; }
        }
        /// <summary>
        /// For this and most of the string filters that follow, PopulateRecord sends DBNull.Value
        /// when the property is null instead of calling SQ.ValidString. An unset filter therefore
        /// reaches the procedure as SQL NULL. An empty string is not null, so it takes the
        /// ValidString branch.
        /// </summary>
        private string _Shape;
        public string Shape
        {
            get { return this._Shape; }
            set { this._Shape = value; }
        }
        private string _Cts;
        public string Cts
        {
            get { return this._Cts; }
            set { this._Cts = value; }
        }
        private string _WhiteColor;
        public string WhiteColor
        {
            get { return this._WhiteColor; }
            set { this._WhiteColor = value; }
        }
        private string _ColorOvertone;
        public string ColorOvertone
        {
            get { return this._ColorOvertone; }
            set { this._ColorOvertone = value; }
        }
        private string _ColorIntensity;
        public string ColorIntensity
        {
            get { return this._ColorIntensity; }
            set { this._ColorIntensity = value; }
        }
        private string _FancyColor;
        public string FancyColor
        {
            get { return this._FancyColor; }
            set { this._FancyColor = value; }
        }
        private string _Clarity;
        public string Clarity
        {
            get { return this._Clarity; }
            set { this._Clarity = value; }
        }
        private string _Cut;
        public string Cut
        {
            get { return this._Cut; }
            set { this._Cut = value; }
        }
        private string _Polish;
        public string Polish
        {
            get { return this._Polish; }
            set { this._Polish = value; }
        }
        private string _Symm;
        public string Symm
        {
            get { return this._Symm; }
            set { this._Symm = value; }
        }
        private string _Location;
        public string Location
        {
            get { return this._Location; }
            set { this._Location = value; }
        }
        private string _Lab;
        public string Lab
        {
            get { return this._Lab; }
            set { this._Lab = value; }
        }
        private string _Ha;
        public string Ha
        {
            get { return this._Ha; }
            set { this._Ha = value; }
        }
        /// <summary>
        /// Prices are held as strings and sent as Varchar, so no number parsing or formatting
        /// happens here. The procedure receives whatever text the caller assigned.
        /// </summary>
        private string _PricePerCts;
        public string PricePerCts
        {
            get { return this._PricePerCts; }
            set { this._PricePerCts = value; }
        }
        private string _PriceTotal;
        public string PriceTotal
        {
            get { return this._PriceTotal; }
            set { this._PriceTotal = value; }
        }
        private string _PriceRapPer;
        public string PriceRapPer
        {
            get { return this._PriceRapPer; }
            set { this._PriceRapPer = value; }
        }
        private string _Fls;
        public string Fls
        {
            get { return this._Fls; }
            set { this._Fls = value; }
        }
        private string _TablePer;
        public string TablePer
        {
            get { return this._TablePer; }
            set { this._TablePer = value; }
        }
        private string _DepthPer;
        public string DepthPer
        {
            get { return this._DepthPer; }
            set { this._DepthPer = value; }
        }
        private string _Girdle;
        public string Girdle
        {
            get { return this._Girdle; }
            set { this._Girdle = value; }
        }
        private string _CuletCond;
        public string CuletCond
        {
            get { return this._CuletCond; }
            set { this._CuletCond = value; }
        }
        private string _CuletSize;
        public string CuletSize
        {
            get { return this._CuletSize; }
            set { this._CuletSize = value; }
        }
        /// <summary>
        /// This and the other int flags (GuarantedAvailable, MyNotes, CertiScan, ThreeDImage,
        /// DiamondImage, SearchPair) are always sent, since an int cannot be null. Leaving one
        /// unset sends 0.
        /// </summary>
        private int _LatestListing;
        public int LatestListing
        {
            get { return this._LatestListing; }
            set { this._LatestListing = value; }
        }
        private int _GuarantedAvailable;
        public int GuarantedAvailable
        {
            get { return this._GuarantedAvailable; }
            set { this._GuarantedAvailable = value; }
        }
        private int _MyNotes;
        public int MyNotes
        {
            get { return this._MyNotes; }
            set { this._MyNotes = value; }
        }
        private string _Length;
        public string Length
        {
            get { return this._Length; }
            set { this._Length = value; }
        }
        private string _Width;
        public string Width
        {
            get { return this._Width; }
            set { this._Width = value; }
        }
        private string _Depth;
        public string Depth
        {
            get { return this._Depth; }
            set { this._Depth = value; }
        }
        private string _Ratio;
        public string Ratio
        {
            get { return this._Ratio; }
            set { this._Ratio = value; }
        }
        private int _CertiScan;
        public int CertiScan
        {
            get { return this._CertiScan; }
            set { this._CertiScan = value; }
        }
        private int _threeDImage;
        public int ThreeDImage
        {
            get { return this._threeDImage; }
            set { this._threeDImage = value; }
        }
        private int _DiamondImage;
        public int DiamondImage
        {
            get { return this._DiamondImage; }
            set { this._DiamondImage = value; }
        }
        private string _LotNo;
        public string LotNo
        {
            get { return this._LotNo; }
            set { this._LotNo = value; }
        }
        /// <summary>
        /// Milky follows the null-to-DBNull rule, but TableInclusion, EyeClean, Open, Natural,
        /// Black and Spread do not. When those six are null, their parameter is left out of the
        /// call entirely.
        /// </summary>
        private string _Milky;
        public string Milky
        {
            get { return this._Milky; }
            set { this._Milky = value; }
        }
        private string _TableInclusion;
        public string TableInclusion
        {
            get { return this._TableInclusion; }
            set { this._TableInclusion = value; }
        }
        private string _EyeClean;
        public string EyeClean
        {
            get { return this._EyeClean; }
            set { this._EyeClean = value; }
        }
        private string _Tint;
        public string Tint
        {
            get { return this._Tint; }
            set { this._Tint = value; }
        }
        private string _Sort1;
        public string Sort1
        {
            get { return this._Sort1; }
            set { this._Sort1 = value; }
        }
        private string _Sort2;
        public string Sort2
        {
            get { return this._Sort2; }
            set { this._Sort2 = value; }
        }
        private string _Sort3;
        public string Sort3
        {
            get { return this._Sort3; }
            set { this._Sort3 = value; }
        }
        private string _Sort4;
        public string Sort4
        {
            get { return this._Sort4; }
            set { this._Sort4 = value; }
        }
        private string _Sort5;
        public string Sort5
        {
            get { return this._Sort5; }
            set { this._Sort5 = value; }
        }
        private string _Sort6;
        public string Sort6
        {
            get { return this._Sort6; }
            set { this._Sort6 = value; }
        }
        private string _Sort7;
        public string Sort7
        {
            get { return this._Sort7; }
            set { this._Sort7 = value; }
        }
        private string _Sort8;
        public string Sort8
        {
            get { return this._Sort8; }
            set { this._Sort8 = value; }
        }
        private string _Sort9;
        public string Sort9
        {
            get { return this._Sort9; }
            set { this._Sort9 = value; }
        }
        private string _Sort10;
        public string Sort10
        {
            get { return this._Sort10; }
            set { this._Sort10 = value; }
        }
        private int _SearchPair;
        public int SearchPair
        {
            get { return this._SearchPair; }
            set { this._SearchPair = value; }
        }
        private string _Open;
        public string Open
        {
            get { return this._Open; }
            set { this._Open = value; }
        }
        private string _Natural;
        public string Natural
        {
            get { return this._Natural; }
            set { this._Natural = value; }
        }
        private string _Black;
        public string Black
        {
            get { return this._Black; }
            set { this._Black = value; }
        }
        private string _Spread;
        public string Spread
        {
            get { return this._Spread; }
            set { this._Spread = value; }
        }
        private int _TransType;
        public int TransType
        {
            get { return this._TransType; }
            set { this._TransType = value; }
        }

        /// <summary>
        /// Returns rows of USER_SAVED_SEARCH as the DataTable that SQ.GetData produces. Any failure
        /// propagates to the caller rather than being turned into a message.
        /// </summary>
        public DataTable GetUSER_SAVED_SEARCH(string Website, string WhereCondition)
        {
            // A fresh helper is created for every call, so each read opens and closes its own
            // connection independently of the entity's properties.
            PribevioSqlDB SQ = new PribevioSqlDB();
            try
            {
                string strSQL = string.Empty;
                // WHERE 1=1 lets WhereCondition be either empty or a fragment that starts with a
                // connective. For example, " AND USER_ID = 5" yields "SELECT * FROM
                // USER_SAVED_SEARCH WHERE 1=1  AND USER_ID = 5", while an empty string yields
                // every row. The fragment is appended verbatim, so it must be valid SQL on its
                // own.
                strSQL = "SELECT * FROM USER_SAVED_SEARCH WHERE 1=1 " + WhereCondition;
                // Returning from inside the try still runs the finally block. GetData has already
                // produced the table before CloseCon runs, and only then does the caller receive
                // it.
                return SQ.GetData(strSQL);
            }
            catch (Exception)
            {
                // A bare throw rethrows the same exception with its stack trace intact, and the
                // finally block still closes the connection first.
                throw;
            }
            finally
            {
                // Runs on both the success and the failure path, so every helper created here gets
                // CloseCon called exactly once.
                SQ.CloseCon();
            }
        }
        /// <summary>
        /// Writes the entity through SP_USER_SAVED_SEARCH and reports the outcome as a string
        /// rather than by exceptions. A success returns one of four fixed messages chosen by
        /// TransType. A failure anywhere in the try returns the exception's Message instead, so
        /// callers must inspect the text to tell the two apart.
        /// </summary>
        public string PopulateRecord( string WebsiteName)
        {
            // Starts empty and stays empty when execution succeeds but TransType is outside 0 to
            // 3.
            string Msg = string.Empty;
            PribevioSqlDB SQ = new PribevioSqlDB();
            try
            {

                // Names the stored procedure before any parameter is added. Every AddCmdParameter
                // call below, and the final ExecuteCommand, act on this same SQ instance.
                SQ.Prepare("SP_USER_SAVED_SEARCH", CType.StoredProcedure);
                //Add new parameters
                SQ.AddCmdParameter("@SRNO", DType.Int, Srno, ParaDirection.In, false);
                // Int values are passed directly, with no ValidString call and no null branch.
                SQ.AddCmdParameter("@USER_ID", DType.Int, UserId, ParaDirection.In, false);
                // No null branch here, unlike the parameters that follow, so a null SearchName
                // still goes through SQ.ValidString.
                SQ.AddCmdParameter("@SEARCH_NAME", DType.Varchar, SQ.ValidString(SearchName), ParaDirection.In, false);
                // This if/else pattern repeats for each nullable string filter. For example, Shape
                // "RD" sends ValidString("RD") as @SHAPE, while Shape null sends DBNull.Value.
                // Either way, @SHAPE is always present in the call.
                if (Shape != null)
                {
                    SQ.AddCmdParameter("@SHAPE", DType.Varchar, SQ.ValidString(Shape), ParaDirection.In, false);
                }
                else
                {
                    SQ.AddCmdParameter("@SHAPE", DType.Varchar, DBNull.Value, ParaDirection.In, false);
                }
                if (Cts != null)
                {
                    SQ.AddCmdParameter("@CTS", DType.Varchar, SQ.ValidString(Cts), ParaDirection.In, false);
                }
                else
                {
                    SQ.AddCmdParameter("@CTS", DType.Varchar, DBNull.Value, ParaDirection.In, false);
                }
                if (WhiteColor != null)
                {
                    SQ.AddCmdParameter("@WHITE_COLOR", DType.Varchar, SQ.ValidString(WhiteColor), ParaDirection.In, false);
                }
                else
                {
                    SQ.AddCmdParameter("@WHITE_COLOR", DType.Varchar, DBNull.Value, ParaDirection.In, false);
                }
                if (ColorOvertone != null)
                {
                    SQ.AddCmdParameter("@COLOR_OVERTONE", DType.Varchar, SQ.ValidString(ColorOvertone), ParaDirection.In, false);
                }
                else
                {
                    SQ.AddCmdParameter("@COLOR_OVERTONE", DType.Varchar, DBNull.Value, ParaDirection.In, false);
                }
                if (ColorIntensity != null)
                {
                    SQ.AddCmdParameter("@COLOR_INTENSITY", DType.Varchar, SQ.ValidString(ColorIntensity), ParaDirection.In, false);
                }
                else
                {
                    SQ.AddCmdParameter("@COLOR_INTENSITY", DType.Varchar, DBNull.Value, ParaDirection.In, false);
                }
                if (FancyColor != null)
                {
                    SQ.AddCmdParameter("@FANCY_COLOR", DType.Varchar, SQ.ValidString(FancyColor), ParaDirection.In, false);
                }
                else
                {
                    SQ.AddCmdParameter("@FANCY_COLOR", DType.Varchar, DBNull.Value, ParaDirection.In, false);
                }
                if (Clarity != null)
                {
                    SQ.AddCmdParameter("@CLARITY", DType.Varchar, SQ.ValidString(Clarity), ParaDirection.In, false);
                }
                else
                {
                    SQ.AddCmdParameter("@CLARITY", DType.Varchar, DBNull.Value, ParaDirection.In, false);
                }
                if (Cut != null)
                {
                    SQ.AddCmdParameter("@CUT", DType.Varchar, SQ.ValidString(Cut), ParaDirection.In, false);
                }
                else
                {
                    SQ.AddCmdParameter("@CUT", DType.Varchar, DBNull.Value, ParaDirection.In, false);
                }
                if (Polish != null)
                {
                    SQ.AddCmdParameter("@POLISH", DType.Varchar, SQ.ValidString(Polish), ParaDirection.In, false);
                }
                else
                {
                    SQ.AddCmdParameter("@POLISH", DType.Varchar, DBNull.Value, ParaDirection.In, false);
                }
                if (Symm != null)
                {
                    SQ.AddCmdParameter("@SYMM", DType.Varchar, SQ.ValidString(Symm), ParaDirection.In, false);
                }
                else
                {
                    SQ.AddCmdParameter("@SYMM", DType.Varchar, DBNull.Value, ParaDirection.In, false);
                }
                if (Location != null)
                {
                    SQ.AddCmdParameter("@LOCATION", DType.Varchar, SQ.ValidString(Location), ParaDirection.In, false);
                }
                else
                {
                    SQ.AddCmdParameter("@LOCATION", DType.Varchar, DBNull.Value, ParaDirection.In, false);
                }
                if (Lab != null)
                {
                    SQ.AddCmdParameter("@LAB", DType.Varchar, SQ.ValidString(Lab), ParaDirection.In, false);
                }
                else
                {
                    SQ.AddCmdParameter("@LAB", DType.Varchar, DBNull.Value, ParaDirection.In, false);
                }
                if (Ha != null)
                {
                    SQ.AddCmdParameter("@HA", DType.Varchar, SQ.ValidString(Ha), ParaDirection.In, false);
                }
                else
                {
                    SQ.AddCmdParameter("@HA", DType.Varchar, DBNull.Value, ParaDirection.In, false);
                }
                // The three price values are text on the entity and are sent as Varchar. Any
                // numeric meaning is left to the procedure.
                if (PricePerCts != null)
                {
                    SQ.AddCmdParameter("@PRICE_PER_CTS", DType.Varchar, SQ.ValidString(PricePerCts), ParaDirection.In, false);
                }
                else
                {
                    SQ.AddCmdParameter("@PRICE_PER_CTS", DType.Varchar, DBNull.Value, ParaDirection.In, false);
                }
                if (PriceTotal != null)
                {
                    SQ.AddCmdParameter("@PRICE_TOTAL", DType.Varchar, SQ.ValidString(PriceTotal), ParaDirection.In, false);
                }
                else
                {
                    SQ.AddCmdParameter("@PRICE_TOTAL", DType.Varchar, DBNull.Value, ParaDirection.In, false);
                }
                if (PriceRapPer != null)
                {
                    SQ.AddCmdParameter("@PRICE_RAP_PER", DType.Varchar, SQ.ValidString(PriceRapPer), ParaDirection.In, false);
                }
                else
                {
                    SQ.AddCmdParameter("@PRICE_RAP_PER", DType.Varchar, DBNull.Value, ParaDirection.In, false);
                }
                if (Fls != null)
                {
                    SQ.AddCmdParameter("@FLS", DType.Varchar, SQ.ValidString(Fls), ParaDirection.In, false);
                }
                else
                {
                    SQ.AddCmdParameter("@FLS", DType.Varchar, DBNull.Value, ParaDirection.In, false);
                }
                if (TablePer != null)
                {
                    SQ.AddCmdParameter("@TABLE_PER", DType.Varchar, SQ.ValidString(TablePer), ParaDirection.In, false);
                }
                else
                {
                    SQ.AddCmdParameter("@TABLE_PER", DType.Varchar, DBNull.Value, ParaDirection.In, false);
                }
                if (DepthPer != null)
                {
                    SQ.AddCmdParameter("@DEPTH_PER", DType.Varchar, SQ.ValidString(DepthPer), ParaDirection.In, false);
                }
                else
                {
                    SQ.AddCmdParameter("@DEPTH_PER", DType.Varchar, DBNull.Value, ParaDirection.In, false);
                }
                if (Girdle != null)
                {
                    SQ.AddCmdParameter("@GIRDLE", DType.Varchar, SQ.ValidString(Girdle), ParaDirection.In, false);
                }
                else
                {
                    SQ.AddCmdParameter("@GIRDLE", DType.Varchar, DBNull.Value, ParaDirection.In, false);
                }
                if (CuletCond != null)
                {
                    SQ.AddCmdParameter("@CULET_COND", DType.Varchar, SQ.ValidString(CuletCond), ParaDirection.In, false);
                }
                else
                {
                    SQ.AddCmdParameter("@CULET_COND", DType.Varchar, DBNull.Value, ParaDirection.In, false);
                }
                if (CuletSize != null)
                {
                    SQ.AddCmdParameter("@CULET_SIZE", DType.Varchar, SQ.ValidString(CuletSize), ParaDirection.In, false);
                }
                else
                {
                    SQ.AddCmdParameter("@CULET_SIZE", DType.Varchar, DBNull.Value, ParaDirection.In, false);
                }
                // These three flags are sent unconditionally. An entity that never set them sends
                // 0 for each.
                SQ.AddCmdParameter("@LATEST_LISTING", DType.Int, LatestListing, ParaDirection.In, false);
                SQ.AddCmdParameter("@GUARANTED_AVAILABLE", DType.Int, GuarantedAvailable, ParaDirection.In, false);
                SQ.AddCmdParameter("@MY_NOTES", DType.Int, MyNotes, ParaDirection.In, false);
                if (Length != null)
                {
                    SQ.AddCmdParameter("@LENGTH", DType.Varchar, SQ.ValidString(Length), ParaDirection.In, false);
                }
                else
                {
                    SQ.AddCmdParameter("@LENGTH", DType.Varchar, DBNull.Value, ParaDirection.In, false);
                }
                if (Width != null)
                {
                    SQ.AddCmdParameter("@WIDTH", DType.Varchar, SQ.ValidString(Width), ParaDirection.In, false);
                }
                else
                {
                    SQ.AddCmdParameter("@WIDTH", DType.Varchar, DBNull.Value, ParaDirection.In, false);
                }
                if (Depth != null)
                {
                    SQ.AddCmdParameter("@DEPTH", DType.Varchar, SQ.ValidString(Depth), ParaDirection.In, false);
                }
                else
                {
                    SQ.AddCmdParameter("@DEPTH", DType.Varchar, DBNull.Value, ParaDirection.In, false);
                }
                if (Ratio != null)
                {
                    SQ.AddCmdParameter("@RATIO", DType.Varchar, SQ.ValidString(Ratio), ParaDirection.In, false);
                }
                else
                {
                    SQ.AddCmdParameter("@RATIO", DType.Varchar, DBNull.Value, ParaDirection.In, false);
                }
                SQ.AddCmdParameter("@CERTI_SCAN", DType.Int, CertiScan, ParaDirection.In, false);
                // The parameter name here is @3D_IMAGE, although the property is called
                // ThreeDImage.
                SQ.AddCmdParameter("@3D_IMAGE", DType.Int, ThreeDImage, ParaDirection.In, false);
                SQ.AddCmdParameter("@DIAMOND_IMAGE", DType.Int, DiamondImage, ParaDirection.In, false);
                if (LotNo != null)
                {
                    SQ.AddCmdParameter("@LOT_NO", DType.Varchar, SQ.ValidString(LotNo), ParaDirection.In, false);
                }
                else
                {
                    SQ.AddCmdParameter("@LOT_NO", DType.Varchar, DBNull.Value, ParaDirection.In, false);
                }
                // Milky still has the DBNull else branch. The text properties after the sort
                // parameters do not.
                if (Milky != null)
                {
                    SQ.AddCmdParameter("@MILKY", DType.Varchar, SQ.ValidString(Milky), ParaDirection.In, false);
                }
                else
                {
                    SQ.AddCmdParameter("@MILKY", DType.Varchar, DBNull.Value, ParaDirection.In, false);
                }
                if (Tint != null)
                {
                    SQ.AddCmdParameter("@TINT", DType.Varchar, SQ.ValidString(Tint), ParaDirection.In, false);
                }
                else
                {
                    SQ.AddCmdParameter("@TINT", DType.Varchar, DBNull.Value, ParaDirection.In, false);
                }
                // The ten sort slots are sent in order. Each slot falls back to DBNull.Value
                // independently, so a caller can set Sort1 and Sort3 while leaving Sort2 null.
                if (Sort1 != null)
                {
                    SQ.AddCmdParameter("@SORT_1", DType.Varchar, SQ.ValidString(Sort1), ParaDirection.In, false);
                }
                else
                {
                    SQ.AddCmdParameter("@SORT_1", DType.Varchar, DBNull.Value, ParaDirection.In, false);
                }
                if (Sort2 != null)
                {
                    SQ.AddCmdParameter("@SORT_2", DType.Varchar, SQ.ValidString(Sort2), ParaDirection.In, false);
                }
                else
                {
                    SQ.AddCmdParameter("@SORT_2", DType.Varchar, DBNull.Value, ParaDirection.In, false);
                }
                if (Sort3 != null)
                {
                    SQ.AddCmdParameter("@SORT_3", DType.Varchar, SQ.ValidString(Sort3), ParaDirection.In, false);
                }
                else
                {
                    SQ.AddCmdParameter("@SORT_3", DType.Varchar, DBNull.Value, ParaDirection.In, false);
                }
                if (Sort4 != null)
                {
                    SQ.AddCmdParameter("@SORT_4", DType.Varchar, SQ.ValidString(Sort4), ParaDirection.In, false);
                }
                else
                {
                    SQ.AddCmdParameter("@SORT_4", DType.Varchar, DBNull.Value, ParaDirection.In, false);
                }
                if (Sort5 != null)
                {
                    SQ.AddCmdParameter("@SORT_5", DType.Varchar, SQ.ValidString(Sort5), ParaDirection.In, false);
                }
                else
                {
                    SQ.AddCmdParameter("@SORT_5", DType.Varchar, DBNull.Value, ParaDirection.In, false);
                }
                if (Sort6 != null)
                {
                    SQ.AddCmdParameter("@SORT_6", DType.Varchar, SQ.ValidString(Sort6), ParaDirection.In, false);
                }
                else
                {
                    SQ.AddCmdParameter("@SORT_6", DType.Varchar, DBNull.Value, ParaDirection.In, false);
                }
                if (Sort7 != null)
                {
                    SQ.AddCmdParameter("@SORT_7", DType.Varchar, SQ.ValidString(Sort7), ParaDirection.In, false);
                }
                else
                {
                    SQ.AddCmdParameter("@SORT_7", DType.Varchar, DBNull.Value, ParaDirection.In, false);
                }
                if (Sort8 != null)
                {
                    SQ.AddCmdParameter("@SORT_8", DType.Varchar, SQ.ValidString(Sort8), ParaDirection.In, false);
                }
                else
                {
                    SQ.AddCmdParameter("@SORT_8", DType.Varchar, DBNull.Value, ParaDirection.In, false);
                }
                if (Sort9 != null)
                {
                    SQ.AddCmdParameter("@SORT_9", DType.Varchar, SQ.ValidString(Sort9), ParaDirection.In, false);
                }
                else
                {
                    SQ.AddCmdParameter("@SORT_9", DType.Varchar, DBNull.Value, ParaDirection.In, false);
                }
                if (Sort10 != null)
                {
                    SQ.AddCmdParameter("@SORT_10", DType.Varchar, SQ.ValidString(Sort10), ParaDirection.In, false);
                }
                else
                {
                    SQ.AddCmdParameter("@SORT_10", DType.Varchar, DBNull.Value, ParaDirection.In, false);
                }
                // SearchPair is an int, so it is always sent.
                SQ.AddCmdParameter("@SEARCH_PAIR", DType.Int, SearchPair, ParaDirection.In, false);
                // From here on there is no else branch. When Open is null, no @OPEN parameter is
                // added at all, rather than DBNull.Value being sent. For example, Open "Y" adds
                // @OPEN, while Open null leaves the call without it. The same holds for Natural,
                // Black, Spread, TableInclusion and EyeClean.
                if (Open != null)
                {
                    SQ.AddCmdParameter("@OPEN", DType.Varchar, SQ.ValidString(Open), ParaDirection.In, false);
                }
                if (Natural != null)
                {
                    SQ.AddCmdParameter("@NATURAL", DType.Varchar, SQ.ValidString(Natural), ParaDirection.In, false);
                }
                if (Black != null)
                {
                    SQ.AddCmdParameter("@BLACK", DType.Varchar, SQ.ValidString(Black), ParaDirection.In, false);
                }
                if (Spread != null)
                {
                    SQ.AddCmdParameter("@SPREAD", DType.Varchar, SQ.ValidString(Spread), ParaDirection.In, false);
                }
                if (TableInclusion != null)
                {
                    SQ.AddCmdParameter("@TABLE_INCLUSION", DType.Varchar, SQ.ValidString(TableInclusion), ParaDirection.In, false);
                }
                if (EyeClean != null)
                {
                    SQ.AddCmdParameter("@EYE_CLEAN", DType.Varchar, SQ.ValidString(EyeClean), ParaDirection.In, false);
                }
                // TransType is added last, just before execution. It is sent whatever its value,
                // including values outside 0 to 3.
                SQ.AddCmdParameter("@TRANS_TYPE", DType.Int, TransType, ParaDirection.In, false);
                // If this call throws, control jumps straight to the catch block. The TransType
                // messages below are skipped, and Msg becomes the exception text.
                SQ.ExecuteCommand();
                // The message is chosen only after ExecuteCommand returns normally. For example,
                // TransType 2 gives "Your search selection deleted.", while TransType 7 executes
                // the procedure but leaves Msg as string.Empty.
                if (TransType == 0)
                {
                    Msg = "Your search selection saved successfully.";
                }
                else if (TransType == 1)
                {
                    Msg = "Your search selection updated.";
                }
                else if (TransType == 2)
                {
                    Msg = "Your search selection deleted.";
                }
                else if (TransType == 3)
                {
                    Msg = "Your search Name  Updated successfully.";
                }
            }
            catch (Exception ex)
            {
                // The exception is swallowed here and its Message becomes the return value. It
                // comes back through the same string channel as the success messages.
                Msg = ex.Message;
            }
            finally
            {
                // Runs whether execution succeeded or failed, and before Msg is returned. The
                // connection is therefore closed by the time the caller sees any message.
                SQ.CloseCon();
            }
            // Holds one of the four success texts, an exception message, or an empty string.
            return Msg;
        }

    }
}
