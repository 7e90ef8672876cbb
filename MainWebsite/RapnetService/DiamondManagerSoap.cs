// The WCF client proxy's missing contract and message types: the DiamondManagerSoap service
// contract, the AuthenticationTicketHeader SOAP header, the request/response message contracts,
// DeleteLotResult and the enums used by the data classes. They were written from the callers in
// this folder (DiamondManagerSoapClient.cs, Reference.cs, Reference.ResultsAndRequests.cs) and ../Rapnet.cs, in the
// style of svcutil output. Enum values are a small plausible set; only ByFieldTypes.StockNum is
// referenced by name, and ResultTypes.Successful matches Rapnet.cs's "SUCCESSFUL" comparison.
namespace MainWebsite.RapnetService {

    /// <summary>
    /// Namespace is the XML namespace of every wrapper, header and body element exchanged through
    /// this contract, and ConfigurationName is the contract name a client endpoint in configuration
    /// must give, so changing either breaks the wire format or the endpoint lookup.
    /// </summary>
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://technet.rapaport.com/", ConfigurationName="RapnetService.DiamondManagerSoap")]
    public interface DiamondManagerSoap {
        /// <summary>
        /// Action must equal the SOAPAction the service expects for this operation, while a
        /// ReplyAction of "*" lets the proxy accept a reply whatever action it carries.
        /// XmlSerializerFormat makes WCF use XmlSerializer, which honours the XmlType, XmlElement
        /// Order and enum naming rules on the types below. SupportFaults makes SOAP faults go
        /// through the same serializer.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://technet.rapaport.com/Login", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        LoginResponse Login(LoginRequest request);
        /// <summary>
        /// The Task-returning method carries the same Action as Login, so WCF describes the pair as
        /// one operation. An edited Action string must be changed on both members of the pair, here
        /// and for every pair below.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://technet.rapaport.com/Login", ReplyAction="*")]
        System.Threading.Tasks.Task<LoginResponse> LoginAsync(LoginRequest request);
        /// <summary>
        /// Its result is typed as UploadLotsPartialResult, the same type UploadLotsPartial returns,
        /// rather than a type of its own.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://technet.rapaport.com/UploadLotsCreateFile", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        UploadLotsCreateFileResponse UploadLotsCreateFile(UploadLotsCreateFileRequest request);
        [System.ServiceModel.OperationContractAttribute(Action="http://technet.rapaport.com/UploadLotsCreateFile", ReplyAction="*")]
        System.Threading.Tasks.Task<UploadLotsCreateFileResponse> UploadLotsCreateFileAsync(UploadLotsCreateFileRequest request);
        /// <summary>
        /// Nothing in this contract, such as a session mode, ties the create, partial and close
        /// operations together, so any calling order among the three is left to callers and the
        /// service.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://technet.rapaport.com/UploadLotsPartial", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        UploadLotsPartialResponse UploadLotsPartial(UploadLotsPartialRequest request);
        [System.ServiceModel.OperationContractAttribute(Action="http://technet.rapaport.com/UploadLotsPartial", ReplyAction="*")]
        System.Threading.Tasks.Task<UploadLotsPartialResponse> UploadLotsPartialAsync(UploadLotsPartialRequest request);
        /// <summary>
        /// Closing answers with UploadLotsResult, the same type as the single-call UploadLots,
        /// whereas create and partial answer with UploadLotsPartialResult.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://technet.rapaport.com/UploadLotsCloseFile", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        UploadLotsCloseFileResponse UploadLotsCloseFile(UploadLotsCloseFileRequest request);
        [System.ServiceModel.OperationContractAttribute(Action="http://technet.rapaport.com/UploadLotsCloseFile", ReplyAction="*")]
        System.Threading.Tasks.Task<UploadLotsCloseFileResponse> UploadLotsCloseFileAsync(UploadLotsCloseFileRequest request);
        /// <summary>
        /// The single-call form takes all of its input as one UploadLotsParameters body member; see
        /// UploadLotsRequest.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://technet.rapaport.com/UploadLots", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        UploadLotsResponse UploadLots(UploadLotsRequest request);
        [System.ServiceModel.OperationContractAttribute(Action="http://technet.rapaport.com/UploadLots", ReplyAction="*")]
        System.Threading.Tasks.Task<UploadLotsResponse> UploadLotsAsync(UploadLotsRequest request);
        /// <summary>
        /// UpdateLot takes one UpdateLotParameters object and answers with an UpdateLotResult, both
        /// as single body members.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://technet.rapaport.com/UpdateLot", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        UpdateLotResponse UpdateLot(UpdateLotRequest request);
        [System.ServiceModel.OperationContractAttribute(Action="http://technet.rapaport.com/UpdateLot", ReplyAction="*")]
        System.Threading.Tasks.Task<UpdateLotResponse> UpdateLotAsync(UpdateLotRequest request);
        /// <summary>
        /// The name is plural, but both the request parameters (DeleteLotParameters) and the reply
        /// (DeleteLotResult) are single objects.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://technet.rapaport.com/DeleteLots", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        DeleteLotsResponse DeleteLots(DeleteLotsRequest request);
        [System.ServiceModel.OperationContractAttribute(Action="http://technet.rapaport.com/DeleteLots", ReplyAction="*")]
        System.Threading.Tasks.Task<DeleteLotsResponse> DeleteLotsAsync(DeleteLotsRequest request);
        /// <summary>
        /// GetLots and the three file-list operations below send only the ticket header and an
        /// empty wrapper element, so the ticket is their only input.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://technet.rapaport.com/GetLots", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        GetLotsResponse GetLots(GetLotsRequest request);
        [System.ServiceModel.OperationContractAttribute(Action="http://technet.rapaport.com/GetLots", ReplyAction="*")]
        System.Threading.Tasks.Task<GetLotsResponse> GetLotsAsync(GetLotsRequest request);
        [System.ServiceModel.OperationContractAttribute(Action="http://technet.rapaport.com/GetCertFileList", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        GetCertFileListResponse GetCertFileList(GetCertFileListRequest request);
        [System.ServiceModel.OperationContractAttribute(Action="http://technet.rapaport.com/GetCertFileList", ReplyAction="*")]
        System.Threading.Tasks.Task<GetCertFileListResponse> GetCertFileListAsync(GetCertFileListRequest request);
        [System.ServiceModel.OperationContractAttribute(Action="http://technet.rapaport.com/Get3DFileList", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Get3DFileListResponse Get3DFileList(Get3DFileListRequest request);
        [System.ServiceModel.OperationContractAttribute(Action="http://technet.rapaport.com/Get3DFileList", ReplyAction="*")]
        System.Threading.Tasks.Task<Get3DFileListResponse> Get3DFileListAsync(Get3DFileListRequest request);
        [System.ServiceModel.OperationContractAttribute(Action="http://technet.rapaport.com/GetImageFileList", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        GetImageFileListResponse GetImageFileList(GetImageFileListRequest request);
        [System.ServiceModel.OperationContractAttribute(Action="http://technet.rapaport.com/GetImageFileList", ReplyAction="*")]
        System.Threading.Tasks.Task<GetImageFileListResponse> GetImageFileListAsync(GetImageFileListRequest request);
        /// <summary>
        /// KeepAlive is the only listing-style operation here that also sends a body, a
        /// KeepAliveParameters object.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://technet.rapaport.com/KeepAlive", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        KeepAliveResponse KeepAlive(KeepAliveRequest request);
        [System.ServiceModel.OperationContractAttribute(Action="http://technet.rapaport.com/KeepAlive", ReplyAction="*")]
        System.Threading.Tasks.Task<KeepAliveResponse> KeepAliveAsync(KeepAliveRequest request);
        /// <summary>
        /// UploadFiles sends a single UploadFilesParameters object and answers with
        /// UploadFilesResult.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://technet.rapaport.com/UploadFiles", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        UploadFilesResponse UploadFiles(UploadFilesRequest request);
        [System.ServiceModel.OperationContractAttribute(Action="http://technet.rapaport.com/UploadFiles", ReplyAction="*")]
        System.Threading.Tasks.Task<UploadFilesResponse> UploadFilesAsync(UploadFilesRequest request);
        /// <summary>
        /// TestService answers with the base ServiceResult itself rather than a subclass, so its
        /// reply carries only what ServiceResult declares.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://technet.rapaport.com/TestService", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        TestServiceResponse TestService(TestServiceRequest request);
        [System.ServiceModel.OperationContractAttribute(Action="http://technet.rapaport.com/TestService", ReplyAction="*")]
        System.Threading.Tasks.Task<TestServiceResponse> TestServiceAsync(TestServiceRequest request);
        /// <summary>
        /// GetUploadStatus and CheckIfLastUploadCompletedSuccessfully both answer with
        /// UploadStatusResult, so callers read one result type for either call.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://technet.rapaport.com/GetUploadStatus", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        GetUploadStatusResponse GetUploadStatus(GetUploadStatusRequest request);
        [System.ServiceModel.OperationContractAttribute(Action="http://technet.rapaport.com/GetUploadStatus", ReplyAction="*")]
        System.Threading.Tasks.Task<GetUploadStatusResponse> GetUploadStatusAsync(GetUploadStatusRequest request);
        [System.ServiceModel.OperationContractAttribute(Action="http://technet.rapaport.com/CheckIfLastUploadCompletedSuccessfully", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        CheckIfLastUploadCompletedSuccessfullyResponse CheckIfLastUploadCompletedSuccessfully(CheckIfLastUploadCompletedSuccessfullyRequest request);
        [System.ServiceModel.OperationContractAttribute(Action="http://technet.rapaport.com/CheckIfLastUploadCompletedSuccessfully", ReplyAction="*")]
        System.Threading.Tasks.Task<CheckIfLastUploadCompletedSuccessfullyResponse> CheckIfLastUploadCompletedSuccessfullyAsync(CheckIfLastUploadCompletedSuccessfullyRequest request);
    }

    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://technet.rapaport.com/")]
    public partial class AuthenticationTicketHeader : object, System.ComponentModel.INotifyPropertyChanged {
        /// <summary>
        /// Backing store for Ticket. It stays null until assigned, and the getter returns whatever
        /// was last set without any check.
        /// </summary>
        private string ticketField;
        /// <summary>
        /// Order=0 fixes Ticket as the first child element of the header. With XmlSerializer, once
        /// one member of a type has an Order, every serialized member must have one, so any field
        /// added here needs its own Order value or serialization fails.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string Ticket {
            get {
                return this.ticketField;
            }
            // The setter raises PropertyChanged on every assignment, even when the new ticket
            // equals the old one.
            set {
                this.ticketField = value;
                // The name is passed as a literal, so renaming the property without changing this
                // string would notify listeners under the old name.
                this.RaisePropertyChanged("Ticket");
            }
        }
        /// <summary>
        /// The event is null until a handler subscribes, which is why RaisePropertyChanged tests it
        /// before invoking.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected void RaisePropertyChanged(string propertyName) {
            // Copying the delegate to a local first means a handler removed on another thread
            // between the null test and the call cannot make the invocation throw
            // NullReferenceException.
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://technet.rapaport.com/")]
    public partial class DeleteLotResult : ServiceResult {
    }

    /// <summary>
    /// None of these enums has XmlEnum attributes, so XmlSerializer writes and reads each member by
    /// its declared name, not by its number. Renaming a member changes the text on the wire, and
    /// receiving a name the enum lacks makes deserialization throw.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://technet.rapaport.com/")]
    public enum ByFieldTypes {
        /// <summary>
        /// Numbers follow declaration order from zero: RapnetLotID is 0, IndexLotID is 1 and
        /// StockNum is 2. So default(ByFieldTypes), and any such field never assigned, is
        /// RapnetLotID.
        /// </summary>
        RapnetLotID,
        IndexLotID,
        StockNum,
    }

    /// <summary>
    /// FileUploadTypes and ImageTypes declare the same three names but are distinct types with
    /// distinct XML type names. A value of one needs a cast to become the other, and the cast maps
    /// by number, which only lines up while both keep this order.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://technet.rapaport.com/")]
    public enum FileUploadTypes {
        Image,
        Certificate,
        ThreeD,
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://technet.rapaport.com/")]
    public enum ResultTypes {
        /// <summary>
        /// Successful is member zero, so a ResultTypes field that is never assigned reads as
        /// Successful.
        /// </summary>
        Successful,
        /// <summary>
        /// Failed is 1. Only these two values exist, so XmlSerializer rejects any other status text
        /// in a reply.
        /// </summary>
        Failed,
    }

    /// <summary>
    /// NotStarted is the zero value, so an unassigned UploadProgressStatus reads as NotStarted, and
    /// InProgress, Completed and Failed are 1, 2 and 3.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://technet.rapaport.com/")]
    public enum UploadProgressStatus {
        NotStarted,
        InProgress,
        Completed,
        Failed,
    }

    /// <summary>
    /// CSV is zero and therefore the default for an unassigned LotListFormatTypes field.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://technet.rapaport.com/")]
    public enum LotListFormatTypes {
        CSV,
        XML,
    }

    /// <summary>
    /// None is zero and the default, with Summary 1 and Full 2.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://technet.rapaport.com/")]
    public enum ReportOptionTypes {
        None,
        Summary,
        Full,
    }

    /// <summary>
    /// Valid is zero, so an unassigned FileUploadResultTypes field reads as Valid.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://technet.rapaport.com/")]
    public enum FileUploadResultTypes {
        Valid,
        Invalid,
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://technet.rapaport.com/")]
    public enum ImageTypes {
        Image,
        Certificate,
        ThreeD,
    }

    /// <summary>
    /// AllLots is zero and the default, so a KeepAliveTypes field left unset selects AllLots.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://technet.rapaport.com/")]
    public enum KeepAliveTypes {
        AllLots,
        ByFieldValueList,
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="LoginResponse", WrapperNamespace="http://technet.rapaport.com/", IsWrapped=true)]
    public partial class LoginResponse {
        /// <summary>
        /// LoginResponse has no body member, so the ticket comes back only as a SOAP header, in the
        /// same AuthenticationTicketHeader type the request contracts below send as their header.
        /// </summary>
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://technet.rapaport.com/")]
        public AuthenticationTicketHeader AuthenticationTicketHeader;
        
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="UploadLotsCreateFile", WrapperNamespace="http://technet.rapaport.com/", IsWrapped=true)]
    public partial class UploadLotsCreateFileRequest {
        /// <summary>
        /// The field name becomes the header element's local name in the given namespace, so
        /// renaming this field on any request contract renames the header element on the wire.
        /// </summary>
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://technet.rapaport.com/")]
        public AuthenticationTicketHeader AuthenticationTicketHeader;
        /// <summary>
        /// IsWrapped=true places body members inside an element named by WrapperName, here
        /// UploadLotsCreateFile. LotList travels as one plain string element, so whatever format
        /// its content has is opaque to the serializer.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://technet.rapaport.com/", Order=0)]
        public string LotList;
        
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="UploadLotsCreateFileResponse", WrapperNamespace="http://technet.rapaport.com/", IsWrapped=true)]
    public partial class UploadLotsCreateFileResponse {
        /// <summary>
        /// The body element takes its name from the field, so the reply must contain
        /// UploadLotsCreateFileResult even though its type is UploadLotsPartialResult.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://technet.rapaport.com/", Order=0)]
        public UploadLotsPartialResult UploadLotsCreateFileResult;
        
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="UploadLotsPartialResponse", WrapperNamespace="http://technet.rapaport.com/", IsWrapped=true)]
    public partial class UploadLotsPartialResponse {
        /// <summary>
        /// The reply is read from an UploadLotsPartialResult element inside the
        /// UploadLotsPartialResponse wrapper.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://technet.rapaport.com/", Order=0)]
        public UploadLotsPartialResult UploadLotsPartialResult;
        
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="UploadLotsCloseFileResponse", WrapperNamespace="http://technet.rapaport.com/", IsWrapped=true)]
    public partial class UploadLotsCloseFileResponse {
        /// <summary>
        /// The element is named UploadLotsCloseFileResult, but its content is deserialized as
        /// UploadLotsResult.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://technet.rapaport.com/", Order=0)]
        public UploadLotsResult UploadLotsCloseFileResult;
        
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="UploadLots", WrapperNamespace="http://technet.rapaport.com/", IsWrapped=true)]
    public partial class UploadLotsRequest {
        /// <summary>
        /// Same header element as every other request, so a ticket taken from LoginResponse can be
        /// assigned here unchanged.
        /// </summary>
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://technet.rapaport.com/")]
        public AuthenticationTicketHeader AuthenticationTicketHeader;
        /// <summary>
        /// All upload input travels in this one Parameters element. With a single body member,
        /// Order=0 is its only position.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://technet.rapaport.com/", Order=0)]
        public UploadLotsParameters Parameters;
        
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="UploadLotsResponse", WrapperNamespace="http://technet.rapaport.com/", IsWrapped=true)]
    public partial class UploadLotsResponse {
        /// <summary>
        /// The element name UploadLotsResult and the wrapper name UploadLotsResponse must both
        /// match the reply or the field stays null.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://technet.rapaport.com/", Order=0)]
        public UploadLotsResult UploadLotsResult;
        
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="UpdateLot", WrapperNamespace="http://technet.rapaport.com/", IsWrapped=true)]
    public partial class UpdateLotRequest {
        /// <summary>
        /// The ticket header rides alongside the Parameters body under the UpdateLot wrapper.
        /// </summary>
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://technet.rapaport.com/")]
        public AuthenticationTicketHeader AuthenticationTicketHeader;
        /// <summary>
        /// Parameters is the sole body member, serialized inside the UpdateLot wrapper element.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://technet.rapaport.com/", Order=0)]
        public UpdateLotParameters Parameters;
        
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="UpdateLotResponse", WrapperNamespace="http://technet.rapaport.com/", IsWrapped=true)]
    public partial class UpdateLotResponse {
        /// <summary>
        /// UpdateLotResult is both the element name and the type name.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://technet.rapaport.com/", Order=0)]
        public UpdateLotResult UpdateLotResult;
        
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="DeleteLots", WrapperNamespace="http://technet.rapaport.com/", IsWrapped=true)]
    public partial class DeleteLotsRequest {
        /// <summary>
        /// The header follows the same naming rule as above, so it keeps the field name
        /// AuthenticationTicketHeader.
        /// </summary>
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://technet.rapaport.com/")]
        public AuthenticationTicketHeader AuthenticationTicketHeader;
        /// <summary>
        /// The element is still named Parameters; only its type, DeleteLotParameters, differs from
        /// the other operations.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://technet.rapaport.com/", Order=0)]
        public DeleteLotParameters Parameters;
        
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="DeleteLotsResponse", WrapperNamespace="http://technet.rapaport.com/", IsWrapped=true)]
    public partial class DeleteLotsResponse {
        /// <summary>
        /// The element is named DeleteLotsResult (plural) while its type is DeleteLotResult
        /// (singular), so the field name, not the type, must follow the reply.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://technet.rapaport.com/", Order=0)]
        public DeleteLotResult DeleteLotsResult;
        
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetLots", WrapperNamespace="http://technet.rapaport.com/", IsWrapped=true)]
    public partial class GetLotsRequest {
        /// <summary>
        /// No body member is declared, so the GetLots wrapper is sent empty and the header is the
        /// whole input.
        /// </summary>
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://technet.rapaport.com/")]
        public AuthenticationTicketHeader AuthenticationTicketHeader;
        
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetLotsResponse", WrapperNamespace="http://technet.rapaport.com/", IsWrapped=true)]
    public partial class GetLotsResponse {
        /// <summary>
        /// GetLotsResult is the only body member read from the reply.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://technet.rapaport.com/", Order=0)]
        public GetLotsResult GetLotsResult;
        
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetCertFileList", WrapperNamespace="http://technet.rapaport.com/", IsWrapped=true)]
    public partial class GetCertFileListRequest {
        /// <summary>
        /// The request carries only the ticket header and an empty GetCertFileList wrapper.
        /// </summary>
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://technet.rapaport.com/")]
        public AuthenticationTicketHeader AuthenticationTicketHeader;
        
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetCertFileListResponse", WrapperNamespace="http://technet.rapaport.com/", IsWrapped=true)]
    public partial class GetCertFileListResponse {
        /// <summary>
        /// The reply element GetCertFileListResult is deserialized as the type of the same name.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://technet.rapaport.com/", Order=0)]
        public GetCertFileListResult GetCertFileListResult;
        
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="Get3DFileList", WrapperNamespace="http://technet.rapaport.com/", IsWrapped=true)]
    public partial class Get3DFileListRequest {
        /// <summary>
        /// The request carries only the ticket header and an empty Get3DFileList wrapper.
        /// </summary>
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://technet.rapaport.com/")]
        public AuthenticationTicketHeader AuthenticationTicketHeader;
        
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="Get3DFileListResponse", WrapperNamespace="http://technet.rapaport.com/", IsWrapped=true)]
    public partial class Get3DFileListResponse {
        /// <summary>
        /// The reply element Get3DFileListResult is deserialized as the type of the same name.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://technet.rapaport.com/", Order=0)]
        public Get3DFileListResult Get3DFileListResult;
        
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetImageFileList", WrapperNamespace="http://technet.rapaport.com/", IsWrapped=true)]
    public partial class GetImageFileListRequest {
        /// <summary>
        /// The request carries only the ticket header and an empty GetImageFileList wrapper.
        /// </summary>
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://technet.rapaport.com/")]
        public AuthenticationTicketHeader AuthenticationTicketHeader;
        
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetImageFileListResponse", WrapperNamespace="http://technet.rapaport.com/", IsWrapped=true)]
    public partial class GetImageFileListResponse {
        /// <summary>
        /// The reply element GetImageFileListResult is deserialized as the type of the same name.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://technet.rapaport.com/", Order=0)]
        public GetImageFileListResult GetImageFileListResult;
        
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="KeepAlive", WrapperNamespace="http://technet.rapaport.com/", IsWrapped=true)]
    public partial class KeepAliveRequest {
        /// <summary>
        /// KeepAlive sends the ticket header plus a Parameters body, unlike the header-only listing
        /// requests.
        /// </summary>
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://technet.rapaport.com/")]
        public AuthenticationTicketHeader AuthenticationTicketHeader;
        /// <summary>
        /// The KeepAliveParameters object is the single body member inside the KeepAlive wrapper.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://technet.rapaport.com/", Order=0)]
        public KeepAliveParameters Parameters;
        
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="KeepAliveResponse", WrapperNamespace="http://technet.rapaport.com/", IsWrapped=true)]
    public partial class KeepAliveResponse {
        /// <summary>
        /// KeepAliveResult is read from inside the KeepAliveResponse wrapper.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://technet.rapaport.com/", Order=0)]
        public KeepAliveResult KeepAliveResult;
        
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="UploadFiles", WrapperNamespace="http://technet.rapaport.com/", IsWrapped=true)]
    public partial class UploadFilesRequest {
        /// <summary>
        /// The ticket header is sent with the UploadFiles body.
        /// </summary>
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://technet.rapaport.com/")]
        public AuthenticationTicketHeader AuthenticationTicketHeader;
        /// <summary>
        /// All file-upload input goes in this one UploadFilesParameters element.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://technet.rapaport.com/", Order=0)]
        public UploadFilesParameters Parameters;
        
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="UploadFilesResponse", WrapperNamespace="http://technet.rapaport.com/", IsWrapped=true)]
    public partial class UploadFilesResponse {
        /// <summary>
        /// UploadFilesResult is the single reply member.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://technet.rapaport.com/", Order=0)]
        public UploadFilesResult UploadFilesResult;
        
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="TestService", WrapperNamespace="http://technet.rapaport.com/", IsWrapped=true)]
    public partial class TestServiceRequest {
        /// <summary>
        /// TestService sends nothing but the ticket header.
        /// </summary>
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://technet.rapaport.com/")]
        public AuthenticationTicketHeader AuthenticationTicketHeader;
        
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="TestServiceResponse", WrapperNamespace="http://technet.rapaport.com/", IsWrapped=true)]
    public partial class TestServiceResponse {
        /// <summary>
        /// The element is named TestServiceResult, and its content is deserialized as the base
        /// ServiceResult.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://technet.rapaport.com/", Order=0)]
        public ServiceResult TestServiceResult;
        
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetUploadStatus", WrapperNamespace="http://technet.rapaport.com/", IsWrapped=true)]
    public partial class GetUploadStatusRequest {
        /// <summary>
        /// The status query carries only the ticket header.
        /// </summary>
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://technet.rapaport.com/")]
        public AuthenticationTicketHeader AuthenticationTicketHeader;
        
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetUploadStatusResponse", WrapperNamespace="http://technet.rapaport.com/", IsWrapped=true)]
    public partial class GetUploadStatusResponse {
        /// <summary>
        /// The element is named GetUploadStatusResult and typed UploadStatusResult, the same type
        /// the next operation returns under another element name.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://technet.rapaport.com/", Order=0)]
        public UploadStatusResult GetUploadStatusResult;
        
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="CheckIfLastUploadCompletedSuccessfully", WrapperNamespace="http://technet.rapaport.com/", IsWrapped=true)]
    public partial class CheckIfLastUploadCompletedSuccessfullyRequest {
        /// <summary>
        /// This request also carries only the ticket header.
        /// </summary>
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://technet.rapaport.com/")]
        public AuthenticationTicketHeader AuthenticationTicketHeader;
        
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="CheckIfLastUploadCompletedSuccessfullyResponse", WrapperNamespace="http://technet.rapaport.com/", IsWrapped=true)]
    public partial class CheckIfLastUploadCompletedSuccessfullyResponse {
        /// <summary>
        /// The element name differs from the GetUploadStatus reply, but both are read into an
        /// UploadStatusResult.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://technet.rapaport.com/", Order=0)]
        public UploadStatusResult CheckIfLastUploadCompletedSuccessfullyResult;
        
    }
}
