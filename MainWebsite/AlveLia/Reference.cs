namespace MainWebsite.AlveLia {
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [global::System.SerializableAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public enum LiabilityOption {
        
        /// <remarks/>
        None,
        
        /// <remarks/>
        Full,
        
        /// <remarks/>
        Limited,
    }
    
    /// <remarks/>
    [global::System.SerializableAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public enum NORNEVIA_CourierType {
        
        /// <remarks/>
        Fedex,
        
        /// <remarks/>
        UPS,
        
        /// <remarks/>
        USPS,
        
        /// <remarks/>
        None,
    }
    
    /// <remarks/>
    [global::System.SerializableAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public enum NORNEVIA_QTYType {
        
        /// <remarks/>
        None,
        
        /// <remarks/>
        PerUnit,
        
        /// <remarks/>
        AsTotal,
    }
    
    /// <remarks/>
    [global::System.SerializableAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public enum NORNEVIA_AESCustomsExemptionType {
        
        /// <remarks/>
        None,
        
        /// <remarks/>
        Virgin_Islands_PuertoRico_302_d2,
        
        /// <remarks/>
        Canada_3036,
        
        /// <remarks/>
        Under_USD_2500_3037_a,
        
        /// <remarks/>
        Temporary_Imports_IE_3037_e,
        
        /// <remarks/>
        NO_EEI_3037_f,
        
        /// <remarks/>
        NO_EEI_3037_g,
        
        /// <remarks/>
        NO_EEI_3037_h,
        
        /// <remarks/>
        NO_EEI_3037_i,
        
        /// <remarks/>
        NO_EEI_3037_j,
        
        /// <remarks/>
        NO_EEI_3037_k,
        
        /// <remarks/>
        NO_EEI_3037_o,
        
        /// <remarks/>
        NO_EEI_3037_q,
        
        /// <remarks/>
        NO_EEI_3037_r,
        
        /// <remarks/>
        NO_EEI_3037_s,
        
        /// <remarks/>
        NO_EEI_3037_t,
        
        /// <remarks/>
        NO_EEI_3039,
        
        /// <remarks/>
        NO_EEI_3040_a,
        
        /// <remarks/>
        NO_EEI_3040_b,
        
        /// <remarks/>
        NO_EEI_3040_c,
        
        /// <remarks/>
        NO_EEI_3040_d,
    }
    
    /// <remarks/>
    [global::System.SerializableAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public enum NORNEVIA_PickupMethodType {
        
        /// <remarks/>
        PickupByCourier,
        
        /// <remarks/>
        PickUpByMaGuard,
        
        /// <remarks/>
        DropShipmentAtCourierBranch,
    }
    
    /// <remarks/>
    [global::System.SerializableAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public enum NORNEVIA_InternationalSignatureOption {
        
        /// <remarks/>
        DirectSignature,
        
        /// <remarks/>
        AdultSignature,
        
        /// <remarks/>
        SignatureNotRequired,
    }
    
    /// <remarks/>
    [global::System.SerializableAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public enum NORNEVIA_DomesticSignatureOption {
        
        /// <remarks/>
        DirectSignature,
        
        /// <remarks/>
        AdultSignature,
        
        /// <remarks/>
        SignatureNotRequired,
    }
    
    /// <remarks/>
    [global::System.SerializableAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public enum NORNEVIA_InternationalPackageType {
        
        /// <remarks/>
        Fedex10KgBox,
        
        /// <remarks/>
        Fedex25KgBox,
        
        /// <remarks/>
        YourPackaging,
        
        /// <remarks/>
        FedexBox,
        
        /// <remarks/>
        Envelope,
    }
    
    /// <remarks/>
    [global::System.SerializableAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public enum NORNEVIA_DomesticPackageType {
        
        /// <remarks/>
        YourPackaging,
        
        /// <remarks/>
        Envelope,
        
        /// <remarks/>
        FedexBox,
        
        /// <remarks/>
        FedexYourPackaging,
        
        /// <remarks/>
        FedexEnvelope,
        
        /// <remarks/>
        UpsExpressBox,
        
        /// <remarks/>
        UpsCustomerPackage,
        
        /// <remarks/>
        UspsPackage,
        
        /// <remarks/>
        UspsFlatRateBoxMedium,
        
        /// <remarks/>
        UspsEnvelope,
        
        /// <remarks/>
        UspsFlatRateBoxSmall,
        
        /// <remarks/>
        UspsFlatRateBoxLarge,
        
        /// <remarks/>
        UspsRegionalMail,
        
        /// <remarks/>
        UpsEnvelope,
        
        /// <remarks/>
        None,
    }
    
    /// <remarks/>
    [global::System.SerializableAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public enum DocumentType {
        
        /// <remarks/>
        MA_DSS,
        
        /// <remarks/>
        MA_GSI,
        
        /// <remarks/>
        Label_LetterSize,
        
        /// <remarks/>
        Label_SmallSize,
    }
    
    /// <remarks/>
    [global::System.SerializableAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public enum BookingNotificationType {
        
        /// <remarks/>
        Error,
        
        /// <remarks/>
        Success,
        
        /// <remarks/>
        PendingAES,
    }
    
    /// <remarks/>
    [global::System.SerializableAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public enum NORNEVIA_DocumentType {
        
        /// <remarks/>
        Label,
        
        /// <remarks/>
        CommercialInvoice,
        
        /// <remarks/>
        TermsAndConditions,
        
        /// <remarks/>
        SignatureProofOfDeliveryLetter,
    }

    /// <remarks/>
    [global::System.SerializableAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public enum NORNEVIA_CODPaymentMethodsType {
        
        /// <remarks/>
        Any,
        
        /// <remarks/>
        GuaranteedFunds,
    }
    
    /// <remarks/>
    [global::System.SerializableAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public enum NORNEVIA_NotificationType {
        
        /// <remarks/>
        Error,
        
        /// <remarks/>
        Success,
    }
    
    /// <remarks/>
    [global::System.SerializableAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public enum NORNEVIA_EcommercePlatformType {
        
        /// <remarks/>
        None,
        
        /// <remarks/>
        Shopify,

        /// <remarks/>
        BigCommerce,
        
        /// <remarks/>
        Magento,

        /// <remarks/>
        WordPress,

        /// <remarks/>
        Magento2,
    }
    
    /// <remarks/>
    [global::System.SerializableAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public enum DeviceType {
        
        /// <remarks/>
        Apple,
        
        /// <remarks/>
        Android,
    }

    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.3761.0")]
    public delegate void GetShipmentStatusCompletedEventHandler(object sender, GetShipmentStatusCompletedEventArgs e);
    
    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.3761.0")]
    public delegate void GetNORNEVIAShipmentStatusCompletedEventHandler(object sender, GetNORNEVIAShipmentStatusCompletedEventArgs e);
    
    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.3761.0")]
    public delegate void CheckNORNEVIAUserAuthenticationCompletedEventHandler(object sender, CheckNORNEVIAUserAuthenticationCompletedEventArgs e);
    
    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.3761.0")]
    public delegate void GetNORNEVIAEstimatedPriceForInternationalShipmentCompletedEventHandler(object sender, GetNORNEVIAEstimatedPriceForInternationalShipmentCompletedEventArgs e);
    
    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.3761.0")]
    public delegate void GetDocumentCompletedEventHandler(object sender, GetDocumentCompletedEventArgs e);
    
    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.3761.0")]
    public delegate void GetNORNEVIAEstimatedPriceForDomesticShipmentCompletedEventHandler(object sender, GetNORNEVIAEstimatedPriceForDomesticShipmentCompletedEventArgs e);
    
    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.3761.0")]
    public delegate void CreateNORNEVIADomesticShipmentCompletedEventHandler(object sender, CreateNORNEVIADomesticShipmentCompletedEventArgs e);
    
    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.3761.0")]
    public delegate void CreateNORNEVIAInternationalShipmentCompletedEventHandler(object sender, CreateNORNEVIAInternationalShipmentCompletedEventArgs e);
    
    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.3761.0")]
    public delegate void GetNORNEVIAShipmentDetailsByTrackingNumbersCompletedEventHandler(object sender, GetNORNEVIAShipmentDetailsByTrackingNumbersCompletedEventArgs e);
    
    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.3761.0")]
    public delegate void GetNORNEVIAShipmentDetailsByPONumbersCompletedEventHandler(object sender, GetNORNEVIAShipmentDetailsByPONumbersCompletedEventArgs e);
    
    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.3761.0")]
    public delegate void AddNORNEVIAEcommerceAppLogCompletedEventHandler(object sender, AddNORNEVIAEcommerceAppLogCompletedEventArgs e);
    
    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.3761.0")]
    public delegate void GetNORNEVIACommodityTypesCompletedEventHandler(object sender, GetNORNEVIACommodityTypesCompletedEventArgs e);
    
    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.3761.0")]
    public delegate void GetNORNEVIAShipmentFinalChargeCompletedEventHandler(object sender, GetNORNEVIAShipmentFinalChargeCompletedEventArgs e);
    
    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.3761.0")]
    public delegate void CreateInternationalShipmentCompletedEventHandler(object sender, CreateInternationalShipmentCompletedEventArgs e);
    
    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.3761.0")]
    public delegate void GetNORNEVIAEstimatedPriceForDomesticServicesCompletedEventHandler(object sender, GetNORNEVIAEstimatedPriceForDomesticServicesCompletedEventArgs e);
    
    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.3761.0")]
    public delegate void CreateDomesticShipmentCompletedEventHandler(object sender, CreateDomesticShipmentCompletedEventArgs e);
    
    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.3761.0")]
    public delegate void CancelNORNEVIAShipmentCompletedEventHandler(object sender, CancelNORNEVIAShipmentCompletedEventArgs e);
    
    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.3761.0")]
    public delegate void GetNORNEVIATrackingNumberCompletedEventHandler(object sender, GetNORNEVIATrackingNumberCompletedEventArgs e);
    
    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.3761.0")]
    public delegate void CreateNORNEVIAReturnDomesticShipmentCompletedEventHandler(object sender, CreateNORNEVIAReturnDomesticShipmentCompletedEventArgs e);
    
    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.3761.0")]
    public delegate void GetNORNEVIAEcommerceStoreDetailsCompletedEventHandler(object sender, GetNORNEVIAEcommerceStoreDetailsCompletedEventArgs e);
    
    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.3761.0")]
    public delegate void GetNORNEVIADocumentCompletedEventHandler(object sender, GetNORNEVIADocumentCompletedEventArgs e);
    
    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.3761.0")]
    public delegate void GetNORNEVIAAddressDetailsCompletedEventHandler(object sender, GetNORNEVIAAddressDetailsCompletedEventArgs e);
}
