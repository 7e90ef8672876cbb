/*
 * Data shapes for JSON, built for Newtonsoft.Json, which by default maps each property to a JSON
 * key of the same name, so renaming a property changes the key it expects. GetExcellentStockData,
 * RootObject1 and HongkongUpdateResponse share a success, data and error envelope and differ only
 * in what data holds. Members typed object, such as error, transTime and releaseTime, accept any
 * JSON value without a parse failure.
 */
using System.Collections.Generic;
using System.Web;
using System.Web.Services;
using System.Net.Http;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Net.Http.Headers;
using Newtonsoft.Json;
using System.Net.NetworkInformation;
using MainWebsite;
using System.Runtime.Serialization.Json;


public class Token
{
    public string token { get; set; }
}

public class GetExcellentStockData
{
    public bool success { get; set; }
    public List<ExcellentData> data { get; set; }
    public object error { get; set; }
}

public class ExcellentData
{
    public string packetNo { get; set; }
    public string stage { get; set; }
    public object transTime { get; set; }
    /// <summary>
    /// weight and rate are numbers, while disc_Perc and netRate are strings, so callers must parse
    /// those two before any arithmetic.
    /// </summary>
    public double weight { get; set; }
    public string description { get; set; }
    public double rate { get; set; }
    public string disc_Perc { get; set; }
    public string netRate { get; set; }
    public string salesman { get; set; }
    public object releaseTime { get; set; }
    public string comments { get; set; }
    public string location { get; set; }
    public string CustomerName { get; set; }
    public string certiNo { get; set; }
}

public class itemCdlist
{
    public string[] itemCD { get; set; }
    public string stage { get; set; }
    public string[] certNo { get; set; }
}

public class Data
{
    public string token { get; set; }
    public string name { get; set; }
}

public class RootObject1
{
    public bool success { get; set; }
    public Data data { get; set; }
    public object error { get; set; }
}

public class Output
{
    public int ST { get; set; }
    public string MSG { get; set; }
}

public class Root
{
    public List<Output> output { get; set; }
    public string message { get; set; }
    public int code { get; set; }
}

public class HongkongUpdateResponse
{
    public bool success { get; set; }
    public string data { get; set; }
    public object error { get; set; }
}

public class itemCdlist_USA
{
    public string packet { get; set; }
    public string stage { get; set; }
}

public class items
{
    public string itemCD { get; set; }
    public string qty { get; set; }
    public string amount { get; set; }
    public string txnCurr { get; set; }
}

/// <summary>
/// Request body whose items carry quantity and amount as strings, plus status, entity, user and
/// hold duration fields, all serialized as text values.
/// </summary>
public class RequestData
{
    public List<items> items { get; set; }
    public string status { get; set; }
    public string entityID { get; set; }
    public string userID { get; set; }
    public string holdDuration { get; set; }
}
