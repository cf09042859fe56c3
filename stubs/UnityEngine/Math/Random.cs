// Stand-in for UnityEngine's Random, seedable by the host (Unity is not available here).
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random generator = new System.Random();

        /// <summary>
        /// The same seed gives a different sequence from Unity's, because System.Random uses a
        /// different algorithm from Unity's generator.
        /// </summary>
        public static void InitState(int seed)
        {
            generator = new System.Random(seed);
        }

        /// A number in [0, 1], both ends included.
        public static float value => (float)(generator.Next(0, 16777217) / 16777216.0);

        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (maxInclusive - minInclusive) * value;
        }

        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive == maxExclusive)
            {
                return minInclusive;
            }
            if (maxExclusive < minInclusive)
            {
                return generator.Next(maxExclusive + 1, minInclusive + 1);
            }
            return generator.Next(minInclusive, maxExclusive);
        }

    }
}
