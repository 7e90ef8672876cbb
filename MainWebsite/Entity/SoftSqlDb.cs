/*
 * Wraps one SqlConnection and an optional SqlTransaction for running SQL text. Each query method
 * opens the connection, runs a new SqlCommand bound to the current transaction, and calls CloseCon
 * in finally. CloseCon keeps the connection open while a transaction is live, so several
 * statements can share it between BeginTransection(true) and a commit or rollback with the same
 * flag.
 */
namespace MainWebsite.Entity
{
    using System;
    using System.Configuration;
    using System.Data;
    using System.Data.SqlClient;

    public class SoftSqlDb
    {
        /// <summary>
        /// Static, so every new instance rewrites it with the same setting and all instances share
        /// it.
        /// </summary>
        private static string ConStr;
        public SqlCommand cmd;
        public SqlConnection con;
        public SqlTransaction SqlTr;

        public SoftSqlDb()
        {
            this.con = new SqlConnection();
            this.cmd = new SqlCommand();
            // If SoftwareConnectionString is missing from appSettings, the indexer returns null
            // and ToString throws NullReferenceException.
            ConStr = ConfigurationManager.AppSettings["SoftwareConnectionString"].ToString();
            this.con.ConnectionString = ConStr;
        }

        /// <summary>
        /// With false this does nothing. Only the caller that passes true opens and owns the
        /// transaction, and that caller should also pass true to commit or roll back.
        /// </summary>
        public void BeginTransection(bool TransectionStarter)
        {
            if (TransectionStarter)
            {
                this.OpenCon();
                this.SqlTr = this.con.BeginTransaction();
                SqlCommand command = new SqlCommand();
                command.Transaction = this.SqlTr;
            }
        }

        public void CloseCon()
        {
            // Commit and Rollback set the transaction's Connection to null, which lets the
            // connection close afterwards. While the transaction is live, every finally block
            // leaves the connection open.
            if (this.con.State != ConnectionState.Closed && (this.SqlTr == null || this.SqlTr.Connection == null))
            {
                this.con.Close();
            }
        }

        public void CommitTransection(bool TransectionStarter)
        {
            if (TransectionStarter)
            {
                this.SqlTr.Commit();
                this.CloseCon();
            }
        }

        public void ExecuteQuary(string Strque)
        {
            try
            {
                this.OpenCon();
                SqlCommand command = new SqlCommand(Strque, this.con, this.SqlTr);
                // A timeout of 0 means no limit. Errors are rethrown after the finally block runs.
                command.CommandTimeout = 0;
                command.ExecuteNonQuery();
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                this.CloseCon();
            }
        }

        /// <summary>
        /// Any exception returns null, and so does a query with no rows, so callers cannot tell the
        /// two apart.
        /// </summary>
        public object ExecuteMyScalar(string strSql)
        {
            try
            {
                this.OpenCon();
                SqlCommand command = new SqlCommand(strSql, this.con, this.SqlTr);
                return command.ExecuteScalar();
            }
            catch (Exception)
            {
                return null;
            }
            finally
            {
                this.CloseCon();
            }
        }

        public DataTable GetData(string strSql)
        {
            try
            {
                DataTable dataTable = new DataTable();
                this.OpenCon();
                SqlCommand selectCommand = new SqlCommand(strSql, this.con, this.SqlTr);
                // The timeout is 300 seconds here, unlike the unlimited timeout in ExecuteQuary
                // and GetDataset. Any failure returns null instead of throwing.
                selectCommand.CommandTimeout = 300;
                SqlDataAdapter adapter = new SqlDataAdapter(selectCommand);
                adapter.Fill(dataTable);
                adapter.Dispose();
                return dataTable;
            }
            catch (Exception)
            {
                return null;
            }
            finally
            {
                this.CloseCon();
            }
        }

        /// <summary>
        /// Fills every result set into one DataSet with no timeout. Unlike GetData and FillData,
        /// this method rethrows failures.
        /// </summary>
        public DataSet GetDataset(string strSql)
        {
            try
            {
                DataSet dataSet = new DataSet();
                this.OpenCon();
                SqlCommand command = new SqlCommand(strSql, this.con, this.SqlTr);
                command.CommandTimeout = 0;
                SqlDataAdapter adapter = new SqlDataAdapter();
                adapter.SelectCommand = command;
                adapter.Fill(dataSet);
                adapter.Dispose();
                return dataSet;
            }
            catch (Exception exception)
            {
                throw exception;
            }
            finally
            {
                this.CloseCon();
            }
        }

        /// <summary>
        /// Same as GetDataset, but it uses the command's default timeout and returns null on
        /// failure.
        /// </summary>
        public DataSet FillData(string strSql)
        {
            try
            {
                DataSet dataSet = new DataSet();
                this.OpenCon();
                SqlCommand selectCommand = new SqlCommand(strSql, this.con, this.SqlTr);
                SqlDataAdapter adapter = new SqlDataAdapter(selectCommand);
                adapter.Fill(dataSet);
                adapter.Dispose();
                return dataSet;
            }
            catch (Exception)
            {
                return null;
            }
            finally
            {
                this.CloseCon();
            }
        }

        public void OpenCon()
        {
            if (this.con.State != ConnectionState.Open)
            {
                this.con.Open();
            }
        }

        public void RollBackTransection(bool TransectionStarter)
        {
            if (TransectionStarter)
            {
                this.SqlTr.Rollback();
                this.CloseCon();
            }
        }
    }
}
