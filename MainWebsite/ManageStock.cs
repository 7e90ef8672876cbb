/*
 * Holds one stock record as a flat set of properties and moves stock data between web pages and
 * the SQL database through the PribevioSqlDB helper. To save a record, a caller fills the
 * properties and calls PopulateRecord. It first checks whether the packet already exists, then
 * sends every property to the SP_STOCK procedure and reports an insert, update or delete message.
 * The static listing methods all go through GetWebStockDataSet, which rewrites the stock type and
 * where-condition before calling a listing procedure. GetWebStock, GetWebFMStock and
 * GetWebStockForService then turn its two result tables into JSON text for the browser, while the
 * remaining methods build SQL fragments, run fixed queries or compute average figures from totals.
 */
using MainWebsite.WebLib;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Web;
using System.Web.Script.Serialization;
using System.Web.UI.WebControls;
using System.Web.UI;
using System.Threading;
using Newtonsoft.Json;

namespace MainWebsite
{
    /// <summary>
    /// Instances carry state across calls: PopulateRecord may change TransType and always bumps
    /// TotalRecords on success, so an object reused for a batch of records keeps those values from
    /// one call to the next.
    /// </summary>
    public class ManageStock
    {
        /// <summary>
        /// Nothing is set here, so every field keeps its language default (null strings, zero
        /// numbers, '\0' for Replace, DateTime.MinValue for dates) except Shape and Color, whose
        /// initialisers make them empty strings.
        /// </summary>
        public ManageStock()
        {

        }
        #region "Properties"
        private long _StockId;
        public long StockId
        {
            set
            {
                _StockId = value;
            }
            get
            {
                return _StockId;
            }

        }

        private long _UploadID;
        public long UploadID
        {
            set
            {
                _UploadID = value;
            }
            get
            {
                return _UploadID;
            }

        }

        /// <summary>
        /// Like most text fields, a null or empty ReportNo goes through ChkNull in PopulateRecord
        /// and reaches the procedure as an empty string, never as null.
        /// </summary>
        private string _ReportNo;
        public string ReportNo
        {
            set
            {
                _ReportNo = value;
            }
            get
            {
                return _ReportNo;
            }

        }

        private string _ControlNo;
        public string ControlNo
        {
            set
            {
                _ControlNo = value;
            }
            get
            {
                return _ControlNo;
            }
        }


        private string _PacketNo;
        public string PacketNo
        {
            set
            {
                _PacketNo = value;
            }
            get
            {
                return _PacketNo;
            }
        }



        /// <summary>
        /// Starts as an empty string rather than null; PopulateRecord treats an empty Shape as
        /// "nothing to save" and returns an empty string before touching the database.
        /// </summary>
        private string _Shape = string.Empty;
        public string Shape
        {
            set
            {
                _Shape = value;
            }
            get
            {
                return _Shape;
            }

        }



        /// <summary>
        /// Starts empty like Shape, but unlike Shape an empty Color does not stop PopulateRecord;
        /// ChkNull turns null and empty alike into an empty string.
        /// </summary>
        private string _Color = string.Empty;
        public string Color
        {
            set
            {
                _Color = value;
            }
            get
            {
                return _Color;
            }
        }



        private string _Cut;
        public string Cut
        {
            set
            {
                _Cut = value;
            }
            get
            {
                return _Cut;
            }
        }



        private string _Polish;
        public string Polish
        {
            set
            {
                _Polish = value;
            }
            get
            {
                return _Polish;
            }
        }



        private string _Symm;
        public string Symm
        {
            set
            {
                _Symm = value;
            }
            get
            {
                return _Symm;
            }
        }



        private string _Fls;
        public string Fls
        {
            set
            {
                _Fls = value;
            }
            get
            {
                return _Fls;
            }
        }



        /// <summary>
        /// In PopulateRecord's existence check a null Lab is compared as an empty string, so a
        /// packet stored with an empty LAB matches a record whose Lab was never set.
        /// </summary>
        private string _Lab;
        public string Lab
        {
            set
            {
                _Lab = value;
            }
            get
            {
                return _Lab;
            }
        }



        private string _Purity;
        public string Purity
        {
            set
            {
                _Purity = value;
            }
            get
            {
                return _Purity;
            }
        }



        private double _Cts;
        public double Cts
        {
            set
            {
                _Cts = value;
            }
            get
            {
                return _Cts;
            }
        }



        private double _Length;
        public double Length
        {
            set
            {
                _Length = value;
            }
            get
            {
                return _Length;
            }
        }



        private double _Width;
        public double Width
        {
            set
            {
                _Width = value;
            }
            get
            {
                return _Width;
            }
        }



        private double _Depth;
        public double Depth
        {
            set
            {
                _Depth = value;
            }
            get
            {
                return _Depth;
            }
        }



        private double _TablePer;
        public double TablePer
        {
            set
            {
                _TablePer = value;
            }
            get
            {
                return _TablePer;
            }
        }



        private double _DepthPer;
        public double DepthPer
        {
            set
            {
                _DepthPer = value;
            }
            get
            {
                return _DepthPer;
            }
        }



        private double _CrownAngle;
        public double CrownAngle
        {
            set
            {
                _CrownAngle = value;
            }
            get
            {
                return _CrownAngle;
            }
        }



        private double _CrownHeight;
        public double CrownHeight
        {
            set
            {
                _CrownHeight = value;
            }
            get
            {
                return _CrownHeight;
            }
        }



        private double _PavAngle;
        public double PavAngle
        {
            set
            {
                _PavAngle = value;
            }
            get
            {
                return _PavAngle;
            }
        }



        private double _PavHeight;
        public double PavHeight
        {
            set
            {
                _PavHeight = value;
            }
            get
            {
                return _PavHeight;
            }
        }



        private string _LWD;
        public string LWD
        {
            set
            {
                _LWD = value;
            }
            get
            {
                return _LWD;
            }
        }



        private string _Graining;
        public string Graining
        {
            set
            {
                _Graining = value;
            }
            get
            {
                return _Graining;
            }
        }



        private string _Luster;
        public string Luster
        {
            set
            {
                _Luster = value;
            }
            get
            {
                return _Luster;
            }
        }



        private string _TableNatts;
        public string TableNatts
        {
            set
            {
                _TableNatts = value;
            }
            get
            {
                return _TableNatts;
            }
        }



        private string _SideNatts;
        public string SideNatts
        {
            set
            {
                _SideNatts = value;
            }
            get
            {
                return _SideNatts;
            }
        }



        private string _Pop;
        private string _Top;
        public string Top
        {
            set
            {
                _Top = value;
            }
            get
            {
                return _Top;
            }
        }

        private string _Cop;
        public string Cop
        {
            set
            {
                _Cop = value;
            }
            get
            {
                return _Cop;
            }
        }

        public string Pop
        {
            set
            {
                _Pop = value;
            }
            get
            {
                return _Pop;
            }
        }



        private string _Inclusion;
        public string Inclusion
        {
            set
            {
                _Inclusion = value;
            }
            get
            {
                return _Inclusion;
            }
        }



        private string _InclPattn;
        public string InclPattn
        {
            set
            {
                _InclPattn = value;
            }
            get
            {
                return _InclPattn;
            }
        }



        private string _ReportComment;
        public string ReportComment
        {
            set
            {
                _ReportComment = value;
            }
            get
            {
                return _ReportComment;
            }
        }



        private string _KeyToSymbol;
        public string KeyToSymbol
        {
            set
            {
                _KeyToSymbol = value;
            }
            get
            {
                return _KeyToSymbol;
            }
        }
        private string _LaserInscription;
        public string LaserInscription
        {
            set
            {
                _LaserInscription = value;
            }
            get
            {
                return _LaserInscription;
            }
        }


        private double _DiscPer;
        public double DiscPer
        {
            set
            {
                _DiscPer = value;
            }
            get
            {
                return _DiscPer;
            }
        }



        private double _Rate;
        public double Rate
        {
            set
            {
                _Rate = value;
            }
            get
            {
                return _Rate;
            }
        }



        private double _Value;
        public double Value
        {
            set
            {
                _Value = value;
            }
            get
            {
                return _Value;
            }
        }



        private double _NetRate;
        public double NetRate
        {
            set
            {
                _NetRate = value;
            }
            get
            {
                return _NetRate;
            }
        }



        private double _NetValue;
        public double NetValue
        {
            set
            {
                _NetValue = value;
            }
            get
            {
                return _NetValue;
            }
        }



        private string _HA;
        public string HA
        {
            set
            {
                _HA = value;
            }
            get
            {
                return _HA;
            }
        }



        private string _Brilliancy;
        public string Brilliancy
        {
            set
            {
                _Brilliancy = value;
            }
            get
            {
                return _Brilliancy;
            }
        }



        private string _Shade;
        public string Shade
        {
            set
            {
                _Shade = value;
            }
            get
            {
                return _Shade;
            }
        }



        private string _Proportion;
        public string Proportion
        {
            set
            {
                _Proportion = value;
            }
            get
            {
                return _Proportion;
            }
        }

        public int _Proportion_no = 0;
        public int Proportion_no
        {
            set
            {
                _Proportion_no = value;
            }
            get
            {
                return _Proportion_no;
            }
        }

        private DateTime _TransDate;
        public DateTime TransDate
        {
            set
            {
                _TransDate = value;
            }
            get
            {
                return _TransDate;
            }
        }



        private string _Stage;
        public string Stage
        {
            set
            {
                _Stage = value;
            }
            get
            {
                return _Stage;
            }
        }



        private int _Status;
        public int Status
        {
            set
            {
                _Status = value;
            }
            get
            {
                return _Status;
            }
        }



        private string _Culet;
        public string Culet
        {
            set
            {
                _Culet = value;
            }
            get
            {
                return _Culet;
            }
        }



        private string _Girdle;
        public string Girdle
        {
            set
            {
                _Girdle = value;
            }
            get
            {
                return _Girdle;
            }
        }



