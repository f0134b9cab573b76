// Stand-in for the Unity engine: Time, advanced by the frame loop (Engine).
namespace UnityEngine
{
    public static class Time
    {
        static float scale = 1f;
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float smoothDeltaTime { get; internal set; }
        /// <summary>
        /// fixedTime stays at zero in this stub because Advance never moves it, whereas Unity
        /// advances it with each fixed step.
        /// </summary>
        public static float fixedTime { get; internal set; }
        public static float timeSinceLevelLoad { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float maximumDeltaTime { get; set; } = 0.3333333f;
        public static float timeScale { get => scale; set => scale = value < 0f ? 0f : value; }
        // Real seconds since start; never behind the loop's own unscaled clock (so simulated frames count too).
        public static float realtimeSinceStartup => Mathf.Max(Engine.RealTime, unscaledTime);

        internal static void Advance(float dt)
        {
            if (dt < 0f) dt = 0f;
            frameCount++;
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            deltaTime = Mathf.Min(dt, maximumDeltaTime) * scale;
            time += deltaTime;
            timeSinceLevelLoad += deltaTime;
            smoothDeltaTime = frameCount == 1 ? deltaTime : smoothDeltaTime * 0.8f + deltaTime * 0.2f;
        }
        internal static void Reset()
        {
            time = deltaTime = unscaledTime = unscaledDeltaTime = smoothDeltaTime = fixedTime = timeSinceLevelLoad = 0f;
            frameCount = 0; scale = 1f; fixedDeltaTime = 0.02f;
        }
    }
}
