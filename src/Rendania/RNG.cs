/*
 * Shared random helpers. Most draw from Unity's global Random, while SystemRNG is one
 * System.Random created once for code that wants its own generator.
 */
using UnityEngine;

namespace Rendania
{
    public static class RNG
    {
        public static System.Random SystemRNG { get; } = new System.Random();

        public static int Int() => Random.Range(0, int.MaxValue);

        /// <summary>
        /// Unity's integer Range excludes max, so Int(0, 3) gives 0, 1 or 2.
        /// </summary>
        public static int Int(int min, int max) => Random.Range(min, max);

        public static float Float() => Random.value;

        public static float Float(float min, float max) => Random.Range(min, max);

        public static bool Bool() => Random.value < 0.5f;

        /// <summary>
        /// A chance of zero or below never succeeds.
        /// </summary>
        public static bool Roll(float chance) => chance > 0f && Random.value < chance;

        /// <summary>
        /// The whole part of extraChance adds fixed iterations and the fraction is the chance of
        /// one more: base 2 with 1.3 gives 3, or 4 with a 30% chance.
        /// </summary>
        public static int RollIterations(int baseIterations, float extraChance)
            => baseIterations + (int)extraChance + (Roll(extraChance % 1) ? 1 : 0);
    }
}
