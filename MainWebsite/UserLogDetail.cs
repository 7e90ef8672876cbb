/*
 * Writes one action record through the SP_USER_LOG_DETAIL stored procedure, tied to the LOG_ID and
 * USER_ID held in the ASP.NET session. The caller sets Narration and Search, then calls
 * User_LogDetail with an action flag.
 */
using System;
using System.Web;

namespace MainWebsite
{
    public class UserLogDetail
    {
        #region DECLARATION
        private int _UserID;
        private string _Narration;
        private long _Session_Id;
        private string _Action_Type;
        private string _Search;
        #endregion

        #region PROPERTIES
        public string Narration
        {
            get
            {
                return _Narration;
            }
            set
            {
                _Narration = value;
            }
        }

        public string Action_Type
        {
            get
            {
                return _Action_Type;
            }
            set
            {
                _Action_Type = value;
            }
        }

        public string Search
        {
            get
            {
                return _Search;
            }
            set
            {
                _Search = value;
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

        public long SessionId
        {
            get
            {
                return _Session_Id;
            }
            set
            {
                _Session_Id = value;
            }
        }

        #endregion
        #region METHODS
        /// <summary>
        /// Flag overwrites Action_Type, and the session values overwrite SessionId and UserId, so
        /// setting those three properties beforehand has no effect. Exceptions are rethrown to the
        /// caller.
        /// </summary>
        public void User_LogDetail(string Flag)
        {
            PribevioSqlDB cls = new PribevioSqlDB();
            try
            {
                Action_Type = Flag;
                // Convert turns a missing session key (null) into 0, so with no LOG_ID or USER_ID
                // the procedure receives 0 for that value.
                SessionId = Convert.ToInt64(HttpContext.Current.Session["LOG_ID"]);
                UserId = Convert.ToInt32(HttpContext.Current.Session["USER_ID"]);

                cls.Prepare("SP_USER_LOG_DETAIL", CType.StoredProcedure);
                cls.AddCmdParameter("@NARRATION", DType.Varchar, Narration, ParaDirection.In, false);
                cls.AddCmdParameter("@ACTION_TYPE", DType.Varchar, Action_Type, ParaDirection.In, true);
                cls.AddCmdParameter("@SEARCH", DType.Varchar, Search, ParaDirection.In, true);
                cls.AddCmdParameter("@USER_ID", DType.Int, UserId, ParaDirection.In, false);
                // SessionId is a long but is passed to the helper as DType.Int.
                cls.AddCmdParameter("@SESSION_ID", DType.Int, SessionId, ParaDirection.In, true);
                cls.ExecuteCommand();

            }
            catch (Exception ex)
            {

                throw ex;
            }
        }
        #endregion
    }
}
