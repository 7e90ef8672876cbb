/*
 * Exposes a stone-hold endpoint and a stock-file download endpoint. FineUtility reads a posted
 * UtilityMember and checks that all four of its fields are filled. It then verifies the
 * credentials with CheckUser and, for HOLD or CONFIRM, checks the stone with CheckPacket before
 * asking MainOrderStoneEntity to record the hold under the matched USER_ID. Every outcome,
 * including an exception, comes back as a plain message string. DownloadStockInExcel asks
 * ShareStock for an export file path and streams that file back as an attachment, or returns 404
 * when it gets a sentinel instead of a path.
 */
using MainWebsite;
using MainWebsite.Page_Class;
using System;
using System.Collections.Generic;
using System.Data;
using System.Net;
using System.Net.Http;
using System.Web;
using System.Web.Http;

/// <summary>
/// A flat record in which every field is a public string, with no properties and no conversion.
/// </summary>
public class STOCK_RESPONSE
{
    public string VPACKET_NO;
    public string WGT;
    public string SHAPE;
    public string COLOR;
    public string PURITY;
    public string CUT;
    public string MFG_CUT;
    public string POLISH;
    public string SYMM;
    public string FLS;
    public string LAB;
    public string TYPE2_CERT;
    public string SHADE;
    public string FLS_COLOR;
    public string RATE;
    public string LENGTH;
    public string WIDTH;
    public string DEPTH;
    public string DEPTH_PER;
    public string TABLE_PER;
    public string RATIO;
    public string CN;
    public string SN;
    public string CW;
    public string SW;
    public string TO;
    public string PO;
    public string CO;
    public string CROWN_ANGLE;
    public string CROWN_HEIGHT;
    public string PAVILLION_ANGLE;
    public string PAVILLION_HEIGHT;
    public string GIRDLE;
    public string BRILLIANCY;
    public string EYE_CLEAN;
    public string HA;
    public string MILKY;
    public string SURFACE_GRAINING;
    public string INTERNAL_GRAINING;
    public string CULET;
    public string REPORT_COMMENTS;
    public string KEY_TO_SYMBOLS;
    public string REPORT_NO;
    public string REPORT_DATE;
    public string AI_DISC_PER;
    public string AI_AD_RATE;
    public string AI_PRICE_TIME;
    public string INV_DET_SEQ;
    public string CERT_COUNT;
    public string NEW_DATE;
    public string EFFECT_DATE;
    public string DISC_PER;
}

public class UtilityController : ApiController
{
    // GET api/<controller>
    public IEnumerable<string> Get()
    {
        return new string[] { "value1", "value2" };
    }

    // GET api/<controller>/5
    public string Get(int id)
    {
        return "value";
    }

    // POST api/<controller>
    public void Post([FromBody] string value)
    {
    }

    [HttpPost]
    public string FineUtility([FromBody] UtilityMember ObjUM)
    {
        try
        {
            string StrResultMsg = "";
            // Any null or empty field returns the credential message before any database query
            // runs.
            if (!String.IsNullOrEmpty(ObjUM.UserName) && !String.IsNullOrEmpty(ObjUM.Password) && !String.IsNullOrEmpty(ObjUM.StoneNo) && !String.IsNullOrEmpty(ObjUM.ActionType))
            {
                DataTable DTUser = ObjUM.CheckUser(ObjUM.UserName, ObjUM.Password);
                // An empty or null table means no USER_NAME/PASSWORD row matched.
                if (DTUser != null && DTUser.Rows.Count > 0)
                {
                    MainOrderStoneEntity entity = new MainOrderStoneEntity();

                    // CONFIRM takes the same path as HOLD. The comparison is case-sensitive, so an
                    // ActionType of "hold" matches no branch and returns an empty string.
                    if (ObjUM.ActionType == "HOLD" || ObjUM.ActionType == "CONFIRM")
                    {
                        DataTable DTPacket = ObjUM.CheckPacket(ObjUM.StoneNo);

                        if (DTPacket != null && DTPacket.Rows.Count > 0)
                        {
                            // The result string is split on '|', and only its first segment
                            // decides the outcome.
                            string[] words = entity.PopulateHoldStoneRecord(ObjUM.StoneNo, "0", "Partner Hold", Convert.ToString(DTUser.Rows[0]["USER_ID"]), "J", "", 0).Split('|');
                            // For example, a result of "" or "|x" leaves words[0] empty and
                            // reports the stone as unavailable.
                            if (words[0] != "")
                            {
                                StrResultMsg = "SUCCESSFUL HOLD FOR " + ObjUM.StoneNo;
                            }
                            else
                            {
                                StrResultMsg = "STONE IS NOT AVALIABLE FOR HOLD " + ObjUM.StoneNo;
                            }
                        }
                        else
                        {
                            StrResultMsg = "Not Available :" + ObjUM.StoneNo;
                        }
                    }
                    else if (ObjUM.ActionType == "UNHOLD")
                    {
                        // No database change is made for UNHOLD.
                        StrResultMsg = "UNHOLD service is comming soon.";
                    }
                }
                else
                {
                    StrResultMsg = "Enter Valid Login Credential Details.";
                }
            }
            else
            {
                StrResultMsg = "Enter Login Credential Details.";
            }
            return StrResultMsg;
        }
        catch (Exception ex)
        {
            // The caller gets "Error :" followed by the exception's full ToString text as a normal
            // string response.
            return "Error :" + ex;
        }
    }

    // PUT api/<controller>/5
    public void Put(int id, [FromBody] string value)
    {
    }

    // DELETE api/<controller>/5
    public void Delete(int id)
    {
    }

    [HttpGet]
    public HttpResponseMessage DownloadStockInExcel()
    {
        ShareStock _ShareStock = new ShareStock();
        string finalResult = _ShareStock.ExportWebStockForDownloadFromClientMail();
        // "NODATA" and "FAIL" are sentinel results; any other value is treated as a file path to
        // open.
        if (finalResult != "NODATA" && finalResult != "FAIL")
        {
            HttpResponseMessage ResultCode = new HttpResponseMessage(HttpStatusCode.OK);
            // The stream is handed to StreamContent, which disposes it along with the response.
            var stream = new System.IO.FileStream(finalResult, System.IO.FileMode.Open);
            ResultCode.Content = new StreamContent(stream);
            ResultCode.Content.Headers.ContentDisposition = new System.Net.Http.Headers.ContentDispositionHeaderValue("attachment");
            ResultCode.Content.Headers.ContentDisposition.FileName = System.IO.Path.GetFileName(finalResult);
            ResultCode.Content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/octet-stream");
            // ContentLength is set from the open file's length so the client knows the size of the
            // download.
            ResultCode.Content.Headers.ContentLength = stream.Length;
            return ResultCode;
        }
        return new HttpResponseMessage(HttpStatusCode.NotFound);
    }
}
