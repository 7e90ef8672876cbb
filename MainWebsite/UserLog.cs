/*
 * Records a user log entry through the SP_USER_LOG stored procedure. A caller sets the location,
 * user and log-type properties and calls User_Log. When TransType is 0, the method takes the
 * client IP from the current request, stores the identity the procedure reports in SrNo, and
 * starts GetGeoLocation on a separate thread.
 */
using System;
using System.Web;
using System.Data.SqlClient;
using System.Threading;
using System.Net.Mail;
using System.Web.Configuration;
using MainWebsite.WebLib;

namespace MainWebsite
{
    public class UserLog
    {
        #region DECLARATION
        /// <summary>
        /// Holds the thread started by the latest TransType 0 call; each such call replaces it, and
        /// it is never joined.
        /// </summary>
        Thread t;
        private int _UserID;
        private long _SrNo;
        private string _LogType;
        private string _IpAddress;
        private string _City;
        private string _State;
        private string _Country;
        #endregion
        #region PROPERTIES
        public string City
        {

            get
            {
                return _City;
            }
            set
            {
                _City = value;
            }

        }

        public string State
        {

            get
            {
                return _State;
            }
            set
            {
                _State = value;
            }

        }

        public string Country
        {

            get
            {
                return _Country;
            }
            set
            {
                _Country = value;
            }

        }

        public string LogType
        {

            get
            {
                return _LogType;
            }
            set
            {
                _LogType = value;
            }

        }


        public string IpAddress
        {

            get
            {
                return _IpAddress;
            }
            set
            {
                _IpAddress = value;
            }

        }
        public int UserId
        {
            get
            {
                return _UserID;
            }
            set
            {

                _UserID = value;
            }
        }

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
        #endregion
        #region METHODS
        public int User_Log(int TransType, string LogType, string WebSite)
        {

            PribevioSqlDB cls = new PribevioSqlDB();
            int Data1 = 0;
            try
            {
                if (TransType == 0)
                {
                    // For TransType 0, the request's address overwrites any IpAddress the caller
                    // set; for other values the property is sent as it stands.
                    IpAddress = HttpContext.Current.Request.UserHostAddress.ToString();
                }

                cls.Prepare("SP_USER_LOG", CType.StoredProcedure);
                // SrNo is sent on every call; on a fresh object it stays 0 until a TransType 0
                // call fills it.
                cls.AddCmdParameter("@SRNO", DType.Int64, SrNo, ParaDirection.In, false);
                cls.AddCmdParameter("@CITY", DType.Varchar, City, ParaDirection.In, false);
                cls.AddCmdParameter("@STATE", DType.Varchar, State, ParaDirection.In, false);
                cls.AddCmdParameter("@IP_ADDRESS", DType.Varchar, IpAddress, ParaDirection.In, false);
                cls.AddCmdParameter("@COUNTRY", DType.Varchar, Country, ParaDirection.In, false);
                cls.AddCmdParameter("@LOGTYPE", DType.Varchar, LogType, ParaDirection.In, true);
                cls.AddCmdParameter("@USER_ID", DType.Int, UserId, ParaDirection.In, false);
                cls.AddCmdParameter("@TRANS_TYPE", DType.Int, TransType, ParaDirection.In, false);
                cls.AddCmdParameter("@IDENTITY", DType.Int, 0, ParaDirection.Out, true);

                // Runs the procedure and converts the value reported for @IDENTITY to an int.
                Data1 = Convert.ToInt32(cls.ExecuteCommandReturn("@IDENTITY"));
                if (TransType == 0)
                {
                    // The identity is copied into SrNo before the thread starts, so GetGeoLocation
                    // runs on an object that already carries it.
                    SrNo = Data1;
                    t = new Thread(new ThreadStart(GetGeoLocation));
                    t.Start();
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.AddException(ex);
            }
            return Data1;
        }
        public void GetGeoLocation()
        {
        }
        #endregion
    }
}
