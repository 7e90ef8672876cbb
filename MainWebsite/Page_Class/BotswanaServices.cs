/*
 * Sends hold, unhold and sold status changes for a comma-separated batch of packet numbers to two
 * outside stock services, picked per row by the STOCK table's LOCATION column, and reports which
 * packets each service accepted. BotswanaServicesCall reads the rows, then at the first Hongkong
 * row and the first USA row hands the whole DataTable to the matching call method, which walks
 * every row of its own location. Each call method fetches one token per batch, posts one request
 * per packet, and appends results to the shared static SuccessPacketNos, FailPacketNos and RetMsg
 * fields. Those fields hold one batch at a time only because BotswanaServicesCall keeps a lock for
 * the whole batch and clears them in its finally block, so the call methods are meant to run
 * inside it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Net;
using System.Web.Script.Serialization;
using System.Data.SqlClient;
using System.Configuration;
using System.Data;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace MainWebsite.Page_Class
{
    /// <summary>
    /// All state lives in static fields, so every caller in the process shares one set of batch
    /// results.
    /// </summary>
    public class BotswanaServices
    {

        /// <summary>
        /// Note text sent with Belgium hold and unhold requests; BotswanaServicesCall sets it at
        /// the start of a batch and nulls it in its finally block.
        /// </summary>
        public static string Comments = "";
        /// <summary>
        /// Comma-joined packet numbers that a service accepted in the current batch. It starts as
        /// null after every batch, which is harmless because C# string concatenation treats null as
        /// empty and the separator test uses string.IsNullOrEmpty.
        /// </summary>
        public static string SuccessPacketNos = "";
        public static string FailPacketNos = "";
        /// <summary>
        /// Reply texts of failed requests. The Hongkong methods join them with commas; the Belgium
        /// methods append them with no separator.
        /// </summary>
        public static string RetMsg = "";
        /// <summary>
        /// Guards the static result fields so that two concurrent batches cannot mix their packet
        /// lists.
        /// </summary>
        private static readonly object SyncRoot = new object();

        /// <summary>
        /// Returns "success|fail|messages", for example "A1,B2|C3|Stock not found" (the message
        /// text comes from the service). Type "SOLD" reads every listed packet; any other Type
        /// reads only packets whose INT_STAGE is in a fixed list, and only "HOLD" and "UNHOLD" then
        /// lead to service calls. With no matching database and empty fields the result is "||".
        /// </summary>
        public static string BotswanaServicesCall(string PacketNOs, string Type, string Comment = "Botswana Hold",string DisplayName="")
        {
            string result = "";
            // The lock spans the whole batch, including the blocking service calls, so a second
            // caller waits until this batch's results are built and cleared.
            lock (SyncRoot)
            {
            try
            {
                // Comment is copied into the static field before any service method runs, because
                // the Belgium hold and unhold requests read it from there rather than taking it as
                // a parameter.
                Comments = Comment; string RESULT = string.Empty;
                // Flags that make each service method run at most once per batch, since one call
                // already handles every row of its location.
                int HongkongCall = 0, BelgiumCall = 0;
                string ConnectionStrings = ConfigurationManager.ConnectionStrings["WebConnectionString"].ConnectionString.ToString();

                // Service calls happen only when the connection string names this catalog. The
                // test is case-insensitive through ToUpper, but it needs the trailing semicolon to
                // match.
                if (ConnectionStrings.ToUpper().Contains("INITIAL CATALOG=RALLEREXDB;"))
                {
                    WriteLog(" Botswana Services Call for " + Type);
                    try
                    {
                        PribevioSqlDB DB = new PribevioSqlDB();
                        DataTable DS;
                        if (Type == "SOLD")
                        {
                            // PacketNOs becomes a SQL IN list by doubling single quotes and
                            // turning each comma into "','". For example, "A1,B2" gives
                            // IN('A1','B2'), while "A1, B2" keeps the space and gives ' B2'. For
                            // USA rows the query lowers DISC_PER by 3 and rebuilds NET_RATE from
                            // RATE. With RATE 1000 and DISC_PER 40 this gives DISC_PER 37 and
                            // NET_RATE 1000*(100-37)/100 = 630.
                            DS = DB.GetData("SELECT INT_STAGE,STAGE,S.PACKET_NO, S.REPORT_NO,S.LAB, S.CTS, S.RATE,  CASE WHEN S.LOCATION='U.S.A.' OR S.LOCATION='USA' THEN S.DISC_PER-3 ELSE S.DISC_PER END DISC_PER,  CASE WHEN S.LOCATION='U.S.A.' OR S.LOCATION='USA' THEN S.RATE *(100-(ISNULL(S.DISC_PER,0)-3))/100 ELSE S.NET_RATE END NET_RATE,S.LOCATION AS LOCATION    FROM STOCK S WHERE PACKET_NO IN('" + PacketNOs.Replace("'", "''").Replace(",", "','") + "')");
                            if (DS != null && DS.Rows.Count > 0)
                            {
                                // The loop only decides which service to start. The rows
                                // themselves are processed inside the service methods, which
                                // receive the whole table.
                                for (int i = 0; i < DS.Rows.Count; i++)
                                {
                                    // Location tests are exact and case-sensitive, so a row with
                                    // any other spelling goes to no service and is in neither
                                    // result list.
                                    if (DS.Rows[i]["LOCATION"].ToString() == "HONGKONG" || DS.Rows[i]["LOCATION"].ToString() == "HONG KONG")
                                    {
                                        if (Type == "SOLD")
                                        {
                                            try
                                            {
                                                if (HongkongCall == 0)
                                                {
                                                    HongkongCall = 1;
                                                    // Task.Run(...).Result blocks this thread until the
                                                    // async method finishes. A failure inside arrives
                                                    // wrapped in an AggregateException and is only
                                                    // logged by the catch below. Rows handled before the
                                                    // failure stay in the result lists.
                                                    string Ret = Task.Run(async () => { return await callExcellentHongkongData_Sold(DS); }).Result.ToString();
                                                }
                                            }
                                            catch (Exception ex)
                                            {
                                                WriteLog(" Error excellent Sold  " + ex.ToString());
                                            }
                                        }
                                    }
                                    // This test is separate from the Hongkong one, so a batch that
                                    // mixes locations can start both services. The order follows
                                    // the first appearance of each location in the rows.
                                    if (DS.Rows[i]["LOCATION"].ToString() == "U.S.A." || DS.Rows[i]["LOCATION"].ToString() == "USA")
                                    {
                                        if (Type == "SOLD")
                                        {
                                            try
                                            {
                                                if (BelgiumCall == 0)
                                                {
                                                    BelgiumCall = 1;
                                                    string Ret = Task.Run(async () => { return await callBelgiumData_UsaSold(DS,DisplayName); }).Result.ToString();
                                                }
                                            }
                                            catch (Exception ex)
                                            {
                                                WriteLog(" Error Belgium Sold " + ex.ToString());
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Same query as the SOLD branch, plus the INT_STAGE filter. Packets
                            // outside those stages are never sent and appear in neither result
                            // list.
                            DS = DB.GetData("SELECT INT_STAGE,STAGE,S.PACKET_NO, S.REPORT_NO,S.LAB, S.CTS, S.RATE,  CASE WHEN S.LOCATION='U.S.A.' OR S.LOCATION='USA' THEN S.DISC_PER-3 ELSE S.DISC_PER END DISC_PER,  CASE WHEN S.LOCATION='U.S.A.' OR S.LOCATION='USA' THEN S.RATE *(100-(ISNULL(S.DISC_PER,0)-3))/100 ELSE S.NET_RATE END NET_RATE,S.LOCATION AS LOCATION    FROM STOCK S WHERE PACKET_NO IN('" + PacketNOs.Replace("'", "''").Replace(",", "','") + "') and (INT_STAGE IN('E','S','C','EH','SH','CH','CB','EB','SB','CJ','EJ','SJ','CX','EX','SX','CC','SM','EC'))");
                            if (DS != null && DS.Rows.Count > 0)
                            {
                                for (int i = 0; i < DS.Rows.Count; i++)
                                {
                                    if (DS.Rows[i]["LOCATION"].ToString() == "HONGKONG" || DS.Rows[i]["LOCATION"].ToString() == "HONG KONG")
                                    {
                                        // Hold and unhold go to different Hongkong methods but
                                        // share one HongkongCall flag, which is correct because
                                        // one batch has only one Type.
                                        if (Type == "HOLD")
                                        {
                                            try
                                            {
                                                if (HongkongCall == 0)
                                                {
                                                    HongkongCall = 1;
                                                    string Ret = Task.Run(async () => { return await callExcellentHongkongData_Hold(DS); }).Result.ToString();
                                                }
                                            }
                                            catch (Exception ex)
                                            {
                                                WriteLog(" Error excellent Hold  " + ex.ToString());
                                            }
                                        }
                                        else if (Type == "UNHOLD")
                                        {
                                            try
                                            {
                                                if (HongkongCall == 0)
                                                {
                                                    HongkongCall = 1;
                                                    string Ret = Task.Run(async () => { return await callExcellentHongkongData_UnHold(DS); }).Result.ToString();
                                                }
                                            }
                                            catch (Exception ex)
                                            {
                                                WriteLog(" Error excellent UnHold  " + ex.ToString());
                                            }
                                        }
                                    }
                                    // USA rows use their own BelgiumCall flag, so the Belgium
                                    // service is still called once even if a Hongkong call already
                                    // ran in this batch.
                                    if (DS.Rows[i]["LOCATION"].ToString() == "U.S.A." || DS.Rows[i]["LOCATION"].ToString() == "USA")
                                    {
                                        if (Type == "HOLD")
                                        {
                                            try
                                            {
                                                if (BelgiumCall == 0)
                                                {
                                                    BelgiumCall = 1;
                                                    string Ret = Task.Run(async () => { return await callBelgiumData_UsaHold(DS, DisplayName); }).Result.ToString();
                                                }
                                            }
                                            catch (Exception ex)
                                            {
                                                WriteLog(" Error Belgium  Hold" + ex.ToString());
                                            }
                                        }
                                        else if (Type == "UNHOLD")
                                        {
                                            try
                                            {
                                                if (BelgiumCall == 0)
                                                {
                                                    BelgiumCall = 1;
                                                    string Ret = Task.Run(async () => { return await callBelgiumData_UsaUnHold(DS, DisplayName); }).Result.ToString();
                                                }
                                            }
                                            catch (Exception ex)
                                            {
                                                WriteLog(" Error Belgium Unhold " + ex.ToString());
                                            }
                                        }
                                    }
                                }
                            }
                        }

                    }
                    catch (Exception ex)
                    {
                        // This catch covers the query and any failure outside the per-service
                        // catches. The batch still returns whatever the result fields hold.
                        WriteLog(" [RunningTimer_Elapsed] Error On Update Stock  " + ex.ToString());
                    }
                }
                // For this catalog no service is called, and every requested packet is reported as
                // a success exactly as it was passed in.
                if (ConnectionStrings.ToUpper().Contains("INITIAL CATALOG=RALLEREXDBDEMO;"))
                {
                    SuccessPacketNos = PacketNOs;
                }
                // The fields are read here, before the finally block nulls them, so the returned
                // string keeps this batch's values.
                result = SuccessPacketNos + "|" + FailPacketNos + "|" + RetMsg;

                return result;
            }
            catch (Exception ex)
            {
                // If the failure happens before the result is built, this returns an empty string
                // instead of the three-part format.
                return result;
            }
            finally
            {
                // Clearing the fields gives the next batch an empty start. It runs on every exit
                // path, after the return value has been computed.
                SuccessPacketNos = null;
                FailPacketNos = null;
                RetMsg = null;
                Comments = null;
            }
            }
        }

        /// <summary>
        /// Each call opens the log file in the application base directory in append mode, writes
        /// one line stamped with the local time in the current culture's format, and closes it
        /// again.
        /// </summary>
        public static void WriteLog(string message)
        {
            StreamWriter objStreamWriter = new StreamWriter(AppDomain.CurrentDomain.BaseDirectory + "\\HongkongBelgiumServiceUpdate_LogFile.txt", true);
            objStreamWriter.WriteLine(System.DateTime.Now.ToString() + " " + message);
            objStreamWriter.Flush();
            objStreamWriter.Close();
        }

        #region Belgium Services
        /// <summary>
        /// Posts form-encoded credentials to the Belgium base URL plus "/get-token" and parses the
        /// reply into a Token. The base URL comes from the BelgiumApiUrl app setting, with a
        /// built-in fallback. Errors reach the caller unchanged.
        /// </summary>
        public static async Task<Token> Get_USA_BELGIUM_Token()
        {
            Token data = new Token();
            try
            {
                var client = new HttpClient();

                // Setting SecurityProtocol changes the TLS choice for the whole process, not only
                // for this request, and it must be set before the request is sent.
                System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

                var Content = new FormUrlEncodedContent(new Dictionary<string, string>
                {
                    { "username", "YOUR_BELGIUM_API_USERNAME" },
                    { "password", "YOUR_BELGIUM_API_PASSWORD" }
                });

                var response = await client.PostAsync((ConfigurationManager.AppSettings["BelgiumApiUrl"] ?? "https://partner-api.example/api/belgium") + "/get-token", Content);

                var s = await response.Content.ReadAsStringAsync();

                // The raw reply is deserialized with no status check, so an error reply only shows
                // up when the caller uses the token.
                data = JsonConvert.DeserializeObject<Token>(s.ToString());
            }
            catch (Exception ex)
            {
                throw;
            }
            return data;
        }

        /// <summary>
        /// Sends one "HOLD" update per USA row, using a single token fetched before the loop. A row
        /// counts as a success only when the service's message contains the hold-placed text. Res
        /// ends up holding the raw reply for the last row sent.
        /// </summary>
        public static async Task<string> callBelgiumData_UsaHold(DataTable DS, string DisplayName = "")
        {
            string Res = string.Empty;
            List<string> PacketNos = new List<string>();
            try
            {
                if (DS != null && DS.Rows.Count > 0)
                {
                    // The token comes before the loop, so a token failure stops the method before
                    // any row is sent or recorded.
                    Token tokenResponse = Task.Run(async () => { return await Get_USA_BELGIUM_Token(); }).Result;

                    for (int i = 0; i < DS.Rows.Count; i++)
                    {
                        // Rows from other locations are skipped here because BotswanaServicesCall
                        // passes the full mixed table.
                        if (DS.Rows[i]["LOCATION"].ToString() == "U.S.A." || DS.Rows[i]["LOCATION"].ToString() == "USA")
                        {

                            // Both "packetno" and "reportno" take the REPORT_NO column. DISC_PER
                            // and NET_RATE already carry the USA adjustment made by the query. The
                            // note comes from the static Comments field.
                            var item = new Dictionary<string, string>
                                {
                                    {"packetno", DS.Rows[i]["REPORT_NO"].ToString()},
                                    {"reportno", DS.Rows[i]["REPORT_NO"].ToString()},
                                    {"lab", DS.Rows[i]["LAB"].ToString()},
                                    {"wgt", DS.Rows[i]["CTS"].ToString()},
                                    {"rate", DS.Rows[i]["RATE"].ToString()},
                                    {"discper", DS.Rows[i]["DISC_PER"].ToString()},
                                    {"adrate", DS.Rows[i]["NET_RATE"].ToString()},
                                    {"operation", "HOLD"},
                                    {"note", Comments},
                                    {"user","Botswana_Hold"},
                                    {"user_from",DisplayName}
                                };
                            // One blocking request per row. updatedata_Usa_belgium swallows its
                            // own errors and returns an empty string, so a failed request ends up
                            // as a failed row rather than an exception.
                            Res = Task.Run(async () => { return await updatedata_Usa_belgium(item, tokenResponse); }).Result.ToString();

                            Root Resp = new Root();
                            Resp = JsonConvert.DeserializeObject<Root>(Res.ToString());
                            string info = "";
                            // When the reply holds several outputs, only the last MSG is kept. A
                            // reply that does not parse into outputs is recorded as "Null Record".
                            if (Resp != null && Resp.output != null)
                            {
                                foreach (Output resp in Resp.output)
                                {
                                    info = resp.MSG;
                                }
                            }
                            else
                            {
                                info = "Null Record";
                            }

                            // The success test is a substring match on the service's message. Any
                            // other text, including "Null Record", moves the packet to the fail
                            // list.
                            if (info.Contains("Hold Request of Stock is Placed"))
                            {
                                SuccessPacketNos = SuccessPacketNos + (string.IsNullOrEmpty(SuccessPacketNos) ? "" : ",") + DS.Rows[i]["PACKET_NO"].ToString();
                            }
                            else
                            {
                                // The fail list records PACKET_NO, not the REPORT_NO that was
                                // sent, so the caller gets back its own identifiers.
                                FailPacketNos = FailPacketNos + (string.IsNullOrEmpty(FailPacketNos) ? "" : ",") + DS.Rows[i]["PACKET_NO"].ToString();
                                // Messages are appended with no separator, so two failures run
                                // together in the third part of the result.
                                RetMsg = RetMsg + info;
                            }
                            WriteLog("Response Hold Stone of Belgium after update :- " + Res);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw;
            }
            return Res;
        }

        /// <summary>
        /// Mirror of the hold method with operation "UNHOLD". Success is judged by the
        /// released-hold text instead of the hold-placed text.
        /// </summary>
        public static async Task<string> callBelgiumData_UsaUnHold(DataTable DS,string Display_Name)
        {
            string Res = string.Empty;
            List<string> PacketNos = new List<string>();
            try
            {
                if (DS != null && DS.Rows.Count > 0)
                {
                    Token tokenResponse = Task.Run(async () => { return await Get_USA_BELGIUM_Token(); }).Result;

                    for (int i = 0; i < DS.Rows.Count; i++)
                    {
                        if (DS.Rows[i]["LOCATION"].ToString() == "U.S.A." || DS.Rows[i]["LOCATION"].ToString() == "USA")
                        {

                            var item = new Dictionary<string, string>
                        {
                        {"packetno",DS.Rows[i]["REPORT_NO"].ToString()},
                            {"reportno",DS.Rows[i]["REPORT_NO"].ToString()},
                            {"lab",DS.Rows[i]["LAB"].ToString()},
                            {"wgt",DS.Rows[i]["CTS"].ToString()},
                            {"rate",DS.Rows[i]["RATE"].ToString()},
                            {"discper",DS.Rows[i]["DISC_PER"].ToString()},
                            {"adrate",DS.Rows[i]["NET_RATE"].ToString()},
                            {"operation","UNHOLD"},
                            {"note",Comments},
                            {"user","Botswana_Hold"},
                            {"user_from",Display_Name}
                        };
                            Res = Task.Run(async () => { return await updatedata_Usa_belgium(item, tokenResponse); }).Result.ToString();

                            Root Resp = new Root();
                            Resp = JsonConvert.DeserializeObject<Root>(Res.ToString());
                            string info = "";
                            if (Resp != null && Resp.output != null)
                            {
                                foreach (Output resp in Resp.output)
                                {
                                    info = resp.MSG;
                                }
                            }
                            else
                            {
                                info = "Null Record";
                            }
                            // A different success phrase from the hold method. Changing either
                            // phrase on the service side would turn every row of that operation
                            // into a failure.
                            if (info.Contains("Hold Stock is Released"))
                            {
                                SuccessPacketNos = SuccessPacketNos + (string.IsNullOrEmpty(SuccessPacketNos) ? "" : ",") + DS.Rows[i]["PACKET_NO"].ToString();
                            }
                            else
                            {
                                FailPacketNos = FailPacketNos + (string.IsNullOrEmpty(FailPacketNos) ? "" : ",") + DS.Rows[i]["PACKET_NO"].ToString();
                                RetMsg = RetMsg + info;
                            }
                            WriteLog("Response UnHold Stone of Belgium after update :- " + Res);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw;
            }
            return Res;
        }

        /// <summary>
        /// Asks the Belgium service about several packets in one request. The packets are joined
        /// with commas into one "packet" form field, sent with an empty "stage" and a bearer token,
        /// and the reply is parsed into a BelgiumObject.
        /// </summary>
        public static async Task<HongkongServiceClass.BelgiumObject> GETDATA_BELGIUM_USA_STOCK(Token tokenresponse, List<string> PACKET)
        {
            HongkongServiceClass.BelgiumObject rt = new HongkongServiceClass.BelgiumObject();
            try
            {
                string[] PacketArray = PACKET.ToArray();
                string PacketString = string.Join(",", PacketArray);
                itemCdlist_USA data = new itemCdlist_USA();
                data.packet = PacketString;
                data.stage = "";
                var dictionary = new Dictionary<string, string>();
                dictionary.Add("packet", PacketString);
                dictionary.Add("stage", "");
                // The JSON built here is only written to the log. The request itself sends the
                // form-encoded dictionary built above.
                var inputJson = (new JavaScriptSerializer()).Serialize(data);
                var client = new HttpClient();
                var formContent = new FormUrlEncodedContent(dictionary);
                // The header uses the token string from a Token returned by Get_USA_BELGIUM_Token.
                client.DefaultRequestHeaders.Add("Authorization", "Bearer " + tokenresponse.token);
                var response = await client.PostAsync((ConfigurationManager.AppSettings["BelgiumApiUrl"] ?? "https://partner-api.example/api/belgium") + "/botswana-inhand-onmemo", formContent);
                var responseString = await response.Content.ReadAsStringAsync();
                rt = JsonConvert.DeserializeObject<HongkongServiceClass.BelgiumObject>(responseString);
                // The log line concatenates the deserialized object, so it records that object's
                // ToString output rather than the raw reply text.
                WriteLog("USA get stock Request data" + inputJson + " Response data " + rt);
            }
            catch (Exception ex)
            {
                throw;
            }
            return rt;
        }

        /// <summary>
        /// Same request as GETDATA_BELGIUM_USA_STOCK, posted to the consignment path instead of the
        /// botswana one.
        /// </summary>
        public static async Task<HongkongServiceClass.BelgiumObject> GETDATA_BELGIUM_USA_STOCK_CONSIGNMENT(Token tokenresponse, List<string> PACKET)
        {
            HongkongServiceClass.BelgiumObject rt = new HongkongServiceClass.BelgiumObject();
            try
            {
                string[] PacketArray = PACKET.ToArray();
                string PacketString = string.Join(",", PacketArray);
                itemCdlist_USA data = new itemCdlist_USA();
                data.packet = PacketString;
                data.stage = "";
                var dictionary = new Dictionary<string, string>();
                dictionary.Add("packet", PacketString);
                dictionary.Add("stage", "");
                var inputJson = (new JavaScriptSerializer()).Serialize(data);
                var client = new HttpClient();
                var formContent = new FormUrlEncodedContent(dictionary);
                client.DefaultRequestHeaders.Add("Authorization", "Bearer " + tokenresponse.token);
                var response = await client.PostAsync((ConfigurationManager.AppSettings["BelgiumApiUrl"] ?? "https://partner-api.example/api/belgium") + "/consign-inhand-onmemo", formContent);
                var responseString = await response.Content.ReadAsStringAsync();
                rt = JsonConvert.DeserializeObject<HongkongServiceClass.BelgiumObject>(responseString);
                WriteLog("USA get stock Request data" + inputJson + " Response data " + rt);
            }
            catch (Exception ex)
            {
                throw;
            }
            return rt;
        }

        /// <summary>
        /// Posts the given form fields with a bearer token to the Belgium update path and returns
        /// the raw reply text. Any exception is written to the console and an empty string is
        /// returned, so callers see a failure only through the reply content.
        /// </summary>
        public static async Task<string> updatedata_Usa_belgium(Dictionary<string, string> dt, Token tokenresponse)
        {
            string res = string.Empty;
            try
            {
                var client = new HttpClient();
                var formcontent = new FormUrlEncodedContent(dt);
                client.DefaultRequestHeaders.Add("Authorization", "Bearer " + tokenresponse.token);
                var response = await client.PostAsync((ConfigurationManager.AppSettings["BelgiumApiUrl"] ?? "https://partner-api.example/api/belgium") + "/botswana-disc-update", formcontent);
                var responseString = await response.Content.ReadAsStringAsync();
                return responseString;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            return res;
        }

        /// <summary>
        /// Sold path for USA rows. It sends the same request shape as the hold method, but with a
        /// fixed note and user value, and it judges success by the same hold-placed text.
        /// </summary>
        public static async Task<string> callBelgiumData_UsaSold(DataTable DS, string DisplayName = "")
        {
            string Res = string.Empty;
            List<string> PacketNos = new List<string>();
            try
            {
                if (DS != null && DS.Rows.Count > 0)
                {
                    Token tokenResponse = Task.Run(async () => { return await Get_USA_BELGIUM_Token(); }).Result;

                    for (int i = 0; i < DS.Rows.Count; i++)
                    {
                        if (DS.Rows[i]["LOCATION"].ToString() == "U.S.A." || DS.Rows[i]["LOCATION"].ToString() == "USA")
                        {

                            // The operation field is "HOLD" here too; only "note" and "user" tell
                            // the service that this is the sold path.
                            var item = new Dictionary<string, string>
                                {
                                    {"packetno", DS.Rows[i]["REPORT_NO"].ToString()},
                                    {"reportno", DS.Rows[i]["REPORT_NO"].ToString()},
                                    {"lab", DS.Rows[i]["LAB"].ToString()},
                                    {"wgt", DS.Rows[i]["CTS"].ToString()},
                                    {"rate", DS.Rows[i]["RATE"].ToString()},
                                    {"discper", DS.Rows[i]["DISC_PER"].ToString()},
                                    {"adrate", DS.Rows[i]["NET_RATE"].ToString()},
                                    {"operation", "HOLD"},
                                    {"note", "Botswana Sold"},
                                    {"user","Botswana_Sold"},
                                    {"user_from",DisplayName}
                                };
                            Res = Task.Run(async () => { return await updatedata_Usa_belgium(item, tokenResponse); }).Result.ToString();

                            Root Resp = new Root();
                            Resp = JsonConvert.DeserializeObject<Root>(Res.ToString());
                            string info = "";
                            if (Resp != null && Resp.output != null)
                            {
                                foreach (Output resp in Resp.output)
                                {
                                    info = resp.MSG;
                                }
                            }
                            else
                            {
                                info = "Null Record";
                            }

                            // Success for sold rows depends on the same phrase as for hold,
                            // because the request sends the same operation.
                            if (info.Contains("Hold Request of Stock is Placed"))
                            {
                                SuccessPacketNos = SuccessPacketNos + (string.IsNullOrEmpty(SuccessPacketNos) ? "" : ",") + DS.Rows[i]["PACKET_NO"].ToString();
                            }
                            else
                            {
                                FailPacketNos = FailPacketNos + (string.IsNullOrEmpty(FailPacketNos) ? "" : ",") + DS.Rows[i]["PACKET_NO"].ToString();
                                RetMsg = RetMsg + info;
                            }
                            WriteLog("Response Sold Stone of Belgium after update :- " + Res);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw;
            }
            return Res;
        }

        #endregion

        #region HongKong Excellent Services
        /// <summary>
        /// Logs in to the Hongkong service by posting a JSON LoginRequest to the base URL plus
        /// "/auth/login" and parses the reply into RootObject1. The base URL comes from the
        /// HongkongApiUrl app setting, with a fallback. The WebClient call blocks, so the method
        /// finishes its work before returning its task.
        /// </summary>
        public static async Task<RootObject1> GET_HONGKONG_EXCELLENT_Token()
        {
            RootObject1 rt = new RootObject1();
            try
            {
                string authServiceUrl = ConfigurationManager.AppSettings["HongkongApiUrl"] ?? "http://203.0.113.10:82/api";
                // JavaScriptSerializer names the JSON keys after LoginRequest's property names, so
                // renaming those properties changes the login body.
                LoginRequest Lr = new LoginRequest("YOUR_CLIENT_CODE", "YOUR_USERNAME", "YOUR_PASSWORD");
                var JSONString = (new JavaScriptSerializer()).Serialize(Lr);


                using (WebClient webClient = new WebClient())
                {
                    webClient.Headers[HttpRequestHeader.ContentType] = "application/json";
                    webClient.Encoding = Encoding.UTF8;
                    string tcs = webClient.UploadString(authServiceUrl + "/auth/login", JSONString).ToString();
                    rt = JsonConvert.DeserializeObject<RootObject1>(tcs.ToString());
                }
            }
            catch (Exception ex)
            {
                throw;
            }
            return rt;

        }

        /// <summary>
        /// Sends one status "H" request per Hongkong row, using one login token fetched first. It
        /// records each packet as a success when the reply data contains the stock-updated text,
        /// and returns the reply data of the last row.
        /// </summary>
        public static async Task<string> callExcellentHongkongData_Hold(DataTable DS)
        {
            string Ret = string.Empty;
            try
            {
                HongkongUpdateResponse HongkongRet = new HongkongUpdateResponse();
                // One login covers the whole batch. If the login fails, nothing is sent and the
                // exception reaches BotswanaServicesCall.
                RootObject1 AuthToken1 = Task.Run(async () => { return await GET_HONGKONG_EXCELLENT_Token(); }).Result;

                List<items> ObjPacket = new List<items>();
                RequestData ObjRoot = new RequestData();

                List<string> PacketNos = new List<string>();

                if (DS != null && DS.Rows.Count > 0)
                {
                    for (int i = 0; i < DS.Rows.Count; i++)
                    {
                        string Packet = string.Empty;

                        if (DS.Rows[i]["LOCATION"].ToString() == "HONGKONG" || DS.Rows[i]["LOCATION"].ToString() == "HONG KONG")
                        {
                            items item = new items();
                            // Every "H" character is removed from the packet number, not only a
                            // leading one. For example, "H1234" becomes "1234" and "H12H" becomes
                            // "12".
                            item.itemCD = DS.Rows[i]["PACKET_NO"].ToString().Replace("H", "");
                            item.qty = DS.Rows[i]["CTS"].ToString();
                            item.amount = DS.Rows[i]["NET_RATE"].ToString();
                            item.txnCurr = "US$";
                            // The same list and request object are reused for each row. Clearing
                            // the list first makes every request carry exactly one item.
                            ObjPacket.Clear();
                            ObjPacket.Add(item);
                            ObjRoot.items = ObjPacket;
                            // The status code and the other fixed fields are what tell this
                            // request apart from the unhold and sold requests, which send other
                            // values through the same endpoint.
                            ObjRoot.status = "H";
                            ObjRoot.entityID = "1545";
                            ObjRoot.userID = "32";
                            ObjRoot.holdDuration = "1440";
                            HongkongRet = callHongkongservice(ObjRoot, AuthToken1);
                            // Assumes the reply always has data. A reply without it throws here
                            // and ends the loop, leaving earlier rows recorded.
                            if (HongkongRet.data.ToString().Contains("Stock updated successfully"))
                            {
                                SuccessPacketNos = SuccessPacketNos + (string.IsNullOrEmpty(SuccessPacketNos) ? "" : ",") + DS.Rows[i]["PACKET_NO"].ToString().ToString();
                            }
                            else
                            {
                                FailPacketNos = FailPacketNos + (string.IsNullOrEmpty(FailPacketNos) ? "" : ",") + DS.Rows[i]["PACKET_NO"].ToString().ToString();
                                // Unlike the Belgium methods, Hongkong failure messages are
                                // separated by commas.
                                RetMsg = RetMsg + (string.IsNullOrEmpty(RetMsg) ? "" : ",") + HongkongRet.data.ToString();
                            }
                            Ret = HongkongRet.data;
                            WriteLog("Response Hongkong in Hold api after update " + DS.Rows[i]["PACKET_NO"].ToString().ToString() + " detail " + HongkongRet.data);
                        }
                    }
                    // Only the last Hongkong row's reply is returned. The per-row results reach
                    // the caller through the static fields.
                    return Ret;
                }
            }
            catch (Exception ex)
            {
                Ret = "FAIL";
                throw;
            }
            return Ret;
        }

        /// <summary>
        /// Mirror of the hold method with status "U" and a zero duration. A row succeeds when the
        /// reply data contains the unfreeze text.
        /// </summary>
        public static async Task<string> callExcellentHongkongData_UnHold(DataTable DS)
        {
            string Ret = string.Empty;
            HongkongUpdateResponse HongkongRet = new HongkongUpdateResponse();
            try
            {
                RootObject1 AuthToken1 = Task.Run(async () => { return await GET_HONGKONG_EXCELLENT_Token(); }).Result;

                List<items> ObjPacket = new List<items>();
                RequestData ObjRoot = new RequestData();

                List<string> PacketNos = new List<string>();

                if (DS != null && DS.Rows.Count > 0)
                {

                    for (int i = 0; i < DS.Rows.Count; i++)
                    {
                        if (DS.Rows[i]["LOCATION"].ToString() == "HONGKONG" || DS.Rows[i]["LOCATION"].ToString() == "HONG KONG")
                        {
                            items item = new items();
                            item.itemCD = DS.Rows[i]["PACKET_NO"].ToString().Replace("H", "");
                            item.qty = DS.Rows[i]["CTS"].ToString();
                            item.amount = DS.Rows[i]["NET_RATE"].ToString();
                            item.txnCurr = "US$";
                            ObjPacket.Clear();
                            ObjPacket.Add(item);
                            ObjRoot.items = ObjPacket;
                            ObjRoot.status = "U";
                            ObjRoot.entityID = "1545";
                            ObjRoot.userID = "32";
                            ObjRoot.holdDuration = "0";
                            HongkongRet = callHongkongservice(ObjRoot, AuthToken1);
                            Ret = HongkongRet.data;
                            // Substring match on the reply data; any other reply sends the packet
                            // to the fail list with its text added to RetMsg.
                            if (HongkongRet.data.ToString().Contains("Stock Unfreezed successfully"))
                            {
                                SuccessPacketNos = SuccessPacketNos + (string.IsNullOrEmpty(SuccessPacketNos) ? "" : ",") + DS.Rows[i]["PACKET_NO"].ToString().ToString();
                            }
                            else
                            {
                                FailPacketNos = FailPacketNos + (string.IsNullOrEmpty(FailPacketNos) ? "" : ",") + DS.Rows[i]["PACKET_NO"].ToString().ToString();
                                RetMsg = RetMsg + (string.IsNullOrEmpty(RetMsg) ? "" : ",") + HongkongRet.data.ToString();
                            }
                            WriteLog("Response Hongkong in UnHold api after update " + DS.Rows[i]["PACKET_NO"].ToString().ToString() + " detail " + HongkongRet.data);
                        }
                    }
                    return Ret;
                }
            }
            catch (Exception ex)
            {
                Ret = "FAIL";
                throw;
            }
            return Ret;
        }

        /// <summary>
        /// Queries the Hongkong service for several items in one request. It posts a JSON body
        /// holding the item codes as an array and an empty stage, authorized with the login token,
        /// and logs both the request and the raw reply.
        /// </summary>
        public static async Task<GetExcellentStockData> GETDATA_HONGKONG_EXCELLENT_STOCK(RootObject1 tokenresponse, List<string> PACKET)
        {
            GetExcellentStockData rt = new GetExcellentStockData();
            try
            {
                string authServiceUrl = ConfigurationManager.AppSettings["HongkongApiUrl"] ?? "http://203.0.113.10:82/api";
                string[] PacketArray = PACKET.ToArray();
                itemCdlist data = new itemCdlist();
                data.itemCD = PacketArray;
                data.stage = "";
                var JSONString = (new JavaScriptSerializer()).Serialize(data);
                using (WebClient webClient = new WebClient())
                {
                    webClient.Headers[HttpRequestHeader.ContentType] = "application/json";
                    // The token is read from the data part of the login reply, so a login reply
                    // without data fails here before any request is sent.
                    webClient.Headers.Add("authorization", "Bearer " + tokenresponse.data.token);
                    webClient.Encoding = Encoding.UTF8;
                    // UploadString is called with an explicit "POST" method; the sold, hold and
                    // unhold requests rely on WebClient's default method instead.
                    string quoteReturns = webClient.UploadString(authServiceUrl + "/diamapi/getcustomstock", "POST", JSONString).ToString();
                    rt = JsonConvert.DeserializeObject<GetExcellentStockData>(quoteReturns.ToString());
                    WriteLog("HongKong getcustomstock Request data " + JSONString + " Response data " + quoteReturns);
                }
            }
            catch (Exception ex)
            {
                throw;
            }
            return rt;
        }

        /// <summary>
        /// Posts one RequestData as JSON to the update-status endpoint and returns the parsed
        /// reply. This is the shared sender for the hold, unhold and sold methods. It runs
        /// synchronously, and errors go to the caller unchanged.
        /// </summary>
        public static HongkongUpdateResponse callHongkongservice(RequestData rd, RootObject1 token)
        {
            HongkongUpdateResponse chkUsr = new HongkongUpdateResponse();
            string authServiceUrl = ConfigurationManager.AppSettings["HongkongApiUrl"] ?? "http://203.0.113.10:82/api";
            try
            {
                using (WebClient webClient = new WebClient())
                {
                    webClient.Headers[HttpRequestHeader.ContentType] = "application/json";
                    // Bearer token from the login reply's data; the Authorization header is set
                    // through the typed header key.
                    webClient.Headers[HttpRequestHeader.Authorization] = "Bearer " + token.data.token;
                    webClient.Encoding = Encoding.UTF8;
                    var JSONString = (new JavaScriptSerializer()).Serialize(rd);
                    var quoteReturns = webClient.UploadString(authServiceUrl + "/diamapi/updatestonestatus", JSONString).ToString();
                    chkUsr = JsonConvert.DeserializeObject<HongkongUpdateResponse>(quoteReturns.ToString());
                }
                return chkUsr;
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Sold path for Hongkong rows. It sends status "C" with its own duration, one packet per
        /// request, and records each packet by the reply text.
        /// </summary>
        public static async Task<string> callExcellentHongkongData_Sold(DataTable DS)
        {
            string Ret = string.Empty;
            try
            {
                HongkongUpdateResponse HongkongRet = new HongkongUpdateResponse();
                RootObject1 AuthToken1 = Task.Run(async () => { return await GET_HONGKONG_EXCELLENT_Token(); }).Result;

                List<items> ObjPacket = new List<items>();
                RequestData ObjRoot = new RequestData();

                List<string> PacketNos = new List<string>();

                if (DS != null && DS.Rows.Count > 0)
                {
                    for (int i = 0; i < DS.Rows.Count; i++)
                    {
                        if (DS.Rows[i]["LOCATION"].ToString() == "HONGKONG" || DS.Rows[i]["LOCATION"].ToString() == "HONG KONG")
                        {
                            items item = new items();
                            item.itemCD = DS.Rows[i]["PACKET_NO"].ToString().Replace("H", "");
                            item.qty = DS.Rows[i]["CTS"].ToString();
                            item.amount = DS.Rows[i]["NET_RATE"].ToString();
                            item.txnCurr = "US$";
                            ObjPacket.Clear();
                            ObjPacket.Add(item);
                            ObjRoot.items = ObjPacket;
                            ObjRoot.status = "C";
                            ObjRoot.entityID = "1545";
                            ObjRoot.userID = "32";
                            ObjRoot.holdDuration = "60";
                            HongkongRet = callHongkongservice(ObjRoot, AuthToken1);
                            Ret = HongkongRet.data;
                            // Unlike the hold and unhold methods, this test needs the reply data
                            // to equal the confirmation text exactly, so any extra text marks the
                            // packet as failed.
                            if (HongkongRet.data.ToString() == "Stock confirmed successfully")
                            {
                                SuccessPacketNos = SuccessPacketNos + (string.IsNullOrEmpty(SuccessPacketNos) ? "" : ",") + DS.Rows[i]["PACKET_NO"].ToString().ToString();
                            }
                            else
                            {
                                FailPacketNos = FailPacketNos + (string.IsNullOrEmpty(FailPacketNos) ? "" : ",") + DS.Rows[i]["PACKET_NO"].ToString().ToString();
                                RetMsg = RetMsg + (string.IsNullOrEmpty(RetMsg) ? "" : ",") + HongkongRet.data.ToString();
                            }
                            WriteLog("Response Hongkong in sold api after update " + DS.Rows[i]["PACKET_NO"].ToString().ToString() + " detail " + HongkongRet.data);
                        }
                    }
                    return Ret;
                }
            }
            catch (Exception ex)
            {
                Ret = "FAIL";
                throw;
            }
            return Ret;
        }
        #endregion

    }

    /// <summary>
    /// Login body for the Hongkong service, serialized to JSON by GET_HONGKONG_EXCELLENT_Token.
    /// </summary>
    public class LoginRequest
    {
        /// <summary>
        /// The constructor only copies its three arguments into the matching properties.
        /// </summary>
        public LoginRequest(string clientCode, string userName, string password)
        {
            ClientCode = clientCode; UserName = userName; Password = password;
        }
        public string ClientCode { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
    }
}
