/*
 * Data holder for one packet row tracked through shipment, customs, documents and manufacturing
 * issue and receipt, with pieces, weight, value, days and dates all held as strings.
 */
using System.Web;

public class RoughSubClass
{
    public string FLAG;
    public string VPACKET_NO;
    public string PCS;
    public string WGT;
    public string VALUE;
    public string MFG_ISS_PCS;
    public string MFG_REC_PCS;
    public string MFG_NOT_REC_PCS;
    public string SHIP_DATE;
    public string CUSTOM_DATE;
    public string DOC_DATE;
    public string REC_DATE;
    public string MFG_ISSUE_DATE;
    public string MFG_ISS_INVOICE_NO;
    public string MFG_RECEIVE_DATE;
    public string INW_MAS_SEQ;
    public string ISSUE_MAS_SEQ;
    public string DAYS;
    public string REPLIED_PCS;
    public string SHIP_MAS_SEQ;
    public string CUSTOM_OFFICE;
}
