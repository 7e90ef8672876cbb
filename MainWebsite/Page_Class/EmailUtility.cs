/*
 * Part of a partial class with one static array of string pairs.
 */
using System.Collections.Generic;
using System.Data.OleDb;
using Newtonsoft.Json;
using System.Net.Mail;

namespace MainWebsite.Page_Class
{
    public partial class EmailUtility
    {
        /// <summary>
        /// Starts as null until some code assigns it.
        /// </summary>
        static KeyValuePair<string, string>[] LocationImage;
    }
}
