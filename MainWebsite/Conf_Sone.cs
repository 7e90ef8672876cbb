/*
 * Carries a contact number, packet number and request sequence as strings; the constructor takes
 * them in the order number, packet, reqSeq.
 */
using System.Web;

namespace MainWebsite
{
    public class Conf_Sone
    {
        public string SEQ_NO { get; set; }
        public string CONTACT_ID { get; set; }
        public string PACKET_NO { get; set; }
        public Conf_Sone(string number,string packet,string reqSeq)
        {
            SEQ_NO = reqSeq;
            CONTACT_ID = number;
            PACKET_NO = packet;
        }
    }

}
