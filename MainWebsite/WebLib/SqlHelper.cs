/*
 * Adapts the inherited command API to this project's enums. The constructor sets the connection
 * string. Prepare maps QueryType to CType. AddCmdParameter turns SqlDataType, SqlParaDirection and
 * the value into a SqlParameter on cmd.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace MainWebsite.WebLib
{
    /// <summary>
    /// Each member name matches a SqlDbType name apart from letter case, which AddCmdParameter
    /// depends on when it parses the name.
    /// </summary>
    public enum SqlDataType { BigInt, Bit, Date, DateTime, Decimal, Int, SmallInt, TinyInt, Varchar }
    public enum SqlParaDirection { In, InOut }
    public enum QueryType { StoredProcedure, SQL }

    /// <summary>
    /// PribevioSqlDB on a given connection string, with the SqlDbType names that the record classes
    /// (*_MAS, DEMAND, TRACK_DIAMOND, TRANS_*, USER_KYC*) and DataQuery use.
    /// </summary>
    public class SqlHelper : PribevioSqlDB
    {
        public SqlHelper(string ConnectionString)
        {
            con.ConnectionString = ConnectionString;
        }

        public void Prepare(string CmdName, QueryType CmdType)
        {
            Prepare(CmdName, CmdType == QueryType.StoredProcedure ? CType.StoredProcedure : CType.SQL);
        }

        public void AddCmdParameter(string pName, SqlDataType dtype, object val, SqlParaDirection Direction, bool isNull)
        {
            // Enum.Parse ignores case, so Varchar resolves to SqlDbType.VarChar and Int to
            // SqlDbType.Int.
            SqlDbType ParameterType = (SqlDbType)Enum.Parse(typeof(SqlDbType), dtype.ToString(), true);
            // Enum values are stored as their integer value, so an enum member whose value is 3 is
            // sent as 3.
            if (val is Enum)
                val = Convert.ToInt32(val);
            ParameterDirection ParamDirection = Direction == SqlParaDirection.InOut ? ParameterDirection.InputOutput : ParameterDirection.Input;
            // Size, precision and scale are 0 and the source column is empty; a null value is sent
            // as DBNull.Value and isNull becomes the parameter's IsNullable flag.
            cmd.Parameters.Add(new SqlParameter(pName, ParameterType, 0, ParamDirection, isNull, 0, 0, "", DataRowVersion.Current, val ?? DBNull.Value));
        }

        public DataSet GetDataset1(string strSql)
        {
            return GetDataset(strSql);
        }
    }
}
