namespace MainWebsite.AlveLia {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Diagnostics.CodeAnalysis;
    using System.Security;
    using System.Web.Services;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class UserAuthenticationInfo {
        
        private string userNameField;
        
        private string userPasswordField;
        
        private string userStationCodeField;
        
        private int sourceTypeIdField;
        
        public string UserName {
            get {
                return this.userNameField;
            }
            set {
                this.userNameField = value;
            }
        }
        
        public string UserPassword {
            get {
                return this.userPasswordField;
            }
            set {
                this.userPasswordField = value;
            }
        }
        
        public string UserStationCode {
            get {
                return this.userStationCodeField;
            }
            set {
                this.userStationCodeField = value;
            }
        }
        
        public int SourceTypeId {
            get {
                return this.sourceTypeIdField;
            }
            set {
                this.sourceTypeIdField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class ImageDetails {
        
        private string imageNameField;
        
        private string imagePathField;
        
        public string ImageName {
            get {
                return this.imageNameField;
            }
            set {
                this.imageNameField = value;
            }
        }
        
        public string ImagePath {
            get {
                return this.imagePathField;
            }
            set {
                this.imagePathField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class PrivateDataReplyInfo {
        
        private bool isFailedField;
        
        private string errorMessageField;
        
        private System.Data.DataSet privateDataField;
        
        public bool IsFailed {
            get {
                return this.isFailedField;
            }
            set {
                this.isFailedField = value;
            }
        }
        
        public string ErrorMessage {
            get {
                return this.errorMessageField;
            }
            set {
                this.errorMessageField = value;
            }
        }
        
        public System.Data.DataSet PrivateData {
            get {
                return this.privateDataField;
            }
            set {
                this.privateDataField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class NORNEVIA_EcommerceAppLogDetails {
        
        private string storeIdField;
        
        private string messageTextField;
        
        private string messageTypeField;
        
        private string orderNumberField;
        
        private string userNameField;
        
        private string stationCodeField;
        
        private NORNEVIA_EcommercePlatformType platformTypeField;
        
        private System.DateTime logCreatedDateTimeField;
        
        public string StoreId {
            get {
                return this.storeIdField;
            }
            set {
                this.storeIdField = value;
            }
        }
        
        public string MessageText {
            get {
                return this.messageTextField;
            }
            set {
                this.messageTextField = value;
            }
        }
        
        public string MessageType {
            get {
                return this.messageTypeField;
            }
            set {
                this.messageTypeField = value;
            }
        }
        
        public string OrderNumber {
            get {
                return this.orderNumberField;
            }
            set {
                this.orderNumberField = value;
            }
        }
        
        public string UserName {
            get {
                return this.userNameField;
            }
            set {
                this.userNameField = value;
            }
        }
        
        public string StationCode {
            get {
                return this.stationCodeField;
            }
            set {
                this.stationCodeField = value;
            }
        }
        
        public NORNEVIA_EcommercePlatformType PlatformType {
            get {
                return this.platformTypeField;
            }
            set {
                this.platformTypeField = value;
            }
        }
        
        public System.DateTime LogCreatedDateTime {
            get {
                return this.logCreatedDateTimeField;
            }
            set {
                this.logCreatedDateTimeField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class NORNEVIA_EcommerceCustomerDetails {
        
        private string storeIdField;
        
        private string companyNameField;
        
        private string companyWebsiteField;
        
        private string contactPersonField;
        
        private string customerPhoneField;
        
        private string customerEmailField;
        
        private string userCodeField;
        
        private string customerReferenceField;
        
        private NORNEVIA_EcommercePlatformType platformTypeField;
        
        public string StoreId {
            get {
                return this.storeIdField;
            }
            set {
                this.storeIdField = value;
            }
        }
        
        public string CompanyName {
            get {
                return this.companyNameField;
            }
            set {
                this.companyNameField = value;
            }
        }
        
        public string CompanyWebsite {
            get {
                return this.companyWebsiteField;
            }
            set {
                this.companyWebsiteField = value;
            }
        }
        
        public string ContactPerson {
            get {
                return this.contactPersonField;
            }
            set {
                this.contactPersonField = value;
            }
        }
        
        public string CustomerPhone {
            get {
                return this.customerPhoneField;
            }
            set {
                this.customerPhoneField = value;
            }
        }
        
        public string CustomerEmail {
            get {
                return this.customerEmailField;
            }
            set {
                this.customerEmailField = value;
            }
        }
        
        public string UserCode {
            get {
                return this.userCodeField;
            }
            set {
                this.userCodeField = value;
            }
        }
        
        public string CustomerReference {
            get {
                return this.customerReferenceField;
            }
            set {
                this.customerReferenceField = value;
            }
        }
        
        public NORNEVIA_EcommercePlatformType PlatformType {
            get {
                return this.platformTypeField;
            }
            set {
                this.platformTypeField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class NORNEVIA_EcommerceReplyInfo {
        
        private NORNEVIA_NotificationType notificationTypeField;
        
        private string messageField;
        
        private NORNEVIA_EcommerceStoreDetails storeDetailsField;
        
        public NORNEVIA_NotificationType NotificationType {
            get {
                return this.notificationTypeField;
            }
            set {
                this.notificationTypeField = value;
            }
        }
        
        public string Message {
            get {
                return this.messageField;
            }
            set {
                this.messageField = value;
            }
        }
        
        public NORNEVIA_EcommerceStoreDetails StoreDetails {
            get {
                return this.storeDetailsField;
            }
            set {
                this.storeDetailsField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class NORNEVIA_EcommerceStoreDetails {
        
        private string storeIdField;
        
        private string storeNameField;
        
        private string storeDomainField;
        
        private string stationCodeField;
        
        private string tokenField;
        
        private string appStatusField;
        
        private string userCodeField;
        
        private string companyNameField;
        
        private string companyWebsiteField;
        
        private string contactPersonField;
        
        private string customerPhoneField;
        
        private string customerEmailField;
        
        private string customerReferenceField;
        
        private NORNEVIA_EcommercePlatformType platformTypeField;
        
        private System.DateTime appStatusChangeDateField;
        
        private System.DateTime appStatusCreatedDateField;
        
        public string StoreId {
            get {
                return this.storeIdField;
            }
            set {
                this.storeIdField = value;
            }
        }
        
        public string StoreName {
            get {
                return this.storeNameField;
            }
            set {
                this.storeNameField = value;
            }
        }
        
        public string StoreDomain {
            get {
                return this.storeDomainField;
            }
            set {
                this.storeDomainField = value;
            }
        }
        
        public string StationCode {
            get {
                return this.stationCodeField;
            }
            set {
                this.stationCodeField = value;
            }
        }
        
        public string Token {
            get {
                return this.tokenField;
            }
            set {
                this.tokenField = value;
            }
        }
        
        public string AppStatus {
            get {
                return this.appStatusField;
            }
            set {
                this.appStatusField = value;
            }
        }
        
        public string UserCode {
            get {
                return this.userCodeField;
            }
            set {
                this.userCodeField = value;
            }
        }
        
        public string CompanyName {
            get {
                return this.companyNameField;
            }
            set {
                this.companyNameField = value;
            }
        }
        
        public string CompanyWebsite {
            get {
                return this.companyWebsiteField;
            }
            set {
                this.companyWebsiteField = value;
            }
        }
        
        public string ContactPerson {
            get {
                return this.contactPersonField;
            }
            set {
                this.contactPersonField = value;
            }
        }
        
        public string CustomerPhone {
            get {
                return this.customerPhoneField;
            }
            set {
                this.customerPhoneField = value;
            }
        }
        
        public string CustomerEmail {
            get {
                return this.customerEmailField;
            }
            set {
                this.customerEmailField = value;
            }
        }
        
        public string CustomerReference {
            get {
                return this.customerReferenceField;
            }
            set {
                this.customerReferenceField = value;
            }
        }
        
        public NORNEVIA_EcommercePlatformType PlatformType {
            get {
                return this.platformTypeField;
            }
            set {
                this.platformTypeField = value;
            }
        }
        
        public System.DateTime AppStatusChangeDate {
            get {
                return this.appStatusChangeDateField;
            }
            set {
                this.appStatusChangeDateField = value;
            }
        }
        
        public System.DateTime AppStatusCreatedDate {
            get {
                return this.appStatusCreatedDateField;
            }
            set {
                this.appStatusCreatedDateField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class NORNEVIA_ProcessReplyInfo {
        
        private NORNEVIA_NotificationType notificationTypeField;
        
        private string messageField;
        
        public NORNEVIA_NotificationType NotificationType {
            get {
                return this.notificationTypeField;
            }
            set {
                this.notificationTypeField = value;
            }
        }
        
        public string Message {
            get {
                return this.messageField;
            }
            set {
                this.messageField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class BusinessReferenceDetails {
        
        private string businessReferenceCompanyNameField;
        
        private string businessReferenceContactNameField;
        
        private int businessReferenceYearsKnownField;
        
        private string businessReferencePhoneNumberField;
        
        public string BusinessReferenceCompanyName {
            get {
                return this.businessReferenceCompanyNameField;
            }
            set {
                this.businessReferenceCompanyNameField = value;
            }
        }
        
        public string BusinessReferenceContactName {
            get {
                return this.businessReferenceContactNameField;
            }
            set {
                this.businessReferenceContactNameField = value;
            }
        }
        
        public int BusinessReferenceYearsKnown {
            get {
                return this.businessReferenceYearsKnownField;
            }
            set {
                this.businessReferenceYearsKnownField = value;
            }
        }
        
        public string BusinessReferencePhoneNumber {
            get {
                return this.businessReferencePhoneNumberField;
            }
            set {
                this.businessReferencePhoneNumberField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class ClaimDetails {
        
        private int claimedYearField;
        
        private string claimedCourierField;
        
        private float claimedValueField;
        
        private float amountPaidField;
        
        public int ClaimedYear {
            get {
                return this.claimedYearField;
            }
            set {
                this.claimedYearField = value;
            }
        }
        
        public string ClaimedCourier {
            get {
                return this.claimedCourierField;
            }
            set {
                this.claimedCourierField = value;
            }
        }
        
        public float ClaimedValue {
            get {
                return this.claimedValueField;
            }
            set {
                this.claimedValueField = value;
            }
        }
        
        public float AmountPaid {
            get {
                return this.amountPaidField;
            }
            set {
                this.amountPaidField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class NORNEVIA_CustomerRegistrationDetails {
        
        private string companyNameField;
        
        private string contactNameField;
        
        private string businessOwnerField;
        
        private string dBAField;
        
        private string federalTaxIDField;
        
        private int yearIncorporatedField;
        
        private string numberOfEmployeesField;
        
        private int numberOfLocationsField;
        
        private string companyWebSiteField;
        
        private bool businessTypeCorporationField;
        
        private bool businessTypeLLCField;
        
        private bool businessTypeSoleProprietorshipField;
        
        private bool businessTypeJointVentureField;
        
        private string businessTypeOtherField;
        
        private bool primaryBusinessManufacturerField;
        
        private bool primaryBusinessRetailerField;
        
        private bool primaryBusinessWholesalerField;
        
        private string primaryBusinessOtherField;
        
        private bool productColoredStonesField;
        
        private bool productFinishedField;
        
        private bool productLooseDiamondsField;
        
        private bool productWatchesField;
        
        private string productOtherField;
        
        private string averageNumberOfShipmentsPerWeekField;
        
        private string averageShipmentValuePerWeekField;
        
        private string maxValuePerPackageField;
        
        private ClaimDetails[] claimHistoryField;
        
        private BusinessReferenceDetails[] businessReferencesField;
        
        private string countryISOField;
        
        private string streetAddress1Field;
        
        private string streetAddress2Field;
        
        private string cityField;
        
        private string stateISOField;
        
        private string zipCodeField;
        
        private string phoneNumberField;
        
        private string emailField;
        
        private string billingContactNameField;
        
        private string billingPhoneNumberField;
        
        private string billingStreetAddress1Field;
        
        private string billingStreetAddress2Field;
        
        private string billingCityField;
        
        private string billingStateISOField;
        
        private string billingZipCodeField;
        
        private string billingEmailField;
        
        private string billingCountryISOField;
        
        private bool use4X6LabelTypeField;
        
        private bool isAllowFDXField;
        
        private bool isAllowUPSField;
        
        private bool isAllowUSPSField;
        
        public string CompanyName {
            get {
                return this.companyNameField;
            }
            set {
                this.companyNameField = value;
            }
        }
        
        public string ContactName {
            get {
                return this.contactNameField;
            }
            set {
                this.contactNameField = value;
            }
        }
        
        public string BusinessOwner {
            get {
                return this.businessOwnerField;
            }
            set {
                this.businessOwnerField = value;
            }
        }
        
        public string DBA {
            get {
                return this.dBAField;
            }
            set {
                this.dBAField = value;
            }
        }
        
        public string FederalTaxID {
            get {
                return this.federalTaxIDField;
            }
            set {
                this.federalTaxIDField = value;
            }
        }
        
        public int YearIncorporated {
            get {
                return this.yearIncorporatedField;
            }
            set {
                this.yearIncorporatedField = value;
            }
        }
        
        public string NumberOfEmployees {
            get {
                return this.numberOfEmployeesField;
            }
            set {
                this.numberOfEmployeesField = value;
            }
        }
        
        public int NumberOfLocations {
            get {
                return this.numberOfLocationsField;
            }
            set {
                this.numberOfLocationsField = value;
            }
        }
        
        public string CompanyWebSite {
            get {
                return this.companyWebSiteField;
            }
            set {
                this.companyWebSiteField = value;
            }
        }
        
        public bool BusinessTypeCorporation {
            get {
                return this.businessTypeCorporationField;
            }
            set {
                this.businessTypeCorporationField = value;
            }
        }
        
        public bool BusinessTypeLLC {
            get {
                return this.businessTypeLLCField;
            }
            set {
                this.businessTypeLLCField = value;
            }
        }
        
        public bool BusinessTypeSoleProprietorship {
            get {
                return this.businessTypeSoleProprietorshipField;
            }
            set {
                this.businessTypeSoleProprietorshipField = value;
            }
        }
        
        public bool BusinessTypeJointVenture {
            get {
                return this.businessTypeJointVentureField;
            }
            set {
                this.businessTypeJointVentureField = value;
            }
        }
        
        public string BusinessTypeOther {
            get {
                return this.businessTypeOtherField;
            }
            set {
                this.businessTypeOtherField = value;
            }
        }
        
        public bool PrimaryBusinessManufacturer {
            get {
                return this.primaryBusinessManufacturerField;
            }
            set {
                this.primaryBusinessManufacturerField = value;
            }
        }
        
        public bool PrimaryBusinessRetailer {
            get {
                return this.primaryBusinessRetailerField;
            }
            set {
                this.primaryBusinessRetailerField = value;
            }
        }
        
        public bool PrimaryBusinessWholesaler {
            get {
                return this.primaryBusinessWholesalerField;
            }
            set {
                this.primaryBusinessWholesalerField = value;
            }
        }
        
        public string PrimaryBusinessOther {
            get {
                return this.primaryBusinessOtherField;
            }
            set {
                this.primaryBusinessOtherField = value;
            }
        }
        
        public bool ProductColoredStones {
            get {
                return this.productColoredStonesField;
            }
            set {
                this.productColoredStonesField = value;
            }
        }
        
        public bool ProductFinished {
            get {
                return this.productFinishedField;
            }
            set {
                this.productFinishedField = value;
            }
        }
        
        public bool ProductLooseDiamonds {
            get {
                return this.productLooseDiamondsField;
            }
            set {
                this.productLooseDiamondsField = value;
            }
        }
        
        public bool ProductWatches {
            get {
                return this.productWatchesField;
            }
            set {
                this.productWatchesField = value;
            }
        }
        
        public string ProductOther {
            get {
                return this.productOtherField;
            }
            set {
                this.productOtherField = value;
            }
        }
        
        public string AverageNumberOfShipmentsPerWeek {
            get {
                return this.averageNumberOfShipmentsPerWeekField;
            }
            set {
                this.averageNumberOfShipmentsPerWeekField = value;
            }
        }
        
        public string AverageShipmentValuePerWeek {
            get {
                return this.averageShipmentValuePerWeekField;
            }
            set {
                this.averageShipmentValuePerWeekField = value;
            }
        }
        
        public string MaxValuePerPackage {
            get {
                return this.maxValuePerPackageField;
            }
            set {
                this.maxValuePerPackageField = value;
            }
        }
        
        public ClaimDetails[] ClaimHistory {
            get {
                return this.claimHistoryField;
            }
            set {
                this.claimHistoryField = value;
            }
        }
        
        public BusinessReferenceDetails[] BusinessReferences {
            get {
                return this.businessReferencesField;
            }
            set {
                this.businessReferencesField = value;
            }
        }
        
        public string CountryISO {
            get {
                return this.countryISOField;
            }
            set {
                this.countryISOField = value;
            }
        }
        
        public string StreetAddress1 {
            get {
                return this.streetAddress1Field;
            }
            set {
                this.streetAddress1Field = value;
            }
        }
        
        public string StreetAddress2 {
            get {
                return this.streetAddress2Field;
            }
            set {
                this.streetAddress2Field = value;
            }
        }
        
        public string City {
            get {
                return this.cityField;
            }
            set {
                this.cityField = value;
            }
        }
        
        public string StateISO {
            get {
                return this.stateISOField;
            }
            set {
                this.stateISOField = value;
            }
        }
        
        public string ZipCode {
            get {
                return this.zipCodeField;
            }
            set {
                this.zipCodeField = value;
            }
        }
        
        public string PhoneNumber {
            get {
                return this.phoneNumberField;
            }
            set {
                this.phoneNumberField = value;
            }
        }
        
        public string Email {
            get {
                return this.emailField;
            }
            set {
                this.emailField = value;
            }
        }
        
        public string BillingContactName {
            get {
                return this.billingContactNameField;
            }
            set {
                this.billingContactNameField = value;
            }
        }
        
        public string BillingPhoneNumber {
            get {
                return this.billingPhoneNumberField;
            }
            set {
                this.billingPhoneNumberField = value;
            }
        }
        
        public string BillingStreetAddress1 {
            get {
                return this.billingStreetAddress1Field;
            }
            set {
                this.billingStreetAddress1Field = value;
            }
        }
        
        public string BillingStreetAddress2 {
            get {
                return this.billingStreetAddress2Field;
            }
            set {
                this.billingStreetAddress2Field = value;
            }
        }
        
        public string BillingCity {
            get {
                return this.billingCityField;
            }
            set {
                this.billingCityField = value;
            }
        }
        
        public string BillingStateISO {
            get {
                return this.billingStateISOField;
            }
            set {
                this.billingStateISOField = value;
            }
        }
        
        public string BillingZipCode {
            get {
                return this.billingZipCodeField;
            }
            set {
                this.billingZipCodeField = value;
            }
        }
        
        public string BillingEmail {
            get {
                return this.billingEmailField;
            }
            set {
                this.billingEmailField = value;
            }
        }
        
        public string BillingCountryISO {
            get {
                return this.billingCountryISOField;
            }
            set {
                this.billingCountryISOField = value;
            }
        }
        
        public bool Use4X6LabelType {
            get {
                return this.use4X6LabelTypeField;
            }
            set {
                this.use4X6LabelTypeField = value;
            }
        }
        
        public bool IsAllowFDX {
            get {
                return this.isAllowFDXField;
            }
            set {
                this.isAllowFDXField = value;
            }
        }
        
        public bool IsAllowUPS {
            get {
                return this.isAllowUPSField;
            }
            set {
                this.isAllowUPSField = value;
            }
        }
        
        public bool IsAllowUSPS {
            get {
                return this.isAllowUSPSField;
            }
            set {
                this.isAllowUSPSField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class AddressDetailsReplyInfo {
        
        private NotificationType notificationTypeField;
        
        private string messageField;
        
        private string cityField;
        
        private string stateField;
        
        public NotificationType NotificationType {
            get {
                return this.notificationTypeField;
            }
            set {
                this.notificationTypeField = value;
            }
        }
        
        public string Message {
            get {
                return this.messageField;
            }
            set {
                this.messageField = value;
            }
        }
        
        public string City {
            get {
                return this.cityField;
            }
            set {
                this.cityField = value;
            }
        }
        
        public string State {
            get {
                return this.stateField;
            }
            set {
                this.stateField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class NORNEVIA_AuthenticationReplyInfo {
        
        private int codeField;
        
        private string descriptionField;
        
        public int Code {
            get {
                return this.codeField;
            }
            set {
                this.codeField = value;
            }
        }
        
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class NORNEVIA_ShipmentDetails {
        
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
        
        private string consigneeCountryCodeField;
        
        private string consigneeCityField;
        
        private string consigneeStateCodeField;
        
        private NORNEVIA_CourierType courierTypeField;
        
        private string serviceTypeNameField;
        
        private string packageTypeNameField;
        
        private string trackingNumberField;
        
        private System.DateTime estimatedDeliveryDateField;
        
        private System.DateTime confirmedDeliveryDateField;
        
        private NORNEVIA_ShipmentStatusType shipmentStatusTypeField;
        
        public string ConsigneeName {
            get {
                return this.consigneeNameField;
            }
            set {
                this.consigneeNameField = value;
            }
        }
        
        public string ConsigneeCompanyName {
            get {
                return this.consigneeCompanyNameField;
            }
            set {
                this.consigneeCompanyNameField = value;
            }
        }
        
        public string ConsigneeNameOnLabel {
            get {
                return this.consigneeNameOnLabelField;
            }
            set {
                this.consigneeNameOnLabelField = value;
            }
        }
        
        public string ConsigneeAddress1 {
            get {
                return this.consigneeAddress1Field;
            }
            set {
                this.consigneeAddress1Field = value;
            }
        }
        
        public string ConsigneeAddress2 {
            get {
                return this.consigneeAddress2Field;
            }
            set {
                this.consigneeAddress2Field = value;
            }
        }
        
        public string ConsigneeZipCode {
            get {
                return this.consigneeZipCodeField;
            }
            set {
                this.consigneeZipCodeField = value;
            }
        }
        
        public string ConsigneePhoneCountryCode {
            get {
                return this.consigneePhoneCountryCodeField;
            }
            set {
                this.consigneePhoneCountryCodeField = value;
            }
        }
        
        public string ConsigneePhoneAreaCode {
            get {
                return this.consigneePhoneAreaCodeField;
            }
            set {
                this.consigneePhoneAreaCodeField = value;
            }
        }
        
        public string ConsigneePhoneNumber {
            get {
                return this.consigneePhoneNumberField;
            }
            set {
                this.consigneePhoneNumberField = value;
            }
        }
        
        public string ConsigneeReference {
            get {
                return this.consigneeReferenceField;
            }
            set {
                this.consigneeReferenceField = value;
            }
        }
        
        public string ConsigneeEmail {
            get {
                return this.consigneeEmailField;
            }
            set {
                this.consigneeEmailField = value;
            }
        }
        
        public string AdditionalEmailForPickupAndDelivery {
            get {
                return this.additionalEmailForPickupAndDeliveryField;
            }
            set {
                this.additionalEmailForPickupAndDeliveryField = value;
            }
        }
        
        public string Remarks {
            get {
                return this.remarksField;
            }
            set {
                this.remarksField = value;
            }
        }
        
        public bool IsSaturdayDelivery {
            get {
                return this.isSaturdayDeliveryField;
            }
            set {
                this.isSaturdayDeliveryField = value;
            }
        }
        
        public bool IsResidentialAddress {
            get {
                return this.isResidentialAddressField;
            }
            set {
                this.isResidentialAddressField = value;
            }
        }
        
        public double PackageWeight {
            get {
                return this.packageWeightField;
            }
            set {
                this.packageWeightField = value;
            }
        }
        
        public double LiabilityValueUSD {
            get {
                return this.liabilityValueUSDField;
            }
            set {
                this.liabilityValueUSDField = value;
            }
        }
        
        public System.DateTime PickUpDateTime {
            get {
                return this.pickUpDateTimeField;
            }
            set {
                this.pickUpDateTimeField = value;
            }
        }
        
        public double PackageLength {
            get {
                return this.packageLengthField;
            }
            set {
                this.packageLengthField = value;
            }
        }
        
        public double PackageWidth {
            get {
                return this.packageWidthField;
            }
            set {
                this.packageWidthField = value;
            }
        }
        
        public double PackageHeight {
            get {
                return this.packageHeightField;
            }
            set {
                this.packageHeightField = value;
            }
        }
        
        public NORNEVIA_PickupMethodType PickupMethod {
            get {
                return this.pickupMethodField;
            }
            set {
                this.pickupMethodField = value;
            }
        }
        
        public string ShipperReference {
            get {
                return this.shipperReferenceField;
            }
            set {
                this.shipperReferenceField = value;
            }
        }
        
        public string PickupAddress {
            get {
                return this.pickupAddressField;
            }
            set {
                this.pickupAddressField = value;
            }
        }
        
        public string PickupZipCode {
            get {
                return this.pickupZipCodeField;
            }
            set {
                this.pickupZipCodeField = value;
            }
        }
        
        public string PickupCity {
            get {
                return this.pickupCityField;
            }
            set {
                this.pickupCityField = value;
            }
        }
        
        public string PickupState {
            get {
                return this.pickupStateField;
            }
            set {
                this.pickupStateField = value;
            }
        }
        
        public string PickupPhoneNumber {
            get {
                return this.pickupPhoneNumberField;
            }
            set {
                this.pickupPhoneNumberField = value;
            }
        }
        
        public string[] PONumbers {
            get {
                return this.pONumbersField;
            }
            set {
                this.pONumbersField = value;
            }
        }
        
        public string ConsigneeCountryCode {
            get {
                return this.consigneeCountryCodeField;
            }
            set {
                this.consigneeCountryCodeField = value;
            }
        }
        
        public string ConsigneeCity {
            get {
                return this.consigneeCityField;
            }
            set {
                this.consigneeCityField = value;
            }
        }
        
        public string ConsigneeStateCode {
            get {
                return this.consigneeStateCodeField;
            }
            set {
                this.consigneeStateCodeField = value;
            }
        }
        
        public NORNEVIA_CourierType CourierType {
            get {
                return this.courierTypeField;
            }
            set {
                this.courierTypeField = value;
            }
        }
        
        public string ServiceTypeName {
            get {
                return this.serviceTypeNameField;
            }
            set {
                this.serviceTypeNameField = value;
            }
        }
        
        public string PackageTypeName {
            get {
                return this.packageTypeNameField;
            }
            set {
                this.packageTypeNameField = value;
            }
        }
        
        public string TrackingNumber {
            get {
                return this.trackingNumberField;
            }
            set {
                this.trackingNumberField = value;
            }
        }
        
        public System.DateTime EstimatedDeliveryDate {
            get {
                return this.estimatedDeliveryDateField;
            }
            set {
                this.estimatedDeliveryDateField = value;
            }
        }
        
        public System.DateTime ConfirmedDeliveryDate {
            get {
                return this.confirmedDeliveryDateField;
            }
            set {
                this.confirmedDeliveryDateField = value;
            }
        }
        
        public NORNEVIA_ShipmentStatusType ShipmentStatusType {
            get {
                return this.shipmentStatusTypeField;
            }
            set {
                this.shipmentStatusTypeField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class ShipmentsDetailsReplyInfo {
        
        private NotificationType notificationTypeField;
        
        private string messageField;
        
        private NORNEVIA_ShipmentDetails[] shipmentsDetailsField;
        
        public NotificationType NotificationType {
            get {
                return this.notificationTypeField;
            }
            set {
                this.notificationTypeField = value;
            }
        }
        
        public string Message {
            get {
                return this.messageField;
            }
            set {
                this.messageField = value;
            }
        }
        
        public NORNEVIA_ShipmentDetails[] ShipmentsDetails {
            get {
                return this.shipmentsDetailsField;
            }
            set {
                this.shipmentsDetailsField = value;
            }
        }
    }
}
