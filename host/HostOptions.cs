using UnityEngine;

namespace Host
{
    /// <summary>
    /// The host's command-line options, read by the scene builders.
    /// </summary>
    public static class HostOptions
    {
        public static string Server = "http://127.0.0.1:8000/";
        public static RuntimePlatform Platform = RuntimePlatform.WindowsPlayer;
        public static string DataDir;
        public static bool MobileData;
    }
}
