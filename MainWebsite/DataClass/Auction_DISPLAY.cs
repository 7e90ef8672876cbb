/*
 * Holds one auction row shaped for display. Every field is a string, including numeric ones such
 * as RAP, DISC, AUCTION_VALUE and the ranks, so values arrive already formatted.
 */
namespace MainWebsite.DataClass
{
    public class Auction_DISPLAY
    {
        public string SRNO { get; set; }
        public string CLIENT { get; set; }

        public int CLIENT_ID { get; set; }

        public string CLIENT_EMAIL { get; set; }

        public string COMPANY { get; set; }
        public string PACKET_NO { get; set; }
        public string Parameters { get; set; }

        public string DNA { get; set; }
        public string RAP { get; set; }
        public string DISC { get; set; }
        public string PRICE_CTS { get; set; }

        public string AUCTION_DISC { get; set; }

        public string AUCTION_PRICE_CTS { get; set; }

        public string AUCTION_VALUE { get; set; }

        public string ADDITIONAL_DISC { get; set; }

        public string RELEASE_TIME { get; set; }
        public string GROUP_BY { get; set; }
        public string NEW_ARRIVAL_DATE { get; set; }

        public string SALESMAN_NAME { get; set; }

        public string SELLER_EMAIL { get; set; }

        public string TRANS_DATE { get; set; }
        public string AUCTION { get; set; }
        /// <summary>
        /// HISTORYCNT, RANK1 and FINAL_RANK are strings, so sorting them as text puts "10" before
        /// "9". Parse them before comparing as numbers.
        /// </summary>
        public string HISTORYCNT { get; set; }
        public string TYPE { get; set; }
        public string STATUS { get; set; }
        public string ALLOW_DOWN_PRICE { get; set; }
        public string ALLOW_DELETE { get; set; }
        public string RANK1 { get; set; }
        public string FINAL_RANK { get; set; }
        public string BASE_PRICE_CTS { get; set; }
        public string LEFT_TIME { get; set; }

    }
}
