/*
 * An empty class with a constructor that does nothing.
 */
using System.Web;

public class KYCRegistration
{
    public KYCRegistration()
    {
    }
}
