// Stand-in for the Unity engine's Time, written from the game's calls. One frame is 0.02 s of
// unscaled time; no wall clock is read, so a run repeats exactly.
namespace UnityEngine
{
    public static class Time
    {
        internal static double t, rt;          // scaled time and unscaled time since start
        internal static bool inFixed;          // inside FixedUpdate: deltaTime is the fixed step, as in Unity
        static float dt = 0.02f;

        public static float deltaTime => inFixed ? fixedDeltaTime : dt;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float time => (float)t;
        public static float realtimeSinceStartup => (float)rt;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }

        internal static void Advance()
        {
            dt = 0.02f * timeScale;
            t += dt;
            rt += 0.02;
            frameCount++;
        }
    }
}
