/*
 * Maps a user-group record to properties and runs its database work through PribevioSqlDB.
 * PopulateRecord sends the current property values to SP_USER_GROUP, GetUser_Group lists groups
 * under an extra filter, and CheckReference reports whether groups are still referenced elsewhere.
 * Each method creates its own PribevioSqlDB; PopulateRecord and GetUser_Group close it in finally
 * before any exception is rethrown.
 */
using System;
using MainWebsite;
using System.Data;

namespace MainWebsite.Entity
{
    public class MainUserGroupEntity
    {
        private int _SRNO;
        private string _GROUP_NAME;
        private string _CAPTION;
        private int _DEFAULT_GROUP;
        private int _TRANS_TYPE;

        public int SRNO
        {
            get { return _SRNO; }
            set { _SRNO = value; }
        }
        public string GROUP_NAME
        {
            get { return _GROUP_NAME; }
            set { _GROUP_NAME = value; }
        }
        public string CAPTION
        {
            get { return _CAPTION; }
            set { _CAPTION = value; }
        }
        public int DEFAULT_GROUP
        {
            get { return _DEFAULT_GROUP; }
            set { _DEFAULT_GROUP = value; }
        }
        public int TRANS_TYPE
        {
            get { return _TRANS_TYPE; }
            set { _TRANS_TYPE = value; }
        }

        public String CheckReference(string GroupId)
        {
            PribevioSqlDB objDb = new PribevioSqlDB();
            string strSql = string.Empty;
            string Tablename = string.Empty;
            // Removes every character except digits, commas, whitespace and hyphens before the
            // text is pasted into the IN clauses, so "3, 5x" becomes "3, 5". A null GroupId is
            // treated as empty.
            GroupId = System.Text.RegularExpressions.Regex.Replace(GroupId ?? string.Empty, @"[^0-9,\s-]", string.Empty);
            strSql = @" SELECT COUNT(1) FROM COLUMN_SETTING WHERE GROUP_ID IN (" + GroupId + " ) ";
            if (Convert.ToInt16(objDb.ExecuteMyScalar(strSql)) > 0)
            {
                Tablename = "Column Setting";
            }
            // Both tables are always checked. When both hold references, "User Master" overwrites
            // "Column Setting", so only one table name is reported.
            strSql = @" SELECT COUNT(1) FROM USER_MAS WHERE GROUP_ID IN (" + GroupId + " ) ";
            if (Convert.ToInt16(objDb.ExecuteMyScalar(strSql)) > 0)
            {
                Tablename = "User Master";
            }
            if (Tablename == string.Empty)
            {
                return string.Empty;
            }
            else
            {
                Tablename = "Selected Group is Already use in " + Tablename;
                return Tablename;
            }
        }

        /// <summary>
        /// Sends every property, with GROUP_NAME and CAPTION passed through ValidString. It returns
        /// an empty string on success, and failures are rethrown after the connection closes.
        /// </summary>
        public string PopulateRecord()
        {
            PribevioSqlDB objDb = new PribevioSqlDB();
            try
            {
                objDb.Prepare("SP_USER_GROUP", CType.StoredProcedure);
                objDb.AddCmdParameter("@SRNO", DType.Int, SRNO, ParaDirection.In);
                objDb.AddCmdParameter("@GROUP_NAME", DType.Varchar, objDb.ValidString(GROUP_NAME), ParaDirection.In);
                objDb.AddCmdParameter("@CAPTION", DType.Varchar, objDb.ValidString(CAPTION), ParaDirection.In);
                objDb.AddCmdParameter("@DEFAULT_GROUP", DType.Int, DEFAULT_GROUP, ParaDirection.In);
                objDb.AddCmdParameter("@TRANS_TYPE", DType.Int, TRANS_TYPE, ParaDirection.In);

                objDb.ExecuteCommand();

            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                objDb.CloseCon();
            }
            return "";
        }


        public DataTable GetUser_Group(string WhereCondition)
        {
            PribevioSqlDB objDb = new PribevioSqlDB();

            try
            {
                string Strsql = string.Empty;


                // WhereCondition is appended unchanged after WHERE 1=1, so a filter must begin
                // with AND; an empty string lists every group. DEFAULT_GROUP comes back as
                // "Default" for 1 and blank for anything else.
                Strsql = @" SELECT SRNO,GROUP_NAME,CAPTION, CASE WHEN DEFAULT_GROUP ='1' THEN 'Default' WHEN  DEFAULT_GROUP='0' THEN '' "
                        + Environment.NewLine + "ELSE '' END AS DEFAULT_GROUP FROM USER_GROUP WHERE 1=1  " + WhereCondition;

          
                return objDb.GetData(Strsql);


            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                objDb.CloseCon();
            }
        }
    }
}
