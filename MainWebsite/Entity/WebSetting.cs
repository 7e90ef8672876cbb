/*
 * Caches the WEBSITE_SETTING key/value pairs in a static list shared by every request. It loads
 * the list on first use and mirrors it into the current session under WEBSITE_SETTING.
 * GetWebSettingValue reads one value through this cache.
 */
namespace MainWebsite.Entity
{
    using System.Collections.Generic;
    using System.Data.SqlClient;
    using System.Web;

    public class WebSetting
    {
        private string _Key;
        private string _value;
        /// <summary>
        /// This list is process-wide and never cleared here, so table changes are not seen while it
        /// holds items. While the table is empty, every call queries it again.
        /// </summary>
        private static List<WebSetting> WebSetList = new List<WebSetting>();

        public static List<WebSetting> GetWebsiteSetting()
        {
            if ((WebSetList == null) || (WebSetList.Count == 0))
            {
                PribevioSqlDB fssdb = new PribevioSqlDB();
                // A NULL in either column makes GetString throw partway through loading. The rows
                // added before that stay in the list, which then counts as loaded.
                SqlDataReader reader = fssdb.ExecuteMyReader("Select Key_Name,Value From WEBSITE_SETTING");
                while (reader.Read())
                {
                    WebSetting item = new WebSetting();
                    item.Key = reader.GetString(0);
                    item.Value = reader.GetString(1);
                    WebSetList.Add(item);
                    item = null;
                }
                reader.Close();
                fssdb.CloseCon();
                HttpContext.Current.Session["WEBSITE_SETTING"] = null;
                HttpContext.Current.Session["WEBSITE_SETTING"] = WebSetList;
            }
            if (HttpContext.Current.Session["WEBSITE_SETTING"] == null)
            {
                HttpContext.Current.Session["WEBSITE_SETTING"] = WebSetList;
            }
            return WebSetList;
        }

        public static string GetWebSettingValue(string KeyName)
        {
            if ((WebSetList == null) || (WebSetList.Count == 0))
            {
                WebSetList = GetWebsiteSetting();
            }
            // The key match is exact and case-sensitive. The first match wins, and a missing key
            // returns null.
            WebSetting gb = WebSetList.Find((WebSetting a) => a.Key == KeyName);
            if (gb == null)
            {
                return null;
            }
            return gb.Value;
        }

        public string Key
        {
            get
            {
                return this._Key;
            }
            set
            {
                this._Key = value;
            }
        }

        public string Value
        {
            get
            {
                return this._value;
            }
            set
            {
                this._value = value;
            }
        }
    }
}
