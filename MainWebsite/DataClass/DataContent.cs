/*
 * Reads company, appointment and stock data through DataQuery and returns it as JSON text for web
 * callers. GetCompany maps reader rows into the cached ListCompMas, and GetCompMaster wraps that
 * one record in a JSON array. GetAppointMaster builds one APPOINT_MAS per row. GetWebStock
 * flattens the first result set into string rows, reads paging metadata from the second, and
 * switches the current response to gzip. Exceptions are rethrown to the caller.
 */
namespace MainWebsite.DataClass
{
    using System;
    using System.Collections.Generic;
    using System.Data.SqlClient;
    using System.Data.SqlTypes;
    using System.IO.Compression;
    using System.Runtime.CompilerServices;
    using System.Text;
    using System.Web;
    using System.Web.Script.Serialization;
    using System.Windows.Forms;

    public class DataContent : iDataContent
    {
        /// <summary>
        /// Backing field for ListCompMas. GetCompany replaces it for every row it reads, so it
        /// holds the last company record loaded by this instance, or null before any load.
        /// </summary>
        private COMP_MAS _ListCompMas;
        /// <summary>
        /// These status texts are static and not readonly, so a change to one is seen by every
        /// caller in the process.
        /// </summary>
        public static string ConflictMsg = "This Record(s) in use so not allow to delete.";
        public static string DeleteMsg = "Record Delete Successfully.";
        public static string SaveMsg = "Record Save Successfully.";
        public static string UpdateMsg = "Record Update Successfully.";
        public static string WebConnString;

        public COMP_MAS ListCompMas
        {
            get
            {
                return this._ListCompMas;
            }
            set
            {
                this._ListCompMas = value;
            }
        }

