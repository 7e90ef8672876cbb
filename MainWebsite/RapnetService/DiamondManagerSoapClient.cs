namespace MainWebsite.RapnetService {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class DiamondManagerSoapClient : System.ServiceModel.ClientBase<MainWebsite.RapnetService.DiamondManagerSoap>, MainWebsite.RapnetService.DiamondManagerSoap {
        
        public DiamondManagerSoapClient() {
        }
        
        public DiamondManagerSoapClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public DiamondManagerSoapClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public DiamondManagerSoapClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public DiamondManagerSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        MainWebsite.RapnetService.LoginResponse MainWebsite.RapnetService.DiamondManagerSoap.Login(MainWebsite.RapnetService.LoginRequest request) {
            return base.Channel.Login(request);
        }
        
        public MainWebsite.RapnetService.AuthenticationTicketHeader Login(string Username, string Password) {
            MainWebsite.RapnetService.LoginRequest inValue = new MainWebsite.RapnetService.LoginRequest();
            inValue.Username = Username;
            inValue.Password = Password;
            MainWebsite.RapnetService.LoginResponse retVal = ((MainWebsite.RapnetService.DiamondManagerSoap)(this)).Login(inValue);
            return retVal.AuthenticationTicketHeader;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<MainWebsite.RapnetService.LoginResponse> MainWebsite.RapnetService.DiamondManagerSoap.LoginAsync(MainWebsite.RapnetService.LoginRequest request) {
            return base.Channel.LoginAsync(request);
        }
        
        public System.Threading.Tasks.Task<MainWebsite.RapnetService.LoginResponse> LoginAsync(string Username, string Password) {
            MainWebsite.RapnetService.LoginRequest inValue = new MainWebsite.RapnetService.LoginRequest();
            inValue.Username = Username;
            inValue.Password = Password;
            return ((MainWebsite.RapnetService.DiamondManagerSoap)(this)).LoginAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        MainWebsite.RapnetService.UploadLotsCreateFileResponse MainWebsite.RapnetService.DiamondManagerSoap.UploadLotsCreateFile(MainWebsite.RapnetService.UploadLotsCreateFileRequest request) {
            return base.Channel.UploadLotsCreateFile(request);
        }
        
        public MainWebsite.RapnetService.UploadLotsPartialResult UploadLotsCreateFile(MainWebsite.RapnetService.AuthenticationTicketHeader AuthenticationTicketHeader, string LotList) {
            MainWebsite.RapnetService.UploadLotsCreateFileRequest inValue = new MainWebsite.RapnetService.UploadLotsCreateFileRequest();
            inValue.AuthenticationTicketHeader = AuthenticationTicketHeader;
            inValue.LotList = LotList;
            MainWebsite.RapnetService.UploadLotsCreateFileResponse retVal = ((MainWebsite.RapnetService.DiamondManagerSoap)(this)).UploadLotsCreateFile(inValue);
            return retVal.UploadLotsCreateFileResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<MainWebsite.RapnetService.UploadLotsCreateFileResponse> MainWebsite.RapnetService.DiamondManagerSoap.UploadLotsCreateFileAsync(MainWebsite.RapnetService.UploadLotsCreateFileRequest request) {
            return base.Channel.UploadLotsCreateFileAsync(request);
        }
        
        public System.Threading.Tasks.Task<MainWebsite.RapnetService.UploadLotsCreateFileResponse> UploadLotsCreateFileAsync(MainWebsite.RapnetService.AuthenticationTicketHeader AuthenticationTicketHeader, string LotList) {
            MainWebsite.RapnetService.UploadLotsCreateFileRequest inValue = new MainWebsite.RapnetService.UploadLotsCreateFileRequest();
            inValue.AuthenticationTicketHeader = AuthenticationTicketHeader;
            inValue.LotList = LotList;
            return ((MainWebsite.RapnetService.DiamondManagerSoap)(this)).UploadLotsCreateFileAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        MainWebsite.RapnetService.UploadLotsPartialResponse MainWebsite.RapnetService.DiamondManagerSoap.UploadLotsPartial(MainWebsite.RapnetService.UploadLotsPartialRequest request) {
            return base.Channel.UploadLotsPartial(request);
        }
        
        public MainWebsite.RapnetService.UploadLotsPartialResult UploadLotsPartial(MainWebsite.RapnetService.AuthenticationTicketHeader AuthenticationTicketHeader, string FileName, string LotList) {
            MainWebsite.RapnetService.UploadLotsPartialRequest inValue = new MainWebsite.RapnetService.UploadLotsPartialRequest();
            inValue.AuthenticationTicketHeader = AuthenticationTicketHeader;
            inValue.FileName = FileName;
            inValue.LotList = LotList;
            MainWebsite.RapnetService.UploadLotsPartialResponse retVal = ((MainWebsite.RapnetService.DiamondManagerSoap)(this)).UploadLotsPartial(inValue);
            return retVal.UploadLotsPartialResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<MainWebsite.RapnetService.UploadLotsPartialResponse> MainWebsite.RapnetService.DiamondManagerSoap.UploadLotsPartialAsync(MainWebsite.RapnetService.UploadLotsPartialRequest request) {
            return base.Channel.UploadLotsPartialAsync(request);
        }
        
        public System.Threading.Tasks.Task<MainWebsite.RapnetService.UploadLotsPartialResponse> UploadLotsPartialAsync(MainWebsite.RapnetService.AuthenticationTicketHeader AuthenticationTicketHeader, string FileName, string LotList) {
            MainWebsite.RapnetService.UploadLotsPartialRequest inValue = new MainWebsite.RapnetService.UploadLotsPartialRequest();
            inValue.AuthenticationTicketHeader = AuthenticationTicketHeader;
            inValue.FileName = FileName;
            inValue.LotList = LotList;
            return ((MainWebsite.RapnetService.DiamondManagerSoap)(this)).UploadLotsPartialAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        MainWebsite.RapnetService.UploadLotsCloseFileResponse MainWebsite.RapnetService.DiamondManagerSoap.UploadLotsCloseFile(MainWebsite.RapnetService.UploadLotsCloseFileRequest request) {
            return base.Channel.UploadLotsCloseFile(request);
        }
        
        public MainWebsite.RapnetService.UploadLotsResult UploadLotsCloseFile(MainWebsite.RapnetService.AuthenticationTicketHeader AuthenticationTicketHeader, string FileName, MainWebsite.RapnetService.UploadLotsParameters Parameters) {
            MainWebsite.RapnetService.UploadLotsCloseFileRequest inValue = new MainWebsite.RapnetService.UploadLotsCloseFileRequest();
            inValue.AuthenticationTicketHeader = AuthenticationTicketHeader;
            inValue.FileName = FileName;
            inValue.Parameters = Parameters;
            MainWebsite.RapnetService.UploadLotsCloseFileResponse retVal = ((MainWebsite.RapnetService.DiamondManagerSoap)(this)).UploadLotsCloseFile(inValue);
            return retVal.UploadLotsCloseFileResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<MainWebsite.RapnetService.UploadLotsCloseFileResponse> MainWebsite.RapnetService.DiamondManagerSoap.UploadLotsCloseFileAsync(MainWebsite.RapnetService.UploadLotsCloseFileRequest request) {
            return base.Channel.UploadLotsCloseFileAsync(request);
        }
        
        public System.Threading.Tasks.Task<MainWebsite.RapnetService.UploadLotsCloseFileResponse> UploadLotsCloseFileAsync(MainWebsite.RapnetService.AuthenticationTicketHeader AuthenticationTicketHeader, string FileName, MainWebsite.RapnetService.UploadLotsParameters Parameters) {
            MainWebsite.RapnetService.UploadLotsCloseFileRequest inValue = new MainWebsite.RapnetService.UploadLotsCloseFileRequest();
            inValue.AuthenticationTicketHeader = AuthenticationTicketHeader;
            inValue.FileName = FileName;
            inValue.Parameters = Parameters;
            return ((MainWebsite.RapnetService.DiamondManagerSoap)(this)).UploadLotsCloseFileAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        MainWebsite.RapnetService.UploadLotsResponse MainWebsite.RapnetService.DiamondManagerSoap.UploadLots(MainWebsite.RapnetService.UploadLotsRequest request) {
            return base.Channel.UploadLots(request);
        }
        
        public MainWebsite.RapnetService.UploadLotsResult UploadLots(MainWebsite.RapnetService.AuthenticationTicketHeader AuthenticationTicketHeader, MainWebsite.RapnetService.UploadLotsParameters Parameters) {
            MainWebsite.RapnetService.UploadLotsRequest inValue = new MainWebsite.RapnetService.UploadLotsRequest();
            inValue.AuthenticationTicketHeader = AuthenticationTicketHeader;
            inValue.Parameters = Parameters;
            MainWebsite.RapnetService.UploadLotsResponse retVal = ((MainWebsite.RapnetService.DiamondManagerSoap)(this)).UploadLots(inValue);
            return retVal.UploadLotsResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<MainWebsite.RapnetService.UploadLotsResponse> MainWebsite.RapnetService.DiamondManagerSoap.UploadLotsAsync(MainWebsite.RapnetService.UploadLotsRequest request) {
            return base.Channel.UploadLotsAsync(request);
        }
        
        public System.Threading.Tasks.Task<MainWebsite.RapnetService.UploadLotsResponse> UploadLotsAsync(MainWebsite.RapnetService.AuthenticationTicketHeader AuthenticationTicketHeader, MainWebsite.RapnetService.UploadLotsParameters Parameters) {
            MainWebsite.RapnetService.UploadLotsRequest inValue = new MainWebsite.RapnetService.UploadLotsRequest();
            inValue.AuthenticationTicketHeader = AuthenticationTicketHeader;
            inValue.Parameters = Parameters;
            return ((MainWebsite.RapnetService.DiamondManagerSoap)(this)).UploadLotsAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        MainWebsite.RapnetService.UpdateLotResponse MainWebsite.RapnetService.DiamondManagerSoap.UpdateLot(MainWebsite.RapnetService.UpdateLotRequest request) {
            return base.Channel.UpdateLot(request);
        }
        
        public MainWebsite.RapnetService.UpdateLotResult UpdateLot(MainWebsite.RapnetService.AuthenticationTicketHeader AuthenticationTicketHeader, MainWebsite.RapnetService.UpdateLotParameters Parameters) {
            MainWebsite.RapnetService.UpdateLotRequest inValue = new MainWebsite.RapnetService.UpdateLotRequest();
            inValue.AuthenticationTicketHeader = AuthenticationTicketHeader;
            inValue.Parameters = Parameters;
            MainWebsite.RapnetService.UpdateLotResponse retVal = ((MainWebsite.RapnetService.DiamondManagerSoap)(this)).UpdateLot(inValue);
            return retVal.UpdateLotResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<MainWebsite.RapnetService.UpdateLotResponse> MainWebsite.RapnetService.DiamondManagerSoap.UpdateLotAsync(MainWebsite.RapnetService.UpdateLotRequest request) {
            return base.Channel.UpdateLotAsync(request);
        }
        
        public System.Threading.Tasks.Task<MainWebsite.RapnetService.UpdateLotResponse> UpdateLotAsync(MainWebsite.RapnetService.AuthenticationTicketHeader AuthenticationTicketHeader, MainWebsite.RapnetService.UpdateLotParameters Parameters) {
            MainWebsite.RapnetService.UpdateLotRequest inValue = new MainWebsite.RapnetService.UpdateLotRequest();
            inValue.AuthenticationTicketHeader = AuthenticationTicketHeader;
            inValue.Parameters = Parameters;
            return ((MainWebsite.RapnetService.DiamondManagerSoap)(this)).UpdateLotAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        MainWebsite.RapnetService.DeleteLotsResponse MainWebsite.RapnetService.DiamondManagerSoap.DeleteLots(MainWebsite.RapnetService.DeleteLotsRequest request) {
            return base.Channel.DeleteLots(request);
        }
        
        public MainWebsite.RapnetService.DeleteLotResult DeleteLots(MainWebsite.RapnetService.AuthenticationTicketHeader AuthenticationTicketHeader, MainWebsite.RapnetService.DeleteLotParameters Parameters) {
            MainWebsite.RapnetService.DeleteLotsRequest inValue = new MainWebsite.RapnetService.DeleteLotsRequest();
            inValue.AuthenticationTicketHeader = AuthenticationTicketHeader;
            inValue.Parameters = Parameters;
            MainWebsite.RapnetService.DeleteLotsResponse retVal = ((MainWebsite.RapnetService.DiamondManagerSoap)(this)).DeleteLots(inValue);
            return retVal.DeleteLotsResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<MainWebsite.RapnetService.DeleteLotsResponse> MainWebsite.RapnetService.DiamondManagerSoap.DeleteLotsAsync(MainWebsite.RapnetService.DeleteLotsRequest request) {
            return base.Channel.DeleteLotsAsync(request);
        }
        
        public System.Threading.Tasks.Task<MainWebsite.RapnetService.DeleteLotsResponse> DeleteLotsAsync(MainWebsite.RapnetService.AuthenticationTicketHeader AuthenticationTicketHeader, MainWebsite.RapnetService.DeleteLotParameters Parameters) {
            MainWebsite.RapnetService.DeleteLotsRequest inValue = new MainWebsite.RapnetService.DeleteLotsRequest();
            inValue.AuthenticationTicketHeader = AuthenticationTicketHeader;
            inValue.Parameters = Parameters;
            return ((MainWebsite.RapnetService.DiamondManagerSoap)(this)).DeleteLotsAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        MainWebsite.RapnetService.GetLotsResponse MainWebsite.RapnetService.DiamondManagerSoap.GetLots(MainWebsite.RapnetService.GetLotsRequest request) {
            return base.Channel.GetLots(request);
        }
        
        public MainWebsite.RapnetService.GetLotsResult GetLots(MainWebsite.RapnetService.AuthenticationTicketHeader AuthenticationTicketHeader) {
            MainWebsite.RapnetService.GetLotsRequest inValue = new MainWebsite.RapnetService.GetLotsRequest();
            inValue.AuthenticationTicketHeader = AuthenticationTicketHeader;
            MainWebsite.RapnetService.GetLotsResponse retVal = ((MainWebsite.RapnetService.DiamondManagerSoap)(this)).GetLots(inValue);
            return retVal.GetLotsResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<MainWebsite.RapnetService.GetLotsResponse> MainWebsite.RapnetService.DiamondManagerSoap.GetLotsAsync(MainWebsite.RapnetService.GetLotsRequest request) {
            return base.Channel.GetLotsAsync(request);
        }
        
        public System.Threading.Tasks.Task<MainWebsite.RapnetService.GetLotsResponse> GetLotsAsync(MainWebsite.RapnetService.AuthenticationTicketHeader AuthenticationTicketHeader) {
            MainWebsite.RapnetService.GetLotsRequest inValue = new MainWebsite.RapnetService.GetLotsRequest();
            inValue.AuthenticationTicketHeader = AuthenticationTicketHeader;
            return ((MainWebsite.RapnetService.DiamondManagerSoap)(this)).GetLotsAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        MainWebsite.RapnetService.GetCertFileListResponse MainWebsite.RapnetService.DiamondManagerSoap.GetCertFileList(MainWebsite.RapnetService.GetCertFileListRequest request) {
            return base.Channel.GetCertFileList(request);
        }
        
        public MainWebsite.RapnetService.GetCertFileListResult GetCertFileList(MainWebsite.RapnetService.AuthenticationTicketHeader AuthenticationTicketHeader) {
            MainWebsite.RapnetService.GetCertFileListRequest inValue = new MainWebsite.RapnetService.GetCertFileListRequest();
            inValue.AuthenticationTicketHeader = AuthenticationTicketHeader;
            MainWebsite.RapnetService.GetCertFileListResponse retVal = ((MainWebsite.RapnetService.DiamondManagerSoap)(this)).GetCertFileList(inValue);
            return retVal.GetCertFileListResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<MainWebsite.RapnetService.GetCertFileListResponse> MainWebsite.RapnetService.DiamondManagerSoap.GetCertFileListAsync(MainWebsite.RapnetService.GetCertFileListRequest request) {
            return base.Channel.GetCertFileListAsync(request);
        }
        
        public System.Threading.Tasks.Task<MainWebsite.RapnetService.GetCertFileListResponse> GetCertFileListAsync(MainWebsite.RapnetService.AuthenticationTicketHeader AuthenticationTicketHeader) {
            MainWebsite.RapnetService.GetCertFileListRequest inValue = new MainWebsite.RapnetService.GetCertFileListRequest();
            inValue.AuthenticationTicketHeader = AuthenticationTicketHeader;
            return ((MainWebsite.RapnetService.DiamondManagerSoap)(this)).GetCertFileListAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        MainWebsite.RapnetService.Get3DFileListResponse MainWebsite.RapnetService.DiamondManagerSoap.Get3DFileList(MainWebsite.RapnetService.Get3DFileListRequest request) {
            return base.Channel.Get3DFileList(request);
        }
        
        public MainWebsite.RapnetService.Get3DFileListResult Get3DFileList(MainWebsite.RapnetService.AuthenticationTicketHeader AuthenticationTicketHeader) {
            MainWebsite.RapnetService.Get3DFileListRequest inValue = new MainWebsite.RapnetService.Get3DFileListRequest();
            inValue.AuthenticationTicketHeader = AuthenticationTicketHeader;
            MainWebsite.RapnetService.Get3DFileListResponse retVal = ((MainWebsite.RapnetService.DiamondManagerSoap)(this)).Get3DFileList(inValue);
            return retVal.Get3DFileListResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<MainWebsite.RapnetService.Get3DFileListResponse> MainWebsite.RapnetService.DiamondManagerSoap.Get3DFileListAsync(MainWebsite.RapnetService.Get3DFileListRequest request) {
            return base.Channel.Get3DFileListAsync(request);
        }
        
        public System.Threading.Tasks.Task<MainWebsite.RapnetService.Get3DFileListResponse> Get3DFileListAsync(MainWebsite.RapnetService.AuthenticationTicketHeader AuthenticationTicketHeader) {
            MainWebsite.RapnetService.Get3DFileListRequest inValue = new MainWebsite.RapnetService.Get3DFileListRequest();
            inValue.AuthenticationTicketHeader = AuthenticationTicketHeader;
            return ((MainWebsite.RapnetService.DiamondManagerSoap)(this)).Get3DFileListAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        MainWebsite.RapnetService.GetImageFileListResponse MainWebsite.RapnetService.DiamondManagerSoap.GetImageFileList(MainWebsite.RapnetService.GetImageFileListRequest request) {
            return base.Channel.GetImageFileList(request);
        }
        
        public MainWebsite.RapnetService.GetImageFileListResult GetImageFileList(MainWebsite.RapnetService.AuthenticationTicketHeader AuthenticationTicketHeader) {
            MainWebsite.RapnetService.GetImageFileListRequest inValue = new MainWebsite.RapnetService.GetImageFileListRequest();
            inValue.AuthenticationTicketHeader = AuthenticationTicketHeader;
            MainWebsite.RapnetService.GetImageFileListResponse retVal = ((MainWebsite.RapnetService.DiamondManagerSoap)(this)).GetImageFileList(inValue);
            return retVal.GetImageFileListResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<MainWebsite.RapnetService.GetImageFileListResponse> MainWebsite.RapnetService.DiamondManagerSoap.GetImageFileListAsync(MainWebsite.RapnetService.GetImageFileListRequest request) {
            return base.Channel.GetImageFileListAsync(request);
        }
        
        public System.Threading.Tasks.Task<MainWebsite.RapnetService.GetImageFileListResponse> GetImageFileListAsync(MainWebsite.RapnetService.AuthenticationTicketHeader AuthenticationTicketHeader) {
            MainWebsite.RapnetService.GetImageFileListRequest inValue = new MainWebsite.RapnetService.GetImageFileListRequest();
            inValue.AuthenticationTicketHeader = AuthenticationTicketHeader;
            return ((MainWebsite.RapnetService.DiamondManagerSoap)(this)).GetImageFileListAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        MainWebsite.RapnetService.KeepAliveResponse MainWebsite.RapnetService.DiamondManagerSoap.KeepAlive(MainWebsite.RapnetService.KeepAliveRequest request) {
            return base.Channel.KeepAlive(request);
        }
        
        public MainWebsite.RapnetService.KeepAliveResult KeepAlive(MainWebsite.RapnetService.AuthenticationTicketHeader AuthenticationTicketHeader, MainWebsite.RapnetService.KeepAliveParameters Parameters) {
            MainWebsite.RapnetService.KeepAliveRequest inValue = new MainWebsite.RapnetService.KeepAliveRequest();
            inValue.AuthenticationTicketHeader = AuthenticationTicketHeader;
            inValue.Parameters = Parameters;
            MainWebsite.RapnetService.KeepAliveResponse retVal = ((MainWebsite.RapnetService.DiamondManagerSoap)(this)).KeepAlive(inValue);
            return retVal.KeepAliveResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<MainWebsite.RapnetService.KeepAliveResponse> MainWebsite.RapnetService.DiamondManagerSoap.KeepAliveAsync(MainWebsite.RapnetService.KeepAliveRequest request) {
            return base.Channel.KeepAliveAsync(request);
        }
        
        public System.Threading.Tasks.Task<MainWebsite.RapnetService.KeepAliveResponse> KeepAliveAsync(MainWebsite.RapnetService.AuthenticationTicketHeader AuthenticationTicketHeader, MainWebsite.RapnetService.KeepAliveParameters Parameters) {
            MainWebsite.RapnetService.KeepAliveRequest inValue = new MainWebsite.RapnetService.KeepAliveRequest();
            inValue.AuthenticationTicketHeader = AuthenticationTicketHeader;
            inValue.Parameters = Parameters;
            return ((MainWebsite.RapnetService.DiamondManagerSoap)(this)).KeepAliveAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        MainWebsite.RapnetService.UploadFilesResponse MainWebsite.RapnetService.DiamondManagerSoap.UploadFiles(MainWebsite.RapnetService.UploadFilesRequest request) {
            return base.Channel.UploadFiles(request);
        }
        
        public MainWebsite.RapnetService.UploadFilesResult UploadFiles(MainWebsite.RapnetService.AuthenticationTicketHeader AuthenticationTicketHeader, MainWebsite.RapnetService.UploadFilesParameters Parameters) {
            MainWebsite.RapnetService.UploadFilesRequest inValue = new MainWebsite.RapnetService.UploadFilesRequest();
            inValue.AuthenticationTicketHeader = AuthenticationTicketHeader;
            inValue.Parameters = Parameters;
            MainWebsite.RapnetService.UploadFilesResponse retVal = ((MainWebsite.RapnetService.DiamondManagerSoap)(this)).UploadFiles(inValue);
            return retVal.UploadFilesResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<MainWebsite.RapnetService.UploadFilesResponse> MainWebsite.RapnetService.DiamondManagerSoap.UploadFilesAsync(MainWebsite.RapnetService.UploadFilesRequest request) {
            return base.Channel.UploadFilesAsync(request);
        }
        
        public System.Threading.Tasks.Task<MainWebsite.RapnetService.UploadFilesResponse> UploadFilesAsync(MainWebsite.RapnetService.AuthenticationTicketHeader AuthenticationTicketHeader, MainWebsite.RapnetService.UploadFilesParameters Parameters) {
            MainWebsite.RapnetService.UploadFilesRequest inValue = new MainWebsite.RapnetService.UploadFilesRequest();
            inValue.AuthenticationTicketHeader = AuthenticationTicketHeader;
            inValue.Parameters = Parameters;
            return ((MainWebsite.RapnetService.DiamondManagerSoap)(this)).UploadFilesAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        MainWebsite.RapnetService.TestServiceResponse MainWebsite.RapnetService.DiamondManagerSoap.TestService(MainWebsite.RapnetService.TestServiceRequest request) {
            return base.Channel.TestService(request);
        }
        
        public MainWebsite.RapnetService.ServiceResult TestService(MainWebsite.RapnetService.AuthenticationTicketHeader AuthenticationTicketHeader) {
            MainWebsite.RapnetService.TestServiceRequest inValue = new MainWebsite.RapnetService.TestServiceRequest();
            inValue.AuthenticationTicketHeader = AuthenticationTicketHeader;
            MainWebsite.RapnetService.TestServiceResponse retVal = ((MainWebsite.RapnetService.DiamondManagerSoap)(this)).TestService(inValue);
            return retVal.TestServiceResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<MainWebsite.RapnetService.TestServiceResponse> MainWebsite.RapnetService.DiamondManagerSoap.TestServiceAsync(MainWebsite.RapnetService.TestServiceRequest request) {
            return base.Channel.TestServiceAsync(request);
        }
        
        public System.Threading.Tasks.Task<MainWebsite.RapnetService.TestServiceResponse> TestServiceAsync(MainWebsite.RapnetService.AuthenticationTicketHeader AuthenticationTicketHeader) {
            MainWebsite.RapnetService.TestServiceRequest inValue = new MainWebsite.RapnetService.TestServiceRequest();
            inValue.AuthenticationTicketHeader = AuthenticationTicketHeader;
            return ((MainWebsite.RapnetService.DiamondManagerSoap)(this)).TestServiceAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        MainWebsite.RapnetService.GetUploadStatusResponse MainWebsite.RapnetService.DiamondManagerSoap.GetUploadStatus(MainWebsite.RapnetService.GetUploadStatusRequest request) {
            return base.Channel.GetUploadStatus(request);
        }
        
        public MainWebsite.RapnetService.UploadStatusResult GetUploadStatus(MainWebsite.RapnetService.AuthenticationTicketHeader AuthenticationTicketHeader) {
            MainWebsite.RapnetService.GetUploadStatusRequest inValue = new MainWebsite.RapnetService.GetUploadStatusRequest();
            inValue.AuthenticationTicketHeader = AuthenticationTicketHeader;
            MainWebsite.RapnetService.GetUploadStatusResponse retVal = ((MainWebsite.RapnetService.DiamondManagerSoap)(this)).GetUploadStatus(inValue);
            return retVal.GetUploadStatusResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<MainWebsite.RapnetService.GetUploadStatusResponse> MainWebsite.RapnetService.DiamondManagerSoap.GetUploadStatusAsync(MainWebsite.RapnetService.GetUploadStatusRequest request) {
            return base.Channel.GetUploadStatusAsync(request);
        }
        
        public System.Threading.Tasks.Task<MainWebsite.RapnetService.GetUploadStatusResponse> GetUploadStatusAsync(MainWebsite.RapnetService.AuthenticationTicketHeader AuthenticationTicketHeader) {
            MainWebsite.RapnetService.GetUploadStatusRequest inValue = new MainWebsite.RapnetService.GetUploadStatusRequest();
            inValue.AuthenticationTicketHeader = AuthenticationTicketHeader;
            return ((MainWebsite.RapnetService.DiamondManagerSoap)(this)).GetUploadStatusAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        MainWebsite.RapnetService.CheckIfLastUploadCompletedSuccessfullyResponse MainWebsite.RapnetService.DiamondManagerSoap.CheckIfLastUploadCompletedSuccessfully(MainWebsite.RapnetService.CheckIfLastUploadCompletedSuccessfullyRequest request) {
            return base.Channel.CheckIfLastUploadCompletedSuccessfully(request);
        }
        
        public MainWebsite.RapnetService.UploadStatusResult CheckIfLastUploadCompletedSuccessfully(MainWebsite.RapnetService.AuthenticationTicketHeader AuthenticationTicketHeader) {
            MainWebsite.RapnetService.CheckIfLastUploadCompletedSuccessfullyRequest inValue = new MainWebsite.RapnetService.CheckIfLastUploadCompletedSuccessfullyRequest();
            inValue.AuthenticationTicketHeader = AuthenticationTicketHeader;
            MainWebsite.RapnetService.CheckIfLastUploadCompletedSuccessfullyResponse retVal = ((MainWebsite.RapnetService.DiamondManagerSoap)(this)).CheckIfLastUploadCompletedSuccessfully(inValue);
            return retVal.CheckIfLastUploadCompletedSuccessfullyResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<MainWebsite.RapnetService.CheckIfLastUploadCompletedSuccessfullyResponse> MainWebsite.RapnetService.DiamondManagerSoap.CheckIfLastUploadCompletedSuccessfullyAsync(MainWebsite.RapnetService.CheckIfLastUploadCompletedSuccessfullyRequest request) {
            return base.Channel.CheckIfLastUploadCompletedSuccessfullyAsync(request);
        }
        
        public System.Threading.Tasks.Task<MainWebsite.RapnetService.CheckIfLastUploadCompletedSuccessfullyResponse> CheckIfLastUploadCompletedSuccessfullyAsync(MainWebsite.RapnetService.AuthenticationTicketHeader AuthenticationTicketHeader) {
            MainWebsite.RapnetService.CheckIfLastUploadCompletedSuccessfullyRequest inValue = new MainWebsite.RapnetService.CheckIfLastUploadCompletedSuccessfullyRequest();
            inValue.AuthenticationTicketHeader = AuthenticationTicketHeader;
            return ((MainWebsite.RapnetService.DiamondManagerSoap)(this)).CheckIfLastUploadCompletedSuccessfullyAsync(inValue);
        }
    }
}
