/*
 * Appends formatted LogMessage entries to the text file at LogFilePath, creating it on first use.
 * If that write fails, AddException tries to append the exception to the same file, and if that
 * fails too it overwrites Error.txt in the current directory with both messages. A failure at that
 * last step is swallowed, so neither method throws.
 */
using System;
using System.Web;
using System.IO;

namespace MainWebsite
{
    public class Logger
    {
        public string LogFilePath { get; set; }

        public Logger(string logfilepath)
        {
            LogFilePath = logfilepath;
        }

        public void AddLog(LogMessage msg)
        {
            try
            {
                // Each entry is three labelled lines and a separator with no trailing newline, so
                // the next entry's "Type" text starts on the same line as this separator.
                string newLog = "Type : " + Convert.ToString(msg.MessageArgu) + Environment.NewLine + "Msg  : " + Convert.ToString(msg.Message) + Environment.NewLine + "Time : " + Convert.ToString(msg.MsgTime) + Environment.NewLine + "==============================================";
                if (!File.Exists(LogFilePath))
                {
                    // File.Create returns an open stream; closing it at once releases the handle
                    // before AppendAllText opens the file.
                    File.Create(LogFilePath).Close();
                }
                System.IO.File.AppendAllText(LogFilePath, newLog);
            }
            catch (Exception ex)
            {
                AddException(ex);
            }
        }
        public void AddException(Exception ex)
        {
            try
            {
                string newLog = ex.Message + " " + Convert.ToString(ex.InnerException) + Environment.NewLine + "===========================================";
                File.AppendAllText(LogFilePath, newLog);
            }
            catch (Exception Exec)
            {
                try
                {
                    // WriteAllText replaces Error.txt each time, so only the latest double failure
                    // is kept.
                    File.WriteAllText(@Path.Combine(Directory.GetCurrentDirectory(), "Error.txt"), DateTime.Now.ToString("dd-MM-yyyy HH:mm:ss") + Environment.NewLine + Exec.Message + Environment.NewLine + ex.Message);
                }
                catch { }


            }
        }
    }
}
