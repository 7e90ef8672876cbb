/*
 * Builds comma-separated stock lists from a DataTable and exchanges them with a remote
 * DiamondManager SOAP service; it also deletes, updates and lists lots and uploads files. Most
 * operations first call ConnectToRapnet, which builds a new client, logs in and stores the client
 * and ticket in static fields that the calling method then uses. A column mapping kept in the
 * static DtMapping decides which local columns are sent and in what order; SetColumnMapping fills
 * it, or RapnetUpload receives it. RapnetUpload turns each stock row into either an upload line or
 * a stock number to delete, deletes first and then uploads. Progress text goes to the shared
 * lblStatus label and warnings go to message boxes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.ServiceModel;
using System.Windows.Forms;
using System.Threading.Tasks;
using MainWebsite.RapnetService;
using MainWebsite.Page_Class;

namespace MainWebsite
{
    /// <summary>
    /// Every member except Price is static and shares one client, one ticket and one mapping. Each
    /// login replaces the client and ticket used by whatever operation follows it.
    /// </summary>
    public class Rapnet
    {

        /// <summary>
        /// Holds two string columns, LOCAL_COLUMN then RAPNET_COLUMN, and row order sets the order
        /// of fields in each uploaded line. It stays null until SetColumnMapping or the
        /// four-argument RapnetUpload sets it.
        /// </summary>
        static DataTable DtMapping;
        /// <summary>
        /// Holds the login result from the latest ConnectToRapnet and is passed with each service
        /// call that follows it.
        /// </summary>
        static AuthenticationTicketHeader ticket;
        /// <summary>
        /// Replaced on every ConnectToRapnet, so each operation talks through the client it has
        /// just opened.
        /// </summary>
        static RapnetService.DiamondManagerSoapClient webServiceManager;
        /// <summary>
        /// Template for the image field, in which the text &lt;PACKET_NO&gt; is replaced with each
        /// row's PACKET_NO. When it is null or empty, a DIAMOND IMAGE mapping is read from the
        /// local column like any other field.
        /// </summary>
        public static string DiamondUrl;
        public static Label lblStatus { get { return label ?? (label = new Label()); } set { label = value; } } static Label label; // made when first used: Mono's WinForms needs an X display

        /// <summary>
        /// Creates an empty mapping with the two column names that RapnetUpload checks by position.
        /// </summary>
        private static void InitMapping()
        {
            DtMapping = new DataTable();
            DtMapping.Columns.Add("LOCAL_COLUMN");
            DtMapping.Columns.Add("RAPNET_COLUMN");                       
        }

        /// <summary>
        /// Reads every row of RAPNET_CREDENTIALS through PribevioSqlDB; DeleteLots(string) uses
        /// only the first row's USER_NAME and PASSWORD.
        /// </summary>
        private static DataTable GetRapnetDetails()
        {
            try
            {
                PribevioSqlDB objSql = new PribevioSqlDB();
                return objSql.GetData("SELECT * FROM RAPNET_CREDENTIALS");
            }
            catch (Exception ex)
            {

                throw ex;
            }

        }

        /// <summary>
        /// Opens a fresh session by building a client for the configured endpoint, logging in and
        /// storing the client and ticket in the static fields. It leaves the wait cursor on, and
        /// the callers that have a finally block reset it.
        /// </summary>
        private static void ConnectToRapnet(string RapnetUserName, string RapnetPassword, bool UseNewAddress)
        {
            try
            {
                try { Cursor.Current = Cursors.WaitCursor; } catch (TypeInitializationException) { } // no X display (Mono)
                // The AppSettings key RapnetServiceUrl overrides the built-in address when it is
                // present.
                System.ServiceModel.EndpointAddress address = new System.ServiceModel.EndpointAddress(System.Configuration.ConfigurationManager.AppSettings["RapnetServiceUrl"] ?? "https://technet.rapaport.com/webservices/Upload/DiamondManager.asmx");
                // Message, buffer and string limits are raised to Int32.MaxValue so large lot
                // lists and file contents fit in one message. Each TimeSpan(0, 1, 10, 0) is 0
                // days, 1 hour, 10 minutes and 0 seconds, which is 70 minutes. Transport mode
                // carries the exchange over HTTPS with no HTTP-level client credentials; the
                // account is checked through the Login call instead.
                System.ServiceModel.BasicHttpBinding basicHttpBinding = new System.ServiceModel.BasicHttpBinding { MaxBufferPoolSize = Int32.MaxValue, MaxBufferSize = Int32.MaxValue, MaxReceivedMessageSize = Int32.MaxValue, ReaderQuotas = { MaxStringContentLength = Int32.MaxValue }, CloseTimeout = new TimeSpan(0, 1, 10, 0), OpenTimeout = new TimeSpan(0, 1, 10, 0), ReceiveTimeout = new TimeSpan(0, 1, 10, 0), SendTimeout = new TimeSpan(0, 1, 10, 0), AllowCookies = false, BypassProxyOnLocal = false, HostNameComparisonMode = System.ServiceModel.HostNameComparisonMode.StrongWildcard, UseDefaultWebProxy = true, Security = { Mode = System.ServiceModel.BasicHttpSecurityMode.Transport, Message = { ClientCredentialType = System.ServiceModel.BasicHttpMessageCredentialType.UserName }, Transport = { ClientCredentialType = System.ServiceModel.HttpClientCredentialType.None, ProxyCredentialType = System.ServiceModel.HttpProxyCredentialType.None, Realm = "" } } };
                webServiceManager = new DiamondManagerSoapClient(basicHttpBinding, address);
                webServiceManager.Endpoint.Binding.SendTimeout = new System.TimeSpan(0, 1, 10, 0);
                // Login returns the ticket header that each later operation passes back. Any
                // exception from Login reaches the caller through the rethrow below.
                ticket = webServiceManager.Login(RapnetUserName, RapnetPassword);

                // The per-operation timeout is set to the longest one (Mono's channels take at most
                // Int32.MaxValue ms), so large uploads are not cut short by the client.
                webServiceManager.InnerChannel.OperationTimeout = TimeSpan.FromMilliseconds(int.MaxValue);
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }
        /// <summary>
        /// Appends one pair to the shared mapping, creating the table on first use, so call it once
        /// per field in the order the fields should appear. Rows accumulate until the four-argument
        /// RapnetUpload replaces the table.
        /// </summary>
        public static void SetColumnMapping(string LocalColumn, string RapnetColumn)
        {
            try
            {

                if (DtMapping == null)
                {
                    InitMapping();
                }

                DtMapping.Rows.Add(LocalColumn, RapnetColumn);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public static string RapnetUpload(DataTable DtStock, DataTable DtColumnMapping, string UserName, string Password)
        {
            try
            {                
                // Stores the caller's table itself, not a copy, and it remains the mapping for
                // later uploads. Later SetColumnMapping calls therefore add rows to the caller's
                // table.
                DtMapping = DtColumnMapping;
                return RapnetUpload(DtStock, UserName, Password);
            }
            catch (Exception ex)
            {

                throw ex;
            }
        }
        /// <summary>
        /// Validates the mapping, builds the lot text, deletes the stock numbers whose stage maps
        /// to NA, and then uploads the remaining rows. It returns a status text and also writes it
        /// to lblStatus.
        /// </summary>
        public static string RapnetUpload(DataTable DtStock, string UserName, string Password)
        {
            try
            {
                bool UploadCompleted;
                string ColumnNames = string.Empty;
                string ColumnValues = string.Empty;
                string StringValue = string.Empty;
                string LocalColumn = string.Empty;
                string RapnetColumn = string.Empty;
                string RapNetLot = string.Empty;
                string StockNos = string.Empty;
                string StockStage = string.Empty;
                string StockNo = string.Empty;
                string CurrentStockNo = string.Empty;


                // Columns are checked by position: column 0 must be LOCAL_COLUMN and column 1
                // RAPNET_COLUMN, and extra columns are allowed.
                if (DtMapping == null || DtMapping.Rows.Count == 0)
                {
                    MessageBox.Show("Column Mapping Table must not empty.", "Rapnet Manager", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return "Warning: Column Mapping Table must not empty.";
                }
                else if (!DtMapping.Columns[0].ColumnName.Equals("LOCAL_COLUMN"))
                {
                    MessageBox.Show("First Column must be LOCAL_COLUMN in Column Mapping Datatable.", "Rapnet Manager", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return "Warning: First Column must be LOCAL_COLUMN in Column Mapping Datatable.";
                }
                else if (!DtMapping.Columns[1].ColumnName.Equals("RAPNET_COLUMN"))
                {
                    MessageBox.Show("Second Column must be RAPNET_COLUMN in Column Mapping Datatable.", "Rapnet Manager", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return "Warning: Second Column must be RAPNET_COLUMN in Column Mapping Datatable.";
                }

                // Builds the header line from the RAPNET_COLUMN values joined in mapping order;
                // for example, mapping rows (SHP, Shape) and (WT, Weight) give "Shape,Weight".
                ColumnNames = ConcateWithComma(ref ColumnNames, DtMapping, "RAPNET_COLUMN");
                // Names the service field whose value is collected as the current row's stock
                // number for deletion.
                StockNo = "STOCK #";

            
                for (int i = 0; i < DtStock.Rows.Count; i++)
                {
                    // Progress goes to the shared label; for example, row 3 of 10 shows "Preparing
                    // records 3/10 for uploading on Rapnet.".
                    lblStatus.Text = "Preparing records " + (i + 1) + "/" + DtStock.Rows.Count + " for uploading on Rapnet.";

                    // Rows with an empty or null SHAPE are skipped entirely, so they are neither
                    // uploaded nor deleted. DtStock must have a SHAPE column, or the row indexer
                    // throws.
                    if (Convert.ToString(DtStock.Rows[i]["SHAPE"]).Length != 0)
                    {
                        for (int Col = 0; Col < DtMapping.Rows.Count; Col++)
                        {
                            LocalColumn = Convert.ToString(DtMapping.Rows[Col]["LOCAL_COLUMN"]);
                            RapnetColumn = Convert.ToString(DtMapping.Rows[Col]["RAPNET_COLUMN"]);

                            // Each mapped field takes one of three paths: DIAMOND IMAGE is built
                            // from DiamondUrl and PACKET_NO, CERTIFICATE FILENAME is REPORT_NO
                            // plus .pdf, and every other field is read from the local column named
                            // in the mapping. The first two paths need PACKET_NO and REPORT_NO
                            // columns in DtStock even though those columns are not mapped.
                            if (!string.IsNullOrEmpty(DiamondUrl) && Convert.ToString(DtMapping.Rows[Col]["RAPNET_COLUMN"]) == "DIAMOND IMAGE")
                            {
                                // A comma goes before every field except when nothing has been
                                // written yet or this is the first mapping row, so each line gets
                                // one field per mapping row.
                                ColumnValues = ColumnValues + (ColumnValues == string.Empty || Col == 0 ? "" : ",") + DiamondUrl.Replace("<PACKET_NO>", Convert.ToString(DtStock.Rows[i]["PACKET_NO"]));
                            }
                            else if (Convert.ToString(DtMapping.Rows[Col]["RAPNET_COLUMN"]) == "CERTIFICATE FILENAME")
                            {
                                ColumnValues = ColumnValues + (ColumnValues == string.Empty || Col == 0 ? "" : ",") + DtStock.Rows[i]["REPORT_NO"] + ".pdf";
                            }
                            else
                            {
                                // Commas inside values become spaces so a value cannot split into
                                // two fields; for example, "VG, EX" becomes "VG  EX".
                                StringValue = Convert.ToString(DtStock.Rows[i][LocalColumn]).Replace(",", " ");
                                // A local column named STAGE, in any case, is converted by
                                // RapnetAvailability, and that code decides whether the row is
                                // uploaded or deleted.
                                if (LocalColumn.ToUpper() == "STAGE")
                                {
                                    StringValue = RapnetAvailability(StringValue);
                                    StockStage = StringValue;
                                }
                                // Empty values are sent as a single space so the field stays
                                // present; for example, values RD, empty and 1.01 give "RD,
                                // ,1.01".
                                if (StringValue == string.Empty)
                                {
                                    StringValue = " ";
                                }
                                ColumnValues = ColumnValues + (ColumnValues == string.Empty || Col == 0 ? "" : ",") + StringValue;

                                // CurrentStockNo takes the value of the field mapped to STOCK #,
                                // after the comma replacement above.
                                if (StockNo == RapnetColumn)
                                {
                                    CurrentStockNo = StringValue;
                                }
                            }
                        }

                        // Stage code NA moves the row to the deletion list instead of the upload;
                        // for example, a HOLD row with stock number 1042 adds "1042" to StockNos
                        // and no line to RapNetLot.
                        if (StockStage == "NA")
                        {
                            StockNos = StockNos + (StockNos == string.Empty ? "" : ",") + CurrentStockNo;
                        }
                        else
                        {
                            RapNetLot += ColumnValues + Environment.NewLine;
                        }

                        // Cleared for each row so the next line starts empty; the finished line
                        // was kept in RapNetLot only if the row was not marked for deletion.
                        ColumnValues = string.Empty;
                    }
                }

                // The header goes first because UploadLots sends with FirstRowHeaders set.
                RapNetLot = ColumnNames + Environment.NewLine + RapNetLot;

                lblStatus.Text = "Please, wait for uploading on Rapnet.....";
                // Deletion runs before the upload. Only the two credential messages stop the
                // method; any other delete result is passed over and the upload goes ahead.
                if (StockNos.Length > 0)
                {
                    string DeleteMsg = DeleteLots(UserName, Password, StockNos);
                    if (DeleteMsg == "Provide Proper Rapnet Username" || DeleteMsg == "Provide Proper Rapnet Password")
                    {
                        lblStatus.Text = DeleteMsg;
                        return DeleteMsg;
                    }
                }
                
                // If every row was skipped or marked for deletion, the text is only the header, so
                // no upload is sent and the method still reports success.
                if (RapNetLot.Trim() != ColumnNames.Trim())
                {
                    // ReplaceAll is false here, so the service is not asked to replace all lots.
                    string UploadMsg = UploadLots(UserName, Password, RapNetLot, false, out UploadCompleted);
                    if (!UploadCompleted)
                    {
                        lblStatus.Text = UploadMsg;
                        return UploadMsg;
                    }
                }

                lblStatus.Text = "Records Uploaded Successfully on Rapnet.";
                return "Records Uploaded Successfully on Rapnet.";
               
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Appends the named column's value from every row to ConcateValue, separated by commas,
        /// writes the result back through ref and also returns it. With an empty start and rows A
        /// and B it yields "A,B"; with a start of "X" it yields "X,A,B".
        /// </summary>
        private static string ConcateWithComma(ref string ConcateValue, DataTable Dt, string ColumnName)
        {
            try
            {

                for (int i = 0; i < Dt.Rows.Count; i++)
                {
                    ConcateValue = ConcateValue + (ConcateValue == string.Empty ? "" : ",") + Convert.ToString(Dt.Rows[i][ColumnName]);
                }
                return ConcateValue;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Normalizes a stage, trimmed and upper-cased, to one of four codes: M, G, NA or A, with
        /// any unlisted value falling to A. For example, " on hand " becomes ON HAND and maps to G,
        /// while "sold" maps to A. A null Stage throws on ToUpper.
        /// </summary>
        public static string RapnetAvailability(string Stage)
        {

            switch (Stage.ToUpper().Trim())
            {
                case "MEMO":
                case "M":
                case "MI":
                    return "M";
                case "AVAILABLE":
                case "INHAND":
                case "IN HAND":
                case "ONHAND":
                case "ON HAND":
                case "UC":
                case "NCERT":
                case "INT":
                case "OH":
                case "C":
                case "MR":
                case "N":
                case "G":
                case "A":
                    return "G";
                case "H":
                case "HOLD":
                    return "NA";
                case "D":
                case "S":
                case "NA":
                    return "NA";
                case "LOSS":
                    return "NA";
                default:
                    return "A";

            }
        }

        /// <summary>
        /// Checks the credentials, opens a fresh session and sends ParamValue as one lot list whose
        /// first line holds the headers. UploadCompleted is copied from the service's status. Null
        /// credentials throw on Trim instead of returning a warning.
        /// </summary>
        public static string UploadLots(string RapnetUserName, string RapnetPassword, string ParamValue, bool ReplaceAll, out bool UploadCompleted)
        {
            if (RapnetUserName.Trim().Length == 0)
            {
                MessageBox.Show("Provide Proper Rapnet Username.", "Rapnet Manager", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                UploadCompleted = false;
                return "Provide Proper Rapnet Username";
            }
            if (RapnetPassword.Trim().Length == 0)
            {
                MessageBox.Show("Provide Proper Rapnet Password.", "Rapnet Manager", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                UploadCompleted = false;
                return "Provide Proper Rapnet Password";
            }

            try
            {
                ConnectToRapnet(RapnetUserName, RapnetPassword, true);

                UploadLotsResult Result = null;

                UploadLotsParameters parameters = new UploadLotsParameters();
                parameters.FirstRowHeaders = true;
                parameters.LotList = ParamValue;
                parameters.ReplaceAll = ReplaceAll;
                Result = webServiceManager.UploadLots(ticket, parameters);
                // The returned text is the description, then "- Upload Failed : " with the
                // UploadFaild flag, then " - UploadCompleted : " with the completed flag.
                string Msg = Result.ResultDescription + "- Upload Failed : " + Result.LotUploadStatusDetails.UploadFaild + " - UploadCompleted : " + Result.LotUploadStatusDetails.UploadCompleted;

                UploadCompleted = Result.LotUploadStatusDetails.UploadCompleted;
                return Msg;

            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Restores the cursor set by ConnectToRapnet, including when the call throws.
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Removes listings by stock number, where ParamValue is a comma-separated list such as the
        /// StockNos built by RapnetUpload. It returns the service's ResultDescription or one of the
        /// two credential warnings, which RapnetUpload compares exactly.
        /// </summary>
        public static string DeleteLots(string RapnetUserName, string RapnetPassword, string ParamValue)
        {
            if (RapnetUserName.Trim().Length == 0)
            {
                MessageBox.Show("Provide Proper Rapnet Username", "Rapnet Manager", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return "Provide Proper Rapnet Username";
            }
            if (RapnetPassword.Trim().Length == 0)
            {
                MessageBox.Show("Provide Proper Rapnet Password", "Rapnet Manager", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return "Provide Proper Rapnet Password";
            }

            try
            {
                ConnectToRapnet(RapnetUserName, RapnetPassword, false);

                DeleteLotParameters parameters = new DeleteLotParameters();
                parameters.ByField = ByFieldTypes.StockNum;
                parameters.FieldValueList = ParamValue;
                DeleteLotResult objDelete = null;
                objDelete = webServiceManager.DeleteLots(ticket, parameters);
                return objDelete.ResultDescription;

            }
            catch (Exception ex)
            {

                throw ex;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Synchronous wrapper that runs DeleteLots(string) on the thread pool and blocks on
        /// Result. Any exception, which Result wraps in an AggregateException, becomes "Fail".
        /// </summary>
        public static string DeleteStock(string ParamValue)
        {
            try
            {
                var result = Task.Run(async () =>
                {
                    string res = await DeleteLots(ParamValue);
                    return res;
                }).Result;
                return result.ToString();
            }
            catch (Exception)
            {
                return "Fail";
            }
        }

        /// <summary>
        /// Performs the same deletion as the three-argument DeleteLots, but the credentials come
        /// from the stored table. The method contains no await, so it runs synchronously and
        /// returns a completed task. An empty or null table returns the username warning without
        /// contacting the service.
        /// </summary>
        public static async Task<string> DeleteLots(string ParamValue)
        {
            string RapnetUserName = "";
            string RapnetPassword = "";

            // Get Rapnet Credentials           
            DataTable dt = GetRapnetDetails();
            if (dt == null || dt.Rows.Count == 0)
            {
                return "Provide Proper Rapnet Username";
            }
            // Values from the first row pass through Encryption.Decrypt before use, and any
            // further rows are ignored.
            RapnetUserName = Encryption.Decrypt(Convert.ToString(dt.Rows[0]["USER_NAME"]));
            RapnetPassword = Encryption.Decrypt(Convert.ToString(dt.Rows[0]["PASSWORD"]));            

            try
            {
                ConnectToRapnet(RapnetUserName, RapnetPassword, false);

                DeleteLotParameters parameters = new DeleteLotParameters();
                parameters.ByField = ByFieldTypes.StockNum;
                parameters.FieldValueList = ParamValue;
                DeleteLotResult objDelete = null;
                objDelete = webServiceManager.DeleteLots(ticket, parameters);
                return objDelete.ResultDescription;

            }
            catch (Exception ex)
            {

                throw ex;
            }
            finally
            {
                // The cursor reset is guarded because Cursor can fail type initialization without
                // a display, and DeleteStock runs this method on a thread-pool thread.
                try { Cursor.Current = Cursors.Default; } catch (TypeInitializationException) { }
            }
        }

        /// <summary>
        /// Uploads one file and reports the service's per-file results as a FILE_DETAILS table with
        /// the columns VALID_INVALID_FILES, FILE_NAME, IMAGE_TYPE and URL.
        /// </summary>
        public static DataTable RapnetFilesUpload(string RapnetUserName, string RapnetPassword, FileUploadTypes UploadFileType, string UploadFileName, byte[] UploadFile)
        {
            try
            {
                ConnectToRapnet(RapnetUserName, RapnetPassword, true);


                DataTable dtFilesDetails = new DataTable("FILE_DETAILS");
                dtFilesDetails.Columns.AddRange(new DataColumn[] { new DataColumn("VALID_INVALID_FILES"), new DataColumn("FILE_NAME"), new DataColumn("IMAGE_TYPE"), new DataColumn("URL") });

                DataRow dr = null;

                UploadFilesParameters parameters = new UploadFilesParameters();
                parameters.FileName = UploadFileName;
                parameters.FileContents = UploadFile;
                parameters.FileUploadType = UploadFileType;

                UploadFilesResult Result = webServiceManager.UploadFiles(ticket, parameters);

                // Invalid files take precedence: when any exist, only they are listed. Valid files
                // are listed only when no file is invalid, and with neither the table comes back
                // empty.
                if (Result.InvalidFilesCount > 0)
                {
                    foreach (FileUploadInfo item in Result.InvalidFiles)
                    {
                        dr = dtFilesDetails.NewRow();
                        dr["VALID_INVALID_FILES"] = "INVALID FILE";
                        dr["FILE_NAME"] = item.FileName;
                        dr["IMAGE_TYPE"] = item.ImageType.ToString();
                        dr["URL"] = item.Url;
                        dtFilesDetails.Rows.Add(dr);
                    }
                }
                else if (Result.ValidFilesCount > 0)
                {
                    foreach (FileUploadInfo item in Result.ValidFiles)
                    {
                        dr = dtFilesDetails.NewRow();
                        dr["VALID_INVALID_FILES"] = "VALID FILE";
                        dr["FILE_NAME"] = item.FileName;
                        dr["IMAGE_TYPE"] = item.ImageType.ToString();
                        dr["URL"] = item.Url;
                        dtFilesDetails.Rows.Add(dr);
                    }

                }

                return dtFilesDetails;


            }
            catch (Exception ex)
            {
                throw ex;
            }

        }
        /// <summary>
        /// This is an instance method, unlike the rest of the class. It builds its own client with
        /// the parameterless constructor, so the endpoint and binding come from application
        /// configuration rather than from ConnectToRapnet, and it leaves the shared client and
        /// ticket untouched.
        /// </summary>
        public DataSet Price(string RapnetUserName, string RapnetPassword, string ParamValue)
        {
            if (RapnetUserName.Trim().Length == 0)
            {
                MessageBox.Show("Provide Proper Rapnet Username");
                // Missing credentials return null; otherwise the method returns a new empty
                // DataSet.
                return null;
            }

            if (RapnetPassword.Trim().Length == 0)
            {
                MessageBox.Show("Provide Proper Rapnet Password");
                return null;
            }

            try
            {
                Cursor.Current = Cursors.WaitCursor;

                DiamondManagerSoapClient webServiceManager = new DiamondManagerSoapClient();



                AuthenticationTicketHeader ticket = webServiceManager.Login(RapnetUserName, RapnetPassword);


                UploadLotsParameters parameters = new UploadLotsParameters();
                parameters.FirstRowHeaders = true;
                parameters.LotList = ParamValue;
                UploadLotsResult Result = null;

                Result = webServiceManager.UploadLots(ticket, parameters);
                UploadStatus uploadStatus = new UploadStatus();
                uploadStatus = Result.LotUploadStatusDetails;



                // Shown whenever UploadLots returns without throwing; any exception skips it and
                // is absorbed by the empty catch.
                MessageBox.Show("Rapnet Upload Successfull.");

            }
            catch
            {

            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }

            return new DataSet();
        }


        /// <summary>
        /// Updates the lot whose stock number equals StocNumber using LotDetail. It returns an
        /// empty string once UpdateLot returns without throwing, or a credential warning when the
        /// checks fail.
        /// </summary>
        public static string UpdateLots(string RapnetUserName, string RapnetPassword,string StocNumber,Lot LotDetail)
        {
            if (RapnetUserName.Trim().Length == 0)
            {
                MessageBox.Show("Provide Proper Rapnet Username.", "Rapnet Manager", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return "Provide Proper Rapnet Username";
            }
            if (RapnetPassword.Trim().Length == 0)
            {
                MessageBox.Show("Provide Proper Rapnet Password.", "Rapnet Manager", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return "Provide Proper Rapnet Password";
            }

            string Result = string.Empty;

            try
            {
                ConnectToRapnet(RapnetUserName, RapnetPassword, true);

                UpdateLotParameters parameters = new UpdateLotParameters();
                parameters.Lot = LotDetail;
                parameters.ByField = ByFieldTypes.StockNum;
                parameters.FieldValue = StocNumber;
                webServiceManager.UpdateLot(ticket, parameters);

                return Result;

            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }


        /// <summary>
        /// Fetches all lots and returns LotList as text when the result reads SUCCESSFUL, compared
        /// after trimming and upper-casing. Any other result and any exception both produce an
        /// empty string.
        /// </summary>
        public static string GetLotsResult(string RapnetUserName, string RapnetPassword)
        {
            try
            {
                ConnectToRapnet(RapnetUserName, RapnetPassword, true);

                GetLotsResult Result = null;

                Result = webServiceManager.GetLots(ticket);

                if (Result.Result.ToString().Trim().ToUpper() == "SUCCESSFUL")
                {
                    return Result.LotList.ToString();

                }
                return string.Empty;

            }
            catch (Exception)
            {
                return string.Empty;
            }
        }        

        /// <summary>
        /// Asks whether the most recent upload completed and returns that status as text.
        /// Exceptions from the login or the status call come back as the exception's full text
        /// instead of being thrown, so the result may be a status or an error description.
        /// </summary>
        public static string GetLastCompletedStatus(string RapnetUserName, string RapnetPassword)
        {
            try
            {

                if (RapnetUserName.Trim().Length == 0)
                {
                    MessageBox.Show("Provide Proper Rapnet Username", "Rapnet Manager", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return "Provide Proper Rapnet Username";
                }
                if (RapnetPassword.Trim().Length == 0)
                {
                    MessageBox.Show("Provide Proper Rapnet Password", "Rapnet Manager", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return "Provide Proper Rapnet Password";
                }
                try
                {
                    ConnectToRapnet(RapnetUserName, RapnetPassword, false);

                    return webServiceManager.CheckIfLastUploadCompletedSuccessfully(ticket).uploadStatus.ToString();
                }
                catch (Exception ex)
                {
                    return ex.ToString();
                }
                finally
                {
                    Cursor.Current = Cursors.Default;
                }

            }
            catch (Exception ex)
            {

                // Reached only by failures outside the inner try, such as a null username or
                // password throwing on Trim.
                throw ex;
            }
        }
    }
}
