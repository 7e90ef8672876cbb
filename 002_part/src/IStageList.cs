/*
 * Declares four POST operations that take a wrapped JSON object, one member per parameter matched
 * by name, and answer with bare JSON. Its shape follows IPurchaseData, but its login operation is
 * named Token.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;
using MainWebsite;
using MainWebsite.CloudService;
using static System.ServiceModel.Web.WebMessageBodyStyle;
using static System.ServiceModel.Web.WebMessageFormat;

// WCF REST contract (JSON over POST) of StageList (StageList.cs).
[ServiceContract]
public interface IStageList
{
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    void DoWork();
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    CRMLoginData Token(string UserName, string Password);
    /// <summary>
    /// Under WebHttpJsonBehavior, member order in the body does not matter, and a missing member
    /// leaves its string parameter null.
    /// </summary>
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    PacketListArray StockList(string PacketNo, string Token);
    [OperationContract, WebInvoke(Method = "POST", BodyStyle = WrappedRequest, RequestFormat = Json, ResponseFormat = Json)]
    void Track_User_Activity(string Token, string ActionType, string LogDetail);
}
