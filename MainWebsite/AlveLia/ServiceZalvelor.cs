namespace MainWebsite.AlveLia {
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class NORNEVIA_ChargeDetails {
        
        private string descriptionField;
        
        private double listChargeField;
        
        private double customerChargeField;

        /// <remarks/>
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        /// <remarks/>
        public double ListCharge {
            get {
                return this.listChargeField;
            }
            set {
                this.listChargeField = value;
            }
        }
        
        /// <remarks/>
        public double CustomerCharge {
            get {
                return this.customerChargeField;
            }
            set {
                this.customerChargeField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class ChargesDetailsReplyInfo {
        
        private NotificationType notificationTypeField;
        
        private string messageField;
        
        private NORNEVIA_ChargeDetails[] chargesDetailsField;

        /// <remarks/>
        public NotificationType NotificationType {
            get {
                return this.notificationTypeField;
            }
            set {
                this.notificationTypeField = value;
            }
        }
        
        /// <remarks/>
        public string Message {
            get {
                return this.messageField;
            }
            set {
                this.messageField = value;
            }
        }
        
        /// <remarks/>
        public NORNEVIA_ChargeDetails[] ChargesDetails {
            get {
                return this.chargesDetailsField;
            }
            set {
                this.chargesDetailsField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class NORNEVIA_ServiceCharge {
        
        private NORNEVIA_CourierType courierTypeField;
        
        private NORNEVIA_ServiceType serviceTypeField;
        
        private double totalChargeField;

        /// <remarks/>
        public NORNEVIA_CourierType CourierType {
            get {
                return this.courierTypeField;
            }
            set {
                this.courierTypeField = value;
            }
        }
        
        /// <remarks/>
        public NORNEVIA_ServiceType ServiceType {
            get {
                return this.serviceTypeField;
            }
            set {
                this.serviceTypeField = value;
            }
        }
        
        /// <remarks/>
        public double TotalCharge {
            get {
                return this.totalChargeField;
            }
            set {
                this.totalChargeField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class ServicesChargeReplyInfo {
        
        private NotificationType notificationTypeField;
        
        private string messageField;
        
        private NORNEVIA_ServiceCharge[] servicesChargeField;

        /// <remarks/>
        public NotificationType NotificationType {
            get {
                return this.notificationTypeField;
            }
            set {
                this.notificationTypeField = value;
            }
        }
        
        /// <remarks/>
        public string Message {
            get {
                return this.messageField;
            }
            set {
                this.messageField = value;
            }
        }
        
        /// <remarks/>
        public NORNEVIA_ServiceCharge[] ServicesCharge {
            get {
                return this.servicesChargeField;
            }
            set {
                this.servicesChargeField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class NORNEVIA_CommodityType {
        
        private int idField;
        
        private string descriptionField;
        
        private string harmonizeCodeField;

        /// <remarks/>
        public int Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        /// <remarks/>
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        /// <remarks/>
        public string HarmonizeCode {
            get {
                return this.harmonizeCodeField;
            }
            set {
                this.harmonizeCodeField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class CommodityTypesReplyInfo {
        
        private NotificationType notificationTypeField;
        
        private string messageField;
        
        private NORNEVIA_CommodityType[] commodityTypesField;

        /// <remarks/>
        public NotificationType NotificationType {
            get {
                return this.notificationTypeField;
            }
            set {
                this.notificationTypeField = value;
            }
        }
        
        /// <remarks/>
        public string Message {
            get {
                return this.messageField;
            }
            set {
                this.messageField = value;
            }
        }
        
        /// <remarks/>
        public NORNEVIA_CommodityType[] CommodityTypes {
            get {
                return this.commodityTypesField;
            }
            set {
                this.commodityTypesField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class BookingReplyInfo {
        
        private BookingNotificationType notificationTypeField;
        
        private string messageField;
        
        private NORNEVIA_CourierType courierTypeField;

        /// <remarks/>
        public BookingNotificationType NotificationType {
            get {
                return this.notificationTypeField;
            }
            set {
                this.notificationTypeField = value;
            }
        }
        
        /// <remarks/>
        public string Message {
            get {
                return this.messageField;
            }
            set {
                this.messageField = value;
            }
        }
        
        /// <remarks/>
        public NORNEVIA_CourierType CourierType {
            get {
                return this.courierTypeField;
            }
            set {
                this.courierTypeField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class NORNEVIA_CommodityDetails {
        
        private int commodityTypeIdField;
        
        private string countryCodeOfManufactureField;
        
        private double customsValueField;
        
        private double weightField;
        
        private NORNEVIA_QTYType weightTypeField;
        
        private int qTYField;
        
        private NORNEVIA_QTYType qTYTypeField;
        
        private double caratsField;
        
        private string harmonizedCodeField;

        /// <remarks/>
        public int CommodityTypeId {
            get {
                return this.commodityTypeIdField;
            }
            set {
                this.commodityTypeIdField = value;
            }
        }
        
        /// <remarks/>
        public string CountryCodeOfManufacture {
            get {
                return this.countryCodeOfManufactureField;
            }
            set {
                this.countryCodeOfManufactureField = value;
            }
        }
        
        /// <remarks/>
        public double CustomsValue {
            get {
                return this.customsValueField;
            }
            set {
                this.customsValueField = value;
            }
        }
        
        /// <remarks/>
        public double Weight {
            get {
                return this.weightField;
            }
            set {
                this.weightField = value;
            }
        }
        
        /// <remarks/>
        public NORNEVIA_QTYType WeightType {
            get {
                return this.weightTypeField;
            }
            set {
                this.weightTypeField = value;
            }
        }
        
        /// <remarks/>
        public int QTY {
            get {
                return this.qTYField;
            }
            set {
                this.qTYField = value;
            }
        }
        
        /// <remarks/>
        public NORNEVIA_QTYType QTYType {
            get {
                return this.qTYTypeField;
            }
            set {
                this.qTYTypeField = value;
            }
        }
        
        /// <remarks/>
        public double Carats {
            get {
                return this.caratsField;
            }
            set {
                this.caratsField = value;
            }
        }
        
        /// <remarks/>
        public string HarmonizedCode {
            get {
                return this.harmonizedCodeField;
            }
            set {
                this.harmonizedCodeField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(NORNEVIA_InternationalShipment))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(NORNEVIA_DomesticShipment))]
    public partial class BaseShipmentDetails {
        
        private string consigneeNameField;
        
        private string consigneeCompanyNameField;
        
        private string consigneeNameOnLabelField;
        
        private string consigneeAddress1Field;
        
        private string consigneeAddress2Field;
        
        private string consigneeZipCodeField;
        
        private string consigneePhoneCountryCodeField;
        
        private string consigneePhoneAreaCodeField;
        
        private string consigneePhoneNumberField;
        
        private string consigneeReferenceField;
        
        private string consigneeEmailField;
        
        private string additionalEmailForPickupAndDeliveryField;
        
        private string remarksField;
        
        private bool isSaturdayDeliveryField;
        
        private bool isResidentialAddressField;
        
        private double packageWeightField;
        
        private double liabilityValueUSDField;
        
        private System.DateTime pickUpDateTimeField;
        
        private double packageLengthField;
        
        private double packageWidthField;
        
        private double packageHeightField;
        
        private NORNEVIA_PickupMethodType pickupMethodField;
        
        private string shipperReferenceField;
        
        private string pickupAddressField;
        
        private string pickupZipCodeField;
        
        private string pickupCityField;
        
        private string pickupStateField;
        
        private string pickupPhoneNumberField;
        
        private string[] pONumbersField;
        
        private string invoiceNumberField;
        
        private bool isEcommerceField;
        
        private string selectedShippingMethodDescField;
        
        private string ecommercePlatformIDField;
        
        private string ecommerceStoreUrlField;

        /// <remarks/>
        public string ConsigneeName {
            get {
                return this.consigneeNameField;
            }
            set {
                this.consigneeNameField = value;
            }
        }
        
        /// <remarks/>
        public string ConsigneeCompanyName {
            get {
                return this.consigneeCompanyNameField;
            }
            set {
                this.consigneeCompanyNameField = value;
            }
        }
        
        /// <remarks/>
        public string ConsigneeNameOnLabel {
            get {
                return this.consigneeNameOnLabelField;
            }
            set {
                this.consigneeNameOnLabelField = value;
            }
        }
        
        /// <remarks/>
        public string ConsigneeAddress1 {
            get {
                return this.consigneeAddress1Field;
            }
            set {
                this.consigneeAddress1Field = value;
            }
        }
        
        /// <remarks/>
        public string ConsigneeAddress2 {
            get {
                return this.consigneeAddress2Field;
            }
            set {
                this.consigneeAddress2Field = value;
            }
        }
        
        /// <remarks/>
        public string ConsigneeZipCode {
            get {
                return this.consigneeZipCodeField;
            }
            set {
                this.consigneeZipCodeField = value;
            }
        }
        
        /// <remarks/>
        public string ConsigneePhoneCountryCode {
            get {
                return this.consigneePhoneCountryCodeField;
            }
            set {
                this.consigneePhoneCountryCodeField = value;
            }
        }
        
        /// <remarks/>
        public string ConsigneePhoneAreaCode {
            get {
                return this.consigneePhoneAreaCodeField;
            }
            set {
                this.consigneePhoneAreaCodeField = value;
            }
        }
        
        /// <remarks/>
        public string ConsigneePhoneNumber {
            get {
                return this.consigneePhoneNumberField;
            }
            set {
                this.consigneePhoneNumberField = value;
            }
        }
        
        /// <remarks/>
        public string ConsigneeReference {
            get {
                return this.consigneeReferenceField;
            }
            set {
                this.consigneeReferenceField = value;
            }
        }
        
        /// <remarks/>
        public string ConsigneeEmail {
            get {
                return this.consigneeEmailField;
            }
            set {
                this.consigneeEmailField = value;
            }
        }
        
        /// <remarks/>
        public string AdditionalEmailForPickupAndDelivery {
            get {
                return this.additionalEmailForPickupAndDeliveryField;
            }
            set {
                this.additionalEmailForPickupAndDeliveryField = value;
            }
        }
        
        /// <remarks/>
        public string Remarks {
            get {
                return this.remarksField;
            }
            set {
                this.remarksField = value;
            }
        }
        
        /// <remarks/>
        public bool IsSaturdayDelivery {
            get {
                return this.isSaturdayDeliveryField;
            }
            set {
                this.isSaturdayDeliveryField = value;
            }
        }
        
        /// <remarks/>
        public bool IsResidentialAddress {
            get {
                return this.isResidentialAddressField;
            }
            set {
                this.isResidentialAddressField = value;
            }
        }
        
        /// <remarks/>
        public double PackageWeight {
            get {
                return this.packageWeightField;
            }
            set {
                this.packageWeightField = value;
            }
        }
        
        /// <remarks/>
        public double LiabilityValueUSD {
            get {
                return this.liabilityValueUSDField;
            }
            set {
                this.liabilityValueUSDField = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime PickUpDateTime {
            get {
                return this.pickUpDateTimeField;
            }
            set {
                this.pickUpDateTimeField = value;
            }
        }
        
        /// <remarks/>
        public double PackageLength {
            get {
                return this.packageLengthField;
            }
            set {
                this.packageLengthField = value;
            }
        }
        
        /// <remarks/>
        public double PackageWidth {
            get {
                return this.packageWidthField;
            }
            set {
                this.packageWidthField = value;
            }
        }
        
        /// <remarks/>
        public double PackageHeight {
            get {
                return this.packageHeightField;
            }
            set {
                this.packageHeightField = value;
            }
        }
        
        /// <remarks/>
        public NORNEVIA_PickupMethodType PickupMethod {
            get {
                return this.pickupMethodField;
            }
            set {
                this.pickupMethodField = value;
            }
        }
        
        /// <remarks/>
        public string ShipperReference {
            get {
                return this.shipperReferenceField;
            }
            set {
                this.shipperReferenceField = value;
            }
        }
        
        /// <remarks/>
        public string PickupAddress {
            get {
                return this.pickupAddressField;
            }
            set {
                this.pickupAddressField = value;
            }
        }
        
        /// <remarks/>
        public string PickupZipCode {
            get {
                return this.pickupZipCodeField;
            }
            set {
                this.pickupZipCodeField = value;
            }
        }
        
        /// <remarks/>
        public string PickupCity {
            get {
                return this.pickupCityField;
            }
            set {
                this.pickupCityField = value;
            }
        }
        
        /// <remarks/>
        public string PickupState {
            get {
                return this.pickupStateField;
            }
            set {
                this.pickupStateField = value;
            }
        }
        
        /// <remarks/>
        public string PickupPhoneNumber {
            get {
                return this.pickupPhoneNumberField;
            }
            set {
                this.pickupPhoneNumberField = value;
            }
        }
        
        /// <remarks/>
        public string[] PONumbers {
            get {
                return this.pONumbersField;
            }
            set {
                this.pONumbersField = value;
            }
        }
        
        /// <remarks/>
        public string InvoiceNumber {
            get {
                return this.invoiceNumberField;
            }
            set {
                this.invoiceNumberField = value;
            }
        }
        
        /// <remarks/>
        public bool IsEcommerce {
            get {
                return this.isEcommerceField;
            }
            set {
                this.isEcommerceField = value;
            }
        }

        /// <remarks/>
        public string SelectedShippingMethodDesc {
            get {
                return this.selectedShippingMethodDescField;
            }
            set {
                this.selectedShippingMethodDescField = value;
            }
        }

        /// <remarks/>
        public string EcommercePlatformID {
            get {
                return this.ecommercePlatformIDField;
            }
            set {
                this.ecommercePlatformIDField = value;
            }
        }
        
        /// <remarks/>
        public string EcommerceStoreUrl {
            get {
                return this.ecommerceStoreUrlField;
            }
            set {
                this.ecommerceStoreUrlField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class NORNEVIA_InternationalShipment : BaseShipmentDetails {
        
        private string consigneeCountryCodeField;
        
        private string consigneeCityField;
        
        private string consigneeStateCodeField;
        
        private NORNEVIA_AESCustomsExemptionType aESCustomsExemptionTypeField;
        
        private string own_ITN_NumberField;
        
        private bool is_EEI_RequiredField;
        
        private NORNEVIA_InternationalSignatureOption signatureOptionField;
        
        private NORNEVIA_InternationalPackageType packageTypeField;
        
        private NORNEVIA_CommodityDetails[] commoditiesDetailsField;
        
        private string vatNumberField;
        
        private string commercialInvoiceRemarkField;

        /// <remarks/>
        public string ConsigneeCountryCode {
            get {
                return this.consigneeCountryCodeField;
            }
            set {
                this.consigneeCountryCodeField = value;
            }
        }
        
        /// <remarks/>
        public string ConsigneeCity {
            get {
                return this.consigneeCityField;
            }
            set {
                this.consigneeCityField = value;
            }
        }
        
        /// <remarks/>
        public string ConsigneeStateCode {
            get {
                return this.consigneeStateCodeField;
            }
            set {
                this.consigneeStateCodeField = value;
            }
        }
        
        /// <remarks/>
        public NORNEVIA_AESCustomsExemptionType AESCustomsExemptionType {
            get {
                return this.aESCustomsExemptionTypeField;
            }
            set {
                this.aESCustomsExemptionTypeField = value;
            }
        }
        
        /// <remarks/>
        public string Own_ITN_Number {
            get {
                return this.own_ITN_NumberField;
            }
            set {
                this.own_ITN_NumberField = value;
            }
        }
        
        /// <remarks/>
        public bool Is_EEI_Required {
            get {
                return this.is_EEI_RequiredField;
            }
            set {
                this.is_EEI_RequiredField = value;
            }
        }
        
        /// <remarks/>
        public NORNEVIA_InternationalSignatureOption SignatureOption {
            get {
                return this.signatureOptionField;
            }
            set {
                this.signatureOptionField = value;
            }
        }
        
        /// <remarks/>
        public NORNEVIA_InternationalPackageType PackageType {
            get {
                return this.packageTypeField;
            }
            set {
                this.packageTypeField = value;
            }
        }
        
        /// <remarks/>
        public NORNEVIA_CommodityDetails[] CommoditiesDetails {
            get {
                return this.commoditiesDetailsField;
            }
            set {
                this.commoditiesDetailsField = value;
            }
        }
        
        /// <remarks/>
        public string VatNumber {
            get {
                return this.vatNumberField;
            }
            set {
                this.vatNumberField = value;
            }
        }
        
        /// <remarks/>
        public string CommercialInvoiceRemark {
            get {
                return this.commercialInvoiceRemarkField;
            }
            set {
                this.commercialInvoiceRemarkField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class NORNEVIA_DomesticShipment : BaseShipmentDetails {
        
        private NORNEVIA_CourierType courierTypeField;
        
        private NORNEVIA_ServiceType serviceTypeField;
        
        private NORNEVIA_DomesticPackageType packageTypeField;
        
        private NORNEVIA_DomesticSignatureOption signatureOptionField;
        
        private bool isCODShipmentField;
        
        private double cODValueUSDField;
        
        private NORNEVIA_CODPaymentMethodsType cODPaymentMethodField;

        /// <remarks/>
        public NORNEVIA_CourierType CourierType {
            get {
                return this.courierTypeField;
            }
            set {
                this.courierTypeField = value;
            }
        }
        
        /// <remarks/>
        public NORNEVIA_ServiceType ServiceType {
            get {
                return this.serviceTypeField;
            }
            set {
                this.serviceTypeField = value;
            }
        }
        
        /// <remarks/>
        public NORNEVIA_DomesticPackageType PackageType {
            get {
                return this.packageTypeField;
            }
            set {
                this.packageTypeField = value;
            }
        }
        
        /// <remarks/>
        public NORNEVIA_DomesticSignatureOption SignatureOption {
            get {
                return this.signatureOptionField;
            }
            set {
                this.signatureOptionField = value;
            }
        }
        
        /// <remarks/>
        public bool IsCODShipment {
            get {
                return this.isCODShipmentField;
            }
            set {
                this.isCODShipmentField = value;
            }
        }
        
        /// <remarks/>
        public double CODValueUSD {
            get {
                return this.cODValueUSDField;
            }
            set {
                this.cODValueUSDField = value;
            }
        }
        
        /// <remarks/>
        public NORNEVIA_CODPaymentMethodsType CODPaymentMethod {
            get {
                return this.cODPaymentMethodField;
            }
            set {
                this.cODPaymentMethodField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class DocumentReplyInfo {
        
        private NotificationType notificationTypeField;
        
        private string messageField;
        
        private byte[] fileStreamField;

        /// <remarks/>
        public NotificationType NotificationType {
            get {
                return this.notificationTypeField;
            }
            set {
                this.notificationTypeField = value;
            }
        }
        
        /// <remarks/>
        public string Message {
            get {
                return this.messageField;
            }
            set {
                this.messageField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] FileStream {
            get {
                return this.fileStreamField;
            }
            set {
                this.fileStreamField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class CommodityDetails {
        
        private string commodityTypeDescriptionField;
        
        private double customsValueField;
        
        private string countryCodeOfManufactureField;
        
        private double weightField;
        
        private double caratsField;
        
        private int quantityField;

        /// <remarks/>
        public string CommodityTypeDescription {
            get {
                return this.commodityTypeDescriptionField;
            }
            set {
                this.commodityTypeDescriptionField = value;
            }
        }
        
        /// <remarks/>
        public double CustomsValue {
            get {
                return this.customsValueField;
            }
            set {
                this.customsValueField = value;
            }
        }
        
        /// <remarks/>
        public string CountryCodeOfManufacture {
            get {
                return this.countryCodeOfManufactureField;
            }
            set {
                this.countryCodeOfManufactureField = value;
            }
        }
        
        /// <remarks/>
        public double Weight {
            get {
                return this.weightField;
            }
            set {
                this.weightField = value;
            }
        }
        
        /// <remarks/>
        public double Carats {
            get {
                return this.caratsField;
            }
            set {
                this.caratsField = value;
            }
        }
        
        /// <remarks/>
        public int Quantity {
            get {
                return this.quantityField;
            }
            set {
                this.quantityField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class InternationalShipment {
        
        private string consigneeNameField;
        
        private string consigneeAddressField;
        
        private string consigneeCountryCodeField;
        
        private string consigneeCityField;
        
        private string consigneeZipCodeField;
        
        private string consigneePhoneField;
        
        private double measurementSizeCM1Field;
        
        private double measurementSizeCM2Field;
        
        private double measurementSizeCM3Field;
        
        private double weightField;
        
        private WeightUnitType weightMeasureUnitField;
        
        private int parcelsField;
        
        private double liabilityValueUSDField;
        
        private string specialInstractionsField;
        
        private LiabilityOption liabilityOptionField;
        
        private string[] sealNumbersField;
        
        private PaymentMethodType paymentMethodField;
        
        private bool isCarnetField;
        
        private bool isCODField;
        
        private bool isDrawBackField;
        
        private bool isTIBField;
        
        private bool isReturnShipmentField;
        
        private bool isRegistrationField;
        
        private CommodityDetails[] commoditiesDetailsField;
        
        private ShippingMethodType shippingMethodField;
        
        private string airportCodeField;

        /// <remarks/>
        public string ConsigneeName {
            get {
                return this.consigneeNameField;
            }
            set {
                this.consigneeNameField = value;
            }
        }
        
        /// <remarks/>
        public string ConsigneeAddress {
            get {
                return this.consigneeAddressField;
            }
            set {
                this.consigneeAddressField = value;
            }
        }
        
        /// <remarks/>
        public string ConsigneeCountryCode {
            get {
                return this.consigneeCountryCodeField;
            }
            set {
                this.consigneeCountryCodeField = value;
            }
        }
        
        /// <remarks/>
        public string ConsigneeCity {
            get {
                return this.consigneeCityField;
            }
            set {
                this.consigneeCityField = value;
            }
        }
        
        /// <remarks/>
        public string ConsigneeZipCode {
            get {
                return this.consigneeZipCodeField;
            }
            set {
                this.consigneeZipCodeField = value;
            }
        }
        
        /// <remarks/>
        public string ConsigneePhone {
            get {
                return this.consigneePhoneField;
            }
            set {
                this.consigneePhoneField = value;
            }
        }
        
        /// <remarks/>
        public double MeasurementSizeCM1 {
            get {
                return this.measurementSizeCM1Field;
            }
            set {
                this.measurementSizeCM1Field = value;
            }
        }
        
        /// <remarks/>
        public double MeasurementSizeCM2 {
            get {
                return this.measurementSizeCM2Field;
            }
            set {
                this.measurementSizeCM2Field = value;
            }
        }
        
        /// <remarks/>
        public double MeasurementSizeCM3 {
            get {
                return this.measurementSizeCM3Field;
            }
            set {
                this.measurementSizeCM3Field = value;
            }
        }
        
        /// <remarks/>
        public double Weight {
            get {
                return this.weightField;
            }
            set {
                this.weightField = value;
            }
        }
        
        /// <remarks/>
        public WeightUnitType WeightMeasureUnit {
            get {
                return this.weightMeasureUnitField;
            }
            set {
                this.weightMeasureUnitField = value;
            }
        }
        
        /// <remarks/>
        public int Parcels {
            get {
                return this.parcelsField;
            }
            set {
                this.parcelsField = value;
            }
        }
        
        /// <remarks/>
        public double LiabilityValueUSD {
            get {
                return this.liabilityValueUSDField;
            }
            set {
                this.liabilityValueUSDField = value;
            }
        }
        
        /// <remarks/>
        public string SpecialInstractions {
            get {
                return this.specialInstractionsField;
            }
            set {
                this.specialInstractionsField = value;
            }
        }
        
        /// <remarks/>
        public LiabilityOption LiabilityOption {
            get {
                return this.liabilityOptionField;
            }
            set {
                this.liabilityOptionField = value;
            }
        }
        
        /// <remarks/>
        public string[] SealNumbers {
            get {
                return this.sealNumbersField;
            }
            set {
                this.sealNumbersField = value;
            }
        }
        
        /// <remarks/>
        public PaymentMethodType PaymentMethod {
            get {
                return this.paymentMethodField;
            }
            set {
                this.paymentMethodField = value;
            }
        }
        
        /// <remarks/>
        public bool IsCarnet {
            get {
                return this.isCarnetField;
            }
            set {
                this.isCarnetField = value;
            }
        }
        
        /// <remarks/>
        public bool IsCOD {
            get {
                return this.isCODField;
            }
            set {
                this.isCODField = value;
            }
        }
        
        /// <remarks/>
        public bool IsDrawBack {
            get {
                return this.isDrawBackField;
            }
            set {
                this.isDrawBackField = value;
            }
        }
        
        /// <remarks/>
        public bool IsTIB {
            get {
                return this.isTIBField;
            }
            set {
                this.isTIBField = value;
            }
        }
        
        /// <remarks/>
        public bool IsReturnShipment {
            get {
                return this.isReturnShipmentField;
            }
            set {
                this.isReturnShipmentField = value;
            }
        }
        
        /// <remarks/>
        public bool IsRegistration {
            get {
                return this.isRegistrationField;
            }
            set {
                this.isRegistrationField = value;
            }
        }
        
        /// <remarks/>
        public CommodityDetails[] CommoditiesDetails {
            get {
                return this.commoditiesDetailsField;
            }
            set {
                this.commoditiesDetailsField = value;
            }
        }
        
        /// <remarks/>
        public ShippingMethodType ShippingMethod {
            get {
                return this.shippingMethodField;
            }
            set {
                this.shippingMethodField = value;
            }
        }
        
        /// <remarks/>
        public string AirportCode {
            get {
                return this.airportCodeField;
            }
            set {
                this.airportCodeField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class ProcessReplyInfo {
        
        private NotificationType notificationTypeField;
        
        private string messageField;

        /// <remarks/>
        public NotificationType NotificationType {
            get {
                return this.notificationTypeField;
            }
            set {
                this.notificationTypeField = value;
            }
        }
        
        /// <remarks/>
        public string Message {
            get {
                return this.messageField;
            }
            set {
                this.messageField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class DomesticShipment {
        
        private string consigneeNameField;
        
        private string consigneeAddressField;
        
        private string consigneeCityField;
        
        private string consigneeStateField;
        
        private string consigneeZipCodeField;
        
        private string consigneeAttnField;
        
        private string consigneeSTEField;
        
        private string consigneePhoneField;
        
        private double weightField;
        
        private WeightUnitType weightMeasureUnitField;
        
        private double liabilityValueUSDField;
        
        private string sealNumberField;
        
        private int parcelsField;
        
        private PaymentMethodType paymentMethodField;
        
        private string specialInstractionsField;
        
        private string descriptionOfPropertyField;
        
        private string internalMemoField;
        
        private bool windowToWindowField;

        /// <remarks/>
        public string ConsigneeName {
            get {
                return this.consigneeNameField;
            }
            set {
                this.consigneeNameField = value;
            }
        }
        
        /// <remarks/>
        public string ConsigneeAddress {
            get {
                return this.consigneeAddressField;
            }
            set {
                this.consigneeAddressField = value;
            }
        }
        
        /// <remarks/>
        public string ConsigneeCity {
            get {
                return this.consigneeCityField;
            }
            set {
                this.consigneeCityField = value;
            }
        }
        
        /// <remarks/>
        public string ConsigneeState {
            get {
                return this.consigneeStateField;
            }
            set {
                this.consigneeStateField = value;
            }
        }
        
        /// <remarks/>
        public string ConsigneeZipCode {
            get {
                return this.consigneeZipCodeField;
            }
            set {
                this.consigneeZipCodeField = value;
            }
        }
        
        /// <remarks/>
        public string ConsigneeAttn {
            get {
                return this.consigneeAttnField;
            }
            set {
                this.consigneeAttnField = value;
            }
        }
        
        /// <remarks/>
        public string ConsigneeSTE {
            get {
                return this.consigneeSTEField;
            }
            set {
                this.consigneeSTEField = value;
            }
        }
        
        /// <remarks/>
        public string ConsigneePhone {
            get {
                return this.consigneePhoneField;
            }
            set {
                this.consigneePhoneField = value;
            }
        }
        
        /// <remarks/>
        public double Weight {
            get {
                return this.weightField;
            }
            set {
                this.weightField = value;
            }
        }
        
        /// <remarks/>
        public WeightUnitType WeightMeasureUnit {
            get {
                return this.weightMeasureUnitField;
            }
            set {
                this.weightMeasureUnitField = value;
            }
        }
        
        /// <remarks/>
        public double LiabilityValueUSD {
            get {
                return this.liabilityValueUSDField;
            }
            set {
                this.liabilityValueUSDField = value;
            }
        }
        
        /// <remarks/>
        public string SealNumber {
            get {
                return this.sealNumberField;
            }
            set {
                this.sealNumberField = value;
            }
        }
        
        /// <remarks/>
        public int Parcels {
            get {
                return this.parcelsField;
            }
            set {
                this.parcelsField = value;
            }
        }
        
        /// <remarks/>
        public PaymentMethodType PaymentMethod {
            get {
                return this.paymentMethodField;
            }
            set {
                this.paymentMethodField = value;
            }
        }
        
        /// <remarks/>
        public string SpecialInstractions {
            get {
                return this.specialInstractionsField;
            }
            set {
                this.specialInstractionsField = value;
            }
        }
        
        /// <remarks/>
        public string DescriptionOfProperty {
            get {
                return this.descriptionOfPropertyField;
            }
            set {
                this.descriptionOfPropertyField = value;
            }
        }
        
        /// <remarks/>
        public string InternalMemo {
            get {
                return this.internalMemoField;
            }
            set {
                this.internalMemoField = value;
            }
        }
        
        /// <remarks/>
        public bool WindowToWindow {
            get {
                return this.windowToWindowField;
            }
            set {
                this.windowToWindowField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.3761.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class CreateDomesticShipmentCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        
        internal CreateDomesticShipmentCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public ProcessReplyInfo Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ProcessReplyInfo)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.3761.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class CreateInternationalShipmentCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        
        internal CreateInternationalShipmentCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public ProcessReplyInfo Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ProcessReplyInfo)(this.results[0]));
            }
        }
    }
}
