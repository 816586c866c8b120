/*
 * Every overload funnels into ShuffleIn. It draws from the supplied System.Random when one is
 * given, for repeatable orders, and otherwise from Unity's global random state.
 */
using System.Collections.Generic;

namespace Rendania
{
    /// Fisher-Yates shuffles: Shuffle shuffles the array or list itself, ShuffleToNew a copy of it.
    public static class ListShuffler
    {
        public static T[] Shuffle<T>(this T[] array, System.Random rng = null)
        {
            ShuffleIn(array, rng);
            return array;
        }

        public static List<T> Shuffle<T>(this List<T> list, System.Random rng = null)
        {
            ShuffleIn(list, rng);
            return list;
        }

        /// <summary>
        /// Clone makes a shallow copy, so the elements are shared with the source and only their
        /// order differs.
        /// </summary>
        public static T[] ShuffleToNew<T>(this T[] array, System.Random rng = null) => ((T[])array.Clone()).Shuffle(rng);

        public static List<T> ShuffleToNew<T>(this List<T> list, System.Random rng = null) => new List<T>(list).Shuffle(rng);

        static void ShuffleIn<T>(IList<T> list, System.Random rng)
        {
            // Empty and one-item lists skip the loop. For three items, i=2 swaps with a j from 0
            // to 2, then i=1 swaps with a j from 0 to 1.
            for (var i = list.Count - 1; i > 0; i--)
            {
                var j = rng != null ? rng.Next(0, i + 1) : UnityEngine.Random.Range(0, i + 1);
                (list[i], list[j]) = (list[j], list[i]);
            }
        }
    }
}