        /// <summary>
        /// Each row builds a new COMP_MAS and replaces the previous one, so with several rows the
        /// last one wins. With no rows, the earlier ListCompMas is returned, which is null on a
        /// fresh instance. NULL text columns become empty strings through Convert.ToString. A NULL
        /// in DATE_OF_ESTABLISH or TRANS_DATE makes Convert.ToDateTime throw.
        /// </summary>
        public COMP_MAS GetCompany()
        {
            try
            {
                SqlDataReader rdrData = DataQuery.GetCompMas();
                while (rdrData.Read())
                {
                    if (rdrData.HasRows)
                    {
                        this.ListCompMas = new COMP_MAS();
                        this.ListCompMas.COMP_CODE = Utilities.StrToInt(rdrData.GetValue(rdrData.GetOrdinal("COMP_CODE")));
                        this.ListCompMas.COMP_NAME = Convert.ToString(rdrData.GetValue(rdrData.GetOrdinal("COMP_NAME")));
                        this.ListCompMas.SHORT_NAME = Convert.ToString(rdrData.GetValue(rdrData.GetOrdinal("SHORT_NAME")));
                        this.ListCompMas.TAG_LINE = Convert.ToString(rdrData.GetValue(rdrData.GetOrdinal("TAG_LINE")));
                        this.ListCompMas.DATE_OF_ESTABLISH = Convert.ToDateTime(rdrData.GetValue(rdrData.GetOrdinal("DATE_OF_ESTABLISH")));
                        this.ListCompMas.OWNER_NAME = Convert.ToString(rdrData.GetValue(rdrData.GetOrdinal("OWNER_NAME")));
                        this.ListCompMas.LOGO_PATH = Convert.ToString(rdrData.GetValue(rdrData.GetOrdinal("LOGO_PATH")));
                        this.ListCompMas.CONTACT_PERSON_NAME = Convert.ToString(rdrData.GetValue(rdrData.GetOrdinal("CONTACT_PERSON_NAME")));
                        this.ListCompMas.ADDRESS_1 = Convert.ToString(rdrData.GetValue(rdrData.GetOrdinal("ADDRESS_1")));
                        this.ListCompMas.ADDRESS_2 = Convert.ToString(rdrData.GetValue(rdrData.GetOrdinal("ADDRESS_2")));
                        this.ListCompMas.ADDRESS_3 = Convert.ToString(rdrData.GetValue(rdrData.GetOrdinal("ADDRESS_3")));
                        this.ListCompMas.CITY = Convert.ToString(rdrData.GetValue(rdrData.GetOrdinal("CITY")));
                        this.ListCompMas.STATE = Convert.ToString(rdrData.GetValue(rdrData.GetOrdinal("STATE")));
                        this.ListCompMas.COUNTRY = Convert.ToString(rdrData.GetValue(rdrData.GetOrdinal("COUNTRY")));
                        this.ListCompMas.PIN_CODE = Convert.ToString(rdrData.GetValue(rdrData.GetOrdinal("PIN_CODE")));
                        this.ListCompMas.PHONE_NO_1 = Convert.ToString(rdrData.GetValue(rdrData.GetOrdinal("PHONE_NO_1")));
                        this.ListCompMas.PHONE_NO_2 = Convert.ToString(rdrData.GetValue(rdrData.GetOrdinal("PHONE_NO_2")));
                        this.ListCompMas.FAX_NO = Convert.ToString(rdrData.GetValue(rdrData.GetOrdinal("FAX_NO")));
                        this.ListCompMas.MOBILE_NO = Convert.ToString(rdrData.GetValue(rdrData.GetOrdinal("MOBILE_NO")));
                        this.ListCompMas.EMAIL_ID = Convert.ToString(rdrData.GetValue(rdrData.GetOrdinal("EMAIL_ID")));
                        this.ListCompMas.WEBSITE = Convert.ToString(rdrData.GetValue(rdrData.GetOrdinal("WEBSITE")));
                        this.ListCompMas.RAPNET_ID = Convert.ToString(rdrData.GetValue(rdrData.GetOrdinal("RAPNET_ID")));
                        this.ListCompMas.IDEX_ID = Convert.ToString(rdrData.GetValue(rdrData.GetOrdinal("IDEX_ID")));
                        this.ListCompMas.DIAMOND_WORLD_ID = Convert.ToString(rdrData.GetValue(rdrData.GetOrdinal("DIAMOND_WORLD_ID")));
                        this.ListCompMas.TRANS_DATE = Convert.ToDateTime(rdrData.GetValue(rdrData.GetOrdinal("TRANS_DATE")));
                    }
                }
                rdrData.Close();
                rdrData.Dispose();
                return this.ListCompMas;
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// Serializes the single company record as a one-element JSON array, so clients always get
        /// an array. If GetCompany returned null, the result is [null].
        /// </summary>
        public string GetCompMaster()
        {
            try
            {
                List<COMP_MAS> list = new List<COMP_MAS>();
                list.Add(this.GetCompany());
                JavaScriptSerializer serializer = new JavaScriptSerializer();
                return serializer.Serialize(list);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        public static string getCompanyType()
        {
            try
            {
                return DataQuery.getCompanyType();
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// Builds one APPOINT_MAS per row of DataQuery.GetAppointMas and returns the list as a JSON
        /// array, which is [] when there are no rows.
        /// </summary>
        public static string GetAppointMaster()
        {
            try
            {
                List<APPOINT_MAS> list = new List<APPOINT_MAS>();
                SqlDataReader rdrData = DataQuery.GetAppointMas();
                while (rdrData.Read())
                {
                    if (rdrData.HasRows)
                    {
                        APPOINT_MAS items = new APPOINT_MAS();
                        items.SEQ_NO = Utilities.StrToInt(rdrData.GetValue(rdrData.GetOrdinal("SEQ_NO")));
                        items.COMP_NAME = Convert.ToString(rdrData.GetValue(rdrData.GetOrdinal("COMP_NAME")));
                        items.APPOINT_NAME = Convert.ToString(rdrData.GetValue(rdrData.GetOrdinal("APPOINT_NAME")));
                        // Date and time columns are copied only when not NULL; otherwise the
                        // DateTime defaults stay. APPOINT_TIME goes through its string form and
                        // DateTime.Parse, which uses the current culture; a time-only value such
                        // as 10:30:00 becomes today's date at 10:30.
                        if (rdrData.GetValue(rdrData.GetOrdinal("APPOINT_DATE")) != DBNull.Value)
                        {
                            items.APPOINT_DATE = Convert.ToDateTime(rdrData.GetValue(rdrData.GetOrdinal("APPOINT_DATE")));
                        }
                        if (rdrData.GetValue(rdrData.GetOrdinal("APPOINT_TIME")) != DBNull.Value)
                        {
                            items.APPOINT_TIME = DateTime.Parse(Convert.ToString(rdrData.GetValue(rdrData.GetOrdinal("APPOINT_TIME"))));
                        }
                        items.USER_SEQ = Utilities.StrToInt(rdrData.GetValue(rdrData.GetOrdinal("USER_SEQ")));
                        items.USER_NAME = Convert.ToString(rdrData.GetValue(rdrData.GetOrdinal("USER_NAME")));
                        items.MOBILE_NO = Convert.ToString(rdrData.GetValue(rdrData.GetOrdinal("MOBILE_NO")));
                        items.EMAIL_ID = Convert.ToString(rdrData.GetValue(rdrData.GetOrdinal("EMAIL_ID")));
                        items.TYPE_SEQ = Utilities.StrToInt(rdrData.GetValue(rdrData.GetOrdinal("TYPE_SEQ")));
                        items.APPOINT_TYPE = Convert.ToString(rdrData.GetValue(rdrData.GetOrdinal("APPOINT_TYPE")));
                        items.SUBJECT = Convert.ToString(rdrData.GetValue(rdrData.GetOrdinal("SUBJECT")));
                        items.CONTACT_PERSON = Convert.ToString(rdrData.GetValue(rdrData.GetOrdinal("CONTACT_PERSON")));
                        items.ENTRY_TIME = Convert.ToDateTime(rdrData.GetValue(rdrData.GetOrdinal("ENTRY_TIME")));
                        items.APPROVED_TYPE = Convert.ToString(rdrData.GetValue(rdrData.GetOrdinal("APPROVED_TYPE")));
                        // APPROVED_DATE is not read from the row. It is always set to the server's
                        // current date at midnight.
                        items.APPROVED_DATE = DateTime.Now.Date;
                        items.APPROVED_BY = Convert.ToString(rdrData.GetValue(rdrData.GetOrdinal("APPROVED_BY")));
                        items.COMMENTS = Convert.ToString(rdrData.GetValue(rdrData.GetOrdinal("COMMENTS")));
                        // A NULL CONF_DATE converts to an empty string, which skips both
                        // confirmation fields. CONF_TIME is parsed only when CONF_DATE has a
                        // value, so a date with a NULL time makes DateTime.Parse throw on the
                        // empty string.
                        if (Convert.ToString(rdrData.GetValue(rdrData.GetOrdinal("CONF_DATE"))).Length > 0)
                        {
                            items.CONF_DATE = Convert.ToDateTime(rdrData.GetValue(rdrData.GetOrdinal("CONF_DATE")));
                            items.CONF_TIME = DateTime.Parse(Convert.ToString(rdrData.GetValue(rdrData.GetOrdinal("CONF_TIME"))));
                        }
                        list.Add(items);
                    }
                }
                rdrData.Close();
                rdrData.Dispose();
                JavaScriptSerializer serializer = new JavaScriptSerializer();
                return serializer.Serialize(list);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// A missing key yields null from the session, which Convert.ToString turns into an empty
        /// string. Callers therefore cannot tell a missing entry from an empty one.
        /// </summary>
        public static string GetUserData(string Key)
        {
            try
            {
                return Convert.ToString(HttpContext.Current.Session[Key]);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// DataQuery.GetWebStock is expected to return two result sets: first the stock rows, then
        /// a metadata row with COLUMNS_LIST, FILTER, RECORD_COUNT and REC_PER_PAGE. Start and End
        /// are passed on as text, and End also caps the reported row count.
        /// </summary>
        public static string GetWebStock(int UserSeq, string FormName = "CERT SEARCH PAGE", string StockType = "FULL", string WhereCondition = "", int ShowFinalCalc = 0, decimal Currency = 0, string SortBy = "", string Start = "0", string End = "10")
        {
            try
            {
                SqlDataReader drResult = DataQuery.GetWebStock(UserSeq, FormName, StockType, WhereCondition, ShowFinalCalc, Currency, SortBy, Start, End);
                List<List<string>> Data = new List<List<string>>();
                while (drResult.Read())
                {
                    if (drResult.HasRows)
                    {
                        // Each row becomes a list of strings in column order, with NULLs as empty
                        // strings. Each JSON row is therefore a positional array with no column
                        // names.
                        List<string> listColumn = new List<string>();
                        for (int colIndex = 0; colIndex < drResult.FieldCount; colIndex++)
                        {
                            listColumn.Add(Convert.ToString(drResult.GetValue(colIndex)));
                        }
                        Data.Add(listColumn);
                    }
                }
                string ColList = string.Empty;
                string Filter = string.Empty;
                string RecCount = string.Empty;
                string RecPerPage = string.Empty;
                // If there is no second result set, all four metadata strings stay empty. If there
                // are several metadata rows, the last one wins.
                if (drResult.NextResult())
                {
                    while (drResult.Read())
                    {
                        ColList = Convert.ToString(drResult.GetValue(drResult.GetOrdinal("COLUMNS_LIST")));
                        Filter = Convert.ToString(drResult.GetValue(drResult.GetOrdinal("FILTER")));
                        RecCount = Convert.ToString(drResult.GetValue(drResult.GetOrdinal("RECORD_COUNT")));
                        RecPerPage = Convert.ToString(drResult.GetValue(drResult.GetOrdinal("REC_PER_PAGE")));
                    }
                }
                drResult.Close();
                drResult.Dispose();
                // Values go into c in this order: column list, filter, rows, shown count, total
                // count. The shown count is End when End is above zero and not beyond RecCount;
                // otherwise it is RecCount. For example, End 10 with RecCount 250 gives 10, End 10
                // with RecCount 4 gives 4, and End 0 with RecCount 4 gives 4.
                c<string, string, List<List<string>>, int, string> StockList = new c<string, string, List<List<string>>, int, string>(ColList, Filter, Data, (Utilities.StrToInt(End) > 0) && (Utilities.StrToInt(End) <= Utilities.StrToInt(RecCount)) ? Utilities.StrToInt(End) : Utilities.StrToInt(RecCount), RecCount);
                JavaScriptSerializer js = new JavaScriptSerializer();
                string JsonData = string.Empty;
                // A zero record count returns the literal NO_RECORD instead of JSON, so callers
                // must check for that text before parsing.
                if (Utilities.StrToInt(RecCount) == 0)
                {
                    JsonData = "NO_RECORD";
                }
                else
                {
                    JsonData = js.Serialize(StockList);
                }
                // The output is wrapped in a GZipStream and the matching header is added on both
                // paths. Everything this request writes afterwards, including NO_RECORD, is
                // therefore sent gzip-compressed.
                HttpResponse Response = HttpContext.Current.Response;
                Response.Filter = new GZipStream(Response.Filter, CompressionMode.Compress);
                Response.AppendHeader("Content-Encoding", "gzip");
                return JsonData;
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

    }
}
