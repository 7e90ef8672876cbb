/*
 * Declares the operations FineRestService serves over HTTP as JSON. Each operation is a POST whose
 * body is a JSON object with one member per parameter, matched to the parameters by exact,
 * case-sensitive name. No UriTemplate is set, so every operation is reached at the service address
 * plus its operation name. Operations that return string send the text back as a single JSON
 * string value, while those returning lists or objects are serialized as JSON arrays and objects.
 * Changing a method name, parameter name or parameter type changes the wire contract that existing
 * clients rely on.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;
using MainWebsite;
using MainWebsite.CloudService;
using MainWebsite.Entity;
using static System.ServiceModel.Web.WebMessageBodyStyle;
using static System.ServiceModel.Web.WebMessageFormat;

// WCF REST contract (JSON over POST) of FineRestService (FineRestService*.cs, FRestService.svc.cs, AppointmentWeb.asmx.cs).
[ServiceContract]
public interface IFineRestService
{
    /// <summary>
    /// The single complex parameter still sits under its own name in the wrapped body, as
    /// {"sfp":{...}}, and its members bind by name onto StockFilterPara. The StockBody result comes
    /// back as a JSON object. GetFullStock and GetFullStockNew further down also take a
    /// StockFilterPara but return a string instead.
    /// </summary>
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    StockBody GetFullStockList(StockFilterPara sfp);
    /// <summary>
    /// Boolean and bool are the same .NET type, so IsMail and showFinalAmt both expect JSON true or
    /// false. The two member names use different casing styles and must be sent exactly as written
    /// here.
    /// </summary>
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string ExcelExport(string Token, string WhereCondition, string StockType, Boolean IsMail, bool showFinalAmt);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string EmailStock(string Token, string WhereCondition, string StockType, Boolean IsMail, bool showFinalAmt);
    /// <summary>
    /// Email takes the same first three parameters as ExcelExport and EmailStock but none of their
    /// flags, so its body needs only Token, WhereCondition and StockType.
    /// </summary>
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string Email(string Token, string WhereCondition, string StockType);
    /// <summary>
    /// The filter parameter here is WhereCondi, not WhereCondition as in the operations above. A
    /// client that reuses a body built for ExcelExport must rename that member, or the filter
    /// arrives as null.
    /// </summary>
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string EmailAll(string Token, string WhereCondi, string EmailList, string Subject, string Msg, string MailType, string StockType);
    /// <summary>
    /// The C# default values on these optional parameters apply only to code that calls the method
    /// directly. A JSON request that omits a member gets the type's default instead: leaving out
    /// DownloadExcel delivers 0 rather than 1, and leaving out Subject delivers null rather than an
    /// empty string. Clients that want the listed defaults must send them explicitly.
    /// </summary>
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string ShareStock(string Token, string WhereCondi, int DownloadExcel = 1, int DownloadPic = 0, int DownloadCerti = 0, int DownloadVideo = 0, int SendExcel = 0, int SendPic = 0, int SendCerti = 0, int SendVideo = 0, string ToEmailId = "", string Subject = "", string Message = "", string StockType = "", int ShowFinalCalc = 1, string Image_Video_Type = "");
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string TrackDiamond(string Token, string TrackNo);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string TrackDiamondService(string Token, string TrackNo);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    List<string> GetSalesmanList(string Token);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string ChangePassword(string Token, string OldPassword, string NewPassword);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string ForgetPassword(string EmailId);
    /// <summary>
    /// Token is declared int here, while every other operation takes its token as a string, so the
    /// body must carry it as a JSON number, for example {"Token":42}.
    /// </summary>
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string Logout(int Token);
    /// <summary>
    /// GetQuoteList and GetQuoteListNew share one signature but are separate operations with
    /// separate addresses, so one can change without affecting callers of the other.
    /// </summary>
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string GetQuoteList(string Token);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string GetQuoteListNew(string Token);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string UpdateQuoteList(string Token, string Qid, string QResponse);
    /// <summary>
    /// The trailing device parameter is optional in C#. As with every defaulted parameter in this
    /// contract, an omitted member arrives as null, not "".
    /// </summary>
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string UpdateQuoteListNEW(string Token, string Qid, string QResponse, string device = "");
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string ConfirmQuote(string Token, string Qid, string Stone);
    /// <summary>
    /// ConfirmQuote, ConfirmQuoteNEW and ConfirmQuoteDevice build on one another by adding members
    /// at the end. A body written for the shorter form therefore also binds to the longer ones,
    /// with the extra members left null.
    /// </summary>
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string ConfirmQuoteNEW(string Token, string Qid, string Stone, string salesmanname = "", string comment = "");
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string ConfirmQuoteDevice(string Token, string Qid, string Stone, string salesmanname = "", string comment = "", string device = "");
    /// <summary>
    /// QuoteDisc binds from a JSON number such as 12.5. UpdateQuoteDiscount further down takes its
    /// amount as a string instead, so the two operations expect the value in different JSON forms.
    /// </summary>
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string UpdateQuote(string Token, decimal QuoteDisc, string Qid, string Stone);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string RejectQuote(string Token, string Qid, string QResponse);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string RejectQuoteNEW(string Token, string Qid, string QResponse, string device = "");
    /// <summary>
    /// SRNO is an int and must be sent as a JSON number, while PacketNo stays a string.
    /// </summary>
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string DeleteSelectedQuote(string Token, int SRNO, string PacketNo);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string GetQuoteListCust(string Token);
    /// <summary>
    /// Parameter names are the JSON member names, so Packetno and Opration must be sent with
    /// exactly this spelling and casing. Sending PacketNo instead leaves Packetno null.
    /// </summary>
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string Addtocart(string Packetno, string Opration, string Token);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string AddtocartNew(string Packetno, string Opration, string Token);
    /// <summary>
    /// The watch-list operations for all clients take a SalesmanName, while the "my clients" ones
    /// take a Token; the two groups identify the caller through different members.
    /// </summary>
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string GetAllWatchList(string SalesmanName);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string GetMyClientsWatchListNew(string Token);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string GetAllWatchListNew(string SalesmanName);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string GetColumnNames(string ShowName);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string Get_Show_Stone_Report(string ShowName, string SalesPersonCount, string StartIndex, string EndIndex);
    /// <summary>
    /// MasterXML is a string, so the XML travels as one JSON string value. Its quotes must be
    /// escaped as \" inside the body, and the contract passes the XML text through without parsing
    /// it.
    /// </summary>
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string SaveIntoBasket(string MasterXML, string Action);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string Get_Show_Basket_Report(string ShowName, string StartIndex, string EndIndex);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string GetShowSummaryData(string ShowName);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string RemoveFromBasket(string PacketNos);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string ExportShowReportData(string Token, string SelectedPacketNo, string PacketNos);
    /// <summary>
    /// BankRate, BankRate_NEW and BankRate_NEW_1 are separate operations at separate addresses, and
    /// only the last also takes a Token.
    /// </summary>
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string BankRate(string Terms);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string BankRate_NEW(string Terms);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string BankRate_NEW_1(string Terms,string Token);
    /// <summary>
    /// BIDMASTERS is a string, so the BID_MAS data posted here is double-encoded: the outer body is
    /// a JSON object, and BIDMASTERS holds the serialized bid data as text with each inner quote
    /// escaped as \". The parameter here is bidfrom in lower case, while the BID_MAS property is
    /// BidFrom, and each must be sent with its own casing.
    /// </summary>
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string SAVE_BID(string BIDMASTERS, string Bidtype, string Token,string bidfrom);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string Get_BID_Data(string FromDates, string Todates, string Token);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string Get_Stones_Before_BID_List(string PacketNos, string Token);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string BID_DELETE(string packet_no, string Token);
    /// <summary>
    /// PACKET_NO defaults to "" only for C# callers; a body without it passes null.
    /// </summary>
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string LOCK_BLID(string Token, string PACKET_NO = "");
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string Get_Timmer_Time(string Token);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string Get_Timmer_Time_NEW(string Token);
    /// <summary>
    /// SaveSearch takes one string, dte, and no Token, unlike GetSaveSearch and SAVEDSEARCHLIST
    /// beside it.
    /// </summary>
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string SaveSearch(string dte);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    SAVEDSEARCH_RETURN GetSaveSearch(string Token, string SaveName);
    /// <summary>
    /// A List&lt;SAVEDSEARCH&gt; result is written as a JSON array, so an empty list gives [],
    /// while GetSaveSearch returns a single SAVEDSEARCH_RETURN object.
    /// </summary>
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    List<SAVEDSEARCH> SAVEDSEARCHLIST(string Token);
    /// <summary>
    /// Member names are case-sensitive, so this operation needs TOKEN and PACKETNOS in upper case,
    /// unlike the Token used by most operations. PARTY_SEQ and BROKER_SEQ are ints and must arrive
    /// as JSON numbers.
    /// </summary>
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string SaveMemo(string PACKETNOS, string PARTY_NAME, int PARTY_SEQ, string BROKER_NAME, int BROKER_SEQ, string SALESMAN, string STAGE, string MEMO_FROM, string TOKEN);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string PriceCancel(string TOKEN, string PacketNo);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string DashBoradNew(string Token);
    /// <summary>
    /// UserData is a complex UserDataView object nested under the UserData member, and insert is an
    /// int, so the body takes the form {"Token":"t","insert":1,"UserData":{...}}.
    /// </summary>
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string UserRegistration(string Token, int insert, UserDataView UserData);
    /// <summary>
    /// A parameterless operation still uses POST. Its List&lt;string&gt; result goes back as a JSON
    /// array of strings.
    /// </summary>
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    List<string> RegAllDetailList();
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string countryList();
    /// <summary>
    /// StateList and CityList take their ids as ints, while GetCityList below takes a single string
    /// Parameter; these are separate operations.
    /// </summary>
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string StateList(int country);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string CityList(int country, int state);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string CompanyTypeList();
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string ShipAgentList();
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string GetSkypeId(string Token);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string CountStock(string WhereCondi);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string FmTerms(string Token);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string SaveRapnetRemoveStone(string PacketNo, int status, string Token);
    /// <summary>
    /// RemoveUploadData mixes types: HOURS, REMOVEFROMWEBSITE and SEQ_NO must be JSON numbers, and
    /// the other members are strings.
    /// </summary>
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string RemoveUploadData(string Token, string PACKET_NO, int HOURS, string FROMREMOVE, int REMOVEFROMWEBSITE, string COMMENT, int SEQ_NO, string PERFORM);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string GetStoneDetailForRemoveStone(string Token, string TYPEDATA);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string GetPacketDetailForRemove(string Token, string PACKETNO);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string GetFmCost(string Token, string PacketNO, string Brand);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string GetCustomersTempApprove(string Token, string Start, string Stop);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string getCustomerData(string Token, string UserId);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string FillddlUserMaster(string Token);
    /// <summary>
    /// Every setting in updateUserData is a string, including BidAllowed, BuyAllowed and
    /// QuotAllowed, so their values must be sent as quoted text rather than JSON booleans or
    /// numbers.
    /// </summary>
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string updateUserData(string Token, string UserId, string Status, string UserType, string FMTerms, string PermissionFmStock, string SalesMan, string UserGroup, string Terms, string BidAllowed, string BuyAllowed, string QuotAllowed, string Name, string CompanyName, string EMAIL_ID);
    /// <summary>
    /// The uploaded content travels inside the JSON body as the InputBase string, with EXT as a
    /// separate string. The whole content, plus its JSON escaping, must fit within the binding's
    /// message size limit.
    /// </summary>
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string FileUpload(string Token, string InputBase, string EXT);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string GetUserSalesData(string Token, string USERSALESCOMP, string Type);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string GetFM_NoOrReportNo(string Token, string PacketNo);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string SetValueTosessionFromQuote(string Token, string PacketNo);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string GetPoupQouteAttempData(string Token, string PacketNo, string UserID);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string CheckRights(string Token, string Type);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string CheckStageStatus(string Token, string PacketNo);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string GetQuoteAutoRapShow();
    /// <summary>
    /// WhatsAppHold returns one HoldMsg object, while WhHoldStone, WhUnHoldStone and WhConfirmStone
    /// return lists serialized as JSON arrays, so callers must read the two shapes differently.
    /// </summary>
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    HoldMsg WhatsAppHold(string MobNo, string PacketNo, string HoldType, string HoldDuration, string Comments);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    List<HoldMsg> WhHoldStone(string MobNo, string PacketNo, string HoldType, string HoldDuration, string Comments);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    List<HoldMsg> WhUnHoldStone(string MobNo, string PacketNo);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    List<ConfirmMsg> WhConfirmStone(string MobNo, string PacketNo, string CompanyName, string Comments, string ConfirmSeqNo);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string WhRejectConfirmStone(string MobNo, string PacketNo);
    /// <summary>
    /// UserData is written with its full namespace because MainWebsite and MainWebsite.CloudService
    /// are both imported and each declares a UserData, as UserFullDetail's return type shows. An
    /// unqualified name would be ambiguous and would not compile. Login, Login1 and
    /// GetCustomerEmailId return the CloudService type.
    /// </summary>
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    List<MainWebsite.CloudService.UserData> Login(string UserName, string Password);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    List<MainWebsite.CloudService.UserData> Login1(string UserName, string Password,string UDID, string Source);
    /// <summary>
    /// This has the same signature as ICRMService.Track_User_Activity. It returns void, so it sends
    /// back an empty body.
    /// </summary>
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    void Track_User_Activity(string Token, string ActionType, string LogDetail);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    List<MainWebsite.CloudService.UserData> GetCustomerEmailId(string Token, string EmailLike);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    List<MainWebsite.CloudService.DiaPara> DiamondPara(string Type, string Token);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    List<MainWebsite.CloudService.PointerRng> PointerRange(string Token);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    List<MainWebsite.CloudService.ParaWiseSummary> ParaWiseSummary(string Token, string Shape);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    List<MainWebsite.CloudService.ParaWiseStoneCount> ParaWiseStoneCount(string Token, string Shape, string ColorGroup, string PurityGroup, string Pointer);
    /// <summary>
    /// The int result is written as a bare JSON number, not wrapped in an object or a string.
    /// </summary>
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    int TotalOfAvailableStock(string Token);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string RemoveStoneFromList(string Token, string TransId, string StockType);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string RemoveFromHold(string Token, string Packets, string Type);
    /// <summary>
    /// SendMail is a string with a C# default of "true", not a bool, so clients send it as quoted
    /// text. An omitted SendMail arrives as null rather than "true".
    /// </summary>
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string ConfirmTrans(string Token, string PacketNoList, string InstructionBy = "", string Comments = "", string SendMail = "true");
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string ConfirmTrans_New(string PacketNoList, string CompanyName, string BrokerSeq, string ShipDate, string ShipDirect, string CountryName, string CityName, string CourierName, string SourceOfSale, string Terms, string BankRate, string Comments, string IsLess, string LessPer1, string LessPer2, string Token, string SendMail = "true", string BookedFrom = "");
    /// <summary>
    /// ConfirmTrans_New1 inserts BrokerName after BrokerSeq and BillType after Token, then appends
    /// further members. Because wrapped members match by name, a body written for ConfirmTrans_New
    /// also binds here, with the added members null. CustomerId and Salesman_id are strings that
    /// default to "0" only for C# callers.
    /// </summary>
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string ConfirmTrans_New1(string PacketNoList, string CompanyName, string BrokerSeq,string BrokerName, string ShipDate, string ShipDirect, string CountryName, string CityName, string CourierName, string SourceOfSale, string Terms, string BankRate, string Comments, string IsLess, string LessPer1, string LessPer2, string Token, string BillType="", string SendMail = "true", string BookedFrom = "",string CMnumber="",string AssistedSalesman="",string CustomerName="",string CustomerId="0", string Salesman_name = "", string Salesman_id = "0");
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string QuoteTrans(string Token, string PacketNoList, string InstructionBy = "", string Comments = "", string SendMail = "true", string Device = "");
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string HoldDetail(string Token);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string HoldStone(string Token, string Selection, string Hold, string Narration, string HoldType);
    /// <summary>
    /// HoldStoneNEW adds PartyName after HoldStone's parameters, and UnHoldStoneNew adds Type to
    /// UnHoldStone's. Bodies written for the older operations therefore bind to the newer ones,
    /// with the added member null.
    /// </summary>
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string HoldStoneNEW(string Token, string Selection, string Hold, string Narration, string HoldType, string PartyName="");
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string UnHoldStone(string Token, string PacketNo);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string UnHoldStoneNew(string Token, string PacketNo,string Type="");
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string SearchCriteriaCondi(string Message);
    /// <summary>
    /// BrokerId is an int defaulting to 0, while CustomerId and Salesman_id are strings defaulting
    /// to "0". A JSON client must match each type, sending BrokerId as a number and the two ids as
    /// quoted text.
    /// </summary>
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string AddToOffice(string Token, string USER_ID, string SEL_PACKETS, string APPOINT_DATE, string APPOINT_TIME, string SALESMAN, string COMMENT, string Brokername = "", int BrokerId = 0,string ClientName="",string RoomNo="",string AssistedSalesman="", string CustomerName = "", string CustomerId = "0", string Salesman_name = "", string Salesman_id = "0");
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string DashBorad(string Token);
    /// <summary>
    /// GetFullStock, GetFullStockNew and GetFullStockService take the same fully qualified
    /// StockFilterPara and return a string. Their result therefore reaches the client as one JSON
    /// string value rather than a nested object.
    /// </summary>
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string GetFullStock(MainWebsite.CloudService.StockFilterPara sfp);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string GetFullStockNew(MainWebsite.CloudService.StockFilterPara sfp);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string GetFMStock(string Token);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string GetSerachtext(string WhereCond);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string GetFullStockService(MainWebsite.CloudService.StockFilterPara sfp);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string CHECK_EXTRA_DISCOUNT(string Token);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string CHECK_EXTRA_DISCOUNT_NEW(string Token, string PacketNo);
    /// <summary>
    /// This returns MainWebsite.UserData, a different type from the
    /// MainWebsite.CloudService.UserData that Login returns, so the two responses need not share
    /// the same members.
    /// </summary>
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    List<MainWebsite.UserData> UserFullDetail(string Token);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string UserRegistrationNew(string Token, int insert, string EMAIL_ID, string FIRST_NAME, string LAST_NAME, string PASSWORD, int SALESMAN_CODE, string ADDRESS_1, string COUNTRY, string STATE, string CITY, string MOBILENO, string PHONE_NO, string COMPANY_NAME,string PAN_NO="", string GST_NO="", string REGI_FOR="", string SOURCE_OF_REG="");
    /// <summary>
    /// As with ShareStock, the C# defaults of these int flags do not reach JSON callers: an omitted
    /// DownloadExcel or ShowFinalCalc arrives as 0, not 1.
    /// </summary>
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string DownloadImageStock(string Token, string WhereCondi, int DownloadExcel = 1, int RealImage = 0, int HeartImage = 0, int ArrowImage = 0, int PlottingImage = 0, int asset_scope_image = 0, int DownloadCerti = 0, int DownloadVideo = 0, string StockType = "", int ShowFinalCalc = 1, string Image_Video_Type = "");
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string CheckExistingEmail(string EmailId);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string GetNotificationData(string SeqNo, string Token);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string SalePerformaReport(string Token, string PartySeq, string fromdate, string todate, string datatype, string groupby);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string SaveInstruction(string SellerCode, string PacketNo, string Instruction, string Comment);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string GetInstruction(string SellerCode, string PacketNo);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string ClientDirectory(string Token, string ListType, int Status);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string SaveTry(string Token, int SalesManId, string CustomerList,int status);
    /// <summary>
    /// This parameterless SalesReport keeps its method name as both its operation name and its
    /// address.
    /// </summary>
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string SalesReport();
    /// <summary>
    /// Start and End are ints here, while Get_Show_Stone_Report and Get_Show_Basket_Report take
    /// their indexes as strings. Where defaults to "" only for C# callers.
    /// </summary>
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string ShowStoneReport(int Start, int End, string ShowType, string Criteria, string Selection,string Where="");
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string SaveBasket(string PacketNo, string Shape, string Cts, string Color, string Purity, string Cut, string Polish, string Symm, string Fls, string Stage, string SalesmanId, string Action);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string GetAllShowNameList();
    /// <summary>
    /// WCF requires every operation name in a contract to be unique, so this second SalesReport
    /// overload carries Name = "SalesReportByDate"; without it the contract fails to load. The Name
    /// also sets its address, so date-range requests post to SalesReportByDate and the
    /// parameterless form posts to SalesReport.
    /// </summary>
    [OperationContract(Name = "SalesReportByDate"), WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string SalesReport(string FromDate, string ToDate, string salesmanName);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string MyStockInshow(int Start, int End, string ShowTypes, string Token);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string ExportMyStonesShowReportData(string Token,string EmailId, string ShowTypes);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string RemoveStoneMyShowStone(string Token, string PacketNos);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    List<string> DashboardMoreInfo(string Token);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string CheckIsNewArrival(string PacketNo);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string CheckDeviceVersion(string Device, string Version);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    List<NOTEMARQUIES> GetNoteMarquise(string Type);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string GetStoneNotificationCount(string Token);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string CheckStoneLocation(string Packet_no, string fortransaction);
    /// <summary>
    /// The AppointmentInfo object is nested under the ObjApp member, as {"ObjApp":{...}}, and its
    /// members bind by name onto the type's properties.
    /// </summary>
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string BookAppointment(AppointmentInfo ObjApp);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string GetSalesPersonNameList();
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string GetAppointmentList();
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string GetClientList(string Parameter, string Token);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string GetBrokerList(string Parameter);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string GetCityList(string Parameter);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string GetCountryList();
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string GetCourierList();
    /// <summary>
    /// ShowAction is a plain string, so the action is chosen by its text value; the contract itself
    /// fixes no set of allowed values.
    /// </summary>
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string SaveAddToShow(string Token, string PacketNo, string ShowName, string Comments, string ShowAction);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string GetActiveShowName();
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string GetShowList();
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string GetShowListData(string Token, string ShowName, string Start, string Stop);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string SendSelectedStonesInMail(string EmailID, string ShowName, string SelectPacketList);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string SendMySelectedStonesInMail(string EmailID, string ShowName, string Token);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string GetMyShowListData(string Token, string ShowName);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string GetMyQuoteListData(string Token);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string GetMyQuoteListDataNew(string Token);
    /// <summary>
    /// QuoteValue is a string here, while UpdateQuote takes its amount as a decimal. A client
    /// switching between the two operations must switch between quoted text and a JSON number.
    /// </summary>
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string UpdateQuoteDiscount(string Token, string QuoteValue, string Qid, string PacketNo);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string RemoveQuote(string Token, string Qid, string PacketNo);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string GetMyClientQuoteListData(string Token);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string GetMyClientQuoteListDataNew(string Token);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string Get_Stones_Before_Add_WatchList(string PacketNos, string Token);
    /// <summary>
    /// XmlString carries XML inside a JSON string, escaped the same way as MasterXML, and PacketNos
    /// is sent separately alongside it.
    /// </summary>
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string Add_Stones_Watch_List(string XmlString, string Token, string PacketNos);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string GetMyWatchList(string Token);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string RemoveStonesFromWatchList(string Token, string PacketNos);
    /// <summary>
    /// GetMyClientsWatchList and GetMyClientsWatchListNew, like the other pairs with a New variant,
    /// are independent operations that share a signature, each with its own address.
    /// </summary>
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string GetMyClientsWatchList(string Token);
}
