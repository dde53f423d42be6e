// Stand-in for Unity's Time: simulated time, one frame = 1/60 s, scaled by timeScale; fixed steps of 0.02 s.
namespace UnityEngine
{
    public class Time
    {
        internal const float FrameLength = 1f / 60f;
        static double now, fixedNow, unscaledNow;
        static float delta;
        static bool inFixed;

        public static float timeScale = 1f;
        /// <summary>
        /// Fixed at 0.02 here with no setter, unlike Unity, where it can be set.
        /// </summary>
        public static float fixedDeltaTime { get { return 0.02f; } }
        public static float deltaTime { get { return inFixed ? fixedDeltaTime : delta; } }
        public static float unscaledDeltaTime { get { return FrameLength; } }
        public static float time { get { return (float)(inFixed ? fixedNow : now); } }
        public static float unscaledTime { get { return (float)unscaledNow; } }
        internal static int frameCount;

        internal static void BeginFrame()
        {
            frameCount++;
            delta = FrameLength * timeScale;
            now += delta;
            unscaledNow += FrameLength;
        }

        internal static bool NextFixedStep()
        {
            if (fixedNow + fixedDeltaTime > now + 1E-7)
                return false;
            fixedNow += fixedDeltaTime;
            inFixed = true;
            return true;
        }

        internal static void EndFixedStep() { inFixed = false; }

        internal static void Reset()
        {
            now = fixedNow = unscaledNow = 0;
            delta = 0f;
            frameCount = 0;
            timeScale = 1f;
            inFixed = false;
        }
    }
}
