#pragma warning disable 1591

namespace MainWebsite.RapnetService {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://technet.rapaport.com/")]
    public class Lot : object, System.ComponentModel.INotifyPropertyChanged {
        
        private int rapnetLotIDField;
        
        private int indexLotIDField;
        
        private int sellerIDField;
        
        private string shapeField;
        
        private decimal weightField;
        
        private string colorField;
        
        private string fancyColorField;
        
        private string fancyColorIntensityField;
        
        private string fancyColorOvertoneField;
        
        private string clarityField;
        
        private string measurementsField;
        
        private decimal measLengthField;
        
        private decimal measWidthField;
        
        private decimal measDepthField;
        
        private decimal depthPercentField;
        
        private decimal tablePercentField;
        
        private string girdleMinField;
        
        private string girdleMaxField;
        
        private decimal girdlePercentField;
        
        private string girdleConditionField;
        
        private string culetConditionField;
        
        private string culetSizeField;
        
        private string polishField;
        
        private string symmetryField;
        
        private string fluorescenceColorField;
        
        private string fluorescenceIntensityField;
        
        private decimal crownHeightField;
        
        private decimal crownAngleField;
        
        private decimal pavilionDepthField;
        
        private decimal pavilionAngleField;
        
        private string makeField;
        
        private string cutField;
        
        private string enhancementField;
        
        private string commentField;
        
        private string labField;
        
        private string certificateIDField;
        
        private string certificateImageField;
        
        private string laserInscriptionField;
        
        private string vendorStockNumberField;
        
        private string matchingVendorStockNumberField;
        
        private bool isMatchedPairSeparableField;
        
        private int parcelStoneCountField;
        
        private decimal rapnetAskingPriceField;
        
        private decimal indexAskingPriceField;
        
        private string availabilityField;
        
        private bool isActiveField;
        
        private bool showOnRapnetField;
        
        private bool showOnIndexField;
        
        private string termsField;
        
        private string tradeShowField;
        
        private string cityLocationField;
        
        private string stateLocationField;
        
        private string countryLocationField;
        
        private string sarinFileField;
        
        private string clientRowIDField;
        
        private string eyeCleanField;
        
        private string memberCommentsField;
        
        private string keyToSymbolsField;
        
