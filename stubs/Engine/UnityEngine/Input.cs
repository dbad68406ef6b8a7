// Stand-in for the Unity engine (UnityEngine.Input, KeyCode): keys pressed by the player or tests, a settable pointer.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { Escape = 27, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51 }

    public static class Input
    {
        static HashSet<KeyCode> _pressed = new HashSet<KeyCode>(), _down = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; set; }

        public static bool GetKeyDown(KeyCode key) { return _down.Contains(key); }

        // GetKeyDown(key) is true during the next frame only.
        public static void PressKey(KeyCode key) { _pressed.Add(key); }

        internal static void BeginFrame()
        {
            var t = _down;
            _down = _pressed;
            _pressed = t;
        }

        internal static void EndFrame() { _down.Clear(); }

        internal static void Reset()
        {
            _pressed.Clear();
            _down.Clear();
            mousePosition = Vector3.zero;
        }
    }
}
