// Stand-in for Unity's Application: the data folder comes from DOLLMACHINE_DATA (default ./persistent), the version
// from the running program's assembly.
using System;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public class Application
    {
        public static string persistentDataPath
        {
            get
            {
                string path = Path.GetFullPath(Environment.GetEnvironmentVariable("DOLLMACHINE_DATA") ?? "persistent");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string version
        {
            get
            {
                Assembly a = Assembly.GetEntryAssembly() ?? typeof(Application).Assembly;
                return a.GetName().Version.ToString(3);
            }
        }
    }

    public class Screen
    {
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
    }
}
