/*
 * Stores appointment data and runs two workflows through PribevioSqlDB stored procedures: saving
 * an appointment and booking an office viewing of selected stones. InsertAppointment reads every
 * field from a filled instance, runs SP_APPOINT_MAS, then sends save mails through MailContext.
 * ADD_TO_OFFICE takes plain strings and runs SP_ADD_TO_OFFICE_NEW. When that succeeds, it looks up
 * the user, fetches the chosen stock rows, builds an Excel file and an HTML grid from them, mails
 * customer, admin and salesperson, and writes a user log entry. Both methods report the outcome
 * only through the returned string. The two remaining methods read parameter values.
 */
using System;
using System.Linq;
using System.Data;
using MainWebsite.Page_Class;
using MainWebsite.WebLib;
using System.Net.Mail;

namespace MainWebsite.Entity
{
    /// <summary>
    /// One appointment as read/write properties with no validation. Unset strings stay null and
    /// unset dates stay DateTime.MinValue, and InsertAppointment hands them to AddCmdParameter
    /// unchanged.
    /// </summary>
    public class AppointmentInfo
    {
        private int _SEQ_NO;
        private string _COMP_NAME;
        private string _APPOINT_NAME;
        private DateTime _APPOINT_DATE;
        private string _APPOINT_TIME;
        private string _APPOINT_ADDRESS;
        private int _USER_SEQ;
        private string _MOBILE_NO;
        private string _EMAIL_ID;
        private int _TYPE_SEQ;
        private string _SUBJECT;
        private string _SALESPERSONID;
        private string _CONTACT_PERSON;
        private DateTime _ENTRY_TIME;
        private string _APPROVED_TYPE;
        private DateTime _APPROVED_DATE;
        private string _APPROVED_BY;
        private string _COMMENTS;
        private string _COUNTRY;
        private string _STATE;
        private string _CITY;
        private string _BROKER_NAME;
        private int _BROKER_NO;


        public int SEQ_NO
        {
            get { return _SEQ_NO; }
            set { _SEQ_NO = value; }
        }

        public string COMP_NAME
        {
            get { return _COMP_NAME; }
            set { _COMP_NAME = value; }
        }

        public string APPOINT_NAME
        {
            get { return _APPOINT_NAME; }
            set { _APPOINT_NAME = value; }
        }

        public DateTime APPOINT_DATE
        {
            get { return _APPOINT_DATE; }
            set { _APPOINT_DATE = value; }
        }

        /// <summary>
        /// String form of the appointment date, kept apart from APPOINT_DATE. Neither property
        /// updates the other, and InsertAppointment sends only APPOINT_DATE.
        /// </summary>
        public string AppointDate { get; set; }

        public string APPOINT_TIME
        {
            get { return _APPOINT_TIME; }
            set { _APPOINT_TIME = value; }
        }

        public string APPOINT_ADDRESS
        {
            get { return _APPOINT_ADDRESS; }
            set { _APPOINT_ADDRESS = value; }
        }

        public int USER_SEQ
        {
            get { return _USER_SEQ; }
            set { _USER_SEQ = value; }
        }

        public string MOBILE_NO
        {
            get { return _MOBILE_NO; }
            set { _MOBILE_NO = value; }
        }

        public string EMAIL_ID
        {
            get { return _EMAIL_ID; }
            set { _EMAIL_ID = value; }
        }

        public int TYPE_SEQ
        {
            get { return _TYPE_SEQ; }
            set { _TYPE_SEQ = value; }
        }
        public string SUBJECT
        {
            get { return _SUBJECT; }
            set { _SUBJECT = value; }
        }

        public string SALESPERSONID
        {
            get { return _SALESPERSONID; }
            set { _SALESPERSONID = value; }
        }

        public string CONTACT_PERSON
        {
            get { return _CONTACT_PERSON; }
            set { _CONTACT_PERSON = value; }
        }

        public DateTime ENTRY_TIME
        {
            get { return _ENTRY_TIME; }
            set { _ENTRY_TIME = value; }
        }

        public string APPROVED_TYPE
        {
            get { return _APPROVED_TYPE; }
            set { _APPROVED_TYPE = value; }
        }

