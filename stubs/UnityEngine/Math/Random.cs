// Stand-in for Unity's UnityEngine.Random (the engine cannot be had here).
using System;

namespace UnityEngine
{
    // One shared System.Random; a State is its seed plus the number of draws taken since seeding.
    public class Random
    {
        static int seed = Environment.TickCount;
        static System.Random rng = new System.Random(seed);
        static long draws;

        static double Next()
        {
            draws++;
            return rng.NextDouble();
        }

        public static void InitState(int seed)
        {
            Random.seed = seed;
            rng = new System.Random(seed);
            draws = 0;
        }

        public static float value => (float)Next();

        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (maxInclusive - minInclusive) * value;

        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive < maxExclusive)
            {
                return (int)(minInclusive + (long)(Next() * ((long)maxExclusive - minInclusive)));
            }
            if (minInclusive > maxExclusive)
            {
                return (int)(minInclusive - (long)(Next() * ((long)minInclusive - maxExclusive)));
            }
            return minInclusive;
        }
    }
}