        private string _Girdle_Condition;
        public string Girdle_Condition
        {
            set
            {
                _Girdle_Condition = value;
            }
            get
            {
                return _Girdle_Condition;
            }
        }



        /// <summary>
        /// PopulateRecord converts this double to text, passes it through ChkNull and ValidString,
        /// then parses it back to a double; a double's text is never empty, so ChkNull always
        /// returns it unchanged.
        /// </summary>
        private double _Girdle_Per;
        public double Girdle_Per
        {
            set
            {
                _Girdle_Per = value;
            }
            get
            {
                return _Girdle_Per;
            }
        }



        /// <summary>
        /// The image, link and video path fields go through ChkNull only, without the ValidString
        /// step used for most other text fields.
        /// </summary>
        private string _CertiLink;
        public string CertiLink
        {
            set
            {
                _CertiLink = value;
            }
            get
            {
                return _CertiLink;
            }
        }



        private string _CertiImage;
        public string CertiImage
        {
            set
            {
                _CertiImage = value;
            }
            get
            {
                return _CertiImage;
            }
        }





        private string _RealImage;
        public string RealImage
        {
            set
            {
                _RealImage = value;
            }
            get
            {
                return _RealImage;
            }
        }



        private string _ArrowImage;

        private string _HeartImage;
        public string HeartImage
        {
            set
            {
                _HeartImage = value;
            }
            get
            {
                return _HeartImage;
            }
        }




        public string ArrowImage
        {
            set
            {
                _ArrowImage = value;
            }
            get
            {
                return _ArrowImage;
            }
        }



        private string _AssetScopeImage;
        public string AssetScopeImage
        {
            set
            {
                _AssetScopeImage = value;
            }
            get
            {
                return _AssetScopeImage;
            }
        }



        private string _DiagramImage;
        public string DiagramImage
        {
            set
            {
                _DiagramImage = value;
            }
            get
            {
                return _DiagramImage;
            }
        }



        private string _VideoPath;
        public string VideoPath
        {
            set
            {
                _VideoPath = value;
            }
            get
            {
                return _VideoPath;
            }
        }



        private string _CuletCond;
        public string CuletCond
        {
            set
            {
                _CuletCond = value;
            }
            get
            {
                return _CuletCond;
            }
        }



        private string _CuletSize;
        public string CuletSize
        {
            set
            {
                _CuletSize = value;
            }
            get
            {
                return _CuletSize;
            }
        }



        private string _Location;
        public string Location
        {
            set
            {
                _Location = value;
            }
            get
            {
                return _Location;
            }
        }



        private string _FancyColor;
        public string FancyColor
        {
            set
            {
                _FancyColor = value;
            }
            get
            {
                return _FancyColor;
            }
        }



        private string _ColorOvertone;
        public string ColorOvertone
        {
            set
            {
                _ColorOvertone = value;
            }
            get
            {
                return _ColorOvertone;
            }
        }



        private string _ColorIntensity;
        public string ColorIntensity
        {
            set
            {
                _ColorIntensity = value;
            }
            get
            {
                return _ColorIntensity;
            }
        }


        private string _UD_1;
        public string UD1
        {
            set
            {
                _UD_1 = value;
            }
            get
            {
                return _UD_1;
            }
        }



        private string _UD_2;
        public string UD2
        {
            set
            {
                _UD_2 = value;
            }
            get
            {
                return _UD_2;
            }
        }



        private string _UD_3;
        public string UD3
        {
            set
            {
                _UD_3 = value;
            }
            get
            {
                return _UD_3;
            }
        }



        private string _UD_4;
        public string UD4
        {
            set
            {
                _UD_4 = value;
            }
            get
            {
                return _UD_4;
            }
        }



        private string _UD_5;
        public string UD5
        {
            set
            {
                _UD_5 = value;
            }
            get
            {
                return _UD_5;
            }
        }



        private string _UD_6;
        public string UD6
        {
            set
            {
                _UD_6 = value;
            }
            get
            {
                return _UD_6;
            }
        }



        private string _UD_7;
        public string UD7
        {
            set
            {
                _UD_7 = value;
            }
            get
            {
                return _UD_7;
            }
        }



        private string _UD_8;
        public string UD8
        {
            set
            {
                _UD_8 = value;
            }
            get
            {
                return _UD_8;
            }
        }



        private string _UD_9;
        public string UD9
        {
            set
            {
                _UD_9 = value;
            }
            get
            {
                return _UD_9;
            }
        }



        private string _UD_10;
        public string UD10
        {
            set
            {
                _UD_10 = value;
            }
            get
            {
                return _UD_10;
            }
        }



        private string _UD_11;
        public string UD11
        {
            set
            {
                _UD_11 = value;
            }
            get
            {
                return _UD_11;
            }
        }



        private string _UD_12;
        public string UD12
        {
            set
            {
                _UD_12 = value;
            }
            get
            {
                return _UD_12;
            }
        }



        private string _UD_13;
        public string UD13
        {
            set
            {
                _UD_13 = value;
            }
            get
            {
                return _UD_13;
            }
        }



        private string _UD_14;
        public string UD14
        {
            set
            {
                _UD_14 = value;
            }
            get
            {
                return _UD_14;
            }
        }



        private string _UD_15;
        public string UD15
        {
            set
            {
                _UD_15 = value;
            }
            get
            {
                return _UD_15;
            }
        }



        private string _UD_16;
        public string UD16
        {
            set
            {
                _UD_16 = value;
            }
            get
            {
                return _UD_16;
            }
        }



        private string _UD_17;
        public string UD17
        {
            set
            {
                _UD_17 = value;
            }
            get
            {
                return _UD_17;
            }
        }



        private string _UD_18;
        public string UD18
        {
            set
            {
                _UD_18 = value;
            }
            get
            {
                return _UD_18;
            }
        }



        private string _UD_19;
        public string UD19
        {
            set
            {
                _UD_19 = value;
            }
            get
            {
                return _UD_19;
            }
        }



        private string _UD_20;
        public string UD20
        {
            set
            {
                _UD_20 = value;
            }
            get
            {
                return _UD_20;
            }
        }


        private string _FLS_COLOR;
        public string FLS_COLOR
        {
            set
            {
                _FLS_COLOR = value;
            }
            get
            {
                return _FLS_COLOR;
            }
        }

        private string _EYE_CLEAN;
        public string EYE_CLEAN
        {
            set
            {
                _EYE_CLEAN = value;
            }
            get
            {
                return _EYE_CLEAN;
            }
        }


        private string _POINTER;
        public string POINTER
        {
            set
            {
                _POINTER = value;
            }
            get
            {
                return _POINTER;
            }
        }

        private int _POINTER_NO;
        public int POINTER_NO
        {
            set
            {
                _POINTER_NO = value;
            }
            get
            {
                return _POINTER_NO;
            }
        }


        private string _OPEN_INCLUSION;
        public string OPEN_INCLUSION
        {
            set
            {
                _OPEN_INCLUSION = value;
            }
            get
            {
                return _OPEN_INCLUSION;
            }
        }

        private string _BLACK_INCLUSION;
        public string BLACK_INCLUSION
        {
            set
            {
                _BLACK_INCLUSION = value;
            }
            get
            {
                return _BLACK_INCLUSION;
            }
        }

        private string _TABLE_INCLUSION;
        public string TABLE_INCLUSION
        {
            set
            {
                _TABLE_INCLUSION = value;
            }
            get
            {
                return _TABLE_INCLUSION;
            }
        }

        private double _DIAMETER;
        public double Diameter
        {
            set
            {
                _DIAMETER = value;
            }
            get
            {
                return _DIAMETER;
            }
        }


        private string _Milky;
        public string Milky
        {
            set
            {
                _Milky = value;
            }
            get
            {
                return _Milky;
            }
        }


        private string _Tinge;
        public string Tinge
        {
            set
            {
                _Tinge = value;
            }
            get
            {
                return _Tinge;
            }
        }


        private char _Replace;
        public char Replace
        {
            set
            {
                _Replace = value;
            }
            get
            {
                return _Replace;
            }
        }



        /// <summary>
        /// PopulateRecord reads 0, 1 and 2 as insert, update and delete when choosing its result
        /// message; it overwrites any value other than 2 with 1 when the packet already exists, and
        /// that change stays on the instance.
        /// </summary>
        private int _TransType;
        public int TransType
        {
            set
            {
                _TransType = value;
            }
            get
            {
                return _TransType;
            }
        }

        /// <summary>
        /// PopulateRecord adds one after each call that reaches the procedure without an exception;
        /// nothing in this class resets it.
        /// </summary>
        private int _TotalRecords;
        public int TotalRecords
        {
            set
            {
                _TotalRecords = value;
            }
            get
            {
                return _TotalRecords;
            }
        }
        /// <summary>
        /// Star and Lowers are decimals but PopulateRecord declares their parameters with the Float
        /// type after Convert.ToDecimal.
        /// </summary>
        private decimal _Star;
        public decimal Star
        {
            set
            {
                _Star = value;
            }
            get
            {
                return _Star;
            }
        }

        private decimal _Lowers;
        public decimal Lowers
        {
            set
            {
                _Lowers = value;
            }
            get
            {
                return _Lowers;
            }
        }

        private string _Comments;
        public string Comments
        {
            set
            {
                _Comments = value;
            }
            get
            {
                return _Comments;
            }
        }

        private string _Center_Natts;
        public string Center_Natts
        {
            set
            {
                _Center_Natts = value;
            }
            get
            {
                return _Center_Natts;
            }
        }

        private string _Side_Crystal;
        public string Side_Crystal
        {
            set
            {
                _Side_Crystal = value;
            }
            get
            {
                return _Side_Crystal;
            }
        }

        private string _Center_Crystal;
        public string Center_Crystal
        {
            set
            {
                _Center_Crystal = value;
            }
            get
            {
                return _Center_Crystal;
            }
        }

