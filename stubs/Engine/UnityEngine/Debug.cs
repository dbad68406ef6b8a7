// Stand-in for the Unity engine (UnityEngine.Debug): log lines on the console with a level prefix.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine("[Log] " + message); }

        public static void LogWarning(object message) { Console.WriteLine("[Warning] " + message); }

        public static void LogError(object message) { Console.WriteLine("[Error] " + message); }

        public static void LogException(Exception exception) { Console.WriteLine("[Exception] " + exception); }
    }
}
