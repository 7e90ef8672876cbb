/*
 * Holds one PARAMETER_MAS row and offers two static reads of that table. Both reads append a
 * caller-supplied condition after WHERE 1=1, so the condition should be empty or begin with AND.
 */
using System;
using System.Web;
using System.Data;
namespace MainWebsite
{
    public class ParameterMas
    {
        private int _SrNo;
        public int SrNo
        {
            get { return _SrNo; }
            set { _SrNo = value; }
        }

        private string _Parameter;
        public string Parameter
        {
            get { return _Parameter; }
            set { _Parameter = value; }
        }

        private string _Description;
        public string Description
        {
            get { return _Description; }
            set { _Description = value; }
        }

        private int _Status;
        public int Status
        {
            get { return _Status; }
            set { _Status = value; }
        }

        private int _TransType;
        public int TransType
        {
            get { return _TransType; }
            set { _TransType = value; }
        }


        #region Public Function
        /// <summary>
        /// Returns every column; any exception is rethrown after finally has closed the connection.
        /// </summary>
        public static DataTable GetParameterMas(string WhereCondition)
        {
            PribevioSqlDB GFD = new PribevioSqlDB();
            try
            {
                string SelectQuery = string.Empty;
                SelectQuery = "SELECT * FROM PARAMETER_MAS WHERE 1=1 " + WhereCondition;

                return GFD.GetData(SelectQuery);


            }
            catch (Exception)
            {
                throw;
            }
            finally { GFD.CloseCon(); }
        }

        public static DataTable GetParameterName(string WhereCondition)
        {
            PribevioSqlDB GFD = new PribevioSqlDB();
            try
            {
                string SelectQuery = string.Empty;
                // The first SELECT yields a placeholder row with SRNO -1 for each table row, but
                // UNION removes the duplicates and leaves one. If PARAMETER_MAS is empty there is
                // no placeholder. WhereCondition filters only the second SELECT.
                SelectQuery = "SELECT -1 AS SRNO,'<-----SELECT----->' AS PARAMETER ,'<-----SELECT----->' AS DESCRIPTION FROM PARAMETER_MAS UNION " +
                              " SELECT SRNO,PARAMETER,DESCRIPTION  FROM  PARAMETER_MAS  WHERE 1=1 " + WhereCondition;

                return GFD.GetData(SelectQuery);


            }
            catch (Exception)
            {
                throw;
            }
            finally { GFD.CloseCon(); }
        }

        #endregion
    }
}
