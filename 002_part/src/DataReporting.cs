/*
 * Declares plain data classes made only of auto-properties, with no behaviour of their own.
 * Several are wrappers that pair a List<T> in Data with a Msg string, so a result set and a status
 * text travel together. PARTY_DET nests a party's info, address, contact list and bank info into
 * one object. Almost every property is a string, including counts, amounts and dates, so parsing
 * and formatting rest with whatever code fills and reads them.
 */
using System;
using System.Collections.Generic;
using System.Web;
using MainWebsite;

public class SalesReportSummaryList
{
    public List<SalesReportSummary> Data { get; set; }
    public String Msg { get; set; }
    /// <summary>
    /// The empty constructor sets nothing, so Data and Msg stay null until assigned; calling
    /// Data.Add first throws a NullReferenceException.
    /// </summary>
    public SalesReportSummaryList()
    {

    }
}
/// <summary>
/// Carries a list of CustomerDetail rows plus Msg and holds no boolean, so whether a customer
/// exists has to be read from Data or Msg.
/// </summary>
public class IsExistingCustomer
{

    public List<CustomerDetail> Data { get; set; }

    public string Msg { get; set; }
}
public class CustomerDetail
{
    public string NAME { get; set; }
    public string EMAIL_ID { get; set; }
    public string SALESMAN { get; set; }
    /// <summary>
    /// SRNO is text, so sorting "10" and "9" as strings puts "10" first; numeric order needs
    /// parsing.
    /// </summary>
    public string SRNO { get; set; }
}



/// <summary>
/// One summary line pairs a Type label with its count, and the count is held as text.
/// </summary>
public class SalesReportSummary
{
    public string Type { get; set; }
    public string CNT { get; set; }
}


/// <summary>
/// All 79 properties are strings, numeric and date columns included.
/// </summary>
public class SALE_DET_REPORT
{
    public string NAME { get; set; }
    public string VPACKET_NO { get; set; }
    public string TRANS_DATE { get; set; }
    public string SHAPE { get; set; }
    public string WGT { get; set; }
    public string COLOR { get; set; }
    public string PURITY { get; set; }
    public string CUT { get; set; }
    public string POLISH { get; set; }
    public string SYMM { get; set; }
    public string FLS { get; set; }
    public string FLS_COLOR { get; set; }
    public string LAB { get; set; }
    public string SHADE { get; set; }
    /// <summary>
    /// Rates, percentages and values from here down to EXPORT_OFF are text, so any arithmetic on
    /// them must parse them first.
    /// </summary>
    public string RATE { get; set; }
    public string DISC_PER { get; set; }
    public string AD_RATE { get; set; }
    public string AD_VALUE { get; set; }
    public string LESS_1_PER { get; set; }
    public string LESS_2_PER { get; set; }
    public string NET_RATE { get; set; }
    public string NET_VALUE { get; set; }
    public string EXPORT_RATE { get; set; }
    public string EXPORT_VALUE { get; set; }
    public string EXPORT_OFF { get; set; }
    public string LENGTH { get; set; }
    public string WIDTH { get; set; }
    public string DEPTH { get; set; }
    public string RATIO { get; set; }
    public string DEPTH_PER { get; set; }
    public string TABLE_PER { get; set; }
    public string CROWN_ANGLE { get; set; }
    public string CROWN_HEIGHT { get; set; }
    public string PAVILLION_ANGLE { get; set; }
    public string PAVILLION_HEIGHT { get; set; }
    public string STAR { get; set; }
    public string GIRDLE { get; set; }
    public string GIRDLE_PER { get; set; }
    public string CULET { get; set; }
    public string BLACK_SIZE_1 { get; set; }
    public string BLACK_SIZE_2 { get; set; }
    public string FEATHER_SIZE_1 { get; set; }
    public string FEATHER_SIZE_2 { get; set; }
    public string OPEN_SIZE_1 { get; set; }
    public string OPEN_SIZE_2 { get; set; }
    public string OPEN_SIZE_3 { get; set; }
    public string BRILLIANCY { get; set; }
    public string HA { get; set; }
    public string EYE_CLEAN { get; set; }
    public string REPORT_NO { get; set; }
    public string REPORT_DATE { get; set; }
    public string INSCRIPTION { get; set; }
    public string PURITY_STATUS { get; set; }
    public string PAINTING { get; set; }
    public string REPORT_COMMENTS { get; set; }
    public string KEY_TO_SYMBOLS { get; set; }
    public string INVOICE_NO { get; set; }
    public string DUE_DATE { get; set; }
    public string EXCH_RATE { get; set; }
    public string COMM_METHOD_NAME { get; set; }
    public string INQUIRY_SOURCE { get; set; }
    public string COUNTRY { get; set; }
    public string TERMS { get; set; }
    public string SALESMAN { get; set; }
    public string ASSISTED_SALESMAN { get; set; }
    public string PURCHASER { get; set; }
    public string BROKER_NAME { get; set; }
    public string BILL_TYPE_NAME { get; set; }
    public string CM_NO { get; set; }
    public string RANGE_NAME { get; set; }
    public string RANGE_NO { get; set; }
    /// <summary>
    /// Each _NO property from SHAPE_NO to LAB_NO sits beside the same-named property declared
    /// above, such as SHAPE, and both are strings.
    /// </summary>
    public string SHAPE_NO { get; set; }
    public string COLOR_NO { get; set; }
    public string PURITY_NO { get; set; }
    public string CUT_NO { get; set; }
    public string POLISH_NO { get; set; }
    public string SYMM_NO { get; set; }
    public string FLS_NO { get; set; }
    public string LAB_NO { get; set; }

}
/// <summary>
/// Pairs a list of SALE_DET_REPORT rows with a Msg.
/// </summary>
public class SALE_DET_REPORT_LIST
{

