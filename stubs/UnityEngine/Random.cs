// Stand-in of the Unity engine (UnityEngine): the engine's random numbers, from System.Random.
namespace UnityEngine
{
    public static class Random
    {
        static int mSeed = System.Environment.TickCount;
        static System.Random mRandom = new System.Random(mSeed);

        public static int seed
        {
            get { return mSeed; }
            set
            {
                mSeed = value;
                mRandom = new System.Random(value);
            }
        }

        // [0, 1]
        public static float value { get { return (float)(mRandom.Next(0, int.MaxValue) / (double)(int.MaxValue - 1)); } }

        // 整数: [min, max), max <= min 时返回 min
        public static int Range(int min, int max)
        {
            if (max <= min)
                return min;
            return mRandom.Next(min, max);
        }

        // 浮点: [min, max]
        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }
    }
}
