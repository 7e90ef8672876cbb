/*
 * Declares an empty internal class with no members or behavior.
 */
using System.Dynamic;
using Newtonsoft.Json;
using System.Web.Script.Serialization;
using System.Xml.Serialization;
using System.Web;
using Newtonsoft.Json.Linq;

namespace MainWebsite.Page_Class
{
    class CoruscateService
    {
    }
}
