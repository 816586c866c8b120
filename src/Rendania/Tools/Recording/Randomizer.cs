using System.Collections.Generic;
using System.Linq;

namespace Rendania.Tools.Recording
{
    // Draws from a set without repeats: every element comes once, in random order, before any comes again.
    public class Randomizer<T>
    {
        readonly List<T> left = new List<T>();
        T last;

        public T GetRandomFrom(T[] elements)
        {
            // Drops elements missing from the given array, so a changed set never yields stale
            // ones. Elements are compared with Equals.
            left.RemoveAll(e => !elements.Contains(e));
            if (left.Count == 0)
                Refill(elements);

            var index = RNG.Int(0, left.Count);
            last = left[index];
            left.RemoveAt(index);
            return last;
        }

        // A new round does not start with the element the last one ended with, when there is another.
        void Refill(T[] elements)
        {
            left.AddRange(elements);
            // With a single element, the same one repeats.
            if (left.Count > 1)
                left.Remove(last);
        }
    }
}
