/*
 * Extension method returning a DateTime's full month name in the current culture, such as March
 * under en-US.
 */
using System;
using System.Web;
using System.Data.SqlClient;
using System.Globalization;

public static class commonclass
{
    public static string ToMonthName(this DateTime dateTime)
    {
        return CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(dateTime.Month);
    }
}
