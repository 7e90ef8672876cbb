/*
 * Data shapes for transit reports, none with methods, so whatever fills them decides every value.
 * TransitClass holds per-invoice totals for transit, customs and documents. TransitSubClass holds
 * one packet's detail with grading fields. TransitOutstanding holds issued, received, replied,
 * transit and balance piece counts. LabData holds piece counts and percentages in four bands,
 * named 1_25 through 76_100.
 */
using System.Web;

public class TransitClass
{
    public string INVOICE_NO;
    public string ISS_INVOICE_NO;
    public string ISSUE_DATE;
    public string NAME;
    public string COUNTRY;
    /// <summary>
    /// The transit, customs and document counts and values are ints, and PCS is an int, but VALUE
    /// is a string, so readers must convert VALUE themselves.
    /// </summary>
    public int TRANSIT_PCS;
    public int TRANSIT_VALUE;
    public int CUSTOM_PCS;
    public int CUSTOM_VALUE;
    public int DOC_PCS;
    public int DOC_VALUE;
    public int PCS;
    public string VALUE;
    public string SHIP_DATE;
    public string CUSTOM_DATE;
    public string DOC_DATE;
    public string GST_PAID;
    public string SHIP_MAS_SEQ;
    public string REC_DATE;
    public string FLAG;
    public string DAYS;
    public string WGT;
    public string REPLIED_PCS;
    public string MFG_ISSUE_DATE;
    public string MFG_ISS_INVOICE_NO;
    public string MFG_RECEIVE_DATE;
    public string INW_MAS_SEQ;
    public string ISSUE_MAS_SEQ;
    public string CUSTOM_OFFICE;
}

public class TransitSubClass
{
    public string ISS_INVOICE_NO;
    public string ISSUE_DATE;
    public string NAME;
    public string COUNTRY;
    public string TRANS_DATE;
    public string INVOICE_NO;
    public string IN_CUSTOM;
    public string DOC_SUBMIT;
    public string STATUS;
    public int DAYS;
    public string VPACKET_NO;
    /// <summary>
    /// WGT and VALUE are doubles here and DAYS is an int, unlike the string forms of the same names
    /// in TransitClass and RoughSubClass.
    /// </summary>
    public double WGT;
    public string SHAPE;
    public string COLOR;
    public string PURITY;
    public string CUT;
    public string POLISH;
    public string SYMM;
    public string FLS;
    public string LAB;
    public double VALUE;
    public string SHIP_MAS_SEQ;
    public string CUSTOM_OFFICE;
    public string REPLY_DATE;
    public string REPLY_DAYS;

}

public class TransitOutstanding
{
    public string NAME;
    public string COUNTRY;
    public string ISS_INVOICE_NO;
    public string ISSUE_DATE;
    public string DAYS;
    public string ISS_PCS;
    public string REC_PCS;
    public string REPLIED_PCS;
    public string TRANSIT_PCS;
    /// <summary>
    /// BAL_PCS is stored rather than computed, so nothing here ties it to the issued, received,
    /// replied or transit counts.
    /// </summary>
    public string BAL_PCS;
    
}

public class LabData
{
    public string NAME;
    public string INVOICE_NO;
    public string ISSUE_DATE;
    public int ISS_PCS;
    public int PCS_1_25;
    public int PER_1_25;
    public int PCS_26_50;
    public int PER_26_50;
    public int PCS_51_75;
    public int PER_51_75;
    public int PCS_76_100;
    public int PER_76_100;
    /// <summary>
    /// PCS_PER and VALUE_PER are ints, so any percentage placed in them has no fractional part.
    /// </summary>
    public int PCS_PER;
    public int VALUE_PER;
}