        private string _Side_Feather;
        public string Side_Feather
        {
            set
            {
                _Side_Feather = value;
            }
            get
            {
                return _Side_Feather;
            }
        }

        private string _Center_Feather;
        public string Center_Feather
        {
            set
            {
                _Center_Feather = value;
            }
            get
            {
                return _Center_Feather;
            }
        }


        private DateTime _FirstDate;
        public DateTime FirstDate
        {
            set
            {
                _FirstDate = value;
            }
            get
            {
                return _FirstDate;
            }
        }
        private DateTime _ConfDate;
        public DateTime ConfDate
        {
            set
            {
                _ConfDate = value;
            }
            get
            {
                return _ConfDate;
            }
        }

        private string _Stone_type;

        public string Stone_type
        {
            get { return _Stone_type; }
            set { _Stone_type = value; }
        }


        private DateTime? _Deal_from;
        public DateTime? Deal_from
        {
            get { return _Deal_from; }
            set { _Deal_from = value; }
        }

        private DateTime? _Deal_to;
        public DateTime? Deal_to
        {
            get { return _Deal_to; }
            set { _Deal_to = value; }
        }


        private string _Natural;
        public string Natural
        {
            set
            {
                _Natural = value;
            }
            get
            {
                return _Natural;
            }
        }


        private string _Spread;
        public string Spread
        {
            set
            {
                _Spread = value;
            }
            get
            {
                return _Spread;
            }
        }

        private int _Comp_Code;
        public int Comp_Code
        {
            get { return _Comp_Code; }
            set { _Comp_Code = value; }
        }

        private string _Pair_Packet_No;
        public string PairPacketNo
        {
            get { return _Pair_Packet_No; }
            set { _Pair_Packet_No = value; }
        }

        private string _Comment_1;
        public string Comment_1
        {
            get { return _Comment_1; }
            set { _Comment_1 = value; }
        }

        private string _Comment_2;
        public string Comment_2
        {
            get { return _Comment_2; }
            set { _Comment_2 = value; }
        }
        #endregion "Properties"
        #region "Methods"
        /// <summary>
        /// Returns 0 when the stock table is empty and otherwise the highest upload_id in it, using
        /// two scalar queries on a new PribevioSqlDB instance; the WebSite argument does not affect
        /// the query.
        /// </summary>
        public long GetStockUploadID(string WebSite)
        {
            PribevioSqlDB Db = new PribevioSqlDB();
            try
            {
                string sSql = string.Empty;
                // The count comes first so an empty table yields 0 directly instead of reading max
                // over no rows, which SQL returns as NULL.
                sSql = "SELECT count(*) FROM stock";
                long _Count = 0;
                _Count = (System.Convert.ToInt64(Db.ExecuteMyScalar(sSql)));
                if (_Count > 0)
                {
                    // Example: with stored upload_id values 3, 3 and 7 the count is 3, so the
                    // second query runs and 7 is returned.
                    sSql = "SELECT max(upload_id) FROM stock";
                    _Count = (System.Convert.ToInt64(Db.ExecuteMyScalar(sSql)));
                }
                return _Count;
            }
            catch (Exception)
            {
                // Exceptions propagate unchanged to the caller; only the connection cleanup below
                // is guaranteed.
                throw;
            }
            finally
            {
                // Runs on both the success and the exception path, so the connection opened by the
                // scalar queries is always closed.
                Db.CloseCon();
            }
        }

        /// <summary>
        /// Builds a SQL predicate text that matches rows whose GIRDLE range overlaps the codes
        /// FromCode and ToCode. Codes are compared by their rank from DBO.GET_CATE_NO in the
        /// 'GIRDLE*' category, not as text.
        /// </summary>
        public String GetGirdleCode(String FromCode, String ToCode)
        {
            // GIRDLE is split at its first hyphen into a lower and an upper code. The row matches
            // when either part ranks between FromCode and ToCode, because AND binds tighter than
            // OR inside the outer parentheses. Example: GIRDLE "A-C" gives "A" and "C", and the
            // row matches if either ranks within the range. The expression expects every GIRDLE
            // value to contain a hyphen. Both input codes pass through SqlText so embedded quotes
            // are doubled.
            return "(DBO.GET_CATE_NO('GIRDLE*',SUBSTRING(GIRDLE,1,CHARINDEX('-',GIRDLE)-1)) >= DBO.GET_CATE_NO('GIRDLE*','" + SqlText(FromCode) + "') " + Environment.NewLine +
                   " AND DBO.GET_CATE_NO('GIRDLE*',SUBSTRING(GIRDLE,1,CHARINDEX('-',GIRDLE)-1)) <= DBO.GET_CATE_NO('GIRDLE*','" + SqlText(ToCode) + "') " + Environment.NewLine +
                   " OR  DBO.GET_CATE_NO('GIRDLE*',SUBSTRING(GIRDLE,CHARINDEX('-',GIRDLE)+1,LEN(GIRDLE)))>=DBO.GET_CATE_NO('GIRDLE*','" + SqlText(FromCode) + "') " + Environment.NewLine +
                   " AND DBO.GET_CATE_NO('GIRDLE*',SUBSTRING(GIRDLE,CHARINDEX('-',GIRDLE)+1,LEN(GIRDLE))) <=DBO.GET_CATE_NO('GIRDLE*','" + SqlText(ToCode) + "')) ";
        }