    public List<SALE_DET_REPORT> Data { get; set; }

    public string Msg { get; set; }
}

/// <summary>
/// Holds one report row: party and contact fields, piece and value figures for phases 0 to 3 and a
/// last entry, and join and leave dates, all as strings.
/// </summary>
public class SalesReport
{
    public string PARTY_NAME { get; set; }

    public string TYPE { get; set; }
    public string PRIMARY_SALESMAN { get; set; }
    public string COMP_EMAIL_ID { get; set; }
    public string COMP_MOBILE_NO { get; set; }
    public string COUNTRY { get; set; }
    public string PURCHASER { get; set; }
    public string MOBILE_NO { get; set; }
    public string EMAIL_ID { get; set; }
    public string SALESMAN { get; set; }
    /// <summary>
    /// Each phase has a _PCS and _VALUE pair, and LAST_PCS, LAST_VALUE and LAST_DATE follow the
    /// same pattern with a date added.
    /// </summary>
    public string PHASE_0_PCS { get; set; }
    public string PHASE_0_VALUE { get; set; }
    public string PHASE_1_PCS { get; set; }
    public string PHASE_1_VALUE { get; set; }
    public string PHASE_2_PCS { get; set; }
    public string PHASE_2_VALUE { get; set; }
    public string PHASE_3_PCS { get; set; }
    public string PHASE_3_VALUE { get; set; }
    public string LAST_PCS { get; set; }
    public string LAST_VALUE { get; set; }
    public string LAST_DATE { get; set; }
    public string JOIN_DATE { get; set; }
    public string LEAVE_DATE { get; set; }

    /// <summary>
    /// These sequence fields are strings, while SALE_FOR_CRM keeps SALESMAN_DXL_SEQ as an int, so
    /// matching the two needs a conversion.
    /// </summary>
    public string PARTY_SEQ { get; set; }
    public string PURCHASER_SEQ { get; set; }
    public string SALESMAN_SEQ { get; set; }

}
/// <summary>
/// Wraps SalesReport rows with a Msg.
/// </summary>
public class SalesReportList
{

    public List<SalesReport> Data { get; set; }

    public string Msg { get; set; }
}
 



/// <summary>
/// Keeps a sequence number with filter and display criteria as plain strings; nothing here checks
/// their format.
/// </summary>
public class CRM_DEMAND
{
    public string SEQ_NO { get; set; }
    public string FILTER_CRITERIA { get; set; }
    public string DISPLAY_CRITERIA { get; set; }
}



/// <summary>
/// Groups one party's records: single info, address and bank objects, and a list of designation
/// entries so that a party can have several contacts; none are created here, so each stays null
/// until assigned.
/// </summary>
public class PARTY_DET
{
    public PARTY_INFO PartyInfo { get; set; }
    public PARTY_ADDRESS PartyAddress { get; set; }
    public List<PARTY_DESIGNATION_INFO> PartyDesignationInfo { get; set; }
    public PARTY_BANK_INFO PartyBankInfo { get; set; }
}

