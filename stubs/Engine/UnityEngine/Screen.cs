// Stand-in for the Unity engine (UnityEngine.Screen, SleepTimeout, SystemInfo): a fixed 720x1280 phone.
namespace UnityEngine
{
    /// <summary>
    /// dpi is always 320; setting sleepTimeout only stores the number.
    /// </summary>
    public static class Screen
    {
        public static int width { get { return 720; } }
        public static int height { get { return 1280; } }
        public static float dpi { get { return 320f; } }
        public static int sleepTimeout { get; set; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public enum DeviceType { Handheld }

    public static class SystemInfo
    {
        public static string deviceName { get { return "stand-in"; } }
        public static string deviceModel { get { return "stand-in"; } }
        public static DeviceType deviceType { get { return DeviceType.Handheld; } }
    }
}
