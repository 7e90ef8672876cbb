// Bank details of a party (4th table of SP_GET_PARTY_DETAILS_CRM), part of PARTY_DET.
public class PARTY_BANK_INFO
{
    /// <summary>
    /// Every field is a string, including SEQ_NO, so values reach clients as JSON text exactly as
    /// they were filled, and this class does no numeric parsing or formatting. The property names
    /// are the JSON member names that PARTY_DET carries, so renaming one changes what callers
    /// receive.
    /// </summary>
    public string SEQ_NO { get; set; }
    public string BANK_NAME { get; set; }
    public string AC_NAME { get; set; }
    public string AC_NO { get; set; }
    public string AC_TYPE { get; set; }
    public string CURRENCY { get; set; }
    public string IFSC_CODE { get; set; }
    public string SWIFT_CODE { get; set; }
    public string IBAN_NO { get; set; }
    public string ADDRESS { get; set; }
    public string CITY { get; set; }
    public string STATE { get; set; }
    public string COUNTRY { get; set; }
    public string PHONE_NO { get; set; }
    public string PIN_CODE { get; set; }
}

// One stone row of STOCK_LIST (CRMService.GetStoneDetails); fields in the order of STOCK_LIST.ColumnList.
public class CRM_STOCK
{
    /// <summary>
    /// These are public get/set properties with no attributes, so JSON serialization writes each
    /// one under its own name. Renaming a property changes the member that clients of
    /// GetStoneDetails read.
    /// </summary>
    public string SRNO { get; set; }
    public string LAB { get; set; }
    public string PACKET_NO { get; set; }
    public string REPORT_NO { get; set; }
    public string STAGE { get; set; }
    public string LOCATION { get; set; }
    public string DNA { get; set; }
    public string SHAPE { get; set; }
    public string CTS { get; set; }
    public string COLOR { get; set; }
    public string PURITY { get; set; }
    public string SHADE { get; set; }
    /// <summary>
    /// RATE, DISC_PER and NET_RATE are held as strings, like the measurement fields below. Any
    /// arithmetic on them needs parsing first, and an empty or null value stays as it is rather
    /// than becoming zero.
    /// </summary>
    public string RATE { get; set; }
    public string DISC_PER { get; set; }
    public string NET_RATE { get; set; }
    public string CUT { get; set; }
    public string POLISH { get; set; }
    public string SYMM { get; set; }
    public string BRILLIANCY { get; set; }
    public string FLS { get; set; }
    public string CENTER_NATTS { get; set; }
    public string SIDE_NATTS { get; set; }
    public string CENTER_FEATHER { get; set; }
    public string SIDE_FEATHER { get; set; }
    public string XTOP { get; set; }
    public string COP { get; set; }
    public string POP { get; set; }
    public string EYE_CLEAN { get; set; }
    public string TABLE_PER { get; set; }
    public string DEPTH_PER { get; set; }
    public string LENGTH_1 { get; set; }
    public string WIDTH { get; set; }
    public string DEPTH { get; set; }
    public string AVG_DIA { get; set; }
    public string CROWN_ANGLE { get; set; }
    public string CROWN_HEIGHT { get; set; }
    public string PAV_ANGLE { get; set; }
    public string PAV_HEIGHT { get; set; }
    public string GIRDLE { get; set; }
    public string CULET { get; set; }
    public string LASER_INSCRIPTION { get; set; }
    public string HA { get; set; }
    public string REPORT_COMMENT { get; set; }
    public string KEY_TO_SYMBOLS { get; set; }
}
