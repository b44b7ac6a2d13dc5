// Part of the engine stand-in: the frame clock (a fixed step per frame, scaled by timeScale; the
// unscaled steps make realtimeSinceStartup, so runs and tests don't wait on the wall clock).

namespace UnityEngine
{
    public static class Time
    {
        static float scale = 1f;

        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static int frameCount { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float realtimeSinceStartup { get; private set; }

        /// <summary>0 freezes time and deltaTime.</summary>
        public static float timeScale { get { return scale; } set { scale = value; } }

        internal static void NextFrame(float frameTime)
        {
            frameCount++;
            realtimeSinceStartup += frameTime;
            deltaTime = frameTime * scale;
            time += deltaTime;
        }

        internal static void Reset()
        {
            time = deltaTime = 0f;
            frameCount = 0;
            scale = 1f;
        }
    }
}
