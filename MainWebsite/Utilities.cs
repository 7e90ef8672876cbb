// Small helpers shared by the pages and services: lenient number parsing, DataTable to list /
// JSON / XML conversions, URL-safe encryption for feed links, and the visitor's IP and location.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Web;
using System.Xml;
using System.Xml.Serialization;
using MainWebsite.Page_Class;
using Newtonsoft.Json;

namespace MainWebsite
{
    public static class Utilities
    {
        // null, DBNull and text that is not a number give 0; bit columns give 1/0 and decimal
        // text such as "587.00" is cut to its whole part.
        public static int StrToInt(object Value)
        {
            if (Value == null || Value == DBNull.Value) { return 0; }
            if (Value is bool) { return (bool)Value ? 1 : 0; }
            string Text = Convert.ToString(Value, CultureInfo.InvariantCulture).Trim();
            int IntVal;
            if (int.TryParse(Text, NumberStyles.Integer, CultureInfo.InvariantCulture, out IntVal)) { return IntVal; }
            decimal DecVal;
            if (decimal.TryParse(Text, NumberStyles.Number, CultureInfo.InvariantCulture, out DecVal) && DecVal >= int.MinValue && DecVal <= int.MaxValue)
            {
                return (int)DecVal;
            }
            return 0;
        }

        public static float StrToFloat(object Value)
        {
            if (Value == null || Value == DBNull.Value) { return 0; }
            float Val;
            return float.TryParse(Convert.ToString(Value, CultureInfo.InvariantCulture).Trim(), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out Val) ? Val : 0;
        }

        // Serializes any public list type, e.g. List<ADD_TO_WATCH> gives <ArrayOfADD_TO_WATCH> with one
        // <ADD_TO_WATCH><PACKET_NO/>...</ADD_TO_WATCH> per item. Callers re-wrap DocumentElement.InnerXml
        // in <DocumentElement> before handing it to the stored procedure.
        public static XmlDocument ConvertToXml(object List)
        {
            XmlDocument Doc = new XmlDocument();
            XmlSerializer Serializer = new XmlSerializer(List.GetType());
            using (MemoryStream XmlStream = new MemoryStream())
            {
                Serializer.Serialize(XmlStream, List);
                XmlStream.Position = 0;
                Doc.Load(XmlStream);
            }
            return Doc;
        }

        // An array of row objects keyed by column name, e.g. [{"TOTAL":5,"STAGE":"Q"}].
        public static string CreateJsonParameters(DataTable Dt)
        {
            return (Dt == null) ? "[]" : JsonConvert.SerializeObject(Dt);
        }

        // One list of cell texts per row, in column order. WithHeader 1 puts the column names in
        // the first row; Columns picks and orders the columns by name (null takes them all).
        public static List<List<string>> DatatableToGenericList(DataTable Dt, int WithHeader = 0, string[] Columns = null)
        {
            List<List<string>> Result = new List<List<string>>();
            if (Dt == null) { return Result; }
            List<DataColumn> Cols = (Columns == null) ? Dt.Columns.Cast<DataColumn>().ToList()
                : Columns.Where(c => Dt.Columns.Contains(c)).Select(c => Dt.Columns[c]).ToList();
            if (WithHeader > 0)
            {
                Result.Add(Cols.Select(c => c.ColumnName).ToList());
            }
            foreach (DataRow Dr in Dt.Rows)
            {
                Result.Add(Cols.Select(c => Convert.ToString(Dr[c])).ToList());
            }
            return Result;
        }

        // Same rows as JSON objects keyed by column name with text values, for the service clients
        // that get no separate column list.
        public static string DatatableToGenericListNew(DataTable Dt)
        {
            using (StringWriter Writer = new StringWriter(CultureInfo.InvariantCulture))
            {
                using (JsonTextWriter Json = new JsonTextWriter(Writer))
                {
                    Json.WriteStartArray();
                    if (Dt != null)
                    {
                        foreach (DataRow Dr in Dt.Rows)
                        {
                            Json.WriteStartObject();
                            foreach (DataColumn Dc in Dt.Columns)
                            {
                                Json.WritePropertyName(Dc.ColumnName);
                                Json.WriteValue(Convert.ToString(Dr[Dc]));
                            }
                            Json.WriteEndObject();
                        }
                    }
                    Json.WriteEndArray();
                }
                return Writer.ToString();
            }
        }

