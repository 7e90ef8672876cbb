/*
 * Holds location details tied to one IP address, with every field, including latitude, longitude
 * and zip code, kept as a string; it has no behaviour, so callers parse coordinates themselves.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using System.Net;

/// <summary>
/// Summary description for LocationbyIpAddress
/// </summary>
public class LocationbyIpAddress
{
	public LocationbyIpAddress()
	{
	}
    public string IPAddress { get; set; }
    public string CountryName { get; set; }
    public string CountryCode { get; set; }
    public string CityName { get; set; }
    public string RegionName { get; set; }
    public string ZipCode { get; set; }
    public string Latitude { get; set; }
    public string Longitude { get; set; }
    public string TimeZone { get; set; }
}
