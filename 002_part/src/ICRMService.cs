/*
 * Declares the operations CRMService serves over HTTP. Every operation is a POST whose JSON body
 * is an object with one member per parameter, named exactly as the parameter, and every result is
 * written back as JSON. No UriTemplate is given, so each operation is reached at the service
 * address followed by its method name. Renaming a method or a parameter therefore changes what
 * clients must send.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;
using MainWebsite;
using MainWebsite.CloudService;
using static System.ServiceModel.Web.WebMessageBodyStyle;
using static System.ServiceModel.Web.WebMessageFormat;

// WCF REST contract (JSON over POST) of CRMService (CRMService.cs).
[ServiceContract]
public interface ICRMService
{
    /// <summary>
    /// DoWork takes no parameters and returns void, so a call needs no members in its body and gets
    /// an empty response body back.
    /// </summary>
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    void DoWork();
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    CRMLoginData Login(string UserName, string Password);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    void Track_User_Activity(string Token, string ActionType, string LogDetail);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    List<CRM_DEMAND> GetDemand(string Token);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    PARTY_DET GetPartyDetails(string PartySeq);
    /// <summary>
    /// Contactjson is a string, so structured contact data must be sent as one escaped JSON string
    /// value inside the outer body, for example {"PartySeq":"12","Contactjson":"{\"k\":1}"}. The
    /// implementation receives the inner text unparsed.
    /// </summary>
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string UpdContact(string PartySeq, string Contactjson);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string UpdPrimarySalesman(string PartySeq, string ContactSeq, string SalesmanSeq);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string UpdTrySalesman(string PartySeq, string ContactSeq, string SalesmanSeq, string TrySalesmanSeq,string TryValidDate);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    STOCK_LIST GetStoneDetails(string WhereCondi);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string GetFullStockNew(string dxlcode, string WhereCondi);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    SalesReportList GetSalesReport(string CURR_DATE, string TYPE, string COUNTRY, string SALESMAN_SEQ);
    /// <summary>
    /// The dates and the NAME_LIST, SELLER_LIST and COUNTRY_LIST filters all arrive as plain
    /// strings. The contract does no date parsing or list splitting, so their format is set
    /// entirely by the implementation.
    /// </summary>
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    SALE_DET_REPORT_LIST SaleDetReport(string FROM_DATE, string TO_DATE, string NAME_LIST, string SELLER_LIST, string COUNTRY_LIST);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    SalesReportSummaryList GetSalesReportSummary(string CURR_DATE, string TYPE, string COUNTRY, string SALESMAN_SEQ);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    IsExistingCustomer GetIsExistingClient(string CURR_DATE, string SearchText, string Token);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    List_SALE_FOR_CRM GetSaleForCrm(string SALESMAN_DXL_SEQ, string FromDate, string ToDate);
}
