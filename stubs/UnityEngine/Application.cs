// Stand-in for Unity's UnityEngine.Application: paths under the current directory (persistentDataPath is settable), an Android
// player that is online; Quit and OpenURL are only logged.
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        static string _persistentDataPath = Path.Combine(Directory.GetCurrentDirectory(), "PersistentData");
        public static string persistentDataPath
        {
            get { Directory.CreateDirectory(_persistentDataPath); return _persistentDataPath; }
            set => _persistentDataPath = value;
        }
        public static string temporaryCachePath { get { var p = Path.Combine(persistentDataPath, "Cache"); Directory.CreateDirectory(p); return p; } }
        public static string streamingAssetsPath => Path.Combine(Directory.GetCurrentDirectory(), "StreamingAssets");
        /// <summary>
        /// Fixed at Android on any host, and the reachability below is fixed at local network,
        /// whereas Unity reports the platform and connection actually in use.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
        public static string version { get; set; } = "1.0.0";
        public static int targetFrameRate { get; set; } = -1;
        public static void OpenURL(string url) => Debug.Log("Application.OpenURL: " + url);
        public static void Quit() => Debug.Log("Application.Quit");
    }
}
