namespace MainWebsite.RapnetService {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://technet.rapaport.com/")]
    public partial class UploadStatus : object, System.ComponentModel.INotifyPropertyChanged {
        
        private UploadError[] errorsField;
        
        private string resultsPathField;
        
        private int accountIDField;
        
        private int uploadIDField;
        
        private string timestampField;
        
        private System.DateTime startTimeField;
        
        private System.DateTime endTimeField;
        
        private string durationField;
        
        private Step[] stepsField;
        
        private string uploadReportUrlField;
        
        private int rowsReceivedField;
        
        private int rapnetRowsReceivedField;
        
        private int indexRowsReceivedField;
        
        private int progressStatusField;
        
        private int progressRowsCountField;
        
        private int rowsValidField;
        
        private int rowsInvalidField;
        
        private int rapnetLotsAddedField;
        
        private int rapnetLotsUpdatedField;
        
        private int rapnetLotsDeletedField;
        
        private int indexLotsAddedField;
        
        private int indexLotsUpdatedField;
        
        private int indexLotsDeletedField;
        
        private System.DateTime lastUpdatedField;
        
        private string connectionStringField;
        
        private bool uploadCompletedField;
        
        private string step1StatusField;
        
        private string step2StatusField;
        
        private string step3StatusField;
        
        private int currentStepField;
        
        private bool uploadFaildField;

