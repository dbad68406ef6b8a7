// Stand-in for the Unity engine (UnityEngine.Random): System.Random, seedable with InitState.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random _rng = new System.Random();

        public static void InitState(int seed) { _rng = new System.Random(seed); }

        // max is exclusive.
        public static int Range(int min, int max) { return max <= min ? min : _rng.Next(min, max); }

        /// <summary>
        /// Never returns max, which Unity's can.
        /// </summary>
        public static float Range(float min, float max) { return min + (float)_rng.NextDouble() * (max - min); }

        public static Vector3 insideUnitSphere
        {
            get
            {
                Vector3 v;
                do v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f)); while (v.sqrMagnitude > 1f);
                return v;
            }
        }
    }
}
