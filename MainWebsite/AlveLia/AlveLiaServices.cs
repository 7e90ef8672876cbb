// The AlveLia web reference's missing proxy class and types, written from their callers
// (JqueryPageMethod.cs, the delegates and data classes in this folder); not the generated originals.
namespace MainWebsite.AlveLia {
    using System;
    using System.Data;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;

    [System.Diagnostics.DebuggerStepThrough]
    [System.ComponentModel.DesignerCategory("code")]
    [WebServiceBinding(Name = "AlveLiaServicesSoap", Namespace = "http://tempuri.org/")]
    public partial class AlveLiaServices : SoapHttpClientProtocol {
        public AlveLiaServices() {
            // Each instance reads its endpoint from the application settings once, when it is
            // built. Changing the setting later does not move instances that already exist, but
            // Url can still be reassigned on one instance before it makes a call.
            this.Url = global::MainWebsite.Properties.Settings.Default.MainWebsite_AlveLia_AlveLiaServices;
        }

        /// <summary>
        /// The SOAPAction and both namespaces must match what the service expects. With Literal use
        /// and Wrapped style, the one string argument is sent as an element named trackDiamondNo,
        /// inside an element named after the method.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/iZalvelor_GetShipmentTrackingDetails", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public DataSet iZalvelor_GetShipmentTrackingDetails(string trackDiamondNo) {
            // Invoke looks up the method by the name given, so this string must match the method
            // that carries the attribute above. It sends the request on the calling thread and
            // blocks until the reply arrives. A SOAP fault from the server surfaces as a
            // SoapException, so callers need their own error handling.
            object[] results = this.Invoke("iZalvelor_GetShipmentTrackingDetails", new object[] { trackDiamondNo });
            // Index 0 of the returned array holds the method's return value, and any out or ref
            // parameters would follow it. A reply with no data deserializes to null, and the cast
            // passes that null through unchanged.
            return (DataSet)results[0];
        }
    }

    /// <summary>
    /// XML serialization writes enum members by name. Renaming a member therefore changes what is
    /// sent and read, while reordering members only changes their numeric values in code. A field
    /// of this type left unset holds Error, the member with value 0.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://tempuri.org/")]
    public enum NotificationType { Error, Success }

    /// <summary>
    /// None has value 0, so a status that was never set reads as None rather than as one of the
    /// real states.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://tempuri.org/")]
    public enum NORNEVIA_ShipmentStatusType { None, Booked, PickedUp, InTransit, Delivered, Cancelled }

    /// <summary>
    /// Also starts with None, so a default service type can be told apart from any service that was
    /// actually chosen.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://tempuri.org/")]
    public enum NORNEVIA_ServiceType { None, Ground, TwoDay, StandardOvernight, PriorityOvernight }

    /// <summary>
    /// No member stands for an unset value, so a weight unit that was never assigned quietly means
    /// LB.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://tempuri.org/")]
    public enum WeightUnitType { LB, KG }

    /// <summary>
    /// A payment method that was never assigned defaults to Prepaid, the first member.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://tempuri.org/")]
    public enum PaymentMethodType { Prepaid, Collect, ThirdParty }

    /// <summary>
    /// An unset shipping method defaults to DoorToDoor. An XML value that matches no member name
    /// makes deserialization fail.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://tempuri.org/")]
    public enum ShippingMethodType { DoorToDoor, DoorToAirport, AirportToDoor, AirportToAirport }

    public partial class GetShipmentStatusCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// Holds the raw result array from an asynchronous call, where index 0 is the return value,
        /// the same layout Invoke returns above.
        /// </summary>
        private object[] results;
        /// <summary>
        /// The constructor is internal, so only code in this assembly can build these objects. The
        /// base class keeps the error, the cancel flag and the user state that Result checks.
        /// </summary>
        internal GetShipmentStatusCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        /// <summary>
        /// RaiseExceptionIfNecessary throws an InvalidOperationException when the call was
        /// cancelled, or a TargetInvocationException wrapping the stored error. Result therefore
        /// only returns a value for a call that finished without error or cancellation.
        /// </summary>
        public ProcessReplyInfo Result { get { this.RaiseExceptionIfNecessary(); return (ProcessReplyInfo)this.results[0]; } }
    }

    public partial class GetNORNEVIAShipmentStatusCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal GetNORNEVIAShipmentStatusCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        /// <summary>
        /// A completion handler should check Error and Cancelled before reading Result, because the
        /// getter throws in those cases rather than returning null.
        /// </summary>
        public ShipmentsDetailsReplyInfo Result { get { this.RaiseExceptionIfNecessary(); return (ShipmentsDetailsReplyInfo)this.results[0]; } }
    }

    public partial class CheckNORNEVIAUserAuthenticationCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal CheckNORNEVIAUserAuthenticationCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        /// <summary>
        /// The cast assumes the element at index 0 is a NORNEVIA_AuthenticationReplyInfo. Any other
        /// runtime type there throws InvalidCastException when Result is read.
        /// </summary>
        public NORNEVIA_AuthenticationReplyInfo Result { get { this.RaiseExceptionIfNecessary(); return (NORNEVIA_AuthenticationReplyInfo)this.results[0]; } }
    }

    public partial class GetNORNEVIAEstimatedPriceForInternationalShipmentCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal GetNORNEVIAEstimatedPriceForInternationalShipmentCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        /// <summary>
        /// The international estimate, the domestic estimate and the final-charge results all
        /// return ChargesDetailsReplyInfo, so one handler can read any of the three.
        /// </summary>
        public ChargesDetailsReplyInfo Result { get { this.RaiseExceptionIfNecessary(); return (ChargesDetailsReplyInfo)this.results[0]; } }
    }

    public partial class GetDocumentCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal GetDocumentCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        /// <summary>
        /// Returns the same DocumentReplyInfo type as GetNORNEVIADocumentCompletedEventArgs.
        /// </summary>
        public DocumentReplyInfo Result { get { this.RaiseExceptionIfNecessary(); return (DocumentReplyInfo)this.results[0]; } }
    }

    public partial class GetNORNEVIAEstimatedPriceForDomesticShipmentCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal GetNORNEVIAEstimatedPriceForDomesticShipmentCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public ChargesDetailsReplyInfo Result { get { this.RaiseExceptionIfNecessary(); return (ChargesDetailsReplyInfo)this.results[0]; } }
    }

    public partial class CreateNORNEVIADomesticShipmentCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal CreateNORNEVIADomesticShipmentCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        /// <summary>
        /// Domestic, international and return-domestic bookings all return BookingReplyInfo.
        /// </summary>
        public BookingReplyInfo Result { get { this.RaiseExceptionIfNecessary(); return (BookingReplyInfo)this.results[0]; } }
    }

    public partial class CreateNORNEVIAInternationalShipmentCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal CreateNORNEVIAInternationalShipmentCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public BookingReplyInfo Result { get { this.RaiseExceptionIfNecessary(); return (BookingReplyInfo)this.results[0]; } }
    }

    public partial class GetNORNEVIAShipmentDetailsByTrackingNumbersCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal GetNORNEVIAShipmentDetailsByTrackingNumbersCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        /// <summary>
        /// Lookups by tracking numbers, lookups by PO numbers and the NORNEVIA shipment status all
        /// share ShipmentsDetailsReplyInfo.
        /// </summary>
        public ShipmentsDetailsReplyInfo Result { get { this.RaiseExceptionIfNecessary(); return (ShipmentsDetailsReplyInfo)this.results[0]; } }
    }

    public partial class GetNORNEVIAShipmentDetailsByPONumbersCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal GetNORNEVIAShipmentDetailsByPONumbersCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public ShipmentsDetailsReplyInfo Result { get { this.RaiseExceptionIfNecessary(); return (ShipmentsDetailsReplyInfo)this.results[0]; } }
    }

    public partial class AddNORNEVIAEcommerceAppLogCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal AddNORNEVIAEcommerceAppLogCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        /// <summary>
        /// The log entry result and the store details result both return
        /// NORNEVIA_EcommerceReplyInfo.
        /// </summary>
        public NORNEVIA_EcommerceReplyInfo Result { get { this.RaiseExceptionIfNecessary(); return (NORNEVIA_EcommerceReplyInfo)this.results[0]; } }
    }

    public partial class GetNORNEVIACommodityTypesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal GetNORNEVIACommodityTypesCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        /// <summary>
        /// Commodity types come back wrapped in CommodityTypesReplyInfo rather than as a bare
        /// array.
        /// </summary>
        public CommodityTypesReplyInfo Result { get { this.RaiseExceptionIfNecessary(); return (CommodityTypesReplyInfo)this.results[0]; } }
    }

    public partial class GetNORNEVIAShipmentFinalChargeCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal GetNORNEVIAShipmentFinalChargeCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public ChargesDetailsReplyInfo Result { get { this.RaiseExceptionIfNecessary(); return (ChargesDetailsReplyInfo)this.results[0]; } }
    }

    public partial class GetNORNEVIAEstimatedPriceForDomesticServicesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal GetNORNEVIAEstimatedPriceForDomesticServicesCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        /// <summary>
        /// Estimates for domestic services use ServicesChargeReplyInfo. This is a different type
        /// from the ChargesDetailsReplyInfo returned for single-shipment estimates.
        /// </summary>
        public ServicesChargeReplyInfo Result { get { this.RaiseExceptionIfNecessary(); return (ServicesChargeReplyInfo)this.results[0]; } }
    }

    public partial class CancelNORNEVIAShipmentCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal CancelNORNEVIAShipmentCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        /// <summary>
        /// Cancelling returns NORNEVIA_ProcessReplyInfo, which differs from the ProcessReplyInfo in
        /// GetShipmentStatusCompletedEventArgs, so handlers for the two cannot share a cast.
        /// </summary>
        public NORNEVIA_ProcessReplyInfo Result { get { this.RaiseExceptionIfNecessary(); return (NORNEVIA_ProcessReplyInfo)this.results[0]; } }
    }

    public partial class GetNORNEVIATrackingNumberCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal GetNORNEVIATrackingNumberCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        /// <summary>
        /// A null element at index 0 yields null here rather than an exception, since casting null
        /// to string succeeds.
        /// </summary>
        public string Result { get { this.RaiseExceptionIfNecessary(); return (string)this.results[0]; } }
    }

    public partial class CreateNORNEVIAReturnDomesticShipmentCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal CreateNORNEVIAReturnDomesticShipmentCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        /// <summary>
        /// A return booking yields the same BookingReplyInfo as an outbound booking, so code that
        /// reads booking replies serves both.
        /// </summary>
        public BookingReplyInfo Result { get { this.RaiseExceptionIfNecessary(); return (BookingReplyInfo)this.results[0]; } }
    }

    public partial class GetNORNEVIAEcommerceStoreDetailsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal GetNORNEVIAEcommerceStoreDetailsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public NORNEVIA_EcommerceReplyInfo Result { get { this.RaiseExceptionIfNecessary(); return (NORNEVIA_EcommerceReplyInfo)this.results[0]; } }
    }

    public partial class GetNORNEVIADocumentCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal GetNORNEVIADocumentCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public DocumentReplyInfo Result { get { this.RaiseExceptionIfNecessary(); return (DocumentReplyInfo)this.results[0]; } }
    }

    public partial class GetNORNEVIAAddressDetailsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal GetNORNEVIAAddressDetailsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        /// <summary>
        /// Address lookups return AddressDetailsReplyInfo. Like every Result here, it throws on
        /// error or cancellation instead of yielding null.
        /// </summary>
        public AddressDetailsReplyInfo Result { get { this.RaiseExceptionIfNecessary(); return (AddressDetailsReplyInfo)this.results[0]; } }
    }
}
