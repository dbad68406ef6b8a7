// Stand-in for the Unity engine (UnityEngine.Time): each frame is a fixed 0.02 s step; game time
// advances by it times timeScale.
namespace UnityEngine
{
    public static class Time
    {
        internal const float FixedStep = 0.02f;
        internal static double _time, _unscaled;
        static float _timeScale = 1f;

        public static float timeScale { get { return _timeScale; } set { _timeScale = value; } }
        public static float deltaTime { get { return FixedStep * _timeScale; } }
        public static float smoothDeltaTime { get { return deltaTime; } }
        public static float unscaledDeltaTime { get { return FixedStep; } }
        public static float time { get { return (float)_time; } }
        public static float unscaledTime { get { return (float)_unscaled; } }

        internal static void Step()
        {
            _time += deltaTime;
            _unscaled += FixedStep;
        }

        internal static void Reset()
        {
            _time = _unscaled = 0;
            _timeScale = 1f;
        }
    }
}
