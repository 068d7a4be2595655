// Stand-in for UnityEngine.Time (Unity engine): game time advanced by the host's frames.
namespace UnityEngine
{
    public static class Time
    {
        static float s_Time, s_Unscaled, s_Delta, s_UnscaledDelta;
        static readonly System.Diagnostics.Stopwatch s_Clock = System.Diagnostics.Stopwatch.StartNew();

        public static float time { get { return s_Time; } }
        public static float unscaledTime { get { return s_Unscaled; } }
        public static float deltaTime { get { return s_Delta; } }
        public static float unscaledDeltaTime { get { return s_UnscaledDelta; } }
        /// <summary>
        /// Equals deltaTime here; Unity smooths it over recent frames.
        /// </summary>
        public static float smoothDeltaTime { get { return s_Delta; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }
        /// <summary>
        /// Equals time here; Unity restarts it at each level load.
        /// </summary>
        public static float timeSinceLevelLoad { get { return s_Time; } }
        public static float realtimeSinceStartup { get { return (float)s_Clock.Elapsed.TotalSeconds; } }

        internal static void Advance(float dt)
        {
            s_UnscaledDelta = dt;
            s_Delta = dt * timeScale;
            s_Unscaled += dt;
            s_Time += s_Delta;
            frameCount++;
        }
        internal static void Reset()
        {
            s_Time = s_Unscaled = s_Delta = s_UnscaledDelta = 0f;
            frameCount = 0;
            timeScale = 1f;
        }
    }
}