        public DateTime APPROVED_DATE
        {
            get { return _APPROVED_DATE; }
            set { _APPROVED_DATE = value; }
        }

        public string APPROVED_BY
        {
            get { return _APPROVED_BY; }
            set { _APPROVED_BY = value; }
        }

        public string COMMENTS
        {
            get { return _COMMENTS; }
            set { _COMMENTS = value; }
        }

        public string COUNTRY
        {
            get { return _COUNTRY; }
            set { _COUNTRY = value; }
        }
        public string STATE
        {
            get { return _STATE; }
            set { _STATE = value; }
        }
        public string CITY
        {
            get { return _CITY; }
            set { _CITY = value; }
        }

        public string BROKER_NAME
        {
            get { return _BROKER_NAME; }
            set { _BROKER_NAME = value; }
        }
        public int BROKER_NO
        {
            get { return _BROKER_NO; }
            set { _BROKER_NO = value; }
        }


          //-----Save To Appointment-------
        public static string InsertAppointment(AppointmentInfo ObjApp)
        {
             // Any exception, from the save or from a mail, is swallowed and returns the fixed
             // message instead of "Saved". A mail that fails after a successful insert still
             // reports failure.
             try
                {
                     PribevioSqlDB objDb = new PribevioSqlDB();
                     objDb.Prepare("SP_APPOINT_MAS", CType.StoredProcedure);
                     objDb.AddCmdParameter("@COMP_NAME", DType.Varchar, ObjApp.COMP_NAME, ParaDirection.In, true);
                     objDb.AddCmdParameter("@APPOINT_NAME", DType.Varchar, ObjApp.APPOINT_NAME, ParaDirection.In, true);
                     objDb.AddCmdParameter("@APPOINT_ADDRESS", DType.Varchar, ObjApp.APPOINT_ADDRESS, ParaDirection.In, true);
                     objDb.AddCmdParameter("@COUNTRY", DType.Varchar, ObjApp.COUNTRY, ParaDirection.In, true);
                     objDb.AddCmdParameter("@STATE", DType.Varchar, ObjApp.STATE, ParaDirection.In, true);
                     objDb.AddCmdParameter("@CITY", DType.Varchar, ObjApp.CITY, ParaDirection.In, true);
                     objDb.AddCmdParameter("@APPOINT_DATE", DType.DateTime, ObjApp.APPOINT_DATE, ParaDirection.In, true);
                     objDb.AddCmdParameter("@APPOINT_TIME", DType.Varchar, ObjApp.APPOINT_TIME, ParaDirection.In, true);
                     objDb.AddCmdParameter("@USER_SEQ", DType.Int, ObjApp.USER_SEQ, ParaDirection.In, true);
                     objDb.AddCmdParameter("@MOBILE_NO", DType.Varchar, ObjApp.MOBILE_NO, ParaDirection.In, true);
                     objDb.AddCmdParameter("@EMAIL_ID", DType.Varchar, ObjApp.EMAIL_ID, ParaDirection.In, true);
                     objDb.AddCmdParameter("@TYPE_SEQ", DType.Int, ObjApp.TYPE_SEQ, ParaDirection.In, true);
                     objDb.AddCmdParameter("@SUBJECT", DType.Varchar, ObjApp.SUBJECT, ParaDirection.In, true);
                     objDb.AddCmdParameter("@COMMENTS", DType.Varchar, ObjApp.COMMENTS, ParaDirection.In, true);
                     objDb.AddCmdParameter("@CONTACT_PERSON", DType.Varchar, ObjApp.CONTACT_PERSON, ParaDirection.In, true);
                     objDb.AddCmdParameter("@APPROVED_TYPE", DType.Varchar, ObjApp.APPROVED_TYPE, ParaDirection.In, true);
                     objDb.AddCmdParameter("@ORDER_NO", DType.BigInt, 0, ParaDirection.In, true);
                     // The insert runs before any mail, so the record already exists when a later
                     // mail step throws.
                     objDb.ExecuteCommand();

                     #region Send To Mail
                     // Mails go out only for TYPE_SEQ 1. Other types are saved without mail and
                     // still return "Saved".
                     if (ObjApp.TYPE_SEQ == 1)
                     {
                         MailContext MC = new MailContext();

                         //---Send to Customer--
                         MC.AppointmentSaveMailContent("SaveAppointment", "Customer", ObjApp);

                         //---Send to Admin-----
                         MC.AppointmentSaveMailContent("SaveAppointment", "Admin", ObjApp);
                       
                         //----Send to Sales Person--
                         if (ObjApp.CONTACT_PERSON.Trim() != "Select Sales Person")
                         {
                             // The salesperson mail is skipped when the trimmed CONTACT_PERSON
                             // equals the literal "Select Sales Person". A null CONTACT_PERSON
                             // throws at Trim after the customer and admin mails, landing in the
                             // catch.
                             MC.AppointmentSaveMailContent("SaveAppointment", "SalesPerson", ObjApp);
                         }
                     }
                     #endregion

                     return "Saved";
                }
                catch { return "Pls Try Latter."; }
        }

