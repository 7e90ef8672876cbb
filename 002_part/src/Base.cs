/*
 * Sets the request thread's culture from a "lang" value that persists across requests. A "lang"
 * value in the request is stored in the session and wins over any earlier choice. The session
 * value is then mapped to a culture name and applied before the page's own culture setup runs.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Web;
using System.Web.UI;

public class Base : System.Web.UI.Page
    {
        protected override void InitializeCulture()
        {


            // Request["lang"] looks through the query string, form, cookies and server variables,
            // so any of them can change the stored choice.
            if (!string.IsNullOrEmpty(Request["lang"]))
            {
                Session["lang"] = Request["lang"];
            }

            string x = "en-US";
            if (Session["lang"] != null)
            {
                x = Convert.ToString(Session["lang"]);
            }

            // Because culture starts empty, the first test always sets "en-US". For example, "fr"
            // or no session value ends as en-US, "JP" becomes ja-JP and "cn" becomes zh.
            string culture = string.Empty;

            if (x.ToLower().CompareTo("en") == 0 || string.IsNullOrEmpty(culture))
            {
                culture = "en-US";
            }
            if (x.ToLower().CompareTo("jp") == 0)
            {
                culture = "ja-JP";
            }

            if (x.ToLower().CompareTo("cn") == 0)
            {
                culture = "zh";
            }

            // Formatting gets a specific culture built from the name, while UI resources use the
            // name as given.
            Thread.CurrentThread.CurrentCulture = CultureInfo.CreateSpecificCulture(culture);
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(culture);

            base.InitializeCulture();
        }
    }
