// Stand-in of the Unity engine (UnityEngine): the frame clock, advanced by PlayerLoop.RunFrame.
namespace UnityEngine
{
    public static class Time
    {
        static float s_Time;
        static float s_DeltaTime;
        static float s_Realtime;
        static int s_FrameCount;

        public static float timeScale = 1f;

        public static float time
        {
            get { return s_Time; }
        }

        public static float deltaTime
        {
            get { return s_DeltaTime; }
        }

        // The unscaled time of the frames run so far.
        public static float realtimeSinceStartup
        {
            get { return s_Realtime; }
        }

        public static int frameCount
        {
            get { return s_FrameCount; }
        }

        internal static void Advance(float step)
        {
            s_FrameCount++;
            s_Realtime += step;
            s_DeltaTime = step * timeScale;
            s_Time += s_DeltaTime;
        }

        internal static void Reset()
        {
            s_Time = s_DeltaTime = s_Realtime = 0f;
            s_FrameCount = 0;
            timeScale = 1f;
        }
    }
}