        public static string ADD_TO_OFFICE(string USER_ID, string SEL_PACKETS, string APPOINT_DATE,
            string APPOINT_TIME, string SALESMAN, string COMMENT, string clientname="", string roomno = "", 
            string Broker_name = "", int Broker_seq = 0, string AssistedSalesman = "", string CustomerName = "",
            string CustomerId = "0", string Salesman_name = "", string Salesman_id = "0")
        {
            string result = string.Empty;
            PribevioSqlDB objDb = new PribevioSqlDB();
            try
            {
                int SalesId = Convert.ToInt32(SALESMAN.Split(',')[1].ToString());
                objDb.Prepare("SP_ADD_TO_OFFICE_NEW", CType.StoredProcedure);
                objDb.AddCmdParameter("@USER_ID", DType.Varchar, USER_ID, ParaDirection.In, true);
                objDb.AddCmdParameter("@APPOINT_DATE", DType.DateTime, APPOINT_DATE, ParaDirection.In, false);
                objDb.AddCmdParameter("@APPOINT_TIME", DType.Varchar, APPOINT_TIME, ParaDirection.In, false);
                objDb.AddCmdParameter("@SALESMAN", DType.Varchar, SALESMAN.Split(',')[0].ToString().Trim(), ParaDirection.In, false);
                objDb.AddCmdParameter("@COMMENT", DType.Varchar, COMMENT, ParaDirection.In, false);
                objDb.AddCmdParameter("@SEL_PACKETS", DType.Varchar, SEL_PACKETS, ParaDirection.In, false);
                objDb.AddCmdParameter("@ClientName", DType.Varchar, clientname, ParaDirection.In, false);
                objDb.AddCmdParameter("@RoomNumbers", DType.Varchar, roomno, ParaDirection.In, false);
                objDb.AddCmdParameter("@BROKER_NAME", DType.Varchar, Broker_name, ParaDirection.In, false);
                objDb.AddCmdParameter("@BROKER_NO", DType.Varchar, Broker_seq, ParaDirection.In, false);
                objDb.AddCmdParameter("@ASSISTED_SALESMAN", DType.Varchar, AssistedSalesman, ParaDirection.In, false);
                objDb.AddCmdParameter("@CustomerName", DType.Varchar, CustomerName, ParaDirection.In, false);
                objDb.AddCmdParameter("@CustomerId", DType.Int64, CustomerId, ParaDirection.In, false);
                objDb.AddCmdParameter("@Salesman_name", DType.Varchar, Salesman_name, ParaDirection.In, false);
                objDb.AddCmdParameter("@Salesman_id", DType.Int64, Salesman_id, ParaDirection.In, false);

                // The procedure's result is pipe-delimited. Only its first segment is tested
                // below, and the whole string is returned and quoted in the log text.
                result = Convert.ToString(objDb.ExecuteOfficeStoneCommand());
               

                // With an empty first segment, every later step is skipped and the result is
                // returned as the procedure gave it.
                if (result.Split('|')[0].ToString() != "")
                {
                    User_MasEntity UMS = new User_MasEntity();
                    // USER_ID is parsed as Int64 before being appended, so a non-numeric id throws
                    // and ends in "FAIL". ISNULL makes USER_TYPE an empty string rather than null
                    // for the mail calls.
                    DataTable dtMail = UMS.GetUserDetails("DISPLAY_NAME,COMPANY_NAME,EMAIL_ID,SALESMAN_CODE,ISNULL(USER_TYPE,'') USER_TYPE", " AND USER_ID=" + Convert.ToInt64(USER_ID));
                    // For this one fixed user id, the looked-up SALESMAN_CODE is replaced with
                    // SalesId from the SALESMAN argument. The same id also skips the customer mail
                    // below.
                    if (USER_ID.ToString() == "124595")
                    {
                        dtMail.Rows[0]["SALESMAN_CODE"] = SalesId;
                    }

                    if (dtMail != null && dtMail.Rows.Count > 0)
                    {
                        // A return of "1" suppresses only the customer mail; admin and salesperson
                        // mails are still sent.
                        string CHECK_SEND_MAIL = JqueryPageMethod.CHECK_SEND_MAIL(USER_ID.ToString(), "");

                        MailContext MC = new MailContext();
                        string NotFoundStone = string.Empty;

                        MainExcelExport ObjME = new MainExcelExport();
                        string whr = "";
                        // Quotes are quadrupled and values wrapped in doubled quotes because whr
                        // is itself embedded in a quoted argument of qry. For SEL_PACKETS "A1,B2",
                        // whr becomes " AND ( S.REPORT_NO IN (''A1'',''B2'') OR S.PACKET_NO IN
                        // (''A1'',''B2'') )". The outer literal then reads these as single-quoted
                        // values, and each entry matches either a report or a packet number.
                        string safePackets = SEL_PACKETS.Replace("'", "''''");
                        whr = whr + " AND ( S.REPORT_NO IN (''" + safePackets.Replace(",", "'',''") + "'') OR S.PACKET_NO IN (''" + safePackets.Replace(",", "'',''") + "'') )";
                        string qry = "SP_GET_WEB_STOCK 'APPOIN_LIST'," + Convert.ToInt64(USER_ID) + ",0,'OFFIC','" + whr + "','0','-1'";
                        DataSet dsUSearch = objDb.GetDataset(qry);
                        // Table 0 holds the stock rows and table 1 a row whose COLUMN_LIST and
                        // CAPTION are parallel comma-separated lists. With no stock rows the
                        // method returns "FAIL" at once, and finally still closes the connection.
                        if (dsUSearch != null && dsUSearch.Tables[0].Rows.Count > 0)
                        {
                            DataTable dtStock = dsUSearch.Tables[0];
                            DataTable dtMaster = dsUSearch.Tables[1];

                            DataTable dtDisplay = new DataTable();
                            dtDisplay.Columns.Add("COLUMN_NAME", typeof(System.String));
                            dtDisplay.Columns.Add("CAPTION", typeof(System.String));
                            var sArray = dtMaster.Rows[0]["COLUMN_LIST"].ToString().Split(',');
                            var sCaption = dtMaster.Rows[0]["CAPTION"].ToString().Split(',');
                            // Columns dropped from the export and the mail grid. The two lists are
                            // paired by position, so every column removed here needs its caption
                            // removed from sCaption below.
                            sArray = sArray.Where(s => s != "MEMO_SALESMAN").ToArray();
                            sArray = sArray.Where(s => s != "LAB_LINK").ToArray();
                            sArray = sArray.Where(s => s != "MAX_QUOTE_LIMIT").ToArray();
                            sArray = sArray.Where(s => s != "CANADA_LOGO").ToArray();
                            sArray = sArray.Where(s => s != "LOCATION").ToArray();
                            sArray = sArray.Where(s => s != "FINAL_DISC_PER" && s != "FINAL_NET_VALUE").ToArray();
                            sArray = sArray.Where(s => s != "MAX_QUOTE_LIMIT" ).ToArray();
                            sArray = sArray.Where(s => s != "REAL_IMAGE" ).ToArray();
                            sArray = sArray.Where(s => s != "TRANS_DATE" ).ToArray();
                            sArray = sArray.Where(s => s != "ORDER_NO" ).ToArray();
                            sArray = sArray.Where(s => s != "STONE_VIEW_CNT").ToArray();
                            sArray = sArray.Where(s => s != "MEMO_VIEW_CNT").ToArray();



                            // Captions dropped to keep sCaption aligned with sArray. A string that
                            // matches no caption removes nothing.
                            sCaption = sCaption.Where(s => s != "Memo Salesman").ToArray();
                            sCaption = sCaption.Where(s => s != "LAB_LINK").ToArray();
                            sCaption = sCaption.Where(s => s != "Max Quote Limit").ToArray();
                            sCaption = sCaption.Where(s => s != "Max_Quote_Limit").ToArray();
                            sCaption = sCaption.Where(s => s != "Canada Logo").ToArray();
                            sCaption = sCaption.Where(s => s != "LOCATION").ToArray();
                            sCaption = sCaption.Where(s => s != "Location").ToArray();
                            sCaption = sCaption.Where(s => s != "DNA").ToArray();
                            sCaption = sCaption.Where(s => s != "Memo Date").ToArray();
                            sCaption = sCaption.Where(s => s != "ORDER NO").ToArray();
                            sCaption = sCaption.Where(s => s != "Stone View").ToArray();
                            sCaption = sCaption.Where(s => s != "Memo View").ToArray();


                            // Finds the first caption containing "Final Disc" and removes it
                            // together with "Final Value", alongside the FINAL_DISC_PER and
                            // FINAL_NET_VALUE columns removed above. The caption is rebuilt as
                            // "Final Disc(" plus the text after its first '(', so "Final Disc(%)"
                            // rebuilds to itself, and one with no '(' throws. Reassigning sCaption
                            // inside the foreach is harmless because the loop still enumerates the
                            // original array and breaks at once.
                            foreach (string str in sCaption)
                            {
                                if (str.IndexOf("Final Disc") != -1)
                                {
                                    string finaldata = "Final Disc(" + str.Split('(')[1].ToString();
                                    sCaption = sCaption.Where(s => s != finaldata && s != "Final Value").ToArray();
                                    break;
                                }
                            }



                            // Pairs each column with the caption at the same index. A shorter
                            // sCaption throws and ends in "FAIL"; an extra surviving caption
                            // shifts every later caption onto the wrong column.
                            for (int i = 0; i <= sArray.Length - 1; i++)
                            {
                                DataRow dr1 = dtDisplay.NewRow();
                                dr1["COLUMN_NAME"] = sArray[i].ToString();
                                dr1["CAPTION"] = sCaption[i].ToString();
                                dtDisplay.Rows.Add(dr1);
                            }
                            DataTable dt = dtStock.Copy();
                            string Exc_Path = System.Web.Hosting.HostingEnvironment.MapPath("~/Stock");
                            System.IO.DirectoryInfo excelDir = new System.IO.DirectoryInfo(Exc_Path);
                            // GenerateWebExcel returns the generated file name, held in
                            // NotFoundStone. An empty name skips all mails and the log entry.
                            NotFoundStone = ObjME.GenerateWebExcel(excelDir, dt, dtDisplay, SEL_PACKETS, "", "", "");

                            if (!string.IsNullOrEmpty(NotFoundStone))
                            {
                                string ResultHtml = EmailUtility.CreateStockGridWithLessDetail(dt, dtDisplay, "", false);
                                string strname = string.Empty;
                                // Copies the file into the Download subfolder under the same name.
                                // File.Copy without overwrite throws if that name already exists,
                                // which ends in "FAIL" before any mail. If the file is absent,
                                // strname stays empty and the attachment path below is the folder
                                // plus a backslash.
                                if (System.IO.File.Exists(Exc_Path + "//" + NotFoundStone.ToString()))
                                {
                                    strname = NotFoundStone.ToString();
                                    System.IO.File.Copy(Exc_Path + "//" + NotFoundStone, Exc_Path + "//Download//" + NotFoundStone);
                                }

                                // A date string longer than 10 characters is cut at its first
                                // space, so only the part before the space is kept. The result
                                // reads as that part, " at ", then APPOINT_TIME.
                                string appoinTime = APPOINT_DATE.Length > 10 ? APPOINT_DATE.Split(' ')[0] + " at " + APPOINT_TIME : APPOINT_DATE + " at " + APPOINT_TIME;

                                // The customer mail goes to the user's EMAIL_ID. It is skipped for
                                // the fixed user id and when CHECK_SEND_MAIL returned "1".
                                if (USER_ID.ToString() != "124595" && CHECK_SEND_MAIL != "1")
                                {
                                    MC.OfficeMailConent("Customer", SEL_PACKETS, dtMail.Rows[0]["DISPLAY_NAME"].ToString(), dtMail.Rows[0]["COMPANY_NAME"].ToString(), COMMENT, appoinTime, "", dtMail.Rows[0]["EMAIL_ID"].ToString(), Exc_Path + "\\" + strname,
                                        ResultHtml, clientname, roomno, dtMail.Rows[0]["USER_TYPE"].ToString(), Broker_name, AssistedSalesman, Convert.ToInt64(USER_ID), "AddToOffice");
                                }

                                // Admin and salesperson mails go out whenever a file name came
                                // back. Only the salesperson call gets SALESMAN_CODE, which may
                                // hold SalesId from above.
                                MC.OfficeMailConent("Admin", SEL_PACKETS, dtMail.Rows[0]["DISPLAY_NAME"].ToString(), dtMail.Rows[0]["COMPANY_NAME"].ToString(), COMMENT, appoinTime, "", "", Exc_Path + "\\" + strname,
                                    ResultHtml, clientname, roomno, dtMail.Rows[0]["USER_TYPE"].ToString(), Broker_name, AssistedSalesman, Convert.ToInt64(USER_ID), "AddToOffice");

                                MC.OfficeMailConent("SalesPerson", SEL_PACKETS, dtMail.Rows[0]["DISPLAY_NAME"].ToString(), dtMail.Rows[0]["COMPANY_NAME"].ToString(), COMMENT, appoinTime, dtMail.Rows[0]["SALESMAN_CODE"].ToString(), "", Exc_Path + "\\" + strname,
                                    ResultHtml, clientname, roomno, dtMail.Rows[0]["USER_TYPE"].ToString(), Broker_name, AssistedSalesman, Convert.ToInt64(USER_ID), "AddToOffice");

                                // LOG_ID is read from the current HTTP session, so this needs a
                                // request with session state. If it throws, the mails have already
                                // gone out and the method still returns "FAIL".
                                UserLogInfo objLog = new UserLogInfo()
                                {
                                    LOG_DETAIL = "Packet No :" + result + " added for office view at " + appoinTime,
                                    ACTION_TYPE = "Add To Office",
                                    USER_ID = Convert.ToInt64(USER_ID),
                                    IS_MAIL = false,
                                    TOKEN_NO=System.Web.HttpContext.Current.Session["LOG_ID"].ToString()
                                };
                                objLog.USER_LOG_INFO(objLog);
                            }
                        }
                        else { return "FAIL"; }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.AddException(ex);
                result = "FAIL";
            }
            finally
            {
                // Runs on every path, including the early "FAIL" return inside the try.
                objDb.CloseCon();
            }
            return result;
        }
        /// <summary>
        /// Appends TypeSeq as the procedure's only argument and returns the scalar as text; a null
        /// scalar becomes an empty string. Any failure returns the fixed message, which callers
        /// must tell apart from a real value.
        /// </summary>
        public static string GetPARA_MAS_VALUE(int TypeSeq)
        {
            try
            {
                PribevioSqlDB objDb = new PribevioSqlDB();
                string result = Convert.ToString(objDb.ExecuteMyScalar("SP_GETJSON_PARA_VALUE_MAS "+TypeSeq));

                return result;
            }
            catch { return "Pls Try Latter."; }
        }

        /// <summary>
        /// Returns parameter type 1 values upper-cased, highest SEQ_NO first. There is no catch
        /// here, so database errors reach the caller.
        /// </summary>
        public static DataTable Get_Show_List()
        {
            PribevioSqlDB objDb = new PribevioSqlDB();
            return objDb.GetData("SELECT UPPER(PARA_VALUE) AS PARA_VALUE, SEQ_NO FROM PARA_VALUE_MAS WHERE PARA_TYPE_SEQ = 1 ORDER BY SEQ_NO DESC");
        }

        //-----end----
    }
}
