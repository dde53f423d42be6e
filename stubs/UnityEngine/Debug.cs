// Stand-in for Unity's Debug: the console is standard output.
using System;

namespace UnityEngine
{
    public class Debug
    {
        /// <summary>
        /// A null message prints an empty line here, where Unity logs "Null".
        /// </summary>
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogException(Exception e) { Console.WriteLine("Exception: " + e); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
        public static void LogWarningFormat(string format, params object[] args) { LogWarning(string.Format(format, args)); }
        public static void LogErrorFormat(string format, params object[] args) { Console.WriteLine("Error: " + string.Format(format, args)); }
    }
}
