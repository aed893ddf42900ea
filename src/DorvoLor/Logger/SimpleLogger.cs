/*
 * Appends timestamped, tab-separated entries to one log file in the user's documents folder, with
 * a static lock serializing writers within the process. The exception overload builds a
 * "Type.Method" prefix and hands the text to the message overload. IO and access-denied failures
 * are swallowed, so a failed write loses the entry silently.
 */
using System;
using System.IO;
using System.Reflection;

namespace DorvoLor.Logger.Logging
{
    public enum LogEntryType
    {
        Debug,
        Info,
        Error
    }

    /// <summary>
    /// Appends log entries to DorvoLor.log in the DorvoLor folder of the user's documents.
    /// </summary>
    public class SimpleLogger
    {
        private static readonly object FileLock = new object();

        private static readonly string LogFolder = string.Format(@"{0}\DorvoLor",
            Environment.GetFolderPath(Environment.SpecialFolder.Personal));

        private static readonly string LogFile = LogFolder + @"\DorvoLor.log";

        public void AddLog(LogEntryType type, string message)
        {
            try
            {
                lock (FileLock)
                {
                    // Runs on every write, so a deleted folder is recreated. It does nothing when
                    // the folder already exists.
                    Directory.CreateDirectory(LogFolder);
                    File.AppendAllText(LogFile, string.Format("{0:yyyy-MM-dd HH:mm:ss.fff}\t{1}\t{2}{3}",
                        DateTime.Now, type, message, Environment.NewLine));
                }
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
        }

        public void AddLog(LogEntryType type, MethodBase method, Exception exception)
        {
            // A null method leaves an empty prefix, so the message starts with ": ". A method
            // without a declaring type uses its bare name.
            string where = method == null ? string.Empty
                : (method.DeclaringType == null ? method.Name : method.DeclaringType.FullName + "." + method.Name);
            AddLog(type, string.Format("{0}: {1}", where, exception));
        }
    }
}
