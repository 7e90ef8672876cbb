/*
 * Declares four operations, each a POST whose JSON body is one object holding a member per
 * parameter, matched by the parameter's name. The reply is the bare JSON result, not wrapped in an
 * object.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;
using MainWebsite;
using MainWebsite.CloudService;
using static System.ServiceModel.Web.WebMessageBodyStyle;
using static System.ServiceModel.Web.WebMessageFormat;

// WCF REST contract (JSON over POST) of PurchaseData (PurchaseData.svc.cs).
[ServiceContract]
public interface IPurchaseData
{
    /// <summary>
    /// DoWork takes and returns nothing; under WebHttpJsonBehavior its reply carries no body.
    /// </summary>
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    void DoWork();
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    CRMLoginData Login(string UserName, string Password);
    /// <summary>
    /// The dates are plain strings, so their format is set by the implementation, not by this
    /// contract.
    /// </summary>
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    string GetPurchaseData(string Token, string FromDate, string ToDate);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    void Track_User_Activity(string Token, string ActionType, string LogDetail);
}