        //Query dependent on the selection given from the search form window.
        public System.Data.DataTable SelectGetStock
            (long UserId, string SelectField, string WhereCondition, string Type, string WebSite)
        {
            PribevioSqlDB Db = new PribevioSqlDB();
            try
            {
                string sSql = string.Empty;
                object _Query;
                System.Data.DataTable dt = new System.Data.DataTable();
                // The SQL body for the listing is stored as text in QUERY_MAS under Type; only the
                // Type value has its quotes doubled here.
                sSql = " SELECT QUERY FROM QUERY_MAS WHERE TYPE='" + (Type ?? string.Empty).Replace("'", "''") + "'";                
                _Query = Db.ExecuteMyScalar(sSql);
                // The concatenation closes a derived table: SelectField plus the stored query must
                // leave an open parenthesis, and the stored text must end where " AND A.USER_ID="
                // can follow, with a table aliased A. A UserId of 0 or less skips the user filter.
                if (UserId > 0)
                {
                    // WhereCondition is appended after "WHERE 1=1" verbatim, so it must start with
                    // AND or OR and refer to the columns of the derived table C.
                    dt = Db.GetData(SelectField + _Query + " AND A.USER_ID=" + UserId + " ) C WHERE 1=1 " + WhereCondition);
                }
                else
                {
                    dt = Db.GetData(SelectField + _Query + " ) C WHERE 1=1 " + WhereCondition);
                }
                
                return dt;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Runs the SP_GET_STOCK procedure with the whole where-condition passed as one text
        /// parameter and returns its result table.
        /// </summary>
        public System.Data.DataTable GetStock_SP(string WhereCondition, string WebSite)
        {
            PribevioSqlDB Db = new PribevioSqlDB();
            try
            {
                string sSql = string.Empty;
                object _Query;
                System.Data.DataTable dt = new System.Data.DataTable();
                

                // Prepare must come before AddCmdParameter, since the parameters are attached to
                // the command it sets up; here the condition travels as a parameter value rather
                // than being spliced into SQL text.
                Db.Prepare("SP_GET_STOCK", CType.StoredProcedure);
                Db.AddCmdParameter("@WHERE_COND", DType.Varchar, WhereCondition, ParaDirection.In);
                dt = Db.ExecuteCommandDataReturn();
                return dt;
            }
            catch (Exception)
            {
                throw;
            }
        }

        //It Fecthes the resultset of View to Notepad Window in the Enquiry page.
        public System.Data.DataTable GetStockNotes
        (string WhereCondition, string WebSite)
        {
            PribevioSqlDB Db = new PribevioSqlDB();
            try
            {
                string sSql = string.Empty;
                // At most 50 rows are returned, and with no ORDER BY the server decides which 50;
                // WhereCondition must begin with AND or OR to follow "WHERE 1=1".
                sSql = "SELECT TOP 50 * FROM VIEW_STOCK_NOTES WHERE 1=1 " + WhereCondition;                
                System.Data.DataTable dt = new System.Data.DataTable();
                dt = Db.GetData(sSql);
                
                return dt;
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                // The connection is closed whether GetData succeeded or threw.
                Db.CloseCon();
            }
        }

        /// <summary>
        /// Returns the table it is given, unchanged and without copying.
        /// </summary>
        public System.Data.DataTable GetDataForGrid(DataTable test)
        {
            return test;
        }

        /// <summary>
        /// Turns null into an empty string and doubles each single quote so the value can sit
        /// inside a quoted SQL literal; for example a'b becomes a''b.
        /// </summary>
        private static string SqlText(string value)
        {
            return (value ?? string.Empty).Replace("'", "''");
        }

        //Check whether null and return as empty string.
        private string ChkNull(string Value)
        {
            // For null or empty input it returns DBNull.Value.ToString(), which is the empty
            // string, so callers always get a non-null string.
            if (Value == null || Value == string.Empty)
                return System.DBNull.Value.ToString();
            else
                return Value;

        }

        /// <summary>
        /// Saves the current property values through SP_STOCK and returns a message. The result is
        /// an empty string when Shape is empty, an insert, update or delete message chosen by
        /// TransType, or the exception text when any step fails. The connection is closed in every
        /// case.
        /// </summary>
        public string PopulateRecord(string WebSite)
        {

            string sResult = string.Empty;
            PribevioSqlDB Db = new PribevioSqlDB();
            try
            {
                // Returns before any database call; the return still passes through the finally
                // block, so CloseCon runs even though nothing was opened.
                if ((Shape == null || Shape.Length == 0))
                {
                    return "";
                }

                //Packet validation.
                if (TransType != 2 && System.Convert.ToInt64(Db.ExecuteMyScalar("SELECT SRNO FROM STOCK WHERE PACKET_NO='" + PacketNo.Trim().Replace("'", "''") + "' AND LAB='" + (Lab ?? string.Empty).Replace("'", "''") + "'")) > 0)
                {
                    // Unless this is a delete, a stored row with the same packet and lab turns the
                    // call into an update. Example: TransType 0 with an existing packet becomes 1,
                    // and the method reports "Updated" instead of "Inserted".
                    TransType = 1;
                }

                // All parameters below are added in this order after Prepare, and
                // ExecuteCommandReturn runs only once every one is attached.
                Db.Prepare("SP_STOCK", CType.StoredProcedure);
                Db.AddCmdParameter("@SRNO", DType.Int, StockId, ParaDirection.In);
                Db.AddCmdParameter("@REPORT_NO", DType.Varchar, Db.ValidString(ChkNull(ReportNo)), ParaDirection.In);
                Db.AddCmdParameter("@CONTROL_NO", DType.Varchar, Db.ValidString(ChkNull(ControlNo)), ParaDirection.In);
                Db.AddCmdParameter("@PACKET_NO", DType.Varchar, Db.ValidString(ChkNull(PacketNo)), ParaDirection.In);
                Db.AddCmdParameter("@SHAPE", DType.Varchar, Db.ValidString(ChkNull(Shape)), ParaDirection.In);
                Db.AddCmdParameter("@CTS", DType.Double, Cts, ParaDirection.In);
                Db.AddCmdParameter("@COLOR", DType.Varchar, Db.ValidString(ChkNull(Color)), ParaDirection.In);
                Db.AddCmdParameter("@CUT", DType.Varchar, Db.ValidString(ChkNull(Cut)), ParaDirection.In);
                Db.AddCmdParameter("@POLISH", DType.Varchar, Db.ValidString(ChkNull(Polish)), ParaDirection.In);
                Db.AddCmdParameter("@SYMM", DType.Varchar, Db.ValidString(ChkNull(Symm)), ParaDirection.In);
                Db.AddCmdParameter("@FLS", DType.Varchar, Db.ValidString(ChkNull(Fls)), ParaDirection.In);
                Db.AddCmdParameter("@PURITY", DType.Varchar, Db.ValidString(ChkNull(Purity)), ParaDirection.In);
                Db.AddCmdParameter("@LAB", DType.Varchar, Db.ValidString(ChkNull(Lab)), ParaDirection.In);
                Db.AddCmdParameter("@LENGTH_1", DType.Double, System.Convert.ToDouble(Length.ToString()), ParaDirection.In);
                Db.AddCmdParameter("@WIDTH", DType.Double, System.Convert.ToDouble(Width.ToString()), ParaDirection.In);
                Db.AddCmdParameter("@DEPTH", DType.Double, System.Convert.ToDouble(Depth.ToString()), ParaDirection.In);
                Db.AddCmdParameter("@TABLE_PER", DType.Double, System.Convert.ToDouble(TablePer.ToString()), ParaDirection.In);
                Db.AddCmdParameter("@DEPTH_PER", DType.Double, System.Convert.ToDouble(DepthPer.ToString()), ParaDirection.In);
                Db.AddCmdParameter("@CROWN_ANGLE", DType.Double, System.Convert.ToDouble(CrownAngle.ToString()), ParaDirection.In);
                Db.AddCmdParameter("@CROWN_HEIGHT", DType.Double, System.Convert.ToDouble(CrownHeight.ToString()), ParaDirection.In);
                Db.AddCmdParameter("@PAV_ANGLE", DType.Double, System.Convert.ToDouble(PavAngle.ToString()), ParaDirection.In);
                Db.AddCmdParameter("@PAV_HEIGHT", DType.Double, System.Convert.ToDouble(PavHeight.ToString()), ParaDirection.In);
                Db.AddCmdParameter("@LWD", DType.Varchar, Db.ValidString(ChkNull(LWD)), ParaDirection.In);
                Db.AddCmdParameter("@GRAINING", DType.Varchar, Db.ValidString(ChkNull(Graining)), ParaDirection.In);
                Db.AddCmdParameter("@LUSTER", DType.Varchar, Db.ValidString(ChkNull(Luster)), ParaDirection.In);
                Db.AddCmdParameter("@TABLE_NATTS", DType.Varchar, Db.ValidString(ChkNull(TableNatts)), ParaDirection.In);
                Db.AddCmdParameter("@SIDE_NATTS", DType.Varchar, Db.ValidString(ChkNull(SideNatts)), ParaDirection.In);
                Db.AddCmdParameter("@POP", DType.Varchar, Db.ValidString(ChkNull(Pop)), ParaDirection.In);
                Db.AddCmdParameter("@XTOP", DType.Varchar, Db.ValidString(ChkNull(Top)), ParaDirection.In);
                Db.AddCmdParameter("@COP", DType.Varchar, Db.ValidString(ChkNull(Cop)), ParaDirection.In);
                Db.AddCmdParameter("@INCLUSION", DType.Varchar, Db.ValidString(ChkNull(Inclusion)), ParaDirection.In);
                Db.AddCmdParameter("@INCL_PATT", DType.Varchar, Db.ValidString(ChkNull(InclPattn)), ParaDirection.In);
                Db.AddCmdParameter("@REPORT_COMMENT", DType.Varchar, Db.ValidString(ChkNull(ReportComment)), ParaDirection.In);
                Db.AddCmdParameter("@KEY_TO_SYMBOLS", DType.Varchar, Db.ValidString(ChkNull(KeyToSymbol)), ParaDirection.In);
                Db.AddCmdParameter("@DISC_PER", DType.Double, System.Convert.ToDouble(DiscPer), ParaDirection.In);
                Db.AddCmdParameter("@RATE", DType.Double, System.Convert.ToDouble(Rate), ParaDirection.In);
                Db.AddCmdParameter("@VALUE", DType.Double, System.Convert.ToDouble(Value), ParaDirection.In);
                Db.AddCmdParameter("@NET_RATE", DType.Double, System.Convert.ToDouble(NetRate), ParaDirection.In);
                Db.AddCmdParameter("@NET_VALUE", DType.Double, System.Convert.ToDouble(NetValue), ParaDirection.In);
                Db.AddCmdParameter("@HA", DType.Varchar, Db.ValidString(ChkNull(HA)), ParaDirection.In);
                Db.AddCmdParameter("@BRILLIANCY", DType.Varchar, Db.ValidString(ChkNull(Brilliancy)), ParaDirection.In);
                Db.AddCmdParameter("@SHADE", DType.Varchar, Db.ValidString(ChkNull(Shade)), ParaDirection.In);
                Db.AddCmdParameter("@PROPORTION", DType.Varchar, Db.ValidString(ChkNull(Proportion)), ParaDirection.In);
                Db.AddCmdParameter("@PROPORTION_NO", DType.Int, Proportion_no, ParaDirection.In);
                Db.AddCmdParameter("@STAGE", DType.Varchar, Db.ValidString(ChkNull(Stage)), ParaDirection.In);
                // Every saved record is sent with status 1 regardless of the Status property.
                Db.AddCmdParameter("@STATUS", DType.Int, 1, ParaDirection.In);
                Db.AddCmdParameter("@CULET", DType.Varchar, Db.ValidString(ChkNull(Culet)), ParaDirection.In);
                Db.AddCmdParameter("@GIRDLE", DType.Varchar, Db.ValidString(ChkNull(Girdle)), ParaDirection.In);
                Db.AddCmdParameter("@GIRDLE_COND", DType.Varchar, Db.ValidString(ChkNull(Girdle_Condition)), ParaDirection.In);
                // Girdle_Per is turned into text and parsed back as a double before being sent
                // with the Float type.
                Db.AddCmdParameter("@GIRDLE_PER", DType.Float, System.Convert.ToDouble(Db.ValidString(ChkNull(Girdle_Per.ToString()))), ParaDirection.In);
                Db.AddCmdParameter("@CERTI_LINK", DType.Varchar, ChkNull(CertiLink), ParaDirection.In);
                Db.AddCmdParameter("@REAL_IMAGE", DType.Varchar, ChkNull(RealImage), ParaDirection.In);
                Db.AddCmdParameter("@CERTI_IMAGE", DType.Varchar, ChkNull(CertiImage), ParaDirection.In);
                Db.AddCmdParameter("@ASST_SCOPE_IMAGE", DType.Varchar, ChkNull(AssetScopeImage), ParaDirection.In);
                Db.AddCmdParameter("@DIAGRAM_IMAGE", DType.Varchar, ChkNull(DiagramImage), ParaDirection.In);
                Db.AddCmdParameter("@HEART_IMAGE", DType.Varchar, ChkNull(HeartImage), ParaDirection.In);
                Db.AddCmdParameter("@ARROW_IMAGE", DType.Varchar, ChkNull(ArrowImage), ParaDirection.In);
                Db.AddCmdParameter("@VIDEO_PATH", DType.Varchar, ChkNull(VideoPath), ParaDirection.In);
                Db.AddCmdParameter("@CULET_COND", DType.Varchar, ChkNull(CuletCond), ParaDirection.In);
                Db.AddCmdParameter("@CULET_SIZE", DType.Varchar, ChkNull(CuletSize), ParaDirection.In);
                Db.AddCmdParameter("@LOCATION", DType.Varchar, ChkNull(Location), ParaDirection.In);
                Db.AddCmdParameter("@FANCY_COLOR", DType.Varchar, ChkNull(FancyColor), ParaDirection.In);
                Db.AddCmdParameter("@COLOR_OVERTONE", DType.Varchar, ChkNull(ColorOvertone), ParaDirection.In);
                Db.AddCmdParameter("@COLOR_INTENSITY", DType.Varchar, ChkNull(ColorIntensity), ParaDirection.In);
                Db.AddCmdParameter("@UD_1", DType.Varchar, Db.ValidString(ChkNull(UD1)), ParaDirection.In);
                Db.AddCmdParameter("@UD_2", DType.Varchar, Db.ValidString(ChkNull(UD2)), ParaDirection.In);
                Db.AddCmdParameter("@UD_3", DType.Varchar, Db.ValidString(ChkNull(UD3)), ParaDirection.In);
                Db.AddCmdParameter("@UD_4", DType.Varchar, Db.ValidString(ChkNull(UD4)), ParaDirection.In);
                Db.AddCmdParameter("@UD_5", DType.Varchar, Db.ValidString(ChkNull(UD5)), ParaDirection.In);
                Db.AddCmdParameter("@UD_6", DType.Varchar, Db.ValidString(ChkNull(UD6)), ParaDirection.In);
                Db.AddCmdParameter("@UD_7", DType.Varchar, Db.ValidString(ChkNull(UD7)), ParaDirection.In);
                Db.AddCmdParameter("@UD_8", DType.Varchar, Db.ValidString(ChkNull(UD8)), ParaDirection.In);
                Db.AddCmdParameter("@UD_9", DType.Varchar, Db.ValidString(ChkNull(UD9)), ParaDirection.In);
                Db.AddCmdParameter("@UD_10", DType.Varchar, Db.ValidString(ChkNull(UD10)), ParaDirection.In);
                Db.AddCmdParameter("@UD_11", DType.Varchar, Db.ValidString(ChkNull(UD11)), ParaDirection.In);
                Db.AddCmdParameter("@UD_12", DType.Varchar, Db.ValidString(ChkNull(UD12)), ParaDirection.In);
                Db.AddCmdParameter("@UD_13", DType.Varchar, Db.ValidString(ChkNull(UD13)), ParaDirection.In);
                Db.AddCmdParameter("@UD_14", DType.Varchar, Db.ValidString(ChkNull(UD14)), ParaDirection.In);
                Db.AddCmdParameter("@UD_15", DType.Varchar, Db.ValidString(ChkNull(UD15)), ParaDirection.In);
                Db.AddCmdParameter("@UD_16", DType.Varchar, Db.ValidString(ChkNull(UD16)), ParaDirection.In);
                Db.AddCmdParameter("@UD_17", DType.Varchar, Db.ValidString(ChkNull(UD17)), ParaDirection.In);
                Db.AddCmdParameter("@UD_18", DType.Varchar, Db.ValidString(ChkNull(UD18)), ParaDirection.In);
                Db.AddCmdParameter("@UD_19", DType.Varchar, Db.ValidString(ChkNull(UD19)), ParaDirection.In);
                Db.AddCmdParameter("@UD_20", DType.Varchar, Db.ValidString(ChkNull(UD20)), ParaDirection.In);
                Db.AddCmdParameter("@FLS_COLOR", DType.Varchar, Db.ValidString(ChkNull(FLS_COLOR)), ParaDirection.In);
                Db.AddCmdParameter("@NATURAL", DType.Varchar, Db.ValidString(ChkNull(Natural)), ParaDirection.In);
                Db.AddCmdParameter("@OPEN_INCLUSION", DType.Varchar, Db.ValidString(ChkNull(OPEN_INCLUSION)), ParaDirection.In);
                Db.AddCmdParameter("@BLACK_INCLUSION", DType.Varchar, Db.ValidString(ChkNull(BLACK_INCLUSION)), ParaDirection.In);
                Db.AddCmdParameter("@TABLE_INCLUSION", DType.Varchar, Db.ValidString(ChkNull(TABLE_INCLUSION)), ParaDirection.In);
                Db.AddCmdParameter("@SPREAD", DType.Varchar, Db.ValidString(ChkNull(Spread)), ParaDirection.In);
                Db.AddCmdParameter("@EYE_CLEAN", DType.Varchar, Db.ValidString(ChkNull(EYE_CLEAN)), ParaDirection.In);
                Db.AddCmdParameter("@DIAMETER", DType.Double, System.Convert.ToDouble(Diameter), ParaDirection.In);
                Db.AddCmdParameter("@MILKY", DType.Varchar, Db.ValidString(ChkNull(Milky)), ParaDirection.In);
                Db.AddCmdParameter("@TINGE", DType.Varchar, Db.ValidString(ChkNull(Tinge)), ParaDirection.In);
                Db.AddCmdParameter("@LASER_INSCRIPTION", DType.Varchar, Db.ValidString(ChkNull(LaserInscription)), ParaDirection.In);
                Db.AddCmdParameter("@POINTER", DType.Varchar, Db.ValidString(ChkNull(POINTER)), ParaDirection.In);
                Db.AddCmdParameter("@POINTER_NO", DType.Int, POINTER_NO, ParaDirection.In);
                // Both dates are stamped with the server's current local time on every call, for
                // inserts and updates alike; the FirstDate and ConfDate properties are not read
                // here.
                Db.AddCmdParameter("@FIRST_DATE", DType.DateTime, System.DateTime.Now, ParaDirection.In);
                Db.AddCmdParameter("@CONF_DATE", DType.DateTime, System.DateTime.Now, ParaDirection.In);
                Db.AddCmdParameter("@STONE_TYPE", DType.Varchar, Stone_type, ParaDirection.In);
                Db.AddCmdParameter("@REPLACE", DType.Char, Replace, ParaDirection.In);
                Db.AddCmdParameter("@TRANS_TYPE", DType.Int, TransType, ParaDirection.In);
                // An output parameter that starts at 0; its name is what ExecuteCommandReturn is
                // given below.
                Db.AddCmdParameter("@RESULT_VALUE", DType.Int, 0, ParaDirection.Out);
                Db.AddCmdParameter("@UPLOAD_ID", DType.Int64, UploadID, ParaDirection.In);
                Db.AddCmdParameter("@STAR", DType.Float, System.Convert.ToDecimal(Star), ParaDirection.In);
                Db.AddCmdParameter("@LOWERS", DType.Float, System.Convert.ToDecimal(Lowers), ParaDirection.In);
                Db.AddCmdParameter("@COMMENTS", DType.Varchar, Db.ValidString(ChkNull(Comments)), ParaDirection.In);
                Db.AddCmdParameter("@CENTER_NATTS", DType.Varchar, Db.ValidString(ChkNull(Center_Natts)), ParaDirection.In);
                Db.AddCmdParameter("@SIDE_CRYSTAL", DType.Varchar, Db.ValidString(ChkNull(Side_Crystal)), ParaDirection.In);
                Db.AddCmdParameter("@CENTER_CRYSTAL", DType.Varchar, Db.ValidString(ChkNull(Center_Crystal)), ParaDirection.In);
                Db.AddCmdParameter("@SIDE_FEATHER", DType.Varchar, Db.ValidString(ChkNull(Side_Feather)), ParaDirection.In);
                Db.AddCmdParameter("@CENTER_FEATHER", DType.Varchar, Db.ValidString(ChkNull(Center_Feather)), ParaDirection.In);
                Db.AddCmdParameter("@COMP_CODE", DType.Int, Comp_Code, ParaDirection.In);
                Db.AddCmdParameter("@PAIR_PACKET_NO", DType.Varchar, Db.ValidString(ChkNull(PairPacketNo)), ParaDirection.In);
                Db.AddCmdParameter("@COMMENT_1", DType.Varchar, Db.ValidString(ChkNull(Comment_1)), ParaDirection.In);
                Db.AddCmdParameter("@COMMENT_2", DType.Varchar, Db.ValidString(ChkNull(Comment_2)), ParaDirection.In);

                // The two deal dates are sent as a pair: either both DBNull or both taken from the
                // properties.
                if (Deal_from == null)
                {
                    Db.AddCmdParameter("@DEAL_FROM", DType.DateTime, System.DBNull.Value, ParaDirection.In);
                    Db.AddCmdParameter("@DEAL_TO", DType.DateTime, System.DBNull.Value, ParaDirection.In);
                }
                else
                {
                    Db.AddCmdParameter("@DEAL_FROM", DType.DateTime, Deal_from, ParaDirection.In);
                    Db.AddCmdParameter("@DEAL_TO", DType.DateTime, Deal_to, ParaDirection.In);

                }

                // The returned value is not kept; success here is judged only by the absence of an
                // exception.
                Db.ExecuteCommandReturn("@RESULT_VALUE");
                // Reached only when the procedure call did not throw, so TotalRecords counts
                // saved, updated or deleted records.
                TotalRecords += 1;

            }

            catch (Exception e)
            {
                // The exception message becomes the return value, and the finally block closes the
                // connection before it is returned.
                sResult = e.Message;
                return sResult;
            }

            finally
            {
                Db.CloseCon();
            }

            // TransType may already have been changed from 0 to 1 by the packet check, so the
            // message reflects the action actually requested from the procedure.
            if (TransType == 0)
            {
                sResult = "Record Suceessfully Inserted.";
            }

            else if (TransType == 1)
            {
                sResult = "Record Suceessfully Updated.";
            }

            else if (TransType == 2)
            {
                sResult = "Record Suceessfully Deleted.";
            }

            // A TransType other than 0, 1 or 2 reaches here with sResult still empty, so the
            // caller gets an empty string after a successful save.
            return sResult;
        }


        /// <summary>
        /// Average discount percent = (1 − TotalNetValue / TotalValue) × 100, rounded to two places
        /// by formatting with "0.00" and parsing back. Example: 900 and 1000 give 9.999999999999998
        /// before rounding and 10 after it.
        /// </summary>
        public double Compute_AvgDiscPer(double TotalNetValue, double TotalValue)
        {
            double TotalDisPer = Convert.ToDouble(((1 - (TotalNetValue / TotalValue)) * 100).ToString());
            return Convert.ToDouble(TotalDisPer.ToString("0.00"));
        }

        /// <summary>
        /// Net value per carat rounded to two places; for example 5000 over 2.5 carats gives 2000.
        /// TotalCts must be non-zero for a finite result.
        /// </summary>
        public double Compute_AvgNetRate(double TotalNetValue, double TotalCts)
        {
            return Convert.ToDouble((TotalNetValue / TotalCts).ToString("0.00"));
        }

        /// <summary>
        /// Rewrites SType, FormName and WhereCondition according to the requested listing, then
        /// calls SP_GET_HOLD_LIST or SP_GET_WEB_STOCK and returns its DataSet. The else-if chain is
        /// checked top to bottom and only the first matching case applies. WhereCondition is placed
        /// inside a quoted argument without further escaping, so any literal quotes in it are
        /// written doubled. For example, ''NEW'' arrives at the procedure as 'NEW'.
        /// </summary>
        public static System.Data.DataSet GetWebStockDataSet(
            string FormName, string UserId, string Currency, string SType,
            string WhereCondition, string Start, string End, string SortBy, int ShowFinalCalc = 1)
        {
            try
            {
                // A new helper instance per call; the DataSet it fills is returned to the wrappers
                // below.
                PribevioSqlDB Db = new PribevioSqlDB();
                // "Y" is sent to SP_GET_WEB_STOCK only for the new and upcoming listings; every
                // other case sends an empty value.
                string sIsNew = "";
                if (SType == "FMSTOCK_S")
                {
                    // Only the bare default condition "AND 1=1" gets the extra filter; a condition
                    // with other terms is left as given. The filter's quotes are written as four
                    // quotes because it travels inside a quoted argument.
                    if (WhereCondition.Trim() == "AND 1=1")
                    {
                        WhereCondition += "  AND((FM_NO IS NOT NULL AND FM_NO <> '''') OR(ISNULL(IS_FM, 0) = 1) AND STATUS = 1)";
                    }
                }
                // The <IS_NEW> marker can come either as the SType or inside WhereCondition; it is
                // stripped from the condition and the request becomes NEWA with sIsNew "Y". PAIR
                // requests are excluded here and are handled by the PAIR case further down.
                if ((SType == "NEWA" || SType == "<IS_NEW>" || WhereCondition.Contains("<IS_NEW>")) && SType != "PAIR")
                {
                    if (WhereCondition.IndexOf("<IS_NEW>") != -1)
                        WhereCondition = WhereCondition.Replace("<IS_NEW>", "").Trim();
                    sIsNew = "Y";
                    WhereCondition += " AND 1=1 ";
                    SType = "NEWA";
                }
                else if (  SType == "NCERT")
                {
                    // NCERT adds a fixed status filter of 9 and keeps its type name.
                    SType = "NCERT";
                    WhereCondition += " AND STATUS = 9";
                }
                else if ((SType == "UPCOM" || SType == "<UPCOM>" || WhereCondition.Contains("<UPCOM>")) && SType != "PAIR")
                {
                    // Same marker handling as <IS_NEW>, but the form name is forced to "UPCOMMING"
                    // and the type becomes UPCOM.
                    if (WhereCondition.IndexOf("<UPCOM>") != -1)
                        WhereCondition = WhereCondition.Replace("<UPCOM>", "").Trim();
                    sIsNew = "Y";
                    WhereCondition += " AND 1=1 ";
                    FormName = "UPCOMMING";
                    SType = "UPCOM";
                }


                else if (SType != "BUY" && SType != "PAIR" && SType != "OFFIC" && SType != "FMSTOCK_S" && SType != "FMLIST" && SType != "FMSTOCK" && SType != "DOR" && SType != "HOLD" && SType != "BNR2NET" && SType != "MEMO" && SType != "COO" && FormName != "COO" && WhereCondition.IndexOf("PACKET_NO") != -1)
                {
                    // Any other type whose condition mentions PACKET_NO becomes a PACKET search,
                    // and in that case no status filter is added. The listed types are exempt so
                    // they keep their own status rules.
                    SType = "PACKET";
                }

                else if (SType == "BUY")
                {
                    // BUY lists rows with status 0, while OFFIC below lists statuses 1 and 2.
                    WhereCondition += " AND STATUS=0";
                }
                else if (SType == "OFFIC")
                {
                    WhereCondition += " AND STATUS IN (1,2)";
                }
                else if (SType == "PAIR" && (WhereCondition.IndexOf("<IS_NEW>") != -1 || WhereCondition.IndexOf("<UPCOM>") != -1))
                {
                    // PAIR requests carrying a marker get status 2 plus a stage filter; <IS_NEW>
                    // is checked first, so a condition holding both markers uses only the NEW
                    // filter.
                    if (WhereCondition.IndexOf("<IS_NEW>") != -1)
                    {
                        WhereCondition = WhereCondition.Replace("<IS_NEW>", "").Trim();
                        WhereCondition += " AND STATUS =2 AND PRICE_STAGE=''NEW''";
                    }
                    else if (WhereCondition.IndexOf("<UPCOM>") != -1)
                    {
                        WhereCondition = WhereCondition.Replace("<UPCOM>", "").Trim();
                        WhereCondition += " AND STATUS =2 AND INT_STAGE=''UC''";
                        FormName = "UPCOMMING";
                    }
                    SType = "PAIR";
                }
                else if (FormName.ToUpper() == "COO" || SType == "COO")
                {
                    // COO is matched by form name case-insensitively or by type, and excludes rows
                    // whose S.PRICE_STAGE is UP.
                    WhereCondition += " AND STATUS IN (1,2) AND S.PRICE_STAGE NOT IN  (''UP'')";
                }
                else WhereCondition += " AND STATUS = 1";

                DataSet ds = null;
                // HOLD, BNR2NET and MEMO use SP_GET_HOLD_LIST with the user, start, end and
                // condition. Every other type calls SP_GET_WEB_STOCK with nine arguments, the last
                // being ShowFinalCalc as an unquoted integer.
                if (SType == "HOLD" || SType == "BNR2NET" || SType == "MEMO")
                {
                    // These types also fall into the final else above, which appended " AND STATUS
                    // = 1", so that fragment is removed again here along with two FM_NO forms. The
                    // replacements match the text exactly, so spacing differences leave a fragment
                    // in place.
                    if (WhereCondition.Contains("STATUS") || WhereCondition.Contains("FM_NO"))
                        WhereCondition = WhereCondition.Replace("AND STATUS = 1", "").Replace("AND   (FM_NO IS  NULL or FM_NO = '''')", "").Replace("AND ( ISNULL(FM_NO,'''')= '''')", "");
                    // Only stage or packet lists are kept and qualified with the S. alias; every
                    // occurrence of INT_STAGE and PACKET_NO is prefixed. Any other condition is
                    // discarded entirely for these types.
                    if (WhereCondition.Contains("AND INT_STAGE IN") || WhereCondition.Contains("AND PACKET_NO IN"))
                        WhereCondition = WhereCondition.Replace("INT_STAGE", "S.INT_STAGE").Replace("PACKET_NO", "S.PACKET_NO");
                    else
                        WhereCondition = "";
                    
                    
                    ds = Db.GetDataset("SP_GET_HOLD_LIST '" + SqlText(UserId) + "','" + SqlText(Start) + "','" + SqlText(End) + "','" + WhereCondition + "'");

                    
                }
                else
                    ds = Db.GetDataset("SP_GET_WEB_STOCK '" + SqlText(FormName) + "','" + SqlText(UserId) + "','" + SqlText(Currency) + "','" + SqlText(SType) + "','" + WhereCondition + "','" + SqlText(Start) + "','" + SqlText(End) + "','" + sIsNew + "','" + SqlText(SortBy) + "'," + ShowFinalCalc.ToString());
                return ds;
            }
            catch (Exception ex)
            {
                // Failures propagate to the caller; the public wrappers log them and return an
                // empty string.
                throw ex;
            }
        }
        /// <summary>
        /// Returns the stock listing as JSON text holding Columns, DataSource, Showing, TotalCnt,
        /// stype and STOCK_DATE. It returns "NO_RECORD" when the first table has no rows, and an
        /// empty string after logging any exception. The first result table supplies the rows, and
        /// the first row of the second table supplies totals, the page size and the column
        /// definitions.
        /// </summary>
        public static string GetWebStock(
            string FormName, string UserId, string Currency, string SType,
            string WhereCondition, string Start, string End, string SortBy, int ShowFinalCalc = 1)
        {
            try
            {
                string sResult = string.Empty;
                Stopwatch sw = new Stopwatch();
                sw.Start();
                DataSet ds = null;

                // Arguments go through unchanged, but GetWebStockDataSet works on its own copies,
                // so this method's SType still holds the value the caller passed in, not the
                // rewritten one.
                ds = GetWebStockDataSet(FormName, UserId, Currency, SType, WhereCondition, Start, End, SortBy, ShowFinalCalc);
                if (SType == "NEWA")
                {
                    // Packet numbers of all listed rows are joined with commas; PACKET_NO must be
                    // a string column for Field<string> to read it.
                    string _GetNonImageList = string.Join(",", ds.Tables[0].AsEnumerable().Select(x => x.Field<string>("PACKET_NO").ToString()).ToArray());
                    // The list is wrapped in one pair of quotes so it reaches Get_Pre_Price_Data
                    // as a single text argument; example: P1 and P2 become 'P1,P2'. If that method
                    // returns null after an error, reading Rows throws and this method returns an
                    // empty string.
                    DataTable _Result = Get_Pre_Price_Data("'" + _GetNonImageList + "'");
                    foreach (DataRow dr in _Result.Rows)
                    {
                        // First throws when no listed row has the returned packet number, and the
                        // whole call then ends in the catch block.
                        DataRow _drTemp = ds.Tables[0].Select().Where(p => Convert.ToString(p["PACKET_NO"]) == dr["PACKET_NO"].ToString()).First();

                        // INT_STAGE is preferred when both stage columns exist; a table with
                        // neither column is left unchanged.
                        if (ds.Tables[0].Columns.Contains("INT_STAGE"))
                        {
                            _drTemp["INT_STAGE"] = "SOLD";
                        }
                        else if (ds.Tables[0].Columns.Contains("STAGE"))
                        {
                            _drTemp["STAGE"] = "SOLD";
                        }
                    }
                }
                sw.Stop();

                if (ds != null)
                {
                    // Both tables are converted by Utilities.DatatableToGenericList; the column
                    // definitions are read from the second string of the first list built from the
                    // second table.
                    List<List<string>> lstList = Utilities.DatatableToGenericList(ds.Tables[0]);
                    List<List<string>> lstColumnList = Utilities.DatatableToGenericList(ds.Tables[1]);

                    //Replace stage names
                    if (Thread.CurrentThread.CurrentCulture.Name == "zh" || Thread.CurrentThread.CurrentCulture.Name == "ja-JP")
                    {
                        if (lstColumnList != null && lstColumnList.Count > 0)
                        {
                            // The definition is a comma-separated list of entries, each split on
                            // '='. Translation needs at least three parts per entry, since both
                            // index 1 and index 2 are read.
                            string[] _Columns = lstColumnList[0][1].ToString().Split(',');
                            string _ColumnNames = string.Empty;
                            for (int i = 0; i <= _Columns.Length - 1; i++)
                            {
                                // The middle part with spaces removed is the key looked up in the
                                // "multilanguage" global resources.
                                string _Key = _Columns[i].ToString().Split('=')[1].Replace(" ", "");
                                if (HttpContext.GetGlobalResourceObject("multilanguage", _Key) != null)
                                {
                                    string _StringValue = HttpContext.GetGlobalResourceObject("multilanguage", _Key).ToString();
                                    // Only the middle part is swapped for the translated text.
                                    // Example: "a=Stage=b" with a resource for "Stage" becomes
                                    // "a=<translation>=b", while entries without a resource are
                                    // copied unchanged.
                                    _ColumnNames = _ColumnNames + "," + _Columns[i].ToString().Split('=')[0] + "=" + _StringValue + "=" + _Columns[i].ToString().Split('=')[2];
                                }
                                else
                                    _ColumnNames = _ColumnNames + "," + _Columns[i].ToString();
                            }
                            // Each entry was added with a leading comma, so only the first comma
                            // is surplus and is removed here.
                            _ColumnNames = _ColumnNames.TrimStart(',');

                            lstColumnList[0][1] = _ColumnNames;
                        }
                    }
                    //End
                    int Total = lstList.Count;
                    string StockDate = "";
                    // TOTAL_STOCK replaces the page row count as the total whenever the second
                    // table has a row.
                    if (ds.Tables[1].Rows.Count > 0)
                    {
                        Total = Utilities.StrToInt(ds.Tables[1].Rows[0]["TOTAL_STOCK"]);
                        StockDate = ds.Tables[1].Rows[0]["STOCK_DATE"].ToString();
                    }
                    // End is a local copy here and is not read again later in this method.
                    if (End == "-1")
                        End = System.Convert.ToString(ds.Tables[1].Rows[0]["REC_PER_PAGE"]);

                    // REC_PER_PAGE is read from row 0 without the row-count check above, so an
                    // empty second table throws and the method returns an empty string.
                    string Showing = System.Convert.ToString(ds.Tables[1].Rows[0]["REC_PER_PAGE"]);

                    // Property names here become the JSON keys the page receives, so renaming them
                    // changes the client contract.
                    var output = new

                    {
                        Columns = lstColumnList,
                        DataSource = lstList,
                        Showing = Showing,
                        TotalCnt = Total,
                        stype = SType,
                        STOCK_DATE = StockDate
                    };


                    JavaScriptSerializer serializer = new JavaScriptSerializer();
                    // An empty first table is reported as "NO_RECORD" even though Total may be
                    // non-zero from TOTAL_STOCK.
                    if (lstList.Count == 0)
                        sResult = "NO_RECORD";
                    else
                        sResult = serializer.Serialize(output);
                }
                return sResult;

            }
            catch (Exception ex)
            {
                // The exception is logged through ExceptionHelper and the caller sees an empty
                // string, which differs from "NO_RECORD".
                ExceptionHelper.AddException(ex);
                return "";
            }
        }


        /// <summary>
        /// Produces the same JSON shape as GetWebStock, with two differences. Each row's REAL_IMAGE
        /// and VIDEO_PATH are replaced by media addresses built from its packet number, and there
        /// is no NEWA sold-stage marking.
        /// </summary>
        public static string GetWebFMStock(
          string FormName, string UserId, string Currency, string SType,
          string WhereCondition, string Start, string End, string SortBy, int ShowFinalCalc = 1)
        {
            try
            {
                string sResult = string.Empty;
                Stopwatch sw = new Stopwatch();
                sw.Start();
                DataSet ds = null;

                ds = GetWebStockDataSet(FormName, UserId, Currency, SType, WhereCondition, Start, End, SortBy, ShowFinalCalc);
                // Reading Tables[0] happens before any null check, so a null DataSet throws here
                // and the method returns an empty string.
                DataTable dt = ds.Tables[0];
                if (dt != null && dt.Rows.Count > 0)
                {
                    for(int i =0 ;i < dt.Rows.Count ;i++)
                    {
                        // The stored image and video values are overwritten for every row; a .jpg
                        // and an .mp4 address are formed from PACKET_NO, and both columns must
                        // exist in the result or SetField throws.
                        dt.Rows[i].SetField<string>("REAL_IMAGE", "https://s3.ap-south-1.amazonaws.com/example-stock-media/RealImages/" + dt.Rows[i]["PACKET_NO"].ToString() + ".jpg");
                        dt.Rows[i].SetField<string>("VIDEO_PATH", "https://s3.ap-south-1.amazonaws.com/example-stock-media/Mov/" + dt.Rows[i]["PACKET_NO"].ToString() + ".mp4");
                    }
                }
                sw.Stop();

                if (ds != null && dt != null)
                {
                    // The rows are converted after the media addresses are written, so the JSON
                    // carries the rewritten values.
                    List<List<string>> lstList = Utilities.DatatableToGenericList(dt);
                    List<List<string>> lstColumnList = Utilities.DatatableToGenericList(ds.Tables[1]);

                    //Replace stage names
                    if (Thread.CurrentThread.CurrentCulture.Name == "zh" || Thread.CurrentThread.CurrentCulture.Name == "ja-JP")
                    {
                        if (lstColumnList != null && lstColumnList.Count > 0)
                        {
                            // Same translation rule as in GetWebStock: entries split on '=' must
                            // have at least three parts when a resource exists for the middle one.
                            string[] _Columns = lstColumnList[0][1].ToString().Split(',');
                            string _ColumnNames = string.Empty;
                            for (int i = 0; i <= _Columns.Length - 1; i++)
                            {
                                string _Key = _Columns[i].ToString().Split('=')[1].Replace(" ", "");
                                if (HttpContext.GetGlobalResourceObject("multilanguage", _Key) != null)
                                {
                                    string _StringValue = HttpContext.GetGlobalResourceObject("multilanguage", _Key).ToString();
                                    _ColumnNames = _ColumnNames + "," + _Columns[i].ToString().Split('=')[0] + "=" + _StringValue + "=" + _Columns[i].ToString().Split('=')[2];
                                }
                                else
                                    _ColumnNames = _ColumnNames + "," + _Columns[i].ToString();
                            }
                            _ColumnNames = _ColumnNames.TrimStart(',');

                            lstColumnList[0][1] = _ColumnNames;
                        }
                    }
                    //End
                    int Total = lstList.Count;
                    string StockDate = "";
                    if (ds.Tables[1].Rows.Count > 0)
                    {
                        Total = Utilities.StrToInt(ds.Tables[1].Rows[0]["TOTAL_STOCK"]);
                        StockDate = ds.Tables[1].Rows[0]["STOCK_DATE"].ToString();
                    }
                    if (End == "-1")
                        End = System.Convert.ToString(ds.Tables[1].Rows[0]["REC_PER_PAGE"]);

                    // As in GetWebStock, this read needs at least one row in the second table.
                    string Showing = System.Convert.ToString(ds.Tables[1].Rows[0]["REC_PER_PAGE"]);

                    var output = new

                    {
                        Columns = lstColumnList,
                        DataSource = lstList,
                        Showing = Showing,
                        TotalCnt = Total,
                        stype = SType,
                        STOCK_DATE = StockDate
                    };


                    JavaScriptSerializer serializer = new JavaScriptSerializer();
                    // "NO_RECORD" is returned when the first table is empty; an exception returns
                    // an empty string instead.
                    if (lstList.Count == 0)
                        sResult = "NO_RECORD";
                    else
                        sResult = serializer.Serialize(output);
                }
                return sResult;

            }
            catch (Exception ex)
            {
                ExceptionHelper.AddException(ex);
                return "";
            }
        }
        /// <summary>
        /// Returns JSON built from the same stock query for a service caller, without Columns or
        /// translation. DataSource is the single string from Utilities.DatatableToGenericListNew,
        /// so the serializer writes it as one JSON string value.
        /// </summary>
        public static string GetWebStockForService(
            string FormName, string UserId, string Currency, string SType,
            string WhereCondition, string Start, string End, string SortBy, int ShowFinalCalc = 1)
        {
            try
            {
                string sResult = string.Empty;
                Stopwatch sw = new Stopwatch();
                sw.Start();
                DataSet ds = null;

                ds = GetWebStockDataSet(FormName, UserId, Currency, SType, WhereCondition, Start, End, SortBy, ShowFinalCalc);
                if (SType == "NEWA")
                {
                    string _GetNonImageList = string.Join(",", ds.Tables[0].AsEnumerable().Select(x => x.Field<string>("PACKET_NO").ToString()).ToArray());
                    DataTable _Result = Get_Pre_Price_Data("'" + _GetNonImageList + "'");
                    foreach (DataRow dr in _Result.Rows)
                    {
                        DataRow _drTemp = ds.Tables[0].Select().Where(p => Convert.ToString(p["PACKET_NO"]) == dr["PACKET_NO"].ToString()).First();
                        // Unlike GetWebStock, this writes INT_STAGE without checking the column
                        // exists, so a result without that column throws and the method returns an
                        // empty string.
                        _drTemp["INT_STAGE"] = "SOLD";
                    }
                }
                sw.Stop();

                if (ds != null)
                {
                    string _List = Utilities.DatatableToGenericListNew(ds.Tables[0]);
                    List<List<string>> lstColumnList = Utilities.DatatableToGenericList(ds.Tables[1]);

                    // The row count is the fallback total, replaced by TOTAL_STOCK when the second
                    // table has a row.
                    int Total = ds.Tables[0].Rows.Count;
                    string StockDate = "";
                    if (ds.Tables[1].Rows.Count > 0)
                    {
                        Total = Utilities.StrToInt(ds.Tables[1].Rows[0]["TOTAL_STOCK"]);
                        StockDate = ds.Tables[1].Rows[0]["STOCK_DATE"].ToString();
                    }
                    if (End == "-1")
                        End = System.Convert.ToString(ds.Tables[1].Rows[0]["REC_PER_PAGE"]);

                    // REC_PER_PAGE is read without a row check, so the second table must have at
                    // least one row.
                    string Showing = System.Convert.ToString(ds.Tables[1].Rows[0]["REC_PER_PAGE"]);

                    var output = new

                    {
                        DataSource = _List,
                        Showing = Showing,
                        TotalCnt = Total,
                        stype = SType,
                        STOCK_DATE = StockDate
                    };


                    JavaScriptSerializer serializer = new JavaScriptSerializer();
                    // Emptiness is judged from the DataTable itself, since the converted list here
                    // is a string.
                    if (ds.Tables[0].Rows.Count == 0)
                        sResult = "NO_RECORD";
                    else
                        sResult = serializer.Serialize(output);
                }
                return sResult;

            }
            catch (Exception ex)
            {
                ExceptionHelper.AddException(ex);
                return "";
            }

        }

        /// <summary>
        /// Fetches comparison fields for the given comma-separated packet numbers, skipping rows
        /// with status 0 or INT_STAGE 'UC'. It returns null after logging any failure.
        /// </summary>
        public static DataTable GetCompareStoneDetail(string Packetlist, string Type)
        {
            DataTable Tblist = new DataTable();
            try
            {
                PribevioSqlDB Db = new PribevioSqlDB();
                // Each comma becomes "','" to form the IN list; for example "P1,P2" gives
                // ('P1','P2'), and a space after a comma stays part of the next packet number. For
                // the FM types, DISC_PER is computed by dbo.GET_FM_CALC from CTS, RATE and
                // DISC_PER; otherwise the stored DISC_PER is used. Either value is then passed
                // through DBO.DISC_SIGN.
                String Query = "SELECT Packet_No,Lab,ISNULL(REPORT_NO,'')REPORT_NO,ISNULL(Shape,'') Shape,CTS,  ISNULL(PURITY,'')PURITY,isnull(COLOR,'') COLOR,ISNULL(SHADE,'') SHADE,RATE, ISNULL(FLS,'') FLS,ISNULL(CUT,'') CUT,ISNULL(POLISH,'') POLISH,ISNULL(SYMM,'') SYMM, ISNULL(CENTER_NATTS,'') CENTER_NATTS,ISNULL(SIDE_NATTS,'') SIDE_NATTS,ISNULL(SIDE_FEATHER,'') SIDE_FEATHER, ISNULL(CENTER_FEATHER,'') CENTER_FEATHER,ISNULL(XTOP,'') XTOP,ISNULL(COP,'') COP, POP,ISNULL(EYE_CLEAN,'')EYE_CLEAN,DEPTH_PER,TABLE_PER, LENGTH_1,WIDTH,DEPTH,CROWN_ANGLE, CROWN_HEIGHT,PAV_ANGLE,PAV_HEIGHT,ISNULL(GIRDLE,'')GIRDLE, ISNULL(CULET,'')CULET,ISNULL(LASER_INSCRIPTION,'') LASER_INSCRIPTION, ISNULL(BRILLIANCY,'')BRILLIANCY,ISNULL(HA,'')HA, ISNULL(KEY_TO_SYMBOLS,'')KEY_TO_SYMBOLS,ISNULL(REPORT_COMMENT,'')REPORT_COMMENT, CASE WHEN '" + (Type ?? string.Empty).Replace("'", "''") + "' IN('FMSTOCK','FMSTOCK_S','FMLIST') THEN dbo.DISC_SIGN(CONVERT(VARCHAR(15),dbo.GET_FM_CALC('DISC_PER',CTS,RATE,ISNULL(DISC_PER,0)))) ELSE DBO.DISC_SIGN(DISC_PER) END DISC_PER, NET_RATE,REAL_IMAGE,HEART_IMAGE,ARROW_IMAGE,PLOTTING_IMAGE FROM STOCK WHERE STATUS <> 0 AND INT_STAGE <> 'UC' AND PACKET_NO IN ('" + Packetlist.Replace("'", "''").Replace(",", "','") + "')";
                Tblist = Db.GetData(Query);

            }
            catch (Exception ex)
            {
                ExceptionHelper.AddException(ex);
                // Callers must handle null, which is distinct from an empty table returned when no
                // packets match.
                return null;
            }
            return Tblist;

        }

        /// <summary>
        /// Runs the final-calculation routine for the session user with the given condition and
        /// returns its rows as JSON, "NO_RECORD" when there are none, or "FAIL" after logging an
        /// error.
        /// </summary>
        public static string FINALCALCULATION(string WhereCondi)
        {
            try
            {
                PribevioSqlDB Db = new PribevioSqlDB();
                DataTable Tblist = new DataTable();
                string sResult = string.Empty;
                // The session USER_ID is appended unquoted and WhereCondi inside quotes without
                // escaping, so any quotes in WhereCondi must already be doubled. This needs a
                // current HTTP context with session state.
                List<List<string>> lstList = Utilities.DatatableToGenericList(Db.GetData("DBO.FINAL_CALCULATION_13_11_2017 " + HttpContext.Current.Session["USER_ID"] + ",'" + WhereCondi + "'"));
                var output = new
                {
                    DataSource = lstList
                };

                JavaScriptSerializer serializer = new JavaScriptSerializer();
                if (lstList.Count == 0)
                    sResult = "NO_RECORD";
                else
                    sResult = serializer.Serialize(output);
                return sResult;

            }
            catch (Exception ex)
            {
                ExceptionHelper.AddException(ex);
                // "FAIL" lets the page tell a failed call apart from an empty result, unlike the
                // listing methods, which return an empty string.
                return "FAIL";
            }
        }

        /// <summary>
        /// Runs the Get_Pre_Price_Data routine and returns its table, or null after logging an
        /// error. GetWebStock and GetWebStockForService read its PACKET_NO column to mark rows as
        /// sold.
        /// </summary>
        public static DataTable Get_Pre_Price_Data(string packetno)
        {
            DataTable Tblist = new DataTable();
            try
            {
                PribevioSqlDB Db = new PribevioSqlDB();
                // The argument is appended as is, so the caller must supply it already quoted, as
                // the NEWA branches do with 'P1,P2'.
                String Query = "Get_Pre_Price_Data " + packetno;
                Tblist = Db.GetData(Query);

            }
            catch (Exception ex)
            {
                ExceptionHelper.AddException(ex);
                return null;
            }
            return Tblist;

        }


        /// <summary>
        /// Same flow as FINALCALCULATION but calls DBO.FINAL_CALCULATION_BID; it returns JSON,
        /// "NO_RECORD" or "FAIL".
        /// </summary>
        public static string FINALCALCULATION_BID(string WhereCondi)
        {
            try
            {
                PribevioSqlDB Db = new PribevioSqlDB();
                DataTable Tblist = new DataTable();
                string sResult = string.Empty;
                // As above, the session user is appended unquoted and WhereCondi must arrive with
                // its quotes already doubled.
                List<List<string>> lstList = Utilities.DatatableToGenericList(Db.GetData("DBO.FINAL_CALCULATION_BID " + HttpContext.Current.Session["USER_ID"] + ",'" + WhereCondi + "'"));
                var output = new
                {
                    DataSource = lstList
                };

                JavaScriptSerializer serializer = new JavaScriptSerializer();
                if (lstList.Count == 0)
                    sResult = "NO_RECORD";
                else
                    sResult = serializer.Serialize(output);
                return sResult;

            }
            catch (Exception ex)
            {
                ExceptionHelper.AddException(ex);
                return "FAIL";
            }
        }

        /// <summary>
        /// Same flow as FINALCALCULATION but calls DBO.FINAL_CALCULATION_AUCTION; it returns JSON,
        /// "NO_RECORD" or "FAIL".
        /// </summary>
        public static string FINALCALCULATION_AUCTION(string WhereCondi)
        {
            try
            {
                PribevioSqlDB Db = new PribevioSqlDB();
                DataTable Tblist = new DataTable();
                string sResult = string.Empty;
                // The session must hold USER_ID; without it the routine is called with an empty
                // first argument, and the resulting failure is reported as "FAIL".
                List<List<string>> lstList = Utilities.DatatableToGenericList(Db.GetData("DBO.FINAL_CALCULATION_AUCTION " + HttpContext.Current.Session["USER_ID"] + ",'" + WhereCondi + "'"));
                var output = new
                {
                    DataSource = lstList
                };

                JavaScriptSerializer serializer = new JavaScriptSerializer();
                if (lstList.Count == 0)
                    sResult = "NO_RECORD";
                else
                    sResult = serializer.Serialize(output);
                return sResult;

            }
            catch (Exception ex)
            {
                ExceptionHelper.AddException(ex);
                return "FAIL";
            }
        }
                #endregion "Methods"
    }
}