        [System.Xml.Serialization.XmlArrayAttribute(Order=0)]
        public UploadError[] Errors {
            get {
                return this.errorsField;
            }
            set {
                this.errorsField = value;
                this.RaisePropertyChanged("Errors");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string ResultsPath {
            get {
                return this.resultsPathField;
            }
            set {
                this.resultsPathField = value;
                this.RaisePropertyChanged("ResultsPath");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public int AccountID {
            get {
                return this.accountIDField;
            }
            set {
                this.accountIDField = value;
                this.RaisePropertyChanged("AccountID");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public int UploadID {
            get {
                return this.uploadIDField;
            }
            set {
                this.uploadIDField = value;
                this.RaisePropertyChanged("UploadID");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public string Timestamp {
            get {
                return this.timestampField;
            }
            set {
                this.timestampField = value;
                this.RaisePropertyChanged("Timestamp");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public System.DateTime StartTime {
            get {
                return this.startTimeField;
            }
            set {
                this.startTimeField = value;
                this.RaisePropertyChanged("StartTime");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public System.DateTime EndTime {
            get {
                return this.endTimeField;
            }
            set {
                this.endTimeField = value;
                this.RaisePropertyChanged("EndTime");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public string Duration {
            get {
                return this.durationField;
            }
            set {
                this.durationField = value;
                this.RaisePropertyChanged("Duration");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Steps", Order=8)]
        public Step[] Steps {
            get {
                return this.stepsField;
            }
            set {
                this.stepsField = value;
                this.RaisePropertyChanged("Steps");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=9)]
        public string UploadReportUrl {
            get {
                return this.uploadReportUrlField;
            }
            set {
                this.uploadReportUrlField = value;
                this.RaisePropertyChanged("UploadReportUrl");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=10)]
        public int RowsReceived {
            get {
                return this.rowsReceivedField;
            }
            set {
                this.rowsReceivedField = value;
                this.RaisePropertyChanged("RowsReceived");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=11)]
        public int RapnetRowsReceived {
            get {
                return this.rapnetRowsReceivedField;
            }
            set {
                this.rapnetRowsReceivedField = value;
                this.RaisePropertyChanged("RapnetRowsReceived");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=12)]
        public int IndexRowsReceived {
            get {
                return this.indexRowsReceivedField;
            }
            set {
                this.indexRowsReceivedField = value;
                this.RaisePropertyChanged("IndexRowsReceived");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=13)]
        public int ProgressStatus {
            get {
                return this.progressStatusField;
            }
            set {
                this.progressStatusField = value;
                this.RaisePropertyChanged("ProgressStatus");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=14)]
        public int ProgressRowsCount {
            get {
                return this.progressRowsCountField;
            }
            set {
                this.progressRowsCountField = value;
                this.RaisePropertyChanged("ProgressRowsCount");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=15)]
        public int RowsValid {
            get {
                return this.rowsValidField;
            }
            set {
                this.rowsValidField = value;
                this.RaisePropertyChanged("RowsValid");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=16)]
        public int RowsInvalid {
            get {
                return this.rowsInvalidField;
            }
            set {
                this.rowsInvalidField = value;
                this.RaisePropertyChanged("RowsInvalid");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=17)]
        public int RapnetLotsAdded {
            get {
                return this.rapnetLotsAddedField;
            }
            set {
                this.rapnetLotsAddedField = value;
                this.RaisePropertyChanged("RapnetLotsAdded");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=18)]
        public int RapnetLotsUpdated {
            get {
                return this.rapnetLotsUpdatedField;
            }
            set {
                this.rapnetLotsUpdatedField = value;
                this.RaisePropertyChanged("RapnetLotsUpdated");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=19)]
        public int RapnetLotsDeleted {
            get {
                return this.rapnetLotsDeletedField;
            }
            set {
                this.rapnetLotsDeletedField = value;
                this.RaisePropertyChanged("RapnetLotsDeleted");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=20)]
        public int IndexLotsAdded {
            get {
                return this.indexLotsAddedField;
            }
            set {
                this.indexLotsAddedField = value;
                this.RaisePropertyChanged("IndexLotsAdded");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=21)]
        public int IndexLotsUpdated {
            get {
                return this.indexLotsUpdatedField;
            }
            set {
                this.indexLotsUpdatedField = value;
                this.RaisePropertyChanged("IndexLotsUpdated");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=22)]
        public int IndexLotsDeleted {
            get {
                return this.indexLotsDeletedField;
            }
            set {
                this.indexLotsDeletedField = value;
                this.RaisePropertyChanged("IndexLotsDeleted");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=23)]
        public System.DateTime LastUpdated {
            get {
                return this.lastUpdatedField;
            }
            set {
                this.lastUpdatedField = value;
                this.RaisePropertyChanged("LastUpdated");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=24)]
        public string ConnectionString {
            get {
                return this.connectionStringField;
            }
            set {
                this.connectionStringField = value;
                this.RaisePropertyChanged("ConnectionString");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=25)]
        public bool UploadCompleted {
            get {
                return this.uploadCompletedField;
            }
            set {
                this.uploadCompletedField = value;
                this.RaisePropertyChanged("UploadCompleted");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=26)]
        public string Step1Status {
            get {
                return this.step1StatusField;
            }
            set {
                this.step1StatusField = value;
                this.RaisePropertyChanged("Step1Status");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=27)]
        public string Step2Status {
            get {
                return this.step2StatusField;
            }
            set {
                this.step2StatusField = value;
                this.RaisePropertyChanged("Step2Status");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=28)]
        public string Step3Status {
            get {
                return this.step3StatusField;
            }
            set {
                this.step3StatusField = value;
                this.RaisePropertyChanged("Step3Status");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=29)]
        public int CurrentStep {
            get {
                return this.currentStepField;
            }
            set {
                this.currentStepField = value;
                this.RaisePropertyChanged("CurrentStep");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=30)]
        public bool UploadFaild {
            get {
                return this.uploadFaildField;
            }
            set {
                this.uploadFaildField = value;
                this.RaisePropertyChanged("UploadFaild");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(UploadStatusResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(UploadFilesResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(KeepAliveResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(GetImageFileListResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Get3DFileListResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(GetCertFileListResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(GetLotsResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DeleteLotResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(UpdateLotResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(UploadLotsResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(UploadLotsPartialResult))]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://technet.rapaport.com/")]
    public partial class ServiceResult : object, System.ComponentModel.INotifyPropertyChanged {
        
        private ResultTypes resultField;
        
        private string resultDescriptionField;

        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public ResultTypes Result {
            get {
                return this.resultField;
            }
            set {
                this.resultField = value;
                this.RaisePropertyChanged("Result");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string ResultDescription {
            get {
                return this.resultDescriptionField;
            }
            set {
                this.resultDescriptionField = value;
                this.RaisePropertyChanged("ResultDescription");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://technet.rapaport.com/")]
    public partial class UploadStatusResult : ServiceResult {
        
        private double percentFinishedField;
        
        private UploadProgressStatus uploadStatusField;
        
        private string timestampField;
        
        private int uploadIDField;
        
        private string currentStepNameField;
        
        private int rowsValidField;
        
        private int rowsInvalidField;
        
        private int rowsReceivedField;

        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public double PercentFinished {
            get {
                return this.percentFinishedField;
            }
            set {
                this.percentFinishedField = value;
                this.RaisePropertyChanged("PercentFinished");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public UploadProgressStatus uploadStatus {
            get {
                return this.uploadStatusField;
            }
            set {
                this.uploadStatusField = value;
                this.RaisePropertyChanged("uploadStatus");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public string Timestamp {
            get {
                return this.timestampField;
            }
            set {
                this.timestampField = value;
                this.RaisePropertyChanged("Timestamp");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public int UploadID {
            get {
                return this.uploadIDField;
            }
            set {
                this.uploadIDField = value;
                this.RaisePropertyChanged("UploadID");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public string CurrentStepName {
            get {
                return this.currentStepNameField;
            }
            set {
                this.currentStepNameField = value;
                this.RaisePropertyChanged("CurrentStepName");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public int RowsValid {
            get {
                return this.rowsValidField;
            }
            set {
                this.rowsValidField = value;
                this.RaisePropertyChanged("RowsValid");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public int RowsInvalid {
            get {
                return this.rowsInvalidField;
            }
            set {
                this.rowsInvalidField = value;
                this.RaisePropertyChanged("RowsInvalid");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public int RowsReceived {
            get {
                return this.rowsReceivedField;
            }
            set {
                this.rowsReceivedField = value;
                this.RaisePropertyChanged("RowsReceived");
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://technet.rapaport.com/")]
    public partial class UploadFilesResult : ServiceResult {
        
        private int allFilesCountField;
        
        private int validFilesCountField;
        
        private int invalidFilesCountField;
        
        private FileUploadInfo[] validFilesField;
        
        private FileUploadInfo[] invalidFilesField;
        
        private FileUploadInfo[] allFilesField;

        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public int AllFilesCount {
            get {
                return this.allFilesCountField;
            }
            set {
                this.allFilesCountField = value;
                this.RaisePropertyChanged("AllFilesCount");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public int ValidFilesCount {
            get {
                return this.validFilesCountField;
            }
            set {
                this.validFilesCountField = value;
                this.RaisePropertyChanged("ValidFilesCount");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public int InvalidFilesCount {
            get {
                return this.invalidFilesCountField;
            }
            set {
                this.invalidFilesCountField = value;
                this.RaisePropertyChanged("InvalidFilesCount");
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=3)]
        public FileUploadInfo[] ValidFiles {
            get {
                return this.validFilesField;
            }
            set {
                this.validFilesField = value;
                this.RaisePropertyChanged("ValidFiles");
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=4)]
        public FileUploadInfo[] InvalidFiles {
            get {
                return this.invalidFilesField;
            }
            set {
                this.invalidFilesField = value;
                this.RaisePropertyChanged("InvalidFiles");
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=5)]
        public FileUploadInfo[] AllFiles {
            get {
                return this.allFilesField;
            }
            set {
                this.allFilesField = value;
                this.RaisePropertyChanged("AllFiles");
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://technet.rapaport.com/")]
    public partial class KeepAliveResult : ServiceResult {
        
        private int rapnetLotsUpdatedField;
        
        private int indexLotsUpdatedField;

        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public int RapnetLotsUpdated {
            get {
                return this.rapnetLotsUpdatedField;
            }
            set {
                this.rapnetLotsUpdatedField = value;
                this.RaisePropertyChanged("RapnetLotsUpdated");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public int IndexLotsUpdated {
            get {
                return this.indexLotsUpdatedField;
            }
            set {
                this.indexLotsUpdatedField = value;
                this.RaisePropertyChanged("IndexLotsUpdated");
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://technet.rapaport.com/")]
    public partial class GetImageFileListResult : ServiceResult {
        
        private string[] fileListField;

        [System.Xml.Serialization.XmlArrayAttribute(Order=0)]
        public string[] FileList {
            get {
                return this.fileListField;
            }
            set {
                this.fileListField = value;
                this.RaisePropertyChanged("FileList");
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://technet.rapaport.com/")]
    public partial class Get3DFileListResult : ServiceResult {
        
        private string[] fileListField;

        [System.Xml.Serialization.XmlArrayAttribute(Order=0)]
        public string[] FileList {
            get {
                return this.fileListField;
            }
            set {
                this.fileListField = value;
                this.RaisePropertyChanged("FileList");
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://technet.rapaport.com/")]
    public partial class GetCertFileListResult : ServiceResult {
        
        private string[] fileListField;

        [System.Xml.Serialization.XmlArrayAttribute(Order=0)]
        public string[] FileList {
            get {
                return this.fileListField;
            }
            set {
                this.fileListField = value;
                this.RaisePropertyChanged("FileList");
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://technet.rapaport.com/")]
    public partial class GetLotsResult : ServiceResult {
        
        private string lotListField;
        
        private LotListFormatTypes lotListFormatField;
        
        private int lotCountField;

        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string LotList {
            get {
                return this.lotListField;
            }
            set {
                this.lotListField = value;
                this.RaisePropertyChanged("LotList");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public LotListFormatTypes LotListFormat {
            get {
                return this.lotListFormatField;
            }
            set {
                this.lotListFormatField = value;
                this.RaisePropertyChanged("LotListFormat");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public int LotCount {
            get {
                return this.lotCountField;
            }
            set {
                this.lotCountField = value;
                this.RaisePropertyChanged("LotCount");
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://technet.rapaport.com/")]
    public partial class UpdateLotResult : ServiceResult {
        
        private int rapnetLotIDField;
        
        private int indexLotIDField;

        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public int RapnetLotID {
            get {
                return this.rapnetLotIDField;
            }
            set {
                this.rapnetLotIDField = value;
                this.RaisePropertyChanged("RapnetLotID");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public int IndexLotID {
            get {
                return this.indexLotIDField;
            }
            set {
                this.indexLotIDField = value;
                this.RaisePropertyChanged("IndexLotID");
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://technet.rapaport.com/")]
    public partial class UploadLotsResult : ServiceResult {
        
        private UploadStatus lotUploadStatusDetailsField;
        
        private int queueUploadIDField;
        
        private string invalidLotsField;
        
        private string timestampField;

        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public UploadStatus LotUploadStatusDetails {
            get {
                return this.lotUploadStatusDetailsField;
            }
            set {
                this.lotUploadStatusDetailsField = value;
                this.RaisePropertyChanged("LotUploadStatusDetails");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public int QueueUploadID {
            get {
                return this.queueUploadIDField;
            }
            set {
                this.queueUploadIDField = value;
                this.RaisePropertyChanged("QueueUploadID");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public string InvalidLots {
            get {
                return this.invalidLotsField;
            }
            set {
                this.invalidLotsField = value;
                this.RaisePropertyChanged("InvalidLots");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public string Timestamp {
            get {
                return this.timestampField;
            }
            set {
                this.timestampField = value;
                this.RaisePropertyChanged("Timestamp");
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://technet.rapaport.com/")]
    public partial class UploadLotsPartialResult : ServiceResult {
        
        private string fileNameField;

        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string FileName {
            get {
                return this.fileNameField;
            }
            set {
                this.fileNameField = value;
                this.RaisePropertyChanged("FileName");
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="Login", WrapperNamespace="http://technet.rapaport.com/", IsWrapped=true)]
    public partial class LoginRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://technet.rapaport.com/", Order=0)]
        public string Username;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://technet.rapaport.com/", Order=1)]
        public string Password;
        
        public LoginRequest() {
        }
        
        public LoginRequest(string Username, string Password) {
            this.Username = Username;
            this.Password = Password;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="UploadLotsPartial", WrapperNamespace="http://technet.rapaport.com/", IsWrapped=true)]
    public partial class UploadLotsPartialRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://technet.rapaport.com/")]
        public AuthenticationTicketHeader AuthenticationTicketHeader;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://technet.rapaport.com/", Order=0)]
        public string FileName;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://technet.rapaport.com/", Order=1)]
        public string LotList;
        
        public UploadLotsPartialRequest() {
        }
        
        public UploadLotsPartialRequest(AuthenticationTicketHeader AuthenticationTicketHeader, string FileName, string LotList) {
            this.AuthenticationTicketHeader = AuthenticationTicketHeader;
            this.FileName = FileName;
            this.LotList = LotList;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="UploadLotsCloseFile", WrapperNamespace="http://technet.rapaport.com/", IsWrapped=true)]
    public partial class UploadLotsCloseFileRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://technet.rapaport.com/")]
        public AuthenticationTicketHeader AuthenticationTicketHeader;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://technet.rapaport.com/", Order=0)]
        public string FileName;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://technet.rapaport.com/", Order=1)]
        public UploadLotsParameters Parameters;
        
        public UploadLotsCloseFileRequest() {
        }
        
        public UploadLotsCloseFileRequest(AuthenticationTicketHeader AuthenticationTicketHeader, string FileName, UploadLotsParameters Parameters) {
            this.AuthenticationTicketHeader = AuthenticationTicketHeader;
            this.FileName = FileName;
            this.Parameters = Parameters;
        }
    }
}
