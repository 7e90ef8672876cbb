/*
 * Serves a KYC registration page through static page methods that script calls and that reply as
 * JSON. One method reads company, bank, proof and GST fields, plus four numbered owner entries,
 * from the request. It builds a KYCInfo with those owners and returns the text that FineKYCSubmit
 * gives back, or the exception message. A second method looks up KYC_INFO rows by email and, if
 * any exist, stores a file path in KYC_RECEIVED. A third writes posted HTML back as a Word-typed
 * response. The methods share no state; each uses only its arguments and the current HttpContext.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using MainWebsite;
using MainWebsite.KYCRegiInfo;
using System.Web.Script.Services;
using System.Data;
using System.Data.SqlClient;
using System.Web.Services;
using System.Data.OleDb;

public class NewKYCRegistration : System.Web.UI.Page
{
    protected HtmlInputFile txtPartnerIdCard1;
    protected HtmlInputFile txtPartnerIdCard2;
    protected HtmlInputFile txtPartnerIdCard3;
    protected HtmlInputFile txtPartnerIdCard4;
    protected HtmlInputFile txtBrowseCertificate;
    protected HtmlInputFile txtBrowsePAN;
    protected HtmlInputFile txtBrowseRegCertificate;
    protected HtmlInputFile txtBrowseProof;
    protected HtmlInputFile txtBrowseIdentity;
    protected HtmlInputFile KycFile;

    protected void Page_Load(object sender, EventArgs e)
    {
    }


    /// <summary>
    /// UseHttpGet lets script call this with GET and no parameters. Every field is then read by
    /// name through context.Request, which looks in the query string, form, cookies and server
    /// variables.
    /// </summary>
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json, UseHttpGet = true)]
    [WebMethod(EnableSession = true)]
    public static string KYCRegistration()
    {
        try
        {


            HttpContext context = HttpContext.Current;
            MainWebsite.KYCRegiInfo.KYCInfo p = new MainWebsite.KYCRegiInfo.KYCInfo();
            p.SEQ_NO = 0;
            // Request[key] is typed string, so Convert.ToString returns it unchanged. A key the
            // client does not send leaves that property null.
            p.KYC_TYPE = Convert.ToString(context.Request["KYC_TYPE"]);
            p.COMP_NAME = Convert.ToString(context.Request["COMP_NAME"]);
            p.ADDRESS_1 = Convert.ToString(context.Request["ADDRESS_1"]);
            p.ADDRESS_2 = Convert.ToString(context.Request["ADDRESS_2"]);
            p.EMAIL_ID = Convert.ToString(context.Request["EMAIL_ID"]);
            p.COUNTRY = Convert.ToString(context.Request["COUNTRY"]);
            p.CITY = Convert.ToString(context.Request["CITY"]);
            // The request keys do not all match the property names: ZIP fills PIN_CODE and C_TYPE
            // fills COMP_TYPE, so the client must send those names.
            p.PIN_CODE = Convert.ToString(context.Request["ZIP"]);
            p.CONTACT_PERSON = Convert.ToString(context.Request["CONTACT_PERSON"]); ;
            p.TEL_NO = Convert.ToString(context.Request["TEL_NO"]);
            p.FAX_NO = Convert.ToString(context.Request["FAX_NO"]);
            p.WEBSITE = Convert.ToString(context.Request["WEBSITE"]);
            p.COMP_TYPE = Convert.ToString(context.Request["C_TYPE"]);
            p.COMP_REG_DATE = Convert.ToString(context.Request["COMP_REG_DATE"]);
            p.COMP_REG_NO = Convert.ToString(context.Request["COMP_REG_NO"]);
            p.PAN_NO = Convert.ToString(context.Request["PAN_NO"]);
            p.VAT_NO = Convert.ToString(context.Request["VAT_NO"]);
            p.IEC_NO = Convert.ToString(context.Request["IEC_NO"]);
            p.RCMC_NO = Convert.ToString(context.Request["RCMC_NO"]);
            p.STATUS_HOUSE = Convert.ToString(context.Request["STATUS_HOUSE"]);
            p.BANKER_NAME = Convert.ToString(context.Request["BANKER_NAME"]);
            p.BANKER_ADDRESS = Convert.ToString(context.Request["BANKER_ADDRESS"]);
            p.BANKER_AC_TYPE = Convert.ToString(context.Request["BANKER_AC_TYPE"]);
            p.BANKER_AC_NO = Convert.ToString(context.Request["BANKER_AC_NO"]);
            p.SWIFT_CODE = Convert.ToString(context.Request["SWIFT_CODE"]);
            p.IFS_CODE = Convert.ToString(context.Request["IFS_CODE"]);
            p.SIGHT_HOLDER = Convert.ToString(context.Request["SIGHT_HOLDER"]);
            p.BPP = Convert.ToString(context.Request["BPP"]);
            p.USE_KPC = Convert.ToString(context.Request["USE_KPC"]);
            p.REG_PROOF = Convert.ToString(context.Request["REG_PROOF"]);
            p.PAN_CARD_PROOF = Convert.ToString(context.Request["PAN_CARD_PROOF"]);
            p.REG_CERTI_PROOF = Convert.ToString(context.Request["REG_CERTI_PROOF"]);
            p.ADDRESS_PROOF = Convert.ToString(context.Request["ADDRESS_PROOF"]);
            p.ID_PROOF = Convert.ToString(context.Request["ID_PROOF"]);
            p.GST_NO = Convert.ToString(context.Request["GST_NO"]);
            
            // Exactly four owners are always built, from keys OWNER_NAME_1 to OWNER_NAME_4 and the
            // matching phone, email and ID card keys. Slots the client leaves out still produce a
            // KYCOwer with null fields, so FineKYCSubmit always receives a list of four.
            List<KYCOwer> a = new List<KYCOwer>();
            for (int i = 1; i <= 4; i++)
            {
                KYCOwer k = new KYCOwer();
                k.SEQ_NO = 0;
                k.P_SEQ_NO = 0;
                k.OWNER_NAME = Convert.ToString(context.Request["OWNER_NAME_" + i]);
                k.PHONE_NO = Convert.ToString(context.Request["PHONE_NO_" + i]);
                k.EMAIL_ID = Convert.ToString(context.Request["EMAIL_ID_" + i]);
                k.ID_CARD = Convert.ToString(context.Request["ID_CARD_" + i]);
                a.Add(k);
            }


            string results = p.FineKYCSubmit(a);
            return results;
        }
        catch (Exception ex)
        {
            // Any failure is returned as ordinary string content. A caller must therefore inspect
            // the text to tell an error from a result.
            return ex.Message;
        }

    }
    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static string UploadKycForm(string EmailID, string FilePath)
    {
        // Stays empty when no KYC_INFO row has this email, which tells the caller that nothing was
        // updated.
        string idsreceived = string.Empty;
        PribevioSqlDB fssadmin = new PribevioSqlDB();
        // Each value goes inside a quoted SQL literal after EscapeSql doubles its single quotes.
        // For example, a'b becomes a''b.
        System.Data.DataTable dtgetcontactid = fssadmin.GetData("SELECT CONTACT_PERSON,SEQ_NO FROM KYC_INFO WHERE EMAIL_ID='" + EscapeSql(EmailID) + "'");

        if (dtgetcontactid != null && dtgetcontactid.Rows.Count > 0)
        {
            // The UPDATE is keyed on email alone, so it changes every row with that email, not
            // just the row found above.
            fssadmin.ExecuteMyScalar("UPDATE KYC_INFO SET KYC_RECEIVED='" + EscapeSql(FilePath) + "' WHERE EMAIL_ID='" + EscapeSql(EmailID) + "'");
            idsreceived = "KYC UPLOADED";
        }

        return idsreceived;
    }

    private static string EscapeSql(string value)
    {
        // A null value becomes string.Empty instead of throwing. Otherwise each ' is replaced by
        // '', the doubling that SQL uses for a quote inside a literal.
        return value == null ? string.Empty : value.Replace("'", "''");
    }

    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static void HTMLTODOC(string HTML)
    {
        try
        {
            // Clear drops anything already buffered so that only the HTML is sent. The empty
            // Charset keeps a charset off the Content-Type header.
            HttpContext.Current.Response.Clear();
            HttpContext.Current.Response.Charset = "";
            HttpContext.Current.Response.ContentType = "application/msword";

            string webpath = "GenerateDocumentfgfgfg.doc";
            // With inline, the browser is asked to open the document rather than save it; webpath
            // is only the suggested file name.
            HttpContext.Current.Response.AddHeader("Content-Disposition", "inline;filename=" + webpath);
            StringBuilder sb = new StringBuilder();
            sb.Append(HTML);
            HttpContext.Current.Response.Write(sb);
            HttpContext.Current.Response.Flush();
            // CompleteRequest skips the rest of the pipeline. Setting SuppressContent afterwards
            // keeps any later output from being appended to the flushed HTML.
            HttpContext.Current.ApplicationInstance.CompleteRequest();
            HttpContext.Current.Response.SuppressContent = true;
        }
        catch (Exception ex)
        {
            throw ex;
        }
    }
}