        private decimal starLengthField;
        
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
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public int SellerID {
            get {
                return this.sellerIDField;
            }
            set {
                this.sellerIDField = value;
                this.RaisePropertyChanged("SellerID");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public string Shape {
            get {
                return this.shapeField;
            }
            set {
                this.shapeField = value;
                this.RaisePropertyChanged("Shape");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public decimal Weight {
            get {
                return this.weightField;
            }
            set {
                this.weightField = value;
                this.RaisePropertyChanged("Weight");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public string Color {
            get {
                return this.colorField;
            }
            set {
                this.colorField = value;
                this.RaisePropertyChanged("Color");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public string FancyColor {
            get {
                return this.fancyColorField;
            }
            set {
                this.fancyColorField = value;
                this.RaisePropertyChanged("FancyColor");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public string FancyColorIntensity {
            get {
                return this.fancyColorIntensityField;
            }
            set {
                this.fancyColorIntensityField = value;
                this.RaisePropertyChanged("FancyColorIntensity");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        public string FancyColorOvertone {
            get {
                return this.fancyColorOvertoneField;
            }
            set {
                this.fancyColorOvertoneField = value;
                this.RaisePropertyChanged("FancyColorOvertone");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=9)]
        public string Clarity {
            get {
                return this.clarityField;
            }
            set {
                this.clarityField = value;
                this.RaisePropertyChanged("Clarity");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=10)]
        public string Measurements {
            get {
                return this.measurementsField;
            }
            set {
                this.measurementsField = value;
                this.RaisePropertyChanged("Measurements");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=11)]
        public decimal MeasLength {
            get {
                return this.measLengthField;
            }
            set {
                this.measLengthField = value;
                this.RaisePropertyChanged("MeasLength");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=12)]
        public decimal MeasWidth {
            get {
                return this.measWidthField;
            }
            set {
                this.measWidthField = value;
                this.RaisePropertyChanged("MeasWidth");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=13)]
        public decimal MeasDepth {
            get {
                return this.measDepthField;
            }
            set {
                this.measDepthField = value;
                this.RaisePropertyChanged("MeasDepth");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=14)]
        public decimal DepthPercent {
            get {
                return this.depthPercentField;
            }
            set {
                this.depthPercentField = value;
                this.RaisePropertyChanged("DepthPercent");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=15)]
        public decimal TablePercent {
            get {
                return this.tablePercentField;
            }
            set {
                this.tablePercentField = value;
                this.RaisePropertyChanged("TablePercent");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=16)]
        public string GirdleMin {
            get {
                return this.girdleMinField;
            }
            set {
                this.girdleMinField = value;
                this.RaisePropertyChanged("GirdleMin");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=17)]
        public string GirdleMax {
            get {
                return this.girdleMaxField;
            }
            set {
                this.girdleMaxField = value;
                this.RaisePropertyChanged("GirdleMax");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=18)]
        public decimal GirdlePercent {
            get {
                return this.girdlePercentField;
            }
            set {
                this.girdlePercentField = value;
                this.RaisePropertyChanged("GirdlePercent");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=19)]
        public string GirdleCondition {
            get {
                return this.girdleConditionField;
            }
            set {
                this.girdleConditionField = value;
                this.RaisePropertyChanged("GirdleCondition");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=20)]
        public string CuletCondition {
            get {
                return this.culetConditionField;
            }
            set {
                this.culetConditionField = value;
                this.RaisePropertyChanged("CuletCondition");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=21)]
        public string CuletSize {
            get {
                return this.culetSizeField;
            }
            set {
                this.culetSizeField = value;
                this.RaisePropertyChanged("CuletSize");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=22)]
        public string Polish {
            get {
                return this.polishField;
            }
            set {
                this.polishField = value;
                this.RaisePropertyChanged("Polish");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=23)]
        public string Symmetry {
            get {
                return this.symmetryField;
            }
            set {
                this.symmetryField = value;
                this.RaisePropertyChanged("Symmetry");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=24)]
        public string FluorescenceColor {
            get {
                return this.fluorescenceColorField;
            }
            set {
                this.fluorescenceColorField = value;
                this.RaisePropertyChanged("FluorescenceColor");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=25)]
        public string FluorescenceIntensity {
            get {
                return this.fluorescenceIntensityField;
            }
            set {
                this.fluorescenceIntensityField = value;
                this.RaisePropertyChanged("FluorescenceIntensity");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=26)]
        public decimal CrownHeight {
            get {
                return this.crownHeightField;
            }
            set {
                this.crownHeightField = value;
                this.RaisePropertyChanged("CrownHeight");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=27)]
        public decimal CrownAngle {
            get {
                return this.crownAngleField;
            }
            set {
                this.crownAngleField = value;
                this.RaisePropertyChanged("CrownAngle");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=28)]
        public decimal PavilionDepth {
            get {
                return this.pavilionDepthField;
            }
            set {
                this.pavilionDepthField = value;
                this.RaisePropertyChanged("PavilionDepth");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=29)]
        public decimal PavilionAngle {
            get {
                return this.pavilionAngleField;
            }
            set {
                this.pavilionAngleField = value;
                this.RaisePropertyChanged("PavilionAngle");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=30)]
        public string Make {
            get {
                return this.makeField;
            }
            set {
                this.makeField = value;
                this.RaisePropertyChanged("Make");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=31)]
        public string Cut {
            get {
                return this.cutField;
            }
            set {
                this.cutField = value;
                this.RaisePropertyChanged("Cut");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=32)]
        public string Enhancement {
            get {
                return this.enhancementField;
            }
            set {
                this.enhancementField = value;
                this.RaisePropertyChanged("Enhancement");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=33)]
        public string Comment {
            get {
                return this.commentField;
            }
            set {
                this.commentField = value;
                this.RaisePropertyChanged("Comment");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=34)]
        public string Lab {
            get {
                return this.labField;
            }
            set {
                this.labField = value;
                this.RaisePropertyChanged("Lab");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=35)]
        public string CertificateID {
            get {
                return this.certificateIDField;
            }
            set {
                this.certificateIDField = value;
                this.RaisePropertyChanged("CertificateID");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=36)]
        public string CertificateImage {
            get {
                return this.certificateImageField;
            }
            set {
                this.certificateImageField = value;
                this.RaisePropertyChanged("CertificateImage");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=37)]
        public string LaserInscription {
            get {
                return this.laserInscriptionField;
            }
            set {
                this.laserInscriptionField = value;
                this.RaisePropertyChanged("LaserInscription");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=38)]
        public string VendorStockNumber {
            get {
                return this.vendorStockNumberField;
            }
            set {
                this.vendorStockNumberField = value;
                this.RaisePropertyChanged("VendorStockNumber");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=39)]
        public string MatchingVendorStockNumber {
            get {
                return this.matchingVendorStockNumberField;
            }
            set {
                this.matchingVendorStockNumberField = value;
                this.RaisePropertyChanged("MatchingVendorStockNumber");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=40)]
        public bool IsMatchedPairSeparable {
            get {
                return this.isMatchedPairSeparableField;
            }
            set {
                this.isMatchedPairSeparableField = value;
                this.RaisePropertyChanged("IsMatchedPairSeparable");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=41)]
        public int ParcelStoneCount {
            get {
                return this.parcelStoneCountField;
            }
            set {
                this.parcelStoneCountField = value;
                this.RaisePropertyChanged("ParcelStoneCount");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=42)]
        public decimal RapnetAskingPrice {
            get {
                return this.rapnetAskingPriceField;
            }
            set {
                this.rapnetAskingPriceField = value;
                this.RaisePropertyChanged("RapnetAskingPrice");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=43)]
        public decimal IndexAskingPrice {
            get {
                return this.indexAskingPriceField;
            }
            set {
                this.indexAskingPriceField = value;
                this.RaisePropertyChanged("IndexAskingPrice");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=44)]
        public string Availability {
            get {
                return this.availabilityField;
            }
            set {
                this.availabilityField = value;
                this.RaisePropertyChanged("Availability");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=45)]
        public bool IsActive {
            get {
                return this.isActiveField;
            }
            set {
                this.isActiveField = value;
                this.RaisePropertyChanged("IsActive");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=46)]
        public bool ShowOnRapnet {
            get {
                return this.showOnRapnetField;
            }
            set {
                this.showOnRapnetField = value;
                this.RaisePropertyChanged("ShowOnRapnet");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=47)]
        public bool ShowOnIndex {
            get {
                return this.showOnIndexField;
            }
            set {
                this.showOnIndexField = value;
                this.RaisePropertyChanged("ShowOnIndex");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=48)]
        public string Terms {
            get {
                return this.termsField;
            }
            set {
                this.termsField = value;
                this.RaisePropertyChanged("Terms");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=49)]
        public string TradeShow {
            get {
                return this.tradeShowField;
            }
            set {
                this.tradeShowField = value;
                this.RaisePropertyChanged("TradeShow");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=50)]
        public string CityLocation {
            get {
                return this.cityLocationField;
            }
            set {
                this.cityLocationField = value;
                this.RaisePropertyChanged("CityLocation");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=51)]
        public string StateLocation {
            get {
                return this.stateLocationField;
            }
            set {
                this.stateLocationField = value;
                this.RaisePropertyChanged("StateLocation");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=52)]
        public string CountryLocation {
            get {
                return this.countryLocationField;
            }
            set {
                this.countryLocationField = value;
                this.RaisePropertyChanged("CountryLocation");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=53)]
        public string SarinFile {
            get {
                return this.sarinFileField;
            }
            set {
                this.sarinFileField = value;
                this.RaisePropertyChanged("SarinFile");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=54)]
        public string ClientRowID {
            get {
                return this.clientRowIDField;
            }
            set {
                this.clientRowIDField = value;
                this.RaisePropertyChanged("ClientRowID");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=55)]
        public string EyeClean {
            get {
                return this.eyeCleanField;
            }
            set {
                this.eyeCleanField = value;
                this.RaisePropertyChanged("EyeClean");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=56)]
        public string MemberComments {
            get {
                return this.memberCommentsField;
            }
            set {
                this.memberCommentsField = value;
                this.RaisePropertyChanged("MemberComments");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=57)]
        public string KeyToSymbols {
            get {
                return this.keyToSymbolsField;
            }
            set {
                this.keyToSymbolsField = value;
                this.RaisePropertyChanged("KeyToSymbols");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=58)]
        public decimal StarLength {
            get {
                return this.starLengthField;
            }
            set {
                this.starLengthField = value;
                this.RaisePropertyChanged("StarLength");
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
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(UploadFilesParameters))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(KeepAliveParameters))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DeleteLotParameters))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(UpdateLotParameters))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(UploadLotsParameters))]
    public class MainParameters : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string softwareNameField;
        
        private string softwareVersionField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string SoftwareName {
            get {
                return this.softwareNameField;
            }
            set {
                this.softwareNameField = value;
                this.RaisePropertyChanged("SoftwareName");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string SoftwareVersion {
            get {
                return this.softwareVersionField;
            }
            set {
                this.softwareVersionField = value;
                this.RaisePropertyChanged("SoftwareVersion");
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
    public class UploadFilesParameters : MainParameters {
        
        private byte[] fileContentsField;
        
        private string fileNameField;
        
        private FileUploadTypes fileUploadTypeField;
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary", Order=0)]
        public byte[] FileContents {
            get {
                return this.fileContentsField;
            }
            set {
                this.fileContentsField = value;
                this.RaisePropertyChanged("FileContents");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string FileName {
            get {
                return this.fileNameField;
            }
            set {
                this.fileNameField = value;
                this.RaisePropertyChanged("FileName");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public FileUploadTypes FileUploadType {
            get {
                return this.fileUploadTypeField;
            }
            set {
                this.fileUploadTypeField = value;
                this.RaisePropertyChanged("FileUploadType");
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://technet.rapaport.com/")]
    public class KeepAliveParameters : MainParameters {
        
        private KeepAliveTypes keepAliveTypeField;
        
        private ByFieldTypes byFieldField;
        
        private string fieldValueListField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public KeepAliveTypes KeepAliveType {
            get {
                return this.keepAliveTypeField;
            }
            set {
                this.keepAliveTypeField = value;
                this.RaisePropertyChanged("KeepAliveType");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public ByFieldTypes ByField {
            get {
                return this.byFieldField;
            }
            set {
                this.byFieldField = value;
                this.RaisePropertyChanged("ByField");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public string FieldValueList {
            get {
                return this.fieldValueListField;
            }
            set {
                this.fieldValueListField = value;
                this.RaisePropertyChanged("FieldValueList");
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://technet.rapaport.com/")]
    public class DeleteLotParameters : MainParameters {
        
        private ByFieldTypes byFieldField;
        
        private string fieldValueListField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public ByFieldTypes ByField {
            get {
                return this.byFieldField;
            }
            set {
                this.byFieldField = value;
                this.RaisePropertyChanged("ByField");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string FieldValueList {
            get {
                return this.fieldValueListField;
            }
            set {
                this.fieldValueListField = value;
                this.RaisePropertyChanged("FieldValueList");
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://technet.rapaport.com/")]
    public class UpdateLotParameters : MainParameters {
        
        private Lot lotField;
        
        private ByFieldTypes byFieldField;
        
        private string fieldValueField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public Lot Lot {
            get {
                return this.lotField;
            }
            set {
                this.lotField = value;
                this.RaisePropertyChanged("Lot");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public ByFieldTypes ByField {
            get {
                return this.byFieldField;
            }
            set {
                this.byFieldField = value;
                this.RaisePropertyChanged("ByField");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public string FieldValue {
            get {
                return this.fieldValueField;
            }
            set {
                this.fieldValueField = value;
                this.RaisePropertyChanged("FieldValue");
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://technet.rapaport.com/")]
    public class UploadLotsParameters : MainParameters {
        
        private string lotListField;
        
        private LotListFormatTypes lotListFormatField;
        
        private bool replaceAllField;
        
        private bool firstRowHeadersField;
        
        private ReportOptionTypes reportOptionField;
        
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
        public bool ReplaceAll {
            get {
                return this.replaceAllField;
            }
            set {
                this.replaceAllField = value;
                this.RaisePropertyChanged("ReplaceAll");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public bool FirstRowHeaders {
            get {
                return this.firstRowHeadersField;
            }
            set {
                this.firstRowHeadersField = value;
                this.RaisePropertyChanged("FirstRowHeaders");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public ReportOptionTypes ReportOption {
            get {
                return this.reportOptionField;
            }
            set {
                this.reportOptionField = value;
                this.RaisePropertyChanged("ReportOption");
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://technet.rapaport.com/")]
    public class FileUploadInfo : object, System.ComponentModel.INotifyPropertyChanged {
        
        private FileUploadResultTypes uploadResultField;
        
        private string folderField;
        
        private string uploadResultDetailsField;
        
        private string fileNameField;
        
        private string urlField;
        
        private ImageTypes imageTypeField;
        
        private int rapnetLotIDField;
        
        private int indexLotIDField;
        
        private string vendorStockNumberField;
        
        private System.DateTime dateModifiedField;
        
        private int fileIDField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public FileUploadResultTypes UploadResult {
            get {
                return this.uploadResultField;
            }
            set {
                this.uploadResultField = value;
                this.RaisePropertyChanged("UploadResult");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string Folder {
            get {
                return this.folderField;
            }
            set {
                this.folderField = value;
                this.RaisePropertyChanged("Folder");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public string UploadResultDetails {
            get {
                return this.uploadResultDetailsField;
            }
            set {
                this.uploadResultDetailsField = value;
                this.RaisePropertyChanged("UploadResultDetails");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public string FileName {
            get {
                return this.fileNameField;
            }
            set {
                this.fileNameField = value;
                this.RaisePropertyChanged("FileName");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public string Url {
            get {
                return this.urlField;
            }
            set {
                this.urlField = value;
                this.RaisePropertyChanged("Url");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public ImageTypes ImageType {
            get {
                return this.imageTypeField;
            }
            set {
                this.imageTypeField = value;
                this.RaisePropertyChanged("ImageType");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public int RapnetLotID {
            get {
                return this.rapnetLotIDField;
            }
            set {
                this.rapnetLotIDField = value;
                this.RaisePropertyChanged("RapnetLotID");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public int IndexLotID {
            get {
                return this.indexLotIDField;
            }
            set {
                this.indexLotIDField = value;
                this.RaisePropertyChanged("IndexLotID");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        public string VendorStockNumber {
            get {
                return this.vendorStockNumberField;
            }
            set {
                this.vendorStockNumberField = value;
                this.RaisePropertyChanged("VendorStockNumber");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=9)]
        public System.DateTime DateModified {
            get {
                return this.dateModifiedField;
            }
            set {
                this.dateModifiedField = value;
                this.RaisePropertyChanged("DateModified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=10)]
        public int FileID {
            get {
                return this.fileIDField;
            }
            set {
                this.fileIDField = value;
                this.RaisePropertyChanged("FileID");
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
    public class Step : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string stepNameField;
        
        private System.DateTime startTimeField;
        
        private System.DateTime endTimeField;
        
        private string durationField;
        
        private string commentsField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string StepName {
            get {
                return this.stepNameField;
            }
            set {
                this.stepNameField = value;
                this.RaisePropertyChanged("StepName");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public System.DateTime StartTime {
            get {
                return this.startTimeField;
            }
            set {
                this.startTimeField = value;
                this.RaisePropertyChanged("StartTime");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public System.DateTime EndTime {
            get {
                return this.endTimeField;
            }
            set {
                this.endTimeField = value;
                this.RaisePropertyChanged("EndTime");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public string Duration {
            get {
                return this.durationField;
            }
            set {
                this.durationField = value;
                this.RaisePropertyChanged("Duration");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public string Comments {
            get {
                return this.commentsField;
            }
            set {
                this.commentsField = value;
                this.RaisePropertyChanged("Comments");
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
    public class UploadError : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string errorDetailsField;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=0)]
        public string ErrorDetails {
            get {
                return this.errorDetailsField;
            }
            set {
                this.errorDetailsField = value;
                this.RaisePropertyChanged("ErrorDetails");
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
}

#pragma warning restore 1591
