/* Stand-in for the outside logging library AbLog: the logger behind IAbLog. */
using System;
using System.IO;
using AbLog.Commons.Interfaces;

namespace AbLog
{
    /*
     * Writes one line per message (time, level, message) to the log file; without a file path
     * the lines go to the trace listeners only. Thread safe: the workers log from their threads.
     */
    public class AbLogger : IAbLog
    {
        private readonly string logFilePath;
        private readonly object sync = new object();

        public AbLogger(string logFilePath)
        {
            this.logFilePath = logFilePath;
        }

        public void Debug(string message) => Write("DEBUG", message);
        public void Info(string message) => Write("INFO", message);
        public void Error(string message) => Write("ERROR", message);
        public void Error(string message, Exception exception) => Write("ERROR", message + " " + exception);
        public void Fatal(string message) => Write("FATAL", message);

        private void Write(string level, string message)
        {
            string line = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + level + " " + message;
            lock (sync)
            {
                System.Diagnostics.Trace.WriteLine(line);
                if (logFilePath != null)
                {
                    File.AppendAllText(logFilePath, line + Environment.NewLine);
                }
            }
        }
    }
}
