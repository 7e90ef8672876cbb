/*
 * Declares serializable data contract classes exchanged by the service. Each class is a plain
 * property bag marked DataContract, and every one of its properties carries DataMember, so the
 * whole shape goes over the wire. No attribute sets Name, Namespace, Order or IsRequired. Each
 * contract and member is therefore serialized under its C# name, with members in alphabetical
 * order, so renaming a class or property changes the serialized form that clients rely on. The
 * classes hold no logic and share no state.
 */
#region Imports
using System;
using System.ServiceModel;
using System.Web;
using System.Web.Script.Serialization;
using System.Net.Mail;
using System.IO.Compression;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Net.Http.Headers;
using System.Net.Http;
using OfficeOpenXml;
using System.Reflection.Emit;
#endregion


namespace MainWebsite.CloudService
{
    #region DataContract
    /// <summary>
    /// IsRequired is not set, so a member absent from incoming data keeps its default instead of
    /// raising an error. For example, a payload without TOKEN yields TOKEN = 0, and one without MSG
    /// yields MSG = null.
    /// </summary>
    [DataContract]
    public class CRMLoginData
    {
        [DataMember]
        public int TOKEN { get; set; }
        [DataMember]
        public string USER_NAME { get; set; }
        [DataMember]
        public string MSG { get; set; }
    }

    [DataContract]
    public class UserData
    {
        [DataMember]
        public int TOKEN { get; set; }
        [DataMember]
        public int USER_ID { get; set; }
        [DataMember]
        public string USER_NAME { get; set; }
        [DataMember]
        public string DISPLAY_NAME { get; set; }
        [DataMember]
        public string FIRST_NAME { get; set; }
        [DataMember]
        public string USER_TYPE { get; set; }
        [DataMember]
        public string EMAIL_ID { get; set; }
        /// <summary>
        /// BID_ALLOW, BUY_ALLOW, QUOT_ALLOW, STATUS, ADD_TO_SHOW and FM_STOCK are bytes, so each
        /// can carry only 0 to 255. The contract itself does not limit them to any smaller set of
        /// values.
        /// </summary>
        [DataMember]
        public byte BID_ALLOW { get; set; }
        [DataMember]
        public byte BUY_ALLOW { get; set; }
        [DataMember]
        public byte QUOT_ALLOW { get; set; }
        [DataMember]
        public byte STATUS { get; set; }
        [DataMember]
        public int HOLD_DURATION { get; set; }
        [DataMember]
        public string HOLD_TYPE { get; set; }
        [DataMember]
        public string PARTY_CODE { get; set; }
        /// <summary>
        /// QAPPROVE_ALLOW, CONSG_ALLOW, FINAL_DISC and the memo fields are strings, unlike the byte
        /// members, so nothing in the contract checks their content and both sides must agree on
        /// the text they hold.
        /// </summary>
        [DataMember]
        public string QAPPROVE_ALLOW { get; set; }
        [DataMember]
        public string CONSG_ALLOW { get; set; }
        [DataMember]
        public string COMPANY_NAME { get; set; }
        [DataMember]
        public byte ADD_TO_SHOW { get; set; }
        [DataMember]
        public string FINAL_DISC { get; set; }
        [DataMember]
        public string SHOW_MEMO { get; set; }
        [DataMember]
        public string EXTERNAL_MEMO { get; set; }
        [DataMember]
        public string SALESMAN_NAME { get; set; }
        [DataMember]
        public string SALESMAN_MOBILE { get; set; }
        [DataMember]
        public string SALESMAN_EMAIL { get; set; }
        [DataMember]
        public string SKYPE_ID { get; set; }
        [DataMember]
        public string SALESMAN_PHOTO { get; set; }
        [DataMember]
        public byte FM_STOCK { get; set; }
        [DataMember]
        public string MESSAGE { get; set; }

    }

    /// <summary>
    /// ORDER_NO is the only numeric member, and a missing value arrives as 0. The other members are
    /// free text with no format enforced here.
    /// </summary>
    [DataContract]
    public class DiaPara
    {
        [DataMember]
        public string STD_VALUE { get; set; }
        [DataMember]
        public string CATEGORY { get; set; }
        [DataMember]
        public string TOOLTIP { get; set; }
        [DataMember]
        public string GROUP_NAME { get; set; }
        [DataMember]
        public int ORDER_NO { get; set; }
        [DataMember]
        public string TYPE { get; set; }
    }

    [DataContract]
    public class PointerRng
    {
        [DataMember]
        public string POINTER { get; set; }
        /// <summary>
        /// FROM_WEIGHT and TO_WEIGHT are decimals, which keeps fractional weights exact where float
        /// or double would round them. The contract does not enforce FROM_WEIGHT being less than or
        /// equal to TO_WEIGHT.
        /// </summary>
        [DataMember]
        public decimal FROM_WEIGHT { get; set; }
        [DataMember]
        public decimal TO_WEIGHT { get; set; }
    }

