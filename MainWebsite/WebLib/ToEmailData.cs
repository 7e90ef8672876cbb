/*
 * Holds one e-mail recipient as an address and a display name, with no checks on either value.
 */
using System.Web;
using System.Net.Http.Headers;
using OfficeOpenXml;
using System.Data.OleDb;
using OfficeOpenXml.Style;

namespace MainWebsite.WebLib
{
    public class ToEmailData
    {
        string _EmailId;
        string _DisplayName;

        public string EmailId
        {
            get { return _EmailId; }
            set { _EmailId = value; }
        }

        public string DisplayName
        {
            get { return _DisplayName; }
            set { _DisplayName = value; }
        }
    }

}
