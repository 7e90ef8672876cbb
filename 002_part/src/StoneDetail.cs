/*
 * Carries one sale or shipping request as a flat set of settable properties, with no logic of its
 * own.
 */
using System.Web;

    public class StoneDetail
    {
        public string Token { set; get; }
        public string SendMail { set; get; }
        public string PacketList { set; get; }
        public string BuyList { set; get; }
        public string CompanyName { set; get; }
        public string CompanyID { set; get; }
        public string BrokerSeq { set; get; }
        public string ShipDate { set; get; }
        /// <summary>
        /// ShipDirect and IsLess are the only bool properties. Every other value, including the
        /// ship date, rate and percentages, is held as text that users of this type must parse.
        /// </summary>
        public bool ShipDirect { set; get; }
        public string CountryName { set; get; }
        public string CityName { set; get; }
        public string BankRate { set; get; }
        public string CourierName { set; get; }
        public bool IsLess { set; get; }
        public string LessPer1 { set; get; }
        public string LessPer2 { set; get; }
        public string SourceOfSale { set; get; }
        public string Terms { set; get; }
        public string Comments { set; get; }
    }