    [DataContract]
    public class ParaWiseSummary
    {
        [DataMember]
        public string GROUP_NAME { get; set; }
        [DataMember]
        public decimal FROM_WEIGHT { get; set; }
        [DataMember]
        public decimal TO_WEIGHT { get; set; }
        [DataMember]
        public string POINTER { get; set; }
        /// <summary>
        /// POINTER_SR and PCS are ints and default to 0 when absent, so a zero count cannot be told
        /// apart from a missing one.
        /// </summary>
        [DataMember]
        public int POINTER_SR { get; set; }
        [DataMember]
        public string COLOR { get; set; }
        [DataMember]
        public string PURITY { get; set; }
        [DataMember]
        public int PCS { get; set; }
    }

    [DataContract]
    public class ParaWiseStoneCount
    {
        [DataMember]
        public string SHAPE { get; set; }
        /// <summary>
        /// SHAPE_SR and COLOR_SR sit beside SHAPE and COLOR as separate int members, so changing a
        /// text value does not change its paired number.
        /// </summary>
        [DataMember]
        public int SHAPE_SR { get; set; }
        [DataMember]
        public int COLOR_SR { get; set; }
        [DataMember]
        public string COLOR { get; set; }
        [DataMember]
        public string PURITY_GROUP { get; set; }
        [DataMember]
        public string PURITY { get; set; }
        [DataMember]
        public int PCS { get; set; }
    }

    /// <summary>
    /// Every member is a string, including Start, Stop, Token and ShowFinalCalc, so numeric or flag
    /// values arrive as text. Any parsing or validation is left to the code that reads this object.
    /// </summary>
    [DataContract]
    public class StockFilterPara
    {
        [DataMember]
        public string Token { get; set; }
        [DataMember]
        public string FormName { get; set; }
        [DataMember]
        public string WhereCond { get; set; }
        [DataMember]
        public string Start { get; set; }
        [DataMember]
        public string Stop { get; set; }
        [DataMember]
        public string Type { get; set; }
        [DataMember]
        public string Currency { get; set; }
        [DataMember]
        public string SortBy { get; set; }
        [DataMember]
        public string Id { get; set; }
        [DataMember]
        public string ShowFinalCalc { get; set; }
        [DataMember]
        public string IsNew { get; set; }
        [DataMember]
        public string Folder { get; set; }
        [DataMember]
        public string EmailToList { get; set; }
        [DataMember]
        public string Device { get; set; }
    }

    /// <summary>
    /// All four members are optional strings and default to null when absent.
    /// </summary>
    [DataContract]
    public class WhatsAppEmailPara
    {
        [DataMember]
        public string MobNo { get; set; }
        [DataMember]
        public string PacketNo { get; set; }
        [DataMember]
        public string Type { get; set; }
        [DataMember]
        public string EmailTo { get; set; }
    }

    [DataContract]
    public class HoldMsg
    {
        [DataMember]
        public string HoldStoneMsg { get; set; }
        [DataMember]
        public string Hold_Time { get; set; }
        [DataMember]
        public string UNHold_Time { get; set; }
        /// <summary>
        /// Hold_Status is a bool, so a payload that omits it deserializes as false, the same as an
        /// explicit false.
        /// </summary>
        [DataMember]
        public bool Hold_Status { get; set; }
    }
    /// <summary>
    /// The DataContract attribute still applies to ConfirmMsg despite the blank line, because an
    /// attribute attaches to the next declaration.
    /// </summary>
    [DataContract]

    public class ConfirmMsg
    {
        [DataMember]
        public string ConfirmStoneMsg { get; set; }
        [DataMember]
        public string ConfirmSeq { get; set; }
        [DataMember]
        public string Packet_No { get; set; }
        /// <summary>
        /// Confirm_Status follows the same rule as Hold_Status: a missing value reads as false.
        /// </summary>
        [DataMember]
        public bool Confirm_Status { get; set; }
        [DataMember]
        public string CONFIRM_PACKET { get; set; }
        [DataMember]
        public string CANCEL_PACKET { get; set; }

    }

    /// <summary>
    /// GetCustomerEmail is a data contract holding two string members, not an operation, and both
    /// default to null when absent.
    /// </summary>
    [DataContract]
    public class GetCustomerEmail
    {
        [DataMember]
        public string EMAIL_ID { get; set; }
        [DataMember]
        public string DISPLAY_NAME { get; set; }
    }

    #endregion
}
