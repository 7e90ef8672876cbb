/*
 * Supplies fixed uppercase string codes as static read-only properties, each returning a string
 * equal to its own name. The class has no state, so callers read values such as StockType.CART
 * without creating an object.
 */
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
    namespace MainWebsite
    {
        public class StockType
        {
           /// <summary>
           /// Each getter returns a literal, so no value can change at run time, and adding a code
           /// means adding a property here.
           /// </summary>
           public static string FULL
            {
                get { return "FULL"; }
            }
            public static string CART
            {
                get { return "CART"; }
            }
            public static string QLIST
            {
                get { return "QLIST"; }
            }
            public static string BLIST
            {
                get { return "BLIST"; }
            }

            public static string PLIST
            {
                get { return "PLIST"; }
            }

            public static string SALE
            {
                get { return "SALE"; }
            }

            public static string QUOT
            {
                get { return "QUOT"; }
            }

            public static string BID
            {
                get { return "BID"; }
            }

            public static string BUY
            {
                get { return "BUY"; }
            }
            public static string HOLD
            {
                get { return "HOLD"; }
            }

            public static string OFFIC
            {
                get { return "OFFIC"; }
            }

             
            public static string  NEWA
            {
                get { return "NEWA"; }
            }

            public static string UPCOM
            {
                get { return "UPCOM"; }
            }
            public static string INTLIST
            {
                get { return "INTLIST"; }
            }

            public static string EXCL
            {
                get { return "EXCL"; }
            }

            public static string DEAL
            {
                get { return "DEAL"; }
            }

            /// <summary>
            /// The values are uppercase and C# string equality with == is ordinal, so compared text
            /// must match case exactly; "ncert" does not equal NCERT.
            /// </summary>
            public static string NCERT
            {
                get { return "NCERT"; }
            }
        }
    }
