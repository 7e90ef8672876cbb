/*
 * Holds one mail's outcome as four settable strings: recipient address, status text, subject and
 * message body.
 */
using System.Dynamic;
using Newtonsoft.Json;
using System.Web.Script.Serialization;
using System.Xml.Serialization;
using System.Web;
using Newtonsoft.Json.Linq;

namespace MainWebsite.Page_Class
{
    public class MailStatus
    {
        public string ToEmailID { get; set; }
        public string Status { get; set; }
        public string Subject { get; set; }
        public string MsgBody { get; set; }
    }
}
