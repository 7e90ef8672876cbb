/*
 * Holds one owner's details, sent through SP_KYC_OWNER, one call per owner, when a company's KYC
 * record is saved.
 */
using System.Web;

namespace MainWebsite.KYCRegiInfo
{
    public class KYCOwer
    {
        public int SEQ_NO { get; set; }
        public int P_SEQ_NO { get; set; }
        public string OWNER_NAME { get; set; }
        public string PHONE_NO { get; set; }
        public string EMAIL_ID { get; set; }
        public string ID_CARD { get; set; }
    }
}
