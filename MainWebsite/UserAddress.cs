/*
 * Holds one user's postal and phone details as settable properties and writes them to the database
 * in one call. A caller fills USER_ID and the address fields, then calls UpdateUserAddress. That
 * method passes every property as an input parameter to the UPDATE_USER_ADDRESS stored procedure
 * and closes the connection whether or not the call succeeds.
 */
using System;
using System.Web;

namespace MainWebsite
{
    /// <summary>
    /// Plain data holder with no validation: any property may be null or empty when
    /// UpdateUserAddress runs, and the values go to the procedure as they are.
    /// </summary>
    public class UserAddress
    {
        #region DECLARATION
        private int _USER_ID;
        private string _ADDRESS_1;
        private string _CITY;
        private string _STATE;
        private string _COUNTRY;
        private string _PIN_CODE;
        private string _PHONE_NO_1;
        private string _PHONE_NO_2;
        private string _MOBILE_NO;
        private string _FAX_NO;
        #endregion
        #region PROPERTIES

        public int USER_ID
        {
            get
            {
                return _USER_ID;
            }
            set
            {
                _USER_ID = value;
            }
        }
        public string ADDRESS_1
        {
            get
            {
                return _ADDRESS_1;
            }
            set
            {
                _ADDRESS_1 = value;
            }
        }
        public string CITY
        {
            get
            {
                return _CITY;
            }
            set
            {
                _CITY = value;
            }
        }
        public string STATE
        {
            get
            {
                return _STATE;
            }
            set
            {
                _STATE = value;
            }
        }
        public string COUNTRY
        {
            get
            {
                return _COUNTRY;
            }
            set
            {
                _COUNTRY = value;
            }
        }
        public string PIN_CODE
        {
            get
            {
                return _PIN_CODE;
            }
            set
            {
                _PIN_CODE = value;
            }
        }
        public string PHONE_NO_1
        {
            get
            {
                return _PHONE_NO_1;
            }
            set
            {
                _PHONE_NO_1 = value;
            }
        }
        public string PHONE_NO_2
        {
            get
            {
                return _PHONE_NO_2;
            }
            set
            {
                _PHONE_NO_2 = value;
            }
        }
        public string MOBILE_NO
        {
            get
            {
                return _MOBILE_NO;
            }
            set
            {
                _MOBILE_NO = value;
            }
        }
        public string FAX_NO
        {
            get
            {
                return _FAX_NO;
            }
            set
            {
                _FAX_NO = value;
            }
        }
        #endregion
        #region METHODS
        /// <summary>
        /// Builds the stored procedure call from the current property values and runs it. It
        /// returns an empty string once the command completes. Any failure is rethrown unchanged,
        /// so callers learn of errors only through exceptions.
        /// </summary>
        public string UpdateUserAddress()
        {

            PribevioSqlDB cls = new PribevioSqlDB();
            try
            {
                cls.Prepare("UPDATE_USER_ADDRESS", CType.StoredProcedure);
                cls.AddCmdParameter("@USER_ID", DType.Int, USER_ID, ParaDirection.In, false);
                cls.AddCmdParameter("@ADDRESS", DType.Varchar, ADDRESS_1, ParaDirection.In, false);
                cls.AddCmdParameter("@CITY", DType.Varchar, CITY, ParaDirection.In, false);
                cls.AddCmdParameter("@STATE", DType.Varchar, STATE, ParaDirection.In, false);
                cls.AddCmdParameter("@COUNTRY", DType.Varchar, COUNTRY, ParaDirection.In, false);
                cls.AddCmdParameter("@PIN_CODE", DType.Varchar, PIN_CODE, ParaDirection.In, false);
                cls.AddCmdParameter("@PHONE_NO_1", DType.Varchar, PHONE_NO_1, ParaDirection.In, false);
                cls.AddCmdParameter("@PHONE_NO_2", DType.Varchar, PHONE_NO_2, ParaDirection.In, false);
                cls.AddCmdParameter("@MOBILE_NO", DType.Varchar, MOBILE_NO, ParaDirection.In, false);
                cls.AddCmdParameter("@FAX_NO", DType.Varchar, FAX_NO, ParaDirection.In, false);
                // Runs the procedure with all ten parameters; no result set or output value is
                // read back.
                cls.ExecuteCommand();
                return "";


            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                // Runs on both success and failure, so the helper's connection is closed even
                // while the rethrown exception propagates.
                cls.CloseCon();
            }
        }
        #endregion
    }

}
