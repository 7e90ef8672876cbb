// One stone of a bid posted by searchresult.aspx SAVE_BID (JSON in, XML out to DataQuery.Save_BID); types as in User_MyBid.BID_MAS.
public class BID_MAS
{
    public string SALESMAN_NAME { get; set; }
    public string CLIENT { get; set; }
    public int CLIENT_ID { get; set; }
    public string CLIENT_EMAIL { get; set; }
    public string SELLER_EMAIL { get; set; }
    public string PACKET_NO { get; set; }
    public string SHAPE { get; set; }
    public string CTS { get; set; }
    public string COLOR { get; set; }
    public string CLARITY { get; set; }
    public string CUT { get; set; }
    public string POLISH { get; set; }
    public string SYM { get; set; }
    public string FLS { get; set; }
    public decimal RAP { get; set; }
    public decimal DISC { get; set; }
    public decimal PRICE_CTS { get; set; }
    public decimal BID_DISC { get; set; }
    public decimal BID_PRICE_CTS { get; set; }
    public decimal BID_VALUE { get; set; }
}
