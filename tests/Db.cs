/*
 * Gives tests direct SQL access to the site's database. Scalar opens a new connection for each
 * call, binds the named parameters and returns the first column of the first row; NewUser and
 * UserId build on it.
 */
using System;
using System.Data.SqlClient;

/// <summary>SQL that a test runs against the site's database, through the SQL Server stand-in.</summary>
public static class Db
{
    public const string Web = "Data Source=127.0.0.1,1433;Initial Catalog=RALLEREXDB;User ID=sa;Password=local;Encrypt=false;";

    public static object Scalar(string sql, params (string, object)[] args)
    {
        using (var con = new SqlConnection(Web))
        using (var cmd = new SqlCommand(sql, con))
        {
            // A null argument is sent as DBNull, since SqlClient treats a parameter whose Value is
            // null as not supplied.
            foreach (var (name, value) in args) cmd.Parameters.AddWithValue(name, value ?? DBNull.Value);
            con.Open();
            return cmd.ExecuteScalar();
        }
    }

    /// <summary>Makes a user that can log in and returns its e-mail (password "secret").</summary>
    public static string NewUser(string userType = "CUSTOMER", int status = 1, int expiredDaysAgo = -1)
    {
        // Twelve hex digits of a new GUID keep each address unique across runs, so tests never
        // collide on an existing user.
        string email = Guid.NewGuid().ToString("N").Substring(0, 12) + "@test.example";
        Scalar("INSERT INTO USER_MAS (USER_NAME, EMAIL_ID, PASSWORD, DISPLAY_NAME, COMPANY_NAME, USER_TYPE, STATUS, ACTIVATE_DATE, EXPIRE_DATE) " +
               "VALUES (@e, @e, 'secret', 'Test User', 'Test Co', @t, @s, NOW(), @x)",
               ("@e", email), ("@t", userType), ("@s", status),
               ("@x", expiredDaysAgo < 0 ? (object)DateTime.Now.AddYears(1) : DateTime.Now.AddDays(-expiredDaysAgo)));
        return email;
    }

    public static long UserId(string email) => Convert.ToInt64(Scalar("SELECT USER_ID FROM USER_MAS WHERE EMAIL_ID = @e", ("@e", email)));
}