/// <summary>
/// Flags such as IS_ACTIVE and IS_BLOCK and both limits are strings, so any text is accepted as-is.
/// </summary>
public class PARTY_INFO
{
    public string SEQ_NO { get; set; }
    public string NAME_TYPE { get; set; }
    public string PARTY_NAME { get; set; }
    public string BUSINESS_TYPE { get; set; }
    public string SHIP_TO { get; set; }
    public string LOGISTIC_NAME { get; set; }
    public string SALESMAN { get; set; }
    public string TERMS { get; set; }
    public string COMM_METHOD { get; set; }
    public string INVOICE_PATTERN { get; set; }
    public string CLIENT_TYPE { get; set; }
    public string BUYER_TYPE { get; set; }
    public string LIMIT_IN_USD { get; set; }
    public string LIMIT_IN_INR { get; set; }
    public string REF_NAME { get; set; }
    public string JOIN_DATE { get; set; }
    public string IS_ACTIVE { get; set; }
    public string LEAVE_DATE { get; set; }
    public string DXL_PARTY_SEQ { get; set; }
    public string CRM_PARTY_ID { get; set; }
    public string IS_BLOCK { get; set; }

}

/// <summary>
/// Every value is a string, so numbers such as PIN_CODE keep leading zeros exactly as given.
/// </summary>
public class PARTY_ADDRESS
{
    public string SEQ_NO { get; set; }
    public string ADDRESS_TYPE { get; set; }
    public string ADDRESS_1 { get; set; }
    public string ADDRESS_2 { get; set; }
    public string ADDRESS_3 { get; set; }
    public string CITY { get; set; }
    public string STATE { get; set; }
    public string COUNTRY { get; set; }
    public string PIN_CODE { get; set; }
    public string ISD_CODE_PHONE_NO { get; set; }
    public string PHONE_NO { get; set; }
    public string ISD_CODE_MOBILE_NO { get; set; }
    public string MOBILE_NO { get; set; }
    public string OTHER_ISD_CODE { get; set; }
    public string PHONE_NO_1 { get; set; }
    public string MOBILE_NO_1 { get; set; }
    public string EMAIL_ID { get; set; }
    public string BUSINESS_REG_NO { get; set; }
    public string BUSINESS_EXPIRE_DATE { get; set; }
    public string GST_NO { get; set; }
    public string PAN_NO { get; set; }
    public string AADHAR_NO { get; set; }
    public string CON_PAN_NO { get; set; }
    public string DRIVING_LIC_NO { get; set; }
    public string PASSPORT_NO { get; set; }
    public string BDB_NO { get; set; }
    public string KYC_NO { get; set; }
    public string KYC_BANK_NO { get; set; }
    public string TAX_ID { get; set; }
    public string VAT_NO { get; set; }
    public string OTHER { get; set; }
    public string TRN_NO { get; set; }
    public string PRINT_1 { get; set; }
    public string PRINT_2 { get; set; }
}

/// <summary>
/// One contact entry; PARTY_DET holds several of these in a list.
/// </summary>
public class PARTY_DESIGNATION_INFO
{
    public string DESIGNATION { get; set; }
    public string CONTACT_NAME { get; set; }
    public string CONT_ISD_CODE_PHONE_NO { get; set; }
    public string CONT_PHONE_NO { get; set; }
    public string CONT_ISD_CODE_MOBILE_NO { get; set; }
    public string CONT_MOBILE_NO { get; set; }
    public string LOCAL_MOBILE_NO { get; set; }
    public string EMAIL_ID { get; set; }
    public string PASSPORT_NO { get; set; }
    public string DRIVING_LIC_NO { get; set; }
    public string CONT_SALESMAN { get; set; }
    public string TRY_SALESMAN { get; set; }
    public string TRY_VALID_DATE { get; set; }
    public string CRM_CONTACT_ID { get; set; }
}



/// <summary>
/// Holds CRM_STOCK rows in Data, with ColumnList and ColumnCap each a single string whose layout
/// this class does not define.
/// </summary>
public class STOCK_LIST
{
    public List<CRM_STOCK> Data { get; set; }
    public string ColumnList { get; set; }
    public string ColumnCap { get; set; }

}


/// <summary>
/// PCS and VALUE are text, but SALESMAN_DXL_SEQ and NEW_REG are ints, so they read 0 when never
/// set.
/// </summary>
public class SALE_FOR_CRM
{
    public string SALESMAN { get; set; }
    public string PCS { get; set; }
    public string VALUE { get; set; }
    public int SALESMAN_DXL_SEQ { get; set; }
    public int NEW_REG { get; set; }
}

/// <summary>
/// Wraps SALE_FOR_CRM rows with a Msg.
/// </summary>
public class List_SALE_FOR_CRM
{
    public List<SALE_FOR_CRM> Data { get; set; }
    public string Msg { get; set; }
}
