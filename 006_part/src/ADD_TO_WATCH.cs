/*
 * Plain data holder carrying three string values for one packet.
 */
using System.Web;

public class ADD_TO_WATCH
{
    public string PACKET_NO { get; set; }
    public string DISC_PER { get; set; }
    public string EXP_DISC { get; set; }
}
