/*
 * Prepares values for SQL text: Quote doubles single quotes, and Number passes through only
 * parseable whole numbers and otherwise returns NULL.
 */
using System;
using System.Globalization;

public static class SqlText
{
    public static string Quote(string value)
    {
        // For example, it's becomes it''s, and null stays null.
        return value == null ? null : value.Replace("'", "''");
    }

    public static string Number(string value)
    {
        long number;
        return long.TryParse(value, out number) ? number.ToString(CultureInfo.InvariantCulture) : "NULL";
    }
}
