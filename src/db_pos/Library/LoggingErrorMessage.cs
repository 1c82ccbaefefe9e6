/*
 * Appends one line per call to ErrorLog.txt in folder, creating the folder first if needed,
 * stamped with the local time in the sortable "s" format.
 */
using System;
using System.IO;

namespace LoggingErrorMessage
{
    public class LoggingErrorMessage
    {
        public static void WriteErrorLog(string folder, string pageName, string functionName, string message)
        {
            Directory.CreateDirectory(folder);
            File.AppendAllText(Path.Combine(folder, "ErrorLog.txt"), DateTime.Now.ToString("s") + " " + pageName + " " + functionName + ": " + message + Environment.NewLine);
        }
    }
}
