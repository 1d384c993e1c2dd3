// Stand-in for the Unity engine's Time and Random: not the engine. Time advances by a fixed 1/60 second a
// frame on the stand-in's frame loop (EngineLoop), scaled by timeScale; Random is seeded from the
// environment variable GAME_SEED when it is set, so that runs repeat.
using System;

namespace UnityEngine
{
    public static class Time
    {
        internal const float c_FrameTime = 1f / 60f;

        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        // Kept in double so that long runs keep their fixed steps exact.
        internal static double s_Time, s_UnscaledTime, s_FixedTime;

        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time => (float)s_Time;
        public static float unscaledTime => (float)s_UnscaledTime;
        public static int frameCount { get; internal set; }

        internal static void Reset()
        {
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
            deltaTime = unscaledDeltaTime = 0f;
            s_Time = s_UnscaledTime = s_FixedTime = 0.0;
            frameCount = 0;
        }
    }

    public static class Random
    {
        static System.Random s_Random = Create();

        static System.Random Create()
        {
            string seed = Environment.GetEnvironmentVariable("GAME_SEED");
            return int.TryParse(seed, out int value) ? new System.Random(value) : new System.Random();
        }

        internal static void Reset() => s_Random = Create();

        // Integer range: max exclusive, as in the engine (min when max <= min).
        public static int Range(int minInclusive, int maxExclusive)
            => maxExclusive <= minInclusive ? minInclusive : s_Random.Next(minInclusive, maxExclusive);

        // Float range: both ends inclusive.
        public static float Range(float minInclusive, float maxInclusive)
            => minInclusive + (float)s_Random.NextDouble() * (maxInclusive - minInclusive);

        public static Vector2 insideUnitCircle
        {
            get
            {
                double angle = s_Random.NextDouble() * 2.0 * Math.PI, radius = Math.Sqrt(s_Random.NextDouble());
                return new Vector2((float)(Math.Cos(angle) * radius), (float)(Math.Sin(angle) * radius));
            }
        }
    }
}