        // Encryption.Encrypt gives Base64 with '+', '/' and '='; the result goes straight into a
        // query string (the stock feed link in UserData), so it is URL-encoded here.
        public static string Encrypt(string ClearText)
        {
            if (string.IsNullOrEmpty(ClearText)) { return string.Empty; }
            return HttpUtility.UrlEncode(Encryption.Encrypt(ClearText));
        }

        // Takes the decoded or still-encoded form. Text that does not decrypt gives "", which the
        // feed page treats as no login.
        public static string Decrypt(string CipherText)
        {
            if (string.IsNullOrEmpty(CipherText)) { return string.Empty; }
            try
            {
                if (CipherText.Contains("%")) { CipherText = HttpUtility.UrlDecode(CipherText); }
                return Encryption.Decrypt(CipherText);
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        // Order-list types arrive from pages and the mobile service in any case and spacing;
        // DeleteSelected compares them with upper-case codes ("W", "WH", "Q", "H", "CART", ...).
        public static string GetDbFeatureStatus(string Feature)
        {
            return (Feature ?? "").Trim().ToUpperInvariant();
        }

        // The visitor's address (first X-Forwarded-For entry behind a proxy). Outside a request, as
        // in CloudService's background thread, it falls back to the server's own IPv4 address.
        // Nothing is fetched from the network.
        public static string GetExternalIP()
        {
            try
            {
                HttpContext Ctx = HttpContext.Current;
                if (Ctx != null)
                {
                    string Forwarded = (Ctx.Request.Headers["X-Forwarded-For"] ?? "").Split(',')[0].Trim();
                    return (Forwarded != "") ? Forwarded : (Ctx.Request.UserHostAddress ?? "");
                }
                foreach (NetworkInterface Nic in NetworkInterface.GetAllNetworkInterfaces())
                {
                    if (Nic.OperationalStatus != OperationalStatus.Up || Nic.NetworkInterfaceType == NetworkInterfaceType.Loopback) { continue; }
                    foreach (UnicastIPAddressInformation Addr in Nic.GetIPProperties().UnicastAddresses)
                    {
                        if (Addr.Address.AddressFamily == AddressFamily.InterNetwork) { return Addr.Address.ToString(); }
                    }
                }
                return "127.0.0.1";
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        // "City|Region|Country" from UserLogInfo's ipinfodb lookup, or "" when it finds nothing.
        public static string GetGeoLocation(string IpAddress)
        {
            LocationbyIpAddress Location = MainWebsite.Entity.UserLogInfo.GetGeoLocation(IpAddress).FirstOrDefault();
            return (Location == null) ? string.Empty : Location.CityName + "|" + Location.RegionName + "|" + Location.CountryName;
        }

        // Display name of a stock list type (searchresult.aspx?type=...) for the activity log;
        // unknown types come back as given.
        public static string GetNameOfList(string Type)
        {
            string Code = (Type ?? "").Trim().ToUpperInvariant();
            if (Code.EndsWith("_S")) { Code = Code.Substring(0, Code.Length - 2); }
            switch (Code)
            {
                case "FULL": return "Full Stock";
                case "NEWA": return "New Arrival";
                case "UPCOM": return "Upcoming List";
                case "PRREV": return "Price Revise List";
                case "OFFIC": return "Office View List";
                case "CART": return "Cart List";
                case "HOLD": return "Hold List";
                case "QUOT": return "Quote List";
                case "BID": return "Bid List";
                case "BUY": return "Buy List";
                case "WATCH": return "Watch List";
                case "CONSG": return "Consignment List";
                case "CANADAMARK": return "Canadamark List";
                case "EXCL": return "Exclusive List";
                case "PAIR": return "Pair Stock";
                case "FMSTOCK": return "FM Stock";
                case "FMLIST": return "FM List";
                case "MEMO": return "Memo List";
                case "TREND": return "Trend";
                default: return Type ?? "";
            }
        }
    }
}
