/*
 * Defines the shape of a service reply: a BelgiumObject holding a list of Record rows plus a
 * message and a numeric code. The types only hold values and contain no logic.
 */
using System.Collections.Generic;
using System.Web;

/// <summary>
/// Summary description for HongkongService
/// </summary>
namespace MainWebsite.Page_Class
{
    public class HongkongServiceClass
    {
        public HongkongServiceClass()
        {
        }

        /// <summary>
        /// One row of the reply. Weight is a double, the rate fields are whole numbers, and all
        /// other fields are kept as strings.
        /// </summary>
        public class Record
        {
            public string PacketNo { get; set; }
            public string REPORTNO { get; set; }
            public string Stage { get; set; }
            public string TransTime { get; set; }
            public double Weight { get; set; }
            public string Description { get; set; }
            public int Rate { get; set; }
            public int Disc { get; set; }
            public int NetRate { get; set; }
            public string Salesman { get; set; }
            public string ReleaseTime { get; set; }
            public string Comments { get; set; }
            public string Location { get; set; }
        }

        public class BelgiumObject
        {
            /// <summary>
            /// Stays null unless a list is assigned, so callers must check it before iterating.
            /// </summary>
            public List<Record> record { get; set; }
            public string message { get; set; }
            public int code { get; set; }
        }
    }
}
