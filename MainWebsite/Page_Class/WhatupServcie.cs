/*
 * Posts JSON to a fixed remote service and returns its raw reply, and declares classes that map a
 * search-parameter XML document. PostWebServiceValue gets a POST request from
 * ConnectToHttpRequest, aimed at the service base address plus WebMethod and UrlParameter. It
 * writes either the serialized Parameter or an empty body, then reads the whole response as text.
 * The XML classes nest DocumentElement, ParamList and repeated MST_Parameter_For_Search_Result
 * items for XmlSerializer.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net;
using System.IO;
using System.Dynamic;
using Newtonsoft.Json;
using System.Data;
using System.Web.Script.Serialization;
using System.Xml.Serialization;
using System.Xml;
using System.Web;
using Newtonsoft.Json.Linq;

namespace MainWebsite.Page_Class
{
    public class WhatupServcie
    {
        /// <summary>
        /// Builds the request without sending it. The address is the fixed base with WebMethod and
        /// UrlParameter joined with no separator. 'P' selects POST and any other character selects
        /// GET.
        /// </summary>
        private static HttpWebRequest ConnectToHttpRequest(char Method, string WebMethod, string UrlParameter)
        {
            try
            {
                HttpWebRequest WebRequest = (HttpWebRequest)HttpWebRequest.Create("http://test.gemtrade.example/GroupService.svc/" + WebMethod + UrlParameter);
                WebRequest.ContentType = "application/json; charset=utf-8";
              
                WebRequest.Method = Method == 'P' ? "POST" : "GET";
                return WebRequest;

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        public static string ObjectToJson(object Parameter)
        {
            try
            {
                // JavaScriptSerializer turns a string argument into a JSON string literal, so
                // passing abc sends "abc" with the quotes included.
                JavaScriptSerializer serializer = new JavaScriptSerializer();
                return serializer.Serialize(Parameter);
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }
        public static string PostWebServiceValue(string WebMethod, object Parameter, string UrlParameter = "")
        {
            try
            {

                HttpWebRequest WebRequest = ConnectToHttpRequest('P', WebMethod, UrlParameter);

                // Convert.ToString turns null into an empty string, so a null or empty-string
                // Parameter skips serialization. So does an object whose ToString returns empty
                // text.
                if (Convert.ToString(Parameter).Length > 0)
                {
                    string JsonData = ObjectToJson(Parameter);

                    using (StreamWriter streamWriter = new StreamWriter(WebRequest.GetRequestStream()))
                    {
                        streamWriter.Write(JsonData);
                        streamWriter.Flush();

                    }

                }
                else if (UrlParameter.Length > 0)
                {
                    // With no body but a non-empty UrlParameter, an explicit zero-length body is
                    // written with ContentLength 0. When both are empty, nothing is written before
                    // the response is requested.
                    byte[] Postbytes = new byte[0];
                    WebRequest.ContentLength = Postbytes.Length;
                    using (Stream stream = WebRequest.GetRequestStream())
                    {
                        stream.Write(Postbytes, 0, Postbytes.Length);
                        stream.Flush();
                    }

                }
                string result = "";
                // GetResponse throws WebException for error status codes, and the catch rethrows
                // it. The reply body is returned unparsed.
                using (StreamReader streamReader = new StreamReader(((HttpWebResponse)WebRequest.GetResponse()).GetResponseStream()))
                {
                    result = streamReader.ReadToEnd();
                }
                return result;
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }


    }


    class XmlToClass
    {
    }
    [XmlRoot(ElementName = "MST_Parameter_For_Search_Result")]
    public class MST_Parameter_For_Search_Result
    {
        [XmlElement(ElementName = "Parametertype")]
        public string Parametertype { get; set; }
        [XmlElement(ElementName = "Parametervalue_code")]
        public string Parametervalue_code { get; set; }
        [XmlElement(ElementName = "FromValue")]
        public string FromValue { get; set; }
        [XmlElement(ElementName = "ToValue")]
        public string ToValue { get; set; }
    }

    [XmlRoot(ElementName = "ParamList")]
    public class ParamList
    {
        /// <summary>
        /// XmlElement on a list makes each item a direct repeated child of ParamList with no
        /// wrapper element.
        /// </summary>
        [XmlElement(ElementName = "MST_Parameter_For_Search_Result")]
        public List<MST_Parameter_For_Search_Result> MST_Parameter_For_Search_Result { get; set; }
    }

    [XmlRoot(ElementName = "DocumentElement")]
    public class DocumentElement
    {
        [XmlElement(ElementName = "ParamList")]
        public ParamList ParamList { get; set; }
    }
}
