/*
 * Keeps a log of application exceptions in an XML file under the site, with one ExceptionData
 * element per entry inside an ExceptionList root. ExceptionHelper runs each operation under one
 * lock: it reloads the whole file, changes the list in memory and writes all of it back. Entries
 * are identified by SEQ_NO, set one above the highest number present. The file is overwritten only
 * after a successful load or when it does not exist yet.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.IO;
using System.Xml.Serialization;

namespace MainWebsite.WebLib
{
    [XmlRoot("ExceptionList")]
    [XmlInclude(typeof(ExceptionData))]
    public class ExceptionList
    {
        public ExceptionList()
        {
            this.ErrorList = new List<ExceptionData>();
        }

        [XmlElement("ExceptionData")]
        public List<ExceptionData> ErrorList { get; set; }

        public void AddException(ExceptionData ExData)
        {
            this.ErrorList.Add(ExData);
        }

        /// <summary>
        /// Returns the next sequence number, one past the highest SEQ_NO in the list.
        /// </summary>
        public int GetCount()
        {
            int max = 0;
            foreach (ExceptionData d in this.ErrorList)
                if (d.SEQ_NO > max) max = d.SEQ_NO;
            // An empty list gives 1, and numbers 3 and 7 give 8, so a deleted number below the
            // maximum is not given out again.
            return max + 1;
        }
    }

    [XmlType("ExceptionData")]
    public class ExceptionData
    {
        [XmlAttribute("SEQ_NO", DataType = "int")]
        public int SEQ_NO { get; set; }

        [XmlAttribute("HelpLink", DataType = "string")]
        public string HelpLink { get; set; }

        [XmlAttribute("Message", DataType = "string")]
        public string Message { get; set; }

        [XmlAttribute("Source", DataType = "string")]
        public string Source { get; set; }

        [XmlAttribute("StackTrace", DataType = "string")]
        public string StackTrace { get; set; }

        [XmlAttribute("TargetSite", DataType = "string")]
        public string TargetSite { get; set; }
    }

    public class ExceptionHelper
    {
        /// <summary>
        /// Shared by all requests and replaced by every operation; ExListLoaded records whether the
        /// last read may be written back.
        /// </summary>
        static ExceptionList ExList = new ExceptionList();
        static readonly object ExLock = new object();
        static bool ExListLoaded = false;

        static void ReadExceptionList()
        {
            try
            {
                ExList = new ExceptionList();
                ExListLoaded = false;

                // Path is resolved against the current request, so this only works inside an HTTP
                // request. Any read or parse failure other than a missing file is swallowed and
                // leaves an empty list, which is then not written back over the file.
                string XMLString = File.ReadAllText(HttpContext.Current.Server.MapPath(
                                            @"../Stock/ExceptionList/ExceptionCollection.xml"));
                using (MemoryStream memstream = new MemoryStream(
                                    System.Text.Encoding.UTF8.GetBytes(XMLString)))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(ExceptionList));
                    ExList = (ExceptionList)serializer.Deserialize(memstream);
                }
                ExListLoaded = true;
            }
            catch (FileNotFoundException)
            {
                // A missing file counts as an empty, loaded list, so the first logged error
                // creates the file.
                ExListLoaded = true;
            }
            catch
            {
            }
        }

        static void WriteExceptionList()
        {
            try
            {
                if (!ExListLoaded) return;
                XmlSerializer serializer = new XmlSerializer(typeof(ExceptionList));
                // FileMode.Create creates or truncates the file, so the whole list is rewritten
                // each time.
                FileStream fs = new FileStream(HttpContext.Current.Server.MapPath(@"../Stock/ExceptionList/ExceptionCollection.xml"), FileMode.Create);
                serializer.Serialize(fs, ExList);
                fs.Close();
                fs = null;
                // Clears the shared list after writing; each public method builds a fresh one
                // before use.
                ExList = null;
            }
            catch
            {
            }
        }

        public static void AddException(Exception ex)
        {
            // The lock covers the whole read, change and write, so concurrent calls in this
            // process cannot lose each other's entries. Errors while logging are swallowed and
            // never reach the caller.
            lock (ExLock)
            try
            {
                ExList = new ExceptionList();
                ReadExceptionList();
                ExceptionData exData = new ExceptionData();
                exData.SEQ_NO = ExList.GetCount();
                exData.HelpLink = ex.HelpLink;
                // The date uses the server culture's short date format.
                exData.Message = "Error - Date : " + DateTime.Now.ToShortDateString() + " " + ex.Message;
                exData.Source = ex.Source;
                exData.StackTrace = ex.StackTrace;
                // TargetSite is null for an exception that was never thrown; ToString then throws
                // and the catch drops the entry.
                exData.TargetSite = ex.TargetSite.ToString();
                ExList.AddException(exData);
                WriteExceptionList();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns the log as JSON: an object with an ErrorList array of entries, which is empty
        /// when the file could not be read.
        /// </summary>
        public static string GetExceptionList()
        {
            lock (ExLock)
            try
            {
                ExList = new ExceptionList();
                ReadExceptionList();
                System.Web.Script.Serialization.JavaScriptSerializer js = new System.Web.Script.Serialization.JavaScriptSerializer();
                return js.Serialize(ExList);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Removes entries whose SEQ_NO matches and rewrites the file. An unknown number leaves the
        /// list unchanged, but the file is still rewritten after a good load.
        /// </summary>
        public static void DeleteException(int SeqNo)
        {
            lock (ExLock)
            {
                ExList = new ExceptionList();
                ReadExceptionList();
                for (int i = 0; i < ExList.ErrorList.Count; i++)
                {
                    if (ExList.ErrorList[i].SEQ_NO == SeqNo)
                    {
                        ExList.ErrorList.RemoveAt(i);
                    }
                }
                WriteExceptionList();
            }
        }

    }
}
