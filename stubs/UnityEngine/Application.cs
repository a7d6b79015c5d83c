// Stand-in for Unity's Application and NetworkReachability: data folder, network state and URL opening (recorded).
using System.IO;

namespace UnityEngine
{
    /// <summary>The device's network state.</summary>
    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork,
    }

    /// <summary>App-level services: a data folder on this machine, Host.Internet, and OpenURL recorded in Host.LastOpenedUrl.</summary>
    public static class Application
    {
        public static string persistentDataPath
        {
            get
            {
                string path = Path.Combine(Path.GetTempPath(), "game-persistent-data");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static NetworkReachability internetReachability => Host.Internet;

        public static void OpenURL(string url)
        {
            Host.LastOpenedUrl = url;
        }
    }
}
