// Stand-in for the outside logger library: each entry is written, with its level, as one line
// to standard output.
using System;

namespace com.honeywell.guardian.applicationlogger
{
    public class ApplicationLogger
    {
        private static readonly ApplicationLogger s_instance = new ApplicationLogger();
        private static readonly object s_lock = new object();

        public static ApplicationLogger Instance
        {
            get { return s_instance; }
        }

        public void LogINFOString(string message)
        {
            Write("INFO", message);
        }

        public void LogERRORInformation(string message)
        {
            Write("ERROR", message);
        }

        public void LogDEBUGInformation(string message)
        {
            Write("DEBUG", message);
        }

        public void LogFATALException(string message, Exception exception)
        {
            Write("FATAL", message + " " + exception);
        }

        public void LogDebugBytes(byte[] bytes)
        {
            Write("DEBUG", bytes == null ? "" : BitConverter.ToString(bytes).Replace("-", " "));
        }

        private static void Write(string level, string message)
        {
            lock (s_lock)
            {
                Console.Out.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + level + " " + message);
                Console.Out.Flush();
            }
        }
    }
}
