/*
 * Holds one auction record as plain settable properties with no logic. Grading fields are text,
 * while the list and bid figures are decimals.
 */
namespace MainWebsite.DataClass
{
    public class Auction
    {
        /// <summary>
        /// AutionFrom is spelled as it stands, so anything that maps by property name, such as
        /// JSON, must use this exact spelling.
        /// </summary>
        public string AutionFrom { get; set; }
        public decimal AUCTION_DISC { get; set; }

        public decimal AUCTION_PRICE_CTS { get; set; }

        public decimal AUCTION_VALUE { get; set; }

        public string CLARITY { get; set; }

        public int CLIENT_ID { get; set; }

        public string CLIENT_EMAIL { get; set; }

        public string CLIENT { get; set; }

        public string COLOR { get; set; }

        /// <summary>
        /// CTS is text while the price and discount fields are decimal, so any arithmetic with it
        /// needs a parse first.
        /// </summary>
        public string CTS { get; set; }

        public string CUT { get; set; }

        public decimal DISC { get; set; }

        public string FLS { get; set; }

        public string PACKET_NO { get; set; }

        public string POLISH { get; set; }

        public decimal PRICE_CTS { get; set; }

        public decimal RAP { get; set; }

        public string SYM { get; set; }

        public string SALESMAN_NAME { get; set; }

        public string SELLER_EMAIL { get; set; }

        public string SHAPE { get; set; }

        public string TRANS_DATE { get; set; }
    }
}
