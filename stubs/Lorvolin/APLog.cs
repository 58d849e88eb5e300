// Stand-in for APLog of the framework library Lorvolin.Bus.Asx.FW.APLogLib (another product's
// logging library, not part of this project and served by no registry). Only what the area panel
// calls: Print/PrintEx write one line per call to System.Diagnostics.Trace.
namespace Lorvolin.Bus.Asx.FW.APLogLib
{
    using System;
    using System.Diagnostics;

    public static class APLog
    {
        /// <summary>Log levels named by the callers.</summary>
        public enum LogLevel
        {
            Debug,
            Information,
        }

        /// <summary>Writes "time [level] src: message" to the trace listeners.</summary>
        public static void Print(string src, LogLevel level, string message)
        {
            Trace.WriteLine(DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss.fff") + " [" + level + "] " + src + ": " + message);
        }

        /// <summary>As Print; src is the application id the line is filed under.</summary>
        public static void PrintEx(string src, LogLevel level, string message)
        {
            Print(src, level, message);
        }
    }
}
