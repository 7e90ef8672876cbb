/*
 * Holds one log entry's type, text and time as strings; ToString returns only MessageArgu.
 */
using System;
using System.Web;

namespace MainWebsite
{
    public class LogMessage
    {
        public string MessageArgu { get; set; }
        public string Message { get; set; }
        public string MsgTime { get; set; }
        public override string ToString()
        {
            return Convert.ToString(MessageArgu);
        }
    }
}
