/*
 * Turns one incoming chat message (sender id plus text) into a MessageReply for a bot that answers
 * questions about a stock of stones. ParseDemand matches the text against fixed command shapes and
 * hands each to a private helper. Helpers read the SQL database through Sql, call HTTP endpoints
 * whose URL templates come from UserSettings, and read or write local files, returning text or
 * media. Every constructor loads the lookup tables (pointer weight bands, grade lists, synonyms,
 * Q&A) before any parse. The boolean flags decide which command kinds get an answer, while
 * Contacts, Admin_Contact and CONF_LIST carry state between calls; CONF_LIST links a CONF request
 * to the later "@company @comment" message from the same sender.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Resources;


namespace MainWebsite.Page_Class
{
    /// <summary>
    /// Each instance serves one caller context: its own contact lists, settings, device and pending
    /// confirmations. The synonym table PARAMS_LIST is static and shared by every instance.
    /// </summary>
    public class DiaMthods
    {
        #region Fill Public Object


        /// <summary>
        /// Gates the single-word packet lookup in ParseDemand. The attribute only documents the
        /// default; a bool auto-property starts false anyway, so nothing answers until a flag is
        /// set here or through ResponseOfAllRequest.
        /// </summary>
        [DefaultValue(false)]
        public bool PacketResponse { get; set; }

        /// <summary>
        /// Gates "IMG &lt;packet&gt;" replies.
        /// </summary>
        [DefaultValue(false)]
        public bool ImgResponse { get; set; }

        /// <summary>
        /// Gates "VID &lt;packet&gt;" replies.
        /// </summary>
        [DefaultValue(false)]
        public bool VidResponse { get; set; }

        /// <summary>
        /// Gates "CERT &lt;packet&gt;" replies.
        /// </summary>
        [DefaultValue(false)]
        public bool CertResponse { get; set; }

        /// <summary>
        /// Gates the multi-word stone search, the branch taken for three or more tokens when the
        /// first is not a permitted CAL.
        /// </summary>
        [DefaultValue(false)]
        public bool StoneResponse { get; set; }

        /// <summary>
        /// Set together with the other gates by ResponseOfAllRequest, but ParseDemand never reads
        /// it.
        /// </summary>
        [DefaultValue(false)]
        public bool InvalidResponse { get; set; }

        /// <summary>
        /// When true, SendCertRequest takes the requested number as the report number as it stands
        /// and skips the stock lookup. ResponseOfAllRequest leaves this flag alone.
        /// </summary>
        [DefaultValue(false)]
        public bool DnyCheckReportNoForDB { get; set; }

        /// <summary>
        /// Gates the "CAL ..." price calculator.
        /// </summary>
        [DefaultValue(false)]
        public bool CalResponse { get; set; }

        #endregion

        #region Global Variables

        /// <summary>
        /// Synonym rows loaded from PARA_SYNONYM, each a (type, name, value) triple that
        /// SearchCritearea uses to turn a word typed by the user into a canonical parameter. The
        /// field is static, so every construction that finds rows clears and refills it for all
        /// live instances.
        /// </summary>
        private static List<Params> PARAMS_LIST = new List<Params>();
        /// <summary>
        /// Grade lists keyed by SORT_NO and filled by FillSynoTables. GetBetweenValue walks them in
        /// the dictionary's own enumeration order, not sorted by key, to expand a range such as
        /// "D-F" into every value between the two ends.
        /// </summary>
        public Dictionary<int, string> COLOR_LIST = new Dictionary<int, string>();
        public Dictionary<int, string> PURITY_LIST = new Dictionary<int, string>();
        public Dictionary<int, string> CUT_LIST = new Dictionary<int, string>();
        public Dictionary<int, string> FLS_LIST = new Dictionary<int, string>();
        /// <summary>
        /// Pending confirmations (contact, packet, sequence) created by RequestConfirmStone and
        /// consumed by ConfirmStone or RemoveConfirmStone. The list is per instance, so a
        /// confirmation must finish on the same instance that started it.
        /// </summary>
        private List<Conf_Sone> CONF_LIST = new List<Conf_Sone>();
        /// <summary>
        /// Carat bands (FROM_WEIGHT, TO_WEIGHT) used by GetStoneDetail to widen a single weight
        /// into the band that contains it.
        /// </summary>
        public DataTable tblPointer = new DataTable();
        /// <summary>
        /// QUESTION/ANSWER rows from QA_MAS. GetQAMessage answers from this table before any
        /// command parsing.
        /// </summary>
        private DataTable tblQA = new DataTable();
        public PribevioSqlDB Sql;
        /// <summary>
        /// Set only by the six-argument constructor; the other constructors leave the enum's
        /// default value. ParseDemand compares it to Telegram, and HoldStone writes it into the
        /// hold comment and into APP_SEQ as an int.
        /// </summary>
        private App_Device Device;
        public int UserSEQ { get; set; }
        public bool isServer { get; set; }
        public string ServerPath { get; set; }
        /// <summary>
        /// Holds the caller's list reference, not a copy, so AddContact and RemoveNumber change the
        /// list the caller also sees.
        /// </summary>
        private List<ContactUser> Contacts = new List<ContactUser>();
        private List<AdminContact> Admin_Contact = new List<AdminContact>();
        /// <summary>
        /// URL templates, display switches and numeric adjustments used by most helpers. The
        /// single-argument and four-argument constructors keep this empty new instance, so every
        /// template is whatever Settings defaults to.
        /// </summary>
        private Settings UserSettings = new Settings();
        #endregion

        #region Initializing
        /// <summary>
        /// Full session constructor: the only one that sets Device, the contact and admin lists,
        /// the settings passed in, and UserSEQ, which AddContact writes as LOGIN_SEQ.
        /// </summary>
        public DiaMthods(string WebSite, int user, List<ContactUser> _Contacts, List<AdminContact> _Admins, Settings _Sett, App_Device _device)
        {
            Sql = new PribevioSqlDB();
            Device = _device;
            Contacts = _Contacts;
            Admin_Contact = _Admins;
            UserSettings = _Sett;
            // Only bands with a null TYPE are loaded. GetNewArrivals joins on the same condition,
            // so both use one set of bands.
            tblPointer = Sql.GetData("SELECT FROM_WEIGHT,TO_WEIGHT FROM POINTER_MAS WHERE TYPE IS NULL");

            UserSEQ = user;
            FillSynoTables();
        }

        /// <summary>
        /// Minimal constructor: no device, contacts or settings. Admin_Contact stays empty, so
        /// every admin-only command answers "You are not authorized".
        /// </summary>
        public DiaMthods(string WebSite)
        {
            Sql = new PribevioSqlDB();
            FillSynoTables();
            tblPointer = Sql.GetData("SELECT FROM_WEIGHT,TO_WEIGHT FROM POINTER_MAS WHERE TYPE IS NULL");
        }

        /// <summary>
        /// Loads settings from the database through DataEntities and sets isServer and ServerPath,
        /// which the HELP reply and the certificate image extension depend on.
        /// </summary>
        public DiaMthods(string WebSite, bool isWeb, string webPath)
        {
            Sql = new PribevioSqlDB();
            FillSynoTables();
            tblPointer = Sql.GetData("SELECT FROM_WEIGHT,TO_WEIGHT FROM POINTER_MAS WHERE TYPE IS NULL");

            DataEntities dataEntities = new DataEntities(Sql);
            UserSettings = dataEntities.GetSettings();
            dataEntities = null;
            isServer = isWeb;
            ServerPath = webPath;
        }

        /// <summary>
        /// Same as the previous constructor except that settings are not loaded, so UserSettings
        /// keeps its default values.
        /// </summary>
        public DiaMthods(string WebSite, bool isWeb, string webPath, bool isSetting)
        {
            Sql = new PribevioSqlDB();
            FillSynoTables();
            tblPointer = Sql.GetData("SELECT FROM_WEIGHT,TO_WEIGHT FROM POINTER_MAS WHERE TYPE IS NULL");

            isServer = isWeb;
            ServerPath = webPath;
        }
        #endregion

        /// <summary>
        /// Switches every answer gate on or off in one call, except DnyCheckReportNoForDB.
        /// </summary>
        public void ResponseOfAllRequest(bool bl)
        {
            PacketResponse = bl;
            ImgResponse = bl;
            VidResponse = bl;
            CertResponse = bl;
            StoneResponse = bl;
            InvalidResponse = bl;
            CalResponse = bl;
        }

        #region Main Process
        /// <summary>
        /// Routes one message to its handler; the first branch that matches wins, so the order
        /// below is part of the behaviour. Any exception that escapes a helper is caught here and
        /// returned as the text "Error : " plus the exception message. A reply with neither text
        /// nor file means the message matched nothing or its gate was off.
        /// </summary>
        public MessageReply ParseDemand(string from, string message)
        {
            #region Knock Knock

            MessageReply _Reply = new MessageReply();
            try
            {
                // Never changes from zero; it is only copied into Requsted_Token on some replies.
                int con_token = 0;
                // On Telegram, "ADD ..." does not add anything. It only answers "True" or "False"
                // for whether the sender is an admin, and it runs before the Q&A lookup.
                if (Device == App_Device.Telegram && message.ToUpper().StartsWith("ADD "))
                {
                    if (isAdminContact(from))
                    {
                        _Reply.MessageText = Convert.ToString(true);
                    }
                    else
                    {
                        _Reply.MessageText = Convert.ToString(false);
                    }

                    return _Reply;
                }

                // Upper-cased, space-separated tokens whose count selects the branch below. The @
                // conditions reassign this array when the message starts with "@". For example,
                // "@A @B @C" splits into three parts, matches neither @ branch, and then reaches
                // the three-or-more-token branch with those parts.
                string[] strMesg = message.ToUpper().Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries);

                // A Q&A answer takes precedence over every command, so a question stored in QA_MAS
                // that equals a command word hides that command.
                string Ans = GetQAMessage(message);
                if (!string.IsNullOrEmpty(Ans))
                {
                    _Reply.MessageText = Ans;
                    return _Reply;
                }

                #endregion

                // Spaces and hyphens are removed before the comparison, so "RPT-A", "rpt a" and
                // "RPTA" all request the same report. Only admins receive it.
                if (message.Replace(" ", "").Replace("-", "").ToUpper() == "RPTA" || message.Replace(" ", "").Replace("-", "").ToUpper() == "RPTB")
                {
                    if (isAdminContact(from))
                    {
                        MediaFile _aa = null;
                        if (message.Replace(" ", "").Replace("-", "").ToUpper() == "RPTA")
                        {
                            _aa = GetReportA();
                        }

                        if (message.Replace(" ", "").Replace("-", "").ToUpper() == "RPTB")
                        {
                            _aa = GetReportB();
                        }

                        if (_aa == null)
                        {
                            _Reply.MessageText = "Detail not found.";
                        }
                        else
                        {
                            _Reply.MessageFile = _aa;
                        }
                    }
                    else
                    {
                        _Reply.MessageText = "You are not authorized";
                    }
                }
                else
                {
                    #region @ Confirm or Cancel stone
                    // "@company @comments" splits on '@' into exactly two parts and finishes a
                    // pending confirmation. A part keeps any trailing space, because the split
                    // uses '@' only.
                    if (message.Trim().StartsWith("@") && (strMesg = message.Trim().ToUpper().Split(new string[] { "@" }, StringSplitOptions.RemoveEmptyEntries)).Length == 2)
                    {
                        _Reply.MessageText = ConfirmStone(from, strMesg);
                    }
                    else if (message.Trim().StartsWith("@") && (strMesg = message.Trim().ToUpper().Split(new string[] { "@" }, StringSplitOptions.RemoveEmptyEntries)).Length == 1)
                    {
                        RemoveConfirmStone(from);
                    }
                    #endregion
                    else if (message.Trim().ToUpper().StartsWith("NEW") && strMesg.Length == 1)
                    {
                        _Reply = GetNewArrivals();
                        _Reply.Requsted_Token = con_token;
                    }
                    else if (message.Trim().ToUpper().StartsWith("HELP") && strMesg.Length == 1)
                    {
                        if (isServer)
                        {
                            _Reply.MessageFile = GetMediaFile(Path.Combine(ServerPath, "HELP.JPG"));
                        }
                    }
                    else if (strMesg.Length == 1)
                    {
                        if (PacketResponse)
                            _Reply.MessageText = GetPacketDetail(strMesg[0]);
                    }
                    else if (message.Trim().ToUpper().Contains("ADD") || message.Trim().ToUpper().Contains("DEL"))
                    {
                        if (isAdminContact(from))
                        {
                            if (message.Trim().ToUpper().Contains("ADD"))
                            {
                                // AddContact's reply is returned directly. It is null when
                                // AddContact failed.
                                return AddContact(message, from);
                            }
                            else if (message.Trim().ToUpper().Contains("DEL"))
                            {
                                _Reply.MessageText = RemoveNumber(message);
                            }
                        }
                        else
                        {
                            _Reply.MessageText = "You are not authorized";
                        }
                    }
                    else if (message.Trim().ToUpper().StartsWith("HOLD ") && strMesg.Length == 3)
                    {
                        _Reply.MessageText = HoldStone(from, strMesg[1], "H", strMesg[2], "Hold by " + Device);
                    }
                    else if (message.Trim().ToUpper().StartsWith("BNHOLD ") && strMesg.Length == 3)
                    {
                        _Reply.MessageText = HoldStone(from, strMesg[1], "B", strMesg[2], "Hold by " + Device);
                    }
                    else if (message.Trim().ToUpper().StartsWith("UNHOLD ") && strMesg.Length == 2)
                    {
                        _Reply = UnholdStone(from, strMesg[1]);
                        _Reply.Requsted_Token = con_token;
                    }
                    else if ((message.Trim().ToUpper().StartsWith("CONF ") || message.Trim().ToUpper().StartsWith("BUY ") || message.Trim().ToUpper().StartsWith("OK ")) && strMesg.Length == 2)
                    {
                        _Reply.MessageText = RequestConfirmStone(from, strMesg[1]);
                    }
                    else if (strMesg.Length == 2)
                    {
                        if (strMesg[0].ToUpper() == "IMG" || strMesg[0].ToUpper() == "VID" || strMesg[0].ToUpper() == "CERT")
                        {
                            if ((strMesg[0].ToUpper() == "IMG" && ImgResponse) || (strMesg[0].ToUpper() == "VID" && VidResponse))
                                _Reply.MessageFile = GetMediaDetail(strMesg, from);
                            else if (strMesg[0].ToUpper() == "CERT" && CertResponse)
                            {
                                // SendCertRequest returns null when it has no ready image, and the
                                // empty reply is kept in that case.
                                _Reply = SendCertRequest(strMesg[1], from, "") ?? _Reply;
                                _Reply.Requsted_Token = con_token;
                            }
                        }
                    }
                    else if (strMesg.Length >= 3)
                    {
                        if (strMesg[0].ToUpper() == "CAL" && CalResponse)
                        {
                            #region CAL

                            // The command word itself, "CAL", goes into the list as well. It is
                            // normally left unread and so ends up in Others, which is why
                            // GetCalDetail strips "CAL" from that text.
                            List<ArgsValues> args = new List<ArgsValues>();
                            for (int i = 0; i < strMesg.Length; i++)
                            {
                                args.Add(new ArgsValues()
                                {
                                    Name = strMesg[i].ToUpper(),
                                    isRead = false
                                });
                            }

                            Arguments aa = new Arguments();
                            // Extraction order matters because each matched token is marked read
                            // and cannot match a later type. Propotion is taken before Size, so a
                            // token such as "3EX" that starts with a digit is not grabbed as a
                            // weight. Example: "CAL 1.01 D VVS1 25 2", with D and VVS1 as colour
                            // and purity synonyms and no synonym for the numbers, gives Size
                            // "1.01" and Others "CAL|25|2|".
                            aa.Shape = SearchCritearea(ref args, DiaTypes.Shape);
                            aa.Color = GetBetweenValue(COLOR_LIST, SearchCritearea(ref args, DiaTypes.Color));
                            aa.Purity = GetBetweenValue(PURITY_LIST, SearchCritearea(ref args, DiaTypes.Purity));
                            aa.Propotion = SearchCritearea(ref args, DiaTypes.Propotion);
                            aa.Cut = GetBetweenValue(CUT_LIST, SearchCritearea(ref args, DiaTypes.Cut));
                            // Cut, Polish and Symm are all expanded against the same CUT_LIST.
                            aa.Polish = GetBetweenValue(CUT_LIST, SearchCritearea(ref args, DiaTypes.Polish));
                            aa.Symm = GetBetweenValue(CUT_LIST, SearchCritearea(ref args, DiaTypes.Symm));
                            aa.Fls = GetBetweenValue(FLS_LIST, SearchCritearea(ref args, DiaTypes.Fls));
                            aa.Lab = SearchCritearea(ref args, DiaTypes.Lab);
                            aa.Size = SearchCritearea(ref args, DiaTypes.Size);
                            aa.Others = SearchCritearea(ref args, DiaTypes.Others);

                            _Reply.MessageText = GetCalDetail(aa);
                            #endregion
                        }
                        else if (StoneResponse)
                        {
                            List<ArgsValues> args = new List<ArgsValues>();
                            for (int i = 0; i < strMesg.Length; i++)
                            {
                                args.Add(new ArgsValues()
                                {
                                    Name = strMesg[i].ToUpper(),
                                    isRead = false
                                });
                            }

                            Arguments aa = new Arguments();
                            // Shape and Lab are wrapped in single quotes here, which is why
                            // GetStoneDetail compares the shape against the quoted form 'FANCY'.
                            aa.Shape = "'" + SearchCritearea(ref args, DiaTypes.Shape) + "'";
                            aa.Color = GetBetweenValue(COLOR_LIST, SearchCritearea(ref args, DiaTypes.Color));
                            aa.Purity = GetBetweenValue(PURITY_LIST, SearchCritearea(ref args, DiaTypes.Purity));
                            aa.Propotion = SearchCritearea(ref args, DiaTypes.Propotion);
                            aa.Cut = GetBetweenValue(CUT_LIST, SearchCritearea(ref args, DiaTypes.Cut));
                            aa.Polish = GetBetweenValue(CUT_LIST, SearchCritearea(ref args, DiaTypes.Polish));
                            aa.Symm = GetBetweenValue(CUT_LIST, SearchCritearea(ref args, DiaTypes.Symm));
                            aa.Fls = GetBetweenValue(FLS_LIST, SearchCritearea(ref args, DiaTypes.Fls));
                            aa.Lab = "'" + SearchCritearea(ref args, DiaTypes.Lab) + "'";
                            aa.Size = SearchCritearea(ref args, DiaTypes.Size);
                            aa.Others = SearchCritearea(ref args, DiaTypes.Others);

                            // Colour and purity must both be present before a stone search runs.
                            if (string.IsNullOrEmpty(aa.Shape) || string.IsNullOrEmpty(aa.Color) || string.IsNullOrEmpty(aa.Purity))
                            {
                                _Reply.MessageText = "Invalid Message";
                            }
                            else
                            {
                                _Reply = GetStoneDetail(aa);
                                _Reply.Requsted_Token = con_token;
                            }
                        }
                    }
                }

                return _Reply;
            }
            catch (Exception ex)
            {
                _Reply.MessageText = "Error : " + ex.Message;
                return _Reply;
            }
        }

        /// <summary>
        /// Any failure to query or convert the count counts as within the limit and returns true.
        /// </summary>
        private bool IsInLimit(string from)
        {
            try
            {
                if (Convert.ToByte(Sql.GetData("SELECT ISNULL(SUM(CNT),0) FROM MSG_COUNT WHERE CONTACT_ID = '" + from.Replace("'", "''") + "'")) > 50)
                {
                    return false;
                }
                return true;
            }
            catch
            {
                return true;
            }
        }

        /// <summary>
        /// TryParse leaves zero for null, empty or non-numeric text, so non-numeric input returns
        /// 0.
        /// </summary>
        private int GetNumber(string Value)
        {
            try
            {
                int _Value = 0;
                int.TryParse(Value, out _Value);
                return _Value;
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Lists stock with STATUS 2 from the earliest TRANS_DATE among such rows. It joins each
        /// row's carat band and shape description, and sorts by shape, band (largest first), carat
        /// (largest first) and then the grade sort numbers.
        /// </summary>
        public MessageReply GetNewArrivals(bool getPhoto = true)
        {
            MessageReply _Reply = new MessageReply();
            try
            {
                string SQLQuary = "SELECT STK.*, DBO.GET_CPSF(STK.CUT,STK.POLISH,STK.SYMM, STK.FLS) AS VCPSF, SHP.DESCRIPTION VSHAPE FROM STOCK STK " +
                    " INNER JOIN POINTER_MAS PM ON STK.CTS BETWEEN PM.FROM_WEIGHT AND PM.TO_WEIGHT AND PM.TYPE IS NULL " +
                    " INNER JOIN CATEGORY_MAS SHP ON SHP.CATEGORY = STK.SHAPE AND SHP.TYPE = 'SHAPE' " +
                    " WHERE STK.STATUS = 2 AND STK.TRANS_DATE = (SELECT MIN(TRANS_DATE) FROM STOCK WHERE STATUS=2 ) ORDER BY SHAPE_NO,POINTER_NO DESC,CTS DESC,COLOR_NO,PURITY_NO,FLS_NO,CUT_NO,POLISH_NO,SYMM_NO";


                DataTable tbl = Sql.GetData(SQLQuary);

                if (tbl != null && tbl.Rows.Count > 0)
                {
                    string Packets = string.Empty;
                    for (int i = 0; i < tbl.Rows.Count; i++)
                    {
                        // Each stone takes two lines: "PACKET LAB-REPORT", then carat to two
                        // decimals (1.5 prints "1.50"), shape, colour, purity, the CPSF text and
                        // "DISC%". An empty DISC_PER adds nothing. A STAGE of "S" appends "SOLD"
                        // right after the percent sign with no space. A dashed separator goes
                        // between stones but not after the last one.
                        Packets += Convert.ToString(tbl.Rows[i]["PACKET_NO"]) + " " +
                                   Convert.ToString(tbl.Rows[i]["LAB"]) + "-" +
                                   Convert.ToString(tbl.Rows[i]["REPORT_NO"]) + Environment.NewLine +
                                   string.Format("{0:0.00}", Convert.ToDouble(tbl.Rows[i]["CTS"])) + " " +
                                   Convert.ToString(tbl.Rows[i]["VSHAPE"]) + " " +
                                   Convert.ToString(tbl.Rows[i]["COLOR"]) + " " +
                                   Convert.ToString(tbl.Rows[i]["PURITY"]) + " " +
                                   Convert.ToString(tbl.Rows[i]["VCPSF"]) + " " +
                                   (string.IsNullOrEmpty(Convert.ToString(tbl.Rows[i]["DISC_PER"])) ? "" : Convert.ToString(tbl.Rows[i]["DISC_PER"]) + "%") +
                                  (Convert.ToString(tbl.Rows[i]["STAGE"]).ToUpper() == "S" ? "SOLD" : "") +
                                  (i < tbl.Rows.Count - 1 ? Environment.NewLine + "------------------------" + Environment.NewLine : "");
                    }

                    // The fixed announcement text is appended after the stone list whenever at
                    // least one row exists.
                    _Reply.MessageText = Packets + Environment.NewLine + "Dear Sir" + Environment.NewLine + "We feel great pleasure to inform you that Rallerex Diamonds is announcing an " +
                        "extra incentive to its clients. On ourwebsite we will add new stones on everyday basis and" +
                        "if any client confirm any stone on website using there user id then they will get " +
                        "extra benefit of 0.50 % on total amount.This extra benefit is only for blind confirmation of New Arrival stones.";
                    if (getPhoto)
                    {
                        string DataName = "Cert_" + DateTime.Now.ToString("dd_MM_yyyy") + "_" + (new Random().Next(1, 100000));
                        tbl.TableName = DataName;
                    }
                    return _Reply;
                }
                else
                {
                    _Reply.MessageText = "Detail not found.";
                    return _Reply;
                }
            }
            catch
            {
                _Reply.MessageText = "Detail not found.";
                return _Reply;
            }
        }

        /// <summary>
        /// Exact, case-sensitive comparison of the sender id against the in-memory admin list. No
        /// database lookup is made, and a null list gives false through the catch.
        /// </summary>
        private bool isAdminContact(string from)
        {
            try
            {
                for (int i = 0; i < Admin_Contact.Count; i++)
                {
                    if (Admin_Contact[i].CONTACT_ID == from)
                    {
                        return true;
                    }
                }
                return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Adds the number found in an admin's "ADD ..." message. Example: "ADD +12 (345) 678-9012"
        /// becomes "123456789012", which is 12 characters and passes the length check. Only the
        /// in-memory Contacts list is checked for duplicates. The returned Tag carries the stored
        /// number, and any exception returns null instead of a reply.
        /// </summary>
        private MessageReply AddContact(string Number, string AdminPhNo)
        {
            MessageReply _Reply = new MessageReply();

            try
            {

                string _Number = TrimNumber(Number);

                if (_Number.Length < 12)
                {
                    _Reply.MessageText = "Number is not valid.";
                    return _Reply;
                }

                if (!RegisteredContact(_Number, false))
                {
                    // P_SEQ_NO records the adding admin's SEQ_NO from GetAdminID. The in-memory
                    // list is updated right after, so later checks on this instance see the new
                    // contact without a reload.
                    Sql.ExecuteQuary("INSERT INTO CONTACT_MAS (LOGIN_SEQ,CONTACT_ID,P_SEQ_NO) VALUES(" + UserSEQ + ",'" + _Number.Replace("'", "''") + "'," + GetAdminID(AdminPhNo) + ")");

                    Contacts.Add(new ContactUser()
                    {
                        CONTACT_ID = _Number
                    });

                    _Reply.MessageText = _Number + " is added successfully.";
                    _Reply.Tag = _Number;
                    return _Reply;
                }
                else
                {
                    _Reply.MessageText = _Number + " is already exists.";
                    return _Reply;
                }
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Deletes every CONTACT_MAS row with the given number, but only when the in-memory list
        /// already holds that number. Only the first matching in-memory entry is removed. Any
        /// exception returns an empty string.
        /// </summary>
        private string RemoveNumber(string Number)
        {
            try
            {
                string _Number = TrimNumber(Number);

                if (RegisteredContact(_Number, false))
                {
                    string SQLQuary = "DELETE FROM CONTACT_MAS WHERE CONTACT_ID = '" + _Number.Replace("'", "''") + "'";
                    Sql.ExecuteQuary(SQLQuary);

                    FindAndRemoveContact(_Number);

                    return _Number + " is deleted successfully.";
                }
                else
                {
                    return _Number + " is not exists.";
                }
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Upper-cases the text and then strips the words ADD and DEL wherever they appear, along
        /// with '+', spaces, non-breaking spaces, hyphens and parentheses. Letters other than those
        /// words stay. A null input makes ToUpper throw, and the catch returns the input as it was.
        /// </summary>
        private string TrimNumber(string number)
        {
            try
            {
                string NUM = number.ToUpper()
                            .Replace("ADD", "")
                            .Replace("DEL", "")
                            .Replace("+", "")
                            .Replace(" ", "")
                            .Replace("\u00A0", "")
                            .Replace("-", "")
                            .Replace("(", "")
                            .Replace(")", "").Trim();


                NUM = Reverse(NUM);
                NUM = NUM.Substring(0, NUM.Length);
                NUM = Reverse(NUM);
                return NUM;
            }
            catch
            {
                return number;
            }
        }

        /// <summary>
        /// Reverses the characters. A null input returns null through the catch.
        /// </summary>
        private string Reverse(string num)
        {
            try
            {
                char[] charArray = num.ToCharArray();
                Array.Reverse(charArray);
                return new string(charArray);
            }
            catch
            {
                return num;
            }
        }

        /// <summary>
        /// Removes only the first entry whose CONTACT_ID equals the number exactly; the break stops
        /// the loop straight after, so no index shifting follows the removal.
        /// </summary>
        public void FindAndRemoveContact(string number)
        {
            try
            {
                for (int i = 0; i < Contacts.Count; i++)
                {
                    if (Contacts[i].CONTACT_ID == number)
                    {
                        Contacts.Remove(Contacts[i]);
                        break;
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Maps an admin's contact id to that admin's SEQ_NO. Its only caller runs after
        /// isAdminContact has already passed, so the fallback values appear only if the list
        /// changes in between.
        /// </summary>
        private int GetAdminID(string Number)
        {
            try
            {
                for (int i = 0; i < Admin_Contact.Count; i++)
                {
                    if (Admin_Contact[i].CONTACT_ID == Number)
                    {
                        return Admin_Contact[i].SEQ_NO;
                    }
                }
                return 0; //For Global
            }
            catch
            {
                return -1; //Not registered
            }

        }

        /// <summary>
        /// Exact match against the in-memory contact list. Admins are counted only when checkAdmin
        /// is true, and every caller in this class passes false.
        /// </summary>
        private bool RegisteredContact(string Number, bool checkAdmin = false)
        {
            try
            {
                for (int i = 0; i < Contacts.Count; i++)
                {
                    if (Contacts[i].CONTACT_ID == Number)
                    {
                        return true;
                    }
                }

                if (checkAdmin)
                {
                    return isAdminContact(Number);
                }
                return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Builds SQL filter text from the parsed criteria. A size such as "1.49-1.00" is reordered
        /// into 1.00 to 1.49. A single size such as "1.2" is widened to the tblPointer band that
        /// contains it, and "Weight is mandatory." is returned when no band contains it. A null
        /// Size throws on Contains, and the catch appends "Stone is not available.".
        /// </summary>
        private MessageReply GetStoneDetail(Arguments Args)
        {
            MessageReply _Reply = new MessageReply();
            try
            {
                decimal frmWeight = 0;
                decimal toWeight = 0;
                decimal szWeight = 0;
                if (Args.Size.Contains("-"))
                {
                    string[] szArr = Args.Size.Split(new string[] { "-" }, StringSplitOptions.RemoveEmptyEntries);
                    frmWeight = Convert.ToDecimal(szArr[0]);
                    toWeight = Convert.ToDecimal(szArr[1]);

                    if (frmWeight > toWeight)
                    {
                        frmWeight = Convert.ToDecimal(szArr[1]);
                        toWeight = Convert.ToDecimal(szArr[0]);
                    }

                }
                else
                {
                    szWeight = Convert.ToDecimal(Args.Size);

                    // The weight is written as a literal into a DataTable filter expression, and
                    // only the first matching band is used.
                    DataRow[] Rows = tblPointer.Select(szWeight + " >= FROM_WEIGHT AND " + szWeight + " <= TO_WEIGHT");
                    if (Rows.Length > 0)
                    {
                        frmWeight = Convert.ToDecimal(Rows[0]["FROM_WEIGHT"]);
                        toWeight = Convert.ToDecimal(Rows[0]["TO_WEIGHT"]);
                    }
                    else
                    {
                        _Reply.MessageText = "Weight is mandatory.";
                        return _Reply;
                    }
                }

                string DESC = "";
                // The shape 'FANCY' means every shape except BR. Any other shape becomes an
                // equality test against the quoted shape.
                if (Args.Shape == "'FANCY'")
                {
                    DESC = "SHAPE <> ''BR''";
                }
                else
                {
                    DESC = "SHAPE = " + Args.Shape;
                }

                // A proportion shortcut replaces whatever cut, polish and symmetry lists the user
                // gave with fixed grades.
                if (Args.Propotion == "3EX")
                {
                    Args.Cut = "''EX''"; Args.Polish = "''EX''"; Args.Symm = "''EX''";
                }
                else if (Args.Propotion == "XXV")
                {
                    Args.Cut = "'EX'"; Args.Polish = "'EX'"; Args.Symm = "'VG'";
                }
                else if (Args.Propotion == "XVV")
                {
                    Args.Cut = "''EX''"; Args.Polish = "''VG''"; Args.Symm = "''VG''";
                }
                else if (Args.Propotion == "VVV")
                {
                    Args.Cut = "''VG''"; Args.Polish = "''VG''"; Args.Symm = "''VG''";
                }

                // Carat band, shape, colour and purity are always included. Every other filter is
                // added only when its value is non-empty, and a lab of just "''" (an empty lab
                // after quoting) is left out.
                string Params = "AND CTS BETWEEN " + frmWeight + " AND " + toWeight + " AND " +
                                      DESC + " AND COLOR IN (" + Args.Color + ") " +
                                      "AND PURITY IN (" + Args.Purity + ") " +
                                      (string.IsNullOrEmpty(Args.Propotion) ? "" : " AND PROPORTION = '" + Args.Propotion + "'") +
                                      (string.IsNullOrEmpty(Args.Cut) ? "" : " AND CUT IN (" + Args.Cut + ")") +
                                      (string.IsNullOrEmpty(Args.Polish) ? "" : " AND POLISH IN (" + Args.Polish + ")") +
                                      (string.IsNullOrEmpty(Args.Symm) ? "" : " AND SYMM IN (" + Args.Symm + ")") +
                                      (string.IsNullOrEmpty(Args.Fls) ? "" : " AND FLS IN (" + Args.Fls + ")") +
                                      (string.IsNullOrEmpty(Args.Lab) || Args.Lab == "''" ? "" : " AND LAB IN (" + Args.Lab + ")");

                _Reply.MessageText = Params;
                return _Reply;
            }
            catch
            {
                _Reply.MessageText += "Stone is not available.";
                return _Reply;
            }
        }

        /// <summary>
        /// Looks up one packet, with any '@' removed from the input, joined to its shape
        /// description. Rows that are available (STAGE not "S" and STATUS "1") become a detail
        /// card. Rows that are not available fall back to GetStoneDetail, searched with the row's
        /// own grades. No matching row returns "Packet detail not found.", and an exception returns
        /// null, which ParseDemand passes on as empty text.
        /// </summary>
        private string GetPacketDetail(string packet)
        {
            try
            {
                // The DNA column is UserSettings.DnaLink with the packet number appended. The
                // GROUP column joins the inclusion and eye-clean fields into one line, and is null
                // whenever one of them is null.
                string strSQL = "SELECT  S.PACKET_NO,ISNULL(S.STAGE,'') STAGE,C.DESCRIPTION,SHAPE,COLOR,PURITY,ISNULL(LTRIM(CTS),'') CTS,ISNULL(LTRIM(CUT),'') CUT,ISNULL(LTRIM(POLISH),'')POLISH,ISNULL(LTRIM(SYMM),'')SYMM,ISNULL(LTRIM(FLS),'')FLS,ISNULL(LTRIM(LAB),'')LAB,S.STATUS," +
                    "ISNULL(C.DESCRIPTION,'')+' '+ISNULL(LTRIM(S.CTS),'')+' '+ISNULL(S.COLOR,'') +' '+ISNULL(S.PURITY,'')+' '+ISNULL(S.CUT,'')+' '+ISNULL(S.POLISH,'')+' '+ISNULL(S.SYMM,'')+' '+ISNULL(S.FLS,'')  +' '+ISNULL(S.SHADE,'')+' '+ISNULL(S.LAB,'') AS 'DET',  " +
                    "S.RATE,S.DISC_PER,S.NET_RATE,S.NET_VALUE,ROUND((1-(S.NET_VALUE * (100-2)/100)/S.VALUE)*100,2) AS 'FINAL_DISC',   " +
                    "(S.NET_VALUE * (100-2)/100) / S.CTS AS 'FINAL_RATE' ,S.NET_VALUE * (100-2)/100 AS 'FINAL_VALUE'  " +
                    ", '" + UserSettings.DnaLink + "' + S.PACKET_NO  AS 'DNA',REPORT_NO,'' + CENTER_NATTS  +','+SIDE_NATTS+','+CENTER_FEATHER+','+SIDE_FEATHER+',EC:'+EYE_CLEAN+' | HA:'+HA AS 'GROUP'," +
                    "VALUE,Location  " +
                    "FROM STOCK S  " +
                    "INNER JOIN CATEGORY_MAS C ON S.SHAPE = C.CATEGORY  " +
                    "WHERE S.PACKET_NO = '" + packet.Replace("@", "").Replace("'", "''") + "'  " +
                    "AND C.TYPE = 'SHAPE' ";

                DataTable _Data = Sql.GetData(strSQL);
                string _Text = string.Empty;
                if (_Data != null && _Data.Rows.Count > 0)
                {
                    for (int i = 0; i < _Data.Rows.Count; i++)
                    {
                        if (Convert.ToString(_Data.Rows[i]["STAGE"]).ToUpper() != "S" && Convert.ToString(_Data.Rows[i]["STATUS"]).ToUpper() == "1")
                        {
                            _Text += "Packet      : " + Convert.ToString(_Data.Rows[i]["PACKET_NO"]) + Environment.NewLine +
                            "Report No     : " + Convert.ToString(_Data.Rows[i]["REPORT_NO"]) + Environment.NewLine +
                            "Stage        : " + Convert.ToString(_Data.Rows[i]["STAGE"]) + Environment.NewLine +
                            Convert.ToString(_Data.Rows[i]["DET"]) + Environment.NewLine +
                             (string.IsNullOrEmpty(Convert.ToString(_Data.Rows[i]["GROUP"])) ? "" : Convert.ToString(_Data.Rows[i]["GROUP"]) + Environment.NewLine) +
                            "Rap          : " + Convert.ToString(_Data.Rows[i]["RATE"]) + Environment.NewLine +
                            "Disc %      : " + Convert.ToString(_Data.Rows[i]["DISC_PER"]) + Environment.NewLine +
                            "Net Rate   : " + Convert.ToString(_Data.Rows[i]["NET_RATE"]) + Environment.NewLine +
                            "Net Value  : " + Convert.ToString(_Data.Rows[i]["NET_VALUE"]) + Environment.NewLine ;
                              // The final figures use ADD_LESS from the settings and appear only
                              // when it is positive. Example: NET_VALUE 10000, VALUE 12000, CTS
                              // 1.25 and ADD_LESS 2 give Final Value 10000*98/100 = 9800, Final
                              // Rate 9800/1.25 = 7840, and Final Disc round((1 - 9800/12000)*100,
                              // 2) = 18.33.
                              if(UserSettings.ADD_LESS > 0 )
                              {
                             _Text+=    "Final Disc  : " + Convert.ToString(Math.Round((1 - Convert.ToDecimal(_Data.Rows[i]["NET_VALUE"]) * (100 - UserSettings.ADD_LESS) / 100 / Convert.ToDecimal(_Data.Rows[i]["VALUE"])) * 100, 2)) + Environment.NewLine +
                            "Final Rate  : " + Convert.ToString(Convert.ToDecimal(_Data.Rows[i]["NET_VALUE"]) * (100 - UserSettings.ADD_LESS) / 100 / Convert.ToDecimal(_Data.Rows[i]["CTS"])) + Environment.NewLine +
                            "Final Value : " + Convert.ToString(Convert.ToDecimal(_Data.Rows[i]["NET_VALUE"]) * (100 - UserSettings.ADD_LESS) / 100) + Environment.NewLine;
                              }
                            // Location is shown only when SHOW_LOCATION is set. A line break is
                            // added between rows but not after the last one.
                            _Text+= "DNA        : " + Convert.ToString(_Data.Rows[i]["DNA"]) + (UserSettings.SHOW_LOCATION ? Environment.NewLine + "Location   : " + Convert.ToString(_Data.Rows[i]["Location"]) : "") +
                            (i < _Data.Rows.Count - 1 ? Environment.NewLine : "");
                        }
                        else
                        {
                            // The row's CTS is passed as a single size, so GetStoneDetail searches
                            // the whole pointer band around it. Every grade is wrapped in single
                            // quotes, the same form that ParseDemand builds.
                            string CataName = Convert.ToString(_Data.Rows[i]["CTS"]);
                            string Shape = "'" + Convert.ToString(_Data.Rows[i]["DESCRIPTION"]) + "'";
                            string Color = "'" + Convert.ToString(_Data.Rows[i]["COLOR"]) + "'";
                            string Puri = "'" + Convert.ToString(_Data.Rows[i]["PURITY"]) + "'";
                            string Cut = "'" + Convert.ToString(_Data.Rows[i]["CUT"]) + "'";
                            string Pol = "'" + Convert.ToString(_Data.Rows[i]["POLISH"]) + "'";
                            string Sym = "'" + Convert.ToString(_Data.Rows[i]["SYMM"]) + "'";
                            string Fls = "'" + Convert.ToString(_Data.Rows[i]["FLS"]) + "'";
                            string Lab = "'" + Convert.ToString(_Data.Rows[i]["LAB"]) + "'";
                            MessageReply _tempReply = GetStoneDetail(new Arguments()
                            {
                                Size = CataName,
                                Shape = Shape,
                                Color = Color,
                                Purity = Puri,
                                Cut = Cut,
                                Polish = Pol,
                                Symm = Sym,
                                Fls = Fls,
                                Lab = Lab
                            });

                            // When the returned reply has no Tag, the method returns "Packet
                            // detail not found." at once and drops any text already built for
                            // earlier rows.
                            if (_tempReply.Tag != null)
                            {
                                decimal parsed = 0;
                                decimal.TryParse(Convert.ToString(_Data.Rows[i]["CTS"]), out parsed);
                                _Text += Convert.ToString(_Data.Rows[i]["PACKET_NO"]) + "(" + parsed.ToString("N2") + ") is not available,we have " + _tempReply.Tag.ToString() + " alternative stone as below." + Environment.NewLine + "-----------------------------" + Environment.NewLine + _tempReply.MessageText;
                            }
                            else
                            {
                                return "Packet detail not found.";
                            }
                        }
                    }
                    return _Text;
                }
                else
                {
                    return "Packet detail not found.";
                }
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Wraps a local file as a one-entry JPEG media reply. It returns null when the file is
        /// missing or cannot be read.
        /// </summary>
        private MediaFile GetMediaFile(string Path)
        {
            try
            {
                if (File.Exists(Path))
                {
                    MediaFile aa = new MediaFile();
                    List<byte[]> arr = new List<byte[]>();
                    arr.Add(File.ReadAllBytes(Path));
                    aa.FileData = arr;
                    aa.FileFormat = FileTypes.JpgImage;
                    return aa;
                }

                return null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Resolves the requested packet or report number to a packet number and a caption through
        /// GetImgPacketDetail. IMG downloads up to four images, in the fixed order arrow, real,
        /// heart, asset scope, from the templates that are set (the packet fills {0}). Each image
        /// is captioned, and failed downloads are skipped, so the list can be empty. VID downloads
        /// one file with no caption and leaves FileData unset when that fails.
        /// </summary>
        private MediaFile GetMediaDetail(string[] strMedia, string from)
        {
            MediaFile _Reply = new MediaFile();
            try
            {
                string getPacket = "";
                List<byte[]> arr = new List<byte[]>();
                string PName = GetImgPacketDetail(strMedia[1], out getPacket);

                if (strMedia[0].ToUpper() == "IMG")
                {

                    byte[] bt = null;
                    byte[] bt1 = null;
                    byte[] bt2 = null;
                    byte[] bt3 = null;
                    if (!string.IsNullOrEmpty(UserSettings.ARROW_IMAGES))
                        bt = GetWebData(string.Format(UserSettings.ARROW_IMAGES, getPacket), PName);
                    if (!string.IsNullOrEmpty(UserSettings.REAL_IMAGES))
                        bt1 = GetWebData(string.Format(UserSettings.REAL_IMAGES, getPacket), PName);
                    if (!string.IsNullOrEmpty(UserSettings.HEART_IMAGES))
                        bt2 = GetWebData(string.Format(UserSettings.HEART_IMAGES, getPacket), PName);
                    if (!string.IsNullOrEmpty(UserSettings.ASSET_SCOPE_IMAGES))
                        bt3 = GetWebData(string.Format(UserSettings.ASSET_SCOPE_IMAGES, getPacket), PName);

                    if (bt != null)
                    {
                        arr.Add(bt);
                    }

                    if (bt1 != null)
                    {
                        arr.Add(bt1);
                    }

                    if (bt2 != null)
                    {
                        arr.Add(bt2);
                    }

                    if (bt3 != null)
                    {
                        arr.Add(bt3);
                    }


                    _Reply.FileData = arr;
                    _Reply.FileFormat = FileTypes.JpgImage;
                    return _Reply;
                }
                else if (strMedia[0].ToUpper() == "VID")
                {
                    byte[] bt = GetWebData(string.Format(UserSettings.VIDOE_PATH, getPacket), "");
                    if (bt != null)
                    {
                        _Reply.FileData = new List<byte[]>() { bt };
                        _Reply.FileFormat = FileTypes.VideoMov;
                    }
                    return _Reply;
                }
                else
                {
                    return null;
                }
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Downloads the URL's bytes; any network or image failure returns null. When
        /// PACKET_DETAIL_ON_IMAGE is on and a caption is given, the caption is drawn at (2,2) in
        /// 44-pixel bold Verdana and the picture is encoded again as JPEG. The pixel at (1,1) picks
        /// the text colour: pure black or (1,1,1) gives white text, and any other colour gives
        /// black. Images smaller than 2x2 make GetPixel throw, which also returns null.
        /// </summary>
        private byte[] GetWebData(string filePath, string packet = "")
        {
            try
            {
                WebClient wClient = new WebClient();
                byte[] bt = null;
                bt = wClient.DownloadData(filePath);
                wClient.Dispose();

                // The certificate and video calls pass no caption, so their bytes are returned
                // exactly as downloaded.
                if (UserSettings.PACKET_DETAIL_ON_IMAGE && bt != null && !string.IsNullOrEmpty(packet))
                {
                    System.Drawing.Image image = System.Drawing.Image.FromStream(new MemoryStream(bt));
                    System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(new MemoryStream(bt));
                    System.Drawing.Color pixelColor = bitmap.GetPixel(1, 1);
                    Brush BackColor = Brushes.Blue;
                    if (pixelColor == System.Drawing.Color.FromArgb(255, 1, 1, 1))
                    {
                        BackColor = Brushes.White;
                    }
                    else if (pixelColor == System.Drawing.Color.FromArgb(255, 0, 0, 0))
                    {
                        BackColor = Brushes.White;
                    }
                    else
                    {
                        BackColor = Brushes.Black;
                    }

                    System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(image);
                    graphics.DrawString(packet, new Font("Verdana", 44, FontStyle.Bold, GraphicsUnit.Pixel), BackColor, new PointF(2, 2));
                    graphics.Save();


                    MemoryStream ms = new MemoryStream();
                    image.Save(ms, ImageFormat.Jpeg);
                    bt = ms.ToArray();

                    image.Dispose();
                    image = null;
                    graphics.Dispose();
                    graphics = null;
                    ms.Dispose();
                    ms = null;
                    bitmap.Dispose();
                }
                return bt;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Finds stock by packet or report number and uses the first row only. It returns a caption
        /// "REPORT CTS SHAPE COLOR PURITY CUT POLISH SYMM FLS LAB" and puts that row's packet
        /// number in Getpacket. When nothing matches, or on an error, Getpacket is the input and
        /// the caption is empty.
        /// </summary>
        private string GetImgPacketDetail(string packet, out string Getpacket)
        {
            try
            {
                string _Det = string.Empty;
                DataTable dtbl = Sql.GetData("SELECT * FROM STOCK WHERE PACKET_NO = '" + packet.Replace("'", "''") + "' OR REPORT_NO = '" + packet.Replace("'", "''") + "'");
                if (dtbl != null && dtbl.Rows.Count > 0)
                {
                    List<ArgsValues> arglist = new List<ArgsValues>();
                    arglist.Add(new ArgsValues()
                    {
                        Name = Convert.ToString(dtbl.Rows[0]["SHAPE"]),
                        isRead = false
                    });

                    // The stock shape code is turned into a parameter through the synonym table,
                    // with its quotes stripped, so ROUND comes back as BR. A code with no synonym
                    // gives an empty shape.
                    string DESC = SearchCritearea(ref arglist, DiaTypes.Shape).Replace("'", "");
                    string CataName = "";
                    if (!string.IsNullOrEmpty(Convert.ToString(dtbl.Rows[0]["CTS"])))
                    {
                        // Carat is shown to two decimals, and "0" is shown when CTS is empty.
                        CataName = Convert.ToDecimal(dtbl.Rows[0]["CTS"]).ToString("N2");
                    }
                    else
                    {
                        CataName = "0";
                    }

                    _Det = Convert.ToString(dtbl.Rows[0]["REPORT_NO"]) ?? "";
                    _Det += " " + CataName;
                    _Det += " " + DESC;
                    _Det += " " + Convert.ToString(dtbl.Rows[0]["COLOR"]);
                    _Det += " " + Convert.ToString(dtbl.Rows[0]["PURITY"]);
                    _Det += " " + Convert.ToString(dtbl.Rows[0]["CUT"]);
                    _Det += " " + Convert.ToString(dtbl.Rows[0]["POLISH"]);
                    _Det += " " + Convert.ToString(dtbl.Rows[0]["SYMM"]);
                    _Det += " " + Convert.ToString(dtbl.Rows[0]["FLS"]);
                    _Det += " " + Convert.ToString(dtbl.Rows[0]["LAB"]);
                    Getpacket = Convert.ToString(dtbl.Rows[0]["PACKET_NO"]);
                    return _Det;
                }
                else
                {
                    Getpacket = packet;
                    return _Det;
                }
            }
            catch
            {
                Getpacket = packet;
                return "";
            }

        }

        /// <summary>
        /// Returns a cached certificate image for a report when one exists. Without
        /// DnyCheckReportNoForDB, the number must match available stock (STATUS 1, not sold) from
        /// the given lab, and the lab defaults to GIA. When no image is cached, the certificate is
        /// downloaded from CertLink (formatted with the resolved report number), saved as a PDF,
        /// and null is returned.
        /// </summary>
        private MessageReply SendCertRequest(string Report_No, string from, string lab)
        {
            try
            {
                string Rpt_No = "";
                if (string.IsNullOrEmpty(lab))
                {
                    lab = "GIA";
                }
                if (DnyCheckReportNoForDB)
                {
                    Rpt_No = Report_No;
                }
                else
                {
                    DataTable dtbl = Sql.GetData("SELECT REPORT_NO,CTS FROM STOCK WHERE (PACKET_NO = '" + Report_No.Replace("'", "''") + "' OR REPORT_NO = '" + Report_No.Replace("'", "''") + "' ) AND STATUS = 1 AND STAGE <> 'S' AND LAB = '" + lab.Replace("'", "''") + "'");
                    if (dtbl != null && dtbl.Rows.Count > 0)
                    {
                        Rpt_No = Convert.ToString(dtbl.Rows[0]["REPORT_NO"]);
                        Convert.ToDecimal(dtbl.Rows[0]["CTS"]);
                    }
                }

                if (!string.IsNullOrEmpty(Rpt_No))
                {
                    // The number typed by the user, not the resolved one, becomes the file name,
                    // so a number containing invalid file-name characters or any directory part is
                    // turned away with null here.
                    if (Report_No.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || Path.GetFileName(Report_No) != Report_No)
                    {
                        return null;
                    }

                    string PdfPath = string.Empty;
                    string ImgPath = string.Empty;

                    if (!Directory.Exists(PdfPath))
                    {
                        Directory.CreateDirectory(PdfPath);
                    }

                    if (!Directory.Exists(ImgPath))
                    {
                        Directory.CreateDirectory(ImgPath);
                    }

                    string PdfLink = Path.Combine(PdfPath, Report_No + ".pdf");


                    string ImgLink = "";
                    if (isServer)
                    {
                        // The server looks for a .jpg image and other hosts look for a .png.
                        ImgLink = Path.Combine(ImgPath, Report_No + ".jpg");
                    }
                    else
                    {
                        ImgLink = Path.Combine(ImgPath, Report_No + ".png");
                    }

                    if (File.Exists(ImgLink))
                    {

                        MessageReply _RPY = new MessageReply() { MessageFile = new MediaFile() };
                        _RPY.MessageFile.FileData = new List<byte[]> { File.ReadAllBytes(ImgLink) };
                        _RPY.MessageFile.FileFormat = FileTypes.PngImage;
                        // Tag carries the image path that was sent.
                        _RPY.Tag = ImgLink;
                        return _RPY;
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(UserSettings.CertLink))
                        {
                            byte[] bt = GetWebData(string.Format(UserSettings.CertLink, Rpt_No));

                            if (bt != null)
                            {
                                File.WriteAllBytes(PdfLink, bt);
                            }
                        }

                        return null;
                    }
                }
                else
                {
                    return null;
                }
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// It is used for search parameter
        /// </summary>
        public string SearchCritearea(ref List<ArgsValues> strMsg, DiaTypes type)
        {
            try
            {
                string _ReturnValue = string.Empty;
                string _IndexValue = string.Empty;
                if (type == DiaTypes.Size)
                {
                    for (int j = 0; j < strMsg.Count; j++)
                    {
                        if (!strMsg[j].isRead)
                        {
                            if (strMsg[j].Name.Contains(".") || char.IsNumber(strMsg[j].Name[0]))
                            {
                                strMsg[j].isRead = true;
                                return strMsg[j].Name;
                            }
                        }
                    }
                }
                else if (type == DiaTypes.Others)
                {
                    for (int j = 0; j < strMsg.Count; j++)
                    {
                        if (!strMsg[j].isRead)
                        {
                            _ReturnValue += strMsg[j].Name + "|";
                        }
                    }
                    return _ReturnValue;
                }
                else
                {
                    for (int j = 0; j < strMsg.Count; j++)
                    {
                        for (int i = 0; i < PARAMS_LIST.Count; i++)
                        {
                            if (!strMsg[j].isRead && PARAMS_LIST[i].Type == type)
                            {
                                if (strMsg[j].Name.Contains("-") || strMsg[j].Name.Contains(","))
                                {
                                    _IndexValue = strMsg[j].Name.Split(new string[] { "-", "," }, StringSplitOptions.RemoveEmptyEntries)[0];
                                }
                                else
                                {
                                    _IndexValue = strMsg[j].Name;
                                }

                                if (PARAMS_LIST[i].Value.ToUpper() == _IndexValue.ToUpper())
                                {
                                    strMsg[j].isRead = true;
                                    // For the enum member with value zero, the matched parameter
                                    // is returned as it stands, except that ROUND becomes the
                                    // quoted "'BR'" used in SQL text.
                                    if ((int)type == 0)
                                    {
                                        if (PARAMS_LIST[i].Parameter == "ROUND")
                                        {
                                            return "'BR'";
                                        }
                                        else
                                        {
                                            return PARAMS_LIST[i].Parameter;
                                        }
                                    }
                                    else
                                    {
                                        // A range or list token is translated part by part, and
                                        // the parts are joined again with '-' if the token
                                        // contained one, otherwise with ','. For example, with
                                        // synonyms A→X and B→Y, "A-B" returns "X-Y" and "A,B"
                                        // returns "X,Y". Parts with no synonym are dropped, and
                                        // the trailing separator is cut off.
                                        if (strMsg[j].Name.Contains("-") || strMsg[j].Name.Contains(","))
                                        {
                                            _IndexValue = string.Empty;
                                            string[] _ar = strMsg[j].Name.Split(new string[] { "-", "," }, StringSplitOptions.RemoveEmptyEntries);
                                            for (int _Arr = 0; _Arr < _ar.Length; _Arr++)
                                            {
                                                for (int y = 0; y < PARAMS_LIST.Count; y++)
                                                {
                                                    if (PARAMS_LIST[y].Type == PARAMS_LIST[i].Type && PARAMS_LIST[y].Value.ToUpper() == _ar[_Arr].ToUpper())
                                                    {
                                                        _IndexValue += PARAMS_LIST[y].Parameter + (strMsg[j].Name.Contains("-") ? "-" : ",");
                                                    }
                                                }
                                            }
                                            _IndexValue = _IndexValue.Substring(0, _IndexValue.Length - 1);
                                        }
                                        else
                                        {
                                            return PARAMS_LIST[i].Parameter;
                                        }
                                        return _IndexValue.ToUpper();
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                return "";
            }
            return "";
        }

        /// <summary>
        /// Loads the grade lists, synonyms and Q&amp;A table. The grade lists and the shared
        /// synonym list are cleared only when their query returns rows, so an empty table keeps
        /// whatever was already there. A repeated SORT_NO within one grade, or a PARA_TYPE that
        /// Enum.Parse cannot read as a DiaTypes name, throws out of the constructor.
        /// </summary>
        private void FillSynoTables()
        {
            DataTable dat = Sql.GetData("SELECT * FROM PARA_MAS");
            if (dat != null && dat.Rows.Count > 0)
            {
                COLOR_LIST.Clear();
                PURITY_LIST.Clear();
                CUT_LIST.Clear();
                FLS_LIST.Clear();
                for (int i = 0; i < dat.Rows.Count; i++)
                {
                    // PARA_NAME is compared without regard to case against the enum member names
                    // Color, Purity, Cut and Fls. Rows for any other name are ignored.
                    if (Convert.ToString(dat.Rows[i]["PARA_NAME"]).ToUpper() == Convert.ToString(DiaTypes.Color).ToUpper())
                    {
                        COLOR_LIST.Add(Convert.ToInt32(dat.Rows[i]["SORT_NO"]), Convert.ToString(dat.Rows[i]["PARA_VALUE"]));
                    }
                    else if (Convert.ToString(dat.Rows[i]["PARA_NAME"]).ToUpper() == Convert.ToString(DiaTypes.Purity).ToUpper())
                    {
                        PURITY_LIST.Add(Convert.ToInt32(dat.Rows[i]["SORT_NO"]), Convert.ToString(dat.Rows[i]["PARA_VALUE"]));
                    }
                    else if (Convert.ToString(dat.Rows[i]["PARA_NAME"]).ToUpper() == Convert.ToString(DiaTypes.Cut).ToUpper())
                    {
                        CUT_LIST.Add(Convert.ToInt32(dat.Rows[i]["SORT_NO"]), Convert.ToString(dat.Rows[i]["PARA_VALUE"]));
                    }
                    else if (Convert.ToString(dat.Rows[i]["PARA_NAME"]).ToUpper() == Convert.ToString(DiaTypes.Fls).ToUpper())
                    {
                        FLS_LIST.Add(Convert.ToInt32(dat.Rows[i]["SORT_NO"]), Convert.ToString(dat.Rows[i]["PARA_VALUE"]));
                    }
                }
            }

            dat = Sql.GetData("SELECT * FROM PARA_SYNONYM");
            if (dat != null && dat.Rows.Count > 0)
            {
                PARAMS_LIST.Clear();
                DiaTypes _Type = DiaTypes.Others;
                for (int i = 0; i < dat.Rows.Count; i++)
                {
                    _Type = (DiaTypes)Enum.Parse(typeof(DiaTypes), Convert.ToString(dat.Rows[i]["PARA_TYPE"]));
                    PARAMS_LIST.Add(new Params(_Type, Convert.ToString(dat.Rows[i]["PARA_NAME"]), Convert.ToString(dat.Rows[i]["PARA_VALUE"])));
                }
            }

            // A failed Q&A load is ignored, and tblQA keeps its previous table.
            try
            {
                tblQA = Sql.GetData("SELECT * FROM QA_MAS");
            }
            catch
            {
            }
        }

        /// <summary>
        /// Expands a grade value into a quoted list with every quote doubled. "D,F" becomes
        /// "''D'',''F''" without checking the list. "E" becomes "''E''" when E is in the list. A
        /// range "D-F" over the order D,E,F,G becomes "''D'',''E'',''F''". Empty input comes back
        /// unchanged.
        /// </summary>
        public string GetBetweenValue(Dictionary<int, string> dic, string val)
        {
            try
            {
                if (string.IsNullOrEmpty(val))
                {
                    return val;
                }
                string Returnvalue = string.Empty;
                if (val.Contains(","))
                {
                    val = "''" + val.Replace(",", "'',''") + "''";
                    return val;
                }

                string from = "";
                string to = "";
                if (!val.Contains("-") && !val.Contains(","))
                {
                    from = val;
                    to = val;
                }
                else
                {
                    // Only range ends are upper-cased. A range with a single part, such as "D-",
                    // makes index 1 throw, and the catch returns the input.
                    from = val.Split(new string[] { "-" }, StringSplitOptions.RemoveEmptyEntries)[0].ToUpper();
                    to = val.Split(new string[] { "-" }, StringSplitOptions.RemoveEmptyEntries)[1].ToUpper();
                }

                // Output starts at the first value equal to "from" and ends at "to". An unknown
                // "from" returns an empty string. A "to" that is missing or comes earlier runs to
                // the end of the list and leaves a trailing comma.
                bool isFound = false;
                foreach (KeyValuePair<int, string> _itm in dic)
                {
                    if (!isFound && _itm.Value == from)
                    {
                        isFound = true;
                    }
                    if (isFound)
                    {
                        Returnvalue += "''" + _itm.Value + "'',";
                        if (_itm.Value == to)
                        {
                            Returnvalue = Returnvalue.Substring(0, Returnvalue.Length - 1);
                            break;
                        }
                    }
                }
                return Returnvalue;
            }
            catch
            {
                return val;
            }
        }


        /// <summary>
        /// Calculator with two modes. Without colour and purity, Size is used as the starting
        /// price. With grades, the latest RAPAPORT rate for the carat band, colour, purity and
        /// shape (BR or PS) is used. The first percentage is a discount and each later one a
        /// further "less"; each step is rounded with Math.Round, which rounds exact halves to the
        /// even number. Percentages that are not numeric are skipped without output.
        /// </summary>
        private string GetCalDetail(Arguments args)
        {
            string _ReplyData;
            try
            {
                #region variables
                decimal RApP = 0;
                string CalVal = string.Empty;
                #endregion

                #region Others
                if (string.IsNullOrEmpty(args.Color) && string.IsNullOrEmpty(args.Purity))
                {
                    CalVal += "Rap              : " + Convert.ToString(args.Size);
                    RApP = Convert.ToDecimal(args.Size);
                    // Element 0 is normally the leftover "CAL", so the loop starts at 1. Example:
                    // "CAL 8000 25 2" with no synonyms for the numbers gives Rap 8000, then
                    // 8000*0.75 = 6000, then 6000*0.98 = 5880, and Final Disc (1 - 5880/8000)*100
                    // = 26.50.
                    string[] _ar = args.Others.Split(new string[] { " ", "|" }, StringSplitOptions.RemoveEmptyEntries);
                    if (_ar.Length > 0)
                    {
                        CalVal += Environment.NewLine;
                        for (int i = 1; i < _ar.Length; i++)
                        {
                            try
                            {
                                if (i == 1)
                                {
                                    CalVal += "Disc (" + _ar[i] + "%) : " + (RApP = Math.Round(RApP * ((100 - Convert.ToDecimal(_ar[i])) / 100))) + Environment.NewLine;
                                }
                                else
                                {
                                    CalVal += "Less (" + _ar[i] + "%)   : " + (RApP = Math.Round(RApP * ((100 - Convert.ToDecimal(_ar[i])) / 100))) + Environment.NewLine;
                                }
                            }
                            catch
                            {
                            }
                        }
                        CalVal += "Final Disc  : " + Math.Round((1 - (RApP / Convert.ToDecimal(args.Size))) * 100, 2) + Environment.NewLine;
                        CalVal += "Final Amt   : " + (RApP * Convert.ToDecimal(args.Size));
                    }

                    _ReplyData = CalVal;
                    return _ReplyData;
                }
                #endregion

                decimal sizeValue;
                if (!decimal.TryParse(args.Size, out sizeValue))
                {
                    return "Detail not found.";
                }

                // The doubled quotes from GetBetweenValue are halved here, so "''D''" becomes 'D'.
                // Any shape other than "'BR'" is looked up as PS.
                DataTable dtbl = Sql.GetData("SELECT CASE WHEN SHAPE='BR' THEN 'ROUND' WHEN SHAPE = 'PS' THEN 'FANCY' ELSE '-' END AS SHAPE,COLOR,PURITY,RATE " +
                                             "FROM RAPAPORT WHERE " + args.Size + " BETWEEN FROM_WEIGHT AND TO_WEIGHT AND COLOR = " + args.Color.Replace("''", "'") + " AND PURITY = " + args.Purity.Replace("''", "'") + " AND SHAPE = '" + (args.Shape == "'BR'" ? "BR" : "PS") + "'" +
                                              " AND TRANS_DATE = (SELECT MAX(TRANS_DATE) FROM RAPAPORT) ");


                // Removing "CAL" leaves only the percentages, e.g. "CAL|25|2|" gives ["25", "2"].
                // The same discount chain runs again for each RATE row returned.
                string[] strMsg = args.Others.Replace("CAL", "").Split(new string[] { "|" }, StringSplitOptions.RemoveEmptyEntries);
                if (dtbl != null && dtbl.Rows.Count > 0)
                {
                    RApP = 0;
                    // The header line repeats the inputs, with the percentages shown as "25% 2%".
                    CalVal += Convert.ToDecimal(args.Size) + " " + args.Shape + " " + args.Color.Replace("'", "") + " " + args.Purity.Replace("'", "") + " " + args.Others.Replace("CAL|", "").Replace("|", "% ").Trim() + Environment.NewLine;
                    CalVal += "----------------------------" + Environment.NewLine;

                    for (int i = 0; i < dtbl.Rows.Count; i++)
                    {
                        if (i > 0)
                        {
                            CalVal += "----------------------------" + Environment.NewLine;
                        }
                        CalVal += "Rap              : " + Convert.ToString(dtbl.Rows[i]["RATE"]);
                        RApP = Convert.ToDecimal(dtbl.Rows[i]["RATE"]);
                        if (strMsg.Length > 0)
                        {
                            CalVal += Environment.NewLine;
                            for (int j = 0; j < strMsg.Length; j++)
                            {
                                try
                                {
                                    if (j == 0)
                                    {
                                        CalVal += "Disc (" + strMsg[j] + "%) : " + (RApP = Math.Round(RApP * ((100 - Convert.ToDecimal(strMsg[j])) / 100))) + Environment.NewLine;
                                    }
                                    else
                                    {
                                        CalVal += "Less (" + strMsg[j] + "%)   : " + (RApP = Math.Round(RApP * ((100 - Convert.ToDecimal(strMsg[j])) / 100))) + Environment.NewLine;
                                    }
                                }
                                catch
                                {
                                }
                            }
                            // Final Disc compares the discounted price with that row's original
                            // RATE. With RATE 10000 and 25 then 2, the chain gives 7500 then 7350,
                            // and Final Disc is 26.50.
                            CalVal += "Final Disc  : " + Math.Round((1 - (RApP / Convert.ToDecimal(dtbl.Rows[i]["RATE"]))) * 100, 2) + Environment.NewLine;
                            CalVal += "Final Amt   : " + (RApP * Convert.ToDecimal(args.Size));
                        }
                    }
                    _ReplyData = CalVal;
                    return _ReplyData;

                }
                else
                {
                    _ReplyData = "Detail not found.";
                    return _ReplyData;
                }
            }
            catch
            {
                _ReplyData = "Detail not found.";
                return _ReplyData;
            }
        }

        /// <summary>
        /// Looks up the whole raw message as an exact QUESTION match in the loaded Q&amp;A table.
        /// Quotes are doubled to fit the filter expression syntax. It returns the first ANSWER, or
        /// null when there is no table, no match or an error, and null lets ParseDemand go on
        /// parsing.
        /// </summary>
        private string GetQAMessage(string mesg)
        {
            try
            {
                if (tblQA != null && tblQA.Rows.Count > 0)
                {
                    DataRow[] drr = tblQA.Select("QUESTION = '" + mesg.Replace("'", "''") + "'");
                    if (drr.Length > 0)
                    {
                        return Convert.ToString(drr[0]["ANSWER"]);
                    }
                    return null;
                }
                return null;
            }
            catch
            {
                return null;
            }
        }

        private MediaFile GetReportA()
        {
            try
            {
                // Lists the active contacts, most-used first, with their last message and last
                // active time.
                DataTable dtbl = Sql.GetData("SELECT [APP_NAME]," +
                    "CONTACT_ID AS [Contact Number],ISNULL(CONTACT_NAME,'') AS [Contact Name],REQ_TIME AS [Last Active Time]," +
                    "ISNULL(USED_TIMES,0) AS [Total Message],[MESSAGE] AS [Last Message] FROM ACTIVE_CONTACTS ORDER BY USED_TIMES DESC");
                return new MediaFile();
            }
            catch
            {
                return null;
            }
        }

        private MediaFile GetReportB()
        {
            try
            {
                // Today's message log joined to contacts and apps, newest first. REPLY is Yes when
                // REP_TIME is set. Casting DATEDIFF(D,0,...) to a datetime cuts both sides to
                // midnight, and the server time is shifted by ADD_MINUTES first. With ADD_MINUTES
                // 330 at a server time of 20:00, the shifted day is already the next calendar day.
                string QUARY = @"SELECT C.APP_NAME AS [APP_NAME],A.CONTACT_ID,A.CONTACT_NAME,B.REQ_TIME,MESSAGE,CASE WHEN (REP_TIME) IS NULL THEN 'No' ELSE 'Yes' END AS REPLY FROM CONTACT_MAS A " +
                      "INNER JOIN MSG_LOG B ON  A.CONTACT_ID = B.CONTACT_ID " +
                      "INNER JOIN APP_MAS C ON B.APP_SEQ = C.SEQ_NO " +
                      "WHERE CAST(DATEDIFF(D,0,B.REQ_TIME) AS DATETIME) = CAST(DATEDIFF(D,0,dateadd(minute," + UserSettings.ADD_MINUTES + ",getdate())) AS DATETIME) " +
                      "ORDER BY B.SEQ_NO DESC";
                DataTable dtbl = Sql.GetData(QUARY);
                return new MediaFile();
            }
            catch
            {
                return null;
            }
        }

        #region Hold And UnHold
        /// <summary>
        /// Hold Stone for Certain Time
        /// </summary>
        private string HoldStone(string number, string packet, string HoldType, string HoldDuration, string Comment)
        {
            try
            {
                if (!string.IsNullOrEmpty(UserSettings.HOLD_PATH))
                {
                    WebClient wClient = new WebClient();
                    string responce = wClient.DownloadString(string.Format(UserSettings.HOLD_PATH, number, packet, HoldType, HoldDuration, Comment));


                    RootObject responcemsg = JsonConvert.DeserializeObject<RootObject>(responce);
                    if (responcemsg != null && responcemsg.WhHoldStoneResult.Count > 0)
                    {
                        responce = string.Empty;
                        for (int i = 0; i < responcemsg.WhHoldStoneResult.Count; i++)
                        {
                            responce += responcemsg.WhHoldStoneResult[i].HoldStoneMsg;
                            // Only results that carry both a hold and an unhold time get the
                            // packet card and a HOLD_PACKET row. A time that cannot be parsed is
                            // stored as DateTime.MinValue.
                            if (responcemsg.WhHoldStoneResult[i].Hold_Time != null && responcemsg.WhHoldStoneResult[i].UNHold_Time != null)
                            {
                                responce += Environment.NewLine + "-------------------------------";
                                responce += Environment.NewLine + GetPacketDetail(packet);
                                #region Not functable
                                DateTime Hldate;
                                DateTime Unhldate;
                                DateTime.TryParse(responcemsg.WhHoldStoneResult[i].Hold_Time, out Hldate);
                                DateTime.TryParse(responcemsg.WhHoldStoneResult[i].UNHold_Time, out Unhldate);
                                Sql.ExecuteQuary("INSERT INTO HOLD_PACKET(PACKET_NO,HOLD_TIME,UNHOLD_TIME,CONTACT_ID,APP_SEQ)"
                                + "VALUES('" + packet.Replace("'", "''") + "','" + Hldate.ToString("yyyy-MM-dd HH:mm:ss") + "','" + Unhldate.ToString("yyyy-MM-dd HH:mm:ss") + "','" + number.Replace("'", "''") + "'," + Convert.ToInt32(Device) + ")");
                                #endregion
                            }
                        }
                        return responce;
                    }
                    return "";
                }
                return string.Empty;
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// UnHold Stone
        /// </summary>
        public MessageReply UnholdStone(string number, string packet)
        {
            MessageReply _MsgReply = new MessageReply();
            _MsgReply.MessageText = null;
            try
            {
                if (!string.IsNullOrEmpty(UserSettings.UNHOLD_PATH))
                {
                    WebClient wClient = new WebClient();
                    string responce = wClient.DownloadString(string.Format(UserSettings.UNHOLD_PATH, number, packet));


                    RootObject responcemsg = JsonConvert.DeserializeObject<RootObject>(responce);
                    if (responcemsg != null && responcemsg.WhUnHoldStoneResult.Count > 0)
                    {
                        if (responcemsg.WhUnHoldStoneResult[0].Hold_Status)
                        {
                            // On a successful unhold, every HOLD_PACKET row for this contact and
                            // packet is deleted. The OUTPUT clause yields
                            // "SEQ_NO|CONTACT_ID|PACKET_NO" for the deleted rows, and the value of
                            // ExecuteMyScalar is stored as text in Tag.
                            string sqlQuary = "DELETE FROM HOLD_PACKET OUTPUT LTRIM(DELETED.SEQ_NO) + '|' + DELETED.CONTACT_ID + '|' + DELETED.PACKET_NO WHERE CONTACT_ID = '" + number.Replace("'", "''") + "' AND PACKET_NO = '" + packet.Replace("'", "''") + "'";
                            _MsgReply.MessageText = responcemsg.WhUnHoldStoneResult[0].HoldStoneMsg;
                            _MsgReply.Tag = Convert.ToString(Sql.ExecuteMyScalar(sqlQuary));
                            return _MsgReply;
                        }
                        _MsgReply.MessageText = responcemsg.WhUnHoldStoneResult[0].HoldStoneMsg;
                        return _MsgReply;
                    }
                    return _MsgReply;
                }
                return _MsgReply;
            }
            catch
            {
                return _MsgReply;
            }
        }
        #endregion

        #region Confirm Stone Process
        /// <summary>
        /// Request to Confirm Stone
        /// </summary>
        public string RequestConfirmStone(string number, string packet)
        {
            try
            {
                if (!string.IsNullOrEmpty(UserSettings.CONF_PATH))
                {
                    WebClient wClient = new WebClient();
                    string responce = wClient.DownloadString(string.Format(UserSettings.CONF_PATH, number, packet));


                    RootObject responcemsg = JsonConvert.DeserializeObject<RootObject>(responce);
                    if (responcemsg != null && responcemsg.WhCheckStoneForBuyResult.Count > 0)
                    {
                        if (responcemsg.WhCheckStoneForBuyResult[0].Confirm_Status)
                        {
                            AddConfStone(number, packet, responcemsg.WhCheckStoneForBuyResult[0].ConfirmSeq);

                            return GetPacketDetail(packet) + Environment.NewLine + "-------------------------------" +
                           Environment.NewLine + "Pls type our company name and comments in below format to confirm stone." +
                           Environment.NewLine + "@<CompanyName> @<Comments>";
                        }
                        else
                        {
                            return responcemsg.WhCheckStoneForBuyResult[0].ConfirmStoneMsg;
                        }
                    }
                    return "";
                }
                return "";
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Confirm the Stone with Company Name and Comments.
        /// </summary>
        public string ConfirmStone(string from, string[] args)
        {
            for (int i = 0; i < CONF_LIST.Count; i++)
            {
                if (CONF_LIST[i].CONTACT_ID == from)
                {
                    WebClient wClient = new WebClient();
                    string responce = wClient.DownloadString(string.Format(UserSettings.CONF_OK_PATH, from, CONF_LIST[i].PACKET_NO, Uri.EscapeDataString(args[0]), Uri.EscapeDataString(args[1]), CONF_LIST[i].SEQ_NO));

                    RootObject responcemsg = JsonConvert.DeserializeObject<RootObject>(responce);
                    if (responcemsg != null && responcemsg.WhConfirmStoneResult.Count > 0)
                    {
                        RemoveConfStone(from, CONF_LIST[i].PACKET_NO, CONF_LIST[i].SEQ_NO);
                        return responcemsg.WhConfirmStoneResult[0].ConfirmStoneMsg;
                    }
                }
            }
            return "";
        }

        /// <summary>
        /// It is removie Confirmation of Stone
        /// </summary>
        public void RemoveConfirmStone(string from)
        {
            for (int i = 0; i < CONF_LIST.Count; i++)
            {
                if (CONF_LIST[i].CONTACT_ID == from)
                {
                    CONF_LIST.Remove(CONF_LIST[i]);
                    break;
                }
            }
        }

        /// <summary>
        /// It is a time out, for Confirm
        /// </summary>
        private void AddConfStone(string number, string packet, string SEQ)
        {
            try
            {
                bool isTin = false;
                for (int i = 0; i < CONF_LIST.Count; i++)
                {
                    if (CONF_LIST[i].CONTACT_ID == number && CONF_LIST[i].PACKET_NO == packet)
                    {
                        isTin = true;
                        break;
                    }
                }

                if (!isTin)
                {
                    CONF_LIST.Add(new Conf_Sone(number, packet, SEQ));
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// This method remove the Stone Confrim request
        /// </summary>
        private void RemoveConfStone(string number, string packet, string SEQ)
        {
            try
            {
                for (int i = 0; i < CONF_LIST.Count; i++)
                {
                    if (CONF_LIST[i].CONTACT_ID == number && CONF_LIST[i].PACKET_NO == packet && CONF_LIST[i].SEQ_NO == SEQ)
                    {
                        CONF_LIST.Remove(CONF_LIST[i]);
                        break;
                    }
                }
            }
            catch
            {

            }
        }

        #endregion
        #region Refresh
        /// <summary>
        /// Refresh the Contact List of Above
        /// </summary>
        public void RefreshContact(List<ContactUser> cont)
        {
            try
            {
                Contacts.Clear();
                Contacts = cont;
            }
            catch
            {

            }
        }
        #endregion
        #endregion

    }
}
