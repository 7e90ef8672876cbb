/*
 * Fetches a price sheet from a remote service when the update button is clicked and stores it. A
 * fixed JSON request is posted, the reply is deserialized into RapnetRootObject, and its price
 * list is handed to InsertRapnetPrice on the same object.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Net;
using System.IO;
using System.Text;
using MainWebsite.Page_Class;
using Newtonsoft.Json;

public partial class Admin_RapPriceUpdate : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {

    }

    protected void btnUpdatePrice_Click(object sender, EventArgs e)
    {
        RapNetPriceUpdate();
    }

    private void RapNetPriceUpdate()
    {
        string jsonText = "{ \"request\": {  \"header\": {  \"username\": \"<RAPNET_USERNAME>\", \"password\": \"<RAPNET_PASSWORD>\" }, \"body\": { \"shape\": \"\" }}}";

        // The app setting replaces the default URL only when the key is absent; an empty value is
        // used as it stands.
        var url = System.Configuration.ConfigurationManager.AppSettings["RapaportPriceSheetUrl"] ?? "https://technet.rapaport.com/HTTP/JSON/Prices/GetPriceSheet.aspx ";

        var httpRequest = (HttpWebRequest)WebRequest.Create(url);
        httpRequest.Method = "POST";
        httpRequest.ContentType = "application/x-www-form-urlencoded";

        Stream requestStream = httpRequest.GetRequestStream();

        string strPostData = jsonText;
        byte[] byte1 = ASCIIEncoding.ASCII.GetBytes(strPostData);

        requestStream.Write(byte1, 0, byte1.Length);
        requestStream.Close();

        // Errors from the request or response, such as a non-success HTTP status, are not caught
        // here and surface from the click handler.
        StreamReader tt = new StreamReader(httpRequest.GetResponse().GetResponseStream());
        string value = tt.ReadToEnd();

        RapnetRootObject root = JsonConvert.DeserializeObject<RapnetRootObject>(value);
        RapnetRootObject root1 = root;

        List<Price> prc = root1.response.body.price;
        root1.InsertRapnetPrice(prc);
    }
}
