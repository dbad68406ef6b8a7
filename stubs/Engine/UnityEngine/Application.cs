// Stand-in for the Unity engine (UnityEngine.Application, Caching and their enums): an Android player with settable network and language.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public enum SystemLanguage
    {
        English, French, German, Indonesian, Italian, Japanese, Korean, Portuguese, Russian, Spanish, Thai,
        ChineseSimplified, ChineseTraditional,
    }

    public static class Application
    {
        // Settable by tests.
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static SystemLanguage systemLanguage = SystemLanguage.English;
        // Every URL the game opened, in order.
        public static readonly List<string> OpenedUrls = new List<string>();

        public static string version { get { return "1.0.0"; } }
        public static string persistentDataPath { get; private set; }
        public static string temporaryCachePath { get; private set; }
        public static int targetFrameRate { get; set; }

        /// <summary>
        /// Unity hands the URL to the system; this stub only logs it and adds it to OpenedUrls.
        /// </summary>
        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL " + url);
            OpenedUrls.Add(url);
        }

        /// <summary>
        /// This only sets a flag for the loop, while Unity closes the player.
        /// </summary>
        public static void Quit() { EngineLoop.IsQuit = true; }

        internal static void Reset(string dataFolder)
        {
            persistentDataPath = Directory.CreateDirectory(dataFolder).FullName;
            temporaryCachePath = Directory.CreateDirectory(Path.Combine(dataFolder, "cache")).FullName;
            internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            systemLanguage = SystemLanguage.English;
            targetFrameRate = -1;
            OpenedUrls.Clear();
        }
    }

    public static class Caching
    {
        public static bool ready { get { return true; } }
    }
}
