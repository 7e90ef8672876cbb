using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using MainWebsite.DataClass;

/// <summary>
/// It is a DataClass Page which handling the Customer KYC INFO Page Details.
/// After some Customer Registration, they need to fill and send this form to proceed so many things in Portal.
/// </summary>

public class columnnames
    {
        // A class to store the columnnames in the form of a combobox value
        public columnnames(string name, string keyvalue)
        {
            // The name argument is stored in key and keyvalue in value, so key holds the text
            // passed first and value the text passed second.
            key = name;
            value = keyvalue;
        }
        public string key { get; set; }
        public string value { get; set; }
    }
    public partial class User_KycInfo : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
