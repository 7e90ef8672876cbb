/*
 * Plain data holder for one customer activity row, with counts, dates, month fields and averages,
 * where every field is a public string.
 */
using System.Web;
using System.Data.SqlClient;
using MainWebsite;

public class CustomerApi
{
    public string SEQ_NO;
    public string COMPANY_NAME;
    public string USER_NAME;
    public string REFRENCE;
    public string TRANS_DATE;
    public string PARTY_SEQ;
    public string CNT;
    public string MAX_DATE;
    public string NAME_SEQ;
    public string VMONT_SR;
    public string VMONTH;
    public string PCS;
    public string VALUE;
    public string MN;
    public string AVG_API_PULL;
    public string DAYS_WORK;
}
