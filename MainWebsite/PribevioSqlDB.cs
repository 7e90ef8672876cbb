/*
 * Wraps one SQL Server connection, taken from the WebConnectionString setting, and offers three
 * ways to reach the database, plus mail, download and file-cleanup helpers. Ad-hoc SQL strings go
 * through ExecuteQuary, GetData, GetDataset, FillData, ExecuteMyScalar and ExecuteMyReader. Each
 * opens the shared con and, except the reader, closes it again. Stored procedures follow a fixed
 * order: Prepare, then AddCmdParameter for each parameter, then one Execute* method, all working
 * on the shared cmd field. SqlTr is attached when BeginTransection has started a transaction, and
 * CommitTransection or RollBackTransection must end it. GetFormatString and GetEmailData build SQL
 * text and mail settings that callers feed back into these methods and into SendEmail.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Web;
using System.Windows.Forms;
using System.Net.Mail;
using System.Net;
using System.Collections.Generic;
using System.IO.Compression;
using MainWebsite.WebLib;
namespace MainWebsite
{
    /// <summary>
    /// Each instance owns one connection and one current command, and nearly every method opens and
    /// then closes that same connection. Two operations interleaved on one instance would therefore
    /// close each other's connection, which is why FillMediaPopup creates a separate instance for
    /// its query.
    /// </summary>
    public class PribevioSqlDB
    {
        /// <summary>
        /// Static, so every constructor call overwrites it for all instances, always with the same
        /// configuration value.
        /// </summary>
        private static string ConStr;
        /// <summary>
        /// Shared by every method. OpenCon and CloseCon check its State, so repeated open or close
        /// calls are harmless.
        /// </summary>
        public SqlConnection con = new SqlConnection();
        /// <summary>
        /// Current command built by Prepare and filled by AddCmdParameter. Each Execute* method
        /// runs whatever it holds at that moment.
        /// </summary>
        public SqlCommand cmd = new SqlCommand();
        /// <summary>
        /// Null until BeginTransection(true) runs. After commit or rollback it still references the
        /// finished transaction, whose Connection is then null.
        /// </summary>
        public SqlTransaction SqlTr;

        public PribevioSqlDB()
        {
            // If the WebConnectionString entry is missing, the indexer returns null and this line
            // throws NullReferenceException, so no instance can be built.
            ConStr = ConfigurationManager.ConnectionStrings["WebConnectionString"].ConnectionString.ToString();
            con.ConnectionString = ConStr;
        }

        /// <summary>
        /// This accessor and the four that follow each return one appSettings value by key, or null
        /// when the key is absent.
        /// </summary>
        public string DnaLink()
        {
            return System.Configuration.ConfigurationManager.AppSettings["ServerFilePath"];
        }

        public string DnaLinkNew()
        {
            return System.Configuration.ConfigurationManager.AppSettings["ServerFilePath1"];
        }

        public string GiaLink()
        {
            return System.Configuration.ConfigurationManager.AppSettings["GiaLink"];
        }
        public string IGIlink()
        {
            return System.Configuration.ConfigurationManager.AppSettings["IGILink"];
        }
        public string DnaDomain()
        {
            return System.Configuration.ConfigurationManager.AppSettings["ServerFileDomain"];
        }

        /// <summary>
        /// Doubles every apostrophe so the value can sit inside a T-SQL '...' literal, and turns
        /// null into an empty string; for example it's becomes it''s.
        /// </summary>
        private static string SqlLiteral(string value)
        {
            return (value ?? string.Empty).Replace("'", "''");
        }

        /// <summary>
        /// Opens only when the state is not Open, so it can be called at the start of every method
        /// even inside a running transaction.
        /// </summary>
        public void OpenCon()
        {
            if (this.con.State != System.Data.ConnectionState.Open)
            {
                con.Open();
            }
        }

        /// <summary>
        /// Closes only when the state is not Closed, so finally blocks can call it unconditionally.
        /// </summary>
        public void CloseCon()
        {
            if (this.con.State != System.Data.ConnectionState.Closed)
            {
                con.Close();
            }
        }

        /// <summary>
        /// When the flag is false nothing happens, so a method can pass on the flag it received and
        /// only the caller that passed true owns the transaction. The connection has to be open
        /// before BeginTransaction can be called.
        /// </summary>
        public void BeginTransection(bool TransectionStarter)
        {
            if (TransectionStarter == true)
            {
                this.OpenCon();
                SqlTr = con.BeginTransaction();
                SqlCommand tmpCmd = new SqlCommand();
                tmpCmd.Transaction = SqlTr;
            }
        }

        public void CommitTransection(bool TransectionStarter)
        {
            if (TransectionStarter == true)
            {
                // Throws NullReferenceException if BeginTransection(true) never ran on this
                // instance. Closing afterwards returns the connection to the state the plain query
                // methods expect.
                SqlTr.Commit();
                CloseCon();
            }
        }

        public void RollBackTransection(bool TransectionStarter)
        {
            if (TransectionStarter == true)
            {
                // Same precondition as the commit: SqlTr must have been set by
                // BeginTransection(true).
                SqlTr.Rollback();
                CloseCon();
            }
        }

        /// <summary>
        /// Runs a non-query with CommandTimeout 0, which means no time limit, and rethrows any
        /// error after the finally has closed the connection. The command gets no transaction, so
        /// this method must not be used while SqlTr is open on con: SqlClient rejects such
        /// commands, and the finally would close the shared connection.
        /// </summary>
        public void ExecuteQuary(string Strque)
        {
            try
            {
                OpenCon();
                SqlCommand objCmd = new SqlCommand(Strque, con);
                objCmd.CommandTimeout = 0;
                objCmd.ExecuteNonQuery();
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                CloseCon();
            }
        }

        /// <summary>
        /// Fills one DataTable from the first result set, allowing 300 seconds. Any error yields
        /// null instead of an exception, so callers must check for null, as FillMediaPopup and
        /// GetEmailData do.
        /// </summary>
        public DataTable GetData(string strSql)
        {
            try
            {
                OpenCon();
                SqlCommand objCmd = new SqlCommand(strSql, con);
                objCmd.CommandTimeout = 300;
                DataTable Dt = new DataTable();
                SqlDataAdapter Da = new SqlDataAdapter(objCmd);
                Da.Fill(Dt);
                Da.Dispose();
                return Dt;
            }
            catch (System.Exception)
            {
                return null;
            }
            finally
            {
                CloseCon();
            }
        }

        /// <summary>
        /// Unlike GetData, every result set of the batch becomes its own table (Tables[0],
        /// Tables[1], ...), there is no time limit, and errors propagate to the caller.
        /// </summary>
        public DataSet GetDataset(string strSql)
        {
            try
            {
                OpenCon();
                SqlCommand objCmd = new SqlCommand(strSql, con);
                objCmd.CommandTimeout = 0;
                DataSet Ds = new DataSet();
                SqlDataAdapter Da = new SqlDataAdapter();
                Da.SelectCommand = objCmd;
                Da.Fill(Ds);
                Da.Dispose();
                return Ds;
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
            finally
            {
                CloseCon();
            }
        }

        /// <summary>
        /// This Will Fill Data In Dataset According To The Expression
        /// </summary>
        /// <param name="strSql">Expression As String.</param>
        /// <returns>Return Filled Data In Dataset.</returns>
        public DataSet FillData(string strSql)
        {
            try
            {
                // Keeps SqlCommand's default timeout and, like GetData, turns any error into a
                // null return value.
                OpenCon();
                SqlCommand objCmd = new SqlCommand(strSql, con);
                DataSet objDs = new DataSet();
                SqlDataAdapter Da = new SqlDataAdapter(objCmd);
                Da.Fill(objDs);
                Da.Dispose();
                return objDs;
            }
            catch (System.Exception)
            {
                return null;
            }
            finally
            {
                CloseCon();
            }
        }

        /// <summary>
        /// Returns the first column of the first row. It returns null when there are no rows or
        /// when the query fails, and DBNull.Value when that cell is NULL. The local cmd hides the
        /// field, so a command being built with Prepare is left untouched.
        /// </summary>
        public object ExecuteMyScalar(string strSql)
        {
            try
            {
                OpenCon();
                SqlCommand cmd = new SqlCommand(strSql, con);
                return cmd.ExecuteScalar();
            }
            catch (Exception)
            {
                return null;
            }
            finally
            {
                CloseCon();
            }
        }

        /// <summary>
        /// Replaces cmd with a new command, which drops any parameters added earlier, and opens the
        /// connection straight away. Without an argument CommandType becomes StoredProcedure; any
        /// other CType keeps the default, Text. The transaction is attached only later, by the
        /// Execute* methods.
        /// </summary>
        public void Prepare(string CmdName, MainWebsite.CType CmdType = CType.SP)
        {
            this.OpenCon();
            cmd = new SqlCommand(CmdName, this.con);
            if (CmdType == CType.SP)
            {
                cmd.CommandType = CommandType.StoredProcedure;
            }
        }

        /// <summary>
        /// Returns a live reader over the open connection and never closes it. Because the default
        /// CommandBehavior is used, closing the reader does not close con, so the caller must also
        /// call CloseCon.
        /// </summary>
        public SqlDataReader ExecuteMyReader(string strSql)
        {
            try
            {
                OpenCon();
                SqlCommand objCmd = new SqlCommand(strSql, con);
                return objCmd.ExecuteReader();
            }
            catch (Exception ex)
            {
                throw ex;

            }
        }

        /// <summary>
        /// Maps the project's DType and ParaDirection values onto SqlDbType and ParameterDirection
        /// and appends the parameter to the current cmd. Prepare must have run first. DType values
        /// not listed keep the type VarChar.
        /// </summary>
        public void AddCmdParameter(string pName, MainWebsite.DType dtype, object val, ParaDirection Direction = ParaDirection.In, bool isNull = false)
        {
            // A size of 0 leaves the size to SqlClient, which takes it from the value for input
            // parameters.
            int Len = 0;
            SqlDbType ParameterType = SqlDbType.VarChar;
            switch (dtype)
            {
                case MainWebsite.DType.BigInt:
                    ParameterType = SqlDbType.BigInt;
                    break;
                case DType.Double:
                    ParameterType = SqlDbType.Float;
                    break;
                case DType.Boolean:
                    ParameterType = SqlDbType.Bit;
                    break;
                case DType.DateTime:
                    ParameterType = SqlDbType.DateTime;
                    break;
                case DType.Float:
                    ParameterType = SqlDbType.Float;
                    break;
                case DType.Int:
                    ParameterType = SqlDbType.Int;
                    break;
                case DType.Varchar:
                    ParameterType = SqlDbType.VarChar;
                    break;
            }
            // A null value is sent as an empty string, not as DBNull, so passing null never
            // produces SQL NULL.
            if (val == null)
                val = "";
            ParameterDirection ParamDirection = ParameterDirection.Input;
            switch (Direction)
            {
                case ParaDirection.In:
                    ParamDirection = ParameterDirection.Input;
                    break;
                case ParaDirection.InOut:
                    ParamDirection = ParameterDirection.InputOutput;
                    break;
                case ParaDirection.Out:
                    ParamDirection = ParameterDirection.Output;
                    break;
                case ParaDirection.Return:
                    ParamDirection = ParameterDirection.ReturnValue;
                    break;
            }
            // isNull only sets IsNullable. Precision and scale are 0, there is no source column,
            // and val is the value that is sent.
            SqlParameter Param = new SqlParameter(pName, ParameterType, Len, ParamDirection, isNull, 0, 0, "", DataRowVersion.Current, val);
            cmd.Parameters.Add(Param);
        }

        /// <summary>
        /// Runs the prepared command inside SqlTr, if there is one, and returns its first result
        /// set. The finally always closes the connection, unlike ExecuteCommand.
        /// </summary>
        public DataTable ExecuteCommandDataReturn()
        {
            try
            {
                OpenCon();
                DataTable dt = new DataTable();
                cmd.CommandTimeout = 0;
                cmd.Transaction = this.SqlTr;
                SqlDataAdapter ad = new SqlDataAdapter(cmd);
                ad.Fill(dt);
                return dt;

            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                CloseCon();
            }
        }

        /// <summary>
        /// rp names a parameter already added, usually an output or return one. Its value goes
        /// through ToString and Convert.ToInt32, so an output of 5 yields 5. A DBNull value becomes
        /// "" and throws FormatException.
        /// </summary>
        public int ExecuteCommandReturn(string rp)
        {
            try
            {
                OpenCon();
                cmd.CommandTimeout = 0;
                cmd.Transaction = this.SqlTr;
                cmd.ExecuteNonQuery();
                return Convert.ToInt32(cmd.Parameters[rp].Value.ToString());
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // The connection stays open while SqlTr is still active (its Connection is
                // non-null), so later steps of the same transaction can keep using it. Once the
                // transaction is committed or rolled back, the connection is closed.
                if (SqlTr == null || SqlTr.Connection == null) CloseCon();
            }
        }

        /// <summary>
        /// Forces the command to run as a stored procedure and adds four VarChar(8000) output
        /// parameters itself. Prepare must run before each call, or the same parameters would be
        /// added again.
        /// </summary>
        public string ExecuteHoldStoneCommand()
        {
            try
            {
                OpenCon();
                cmd.CommandTimeout = 0;
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Transaction = this.SqlTr;
                cmd.Parameters.Add("@HOLD", SqlDbType.VarChar, 8000);
                cmd.Parameters["@HOLD"].Direction = ParameterDirection.Output;

                cmd.Parameters.Add("@HOLDED", SqlDbType.VarChar, 8000);
                cmd.Parameters["@HOLDED"].Direction = ParameterDirection.Output;

                cmd.Parameters.Add("@UNHOLD_LIMIT", SqlDbType.VarChar, 8000);
                cmd.Parameters["@UNHOLD_LIMIT"].Direction = ParameterDirection.Output;

                cmd.Parameters.Add("@VALUE", SqlDbType.VarChar, 8000);
                cmd.Parameters["@VALUE"].Direction = ParameterDirection.Output;

                cmd.ExecuteNonQuery();

                // Joins the four outputs in a fixed order with '|'; for example outputs A, B, 10
                // and 2500 give "A|B|10|2500". A NULL output shows up as an empty segment.
                return cmd.Parameters["@HOLD"].Value.ToString() + "|" + cmd.Parameters["@HOLDED"].Value.ToString() + "|" + cmd.Parameters["@UNHOLD_LIMIT"].Value.ToString() + "|" + cmd.Parameters["@VALUE"].Value.ToString();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                CloseCon();
            }
        }

        /// <summary>
        /// Same pattern as ExecuteHoldStoneCommand, with three outputs joined as
        /// ADDED_PACKETS|NOT_ADDED_PACKETS|VALUE.
        /// </summary>
        public string ExecuteOfficeStoneCommand()
        {
            try
            {
                OpenCon();
                cmd.CommandTimeout = 0;
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Transaction = this.SqlTr;
                cmd.Parameters.Add("@ADDED_PACKETS", SqlDbType.VarChar, 8000);
                cmd.Parameters["@ADDED_PACKETS"].Direction = ParameterDirection.Output;
                cmd.Parameters.Add("@NOT_ADDED_PACKETS", SqlDbType.VarChar, 8000);
                cmd.Parameters["@NOT_ADDED_PACKETS"].Direction = ParameterDirection.Output;
                cmd.Parameters.Add("@VALUE", SqlDbType.VarChar, 8000);
                cmd.Parameters["@VALUE"].Direction = ParameterDirection.Output;
                cmd.ExecuteNonQuery();
                return cmd.Parameters["@ADDED_PACKETS"].Value.ToString() + "|" + cmd.Parameters["@NOT_ADDED_PACKETS"].Value.ToString() + "|" + cmd.Parameters["@VALUE"].Value.ToString();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                CloseCon();
            }
        }

        public object ExecuteCommandReturnstr()
        {
            try
            {
                OpenCon();
                cmd.CommandTimeout = 0;
                cmd.Transaction = this.SqlTr;
                cmd.Parameters.Add("@VALUE", SqlDbType.VarChar, 100);
                cmd.Parameters["@VALUE"].Direction = ParameterDirection.Output;
                cmd.ExecuteNonQuery();
                return cmd.Parameters["@VALUE"].Value.ToString();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Removes apostrophes entirely instead of doubling them the way SqlLiteral does, then
        /// trims; "it's " becomes "its". A null argument throws NullReferenceException.
        /// </summary>
        public string ValidString(string strValue)
        {
            string str = ""; str = strValue.Replace("'", "").Trim();
            return str;
        }

        /// <summary>
        /// Returns NOT_CONF_PACKET and CONF_PACKET joined by '|', in that order.
        /// </summary>
        public string ExecuteBuyCommand()
        {
            try
            {
                OpenCon();
                cmd.CommandTimeout = 0;
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Transaction = this.SqlTr;
                cmd.Parameters.Add("@NOT_CONF_PACKET", SqlDbType.VarChar, 8000);
                cmd.Parameters["@NOT_CONF_PACKET"].Direction = ParameterDirection.Output;

                cmd.Parameters.Add("@CONF_PACKET", SqlDbType.VarChar, 8000);
                cmd.Parameters["@CONF_PACKET"].Direction = ParameterDirection.Output;

                cmd.ExecuteNonQuery();

                string s = cmd.Parameters["@NOT_CONF_PACKET"].Value.ToString() + "|";
                s = s + cmd.Parameters["@CONF_PACKET"].Value.ToString();
                return s;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                CloseCon();
            }
        }

        /// <summary>
        /// Differs from ExecuteCommandDataReturn in how it fails: the error is handed to
        /// ExceptionHelper.AddException and null is returned, so callers must check for null.
        /// </summary>
        public DataTable ExecuteConfirmTrans()
        {
            try
            {
                OpenCon();
                cmd.CommandTimeout = 0;
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Transaction = this.SqlTr;
                DataTable dt = new DataTable();
                using (SqlDataAdapter sqlAdap = new SqlDataAdapter(cmd))
                {
                    sqlAdap.Fill(dt);
                }
                return dt;
            }
            catch (Exception ex)
            {
                ExceptionHelper.AddException(ex);
                return null;
            }
            finally
            {
                CloseCon();
            }
        }

        /// <summary>
        /// The standard way to run a prepared non-query. As in ExecuteCommandReturn, the connection
        /// stays open while a transaction is live, so several commands can share it before
        /// CommitTransection.
        /// </summary>
        public void ExecuteCommand()
        {
            try
            {
                OpenCon();
                cmd.CommandTimeout = 0;
                cmd.Transaction = this.SqlTr;
                cmd.ExecuteNonQuery();
                return;

            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (this.SqlTr == null || this.SqlTr.Connection == null)
                {
                    CloseCon();
                }
            }
        }

        /// <summary>
        /// Convert.ToString turns both a missing row and a NULL cell into an empty string, so
        /// callers never receive null.
        /// </summary>
        public string ExecuteCommandStr()
        {
            try
            {
                OpenCon();
                cmd.CommandTimeout = 0;
                cmd.Transaction = this.SqlTr;
                return Convert.ToString(cmd.ExecuteScalar());

            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                CloseCon();
            }
        }

        /// <summary>
        /// Every result set of the procedure becomes one table in the returned DataSet. The
        /// connection is always closed afterwards.
        /// </summary>
        public DataSet ExecuteCommandDataSetReturn()
        {
            DataSet DS = new DataSet();
            try
            {
                OpenCon();

                cmd.CommandTimeout = 0;
                cmd.Transaction = this.SqlTr;
                SqlDataAdapter Da = new SqlDataAdapter(cmd);
                Da.Fill(DS);
                return (DS);

            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                CloseCon();
            }

        }

        /// <summary>
        /// Sends one HTML message using the SMTP settings carried in the list. It returns the
        /// success text, or "" when building or sending fails, because the catch block swallows the
        /// error. Cc, Bcc and the local FAttachment take no part in the message.
        /// </summary>
        public string SendEmail(List<UserEmail> US, string To, string Cc, string Bcc, string Subject, string Body, string SenderName, string FileAttachment)
        {
            string EmailID = "";
            string DisplayName = "";
            string SmtpHostName = "";
            string Password = "";
            int SmtpPort = 587;
            bool SSL = false;

            // Each element overwrites the previous one, so the last element's settings win. SSL is
            // never reset, though, so it is true if any element has USE_SSL 1. An empty list
            // leaves EmailID empty, MailAddress then throws, and the method returns "".
            foreach (UserEmail objUS in US)
            {
                EmailID = objUS.EMAIL_ID;
                DisplayName = objUS.DISPLAY_NAME;
                SmtpHostName = objUS.SMTP_HOST_NAME;
                Password = objUS.PASSWORD;
                SmtpPort = objUS.SMTP_PORT;
                if (objUS.USE_SSL == 1)
                {
                    SSL = true;
                }
            }
            string FAttachment = string.Empty;
            MailMessage msg = new MailMessage();
            try
            {
                msg.IsBodyHtml = true;
                msg.From = new MailAddress(EmailID, DisplayName);
                // AUSnames is empty when it is tested, so both branches end up adding To.
                if (SenderName.ToUpper() == "ADMIN")
                {
                    string AUSnames = string.Empty;
                    if (AUSnames.Length > 0)
                    {
                        AUSnames = AUSnames.Remove(AUSnames.Length - 1, 1);
                        msg.To.Add(AUSnames);
                    }
                    else
                    {
                        msg.To.Add(To);
                    }
                }
                else
                {
                    msg.To.Add(To);
                }
                msg.Subject = Subject;
                msg.Body = Body;
                msg.Priority = MailPriority.High;
                msg.IsBodyHtml = true;
                // Only a single file path is accepted here. A null argument passes the test, the
                // Attachment constructor then throws, and the method returns "".
                if (FileAttachment != string.Empty)
                {
                    msg.Attachments.Add(new Attachment(FileAttachment));
                }

                SmtpClient smtp = new SmtpClient();

                smtp.Host = SmtpHostName;
                smtp.Port = SmtpPort;
                smtp.EnableSsl = SSL;
                smtp.UseDefaultCredentials = false;
                smtp.Credentials = new NetworkCredential(EmailID, Password);
                smtp.Timeout = 200000;
                // Mail is sent only when IsMailSend is exactly "Y"; otherwise everything is built
                // and the success text is still returned.
                if (ConfigurationManager.AppSettings["IsMailSend"] == "Y")
                    smtp.Send(msg);

                smtp = null;

                return "Successfully Send Email";
            }
            catch (Exception)
            {
            }

            msg = null;
            return "";

        }

        /// <summary>
        /// Takes sender settings from row 0 of a table such as the one GetEmailData returns. A null
        /// or empty table returns an empty string without trying to send.
        /// </summary>
        public string SendEmail(DataTable objUserEmailDT, string To, string Cc, string Bcc, string Subject, string Body, string SenderName, string FileAttachment)
        {
            string SentMessage = string.Empty;
            if (objUserEmailDT == null)
                return string.Empty;

            if (objUserEmailDT != null && objUserEmailDT.Rows.Count > 0)
            {

                string EmailID = objUserEmailDT.Rows[0]["EMAIL_ID"].ToString();

                // An empty To sends the message to the sender's own EMAIL_ID.
                if (To == "")
                {
                    To = EmailID;
                }

                string DisplayName = objUserEmailDT.Rows[0]["DISPLAY_NAME"].ToString();
                string SmtpHostName = objUserEmailDT.Rows[0]["SMTP_HOST_NAME"].ToString();
                string Password = objUserEmailDT.Rows[0]["PASSWORD"].ToString();
                // The port and SSL conversions sit outside the try, so a non-numeric value or one
                // above 32767 throws to the caller instead of returning "".
                short SmtpPort = Convert.ToInt16(objUserEmailDT.Rows[0]["SMTP_PORT"].ToString());

                bool SSL = false;
                if (Convert.ToInt16(objUserEmailDT.Rows[0]["USE_SSL"].ToString()) == 1)
                {
                    SSL = true;
                }
                else
                {
                    SSL = false;
                }

                string FAttachment = string.Empty;

                MailMessage msg = new MailMessage();
                try
                {
                    msg.IsBodyHtml = true;
                    msg.From = new MailAddress(EmailID, DisplayName);

                    msg.To.Add(To);
                    msg.Subject = Subject;
                    msg.Body = Body;
                    msg.Priority = MailPriority.High;
                    msg.IsBodyHtml = true;
                    if (FileAttachment != string.Empty)
                    {
                        msg.Attachments.Add(new Attachment(FileAttachment));
                    }

                    SmtpClient smtp = new SmtpClient();

                    smtp.Host = SmtpHostName;
                    smtp.Port = SmtpPort;
                    smtp.EnableSsl = SSL;
                    smtp.UseDefaultCredentials = false;
                    // The SMTP login uses the SENDER_ID column, while the From address uses
                    // EMAIL_ID, so the two may differ.
                    smtp.Credentials = new NetworkCredential(Convert.ToString(objUserEmailDT.Rows[0]["SENDER_ID"]), Password);
                    smtp.Timeout = 200000;
                    if (ConfigurationManager.AppSettings["IsMailSend"] == "Y")
                        smtp.Send(msg);

                    smtp = null;

                    return SentMessage = "Successfully Send Email";
                }
                catch (Exception)
                {
                }
                msg = null;
            }
            return SentMessage;

        }

        /// <summary>
        /// Sends through a caller-supplied SmtpClient, so host, port, credentials and timeout come
        /// from that client and not from the table; the table only supplies the From address and
        /// the ADMIN recipient list. Failures return "Fail To Send Mail." rather than "".
        /// </summary>
        public string SendEmail(SmtpClient mailSender, DataTable objUserEmailDT, string To, string Cc, string Bcc, string Subject, string Body, string SenderName, string FileAttachment)
        {
            string SentMessage = string.Empty;
            if (objUserEmailDT == null)
                return string.Empty;

            if (objUserEmailDT != null && objUserEmailDT.Rows.Count > 0)
            {
                string EmailID = objUserEmailDT.Rows[0]["EMAIL_ID"].ToString();

                MailMessage msg = new MailMessage();
                try
                {
                    msg.IsBodyHtml = true;
                    msg.From = new MailAddress(EmailID, objUserEmailDT.Rows[0]["DISPLAY_NAME"].ToString());
                    if (SenderName.ToUpper() == "ADMIN")
                    {
                        string AUSnames = string.Empty;
                        // For ADMIN, gathers EMAIL_ID from every row whose RECEIVE_WHEN is not
                        // "-1", plus any non-empty CC_EMAIL_ID. For example, rows (a@x, "1", "")
                        // and (b@x, "-1", c@x) give "a@x,c@x" once the trailing comma is removed.
                        for (int AUCnt = 0; AUCnt < objUserEmailDT.Rows.Count; AUCnt++)
                        {
                            if (Convert.ToString(objUserEmailDT.Rows[AUCnt]["RECEIVE_WHEN"]) != "-1")
                            {
                                AUSnames = AUSnames + objUserEmailDT.Rows[AUCnt]["EMAIL_ID"] + ",";
                            }
                            if (objUserEmailDT.Rows[AUCnt]["CC_EMAIL_ID"].ToString() != "")
                            {
                                AUSnames = AUSnames + objUserEmailDT.Rows[AUCnt]["CC_EMAIL_ID"].ToString() + ",";
                            }
                        }
                        if (AUSnames.Length > 0)
                        {
                            AUSnames = AUSnames.Remove(AUSnames.Length - 1, 1);
                            msg.To.Add(AUSnames);
                        }

                    }
                    // Adds To only when it is longer than one character, on top of the ADMIN list.
                    // A null To throws here and ends in the failure message.
                    if (To.Length > 1)
                    {
                        msg.To.Add(To);
                    }
                    msg.Subject = Subject;
                    msg.Body = Body;
                    msg.Priority = MailPriority.High;
                    msg.IsBodyHtml = true;

                    string[] AttachedFiles = null;
                    if (FileAttachment != string.Empty)
                    {
                        // FileAttachment may hold several comma-separated paths. Any path that
                        // does not exist is skipped without an error.
                        AttachedFiles = FileAttachment.Split(',');
                        for (int i = 0; i < AttachedFiles.Length; i++)
                        {
                            if (File.Exists(AttachedFiles[i].ToString()))
                            {
                                msg.Attachments.Add(new Attachment(AttachedFiles[i].ToString()));
                            }
                        }
                    }

                    // Same IsMailSend gate as the other overloads: the success text comes back
                    // even when nothing is sent.
                    if (ConfigurationManager.AppSettings["IsMailSend"] == "Y")
                        mailSender.Send(msg);

                    return SentMessage = "Successfully Send Email";
                }
                catch
                {
                    SentMessage = "Fail To Send Mail.";
                }
                finally
                {
                    // Disposing the message also disposes its attachments, which releases the open
                    // file handles on both the success and the failure path.
                    FileAttachment = null;
                    msg.Dispose();
                }

            }
            return SentMessage;

        }

        /// <summary>
        /// Downloads one file to a path under the application root, taken relative to "~/". Any
        /// failure is caught, so the caller never learns whether the file arrived.
        /// </summary>
        public void AllImagesDownload(string FromUrl, string ToUrl)
        {
            WebClient client = new WebClient();

            try
            {
                // FromUrl is appended directly to the ImagesDownloadUrl setting, or to the
                // built-in base when the setting is missing, so the base must end with '/'.
                client.DownloadFile((ConfigurationManager.AppSettings["ImagesDownloadUrl"] ?? "http://203.0.113.10/") + FromUrl, System.Web.Hosting.HostingEnvironment.MapPath("~/" + ToUrl));
                client.Dispose();
            }
            catch(Exception)
            {
                client.Dispose();
            }
               
        }


        /// <summary>
        /// Same as AllImagesDownload, except that FromUrl must already be a complete URL.
        /// </summary>
        public void CertificateDownload(string FromUrl, string ToUrl)
        {
            WebClient client = new WebClient();
            try
            {
                client.DownloadFile(FromUrl, System.Web.Hosting.HostingEnvironment.MapPath("~/" + ToUrl));
                client.Dispose();
            }
            catch
            {
                client.Dispose();
            }

        }

        /// <summary>
        /// For each row, deletes up to five cached .jpg files (real, plotting, heart, arrow and
        /// asset-scope images) whose names combine the image column with the stone attributes. A
        /// null table does nothing. Every named column must exist, or the indexer throws.
        /// </summary>
        public void RemoveSendEmailImage(DataTable removeEmailImg)
        {
            if (removeEmailImg != null)
            {
                string CTS = "";
                string SHAPE = "";
                string COLOR = "";
                string PURITY = "";
                string WIDTH = "";
                string CUT = "";
                string POLISH = "";
                string SYMM = "";
                string FLS = "";

                for (int i = 0; i < removeEmailImg.Rows.Count; i++)
                {
                    CTS = removeEmailImg.Rows[i]["CTS"].ToString();
                    SHAPE = removeEmailImg.Rows[i]["SHAPE"].ToString();
                    COLOR = removeEmailImg.Rows[i]["COLOR"].ToString();
                    PURITY = removeEmailImg.Rows[i]["PURITY"].ToString();
                    WIDTH = removeEmailImg.Rows[i]["WIDTH"].ToString();
                    CUT = removeEmailImg.Rows[i]["CUT"].ToString();
                    POLISH = removeEmailImg.Rows[i]["POLISH"].ToString();
                    SYMM = removeEmailImg.Rows[i]["SYMM"].ToString();
                    FLS = removeEmailImg.Rows[i]["FLS"].ToString();

                    // Attribute suffix shared by all five file names. For example SHAPE RD, CTS
                    // 1.01, COLOR D, PURITY VS1, WIDTH 6.45, CUT EX, POLISH EX, SYMM VG, FLS NON
                    // with REAL_IMAGE P1 gives
                    // ~/RealImages/Real_P1_RD_1.01_D_VS1_6.45_EX_EX_VG_NON.jpg.
                    string ImgName = "_" + SHAPE + "_" + CTS + "_" + COLOR + "_" + PURITY + "_" + WIDTH + "_" + CUT + "_" + POLISH + "_" + SYMM + "_" + FLS;

                    // An empty image column means no file of that kind is looked for. A file that
                    // is already gone is skipped because of the File.Exists check.
                    if (removeEmailImg.Rows[i]["REAL_IMAGE"].ToString() != string.Empty)
                    {
                        string RPath = System.Web.Hosting.HostingEnvironment.MapPath("~/RealImages/Real_" + removeEmailImg.Rows[i]["REAL_IMAGE"].ToString() + ImgName + ".jpg");
                        if (File.Exists(RPath) == true)
                        {
                            File.Delete(RPath);
                        }
                    }

                    if (removeEmailImg.Rows[i]["PLOTTING_IMAGE"].ToString() != string.Empty)
                    {
                        string PPath = System.Web.Hosting.HostingEnvironment.MapPath("~/PlottingImages/Plotting_" + removeEmailImg.Rows[i]["PLOTTING_IMAGE"].ToString() + ImgName + ".jpg");
                        if (File.Exists(PPath) == true)
                        {
                            File.Delete(PPath);
                        }
                    }

                    if (removeEmailImg.Rows[i]["HEART_IMAGE"].ToString() != string.Empty)
                    {
                        string HPath = System.Web.Hosting.HostingEnvironment.MapPath("~/HeartImages/Heart_" + removeEmailImg.Rows[i]["HEART_IMAGE"].ToString() + ImgName + ".jpg");
                        if (File.Exists(HPath) == true)
                        {
                            File.Delete(HPath);
                        }
                    }

                    if (removeEmailImg.Rows[i]["ARROW_IMAGE"].ToString() != string.Empty)
                    {
                        string APath = System.Web.Hosting.HostingEnvironment.MapPath("~/ArrowImages/Arrow_" + removeEmailImg.Rows[i]["ARROW_IMAGE"].ToString() + ImgName + ".jpg");
                        if (File.Exists(APath) == true)
                        {
                            File.Delete(APath);
                        }
                    }

                    if (removeEmailImg.Rows[i]["ASST_SCOPE_IMAGE"].ToString() != string.Empty)
                    {
                        string AssetPath = System.Web.Hosting.HostingEnvironment.MapPath("~/AssetScopeImages/AssetScope_" + removeEmailImg.Rows[i]["ASST_SCOPE_IMAGE"].ToString() + ImgName + ".jpg");
                        if (File.Exists(AssetPath) == true)
                        {
                            File.Delete(AssetPath);
                        }
                    }

                }
            }

        }

        /// <summary>
        /// Turns one column name into the SQL select expression that formats it for the given user.
        /// Matching uses the trimmed name. Some branches call ExecuteMyScalar, so this method opens
        /// and closes con and must not run during an open transaction on the same instance.
        /// </summary>
        public string GetFormatString(string ColumnName,string UserId)
        {
            // Read once and shared by the VALUE, NET_VALUE, NET_RATE and RATE branches; "1"
            // selects comma-grouped money text.
            Object MONEY_FORMAT = Entity.WebSetting.GetWebSettingValue("MONEY_FORMAT");

            if (ColumnName.Trim() == "CTS" || ColumnName.Trim() == "LENGTH_1" || ColumnName.Trim() == "WIDTH" || ColumnName.Trim() == "DEPTH" || ColumnName.Trim() == "TABLE_PER" || ColumnName.Trim() == "DEPTH_PER" || ColumnName.Trim() == "CROWN_ANGLE" || ColumnName.Trim() == "CROWN_HEIGHT" || ColumnName.Trim() == "PAV_ANGLE" || ColumnName.Trim() == "PAV_HEIGHT")
            {
                // These measurement columns are cast to DECIMAL(5,2), so they keep two decimals
                // and must stay below 1000.
                ColumnName = "CONVERT(DECIMAL(5,2)," + ColumnName + ") AS " + ColumnName + "";
            }
            else if (ColumnName.Trim() == "VALUE" || ColumnName.Trim() == "NET_VALUE")
            {
                // DIFF of the user's member type. Convert.ToInt32 turns a null result (no matching
                // user) into 0, while a NULL DIFF cell throws InvalidCastException.
                int DIFFERENCE = Convert.ToInt32(ExecuteMyScalar(" SELECT M.DIFF FROM MEMBER_MAS M,USER_MAS U WHERE M.MEMBER_NO = U.MEMBER_TYPE  AND  USER_ID ='" + SqlLiteral(UserId) + "'"));
                if (DIFFERENCE != 0)
                {
                    double incperndays = (Convert.ToDouble(ExecuteMyScalar("SELECT CONVERT(DECIMAL(8,2),(T.DAYS/30.0 * INT_PER))  AS T FROM TERMS_MAS T,USER_MAS U WHERE T.TERMS = U.TERMS AND U.USER_ID ='" + SqlLiteral(UserId) + "'")) - DIFFERENCE);
                    // The factor is (100 + DAYS/30 × INT_PER − DIFF) / 100. For DAYS 60, INT_PER
                    // 1.5 and DIFF 1 this gives (100 + 3 − 1) / 100 = 1.02, which is written into
                    // the SQL text as a literal. Both VALUE and NET_VALUE end up with the alias
                    // NET_VALUE here.
                    incperndays = (100 + incperndays) / 100;
                    ColumnName = "CASE WHEN DISC_PER IS NULL THEN NET_RATE ELSE CONVERT(DECIMAL(8,2),CTS * CONVERT(DECIMAL(8),NET_RATE * " + incperndays + ")) END AS NET_VALUE";
                }
                else if (MONEY_FORMAT != null && MONEY_FORMAT.ToString() == "1")
                {
                    // Style 1 of a MONEY-to-VARCHAR conversion gives comma-grouped text with two
                    // decimals; 12345.6 becomes "12,345.60".
                    ColumnName = "CONVERT(VARCHAR, CAST(" + ColumnName + " AS MONEY),1) AS " + ColumnName + "";
                }
                else
                {
                    ColumnName = "CONVERT(DECIMAL(10,2)," + ColumnName + ") AS " + ColumnName + "";
                }
            }
            else if (ColumnName.Trim() == "SHAPE")
            {
                // Shape codes are replaced by whatever DBO.GET_CATEGORY returns for the 'SHAPE'
                // category.
                ColumnName = " DBO.GET_CATEGORY('SHAPE',SHAPE) AS SHAPE";
            }
            else if (ColumnName.Trim() == "STONE_STATUS")
            {
                ColumnName = " DBO.GET_STONE_STATUS(PACKET_NO,'" + SqlLiteral(UserId) + "') AS STONE_STATUS ";
            }
            else if ( ColumnName.Trim() == "IS_NEW")
            {
                // The NEW_ARRIVAL_LIMIT setting must exist; otherwise ExecuteMyScalar returns null
                // and ToString throws. Its text is placed unquoted into the SQL and divided by
                // 1440 there.
                string Time_Limit = ExecuteMyScalar("SELECT VALUE FROM WEBSITE_SETTING WHERE KEY_NAME='NEW_ARRIVAL_LIMIT'").ToString();
                // The result is 'Y' while today is earlier than the computed cut-off and 'N'
                // otherwise. When some stock has a FIRST_DATE of today, every row's cut-off
                // becomes its FIRST_DATE plus one day.
                ColumnName = "CASE WHEN CAST(GETDATE() AS DATE) < (CASE WHEN EXISTS(SELECT PACKET_NO FROM STOCK WHERE CONVERT(VARCHAR,FIRST_DATE,105) = CONVERT(VARCHAR,GETDATE(),105)) THEN CAST(FIRST_DATE + 1 AS DATE) ELSE FIRST_DATE +((" + Time_Limit + ")/1440) + dbo.NumberOfSundays(FIRST_DATE,FIRST_DATE +((" + Time_Limit + ")/1440)) END ) THEN 'Y' ELSE 'N' END  AS IS_NEW ";
            }
            else if (ColumnName.Trim() == "HIDE_CTS")
            {
                // HIDE_ columns copy an existing value under a second alias.
                ColumnName = "CTS AS HIDE_CTS";
            }
            else if (ColumnName.Trim() == "HIDE_VALUE")
            {
                ColumnName = "VALUE AS HIDE_VALUE";
            }
            else if (ColumnName.Trim() == "HIDE_NET_VALUE")
            {
                // Same DIFF lookup and factor as NET_VALUE, but the result carries the
                // HIDE_NET_VALUE alias. With DIFF 0 the stored NET_VALUE is used as it is.
                int DIFFHIDE_NET_VALUEERENCE = Convert.ToInt32(ExecuteMyScalar(" SELECT M.DIFF FROM MEMBER_MAS M,USER_MAS U WHERE M.MEMBER_NO = U.MEMBER_TYPE  AND  USER_ID ='" + SqlLiteral(UserId) + "'"));
                if (DIFFHIDE_NET_VALUEERENCE != 0)
                {
                    double incperndays = (Convert.ToDouble(ExecuteMyScalar("SELECT CONVERT(DECIMAL(8,2),(T.DAYS/30.0 * INT_PER))  AS T FROM TERMS_MAS T,USER_MAS U WHERE T.TERMS = U.TERMS AND U.USER_ID ='" + SqlLiteral(UserId) + "'")) - DIFFHIDE_NET_VALUEERENCE);
                    incperndays = (100 + incperndays) / 100;
                    ColumnName = "CASE WHEN DISC_PER IS NULL THEN NET_RATE ELSE CONVERT(DECIMAL(8,2),CTS * CONVERT(DECIMAL(8),NET_RATE * " + incperndays + ")) END AS HIDE_NET_VALUE";
                }
                else
                {
                    ColumnName = "NET_VALUE AS HIDE_NET_VALUE";
                }
            }
            else if (ColumnName.Trim() == "NET_RATE")
            {

                // Same factor as NET_VALUE, but it applies to the rate alone, without multiplying
                // by CTS.
                int DNARATE = Convert.ToInt32(ExecuteMyScalar(" SELECT M.DIFF FROM MEMBER_MAS M,USER_MAS U WHERE M.MEMBER_NO = U.MEMBER_TYPE  AND  USER_ID ='" + SqlLiteral(UserId) + "'"));

                if (DNARATE != 0)
                {
                    double incperndays = (Convert.ToDouble(ExecuteMyScalar("SELECT CONVERT(DECIMAL(8,2),(T.DAYS/30.0 * INT_PER))  AS T FROM TERMS_MAS T,USER_MAS U WHERE T.TERMS = U.TERMS AND U.USER_ID ='" + SqlLiteral(UserId) + "'")) - DNARATE);
                    incperndays = (100 + incperndays) / 100;
                    if (MONEY_FORMAT != null && MONEY_FORMAT.ToString() == "1")
                    {
                        ColumnName = "CASE WHEN DISC_PER IS NULL THEN CONVERT(VARCHAR,CAST(NET_RATE AS MONEY),1) ELSE CONVERT(VARCHAR,CAST(NET_RATE * " + incperndays + " AS MONEY),1) END AS NET_RATE";
                    }
                    else
                    {
                        // DECIMAL(8) has no decimals, so the adjusted rate is rounded to a whole
                        // number; 1000 × 1.02 gives 1020.
                        ColumnName = "CASE WHEN DISC_PER IS NULL THEN " + "" + "NET_RATE " + "" + "ELSE CONVERT(DECIMAL(8),NET_RATE * " + incperndays + ") END AS NET_RATE";
                    }
                }
                else
                {
                    // With DIFF 0 and no money format, the name is left unchanged and reaches the
                    // final return as it was.
                    if (MONEY_FORMAT != null && MONEY_FORMAT.ToString() == "1")
                    {
                        ColumnName = "CONVERT(VARCHAR, CAST(" + ColumnName + " AS MONEY),1) AS " + ColumnName + "";
                    }
                }
            }
            else if (ColumnName.Trim() == "Note")
            {
                ColumnName = "DBO.GET_STOCK_NOTE_STATUS(PACKET_NO,'" + SqlLiteral(UserId) + "') AS Note";
            }
            else if (ColumnName.Trim() == "BID_TEXT")
            {
                ColumnName = "DBO.GET_STOCK_BID_STATUS(PACKET_NO,'" + SqlLiteral(UserId) + "') AS BID_TEXT";
            }
            else if (ColumnName.Trim() == "HOLD_SALESMAN")
            {
                ColumnName = "DBO.GET_HOLD_STONE_STATUS(PACKET_NO,'" + SqlLiteral(UserId) + "') AS HOLD_SALESMAN";
            }
            else if (ColumnName.Trim() == "HIDE_DISC")
            {
                ColumnName = "DISC_PER AS HIDE_DISC";
            }
            else if (ColumnName.Trim() == "CANADA_LOGO")
            {
                ColumnName = "CANADA_MARK_CERT_NO AS CANADA_LOGO";
            }
            else if (ColumnName.Trim() == "DISC_PER")
            {
                // Adds the user's DIFF to DISC_PER. The two settings choose between signed-text
                // output and plain numeric output, and between two decimals and the stored
                // precision.
                Object ALLOW_MINUS_DISC = Entity.WebSetting.GetWebSettingValue("ALLOW_MINUS_DISC");
                Object TWODECIMAL_DISC = Entity.WebSetting.GetWebSettingValue("TWODECIMAL_DISC");
                Object DNARATE = ExecuteMyScalar(" SELECT M.DIFF FROM MEMBER_MAS M,USER_MAS U WHERE M.MEMBER_NO = U.MEMBER_TYPE  AND  USER_ID ='" + SqlLiteral(UserId) + "'");
                // A missing user or an empty DIFF counts as 0, so the arithmetic in the
                // expressions still works.
                if (DNARATE == null || Convert.ToString(DNARATE) == "")
                {
                    DNARATE = 0;
                }
                if (ALLOW_MINUS_DISC != null && ALLOW_MINUS_DISC.ToString() == "1")
                {
                    if (TWODECIMAL_DISC != null && TWODECIMAL_DISC.ToString() == "1")
                    {
                        // Shows the sign reversed as text: DISC_PER 12.5 with DIFF 1 gives 13.50,
                        // which is positive and shown as "-13.50". A sum of −2 is shown as
                        // "+2.00", and a sum of 0 as "0.00".
                        ColumnName = " case when sign(disc_per + " + DNARATE + ")=1 then '-'+ cast(CONVERT(DECIMAL(8,2),DISC_PER) + " + DNARATE + " as varchar(10)) else case when disc_per+ " + DNARATE + "=0 then cast(CONVERT(DECIMAL(8,2),DISC_PER)+ " + DNARATE + " as varchar(10)) else '+'+ cast(((CONVERT(DECIMAL(8,2),DISC_PER) + " + DNARATE + ") *(-1)) as varchar(10)) end end  AS DISC_PER";
                    }
                    else
                    {
                        ColumnName = " case when sign(disc_per + " + DNARATE + ")=1 then '-'+ cast(DISC_PER + " + DNARATE + " as varchar(10)) else case when disc_per+ " + DNARATE + "=0 then cast(DISC_PER+ " + DNARATE + " as varchar(10)) else '+'+ cast(((DISC_PER + " + DNARATE + ") *(-1)) as varchar(10)) end end  AS DISC_PER";
                    }
                }
                else
                {
                    if (TWODECIMAL_DISC != null && TWODECIMAL_DISC.ToString() == "1")
                    {
                        // Numeric output with NULL kept: rows without a discount stay NULL and are
                        // not turned into DIFF.
                        ColumnName = "CASE WHEN DISC_PER IS NOT NULL THEN CONVERT(DECIMAL(8,2),DISC_PER) + " + DNARATE + " END AS DISC_PER ";
                    }
                    else
                    {
                        ColumnName = "CASE WHEN DISC_PER IS NOT NULL THEN DISC_PER + " + DNARATE + " END AS DISC_PER ";
                    }
                }
            }
            else if (ColumnName.Trim() == "RATE")
            {
                if (MONEY_FORMAT != null && MONEY_FORMAT.ToString() == "1")
                {
                    // PARSENAME with part 2 keeps the text before the last dot, so "12,345.60"
                    // becomes "12,345", a grouped whole number.
                    ColumnName = "PARSENAME(CONVERT(VARCHAR,CAST(" + ColumnName + " AS MONEY),1),2) AS " + ColumnName + "";
                }
                else
                {
                    ColumnName = "CONVERT(decimal(8,0)," + ColumnName + ") AS " + ColumnName + "";
                }
            }
            else
            {
                // Unknown columns come back exactly as passed in, surrounding spaces included.
                return ColumnName;
            }

            return ColumnName;
        }

        /// <summary>
        /// Returns active MEDIA_MAS rows of the given type as JSON, or "" when there are no rows or
        /// an error occurs. It queries through its own PribevioSqlDB instance, so this instance's
        /// connection and command are left alone.
        /// </summary>
        public string FillMediaPopup(string MediaType)
        {
            try
            {
                DataTable dtGetLink = new DataTable();
                string json = string.Empty;
                PribevioSqlDB objDB = new PribevioSqlDB();

                // Keeps rows with STATUS 1 whose FROM_DATE to TO_DATE range, compared by date
                // only, includes today.
                dtGetLink = objDB.GetData("SELECT DESCRIPTION,IMG_PATH FROM MEDIA_MAS WHERE STATUS=1 AND MEDIA_TYPE='" + SqlLiteral(MediaType) + "' AND CONVERT(DATE,GETDATE(),105) BETWEEN CONVERT(DATE,FROM_DATE,105) AND CONVERT(DATE,TO_DATE,105)");
                if (dtGetLink != null && dtGetLink.Rows.Count > 0)
                {
                    return json = JqueryPageMethod.DatatableToJson(dtGetLink, 0);
                }
                return json;
            }
            catch (Exception)
            {
                return "";
            }

        }

        /// <summary>
        /// Builds the mail-settings table: row 0 is one active sender whose SEND_WHEN matches, and
        /// the rows after it are EMAIL_MAS × EMAIL_DETAIL pairs. That layout suits the SendEmail
        /// overloads, which read sender settings from row 0 and, for ADMIN, recipients from every
        /// row.
        /// </summary>
        public DataTable GetEmailData(PribevioSqlDB objDB, string WhereCondition)
        {
            string strWhere = "WHERE E.EMAIL_ID=D.EMAIL_ID AND D.RECEIVE_WHEN='" + SqlLiteral(WhereCondition) + "'";
            // Runs outside the try, and throws if the ALERT_BASED_EVENT setting is missing,
            // because the null result is dereferenced.
            string Alert_Based_Event = objDB.ExecuteMyScalar("SELECT VALUE FROM WEBSITE_SETTING WHERE KEY_NAME='ALERT_BASED_EVENT'").ToString();
            // Requires a live HTTP request with a session; outside one, HttpContext.Current is
            // null and this line throws.
            System.Web.HttpContext.Current.Session["Alert_Based_Event"] = Alert_Based_Event;
            // When alerts are not event-based, the sender is looked up under SEND_WHEN 'All', and
            // the second SELECT runs with no WHERE clause at all.
            if (Alert_Based_Event == "0" || Alert_Based_Event == "")
            {
                WhereCondition = "All";
                strWhere = "";
            }
            try
            {
                string Query = string.Empty;
                // UNION ALL needs both SELECTs to return the same columns. E.* therefore fixes the
                // column list for both, and TOP 1 limits only the first part.
                Query = "SELECT TOP 1 E.*,D.SEND_WHEN,D.RECEIVE_WHEN FROM EMAIL_MAS E,EMAIL_DETAIL D WHERE E.EMAIL_ID=D.EMAIL_ID AND D.SEND_WHEN='" + SqlLiteral(WhereCondition) + "' AND E.STATUS=1  " + Environment.NewLine
                      + "UNION ALL " + Environment.NewLine +
                      "SELECT E.*,D.SEND_WHEN,D.RECEIVE_WHEN FROM EMAIL_MAS E,EMAIL_DETAIL D " + strWhere;
                DataTable dtMailSetting = new DataTable();
                dtMailSetting = objDB.GetData(Query);
                if (dtMailSetting == null || dtMailSetting.Rows.Count <= 0)
                {
                    // Fallback used when nothing matched or GetData failed: any single active
                    // sender. This table may still come back empty or null.
                    dtMailSetting = objDB.GetData("SELECT TOP 1 E.*,D.SEND_WHEN,D.RECEIVE_WHEN FROM EMAIL_MAS E,EMAIL_DETAIL D WHERE  E.STATUS=1  ");
                }

                return dtMailSetting;

            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                // GetData already closes the connection itself; this close also covers the
                // exceptions thrown earlier in the method.
                objDB.CloseCon();
            }
        }

        /// <summary>
        /// Deletes the .xlsx files in ~/Stock/ and ~/Stock/Download/, top level only.
        /// </summary>
        public void RemoveExcelFromFolder()
        {
            DirectoryInfo source = new DirectoryInfo(System.Web.Hosting.HostingEnvironment.MapPath("~/Stock/"));
            DirectoryInfo target = new DirectoryInfo(System.Web.Hosting.HostingEnvironment.MapPath("~/Stock/Download/"));
            // An IOException stops the deleting, so files after a locked one stay. A missing
            // folder raises DirectoryNotFoundException, a kind of IOException, and is absorbed
            // too; UnauthorizedAccessException is not caught and still reaches the caller.
            try
            {
                foreach (FileInfo fi in source.GetFiles("*.xlsx"))
                {
                    fi.Delete();
                }

                foreach (FileInfo fi in target.GetFiles("*.xlsx"))
                {
                    fi.Delete();
                }
            }
            catch (IOException)
            {

            }
            finally
            {

            }
        }
    }
}
